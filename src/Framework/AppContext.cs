/*
 * One shared instance, reached through Current, holds the settings read at startup and wraps the
 * WPF message boxes that pages show. ReadSettings has to run first, as App.Application_Startup
 * does, and until then Settings is null. Errors go from HandleException to
 * ShowErrorMessageAndLogError, which calls LogError and then shows the error box.
 */
using System;
using System.IO;
using System.Windows;
using TormeVo.WpfApp.Models;

namespace TormeVo.WpfApp.Framework
{
    /// <summary>
    /// The program's one context: its settings, and the messages, questions and error log that
    /// every page uses.
    /// </summary>
    public class AppContext
    {
        private static readonly AppContext _current = new AppContext();

        public static AppContext Current
        {
            get { return _current; }
        }

        public Settings Settings { get; set; }

        /// <summary>
        /// Static so it can run at startup; it stores the result on the shared instance and
        /// replaces any settings read before.
        /// </summary>
        public static void ReadSettings()
        {
            Current.Settings = Settings.FromXml(AppHelper.GetSettingsPath());
        }

        public void ShowInformationMessage(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void ShowWarningMessage(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public void ShowErrorMessage(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public MessageBoxResult ShowQuestionYesNo(string title, string message)
        {
            return MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public MessageBoxResult ShowWarningYesNo(string title, string message)
        {
            return MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
        }

        /// <summary>
        /// The title is logged as the error's source.
        /// </summary>
        public void ShowErrorMessageAndLogError(string title, string message, Exception exception)
        {
            // The log is written before the modal box blocks; if the append throws, no box is
            // shown.
            LogError(title, exception);
            ShowErrorMessage(title, message);
        }

        public void HandleException(string source, Exception exception)
        {
            // The dialog shows only the exception's message, while the log gets the full
            // exception.
            ShowErrorMessageAndLogError(source, exception.Message, exception);
        }

        /// <summary>
        /// Appends the error with its source and time to Error.log in the data directory.
        /// </summary>
        public void LogError(string source, Exception exception)
        {
            // Each entry is the time and source on one line, the exception's text from the next
            // line on, then an empty line. AppendAllText creates Error.log on first use.
            File.AppendAllText(Path.Combine(AppHelper.GetDataDirectory(), "Error.log"),
                string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{3}{2}{2}", DateTime.Now, source, Environment.NewLine, exception));
        }
    }
}
