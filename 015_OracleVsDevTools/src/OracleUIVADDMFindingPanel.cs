/*
 * Shows one ADDM finding read-only: its name, description, impact percentage and recommendation
 * count in text boxes, its recommendations in a grid, and its nested symptom findings in a tree.
 * The constructor only stores the finding and builds empty controls. InitContent later copies the
 * finding's values into those controls, and PopulateFindingsPath recurses through the symptom
 * findings to fill the tree.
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
  class OracleUIVADDMFindingPanel : OracleUIVADDMPanelBase
  {
    private Label m_lFindingName;
    private TextBox m_tbFindingName;
    private Label m_lFindingDesc;
    private TextBox m_tbFindingDesc;
    private Label m_lFindingImpact;
    private TextBox m_tbFindingImpact;
    private Label m_lNumRec;
    private TextBox m_tbNumRec;
    private GroupBox m_gbFindingPaths;
    private GroupBox m_gbRecommendations;
    private TreeView m_tvFindingPaths;
    private DataGridView m_dgvRecommendations;

    private ADDMTaskFinding m_taskFinding;

    /// <summary>
    /// Layout offsets: text boxes start at x=200, labels at x=15, and the first row sits at y=15.
    /// </summary>
    private int m_textBoxMarginX = 200;
    private int m_labelMarginX = 15;
    private int m_labelMarginY = 15;

    private int m_gapY = 5;
    private int m_gapFindingPaths = 10;
    private int m_gapRecommendations = 10;

    internal OracleUIVADDMFindingPanel(ADDMTaskFinding taskFinding, OracleUIVADDMDocView uiv)
      : base(uiv)
    {
      m_taskFinding = taskFinding;

      InitializeComponent();
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);

    }

    /// <summary>
    /// Each row is placed at the previous text box's Bottom plus a gap, so the rows must be built
    /// in order. For example, a 20-pixel-high box at y=15 puts the next row at y=40.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_tbFindingName = new TextBox();
      this.m_lFindingName = new Label();

      this.m_tbFindingDesc = new TextBox();
      this.m_lFindingDesc = new Label();

      this.m_tbFindingImpact = new TextBox();
      this.m_lFindingImpact = new Label();

      this.m_tbNumRec = new TextBox();
      this.m_lNumRec = new Label();


      this.m_gbFindingPaths = new GroupBox();
      this.m_gbRecommendations = new GroupBox();
      this.m_tvFindingPaths = new TreeView();
      this.m_dgvRecommendations = new DataGridView();
     
      base.SuspendLayout();

      // Name label
      this.m_lFindingName.AutoSize = true;
      this.m_lFindingName.Location = new System.Drawing.Point(m_labelMarginX, m_labelMarginY);
      this.m_lFindingName.Name = "m_lFindingName";
      this.m_lFindingName.TabIndex = 1;
      this.m_lFindingName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionName);
      AddControl(this.m_lFindingName);

      // Name textbox
      this.m_tbFindingName.Location = new System.Drawing.Point(m_textBoxMarginX, m_labelMarginY);
      this.m_tbFindingName.Name = "m_tbFindingName";
      this.m_tbFindingName.ReadOnly = true;
      this.m_tbFindingName.Size = new System.Drawing.Size(202, 20);
      this.m_tbFindingName.TabIndex = 2;
      AddControl(this.m_tbFindingName);

      // Description  label
      this.m_lFindingDesc.AutoSize = true;
      this.m_lFindingDesc.Location = new System.Drawing.Point(m_labelMarginX, m_tbFindingName.Bottom + m_gapY);
      this.m_lFindingDesc.Name = "m_lFindingDesc";
      this.m_lFindingDesc.TabIndex = 3;
      this.m_lFindingDesc.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDescriptionLabel);      
      AddControl(this.m_lFindingDesc);

      // Description textbox
      this.m_tbFindingDesc.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbFindingName.Bottom + m_gapY);
      this.m_tbFindingDesc.Name = "m_tbFindingDesc";
      this.m_tbFindingDesc.ReadOnly = true;
      this.m_tbFindingDesc.Size = new System.Drawing.Size(202, 20);
      this.m_tbFindingDesc.TabIndex = 4;
      AddControl(this.m_tbFindingDesc);

      // Impact label
      this.m_lFindingImpact.AutoSize = true;
      this.m_lFindingImpact.Location = new System.Drawing.Point(m_labelMarginX, m_tbFindingDesc.Bottom + m_gapY);
      this.m_lFindingImpact.Name = "m_lFindingImpact";
      this.m_lFindingImpact.TabIndex = 5;
      this.m_lFindingImpact.Text = OracleSVCRes.GetString(OracleRESStr.ImpactPct);
      AddControl(this.m_lFindingImpact);

      // Impact textbox
      this.m_tbFindingImpact.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbFindingDesc.Bottom + m_gapY);
      this.m_tbFindingImpact.Name = "m_tbFindingImpact";
      this.m_tbFindingImpact.ReadOnly = true;
      this.m_tbFindingImpact.Size = new System.Drawing.Size(202, 20);
      this.m_tbFindingImpact.TabIndex = 6;
      AddControl(this.m_tbFindingImpact);

      // Number of recommendations
      m_lNumRec.AutoSize = true;
      m_lNumRec.Location = new System.Drawing.Point(m_labelMarginX, m_tbFindingImpact.Bottom + m_gapY);
      m_lNumRec.Name = "m_lNumRec";
      m_lNumRec.TabIndex = 7;
      m_lNumRec.Text = OracleSVCRes.GetString(OracleRESStr.NumberOfRecommendations);
      AddControl(m_lNumRec);

      // Number of recommendations textbox
      m_tbNumRec.Location = new System.Drawing.Point(m_textBoxMarginX, m_tbFindingImpact.Bottom + m_gapY);
      m_tbNumRec.Name = "m_tbNumRec";
      m_tbNumRec.ReadOnly = true;
      m_tbNumRec.Size = new System.Drawing.Size(202, 20);
      m_tbNumRec.TabIndex = 8;
      AddControl(m_tbNumRec);

      // Recommendations
      this.m_gbRecommendations.Location = new System.Drawing.Point(m_labelMarginX, m_tbNumRec.Bottom + m_gapRecommendations);
      this.m_gbRecommendations.Name = "m_gbRecommendations";
      this.m_gbRecommendations.Size = new System.Drawing.Size(400, 150);
      this.m_gbRecommendations.TabIndex = 9;
      this.m_gbRecommendations.Text = OracleSVCRes.GetString(OracleRESStr.Recommendations);
      AddControl(this.m_gbRecommendations);

      // Recommendations grid view
      this.m_dgvRecommendations.Dock = DockStyle.Fill;
      this.m_dgvRecommendations.Name = "m_dgvRecommendations";
      this.m_dgvRecommendations.ReadOnly = true;
      this.m_dgvRecommendations.TabIndex = 10;
      this.m_dgvRecommendations.AutoGenerateColumns = false;
      this.m_dgvRecommendations.BackgroundColor = Color.White;
      this.m_dgvRecommendations.AllowUserToAddRows = false;
      this.m_dgvRecommendations.AllowUserToDeleteRows = false;
      this.m_dgvRecommendations.AllowUserToOrderColumns = false;
      // set the selection mode
      this.m_dgvRecommendations.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.m_dgvRecommendations.MultiSelect = false;
      this.m_dgvRecommendations.RowHeadersVisible = false;
      this.m_dgvRecommendations.SortCompare += new DataGridViewSortCompareEventHandler(OnDataGridView_SortCompare);

      m_gbRecommendations.Controls.Add(this.m_dgvRecommendations);
      // Finding paths
      this.m_gbFindingPaths.Location = new System.Drawing.Point(m_labelMarginX, m_gbRecommendations.Bottom + m_gapFindingPaths);
      this.m_gbFindingPaths.Name = "m_gbFindingPaths";
      this.m_gbFindingPaths.Size = new System.Drawing.Size(400, 80);
      this.m_gbFindingPaths.TabIndex = 11;
      this.m_gbFindingPaths.Text = OracleSVCRes.GetString(OracleRESStr.FindingPaths);
      AddControl(this.m_gbFindingPaths);

      // Finding paths tree view
      this.m_tvFindingPaths.Dock = DockStyle.Fill;
      this.m_tvFindingPaths.Name = "m_tvFindingPaths";
      this.m_tvFindingPaths.TabIndex = 12;
      this.m_tvFindingPaths.ShowRootLines = false;

      this.m_tvFindingPaths.ShowRootLines = false;

      m_gbFindingPaths.Controls.Add(this.m_tvFindingPaths);

      base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      Size = new System.Drawing.Size(417, 399);
      base.ResumeLayout(false);
      base.PerformLayout();
    }

    internal override void InitContent()
    {
      m_tbFindingName.Text = m_taskFinding.DisplayName;
      m_tbFindingDesc.Text = m_taskFinding.Finding;
      // ImpactPct is a fraction, shown as a percentage with the culture's default decimals, so
      // 0.1234 gives 12.34.
      m_tbFindingImpact.Text = String.Format("{0:f}", m_taskFinding.ImpactPct * 100.0);
      m_tbNumRec.Text = m_taskFinding.Recommendations.Count.ToString();

      // The finding itself is the tree's root, and each symptom finding, at any depth, becomes a
      // node beneath it.
      TreeNode root = m_tvFindingPaths.Nodes.Add(m_taskFinding.DisplayName);
      
      foreach (ADDMTaskFinding subFinding in m_taskFinding.SymptomFindings)
      {
        PopulateFindingsPath(root, subFinding);
      }
      // recommendations grid view
      DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
      col.Name = "Recommendation";
      col.DataPropertyName = "Recommendation";
      col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionName);
      m_dgvRecommendations.Columns.Add(col);

      col = new DataGridViewTextBoxColumn();
      col.Name = "RecommendationType";
      col.DataPropertyName = "RecommendationType";
      col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
      m_dgvRecommendations.Columns.Add(col);

      col = new DataGridViewTextBoxColumn();
      col.Name = "Benefit";
      col.DataPropertyName = "Benefit";
      col.HeaderText = OracleSVCRes.GetString(OracleRESStr.BenefitPct);
      m_dgvRecommendations.Columns.Add(col);

      m_dgvRecommendations.Columns["Recommendation"].Width = 100;
      m_dgvRecommendations.Columns["Benefit"].Width = 80;
      // The type column takes whatever width is left after the fixed name and benefit columns and
      // 3 pixels. For a 400-pixel grid that is 400-3-100-80=217.
      m_dgvRecommendations.Columns["RecommendationType"].Width = m_dgvRecommendations.Width - 3 -
                                                        m_dgvRecommendations.Columns["Recommendation"].Width -
                                                        m_dgvRecommendations.Columns["Benefit"].Width;

      foreach (ADDMTaskRec taskRec in m_taskFinding.Recommendations)
      {
        // Values fill the columns by position, so this order must match the order in which the
        // columns were added.
        m_dgvRecommendations.Rows.Add(new object[] {taskRec.DisplayName,
          taskRec.RecommendationType,
          String.Format("{0:f}", taskRec.BenefitPct*100.0)});
      }
      
    }

    /// <summary>
    /// Adds the finding under treeNode, then recurses into its symptom findings.
    /// </summary>
    private void PopulateFindingsPath(TreeNode treeNode, ADDMTaskFinding taskFinding)
    {
      TreeNode node = treeNode.Nodes.Add(taskFinding.DisplayName);
      foreach (ADDMTaskFinding subFinding in taskFinding.SymptomFindings)
      {
        PopulateFindingsPath(node, subFinding);
      }
    }
  }

}
