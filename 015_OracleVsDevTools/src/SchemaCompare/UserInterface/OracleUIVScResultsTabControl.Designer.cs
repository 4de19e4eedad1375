using System;
using System.Windows.Forms;
using System.Drawing;

using Oracle.VsDevTools.SchemaCompare.UI;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
	partial class OracleUIVScResultsTabControl : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private TabControl m_tcScResults;
		private TabPage m_tpUpdateSQL;
		private TabPage m_tpAttributes;
		private TabPage m_tpObjectDef;
		private Panel m_pTargetCodeDet;
		private Panel m_pSourceCodeDet;
		private Label m_lblTarget;
		private Label m_lblSource;
		private Panel m_pDdl;
		private Panel m_pAttributes;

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
			m_tcScResults = new System.Windows.Forms.TabControl();
			m_tpAttributes = new System.Windows.Forms.TabPage();
			m_pAttributes = new System.Windows.Forms.Panel();
			m_tpObjectDef = new System.Windows.Forms.TabPage();
			m_lblTarget = new System.Windows.Forms.Label();
			m_lblSource = new System.Windows.Forms.Label();
			m_pTargetCodeDet = new System.Windows.Forms.Panel();
			m_pSourceCodeDet = new System.Windows.Forms.Panel();
			m_tpUpdateSQL = new System.Windows.Forms.TabPage();
			m_pDdl = new System.Windows.Forms.Panel();
			m_tcScResults.SuspendLayout();
			m_tpAttributes.SuspendLayout();
			m_tpObjectDef.SuspendLayout();
			m_tpUpdateSQL.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_tcScResults
			// 
			m_tcScResults.Controls.Add(m_tpAttributes);
			m_tcScResults.Controls.Add(m_tpObjectDef);
			m_tcScResults.Controls.Add(m_tpUpdateSQL);
			m_tcScResults.Dock = System.Windows.Forms.DockStyle.Fill;
			m_tcScResults.Location = new System.Drawing.Point(0, 0);
			m_tcScResults.Name = "m_tcScResults";
			m_tcScResults.SelectedIndex = 0;
			m_tcScResults.Size = new System.Drawing.Size(862, 220);
			m_tcScResults.TabIndex = 0;
			m_tcScResults.TabStop = false;
			// 
			// m_tpAttributes
			// 
			m_tpAttributes.Controls.Add(m_pAttributes);
			m_tpAttributes.Location = new System.Drawing.Point(4, 22);
			m_tpAttributes.Name = "m_tpAttributes";
			m_tpAttributes.Padding = new System.Windows.Forms.Padding(3);
			m_tpAttributes.Size = new System.Drawing.Size(854, 194);
			m_tpAttributes.TabIndex = 1;
			m_tpAttributes.Text = "Attributes";
			m_tpAttributes.UseVisualStyleBackColor = true;
			// 
			// m_pAttributes
			// 
			m_pAttributes.Location = new System.Drawing.Point(13, 24);
			m_pAttributes.Name = "m_pAttributes";
			m_pAttributes.Size = new System.Drawing.Size(828, 140);
			m_pAttributes.TabIndex = 0;
			// 
			// m_tpObjectDef
			// 
			m_tpObjectDef.Controls.Add(m_lblTarget);
			m_tpObjectDef.Controls.Add(m_lblSource);
			m_tpObjectDef.Controls.Add(m_pTargetCodeDet);
			m_tpObjectDef.Controls.Add(m_pSourceCodeDet);
			m_tpObjectDef.Location = new System.Drawing.Point(4, 22);
			m_tpObjectDef.Name = "m_tpObjectDef";
			m_tpObjectDef.Padding = new System.Windows.Forms.Padding(3);
			m_tpObjectDef.Size = new System.Drawing.Size(854, 194);
			m_tpObjectDef.TabIndex = 2;
			m_tpObjectDef.Text = "Object Definition";
			m_tpObjectDef.UseVisualStyleBackColor = true;
			// 
			// m_lblTarget
			// 
			m_lblTarget.AutoSize = true;
			m_lblTarget.Location = new System.Drawing.Point(418, 7);
			m_lblTarget.Name = "m_lblTarget";
			m_lblTarget.Size = new System.Drawing.Size(38, 13);
			m_lblTarget.TabIndex = 3;
			m_lblTarget.Text = "Target";
			// 
			// m_lblSource
			// 
			m_lblSource.AutoSize = true;
			m_lblSource.Location = new System.Drawing.Point(16, 7);
			m_lblSource.Name = "m_lblSource";
			m_lblSource.Size = new System.Drawing.Size(41, 13);
			m_lblSource.TabIndex = 2;
			m_lblSource.Text = "Source";
			// 
			// m_pTargetCodeDet
			// 
			m_pTargetCodeDet.BackColor = System.Drawing.SystemColors.ActiveBorder;
			m_pTargetCodeDet.ForeColor = System.Drawing.SystemColors.ControlText;
			m_pTargetCodeDet.Location = new System.Drawing.Point(416, 23);
			m_pTargetCodeDet.Name = "m_pTargetCodeDet";
			m_pTargetCodeDet.Size = new System.Drawing.Size(427, 140);
			m_pTargetCodeDet.TabIndex = 1;
			// 
			// m_pSourceCodeDet
			// 
			m_pSourceCodeDet.BackColor = System.Drawing.SystemColors.ActiveBorder;
			m_pSourceCodeDet.Location = new System.Drawing.Point(13, 24);
			m_pSourceCodeDet.Name = "m_pSourceCodeDet";
			m_pSourceCodeDet.Size = new System.Drawing.Size(389, 140);
			m_pSourceCodeDet.TabIndex = 0;
			// 
			// m_tpUpdateSQL
			// 
			m_tpUpdateSQL.Controls.Add(m_pDdl);
			m_tpUpdateSQL.Location = new System.Drawing.Point(4, 22);
			m_tpUpdateSQL.Name = "m_tpUpdateSQL";
			m_tpUpdateSQL.Padding = new System.Windows.Forms.Padding(3);
			m_tpUpdateSQL.Size = new System.Drawing.Size(854, 194);
			m_tpUpdateSQL.TabIndex = 4;
			m_tpUpdateSQL.Text = "Update SQL";
			m_tpUpdateSQL.UseVisualStyleBackColor = true;
			// 
			// m_pDdl
			// 
			m_pDdl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			m_pDdl.Dock = System.Windows.Forms.DockStyle.Fill;
			m_pDdl.Location = new System.Drawing.Point(3, 3);
			m_pDdl.Name = "m_pDdl";
			m_pDdl.Size = new System.Drawing.Size(848, 188);
			m_pDdl.TabIndex = 1;
			// 
			// OracleUIVScResultsTabControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(m_tcScResults);
			this.Name = "OracleUIVScResultsTabControl";
			this.Size = new System.Drawing.Size(862, 220);
			m_tcScResults.ResumeLayout(false);
			m_tpAttributes.ResumeLayout(false);
			m_tpAttributes.PerformLayout();
			m_tpObjectDef.ResumeLayout(false);
			m_tpObjectDef.PerformLayout();
			m_tpUpdateSQL.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
