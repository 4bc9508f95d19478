using System.Windows;
using System.Windows.Threading;
using TormeVo.WpfApp.Views;
using AppContext = TormeVo.WpfApp.Framework.AppContext;

namespace TormeVo.WpfApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Runs before the main window opens, so every page finds the settings read.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            AppContext.ReadSettings();
        }

        /// <summary>
        /// An error on the UI thread is logged and shown in the UnhandledException window, and the
        /// program goes on.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            AppContext.Current.LogError("App.DispatcherUnhandledException", e.Exception);
            new UnhandledException { Content = e.Exception.ToString() }.ShowDialog();
            e.Handled = true;
        }
    }
}
