namespace Oracle.VsDevTools {
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Provides a mechanism to manage the size, colors, and layout of the data grid.
    /// This object should have an extremely short lifetime: it should be created right
    /// before being used, and disposed immediately after (or when the grid goes away,
    /// whichever is first).  The reason for this is that it hooks into the grid's  
    /// datasource, if it has one.  Typically a datasource's lifetime should not be
    /// tied to the GUI - the GUI is transient, the data is probably not.
    /// </summary>
    public class OracleUIVDataGridLayoutMgr {
        private System.Windows.Forms.DataGrid m_dataGrid;
        private bool m_hooked;
        private bool m_sizeToRows;
        private bool m_autosizeColumns;
        private int m_dontUpdate;
        private Color m_enabledColor;
        private Color m_disabledColor;
        private IList m_list;

        /// <summary>
        /// When set, the first column autosize clears AutosizeColumns, so the columns are sized
        /// only once.
        /// </summary>
        private bool m_AutoSizeThegridOnlyOnce;
        private bool m_isDisposed;

        public OracleUIVDataGridLayoutMgr() {
            m_enabledColor = SystemColors.Window;
            m_disabledColor = SystemColors.Control;
            m_AutoSizeThegridOnlyOnce = false;

        }

       public bool AutoSizeThegridOnlyOnce
        {
            get { return m_AutoSizeThegridOnlyOnce; }
            set { m_AutoSizeThegridOnlyOnce = value; }
        }

        ~OracleUIVDataGridLayoutMgr() {
            if (!m_isDisposed) {
                try {
                    // During finalization only references are dropped; the grid may already be
                    // finalized, so its events are not touched.
                    Dispose(false);
                    OracleSVCDbg.Assert(m_isDisposed, "Dispose was called, but m_isDisposed was false.");
                }
                catch (Exception e) {
                    OracleSVCDbg.Assert(false, "Exception during Dispose");
                    OracleSVCDbg.WriteLine(e);
                }
            }
        }

        public void Dispose() {
            if (m_isDisposed) return;
            try {
                Dispose(true);
                OracleSVCDbg.Assert(m_isDisposed, "Dispose was called, but m_isDisposed was false.");
            }
            catch (Exception e) {
                OracleSVCDbg.Assert(false, "Exception during Dispose");
                OracleSVCDbg.WriteLine(e);
            }
        }

        public bool IsDisposed {
            get {
                return m_isDisposed;
            }
        }

