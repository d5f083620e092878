/*
 * Drives the schema editor dialog from end to end. Each test works on a fresh temporary folder and
 * finds the editor's controls by name. It then either checks the controls or closes with OK and
 * reads the written file back through TextFieldSchema. The helpers share the per-test folder,
 * which Dispose removes, and NewEditorWithFields gives most tests their starting state: one table
 * with generated fields. The tests that need ShowDialog do their steps from the Shown event,
 * because a modal call returns only once the dialog closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Brilerex.Utilities.FileParser.Tests
{
    /// <summary>
    /// Drives the dialog as a calling program and its user do: through its controls, its context
    /// menus and its buttons.
    /// </summary>
    public class SchemaEditorTests : IDisposable
    {
        /// <summary>
        /// A fixed-width file with two tables. Its quote, decimal and grouping symbols differ from
        /// the new-schema defaults, so the opened-schema test can tell values read from the file
        /// apart from defaults. Amount sets every field attribute, and Id leaves them at their
        /// defaults.
        /// </summary>
        private const string OrdersSchema =
            "<FILE FileFormat=\"FixedWidth\" QuoteCharacter=\"'\" DecimalSymbol=\",\" GroupingSymbol=\".\" FileEncoding=\"UTF-8\">" +
            "<TABLE Name=\"Orders\" Marker=\"O\">" +
            "<FIELD Name=\"Id\" DataType=\"Int32\" Length=\"5\" />" +
            "<FIELD Name=\"Amount\" DataType=\"Decimal\" Length=\"10\" Quoted=\"True\" Alignment=\"AlignLeft\" />" +
            "</TABLE>" +
            "<TABLE Name=\"Lines\" Marker=\"L\"><FIELD Name=\"Text\" DataType=\"String\" Length=\"8\" /></TABLE>" +
            "</FILE>";

        /// <summary>
        /// A new folder name for each test instance, and xUnit makes one instance per test, so
        /// tests never share files. The folder is not created here: WriteSchema or a save creates
        /// it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The check is needed because tests that never write a file leave the folder absent,
            // and Directory.Delete throws on a missing folder.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches all nested controls and takes the first match. An unknown name throws an
            // index error instead of returning null.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static void ClickMenu(Control owner, string item)
        {
            // Runs the item's click without opening the menu, so nothing tied to the menu opening
            // runs. Tests that check whether an item is enabled show the menu themselves.
            owner.ContextMenuStrip.Items[item].PerformClick();
        }

        /// <summary>Types text into a cell as a user does; false when the grid refuses it.</summary>
        private static bool Edit(DataGridView grid, int column, int row, string text)
        {
            // Setting CurrentCell first makes BeginEdit open an editor on this cell and not on
            // whichever cell was current.
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(false);
            grid.EditingControl.Text = text;
            // EndEdit commits through the grid's validation. When a handler cancels it, the cell
            // stays in edit mode and EndEdit returns false, which the tests read as the grid
            // refusing the text.
            return grid.EndEdit();
        }

        private string WriteSchema(string xml)
        {
            // Creates the per-test folder, then writes the schema under the fixed name the tests
            // open. Only the file name is returned because the editor takes the folder and the
            // file separately.
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "orders.xml"), xml);
            return "orders.xml";
        }

        /// <summary>A new editor with one table, Table1, and the given number of fields.</summary>
        private SchemaEditor NewEditorWithFields(int fields)
        {
            // The file need not exist. A missing file opens a new, empty schema, as
            // NewSchemaOpensWithDefaults shows.
            SchemaEditor editor = new SchemaEditor(folder, "orders.xml");
            // Show, not ShowDialog, so the call returns at once and the test can keep working the
            // form.
            editor.Show();
            // New field adds to the table just created. With fields = 2, the result is Table1
            // holding Field1 and Field2.
            ClickMenu(Find<TreeView>(editor, "tablesTreeView"), "newTableStripMenuItem");
            for (int i = 0; i < fields; i++)
            {
                ClickMenu(Find<DataGridView>(editor, "fieldsDataGridView"), "newFieldStripMenuItem");
            }
            return editor;
        }

        [Fact]
        public void NewSchemaOpensWithDefaults()
        {
            // An empty file name is refused with ArgumentOutOfRangeException at construction,
            // before any form exists.
            Assert.Throws<ArgumentOutOfRangeException>(() => new SchemaEditor(folder, string.Empty));

            using (SchemaEditor editor = new SchemaEditor(folder, "orders.xml"))
            {
                editor.Show();

                // When no file exists yet, the title carries "(New)" and the file name without its
                // extension. Compare "Import schema - orders" for an opened file.
                Assert.Equal("Import schema (New) - orders", editor.Text);
                Assert.Equal(";", Find<ComboBox>(editor, "delimiterComboBox").Text);
                Assert.Equal("\"", Find<ComboBox>(editor, "quoteCharacterComboBox").Text);
                Assert.Equal(".", Find<TextBox>(editor, "decimalSymbolTextBox").Text);
                Assert.Equal(",", Find<TextBox>(editor, "groupingSymbolTextBox").Text);
                Assert.Equal("Windows-1252", Find<ComboBox>(editor, "encodingComboBox").Text);
                Assert.Empty(Find<TreeView>(editor, "tablesTreeView").Nodes);
                // SchemaFilePath is empty for an unsaved schema even though the folder and file
                // are known. After OK it holds the combined path.
                Assert.Equal(string.Empty, editor.SchemaFilePath);
            }
        }

        [Fact]
        public void OpenedSchemaShowsItsSettingsTablesAndFields()
        {
            using (SchemaEditor editor = new SchemaEditor(folder, WriteSchema(OrdersSchema)))
            {
                editor.Show();
                TreeView tree = Find<TreeView>(editor, "tablesTreeView");
                DataGridView grid = Find<DataGridView>(editor, "fieldsDataGridView");

                Assert.Equal("Import schema - orders", editor.Text);
                Assert.True(Find<RadioButton>(editor, "fixedWidthRadioButton").Checked);
                Assert.Equal("'", Find<ComboBox>(editor, "quoteCharacterComboBox").Text);
                Assert.Equal(",", Find<TextBox>(editor, "decimalSymbolTextBox").Text);
                Assert.Equal(".", Find<TextBox>(editor, "groupingSymbolTextBox").Text);
                // The file says "UTF-8" but the box shows "utf-8", so the attribute is not shown
                // as it is written.
                Assert.Equal("utf-8", Find<ComboBox>(editor, "encodingComboBox").Text);
                // Tables become top-level tree nodes and their fields become child nodes, both in
                // file order.
                Assert.Equal(new[] { "Orders", "Lines" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Id", "Amount" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                // Selecting a field node loads its parent table into the table boxes and the grid.
                // Amount, the second field, is grid row 1.
                tree.SelectedNode = tree.Nodes[0].Nodes[1];

                Assert.Equal("Orders", Find<TextBox>(editor, "tableNameTextBox").Text);
                Assert.Equal("O", Find<TextBox>(editor, "lineMarkerTextBox").Text);
                Assert.Equal(2, grid.RowCount);
                Assert.Equal("Amount", grid[0, 1].Value);
                Assert.Equal("Decimal", grid[1, 1].Value);
                // The columns by index are name, data type, alignment, quoted and length, and
                // column 5 holds the format. The file's "AlignLeft" shows as "Left".
                Assert.Equal("Left", grid[2, 1].Value);
                Assert.Equal(true, grid[3, 1].Value);
                Assert.Equal(10, grid[4, 1].Value);
            }
        }

        [Fact]
        public void FileSettingsReachTheSavedFile()
        {
            using (SchemaEditor editor = NewEditorWithFields(1))
            {
                DataGridView grid = Find<DataGridView>(editor, "fieldsDataGridView");
                ComboBox delimiter = Find<ComboBox>(editor, "delimiterComboBox");

                // Fixed width shows the Alignment and Length columns and disables the delimiter
                // box. Delimited hides those columns and enables the box again.
                Find<RadioButton>(editor, "fixedWidthRadioButton").Checked = true;
                Assert.True(grid.Columns["Alignment"].Visible && grid.Columns["Length"].Visible);
                Assert.False(delimiter.Enabled);

                Find<RadioButton>(editor, "delimitedRadioButton").Checked = true;
                Assert.False(grid.Columns["Alignment"].Visible || grid.Columns["Length"].Visible);
                Assert.True(delimiter.Enabled);

                // Each file setting is changed only through its control, so OK must carry every
                // one of them into the saved file.
                delimiter.Text = "|";
                Find<ComboBox>(editor, "quoteCharacterComboBox").Text = "'";
                Find<TextBox>(editor, "decimalSymbolTextBox").Text = ",";
                Find<TextBox>(editor, "groupingSymbolTextBox").Text = ".";
                Find<ComboBox>(editor, "encodingComboBox").SelectedItem = "utf-8";
                // OK saves to folder/orders.xml, which is read back below once the editor is
                // disposed.
                Find<Button>(editor, "okButton").PerformClick();
            }

            TextFieldSchema saved = new TextFieldSchema(Path.Combine(folder, "orders.xml"));
            Assert.Equal(FileFormat.Delimited, saved.FileFormat);
            Assert.Equal('|', saved.Delimiter);
            Assert.Equal('\'', saved.QuoteCharacter);
            Assert.Equal(',', saved.DecimalSymbol);
            Assert.Equal('.', saved.GroupingSymbol);
            Assert.Equal("utf-8", saved.FileEncoding);
        }

        [Fact]
        public void TablesAreAddedRenamedMarkedAndDeleted()
        {
            using (SchemaEditor editor = NewEditorWithFields(1))
            {
                TreeView tree = Find<TreeView>(editor, "tablesTreeView");
                // A second table, given a field of its own, so two tables appear in creation
                // order.
                ClickMenu(tree, "newTableStripMenuItem");
                ClickMenu(Find<DataGridView>(editor, "fieldsDataGridView"), "newFieldStripMenuItem");
                Assert.Equal(new[] { "Table1", "Table2" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));

                // A blank label is refused, a new one renames the table.
                tree.SelectedNode = tree.Nodes[0];
                // EndEdit(false) commits the label text. A blank label is refused and the node
                // keeps "Table1", while "Orders" is then accepted.
                tree.SelectedNode.BeginEdit();
                tree.Controls[0].Text = " ";
                tree.SelectedNode.EndEdit(false);
                Assert.Equal("Table1", tree.Nodes[0].Text);
                tree.SelectedNode.BeginEdit();
                tree.Controls[0].Text = "Orders";
                tree.SelectedNode.EndEdit(false);

                // A marker longer than one character is accepted. ValidateChildren raises the
                // Validating events, which the test relies on to commit the typed marker.
                Find<TextBox>(editor, "lineMarkerTextBox").Text = "ORD";
                Assert.True(editor.ValidateChildren());

                tree.SelectedNode = tree.Nodes[1];
                // Deletes the selected table, Table2, leaving Orders alone.
                ClickMenu(tree, "deleteTableStripMenuItem");
                Assert.Single(tree.Nodes);

                // New table is offered only while every table has a marker.
                ContextMenuStrip menu = tree.ContextMenuStrip;
                tree.SelectedNode = tree.Nodes[0];
                // Showing the menu, not clicking an item, is what sets the New table item's
                // Enabled state checked here.
                menu.Show(tree, 0, 0);
                Assert.True(menu.Items["newTableStripMenuItem"].Enabled);
                menu.Close();
                // Clearing the marker leaves a table without one, and New table is then disabled.
                Find<TextBox>(editor, "lineMarkerTextBox").Text = string.Empty;
                Assert.True(editor.ValidateChildren());
                menu.Show(tree, 0, 0);
                Assert.False(menu.Items["newTableStripMenuItem"].Enabled);
                menu.Close();

                // The marker is restored before OK so the saved table has one to check.
                Find<TextBox>(editor, "lineMarkerTextBox").Text = "ORD";
                Find<Button>(editor, "okButton").PerformClick();
            }

            TextFieldSchema saved = new TextFieldSchema(Path.Combine(folder, "orders.xml"));
            TableDescriptor table = Assert.Single(saved.TableDescriptors);
            Assert.Equal("Orders", table.Name);
            Assert.Equal("ORD", table.DataLineMarker);
        }

        [Fact]
        public void NewTableIsOfferedAgainOnceNoTableIsLeft()
        {
            using (SchemaEditor editor = NewEditorWithFields(0))
            {
                TreeView tree = Find<TreeView>(editor, "tablesTreeView");
                ContextMenuStrip menu = tree.ContextMenuStrip;
                // NewEditorWithFields(0) gives one table and no fields. Clearing its marker
                // disables New table, and deleting the only table leaves none, so the item is
                // enabled again.
                Find<TextBox>(editor, "lineMarkerTextBox").Text = string.Empty;
                Assert.True(editor.ValidateChildren());
                menu.Show(tree, 0, 0);
                Assert.False(menu.Items["newTableStripMenuItem"].Enabled);
                menu.Close();

                ClickMenu(tree, "deleteTableStripMenuItem");
                menu.Show(tree, 0, 0);
                Assert.True(menu.Items["newTableStripMenuItem"].Enabled);
                menu.Close();
            }
        }

        [Fact]
        public void FieldsAreAddedEditedMovedAndDeleted()
        {
            using (SchemaEditor editor = NewEditorWithFields(3))
            {
                TreeView tree = Find<TreeView>(editor, "tablesTreeView");
                DataGridView grid = Find<DataGridView>(editor, "fieldsDataGridView");
                // Fixed width makes the Length column visible. The length edits below need this,
                // since a hidden cell cannot become the current cell.
                Find<RadioButton>(editor, "fixedWidthRadioButton").Checked = true;
                Assert.Equal(new[] { "Field1", "Field2", "Field3" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                // A blank name and a name already used by another row are both refused. The
                // duplicate leaves its message on the row's ErrorText.
                Assert.False(Edit(grid, 0, 1, " "));
                Assert.False(Edit(grid, 0, 1, "Field1"));
                Assert.Equal("Field names must be unique.", grid.Rows[1].ErrorText);
                // An accepted rename reaches the same row's tree node at once.
                Assert.True(Edit(grid, 0, 1, "Amount"));
                Assert.Equal("Amount", tree.Nodes[0].Nodes[1].Text);

                // A length must parse as an integer above zero, so "0" and "abc" are both refused.
                Assert.False(Edit(grid, 4, 1, "0"));
                Assert.False(Edit(grid, 4, 1, "abc"));
                Assert.Equal("Field lengths must be positive integers.", grid.Rows[1].ErrorText);
                Assert.True(Edit(grid, 4, 1, "12"));
                // Every row gets a valid length because a fixed-width schema is refused when a
                // field has no length above zero, as the schema tests show.
                for (int row = 0; row < 3; row++)
                {
                    Assert.True(Edit(grid, 4, row, "12"));
                }

                // These cells are set directly, not typed through Edit, and the saved Amount field
                // shows each change.
                grid[1, 1].Value = "Decimal";
                grid[2, 1].Value = "Left";
                grid[3, 1].Value = true;

                // Amount goes up to the top, then Field1 (now second) goes down to the bottom.
                grid.CurrentCell = grid[0, 1];
                // Move up swaps the current row with the one above, so [Field1, Amount, Field3]
                // becomes [Amount, Field1, Field3]. Row 1, now Field1, then moves down past
                // Field3.
                Find<Button>(editor, "moveUpButton").PerformClick();
                grid.CurrentCell = grid[0, 1];
                Find<Button>(editor, "moveDownButton").PerformClick();
                Assert.Equal(new object[] { "Amount", "Field3", "Field1" }, new[] { grid[0, 0].Value, grid[0, 1].Value, grid[0, 2].Value });

                grid.CurrentCell = grid[0, 1];
                // Deletes row 1, Field3, so the saved table holds Amount then Field1, in grid
                // order.
                Find<Button>(editor, "deleteButton").PerformClick();
                Find<Button>(editor, "okButton").PerformClick();
            }

            TableDescriptor table = new TextFieldSchema(Path.Combine(folder, "orders.xml")).TableDescriptors[0];
            // Amount keeps the type, alignment, quoting and length set on its row before the
            // moves.
            Assert.Equal(new[] { "Amount", "Field1" }, table.TextFields.Select(f => f.Name));
            TextField amount = table.TextFields[0];
            Assert.Equal(TypeCode.Decimal, amount.DataType);
            Assert.Equal(FieldAlignment.AlignLeft, amount.Alignment);
            Assert.True(amount.Quoted);
            Assert.Equal(12, amount.Length);
        }

        [Fact]
        public void DeletedFieldLeavesTheTreeAndItsNameCanBeUsedAgain()
        {
            using (SchemaEditor editor = NewEditorWithFields(3))
            {
                TreeView tree = Find<TreeView>(editor, "tablesTreeView");
                DataGridView grid = Find<DataGridView>(editor, "fieldsDataGridView");

                // Deletes the last row, Field3, and its tree node goes with it.
                grid.CurrentCell = grid[0, 2];
                Find<Button>(editor, "deleteButton").PerformClick();
                Assert.Equal(new[] { "Field1", "Field2" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                // The new row takes index 2, the deleted field's place, and its rename reaches the
                // third tree node.
                ClickMenu(grid, "newFieldStripMenuItem");
                Assert.True(Edit(grid, 0, 2, "Total"));
                Assert.Equal(new[] { "Field1", "Field2", "Total" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void TypedFormatIsTheOneChecked()
        {
            using (SchemaEditor editor = NewEditorWithFields(1))
            {
                DataGridView grid = Find<DataGridView>(editor, "fieldsDataGridView");
                // The format is checked against the row's data type, so choosing DateTime decides
                // which format strings are valid.
                grid[1, 0].Value = "DateTime";

                // "x" is not a date format and is refused. CancelEdit then EndEdit leave edit mode
                // with the cell still empty, not holding the refused text.
                Assert.False(Edit(grid, 5, 0, "x"));
                Assert.Equal("Invalid formatting string.", grid.Rows[0].ErrorText);
                grid.CancelEdit();
                grid.EndEdit();
                Assert.Equal(string.Empty, grid[5, 0].Value);

                // "yyyy" is accepted, and the preview formats a sample date with it, which gives
                // the current year.
                Assert.True(Edit(grid, 5, 0, "yyyy"));
                Assert.Equal("yyyy", grid[5, 0].Value);
                Assert.Equal(DateTime.Now.Year.ToString(), Find<TextBox>(editor, "previewTextBox").Text);
            }
        }

        [Fact]
        public void PreviewFormatsTheSampleWithFieldAndFileSettings()
        {
            using (SchemaEditor editor = NewEditorWithFields(2))
            {
                DataGridView grid = Find<DataGridView>(editor, "fieldsDataGridView");
                TextBox preview = Find<TextBox>(editor, "previewTextBox");
                // Fixed width makes lengths and alignment apply. The decimal and grouping symbols
                // are swapped from the defaults.
                Find<RadioButton>(editor, "fixedWidthRadioButton").Checked = true;
                Find<TextBox>(editor, "decimalSymbolTextBox").Text = ",";
                Find<TextBox>(editor, "groupingSymbolTextBox").Text = ".";
                // Row 0 stays String: left-aligned, quoted, length 8. Row 1 becomes Decimal with
                // length 7 and keeps the default right alignment.
                grid[2, 0].Value = "Left";
                grid[3, 0].Value = true;
                Assert.True(Edit(grid, 4, 0, "8"));
                grid[1, 1].Value = "Decimal";
                Assert.True(Edit(grid, 4, 1, "7"));

                grid.CurrentCell = grid[0, 1];
                // The Decimal sample fills exactly its seven characters with the comma as decimal
                // symbol, and no grouping dot appears, so no padding is added.
                Assert.Equal("2570,77", preview.Text);
                grid.CurrentCell = grid[0, 0];
                // The String sample is wrapped in the default double quote, and the quotes
                // surround eight characters, the field length.
                Assert.Equal("\"Test str\"", preview.Text);

                // A field the dialog never held is formatted with the dialog's current symbols.
                // The default right alignment pads "1234,50", which is seven characters, with two
                // spaces to the length of 9.
                TextField caller = new TextField("Total", TypeCode.Decimal);
                caller.Length = 9;
                Assert.Equal("  1234,50", editor.FormatValue(1234.50m, caller));
            }
        }

        [Fact]
        public void OkSavesTheSchemaAndItOpensAgain()
        {
            // A subfolder that does not exist yet, so the save must create it.
            string subFolder = Path.Combine(folder, "schemas");
            string path = null;
            DialogResult result;
            using (SchemaEditor editor = new SchemaEditor(subFolder, "orders.xml"))
            {
                // ShowDialog blocks until the dialog closes, so the steps run from the Shown
                // event. OK then closes the dialog with DialogResult.OK.
                editor.Shown += (sender, e) =>
                {
                    ClickMenu(Find<TreeView>(editor, "tablesTreeView"), "newTableStripMenuItem");
                    ClickMenu(Find<DataGridView>(editor, "fieldsDataGridView"), "newFieldStripMenuItem");
                    Find<Button>(editor, "okButton").PerformClick();
                };
                result = editor.ShowDialog();
                path = editor.SchemaFilePath;
            }

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(Path.Combine(subFolder, "orders.xml"), path);
            // Reopening the saved file shows the same single table and field, so what OK writes is
            // what the editor reads.
            using (SchemaEditor reopened = new SchemaEditor(subFolder, "orders.xml"))
            {
                reopened.Show();
                TreeNode table = Assert.Single(Find<TreeView>(reopened, "tablesTreeView").Nodes.Cast<TreeNode>());
                Assert.Equal("Table1", table.Text);
                Assert.Equal("Field1", Assert.Single(table.Nodes.Cast<TreeNode>()).Text);
            }
        }

        [Fact]
        public void OkOnASchemaWithNoTableSavesIt()
        {
            // No table is created, yet OK still writes a file whose schema has no tables.
            using (SchemaEditor editor = new SchemaEditor(folder, "orders.xml"))
            {
                editor.Show();
                Find<Button>(editor, "okButton").PerformClick();
            }

            Assert.Empty(new TextFieldSchema(Path.Combine(folder, "orders.xml")).TableDescriptors);
        }

        [Fact]
        public void CancelClosesWithoutWriting()
        {
            using (SchemaEditor editor = new SchemaEditor(folder, "orders.xml"))
            {
                // Cancel closes with DialogResult.Cancel after a table and a field were made, and
                // no file is written.
                editor.Shown += (sender, e) =>
                {
                    ClickMenu(Find<TreeView>(editor, "tablesTreeView"), "newTableStripMenuItem");
                    ClickMenu(Find<DataGridView>(editor, "fieldsDataGridView"), "newFieldStripMenuItem");
                    Find<Button>(editor, "cancelButton").PerformClick();
                };
                Assert.Equal(DialogResult.Cancel, editor.ShowDialog());
            }

            Assert.False(File.Exists(Path.Combine(folder, "orders.xml")));
        }
    }
}
