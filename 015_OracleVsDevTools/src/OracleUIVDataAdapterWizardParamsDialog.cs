/*
 * Lets the user edit the parameter list of a data adapter wizard command, with a read-only grid of
 * parameter names on the left and a details group on the right. The constructor localizes
 * captions, binds the grid to a view of the "Parameters" table and attaches detail controllers to
 * the master grid controller. Those detail controllers cover name, source column, type, source
 * version, direction, size, scale, precision and the Remove button. The main label, the two source
 * panels and the binding combo are driven instead by the first row of the "General" table.
 * Choosing a type decides which size, precision, scale and direction values are allowed, and
 * resets the stored values that no longer apply. All data, default values and provider type
 * knowledge come from m_uil.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Parameters dialog for the DataAdapter wizard
  /// </summary>
  internal class OracleUIVDataAdapterWizardParamsDialog : OracleUIVDialogBase
  {
    #region Designer controls

    /// <summary>
    /// Controls built by InitializeComponent; the constructor later attaches UI controllers to most
    /// of the editable ones.
    /// </summary>
    GroupBox m_gb;
    Button m_bOk;
    Button m_bCancel;
    Label m_lMain;
    Button m_bAdd;
    Button m_bHelp;
    Button m_bRem;
    Label m_lDirection;
    Label m_lName;
    Label m_lSourceColumn;
    Label m_lSourceVersion;
    Label m_lParams;
    DataGrid m_dg;
    Panel panel1;
    Panel m_pNameDirection;
    ComboBox m_cbDirection;
    TextBox m_tbName;
    Panel m_pSourceColumn;
    TextBox m_tbSourceColumn;
    Panel m_pOracleDbTypeDbType;
    Panel m_pSourceVersion;
    ComboBox m_cbSourceVersion;
    Panel m_pSizeScalePrecision;
    Label m_lPrecision;
    Label m_lScale;
    Label m_lSize;
    TextBox m_tbSize;
    TextBox m_tbPrecision;
    TextBox m_tbScale;
    Panel panel2;
    Panel panel3;
    ComboBox m_cbBindByName;
    Label m_lBindByName;
    ComboBox m_cbType;
    Label m_lType;
    Panel panel4;
    Panel panel7;
    Panel panel5;
    Panel panel6;
    /// <summary>
    /// Builds three bands: panel2 docked top with the prompt, panel3 docked bottom with the binding
    /// combo and the OK, Cancel and Help buttons, and panel4 filling the rest. Inside panel4,
    /// panel5 holds the grid on the left and panel7 holds the details group. The detail rows are
    /// Top-docked panels inside panel1, and the last one added docks first, so m_pNameDirection
    /// sits at the top and m_pSizeScalePrecision at the bottom. Hiding a Top-docked row makes the
    /// rows below slide up. m_bRem starts disabled.
    /// </summary>
    void InitializeComponent()
    {
      this.m_gb = new System.Windows.Forms.GroupBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.m_pSizeScalePrecision = new System.Windows.Forms.Panel();
      this.m_lPrecision = new System.Windows.Forms.Label();
      this.m_lScale = new System.Windows.Forms.Label();
      this.m_lSize = new System.Windows.Forms.Label();
      this.m_tbSize = new System.Windows.Forms.TextBox();
      this.m_tbPrecision = new System.Windows.Forms.TextBox();
      this.m_tbScale = new System.Windows.Forms.TextBox();
      this.m_pSourceVersion = new System.Windows.Forms.Panel();
      this.m_cbSourceVersion = new System.Windows.Forms.ComboBox();
      this.m_lSourceVersion = new System.Windows.Forms.Label();
      this.m_pOracleDbTypeDbType = new System.Windows.Forms.Panel();
      this.m_cbType = new System.Windows.Forms.ComboBox();
      this.m_lType = new System.Windows.Forms.Label();
      this.m_pSourceColumn = new System.Windows.Forms.Panel();
      this.m_tbSourceColumn = new System.Windows.Forms.TextBox();
      this.m_lSourceColumn = new System.Windows.Forms.Label();
      this.m_pNameDirection = new System.Windows.Forms.Panel();
      this.m_lDirection = new System.Windows.Forms.Label();
      this.m_cbDirection = new System.Windows.Forms.ComboBox();
      this.m_tbName = new System.Windows.Forms.TextBox();
      this.m_lName = new System.Windows.Forms.Label();
      this.m_bOk = new System.Windows.Forms.Button();
      this.m_bCancel = new System.Windows.Forms.Button();
      this.m_lMain = new System.Windows.Forms.Label();
      this.m_bAdd = new System.Windows.Forms.Button();
      this.m_bHelp = new System.Windows.Forms.Button();
      this.m_bRem = new System.Windows.Forms.Button();
      this.m_dg = new System.Windows.Forms.DataGrid();
      this.m_lParams = new System.Windows.Forms.Label();
      this.panel2 = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.m_cbBindByName = new System.Windows.Forms.ComboBox();
      this.m_lBindByName = new System.Windows.Forms.Label();
      this.panel4 = new System.Windows.Forms.Panel();
      this.panel7 = new System.Windows.Forms.Panel();
      this.panel5 = new System.Windows.Forms.Panel();
      this.panel6 = new System.Windows.Forms.Panel();
      m_gb.SuspendLayout();
      panel1.SuspendLayout();
      m_pSizeScalePrecision.SuspendLayout();
      m_pSourceVersion.SuspendLayout();
      m_pOracleDbTypeDbType.SuspendLayout();
      m_pSourceColumn.SuspendLayout();
      m_pNameDirection.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_dg)).BeginInit();
      panel2.SuspendLayout();
      panel3.SuspendLayout();
      panel4.SuspendLayout();
      panel7.SuspendLayout();
      panel5.SuspendLayout();
      panel6.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_gb
      // 
      m_gb.Controls.Add(panel1);
      m_gb.Dock = System.Windows.Forms.DockStyle.Fill;
      m_gb.Location = new System.Drawing.Point(24, 12);
      m_gb.Name = "m_gb";
      m_gb.Size = new System.Drawing.Size(288, 239);
      m_gb.TabIndex = 0;
      m_gb.TabStop = false;
      m_gb.Text = "Parameter Details";
      // 
      // panel1
      // 
      panel1.Controls.Add(m_pSizeScalePrecision);
      panel1.Controls.Add(m_pSourceVersion);
      panel1.Controls.Add(m_pOracleDbTypeDbType);
      panel1.Controls.Add(m_pSourceColumn);
      panel1.Controls.Add(m_pNameDirection);
      panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      panel1.DockPadding.Left = 12;
      panel1.DockPadding.Top = 12;
      panel1.Location = new System.Drawing.Point(3, 17);
      panel1.Name = "panel1";
      panel1.Size = new System.Drawing.Size(282, 219);
      panel1.TabIndex = 0;
      // 
      // m_pSizeScalePrecision
      // 
      m_pSizeScalePrecision.Controls.Add(m_lPrecision);
      m_pSizeScalePrecision.Controls.Add(m_lScale);
      m_pSizeScalePrecision.Controls.Add(m_lSize);
      m_pSizeScalePrecision.Controls.Add(m_tbSize);
      m_pSizeScalePrecision.Controls.Add(m_tbPrecision);
      m_pSizeScalePrecision.Controls.Add(m_tbScale);
      m_pSizeScalePrecision.Dock = System.Windows.Forms.DockStyle.Top;
      m_pSizeScalePrecision.Location = new System.Drawing.Point(12, 132);
      m_pSizeScalePrecision.Name = "m_pSizeScalePrecision";
      m_pSizeScalePrecision.Size = new System.Drawing.Size(270, 73);
      m_pSizeScalePrecision.TabIndex = 4;
      // 
      // m_lPrecision
      // 
      m_lPrecision.Location = new System.Drawing.Point(0, 48);
      m_lPrecision.Name = "m_lPrecision";
      m_lPrecision.Size = new System.Drawing.Size(96, 23);
      m_lPrecision.TabIndex = 14;
      m_lPrecision.Text = "Prec&ision:";
      m_lPrecision.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lScale
      // 
      m_lScale.Location = new System.Drawing.Point(0, 24);
      m_lScale.Name = "m_lScale";
      m_lScale.Size = new System.Drawing.Size(96, 23);
      m_lScale.TabIndex = 12;
      m_lScale.Text = "S&cale:";
      m_lScale.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lSize
      // 
      m_lSize.Location = new System.Drawing.Point(0, 0);
      m_lSize.Name = "m_lSize";
      m_lSize.Size = new System.Drawing.Size(96, 23);
      m_lSize.TabIndex = 10;
      m_lSize.Text = "Si&ze:";
      m_lSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_tbSize
      // 
      m_tbSize.Location = new System.Drawing.Point(96, 0);
      m_tbSize.Name = "m_tbSize";
      m_tbSize.Size = new System.Drawing.Size(162, 21);
      m_tbSize.TabIndex = 11;
      m_tbSize.Text = "";
      // 
      // m_tbPrecision
      // 
      m_tbPrecision.Location = new System.Drawing.Point(96, 48);
      m_tbPrecision.Name = "m_tbPrecision";
      m_tbPrecision.Size = new System.Drawing.Size(162, 21);
      m_tbPrecision.TabIndex = 15;
      m_tbPrecision.Text = "";
      // 
      // m_tbScale
      // 
      m_tbScale.Location = new System.Drawing.Point(96, 24);
      m_tbScale.Name = "m_tbScale";
      m_tbScale.Size = new System.Drawing.Size(162, 21);
      m_tbScale.TabIndex = 13;
      m_tbScale.Text = "";
      // 
      // m_pSourceVersion
      // 
      m_pSourceVersion.Controls.Add(m_cbSourceVersion);
      m_pSourceVersion.Controls.Add(m_lSourceVersion);
      m_pSourceVersion.Dock = System.Windows.Forms.DockStyle.Top;
      m_pSourceVersion.Location = new System.Drawing.Point(12, 108);
      m_pSourceVersion.Name = "m_pSourceVersion";
      m_pSourceVersion.Size = new System.Drawing.Size(270, 24);
      m_pSourceVersion.TabIndex = 3;
      // 
      // m_cbSourceVersion
      // 
      m_cbSourceVersion.Location = new System.Drawing.Point(96, 0);
      m_cbSourceVersion.Name = "m_cbSourceVersion";
      m_cbSourceVersion.Size = new System.Drawing.Size(162, 21);
      m_cbSourceVersion.TabIndex = 9;
      m_cbSourceVersion.Text = "Current";
      // 
      // m_lSourceVersion
      // 
      m_lSourceVersion.Location = new System.Drawing.Point(0, 0);
      m_lSourceVersion.Name = "m_lSourceVersion";
      m_lSourceVersion.Size = new System.Drawing.Size(96, 23);
      m_lSourceVersion.TabIndex = 8;
      m_lSourceVersion.Text = "Source &version:";
      m_lSourceVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_pOracleDbTypeDbType
      // 
      m_pOracleDbTypeDbType.Controls.Add(m_cbType);
      m_pOracleDbTypeDbType.Controls.Add(m_lType);
      m_pOracleDbTypeDbType.Dock = System.Windows.Forms.DockStyle.Top;
      m_pOracleDbTypeDbType.Location = new System.Drawing.Point(12, 84);
      m_pOracleDbTypeDbType.Name = "m_pOracleDbTypeDbType";
      m_pOracleDbTypeDbType.Size = new System.Drawing.Size(270, 24);
      m_pOracleDbTypeDbType.TabIndex = 2;
      // 
      // m_cbType
      // 
      m_cbType.Location = new System.Drawing.Point(96, 0);
      m_cbType.Name = "m_cbType";
      m_cbType.Size = new System.Drawing.Size(162, 21);
      m_cbType.TabIndex = 7;
      // 
      // m_lType
      // 
      m_lType.Location = new System.Drawing.Point(0, 0);
      m_lType.Name = "m_lType";
      m_lType.Size = new System.Drawing.Size(96, 23);
      m_lType.TabIndex = 6;
      m_lType.Text = "&Type:";
      m_lType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_pSourceColumn
      // 
      m_pSourceColumn.Controls.Add(m_tbSourceColumn);
      m_pSourceColumn.Controls.Add(m_lSourceColumn);
      m_pSourceColumn.Dock = System.Windows.Forms.DockStyle.Top;
      m_pSourceColumn.Location = new System.Drawing.Point(12, 60);
      m_pSourceColumn.Name = "m_pSourceColumn";
      m_pSourceColumn.Size = new System.Drawing.Size(270, 24);
      m_pSourceColumn.TabIndex = 1;
      // 
      // m_tbSourceColumn
      // 
      m_tbSourceColumn.Location = new System.Drawing.Point(96, 0);
      m_tbSourceColumn.Name = "m_tbSourceColumn";
      m_tbSourceColumn.Size = new System.Drawing.Size(162, 21);
      m_tbSourceColumn.TabIndex = 5;
      m_tbSourceColumn.Text = "";
      // 
      // m_lSourceColumn
      // 
      m_lSourceColumn.Location = new System.Drawing.Point(0, 0);
      m_lSourceColumn.Name = "m_lSourceColumn";
      m_lSourceColumn.Size = new System.Drawing.Size(96, 23);
      m_lSourceColumn.TabIndex = 4;
      m_lSourceColumn.Text = "&Source column:";
      m_lSourceColumn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_pNameDirection
      // 
      m_pNameDirection.Controls.Add(m_lDirection);
      m_pNameDirection.Controls.Add(m_cbDirection);
      m_pNameDirection.Controls.Add(m_tbName);
      m_pNameDirection.Controls.Add(m_lName);
      m_pNameDirection.Dock = System.Windows.Forms.DockStyle.Top;
      m_pNameDirection.Location = new System.Drawing.Point(12, 12);
      m_pNameDirection.Name = "m_pNameDirection";
      m_pNameDirection.Size = new System.Drawing.Size(270, 48);
      m_pNameDirection.TabIndex = 0;
      // 
      // m_lDirection
      // 
      m_lDirection.Location = new System.Drawing.Point(0, 24);
      m_lDirection.Name = "m_lDirection";
      m_lDirection.Size = new System.Drawing.Size(96, 23);
      m_lDirection.TabIndex = 2;
      m_lDirection.Text = "&Direction:";
      m_lDirection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_cbDirection
      // 
      m_cbDirection.Location = new System.Drawing.Point(96, 24);
      m_cbDirection.Name = "m_cbDirection";
      m_cbDirection.Size = new System.Drawing.Size(162, 21);
      m_cbDirection.TabIndex = 3;
      // 
      // m_tbName
      // 
      m_tbName.Location = new System.Drawing.Point(96, 0);
      m_tbName.MaxLength = 32;
      m_tbName.Name = "m_tbName";
      m_tbName.Size = new System.Drawing.Size(162, 21);
      m_tbName.TabIndex = 1;
      m_tbName.Text = "";
      // 
      // m_lName
      // 
      m_lName.Location = new System.Drawing.Point(0, 0);
      m_lName.Name = "m_lName";
      m_lName.Size = new System.Drawing.Size(96, 23);
      m_lName.TabIndex = 0;
      m_lName.Text = "&Name:";
      m_lName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_bOk
      // 
      m_bOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      m_bOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      m_bOk.Location = new System.Drawing.Point(276, 36);
      m_bOk.Name = "m_bOk";
      m_bOk.Size = new System.Drawing.Size(75, 25);
      m_bOk.TabIndex = 4;
      m_bOk.Text = "OK";
      // 
      // m_bCancel
      // 
      m_bCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      m_bCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      m_bCancel.Location = new System.Drawing.Point(354, 36);
      m_bCancel.Name = "m_bCancel";
      m_bCancel.Size = new System.Drawing.Size(75, 25);
      m_bCancel.TabIndex = 5;
      m_bCancel.Text = "Cancel";
      // 
      // m_lMain
      // 
      m_lMain.Location = new System.Drawing.Point(12, 12);
      m_lMain.Name = "m_lMain";
      m_lMain.Size = new System.Drawing.Size(492, 36);
      m_lMain.TabIndex = 70;
      m_lMain.Text = "Create the parameter mapping needed for your SELECT command.";
      // 
      // m_bAdd
      // 
      m_bAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      m_bAdd.Location = new System.Drawing.Point(26, 11);
      m_bAdd.Name = "m_bAdd";
      m_bAdd.Size = new System.Drawing.Size(75, 25);
      m_bAdd.TabIndex = 0;
      m_bAdd.Text = "&Add";
      // 
      // m_bHelp
      // 
      m_bHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      m_bHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      m_bHelp.Location = new System.Drawing.Point(432, 36);
      m_bHelp.Name = "m_bHelp";
      m_bHelp.Size = new System.Drawing.Size(75, 25);
      m_bHelp.TabIndex = 6;
      m_bHelp.Text = "&Help";
      m_bHelp.Click += new System.EventHandler(m_bHelp_Click);
      // 
      // m_bRem
      // 
      m_bRem.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      m_bRem.Enabled = false;
      m_bRem.Location = new System.Drawing.Point(104, 11);
      m_bRem.Name = "m_bRem";
      m_bRem.Size = new System.Drawing.Size(75, 25);
      m_bRem.TabIndex = 1;
      m_bRem.Text = "&Remove";
      // 
      // m_dg
      // 
      m_dg.DataMember = "";
      m_dg.Dock = System.Windows.Forms.DockStyle.Fill;
      m_dg.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      m_dg.Location = new System.Drawing.Point(12, 23);
      m_dg.Name = "m_dg";
      m_dg.Size = new System.Drawing.Size(180, 192);
      m_dg.TabIndex = 1;
      // 
      // m_lParams
      // 
      m_lParams.Dock = System.Windows.Forms.DockStyle.Top;
      m_lParams.Location = new System.Drawing.Point(12, 0);
      m_lParams.Name = "m_lParams";
      m_lParams.Size = new System.Drawing.Size(180, 23);
      m_lParams.TabIndex = 0;
      m_lParams.Text = "&Parameters:";
      m_lParams.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // panel2
      // 
      panel2.Controls.Add(m_lMain);
      panel2.Dock = System.Windows.Forms.DockStyle.Top;
      panel2.Location = new System.Drawing.Point(0, 0);
      panel2.Name = "panel2";
      panel2.Size = new System.Drawing.Size(522, 30);
      panel2.TabIndex = 0;
      // 
      // panel3
      // 
      panel3.Controls.Add(m_cbBindByName);
      panel3.Controls.Add(m_lBindByName);
      panel3.Controls.Add(m_bHelp);
      panel3.Controls.Add(m_bCancel);
      panel3.Controls.Add(m_bOk);
      panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
      panel3.Location = new System.Drawing.Point(0, 281);
      panel3.Name = "panel3";
      panel3.Size = new System.Drawing.Size(522, 72);
      panel3.TabIndex = 0;
      // 
      // m_cbBindByName
      // 
      m_cbBindByName.Location = new System.Drawing.Point(120, 12);
      m_cbBindByName.Name = "m_cbBindByName";
      m_cbBindByName.Size = new System.Drawing.Size(108, 21);
      m_cbBindByName.Sorted = true;
      m_cbBindByName.TabIndex = 2;
      m_cbBindByName.Text = "By position";
      // 
      // m_lBindByName
      // 
      m_lBindByName.Location = new System.Drawing.Point(12, 12);
      m_lBindByName.Name = "m_lBindByName";
      m_lBindByName.TabIndex = 1;
      m_lBindByName.Text = "Parameter &binding:";
      m_lBindByName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panel4
      // 
      panel4.Controls.Add(panel7);
      panel4.Controls.Add(panel5);
      panel4.Dock = System.Windows.Forms.DockStyle.Fill;
      panel4.DockPadding.Right = 18;
      panel4.Location = new System.Drawing.Point(0, 30);
      panel4.Name = "panel4";
      panel4.Size = new System.Drawing.Size(522, 251);
      panel4.TabIndex = 0;
      // 
      // panel7
      // 
      panel7.Controls.Add(m_gb);
      panel7.Dock = System.Windows.Forms.DockStyle.Fill;
      panel7.DockPadding.Left = 24;
      panel7.DockPadding.Top = 12;
      panel7.Location = new System.Drawing.Point(192, 0);
      panel7.Name = "panel7";
      panel7.Size = new System.Drawing.Size(312, 251);
      panel7.TabIndex = 3;
      // 
      // panel5
      // 
      panel5.Controls.Add(m_dg);
      panel5.Controls.Add(panel6);
      panel5.Controls.Add(m_lParams);
      panel5.Dock = System.Windows.Forms.DockStyle.Left;
      panel5.DockPadding.Left = 12;
      panel5.Location = new System.Drawing.Point(0, 0);
      panel5.Name = "panel5";
      panel5.Size = new System.Drawing.Size(192, 251);
      panel5.TabIndex = 0;
      // 
      // panel6
      // 
      panel6.Controls.Add(m_bAdd);
      panel6.Controls.Add(m_bRem);
      panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
      panel6.Location = new System.Drawing.Point(12, 215);
      panel6.Name = "panel6";
      panel6.Size = new System.Drawing.Size(180, 36);
      panel6.TabIndex = 2;
      // 
      // OracleUIVDataAdapterWizardParamsDialog
      // 
      AutoScaleBaseSize = new System.Drawing.Size(5, 14);
      ClientSize = new System.Drawing.Size(522, 353);
      this.Controls.Add(panel4);
      this.Controls.Add(panel2);
      this.Controls.Add(panel3);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "OracleUIVDataAdapterWizardParamsDialog";
      this.Text = "Parameters...";
      m_gb.ResumeLayout(false);
      panel1.ResumeLayout(false);
      m_pSizeScalePrecision.ResumeLayout(false);
      m_pSourceVersion.ResumeLayout(false);
      m_pOracleDbTypeDbType.ResumeLayout(false);
      m_pSourceColumn.ResumeLayout(false);
      m_pNameDirection.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_dg)).EndInit();
      panel2.ResumeLayout(false);
      panel3.ResumeLayout(false);
      panel4.ResumeLayout(false);
      panel7.ResumeLayout(false);
      panel5.ResumeLayout(false);
      panel6.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #region Private fields

    /// <summary>
    /// Source of the DataSet, of new-row defaults and of every provider-specific type lookup; it is
    /// null when the parameterless constructor is used.
    /// </summary>
    OracleUILDataAdapterWizardParamsDialog m_uil;
    /// <summary>
    /// View over the "Parameters" table, sorted by its Order column and limited to current rows,
    /// which feeds the grid.
    /// </summary>
    DataView m_dv;
    OracleUIVController m_cMainLabel;
    OracleUIVConDataGrid m_cMaster;
    OracleUIVConTextBox m_cName;
    OracleUIVConTextBox m_cSourceColumn;
    /// <summary>
    /// Bound to CmdId of the General row; its Refreshing handler shows or hides the source column
    /// panel.
    /// </summary>
    OracleUIVController m_cSourceColumnPanel;
    OracleUIVConComboBox m_cbcType;
    OracleUIVConComboBox m_cbcSourceVersion;
    OracleUIVController m_cSourceVersionPanel;
    OracleUIVConComboBox m_cbcDirection;
    OracleUIVConTextBox m_cSize;
    OracleUIVConTextBox m_cScale;
    OracleUIVConTextBox m_cPrecision;
    OracleUIVConComboBox m_cbcBindByName;
    /// <summary>
    /// Registered as a master detail with no bound columns.
    /// </summary>
    OracleUIVController m_cRem;
    /// <summary>
    /// Every control in the form tree, including the form itself, collected once in the
    /// constructor.
    /// </summary>
    ArrayList m_allControls;
    /// <summary>
    /// Controllers reached through the Tag of the controls in m_allControls.
    /// </summary>
    ArrayList m_allControllers;
    /// <summary>
    /// Controllers bound to the single General row rather than to the grid's current parameter row;
    /// RefreshAll feeds them that row.
    /// </summary>
    ArrayList m_genControllers;
    /// <summary>
    /// Form height right after InitializeComponent, with both source panels in place;
    /// OnSourcePanelVisibleChanged subtracts the heights of hidden panels from it.
    /// </summary>
    int m_baseHeight;

    #endregion

    #region Constructors

    // For testing
    internal OracleUIVDataAdapterWizardParamsDialog()
    {
      // Only the designer layout is built here; no controllers, data binding or localization are
      // set up.
      InitializeComponent();
    }

    // For actual use
    internal OracleUIVDataAdapterWizardParamsDialog(
      OracleUILDataAdapterWizardParamsDialog uil)
    {
      // Layout stays suspended while the captions below are replaced by resource strings, so the
      // resulting relayout happens once at ResumeLayout.
      SuspendLayout();
      InitializeComponent();
      // Captured before any handler can hide a source panel, so it stays the full-height value
      // that the height calculation starts from.
      m_baseHeight = Height;

      // Apply constructor-based localization
      m_gb.Text =
        OracleSVCRes.GetString(OracleRESStr.CaptionParameterDetails2);
      m_lPrecision.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPrecision);
      m_lScale.Text = OracleSVCRes.GetString(OracleRESStr.CaptionScale2);
      m_lSize.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSize);
      m_lSourceVersion.Text =
        OracleSVCRes.GetString(OracleRESStr.CaptionSourceVersionLabel);
      m_lType.Text = OracleSVCRes.GetString(OracleRESStr.CaptionType);
      m_lSourceColumn.Text =
        OracleSVCRes.GetString(OracleRESStr.CaptionSourceColumnLabel);
      m_lDirection.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDirection);
      m_lName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionNameLabel);

      m_bOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      m_bCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      m_bAdd.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAdd);
      m_bRem.Text = OracleSVCRes.GetString(OracleRESStr.CaptionRemove);

      m_lParams.Text =
        OracleSVCRes.GetString(OracleRESStr.CaptionParametersLabel);
      m_lBindByName.Text =
        OracleSVCRes.GetString(OracleRESStr.CaptionParameterBinding);

      this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionParameters);
      
      ResumeLayout();
      // Must be assigned before the controller setup below, which reads m_uil.DataSet and the
      // provider type helpers.
      m_uil = uil;
      m_genControllers = new ArrayList();

      // Main label
      m_cMainLabel = new OracleUIVController(
                       m_lMain, new string[] { "CmdId" });
      // OnMainLabelRefreshing rewrites the prompt for the command kind stored in CmdId.
      m_cMainLabel.Refreshing += new
        OracleUIVConRefreshEventHandler(OnMainLabelRefreshing);
      m_genControllers.Add(m_cMainLabel);

      // Data grid style and source
      m_dv = new System.Data.DataView(m_uil.DataSet.Tables["Parameters"],
                               null, "Order",
                               System.Data.DataViewRowState.CurrentRows);
      // Keeps the grid from showing an append row; new parameters are created only through
      // OnAddClick.
      m_dv.AllowNew = false;
      // Single read-only Name column with sorting disabled, so the grid order always follows the
      // view's sort on Order.
      DataGridTableStyle dts = new DataGridTableStyle();
      dts.RowHeadersVisible = false;
      dts.MappingName = "Parameters";
      dts.AllowSorting = false;
      dts.ReadOnly = true;
      dts.BackColor = SystemColors.Window;
      OracleUIVDataGridReadOnlyColumnStyle dgcs =
        new OracleUIVDataGridReadOnlyColumnStyle();
      dgcs.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionName);
      dgcs.MappingName = "Name";
      dgcs.FullRowSelect = true;
      dts.GridColumnStyles.Add(dgcs);
      m_dg.TableStyles.Add(dts);
      m_dg.DataSource = m_dv;
      m_dg.CaptionVisible = false;
      m_dg.AllowNavigation = false;

      // The master controller
      m_cMaster = new OracleUIVConDataGrid(m_dg);
      m_cMaster.Options = OracleUIVConOptions.CbSortItems |
                          OracleUIVConOptions.None;
      // Autosizes the grid's columns.
      OracleUIVDataGridLayoutMgr dglm = new OracleUIVDataGridLayoutMgr();
      dglm.AutosizeColumns = true;
      dglm.DataGrid = m_dg;

      // Name
      m_cName = new OracleUIVConTextBox(m_tbName, "Name");
      // Registered as a detail so m_cMaster.RefreshDetails updates it together with the other
      // fields.
      m_cMaster.AddDetails(m_cName);

      // Source column
      m_cSourceColumn = new
        OracleUIVConTextBox(m_tbSourceColumn, "SourceColumn");
      m_cMaster.AddDetails(m_cSourceColumn);

      // Source column panel
      m_cSourceColumnPanel = new OracleUIVController(m_pSourceColumn,
                               new string[] { "CmdId" });
      m_cSourceColumnPanel.Refreshing += new
         OracleUIVConRefreshEventHandler(OnSourcePanelRefreshing);
      m_pSourceColumn.VisibleChanged += new EventHandler(OnSourcePanelVisibleChanged);
      m_genControllers.Add(m_cSourceColumnPanel);

      // Type
      m_cbType.DropDownStyle = ComboBoxStyle.DropDownList;
      m_cbType.Sorted = false;
      // Bound to three columns in this order: OracleDbType, DbType and UseDbType. Each item's
      // value array follows the same order, which is why the handlers read indexes 0, 1 and 2.
      m_cbcType = new OracleUIVConComboBox(m_cbType,
                    "OracleDbType", "DbType",
                    "UseDbType");
      m_cbcType.Options = OracleUIVConOptions.CbSortItems;
      // Scratch parameter used only to translate between provider types and DbType values while
      // the type list is built.
      System.Data.Common.DbParameter p = m_uil.CreateDbProviderParameter();
      // OracleDbType options
      Array od = m_uil.GetProviderDbTypes();
      // Each provider type is set on p and p.DbType is read back as its DbType counterpart, and
      // the item is stored with UseDbType false. The "0" key prefix sorts every provider entry
      // before the DbType entries, whose keys start with "1". For example, a provider type named
      // Int32 gets key "0OracleDbType.Int32".
      foreach (object odItem in od)
      {
        string odItemText = m_uil.GetProviderDbTypeName(odItem);
        m_uil.SetParameterProviderDbType(p, odItem);
        DbType dbType = p.DbType;
        string text = string.Format("OracleDbType.{0}", odItemText);
        m_cbcType.AddSortedItem("0" + text, text, new object[] { odItem, dbType, false });
      }
      // DbType options
      DbType[] dbt = { DbType.AnsiString, DbType.AnsiStringFixedLength,
                         DbType.Binary, DbType.Byte, DbType.Date,
                         DbType.DateTime, DbType.Decimal, DbType.Double,
                         DbType.Int16, DbType.Int32, DbType.Int64,
                         DbType.Single, DbType.String, DbType.StringFixedLength,
                         DbType.Time };
      // Works in the reverse direction: each DbType is set on p and the provider type is read
      // back, and the item is stored with UseDbType true. For example, DbType.Int16 gets key
      // "1DbType.Int16" and lands in the second group of the sorted list.
      foreach (DbType dbTypeItem in dbt)
      {
        string dbTypeItemText = Enum.GetName(typeof(DbType), dbTypeItem);
        p.DbType = dbTypeItem;
        object odItem = m_uil.GetParameterProviderDbType(p);
        string text = string.Format("DbType.{0}", dbTypeItemText);
        m_cbcType.AddSortedItem("1" + text, text, new object[] { odItem, dbTypeItem, true });
      }
      // OnCbcTypeCommitted resets Size, Precision, Scale and Direction when a new type no longer
      // allows the stored values.
      m_cbcType.Committed += new OracleUIVConCommitEventHandler(OnCbcTypeCommitted);
      m_cMaster.AddDetails(m_cbcType);

      // Source version
      m_cbSourceVersion.DropDownStyle = ComboBoxStyle.DropDownList;
      m_cbSourceVersion.Sorted = false;
      // Offers every DataRowVersion member, using its enum name as both key and text.
      m_cbcSourceVersion = new OracleUIVConComboBox(m_cbSourceVersion,
                             "SourceVersion");
      m_cbcSourceVersion.Options = OracleUIVConOptions.CbSortItems;
      System.Data.DataRowVersion[] drvsArray =
        (System.Data.DataRowVersion[])Enum.GetValues(typeof(System.Data.DataRowVersion));
      foreach (System.Data.DataRowVersion drv in drvsArray)
      {
        string text = Enum.GetName(typeof(System.Data.DataRowVersion), drv);
        m_cbcSourceVersion.AddSortedItem(text, text, new object[] { drv });
      }
      m_cMaster.AddDetails(m_cbcSourceVersion);

      // Source version panel
      m_cSourceVersionPanel =
        new OracleUIVController(m_pSourceVersion,
          new string[] { "CmdId" });
      m_cSourceVersionPanel.Refreshing += new
        OracleUIVConRefreshEventHandler(OnSourcePanelRefreshing);
      m_pSourceVersion.VisibleChanged += new EventHandler(OnSourcePanelVisibleChanged);
      m_genControllers.Add(m_cSourceVersionPanel);

      // Direction
      m_cbDirection.DropDownStyle = ComboBoxStyle.DropDownList;
      m_cbDirection.Sorted = false;
      m_cbcDirection = new OracleUIVConComboBox(
                       m_cbDirection, "Direction");
      m_cbcDirection.Options = OracleUIVConOptions.CbSortItems |
                               OracleUIVConOptions.None;
      // The direction list is rebuilt by OnDirectionPopulating, and it is linked to the type
      // controller because the allowed directions depend on the chosen type.
      m_cbcDirection.Populating += new
        OracleUIVConComboBoxPopulatingEventHandler(OnDirectionPopulating);
      m_cMaster.AddDetails(m_cbcDirection);
      m_cbcDirection.DependsOn(m_cbcType);

      // Size text box
      m_cSize =
        new OracleUIVConTextBox(m_tbSize, "Size");
      // Committing rejects text that is not an Int32; Refreshing enables the box only when the
      // current type allows a size.
      m_cSize.Committing +=
        new OracleUIVConCommitEventHandler(OnSizeCommitting);
      m_cSize.Refreshing +=
        new OracleUIVConRefreshEventHandler(OnSizeRefreshing);
      m_cMaster.AddDetails(m_cSize);
      m_cSize.DependsOn(m_cbcType);

      // Scale text box
      m_cScale =
        new OracleUIVConTextBox(m_tbScale, "Scale");
      // Same wiring as size, but enablement follows the precision/scale rule.
      m_cScale.Committing +=
        new OracleUIVConCommitEventHandler(OnScaleCommitting);
      m_cScale.Refreshing +=
        new OracleUIVConRefreshEventHandler(OnScaleRefreshing);
      m_cMaster.AddDetails(m_cScale);
      m_cScale.DependsOn(m_cbcType);

      // Precision text box
      m_cPrecision =
        new OracleUIVConTextBox(m_tbPrecision,
          "Precision");
      m_cPrecision.Committing +=
        new OracleUIVConCommitEventHandler(OnPrecisionCommitting);
      m_cPrecision.Refreshing +=
        new OracleUIVConRefreshEventHandler(OnPrecisionRefreshing);
      m_cMaster.AddDetails(m_cPrecision);
      m_cPrecision.DependsOn(m_cbcType);

      // Buttons
      m_bAdd.Click += new EventHandler(OnAddClick);
      // Bound to no columns, unlike the other details.
      m_cRem = new OracleUIVController(m_bRem, new string[0]);
      m_cMaster.AddDetails(m_cRem);
      m_bRem.Click += new EventHandler(OnRemClick);
      // Assigning DialogResult makes a click close the dialog with that result, and AcceptButton
      // and CancelButton map Enter and Esc to the same buttons.
      m_bOk.DialogResult = DialogResult.OK;
      m_bCancel.DialogResult = DialogResult.Cancel;
      CancelButton = m_bCancel;
      AcceptButton = m_bOk;

      //ByName 
      m_cbBindByName.DropDownStyle = ComboBoxStyle.DropDownList;
      m_cbBindByName.Sorted = false;
      // Bound to BindByName of the General row through m_genControllers rather than the master.
      // Keys 0 and 1 list "By position" (false) before "By name" (true).
      m_cbcBindByName = new OracleUIVConComboBox(m_cbBindByName,
        "BindByName");
      m_cbcBindByName.Options = OracleUIVConOptions.CbSortItems;
      m_cbcBindByName.AddSortedItem(0,
        OracleSVCRes.GetString(OracleRESStr.CaptionByPosition),
        new object[] { false });
      m_cbcBindByName.AddSortedItem(1,
        OracleSVCRes.GetString(OracleRESStr.CaptionByName),
        new object[] { true });
      m_genControllers.Add(m_cbcBindByName);
      
      // All controls
      m_allControls = new ArrayList();
      // Iterative depth-first walk of the control tree with an explicit stack; the resulting order
      // is not the order in which controls were added.
      Stack stack = new Stack(new Control[] { this });
      while (stack.Count > 0)
      {
        Control control = (Control)stack.Pop();
        m_allControls.Add(control);
        foreach (Control child in control.Controls)
        {
          stack.Push(child);
        }
      }

      // All controllers
      m_allControllers = new ArrayList();
      foreach (Control control in m_allControls)
      {
        // Controllers are recognized through Control.Tag, which OnSourcePanelVisibleChanged also
        // relies on; controls with no controller in Tag are skipped.
        OracleUIVController controller = control.Tag as OracleUIVController;
        if (controller != null)
        {
          m_allControllers.Add(controller);
        }
      }

      // Initialize the UI
      RefreshAll();

      // Registers tooltip handling for the form's controls.
      OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
    }
    #endregion

    #region Private Refresh methods

    /// <summary>
    /// Binds each General controller to the first General row, or to null when the table is empty,
    /// and refreshes it. After that it refreshes the master's detail controllers. PerformLayout
    /// then applies any panel visibility changes made during the refresh.
    /// </summary>
    void RefreshAll()
    {
      // Refresh controllers based on GEN table
      DataRowCollection rows =
        m_uil.DataSet.Tables["General"].Rows;
      DataRow gr;
      // An empty General table leaves the controllers with no row instead of throwing on rows[0].
      if (rows.Count > 0)
      {
        gr = rows[0];
      }
      else
      {
        gr = null;
      }
      foreach (OracleUIVController controller in m_genControllers)
      {
        controller.Row = gr;
        controller.Refresh();
      }

      // Refresh controllers for main panels
      m_cMaster.RefreshDetails();
      PerformLayout();
    }

    #endregion

    #region Private TbName activation

    /// <summary>
    /// Moves focus to the name box; any exception is written to debug output and the activity log
    /// instead of escaping the event handler.
    /// </summary>
    void FocusTbName(object sender, EventArgs e)
    {
      try
      {
        m_tbName.Focus();
      }
      catch (Exception x)
      {
        OracleSVCDbg.WriteLine(x);
        string mcName = "OracleUIVDataAdapterWizardParamsDialog.FocusTbName";
        string msgText =
          "Exception when setting focus on table name";
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, mcName, msgText, 0, x);
      }
    }

    #endregion

    #region Private

    /// <summary>
    /// Determines if an OracleDbType or DbType allows size to be specified.
    /// </summary>
    bool CanSpecifySize(object value)
    {
      // Provider-type overload. Overload resolution picks it for any argument typed as object,
      // even one holding a DbType, and the answer comes entirely from m_uil.
      return m_uil.CanSpecifySize(value);
    }

    /// <summary>
    /// Determines if a DbType allows size to be specified.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    bool CanSpecifySize(DbType value)
    {
      // Fixed-width numeric, boolean, date/time, guid and VarNumeric types take no size; every
      // other DbType, including the string, binary and Object types, returns true. For example,
      // DbType.Int32 gives false and DbType.String gives true.
      switch (value)
      {
        case DbType.Boolean:
        case DbType.Byte:
        case DbType.Currency:
        case DbType.Date:
        case DbType.DateTime:
        case DbType.Decimal:
        case DbType.Double:
        case DbType.Guid:
        case DbType.Int16:
        case DbType.Int32:
        case DbType.Int64:
        case DbType.SByte:
        case DbType.Single:
        case DbType.Time:
        case DbType.UInt16:
        case DbType.UInt32:
        case DbType.UInt64:
        case DbType.VarNumeric:
          {
            return false;
          }
      }
      return true;
    }

    /// <summary>
    /// Determines if an OracleDbType or DbType allows precision and scale
    /// to be specified.
    /// </summary>
    bool CanSpecifyPrecisionScale(object value)
    {
      // Provider-type overload; it is selected for object arguments and delegates to m_uil.
      return m_uil.CanSpecifyPrecisionScale(value);
    }

    /// <summary>
    /// Determines if a DbType allows precision and scale to be specified.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    bool CanSpecifyPrecisionScale(DbType value)
    {
      // String, binary, boolean, date/time, guid, object, currency and VarNumeric types take no
      // precision or scale; the remaining numeric types such as Decimal, Double and Int32 return
      // true. Currency and VarNumeric are excluded by both this rule and the size rule, so neither
      // field is enabled for them.
      switch (value)
      {
        case DbType.AnsiString:
        case DbType.Binary:
        case DbType.Boolean:
        case DbType.Currency:
        case DbType.Date:
        case DbType.DateTime:
        case DbType.Guid:
        case DbType.Object:
        case DbType.String:
        case DbType.Time:
        case DbType.VarNumeric:
        case DbType.AnsiStringFixedLength:
        case DbType.StringFixedLength:
          {
            return false;
          }
      }
      return true;
    }

    #endregion

    #region Event Handlers: m_ctype
    /// <summary>
    /// Runs after the user commits a type and returns early when the value did not change. It then
    /// clears the stored Size, Precision and Scale that the new type cannot use, so the row never
    /// keeps stale values for disabled fields.
    /// </summary>
    void OnCbcTypeCommitted(object sender,
      OracleUIVConCommitEventArgs args)
    {
      if (!args.ValueChanged)
      {
        return;
      }
      bool canSpecifySize, canSpecifyPrecisionScale;
      // Index 2 is the UseDbType flag from the item arrays built in the constructor; it chooses
      // whether the DbType rule or the provider rule applies.
      bool useDbType = (bool)args.Value[2];
      if (useDbType)
      {
        DbType dbType = (DbType)args.Value[1];
        canSpecifySize = CanSpecifySize(dbType);
        canSpecifyPrecisionScale = CanSpecifyPrecisionScale(dbType);
      }
      else
      {
        object odbType = args.Value[0];
        canSpecifySize = CanSpecifySize(odbType);
        canSpecifyPrecisionScale = CanSpecifyPrecisionScale(odbType);
        // Force Direction to Output for RefCursor
        if (m_uil.GetProviderDbTypeName(odbType).Equals("RefCursor"))
        {
          // A RefCursor parameter is always forced to Output, matching OnDirectionPopulating,
          // which offers only Output for that type.
          args.Row["Direction"] = ParameterDirection.Output;
        }
      }
      if (!canSpecifySize)
      {
        // Zero is written rather than DBNull, and the other handlers expect these columns to stay
        // non-null.
        args.Row["Size"] = 0;
      }
      if (!canSpecifyPrecisionScale)
      {
        args.Row["Precision"] = 0;
        args.Row["Scale"] = 0;
      }
    }
    #endregion

    #region Event Handlers: m_lMain


    /// <summary>
    /// Maps CmdId 0, 1, 2 and 3 to SELECT, INSERT, UPDATE and DELETE in the localized prompt
    /// format. Any other value leaves the text as it was. CmdId must unbox to int, or the cast
    /// throws.
    /// </summary>
    void OnMainLabelRefreshing(object sender,
      OracleUIVConRefreshEventArgs args)
    {
      int cmdId = (int)args.Value[0];

      switch (cmdId)
      {
        case 0:
          {
            m_lMain.Text = string.Format(
                          OracleSVCRes.GetString(OracleRESStr.CaptionParamsDesc),
                          "SELECT");
            break;
          }
        case 1:
          {
            m_lMain.Text = string.Format(
                          OracleSVCRes.GetString(OracleRESStr.CaptionParamsDesc),
                          "INSERT");
            break;
          }
        case 2:
          {
            m_lMain.Text = string.Format(
                          OracleSVCRes.GetString(OracleRESStr.CaptionParamsDesc),
                          "UPDATE");
            break;
          }
        case 3:
          {
            m_lMain.Text = string.Format(
                          OracleSVCRes.GetString(OracleRESStr.CaptionParamsDesc),
                          "DELETE");
            break;
          }
      }
    }
    #endregion

    #region Event Handlers: m_lSourceColumn and m_lSourceVersion

    /// <summary>
    /// Shows a source column or source version panel only when CmdId is not 0; with CmdId 0
    /// (SELECT) both panels are hidden.
    /// </summary>
    void OnSourcePanelRefreshing(object sender,
      OracleUIVConRefreshEventArgs args)
    {
      // While NoNotify is raised, the VisibleChanged handler skips its Refresh call, so changing
      // visibility here does not start this refresh again; the finally block always lowers the
      // flag.
      args.OracleUIVController.BeginNoNotify();
      try
      {
        int cmdId = (int)args.Value[0];
        bool visible = args.OracleUIVController.Control.Visible;
        bool shouldBeVisible = (cmdId != 0);
        // Visible is assigned only when it actually changes, so VisibleChanged and the height
        // recalculation fire only on a real transition.
        if (shouldBeVisible != visible)
        {
          args.OracleUIVController.Control.Visible = shouldBeVisible;
        }
      }
      finally
      {
        args.OracleUIVController.EndNoNotify();
      }
    }

    /// <summary>
    /// Recomputes the form height from m_baseHeight whenever either source panel changes
    /// visibility. Each source panel is 24 pixels high, so hiding both makes the form 48 pixels
    /// shorter than the base height, and showing one again restores its 24.
    /// </summary>
    void OnSourcePanelVisibleChanged(object sender, EventArgs args)
    {
      try
      {
        // Refresh the source column/source version panels.
        Control control = (Control)sender;
        OracleUIVController uivController =
          (OracleUIVController)(control.Tag);
        // A nonzero NoNotify means the change came from OnSourcePanelRefreshing, which is already
        // refreshing this controller.
        if (uivController.NoNotify == 0)
        {
          uivController.Refresh();
        }

        // Set dialog height based on which panels are visible.
        int diagHeight = m_baseHeight;
        if (!m_pSourceColumn.Visible)
        {
          diagHeight -= m_pSourceColumn.Height;
        }
        if (!m_pSourceVersion.Visible)
        {
          diagHeight -= m_pSourceVersion.Height;
        }
        Height = diagHeight;
      }
      catch (Exception x)
      {
        // Failures raise a debug assertion and are logged, but are not rethrown out of the event.
        OracleSVCDbg.Assert(false, "Unexpected exception.");
        OracleSVCDbg.WriteLine(x);
        string mcName =
          "OracleUIVDataAdapterWizardParamsDialog.OnSourcePanelVisibleChanged";
        string msgText =
          "Exception when changing source panel visibility";
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, mcName, msgText, 0, x);
      }
    }
    #endregion

    #region Event Handlers: m_lSize

    /// <summary>
    /// Enables the size box from the row's stored type, using the same rule that OnCbcTypeCommitted
    /// applied when it cleared Size. UseDbType and DbType must hold a bool and a DbType, or the
    /// casts throw.
    /// </summary>
    void OnSizeRefreshing(object sender,
      OracleUIVConRefreshEventArgs args)
    {
      bool useDbType = (bool)args.Row["UseDbType"];
      if (useDbType)
      {
        DbType dbType = (DbType)args.Row["DbType"];
        args.Enabled = CanSpecifySize(dbType);
      }
      else
      {
        object odbType = args.Row["OracleDbType"];
        args.Enabled = CanSpecifySize(odbType);
      }
    }

    void OnSizeCommitting(object sender,
      OracleUIVConCommitEventArgs args)
    {
      // The resource message is formatted with the entered text as argument {0}.
      OnInt32Committing(sender, args, OracleSVCRes.GetString(OracleRESStr.MsgInvalidSize));
    }
    #endregion

    #region Event Handlers: m_lScale

    void OnScaleRefreshing(object sender,
      OracleUIVConRefreshEventArgs args)
    {
      bool useDbType = (bool)args.Row["UseDbType"];
      if (useDbType)
      {
        DbType dbType = (DbType)args.Row["DbType"];
        args.Enabled = CanSpecifyPrecisionScale(dbType);
      }
      else
      {
        object odbType = args.Row["OracleDbType"];
        // Same object overload as Size, so the provider rule comes from m_uil.
        args.Enabled = CanSpecifyPrecisionScale(odbType);
      }
    }
    #endregion

    #region Event Handlers: m_lPrecision

    void OnPrecisionRefreshing(object sender,
      OracleUIVConRefreshEventArgs args)
    {
      bool useDbType = (bool)args.Row["UseDbType"];
      if (useDbType)
      {
        DbType dbType = (DbType)args.Row["DbType"];
        args.Enabled = CanSpecifyPrecisionScale(dbType);
      }
      else
      {
        object odbType = args.Row["OracleDbType"];
        args.Enabled = CanSpecifyPrecisionScale(odbType);
      }
    }

    void OnScaleCommitting(object sender,
      OracleUIVConCommitEventArgs args)
    {
      OnInt32Committing(sender, args, OracleSVCRes.GetString(OracleRESStr.MsgInvalidScale));
    }

    void OnPrecisionCommitting(object sender,
      OracleUIVConCommitEventArgs args)
    {
      OnInt32Committing(sender, args, OracleSVCRes.GetString(OracleRESStr.MsgInvalidPrecision));
    }
    #endregion

    #region Event Handlers: m_lScale, m_lPrecision

    /// <summary>
    /// Shared by Size, Scale and Precision. It trims the control's text and parses it as an Int32;
    /// on success the number replaces Value[0] and the commit is accepted. For example, " 12 "
    /// commits 12. Empty text, non-digits and values beyond Int32 range (such as 3000000000) throw,
    /// are logged, and are reported in a message box titled with the dialog caption. In those cases
    /// CommitOk is false, so nothing is stored. A leading minus sign parses, so negative values
    /// pass this check.
    /// </summary>
    void OnInt32Committing(object sender,
      OracleUIVConCommitEventArgs args, string errorMessage)
    {
      OracleUIVController uic = (OracleUIVController)sender;
      string tbText = uic.Control.Text.Trim();
      int newValue;
      try
      {
        newValue = Int32.Parse(tbText);
      }
      catch (Exception x)
      {
        string mcName =
          "OracleUIVDataAdapterWizardParamsDialog.OnInt32Committing";
        string msgText = string.Format(
                           "Exception when converting {0} to int32",
                           tbText);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, mcName, msgText, 0, x);
        OracleUILGlobal.VSGPkg.ShowMessageBox(
          Text,
          string.Format(errorMessage, tbText),
          0u,
          OracleVSGMsgBoxBtns.Ok,
          OracleVSGMsgBoxBtn.Ok,
          OracleVSGMsgBoxIcon.NoIcon);
        args.CommitOk = false;
        return;
      }
      // Writing the parsed int back ensures the row receives an Int32 rather than the raw text.
      args.Value[0] = newValue;
      args.CommitOk = true;
    }
    #endregion

    #region Event Handlers: m_bAdd
    /// <summary>
    /// A null result from AddNewRow means no row was created, and the handler does nothing.
    /// Otherwise m_uil fills in default values before the view and details are refreshed, so the
    /// grid shows the initialized name. Editing then starts on the new row and focus moves to the
    /// name box.
    /// </summary>
    void OnAddClick(object sender, EventArgs args)
    {
      try
      {
        DataRow newRow = m_cMaster.AddNewRow(false);
        if (newRow == null)
        {
          return;
        }
        m_uil.InitNewParametersRow(newRow);
        m_cMaster.RefreshView(true);
        m_cMaster.RefreshDetails();
        m_cMaster.EditRow(newRow);
        m_tbName.Focus();
      }
      catch (Exception x)
      {
        OracleSVCDbg.WriteLine(x);
        string mcName = "OracleUIVDataAdapterWizardParamsDialog.OnAddClick";
        string msgText =
          "Exception when adding new row";
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, mcName, msgText, 0, x);
      }
    }
    #endregion

    #region Event Handlers: m_bRem

    void OnRemClick(object sender, EventArgs e)
    {
      try
      {
        // Removes the grid's current parameter row.
        m_cMaster.RemoveRow();

        // In case Remove button is receiving keyboard focus
        if (m_dg.CurrentRowIndex < 0)
        {
          // CurrentRowIndex is -1 once the grid has no rows, so focus moves to Add.
          m_bAdd.Focus();
        }
        else
        {
          m_bRem.Focus();
        }
      }
      catch (Exception x)
      {
        OracleSVCDbg.WriteLine(x);
        string mcName = "OracleUIVDataAdapterWizardParamsDialog.OnRemClick";
        string msgText =
          "Exception when removing a row";
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, mcName, msgText, 0, x);
      }
    }
    #endregion

    #region Event Handlers: m_cbDirection

    /// <summary>
    /// Rebuilds the direction list from the row's type. A provider type named RefCursor allows only
    /// Output; any other type, and every DbType choice, allows Input, InputOutput, Output and
    /// ReturnValue.
    /// </summary>
    void OnDirectionPopulating(object sender,
      OracleUIVConComboBoxPopulatingEventArgs args)
    {
      ParameterDirection[] directions;
      bool useDbType = (bool)args.Row["UseDbType"];
      object odbType = args.Row["OracleDbType"];
      // The && makes GetProviderDbTypeName run only for provider types, so DbType rows never have
      // their OracleDbType value looked up.
      if (!useDbType && m_uil.GetProviderDbTypeName(odbType).Equals("RefCursor"))
      {
        directions = new ParameterDirection[] { ParameterDirection.Output };
      }
      else
      {
        directions = new ParameterDirection[] { ParameterDirection.Input,
          ParameterDirection.InputOutput, ParameterDirection.Output,
          ParameterDirection.ReturnValue };
      }
      // Old items are cleared first so a type change never leaves stale directions in the list.
      m_cbcDirection.ClearItems();
      for (int i = 0; i < directions.Length; i++)
      {
        ParameterDirection direction = directions[i];
        string text =
          Enum.GetName(typeof(ParameterDirection), direction);
        m_cbcDirection.AddSortedItem(text, text, new object[] { direction });
      }
    }
    #endregion

    private void m_bHelp_Click(object sender, System.EventArgs e)
    {
      try
      {
        // Opens the wizard's F1 help topic through the base dialog; failures are logged to the
        // activity log.
        base.DisplayF1Help("Oracle.ODT.VSDevTools.OracleDataAdapter_Wizard");
      }
      catch (Exception ex)
      {
        string mcName = "OracleUIVDataAdapterWizardParamsDialog.m_bHelp_Click";
        string msgText = "Exception when launching help for the"
          + " OracleDataAdapter Wizard Parameters dialog by clicking the Help button";
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, mcName, msgText, 0, ex);
      }
    }    
  }
}
