/*
 * Runs the Windows Forms dialog for defining a new PL/SQL procedure: owner schema, procedure name,
 * authentication identifier and an ordered parameter list. The object passed to the constructor is
 * kept by the base class as m_uilMethodDialog, and its StoredProcedure is the model that the event
 * handlers write into. Parameter edits go through base-class helpers: change events save with
 * acceptChanges false, and Validated events save with true. The constructor must build controls,
 * rename them, load captions and then bind data, in that order. Pressing OK calls
 * CreateProcedureInDB, and the form stays open when that returns false.
 */
namespace Oracle.VsDevTools
{
  #region Using Directives

  using System;
  using System.Data;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;
  using Microsoft.VisualStudio.Shell;

  #endregion // Using Directives

  // ***********************************************************************
  // Title   : OracleUIVProcedureDialog
  // 
  // Description:
  //
  //         This class is used to display the Create Procedure Dialog
  //
  //
  // ***********************************************************************
  internal class OracleUIVProcedureDialog : OracleUIVMethodDialogBase
  {

    #region Construction
    /// <summary>
    /// This constructor does not call InitializeComponent, so every control field stays null and
    /// the form has no controls.
    /// </summary>
    internal OracleUIVProcedureDialog()
    {
    }

    /// <summary>
    /// Builds and fills the form from uilMethodDialog; connCtx is not read in this body. Each step
    /// needs the one before it: controls must exist before they are renamed and captioned, and the
    /// grid must be bound before the move buttons and tooltips can reflect its contents.
    /// </summary>
    internal OracleUIVProcedureDialog(OracleUILMethodDialog uilMethodDialog,
                                      OracleUILConnCtx connCtx)
                                      : base(uilMethodDialog)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      //
      // Set the names of the controls.  This is required to determine which
      // controls apppear on this form and should be auto-populated from
      // OPM data.
      //
      m_parameterREFCheckBox.Name = "ParamREFCheckBox";
      // These assignments replace the Name values set in InitializeComponent, so they must come
      // after that call or they would be overwritten.
      m_parameterNoCopyCheckBox.Name = "ParamNocopyCheckBox";
      m_parameterDefaultValueComboBox.Name = "ParamDefaultComboBox";
      m_parameterDataTypeComboBox.Name = "ParamDataTypeComboBox";
      m_parameterDirectionComboBox.Name = "ParamModeComboBox";
      m_parameterNameTextBox.Name = "ParamNameTextBox";

      // Initialize the window i.e. window caption, labels and buttons.
      InitializeFromResourceFile();

      //
      // Set the default values of the controls
      //
      SetDefaultValues();

      //
      // Enable or disable the up and down button depending upon the contents of the
      // parameter table
      //
      EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);

