/*
 * Serves as the base user control for panels in an ADDM document view. It fills its host, holds a
 * scrolling main panel that subclasses add controls to through AddControl, and keeps the owning
 * view. Content setup, closing and SQL tuning task completion are empty virtual hooks for
 * subclasses to override.
 */
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public class OracleUIVADDMPanelBase : System.Windows.Forms.UserControl
    {
        protected System.Windows.Forms.Panel m_mainPanel;
        private OracleUIVADDMDocView m_uiv;

        internal OracleUIVADDMPanelBase(OracleUIVADDMDocView uiv) : base()
        {
            m_uiv = uiv;
            this.InitializeComponent();
            // Docked to fill the host, so the auto-scrolling main panel follows the host's size.
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainPanel.AutoScroll = true;
        }
        internal void AddControl(System.Windows.Forms.Control control)
        {
            this.m_mainPanel.Controls.Add(control);
        }
        internal virtual void InitContent()
        { 
        }
        #region InitializeComponent
        private void InitializeComponent()
        {
            this.m_mainPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_mainPanel
            // 
            this.m_mainPanel.Location = new System.Drawing.Point(0, 0);
            this.m_mainPanel.Name = "m_mainPanel";
            this.m_mainPanel.Size = new System.Drawing.Size(404, 316);
            this.m_mainPanel.TabIndex = 0;
            // 
            // OracleUIVADDMPanelBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainPanel);
            this.Name = "OracleUIVADDMPanelBase";
            this.Size = new System.Drawing.Size(405, 317);
            this.ResumeLayout(false);

        }
        #endregion
        internal OracleUIVADDMDocView UIVDocView
        {
            get
            {
                return m_uiv;
            }
        }
        protected void OnDataGridView_SortCompare(object sender, System.Windows.Forms.DataGridViewSortCompareEventArgs sce)
        {

            // Benefit and Impact cells hold numbers as strings, so they are compared as decimals:
            // "9" sorts before "10", which a text comparison would reverse. Other columns keep the
            // grid's default sort.
            if (sce.Column.Name == "Benefit" || sce.Column.Name == "Impact")
            {
                //simple custom cell sort if the value is a string representation of a number
                sce.SortResult = decimal.Compare(decimal.Parse((string)sce.CellValue1), decimal.Parse((string)sce.CellValue2));
                sce.Handled = true;
            }

        }

        internal virtual void OnClosing()
        { 
        }
        internal virtual void OnSQLTuningTaskCompletion(SQLTuningAdvisorTaskExecution taskExec)
        { 
        }
    }
}
