/*
 * Lists a set of ADDM findings and their count, and shows the text of a second, informational set
 * of findings as a numbered list below. The constructor stores both collections and builds empty
 * controls, and InitContent fills them. When there are no findings, the box instead carries a
 * low-activity message built from the task execution's database time, which is read through the
 * document view's data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Xsl;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
namespace Oracle.VsDevTools
{
  class OracleUIVADDMFindingsPanel : OracleUIVADDMPanelBase
  {
    private Label m_lNumOfFindings;
    private TextBox m_tbNumOfFindings;
    private GroupBox m_gbFindings;
    private GroupBox m_gbAddInformation;
    private DataGridView m_dgvFindings;
    private TextBox m_tbAddInformation;

    private ADDMTaskFindingCollection m_taskFindings;
    private ADDMTaskFindingCollection m_infoFindings;

    private int m_textBoxMarginX = 160;
    private int m_labelMarginX = 15;
    private int m_labelMarginY = 15;

    
    private int m_gapFindings = 20;
    private int m_gapAddInformation = 20;

    internal OracleUIVADDMFindingsPanel(ADDMTaskFindingCollection taskFindings, ADDMTaskFindingCollection infoFindings, OracleUIVADDMDocView uiv) :
      base(uiv)
    {
      m_taskFindings = taskFindings;
      m_infoFindings = infoFindings;
      InitializeComponent();
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }

    private void InitializeComponent()
    {
      this.m_tbNumOfFindings = new TextBox();      
      this.m_lNumOfFindings = new Label();
      
      this.m_gbFindings = new GroupBox();
      this.m_gbAddInformation = new GroupBox();
      this.m_dgvFindings = new DataGridView();
      this.m_tbAddInformation = new TextBox();

      base.SuspendLayout();

      // Number of findings label
      this.m_lNumOfFindings.AutoSize = true;
      this.m_lNumOfFindings.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);
      this.m_lNumOfFindings.Name = "m_lNumOfFindings";
      this.m_lNumOfFindings.TabIndex = 1;
      this.m_lNumOfFindings.Text = OracleSVCRes.GetString(OracleRESStr.NumOfFindings);
      AddControl(this.m_lNumOfFindings);

      // Number of findings textbox
      this.m_tbNumOfFindings.Location = new System.Drawing.Point(m_textBoxMarginX, m_labelMarginY);
      this.m_tbNumOfFindings.Name = "m_tbNumOfFindings";
      this.m_tbNumOfFindings.ReadOnly = true;
      this.m_tbNumOfFindings.Size = new System.Drawing.Size(202, 20);
      this.m_tbNumOfFindings.TabIndex = 2;
      AddControl(this.m_tbNumOfFindings);

      // Findings List
      this.m_gbFindings.Location = new System.Drawing.Point(m_labelMarginX, m_tbNumOfFindings.Bottom + m_gapFindings);
      this.m_gbFindings.Name = "m_gbFindings";
      this.m_gbFindings.Size = new System.Drawing.Size(400, 150);
      this.m_gbFindings.TabIndex = 3;
      this.m_gbFindings.Text = OracleSVCRes.GetString(OracleRESStr.Findings);
      AddControl(this.m_gbFindings);

      // Findings grid view
      this.m_dgvFindings.Dock = DockStyle.Fill;
      this.m_dgvFindings.Name = "m_dgvFindings";
      this.m_dgvFindings.ReadOnly = true;
      this.m_dgvFindings.TabIndex = 4;
      this.m_dgvFindings.AutoGenerateColumns = false;
      this.m_dgvFindings.BackgroundColor = Color.White;
      this.m_dgvFindings.AllowUserToAddRows = false;
      this.m_dgvFindings.AllowUserToDeleteRows = false;
      this.m_dgvFindings.AllowUserToOrderColumns = false;
      // set the selection mode
      this.m_dgvFindings.RowHeadersVisible = false;
      this.m_dgvFindings.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.m_dgvFindings.MultiSelect = false;
      this.m_dgvFindings.SortCompare += new DataGridViewSortCompareEventHandler(OnDataGridView_SortCompare);
      this.m_dgvFindings.CellFormatting += new DataGridViewCellFormattingEventHandler(OnFindingsGridCellFormatting);

      m_gbFindings.Controls.Add(this.m_dgvFindings);
      // Additional information
      this.m_gbAddInformation.Location = new System.Drawing.Point(m_labelMarginX, m_gbFindings.Bottom + m_gapAddInformation);
      this.m_gbAddInformation.Name = "m_gbAddInformation";
      this.m_gbAddInformation.Size = new System.Drawing.Size(400, 100);
      this.m_gbAddInformation.TabIndex = 5;
      this.m_gbAddInformation.Text = OracleSVCRes.GetString(OracleRESStr.AdditionalInformation);
      AddControl(this.m_gbAddInformation);

      // Addition information Text View
      this.m_tbAddInformation.Name = "m_tbAddInformation";
      this.m_tbAddInformation.ReadOnly = true;
      this.m_tbAddInformation.TabIndex = 6;
      this.m_tbAddInformation.Multiline = true;
      this.m_tbAddInformation.ScrollBars = ScrollBars.Vertical;

      this.m_tbAddInformation.Size = new System.Drawing.Size(390, 80);
      this.m_tbAddInformation.Location = new Point(5, 15);

      this.m_gbAddInformation.Controls.Add(this.m_tbAddInformation);
      
      base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Size = new System.Drawing.Size(417, 399);
      base.ResumeLayout(false);
      base.PerformLayout();
    }

    internal override void InitContent()
    {
      m_tbNumOfFindings.Text = m_taskFindings.Count.ToString();
      
      DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
      col.Name = "FindingName";
      col.DataPropertyName = "FindingName";
      col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionName);
      m_dgvFindings.Columns.Add(col);
      
      col = new DataGridViewTextBoxColumn();
      col.Name = "Description";
      col.DataPropertyName = "Description";
      col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionDescriptionColumn);
      m_dgvFindings.Columns.Add(col);
      
      col = new DataGridViewTextBoxColumn();
      col.Name = "Impact";
      col.DataPropertyName = "Impact";
      col.HeaderText = OracleSVCRes.GetString(OracleRESStr.ImpactPct);
      m_dgvFindings.Columns.Add(col);

      m_dgvFindings.Columns["FindingName"].Width = 100;
      m_dgvFindings.Columns["Impact"].Width = 70;
      // Description takes the width left after the name and impact columns and 3 pixels. For a
      // 400-pixel grid that is 400-3-100-70=227.
      m_dgvFindings.Columns["Description"].Width = m_dgvFindings.Width - 3 -
                                                   m_dgvFindings.Columns["FindingName"].Width - 
                                                   m_dgvFindings.Columns["Impact"].Width;
      
      foreach (ADDMTaskFinding taskFinding in m_taskFindings)
      {
        m_dgvFindings.Rows.Add(new object[] {taskFinding.DisplayName, taskFinding.Finding, 
                                             String.Format("{0:f}", taskFinding.ImpactPct*100.0)});
      }

      // The informational text appears only when there is at least one finding. Otherwise the box
      // gets the low-activity message or stays empty.
      if (m_taskFindings.Count > 0)
      {
        // i numbers lines across all info findings, and blank lines are skipped. For example, a
        // finding with lines "a", blank, "b" followed by one with "c" gives "1. a", "2. b", "3.
        // c".
        int i = 0;
        String containingString = "";
        foreach (ADDMTaskFinding infoFinding in m_infoFindings)
        {
          string[] strings = infoFinding.Finding.Split("\n".ToCharArray());
          foreach (string str in strings)
          {
            if (str.Trim() != "")
            {
              containingString += String.Format("{0}. {1}\r\n", ++i, str);
            }
          }
        }
        m_tbAddInformation.Text = containingString;
      }
      else
      {
        String noDBActivity = "";
        // The cast throws if the view's document data is not OracleUILADDMDocData.
        TimeSpan dbTime = ((OracleUILADDMDocData)UIVDocView.UILDocData).TaskExecution.DatabaseTimeAsTimeSpan;
        // Below five minutes, the message gets the total minutes, with days and hours folded in,
        // and the seconds. For example, 0 d 0 h 3 m 20 s gives 3 and 20. Five minutes or more
        // leaves the box empty.
        if (dbTime.TotalMinutes < 5)
          noDBActivity = 
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgNoDBActivityForADDM),
              60*(24*dbTime.Days+dbTime.Hours)+dbTime.Minutes,
              dbTime.Seconds);
        m_tbAddInformation.Text = noDBActivity;
      }

    }

    private void OnFindingsGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      // Column 1 is Description, the second column added in InitContent. Its tooltip is the cell
      // text passed through WordWrap with 80, and it is reset on every formatting pass.
      if (e.ColumnIndex == 1)
      {
        DataGridViewCell cell = m_dgvFindings[e.ColumnIndex, e.RowIndex];

        string text = cell.Value as string;
        cell.ToolTipText = OracleUILADDMUtils.WordWrap(text, 80);
      }

    }
  }

}