        protected virtual void Dispose (bool disposing) {
            if (IsDisposed) {
                return;
            }
            if (disposing)
            {
                // Explicit Dispose detaches from the data source and the grid without a final
                // relayout.
                Unhook(true);
            }
            m_dataGrid = null;
            m_list = null;
            m_isDisposed = true;
        }
        /// <summary>
        /// Gets or sets the datagrid to manage.
        /// </summary>
        public DataGrid DataGrid {
            get {
                return m_dataGrid;
            }
            set {
                if ( m_dataGrid != value ) {
                    // Layout is suppressed while switching grids so that Unhook and Hook do not
                    // each relay out. There is one layout pass at the end, and it runs even if
                    // hooking throws.
                    BeginDontUpdateLayout();
                    try {
                        Unhook();
                        m_dataGrid = value;
                        Hook();
                    }
                    finally {
                        EndDontUpdateLayout();
                        UpdateLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the height of the grid to that appropriate for 'rowCount'
        /// rows, as determined by the font height and the height of the
        /// header, etc.
        /// </summary>
        /// <param name="rowCount"></param>
        public void SetRowHeight(int rowCount) {
            if ( ! m_hooked ) {
                return;
            }

            // Each row takes the font height plus 7, plus one extra header band of the font height
            // plus 10. For example, with a font height of 13 and 5 rows, the height is 5*20 + 23 =
            // 123.
            m_dataGrid.Height = (rowCount * (m_dataGrid.Font.Height + 7)) + (m_dataGrid.Font.Height + 10);

            UpdateLayout();
        }

        /// <summary>
        /// Gets or sets whether the datagrid will attempt to automatically size
        /// its height to best display all the rows of the data in the grid.  If
        /// there are too many rows to be able to display them all whithout extending
        /// past bottom of the control, the control size will be capped at the current
        /// height and will not extend past that.
        /// </summary>
        public bool SizeToRows {
            set {
                if ( m_sizeToRows != value ) {
                    m_sizeToRows = value;
                    UpdateLayout();
                }
            }
            get {
                return m_sizeToRows;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the datagrid will attempt to autosize its
        /// columns to the width of the control (or to preferred widths if the column
        /// has a width attribute).
        /// </summary>
        public bool AutosizeColumns {
            set {
                if ( m_autosizeColumns != value ) {
                    m_autosizeColumns = value;
                    UpdateLayout();
                }
            }
            get {
                return m_autosizeColumns;
            }
        }

        /// <summary>
        /// Gets or sets the color of the control when it is enabled.
        /// </summary>
        public Color EnabledColor {
            set {
                if ( m_enabledColor != value ) {
                    m_enabledColor = value;
                    UpdateLayout();
                }
            }
            get {
                return m_enabledColor;
            }
        }

        /// <summary>
        /// Gets or sets the color of the control when it is disabled.
        /// </summary>
        public Color DisabledColor {
            set {
                if ( m_disabledColor != value ) {
                    m_disabledColor = value;
                    UpdateLayout();
                }
            }
            get {
                return m_disabledColor;
            }
        }

        /// <summary>
        /// Hooks all the event handlers and sets the layout information.
        /// </summary>
        private void Hook() {
            if ( ( m_hooked ) || ( m_dataGrid == null ) ) {
                return;
            }

            // Hook the datasource always so we can hook and unhook appropriately.
            HookDataSource();

            // Hook event handlers
            m_dataGrid.DataSourceChanged += new EventHandler(this.HookDataSource);
            m_dataGrid.SizeChanged += new EventHandler(this.UpdateLayout);
            m_dataGrid.EnabledChanged += new EventHandler(this.UpdateLayout);
            m_dataGrid.Disposed += new EventHandler(this.Unhook);

            m_hooked = true;
        }

        /// <summary>
        /// Handles Disposed events on the datagrid.
        /// </summary>
        private void Unhook(object sender, EventArgs args) {
            try {
                Unhook();
            }
            catch (Exception e) {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Unhook any hooked objects.
        /// </summary>
        private void Unhook() {
            Unhook(false);
        }

        private void Unhook(bool disposing) {
            if (!m_hooked ) {
                return;
            }

            BeginDontUpdateLayout();
            try {
                // Unhooking the data source is wrapped in suppression; afterwards a relayout runs
                // only when not disposing, while the grid is still set.
                UnhookDataSource(disposing);
            }
            finally {
                EndDontUpdateLayout();
                if (!disposing) {
                    UpdateLayout();
                }
            }
            // Unhook event handlers
            m_dataGrid.DataSourceChanged -= new EventHandler(this.HookDataSource);
            m_dataGrid.SizeChanged -= new EventHandler(this.UpdateLayout);
            m_dataGrid.EnabledChanged -= new EventHandler(this.UpdateLayout);
            m_dataGrid.Disposed -= new EventHandler(this.Unhook);

            // Hook only runs while m_dataGrid is null or unhooked, so the DataGrid setter assigns
            // the new grid after this reset.
            m_dataGrid = null;

            m_hooked = false;
        }

        /// <summary>
        /// Attempts to hook the datasource, if the datasource is an IList and
        /// an IBindingInfo.
        /// </summary>
        private void HookDataSource(object sender, EventArgs args) {
            try {
                HookDataSource();
            }
            catch (Exception e) {
                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Attempts to hook the datasource, if the datasource is an IList and
        /// an IBindingInfo.
        /// </summary>
        private void HookDataSource() {
            // Any previous list is detached first, so reassigning DataSource never leaves a
            // ListChanged handler on the old list.
            BeginDontUpdateLayout();
            try {
                UnhookDataSource();
            }
            finally {
                EndDontUpdateLayout();
            }
            object dataSource = m_dataGrid.DataSource;

            if ( dataSource != null ) {
                if ( dataSource is IList ) {
                    m_list = (IList) dataSource;

                    // Only an IBindingList raises change notifications; any other data source
                    // needs an explicit UpdateLayout call after its rows change.
                    if ( m_list is IBindingList ) {
                        IBindingList bl = (IBindingList) m_list;

                        bl.ListChanged += new ListChangedEventHandler(this.UpdateLayout);
                    }
                    else {
                        OracleSVCDbg.WriteLine("WARNING: {0}.DataSource must be manually refreshed.", m_dataGrid.Name);
                    }
                }
                else {
                    OracleSVCDbg.WriteLine("WARNING: {0}.DataSource must be manually refreshed.", m_dataGrid.Name);
                }
            }
            UpdateLayout();
        }

        /// <summary>
        /// Attempts to unhook the datasource.
        /// </summary>
        private void UnhookDataSource() {
            UnhookDataSource(false);
        }

        private void UnhookDataSource(bool disposing) {
            if ( m_list == null ) {
                return;
            }

            if ( m_list is IBindingList ) {
                IBindingList bl = (IBindingList) m_list;

                bl.ListChanged -= new ListChangedEventHandler(this.UpdateLayout);
            }

            m_list = null;

            if (!disposing) {
                UpdateLayout();
            }
        }

        /// <summary>
        /// Watches for row rearrangements on the datasource so the layout can be
        /// refreshed.
        /// </summary>
        private void UpdateLayout(object sender, ListChangedEventArgs e) {
            try {
                // Only changes to the row count matter for sizing; item edits and moves are
                // ignored.
                switch ( e.ListChangedType ) {
                    case ListChangedType.Reset:
                    case ListChangedType.ItemAdded:
                    case ListChangedType.ItemDeleted:
                        UpdateLayout();
                        break;
                }
            }
            catch (Exception ex) {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        /// <summary>
        /// Handles hooked events that unconditionally should cause the grid
        /// to be laid out again.
        /// </summary>
        private void UpdateLayout(object sender, EventArgs e) {
            try {
                UpdateLayout();
            }
            catch (Exception ex) {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        /// <summary>
        /// Updates the layout according to the settings of this LayoutMgr.
        /// </summary>
        public void UpdateLayout() {
            if ( ! m_hooked ) {
                return;
            }

            // Re-entrancy guard: changing Height or Width below raises SizeChanged, which would
            // call this method again.
            if ( m_dontUpdate > 0 ) {
                return;
            }

            BeginDontUpdateLayout();
            try {
                int count;

                if ( m_list == null ) {
                    count = m_dataGrid.VisibleRowCount;
                }
                else {
                    count = m_list.Count;
                }

                if ( m_sizeToRows ) {

					int tmp = count;
					// An empty list is still sized as one row, so the grid never shrinks to just
					// its header. The per-row step here is the font height plus 1, unlike the +7
					// in SetRowHeight.
					if (tmp == 0) {
						tmp = 1;
					}
					m_dataGrid.Height = Math.Min((tmp * (m_dataGrid.Font.Height + 1)) + (m_dataGrid.Font.Height + 10), m_dataGrid.Height);
                }

                if ( m_autosizeColumns ) {
                    if (m_AutoSizeThegridOnlyOnce)
                        m_autosizeColumns = false;  
                    
                    foreach ( DataGridTableStyle table in m_dataGrid.TableStyles ) {
                        int available = m_dataGrid.ClientSize.Width -
                            (int) m_dataGrid.RowHeaderWidth - 5;
                        int count2 = table.GridColumnStyles.Count;
                        // The free width is shared equally among the columns; a table style with
                        // zero columns would make this a divide by zero.
                        int width = available / count2;

                        foreach ( DataGridColumnStyle s in table.GridColumnStyles ) {
                            OracleUIVDataGridReadOnlyColumnStyle column = 
                                s as OracleUIVDataGridReadOnlyColumnStyle;

                            // A column's adjustment factor is applied only when the result stays
                            // positive; otherwise the column gets the plain equal share.
                            if ( column != null && (column.WidthAdjustmentFactor + width) > 0) {
                                column.Width = column.WidthAdjustmentFactor + width;
                            }
                            else {
                                OracleUIVDataGridBoolColumnStyle boolColumn = 
                                    s as OracleUIVDataGridBoolColumnStyle;

                                if (boolColumn != null && (boolColumn.WidthAdjustmentFactor + width) > 0) {
                                    boolColumn.Width = boolColumn.WidthAdjustmentFactor + width;
                                } else {
                                    s.Width = width;
                                }
                            }
                            if (s is DataGridBoolColumn) {
                                // Built-in bool columns are made 20 pixels narrower than the share
                                // they were given.
                                s.Width -= 20;
                            }
                        }
                    }
                }

                if (m_dataGrid.Enabled) {
                    m_dataGrid.BackgroundColor = m_enabledColor;
                }
                else {
                    m_dataGrid.BackgroundColor = m_disabledColor;
                }
            }
            finally {
                EndDontUpdateLayout();
                m_dataGrid.PerformLayout();
            }
        }

        /// <summary>
        /// Increments the "dont update layout" counter.
        /// </summary>
        private void BeginDontUpdateLayout() {
            m_dontUpdate++;
        }

        /// <summary>
        /// Decrements the "dont update layout" counter.
        /// </summary>
        private void EndDontUpdateLayout() {
            m_dontUpdate--;
            OracleSVCDbg.Assert(m_dontUpdate >= 0);
            // Clamped at zero so that an unmatched End call cannot leave the counter negative in
            // release builds.
            if ( m_dontUpdate <= 0 ) {
                m_dontUpdate = 0;
            }
        }
    }
}
