/*
 * Lets Visual Studio pick database references and run-on connections, generate CREATE scripts for
 * database objects through the Omo object model, save them as .sql files in a database project,
 * and run scripts through a native OracleSVCSqlplus context on a background thread. Script
 * generation runs through a delegate's BeginInvoke while a modal progress dialog waits; the
 * completion callback hands back the text and closes the dialog. Script execution uses a
 * BackgroundWorker, and m_bgWorker being non-null is what marks a run as in progress. Several
 * fields are shared across threads: m_sqlPlusCtx is read by CancelScriptRun, the m_generate*
 * fields carry results back from generation, and the m_sqlParam* fields pass a prompted value
 * between a waiting thread and a posted shell command.
 */
using System.ComponentModel;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell;
using System;
using System.Windows.Forms;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections.Specialized;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;

namespace Oracle.VsDevTools
{

  /// <summary>
  /// Keeps per-instance state for at most one script run and one script generation at a time,
  /// because the run, the generation and the parameter handshake each use a single set of fields.
  /// </summary>
  public sealed class OracleUILDBProjectServices : IOracleDBProject
  {
    /// <summary>
    /// Non-null from the start of ExecuteScript until the completion handler runs; ExecuteScript
    /// refuses a second run and IsScriptRunning reports true while it is set.
    /// </summary>
    BackgroundWorker m_bgWorker;
    /// <summary>
    /// Cleared by OnGenerateScriptAsyncCompletion and CancelGenerateCreateScript; the completion
    /// callback only calls EndInvoke while this is still set, so a cancel makes it skip collecting
    /// the result.
    /// </summary>
    GenerateScriptAsyncMethodDelegate m_generateScriptDelegate;
    IAsyncResult m_generateScriptAsyncResult;
    /// <summary>
    /// Receives the generated SQL through EndInvoke in the completion callback and is what
    /// GenerateCreateScriptAsync returns; null after a cancel or a failed generation.
    /// </summary>
    ICollection m_generatedScriptText;
    /// <summary>
    /// Set by InitializeOmoObject when an object is missing or deleted, possibly on the generation
    /// thread; read back on the calling thread to decide whether to show an error box.
    /// </summary>
    string m_generateScriptError;

    /// <summary>
    /// The dialog shown while generation runs; the completion callback sets its CloseFlag to true
    /// so the dialog knows the work has ended.
    /// </summary>
    OracleUILProgressDlg m_progressDlg;

    public OracleUILDBProjectServices()
    {
      // No native context exists until ExecuteAsyncSQLScriptMethod creates one, so CancelScriptRun
      // has nothing to cancel before then.
      m_sqlPlusCtx = IntPtr.Zero;
    }

    #region IOracleDBProject implementation
    /// <summary>
    /// Existing reference names and connection strings arrive as newline-separated lists. On
    /// cancel, or when the choice duplicates an existing reference, both outputs come back as empty
    /// strings.
    /// </summary>
    public void LaunchAddDatabaseReferenceDialog(int noTempSolution, string existingdbrefnames, string existingdbrefs, out string dbrefname, out string dbrefconnstr)
    {
      // Every exit path, a swallowed user cancel included, starts from empty strings rather than
      // unassigned outputs.
      dbrefname     = String.Empty;
      dbrefconnstr  = String.Empty;

      // "A\nB" splits into ["A","B"]; a trailing newline adds an empty last entry. Null or empty
      // input gives an empty array, so the duplicate loops below run zero times.
      string[] RefNames;
      if (existingdbrefnames != null && !existingdbrefnames.Equals(String.Empty))
        RefNames  = existingdbrefnames.Split( '\n' );
      else
        RefNames  = new string[0];
 
      string[] RefConStrs;
      if (existingdbrefs != null && !existingdbrefs.Equals(String.Empty))
        RefConStrs  = existingdbrefs.Split( '\n' );
      else
        RefConStrs  = new string[0];

      // A nonzero flag becomes true for CreateOE.
      OracleUILGlobal.CreateOE(noTempSolution != 0 ? true : false);
      OracleUILAddDBRefDialog dlg = new OracleUILAddDBRefDialog(RefNames, RefConStrs);
      try
      {
        // When the add-reference dialog has connections to offer, it does the selection itself;
        // otherwise the add-connection dialog is opened directly and duplicates are checked here
        // instead.
        if (dlg.Connections.Length > 0)
        {
          dlg.Run();

          dbrefname     = dlg.DBRefName;
          dbrefconnstr  = dlg.DBRefConnStr;
        }
        else
        {
          // The flag stays set only while the add-connection dialog runs; the finally block clears
          // it on every exit, exceptions included.
          OracleProviderInterfaceUtilities.IsdbProjRef = true;

          Guid connSvcGuid = Guid.Empty;
          OracleProviderInterfaceUtilities.LaunchAddConnectionDialog(true, out dbrefname, out connSvcGuid);

          // A null name means the dialog produced no connection, so both outputs are normalized to
          // empty.
          if (dbrefname == null)
          {
            dbrefname     = String.Empty;
            dbrefconnstr  = String.Empty;
          }
          else
          {
            string displayConnStr;
            OracleProviderInterfaceUtilities.GetConnectionString(dbrefname, out dbrefconnstr, out displayConnStr);
            if (dbrefconnstr == null)
              dbrefconnstr  = String.Empty;
          }

          // The name match ignores case through ToLower, so "Db1" rejects an existing "DB1"; the
          // first hit shows the error, clears both outputs and stops the loop.
          if (dbrefname != String.Empty)
          {
            foreach (String str in RefNames)
            {
              if (dbrefname.ToLower() == str.ToLower())
              {
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                  OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                  String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDuplicateDBRefName), dbrefname),
                  0,
                  OracleVSGMsgBoxBtns.Ok,
                  OracleVSGMsgBoxBtn.Ok,
                  OracleVSGMsgBoxIcon.Critical);

                dbrefconnstr  = String.Empty;
                dbrefname     = String.Empty;
                break;
              }
            }
          }

          // Skipped when the name check already cleared the outputs. Each existing string is
          // parsed and compared with CompareConnectionStrings, so two strings can count as equal
          // even when their text differs.
          if (dbrefconnstr != String.Empty)
          {
            bool validationStatus = false;
            foreach (String str in RefConStrs)
            {
              CompareConnectionStrings(out validationStatus, dbrefconnstr, str);
              if (validationStatus == true)
              {
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                  OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                  String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDuplicateDBRef),str),
                  0,
                  OracleVSGMsgBoxBtns.Ok,
                  OracleVSGMsgBoxBtn.Ok,
                  OracleVSGMsgBoxIcon.Critical);

