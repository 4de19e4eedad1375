using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The data grid controller to bind the data grid.
    /// </summary>
    public class OracleUIVConDataGrid : OracleUIVController
    {
        // Private member variable.
        private DataGrid m_dg;
        /// <summary>
        /// Null whenever the grid's DataSource is not a DataView or it has no BindingContext; every
        /// use below checks for null first.
        /// </summary>
        private CurrencyManager m_cm;
        /// <summary>
        /// Detail controllers that RefreshDetails hands DetailRow to; it owns the list and clears
        /// it on Dispose.
        /// </summary>
        private ArrayList m_details;
        /// <summary>
        /// Read-only wrapper over m_details, so callers of Details cannot add or remove controllers
        /// except through AddDetails.
        /// </summary>
        private ArrayList m_detailsReadOnly;

        /// <summary>
        /// The event indicates about to refresh details.  No detail row will be committed
        /// yet in this event.
        /// </summary>
        public event EventHandler RefreshingDetails;
        /// <summary>
        /// The event indicates that it has refreshed details.
        /// </summary>
        public event EventHandler RefreshedDetails;
        /// <summary>
        /// The event indicates that the position has changed.
        /// </summary>
        public event EventHandler PositionChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        public OracleUIVConDataGrid()
        {
            // m_control is set only through the Control setter, so the cast here runs before any
            // control is assigned.
            m_dg = (DataGrid)m_control;
            m_details = new ArrayList();
            m_detailsReadOnly = ArrayList.ReadOnly(m_details);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="control">The data grid to control.  It must be a DataGrid.</param>
        /// <param name="columns">The data grid column names.</param>
        public OracleUIVConDataGrid(DataGrid control, params string[] columns) : this()
        {
            // Control must be set before Hook, because OnHook reads m_dg to find the currency
            // manager and attach handlers.
            Control = control;
            Columns = columns;
            Hook();
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        /// <param name="disposing">Whether this dispose() is called directly.</param>
        protected override void Dispose(
            bool disposing)
        {
            if (IsDisposed)
                return;
            if (disposing)
            {
                // Unhook comes before the fields are nulled, because OnUnhook needs m_dg and m_cm
                // to detach its handlers.
                Unhook(true);
                if (m_details != null)
                    m_details.Clear();
            }
            // Clear all event binding.
            RefreshingDetails = null;
            RefreshedDetails = null;
            PositionChanged = null;
            m_dg = null;
            m_cm = null;
            m_details = null;
            m_detailsReadOnly = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// The DataRow that the detail will look on.  Current this is supposed to be the currently
        /// edited data container.  detail controllers will be passed this row.
        /// </summary>
        public DataRow DetailRow
        {
            get
            {
                if (!m_hooked)
                    return null;
                if (m_cm == null)
                    return null;
                // Position is -1 when the binding has no current row; that case returns null
                // rather than indexing the view.
                int position = m_cm.Position;
                if (position < 0)
                    return null;
                DataView dvGrid = m_dg.DataSource as DataView;
                if (dvGrid == null)
                    return null;
                // Position counts rows of the view, after its sort and filter, not rows of the
                // underlying table.
                return dvGrid[position].Row;
            }
        }

        /// <summary>
        /// The data binding manager for the DataView/DataSource on DataGrid.
        /// </summary>
        public CurrencyManager CurrencyManager
        {
            get { return m_cm; }
        }

        /// <summary>
        /// The DataGrid that this controller controls.
        /// </summary>
        public DataGrid DataGrid
        {
            get { return (DataGrid)Control; }
        }

        /// <summary>
        /// The control to be bind.  It must be a data grid.
        /// </summary>
        public override Control Control
        {
            get { return base.Control; }
            set
            {
                // Unlike the radio button controller, a wrong control type throws here instead of
                // only asserting.
                if (!(value is DataGrid))
                    throw new Exception("value is not DataGrid");
                base.Control = value;
                m_dg = (DataGrid)value;
            }
        }

        /// <summary>
        /// The controllers for the detail associated to this grid.
        /// </summary>
        public ArrayList Details
        {
            get { return m_detailsReadOnly; }
        }

        /// <summary>
        /// Refresh the data grid.
        /// </summary>
        /// <param name="args">Additional refreshing arguments.</param>
        protected override void OnRefreshed(
            OracleUIVConRefreshEventArgs args)
        {
            // A refresh that disables the controller makes the grid read-only, so the user cannot
            // edit while it is disabled.
            m_dg.ReadOnly = !args.Enabled;
            m_dg.Refresh();
        }

        /// <summary>
        /// Overriden from OracleUIVController::Hook().
        /// </summary>
        /// <returns>Whether successfully hooking.</returns>
        protected override bool OnHook()
        {
            if (!base.OnHook())
                return false;
            // The currency manager is taken before the change handlers attach, so DetailRow works
            // right after hooking.
            UpdateCurrencyManager();
            m_dg.DataSourceChanged += new EventHandler(OnDataSourceChanged);
            m_dg.BindingContextChanged += new EventHandler(OnBindingContextChanged);
            return true;
        }

        /// <summary>
        /// Overriden from OracleUIVController::Unhook().
        /// </summary>
        /// <param name="disposing">Whether the call is from Dispose().</param>
        protected override void OnUnhook(
            bool disposing)
        {
            if (m_dg != null)
            {
                // Removing a new delegate still detaches the handler, since delegates to the same
                // instance method compare equal.
                m_dg.DataSourceChanged -= new EventHandler(OnDataSourceChanged);
                m_dg.BindingContextChanged -= new EventHandler(OnBindingContextChanged);
            }
            if (m_cm != null)
            {
                // Detach PositionChanged before dropping m_cm, or the old manager keeps calling
                // into this controller.
                m_cm.PositionChanged -= new EventHandler(OnPositionChanged);
                m_cm = null;
            }
            base.OnUnhook(disposing);
        }

        /// <summary>
        /// Call-back for when the DataGrid DataSource is changed.
        /// </summary>
        /// <param name="sender">The DataGrid.</param>
        /// <param name="args">Additional arguemtns.</param>
        private void OnDataSourceChanged(
            object sender,
            EventArgs args)
        {
            try
            {
                // A new data source needs a new currency manager, and the old detail row no longer
                // applies.
                UpdateCurrencyManager();
                RefreshDetails();
            }
            catch (Exception e)
            {
                // Exceptions are logged, not rethrown, so a failure here cannot break the grid's
                // own event dispatch.
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Call-back for when the DataGrid BindingContext is changed.
        /// </summary>
        /// <param name="sender">The DataGrid.</param>
        /// <param name="args">Additional arguemtns.</param>
        private void OnBindingContextChanged(
            object sender,
            EventArgs args)
        {
            try
            {
                UpdateCurrencyManager();
                RefreshDetails();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Call-back for when the position is changed.
        /// </summary>
        /// <param name="sender">The DataGrid.</param>
        /// <param name="args">Additional arguemtns.</param>
        private void OnPositionChanged(
            object sender,
            EventArgs args)
        {
            try
            {
                if (PositionChanged != null)
                {
                    try
                    {
                        // Subscriber failures are caught on their own so the details still refresh
                        // even if a handler throws.
                        PositionChanged(this, new EventArgs());
                    }
                    catch (Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);
                    }
                }
                RefreshDetails();
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Update a managed reference to the DataGrid CurrencyManager.
        /// </summary>
        private void UpdateCurrencyManager()
        {
            DataView dvGrid = m_dg.DataSource as DataView;
            if (dvGrid == null)
            {
                SetCurrencyManager(null);
                return;
            }
            BindingContext bindingContext = m_dg.BindingContext;
            if (bindingContext == null)
            {
                SetCurrencyManager(null);
                return;
            }
            // The indexer returns the manager shared by every control bound to this same view and
            // context.
            SetCurrencyManager(bindingContext[dvGrid] as CurrencyManager);
        }

        /// <summary>
        /// Set the CurrencyManager.
        /// </summary>
        /// <param name="cm">CurrencyManager.</param>
        private void SetCurrencyManager(
            CurrencyManager cm)
        {
            // Reference check keeps the PositionChanged handler from being attached twice to the
            // same manager.
            if ((object)m_cm != (object)cm)
            {
                if (m_cm != null)
                    m_cm.PositionChanged -= new EventHandler(OnPositionChanged);
                m_cm = cm;
                if (m_cm != null)
                    m_cm.PositionChanged += new EventHandler(OnPositionChanged);
            }
        }

        /// <summary>
        /// Refresh detail controllers by passing them with the desired DetailRow.
        /// </summary>
        public void RefreshDetails()
        {
            // Skipped while a refresh or removal is running, which stops details from re-entering
            // this method.
            if (m_noNotify > 0)
                return;
            // Read before m_noNotify goes up, because each child is given this same row.
            DataRow detailRow = this.DetailRow;
            // No event notify because this will call commit in subcontrollers.
            m_noNotify++;
            try
            {
                try
                {
                    if (RefreshingDetails != null)
                        RefreshingDetails(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }
                // Assign row first because we would want SetCommitDefaults to return
                // the correctly refreshed detailed row later.
                foreach (OracleUIVController child in m_details)
                {
                    try
                    {
                        // Every child gets its row before any child refreshes, so a refresh that
                        // reads a sibling sees the new row.
                        child.Row = detailRow;
                    }
                    catch (Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);
                    }
                }
                // Refresh the additional not dependent childs
                foreach (OracleUIVController child in m_details)
                {
                    try
                    {
                        child.Refresh();
                    }
                    catch (Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);
                    }
                }
                try
                {
                    if (RefreshedDetails != null)
                        RefreshedDetails(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                }
            }
            finally
            {
                // In finally so that an exception cannot leave notifications switched off for
                // good.
                m_noNotify--;
            }
        }

        /// <summary>
        /// Add a list of detail controllers.
        /// </summary>
        /// <param name="details">Detail controllers.</param>
        public void AddDetails(params OracleUIVController[] details)
        {
            // No duplicate check; adding the same controller twice makes it refresh twice.
            m_details.AddRange(details);
        }

        /// <summary>
        /// Add a new row in the DataGrid.
        /// </summary>
        /// <returns>The added row.</returns>
        public DataRow AddNewRow()
        {
            return AddNewRow(true);
        }

        /// <summary>
        /// Add a new row in the DataGrid.
        /// </summary>
        /// <param name="refreshDetails">Whether to refresh detail controllers.</param>
        /// <returns>The added row.</returns>
        public DataRow AddNewRow(
            bool refreshDetails)
        {
            // Throws when unhooked, but returns null when hooked without a DataView or currency
            // manager.
            if (!m_hooked)
                throw new Exception("Cannot call AddNewRow when controller is not hooked.");
            DataView dv = DataView;
            if (m_cm == null || dv == null)
                return null;
	        DataRow row = dv.Table.NewRow();
            // The row is added to the table straight away, so it shows at once in a view with no
            // row filter.
            dv.Table.Rows.Add(row);
            // The flag decides whether the sort is toggled to rebuild the view, despite the
            // parameter name.
            RefreshView(refreshDetails);
	        return row;
        }

        /// <summary>
        /// Refresh the view.
        /// </summary>
        public void RefreshView()
        {
            RefreshView(false);
        }

        /// <summary>
        /// Refresh the view.
        /// </summary>
        /// <param name="force">Whether to really refresh the view.  Sometimes we
        /// need to refresh just the display but not the detail controllers.</param>
        public void RefreshView(
            bool force)
        {
            DataView dv = DataView;
            if (dv == null)
                return;
            // Without force this method does nothing.
            if (force)
            {
                String sort;
                sort = dv.Sort;
                try
                {
                    // Sort changes to another value and back, which makes the view rebuild its
                    // index and re-read the rows. With no sort, column 0 is used, so the table
                    // needs at least one column.
                    if (sort == null)
                        dv.Sort = dv.Table.Columns[0].ColumnName;
                    else
                        dv.Sort = null;
                }
                finally
                {
                    // The original sort is put back even when the temporary sort throws.
                    dv.Sort = sort;
                }
            }
        }

        /// <summary>
        /// Edit the desired row.
        /// </summary>
        /// <param name="rowView">The row to edit.</param>
        public void EditRow(
            DataRowView rowView)
        {
            EditRow(rowView.Row, null);
        }

        /// <summary>
        /// Edit the desired row.
        /// </summary>
        /// <param name="rowView">The row to edit.</param>
        /// <param name="columnName">The column in the row to edit.</param>
        public void EditRow(
            DataRowView rowView,
            String columnName)
        {
            EditRow(rowView.Row, columnName);
        }

        /// <summary>
        /// Edit the desired row.
        /// </summary>
        /// <param name="row">The row to edit.</param>
        public void EditRow(
            DataRow row)
        {
            EditRow(GetIndexOfRow(row), null);
        }

        /// <summary>
        /// Edit the desired row.
        /// </summary>
        /// <param name="row">The row to edit.</param>
        /// <param name="columnName">The column to edit on that row.</param>
        public void EditRow(
            DataRow row,
            String columnName)
        {
            EditRow(GetIndexOfRow(row), columnName);
        }

        /// <summary>
        /// Edit the desired row.
        /// </summary>
        /// <param name="rowNum">The row to edit.</param>
        public void EditRow(
            int rowNum)
        {
            EditRow(rowNum, null);
        }

        /// <summary>
        /// Edit the desired row.
        /// </summary>
        /// <param name="rowNum">The row to edit.</param>
        /// <param name="columnName">The column to edit.</param>
        public void EditRow(
            int rowNum,
            String columnName)
        {
            if (!m_hooked)
                throw new Exception("Cannot call EditRow when controller is not hooked.");
            DataView dv = DataView;
            // -1 is accepted and clears the current row; other out-of-range numbers are ignored
            // silently.
            if (m_cm == null || dv == null || 
                dv.Table == null || rowNum < -1 || rowNum >= dv.Count)
                return;

	        m_cm.Position = rowNum;
            if (columnName != null)
            {
                // Needs a table style named after the table that holds a column style for
                // columnName.
                DataGridColumnStyle columnStyle = m_dg.TableStyles[dv.Table.TableName].GridColumnStyles[columnName];
                m_dg.BeginEdit(columnStyle, rowNum);
            }
        }

        /// <summary>
        /// The DataView of the DataSource of the DataGrid.
        /// </summary>
        public DataView DataView
        {
            get
            {
                if (!m_hooked)
                    return null;
                return m_dg.DataSource as DataView;
            }
        }

        /// <summary>
        /// Get the row index of the row.
        /// </summary>
        /// <param name="rowView">The row.</param>
        /// <returns>Row index.  -1 for none found.</returns>
        public int GetIndexOfRow(
            DataRowView rowView)
        {
            return GetIndexOfRow(rowView.Row);
        }

        /// <summary>
        /// Get the row index of the row.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>Row index.  -1 for none found.</returns>
        public int GetIndexOfRow(
            DataRow row)
        {
            DataView dv = DataView;
            if (dv == null)
                return -1;
            int i = 0;
            // Linear scan over the view, so the cost grows with the row count.
            foreach (DataRowView rowView in dv)
            {
                // We want reference comparison rather than value comparison.
                if ((object)rowView.Row == (object)row)
                    return i;
                i++;
            }
            return -1;
        }

        /// <summary>
        /// Get the DataRowView at the row index.
        /// </summary>
        /// <param name="rowNum">The row number.</param>
        /// <returns>DataRowView at the row index.</returns>
        public DataRowView GetRowViewAt(
            int rowNum)
        {
            DataView dv = DataView;
            if (dv == null || rowNum < 0 || rowNum >= dv.Count)
                return null;
            return dv[rowNum];
        }

        /// <summary>
        /// Delete the currently selected row.
        /// </summary>
        public void RemoveRow()
        {
            if (!m_hooked)
                throw new Exception("Cannot call RemoveRow when controller is not hooked.");
            if (m_cm == null)
                return;
		    // Position -1 means no current row; GetRowViewAt then returns null and nothing is
		    // deleted.
		    RemoveRow(m_cm.Position);
        }

        /// <summary>
        /// Delete a row on the specified row index.
        /// </summary>
        /// <param name="rowNum">The row index.</param>
        public void RemoveRow(
            int rowNum)
        {
            if (!m_hooked)
                throw new Exception("Cannot call RemoveRow when controller is not hooked.");
            RemoveRow(GetRowViewAt(rowNum));
        }

        /// <summary>
        /// Delete the specified row if it exists.
        /// </summary>
        /// <param name="deleteRow">The row to delete.</param>
        public void RemoveRow(
            DataRowView deleteRow)
        {
            if (!m_hooked)
                throw new Exception("Cannot call RemoveRow when controller is not hooked.");
            DataView dv = DataView;
            // Only rows of this grid's own view are deleted; rows from any other view are ignored.
            if (m_cm == null || deleteRow == null || dv == null ||
                dv.Table == null || deleteRow == null ||
                (object)deleteRow.DataView != (object)dv)
                return;
            // Notifications stay off during the delete and reposition, so details refresh only
            // once, at the end.
            m_noNotify++;
            try
            {
                int num = m_cm.Position;
                int colNum = m_dg.CurrentCell.ColumnNumber;
                // This return runs inside try, so finally still lowers the counter, but the final
                // RefreshDetails is skipped.
                if (num < 0)
                    return;
                DataRowView currentRow = GetRowViewAt(m_cm.Position);
                String columnName = null;
                DataGridTableStyle tableStyle = m_dg.TableStyles[dv.Table.TableName];
                if ((deleteRow.Row == currentRow.Row) && colNum >= 0 && tableStyle != null)
                {
                    DataGridColumnStyle columnStyle = tableStyle.GridColumnStyles[colNum];
                    columnName = columnStyle.MappingName;
                    // Ends the pending cell edit without saving it, so it is not written into a
                    // row that is about to be deleted.
                    m_dg.EndEdit(columnStyle, num, false);
                }
                // Quit editing on the current row if we are going to delete
                // the current row.
                if (deleteRow.Row == currentRow.Row)
                {
                    // Moving the position away ends any row edit before the row is deleted.
                    m_cm.Position = -1;
                }
                deleteRow.Delete();
                if (deleteRow.Row == currentRow.Row)
                {
                    int newRowNum = num;
                    // Stays on the same index, or the new last row when the last row was deleted.
                    // With 3 rows, deleting index 2 moves to index 1; when no rows remain this
                    // becomes -1.
                    if (newRowNum >= dv.Count)
                        newRowNum = dv.Count - 1;
                    EditRow(newRowNum, columnName);
                }
            }
            finally
            {
                m_noNotify--;
            }
            RefreshDetails();
        }
    }
}
