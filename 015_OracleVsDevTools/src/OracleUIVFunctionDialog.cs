/*
 * A Windows Forms dialog that gathers the definition of a new PL/SQL function: owner schema, name,
 * authentication identifier, return type, pipelining and an ordered parameter list. Most edits are
 * written straight into m_uilMethodDialog.Function, or into m_uilMethodDialog itself, as soon as
 * the control changes. The constructor builds the controls, loads captions and images, then calls
 * SetDefaultValues, which fills the combo boxes and binds the parameter grid to the detail
 * controls. Changes to the parameter detail controls go through OnParameterChanged or
 * OnSaveParamDefaultValue to the base-class save helpers. Immediate change events pass false to
 * those helpers and Validated events pass true. When the dialog closes with OK, CreateFunctionInDB
 * decides whether it may close.
 */
namespace Oracle.VsDevTools
{
  /// <summary>
  /// Dialog for creating a new PL/SQL function.
  /// </summary>
  class OracleUIVFunctionDialog : OracleUIVMethodDialogBase
  {
    private System.Windows.Forms.Label m_schemaNameLabel;
    private System.Windows.Forms.ComboBox m_schemaNameComboBox;
    private System.Windows.Forms.Label m_functionNameLabel;
    private System.Windows.Forms.TextBox m_functionNameTextBox;
    private System.Windows.Forms.Label m_authidLabel;
    private System.Windows.Forms.ComboBox m_authidComboBox;
    private System.Windows.Forms.Label m_returnTypeLabel;
    private System.Windows.Forms.ComboBox m_returnTypeComboBox;
    private System.Windows.Forms.CheckBox m_pipelinedCheckBox;
    private System.Windows.Forms.Label m_parametersLabel;
    private System.Windows.Forms.DataGrid m_parametersDataGrid;
    private System.Windows.Forms.Button m_addButton;
    private System.Windows.Forms.Button m_removeButton;
    private System.Windows.Forms.Button m_upButton;
    private System.Windows.Forms.Button m_downButton;
    private System.Windows.Forms.GroupBox m_parameterDetailsGroupBox;
    private System.Windows.Forms.Label m_parameterNameLabel;
    private System.Windows.Forms.TextBox m_parameterNameTextBox;
    private System.Windows.Forms.Label m_parameterDirectionLabel;
    private System.Windows.Forms.ComboBox m_parameterDirectionComboBox;
    private System.Windows.Forms.Label m_parameterDataTypeLabel;
    private System.Windows.Forms.ComboBox m_parameterDataTypeComboBox;
    private System.Windows.Forms.Label m_parameterDefaultValueLabel;
    private System.Windows.Forms.ComboBox m_parameterDefaultValueComboBox;
    private System.Windows.Forms.CheckBox m_parameterNoCopyCheckBox;
    private System.Windows.Forms.CheckBox m_parameterREFCheckBox;
    private System.Windows.Forms.Button m_previewSqlButton; 
    private System.Windows.Forms.Button m_okButton;
    private System.Windows.Forms.Button m_cancelButton;
    private System.Windows.Forms.Button m_helpButton;
    /// <summary>
    /// Auto-completion helpers for the two type combo boxes; SetDefaultValues creates them before
    /// it fills those boxes or sets their text, and the TextChanged handlers forward to them.
    /// </summary>
    private OracleUIVAutoCompleteImpl m_parameterDataTypeCompImpl;
    private OracleUIVAutoCompleteImpl m_returnTypeCompImpl;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Only builds the controls; none of the resource loading, default values or button setup done
    /// by the other constructor runs here.
    /// </summary>
    internal OracleUIVFunctionDialog()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    /// <summary>
    /// Renames the parameter-detail controls after InitializeComponent, since InitializeComponent
    /// assigns its own designer names and would overwrite any set earlier.
    /// </summary>
    internal OracleUIVFunctionDialog(OracleUILMethodDialog uilMethodDialog, OracleUILConnCtx connCtx) : base(uilMethodDialog)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      //
      // Initialize controls
      //
      m_parameterNameTextBox.Name         = "ParamNameTextBox"; 
      m_parameterDirectionComboBox.Name   = "ParamModeComboBox";
      m_parameterDataTypeComboBox.Name    = "ParamDataTypeComboBox";
      m_parameterDefaultValueComboBox.Name= "ParamDefaultComboBox";
      m_parameterNoCopyCheckBox.Name      = "ParamNocopyCheckBox";
      m_parameterREFCheckBox.Name         = "ParamREFCheckBox";

      // Resource strings replace the designer's literal captions, so any caption change belongs in
      // the resources rather than InitializeComponent.
      InitializeFromResourceFile();

      //
      // Set default values
      //
      SetDefaultValues();

      // 
      // Enable/disable Move buttons
      //
      EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);

      // Register controls for listening mouse events for tooTip
      OracleUIVHelper.RegisterControlsForTooTip(Controls, null);

