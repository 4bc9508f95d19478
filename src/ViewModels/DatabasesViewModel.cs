/*
 * Keeps the list of databases that the view binds to and edits them. Refresh rebuilds the list
 * from the XML files in the application's database directory. Other methods add a blank database,
 * import one from the first sheet of an Excel workbook, delete a database after the user confirms,
 * and add or remove attributes of the selected database. Setting SelectedDatabase updates
 * IsDatabaseSelected and CanAddNew. DeleteAttribute and AddNewAttribute act on SelectedDatabase,
 * so it must be set before either is called. Databases loaded by Refresh and those imported from
 * Excel are pivoted with PivotValues before they are added to the list.
 */
using TormeVo.WpfApp.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Xml.Serialization;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using Melvarix.Shared;
using TormeVo.WpfApp.Models;
using System.Collections.ObjectModel;

namespace TormeVo.WpfApp.ViewModels
{
    public class DatabasesViewModel : _ViewModelBase
    {
        #region Properties
        private ObservableCollection<TormeVo.WpfApp.Models.Database> _databases;
        public ObservableCollection<TormeVo.WpfApp.Models.Database> Databases
        {
            get { return _databases; }
            set
            {
                // Notifies only when a different collection instance is assigned.
                if (_databases != value)
                {
                    _databases = value;
                    this.SendPropertyChanged("Databases");
                }
            }
        }
        public override void Refresh()
        {
            // Reads only the "*.xml" files at the top level of the directory, and passes FromXml
            // the bare file name rather than the full path.
            DirectoryInfo directory = new DirectoryInfo(AppHelper.GetDatabaseDirectory());
            // A new empty collection is assigned first, so the setter notifies once and each later
            // Add raises the collection's own change events.
            this.Databases = new ObservableCollection<Models.Database>();
            foreach (FileInfo file in directory.GetFiles("*.xml"))
            {
                Database db = Models.Database.FromXml(file.Name);
                db.PivotValues();
                this.Databases.Add(db);
            }
        }

        #region SelectedDatabase
        private TormeVo.WpfApp.Models.Database _selectedDatabase;
        public TormeVo.WpfApp.Models.Database SelectedDatabase
        {
            get { return _selectedDatabase; }
            set
            {
                // Raises the change notification on every assignment, with no equality check, and
                // sets CanAddNew to true even when the value is null; nothing in this class sets
                // CanAddNew back to false.
                _selectedDatabase = value;
                this.IsDatabaseSelected = _selectedDatabase != null;
                this.CanAddNew = true;
                this.SendPropertyChanged("SelectedDatabase");
            }
        }
        #endregion SelectedDatabase

        #region IsDatabaseSelected
        private bool _isDatabaseSelected;
        public bool IsDatabaseSelected
        {
            get { return _isDatabaseSelected; }
            set
            {
                if (_isDatabaseSelected != value)
                {
                    _isDatabaseSelected = value;
                    this.SendPropertyChanged("IsDatabaseSelected");
                }
            }
        }
        #endregion IsDatabaseSelected

        #region CanAddNew
        private bool _canAddNew;
        public bool CanAddNew
        {
            get { return _canAddNew; }
            set
            {
                if (_canAddNew != value)
                {
                    _canAddNew = value;
                    this.SendPropertyChanged("CanAddNew");
                }
            }
        }
        #endregion CanAddNew

        #endregion Properties

        #region Methods
        /// <summary>
        /// Needs SelectedDatabase to be non-null; removes the attribute, then its values from the
        /// database-wide Values list and from every row, matching values by attribute name rather
        /// than by reference.
        /// </summary>
        public void DeleteAttribute(DatabaseAttribute attribute)
        {
            SelectedDatabase.Attributes.Remove(attribute);
            SelectedDatabase.Values.RemoveAll(x => x.AttributeName == attribute.Name);

            foreach (DatabaseRow row in SelectedDatabase.Rows)
            {
                row.Values.RemoveAll(x => x.AttributeName == attribute.Name);
            }
        }

        public void AddNewDatabase()
        {
            Database newDatabase = new Database();
            string newDbName = "New Database";
            // Counts the existing databases whose names start with "New Database" and adds one;
            // with "New Database 1" and "New Database 2" present, count is 3 and the new name is
            // "New Database 3".
            int count = Databases.Where(x => x.Name.StartsWith(newDbName)).Count() + 1;
            newDatabase.Name = string.Format("{0} {1}", newDbName, count);
            Databases.Add(newDatabase);
            // Selecting the new database makes IsDatabaseSelected true.
            this.SelectedDatabase = newDatabase;
        }

        public void Test()
        {
            
        }

