using System.Windows;
using TormeVo.WpfApp.ViewModels;

namespace TormeVo.WpfApp.Views
{
    /// <summary>
    /// Shows the label document built from the view model's label values; the viewer's Print
    /// button prints it.
    /// </summary>
    public partial class PrintPreviewView : Window
    {
        public PrintPreviewView(PrintPreviewViewModel viewModel)
        {
            InitializeComponent();

            this.DataContext = viewModel;
            documentViewer.Document = viewModel.Label.CreateDocument(viewModel.LabelValues);
        }
    }
}
