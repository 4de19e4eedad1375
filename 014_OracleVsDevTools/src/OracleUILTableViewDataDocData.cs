/*
 * Loads the rows of one Oracle table or view into an in-memory DataSet for a Visual Studio data
 * window, and writes single-row edits back to the database. Launch finds or creates the document
 * and its view, then calls Refresh. OnRefresh rebuilds three DataSet tables: TableMetadata,
 * ColumnMetadata and Data. It fills Data from a query that AppendSelectSql writes and ReadSelRow
 * reads, in the same column order. CommitRow turns one inserted, changed or deleted Data row into
 * a PL/SQL block that locks the object, applies the change by ROWID and commits. The m_fetchRowid
 * flag, set during each refresh, tells all of these whether ROWID is part of the query and the
 * DML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Microsoft.VisualStudio;
using System.Data.OleDb;
using System.Data;
using Oracle.Management.Omo;
using Oracle.DataAccess.Client;
using Oracle.VsDevTools;
using Microsoft.VisualStudio.Shell;
using System.Runtime.CompilerServices;


namespace Oracle.VsDevTools
{
  /// <summary>
  /// Document data for one table or view on one connection. All cell values are held as strings,
  /// each with its own null and default flags.
  /// </summary>
  public class OracleUILTableViewDataDocData : OracleUILDocDataBase
  {
    /// <summary>
    /// Rebuilt on each refresh. It is null before the first load, after a failed load and after
    /// Dispose. AppendSelectSql, ReadSelRow, CommitRow and UpdateRowNumber all return early or
    /// report an error when it is null.
    /// </summary>
    private DataSet m_ds;
    internal string m_objectName;
    public readonly string ObjectOwnerSchemaName;
    public readonly bool ObjectIsTable;
    /// <summary>
    /// The operation CommitRow performs. Delete and Update locate the row by its ROWID. Insert runs
    /// through EXECUTE IMMEDIATE so its values can be bound through USING.
    /// </summary>
    public enum CommitRowOp { Insert, Update, Delete };
    /// <summary>
    /// CommitRow increments this just before executing its block and decrements it in a finally
    /// block, so the counter stays balanced even when the statement throws.
    /// </summary>
    int m_noNotify;//increment before make schema changes and decrement after to prevent notification of doc changed to everyone.

    // This corresponds to the largest allowable size of CLOB, BLOB etc. in a select, insert or update text statement
    // 4,000 is the allowable maximum for Oracle 9.2 for CLOB, NCLOB or BLOB.  It is also the limit for
    // MDAC dataadapter.fill and csharp meltalin.net reader.fill
    private const int MaxFetchSize = 4000;
    private const int InitialWaitTimeMs = 15000;
    /// <summary>
    /// OnRefresh sets this to true at the start of every data query. It clears it when the ROWID
    /// query fails with one of the handled error numbers. While it is false, AppendSelectSql omits
    /// ROWID, ReadSelRow stores an empty Rowid, and CommitRow inserts without a RETURNING clause or
    /// a reread cursor.
    /// </summary>
    bool m_fetchRowid;

    /// <summary>
    /// Launches without an event connector; the overload below does the work.
    /// </summary>
    public static void Launch(string objName, string objOwnSchName, bool objIsTab, OracleUILConnCtx connCtx)
    {
      Launch(objName, objOwnSchName, objIsTab, connCtx, null);
    }

    /// <summary>
    /// Opens the data window for the object. An already open document with the same id is reused;
    /// otherwise the object is looked up on the connection first. A missing object only produces a
    /// warning box and creates nothing.
    /// </summary>
    public static void Launch(string objName,string objOwnSchName,bool objIsTab, OracleUILConnCtx connCtx, object eh)
    {
      // The id is built the same way as in the constructor, so a document created earlier is found
      // again here.
      string docId = GetDocId(objName, objOwnSchName, objIsTab ? TableTypeIDForDoc : ViewTypeIDForDoc, connCtx.UILConn.Id);
      OracleUILTableViewDataDocData doc = (OracleUILTableViewDataDocData)OracleUILGlobal.GetDoc(docId);
      if (null == doc)
      {
        TableViewBase tabView = null;
        if (objIsTab)
          tabView = connCtx.GetTable(objName, objOwnSchName);
        else
          tabView = connCtx.GetView(objName, objOwnSchName);
        // The object no longer exists on the connection, so the user is warned and the method
        // returns before any document or view is created.
        if (null == tabView)
        {//object not exist
          string displayName = objName + "." + objOwnSchName;
          string displayType = (objIsTab) ? OracleSVCRes.GetString(OracleRESStr.DataWindowTableDisplayName) + "@" + connCtx.UILConn.Name :
            OracleSVCRes.GetString(OracleRESStr.DataWindowViewDisplayName) + "@" + connCtx.UILConn.Name;
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleExplorer),
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists), displayName, displayType),
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          return;
        }
        doc = new OracleUILTableViewDataDocData(connCtx, objName, objOwnSchName, objIsTab);
        // When a connector is given, it is attached to the new document with 28 for a table and 30
        // for a view.
        if (eh != null)
        {
          if (objIsTab)
            (eh as DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(doc, 28);
          else
            (eh as DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(doc, 30);
        }
      }

      // IsLaunching reports true for the whole launch. The finally block clears it even if Refresh
      // or view creation throws.
      doc.m_isLaunching = true;
      try
      {
        OracleUIVTableViewDataDocView view = null;
        // Only the first existing view of this type is reused; otherwise a view is created for the
        // document.
        IList docviews = doc.GetDocViews(typeof(OracleUIVTableViewDataDocView));
        if (docviews.Count > 0)
        {
          view = (OracleUIVTableViewDataDocView)docviews[0];
        }
        else
        {
          view = new OracleUIVTableViewDataDocView(doc);//this must be run on main thread.
        }

        // Refresh loads the data. On a fatal error the view is closed without being shown, so no
        // empty window appears.
        OracleUILDocDataRefreshEventArgs eventArgs = doc.Refresh(true);
        if (eventArgs.WasFatalError)
        {
          view.VSGDocView.Close(false, false);
          return;
        } 
        view.VSGDocView.SetVisible(true, true);
      }
      finally
      {
        doc.m_isLaunching = false;
      }
    }

    /// <summary>
    /// Sets the identity fields that Launch and GetDocId depend on. No data is loaded here; that
    /// waits for the first refresh.
    /// </summary>
    public OracleUILTableViewDataDocData(OracleUILConnCtx connCtx, string objectName,
      string objectOwnerSchemaName, bool objectIsTable) : base()
    {
      bool allOk = false;
      try
      {
        //base is constructed first
        m_connCtx = connCtx;
        m_objectName = objectName;
        ObjectOwnerSchemaName = objectOwnerSchemaName;
        ObjectIsTable = objectIsTable;
        Id = GetDocId(m_objectName, ObjectOwnerSchemaName, ObjectIsTable ? TableTypeIDForDoc : ViewTypeIDForDoc, ConnCtx.UILConn.Id);//set
        m_objectNameUsedInIDCaption = m_objectName;
        m_ownerSchemaNameUsedInIDCaption = ObjectOwnerSchemaName;
        Caption = string.Format("ORACLE://{0}/{1}/{2}", ConnCtx.UILConn.Name, ObjectOwnerSchemaName, m_objectName);//use docid
        HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Data_Window" };        
        allOk = true;
      }
      finally
      {
        // The assertion fires only when an assignment above threw before allOk was set.
        OracleSVCDbg.Assert(allOk);
      }
    }

    #region Dispose
    /// <summary>
    /// Returns at once if already disposed. The DataSet itself is disposed only on the disposing
    /// path, but the fields are cleared on both paths before the base class runs.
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
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Synchronized makes the getter lock on this instance while it reads the field.
    /// </summary>
    public DataSet DataSet
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      get
      {
        return m_ds;
      }
    }
    #endregion

    #region Doc data implementation
    /// <summary>
    /// The type part of the document id keeps the table document and the view document for the same
    /// name apart.
    /// </summary>
    public const string TableTypeIDForDoc = "Table Data";
    public const string ViewTypeIDForDoc = "View Data";

    private bool m_isLaunching;
    public bool IsLaunching
    {
      get
      {
        return m_isLaunching;
      }
    }

    /// <summary>
    /// Header of the optional row-number pseudo-column. It always takes Order 0, so when it is
    /// shown the real columns start at Order 1.
    /// </summary>
    const string m_strHeaderRowNum = "ROW NO.";
    internal const int m_nRowNumberColNum = 0;
    private bool m_bShowRowNum = false;

    /// <summary>
    /// Reflects the Tools/Options setting read during the last refresh.
    /// </summary>
    public bool ShowRowNumber
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      get
      {
        return m_bShowRowNum;
      }
    }

    /// <summary>
    /// Rebuilds the whole DataSet. The steps are: open the connection, drop the old data, refresh
    /// the schema object, build column metadata, apply the dictionary's updatability rules for
    /// views, create the Data columns, run the query and read the rows. Each failure reports
    /// through OnRefreshError and returns. dataLoaded is set only at the very end.
    /// </summary>
    protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
    {
      bool dataLoaded = false;
      // Stays true except after a connection failure. The finally block then leaves m_ds alone
      // instead of disposing a partially built DataSet.
      bool dsToBeDisposed = true;
      bool hasDmlTrigger = false;
      bool hasLongCol = false;
      bool hasLobCol = false;
      try
      {
        try
        {
          ConnCtx.UILConn.Open();//Ignore ret val, we check at all places where ConnCtx is used.
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine("Exception.");
          OracleSVCDbg.WriteStackTrace();
          OracleSVCDbg.WriteLine(ex);

          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILTableViewDataDocData.OnRefresh",
            String.Format("Exception when refreshing data window {0}. A connection error occurred", this.Caption), 0, ex);

          // The connection error is reported before the old DataSet is touched, so any data
          // already loaded stays in m_ds.
          OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 2,
            OracleSVCRes.GetString(OracleRESStr.MsgConnectionError), null, false, ex, true));
          //ConnCtx.UILConn.Open: This call throws an exception when there is an error  
          dsToBeDisposed = false;
          return;
        }

        if (m_ds != null)
        {
          // The weak reference and the forced collection let the assertion check that nothing else
          // still holds the old DataSet.
          WeakReference wr = new WeakReference(m_ds);

          OracleUILHelper.DisposeDataSet(m_ds);
          m_ds = null;
          GC.Collect();
          OracleSVCDbg.Assert(!wr.IsAlive, "m_ds is still alive after disposal!");
        }

        TableViewBase tabView = null;
        int colCount = 0;

        try
        {
          // An error recorded in eventArgs.LastError stops the refresh. m_ds is already null at
          // this point, so the window has no data.
          RefreshDBObject(eventArgs);
          if (eventArgs.LastError != null)
            return;

          if (ObjectIsTable)
            tabView = m_connCtx.GetTable(m_objectName, ObjectOwnerSchemaName, true);
          else
            tabView = m_connCtx.GetView(m_objectName, ObjectOwnerSchemaName, true);
          // If the lookup returned null, this line throws. The catch below then reports it as
          // error 3.
          colCount = tabView.Columns.Count;

          // Tables are never treated as having an INSTEAD OF trigger. For views, the first trigger
          // of type Instead sets the flag, and the loop stops there.
          if (ObjectIsTable)
          {
            hasDmlTrigger = false;
          }
          else
          {
            if (tabView!=null)           
            {
              foreach (DMLTrigger trigger in tabView.Triggers)
              {
                if (trigger.Type == TriggerType.Instead)
                {
                  hasDmlTrigger = true;
                  break;
                }                  
              }                 
            }            
          }
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine("Exception.");
          OracleSVCDbg.WriteStackTrace();
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILTableViewDataDocData.OnRefresh",
            String.Format("Exception when refreshing data window: {0}. An error occurred while refreshing the data window", this.Caption), 0, ex);
          OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 3, ex.Message, null, false));
          return;
        }
        // Keying by Ordinal puts the columns in database order whatever order the collection
        // returns them in. Two columns with the same ordinal would leave only the last one.
        SortedList columnsByOrdinal = new SortedList(colCount);

        foreach (Column col in tabView.Columns)
        {
          columnsByOrdinal[col.Ordinal] = col;
        }
        m_ds = new DataSet();
        // String comparisons in this DataSet's Select and filter expressions are case-sensitive.
        m_ds.CaseSensitive = true;

        ////////////////////////////////////////////////////////
        //Table metadata
        DataTable mdtTableBase = m_ds.Tables.Add();
        mdtTableBase.TableName = "TableMetadata";
        DataColumn mdclName;
        mdclName = mdtTableBase.Columns.Add();
        mdclName.ColumnName = "IsView";
        mdclName.DataType = typeof(bool);
        mdclName.DefaultValue = false;
        mdtTableBase.Rows.Add(mdtTableBase.NewRow());//create the one and only row

        ////////////////////////////////////////////////////////
        //SelColumn metadata
        DataTable mdtSelColumn = m_ds.Tables.Add();
        mdtSelColumn.TableName = "ColumnMetadata";
        DataColumn mdclSelColName;
        mdclSelColName = mdtSelColumn.Columns.Add();
        mdclSelColName.ColumnName = "Order";
        mdclSelColName.DataType = typeof(int);
        mdclSelColName = mdtSelColumn.Columns.Add();
        mdclSelColName.ColumnName = "Name";
        mdclSelColName.DataType = typeof(string);
        mdclSelColName = mdtSelColumn.Columns.Add();
        mdclSelColName.ColumnName = "DatabaseType";
        mdclSelColName.DataType = typeof(DataBaseType);
        mdclSelColName = mdtSelColumn.Columns.Add();
        mdclSelColName.ColumnName = "Selectable";
        mdclSelColName.DataType = typeof(bool);
        mdclSelColName = mdtSelColumn.Columns.Add();
        mdclSelColName.ColumnName = "Insertable";
        mdclSelColName.DataType = typeof(bool);
        mdclSelColName = mdtSelColumn.Columns.Add();
        mdclSelColName.ColumnName = "ValueInsertable";
        mdclSelColName.DataType = typeof(bool);
        mdclSelColName = mdtSelColumn.Columns.Add();
        mdclSelColName.ColumnName = "Updatable";
        mdclSelColName.DataType = typeof(bool);
        mdclSelColName = mdtSelColumn.Columns.Add();
        mdclSelColName.ColumnName = "ValueUpdatable";
        mdclSelColName.DataType = typeof(bool);
        mdclSelColName = mdtSelColumn.Columns.Add();
        mdclSelColName.ColumnName = "Deletable";
        mdclSelColName.DataType = typeof(bool);

        DataRow mdrTableBase = mdtTableBase.Rows[0];
        mdrTableBase["IsView"] = tabView is ViewBase ? true : false;

        // These zeros stay in effect if reading the options throws: no row limit and no row-number
        // column. The exception is only logged.
        byte num = 0;
        uint maxRows = 0;
        byte showRowNumber = 0;
        try
        {
          OracleSVCCfg.ReadDataWindowToolsOptionsValues(out num, out maxRows, out showRowNumber);
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILTableViewDataDocData.OnRefresh",
            String.Format("Exception when refreshing data window: {0}", this.Caption), 0, ex);
        }
        
        // Only the value 1 turns the row-number column on.
        m_bShowRowNum = showRowNumber == 1 ? true : false;

        int cn = 0;
        DataRow mdrSelColumn;
        // The pseudo-column is never read from or written to the database, because AppendSelectSql
        // and ReadSelRow skip Order 0 while it is shown. UpdateRowNumber fills it instead.
        if (m_bShowRowNum)
        {
          mdrSelColumn = mdtSelColumn.NewRow();
          mdrSelColumn["Order"] = m_nRowNumberColNum;
          mdrSelColumn["Name"] = m_strHeaderRowNum;
          mdrSelColumn["DatabaseType"] = DataBaseType.Integer;
          mdrSelColumn["Selectable"] = true;
          mdrSelColumn["ValueInsertable"] = false;
          mdrSelColumn["ValueUpdatable"] = false;
          mdrSelColumn["Insertable"] = false;
          mdrSelColumn["Updatable"] = false;
          mdrSelColumn["Deletable"] = false;

          mdtSelColumn.Rows.Add(mdrSelColumn);

          cn = 1;
        }


        // updatableColumnNames collects the names of Object and Ref columns. The dictionary pass
        // below skips these names, so their flags stay false.
        int cnt = 0;
        string[] updatableColumnNames = new string[columnsByOrdinal.Count];
        foreach (Column col in columnsByOrdinal.Values)
        {
          DataBaseType colDbType = col.DataType.OracleType;//also may throw exception
          mdrSelColumn = mdtSelColumn.NewRow();
          // cn hands out consecutive orders. With row numbers on, columns with ordinals 1, 2 and 3
          // get Orders 1, 2 and 3; with them off, they get 0, 1 and 2.
          mdrSelColumn["Order"] = cn++;
          mdrSelColumn["Name"] = col.Name;
          mdrSelColumn["DatabaseType"] = colDbType;
          // A UserDefined column is not selectable. AppendSelectSql then fetches only whether its
          // value is null.
          if (colDbType == DataBaseType.UserDefined)
            mdrSelColumn["Selectable"] = false;
          else
            mdrSelColumn["Selectable"] = true;
          switch (colDbType)
          {
            // Object and Ref columns are fully read-only. The row is added here, and continue
            // skips the shared add and the LONG/LOB tracking below.
            case DataBaseType.Object:
            case DataBaseType.Ref:
              mdrSelColumn["ValueInsertable"] = false;
              mdrSelColumn["ValueUpdatable"] = false;
              mdrSelColumn["Insertable"] = false;
              mdrSelColumn["Updatable"] = false;
              mdrSelColumn["Deletable"] = false;
              mdtSelColumn.Rows.Add(mdrSelColumn);
              updatableColumnNames[cnt++] = col.Name;
              continue;
            // LONG, LOB, BFILE and UserDefined columns are shown but never written by CommitRow.
            case DataBaseType.Long:
            case DataBaseType.LongRaw:
            case DataBaseType.Clob:
            case DataBaseType.NClob:
            case DataBaseType.Blob:
            case DataBaseType.BFile:
            case DataBaseType.UserDefined:
              mdrSelColumn["ValueInsertable"] = false;
              mdrSelColumn["ValueUpdatable"] = false;
              mdrSelColumn["Insertable"] = false;
              mdrSelColumn["Updatable"] = false;
              mdrSelColumn["Deletable"] = false;
              break;
            default:
              // A view with an INSTEAD OF trigger is treated as entirely read-only in this window,
              // so its dictionary check below is skipped too.
              if (hasDmlTrigger)
              {
                mdrSelColumn["ValueInsertable"] = false;
                mdrSelColumn["ValueUpdatable"] = false;
                mdrSelColumn["Insertable"] = false;
                mdrSelColumn["Updatable"] = false;
                mdrSelColumn["Deletable"] = false;
              }
              else
              {
                mdrSelColumn["ValueInsertable"] = true;
                mdrSelColumn["ValueUpdatable"] = true;
                mdrSelColumn["Insertable"] = true;
                mdrSelColumn["Updatable"] = true;
                mdrSelColumn["Deletable"] = true;
              }
              break;
          }
          mdtSelColumn.Rows.Add(mdrSelColumn);
          // These two flags later set InitialLONGFetchSize and InitialLOBFetchSize on the data
          // query. BFile is not counted as a LOB here.
          if ((colDbType == DataBaseType.Long) || (colDbType == DataBaseType.LongRaw))
          {
            hasLongCol = true;
          }
          else if ((colDbType == DataBaseType.Clob) || (colDbType == DataBaseType.NClob) || (colDbType == DataBaseType.Blob))
          {
            hasLobCol = true;
          }
        }
        // From here colCount is the number of metadata rows, including the row-number column, and
        // serves only as a capacity.
        colCount = cn;
        // A null filter returns every row, sorted by Order. This one array drives the Data
        // columns, the select list and the read order, which keeps all three aligned.
        DataRow[] mndrSelCols = mdtSelColumn.Select(null, "Order");//order by
        SortedList ndrSelColumnsByName = new SortedList(colCount);
        foreach (DataRow r in mndrSelCols)
        {
          ndrSelColumnsByName[r["Name"]] = r;
        }

        // For views without an INSTEAD OF trigger, ALL_UPDATABLE_COLUMNS overrides the Updatable,
        // Insertable and Deletable flags column by column. ValueInsertable and ValueUpdatable keep
        // their type-based values, and tables keep the type-based flags throughout.
        if (!ObjectIsTable && !hasDmlTrigger)//once we detect non-updatable view with dml row event trigger, no need to detect non-updatable columns
        {
          OracleCommand cmd = null;
          OracleDataReader meltalinReader = null;
          try
          {//We use database dictionary than try and error here, because data might be sensitive, and we are abstract from the view SQL here.

            cmd = new OracleCommand();
            cmd.Connection = ConnCtx.UILConn.MeltalinConn;

            // Owner and name are bind variables. UPPER lets the flags below be compared against
            // "YES" alone.
            cmd.CommandText = @"SELECT COLUMN_NAME, UPPER(UPDATABLE) AS UPDATABLE, UPPER(INSERTABLE) AS INSERTABLE, UPPER(DELETABLE) AS DELETABLE " +
              "FROM ALL_UPDATABLE_COLUMNS WHERE OWNER=:TableOwner AND TABLE_NAME=:TableName";
            OracleParameter tableOwnerParam = new OracleParameter();
            tableOwnerParam.ParameterName = "TableOwner";
            tableOwnerParam.Value = this.ObjectOwnerSchemaName;
            tableOwnerParam.OracleDbType = OracleDbType.Varchar2;
            cmd.Parameters.Add(tableOwnerParam);
            OracleParameter tableNameParam = new OracleParameter();
            tableNameParam.ParameterName = "TableName";
            tableNameParam.Value = this.m_objectName;
            tableNameParam.OracleDbType = OracleDbType.Varchar2;
            cmd.Parameters.Add(tableNameParam);

            OracleSVCDbg.WriteLine(cmd.CommandText);
            try
            {
              meltalinReader = OracleUILHelper.ExecuteReader(cmd);
            }
            catch (Exception ex)
            {
              OracleSVCDbg.WriteLine("Exception.");
              OracleSVCDbg.WriteStackTrace();
              OracleSVCDbg.WriteLine(ex);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                "OracleUILTableViewDataDocData.OnRefresh",
                String.Format("Exception when refreshing data window: {0}. An error occurred while fetching column information to display in the data window", this.Caption), 0, ex);

              OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 1, ex.Message, null, false, ex));
              return;
            }
            // A failure on any Read reports error 1 and returns. The finally block below still
            // closes the reader and disposes the command.
            while (true)
            {
              try
              {
                if (!meltalinReader.Read())
                  break;
              }
              catch (Exception ex)
              {
                OracleSVCDbg.WriteLine("Exception.");
                OracleSVCDbg.WriteStackTrace();
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                  "OracleUILTableViewDataDocData.OnRefresh",
                  String.Format("Exception when refreshing data window: {0}. An error occurred while reading column information to display in the data window", this.Caption), 0, ex);

                OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 1, ex.Message, null, false, ex));
                return;
              }

              int cl = 0;
              string columnName = meltalinReader.GetString(cl++);
              // Any value other than "YES", including "NO", becomes false.
              bool updatable = (meltalinReader.GetString(cl++) == "YES" ? true : false);
              bool insertable = (meltalinReader.GetString(cl++) == "YES" ? true : false);
              bool deletable = (meltalinReader.GetString(cl++) == "YES" ? true : false);
              // A column name not in the index is asserted and skipped. Names in
              // updatableColumnNames are skipped too, so their flags remain false.
              DataRow colMeta = (DataRow)ndrSelColumnsByName[columnName];
              if (null == colMeta)
              {
                OracleSVCDbg.Assert(false, "Column does not exist in index: {0}", columnName);
                continue;
              }
              else
              {
                if (Array.IndexOf(updatableColumnNames, columnName) >= 0)
                  continue;
              }
              colMeta["Updatable"] = updatable;
              colMeta["Insertable"] = insertable;
              colMeta["Deletable"] = deletable;
            }
          }
          finally
          {
            if (null != meltalinReader)
            {
              meltalinReader.Close();
              meltalinReader.Dispose();
              meltalinReader = null;
            }
            if (null != cmd)
            {
              cmd.Connection = null;
              cmd.Dispose();
              cmd = null;
            }
          }
        }

        ////////////////////////////////////////////////////////
        //Data
        DataTable dtData = m_ds.Tables.Add();
        dtData.TableName = "Data";
        DataColumn clData = dtData.Columns.Add();
        clData.ColumnName = "Rowid";
        clData.DataType = typeof(string);
        DataColumn clNew = dtData.Columns.Add();
        clNew.ColumnName = "New";
        clNew.DataType = typeof(Boolean);
        clNew.DefaultValue = false;//default
        foreach (DataRow rmdSelCol in mndrSelCols)
        {        
          int colOrder = (int)rmdSelCol["Order"];
 

          clData = dtData.Columns.Add();
          clData.ColumnName = "Value_" + colOrder;
          clData.DataType = typeof(string);
          clData.DefaultValue = string.Empty;
          clData = dtData.Columns.Add();
          clData.DataType = typeof(bool);
          clData.ColumnName = "Null_" + colOrder;
          clData.DefaultValue = true;
          clData = dtData.Columns.Add();
          clData.DataType = typeof(bool);
          clData.ColumnName = "Default_" + colOrder;
          clData.DefaultValue = false;
        }

        ////////////////////////////////////////////////
        //Now select
        OracleDataReader meltalinDataReader = null;
        try
        {
          StringBuilder sbSql = new StringBuilder();
          // Each refresh tries ROWID again, even if an earlier refresh had to drop it.
          m_fetchRowid = true;
          // Runs at most twice. If the ROWID query fails with error number 1445, 1446 or 904, the
          // flag is cleared and the query is rebuilt without ROWID. Any other OracleException, or
          // a second failure, reports error 1 and returns. Other exception types are not caught
          // here.
          while (true)
          {
            OracleCommand cmd = null;
            try
            {
              sbSql.Length = 0;//reset first for in-loop append
              // mndrSelCols is already filled, so AppendSelectSql only appends text and leaves the
              // array unchanged.
              if (!AppendSelectSql(sbSql, ref mndrSelCols))
              {
                OracleSVCDbg.Assert(false);//something must be wrong
                return;
              }
              cmd = new OracleCommand();
              cmd.Connection = ConnCtx.UILConn.MeltalinConn;
              cmd.CommandText = sbSql.ToString();
              cmd.Parameters.Clear();
              if (hasLobCol)
                cmd.InitialLOBFetchSize = MaxFetchSize;
              if (hasLongCol)
                cmd.InitialLONGFetchSize = MaxFetchSize;
              try
              {
                OracleSVCDbg.WriteLine(cmd.CommandText);
                meltalinDataReader = OracleUILHelper.ExecuteReader(cmd);
                break;
              }
              catch (OracleException ex)
              {
                OracleSVCDbg.WriteLine("Exception.");
                OracleSVCDbg.WriteStackTrace();
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                  "OracleUILTableViewDataDocData.OnRefresh",
                  String.Format("Exception when refreshing data window: {0}. An error occurred while fetching data to display in the data window", this.Caption), 0, ex);

                if (m_fetchRowid)
                {
                  if ((ex.Number == 1445) || (ex.Number == 1446) || (ex.Number == 904))
                  {
                    m_fetchRowid = false;
                    continue;
                  }
                }
                OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 1, ex.Message, null, false, ex));
                return;
              }
            }
            finally
            {
              // The connection is detached and the command disposed on every pass, whether the
              // loop breaks, continues or returns.
              if (null != cmd)
              {
                cmd.Connection = null;
                cmd.Dispose();
                cmd = null;
              }
            }
          }
          //////////////////////////////////////////////////////
          UInt32 rowin = 0;
          while (true)
          {
            try
            {
              if (!meltalinDataReader.Read())
                break;

              // The prompt comes only after Read has already found one more row. With maxRows 100,
              // rows 1 to 100 load, then the 101st Read triggers the question. No keeps 100 rows;
              // Yes sets num to 0 so it is never asked again and loading continues with that row.
              if ((num == 1) && (rowin == maxRows))//0 means entire table
              {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO,
                "OracleUILTableViewDataDocData.OnRefresh",
                string.Format("The settings for Data Window {0} in the Tools/Options page limits the number of rows fetched to {1}. Would you like to fetch all rows (this may take some time)?",
                Caption, maxRows.ToString()), 0, null);

                if (OracleUILGlobal.VSGPkg.ShowMessageBox(Caption,
                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgMoreRowsThanSpecified), OracleSVCRes.GetString(OracleRESStr.MsgDataWindow), maxRows.ToString()),
                  0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.Yes, OracleVSGMsgBoxIcon.Query) == OracleVSGMsgBoxBtn.No)
                {//query only when there's more than this num of rows.
                  break;
                }
                num = 0;
              }

              DataRow drData = null;
              // A null drData makes ReadSelRow create a new row and add it. A false return means
              // the DataSet or a table is missing, and reading stops.
              if (!ReadSelRow(meltalinDataReader, ref drData, ref mndrSelCols))
                break;
            }
            catch (Exception ex)
            {
              // Any exception while reading reports error 1. Because dataLoaded stays false, the
              // outer finally block disposes the half-filled DataSet.
              OracleSVCDbg.WriteLine("Exception.");
              OracleSVCDbg.WriteStackTrace();
              OracleSVCDbg.WriteLine(ex);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                "OracleUILTableViewDataDocData.OnRefresh",
                String.Format("Exception when refreshing data window: {0}. An error occurred while reading data to display in the data window", this.Caption), 0, ex);

              OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 1, ex.Message, null, false, ex));
              return;
            }
            rowin++;
          }
        }
        finally
        {
          if (meltalinDataReader != null)
          {
            meltalinDataReader.Close();
            meltalinDataReader.Dispose();
            meltalinDataReader = null;
          }
        }
        // Accepting marks every loaded row Unchanged. CommitRow's update later compares the
        // current version with the Original version this sets.
        m_ds.AcceptChanges();

        if (m_bShowRowNum)
        {
          // Row numbers are written after loading, then accepted again so the numbering does not
          // show as a pending edit.
          UpdateRowNumber();
          m_ds.AcceptChanges();
        }

        dataLoaded = true;
      }
      finally
      {
        if (!dataLoaded)
        {
          if (dsToBeDisposed)
          {
            if (m_ds != null)
            {
              OracleUILHelper.DisposeDataSet(m_ds);
              m_ds = null;
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds one anonymous PL/SQL block and runs it. The block holds an optional DECLARE of
    /// ROWID_TEMP, then BEGIN, an exclusive NOWAIT lock, the DML, COMMIT, and for inserts with
    /// ROWID a ref cursor that rereads the new row. Returns true with a null error on success or
    /// when there is nothing to write. Returns false with an error otherwise; only OracleException
    /// is caught.
    /// </summary>
    public bool CommitRow(DataRow drData, DataRowVersion drVersion, OracleUILTableViewDataDocData.CommitRowOp operation, out OracleUILTabViewDataDocDataError error)
    {
      OracleCommand cmd = null;
      try
      {
        // Without loaded metadata there are no columns to write, so an unexpected-error result is
        // returned.
        DataTable dtMetadata = (m_ds == null) ? null : m_ds.Tables["ColumnMetadata"];
        if (null == dtMetadata)
        {
          error = new OracleUILTabViewDataDocDataError(this, 1,
            OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError), null, false);

          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
            "OracleUILTableViewDataDocData.CommitRow",
            string.Format("Error when saving changes from data window: {0}. Generic error", this.Caption), 0, null);
          return false;
        }
        try
        {
          ConnCtx.UILConn.Open();//Ignore ret val, we check at all places where ConnCtx is used.
        }
        catch (Exception ex)
        {
          error = new OracleUILTabViewDataDocDataError(this, 2,
            OracleSVCRes.GetString(OracleRESStr.MsgConnectionError), null, false, ex, true);

          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILTableViewDataDocData.CommitRow",
            String.Format("Exception when saving changes from data window: {0}. A connection error occurred.", this.Caption), 0, ex);
          return false;
        }

        cmd = new OracleCommand();
        cmd.Connection = ConnCtx.UILConn.MeltalinConn;

        StringBuilder sbSql = new StringBuilder();
        StringBuilder sbParams = new StringBuilder();
        StringBuilder sbValues = new StringBuilder();
        if ((operation == OracleUILTableViewDataDocData.CommitRowOp.Update) || (operation == OracleUILTableViewDataDocData.CommitRowOp.Insert))
        {
          // ROWID_TEMP receives the inserted row's ROWID. The declaration is added for Update as
          // well as Insert when ROWID is in use.
          if (m_fetchRowid)
          {
            sbSql.Append("DECLARE\n");
            sbSql.Append("ROWID_TEMP ROWID;\n");
          }
        }
        sbSql.Append("BEGIN\n");
        // NOWAIT makes the block fail at once if another session holds a conflicting lock, instead
        // of waiting for it. The lock, the DML and the COMMIT all run in one round trip.
        sbSql.AppendFormat(@"LOCK TABLE ""{0}"".""{1}"" IN EXCLUSIVE MODE NOWAIT;" + "\n", ObjectOwnerSchemaName, m_objectName);
        string strTableName = String.Format("\"{0}\".\"{1}\"", ObjectOwnerSchemaName, m_objectName);
        DataRow[] mrdColMeta;

        if (operation == OracleUILTableViewDataDocData.CommitRowOp.Delete)
        {
          sbSql.AppendFormat("DELETE FROM {0}", strTableName);
          // A boolean column name used as a filter selects the rows where it is true. If no column
          // is Deletable, as for a view with an INSTEAD OF trigger, the delete is refused with
          // error code 0.
          mrdColMeta = dtMetadata.Select("Deletable", "Order");
          if (mrdColMeta.Length < 1)
          {
            error = new OracleUILTabViewDataDocDataError(this, 0, string.Empty, string.Empty, false, null, true);
            return false;
          }
        }
        else if (operation == OracleUILTableViewDataDocData.CommitRowOp.Insert)
        {
          // The INSERT text is built in sbIntoSql and run through EXECUTE IMMEDIATE. sbValues
          // collects the VALUES entries (placeholders, DEFAULT or NULL), and sbParams collects the
          // outer bind variables listed after USING.
          StringBuilder sbIntoSql = new StringBuilder(128);
          sbSql.Append("EXECUTE IMMEDIATE '");
          sbIntoSql.AppendFormat("INSERT INTO {0} (", strTableName);
          sbValues.Length = 0;
          sbParams.Length = 0;
          int nParam = 0;
          bool isFirst = false;
          DataRow[] mdrMetaData = dtMetadata.Select("Insertable", "Order");
          int columnCount = 0;//Column count in the query
          bool valColExist = false;//Is there any column in the query?

          foreach (DataRow drMetaData in mdrMetaData)
          {
            //Save the column names into the statement
            columnCount++;
            int order = (int)drMetaData["Order"];
            string name = (string)drMetaData["Name"];
            DataBaseType type = (DataBaseType)drMetaData["DatabaseType"];
            bool valueInsertable = (bool)drMetaData["ValueInsertable"];
            // Values and flags are read from the requested row version, so the caller decides
            // which version is inserted.
            string value = (string)drData["Value_" + order, drVersion];
            bool useDefault = (bool)drData["Default_" + order, drVersion];
            bool useNull = (bool)drData["Null_" + order, drVersion];

            string valstr = "";
            string pmstr = "";

            // Applies only when DBVersion is at most 80, the column is the last insertable one, it
            // asks for its default, and no value has been bound yet. The column's DefaultValue
            // text is then put literally into VALUES. Example: two columns both set to default;
            // the first is left out of the statement (see below) and the second gets its default
            // text.
            if ((m_connCtx.UILConn.OmoConn.DBVersion <= 80) && (columnCount == mdrMetaData.Length) && (useDefault != false) && (!valColExist))
            {
              TableViewBase thisTable = m_connCtx.GetTable(m_objectName, ObjectOwnerSchemaName);
              valstr = thisTable.Columns[String.Format("\"{0}\"", name)].DefaultValue;
              useDefault = false;
            }
            else if (useDefault)
            {
              // The keyword is placed directly in the text; no parameter is bound for it.
              valstr = "DEFAULT";
            }
            else if (useNull)
            {
              valstr = "NULL";
            }
            else
            {
              // A value for a column that cannot take one is asserted, and the column is left out
              // of the statement entirely.
              if (!valueInsertable)//ignore this column
              {
                OracleSVCDbg.Assert(false);
                continue;
              }

              // The parameter name is based on Order, while the placeholder below uses nParam.
              // Binding is by position, so what matters is that parameters are added in the same
              // order as their placeholders.
              OracleParameter meltalinParam = new OracleParameter();
              meltalinParam.ParameterName = string.Format("VALUE_{0}", order);
              meltalinParam.Direction = ParameterDirection.Input;
              // Scalar and LOB types are bound as Varchar2 text of up to 4000 characters, and
              // national character types as NVarchar2; the server converts the text. An unlisted
              // type is asserted and its column dropped.
              switch (type)
              {
                case DataBaseType.Char:
                case DataBaseType.VarChar:
                case DataBaseType.Integer:
                case DataBaseType.Number:
                case DataBaseType.Float:
                case DataBaseType.Long:
                case DataBaseType.Raw:
                case DataBaseType.LongRaw:
                case DataBaseType.Date:
                case DataBaseType.TimeStamp:
                case DataBaseType.TimeStampWithTZ:
                case DataBaseType.TimeStampLTZ:
                case DataBaseType.IntervalYearToMonth:
                case DataBaseType.IntervalDayToSecond:
                case DataBaseType.BinaryFloat:
                case DataBaseType.BinaryDouble:
                case DataBaseType.Clob:
                case DataBaseType.Blob:
                case DataBaseType.BFile:
                case DataBaseType.RowId:
                case DataBaseType.URowId:
                case DataBaseType.MlsLabel:
                case DataBaseType.Numeric:
                case DataBaseType.Decimal:
                case DataBaseType.Dec:
                case DataBaseType.Int:
                case DataBaseType.SmallInt:
                case DataBaseType.Real:
                case DataBaseType.DoublePrecision:
                case DataBaseType.BinaryInteger:
                case DataBaseType.Xml:
                  meltalinParam.Size = MaxFetchSize;
                  meltalinParam.OracleDbType = OracleDbType.Varchar2;
                  meltalinParam.Value = value;
                  break;
                case DataBaseType.NChar:
                case DataBaseType.NVarChar:
                case DataBaseType.NClob:
                case DataBaseType.NationalChar:
                case DataBaseType.NationalCharacter:
                case DataBaseType.NationalCharVarying:
                case DataBaseType.NationalCharacterVarying:
                case DataBaseType.NCharVarying:
                  meltalinParam.Size = MaxFetchSize;
                  meltalinParam.OracleDbType = OracleDbType.NVarchar2;
                  meltalinParam.Value = value;
                  break;
                default:
                  OracleSVCDbg.Assert(false);//forgot to implement?
                  continue;
              }

              cmd.Parameters.Add(meltalinParam);
              // The placeholder number counts every column already in the list, including DEFAULT
              // and NULL ones. For example, DEFAULT for the first column and a value for the
              // second gives VALUES (DEFAULT, :1).
              valstr = string.Format(":{0}", nParam.ToString());

              if (!useDefault && !useNull)
              {
                pmstr = string.Format(":{0}", meltalinParam.ParameterName);
                // Records that the USING list has at least one entry, so the OUT ROWID_TEMP entry
                // added later needs a leading comma.
                isFirst = true;
              }

              valColExist = true;
            }
              
            // When DBVersion is at most 80, a column set to default is left out of the column list
            // entirely, so the server fills in its default.
            if ((m_connCtx.UILConn.OmoConn.DBVersion > 80) || ( ! useDefault ))
            {
              if (nParam > 0)
              {
                sbIntoSql.Append(", ");
                sbValues.Append(", ");
                // A comma goes into the USING list only when it already has an entry and this
                // column binds a value.
                if ((!useDefault) && (!useNull) && (sbParams.Length > 0))
                {
                  sbParams.Append(", ");
                }
              }

              sbIntoSql.AppendFormat("\"{0}\"", name);
              sbValues.Append(valstr);
              if ((!useDefault) && (!useNull))
              {
                sbParams.Append(pmstr);
              }
              nParam++;
            }
          }


          // With no column to insert, the method returns success without running anything.
          if (nParam == 0)
          {
            error = null;
            return true;
          }

          string tmpstr = "";

          if (isFirst)
          {
            tmpstr = ",";
          }

          if (m_fetchRowid)
          {
            // Example with values bound for two columns: INSERT INTO "HR"."T" ("A", "B") VALUES
            // (:0, :1) RETURNING ROWID INTO :2, run USING :VALUE_1, :VALUE_2 , OUT ROWID_TEMP. The
            // inner text goes through EscapeSpecialStringLiteralCharacters before being placed
            // between the quotes.
            sbIntoSql.AppendFormat(") VALUES ({0}) RETURNING ROWID INTO :{1}", sbValues.ToString(), nParam.ToString());
            sbSql.AppendFormat("{0}' USING {1} {2} OUT ROWID_TEMP;\n", OracleUILHelper.EscapeSpecialStringLiteralCharacters(sbIntoSql.ToString()), sbParams.ToString(), tmpstr);
          }
          else
          {
            // The closing semicolon for this branch is added after the ROWID section below.
            sbIntoSql.AppendFormat(") VALUES ({0})", sbValues.ToString());
            sbSql.AppendFormat("{0}'{1}", OracleUILHelper.EscapeSpecialStringLiteralCharacters(sbIntoSql.ToString()), (sbParams.Length > 0) ? " USING " + sbParams.ToString() : string.Empty);
          }
        }
        else
        {//update
          // Only columns whose value or null flag changed against the Original version go into
          // SET, so untouched columns are never rewritten.
          sbSql.AppendFormat("UPDATE {0} SET ", strTableName);
          mrdColMeta = dtMetadata.Select("Updatable", "Order");
          int nParam = 0;
          foreach (DataRow drMetaData in mrdColMeta)
          {
            int order = (int)drMetaData["Order"];
            string name = (string)drMetaData["Name"];
            bool valueUpdatable = (bool)drMetaData["ValueUpdatable"];
            DataBaseType type = (DataBaseType)drMetaData["DatabaseType"];
            string newValue = (string)drData["Value_" + order, drVersion];
            bool newNull = (bool)drData["Null_" + order, drVersion];
            string oldValue = (string)drData["Value_" + order, DataRowVersion.Original];
            bool oldNull = (bool)drData["Null_" + order, DataRowVersion.Original];

            // A change in the null flag always counts. Text differences count only when the new
            // value is not null. For example, Original "A" to current "B" gives "COL"=:VALUE_0;
            // setting Null gives "COL"=NULL; a row that stays null is left out whatever its text.
            if ((newNull != oldNull) || ((!newNull) && (newValue != oldValue) && ((newValue == null) || (!newValue.Equals(oldValue)))))
            {//if (newValue!=oldValue) will not work for dbnull
              string strSetVal;
              if (newNull)
              {
                strSetVal = string.Format("\"{0}\"=NULL", name);
              }
              else
              {
                if (!valueUpdatable)//ignore this column
                {
                  OracleSVCDbg.Assert(false);
                  continue;
                }

                OracleParameter meltalinParam = new OracleParameter();
                // Here the parameter name and its placeholder both use nParam, so the SET list
                // reads "A"=:VALUE_0, "B"=:VALUE_1 in Order sequence.
                meltalinParam.ParameterName = string.Format("VALUE_{0}", nParam);
                meltalinParam.Direction = ParameterDirection.Input;

                switch (type)
                        {
                            case DataBaseType.Char:
                            case DataBaseType.VarChar:
                            case DataBaseType.Integer:
                            case DataBaseType.Number:
                            case DataBaseType.Float:
                            case DataBaseType.Long:
                            case DataBaseType.Raw:
                            case DataBaseType.LongRaw:
                            case DataBaseType.Date:
                            case DataBaseType.TimeStamp:
                            case DataBaseType.TimeStampWithTZ:
                            case DataBaseType.TimeStampLTZ:
                            case DataBaseType.IntervalYearToMonth:
                            case DataBaseType.IntervalDayToSecond:
                            case DataBaseType.BinaryFloat:
                            case DataBaseType.BinaryDouble:
                            case DataBaseType.Clob:
                            case DataBaseType.Blob:
                            case DataBaseType.BFile:
                            case DataBaseType.RowId:
                            case DataBaseType.URowId:
                            case DataBaseType.MlsLabel:
                            case DataBaseType.Numeric:
                            case DataBaseType.Decimal:
                            case DataBaseType.Dec:
                            case DataBaseType.Int:
                            case DataBaseType.SmallInt:
                            case DataBaseType.Real:
                            case DataBaseType.DoublePrecision:
                            case DataBaseType.BinaryInteger:
                            case DataBaseType.Xml:
                                meltalinParam.Size = MaxFetchSize;
                                meltalinParam.OracleDbType = OracleDbType.Varchar2;
                                meltalinParam.Value = new Oracle.DataAccess.Types.OracleString(newValue);

                                break;
                            case DataBaseType.NChar:
                            case DataBaseType.NVarChar:
                            case DataBaseType.NClob:
                            case DataBaseType.NationalChar:
                            case DataBaseType.NationalCharacter:
                            case DataBaseType.NationalCharVarying:
                            case DataBaseType.NationalCharacterVarying:
                            case DataBaseType.NCharVarying:
                                meltalinParam.Size = MaxFetchSize;
                                meltalinParam.OracleDbType = OracleDbType.NVarchar2;
                                meltalinParam.Value = new Oracle.DataAccess.Types.OracleString(newValue);

                                break;
                            default:
                                OracleSVCDbg.Assert(false);//forgot to implement?
                                continue;
                        }
               

                cmd.Parameters.Add(meltalinParam);
                strSetVal = string.Format("\"{0}\"=:{1}", name, meltalinParam.ParameterName);
              }
              if (nParam > 0)
                sbSql.Append(", ");
              sbSql.Append(strSetVal);
              nParam++;
            }
          }
          // No column changed, so the method reports success and clears IsDirty without a round
          // trip.
          if (nParam==0)//all will and must be unchanged columns.
          {
            error = null;
            IsDirty = false;
            return true;
          }
        }

        if (operation == OracleUILTableViewDataDocData.CommitRowOp.Update || operation == OracleUILTableViewDataDocData.CommitRowOp.Delete)
        {
          // The command never sets BindByName, so MELTALIN.NET binds the outer block's parameters by
          // position. Each parameter is added in the same order its placeholder appears in the
          // text: the SET or USING values first, then ROWID_IN, ROWID_OUT and REFCURSOR. Adding a
          // parameter out of that order binds values to the wrong placeholders.
          OracleParameter meltalinIDParam = new OracleParameter();
          meltalinIDParam.ParameterName = "ROWID_IN";//NOTE: must contain alphabetic chars or oracle reader complains.
          meltalinIDParam.Size = MaxFetchSize;
          meltalinIDParam.OracleDbType = OracleDbType.Varchar2;
          meltalinIDParam.Direction = ParameterDirection.Input;
          // The ROWID comes from the chosen row version, as stored by ReadSelRow or by the reread
          // after an insert.
          string idValue = (string)drData["Rowid", drVersion];//id value

          meltalinIDParam.Value = new Oracle.DataAccess.Types.OracleString(idValue);
          cmd.Parameters.Add(meltalinIDParam);

          sbSql.AppendFormat(" WHERE ROWID=:{0}", meltalinIDParam.ParameterName);
          // The DELETE is terminated here; the UPDATE is terminated after this block.
          if (operation == OracleUILTableViewDataDocData.CommitRowOp.Delete)
          {
            sbSql.Append(";\n");
          }
        }

        OracleParameter volatileParam = null;//ref cur
        if (operation == OracleUILTableViewDataDocData.CommitRowOp.Insert)
        {
          if (m_fetchRowid)
          {
            OracleParameter meltalinROWIDParam = new OracleParameter();
            meltalinROWIDParam.ParameterName = "ROWID_OUT";//NOTE: must contain alphabetic chars or oracle reader complains.
            meltalinROWIDParam.Size = MaxFetchSize;
            meltalinROWIDParam.OracleDbType = OracleDbType.Varchar2;
            meltalinROWIDParam.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(meltalinROWIDParam);
            // Copies the ROWID returned by the insert into the ROWID_OUT output parameter.
            sbSql.AppendFormat(":{0}:=ROWID_TEMP;\n", meltalinROWIDParam.ParameterName);
          }
          else
          {
            sbSql.Append(";\n");
          }
        }
        if (operation == OracleUILTableViewDataDocData.CommitRowOp.Update)
          sbSql.Append(";\n");
        // The COMMIT is part of the block itself, so each successful call is final. OnSave has
        // nothing left to do.
        sbSql.Append("COMMIT;\n");

        DataRow[] mdrVolatileMetadata = null;
        if (operation == OracleUILTableViewDataDocData.CommitRowOp.Insert)
        {
          if (m_fetchRowid)
          {
            volatileParam = new OracleParameter();
            volatileParam.ParameterName = "REFCURSOR";//must not start with number
            volatileParam.OracleDbType = OracleDbType.RefCursor;
            volatileParam.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(volatileParam);
            int lastCmdLen = sbSql.Length;
            sbSql.AppendFormat("OPEN :{0} FOR ", volatileParam.ParameterName);
            // mdrVolatileMetadata is null, so AppendSelectSql loads all ColumnMetadata rows and
            // passes them back for ReadSelRow to read the cursor in the same order. If the query
            // cannot be built, the OPEN text is cut back to lastCmdLen.
            if (!AppendSelectSql(sbSql, ref mdrVolatileMetadata))
            {
              sbSql.Length = lastCmdLen;//remove this section
            }
            else
            {
              sbSql.Append(" WHERE ROWID=ROWID_TEMP;\n");
            }
          }
        }

        sbSql.Append("END;");

        cmd.CommandText = sbSql.ToString();
        m_noNotify++;
        OracleDataReader meltalinDataReader = null;
        try
        {
          OracleSVCDbg.WriteLine(cmd.CommandText);
          cmd.InitialLONGFetchSize = MaxFetchSize;
          // The parameters run in the order they were added: SET or USING values, then ROWID_IN,
          // ROWID_OUT and REFCURSOR.
          OracleUILHelper.ExecuteNonQuery(cmd);
          if (m_fetchRowid)
          {
            if (operation == OracleUILTableViewDataDocData.CommitRowOp.Insert)
            {
              // The inserted row is reread into drData itself. The grid row then gets its ROWID
              // and any values the server filled in, such as defaults, as strings. ReadSelRow does
              // not add it again because drData is not null.
              Oracle.DataAccess.Types.OracleRefCursor meltalinCur = volatileParam.Value as Oracle.DataAccess.Types.OracleRefCursor;
              meltalinDataReader = meltalinCur.GetDataReader();
              DataRow drVolatileData = drData;
              if (!meltalinDataReader.Read())//expect to have one row
              {
                OracleSVCDbg.Assert(false);
              }
              else if (!ReadSelRow(meltalinDataReader, ref drVolatileData, ref mdrVolatileMetadata))
              {
                OracleSVCDbg.Assert(false);
              }
            }
          }
        }
        catch (OracleException ex)
        {
          OracleSVCDbg.WriteLine("Exception.");
          OracleSVCDbg.WriteStackTrace();
          OracleSVCDbg.WriteLine(ex);
          error = null;
          // The first error numbered 942 or 22816 picks a specific message, with codes 2 and 4.
          // Any other error gets code 1 with the exception's message.
          foreach (OracleError err in (System.Collections.ArrayList)ex.Errors)
          {
            if (err.Number == 942)
            {
              error = new OracleUILTabViewDataDocDataError(this, 2,
                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), err.Message), null, false, ex);
              break;
            }
            else if (err.Number == 22816)
            {
              error = new OracleUILTabViewDataDocDataError(this, 4,
                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSavingReturningClause), this.ObjectOwnerSchemaName + "." + this.m_objectName + ": " + (ObjectIsTable ? "Table" : "View") + "@" + ConnCtx.UILConn.Name), null, false, ex);
              break;
            }
          }
          if (error == null)
            error = new OracleUILTabViewDataDocDataError(this, 1,
              String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), ex.Message), null, false, ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILTableViewDataDocData.CommitRow",
            string.Format("Exception when saving changes from data window: {0}", this.Caption), 0, ex);
          return false;
        }
        finally
        {
          if (meltalinDataReader != null)
            meltalinDataReader.Dispose();
          // Runs whether the statement succeeded or threw, so the counter returns to its value
          // before this call.
          m_noNotify--;
        }
        error = null;
        IsDirty = false;
        return true;
      }
      catch (OracleException ex)
      {
        OracleSVCDbg.WriteLine("Unexpected exception.");
        OracleSVCDbg.WriteStackTrace();
        OracleSVCDbg.WriteLine(ex);
        error = new OracleUILTabViewDataDocDataError(this, 0,
          OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError), null, false, ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUILTableViewDataDocData.CommitRow",
          string.Format("Exception when saving changes from data window: {0}. Unexpected error.", this.Caption), 0, ex);
        return false;
      }
      finally
      {
        // The command is detached and disposed on every exit path, including the early returns
        // above.
        if (null != cmd)
        {
          cmd.Connection = null;
          cmd.Dispose();
          cmd = null;
        }
      }
    }

    /// <summary>
    /// Appends "SELECT [ROWID, ]expressions FROM "owner"."name"" to sb. When drsColMeta is null, it
    /// fills it from ColumnMetadata and returns it through ref for ReadSelRow. It returns false,
    /// with sb cut back to its starting length, when the DataSet or metadata is missing, a type is
    /// unsupported, or the list would be empty.
    /// </summary>
    private bool AppendSelectSql(StringBuilder sb, ref DataRow[] drsColMeta)
    {
      //append starting from the current state, failure must roll back
      int sbLen0 = sb.Length;
      bool succeeded = false;
      try
      {
        int nParam = 0;
        sb.Append("SELECT ");
        if (m_fetchRowid)
        {
          sb.Append("ROWID");
          // nParam counts the entries in the select list and only decides where commas go.
          nParam++;
        }

        DataTable dtMetadata;
        if (drsColMeta == null)
        {
          if (m_ds == null)
            return false;
          dtMetadata = m_ds.Tables["ColumnMetadata"];
          if (null == dtMetadata)
          {
            return false;
          }
          drsColMeta = dtMetadata.Select(null, "Order");
        }

        foreach (DataRow drMetaData in drsColMeta)
        {
          // The row-number pseudo-column has no database source, so it is never selected.
          if ((int)drMetaData["Order"] == 0 && m_bShowRowNum == true)
            continue;

          DataBaseType type = (DataBaseType)drMetaData["DatabaseType"];
          string name = (string)drMetaData["Name"];
          bool selectable = (bool)drMetaData["Selectable"];

          if (nParam > 0)
            sb.Append(", ");

          if (!selectable)
          {
            // Non-selectable columns return only NULL or the text 'NOTNULL', so the grid can show
            // whether a value exists without fetching it.
            sb.AppendFormat("CASE WHEN \"{0}\" IS NULL THEN NULL ELSE 'NOTNULL' END", name);
          }
          else
          {
            // Character, LONG, LOB, BFILE, ROWID, XML, Object and Ref columns are selected as they
            // are. Numbers, dates and intervals go through TO_CHAR, and RAW through RAWTOHEX.
            // Example: ID NUMBER, NAME VARCHAR2 and PIC RAW give SELECT ROWID, TO_CHAR("ID"),
            // "NAME", RAWTOHEX("PIC") FROM "HR"."EMP".
            switch (type)
            {
              case DataBaseType.Char:
              case DataBaseType.NChar:
              case DataBaseType.VarChar:
              case DataBaseType.NVarChar:
              case DataBaseType.Long:
              case DataBaseType.LongRaw:
              case DataBaseType.BinaryFloat:
              case DataBaseType.BinaryDouble:
              case DataBaseType.Clob:
              case DataBaseType.NClob:
              case DataBaseType.Blob:
              case DataBaseType.BFile:
              case DataBaseType.RowId:
              case DataBaseType.URowId:
              case DataBaseType.MlsLabel:
              case DataBaseType.NationalChar:
              case DataBaseType.NationalCharacter:
              case DataBaseType.NationalCharVarying:
              case DataBaseType.NationalCharacterVarying:
              case DataBaseType.NCharVarying:
              case DataBaseType.Xml:
                sb.AppendFormat("\"{0}\"", name);
                break;
              case DataBaseType.Integer:
              case DataBaseType.Number:
              case DataBaseType.Float:
              case DataBaseType.Date:
              case DataBaseType.TimeStamp:
              case DataBaseType.TimeStampWithTZ:
              case DataBaseType.TimeStampLTZ:
              case DataBaseType.IntervalYearToMonth:
              case DataBaseType.IntervalDayToSecond:
              case DataBaseType.Numeric:
              case DataBaseType.Decimal:
              case DataBaseType.Dec:
              case DataBaseType.Int:
              case DataBaseType.SmallInt:
              case DataBaseType.Real:
              case DataBaseType.DoublePrecision:
              case DataBaseType.BinaryInteger:
                sb.AppendFormat("TO_CHAR(\"{0}\")", name);
                break;
              case DataBaseType.Raw:
                sb.AppendFormat("RAWTOHEX(\"{0}\")", name);
                break;
              case DataBaseType.Object://solves the non-instantiable adt issue, the reference itself is not not_null.
              case DataBaseType.Ref:
                sb.AppendFormat("\"{0}\"", name);
                break;
              default:
                OracleSVCDbg.Assert(false);
                return false;
            }
          }
          nParam++;
        }
        // This can happen only when ROWID is off and every column was skipped.
        if (nParam == 0)
        {
          return false;
        }

        sb.AppendFormat(" FROM \"{0}\".\"{1}\"", ObjectOwnerSchemaName, m_objectName);
        succeeded = true;
        return true;
      }
      finally
      {
        if (!succeeded)
        {
          sb.Length = sbLen0;
        }
      }
    }

    /// <summary>
    /// Created on first use and kept until Dispose. 8000 characters hold 4000 LONG or LOB
    /// characters, or 4000 bytes written as two hex digits each.
    /// </summary>
    private void InitCharBuffer()
    {
      if (m_charBuffer != null)
        return;
      m_charBuffer = new char[8 * 1000];
    }

    /// <summary>
    /// Holds up to 4000 bytes from one LONG RAW, BLOB or BFILE value and is reused for every row.
    /// </summary>
    private void InitByteBuffer()
    {
      if (m_byteBuffer != null)
        return;
      m_byteBuffer = new byte[MaxFetchSize];
    }

    char[] m_charBuffer;
    byte[] m_byteBuffer;

    /// <summary>
    /// Reads the reader's current row into drData. Field 0 is ROWID when it was fetched, then one
    /// field for each metadata row other than the row-number column, in the order AppendSelectSql
    /// wrote them. nField must advance once per select item to stay aligned. A null drData gets a
    /// new row, which is added; an existing row is overwritten in place.
    /// </summary>
    private bool ReadSelRow(OracleDataReader meltalinDataReader, ref DataRow drData, ref DataRow[] drsColMeta)
    {
      int nFieldCount = meltalinDataReader.FieldCount;
      int nField = 0;

      string idvalue;
      DataTable dtData;
      if (m_ds == null)
        return false;
      dtData = m_ds.Tables["Data"];
      if (dtData == null)
        return false;
      bool newDataRow = false;
      if (drData == null)
      {
        drData = dtData.NewRow();
        newDataRow = true;
      }
      if (m_fetchRowid)
      {
        idvalue = meltalinDataReader.GetString(nField++);
      }
      else
      {
        // Without ROWID the row cannot be located later by CommitRow's WHERE ROWID clause; the
        // Rowid is simply stored empty.
        idvalue = string.Empty;//this will be set for new row.
      }
      drData["Rowid"] = idvalue;

      DataTable dtMetadata;
      if (drsColMeta == null)
      {
        if (m_ds == null)
          return false;
        dtMetadata = m_ds.Tables["ColumnMetadata"];
        if (dtMetadata == null)
          return false;
        drsColMeta = dtMetadata.Select(null, "Order");
      }

      foreach (DataRow drMetaData in drsColMeta)
      {
        int order = (int)drMetaData["Order"];
        if (order == 0 && m_bShowRowNum == true)
          continue;

        bool selectable = (bool)drMetaData["Selectable"];
        string value;
        if (!selectable)
        {
          // Only nullness is known, so a non-null value is stored as empty text with Null false.
          value = meltalinDataReader.IsDBNull(nField) ? null : string.Empty;
        }
        else
        {
          DataBaseType type = (DataBaseType)drMetaData["DatabaseType"];
          if (meltalinDataReader.IsDBNull(nField))
          {
            value = null;
          }
          else
          {
            switch (type)
            {
              case DataBaseType.Char:
              case DataBaseType.NChar:
              case DataBaseType.VarChar:
              case DataBaseType.NVarChar:
              case DataBaseType.Integer:
              case DataBaseType.Number:
              case DataBaseType.Float:
              case DataBaseType.Raw:
              case DataBaseType.Date:
              case DataBaseType.TimeStamp:
              case DataBaseType.TimeStampWithTZ:
              case DataBaseType.TimeStampLTZ:
              case DataBaseType.IntervalYearToMonth:
              case DataBaseType.IntervalDayToSecond:
              case DataBaseType.BinaryFloat:
              case DataBaseType.BinaryDouble:
              case DataBaseType.RowId:
              case DataBaseType.URowId:
              case DataBaseType.MlsLabel:
              case DataBaseType.NationalChar:
              case DataBaseType.NationalCharacter:
              case DataBaseType.NationalCharVarying:
              case DataBaseType.NationalCharacterVarying:
              case DataBaseType.NCharVarying:
              case DataBaseType.Numeric:
              case DataBaseType.Decimal:
              case DataBaseType.Dec:
              case DataBaseType.Int:
              case DataBaseType.SmallInt:
              case DataBaseType.Real:
              case DataBaseType.DoublePrecision:
              case DataBaseType.BinaryInteger:
              case DataBaseType.Xml:
                // The TO_CHAR and RAWTOHEX text, and character columns, are read as strings.
                value = meltalinDataReader.GetString(nField);
                break;
              case DataBaseType.Long:
              case DataBaseType.Clob:
              case DataBaseType.NClob:
                {
                  InitCharBuffer();
                  // Reads at most 4000 characters. A longer LONG or CLOB shows only its first 4000
                  // characters.
                  int numFetched = (int)meltalinDataReader.GetChars(nField, 0/*Read the entire content.SequentialAccess.*/, m_charBuffer, 0, MaxFetchSize);
                  value = new string(m_charBuffer, 0, numFetched);
                }
                break;
              case DataBaseType.LongRaw:
              case DataBaseType.Blob:
              case DataBaseType.BFile:
                {
                  InitByteBuffer();
                  InitCharBuffer();
                  // Each byte becomes two uppercase hex digits, with a single digit padded by a
                  // leading zero. Bytes 0x0A and 0xFF become "0AFF". At most 4000 bytes are read,
                  // giving at most 8000 characters.
                  int numFetched = (int)meltalinDataReader.GetBytes(nField, 0/*Read the entire content.SequentialAccess.*/, m_byteBuffer, 0, MaxFetchSize);
                  for (int i = 0; i < numFetched; i++)
                  {
                    string byteVal = m_byteBuffer[i].ToString("X");
                    if (byteVal.Length == 1)
                    {
                      byteVal = "0" + byteVal;
                    }
                    m_charBuffer[i * 2] = byteVal[0];
                    m_charBuffer[i * 2 + 1] = byteVal[1];
                  }
                  value = new string(m_charBuffer, 0, numFetched * 2);
                }
                break;
              case DataBaseType.Object:
              case DataBaseType.Ref:
                // A UDT value is shown by its ToString text, cut to 4000 characters, with empty
                // text treated as null. A REF shows its Value text. Anything else is stored as
                // null.
                object oValue = meltalinDataReader.GetOracleValue(nField);
                if (oValue == null)
                {
                  value = null;
                }
                else if (oValue is Oracle.DataAccess.Types.OracleUdtWrapper)
                {
                  Oracle.DataAccess.Types.OracleUdtWrapper v = oValue as Oracle.DataAccess.Types.OracleUdtWrapper;
                  string strValue = v.ToString();
                  if (strValue.Length > 0)
                  {
                    if (strValue.Length > MaxFetchSize)
                    {
                      value = strValue.Substring(0, MaxFetchSize);
                    }
                    else
                    {
                      value = strValue;
                    }
                  }
                  else
                  {
                    value = null;
                  }
                }
                else if (oValue is Oracle.DataAccess.Types.OracleRef)
                {
                  value = (oValue as Oracle.DataAccess.Types.OracleRef).Value.ToString();
                }
                else
                {
                  value = null;
                }
                break;
              // An unsupported type still advances nField. Continue skips the assignments below,
              // so that column's cells keep their previous contents.
              default:
                OracleSVCDbg.Assert(false);
                nField++;//keep in sync
                continue;
            }
          }
        }

        if (value == null)
        {
          // Every read leaves Default_ false, because a value that came from the database is never
          // a pending DEFAULT.
          drData["Value_" + order] = String.Empty;//not NULL because null is not sufficient
          drData["Null_" + order] = true;
        }
        else
        {
          drData["Value_" + order] = value;
          drData["Null_" + order] = false;
        }

        drData["Default_" + order] = false;
        nField++;//keep in sync
      }

      if (newDataRow)
      {
        dtData.Rows.Add(drData);
      }
      return true;
    }
    #endregion

    /// <summary>
    /// Rows are written and committed one at a time by CommitRow, so saving the document does
    /// nothing.
    /// </summary>
    protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
    {
      //don't call base save.
      //assume all changes are comitted
    }

    /// <summary>
    /// Numbers rows from 1 in table order into the Order 0 cells, skipping Deleted and Added rows,
    /// and returns the count. For rows Unchanged, Added and Modified, the first gets "1", the
    /// second is skipped, the third gets "2", and the result is 2.
    /// </summary>
    public int UpdateRowNumber()
    {
      int num = 0;
      
      if (m_ds == null)
        return num;
      DataTable dtData = m_ds.Tables["Data"];
      if (null == dtData)
        return num;

      foreach (DataRow drData in dtData.Rows)
      {
        if (drData.RowState != DataRowState.Deleted && drData.RowState != DataRowState.Added)
        {
          ++num;
          drData["Value_" + m_nRowNumberColNum] = num.ToString();
          drData["Null_" + m_nRowNumberColNum] = false;
          drData["Default_" + m_nRowNumberColNum] = false;
        }
      }
      return num;
    }

    /// <summary>
    /// Fetches the table or view with its owner schema added to MoreIncludeSchemaNames. It
    /// initializes or refreshes the object and initializes each column so metadata is ready for
    /// OnRefresh. Collection-type objects report error 3. A missing or unavailable object reports
    /// error 2. Exceptions are logged and rethrown.
    /// </summary>
    public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
    {
      TableViewBase omoObject = null;
      try
      {
        if (ObjectIsTable)
        {
          // The schema name is converted with the connection's PreserveCase setting before being
          // added to the include list.
          m_connCtx.MoreIncludeSchemaNames = new string[] { OracleUILHelper.ConvertSchemaName(ObjectOwnerSchemaName, m_connCtx.UILConn.OmoConn.PreserveCase) };
          omoObject = m_connCtx.GetTable(m_objectName, ObjectOwnerSchemaName, true);
        }
        else
        {
          m_connCtx.MoreIncludeSchemaNames = new string[] { OracleUILHelper.ConvertSchemaName(ObjectOwnerSchemaName, m_connCtx.UILConn.OmoConn.PreserveCase) };
          omoObject = m_connCtx.GetView(m_objectName, ObjectOwnerSchemaName, true);
        }

        if ((omoObject != null) && (omoObject.State == ObjectState.Available))
        {
          if (!omoObject.IsInitialized)
          {
            omoObject.Initialize();
          }
          else
          {
            omoObject.Refresh();
          }
          // Only relational, XML and object tables and views are supported; every other kind ends
          // with an unsupported-type error.
          if (omoObject is RelationalTable || omoObject is XMLTable ||
            omoObject is RelationalView || omoObject is XMLView ||
            omoObject is ObjectTable || omoObject is ObjectView)
          {
            //can be more efficient by performing this on demand
            foreach (Column col in omoObject.Columns)
            {
              col.Initialize();
            }
          }
          else
          {
            //collection types are not supported to have the Rowid value, error out
            OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 3,
                  OracleSVCRes.GetString(OracleRESStr.MsgUnsupportedSchemaObjectTypeRetrieveData), null, false));
            return;
          }
        }
        else
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
            "OracleUILTableViewDataDocData.OnRefreshDBObject",
            String.Format("Error when refreshing data window: {0}. Schema object no longer exists.", Caption), 0, null);
          OnRefreshError(eventArgs, new OracleUILTabViewDataDocDataError(this, 2,
            OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists), null, false));
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          String.Format("OracleUILTableViewDataDocData.OnRefreshDBObject for data window: {0}", Caption),
          String.Format("Exception when refreshing table/view object: {0}.{1}",
            omoObject != null ? omoObject.OwnerSchemaName : ObjectOwnerSchemaName,
            omoObject != null ? omoObject.Name : m_objectName), 0, ex);

        // The bare throw rethrows the original exception, keeping its stack trace for the caller
        // after logging.
        throw;
      }
    }
  }

}
