/*
 * Turns text typed into four grids of text boxes into an in-memory label Database and opens a
 * print preview of it. Two grids hold single free-form cells that exist after InitializeComponent.
 * GetDatabase splits each of those cells into a top-left and a bottom-left value. The constructor
 * fills the other two grids with containers of four boxes each, and GetSegmentedDatabase maps
 * those boxes to four attributes in the order they were added. Font settings are read at print
 * time from the page's DataContext Database, which the font dialog edits, and the clear handlers
 * empty the boxes of one grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using TormeVo.WpfApp.Models;
using TormeVo.WpfApp.Framework;
using TormeVo.WpfApp.LabelClasses;
using AppContext = TormeVo.WpfApp.Framework.AppContext;

namespace TormeVo.WpfApp.Views
{
    /// <summary>
    /// FreeFormEditorView interaction logic
    /// </summary>
    public partial class FreeFormEditorView : Page
    {
        /// <summary>
        /// Builds the page in two stages: it first reshapes the free-form cells, then adds the
        /// segmented containers to grdNumericSegmented and grdAlphaSegmented.
        /// </summary>
        public FreeFormEditorView()
        {
            InitializeComponent();

            // This view's DataContext is used for Print Previews
            //   so initialize with empty Database
            this.DataContext = new Database();

            // Make Grids freeform cells
            try
            {
                // Every child is cast to TextBox. A child of any other type yields null, and the
                // resulting exception goes to HandleException, so that child and all later ones
                // (including the whole alphabetical grid) keep their markup settings.
                foreach (var item in grdNumeric.Children)
                {
                    TextBox tb = item as TextBox;

                    tb.Height = 40;
                    // Enter now inserts line breaks, and GetDatabase splits on those breaks to
                    // fill the top and bottom values of a label.
                    tb.AcceptsReturn = true;
                    tb.TextWrapping = TextWrapping.Wrap;
                }
                foreach (var item in grdAlphabetical.Children)
                {
                    TextBox tb = item as TextBox;

                    tb.Height = 40;
                    tb.AcceptsReturn = true;
                    tb.TextWrapping = TextWrapping.Wrap;
                }
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("FreeFormEditorView.FreeFormEditorView", ex);
            }

            // Add numeric segmented text boxes
            for (int row = 0; row < 8; row++)
            {
                // Eight rows by five columns gives 40 numeric containers, and each is placed by
                // setting its row and column in the parent grid.
                for (int col = 0; col < 5; col++)
                {
                    // A 2x2 container; GetSegmentedDatabase reads its boxes by index in Children,
                    // so the order of the Children.Add calls (top-left, top-right, bottom-left,
                    // bottom-right) decides the attribute each box feeds, not the row and column
                    // set on it.
                    Grid container = new Grid();
                    container.Margin = new Thickness(5);
                    container.ColumnDefinitions.Add(new ColumnDefinition());
                    container.ColumnDefinitions.Add(new ColumnDefinition());
                    container.RowDefinitions.Add(new RowDefinition());
                    container.RowDefinitions.Add(new RowDefinition());

                    TextBox tb;

                    tb = new TextBox();
                    container.Children.Add(tb); Grid.SetColumn(tb, 0); Grid.SetRow(tb, 0);

                    tb = new TextBox();
                    container.Children.Add(tb); Grid.SetColumn(tb, 1); Grid.SetRow(tb, 0);

                    tb = new TextBox();
                    container.Children.Add(tb); Grid.SetColumn(tb, 0); Grid.SetRow(tb, 1);

                    tb = new TextBox();
                    // The column is set before the Add here, but this is still the fourth child
                    // added, so it maps to the fourth attribute.
                    Grid.SetColumn(tb, 1);
                    container.Children.Add(tb); Grid.SetRow(tb, 1);

                    Grid.SetColumn(container, col);
                    Grid.SetRow(container, row);
                    grdNumericSegmented.Children.Add(container);
                }
            }

            // Add alphabetical segmented text boxes
            for (int row = 0; row < 8; row++)
            {
                // Three columns instead of five, giving 24 alphabetical containers.
                for (int col = 0; col < 3; col++)
                {
                    Grid container = new Grid();
                    container.Margin = new Thickness(5);
                    container.ColumnDefinitions.Add(new ColumnDefinition());
                    container.ColumnDefinitions.Add(new ColumnDefinition());
                    container.RowDefinitions.Add(new RowDefinition());
                    container.RowDefinitions.Add(new RowDefinition());

                    TextBox tb;

                    tb = new TextBox();
                    container.Children.Add(tb); Grid.SetColumn(tb, 0); Grid.SetRow(tb, 0);

                    tb = new TextBox();
                    container.Children.Add(tb); Grid.SetColumn(tb, 1); Grid.SetRow(tb, 0);

                    tb = new TextBox();
                    container.Children.Add(tb); Grid.SetColumn(tb, 0); Grid.SetRow(tb, 1);

                    tb = new TextBox();
                    Grid.SetColumn(tb, 1);
                    container.Children.Add(tb); Grid.SetRow(tb, 1);

                    Grid.SetColumn(container, col);
                    Grid.SetRow(container, row);
                    grdAlphaSegmented.Children.Add(container);
                }
            }
        }

        /// <summary>
        /// Prints the free-form numeric grid; it passes false to ShowPrintPreview, where both
        /// segmented handlers pass true.
        /// </summary>
        private void btnPrint_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Create a custom Database to represent the freeform labels
                Database database = GetDatabase(grdNumeric);

                // Show a print preview
                ViewFactory.Current.ShowPrintPreview(
                    database, false);
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("FreeFormEditorView.btnPrint_Click_1", ex);
            }
        }

        /// <summary>
        /// Gets the Database for this view's DataContext.
        /// </summary>
        public Database SelectedDatabase
        {
            // Returns null if the DataContext is not a Database, and GetDatabase,
            // GetSegmentedDatabase and the font dialog all read from it without checking.
            get { return this.DataContext as Database; }
        }

        /// <summary>
        /// Create and return a Database object.
        /// </summary>
        private Database GetDatabase(Grid grid)
        {
            // A new Database is built on each print, so only the font settings carry over from the
            // page's DataContext; the typed text is never stored there.
            Database result = new Database();

            result.FontName = SelectedDatabase.FontName;
            result.FontSize = SelectedDatabase.FontSize;
            result.FontStyle = SelectedDatabase.FontStyle;

            DatabaseAttribute attr = new DatabaseAttribute();
            result.Attributes.Add(attr);
            attr.Name = "TopLeft";
            attr.Values = new List<DatabaseValue>();

            DatabaseAttribute botAttr = new DatabaseAttribute();
            result.Attributes.Add(botAttr);
            botAttr.Name = "BottomLeft";
            botAttr.Values = new List<DatabaseValue>();

            // Go through the boxes in order of creation, and create
            //   a value for each one. If blank, create a blank value
            //   for each attribute. If multi-line, create multiple values.
            foreach (var item in grid.Children)
            {
                TextBox tb = item as TextBox;

                string text = tb.Text;

                // Every branch below adds exactly two values per cell, a top one and then a bottom
                // one, so cell n always owns positions 2n and 2n+1 in result.Values.
                if (!string.IsNullOrEmpty(text))
                {
                    // RemoveEmptyEntries drops blank lines, so "A\r\n\r\nB" yields two lines, A
                    // and B, and a cell holding only breaks yields zero lines.
                    var lines = text.Split(new string[] { "\n", "\r\n" },
                        StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < lines.Length; i++)
                    {
                        // A third or later line joins the bottom value, so the cell keeps one top
                        // and one bottom value and later cells keep their slots.
                        if (i > 1)
                        {
                            // The last value added is this cell's bottom value, because i reaches
                            // 2 only after i == 1 has added it; "A\nB\nC" gives A on top and B, a
                            // newline, then C at the bottom.
                            result.Values[result.Values.Count - 1].Value += Environment.NewLine + lines[i];
                            continue;
                        }

                        DatabaseAttribute lineAttr = null;
                        // The first line goes to TopLeft and the second to BottomLeft. For
                        // example, "A\r\nB" gives the values A/TopLeft and B/BottomLeft.
                        if (i == 0) lineAttr = attr;
                        else lineAttr = botAttr;

                        result.Values.Add(new DatabaseValue()
                        {
                            Value = lines[i],
                            Attribute = lineAttr
                        });
                    }

                    // A cell of line breaks alone gives no lines, so it gets a blank top value too
                    // and keeps its slot.
                    if (lines.Length == 0)
                    {
                        result.Values.Add(new DatabaseValue()
                        {
                            Value = null,
                            Attribute = attr
                        });
                    }

                    // If only one line, add a blank next to it
                    if (lines.Length <= 1)
                    {
                        result.Values.Add(new DatabaseValue()
                        {
                            Value = null,
                            Attribute = botAttr
                        });
                    }
                }
                else
                {
                    // An empty cell gives two values holding the empty text itself, while the
                    // blank values added above hold null.
                    result.Values.Add(new DatabaseValue()
                    {
                        Value = text,
                        Attribute = attr
                    });
                    result.Values.Add(new DatabaseValue()
                    {
                        Value = text,
                        Attribute = botAttr
                    });
                }
            }

            // The two attributes become the top-left and bottom-left roles; btnPrintAlpha_Click_1
            // replaces LabelType only after this method, and so after PivotValues, has run.
            result.TopLeftAttribute = attr;
            result.BottomLeftAttribute = botAttr;
            result.LabelType = LabelType.Numeric;
            result.PivotValues();

            return result;
        }

        /// <summary>
        /// Same flow as the numeric handler, except that the label type is switched to Alphabetical
        /// before the preview opens.
        /// </summary>
        private void btnPrintAlpha_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                Database database = GetDatabase(grdAlphabetical);
                database.LabelType = LabelType.Alphabetical;

                ViewFactory.Current.ShowPrintPreview(
                    database, false);
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("FreeFormEditorView.btnPrintAlpha_Click_1", ex);
            }
        }

        /// <summary>
        /// The dialog edits the DataContext Database in place, so its font takes effect on the next
        /// print. Unlike the print handlers, this call is not wrapped in a try/catch.
        /// </summary>
        private void btnChangeFont_Click_1(object sender, RoutedEventArgs e)
        {
            ViewFactory.Current.ShowFontChangeDialog(SelectedDatabase);
        }

        /// <summary>
        /// Builds four attributes, Att1 to Att4, in the same order as the boxes in each container,
        /// and sets them as the top-left, top-right, bottom-left and bottom-right roles.
        /// </summary>
        private Database GetSegmentedDatabase(Grid grid)
        {
            Database result = new Database();

            result.FontName = SelectedDatabase.FontName;
            result.FontSize = SelectedDatabase.FontSize;
            result.FontStyle = SelectedDatabase.FontStyle;

            DatabaseAttribute attrTL = new DatabaseAttribute();
            result.Attributes.Add(attrTL);
            attrTL.Name = "Att1";
            attrTL.Values = new List<DatabaseValue>();
            result.TopLeftAttribute = attrTL;

            DatabaseAttribute attrTR = new DatabaseAttribute();
            result.Attributes.Add(attrTR);
            attrTR.Name = "Att2";
            attrTR.Values = new List<DatabaseValue>();
            result.TopRightAttribute = attrTR;

            DatabaseAttribute attrBL = new DatabaseAttribute();
            result.Attributes.Add(attrBL);
            attrBL.Name = "Att3";
            attrBL.Values = new List<DatabaseValue>();
            result.BottomLeftAttribute = attrBL;

            DatabaseAttribute attrBR = new DatabaseAttribute();
            result.Attributes.Add(attrBR);
            attrBR.Name = "Att4";
            attrBR.Values = new List<DatabaseValue>();
            result.BottomRightAttribute = attrBR;

            foreach (var item in grid.Children)
            {
                Grid container = item as Grid;
                // Box i of a container is paired with Attributes[i], so the first box goes to Att1
                // and the fourth to Att4. Each container therefore adds four values in a row, with
                // the text copied as typed, no splitting, and empty text kept as an empty string.
                for (int i = 0; i < container.Children.Count; i++)
                {
                    var child = container.Children[i];
                    DatabaseAttribute attr = result.Attributes[i];
                    TextBox tb = child as TextBox;

                    result.Values.Add(new DatabaseValue()
                    {
                        Value = tb.Text,
                        Attribute = attr
                    });
                }
            }

            // Numeric is set as the default, and both segmented handlers assign their own label
            // type after this returns.
            result.LabelType = LabelType.Numeric;
            result.PivotValues();

            return result;
        }

        private void btnPrintNumericSegmented_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads the 40 numeric containers, each adding four values in box order.
                Database database = GetSegmentedDatabase(grdNumericSegmented);
                database.LabelType = LabelType.Numeric;

                ViewFactory.Current.ShowPrintPreview(
                    database, true);
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("FreeFormEditorView.btnPrintNumericSegmented_Click_1", ex);
            }
        }

        private void btnPrintAlphabeticSegmented_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads the 24 alphabetical containers the same way as the numeric ones.
                Database database = GetSegmentedDatabase(grdAlphaSegmented);
                database.LabelType = LabelType.Alphabetical;

                ViewFactory.Current.ShowPrintPreview(
                    database, true);
            }
            catch (Exception ex)
            {
                AppContext.Current.HandleException("FreeFormEditorView.btnPrintAlphabeticSegmented_Click_1", ex);
            }
        }

        /// <summary>
        /// Handles both grid layouts. A direct TextBox child is emptied, and a Grid child has each
        /// of its children cast to TextBox and emptied. Direct children of other types are skipped,
        /// but inside a container every child is assumed to be a TextBox.
        /// </summary>
        private void ClearGrid(Grid grid)
        {
            foreach (var item in grid.Children)
            {
                // Clear single TextBoxes
                TextBox tb = item as TextBox;
                if (tb != null)
                {
                    tb.Text = string.Empty;
                }

                // Clear Grids
                Grid container = item as Grid;
                if (container != null)
                {
                    for (int i = 0; i < container.Children.Count; i++)
                    {
                        var child = container.Children[i];
                        TextBox tBox = child as TextBox;

                        tBox.Text = string.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Each clear button empties one grid only and leaves the font settings in the DataContext
        /// as they are.
        /// </summary>
        protected void btnClearNumeric_Click(object sender, RoutedEventArgs e)
        {
            ClearGrid(this.grdNumeric);
        }

        protected void btnClearAlpha_Click(object sender, RoutedEventArgs e)
        {
            ClearGrid(this.grdAlphabetical);
        }

        protected void btnClearNumericSeg_Click(object sender, RoutedEventArgs e)
        {
            // Empties the four boxes in each numeric segmented container.
            ClearGrid(this.grdNumericSegmented);
        }

        protected void btnClearAlphaSeg_Click(object sender, RoutedEventArgs e)
        {
            // Empties the four boxes in each alphabetical segmented container.
            ClearGrid(this.grdAlphaSegmented);
        }
    }
}
