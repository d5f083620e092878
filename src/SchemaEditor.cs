/*
 * Runs a modal dialog that creates or edits a text-file import schema held in a TextFieldSchema:
 * file format, delimiter, quote character, number symbols, encoding and, per table, a line marker
 * and an ordered list of fields. The constructor fills the controls from a schema read from the
 * folder and file name, or from a new schema's defaults. It then builds the grid columns and a
 * tree with one node per table and a child node per field. Selecting a tree node sets
 * displayedDescriptor, the table the virtual-mode grid reads through CellValueNeeded and writes
 * through CellValuePushed. Tree node names are kept equal to table and field names, because
 * deletes and renames find nodes by those keys. The OK button copies the control values into the
 * schema, refuses empty tables and, for fixed width, fields without a positive length, and saves
 * the schema to the chosen file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using Jalrodor.Common.JalrodorLogging;

namespace Brilerex.Utilities.FileParser
{
    public partial class SchemaEditor : Form
    {
        /// <summary>
        /// Creates a new instance of the SchemaEditor form
        /// </summary>
        /// <param name="folder">The schema folder to work with</param>
        /// <param name="schemaFileName">The schema to edit</param>
        public SchemaEditor(string folder, string schemaFileName)
        {
            // An empty file name is refused before any control is built. The name is combined with
            // the folder both to look for an existing schema here and to save in okButton_Click.
            if (schemaFileName.Equals(string.Empty))
            {
                throw new ArgumentOutOfRangeException("schemaFileName");
            }

            InitializeComponent();

            // Every encoding the platform reports is listed by its name. Setting Sorted afterwards
            // orders the whole list alphabetically, so the selections below use FindStringExact on
            // the name rather than a position.
            foreach (EncodingInfo encoding in Encoding.GetEncodings())
            {
                this.encodingComboBox.Items.Add(encoding.Name);
            }
            this.encodingComboBox.Sorted = true;

            schemaFolder = folder;
            fileToSave = schemaFileName;

            // The add button stays hidden, so fields are added through the grid's context menu,
            // whose handler also adds the matching tree node.
            this.addButton.Visible = false;

            string schemaPath = Path.Combine(schemaFolder, fileToSave);
            // With no file at the path, a fresh schema is made and the controls take its default
            // values. Otherwise LoadSchema reads the file and fills the same controls, and also
            // chooses the format radio button.
            if (!File.Exists(schemaPath))
            {
                selectedSchema = new TextFieldSchema();

                // A value not yet among the combo box items is appended, and the index returned by
                // Add is selected, so the box shows the schema's value.
                if (!selectedSchema.Delimiter.Equals(string.Empty))
                {
                    if (delimiterComboBox.Items.Contains(selectedSchema.Delimiter))
                    {
                        delimiterComboBox.SelectedItem = selectedSchema.Delimiter;
                    }
                    else
                    {
                        int newItemIndex = delimiterComboBox.Items.Add(selectedSchema.Delimiter);
                        delimiterComboBox.SelectedIndex = newItemIndex;
                    }
                }

                if (!selectedSchema.QuoteCharacter.Equals(string.Empty))
                {
                    if (quoteCharacterComboBox.Items.Contains(selectedSchema.QuoteCharacter))
                    {
                        quoteCharacterComboBox.SelectedItem = selectedSchema.QuoteCharacter;
                    }
                    else
                    {
                        int newItemIndex = quoteCharacterComboBox.Items.Add(selectedSchema.QuoteCharacter.ToString());
                        quoteCharacterComboBox.SelectedIndex = newItemIndex;
                    }
                }

                // A schema with no decimal symbol takes the current culture's separator, for
                // example ',' under a German culture and '.' under US English.
                if (selectedSchema.DecimalSymbol.Equals(string.Empty))
                {
                    CultureInfo ci = CultureInfo.CurrentCulture;
                    decimalSymbolTextBox.Text = ci.NumberFormat.NumberDecimalSeparator;
                }
                else
                {
                    decimalSymbolTextBox.Text = selectedSchema.DecimalSymbol.ToString();
                }

                // The same rule applies to the grouping symbol, which is ',' under US English and
                // '.' under a German culture.
                if (selectedSchema.GroupingSymbol.Equals(string.Empty))
                {
                    CultureInfo ci = CultureInfo.CurrentCulture;
                    groupingSymbolTextBox.Text = ci.NumberFormat.NumberGroupSeparator;
                }
                else
                {
                    groupingSymbolTextBox.Text = selectedSchema.GroupingSymbol.ToString();
                }

                // An empty encoding defaults to "Windows-1252". This selects the entry of the
                // encoding list built above whose name matches in any case.
                if (selectedSchema.FileEncoding.Equals(string.Empty))
                {
                    // If no listed name matches, FindStringExact returns -1 and the box is left
                    // with no selection.
                    encodingComboBox.SelectedIndex = encodingComboBox.FindStringExact("Windows-1252");
                }
                else
                {
                    encodingComboBox.SelectedIndex = encodingComboBox.FindStringExact(selectedSchema.FileEncoding);
                }
            }
            else
            {
                // LoadSchema checks a radio button, which raises CheckedChanged and runs
                // AdjustControls before the grid has any columns. That is why AdjustControls looks
                // for its columns with Contains.
                LoadSchema(schemaFolder, schemaFileName);
            }

            // The grid columns are built after the values are filled and before the Load event
            // runs AdjustControls again to show or hide the Alignment and Length columns.
            InitializeGrid();
            InitializeTreeView();
        }
        
        /// <summary>
        /// The path to the just generated schema.
        /// </summary>
        public string SchemaFilePath
        {
            // The path comes from the schema. okButton_Click sets it to the saved file, and a null
            // path is returned as an empty string.
            get
            {
                if (selectedSchema != null && selectedSchema.FilePath != null)
                {
                    return selectedSchema.FilePath;
                }

                return string.Empty;
            }
        }
        #region Private members

        /// <summary>The table descriptor currently shown in the grid</summary>
        private TableDescriptor displayedDescriptor;

        /// <summary>The schema being edited</summary>
        private TextFieldSchema selectedSchema;
               
        /// <summary>The file to save into</summary>
        private string fileToSave = string.Empty;

        /// <summary>The schema folder to be used</summary>
        private string schemaFolder = string.Empty;


        /// <summary>The currently displayed list of available aligments</summary>
        private string[] alignments = new string[] { "Left", "Right" };

        #endregion

        #region Event handlers

        /// <summary>
        /// Finishes setup once the form loads: it attaches the context menus and builds the title.
        /// For a new schema to be saved as 'orders.xml' the title is 'Import schema (New) -
        /// orders'. For a loaded schema the title ends with the schema file's name without
        /// extension.
        /// </summary>
        private void SchemaGenerator_Load(object sender, EventArgs e)
        {
            string title = "Import schema";

            // The two context menus are attached here rather than in the designer code. Their
            // Opening handlers decide which items are enabled each time a menu opens.
            tablesTreeView.ContextMenuStrip = treeViewContextMenuStrip;
            fieldsDataGridView.ContextMenuStrip = fieldsMenuStrip;

            if (selectedSchema != null)
            {
                #region Complete file name
                // A schema counts as new while its FilePath is empty, so the title then uses the
                // file name passed to the constructor.
                if (selectedSchema.FilePath.Equals(string.Empty))
                {
                    title += " (New)";
                    if (!fileToSave.Equals(string.Empty))
                    {
                        string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileToSave);
                        title += " - " + fileNameWithoutExtension;
                    }                    
                }
                else
                {
                    string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(selectedSchema.FilePath);
                    title += " - " + fileNameWithoutExtension;
                }
                #endregion
            }

            Text = title;
            // AdjustControls runs here because the grid now has its columns, so the Alignment and
            // Length columns match the chosen format.
            AdjustControls();
        }

        /// <summary>
        /// Switching format raises CheckedChanged on both radio buttons. Each call reads both
        /// buttons, so the last call leaves the controls set for the newly checked format.
        /// </summary>
        private void fixedWidthRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            AdjustControls();
        }

        private void delimitedRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            AdjustControls();
        }

        /// <summary>
        /// Adds fields to the displayed table from a tree node tagged with a DataColumn (one field)
        /// or a DataTable (one field per column). Each field takes the column name and the TypeCode
        /// of the column's .NET type; for example, a System.Int32 column gives TypeCode.Int32.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            // Check tree view selection
            if (tablesTreeView.SelectedNode != null && displayedDescriptor != null)
            {
                if (tablesTreeView.SelectedNode.Tag is DataColumn)
                {
                    DataColumn column = (DataColumn)tablesTreeView.SelectedNode.Tag;
                    TypeCode dataType = Type.GetTypeCode(column.DataType);
                    TextField field = new TextField(column.ColumnName, dataType);

                    displayedDescriptor.TextFields.Add(field);
                    // RowCount is what the virtual-mode grid shows. Raising it makes the grid
                    // request the new rows through CellValueNeeded.
                    fieldsDataGridView.RowCount = displayedDescriptor.TextFields.Count;
                }
                else if (tablesTreeView.SelectedNode.Tag is DataTable)
                {
                    DataTable selectedTable = (DataTable)tablesTreeView.SelectedNode.Tag;

                    foreach (DataColumn column in selectedTable.Columns)
                    {
                        TypeCode dataType = Type.GetTypeCode(column.DataType);
                        TextField field = new TextField(column.ColumnName, dataType);

                        displayedDescriptor.TextFields.Add(field);
                        fieldsDataGridView.RowCount = displayedDescriptor.TextFields.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the selected field with the one above it in the displayed table's list and moves
        /// the selection with it. With MultiSelect off, SelectedCells[0] is the one selected cell.
        /// From row 2, fields 1 and 2 trade places and the same column in row 1 becomes selected;
        /// row 0 cannot move up.
        /// </summary>
        private void moveUpButton_Click(object sender, EventArgs e)
        {
            if (fieldsDataGridView.SelectedCells != null && fieldsDataGridView.SelectedCells.Count > 0)
            {
                int rowIndex = fieldsDataGridView.SelectedCells[0].RowIndex;
                int colIndex = fieldsDataGridView.SelectedCells[0].ColumnIndex;

                if (rowIndex >= 1)
                {
                    TextField selectedField = displayedDescriptor.TextFields[rowIndex];
                    TextField preceedingField = displayedDescriptor.TextFields[rowIndex - 1];
                    displayedDescriptor.TextFields[rowIndex - 1] = selectedField;
                    displayedDescriptor.TextFields[rowIndex] = preceedingField;

                    fieldsDataGridView[colIndex, rowIndex - 1].Selected = true;
                    // The grid keeps no values of its own, so Refresh makes it ask CellValueNeeded
                    // for the swapped rows.
                    fieldsDataGridView.Refresh();
                }
            }
        }

        /// <summary>
        /// Mirror of moveUpButton_Click. The test RowCount - 1 &gt; rowIndex stops the last row:
        /// with 3 rows, rows 0 and 1 can move down and row 2 cannot.
        /// </summary>
        private void moveDownButton_Click(object sender, EventArgs e)
        {
            if (fieldsDataGridView.SelectedCells != null && fieldsDataGridView.SelectedCells.Count > 0)
            {
                int rowIndex = fieldsDataGridView.SelectedCells[0].RowIndex;
                int colIndex = fieldsDataGridView.SelectedCells[0].ColumnIndex;

                if (fieldsDataGridView.RowCount - 1 > rowIndex)
                {
                    TextField selectedField = displayedDescriptor.TextFields[rowIndex];
                    TextField succeedingField = displayedDescriptor.TextFields[rowIndex + 1];
                    displayedDescriptor.TextFields[rowIndex + 1] = selectedField;
                    displayedDescriptor.TextFields[rowIndex] = succeedingField;

                    fieldsDataGridView[colIndex, rowIndex + 1].Selected = true;
                    fieldsDataGridView.Refresh();
                }
            }
        }

        /// <summary>
        /// Removes the field in the selected cell's row from the displayed table, along with its
        /// child node under the table node found by the table's name. It then keeps a cell selected
        /// in the same column.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            // Check grid selection
            if (fieldsDataGridView.SelectedCells != null && fieldsDataGridView.SelectedCells.Count > 0)
            {
                int rowIndex = fieldsDataGridView.SelectedCells[0].RowIndex;
                int colIndex = fieldsDataGridView.SelectedCells[0].ColumnIndex;
                // The field's node goes with it, so node names stay equal to the field names.
                string fieldName = displayedDescriptor.TextFields[rowIndex].Name;
                tablesTreeView.Nodes[displayedDescriptor.Name].Nodes.RemoveByKey(fieldName);
                displayedDescriptor.TextFields.RemoveAt(rowIndex);                
                fieldsDataGridView.RowCount = displayedDescriptor.TextFields.Count;

                // With no rows left there is no cell to select.
                if (fieldsDataGridView.RowCount == 0)
                {
                    return;
                }

                // The selection stays on the same row index, which now holds the next field, or
                // steps back one when the last row was removed. Deleting row 2 of 3 leaves 2 rows
                // and selects row 1, while deleting row 0 selects the new row 0.
                if (rowIndex < fieldsDataGridView.RowCount)
                {
                    fieldsDataGridView[colIndex, rowIndex].Selected = true;
                }
                else if (rowIndex == fieldsDataGridView.RowCount)
                {
                    fieldsDataGridView[colIndex, rowIndex - 1].Selected = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the preview for the edited row once editing ends. The index check keeps
        /// GeneratePreview from being asked for a row past the field list.
        /// </summary>
        private void fieldsDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (displayedDescriptor != null && e.RowIndex < displayedDescriptor.TextFields.Count)
            {
                previewTextBox.Text = GeneratePreview(e.RowIndex);
            }
        }

        /// <summary>
        /// Shows the preview for the selected cell's row. With MultiSelect off and cell selection
        /// mode, Count is 1 while a cell is selected and 0 once the selection is cleared.
        /// </summary>
        private void fieldsDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (fieldsDataGridView.SelectedCells != null && fieldsDataGridView.SelectedCells.Count == 1)
            {
                previewTextBox.Text = GeneratePreview(fieldsDataGridView.SelectedCells[0].RowIndex);
            }
        }

        /// <summary>
        /// Checks a typed value before the grid commits it through CellValuePushed. Setting
        /// e.Cancel keeps the cell in edit mode, and the row's ErrorText shows the reason. Only the
        /// Name, Length and Format columns are checked.
        /// </summary>
        private void fieldsDataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Does it make sense to do validation
            if (displayedDescriptor == null || fieldsDataGridView.Rows[e.RowIndex].IsNewRow)
            {
                return;
            }

            bool cancelEdit = false;
            // A message left by an earlier failed attempt is cleared first, so a valid value
            // removes it.
            fieldsDataGridView.Rows[e.RowIndex].ErrorText = string.Empty;
            
            DataGridViewColumn col = fieldsDataGridView.Columns[e.ColumnIndex];

            switch (col.DataPropertyName)
            {
                case "Name":
                    // A blank name is refused, because the schema would not load again with it.
                    if (e.FormattedValue.ToString().Trim().Length == 0)
                    {
                        cancelEdit = true;
                        fieldsDataGridView.Rows[e.RowIndex].ErrorText = "Field names must not be blank.";
                        break;
                    }

                    // The typed name is compared case-sensitively with every other row's name. The
                    // row being edited is skipped, so keeping its own name passes. Renaming row 1
                    // to 'Field1' while row 0 is 'Field1' is refused.
                    for (int i = 0; i < displayedDescriptor.TextFields.Count; i++)
                    {
                        if ((i != e.RowIndex) && e.FormattedValue.Equals(displayedDescriptor.TextFields[i].Name))
                        {
                            cancelEdit = true;
                            fieldsDataGridView.Rows[e.RowIndex].ErrorText = "Field names must be unique.";
                            break;
                        }
                    }
                    break;

                case "Length":
                    int value;
                    // Text that does not parse as an Int32 is refused, as are zero and negative
                    // numbers: '12' passes, while '0', '-3' and 'abc' do not.
                    if (!Int32.TryParse(e.FormattedValue.ToString(), out value) || value <= 0)
                    {
                        cancelEdit = true;
                        fieldsDataGridView.Rows[e.RowIndex].ErrorText = "Field lengths must be positive integers.";
                    }
                    break;

                case "Format":
                    // An empty format passes without a check, and FormatValue then falls back to
                    // the value's plain ToString.
                    if (!e.FormattedValue.Equals(string.Empty))
                    {
                        // The typed format is checked by building a preview with it. Only a null
                        // result, meaning the formatting threw, rejects the edit. The stored format
                        // is put back, and CellValuePushed stores an accepted one.
                        TextField field = displayedDescriptor.TextFields[e.RowIndex];
                        string storedFormat = field.Format;
                        field.Format = e.FormattedValue.ToString();
                        if (GeneratePreview(e.RowIndex) == null)
                        {
                            fieldsDataGridView.Rows[e.RowIndex].ErrorText = "Invalid formatting string.";
                            cancelEdit = true;
                        }
                        field.Format = storedFormat;
                    }
                    break;
            }

            e.Cancel = cancelEdit;
        }

        /// <summary>
        /// Copies the control values into the schema and checks every table. It then saves the
        /// schema into the schema folder under the file name given to the constructor. The dialog
        /// closes with OK only after the save has run.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            SetSchemaValues();
            
            // A schema folder left empty falls back to the user's personal documents folder.
            // Directory.CreateDirectory creates that folder, and any missing parent folders, when
            // they do not exist.
            if (schemaFolder.Equals(string.Empty))
            {
                schemaFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            if (!Directory.Exists(schemaFolder))
            {
                Directory.CreateDirectory(schemaFolder);
            }

            // Saving stops at the first table with no fields, or for fixed width with a field of no
            // length, which the saved schema could not load again. The settings copied by
            // SetSchemaValues stay in memory, and the dialog stays open.
            foreach (TableDescriptor descriptor in selectedSchema.TableDescriptors)
            {
                if (descriptor.TextFields.Count == 0)
                {
                    MessageBox.Show("Empty tables are not allowed.", "Table: " + descriptor.Name, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }

                foreach (TextField field in descriptor.TextFields)
                {
                    // Delimited schemas skip the length check.
                    if (selectedSchema.FileFormat == FileFormat.FixedWidth && field.Length <= 0)
                    {
                        MessageBox.Show("Field lengths must be positive integers.", "Field: " + field.Name,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                        return;
                    }
                }
            }

            string schemaPath = Path.Combine(schemaFolder, fileToSave);
            // FilePath is set after Save, so SchemaFilePath reports the saved path to the caller.
            selectedSchema.Save(schemaPath);
            selectedSchema.FilePath = schemaPath;

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so a modal caller sees Cancel and
        /// nothing is written to the file.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This event fires only for a choice the user commits, not for the SelectedIndex set in
        /// the constructor or in LoadSchema. It stores the encoding name in the schema at once, and
        /// SetSchemaValues copies it again on save.
        /// </summary>
        private void encodingComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (selectedSchema != null)
            {
                selectedSchema.FileEncoding = encodingComboBox.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// A node is either a table, tagged with its TableDescriptor, or a field whose parent node
        /// carries that tag, so both kinds lead to the same table. That table becomes
        /// displayedDescriptor, the source the virtual-mode grid reads, and its marker and name
        /// fill the text boxes.
        /// </summary>
        private void tablesTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tablesTreeView.SelectedNode != null)
            {
                TableDescriptor desc = tablesTreeView.SelectedNode.Tag as TableDescriptor;                
                
                if (desc == null)                
                {
                    desc = tablesTreeView.SelectedNode.Parent.Tag as TableDescriptor;
                }

                if (desc != null)
                {
                    displayedDescriptor = desc;
                    this.lineMarkerTextBox.Text = displayedDescriptor.DataLineMarker;
                    this.tableNameTextBox.Text = displayedDescriptor.Name;

                    // Setting RowCount to the field count and refreshing makes the grid drop the
                    // previous table's rows and request every cell again.
                    fieldsDataGridView.RowCount = displayedDescriptor.TextFields.Count;
                    fieldsDataGridView.Refresh();
                }
            }
        }

        /// <summary>
        /// KeyPreview lets the form see Escape even when a child control has focus. With the
        /// ControlBox off, Escape and the Cancel button are the ways to close besides OK.
        /// </summary>
        private void SchemaEditor_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        /// <summary>
        /// Sets which tree menu items are enabled before the menu opens. Without a schema both are
        /// off; without tables or a selection only New can be on; on a table node both can be on.
        /// On a field node only Delete is turned off, and New keeps its earlier state.
        /// </summary>
        private void treeViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (selectedSchema == null)
            {
                newTableStripMenuItem.Enabled = false;
                deleteTableStripMenuItem.Enabled = false;

                return;
            }

            // If no table descriptors exist disable delete. A new table is offered unless a table has
            // an empty marker, as checked below.
            if (selectedSchema.TableDescriptors == null || selectedSchema.TableDescriptors.Count == 0 ||
                tablesTreeView.SelectedNode == null)
            {
                newTableStripMenuItem.Enabled = selectedSchema.GetDescriptorForMarker(string.Empty) == null;
                deleteTableStripMenuItem.Enabled = false;
                return;
            }

            // New is turned off while any table has an empty marker, because
            // lineMarkerTextBox_Validating refuses an empty marker once there is more than one
            // table.
            if (tablesTreeView.SelectedNode.Tag is TableDescriptor)
            {
                bool switchOn = true;
                foreach (TableDescriptor desc in selectedSchema.TableDescriptors)
                {
                    if (desc.DataLineMarker.Equals(string.Empty))
                    {
                        switchOn = false;
                        break;
                    }
                }
                newTableStripMenuItem.Enabled = switchOn;
                deleteTableStripMenuItem.Enabled = true;
            }
            else
            {
                deleteTableStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Creates a table with a default name and marker, adds a top-level node named after it and
        /// selects that node. Through AfterSelect, the selection shows the new empty table in the
        /// grid.
        /// </summary>
        private void newTableStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedSchema != null)
            {
                int counter = 1;
                if (selectedSchema.TableDescriptors != null)
                {
                    // The default name uses the count plus one, so with 2 tables the new one is
                    // "Table3" with the second argument "tb3". After deletions it counts up past a
                    // name or marker that is already used.
                    counter = selectedSchema.TableDescriptors.Count + 1;
                    while (selectedSchema.GetDescriptorForTable("Table" + counter) != null ||
                        selectedSchema.GetDescriptorForMarker("tb" + counter) != null)
                    {
                        counter++;
                    }
                }

                TableDescriptor newTableDescriptor = selectedSchema.CreateNewDescriptor("Table" + counter,
                    "tb" + counter);

                TreeNode node = new TreeNode(newTableDescriptor.Name);
                // The node's Name is the table name, the key that deleteButton_Click and the
                // label-edit check use to find and compare table nodes.
                node.Name = newTableDescriptor.Name;
                node.Tag = newTableDescriptor;

                tablesTreeView.Nodes.Add(node);
                tablesTreeView.SelectedNode = node;
            }
        }

        /// <summary>
        /// Removes the selected table from the schema and from the tree. Nothing happens when a
        /// field node is selected, because its tag is not a TableDescriptor.
        /// </summary>
        private void deleteTableStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedSchema != null && tablesTreeView.SelectedNode != null)
            {
                TableDescriptor selectedDescriptor = tablesTreeView.SelectedNode.Tag as TableDescriptor;
                if (selectedDescriptor != null)
                {
                    selectedSchema.TableDescriptors.Remove(selectedDescriptor);
                    tablesTreeView.Nodes.Remove(tablesTreeView.SelectedNode);
                    this.lineMarkerTextBox.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// The menu's single item, New field, is enabled when a schema exists and any tree node is
        /// selected. A selected field node is fine, because the click handler then uses that node's
        /// parent table.
        /// </summary>
        private void fieldsMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Disallow new field if currently editing a cell            
            if (fieldsDataGridView.SelectedCells != null && fieldsDataGridView.SelectedCells.Count == 1 &&
                fieldsDataGridView.SelectedCells[0].IsInEditMode)
            {
                newFieldStripMenuItem.Enabled = false;
                return;
            }

            // Enable new field if table node is selected as parent for new field
            if (selectedSchema != null &&
                tablesTreeView.SelectedNode != null)
            {
                newFieldStripMenuItem.Enabled = true;
            }
            else
            {
                newFieldStripMenuItem.Enabled = false;
            }
            
        }

        /// <summary>
        /// Adds a String field with a free default name to the selected table, or to the parent
        /// table when a field node is selected, and adds a child node under that table node. The
        /// selected node's table is the one AfterSelect made displayedDescriptor, so the RowCount
        /// set at the end matches the grid's table.
        /// </summary>
        private void newFieldStripMenuItem_Click(object sender, EventArgs e)
        {
            if (selectedSchema != null && tablesTreeView.SelectedNode != null)            
            {
                TreeNode tableNode = tablesTreeView.SelectedNode;
                TableDescriptor descriptor = tableNode.Tag as TableDescriptor;

                if (descriptor == null)
                {
                    tableNode = tablesTreeView.SelectedNode.Parent;
                    descriptor = tableNode.Tag as TableDescriptor;
                }

                if (descriptor != null)
                {
                    // Names start at the field count plus one and count up until no field has that
                    // name, with each clash restarting the scan. With 'Field1' and 'Field3'
                    // present the count is 2, so 'Field3' is tried first, clashes, and 'Field4' is
                    // used.
                    int fieldCount = descriptor.TextFields.Count + 1;
                    string newFieldName = string.Empty;
                    bool nameExists;                    
                    
                    do 
                    {
                        nameExists = false;
                        newFieldName = "Field" + fieldCount;

                        foreach (TextField field in descriptor.TextFields)
                        {
                            if (field.Name.Equals(newFieldName))
                            {
                                nameExists = true;
                                fieldCount++;
                                break;
                            }
                        }

                    } while (nameExists);


                    TextField newField = new TextField(newFieldName, TypeCode.String);
                    descriptor.TextFields.Add(newField);

                    TreeNode node = new TreeNode(newField.Name);
                    node.Name = newField.Name;
                    node.Tag = newField;

                    tableNode.Nodes.Add(node);
                    fieldsDataGridView.RowCount = descriptor.TextFields.Count;
                }
            }
        }

        /// <summary>
        /// Runs when focus leaves the marker box and checks the typed marker against the schema's
        /// tables. A single table may have an empty marker. A canceled check keeps focus in the
        /// box, and Validated, which stores the marker, does not run.
        /// </summary>
        private void lineMarkerTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (tablesTreeView.SelectedNode != null)
            {
                TableDescriptor selectedDescriptor = tablesTreeView.SelectedNode.Tag as TableDescriptor;
                if (selectedDescriptor == null)
                {
                    selectedDescriptor = tablesTreeView.SelectedNode.Parent.Tag as TableDescriptor;
                }

                if (selectedDescriptor != null)
                {
                    // Multiple Tables with one empty marker
                    if (selectedSchema.TableDescriptors.Count > 1 && lineMarkerTextBox.Text.Equals(string.Empty))
                    {
                        e.Cancel = true;
                        MessageBox.Show("Emmpty markers are not allowed for multi table import schema.", "Marker error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // Tables are told apart by Name, so the table being edited may keep its own
                    // marker. With markers 'tb1' and 'tb2', typing 'tb1' for the table marked
                    // 'tb2' is refused. The comparison is case-sensitive.
                    foreach (TableDescriptor desc in selectedSchema.TableDescriptors)
                    {
                        if (selectedDescriptor.Name != desc.Name && lineMarkerTextBox.Text.Equals(desc.DataLineMarker))
                        {
                            MessageBox.Show("Duplicate markers are not allowed for multi table import schema.",
                                "Marker error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Cancel = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the marker in the selected node's table once validation has passed.
        /// </summary>
        private void lineMarkerTextBox_Validated(object sender, EventArgs e)
        {
            if (tablesTreeView.SelectedNode != null)
            {
                TableDescriptor selectedDescriptor = tablesTreeView.SelectedNode.Tag as TableDescriptor;
                if (selectedDescriptor == null)
                {
                    selectedDescriptor = tablesTreeView.SelectedNode.Parent.Tag as TableDescriptor;
                }

                if (selectedDescriptor != null)
                {
                    selectedDescriptor.DataLineMarker = lineMarkerTextBox.Text;
                }
            }
        }

        /// <summary>
        /// The grid runs in virtual mode and holds no values. For each cell it shows, it asks this
        /// handler, which reads the field at that row of displayedDescriptor by the column's
        /// DataPropertyName. Alignment is returned as 'Left' or 'Right', the entries the Alignment
        /// column offers, and DataType as the TypeCode name.
        /// </summary>
        private void fieldsDataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (displayedDescriptor != null && displayedDescriptor.TextFields.Count > e.RowIndex)
            {
                switch (fieldsDataGridView.Columns[e.ColumnIndex].DataPropertyName)
                {
                    case "Name":
                        e.Value = displayedDescriptor.TextFields[e.RowIndex].Name;
                        break;
                    case "DataType":
                        e.Value = displayedDescriptor.TextFields[e.RowIndex].DataType.ToString();
                        break;
                    case "Alignment":
                        if (displayedDescriptor.TextFields[e.RowIndex].Alignment == FieldAlignment.AlignLeft)
                        {
                            e.Value = "Left";
                        }
                        else
                        {
                            e.Value = "Right";
                        }
                        break;
                    case "Length":
                        e.Value = displayedDescriptor.TextFields[e.RowIndex].Length;
                        break;
                    case "Quoted":
                        e.Value = displayedDescriptor.TextFields[e.RowIndex].Quoted;
                        break;
                    case "Format":
                        e.Value = displayedDescriptor.TextFields[e.RowIndex].Format;
                        break;
                }
            }
        }

        /// <summary>
        /// Stores a committed cell value into the field at that row of displayedDescriptor, chosen
        /// by DataPropertyName, after CellValidating has accepted it.
        /// </summary>
        private void fieldsDataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (displayedDescriptor.TextFields.Count > e.RowIndex)
            {
                switch (fieldsDataGridView.Columns[e.ColumnIndex].DataPropertyName)
                {
                    case "Name":
                        // A rename must also rename the field's tree node. The table node is the
                        // selected node or, for a field node, its parent. A selected node with any
                        // other tag ends in an exception.
                        TreeNode node = null;

                        if (tablesTreeView.SelectedNode.Tag is TextField ||
                            tablesTreeView.SelectedNode.Tag is DataColumn)
                        {
                            node = tablesTreeView.SelectedNode.Parent;
                        }
                        else if (tablesTreeView.SelectedNode.Tag is TableDescriptor ||
                            tablesTreeView.SelectedNode.Tag is DataTable)
                        {
                            node = tablesTreeView.SelectedNode;
                        }
                        else
                        {
                            throw new InvalidOperationException("Cannot rename value.");
                        }

                        if (node != null)
                        {
                            // The search uses the field's old name, so it must run before the
                            // field is renamed. Exactly one node of that name must exist under the
                            // table. That node gets the new text and key, which keeps node names
                            // equal to field names.
                            TreeNode[] foundTables = node.Nodes.Find(displayedDescriptor.TextFields[e.RowIndex].Name, true);

                            if (foundTables.Length == 1)
                            {
                                foundTables[0].Text = e.Value.ToString();
                                foundTables[0].Name = e.Value.ToString();

                                displayedDescriptor.TextFields[e.RowIndex].Name = e.Value.ToString();
                            }
                            else
                            {
                                throw new InvalidOperationException("Renaming unavaliable TextField.");
                            }
                        }
                        
                        break;

                    case "DataType":
                        // The combo box offers the names from GetAvailableTypes, each a TypeCode
                        // member name, so Enum.Parse turns the text back into the TypeCode.
                        displayedDescriptor.TextFields[e.RowIndex].DataType = 
                            (TypeCode)Enum.Parse(typeof(TypeCode), e.Value.ToString());
                        break;
                    case "Alignment":
                        // Any value other than 'Left' stores AlignRight, which covers the other
                        // entry of the alignments list.
                        if (e.Value.Equals("Left"))
                        {
                            displayedDescriptor.TextFields[e.RowIndex].Alignment = FieldAlignment.AlignLeft;
                        }
                        else
                        {
                            displayedDescriptor.TextFields[e.RowIndex].Alignment = FieldAlignment.AlignRight;
                        }
                        break;
                    case "Quoted":
                        displayedDescriptor.TextFields[e.RowIndex].Quoted = (Boolean)e.Value;
                        break;
                    case "Length":
                        // CellValidating has already refused anything but a positive integer. The
                        // column's int ValueType may deliver the value as an int, and ToString
                        // handles both an int and a string.
                        displayedDescriptor.TextFields[e.RowIndex].Length = int.Parse(e.Value.ToString());                        
                        break;
                    case "Format":
                        displayedDescriptor.TextFields[e.RowIndex].Format = e.Value.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Allows the Format cell to be edited only for DateTime fields and cancels the edit for
        /// any other type. So Double and Decimal formats, which FormatValue also uses, are not set
        /// from this grid.
        /// </summary>
        private void fieldsDataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (displayedDescriptor.TextFields.Count > e.RowIndex)
            {
                switch (fieldsDataGridView.Columns[e.ColumnIndex].DataPropertyName)
                {
                    case "Format":
                        if (displayedDescriptor.TextFields[e.RowIndex].DataType != TypeCode.DateTime)
                        {
                            e.Cancel = true;                            
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The delimiter, decimal symbol and grouping symbol must each be non-blank and differ from
        /// the other two, compared as whole texts. For example, a ',' delimiter is refused while
        /// ',' is the grouping symbol. Canceling keeps focus in the control until a valid value is
        /// entered.
        /// </summary>
        private void delimiterComboBox_Validating(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(delimiterComboBox.Text.Trim()) ||
                delimiterComboBox.Text.Equals(decimalSymbolTextBox.Text) ||
                delimiterComboBox.Text.Equals(groupingSymbolTextBox.Text))
            {
                MessageBox.Show("Delimiter must not be empty and must be different from decimal and grouping symbol",
                    "Delimiter error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same three-way rule, seen from the decimal symbol: '.' is refused while the delimiter or
        /// the grouping symbol is '.'.
        /// </summary>
        private void decimalSymbolTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(decimalSymbolTextBox.Text.Trim()) ||
                decimalSymbolTextBox.Text.Equals(delimiterComboBox.Text) ||
                decimalSymbolTextBox.Text.Equals(groupingSymbolTextBox.Text))
            {
                MessageBox.Show("Decimal symbol must not be empty and must be different from delimiter and grouping symbol",
                    "Decimal symbol error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same rule for the grouping symbol, so the three symbols stay pairwise distinct whichever
        /// of them is edited last.
        /// </summary>
        private void groupingSymbolTextBox_Validating(object sender, CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(groupingSymbolTextBox.Text.Trim()) ||
                groupingSymbolTextBox.Text.Equals(delimiterComboBox.Text) ||
                groupingSymbolTextBox.Text.Equals(decimalSymbolTextBox.Text))
            {
                MessageBox.Show("Grouping must not be empty and must be different from delimiter and decimal symbol",
                    "Grouping symbol error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Only table nodes can be renamed in place. Field nodes are renamed through the grid's
        /// Name column, whose CellValuePushed handler updates the node.
        /// </summary>
        private void tablesTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node.Tag is TableDescriptor)
            {
                e.CancelEdit = false;
            }
            else
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Checks and applies a new table name typed into a node. e.Label is null when the edit
        /// ends without a change. A blank or whitespace-only name is refused without a message.
        /// </summary>
        private void tablesTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Label) || string.IsNullOrEmpty(e.Label.Trim()))
            {
                e.CancelEdit = true;
                return;
            }
            
            bool cancelEdit = false;
            // The new name is compared case-sensitively with the Name of every other top-level
            // node, and these are table nodes. Renaming 'Table2' to 'Table1' while 'Table1' exists
            // is refused.
            foreach (TreeNode node in tablesTreeView.Nodes)
            {
                if (!node.Equals(e.Node))
                {
                    if (e.Label.Equals(node.Name))
                    {
                        cancelEdit = true;
                        break;
                    }
                }
            }

            if (cancelEdit)
            {
                MessageBox.Show("Table names must be unique.", "Table name error.", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                e.CancelEdit = true;
                return;
            }

            // The node's key and the descriptor's Name follow the label, so deleteButton_Click,
            // which finds the table node by the descriptor's name, still finds it. The tree sets
            // the node's Text itself when the edit is not canceled.
            e.Node.Name = e.Label;

            TableDescriptor tableWithNewName = e.Node.Tag as TableDescriptor;
            if (tableWithNewName != null)
            {
                tableWithNewName.Name = e.Label;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Sets schema values
        /// </summary>
        private void SetSchemaValues()
        {
            // This runs both on save and before each preview, so FormatValue works with the values
            // the controls currently show.
            if (fixedWidthRadioButton.Checked)
            {
                selectedSchema.FileFormat = FileFormat.FixedWidth;
            }
            else
            {
                selectedSchema.FileFormat = FileFormat.Delimited;
            }

            // Only the first character of each text is kept: a delimiter typed as ';;' is stored
            // as ';'. The validating handlers refuse blank delimiter, decimal and grouping texts.
            selectedSchema.Delimiter = delimiterComboBox.Text[0];
            selectedSchema.QuoteCharacter = quoteCharacterComboBox.Text[0];
            selectedSchema.DecimalSymbol = decimalSymbolTextBox.Text[0];
            selectedSchema.GroupingSymbol = groupingSymbolTextBox.Text[0];
            selectedSchema.FileEncoding = encodingComboBox.SelectedItem.ToString();

            // The marker box shows displayedDescriptor's marker, so it is copied back to that
            // table here as well as in lineMarkerTextBox_Validated.
            if (displayedDescriptor != null)
            {
                displayedDescriptor.DataLineMarker = lineMarkerTextBox.Text;
            }
        }

        /// <summary>
        /// Adjusts the visual design of the control according to selected file format
        /// </summary>
        private void AdjustControls()
        {
            // The Alignment and Length columns belong to fixed-width files and the delimiter to
            // delimited ones, so each format enables or shows only its own controls. Columns are
            // found by Name and checked with Contains, because this can run from LoadSchema before
            // InitializeGrid adds them. With neither button checked nothing changes.
            if (fixedWidthRadioButton.Checked)
            {
                // The schema's format follows the button at once, so previews built before saving
                // pad and cut values as fixed width.
                if (selectedSchema != null)
                {
                    selectedSchema.FileFormat = FileFormat.FixedWidth;
                }

                delimiterComboBox.Enabled = false;
                if ((fieldsDataGridView.Columns != null))
                {
                    if (fieldsDataGridView.Columns.Contains("Alignment"))
                    {
                        fieldsDataGridView.Columns["Alignment"].Visible = true;
                    }

                    if (fieldsDataGridView.Columns.Contains("Length"))
                    {
                        fieldsDataGridView.Columns["Length"].Visible = true;
                    }
                }
            }
            else if (delimitedRadioButton.Checked)
            {
                if (selectedSchema != null)
                {
                    selectedSchema.FileFormat = FileFormat.Delimited;
                }

                delimiterComboBox.Enabled = true;
                if (fieldsDataGridView.Columns != null)
                {
                    if (fieldsDataGridView.Columns.Contains("Alignment"))
                    {
                        fieldsDataGridView.Columns["Alignment"].Visible = false;
                    }

                    if (fieldsDataGridView.Columns.Contains("Length"))
                    {
                        fieldsDataGridView.Columns["Length"].Visible = false;
                    }
                }                
            }
        }
        /// <summary>
        /// Loads a schema to be edited
        /// </summary>
        /// <param name="folder">Folder to be used</param>
        /// <param name="schemaFile">Schema to load</param>
        private void LoadSchema(string folder, string schemaFile)
        {
            // Reads the schema file and fills every schema-wide control from it. Missing values
            // get the same defaults as the constructor's new-schema branch: culture separators for
            // the symbols and Windows-1252 for the encoding.
            string schemaPath = Path.Combine(folder, schemaFile);

            if (File.Exists(schemaPath))
            {
                selectedSchema = new TextFieldSchema(schemaPath);

                switch (selectedSchema.FileFormat)
                {
                    case FileFormat.Delimited:
                        // Checking a radio button raises its CheckedChanged, so AdjustControls
                        // also runs from here.
                        delimitedRadioButton.Checked = true;
                        break;

                    case FileFormat.FixedWidth:
                        fixedWidthRadioButton.Checked = true;
                        break;
                }

                if (!selectedSchema.Delimiter.Equals(string.Empty))
                {
                    if (delimiterComboBox.Items.Contains(selectedSchema.Delimiter))
                    {
                        delimiterComboBox.SelectedItem = selectedSchema.Delimiter;
                    }
                    else
                    {
                        int newItemIndex = delimiterComboBox.Items.Add(selectedSchema.Delimiter);
                        delimiterComboBox.SelectedIndex = newItemIndex;
                    }
                }

                if (!selectedSchema.QuoteCharacter.Equals(string.Empty))
                {
                    if (quoteCharacterComboBox.Items.Contains(selectedSchema.QuoteCharacter))
                    {
                        quoteCharacterComboBox.SelectedItem = selectedSchema.QuoteCharacter;
                    }
                    else
                    {
                        int newItemIndex = quoteCharacterComboBox.Items.Add(selectedSchema.QuoteCharacter.ToString());
                        quoteCharacterComboBox.SelectedIndex = newItemIndex;
                    }
                }

                if (selectedSchema.DecimalSymbol.Equals(string.Empty))
                {
                    CultureInfo ci = CultureInfo.CurrentCulture;
                    decimalSymbolTextBox.Text = ci.NumberFormat.NumberDecimalSeparator;
                }
                else
                {
                    decimalSymbolTextBox.Text = selectedSchema.DecimalSymbol.ToString();
                }

                if (selectedSchema.GroupingSymbol.Equals(string.Empty))
                {
                    CultureInfo ci = CultureInfo.CurrentCulture;
                    groupingSymbolTextBox.Text = ci.NumberFormat.NumberGroupSeparator;
                }
                else
                {
                    groupingSymbolTextBox.Text = selectedSchema.GroupingSymbol.ToString();
                }

                if (selectedSchema.FileEncoding.Equals(string.Empty))
                {
                    encodingComboBox.SelectedIndex = encodingComboBox.FindStringExact("Windows-1252");
                }
                else
                {
                    encodingComboBox.SelectedIndex = encodingComboBox.FindStringExact(selectedSchema.FileEncoding);
                }
            }
            else
            {
                MessageBox.Show("File " + schemaPath + " doesn't exist.");
            }
        }

        /// <summary>
        /// Initializes the DataGridView 
        /// </summary>
        private void InitializeGrid()
        {
            // Columns are built by hand. The handlers tell them apart by DataPropertyName, while
            // AdjustControls finds Alignment and Length by Name. The Data type column is given no
            // Name, so only its DataPropertyName identifies it.
            fieldsDataGridView.AutoGenerateColumns = false;

            DataGridViewTextBoxColumn tbColumn = null;

            // Name column - DataPropertyName="Name"
            tbColumn = new DataGridViewTextBoxColumn();
            tbColumn.DataPropertyName = "Name";
            tbColumn.Name = "Name";
            tbColumn.HeaderText = "Name";
            fieldsDataGridView.Columns.Add(tbColumn);

            // DataType column - DataPropertyName="DataType"
            DataGridViewComboBoxColumn cbColumn = new DataGridViewComboBoxColumn();
            // The choices are the TypeCode names from GetAvailableTypes, which CellValuePushed
            // turns back into a TypeCode with Enum.Parse.
            cbColumn.Items.AddRange(GetAvailableTypes());
            cbColumn.DataPropertyName = "DataType";            
            cbColumn.HeaderText = "Data type";
            fieldsDataGridView.Columns.Add(cbColumn);

            // Alignment column - DataPropertyName="Alignment"
            DataGridViewComboBoxColumn cbAlignmentColumn = new DataGridViewComboBoxColumn();
            // The Alignment column lists the strings of the alignments field, and CellValueNeeded
            // returns one of them for each field.
            cbAlignmentColumn.ValueType = typeof(string);
            cbAlignmentColumn.DataSource = alignments;
            cbAlignmentColumn.DataPropertyName = "Alignment";
            cbAlignmentColumn.Name = "Alignment";
            cbAlignmentColumn.HeaderText = "Alignment";
            fieldsDataGridView.Columns.Add(cbAlignmentColumn);

            // Quoted column - DataPropertyName="Quoted"
            DataGridViewCheckBoxColumn cbColumn2 = new DataGridViewCheckBoxColumn();
            cbColumn2.DataPropertyName = "Quoted";
            cbColumn2.Name = "Quoted";
            cbColumn2.HeaderText = "Quoted";
            fieldsDataGridView.Columns.Add(cbColumn2);

            // Length column - DataPropertyName="Length"
            tbColumn = new DataGridViewTextBoxColumn();
            tbColumn.DataPropertyName = "Length";
            tbColumn.Name = "Length";
            tbColumn.HeaderText = "Length";
            // With an int ValueType, the grid converts the typed text to a number when it commits
            // the value. CellValidating has already checked that text.
            tbColumn.ValueType = typeof(int);
            fieldsDataGridView.Columns.Add(tbColumn);

            // Format column - DataPropertyName="Format"
            tbColumn = new DataGridViewTextBoxColumn();
            tbColumn.DataPropertyName = "Format";
            tbColumn.Name = "Format";
            tbColumn.HeaderText = "Format";
            fieldsDataGridView.Columns.Add(tbColumn);
        }

        /// <summary>
        /// Initializes the TreeView
        /// </summary>
        private void InitializeTreeView()
        {
            // The tree is rebuilt from the schema: one top-level node per table and one child per
            // field. Each node is keyed and labelled with its object's name and tagged with the
            // object itself, which the selection handlers read back.
            tablesTreeView.Nodes.Clear();
            if (selectedSchema != null && selectedSchema.TableDescriptors != null)
            {
                foreach (TableDescriptor td in selectedSchema.TableDescriptors)
                {
                    TreeNode tableNode = new TreeNode(td.Name);
                    tableNode.Name = td.Name;
                    tableNode.Tag = td;

                    foreach (TextField tf in td.TextFields)
                    {
                        TreeNode fieldNode = new TreeNode(tf.Name);
                        fieldNode.Name = tf.Name;
                        fieldNode.Tag = tf;

                        tableNode.Nodes.Add(fieldNode);
                    }

                    tablesTreeView.Nodes.Add(tableNode);
                }
            }

            // Label editing is turned on for the whole tree, and BeforeLabelEdit then limits it to
            // table nodes.
            tablesTreeView.LabelEdit = true;
            tablesTreeView.AfterLabelEdit += new NodeLabelEditEventHandler(tablesTreeView_AfterLabelEdit);
            tablesTreeView.BeforeLabelEdit += new NodeLabelEditEventHandler(tablesTreeView_BeforeLabelEdit);
        }

        /// <summary>
        /// Produces a string containing all available type names
        /// </summary>
        /// <returns></returns>
        private string[] GetAvailableTypes()
        {
            // Returns the TypeCode names offered in the Data type column, in enum order: Boolean,
            // Char, Byte, Int16, Int32, Int64, Single, Double, Decimal, DateTime and String.
            // Empty, Object, DBNull, SByte and the three wider unsigned types are left out.
            List<string> availableTypes = new List<string>();

            // Enumerate through TypeCode values
            foreach (TypeCode typeCode in Enum.GetValues(typeof(TypeCode)))
            {
                switch (typeCode)
                {
                    case TypeCode.Empty:
                    case TypeCode.Object:
                    case TypeCode.DBNull:
                    case TypeCode.SByte:
                    case TypeCode.UInt16:
                    case TypeCode.UInt32:
                    case TypeCode.UInt64:
                        break;

                    default:
                        availableTypes.Add(typeCode.ToString());
                        break;
                }
            }

            return availableTypes.ToArray();
        }

        /// <summary>
        /// Formats value according to current settings
        /// </summary>
        /// <param name="value">Value to be formatted</param>
        /// <param name="field">Field Schema to be used for formatting</param>
        /// <returns></returns>
        public string FormatValue(object value, TextField field)
        {
            // Turns a sample value into the text a field would have in the file. DateTime and
            // Double use the field's format when it is not empty. Decimal uses a copy of the
            // current culture's number format whose separators are the schema's decimal and
            // grouping symbols. Other listed types use plain ToString, and a type not listed gives
            // empty text.
            StringBuilder formatSB = new StringBuilder();
            string formattedValue = string.Empty;
            string format = field.Format;

            switch (field.DataType)
            {
                case TypeCode.Object:
                case TypeCode.Boolean:
                case TypeCode.Char:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Single:
                case TypeCode.String:
                    formattedValue = value.ToString();
                    break;

                case TypeCode.DateTime:
                    if (format.Equals(string.Empty))
                    {
                        formattedValue = value.ToString();
                    }
                    else
                    {
                        // The cast needs a boxed DateTime. A value of another type throws
                        // InvalidCastException, which GeneratePreview catches.
                        DateTime datetime = (DateTime)value;
                        formattedValue = datetime.ToString(format);
                    }
                    break;

                case TypeCode.Double:
                    if (format.Equals(string.Empty))
                    {
                        formattedValue = value.ToString();
                    }
                    else
                    {
                        double dblValue = (double)value;
                        formattedValue = dblValue.ToString(format);
                    }
                    break;

                case TypeCode.Decimal:
                    decimal decimalValue = (decimal)value;
                    // Cloning leaves the culture's own number format untouched. For 2570.77 with
                    // ',' as decimal and '.' as grouping symbol, no format gives '2570,77', and
                    // format 'N2' gives '2.570,77' where the culture groups by three digits.
                    NumberFormatInfo cloned = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
                    cloned.NumberDecimalSeparator = selectedSchema.DecimalSymbol.ToString();
                    cloned.NumberGroupSeparator = selectedSchema.GroupingSymbol.ToString();

                    if (format.Equals(string.Empty))
                    {
                        formattedValue = decimalValue.ToString(cloned);
                    }
                    else
                    {
                        formattedValue = decimalValue.ToString(format, cloned);
                    }
                    break;
            }

            // The value is placed through a composite format: '{0}' for delimited files, and
            // '{0,-N}' or '{0,N}' for fixed width, where N is the field length and the minus sign
            // pads on the right for left alignment. With length 5, 'Test string' is first cut to
            // 'Test ' and stays 'Test ' when left-aligned. Right-aligned, '100' becomes '  100'.
            string canvas = "{0";
            if (selectedSchema.FileFormat == FileFormat.FixedWidth)
            {
                if (formattedValue.Length > field.Length)
                {
                    formattedValue = formattedValue.Substring(0, field.Length);
                }

                canvas += ",";

                if (field.Alignment == FieldAlignment.AlignLeft)
                {
                    canvas += "-";
                }

                canvas += field.Length;
            }

            canvas += "}";
            formatSB.AppendFormat(canvas, formattedValue);

            string formattedString = formatSB.ToString();

            // Quote characters go outside the padded text, so a quoted fixed-width field is two
            // characters longer than its length. With a double quote and length 5, the text is 7
            // characters long.
            if (field.Quoted)
            {
                formattedString = selectedSchema.QuoteCharacter + formattedString + selectedSchema.QuoteCharacter;
            }
            return formattedString;
        }

        /// <summary>
        /// Builds the preview text for one row of the displayed table from a fixed sample value per
        /// data type. It returns null when there is no such row, when the type has no sample, or
        /// when formatting throws. CellValidating relies on that null to refuse a format string,
        /// and the preview box shows null as empty text.
        /// </summary>
        private string GeneratePreview(int rowIndex)
        {
            string output = null;

            if (displayedDescriptor != null && rowIndex < displayedDescriptor.TextFields.Count)
            {
                // The control values are copied into the schema first, so the preview uses the
                // symbols, quote character and format now on screen.
                SetSchemaValues();

                TextField field = displayedDescriptor.TextFields[rowIndex];

                if (field != null)
                {
                    try
                    {
                        switch (field.DataType)
                        {
                            case TypeCode.Object:
                            case TypeCode.DBNull:
                            case TypeCode.Empty:
                                break;
                            case TypeCode.Boolean:
                                output = FormatValue(true, field);
                                break;
                            case TypeCode.Byte:
                                output = FormatValue((byte)128, field);
                                break;
                            case TypeCode.Char:
                                output = FormatValue('A', field);
                                break;
                            case TypeCode.Int16:
                                output = FormatValue(100, field);
                                break;
                            case TypeCode.Int32:
                                output = FormatValue(10000, field);
                                break;
                            case TypeCode.Int64:
                                output = FormatValue(10000000, field);
                                break;
                            case TypeCode.Single:
                                output = FormatValue(100, field);
                                break;
                            case TypeCode.String:
                                output = FormatValue("Test string", field);
                                break;
                            case TypeCode.DateTime:
                                // DateTime.Now changes between previews, so only the shape of the
                                // text stays the same.
                                output = FormatValue(DateTime.Now, field);
                                break;
                            case TypeCode.Double:
                                output = FormatValue((double)1257.45, field);
                                break;
                            case TypeCode.Decimal:
                                // 257077m / 100 is 2570.77, a value with both a fraction and a
                                // thousands group, so the preview shows both symbols.
                                output = FormatValue((decimal)257077m / 100, field);
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception exc)
                    {
                        // The exception is logged and turned into null, the result CellValidating
                        // takes as a bad format. A FormatException from a date format string that
                        // DateTime.ToString rejects ends up here.
                        JalrodorLogging.WriteStackTrace(exc);
                        output = null;
                    }
                    
                }
            }

            return output;
        }

        #endregion
    }
}