        /// <summary>
        /// The workbook type is chosen by file extension, ignoring case; any other extension shows
        /// an error and returns null. The first sheet's first row becomes the attributes and the
        /// following rows become values; the result is added to Databases but, unlike
        /// AddNewDatabase, is not selected.
        /// </summary>
        public Database AddNewDatabaseFromExcel(string fileName)
        {
            Database newDatabase = new Models.Database();
            FileInfo f = new FileInfo(fileName);
            newDatabase.Name = f.Name;
            newDatabase.Values = new List<DatabaseValue>();
            
            // The whole file is read into memory before NPOI parses it.
            MemoryStream stream = new MemoryStream(File.ReadAllBytes(fileName));
            IWorkbook excelWorkbook = null;
            if (Path.GetExtension(fileName).ToLower() == ".xls")
            {
                excelWorkbook = new HSSFWorkbook(stream);
            }
            if (Path.GetExtension(fileName).ToLower() == ".xlsx")
            {
                excelWorkbook = new XSSFWorkbook(stream);
            }
            if (excelWorkbook == null)
            {
                TormeVo.WpfApp.Framework.AppContext.Current.ShowErrorMessage("Invalid Excel Spreadsheet", "The file you selected is not a valid excel spreadsheet.");
                return null;
            }
            ISheet sheet1 = excelWorkbook.GetSheetAt(0);
            int startRow = 0;
            // Inclusive bound, so at most 500 data rows (rows 1 to 500) are read after the header
            // row.
            int endRow = 500;
            //Figure out how many columns we have
            var headerInfo = NPOIHelper.GetHeaderInformation(sheet1.GetRow(startRow));

            // The j-th header key is paired with cell j of each data row, so this order sets the
            // column mapping.
            var headerKeys = headerInfo.Select(x => x.Key).ToList();
            
            //Parse out header row first
            foreach (var item in headerInfo)
            {
                newDatabase.Attributes.Add(new DatabaseAttribute() { Name = item.Key.ToString() });
            }

            //Tracks how many rows in a row are blank.  Once 5 blank rows in a row are found, we stop
            int blankRowCount = 0;
            // Rows
            for (int i = startRow + 1; i <= endRow; i++)
            {
                IRow dataRow = sheet1.GetRow(i);

                //Ok, no rows, stop looking
                if (dataRow == null)
                    break;

                // A row that is missing from the sheet stops the scan at once. Blank rows only
                // stop it after five in a row; for example, if rows 10 to 14 are blank the loop
                // stops at row 14, but a filled row at 13 resets the count.
                if (NPOIHelper.RowIsBlank(dataRow, headerInfo.Count))
                {
                    blankRowCount++;
                    //If we find 5 blank rows, we're probably all done
                    if (blankRowCount == 5)
                        break;

                    //Keep looking
                    continue;
                }
                else
                {
                    blankRowCount = 0;
                }

                //Loop through cells
                for (int j = 0; j < headerKeys.Count; j++)
                {
                    DatabaseAttribute att = newDatabase.GetAttribute(headerKeys[j]);
                    
                    var str = NPOIHelper.GetCellValue(sheet1.GetRow(i).GetCell(j));

                    var value = new DatabaseValue()
                    {
                        Value = str != null ? str.ToString() : string.Empty,
                        Attribute = att,
                    };
                    // The attribute's value list is created on first use.
                    if (att.Values == null)
                        att.Values = new List<DatabaseValue>();
                    att.Values.Add(value);
                    // Each value is recorded both under its attribute and in the database's flat
                    // Values list, which PivotValues works from afterwards.
                    newDatabase.Values.Add(value);
                }
            }
            newDatabase.PivotValues();
            Databases.Add(newDatabase);
            return newDatabase;
        }

   
        public void DeleteSelectedDatabase()
        {
            DeleteDatabase(this.SelectedDatabase);
        }

        /// <summary>
        /// Deletes after a yes/no prompt. If the database has an existing file, the file is deleted
        /// and the whole list is reloaded from disk, which drops any database that exists only in
        /// memory. Otherwise the database is only removed from the collection. SelectedDatabase is
        /// not cleared in either case.
        /// </summary>
        public void DeleteDatabase(Database database)
        {
            if (TormeVo.WpfApp.Framework.AppContext.Current.ShowQuestionYesNo("Confirm Deletion",
                string.Format("Are you sure that you want to delete database '{0}'", database.Name)) == System.Windows.MessageBoxResult.Yes)
            {
                //Check to see if there's a filepath, and if the file exists
                if (!string.IsNullOrEmpty(database.FilePath) && File.Exists(database.FilePath))
                {
                    // Refresh is inside the try, so a failure while reloading is also reported as
                    // a failed deletion.
                    try
                    {
                        File.Delete(database.FilePath);
                        Refresh();
                    }
                    catch (Exception ex)
                    {
                        TormeVo.WpfApp.Framework.AppContext.Current.ShowErrorMessageAndLogError("Unable to delete file", string.Format("Unable to delete database '{0}'", database.Name), ex);
                    }
                }
                else
                {
                    Databases.Remove(database);
                }
            }
        }

        public void AddNewAttribute()
        {
            DatabaseAttribute dba = new DatabaseAttribute();
            // The new name uses the current attribute count; with three attributes it becomes
            // "Attribute 3".
            var count = this.SelectedDatabase.Attributes.Count();
            dba.Name = string.Format("Attribute {0}", count);
            this.SelectedDatabase.Attributes.Add(dba);
            foreach (var row in this.SelectedDatabase.Rows)
            {
                // Every existing row gets an empty value for the new attribute, so rows keep one
                // value per attribute; the database-wide Values list is not changed here.
                row.Values.Add(new DatabaseValue() { Attribute = dba, Value = string.Empty });
            }
        }

        #endregion Methods
    }
}
