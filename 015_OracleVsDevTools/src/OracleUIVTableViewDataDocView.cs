/*
 * Shows the rows of one database table or view in an editable grid inside a document window and
 * writes each row back one at a time. When the document data refreshes, a DataView is built over
 * the "Data" table, and one combo-box column is added for each "ColumnMetadata" row. The nested
 * grid turns each cell edit into the Value_, Null_ and Default_ fields of the bound row. Row
 * validation, header clicks and document saving all go through CommitSelectedRow, which asks the
 * document data to insert or update the row and then accepts or rolls it back. Shell commands for
 * navigation, clipboard, delete, refresh and design are registered on the command target, and
 * UpdateCommands enables them from the current cell, the selection and the point under the mouse.
 */
using System;
using System.Text;
using EnvDTE;
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using VSLangProj;
using VSLangProj80;
using System.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using System.Activities;


namespace Oracle.VsDevTools
{
    public class OracleUIVTableViewDataDocView : OracleUIVDocViewBase
    {
        /// <summary>
        /// Outcome of CommitSelectedRow. Ok means the commit succeeded or nothing needed
        /// committing. Correct means an error was shown and the user is sent back to edit the row,
        /// so row validation is cancelled. NoCorrect means a silent failure rolled the row back.
        /// </summary>
        enum CommitSelectedRowResult
        {
            Ok = 0,
            Correct = -1,
            NoCorrect = -2,
        };

        /// <summary>
        /// Selects the clipboard action that DoCellClipboardCommand performs on the editing combo
        /// box.
        /// </summary>
        enum ClipboardCmdType
        {
            Cut,
            Copy,
            Paste,
        };

        /// <summary>
        /// Win32 key-down message id, checked in ProcessCmdKey so that only the key-down message
        /// for Escape is acted on.
        /// </summary>
        const int WM_KEYDOWN = 0x100;

        /// <summary>
        /// Command ids registered in OnInitCmdTarget. The design command and the grid context menu
        /// id use the package's own command set guid, and the rest use the standard command set
        /// guid.
        /// </summary>
        const uint cmdidDesignTblVw = 6;
        const uint cmdidFirstRecord = 203;
        const uint cmdidLastRecord = 204;
        const uint cmdidGotoRecord = 207;
        const uint cmdidRefresh = 189;
        const uint cmdidCut = 16;
        const uint cmdidCopy = 15;
        const uint cmdidPaste = 26;
        const uint cmdidDelete = 17;
        const int cmdidCMDataGrid = 4162;

        /// <summary>
        /// Grid that edits every cell through a combo-box editing control and controls when editing
        /// may start. m_bCanAddNewRow is cleared by navigation keys and set again by a mouse press
        /// or any other key. m_bFromEsc is true only while Escape is cancelling an edit.
        /// </summary>
        class OracleUIVTableViewDataGridView : DataGridView
        {
            private OracleUIVTableViewDataDocView m_owner;
            private bool m_bCanAddNewRow;
            private bool m_bFromEsc;


            public OracleUIVTableViewDataGridView(OracleUIVTableViewDataDocView owner)
            {
                // Editing starts on a keystroke or F2, and OnCellEnter also starts it on every
                // cell entry. Full-row selection is what lets the owner use SelectedRows for row
                // delete and copy.
                this.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                this.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
                m_owner = owner;
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                m_bCanAddNewRow = true;
                base.OnMouseDown(e);
            }

            /// <summary>
            /// Data errors are only traced and logged. Because the base method is not called, the
            /// grid raises no DataError event and shows no default error dialog.
            /// </summary>
            protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUIVTableViewDataGridView.OnDataError", string.Format("Exception in OnDataError in DataGridView in data window: {0}", m_owner.UILDocData.Caption),
                    0, e.Exception);
            }

            protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
            {

                try
                {
                    base.OnEditingControlShowing(e);

                    // The grid column index is used directly as the ColumnMetadata row index. That
                    // row's "Order" value then forms the Value_/Null_/Default_ field names, for
                    // example Value_2 for Order 2.
                    DataRow drTableMetadata = m_owner.m_uil.DataSet.Tables["TableMetaData"].Rows[0];
                    DataRow drColumnMetadata = m_owner.m_uil.DataSet.Tables["ColumnMetadata"].Rows[this.CurrentCell.ColumnIndex];
                    // The grid is bound to m_dvData, so the grid row index picks the matching
                    // DataRowView for existing rows.
                    DataRowView drv = m_owner.m_dvData[this.CurrentCell.RowIndex];
                    int iCol = (int)drColumnMetadata["Order"];

                    // Every column is created as an OracleUIVDataGridViewComboBoxColumn, so the
                    // editing control is expected to be this combo type. Any exception here is
                    // caught and logged below.
                    OracleUIVComboBoxEditingControl ec = e.Control as OracleUIVComboBoxEditingControl;
                    // When the editor loses focus, the Validated handler copies its text and
                    // selected index back into the data row.
                    ec.Validated += new EventHandler(OnComboBoxEditingControlValidated);
                    ec.ContextMenu = m_owner.m_cmCell;

                    // The item list is rebuilt on each show. Item 0 is always the empty entry,
                    // which the Validated handler turns into NULL. Item 1 is handled as a default
                    // value.
                    ec.SelectedIndex = -1;
                    ec.Items.Clear();
                    ec.Items.Add(string.Empty);

                    bool bValueUpdatable;
                    bool bNew = (bool)drv["New"];

                    // New rows follow the insert permissions and existing rows the update
                    // permissions. "Insertable"/"Updatable" decide whether the editor is enabled
                    // at all, and "ValueInsertable"/"ValueUpdatable" decide whether free text may
                    // be typed.
                    if (bNew)
                    {
                        // A new row in a table, but not in a view, gets a "<DEFAULT>" choice at
                        // index 1.
                        bool bIsView = (bool)drTableMetadata["IsView"];
                        if (!bIsView)
                        {
                            ec.Items.Add("<DEFAULT>");
                        }

                        bValueUpdatable = (bool)drColumnMetadata["ValueInsertable"];
                        ec.Enabled = (bool)drColumnMetadata["Insertable"];
                    }
                    else
                    {
                        bValueUpdatable = (bool)drColumnMetadata["ValueUpdatable"];
                        ec.Enabled = (bool)drColumnMetadata["Updatable"];
                    }

                    // DropDown lets the user type any text. DropDownList only allows picking from
                    // the items built here.
                    if (bValueUpdatable)
                    {
                        ec.DropDownStyle = ComboBoxStyle.DropDown;
                    }
                    else
                    {
                        ec.DropDownStyle = ComboBoxStyle.DropDownList;

                        // For an existing row whose value cannot be typed, the choices are the
                        // empty item plus the row's Original value. The Original version is used,
                        // so earlier edits in the grid do not replace it. If the original was
                        // NULL, only the empty item is offered. A column that is not Selectable
                        // shows a "do not change" caption instead of the value.
                        if (!bNew)
                        {
                            bool bNull = (bool)drv.Row["Null_" + iCol.ToString(), DataRowVersion.Original];
                            if (!bNull)
                            {
                                string sValue = (string)drv.Row["Value_" + iCol.ToString(), DataRowVersion.Original];
                                ec.Items.Add(((bool)drColumnMetadata["Selectable"]) ? sValue : OracleSVCRes.GetString(OracleRESStr.CaptionDoNotChange));
                            }
                        }
                    }

                    // Must do this downthere to update combobox contents accordingly.
                    string value = this.CurrentCell.Value as string;
                    ec.InitialValue = value == null ? string.Empty : value;
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUIVTableViewDataGridView.OnEditingControlShowing", string.Format("Exception in DataGridView OnEditingControlShowing in data window: {0}", m_owner.UILDocData.Caption),
                        0, ex);
                }
            }

            /// <summary>
            /// Writes the combo text into Value_&lt;Order&gt; and sets the NULL and default flags
            /// from the selected index. Index -1 (text typed, not a list item) is a plain value, 0
            /// is NULL and 1 is default; any other index leaves the flags alone. Example: picking
            /// the empty item on a column with Order 3 stores Value_3 = "", Null_3 = true,
            /// Default_3 = false.
            /// </summary>
            private void OnComboBoxEditingControlValidated(object sender, EventArgs e)
            {
                try
                {
                    // Skipped while Escape is cancelling the edit, so the cancelled text is not
                    // stored. Also skipped when the current grid row has no DataRowView yet, as on
                    // the grid's new-row placeholder.
                    if (!m_bFromEsc && m_owner.m_dvData.Count > CurrentCell.RowIndex)
                    {
                        DataRow drColumnMetadata = m_owner.m_uil.DataSet.Tables["ColumnMetadata"].Rows[CurrentCell.ColumnIndex];
                        DataRow drv = m_owner.m_dvData[CurrentCell.RowIndex].Row;
                        int iCol = (int)drColumnMetadata["Order"];
                        string sValue = (sender as ComboBox).Text;
                        // The text is stored even when NULL or default is chosen, so Value_ always
                        // holds what the editor displayed.
                        drv["Value_" + iCol] = sValue;

                        switch ((sender as ComboBox).SelectedIndex)
                        {
                            case -1:
                                drv["Null_" + iCol] = false;
                                drv["Default_" + iCol] = false;
                                break;

                            case 0:
                                drv["Null_" + iCol] = true;
                                drv["Default_" + iCol] = false;
                                break;

                            case 1:
                                drv["Null_" + iCol] = false;
                                drv["Default_" + iCol] = true;
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUIVTableViewDataGridView.OnEditingControlShowing", string.Format("Exception in ComboBox validated event handler in data window: {0}", m_owner.UILDocData.Caption),
                        0, ex);
                }
            }

            protected override bool ProcessDataGridViewKey(KeyEventArgs e)
            {
                switch (e.KeyCode)
                {
                    // Navigation keys clear the flag, so the BeginEdit that OnCellEnter issues
                    // after the move is cancelled in OnCellBeginEdit. Any other key may be typing
                    // and is allowed to open the editor.
                    case Keys.PageUp:
                    case Keys.PageDown:
                    case Keys.End:
                    case Keys.Home:
                    case Keys.Up:
                    case Keys.Down:
                        m_bCanAddNewRow = false;
                        break;

                    default:
                        m_bCanAddNewRow = true;
                        break;
                }

                // Escape during editing is handled here. CancelEdit restores the cell value, and
                // EndEdit then closes the editor. m_bFromEsc stays true across both calls so the
                // Validated handler ignores this close. The finally block resets the flag even if
                // either call throws, and returning true keeps the base method from processing the
                // key.
                if (e.KeyCode == Keys.Escape && this.IsCurrentCellInEditMode)
                {
                    try
                    {
                        m_bFromEsc = true;
                        
                        // Force an escape key in.
                        //
                        this.CancelEdit();
                        this.EndEdit();
                    }
                    finally
                    {
                        m_bFromEsc = false;
                    }

                    e.Handled = true;
                    return true;    // Don't do base method.
                }

                return base.ProcessDataGridViewKey(e);
            }

            /// <summary>
            /// Opens the editor with its text selected as soon as a cell becomes current.
            /// OnCellBeginEdit may still cancel it.
            /// </summary>
            protected override void OnCellEnter(DataGridViewCellEventArgs e)
            {
                this.BeginEdit(true);
                base.OnCellEnter(e);
            }

            protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
            {
                // Editing is refused after keyboard navigation, so moving through cells with arrow
                // or paging keys does not open editors.
                if (!m_bCanAddNewRow)
                {
                    e.Cancel = true;
                    return;
                }

                base.OnCellBeginEdit(e);

                // When user double click on editor, BeginEdit will be called
                if (m_owner.m_dvData.Count > this.CurrentCell.RowIndex &&
                    m_owner.m_dvData[this.CurrentCell.RowIndex].IsNew)
                {
                    // The pending new row from the view is flagged New, ended so it becomes a real
                    // row of the table, and the document is marked dirty. CommitSelectedRow later
                    // uses New to choose an insert over an update.
                    m_owner.m_dvData[this.CurrentCell.RowIndex]["New"] = true;
                    m_owner.m_dvData[this.CurrentCell.RowIndex].EndEdit();
                    m_owner.m_uil.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Grid, row-count label, and the view over the "Data" table that the grid is bound to. The
        /// view is rebuilt on every refresh and is null from OnDocDataRefreshing until
        /// OnDocDataRefreshed creates it again.
        /// </summary>
        OracleUIVTableViewDataGridView m_dgvData;
        Label m_lblNumRows;
        DataView m_dvData;

        /// <summary>
        /// Document data that supplies the DataSet, row commits, the dirty flag and row numbering.
        /// </summary>
        OracleUILTableViewDataDocData m_uil;

        /// <summary>
        /// Re-entrancy counter for CommitSelectedRow. While it is above zero, nested calls return
        /// Ok without committing.
        /// </summary>
        int m_noNotify;

        /// <summary>
        /// Context menu given to every combo editor. Its Popup handler shows the shell's grid
        /// context menu instead.
        /// </summary>
        ContextMenu m_cmCell;

        OracleVSGCmd m_cmdCut, m_cmdCopy, m_cmdPaste, m_cmdDelete, m_cmdDesign, 
            m_cmdRecordFirst, m_cmdRecordLast, m_cmdRecordGoto, m_cmdRefresh;

        /// <summary>
        /// m_errorInLastCommit is set when the last commit showed an error. While it is set, mouse
        /// presses on other rows neither update commands nor open the context menu.
        /// m_pointContextMenu holds the client point of a right click only while the shell context
        /// menu call runs, so OnCmdDelete can hit-test which cell the menu was opened on.
        /// </summary>
        bool m_errorInLastCommit = false;
        Point? m_pointContextMenu = null;

        #region Constructors

        public OracleUIVTableViewDataDocView(OracleUILTableViewDataDocData uilDataDocData) :
            base(uilDataDocData)
        {
            ViewCaption = string.Format("[{0}]", OracleSVCRes.GetString(OracleRESStr.CaptionData));

            m_uil = uilDataDocData;

            m_dgvData = new OracleUIVTableViewDataGridView(this);
            m_dgvData.TabIndex = 0;
            m_dgvData.Dock = DockStyle.Fill;
            m_dgvData.BackgroundColor = SystemColors.Window;
            m_dgvData.GridColor = Color.Black;
            m_dgvData.AutoGenerateColumns = false;
            m_pContent.Controls.Add(m_dgvData);
            // Mouse presses drive commits and the context menu, RowValidating commits the row
            // being left, and cell changes refresh command states.
            m_dgvData.MouseDown += new MouseEventHandler(OnDgvDataMouseDown);
            m_dgvData.RowValidating += new DataGridViewCellCancelEventHandler(OnDgvDataRowValidating);
            m_dgvData.CurrentCellChanged += new EventHandler(OnDgvDataCurrentCellChanged);
            m_dgvData.CurrentCellDirtyStateChanged += new EventHandler(OnDgvCurrentCellDirtyStateChanged);

            m_cmCell = new ContextMenu();
            m_cmCell.Popup += new EventHandler(OnCmCellPopup);
            
            HasPreviewSqlButton = false;
            HasSaveButton = false;

            m_lblNumRows = new Label();
            m_lblNumRows.Text = "";
            m_lblNumRows.Size = new Size(256, 24);
            m_pSave.Controls.Add(m_lblNumRows);
            m_lblNumRows.Location = new Point(0, 10);
            m_lblNumRows.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            m_lblNumRows.Visible = false;

            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
        }

        /// <summary>
        /// The document is dirty whenever the current cell holds an uncommitted edit. When the cell
        /// becomes clean, the flag is cleared only if the bound row is Unchanged, so a row with
        /// edits that CommitRow has not yet written stays dirty.
        /// </summary>
        void OnDgvCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (m_dgvData.IsCurrentCellDirty)
            {
                m_uil.IsDirty = true;
            }
            else if (m_dgvData.CurrentCell != null &&
                m_dgvData.CurrentCell.RowIndex < m_dvData.Count &&
                m_dvData[m_dgvData.CurrentCell.RowIndex].Row.RowState == DataRowState.Unchanged)
            {
                m_uil.IsDirty = false;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Guards against a second call. The grid is unhooked and unbound before the view is
        /// disposed, so the grid no longer refers to it. Fields are nulled whether or not disposing
        /// is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            if (disposing)
            {
                if (m_dgvData != null)
                {
                    m_dgvData.MouseDown -= new MouseEventHandler(OnDgvDataMouseDown);
                    m_dgvData.RowValidating -= new DataGridViewCellCancelEventHandler(OnDgvDataRowValidating);
                    m_dgvData.CurrentCellChanged -= new EventHandler(OnDgvDataCurrentCellChanged);

                    m_dgvData.DataSource = null;
                }
                if (m_cmCell != null)
                    m_cmCell.Dispose();
                if (m_dvData != null)
                {
                    m_dvData.Dispose();
                    m_dvData = null;
                }
            }
            m_uil = null;

            m_dgvData = null;
            m_dvData = null;
            m_cmCell = null;

            this.m_cmdCut = null;
            this.m_cmdCopy = null;
            this.m_cmdPaste = null;
            this.m_cmdDelete = null;
            this.m_cmdDesign = null;
            this.m_cmdRecordFirst = null;
            this.m_cmdRecordLast = null;
            this.m_cmdRecordGoto = null;
            this.m_cmdRefresh = null;

            base.Dispose(disposing);
        }      

        /// <summary>
        /// Registers each command with its handler on the command target. The command objects are
        /// kept in fields so UpdateCommands can enable or disable them.
        /// </summary>
        protected override void OnInitCmdTarget()
        {
            base.OnInitCmdTarget();

            CmdTarget.AddCmd(m_cmdDesign = new OracleVSGCmd(OracleRESSat.guidCmdSet, cmdidDesignTblVw,
                new OracleVSGCmdExecHandler(OnCmdDesignExec)));

            CmdTarget.AddCmd(m_cmdRecordFirst = new OracleVSGCmd(OracleEXTVs.guidVSStd97, cmdidFirstRecord,
                new OracleVSGCmdExecHandler(OnCmdRecordFirstExec)));
            CmdTarget.AddCmd(m_cmdRecordLast = new OracleVSGCmd(OracleEXTVs.guidVSStd97, cmdidLastRecord,
                new OracleVSGCmdExecHandler(OnCmdRecordLastExec)));
            CmdTarget.AddCmd(m_cmdRecordGoto = new OracleVSGCmd(OracleEXTVs.guidVSStd97, cmdidGotoRecord,
                new OracleVSGCmdExecHandler(OnCmdRecordGotoExec)));

            CmdTarget.AddCmd(m_cmdRefresh = new OracleVSGCmd(OracleEXTVs.guidVSStd97, cmdidRefresh,
                new OracleVSGCmdExecHandler(OnCmdRefreshExec)));

            CmdTarget.AddCmd(m_cmdCut = new OracleVSGCmd(OracleEXTVs.guidVSStd97, cmdidCut,
                new OracleVSGCmdExecHandler(OnCmdCut)));
            CmdTarget.AddCmd(m_cmdCopy = new OracleVSGCmd(OracleEXTVs.guidVSStd97, cmdidCopy,
                new OracleVSGCmdExecHandler(OnCmdCopy)));
            CmdTarget.AddCmd(m_cmdPaste = new OracleVSGCmd(OracleEXTVs.guidVSStd97, cmdidPaste,
                new OracleVSGCmdExecHandler(OnCmdPaste)));
            CmdTarget.AddCmd(m_cmdDelete = new OracleVSGCmd(OracleEXTVs.guidVSStd97, cmdidDelete,
                new OracleVSGCmdExecHandler(OnCmdDelete)));
        }

        /// <summary>
        /// Unbinds the grid before disposing the old view and clearing the columns, so the grid
        /// never points at a disposed view. OnDocDataRefreshed builds both again. Failures are
        /// asserted and logged, not rethrown.
        /// </summary>
        protected override void OnDocDataRefreshing(object sender, OracleUILDocDataRefreshEventArgs args)
        {
            try
            {
                m_dgvData.DataSource = null;

                if (m_dvData != null)
                {
                    m_dvData.Dispose();
                    m_dvData = null;
                }

                m_dgvData.Columns.Clear();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.Assert(false, "Unexpected exception.");
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnDocDataRefreshing", string.Format("Exception when refreshing data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// Returns quietly, leaving the grid empty, if the document data, its DataSet, the "Data"
        /// table or the "ColumnMetadata" table is missing.
        /// </summary>
        protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
        {
            try
            {
                if (m_uil == null)
                {
                    return;
                }

                DataSet ds = m_uil.DataSet;
                if (ds == null)
                {
                    return;
                }

                DataTable dtData = ds.Tables["Data"];
                if (dtData == null)
                {
                    return;
                }

                DataTable dtColMeta = ds.Tables["ColumnMetadata"];
                if (dtColMeta == null)
                {
                    return;
                }

                // New rows are off at first and turned on below if any column is Insertable, which
                // makes the grid show its new-row line. Edits and deletes are always allowed at
                // the view level. Limits per column come from ReadOnly and from the editor set-up
                // in OnEditingControlShowing.
                m_dvData = new DataView(dtData);
                m_dvData.AllowNew = false;
                m_dvData.AllowEdit = true;
                m_dvData.AllowDelete = true;
                m_dgvData.DataSource = m_dvData;

                // Select with a null filter returns every metadata row sorted by "Order". Each row
                // becomes a column bound to Value_<Order>; for example, a row with Order 2 and
                // Name "SALARY" gives a "SALARY" column bound to Value_2.
                DataRow[] drs = dtColMeta.Select(null, "Order");
                foreach (DataRow dr in drs)
                {
                    bool bInsertable = (bool)dr["Insertable"];
                    if (bInsertable)
                    {
                        m_dvData.AllowNew = true;
                    }

                    OracleUIVDataGridViewComboBoxColumn gvc = new OracleUIVDataGridViewComboBoxColumn();
                    gvc.DataPropertyName = "Value_" + (int)dr["Order"];
                    gvc.HeaderText = (string)dr["Name"];

                    // A column is read-only when it is neither insertable nor updatable. The Order
                    // 0 column is also read-only whenever ShowRowNumber is on.
                    if ((!bInsertable && !(bool)dr["Updatable"]) ||
                        (((int)dr["Order"]) == 0 && m_uil.ShowRowNumber))
                    {
                        gvc.ReadOnly = true;
                    }
                    m_dgvData.Columns.Add(gvc);
                }

                // The label shows the row count of the "Data" table only when row numbers are on.
                if (m_uil.ShowRowNumber)
                {
                    m_lblNumRows.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.LblCaptionTotalNumberOfRows), dtData.Rows.Count);
                    m_lblNumRows.Visible = true;
                }
                else
                {
                    m_lblNumRows.Visible = false;
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.Assert(false, "Unexpected exception.");
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnDocDataRefreshed", string.Format("Exception after refreshing data window: {0}. Unexpected exception", this.UILDocData.Caption),
                    0, ex);
            }
        }

        #endregion

        #region Cmd Handling

        /// <summary>
        /// Opens the table designer or the view designer for the same object, schema and
        /// connection, chosen by ObjectIsTable.
        /// </summary>
        void OnCmdDesignExec(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                if (m_uil.ObjectIsTable)
                {
                    OracleUILTabDesDocData.Launch(this.m_uil.ObjectName, this.m_uil.ObjectOwnerSchemaName, this.m_uil.ConnCtx);
                }
                else
                {
                    OracleUILViewDesDocData.Launch(this.m_uil.ObjectName, this.m_uil.ObjectOwnerSchemaName, this.m_uil.ConnCtx);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdDesignExec", string.Format("Exception when launching table/view designer from data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// Asks the document data to reload. Errors are logged, not shown.
        /// </summary>
        void OnCmdRefreshExec(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                this.UILDocData.Refresh();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdRefreshExec", string.Format("Exception when refreshing data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// Moves to row index 0 in the current column. GoToRow ignores the call when the view is
        /// empty.
        /// </summary>
        void OnCmdRecordFirstExec(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                GoToRow(0);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdRecordFirstExec", string.Format("Exception when changing row selection to the first row in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// On an empty view Count - 1 is -1, which GoToRow rejects.
        /// </summary>
        void OnCmdRecordLastExec(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                GoToRow(m_dvData.Count - 1);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdRecordLastExec", string.Format("Exception when changing row selection to the last row in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// Ignores any row outside 0..Count-1 and keeps the current column, falling back to column
        /// 0 when the index is negative. Example: with 10 rows, GoToRow(10) does nothing and
        /// GoToRow(9) moves to the last row.
        /// </summary>
        void GoToRow(int iRow)
        {
            int iMaxRow = m_dvData.Count;
            if (iMaxRow == 0 || iRow < 0 || iRow >= iMaxRow)
            {
                return;
            }

            int iCol = m_dgvData.CurrentCell.ColumnIndex;
            if (iCol < 0)
            {
                iCol = 0;
            }

            m_dgvData.CurrentCell = m_dgvData[iCol, iRow];
        }

        /// <summary>
        /// The dialog works with 1-based row numbers. It opens at the current row plus one, never
        /// below 1, and the result is turned back into an index. Example: current index 4 shows 5
        /// in the dialog, and entering 8 moves to index 7.
        /// </summary>
        void OnCmdRecordGotoExec(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                int iMaxRow = m_dvData.Count;
                if (iMaxRow == 0)
                {
                    return;
                }

                OracleUILRowDialog dialog = new OracleUILRowDialog();
                dialog.MaxRows = iMaxRow;

                int iDefaultRow = m_dgvData.CurrentCell.RowIndex + 1;
                if (iDefaultRow < 1)
                {
                    iDefaultRow = 1;
                }

                dialog.Row = iDefaultRow;

                dialog.Run();
                
                if (!dialog.Cancelled)
                {
                    GoToRow(dialog.Row - 1);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdRecordGotoExec", string.Format("Exception when changing row selection in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// Chooses between deleting whole rows and the base delete. Rows are deleted when no cell
        /// is being edited, or when the context menu was opened on the current row but in a
        /// different column. Otherwise, such as when the menu was opened on the edited cell itself,
        /// the base handler runs.
        /// </summary>
        protected override void OnCmdDelete(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                bool bDeleteRow = false;
                if (!m_dgvData.IsCurrentCellInEditMode)
                {
                    bDeleteRow = true;
                }
                else if (m_pointContextMenu != null)
                {
                    DataGridView.HitTestInfo hti = m_dgvData.HitTest(m_pointContextMenu.Value.X, m_pointContextMenu.Value.Y);
                    bDeleteRow = hti.RowIndex == m_dgvData.CurrentCell.RowIndex && hti.ColumnIndex != m_dgvData.CurrentCell.ColumnIndex;
                }

                if (bDeleteRow)
                {
                    int iRowIndexSelectedAfterDelete = -1;

                    // Delete selected rows.
                    //
                    foreach (DataGridViewRow dgvr in m_dgvData.SelectedRows)
                    {
                        // The grid's new-row placeholder has no DataRowView and is skipped.
                        if (dgvr.IsNewRow)      // Cannot be deleted
                        {
                            continue;
                        }

                        DataRowView drv = m_dvData[dgvr.Index];
                        bool bNew = (bool)drv["New"];
                        bool bDelete = false;

                        // Only rows not flagged New are sent to CommitRow as a Delete. A row is
                        // removed from the view only if that call succeeds.
                        if (!bNew)
                        {
                            OracleUILTabViewDataDocDataError err;
                            bDelete = m_uil.CommitRow(drv.Row, DataRowVersion.Current, OracleUILTableViewDataDocData.CommitRowOp.Delete, out err);

                            if (!bDelete && !err.Silent)
                            {
                                // Non-silent errors are shown with the lines matched by
                                // StripLineNumbers removed.
                                OracleUILGlobal.VSGPkg.ShowMessageBox(string.Empty, StripLineNumbers(err.Text), 0u,
                                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                            }
                        }

                        if (bDelete)
                        {
                            iRowIndexSelectedAfterDelete = dgvr.Index;

                            drv.Delete();
                            m_uil.IsDirty = false;
                        }
                    }

                    // After at least one deletion, the row count is refreshed, and the current
                    // cell's row is selected, or the last row when there is no current cell.
                    if (iRowIndexSelectedAfterDelete != -1)
                    {
                        if (m_uil.ShowRowNumber)
                        {
                            int nRows = m_uil.UpdateRowNumber();
                            m_lblNumRows.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.LblCaptionTotalNumberOfRows), nRows);
                        }

                        // Select
                        if (m_dgvData.Rows.Count > 0)
                        {
                            int iRow;
                            if (m_dgvData.CurrentCell != null)
                            {
                                iRow = m_dgvData.CurrentCell.RowIndex;
                            }
                            else
                            {
                                iRow = m_dgvData.Rows.Count - 1;
                            }
                            m_dgvData.Rows[iRow].Selected = true;
                        }
                    }
                }
                else
                {
                    base.OnCmdDelete(sender, args);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdDelete", string.Format("Exception when deleting selected row in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// Cut, Copy and Paste each hand off to DoCellClipboardCommand and log any exception.
        /// </summary>
        void OnCmdCut(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                DoCellClipboardCommand(ClipboardCmdType.Cut);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdCut", string.Format("Exception when processing Cut command in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        void OnCmdCopy(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                DoCellClipboardCommand(ClipboardCmdType.Copy);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdCopy", string.Format("Exception when processing Copy command in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        void OnCmdPaste(object sender, OracleVSGCmdExecArgs args)
        {
            try
            {
                DoCellClipboardCommand(ClipboardCmdType.Paste);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdPaste", string.Format("Exception when processing Paste command in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// While a combo editor is open, the command works on its text. Otherwise every command
        /// type copies the grid's selected content to the clipboard, including header text as set
        /// by ClipboardCopyMode.
        /// </summary>
        void DoCellClipboardCommand(ClipboardCmdType cmdType)
        {
            try
            {
                if (m_dgvData.IsCurrentCellInEditMode)
                {
                    if (m_dgvData.EditingControl != null && m_dgvData.EditingControl is ComboBox)
                    {
                        ComboBox cb = m_dgvData.EditingControl as ComboBox;

                        switch (cmdType)
                        {
                            case ClipboardCmdType.Cut:
                                Clipboard.SetDataObject(cb.SelectedText, true /* for app shutdown */);
                                cb.SelectedText = string.Empty;
                                break;

                            case ClipboardCmdType.Copy:
                                string copyText = string.Empty;
                                // A DropDownList editor has no editable text selection, so its
                                // selected item is copied. A DropDown editor copies the selected
                                // text.
                                if (cb.DropDownStyle == ComboBoxStyle.DropDownList)
                                {
                                    if (cb.SelectedItem != null)
                                        copyText = cb.SelectedItem as string;
                                }
                                else
                                {
                                    copyText = cb.SelectedText;
                                }
                                Clipboard.SetDataObject(copyText, true /* for app shutdown */);
                                break;

                            case ClipboardCmdType.Paste:
                                // Pastes only string data, replacing the editor's current
                                // selection.
                                System.Windows.Forms.IDataObject data = Clipboard.GetDataObject();
                                if (data != null && data.GetDataPresent(typeof(string)))
                                {
                                    cb.SelectedText = (string)data.GetData(typeof(string));
                                }
                                break;
                        }
                    }
                }
                else
                {
                    Clipboard.SetDataObject(m_dgvData.GetClipboardContent(), true);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.DoCellClipboardCommand", string.Format("Exception when processing Clipboard command in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }
       
        /// <summary>
        /// Recomputes every enabled state between BeginUpdate and EndUpdate. The finally block
        /// makes sure EndUpdate runs. When there is no DataSet or column metadata, every command is
        /// disabled.
        /// </summary>
        void UpdateCommands(DataGridView.HitTestInfo hitTestInfo)
        {
            CmdTarget.BeginUpdate();

            try
            {
                // Don't use the OnCmdDelete of the base class because it will enable whatever command implemented by the window.
                OracleVSGCmd cmdDelete = CmdTarget.GetCmd(OracleEXTVs.guidVSStd97, cmdidDelete);

                if (m_uil.DataSet == null || m_uil.DataSet.Tables["ColumnMetadata"] == null)
                {
                    m_cmdCopy.Enabled = m_cmdCut.Enabled = cmdDelete.Enabled = false;
                    m_cmdDesign.Enabled = m_cmdPaste.Enabled = m_cmdRecordFirst.Enabled = m_cmdRecordGoto.Enabled = m_cmdRecordLast.Enabled = false;
                    m_cmdRefresh.Enabled = false;
                }
                else
                {
                    // bIsCellMenu is true only for a hit on the current cell itself. It is always
                    // false when hitTestInfo is null, as it is for calls from cell changes and the
                    // popup.
                    bool bRowSelected = m_dgvData.SelectedRows.Count > 0;
                    bool bIsCellMenu = hitTestInfo != null && hitTestInfo.Type == DataGridViewHitTestType.Cell &&
                        hitTestInfo.ColumnIndex == m_dgvData.CurrentCell.ColumnIndex && hitTestInfo.RowIndex == m_dgvData.CurrentCell.RowIndex;

                    bool bIsInEditMode = m_dgvData.IsCurrentCellInEditMode && m_dgvData.EditingControl != null && m_dgvData.EditingControl.Enabled;
                    bool bIsCombo = bIsInEditMode && (m_dgvData.EditingControl as OracleUIVComboBoxEditingControl).DropDownStyle == ComboBoxStyle.DropDown;

                    // Cut and Paste need the menu opened on the current cell with an enabled,
                    // typable DropDown editor. Paste also needs string data on the clipboard. Copy
                    // works in the editor on that cell, or on selected rows when nothing is being
                    // edited.
                    m_cmdCut.Enabled = bIsCellMenu && bIsInEditMode && bIsCombo;
                    m_cmdCopy.Enabled = (bIsInEditMode && bIsCellMenu) || (!bIsInEditMode && bRowSelected);
                    bool bPaste = false;
                    if (bIsCellMenu && bIsInEditMode && bIsCombo)
                    {
                        System.Windows.Forms.IDataObject data = Clipboard.GetDataObject();
                        bPaste = data != null && data.GetDataPresent(typeof(string));
                    }
                    m_cmdPaste.Enabled = bPaste;

                    // During editing, Delete is enabled for text in a typable editor on the
                    // clicked cell, or for row deletion when the click lands on the current row
                    // but not on the current cell. This matches the test OnCmdDelete uses to
                    // choose row deletion. Outside edit mode, any selected row enables it.
                    if (m_dgvData.IsCurrentCellInEditMode)
                    {
                        cmdDelete.Enabled = (bIsInEditMode && bIsCellMenu && bIsCombo) ||
                            ((bRowSelected || (hitTestInfo != null && hitTestInfo.Type == DataGridViewHitTestType.RowHeader)) && !bIsCellMenu &&
                            hitTestInfo != null && hitTestInfo.RowIndex == m_dgvData.CurrentCell.RowIndex);
                    }
                    else
                    {
                        cmdDelete.Enabled = bRowSelected;
                    }

                    // Record navigation is enabled only when the view has more than one row.
                    m_cmdRecordFirst.Enabled = m_cmdRecordLast.Enabled = m_cmdRecordGoto.Enabled = m_dvData.Count > 1;
                }
            }
            finally
            {
                CmdTarget.EndUpdate();
            }
        }

        #endregion


        #region Event Handlers

        /// <summary>
        /// Ends editing and writes the current row through CommitRow, as an Insert when the row is
        /// flagged New and as an Update otherwise. It returns Ok without committing when nested,
        /// when there is no view or cell, when the row index is past the view (the new-row
        /// placeholder), or when the row is detached.
        /// </summary>
        CommitSelectedRowResult CommitSelectedRow(bool bRowChanged)
        {
            if (m_noNotify > 0)
                return CommitSelectedRowResult.Ok;

            // The counter is raised before any work and lowered in finally, so any nested call
            // made while this one runs returns Ok at once.
            m_noNotify++;
            try
            {
                if (m_dgvData.IsCurrentCellInEditMode)
                {
                    m_dgvData.EndEdit();
                }

                m_errorInLastCommit = false;

                if (m_dvData == null || m_dgvData.CurrentCell == null)
                    return CommitSelectedRowResult.Ok;

                int rowIndex = m_dgvData.CurrentCell.RowIndex;
                int columnIndex = m_dgvData.CurrentCell.ColumnIndex;
                if (rowIndex < 0 || rowIndex >= m_dvData.Count)
                    return CommitSelectedRowResult.Ok;

                DataRowView drv = m_dvData[rowIndex];
                DataRow dr = drv.Row;
                if (dr.RowState == DataRowState.Detached)
                {
                    return CommitSelectedRowResult.Ok;
                }

                // Ends a pending row edit so the Current version holds the values being committed.
                dr.EndEdit();
                bool bNew = (bool)dr["New"];
                OracleUILTabViewDataDocDataError err;
                bool ok = m_uil.CommitRow(dr, DataRowVersion.Current, 
                    (bNew)? OracleUILTableViewDataDocData.CommitRowOp.Insert : OracleUILTableViewDataDocData.CommitRowOp.Update, out err);

                if (ok)
                {
                    // On success, New is cleared before AcceptChanges so the flag change is
                    // accepted too. The row becomes Unchanged with its current values as
                    // originals, and the document is marked clean.
                    m_dgvData.Refresh();
                    
                    if (bNew)
                    {
                        dr["New"] = false;
                    }
                    dr.AcceptChanges();
                    m_uil.IsDirty = false;
                    
                    if (m_uil.ShowRowNumber)
                    {
                        int nRows = m_uil.UpdateRowNumber();
                        m_lblNumRows.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.LblCaptionTotalNumberOfRows), nRows);
                    }
                    return CommitSelectedRowResult.Ok;
                }
                else
                {
                    CommitSelectedRowResult csrr = CommitSelectedRowResult.Ok;
                    // A visible error is shown, the row is flagged for correction and the editor
                    // is reopened, and Correct is returned. A silent failure removes a new row
                    // from the view or rejects an existing row back to its original values, and
                    // NoCorrect is returned.
                    if (!err.Silent)
                    {
                        // Show message.
                        OracleUILGlobal.VSGPkg.ShowMessageBox(m_uil.Caption, StripLineNumbers(err.Text), 0u,
                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                        m_errorInLastCommit = true;
                        csrr = CommitSelectedRowResult.Correct;

                        // Edit again
                        m_dgvData.BeginEdit(true);
                    }
                    else
                    {
                        csrr = CommitSelectedRowResult.NoCorrect;

                        if (bNew)
                        {
                            drv.Delete();
                        }
                        else
                        {
                            dr.RejectChanges();
                        }
                    }
                    return csrr;
                }
            }
            finally
            {
                m_noNotify--;
            }
        }

        /// <summary>
        /// Refreshes command states with no hit-test point after each cell change.
        /// </summary>
        void OnDgvDataCurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateCommands(null);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCurrentCellChanged", string.Format("Exception when changing the cell selection in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// A left click on empty space or any header first ends editing and commits the row; if the
        /// commit asks for correction, the click stops there. Commands are then updated, and a
        /// right click opens the shell's grid context menu at the click point. Both steps are
        /// skipped when the last commit failed and the click is on a different row.
        /// </summary>
        void OnDgvDataMouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                DataGridView.HitTestInfo hti = m_dgvData.HitTest(e.X, e.Y);
                // Traces the hit-test type, column and row of each press.
                OracleSVCDbg.WriteLine("{0} {1} {2}", hti.Type, hti.ColumnIndex, hti.RowIndex);

                if (e.Button == MouseButtons.Left)
                {
                    if (hti.Type == DataGridViewHitTestType.None ||
                        hti.Type == DataGridViewHitTestType.TopLeftHeader ||
                        hti.Type == DataGridViewHitTestType.RowHeader ||
                        hti.Type == DataGridViewHitTestType.ColumnHeader)
                    {
                        m_dgvData.EndEdit();
                        if (CommitSelectedRow(false) == CommitSelectedRowResult.Correct)
                        {
                            return;
                        }
                    }
                }

                if (!m_errorInLastCommit || (m_dgvData.CurrentCell != null && m_dgvData.CurrentCell.RowIndex == hti.RowIndex))
                {
                    UpdateCommands(hti);
                }

                if (e.Button == MouseButtons.Right)
                {
                    if (!m_errorInLastCommit || (m_dgvData.CurrentCell != null && m_dgvData.CurrentCell.RowIndex == hti.RowIndex))
                    {
                        // The point is set only around the ShowContextMenu call, so a command run
                        // while it is set can hit-test where the menu was opened.
                        m_pointContextMenu = new Point(e.X, e.Y);
                        OracleUILGlobal.VSGPkg.ShowContextMenu(OracleRESSat.guidCmdSet, cmdidCMDataGrid,
                            m_dgvData.PointToScreen(m_pointContextMenu.Value));
                        m_pointContextMenu = null;
                    }
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnDgDataMouseDown", string.Format("Exception when processing mouse down event in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// When the combo editor's context menu pops up, commands are refreshed and the shell's
        /// grid context menu is shown at the mouse position.
        /// </summary>
        void OnCmCellPopup(object sender, EventArgs args)
        {
            try
            {
                UpdateCommands(null);
                OracleUILGlobal.VSGPkg.ShowContextMenu(OracleRESSat.guidCmdSet, cmdidCMDataGrid, Control.MousePosition);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVTableViewDataDocData.OnCmdCellPopup", string.Format("Exception when processing cell popup event in data window: {0}", this.UILDocData.Caption),
                    0, ex);
            }
        }

        /// <summary>
        /// Commits the current row before the document saves, and cancels the save if that commit
        /// does not return Ok.
        /// </summary>
        protected override void OnDocDataSaving(object sender, OracleUILDocDataSaveEventArgs args)
        {
            // Reset DataGrid.
            m_dgvData.EndEdit();

            if (m_dvData != null && m_dvData.Table != null)
            {
                // The commit is skipped only when the view allows new rows and has no rows. For
                // example, an empty table with an insertable column saves without a commit.
                if (!m_dvData.AllowNew || m_dvData.Count != 0)
                {
                    args.Cancel = CommitSelectedRow(false) != CommitSelectedRowResult.Ok;
                }
            }

            // Repaints the grid so it shows the state after the commit.
            m_dgvData.Refresh();
        }

        /// <summary>
        /// Splits the text on '\n', drops every line starting with either prefix, and joins the
        /// rest with '\n' with no trailing separator. Example: "A\nORA-06512: b\nC" becomes "A\nC".
        /// Any '\r' stays on the kept lines, since only '\n' is split on.
        /// </summary>
        string StripLineNumbers(string errorText)
        {
            StringBuilder sb = new StringBuilder();

            bool bFirst = true;
            foreach (string line in errorText.Split('\n'))
            {
                if (!line.StartsWith("ORA-06512:") &&
                    !line.StartsWith("ORA-06550:"))
                {
                    if (!bFirst)
                    {
                        sb.Append("\n");
                    }

                    sb.Append(line);
                    bFirst = false;
                }
            }

            return sb.ToString();
        }
        
        /// <summary>
        /// Leaving the row is cancelled only when a shown error needs correcting. After a silent
        /// failure the row has already been rolled back and the move goes ahead.
        /// </summary>
        void OnDgvDataRowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (CommitSelectedRow(true) == CommitSelectedRowResult.Correct)
                e.Cancel = true;
        }

        /// <summary>
        /// Escape outside edit mode on a real row undoes that row. Escape during editing is handled
        /// by the nested grid. The key is swallowed only when the row was Added or Modified;
        /// otherwise it goes to the base method.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape &&
                msg.Msg == WM_KEYDOWN &&
                !m_dgvData.IsCurrentCellInEditMode &&
                m_dgvData.CurrentCell != null &&
                m_dvData != null &&
                m_dgvData.CurrentCell.RowIndex < m_dvData.Count)
            {
                // Reject changes on the row.
                int iRow = m_dgvData.CurrentCell.RowIndex;
                DataRow dr = m_dvData[iRow].Row;
                if (dr.RowState == DataRowState.Added)
                {
                    // Deleting an Added row removes it from the table, so the view shrinks by one,
                    // and the selection moves up a row when possible. Example: undoing a new row
                    // at index 5 selects index 4.
                    dr.Delete();
                    if (iRow > 0)
                    {
                        iRow--;
                    }

                    if (iRow < m_dgvData.Rows.Count)
                    {
                        m_dgvData.Rows[iRow].Selected = true;
                    }

                    m_uil.IsDirty = false;
                    return true;
                }
                else if (dr.RowState == DataRowState.Modified)
                {
                    // A modified row returns to its original values. In both cases the document is
                    // marked clean.
                    dr.RejectChanges();
                    m_uil.IsDirty = false;
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
