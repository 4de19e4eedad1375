/*
 * Shows one ADDM recommendation: its name, type and benefit percentage in read-only boxes, its
 * actions in a grid bound to a DataTable, and its rationales as a numbered list. The constructor
 * stores the recommendation and builds empty controls, and InitContent fills them.
 */
using System;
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
  class OracleUIVADDMRecommendationPanel : OracleUIVADDMPanelBase
  {
    private Label m_lRecommendationName;
    private TextBox m_tbRecommendationName;
    private Label m_lRecommendationType;
    private TextBox m_tbRecommendationType;
    private Label m_lBenefit;
    private TextBox m_tbBenefit;
    private GroupBox m_gbActions;
    private GroupBox m_gbRationales;
    private DataGridView m_dgvActions;
    private TextBox m_tbRationales;

    private ADDMTaskRec m_taskRec;

    private int m_textBoxMarginX = 160;
    private int m_labelMarginX = 15;
    private int m_labelMarginY = 15;

    private int m_gapY = 5;
    private int m_gapActions = 10;
    private int m_gapRationales = 10;

    internal OracleUIVADDMRecommendationPanel(ADDMTaskRec rec, OracleUIVADDMDocView uiv) :
      base(uiv)
    {
      m_taskRec = rec;

      InitializeComponent(); 
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);

    }

    private void InitializeComponent()
    {
      this.m_tbRecommendationName = new TextBox();
      this.m_lRecommendationName = new Label();

      this.m_tbRecommendationType = new TextBox();
      this.m_lRecommendationType = new Label();

      this.m_tbBenefit = new TextBox();
      this.m_lBenefit = new Label();

      this.m_gbActions = new GroupBox();
      this.m_gbRationales = new GroupBox();
      this.m_dgvActions = new DataGridView();            
      this.m_tbRationales = new TextBox();
      base.SuspendLayout();

      // Recommendation name label
      this.m_lRecommendationName.AutoSize = true;
      this.m_lRecommendationName.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);
      this.m_lRecommendationName.Name = "m_lRecommendationName";
      this.m_lRecommendationName.TabIndex = 1;
      this.m_lRecommendationName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionName);
      AddControl(this.m_lRecommendationName);

      // Recommendation name textbox
      this.m_tbRecommendationName.Location = new System.Drawing.Point(m_textBoxMarginX, m_labelMarginY);
      this.m_tbRecommendationName.Name = "m_tbRecommendationName";
      this.m_tbRecommendationName.ReadOnly = true;
      this.m_tbRecommendationName.Size = new System.Drawing.Size(202, 20);
      this.m_tbRecommendationName.TabIndex = 2;
      AddControl(this.m_tbRecommendationName);

      // Recommendation type label
      this.m_lRecommendationType.AutoSize = true;
      this.m_lRecommendationType.Location = new System.Drawing.Point(m_labelMarginX, m_tbRecommendationName.Bottom + m_gapY);
      this.m_lRecommendationType.Name = "m_lRecommendationType";
      this.m_lRecommendationType.TabIndex = 1;
      this.m_lRecommendationType.Text = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
      AddControl(this.m_lRecommendationType);

      // Recommendation type textbox
      this.m_tbRecommendationType.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbRecommendationName.Bottom + m_gapY);
      this.m_tbRecommendationType.Name = "m_tbRecommendationType";
      this.m_tbRecommendationType.ReadOnly = true;
      this.m_tbRecommendationType.Size = new System.Drawing.Size(202, 20);
      this.m_tbRecommendationType.TabIndex = 2;
      AddControl(this.m_tbRecommendationType);

      // Benefit label
      this.m_lBenefit.AutoSize = true;
      this.m_lBenefit.Location = new System.Drawing.Point(m_labelMarginX, m_tbRecommendationType.Bottom + m_gapY);
      this.m_lBenefit.Name = "m_lBenefit";
      this.m_lBenefit.TabIndex = 1;
      this.m_lBenefit.Text = OracleSVCRes.GetString(OracleRESStr.BenefitPct);
      AddControl(this.m_lBenefit);

      // Benefit textbox
      this.m_tbBenefit.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbRecommendationType.Bottom + m_gapY);
      this.m_tbBenefit.Name = "m_tbBenefit";
      this.m_tbBenefit.ReadOnly = true;
      this.m_tbBenefit.Size = new System.Drawing.Size(202, 20);
      this.m_tbBenefit.TabIndex = 2;
      AddControl(this.m_tbBenefit);

      // Actions
      this.m_gbActions.Location = new System.Drawing.Point(m_labelMarginX, m_tbBenefit.Bottom + m_gapActions);
      this.m_gbActions.Name = "m_gbActions";
      this.m_gbActions.Size = new System.Drawing.Size(400, 150);
      this.m_gbActions.TabIndex = 3;
      this.m_gbActions.Text = OracleSVCRes.GetString(OracleRESStr.Actions);
      AddControl(this.m_gbActions);

      // actions grid view
      this.m_dgvActions.Dock = DockStyle.Fill;
      this.m_dgvActions.Name = "m_dgvActions";
      this.m_dgvActions.ReadOnly = true;
      this.m_dgvActions.TabIndex = 4;
      this.m_dgvActions.AutoGenerateColumns = false;
      this.m_dgvActions.BackgroundColor = Color.White;
      this.m_dgvActions.AllowUserToAddRows = false;
      this.m_dgvActions.AllowUserToDeleteRows = false;
      this.m_dgvActions.AllowUserToOrderColumns = false;
      // set the selection mode  
      this.m_dgvActions.RowHeadersVisible = false; 
      this.m_dgvActions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.m_dgvActions.CellFormatting += new DataGridViewCellFormattingEventHandler(OnActionsGridCellFormatting);
      this.m_dgvActions.MultiSelect = false;

      m_gbActions.Controls.Add(this.m_dgvActions);

      // Rationales
      this.m_gbRationales.Location = new System.Drawing.Point(m_labelMarginX, m_gbActions.Bottom + m_gapRationales);
      this.m_gbRationales.Name = "m_gbRationales";
      this.m_gbRationales.Size = new System.Drawing.Size(400, 80);
      this.m_gbRationales.TabIndex = 5;
      this.m_gbRationales.Text = OracleSVCRes.GetString(OracleRESStr.Rationales);
      AddControl(this.m_gbRationales);

      // rationales text box
      this.m_tbRationales.Name = "m_tbRationales";
      this.m_tbRationales.ReadOnly = true;
      this.m_tbRationales.TabIndex = 6;
      this.m_tbRationales.Multiline = true;
      this.m_tbRationales.ScrollBars = ScrollBars.Vertical;

      this.m_tbRationales.Size = new System.Drawing.Size(390, 60);
      this.m_tbRationales.Location = new Point(5, 15);

      this.m_gbRationales.Controls.Add(this.m_tbRationales);
      
      base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Size = new System.Drawing.Size(417, 399);
      base.ResumeLayout(false);
      base.PerformLayout();
    }

    internal override void InitContent()
    {
      m_tbRecommendationName.Text = m_taskRec.DisplayName;
      m_tbRecommendationType.Text = m_taskRec.RecommendationType.ToString();
      // Benefit is a fraction shown as a percentage, so 0.25 gives 25.00.
      m_tbBenefit.Text = String.Format("{0:f}", m_taskRec.BenefitPct * 100.0);

      // Actions are copied into a two-column DataTable and bound to the grid. Because
      // AutoGenerateColumns is false, the grid shows only the columns added next, and it matches
      // them to the table by DataPropertyName.
      DataTable actionsDT = new DataTable();
      actionsDT.Columns.Add("Action");
      actionsDT.Columns.Add("ActionDesc");
      foreach (ADDMTaskAction action in m_taskRec.Actions)
      {
        DataRow newRow = actionsDT.NewRow();
        newRow["Action"] = action.DisplayName;
        newRow["ActionDesc"] = action.Description;
        actionsDT.Rows.Add(newRow);
      }
      m_dgvActions.DataSource = actionsDT;

      DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
      col.Name = "Action";
      col.DataPropertyName = "Action";
      col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionName);
      m_dgvActions.Columns.Add(col);

      col = new DataGridViewTextBoxColumn();
      col.Name = "ActionDesc";
      col.DataPropertyName = "ActionDesc";
      col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionDescriptionColumn);
      m_dgvActions.Columns.Add(col);      

      m_dgvActions.Columns["Action"].Width = 100;
      // The description column takes the rest of the grid's width after the 100-pixel name column
      // and 3 pixels.
      m_dgvActions.Columns["ActionDesc"].Width = m_dgvActions.Width - m_dgvActions.Columns["Action"].Width - 3;

      string rationales = "";
      // Rationales are numbered from 1, one per line, so two items give "1. x" and "2. y". With no
      // rationales, the box is empty.
      for (int i = 0; i < m_taskRec.Rationale.Count; i++)
        rationales += String.Format("{0}. {1}\r\n", i + 1, m_taskRec.Rationale[i]);
      m_tbRationales.Text = rationales;

    }

    private void OnActionsGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
      // Column 1 is ActionDesc. Its tooltip is the description passed through WordWrap with 80.
      if (e.ColumnIndex == 1)
      {
        DataGridViewCell cell = m_dgvActions[e.ColumnIndex, e.RowIndex];

        string text = cell.Value as string;
        cell.ToolTipText = OracleUILADDMUtils.WordWrap(text, 80);
      }

    }
  }
}
