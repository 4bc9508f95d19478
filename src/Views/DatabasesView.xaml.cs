using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TormeVo.WpfApp.ViewModels;
using TormeVo.WpfApp.Models;
using TormeVo.WpfApp.Framework;
using AppContext = TormeVo.WpfApp.Framework.AppContext;


namespace TormeVo.WpfApp.Views
{
    /// <summary>
    /// Interaction logic for DatabasesView.xaml
    /// </summary>
    public partial class DatabasesView : System.Windows.Controls.Page
    {
        #region Constructors
        public DatabasesView()
        {
            InitializeComponent();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Handles viewModel's PropertyChanged event in order to update grid 
        /// columns when user changes active database.
        /// </summary>
        /// <param name="sender">viewModel</param>
        /// <param name="e">PropertyChangedEventArgs</param>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only a change of the selected database rebuilds the columns. Other property
                // changes leave the grid as it is.
                if (e.PropertyName == "SelectedDatabase")
                {
                    UpdateGrid();
                }
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("ViewModel_PropertyChanged.AddNewFromExcel", ex);
            }
        }

        #endregion

        #region Event handlers

        #region Misc Event-handlers
        private void btnSaveDatabase_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no database selected this throws a NullReferenceException, which
                // HandleException reports.
                ViewModel.SelectedDatabase.SaveToXml();
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.btnSaveDatabase_Click", ex);
            }
        }

        /// <summary>
        /// Handles InitializingNewItem Event, fills the new row with an empty 
        /// value for each attribute of the selected database
        /// </summary>

        private void grid_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            try
            {
                //Retrieve the row
                DatabaseRow row = e.NewItem as DatabaseRow;
                //for each DatabaseValue in Values set the value to an Empty string
                foreach (DatabaseAttribute attribute in ViewModel.SelectedDatabase.Attributes)
                {
                    // Values are added in the same order as Attributes. Column i binds to
                    // "Values[i].Value", so a row whose values are in another order or are missing
                    // shows the wrong cells or none.
                    row.Values.Add(new DatabaseValue()
                    {
                        Attribute = attribute,
                        Value = String.Empty
                    });
                }
                // Commits the new row once its values exist, so the row enters the database's Rows
                // already holding one value per attribute.
                grid.CommitEdit();


            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.grid_InitializingNewItem", ex);
            }
        }

        /// <summary>
        /// Handles the Button click event - raised when the minus button on a 
        /// column header is clicked.
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">RoutedEventArgs</param>
        protected void btnRemoveAttribute_Click(object sender, EventArgs e)
        {
            try
            {
                // The button sits in the header template, so its DataContext is the header
                // content. That content is the DatabaseAttribute set in CreateTextColumn.
                System.Windows.Controls.Button btn = sender as System.Windows.Controls.Button;
                // find a corresponding attribute
                DatabaseAttribute attribute = btn.DataContext as DatabaseAttribute;
                // delete attribute, also this will remove all database values
                ViewModel.DeleteAttribute(attribute);
                // update grid columns
                UpdateGrid();
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.btnRemoveAttribute_Click", ex);
            }
        }

        private void btnAddNew_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.AddNewDatabase();
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.btnAddNew_Click", ex);
            }
        }

        /// <summary>
        /// Handles the Button click event - raised when the plus button on 
        /// the column header is clicked.
        /// </summary>
        /// <param name="sender">button</param>
        /// <param name="e">EventArgs</param>
        private void btnAddNewAttribute_Click(object sender, EventArgs e)
        {
            try
            {
                ViewModel.AddNewAttribute();
                // Adding an attribute does not change SelectedDatabase, so the columns are rebuilt
                // here instead of through ViewModel_PropertyChanged.
                UpdateGrid();
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.btnAddNewAttribute_Click", ex);
            }
        }

        private void btnOpernDataDirectory_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // With a directory path, Process.Start uses the shell and opens the folder in the
                // file browser.
                System.Diagnostics.Process.Start(AppHelper.GetDatabaseDirectory());
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.btnOpernDataDirectory_Click_1", ex);
            }
        }

        private void btnPrint_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Printing also saves the current edits to XML before the preview opens.
                ViewModel.SelectedDatabase.SaveToXml();
                ViewFactory.Current.ShowPrintPreview(ViewModel.SelectedDatabase, false);
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.btnPrint_Click_1", ex);
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ViewFactory.Current.ShowFontChangeDialog(ViewModel.SelectedDatabase);

        }

        private void btnDelete_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.DeleteSelectedDatabase();
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.btnDelete_Click_1", ex);
            }
        }

        private void btnRefresh_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.Refresh();
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("btnRefresh_Click_1", ex);
            }
        }

        private void btnAddNewFromExcel_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                System.Windows.Forms.DialogResult result = openFileDialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    Database database = ViewModel.AddNewDatabaseFromExcel(openFileDialog.FileName);
                    // A null result means nothing was imported, and then nothing is saved and the
                    // list is not refreshed.
                    if (database != null)
                    {
                        // The imported database is written to XML before Refresh runs.
                        database.SaveToXml();
                        ViewModel.Refresh();
                    }

                }
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabaseView.AddNewFromExcel", ex);
            }
        }

        private void btnOpenDatabase_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                string directoryPath = AppHelper.GetDatabaseDirectory();
                System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
                // The filter only limits what the dialog lists. The extension is checked again
                // below.
                openFileDialog.Filter = "XAML documents (.xml) | *.xml";
                System.Windows.Forms.DialogResult result = openFileDialog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    string path = openFileDialog.FileName;
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
                    // The comparison ignores case, so "Labels.XML" is accepted. ".xaml" files also
                    // pass, although the filter does not list them.
                    if (fileInfo.Extension.ToLower() == ".xml" || fileInfo.Extension.ToLower() == ".xaml")
                    {
                        // The file keeps its name and overwrites any existing database of that
                        // name without asking. For example, C:\temp\labels.xml becomes labels.xml
                        // in the data directory.
                        System.IO.File.Copy(path, directoryPath + "\\" + fileInfo.Name, true);
                        ViewModel.Refresh();
                    }
                    else
                        AppContext.Current.ShowErrorMessage("Unable to import file", "Can not import a database that is not an xml file");
                }
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabaseView.btnOpenDatabase_Click_1", ex);
            }
        }





        #endregion






        #endregion

        #region Public methods

        /// <summary>
        /// Sets DataContext to the supplied value and subscribes to the 
        /// ViewModel's PropertyChanged event.
        /// </summary>
        /// <param name="dataContext">instance of DatabasesViewModel</param>
        public void SetDataContext(object dataContext)
        {
            try
            {
                this.DataContext = dataContext;
                // The handler reads ViewModel, so DataContext must be set first. Each call adds
                // another subscription, and then UpdateGrid runs once per subscription on every
                // selection change.
                ViewModel.PropertyChanged += new PropertyChangedEventHandler(ViewModel_PropertyChanged);
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.SetDataContext", ex);
            }
        }

        public void UpdateGrid()
        {
            try
            {

                // Columns are cleared before rebuilding, because LoadDatabase appends and would
                // otherwise duplicate them.
                grid.Columns.Clear();
                grid.CanUserAddRows = true;
                grid.CanUserDeleteRows = true;

                if (ViewModel.SelectedDatabase != null)
                {
                    LoadDatabase(ViewModel.SelectedDatabase);

                }
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.UpdateGrid", ex);
            }
        }
        #endregion

        #region Private methods

        private void LoadDatabase(Models.Database database)
        {
            // Column i binds by position to Values[i] of every row. For example, with attributes
            // A, B and C, the column for B reads Values[1].Value. This holds only while each row's
            // Values list follows the Attributes order.
            try
            {



                // add remove attribute button for all but last column
                for (int i = 0; i < database.Attributes.Count; i++)
                {
                    // add each attribute with a [-] button
                    DatabaseAttribute attribute = database.Attributes[i];
                    // create a column
                    DataGridTextColumn column = CreateTextColumn(attribute.Name, String.Format("Values[{0}].Value", i), attribute);
                    // add a column to the ist
                    grid.Columns.Add(column);
                }
                // The "+" column is always appended last, even when there are no attributes, so
                // the first column of an empty database can still be added.
                DataGridTextColumn lastColumn = CreateNewAttributeColumn();
                // add a column to the ist
                grid.Columns.Add(lastColumn);

                //get the rows of the selected database
                grid.ItemsSource = database.Rows;

            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.LoadDatabase", ex);
            }
        }

        /// <summary>
        /// Helper method: retrieves DatabasesViewModel from DataContext safely
        /// </summary>
        public DatabasesViewModel ViewModel
        {
            get
            {
                try
                {
                    // "as" never throws here. When DataContext is not a DatabasesViewModel it
                    // returns null, and the try/catch never fires.
                    return DataContext as DatabasesViewModel;

                }
                catch (Exception ex)
                {
                    AppContext.Current.HandleException("DatabasesView.ViewModel", ex);
                }
                return null;
            }
        }

        /// <summary>
        /// Helper method: retrieves Attribute header style from resources
        /// </summary>
        public Style GetAttributeHeaderStyle()
        {
            try
            {
                // If the resource is missing, FindResource throws. The caught exception makes this
                // return null, and the column keeps the default header style.
                return (Style)FindResource("AttributeHeaderStyle");

            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.GetAttributeHeaderStyle", ex);
            }
            return null;
        }

        /// <summary>
        /// Helper method: retrieves add new attribute header style from 
        /// resources
        /// </summary>
        public Style GetNewAttributeHeaderStyle()
        {
            try
            {
                return (Style)FindResource("AddNewAttributeHeaderStyle");

            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.GetNewAttributeHeaderStyle", ex);
            }
            return null;
        }

        /// <summary>
        /// Helper method: creates a text column for DataGrid, sets binding 
        /// properties and styles
        /// </summary>
        /// <param name="header">Header text</param>
        /// <param name="propertyName">DataGrid column binding property (NOTE: this is dynamically generated databaserow property)</param>
        /// <param name="attribute">
        /// Attribute shown in the column header
        /// </param>
        /// <returns></returns>
        private DataGridTextColumn CreateTextColumn(string header,
            string propertyName, DatabaseAttribute attribute)
        {
            try
            {

                DataGridTextColumn column = new DataGridTextColumn();
                column.Header = header;
                column.CanUserSort = false;
                column.IsReadOnly = false;
                column.HeaderStyle = GetAttributeHeaderStyle();
                // The attribute object, not the text set above, becomes the header content. The
                // header template's TextBox then edits attribute.Name directly, and the "-" button
                // gets the attribute as its DataContext.
                column.Header = attribute;
                // This style is not in the page's resources. FindResource looks it up further up
                // the element tree and in the application's resources, and throws if no match is
                // found.
                column.CellStyle = (Style)FindResource("grid-cell-style-gen");

                Binding binding = new Binding(propertyName);
                // Each keystroke is written to the DatabaseValue at once, so Save and Print see
                // text still being typed in a cell.
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;


                column.Binding = binding;

                return column;
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.CreateTextColumn", ex);
            }
            return null;
        }

        /// <summary>
        /// Helper method: creates a new attribute column (column that allows 
        /// to add new database columns) 
        /// </summary>
        /// <returns></returns>
        private DataGridTextColumn CreateNewAttributeColumn()
        {
            try
            {

                // This column has no binding, so its cells stay empty. It exists only to show the
                // "+" header.
                DataGridTextColumn column = new DataGridTextColumn();
                // no sorting
                column.CanUserSort = false;
                // column is read-only so you cannot edit contents from the 
                // DataGrid.
                // You can programmatically change contents of the cell,
                // but not directly from the user interface never change the value
                column.IsReadOnly = true;
                // get new attribute header style (it is different - no border)
                column.HeaderStyle = GetNewAttributeHeaderStyle();
                // we do not set binding because we have a custom Content
                // within ControlTemplate.
                column.CellStyle = (Style)FindResource("grid-cell-style-gen");
                return column;
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("DatabasesView.CreateNewAttributeColumn", ex);
            }
            return null;
        }
        #endregion
    }
}