      //
      // Register the controls for Tool Tip display
      //
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);

      // Limits how many characters the user can type as a default value to
      // OracleUIVHelper.MaxInputVarSize; values set from code are not limited by MaxLength.
      m_parameterDefaultValueComboBox.MaxLength = OracleUIVHelper.MaxInputVarSize;

    } // OracleUIVProcedureDialog ()


    /// <summary>
    /// Replaces the English captions set in InitializeComponent with strings from the resource
    /// file. It reads every control field, so it must run after InitializeComponent has created
    /// them.
    /// </summary>
    private void InitializeFromResourceFile()
    {
      // Initialize the caption of the dialog box.
      this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewPlsqlProcedure);

      // Initialize all the component label captions.
      m_schemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName);
      m_storedprocNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionProcedureName);
      m_authidLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAuthenticationId);

      // The colon is added in code, so a resource string of "Parameters" is shown as
      // "Parameters:".
      m_parametersLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParameters) + ":";

      m_parameterNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamName);
      m_parameterDetailsGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParameterDetails);
      m_parameterDataTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamDataType);
      m_parameterDirectionLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamDirection);
      m_parameterDefaultValueLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamDefaultValue);
      m_parameterNoCopyCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamNoCopy);
      // We are not translating REF
      m_parameterREFCheckBox.Text = "R&EF";

      // Initialize the component button captions.
      m_addButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionAdd);
      m_removeButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionRemove);
      m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
      // Builds the button caption from the resource string plus a fixed suffix, e.g. "Preview SQL"
      // becomes "Preview SQL >>".
      m_previewSqlButton.Text = string.Format("{0} >>", OracleSVCRes.GetString(OracleRESStr.ButtonCaptionPreviewSql));

      // Initialize the icons and bitmaps
      this.Icon = OracleSVCRes.GetIcon(OracleRESBmp.NewPlsqlProcedureDialog);
      m_upButton.Image = OracleSVCRes.GetBitmap(OracleRESBmp.UpArrow);
      m_downButton.Image = OracleSVCRes.GetBitmap(OracleRESBmp.DownArrow);

    } // InitializeFromResourceFile ()


    #endregion


    #region Dispose Window

    /// <summary>
    /// The designer container is released only on an explicit Dispose(true). When disposing is
    /// false, the call just goes on to the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);

    } // Dispose ()


    #endregion


    #region Set Parameter Fields

    /// <summary>
    /// When any of the parameter fields is changed, this function is called. 
    /// The modified data is saved in Parameters collection.
    /// </summary>
    /// <param name="acceptChanges"></param>
    private void OnParameterChanged(bool acceptChanges)
    {
      // Hands the grid, the details group box and the procedure's Parameters collection to the
      // base-class SaveParamDetails. In this class, change events pass acceptChanges false and
      // Validated events pass true.
      SaveParamDetails(m_parametersDataGrid,
                       m_parameterDetailsGroupBox,
                       m_uilMethodDialog.StoredProcedure.Parameters, acceptChanges);

    } // OnParameterChanged ()

    /// <summary>
    /// When the value of Text property in the m_parameterDefaultValueComboBox, this function is called. 
    /// The modified default value is saved.
    /// </summary>
    /// <param name="acceptChanges"></param>
    private void OnSaveParamDefaultValue(bool acceptChanges)
    {
      // Uses SaveParamDefaultValue instead of SaveParamDetails. Its only caller is the
      // default-value TextChanged handler, which passes true, so each text change is saved with
      // acceptChanges true.
      SaveParamDefaultValue(m_parametersDataGrid,
                       m_parameterDetailsGroupBox,
                       m_uilMethodDialog.StoredProcedure.Parameters, acceptChanges);

    } // OnSaveParamDefaultValue ()


    #endregion


    #region Window Controls

    /// <summary>
    /// Creates every control, sets its layout and tab order, and wires each event handler below.
    /// The captions and six of the Name values set here are replaced later in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_schemaNameLabel = new System.Windows.Forms.Label();
      this.m_schemaNameComboBox = new System.Windows.Forms.ComboBox();
      this.m_storedprocNameLabel = new System.Windows.Forms.Label();
      this.m_storedprocNameTextBox = new System.Windows.Forms.TextBox();
      this.m_authidLabel = new System.Windows.Forms.Label();
      this.m_authidComboBox = new System.Windows.Forms.ComboBox();
      this.m_parametersLabel = new System.Windows.Forms.Label();
      this.m_parametersDataGrid = new System.Windows.Forms.DataGrid();
      this.m_upButton = new System.Windows.Forms.Button();
      this.m_downButton = new System.Windows.Forms.Button();
      this.m_parameterNameLabel = new System.Windows.Forms.Label();
      this.m_parameterNameTextBox = new System.Windows.Forms.TextBox();
      this.m_parameterDirectionLabel = new System.Windows.Forms.Label();
      this.m_parameterDirectionComboBox = new System.Windows.Forms.ComboBox();
      this.m_helpButton = new System.Windows.Forms.Button();
      this.m_cancelButton = new System.Windows.Forms.Button();
      this.m_okButton = new System.Windows.Forms.Button();
      this.m_parameterDetailsGroupBox = new System.Windows.Forms.GroupBox();
      this.m_parameterDataTypeLabel = new System.Windows.Forms.Label();
      this.m_parameterDataTypeComboBox = new System.Windows.Forms.ComboBox();
      this.m_parameterDefaultValueLabel = new System.Windows.Forms.Label();
      this.m_parameterDefaultValueComboBox = new System.Windows.Forms.ComboBox();
      this.m_parameterNoCopyCheckBox = new System.Windows.Forms.CheckBox();
      this.m_parameterREFCheckBox = new System.Windows.Forms.CheckBox();
      this.m_addButton = new System.Windows.Forms.Button();
      this.m_removeButton = new System.Windows.Forms.Button();
      this.m_previewSqlButton = new System.Windows.Forms.Button();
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
      this.m_schemaNameComboBox.Location = new System.Drawing.Point(209, 13);
      this.m_schemaNameComboBox.Name = "m_schemaNameComboBox";
      this.m_schemaNameComboBox.Size = new System.Drawing.Size(192, 21);
      this.m_schemaNameComboBox.Sorted = true;
      this.m_schemaNameComboBox.TabIndex = 2;
      this.m_schemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSchemaNameComboBox_SelectedIndexChanged);
      // 
      // m_storedprocNameLabel
      // 
      this.m_storedprocNameLabel.AutoSize = true;
      this.m_storedprocNameLabel.Location = new System.Drawing.Point(12, 39);
      this.m_storedprocNameLabel.Name = "m_storedprocNameLabel";
      this.m_storedprocNameLabel.Size = new System.Drawing.Size(90, 17);
      this.m_storedprocNameLabel.TabIndex = 3;
      this.m_storedprocNameLabel.Text = "Procedure &name:";
      this.m_storedprocNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_storedprocNameTextBox
      // 
      this.m_storedprocNameTextBox.Location = new System.Drawing.Point(209, 39);
      this.m_storedprocNameTextBox.Name = "m_storedprocNameTextBox";
      this.m_storedprocNameTextBox.Size = new System.Drawing.Size(192, 21);
      this.m_storedprocNameTextBox.TabIndex = 4;
      this.m_storedprocNameTextBox.Text = "";
      this.m_storedprocNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnProcedureNameTextBox_Validating);
      // 
      // m_authidLabel
      // 
      this.m_authidLabel.AutoSize = true;
      this.m_authidLabel.Location = new System.Drawing.Point(12, 65);
      this.m_authidLabel.Name = "m_authidLabel";
      this.m_authidLabel.Size = new System.Drawing.Size(127, 17);
      this.m_authidLabel.TabIndex = 5;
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
      this.m_authidComboBox.Location = new System.Drawing.Point(209, 65);
      this.m_authidComboBox.Name = "m_authidComboBox";
      this.m_authidComboBox.Size = new System.Drawing.Size(192, 21);
      this.m_authidComboBox.TabIndex = 6;
      this.m_authidComboBox.SelectedIndexChanged += new System.EventHandler(this.OnAuthIDComboBox_SelectedIndexChanged);
      // 
      // m_parametersLabel
      // 
      this.m_parametersLabel.Location = new System.Drawing.Point(12, 90);
      this.m_parametersLabel.Name = "m_parametersLabel";
      this.m_parametersLabel.Size = new System.Drawing.Size(156, 25);
      this.m_parametersLabel.TabIndex = 7;
      this.m_parametersLabel.Text = "Parameters:";
      this.m_parametersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_parametersDataGrid
      // 
      this.m_parametersDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
      this.m_parametersDataGrid.CaptionVisible = false;
      this.m_parametersDataGrid.DataMember = "";
      this.m_parametersDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
      this.m_parametersDataGrid.Location = new System.Drawing.Point(12, 116);
      this.m_parametersDataGrid.Name = "m_parametersDataGrid";
      this.m_parametersDataGrid.Size = new System.Drawing.Size(216, 142);
      this.m_parametersDataGrid.TabIndex = 8;
      this.m_parametersDataGrid.CurrentCellChanged += new System.EventHandler(this.OnDgCurrentCellChanged);
      // 
      // m_upButton
      // 
      this.m_upButton.Location = new System.Drawing.Point(240, 155);
      this.m_upButton.Name = "m_upButton";
      this.m_upButton.Size = new System.Drawing.Size(24, 25);
      this.m_upButton.TabIndex = 11;
      this.m_upButton.Click += new System.EventHandler(this.OnUpButton_Click);
      // 
      // m_downButton
      // 
      this.m_downButton.Location = new System.Drawing.Point(240, 194);
      this.m_downButton.Name = "m_downButton";
      this.m_downButton.Size = new System.Drawing.Size(24, 25);
      this.m_downButton.TabIndex = 12;
      this.m_downButton.Click += new System.EventHandler(this.OnDownButton_Click);
      // 
      // m_parameterNameLabel
      // 
      this.m_parameterNameLabel.AutoSize = true;
      this.m_parameterNameLabel.Location = new System.Drawing.Point(12, 26);
      this.m_parameterNameLabel.Name = "m_parameterNameLabel";
      this.m_parameterNameLabel.Size = new System.Drawing.Size(37, 17);
      this.m_parameterNameLabel.TabIndex = 15;
      this.m_parameterNameLabel.Text = "Na&me:";
      this.m_parameterNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_parameterNameTextBox
      // 
      this.m_parameterNameTextBox.Location = new System.Drawing.Point(116, 26);
      this.m_parameterNameTextBox.Name = "m_parameterNameTextBox";
      this.m_parameterNameTextBox.Size = new System.Drawing.Size(196, 21);
      this.m_parameterNameTextBox.TabIndex = 16;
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
      this.m_parameterDirectionLabel.TabIndex = 17;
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
      this.m_parameterDirectionComboBox.Location = new System.Drawing.Point(116, 52);
      this.m_parameterDirectionComboBox.Name = "m_parameterDirectionComboBox";
      this.m_parameterDirectionComboBox.Size = new System.Drawing.Size(196, 21);
      this.m_parameterDirectionComboBox.TabIndex = 18;
      this.m_parameterDirectionComboBox.Validated += new System.EventHandler(this.OnParameterModeComboBox_Validated);
      this.m_parameterDirectionComboBox.SelectedIndexChanged += new System.EventHandler(this.OnParameterModeComboBox_SelectedIndexChanged);
      // 
      // m_helpButton
      // 
      this.m_helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_helpButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_helpButton.Location = new System.Drawing.Point(540, 348);
      this.m_helpButton.Name = "m_helpButton";
      this.m_helpButton.Size = new System.Drawing.Size(75, 25);
      this.m_helpButton.TabIndex = 27;
      this.m_helpButton.Text = "&Help";
      this.m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
      // 
      // m_cancelButton
      // 
      this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_cancelButton.Location = new System.Drawing.Point(456, 348);
      this.m_cancelButton.Name = "m_cancelButton";
      this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
      this.m_cancelButton.TabIndex = 26;
      this.m_cancelButton.Text = "Cancel";
      // 
      // m_okButton
      // 
      this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_okButton.Location = new System.Drawing.Point(372, 348);
      this.m_okButton.Name = "m_okButton";
      this.m_okButton.Size = new System.Drawing.Size(75, 25);
      this.m_okButton.TabIndex = 25;
      this.m_okButton.Text = "OK";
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
      this.m_parameterDetailsGroupBox.Location = new System.Drawing.Point(288, 103);
      this.m_parameterDetailsGroupBox.Name = "m_parameterDetailsGroupBox";
      this.m_parameterDetailsGroupBox.Size = new System.Drawing.Size(324, 194);
      this.m_parameterDetailsGroupBox.TabIndex = 14;
      this.m_parameterDetailsGroupBox.TabStop = false;
      this.m_parameterDetailsGroupBox.Text = "Parameter details";
      // 
      // m_parameterDataTypeLabel
      // 
      this.m_parameterDataTypeLabel.AutoSize = true;
      this.m_parameterDataTypeLabel.Location = new System.Drawing.Point(12, 78);
      this.m_parameterDataTypeLabel.Name = "m_parameterDataTypeLabel";
      this.m_parameterDataTypeLabel.Size = new System.Drawing.Size(33, 17);
      this.m_parameterDataTypeLabel.TabIndex = 19;
      this.m_parameterDataTypeLabel.Text = "&Type:";
      this.m_parameterDataTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_parameterDataTypeComboBox
      // 
      this.m_parameterDataTypeComboBox.Location = new System.Drawing.Point(116, 78);
      this.m_parameterDataTypeComboBox.Name = "m_parameterDataTypeComboBox";
      this.m_parameterDataTypeComboBox.Size = new System.Drawing.Size(196, 21);
      this.m_parameterDataTypeComboBox.TabIndex = 20;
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
      this.m_parameterDefaultValueLabel.TabIndex = 21;
      this.m_parameterDefaultValueLabel.Text = "Defa&ult:";
      this.m_parameterDefaultValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_parameterDefaultValueComboBox
      // 
      this.m_parameterDefaultValueComboBox.Items.AddRange(new object[] {
                                                                         "<NULL>"});
      this.m_parameterDefaultValueComboBox.Location = new System.Drawing.Point(116, 103);
      this.m_parameterDefaultValueComboBox.Name = "m_parameterDefaultValueComboBox";
      this.m_parameterDefaultValueComboBox.Size = new System.Drawing.Size(196, 21);
      this.m_parameterDefaultValueComboBox.TabIndex = 22;
      this.m_parameterDefaultValueComboBox.Validated += new System.EventHandler(this.OnParameterDefaultValueComboBox_Validated);
      this.m_parameterDefaultValueComboBox.TextChanged += new System.EventHandler(this.OnParameterDefaultValueComboBox_TextChanged);
      this.m_parameterDefaultValueComboBox.SelectedIndexChanged += new System.EventHandler(this.OnParameterDefaultValueComboBox_SelectedIndexChanged);
      // 
      // m_parameterNoCopyCheckBox
      // 
      this.m_parameterNoCopyCheckBox.Location = new System.Drawing.Point(12, 129);
      this.m_parameterNoCopyCheckBox.Name = "m_parameterNoCopyCheckBox";
      this.m_parameterNoCopyCheckBox.Size = new System.Drawing.Size(96, 26);
      this.m_parameterNoCopyCheckBox.TabIndex = 23;
      this.m_parameterNoCopyCheckBox.Text = "N&o copy";
      this.m_parameterNoCopyCheckBox.Validated += new System.EventHandler(this.OnParameterNoCopyCheckBox_Validated);
      this.m_parameterNoCopyCheckBox.CheckedChanged += new System.EventHandler(this.OnParameterNoCopyCheckBox_CheckedChanged);
      // 
      // m_parameterREFCheckBox
      // 
      this.m_parameterREFCheckBox.Location = new System.Drawing.Point(12, 155);
      this.m_parameterREFCheckBox.Name = "m_parameterREFCheckBox";
      this.m_parameterREFCheckBox.Size = new System.Drawing.Size(92, 26);
      this.m_parameterREFCheckBox.TabIndex = 24;
      this.m_parameterREFCheckBox.Text = "R&EF";
      this.m_parameterREFCheckBox.Validated += new System.EventHandler(this.OnParameterREFCheckBox_Validated);
      this.m_parameterREFCheckBox.CheckedChanged += new System.EventHandler(this.OnParameterREFCheckBox_CheckedChanged);
      // 
      // m_addButton
      // 
      this.m_addButton.Location = new System.Drawing.Point(72, 270);
      this.m_addButton.Name = "m_addButton";
      this.m_addButton.Size = new System.Drawing.Size(75, 25);
      this.m_addButton.TabIndex = 9;
      this.m_addButton.Text = "&Add";
      this.m_addButton.Click += new System.EventHandler(this.OnAddButton_Click);
      // 
      // m_removeButton
      // 
      this.m_removeButton.Enabled = false;
      this.m_removeButton.Location = new System.Drawing.Point(156, 270);
      this.m_removeButton.Name = "m_removeButton";
      this.m_removeButton.Size = new System.Drawing.Size(75, 25);
      this.m_removeButton.TabIndex = 10;
      this.m_removeButton.Text = "&Remove";
      this.m_removeButton.Click += new System.EventHandler(this.OnRemoveButton_Click);
      // 
      // m_previewSqlButton
      // 
      this.m_previewSqlButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_previewSqlButton.Location = new System.Drawing.Point(12, 309);
      this.m_previewSqlButton.Name = "m_previewSqlButton";
      this.m_previewSqlButton.Size = new System.Drawing.Size(168, 25);
      this.m_previewSqlButton.TabIndex = 13;
      this.m_previewSqlButton.Text = "Preview &SQL >>";
      this.m_previewSqlButton.Click += new System.EventHandler(this.OnPreviewSqlButton_Click);
      // 
      // OracleUIVProcedureDialog
      // 
      this.AcceptButton = this.m_okButton;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
      this.CancelButton = this.m_cancelButton;
      this.ClientSize = new System.Drawing.Size(628, 386);
      this.Controls.Add(this.m_previewSqlButton);
      this.Controls.Add(this.m_helpButton);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_okButton);
      this.Controls.Add(this.m_removeButton);
      this.Controls.Add(this.m_addButton);
      this.Controls.Add(this.m_downButton);
      this.Controls.Add(this.m_upButton);
      this.Controls.Add(this.m_parameterDetailsGroupBox);
      this.Controls.Add(this.m_parametersDataGrid);
      this.Controls.Add(this.m_parametersLabel);
      this.Controls.Add(this.m_authidComboBox);
      this.Controls.Add(this.m_authidLabel);
      this.Controls.Add(this.m_storedprocNameTextBox);
      this.Controls.Add(this.m_storedprocNameLabel);
      this.Controls.Add(this.m_schemaNameLabel);
      this.Controls.Add(this.m_schemaNameComboBox);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "OracleUIVProcedureDialog";
      this.Text = "New Plsql Procedure";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.Dialog_Closing);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      ((System.ComponentModel.ISupportInitialize)(this.m_parametersDataGrid)).EndInit();
      this.m_parameterDetailsGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    } // InitializeComponent ()


    #endregion


    #region Controls Events Handler

    /// <summary>
    /// Stores the selected schema as the procedure's owner. A negative index means nothing is
    /// selected, and returning early keeps the SelectedItem cast from seeing null.
    /// </summary>
    private void OnSchemaNameComboBox_SelectedIndexChanged(object o, EventArgs e)
    {
      if (((ComboBox)o).SelectedIndex < 0)
        return;

      // The cast means every item in the schema combo box must be a string.
      string schemaName = (string)((ComboBox)o).SelectedItem;

      try
      {
        // On success, schemaName is overwritten with the parsed form. If parsing throws,
        // schemaName still holds the raw selected text, which is what the log entry shows, and the
        // owner is left unchanged.
        OracleUIVHelper.ParseIdentifier(schemaName, out schemaName);
      }
      catch (Exception ex)
      {
                  OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUIVProcedureDialog.OnSchemaNameComboBox_SelectedIndexChanged",
                                             string.Format("Exception when parsing schema name."
                                                           + "Invalid value {0} specified",
                                                           schemaName), 0, ex);
        // The valid schema names are alwyas added from the DB and do not need any modifications
        // At the most to be qualed if preserve case nor not.
        // Hence not showing any message box.
        return;
      }

      // With PreserveCase true the parsed name is stored as it is. Otherwise it is wrapped in
      // double quotes, e.g. APP is stored as "APP".
      if (true == m_uilMethodDialog.PreserveCase)
        m_uilMethodDialog.StoredProcedure.OwnerSchemaName = schemaName;
      else
        m_uilMethodDialog.StoredProcedure.OwnerSchemaName = "\"" + schemaName + "\"";

    } // OnSchemaNameComboBox_SelectedIndexChanged ()


    /// <summary>
    /// Runs when focus leaves the procedure name box. The text is parsed (third argument true),
    /// then formatted, then stored on the model and written back to the box, so the user sees the
    /// normalized name.
    /// </summary>
    private void OnProcedureNameTextBox_Validating(object sender, CancelEventArgs e)
    {
      TextBox txtBx = sender as TextBox;

      try
      {
        string procedureName = null;
        OracleUIVHelper.ParseIdentifier(txtBx.Text, out procedureName, true);
        procedureName = OracleUIVHelper.FormatIdentifier(procedureName);
        // This line is reached only when both ParseIdentifier and FormatIdentifier succeed. If
        // either throws, StoredProcedure.Name keeps its previous value.
        m_uilMethodDialog.StoredProcedure.Name = procedureName;
        txtBx.Text = procedureName;
      }
      catch (Exception ex)
      {
                OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                              "OracleUIVProcedureDialog.OnProcedureNameTextBox_Validating",
                              string.Format("Exception when parsing and formatting procedure name."
                                            + "Invalid value {0} specified", txtBx.Text),  0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), txtBx.Text),
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        // Undo reverts the box's last edit. e.Cancel is not set on this path, so focus still moves
        // on with the reverted text.
        txtBx.Undo();
      }

    } // OnProcedureNameTextBox_Validating ()


    /// <summary>
    /// Maps the two fixed items to AuthID values by comparing their text. The strings must match
    /// the items added in InitializeComponent exactly; any other text leaves AuthenticationID
    /// unchanged.
    /// </summary>
    private void OnAuthIDComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (-1 != m_authidComboBox.SelectedIndex)
      {
        if (m_authidComboBox.Text.Equals("CURRENT_USER"))
          m_uilMethodDialog.StoredProcedure.AuthenticationID = Oracle.Management.Omo.AuthID.CurrentUser;
        else
        if (m_authidComboBox.Text.Equals("DEFINER"))
          m_uilMethodDialog.StoredProcedure.AuthenticationID = Oracle.Management.Omo.AuthID.Definer;
      }
    } // OnAuthIDComboBox_SelectedIndexChanged ()


    /// <summary>
    /// WinForms raises Validated only when Validating did not cancel. A name rejected as a
    /// duplicate therefore never reaches this commit.
    /// </summary>
    private void OnParameterNameTextBox_Validated(object sender, EventArgs e)
    {
      OnParameterChanged(true);

    } // OnParameterNameTextBox_Validated ()


    /// <summary>
    /// Validate this parameter name, if already in use display error message
    /// </summary>                                             
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnParameterNameTextBox_Validating(object sender, CancelEventArgs e)
    {
      TextBox txtBx = sender as TextBox;
      string paramName = null;

      try
      {
        // The name is normalized before the duplicate check, so it is compared in the same form it
        // would be stored in.
        OracleUIVHelper.ParseIdentifier(txtBx.Text, out paramName, true);
        paramName = OracleUIVHelper.FormatIdentifier(paramName);
        string finalParamName = paramName;
        // ValidateParamName's false result is reported with the name-exists message. Undo restores
        // the earlier text, SelectAll highlights it, and e.Cancel keeps focus in the box until the
        // name is changed.
        if (false == ValidateParamName(m_parametersDataGrid, finalParamName))
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgParamNameExists), finalParamName),
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          m_parameterNameTextBox.Undo();
          m_parameterNameTextBox.SelectAll();
          e.Cancel = true;
        }
        txtBx.Text = paramName;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUIVProcedureDialog.OnParameterNameTextBox_Validating",
                                             string.Format("Exception when parsing and formatting parameter name."
                                             + "Invalid value {0} specified", txtBx.Text), 0, ex);
        OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), txtBx.Text),
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        // Unlike the duplicate path, a parse failure does not cancel validation, so focus can
        // leave with the reverted text.
        txtBx.Undo();
      }

    } // OnParameterNameTextBox_Validating ()


    /// <summary>
    /// To allow cancelling the text edit via <ESC>
    /// Press Esc to cancels changes in m_parameterNameTextBox and closes form.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnParameterNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
    {
      // 27 is the ASCII Escape code. OnParameterNameTextBox_Enter clears the form's CancelButton
      // while this box has focus, so Escape cannot close the form through it; this handler clicks
      // Cancel directly instead.
      if ((char)27 == e.KeyChar)
      {
        m_parameterNameTextBox.CausesValidation = false;

        // In ESC Button Handler we set m_parameterNameTextBox.Text = paramData.ParamName;
        // If the Parameter Data Cached value is deleted, then the current index is changed to -1.
        // and the paramData var would be null.
        // Hence set CausesValidation = false and as in KeyPress event Cancel button click is handled.
        m_cancelButton.PerformClick();
      }

    } // OnParameterNameTextBox_KeyPress ()


    /// <summary>
    /// IN forces No copy to be unchecked and disabled, while OUT and IN-OUT enable it. The state is
    /// then saved with acceptChanges true. Unlike the selection handler, this one leaves the
    /// default-value box's enabled state alone.
    /// </summary>
    private void OnParameterModeComboBox_Validated(object sender, EventArgs e)
    {
      if (m_parameterDirectionComboBox.SelectedItem as string == "IN")
      {
        m_parameterNoCopyCheckBox.Checked = false;
        m_parameterNoCopyCheckBox.Enabled = false;
      }
      else
      {
        m_parameterNoCopyCheckBox.Enabled = true;
      }
      OnParameterChanged(true);

    } // OnParameterModeComboBox_Validated ()


    /// <summary>
    /// Keeps the detail fields in line with the chosen direction. For example, switching from OUT
    /// to IN unchecks and disables No copy and enables Default, while OUT or IN-OUT does the
    /// reverse for Default. Unchecking No copy here also raises its CheckedChanged, which saves
    /// once more.
    /// </summary>
    private void OnParameterModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (-1 != m_parameterDirectionComboBox.SelectedIndex)
      {
        if (m_parameterDirectionComboBox.SelectedItem as string == "IN")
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
        // Do not accept changes because OnParameterRowChanged() will query
        // whether the row is empty, causing spurious errors.
        // This also helps the tooltip to be displayed properly.
        OnParameterChanged(false);
      }
    } // OnParameterModeComboBox_SelectedIndexChanged ()


    /// <summary>
    /// Commits the data type with acceptChanges true once the combo box has passed validation.
    /// </summary>
    private void OnParameterDataTypeComboBox_Validated(object sender, EventArgs e)
    {
      OnParameterChanged(true);

    } // OnParameterDataTypeComboBox_Validated ()


    private void OnParameterDataTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (-1 != m_parameterDataTypeComboBox.SelectedIndex)
      {
        // Do not accept changes because OnParameterRowChanged() will query
        // whether the row is empty, causing spurious errors.
        // This also helps the tooltip to be displayed properly.
        OnParameterChanged(false);
      }

    } // OnParameterDataTypeComboBox_SelectedIndexChanged ()


    /// <summary>
    /// Order matters here: SetRefCheckBoxStatus reads the combo box's Text only after the
    /// auto-complete helper has handled the change. This runs on every text change, not only on
    /// selection.
    /// </summary>
    private void OnParameterDataTypeComboBox_TextChanged(object sender, EventArgs e)
    {
      m_parameterDataTypeCompImpl.OnTextChanged(sender, e);

      // For every data type checked in the combo box,
      // check if it is a <type>%REF data type
      this.SetRefCheckBoxStatus(m_parameterREFCheckBox, m_parameterDataTypeComboBox.Text, false);

    } // OnParameterDataTypeComboBox_TextChanged ()


    /// <summary>
    /// Commits the No copy state with acceptChanges true after validation.
    /// </summary>
    private void OnParameterNoCopyCheckBox_Validated(object sender, EventArgs e)
    {
      OnParameterChanged(true);

    } // OnParameterNoCopyCheckBox_Validated ()


    /// <summary>
    /// Also raised when the direction handlers uncheck the box from code, so those changes are
    /// saved too, with acceptChanges false.
    /// </summary>
    private void OnParameterNoCopyCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      OnParameterChanged(false);

    } // OnParameterNoCopyCheckBox_CheckedChanged ()


    private void OnParameterDefaultValueComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (-1 != m_parameterDefaultValueComboBox.SelectedIndex)
      {
        // Do not accept changes because OnParameterRowChanged() will query
        // whether the row is empty, causing spurious errors.
        // This also helps the tooltip to be displayed properly.
        OnParameterChanged(false);
      }

    } // OnParameterDefaultValueComboBox_SelectedIndexChanged ()


    /// <summary>
    /// Commits the default value with acceptChanges true after validation.
    /// </summary>
    private void OnParameterDefaultValueComboBox_Validated(object sender, EventArgs e)
    {
      OnParameterChanged(true);

    } // OnParameterDefaultValueComboBox_Validated ()


    /// <summary>
    /// Runs for typed text and also when the "&lt;NULL&gt;" item is picked, because picking an item
    /// changes Text.
    /// </summary>
    private void OnParameterDefaultValueComboBox_TextChanged(object sender, EventArgs e)
    {
      OnSaveParamDefaultValue(true);

    } // OnParameterDefaultValueComboBox_TextChanged ()


    /// <summary>
    /// Saves the REF state with acceptChanges false, including when SetRefCheckBoxStatus changes it
    /// from code.
    /// </summary>
    private void OnParameterREFCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      OnParameterChanged(false);

    } // OnParameterREFCheckBox_CheckedChanged ()


    /// <summary>
    /// Commits the REF state with acceptChanges true after validation.
    /// </summary>
    private void OnParameterREFCheckBox_Validated(object sender, EventArgs e)
    {
      OnParameterChanged(true);

    } // OnParameterREFCheckBox_Validated ()


    /// <summary>
    /// This causes a problem with handling the other button controls.
    /// Specifically, this causes the Add button not to be pressable.
    /// Hence we enable OnParameterNameTextBox_Enter and OnParameterNameTextBox_Leave
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnParameterNameTextBox_Enter(object sender, EventArgs e)
    {
      // Disable cancel button accept when parameter name box has focus, 
      // We need to allow free use of ESC key here
      this.CancelButton = null;

    } // OnParameterNameTextBox_Enter ()


    /// <summary>
    /// Main processing for restoring the Cancel button back to normal state
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnParameterNameTextBox_Leave(object sender, EventArgs e)
    {
      // restore the cancel button back to normal state
      this.CancelButton = m_cancelButton;

    } // OnParameterNameTextBox_Leave ()


    /// <summary>
    /// Adds a row, makes No copy match the current direction, and moves focus to the name box. For
    /// example, with an empty grid CurrentRowIndex is -1 and the new row becomes 0 without a
    /// CurrentCellChanged event, so the move buttons are refreshed here instead.
    /// </summary>
    private void OnAddButton_Click(object sender, EventArgs e)
    {
      bool bIsEmptyGrid = false;

      // As rowdata's are added/removed, DataGrid fires a currentcellchanged event.
      // We are enabling Up/Down buttons only for add/remove, so handle it there and not in
      // event processing.
      // If the grid is empty, then the current row index is -1 and add causes
      // the rowindex to become 0 and not get any change event.
      // Hence we need to track add separately as a special case.
      if (m_parametersDataGrid.CurrentRowIndex == -1)
        bIsEmptyGrid = true;

      AddNewParameter(m_parametersDataGrid, m_parameterDetailsGroupBox,
          m_removeButton, m_uilMethodDialog.StoredProcedure.Parameters);

      // Disable m_parameterNoCopyCheckBox if the m_parameterDirectionComboBox is IN type.
      if (m_parameterDirectionComboBox.SelectedItem as string == "IN")
      {
        // The direction is read after AddNewParameter returns, so the check uses whatever the
        // combo box shows for the new row.
        m_parameterNoCopyCheckBox.Enabled = false;
      }
      else
      {
        m_parameterNoCopyCheckBox.Enabled = true;
      }

      if (bIsEmptyGrid)
      {
        EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);
      }

      // Focusing the name box lets the new row's name be typed at once. Because
      // OnParameterNameTextBox_Enter then clears CancelButton, Escape is handled by the KeyPress
      // handler.
      m_parameterNameTextBox.Focus();

    } // OnAddButton_Click ()


    /// <summary>
    /// Decides before removing whether to refresh the move buttons, because CurrentRowIndex changes
    /// after removal. Then removes the row and moves focus to a button that can still be used.
    /// </summary>
    private void OnRemoveButton_Click(object sender, EventArgs e)
    {
      bool bIsCurRowAtEnd = false;

      // As rowdata's are added/removed, DataGrid fires a currentcellchanged event.
      // We are enabling Up/Down buttons only for add/remove, so handle it there and not in
      // event processing
      // If this is a last row, removing makes the current row to be invalid value.
      // hence incase of remove, handle it separately.
      if (((m_parametersDataGrid.CurrentRowIndex + 1) != ParamDataSet.Tables["ParamTable"].Rows.Count)
        // Check for grid with single name that is being removed.
          || ((m_parametersDataGrid.CurrentRowIndex == 0) && (ParamDataSet.Tables["ParamTable"].Rows.Count == 1)))
        bIsCurRowAtEnd = true;

      RemoveParameter(m_parametersDataGrid, m_parameterDetailsGroupBox,
          m_removeButton, m_uilMethodDialog.StoredProcedure.Parameters);

      if (bIsCurRowAtEnd)
      {
        EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);
      }

      // The current row index is -1, if the grid is empty, hence setting
      // focus to add button it may be ready for use, rather than Remove button
      // which will not be active.
      if (m_parametersDataGrid.CurrentRowIndex < 0)
      {
        m_addButton.Focus();
      }
      else
      {
        m_removeButton.Focus();
      }

    } // OnRemoveButton_Click ()



    /// <summary>
    /// Moves the current row up, passing both the grid and the procedure's Parameters collection to
    /// the base-class MoveCurrentRow.
    /// </summary>
    private void OnUpButton_Click(object sender, EventArgs e)
    {
      MoveCurrentRow(m_parametersDataGrid, true, m_uilMethodDialog.StoredProcedure.Parameters);

    } // OnUpButton_Click ()


    /// <summary>
    /// Same as the up button, with false selecting the downward direction.
    /// </summary>
    private void OnDownButton_Click(object sender, EventArgs e)
    {
      MoveCurrentRow(m_parametersDataGrid, false, m_uilMethodDialog.StoredProcedure.Parameters);

    } // OnDownButton_Click ()


    /// <summary>
    /// Leaves the SQL preview to the method dialog object; nothing from the preview is read back
    /// here.
    /// </summary>
    private void OnPreviewSqlButton_Click(object sender, EventArgs e)
    {
      m_uilMethodDialog.DisplayPreviewSqlDialog();

    } // OnPreviewSqlButton_Click ()


    /// <summary>
    /// A failure to show help is only written to the activity log. The user sees no message, and
    /// there is no debug output, unlike in OnHelpRequested.
    /// </summary>
    private void OnHelpButton_Click(object sender, EventArgs e)
    {
      try
      {
        DisplayF1Help("Oracle.ODT.VSDevTools.Stored_Procedures.Stored_Procedure_Designer");
      }
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUIVProcedureDialog.OnHelpButton_Click",
                                             "Exception when launching help for the procedure dialog by clicking the help button",
                                             0, ex);
      }

    } // OnHelpButton_Click ()


    /// <summary>
    /// To be able to launch help page based on the focus
    /// </summary>
    private void OnHelpRequested(object sender, HelpEventArgs e)
    {
      try
      {
        DisplayF1Help("Oracle.ODT.VSDevTools.Stored_Procedures.Stored_Procedure_Designer");
      }
      catch (Exception ex)
      {
                OracleSVCDbg.WriteLine(ex);
        // Leaving Handled false when help fails lets WinForms pass the request on to the parent
        // control. Handled is set to true only on success.
        e.Handled = false;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUIVProcedureDialog.OnHelpButtonRequested",
                                             "Exception when launching F1 help for the procedure dialog", 0, ex);
        return;
      }
      e.Handled = true;

    } // OnHelpRequested ()


    /// <summary>
    /// This event will be fired from ESC, Cancel and OK button.
    /// The dialog result value is used to determine whether the activity was triggered
    /// from an ESC, OK or Cancel key.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Dialog_Closing(object sender, CancelEventArgs e)
    {
      // Both OK and Cancel set DialogResult through their DialogResult property. On OK, a false
      // result from CreateProcedureInDB cancels the close, so the user keeps every edit and can
      // correct it and press OK again. Any other result closes without touching the database.
      if (DialogResult == DialogResult.OK)
      {
        if (false == m_uilMethodDialog.CreateProcedureInDB())
        {
          e.Cancel = true;
        }
        else
        {
          e.Cancel = false;
        }
      }
      else
      {
        // Cancel and ESc values are both captured here.
        e.Cancel = false;
      }

    } // Dialog_Closing ()


    #endregion


    #region Set Default Values

    /// <summary>
    /// This function initializes and binds all the data.
    /// </summary>
    private void SetDefaultValues()
    {
      // Populate schemaName combobox
      OracleUIVHelper.InitializeSchemaComboBox(m_schemaNameComboBox, m_uilMethodDialog.UserSchemaNames,
                                              true, m_uilMethodDialog.StoredProcedure.OwnerSchemaName, 
                                              m_uilMethodDialog.PreserveCase);
                
      // The box shows MethodName. In this dialog, StoredProcedure.Name is set only from
      // OnProcedureNameTextBox_Validating.
      this.m_storedprocNameTextBox.Text = m_uilMethodDialog.MethodName;

      // Index 1 is DEFINER and 0 is CURRENT_USER, following the item order in InitializeComponent.
      // Setting SelectedIndex raises SelectedIndexChanged, which writes the value back to the
      // model, so any value other than Definer ends up as CurrentUser.
      if (m_uilMethodDialog.StoredProcedure.AuthenticationID == Oracle.Management.Omo.AuthID.Definer)
        this.m_authidComboBox.SelectedIndex = 1;
      else
        this.m_authidComboBox.SelectedIndex = 0;

      // Set the combo box auto complete implementation.
      InitializeAutoCompleteImpl(ref m_parameterDataTypeCompImpl, m_parameterDataTypeComboBox);

      // Needs the auto-complete helper that the ref call just before creates, so the two calls
      // must stay in this order.
      PopulateDataTypes(m_parameterDataTypeComboBox, m_parameterDataTypeCompImpl);

      // The grid is prepared here, the detail fields are disabled until a row exists, and only
      // then are the grid and group box bound.
      InitDataGrid(m_parametersDataGrid);

      // Set the property of the components on the Parameter Details groupbox e.g. ReadOnly and Enabled.
      EnableParamFields(m_parameterDetailsGroupBox, false);

      // Bind all the data.
      base.BindControls(m_parametersDataGrid, m_parameterDetailsGroupBox);

    } // SetDefaultValues ()


    /// <summary>
    /// To handle datagrid currentrowindex changes from delete/add and enable/disable the up/down buttons appropriately.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnDgCurrentCellChanged(object sender, EventArgs e)
    {
      // Raised for user clicks as well as for adds, removes and moves on a non-empty grid, so the
      // up and down buttons follow the current row.
      EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);

    } // OnDgCurrentCellChanged ()


    #endregion



    #region Window Private Instance Data

    /// <summary>
    /// Each control field below stays null until InitializeComponent assigns it.
    /// </summary>
    private Label m_schemaNameLabel = null;
    private ComboBox m_schemaNameComboBox = null;
    private Label m_storedprocNameLabel = null;
    private TextBox m_storedprocNameTextBox = null;
    private Label m_authidLabel = null;
    private ComboBox m_authidComboBox = null;
    private Label m_parametersLabel = null;
    private DataGrid m_parametersDataGrid = null;
    private Button m_upButton = null;
    private Button m_downButton = null;
    private GroupBox m_parameterDetailsGroupBox = null;
    private Label m_parameterNameLabel = null;
    private TextBox m_parameterNameTextBox = null;
    private Label m_parameterDirectionLabel = null;
    private ComboBox m_parameterDirectionComboBox = null;
    private Label m_parameterDataTypeLabel = null;
    private ComboBox m_parameterDataTypeComboBox = null;
    private Label m_parameterDefaultValueLabel = null;
    private ComboBox m_parameterDefaultValueComboBox = null;
    /// <summary>
    /// The REF caption is never taken from resources; InitializeFromResourceFile sets the same
    /// fixed text.
    /// </summary>
    private CheckBox m_parameterREFCheckBox = null;
    private CheckBox m_parameterNoCopyCheckBox = null;
    private Button m_addButton = null;
    private Button m_removeButton = null;
    private Button m_okButton = null;
    private Button m_cancelButton = null;
    private Button m_helpButton = null;
    private Button m_previewSqlButton = null;
    /// <summary>
    /// Auto-complete helper for the data type combo box. It is assigned through the ref argument in
    /// SetDefaultValues and is used by OnParameterDataTypeComboBox_TextChanged.
    /// </summary>
    private OracleUIVAutoCompleteImpl m_parameterDataTypeCompImpl = null;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    #endregion
  }
}
