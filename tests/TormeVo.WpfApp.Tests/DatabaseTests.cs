/*
 * Exercises databases through the Databases page's view model. A database saved with SaveToXml and
 * read back by Refresh keeps its name, description, attributes, cells, font, label type and corner
 * attributes, even under a comma-decimal culture. Other tests cover the numbering of new
 * databases, renaming, attributes added and deleted with rows kept aligned, an older file read
 * with defaults, and PivotValues with GetLabels. Each test starts in an empty data folder.
 */
using System.IO;
using System.Linq;
using TormeVo.WpfApp.LabelClasses;
using TormeVo.WpfApp.Models;
using TormeVo.WpfApp.ViewModels;
using Xunit;

namespace TormeVo.WpfApp.Tests
{
    public class DatabaseTests : DataFolderTest
    {
        /// <summary>
        /// A database with two columns "Attribute 0" and "Attribute 1" and the given rows, made as
        /// the Databases page makes it.
        /// </summary>
        private static Database AddDatabase(DatabasesViewModel viewModel, params string[][] rows)
        {
            // AddNewDatabase makes the new database the selected one, and AddNewAttribute then
            // adds its columns, so both attributes land on it; cell i of each row goes to
            // attribute i.
            viewModel.AddNewDatabase();
            viewModel.AddNewAttribute();
            viewModel.AddNewAttribute();
            var database = viewModel.SelectedDatabase;
            foreach (var cells in rows)
            {
                var row = new DatabaseRow();
                for (int i = 0; i < cells.Length; i++)
                    row.Values.Add(new DatabaseValue { Attribute = database.Attributes[i], Value = cells[i] });
                database.Rows.Add(row);
            }
            return database;
        }

        [Fact]
        public void SavedDatabaseComesBackAfterRefresh()
        {
            var viewModel = NewViewModel();
            var database = AddDatabase(viewModel, new[] { "1", "Apple" }, new[] { "2", "Pear" });
            database.Description = "Fruit";
            database.FontName = "Courier New";
            database.FontSize = 12.5f;
            database.FontStyle = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
            database.LabelType = LabelType.Alphabetical;
            database.SaveToXml();

            // The first new database is named New Database 1, and its file takes that name in the
            // database folder.
            Assert.Equal(Path.Combine(AppHelper.GetDatabaseDirectory(), "New Database 1.xml"), database.FilePath);
            viewModel.Refresh();

            var read = Assert.Single(viewModel.Databases);
            Assert.Equal("New Database 1", read.Name);
            Assert.Equal("Fruit", read.Description);
            Assert.Equal(new[] { "Attribute 0", "Attribute 1" }, read.Attributes.Select(a => a.Name));
            Assert.Equal(Cells(database), Cells(read));
            Assert.Equal("Courier New", read.FontName);
            Assert.Equal(12.5f, read.FontSize);
            Assert.Equal(database.FontStyle, read.FontStyle);
            Assert.Equal(LabelType.Alphabetical, read.LabelType);
            Assert.True(read.IsAlphabaticLabel);
            // With no corners chosen, the reloaded database has its first two attributes at top
            // left and top right and nothing at bottom left.
            Assert.Same(read.Attributes[0], read.TopLeftAttribute);
            Assert.Same(read.Attributes[1], read.TopRightAttribute);
            Assert.Null(read.BottomLeftAttribute);
        }

        [Fact]
        public void FractionalFontSizeComesBackOnADecimalCommaSystem()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma, so 8.25 written with the thread's
            // culture would read 8,25. The finally restores the culture for the tests that follow.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var viewModel = NewViewModel();
                var database = AddDatabase(viewModel, new[] { "1", "Apple" });
                database.FontSize = 8.25f;
                database.SaveToXml();
                viewModel.Refresh();

                Assert.Equal(8.25f, Assert.Single(viewModel.Databases).FontSize);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ChosenCornersAreKeptOnReload()
        {
            var viewModel = NewViewModel();
            var database = AddDatabase(viewModel, new[] { "1", "Apple" });
            database.TopLeftAttribute = database.Attributes[1];
            database.BottomRightAttribute = database.Attributes[0];
            database.SaveToXml();
            viewModel.Refresh();

            var read = Assert.Single(viewModel.Databases);
            Assert.Same(read.Attributes[1], read.TopLeftAttribute);
            Assert.Same(read.Attributes[0], read.BottomRightAttribute);
            // A label's values run top left, top right, bottom left, bottom right. Top right keeps
            // attribute 1, bottom left is unset and gives null, and bottom right is attribute 0.
            Assert.Equal(new[] { "Apple", "Apple", null, "1" }, read.GetLabels()[0].Values.Select(v => v.Value));
        }

