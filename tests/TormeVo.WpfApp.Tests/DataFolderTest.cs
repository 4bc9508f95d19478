using System;
using System.IO;
using System.Linq;
using TormeVo.WpfApp.Models;
using TormeVo.WpfApp.ViewModels;
using Xunit;
using AppContext = TormeVo.WpfApp.Framework.AppContext;

// The tests point the user's data folder at a fresh folder of their own, one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TormeVo.WpfApp.Tests
{
    /// <summary>
    /// Each test gets an empty application-data folder (under Mono it follows XDG_CONFIG_HOME),
    /// and the settings are read as at the program's start.
    /// </summary>
    public abstract class DataFolderTest : IDisposable
    {
        protected readonly string TempFolder;

        protected DataFolderTest()
        {
            TempFolder = Path.Combine(Path.GetTempPath(), "TormeVo.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(TempFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", TempFolder);
            AppContext.ReadSettings();
        }

        /// <summary>
        /// The Databases page's view model with the data folder's databases listed.
        /// </summary>
        protected static DatabasesViewModel NewViewModel()
        {
            var viewModel = new DatabasesViewModel();
            viewModel.Refresh();
            return viewModel;
        }

        /// <summary>
        /// The database's cell texts, row by row.
        /// </summary>
        protected static string[][] Cells(Database database)
        {
            return database.Rows.Select(r => r.Values.Select(v => v.Value).ToArray()).ToArray();
        }

        public void Dispose()
        {
            Directory.Delete(TempFolder, true);
        }
    }
}
