/*
 * Edits one package method held in m_uilMethodDialog.PackageMethod: its name, whether it is a
 * function or a procedure, its return type, the pipelining flag and an ordered list of parameters.
 * The constructor sets up the controls in a fixed order and loads the existing method into them.
 * From then on, each control's events write edits straight back into PackageMethod through
 * base-class helpers such as SaveParamDetails, SaveParamDataType, AddNewParameter, RemoveParameter
 * and MoveCurrentRow. The parameter grid and the details group box share the grid's current row:
 * the row picks which parameter the detail controls edit. Name boxes parse and format identifiers
 * on Validating and undo input they cannot parse.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Package;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The base class supplies m_uilMethodDialog, ParamDataSet and the grid and parameter helpers;
    /// this class only routes control events into them for this form's controls.
    /// </summary>
    internal class OracleUIVMethodDialog : OracleUIVMethodDialogBase
    {
        private System.Windows.Forms.Label m_methodNameLabel;
        private System.Windows.Forms.TextBox MethodNameTextBox;
        private System.Windows.Forms.Label m_methodParametersLabel;
        private System.Windows.Forms.DataGrid m_parametersDataGrid;
        private System.Windows.Forms.Button m_removeButton;
        private System.Windows.Forms.Button m_AddButton;
        private System.Windows.Forms.GroupBox m_parameterDetailsGroupBox;
        private System.Windows.Forms.TextBox ParamNameTextBox;
        private System.Windows.Forms.Label m_paramNameLabel;
        private System.Windows.Forms.Label m_paramDirectionLabel;
        private System.Windows.Forms.Label m_paramDataTypeLabel;
        private System.Windows.Forms.ComboBox ParamDataTypeComboBox;
        private System.Windows.Forms.Label m_paramDefaultValueLabel;
        private System.Windows.Forms.ComboBox ParamModeComboBox;
        private System.Windows.Forms.Button m_helpButton;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.ComboBox m_returnTypeComboBox;
        private System.Windows.Forms.Label m_returnTypeLabel;
        private System.Windows.Forms.Button m_upButton;
        private System.Windows.Forms.Button m_downButton;
        private System.Windows.Forms.CheckBox ParamNocopyCheckBox;
        private System.Windows.Forms.CheckBox m_pipelinedCheckBox;
        private System.Windows.Forms.ComboBox m_methodTypeComboBox;
        private System.Windows.Forms.Label m_methodTypeLabel;
        private System.Windows.Forms.ComboBox ParamDefaultComboBox;
        private System.Windows.Forms.CheckBox ParamREFCheckBox;
        /// <summary>
        /// Autocomplete helper for the parameter data type combo box;
        /// OnParamDataTypeComboBox_TextChanged passes it every text change.
        /// </summary>
        private OracleUIVAutoCompleteImpl m_parameterDataTypesCompImpl;
        /// <summary>
        /// Autocomplete helper for the return type combo box; OnReturnTypeComboBox_TextChanged
        /// passes it every text change.
        /// </summary>
        private OracleUIVAutoCompleteImpl m_returnDataTypesCompImpl;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// The order of the steps below matters, because each one uses controls or helpers set up
        /// by the earlier ones.
        /// </summary>
        internal OracleUIVMethodDialog(OracleUILMethodDialog uilMethodDialog) : base(uilMethodDialog)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must follow InitializeComponent, since it assigns captions and images to controls
            // that exist only after that call.
            InitializeFromResourceFile();
            // The helper is created by ref before PopulateDataTypes, which takes it as an
            // argument.
            InitializeAutoCompleteImpl(ref m_returnDataTypesCompImpl, m_returnTypeComboBox);
            PopulateDataTypes(m_returnTypeComboBox, m_returnDataTypesCompImpl);
            // Sets the method type combo's SelectedIndex, which fires
            // OnMethodTypeComboBox_SelectedIndexChanged. That handler enables or disables the
            // return type and pipelining controls, so both combos must already be populated.
            SetReturnTypeAndMethodType();
            InitDataGrid(m_parametersDataGrid);
            // The detail fields start disabled because no parameter row is selected yet; they are
            // enabled again below only when rows are loaded.
            EnableParamFields(m_parameterDetailsGroupBox, false);
            InitializeAutoCompleteImpl(ref m_parameterDataTypesCompImpl, ParamDataTypeComboBox);
            PopulateDataTypes(ParamDataTypeComboBox, m_parameterDataTypesCompImpl);
            // Binding happens before AddParameters so the loaded rows appear in the grid and in
            // the detail controls.
            BindControls(m_parametersDataGrid, m_parameterDetailsGroupBox);
            // A method with no parameters leaves the grid empty and the details disabled;
            // OnAddButton_Click adds the first row later.
            if (m_uilMethodDialog.PackageMethod.Parameters.Count > 0)
            {
                AddParameters(m_parametersDataGrid, m_removeButton, m_uilMethodDialog.PackageMethod.Parameters);
                EnableParamFields(m_parameterDetailsGroupBox, true);
            }
            MethodNameTextBox.Text = OracleUIVHelper.FormatIdentifier(m_uilMethodDialog.PackageMethod.Name);
            // Runs after the rows are loaded, so the up and down buttons reflect the final row
            // count and the current row.
            EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);         
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);

            //Remove limitation on max parameter length
            this.ParamDefaultComboBox.MaxLength = OracleUIVHelper.MaxInputVarSize;
        }

        /// <summary>
        /// Sets the icon, arrow images and every caption from resources. The REF caption and the
        /// combo items keep the literal text set in InitializeComponent.
        /// </summary>
        private void InitializeFromResourceFile()
        {
            #region Caption, Text, Images and MessageBox String Initialization

            this.Icon = OracleSVCRes.GetIcon(OracleRESBmp.NewPackageMethodDialog);

            #region Buttons Images and Text

            // Down Button
            m_downButton.Image = OracleSVCRes.GetBitmap(OracleRESBmp.DownArrow);

            // Up Button
            m_upButton.Image = OracleSVCRes.GetBitmap(OracleRESBmp.UpArrow);

			// "Method Name:" label
			m_methodNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMethodName);

			//"Parameters" label
			m_methodParametersLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParameters) + ":";

			// "Remove" button
			m_removeButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionRemove);

			// "Add" button
			m_AddButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionAdd);

			//"Parameter Details" label
			m_parameterDetailsGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParameterDetails);

			// "Default value:" label
			m_paramDefaultValueLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamDefaultValue);

			// "NOCOPY" checkbox
			ParamNocopyCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamNoCopy);

			// "Data type" label
			m_paramDataTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamDataType);

			// "Direction" label
			m_paramDirectionLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamDirection);

			// "Name" label
			m_paramNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionParamName);

			#endregion
			
			//"Help" button
			m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);

			//"Cancel" button
			m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);

			//"OK" button
			m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);

			// "Return type:" label
			m_returnTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionReturnType);

			//"Use Pipelining" checkbox
			m_pipelinedCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionUsePipelining);

			//"Method Type:" label
			m_methodTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMethodType);

			//Dialog caption
			this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionAddPkgMethod);

			#endregion
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base class release
        /// the form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
				if(components != null)
				{
					components.Dispose();
				}
            }
            base.Dispose(disposing);
        }

        #region Controls Event Handlers
		
        /// <summary>
        /// Shared path for every parameter detail edit: SaveParamDetails copies the detail controls
        /// into the grid's current row and the Parameters collection. Validated handlers pass true;
        /// CheckedChanged and SelectedIndexChanged handlers pass false.
        /// </summary>
        private void OnParameterChanged(bool acceptChanges)
        {
            SaveParamDetails(m_parametersDataGrid, m_parameterDetailsGroupBox, m_uilMethodDialog.PackageMethod.Parameters, acceptChanges);
        }

        /// <summary>
        /// Saves only the default value of the current parameter;
        /// OnParamDefaultValueComboBox_TextChanged calls it on every keystroke.
        /// </summary>
        private void OnSaveParamDefaultValue(bool acceptChanges)
        {
            SaveParamDefaultValue(m_parametersDataGrid, m_parameterDetailsGroupBox, m_uilMethodDialog.PackageMethod.Parameters, acceptChanges);
        }

        #endregion

        #region Code Coverage

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_methodNameLabel = new System.Windows.Forms.Label();
            this.MethodNameTextBox = new System.Windows.Forms.TextBox();
            this.m_methodParametersLabel = new System.Windows.Forms.Label();
            this.m_parametersDataGrid = new System.Windows.Forms.DataGrid();
            this.m_removeButton = new System.Windows.Forms.Button();
            this.m_AddButton = new System.Windows.Forms.Button();
            this.m_parameterDetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.ParamDefaultComboBox = new System.Windows.Forms.ComboBox();
            this.ParamREFCheckBox = new System.Windows.Forms.CheckBox();
            this.ParamModeComboBox = new System.Windows.Forms.ComboBox();
            this.m_paramDefaultValueLabel = new System.Windows.Forms.Label();
            this.ParamNocopyCheckBox = new System.Windows.Forms.CheckBox();
            this.ParamDataTypeComboBox = new System.Windows.Forms.ComboBox();
            this.m_paramDataTypeLabel = new System.Windows.Forms.Label();
            this.m_paramDirectionLabel = new System.Windows.Forms.Label();
            this.ParamNameTextBox = new System.Windows.Forms.TextBox();
            this.m_paramNameLabel = new System.Windows.Forms.Label();
            this.m_helpButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_returnTypeComboBox = new System.Windows.Forms.ComboBox();
            this.m_returnTypeLabel = new System.Windows.Forms.Label();
            this.m_upButton = new System.Windows.Forms.Button();
            this.m_downButton = new System.Windows.Forms.Button();
            this.m_pipelinedCheckBox = new System.Windows.Forms.CheckBox();
            this.m_methodTypeComboBox = new System.Windows.Forms.ComboBox();
            this.m_methodTypeLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_parametersDataGrid)).BeginInit();
            this.m_parameterDetailsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_methodNameLabel
            // 
            this.m_methodNameLabel.AutoSize = true;
            this.m_methodNameLabel.Location = new System.Drawing.Point(12, 12);
            this.m_methodNameLabel.Name = "m_methodNameLabel";
            this.m_methodNameLabel.Size = new System.Drawing.Size(0, 17);
            this.m_methodNameLabel.TabIndex = 0;
            this.m_methodNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // MethodNameTextBox
            // 
            this.MethodNameTextBox.Location = new System.Drawing.Point(144, 12);
            this.MethodNameTextBox.Name = "MethodNameTextBox";
            this.MethodNameTextBox.Size = new System.Drawing.Size(250, 21);
            this.MethodNameTextBox.TabIndex = 5;
            this.MethodNameTextBox.Text = "";
            this.MethodNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnMethodNameTextBox_Validating);
            // 
            // m_methodParametersLabel
            // 
            this.m_methodParametersLabel.Location = new System.Drawing.Point(12, 108);
            this.m_methodParametersLabel.Name = "m_methodParametersLabel";
            this.m_methodParametersLabel.Size = new System.Drawing.Size(216, 23);
            this.m_methodParametersLabel.TabIndex = 35;
            this.m_methodParametersLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_parametersDataGrid
            // 
            this.m_parametersDataGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.m_parametersDataGrid.CaptionVisible = false;
            this.m_parametersDataGrid.DataMember = "";
            this.m_parametersDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_parametersDataGrid.Location = new System.Drawing.Point(12, 132);
            this.m_parametersDataGrid.Name = "m_parametersDataGrid";
            this.m_parametersDataGrid.Size = new System.Drawing.Size(216, 132);
            this.m_parametersDataGrid.TabIndex = 39;
            this.m_parametersDataGrid.CurrentCellChanged += new System.EventHandler(this.OnDgCurrentCellChanged);
            // 
            // m_removeButton
            // 
            this.m_removeButton.Enabled = false;
            this.m_removeButton.Location = new System.Drawing.Point(156, 276);
            this.m_removeButton.Name = "m_removeButton";
            this.m_removeButton.Size = new System.Drawing.Size(75, 25);
            this.m_removeButton.TabIndex = 55;
            this.m_removeButton.Click += new System.EventHandler(this.OnRemoveButton_Click);
            // 
            // m_AddButton
            // 
            this.m_AddButton.Location = new System.Drawing.Point(74, 276);
            this.m_AddButton.Name = "m_AddButton";
            this.m_AddButton.Size = new System.Drawing.Size(75, 25);
            this.m_AddButton.TabIndex = 50;
            this.m_AddButton.Click += new System.EventHandler(this.OnAddButton_Click);
            // 
            // m_parameterDetailsGroupBox
            // 
            this.m_parameterDetailsGroupBox.Controls.Add(this.ParamDefaultComboBox);
            this.m_parameterDetailsGroupBox.Controls.Add(this.ParamREFCheckBox);
            this.m_parameterDetailsGroupBox.Controls.Add(this.ParamModeComboBox);
            this.m_parameterDetailsGroupBox.Controls.Add(this.m_paramDefaultValueLabel);
            this.m_parameterDetailsGroupBox.Controls.Add(this.ParamNocopyCheckBox);
            this.m_parameterDetailsGroupBox.Controls.Add(this.ParamDataTypeComboBox);
            this.m_parameterDetailsGroupBox.Controls.Add(this.m_paramDataTypeLabel);
            this.m_parameterDetailsGroupBox.Controls.Add(this.m_paramDirectionLabel);
            this.m_parameterDetailsGroupBox.Controls.Add(this.ParamNameTextBox);
            this.m_parameterDetailsGroupBox.Controls.Add(this.m_paramNameLabel);
            this.m_parameterDetailsGroupBox.Location = new System.Drawing.Point(288, 120);
            this.m_parameterDetailsGroupBox.Name = "m_parameterDetailsGroupBox";
            this.m_parameterDetailsGroupBox.Size = new System.Drawing.Size(332, 180);
            this.m_parameterDetailsGroupBox.TabIndex = 70;
            this.m_parameterDetailsGroupBox.TabStop = false;
            // 
            // ParamDefaultComboBox
            // 
            this.ParamDefaultComboBox.Items.AddRange(new object[] {
                                                                      "<NULL>"});
            this.ParamDefaultComboBox.Location = new System.Drawing.Point(103, 96);
            this.ParamDefaultComboBox.Name = "ParamDefaultComboBox";
            this.ParamDefaultComboBox.Size = new System.Drawing.Size(214, 21);
            this.ParamDefaultComboBox.TabIndex = 35;
            this.ParamDefaultComboBox.Validated += new System.EventHandler(this.OnParamDefaultValueComboBox_Validated);
            this.ParamDefaultComboBox.TextChanged += new System.EventHandler(this.OnParamDefaultValueComboBox_TextChanged);
            this.ParamDefaultComboBox.SelectedIndexChanged += new System.EventHandler(this.OnParamDefaultValueComboBox_SelectedIndexChanged);
            // 
            // ParamREFCheckBox
            // 
            this.ParamREFCheckBox.Location = new System.Drawing.Point(16, 144);
            this.ParamREFCheckBox.Name = "ParamREFCheckBox";
            this.ParamREFCheckBox.Size = new System.Drawing.Size(80, 24);
            this.ParamREFCheckBox.TabIndex = 45;
            this.ParamREFCheckBox.Text = "R&EF";
            this.ParamREFCheckBox.Validated += new System.EventHandler(this.OnParamREFCheckBox_Validated);
            this.ParamREFCheckBox.CheckedChanged += new System.EventHandler(this.OnParamREFCheckBox_CheckedChanged);
            // 
            // ParamModeComboBox
            // 
            this.ParamModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ParamModeComboBox.ItemHeight = 13;
            this.ParamModeComboBox.Items.AddRange(new object[] {
                                                                   "IN",
                                                                   "OUT",
                                                                   "IN-OUT"});
            this.ParamModeComboBox.Location = new System.Drawing.Point(103, 48);
            this.ParamModeComboBox.Name = "ParamModeComboBox";
            this.ParamModeComboBox.Size = new System.Drawing.Size(214, 21);
            this.ParamModeComboBox.TabIndex = 15;
            this.ParamModeComboBox.Validated += new System.EventHandler(this.OnParamModeComboBox_Validated);
            this.ParamModeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnParamModeComboBox_SelectedIndexChanged);
            // 
            // m_paramDefaultValueLabel
            // 
            this.m_paramDefaultValueLabel.AutoSize = true;
            this.m_paramDefaultValueLabel.Location = new System.Drawing.Point(12, 96);
            this.m_paramDefaultValueLabel.Name = "m_paramDefaultValueLabel";
            this.m_paramDefaultValueLabel.Size = new System.Drawing.Size(0, 17);
            this.m_paramDefaultValueLabel.TabIndex = 30;
            this.m_paramDefaultValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ParamNocopyCheckBox
            // 
            this.ParamNocopyCheckBox.Location = new System.Drawing.Point(16, 120);
            this.ParamNocopyCheckBox.Name = "ParamNocopyCheckBox";
            this.ParamNocopyCheckBox.Size = new System.Drawing.Size(281, 24);
            this.ParamNocopyCheckBox.TabIndex = 40;
            this.ParamNocopyCheckBox.Validated += new System.EventHandler(this.OnParamNocopyCheckBox_Validated);
            // 
            // ParamDataTypeComboBox
            // 
            this.ParamDataTypeComboBox.Location = new System.Drawing.Point(103, 72);
            this.ParamDataTypeComboBox.Name = "ParamDataTypeComboBox";
            this.ParamDataTypeComboBox.Size = new System.Drawing.Size(214, 21);
            this.ParamDataTypeComboBox.TabIndex = 25;
            this.ParamDataTypeComboBox.Validated += new System.EventHandler(this.OnParamDataTypeComboBox_Validated);
            this.ParamDataTypeComboBox.TextChanged += new System.EventHandler(this.OnParamDataTypeComboBox_TextChanged);
            // 
            // m_paramDataTypeLabel
            // 
            this.m_paramDataTypeLabel.AutoSize = true;
            this.m_paramDataTypeLabel.Location = new System.Drawing.Point(12, 72);
            this.m_paramDataTypeLabel.Name = "m_paramDataTypeLabel";
            this.m_paramDataTypeLabel.Size = new System.Drawing.Size(0, 17);
            this.m_paramDataTypeLabel.TabIndex = 20;
            this.m_paramDataTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_paramDirectionLabel
            // 
            this.m_paramDirectionLabel.AutoSize = true;
            this.m_paramDirectionLabel.Location = new System.Drawing.Point(12, 48);
            this.m_paramDirectionLabel.Name = "m_paramDirectionLabel";
            this.m_paramDirectionLabel.Size = new System.Drawing.Size(0, 17);
            this.m_paramDirectionLabel.TabIndex = 10;
            this.m_paramDirectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ParamNameTextBox
            // 
            this.ParamNameTextBox.Location = new System.Drawing.Point(103, 24);
            this.ParamNameTextBox.Name = "ParamNameTextBox";
            this.ParamNameTextBox.Size = new System.Drawing.Size(213, 21);
            this.ParamNameTextBox.TabIndex = 5;
            this.ParamNameTextBox.Text = "";
            this.ParamNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParamNameTextBox_KeyPress);
            this.ParamNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnParamNameTextBox_Validating);
            this.ParamNameTextBox.Validated += new System.EventHandler(this.OnParamNameTextBox_Validated);
            this.ParamNameTextBox.Leave += new System.EventHandler(this.OnParamNameTextBox_Leave);
            this.ParamNameTextBox.Enter += new System.EventHandler(this.OnParamNameTextBox_Enter);
            // 
            // m_paramNameLabel
            // 
            this.m_paramNameLabel.AutoSize = true;
            this.m_paramNameLabel.Location = new System.Drawing.Point(12, 24);
            this.m_paramNameLabel.Name = "m_paramNameLabel";
            this.m_paramNameLabel.Size = new System.Drawing.Size(0, 17);
            this.m_paramNameLabel.TabIndex = 0;
            this.m_paramNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_helpButton
            // 
            this.m_helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_helpButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_helpButton.Location = new System.Drawing.Point(544, 311);
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Size = new System.Drawing.Size(75, 25);
            this.m_helpButton.TabIndex = 85;
            this.m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_cancelButton.Location = new System.Drawing.Point(463, 311);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
            this.m_cancelButton.TabIndex = 80;
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_okButton.Location = new System.Drawing.Point(382, 311);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 25);
            this.m_okButton.TabIndex = 75;
            // 
            // m_returnTypeComboBox
            // 
            this.m_returnTypeComboBox.Location = new System.Drawing.Point(144, 60);
            this.m_returnTypeComboBox.Name = "m_returnTypeComboBox";
            this.m_returnTypeComboBox.Size = new System.Drawing.Size(250, 21);
            this.m_returnTypeComboBox.TabIndex = 25;
            this.m_returnTypeComboBox.Validated += new System.EventHandler(this.OnReturnTypeComboBox_Validated);
            this.m_returnTypeComboBox.TextChanged += new System.EventHandler(this.OnReturnTypeComboBox_TextChanged);
            // 
            // m_returnTypeLabel
            // 
            this.m_returnTypeLabel.AutoSize = true;
            this.m_returnTypeLabel.Location = new System.Drawing.Point(12, 60);
            this.m_returnTypeLabel.Name = "m_returnTypeLabel";
            this.m_returnTypeLabel.Size = new System.Drawing.Size(0, 17);
            this.m_returnTypeLabel.TabIndex = 20;
            this.m_returnTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_upButton
            // 
            this.m_upButton.Location = new System.Drawing.Point(240, 180);
            this.m_upButton.Name = "m_upButton";
            this.m_upButton.Size = new System.Drawing.Size(24, 25);
            this.m_upButton.TabIndex = 60;
            this.m_upButton.Click += new System.EventHandler(this.OnUpButton_Click);
            // 
            // m_downButton
            // 
            this.m_downButton.Location = new System.Drawing.Point(240, 216);
            this.m_downButton.Name = "m_downButton";
            this.m_downButton.Size = new System.Drawing.Size(24, 25);
            this.m_downButton.TabIndex = 65;
            this.m_downButton.Click += new System.EventHandler(this.OnDownButton_Click);
            // 
            // m_pipelinedCheckBox
            // 
            this.m_pipelinedCheckBox.Location = new System.Drawing.Point(12, 84);
            this.m_pipelinedCheckBox.Name = "m_pipelinedCheckBox";
            this.m_pipelinedCheckBox.Size = new System.Drawing.Size(336, 24);
            this.m_pipelinedCheckBox.TabIndex = 30;
            this.m_pipelinedCheckBox.Validated += new System.EventHandler(this.OnPipelinedCheckBox_Validated);
            // 
            // m_methodTypeComboBox
            // 
            this.m_methodTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_methodTypeComboBox.ItemHeight = 13;
            this.m_methodTypeComboBox.Items.AddRange(new object[] {
                                                                      "Function",
                                                                      "Procedure"});
            this.m_methodTypeComboBox.Location = new System.Drawing.Point(144, 36);
            this.m_methodTypeComboBox.Name = "m_methodTypeComboBox";
            this.m_methodTypeComboBox.Size = new System.Drawing.Size(250, 21);
            this.m_methodTypeComboBox.TabIndex = 15;
            this.m_methodTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnMethodTypeComboBox_SelectedIndexChanged);
            // 
            // m_methodTypeLabel
            // 
            this.m_methodTypeLabel.AutoSize = true;
            this.m_methodTypeLabel.Location = new System.Drawing.Point(12, 36);
            this.m_methodTypeLabel.Name = "m_methodTypeLabel";
            this.m_methodTypeLabel.Size = new System.Drawing.Size(0, 17);
            this.m_methodTypeLabel.TabIndex = 10;
            this.m_methodTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OracleUIVMethodDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(632, 345);
            this.Controls.Add(this.m_methodTypeComboBox);
            this.Controls.Add(this.m_methodTypeLabel);
            this.Controls.Add(this.m_returnTypeLabel);
            this.Controls.Add(this.MethodNameTextBox);
            this.Controls.Add(this.m_methodNameLabel);
            this.Controls.Add(this.m_pipelinedCheckBox);
            this.Controls.Add(this.m_downButton);
            this.Controls.Add(this.m_upButton);
            this.Controls.Add(this.m_returnTypeComboBox);
            this.Controls.Add(this.m_helpButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_parameterDetailsGroupBox);
            this.Controls.Add(this.m_AddButton);
            this.Controls.Add(this.m_removeButton);
            this.Controls.Add(this.m_parametersDataGrid);
            this.Controls.Add(this.m_methodParametersLabel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVMethodDialog";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Dialog_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_parametersDataGrid)).EndInit();
            this.m_parameterDetailsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region Controls Event Handlers

        /// <summary>
        /// This validation is for parsing and formatting input.
        /// Hence in this validation, it will
        ///     check if there are any escape character and 
        ///     convert the valid unquoted identifier to uppercase
        /// If validation fails, don't change the focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMethodNameTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only MethodNameTextBox is wired to this handler, so the cast always yields that box.
            TextBox txtBox = sender as TextBox;
            string parsedIdentifier = null;
            try
            {
                // ParseIdentifier throws on input it cannot parse; the catch block below handles
                // that case.
                OracleUIVHelper.ParseIdentifier(txtBox.Text, out parsedIdentifier, true);
                parsedIdentifier = OracleUIVHelper.FormatIdentifier(parsedIdentifier);
                // The model name changes only after both parsing and formatting succeed, so a
                // failed parse leaves the previous name in PackageMethod.
                m_uilMethodDialog.PackageMethod.Name = parsedIdentifier;
                txtBox.Text = parsedIdentifier;
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVMethodDialog.OnMethodNameTextBox_Validating",
                    string.Format("Exception when parsing and formatting method name.Invalid value {0} specified", txtBox.Text),
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), txtBox.Text), 0, OracleVSGMsgBoxBtns.Ok,
                                                                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                // Undo reverts the box to its text before the last edit, which matches the name
                // still stored in the model.
                txtBox.Undo();
            }
        }

        private void OnReturnTypeComboBox_Validated(object sender, System.EventArgs e)
        {
            // Commits the typed return type to ReturnValue once the combo box validates.
            SaveParamDataType(m_uilMethodDialog.PackageMethod.ReturnValue, m_returnTypeComboBox.Text, false);
        }

        private void OnReturnTypeComboBox_TextChanged(object sender, System.EventArgs e)
        {
            // The autocomplete helper sees each change first; the return type is then saved on
            // every change, not only on Validated.
            m_returnDataTypesCompImpl.OnTextChanged(sender, e);

            SaveParamDataType(m_uilMethodDialog.PackageMethod.ReturnValue, m_returnTypeComboBox.Text, false);
        }

        private void OnPipelinedCheckBox_Validated(object sender, System.EventArgs e)
        {
            // The pipelining flag reaches the dialog object only when the check box validates, not
            // on each click.
            m_uilMethodDialog.Pipelined = m_pipelinedCheckBox.Checked;
        }

        private void OnMethodTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; in that case neither branch applies.
            if(-1 != m_methodTypeComboBox.SelectedIndex)
            {
                // Compares against the literal item text added in InitializeComponent, so renaming
                // those items would stop both branches from matching.
                if(true == m_methodTypeComboBox.Text.Equals("Function"))
                {
                    m_uilMethodDialog.PackageMethod.MethodType = MethodType.Function;
                    m_returnTypeComboBox.Enabled = true;
                    // An empty return type defaults to NUMBER when switching to Function.
                    if(true == m_returnTypeComboBox.Text.Equals(string.Empty))
                        m_returnTypeComboBox.Text = "NUMBER";
                    // DBVersion is cast to int; a value of 80 or less disables pipelining, and any
                    // higher value enables it.
                    if(80 >= (int)m_uilMethodDialog.ConnCtx.UILConn.DBVersion)
                        m_pipelinedCheckBox.Enabled = false;
                    else
                        m_pipelinedCheckBox.Enabled = true;                
                }
                else if(true == m_methodTypeComboBox.Text.Equals("Procedure"))
                {
                    // A procedure has no return value, so the return type and pipelining controls
                    // are both disabled; their contents are left as they are.
                    m_uilMethodDialog.PackageMethod.MethodType = MethodType.Procedure;
                    m_returnTypeComboBox.Enabled    = false;
                    m_pipelinedCheckBox.Enabled     = false;
                }
            }
        }

        private void OnAddButton_Click(object sender, System.EventArgs e)
        {
            // A grid with no current row before the add means it was empty; only then are the move
            // buttons refreshed after the add.
            bool changeEnableBtnsFocus = false;
            if (-1 == m_parametersDataGrid.CurrentRowIndex)
                changeEnableBtnsFocus = true;

            AddNewParameter(m_parametersDataGrid, m_parameterDetailsGroupBox, m_removeButton, m_uilMethodDialog.PackageMethod.Parameters);
            
            // The new row's mode decides NOCOPY availability, using the same IN rule as
            // OnParamModeComboBox_SelectedIndexChanged.
            if("IN" == ParamModeComboBox.SelectedItem as string)
            {
                ParamNocopyCheckBox.Enabled     = false;
            }
            else
            {
                ParamNocopyCheckBox.Enabled     = true;
            }

            if(changeEnableBtnsFocus)
                EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);
            
            // Moving focus to the name box lets the user type the name at once. It also fires
            // OnParamNameTextBox_Enter, which clears the form's CancelButton.
            ParamNameTextBox.Focus();
        }

        private void OnParamNameTextBox_Validated(object sender, System.EventArgs e)
        {           
            // Runs only when Validating was not cancelled, so a duplicate name never reaches the
            // model.
            OnParameterChanged(true);
        } 

        /// <summary>
        /// This validation is for parsing and formatting input.
        /// Hence in this validation, it will
        ///     check if there are any escape character and 
        ///     convert the valid unquoted identifier to uppercase
        /// If validation fails, don't change the focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnParamNameTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            string parsedIdentifier = null;
            try
            {
                // Same parse and format steps as the method name box. The extra duplicate check
                // below is what can cancel focus changes.
                OracleUIVHelper.ParseIdentifier(txtBox.Text, out parsedIdentifier, true);
                parsedIdentifier = OracleUIVHelper.FormatIdentifier(parsedIdentifier);
                string candidateName = parsedIdentifier;
                // ValidateParamName checks the candidate against the names already in the grid. On
                // a clash it shows a message, reverts the edit, selects the text and sets e.Cancel
                // so focus stays in the box.
                if(!ValidateParamName(m_parametersDataGrid, candidateName))
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgParamNameExists), candidateName), 0, OracleVSGMsgBoxBtns.Ok,
                                                                                OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    ParamNameTextBox.Undo();
                    ParamNameTextBox.SelectAll();
                    e.Cancel = true;
                }
                txtBox.Text = parsedIdentifier;
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVMethodDialog.OnParamNameTextBox_Validating",
                    string.Format("Exception when parsing and formatting parameter name.Invalid value {0} specified", txtBox.Text),
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(this.Text, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), txtBox.Text), 0, OracleVSGMsgBoxBtns.Ok,
                                                                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                // A parse failure only reverts the text; e.Cancel stays false here, so focus may
                // still leave the box.
                txtBox.Undo();
            }
        }

        /// <summary>
        /// Event handler that is invoked when a user hits the ESC key when the param name text box
        /// has focus
        /// </summary>
        /// <param name="sender">Caller object</param>
        private void OnParamNameTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Character 27 is Escape. It is caught here because OnParamNameTextBox_Enter removed
            // the form's CancelButton while this box has focus.
            if((char)27 == e.KeyChar)
            {
                // Turning off validation stops OnParamNameTextBox_Validating from cancelling the
                // focus change caused by the Cancel click on an invalid or duplicate name.
                ParamNameTextBox.CausesValidation = false;
                m_cancelButton.PerformClick();
            }
        }

        /// <summary>
        /// Event handler that is invoked when the param name text box gets the focus.
        /// In this event handler, remove the Cancel Button as the dialog's cancel button.
        /// </summary>
        /// <param name="sender">Caller object</param>
        private void OnParamNameTextBox_Enter(object sender, System.EventArgs e)
        {
            // With CancelButton cleared, Escape reaches OnParamNameTextBox_KeyPress instead of the
            // form handling it directly.
            CancelButton = null;
        }

        /// <summary>
        /// Event handler that is invoked when the param name text box loses focus.
        /// In this event handler, restore the Cancel Button as the dialog's cancel button.
        /// </summary>
        /// <param name="sender">Caller object</param>
        private void OnParamNameTextBox_Leave(object sender, System.EventArgs e)
        {
            // Restores Escape handling for the rest of the dialog once focus leaves the name box.
            CancelButton = m_cancelButton;
        }

        private void OnParamModeComboBox_Validated(object sender, System.EventArgs e)
        {
            OnParameterChanged(true);
        }

        private void OnParamModeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Items are IN, OUT and IN-OUT. IN enables the default value and disables NOCOPY; OUT
            // or IN-OUT does the reverse. The new mode is saved on Validated, not here.
            if(-1 != ParamModeComboBox.SelectedIndex)
            {
                if("IN" == ParamModeComboBox.SelectedItem as string)
                {
                    ParamNocopyCheckBox.Enabled = false;
                    ParamDefaultComboBox.Enabled = true;
                }
                else
                {
                    ParamNocopyCheckBox.Enabled = true;
                    ParamDefaultComboBox.Enabled = false;
                }
            }
        }

        private void OnParamDataTypeComboBox_Validated(object sender, System.EventArgs e)
        {
            OnParameterChanged(true);
        }

        private void OnParamDataTypeComboBox_TextChanged(object sender, System.EventArgs e)
        {            
            // Autocomplete runs first. The REF check box state is then set from the typed type
            // name; the data type itself is saved on Validated.
            m_parameterDataTypesCompImpl.OnTextChanged(sender, e);            
            SetRefCheckBoxStatus(ParamREFCheckBox, ParamDataTypeComboBox.Text, false);
        }

        private void OnParamNocopyCheckBox_Validated(object sender, System.EventArgs e)
        {
            OnParameterChanged(true);
        }

        private void OnParamREFCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // A REF toggle is saved at once with false. The later Validated event saves again with
            // true.
            OnParameterChanged(false);
        }

        private void OnParamREFCheckBox_Validated(object sender, System.EventArgs e)
        {
            OnParameterChanged(true);
        }

        private void OnParamDefaultValueComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Fires when the user picks the single "<NULL>" item; index -1 means free text, which
            // the TextChanged handler saves instead.
            if(-1 != ParamDefaultComboBox.SelectedIndex)
            {
                OnParameterChanged(false);
            }
        }

        private void OnParamDefaultValueComboBox_Validated(object sender, System.EventArgs e)
        {
            OnParameterChanged(true);
        }

        private void OnParamDefaultValueComboBox_TextChanged(object sender, System.EventArgs e)
        {
            // Each keystroke in the default value saves it, so the model follows the text without
            // waiting for validation.
            OnSaveParamDefaultValue(true);
        }

        private void OnRemoveButton_Click(object sender, System.EventArgs e)
        {
            bool changeEnableBtnsFocus = false;
            // The move buttons are refreshed when the removed row is not the last one, or when it
            // is the only row. Example: 3 rows with current index 1 gives 2 != 3, so refresh.
            // Current index 2 of 3 gives 3 == 3 and more than one row, so no refresh here.
            if(   (   (m_parametersDataGrid.CurrentRowIndex + 1) != ParamDataSet.Tables["ParamTable"].Rows.Count
                   )
               || (    (0 == m_parametersDataGrid.CurrentRowIndex)
                    && (1 == ParamDataSet.Tables["ParamTable"].Rows.Count)
                  )
              )
            {
                changeEnableBtnsFocus = true;
            }
            
            // RemoveParameter updates the grid, the Parameters collection, the detail group box
            // and the Remove button together.
            RemoveParameter(m_parametersDataGrid, m_parameterDetailsGroupBox, m_removeButton, m_uilMethodDialog.PackageMethod.Parameters);

            if(changeEnableBtnsFocus)
                EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);

            // A negative CurrentRowIndex after removal means the grid is now empty, so focus goes
            // to Add; otherwise Remove keeps focus for repeated removals.
            if(0 > m_parametersDataGrid.CurrentRowIndex)
            {
                m_AddButton.Focus();
            }
            else
            {
                m_removeButton.Focus();
            }
        }

        private void OnUpButton_Click(object sender, System.EventArgs e)
        {
            // true moves the current row up. Parameters is passed so the collection order follows
            // the grid order.
            MoveCurrentRow(m_parametersDataGrid, true, m_uilMethodDialog.PackageMethod.Parameters);
        }

        private void OnDownButton_Click(object sender, System.EventArgs e)
        {
            // false moves the current row down, reordering Parameters to match.
            MoveCurrentRow(m_parametersDataGrid, false, m_uilMethodDialog.PackageMethod.Parameters);
        }

        private void Dialog_Closing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Event handler invoked when the Help button is clicked
        /// </summary>
        /// <param name="sender">Caller Object. Not used</param>
        /// <param name="e">event args. Not used</param>
        private void OnHelpButton_Click(object sender, System.EventArgs e)
        {
            // A failure to show help is only written to the activity log; the user sees no
            // message.
            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.Packages.Package_Designer");
            }
            catch(Exception ex)
            {
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVMethodDialog.OnHelpButton_Click",
					                                    "Exception when launching help for dialog by clicking Help button",
                                                        0, ex);
            }
        }

        /// <summary>
        /// Event Handler invoked when the F1 key is pressed.
        /// </summary>
        /// <param name="sender">Caller Object. Not used</param>
        /// <param name="e">event args. Not used</param>
        private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
        {
            try
            {
                // Shows the same help topic as the Help button.
                DisplayF1Help("Oracle.ODT.VSDevTools.Packages.Package_Designer");
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                //Let dialog displayed handle it if unable to launch
                e.Handled = false;

				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVMethodDialog.OnHelpRequested",
					                                    "Exception when launching F1 help for the dialog",
                                                        0, ex);
                return;
            }
            // Marked handled only after help was shown; on failure Handled stays false so default
            // help handling can run.
            e.Handled = true;
        }

        #endregion

        #region helper routines

        /// <summary>
        /// Loads the method type, return type and pipelining state from PackageMethod. Setting
        /// SelectedIndex fires OnMethodTypeComboBox_SelectedIndexChanged, which then enables or
        /// disables the related controls.
        /// </summary>
        private void SetReturnTypeAndMethodType()
        {
            //Initialize the methodType comboBox and the EnableDiable the return dataType
            if(null == m_uilMethodDialog.PackageMethod)
            {
                m_returnTypeComboBox.Text = "NUMBER";
                SaveParamDataType(m_uilMethodDialog.PackageMethod.ReturnValue, "NUMBER", false);
                m_methodTypeComboBox.SelectedIndex = 0;
            }
            else
            {
                if(MethodType.Function == m_uilMethodDialog.PackageMethod.MethodType)
                {
                    string dateType = string.Empty;
                    bool exactMatchFoundForDataType = false;
                    // Derives the display text of the return type from ReturnValue. Its text is
                    // set and saved before the index change, so the handler's NUMBER default does
                    // not overwrite it.
                    GetDataTypeFromOmoParameter(m_uilMethodDialog.PackageMethod.ReturnValue, out dateType, out exactMatchFoundForDataType);
                    m_returnTypeComboBox.Text = dateType;
                    SaveParamDataType(m_uilMethodDialog.PackageMethod.ReturnValue, dateType, false);
                    // Index 0 is the "Function" item in InitializeComponent's item order.
                    m_methodTypeComboBox.SelectedIndex = 0;
                    // The stored pipelined flag is copied into the check box only when DBVersion
                    // is above 80; otherwise the box is disabled and left unchecked.
                    if(80 >= (int)m_uilMethodDialog.ConnCtx.UILConn.DBVersion)
                        m_pipelinedCheckBox.Enabled = false;
                    else
                        m_pipelinedCheckBox.Checked = m_uilMethodDialog.PackageMethod.Pipelined;
                }
                else
                {
                    // Index 1 is "Procedure"; the handler then disables the return type and
                    // pipelining controls.
                    m_methodTypeComboBox.SelectedIndex = 1;
                }
            }
        }

        /// <summary>
        /// This event handler is called back when the CurrentCell of the datagrid changes
        /// In this handler, we enable/disable the Move Up and Move Down button based on the
        /// Current row index of the DataGrid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDgCurrentCellChanged(object sender, System.EventArgs e)
        {
            // Any row or column change in the grid refreshes the up and down buttons for the new
            // current row.
            EnableDisableMoveBtn(m_parametersDataGrid, m_upButton, m_downButton);
        }
        #endregion

    }	// OracleUIVMethodDialog
}	// Oracle.VsDevTools
