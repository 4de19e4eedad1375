/*
 * Serves as the base user control for panels in an ADDM document view. It fills its host and puts
 * added controls into an inner panel that fills the control and scrolls. It keeps the owning view,
 * and it gives subclasses empty virtual hooks for content setup, closing, and SQL tuning task
 * completion. It also supplies a grid sort comparer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  public class OracleUIVADDMPanelBase: UserControl
  {
    private OracleUIVADDMDocView m_uiv;
    protected System.Windows.Forms.Panel m_mainPanel;

    internal OracleUIVADDMPanelBase( OracleUIVADDMDocView uiv)
    {
      m_uiv = uiv;
      InitializeComponent();
      this.Dock = DockStyle.Fill;
      m_mainPanel.Dock = DockStyle.Fill;
      m_mainPanel.AutoScroll = true;
    }

    internal void AddControl(System.Windows.Forms.Control control)
    {
       m_mainPanel.Controls.Add(control);
    }

    internal virtual void InitContent()
    {
    }

		private void InitializeComponent()
		{
      this.m_mainPanel = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      // 
      // m_mainPanel
      // 
      this.m_mainPanel.Location = new System.Drawing.Point( 0, 0 );
      this.m_mainPanel.Name = "m_mainPanel";
      this.m_mainPanel.Size = new System.Drawing.Size( 404, 316 );
      this.m_mainPanel.TabIndex = 0;
      // 
      // OracleUIVADDMPanelBase
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.m_mainPanel );
      this.Name = "OracleUIVADDMPanelBase";
      this.Size = new System.Drawing.Size( 405, 317 );
      this.ResumeLayout( false );

		}

    internal OracleUIVADDMDocView UIVDocView
    {
      get { return  m_uiv; }
    }


    /// <summary>
    /// Benefit and Impact cells are compared as decimals, so "10" sorts after "9". Other columns
    /// keep the default sort, and a value that is not a string or does not parse throws.
    /// </summary>
    protected void OnDataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs sce)
    {
      if (sce.Column.Name == "Benefit" || sce.Column.Name == "Impact")
      {
        sce.SortResult = decimal.Compare(decimal.Parse((string)sce.CellValue1), decimal.Parse((string)sce.CellValue2));
        sce.Handled = true;
      }
    }


    internal virtual void OnClosing()
    {
    }
    internal virtual void OnSQLTuningTaskCompletion(Management.Omo.SQLTuningAdvisorTaskExecution taskExec)
    {
    }

  }
}
