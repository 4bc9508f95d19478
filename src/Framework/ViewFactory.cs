using TormeVo.WpfApp.LabelClasses;
using TormeVo.WpfApp.Models;
using TormeVo.WpfApp.ViewModels;
using TormeVo.WpfApp.Views;

namespace TormeVo.WpfApp.Framework
{
    /// <summary>
    /// Opens the program's dialogs: the print preview and the font dialog.
    /// </summary>
    public class ViewFactory
    {
        private static readonly ViewFactory _current = new ViewFactory();

        public static ViewFactory Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Shows the database's labels on the page layout of its label type, in its font.
        /// </summary>
        public void ShowPrintPreview(Database database, bool segmented)
        {
            _LabelDocumentBase document;
            if (database.LabelType == LabelType.Numeric)
                document = new NumericLaserLabelDocument();
            else
                document = new AlphabeticLaserLabelDocument();

            document.FontName = database.FontName;
            document.FontSize = database.FontSize;
            document.FontStyle = database.FontStyle;
            document.IsSegmented = segmented;

            var viewModel = new PrintPreviewViewModel { Label = document, LabelValues = database.GetLabels() };
            new PrintPreviewView(viewModel).ShowDialog();
        }

        /// <summary>
        /// Only OK copies the chosen font into the database; Cancel leaves it unchanged.
        /// </summary>
        public void ShowFontChangeDialog(Database database)
        {
            var dialog = new System.Windows.Forms.FontDialog
            {
                Font = new System.Drawing.Font(database.FontName, database.FontSize, database.FontStyle)
            };

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                database.FontName = dialog.Font.Name;
                database.FontSize = dialog.Font.Size;
                database.FontStyle = dialog.Font.Style;
            }
        }
    }
}
