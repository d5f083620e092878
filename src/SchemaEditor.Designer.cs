namespace Brilerex.Utilities.FileParser
{
    partial class SchemaEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchemaEditor));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupingSymbolTextBox = new System.Windows.Forms.TextBox();
            this.decimalSymbolTextBox = new System.Windows.Forms.TextBox();
            this.groupSymbolLabel = new System.Windows.Forms.Label();
            this.decimalSymbolLabel = new System.Windows.Forms.Label();
            this.encodingLabel = new System.Windows.Forms.Label();
            this.encodingComboBox = new System.Windows.Forms.ComboBox();
            this.quoteCharacterComboBox = new System.Windows.Forms.ComboBox();
            this.quoteCharacterLabel = new System.Windows.Forms.Label();
            this.delimiterComboBox = new System.Windows.Forms.ComboBox();
            this.delimiterLabel = new System.Windows.Forms.Label();
            this.fileFormatGroupBox = new System.Windows.Forms.GroupBox();
            this.delimitedRadioButton = new System.Windows.Forms.RadioButton();
            this.fixedWidthRadioButton = new System.Windows.Forms.RadioButton();
            this.limeMarkerLabel = new System.Windows.Forms.Label();
            this.lineMarkerTextBox = new System.Windows.Forms.TextBox();
            this.deleteButton = new System.Windows.Forms.Button();
            this.moveDownButton = new System.Windows.Forms.Button();
            this.moveUpButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.fieldsDataGridView = new System.Windows.Forms.DataGridView();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.tableNameLabel = new System.Windows.Forms.Label();
            this.tableNameTextBox = new System.Windows.Forms.TextBox();
            this.treeViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newTableStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTableStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fieldsMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newFieldStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tablesTreeView = new System.Windows.Forms.TreeView();
            this.previewTextBox = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.fileFormatGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fieldsDataGridView)).BeginInit();
            this.treeViewContextMenuStrip.SuspendLayout();
            this.fieldsMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.groupingSymbolTextBox);
            this.panel1.Controls.Add(this.decimalSymbolTextBox);
            this.panel1.Controls.Add(this.groupSymbolLabel);
            this.panel1.Controls.Add(this.decimalSymbolLabel);
            this.panel1.Controls.Add(this.encodingLabel);
            this.panel1.Controls.Add(this.encodingComboBox);
            this.panel1.Controls.Add(this.quoteCharacterComboBox);
            this.panel1.Controls.Add(this.quoteCharacterLabel);
            this.panel1.Controls.Add(this.delimiterComboBox);
            this.panel1.Controls.Add(this.delimiterLabel);
            this.panel1.Controls.Add(this.fileFormatGroupBox);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // groupingSymbolTextBox
            // 
            resources.ApplyResources(this.groupingSymbolTextBox, "groupingSymbolTextBox");
            this.groupingSymbolTextBox.Name = "groupingSymbolTextBox";
            this.groupingSymbolTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.groupingSymbolTextBox_Validating);
            // 
            // decimalSymbolTextBox
            // 
            resources.ApplyResources(this.decimalSymbolTextBox, "decimalSymbolTextBox");
            this.decimalSymbolTextBox.Name = "decimalSymbolTextBox";
            this.decimalSymbolTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.decimalSymbolTextBox_Validating);
            // 
            // groupSymbolLabel
            // 
            resources.ApplyResources(this.groupSymbolLabel, "groupSymbolLabel");
            this.groupSymbolLabel.Name = "groupSymbolLabel";
            // 
            // decimalSymbolLabel
            // 
            resources.ApplyResources(this.decimalSymbolLabel, "decimalSymbolLabel");
            this.decimalSymbolLabel.Name = "decimalSymbolLabel";
            // 
            // encodingLabel
            // 
            resources.ApplyResources(this.encodingLabel, "encodingLabel");
            this.encodingLabel.Name = "encodingLabel";
            // 
            // encodingComboBox
            // 
            this.encodingComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.encodingComboBox, "encodingComboBox");
            this.encodingComboBox.Name = "encodingComboBox";
            this.encodingComboBox.SelectionChangeCommitted += new System.EventHandler(this.encodingComboBox_SelectionChangeCommitted);
            // 
            // quoteCharacterComboBox
            // 
            this.quoteCharacterComboBox.FormattingEnabled = true;
            this.quoteCharacterComboBox.Items.AddRange(new object[] {
            resources.GetString("quoteCharacterComboBox.Items"),
            resources.GetString("quoteCharacterComboBox.Items1")});
            resources.ApplyResources(this.quoteCharacterComboBox, "quoteCharacterComboBox");
            this.quoteCharacterComboBox.Name = "quoteCharacterComboBox";
            // 
            // quoteCharacterLabel
            // 
            resources.ApplyResources(this.quoteCharacterLabel, "quoteCharacterLabel");
            this.quoteCharacterLabel.Name = "quoteCharacterLabel";
            // 
            // delimiterComboBox
            // 
            this.delimiterComboBox.FormattingEnabled = true;
            this.delimiterComboBox.Items.AddRange(new object[] {
            resources.GetString("delimiterComboBox.Items"),
            resources.GetString("delimiterComboBox.Items1"),
            resources.GetString("delimiterComboBox.Items2"),
            resources.GetString("delimiterComboBox.Items3")});
            resources.ApplyResources(this.delimiterComboBox, "delimiterComboBox");
            this.delimiterComboBox.Name = "delimiterComboBox";
            this.delimiterComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.delimiterComboBox_Validating);
            // 
            // delimiterLabel
            // 
            resources.ApplyResources(this.delimiterLabel, "delimiterLabel");
            this.delimiterLabel.Name = "delimiterLabel";
            // 
            // fileFormatGroupBox
            // 
            this.fileFormatGroupBox.Controls.Add(this.delimitedRadioButton);
            this.fileFormatGroupBox.Controls.Add(this.fixedWidthRadioButton);
            resources.ApplyResources(this.fileFormatGroupBox, "fileFormatGroupBox");
            this.fileFormatGroupBox.Name = "fileFormatGroupBox";
            this.fileFormatGroupBox.TabStop = false;
            // 
            // delimitedRadioButton
            // 
            resources.ApplyResources(this.delimitedRadioButton, "delimitedRadioButton");
            this.delimitedRadioButton.Name = "delimitedRadioButton";
            this.delimitedRadioButton.TabStop = true;
            this.delimitedRadioButton.UseVisualStyleBackColor = true;
            this.delimitedRadioButton.CheckedChanged += new System.EventHandler(this.delimitedRadioButton_CheckedChanged);
            // 
            // fixedWidthRadioButton
            // 
            resources.ApplyResources(this.fixedWidthRadioButton, "fixedWidthRadioButton");
            this.fixedWidthRadioButton.Name = "fixedWidthRadioButton";
            this.fixedWidthRadioButton.TabStop = true;
            this.fixedWidthRadioButton.UseVisualStyleBackColor = true;
            this.fixedWidthRadioButton.CheckedChanged += new System.EventHandler(this.fixedWidthRadioButton_CheckedChanged);
            // 
            // limeMarkerLabel
            // 
            resources.ApplyResources(this.limeMarkerLabel, "limeMarkerLabel");
            this.limeMarkerLabel.Name = "limeMarkerLabel";
            // 
            // lineMarkerTextBox
            // 
            resources.ApplyResources(this.lineMarkerTextBox, "lineMarkerTextBox");
            this.lineMarkerTextBox.Name = "lineMarkerTextBox";
            this.lineMarkerTextBox.Validated += new System.EventHandler(this.lineMarkerTextBox_Validated);
            this.lineMarkerTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.lineMarkerTextBox_Validating);
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Image = global::Brilerex.Utilities.FileParser.Properties.Resources.BuilderDialog_delete;
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // moveDownButton
            // 
            resources.ApplyResources(this.moveDownButton, "moveDownButton");
            this.moveDownButton.Image = global::Brilerex.Utilities.FileParser.Properties.Resources.BuilderDialog_movedown;
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.UseVisualStyleBackColor = true;
            this.moveDownButton.Click += new System.EventHandler(this.moveDownButton_Click);
            // 
            // moveUpButton
            // 
            resources.ApplyResources(this.moveUpButton, "moveUpButton");
            this.moveUpButton.Image = global::Brilerex.Utilities.FileParser.Properties.Resources.BuilderDialog_moveup;
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.UseVisualStyleBackColor = true;
            this.moveUpButton.Click += new System.EventHandler(this.moveUpButton_Click);
            // 
            // addButton
            // 
            this.addButton.Image = global::Brilerex.Utilities.FileParser.Properties.Resources.BuilderDialog_add;
            resources.ApplyResources(this.addButton, "addButton");
            this.addButton.Name = "addButton";
            this.addButton.UseVisualStyleBackColor = false;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // fieldsDataGridView
            // 
            this.fieldsDataGridView.AllowUserToAddRows = false;
            this.fieldsDataGridView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.fieldsDataGridView, "fieldsDataGridView");
            this.fieldsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.fieldsDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.fieldsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.fieldsDataGridView.MultiSelect = false;
            this.fieldsDataGridView.Name = "fieldsDataGridView";
            this.fieldsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.fieldsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.fieldsDataGridView.VirtualMode = true;
            this.fieldsDataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.fieldsDataGridView_CellBeginEdit);
            this.fieldsDataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.fieldsDataGridView_CellValueNeeded);
            this.fieldsDataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.fieldsDataGridView_CellValidating);
            this.fieldsDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.fieldsDataGridView_CellEndEdit);
            this.fieldsDataGridView.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.fieldsDataGridView_CellValuePushed);
            this.fieldsDataGridView.SelectionChanged += new System.EventHandler(this.fieldsDataGridView_SelectionChanged);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // tableNameLabel
            // 
            resources.ApplyResources(this.tableNameLabel, "tableNameLabel");
            this.tableNameLabel.Name = "tableNameLabel";
            // 
            // tableNameTextBox
            // 
            resources.ApplyResources(this.tableNameTextBox, "tableNameTextBox");
            this.tableNameTextBox.Name = "tableNameTextBox";
            this.tableNameTextBox.ReadOnly = true;
            // 
            // treeViewContextMenuStrip
            // 
            this.treeViewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newTableStripMenuItem,
            this.deleteTableStripMenuItem});
            this.treeViewContextMenuStrip.Name = "listViewContextMenuStrip";
            resources.ApplyResources(this.treeViewContextMenuStrip, "treeViewContextMenuStrip");
            this.treeViewContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.treeViewContextMenuStrip_Opening);
            // 
            // newTableStripMenuItem
            // 
            this.newTableStripMenuItem.Name = "newTableStripMenuItem";
            resources.ApplyResources(this.newTableStripMenuItem, "newTableStripMenuItem");
            this.newTableStripMenuItem.Click += new System.EventHandler(this.newTableStripMenuItem_Click);
            // 
            // deleteTableStripMenuItem
            // 
            this.deleteTableStripMenuItem.Name = "deleteTableStripMenuItem";
            resources.ApplyResources(this.deleteTableStripMenuItem, "deleteTableStripMenuItem");
            this.deleteTableStripMenuItem.Click += new System.EventHandler(this.deleteTableStripMenuItem_Click);
            // 
            // fieldsMenuStrip
            // 
            this.fieldsMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newFieldStripMenuItem});
            this.fieldsMenuStrip.Name = "fieldsMenuStrip";
            resources.ApplyResources(this.fieldsMenuStrip, "fieldsMenuStrip");
            this.fieldsMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.fieldsMenuStrip_Opening);
            // 
            // newFieldStripMenuItem
            // 
            this.newFieldStripMenuItem.Name = "newFieldStripMenuItem";
            resources.ApplyResources(this.newFieldStripMenuItem, "newFieldStripMenuItem");
            this.newFieldStripMenuItem.Click += new System.EventHandler(this.newFieldStripMenuItem_Click);
            // 
            // tablesTreeView
            // 
            resources.ApplyResources(this.tablesTreeView, "tablesTreeView");
            this.tablesTreeView.HideSelection = false;
            this.tablesTreeView.Name = "tablesTreeView";
            this.tablesTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tablesTreeView_AfterSelect);
            // 
            // previewTextBox
            // 
            resources.ApplyResources(this.previewTextBox, "previewTextBox");
            this.previewTextBox.Name = "previewTextBox";
            this.previewTextBox.ReadOnly = true;
            this.previewTextBox.TabStop = false;
            // 
            // SchemaEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.KeyPreview = true;
            this.Controls.Add(this.tablesTreeView);
            this.Controls.Add(this.tableNameTextBox);
            this.Controls.Add(this.tableNameLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.fieldsDataGridView);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.lineMarkerTextBox);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.limeMarkerLabel);
            this.Controls.Add(this.moveDownButton);
            this.Controls.Add(this.moveUpButton);
            this.Controls.Add(this.previewTextBox);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SchemaEditor";
            this.ShowInTaskbar = false;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SchemaEditor_KeyUp);
            this.Load += new System.EventHandler(this.SchemaGenerator_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.fileFormatGroupBox.ResumeLayout(false);
            this.fileFormatGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fieldsDataGridView)).EndInit();
            this.treeViewContextMenuStrip.ResumeLayout(false);
            this.fieldsMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label encodingLabel;
        private System.Windows.Forms.ComboBox encodingComboBox;
        private System.Windows.Forms.ComboBox quoteCharacterComboBox;
        private System.Windows.Forms.Label quoteCharacterLabel;
        private System.Windows.Forms.ComboBox delimiterComboBox;
        private System.Windows.Forms.Label delimiterLabel;
        private System.Windows.Forms.GroupBox fileFormatGroupBox;
        private System.Windows.Forms.RadioButton delimitedRadioButton;
        private System.Windows.Forms.RadioButton fixedWidthRadioButton;
        private System.Windows.Forms.Label decimalSymbolLabel;
        private System.Windows.Forms.Label groupSymbolLabel;
        private System.Windows.Forms.TextBox groupingSymbolTextBox;
        private System.Windows.Forms.TextBox decimalSymbolTextBox;
        private System.Windows.Forms.Label limeMarkerLabel;
        private System.Windows.Forms.TextBox lineMarkerTextBox;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button moveUpButton;
        private System.Windows.Forms.Button moveDownButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.DataGridView fieldsDataGridView;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label tableNameLabel;
        private System.Windows.Forms.TextBox tableNameTextBox;
        private System.Windows.Forms.ContextMenuStrip treeViewContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem newTableStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip fieldsMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem newFieldStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteTableStripMenuItem;
        private System.Windows.Forms.TreeView tablesTreeView;
        private System.Windows.Forms.TextBox previewTextBox;
    }
}
