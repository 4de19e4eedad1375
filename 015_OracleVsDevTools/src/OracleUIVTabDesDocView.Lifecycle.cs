/*
 * Implements the lifecycle side of the table designer view: preloading connection data, tearing
 * down controls and bindings on dispose, committing pending edits, and keeping the form consistent
 * while the document data is refreshed or saved. Document events drive most of it. Each refresh
 * and save is bracketed by SuspendBindings and ResumeBindings, which unhook controllers and detach
 * grid data sources, then reattach them and call RefreshAll. Before a save, the names of the
 * selected constraint and index rows are stored in fields so that RefreshAll can reselect the same
 * rows afterwards. After a save, any reported error moves the user to the matching tab, row and
 * input control, and CommitCurrentEdit is used both before saving and when the view closes.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Data.Design;
    using Microsoft.VisualStudio.Package;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Oracle.Management.Omo;
    using VsShellInterop = Microsoft.VisualStudio.Shell.Interop;

    public partial class OracleUIVTabDesDocView : OracleUIVDesDocViewBase
    {
        //====================================================================
        // General
        //====================================================================

        // view - columns grid selection changed
        private void ColumnsDataGridSelectionChanged(object sender, EventArgs e)
        {
            // The detail row is the column currently being edited in the columns master grid; with
            // no selection nothing is changed, so the identity panel keeps whatever state it had.
            DataRow selCol = m_cColMaster.DetailRow;
            if (selCol != null)
            {
                // "IdentityCol" and "Create" are read by direct unboxing, so both fields must hold
                // non-null booleans in every column row or the cast throws. For an identity column
                // the properties panel is shown and the default value input is disabled.
                if ((bool)selCol["IdentityCol"])
                {
                    m_pColIdentity.Visible = true;
                    m_tbcColDefault.Control.Enabled = false;
                }
                else
                {
                    // A column whose Create flag is true still shows the identity panel, but its
                    // grid and label are hidden; for a row with Create false the panel's
                    // visibility is left as it was.
                    if ((bool)selCol["Create"])
                    {
                        m_pColIdentity.Visible = true;
                    }
                    m_dgvIdentityColDataGridView.Visible = false;
                    m_lIdentityColProperties.Visible = false;
                }
                // Runs for every selected row, identity or not, after the visibility settings
                // above have been applied.
                RefereshIdentityColumnProperties(selCol);
            }
        }

        // prefetch database version, schemas and column types
        private void PrefetchData()
        {
            // Assigned before the try, so the field holds a defined version even if opening the
            // connection or any later step throws.
            m_databaseVersion = DatabaseVersion.Ora10g;
            Cursor oldCursor = Cursor.Current;
            try
            {
                // The connection is opened before the wait cursor is shown; the three fetches that
                // follow run in order, and an exception in any of them skips the rest.
                m_tdDocData.ConnCtx.UILConn.Open();
                Cursor.Current = Cursors.WaitCursor;
                UpdateDatabaseVersion();
                m_tdDocData.ConnCtx.GetSchemasForDisplay();
                m_tdDocData.ConnCtx.GetColumnDbTypes();
            }
            catch (Exception ex)
            {
                // Failures are asserted and logged but not rethrown, so no exception leaves this
                // method and the caller carries on with whatever was fetched before the failure.
                OracleSVCDbg.Assert(false, "Exception while prefetching data.", new object[0]);
                OracleSVCDbg.WriteLine(ex);
                return;
            }
            finally
            {
                // Restores the cursor captured on entry, on success and also after the early
                // return in the catch block.
                Cursor.Current = oldCursor;
            }
        }

        // cleanup
        protected override void Dispose(bool disposing)
        {
            // Once the control reports itself disposed, later calls return here, so handlers are
            // not unhooked and objects not disposed a second time.
            if (this.IsDisposed)
                return;

            // Managed objects are touched only when called with disposing true; event handlers are
            // removed first, ahead of disposing the controllers, layout managers, table styles and
            // data views.
            if (disposing)
            {
                //////////////////////////
                // unhook event handlers
                //////////////////////////
                if (m_tcMain != null)
                    m_tcMain.SelectedIndexChanged -= OnTabMainSelectedTabChanged;
                if (m_bColMoveDown != null)
                    m_bColMoveDown.Click
                      -= OnColMoveDownClick;
                if (m_bColMoveUp != null)
                    m_bColMoveUp.Click
                      -= OnColMoveUpClick;
                if (m_bColRemove != null)
                    m_bColRemove.Click
                      -= OnColRemClick;
                if (m_bColAdd != null)
                    m_bColAdd.Click
                      -= OnColAddClick;
                if (m_bConRem != null)
                    m_bConRem.Click
                      -= OnConRemClick;
                if (m_bConAdd != null)
                    m_bConAdd.Click
                      -= OnConAddClick;
                if (m_bConPkeyUniqRem != null)
                    m_bConPkeyUniqRem.Click
                      -= OnConPkeyUniqColRemClick;
                if (m_bConPkeyUniqAdd != null)
                    m_bConPkeyUniqAdd.Click
                      -= OnConPkeyUniqAddClick;
                if (m_bIdxRem != null)
                    m_bIdxRem.Click
                      -= OnIdxRemClick;
                if (m_bIdxAdd != null)
                    m_bIdxAdd.Click
                      -= OnIdxAddClick;
                if (m_bIdxKeyAdd != null)
                    m_bIdxKeyAdd.Click
                      -= OnIdxKeyAddClick;
                if (m_bIdxKeyRem != null)
                    m_bIdxKeyRem.Click
                      -= OnIdxKeyRemClick;
                // VSGDocView may be null; its Closing and Activated handlers are removed together,
                // although OnActivated may already have removed itself.
                if (VSGDocView != null)
                {
                    VSGDocView.Closing
                      -= OnClosing;
                    VSGDocView.Activated
                      -= OnActivated;
                }
                if (m_pContent != null)
                    m_pContent.SizeChanged
                      -= OnContentSizeChanged;
                if (m_pColMoveParent != null)
                    m_pColMoveParent.SizeChanged
                      -= OnColMoveParentSizeChanged;
                ////////////////////////////////////////////
                // dispose controllers, containees
                ////////////////////////////////////////////
                if (m_allControllers != null)
                {
                    // Controllers are disposed first, ahead of the layout managers, table styles
                    // and data views below; null entries in the list are skipped.
                    foreach (OracleUIVController c in m_allControllers)
                    {
                        if (c != null)
                            c.Dispose();
                    }
                }

                // The six layout managers are gathered into an array only so they can be disposed
                // in one null-checked loop.
                OracleUIVDataGridLayoutMgr[] lmy = new OracleUIVDataGridLayoutMgr[] {
            m_lmDgCols,
            m_lmDgCon,
            m_lmDgConPkeyUniqCols,
            m_lmDgConFkeyAssoc,
            m_lmDgIdxKeys,
            m_lmDgIdxs };

                foreach (OracleUIVDataGridLayoutMgr lm in lmy)
                {
                    if (lm != null)
                        lm.Dispose();
                }

                // Each table style is removed from its grid and its DataGrid reference cleared
                // before anything is disposed; its column styles are then disposed one by one and
                // the collection cleared before the style itself is disposed.
                DataGridTableStyle[] tsy = new DataGridTableStyle[] {
            m_tsCols,
            m_tsCons,
            m_tsConPkeyUniqCols,
            m_tsConFkeyAssoc,
            m_tsIdxs,
            m_tsIdxKey };

                foreach (DataGridTableStyle ts in tsy)
                {
                    if (ts != null)
                    {
                        if (ts.DataGrid != null)
                        {
                            ts.DataGrid.TableStyles.Remove(ts);
                            ts.DataGrid = null;
                        }
                        foreach (DataGridColumnStyle cs in ts.GridColumnStyles)
                            cs.Dispose();
                        ts.GridColumnStyles.Clear();
                        ts.Dispose();
                    }
                }


                // These lists are emptied but their items are not disposed here; the controllers
                // among them were already disposed by the loop above.
                ArrayList[] alry = new ArrayList[]
          {
            m_genControllers,
            m_allControls,
            m_allDataGrids,
            m_allControllers,
            m_suspendedDataGrids,
            m_suspendedDataGridDataSources,
            m_suspendedDataGridPositions,
            m_suspendedControllers
          };
                foreach (ArrayList al in alry)
                {
                    if (al != null)
                        al.Clear();
                }

                DataView[] dvy = new DataView[]
          {
            m_dvGen,
            m_dvCols,
            m_dvCons,
            m_dvConCols,
            m_dvIdxs,
            m_dvIdxKeys
          };
                // Each view is detached from its table before its DataViewManager, if any, and
                // then the view itself are disposed.
                foreach (DataView dv in dvy)
                {
                    if (dv != null)
                    {
                        dv.Table = null;

                        if (dv.DataViewManager != null)
                            dv.DataViewManager.Dispose();
                        dv.Dispose();
                    }
                }
                if (m_lmDgIdxKeys != null)
                    m_lmDgIdxKeys.Dispose();
            }

            /////////////////////
            // clear references
            /////////////////////

            m_tdDocData = null;
            // This block runs whether or not disposing is true, so a finalizer pass also drops
            // these references; several of the fields set here were already emptied or disposed
            // above.
            m_dvGen = null;
            m_dvCols = null;
            m_dvCons = null;
            m_dvConCols = null;
            m_dvIdxs = null;
            m_dvIdxKeys = null;
            m_genControllers = null;

            // general tab
            m_cbcTabSchName = null;
            m_tbcTabName = null;
            m_tbcTabType = null;
            m_cTabMain = null;

            // columns tab
            m_cColMaster = null;
            m_cColMoveDown = null;
            m_cColMoveUp = null;
            m_cColRem = null;
            m_tbcColName = null;
            m_cbcColType = null;
            m_tbcColDefault = null;
            m_cbcColNotNull = null;
            m_cXmlTabPanel = null;
            m_cbcColXmlStoreAs = null;
            m_cColPanel = null;
            m_tbcColScale = null;
            m_tbcColPrec = null;
            m_tbcColPrec2 = null;
            m_tbcColSec = null;
            m_tbcColSec2 = null;
            m_tbcColDay = null;
            m_tbcColYear = null;
            m_tbcColSize = null;
            m_tbcColSize2 = null;
            m_cbcColSem = null;
            m_cXmlTabPanel = null;
            m_cColXmlTabPanel = null;
            m_dpXmlTabUseSchBinContnr = null;
            m_dpXmlTabUseSchBinPanel = null;
            m_dpColXmlTabContnr = null;
            m_dpColXmlTabUseSchBinPanel = null;
            m_dpColXmlTabUseSchBinContnr = null;

            m_cbcColXmlSchemaOwner = null;
            m_cbcColXmlSchema = null;
            m_cbcColXmlRootElm = null;

            m_tsCols = null;
            m_csColName = null;
            m_csColType = null;
            m_lmDgCols = null;

            // constraints tab
            m_cConMaster = null;
            m_cConRem = null;
            m_tbcConName = null;
            m_cbcConType = null;
            m_cbcConEnabled = null;
            m_cbcConValidate = null;
            m_cbcConDeferrable = null;
            m_cbcConInitially = null;
            m_cConPanel = null;
            m_cConPkeyUniqText = null;
            m_cConPkeyUniqCols = null;
            m_csConColPkeyUniqName = null;
            m_cbcConColPkeyUniqName = null;
            m_cbcConScopeTabName = null;
            m_cbcConRefColName = null;
            m_cConPkeyUniqColAdd = null;
            m_cConPkeyUniqColRem = null;
            m_cbcConPkeyUniqIndex = null;
            m_cbcConFkeyTab = null;
            m_cbcConFkeyCon = null;
            m_cConFkeyAssoc = null;
            m_csConColFkeyLocalCol = null;
            m_cbcConColFkeyLocalCol = null;
            m_cbcConFkeyDel = null;
            m_tbcConCheck = null;

            m_tsCons = null;
            m_csConName = null;
            m_csConType = null;
            m_lmDgCon = null;

            m_tsConPkeyUniqCols = null;
            m_lmDgConPkeyUniqCols = null;

            m_tsConFkeyAssoc = null;
            m_csConFkeyAssoc = null;
            m_lmDgConFkeyAssoc = null;

            // indexes tab
            m_cIdxMaster = null;
            m_cIdxRem = null;
            m_tbcIdxName = null;
            m_cbcIdxType = null;
            m_cbcIdxUnique = null;
            m_cbcIdxReverse = null;
            m_cIdxKeys = null;
            m_csIdxKey = null;
            m_csIdxKeyAsc = null;
            m_cbcIdxKey = null;
            m_cbcIdxKeyAsc = null;
            m_lmDgIdxKeys = null;
            m_cIdxKeyAdd = null;
            m_cIdxKeyRem = null;

            m_tsIdxs = null;
            m_csIdxName = null;
            m_csIdxType = null;
            m_lmDgIdxs = null;

            m_cbcColXmlUseSchema = null;
            m_cbcXmlUseSchema = null;
            m_cbcXmlSchemaOwner = null;
            m_cbcXmlSchema = null;
            m_cbcXmlRootElm = null;
            m_cbcXmlStoreAs = null;
            m_cbcXmlBinStorageNonSchema = null;
            m_cbcXmlBinStorageUseSchema = null;

            m_cbcColXmlBinStorageUseSchema = null;
            m_cbcColXmlBinStorageNonSchema = null;

            m_tsIdxKey = null;

            m_cbcStoTablespaces = null;
            m_tbcStoPctFree = null;
            m_tbcStoPctUsed = null;
            m_tbcStoIniTrans = null;
            m_tbcStoMaxTrans = null;
            m_tbcStoIniExt = null;
            m_cbcStoIniExtUnits = null;
            m_tbcStoNextExt = null;
            m_cbcStoNextExtUnits = null;
            m_tbcStoMinExt = null;
            m_cbcStoMaxExt = null;
            m_tbcStoPctInc = null;
            m_tbcStoFreelists = null;
            m_tbcStoFreelistGroups = null;
            m_cbcStoBufferPool = null;
            m_cbcStoLogging = null;

            m_allControls = null;
            m_allDataGrids = null;
            m_allControllers = null;
            m_suspendedDataGrids = null;
            m_suspendedDataGridDataSources = null;
            m_suspendedDataGridPositions = null;
            m_suspendedControllers = null;

            m_dgConUniqCols = null;
            m_cbConUniqIndex = null;
            m_lConUniqIndex = null;
            m_bConUniqRem = null;
            m_bConUniqAdd = null;

            m_pMain = null;
            m_tcMain = null;
            m_tpCols = null;
            m_pColRight = null;
            m_gbCol = null;
            m_pColScroll = null;
            m_dpcColType = null;
            m_dpColTypePrec = null;
            m_tbColPrec = null;
            m_lColPrec = null;
            m_dpColTypePrecScale = null;
            m_tbColScale = null;
            m_lColScale = null;
            m_pColPrecision = null;
            m_tbColPrec2 = null;
            m_lColPrec2 = null;
            m_dpColTypeNT = null;
            m_cbColSub = null;
            m_lColSub = null;
            m_dpColTypeYear = null;
            m_tbColYear = null;
            m_lColYear = null;
            m_dpColTypeDaySec = null;
            m_gbColDaySecPrec = null;
            panel3 = null;
            m_tbColSec = null;
            m_lColSec = null;
            m_pColDayPrec = null;
            m_tbColDay = null;
            m_lColDay = null;
            m_dpColTypeSize = null;
            m_tbColSize = null;
            m_lColSize = null;
            m_dpColTypeSub = null;
            m_lColSub2 = null;
            m_cbColSub2 = null;
            m_dpColTypeSec = null;
            m_tbColSec2 = null;
            m_lColSec2 = null;
            m_dpColTypeNone = null;
            m_dpColTypeSizeSem = null;
            m_cbColSem = null;
            m_lColSem = null;
            m_pColSize = null;
            m_tbColSize2 = null;
            m_lColSize2 = null;
            m_dpColTypXml = null;
            m_pColXmlRootElm = null;
            m_cbColXmlRootElm = null;
            m_lColXmlRootElm = null;
            m_pColXmlSchema = null;
            m_cbColXmlSchema = null;
            m_lColXmlSchema = null;
            m_pColTop = null;
            m_cColNotNull = null;
            m_pColDefault = null;
            m_tbColDefault = null;
            m_lColDefault = null;
            panel2 = null;
            m_cbColType = null;
            m_lColType = null;
            m_pColName = null;
            m_tbColName = null;
            m_lColName = null;
            m_pColSpacer1 = null;
            m_pColMaster = null;
            m_dgCols = null;
            m_lCols = null;
            m_pColMoveParent = null;
            m_pColMove = null;
            m_bColMoveUp = null;
            m_bColMoveDown = null;
            m_pColAddRem = null;
            m_bColRemove = null;
            m_bColAdd = null;

            m_tpIdxs = null;
            m_pIdxRight = null;
            m_gbIdx = null;
            m_pIdxScroll = null;
            m_pIdxKeysAddRem = null;
            m_bIdxKeyAdd = null;
            m_pIdxSpacer4 = null;
            m_bIdxKeyRem = null;
            m_pIdxSpacer1 = null;
            m_dgIdxKeys = null;
            m_pIdxTop = null;
            m_pIdxType = null;
            m_cbIdxType = null;
            m_lIdxType = null;
            m_pIdxName = null;
            m_tbIdxName = null;
            m_lIdxName = null;
            m_pIdxSpacer2 = null;
            m_pIdxUniqRev = null;
            m_cIdxReverse = null;
            m_cIdxUnique = null;
            m_lIdxKeys = null;
            m_pIdxLeft = null;
            m_dgIdxs = null;
            m_pIdxAddRem = null;
            m_bIdxRem = null;
            m_bIdxAdd = null;
            m_lIdxs = null;

            // constraints tab
            m_tpCons = null;
            m_pConRight = null;
            m_gbCon = null;
            m_pConScroll = null;
            m_dpcConType = null;
            m_dpConTypeCheck = null;
            m_tbConCheck = null;
            m_lConCheck = null;
            m_dpConTypePkeyUniq = null;
            m_pConPkeyUniqUsingIdx = null;
            m_cbConPkeyUniqIndex = null;
            m_lConPkeyUniqIndex = null;
            m_pConPkeyUniqSpacer3 = null;
            m_pConPkeyUniqAddRem = null;
            m_bConPkeyUniqAdd = null;
            m_pConPkeyUniqSpacer2 = null;
            m_bConPkeyUniqRem = null;
            m_pConPkeyUniqSpacer1 = null;
            m_dgConPkeyUniqCols = null;
            m_lConPkeyUniq = null;
            m_dpConTypeRef = null;
            m_dpConTypeFkey = null;
            m_pConFkeyOnDelete = null;
            m_cbConFkeyDel = null;
            m_lConFkeyDel = null;
            panel1 = null;
            m_dgConFkeyAssoc = null;
            m_lConFkeyAssoc = null;
            m_pConFkeyCon = null;
            m_cbConFkeyCon = null;
            m_lConFkeyCon = null;
            m_pConFkeyTab = null;
            m_cbConFkeyTab = null;
            m_lConFkeyTab = null;
            m_pConFkeySpacer1 = null;
            m_lConFkey = null;
            m_pConExec = null;
            m_cbConInitially = null;
            m_lConInitially = null;
            m_pConDefEnb = null;
            m_cConDeferrable = null;
            m_cConEnabled = null;
            m_pConTop = null;
            m_pConType = null;
            m_cbConType = null;
            m_lConType = null;
            m_pConName = null;
            m_tbConName = null;
            m_lConName = null;
            m_lConScopeTabName = null;
            m_pConSpacer1 = null;
            m_pConLeft = null;
            m_dgCons = null;
            m_pConAddRem = null;
            m_bConRem = null;
            m_bConAdd = null;
            m_lCons = null;

            // storage tab
            m_tpObj = null;
            m_tpXml = null;
            m_cbXmlRootElm = null;
            m_lXmlRootElm = null;
            m_cbXmlSchema = null;
            m_lXmlSchema = null;
            m_lXmlStoreAs = null;
            m_cbXmlStoreAs = null;

            m_tpStorage = null;
            m_tbTabType = null;
            m_lTabName = null;
            m_tbTabName = null;

            m_cbTabSchName = null;
            m_lTabType = null;
            m_lTabSchName = null;
            m_tbMaxTrans = null;
            m_tbPctUsed = null;
            m_tbIniTrans = null;
            m_tbPctFree = null;
            m_lMaxTrans = null;
            m_lIniTrans = null;
            m_lPctUsed = null;
            m_lPctFree = null;
            m_cbTablespace = null;
            m_cbMaxExt = null;
            m_cbNextExtUnits = null;
            m_cbInitialExtUnits = null;
            m_tbPctIncrease = null;
            m_tbMinExt = null;
            m_tbNextExt = null;
            m_lPctIncrease = null;
            m_lMaxExt = null;
            m_lMinExt = null;
            m_lNextExt = null;
            m_lInitialExt = null;
            m_tbInitialExt = null;
            m_pTop = null;
            m_cbLogging = null;
            m_lLogging = null;
            m_lBufferPool = null;
            m_lTablespace = null;
            m_cbBufferPool = null;
            m_gbFreeLists = null;
            m_tbList = null;
            m_lList = null;
            m_lListGroups = null;
            m_tbListGroups = null;
            m_gbExt = null;
            groupBox1 = null;
            m_cConValidate = null;
            m_lConUniq = null;

            // objects tab
            m_cbcObjectTabObjectType = null;
            m_rbcIsOIDPrimaryKey = null;
            m_rbcConRefIsScoped = null;
            m_rbcConRefWithRowid = null;
            m_rbcIsOIDSystemGenerated = null;
            m_ccObjectSubstitutable = null;

            // The base class is disposed last, after this class has released its own fields.
            base.Dispose(disposing);
        }

        // view - commit current edit operation
        // return true if success
        //      - false if failed and user wants to continue editing
        //      - OracleIntEx<UserCancel> exception thrown if user selects cancel
        private bool CommitCurrentEdit()
        {
            //////////////////////////
            // handle Identity column auto-increment property
            //////////////////////////
            if(!CommitAutoIncrementProperties())
            {
                // The identity grid is committed before any controller, and a value it does not
                // accept stops the whole commit with no controller committed.
                return false;
            }

            //////////////////////////
            // let controllers handle
            //////////////////////////
            foreach (OracleUIVController c in m_allControllers)
            {
                // Only controllers with an edit in progress are committed, in list order; the
                // first whose Commit returns false ends the loop, leaving later controllers still
                // editing.
                if (c.IsEditing == true)
                {
                    bool b = c.Commit();
                    if (b == false)
                        return false;
                }
            }

            // Reached only when the identity grid and every editing controller accepted their
            // values.
            return true;
        }

        /////////////////////////
        // Commit Identity specific edit operations
        /////////////////////////
        private bool CommitAutoIncrementProperties()
        {
            // With no selected column there is nothing to commit and the method returns true.
            DataRow selCol = m_cColMaster.DetailRow;
            if (selCol != null)
            {

                // Column index 1 of the identity grid holds the editable values; rows are checked
                // top to bottom.
                int valueColumn = 1;
                for (int i = 0; i < m_dgvIdentityColDataGridView.Rows.Count; i++)
                {

                    // A row counts as changed when its stored Value and the value currently shown
                    // in the editor differ as strings; rows where either is null are skipped.
                    if (m_dgvIdentityColDataGridView[valueColumn, i].Value != null
                        && m_dgvIdentityColDataGridView[valueColumn, i].EditedFormattedValue != null
                        && m_dgvIdentityColDataGridView[valueColumn, i].Value.ToString()
                        != m_dgvIdentityColDataGridView[valueColumn, i].EditedFormattedValue.ToString())
                    {

                        string newValue = m_dgvIdentityColDataGridView[valueColumn, i].EditedFormattedValue.ToString();
                        // For a combo box cell the edited value is copied into Value directly
                        // before the grid's own commit sequence runs.
                        if (m_dgvIdentityColDataGridView[valueColumn, i] is DataGridViewComboBoxCell)
                        {
                            m_dgvIdentityColDataGridView[valueColumn, i].Value = m_dgvIdentityColDataGridView[valueColumn, i].EditedFormattedValue;
                        }
                        //change the index to the other value (not Edit...)
                        m_dgvIdentityColDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                        //change to the own value. LostFocus event fires than
                        m_dgvIdentityColDataGridView.EndEdit(DataGridViewDataErrorContexts.Commit);
                        //change to edit mode again
                        m_dgvIdentityColDataGridView.BeginEdit(true);

                        // Only the first changed row is handled: after the commit, end and restart
                        // of editing, the stored value is read back and the result is true only if
                        // it equals the edited text, e.g. "5" typed and stored as "5" gives true,
                        // while any other stored value gives false and cancels the surrounding
                        // commit.
                        string curValue = m_dgvIdentityColDataGridView[valueColumn, i].Value.ToString();
                        return newValue == curValue;
                    }
                }
            }

            return true;
        }

        // view - suspend binding operations
        // increment binding suspension level
        // if suspension level == 1, suspend the bindings
        private void SuspendBindings()
        {
            // m_suspendBindings counts nesting depth and only the step from 0 to 1 does the work
            // below, so a save that suspends and a nested refresh that suspends again share one
            // suspension: depth goes 1, 2, then back to 1 and 0, and only the final ResumeBindings
            // restores. Every call must be paired with ResumeBindings.
            m_suspendBindings++;
            if (m_suspendBindings > 1)
                return;

            // suspend layout
            this.SuspendLayout();

            // suspend all controllers
            m_suspendedControllers.Clear();
            foreach (OracleUIVController c in m_allControllers)
            {
                // Only controllers hooked at this moment are recorded and unhooked, so
                // ResumeBindings rehooks exactly those and leaves controllers that were already
                // unhooked alone.
                if (c.IsHooked == true)
                {
                    m_suspendedControllers.Add(c);
                    c.Unhook();
                }
            }

            // suspend all custom data grids
            m_suspendedDataGrids.Clear();
            m_suspendedDataGridDataSources.Clear();
            m_suspendedDataGridPositions.Clear();

            // Grids whose DataSource is already null are skipped and not recorded; for the rest
            // the data source is nulled and the grid, its source and its row position are added to
            // three parallel lists at the same index, which ResumeBindings reads back in step.
            foreach (DataGrid dg in m_allDataGrids)
            {
                // record data source
                object datasrc = dg.DataSource;
                if (datasrc != null)
                {
                    // record position
                    object position = null;
                    if (datasrc != null)
                    {
                        BindingContext bc = dg.BindingContext;
                        if (bc != null)
                        {
                            CurrencyManager cm = bc[datasrc] as CurrencyManager;
                            // The position is kept only when the binding context yields a currency
                            // manager with a current row (0 or above); otherwise null is stored so
                            // no position is reapplied later.
                            if (null != cm && 0 <= cm.Position)
                                position = cm.Position;
                        }
                    }

                    // null out data source
                    dg.DataSource = null;

                    // save state
                    m_suspendedDataGrids.Add(dg);
                    m_suspendedDataGridDataSources.Add(datasrc);
                    m_suspendedDataGridPositions.Add(position);
                }
            }
        }

        // view - resume binding operations
        // decrement binding suspension level
        // if suspension level == 0, resume the bindings 
        private void ResumeBindings()
        {
            // Decrements the nesting depth; only the call that brings it back to 0 restores
            // anything.
            m_suspendBindings--;
            if (m_suspendBindings > 0)
                return;

            // restore data bindings of custom data grids
            IEnumerator edatasrc = m_suspendedDataGridDataSources.GetEnumerator();
            IEnumerator eposition = m_suspendedDataGridPositions.GetEnumerator();

            // Both enumerators advance once per recorded grid, so the i-th grid gets back the i-th
            // data source and position saved by SuspendBindings.
            foreach (DataGrid dg in m_suspendedDataGrids)
            {
                edatasrc.MoveNext();
                object datasrc = edatasrc.Current;
                eposition.MoveNext();
                object position = eposition.Current;

                dg.DataSource = datasrc;

                // A saved position is reapplied only if it is still in range, since rows may have
                // been removed in the meantime; for example a saved position of 4 over a source
                // now holding 3 rows is ignored and the manager keeps its own position.
                if (position != null && datasrc != null)
                {
                    BindingContext bc = dg.BindingContext;
                    if (bc != null)
                    {
                        CurrencyManager cm = bc[datasrc] as CurrencyManager;
                        if (cm != null)
                        {
                            int p = (int)position;
                            if (p < cm.Count)
                                cm.Position = p;
                        }
                    }
                }

            }

            // The parallel grid lists are emptied once restored; the controller list is kept until
            // the next SuspendBindings clears it.
            m_suspendedDataGrids.Clear();
            m_suspendedDataGridDataSources.Clear();
            m_suspendedDataGridPositions.Clear();

            // call Hook for controllers we suspended
            foreach (OracleUIVController c in m_suspendedControllers)
            {
                // Controllers are rehooked only after every grid has its data source back;
                // RefreshAll then reloads all controllers and restores the constraint and index
                // selections before layout resumes with an immediate layout pass.
                c.Hook();
            }
            m_suspendedDataGridDataSources.Clear();

            // trigger ui refreshes
            RefreshAll();

            // resume layout
            this.ResumeLayout(/*performLayout*/ true);
        }

        // docdata - refreshing
        protected override void OnDocDataRefreshing(object sender, OracleUILDocDataRefreshEventArgs args)
        {
            // Bindings are suspended before the base handler runs, and OnDocDataRefreshed resumes
            // them once the refresh is over.
            SuspendBindings();
            base.OnDocDataRefreshing(sender, args);
        }

        // docdata - refreshed
        protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
        {
            // Resuming first lets RefreshAll rebind the controls to the refreshed data before the
            // base handler runs.
            ResumeBindings();
            base.OnDocDataRefreshed(sender, args);
        }

        // docdata - save query
        protected override void OnDocDataQuerySave(object sender, OracleUILDocDataSaveEventArgs args)
        {
            // check for cancel
            if (args.Cancel == true)
                return;

            // give changed state to the view    
            if (!CommitCurrentEdit())
            {
                // A commit refused by the identity grid or a controller cancels the save and skips
                // the base processing; a save already cancelled on entry is left untouched.
                args.Cancel = true;
                return;
            }

            // perform default processing
            base.OnDocDataQuerySave(sender, args);
        }

        // docdata - about to save
        protected override void OnDocDataSaving(object sender, OracleUILDocDataSaveEventArgs args)
        {
            // The selected index and constraint names are read while the grids are still bound,
            // since SuspendBindings detaches their data sources; RefreshAll uses them to reselect
            // the rows when OnDocDataSaved calls ResumeBindings.
            RememberSelectedIndexs();

            // suspend layout, controllers
            SuspendBindings();

            // perform default processing
            base.OnDocDataSaving(sender, args);
        }

        private void RememberSelectedIndexs()
        {
            // Each key is the "Name" of the row at the master's current position; with no current
            // row (position -1) the field keeps the name stored by an earlier call.
            if (m_cIdxMaster != null && m_cIdxMaster.CurrencyManager != null && m_cIdxMaster.CurrencyManager.Position != -1)
                m_DataGridIndexesSelectedIndexKey = m_cIdxMaster.DataView[m_cIdxMaster.CurrencyManager.Position]["Name"].ToString();
            if (m_cConMaster != null && m_cConMaster.CurrencyManager != null && m_cConMaster.CurrencyManager.Position != -1)
                m_DataGridConstraintsSelectedIndexKey = m_cConMaster.DataView[m_cConMaster.CurrencyManager.Position]["Name"].ToString();
        }

        // docdata - saved
        protected override void OnDocDataSaved(object sender, OracleUILDocDataSaveEventArgs args)
        {
            // resume layout, controllers
            ResumeBindings();

            // update last error
            OracleUILTabDesDocDataError de = args.LastError as OracleUILTabDesDocDataError;
            // Bindings are resumed before the error is examined, so the tab, row and control
            // selected below are bound to the saved data; error objects of another type, or no
            // error, go straight to the base handler call.
            if (de != null)
            {
                // check detail
                OracleUIVConDataGrid dgc = null;
                TabPage tp = null;
                // The failing table picks the tab and master grid controller, with the constraint
                // and index column tables mapping to their parent tab; an unknown table selects
                // nothing, and a tab is selected only if it is still one of the main control's
                // pages.
                switch (de.DataTableName)
                {
                    case "Columns":
                        tp = m_tpCols;
                        dgc = m_cColMaster;
                        break;
                    case "Constraints":
                    case "ConstraintColumns":
                        tp = m_tpCons;
                        dgc = m_cConMaster;
                        break;
                    case "Indexes":
                    case "IndexColumns":
                        tp = m_tpIdxs;
                        dgc = m_cIdxMaster;
                        break;
                    default:
                        tp = null;
                        dgc = null;
                        break;
                }

                // select appropriate tab
                if (tp != null && m_tcMain.TabPages.Contains(tp))
                    m_tcMain.SelectedTab = tp;

                // select appropriate detail
                if (dgc != null && de.DataTableName != null && de.ObjectId != -1)
                {
                    // ObjectId -1 means no particular row; otherwise the row is looked up among
                    // current rows and, if found, opened for editing in the master grid.
                    DataRow dr = m_tdDocData.GetThing(de.DataTableName, de.ObjectId, null, DataViewRowState.CurrentRows);
                    if (dr != null)
                        dgc.EditRow(dr);
                }

                // find focus ctl
                string tablecolumnkey =
                    string.Format("{0}.{1}", de.DataTableName, de.DataColumnName);
                // The key joins table and column name, e.g. "Columns.Name" selects the column name
                // box; any pair not listed, or a null column name giving "Columns.", focuses no
                // control.
                Control ctl = null;
                switch (tablecolumnkey)
                {
                    case "General.Name":
                        ctl = m_tbTabName;
                        break;
                    case "Columns.Name":
                        ctl = m_tbColName;
                        break;
                    case "Constraints.Name":
                        ctl = m_tbConName;
                        break;
                    case "Constraints.FkeyTable":
                        ctl = m_cbConFkeyTab;
                        break;
                    case "Indexes.Name":
                        ctl = m_tbIdxName;
                        break;
                    default:
                        break;
                }

                // select entire name
                if (ctl != null)
                {
                    // A text box gets its whole text selected before focus so the user can retype
                    // the value; a combo box is only focused.
                    if (ctl is TextBox)
                    {
                        TextBox tb = (TextBox)ctl;
                        tb.SelectAll();
                        ctl.Focus();
                    }
                    else if (ctl is ComboBox)
                    {
                        ctl.Focus();
                    }
                }
            }

            // perform default processing
            base.OnDocDataSaved(sender, args);
        }

        // view - closing
        private void OnClosing(object sender, EventArgs e)
        {
            // give changed state to the view    
            if (!CommitCurrentEdit())
                throw new OracleIntEx(OracleIntExType.UserCancel);
        }

        // view - columnsmoveparent sizechanged
        private void OnColMoveParentSizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Any exception from the centering calculation is logged and ignored rather than
                // escaping the SizeChanged handler.
                UpdateColsMoveLayout();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        // view - update coladdremparent layout
        private void UpdateColsMoveLayout()
        {
            // Centers the move buttons vertically in their parent, e.g. a parent 200 high and a
            // panel 40 high give a top of 100 - 20 = 80; the left edge stays at 0.
            m_pColMove.Location = new Point(0, m_pColMoveParent.Height / 2 - m_pColMove.Height / 2);
        }

        // view - content sizechanged
        private void OnContentSizeChanged(object sender, EventArgs e)
        {
            try
            {
                // As with the column move panel, layout errors here are logged rather than thrown
                // out of the SizeChanged handler.
                UpdateMainLayout();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        // view - update mainparent layout
        private void UpdateMainLayout()
        {
            // compute main parent height
            int contentheight = m_pContent.ClientSize.Height;

            // dock fill if we should, otherwise dock left
            if (contentheight > MaxHeight)
            {
                // Once the content is taller than MaxHeight the main panel is undocked and held at
                // MaxHeight; at MaxHeight or below it docks left and so spans the full content
                // height.
                m_pMain.Dock = DockStyle.None;
                m_pMain.Height = MaxHeight;
            }
            else
            {
                m_pMain.Dock = DockStyle.Left;
            }

            // update layout
            this.PerformLayout();
            // The selected tab page, if any, gets its own layout pass after the view's.
            if (m_tcMain.SelectedTab != null)
                m_tcMain.SelectedTab.PerformLayout();
        }

        // view - activated for first time
        private void OnActivated(object sender, EventArgs e)
        {
            // Runs once: after focusing, the handler removes itself from Activated so later
            // activations leave focus alone; if focusing throws, the error is logged and the
            // handler stays attached for the next activation.
            try
            {
                // give focus to first enabled control
                if (m_cbTabSchName.Enabled)
                {
                    // The schema combo box gets focus only when enabled, otherwise the table name
                    // box does.
                    m_cbTabSchName.Focus();
                }
                else
                {
                    m_tbTabName.Focus();
                }

                // detach handler
                VSGDocView.Activated -= OnActivated;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }




        //====================================================================
        // Refresh
        //====================================================================

        // refresh all tabs from doc data                                                  
        private void RefreshAll()
        {

            // get general row
            DataRow dr = m_tdDocData.GetGeneralRow();

            // give data to general controllers
            foreach (OracleUIVController c in m_genControllers)
                c.Row = dr;

            // refresh general controllers
            foreach (OracleUIVController c in m_genControllers)
                c.Refresh();

            // refresh contained datagrid controllers
            m_cColMaster.RefreshDetails();
            // The six grid controllers refresh their details in this order, after every general
            // controller has first been given the general row and then refreshed.
            m_cConMaster.RefreshDetails();
            m_cIdxMaster.RefreshDetails();
            m_cConFkeyAssoc.RefreshDetails();
            m_cConPkeyUniqCols.RefreshDetails();
            m_cIdxKeys.RefreshDetails();

            // Selection is restored only after the master grids have refreshed, because it looks
            // rows up in their current data views.
            this.RestoreSelectedIndexes();
           
            // update layout
            PerformLayout();
        }

        private void RestoreSelectedIndexes()
        {
            // restore the same constraint as before the edit operation
            if (!string.IsNullOrEmpty(m_DataGridConstraintsSelectedIndexKey) && m_cConMaster != null && m_cConMaster.CurrencyManager != null)
            {
                // Runs only when a name was remembered; the position assigned is whatever
                // GetPreviousSelectedIndex returns, which is -1 when no row has that name.
                m_cConMaster.CurrencyManager.Position = this.GetPreviousSelectedIndex(m_cConMaster, m_DataGridConstraintsSelectedIndexKey);

            }

            // restore the same index as before the edit operation
            if (!string.IsNullOrEmpty(m_DataGridIndexesSelectedIndexKey) && m_cIdxMaster != null && m_cIdxMaster.CurrencyManager != null)
            {
                m_cIdxMaster.CurrencyManager.Position = GetPreviousSelectedIndex(m_cIdxMaster, m_DataGridIndexesSelectedIndexKey);
            }
        }

        private int GetPreviousSelectedIndex(OracleUIVConDataGrid dataGridController, string primaryKeyValue)
        {
            // The view is sorted by "Name" temporarily because DataView.Find searches on the
            // current sort key; with duplicate names Find returns the index of one of the matching
            // rows.
            int idx = -1;
            string curSortValue = dataGridController.DataView.Sort;
            
            dataGridController.DataView.Sort = "Name";
            idx = dataGridController.DataView.Find(primaryKeyValue);
            DataRow row = idx >= 0 ? dataGridController.DataView[idx].Row : null;

            // The original sort is put back before the row is mapped to the controller's own
            // index, because the index from Find refers to the name-sorted order; e.g. a view
            // sorted by type showing rows B then A finds A at 0 by name, while GetIndexOfRow under
            // the restored sort gives 1. When the name is not found, -1 is returned unchanged.
            dataGridController.DataView.Sort = curSortValue;
            if (row != null)
                idx = dataGridController.GetIndexOfRow(row);
            return idx;
        }
    }
}
