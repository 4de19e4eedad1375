/*
 * Builds the Tools/Options page on which the user picks which execution plan details to show, kept
 * as one bit mask. Row i of the checked list stands for entry i of m_arrExplainPlanItems. Reading
 * turns a stored mask into check marks, and writing sums the flags of checked rows back into a
 * mask. The constructor builds the controls, loads the resource captions, stores the package that
 * F1 help needs, and then reads the stored value.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualStudio.VSHelp;
using System.Text;

namespace Oracle.VsDevTools
{
  internal class OracleUIVOptionsExplainPlanPage : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Each member is a distinct power of two, so adding the checked flags gives the same result as
    /// OR-ing them.
    /// </summary>
    internal enum ExplainPlan
    {
      Optimizer       = 1,
      Cost            = 2,
      Cardinality     = 4,
      Bytes           = 8,
      PartitionStart  = 16,
      PartitionStop   = 32,
      CPUCost         = 64,
      IOCost          = 128,
      AccessPredicate = 256,
      FilterPredicate = 512,
      Time            = 1024,
      // the default when nothing is stored: every column of the plan table
      PLAN_TABLE      = Optimizer | Cost | Cardinality | Bytes | PartitionStart | PartitionStop | CPUCost | IOCost | AccessPredicate | FilterPredicate | Time
    }

    private class ExplainPlanItem
    {
      internal ExplainPlanItem(string item, ExplainPlan val)
      {
        strItem = item;
        expValue = val;
      }

      internal string strItem;
      internal ExplainPlan expValue;
    }

    OracleVSGPkg m_vsgPkg = null;

    System.Windows.Forms.GroupBox m_gbViewDetailsGroupBox;
    System.Windows.Forms.Label m_lViewDetailsLabel;
    System.Windows.Forms.CheckedListBox m_clbViewDetailsCheckedListBox;

    /// <summary>
    /// The order of this array fixes the order of the rows in the list. GetExplainPlanValue and
    /// SetExplainPlanValue both rely on row index equaling array index.
    /// </summary>
    private ExplainPlanItem[] m_arrExplainPlanItems = {
          new ExplainPlanItem(PlanTableDDF.ColumnHeader.OPTIMIZER, ExplainPlan.Optimizer),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.COST, ExplainPlan.Cost),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.CARDINALITY, ExplainPlan.Cardinality),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.BYTES, ExplainPlan.Bytes),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.PARTITION_START, ExplainPlan.PartitionStart),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.PARTITION_STOP, ExplainPlan.PartitionStop),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.CPU_COST, ExplainPlan.CPUCost),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.IO_COST, ExplainPlan.IOCost),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.ACCESS_PREDICATES, ExplainPlan.AccessPredicate),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.FILTER_PREDICATES, ExplainPlan.FilterPredicate),
        new ExplainPlanItem(PlanTableDDF.ColumnHeader.TIME, ExplainPlan.Time)
        };
    private void InitializeComponent()
    {
      this.m_gbViewDetailsGroupBox = new System.Windows.Forms.GroupBox();
      this.m_lViewDetailsLabel = new System.Windows.Forms.Label();
      this.m_clbViewDetailsCheckedListBox = new System.Windows.Forms.CheckedListBox();
      this.m_gbViewDetailsGroupBox.SuspendLayout();
      this.SuspendLayout();
      this.m_gbViewDetailsGroupBox.Controls.Add(this.m_lViewDetailsLabel);
      this.m_gbViewDetailsGroupBox.Controls.Add(this.m_clbViewDetailsCheckedListBox);
      this.m_gbViewDetailsGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_gbViewDetailsGroupBox.Location = new System.Drawing.Point(0, 0);
      this.m_gbViewDetailsGroupBox.Name = "m_gbViewDetailsGroupBox";
      this.m_gbViewDetailsGroupBox.Size = new System.Drawing.Size(395, 236);
      this.m_gbViewDetailsGroupBox.TabIndex = 5;
      this.m_gbViewDetailsGroupBox.TabStop = false;
      this.m_gbViewDetailsGroupBox.Text = "Explain Plan Options";
      this.m_lViewDetailsLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_lViewDetailsLabel.Location = new System.Drawing.Point(11, 17);
      this.m_lViewDetailsLabel.Name = "m_lViewDetailsLabel";
      this.m_lViewDetailsLabel.Size = new System.Drawing.Size(373, 17);
      this.m_lViewDetailsLabel.TabIndex = 6;
      this.m_lViewDetailsLabel.Text = "Display the following execution plan details:";
      this.m_lViewDetailsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_clbViewDetailsCheckedListBox.BackColor = System.Drawing.SystemColors.Window;
      this.m_clbViewDetailsCheckedListBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_clbViewDetailsCheckedListBox.CheckOnClick = true;
      this.m_clbViewDetailsCheckedListBox.HorizontalScrollbar = true;
      this.m_clbViewDetailsCheckedListBox.Location = new System.Drawing.Point(14, 37);
      this.m_clbViewDetailsCheckedListBox.Name = "m_clbViewDetailsCheckedListBox";
      this.m_clbViewDetailsCheckedListBox.Size = new System.Drawing.Size(367, 185);
      this.m_clbViewDetailsCheckedListBox.TabIndex = 7;
      this.m_clbViewDetailsCheckedListBox.ThreeDCheckBoxes = true;
      this.ClientSize = new System.Drawing.Size(395, 238);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.Controls.Add(this.m_gbViewDetailsGroupBox);
      this.Name = "OracleUIVOptionsExplainPlanPage";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      this.m_gbViewDetailsGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    private void OnHelpRequested(object sender, HelpEventArgs helpevent)
    {
      try
      {
        // If m_vsgPkg is null, the resulting exception is caught below and logged, and the help
        // request is left unhandled.
        Microsoft.VisualStudio.VSHelp.Help vsHelpObject = m_vsgPkg.ServiceProvider.GetHelp();

        if (vsHelpObject != null)
        {
          vsHelpObject.DisplayTopicFromF1Keyword("VS.ToolsOptionsPages.Oracle_Developer_Tools.Query_Window");
          helpevent.Handled = true;
        }
      }
      catch(Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        helpevent.Handled=false;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsExplainPlanPage.OnHelpRequested", "Exception when launching F1 help for Explain Plan Tools/Options page", 0, e);
      }
    }

    private void InitializeFromResourceFile()
    {
      m_gbViewDetailsGroupBox.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionExplainPlanSettings);
      m_lViewDetailsLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionExplainPlanViewDetails);
    }

    /// <summary>
    /// Sums the flags of the checked rows. For example, with COST (2) and BYTES (8) checked the
    /// result is 10. With nothing checked it is 0.
    /// </summary>
    private uint GetExplainPlanValue()
    {
      uint retval=0;

      foreach (int i in m_clbViewDetailsCheckedListBox.CheckedIndices)
      {
        retval += (uint)m_arrExplainPlanItems[i].expValue;
      }

      return retval;
    }

    private void SetExplainPlanValue(uint explainPlanValue)
    {
      // The first call fills the empty list with one row per array entry, and later calls only
      // update the check marks on the existing rows.
      if(m_clbViewDetailsCheckedListBox.Items.Count>0)
      {
        for(int i=0;i< m_arrExplainPlanItems.Length;i++)
        {
          ExplainPlanItem explainPlanItem = m_arrExplainPlanItems[i];

          // A row is checked when its flag bit is set in the mask. For example, 10 checks only
          // COST and BYTES, and PLAN_TABLE checks all eleven rows.
          m_clbViewDetailsCheckedListBox.SetItemChecked( i,  (explainPlanValue&(uint)explainPlanItem.expValue) == 0 ? false : true );
        }
      }    
      else
      {
        for(int i=0;i< m_arrExplainPlanItems.Length;i++)
        {
          ExplainPlanItem explainPlanItem = m_arrExplainPlanItems[i];
          m_clbViewDetailsCheckedListBox.Items.Add( explainPlanItem.strItem, (explainPlanValue&(uint)explainPlanItem.expValue) == 0 ? false : true );
        }
      }
    }

    internal OracleUIVOptionsExplainPlanPage(OracleVSGPkg vsgpkg)
    {
      InitializeComponent();

      InitializeFromResourceFile();

      // The package is stored before the stored value is read and before help can be requested.
      m_vsgPkg = vsgpkg;
      ReadValuesFromRegistry();

      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }

    private void OnNumericTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      if(
        ( e.KeyChar >= '0' && e.KeyChar <= '9' ) ||
        ( e.KeyChar == 8 || e.KeyChar ==  3 || e.KeyChar == 22 || e.KeyChar == 24 || e.KeyChar == 26  )
        )
      {
        //do nothing !
      }
      else
      {
        e.Handled = true;
      }
    }

    internal void ReadValuesFromRegistry()
    {
      uint explainPlanValue=0;
      OracleSVCCfg.ReadToolsOptionsExplainPlanValue( out explainPlanValue );
      SetExplainPlanValue(explainPlanValue);
    }

    internal void WriteValuesToRegistry()
    {
      // The mask written is taken from the check marks shown at save time.
      uint explainPlanValue = GetExplainPlanValue();
      OracleSVCCfg.WriteToolsOptionsExplainPlanValues( explainPlanValue );
    }
  }
}
