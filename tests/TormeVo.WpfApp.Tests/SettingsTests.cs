/*
 * Tests the settings file at AppHelper.GetSettingsPath. Without a file, FromXml returns built-in
 * values. SaveXml writes changes that FromXml reads back, and ResetSettings deletes the file so
 * the built-in values return. The second test shows that a value which fails to parse loads as
 * null, as does a missing one, while the other values still load.
 */
using System.IO;
using TormeVo.WpfApp.Models;
using Xunit;

namespace TormeVo.WpfApp.Tests
{
    public class SettingsTests : DataFolderTest
    {
        [Fact]
        public void BuiltInValuesWithoutFileThenSavedValuesUntilReset()
        {
            var settings = Settings.FromXml(AppHelper.GetSettingsPath());
            Assert.Equal("Arial", settings.DefaultFontName);
            Assert.Equal(10f, settings.DefaultFontSize);
            Assert.False(settings.ShowBlockWidth);
            // The settings path lies under the test's TempFolder, so saving writes only there.
            Assert.StartsWith(TempFolder, AppHelper.GetSettingsPath());

            settings.DefaultFontName = "Verdana";
            settings.DefaultFontSize = 14;
            settings.ShowBlockWidth = true;
            settings.SaveXml();

            var read = Settings.FromXml(AppHelper.GetSettingsPath());
            Assert.Equal("Verdana", read.DefaultFontName);
            Assert.Equal(14f, read.DefaultFontSize);
            Assert.True(read.ShowBlockWidth);
            // ShowBlockHeight was left at its built-in false and reads back false.
            Assert.False(read.ShowBlockHeight);

            Settings.ResetSettings();
            Assert.False(File.Exists(AppHelper.GetSettingsPath()));
            Assert.Equal("Arial", Settings.FromXml(AppHelper.GetSettingsPath()).DefaultFontName);
        }

        [Fact]
        public void UnreadableValueComesBackNullWhileTheOthersLoad()
        {
            File.WriteAllText(AppHelper.GetSettingsPath(),
                "<Settings><DefaultFontName>Tahoma</DefaultFontName><DefaultFontSize>big</DefaultFontSize><ShowBlockHeight>True</ShowBlockHeight></Settings>");

            var settings = Settings.FromXml(AppHelper.GetSettingsPath());

            Assert.Equal("Tahoma", settings.DefaultFontName);
            // "big" does not parse as a number, so DefaultFontSize is null rather than throwing.
            Assert.Null(settings.DefaultFontSize);
            Assert.True(settings.ShowBlockHeight);
            // ShowBlockWidth is absent from this XML and reads as null, not the built-in false
            // seen when no file exists.
            Assert.Null(settings.ShowBlockWidth);
        }
    }
}
