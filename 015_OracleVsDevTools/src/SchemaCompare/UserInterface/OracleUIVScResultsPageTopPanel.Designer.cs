namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    public partial class OracleUIVScResultsPageTopPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripButton m_tbBtnSrcToTgt;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton m_tbBtnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSplitButton m_tbMenuExport;
        private System.Windows.Forms.ToolStripMenuItem m_tbMenuExpToEd;
        private System.Windows.Forms.ToolStripMenuItem m_tbMenuAddToDBprj;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton m_tbBtnOptions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSplitButton m_tbMenuFilters;
        private System.Windows.Forms.ToolStripMenuItem m_tbMenuItemFiltersAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem m_tbMenuItemFiltersDiffObj;
        private System.Windows.Forms.ToolStripMenuItem m_tbMenuItemFiltersMissObj;
        private System.Windows.Forms.ToolStripMenuItem m_tbMenuItemFiltersNewObj;
        private System.Windows.Forms.ToolStripMenuItem m_tbMenuItemFiltersEqObj;
        private System.Windows.Forms.ToolStripButton m_tbBtnCancel;
        private System.Windows.Forms.ToolStrip m_scResToolBar;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleUIVScResultsPageTopPanel));
            this.m_tbBtnCancel = new System.Windows.Forms.ToolStripButton();
            this.m_tbBtnSrcToTgt = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbBtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbMenuExport = new System.Windows.Forms.ToolStripSplitButton();
            this.m_tbMenuExpToEd = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tbMenuAddToDBprj = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbBtnOptions = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbMenuFilters = new System.Windows.Forms.ToolStripSplitButton();
            this.m_tbMenuItemFiltersAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_tbMenuItemFiltersDiffObj = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tbMenuItemFiltersMissObj = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tbMenuItemFiltersNewObj = new System.Windows.Forms.ToolStripMenuItem();
            this.m_tbMenuItemFiltersEqObj = new System.Windows.Forms.ToolStripMenuItem();
            this.m_scResToolBar = new System.Windows.Forms.ToolStrip();
            this.m_tsProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.m_treeGridPanel = new System.Windows.Forms.Panel();
            this.m_lblComparingResults = new System.Windows.Forms.Label();
            this.m_scResToolBar.SuspendLayout();
            this.m_treeGridPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tbBtnCancel
            // 
            this.m_tbBtnCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_tbBtnCancel.Image")));
            this.m_tbBtnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbBtnCancel.Name = "m_tbBtnCancel";
            this.m_tbBtnCancel.Size = new System.Drawing.Size(59, 22);
            this.m_tbBtnCancel.Text = "Cancel";
            // 
            // m_tbBtnSrcToTgt
            // 
            this.m_tbBtnSrcToTgt.Image = ((System.Drawing.Image)(resources.GetObject("m_tbBtnSrcToTgt.Image")));
            this.m_tbBtnSrcToTgt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbBtnSrcToTgt.Name = "m_tbBtnSrcToTgt";
            this.m_tbBtnSrcToTgt.Size = new System.Drawing.Size(110, 22);
            this.m_tbBtnSrcToTgt.Text = "Source To Target";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbBtnRefresh
            // 
            this.m_tbBtnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("m_tbBtnRefresh.Image")));
            this.m_tbBtnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbBtnRefresh.Name = "m_tbBtnRefresh";
            this.m_tbBtnRefresh.Size = new System.Drawing.Size(65, 22);
            this.m_tbBtnRefresh.Text = "Refresh";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbMenuExport
            // 
            this.m_tbMenuExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tbMenuExpToEd,
            this.m_tbMenuAddToDBprj});
            this.m_tbMenuExport.Image = ((System.Drawing.Image)(resources.GetObject("m_tbMenuExport.Image")));
            this.m_tbMenuExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbMenuExport.Name = "m_tbMenuExport";
            this.m_tbMenuExport.Size = new System.Drawing.Size(117, 22);
            this.m_tbMenuExport.Text = "Export To Editor";
            // 
            // m_tbMenuExpToEd
            // 
            this.m_tbMenuExpToEd.Name = "m_tbMenuExpToEd";
            this.m_tbMenuExpToEd.Size = new System.Drawing.Size(203, 22);
            this.m_tbMenuExpToEd.Text = "Export To Editor";
            // 
            // m_tbMenuAddToDBprj
            // 
            this.m_tbMenuAddToDBprj.Name = "m_tbMenuAddToDBprj";
            this.m_tbMenuAddToDBprj.Size = new System.Drawing.Size(203, 22);
            this.m_tbMenuAddToDBprj.Text = "Add to Database Project";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbBtnOptions
            // 
            this.m_tbBtnOptions.Image = ((System.Drawing.Image)(resources.GetObject("m_tbBtnOptions.Image")));
            this.m_tbBtnOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbBtnOptions.Name = "m_tbBtnOptions";
            this.m_tbBtnOptions.Size = new System.Drawing.Size(64, 22);
            this.m_tbBtnOptions.Text = "Options";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_tbMenuFilters
            // 
            this.m_tbMenuFilters.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tbMenuItemFiltersAll,
            this.toolStripSeparator5,
            this.m_tbMenuItemFiltersDiffObj,
            this.m_tbMenuItemFiltersEqObj,
            this.m_tbMenuItemFiltersMissObj,
            this.m_tbMenuItemFiltersNewObj});
            this.m_tbMenuFilters.Image = ((System.Drawing.Image)(resources.GetObject("m_tbMenuFilters.Image")));
            this.m_tbMenuFilters.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_tbMenuFilters.Name = "m_tbMenuFilters";
            this.m_tbMenuFilters.Size = new System.Drawing.Size(63, 22);
            this.m_tbMenuFilters.Text = "Filter";
            // 
            // m_tbMenuItemFiltersAll
            // 
            this.m_tbMenuItemFiltersAll.Name = "m_tbMenuItemFiltersAll";
            this.m_tbMenuItemFiltersAll.Size = new System.Drawing.Size(168, 22);
            this.m_tbMenuItemFiltersAll.Text = "All";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(165, 6);
            // 
            // m_tbMenuItemFiltersDiffObj
            // 
            this.m_tbMenuItemFiltersDiffObj.Checked = true;
            this.m_tbMenuItemFiltersDiffObj.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_tbMenuItemFiltersDiffObj.Name = "m_tbMenuItemFiltersDiffObj";
            this.m_tbMenuItemFiltersDiffObj.Size = new System.Drawing.Size(168, 22);
            this.m_tbMenuItemFiltersDiffObj.Text = "Different Objects";
            // 
            // m_tbMenuItemFiltersMissObj
            // 
            this.m_tbMenuItemFiltersMissObj.Name = "m_tbMenuItemFiltersMissObj";
            this.m_tbMenuItemFiltersMissObj.Size = new System.Drawing.Size(168, 22);
            this.m_tbMenuItemFiltersMissObj.Text = "Missing Objects";
            // 
            // m_tbMenuItemFiltersNewObj
            // 
            this.m_tbMenuItemFiltersNewObj.Name = "m_tbMenuItemFiltersNewObj";
            this.m_tbMenuItemFiltersNewObj.Size = new System.Drawing.Size(168, 22);
            this.m_tbMenuItemFiltersNewObj.Text = "New Objects";
            // 
            // m_tbMenuItemFiltersEqObj
            // 
            this.m_tbMenuItemFiltersEqObj.Name = "m_tbMenuItemFiltersEqObj";
            this.m_tbMenuItemFiltersEqObj.Size = new System.Drawing.Size(168, 22);
            this.m_tbMenuItemFiltersEqObj.Text = "Equal Objects";
            // 
            // m_scResToolBar
            // 
            this.m_scResToolBar.GripMargin = new System.Windows.Forms.Padding(0);
            this.m_scResToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_scResToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_tsProgressBar});
            this.m_scResToolBar.Location = new System.Drawing.Point(0, 0);
            this.m_scResToolBar.Name = "m_scResToolBar";
            this.m_scResToolBar.Padding = new System.Windows.Forms.Padding(0);
            this.m_scResToolBar.Size = new System.Drawing.Size(563, 26);
            this.m_scResToolBar.TabIndex = 0;
            // 
            // m_tsProgressBar
            // 
            this.m_tsProgressBar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_tsProgressBar.AutoToolTip = true;
            this.m_tsProgressBar.Margin = new System.Windows.Forms.Padding(4);
            this.m_tsProgressBar.MarqueeAnimationSpeed = 200;
            this.m_tsProgressBar.Name = "m_tsProgressBar";
            this.m_tsProgressBar.Size = new System.Drawing.Size(60, 18);
            this.m_tsProgressBar.Step = 5;
            this.m_tsProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // m_treeGridPanel
            // 
            this.m_treeGridPanel.Controls.Add(this.m_lblComparingResults);
            this.m_treeGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_treeGridPanel.Location = new System.Drawing.Point(0, 26);
            this.m_treeGridPanel.Name = "m_treeGridPanel";
            this.m_treeGridPanel.Size = new System.Drawing.Size(563, 388);
            this.m_treeGridPanel.TabIndex = 1;
            // 
            // m_lblComparingResults
            // 
            this.m_lblComparingResults.AutoSize = true;
            this.m_lblComparingResults.Location = new System.Drawing.Point(8, 27);
            this.m_lblComparingResults.Name = "m_lblComparingResults";
            this.m_lblComparingResults.Size = new System.Drawing.Size(116, 13);
            this.m_lblComparingResults.TabIndex = 0;
            this.m_lblComparingResults.Text = "Comparing Schemas ...";
            // 
            // OracleUIVScResultsPageTopPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_treeGridPanel);
            this.Controls.Add(this.m_scResToolBar);
            this.Name = "OracleUIVScResultsPageTopPanel";
            this.Size = new System.Drawing.Size(563, 414);
            this.m_scResToolBar.ResumeLayout(false);
            this.m_scResToolBar.PerformLayout();
            this.m_treeGridPanel.ResumeLayout(false);
            this.m_treeGridPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStripProgressBar m_tsProgressBar;
        private System.Windows.Forms.Panel m_treeGridPanel;
        private System.Windows.Forms.Label m_lblComparingResults;
    }
}
