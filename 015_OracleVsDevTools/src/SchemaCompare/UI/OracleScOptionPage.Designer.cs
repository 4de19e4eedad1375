namespace Oracle.VsDevTools.SchemaCompare.UI
{
    partial class OracleScOptionPage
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_vObjectsHierarchyLabel = new System.Windows.Forms.Label();
            this.m_vObjectsHierarchy = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // m_vObjectsHierarchyLabel
            // 
            this.m_vObjectsHierarchyLabel.AutoSize = true;
            this.m_vObjectsHierarchyLabel.Location = new System.Drawing.Point(13, 10);
            this.m_vObjectsHierarchyLabel.Name = "m_vObjectsHierarchyLabel";
            this.m_vObjectsHierarchyLabel.Size = new System.Drawing.Size(92, 13);
            this.m_vObjectsHierarchyLabel.TabIndex = 4;
            this.m_vObjectsHierarchyLabel.Text = "&Objects hierarchy:";
            // 
            // m_vObjectsHierarchy
            // 
            this.m_vObjectsHierarchy.CheckBoxes = true;
            this.m_vObjectsHierarchy.Location = new System.Drawing.Point(13, 29);
            this.m_vObjectsHierarchy.Name = "m_vObjectsHierarchy";
            this.m_vObjectsHierarchy.Size = new System.Drawing.Size(336, 199);
            this.m_vObjectsHierarchy.TabIndex = 5;
            this.m_vObjectsHierarchy.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.ProcessAfterCheck);

            // 
            // OracleScOptionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.m_vObjectsHierarchyLabel);
            this.Controls.Add(this.m_vObjectsHierarchy);
            this.Name = "OracleScOptionPage";
            this.Size = new System.Drawing.Size(364, 250);
            this.Load += new System.EventHandler(this.ProcessLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_vObjectsHierarchyLabel;
        private System.Windows.Forms.TreeView m_vObjectsHierarchy;
    }
}
