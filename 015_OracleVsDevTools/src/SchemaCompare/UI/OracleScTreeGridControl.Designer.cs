using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Diagnostics = System.Diagnostics;

namespace Oracle.VsDevTools.SchemaCompare.UI
{
  public partial class OracleScTreeGridControl : UserControl
  {
    private IContainer components;

    private Panel m_vHeadersPanel;

    private TableLayoutPanel tableLayoutPanel1;
    internal TreeView m_vTreeView;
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
      this.m_vTreeView = new System.Windows.Forms.TreeView();
      this.m_vHeadersPanel = new System.Windows.Forms.Panel();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_vTreeView
      // 
      this.m_vTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_vTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_vTreeView.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
      this.m_vTreeView.FullRowSelect = true;
      this.m_vTreeView.HideSelection = false;
      this.m_vTreeView.HotTracking = true;
      this.m_vTreeView.Location = new System.Drawing.Point(0, 22);
      this.m_vTreeView.Margin = new System.Windows.Forms.Padding(0);
      this.m_vTreeView.Name = "m_vTreeView";
      this.m_vTreeView.Size = new System.Drawing.Size(384, 226);
      this.m_vTreeView.TabIndex = 0;
      this.m_vTreeView.DrawNode += new DrawTreeNodeEventHandler(treeView1_DrawNode);
      this.m_vTreeView.MouseDown += new MouseEventHandler(m_vTreeView_MouseDown);
      // 
      // m_vHeadersPanel
      // 
      this.m_vHeadersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_vHeadersPanel.Location = new System.Drawing.Point(0, 0);
      this.m_vHeadersPanel.Margin = new System.Windows.Forms.Padding(0);
      this.m_vHeadersPanel.Name = "m_vHeadersPanel";
      this.m_vHeadersPanel.Size = new System.Drawing.Size(384, 22);
      this.m_vHeadersPanel.TabIndex = 1;
      this.m_vHeadersPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.m_vHeadersPanel_Paint);
      this.m_vHeadersPanel.Resize += new System.EventHandler(this.m_vHeadersPanel_Resize);
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 1;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Controls.Add(this.m_vTreeView, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.m_vHeadersPanel, 0, 0);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 2;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(384, 248);
      this.tableLayoutPanel1.TabIndex = 2;
      // 
      // OracleScTreeGridControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "OracleScTreeGridControl";
      this.Size = new System.Drawing.Size(384, 248);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
