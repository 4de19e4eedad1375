namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
  partial class OracleUIVSchemaCompare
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
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_btnAdvSettings = new System.Windows.Forms.Button();
      this.m_btnCancel = new System.Windows.Forms.Button();
      this.m_btnOk = new System.Windows.Forms.Button();
      this.m_grpBxSelSource = new System.Windows.Forms.GroupBox();
      this.m_btnSrcNewConn = new System.Windows.Forms.Button();
      this.m_lblSrcDBConn = new System.Windows.Forms.Label();
      this.m_cmbSource = new System.Windows.Forms.ComboBox();
      this.m_gpBxSelTarget = new System.Windows.Forms.GroupBox();
      this.m_btnTgtNewConn = new System.Windows.Forms.Button();
      this.m_lblTgtDBconn = new System.Windows.Forms.Label();
      this.m_cmbTarget = new System.Windows.Forms.ComboBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.m_tabAll = new System.Windows.Forms.TabControl();
      this.m_tabPgObjectTypes = new System.Windows.Forms.TabPage();
      this.m_btnClearAll = new System.Windows.Forms.Button();
      this.m_btnSelectAll = new System.Windows.Forms.Button();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.m_lblOTDesc = new System.Windows.Forms.Label();
      this.m_clbObjectTypes = new OracleUIVScObjectTypesCheckedListBox();
      this.m_tabPgFilters = new System.Windows.Forms.TabPage();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.m_lblFiltersDesc = new System.Windows.Forms.Label();
      this.m_clbFilters = new OracleUIVScFiltersCheckedListBox();
      this.m_tabPgSchemas = new System.Windows.Forms.TabPage();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.m_lblSchemasDesc = new System.Windows.Forms.Label();
      this.m_dgvSchemas = new System.Windows.Forms.DataGridView();
      this.m_cmbCSource = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.m_cmbCTarget = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.panel1 = new System.Windows.Forms.Panel();
      this.m_grpBxSelSource.SuspendLayout();
      this.m_gpBxSelTarget.SuspendLayout();
      this.panel2.SuspendLayout();
      this.m_tabAll.SuspendLayout();
      this.m_tabPgObjectTypes.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.m_tabPgFilters.SuspendLayout();
      this.groupBox5.SuspendLayout();
      this.m_tabPgSchemas.SuspendLayout();
      this.groupBox4.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_dgvSchemas)).BeginInit();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_btnAdvSettings
      // 
      this.m_btnAdvSettings.Location = new System.Drawing.Point(11, 3);
      this.m_btnAdvSettings.Name = "m_btnAdvSettings";
      this.m_btnAdvSettings.Size = new System.Drawing.Size(65, 24);
      this.m_btnAdvSettings.TabIndex = 0;
      this.m_btnAdvSettings.Text = "Basic";
      this.m_btnAdvSettings.UseVisualStyleBackColor = true;
      this.m_btnAdvSettings.Click += new System.EventHandler(this.OnBtnAdvSettings_Click);
      // 
      // m_btnCancel
      // 
      this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnCancel.Location = new System.Drawing.Point(444, 3);
      this.m_btnCancel.Name = "m_btnCancel";
      this.m_btnCancel.Size = new System.Drawing.Size(65, 24);
      this.m_btnCancel.TabIndex = 2;
      this.m_btnCancel.Text = "Cancel";
      this.m_btnCancel.UseVisualStyleBackColor = true;
      // 
      // m_btnOk
      // 
      this.m_btnOk.Location = new System.Drawing.Point(374, 3);
      this.m_btnOk.Name = "m_btnOk";
      this.m_btnOk.Size = new System.Drawing.Size(65, 24);
      this.m_btnOk.TabIndex = 1;
      this.m_btnOk.Text = "OK";
      this.m_btnOk.UseVisualStyleBackColor = true;
      this.m_btnOk.Click += new System.EventHandler(this.OnBtnOk_Click);
      // 
      // m_grpBxSelSource
      // 
      this.m_grpBxSelSource.Controls.Add(this.m_btnSrcNewConn);
      this.m_grpBxSelSource.Controls.Add(this.m_lblSrcDBConn);
      this.m_grpBxSelSource.Controls.Add(this.m_cmbSource);
      this.m_grpBxSelSource.Location = new System.Drawing.Point(11, 20);
      this.m_grpBxSelSource.Name = "m_grpBxSelSource";
      this.m_grpBxSelSource.Size = new System.Drawing.Size(240, 120);
      this.m_grpBxSelSource.TabIndex = 0;
      this.m_grpBxSelSource.TabStop = false;
      this.m_grpBxSelSource.Text = "Select Source";
      // 
      // m_btnSrcNewConn
      // 
      this.m_btnSrcNewConn.Location = new System.Drawing.Point(15, 80);
      this.m_btnSrcNewConn.Name = "m_btnSrcNewConn";
      this.m_btnSrcNewConn.Size = new System.Drawing.Size(95, 25);
      this.m_btnSrcNewConn.TabIndex = 2;
      this.m_btnSrcNewConn.Text = "New Connection";
      this.m_btnSrcNewConn.UseVisualStyleBackColor = true;
      this.m_btnSrcNewConn.Click += new System.EventHandler(this.OnBtnSrcNewConn_Click);
      // 
      // m_lblSrcDBConn
      // 
      this.m_lblSrcDBConn.AutoSize = true;
      this.m_lblSrcDBConn.Location = new System.Drawing.Point(13, 30);
      this.m_lblSrcDBConn.Name = "m_lblSrcDBConn";
      this.m_lblSrcDBConn.Size = new System.Drawing.Size(110, 13);
      this.m_lblSrcDBConn.TabIndex = 1;
      this.m_lblSrcDBConn.Text = "Database Connection";
      // 
      // m_cmbSource
      // 
      this.m_cmbSource.FormattingEnabled = true;
      this.m_cmbSource.Location = new System.Drawing.Point(15, 50);
      this.m_cmbSource.Name = "m_cmbSource";
      this.m_cmbSource.Size = new System.Drawing.Size(200, 21);
      this.m_cmbSource.TabIndex = 0;
      this.m_cmbSource.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxSource_SelectedIndexChanged);
      // 
      // m_gpBxSelTarget
      // 
      this.m_gpBxSelTarget.Controls.Add(this.m_btnTgtNewConn);
      this.m_gpBxSelTarget.Controls.Add(this.m_lblTgtDBconn);
      this.m_gpBxSelTarget.Controls.Add(this.m_cmbTarget);
      this.m_gpBxSelTarget.Location = new System.Drawing.Point(267, 20);
      this.m_gpBxSelTarget.Name = "m_gpBxSelTarget";
      this.m_gpBxSelTarget.Size = new System.Drawing.Size(240, 120);
      this.m_gpBxSelTarget.TabIndex = 1;
      this.m_gpBxSelTarget.TabStop = false;
      this.m_gpBxSelTarget.Text = "Select Target";
      // 
      // m_btnTgtNewConn
      // 
      this.m_btnTgtNewConn.Location = new System.Drawing.Point(15, 80);
      this.m_btnTgtNewConn.Name = "m_btnTgtNewConn";
      this.m_btnTgtNewConn.Size = new System.Drawing.Size(95, 25);
      this.m_btnTgtNewConn.TabIndex = 2;
      this.m_btnTgtNewConn.Text = "New Connection";
      this.m_btnTgtNewConn.UseVisualStyleBackColor = true;
      this.m_btnTgtNewConn.Click += new System.EventHandler(this.OnBtnTgtNewConn_Click);
      // 
      // m_lblTgtDBconn
      // 
      this.m_lblTgtDBconn.AutoSize = true;
      this.m_lblTgtDBconn.Location = new System.Drawing.Point(13, 30);
      this.m_lblTgtDBconn.Name = "m_lblTgtDBconn";
      this.m_lblTgtDBconn.Size = new System.Drawing.Size(110, 13);
      this.m_lblTgtDBconn.TabIndex = 1;
      this.m_lblTgtDBconn.Text = "Database Connection";
      // 
      // m_cmbTarget
      // 
      this.m_cmbTarget.FormattingEnabled = true;
      this.m_cmbTarget.Location = new System.Drawing.Point(15, 50);
      this.m_cmbTarget.Name = "m_cmbTarget";
      this.m_cmbTarget.Size = new System.Drawing.Size(200, 21);
      this.m_cmbTarget.TabIndex = 0;
      this.m_cmbTarget.SelectedIndexChanged += new System.EventHandler(this.OnCmdTarget_SelectedIndexChanged);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.m_tabAll);
      this.panel2.Location = new System.Drawing.Point(11, 158);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(498, 316);
      this.panel2.TabIndex = 1;
      // 
      // m_tabAll
      // 
      this.m_tabAll.Controls.Add(this.m_tabPgObjectTypes);
      this.m_tabAll.Controls.Add(this.m_tabPgFilters);
      this.m_tabAll.Dock = System.Windows.Forms.DockStyle.Top;
      this.m_tabAll.Location = new System.Drawing.Point(0, 0);
      this.m_tabAll.Name = "m_tabAll";
      this.m_tabAll.SelectedIndex = 0;
      this.m_tabAll.Size = new System.Drawing.Size(498, 314);
      this.m_tabAll.TabIndex = 0;
      // 
      // m_tabPgObjectTypes
      // 
      this.m_tabPgObjectTypes.Controls.Add(this.m_btnClearAll);
      this.m_tabPgObjectTypes.Controls.Add(this.m_btnSelectAll);
      this.m_tabPgObjectTypes.Controls.Add(this.groupBox3);
      this.m_tabPgObjectTypes.Controls.Add(this.m_clbObjectTypes);
      this.m_tabPgObjectTypes.Location = new System.Drawing.Point(4, 22);
      this.m_tabPgObjectTypes.Name = "m_tabPgObjectTypes";
      this.m_tabPgObjectTypes.Padding = new System.Windows.Forms.Padding(3);
      this.m_tabPgObjectTypes.Size = new System.Drawing.Size(490, 288);
      this.m_tabPgObjectTypes.TabIndex = 0;
      this.m_tabPgObjectTypes.Text = "Object Types";
      this.m_tabPgObjectTypes.UseVisualStyleBackColor = true;
      // 
      // m_btnClearAll
      // 
      this.m_btnClearAll.Location = new System.Drawing.Point(87, 261);
      this.m_btnClearAll.Name = "m_btnClearAll";
      this.m_btnClearAll.Size = new System.Drawing.Size(75, 23);
      this.m_btnClearAll.TabIndex = 4;
      this.m_btnClearAll.Text = "Clear All";
      this.m_btnClearAll.UseVisualStyleBackColor = true;
      this.m_btnClearAll.Click += new System.EventHandler(this.ClearAll_Click);
      // 
      // m_btnSelectAll
      // 
      this.m_btnSelectAll.Location = new System.Drawing.Point(5, 261);
      this.m_btnSelectAll.Name = "m_btnSelectAll";
      this.m_btnSelectAll.Size = new System.Drawing.Size(75, 23);
      this.m_btnSelectAll.TabIndex = 3;
      this.m_btnSelectAll.Text = "Select All";
      this.m_btnSelectAll.UseVisualStyleBackColor = true;
      this.m_btnSelectAll.Click += new System.EventHandler(this.SelectAll_Click);
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.m_lblOTDesc);
      this.groupBox3.Location = new System.Drawing.Point(248, 6);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(230, 250);
      this.groupBox3.TabIndex = 2;
      this.groupBox3.TabStop = false;
      // 
      // m_lblOTDesc
      // 
      this.m_lblOTDesc.Location = new System.Drawing.Point(10, 25);
      this.m_lblOTDesc.Margin = new System.Windows.Forms.Padding(5);
      this.m_lblOTDesc.Name = "m_lblOTDesc";
      this.m_lblOTDesc.Size = new System.Drawing.Size(210, 78);
      this.m_lblOTDesc.TabIndex = 0;
      // 
      // m_clbObjectTypes
      // 
      this.m_clbObjectTypes.CheckOnClick = true;
      this.m_clbObjectTypes.Location = new System.Drawing.Point(7, 12);
      this.m_clbObjectTypes.Name = "m_clbObjectTypes";
      this.m_clbObjectTypes.Size = new System.Drawing.Size(225, 244);
      this.m_clbObjectTypes.TabIndex = 1;
      // 
      // m_tabPgFilters
      // 
      this.m_tabPgFilters.Controls.Add(this.groupBox5);
      this.m_tabPgFilters.Controls.Add(this.m_clbFilters);
      this.m_tabPgFilters.Location = new System.Drawing.Point(4, 22);
      this.m_tabPgFilters.Name = "m_tabPgFilters";
      this.m_tabPgFilters.Padding = new System.Windows.Forms.Padding(3);
      this.m_tabPgFilters.Size = new System.Drawing.Size(490, 288);
      this.m_tabPgFilters.TabIndex = 2;
      this.m_tabPgFilters.Text = "Filters";
      this.m_tabPgFilters.UseVisualStyleBackColor = true;
      // 
      // groupBox5
      // 
      this.groupBox5.Controls.Add(this.m_lblFiltersDesc);
      this.groupBox5.Location = new System.Drawing.Point(248, 6);
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.Size = new System.Drawing.Size(230, 250);
      this.groupBox5.TabIndex = 1;
      this.groupBox5.TabStop = false;
      // 
      // m_lblFiltersDesc
      // 
      this.m_lblFiltersDesc.Location = new System.Drawing.Point(10, 25);
      this.m_lblFiltersDesc.Name = "m_lblFiltersDesc";
      this.m_lblFiltersDesc.Size = new System.Drawing.Size(210, 78);
      this.m_lblFiltersDesc.TabIndex = 0;
      // 
      // m_clbFilters
      // 
      this.m_clbFilters.CheckOnClick = true;
      this.m_clbFilters.FormattingEnabled = true;
      this.m_clbFilters.Location = new System.Drawing.Point(7, 12);
      this.m_clbFilters.Name = "m_clbFilters";
      this.m_clbFilters.Size = new System.Drawing.Size(225, 244);
      this.m_clbFilters.TabIndex = 0;
      // 
      // m_tabPgSchemas
      // 
      this.m_tabPgSchemas.Controls.Add(this.groupBox4);
      this.m_tabPgSchemas.Controls.Add(this.m_dgvSchemas);
      this.m_tabPgSchemas.Location = new System.Drawing.Point(4, 22);
      this.m_tabPgSchemas.Name = "m_tabPgSchemas";
      this.m_tabPgSchemas.Padding = new System.Windows.Forms.Padding(3);
      this.m_tabPgSchemas.Size = new System.Drawing.Size(490, 288);
      this.m_tabPgSchemas.TabIndex = 1;
      this.m_tabPgSchemas.Text = "Schemas";
      this.m_tabPgSchemas.UseVisualStyleBackColor = true;
      // 
      // groupBox4
      // 
      this.groupBox4.Controls.Add(this.m_lblSchemasDesc);
      this.groupBox4.Location = new System.Drawing.Point(248, 6);
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.Size = new System.Drawing.Size(230, 265);
      this.groupBox4.TabIndex = 1;
      this.groupBox4.TabStop = false;
      // 
      // m_lblSchemasDesc
      // 
      this.m_lblSchemasDesc.Location = new System.Drawing.Point(10, 25);
      this.m_lblSchemasDesc.Name = "m_lblSchemasDesc";
      this.m_lblSchemasDesc.Size = new System.Drawing.Size(210, 80);
      this.m_lblSchemasDesc.TabIndex = 0;
      // 
      // m_dgvSchemas
      // 
      this.m_dgvSchemas.AllowUserToAddRows = false;
      this.m_dgvSchemas.AllowUserToDeleteRows = false;
      this.m_dgvSchemas.AllowUserToResizeColumns = false;
      this.m_dgvSchemas.AllowUserToResizeRows = false;
      this.m_dgvSchemas.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.m_dgvSchemas.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_cmbCSource,
            this.m_cmbCTarget});
      this.m_dgvSchemas.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
      this.m_dgvSchemas.Location = new System.Drawing.Point(7, 12);
      this.m_dgvSchemas.Name = "m_dgvSchemas";
      this.m_dgvSchemas.RowHeadersVisible = false;
      this.m_dgvSchemas.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.m_dgvSchemas.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
      this.m_dgvSchemas.Size = new System.Drawing.Size(225, 260);
      this.m_dgvSchemas.TabIndex = 0;
      // 
      // m_cmbCSource
      // 
      this.m_cmbCSource.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.m_cmbCSource.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
      this.m_cmbCSource.HeaderText = "Source";
      this.m_cmbCSource.Name = "m_cmbCSource";
      this.m_cmbCSource.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      // 
      // m_cmbCTarget
      // 
      this.m_cmbCTarget.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.m_cmbCTarget.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
      this.m_cmbCTarget.HeaderText = "Target";
      this.m_cmbCTarget.Name = "m_cmbCTarget";
      this.m_cmbCTarget.Resizable = System.Windows.Forms.DataGridViewTriState.False;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.m_btnAdvSettings);
      this.panel1.Controls.Add(this.m_btnOk);
      this.panel1.Controls.Add(this.m_btnCancel);
      this.panel1.Location = new System.Drawing.Point(0, 476);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(517, 32);
      this.panel1.TabIndex = 3;
      // 
      // OracleUIVSchemaCompare
      // 
      this.CancelButton = this.m_btnCancel;
      this.ClientSize = new System.Drawing.Size(518, 508);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.m_gpBxSelTarget);
      this.Controls.Add(this.m_grpBxSelSource);
      this.Controls.Add(this.panel2);
      this.Name = "OracleUIVSchemaCompare";
      this.ShowIcon = false;
      this.Text = "Schema Compare";
      this.m_grpBxSelSource.ResumeLayout(false);
      this.m_grpBxSelSource.PerformLayout();
      this.m_gpBxSelTarget.ResumeLayout(false);
      this.m_gpBxSelTarget.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.m_tabAll.ResumeLayout(false);
      this.m_tabPgObjectTypes.ResumeLayout(false);
      this.groupBox3.ResumeLayout(false);
      this.m_tabPgFilters.ResumeLayout(false);
      this.groupBox5.ResumeLayout(false);
      this.m_tabPgSchemas.ResumeLayout(false);
      this.groupBox4.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_dgvSchemas)).EndInit();
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Button m_btnAdvSettings;
    private System.Windows.Forms.Button m_btnCancel;
    private System.Windows.Forms.Button m_btnOk;
    private System.Windows.Forms.GroupBox m_grpBxSelSource;
    private System.Windows.Forms.Button m_btnSrcNewConn;
    private System.Windows.Forms.Label m_lblSrcDBConn;
    private System.Windows.Forms.ComboBox m_cmbSource;
    private System.Windows.Forms.GroupBox m_gpBxSelTarget;
    private System.Windows.Forms.Button m_btnTgtNewConn;
    private System.Windows.Forms.Label m_lblTgtDBconn;
    private System.Windows.Forms.ComboBox m_cmbTarget;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.TabControl m_tabAll;
    private System.Windows.Forms.TabPage m_tabPgObjectTypes;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Label m_lblOTDesc;
    private OracleUIVScObjectTypesCheckedListBox m_clbObjectTypes;
    private System.Windows.Forms.TabPage m_tabPgSchemas;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.Label m_lblSchemasDesc;
    private System.Windows.Forms.DataGridView m_dgvSchemas;
    private System.Windows.Forms.TabPage m_tabPgFilters;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.Label m_lblFiltersDesc;
    private OracleUIVScFiltersCheckedListBox m_clbFilters;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.DataGridViewComboBoxColumn m_cmbCSource;
    private System.Windows.Forms.DataGridViewComboBoxColumn m_cmbCTarget;
    private System.Windows.Forms.Button m_btnClearAll;
    private System.Windows.Forms.Button m_btnSelectAll;
  }
}
