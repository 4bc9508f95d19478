/*
 * Logs two different exceptions in turn and checks that Error.log holds both sources and both
 * exceptions' type and message, with the first entry before the second, so LogError appends rather
 * than overwrites. The log starts empty in the test's fresh data folder.
 */
using System;
using System.IO;
using Xunit;
using AppContext = TormeVo.WpfApp.Framework.AppContext;

namespace TormeVo.WpfApp.Tests
{
    public class AppContextTests : DataFolderTest
    {
        [Fact]
        public void ErrorsAreAppendedToTheLogWithTheirSource()
        {
            AppContext.Current.LogError("App.DispatcherUnhandledException", new InvalidOperationException("first"));
            AppContext.Current.LogError("DatabasesView.btnPrint_Click_1", new IOException("second"));

            string log = File.ReadAllText(Path.Combine(AppHelper.GetDataDirectory(), "Error.log"));
            Assert.Contains("App.DispatcherUnhandledException", log);
            Assert.Contains("System.InvalidOperationException: first", log);
            Assert.True(log.IndexOf("first") < log.IndexOf("DatabasesView.btnPrint_Click_1"));
            Assert.Contains("System.IO.IOException: second", log);
        }
    }
}