      // Limit the length of the default value input
      m_parameterDefaultValueComboBox.MaxLength = OracleUIVHelper.MaxInputVarSize;
    }

    private void InitializeFromResourceFile()
    {
      Text                            = OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPlsqlFunction);
      m_schemaNameLabel.Text          = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName);
      m_functionNameLabel.Text        = OracleSVCRes.GetString(OracleRESStr.LblCaptionFunctionName);
      m_authidLabel.Text              = OracleSVCRes.GetString(OracleRESStr.LblCaptionAuthenticationId);
      m_returnTypeLabel.Text          = OracleSVCRes.GetString(OracleRESStr.LblCaptionReturnType);
      m_pipelinedCheckBox.Text        = OracleSVCRes.GetString(OracleRESStr.LblCaptionUsePipelining);
      m_parametersLabel.Text          = OracleSVCRes.GetString(OracleRESStr.CaptionParameters) + ":";
      m_addButton.Text                = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionAdd);
      m_removeButton.Text             = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionRemove);
      m_parameterNameLabel.Text       = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamName);
      m_parameterDirectionLabel.Text  = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamDirection);
      m_parameterDataTypeLabel.Text   = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamDataType);
      m_parameterDefaultValueLabel.Text= OracleSVCRes.GetString(OracleRESStr.LblCaptionParamDefaultValue);
      m_parameterNoCopyCheckBox.Text  = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamNoCopy);
      m_parameterDetailsGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParameterDetails);
      // The REF caption is the only one kept as a literal; the ampersand makes E its keyboard
      // mnemonic.
      m_parameterREFCheckBox.Text     = "R&EF";
      m_previewSqlButton.Text         = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionPreviewSql) + " >>";
      m_okButton.Text                 = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      m_cancelButton.Text             = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      m_helpButton.Text               = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);

      Icon                            = OracleSVCRes.GetIcon(OracleRESBmp.NewPlsqlFunctionDialog);
      m_downButton.Image              = OracleSVCRes.GetBitmap(OracleRESBmp.DownArrow);
      m_upButton.Image                = OracleSVCRes.GetBitmap(OracleRESBmp.UpArrow);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Owned components are disposed only on an explicit Dispose, not from a finalizer; the base
      // class is always given its chance to clean up.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// acceptChanges is true when called from a Validated handler and false from immediate
    /// SelectedIndexChanged or CheckedChanged handlers, so the base helper can tell a committed
    /// edit from one in progress.
    /// </summary>
    private void OnParameterChanged(bool acceptChanges)
    {
      SaveParamDetails(m_parametersDataGrid, m_parameterDetailsGroupBox, m_uilMethodDialog.Function.Parameters, acceptChanges);
    }

    /// <summary>
    /// Saves the new values of the param's default value, denoted by
    /// the currently selected cell in the datagrid.  This function is
    /// used for faster updates when entering default values using a cursor.
    /// </summary>
    /// <param name="acceptChanges">Indicates whether to perform param-specific value checking.</param>
    private void OnSaveParamDefaultValue(bool acceptChanges)
    {
      SaveParamDefaultValue(m_parametersDataGrid, m_parameterDetailsGroupBox, m_uilMethodDialog.Function.Parameters, acceptChanges);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_schemaNameLabel = new System.Windows.Forms.Label();
      this.m_schemaNameComboBox = new System.Windows.Forms.ComboBox();
      this.m_functionNameLabel = new System.Windows.Forms.Label();
      this.m_functionNameTextBox = new System.Windows.Forms.TextBox();
      this.m_returnTypeLabel = new System.Windows.Forms.Label();
      this.m_returnTypeComboBox = new System.Windows.Forms.ComboBox();
      this.m_authidLabel = new System.Windows.Forms.Label();
      this.m_authidComboBox = new System.Windows.Forms.ComboBox();
      this.m_pipelinedCheckBox = new System.Windows.Forms.CheckBox();
      this.m_parametersLabel = new System.Windows.Forms.Label();
      this.m_parametersDataGrid = new System.Windows.Forms.DataGrid();
      this.m_addButton = new System.Windows.Forms.Button();
      this.m_removeButton = new System.Windows.Forms.Button();
      this.m_upButton = new System.Windows.Forms.Button();
      this.m_downButton = new System.Windows.Forms.Button();
      this.m_parameterDetailsGroupBox = new System.Windows.Forms.GroupBox();
      this.m_parameterNameLabel = new System.Windows.Forms.Label();
      this.m_parameterNameTextBox = new System.Windows.Forms.TextBox();
      this.m_parameterDirectionLabel = new System.Windows.Forms.Label();
      this.m_parameterDirectionComboBox = new System.Windows.Forms.ComboBox();
      this.m_parameterDataTypeLabel = new System.Windows.Forms.Label();
      this.m_parameterDataTypeComboBox = new System.Windows.Forms.ComboBox();
      this.m_parameterDefaultValueLabel = new System.Windows.Forms.Label();
      this.m_parameterDefaultValueComboBox = new System.Windows.Forms.ComboBox();
      this.m_parameterNoCopyCheckBox = new System.Windows.Forms.CheckBox();
      this.m_parameterREFCheckBox = new System.Windows.Forms.CheckBox();
      this.m_previewSqlButton = new System.Windows.Forms.Button();
      this.m_okButton = new System.Windows.Forms.Button();
      this.m_cancelButton = new System.Windows.Forms.Button();
      this.m_helpButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.m_parametersDataGrid)).BeginInit();
      this.m_parameterDetailsGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_schemaNameLabel
      // 
      this.m_schemaNameLabel.AutoSize = true;
      this.m_schemaNameLabel.Location = new System.Drawing.Point(12, 13);
      this.m_schemaNameLabel.Name = "m_schemaNameLabel";
      this.m_schemaNameLabel.Size = new System.Drawing.Size(79, 17);
      this.m_schemaNameLabel.TabIndex = 1;
      this.m_schemaNameLabel.Text = "&Schema name:";
      this.m_schemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_schemaNameComboBox
      // 
      this.m_schemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_schemaNameComboBox.ItemHeight = 13;
      this.m_schemaNameComboBox.Location = new System.Drawing.Point(188, 13);
      this.m_schemaNameComboBox.Name = "m_schemaNameComboBox";
      this.m_schemaNameComboBox.Size = new System.Drawing.Size(204, 21);
      this.m_schemaNameComboBox.Sorted = true;
      this.m_schemaNameComboBox.TabIndex = 2;
      this.m_schemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSchemaNameComboBox_SelectedIndexChanged);
      // 
      // m_functionNameLabel
      // 
      this.m_functionNameLabel.AutoSize = true;
      this.m_functionNameLabel.Location = new System.Drawing.Point(12, 39);
      this.m_functionNameLabel.Name = "m_functionNameLabel";
      this.m_functionNameLabel.Size = new System.Drawing.Size(82, 17);
      this.m_functionNameLabel.TabIndex = 3;
      this.m_functionNameLabel.Text = "Function &name:";
      this.m_functionNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_functionNameTextBox
      // 
      this.m_functionNameTextBox.Location = new System.Drawing.Point(188, 39);
      this.m_functionNameTextBox.Name = "m_functionNameTextBox";
      this.m_functionNameTextBox.Size = new System.Drawing.Size(204, 21);
      this.m_functionNameTextBox.TabIndex = 4;
      this.m_functionNameTextBox.Text = "Function Name";
      this.m_functionNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnFunctionNameTextBox_Validating);
      // 
      // m_returnTypeLabel
      // 
      this.m_returnTypeLabel.AutoSize = true;
      this.m_returnTypeLabel.Location = new System.Drawing.Point(12, 65);
      this.m_returnTypeLabel.Name = "m_returnTypeLabel";
      this.m_returnTypeLabel.Size = new System.Drawing.Size(67, 17);
      this.m_returnTypeLabel.TabIndex = 5;
      this.m_returnTypeLabel.Text = "Return t&ype:";
      this.m_returnTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_returnTypeComboBox
      // 
      this.m_returnTypeComboBox.Location = new System.Drawing.Point(188, 65);
      this.m_returnTypeComboBox.Name = "m_returnTypeComboBox";
      this.m_returnTypeComboBox.Size = new System.Drawing.Size(204, 21);
      this.m_returnTypeComboBox.TabIndex = 6;
      this.m_returnTypeComboBox.TextChanged += new System.EventHandler(this.OnReturnTypeComboBox_TextChanged);
      this.m_returnTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnReturnTypeComboBox_SelectedIndexChanged);
      // 
      // m_authidLabel
      // 
      this.m_authidLabel.AutoSize = true;
      this.m_authidLabel.Location = new System.Drawing.Point(12, 90);
      this.m_authidLabel.Name = "m_authidLabel";
      this.m_authidLabel.Size = new System.Drawing.Size(127, 17);
      this.m_authidLabel.TabIndex = 7;
      this.m_authidLabel.Text = "Authentication i&dentifier:";
      this.m_authidLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_authidComboBox
      // 
      this.m_authidComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_authidComboBox.ItemHeight = 13;
      this.m_authidComboBox.Items.AddRange(new object[] {
            "CURRENT_USER",
            "DEFINER"});
      this.m_authidComboBox.Location = new System.Drawing.Point(188, 90);
      this.m_authidComboBox.Name = "m_authidComboBox";
      this.m_authidComboBox.Size = new System.Drawing.Size(204, 21);
      this.m_authidComboBox.TabIndex = 8;
      this.m_authidComboBox.SelectedIndexChanged += new System.EventHandler(this.OnAuthidComboBox_SelectedIndexChanged);
      // 
      // m_pipelinedCheckBox
      // 
      this.m_pipelinedCheckBox.Location = new System.Drawing.Point(12, 116);
      this.m_pipelinedCheckBox.Name = "m_pipelinedCheckBox";
      this.m_pipelinedCheckBox.Size = new System.Drawing.Size(336, 26);
      this.m_pipelinedCheckBox.TabIndex = 9;
      this.m_pipelinedCheckBox.Text = "Use pipe&lining to return rows";
      this.m_pipelinedCheckBox.CheckedChanged += new System.EventHandler(this.OnPipelinedCheckBox_CheckedChanged);
      // 
      // m_parametersLabel
      // 
      this.m_parametersLabel.Location = new System.Drawing.Point(12, 142);
      this.m_parametersLabel.Name = "m_parametersLabel";
      this.m_parametersLabel.Size = new System.Drawing.Size(216, 25);
      this.m_parametersLabel.TabIndex = 10;
      this.m_parametersLabel.Text = "Parameters:";
      this.m_parametersLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // m_parametersDataGrid
      // 
      this.m_parametersDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
      this.m_parametersDataGrid.CaptionVisible = false;
      this.m_parametersDataGrid.DataMember = "";
      this.m_parametersDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.m_parametersDataGrid.Location = new System.Drawing.Point(12, 168);
      this.m_parametersDataGrid.Name = "m_parametersDataGrid";
      this.m_parametersDataGrid.Size = new System.Drawing.Size(216, 142);
      this.m_parametersDataGrid.TabIndex = 11;
      this.m_parametersDataGrid.CurrentCellChanged += new System.EventHandler(this.OnDgCurrentCellChanged);
      // 
      // m_addButton
      // 
      this.m_addButton.Location = new System.Drawing.Point(72, 317);
      this.m_addButton.Name = "m_addButton";
      this.m_addButton.Size = new System.Drawing.Size(75, 25);
      this.m_addButton.TabIndex = 12;
      this.m_addButton.Text = "&Add";
      this.m_addButton.Click += new System.EventHandler(this.OnAddButton_Click);
      // 
      // m_removeButton
      // 
      this.m_removeButton.Enabled = false;
      this.m_removeButton.Location = new System.Drawing.Point(153, 317);
      this.m_removeButton.Name = "m_removeButton";
      this.m_removeButton.Size = new System.Drawing.Size(75, 25);
      this.m_removeButton.TabIndex = 13;
      this.m_removeButton.Text = "&Remove";
      this.m_removeButton.Click += new System.EventHandler(this.OnRemoveButton_Click);
      // 
      // m_upButton
      // 
      this.m_upButton.Location = new System.Drawing.Point(234, 219);
      this.m_upButton.Name = "m_upButton";
      this.m_upButton.Size = new System.Drawing.Size(24, 25);
      this.m_upButton.TabIndex = 13;
      this.m_upButton.Click += new System.EventHandler(this.OnUpButton_Click);
      // 
      // m_downButton
      // 
      this.m_downButton.Location = new System.Drawing.Point(234, 252);
      this.m_downButton.Name = "m_downButton";
      this.m_downButton.Size = new System.Drawing.Size(24, 25);
      this.m_downButton.TabIndex = 14;
      this.m_downButton.Click += new System.EventHandler(this.OnDownButton_Click);
      // 
      // m_parameterDetailsGroupBox
      // 
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterNameLabel);
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterNameTextBox);
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterDirectionLabel);
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterDirectionComboBox);
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterDataTypeLabel);
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterDataTypeComboBox);
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterDefaultValueLabel);
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterDefaultValueComboBox);
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterNoCopyCheckBox);
      this.m_parameterDetailsGroupBox.Controls.Add(this.m_parameterREFCheckBox);
      this.m_parameterDetailsGroupBox.Location = new System.Drawing.Point(276, 155);
      this.m_parameterDetailsGroupBox.Name = "m_parameterDetailsGroupBox";
      this.m_parameterDetailsGroupBox.Size = new System.Drawing.Size(336, 186);
      this.m_parameterDetailsGroupBox.TabIndex = 17;
      this.m_parameterDetailsGroupBox.TabStop = false;
      this.m_parameterDetailsGroupBox.Text = "Parameter Details";
      // 
      // m_parameterNameLabel
      // 
      this.m_parameterNameLabel.AutoSize = true;
      this.m_parameterNameLabel.Location = new System.Drawing.Point(12, 26);
      this.m_parameterNameLabel.Name = "m_parameterNameLabel";
      this.m_parameterNameLabel.Size = new System.Drawing.Size(37, 17);
      this.m_parameterNameLabel.TabIndex = 18;
      this.m_parameterNameLabel.Text = "Na&me:";
      this.m_parameterNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_parameterNameTextBox
      // 
      this.m_parameterNameTextBox.Location = new System.Drawing.Point(112, 26);
      this.m_parameterNameTextBox.Name = "m_parameterNameTextBox";
      this.m_parameterNameTextBox.Size = new System.Drawing.Size(212, 21);
      this.m_parameterNameTextBox.TabIndex = 19;
      this.m_parameterNameTextBox.Text = "";
      this.m_parameterNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterNameTextBox_KeyPress);
      this.m_parameterNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnParameterNameTextBox_Validating);
      this.m_parameterNameTextBox.Validated += new System.EventHandler(this.OnParameterNameTextBox_Validated);
      this.m_parameterNameTextBox.Leave += new System.EventHandler(this.OnParameterNameTextBox_Leave);
      this.m_parameterNameTextBox.Enter += new System.EventHandler(this.OnParameterNameTextBox_Enter);
      // 
      // m_parameterDirectionLabel
      // 
      this.m_parameterDirectionLabel.AutoSize = true;
      this.m_parameterDirectionLabel.Location = new System.Drawing.Point(12, 52);
      this.m_parameterDirectionLabel.Name = "m_parameterDirectionLabel";
      this.m_parameterDirectionLabel.Size = new System.Drawing.Size(53, 17);
      this.m_parameterDirectionLabel.TabIndex = 20;
      this.m_parameterDirectionLabel.Text = "D&irection:";
      this.m_parameterDirectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_parameterDirectionComboBox
      // 
      this.m_parameterDirectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_parameterDirectionComboBox.ItemHeight = 13;
      this.m_parameterDirectionComboBox.Items.AddRange(new object[] {
            "IN",
            "OUT",
            "IN-OUT"});
      this.m_parameterDirectionComboBox.Location = new System.Drawing.Point(112, 52);
      this.m_parameterDirectionComboBox.Name = "m_parameterDirectionComboBox";
      this.m_parameterDirectionComboBox.Size = new System.Drawing.Size(212, 21);
      this.m_parameterDirectionComboBox.TabIndex = 21;
      this.m_parameterDirectionComboBox.Validated += new System.EventHandler(this.OnParameterModeComboBox_Validated);
      this.m_parameterDirectionComboBox.SelectedIndexChanged += new System.EventHandler(this.OnParameterModeComboBox_SelectedIndexChanged);
      // 
      // m_parameterDataTypeLabel
      // 
      this.m_parameterDataTypeLabel.AutoSize = true;
      this.m_parameterDataTypeLabel.Location = new System.Drawing.Point(12, 78);
      this.m_parameterDataTypeLabel.Name = "m_parameterDataTypeLabel";
      this.m_parameterDataTypeLabel.Size = new System.Drawing.Size(57, 17);
      this.m_parameterDataTypeLabel.TabIndex = 22;
      this.m_parameterDataTypeLabel.Text = "Da&ta type:";
      this.m_parameterDataTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_parameterDataTypeComboBox
      // 
      this.m_parameterDataTypeComboBox.Location = new System.Drawing.Point(112, 78);
      this.m_parameterDataTypeComboBox.Name = "m_parameterDataTypeComboBox";
      this.m_parameterDataTypeComboBox.Size = new System.Drawing.Size(212, 21);
      this.m_parameterDataTypeComboBox.TabIndex = 23;
      this.m_parameterDataTypeComboBox.Validated += new System.EventHandler(this.OnParameterDataTypeComboBox_Validated);
      this.m_parameterDataTypeComboBox.TextChanged += new System.EventHandler(this.OnParameterDataTypeComboBox_TextChanged);
      this.m_parameterDataTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnParameterDataTypeComboBox_SelectedIndexChanged);
      // 
      // m_parameterDefaultValueLabel
      // 
      this.m_parameterDefaultValueLabel.AutoSize = true;
      this.m_parameterDefaultValueLabel.Location = new System.Drawing.Point(12, 103);
      this.m_parameterDefaultValueLabel.Name = "m_parameterDefaultValueLabel";
      this.m_parameterDefaultValueLabel.Size = new System.Drawing.Size(44, 17);
      this.m_parameterDefaultValueLabel.TabIndex = 24;
      this.m_parameterDefaultValueLabel.Text = "Defa&ult:";
      this.m_parameterDefaultValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_parameterDefaultValueComboBox
      // 
      this.m_parameterDefaultValueComboBox.Items.AddRange(new object[] {
            "<NULL>"});
      this.m_parameterDefaultValueComboBox.Location = new System.Drawing.Point(112, 103);
      this.m_parameterDefaultValueComboBox.Name = "m_parameterDefaultValueComboBox";
      this.m_parameterDefaultValueComboBox.Size = new System.Drawing.Size(212, 21);
      this.m_parameterDefaultValueComboBox.TabIndex = 25;
      this.m_parameterDefaultValueComboBox.Validated += new System.EventHandler(this.OnParameterDefaultValueComboBox_Validated);
      this.m_parameterDefaultValueComboBox.TextChanged += new System.EventHandler(this.OnParameterDefaultValueComboBox_TextChanged);
      this.m_parameterDefaultValueComboBox.SelectedIndexChanged += new System.EventHandler(this.OnParameterDefaultValueComboBox_SelectedIndexChanged);
      // 
      // m_parameterNoCopyCheckBox
      // 
      this.m_parameterNoCopyCheckBox.Location = new System.Drawing.Point(12, 129);
      this.m_parameterNoCopyCheckBox.Name = "m_parameterNoCopyCheckBox";
      this.m_parameterNoCopyCheckBox.Size = new System.Drawing.Size(252, 26);
      this.m_parameterNoCopyCheckBox.TabIndex = 26;
      this.m_parameterNoCopyCheckBox.Text = "N&o copy";
      this.m_parameterNoCopyCheckBox.Validated += new System.EventHandler(this.OnParameterNocopyCheckBox_Validated);
      this.m_parameterNoCopyCheckBox.CheckedChanged += new System.EventHandler(this.OnParameterNocopyCheckBox_CheckedChanged);
      // 
      // m_parameterREFCheckBox
      // 
      this.m_parameterREFCheckBox.Location = new System.Drawing.Point(12, 155);
      this.m_parameterREFCheckBox.Name = "m_parameterREFCheckBox";
      this.m_parameterREFCheckBox.Size = new System.Drawing.Size(252, 26);
      this.m_parameterREFCheckBox.TabIndex = 27;
      this.m_parameterREFCheckBox.Text = "R&EF";
      this.m_parameterREFCheckBox.Validated += new System.EventHandler(this.OnParameterREFCheckBox_Validated);
      this.m_parameterREFCheckBox.CheckedChanged += new System.EventHandler(this.OnParameterREFCheckBox_CheckedChanged);
      // 
      // m_previewSqlButton
      // 
      this.m_previewSqlButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_previewSqlButton.Location = new System.Drawing.Point(12, 353);
      this.m_previewSqlButton.Name = "m_previewSqlButton";
      this.m_previewSqlButton.Size = new System.Drawing.Size(168, 25);
      this.m_previewSqlButton.TabIndex = 15;
      this.m_previewSqlButton.Text = "&Preview SQL >>";
      this.m_previewSqlButton.Click += new System.EventHandler(this.OnPreviewSqlButton_Click);
      // 
      // m_okButton
      // 
      this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_okButton.Location = new System.Drawing.Point(372, 392);
      this.m_okButton.Name = "m_okButton";
      this.m_okButton.Size = new System.Drawing.Size(75, 25);
      this.m_okButton.TabIndex = 28;
      this.m_okButton.Text = "OK";
      // 
      // m_cancelButton
      // 
      this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_cancelButton.Location = new System.Drawing.Point(456, 392);
      this.m_cancelButton.Name = "m_cancelButton";
      this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
      this.m_cancelButton.TabIndex = 29;
      this.m_cancelButton.Text = "&Cancel";
      // 
      // m_helpButton
      // 
      this.m_helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_helpButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_helpButton.Location = new System.Drawing.Point(540, 392);
      this.m_helpButton.Name = "m_helpButton";
      this.m_helpButton.Size = new System.Drawing.Size(75, 25);
      this.m_helpButton.TabIndex = 30;
      this.m_helpButton.Text = "&Help";
      this.m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
      // 
      // OracleUIVFunctionDialog
      // 
      this.AcceptButton = this.m_okButton;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
      this.CancelButton = this.m_cancelButton;
      this.ClientSize = new System.Drawing.Size(628, 430);
      this.Controls.Add(this.m_helpButton);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_okButton);
      this.Controls.Add(this.m_previewSqlButton);
      this.Controls.Add(this.m_parameterDetailsGroupBox);
      this.Controls.Add(this.m_downButton);
      this.Controls.Add(this.m_upButton);
      this.Controls.Add(this.m_removeButton);
      this.Controls.Add(this.m_addButton);
      this.Controls.Add(this.m_parametersDataGrid);
      this.Controls.Add(this.m_parametersLabel);
      this.Controls.Add(this.m_pipelinedCheckBox);
      this.Controls.Add(this.m_returnTypeComboBox);
      this.Controls.Add(this.m_returnTypeLabel);
      this.Controls.Add(this.m_authidLabel);
      this.Controls.Add(this.m_functionNameTextBox);
      this.Controls.Add(this.m_functionNameLabel);
      this.Controls.Add(this.m_schemaNameLabel);
      this.Controls.Add(this.m_authidComboBox);
      this.Controls.Add(this.m_schemaNameComboBox);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "OracleUIVFunctionDialog";
      this.Text = "New PL/SQL Function";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.Dialog_Closing);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.m_parametersDataGrid)).EndInit();
      this.m_parameterDetailsGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// A cleared selection (index below zero) is ignored. If ParseIdentifier throws, the error is
    /// logged and OwnerSchemaName keeps its previous value. Otherwise, with PreserveCase off the
    /// parsed name is wrapped in double quotes, so a parsed SCOTT is stored as "SCOTT" with the
    /// quotes included.
    /// </summary>
    private void OnSchemaNameComboBox_SelectedIndexChanged(object pv_oSender, 
                                                              System.EventArgs pv_oEvent)
    {
      string lc_sSchemaName;

      if (((System.Windows.Forms.ComboBox)pv_oSender).SelectedIndex < 0)
        return;

      lc_sSchemaName = (string)((System.Windows.Forms.ComboBox)pv_oSender).SelectedItem;

      try
      {
        OracleUIVHelper.ParseIdentifier(lc_sSchemaName, out lc_sSchemaName);
      }
      catch(System.Exception lv_oErr)
      {
        OracleSVCDbg.WriteLine(lv_oErr);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                                             "OracleUIVFunctionDialog.OnSchemaNameTextBox_SelectIndexChanged", 
                                             "Exception when parsing schema name." + 
                                             "Invalid value " + lc_sSchemaName +
                                             " specified", 0, lv_oErr);
        return;
      }

      // Always use the specified name literally in SQL (if "PreserveCase" is set or not)  
      //
      if (m_uilMethodDialog.PreserveCase == true)
        m_uilMethodDialog.Function.OwnerSchemaName = lc_sSchemaName;
      else
        m_uilMethodDialog.Function.OwnerSchemaName = "\"" + lc_sSchemaName + "\"";
    }

    /// <summary>
    /// The text is parsed, formatted, stored as Function.Name and written back so the box shows the
    /// formatted form. On a parse failure the user is warned and the box is undone, but e.Cancel is
    /// left false, so focus can still move on and Function.Name keeps its last good value.
    /// </summary>
    private void OnFunctionNameTextBox_Validating(object pv_oSender, System.ComponentModel.CancelEventArgs e)
    {
      System.Windows.Forms.TextBox lc_oTextBox;
      string                       lc_sFunctionName = null;

      lc_oTextBox = pv_oSender as System.Windows.Forms.TextBox;
      
      try
      {
        OracleUIVHelper.ParseIdentifier(lc_oTextBox.Text, out lc_sFunctionName, true);
        lc_sFunctionName = OracleUIVHelper.FormatIdentifier(lc_sFunctionName);

        m_uilMethodDialog.Function.Name = lc_sFunctionName;
        lc_oTextBox.Text = lc_sFunctionName;
      }
      catch(System.Exception lv_oErr)
      {
        OracleSVCDbg.WriteLine(lv_oErr);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                                             "OracleUIVFunctionDialog.OnFunctionNameTextBox_Validating", 
                                             "Exception when parsing and formatting function name." + 
                                             "Invalid value " + lc_oTextBox.Text +
                                             " specified", 0, lv_oErr);

        // Report error
        //
        OracleUILGlobal.VSGPkg.ShowMessageBox(
                  Text,
                  System.String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), lc_oTextBox.Text),
                  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

        lc_oTextBox.Undo();
      }
    }

    /// <summary>
    /// Maps the two fixed list items onto the AuthID enum by exact text; a cleared selection leaves
    /// the function's setting unchanged.
    /// </summary>
    private void OnAuthidComboBox_SelectedIndexChanged(object sender, 
                                                          System.EventArgs e)
    {
      if (m_authidComboBox.SelectedIndex != -1)
      {
        if (m_authidComboBox.Text.Equals("CURRENT_USER"))
          m_uilMethodDialog.Function.AuthenticationID = Management.Omo.AuthID.CurrentUser;
        else if (m_authidComboBox.Text.Equals("DEFINER"))
          m_uilMethodDialog.Function.AuthenticationID = Management.Omo.AuthID.Definer;
      }
    }

    /// <summary>
    /// Saves the return type when an item is picked from the list; a cleared selection is skipped.
    /// </summary>
    private void OnReturnTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (m_returnTypeComboBox.SelectedIndex != -1)
        SaveParamDataType(m_uilMethodDialog.Function.ReturnValue, 
                              m_returnTypeComboBox.Text, false);
    }

    /// <summary>
    /// Raised both while typing and when a list item is chosen, so the return type is saved on
    /// every keystroke as well as on selection, and the two saves can repeat for one choice.
    /// </summary>
    private void OnReturnTypeComboBox_TextChanged(object sender, System.EventArgs e)
    {
      // Perform auto completion
      //
      m_returnTypeCompImpl.OnTextChanged(sender, e);

      SaveParamDataType(m_uilMethodDialog.Function.ReturnValue, 
                            m_returnTypeComboBox.Text, false);
    }

    /// <summary>
    /// The pipelining flag is kept on m_uilMethodDialog rather than on the Function object.
    /// </summary>
    private void OnPipelinedCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      m_uilMethodDialog.Pipelined = m_pipelinedCheckBox.Checked;
    }
    
    /// <summary>
    /// Records before adding whether the grid had no current row, because the move buttons are
    /// recomputed here only for that case, when the grid goes from empty to one row.
    /// </summary>
    private void OnAddButton_Click(object     sender, 
                                   System.EventArgs    e)
    {
      bool lc_bCurrentRowIndexMinus1 = false;
      if(m_parametersDataGrid.CurrentRowIndex == -1)
      {
        lc_bCurrentRowIndexMinus1 = true;
      }
      AddNewParameter(m_parametersDataGrid, m_parameterDetailsGroupBox, m_removeButton, m_uilMethodDialog.Function.Parameters);

      // The new row's direction is now shown in the detail box; No copy is disabled for IN,
      // matching what the direction handlers do.
      if ((m_parameterDirectionComboBox.SelectedItem as string) == "IN")
        m_parameterNoCopyCheckBox.Enabled = false;
      else
        m_parameterNoCopyCheckBox.Enabled = true;

      if(lc_bCurrentRowIndexMinus1 == true)
      {
        EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);
      }
      // Focus goes to the name box so the new parameter can be named right away.
      m_parameterNameTextBox.Focus();
    }

    /// <summary>
    /// The move buttons are recomputed unless the removed row is the last of several. Example: with
    /// 3 rows and row 2 current, 2+1 equals 3 and the second test fails, so no recompute; with 1
    /// row and row 0 current the second test holds, so the buttons are refreshed.
    /// </summary>
    private void OnRemoveButton_Click(object     sender, 
                                      System.EventArgs    e)
    {
      bool lc_bRedoCurrentRowIndexMinus1 = false;
      if(m_parametersDataGrid.CurrentRowIndex+1 != ParamDataSet.Tables["ParamTable"].Rows.Count
        || (m_parametersDataGrid.CurrentRowIndex == 0 && ParamDataSet.Tables["ParamTable"].Rows.Count == 1))
      {
        lc_bRedoCurrentRowIndexMinus1 = true;
      }
      RemoveParameter(m_parametersDataGrid, m_parameterDetailsGroupBox, m_removeButton, m_uilMethodDialog.Function.Parameters);
      if(lc_bRedoCurrentRowIndexMinus1 == true)
      {
        EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);
      }

      // An empty grid leaves Remove pointless, so focus moves to Add; otherwise it stays on Remove
      // for repeated removals.
      if(m_parametersDataGrid.CurrentRowIndex < 0)
      {
        m_addButton.Focus();
      }
      else
      {
        m_removeButton.Focus();
      }
    }

    private void OnUpButton_Click(object sender, 
                                  System.EventArgs e)
    {
      // true moves the current row up, together with its entry in the function's parameter list.
      MoveCurrentRow(m_parametersDataGrid, true, m_uilMethodDialog.Function.Parameters);
    }

    private void OnDownButton_Click(object sender, 
                                    System.EventArgs e)
    {
      MoveCurrentRow(m_parametersDataGrid, false, m_uilMethodDialog.Function.Parameters);
    }

    /// <summary>
    /// Runs only after OnParameterNameTextBox_Validating has not cancelled, so the name is
    /// committed with checking enabled.
    /// </summary>
    private void OnParameterNameTextBox_Validated(object sender, System.EventArgs e)
    {
      OnParameterChanged(true);
    }

    /// <summary>
    /// A name already used by another grid row brings up a message, undoes the edit, selects the
    /// text and cancels validation so focus stays in the box. A parse failure undoes the edit and
    /// warns, but does not cancel.
    /// </summary>
    private void OnParameterNameTextBox_Validating(object                         sender, 
                                                   System.ComponentModel.CancelEventArgs e)
    {
      System.Windows.Forms.TextBox lc_oTextBox;
      string                       lc_sParamName = null;

      lc_oTextBox = sender as System.Windows.Forms.TextBox;
      
      try
      {
        OracleUIVHelper.ParseIdentifier(lc_oTextBox.Text, out lc_sParamName, true);
        lc_sParamName = OracleUIVHelper.FormatIdentifier(lc_sParamName);

        if (!ValidateParamName(m_parametersDataGrid, lc_sParamName))
        {
          // Report error
          //
          OracleUILGlobal.VSGPkg.ShowMessageBox(
                  Text,
                  System.String.Format(OracleSVCRes.GetString(OracleRESStr.MsgParamNameExists), lc_sParamName),
                  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

          m_parameterNameTextBox.Undo();
          m_parameterNameTextBox.SelectAll();
          
          e.Cancel = true;
        }
        lc_oTextBox.Text = lc_sParamName;
      }
      catch(System.Exception lv_oErr)
      {
        OracleSVCDbg.WriteLine(lv_oErr);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                                             "OracleUIVFunctionDialog.OnParameterNameTextBox_Validating", 
                                             "Exception when parsing and formatting parameter name." + 
                                             "Invalid value " + lc_oTextBox.Text +
                                             " specified", 0, lv_oErr);

        // Report error
        //
        OracleUILGlobal.VSGPkg.ShowMessageBox(
                  Text,
                  System.String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), lc_oTextBox.Text),
                  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);

        lc_oTextBox.Undo();
      }
    }

    /// <summary>
    /// Escape (character 27) turns off validation on the name box before clicking Cancel, so a
    /// half-typed or duplicate name cannot trigger the Validating checks and block the close.
    /// </summary>
    private void OnParameterNameTextBox_KeyPress(object                         sender, 
                                                 System.Windows.Forms.KeyPressEventArgs e)
    {
      // Escape key
      if (((int)e.KeyChar) == 27)
      {
        m_parameterNameTextBox.CausesValidation = false;
        m_cancelButton.PerformClick();
      }
    }

    /// <summary>
    /// When the direction is committed, IN clears and disables No copy; other directions re-enable
    /// it.
    /// </summary>
    private void OnParameterModeComboBox_Validated(object sender, System.EventArgs e)
    {
      if ((m_parameterDirectionComboBox.SelectedItem as string) == "IN")
      {
        m_parameterNoCopyCheckBox.Checked = false;
        m_parameterNoCopyCheckBox.Enabled = false;
      }
      else
        m_parameterNoCopyCheckBox.Enabled = true;

      OnParameterChanged(true);
    }

    /// <summary>
    /// IN disables No copy and enables the default value; OUT and IN-OUT do the reverse. The save
    /// passes false because this fires while the choice may still change.
    /// </summary>
    private void OnParameterModeComboBox_SelectedIndexChanged(object                   sender, 
                                                              System.EventArgs e)
    {
      if (m_parameterDirectionComboBox.SelectedIndex != -1)
      {
        if ((m_parameterDirectionComboBox.SelectedItem as string) == "IN")
        {
          m_parameterNoCopyCheckBox.Checked = false;
          m_parameterNoCopyCheckBox.Enabled = false;
          m_parameterDefaultValueComboBox.Enabled = true;
        }
        else
        {
          m_parameterNoCopyCheckBox.Enabled = true;
          m_parameterDefaultValueComboBox.Enabled = false;
        }
        OnParameterChanged(false);
      }
    }
   
    /// <summary>
    /// Commits the data type with checking once the box loses focus.
    /// </summary>
    private void OnParameterDataTypeComboBox_Validated(object sender, 
                                                       System.EventArgs e)
    {
      OnParameterChanged(true);
    }

    /// <summary>
    /// Saves immediately for a list pick; typed text is left to the Validated handler.
    /// </summary>
    private void OnParameterDataTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (m_parameterDataTypeComboBox.SelectedIndex != -1)
        OnParameterChanged(false);
    }

    /// <summary>
    /// Typing does not save the data type; it only drives auto-completion and updates the REF
    /// checkbox from the current text.
    /// </summary>
    private void OnParameterDataTypeComboBox_TextChanged(object sender, System.EventArgs e)
    {
      // Perform auto completion
      //
      m_parameterDataTypeCompImpl.OnTextChanged(sender, e);

      // Update REF checkbox
      //
      SetRefCheckBoxStatus(m_parameterREFCheckBox,
                                m_parameterDataTypeComboBox.Text, false);
    }

    /// <summary>
    /// Commits the No copy state with checking when the checkbox loses focus.
    /// </summary>
    private void OnParameterNocopyCheckBox_Validated(object sender, System.EventArgs e)
    {
      OnParameterChanged(true);
    }

    /// <summary>
    /// Saves each toggle without checking; the Validated handler rechecks later.
    /// </summary>
    private void OnParameterNocopyCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      OnParameterChanged(false);
    }

    /// <summary>
    /// A list pick, such as &lt;NULL&gt;, is saved without checking; a cleared selection is
    /// skipped.
    /// </summary>
    private void OnParameterDefaultValueComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (m_parameterDefaultValueComboBox.SelectedIndex != -1)
        OnParameterChanged(false);
    }

    private void OnParameterDefaultValueComboBox_Validated(object sender, System.EventArgs e)
    {
      OnParameterChanged(true);
    }

    /// <summary>
    /// Each keystroke saves only the default value through the lighter helper, rather than the full
    /// parameter-detail save.
    /// </summary>
    private void OnParameterDefaultValueComboBox_TextChanged(object sender, System.EventArgs e)
    {
      OnSaveParamDefaultValue(false);
    }

    /// <summary>
    /// Saves each REF toggle without checking; committed with checking on Validated.
    /// </summary>
    private void OnParameterREFCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      OnParameterChanged(false);
    }

    private void OnParameterREFCheckBox_Validated(object sender, System.EventArgs e)
    {
      OnParameterChanged(true);
    }

    /// <summary>
    /// Clearing the form's CancelButton while the name box has focus keeps Escape from closing the
    /// form directly, so the KeyPress handler above sees the key.
    /// </summary>
    private void OnParameterNameTextBox_Enter(object                   sender, 
                                              System.EventArgs e)
    {
      this.CancelButton = null;
    }

    private void OnParameterNameTextBox_Leave(object                   sender, 
                                              System.EventArgs e)
    {
      // Restores Escape-to-cancel once focus leaves the name box.
      this.CancelButton = m_cancelButton;
    }

    private void OnPreviewSqlButton_Click(object sender, 
                                          System.EventArgs e)
    {
      // Shows the SQL built from the state collected so far.
      m_uilMethodDialog.DisplayPreviewSqlDialog();
    }
    /// <summary>
    /// On OK the function is created in the database; a false result cancels the close so the user
    /// can correct the input. Any other result closes without creating anything.
    /// </summary>
    private void Dialog_Closing(object                            sender, 
                                System.ComponentModel.CancelEventArgs e)
    {
      if( DialogResult == System.Windows.Forms.DialogResult.OK )
      {
        e.Cancel = !(m_uilMethodDialog.CreateFunctionInDB());
      }
      else
      {
        e.Cancel = false;
      }
    }

    /// <summary>
    /// A help failure is only logged; the dialog carries on.
    /// </summary>
    private void OnHelpButton_Click(object                   sender, 
                                    System.EventArgs e)
    {
      try
      {
        DisplayF1Help("Oracle.ODT.VSDevTools.Functions.Function_Designer");
      }
      catch(System.Exception lv_oErr)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVFunctionDialog.OnHelpButton_Click", 
                                             "Exception when launching help for the function dialog by clicking Help button", 0, lv_oErr);
      }
    }

    /// <summary>
    /// On failure Handled stays false so default help processing continues; on success Handled is
    /// set true.
    /// </summary>
    private void OnHelpRequested(object sender,
                                 System.Windows.Forms.HelpEventArgs e)
    {
      try
      {
        DisplayF1Help("Oracle.ODT.VSDevTools.Functions.Function_Designer");
      }
      catch(System.Exception lv_oErr)
      {
        OracleSVCDbg.WriteLine(lv_oErr);
        e.Handled = false;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVFunctionDialog.OnHelpRequested", 
                                             "Exception when launching F1 help for the function dialog", 0, lv_oErr);
        return;
      }
      e.Handled = true;
    }

    /// <summary>
    /// Fills the schema box with the user schemas and the function's current owner, creates each
    /// auto-completion helper before its combo box is populated, and sets NUMBER as the default
    /// return type.
    /// </summary>
    private void SetDefaultValues()
    {
      //
      // Initialize comboboxes
      //
      OracleUIVHelper.InitializeSchemaComboBox(m_schemaNameComboBox,
                                                m_uilMethodDialog.UserSchemaNames,
                                                true, m_uilMethodDialog.Function.OwnerSchemaName,
                                                m_uilMethodDialog.PreserveCase
                                              );
      
      // Init data type combobox
      //
      InitializeAutoCompleteImpl(ref m_parameterDataTypeCompImpl, m_parameterDataTypeComboBox);
      
      PopulateDataTypes(m_parameterDataTypeComboBox, m_parameterDataTypeCompImpl);

      // Init return type combobox
      //
      InitializeAutoCompleteImpl(ref m_returnTypeCompImpl, m_returnTypeComboBox);
      
      PopulateDataTypes(m_returnTypeComboBox, m_returnTypeCompImpl);

      // Default return type to "NUMBER"
      m_returnTypeComboBox.Text = "NUMBER";

      // Save the data type in the function.
      //
      SaveParamDataType(m_uilMethodDialog.Function.ReturnValue, 
                            "NUMBER", false);

      // Disable m_pipelinedCheckBox if connection db version is 8.0.
      if((int)m_uilMethodDialog.ConnCtx.UILConn.DBVersion <= 80)
      {
        (m_pipelinedCheckBox as System.Windows.Forms.Control).Enabled = false;
      }

      //
      // Initialize combobox indices
      //
      if (m_uilMethodDialog.Function.AuthenticationID == Management.Omo.AuthID.Definer)
      {
        // Index 1 is DEFINER and 0 is CURRENT_USER, following the designer's item order; setting
        // the index raises the handler, which writes the same value back.
        m_authidComboBox.SelectedIndex = 1;
      }
      else
      {
        m_authidComboBox.SelectedIndex = 0;
      }

      //
      // Datagrid initializations
      //
      InitDataGrid(m_parametersDataGrid);

      // Detail fields start disabled because the grid has no parameter yet.
      EnableParamFields(m_parameterDetailsGroupBox, false);

      // Binding connects the grid's current row to the detail controls.
      BindControls(m_parametersDataGrid, m_parameterDetailsGroupBox);

      // Setting Text does not raise Validating, so this name reaches Function.Name only when
      // OnFunctionNameTextBox_Validating runs on focus loss.
      m_functionNameTextBox.Text      = m_uilMethodDialog.MethodName;
    }

    /// <summary>
    /// Any change of current cell re-evaluates whether the up and down buttons apply.
    /// </summary>
    private void OnDgCurrentCellChanged(object sender, System.EventArgs e)
    {
      EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);
    }
  }
}
