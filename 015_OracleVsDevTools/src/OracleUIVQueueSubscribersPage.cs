/*
 * Shows and edits a queue's subscribers in a DataGridView bound through a BindingSource to the
 * "QSubscribers" table. The grid gets five columns in a fixed order (hidden "Name" key, consumer
 * name, rule, transformation, delivery mode), and several handlers rely on those indexes. New rows
 * receive a generated unique consumer name and defaults. After each binding pass, rows that
 * already have a key get their consumer name and delivery mode locked. Delete removes the current
 * committed row, data errors become a dialog instead of an exception, and column widths and
 * visibility depend on the database version.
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
    public class OracleUIVQueueSubscribersPage : OracleUIVTabPageBase
    {
        // Controls in IVUC
        private DataGridView m_subscribersGrid;

        // Reference to the datasource
        private OracleUILQueueSubscribersPage m_uilQSubscriberPage;
        /// <summary>
        /// Taken from the DataSet at construction, so the "QSubscribers" table has to exist before
        /// the page is built.
        /// </summary>
        private DataTable m_subscriberDt;
        /// <summary>
        /// One style instance shared by every locked cell; its gray background marks the cell as
        /// read-only.
        /// </summary>
        DataGridViewCellStyle readOnlyCellStyle;
        BindingSource m_bindingSource;

        public OracleUIVQueueSubscribersPage(
            OracleUILQueueSubscribersPage uil)
            : base(uil)
        {
            m_uilQSubscriberPage = uil;
            m_subscriberDt = m_uilQSubscriberPage.DataSet.Tables["QSubscribers"];
        }

        public override void InitializeControls()
        {
            base.InitializeControls();
            readOnlyCellStyle = new DataGridViewCellStyle();
            readOnlyCellStyle.BackColor = Color.LightGray;

            m_subscribersGrid = new DataGridView();
            m_subscribersGrid.Name = "m_subscribersGrid";
            m_subscribersGrid.Location = new Point(15, 15);
            m_subscribersGrid.Size = new Size(642, 275);
            m_subscribersGrid.RowHeadersWidth = 25;
            // Shrinks each row by 3 pixels from the template's default height.
            m_subscribersGrid.RowTemplate.Height -= 3;
            m_subscribersGrid.BackgroundColor = SystemColors.Window;
            m_subscribersGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            m_subscribersGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            m_subscribersGrid.AllowUserToResizeRows = false;
            m_subscribersGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            m_subscribersGrid.MultiSelect = false;
            // The order fixes the indexes used elsewhere: 0 is the key, 1 consumer name, 4
            // delivery mode.
            m_subscribersGrid.Columns.Add(GetNameColumn());
            m_subscribersGrid.Columns.Add(GetConsumerNameColumn());
            m_subscribersGrid.Columns.Add(GetRuleColumn());
            m_subscribersGrid.Columns.Add(GetTransformationColumn());
            m_subscribersGrid.Columns.Add(GetDeliveryModeColumn());

            m_bindingSource = new BindingSource();
            m_bindingSource.DataSource = m_subscriberDt;
            // Binding after the columns are added lets each column attach to the table column
            // named by its DataPropertyName.
            m_subscribersGrid.DataSource = m_bindingSource;

            m_subscribersGrid.Columns[0].Visible = false; // not showing the PK row id column
            // Delivery mode is hidden for servers older than 10g Release 2; the other column
            // widths grow to fill the gap.
            if (m_uilQSubscriberPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {
                m_subscribersGrid.Columns[4].Visible = false;
            }

            m_subscribersGrid.DataError += new DataGridViewDataErrorEventHandler(
                OnDataError);
            m_subscribersGrid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(OnDataBindingComplete);

            m_subscribersGrid.DefaultValuesNeeded += new DataGridViewRowEventHandler(
               OnDefaultValuesNeeded);

            // Main control
            this.Name = "OracleUIVQueueSubscribersTabPage";
            this.Size = new Size(645, 495);
            this.Text = "Subscribers";
            this.Controls.Add(m_subscribersGrid);

            InitializeControlsFromResource();
        }

        protected override void OnEnter(EventArgs e)
        {
            this.Focus();
            base.OnEnter(e);
        }

        private void OnDefaultValuesNeeded(object sender,
        DataGridViewRowEventArgs e)
        {
            // Cell 0 is left empty, so a new row has no key and OnDataBindingComplete leaves it
            // editable; "Persistent" is the first entry of the delivery-mode list.
            e.Row.Cells[1].Value = GetUniqueConsumerName();  
            e.Row.Cells[2].Value = String.Empty;  
            e.Row.Cells[3].Value = String.Empty;
            e.Row.Cells[4].Value = "Persistent";
            // Commits the defaults into the bound data right away.
            m_bindingSource.EndEdit();
        }


        /// <summary>
        /// This method finds a unique name add the name by incrementing the suffix numbers.
        /// Example if SUBSCRIBER1 is already present in the datatable, then SUBSCRIBER2
        /// is tried, if SUBSCRIBER2 is present and so on until an unused string is found.
        /// </summary>
        /// <returns>Name</returns>

        public string GetUniqueConsumerName()
        {
            DataTable dt = m_subscriberDt;
            int i = 1;
            string baseName = "SUBSCRIBER";
            string newName = String.Empty;
            DataRow[] rows = null;
            // Starts at suffix 1 and reuses gaps, so with only SUBSCRIBER2 in the table the result
            // is SUBSCRIBER1.
            newName = baseName + i.ToString();
            string expr = String.Empty; 
            // A null table skips the search and returns SUBSCRIBER1 unchecked.
            while (dt != null)
            {
                // For 9i Release 2 and older servers a name also counts as taken if the table
                // holds its Utils.AddQuotes form.
                if (m_uilQSubscriberPage.Doc.ConnCtx.UILConn.DBVersion <= DatabaseVersion.Ora9iR2)
                {
                    expr = String.Format(@"{0} {1} '{2}' OR {0} {1} '{3}'",
                        OracleUILAQSubscriberPropertyNames.ConsumerName,
                        "=",
                        newName, Utils.AddQuotes(newName));
                }
                else
                {
                    expr = String.Format(@"{0} {1} '{2}'",
                        OracleUILAQSubscriberPropertyNames.ConsumerName,
                        "=",
                        newName);
                }
                // DataTable.Select filters with the expression; any match moves on to the next
                // suffix, so with SUBSCRIBER1 and SUBSCRIBER2 present the result is SUBSCRIBER3.
                rows = dt.Select(expr);
                if (rows != null && rows.Length > 0)
                {
                    i++;
                    newName = baseName + i.ToString();
                }
                else
                    break;
            }

            return newName;
        }


        private void OnDataError(
           object sender, DataGridViewDataErrorEventArgs e)
        {
            // Errors in columns 1 to 4 get a dialog naming the column header; errors in the hidden
            // key column are dropped silently.
            if (e.ColumnIndex > 0 && e.ColumnIndex <= 4)
            {
                this.ShowErrorDialog(
                    OracleSVCRes.GetString(
                        OracleRESStr.MsgInvalidValueSpecified),
                    m_subscribersGrid.Columns[e.ColumnIndex].HeaderText);
            }
            // Stops the grid from raising its default data-error exception for any column.
            e.ThrowException = false;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete)
            {
                // Deletes only when no cell is being edited, the current row is selected as a
                // whole and it is not the placeholder row for new entries; removing the grid row
                // removes the bound row as well.
                if (!m_subscribersGrid.IsCurrentCellInEditMode && m_subscribersGrid.CurrentRow.Selected && !m_subscribersGrid.CurrentRow.IsNewRow)
                {
                     m_subscribersGrid.Rows.RemoveAt(m_subscribersGrid.CurrentRow.Index); 
                     return true;
                }
          
            }

            // Other keys, and Delete when no row was removed, are passed on.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void OnDataBindingComplete(object sender,
            DataGridViewBindingCompleteEventArgs e)
        {
            // A single row is skipped; with new rows allowed, that row is only the placeholder.
            if (m_subscribersGrid.Rows.Count > 1)
            {
                for(int i = 0; i < m_subscribersGrid.Rows.Count; i++)
                {
                    DataGridViewRow r = m_subscribersGrid.Rows[i];
                    if (!r.IsNewRow)
                    {
                        string strPK = String.Empty;
                        if (r.Cells[0].Value != null)
                        {
                            strPK = r.Cells[0].Value.ToString();
                        }
                        if (strPK.Length > 0)
                        {

                            // This row represents an item that is persistent
                            // so mark specific cells readonly
                            foreach(DataGridViewCell dgvc in r.Cells)
                            {
                                // Persisted subscribers keep their consumer name and delivery mode
                                // fixed; rule and transformation stay editable.
                                if (dgvc.ColumnIndex == 1 || dgvc.ColumnIndex == 4) 
                                {
                                    dgvc.ReadOnly = true;
                                    dgvc.Style = readOnlyCellStyle;
                                }

                            }
                        }
                    }

                }           
            }
        }

        /// <summary>
        /// Runs only when the grid holds more than one row; Find returns the list index of the
        /// first row whose "Name" equals subscrName, or -1.
        /// </summary>
        internal void SelectSubscriberRow(string subscrName)
        {
            if (m_subscribersGrid.Rows.Count > 1)
            {
                m_bindingSource.Position = m_bindingSource.Find("Name", subscrName);
            } 
        }

        public override void InitializeControlsFromResource()
        {
            base.InitializeControlsFromResource();
            this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSubscribers);
        }

        /// <summary>
        /// Value and display member are the same column, so the cell stores the shown text; three
        /// drop-down items means the whole list opens without scrolling.
        /// </summary>
        private DataGridViewComboBoxColumn GetDeliveryModeColumn()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(OracleUILAQSubscriberPropertyNames.DeliveryMode, typeof(String));
            dt.Rows.Add("Persistent");
            dt.Rows.Add("Buffered");
            dt.Rows.Add("Buffered or Persistent");

            DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn()
            {
                DataSource = dt,
                ValueMember = OracleUILAQSubscriberPropertyNames.DeliveryMode,
                DisplayMember = OracleUILAQSubscriberPropertyNames.DeliveryMode,
                DataPropertyName = OracleUILAQSubscriberPropertyNames.DeliveryMode,
                HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionDeliveryMode),
                DropDownWidth = 160,
                Width = 160,
                MaxDropDownItems = 3,
                FlatStyle = FlatStyle.Flat,
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            return col;
        }

        private DataGridViewTextBoxColumn GetTransformationColumn()
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = OracleUILAQSubscriberPropertyNames.Transformation;
            col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionTransformation);

            // The narrower widths leave room for the delivery-mode column: 213 + 215 + 187 = 615
            // without it, and 160 + 162 + 133 + 160 = 615 with it.
            if (m_uilQSubscriberPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {
                col.Width = 187;
            }
            else
            {
                col.Width = 133;
            }

            col.SortMode = DataGridViewColumnSortMode.NotSortable;

            return col;
        }

        private DataGridViewTextBoxColumn GetRuleColumn()
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = OracleUILAQSubscriberPropertyNames.Rule;
            col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionRule);
            if (m_uilQSubscriberPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {
                col.Width = 215;
            }
            else
            {
                col.Width = 162;
            }

            col.SortMode = DataGridViewColumnSortMode.NotSortable;

            return col;
        }

        private DataGridViewTextBoxColumn GetNameColumn()
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            // No header text is set; this key column is hidden right after binding.
            col.DataPropertyName = "Name";
            col.SortMode = DataGridViewColumnSortMode.NotSortable;

            return col;
        }

        private DataGridViewTextBoxColumn GetConsumerNameColumn()
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = OracleUILAQSubscriberPropertyNames.ConsumerName;
            col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionConsumerName);
            if (m_uilQSubscriberPage.Doc.ConnCtx.UILConn.DBVersion < DatabaseVersion.Ora10gR2)
            {
                col.Width = 213;
            }
            else
            {
                col.Width = 160;
            }

            col.SortMode = DataGridViewColumnSortMode.NotSortable;

            return col;
        }

        private DataGridViewTextBoxColumn GetAddressColumn()
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.DataPropertyName = OracleUILAQSubscriberPropertyNames.Address;
            col.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionAddress);
            col.Width = 90;

            col.SortMode = DataGridViewColumnSortMode.NotSortable;

            return col;
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose call returns early.
            if (this.IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                if (m_subscribersGrid != null)
                {
                    // Unhooking the handlers and clearing DataSource stop the grid from calling
                    // back into the page or keeping a reference to the binding source after
                    // disposal.
                    m_subscribersGrid.DataError -= new DataGridViewDataErrorEventHandler(
                        OnDataError);

                    m_subscribersGrid.DataBindingComplete -= new DataGridViewBindingCompleteEventHandler(OnDataBindingComplete);

                    m_subscribersGrid.DefaultValuesNeeded -= new DataGridViewRowEventHandler(
                         OnDefaultValuesNeeded);
                }

               readOnlyCellStyle = null;
               m_bindingSource = null;
               if (m_subscribersGrid != null)
               {
                   m_subscribersGrid.DataSource = null;
               }
               m_subscribersGrid = null;
            }

            base.Dispose(disposing);

        }

    }
}
