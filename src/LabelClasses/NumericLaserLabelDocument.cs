/*
 * Sets up a label document for numeric labels: it records the label type and a grid of 5 columns
 * by 8 rows, then fetches the default page settings and loads them.
 */
using TormeVo.WpfApp.Models;

namespace TormeVo.WpfApp.LabelClasses
{
    /// <summary>
    /// Default style values for numeric labels
    /// </summary>
    public class NumericLaserLabelDocument : _LabelDocumentBase
    {
        public NumericLaserLabelDocument() : base()
        {
            LabelType = LabelType.Numeric;
            NumberOfColumns = 5;
            NumberOfRows = 8;


            var settings = GetDefaultPageSettings();
            LoadPageSettings(settings);
        }
    }
}
