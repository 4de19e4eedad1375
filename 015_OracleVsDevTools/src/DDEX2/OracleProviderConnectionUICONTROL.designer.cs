using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.VSHelp;
namespace Oracle.VsDevTools.DDEX2
{
  internal partial class OracleProviderConnectionUIControl
  {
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
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      this.m_vTNSNamesBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.m_vCategoryFilterConditionsCollectionBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.m_vCategoryFilterBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.m_vCategoryFilterPropertiesBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.m_vToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.m_copyDataSourceToClipboardButton = new System.Windows.Forms.Button();
      this.m_searchButton = new System.Windows.Forms.Button();
      this.m_vFiltersPage = new System.Windows.Forms.TabPage();
      this.m_vFilteredEntityLabel = new System.Windows.Forms.Label();
      this.m_vFilteredEntityCB = new System.Windows.Forms.ComboBox();
      this.m_vDisableFilterCheckBox = new System.Windows.Forms.CheckBox();
      this.m_vAnyConditionRB = new System.Windows.Forms.RadioButton();
      this.m_vAllConditionsRB = new System.Windows.Forms.RadioButton();
      this.m_vConditionsListGroup = new System.Windows.Forms.GroupBox();
      this.m_vConditionValueLabel = new System.Windows.Forms.Label();
      this.m_vConditionConditionLabel = new System.Windows.Forms.Label();
      this.m_vConditionPropertyLabel = new System.Windows.Forms.Label();
      this.m_vRemoveCondition = new System.Windows.Forms.Button();
      this.m_vUpdateCondition = new System.Windows.Forms.Button();
      this.m_vAddCondition = new System.Windows.Forms.Button();
      this.m_vConditionsGridView = new System.Windows.Forms.DataGridView();
      this.propertyGridDisplayStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.conditionGridDisplayStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.valueGridDisplayStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.m_vValueEditor = new OracleProviderValueEditor();
      this.m_vConditionEditor = new OracleProviderValueEditor();
      this.m_vPropertyEditor = new System.Windows.Forms.ComboBox();
      this.m_connectionDetailsTabPage = new System.Windows.Forms.TabPage();
      this.m_ezConnectPanel = new System.Windows.Forms.Panel();
      this.m_ezConnectDataSourceTextBox = new System.Windows.Forms.TextBox();
      this.m_ezConnectDataSourceLabel = new System.Windows.Forms.Label();
      this.m_ezConnectServiceNameTextBox = new System.Windows.Forms.TextBox();
      this.m_ezConnectServiceNameLabel = new System.Windows.Forms.Label();
      this.m_ezConnectPortTextBox = new System.Windows.Forms.TextBox();
      this.m_ezConnectPortLabel = new System.Windows.Forms.Label();
      this.m_ezConnectHostTextBox = new System.Windows.Forms.TextBox();
      this.m_ezConnectHostLabel = new System.Windows.Forms.Label();
      this.m_directConnectionPanel = new System.Windows.Forms.Panel();
      this.m_tnsConnectionPanel = new System.Windows.Forms.Panel();
      this.m_tnsAliasComboBox = new System.Windows.Forms.ComboBox();
      this.m_tnsDataSourceLabel = new System.Windows.Forms.Label();
      this.m_currentTnsFileTextBox = new System.Windows.Forms.TextBox();
      this.m_defaultFileLabel = new System.Windows.Forms.Label();
      this.m_connectionTypeLabel = new System.Windows.Forms.Label();
      this.m_connectionTypeComboBox = new System.Windows.Forms.ComboBox();
      this.m_specifyConnDetailsLabel = new System.Windows.Forms.Label();
      this.m_nativeAuthCheckBox = new System.Windows.Forms.CheckBox();
      this.m_userNameLabel = new System.Windows.Forms.Label();
      this.m_userNameTextBox = new System.Windows.Forms.TextBox();
      this.m_passwordTextBox = new System.Windows.Forms.TextBox();
      this.m_connectionNameTextBox = new System.Windows.Forms.TextBox();
      this.m_passwordLabel = new System.Windows.Forms.Label();
      this.m_savePasswordCheckBox = new System.Windows.Forms.CheckBox();
      this.m_roleCheckBox = new System.Windows.Forms.CheckBox();
      this.m_connectionNameLabel = new System.Windows.Forms.Label();
      this.m_dataSourceNameLabel = new System.Windows.Forms.Label();
      this.m_tabControl = new System.Windows.Forms.TabControl();
      this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.m_vConnectionPropertiesBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.m_vConnectionDataPropertiesBindingSource = new System.Windows.Forms.BindingSource(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.m_vTNSNamesBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterConditionsCollectionBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterPropertiesBindingSource)).BeginInit();
      this.m_vFiltersPage.SuspendLayout();
      this.m_vConditionsListGroup.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_vConditionsGridView)).BeginInit();
      this.m_connectionDetailsTabPage.SuspendLayout();
      this.m_ezConnectPanel.SuspendLayout();
      this.m_tnsConnectionPanel.SuspendLayout();
      this.m_tabControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_vConnectionPropertiesBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_vConnectionDataPropertiesBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // m_vCategoryFilterConditionsCollectionBindingSource
      // 
      this.m_vCategoryFilterConditionsCollectionBindingSource.DataMember = "FilterConditionsCollection";
      this.m_vCategoryFilterConditionsCollectionBindingSource.DataSource = this.m_vCategoryFilterBindingSource;
      this.m_vCategoryFilterConditionsCollectionBindingSource.PositionChanged += new System.EventHandler(this.ProcessSelectedConditionChanged);
      // 
      // m_vCategoryFilterBindingSource
      // 
      this.m_vCategoryFilterBindingSource.DataSource = typeof(OracleCategoryFilter);
      // 
      // m_vCategoryFilterPropertiesBindingSource
      // 
      this.m_vCategoryFilterPropertiesBindingSource.DataMember = "CategoryFilterPropertyDescriptors";
      this.m_vCategoryFilterPropertiesBindingSource.DataSource = this.m_vCategoryFilterBindingSource;
      // 
      // m_copyDataSourceToClipboardButton
      // 
      this.m_copyDataSourceToClipboardButton.Location = new System.Drawing.Point(359, 88);
      this.m_copyDataSourceToClipboardButton.Name = "m_copyDataSourceToClipboardButton";
      this.m_copyDataSourceToClipboardButton.Size = new System.Drawing.Size(26, 23);
      this.m_copyDataSourceToClipboardButton.TabIndex = 75;
      this.m_vToolTip.SetToolTip(this.m_copyDataSourceToClipboardButton, "##Copy data source to clipboard");
      this.m_copyDataSourceToClipboardButton.UseVisualStyleBackColor = true;
      this.m_copyDataSourceToClipboardButton.Click += new System.EventHandler(this.OnClientCopyDataSourceToClipboard);
      // 
      // m_searchButton
      // 
      this.m_searchButton.Enabled = false;
      this.m_searchButton.Location = new System.Drawing.Point(310, 84);
      this.m_searchButton.Name = "m_searchButton";
      this.m_searchButton.Size = new System.Drawing.Size(75, 23);
      this.m_searchButton.TabIndex = 62;
      this.m_searchButton.Text = "#Search...";
      this.m_vToolTip.SetToolTip(this.m_searchButton, "#Search for ");
      this.m_searchButton.UseVisualStyleBackColor = true;
      this.m_searchButton.Click += new System.EventHandler(this.OnClickSearchButton);
      // 
      // m_vFiltersPage
      // 
      this.m_vFiltersPage.Controls.Add(this.m_vFilteredEntityLabel);
      this.m_vFiltersPage.Controls.Add(this.m_vFilteredEntityCB);
      this.m_vFiltersPage.Controls.Add(this.m_vDisableFilterCheckBox);
      this.m_vFiltersPage.Controls.Add(this.m_vAnyConditionRB);
      this.m_vFiltersPage.Controls.Add(this.m_vAllConditionsRB);
      this.m_vFiltersPage.Controls.Add(this.m_vConditionsListGroup);
      this.m_vFiltersPage.Location = new System.Drawing.Point(4, 22);
      this.m_vFiltersPage.Name = "m_vFiltersPage";
      this.m_vFiltersPage.Padding = new System.Windows.Forms.Padding(3);
      this.m_vFiltersPage.Size = new System.Drawing.Size(427, 362);
      this.m_vFiltersPage.TabIndex = 2;
      this.m_vFiltersPage.Text = "Filters";
      this.m_vFiltersPage.UseVisualStyleBackColor = true;
      // 
      // m_vFilteredEntityLabel
      // 
      this.m_vFilteredEntityLabel.AutoSize = true;
      this.m_vFilteredEntityLabel.Location = new System.Drawing.Point(17, 14);
      this.m_vFilteredEntityLabel.Name = "m_vFilteredEntityLabel";
      this.m_vFilteredEntityLabel.Size = new System.Drawing.Size(92, 13);
      this.m_vFilteredEntityLabel.TabIndex = 0;
      this.m_vFilteredEntityLabel.Text = "S&elect a collection";
      // 
      // m_vFilteredEntityCB
      // 
      this.m_vFilteredEntityCB.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.m_vFilteredEntityCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_vFilteredEntityCB.FormattingEnabled = true;
      this.m_vFilteredEntityCB.Location = new System.Drawing.Point(149, 11);
      this.m_vFilteredEntityCB.Name = "m_vFilteredEntityCB";
      this.m_vFilteredEntityCB.Size = new System.Drawing.Size(141, 22);
      this.m_vFilteredEntityCB.TabIndex = 1;
      this.m_vFilteredEntityCB.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ProcessDrawItemEntityToFilter);
      this.m_vFilteredEntityCB.SelectionChangeCommitted += new System.EventHandler(this.ProcessSelectionChangeCommittedEntityToFilter);
      // 
      // m_vDisableFilterCheckBox
      // 
      this.m_vDisableFilterCheckBox.AutoSize = true;
      this.m_vDisableFilterCheckBox.Location = new System.Drawing.Point(17, 45);
      this.m_vDisableFilterCheckBox.Name = "m_vDisableFilterCheckBox";
      this.m_vDisableFilterCheckBox.Size = new System.Drawing.Size(87, 17);
      this.m_vDisableFilterCheckBox.TabIndex = 2;
      this.m_vDisableFilterCheckBox.Text = "&Disable Filter";
      this.m_vDisableFilterCheckBox.UseVisualStyleBackColor = true;
      // 
      // m_vAnyConditionRB
      // 
      this.m_vAnyConditionRB.AutoSize = true;
      this.m_vAnyConditionRB.Location = new System.Drawing.Point(206, 69);
      this.m_vAnyConditionRB.Name = "m_vAnyConditionRB";
      this.m_vAnyConditionRB.Size = new System.Drawing.Size(75, 17);
      this.m_vAnyConditionRB.TabIndex = 4;
      this.m_vAnyConditionRB.TabStop = true;
      this.m_vAnyConditionRB.Text = "Match a&ny";
      this.m_vAnyConditionRB.UseVisualStyleBackColor = true;
      // 
      // m_vAllConditionsRB
      // 
      this.m_vAllConditionsRB.AutoSize = true;
      this.m_vAllConditionsRB.Checked = true;
      this.m_vAllConditionsRB.Location = new System.Drawing.Point(17, 68);
      this.m_vAllConditionsRB.Name = "m_vAllConditionsRB";
      this.m_vAllConditionsRB.Size = new System.Drawing.Size(67, 17);
      this.m_vAllConditionsRB.TabIndex = 3;
      this.m_vAllConditionsRB.TabStop = true;
      this.m_vAllConditionsRB.Text = "Match a&ll";
      this.m_vAllConditionsRB.UseVisualStyleBackColor = true;
      this.m_vAllConditionsRB.CheckedChanged += new System.EventHandler(this.ProcessMatchAllCheckedChanged);
      // 
      // m_vConditionsListGroup
      // 
      this.m_vConditionsListGroup.Controls.Add(this.m_vConditionValueLabel);
      this.m_vConditionsListGroup.Controls.Add(this.m_vConditionConditionLabel);
      this.m_vConditionsListGroup.Controls.Add(this.m_vConditionPropertyLabel);
      this.m_vConditionsListGroup.Controls.Add(this.m_vRemoveCondition);
      this.m_vConditionsListGroup.Controls.Add(this.m_vUpdateCondition);
      this.m_vConditionsListGroup.Controls.Add(this.m_vAddCondition);
      this.m_vConditionsListGroup.Controls.Add(this.m_vConditionsGridView);
      this.m_vConditionsListGroup.Controls.Add(this.m_vValueEditor);
      this.m_vConditionsListGroup.Controls.Add(this.m_vConditionEditor);
      this.m_vConditionsListGroup.Controls.Add(this.m_vPropertyEditor);
      this.m_vConditionsListGroup.Location = new System.Drawing.Point(7, 92);
      this.m_vConditionsListGroup.Name = "m_vConditionsListGroup";
      this.m_vConditionsListGroup.Size = new System.Drawing.Size(411, 262);
      this.m_vConditionsListGroup.TabIndex = 5;
      this.m_vConditionsListGroup.TabStop = false;
      this.m_vConditionsListGroup.Text = "Find items in the collection matching these criteria";
      // 
      // m_vConditionValueLabel
      // 
      this.m_vConditionValueLabel.AutoSize = true;
      this.m_vConditionValueLabel.Location = new System.Drawing.Point(244, 17);
      this.m_vConditionValueLabel.Name = "m_vConditionValueLabel";
      this.m_vConditionValueLabel.Size = new System.Drawing.Size(37, 13);
      this.m_vConditionValueLabel.TabIndex = 4;
      this.m_vConditionValueLabel.Text = "&Value:";
      // 
      // m_vConditionConditionLabel
      // 
      this.m_vConditionConditionLabel.AutoSize = true;
      this.m_vConditionConditionLabel.Location = new System.Drawing.Point(125, 17);
      this.m_vConditionConditionLabel.Name = "m_vConditionConditionLabel";
      this.m_vConditionConditionLabel.Size = new System.Drawing.Size(56, 13);
      this.m_vConditionConditionLabel.TabIndex = 2;
      this.m_vConditionConditionLabel.Text = "Cond&ition:";
      // 
      // m_vConditionPropertyLabel
      // 
      this.m_vConditionPropertyLabel.AutoSize = true;
      this.m_vConditionPropertyLabel.Location = new System.Drawing.Point(5, 17);
      this.m_vConditionPropertyLabel.Name = "m_vConditionPropertyLabel";
      this.m_vConditionPropertyLabel.Size = new System.Drawing.Size(53, 13);
      this.m_vConditionPropertyLabel.TabIndex = 0;
      this.m_vConditionPropertyLabel.Text = "&Property:";
      // 
      // m_vRemoveCondition
      // 
      this.m_vRemoveCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_vRemoveCondition.Location = new System.Drawing.Point(208, 233);
      this.m_vRemoveCondition.Name = "m_vRemoveCondition";
      this.m_vRemoveCondition.Size = new System.Drawing.Size(75, 23);
      this.m_vRemoveCondition.TabIndex = 9;
      this.m_vRemoveCondition.Text = "&Remove";
      this.m_vRemoveCondition.UseVisualStyleBackColor = true;
      this.m_vRemoveCondition.Click += new System.EventHandler(this.ProcessRemoveCondition);
      // 
      // m_vUpdateCondition
      // 
      this.m_vUpdateCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_vUpdateCondition.Location = new System.Drawing.Point(111, 233);
      this.m_vUpdateCondition.Name = "m_vUpdateCondition";
      this.m_vUpdateCondition.Size = new System.Drawing.Size(75, 23);
      this.m_vUpdateCondition.TabIndex = 8;
      this.m_vUpdateCondition.Text = "&Update";
      this.m_vUpdateCondition.UseVisualStyleBackColor = true;
      this.m_vUpdateCondition.Click += new System.EventHandler(this.ProcessUpdateCondition);
      // 
      // m_vAddCondition
      // 
      this.m_vAddCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_vAddCondition.Location = new System.Drawing.Point(10, 233);
      this.m_vAddCondition.Name = "m_vAddCondition";
      this.m_vAddCondition.Size = new System.Drawing.Size(75, 23);
      this.m_vAddCondition.TabIndex = 7;
      this.m_vAddCondition.Text = "&Add";
      this.m_vAddCondition.UseVisualStyleBackColor = true;
      this.m_vAddCondition.Click += new System.EventHandler(this.ProcessAddCondition);
      // 
      // m_vConditionsGridView
      // 
      this.m_vConditionsGridView.AllowUserToAddRows = false;
      this.m_vConditionsGridView.AllowUserToDeleteRows = false;
      this.m_vConditionsGridView.AllowUserToResizeRows = false;
      this.m_vConditionsGridView.BackgroundColor = System.Drawing.SystemColors.Window;
      this.m_vConditionsGridView.CausesValidation = false;
      this.m_vConditionsGridView.ColumnHeadersHeight = 25;
      this.m_vConditionsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.m_vConditionsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.propertyGridDisplayStringDataGridViewTextBoxColumn,
            this.conditionGridDisplayStringDataGridViewTextBoxColumn,
            this.valueGridDisplayStringDataGridViewTextBoxColumn});
      this.m_vConditionsGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
      this.m_vConditionsGridView.EnableHeadersVisualStyles = false;
      this.m_vConditionsGridView.Location = new System.Drawing.Point(8, 71);
      this.m_vConditionsGridView.MultiSelect = false;
      this.m_vConditionsGridView.Name = "m_vConditionsGridView";
      this.m_vConditionsGridView.ReadOnly = true;
      dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.m_vConditionsGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.m_vConditionsGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
      this.m_vConditionsGridView.RowTemplate.ReadOnly = true;
      this.m_vConditionsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.m_vConditionsGridView.Size = new System.Drawing.Size(396, 152);
      this.m_vConditionsGridView.TabIndex = 6;
      // 
      // propertyGridDisplayStringDataGridViewTextBoxColumn
      // 
      this.propertyGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "PropertyGridDisplayString";
      this.propertyGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "Property";
      this.propertyGridDisplayStringDataGridViewTextBoxColumn.Name = "propertyGridDisplayStringDataGridViewTextBoxColumn";
      this.propertyGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
      this.propertyGridDisplayStringDataGridViewTextBoxColumn.Width = 150;
      // 
      // conditionGridDisplayStringDataGridViewTextBoxColumn
      // 
      this.conditionGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "ConditionGridDisplayString";
      this.conditionGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "Condition";
      this.conditionGridDisplayStringDataGridViewTextBoxColumn.Name = "conditionGridDisplayStringDataGridViewTextBoxColumn";
      this.conditionGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // valueGridDisplayStringDataGridViewTextBoxColumn
      // 
      this.valueGridDisplayStringDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.valueGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "ValueGridDisplayString";
      this.valueGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "Value";
      this.valueGridDisplayStringDataGridViewTextBoxColumn.Name = "valueGridDisplayStringDataGridViewTextBoxColumn";
      this.valueGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // m_vValueEditor
      // 
      this.m_vValueEditor.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
      this.m_vValueEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_vValueEditor.ForeColor = System.Drawing.SystemColors.ControlText;
      this.m_vValueEditor.Location = new System.Drawing.Point(247, 36);
      this.m_vValueEditor.Name = "m_vValueEditor";
      this.m_vValueEditor.Size = new System.Drawing.Size(156, 21);
      this.m_vValueEditor.TabIndex = 5;
      // 
      // m_vConditionEditor
      // 
      this.m_vConditionEditor.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
      this.m_vConditionEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.m_vConditionEditor.ForeColor = System.Drawing.SystemColors.ControlText;
      this.m_vConditionEditor.Location = new System.Drawing.Point(127, 36);
      this.m_vConditionEditor.Name = "m_vConditionEditor";
      this.m_vConditionEditor.Size = new System.Drawing.Size(114, 21);
      this.m_vConditionEditor.TabIndex = 3;
      // 
      // m_vPropertyEditor
      // 
      this.m_vPropertyEditor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_vPropertyEditor.DropDownWidth = 152;
      this.m_vPropertyEditor.FormattingEnabled = true;
      this.m_vPropertyEditor.Location = new System.Drawing.Point(7, 36);
      this.m_vPropertyEditor.Name = "m_vPropertyEditor";
      this.m_vPropertyEditor.Size = new System.Drawing.Size(114, 21);
      this.m_vPropertyEditor.TabIndex = 1;
      this.m_vPropertyEditor.SelectionChangeCommitted += new System.EventHandler(this.ProcessSelectionChangeCommittedProperty);
      // 
      // m_connectionDetailsTabPage
      // 
      this.m_connectionDetailsTabPage.Controls.Add(this.m_ezConnectPanel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_directConnectionPanel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_tnsConnectionPanel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_connectionTypeLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_connectionTypeComboBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_specifyConnDetailsLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_nativeAuthCheckBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_userNameLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_userNameTextBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_passwordTextBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_connectionNameTextBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_passwordLabel);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_savePasswordCheckBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_roleCheckBox);
      this.m_connectionDetailsTabPage.Controls.Add(this.m_connectionNameLabel);
      this.m_connectionDetailsTabPage.Location = new System.Drawing.Point(4, 22);
      this.m_connectionDetailsTabPage.Name = "m_connectionDetailsTabPage";
      this.m_connectionDetailsTabPage.Size = new System.Drawing.Size(427, 362);
      this.m_connectionDetailsTabPage.TabIndex = 0;
      this.m_connectionDetailsTabPage.Text = "Connection Details";
      this.m_connectionDetailsTabPage.Validated += new System.EventHandler(this.ProcessConnectionDetailsPageValidated);
      // 
      // m_ezConnectPanel
      // 
      this.m_ezConnectPanel.Controls.Add(this.m_copyDataSourceToClipboardButton);
      this.m_ezConnectPanel.Controls.Add(this.m_ezConnectDataSourceTextBox);
      this.m_ezConnectPanel.Controls.Add(this.m_ezConnectDataSourceLabel);
      this.m_ezConnectPanel.Controls.Add(this.m_ezConnectServiceNameTextBox);
      this.m_ezConnectPanel.Controls.Add(this.m_ezConnectServiceNameLabel);
      this.m_ezConnectPanel.Controls.Add(this.m_ezConnectPortTextBox);
      this.m_ezConnectPanel.Controls.Add(this.m_ezConnectPortLabel);
      this.m_ezConnectPanel.Controls.Add(this.m_ezConnectHostTextBox);
      this.m_ezConnectPanel.Controls.Add(this.m_ezConnectHostLabel);
      this.m_ezConnectPanel.Location = new System.Drawing.Point(21, 25);
      this.m_ezConnectPanel.Name = "m_ezConnectPanel";
      this.m_ezConnectPanel.Size = new System.Drawing.Size(399, 117);
      this.m_ezConnectPanel.TabIndex = 71;
      this.m_ezConnectPanel.Visible = false;
      // 
      // m_ezConnectDataSourceTextBox
      // 
      this.m_ezConnectDataSourceTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_ezConnectDataSourceTextBox.Location = new System.Drawing.Point(192, 89);
      this.m_ezConnectDataSourceTextBox.Name = "m_ezConnectDataSourceTextBox";
      this.m_ezConnectDataSourceTextBox.ReadOnly = true;
      this.m_ezConnectDataSourceTextBox.Size = new System.Drawing.Size(161, 21);
      this.m_ezConnectDataSourceTextBox.TabIndex = 74;
      // 
      // m_ezConnectDataSourceLabel
      // 
      this.m_ezConnectDataSourceLabel.AutoSize = true;
      this.m_ezConnectDataSourceLabel.Location = new System.Drawing.Point(5, 92);
      this.m_ezConnectDataSourceLabel.Name = "m_ezConnectDataSourceLabel";
      this.m_ezConnectDataSourceLabel.Size = new System.Drawing.Size(114, 13);
      this.m_ezConnectDataSourceLabel.TabIndex = 73;
      this.m_ezConnectDataSourceLabel.Text = "##Data source name:";
      // 
      // m_ezConnectServiceNameTextBox
      // 
      this.m_ezConnectServiceNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_ezConnectServiceNameTextBox.Location = new System.Drawing.Point(192, 61);
      this.m_ezConnectServiceNameTextBox.Name = "m_ezConnectServiceNameTextBox";
      this.m_ezConnectServiceNameTextBox.Size = new System.Drawing.Size(193, 21);
      this.m_ezConnectServiceNameTextBox.TabIndex = 72;
      this.m_ezConnectServiceNameTextBox.TextChanged += new System.EventHandler(this.ProcessTextChangedEZConnectTextBox);
      // 
      // m_ezConnectServiceNameLabel
      // 
      this.m_ezConnectServiceNameLabel.AutoSize = true;
      this.m_ezConnectServiceNameLabel.Location = new System.Drawing.Point(5, 64);
      this.m_ezConnectServiceNameLabel.Name = "m_ezConnectServiceNameLabel";
      this.m_ezConnectServiceNameLabel.Size = new System.Drawing.Size(200, 13);
      this.m_ezConnectServiceNameLabel.TabIndex = 71;
      this.m_ezConnectServiceNameLabel.Text = "##Database service name (e.g. ORCL):";
      // 
      // m_ezConnectPortTextBox
      // 
      this.m_ezConnectPortTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_ezConnectPortTextBox.Location = new System.Drawing.Point(192, 33);
      this.m_ezConnectPortTextBox.Name = "m_ezConnectPortTextBox";
      this.m_ezConnectPortTextBox.Size = new System.Drawing.Size(193, 21);
      this.m_ezConnectPortTextBox.TabIndex = 70;
      this.m_ezConnectPortTextBox.TextChanged += new System.EventHandler(this.ProcessTextChangedEZConnectTextBox);
      this.m_ezConnectPortTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPressEzConnectPortTextBox);
      // 
      // m_ezConnectPortLabel
      // 
      this.m_ezConnectPortLabel.AutoSize = true;
      this.m_ezConnectPortLabel.Location = new System.Drawing.Point(5, 36);
      this.m_ezConnectPortLabel.Name = "m_ezConnectPortLabel";
      this.m_ezConnectPortLabel.Size = new System.Drawing.Size(86, 13);
      this.m_ezConnectPortLabel.TabIndex = 69;
      this.m_ezConnectPortLabel.Text = "##Port number:";
      // 
      // m_ezConnectHostTextBox
      // 
      this.m_ezConnectHostTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_ezConnectHostTextBox.Location = new System.Drawing.Point(192, 5);
      this.m_ezConnectHostTextBox.Name = "m_ezConnectHostTextBox";
      this.m_ezConnectHostTextBox.Size = new System.Drawing.Size(193, 21);
      this.m_ezConnectHostTextBox.TabIndex = 68;
      this.m_ezConnectHostTextBox.TextChanged += new System.EventHandler(this.ProcessTextChangedEZConnectTextBox);
      // 
      // m_ezConnectHostLabel
      // 
      this.m_ezConnectHostLabel.AutoSize = true;
      this.m_ezConnectHostLabel.Location = new System.Drawing.Point(5, 5);
      this.m_ezConnectHostLabel.Name = "m_ezConnectHostLabel";
      this.m_ezConnectHostLabel.Size = new System.Drawing.Size(126, 13);
      this.m_ezConnectHostLabel.TabIndex = 67;
      this.m_ezConnectHostLabel.Text = "##Database host name:";
      // 
      // m_directConnectionPanel
      // 
      this.m_directConnectionPanel.Location = new System.Drawing.Point(373, 7);
      this.m_directConnectionPanel.Name = "m_directConnectionPanel";
      this.m_directConnectionPanel.Size = new System.Drawing.Size(50, 36);
      this.m_directConnectionPanel.TabIndex = 70;
      this.m_directConnectionPanel.Visible = false;
      // 
      // m_tnsConnectionPanel
      // 
      this.m_tnsConnectionPanel.Controls.Add(this.m_tnsAliasComboBox);
      this.m_tnsConnectionPanel.Controls.Add(this.m_tnsDataSourceLabel);
      this.m_tnsConnectionPanel.Controls.Add(this.m_currentTnsFileTextBox);
      this.m_tnsConnectionPanel.Controls.Add(this.m_searchButton);
      this.m_tnsConnectionPanel.Controls.Add(this.m_defaultFileLabel);
      this.m_tnsConnectionPanel.Location = new System.Drawing.Point(21, 197);
      this.m_tnsConnectionPanel.Name = "m_tnsConnectionPanel";
      this.m_tnsConnectionPanel.Size = new System.Drawing.Size(399, 137);
      this.m_tnsConnectionPanel.TabIndex = 69;
      this.m_tnsConnectionPanel.Visible = false;
      // 
      // m_tnsAliasComboBox
      // 
      this.m_tnsAliasComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_tnsAliasComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_tnsAliasComboBox.ItemHeight = 13;
      this.m_tnsAliasComboBox.Location = new System.Drawing.Point(6, 36);
      this.m_tnsAliasComboBox.MaxDropDownItems = 7;
      this.m_tnsAliasComboBox.Name = "m_tnsAliasComboBox";
      this.m_tnsAliasComboBox.Size = new System.Drawing.Size(379, 21);
      this.m_tnsAliasComboBox.Sorted = true;
      this.m_tnsAliasComboBox.TabIndex = 59;
      this.m_tnsAliasComboBox.SelectedIndexChanged += new System.EventHandler(this.ProcessSelectedIndexChangedTnsDataSourceComboBox);
      // 
      // m_tnsDataSourceLabel
      // 
      this.m_tnsDataSourceLabel.AutoSize = true;
      this.m_tnsDataSourceLabel.Location = new System.Drawing.Point(3, 20);
      this.m_tnsDataSourceLabel.Name = "m_tnsDataSourceLabel";
      this.m_tnsDataSourceLabel.Size = new System.Drawing.Size(114, 13);
      this.m_tnsDataSourceLabel.TabIndex = 58;
      this.m_tnsDataSourceLabel.Text = "##Data source name:";
      // 
      // m_currentTnsFileTextBox
      // 
      this.m_currentTnsFileTextBox.Location = new System.Drawing.Point(6, 86);
      this.m_currentTnsFileTextBox.Name = "m_currentTnsFileTextBox";
      this.m_currentTnsFileTextBox.ReadOnly = true;
      this.m_currentTnsFileTextBox.Size = new System.Drawing.Size(298, 21);
      this.m_currentTnsFileTextBox.TabIndex = 61;
      // 
      // m_defaultFileLabel
      // 
      this.m_defaultFileLabel.AutoSize = true;
      this.m_defaultFileLabel.Location = new System.Drawing.Point(3, 70);
      this.m_defaultFileLabel.Name = "m_defaultFileLabel";
      this.m_defaultFileLabel.Size = new System.Drawing.Size(172, 13);
      this.m_defaultFileLabel.TabIndex = 60;
      this.m_defaultFileLabel.Text = "##Tnsnames.ora currently in use:";
      // 
      // m_connectionTypeLabel
      // 
      this.m_connectionTypeLabel.AutoSize = true;
      this.m_connectionTypeLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_connectionTypeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_connectionTypeLabel.Location = new System.Drawing.Point(9, 174);
      this.m_connectionTypeLabel.Name = "m_connectionTypeLabel";
      this.m_connectionTypeLabel.Size = new System.Drawing.Size(108, 13);
      this.m_connectionTypeLabel.TabIndex = 56;
      this.m_connectionTypeLabel.Text = "##Connection Type:";
      this.m_connectionTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_connectionTypeComboBox
      // 
      this.m_connectionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_connectionTypeComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_connectionTypeComboBox.ItemHeight = 13;
      this.m_connectionTypeComboBox.Location = new System.Drawing.Point(192, 170);
      this.m_connectionTypeComboBox.Name = "m_connectionTypeComboBox";
      this.m_connectionTypeComboBox.Size = new System.Drawing.Size(214, 21);
      this.m_connectionTypeComboBox.TabIndex = 57;
      this.m_connectionTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.ProcessSelectedIndexChangedConnectionTypeComboBox);
      // 
      // m_specifyConnDetailsLabel
      // 
      this.m_specifyConnDetailsLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_specifyConnDetailsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_specifyConnDetailsLabel.Location = new System.Drawing.Point(9, 9);
      this.m_specifyConnDetailsLabel.Name = "m_specifyConnDetailsLabel";
      this.m_specifyConnDetailsLabel.Size = new System.Drawing.Size(322, 23);
      this.m_specifyConnDetailsLabel.TabIndex = 0;
      this.m_specifyConnDetailsLabel.Text = "Specify the following details to add a new connection.";
      this.m_specifyConnDetailsLabel.UseMnemonic = false;
      // 
      // m_nativeAuthCheckBox
      // 
      this.m_nativeAuthCheckBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_nativeAuthCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_nativeAuthCheckBox.Location = new System.Drawing.Point(9, 32);
      this.m_nativeAuthCheckBox.Name = "m_nativeAuthCheckBox";
      this.m_nativeAuthCheckBox.Size = new System.Drawing.Size(279, 21);
      this.m_nativeAuthCheckBox.TabIndex = 15;
      this.m_nativeAuthCheckBox.Text = "Use &Windows integrated authentication";
      this.m_nativeAuthCheckBox.CheckedChanged += new System.EventHandler(this.ProcessNativeAuthCheckBoxCheckedChanged);
      // 
      // m_userNameLabel
      // 
      this.m_userNameLabel.AutoSize = true;
      this.m_userNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_userNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_userNameLabel.Location = new System.Drawing.Point(9, 65);
      this.m_userNameLabel.Name = "m_userNameLabel";
      this.m_userNameLabel.Size = new System.Drawing.Size(62, 13);
      this.m_userNameLabel.TabIndex = 25;
      this.m_userNameLabel.Text = "&User name:";
      this.m_userNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_userNameTextBox
      // 
      this.m_userNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_userNameTextBox.Location = new System.Drawing.Point(192, 62);
      this.m_userNameTextBox.Name = "m_userNameTextBox";
      this.m_userNameTextBox.Size = new System.Drawing.Size(217, 21);
      this.m_userNameTextBox.TabIndex = 30;
      this.m_userNameTextBox.TextChanged += new System.EventHandler(this.ProcessUserNameTextBoxTextChanged);
      this.m_userNameTextBox.LostFocus += new System.EventHandler(this.ProcessUserNameTextBoxLostFocus);
      // 
      // m_passwordTextBox
      // 
      this.m_passwordTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_passwordTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_passwordTextBox.Location = new System.Drawing.Point(192, 94);
      this.m_passwordTextBox.Name = "m_passwordTextBox";
      this.m_passwordTextBox.PasswordChar = '*';
      this.m_passwordTextBox.Size = new System.Drawing.Size(217, 21);
      this.m_passwordTextBox.TabIndex = 40;
      // 
      // m_connectionNameTextBox
      // 
      this.m_connectionNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_connectionNameTextBox.Location = new System.Drawing.Point(192, 335);
      this.m_connectionNameTextBox.Name = "m_connectionNameTextBox";
      this.m_connectionNameTextBox.Size = new System.Drawing.Size(214, 21);
      this.m_connectionNameTextBox.TabIndex = 85;
      // 
      // m_passwordLabel
      // 
      this.m_passwordLabel.AutoSize = true;
      this.m_passwordLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_passwordLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_passwordLabel.Location = new System.Drawing.Point(9, 97);
      this.m_passwordLabel.Name = "m_passwordLabel";
      this.m_passwordLabel.Size = new System.Drawing.Size(57, 13);
      this.m_passwordLabel.TabIndex = 35;
      this.m_passwordLabel.Text = "&Password:";
      this.m_passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_savePasswordCheckBox
      // 
      this.m_savePasswordCheckBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_savePasswordCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_savePasswordCheckBox.Location = new System.Drawing.Point(192, 121);
      this.m_savePasswordCheckBox.Name = "m_savePasswordCheckBox";
      this.m_savePasswordCheckBox.Size = new System.Drawing.Size(217, 21);
      this.m_savePasswordCheckBox.TabIndex = 45;
      this.m_savePasswordCheckBox.Text = "&Save password";
      // 
      // m_roleCheckBox
      // 
      this.m_roleCheckBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_roleCheckBox.Location = new System.Drawing.Point(9, 144);
      this.m_roleCheckBox.Name = "m_roleCheckBox";
      this.m_roleCheckBox.Size = new System.Drawing.Size(300, 21);
      this.m_roleCheckBox.TabIndex = 55;
      this.m_roleCheckBox.Text = "##Connect as SYSDBA role";
      this.m_roleCheckBox.CheckedChanged += new System.EventHandler(this.ProcessCheckedChangedRoleCheckBox);
      // 
      // m_connectionNameLabel
      // 
      this.m_connectionNameLabel.AutoSize = true;
      this.m_connectionNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_connectionNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_connectionNameLabel.Location = new System.Drawing.Point(10, 343);
      this.m_connectionNameLabel.Name = "m_connectionNameLabel";
      this.m_connectionNameLabel.Size = new System.Drawing.Size(94, 13);
      this.m_connectionNameLabel.TabIndex = 80;
      this.m_connectionNameLabel.Text = "&Connection name:";
      this.m_connectionNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_dataSourceNameLabel
      // 
      this.m_dataSourceNameLabel.AutoSize = true;
      this.m_dataSourceNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_dataSourceNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_dataSourceNameLabel.Location = new System.Drawing.Point(3, 21);
      this.m_dataSourceNameLabel.Name = "m_dataSourceNameLabel";
      this.m_dataSourceNameLabel.Size = new System.Drawing.Size(98, 13);
      this.m_dataSourceNameLabel.TabIndex = 5;
      this.m_dataSourceNameLabel.Text = "&Data source name:";
      this.m_dataSourceNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_tabControl
      // 
      this.m_tabControl.Controls.Add(this.m_connectionDetailsTabPage);
      this.m_tabControl.Controls.Add(this.m_vFiltersPage);
      this.m_tabControl.Location = new System.Drawing.Point(3, 3);
      this.m_tabControl.Name = "m_tabControl";
      this.m_tabControl.SelectedIndex = 0;
      this.m_tabControl.Size = new System.Drawing.Size(435, 388);
      this.m_tabControl.TabIndex = 0;
      this.m_tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.ProcessSelectingTabPage);
      this.m_tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.ProcessSelectedFiltersPage);
      // 
      // dataGridViewTextBoxColumn1
      // 
      this.dataGridViewTextBoxColumn1.DataPropertyName = "PropertyGridDisplayString";
      this.dataGridViewTextBoxColumn1.HeaderText = "Property";
      this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
      this.dataGridViewTextBoxColumn1.Width = 150;
      // 
      // dataGridViewTextBoxColumn2
      // 
      this.dataGridViewTextBoxColumn2.DataPropertyName = "ConditionGridDisplayString";
      this.dataGridViewTextBoxColumn2.HeaderText = "Condition";
      this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
      // 
      // dataGridViewTextBoxColumn3
      // 
      this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.dataGridViewTextBoxColumn3.DataPropertyName = "ValueGridDisplayString";
      this.dataGridViewTextBoxColumn3.HeaderText = "Value";
      this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
      // 
      // m_vConnectionPropertiesBindingSource
      // 
      this.m_vConnectionPropertiesBindingSource.DataSource = typeof(OracleProviderConnectionProperties);
      // 
      // m_vConnectionDataPropertiesBindingSource
      // 
      this.m_vConnectionDataPropertiesBindingSource.DataSource = typeof(OracleConnectionDataProperties);
      // 
      // OracleProviderConnectionUIControl
      // 
      this.Controls.Add(this.m_tabControl);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.Name = "OracleProviderConnectionUIControl";
      this.Size = new System.Drawing.Size(447, 404);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProcessHelpRequested);
      this.ParentChanged += new System.EventHandler(this.ProcessParentChanged);
      ((System.ComponentModel.ISupportInitialize)(this.m_vTNSNamesBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterConditionsCollectionBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_vCategoryFilterPropertiesBindingSource)).EndInit();
      this.m_vFiltersPage.ResumeLayout(false);
      this.m_vFiltersPage.PerformLayout();
      this.m_vConditionsListGroup.ResumeLayout(false);
      this.m_vConditionsListGroup.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_vConditionsGridView)).EndInit();
      this.m_connectionDetailsTabPage.ResumeLayout(false);
      this.m_connectionDetailsTabPage.PerformLayout();
      this.m_ezConnectPanel.ResumeLayout(false);
      this.m_ezConnectPanel.PerformLayout();
      this.m_tnsConnectionPanel.ResumeLayout(false);
      this.m_tnsConnectionPanel.PerformLayout();
      this.m_tabControl.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_vConnectionPropertiesBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_vConnectionDataPropertiesBindingSource)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #region Variables

    // Connection UI Input State
    internal class OracleConnectionUIControlInputState
    {
      #region Instance Variables

      // Apply Filters shortcut
      private bool m_vStartWithApplyFiltersTab = false;

      // Trace Filters
      private OracleFilterCategoryType m_vSelectedFilterEntity = OracleFilterCategoryType.Undefined;

      // last hierarchy view shown in Trace
      private string m_vSelectedHierarchyView = "Objects";

      #endregion Instance Variables

      #region Constructor

      public OracleConnectionUIControlInputState()
      {
      }

      #endregion Constructor

      #region Value Accessors

      public bool StartWithApplyFiltersTab
      {
        get
        {
          return m_vStartWithApplyFiltersTab;
        }
        set
        {
          m_vStartWithApplyFiltersTab = value;
        }
      }

      public OracleFilterCategoryType SelectedFilterEntity
      {
        get
        {
          return m_vSelectedFilterEntity;
        }
        set
        {
          m_vSelectedFilterEntity = value;
        }
      }

      public string SelectedHierarchyView
      {
        get
        {
          return m_vSelectedHierarchyView;
        }
        set
        {
          m_vSelectedHierarchyView = value;
        }
      }
      #endregion Value Accessors
    }

    private bool m_vConnectionSchemasUpToDate = false;
    private string m_vInitialConnectionString;
    private bool m_vPrevRole = false;
    private System.ComponentModel.PropertyDescriptor m_vLastSelectedFilterProperty;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip m_vToolTip;
    private System.Windows.Forms.TabPage m_vFiltersPage;
    private System.Windows.Forms.Label m_vFilteredEntityLabel;
    private System.Windows.Forms.ComboBox m_vFilteredEntityCB;
    private System.Windows.Forms.CheckBox m_vDisableFilterCheckBox;
    private System.Windows.Forms.RadioButton m_vAnyConditionRB;
    private System.Windows.Forms.RadioButton m_vAllConditionsRB;
    private System.Windows.Forms.GroupBox m_vConditionsListGroup;
    private System.Windows.Forms.Label m_vConditionValueLabel;
    private System.Windows.Forms.Label m_vConditionConditionLabel;
    private System.Windows.Forms.Label m_vConditionPropertyLabel;
    private System.Windows.Forms.Button m_vRemoveCondition;
    private System.Windows.Forms.Button m_vUpdateCondition;
    private System.Windows.Forms.Button m_vAddCondition;
    private System.Windows.Forms.DataGridView m_vConditionsGridView;
    private System.Windows.Forms.DataGridViewTextBoxColumn propertyGridDisplayStringDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn conditionGridDisplayStringDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn valueGridDisplayStringDataGridViewTextBoxColumn;
    internal OracleProviderValueEditor m_vValueEditor;
    internal OracleProviderValueEditor m_vConditionEditor;
    internal System.Windows.Forms.ComboBox m_vPropertyEditor;

    private System.Windows.Forms.TabPage m_connectionDetailsTabPage;
    private System.Windows.Forms.Label m_specifyConnDetailsLabel;
    private System.Windows.Forms.Label m_dataSourceNameLabel;
    private System.Windows.Forms.CheckBox m_nativeAuthCheckBox;
    private System.Windows.Forms.Label m_userNameLabel;
    private System.Windows.Forms.TextBox m_userNameTextBox;
    private System.Windows.Forms.TextBox m_passwordTextBox;
    private System.Windows.Forms.TextBox m_connectionNameTextBox;
    private System.Windows.Forms.Label m_passwordLabel;
    private System.Windows.Forms.CheckBox m_savePasswordCheckBox;
    private System.Windows.Forms.CheckBox m_roleCheckBox;
    private System.Windows.Forms.Label m_connectionNameLabel;
    private System.Windows.Forms.TabControl m_tabControl;
    private System.Windows.Forms.BindingSource m_vConnectionPropertiesBindingSource;
    private System.Windows.Forms.BindingSource m_vConnectionDataPropertiesBindingSource;
    private System.Windows.Forms.BindingSource m_vTNSNamesBindingSource;
    private System.Windows.Forms.BindingSource m_vCategoryFilterBindingSource;
    private System.Windows.Forms.BindingSource m_vCategoryFilterConditionsCollectionBindingSource;
    private System.Windows.Forms.BindingSource m_vCategoryFilterPropertiesBindingSource;
    private System.Windows.Forms.Label m_connectionTypeLabel;
    private System.Windows.Forms.ComboBox m_connectionTypeComboBox;
    private System.Windows.Forms.Panel m_tnsConnectionPanel;
    private System.Windows.Forms.Label m_defaultFileLabel;
    private System.Windows.Forms.Panel m_directConnectionPanel;
    private System.Windows.Forms.Panel m_ezConnectPanel;
    private System.Windows.Forms.TextBox m_ezConnectDataSourceTextBox;
    private System.Windows.Forms.Label m_ezConnectDataSourceLabel;
    private System.Windows.Forms.TextBox m_ezConnectServiceNameTextBox;
    private System.Windows.Forms.Label m_ezConnectServiceNameLabel;
    private System.Windows.Forms.TextBox m_ezConnectPortTextBox;
    private System.Windows.Forms.Label m_ezConnectPortLabel;
    private System.Windows.Forms.TextBox m_ezConnectHostTextBox;
    private System.Windows.Forms.Label m_ezConnectHostLabel;
    private System.Windows.Forms.Button m_copyDataSourceToClipboardButton;
    private ComboBox m_tnsAliasComboBox;
    private Label m_tnsDataSourceLabel;
    private TextBox m_currentTnsFileTextBox;
    private Button m_searchButton;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;

    #endregion
  }
}
