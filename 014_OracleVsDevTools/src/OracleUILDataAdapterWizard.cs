/*
 * Drives a design-time wizard for an Oracle data adapter in the Visual Studio designer. Its
 * working state lives in an in-memory DataSet that holds one Connection row, four command rows and
 * the parameter rows. PreRun fills that DataSet from the adapter component on the design surface,
 * and CreateOracleDataAdapter turns the rows back into a provider OracleDataAdapter. Commit then
 * copies that adapter onto designer components through WriteDataAdapter, while ReadDataAdapter
 * goes the other way to preview results and to generate a typed DataSet XSD. The drag-and-drop
 * entry DoDragDrop hands its request to OnInitialized through the static g_dragDropObj, and a
 * quiet Run makes PostRun commit without showing anything. Commands are addressed by the ids 0 to
 * 3, which index both the command rows and the four-slot command arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Oracle.DataAccess.Client;
using Microsoft.Data.ConnectionUI;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Controller that owns the editable DataSet state and the three context commands registered with
  /// the VSGDataAdapterWizard host. It works on the adapter exposed by
  /// VSGDataAdapterWizard.FormDataAdapter.
  /// </summary>
  internal class OracleUILDataAdapterWizard : OracleUILDialogBase
  {
    /// <summary>
    /// Component names used when no usable prefix is known. With a prefix, the matching suffix
    /// constant below is appended instead, so prefix orders gives ordersOracleDataAdapter and
    /// ordersSelectOracleCommand.
    /// </summary>
    private const string DataAdapterDefaultBaseName = "oracleDataAdapter";
    private const string ConnectionDefaultBaseName = "oracleConnection";
    private const string SelectCommandDefaultBaseName = "selectOracleCommand";
    private const string InsertCommandDefaultBaseName = "insertOracleCommand";
    private const string UpdateCommandDefaultBaseName = "updateOracleCommand";
    private const string DeleteCommandDefaultBaseName = "deleteOracleCommand";
    private const string DataAdapterSuffix = "OracleDataAdapter";
    private const string ConnectionSuffix = "OracleConnection";
    private const string SelectCommandSuffix = "SelectOracleCommand";
    private const string InsertCommandSuffix = "InsertOracleCommand";
    private const string UpdateCommandSuffix = "UpdateOracleCommand";
    private const string DeleteCommandSuffix = "DeleteOracleCommand";
    /// <summary>
    /// Bit flags combined with | and passed to CreateOracleConnection, CreateOracleDataAdapter and
    /// Commit. The quiet commit in PostRun passes 0x01|0x04|0x08|0x10|0x20, which is 0x3D, and
    /// PreviewResults passes 0x02|0x04|0x08, which is 0x0E.
    /// </summary>
    internal const int CommitFlags_PromptToSavePassword = 0x00000001;
    internal const int CommitFlags_AlwaysSavePassword = 0x00000002;
    internal const int CommitFlags_ShowErrors = 0x00000004;
    internal const int CommitFlags_ShowWarnings = 0x00000008;
    internal const int CommitFlags_DeriveParameters = 0x00000010;
    internal const int CommitFlags_NoAutogenAsErrors = 0x00000020;
    /// <summary>
    /// Command ids are also row indexes in the Commands table, because ClearDataSet adds the rows
    /// in this order. They are also the slot indexes of the four-element command array in
    /// CreateOracleDataAdapter, so they must stay 0 to 3 in this order.
    /// </summary>
    internal const int CmdIdSelect = 0;
    internal const int CmdIdInsert = 1;
    internal const int CmdIdUpdate = 2;
    internal const int CmdIdDelete = 3;
    /// <summary>
    /// Values of a command row's Type column. Sql and PlSql build CommandType.Text and Sp builds
    /// CommandType.StoredProcedure. None leaves the adapter property null, and Auto has
    /// OracleCommandBuilder generate an insert, update or delete command from the select.
    /// </summary>
    internal const int CmdTypeSql = 0;
    internal const int CmdTypePlSql = 1;
    internal const int CmdTypeSp = 2;
    internal const int CmdTypeNone = 3;
    internal const int CmdTypeAuto = 4;
    internal static readonly string DefaultSelSql = "";
    internal static readonly string DefaultSelPlsql = "";
    /// <summary>
    /// Assigned to OracleCommand.InitialLONGFetchSize on every command built from a Sql, PlSql or
    /// Sp row.
    /// </summary>
    private const int MaxFetchSize = 4000;

    // Keeps track of which dataadapter is being constructed during OnInitialized event in the wiz.
    // This is a hack because there is no other good way to pass data to the wizard when the code is 
    // launched from the drag and drop code path.
    private static OracleUILDragDropDataWizComp g_dragDropObj;

    // Call this method to drag from the VSDevTools UI onto a designer surface.
    // This method needs to invoke the wizard in a drag and drop mode.

    // Start of DDEX database explorer integration code called from VS UI stub.

    internal static IComponent[] DoDragDrop(OracleUILDragDropDataWizComp dragDropObj, IDesignerHost host)
    {
      // Every exception is caught below, logged and turned into an empty component array, so a
      // failed drop adds nothing to the returned set. On success the array lists each component
      // created for the drop.
      try
      {
        OracleSVCDbg.Assert(host != null, "host cannot be null");
        OracleSVCDbg.Assert(dragDropObj != null, "dragDropObj cannot be null");
        // The assembly that defines OracleDataAdapter is passed to AddReference for this designer
        // host before any provider component is created on the surface.
        OracleVSGDataAdapterWizard.AddReference(typeof(OracleDataAdapter).Assembly,host);

        string connId = dragDropObj.ConnId;
        OracleSVCDbg.ThrowIf(connId == null);
        OracleUILOE oe = OracleUILGlobal.UILOE;
        // The prefix is camel-cased. If that leaves an empty string it is treated as no prefix, so
        // the default base names are used.
        string camelCasePrefix = dragDropObj.ComponentNamePrefix;
        if (camelCasePrefix != null)
        {
          camelCasePrefix = OracleVSGFormObject.ToCamelCase(camelCasePrefix);
          if (camelCasePrefix == String.Empty)
            camelCasePrefix = null;
        }

        if (dragDropObj.SelectText == null)
        {
          // We do not have a select text. The object we dragged to the design surface was a connection, not a table,
          // view or stored procedure.
          // In this case, we will just create a connection object.
          OracleUILConn uilConn = oe.GetConnWithId(connId);
          OracleSVCDbg.ThrowIf(uilConn == null);
          OracleConnection meltalinConn;
          // The dropped item is a connection, so the user is asked whether to save the password,
          // and errors and warnings are shown. The two lists are discarded because
          // CreateOracleConnection shows the first error itself. On failure the drop creates
          // nothing.
          if (!CreateOracleConnection(out meltalinConn, uilConn, CommitFlags_PromptToSavePassword | CommitFlags_ShowErrors | CommitFlags_ShowWarnings, new ArrayList(), new ArrayList()))
            return new IComponent[] { };

          string objName;
          if (camelCasePrefix == null)
            objName = ConnectionDefaultBaseName;
          else
            objName = camelCasePrefix + ConnectionSuffix;
          // Only the connection string is copied onto the new designer component. The provider
          // connection built above is not put on the surface.
          OracleVSGFormObject fo = OracleVSGFormObject.CreateComponent(host, typeof(OracleConnection).FullName, objName);
          fo["ConnectionString"] = meltalinConn.ConnectionString;
          return new IComponent[] { (IComponent)fo.Object };
        }

        // From here on the drop is an object with select text, and the adapter's name is built the
        // same way as the connection name above.
        string daObjName;
        if (camelCasePrefix == null)
          daObjName = DataAdapterDefaultBaseName;
        else
          daObjName = camelCasePrefix + DataAdapterSuffix;

        // The static is set only for the duration of CreateComponent, and OnInitialized reads it
        // during that call to prefill the wizard. The finally clears it even when creation throws,
        // so a wizard opened later from the menu does not see a stale drop request.
        g_dragDropObj = dragDropObj;
        OracleVSGFormObject fomDa;
        try
        {
          fomDa = OracleVSGFormObject.CreateComponent(host, typeof(OracleDataAdapter).FullName, daObjName);
        }
        finally
        {
          g_dragDropObj = null;
        }

        // Collects the components the quiet commit wrote onto the adapter: the adapter itself, its
        // select command and that command's connection, then whichever of insert, update and
        // delete exist. Slots written as None are null and are skipped.
        ArrayList objsAdded = new ArrayList();
        objsAdded.Add(fomDa.Object);
        OracleVSGFormObject fomCmd = (OracleVSGFormObject)fomDa["SelectCommand"];
        if (fomCmd != null)
        {
          objsAdded.Add(fomCmd.Object);
          OracleVSGFormObject fomConn = (OracleVSGFormObject)fomCmd["Connection"];
          if (fomConn != null)
            objsAdded.Add(fomConn.Object);
        }

        fomCmd = (OracleVSGFormObject)fomDa["InsertCommand"];
        if (fomCmd != null) objsAdded.Add(fomCmd.Object);

        fomCmd = (OracleVSGFormObject)fomDa["UpdateCommand"];
        if (fomCmd != null) objsAdded.Add(fomCmd.Object);

        fomCmd = (OracleVSGFormObject)fomDa["DeleteCommand"];
        if (fomCmd != null) objsAdded.Add(fomCmd.Object);

        return (IComponent[])objsAdded.ToArray(typeof(IComponent));
      }
      catch (Exception ex)
      {
        OracleSVCDbg.Assert(false, "Unexpected exception.");
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.DoDragDrop",
          "Exception when processing drag and drop of schema objects to designer", 0, ex);
        return new IComponent[] { };
      }
    }

    // Returns false on error.
    //
    // meltalinConn can be null in error cases
    private static bool CreateOracleConnection(out OracleConnection meltalinConn, OracleUILConn conn,
                                             int flags, ArrayList errors, ArrayList warnings)
    {
      // Builds a provider OracleConnection whose connection string mirrors the explorer connection
      // conn, without opening it. It carries the connection string into generated code. On failure
      // it returns false, leaves meltalinConn null and adds an error with id -1.
      OracleVSGPkg vsgpkg = OracleUILGlobal.VSGPkg;
      meltalinConn = null;

      bool successPart1 = false;
      try
      {
        // create connection string without pwd
        string connstr = String.Format("USER ID={0};DATA SOURCE={1};", conn.UserId, conn.TnsAlias);
        // Example: user APP on alias DB1 with role SysDba gives "USER ID=APP;DATA SOURCE=DB1;DBA
        // PRIVILEGE=SYSDBA;". SysOper adds SYSOPER instead, and any other role adds nothing.
        switch (conn.Role)
        {
          case DBAPrivilegeType.SysDba:
            connstr = connstr + "DBA PRIVILEGE=SYSDBA;";
            break;
          case DBAPrivilegeType.SysOper:
            connstr = connstr + "DBA PRIVILEGE=SYSOPER;";
            break;
        }

        // check if we need the pwd
        bool savePwd = (flags & CommitFlags_AlwaysSavePassword) != 0;
        // AlwaysSavePassword skips the question. Otherwise PromptToSavePassword asks the user,
        // with No as the default button. With neither flag the password is left out of the string.
        if (!savePwd && (flags & CommitFlags_PromptToSavePassword) != 0)
        {
          OracleVSGMsgBoxBtn btn = vsgpkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionOracleDataAdapterWizard),
            OracleSVCRes.GetString(OracleRESStr.MsgSavePasswordInGeneratedCode),
            0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon);
          savePwd = (btn == OracleVSGMsgBoxBtn.Yes);
        }

        // prompt
        if (savePwd)
        {
          string pwd = "";
          try
          {
            // The explorer connection is opened first and its Password property is then read. If
            // either step throws, the exception is only logged and the connection string is built
            // without a password.
            conn.Open();
            pwd = conn.Password;
            connstr = connstr + String.Format("PASSWORD={0};PERSIST SECURITY INFO=true;", pwd);
          }
          catch (Exception ex)
          {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleConnection",
              "Exception when generating connection string for Oracle Data Access Connection object in designer. Do not save password in connection string", 0, ex);
          }
        }

        // create result
        meltalinConn = new OracleConnection();
        meltalinConn.ConnectionString = connstr;
        // successPart1 is set only after the connection string is assigned, so the finally
        // disposes a connection object whose setup threw and returns null in its place.
        successPart1 = true;
        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.Assert(false, "Unexpected exception.");
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleConnection",
          "Exception when creating Oracle Data Access connection object in designer. Unexpected Error", 0, ex);
        errors.Add(new OracleUILDataAdapterWizardError(-1, 0, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError)));
        return false;
      }
      finally
      {
        // On any failure the half-built connection is disposed and meltalinConn is returned as null.
        if (!successPart1 && meltalinConn != null)
        {
          meltalinConn.Dispose();
          meltalinConn = null;
        }

        // Only errors[0] is shown. Because the list is shared with the caller, that entry may have
        // been added before this call.
        if ((flags & CommitFlags_ShowErrors) != 0 && errors.Count > 0)
        {
          vsgpkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ((OracleUILDataAdapterWizardError)errors[0]).ErrorText,
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        }
      }
    }

    // End of DDEX database explorer integration code called from VS UI stub.

    internal readonly DataSet DataSet;
    internal readonly OracleVSGDataAdapterWizard VSGDataAdapterWizard;
    private OracleUIVDataAdapterWizard m_uiv;
    private bool m_hasIudDefaults;
    private string m_hintConnId;
    private int m_hintSelCmdType;
    private int m_hintInsCmdType;
    private int m_hintUpdCmdType;
    private int m_hintDelCmdType;
    private bool m_runQuiet;
    private bool m_runPopulateDataSet;

    /// <summary>
    /// Builds the wizard schema: a Connection table with a single Id column, a Commands table for
    /// the four command rows and a Parameters table linked to them by CmdId. It then registers the
    /// Configure, Preview and Generate DataSet commands with the host and hooks Initialized. No
    /// rows are created here; ClearDataSet adds them.
    /// </summary>
    internal OracleUILDataAdapterWizard(OracleVSGDataAdapterWizard vsgWiz)
    {
      VSGDataAdapterWizard = vsgWiz;
      OracleUILGlobal.CreateOE();

      DataSet = new DataSet();
      // CaseSensitive makes the Select filters and string comparisons inside this DataSet
      // distinguish case.
      DataSet.CaseSensitive = true;

      DataTable connectionTable = DataSet.Tables.Add("Connection");
      connectionTable.Columns.Add("Id", typeof(String));

      DataTable commandsTable = DataSet.Tables.Add("Commands");
      commandsTable.Columns.Add("Id", typeof(int)).DefaultValue = -1;                   // CmdIdSelect, CmdIdInsert, CmdIdUpdate, or CmdIdDelete
      commandsTable.Columns.Add("Type", typeof(int)).DefaultValue = CmdTypeNone;        // CmdTypeSql, CmdTypePlSql, CmdTypeSp, CmdTypeNone, CmdTypeAuto
      commandsTable.Columns.Add("Text", typeof(String)).DefaultValue = String.Empty;    // Command text for SqlCmd or PlSqlCmd
      commandsTable.Columns.Add("BindByName", typeof(bool)).DefaultValue = false;       // OracleCommand.BindByName
      commandsTable.Columns.Add("SpErrorText", typeof(String)).DefaultValue = String.Empty; // Errors while deriving parameters

      DataTable parametersTable = DataSet.Tables.Add("Parameters");
      // Id and Order auto-increment, so rows added by ReadParameters get increasing Order values
      // in the order the provider listed the parameters. CreateOracleDataAdapter later rebuilds
      // parameters sorted by Order.
      parametersTable.Columns.Add("Id", typeof(int)).AutoIncrement = true;              // parameter id
      parametersTable.Columns.Add("Order", typeof(int)).AutoIncrement = true;           // order, must be unique within command
      parametersTable.Columns.Add("CmdId", typeof(int)).DefaultValue = -1;              // parameter's command Id 
      parametersTable.Columns.Add("DbType", typeof(DbType)).DefaultValue = DbType.String;      // OracleParameter.DbType
      parametersTable.Columns.Add("Direction", typeof(ParameterDirection)).DefaultValue = ParameterDirection.Input; // OracleParameter.Direction
      parametersTable.Columns.Add("OracleDbType", typeof(OracleDbType)).DefaultValue = OracleDbType.Varchar2; // OracleParameter.OracleDbType
      parametersTable.Columns.Add("Name", typeof(String)).DefaultValue = String.Empty;  // OracleParameter.ParameterName
      parametersTable.Columns.Add("Precision", typeof(int)).DefaultValue = 0;           // OracleParameter.Precision
      parametersTable.Columns.Add("Scale", typeof(int)).DefaultValue = 0;               // OracleParameter.Scale
      parametersTable.Columns.Add("Size", typeof(int)).DefaultValue = 0;                // OracleParameter.Size
      parametersTable.Columns.Add("SourceColumn", typeof(String)).DefaultValue = String.Empty; // OracleParameter.SourceColumn
      parametersTable.Columns.Add("SourceVersion", typeof(DataRowVersion)).DefaultValue = DataRowVersion.Current; // OracleParameter.SourceVersion
      parametersTable.Columns.Add("UseDbType", typeof(bool)).DefaultValue = false;      // Whether to use DbType or OracleDbType to construct OracleParameter
      parametersTable.Columns.Add("PLSQLType", typeof(PLSQLType)).DefaultValue = PLSQLType.NotDefined; // PLSQL type for ref cursor params, etc.

      // -1 means no hint recorded. Commit overwrites these fields with the types it has just
      // written.
      m_hintSelCmdType = -1;
      m_hintInsCmdType = -1;
      m_hintUpdCmdType = -1;
      m_hintDelCmdType = -1;

      // By default the next Run repopulates the DataSet from the designer component. Run restores
      // this value after every call.
      m_runPopulateDataSet = true;

      // Each context command raises Executed on this instance. The captions come from resources.
      OracleVSGDataAdapterWizardCommand cmdConf = new OracleVSGDataAdapterWizardCommand(OracleSVCRes.GetString(OracleRESStr.CaptionConfigureDataAdapter));
      cmdConf.Executed += new EventHandler(OnCommandConfigureDataAdapter);
      VSGDataAdapterWizard.AddCommand(cmdConf);

      OracleVSGDataAdapterWizardCommand cmdPreview = new OracleVSGDataAdapterWizardCommand(OracleSVCRes.GetString(OracleRESStr.CaptionPreviewResults));
      cmdPreview.Executed += new EventHandler(OnCommandPreviewResults);
      VSGDataAdapterWizard.AddCommand(cmdPreview);

      OracleVSGDataAdapterWizardCommand cmdGenDS = new OracleVSGDataAdapterWizardCommand(OracleSVCRes.GetString(OracleRESStr.CaptionGenerateDataSet));
      cmdGenDS.Executed += new EventHandler(OnCommandGenerateDataSet);
      VSGDataAdapterWizard.AddCommand(cmdGenDS);

      VSGDataAdapterWizard.Initialized += new EventHandler(OnInitialized);

      // The view object receives this controller and is installed as the dialog that the base
      // class shows.
      m_uiv = new OracleUIVDataAdapterWizard(this);
      UIVDialog = m_uiv;
    }

    /// <summary>
    /// Acts only for a newly created adapter component. Without a pending drop request it opens the
    /// wizard and lets PreRun read the component. With one it fills the DataSet itself and runs
    /// quietly, so PostRun commits at once.
    /// </summary>
    private void OnInitialized(object sender, EventArgs e)
    {
      if (VSGDataAdapterWizard.IsNewCom)
      {
        bool attemptDragDrop = (g_dragDropObj != null);
        bool runPopulateDataSet = !attemptDragDrop;

        if (attemptDragDrop)
        {
          // Populate the dataset with what we want to do the drag and drop
          ClearDataSet();
          // ClearDataSet has to run first so the connection row and command rows exist, because
          // GetDrConn and GetDrCmd index rows directly.
          DataRow connRow = GetDrConn();
          connRow["Id"] = g_dragDropObj.ConnId;
          OracleUILConn connObj = GetConn();
          // The explorer connection is opened before the quiet commit. That commit later hands
          // conn.MeltalinConn to OracleCommandBuilder for the Auto commands.
          connObj.Open();

          DataRow selCmdRow = GetDrCmd(CmdIdSelect);
          selCmdRow["Type"] = g_dragDropObj.SelectCmdType;
          selCmdRow["Text"] = g_dragDropObj.SelectText;

          DataRow insCmdRow = GetDrCmd(CmdIdInsert);
          DataRow updCmdRow = GetDrCmd(CmdIdUpdate);
          DataRow delCmdRow = GetDrCmd(CmdIdDelete);
          // A dropped SQL select lets insert, update and delete be generated from it as Auto. For
          // any other select type they are left out as None.
          if (g_dragDropObj.SelectCmdType == CmdTypeSql)
          {
            // Since I/U/D commands are defaulted to nothing, I don't need to set the text
            insCmdRow["Type"] = CmdTypeAuto;
            updCmdRow["Type"] = CmdTypeAuto;
            delCmdRow["Type"] = CmdTypeAuto;
          }
          else
          {
            // Since I/U/D commands are defaulted to nothing, I don't need to set the text
            insCmdRow["Type"] = CmdTypeNone;
            updCmdRow["Type"] = CmdTypeNone;
            delCmdRow["Type"] = CmdTypeNone;
          }
        }

        // On the drop path quiet is true and populateDataSet is false, so PreRun does not
        // overwrite the rows just written. Otherwise the wizard opens and loads the component.
        Run(attemptDragDrop, runPopulateDataSet, null);
      }
    }

    /// <summary>
    /// True when PreRun found a SelectCommand on the designer adapter and loaded all four commands
    /// from it. False when PreRun filled in defaults instead.
    /// </summary>
    internal bool HasIudDefaults
    {
      get { return m_hasIudDefaults; }
    }

    /// <summary>
    /// Resolves the Connection row's Id through the explorer. The row must exist, so ClearDataSet
    /// has to have run at least once.
    /// </summary>
    internal OracleUILConn GetConn()
    {
      DataRow dr = GetDrConn();
      return OracleUILGlobal.UILOE.GetConnWithId((string)dr["Id"]);
    }

    internal DataRow GetDrConn()
    {
      // Always row 0. The Connection table holds only the single row that ClearDataSet adds.
      return DataSet.Tables["Connection"].Rows[0];
    }

    internal DataRow GetDrCmd(int cmdId)
    {
      // cmdId works as a row index only because ClearDataSet adds the rows in id order and nothing
      // else inserts command rows.
      return DataSet.Tables["Commands"].Rows[cmdId];
    }

    internal void SetCommandTypeDefaults(int cmdId)
    {
      // Resets a command after its type changes. Text is cleared for Sql, PlSql and Sp and kept
      // for None and Auto. The command's parameter rows are removed in every case.
      DataRow cmd = GetDrCmd(cmdId);
      int cmdType = (int)cmd["Type"];
      switch (cmdType)
      {
        case CmdTypeSql:
        case CmdTypePlSql:
        case CmdTypeSp:
          cmd["Text"] = String.Empty;
          break;
      }

      RemoveParameters(cmdId);
    }


    internal OmoObject ParseTextIntoMethod(string text)
    {
      // Resolves command text to a stored procedure, function or package method, or returns null
      // when the text is not resolved, names no such object, or a lookup throws. A wait cursor is
      // shown during the lookups and the previous cursor is restored in finally.
      Cursor origCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        OracleUILConn uilConn = GetConn();
        string defaultOwner = uilConn.DefaultSchemaName;
        OracleUILConnCtx uiConnCtx = new OracleUILConnCtx(uilConn);

        string ownerOrPkgName, pkgOrMethodName, qualifiedMethodName, invalidPortionPastDot;
        OracleUIVHelper.ParseIdentifier(text, out ownerOrPkgName, out pkgOrMethodName, out qualifiedMethodName, out invalidPortionPastDot);
        // When ParseIdentifier reports an invalidPortionPastDot, the text is not looked up at all
        // and null is returned.
        if (invalidPortionPastDot != null)
          return null;

        string ownerName, pkgName, methodName;
        // Three parts are read as owner, package and method. A single part is read as a method in
        // the connection's default schema.
        if (ownerOrPkgName != null && pkgOrMethodName != null && qualifiedMethodName != null)
        {
          // Fully qualified: user.package.method
          ownerName = ownerOrPkgName;
          pkgName = pkgOrMethodName;
          methodName = qualifiedMethodName;
        }
        else if (ownerOrPkgName == null && qualifiedMethodName == null)
        {
          // Unqualified: method
          ownerName = defaultOwner;
          pkgName = null;
          methodName = pkgOrMethodName;
        }
        else
        {
          // Two parts are ambiguous. The first part is an owner when it appears in the user-name
          // list, by exact match, and otherwise a package in the default schema. Example:
          // HR.GET_EMP with HR among the users gives owner HR and method GET_EMP, while
          // EMP_PKG.GET_EMP gives the default owner and package EMP_PKG.
          uilConn.OmoConn.Initialize();

          ArrayList userNames = uilConn.OmoConn.GetUserNames(false);
          if (userNames.IndexOf(ownerOrPkgName) >= 0)
          {
            // Partially qualified with basename = user: user.method
            ownerName = ownerOrPkgName;
            pkgName = null;
            methodName = pkgOrMethodName;
          }
          else
          {
            // Partially qualified with basename = package: package.method
            ownerName = defaultOwner;
            pkgName = ownerOrPkgName;
            methodName = pkgOrMethodName;
          }
        }

        if (pkgName == null)
        {
          // Collection keys are the double-quoted owner and name, such as "HR"."GET_EMP" with the
          // quotes included. Functions are searched only when no procedure has that key.
          StoredProcedureCollection storedProcs = uiConnCtx.UILConn.OmoConn.GetStoredProcedures(false, false, false);
          StoredProcedure sp = storedProcs[String.Format("\"{0}\".\"{1}\"", ownerName, methodName)];
          if (sp != null)
            return sp;
          
          FunctionCollection funcs = uiConnCtx.UILConn.OmoConn.GetFunctions(false, false, false);
          Function func = funcs[String.Format("\"{0}\".\"{1}\"", ownerName, methodName)];
          return func;
        }
        else
        {
          PackageCollection pkgs = uiConnCtx.UILConn.OmoConn.GetPackages(false, false, false);
          Package pkg = pkgs[String.Format("\"{0}\".\"{1}\"", ownerName, pkgName)];
          if (pkg == null)
            return null;
          // The package is initialized before its Methods collection is read. Method keys are the
          // quoted method name alone, without owner or package.
          pkg.Initialize();
          return pkg.Methods[String.Format("\"{0}\"", methodName)];
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine("Expected exception.");
        OracleSVCDbg.WriteStackTrace();
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.ParseTextIntoMethod",
         String.Format("Exception when processing text {0} to a procedure/function/package method name", text), 0, ex);
        return null;
      }
      finally
      {
        Cursor.Current = origCursor;
      }
    }

    internal bool DeriveParameters(int cmdId, ArrayList errors, ArrayList warnings)
    {
      // Builds only the given command, with the password saved without prompting and with
      // derivation on. For an Sp command this replaces its parameter rows with those the provider
      // derives. The temporary adapter is always disposed, so the caller gets only the result and
      // the filled error and warning lists.
      OracleDataAdapter meltalinDA = null;
      try
      {
        return CreateOracleDataAdapter(out meltalinDA, new int[] { cmdId }, CommitFlags_AlwaysSavePassword | CommitFlags_DeriveParameters, errors, warnings);
      }
      finally
      {
        if (meltalinDA != null) 
          meltalinDA.Dispose();
      }
    }

    private void ReadParameters(int cmdId, OracleParameterCollection meltalinParams, OmoObject method)
    {
      // Appends one Parameters row per provider parameter for cmdId, copying the parameter's
      // properties. Existing rows for that command are not removed here. PLSQLType comes from the
      // database method only when its parameters line up with the provider's by count and name;
      // otherwise NotDefined is stored.
      ArrayList methodParams = null;

      // If the signature of the selected method matches that of the list of params then take the
      // types from the method, otherwise, we don't know what the types are.
      // The ordering of the lists is noteworthy too. The OmoObject helper lists are sorted by name, 
      // not by ordinal.
      if (method != null)
      {
        Cursor c = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        try
        {
          // Initialize loads the method's metadata. If it throws, the method is dropped and every
          // row gets PLSQLType.NotDefined.
          method.Initialize();
        }
        catch (Exception ex)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.ReadParameters",
            String.Format("Exception when initializing method {0}.{1}", method.OwnerSchemaName, method.Name), 0, ex);
          method = null;
        }
        finally
        {
          Cursor.Current = c;
        }

        if (method != null)
        {
          ParameterCollection methodParamColl;
          if (method is PackageMethod)
            methodParamColl = ((PackageMethod)method).Parameters;
          else 
            methodParamColl = ((FunctionProcedureBase)method).Parameters;

          // Sorts the method's parameters by Ordinal with binary-search insertion, because the
          // collection is ordered by name. Example: ordinals 2, 1, 3 arrive; 2 goes to index 0, 1
          // is inserted before it and 3 is appended, giving 1, 2, 3. For an equal ordinal,
          // BinarySearch returns the existing position and the newcomer is inserted there.
          methodParams = new ArrayList(methodParamColl.Count);
          ArrayList ordinals = new ArrayList(methodParamColl.Count);
          foreach (Parameter methodParam in methodParamColl)
          {
            int binarySearchResult = ordinals.BinarySearch(methodParam.Ordinal);
            if (binarySearchResult < 0)
              binarySearchResult = ~binarySearchResult;
            ordinals.Insert(binarySearchResult, methodParam.Ordinal);
            methodParams.Insert(binarySearchResult, methodParam);
          }

          // Initial check, count of params must match
          bool match = true;
          // Matching is positional: the i-th provider parameter must have the same name as the
          // i-th method parameter after trimming and upper-casing. p_id and P_ID therefore match,
          // but the same names in another order do not.
          match = match && meltalinParams.Count == methodParams.Count;
          if (match)
          {
            // Check to see if each param name matches the method's param names
            int index = 0;
            foreach (OracleParameter meltalinParam in meltalinParams)
            {
              Parameter p = (Parameter)methodParams[index++];
              if (p.Name.ToUpper().Trim() != meltalinParam.ParameterName.ToUpper().Trim())
              {
                match = false;
                break;
              }
            }
          }
          if (!match)
            methodParams = null;
        }
      }

      DataTable paramTable = DataSet.Tables["Parameters"];
      int paramIndex = 0;
      foreach (OracleParameter meltalinParam in meltalinParams)
      {
        DataRow paramRow = paramTable.NewRow();
        paramRow["CmdId"] = cmdId;
        paramRow["Direction"] = meltalinParam.Direction;
        paramRow["Name"] = meltalinParam.ParameterName;
        paramRow["Precision"] = meltalinParam.Precision;
        paramRow["Scale"] = meltalinParam.Scale;
        paramRow["Size"] = meltalinParam.Size;
        paramRow["SourceColumn"] = meltalinParam.SourceColumn;
        paramRow["SourceVersion"] = meltalinParam.SourceVersion;
        // Both DbType and OracleDbType are stored. UseDbType records which one the provider
        // parameter was set through, and only that one is applied when CreateOracleDataAdapter
        // rebuilds the parameter.
        bool useDbType = GetUseDbType(meltalinParam);
        paramRow["DbType"] = meltalinParam.DbType;
        paramRow["OracleDbType"] = meltalinParam.OracleDbType;
        paramRow["UseDbType"] = useDbType;
        if (methodParams != null)
        {
          // paramIndex advances only in this branch. The match check already guaranteed equal
          // counts, so it never runs past methodParams.
          Parameter methodParam = (Parameter)methodParams[paramIndex++];
          paramRow["PLSQLType"] = methodParam.DataType.PLSQLType;
        }
        else
          paramRow["PLSQLType"] = PLSQLType.NotDefined;

        paramTable.Rows.Add(paramRow);
      }
    }

    private bool GetUseDbType(OracleParameter param)
    {
      // Decides whether a provider parameter had its type set through DbType rather than
      // OracleDbType. It reads the non-public ParameterEnumType property and compares it with the
      // DBTYPE member of the provider's PrmEnumType enum, both found by reflection. If the member
      // cannot be read, or its value is zero, the result is false.
      PropertyInfo pi = param.GetType().GetProperty("ParameterEnumType", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
      // This read and the enum type lookup sit outside the try, so a missing property or enum type
      // makes the exception reach the caller.
      int prmEnumType = (int)pi.GetValue(param, null);
      int prmEnumType_DbType = 0;
      Assembly meltalinAssembly = Assembly.GetAssembly(param.GetType());
      Type meltalinPrmEnumType = meltalinAssembly.GetType("Oracle.DataAccess.Client.PrmEnumType");
      if (meltalinPrmEnumType.IsEnum)
      {
        try
        {
          FieldInfo fi = meltalinPrmEnumType.GetField("DBTYPE", BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
          prmEnumType_DbType = (int)fi.GetValue(meltalinPrmEnumType);
        }
        catch (Exception ex)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GetUseDbType",
               String.Format("Exception when getting the DbType to use for parameter {0}", param.ParameterName), 0, ex);
        }
      }

      if (prmEnumType_DbType != 0)
      {
        if (prmEnumType_DbType == prmEnumType)
          return true;
      }

      return false;
    }

    private void RemoveParameters(int cmdId) 
    { 
      // Select returns a separate array of the command's current rows, so removing them one by one
      // does not disturb the loop. Rows belonging to other commands are untouched.
      DataTable paramTable = DataSet.Tables["Parameters"];
      string selectFilter = String.Format("CmdId = {0}", cmdId);
      DataRow[] paramRows = paramTable.Select(selectFilter, null, DataViewRowState.CurrentRows);
      foreach (DataRow paramRow in paramRows)
      {
        paramTable.Rows.Remove(paramRow);
      }
    }

    private void OnCommandConfigureDataAdapter(object sender, EventArgs args)
    {
      // Context-menu handler. It opens the wizard populated from the existing designer adapter,
      // and any failure is only logged.
      try
      {
        Run(false, true, null);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.OnCommandConfigureDataAdapter", "Exception when trying to launch Oracle DataAdapter Wizard when user selects Confiure DataAdapter context menu", 0, ex);
      }
    }

    internal void Run(bool quiet, bool populateDataSet, IWin32Window dialogParent)
    {
      // Stores the mode for PreRun and PostRun, which run inside the base Run call. The finally
      // resets it, so the next call starts with quiet off and repopulation on.
      m_runQuiet = quiet;
      m_runPopulateDataSet = populateDataSet;
      try
      {
        if (dialogParent == null)
          Run();
        else
          Run(dialogParent);
      }
      finally
      {
        m_runQuiet = false;
        m_runPopulateDataSet = true;
      }
    }

    internal bool RunQuiet
    {
      get { return m_runQuiet; }
    }

    
    private void ClearDataSet()
    {
      // Empties every table and recreates the fixed rows. That is one Connection row with an empty
      // Id and four command rows with ids 0 to 3 in that order, carrying the column defaults: type
      // None, empty text and BindByName false. No parameter rows remain.
      DataSet.Clear();
      
      // Default Connection table
      DataTable connTable = DataSet.Tables["Connection"];
      DataRow connRow = connTable.NewRow();
      connRow["Id"] = String.Empty;
      connTable.Rows.Add(connRow);

      // Default Commands table
      DataTable cmdTable = DataSet.Tables["Commands"];
      DataRow selCmdRow = cmdTable.NewRow();
      cmdTable.Rows.Add(selCmdRow);
      selCmdRow["Id"] = CmdIdSelect;
      DataRow insCmdRow = cmdTable.NewRow();
      cmdTable.Rows.Add(insCmdRow);
      insCmdRow["Id"] = CmdIdInsert;
      DataRow updCmdRow = cmdTable.NewRow();
      cmdTable.Rows.Add(updCmdRow);
      updCmdRow["Id"] = CmdIdUpdate;
      DataRow delCmdRow = cmdTable.NewRow();
      cmdTable.Rows.Add(delCmdRow);
      delCmdRow["Id"] = CmdIdDelete;
    }



    protected override void PreRun()
    {
      // When repopulating, rebuilds the DataSet from the designer adapter before the dialog shows:
      // it picks a connection, then loads the four commands. If the adapter has no select command
      // yet, it sets an empty SQL select with all three others on Auto. With repopulation off, the
      // current DataSet is shown unchanged.
      if (m_runPopulateDataSet)
      {
        ClearDataSet();
        DataRow connRow = GetDrConn();
        DataRow selCmdRow = GetDrCmd(CmdIdSelect);
        DataRow insCmdRow = GetDrCmd(CmdIdInsert);
        DataRow updCmdRow = GetDrCmd(CmdIdUpdate);
        DataRow delCmdRow = GetDrCmd(CmdIdDelete);

        // The connection chosen is the host's hinted id if it resolves. Otherwise it is the first
        // explorer connection in enumeration order, or an empty id when there is none.
        ICollection connList = OracleUILGlobal.UILOE.UILConns;
        if (connList.Count == 0)
          connRow["Id"] = String.Empty;
        else
        {
          OracleUILConn hintedConn = null;
          if (VSGDataAdapterWizard.HintConnId != null)
            hintedConn = OracleUILGlobal.UILOE.GetConnWithId(VSGDataAdapterWizard.HintConnId); 
          if (hintedConn == null)
          {
            IEnumerator e = connList.GetEnumerator();
            e.MoveNext();
            hintedConn = (OracleUILConn)e.Current;
          }
          connRow["Id"] = hintedConn.Id;
        }

        // ReadDataAdapter gives provider copies of the designer commands. Here they are read only
        // for their text, BindByName and parameters.
        OracleDataAdapter meltalinDA = ReadDataAdapter();
        OracleCommand meltalinSelCmd = meltalinDA.SelectCommand;
        if (meltalinSelCmd == null)
        {
          m_hasIudDefaults = false;
          selCmdRow["Type"] = CmdTypeSql;
          SetCommandTypeDefaults(CmdIdSelect);
          insCmdRow["Type"] = CmdTypeAuto;
          insCmdRow["Text"] = String.Empty;
          updCmdRow["Type"] = CmdTypeAuto;
          updCmdRow["Text"] = String.Empty;
          delCmdRow["Type"] = CmdTypeAuto;
          delCmdRow["Text"] = String.Empty;
        }
        else
        {
          m_hasIudDefaults = true;

          PreRun_InitCmd(meltalinDA.SelectCommand, CmdIdSelect, VSGDataAdapterWizard.HintSelCmdType, "select");
          PreRun_InitCmd(meltalinDA.InsertCommand, CmdIdInsert, VSGDataAdapterWizard.HintInsCmdType, "insert");
          PreRun_InitCmd(meltalinDA.UpdateCommand, CmdIdUpdate, VSGDataAdapterWizard.HintUpdCmdType, "update");
          PreRun_InitCmd(meltalinDA.DeleteCommand, CmdIdDelete, VSGDataAdapterWizard.HintDelCmdType, "delete");

          // When insert, update and delete do not all have the same type, each of them that is
          // None or Auto becomes an empty Sql command with no parameter rows. Example: Sql, Auto,
          // None becomes Sql, Sql, Sql with update and delete text cleared, while Auto, Auto, Auto
          // stays as it is.
          int iudCmdType = (int)insCmdRow["Type"];
          int udCmdType = (int)updCmdRow["Type"];
          int dCmdType = (int)delCmdRow["Type"];
          if (iudCmdType != udCmdType || udCmdType != dCmdType)
          {  
            if (iudCmdType == CmdTypeNone || iudCmdType == CmdTypeAuto)
            {
              insCmdRow["Type"] = CmdTypeSql;
              insCmdRow["Text"] = String.Empty;
              RemoveParameters(CmdIdInsert);
            }
            if (udCmdType == CmdTypeNone || udCmdType == CmdTypeAuto)
            {
              updCmdRow["Type"] = CmdTypeSql;
              updCmdRow["Text"] = String.Empty;
              RemoveParameters(CmdIdUpdate);
            }
            if (dCmdType == CmdTypeNone || dCmdType == CmdTypeAuto)
            {
              delCmdRow["Type"] = CmdTypeSql;
              delCmdRow["Text"] = String.Empty;
              RemoveParameters(CmdIdDelete);
            }
          }
        }
      }
      base.PreRun();
    }


    private void PreRun_InitCmd(OracleCommand meltalinCmd, int cmdId, int hintCmdType, string guessSqlCmdStart)
    {
      // Loads one designer command into its row. A missing command gives None with empty text, and
      // empty text gives Sql. Otherwise the host's hint type is used. Without a hint (-1), the
      // text is first resolved as a stored method and, failing that, classed by its first word.
      DataRow cmdRow = GetDrCmd(cmdId);

      int cmdType = -1;
      string cmdText = null;
      bool bindByName = false;
      OmoObject method = null;
      if (meltalinCmd == null)
      {
        cmdText = String.Empty;
        cmdType = CmdTypeNone;
      }
      else
      {
        cmdText = meltalinCmd.CommandText;
        bindByName = meltalinCmd.BindByName;

        if (cmdText == null)
          cmdText = "";

        if (cmdText == String.Empty)
          cmdType = CmdTypeSql;
        else
        {
          cmdType = hintCmdType;
          if (cmdType == -1)
          {
            // No hint, so figure out the command type
            method = ParseTextIntoMethod(cmdText);
            if (method == null)
            {
              // guessSqlCmdStart is the verb for this slot. So "SELECT * FROM T" in the select
              // slot counts as Sql after lower-casing and trimming, while a "begin ... end;" block
              // in the same slot becomes PlSql.
              if (cmdText.ToLower().Trim().StartsWith(guessSqlCmdStart))
                cmdType = CmdTypeSql;
              else
                cmdType = CmdTypePlSql;
            }
          }
        }
      }

      // Parameter rows are appended without clearing, which relies on PreRun having called
      // ClearDataSet just before.
      if (meltalinCmd != null)
        ReadParameters(cmdId, meltalinCmd.Parameters, method);  // method is null for non-procedure/non-function SQL commands

      cmdRow["Type"] = cmdType;
      cmdRow["Text"] = cmdText;
      cmdRow["BindByName"] = bindByName;
    }

    protected override void PostRun(DialogResult result)
    {
      // On a quiet run the commit happens here, before the base PostRun. The fresh error and
      // warning lists are not read afterwards, because ShowErrors and ShowWarnings make the called
      // methods show messages themselves.
      if (m_runQuiet)
      {
        // We are being launched from the dragdrop code path, we need to generate the code without showing the wizard.
        // Failing to auto-generate the insert/update/delete commands is not treated as an error here.
        const int flags = CommitFlags_PromptToSavePassword | CommitFlags_ShowErrors | CommitFlags_ShowWarnings
              | CommitFlags_DeriveParameters | CommitFlags_NoAutogenAsErrors;
        Commit(flags, new ArrayList(), new ArrayList());
      }
      base.PostRun(result);
    }

    private bool CreateOracleDataAdapter(out OracleDataAdapter meltalinDA, int[] cmdIds, int flags, ArrayList errors, ArrayList warnings)
    {
      // Builds a provider OracleDataAdapter from the DataSet rows. cmdIds limits which commands
      // are built, with null meaning all; the others are treated as None. It returns false with
      // entries in errors on the first hard failure and disposes everything it created. On true
      // the caller owns the adapter and must dispose it.
      meltalinDA = null;
      OracleConnection meltalinConn = null;
      OracleCommandBuilder meltalinCommandBuilder = null;

      OracleCommand[] meltalinCmds = new OracleCommand[] { null, null, null, null };
      int currentCmdId = -1;
      // showErrors starts true so the finally reports failures. It is cleared on success, and also
      // when CreateOracleConnection failed, because that method already showed its error.
      bool showErrors = true;
      bool success = false;
      try
      {

        // Get the OracleConnection object
        // NOTE: Since user may not have used the UI to choose the connection object, we need to look it
        // up here and create an MELTALIN OracleConnection object.
        OracleUILConn conn;
        try
        {
          DataRow connRow = GetDrConn();
          // If this lookup throws, the method returns false without adding an error of its own.
          conn = OracleProviderInterfaceUtilities.GetUILConnection((string)connRow["Id"]);
        }
        catch (Exception ex)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter",
           "Exception when trying to get connection object", 0, ex);
          return false;
        }

        if (!CreateOracleConnection(out meltalinConn, conn, flags, errors, warnings))
        {
          showErrors = false;
          return false;
        }

        // Create the OracleDataAdapter and its commands.
        meltalinDA = new OracleDataAdapter();

        // cmdRowNames serve both as the adapter property names set after each pass and as the
        // start of the error paths.
        DataRow[] cmdRows = new DataRow[] { GetDrCmd(CmdIdSelect), GetDrCmd(CmdIdInsert), GetDrCmd(CmdIdUpdate), GetDrCmd(CmdIdDelete) };
        string[] cmdRowNames = new string[] { "SelectCommand", "InsertCommand", "UpdateCommand", "DeleteCommand" };
        ArrayList autogenErrors = new ArrayList();
        int autogenSucceededCount = 0;
        // Commands are processed in the order select, insert, update, delete, and index i equals
        // the command id. Auto commands read meltalinCmds[0], so the select has to be built before
        // them.
        for (int i = 0, len = cmdRows.Length; i < len; i++)
        {
          DataRow cmdRow = cmdRows[i];
          string errPropName = cmdRowNames[i];

          if (cmdRow == null)
          {
            OracleSVCDbg.Assert(false, "Command row doesn't exist!");
            continue;
          }

          currentCmdId = (int)cmdRow["Id"];

          // Commands we should not generate for are treated as having no command
          int cmdType = (cmdIds != null && Array.IndexOf(cmdIds, currentCmdId) < 0) ? CmdTypeNone : (int)cmdRow["Type"];
          switch (cmdType)
          {
            case CmdTypeNone:
              break; // skip over this one

            case CmdTypeSql:
            case CmdTypePlSql:
            case CmdTypeSp:
              {
                // Create the OracleCommand: SelectCommand, InsertCommand, UpdateCommand, DeleteCommand
                OracleCommand meltalinCmd = new OracleCommand();
                meltalinCmds[i] = meltalinCmd;
                meltalinCmd.InitialLONGFetchSize = MaxFetchSize;
                string cmdText = (string)cmdRow["Text"];
                bool bindByName = (bool)cmdRow["BindByName"];
                // Sql and PlSql both map to CommandType.Text; only Sp is sent as a stored
                // procedure.
                CommandType cmdTypePropVal = (cmdType == CmdTypeSp) ? CommandType.StoredProcedure : CommandType.Text;

                // The text passes through StripCR before it is set on the command; the DataSet row
                // keeps the unmodified text.
                cmdText = OracleUILHelper.StripCR(cmdText);

                // Each property is set through CreateOracleDataAdapter_SetProp, so a failure
                // becomes an error entry naming a path such as
                // OracleDataAdapter.InsertCommand.CommandText, and the build stops.
                if (!CreateOracleDataAdapter_SetProp(meltalinCmd, "CommandType", cmdTypePropVal, errors, 1, currentCmdId, String.Format("OracleDataAdapter.{0}.CommandType", errPropName)))
                  return false;

                if (!CreateOracleDataAdapter_SetProp(meltalinCmd, "CommandText", cmdText, errors, 1, currentCmdId, String.Format("OracleDataAdapter.{0}.CommandText", errPropName)))
                  return false;

                if (!CreateOracleDataAdapter_SetProp(meltalinCmd, "Connection", meltalinConn, errors, 1, currentCmdId, String.Format("OracleDataAdapter.{0}.Connection", errPropName)))
                  return false;

                if (!CreateOracleDataAdapter_SetProp(meltalinCmd, "BindByName", bindByName, errors, 1, currentCmdId, String.Format("OracleDataAdapter.{0}.BindByName", errPropName)))
                  return false;

                // Derivation happens only for Sp commands and only with the DeriveParameters flag.
                // Every other case rebuilds parameters from the Parameters rows.
                if ((flags & CommitFlags_DeriveParameters) != 0 && cmdType == CmdTypeSp)
                {
                  // SPROC type commands that we Derive params on
                  RemoveParameters(currentCmdId);
                  if (cmdText == String.Empty)
                  {
                    errors.Add(new OracleUILDataAdapterWizardError(currentCmdId, 5, OracleSVCRes.GetString(OracleRESStr.MsgNoStoredProcedure)));
                    return false;
                  }

                  // Derive parameters using MELTALIN.NET
                  meltalinCmd.Connection = conn.MeltalinConn;
                  try
                  {
                    OracleCommandBuilder.DeriveParameters(meltalinCmd);
                  }
                  catch (Exception ex)
                  {
                    OracleSVCDbg.WriteLine("Expected exception.");
                    OracleSVCDbg.WriteStackTrace();
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter",
                      "Exception from OracleCommandBuilder.DeriveParameters method", 0, ex);
                    errors.Add(new OracleUILDataAdapterWizardError(currentCmdId, 4, ex.Message));
                    return false;
                  }
                  finally
                  {
                    meltalinCmd.Connection = meltalinConn;
                  }

                  foreach (OracleParameter param in meltalinCmd.Parameters)
                  {
                    param.OracleDbType = param.OracleDbType;  // always try to read back this attribute, this works around a bug in Derive Parameters. The bug affects size. 
                  }

                  // Read back parameters
                  OmoObject method = ParseTextIntoMethod(cmdText);
                  ReadParameters(currentCmdId, meltalinCmd.Parameters, method);
                }
                else
                {
                  // Non-SPROC or fill schema type command

                  DataTable parameterTable = DataSet.Tables["Parameters"];
                  string filter = String.Format("CmdId = {0}", currentCmdId);
                  int index = 0;
                  // Rows are read sorted by Order, so the provider parameters keep the wizard's
                  // order. index counts them for error paths such as
                  // OracleDataAdapter.SelectCommand.Parameters[2].Size.
                  foreach (DataRow parameterRow in parameterTable.Select(filter, "Order", DataViewRowState.CurrentRows))
                  {
                    OracleParameter meltalinParam = new OracleParameter();

                    string pParamName = (string)parameterRow["Name"];
                    int pSize = (int)parameterRow["Size"];
                    ParameterDirection pDirection = (ParameterDirection)parameterRow["Direction"];
                    // Precision and Scale are stored as int in the row and cast to byte for the
                    // provider properties.
                    byte pPrecision = (byte)(int)parameterRow["Precision"];
                    byte pScale = (byte)(int)parameterRow["Scale"];
                    string pSourceColumn = (string)parameterRow["SourceColumn"];
                    DataRowVersion pSourceVersion = (DataRowVersion)parameterRow["SourceVersion"];
                    bool pUseDbType = (bool)parameterRow["UseDbType"];
                    DbType pDbType = (DbType)Enum.ToObject(typeof(DbType), (int)parameterRow["DbType"]);
                    OracleDbType pOracleDbType = (OracleDbType)Enum.ToObject(typeof(OracleDbType), (int)parameterRow["OracleDbType"]);

                    if (!CreateOracleDataAdapter_SetProp(meltalinParam, "ParameterName", pParamName, errors, 2, currentCmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].ParameterName", errPropName, index)))
                      return false;

                    if (!CreateOracleDataAdapter_SetProp(meltalinParam, "Size", pSize, errors, 2, currentCmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].Size", errPropName, index)))
                      return false;

                    if (!CreateOracleDataAdapter_SetProp(meltalinParam, "Direction", pDirection, errors, 2, currentCmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].Direction", errPropName, index)))
                      return false;

                    if (!CreateOracleDataAdapter_SetProp(meltalinParam, "Precision", pPrecision, errors, 2, currentCmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].Precision", errPropName, index)))
                      return false;

                    if (!CreateOracleDataAdapter_SetProp(meltalinParam, "Scale", pScale, errors, 2, currentCmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].Scale", errPropName, index)))
                      return false;

                    if (!CreateOracleDataAdapter_SetProp(meltalinParam, "SourceColumn", pSourceColumn, errors, 2, currentCmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].SourceColumn", errPropName, index)))
                      return false;

                    if (!CreateOracleDataAdapter_SetProp(meltalinParam, "SourceVersion", pSourceVersion, errors, 2, currentCmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].SourceVersion", errPropName, index)))
                      return false;

                    // Only the type named by UseDbType is set on the new parameter.
                    if (pUseDbType)
                    {
                      if (!CreateOracleDataAdapter_SetProp(meltalinParam, "DbType", pDbType, errors, 2, currentCmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].DbType", errPropName, index)))
                        return false;
                    }
                    else
                    {
                      if (!CreateOracleDataAdapter_SetProp(meltalinParam, "OracleDbType", pOracleDbType, errors, 2, currentCmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].OracleDbType", errPropName, index)))
                        return false;
                    }

                    try
                    {
                      meltalinCmd.Parameters.Add(meltalinParam);
                    }
                    catch (Exception ex)
                    {
                      OracleSVCDbg.Assert(false, "Unexpected exception.");
                      OracleSVCDbg.WriteLine(ex);
                      errors.Add(new OracleUILDataAdapterWizardError(currentCmdId, 2, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotAddParameter),
                        errPropName, index, ex.Message)));
                      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter",
                        String.Format("Exception when adding parameter {0} to MELTALIN.NET Command object", meltalinParam.ParameterName), 0, ex);
                      return false;
                    }
                    index++;
                  }
                }

                break;
              }

            case CmdTypeAuto:
              {
                // Auto on the select, or an Auto command with no select built, only adds an error
                // and breaks. The slot stays null, so the adapter property is set to null. These
                // entries go straight into errors rather than autogenErrors.
                if (currentCmdId == CmdIdSelect)
                {
                  // This shouldn't happen since we have error-ed out at the gui level whenver SELECT cmd is in the auto mode
                  OracleSVCDbg.Assert(false);
                  errors.Add(new OracleUILDataAdapterWizardError(currentCmdId, 3, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotGenerate), errPropName, String.Empty)));
                  break;
                }

                if (meltalinCmds[0] == null)
                {
                  // This shouldn't happen since we have error-ed out at the gui level whenver SELECT cmd is empty
                  OracleSVCDbg.Assert(false);
                  errors.Add(new OracleUILDataAdapterWizardError(currentCmdId, 3, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotGenerate), errPropName, OracleSVCRes.GetString(OracleRESStr.MsgSelectCommandIsNull))));
                  break;
                }

                // The builder reads schema through the select command, so the select temporarily
                // uses the explorer's live connection, and the finally restores the design-time
                // connection. The builder is created once and reused for the later Auto commands.
                meltalinCmds[0].Connection = conn.MeltalinConn;
                try
                {
                  meltalinDA.SelectCommand = meltalinCmds[0];
                  if (meltalinCommandBuilder == null) 
                  {
                     meltalinCommandBuilder = new OracleCommandBuilder(meltalinDA);

                    // Use new MELTALIN.NET 11.2.0.3 feature
                    try
                    {
                      // ODTDesignMode is a non-public builder property found by reflection. If it
                      // is absent, the failure is logged and generation continues without it.
                      PropertyInfo pi = meltalinCommandBuilder.GetType().GetProperty("ODTDesignMode",
                        BindingFlags.NonPublic | BindingFlags.Instance);
                      pi.SetValue(meltalinCommandBuilder, true, BindingFlags.NonPublic | BindingFlags.Instance, null, null,
                        null);
                    }
                    catch (Exception ex)
                     {
                       OracleSVCDbg.Assert(false);
                       OracleSVCDbg.WriteLine(ex);
                       OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter",
                           "Exception when trying to generate insert/update/delete statements without indicator variables", 0, ex);
                     }

                    try
                    {
                      // A RefreshSchema failure is also only logged. A later Get*Command call may
                      // then fail and be recorded as an autogen error.
                      meltalinCommandBuilder.RefreshSchema();
                    }
                    catch (Exception ex)
                    {
                      OracleSVCDbg.Assert(false, "Exception during RefreshSchema.");
                      OracleSVCDbg.WriteLine(ex);
                      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter",
                        "Exception when trying to RefreshSchema on MELTALIN.NET Command Builder", 0, ex);
                    }
                  }

                  bool autogenSucceeded = false;
                  string autogenErrMsg = String.Empty;
                  try
                  {
                    switch (currentCmdId) 
                    {
                      case CmdIdInsert: meltalinCmds[i] = meltalinCommandBuilder.GetInsertCommand(); break;
                      case CmdIdUpdate: meltalinCmds[i] = meltalinCommandBuilder.GetUpdateCommand(); break;
                      case CmdIdDelete: meltalinCmds[i] = meltalinCommandBuilder.GetDeleteCommand(); break;
                    }
                    // A null result counts as a failure just like an exception. Its message is
                    // then empty.
                    autogenSucceeded = (meltalinCmds[i] != null);
                  }
                  catch (Exception ex)
                  {
                    OracleSVCDbg.WriteLine("Expected exception.");
                    OracleSVCDbg.WriteStackTrace();
                    OracleSVCDbg.WriteLine(ex);
                    autogenErrMsg = ex.Message;
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter",
                        "Exception when trying to auto-generate insert/update/delete commands using MELTALIN.NET Command Builder", 0, ex);
                  }

                  if (autogenSucceeded) 
                  {
                    ++autogenSucceededCount;
                    // Generated commands are switched from the live connection to meltalinConn,
                    // the connection the select and other built commands carry.
                    meltalinCmds[i].Connection = meltalinConn;
                  }
                  else
                  {
                    autogenErrors.Add(new OracleUILDataAdapterWizardError(currentCmdId, 3, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotGenerate), errPropName, autogenErrMsg)));
                  }
                }
                finally
                {
                  meltalinCmds[0].Connection = meltalinConn;
                }
                break;
              }
          }

          // This runs for None commands too, with meltalinCmds[i] still null. That clears the matching
          // adapter property.
          if (!CreateOracleDataAdapter_SetProp(meltalinDA, errPropName, meltalinCmds[i], errors, 0, currentCmdId, String.Format("OracleDataAdapter.{0}", errPropName)))
            return false;
        }

        // currentCmdId is reset so that errors after the loop are not tied to any command.
        currentCmdId = -1;
        // Auto failures are errors only when NoAutogenAsErrors is off and no Auto command
        // succeeded. Example: insert generated while update and delete failed gives
        // autogenSucceededCount 1, so both failures become warnings. All three failing gives
        // errors and a false result.
        if ((flags & CommitFlags_NoAutogenAsErrors) == 0 && autogenSucceededCount == 0 && autogenErrors.Count > 0)
        {
          errors.AddRange(autogenErrors);
          return false;
        } 

        warnings.AddRange(autogenErrors);
        // Warnings are shown in one box, each separated by a blank line. This includes any
        // warnings the caller put in the list earlier.
        if (warnings.Count > 0 && (flags & CommitFlags_ShowWarnings) != 0)
        {
          string s = OracleSVCRes.GetString(OracleRESStr.MsgWarningsWhileGenerating);
          foreach (OracleUILDataAdapterWizardError warning in warnings)
          {
            s = s + "\n\n" + warning.ErrorText;
          }
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, s,
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        }

        showErrors = false;
        success = true;  // prevents cleanup (see finally() block)
        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.Assert(false, "Unexpected exception.");
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter",
          "Exception when trying to create Oracle DataAdapter component in designer. Unexpected exception.", 0, ex);
        errors.Add(new OracleUILDataAdapterWizardError(currentCmdId, 0, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError)));
        return false;
      }
      finally
      {
        // The builder is detached from the adapter and disposed on every path, success or failure.
        if (meltalinCommandBuilder != null)
        {
          meltalinCommandBuilder.DataAdapter = null;
          meltalinCommandBuilder.Dispose();
        }

        // success is set only just before the final return. Every early return therefore disposes
        // the commands, the connection and the adapter. On success the caller owns meltalinDA and
        // everything it references.
        if (!success /* cleanup */)
        {
          // Dispose MELTALIN.NET command objects, if they were successfully created.
          foreach (OracleCommand meltalinCmd in meltalinCmds)
          {
            if (meltalinCmd != null)
              meltalinCmd.Dispose();
          }

          // Dispose MELTALIN.NET connection object
          if (meltalinConn != null)
            meltalinConn.Dispose();

          // Dispose of the DataAdapter
          if (meltalinDA != null)
          {
            meltalinDA.Dispose();
            meltalinDA = null;
          }
        }

        if (showErrors && (flags & CommitFlags_ShowErrors) != 0 && errors.Count > 0)
        {
          // Errors are joined with blank lines, the first preceded by a single newline, and the
          // result is inserted into the MsgErrorCodeGen template.
          StringBuilder sb = new StringBuilder();
          foreach (OracleUILDataAdapterWizardError error in errors)
          {
            if (sb.Length > 0) sb.Append("\n\n");
            else sb.Append("\n");
            sb.Append(error.ErrorText.Trim());
          }
          string s = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), sb.ToString());
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, s,
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        }
      }
    }

    private bool CreateOracleDataAdapter_SetProp(object o, string propertyName, object value,
                             ArrayList errors, int errorId, int cmdId, string errPropertyName)
    {
      try
      {
        // Sets a property by name through TypeDescriptor and turns any exception into an error
        // entry with the given display path. When several descriptors share the name, a later one
        // replaces the current choice if its component type derives from the current one's, or if
        // o is not an instance of its component type. If none has the name, pd stays null,
        // SetValue throws and the catch reports it.
        PropertyDescriptor pd = null;
        foreach (PropertyDescriptor p2 in TypeDescriptor.GetProperties(o))
        {
          if (p2.Name != propertyName)
            continue;
          if (pd == null)
          {
            pd = p2;
            continue;
          }
          Type pd_componentType = p2.ComponentType;
          if (pd_componentType.IsSubclassOf(pd.ComponentType))
          {
            pd = p2;
            continue;
          }
          else if (!pd_componentType.IsInstanceOfType(o))
          {
            pd = p2;
            continue;
          }
        }
        pd.SetValue(o, value);
        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.Assert(false, "Unexpected exception.");
        OracleSVCDbg.WriteLine(ex);
        errors.Add(new OracleUILDataAdapterWizardError(cmdId, 1, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotSet), errPropertyName, ex.Message)));
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter_SetProp",
          String.Format("Exception when trying to set property {0}. Unexpected exception.", errPropertyName), 0, ex);
        return false;
      }
    }

    internal bool Test(int flags, ArrayList errors, ArrayList warnings)
    {
      // Validation run: it builds every command with the caller's flags and disposes the adapter.
      // The only results are the return value and the error and warning lists.
      OracleDataAdapter meltalinDA = null;
      try
      {
        return CreateOracleDataAdapter(out meltalinDA, null, flags, errors, warnings);
      }
      finally
      {
        if (meltalinDA != null) meltalinDA.Dispose();
      }
    }

    internal bool Commit(int flags, ArrayList errors, ArrayList warnings)
    {
      // Builds the adapter, writes it onto the designer components and, on success, records the
      // connection id and the four command types as hints. error stays true only when
      // CreateOracleDataAdapter fails, since that call reports its own errors. The finally
      // therefore shows errors[0] only for later failures such as WriteDataAdapter throwing.
      OracleDataAdapter meltalinDA = null;
      bool error = false;
      try
      {
        error = true;
        if (!CreateOracleDataAdapter(out meltalinDA, null, flags, errors, warnings))
          return false;
        error = false;

        try
        {
          WriteDataAdapter(meltalinDA);
        }
        catch (Exception ex)
        {
          OracleSVCDbg.Assert(false, "Unexpected exception.");
          OracleSVCDbg.WriteLine(ex);
          errors.Add(new OracleUILDataAdapterWizardError(-1, 0, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileGeneratingCode), ex.Message)));
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.Commit",
          "Exception while generating code", 0, ex);
          return false;
        }

        m_hintConnId = GetConn().Id;
        m_hintSelCmdType = (int)GetDrCmd(CmdIdSelect)["Type"];
        m_hintInsCmdType = (int)GetDrCmd(CmdIdInsert)["Type"];
        m_hintUpdCmdType = (int)GetDrCmd(CmdIdUpdate)["Type"];
        m_hintDelCmdType = (int)GetDrCmd(CmdIdDelete)["Type"];
        return true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.Assert(false, "Unexpected exception.");
        OracleSVCDbg.WriteLine(ex);
        errors.Add(new OracleUILDataAdapterWizardError(-1, 0, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError)));
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.Commit",
          "Exception while generating code", 0, ex);
        return false;
      }
      finally
      {
        if (meltalinDA != null)
        {
          meltalinDA.Dispose();
          meltalinDA = null;
        }

        if ((flags & CommitFlags_ShowErrors) != 0 && errors.Count > 0 && !error)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ((OracleUILDataAdapterWizardError)errors[0]).ErrorText,
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        }
      }
    }

    private OracleDataAdapter ReadDataAdapter()
    {
      // Builds a provider OracleDataAdapter that mirrors the designer adapter slot by slot. The
      // map from designer objects to provider objects makes slots that share a designer command or
      // connection share one provider object. For example, one designer connection used by all
      // four commands becomes one OracleConnection. The caller owns the result.
      OracleDataAdapter result = new OracleDataAdapter();
      OracleUILObjectMap formToMeltalinMap = new OracleUILObjectMap();
      for (int cmdNum = 0; cmdNum < 4; cmdNum++)
      {
        string cmdProperty;
        switch (cmdNum)
        {
          case 0: cmdProperty = "SelectCommand"; break;
          case 1: cmdProperty = "InsertCommand"; break;
          case 2: cmdProperty = "UpdateCommand"; break;
          case 3: 
          default: cmdProperty = "DeleteCommand"; break;
        }

        OracleVSGFormObject fomCmd = (OracleVSGFormObject)VSGDataAdapterWizard.FormDataAdapter[cmdProperty];
        OracleCommand meltalinCmd = null;
        if (fomCmd == null)
          meltalinCmd = null;
        else if (formToMeltalinMap[fomCmd.Object] != null)
          meltalinCmd = (OracleCommand)formToMeltalinMap[fomCmd.Object];
        else
        {
          // construct Meltalin command object from the FormCmd
          meltalinCmd = new OracleCommand();
          formToMeltalinMap[fomCmd.Object] = meltalinCmd;

          OracleVSGFormObject fomConn = (OracleVSGFormObject)fomCmd["Connection"];
          OracleConnection meltalinConn = null;
          if (fomConn == null)
            meltalinConn = null;
          else if (formToMeltalinMap[fomConn.Object] != null)
            meltalinConn = (OracleConnection)formToMeltalinMap[fomConn.Object];
          else
          {
            // construct meltalin connection object from FomConn
            meltalinConn = new OracleConnection();
            formToMeltalinMap[fomConn.Object] = meltalinConn;
            meltalinConn.ConnectionString = (string)fomConn["ConnectionString"] + "METADATA POOLING = false";
          }

          meltalinCmd.BindByName = (bool)fomCmd["BindByName"];
          meltalinCmd.CommandText = (string)fomCmd["CommandText"];
          meltalinCmd.CommandTimeout = (int)fomCmd["CommandTimeout"];
          meltalinCmd.CommandType = (CommandType)fomCmd["CommandType"];
          meltalinCmd.Connection = meltalinConn;

          OracleVSGFormObject fomParams = (OracleVSGFormObject)fomCmd["Parameters"]; 

          // Fetching the collection and needing to cast to ICollection is odd, but it works
          foreach (object fomParamObj in (ICollection)fomParams.Object)
          {
            OracleVSGFormObject fomParam = new OracleVSGFormObject(fomParamObj, VSGDataAdapterWizard.DesignerHost);
            OracleParameter meltalinParam = new OracleParameter();

            formToMeltalinMap[fomParam.Object] = meltalinParam;

            meltalinParam.ParameterName = (string)fomParam["ParameterName"];
            meltalinParam.Direction = (ParameterDirection)fomParam["Direction"];
            meltalinParam.IsNullable = (bool)fomParam["IsNullable"];
            meltalinParam.Size = (int)fomParam["Size"];
            meltalinParam.Precision = (byte)fomParam["Precision"];
            meltalinParam.Scale = (byte)fomParam["Scale"];
            meltalinParam.SourceColumn = (string)fomParam["SourceColumn"];
            meltalinParam.SourceVersion = (DataRowVersion)fomParam["SourceVersion"];

            // For designer parameters that are OracleParameter instances, GetUseDbType chooses
            // between DbType and OracleDbType. Any other parameter object gets its OracleDbType.
            if (fomParamObj is OracleParameter)
            {
              if (GetUseDbType((OracleParameter)fomParamObj))
              {
                meltalinParam.DbType = (DbType)fomParam["DbType"];
              }
              else
              {
                meltalinParam.OracleDbType = (OracleDbType)fomParam["OracleDbType"];
              }
            }
            else
            {
              meltalinParam.OracleDbType = (OracleDbType)fomParam["OracleDbType"];
            }

            meltalinCmd.Parameters.Add(meltalinParam);
          }
        }

        switch (cmdNum)
        {
          case 0: result.SelectCommand = meltalinCmd; break;
          case 1: result.InsertCommand = meltalinCmd; break;
          case 2: result.UpdateCommand = meltalinCmd; break;
          case 3: result.DeleteCommand = meltalinCmd; break;
        }
      }
      return result;
    }

    private void WriteDataAdapter(OracleDataAdapter myDa)
    {
      // Copies a provider adapter onto the designer's adapter component. For each slot it removes
      // the designer command when the provider command is null. Otherwise it reuses or creates a
      // designer command and connection and overwrites their properties and parameter list. The
      // map makes provider objects shared between slots land on one designer object.
      string defaultObjBaseName = null;
      {
        // A naming base is taken from the adapter's site name by stripping trailing digits and
        // then the OracleDataAdapter suffix. Example: customersOracleDataAdapter12 gives
        // customers, so new commands become customersSelectOracleCommand and so on.
        // oracleDataAdapter1 fails the case-sensitive suffix check, and OracleDataAdapter1 leaves
        // an empty base, so both fall back to the default names.
        string siteName = VSGDataAdapterWizard.Component.Site.Name;
        if (siteName != null)
        {
          int i = siteName.Length;
          while (i > 0 && Char.IsDigit(siteName[i - 1])) i--;
          string unumberedSiteName = siteName.Substring(0, i);
          if (unumberedSiteName.EndsWith(DataAdapterSuffix))
          {
            int newBaseNameLength = unumberedSiteName.Length - DataAdapterSuffix.Length;
            defaultObjBaseName = unumberedSiteName.Substring(0, newBaseNameLength);
            if (defaultObjBaseName == String.Empty)
              defaultObjBaseName = null;
          }
        }
      }

      OracleUILObjectMap formToMeltalinMap = new OracleUILObjectMap();
      for (int cmdNum = 0; cmdNum < 4; cmdNum++)
      {
        string cmdProperty;
        switch (cmdNum)
        {
          case 0: cmdProperty = "SelectCommand"; break;
          case 1: cmdProperty = "InsertCommand"; break;
          case 2: cmdProperty = "UpdateCommand"; break;
          case 3: cmdProperty = "DeleteCommand"; break;
          default:
            OracleSVCDbg.Assert(false);
            continue;
        }

        OracleVSGFormObject fomCmd = (OracleVSGFormObject)VSGDataAdapterWizard.FormDataAdapter[cmdProperty];
        OracleCommand meltalinCmd;
        switch (cmdNum)
        {
          case 0: meltalinCmd = myDa.SelectCommand; break;
          case 1: meltalinCmd = myDa.InsertCommand; break;
          case 2: meltalinCmd = myDa.UpdateCommand; break;
          case 3: 
          default: meltalinCmd = myDa.DeleteCommand; break;
        }

        if (meltalinCmd == null)
        {
          // Delete form object, if it exist
          if (fomCmd != null)
          {
            VSGDataAdapterWizard.RemAssocCom((Component)fomCmd.Object, true);
            fomCmd = null;
          }
        }
        else if (formToMeltalinMap[meltalinCmd] != null)
        {
          // Map out to existing form obj
          fomCmd = (OracleVSGFormObject)formToMeltalinMap[meltalinCmd];
        }
        else 
        {
          if (fomCmd != null)
          {
            // A designer command with no object or no site is treated as absent, and a new
            // component is created in its place.
            if (fomCmd.Object == null || ((IComponent)fomCmd.Object).Site == null)
              fomCmd = null;
          }

          if (fomCmd == null && meltalinCmd != null)
          {
            string cmdObjName;
            if (defaultObjBaseName == null)
            {
              switch (cmdNum)
              {
                case 0: cmdObjName = SelectCommandDefaultBaseName; break;
                case 1: cmdObjName = InsertCommandDefaultBaseName; break;
                case 2: cmdObjName = UpdateCommandDefaultBaseName; break;
                case 3:
                default: cmdObjName = DeleteCommandDefaultBaseName; break;
              }
            }
            else
            {
              string objSuffix;
              switch (cmdNum)
              {
                case 0: objSuffix = SelectCommandSuffix; break;
                case 1: objSuffix = InsertCommandSuffix; break;
                case 2: objSuffix = UpdateCommandSuffix; break;
                case 3:
                default: objSuffix = DeleteCommandSuffix; break;
              }
              cmdObjName = defaultObjBaseName + objSuffix;
            }

            // Create the form
            bool origVal = OracleVSGCommandDesigner.CreateAsVisible;
            // CreateAsVisible is off only while the command component is created. It is restored
            // in finally even if creation throws.
            OracleVSGCommandDesigner.CreateAsVisible = false;
            try
            {
              fomCmd = OracleVSGFormObject.CreateComponent(VSGDataAdapterWizard.DesignerHost,
              typeof(OracleCommand).FullName, cmdObjName);
            }
            finally
            {
              OracleVSGCommandDesigner.CreateAsVisible = origVal;
            }
            VSGDataAdapterWizard.AddAssocCom((Component)fomCmd.Object);
          }
          formToMeltalinMap[meltalinCmd] = fomCmd;

          OracleConnection meltalinConn = meltalinCmd.Connection;
          OracleVSGFormObject fomConn =(OracleVSGFormObject)fomCmd["Connection"];           
          // When the provider command has no connection, the designer connection this command
          // pointed at is destroyed and the command's Connection is set to null.
          if (meltalinConn == null)
          {
            if (fomConn != null)
            {
              fomConn.DestroyComponent();
              fomConn = null;
            }
          }
          else if (formToMeltalinMap[meltalinConn] != null)
            fomConn = (OracleVSGFormObject)formToMeltalinMap[meltalinConn];
          else 
          {
            if (fomConn != null)
            {
              if (fomConn.Object == null || ((IComponent)fomConn.Object).Site == null)
                fomConn = null;
            }

            if (fomConn == null)
            {
              string connName;
              if (defaultObjBaseName == null)
                connName = ConnectionDefaultBaseName;
              else
                connName = defaultObjBaseName + ConnectionSuffix;
              fomConn = OracleVSGFormObject.CreateComponent(VSGDataAdapterWizard.DesignerHost, 
                typeof(OracleConnection).FullName, connName);
            }

            formToMeltalinMap[meltalinConn] = fomConn;
            // Only the connection string is copied; a reused designer connection keeps its other
            // properties.
            fomConn["ConnectionString"] = meltalinConn.ConnectionString;
          }

          {
            fomCmd["BindByName"] = meltalinCmd.BindByName;
            fomCmd["CommandText"] = meltalinCmd.CommandText;
            fomCmd["CommandTimeout"] = meltalinCmd.CommandTimeout;
            fomCmd["CommandType"] = meltalinCmd.CommandType;
            fomCmd["Connection"] = fomConn;

            OracleVSGFormObject fomParams = (OracleVSGFormObject)fomCmd["Parameters"];
            // The designer parameter list is cleared and refilled on every write. A provider
            // parameter already copied for another slot reuses that designer parameter without
            // setting its properties again.
            fomParams.Invoke("Clear"); // clear the params
            foreach (OracleParameter meltalinParam in meltalinCmd.Parameters)
            {
              OracleVSGFormObject fomParam = (OracleVSGFormObject)formToMeltalinMap[meltalinParam];
              if (fomParam == null)
              {
                fomParam = OracleVSGFormObject.Create(VSGDataAdapterWizard.DesignerHost, 
                  typeof(OracleParameter).FullName);
                formToMeltalinMap[meltalinParam] = fomParam;
              
                fomParam["ParameterName"] = meltalinParam.ParameterName;
                fomParam["Direction"] = meltalinParam.Direction;
                fomParam["IsNullable"] = meltalinParam.IsNullable;
                fomParam["Size"] = meltalinParam.Size;
                fomParam["Precision"] = meltalinParam.Precision;
                fomParam["Scale"] = meltalinParam.Scale;
                fomParam["SourceColumn"] = meltalinParam.SourceColumn;
                fomParam["SourceVersion"] = meltalinParam.SourceVersion;
                if (GetUseDbType(meltalinParam))
                {
                  fomParam["DbType"] = meltalinParam.DbType;
                }
                else
                {
                  fomParam["OracleDbType"] = meltalinParam.OracleDbType;
                }
              }

              fomParams.Invoke("Add", new object[] { fomParam });
            }
          }
        }

        // Assigns the result back to the adapter property, which is null for an emptied slot.
        VSGDataAdapterWizard.FormDataAdapter[cmdProperty] = fomCmd;
      }
    }






    internal string HintConnId
    {
      get { return m_hintConnId; }
      set { m_hintConnId = value; }
    }

    internal int HintSelCmdType
    {
      get { return m_hintSelCmdType; }
      set { m_hintSelCmdType = value; }
    }

    internal int HintInsCmdType
    {
      get { return m_hintInsCmdType; }
      set { m_hintInsCmdType = value; }
    }

    internal int HintUpdCmdType
    {
      get { return m_hintUpdCmdType; }
      set { m_hintUpdCmdType = value; }
    }

    internal int HintDelCmdType
    {
      get { return m_hintDelCmdType; }
      set { m_hintDelCmdType = value; }
    }



    // Mimics that of OracleDataAdapter implementation
    private SortedList ParseConnectionString(String connectionString)
    {
      // Need the trailing semicolon to detect the end of the last key-value pair.
      connectionString = connectionString + ';';

      // A state machine over the characters. pos 0 skips whitespace before a pair; 1 collects the
      // keyword minus its whitespace; 2 skips whitespace after '=' and notes an opening quote; 3
      // collects the value; 4 waits for ';' to store the pair. A pair without '=' or with an empty
      // value is dropped.
      StringBuilder myName = new StringBuilder();
      StringBuilder myValue = new StringBuilder();
      int pos = 0;
      char quoteChar = '\0';
      SortedList result = new SortedList();

      for (int i = 0; i < connectionString.Length; ++i)
      {
        char currentChar = connectionString[i];

        if (pos == 0)
        {
          if (Char.IsWhiteSpace(currentChar))
            continue;
          myName.Length = 0;
          myValue.Length = 0;
          quoteChar = '\0';
          pos = 1;
        }

        if (pos == 1)
        {
          if (currentChar == ';')
            pos = 0;
          else if (currentChar == '=')
            pos = 2;
          else if (!Char.IsWhiteSpace(currentChar))
            myName.Append(currentChar);
        }
        else if (pos == 2)
        {
          if (Char.IsWhiteSpace(currentChar))
            continue;
          else if (currentChar == ';')
            pos = 0;
          else if (currentChar == '\"' || currentChar == '\'')
          {
            quoteChar = currentChar;
            pos = 3;
            continue;
          }
          else
          {
            pos = 3;
          }
        }

        if (pos == 3)
        {
          if (quoteChar == '\0')
          {
            if (Char.IsWhiteSpace(currentChar) || currentChar == ';')
            {
              pos = 4;
            }
            else
            {
              myValue.Append(currentChar);
              continue;
            }
          }
          else
          {
            if (currentChar != quoteChar)
            {
              myValue.Append(currentChar);
              continue;
            }
            pos = 4;
          }
        }

        if (pos == 4)
        {
          if (currentChar == ';')
          {
            // Keywords are lower-cased, and unquoted values are lower-cased and trimmed. Example:
            // "USER ID=App;" is stored under userid with value app. PASSWORD="Ab c" keeps Ab c as
            // written, and an unquoted value ends at the first whitespace.
            String valueKeyword = myName.ToString().Trim().ToLower();
            String valueString = myValue.ToString();
            if (quoteChar == '\0')
              valueString = valueString.ToLower().Trim();
            result[valueKeyword] = valueString;
            pos = 0;
          }
        }
      }

      return result;
    }

    private bool OpenConnection(OracleDataAdapter meltalinDA)
    {
      // Opens the select command's connection and throws when the adapter has no select command or
      // that command has no connection. Returns true only if this call opened it, so the caller
      // knows to close it.
      OracleCommand meltalinCmd = meltalinDA.SelectCommand;
      if (meltalinCmd == null)
        throw new Exception(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorIsNull), "OracleDataAdapter.SelectCommand"));

      OracleConnection meltalinConn = meltalinCmd.Connection;
      if (meltalinConn == null)
        throw new Exception(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorIsNull), "OracleDataAdapter.SelectCommand.Connection"));

      return OpenConnection(meltalinConn);
    }

    private bool OpenConnection(OracleConnection meltalinConn)
    {
      // An open connection returns false and is left as it is. A string with a password, or with
      // user id "/", is opened directly. Otherwise the password dialog repeats until an open
      // succeeds; Cancel after a failure throws OracleIntEx with UserCancel, which PreviewResults
      // and GenerateDataSet catch and end on without a message.
      if (meltalinConn.State == ConnectionState.Open)
        return false;

      string connstr = meltalinConn.ConnectionString;
      SortedList keys = ParseConnectionString(connstr);
      string un = (string)keys["userid"];
      string pw = (string)keys["password"];
      if ((un != null && un == "/") || pw != null)
      {
        // SetOraDebugEnv(null) and RestoreOraDebugEnv come in pairs around Open. The restore sits
        // in finally, so it runs even when Open throws.
        OracleVSGDebugHost remoteDebugHost = VSGDataAdapterWizard.VSGPkg.VSGDebugHost;
        remoteDebugHost.SetOraDebugEnv(null);
        try
        {
          meltalinConn.Open();
        }
        finally
        {
          remoteDebugHost.RestoreOraDebugEnv();
        }
        return true;
      }

      OracleUILPasswordDialog passwordDlg;
      while (true)
      {
        // See if we need to show the password dialog
        passwordDlg = new OracleUILPasswordDialog();
        // The dialog's password is appended to the original connstr on each pass, so a retry
        // replaces the earlier attempt instead of adding another PASSWORD entry.
        passwordDlg.Run();

        // Generate a new connection object, just in case if the user attempts to try again
        meltalinConn.ConnectionString = connstr + String.Format(";PASSWORD={0};", passwordDlg.Password);

        OracleVSGDebugHost remoteDebugHost = VSGDataAdapterWizard.VSGPkg.VSGDebugHost;
        remoteDebugHost.SetOraDebugEnv(null);
        try
        {
          meltalinConn.Open();
          break; // get out of loop -we are good!
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine("Exception while connecting.");
          OracleSVCDbg.WriteStackTrace();
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.OpenConnection",
            "Exception while opening connection. An error occurred while opening the connection.", 0, ex);
          OracleVSGMsgBoxBtn btn = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgOpenConnectionError), ex.Message), 0,
            OracleVSGMsgBoxBtns.RetryCancel, OracleVSGMsgBoxBtn.Retry, OracleVSGMsgBoxIcon.NoIcon);
          if (btn == OracleVSGMsgBoxBtn.Cancel)
            throw new OracleIntEx(OracleIntExType.UserCancel, ex);
        }
        finally
        {
          remoteDebugHost.RestoreOraDebugEnv();
        }
      }
      return true;
    }

    private void Fill(OracleDataAdapter meltalinDA, DataSet dataSet, bool fillSchema)
    {
      // Fills dataSet from the select command, closing the connection afterwards only if this call
      // opened it. Input and InputOutput parameters are rejected with an exception before any
      // query. With fillSchema, only schema and keys are loaded, and unmapped tables and columns
      // keep their source names.
      bool weOpenedConnection = OpenConnection(meltalinDA);
      try
      {
        // Input parameters are not supported here
        foreach (OracleParameter param in meltalinDA.SelectCommand.Parameters)
        {
          if (param.Direction == ParameterDirection.InputOutput || param.Direction == ParameterDirection.Input)
            throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgOracleDataAdapterWithInParameterNotSupp));
        }

        if (fillSchema)
        {
          meltalinDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;
          meltalinDA.MissingMappingAction = MissingMappingAction.Passthrough;
          meltalinDA.FillSchema(dataSet, SchemaType.Source);
        }
        else
        {
          meltalinDA.Fill(dataSet);
        }
      }
      finally
      {
        if (weOpenedConnection)
          meltalinDA.SelectCommand.Connection.Close();
      }
    }

    internal void PreviewResults(bool generateDaFromDataSet, IWin32Window parent)
    {
      // Shows the rows returned by the select. The adapter comes either from the wizard rows or
      // from the designer component. From the wizard rows only the select is built, with the
      // password saved into its connection string. Errors other than a user cancel are shown in a
      // message box.
      OracleDataAdapter meltalinDA = null;
      DataSet dataSet = null;

      bool fillPreError = false;
      bool weOpenedConnection = false;
      try
      {
        if (generateDaFromDataSet)
        {
          const int flags = CommitFlags_AlwaysSavePassword | CommitFlags_ShowErrors | CommitFlags_ShowWarnings;
          if (!CreateOracleDataAdapter(out meltalinDA, new int[] { CmdIdSelect }, flags, new ArrayList(), new ArrayList()))
            return;
        }
        else
        {
          meltalinDA = ReadDataAdapter();
        }

        dataSet = new DataSet();
        dataSet.CaseSensitive = true;

        // The connection is opened here so the finally can close it. Fill's own OpenConnection
        // then finds it open and leaves closing to this method.
        weOpenedConnection = OpenConnection(meltalinDA);
        // fillPreError only selects the debug message; it is true while Fill runs.
        fillPreError = true;
        Fill(meltalinDA, dataSet, false);
        fillPreError = false;

        // Run PreviewResults Dialog
        OracleUILDataAdapterPreviewResultsDialog pr = new OracleUILDataAdapterPreviewResultsDialog(dataSet);
        if (parent == null)
          pr.Run();
        else
          pr.Run(parent);
      }
      catch (Exception ex)
      {
        if (fillPreError)
          OracleSVCDbg.WriteLine("Expected exception.");
        else
          OracleSVCDbg.WriteLine("Unexpected exception.");
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.PreviewResults",
          "Exception while previewing results", 0, ex);
        if (ex is OracleIntEx)
          return;
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionPreviewResults),
          OracleSVCRes.GetString(OracleRESStr.MsgErrorPreviewResults) + ex.Message, 0, 
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      } 
      finally
      {
        if (dataSet != null)
        {
          dataSet.Dispose();
          dataSet = null;
        }
        if (meltalinDA != null)
        {
          if (weOpenedConnection)
            meltalinDA.SelectCommand.Connection.Close();
          meltalinDA.Dispose();
          meltalinDA = null;
        }
      }
    }

    private void OnCommandPreviewResults(object sender, EventArgs args)
    {
      // Menu handler: previews through the designer component, not the wizard rows, and only logs
      // failures.
      try
      {
        PreviewResults(false, null);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.OnCommandPreviewResults",
          "Exception while processing Preview Results command", 0, ex);
      }
    }

    private void OnCommandGenerateDataSet(object sender, EventArgs args)
    {
      // Menu handler for Generate DataSet; any exception that escapes is only logged.
      try
      {
        GenerateDataSet();
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.OnCommandGenerateDataSet",
          "Exception while processing Generate Dataset command.", 0, ex);
      }
    }

    private void GenerateDataSet()
    {
      // Creates a typed DataSet from the designer adapter's select. It fills schema and data,
      // names the tables and the DataSet, and writes an XSD next to the form, or under App_Code
      // for web site projects. It then adds the file to the project, runs the custom tool, places
      // an instance on the designer and maps the adapter's source tables to the new names. If a
      // step fails before the project add, the XSD is deleted.
      bool resultAdded = false;

      OracleDataAdapter meltalinDA = null;
      DataSet dataSet = null;
      MemoryStream stream = null;
      XmlTextWriter writer = null;
      string xsdFilePath = null;
      FileStream xsdFileStream = null;

      bool deleteXsd = false;
      bool closeConn = false;
      try
      {
        meltalinDA = ReadDataAdapter();

        closeConn = OpenConnection(meltalinDA);

        dataSet = new DataSet();
        dataSet.CaseSensitive = true;

        // fillSchemaError becomes true only when FillSchema succeeds. A later Fill failure is then
        // only logged. If FillSchema had also failed, the exception is rethrown, so at least one
        // of the two must succeed.
        bool fillSchemaError = false;
        try
        {
          Fill(meltalinDA, dataSet, true);
          fillSchemaError = true;
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine("FillSchema failed.");
          OracleSVCDbg.WriteStackTrace();
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
            "Exception while generating XML Dataset from the Data Adapter. FillSchema failed.", 0, ex);
        }

        try
        {
          Fill(meltalinDA, dataSet, false);
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine("Fill failed.");
          OracleSVCDbg.WriteStackTrace();
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
            "Exception while generating XML Dataset from the Data Adapter. Fill failed.", 0, ex);
          if (!fillSchemaError)
            throw ex;
        }

        // Handle default values for columns
        foreach (DataTable t in dataSet.Tables)
        {
          foreach (DataColumn c in t.Columns)
          {
            // Non-nullable columns get a default value. DateTime and TimeSpan get none, array
            // types get an empty array, and other types get a new instance from CreateInstance,
            // such as 0 for Int32. If creation throws it is logged, and the column keeps no
            // default.
            if (!c.AllowDBNull)
            {
              object defaultVal = null;
              try
              {
                Type colType = c.DataType;
                if (colType.FullName.Equals("System.DateTime") || colType.FullName.Equals("System.TimeSpan"))
                  defaultVal = null;
                else if (colType.IsArray)
                  defaultVal = Array.CreateInstance(colType.GetElementType(), 0);
                else
                  defaultVal = colType.Assembly.CreateInstance(colType.FullName);
              }
              catch (Exception ex)
              {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
                  "Exception while generating default value for columns.", 0, ex);
              }
              if (defaultVal != null)
                c.DefaultValue = defaultVal;
            }
          }
        }

        // Rename all the tables to be numbered so that table names don't conflict with the designer while
        // it is parsing the typed dataset.
        {
          // Tables are first renamed 0, 1, 2 and so on, so a real name assigned below cannot
          // collide with a table that still carries that name.
          int nameIndex = 0;  
          foreach (DataTable table in dataSet.Tables)
            table.TableName = (nameIndex++).ToString();
        }

        // Assign better table names based on the extended properties of the DataSet
        ArrayList sortedTableNames = new ArrayList();
        string firstTableName = null;
        ArrayList tableNames = new ArrayList();
        foreach (DataTable table in dataSet.Tables)
        {
          string tempName = String.Empty;
          int newTableNamePart;

          // 1. Figure out base table name
          newTableNamePart = 0;
          // The base name joins BaseTable.0, BaseTable.1 and so on from the extended properties
          // with spaces. It is then camel-cased and given an upper-case first letter, and a table
          // without these properties is called Table. The first non-empty base name also names the
          // DataSet.
          while (true)
          {
            string thisTableName = table.ExtendedProperties["BaseTable." + newTableNamePart] as string;
            if (thisTableName == null)
              break;
            tempName = tempName + " " + thisTableName;
            newTableNamePart++;
          }
          tempName = OracleVSGFormObject.ToCamelCase(tempName);
          if (tempName != String.Empty)
          {
            tempName = Char.ToUpper(tempName[0]) + tempName.Substring(1);
            if (firstTableName == null)
              firstTableName = tempName;
          }
          else
            tempName = "Table";

          // 2. figure out its index
          newTableNamePart = 0;
          string thisIndexedTableName;
          // The name is tried bare, then with 1, 2 and so on appended, until BinarySearch reports
          // it absent from the sorted list. Example: two tables with base name Orders become
          // Orders and Orders1.
          while (true)
          {
            if (newTableNamePart == 0)
              thisIndexedTableName = tempName;
            else
              thisIndexedTableName = tempName + newTableNamePart;
            newTableNamePart++;
            int binarySearchResult = sortedTableNames.BinarySearch(thisIndexedTableName);
            if (binarySearchResult < 0)
              break;
          }
          // The name is known to be absent, so ~BinarySearch is its insertion point and the list
          // stays sorted.
          sortedTableNames.Insert(~sortedTableNames.BinarySearch(thisIndexedTableName), thisIndexedTableName);
          table.TableName = thisIndexedTableName;
          tableNames.Add(thisIndexedTableName);
        }

        // Figure out a good dataset name
        bool dataSetNameMakeUnnamed = (firstTableName == null);
        // With no named table the DataSet is called DataSet. Any character that is not a letter or
        // digit becomes an underscore.
        if (dataSetNameMakeUnnamed)
          firstTableName = "DataSet";
        StringBuilder dataSetNameB = new StringBuilder(firstTableName.Length);
        foreach (char c in firstTableName.ToCharArray())
        {
          if (!Char.IsLetterOrDigit(c))
            dataSetNameB.Append('_');
          else 
            dataSetNameB.Append(c);
        }
        string fileBaseName = dataSetNameB.ToString();

        // Figure out an unoccupied file name
        string formPath = VSGDataAdapterWizard.GetFormPath();
        FileInfo formFileInfo = new FileInfo(formPath);
        string formDirectoryName = formFileInfo.DirectoryName;
        int fileNumber = 1;
        string xsdFileName;
        string actualBaseName;
        // File numbers start at 1 and rise until the path is free. Example: base Orders gives
        // Orders1.xsd, or Orders2.xsd if Orders1.xsd exists. The DataSet is named after the chosen
        // base, here Orders1.
        do
        {
          actualBaseName = fileBaseName + fileNumber;
          xsdFileName = actualBaseName + ".xsd";
          if (VSGDataAdapterWizard.IsWebSiteProject())
          {
            xsdFilePath = formDirectoryName + "\\App_Code\\" + xsdFileName;
          }
          else
          {
            xsdFilePath = formDirectoryName + "\\" + xsdFileName;  // Defaults to project directory
          }

          fileNumber++;
        }
        while (File.Exists(xsdFilePath));
        
        // When write xml schema out, keep in mind "InvalidOperationException -- Data can be serialized only 
        // if the table has at least one column."

        stream = new MemoryStream();
        dataSet.DataSetName = actualBaseName;
        dataSet.WriteXmlSchema(stream);

        // A query that produced no tables is rejected after the schema write, with the
        // MsgQueryReturned0Tables message.
        if (dataSet.Tables.Count == 0)
          throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgQueryReturned0Tables));

        stream.Position = 0;

        // Set up the XSD Document according to conventions
        XmlDocument xmlDoc = new XmlDocument();
        // The schema is reloaded as XML so that the root element gets a target, default and mstns
        // namespace built from the file name, plus qualified form defaults. It is then written
        // back into the same stream from position 0 as UTF-16.
        xmlDoc.PreserveWhitespace = true;
        xmlDoc.Load(stream);
        {
          string targetNamespace = String.Format("http://www.tempuri.org/{0}", xsdFileName);
          xmlDoc.DocumentElement.SetAttribute("targetNamespace", targetNamespace);
          xmlDoc.DocumentElement.SetAttribute("xmlns", targetNamespace);
          xmlDoc.DocumentElement.SetAttribute("xmlns:mstns", targetNamespace);
          xmlDoc.DocumentElement.SetAttribute("attributeFormDefault", "qualified");
          xmlDoc.DocumentElement.SetAttribute("elementFormDefault", "qualified");

          stream.Position = 0;
          writer = new XmlTextWriter(stream, Encoding.Unicode);

          xmlDoc.WriteTo(writer);
          writer.Flush();
          writer = null; // so that we don't close it and hence stream..
        }

        // Save the file
        {
          if (VSGDataAdapterWizard.IsWebSiteProject())
          {
            string appCodeDir = formDirectoryName + "\\App_Code";

            if (!Directory.Exists(appCodeDir))
              Directory.CreateDirectory(appCodeDir);
          }

          // FileMode.CreateNew throws if the file appeared after the existence check, rather than
          // overwriting it. deleteXsd is set right after creation, so a failure from here until
          // the project add removes the file.
          xsdFileStream = File.Open(xsdFilePath, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
          deleteXsd = true;   // you have to delete the xsd file if you can't finish adding it to the project!
          stream.Position = 0;
          byte[] buffer = new byte[4096];
          int read;
          // Copies the stream in 4096-byte blocks and stops after the first block shorter than the
          // buffer.
          do
          {
            read = stream.Read(buffer, 0, 4096);
            xsdFileStream.Write(buffer, 0, read);
          }
          while (read == 4096);
          xsdFileStream.Flush();
          xsdFileStream.Close();
          xsdFileStream = null;
        }

        // Add the .xsd file to the DataAdapter's containing project
        object file = VSGDataAdapterWizard.AddFileToProject(xsdFilePath);
        resultAdded = true;

        // Set up the custom tool for the file
        VSGDataAdapterWizard.InitXsdCustomTool(file);

        // Run the custom tool so that typed dataset code is generated
        VSGDataAdapterWizard.RunCustomTool(file);


        // Now we want to set the default namespace
        string defaultNamespace = VSGDataAdapterWizard.GetDefaultNamespace();
        string objectType;
        // The typed class name is the default namespace plus the file base, such as MyApp.Orders1,
        // or the base alone when the namespace is empty.
        if (defaultNamespace == String.Empty)
          objectType = actualBaseName;
        else
          objectType = defaultNamespace + "." + actualBaseName;

        // Create a new instance of the concrete DataSet class - creating it with
        // the right name gives us strong typing.

        OracleVSGFormObject.CreateComponent(VSGDataAdapterWizard.DesignerHost, objectType);

        // The adapter's table mappings are replaced: source tables Table, Table1, Table2 and so on
        // map in order to the generated table names.
        OracleVSGFormObject formTableMappings = (OracleVSGFormObject)VSGDataAdapterWizard.FormDataAdapter["TableMappings"];
        int mappingIndex = 0;
        string mappingSourceTable = "Table";
        formTableMappings.Invoke("Clear"); // clear the mappings
        foreach (string tableName in tableNames)
        {
          OracleVSGFormObject.Create(VSGDataAdapterWizard.DesignerHost, typeof(DataTableMapping).FullName);
          formTableMappings.Invoke("Add", new object[] { mappingSourceTable, tableName });
          mappingSourceTable = "Table" + (++mappingIndex);
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine("Exception while generating dataset.");
        OracleSVCDbg.WriteStackTrace();
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
          "Exception while generating XML Dataset from the Data Adapter", 0, ex);
        if (ex is OracleIntEx)
          return;
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionGenerateDataSet),
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileGeneratingDataSet), ex.Message), 0,
          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        // Each cleanup step has its own try, so a failure in one does not skip the rest. The
        // connection is closed only if OpenConnection opened it in this method.
        if (meltalinDA != null)
        {
          if (closeConn)
          {
            try
            {
              meltalinDA.SelectCommand.Connection.Close();
            }
            catch (Exception ex)
            {
              OracleSVCDbg.Assert(false, "Exception while closing connection.");
              OracleSVCDbg.WriteLine(ex);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
                "Exception while closing DataAdapter connection object.", 0, ex);
            }
          }
          try
          {
            meltalinDA.Dispose();
          }
          catch (Exception ex)
          {
            OracleSVCDbg.Assert(false, "Exception while disposing.");
            OracleSVCDbg.WriteLine(ex);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
              "Exception while disposing DataAdapter object.", 0, ex);
          }
        }
        if (dataSet != null)
        {
          try
          {
            dataSet.Dispose();
          }
          catch (Exception ex)
          {
            OracleSVCDbg.Assert(false, "Exception while disposing.");
            OracleSVCDbg.WriteLine(ex);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
              "Exception while disposing DataSet object.", 0, ex);
          }
        }
        if (stream != null)
        {
          try
          {
            stream.Close();
          }
          catch (Exception ex)
          {
            OracleSVCDbg.Assert(false, "Exception while closing stream.");
            OracleSVCDbg.WriteLine(ex);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
              "Exception while closing stream.", 0, ex);
          }
        }
        if (writer != null)
        {
          try
          {
            writer.Close();
          }
          catch (Exception ex)
          {
            OracleSVCDbg.Assert(false, "Exception while closing writer.");
            OracleSVCDbg.WriteLine(ex);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
              "Exception while closing writer.", 0, ex);
          }
        }
        if (xsdFileStream != null)
        {
          try
          {
            xsdFileStream.Close();
          }
          catch (Exception ex)
          {
            OracleSVCDbg.Assert(false, "Exception while closing XSD file.");
            OracleSVCDbg.WriteLine(ex);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
              "Exception while closing XSD file.", 0, ex);
          }
        }
        // The XSD is deleted only when it was created but never added to the project.
        if (!resultAdded)
        {
          if (deleteXsd && xsdFilePath != null)
          {
            try
            {
              File.Delete(xsdFilePath);
            }
            catch (Exception ex)
            {
              OracleSVCDbg.Assert(false, "Exception while deleting file.");
              OracleSVCDbg.WriteLine(ex);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet",
                String.Format("Exception while deleting XSD file {0}.", xsdFilePath), 0, ex);
            }
          }
        }
      }
    }
  }
}
