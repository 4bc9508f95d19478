/*
 * Holds the user's display preferences, the default font and which block measurements to show, as
 * an object that user interface bindings can observe. Each setter stores the value and raises
 * PropertyChanged only when the value actually changes. FromXml reads the settings file, giving
 * null for any entry that is missing or unreadable, or returns built-in defaults when the file
 * does not exist. SaveXml writes every persisted entry back with fallbacks for nulls, and
 * ResetSettings removes the file so the next load returns the defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

namespace TormeVo.WpfApp.Models
{
    public class Settings : INotifyPropertyChanged
    {
        /// <summary>
        /// Each constant serves both as the XML element name and as the name sent with
        /// PropertyChanged; each equals its property's name, so bindings are notified under the
        /// right name and renaming either side affects both.
        /// </summary>
        private const string DefaultFontNameSetting = "DefaultFontName";
        private const string DefaultFontSizeSetting = "DefaultFontSize";
        private const string ShowVericalAlignmentSetting = "ShowVericalAlignment";
        private const string ShowBlockHeightSetting = "ShowBlockHeight";
        private const string ShowBlockWidthSetting = "ShowBlockWidth";
        private const string ShowBlockHorizontalSpacingSetting = "ShowBlockHorizontalSpacing";


        private string _DefaultFontName;
        private float? _DefaultFontSize;
        /// <summary>
        /// DefaultFontStyle is neither read by FromXml nor written by SaveXml, so it starts at the
        /// enum's zero value on each load.
        /// </summary>
        private System.Drawing.FontStyle _DefaultFontStyle;
        private bool? _ShowVericalAlignment;
        private bool? _ShowBlockHeight;
        private bool? _ShowBlockWidth;
        private bool? _ShowBlockHorizontalSpacing;



        public Settings()
        {

        }

        // This event will fire whenever our data changes so the UI
        // that we've bound to this class can react automatically.
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {

            // With no subscriber the delegate is null, and invoking it would throw.
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs myEvent = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, myEvent);
            }
        }


        public string DefaultFontName
        {
            get
            {
                return _DefaultFontName;
            }
            set
            {
                // Assigning the current value again sends no notification, which avoids needless
                // refreshes of bound controls.
                if (_DefaultFontName != value)
                {
                    _DefaultFontName = value;
                    this.SendPropertyChanged(DefaultFontNameSetting);
                }
            }
        }
        public float? DefaultFontSize
        {
            get
            {
                return _DefaultFontSize;
            }
            set
            {
                if (_DefaultFontSize != value)
                {
                    _DefaultFontSize = value;
                    this.SendPropertyChanged(DefaultFontSizeSetting);
                }
            }
        }
        public System.Drawing.FontStyle DefaultFontStyle
        {
            get
            {
                return _DefaultFontStyle;
            }
            set
            {
                if (_DefaultFontStyle != value)
                {
                    _DefaultFontStyle = value;
                    this.SendPropertyChanged("DefaultFontStyle");
                }
            }
        }

        public bool? ShowVericalAlignment
        {
            get
            {
                return _ShowVericalAlignment;
            }
            set
            {
                if (_ShowVericalAlignment != value)
                {
                    _ShowVericalAlignment = value;
                    this.SendPropertyChanged(ShowVericalAlignmentSetting);
                }
            }
        }

        public bool? ShowBlockHeight
        {
            get
            {
                return _ShowBlockHeight;
            }
            set
            {
                if (_ShowBlockHeight != value)
                {
                    _ShowBlockHeight = value;
                    this.SendPropertyChanged(ShowBlockHeightSetting);
                }
            }
        }
        public bool? ShowBlockWidth
        {
            get
            {
                return _ShowBlockWidth;
            }
            set
            {
                if (_ShowBlockWidth != value)
                {
                    _ShowBlockWidth = value;
                    this.SendPropertyChanged(ShowBlockWidthSetting);
                }
            }
        }
        public bool? ShowBlockHorizontalSpacing
        {
            get
            {
                return _ShowBlockHorizontalSpacing;
            }
            set
            {
                if (_ShowBlockHorizontalSpacing != value)
                {
                    _ShowBlockHorizontalSpacing = value;
                    this.SendPropertyChanged(ShowBlockHorizontalSpacingSetting);
                }
            }
        }




        public static Settings FromXml(string fileName)
        {
            // With no settings file the defaults are Arial at size 10 with every Show flag false;
            // a file that exists but lacks entries instead gives null for those entries.
            if (System.IO.File.Exists(fileName))
            {
                XDocument document = XDocument.Load(fileName);
                Settings setting = new Settings();

                var items = document.Descendants("Settings");


                // items is every Settings element in the file, and each helper searches below all
                // of them and takes the first match.
                setting.DefaultFontName = TryGetSettingsString(DefaultFontNameSetting, items);
                setting.DefaultFontSize = TryGetSettingsFloat(DefaultFontSizeSetting, items);
                setting.ShowVericalAlignment = TryGetSettingsBool(ShowVericalAlignmentSetting, items);
                setting.ShowBlockHeight = TryGetSettingsBool(ShowBlockHeightSetting, items);
                setting.ShowBlockWidth = TryGetSettingsBool(ShowBlockWidthSetting, items);
                setting.ShowBlockHorizontalSpacing = TryGetSettingsBool(ShowBlockHorizontalSpacingSetting, items);

                return setting;
            }
            else
            {
                return new Settings()
                {
                    DefaultFontName = "Arial",
                    DefaultFontSize = 10,
                    ShowVericalAlignment = false,
                    ShowBlockHeight = false,
                    ShowBlockHorizontalSpacing = false,
                    ShowBlockWidth = false

                };
            }
        }

        public static void ResetSettings()
        {
            // FileInfo.Delete does not throw when the file is already gone, so calling this twice
            // is harmless.
            var file = new System.IO.FileInfo(AppHelper.GetSettingsPath());
            file.Delete();
        }

        /// <summary>
        /// Any failure, such as a missing element, is turned into null; a present but empty element
        /// gives an empty string, not null.
        /// </summary>
        public static String TryGetSettingsString(String decendentName, IEnumerable<XElement> element)
        {
            try
            {
                return element.Descendants(decendentName).First().Value;
            }
            catch
            {
                return null;
            }
        }
        public static bool? TryGetSettingsBool(String decendentName, IEnumerable<XElement> element)
        {
            try
            {
                // Saved flags are written as "True" or "False", which bool.Parse reads back
                // regardless of case.
                return bool.Parse(element.Descendants(decendentName).First().Value);
            }
            catch
            {
                return null;
            }
        }
        public static float? TryGetSettingsFloat(String decendentName, IEnumerable<XElement> element)
        {
            try
            {
                // float.Parse uses the current culture, as does the ToString in SaveXml, so a file
                // reads back correctly as long as the culture stays the same.
                return float.Parse(element.Descendants(decendentName).First().Value);
            }
            catch
            {
                return null;
            }
        }

        public void SaveXml()
        {


            // Nulls are replaced when saving: a null font size is written as 8, so it reloads as 8
            // rather than the 10 used when no file exists, and null flags are written as False. A
            // null DefaultFontName produces an empty element, which TryGetSettingsString later
            // reads as an empty string.
            XDocument doc = new XDocument(
                new XElement("Settings",
                    new XElement(DefaultFontNameSetting, this.DefaultFontName),
                    new XElement(DefaultFontSizeSetting, this.DefaultFontSize.GetValueOrDefault(8).ToString()),
                    new XElement(ShowVericalAlignmentSetting, this.ShowVericalAlignment.GetValueOrDefault(false).ToString()),
                    new XElement(ShowBlockHeightSetting, this.ShowBlockHeight.GetValueOrDefault(false).ToString()),
                    new XElement(ShowBlockWidthSetting, this.ShowBlockWidth.GetValueOrDefault(false).ToString()),
                    new XElement(ShowBlockHorizontalSpacingSetting, this.ShowBlockHorizontalSpacing.GetValueOrDefault(false).ToString())
            ));


            doc.Save(AppHelper.GetSettingsPath());
        }

    }
}