        [Fact]
        public void FileWithoutLabelTypeFontOrCornersGetsTheDefaults()
        {
            // An older file shape: values are listed per attribute, with no label type, font, sort
            // or corner elements.
            File.WriteAllText(Path.Combine(AppHelper.GetDatabaseDirectory(), "Old.xml"),
                "<Database><DatabaseName>Old</DatabaseName>" +
                "<Attributes><Attribute>A</Attribute><Attribute>B</Attribute><Attribute>C</Attribute></Attributes>" +
                "<DatabaseValues><DatabaseValue Value=\"a1\" AttributeName=\"A\" /><DatabaseValue Value=\"c1\" AttributeName=\"C\" /></DatabaseValues>" +
                "</Database>");
            var viewModel = NewViewModel();

            var read = Assert.Single(viewModel.Databases);
            Assert.Equal(LabelType.Numeric, read.LabelType);
            Assert.Equal("Arial 12pt Regular", read.FontDescription);
            Assert.Same(read.Attributes[0], read.SortByAttribute);
            // The three attributes fill the corners in order, and the fourth slot stays null.
            Assert.Equal(new[] { "A", "B", "C", null }, read.GetAttributesInOrder().Select(a => a.Name));
            // B has no value, so the pivot pads it with an empty string, unlike the null of the
            // empty fourth corner.
            Assert.Equal(new[] { "a1", "", "c1", null }, read.GetLabels()[0].Values.Select(v => v.Value));
        }

        [Fact]
        public void RenamedDatabaseMovesItsFile()
        {
            var viewModel = NewViewModel();
            var database = AddDatabase(viewModel, new[] { "1", "Apple" });
            database.SaveToXml();
            var oldPath = database.FilePath;

            database.Name = "Fruit";
            // Saving under the new name writes Fruit.xml and deletes the old file.
            database.SaveToXml();

            Assert.False(File.Exists(oldPath));
            Assert.Equal(Path.Combine(AppHelper.GetDatabaseDirectory(), "Fruit.xml"), database.FilePath);
            viewModel.Refresh();
            Assert.Equal("Fruit", Assert.Single(viewModel.Databases).Name);
        }

        [Fact]
        public void NewDatabasesAreNumberedAndColumnsStayAligned()
        {
            var viewModel = NewViewModel();
            // A first, empty database takes number 1, so the second one is New Database 2.
            AddDatabase(viewModel);
            var database = AddDatabase(viewModel, new[] { "1", "Apple" }, new[] { "2", "Pear" });
            Assert.Equal(new[] { "New Database 1", "New Database 2" }, viewModel.Databases.Select(d => d.Name));

            // The attribute goes onto the selected, second database and takes the name Attribute
            // 2, as it becomes its third.
            viewModel.AddNewAttribute();
            Assert.Equal("Attribute 2", database.Attributes[2].Name);
            // Each row gets a value for the new attribute, and row values stay in attribute order.
            Assert.All(database.Rows, r => Assert.Equal(database.Attributes, r.Values.Select(v => v.Attribute)));

            // Deleting removes each row's value for that attribute. The other names are not
            // renumbered, and row 0 keeps Apple and the empty value added with Attribute 2.
            viewModel.DeleteAttribute(database.Attributes[0]);
            Assert.Equal(new[] { "Attribute 1", "Attribute 2" }, database.Attributes.Select(a => a.Name));
            Assert.All(database.Rows, r => Assert.Equal(database.Attributes, r.Values.Select(v => v.Attribute)));
            Assert.Equal(new[] { "Apple", "" }, database.Rows[0].Values.Select(v => v.Value));
        }

        [Fact]
        public void PivotPadsShortColumnsAndLabelsFollowTheCorners()
        {
            // Built directly, without the view model: values are given per attribute, A with two
            // and B with one, and PivotValues turns them into rows.
            var database = new Database();
            var a = new DatabaseAttribute { Name = "A" };
            var b = new DatabaseAttribute { Name = "B" };
            database.Attributes.Add(a);
            database.Attributes.Add(b);
            database.Values.Add(new DatabaseValue { Attribute = a, Value = "a1" });
            database.Values.Add(new DatabaseValue { Attribute = a, Value = "a2" });
            database.Values.Add(new DatabaseValue { Attribute = b, Value = "b1" });
            database.PivotValues();

            // The row count follows the longest column, two, and the short column is padded with
            // an empty string.
            Assert.Equal(new[] { new[] { "a1", "b1" }, new[] { "a2", "" } }, Cells(database));

            database.TopLeftAttribute = b;
            database.BottomLeftAttribute = a;
            // Top right and bottom right are unset, so their slots give null; the second label
            // shows B's padded empty string in the top-left slot.
            var labels = database.GetLabels();
            Assert.Equal(2, labels.Count);
            Assert.Equal(new[] { "b1", null, "a1", null }, labels[0].Values.Select(v => v.Value));
            Assert.Equal(new[] { "", null, "a2", null }, labels[1].Values.Select(v => v.Value));
        }
    }
}
