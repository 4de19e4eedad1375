/*
 * Holds the editable model behind the table designer: one DataSet whose General, Columns,
 * Constraints, ConstraintColumns, Indexes and IndexColumns tables describe a table being created
 * or altered. The static Launch entry points either reuse a designer already open for the same
 * connection, owner and table, found through its document ID, or build a new one. A new one is
 * built by opening the connection, picking a unique name for a new table or confirming an existing
 * one is still there, constructing the model, creating a view and refreshing it before it is
 * shown. The constructor defines every table's columns and defaults and adds the single General
 * row. UpdateId and UpdateCaption derive the document identity and title from that row, while
 * InitNewColumnsRow and InitNewConstraintsRow fill default names and counters into rows being
 * added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Framework;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
    public partial class OracleUILTabDesDocData : OracleUILDocDataBase
    {
        /// <summary>
        /// Column names shared by the General and Columns tables for XML, storage-mode and binary
        /// storage settings, so code reading either table uses one spelling.
        /// </summary>
        internal const string StrXmlSchemaOwner = "XmlSchemaOwner";
        internal const string StrXmlSchema = "XmlSchema";
        internal const string StrXmlRootElement = "XmlRootElement";
        internal const string StrStoreAs = "StoreAs";
        internal const string StrBinaryStorageOptions = "BinaryStorageOptions";
        internal const string StrXmlUseSchema = "XmlUseSchema";

        /// <summary>
        /// int.MinValue marks a precision or scale that has not been set; the Columns table uses it
        /// as the default for both its Precision and Scale cells, so a real value of 0 stays
        /// distinguishable from no value.
        /// </summary>
        public const int ScaleDefault = int.MinValue;
        public const int ScaleUnspecified = int.MinValue;
        public const int PrecisionDefault = int.MinValue;

        /// <summary>
        /// Size unit suffixes for byte, kilobyte and megabyte amounts.
        /// </summary>
        public const string ExtUnitByte = "";
        public const string ExtUnitKilobyte = "K";
        public const string ExtUnitMegabyte = "M";

        //extern name for this doc. Used to create a valid doc id
        public const string TypeIDForDoc = "Table";

        /// <summary>
        /// Name of the single-row General table, and column names used across the model: Name
        /// appears in the General, Columns, Constraints and Indexes tables, Schema only in General.
        /// UpdateId, UpdateCaption and GetUniqueName read rows through these names.
        /// </summary>
        public const string DATATABLEFORTABLE = "General";
        public const string NAMECOLUMNFORALL = "Name";
        public const string TABLESCHEMACOLUMN = "Schema";

        /// <summary>
        /// Column names for the identity settings kept on each row of the Columns table; their
        /// defaults are set in the constructor.
        /// </summary>
        internal const string GenerationType = "GenerationType";
        internal const string MinimumValue = "MinimumValue";
        internal const string MaximumValue = "MaximumValue";
        internal const string Interval = "Interval";
        internal const string StartWith = "StartWith";
        internal const string Recycle = "Recycle";
        internal const string OrderBy = "OrderBy";
        internal const string CacheSize = "CacheSize";
        internal const string IdentityCol = "IdentityCol";
        internal const string CacheValues = "CacheValues";
        internal const string DefaultOnNull = "DefaultOnNull";

        //no notify counter
        int m_noNotify = 0;
        
        //dataset for holding tab des design
        DataSet m_ds = null;
        //table of general info
        DataTable m_dtGen = null;
        //datarow for geting/setting general info
        DataRow m_drGen = null;
        //table of columns
        DataTable m_dtCols = null;
        //table of constraints
        DataTable m_dtCons = null;
        //table of constraint columns
        DataTable m_dtConCols = null;
        //table of indexes
        DataTable m_dtIdxs = null;
        //table of index columns
        DataTable m_dtIdxCols = null;

        ArrayList m_alPrimaryKeyColumns = null;

        //internal counter for naming new columns
        int m_nextOrder = 1;

        /// <summary>
        /// Opens or reuses a table designer and returns its document data, or null on any failure.
        /// An open document with the same ID (table name, owner, the Table type ID and connection
        /// ID) is reused with its first view, and in that case neither the refresh nor the handler
        /// attachment happens again. A new document is refreshed once before it is shown, and eh,
        /// when not null, must implement IOracleProviderDocumentDataEventConnector and is attached
        /// only to that new document.
        /// </summary>
        public static OracleUILTabDesDocData Launch(OracleUILConnCtx connCtx, bool create, string tableName, string tableOwnerSchema,
            OracleUILTableType tableType, object eh, Oracle.VsDevTools.OracleUILTabDesDocData.DisplayTabPage tabPageToSelect,
            string objNameToSelect)
        {
            OracleUILTabDesDocData docData = null;
            OracleUIVTabDesDocView docView = null;
            bool bWasDocDataNull = false;

            // Set around calls whose exceptions carry a message fit for the user; the outer catch
            // then shows ex.Message instead of the generic unexpected-error text.
            bool bCreatingNewName = false;

            // Saved so the finally block can restore it after the wait cursor that is set while a
            // new table name is chosen.
            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;

            string moduleNameForTrace = "OracleUILTableDesDocData.Launch";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, moduleNameForTrace, "Begin Launching Table Designer", 0, null);

            try
            {
                // For an existing table, look for a document already open on it; a new table has
                // no name yet, so this lookup is skipped.
                if (!create)
                {
                    string sDocID = OracleUILDocDataBase.GetDocId(tableName, tableOwnerSchema, OracleUILTabDesDocData.TypeIDForDoc, connCtx.UILConn.Id);
                    docData = (OracleUILTabDesDocData)OracleUILGlobal.GetDoc(sDocID);
                }
                
                bool bNotInitedDoc = false;
                if (docData == null)
                {
                    try
                    {
                        // The connection must be open before any database lookup below; if opening
                        // fails, the launch is abandoned after logging, with no message box.
                        connCtx.UILConn.Open();
                    }
                    catch (Exception ex)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, moduleNameForTrace, "Exception when trying to open connection", 0, ex);
                        return null;
                    }

                    if (create)
                    {
                        // With no owner given, the new table goes into the connection's owner
                        // schema, unless that schema is missing from the display list, in which
                        // case the first listed schema is used; with an empty list the owner is
                        // left as it was.
                        if (tableOwnerSchema == null)
                            tableOwnerSchema = connCtx.OwnerSchemaName;

                        bCreatingNewName = true;
                        string[] ownerSchemasForDisplay = connCtx.GetSchemasForDisplay();
                        bCreatingNewName = false;

                        if (Array.IndexOf<string>(ownerSchemasForDisplay, tableOwnerSchema) < 0)
                        {
                            //current connecttion user's shema shouldn't be displayed in Explorer. 
                            //So set tableOwnerSchema to the first one available
                            if (ownerSchemasForDisplay.Length > 0)
                                tableOwnerSchema = ownerSchemasForDisplay[0];
                        }

                        // The TABLE prefix is used when the caller gives no name.
                        string baseName = (tableName == null) ? "TABLE" : tableName;
                        Cursor.Current = Cursors.WaitCursor;

                        // Each pass asks GetUniqueObjectName for a name starting from
                        // newSuggestedSuffix, which it also updates through its out parameter. If
                        // a document with the resulting ID is already open, such as an unsaved new
                        // table of the same name, the suffix is incremented and the search
                        // repeats, so the loop ends only when no open document claims the name.
                        int newSuggestedSuffix = 1;
                        do
                        {
                            bCreatingNewName = true;
                            tableName = OracleUILHelper.GetUniqueObjectName(baseName, tableOwnerSchema,
                                                          connCtx.UILConn, newSuggestedSuffix, out newSuggestedSuffix);
                            bCreatingNewName = false;

                            string sDocID = OracleUILDocDataBase.GetDocId(tableName, tableOwnerSchema, OracleUILTabDesDocData.TypeIDForDoc, connCtx.UILConn.Id);
                            docData = (OracleUILTabDesDocData)OracleUILGlobal.GetDoc(sDocID);
                            if (docData == null)
                                break;
                            else
                                newSuggestedSuffix++;
                        } while (true);
                    }
                    else
                    {
                        try
                        {
                            // A null result makes the launch stop after a warning box naming
                            // owner.table and the connection, returning docData, which is still
                            // null at this point.
                            TableBase tb = connCtx.GetTable(tableName, tableOwnerSchema, true);
                            if (tb == null)
                            {
                                //table could have been dropped or renamed outside VS
                                //abort
                                string strOwnerName = tableOwnerSchema + "." + tableName;
                                string nodeTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeTab) + "@" + connCtx.UILConn.Name;
                                OracleUILGlobal.VSGPkg.ShowMessageBox(
                                OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists), strOwnerName, nodeTypeName),
                                0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                                return docData;
                            }
                       }
                       catch (Exception ex)
                       {
                           OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, moduleNameForTrace, string.Format("Exception when getting table object: {0}.{1}", tableOwnerSchema, tableName), 0, ex);
                           return null;
                       }
                    }

                    // Only reached when no open document matched; the flag below tells the later
                    // steps that this document still needs its first refresh and handler
                    // attachment.
                    docData = new OracleUILTabDesDocData(connCtx, tableName, tableOwnerSchema, create, tableType);

                    bNotInitedDoc = true;
                }

                // A reused document shows its first existing view; if it has none, a new view is
                // made below.
                if (!bNotInitedDoc)
                {
                    //get the first docview, if any
                    IList docViews = docData.GetDocViews(typeof(OracleUIVTabDesDocView));
                    if (docViews.Count > 0)
                        docView = (OracleUIVTabDesDocView)docViews[0];
                }

                if (docView == null)
                {
                    // The view is created before the refresh so that a fatal refresh can close it;
                    // tabPageToSelect and objNameToSelect only take effect when a new view is
                    // built here.
                    docView = new OracleUIVTabDesDocView(docData, tabPageToSelect, objNameToSelect);
                }

                if (bNotInitedDoc)
                {
                    //refresh to load data in design form
                    OracleUILDocDataRefreshEventArgs refreshArgs = docData.Refresh(true);
                    // On a fatal refresh the view is closed, the error is logged with its
                    // exception or else its text, and null is returned instead of the constructed
                    // document.
                    if (refreshArgs.WasFatalError)
                    {
                        //fatal error when doing refresh.
                        //That means the doc has no UI state
                        //in this case close docview
                        docView.VSGDocView.Close(false, false);

                        //show an error message
                        if (refreshArgs.LastError.Exception != null)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, moduleNameForTrace,
                                string.Format("Error when refreshing Table Designer for table: {0}.{1}", tableOwnerSchema, tableName), 
                                0, refreshArgs.LastError.Exception);
                        }
                        else
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, moduleNameForTrace,
                                string.Format("Error when refreshing Table Designer for table: {0}.{1}  {2}", tableOwnerSchema, tableName, refreshArgs.LastError.Text),
                                0, null);
                        }                          
                        return null;
                    }

                    // The cast throws if eh does not implement the connector interface; that
                    // exception reaches the outer catch and shows the launch-failure message.
                    if (eh != null)
                    {
                        ((IOracleProviderDocumentDataEventConnector)eh).AttachEventHandler(docData,
                            (int)DDEX.OracleProviderTypes.TableType);
                    }
                }

                //make the docview visible
                docView.VSGDocView.SetVisible(true, true);
            }
            catch (Exception ex)
            {
                // Any other failure is logged and reported in a message box, and the method
                // returns null; bCreatingNewName decides whether the exception's own message or
                // the generic text is shown.
                OracleSVCDbg.WriteLine(ex);

                string strMessage;
                if (bCreatingNewName)
                    strMessage = ex.Message;
                else
                    strMessage = OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, moduleNameForTrace, 
                    string.Format("Exception when Launching Table Designer for table: {0}.{1}", tableOwnerSchema, tableName), 0, ex);

                string strMessageBoxText = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchTableDesigner), strMessage);

                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                    strMessageBoxText, 0,
                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

                return null;
            }
            finally
            {
                // Runs on every exit, including the early returns, so the cursor is restored and
                // the exit trace is written each time.
                Cursor.Current = oldCursor;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, moduleNameForTrace, 
                    string.Format("End Launching Table Designer for table: {0}.{1}", tableOwnerSchema, tableName), 0, null);
            }

            return docData;
        }

        /// <summary>
        /// New-table entry points pass no name or owner, so Launch picks the owner schema and a
        /// unique TABLE name; the Table page is selected unless the caller names another page.
        /// </summary>
        public static OracleUILTabDesDocData Launch(bool create, OracleUILTableType tableType, OracleUILConnCtx connCtx)
        {
            return Launch(connCtx, true, null, null, tableType, null,
                OracleUILTabDesDocData.DisplayTabPage.Table, string.Empty);
        }

        public static OracleUILTabDesDocData Launch(bool create, OracleUILTableType tableType, OracleUILConnCtx connCtx, object eh,
            DisplayTabPage tabPageToSelect, string objNameToSelect)
        {
            return Launch(connCtx, true, null, null, tableType, eh, tabPageToSelect, objNameToSelect);
        }

        /// <summary>
        /// Existing-table entry points pass the name and owner with the Unknown table type and,
        /// unless given, the Table page.
        /// </summary>
        public static OracleUILTabDesDocData Launch(string tableName, string tableOwnerSchema, OracleUILConnCtx connCtx, object eh)
        {
            return Launch(connCtx, false, tableName, tableOwnerSchema, OracleUILTableType.Unknown, eh,
                OracleUILTabDesDocData.DisplayTabPage.Table, string.Empty);
        }

        public static OracleUILTabDesDocData Launch(string tableName, string tableOwnerSchema, OracleUILConnCtx connCtx, object eh,
            DisplayTabPage tabPageToSelect, string objNameToSelect)
        {
            return Launch(connCtx, false, tableName, tableOwnerSchema, OracleUILTableType.Unknown, eh, tabPageToSelect, objNameToSelect);
        }

        public static OracleUILTabDesDocData Launch(string tableName, string tableOwnerSchema, OracleUILConnCtx connCtx)
        {
            return Launch(connCtx, false, tableName, tableOwnerSchema, OracleUILTableType.Unknown, null,
                OracleUILTabDesDocData.DisplayTabPage.Table, string.Empty);
        }

        /// <summary>
        /// Same as the first new-table entry point, with an event handler connector passed through.
        /// </summary>
        public static OracleUILTabDesDocData Launch(bool create, OracleUILTableType tableType, OracleUILConnCtx connCtx, object eh)
        {
            return Launch(connCtx, true, null, null, tableType, eh, OracleUILTabDesDocData.DisplayTabPage.Table, string.Empty);
        }

        /// <summary>
        /// Builds an empty design model for one table: the columns and defaults of all six tables,
        /// then the single General row filled from the arguments. AcceptChanges then marks this
        /// starting state as unchanged, and UpdateId and UpdateCaption set the identity that Launch
        /// looks up later.
        /// </summary>
        private OracleUILTabDesDocData(OracleUILConnCtx connCtx, string tabName, string tabOwnerName,
            bool create, OracleUILTableType tabType) : base(connCtx)
        {
            HelpKeywords = new string[1] { "Oracle.ODT.VSDevTools.Tables.Table_Designer" };

            //Define a dataset to hold a design for the new table

            m_ds = new DataSet();
            // Makes DataTable filters and sorting compare strings case-sensitively, so values such
            // as COLUMN1 and column1 count as different.
            m_ds.CaseSensitive = true;
            
            //initialize the General datatable
            m_dtGen = m_ds.Tables.Add(OracleUILTabDesDocData.DATATABLEFORTABLE);
            // General holds one row, added at the end of the constructor and kept in m_drGen for
            // direct access.
            m_dtGen.Columns.Add("Id", typeof(int)).AutoIncrement = true;
            m_dtGen.Columns.Add(OracleUILTabDesDocData.NAMECOLUMNFORALL, typeof(string)).DefaultValue = string.Empty;
            m_dtGen.Columns.Add(OracleUILTabDesDocData.TABLESCHEMACOLUMN, typeof(string)).DefaultValue = string.Empty;
            m_dtGen.Columns.Add("Type", typeof(OracleUILTableType)).DefaultValue = OracleUILTableType.Unknown;
            m_dtGen.Columns.Add("ObjectTypeOwner", typeof(string)).DefaultValue = string.Empty;
            m_dtGen.Columns.Add("ObjectType", typeof(string)).DefaultValue = string.Empty;
            m_dtGen.Columns.Add("OID", typeof(TableOIDType)).DefaultValue = TableOIDType.SystemGenerated;
            m_dtGen.Columns.Add("SubstitutableAtAllLevels", typeof(bool)).DefaultValue = true;
            m_dtGen.Columns.Add(OracleUILTabDesDocData.StrXmlSchemaOwner, typeof(string)).DefaultValue = string.Empty;
            m_dtGen.Columns.Add(OracleUILTabDesDocData.StrXmlSchema, typeof(string)).DefaultValue = string.Empty;
            m_dtGen.Columns.Add(OracleUILTabDesDocData.StrXmlRootElement, typeof(string)).DefaultValue = string.Empty;
            // OBJECT/STRUCTURED STORE AS - starting from Oracle 11, structured storage is enabled by default
            m_dtGen.Columns.Add(OracleUILTabDesDocData.StrStoreAs, typeof(SpecialTypeStoreAs)).DefaultValue = 
                m_connCtx.UILConn.DBVersion >= DatabaseVersion.Ora11g ? SpecialTypeStoreAs.Objectrelational :
                SpecialTypeStoreAs.Objectrelational;

            // Storage settings default to DBNull, leaving them unset; among them, only BufferPool
            // has a concrete default.
            m_dtGen.Columns.Add("Tablespace", typeof(string)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("PctFree", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("PctUsed", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("InitTrans", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("MaxTrans", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("InitExt", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("InitExtUnit", typeof(string)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("NextExt", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("NextExtUnit", typeof(string)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("MinExt", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("MaxExt", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("PctInc", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("FreeLists", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("FreeListGroups", typeof(decimal)).DefaultValue = DBNull.Value;
            m_dtGen.Columns.Add("BufferPool", typeof(BufferPool)).DefaultValue = BufferPool.Default;
            m_dtGen.Columns.Add("Logging", typeof(bool)).DefaultValue = DBNull.Value;
            // Create is overwritten with the constructor's create argument once the General row is
            // built.
            m_dtGen.Columns.Add("Create", typeof(bool)).DefaultValue = true;
            // VALUE: OBJECT ID / ROW
            m_dtGen.Columns.Add("IsOIDSystemGenerated", typeof(bool)).DefaultValue = true;
            m_dtGen.Columns.Add("IsOIDPrimaryKey", typeof(bool)).DefaultValue = false;
            // OTHER DATA TYPES 
            m_dtGen.Columns.Add(OracleUILTabDesDocData.StrBinaryStorageOptions, typeof(BinaryStorageOptions)).DefaultValue = BinaryStorageOptions.None;
            m_dtGen.Columns.Add(OracleUILTabDesDocData.StrXmlUseSchema, typeof(bool)).DefaultValue = false;

            //initialize the Columns datatable
            m_dtCols = m_ds.Tables.Add("Columns");
            // Unlike the other tables, Columns has no AutoIncrement Id; InitNewColumnsRow assigns
            // Id and Order from m_nextOrder, and the -1 default remains only on rows not
            // initialized that way.
            m_dtCols.Columns.Add("Id", typeof(int)).DefaultValue = -1;
            m_dtCols.Columns.Add("Order", typeof(int)).DefaultValue = 0;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.NAMECOLUMNFORALL, typeof(string)).DefaultValue = string.Empty;
            m_dtCols.Columns.Add("DataType", typeof(DataBaseType)).DefaultValue = DataBaseType.VARCHAR2;
            m_dtCols.Columns.Add("NotNull", typeof(bool)).DefaultValue = true;
            m_dtCols.Columns.Add("UserDefinedType", typeof(string)).DefaultValue = string.Empty;
            m_dtCols.Columns.Add("UserDefinedTypeOwner", typeof(string)).DefaultValue = string.Empty;
            m_dtCols.Columns.Add("Length", typeof(int)).DefaultValue = 0;
            // Precision and Scale start at the int.MinValue sentinel, meaning no value has been
            // given.
            m_dtCols.Columns.Add("Precision", typeof(System.Int32)).DefaultValue = OracleUILTabDesDocData.ScaleDefault;
            m_dtCols.Columns.Add("Scale", typeof(System.Int32)).DefaultValue = OracleUILTabDesDocData.PrecisionDefault;
            m_dtCols.Columns.Add("LengthSemantics", typeof
				(LengthSemantics)).DefaultValue = LengthSemantics.Default;
            m_dtCols.Columns.Add("DefaultValue", typeof(string)).DefaultValue = string.Empty;
            m_dtCols.Columns.Add("ReturnAs", typeof(NestedReturnAs)).DefaultValue = NestedReturnAs.Locator;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.StrStoreAs, typeof(SpecialTypeStoreAs)).DefaultValue = 
                m_connCtx.UILConn.DBVersion >= DatabaseVersion.Ora11g ? SpecialTypeStoreAs.Objectrelational :
                SpecialTypeStoreAs.Objectrelational;

            m_dtCols.Columns.Add("SubstitutableAtAllLevels", typeof(bool)).DefaultValue = true;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.StrXmlRootElement, typeof(string)).DefaultValue = string.Empty;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.StrXmlSchema, typeof(string)).DefaultValue = string.Empty;
            // The XML schema owner of a new column defaults to the table owner passed to the
            // constructor; this default is fixed at construction, so later edits to the General
            // row's Schema do not change it.
            m_dtCols.Columns.Add(OracleUILTabDesDocData.StrXmlSchemaOwner, typeof(string)).DefaultValue = tabOwnerName;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.StrBinaryStorageOptions, typeof(BinaryStorageOptions)).DefaultValue = BinaryStorageOptions.None;
            m_dtCols.Columns.Add("Create", typeof(bool)).DefaultValue = true;
            m_dtCols.Columns.Add("CreateAsRef", typeof(bool)).DefaultValue = false;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.StrXmlUseSchema, typeof(bool)).DefaultValue = false;

            // Identity defaults: not an identity column, ALWAYS generation, values from 1 up to a
            // 27-digit maximum in steps of 1, start "1" held as text, no recycling or ordering,
            // and caching of 20 values.
            m_dtCols.Columns.Add(OracleUILTabDesDocData.IdentityCol, typeof(bool)).DefaultValue = false;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.DefaultOnNull, typeof(bool)).DefaultValue = false;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.GenerationType, typeof(GenType)).DefaultValue = GenType.ALWAYS;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.MinimumValue, typeof(decimal)).DefaultValue = 1m;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.MaximumValue, typeof(decimal)).DefaultValue = 999999999999999999999999999m;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.Interval, typeof(decimal)).DefaultValue = 1m;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.StartWith, typeof(string)).DefaultValue = "1";
            m_dtCols.Columns.Add(OracleUILTabDesDocData.Recycle, typeof(bool)).DefaultValue = false;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.OrderBy, typeof(bool)).DefaultValue = false;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.CacheValues, typeof(bool)).DefaultValue = true;
            m_dtCols.Columns.Add(OracleUILTabDesDocData.CacheSize, typeof(decimal)).DefaultValue = 20m;

            //Initialize the Constraints datatable
            m_dtCons = m_ds.Tables.Add("Constraints");
            // Constraints get AutoIncrement Ids, which other rows point to through
            // FkeyConstraintId and ConstraintColumns.ConstraintId; -1 in those link columns means
            // no link.
            m_dtCons.Columns.Add("Id", typeof(Int32)).AutoIncrement = true;
            m_dtCons.Columns.Add("Type", typeof(OracleUILConstraintType)).DefaultValue = OracleUILConstraintType.Unique;
            m_dtCons.Columns.Add(OracleUILTabDesDocData.NAMECOLUMNFORALL, typeof(string)).DefaultValue = string.Empty;
            m_dtCons.Columns.Add("Deferrable", typeof(bool)).DefaultValue = false;
            m_dtCons.Columns.Add("Enabled", typeof(bool)).DefaultValue = true;
            m_dtCons.Columns.Add("Initially", typeof(ConstraintInitialState)).DefaultValue = ConstraintInitialState.Immediate;
            m_dtCons.Columns.Add("Validated", typeof(bool)).DefaultValue = true;
            m_dtCons.Columns.Add("CheckCondition", typeof(string)).DefaultValue = "1 > 0";
            m_dtCons.Columns.Add("OnDelete", typeof(Oracle.Management.Omo.OnForeignKeyDelete)).DefaultValue = Oracle.Management.Omo.OnForeignKeyDelete.NoAction;
            m_dtCons.Columns.Add("IsScoped", typeof(bool)).DefaultValue = false;
            m_dtCons.Columns.Add("ScopeTableOwner", typeof(string)).DefaultValue = string.Empty;
            m_dtCons.Columns.Add("ScopeTable", typeof(string)).DefaultValue = string.Empty;
            // WITH ROWID
            m_dtCons.Columns.Add("WithRowId", typeof(bool)).DefaultValue = true;
            m_dtCons.Columns.Add("FkeyTableOwner", typeof(string)).DefaultValue = string.Empty;
            m_dtCons.Columns.Add("FkeyTable", typeof(string)).DefaultValue = string.Empty;
            m_dtCons.Columns.Add("FkeyIsSelfRef", typeof(bool)).DefaultValue = false;
            m_dtCons.Columns.Add("FkeyConstraintName", typeof(string)).DefaultValue = string.Empty;
            m_dtCons.Columns.Add("FkeyConstraintId", typeof(Int32)).DefaultValue = -1;   //the id in the "Constraints" table
            m_dtCons.Columns.Add("UsingIndexId", typeof(Int32)).DefaultValue = -1;       //the id in the "Indexes" table
            m_dtCons.Columns.Add("Create", typeof(bool)).DefaultValue = true;

            m_dtCons.Columns.Add("NewName", typeof(string)).DefaultValue = string.Empty;

            //initialize the ConstraintColumns datatable
            m_dtConCols = m_ds.Tables.Add("ConstraintColumns");
            // Each ConstraintColumns row links a constraint (ConstraintId) to a column (ColumnId)
            // at a position (Order); FkeyColumn and FkeyConstraintColumnId describe the referenced
            // side for foreign keys, and -1 marks an unset link or position.
            m_dtConCols.Columns.Add("Id", typeof(Int32)).AutoIncrement = true;
            m_dtConCols.Columns.Add("ConstraintId", typeof(Int32)).DefaultValue = -1;
            m_dtConCols.Columns.Add("Order", typeof(Int32)).DefaultValue = -1;
            m_dtConCols.Columns.Add("ColumnId", typeof(Int32)).DefaultValue = -1;
            // VALUE: For Object ID (Row Reference-type constraints)
            m_dtConCols.Columns.Add("Expression", typeof(string)).DefaultValue = string.Empty;
            m_dtConCols.Columns.Add("FkeyColumn", typeof(string)).DefaultValue = string.Empty;
            m_dtConCols.Columns.Add("FkeyConstraintColumnId", typeof(Int32)).DefaultValue = -1;  //the id in the "ConstraintColumns" table
            m_dtConCols.Columns.Add("Create", typeof(bool)).DefaultValue = true;

            //initialize the Indexes datatable
            m_dtIdxs = m_ds.Tables.Add("Indexes");
            m_dtIdxs.Columns.Add("Id", typeof(Int32)).AutoIncrement = true;
            m_dtIdxs.Columns.Add(OracleUILTabDesDocData.NAMECOLUMNFORALL, typeof(string)).DefaultValue = string.Empty;
            // The owner default is read once from the connection's owner schema, not from the
            // table's own schema.
            m_dtIdxs.Columns.Add("Owner", typeof(string)).DefaultValue = this.ConnCtx.OwnerSchemaName;
            m_dtIdxs.Columns.Add("Bitmap", typeof(bool)).DefaultValue = false;
            m_dtIdxs.Columns.Add("Unique", typeof(bool)).DefaultValue = false;
            m_dtIdxs.Columns.Add("Reverse", typeof(bool)).DefaultValue = false;
            m_dtIdxs.Columns.Add("Create", typeof(bool)).DefaultValue = true;

            //initialize the IndexColumns datatable
            m_dtIdxCols = m_ds.Tables.Add("IndexColumns");
            // IndexColumns mirrors ConstraintColumns for indexes: it links IndexId and ColumnId
            // with an Order, an optional Expression and an ascending flag that defaults to true.
            m_dtIdxCols.Columns.Add("Id", typeof(Int32)).AutoIncrement = true;
            m_dtIdxCols.Columns.Add("IndexId", typeof(Int32)).DefaultValue = -1;
            m_dtIdxCols.Columns.Add("Order", typeof(Int32)).DefaultValue = -1;
            m_dtIdxCols.Columns.Add("ColumnId", typeof(Int32)).DefaultValue = -1;
            m_dtIdxCols.Columns.Add("Expression", typeof(string)).DefaultValue = string.Empty;
            m_dtIdxCols.Columns.Add("Asc", typeof(bool)).DefaultValue = true;
            m_dtIdxCols.Columns.Add("Create", typeof(bool)).DefaultValue = true;

            // Name and schema come from the arguments, and both Schema and XmlSchemaOwner start as
            // the table owner.
            m_drGen = m_dtGen.NewRow();
            m_drGen[OracleUILTabDesDocData.NAMECOLUMNFORALL] = tabName;
            m_drGen[OracleUILTabDesDocData.TABLESCHEMACOLUMN] = tabOwnerName;
            m_drGen["Type"] = tabType;
            m_drGen["Create"] = create;
            m_drGen[OracleUILTabDesDocData.StrXmlSchemaOwner] = tabOwnerName;

            //set initial ObjectTypeOwner and ObjectType
            if (tabType == OracleUILTableType.Object)
            {
                // A throwaway combo box is filled with the object types available on the
                // connection so that the first entry's owner and name can seed a new object table.
                // Each item value is an object[] of owner then name, and with no types found both
                // cells stay empty.
                OracleUIVConComboBox dummy = new OracleUIVConComboBox(new System.Windows.Forms.ComboBox(), new string[] { "ViewTypeOwner", "ViewTypeName" });
                dummy.Options = OracleUIVConOptions.None | OracleUIVConOptions.DontBeginEdit | OracleUIVConOptions.DontBeginEdit | OracleUIVConOptions.None;
                OracleUILHelper.PopulateObjectTypesInCombo(dummy, this.ConnCtx);
                if (dummy.ItemValues != null && dummy.ItemValues.Count > 0)
                {
                    object[] o = (object[])dummy.ItemValues[0];
                    m_drGen["ObjectTypeOwner"] = o[0];
                    m_drGen["ObjectType"] = o[1];
                }
                else
                    m_drGen["ObjectTypeOwner"] = m_drGen["ObjectType"] = string.Empty;

            }
            else
                m_drGen["ObjectTypeOwner"] = m_drGen["ObjectType"] = string.Empty;

            m_dtGen.Rows.Add(m_drGen);

            // Marks the freshly built model unchanged, so later RowState and GetChanges checks
            // reflect only edits made after construction.
            m_ds.AcceptChanges();

            // Must follow adding the General row, since both calls read its Name and Schema cells.
            UpdateId();
            UpdateCaption();
        }

        /// <summary>
        /// Guarded by IsDisposed, so a second call does nothing. The DataSet is released only when
        /// disposing is true, but all table and row references are cleared in both cases before the
        /// base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsDisposed)
                return;

            if (disposing && m_ds != null)
            {
                OracleUILHelper.DisposeDataSet((DataSet)m_ds);
            }

            m_ds = null;
            m_drGen = null;
            m_dtCols = null;
            m_dtConCols = null;
            m_dtCons = null;
            m_dtGen = null;
            m_dtIdxCols = null;
            m_dtIdxs = null;

            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Exposes the live model; callers edit its tables directly, and it is null after Dispose.
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                return m_ds;
            }
        }

        /// <summary>
        /// Builds the document ID from the General row's Name and Schema with the same GetDocId
        /// pieces that Launch uses for its lookup, so an open designer is found again only while
        /// these agree. It also records the name and owner that went into the ID.
        /// </summary>
        private void UpdateId()
        {
            this.Id = OracleUILDocDataBase.GetDocId((string)m_drGen[OracleUILTabDesDocData.NAMECOLUMNFORALL],
                (string)m_drGen[OracleUILTabDesDocData.TABLESCHEMACOLUMN],
                OracleUILTabDesDocData.TypeIDForDoc, this.ConnCtx.UILConn.Id);
            m_objectNameUsedInIDCaption = (string)m_drGen[OracleUILTabDesDocData.NAMECOLUMNFORALL];
            m_ownerSchemaNameUsedInIDCaption = (string)m_drGen[OracleUILTabDesDocData.TABLESCHEMACOLUMN];
        }

        public void UpdateCaption()
        {
            this.Caption = string.Format("ORACLE://{0}/{1}/{2}/{3}",
                this.ConnCtx.UILConn.Name,
                OracleSVCRes.GetString(OracleRESStr.NodeTypeTab),
                (string)m_drGen[OracleUILTabDesDocData.TABLESCHEMACOLUMN],
                (string)m_drGen[OracleUILTabDesDocData.NAMECOLUMNFORALL]);
        }

        private void UpdateNodePath()
        {
        }

        /// <summary>
        /// Generates a unique name given the datatable, column name and a prefix
        /// </summary>
        /// <param name="dt">datatable for doc design</param>
        /// <param name="dcName">name of column to check for generating unique value</param>
        /// <param name="prefix">Prefrix of name to create.  E.g. "COLUMN"</param>
        /// <returns>string</returns>
        private string GetUniqueName(System.Data.DataTable dt, string dcName, string prefix)
        {
            // Scans only current rows, so names of deleted rows can be reused, and returns the
            // prefix followed by one more than the highest numeric suffix seen; gaps are not
            // filled. Example: COLUMN1, COLUMN4 and COLUMNX give COLUMN5, with COLUMNX logged as a
            // warning, and an empty table gives COLUMN1.
            int nSuffix = 1;

            foreach (System.Data.DataRow o in dt.Select(null, null, System.Data.DataViewRowState.CurrentRows))
            {
                // DBNull names are skipped; the Current version is read, which the CurrentRows
                // filter ensures exists.
                object oDcName = o[dcName, System.Data.DataRowVersion.Current];
                if (oDcName != null && oDcName != System.DBNull.Value)
                {
                    string sDcName = (string)oDcName;
                    if (sDcName.StartsWith(prefix))
                    {
                        string sSuffix = sDcName.Substring(prefix.Length);
                        try
                        {
                            // Non-numeric, empty or out-of-range suffixes make int.Parse throw;
                            // such a row is logged and ignored.
                            int n = int.Parse(sSuffix);
                            if (n >= nSuffix)   
                                nSuffix = n + 1;
                        }
                        catch (Exception ex)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.WARNING, "OracleUILTabDesDocData.GetUniqueName", "Exception when trying to generate an unique table name", 0, ex);
                        }
                    }
                }
            }

            return prefix + nSuffix;
        }

        /// <summary>
        /// Prepares a row being added to the Columns table: a unique COLUMNn name, then Order and
        /// Id both taken from m_nextOrder, which only grows. The name comes from scanning existing
        /// names while the Id comes from the counter, so they can differ: after COLUMN1 to COLUMN3
        /// are added and COLUMN3 deleted, the next row is named COLUMN3 with Id 4.
        /// </summary>
        public void InitNewColumnsRow(DataRow dr)
        {
            DataTable dt = m_ds.Tables["Columns"];

            //generate a unique name for new column
            dr[OracleUILTabDesDocData.NAMECOLUMNFORALL] = GetUniqueName(dt, OracleUILTabDesDocData.NAMECOLUMNFORALL, "COLUMN");
            dr["Order"] = m_nextOrder;
            //we use unique Id field to uniquely identify a grid line
            dr["Id"] = m_nextOrder;
            m_nextOrder++;
            //indicate that the column needs to be created
            dr["Create"] = true;
        }

        /// <summary>
        /// Gives a new constraint row the name CONSTRAINTn. While the counter is -1 it is first
        /// seeded from the database; otherwise it is only incremented, so the names handed out are
        /// not checked against the database again.
        /// </summary>
        public void InitNewConstraintsRow(DataRow dr)
        {
            if (g_nextNewConstraintSuffix == -1)
            {
                // Set to 1 before the query, so even if the query fails the counter leaves the -1
                // state and numbering starts at CONSTRAINT1 without a retry.
                g_nextNewConstraintSuffix = 1;

                DbDataAdapter da = null;
                DataTable dumpTable = new DataTable();
                try
                {
                    ConnCtx.UILConn.Open();

                    // Reads every constraint name visible in ALL_CONSTRAINTS that starts with
                    // CONSTRAINT, so suffixes used by other owners are counted too.
                    da = ConnCtx.UILConn.OmoConn.DbProvider.CreateDbProviderDataAdapter(
                        "SELECT CONSTRAINT_NAME FROM ALL_CONSTRAINTS WHERE CONSTRAINT_NAME LIKE 'CONSTRAINT%'",
                        ConnCtx.UILConn.MeltalinConn);

                    da.Fill(dumpTable);
                    foreach (DataRow drDumpTable in dumpTable.Rows)
                    {
                        object oConName = drDumpTable[0];
                        if (oConName is string)
                        {
                            string sConName = (string)oConName;
                            // Names matching the LIKE pattern are at least as long as the prefix,
                            // so Substring returns the suffix; non-numeric suffixes are skipped.
                            // Example: CONSTRAINT3, CONSTRAINT12 and CONSTRAINT_FK seed the
                            // counter to 13.
                            string sSuffix = sConName.Substring("CONSTRAINT".Length);
                            int nSuffix;
                            try
                            {
                                nSuffix = int.Parse(sSuffix);
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            if (nSuffix >= g_nextNewConstraintSuffix)
                                g_nextNewConstraintSuffix = nSuffix + 1;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors are only written to the debug output; the counter keeps whatever
                    // value it had reached.
                    OracleSVCDbg.WriteLine(e);
                }
                finally
                {
                    if (da != null)
                        da.Dispose();
                    if (dumpTable != null)
                        dumpTable.Dispose();
                }
            }

            // The post-increment hands out the current number and advances the counter: a counter
            // of 13 names this row CONSTRAINT13 and leaves 14.
            dr[OracleUILTabDesDocData.NAMECOLUMNFORALL] = "CONSTRAINT" + (g_nextNewConstraintSuffix++);
            dr["Create"] = true;
        }
    }
}
