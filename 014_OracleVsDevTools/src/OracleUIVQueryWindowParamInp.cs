/*
 * Shows a dialog where the user types a value for each entry in a list of name/value pairs. The
 * grid is bound directly to the caller's list, so edits land in those same objects, and ValuesRead
 * hands the list back. The nested grid class and the event handlers keep the caret in the value
 * column and open an editor on each value cell the user reaches. OK and Cancel close the dialog
 * through their DialogResult settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;

namespace Oracle.VsDevTools
{
    internal class OracleUIVQueryWindowParamInp : OracleUIVDialogBase
    {
        /// <summary>
        /// The caller's list, which is also the grid's data source. It is held by reference, not
        /// copied, so ValuesRead returns the very objects the grid edited.
        /// </summary>
        private List<OracleUIVReadInpParams> m_VarList;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbl_qwparamDpText;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Panel m_buttonPanel;
        private System.Windows.Forms.Panel m_gridPanel;
        private QWPDataGridView m_dataGridView;
        
        /// <summary>
        /// Grid that overrides Tab and Shift+Tab so the keyboard moves only between value cells in
        /// column 1, row by row, opening the editor on each one.
        /// </summary>
        private class QWPDataGridView : DataGridView
        {
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                // Shift+Tab on row 0 skips this branch and falls through to the base handling,
                // which can move focus out of the grid.
                if (keyData == (Keys.Shift | Keys.Tab))
                {
                    int currentRowIdx = this.CurrentCell.RowIndex;
                    if (currentRowIdx > 0)
                    {
                        this.CurrentCell = this.Rows[currentRowIdx - 1].Cells[1];
                        this.BeginEdit(true);
                        return true;
                    }
                }
                else if (keyData == Keys.Tab)
                {
                    int currentRowIdx = this.CurrentCell.RowIndex;
                    // A fully selected row (for example after a row-header click) or a caret in
                    // the read-only name column is first sent to the same row's value cell, and
                    // the row selection is then cleared.
                    if (this.CurrentRow.Selected || this.CurrentCell.ColumnIndex == 0)
                    {
                        this.CurrentCell = this.CurrentRow.Cells[1];
                        this.BeginEdit(true);
                        if (this.CurrentRow.Selected)
                        {
                            this.CurrentRow.Selected = false;
                        }
                        return true;
                    }
                    else if (currentRowIdx + 1 < this.RowCount)
                    {
                        this.CurrentCell = this.Rows[currentRowIdx + 1].Cells[1];
                        this.BeginEdit(true);
                        return true;
                    }
                }
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// The list must hold at least one entry, because OnLoad indexes Rows[0].
        /// </summary>
        public OracleUIVQueryWindowParamInp(List<OracleUIVReadInpParams> varList)
        {
            InitializeComponent();

            this.m_VarList = varList;
            // Binding a List<T> turns each public property into a column. The lines below treat
            // column 0 as the name and column 1 as the value.
            m_dataGridView.DataSource = varList;

            //first column, with variable names - is readonly. second colum, with variable values,
            //is editable. When the dialog first comes up, creates the "edit" look, e/c field
            //is a text box waiting to get a value.

            m_dataGridView.Columns[0].ReadOnly = true;
            m_dataGridView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            m_dataGridView.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            lbl_qwparamDpText.Text = OracleSVCRes.GetString(OracleRESStr.MsgReadBindingVariables);
            m_dataGridView.CurrentCellChanged += new EventHandler(QueryParamDataGridView_CurrentCellChanged);
            m_dataGridView.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(QueryParamDataGridView_RowHeaderMouseClick);
        }

        internal List<OracleUIVReadInpParams> ValuesRead
        {
            get
            {
                return m_VarList;
            }
        }

        /// <summary>
        /// EndEdit commits any text still being typed into the bound object when a row header is
        /// clicked.
        /// </summary>
        void QueryParamDataGridView_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            m_dataGridView.EndEdit();
        }

        /// <summary>
        /// Landing on any editable cell opens its editor straight away with its text selected.
        /// CurrentCell can be null, for example while the grid is cleared, so that case is checked
        /// first.
        /// </summary>
        void QueryParamDataGridView_CurrentCellChanged(object sender, EventArgs e)
        {
            if (m_dataGridView.CurrentCell != null && !m_dataGridView.CurrentCell.ReadOnly)
            {
                m_dataGridView.BeginEdit(true);
            }
        }

        #region windows form designer functions

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel carry DialogResult values and are set as the form's Accept and Cancel
        /// buttons, so either one closes the dialog with its result. Captions and the title come
        /// from resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_qwparamDpText = new System.Windows.Forms.Label();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_buttonPanel = new System.Windows.Forms.Panel();
            this.m_gridPanel = new System.Windows.Forms.Panel();
            this.m_dataGridView = new QWPDataGridView();
            this.m_buttonPanel.SuspendLayout();
            this.m_gridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_qwparamDpText
            // 
            this.lbl_qwparamDpText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lbl_qwparamDpText.Location = new System.Drawing.Point(6, 9);
            this.lbl_qwparamDpText.Name = "lbl_qwparamDpText";
            this.lbl_qwparamDpText.Size = new System.Drawing.Size(236, 13);
            this.lbl_qwparamDpText.TabIndex = 4;
            this.lbl_qwparamDpText.Text = "";
            this.lbl_qwparamDpText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnCancel.Location = new System.Drawing.Point(72, 0);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(65, 25);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOK.Location = new System.Drawing.Point(0, 0);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(65, 25);
            this.m_btnOK.TabIndex = 2;
            this.m_btnOK.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            this.m_btnOK.UseVisualStyleBackColor = true;
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_buttonPanel.Controls.Add(this.m_btnCancel);
            this.m_buttonPanel.Controls.Add(this.m_btnOK);
            this.m_buttonPanel.Location = new System.Drawing.Point(175, 235);
            this.m_buttonPanel.Name = "m_buttonPanel";
            this.m_buttonPanel.Size = new System.Drawing.Size(137, 25);
            this.m_buttonPanel.TabIndex = 8;
            // 
            // m_gridPanel
            // 
            this.m_gridPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gridPanel.Controls.Add(this.m_dataGridView);
            this.m_gridPanel.Location = new System.Drawing.Point(12, 25);
            this.m_gridPanel.Name = "m_gridPanel";
            this.m_gridPanel.Size = new System.Drawing.Size(300, 200);
            this.m_gridPanel.TabIndex = 9;
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AllowUserToAddRows = false;
            this.m_dataGridView.AllowUserToDeleteRows = false;
            this.m_dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dataGridView.Location = new System.Drawing.Point(0, 0);
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.Size = new System.Drawing.Size(300, 200);
            this.m_dataGridView.TabIndex = 1;
            // 
            // OracleUIVQueryWindowParamInp
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(322, 273);
            this.Controls.Add(this.m_gridPanel);
            this.Controls.Add(this.m_buttonPanel);
            this.Controls.Add(this.lbl_qwparamDpText);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OracleUIVQueryWindowParamInp";
            this.ShowIcon = false;
            this.Text = OracleSVCRes.GetString(OracleRESStr.TitleQueryParams);
            this.Activated += new System.EventHandler(this.OracleUIVQueryWindowParamInp_Activated);
            this.m_buttonPanel.ResumeLayout(false);
            this.m_gridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion windows form designer functions

        void OracleUIVQueryWindowParamInp_Activated(object sender, EventArgs e)
        {
            m_dataGridView.Focus();
            if (m_dataGridView.CurrentCell.IsInEditMode)
            {
                DataGridViewTextBoxEditingControl cell =
                    (DataGridViewTextBoxEditingControl)m_dataGridView.EditingControl;
                cell.Focus();
                cell.SelectAll();
            }
        }
        /// <summary>
        /// Starts with no row selected and the caret on the first value cell. Setting CurrentCell
        /// raises CurrentCellChanged, which opens the editor.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_dataGridView.ClearSelection();
            m_dataGridView.CurrentCell = m_dataGridView.Rows[0].Cells[1];
        }
    }
}
