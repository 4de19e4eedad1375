/*
 * Shows the propagations of a queue in an editable grid, bound through a BindingSource to the
 * QPropagations table of the UIL page's DataSet. InitializeControls builds seven columns in a
 * fixed order: hidden Name, destination queue, destination database, start time, duration, next
 * time and latency. Every handler below addresses cells by those indexes, so reordering the
 * columns changes which checks apply where. Edits flow into the bound table. Combo editors are
 * refilled from the UIL page and the connection each time a cell enters edit mode, and after
 * binding, rows whose Name is set get their destination and start time locked.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    public class OracleUIVQueuePropagationsPage : OracleUIVTabPageBase
    {
		#region Fields (5)


        /// <summary>
        /// Created in InitializeControls rather than the constructor, so it is null until then, and
        /// Dispose sets it back to null.
        /// </summary>
        private DataGridView m_propagationsGrid = null;
        private OracleUILQueuePropagationsPage m_uilQPropagationPage;
        /// <summary>
        /// Taken from the UIL page's DataSet, so grid edits and row deletions land in that same
        /// table.
        /// </summary>
        private DataTable m_propagationDt;
        /// <summary>
        /// One style instance shared by every locked cell; OnDataBindingComplete applies it.
        /// </summary>
        private System.Windows.Forms.DataGridViewCellStyle readOnlyCellStyle;

        /// <summary>
        /// Sits between the grid and the table. SelectPropagationRow moves its Position and
        /// OnDefaultValuesNeeded commits through it.
        /// </summary>
        private System.Windows.Forms.BindingSource m_bindingSource;
        
		#endregion Fields


		#region Constructors (1)

        public OracleUIVQueuePropagationsPage(OracleUILTabPageBase uil) : base(uil)
        {
            m_uilQPropagationPage = (OracleUILQueuePropagationsPage)uil;
            // The table must already exist in the DataSet under this name when the page is
            // constructed.
            m_propagationDt = m_uilQPropagationPage.DataSet.Tables["QPropagations"];
        }
		#endregion Constructors


		#region Methods (18)


        public override void InitializeControls()
        {
            base.InitializeControls();

            readOnlyCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            readOnlyCellStyle.BackColor = System.Drawing.Color.LightGray;  

            m_propagationsGrid = new DataGridView();
            m_propagationsGrid.Name = "m_propagationsGrid";
            m_propagationsGrid.Location = new Point(15, 15);
            m_propagationsGrid.Size = new Size(642, 275);
            m_propagationsGrid.RowHeadersWidth = 25;
            m_propagationsGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            m_propagationsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            m_propagationsGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // Rows are drawn 3 pixels shorter than the template's default height.
            m_propagationsGrid.RowTemplate.Height = m_propagationsGrid.RowTemplate.Height - 3;
            m_propagationsGrid.AllowUserToResizeRows = false;
            m_propagationsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // The order of these calls fixes the column indexes 0–6 that the event handlers test.
            m_propagationsGrid.Columns.Add(GetNameColumn());
            m_propagationsGrid.Columns.Add(GetDestQueueColumn());
            m_propagationsGrid.Columns.Add(GetDestDBColumn());
            m_propagationsGrid.Columns.Add(GetStartTimeColumn());
            m_propagationsGrid.Columns.Add(GetDurationColumn());
            m_propagationsGrid.Columns.Add(GetNextTimeColumn());
            m_propagationsGrid.Columns.Add(GetLatencyColumn());

            m_bindingSource = new BindingSource();
            m_bindingSource.DataSource = m_propagationDt;
            m_propagationsGrid.DataSource = m_bindingSource;

            // Column 0 carries the Name value that SelectPropagationRow and OnDataBindingComplete
            // rely on, but it is never shown.
            m_propagationsGrid.Columns[0].Visible = false;
            // Before 10g Release 2 the destination queue column is hidden, and the column
            // factories widen the others so both layouts total 615 pixels: 159 + 4 × 114 against
            // 120 + 135 + 4 × 90.
            if (m_uilQPropagationPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {                
                m_propagationsGrid.Columns[1].Visible = false;
            }

            m_propagationsGrid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(OnDataBindingComplete);
            m_propagationsGrid.CellValidating += new DataGridViewCellValidatingEventHandler(OnCellValidating);
            m_propagationsGrid.DataError += new DataGridViewDataErrorEventHandler(OnDataError);
            m_propagationsGrid.DefaultValuesNeeded += new DataGridViewRowEventHandler(OnDefaultValuesNeeded);            
            m_propagationsGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(OnEditingControlShowing);

            // 
            // OracleUIVQueuePropagationsTabPage
            //


            this.Name = "OracleUIVQueuePropagationsTabPage";
            this.Size = new System.Drawing.Size(645, 495);
            this.Text = "Propagations";
            this.Controls.Add(m_propagationsGrid);
            // Runs last, so the resource caption overrides the literal Text set just above.
            InitializeControlsFromResource();
        }

        private void OnEditingControlShowing(Object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                        // Each time a cell starts editing, the combo editor is reset and refilled.
                        // Column 1 lists destination queues from the UIL page, column 2 lists the
                        // names of the connection's database links, and other columns get an empty
                        // list. DropDown style lets the user type a value that is not in the list.
                        OracleUIVComboBoxEditingControl combo = e.Control as OracleUIVComboBoxEditingControl;
                        combo.SelectedIndex = -1;
                        combo.Items.Clear();
                        combo.DropDownStyle = ComboBoxStyle.DropDown;

                        if (m_propagationsGrid.CurrentCell.ColumnIndex == 1)
                        {
                            combo.DropDownWidth = 150;
                            System.Collections.ArrayList ret = m_uilQPropagationPage.GetDestinationQueues();
                            foreach (string item in ret)
                            {
                                combo.Items.Add(item);
                            }
                        }
                        else if (m_propagationsGrid.CurrentCell.ColumnIndex == 2)
                        {
                            combo.DropDownWidth = 300;
                            DatabaseLinkCollection links = m_uilQPropagationPage.Doc.ConnCtx.GetDatabaseLinks();
                            foreach (DatabaseLink link in links)
                            {
                                combo.Items.Add(link.Name);
                            }
                        }

                        // The cell's current text becomes the editor's InitialValue; a DBNull or
                        // non-string value gives an empty string.
                        String initVal = m_propagationsGrid.CurrentCell.Value as String;
                        combo.InitialValue = (initVal != null) ? initVal : String.Empty;
            }
            catch (Exception exception)
            {
                // A failure while filling the editor is written to the debug output and the
                // activity log, and it does not reach the grid.
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVQueuePropagationPage.OnEditingControlShowing",
                    String.Format("Exception in DataGridView OnEditingControlShowing in propagation page window: {0}",
                    m_uilQPropagationPage.Doc.Caption),
                    0,
                     exception);
            }
        }

        protected override void OnEnter(System.EventArgs e)
        {
            this.Focus();
            base.OnEnter(e);
        }

        /// <summary>
        /// Raised when the user starts a new row. EndEdit first commits the pending edit of the
        /// current item to the table.
        /// </summary>
        private void OnDefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            m_bindingSource.EndEdit();
        }

        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Errors on the hidden Name column (index 0) show no dialog, while columns 1–6 show
            // one naming the column by its header. ThrowException is cleared in every case, so the
            // grid never raises its own exception.
            if ((e.ColumnIndex > 0) && (e.ColumnIndex <= 6))
            {
                ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified),
                                m_propagationsGrid.Columns[e.ColumnIndex].HeaderText);
            }
            e.ThrowException = false;
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DateTime dt;
            int i;
            Boolean valueParsed = true;

            // Empty input always passes this check.
            if (e.FormattedValue.ToString().Length == 0)
            {
                return;
            }

            // Start time (3) must parse as a date, and duration (4) and latency (6) must parse as
            // Int32; columns 1, 2 and 5 pass unchecked. For example, "2.5" or "abc" in Duration
            // fails, an error names the column header, and Cancel keeps the focus in the cell.
            switch (e.ColumnIndex)
            {
                case (3):
                    valueParsed = DateTime.TryParse(e.FormattedValue.ToString(), out dt);
                    break;
                case (4):
                    valueParsed = Int32.TryParse(e.FormattedValue.ToString(), out i);
                    break;
                case (6):
                    valueParsed = Int32.TryParse(e.FormattedValue.ToString(), out i);
                    break;
            }

            if (valueParsed == false)
            {
                ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified),
                                m_propagationsGrid.Columns[e.ColumnIndex].HeaderText);
                e.Cancel = true;
            }    
        }

        private void OnDataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // A grid with one row or none is skipped. In each other bound row whose Name cell is
            // non-empty, destination queue, destination database and start time become read-only
            // and grey, while duration, next time and latency stay editable.
            if (m_propagationsGrid.Rows.Count > 1)
            {
                for (int r = 0; r < m_propagationsGrid.Rows.Count; r++)
                {
                    
                    DataGridViewRow row = m_propagationsGrid.Rows[r];
                    if (!row.IsNewRow)
                    {
                        String rowVal = String.Empty;
                        if (row.Cells[0].Value != null)
                        {
                            rowVal = row.Cells[0].Value.ToString();
                        }
                        if (rowVal.Length > 0)
                        {
                            foreach (DataGridViewCell cell in row.Cells)
                            {
                                if ((cell.ColumnIndex == 1) || (cell.ColumnIndex == 2) || (cell.ColumnIndex == 3))
                                {
                                    cell.ReadOnly = true;
                                    cell.Style = readOnlyCellStyle;
                                }
                            }
                        }
                    }
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete)
            {
                // Delete removes the whole current row only when the row is selected and no cell
                // is being edited. The key is then consumed so the grid does not delete again.
                if (!m_propagationsGrid.IsCurrentCellInEditMode &&
                      m_propagationsGrid.CurrentRow.Selected && !m_propagationsGrid.CurrentRow.IsNewRow)
                {
                    m_propagationsGrid.Rows.RemoveAt(m_propagationsGrid.CurrentRow.Index);
                    return true;
                }
            }
            // Every other key, and Delete while a cell is being edited or while the row is not
            // selected, goes to the base handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        internal void SelectPropagationRow(String propgName)
        {
            if (m_propagationsGrid.Rows.Count > 1)
            {
                // Find searches the table's Name column, and moving Position makes the grid's
                // current row follow. Nothing happens when the grid has one row or none.
                m_bindingSource.Position = m_bindingSource.Find("Name", propgName);
            }
        }

        public override void InitializeControlsFromResource()
        {
            base.InitializeControlsFromResource();
            this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPropagations);
        }

        private DataGridViewTextBoxColumn GetNameColumn()
        {
            DataGridViewTextBoxColumn txtColumn = new DataGridViewTextBoxColumn();
            // Bound to Name with no header text, because InitializeControls hides this column.
            txtColumn.DataPropertyName = "Name";            
            txtColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            return txtColumn;
        }

        private OracleUIVDataGridViewComboBoxColumn GetDestQueueColumn()
        {
            // Combo column whose editing control OnEditingControlShowing fills with destination
            // queue names.
            OracleUIVDataGridViewComboBoxColumn tColumn = new OracleUIVDataGridViewComboBoxColumn();
            tColumn.DataPropertyName = OracleUILAQPropagationPropertyNames.DestQueue;
            tColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionDestQueue);
            tColumn.Width = 120;

            tColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            return tColumn;
        }

        private OracleUIVDataGridViewComboBoxColumn GetDestDBColumn()
        {
            // Edited through the database link list filled in OnEditingControlShowing; the width
            // follows the version rule explained in InitializeControls.
            OracleUIVDataGridViewComboBoxColumn tColumn = new OracleUIVDataGridViewComboBoxColumn();
            tColumn.DataPropertyName = OracleUILAQPropagationPropertyNames.DestDB;
            tColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionDestDB);
            if (m_uilQPropagationPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {
                tColumn.Width = 159;
            }
            else
            {
                tColumn.Width = 135;
            }

            tColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            return tColumn;
        }

        private DataGridViewTextBoxColumn GetStartTimeColumn()
        {
            // Typed values must parse as DateTime in OnCellValidating. The width is 114 before 10g
            // Release 2 and 90 otherwise.
            DataGridViewTextBoxColumn tColumn = new DataGridViewTextBoxColumn();
            tColumn.DataPropertyName = OracleUILAQPropagationPropertyNames.StartTime;            
            tColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionStartTime);
            if (m_uilQPropagationPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {
                tColumn.Width = 114;
            }
            else
            {
                tColumn.Width = 90;
            }

            tColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            return tColumn;
        }

        private DataGridViewTextBoxColumn GetDurationColumn()
        {
            // Typed values must parse as Int32 in OnCellValidating.
            DataGridViewTextBoxColumn tColumn = new DataGridViewTextBoxColumn();
            tColumn.DataPropertyName = OracleUILAQPropagationPropertyNames.Duration;
            tColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionDuration);
            if (m_uilQPropagationPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {
                tColumn.Width = 114;
            }
            else
            {
                tColumn.Width = 90;
            }
            tColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            return tColumn;
        }

        private DataGridViewTextBoxColumn GetNextTimeColumn()
        {
            // No parse check applies to this column in OnCellValidating.
            DataGridViewTextBoxColumn tColumn = new DataGridViewTextBoxColumn();
            tColumn.DataPropertyName = OracleUILAQPropagationPropertyNames.NextTime;
            tColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionNextTime);
            if (m_uilQPropagationPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {
                tColumn.Width = 114;
            }
            else
            {
                tColumn.Width = 90;
            }
            tColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            return tColumn;
        }

        private DataGridViewTextBoxColumn GetLatencyColumn()
        {
            // Typed values must parse as Int32 in OnCellValidating.
            DataGridViewTextBoxColumn tColumn = new DataGridViewTextBoxColumn();
            tColumn.DataPropertyName = OracleUILAQPropagationPropertyNames.Latency;
            tColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionLatency);
            if (m_uilQPropagationPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {
                tColumn.Width = 114;
            }
            else
            {
                tColumn.Width = 90;
            }
            tColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            return tColumn;
        }

        protected override void Dispose(bool disposing)
        {
            // A repeated call returns at once, so the cleanup and base.Dispose run only once.
            if (IsDisposed)
                return;
            if (disposing)
            {
                this.readOnlyCellStyle = null;
                this.m_bindingSource = null;

                if (m_propagationsGrid != null)
                {
                    // Removing a new delegate works because delegates compare by target and
                    // method. Unbinding the grid afterwards drops its link to the BindingSource
                    // and the table.
                    m_propagationsGrid.DataBindingComplete -= new DataGridViewBindingCompleteEventHandler(OnDataBindingComplete);
                    m_propagationsGrid.CellValidating -= new DataGridViewCellValidatingEventHandler(OnCellValidating);
                    m_propagationsGrid.DataError -= new DataGridViewDataErrorEventHandler(OnDataError);
                    m_propagationsGrid.DefaultValuesNeeded -= new DataGridViewRowEventHandler(OnDefaultValuesNeeded);


                    m_propagationsGrid.DataSource = null;
                    m_propagationsGrid = null;
                }
            }
            base.Dispose(disposing);
        }

		#endregion Methods

    }
}
