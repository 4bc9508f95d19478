/*
 * Builds the program's folder and file paths under the user's application-data folder. Each folder
 * path passes through GetDirectory, so the folder exists before its path is returned. The database
 * and page-settings folders sit under the data folder, so asking for either of them creates the
 * data folder too.
 */
using System;
using System.IO;
using TormeVo.WpfApp.LabelClasses;

namespace TormeVo.WpfApp
{
    /// <summary>
    /// Folders and files of the program under the user's application-data folder. Each folder is
    /// created when missing.
    /// </summary>
    public static class AppHelper
    {
        public static string GetDataDirectory()
        {
            return GetDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TormeVo.WpfApp"));
        }

        public static string GetDatabaseDirectory()
        {
            return GetDirectory(Path.Combine(GetDataDirectory(), "Databases"));
        }

        public static string GetNumericPageSettingsDirectory()
        {
            return GetDirectory(Path.Combine(GetDataDirectory(), "PageSettings", "Numeric"));
        }

        public static string GetAlphaPageSettingsDirectory()
        {
            return GetDirectory(Path.Combine(GetDataDirectory(), "PageSettings", "Alphabetical"));
        }

        public static string GetPageSettingsDirectory(LabelType labelType)
        {
            // Only Numeric picks the numeric folder; Alphabetical, or any other value, gets the
            // alphabetical one.
            return labelType == LabelType.Numeric ? GetNumericPageSettingsDirectory() : GetAlphaPageSettingsDirectory();
        }

        public static string GetSettingsPath()
        {
            // Only the path is built: the settings file is not created here and may not exist yet.
            return Path.Combine(GetDataDirectory(), "Settings.xml");
        }

        private static string GetDirectory(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
