/*
 * Tests how page settings persist separately for each label type. GetDefault writes a default file
 * on its first call and reads that file on later calls. SaveXml overwrites the file, and
 * ResetAllPageSettings deletes the files so the built-in values return. The second test writes
 * hand-made XML to show that a missing drift element loads as zero, while a missing margin element
 * makes loading throw.
 */
using System.IO;
using TormeVo.WpfApp.LabelClasses;
using TormeVo.WpfApp.Models;
using Xunit;

namespace TormeVo.WpfApp.Tests
{
    public class PageSettingTests : DataFolderTest
    {
        [Fact]
        public void DefaultIsWrittenOnceReadBackAndReset()
        {
            var fileName = PageSetting.GetDefaultFileName(LabelType.Numeric);
            // This only holds if the data folder starts without the file for each test.
            Assert.False(File.Exists(fileName));

            var setting = PageSetting.GetDefault(LabelType.Numeric);
            Assert.True(File.Exists(fileName));
            Assert.Equal("Default", setting.Name);
            Assert.Equal(0.45, setting.LeftMarginCm);
            Assert.Equal(3.3, setting.BlockWidthCm);

            setting.LeftMarginCm = 1.25;
            setting.SaveXml(LabelType.Numeric);
            Assert.Equal(1.25, PageSetting.GetDefault(LabelType.Numeric).LeftMarginCm);
            // Alphabetical keeps its own built-in 0.8 after the Numeric file was saved with 1.25,
            // so each label type has a separate file.
            Assert.Equal(0.8, PageSetting.GetDefault(LabelType.Alphabetical).LeftMarginCm);

            PageSetting.ResetAllPageSettings();
            Assert.False(File.Exists(fileName));
            Assert.False(File.Exists(PageSetting.GetDefaultFileName(LabelType.Alphabetical)));
            // After the reset, GetDefault writes a new file with the built-in 0.45 instead of
            // reading back 1.25.
            Assert.Equal(0.45, PageSetting.GetDefault(LabelType.Numeric).LeftMarginCm);
        }

        [Fact]
        public void MissingDriftReadsAsZeroButAMissingMarginFails()
        {
            string layout = "<PageSettings><Name>Default</Name><TopMarginCm>2.5</TopMarginCm><LeftMarginCm>1</LeftMarginCm>" +
                "<BlockWidthCm>4</BlockWidthCm><BlockHeightCm>1.5</BlockHeightCm><VeritcalSpacingCm>2</VeritcalSpacingCm>" +
                "<HorizontalSpacingCm>0.5</HorizontalSpacingCm></PageSettings>";
            File.WriteAllText(PageSetting.GetDefaultFileName(LabelType.Numeric), layout);

            var setting = PageSetting.GetDefault(LabelType.Numeric);
            Assert.Equal(2.5, setting.TopMarginCm);
            // The layout has no drift element, yet loading succeeds and VerticalDrift reads as 0.
            Assert.Equal(0, setting.VerticalDrift);

            // Removing only the top margin element makes the same load fail with
            // InvalidOperationException.
            File.WriteAllText(PageSetting.GetDefaultFileName(LabelType.Numeric), layout.Replace("<TopMarginCm>2.5</TopMarginCm>", ""));
            Assert.Throws<System.InvalidOperationException>(() => PageSetting.GetDefault(LabelType.Numeric));
        }
    }
}
