/*
 * Checks where GetLabelPosition puts labels on the default layouts of both label types. It also
 * checks that a default layout edited and saved in the fresh data folder reaches new documents of
 * its own type only.
 */
using TormeVo.WpfApp.LabelClasses;
using TormeVo.WpfApp.Models;
using Xunit;

namespace TormeVo.WpfApp.Tests
{
    public class LabelDocumentTests : DataFolderTest
    {
        private static void AssertPosition(_LabelDocumentBase document, int label, int page, double leftCm, double topCm)
        {
            int actualPage;
            double actualLeft, actualTop;
            document.GetLabelPosition(label, out actualPage, out actualLeft, out actualTop);
            Assert.Equal(page, actualPage);
            // Compared to six decimal places, as the positions are floating-point sums of
            // centimetres.
            Assert.Equal(leftCm, actualLeft, 6);
            Assert.Equal(topCm, actualTop, 6);
        }

        [Fact]
        public void LabelsFillAcrossThenDownThenOntoTheNextPage()
        {
            var numeric = new NumericLaserLabelDocument();
            Assert.Equal(40, numeric.LabelsPerPage);
            AssertPosition(numeric, 0, 0, 0.45, 1.8);
            AssertPosition(numeric, 4, 0, 0.45 + 4 * (3.3 + 0.9), 1.8);
            // Label 6 of the 5-column numeric sheet is column 1, row 1. Label 39 is the last,
            // column 4 of row 7, and label 40 starts page 1.
            AssertPosition(numeric, 6, 0, 0.45 + 3.3 + 0.9, 1.8 + 1 + 2.8);
            AssertPosition(numeric, 39, 0, 0.45 + 4 * (3.3 + 0.9), 1.8 + 7 * (1 + 2.8));
            AssertPosition(numeric, 40, 1, 0.45, 1.8);

            var alphabetic = new AlphabeticLaserLabelDocument();
            Assert.Equal(3, alphabetic.NumberOfColumns);
            Assert.Equal(24, alphabetic.LabelsPerPage);
            AssertPosition(alphabetic, 3, 0, 0.8, 1.8 + 1 + 2.8);
            AssertPosition(alphabetic, 24, 1, 0.8, 1.8);
        }

        [Fact]
        public void EditedDefaultLayoutMovesTheLabels()
        {
            var setting = PageSetting.GetDefault(LabelType.Alphabetical);
            setting.TopMarginCm = 2;
            setting.VerticalDrift = 0.1;
            setting.SaveXml(LabelType.Alphabetical);

            // Label 4 on the 3-column sheet is column 1, row 1, and VerticalDrift adds 0.1 once
            // for the row above it.
            AssertPosition(new AlphabeticLaserLabelDocument(), 4, 0, 0.8 + 5.5 + 1.5, 2 + 1 + 2.8 + 0.1);
            AssertPosition(new NumericLaserLabelDocument(), 5, 0, 0.45, 1.8 + 1 + 2.8);
        }
    }
}
