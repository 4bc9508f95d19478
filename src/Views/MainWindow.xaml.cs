/*
 * Builds the main window and gives the databases view its view model before Refresh loads the
 * databases; a failure in that setup is logged and shown, and the window still opens.
 */
using System;
using System.Windows;
using TormeVo.WpfApp.ViewModels;
using AppContext = TormeVo.WpfApp.Framework.AppContext;

namespace TormeVo.WpfApp.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            try
            {
                var viewModel = new DatabasesViewModel();
                databasesView.SetDataContext(viewModel);
                viewModel.Refresh();
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("MainWindow.MainWindow", ex);
            }
        }
    }
}
