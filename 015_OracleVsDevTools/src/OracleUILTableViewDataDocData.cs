/*
 * Loads one Oracle table or view into an ADO.NET DataSet for a Visual Studio data window and
 * writes single-row edits back as anonymous PL/SQL blocks. Launch finds or creates the document
 * for an object and connection, reuses or creates its view, and calls Refresh. That leads to
 * OnRefresh, which re-reads the schema object, builds the TableMetadata, ColumnMetadata and Data
 * tables, and fills Data through AppendSelectSql and ReadSelRow. CommitRow later reads the same
 * ColumnMetadata rows and the Data fields named Value_n, Null_n and Default_n to build an INSERT,
 * UPDATE or DELETE keyed by ROWID, then re-selects the saved row into the same DataRow. The
 * m_fetchRowid flag, set during the fill, decides for every later statement whether ROWID is
 * selected, returned and used.
 */
using System;
using System.Text;
using EnvDTE;
using IServiceProvider = System.IServiceProvider;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Diagnostics;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Document data for one table or view on one connection. Its Id comes from GetDocId over the
    /// owner schema, the object name, a table or view tag and the connection id, so Launch can find
    /// an instance that is already open instead of creating a second one.
    /// </summary>
    public class OracleUILTableViewDataDocData : OracleUILDocDataBase
    {
        #region Constants

        /// <summary>
        /// Chooses which statement CommitRow builds. Update and Delete find the row through its
        /// stored Rowid value. Insert also returns the new ROWID when ROWIDs are being fetched.
        /// </summary>
        public enum CommitRowOp
        {
            Insert,
            Update,
            Delete
        };
        /// <summary>
        /// Also used as the initial LONG and LOB fetch size of the data query, as the bind Size of
        /// every VARCHAR2, NVARCHAR2 and ROWID parameter in CommitRow, and as the length of the
        /// lazily allocated byte buffer.
        /// </summary>
        private const int MaxFetchSize = 4000; //MaxFetchSize is in number of elements. number of bytes depends on the db column datatype length.
        private const int InitialWaitTimeMs = 15000;

        /// <summary>
        /// Header text of the extra row-number column that OnRefresh puts at Order 0 when the
        /// row-number option is on; this column is never selected from the database.
        /// </summary>
        private const string m_strHeaderRowNum = "ROW NO.";

        /// <summary>
        /// Order value of the row-number column. UpdateRowNumber writes the numbers into the
        /// Value_0, Null_0 and Default_0 fields of the Data table.
        /// </summary>
        internal const int m_nRowNumberColNum = 0;

        /// <summary>
        /// The two type tags passed to GetDocId, so a table and a view with the same owner and name
        /// get different document ids and separate windows.
        /// </summary>
        public const string TableTypeIDForDoc = "Table Data";
        public const string ViewTypeIDForDoc = "View Data";
        #endregion

        #region Instance Member Variables
        /// <summary>
        /// Holds the TableMetadata, ColumnMetadata and Data tables. Each refresh replaces it, and
        /// it is null before the first fill, after a refresh that fails once rebuilding has begun,
        /// and after disposal.
        /// </summary>
        private DataSet m_ds;
        /// <summary>
        /// Placed inside double quotes in every generated SQL statement, and bound as the
        /// TABLE_NAME value in the dictionary query, so it must match the stored name exactly,
        /// including case.
        /// </summary>
        internal string m_objectName;
        /// <summary>
        /// Placed inside double quotes as the owner in every generated SQL statement and bound as
        /// the OWNER value in the dictionary query; fixed for the life of the document.
        /// </summary>
        public readonly string ObjectOwnerSchemaName;
        public readonly bool ObjectIsTable;
        /// <summary>
        /// Raised just before CommitRow runs its statement and lowered in that method's finally
        /// block, so it is nonzero only while a commit is executing.
        /// </summary>
        private int m_noNotify;
        /// <summary>
        /// Set to true at the start of each fill and cleared when the data query fails with one of
        /// the listed provider errors. AppendSelectSql, ReadSelRow and CommitRow all read it, so
        /// the selected field layout and the generated DML must agree with its current value.
        /// </summary>
        private bool m_fetchRowid;
        /// <summary>
        /// Allocated once by InitCharBuffer and released in Dispose.
        /// </summary>
        private char[] m_charBuffer;
        /// <summary>
        /// Allocated once by InitByteBuffer with MaxFetchSize elements and released in Dispose.
        /// </summary>
        private byte[] m_byteBuffer;
        #endregion

        #region Static Members

        /// <summary>
        /// Exposed through IsLaunching. Launch sets it before its view work and refresh and clears
        /// it in a finally block, so it is false again even when the refresh throws.
        /// </summary>
        private bool m_isLaunching;
        /// <summary>
        /// Copied from the ShowRowNo option on each OnRefresh. When true, ColumnMetadata and Data
        /// carry the extra Order 0 column, which AppendSelectSql and ReadSelRow skip.
        /// </summary>
        private bool m_bShowRowNum;

        #endregion        

        #region Public Static Methods

        /// <summary>
        /// Opens the data window without a DDEX event connector, so no event handler is attached.
        /// </summary>
        public static void Launch(string objName, string objOwnSchName, bool objIsTab, OracleUILConnCtx connCtx)
        {
            Launch(objName, objOwnSchName, objIsTab, connCtx, null);
        }
        /// <summary>
        /// Reuses the document registered under the computed id, or creates one after checking that
        /// the table or view still exists in the connection context. It then reuses the first
        /// existing data view or creates one, refreshes the data and shows the view. A fatal
        /// refresh error closes the view without showing it. The connector in eh is attached only
        /// when the document was created by this call, so launching again for an open document
        /// attaches nothing.
        /// </summary>
        public static void Launch(string objName, string objOwnSchName, bool objIsTab, OracleUILConnCtx connCtx, object eh)
        {
            string docId = OracleUILDocDataBase.GetDocId(objName, objOwnSchName, objIsTab ? TableTypeIDForDoc : ViewTypeIDForDoc, connCtx.UILConn.Id);
            

            // GetDoc returns null when no document with this id is registered. The direct cast
            // depends on ids with these type tags belonging only to this class.
            OracleUILTableViewDataDocData docData = (OracleUILTableViewDataDocData)OracleUILGlobal.GetDoc(docId);

            bool docDataJustCreated = false;

            if (docData == null)
            {
                // A null result means the object is no longer known to the connection context. In
                // that case a warning box is shown and no document or window is created.
                OmoObject sch = null;
                if (objIsTab)
                {
                    sch = connCtx.GetTable(objName, objOwnSchName);
                }
                else
                {
                    sch = connCtx.GetView(objName, objOwnSchName);
                }
                if (sch == null)
                {
                    string objNameQ = objName + "." + objOwnSchName;
                    string caption = OracleSVCRes.GetString(objIsTab ? OracleRESStr.NodeTypeTab : OracleRESStr.NodeTypeView) + "@" + connCtx.UILConn.Name;
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleExplorer), string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists), objNameQ, caption), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    return;
                }
                docData = new OracleUILTableViewDataDocData(connCtx, objName, objOwnSchName, objIsTab);
                docDataJustCreated = true;
            }

            // Set before any view work so IsLaunching is true during the refresh below. The
            // finally block clears it on every path, including the early return after a fatal
            // error.
            docData.m_isLaunching = true;
            try
            {
                OracleUIVTableViewDataDocView docWindow = null;
                // Only the first view of this type is reused; a new view is created only when none
                // exists.
                System.Collections.IList docViews = docData.GetDocViews(typeof(OracleUIVTableViewDataDocView));
                if (docViews.Count > 0)
                {
                    docWindow = (OracleUIVTableViewDataDocView)docViews[0];
                }
                else
                {
                    docWindow = new OracleUIVTableViewDataDocView(docData);
                }

                // Refresh(true) drives OnRefresh. Its event args tell whether an error was fatal,
                // and only a fatal error stops the window from being shown.
                OracleUILDocDataRefreshEventArgs eventArgs = docData.Refresh(true);
                if (eventArgs.WasFatalError)
                {
                    docWindow.VSGDocView.Close(false, false);
                    return;
                }
                // The connector is attached only for a document made in this call; the second
                // argument passed differs between tables and views.
                if (docDataJustCreated && eh != null)
                {
                    if (objIsTab)
                    {
                        (eh as Oracle.VsDevTools.DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(docData, 29);
                    }
                    else
                    {
                        (eh as Oracle.VsDevTools.DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(docData, 31);
                    }
                }

                // Reached only when the refresh reported no fatal error.
                docWindow.VSGDocView.SetVisible(true, true);
            }
            finally
            {
                docData.m_isLaunching = false;
            }
        }
        #endregion

        #region Constructor
        public OracleUILTableViewDataDocData(OracleUILConnCtx connCtx, string objectName, string objectOwnerSchemaName, bool objectIsTable)
        {
            bool status = false;
            try
            {
                m_connCtx = connCtx;
                m_objectName = objectName;
                ObjectOwnerSchemaName = objectOwnerSchemaName;
                ObjectIsTable = objectIsTable;
                Id = OracleUILDocDataBase.GetDocId(m_objectName, ObjectOwnerSchemaName, ObjectIsTable ? TableTypeIDForDoc : ViewTypeIDForDoc, ConnCtx.UILConn.Id);
                m_objectNameUsedInIDCaption = m_objectName;
                m_ownerSchemaNameUsedInIDCaption = ObjectOwnerSchemaName;
                Caption = string.Format("ORACLE://{0}/{1}/{2}", ConnCtx.UILConn.Name, ObjectOwnerSchemaName, m_objectName);
                HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Data_Window" };
                status = true;
            }
            finally
            {
                // The assertion fails only when an assignment above threw before status was set;
                // the exception still propagates to the caller.
                OracleSVCDbg.Assert(status);
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Returns at once when already disposed. When disposing, the DataSet's tables are released
        /// through DisposeDataSet. On both paths the DataSet, connection context and buffers are
        /// cleared before the base class completes disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            if (disposing)
            {
                OracleSVCDbg.WriteLine();
                if (m_ds != null)
                {
                    OracleUILHelper.DisposeDataSet(m_ds);
                }
            }
            m_ds = null;
            m_connCtx = null;
            m_byteBuffer = null;
            m_charBuffer = null;
            base.Dispose(disposing);
            return;
        }
        #endregion
        #region Instance Properties

        /// <summary>
        /// Returns the current m_ds itself. Each refresh replaces it or sets it to null, so a
        /// caller holding a reference across a refresh may keep disposed tables.
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                return m_ds;
            }
        }

        /// <summary>
        /// True only inside Launch, between setting the flag and its finally block.
        /// </summary>
        public bool IsLaunching
        {
            get
            {
                return m_isLaunching;
            }
        }

        /// <summary>
        /// Reflects the option value read during the last refresh, not the current option setting.
        /// </summary>
        public bool ShowRowNumber
        {
            get { return m_bShowRowNum;  }
        }

        #endregion

        #region Instance Methods

        #region Abstract Methods

        /// <summary>
        /// Rebuilds the whole DataSet. It opens the connection, drops the previous DataSet,
        /// re-reads the schema object, derives edit flags per column, and asks
        /// ALL_UPDATABLE_COLUMNS for views without INSTEAD OF triggers. It then creates the Data
        /// table and reads every row through AppendSelectSql and ReadSelRow. Errors are reported
        /// through OnRefreshError and end the method early; the outer finally then disposes a
        /// partly built DataSet.
        /// </summary>
        protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            bool status = false;
            // Cleared only on the connection-failure path, which returns before the old DataSet is
            // touched, so the finally block leaves that DataSet in place.
            bool bTrowFromCatch = true;
            // Set when a view has an INSTEAD OF trigger. Such a view gets every edit flag false on
            // its ordinary columns and skips the ALL_UPDATABLE_COLUMNS query.
            bool fViewHasInstTrig = false;
            // These two flags decide whether the data command gets an initial LONG or LOB fetch
            // size.
            bool tableHasLongCol = false;
            bool tableHasLOBCol = false;

            try
            {
                try
                {
                    // Opening the connection first means a connection failure leaves the previous
                    // DataSet and the window contents unchanged.
                    ConnCtx.UILConn.Open();
                }
                catch (Exception err)
                {
                    OracleSVCDbg.WriteLine("Exception.");
                    OracleSVCDbg.WriteStackTrace();
                    OracleSVCDbg.WriteLine(err);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.OnRefresh", string.Format("Exception when refreshing data window {0}. A connection error occurred", Caption), 0, err);
                    OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 2, OracleSVCRes.GetString(OracleRESStr.MsgConnectionError), null, false, err, true));
                    bTrowFromCatch = false;
                    return;
                }
                if (m_ds != null)
                {
                    #region Memory Leak
                    // A weak reference to the old DataSet lets the assertion below check that it
                    // was actually collected after GC.Collect.
                    WeakReference dataSetWkReference = new WeakReference(m_ds);
                    #endregion
                    //Bug#7069696: MEMORY LEAK: OracleUILDocDataBase ASSOCIATED OBJECTS
                    //DISPOSE DATA REFERENCED BY DATASETS AND TABLES IN REFRESH()
                    OracleUILHelper.DisposeDataSet(m_ds);
                    // Cleared before the rebuild so that each early return below leaves m_ds null
                    // instead of pointing at disposed tables.
                    m_ds = null;
                    #region Memory Leak
                    //Debug aid to for possible memory leak.
                    System.GC.Collect();
                    OracleSVCDbg.Assert(!dataSetWkReference.IsAlive, "m_ds is still alive after disposal!");
                    #endregion
                }
                TableViewBase host = null;
                int numCols = 0;
                try
                {
                    // A problem recorded in eventArgs.LastError stops the refresh here without
                    // further messages.
                    RefreshDBObject(eventArgs);
                    if (eventArgs.LastError != null)
                        return;
                    // host.Columns is read directly, so a null host reaches the catch below as an
                    // exception and is reported as a refresh error.
                    if (ObjectIsTable)
                        host = m_connCtx.GetTable(m_objectName, ObjectOwnerSchemaName, true);
                    else
                        host = m_connCtx.GetView(m_objectName, ObjectOwnerSchemaName, true);
                    numCols = host.Columns.Count;
                    if (ObjectIsTable)
                    {
                        fViewHasInstTrig = false;
                    }
                    else if (host != null)
                    {
                        // Only INSTEAD OF triggers matter, and finding one ends the search.
                        foreach (DMLTrigger t in host.Triggers)
                        {
                            if (TriggerType.InsteadOf == t.Type)
                            {
                                fViewHasInstTrig = true;
                                break;
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    OracleSVCDbg.WriteLine("Exception.");
                    OracleSVCDbg.WriteStackTrace();
                    OracleSVCDbg.WriteLine(err);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.OnRefresh", string.Format("Exception when refreshing data window: {0}. An error occurred while refreshing the data window", Caption), 0, err);
                    OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 3, err.Message, null, false, null, false));
                    return;
                }

                // Keyed by column ordinal, so Values lists the columns in table order whatever
                // order Columns returns them in. For example, ordinals 3, 1, 2 are listed as 1, 2,
                // 3.
                System.Collections.SortedList colMetaData = new System.Collections.SortedList(numCols);
                foreach (Column c in host.Columns)
                    colMetaData[(int)c.Ordinal] = c;

                // With the managed provider, any column of user-defined type stops the refresh
                // with an unsupported-type error before a DataSet is created.
                if (DbProvider.OracleManagedDataAccessDbProvider == m_connCtx.UILConn.OmoConn.DbProvider)
                {
                    foreach (Column c0 in colMetaData.Values)
                    {
                        DataBaseType colDataType0 = c0.DataType.OracleType;
                        if (DataBaseType.USERDEFINEDTYPE == colDataType0)
                        {
                            OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 1, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgODPMUnsupportedColumnDataType), m_connCtx.UILConn.Name), null, false, null, false));
                            return;
                        }
                    }
                }

                // String comparisons used by Select, sorting and filtering in this DataSet are
                // case-sensitive.
                m_ds = new DataSet();
                m_ds.CaseSensitive = true;

                // Table MetaData
                DataTable tabMetaData = m_ds.Tables.Add();
                // One-row table for facts about the object as a whole; only IsView is stored.
                tabMetaData.TableName = "TableMetadata";
                DataColumn colMetaData0 = tabMetaData.Columns.Add();
                colMetaData0.ColumnName = "IsView";
                colMetaData0.DataType = typeof(bool);
                colMetaData0.DefaultValue = false;
                tabMetaData.Rows.Add(tabMetaData.NewRow());

                // Column MetaData
                DataTable colMetaTable = m_ds.Tables.Add();
                // One row per displayed column, keyed by Order, which is also the suffix of that
                // column's Value_, Null_ and Default_ fields in Data. Selectable, Insertable,
                // Updatable and Deletable decide whether a column joins the SELECT list or the
                // DML. The ValueInsertable and ValueUpdatable flags say whether a typed value may
                // be bound for it.
                colMetaTable.TableName = "ColumnMetadata";
                DataColumn colMetaData1 = colMetaTable.Columns.Add();
                colMetaData1.ColumnName = "Order";
                colMetaData1.DataType = typeof(int);
                DataColumn colMetaData2 = colMetaTable.Columns.Add();
                colMetaData2.ColumnName = "Name";
                colMetaData2.DataType = typeof(string);
                DataColumn colMetaData3 = colMetaTable.Columns.Add();
                colMetaData3.ColumnName = "DatabaseType";
                colMetaData3.DataType = typeof(DataBaseType);
                DataColumn colMetaData4 = colMetaTable.Columns.Add();
                colMetaData4.ColumnName = "Selectable";
                colMetaData4.DataType = typeof(bool);
                DataColumn colMetaData5 = colMetaTable.Columns.Add();
                colMetaData5.ColumnName = "Insertable";
                colMetaData5.DataType = typeof(bool);
                DataColumn colMetaData6 = colMetaTable.Columns.Add();
                colMetaData6.ColumnName = "ValueInsertable";
                colMetaData6.DataType = typeof(bool);
                DataColumn colMetaData7 = colMetaTable.Columns.Add();
                colMetaData7.ColumnName = "Updatable";
                colMetaData7.DataType = typeof(bool);
                DataColumn colMetaData8 = colMetaTable.Columns.Add();
                colMetaData8.ColumnName = "ValueUpdatable";
                colMetaData8.DataType = typeof(bool);
                DataColumn colMetaData9 = colMetaTable.Columns.Add();
                colMetaData9.ColumnName = "Deletable";
                colMetaData9.DataType = typeof(bool);
                
                DataRow dr1 = tabMetaData.Rows[0];
                // IsView comes from the runtime type of the schema object, not from ObjectIsTable.
                dr1["IsView"] = (host is ViewBase);

                OracleGeneralSettingsCfg gss = null;
                try
                {
                    // Read on every refresh, so changes to the options apply at the next refresh.
                    // The row-number, row-limit and row-count settings below all come from this
                    // object, and a read failure is only logged.
                    OracleSVCCfg.ReadGeneralSettingsToolsOptionsValues(out gss);
                }
                catch (Exception err)
                {
                    OracleSVCDbg.WriteLine(err);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.OnRefresh", string.Format("Exception when refreshing data window: {0}", Caption), 0, err);
                }
                m_bShowRowNum = gss.ShowRowNo;
                int columns = 0;
                // The row-number column takes Order 0 and shifts the Order of every real column up
                // by one. All of its edit flags are false.
                if (m_bShowRowNum)
                {
                    DataRow drRowNum = colMetaTable.NewRow();
                    drRowNum["Order"] = 0;
                    drRowNum["Name"] = m_strHeaderRowNum;
                    drRowNum["DatabaseType"] = DataBaseType.VARCHAR2;
                    drRowNum["Selectable"] = true;
                    drRowNum["ValueInsertable"] = false;
                    drRowNum["ValueUpdatable"] = false;
                    drRowNum["Insertable"] = false;
                    drRowNum["Updatable"] = false;
                    drRowNum["Deletable"] = false;
                    colMetaTable.Rows.Add(drRowNum);
                    // columns holds the next Order value to hand out.
                    columns = 1;
                }
                int nUpdatableFalseCount = 0;
                // Sized to the number of table columns. It records the names of user-defined-type
                // and REF columns so the view pass below can leave their flags unchanged.
                string[] migratedLongCols = new string[colMetaData.Count];
                foreach (Column c in colMetaData.Values)
                {
                    DataBaseType colDataType = c.DataType.OracleType;
                    DataRow colRec = colMetaTable.NewRow();
                    // For example, with row numbers on the first table column gets Order 1; with
                    // them off it gets Order 0.
                    colRec["Order"] = columns++;
                    colRec["Name"] = c.Name;
                    colRec["DatabaseType"] = colDataType;

                    // ROWID-typed columns are not selected as values. AppendSelectSql emits a CASE
                    // expression for them instead, so only null or not-null is shown.
                    if (colDataType == DataBaseType.ROWID)
                    {
                        colRec["Selectable"] = false;
                    }
                    else
                    {
                        colRec["Selectable"] = true;
                    }

                    // Identity columns get no edit rights of any kind. continue skips the type
                    // switch and the LONG and LOB tracking below.
                    if (c.Identity == true)
                    {
                        colRec["ValueInsertable"] = false;
                        colRec["ValueUpdatable"] = false;
                        colRec["Insertable"] = false;
                        colRec["Updatable"] = false;
                        colRec["Deletable"] = false;
                        colMetaTable.Rows.Add(colRec);
                        continue;
                    }

                    switch (colDataType)
                    {
                        // User-defined and REF columns get no edit rights and are recorded in
                        // migratedLongCols. continue skips the LONG and LOB checks after the
                        // switch.
                        case DataBaseType.USERDEFINEDTYPE:
                        case DataBaseType.REF:
                            colRec["ValueInsertable"] = false;
                            colRec["ValueUpdatable"] = false;
                            colRec["Insertable"] = false;
                            colRec["Updatable"] = false;
                            colRec["Deletable"] = false;
                            colMetaTable.Rows.Add(colRec);
                            migratedLongCols[nUpdatableFalseCount++] = c.Name;
                            continue;
                        // LONG, LOB, BFILE and ROWID columns are read-only here but still reach
                        // the fetch-size tracking after the switch.
                        case DataBaseType.LONG:
                        case DataBaseType.LONG_RAW:
                        case DataBaseType.BLOB:
                        case DataBaseType.NCLOB:
                        case DataBaseType.CLOB:
                        case DataBaseType.BFILE:
                        case DataBaseType.ROWID:
                            colRec["ValueInsertable"] = false;
                            colRec["ValueUpdatable"] = false;
                            colRec["Insertable"] = false;
                            colRec["Updatable"] = false;
                            colRec["Deletable"] = false;
                            break;
                        default:
                            // For other types, a view with an INSTEAD OF trigger makes the column
                            // read-only. Otherwise every flag starts true and, for a view, may be
                            // narrowed by the ALL_UPDATABLE_COLUMNS pass below.
                            if (fViewHasInstTrig)
                        {
                            colRec["ValueInsertable"] = false;
                            colRec["ValueUpdatable"] = false;
                            colRec["Insertable"] = false;
                            colRec["Updatable"] = false;
                            colRec["Deletable"] = false;
                          }
                          else
                        {
                            colRec["ValueInsertable"] = true;
                            colRec["ValueUpdatable"] = true;
                            colRec["Insertable"] = true;
                            colRec["Updatable"] = true;
                            colRec["Deletable"] = true;
                           }
                                break;
                    }
                    colMetaTable.Rows.Add(colRec);
                    // Only LONG and LONG RAW set the LONG flag, and only BLOB, CLOB and NCLOB set
                    // the LOB flag; BFILE sets neither.
                    if (colDataType == DataBaseType.LONG || colDataType == DataBaseType.LONG_RAW)
                    {
                        tableHasLongCol = true;
                    }
                    else if (colDataType == DataBaseType.BLOB || colDataType == DataBaseType.CLOB ||
                   colDataType == DataBaseType.NCLOB)
                    {
                        tableHasLOBCol = true;
                    }
                }
                // numCols now counts the ColumnMetadata rows, including the row-number column when
                // it is present.
                numCols = columns;

                // The Order-sorted metadata rows are used for both the SELECT list and the reader,
                // which keeps query field positions and the Value_n fields of Data aligned.
                DataRow[] colsToShow = colMetaTable.Select(null, "Order");
                // Indexes the metadata rows by column name for the view pass; if two rows shared a
                // name, only the last would be kept.
                System.Collections.SortedList indexCols = new System.Collections.SortedList(numCols);
                foreach (DataRow dr in colsToShow)
                {
                    indexCols[(string)dr["Name"]] = dr;
                }
                // A view without INSTEAD OF triggers asks the data dictionary which of its columns
                // can be changed through it. Tables keep the flags set above.
                if (!ObjectIsTable && !fViewHasInstTrig)//this will be an View
                {
                    DbCommand odcmd2 = null;

                    DbDataReader odpodr2 = null;


                    try
                    {
                        odcmd2 = ConnCtx.UILConn.DbProvider.CreateDbProviderCommand();
                        odcmd2.Connection = ConnCtx.UILConn.MeltalinConn;
                        // Owner and name are bound as parameters and must match the dictionary
                        // values exactly. UPPER makes the YES comparisons below independent of
                        // case.
                        odcmd2.CommandText = @"SELECT COLUMN_NAME, UPPER(UPDATABLE) AS UPDATABLE, UPPER(INSERTABLE) AS INSERTABLE, UPPER(DELETABLE) AS DELETABLE FROM ALL_UPDATABLE_COLUMNS WHERE OWNER=:TableOwner AND TABLE_NAME=:TableName";
                        DbParameter owner = ConnCtx.UILConn.DbProvider.CreateDbProviderParameter();
                        owner.ParameterName = "TableOwner";
                        owner.Value = ObjectOwnerSchemaName;
                        ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(owner, "Varchar2");

                        odcmd2.Parameters.Add(owner);
                        DbParameter tablename = ConnCtx.UILConn.DbProvider.CreateDbProviderParameter();
                        tablename.ParameterName = "TableName";
                        tablename.Value = m_objectName;
                        ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(tablename, "Varchar2");

                        odcmd2.Parameters.Add(tablename);
                        OracleSVCDbg.WriteLine(odcmd2.CommandText);
                        try
                        {
                            // A failure to run the query ends the refresh with an error; the
                            // finally below still disposes the command.
                            odpodr2 = OracleUILHelper.ExecuteReader(odcmd2);
                        }
                        catch (Exception err)
                        {
                            OracleSVCDbg.WriteLine("Exception.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(err);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.OnRefresh", string.Format("Exception when refreshing data window: {0}. An error occurred while fetching column information to display in the data window", Caption), 0, err);
                            OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 1, err.Message, null, false, err, false));
                            return;
                        }
                        // Each Read is wrapped so that a fetch failure is reported the same way as
                        // a query failure.
                        while (true)
                        {
                            try
                            {
                                if (!odpodr2.Read())
                                    break;
                            }
                            catch (Exception err)
                            {
                                OracleSVCDbg.WriteLine("Exception.");
                                OracleSVCDbg.WriteStackTrace();
                                OracleSVCDbg.WriteLine(err);
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.OnRefresh", string.Format("Exception when refreshing data window: {0}. An error occurred while reading column information to display in the data window", Caption), 0, err);
                                OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 1, err.Message, null, false, err, false));
                                return;
                            }
                            int i = 0;

                            // Fields are read by position in the order of the SELECT list: the
                            // name, then the UPDATABLE, INSERTABLE and DELETABLE flags.
                            string colName = odpodr2.GetString(i++);
                            bool isColUpdatable = odpodr2.GetString(i++) == "YES";
                            bool isColInsertable = odpodr2.GetString(i++) == "YES";
                            bool isColDeletable = odpodr2.GetString(i++) == "YES";


                            // Dictionary names are looked up exactly as returned. A name not in
                            // the index only triggers a debug assertion and is skipped.
                            DataRow k = (DataRow)indexCols[colName];
                            if (k == null)
                            {
                                OracleSVCDbg.Assert(false, "Column does not exist in index: {0}", colName);
                            }
                            else
                            {
                                // Identity columns keep their non-editable flags whatever the
                                // dictionary says. This pass changes only Updatable, Insertable
                                // and Deletable, never ValueInsertable or ValueUpdatable.
                                Column col = host.Columns[colName];
                                if (col != null && col.Identity == true)
                                {
                                    k["Updatable"] = false;
                                    k["Insertable"] = false;
                                    k["Deletable"] = false;
                                }
                                else if (0 > Array.BinarySearch(migratedLongCols, colName))
                                {
                                    // Reached when the search gives a negative result; the
                                    // dictionary flags then replace the defaults. For example, a
                                    // column reported as UPDATABLE NO and INSERTABLE YES becomes
                                    // insertable but not updatable.
                                    k["Updatable"] = isColUpdatable;
                                    k["Insertable"] = isColInsertable;
                                    k["Deletable"] = isColDeletable;
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (odpodr2 != null)
                        {
                            // The reader is closed first, then the command is detached from the
                            // shared connection and disposed; the connection itself stays with the
                            // connection context.
                            odpodr2.Close();
                            odpodr2.Dispose();
                            odpodr2 = null;
                        }

                        if (odcmd2 != null)
                        {
                            odcmd2.Connection = null;
                            odcmd2.Dispose();
                            odcmd2 = null;
                        }
                    }
                }

                #region Build Data Table

                // Data holds one row per fetched record: Rowid, a New flag, then three fields for
                // each ColumnMetadata row. For example, with row numbers on and two table columns
                // it has Rowid, New, Value_0, Null_0, Default_0, Value_1, Null_1, Default_1,
                // Value_2, Null_2 and Default_2.
                DataTable resData = m_ds.Tables.Add();
                resData.TableName = "Data";
                DataColumn colData1 = resData.Columns.Add();
                colData1.ColumnName = "Rowid";
                colData1.DataType = typeof(string);
                DataColumn colData2 = resData.Columns.Add();
                colData2.ColumnName = "New";
                colData2.DataType = typeof(bool);
                colData2.DefaultValue = false;

                foreach (DataRow dr in colsToShow)
                {
                    int i =(int)dr["Order"];
                    DataColumn dcValue = resData.Columns.Add();
                    dcValue.ColumnName = "Value_" + i;
                    dcValue.DataType = typeof(string);
                    // New cells start as an empty value that is null and not defaulted, so a newly
                    // added row stands for all NULLs until it is edited.
                    dcValue.DefaultValue = string.Empty;

                    DataColumn dcNull = resData.Columns.Add();
                    dcNull.DataType = typeof(bool);
                    dcNull.ColumnName = "Null_" + i;
                    dcNull.DefaultValue = true;

                    DataColumn dcDefault = resData.Columns.Add();
                    dcDefault.DataType = typeof(bool);
                    dcDefault.ColumnName = "Default_" + i;
                    dcDefault.DefaultValue = false;
                }
                #endregion

                #region Fill Data Source
                DbDataReader odrI = null;


                #region Fill Rows
                // Each refresh tries ROWID first; only a failing data query can switch it off.
                m_fetchRowid = true;
                // The loop runs at most twice: once with ROWID and, after a matching error, once
                // without it.
                for (; ; )
                {
                    DbCommand odcmd = null;
                    try
                    {
                        StringBuilder sbSelectStmt = new StringBuilder();
                        // AppendSelectSql fails only for an unsupported type, a missing metadata
                        // table or an empty select list. The refresh then ends with a debug
                        // assertion and no error message.
                        if (!AppendSelectSql(sbSelectStmt, ref colsToShow))
                        {
                            OracleSVCDbg.Assert(false);
                            return;
                        }
                        odcmd = m_connCtx.UILConn.DbProvider.CreateDbProviderCommand();
                        odcmd.Connection = m_connCtx.UILConn.MeltalinConn;
                        odcmd.CommandText = sbSelectStmt.ToString();
                                odcmd.Parameters.Clear();
                        if (tableHasLOBCol)
                        {
                            // The initial fetch sizes limit how much LONG or LOB data comes back
                            // with each row; MaxFetchSize counts elements, not bytes.
                            ConnCtx.UILConn.DbProvider.SetDbProviderCommandInitialLOBFetchSize(odcmd, MaxFetchSize);
                        }

                        if (tableHasLongCol)
                        {
                                   ConnCtx.UILConn.DbProvider.SetDbProviderCommandInitialLongFetchSize(odcmd, MaxFetchSize);
                        }

                        try
                        {
                            OracleSVCDbg.WriteLine(odcmd.CommandText);
                            odrI = OracleUILHelper.ExecuteReader(odcmd);
                            // On success the loop exits with the reader still open, and the
                            // finally below disposes only the command object.
                            break;
                        }
                        catch (Exception err)
                        {
                            OracleSVCDbg.WriteLine("Exception.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(err);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.OnRefresh", string.Format("Exception when refreshing data window: {0}. An error occurred while fetching data to display in the data window", Caption), 0, err);
                            // The error number comes from the provider exception. Only while ROWID
                            // is still being fetched do the three listed numbers trigger a retry
                            // without it. Any other error, or a second failure, ends the refresh.
                            int nErrNum = m_connCtx.UILConn.OmoConn.DbProvider.GetDbProviderExceptionNumber(err);
                            if (m_fetchRowid && (nErrNum == 1445 || nErrNum == 1446 || nErrNum == 904))
                            {
                                m_fetchRowid = false;
                                continue;
                            }
                            OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 1, err.Message, null, false, err, false));
                            return;
                        }
                    }
                    finally
                    {
                        if (odcmd != null)
                        {
                            odcmd.Connection = null;
                            odcmd.Dispose();
                            odcmd = null;
                        }
                    }
                }

                // The row limit and its on/off switch from the options are checked once per
                // record, before that record is stored.
                bool fTruncRsModeOn = gss.RestrictNumRows;
                uint numRowsMax = gss.NumRows;
                uint uRows = 0;
                try
                {
                    for (; ; )
                    {
                        DataRow drData = null;
                        try
                        {
                            if (!odrI.Read())
                                break;
                            // When the limit is reached and another record exists, the user
                            // decides. No stops the fetch with exactly numRowsMax rows loaded, and
                            // Yes turns the limit off for the rest of this fill. For example, with
                            // NumRows 100 the prompt appears after the 101st Read succeeds, before
                            // that row is stored.
                            if (fTruncRsModeOn && uRows == numRowsMax)
                            {
                                //Not localizing, because text of message will be cryptic anyway, due to an odd/ambiguous option label.
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleUILTableViewDataDocData.OnRefresh", string.Format("The settings for Data Window {0} in the Tools/Options page limits the number of rows fetched to {1}. Would you like to fetch all rows (this may take some time)?", Caption, numRowsMax.ToString()), 0, null);
                                if (OracleVSGMsgBoxBtn.No == OracleUILGlobal.VSGPkg.ShowMessageBox(Caption, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgMoreRowsThanSpecified), OracleSVCRes.GetString(OracleRESStr.MsgDataWindow), "" + numRowsMax), 0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.Yes, OracleVSGMsgBoxIcon.Query))
                                {
                                    break;
                                }
                                else
                                {
                                    fTruncRsModeOn = false;
                                }
                            }
                            // With drData null, ReadSelRow creates a new Data row and adds it. A
                            // false result stops reading without an error message.
                            if (!ReadSelRow(odrI, ref drData, ref colsToShow))
                                break;
                        }
                        catch (Exception err)
                        {
                            OracleSVCDbg.WriteLine("Exception.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(err);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.OnRefresh", string.Format("Exception when refreshing data window: {0}. An error occurred while reading data to display in the data window", Caption), 0, err);
                            OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 1, err.Message, null, false, err, false));
                            return;
                        }
                        // Counted only after a row has been stored.
                        uRows++;
             }
         }
         finally
         {
             if (odrI != null)
             {
                 // The reader is closed on every exit, including the early returns in the catch
                 // above.
                 odrI.Close();
                 odrI.Dispose();
                 odrI = null;
             }
         }
         #endregion
         #endregion
                // Accepting changes marks every fetched row Unchanged, so the Original version
                // later read by CommitRow holds the loaded values.
                m_ds.AcceptChanges();
                // The row numbers are accepted too, so they do not leave every row Modified.
                if (m_bShowRowNum)
                {
                    // Row numbers are written after the first AcceptChanges because
                    // UpdateRowNumber skips Added rows, and before it every fetched row was Added.
                    UpdateRowNumber();
                    m_ds.AcceptChanges();
                }
                status = true;
            }
  finally
     {
         // status is true only when the fill ran to the end.
         if (!status)
         {
             // A failed refresh disposes whatever DataSet it built. The connection-failure path
             // skips this because bTrowFromCatch is false and m_ds there is still the previous
             // DataSet.
             if( bTrowFromCatch && m_ds != null)
             {
                 // Bug#7069696: MEMORY LEAK: OracleUILDocDataBase ASSOCIATED OBJECTS
                 // DISPOSE DATA REFERENCED BY DATASTES AND TABLES IN REFRESH()
                 OracleUILHelper.DisposeDataSet(m_ds);
                 m_ds = null;
             }
         }
     }
        }

        /// <summary>
        /// Writes one Data row back in a single anonymous PL/SQL block. The block locks the table
        /// with NOWAIT, runs the INSERT (through EXECUTE IMMEDIATE), UPDATE or DELETE keyed by
        /// ROWID, and commits. For inserts and updates with ROWID it also opens a cursor that
        /// re-selects the row, so ReadSelRow can refresh drData in place. drVersion picks which
        /// version of the row supplies the values and the ROWID. Returns false with error set on
        /// failure, and true with error null on success or when nothing needed writing.
        /// </summary>
        public bool CommitRow(DataRow drData, DataRowVersion drVersion, CommitRowOp operation, out OracleUILTabViewDataDocDataError error)
        {
            OracleSVCDbg.EnterFxn();

            DbProvider dbProvider = ConnCtx.UILConn.OmoConn.DbProvider;

            DbCommand odcmd = null;
            try
            {
                DataTable colMetaTable;
                // The column metadata built by OnRefresh is required to build any statement.
                // Without it an unexpected-error result is returned.
                if (m_ds == null || null == (colMetaTable = m_ds.Tables["ColumnMetadata"]))
                {
                    error = new OracleUILTabViewDataDocDataError(this, 1, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError), null, false, null, false);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILTableViewDataDocData.CommitRow", string.Format("Error when saving changes from data window: {0}. Generic error", Caption), 0, null);
                    OracleSVCDbg.ExitFxn();
                    return false;
                }
                try
                {
                    // A connection failure is returned as an error result instead of being thrown.
                    ConnCtx.UILConn.Open();
                }
                catch (Exception err)
                {
                    error = new OracleUILTabViewDataDocDataError(this, 2, OracleSVCRes.GetString(OracleRESStr.MsgConnectionError), null, false, err, true);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.CommitRow", string.Format("Exception when saving changes from data window {0}. A connection error occurred.", Caption), 0, err);
                    OracleSVCDbg.ExitFxn();
                    return false;
                }
                    
                odcmd = ConnCtx.UILConn.DbProvider.CreateDbProviderCommand();
                odcmd.Connection = ConnCtx.UILConn.MeltalinConn;
                StringBuilder sbDbCmd = new StringBuilder();
                StringBuilder sbDbCmdValuesPart = new StringBuilder();
                StringBuilder sbDbCmdBindVarsPart = new StringBuilder();

                // ROWID_TEMP receives the ROWID returned by an INSERT and is used by its
                // re-select. It is declared for updates as well, but only INSERT assigns it.
                if (operation == CommitRowOp.Update || operation == CommitRowOp.Insert)
                    {
                    if (m_fetchRowid)
                    {
                        sbDbCmd.Append("DECLARE\n");
                    sbDbCmd.Append("ROWID_TEMP ROWID;\n");
                }
                }
                sbDbCmd.Append("BEGIN\n");
                // NOWAIT makes the block fail at once when another session holds a conflicting
                // lock, instead of waiting. The COMMIT at the end of the block releases the lock.
                sbDbCmd.AppendFormat("LOCK TABLE \"{0}\".\"{1}\" IN EXCLUSIVE MODE NOWAIT;\n", ObjectOwnerSchemaName, m_objectName);
                // Owner and name are quoted and placed into the SQL text, so their stored case is
                // kept.
                string fmtTableName = string.Format("\"{0}\".\"{1}\"", ObjectOwnerSchemaName, m_objectName);
                if (operation == CommitRowOp.Delete)
                {
                    sbDbCmd.AppendFormat("DELETE FROM {0}", fmtTableName);
                    // Select treats the bool column name as the filter, so only rows whose
                    // Deletable is true count; with none, the delete is refused. The WHERE ROWID
                    // clause is added after this branch.
                    DataRow[] cols = colMetaTable.Select("Deletable", "Order");
                    if (0 >= cols.Length)
                    {
                        error = new OracleUILTabViewDataDocDataError(this, 0, string.Empty, string.Empty, false, null, true);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILTableViewDataDocData.CommitRow", string.Format("Error saving changes for data window {0}: table is not deletable, so the delete could not be executed.", Caption), 0, null);
                        OracleSVCDbg.ExitFxn();
                        return false;
                    }
                }
                else
                {
                    if (operation == CommitRowOp.Insert)
                    {
                        StringBuilder sbDbCmd2 = new StringBuilder(128);

                        // The INSERT text is built separately in sbDbCmd2 and then placed inside
                        // an EXECUTE IMMEDIATE string literal, with a USING list supplying the
                        // bound values.
                        sbDbCmd.Append("EXECUTE IMMEDIATE '");

                        sbDbCmd2.AppendFormat("INSERT INTO {0} (", fmtTableName);
                        sbDbCmdValuesPart.Length = 0;
                        sbDbCmdBindVarsPart.Length = 0;
                        int nNumInsCols = 0;
                        // Set once any column gets a bound value. It decides whether a comma
                        // separates the USING values from the OUT ROWID_TEMP target.
                        bool insertingIntoOnlyNullablesOrDefaultableCols = false;
                        // Only columns with Insertable true are listed, in Order. Each one adds a
                        // name and a VALUES item unless the low-version default path leaves it
                        // out.
                        DataRow[] cols = colMetaTable.Select("Insertable", "Order");
                        int numCols = 0;
                        // Records whether any earlier column got a bound value; the low-version
                        // default branch below reads it.
                        bool foundNonSkippableInsertableColumnName = false;
                        foreach (DataRow dr in cols)
                        {
                            numCols++;
                            int colOrder = (int)dr["Order"];
                            string colName = (string)dr["Name"];
                            DataBaseType colDataType = (DataBaseType)dr["DatabaseType"];
                            bool isColInsertable = (bool)dr["ValueInsertable"];

                            // Values come from the requested row version. For each column Default
                            // wins over Null, and Null wins over a bound value.
                            string sColVal = (string)drData["Value_" + colOrder, drVersion];
                            bool fHasDefault = (bool)drData["Default_" + colOrder, drVersion];
                            bool fIsNull = (bool)drData["Null_" + colOrder, drVersion];
                            string foVal;
                            string sBindVar = string.Empty;
                            // On connections whose DBVersion value is 80 or less, this branch
                            // applies when the last insertable column is marked Default and no
                            // earlier column was bound. The column's declared default text, looked
                            // up by quoted name, is then placed into VALUES instead of the DEFAULT
                            // keyword.
                            if ((int)m_connCtx.UILConn.OmoConn.DBVersion <= 80 && numCols == cols.Length && fHasDefault != false && !foundNonSkippableInsertableColumnName)
                            {
                                //WA for Bug #7664676 : ORA 39881- WITH COLUMN LIST CHOICE
                                TableViewBase tableBase = m_connCtx.GetTable(m_objectName, ObjectOwnerSchemaName);
                                foVal = tableBase.Columns[string.Format("\"{0}\"", colName)].DefaultValue;
                                fHasDefault = false;
                            }
                            else if (fHasDefault)
                            {
                                // DEFAULT and NULL are written as keywords into VALUES and need no
                                // bind parameter.
                                foVal = "DEFAULT";
                            }
                            else if (fIsNull)
                            {
                                foVal = "NULL";
                            }
                            else
                            {
                                // A value for a column whose ValueInsertable is false is not
                                // expected. After a debug assertion the column is left out of the
                                // statement.
                                if (!isColInsertable)
                                {
                                    OracleSVCDbg.Assert(false);
                                    continue;
                                }
                                DbParameter odParam = ConnCtx.UILConn.DbProvider.CreateDbProviderParameter();
                                // Parameter names use the column's Order, for example VALUE_3 for
                                // Order 3. Inside the dynamic INSERT the placeholder is positional
                                // instead, numbered by how many columns were already listed.
                                odParam.ParameterName = string.Format("VALUE_{0}", colOrder);
                                odParam.Direction = ParameterDirection.Input;

                                switch (colDataType)
                                {
                                    #region Binding Cases

                                    #region Varchar2 Bind Data Types
                                    // These types are bound as VARCHAR2 text and left to the
                                    // database to convert into the column type.
                                    case DataBaseType.CHAR:
                                    case DataBaseType.VARCHAR:
                                    case DataBaseType.VARCHAR2:
                                    case DataBaseType.NUMBER:
                                    case DataBaseType.FLOAT:
                                    case DataBaseType.LONG:
                                    case DataBaseType.DATE:
                                    case DataBaseType.LONG_RAW:
                                    case DataBaseType.RAW:
                                    case DataBaseType.BINARY_FLOAT:
                                    case DataBaseType.BINARY_DOUBLE:
                                    case DataBaseType.TIMESTAMP:
                                    case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
                                    case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                                    case DataBaseType.INTERVAL_YEAR_TO_MONTH:
                                    case DataBaseType.INTERVAL_DAY_TO_SECOND:
                                    case DataBaseType.BLOB:
                                    case DataBaseType.CLOB:
                                    case DataBaseType.BFILE:
                                    case DataBaseType.SMALLINT:
                                    case DataBaseType.INTEGER:
                                    case DataBaseType.INT:
                                    case DataBaseType.DOUBLE_PRECISION:
                                    case DataBaseType.DECIMAL:
                                    case DataBaseType.CHARACTER:
                                    case DataBaseType.CHARACTER_VARYING:
                                    case DataBaseType.CHAR_VARYING:
                                    case DataBaseType.NUMERIC:
                                    case DataBaseType.REAL:
                                    case DataBaseType.ROWID:
                                    case DataBaseType.UROWID:
                                        {
                                            odParam.Size = MaxFetchSize;
                                            ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(odParam, "Varchar2");
                                                odParam.Value = sColVal;
                                            break;
                                        }
                                    #endregion
                                    #region NVarchar2 Bind Data Types
                                    // National character types and XMLTYPE are bound as NVARCHAR2
                                    // text.
                                    case DataBaseType.NCHAR:
                                    case DataBaseType.NVARCHAR2:
                                    case DataBaseType.NCLOB:
                                    case DataBaseType.NATIONAL_CHARACTER:
                                    case DataBaseType.NATIONAL_CHAR:
                                    case DataBaseType.XMLTYPE:
                                    case DataBaseType.NATIONAL_CHARACTER_VARYING:
                                    case DataBaseType.NATIONAL_CHAR_VARYING:
                                        {
                                            odParam.Size = MaxFetchSize;
                                            ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(odParam, "NVarchar2");
                                                odParam.Value = sColVal;
                                            break;
                                        }
                                    #endregion
                                    #endregion
                                    // Any other type is skipped after a debug assertion, so it is
                                    // neither bound nor listed.
                                    default:
                                    {
                                        OracleSVCDbg.Assert(false);
                                        continue;
                                    }
                                }
                                odcmd.Parameters.Add(odParam);
                                // For example, the third listed column gets :2 in the INSERT text,
                                // while the USING list names the outer block's :VALUE_n parameters
                                // in the same order.
                                foVal = string.Format(":{0}", nNumInsCols.ToString());
                                // This branch runs only when the column is neither Default nor
                                // Null, so the condition always holds and the USING entry is
                                // always recorded.
                                if(false == fHasDefault && false == fIsNull)
                                {
                                    sBindVar = string.Format(":{0}", odParam.ParameterName);// Bug#7468705 INTERFACE EXCEPTION WHILE ADD NEW ROW OPERATION
                                    insertingIntoOnlyNullablesOrDefaultableCols = true;
                                }
                                foundNonSkippableInsertableColumnName = true;
                            }
                            // On DBVersion 80 or less a column still marked Default is left out of
                            // the column list entirely; on later versions every processed column
                            // is listed.
                            if ((int)m_connCtx.UILConn.OmoConn.DBVersion > 80 || !fHasDefault)
                            {
                            // Separators go only between items. The USING list grows only for
                            // bound columns, so its comma also depends on whether it already has
                            // text.
                            if (nNumInsCols > 0)
                            {
                                sbDbCmd2.Append(", ");
                                sbDbCmdValuesPart.Append(", ");
                                if (false == fHasDefault && false == fIsNull && sbDbCmdBindVarsPart.Length > 0)//Bug#7820358 DATA WINDOW ADD ROW GIVES  ERROR = ORA-00904: INVALID COLUMN
                                    sbDbCmdBindVarsPart.Append(", ");
                            }
                            sbDbCmd2.AppendFormat("\"{0}\"", colName);
                            sbDbCmdValuesPart.Append(foVal);
                                if (false == fHasDefault && false == fIsNull)//Bug#7820358 DATA WINDOW ADD ROW GIVES  ERROR = ORA-00904: INVALID COLUMN
                                sbDbCmdBindVarsPart.Append(sBindVar);
                                    nNumInsCols++;
                            }
                        }

                        #region Bug#7830003	UI_ADPT - NEED A CHANGE IN ADD ROW (:3) TO (:1) WHEN THERE EXIST NO INSERTABLE COLUMN
                        // With nothing listed, no statement is run and the call reports success
                        // with no error; IsDirty is not changed on this path.
                        if (nNumInsCols == 0)
                        {
                            error = null;
                            return true;
                        }
                        #endregion
                        string strRetIntoRowIdOutParam = "";
                        // The comma separates the last USING value from OUT ROWID_TEMP. With no
                        // bound values, USING holds only the OUT target.
                        if(insertingIntoOnlyNullablesOrDefaultableCols)
                        {
                            strRetIntoRowIdOutParam = ",";
                        }
                        // The RETURNING placeholder number equals the count of listed columns,
                        // which places it right after the last VALUES position.
                        // The INSERT is embedded in a quoted PL/SQL string literal, so its special
                        // characters are escaped first. A column name or default containing a
                        // quote would otherwise end the literal.
                        // Without ROWIDs there is no ROWID_TEMP, so no RETURNING clause is written;
                        // the statement is ended after the loop.
                        if (m_fetchRowid)
                        {
                            // For example, with two bound columns A and B at Orders 1 and 2 the
                            // text is INSERT INTO "S"."T" ("A", "B") VALUES (:0, :1) RETURNING
                            // ROWID INTO :2, run with USING :VALUE_1, :VALUE_2 , OUT ROWID_TEMP.
                            sbDbCmd2.AppendFormat(") VALUES ({0}) RETURNING ROWID INTO :{1}", sbDbCmdValuesPart.ToString(), nNumInsCols.ToString());
                            sbDbCmd.AppendFormat("{0}' USING {1} {2} OUT ROWID_TEMP;\n", OracleUILHelper.EscapeSpecialStringLiteralCharacters(sbDbCmd2.ToString()), sbDbCmdBindVarsPart.ToString(), strRetIntoRowIdOutParam);
                        }
                        else
                        {
                            sbDbCmd2.AppendFormat(") VALUES ({0})", sbDbCmdValuesPart.ToString());
                            // Without ROWID, USING is written only when something was bound. The
                            // closing semicolon is added after the WHERE step, in the Insert
                            // branch below.
                            sbDbCmd.AppendFormat("{0}'{1}", OracleUILHelper.EscapeSpecialStringLiteralCharacters(sbDbCmd2.ToString()), (sbDbCmdBindVarsPart.Length > 0) ? " USING " + sbDbCmdBindVarsPart.ToString() : string.Empty);
                        }
                    }
                    else
                    {
                        // The SET list holds only Updatable columns whose value or null state
                        // differs from the Original version; unchanged columns are left out.
                        sbDbCmd.AppendFormat("UPDATE {0} SET ", fmtTableName);
                        DataRow[] cols = colMetaTable.Select("Updatable", "Order");
                        int nNumUpdCols = 0;
                        foreach (DataRow dr in cols)
                        {
                            int colOrder = (int)dr["Order"];
                            string colName = (string)dr["Name"];
                            bool isColUpdatable = (bool)dr["ValueUpdatable"];
                            DataBaseType colDataType = (DataBaseType)dr["DatabaseType"];
                            string colVal = (string)drData["Value_" + colOrder, drVersion];
                            bool isColNull = (bool)drData["Null_" + colOrder, drVersion];

                            string colValO = (string)drData["Value_" + colOrder, DataRowVersion.Original];
                            bool isColNullO = (bool)drData["Null_" + colOrder, DataRowVersion.Original];

                            // For example, Original NULL and now 'x' counts as changed. Both
                            // non-null with 'a' and 'a' is skipped, and both null is skipped even
                            // if the hidden values differ.
                            if (isColNullO != isColNull || (!isColNull && !colVal.Equals(colValO)))
                            {
                                string strOp;
                                if (isColNull)
                                {
                                    // Setting NULL needs no parameter and is written even when
                                    // ValueUpdatable is false.
                                    strOp = string.Format("\"{0}\"=NULL", colName);
                                }
                                else
                                {
                                    if (!isColUpdatable)
                                    {
                                        OracleSVCDbg.Assert(false);
                                        continue;
                                    }

                                    DbParameter odParam = ConnCtx.UILConn.DbProvider.CreateDbProviderParameter();
                                    // Unlike INSERT, update parameters are numbered by how many
                                    // SET items come before them: VALUE_0, VALUE_1 and so on.
                                    odParam.ParameterName = string.Format("VALUE_{0}", nNumUpdCols);
                                    odParam.Direction = ParameterDirection.Input;

                                    switch (colDataType)
                                    {
                                        #region Binding Cases

                                        #region Varchar2 Bind Data Types
                                        case DataBaseType.CHAR:
                                        case DataBaseType.VARCHAR:
                                        case DataBaseType.VARCHAR2:
                                        case DataBaseType.NUMBER:
                                        case DataBaseType.FLOAT:
                                        case DataBaseType.LONG:
                                        case DataBaseType.DATE:
                                        case DataBaseType.LONG_RAW:
                                        case DataBaseType.RAW:
                                        case DataBaseType.BINARY_FLOAT:
                                        case DataBaseType.BINARY_DOUBLE:
                                        case DataBaseType.TIMESTAMP:
                                        case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
                                        case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                                        case DataBaseType.INTERVAL_YEAR_TO_MONTH:
                                        case DataBaseType.INTERVAL_DAY_TO_SECOND:
                                        case DataBaseType.BLOB:
                                        case DataBaseType.CLOB:
                                        case DataBaseType.BFILE:
                                        case DataBaseType.SMALLINT:
                                        case DataBaseType.INTEGER:
                                        case DataBaseType.INT:
                                        case DataBaseType.DOUBLE_PRECISION:
                                        case DataBaseType.DECIMAL:
                                        case DataBaseType.CHARACTER:
                                        case DataBaseType.CHARACTER_VARYING:
                                        case DataBaseType.CHAR_VARYING:
                                        case DataBaseType.NUMERIC:
                                        case DataBaseType.REAL:
                                        case DataBaseType.ROWID:
                                        case DataBaseType.UROWID:
                                        {
                                            odParam.Size = MaxFetchSize;
                                            ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(odParam, "Varchar2");
                                                // Update values are wrapped through
                                                // CreateOracleString, while the INSERT path binds
                                                // the plain string.
                                                odParam.Value = dbProvider.CreateOracleString(colVal);
                                            break;
                                        }
                                        #endregion
                                        #region NVarchar2 Bind Data Types
                                        case DataBaseType.NCHAR:
                                        case DataBaseType.NVARCHAR2:
                                        case DataBaseType.NCLOB:
                                        case DataBaseType.NATIONAL_CHARACTER:
                                        case DataBaseType.NATIONAL_CHAR:
                                        case DataBaseType.XMLTYPE:
                                        case DataBaseType.NATIONAL_CHARACTER_VARYING:
                                        case DataBaseType.NATIONAL_CHAR_VARYING:
                                        {
                                            odParam.Size = MaxFetchSize;
                                            ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(odParam, "NVarchar2");
                                                odParam.Value = dbProvider.CreateOracleString(colVal);
                                            break;
                                        }
                                        #endregion

                                        #endregion
                                        default:
                                        {
                                            OracleSVCDbg.Assert(false);
                                            continue;
                                        }
                                    }
                                    odcmd.Parameters.Add(odParam);
                                    strOp = string.Format("\"{0}\"=:{1}", colName, odParam.ParameterName);
                                }
                                if (nNumUpdCols > 0)
                                {
                                    sbDbCmd.Append(", ");
                                }
                                sbDbCmd.Append(strOp);
                                nNumUpdCols++;
                            }
                        }
                        // No changed column means no statement is run. The row counts as saved,
                        // and IsDirty is cleared.
                        if (0 == nNumUpdCols)
                        {
                            error = null;
                            IsDirty = false;
                            return true;
                        }
                    }
                }

                // UPDATE and DELETE target exactly the row whose ROWID was loaded into the Rowid
                // field of the chosen version.
                if (operation == CommitRowOp.Update || operation == CommitRowOp.Delete)
                        {
                            DbParameter odParam = dbProvider.CreateDbProviderParameter();
                            odParam.ParameterName = "ROWID_IN";

                    odParam.Size = MaxFetchSize;
                    ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(odParam, "Varchar2");
                            odParam.Direction = ParameterDirection.Input;
                            String drDataVersion = (string)drData["Rowid", drVersion];
                            odParam.Value = dbProvider.CreateOracleString(drDataVersion);
                            odcmd.Parameters.Add(odParam);
                            sbDbCmd.AppendFormat(" WHERE ROWID=:{0}", odParam.ParameterName);
                            // Only DELETE is ended here; INSERT and UPDATE are ended in the
                            // branches below.
                            if (operation == CommitRowOp.Delete)
                            {
                                sbDbCmd.Append(";\n");
                            }
                        }

                if (operation == CommitRowOp.Insert)
                        {
                            // With ROWID, the block copies ROWID_TEMP into the ROWID_OUT output
                            // parameter. The INSERT statement was already ended by the semicolon
                            // after its EXECUTE IMMEDIATE.
                            if (m_fetchRowid)
                            {
                                DbParameter rowid = dbProvider.CreateDbProviderParameter();
                                rowid.ParameterName = "ROWID_OUT";
                        rowid.Size = MaxFetchSize;
                        ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(rowid, "Varchar2");
                                rowid.Direction = ParameterDirection.Output;
                                odcmd.Parameters.Add(rowid);
                                sbDbCmd.AppendFormat(":{0}:=ROWID_TEMP;\n", rowid.ParameterName);
                            }
                            else
                            {
                                sbDbCmd.Append(";\n");
                            }
                        }

                if (operation == CommitRowOp.Update)
                        {
                            sbDbCmd.Append(";\n");
                        }

                        // The COMMIT inside the block makes each row save permanent on its own and
                        // releases the exclusive lock.
                        sbDbCmd.Append("COMMIT;\n");

                DataRow[] colsToShow = null;
                DbParameter odParamRefcur = null;

                // The re-select uses a REF CURSOR output parameter, so the same round trip returns
                // the saved row, including values the database set itself.
                if ((operation == CommitRowOp.Insert || operation == CommitRowOp.Update) && m_fetchRowid)
                        {
                            odParamRefcur = dbProvider.CreateDbProviderParameter();
                            odParamRefcur.ParameterName = "REFCURSOR";
                            ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(odParamRefcur, "RefCursor");
                            odParamRefcur.Direction = ParameterDirection.Output;
                            odcmd.Parameters.Add(odParamRefcur);

                            // If the select list cannot be built, the OPEN text is removed so the
                            // block still compiles, and the row is not re-read.
                            int beforeAppendPos = sbDbCmd.Length;
                            sbDbCmd.AppendFormat("OPEN :{0} FOR ", odParamRefcur.ParameterName);
                            // colsToShow is null here, so AppendSelectSql loads it from
                            // ColumnMetadata, and ReadSelRow below reuses the same array.
                            if (!AppendSelectSql(sbDbCmd, ref colsToShow)) //Re-SELECT same row that was INSERTED/UPDATED, so that ROWID gets utilized.
                            {
                                sbDbCmd.Length = beforeAppendPos;
                            }
                            else
                            {
                                if (operation == CommitRowOp.Insert)
                                {
                                    // For inserts, the cursor finds the new row through the PL/SQL
                                    // variable ROWID_TEMP.
                                    sbDbCmd.Append(" WHERE ROWID=ROWID_TEMP;\n");
                                }
                                else //ROWID is actually i/p param, PK may have changed in current operation, but we will use the ROWID to SELECT row after updation of current row.
                                {
                                    // A second input parameter carries the same Rowid value as
                                    // ROWID_IN for the cursor's WHERE clause.
                                    DbParameter odParam1 = dbProvider.CreateDbProviderParameter();
                                    odParam1.ParameterName = "ROWID_IN_1";
                            odParam1.Size = MaxFetchSize;
                            ConnCtx.UILConn.DbProvider.SetParameterProviderDbType(odParam1, "Varchar2");
                                        odParam1.Direction = ParameterDirection.Input;
                                        String drDataVersion1 = (string)drData["Rowid", drVersion];
                                    odParam1.Value = dbProvider.CreateOracleString(drDataVersion1);
                                        odcmd.Parameters.Add(odParam1);
                                    sbDbCmd.AppendFormat(" WHERE ROWID=:{0};\n", odParam1.ParameterName);
                                }
                            }
                        }

                sbDbCmd.Append("END;");
                
                odcmd.CommandText = sbDbCmd.ToString();

                // Raised only around execution; the finally below lowers it even when execution
                // throws.
                m_noNotify++;

                DbDataReader odpdr = null;
                try
                {
                    OracleSVCDbg.WriteLine(odcmd.CommandText);
                    // The LONG fetch size also applies to the row read back through the cursor.
                    dbProvider.SetDbProviderCommandInitialLongFetchSize(odcmd, MaxFetchSize);
                    OracleUILHelper.ExecuteNonQuery(odcmd);
                    if ((operation == CommitRowOp.Insert || operation == CommitRowOp.Update) && m_fetchRowid)
                    {
                        // The provider turns the output REF CURSOR into a reader; a null reader
                        // skips the re-read.
                        object refcur = odParamRefcur.Value;
                        odpdr = dbProvider.GetDataReaderFromRefCursor(refcur);
                        #region Select data even after insert or update because the original data (the non inserted or non updated data has been refreshed in the updateable data window.
                        if (null != odpdr)
                        {
                            // Passing the existing row makes ReadSelRow overwrite its fields
                            // instead of adding a row to Data.
                            DataRow drNew = drData; //I dont want to add anything new to m_ds with this select; just refresh the col values from RS into drData
                            if (!odpdr.Read())
                            {
                                OracleSVCDbg.Assert(false);
                            }
                            else if (!ReadSelRow(odpdr, ref drNew, ref colsToShow))
                            {
                                OracleSVCDbg.Assert(false);
                            }
                        }
                        #endregion
                    }
                }
                catch (Exception err)
                {
                    OracleSVCDbg.WriteLine("Exception.");
                    OracleSVCDbg.WriteStackTrace();
                    OracleSVCDbg.WriteLine(err);
                    // A null error list means the exception carries no provider errors. It is
                    // rethrown to the outer catch, which reports an unexpected error after the
                    // finally blocks run.
                    System.Collections.ArrayList errors = ConnCtx.UILConn.OmoConn.DbProvider.GetDbProviderExceptionErrors(err);
                    if (errors == null)
                        throw err;
                    error = null;
                    int meltalinErrNum = 0;
                    string meltalinErrMsg = null;
                    // The first matching error number decides the message; all other numbers lead
                    // to the general save error below.
                    foreach (object i in errors)
                    {
                        ConnCtx.UILConn.DbProvider.GetDbProviderExceptionErrorInfo(i, out meltalinErrNum, out meltalinErrMsg);
                        if (meltalinErrNum == 942)
                        {
                            //ORA-00942: table or view does not exist
                            error = new OracleUILTabViewDataDocDataError(this, 2, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), meltalinErrMsg), null, false, err, false);
                            break;
                        }
                        else if (meltalinErrNum == 22816)
                        {
                            //ORA-22816: unsupported feature with RETURNING clause
                            error = new OracleUILTabViewDataDocDataError(this, 4, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSavingReturningClause), ObjectOwnerSchemaName + "." + m_objectName + ": " + (ObjectIsTable ? "Table" : "View") + "@" + ConnCtx.UILConn.Name), null, false, err, false);
                            break;
                        }
                    }
                    if (null == error)
                    {
                        error = new OracleUILTabViewDataDocDataError(this, 1, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), err.Message), null, false, err, false);
                    }
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.CommitRow", string.Format("Exception when saving changes from data window: {0}", Caption), 0, err);
                    OracleSVCDbg.ExitFxn();
                    return false;
                }
                finally
                {
                    if (odpdr != null)
                    {
                        // Disposes the re-select reader when one was opened.
                        odpdr.Dispose();
                    }

                    m_noNotify--;
                }
                // Success clears IsDirty, but the DataRow's own row state is not accepted here.
                error = null;
                IsDirty = false;
                OracleSVCDbg.ExitFxn();
                return true;
            }
            catch (Exception err)
            {
                OracleSVCDbg.WriteLine("Unexpected exception.");
                OracleSVCDbg.WriteStackTrace();
                OracleSVCDbg.WriteLine(err);
                error = new OracleUILTabViewDataDocDataError(this, 0, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError), null, false, err, false);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILTableViewDataDocData.CommitRow", string.Format("Exception when saving changes from data window {0}. Unexpected error.", Caption), 0, err);
                OracleSVCDbg.ExitFxn();
                return false;
            }
            finally
            {
                // Runs on every return path, including the early returns made before the command
                // was created.
                if (odcmd != null)
                {
                    odcmd.Connection = null;
                    odcmd.Dispose();
                    odcmd = null;
                }
            }
        }

        /// <summary>
        /// Appends SELECT, then ROWID when it is fetched, then the columns in ColumnMetadata Order,
        /// then FROM "owner"."name" to sb, skipping the row-number column. A null drsColMeta is
        /// filled from ColumnMetadata and handed back, so ReadSelRow can read fields in the same
        /// order. On any failure, or when nothing would be selected, sb is cut back to its starting
        /// length and false is returned.
        /// </summary>
        private bool AppendSelectSql(StringBuilder sb, ref DataRow[] drsColMeta)
        {
            int beforeAppendPos = sb.Length;
            bool fSucceed = false;
            try
            {
                int columns = 0;
                sb.Append("SELECT ");

                // ROWID comes first, and ReadSelRow reads field 0 as the row id.
                if (m_fetchRowid)
                {
                    sb.Append("ROWID");
                    columns++;
                }

                if (drsColMeta == null)
                {
                    DataTable colMetaTable;
                    if (m_ds == null || null == (colMetaTable = m_ds.Tables["ColumnMetadata"]))
                    {
                        return false;
                    }

                    //Column metadata corresponds to read order of columns (used by ExecuteReader)
                    drsColMeta = colMetaTable.Select(null, "Order");
                }

                foreach (DataRow drColMeta in drsColMeta)
                {
                    // Order 0 is the row-number column only when row numbers are on; otherwise
                    // Order 0 is a real column and is selected.
                    if (((int)drColMeta["Order"] == 0) && (m_bShowRowNum == true))
                        continue;
                    DataBaseType colDataType = (DataBaseType)drColMeta["DatabaseType"];
                    string colName = (string)drColMeta["Name"];
                    bool isColSelectable = (bool)drColMeta["Selectable"];

                    if (columns > 0)
                    {
                        sb.Append(", ");
                    }

                    if (!isColSelectable)
                    {
                        // Non-selectable columns yield only NULL or the text NOTNULL, so their
                        // real value never reaches the grid.
                        sb.AppendFormat("CASE WHEN \"{0}\" IS NULL THEN NULL ELSE 'NOTNULL' END", colName);
                    }
                    #region ConvertResultColumnPsns
                    else
                    {
                        switch (colDataType)
                        {
                            #region Cases
                            // Every supported type is selected by its quoted name; ReadSelRow does
                            // the conversion to text.
                            case DataBaseType.CHAR:
                            case DataBaseType.NCHAR:
                            case DataBaseType.VARCHAR:
                            case DataBaseType.NVARCHAR2:
                            case DataBaseType.VARCHAR2:
                            case DataBaseType.NUMBER:
                            case DataBaseType.FLOAT:
                            case DataBaseType.LONG:
                            case DataBaseType.DATE:
                            case DataBaseType.LONG_RAW:
                            case DataBaseType.RAW:
                            case DataBaseType.BINARY_FLOAT:
                            case DataBaseType.BINARY_DOUBLE:
                            case DataBaseType.TIMESTAMP:
                            case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
                            case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                            case DataBaseType.INTERVAL_YEAR_TO_MONTH:
                            case DataBaseType.INTERVAL_DAY_TO_SECOND:
                            case DataBaseType.BLOB:
                            case DataBaseType.NCLOB:
                            case DataBaseType.CLOB:
                            case DataBaseType.BFILE:
                            case DataBaseType.SMALLINT:
                            case DataBaseType.INTEGER:
                            case DataBaseType.INT:
                            case DataBaseType.NATIONAL_CHARACTER:
                            case DataBaseType.NATIONAL_CHAR:
                            case DataBaseType.XMLTYPE:
                            case DataBaseType.NATIONAL_CHARACTER_VARYING:
                            case DataBaseType.NATIONAL_CHAR_VARYING:
                            case DataBaseType.DOUBLE_PRECISION:
                            case DataBaseType.DECIMAL:
                            case DataBaseType.CHARACTER:
                            case DataBaseType.CHARACTER_VARYING:
                            case DataBaseType.CHAR_VARYING:
                            case DataBaseType.NUMERIC:
                            case DataBaseType.REAL:
                            case DataBaseType.ROWID:
                            case DataBaseType.UROWID:
                            case DataBaseType.USERDEFINEDTYPE:
                            case DataBaseType.REF:
                                {
                                    sb.AppendFormat("\"{0}\"", colName);
                                    break;
                                }
                            // MLSLABEL and any type not listed make the whole select fail.
                            case DataBaseType.MLSLABEL:
                            default:
                                {
                                    OracleSVCDbg.Assert(false);
                                    return false;
                                }
                            #endregion
                        }
                    }
                    #endregion
                    columns++;
                }
                // For example, with ROWID off and only the row-number column present, columns
                // stays 0 and no query is produced.
                if (columns == 0)
                {
                    return false;
                }

                sb.AppendFormat(" FROM \"{0}\".\"{1}\"", ObjectOwnerSchemaName, m_objectName);
                fSucceed = true;
                return true;
            }
            finally
            {
                // Cutting the builder back to its starting length means a caller never sends a
                // half-written select.
                if (!fSucceed)
                    sb.Length = beforeAppendPos;
            }
        }

        /// <summary>
        /// Allocates an 8000-element char buffer on the first call; later calls keep the existing
        /// one.
        /// </summary>
        private void InitCharBuffer()
        {
            if (m_charBuffer != null)
                return;

            m_charBuffer = new char[8000];
        }

        /// <summary>
        /// Allocates the byte buffer on the first call; later calls keep the existing one.
        /// </summary>
        private void InitByteBuffer()
        {
            if (m_byteBuffer != null)
                return;

            m_byteBuffer = new byte[MaxFetchSize];
        }

        /// <summary>
        /// Copies the reader's current record into a Data row. Field 0 is the ROWID when
        /// m_fetchRowid is true, then there is one field per metadata row in Order, skipping the
        /// row-number column. With drData null a new row is made and added to Data; otherwise the
        /// given row is overwritten in place. Each value is stored as text with a matching Null_
        /// flag, and Default_ is reset to false. The reader must already be on a record, in the
        /// field order that AppendSelectSql produced.
        /// </summary>
        private bool ReadSelRow(DbDataReader meltalinDataReader, ref DataRow drData, ref DataRow[] drsColMeta)
        {
int numFields = meltalinDataReader.FieldCount;
            int nCurrentField = 0;
            string strRowid = null;

            DataTable resData;
            if (m_ds == null || null == (resData = m_ds.Tables["Data"]))
            {
                return false;
            }


            bool fIsNewDataRow = false;
            // A null row means this is a fresh fetch; a given row is a re-read from CommitRow.
            if (drData == null)
        {
                drData = resData.NewRow();
                fIsNewDataRow = true;
            }

            if (m_fetchRowid)
            {
                strRowid = meltalinDataReader.GetString(nCurrentField++);
            }
            else
            {
                strRowid = string.Empty;
            }

            drData["Rowid"] = strRowid;

            if (drsColMeta == null)
        {
                DataTable colMetaTable;
                if (m_ds == null || null == (colMetaTable = m_ds.Tables["ColumnMetadata"]))
                {
                    return false;
                }

                //Column metadata corresponds to read order of columns (used by ExecuteReader)
                drsColMeta = colMetaTable.Select(null, "Order");
            }

            foreach (DataRow drColMeta in drsColMeta)
            {
                int maxOrder = (int)drColMeta["Order"];

                if (maxOrder == 0 && m_bShowRowNum)
                    continue;

            bool isColSelectable = (bool)drColMeta["Selectable"];
                string strStrValue;
                if (!isColSelectable)
            {
                    // For a non-selectable column the query returns only the CASE marker, so just
                    // its nullness is kept: a non-null value is stored as empty text with Null_
                    // false.
                    strStrValue = meltalinDataReader.IsDBNull(nCurrentField) ? null : string.Empty;
            }
            else
            {
                    DataBaseType colDataType = (DataBaseType)drColMeta["DatabaseType"];

                    if (meltalinDataReader.IsDBNull(nCurrentField))
            {
                        strStrValue = null;
            }
            else
            {
                DbProvider dbProvider = m_connCtx.UILConn.DbProvider;
                // The provider converts the native value to a .NET value, and ToString gives the
                // text stored in Data; the exact format depends on that conversion.
                strStrValue = dbProvider.ConvertToValueFromOracleType(dbProvider.GetDbProviderValue(meltalinDataReader, nCurrentField)).ToString();
            }
                }
        int colOrder = (int)drColMeta["Order"];
                if (strStrValue == null)
            {
                    // NULL is stored as an empty Value_ with Null_ true, the same as the defaults
                    // of a new row.
                    drData["Value_" + colOrder] = string.Empty;
                    drData["Null_" + colOrder] = true;
            }
            else
                {
                    drData["Value_" + colOrder] = strStrValue;
                    drData["Null_" + colOrder] = false;
            }
                drData["Default_" + colOrder] = false;
                // The field index moves on for each metadata row read, keeping it aligned with the
                // SELECT list.
                nCurrentField++;
            }
            // A new row joins Data only after all its fields are set, so an exception during the
            // read leaves no half-filled row in the table.
            if (fIsNewDataRow)
                resData.Rows.Add(drData);
        return true;
        }
        /// <summary>
        /// Saving the document does nothing; rows are written one at a time through CommitRow.
        /// </summary>
        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
            return;
        }

        /// <summary>
        /// Numbers rows from 1 in Data's row order, skipping Deleted and Added rows, and writes
        /// each number into the Order 0 fields. It returns how many rows were numbered, or 0 when
        /// there is no Data table. For example, rows that are Unchanged, Deleted and Modified get
        /// 1, nothing and 2.
        /// </summary>
        public int UpdateRowNumber()
        {
            int rows = 0;
            DataTable resData;
            if (m_ds == null || null == (resData = m_ds.Tables["Data"]))
            {
                return rows;
            }
            #region Update the Row Number Column with row numbers one-by-one
            foreach (DataRow drData in resData.Rows)
            {
                // Writing a field of a Deleted row throws, so those rows are skipped; Added rows
                // stay unnumbered.
                if (drData.RowState != DataRowState.Deleted &&  drData.RowState != DataRowState.Added)
                {
                    rows++;
                    drData["Value_" + m_nRowNumberColNum] = rows.ToString();
                    drData["Null_" + m_nRowNumberColNum] = false;
                    drData["Default_" + m_nRowNumberColNum] = false;
                }
            }
            #endregion Update the Row Number Column with row numbers one-by-one
            return rows;
        }
        /// <summary>
        /// Reloads the table or view metadata. It sets MoreIncludeSchemaNames to the owner schema,
        /// converted for the connection's case handling, then fetches the object. The object is
        /// initialized on first use and refreshed afterward, and every column is initialized. Only
        /// relational, XML and object tables and views are accepted. A missing object or an
        /// unsupported kind is reported through OnRefreshError, and any exception is logged and
        /// rethrown.
        /// </summary>
        public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            TableViewBase host = null;
            try
            {
                if (ObjectIsTable)
                {
                    m_connCtx.MoreIncludeSchemaNames = new string[] { OracleUILHelper.ConvertSchemaName(ObjectOwnerSchemaName, m_connCtx.UILConn.OmoConn.PreserveCase)};
                    host = m_connCtx.GetTable(m_objectName, ObjectOwnerSchemaName, true);
                }
                else
                {
                    m_connCtx.MoreIncludeSchemaNames = new string[] { OracleUILHelper.ConvertSchemaName(ObjectOwnerSchemaName, m_connCtx.UILConn.OmoConn.PreserveCase)};
                    host = m_connCtx.GetView(m_objectName, ObjectOwnerSchemaName, true);

                }
                // An object that is not in the InDatabase state counts as gone, the same as a null
                // result.
                if (host != null && host.State == ObjectState.InDatabase)
                {
                    if (!host.IsInitialized)
                        host.Initialize();
                    else
                        host.Refresh();
                    // Any other kind of table or view is rejected before its columns are
                    // initialized.
                    if (!(host is RelationalTable) && !(host is XMLTable) && !(host is RelationalView) && !(host is XMLView) && !(host is ObjectTable) && !(host is ObjectView))
                    {
                        OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 3, OracleSVCRes.GetString(OracleRESStr.MsgUnsupportedSchemaObjectTypeRetrieveData), null, false, null, false));
                        return;
                    }
                    // Columns are initialized here so that OnRefresh can read their types,
                    // identity flags and ordinals.
                    foreach (Column c in host.Columns)
                        c.Initialize();
                }
                else
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUILTableViewDataDocData.OnRefreshDBObject", string.Format("Error when refreshing data window: {0}. Schema object no longer exists.", Caption), 0, null);
                    OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 2, OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists), null, false, null, false));
                    return;
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // The log names the object from host once it was fetched, otherwise from the
                // document's own owner and name.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, string.Format("OracleUILTableViewDataDocData.OnRefreshDBObject for data window: {0}", Caption), string.Format("Exception when refreshing table/view object: {0}.{1}", host != null ? host.OwnerSchemaName : ObjectOwnerSchemaName, host != null ? host.Name : m_objectName), 0, ex);
                // Rethrown so the caller's refresh sees the failure after it has been logged.
                throw ex;
            }
        }
        #endregion

        #endregion
    }
}