                dbrefconnstr  = String.Empty;
                dbrefname     = String.Empty;
                break;
              }
            }
          }
        }
      }
      catch (OracleIntEx x)
      {
        // user cancel is not an error
        if (x.ExType != OracleIntExType.UserCancel)
          throw x;
      }
      finally
      {
        // Runs after both dialog paths and after a rethrown exception.
        OracleProviderInterfaceUtilities.IsdbProjRef = false;
      }
    }

    /// <summary>
    /// Outputs describe the chosen target: connStrType 0 means connStr carries a usable connection
    /// string, and 1 means connName names a database reference while connStr stays empty.
    /// </summary>
    public void LaunchRunOnDialog( string existingdbrefs, string existingdbrefsconnstrs, string defaultdbref, string defaultdbrefconnstr,
                                   out string connName, out string connStr, out string displayConnStr, out uint connStrType)
    {
      connStr = String.Empty;
      connName = String.Empty;
      displayConnStr = String.Empty;
      connStrType = 0;

      // The object model is created lazily the first time it is needed.
      if (OracleUILGlobal.UILOE == null)
        OracleUILGlobal.CreateOE();

      OracleUILRunOnDlg dlg = new OracleUILRunOnDlg(OracleUILGlobal.VSGPkg, existingdbrefs, existingdbrefsconnstrs, defaultdbref, defaultdbrefconnstr);
      try
      {
        dlg.Run();
      }
      catch (OracleIntEx x)
      {
        // user cancel is not an error
        if (x.ExType != OracleIntExType.UserCancel)
          throw x;

        // A user cancel leaves all four outputs at the empty defaults set above.
        return;
      }

      OracleUILRunOnDlgConnType connType = dlg.GetSelConnectionType();

      // Explorer connections return both the string and the connection name.
      if (connType == OracleUILRunOnDlgConnType.ExplorerConnection)
      {
        connStr = dlg.GetSelConnectionString();
        connName = dlg.GetSelConnection();
        connStrType = 0;
      }
      else if ( (connType == OracleUILRunOnDlgConnType.DatabaseReference) ||
                (connType == OracleUILRunOnDlgConnType.DefaultDatabaseReference) )
      {
        // Database references return only their name; resolving it is left to the caller.
        connName = dlg.GetSelConnection();
        connStr = string.Empty;
        connStrType = 1;
      }
      else if (connType == OracleUILRunOnDlgConnType.TemporaryReference)
      {
        // A temporary reference is created through the add-connection dialog, its connection
        // string is read, and then the name is cleared so the caller sees it as a bare connection
        // string (type 0). If the dialog returns a null name, connName stays null and the other
        // outputs stay empty.
        OracleProviderInterfaceUtilities.IsdbProjRef = true;

        Guid connSvcGuid = Guid.Empty;
        bool foundObjInSE = OracleProviderInterfaceUtilities.LaunchAddConnectionDialog(true, out connName, out connSvcGuid);

        // Cleared as soon as the dialog returns, before any further calls.
        OracleProviderInterfaceUtilities.IsdbProjRef = false;

        if (connName != null)
        {
          OracleProviderInterfaceUtilities.GetConnectionString(connName, out displayConnStr, out connStr);
          if (connStr == null)
          {
            connStr = String.Empty;
            displayConnStr = String.Empty;
          }

          // When LaunchAddConnectionDialog returned true, the connection is removed from Server
          // Explorer again, so the temporary reference does not stay behind.
          if (foundObjInSE == true)                                            
          {
            OracleProviderInterfaceUtilities.RemoveSEConnection(connName);
          }

          connName = String.Empty;
          connStrType = 0;
        }
      }
    }

    /// <summary>
    /// The string name is mapped case-insensitively to the enum; an unrecognized name becomes
    /// Unknown, which the main overload's default branch answers with null.
    /// </summary>
    public ICollection GenerateCreateScript(OracleUILConnCtx connCtx, string[] objectNames, string objectOwner, string strObjectType)
    {
      OracleUILObjectType objectType = ParseOracleUILObjectType(strObjectType);
      return GenerateCreateScript(connCtx, objectNames, objectOwner, objectType);
    }

    /// <summary>
    /// Returns a list of SQL lines ready for WriteSQLToFile, or null when the object no longer
    /// exists (with m_generateScriptError set) or the type is not handled. Users and roles take a
    /// dedicated helper; every other type fetches the object by name and owner, initializes it,
    /// gets its CREATE SQL plus a comment header, and hands both to AddToSQlList.
    /// </summary>
    public ICollection GenerateCreateScript(OracleUILConnCtx connCtx, string[] objectNames, string objectOwner, OracleUILObjectType objectType)
    {
      ArrayList generatedSQL = new ArrayList();
      if (objectType == OracleUILObjectType.User)
      {
        // Only objectNames[0] is used; it is converted from its Server Explorer identifier form to
        // the database form before indexing the user collection.
        User usr = connCtx.GetUsers(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objectNames[0])];
        if (InitializeOmoObject(connCtx, usr, objectNames[0], OracleSVCRes.GetString(OracleRESStr.NodeTypeUser)) == 0)
          return null;
        // The boolean tells the shared helper whether it is building a user (true) or a role
        // (false).
        generatedSQL = OracleUILHelper.GetSQLListForUserorRole(usr, true);
      }
      else if (objectType == OracleUILObjectType.Role)
      {
        Role role = connCtx.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objectNames[0])];
        if ( InitializeOmoObject(connCtx, role, objectNames[0], OracleSVCRes.GetString(OracleRESStr.NodeTypeRole)) == 0 )
          return null;
        generatedSQL = OracleUILHelper.GetSQLListForUserorRole(role, false);
      }
      else
      {
        // Defaults used by most cases: the queue cases switch addTerminator off because they embed
        // their own terminators.
        ICollection sqlCol = null;
        OmoObject objectInConn = null;
        String doCommentSql = string.Empty;
        bool appendExtraNewLine = false;
        bool addTerminator = true;
        StringBuilder tmpSQLs = new StringBuilder(500);
        // The "/" line that ends each statement block in the queue scripts.
        const string sqlplusTerminator = "/";

        switch (objectType)
        {
          // Each case follows the same sequence: comment header, lookup by name and owner,
          // InitializeOmoObject (returning null if the object is gone), then the CREATE SQL for
          // that object type.
          case OracleUILObjectType.Table:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetTable(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgTable)) == 0)
              return null;
            // Tables can produce several statements, so their collection is passed on as returned.
            sqlCol = ((TableViewBase)(TableBase)objectInConn).GetCreateSQLs(OracleUILConn.AppendSchemaName);
            break;
          case OracleUILObjectType.View:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetView(objectNames[0], objectOwner);
            if ( InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgView)) == 0 )
              return null;
            sqlCol = ((ViewBase)objectInConn).GetCreateSQLs(false, OracleUILConn.AppendSchemaName);
            break;
          case OracleUILObjectType.StoredProcedure:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetStoredProcedure(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgStoredProcedure)) == 0)
              return null;
            // A single statement is wrapped in a one-element array so AddToSQlList always receives
            // an ICollection.
            sqlCol = new string[] { ((StoredProcedure)objectInConn).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
            break;
          case OracleUILObjectType.Function:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetFunction(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgFunction)) == 0)
              return null;
            sqlCol = new string[] { ((Function)objectInConn).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
            break;
          case OracleUILObjectType.Sequence:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetSequence(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgSequence)) == 0)
              return null;
            sqlCol = new string[] { ((Sequence)objectInConn).GetCreateSQL(OracleUILConn.AppendSchemaName) };
            break;
          case OracleUILObjectType.Synonym:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetSynonym(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgSynonym)) == 0)
              return null;
            sqlCol = new string[] { ((Synonym)objectInConn).GetCreateSQL(OracleUILConn.AppendSchemaName) };
            break;
          case OracleUILObjectType.XMLSchema:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetXMLSchema(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgXmlSchema)) == 0)
              return null;
            sqlCol = new string[] { ((XMLSchema)objectInConn).GetRegisterSQL(OracleUILConn.AppendSchemaName) };
            break;
          case OracleUILObjectType.Package:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetPackage(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgPackage)) == 0)
              return null;
            sqlCol = new string[] { ((Oracle.Management.Omo.Package)objectInConn).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
            break;
          case OracleUILObjectType.PackageBody:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetPackageBody(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgPackageBody)) == 0)
              return null;
            sqlCol = new string[] { ((PackageBody)objectInConn).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
            break;
          case OracleUILObjectType.NestedTable:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetCollectionType(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgNestedTable)) == 0)
              return null;
            sqlCol = new string[] { ((CollectionType)objectInConn).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
            break;
          // Varrays use the same collection-type lookup as nested tables; only the label in the
          // error message differs.
          case OracleUILObjectType.Varray:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetCollectionType(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgVarray)) == 0)
              return null;
            sqlCol = new string[] { ((CollectionType)objectInConn).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
            break;
          case OracleUILObjectType.OBJECT:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetObjectType(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgOBJECT)) == 0)
              return null;
            sqlCol = new string[] { ((ObjectType)objectInConn).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
            break;
          case OracleUILObjectType.UDTTypeBody:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetObjectTypeBody(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgUDTTypeBody)) == 0)
              return null;
            sqlCol = new string[] { ((ObjectTypeBody)objectInConn).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
            break;
          // For triggers objectNames[0] is the table and objectNames[1] the trigger. The table is
          // validated first, then its triggers are searched by exact, case-sensitive name. If none
          // matches, sqlCol stays null and the comment empty when they reach AddToSQlList.
          case OracleUILObjectType.TableTrigger:
            TableBase tbl = connCtx.GetTable( objectNames[0], objectOwner );
            if (InitializeOmoObject(connCtx, tbl, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgTable)) == 0)
              return null;

            foreach (DMLTrigger trg in ((TableViewBase)tbl).Triggers)
            {
              if (trg.Name == objectNames[1])
              {
                if (InitializeOmoObject(connCtx, trg, trg.Name, OracleSVCRes.GetString(OracleRESStr.MsgTableTrigger)) == 0)
                  return null;

                doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[1], objectType);
                sqlCol = new string[] { ((SourceTypeBase)trg).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                // This break only leaves the foreach; the break after the loop ends the switch
                // case.
                break;
              }
            }
            break;
          case OracleUILObjectType.ViewTrigger:
            // Same lookup as the table trigger case, against the view's trigger list.
            ViewBase view = connCtx.GetView( objectNames[0], objectOwner );
            if (InitializeOmoObject(connCtx, view, objectNames[0], OracleSVCRes.GetString(OracleRESStr.MsgView)) == 0)
              return null;
            foreach (DMLTrigger trg in ((TableViewBase)view).Triggers)
            {
              if (trg.Name == objectNames[1])
              {
                if (InitializeOmoObject(connCtx, trg, trg.Name, OracleSVCRes.GetString(OracleRESStr.MsgViewTrigger)) == 0)
                  return null;

                doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[1], objectType);
                sqlCol = new string[] { ((SourceTypeBase)trg).GetCreateSQL(false, OracleUILConn.AppendSchemaName) };
                break;
              }
            }
            break;
          // Builds one script string: the queue, then each subscriber, then each propagation, each
          // followed by CRLF, "/", CRLF. A queue with one subscriber yields
          // "<queue>\r\n/\r\n<subscriber>\r\n/\r\n".
          case OracleUILObjectType.Queue:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetQueue(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.NodeTypeQueue)) == 0)
              return null;

            Oracle.Management.Omo.Queue queue = (Oracle.Management.Omo.Queue)objectInConn;
            // Resets the shared builder before reuse.
            tmpSQLs.Length = 0;
            tmpSQLs.Append(queue.GetCreateSQL(OracleUILConn.AppendSchemaName));
            tmpSQLs.Append("\r\n").Append(sqlplusTerminator).Append("\r\n");

            foreach (Subscriber aqsub in queue.Subscribers)
            {
              // Subscribers and propagations are initialized on demand before their SQL is read.
              if (!aqsub.IsInitialized)
                aqsub.Initialize();
              tmpSQLs.Append(aqsub.GetCreateSQL(false, OracleUILConn.AppendSchemaName));
              tmpSQLs.Append("\r\n").Append(sqlplusTerminator).Append("\r\n");
            }

            foreach (Propagation aqprop in queue.Propagations)
            {
              if (!aqprop.IsInitialized)
                aqprop.Initialize();
              tmpSQLs.Append(aqprop.GetCreateSQL(false, OracleUILConn.AppendSchemaName));
              tmpSQLs.Append("\r\n").Append(sqlplusTerminator).Append("\r\n");
            }
            sqlCol = new string[] { tmpSQLs.ToString() };
            appendExtraNewLine = false;
            // Terminators are already embedded, so AddToSQlList must not add another.
            addTerminator = false;
            break; //QUEUE
          case OracleUILObjectType.QueueTable:
            doCommentSql = OracleUILHelper.GetGeneratedComment(objectOwner, objectNames[0], objectType);
            objectInConn = connCtx.GetQueueTable(objectNames[0], objectOwner);
            if (InitializeOmoObject(connCtx, objectInConn, objectNames[0], OracleSVCRes.GetString(OracleRESStr.NodeTypeQueueTable)) == 0)
              return null;

            QueueTable qt = (QueueTable)objectInConn;
            tmpSQLs.Length = 0;
            // The queue table's own multi-consumer and secure settings are fed back into its
            // CREATE SQL.
            tmpSQLs.Append(qt.GetCreateSQL(OracleUILConn.AppendSchemaName, qt.IsMultiConsumer, qt.IsSecure));
            tmpSQLs.Append("\r\n").Append(sqlplusTerminator).Append("\r\n");
            sqlCol = new string[] { tmpSQLs.ToString() };
            appendExtraNewLine = false;
            addTerminator = false;
            break; //QUEUE TABLE
          // Types without a case here, such as Privilege, PluggableDB, TableTriggers and
          // ViewTriggers, are logged and yield null.
          default:
            OracleSVCDbg.WriteLine("Unhandled object type {0}.", objectType);
            return null;
        }   //end of switch cases

        // Merges the comment header and the statements into generatedSQL using the flags chosen
        // above.
        OracleUILHelper.AddToSQlList(sqlCol, doCommentSql, generatedSQL, appendExtraNewLine, addTerminator);
      }
      return generatedSQL;
    }

    /// <summary>
    /// Same case-insensitive type-name mapping as GenerateCreateScript; Unknown falls to the
    /// default branch and returns false.
    /// </summary>
    public bool AddScriptToProject(string projectName, ICollection scriptText, string scriptName, string scriptOwner, string scriptDataSource, string strObjectType)
    {
      OracleUILObjectType objectType = ParseOracleUILObjectType(strObjectType);
      return AddScriptToProject(projectName, scriptText, scriptName, scriptOwner, scriptDataSource, objectType);
    }

    /// <summary>
    /// Maps the object type to a folder path relative to the project directory, such as
    /// TableTrigger to "Tables\Triggers". Package and PackageBody share "Packages", and OBJECT and
    /// UDTTypeBody share "User Defined Types\Objects"; the next overload keeps their files apart
    /// with a "_body" suffix.
    /// </summary>
    public bool AddScriptToProject(string projectName, ICollection scriptText, string scriptName, string scriptOwner, string scriptDataSource, OracleUILObjectType objectType)
    {
      string folderName = String.Empty;
      switch (objectType)
      {
        case OracleUILObjectType.Table:
          folderName = "Tables";
          break;
        case OracleUILObjectType.View:
          folderName = "Views";
          break;
        case OracleUILObjectType.TableTrigger:
          folderName = @"Tables\Triggers";
          break;
        case OracleUILObjectType.ViewTrigger:
          folderName = @"Views\Triggers";
          break;
        case OracleUILObjectType.StoredProcedure:
          folderName = "Procedures";
          break;
        case OracleUILObjectType.Function:
          folderName = "Functions";
          break;
        case OracleUILObjectType.Sequence:
          folderName = "Sequences";
          break;
        case OracleUILObjectType.Synonym:
          folderName = "Synonyms";
          break;
        case OracleUILObjectType.XMLSchema:
          folderName = @"XML Schemas";
          break;
        case OracleUILObjectType.Package:
          folderName = "Packages";
          break;
        case OracleUILObjectType.PackageBody:
          folderName = "Packages";
          break;
        case OracleUILObjectType.NestedTable:
          folderName = @"User Defined Types\Nested Tables";
          break;
        case OracleUILObjectType.OBJECT:
          folderName = @"User Defined Types\Objects";
          break;
        case OracleUILObjectType.UDTTypeBody:
          folderName = @"User Defined Types\Objects";
          break;
        case OracleUILObjectType.Varray:
          folderName = @"User Defined Types\VARRAYs";
          break;
        case OracleUILObjectType.Privilege:
          folderName = @"Security\Permissions";
          break;
        case OracleUILObjectType.User:
          folderName = @"Security\Users";
          break;
        case OracleUILObjectType.Role:
          folderName = @"Security\Roles";
          break;
        case OracleUILObjectType.Queue:
          folderName = @"AQ\Queues";
          break;
        case OracleUILObjectType.QueueTable:
          folderName= @"AQ\Queue Tables";
          break;
        case OracleUILObjectType.PluggableDB:
          folderName = @"Pluggable Databases";
          break;
        default:
          OracleSVCDbg.WriteLine("Unhandled object type {0}.", objectType);
          return false;
      }

      return AddScriptToProject(projectName, folderName, scriptText, scriptName, scriptOwner, scriptDataSource, objectType);
    }

    /// <summary>
    /// Returns false when there is no script text (generation failed or was cancelled), when no
    /// project path can be built, or when writing or adding fails. The SQL is first written to a
    /// temporary file, and the project is then asked to add that file under the target name.
    /// </summary>
    public bool AddScriptToProject(string projectName,string fileFolder, ICollection scriptText, string scriptName, string scriptOwner, string scriptDataSource, OracleUILObjectType objectType)
    {
      if (scriptText == null)
        return false;

      // "EMP_PKG" as a package body becomes "EMP_PKG_body", so it does not collide with the spec's
      // file name in the shared folder.
      if (objectType == OracleUILObjectType.PackageBody || objectType == OracleUILObjectType.UDTTypeBody)
        scriptName += "_body";

      string filePath = GetObjectFilePath(scriptName, scriptOwner, scriptDataSource, fileFolder, projectName);

      // An empty path means the project folder was missing; GetObjectFilePath has already warned
      // the user.
      if (filePath == String.Empty)
        return false;

      string tempFilePath = Path.GetTempFileName();

      // WriteSQLToFile shows its own error box before returning false.
      if ( !WriteSQLToFile(tempFilePath, scriptText) )
        return false;

      // AddItemToProjectHierarchy returns the new item id, or 0 on failure, so any nonzero value
      // counts as success.
      bool retVal = ( AddItemToProjectHierarchy(tempFilePath, filePath, fileFolder, projectName) != 0 );
      File.Delete(tempFilePath);
      return retVal;
    }

    /// <summary>
    /// Returns 1 when the object can be used, initializing it only if needed. Returns 0 for a null
    /// or deleted object and stores a message naming it as, for example, "Table@HR" for type
    /// "Table" on connection "HR".
    /// </summary>
    public int InitializeOmoObject(OracleUILConnCtx connCtx, OmoObject omoObj, string objectName, string objectType)
    {
      if (omoObj == null || OracleUILHelper.IsObjectDeleted(omoObj))
      {
        m_generateScriptError = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists),
                                              objectName,
                                              objectType + "@" + connCtx.UILConn.Name);

        return 0;
      }

      if (!omoObj.IsInitialized)
        omoObj.Initialize();

      return 1;
    }

    /// <summary>
    /// Returns the captions of database projects in the open solution. The result is empty when the
    /// solution service is unavailable, no solution is open, or enumeration fails.
    /// </summary>
    public StringCollection GetDBProjectList()
    {
      StringCollection projList = new StringCollection();

      IVsSolution slnService = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
      if (slnService == null)
        return projList;

      // figure out what's currently open.
      object val = null;
      int retVal = slnService.GetProperty((int)__VSPROPID.VSPROPID_IsSolutionOpen, out val);
      // Debug assertions about the property's result; the bool cast below needs a boxed bool.
      OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(retVal));
      OracleSVCDbg.ThrowIf(val == null);
      OracleSVCDbg.ThrowIf(!(val is bool));
      if (!(bool)val)
        return projList;

      IEnumHierarchies ienumHierarchies;
      Guid dbProjGuid = OracleRESSat.guidDBProjectType;
      // The enumeration is filtered by the database project type guid; IsDBProject below checks
      // each hierarchy's class id again.
      retVal = slnService.GetProjectEnum((uint)__VSENUMPROJFLAGS.EPF_ALLINSOLUTION, ref dbProjGuid, out ienumHierarchies);

      if (retVal != OracleEXTCom.S_OK)
        return projList;

      uint count;
      IVsHierarchy[] iHierarchy = new IVsHierarchy[1];

      // Fetches one hierarchy per call and stops at the first result that is not S_OK or returns
      // no item.
      while ((ienumHierarchies.Next(1, iHierarchy, out count) == OracleEXTCom.S_OK) && (count == 1))
      {
        object projName;
        retVal = iHierarchy[0].GetProperty((uint)VSConstants.VSITEMID.Root, (int)__VSHPROPID.VSHPROPID_Caption, out projName);
        if (retVal == OracleEXTCom.S_OK && IsDBProject(iHierarchy[0]))
          projList.Add((string)projName);
      }

      return projList;
    }

    /// <summary>
    /// No database project gives an empty string and one gives its name without asking. Several
    /// open a selection dialog, where a user cancel also gives an empty string.
    /// </summary>
    public string GetDBProjectName()
    {
      string dbProject = String.Empty;

      StringCollection dbProjects = GetDBProjectList();

      if (dbProjects.Count < 1)
        return String.Empty;
      else if (dbProjects.Count > 1)
      {
        OracleUILSelectDBProjectDlg projectNameDlg = new OracleUILSelectDBProjectDlg(OracleUILGlobal.VSGPkg, dbProjects);
        try
        {
          projectNameDlg.Run();
          dbProject = projectNameDlg.SelectedProject;
        }
        catch (OracleIntEx x)
        {
          // user cancel is not an error
          if (x.ExType != OracleIntExType.UserCancel)
            throw x;
          dbProject = String.Empty;
        }
      }
      else
        dbProject = dbProjects[0];

      return dbProject;
    }

    public bool IsDBProjectOpen()
    {
      // True when at least one database project is open.
      return GetDBProjectList().Count > 0 ? true : false;
    }

    /// <summary>
    /// Uses the same enumeration as GetDBProjectList and matches the caption exactly and
    /// case-sensitively. The loop keeps scanning after a match, so if captions repeat, the last
    /// match is returned; null when no project matches.
    /// </summary>
    public IVsHierarchy GetDBProjectHierarchy(string projectName)
    {
      IVsHierarchy projHieratchy = null;

      IVsSolution slnService = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
      if (slnService == null)
        return null;

      // figure out what's currently open.
      object val = null;
      int retVal = slnService.GetProperty((int)__VSPROPID.VSPROPID_IsSolutionOpen, out val);
      OracleSVCDbg.ThrowIf(OracleEXTCom.FAILED(retVal));
      OracleSVCDbg.ThrowIf(val == null);
      OracleSVCDbg.ThrowIf(!(val is bool));
      if (!(bool)val)
        return null;

      IEnumHierarchies ienumHierarchies;
      Guid dbProjGuid = OracleRESSat.guidDBProjectType;
      retVal = slnService.GetProjectEnum((uint)__VSENUMPROJFLAGS.EPF_ALLINSOLUTION, ref dbProjGuid, out ienumHierarchies);

      if (retVal != OracleEXTCom.S_OK)
        return null;

      uint count;
      IVsHierarchy[] iHierarchy = new IVsHierarchy[1];

      while ((ienumHierarchies.Next(1, iHierarchy, out count) == OracleEXTCom.S_OK) && (count == 1))
      {
        object projName;
        retVal = iHierarchy[0].GetProperty((uint)VSConstants.VSITEMID.Root, (int)__VSHPROPID.VSHPROPID_Caption, out projName);
        if (retVal == OracleEXTCom.S_OK && ((string)projName).Equals(projectName) && IsDBProject(iHierarchy[0]))
          projHieratchy = iHierarchy[0];
      }
      return projHieratchy;
    }

    /// <summary>
    /// Reads the root node's project directory property; empty when the project is not found or the
    /// property query does not return S_OK (0).
    /// </summary>
    public string GetDBProjectPath(string projectName)
    {
      string dbPath = String.Empty;

      IVsHierarchy dbHiearchy = GetDBProjectHierarchy(projectName);

      if (dbHiearchy == null)
        return String.Empty;

      object projValue;
      int errcode = dbHiearchy.GetProperty(
                     (uint)VSConstants.VSITEMID.Root,              // own node
                     (int)__VSHPROPID.VSHPROPID_ProjectDir,        // attribute we wish to query
                     out projValue);                               // value
      if (errcode == 0)
        dbPath = (string)projValue;

      return dbPath;
    }

    /// <summary>
    /// Overwrites the file with one line per element, each passed through ReplaceCntlChar. Elements
    /// must be strings because of the foreach cast. Any failure is logged and shown to the user and
    /// returns false; an empty collection produces an empty file and true.
    /// </summary>
    public bool WriteSQLToFile(string fileName, ICollection objSQL)
    {
      StreamWriter sqlFile = null;

      try
      {
        sqlFile = new StreamWriter(fileName, false);
        foreach (String sql in objSQL)
          sqlFile.WriteLine(OracleUILHelper.ReplaceCntlChar(sql));
      }
      catch (Exception x)
      {
        OracleSVCDbg.WriteLine(x);
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWritingToFile), x.Message),
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
        return false;
      }
      finally
      {
        // Flushes and closes on both the success and the error path, so the file is not left open.
        if (sqlFile != null)
        {
          sqlFile.Flush();
          sqlFile.Close();
        }
      }
      return true;
    }

    /// <summary>
    /// Builds the full .sql path inside the project. With project dir "C:\P\", folder "Tables",
    /// data source ".ORCL", owner "HR" and name "EMP" the result is "C:\P\Tables\ORCL.HR.EMP.sql".
    /// It uses the project root instead when the folder is missing on disk or in the project.
    /// </summary>
    public string GetObjectFilePath(string objName, string objOwner, string dataSource, string objFolder, string projectName)
    {
      string scriptName = GetDBProjectPath(projectName);

      const string localDbNamePlaceHolder = "Local_Database";

      // Warns and returns empty when the project directory does not exist, including when
      // GetDBProjectPath found no project and returned empty.
      if (!Directory.Exists(scriptName))
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.MsgNoProjectFolder),
          string.Empty,
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        return String.Empty;
      }

      // Joined by plain concatenation, so this forms a path only when the project directory ends
      // with a backslash.
      string tmp = scriptName + objFolder;
      if (!Directory.Exists(tmp) || (FindFolderInProject(objFolder, projectName) == uint.MaxValue))
        tmp = scriptName;

      // Drops one trailing backslash so the separator added at the end is not doubled.
      if (tmp.EndsWith(@"\"))
        tmp = tmp.Substring(0, tmp.Length - 1);

      // An empty data source becomes "Local_Database", and a single leading dot is removed, so
      // ".ORCL" becomes "ORCL".
      if (dataSource == String.Empty)
        dataSource = localDbNamePlaceHolder;
      else if (dataSource.StartsWith("."))
        dataSource = dataSource.Remove(0, 1);

      StringBuilder sb = new StringBuilder(7);
      sb.Append(dataSource);
      // Owner and name are added only when present; with both absent the name is just "ORCL.sql".
      if (!String.IsNullOrEmpty(objOwner))
        sb.Append(".").Append(objOwner);
      if (objName != null)
        sb.Append(".").Append(objName);
      sb.Append(".").Append("sql");
      string fileName = sb.ToString();

      // Removes runs of characters that are not valid in file names: $ % ; : < > | * ? / and \.
      // For example "host:1521/orcl.HR.EMP.sql" becomes "host1521orcl.HR.EMP.sql".
      Regex rg = new Regex(@"\$+|\%+|\;+|\:+|\<+|\>+|\|+|\*+|\?+|\/+|\\+",
           RegexOptions.IgnoreCase);
      fileName = rg.Replace(fileName, String.Empty);

      fileName = tmp + @"\" + fileName;
      return fileName;
    }

    /// <summary>
    /// Returns the project item id of the folder, or uint.MaxValue (the value of VSITEMID_NIL) when
    /// the project cannot be found; GetObjectFilePath treats uint.MaxValue as "folder not in
    /// project".
    /// </summary>
    uint FindFolderInProject(string folderName, string projectName)
    {
      uint itemId = uint.MaxValue;
      IVsHierarchy dbHiearchy = GetDBProjectHierarchy(projectName);

      if (dbHiearchy != null)
      {
        string dbPath = GetDBProjectPath(projectName);
        dbHiearchy.ParseCanonicalName(dbPath + folderName, out itemId);
      }
      return itemId;
    }

    /// <summary>
    /// Adds the temporary file to the project under the file name taken from filePath, then selects
    /// it in Solution Explorer. Returns the new item id, or 0 when the project is missing, the add
    /// fails or it does not succeed.
    /// </summary>
    internal uint AddItemToProjectHierarchy(string tempFilePath, string filePath, string folderName, string projectName)
    {
      IVsHierarchy dbHiearchy = GetDBProjectHierarchy(projectName);

      if (dbHiearchy == null)
        return 0;

      string dbPath = GetDBProjectPath(projectName);
      string[] parts;

      // Split up the filepath on '\'
      parts = filePath.Split(new Char[] { '\\' });

      // Get the filename
      string fileName = parts[parts.Length - 1];

      // VSITEMID.Root is a negative constant, so the conversion to uint must be unchecked.
      uint parentItemId = unchecked((uint)VSConstants.VSITEMID.Root);

      // The item goes under the folder only when GetObjectFilePath placed the file there. For
      // "C:\P\Tables\ORCL.HR.EMP.sql" and folder "Tables" the parent is the Tables node; after a
      // fallback to the project root, the path does not end with "Tables\..." and the root stays
      // the parent.
      if (filePath.EndsWith(folderName + @"\" + fileName) && (folderName.Length > 0))
        dbHiearchy.ParseCanonicalName(dbPath + folderName, out parentItemId);

      IVsProject iVsPrj = (IVsProject)dbHiearchy;

      string[] tempFileName = { tempFilePath };
      VSADDRESULT[] vsAddResult = new VSADDRESULT[1];

      // One file (count 1) is added from the temporary path, opened as an existing file and named
      // fileName in the project.
      int errcode = iVsPrj.AddItem(parentItemId, VSADDITEMOPERATION.VSADDITEMOP_OPENFILE, fileName, 1, tempFileName, IntPtr.Zero, vsAddResult);

      if (OracleEXTCom.FAILED(errcode))
      {
        // Turns the failed HRESULT into a readable message for the error box.
        Win32Exception x = new Win32Exception(errcode);

        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                                               String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), x.Message + " (" + filePath + ") "),
                                               0,
                                               OracleVSGMsgBoxBtns.Ok,
                                               OracleVSGMsgBoxBtn.Ok,
                                               OracleVSGMsgBoxIcon.Critical);
        return 0;
      }

      // Any result other than success returns 0 without a message.
      if (vsAddResult[0] != VSADDRESULT.ADDRESULT_Success)
        return 0;

      uint scriptItemId = 0;
      // The new item is looked up by its full path so it can be expanded and selected in the
      // project window.
      dbHiearchy.ParseCanonicalName(filePath, out scriptItemId);

      IVsUIHierarchyWindow hierWindow = VsShellUtilities.GetUIHierarchyWindow(
                                              OracleProviderInterfaceUtilities.SystemServiceProvider,
                                              StandardToolWindows.ProjectExplorer);

      hierWindow.ExpandItem((dbHiearchy as IVsUIHierarchy), scriptItemId, EXPANDFLAGS.EXPF_AddSelectItem);
      return scriptItemId;
    }

    /// <summary>
    /// Handshake fields for GetSQLInputParamValue and SetSQLInputParamValue: the value pointer, a
    /// flag that ends the wait, and the prompt text the command handler reads back.
    /// </summary>
    IntPtr m_sqlParamValue = IntPtr.Zero;
    bool m_sqlParamValueIsSet = false;
    string m_sqlParamPrompt = String.Empty;
    /// <summary>
    /// The live native context of the current run; it is stored in a field so CancelScriptRun,
    /// called from another thread, can reach it.
    /// </summary>
    IntPtr m_sqlPlusCtx = IntPtr.Zero;

    /// <summary>
    /// Starts a script run on a background thread; only one can run at a time. For a whole-file
    /// run, script is a newline-separated list of file entries. A dirty open file is saved first or
    /// the run is abandoned. For a selection, script is the SQL text itself.
    /// </summary>
    public void ExecuteScript(string connName, string connString,  string displayConnStr, string script,
                              string scriptDir, bool isSelection)
    {
      // if there's a already a script running
      if (m_bgWorker != null)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                                              OracleSVCRes.GetString(OracleRESStr.MsgScriptAlreadyRunning),
                                              0,
                                              OracleVSGMsgBoxBtns.Ok,
                                              OracleVSGMsgBoxBtn.Ok,
                                              OracleVSGMsgBoxIcon.Critical);
        return;
      }

      // initialize
      m_bgWorker = new BackgroundWorker();
      m_bgWorker.WorkerSupportsCancellation = true;
      m_bgWorker.WorkerReportsProgress = false;
      m_bgWorker.DoWork += this.ExecuteAsyncSQLScriptMethod;
      m_bgWorker.RunWorkerCompleted += this.OnExecuteAsyncSQLScriptCompletion;

      try
      {
        if (OracleUILGlobal.UILOE == null)
          OracleUILGlobal.CreateOE();

        // parse the connection string.
        OracleUILConn uilConn = ParseConnectionString(connName, connString, true);
        if (uilConn == null)
          return;

        // The connection's privilege type becomes the connect role passed to the native execute
        // call.
        OracleDbConnectRole connectRole = OracleUILHelper.GetConnectRoleFromPrivilegeType(uilConn.Role);

        // since we are not holding the provider object in a place
        // that u can get to it from a background thread.... the option
        // i have is to QI inside the main thread and pass on the communications 
        // pointer of this provider to the background thread.... That's what i am doing....
        Guid guidInputOutputSvc = OracleRESSat.guidOracleInputOutputInterface;
        IntPtr pIOSvcIOCtx = IntPtr.Zero;
        IntPtr iUnknownForOLEProvider = Marshal.GetIUnknownForObject(OracleUILGlobal.VSGPkg);
        Marshal.QueryInterface(iUnknownForOLEProvider, ref guidInputOutputSvc, out pIOSvcIOCtx);
        // Only the IUnknown from GetIUnknownForObject is released here; the interface pointer
        // obtained by QueryInterface is passed on to the worker thread.
        Marshal.Release(iUnknownForOLEProvider);

        string[] fileNames = new string[0];
        string fileName = String.Empty;
        string scriptInURI = String.Empty;

        // do the dirty file check if script is being executed for entire file (not a selection)... 
        if (!isSelection)
        {
          // Once the user ticks "don't ask again", the answer from the last prompt (res) is reused
          // for the remaining dirty files. The checkbox is offered only when there is more than
          // one entry.
          bool doNotReprompt = false;
          DialogResult res = DialogResult.None;

          const char ScriptSplitChar = '\n';
          fileNames = script.Split(ScriptSplitChar);
          foreach (String file in fileNames)
          {
            if (file == String.Empty)
              continue;

            // The first character of each entry is dropped. The rest must be the single-quoted
            // path, because IsFileDirty compares against "'" + moniker + "'". For example
            // "X'C:\a.sql'" becomes "'C:\a.sql'".
            fileName = file.Remove(0, 1);

            IVsPersistDocData persistFile = IsFileDirty(fileName);
            if (persistFile != null)
            {
              if (!doNotReprompt)
              {
                res = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                      String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSaveDirtyFile), fileName),
                      MessageBoxIcon.Warning,
                      MessageBoxButtons.YesNo,
                      MessageBoxDefaultButton.Button2,
                      fileNames.Length > 1 ? true : false,
                      out doNotReprompt);
              }

              // Declining to save abandons the whole run, not just this file; the document
              // reference is released first.
              if (res == DialogResult.No)
              {
                Marshal.Release(Marshal.GetIUnknownForObject(persistFile));
                return;
              }

              // save the file to disk before using it
              int saveCanceled = 0;
              string savedFileName = String.Empty;
              // Saves the in-memory document; if the user cancels the save, the run is abandoned.
              persistFile.SaveDocData(VSSAVEFLAGS.VSSAVE_Save, out savedFileName, out saveCanceled);
              if (saveCanceled != 0)
              {
                Marshal.Release(Marshal.GetIUnknownForObject(persistFile));
                return;
              }

              // use the name the document was saved under
              if (savedFileName != null)
                fileName = "'" + savedFileName + "'";
              Marshal.Release(Marshal.GetIUnknownForObject(persistFile));
            }
            // Each file becomes a line such as "@'C:\a.sql'" in the text handed to the native
            // runner.
            scriptInURI += "@" + fileName + "\n";
          }
        }
        if (isSelection)
          scriptInURI = script;

        // The connection name is preferred; a nameless temporary connection falls back to its
        // display string. The result is passed as parameter 7, which the worker reads as
        // currentTnsAlias.
        string actualConnStr = (connName == string.Empty) ? displayConnStr : connName;

        // A cancel requested before the worker starts ends the call here, with a message in the
        // output pane.
        if (m_bgWorker.CancellationPending)
        {
          OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser));
          return;
        }

        // ok, phew... everything is setup for the background thread... release the hounds... err.. i mean the thread...
        object[] parameters = new Object[] {    pIOSvcIOCtx,              //  0
                                                uilConn.UserId,           //  1
                                                uilConn.Password,         //  2
                                                OracleUILHelper.GetDataSourceForRunSQLScript(uilConn),    //  3
                                                connectRole,              //  4
                                                scriptInURI,              //  5
                                                scriptDir,                //  6
                                                actualConnStr,            //  7
                                                isSelection               //  8
                                            };

        m_bgWorker.RunWorkerAsync(parameters);
      }
      finally
      {
        // After an early return, an exception or a failed start the worker is not busy, so it is
        // dropped to keep the "already running" check from blocking the next call. A started
        // worker is cleared by the completion handler.
        if (!m_bgWorker.IsBusy)
        {
          // if the thread is already not running.... reinitialize the BackgroundWorker object for another run
          m_bgWorker = null;
        }
      }
    }

    /// <summary>
    /// Runs on the worker thread. e.Result ends as 0 on success or as the nonzero native code from
    /// context creation or execution. Exceptions are only logged and leave e.Result unchanged.
    /// </summary>
    public void ExecuteAsyncSQLScriptMethod(object sender, DoWorkEventArgs e)
    {
      object[] parameters = e.Argument as object[];

      IntPtr pIOSvcIOCtx = (IntPtr)parameters[0];
      string connUserId = parameters[1] as string;
      string connPassword = parameters[2] as string;
      string connDataSource = parameters[3] as string;
      OracleDbConnectRole connectRole = (OracleDbConnectRole)(parameters[4]);
      string script = parameters[5] as string;
      string scriptDir = parameters[6] as string;
      string currentTnsAlias = parameters[7] as string;
      bool isSelection = (bool)parameters[8];

      e.Result = 0;

      // create an SqlPlusCtx...
      m_sqlPlusCtx = IntPtr.Zero;
      // The context goes into the shared field rather than a local so CancelScriptRun can reach
      // the running script.
      int rc = OracleSVCSqlplus.CreateCtx(pIOSvcIOCtx, out m_sqlPlusCtx);
      if (rc != 0)
      {
        e.Result = rc;
        return;
      }

      rc = 0;
      try
      {
        // A selection is run as inline text, anything else as a list of files.
        int scriptType = isSelection ? (int)SqlplusScriptType.SCRIPT_IS_SELECTION : (int)SqlplusScriptType.SCRIPT_IS_MULTIPLE_FILES;
        rc = OracleSVCSqlplus.ExecuteScript(m_sqlPlusCtx,
          connUserId,
          connPassword,
          connDataSource,
          (int)connectRole,
          script,
          scriptDir,
          currentTnsAlias,
          (int)SqlplusOutputMethod.REQUEST_STANDARD_OUTPUT,
          (int)SqlplusOutputType.OUTPUT_NOT_HTML,
          scriptType);

        // even if the exec script command fails... clear up and proceed.. hopefully the next command will succeed
        if (rc != 0)
        {
          e.Result = rc;
        }
      }
      catch (Exception x)
      {
        OracleSVCDbg.WriteLine(x);
      }
      finally
      {
        // The context is released and the field zeroed before the worker ends, so a later
        // CancelScriptRun will not use a released context.
        if (m_sqlPlusCtx != IntPtr.Zero)
        {
          OracleSVCSqlplus.ReleaseCtx(m_sqlPlusCtx);
          m_sqlPlusCtx = IntPtr.Zero;
        }
      }
    }

    /// <summary>
    /// Translates a nonzero native result into an output pane message; codes without a case here
    /// print nothing. The finally block always clears m_bgWorker, which is what allows the next
    /// ExecuteScript.
    /// </summary>
    void OnExecuteAsyncSQLScriptCompletion(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        // The result is read only for a run that finished without an exception and without
        // cancellation.
        if (e.Error == null && !e.Cancelled)
        {
          int res = (int)e.Result;
          if (res != 0)
          {
            switch ((OracleSVCSqlplusErrors)res)
            {
              case OracleSVCSqlplusErrors.ERROR_NONE:
                break;
              case OracleSVCSqlplusErrors.GENERIC_ERROR:
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(OracleSVCRes.GetString(OracleRESStr.ErrGeneric));
                break;
              case OracleSVCSqlplusErrors.ERROR_UNABLE_TO_LOAD_OCI_DLL:
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(String.Format( OracleSVCRes.GetString(OracleRESStr.MsgCannotLoadDll), "OCI.DLL"));
                break;
              case OracleSVCSqlplusErrors.ERROR_UNABLE_TO_LOAD_ISQLPLUS_DLL:
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCannotLoadDll), "ISQLPLUS.DLL"));
                break;

            }
          }
        }
      }
      catch (Exception x)
      {
        OracleSVCDbg.WriteLine(x);
      }
      finally
      {
        m_bgWorker = null;
      }
    }

    /// <summary>
    /// CancelAsync only raises CancellationPending, which ExecuteScript checks before starting. A
    /// script already running is stopped through CancelScript on the live native context.
    /// </summary>
    public void CancelScriptRun()
    {
      if (m_bgWorker != null)
        m_bgWorker.CancelAsync();

      if (m_sqlPlusCtx != IntPtr.Zero)
        OracleSVCSqlplus.CancelScript(m_sqlPlusCtx);
    }

    /// <summary>
    /// Reports true from the start of ExecuteScript until the completion handler clears the worker,
    /// setup time included.
    /// </summary>
    public void IsScriptRunning(out bool bStatus)
    {
      bStatus = false;
      if (m_bgWorker != null)
        bStatus = true;
    }

    /// <summary>
    /// Compares the hierarchy's class id with the database project type guid. A hierarchy that does
    /// not implement IPersistFileFormat keeps Guid.Empty and yields false after the cast failure is
    /// logged.
    /// </summary>
    public bool IsDBProject(IVsHierarchy hier)
    {
      Guid selPrjGuid = Guid.Empty;
      Guid dbPrjGuid = OracleRESSat.guidDBProjectType;

      try
      {
        IPersistFileFormat persistFileFormat = (IPersistFileFormat)hier;
        persistFileFormat.GetClassID(out selPrjGuid);
      }
      catch (InvalidCastException x)
      {
        OracleSVCDbg.WriteLine(x);
      }

      return ((selPrjGuid == dbPrjGuid) ? true : false);
    }

    /// <summary>
    /// Returns null for an empty string or when the connection cannot be registered. A named
    /// connection is registered as a temporary connection with an unencrypted password, and its UIL
    /// connection is returned. Without a name, a standalone connection is built from the string
    /// with an empty name.
    /// </summary>
    public OracleUILConn ParseConnectionString(string connName, string connStr, bool bAddToOE)
    {
      if (connStr == String.Empty)
        return null;

      OracleUILConn uilConn = null;
      if (!connName.Equals(String.Empty))
      {
        OracleProviderInterfaceConnectionInformation connInfo = OracleProviderInterfaceConnectionInformation.AddConnection(
                                                                      connName,
                                                                      connStr,
                                                                      /*bEncryptPw = */ false,
                                                                      /*bSetAsTempConnection = */ true);

        if (connInfo == null)
          return null;

        // When the connection comes back under a different name than requested, the user is told
        // which name it has in Server Explorer, and that connection is used.
        if (!connName.Equals(connInfo.ConnectionName))
        {
          string seStr = OracleSVCRes.GetString(OracleRESStr.ServerExplorer);
          OracleUILGlobal.VSGPkg.ShowMessageBox(seStr,
                                                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDBRefConnNameInExplorer), connName, seStr, connInfo.ConnectionName),
                                                0,
                                                OracleVSGMsgBoxBtns.Ok,
                                                OracleVSGMsgBoxBtn.Ok,
                                                OracleVSGMsgBoxIcon.NoIcon);
        }
                                        
        uilConn = connInfo.UILConnection;
      }
      else
      {
        uilConn = new OracleUILConn(connStr);
        uilConn.Name = connName;
      }

      return uilConn;
    }

    /// <summary>
    /// Both strings are parsed into connection objects and compared with their Equals, so
    /// differently written strings can compare equal.
    /// </summary>
    public void CompareConnectionStrings(out bool bResult, string lhsCS, string rhsCS)
    {
      OracleUILConn lhs = new OracleUILConn(lhsCS);
      OracleUILConn rhs = new OracleUILConn(rhsCS);

      bResult = lhs.Equals(rhs);
    }

    /// <summary>
    /// Walks the running document table for an open document whose quoted moniker matches fileName
    /// exactly (case-sensitive). Returns its document data only when it has unsaved changes,
    /// otherwise null; ExecuteScript releases the returned reference after use.
    /// </summary>
    public IVsPersistDocData IsFileDirty(string fileName)
    {
      IVsRunningDocumentTable rdt = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsRunningDocumentTable();
      IEnumRunningDocuments ppenum;
      rdt.GetRunningDocumentsEnum(out ppenum);
      uint[] cookie = new uint[1];

      ppenum.Reset();
      uint fetched;
      while (ppenum.Next(1, cookie, out fetched) == 0)
      {
        uint flags, readlocks, editlocks;
        string moniker;
        IVsHierarchy ppHier;
        IntPtr ppunk;
        uint itemId = uint.MaxValue;
        rdt.GetDocumentInfo(cookie[0], out flags, out readlocks, out editlocks, out moniker, out ppHier, out itemId, out ppunk);
        // Quoting the moniker matches the "'path'" form ExecuteScript passes in.
        moniker = "'" + moniker + "'";
        if (fileName == moniker)
        {
          IVsPersistDocData ivsDocData = (IVsPersistDocData)Marshal.GetObjectForIUnknown(ppunk);
          int pfIsDirty = 0;
          ivsDocData.IsDocDataDirty(out pfIsDirty);
          if (pfIsDirty != 0)
            return ivsDocData;
        }
        // Releases the document's IUnknown for each entry that is not returned.
        if (ppunk != IntPtr.Zero)
          Marshal.Release(ppunk);
      }
      return null;
    }

    /// <summary>
    /// Signature run through BeginInvoke; its out parameter is delivered only through EndInvoke in
    /// the completion callback.
    /// </summary>
    private delegate int GenerateScriptAsyncMethodDelegate(IntPtr provider, OracleUILConnCtx connCtx, string[] objectNames, string objectOwner, OracleUILObjectType objectType, out ICollection scriptText);

    public ICollection GenerateCreateScriptAsync(OracleUILConnCtx connCtx, string[] objectNames, string objectOwner, string strObjectType)
    {
      // Non-silent by default, so a failure shows an error box.
      return GenerateCreateScriptAsync(connCtx, objectNames, objectOwner, strObjectType, false);
    }
    public ICollection GenerateCreateScriptAsync(OracleUILConnCtx connCtx, string[] objectNames, string objectOwner, string strObjectType, bool fSilent)
    {
      OracleUILObjectType objectType = ParseOracleUILObjectType(strObjectType);
      return GenerateCreateScriptAsync(connCtx, objectNames, objectOwner, objectType, fSilent);
    }

    public ICollection GenerateCreateScriptAsync(OracleUILConnCtx connCtx, string[] objectNames, string objectOwner, OracleUILObjectType objectType)
    {
      return GenerateCreateScriptAsync(connCtx, objectNames, objectOwner, objectType, false);
    }
    /// <summary>
    /// Shows a modal progress dialog while GenerateCreateScript runs through an asynchronous
    /// delegate call. Returns the SQL list, or null on failure or cancel. fSilent suppresses the
    /// error box, which the callers use for optional bodies.
    /// </summary>
    public ICollection GenerateCreateScriptAsync(OracleUILConnCtx connCtx, string[] objectNames, string objectOwner, OracleUILObjectType objectType, bool fSilent)
    {
      m_progressDlg = new OracleUILProgressDlg(OracleUILGlobal.VSGPkg);
      m_progressDlg.Title = OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript);
      // Owner "HR" with names ["EMP","TRG1"] gives the label "'HR'.'EMP\TRG1' ...".
      string genObject = "'" + objectOwner + "'.'" + objectNames[0];
      genObject += (objectNames.Length > 1) ? "\\" + objectNames[1] : string.Empty;
      genObject += "' ...";
      m_progressDlg.Message = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgGeneratingCreateScript), genObject);
      // Stays false until the completion callback sets it to true, so a Cancel result while it is
      // still false means the user cancelled.
      m_progressDlg.CloseFlag = false;

      Guid guidInputOutputSvc = OracleRESSat.guidOracleInputOutputInterface;
      IntPtr pIOSvcIOCtx = IntPtr.Zero;
      IntPtr iUnknownForOLEProvider = Marshal.GetIUnknownForObject(OracleUILGlobal.VSGPkg);
      // The interface pointer is obtained on the calling thread and handed to the generation
      // delegate; only the temporary IUnknown is released.
      Marshal.QueryInterface(iUnknownForOLEProvider, ref guidInputOutputSvc, out pIOSvcIOCtx);
      Marshal.Release(iUnknownForOLEProvider);

      // Clears results from any earlier generation so a stale script or error is not reported.
      m_generatedScriptText = null;
      m_generateScriptError = null;
      m_generateScriptDelegate = new GenerateScriptAsyncMethodDelegate(GenerateCreateScriptAsyncMethod);
      // The out argument here is not filled by BeginInvoke; m_generatedScriptText is set when the
      // callback calls EndInvoke.
      m_generateScriptAsyncResult = m_generateScriptDelegate.BeginInvoke(pIOSvcIOCtx, 
                                                                connCtx, 
                                                                objectNames,
                                                                objectOwner, 
                                                                objectType, 
                                                                out m_generatedScriptText,
                                                                new AsyncCallback(OnGenerateScriptAsyncCompletion),
                                                                null);
      // A user cancel asks the Omo connection to stop and discards any result.
      if (m_progressDlg.Start() == DialogResult.Cancel && (m_progressDlg.CloseFlag == false))
      {
        CancelGenerateCreateScript(connCtx);
        m_generatedScriptText = null;
      }

      // The error box appears only when nothing was generated, InitializeOmoObject recorded a
      // reason, and the call is not silent.
      if (m_generatedScriptText == null && m_generateScriptError != null && !fSilent)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ServerExplorer),
                                              m_generateScriptError,
                                              0,
                                              OracleVSGMsgBoxBtns.Ok,
                                              OracleVSGMsgBoxBtn.Ok,
                                              OracleVSGMsgBoxIcon.Critical);
      }

      return m_generatedScriptText;
    }
    /// <summary>
    /// Runs on the delegate's pool thread. Any exception is logged and leaves scriptText null; the
    /// return value is 0 in all cases.
    /// </summary>
    public int GenerateCreateScriptAsyncMethod(IntPtr ppvObj, OracleUILConnCtx connCtx, string[] objectNames, string objectOwner, OracleUILObjectType objectType, out ICollection scriptText)
    {
      scriptText = null;
      try
      {
        scriptText = GenerateCreateScript(connCtx, objectNames, objectOwner, objectType);
      }
      catch (System.Exception x)
      {
        OracleSVCDbg.WriteLine(x);
      }
      return 0;
    }

    /// <summary>
    /// Runs when the generation delegate finishes. It collects the out value with EndInvoke unless
    /// a cancel already cleared the delegate or EndInvoke was already called, and it always sets
    /// CloseFlag so the progress dialog closes.
    /// </summary>
    void OnGenerateScriptAsyncCompletion( IAsyncResult ar )
    {
      System.Runtime.Remoting.Messaging.AsyncResult AR = (System.Runtime.Remoting.Messaging.AsyncResult)ar;

      try
      {
        if (m_generateScriptDelegate != null && !AR.EndInvokeCalled)
        {
          m_generateScriptDelegate.EndInvoke(out m_generatedScriptText, ar);
        }
      }
      catch (System.Exception x)
      {
        OracleSVCDbg.WriteLine(x);
      }
      finally
      {
        m_generateScriptDelegate = null;
        m_generateScriptAsyncResult = null;

        m_progressDlg.CloseFlag = true;
      }
    }

    /// <summary>
    /// Looks up the connection by its identifier and gets a context for the owner, then generates
    /// and adds the script. Packages and object types produce two files, spec then body, and a
    /// missing body is skipped quietly. A missing connection throws InvalidOperationException
    /// before the try block, so it reaches the caller; later errors are shown to the user.
    /// </summary>
    public void GenerateCreateScriptToProject(string projectName,   string folder, 
                                              string connStr,       string connId, 
                                              string objectName,    string objectOwner, 
                                              string objectType,    string extraInfo)
    {
      OracleUILConnCtx conCtx = null;
      OracleProviderInterfaceConnectionInformation connInfo = OracleProviderInterfaceConnectionInformation.FindConnection(
                                                                connId,
                                                                 OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionName,
                                                                 OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders);
      if (connInfo != null)
      {
        conCtx = connInfo.GetOracleUILConnectionCtx(objectOwner);
        Oracle.DataAccess.Client.OracleConnection con = connInfo.Connection as Oracle.DataAccess.Client.OracleConnection;
      }

      // Covers both a connection that is not found and one that returns no context.
      if (conCtx == null)
        throw new InvalidOperationException();

      try
      {
        String[] objNames;
        ICollection sqlText = null;
        OracleUILObjectType uilObjectType = ParseOracleUILObjectType(objectType);
        if ( uilObjectType == OracleUILObjectType.TableTrigger || uilObjectType == OracleUILObjectType.ViewTrigger ||
             uilObjectType == OracleUILObjectType.TableTriggers || uilObjectType == OracleUILObjectType.ViewTriggers)
        {
          // For triggers, extraInfo carries the parent table or view and objectName the trigger,
          // matching the order GenerateCreateScript expects. TableTriggers and ViewTriggers hit
          // its default branch, so their text is null and AddScriptToProject returns false.
          objNames = new string[] {extraInfo, objectName};
          sqlText =  GenerateCreateScriptAsync(conCtx, objNames, objectOwner, uilObjectType);
          // The connection's TNS alias becomes the data source part of the file name.
          AddScriptToProject(projectName, folder, sqlText, objectName, objectOwner, conCtx.UILConn.TnsAlias, uilObjectType);
        }
        else if (uilObjectType == OracleUILObjectType.Package)
        {
          objNames = new string[] { objectName };
          sqlText = GenerateCreateScriptAsync(conCtx, objNames, objectOwner, OracleUILObjectType.Package);
          AddScriptToProject(projectName, folder, sqlText, objectName, objectOwner, conCtx.UILConn.TnsAlias, OracleUILObjectType.Package);

          // Generated silently because the body may not exist; a null result simply skips the
          // second file.
          sqlText = GenerateCreateScriptAsync(conCtx, objNames, objectOwner, OracleUILObjectType.PackageBody, true); // package body is optional
          if (sqlText != null)
            AddScriptToProject(projectName, folder, sqlText, objectName, objectOwner, conCtx.UILConn.TnsAlias, OracleUILObjectType.PackageBody);
        }
        else if (uilObjectType == OracleUILObjectType.OBJECT)
        {
          objNames = new string[] { objectName };
          sqlText =  GenerateCreateScriptAsync(conCtx, objNames, objectOwner, OracleUILObjectType.OBJECT);
          AddScriptToProject(projectName, folder, sqlText, objectName, objectOwner, conCtx.UILConn.TnsAlias, OracleUILObjectType.OBJECT);

          sqlText = GenerateCreateScriptAsync(conCtx, objNames, objectOwner, OracleUILObjectType.UDTTypeBody, true); // udt body is optional
          if (sqlText != null)
            AddScriptToProject(projectName, folder, sqlText, objectName, objectOwner, conCtx.UILConn.TnsAlias, OracleUILObjectType.UDTTypeBody);
        }
        else
        {
          objNames = new string[] { objectName };
          sqlText =  GenerateCreateScriptAsync(conCtx, objNames, objectOwner, uilObjectType);
          AddScriptToProject(projectName, folder, sqlText, objectName, objectOwner, conCtx.UILConn.TnsAlias, uilObjectType);
        }
      }
      catch (Exception x)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox( OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools), 
                                               String.Format(OracleSVCRes.GetString( OracleRESStr.MsgErrorCodeGen), x.Message),
                                                0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical );
        OracleSVCDbg.WriteLine(x);
      }
    }

    /// <summary>
    /// Builds one combined script through the DB project utilities, which write it to a temporary
    /// file and return a data source name, or null to skip the add. The file is then added as
    /// "&lt;datasource&gt;.sql" in the target folder. Errors are only logged, and the temporary
    /// file is deleted in every case.
    /// </summary>
    public void MultipleGenerateCreateScriptToProject(string projectName, string folder, string connStr, string connId, int elementCount, OracleDragAndDropElement[] elements)
    {
      // Only an empty project name returns early; a null name continues.
      if (projectName != null && projectName.Length == 0)
        return;

      string tmpFile = null;

      try
      {
        tmpFile = System.IO.Path.GetTempFileName(); // generates a temp file is may throw an exception...use a finally block for cleanup
        // Without an identifier, the connection is found by its connection string; when that fails
        // too, an empty identifier is passed on.
        if (connId == null)
        {
          OracleProviderInterfaceConnectionInformation connInfo = OracleProviderInterfaceConnectionInformation.FindConnection(
                                                                    connStr,
                                                                     OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionString,
                                                                     OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders);
          if (connInfo != null)
            connId = connInfo.ConnectionIdentifier;
          else
            connId = String.Empty;
        }

        // get a file name from dialog
        string datasource = OracleProviderInterfaceDBProjectUtilities.MultipleGenerateCreateScriptToProject(projectName, folder, connId, tmpFile);

        if (datasource != null)
        {
          datasource = datasource.Trim();

          // take datasource name apart if it ends with .sql
          if (datasource.EndsWith(".sql", StringComparison.InvariantCultureIgnoreCase))
            datasource = datasource.Substring(0, datasource.Length-".sql".Length).TrimEnd();

          // get object file path
          string newFile = GetObjectFilePath(null, null, datasource, folder, projectName);
          AddItemToProjectHierarchy(tmpFile, newFile, folder, projectName);
        }
      }
      catch (System.Exception x)
      {
        OracleSVCDbg.WriteLine( x );
      }
      finally
      {
        // delete the temp file ("tmp*.tmp") created by GetTempFileName.
        File.Delete(tmpFile);
      }
    }
    #endregion
    
    #region Map Strings to Types
    /// <summary>
    /// Matches the text against the enum's member names ignoring case, so "table" yields Table;
    /// text matching no member yields Unknown.
    /// </summary>
    private OracleUILObjectType ParseOracleUILObjectType(string strObjectType)
    {
      OracleUILObjectType objType = OracleUILObjectType.Unknown;
      System.Type tpEnum = typeof(OracleUILObjectType);
      string[] valueNames = Enum.GetNames(tpEnum);
      foreach (String value in valueNames)
      {
        if (value.ToUpper() == strObjectType.ToUpper())
        {
          objType = (OracleUILObjectType)Enum.Parse(tpEnum, value);
          break;
        }
      }

      return objType;
    }
    #endregion

    /// <summary>
    /// Blocks the calling thread until SetSQLInputParamValue supplies a value. It stores the
    /// prompt, posts command 91 of the package's command set to the shell, and polls the flag every
    /// 100 ms. Because the command is posted rather than executed, the caller must not be the
    /// thread that processes it, or the loop never ends.
    /// </summary>
    public IntPtr GetSQLInputParamValue(string promptMsg)
    {
      const uint cmdidSQLInputParamDialog = 91;

      // Both fields are reset first, so a value left from an earlier prompt cannot end this wait.
      m_sqlParamValueIsSet = false;
      m_sqlParamValue = IntPtr.Zero;
      m_sqlParamPrompt = promptMsg;

      Guid guidCmdSet = OracleRESSat.guidCmdSet;
      object oMissing = null;
      OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsUIShell().PostExecCommand(ref guidCmdSet, cmdidSQLInputParamDialog, 0, ref oMissing);

      while (!m_sqlParamValueIsSet)
        System.Threading.Thread.Sleep(100);

      return m_sqlParamValue;
    }

    public void SetSQLInputParamValue(IntPtr value)
    {
      // The value is stored before the flag is set, so the waiting loop sees the new value once it
      // sees the flag.
      m_sqlParamValue = value;
      m_sqlParamValueIsSet = true;
    }

    public string GetSQLInputParamPrompt()
    {
      // Returns the prompt stored by the most recent GetSQLInputParamValue call.
      return m_sqlParamPrompt;
    }

    /// <summary>
    /// Asks the Omo connection to cancel its current work and clears the delegate, so the
    /// completion callback skips EndInvoke. Exceptions from the cancel are logged; a null context
    /// does nothing.
    /// </summary>
    public void CancelGenerateCreateScript(OracleUILConnCtx connCtx)
    {
      if (connCtx != null)
      {
        try
        {
          connCtx.UILConn.OmoConn.Cancel();
        }
        catch (OmoException x)
        {
          OracleSVCDbg.WriteLine(x);
        }
        catch (Exception x)
        {
          OracleSVCDbg.WriteLine(x);
        }
        finally
        {
          m_generateScriptDelegate = null;
          m_generateScriptAsyncResult = null;
        }
      }
    }
  }
}
