/*
 * Sets up a label document for alphabetical labels: it records the label type and a grid of 3
 * columns by 8 rows, then fetches the default page settings and loads them.
 */
using TormeVo.WpfApp.Models;

namespace TormeVo.WpfApp.LabelClasses
{
    /// <summary>
    /// Default style values for alphabetic labels
    /// </summary>
    public class AlphabeticLaserLabelDocument : _LabelDocumentBase
    {
        public AlphabeticLaserLabelDocument() : base()
        {
            LabelType = LabelType.Alphabetical;
            NumberOfColumns = 3;
            NumberOfRows = 8;

            var settings = GetDefaultPageSettings();

            LoadPageSettings(settings);
        }
    }
}
