/*
 * Backs a Visual Studio document that shows, creates and alters an Oracle queue table. The
 * editable state lives in three one-row DataTables inside the base class DataSet: general payload
 * settings, queue options and storage options. Launch either reuses an open document with the same
 * id or builds a new designer and view. New queue tables get a unique name, while existing ones
 * are loaded through Refresh, and OnRefresh copies the database object into the rows. OnSave and
 * OnCreateSqlStmt read a copy of the rows and build a QueueTable object, filling it fully for a
 * create but setting only the comment for an alter; OnSave runs the SQL and OnCreateSqlStmt only
 * returns it. After each load or save, AcceptChanges makes the current values the original ones,
 * and GetChangedColumns compares against those.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.TextManager.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Designer for Queue Table
  /// </summary>
  public class OracleUILQueueTableDesigner : OracleUILQueueDesignerBase
  {
    // Constants
    private const string QUEUETABLE = "QUEUETABLE";
    
    /// <summary>
    /// Type part of the document id built by GetDocId. Launch, UpdateId, OnSave and
    /// GenerateUniqueQueueTableName all pass it, so the same queue table on the same connection
    /// always maps to the same id.
    /// </summary>
    public const string TypeIDForDoc = "QueueTable";
    
    // constants used for temp storage units
    private const string ExtUnitKilobyte  = "K";
    private const string ExtUnitMegabyte  = "M";

    // local variables
    private System.Data.DataTable         m_dtGen;
    /// <summary>
    /// Each of the three tables holds exactly one row, kept in the matching row field. OnRefresh
    /// clears the DataSet and adds new rows, so it reassigns these fields too.
    /// </summary>
    private System.Data.DataTable         m_dtQTable;
    private System.Data.DataTable         m_dtQStoTable;
    private System.Data.DataRow           m_drGen;
    private System.Data.DataRow           m_drQTable;
    private System.Data.DataRow           m_drQStoTable;
    
    /// <summary>
    /// Two logic pages, options then storage, created at the end of the constructor with this
    /// designer as their owner.
    /// </summary>
    private System.Collections.ArrayList  m_uilTabPages;

    /// <summary>
    /// Launches and initializes Queue Table properties object
    /// </summary>
    /// <param name="connCtx">connCtx UIL connection context</param>
    /// <param name="create">create flag</param>
    /// <param name="queueTable">QueueTable object used to initilize info</param>
    /// <param name="ownerSchema">ownerSchema objectowner</param>
    /// <returns>OracleUILQueueTableDesigner initialized with QueueTable object
    ///  or null if QueueTable is dirty and user canceled save operation</returns>
    public static OracleUILQueueTableDesigner Launch(OracleUILConnCtx connCtx, 
      bool create, QueueTable queueTable, string ownerSchema)
    {
      // Same as the overload below with no event handler, so nothing is attached.
      return Launch(connCtx, create, queueTable, ownerSchema, null);
    }

    /// <summary>
    /// Launches and initializes Queue Table properties object
    /// </summary>
    /// <param name="connCtx">connCtx UIL connection context</param>
    /// <param name="create">create flag</param>
    /// <param name="queueTable">QueueTable object used to initilize info</param>
    /// <param name="ownerSchema">ownerSchema objectowner</param>
	/// <param name="eh">Document event handler</param>
    /// <returns>OracleUILQueueTableDesigner initialized with QueueTable object
    ///  or null if QueueTable is dirty and user canceled save operation</returns>
    public static OracleUILQueueTableDesigner Launch(OracleUILConnCtx connCtx, 
      bool create, QueueTable queueTable, string ownerSchema, object eh)
    {
      OracleUILQueueTableDesigner  uilQueueTableDesigner = null;
      OracleUIVQueueTableDesigner  uivQueueTableDesigner = null;
      // Cursor captured before anything runs, because GenerateUniqueQueueTableName switches to the
      // wait cursor; the finally block restores this one on every exit path.
      Cursor                       currentCursor         = Cursor.Current;

      string callerName      = "OracleUILQueueTableDesigner.Launch";
      string queueTableName  = string.Empty;

      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
      callerName, "Begin Launching Queue Table Designer", 0, null);

      try
      {
        try
        {
          // An open failure returns null with no message box; only the debug output and the
          // activity log record it.
          connCtx.UILConn.Open();
        }
        catch (Exception exp)
        {
          OracleSVCDbg.WriteLine(exp);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          callerName, "Exception when trying to open connection", 0, exp);
          return null;
        }

        if (!create)
        {
          // For an existing table, a document with the same id may already be open. If it has a
          // view, that view is shown and the existing designer is returned instead of building a
          // second one. Without a view, a new designer is built below.
          string docID = OracleUILDocDataBase.GetDocId(queueTable.Name, ownerSchema,
                                                 TypeIDForDoc, connCtx.UILConn.Id);
          uilQueueTableDesigner = (OracleUILQueueTableDesigner)OracleUILGlobal.GetDoc(docID);
          if (uilQueueTableDesigner != null)
          {
            IList vs = (IList)uilQueueTableDesigner.GetDocViews(typeof(OracleUIVQueueTableDesigner));
            if (vs.Count > 0)
            {
              uivQueueTableDesigner = (OracleUIVQueueTableDesigner)vs[0];
              uivQueueTableDesigner.VSGDocView.SetVisible(true, true);
              return uilQueueTableDesigner;
            }
          }
          queueTableName = queueTable.Name;
        }
        else
        {
          // Create mode ignores the queueTable argument; the name comes from
          // GenerateUniqueQueueTableName.
          queueTableName = GenerateUniqueQueueTableName(connCtx, ownerSchema,
                                                        TypeIDForDoc);
        }

        uilQueueTableDesigner = new OracleUILQueueTableDesigner(connCtx, queueTableName,
                                                                ownerSchema, create);
        // The view is built right after the designer, so it exists while Refresh populates data
        // and can be closed if that refresh fails.
        uivQueueTableDesigner = new OracleUIVQueueTableDesigner(uilQueueTableDesigner);

        if (!create)
        {
          // Loads the database state into the rows. On a fatal error the just-built view is closed
          // without saving, the error is logged with its exception, and null is returned.
          OracleUILDocDataRefreshEventArgs args = uilQueueTableDesigner.Refresh(true);
          if (args.WasFatalError)
          {
            uivQueueTableDesigner.VSGDocView.Close(false, false);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            callerName,String.Format("Error when refreshing Queue Table Designer for Queue Table: {0}.{1}", 
            ownerSchema, queueTableName), 0 , args.LastError.Exception);
            return null;
          }
        }

        // When a handler object is given, the designer and the value 67 are passed to the
        // connector's AttachEventHandler before the view is shown.
        if (eh != null)
        {
          (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilQueueTableDesigner, 67);
        }

        uivQueueTableDesigner.VSGDocView.SetVisible(true, true);
      }
      catch(Exception exp)
      {
        // Any other exception is shown to the user in a critical message box, with the exception
        // text inserted into the resource message, and null is returned.
        string err = err = exp.Message;
        string message = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchTableDesigner), err);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callerName,String.Format("Exception when Launching Queue Table Designer for Queue Table: {0}.{1}",
                                             ownerSchema, queueTableName), 0, exp);
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
           message, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

        return null;
      }
      finally
      {
        // Runs on every exit, including the early returns, so the saved cursor is restored and the
        // exit entry is logged each time.
        Cursor.Current = currentCursor;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
        callerName, String.Format("End Launching Queue Table Designer for Queue Table: {0}.{1}",
        ownerSchema, queueTableName), 0, null);
      }
      // Reached only when a new designer was built and its view shown without error.
      return uilQueueTableDesigner;
    }

    /// <summary>
    /// Constructor for OracleUILQueueTableDesigner.
    /// </summary>
    /// <param name="connCtx">connCtx connection context</param>
    /// <param name="queueTableName">queueTableName Name of the QueueTable</param>
    /// <param name="ownerSchema">ownerSchema Schema in which QueueTable resides</param>
    /// <param name="create">create Flag which indicates if its used for create or display
    ///  for already existing queue table</param>
    private OracleUILQueueTableDesigner(OracleUILConnCtx connCtx, string queueTableName,
                                        string ownerSchema, bool create)
      : base(connCtx)
    {
      // set HelpKeyWords
      this.HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.QueueTable_Dialog_Box" };     
      // general properties
      m_dtGen = DataSet.Tables.Add(General);
      // Column defaults describe a new queue table with a simple RAW payload. IsSimple and
      // IsComplex form a pair that OnRefresh keeps opposite to each other.
      m_dtGen.Columns.Add(Name, typeof(string)).DefaultValue = string.Empty;
      m_dtGen.Columns.Add(Schema, typeof(string)).DefaultValue = string.Empty;
      m_dtGen.Columns.Add(IsSimple, typeof(bool)).DefaultValue = true;
      m_dtGen.Columns.Add(IsComplex, typeof(bool)).DefaultValue = false;
      m_dtGen.Columns.Add(PayloadType, typeof(QueuePayloadType)).DefaultValue = QueuePayloadType.RAW;
      m_dtGen.Columns.Add(PayloadUDTTypeOwner, typeof(string)).DefaultValue = string.Empty;
      m_dtGen.Columns.Add(PayloadUDTType, typeof(string)).DefaultValue = string.Empty;
      m_dtGen.Columns.Add(Create, typeof(bool)).DefaultValue = false;
      // Re-reads the table from the DataSet by name; it is the same table just added.
      m_dtGen = DataSet.Tables[General];
      // The row is added with the column defaults, then name, schema and create flag are written
      // over them.
      m_drGen = m_dtGen.NewRow();
      m_dtGen.Rows.Add(m_drGen);
      m_drGen[Name] = queueTableName;
      m_drGen[Schema] = ownerSchema;
      m_drGen[Create] = create;
      // A combo that is never shown is filled only to find the first available payload type. Its
      // first item value is an array of owner and type name, which seed the UDT fields. With no
      // types, both fields stay empty.
      OracleUIVConComboBox payloadCombo = new OracleUIVConComboBox(new System.Windows.Forms.ComboBox(),
                                                                   new string[] {PayloadUDTTypeOwner, PayloadUDTType});
      payloadCombo.Options = OracleUIVConOptions.CbSortItems | OracleUIVConOptions.None |
                             OracleUIVConOptions.NullValueOk | OracleUIVConOptions.None |
                             OracleUIVConOptions.NullValueOk;
      this.PopulatePayloadTypesInCombo(payloadCombo);
      if (((payloadCombo.ItemValues != null) && (payloadCombo.ItemValues.Count > 0)))
      {
        object[] types = (object[])payloadCombo.ItemValues[0];
        m_drGen[PayloadUDTTypeOwner] = types[0];
        m_drGen[PayloadUDTType] = types[1];
      }
      else
      {
        m_drGen[PayloadUDTTypeOwner] = string.Empty;
        m_drGen[PayloadUDTType] = string.Empty;
      }

      // queue table properties
      m_dtQTable = DataSet.Tables.Add(QTable);
      // Defaults: no message grouping, sort list PE, compatibility EightOne, multi-consumer and
      // secure both on.
      m_dtQTable.Columns.Add(MsgGrouping, typeof(QTMessageGrouping)).DefaultValue = QTMessageGrouping.None;
      m_dtQTable.Columns.Add(SortList, typeof(QTSortList)).DefaultValue = QTSortList.PE;
      m_dtQTable.Columns.Add(Compatible, typeof(QTCompatible)).DefaultValue = QTCompatible.EightOne;
      m_dtQTable.Columns.Add(MultiConsumer, typeof(bool)).DefaultValue = true;
      m_dtQTable.Columns.Add(Secure, typeof(bool)).DefaultValue = true;
      m_dtQTable.Columns.Add(Comments, typeof(string)).DefaultValue = string.Empty;
      m_dtQTable.Columns.Add(Create, typeof(bool)).DefaultValue = false;
      m_dtQTable.Columns.Add(IsQueueDesigner, typeof(bool)).DefaultValue = false;
      m_dtQTable.Columns.Add(IsNewQTable, typeof(bool)).DefaultValue = false;
      m_dtQTable = DataSet.Tables[QTable];
      m_drQTable = m_dtQTable.NewRow();
      // IsNewQTable starts equal to create. OnRefresh carries it across reloads, and OnSave sets
      // it to true after a create and to false after an alter.
      m_drQTable[Create] = create;
      m_drQTable[IsNewQTable]= create;
      m_dtQTable.Rows.Add(m_drQTable);
      if (create)
      {
        // For new tables the compatible value depends on the database version. A version above
        // Ora9iR2 gives EightOne, and Ora9iR2 or older gives EightZero.
        if (ConnCtx.UILConn.OmoConn.DBVersion > DatabaseVersion.Ora9iR2)
        {
          m_drQTable[Compatible] = QTCompatible.EightOne;
        }
        else
        {
          m_drQTable[Compatible] = QTCompatible.EightZero;
        }
      }

      // storage properties
      m_dtQStoTable = DataSet.Tables.Add(QTableStorageOptions);
      // Storage columns default to DBNull, meaning not set, and SaveQueueTableStorageProperty then
      // takes that value from a new StorageClause. Only BufferPool defaults to Default, and Create
      // defaults to true.
      m_dtQStoTable.Columns.Add(Tablespace, typeof(string)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(PctFree, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(PctUsed, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(InitTrans, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(MaxTrans, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(InitExt, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(InitExtUnit, typeof(string)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(NextExt, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(NextExtUnit, typeof(string)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(MinExt, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(MaxExt, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(PctInc, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(FreeLists, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(FreeListGroups, typeof(decimal)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(BufferPool, typeof(BufferPool)).DefaultValue = Oracle.Management.Omo.BufferPool.Default;
      m_dtQStoTable.Columns.Add(Logging, typeof(bool)).DefaultValue = DBNull.Value;
      m_dtQStoTable.Columns.Add(Create, typeof(bool)).DefaultValue = true;
      m_dtQStoTable = DataSet.Tables[QTableStorageOptions];
      m_drQStoTable = m_dtQStoTable.NewRow();
      m_drQStoTable[Create] = create;
      m_dtQStoTable.Rows.Add(m_drQStoTable);

      // Makes the initial values the original version of each row, so only later edits count as
      // changes in GetChangedColumns.
      DataSet.AcceptChanges();
      // Id, caption and node path depend on the name and schema written above, so they are set
      // after the rows are filled.
      UpdateId();
      UpdateCaption(connCtx, queueTableName, ownerSchema);
      UpdateNodePath();
      m_uilTabPages = new System.Collections.ArrayList(2);
      m_uilTabPages.Add(new OracleUILQueueTableOptionsPage(this));
      m_uilTabPages.Add(new OracleUILQueueTableStoragePage(this));
    }

    /// <summary>
    /// Releases the data held by OracleUILQueueTableDesigner
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Returns at once on a second call, so the fields are not cleared again and base.Dispose is
      // not reached twice.
      if (IsDisposed)
      {
        return;
      }

      // Drops the references to the tables and rows. The DataSet itself comes from the base class
      // and is not touched here.
      m_dtGen = null;
      m_dtQTable = null;
      m_dtQStoTable = null;
      m_drGen = null;
      m_drQTable  = null;
      m_drQStoTable = null;       

      base.Dispose(disposing);
    }

    /// <summary>
    /// Returns DataSet
    /// </summary>
    public override System.Data.DataSet DataSet
    {
      get
      {
        return base.DataSet;
      }
    }

    /// <summary>
    /// Returns TabPages dedicated for QueueTable design
    /// </summary>
    public System.Collections.ArrayList UILTabPages
    {
      get
      {
        return m_uilTabPages;
      }
    }

    /// <summary>
    /// Indicates whether DataRow is new
    /// </summary>
    public override bool IsNew
    {
      get
      {
        // Stored in the Create column of the general row. The constructor's create argument sets
        // it, OnRefresh and a successful OnSave set it to false, and the setter writes the same
        // cell.
        return (bool)m_drGen[Create];
      }
      set
      {
        m_drGen[Create] = value;
      }
    }

    /// <summary>
    /// Object Type
    /// </summary>
    public override OracleUILObjectType ObjectType
    {
      get
      {
        return OracleUILObjectType.QueueTable;
      }
    }

    /// <summary>
    /// Updates Id, which is used for Indentifying the docoument
    /// in VSIP.
    /// </summary>
    private void UpdateId()
    {
      // Id built from the current row name and schema. Launch and OnSave find open designers by
      // recomputing this id, so OnSave calls this again after saving.
      this.Id = OracleUILDocDataBase.GetDocId((string)m_drGen[Name],
                                       (string)m_drGen[Schema],
                                       TypeIDForDoc, ConnCtx.UILConn.Id);

      // The base class fields receive the same name and schema used for the id.
      m_objectNameUsedInIDCaption = (string)m_drGen[Name];
      m_ownerSchemaNameUsedInIDCaption = (string)m_drGen[Schema];
    }

    /// <summary>
    /// Updates caption of the document.
    /// </summary>
    private void UpdateCaption(OracleUILConnCtx connCtx, string queueTableName, string ownerSchema)
    {
      this.Caption = string.Format("ORACLE://{0}/{1}/{2}/{3}", connCtx.UILConn.Name,
      OracleSVCRes.GetString(OracleRESStr.NodeTypeQueueTable), ownerSchema, queueTableName);
    }

    /// <summary>
    /// Updates Node path under the Database connection.
    /// </summary>
    private void UpdateNodePath()
    {
      // The node path is left null for queue table documents.
      this.NodePath = null;
    }

    /// <summary>
    /// Generates unique queue table name for new queue table
    /// </summary>
    /// <param name="connCtx">Connection Context</param>
    /// <param name="ownerSchema">Ownerschema under which queue table will be created</param>
    /// <param name="typeID">Document type id</param>
    /// <returns>Unique queue table name.</returns>
    private static string GenerateUniqueQueueTableName(OracleUILConnCtx connCtx, string ownerSchema,
                                                       string typeID)
    {
      string queueTableName = QUEUETABLE;
      OracleUILQueueTableDesigner tempUIlQueueTableDesigner = null;

      // Switches to the wait cursor and does not restore it; Launch restores the cursor it saved
      // in its finally block.
      Cursor.Current = Cursors.WaitCursor;

      // The suffix goes in and comes back through the out argument, then grows by one whenever an
      // open document already uses the generated name. Names held only by unsaved designers are
      // therefore skipped too. The schema used is connCtx.OwnerSchemaName.
      int suffix = 1;
      while(true)
      {
        queueTableName = OracleUILHelper.GetUniqueObjectName(
                               QUEUETABLE, connCtx.OwnerSchemaName,
                               connCtx.UILConn, suffix, out suffix);
        string docID = OracleUILDocDataBase.GetDocId(queueTableName, connCtx.OwnerSchemaName,
                                                    TypeIDForDoc, connCtx.UILConn.Id);
        tempUIlQueueTableDesigner = (OracleUILQueueTableDesigner)OracleUILGlobal.GetDoc(docID);
        if (tempUIlQueueTableDesigner == null)
        {
          break;
        }
        suffix++; // increase the suffix and try again
      }
      return queueTableName;
    }

    /// <summary>
    /// Refreshes the views of the designer
    /// </summary>
    private void RefreshViews()
    {
      // Refreshes each open view of this designer's view type.
      IList vs = GetDocViews(typeof(OracleUIVQueueTableDesigner));
      foreach(OracleUIVQueueTableDesigner view in vs)
      {
        view.Refresh();
      }
    }

    /// <summary>
    /// Populates the document data from the database.
    /// </summary>
    protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
    {
      // A new table has nothing in the database yet, so only the views are refreshed and the rows
      // stay as they are.
      if (this.IsNew)
      {
        RefreshViews();
        return;
      }

      try
      {
        // A connection failure is reported through OnRefreshError with code 2 and the connection
        // error text. The rows keep their current values.
        ConnCtx.UILConn.Open();
      }
      catch (Exception exp)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
           String.Format("OracleUILQueueTableDesigner.OnRefresh for queue designer: {0}", 
           Caption), "Exception when refreshing queue table designer", 0, exp);
        OnRefreshError(eventArgs,
           new OracleUILDocDataError(this, 2, OracleSVCRes.GetString(OracleRESStr.MsgConnectionError),
           string.Empty, false, exp, false));
        return;
      }

      Cursor cc = Cursor.Current;
      try
      {
        // Any exception from RefreshDBObject becomes a code 1 refresh error carrying the exception
        // text. The finally block restores the cursor on both paths.
        Cursor.Current = Cursors.WaitCursor;
        RefreshDBObject(eventArgs);
      }
      catch (Exception exp)
      {
        OracleSVCDbg.WriteLine(exp);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
           String.Format("OracleUILQueueTableDesigner.OnRefresh for queue table designer: {0}", 
           Caption), "Exception when refreshing queue table designer", 0, exp);
        OnRefreshError(eventArgs, new OracleUILDocDataError(this, 1, exp.Message, string.Empty, false, exp, false));
        return;
      }
      finally
      {
        Cursor.Current = cc;
      }

      string queueTableName = (string)m_drGen[Name];
      string ownerSchema = (string)m_drGen[Schema];

      // If the queue table is not found, the rows are left untouched and no error is raised.
      QueueTable qt = m_connCtx.GetQueueTable(queueTableName, ownerSchema);

      if (qt != null)
      {
        // BeginInit and EndInit bracket the reload. AcceptChanges in the finally block makes the
        // loaded values the originals, even if an assignment throws partway.
        DataSet.BeginInit();
        try
        {
          m_dtQTable = DataSet.Tables[QTable];
          // IsNewQTable is read before DataSet.Clear removes every row. It is then written into
          // the new options row, so the flag survives a reload.
          bool bNewQt = (bool)m_dtQTable.Rows[0][IsNewQTable];
          DataSet.Clear();
          m_dtGen = DataSet.Tables[General];
          m_drGen = m_dtGen.NewRow();
          m_dtGen.Rows.Add(m_drGen);
          m_drGen[Name] = qt.Name;
          m_drGen[Schema] = qt.OwnerSchemaName;
          m_drGen[PayloadType] = qt.PayloadType;

          string payloadUDTTypeOwner = string.Empty;
          string payloadUDTTypeName = string.Empty;
          // For a UDT payload, the qualified type is split into owner and name. Other payload
          // types leave both fields empty and mark the payload simple.
          if (qt.PayloadType == QueuePayloadType.UDT)
          {
            m_drGen[IsSimple] = false;
            m_drGen[IsComplex] = true;
            Utils.ExtractOwnerAndName(qt.PayloadUDTType, out payloadUDTTypeOwner, out payloadUDTTypeName);
          }
          else
          {
            m_drGen[IsSimple] = true;
            m_drGen[IsComplex] = false;
          }
          m_drGen[PayloadUDTTypeOwner] = payloadUDTTypeOwner;
          m_drGen[PayloadUDTType] = payloadUDTTypeName;
          m_drGen[Create] = false;

          m_drQTable = m_dtQTable.NewRow();
          m_dtQTable.Rows.Add(m_drQTable);
          m_drQTable[MsgGrouping] = qt.MessageGrouping;
          m_drQTable[SortList] = qt.SortList;
          m_drQTable[Compatible] = qt.Compatible;
          m_drQTable[MultiConsumer] = qt.IsMultiConsumer;
          m_drQTable[Secure] = qt.IsSecure;
          // A null comment is stored as an empty string, because SaveQueueTableProperties and the
          // alter path cast this cell to string.
          m_drQTable[Comments] = qt.Comment == null ? string.Empty : qt.Comment;
          m_drQTable[Create] = false;
          m_drQTable[IsQueueDesigner] = false;
          m_drQTable[IsNewQTable] = bNewQt;

          m_dtQStoTable = DataSet.Tables[QTableStorageOptions];
          m_drQStoTable = m_dtQStoTable.NewRow();    
          m_dtQStoTable.Rows.Add(m_drQStoTable);
          m_drQStoTable[Tablespace] = qt.TableSpaceName;
          // A value equal to OracleDecimalDefaultStorageVal is stored as DBNull. The storage page
          // then sees it as unset, and saving it takes the StorageClause default. The same mapping
          // is applied to each numeric storage field below.
          m_drQStoTable[PctFree] = ReturnZIfXEqualsY(qt.StorageClause.PercentFree,
                                                      OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                      DBNull.Value);
          m_drQStoTable[PctUsed] = ReturnZIfXEqualsY(qt.StorageClause.PercentUsed, 
                                                      OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                      DBNull.Value);
          m_drQStoTable[InitExt] = ReturnZIfXEqualsY(qt.StorageClause.PhysicalAttributes.InitialExtent,
                                                      OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                      DBNull.Value);
          // Extents come back without a unit. An empty unit is read as bytes by
          // SaveQueueTableStorageProperty, so the loaded number keeps its meaning when saved.
          m_drQStoTable[InitExtUnit] = string.Empty;
          m_drQStoTable[NextExt] = ReturnZIfXEqualsY(qt.StorageClause.PhysicalAttributes.NextExtent,
                                                      OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                      DBNull.Value);
          m_drQStoTable[NextExtUnit] = string.Empty;
          m_drQStoTable[MinExt] = ReturnZIfXEqualsY(qt.StorageClause.PhysicalAttributes.MinimumExtents,
                                                     OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                     DBNull.Value);
          // Unlimited maximum extents are stored as decimal.MaxValue.
          // SaveQueueTableStorageProperty maps that exact value back to UnlimitedMaximumExtents.
          if (qt.StorageClause.PhysicalAttributes.UnlimitedMaximumExtents)
          {
            m_drQStoTable[MaxExt] = decimal.MaxValue;
          }
          else
          {
            m_drQStoTable[MaxExt] = ReturnZIfXEqualsY(qt.StorageClause.PhysicalAttributes.MaximumExtents,
                                                       OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                       DBNull.Value);
          }
          m_drQStoTable[InitTrans] = ReturnZIfXEqualsY(qt.StorageClause.InitialTransactions,
                                                        OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                        DBNull.Value);
          m_drQStoTable[MaxTrans] = ReturnZIfXEqualsY(qt.StorageClause.MaxTransactions,
                                                       OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                       DBNull.Value);
          m_drQStoTable[PctInc] = ReturnZIfXEqualsY(qt.StorageClause.PhysicalAttributes.PercentIncrease,
                                                     OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                     DBNull.Value);
          m_drQStoTable[FreeLists] = ReturnZIfXEqualsY(qt.StorageClause.FreeLists,
                                                        OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                        DBNull.Value);
          m_drQStoTable[FreeListGroups] = ReturnZIfXEqualsY(qt.StorageClause.FreeListGroups,
                                                             OracleUILTabDesDocData.OracleDecimalDefaultStorageVal,
                                                             DBNull.Value);
          // Buffer pool and logging are copied as they are, without the default-value check.
          m_drQStoTable[BufferPool] = qt.StorageClause.BufferPool;
          m_drQStoTable[Logging] = qt.StorageClause.PhysicalAttributes.Logging;
          m_drQStoTable[Create] = false;
        }
        finally
        {
          DataSet.EndInit();
          DataSet.AcceptChanges();
        }
      }
    }

    /// <summary>
    /// Returns z if x equals y, otherwise x.
    /// </summary>
    private object ReturnZIfXEqualsY(object x, object y, object z)
    {
      // For object operands, == compares references, so two boxed decimals with the same value
      // match only through Equals. Example: x boxed 10 and y boxed 10 are different references but
      // Equals is true, so z is returned. Two nulls match through the reference test.
      if (x == y || (x != null && y != null && x.Equals(y)))
      {
        return z;
      }
      return x;
    }

    /// <summary>
    /// OnSave.
    /// </summary>
    protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
    {
      string callerName = string.Format("OracleUILQueueTableDesigner.OnSave {0}", this.Caption);
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
         callerName, "Begin saving changes", 0, null);

      string dirtyFileName = string.Empty;

      // If another open designer with this id has unsaved changes, the save stops with error code
      // 1 carrying that designer's file name.
      if (OracleUILHelper.IsDesignerOpen(OracleUILDocDataBase.GetDocId(m_drGen[Name] as string,
                                                     m_drGen[Schema] as string, TypeIDForDoc,
                                                     ConnCtx.UILConn.Id),
            out dirtyFileName, this))
      {
        OnSaveError(eventArgs, 
          new OracleUILQueueTableDesignerError(this, 1, dirtyFileName, null, false, null, false));
        return;
      }

      try
      {
        // A connection failure is reported as error code 2 and the save stops before anything is
        // written.
        ConnCtx.UILConn.Open();
      }
      catch (Exception exp)
      {
        OracleSVCDbg.WriteLine(exp.Message);
        OnSaveError(eventArgs, 
          new OracleUILQueueTableDesignerError(this, 2,
          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), 
          OracleSVCRes.GetString(OracleRESStr.MsgConnectionError)),
          null, false, exp, true));
        return;
      }

      bool bSuccess = false;
      // This flag is never set to false here, so the result footer and the follow-up refresh
      // always run in the finally block.
      bool bDisplayOutputHeaderFooter = true;
      Cursor cc = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      // STEP 1: Do the actual save of data
      try
      {
        // EndEdit commits any pending edit in each row before copying, so the copy holds the
        // values last entered on the pages.
        DataSet.Tables[General].Rows[0].EndEdit();    
        DataSet.Tables[QTable].Rows[0].EndEdit();
        DataSet.Tables[QTableStorageOptions].Rows[0].EndEdit();
        
        // DataSet.Copy keeps each row's original and current versions, so GetChangedColumns on the
        // copied options row still sees what changed.
        DataSet tmpDS = DataSet.Copy(); // copy so we still have an original to check
        DataRow drTmpGen = tmpDS.Tables[General].Rows[0];
        DataRow drTmpQTable = tmpDS.Tables[QTable].Rows[0];
        DataRow drTmpQStoTable = tmpDS.Tables[QTableStorageOptions].Rows[0];

        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSavingToDatabase),
                                                                        OracleUIVHelper.FormatIdentifier((string)drTmpGen[Schema], (string)drTmpGen[Name])));
        QueueTable qt = null;
        string queueTableName = (string)m_drGen[Name];
        string  ownerSchema   = (string)m_drGen[Schema];
        // get queue table if the designer is created through edit
        if (!IsNew)
        {
          // Existing tables are looked up by the current name and schema. A null result, or a new
          // designer, leads to a fresh QueueTable on the owner schema.
          qt = m_connCtx.GetQueueTable(queueTableName, ownerSchema);
        }
        // if SYS/SYSTEM does not have perm on queue table,
        // qt will be null or user may have chosen to start from scratch 
        // change the queue table from unmanaged to managed,
        // in that case create new QueueTable
        // or check for IsNew
        if (qt == null)
        {
          qt = new QueueTable(m_connCtx.OmoSchema);
        }
        else
        {
          qt = qt.Clone();
        }

        // check if the queue table already exists and is being altered
        if (qt.State == ObjectState.InDatabase)
        {
          qt = qt.Clone();
          try
          {
            // Don't call Alter if none of the columns has changed.
            if (GetChangedColumns(drTmpQTable).Count > 0)
            {
              // apply the comments
              qt.Comment = (string)drTmpQTable[Comments];
              // The alter SQL is shown in the output pane before it is executed.
              OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(qt.GetAlterSQL(OracleUILConn.AppendSchemaName));
              qt.Alter(OracleUILConn.AppendSchemaName);
              // Written to the designer's own DataSet, not to the copy.
              this.DataSet.Tables[QTable].Rows[0][IsNewQTable] = false;
            }
          }
          catch (Exception exp)
          {
            OracleSVCDbg.WriteLine("Exception while Altering Queue Table.");
            OracleSVCDbg.WriteStackTrace();
            OracleSVCDbg.WriteLine(exp);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
               callerName, String.Format("Excpetion when altering Queue Table {0}.{1}",
               qt.OwnerSchemaName, qt.Name), 0, exp);
            // An alter failure becomes a code 1 error with text built by PrepareAQErrorMessages,
            // and the save ends.
            OnSaveError(eventArgs, new OracleUILQueueTableDesignerError(this,
                1, PrepareAQErrorMessages(string.Format(OracleSVCRes.GetString
                (OracleRESStr.MsgErrorSaving), exp.Message), exp)));
            return;
          }
        }
        else
        {
          // A designer opened on an existing table whose object is no longer in the database
          // reports code 2 with a confirmation message. If OnSaveError returns false the save
          // stops; otherwise the table is created from the rows.
          if (!this.IsNew) // check if queue table still exists
          {
            if (!OnSaveError(eventArgs, 
              new OracleUILQueueTableDesignerError(this, 2,
              String.Format(OracleSVCRes.GetString(
              OracleRESStr.MsgSchemaObjectNoLongerExists), ownerSchema + "." + queueTableName),
              String.Format(OracleSVCRes.GetString(
              OracleRESStr.MsgConfirmSaveNotExist), ownerSchema + "." + queueTableName),
              true, null, false)))
            {
              return;
            }          
          }

          try
          {
            // configure the queue table with the new settings
            SaveQueueTableProperties(drTmpGen, drTmpQTable, drTmpQStoTable, qt);
            // create new one
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(qt.GetCreateSQL(OracleUILConn.AppendSchemaName,
                               (bool)drTmpQTable[MultiConsumer], (bool)drTmpQTable[Secure]));
            qt.Create(OracleUILConn.AppendSchemaName, (bool)drTmpQTable[MultiConsumer], (bool)drTmpQTable[Secure]);
            DataSet.Tables[QTable].Rows[0][IsNewQTable] = true;
          }
          catch (Exception exp)
          {
            OracleSVCDbg.WriteLine("Exception while Creating Queue Table.");
            OracleSVCDbg.WriteStackTrace();
            OracleSVCDbg.WriteLine(exp);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
               callerName, String.Format("Excpetion when creating Queue Table {0}.{1}",
               qt.OwnerSchemaName, qt.Name), 0, exp);
            OnSaveError(eventArgs, new OracleUILQueueTableDesignerError(this,
                1, PrepareAQErrorMessages(string.Format(OracleSVCRes.GetString
                (OracleRESStr.MsgErrorSaving), exp.Message), exp)));
            return;
          }
        }
        // After either path succeeds, the create flags are cleared, which also makes IsNew false.
        // AcceptChanges turns the saved values into originals, and the caption and id are rebuilt
        // from the saved name and schema.
        m_drGen[Create] = false;
        m_drQTable[Create] = false;
        m_drQStoTable[Create] = false;
        DataSet.AcceptChanges();
        bSuccess = true;
        UpdateCaption(ConnCtx, (string)m_drGen[Name], (string)m_drGen[Schema]);
        UpdateId();
      }
      finally
      {
        if (bDisplayOutputHeaderFooter)
        {
          //display success or failure depending on whether we
          //succeeded or which errors were not continuable
          if (bSuccess)
          {
            WriteToOutputWindow(OracleRESStr.MsgSuccess, "0", "0");
          }
          else
          {
            OracleUILDocDataError fatalDocError = null;
            // fatalDocError ends up as the last error in eventArgs.Errors whose Continue is false.
            // Its text is written after the failure line.
            foreach(OracleUILDocDataError docError in eventArgs.Errors)
            {
              if (!docError.Continue)
              {
                fatalDocError = docError;
              }
            }

            WriteToOutputWindow(OracleRESStr.MsgFailed, 1, "0");
            if (fatalDocError != null)
            {
              WriteToOutputWindow(fatalDocError.Text);
            }
          }
          OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

          // STEP 2: Do a Refresh to make sure data being displayed is what is 
          // actually in the database.
          if (bSuccess)
          {
            try
            {
              // Refresh(true) reloads the rows from the database after a successful save.
              // Exceptions there are only logged, so the save still counts as done.
              Refresh(true);
            }
            catch (Exception exp)
            {
              OracleSVCDbg.WriteLine("Exception during Refresh after Save.");
              OracleSVCDbg.WriteStackTrace();
              OracleSVCDbg.WriteLine(exp);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
              callerName, "Exception during refresh after save", 0, exp);
            }
          }
        }

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
           callerName, "End saving changes", 0, null);
        // The cursor saved before the save is restored on every path, including early returns
        // inside the try.
        Cursor.Current = cc;
      }
    }

    /// <summary>
    /// Constructs QueueTable create or alter (if already created) sql statements.
    /// </summary>
    /// <param name="errorMessage">errorMessage</param>
    public override StringBuilder OnCreateSqlStmt(out string errorMessage)
    {
      string callerName = string.Format("OracleUILQueueTableDesigner.OnCreateSqlStmt {0}", this.Caption);
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
      callerName, "Begin generating create or alter SQL statements for Queue Table", 0, null);

      errorMessage = string.Empty;
      StringBuilder sql = new StringBuilder(1024);

      // With no changes, the empty builder goes through PrepareQuery and the connection is not
      // touched.
      if (!this.IsDirty)
      {
        return PrepareQuery(sql.ToString());
      }

      try
      {
        // A connection failure is logged and empty text is returned; errorMessage stays empty in
        // that case.
        ConnCtx.UILConn.Open();
      }
      catch (Exception exp)
      {
      
        OracleSVCDbg.WriteLine("Exception while opening connection.");
        OracleSVCDbg.WriteStackTrace();
        OracleSVCDbg.WriteLine(exp);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
        callerName, "Exception while opening connection", 0, exp);
        return PrepareQuery(sql.ToString());
      }

      DataRow drTmpGen = null;
      DataRow drTmpQTable = null;
      DataRow drTmpQStoTable = null;
      DataSet tmpDS = null;
      string queueTableName, ownerSchema;
      QueueTable qt = null;

      // Same commit and copy steps as OnSave, so the generated script follows the same rules as a
      // real save without executing it.
      this.DataSet.Tables[General].Rows[0].EndEdit();    
      this.DataSet.Tables[QTable].Rows[0].EndEdit();
      this.DataSet.Tables[QTableStorageOptions].Rows[0].EndEdit();

      tmpDS = this.DataSet.Copy(); // copy so we still have an original to check
      drTmpGen = tmpDS.Tables[General].Rows[0];
      drTmpQTable = tmpDS.Tables[QTable].Rows[0];
      drTmpQStoTable = tmpDS.Tables[QTableStorageOptions].Rows[0];

      try
      {
        queueTableName = (string)m_drGen[Name];
        ownerSchema   = (string)m_drGen[Schema];
        // get queue table if the designer is created through edit
        if (!IsNew)
        {
          qt = m_connCtx.GetQueueTable(queueTableName, ownerSchema);
        }
        // if SYS/SYSTEM does not have perm on queue table,
        // qt will be null or user may have chosen to start from scratch 
        // change the queue table from unmanaged to managed,
        // in that case create new QueueTable
        // or check for IsNew
        if (qt == null)
        {
          qt = new QueueTable(m_connCtx.OmoSchema);
        }
        else
        {
          qt = qt.Clone();
        }

        // check if the queue table already exists and is being altered
        if (qt.State == ObjectState.InDatabase)
        {         
          // Don't call Alter if none of the columns has changed.
          if (GetChangedColumns(drTmpQTable).Count > 0)
          {
            // apply the comments
            qt.Comment = (string)drTmpQTable[Comments];
            sql.Append(AppendSemiColonAndForwardSlash(qt.GetAlterSQL(OracleUILConn.AppendSchemaName)));
          }
        }
        else
        {
          // configure the queue table with the new settings
          SaveQueueTableProperties(drTmpGen, drTmpQTable, drTmpQStoTable, qt);
          // Create path: the object is filled from the copied rows, and MultiConsumer and Secure
          // go to GetCreateSQL as arguments.
          sql.Append(AppendSemiColonAndForwardSlash(qt.GetCreateSQL(OracleUILConn.AppendSchemaName,
                     (bool)drTmpQTable[MultiConsumer], (bool)drTmpQTable[Secure])));
        }
      }
      catch (Exception exp)
      {
        // The exception message goes to errorMessage. Whatever was appended before the failure is
        // still returned.
        errorMessage = exp.Message;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
           callerName, "Exception when generating create or alter SQL statements for Queue Table", 0, exp);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
        callerName, "End generating create or alter SQL statements for Queue Table", 0, null);
      }

      return PrepareQuery(sql.ToString());
    }

    /// <summary>
    /// Copies the general and options rows onto the QueueTable object, then the storage row through
    /// SaveQueueTableStorageProperty. The storage call comes after the names are set, because its
    /// tablespace fallback looks up the owner by qt.OwnerSchemaName.
    /// </summary>
    private void SaveQueueTableProperties(DataRow qtGenRow, DataRow qtOptionRow,
                                   DataRow qtStorageRow, QueueTable qt)
    {
      // before saving, make it looks like SQL id from SqlBuilder
      qt.OwnerSchemaName = String.Format("\"{0}\"", (string)qtGenRow[Schema]);
      // Schema and name are both wrapped in double quotes, so schema HR and name QT1 become "HR"
      // and "QT1".
      qt.Name = String.Format("\"{0}\"", (string)qtGenRow[Name]);
      // General
      if ((bool)qtGenRow[IsSimple])
      {
        // When IsSimple is true, the payload type comes from the row. Otherwise the payload is
        // UDT, with owner and type joined by FormatIdentifier, and the PayloadType column is
        // ignored.
        qt.PayloadType = (QueuePayloadType)qtGenRow[PayloadType];
      }
      else // object
      {
        qt.PayloadType = QueuePayloadType.UDT;
        qt.PayloadUDTType = OracleUIVHelper.FormatIdentifier((string)qtGenRow[PayloadUDTTypeOwner],
                                                              (string)qtGenRow[PayloadUDTType]);
      }
      // Queue Options
      qt.MessageGrouping = (QTMessageGrouping)qtOptionRow[MsgGrouping];
      qt.SortList = (QTSortList)qtOptionRow[SortList];
      qt.Compatible = (QTCompatible)qtOptionRow[Compatible];
      qt.Comment = (string)qtOptionRow[Comments]; 
      SaveQueueTableStorageProperty(qt, qtStorageRow, qtStorageRow.Table.Columns);
    }

    /// <summary>
    /// Walks every column of the storage table; the row parameter named drGen is the storage row. A
    /// DBNull value takes the value from sc, a new StorageClause, otherwise the row value is used,
    /// and both go into qt.StorageClause. cnt counts the columns that match a case. The default
    /// case takes one back off, so Create is not counted.
    /// </summary>
    private bool SaveQueueTableStorageProperty(QueueTable qt, DataRow drGen, ICollection dcs)
    {
      int cnt = 0;
      StorageClause sc = new StorageClause();
      StorageClause storageClause = qt.StorageClause;

      // A continue inside the switch moves on to the next column of the foreach, skipping the
      // break; both end the current column's iteration.
      foreach (DataColumn dc in dcs)
      {
        object val = drGen[dc];
        string colName = dc.ColumnName;
        cnt++;
        switch (colName)
        {
          case Tablespace:
            if (val == DBNull.Value)
            {
              // A DBNull tablespace takes the owner's default tablespace from GetUsers. The lookup
              // key is qt.OwnerSchemaName, which SaveQueueTableProperties has already wrapped in
              // double quotes.
              qt.TableSpaceName = (m_connCtx.GetUsers(false))[
                                   qt.OwnerSchemaName].DefaultTableSpace;
              continue;
            }
            qt.TableSpaceName = (string)val;
            break;
          
          case PctFree:
            if (val == DBNull.Value)
            {
              storageClause.PercentFree = sc.PercentFree;
              continue;
            }
            storageClause.PercentFree = (decimal)val;
            break;
          
          case PctUsed:
            if (val == DBNull.Value)
            {
              storageClause.PercentUsed = sc.PercentUsed;
              continue;
            }
            storageClause.PercentUsed = (decimal)val;
            break;
          
          case InitTrans:
            if (val == DBNull.Value)
            {
              storageClause.InitialTransactions = sc.InitialTransactions;
              continue;
            }
            storageClause.InitialTransactions = (decimal)val;
            break;

          case MaxTrans:
            if (val == DBNull.Value)
            {
              storageClause.MaxTransactions = sc.MaxTransactions;
              continue;
            }
            storageClause.MaxTransactions = (decimal)val;
            break;
                    
          // The extent value and its unit are read together. This case runs once for each of the
          // two columns with the same result. If either cell is DBNull, both value and unit fall
          // back to sc.
          case InitExt :
          case InitExtUnit:
            if (drGen[InitExt] == DBNull.Value || drGen[InitExtUnit] == DBNull.Value)
            {     
              storageClause.PhysicalAttributes.InitialExtent = sc.PhysicalAttributes.InitialExtent;
              storageClause.PhysicalAttributes.InitialExtentUnit = sc.PhysicalAttributes.InitialExtentUnit;
              continue;
            }
            storageClause.PhysicalAttributes.InitialExtent = (decimal)drGen[InitExt];
            // An empty unit means bytes, "K" means kilobytes, and any other text, "M" included,
            // means megabytes. For example, InitExt 64 with unit "K" becomes 64 kilobytes.
            storageClause.PhysicalAttributes.InitialExtentUnit = ((string)drGen[InitExtUnit] == string.Empty) ?
                                                  MemoryUnit.Bytes : 
                                                  ((string)drGen[InitExtUnit] == ExtUnitKilobyte) ?
                                                      MemoryUnit.KiloBytes : MemoryUnit.MegaBytes;
            break;

          case NextExt :
          case NextExtUnit:
            if (drGen[NextExt] == DBNull.Value || drGen[NextExtUnit] == DBNull.Value)
            {
              storageClause.PhysicalAttributes.NextExtent = sc.PhysicalAttributes.NextExtent;
              storageClause.PhysicalAttributes.NextExtentUnit = sc.PhysicalAttributes.NextExtentUnit;
              continue;
            }
            storageClause.PhysicalAttributes.NextExtent = (decimal)drGen[NextExt];
            // Same unit mapping as the initial extent: empty means bytes, the kilobyte constant
            // means kilobytes, and anything else means megabytes.
            storageClause.PhysicalAttributes.NextExtentUnit = ((string)drGen[NextExtUnit] == string.Empty) ?
                                                MemoryUnit.Bytes :
                                                ((string)drGen[NextExtUnit] == ExtUnitKilobyte) ?
                                                    MemoryUnit.KiloBytes : MemoryUnit.MegaBytes;
            break;
                       
          case MinExt:
            if (val == DBNull.Value)
            {
              storageClause.PhysicalAttributes.MinimumExtents = sc.PhysicalAttributes.MinimumExtents;
              continue;
            }
            storageClause.PhysicalAttributes.MinimumExtents = (decimal)val;
            break;

          case MaxExt:
            // DBNull clears the unlimited flag and takes sc's maximum. decimal.MaxValue, as
            // written by OnRefresh for unlimited, sets only the unlimited flag and leaves
            // MaximumExtents unchanged.
            if (val == DBNull.Value)
            {
              storageClause.PhysicalAttributes.UnlimitedMaximumExtents = false;
              storageClause.PhysicalAttributes.MaximumExtents = sc.PhysicalAttributes.MaximumExtents;
              continue;
            }
            if ((decimal)val == decimal.MaxValue)
            {
              storageClause.PhysicalAttributes.UnlimitedMaximumExtents = true;
              continue;
            }
            storageClause.PhysicalAttributes.UnlimitedMaximumExtents = false;
            storageClause.PhysicalAttributes.MaximumExtents = (decimal)val;
            break;

          case PctInc:
            if (val == DBNull.Value)
            {
              storageClause.PhysicalAttributes.PercentIncrease = sc.PhysicalAttributes.PercentIncrease;
              continue;
            }
            storageClause.PhysicalAttributes.PercentIncrease = (decimal)val;
            break;

          case FreeLists:
            if (val == DBNull.Value)
            {
              storageClause.FreeLists = sc.FreeLists;
              continue;
            }
            storageClause.FreeLists = (decimal)val;
            break;
          
          case FreeListGroups:
            if (val == DBNull.Value)
            {
              storageClause.FreeListGroups = sc.FreeListGroups;
              continue;
            }
            storageClause.FreeListGroups = (decimal)val;
            break;

          case BufferPool:
            // A Default buffer pool is replaced by sc's value only while the general row, read
            // from m_drGen rather than a copy, is still marked Create. Otherwise the chosen pool
            // is written even when it is Default.
            if ((Oracle.Management.Omo.BufferPool)val == Oracle.Management.Omo.BufferPool.Default && (bool)m_drGen[Create])
            {
              storageClause.BufferPool = sc.BufferPool;
              continue;
            }
            storageClause.BufferPool = (BufferPool)val;
            break;

          case Logging:
            if (val == DBNull.Value)
            {
              storageClause.PhysicalAttributes.DefaultLogging = sc.PhysicalAttributes.DefaultLogging;
              storageClause.PhysicalAttributes.Logging = sc.PhysicalAttributes.Logging;
              continue;
            }
            // An explicit logging choice turns DefaultLogging off, so the stored Logging value is
            // used.
            storageClause.PhysicalAttributes.DefaultLogging = false;
            storageClause.PhysicalAttributes.Logging = (bool)val;
            break;

          default:
            cnt--;
            continue;
        }
      }

      // set it only if there is something to set
      if (cnt > 0)
      {
        // storageClause is the object read from qt.StorageClause at the start, now assigned back
        // after the column updates.
        qt.StorageClause = storageClause;
      }
      // True whenever at least one storage column other than Create exists, whatever the values
      // were.
      return (cnt > 0);
    }

    /// <summary>
    /// Compares the Current and Original versions of each column in the row. The row needs an
    /// original version, which the AcceptChanges calls provide. The reference test comes first, so
    /// DBNull on both sides matches at once. Otherwise Equals decides: original Comments "a" and
    /// current "b" puts Comments in the list.
    /// </summary>
    private ICollection GetChangedColumns(DataRow dr)
    {
      ArrayList changes = new ArrayList();
      object cVal, oVal;
      foreach (DataColumn dc in dr.Table.Columns)
      {
        cVal = dr[dc, DataRowVersion.Current];
        oVal = dr[dc, DataRowVersion.Original];
        if (cVal != oVal)
        {
			if (cVal == null || !cVal.Equals(oVal))
			{
				changes.Add(dc);
			}
        }
      }
      return changes;
    }

	/// <summary>
	/// Reset the IsNewQTable flag.
	/// Used by OracleUILQueueTableOptionsUI to reset the flag
	/// programatically.
	/// </summary>
    public void ResetIsNewQTableInfoInDataSet(bool value)
    {
      // AcceptChanges commits every pending change in the DataSet, not just this flag, so any
      // other edits also become originals and stop counting as changes.
      DataSet.Tables[QTable].Rows[0][IsNewQTable] = value;
      DataSet.AcceptChanges();
    }

    public override string GetObjectName()
    {
      // Reads the name straight from the DataSet rather than through m_drGen.
      return (string)DataSet.Tables[General].Rows[0][Name];
    }

    /// <summary>
    /// Mark DBObject as dirty
    /// This is for DBObjects that need to be refreshed but are not created via a separate
    /// Launch method.
    /// </summary>
    public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
    {
      string name = (string)m_drGen[Name];
      string schema = (string)m_drGen[Schema];
      try
      {
        // New tables skip the reload. For existing ones, the connection's queue table list is
        // reloaded, then the object is initialized if needed and refreshed; a missing object is
        // left alone.
        if (!this.IsNew)
        {
          m_connCtx.GetQueueTables(true, false);
          QueueTable qt = m_connCtx.GetQueueTable(name, schema);
          if (qt != null)
          {
            if (!qt.IsInitialized)
            {
              qt.Initialize();
            }
            qt.Refresh();
          }
        }
      }
      catch (Exception exp)
      {
        OracleSVCDbg.WriteLine(exp);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
        String.Format("OracleUILQueueTableDesigner.OnRefreshDBObject for queue table designer: {0}", 
        Caption), String.Format("Exception when refreshing queue "
        + "table object: {0}.{1}", schema, name), 0, exp); 
        // The exception is logged, then thrown again to the caller.
        throw exp;
      }
    }
  }
}
