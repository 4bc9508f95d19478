/*
 * Holds one label database in memory (name, description, font settings, label numbering style,
 * attribute columns and their values) and moves it to and from an XML file in the app's database
 * directory. Values exist in two shapes: a flat list of value/attribute pairs and a grid of rows.
 * PivotValues builds the grid from the flat list, and UnpivotValues rebuilds the flat list from
 * the grid, which SaveToXml does before writing. FromXml restores the stored settings, then fills
 * any unset print slots and the sort attribute from the attribute order. Setters raise change
 * notices for data binding, and replacing or editing Attributes rebuilds a selection list that
 * starts with a blank entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
using System.ComponentModel;
using System.Collections.ObjectModel;
using TormeVo.WpfApp.Framework;
using AppContext = TormeVo.WpfApp.Framework.AppContext;

namespace TormeVo.WpfApp.Models
{
    public class Database : INotifyPropertyChanged
    {
        #region Member variables

        private string _name;
        private string _description;
        /// <summary>
        /// Stays null until the database is saved, or loaded from a file with a readable
        /// LastSaveDate element.
        /// </summary>
        private DateTime? _lastSaveDate;
        private string _fontName;
        private float _fontSize;
        private System.Drawing.FontStyle  _fontStyle;
        private string _fontStyleName;
        /// <summary>
        /// Name as last loaded or saved; SaveToXml compares Name against it to decide whether the
        /// file must be renamed.
        /// </summary>
        private string _originalName;
        /// <summary>
        /// Full path of the backing XML file; when null or empty, SaveToXml derives a new path from
        /// Name.
        /// </summary>
        private string _filePath;
        private bool _isAlphabeticLabel;
        private bool _isNumericLabel;
        private ObservableCollection<DatabaseAttribute> _attributes;
        /// <summary>
        /// Always a blank-named entry followed by Attributes; it is rebuilt as a new collection on
        /// each change rather than edited in place.
        /// </summary>
        private ObservableCollection<DatabaseAttribute> _attributesForSelection;

        #endregion Member variables

        #region Constructor

        /// <summary>
        /// Built-in defaults are set first, so if reading AppContext settings throws, the empty
        /// catch leaves Arial, 10 and Regular in place; a null DefaultFontSize gives 8.
        /// </summary>
        public Database()
        {
            Values = new List<DatabaseValue>();
            Attributes = new ObservableCollection<DatabaseAttribute>();
            Rows = new ObservableCollection<DatabaseRow>();

            IsNumericLabel = true;

            FontName = "Arial";
            FontSize = 10;
            FontStyle = System.Drawing.FontStyle.Regular;

            try
            {
                FontName = AppContext.Current.Settings.DefaultFontName;
                FontSize = AppContext.Current.Settings.DefaultFontSize ?? 8;
                FontStyle = AppContext.Current.Settings.DefaultFontStyle;
            }
            catch
            { }

            // This runs unconditionally after the settings block, so a new database always starts
            // with the Regular style whatever the settings hold.
            FontStyle = System.Drawing.FontStyle.Regular;

            Attributes.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Attributes_CollectionChanged);
        }
        
        void Attributes_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateAttributesForSelection();
        }

        /// <summary>
        /// The blank-named first entry lets a selector bound to AttributesForSelection offer "no
        /// attribute"; attributes A and B give [blank, A, B]. Assigning through the property raises
        /// the change notice that bindings need, since the collection instance is replaced.
        /// </summary>
        private void UpdateAttributesForSelection()
        {
            List<DatabaseAttribute> list = new List<DatabaseAttribute>();
            list.Add(new DatabaseAttribute() { Name = "" });
            list.AddRange(Attributes.ToList());

            AttributesForSelection = new ObservableCollection<DatabaseAttribute>(list);
        }

        #endregion Constructor

        #region Public Properties

        public string Name
        {
            get { return _name; }
            set
            {
                // Like the other notifying setters here, this raises PropertyChanged only when the
                // value actually differs.
                if (_name != value)
                {
                    _name = value;
                    SendPropertyChanged("Name");
                }
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    SendPropertyChanged("Description");
                }
            }
        }

        public DateTime? LastSaveDate
        {
            get { return _lastSaveDate; }
            set
            {
                if (_lastSaveDate != value)
                {
                    _lastSaveDate = value;
                    SendPropertyChanged("LastSaveDate");
                }
            }
        }

        /// <summary>
        /// FontName, FontSize and FontStyle each also notify FontDescription, because that text is
        /// computed from all three.
        /// </summary>
        public string FontName
        {
            get { return _fontName; }
            set
            {
                if (_fontName != value)
                {
                    _fontName = value;
                    SendPropertyChanged("FontName");
                    SendPropertyChanged("FontDescription");
                }
            }
        }

        public float FontSize
        {
            get { return _fontSize; }
            set
            {
                if (_fontSize != value)
                {
                    _fontSize = value;
                    SendPropertyChanged("FontSize");
                    SendPropertyChanged("FontDescription");
                }
            }
        }

        /// <summary>
        /// FontStyle and FontStyleName keep each other in step, and the inequality checks end the
        /// round trip after one pass: setting Bold sets FontStyleName to "Bold", whose setter
        /// parses it back to Bold, equal to the stored value, so nothing further happens.
        /// </summary>
        public System.Drawing.FontStyle FontStyle
        {
            get { return _fontStyle; }
            set
            { 
                if (_fontStyle != value)
                {
                    _fontStyle = value;
                    SendPropertyChanged("FontStyle");
                    SendPropertyChanged("FontDescription");

                    FontStyleName = value.ToString();
                }
            }
        }

        public string FontStyleName
        {
            get { return _fontStyleName; }
            set
            {
                if (_fontStyleName != value)
                {
                    _fontStyleName = value;
                    SendPropertyChanged("FontStyleName");

                    // The value must be an enum member name or a comma-separated list such as
                    // "Bold, Italic", the form ToString gives for combined flags; anything else
                    // makes Enum.Parse throw.
                    FontStyle = (System.Drawing.FontStyle)Enum.Parse(typeof(System.Drawing.FontStyle), value);
                }
            }
        }

        public string OriginalName
        {
            get { return _originalName; }
            set
            {
                if (_originalName != value)
                {
                    _originalName = value;
                    SendPropertyChanged("OriginalName");
                }
            }
        }

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                if (_filePath != value)
                {
                    _filePath = value;
                    SendPropertyChanged("FilePath");
                }
            }
        }

        /// <summary>
        /// LabelType has no field of its own: the getter reads only IsNumericLabel, so a false flag
        /// reads back as Alphabetical. The setter writes both flags and notifies all three
        /// properties even when nothing changed.
        /// </summary>
        public TormeVo.WpfApp.LabelClasses.LabelType LabelType
        {
            get { return IsNumericLabel ? TormeVo.WpfApp.LabelClasses.LabelType.Numeric : TormeVo.WpfApp.LabelClasses.LabelType.Alphabetical; }
            set
            {
                IsAlphabaticLabel = value == TormeVo.WpfApp.LabelClasses.LabelType.Alphabetical;
                IsNumericLabel    = value == TormeVo.WpfApp.LabelClasses.LabelType.Numeric;

                SendPropertyChanged("LabelType");
                SendPropertyChanged("IsAlphabaticLabel");
                SendPropertyChanged("IsNumericLabel");
            }
        }

        public bool IsAlphabaticLabel
        {
            get { return _isAlphabeticLabel; }
            set
            {
                if (_isAlphabeticLabel != value)
                {
                    _isAlphabeticLabel = value;
                    SendPropertyChanged("IsAlphabaticLabel");
                }
            }
        }

        public bool IsNumericLabel
        {
            get { return _isNumericLabel; }
            set
            {
                if (_isNumericLabel != value)
                {
                    _isNumericLabel = value;
                    SendPropertyChanged("IsNumericLabel");
                }
            }
        }

        /// <summary>
        /// Notifies even when the same instance is assigned; SendPropertyChanged then hooks the new
        /// collection's CollectionChanged and rebuilds AttributesForSelection.
        /// </summary>
        public ObservableCollection<DatabaseAttribute> Attributes
        {
            get { return _attributes; }
            set
            {
                _attributes = value;
                SendPropertyChanged("Attributes");
            }
        }

        public ObservableCollection<DatabaseAttribute> AttributesForSelection
        {
            get { return _attributesForSelection; }
            set
            {
                _attributesForSelection = value;
                SendPropertyChanged("AttributesForSelection");
            }
        }

        /// <summary>
        /// Flat list of values; filled by FromXml, read by PivotValues, and replaced by
        /// UnpivotValues.
        /// </summary>
        public List<DatabaseValue> Values { get; set; }
        /// <summary>
        /// Grid of rows, one value per attribute per row after PivotValues; SaveToXml and GetLabels
        /// read from it.
        /// </summary>
        public ObservableCollection<DatabaseRow> Rows { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Compares names with surrounding whitespace trimmed and returns the first match or null;
        /// name and every attribute Name must be non-null for the Trim calls. FromXml uses it to
        /// attach loaded values to their attribute objects.
        /// </summary>
        public DatabaseAttribute GetAttribute(string name)
        {
            return Attributes.Where(x => x.Name.Trim() == name.Trim()).FirstOrDefault();
        }

        #endregion Public Methods

        #region Properties and methods for binding

        /// <summary>
        /// Four print slots plus the sort attribute; FromXml restores them by name and defaults any
        /// that stay unset.
        /// </summary>
        public DatabaseAttribute SortByAttribute { get; set; }
        public DatabaseAttribute TopLeftAttribute { get; set; }
        public DatabaseAttribute TopRightAttribute { get; set; }
        public DatabaseAttribute BottomLeftAttribute { get; set; }
        public DatabaseAttribute BottomRightAttribute { get; set; }

        /// <summary>
        /// Always returns exactly four entries in top-left, top-right, bottom-left, bottom-right
        /// order; an unset slot becomes a new attribute with no name, so callers can index
        /// positions 0 to 3 without null checks.
        /// </summary>
        public List<DatabaseAttribute> GetAttributesInOrder()
        {
            List<DatabaseAttribute> list = new List<DatabaseAttribute>();

            if (TopLeftAttribute != null) list.Add(TopLeftAttribute); else list.Add(new DatabaseAttribute());
            if (TopRightAttribute != null) list.Add(TopRightAttribute); else list.Add(new DatabaseAttribute());
            if (BottomLeftAttribute != null) list.Add(BottomLeftAttribute); else list.Add(new DatabaseAttribute());
            if (BottomRightAttribute != null) list.Add(BottomRightAttribute); else list.Add(new DatabaseAttribute());

            return list;
        }

        #endregion Properties and methods for binding

        #region Private Properties

        /// <summary>
        /// For example "Arial 10pt Regular"; FontSize is formatted with the current culture, so
        /// 10.5 may appear as "10,5".
        /// </summary>
        public string FontDescription
        {
            get
            {
                return string.Format("{0} {1}pt {2}", FontName, FontSize, FontStyle.ToString());
            }
        }

        #endregion Private Properties

        public event PropertyChangedEventHandler PropertyChanged;

        #region Methods
        /// <summary>
        /// For "Attributes", the handler is attached to the new collection and the selection list
        /// is rebuilt before listeners are told, so they already see a matching
        /// AttributesForSelection.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (propertyName == "Attributes")
            {
                Attributes.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Attributes_CollectionChanged);
                UpdateAttributesForSelection();
            }

            if (PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// On a name clash an error is shown and the method returns before anything is written,
        /// leaving FilePath and the file untouched.
        /// </summary>
        public void SaveToXml()
        {
            if (string.IsNullOrEmpty(FilePath))
            {
                // A first save names the file after Name in the database directory; Name "Stock"
                // gives Stock.xml there.
                string filePath = System.IO.Path.Combine(AppHelper.GetDatabaseDirectory(), this.Name + ".xml");

                // Ensure that the filename is unique
                if (File.Exists(filePath))
                {
                    AppContext.Current.ShowErrorMessage("Invalid name", "A database with that name already exists");
                    return;
                }

                FilePath = filePath;
            }
            else
            {
                // A renamed database keeps its directory: the existing file is moved to the new
                // name before the content is rewritten, so no copy under the old name remains.
                if (Name != OriginalName)
                {
                    var fileInfo = new FileInfo(FilePath);
                    string filePath = System.IO.Path.Combine(fileInfo.Directory.FullName, this.Name + ".xml");

                    // Ensure that the filename is unique
                    if (File.Exists(filePath))
                    {
                        AppContext.Current.ShowErrorMessage("Invalid name", "A database with that name already exists");
                        return;
                    }

                    File.Move(fileInfo.FullName, filePath);
                    FilePath = filePath;
                }
            }

            // Values is rebuilt from Rows here, so the grid is what gets saved and any separate
            // edits to Values are replaced.
            UnpivotValues();
            LastSaveDate = DateTime.Now;

            // The date is written as text in "dd MMM yyyy HH:mm:ss" form for FromXml's
            // DateTime.Parse. An unset print slot or sort attribute becomes an empty element,
            // which FromXml matches to nothing and then defaults. XElement writes FontSize
            // culture-invariantly, matching FromXml's invariant parse.
            var document =
                new XDocument(
                    new XElement("Database",
                        new XElement("DatabaseName", Name),
                        new XElement("Description", Description),
                        new XElement("LastSaveDate", LastSaveDate.Value.ToString("dd MMM yyyy HH:mm:ss")),
                        new XElement("FontName", FontName),
                        new XElement("FontSize", FontSize),
                        new XElement("FontStyle", FontStyleName),
                        new XElement("LabelType", LabelType.ToString()),
                        new XElement("TopLeftAttribute", TopLeftAttribute != null ? TopLeftAttribute.Name : null),
                        new XElement("TopRightAttribute", TopRightAttribute != null ? TopRightAttribute.Name : null),
                        new XElement("BottomLeftAttribute", BottomLeftAttribute != null ? BottomLeftAttribute.Name : null),
                        new XElement("BottomRightAttribute", BottomRightAttribute != null ? BottomRightAttribute.Name : null),
                        new XElement("SortByAttribute", SortByAttribute != null ? SortByAttribute.Name : null),
                        new XElement("Attributes", Attributes.Select(a => new XElement("Attribute", a.Name))),
                        new XElement("DatabaseValues", Values.Select(a => new XElement("DatabaseValue", new XAttribute("Value", a.Value), new XAttribute("AttributeName", a.AttributeName)))),
                        new XElement("DatabaseRows"),
                        Rows.Select(a => new XElement("DatabaseRow", 
                            a.Values.Select(b => new XElement("DatabaseValue",  new XAttribute("Value", b.Value), new XAttribute("AttributeName", b.AttributeName))))
                        )
                    )
                );

            document.Save(FilePath);

            // Once the write succeeds, OriginalName follows Name so the next save without a rename
            // does not move the file again.
            OriginalName = Name;
        }

        /// <summary>
        /// Expects Rows to be empty: rows are appended rather than cleared, and the fill step
        /// indexes from the first row.
        /// </summary>
        public void PivotValues()
        {
            int maxRows = 0;

            for (int i = 0; i < Attributes.Count; i++)
            {
                  DatabaseAttribute attribute = Attributes[i];

                  // Each attribute's Values becomes the entries of Values carrying its name, in
                  // list order; ValueCount reads this list.
                  attribute.Values = Values.Where(x => x.AttributeName == attribute.Name).ToList();

                  if (maxRows < attribute.Values.Count)
                      maxRows = attribute.Values.Count;
            }

            // Creates maxRows rows, each pre-filled with one blank value per attribute in
            // Attributes order, so every row has the same columns even where an attribute has
            // fewer values.
            for (int i = 0; i < maxRows; i++)
            {
                DatabaseRow row = new DatabaseRow();
                Rows.Add(row);

                for (int j = 0; j < Attributes.Count; j++)
                {
                    row.Values.Add(new DatabaseValue { Attribute = Attributes[j], Value = string.Empty });
                }
            }

            // Attribute i's j-th value goes into row j, column i, replacing the placeholder; the
            // cell holds the same object as in Values. If A has 3 values and B has 2, there are 3
            // rows, and row 3's B cell stays an empty placeholder.
            for (int i = 0; i < Attributes.Count; i++)
            {
                DatabaseAttribute attribute = Attributes[i];
                for (int j = 0; j < attribute.Values.Count; j++)
                {
                    DatabaseRow row = Rows[j];
                    row.Values[i] = attribute.Values[j];
                }
            }
        }

        /// <summary>
        /// Flattens the grid row by row, left to right, copying each cell into a new DatabaseValue
        /// so Values shares no objects with the rows; empty placeholder cells are included. Three
        /// rows of two attributes give six entries.
        /// </summary>
        public void UnpivotValues()
        {
            Values = new List<DatabaseValue>();

            foreach (DatabaseRow row in Rows)
            {
                foreach (DatabaseValue value in row.Values)
                {
                    Values.Add(new DatabaseValue { Attribute = value.Attribute, Value = value.Value });
                }
            }
        }

        /// <summary>
        /// One label per row in Rows order, with four values in the same slot order as
        /// GetAttributesInOrder; an unset slot, or a row without that attribute, gives a null
        /// Value.
        /// </summary>
        public List<TormeVo.WpfApp.LabelClasses.Label> GetLabels()
        {
            var labels = new List<TormeVo.WpfApp.LabelClasses.Label>();

            foreach (var row in Rows)
            {
                var label = new TormeVo.WpfApp.LabelClasses.Label();
                    
                label.Values.Add(new TormeVo.WpfApp.LabelClasses.LabelValue { Value = GetValueForAttribute(TopLeftAttribute, row.Values) });
                label.Values.Add(new TormeVo.WpfApp.LabelClasses.LabelValue { Value = GetValueForAttribute(TopRightAttribute, row.Values) });
                label.Values.Add(new TormeVo.WpfApp.LabelClasses.LabelValue { Value = GetValueForAttribute(BottomLeftAttribute, row.Values) });
                label.Values.Add(new TormeVo.WpfApp.LabelClasses.LabelValue { Value = GetValueForAttribute(BottomRightAttribute, row.Values) });

                labels.Add(label);
            }

            return labels;
        }

        /// <summary>
        /// Matches the exact, untrimmed name; the first matching cell wins.
        /// </summary>
        private string GetValueForAttribute(DatabaseAttribute attribute, List<DatabaseValue> values)
        {
            if (attribute != null)
            {
                var dbValue = values.Where(x => x.AttributeName == attribute.Name).FirstOrDefault();
                return dbValue != null ? dbValue.Value : null;
            }

            return null;
        }

        /// <summary>
        /// Searches all descendants, not only direct children, and returns the first match's text,
        /// including nested text; gives null when the element is absent and an empty string when it
        /// is empty.
        /// </summary>
        public static string TryGetValue(XElement values, string name)
        {
            if (values.Descendants(name).FirstOrDefault() != null)
            {
                return values.Descendants(name).FirstOrDefault().Value;
            }

            return null;
        }

        /// <summary>
        /// fileName is relative to the database directory; Attributes must be loaded before values
        /// and rows, because GetAttribute resolves names against it.
        /// </summary>
        public static Database FromXml(string fileName)
        {
            string filePath = System.IO.Path.Combine(AppHelper.GetDatabaseDirectory(), fileName);
            var document = XDocument.Load(filePath);

            var database = new Database();
            database.FilePath = filePath;

            // SingleOrDefault throws if an element appears more than once and gives null if it is
            // missing; xDatabase must exist, since DatabaseName is read from it unconditionally.
            var xDatabase = document.Descendants("Database").SingleOrDefault();
            var xAttributes = document.Descendants("Attributes").SingleOrDefault();
            var xValues = document.Descendants("DatabaseValues").SingleOrDefault();
            var xRows = document.Descendants("DatabaseRows").SingleOrDefault();

            string topLeftAttribute = string.Empty;
            string topRightAttribute = string.Empty;
            string bottomLeftAttribute = string.Empty;
            string bottomRightAttribute = string.Empty;
            string sortByAttribute = string.Empty;

            // DatabaseName is required, as First throws when it is missing; OriginalName gets the
            // same value so a later save does not rename the file.
            database.Name = database.OriginalName = xDatabase.Descendants("DatabaseName").First().Value;

            try
            {
                // Description and LastSaveDate share one try: a missing Description skips the date
                // too, and an unparsable date leaves LastSaveDate null.
                database.Description = xDatabase.Descendants("Description").First().Value;

                if (xDatabase.Descendants("LastSaveDate").FirstOrDefault() != null)
                {
                    database.LastSaveDate = DateTime.Parse(xDatabase.Descendants("LastSaveDate").First().Value);
                }
            }
            catch
            { }

            try
            {
                // A missing, empty or unknown LabelType falls back to Numeric.
                var labelType = TryGetValue(xDatabase, "LabelType");
                if (!string.IsNullOrEmpty(labelType))
                {
                    database.LabelType = (TormeVo.WpfApp.LabelClasses.LabelType)System.Enum.Parse(typeof(TormeVo.WpfApp.LabelClasses.LabelType), labelType);
                }
                else 
                {
                    database.LabelType = TormeVo.WpfApp.LabelClasses.LabelType.Numeric;
                }
            }
            catch 
            {
                database.LabelType = TormeVo.WpfApp.LabelClasses.LabelType.Numeric;
            }

            // New for print order
            topLeftAttribute     = TryGetValue(xDatabase, "TopLeftAttribute");
            // These hold names only: an empty string for an empty element, null when the element
            // is missing; they are resolved once Attributes is loaded.
            topRightAttribute    = TryGetValue(xDatabase, "TopRightAttribute");
            bottomLeftAttribute  = TryGetValue(xDatabase, "BottomLeftAttribute");
            bottomRightAttribute = TryGetValue(xDatabase, "BottomRightAttribute");
            sortByAttribute      = TryGetValue(xDatabase, "SortByAttribute");

            if (xAttributes != null)
            {
                // Distinct collapses duplicate names, keeping first-seen order; assigning through
                // the property hooks change handling and rebuilds the selection list.
                var names = xAttributes.Descendants("Attribute").Select(a => a.Value).ToList();
                var attributes = names.Distinct().Select(a => new DatabaseAttribute { Name = a });

                database.Attributes = new ObservableCollection<DatabaseAttribute>(attributes.ToList());
            }

            if (xValues != null)
            {
                // A value whose AttributeName matches no attribute gets a null Attribute; a
                // DatabaseValue element lacking either XML attribute makes reading .Value throw.
                var values = xValues.Descendants("DatabaseValue")
                                    .Select(a => new DatabaseValue
                                    {
                                        Attribute = database.GetAttribute(a.Attribute("AttributeName").Value),
                                        Value = a.Attribute("Value").Value
                                    });

                // ToList runs the lazy query here, after Attributes is set.
                database.Values = values.ToList();
            }

            if (xRows != null)
            {
                // Rows are read as stored, one DatabaseRow per element with cells in file order;
                // PivotValues is not called during loading.
                var rows = xRows.Descendants("DatabaseRow");

                foreach (var row in rows)
                {
                    var dbRow = new DatabaseRow();
                    var dbValues = row.Descendants("DatabaseValue")
                                    .Select(a => new DatabaseValue
                                    {
                                        Attribute = database.GetAttribute(a.Attribute("AttributeName").Value),
                                        Value = a.Attribute("Value").Value
                                    });

                    dbRow.Values = dbValues.ToList();

                    database.Rows.Add(dbRow);
                }
            }

            // Font Description
            try
            {
                // When a font element is missing or unreadable, Arial, 12 and Regular replace the
                // values the constructor set.
                database.FontName = xDatabase.Descendants("FontName").First().Value;
            }
            catch
            {
                database.FontName = "Arial";
            }

            try
            {
                // Parsing with the invariant culture reads "10.5" as 10.5 on any machine.
                database.FontSize = float.Parse(xDatabase.Descendants("FontSize").First().Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                database.FontSize = 12;
            }

            try
            {
                // Going through FontStyleName makes FontStyle follow through the parse; a bad name
                // throws inside the setter and the catch sets Regular.
                database.FontStyleName = xDatabase.Descendants("FontStyle").First().Value;
            }
            catch
            {
                database.FontStyle = System.Drawing.FontStyle.Regular;
            }

            // New for print order
            try
            {
                // Slots are matched by exact name; an empty or missing name normally matches
                // nothing, leaving the slot null for SetUpDefaultPrintOrder.
                database.TopLeftAttribute = database.Attributes.Where(x => x.Name == topLeftAttribute).FirstOrDefault();
                database.TopRightAttribute = database.Attributes.Where(x => x.Name == topRightAttribute).FirstOrDefault();
                database.BottomLeftAttribute = database.Attributes.Where(x => x.Name == bottomLeftAttribute).FirstOrDefault();
                database.BottomRightAttribute = database.Attributes.Where(x => x.Name == bottomRightAttribute).FirstOrDefault();
            }
            catch
            { }

            try
            {
                database.SortByAttribute = database.Attributes.Where(x => x.Name == sortByAttribute).FirstOrDefault();
            }
            catch
            { }

            // Check if the order has been set
            SetUpDefaultPrintOrder(database);

            // The sort attribute falls back to the first attribute, or stays null when there are
            // none.
            if (database.SortByAttribute == null) database.SortByAttribute = database.Attributes.FirstOrDefault();


            return database;
        }

        /// <summary>
        /// Fills each null slot from the attribute at the same position, only when that many
        /// attributes exist: with two attributes and no saved order, the top slots get the first
        /// and second and the bottom slots stay null. A saved slot is kept even if the same
        /// attribute also fills another slot by position.
        /// </summary>
        private static void SetUpDefaultPrintOrder(Database database)
        {
            if (database.TopLeftAttribute == null && database.Attributes.Count > 0) database.TopLeftAttribute = database.Attributes[0];
            if (database.TopRightAttribute == null && database.Attributes.Count > 1) database.TopRightAttribute = database.Attributes[1];
            if (database.BottomLeftAttribute == null && database.Attributes.Count > 2) database.BottomLeftAttribute = database.Attributes[2];
            if (database.BottomRightAttribute == null && database.Attributes.Count > 3) database.BottomRightAttribute = database.Attributes[3];
        }
        #endregion Methods
    }
}
