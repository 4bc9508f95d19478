/*
 * Describes the page geometry of a label sheet in centimetres and keeps it as one XML file per
 * named setting, in a directory chosen by label type. Built-in values exist for each of the two
 * label types. GetDefault writes those values to Default.xml the first time they are needed and
 * then reads the file back, so later edits to that file take effect. SaveXml and FromXml use the
 * same element names, and ResetAllPageSettings deletes every saved file for both types.
 */
using TormeVo.WpfApp.LabelClasses;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TormeVo.WpfApp.Models
{
    public class PageSetting
    {
        public PageSetting()
        {
        }

        public String Name { get; set; }
        public Double TopMarginCm { get; set; }
        public Double LeftMarginCm { get; set; }
        public Double BlockWidthCm { get; set; }
        public Double BlockHeightCm { get; set; }
        public Double VeritcalSpacingCm { get; set; }
        public Double HorizontalSpacingCm { get; set; }
        public Double VerticalDrift { get; set; }

        /// <summary>
        /// Both types share the top margin, block height and vertical spacing; only the left
        /// margin, block width and horizontal spacing differ, the numeric blocks being narrower
        /// (3.3 cm against 5.5 cm). Each call returns a new object, so callers may change it
        /// freely.
        /// </summary>
        public static PageSetting GetDefaultPageSettings(LabelType labelType)
        {
            switch(labelType)
            {
                case LabelType.Alphabetical:
                    return new PageSetting()
                    {
                        TopMarginCm = 1.8,
                        LeftMarginCm = 0.8,
                        BlockWidthCm = 5.5,
                        BlockHeightCm = 1,
                        VeritcalSpacingCm = 2.8,
                        HorizontalSpacingCm = 1.5,
                        VerticalDrift = 0,
                    };

                case LabelType.Numeric:
                    return new PageSetting()
                    {
                        TopMarginCm = 1.8,
                        LeftMarginCm = 0.45,
                        BlockWidthCm = 3.3,
                        BlockHeightCm = 1,
                        VeritcalSpacingCm = 2.8,
                        HorizontalSpacingCm = 0.9,
                        VerticalDrift = 0,
                    };

                default:
                    // Reached for any label type other than the two handled above, including when
                    // GetDefault is asked for such a type.
                    throw new ApplicationException("Invalid label type");
            }

        }

        public static PageSetting FromXml(string fileName,LabelType labelType)
        {

            // fileName is a bare name resolved inside the directory for the given label type, not
            // a full path.
            XDocument document = XDocument.Load(System.IO.Path.Combine(AppHelper.GetPageSettingsDirectory(labelType),fileName));
            PageSetting setting = new PageSetting();

            // Each value comes from the first matching element below a PageSettings element; a
            // missing element makes First throw, and a value that is not a number makes
            // Double.Parse throw. The invariant culture matches the culture-independent way
            // XElement writes doubles in SaveXml, so files read back the same on any machine
            // locale.
            var items = document.Descendants("PageSettings");
            setting.Name = items.Descendants("Name").First().Value;
            setting.TopMarginCm = Double.Parse(items.Descendants("TopMarginCm").First().Value, System.Globalization.CultureInfo.InvariantCulture);
            setting.LeftMarginCm = Double.Parse(items.Descendants("LeftMarginCm").First().Value, System.Globalization.CultureInfo.InvariantCulture);
            setting.BlockWidthCm = Double.Parse(items.Descendants("BlockWidthCm").First().Value, System.Globalization.CultureInfo.InvariantCulture);
            setting.BlockHeightCm = Double.Parse(items.Descendants("BlockHeightCm").First().Value, System.Globalization.CultureInfo.InvariantCulture);
            setting.VeritcalSpacingCm = Double.Parse(items.Descendants("VeritcalSpacingCm").First().Value, System.Globalization.CultureInfo.InvariantCulture);
            setting.HorizontalSpacingCm = Double.Parse(items.Descendants("HorizontalSpacingCm").First().Value, System.Globalization.CultureInfo.InvariantCulture);

            // VerticalDrift is the one optional value: a file without it, or with an unreadable
            // value, gets 0 instead of failing.
            try
            {
                setting.VerticalDrift = Double.Parse(items.Descendants("VerticalDrift").First().Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                setting.VerticalDrift = 0;
            }

            return setting;

        }

        /// <summary>
        /// This removes Default.xml as well, so the next GetDefault call writes the built-in values
        /// again. GetFiles throws if either directory does not exist.
        /// </summary>
        public static void ResetAllPageSettings()
        {
            var directoryName = AppHelper.GetPageSettingsDirectory(LabelType.Alphabetical);
            var directory = new DirectoryInfo(directoryName);

            foreach (FileInfo file in directory.GetFiles("*.xml"))
            {
                file.Delete();
            }

            directoryName = AppHelper.GetPageSettingsDirectory(LabelType.Numeric);
            directory = new DirectoryInfo(directoryName);

            foreach (FileInfo file in directory.GetFiles("*.xml"))
            {
                file.Delete();
            }
        }

        public static string GetDefaultFileName(LabelType labelType)
        {
            switch (labelType)
            {
                case LabelType.Numeric:
                    return System.IO.Path.Combine(AppHelper.GetNumericPageSettingsDirectory(), "Default.xml");

                case LabelType.Alphabetical:
                    return System.IO.Path.Combine(AppHelper.GetAlphaPageSettingsDirectory(), "Default.xml");
            }
            // For any label type other than the two above the result is null; File.Exists then
            // returns false in GetDefault, which goes on to GetDefaultPageSettings and its
            // exception.
            return null;
        }

        public static PageSetting GetDefault(LabelType labelType)
        {
            var fileName = GetDefaultFileName(labelType);
            // The built-in values are named "Default" before saving because SaveXml names the file
            // after Name, which yields exactly the Default.xml that FromXml then loads.
            if (!File.Exists(fileName))
            {
                var defaultSettings = GetDefaultPageSettings(labelType);
                defaultSettings.Name = "Default";
                defaultSettings.SaveXml(labelType);
            }
            return FromXml("Default.xml", labelType);
        }

        public void SaveXml(LabelType labelType)
        {
            // The element names must stay identical to those FromXml looks for, including the
            // spelling VeritcalSpacingCm, or saved files stop loading.
            XDocument doc = new XDocument(
                new XElement("PageSettings",
                    new XElement("Name", this.Name),
                    new XElement("TopMarginCm", this.TopMarginCm),
                    new XElement("LeftMarginCm", this.LeftMarginCm),
                    new XElement("BlockWidthCm", this.BlockWidthCm),
                    new XElement("BlockHeightCm", this.BlockHeightCm),
                    new XElement("VeritcalSpacingCm", this.VeritcalSpacingCm),
                    new XElement("HorizontalSpacingCm", this.HorizontalSpacingCm),
                    new XElement("VerticalDrift", this.VerticalDrift)
            ));

            // A file with the same name is overwritten, so saving under an existing Name replaces
            // that setting.
            doc.Save(System.IO.Path.Combine(AppHelper.GetPageSettingsDirectory(labelType), this.Name + ".xml"));
        }

    }
}
