/*
 * Window whose code-behind only loads its XAML through InitializeComponent and holds no logic of
 * its own.
 */
namespace TormeVo.WpfApp.Views
{
	using System.Windows;

	using System.Windows.Controls;
	using System.Windows.Media.Effects;

	using TormeVo.WpfApp.Properties;
	using TormeVo.WpfApp.Models;
	using TormeVo.WpfApp.ViewModels;

	/// <summary>
	/// Interaction logic for UnhandledException.xaml
	/// </summary>
	public partial class UnhandledException : Window
	{
		public UnhandledException()
		{
			this.InitializeComponent();
		}
	}
}
