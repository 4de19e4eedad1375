namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    partial class OracleUIVScObjectTypesOptionsPage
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_parentPanel = new System.Windows.Forms.Panel();
            this.m_parentGrpBox = new System.Windows.Forms.GroupBox();
            this.m_lblScOT = new System.Windows.Forms.Label();
            this.m_btnSelectAll = new System.Windows.Forms.Button();
            this.m_btnClearAll = new System.Windows.Forms.Button();
            this.m_clbObjectTypes = new OracleUIVScObjectTypesCheckedListBox();
            this.m_parentPanel.SuspendLayout();
            this.m_parentGrpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_parentPanel
            // 
            this.m_parentPanel.Controls.Add(this.m_parentGrpBox);
            this.m_parentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_parentPanel.Location = new System.Drawing.Point(0, 0);
            this.m_parentPanel.Name = "m_parentPanel";
            this.m_parentPanel.Size = new System.Drawing.Size(395, 295);
            this.m_parentPanel.TabIndex = 4;
            // 
            // m_parentGrpBox
            // 
            this.m_parentGrpBox.Controls.Add(this.m_btnClearAll);
            this.m_parentGrpBox.Controls.Add(this.m_btnSelectAll);
            this.m_parentGrpBox.Controls.Add(this.m_lblScOT);
            this.m_parentGrpBox.Controls.Add(this.m_clbObjectTypes);
            this.m_parentGrpBox.Location = new System.Drawing.Point(0, 0);
            this.m_parentGrpBox.Name = "m_parentGrpBox";
            this.m_parentGrpBox.Size = new System.Drawing.Size(395, 286);
            this.m_parentGrpBox.TabIndex = 6;
            this.m_parentGrpBox.TabStop = false;
            this.m_parentGrpBox.Text = "Schema Compare Object Types";
            // 
            // m_lblScOT
            // 
            this.m_lblScOT.Location = new System.Drawing.Point(11, 22);
            this.m_lblScOT.Name = "m_lblScOT";
            this.m_lblScOT.Size = new System.Drawing.Size(184, 17);
            this.m_lblScOT.TabIndex = 1;
            this.m_lblScOT.Text = "Display the selected Object Types :";
            // 
            // m_clbObjectTypes
            // 
            this.m_clbObjectTypes.CheckOnClick = true;
            this.m_clbObjectTypes.Location = new System.Drawing.Point(14, 42);
            this.m_clbObjectTypes.Name = "ObjectTypes";
            this.m_clbObjectTypes.Size = new System.Drawing.Size(367, 215);
            this.m_clbObjectTypes.TabIndex = 4;
            // 
            // m_btnSelectAll
            // 
            this.m_btnSelectAll.Location = new System.Drawing.Point(13, 255);
            this.m_btnSelectAll.Name = "m_btnSelectAll";
            this.m_btnSelectAll.Size = new System.Drawing.Size(75, 23);
            this.m_btnSelectAll.TabIndex = 5;
            this.m_btnSelectAll.Text = "Select All";
            this.m_btnSelectAll.UseVisualStyleBackColor = true;
            // 
            // m_btnClearAll
            // 
            this.m_btnClearAll.Location = new System.Drawing.Point(95, 255);
            this.m_btnClearAll.Name = "m_btnClearAll";
            this.m_btnClearAll.Size = new System.Drawing.Size(75, 23);
            this.m_btnClearAll.TabIndex = 6;
            this.m_btnClearAll.Text = "Clear All";
            this.m_btnClearAll.UseVisualStyleBackColor = true;
            // 
            // OracleUIVScObjectTypesOptionsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_parentPanel);
            this.Name = "OracleUIVScObjectTypesOptionsPage";
            this.Size = new System.Drawing.Size(395, 295);
            this.m_parentPanel.ResumeLayout(false);
            this.m_parentGrpBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel m_parentPanel;
        private OracleUIVScObjectTypesCheckedListBox m_clbObjectTypes;
        private System.Windows.Forms.GroupBox m_parentGrpBox;
        private System.Windows.Forms.Label m_lblScOT;
        private System.Windows.Forms.Button m_btnSelectAll;
        private System.Windows.Forms.Button m_btnClearAll;
    }
}
