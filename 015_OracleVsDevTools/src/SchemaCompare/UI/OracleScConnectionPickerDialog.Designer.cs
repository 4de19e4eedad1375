namespace Oracle.VsDevTools.SchemaCompare.UI
{
    using System;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Data;
    using Microsoft.VisualStudio.Data.Framework;
    using Microsoft.VisualStudio.Data.Services;

    using Oracle.VsDevTools.DDEX2;
    partial class OracleScConnectionPickerDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.m_vSourceSchemaGroup = new System.Windows.Forms.GroupBox();
            this.m_vSourceSchemaSources = new System.Windows.Forms.ComboBox();
            this.m_vEditSourceConnection = new System.Windows.Forms.Button();
            this.m_vNewConnection = new System.Windows.Forms.Button();
            this.m_vOk = new System.Windows.Forms.Button();
            this.m_vCancel = new System.Windows.Forms.Button();
            this.m_vCompareOptions = new System.Windows.Forms.GroupBox();
            this.m_vIgnoreSchemaName = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_vObjectsSelection = new System.Windows.Forms.CheckedListBox();
            this.m_vTargetSchemaGroup = new System.Windows.Forms.GroupBox();
            this.m_vTargetSchemaSources = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_vComparisonDialogLabel = new System.Windows.Forms.Label();
            this.m_vEditTargetConnection = new System.Windows.Forms.Button();
            this.m_vSourceSchemaGroup.SuspendLayout();
            this.m_vCompareOptions.SuspendLayout();
            this.m_vTargetSchemaGroup.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_vSourceSchemaGroup
            // 
            this.m_vSourceSchemaGroup.AutoSize = true;
            this.m_vSourceSchemaGroup.Controls.Add(this.m_vSourceSchemaSources);
            this.m_vSourceSchemaGroup.Controls.Add(this.m_vEditSourceConnection);
            this.m_vSourceSchemaGroup.Location = new System.Drawing.Point(12, 39);
            this.m_vSourceSchemaGroup.Name = "m_vSourceSchemaGroup";
            this.m_vSourceSchemaGroup.Size = new System.Drawing.Size(197, 99);
            this.m_vSourceSchemaGroup.TabIndex = 0;
            this.m_vSourceSchemaGroup.TabStop = false;
            this.m_vSourceSchemaGroup.Text = "&Source schema:";
            // 
            // m_vSourceSchemaSources
            // 
            this.m_vSourceSchemaSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_vSourceSchemaSources.FormattingEnabled = true;
            this.m_vSourceSchemaSources.Location = new System.Drawing.Point(9, 21);
            this.m_vSourceSchemaSources.Name = "m_vSourceSchemaSources";
            this.m_vSourceSchemaSources.Size = new System.Drawing.Size(182, 21);
            this.m_vSourceSchemaSources.TabIndex = 0;
            this.m_vSourceSchemaSources.SelectionChangeCommitted += new System.EventHandler(this.SchemaSource_SelectionChangeCommited);
            // 
            // m_vEditSourceConnection
            // 
            this.m_vEditSourceConnection.Location = new System.Drawing.Point(9, 57);
            this.m_vEditSourceConnection.Name = "m_vEditSourceConnection";
            this.m_vEditSourceConnection.Size = new System.Drawing.Size(121, 23);
            this.m_vEditSourceConnection.TabIndex = 2;
            this.m_vEditSourceConnection.Text = "&Edit Connection...";
            this.m_vEditSourceConnection.UseVisualStyleBackColor = true;
            this.m_vEditSourceConnection.Click += new System.EventHandler(this.EditConnection_Click);
            // 
            // m_vNewConnection
            // 
            this.m_vNewConnection.Location = new System.Drawing.Point(21, 266);
            this.m_vNewConnection.Name = "m_vNewConnection";
            this.m_vNewConnection.Size = new System.Drawing.Size(121, 23);
            this.m_vNewConnection.TabIndex = 3;
            this.m_vNewConnection.Text = "&New Connection...";
            this.m_vNewConnection.UseVisualStyleBackColor = true;
            this.m_vNewConnection.Click += new System.EventHandler(this.NewConnection_Click);
            // 
            // m_vOk
            // 
            this.m_vOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_vOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_vOk.Location = new System.Drawing.Point(168, 307);
            this.m_vOk.Name = "m_vOk";
            this.m_vOk.Size = new System.Drawing.Size(75, 23);
            this.m_vOk.TabIndex = 5;
            this.m_vOk.Text = "&OK";
            this.m_vOk.UseVisualStyleBackColor = true;
            // 
            // m_vCancel
            // 
            this.m_vCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_vCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_vCancel.Location = new System.Drawing.Point(261, 307);
            this.m_vCancel.Name = "m_vCancel";
            this.m_vCancel.Size = new System.Drawing.Size(75, 23);
            this.m_vCancel.TabIndex = 6;
            this.m_vCancel.Text = "&Cancel";
            this.m_vCancel.UseVisualStyleBackColor = true;
            // 
            // m_vCompareOptions
            // 
            this.m_vCompareOptions.AutoSize = true;
            this.m_vCompareOptions.Controls.Add(this.m_vIgnoreSchemaName);
            this.m_vCompareOptions.Controls.Add(this.label2);
            this.m_vCompareOptions.Controls.Add(this.m_vObjectsSelection);
            this.m_vCompareOptions.Location = new System.Drawing.Point(229, 39);
            this.m_vCompareOptions.Name = "m_vCompareOptions";
            this.m_vCompareOptions.Size = new System.Drawing.Size(264, 250);
            this.m_vCompareOptions.TabIndex = 4;
            this.m_vCompareOptions.TabStop = false;
            this.m_vCompareOptions.Text = "Compare options";
            // 
            // m_vIgnoreSchemaName
            // 
            this.m_vIgnoreSchemaName.AutoSize = true;
            this.m_vIgnoreSchemaName.Location = new System.Drawing.Point(11, 213);
            this.m_vIgnoreSchemaName.Name = "m_vIgnoreSchemaName";
            this.m_vIgnoreSchemaName.Size = new System.Drawing.Size(128, 17);
            this.m_vIgnoreSchemaName.TabIndex = 2;
            this.m_vIgnoreSchemaName.Text = "&Ignore schema name ";
            this.m_vIgnoreSchemaName.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "&Objects";
            // 
            // m_vObjectsSelection
            // 
            this.m_vObjectsSelection.CheckOnClick = true;
            this.m_vObjectsSelection.FormattingEnabled = true;
            this.m_vObjectsSelection.Items.AddRange(new object[] {
            "Tables",
            "Views",
            "Procedures",
            "Functions",
            "Packages",
            "Triggers",
            "Synonyms",
            "Sequences",
            "Database Links",
            "User Defined Types",
            "XML Schemas"});
            this.m_vObjectsSelection.Location = new System.Drawing.Point(10, 41);
            this.m_vObjectsSelection.MultiColumn = true;
            this.m_vObjectsSelection.Name = "m_vObjectsSelection";
            this.m_vObjectsSelection.Size = new System.Drawing.Size(245, 154);
            this.m_vObjectsSelection.TabIndex = 1;
            // 
            // m_vTargetSchemaGroup
            // 
            this.m_vTargetSchemaGroup.AutoSize = true;
            this.m_vTargetSchemaGroup.Controls.Add(this.m_vTargetSchemaSources);
            this.m_vTargetSchemaGroup.Controls.Add(this.m_vEditTargetConnection);
            this.m_vTargetSchemaGroup.Location = new System.Drawing.Point(12, 146);
            this.m_vTargetSchemaGroup.Name = "m_vTargetSchemaGroup";
            this.m_vTargetSchemaGroup.Size = new System.Drawing.Size(197, 101);
            this.m_vTargetSchemaGroup.TabIndex = 1;
            this.m_vTargetSchemaGroup.TabStop = false;
            this.m_vTargetSchemaGroup.Text = "&Target schema:";
            // 
            // m_vTargetSchemaSources
            // 
            this.m_vTargetSchemaSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_vTargetSchemaSources.FormattingEnabled = true;
            this.m_vTargetSchemaSources.Location = new System.Drawing.Point(9, 19);
            this.m_vTargetSchemaSources.Name = "m_vTargetSchemaSources";
            this.m_vTargetSchemaSources.Size = new System.Drawing.Size(182, 21);
            this.m_vTargetSchemaSources.TabIndex = 0;
            this.m_vTargetSchemaSources.SelectionChangeCommitted += new System.EventHandler(this.SchemaSource_SelectionChangeCommited);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_vComparisonDialogLabel);
            this.groupBox1.Location = new System.Drawing.Point(12, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(481, 31);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            // 
            // m_vComparisonDialogLabel
            // 
            this.m_vComparisonDialogLabel.AutoSize = true;
            this.m_vComparisonDialogLabel.Location = new System.Drawing.Point(9, 11);
            this.m_vComparisonDialogLabel.Name = "m_vComparisonDialogLabel";
            this.m_vComparisonDialogLabel.Size = new System.Drawing.Size(393, 13);
            this.m_vComparisonDialogLabel.TabIndex = 0;
            this.m_vComparisonDialogLabel.Text = "Compares the selected object collections between the source and target schemas";
            // 
            // m_vEditTargetConnection
            // 
            this.m_vEditTargetConnection.Location = new System.Drawing.Point(9, 59);
            this.m_vEditTargetConnection.Name = "m_vEditTargetConnection";
            this.m_vEditTargetConnection.Size = new System.Drawing.Size(121, 23);
            this.m_vEditTargetConnection.TabIndex = 2;
            this.m_vEditTargetConnection.Text = "&Edit Connection...";
            this.m_vEditTargetConnection.UseVisualStyleBackColor = true;
            this.m_vEditTargetConnection.Click += new System.EventHandler(this.EditConnection_Click);
            // 
            // OracleScConnectionPickerDialog
            // 
            this.AcceptButton = this.m_vOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_vCancel;
            this.ClientSize = new System.Drawing.Size(505, 342);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_vNewConnection);
            this.Controls.Add(this.m_vCompareOptions);
            this.Controls.Add(this.m_vTargetSchemaGroup);
            this.Controls.Add(this.m_vSourceSchemaGroup);
            this.Controls.Add(this.m_vCancel);
            this.Controls.Add(this.m_vOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 27);
            this.Name = "OracleScConnectionPickerDialog";
            this.ShowInTaskbar = false;
            this.Text = "Schema comparison dialog";
            this.m_vSourceSchemaGroup.ResumeLayout(false);
            this.m_vCompareOptions.ResumeLayout(false);
            this.m_vCompareOptions.PerformLayout();
            this.m_vTargetSchemaGroup.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox m_vSourceSchemaGroup;
        private System.Windows.Forms.Button m_vEditSourceConnection;
        private System.Windows.Forms.ComboBox m_vSourceSchemaSources;
        private System.Windows.Forms.Button m_vNewConnection;
        private System.Windows.Forms.Button m_vOk;
        private System.Windows.Forms.Button m_vCancel;
        private System.Windows.Forms.GroupBox m_vCompareOptions;
        private System.Windows.Forms.CheckBox m_vIgnoreSchemaName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckedListBox m_vObjectsSelection;
        private System.Windows.Forms.GroupBox m_vTargetSchemaGroup;
        private System.Windows.Forms.ComboBox m_vTargetSchemaSources;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label m_vComparisonDialogLabel;
        private System.Windows.Forms.Button m_vEditTargetConnection;
        private IVsDataExplorerConnection[] m_vOracleExplorerConnections;
        private System.Windows.Forms.BindingSource m_vSourcesBindingSource;
        private System.Windows.Forms.BindingSource m_vTargetsBindingSource;


    }
}
