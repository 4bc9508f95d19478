using System.Windows.Controls;

namespace TormeVo.WpfApp.Views
{
    /// <summary>
    /// The grid of free-form label cells; FreeFormEditorView handles it as a plain Grid.
    /// </summary>
    public class EasyGrid : Grid
    {
    }
}
