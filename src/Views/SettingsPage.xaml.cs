/*
 * Settings page bound through its DataContext to the application's shared Settings object. Its
 * buttons save that object to XML, open the data folder, choose a default font or reset all
 * settings. Each handler catches any exception and passes it, with a label naming the handler, to
 * AppContext.Current.HandleException. Reset clears page settings and settings, rereads them, then
 * rebinds the page.
 */
namespace TormeVo.WpfApp.Views
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Diagnostics;

	using System.Windows.Forms;
	using System.Drawing;

	using TormeVo.WpfApp.Framework;
	using TormeVo.WpfApp.Models;

	/// <summary>
	/// Interaction logic for SettingsPage.xaml
	/// </summary>
	public partial class SettingsPage : Page
	{
		public SettingsPage()
		{
			this.InitializeComponent();

			// Edits made on the page go straight into the shared instance, which btnSave writes
			// out with SaveXml.
			this.DataContextSettings = Framework.AppContext.Current.Settings;
		}

		#region Event handlers
		private void btnSave_Click_1(object sender, RoutedEventArgs e)
		{
			try
			{
				this.DataContextSettings.SaveXml();
			}
			catch (Exception ex)
			{
				Framework.AppContext.Current.HandleException("SettingsPage.btnSave_Click_1", ex);
			}
		}
		private void btnOpenUserDataFolder_Click_1(object sender, RoutedEventArgs e)
		{
			try
			{
				// Process.Start with a folder path opens that folder in the shell's file browser.
				Process.Start(AppHelper.GetDataDirectory());
			}
			catch (Exception ex)
			{
				Framework.AppContext.Current.HandleException("SettingsPage.btnOpenUserDataFolder_Click_1", ex);
			}
		}

		private void btnChangeFont_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The dialog opens on the current default font, and a null size falls back to 8
				// points.
				FontDialog dialog = new FontDialog
				{
					Font = new Font
					(
						DataContextSettings.DefaultFontName,
						DataContextSettings.DefaultFontSize ?? 8f,
						DataContextSettings.DefaultFontStyle
					)
				};
				DialogResult result = dialog.ShowDialog();

				// Only OK copies the chosen font back, so Cancel leaves the settings untouched.
				if (result == System.Windows.Forms.DialogResult.OK)
				{
					DataContextSettings.DefaultFontName = dialog.Font.Name;
					DataContextSettings.DefaultFontSize = dialog.Font.Size;
					DataContextSettings.DefaultFontStyle = dialog.Font.Style;
				}
			}
			catch (Exception ex)
			{
				Framework.AppContext.Current.HandleException("SettingsPage.btnChangeFont_Click", ex);
			}
		}

		#region Dynamic binding with DataContext
		public Settings DataContextSettings
		{
			// A null DataContext yields null, and any other type makes the cast throw.
			get { return ((Settings)(this.DataContext)); }
			set { this.DataContext = value; }
		}
		#endregion

		private void btnResetAllSettings_Click_1(object sender, RoutedEventArgs e)
		{
			try
			{
				// Reset all settings
				PageSetting.ResetAllPageSettings();
				Settings.ResetSettings();
				Framework.AppContext.ReadSettings();
				// Rebinding after ReadSettings makes the page show whatever Current.Settings now
				// holds, not the object bound in the constructor.
				DataContextSettings = Framework.AppContext.Current.Settings;
			}
			catch (Exception ex)
			{
				Framework.AppContext.Current.HandleException("SettingsPage.btnResetAllSettings_Click_1", ex);
			}
		}
		#endregion
	}
}
