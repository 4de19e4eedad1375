/*
 * Drives a designer wizard that configures a data adapter component: its select, insert, update
 * and delete commands, their parameters and a shared connection. The editable state lives in an
 * in-memory DataSet with Connection, Commands and Parameters tables. PreRun fills that DataSet
 * from the designer components through ReadDataAdapter, and the dialog edits it. Commit then turns
 * it back into provider objects with CreateOracleDataAdapter and writes them onto designer
 * components with WriteDataAdapter. Drag-and-drop of schema objects enters through the static
 * DoDragDrop, which hands its data to OnInitialized through a static field while the adapter
 * component is created. Designer verbs also preview the select results or generate a typed DataSet
 * schema file from them.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Data.Design;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Text;
    using System.Xml;
    using Microsoft.VisualStudio.Shell.Interop;

    using Oracle.VsDevTools.DDEX_Interface;
    using Oracle.Management.Omo;

    #pragma warning disable 0618
    #pragma warning disable 0612

    /// <summary>
    /// Logic behind the data adapter dialog. The view built in the constructor is stored in the
    /// base class UIVDialog, and this class overrides PreRun and PostRun of the base dialog to load
    /// and commit the working DataSet.
    /// </summary>
    internal class OracleUILDataAdapterWizard : OracleUILDialogBase
    {
        /// <summary>
        /// View for this wizard, created last in the constructor with a reference back to this
        /// object.
        /// </summary>
        private OracleUIVDataAdapterWizard m_uiv;
        /// <summary>
        /// True when PreRun found an existing select command on the designer adapter. False when
        /// the adapter had none and the insert, update and delete rows were reset to Auto. Exposed
        /// read-only through HasIudDefaults.
        /// </summary>
        private bool m_hasIudDefaults;
        /// <summary>
        /// Connection id and command types remembered by a successful Commit and exposed through
        /// the Hint properties. In a type hint, -1 means no hint.
        /// </summary>
        private string m_hintConnId;
        private int m_hintSelCmdType;
        private int m_hintInsCmdType;
        private int m_hintUpdCmdType;
        private int m_hintDelCmdType;
        /// <summary>
        /// Set by Run only for the duration of one base dialog run. When true, PostRun commits at
        /// once with quiet flags.
        /// </summary>
        private bool m_runQuiet;
        /// <summary>
        /// Also scoped to one Run call and reset to true afterwards. When false, PreRun keeps the
        /// DataSet as the caller seeded it instead of rebuilding it from the designer.
        /// </summary>
        private bool m_runPopulateDataSet;

        /// <summary>
        /// Working copy edited by the dialog. Table Connection holds exactly one row with the
        /// selected connection id. Table Commands holds four rows whose positions equal the CmdId
        /// constants. Table Parameters, created by the provider, holds parameter rows tagged with
        /// their CmdId.
        /// </summary>
        internal readonly DataSet DataSet;
        /// <summary>
        /// Default component names are used when no custom base name is known; otherwise a suffix
        /// is appended to that base name. WriteDataAdapter strips DataAdapterSuffix from the
        /// adapter's own name to recover the base name.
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
#pragma warning disable 0219
        internal static readonly string DefaultSelPlsql = String.Empty;
        internal static readonly string DefaultSelSql = String.Empty;
#pragma warning restore 0219

        // CommitFlags
        internal const int CommitFlags_PromptToSavePassword = 0x00000001;
        /// <summary>
        /// These commit flags, together with the one declared just above, are bit flags combined
        /// with | and tested with &amp;. For example, PromptToSavePassword | ShowErrors is 0x5. In
        /// CreateOracleConnection, AlwaysSavePassword takes precedence over the prompt.
        /// </summary>
        internal const int CommitFlags_AlwaysSavePassword = 0x00000002;
        internal const int CommitFlags_ShowErrors = 0x00000004;
        internal const int CommitFlags_ShowWarnings = 0x00000008;
        internal const int CommitFlags_DeriveParameters = 0x00000010;
        internal const int CommitFlags_NoAutogenAsErrors = 0x00000020;

        // CmdIdEnum
        internal const int CmdIdSelect = 0;
        /// <summary>
        /// Command ids double as row positions in the Commands table and as array positions in
        /// CreateOracleDataAdapter. Their values 0 to 3 must therefore stay in select, insert,
        /// update, delete order.
        /// </summary>
        internal const int CmdIdInsert = 1;
        internal const int CmdIdUpdate = 2;
        internal const int CmdIdDelete = 3;

        // CmdTypeEnum
        internal const int CmdTypeSql = 0;
        /// <summary>
        /// Command types stored in the Type column. Sql, PlSql and Sp build a command from text.
        /// None leaves the adapter property unset. Auto asks the provider's command builder to
        /// derive the command from the select. Elsewhere, -1 stands for no hint.
        /// </summary>
        internal const int CmdTypePlSql = 1;
        internal const int CmdTypeSp = 2;
        internal const int CmdTypeNone = 3;
        internal const int CmdTypeAuto = 4;

        // MaxFetchSize
        private const Int32 MaxFetchSize = 4000;

        /// <summary>
        /// Static, so every wizard instance shares it. DoDragDrop sets it only while the adapter
        /// component is being created, and OnInitialized treats a non-null value as a drag-and-drop
        /// creation.
        /// </summary>
        private static OracleUILDragDropDataWizComp g_dragDropObj;
        /// <summary>
        /// Designer-side wrapper passed to the constructor. It supplies the designer adapter
        /// component, type hints, designer host and project services used throughout this class.
        /// </summary>
        internal readonly OracleVSGDataAdapterWizardImpl VSGDataAdapterWizard;

        /*
            result type:
                always return a array of components which can be used to do further initialization.
                If nothing is generated, or an error occurs, an empty array is returned.
        */
        internal static IComponent[] DoDragDrop(OracleUILDragDropDataWizComp dragDropObj, IDesignerHost host)
        {
            try
            {
                OracleSVCDbg.Assert(host != null, "host cannot be null");
                OracleSVCDbg.Assert(dragDropObj != null, "dragDropObj cannot be null");

                DbProvider dbProvider = null;
                // The provider is chosen from the designer root component's class name. Anything
                // not starting with the Oracle.DataAccess.Client prefix gets the managed provider.
                if (host.RootComponentClassName.StartsWith("Oracle.DataAccess.Client"))
                {
                    dbProvider = DbProvider.OracleDataAccessDbProvider;
                }
                else
                {
                    dbProvider = DbProvider.OracleManagedDataAccessDbProvider;
                }

                // Add the provider assembly reference to the project.
                OracleVSGDataAdapterWizardImpl.AddReference(dbProvider.GetDbProviderAssembly(), host);
                
                string oracleConnId = dragDropObj.ConnId;
                OracleSVCDbg.ThrowIf(oracleConnId == null);
                OracleUILOE oracleUILOE = OracleUILGlobal.UILOE;

                // camel-case the component name prefix
                string componentNamePrefix = dragDropObj.ComponentNamePrefix;
                // The prefix is camel-cased, and an empty result counts as absent so the default
                // base names apply. For example, a camel-cased prefix of orders gives
                // ordersOracleConnection or ordersOracleDataAdapter.
                if (componentNamePrefix != null)
                {
                    componentNamePrefix = OracleVSGFormObject.ToCamelCase(componentNamePrefix);
                    if (componentNamePrefix == String.Empty)
                    {
                        componentNamePrefix = null;
                    }
                }

                // With no select text, only a connection component is created. Its connection
                // string comes from CreateOracleConnection, which may ask about saving the
                // password. A false result, already shown to the user because ShowErrors is set,
                // yields an empty array.
                if (dragDropObj.SelectText == null)
                {
                    OracleUILConn conn = oracleUILOE.GetConnWithId(oracleConnId);
                    OracleSVCDbg.ThrowIf(conn == null);

                    DbConnection meltalinConn;
                    if (CreateOracleConnection(out meltalinConn, conn, CommitFlags_PromptToSavePassword | CommitFlags_ShowErrors | CommitFlags_ShowWarnings, new ArrayList(), new ArrayList()) == false)
                    {
                        return new IComponent[0];
                    }

                    string componentNameBase;
                    if (componentNamePrefix == null)
                    {
                        componentNameBase = ConnectionDefaultBaseName;
                    }
                    else
                    {
                        componentNameBase = componentNamePrefix + ConnectionSuffix;
                    }

                    OracleVSGFormObject connFObj = OracleVSGFormObject.CreateComponent(
                        host,
                        dbProvider.GetDbProviderConnectionFullName(),
                        componentNameBase);
                    connFObj["ConnectionString"] = meltalinConn.ConnectionString;
                    return new IComponent[] { (IComponent)connFObj.Object };
                }

                string cmdComponentNameBase;
                if (componentNamePrefix == null)
                {
                    cmdComponentNameBase = DataAdapterDefaultBaseName;
                }
                else
                {
                    cmdComponentNameBase = componentNamePrefix + DataAdapterSuffix;
                }

                // The data wizard runs while the component is being created on the designer
                g_dragDropObj = dragDropObj;
                // The static field is cleared in finally, so a failed creation cannot leave
                // drag-and-drop state behind for the next adapter created on any designer.
                OracleVSGFormObject odaFObj;
                try
                {
                    odaFObj = OracleVSGFormObject.CreateComponent(
                    host,
                    dbProvider.GetDbProviderDataAdapterFullName(),
                    cmdComponentNameBase);
                }
                finally
                {
                    g_dragDropObj = null;
                }
                // The returned array lists the adapter first, then the select command and its
                // connection, then whichever insert, update and delete commands were attached.
                // Null properties are left out, so the array can hold one to six components.
                ArrayList allComponents = new ArrayList();
                allComponents.Add(odaFObj.Object);

                OracleVSGFormObject selectCmdFObj = (OracleVSGFormObject)odaFObj["SelectCommand"];
                if (selectCmdFObj != null)
                {
                    allComponents.Add(selectCmdFObj.Object);

                    OracleVSGFormObject connFObj = (OracleVSGFormObject)selectCmdFObj["Connection"];
                    if (connFObj != null)
                    {
                        allComponents.Add(connFObj.Object);
                    }
                }

                OracleVSGFormObject insertCmdFObj = (OracleVSGFormObject)odaFObj["InsertCommand"];
                if (insertCmdFObj != null)
                {
                    allComponents.Add(insertCmdFObj.Object);
                }

                OracleVSGFormObject updateCmdFObj = (OracleVSGFormObject)odaFObj["UpdateCommand"];
                if (updateCmdFObj != null)
                {
                    allComponents.Add(updateCmdFObj.Object);
                }

                OracleVSGFormObject deleteCmdFObj = (OracleVSGFormObject)odaFObj["DeleteCommand"];
                if (deleteCmdFObj != null)
                {
                    allComponents.Add(deleteCmdFObj.Object);
                }

                return (IComponent[])allComponents.ToArray(typeof(IComponent));
            }
            catch (Exception exception)
            {
                // Any failure is logged and reported as an empty array, as the contract above
                // requires.
                OracleSVCDbg.Assert(false, "Unexpected exception.");
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.DoDragDrop", "Exception when processing drag and drop of schema objects to designer", 0, exception);

                return new IComponent[0];
            }
        }

        /// <summary>
        /// Builds an unopened provider connection from an explorer connection's user id, TNS alias
        /// and DBA role. The password goes in only with AlwaysSavePassword or a Yes answer to the
        /// prompt. On failure it returns false with one error added. With ShowErrors, the first
        /// entry of errors is shown in a message box.
        /// </summary>
        private static bool CreateOracleConnection(out DbConnection meltalinConn, OracleUILConn conn, int flags, ArrayList errors, ArrayList warnings)
        {
            OracleVSGPkg vsgPkg = OracleUILGlobal.VSGPkg;
            meltalinConn = null;
            bool success = false;
            try
            {
                // Example: user id u and alias db give USER ID=u;DATA SOURCE=db;. The SysDBA role
                // appends DBA PRIVILEGE=SYSDBA; and SysOPER appends its own privilege, while other
                // roles add nothing.
                string connString = String.Format("USER ID={0};DATA SOURCE={1};", conn.UserId, conn.TnsAlias);
                switch (conn.Role)
                {
                    case DBAPrivilegeType.SysDBA:
                        connString += "DBA PRIVILEGE=SYSDBA;";
                        break;
                    case DBAPrivilegeType.SysOPER:
                        connString += "DBA PRIVILEGE=SYSOPER;";
                        break;
                }

                // AlwaysSavePassword skips the question. Otherwise the prompt runs only when
                // PromptToSavePassword is set, and its default button is No. With neither flag,
                // the password is left out.
                bool savePassword = (flags & CommitFlags_AlwaysSavePassword) != 0;
                if (!savePassword && (flags & CommitFlags_PromptToSavePassword) != 0)
                {
                    OracleVSGMsgBoxBtn btn = vsgPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.CaptionOracleDataAdapterWizard),
                        OracleSVCRes.GetString(OracleRESStr.MsgSavePasswordInGeneratedCode),
                        0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon);
                    savePassword = (btn == OracleVSGMsgBoxBtn.Yes);
                }

                if (savePassword)
                {
                    string password = String.Empty;
                    // The explorer connection is opened to obtain its password. If that fails, the
                    // failure is logged and the string is built without a password rather than
                    // failing the whole call.
                    try
                    {
                        conn.Open();
                        password = conn.Password;
                        connString += String.Format("PASSWORD={0};PERSIST SECURITY INFO=true;", password);
                    }
                    catch (Exception exception)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleConnection", "Exception when generating connection string for Oracle Data Access Connection object in designer. Do not save password in connection string", 0, exception);
                    }
                }

                // The explorer connection's provider creates the object. success is set right
                // after, so the finally disposes nothing on the normal path.
                meltalinConn = conn.OmoConn.DbProvider.CreateDbProviderConnection(connString);
                success = true;
                return true;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.Assert(false, "Unexpected exception.");
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleConnection", "Exception when creating Oracle Data Access connection object in designer. Unexpected Error", 0, exception);
                errors.Add(new OracleUILDataAdapterWizardError(-1, 0, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError)));
                return false;
            }
            finally
            {
                if (success == false && meltalinConn != null)
                {
                    meltalinConn.Dispose();
                    meltalinConn = null;
                }

                // Only the first error is displayed. With ShowErrors set, callers such as
                // DoDragDrop and CreateOracleDataAdapter rely on this box instead of showing their
                // own.
                if ((flags & CommitFlags_ShowErrors) != 0 && errors.Count > 0)
                {
                    vsgPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        ((OracleUILDataAdapterWizardError)errors[0]).ErrorText,
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
        }

        /// <summary>
        /// Builds the empty DataSet schema, registers three designer verbs and the Initialized
        /// handler, and creates the view. No rows are added here; ClearDataSet adds them later.
        /// </summary>
        internal OracleUILDataAdapterWizard(OracleVSGDataAdapterWizardImpl vsgWiz)
        {
            VSGDataAdapterWizard = vsgWiz;

            OracleUILGlobal.CreateOE();

            DataSet = new DataSet();
            DataSet.CaseSensitive = true;

            DataTable dtConn = DataSet.Tables.Add("Connection");
            dtConn.Columns.Add("Id", typeof(String));

            DataTable dtCmd = DataSet.Tables.Add("Commands");
            // Column defaults give a fresh command row Id -1, type None, empty text, BindByName
            // false and empty error text. ClearDataSet relies on these defaults and overwrites
            // only Id.
            dtCmd.Columns.Add("Id", typeof(Int32)).DefaultValue = -1;
            dtCmd.Columns.Add("Type", typeof(Int32)).DefaultValue = OracleUILDataAdapterWizard.CmdTypeNone;
            dtCmd.Columns.Add("Text", typeof(String)).DefaultValue = String.Empty;
            dtCmd.Columns.Add("BindByName", typeof(bool)).DefaultValue = false;
            dtCmd.Columns.Add("SpErrorText", typeof(String)).DefaultValue = String.Empty;

            // The provider creates the Parameters table. CreateOracleDataAdapter later reads Name,
            // Size, Direction, Precision, Scale, SourceColumn, SourceVersion, UseDbType, DbType,
            // OracleDbType and Order from its rows. RemoveParameters filters it on CmdId.
            vsgWiz.DBProvider.CreateDbProviderParametersDataTable(DataSet);

            // -1 marks each type hint as unset.
            m_hintSelCmdType = -1;
            m_hintInsCmdType = -1;
            m_hintUpdCmdType = -1;
            m_hintDelCmdType = -1;
            // True outside a Run call, matching the value Run's finally restores.
            m_runPopulateDataSet = true;

            // create the "Configure Data Adapter" verb and add it to the designer
            OracleVSGDataAdapterWizardCommand configDaVerb = new OracleVSGDataAdapterWizardCommand(OracleSVCRes.GetString(OracleRESStr.CaptionConfigureDataAdapter));
            // Each verb's Executed event goes to a handler that catches and logs its own
            // exceptions, so a failing verb does not throw into the designer.
            configDaVerb.Executed += new EventHandler(OnCommandConfigureDataAdapter);
            VSGDataAdapterWizard.AddCommand(configDaVerb);

            OracleVSGDataAdapterWizardCommand previewResultsVerb = new OracleVSGDataAdapterWizardCommand(OracleSVCRes.GetString(OracleRESStr.CaptionPreviewResults));
            previewResultsVerb.Executed += new EventHandler(OnCommandPreviewResults);
            VSGDataAdapterWizard.AddCommand(previewResultsVerb);

            OracleVSGDataAdapterWizardCommand generateDatasetVerb = new OracleVSGDataAdapterWizardCommand(OracleSVCRes.GetString(OracleRESStr.CaptionGenerateDataSet));
            generateDatasetVerb.Executed += new EventHandler(OnCommandGenerateDataSet);
            VSGDataAdapterWizard.AddCommand(generateDatasetVerb);

            // New components trigger a wizard run from OnInitialized.
            VSGDataAdapterWizard.Initialized += new EventHandler(OnInitialized);

            m_uiv = new OracleUIVDataAdapterWizard(this);
            UIVDialog = m_uiv;
        }

        /// <summary>
        /// Runs the wizard once when the designer adapter component is new. For a drag-and-drop
        /// creation it seeds the DataSet directly from the dropped object and runs quietly without
        /// repopulating, so PostRun commits the seeded values. Otherwise it runs the dialog
        /// normally and lets PreRun populate the DataSet.
        /// </summary>
        private void OnInitialized(object sender, EventArgs e)
        {
            if (VSGDataAdapterWizard.IsNewCom)
            {
                bool isDragDrop = (g_dragDropObj != null);

                bool quiet = isDragDrop;

                if (isDragDrop)
                {
                    ClearDataSet();

                    DataRow drConn = GetDrConn();
                    drConn["Id"] = g_dragDropObj.ConnId;

                    // The explorer connection is opened here. CreateOracleDataAdapter later
                    // borrows it through MeltalinConn for auto-generation and parameter
                    // derivation.
                    OracleUILConn conn = GetConn();
                    conn.Open();

                    DataRow drSelCmd = GetDrCmd(CmdIdSelect);
                    drSelCmd["Type"] = g_dragDropObj.SelectCmdType;
                    drSelCmd["Text"] = g_dragDropObj.SelectText;

                    DataRow drInsCmd = GetDrCmd(CmdIdInsert);
                    DataRow drUpdCmd = GetDrCmd(CmdIdUpdate);
                    DataRow drDelCmd = GetDrCmd(CmdIdDelete);

                    // A SQL select gets Auto insert, update and delete so the command builder can
                    // derive them. Any other select type leaves all three as None.
                    if (g_dragDropObj.SelectCmdType == CmdTypeSql)
                    {
                        drInsCmd["Type"] = CmdTypeAuto;
                        drUpdCmd["Type"] = CmdTypeAuto;
                        drDelCmd["Type"] = CmdTypeAuto;
                    }
                    else
                    {
                        drInsCmd["Type"] = CmdTypeNone;
                        drUpdCmd["Type"] = CmdTypeNone;
                        drDelCmd["Type"] = CmdTypeNone;
                    }
                }

                // quiet equals isDragDrop and populateDataSet is its negation, so a drag-and-drop
                // run keeps the rows set above instead of reading them from the designer.
                this.Run(quiet, isDragDrop == false, null);
            }
        }

        internal bool HasIudDefaults
        {
            get { return m_hasIudDefaults; }
        }

        /// <summary>
        /// Looks up the explorer connection whose id sits in the single Connection row. The id is
        /// empty when PreRun found no connections, and the lookup result is returned as is.
        /// </summary>
        internal OracleUILConn GetConn()
        {
            DataRow drConn = GetDrConn();
            return OracleUILGlobal.UILOE.GetConnWithId((String) drConn["Id"]);
        }

        /// <summary>
        /// Precondition: ClearDataSet has added the row. Before that, Rows[0] throws.
        /// </summary>
        internal DataRow GetDrConn()
        {
            return DataSet.Tables["Connection"].Rows[0];
        }

        /// <summary>
        /// Looks up by position, so it relies on ClearDataSet adding the rows in CmdId order. cmdId
        /// must be 0 to 3.
        /// </summary>
        internal DataRow GetDrCmd(int cmdId)
        {
            return DataSet.Tables["Commands"].Rows[cmdId];
        }

        /// <summary>
        /// Resets a command after its type changes. Text-based types (SQL, PL/SQL, stored
        /// procedure) get empty text, while None and Auto keep their text. The command's parameter
        /// rows are removed in every case.
        /// </summary>
        internal void SetCommandTypeDefaults(int cmdId)
        {
            DataRow drCmd = GetDrCmd(cmdId);
            int cmdType = (int) drCmd["Type"];

            switch (cmdType)
            {
                case CmdTypeSql:
                case CmdTypePlSql:
                case CmdTypeSp:
                    drCmd["Text"] = String.Empty;
                    break;
            }
            RemoveParameters(cmdId);
        }

        /// <summary>
        /// Tries to resolve command text as a stored procedure, function or package method on the
        /// current connection, returning its metadata object or null. Null covers text that is not
        /// a method name, such as free-form SQL, a name with a database link, or a name with no
        /// match. Exceptions also give null, after logging.
        /// </summary>
        internal OmoObject ParseTextIntoMethod(string text)
        {
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                OracleUILConn conn = GetConn();
                string defaultSchemaName = conn.DefaultSchemaName;
                OracleUILConnCtx connCtx = new OracleUILConnCtx(conn);

                string parsedQualifierName1, parsedQualifierName2, parsedUnqualifiedName, parsedDblink;
                OracleUIVHelper.ParseIdentifier(text, out parsedQualifierName1, out parsedQualifierName2, out parsedUnqualifiedName, out parsedDblink);

                if (parsedDblink != null)
                {
                    return null;
                }

                // quotes are already stripped off from above
                string ownerSchemaName, packageName, methodName;
                // Three parts are read as schema.package.method.
                if (parsedQualifierName1 != null && parsedQualifierName2 != null && parsedUnqualifiedName != null)
                {
                    ownerSchemaName = parsedQualifierName1;
                    packageName = parsedQualifierName2;
                    methodName = parsedUnqualifiedName;
                }
                else if (parsedQualifierName1 == null && parsedUnqualifiedName == null)
                {
                    ownerSchemaName = defaultSchemaName;
                    packageName = null;
                    methodName = parsedQualifierName2;
                }
                else
                {
                    // Two parts are ambiguous and are settled against the list of user names. For
                    // A.B with A in that list, "A"."B" is looked up among procedures and
                    // functions. Otherwise B is looked up inside package A of the default schema.
                    conn.OmoConn.Initialize();
                    ArrayList userNames = conn.OmoConn.GetUserNames(false);
                    if (userNames.IndexOf(parsedQualifierName1) >= 0)
                    {
                        ownerSchemaName = parsedQualifierName1;
                        packageName = null;
                        methodName = parsedQualifierName2;
                    }
                    else
                    {
                        ownerSchemaName = defaultSchemaName;
                        packageName = parsedQualifierName1;
                        methodName = parsedQualifierName2;
                    }
                }

                if (packageName == null)
                {
                    // Collection keys are quoted schema and object names. Procedures are tried
                    // before functions, so a procedure wins when both exist under the same name.
                    StoredProcedureCollection spCol = connCtx.GetStoredProcedures(false, false, false);
                    StoredProcedure sp = spCol[String.Format("\"{0}\".\"{1}\"", ownerSchemaName, methodName)];
                    if (sp != null)
                    {
                        return sp;
                    }

                    FunctionCollection funcCol = connCtx.GetFunctions(false, false, false);
                    Function func = funcCol[String.Format("\"{0}\".\"{1}\"", ownerSchemaName, methodName)];
                    return func;
                }
                else
                {
                    PackageCollection packageCol = connCtx.GetPackages(false, false, false);
                    Package package = packageCol[String.Format("\"{0}\".\"{1}\"", ownerSchemaName, packageName)];
                    if (package == null)
                    {
                        return null;
                    }

                    package.Initialize();
                    // The package's Methods collection is indexed by the quoted method name alone,
                    // without schema or package.
                    return package.Methods[String.Format("\"{0}\"", methodName)];
                }
            }
            catch (Exception exception)
            {
                // Return null to signify that we were unable to parse the string (ex.. free form sql statement is entered) without reporting some message to the user
                OracleSVCDbg.WriteLine("Expected exception.");
                OracleSVCDbg.WriteStackTrace();
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.ParseTextIntoMethod", string.Format("Exception when processing text {0} to a procedure/function/package method name", text), 0, exception);
                return null;
            }
            finally
            {
                // The wait cursor set at entry is restored on every path, including the null
                // returns and the exception path.
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Builds an adapter for just this command with DeriveParameters and AlwaysSavePassword.
        /// For a stored-procedure command, this refreshes its rows in the Parameters table. The
        /// adapter is needed only for that side effect and is disposed here. Returns false with
        /// errors filled on failure.
        /// </summary>
        internal bool DeriveParameters(int cmdId, ArrayList errors, ArrayList warnings)
        {
            DbDataAdapter meltalinDA = null;
            try
            {
                return CreateOracleDataAdapter(out meltalinDA, new int[] { cmdId }, CommitFlags_DeriveParameters | CommitFlags_AlwaysSavePassword, errors, warnings);
            }
            finally
            {
                if (meltalinDA != null)
                {
                    meltalinDA.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies a provider parameter collection into the Parameters table for cmdId. When method
        /// metadata is available and its parameters match the provider's by count and name in
        /// ordinal order, the sorted metadata list goes to the provider's row builder. Otherwise
        /// null is passed.
        /// </summary>
        private void ReadParameters(int cmdId, DbParameterCollection meltalinParams, OmoObject method)
        {
            ArrayList sortedParams = null;

            if (method != null)
            {
                Cursor oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // If metadata initialization fails, the method is dropped and rows are built
                    // from the provider parameters alone.
                    method.Initialize();
                }
                catch (Exception exception)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.ReadParameters", string.Format("Exception when initializing method {0}.{1}", method.OwnerSchemaName, method.Name), 0, exception);
                    method = null;
                }
                finally
                {
                    Cursor.Current = oldCursor;
                }
            }

            if (method != null)
            {
                ParameterCollection methodParams;

                if (method is PackageMethod)
                {
                    methodParams = ((PackageMethod)method).Parameters;
                }
                else
                {
                    methodParams = ((FunctionProcedureBase)method).Parameters;
                }

                sortedParams = new ArrayList(methodParams.Count);
                ArrayList sortedOrdinals = new ArrayList(methodParams.Count);

                // Insertion sort by Ordinal using BinarySearch: ordinals arriving as 2, 0, 1 give
                // [2], then [0, 2], then [0, 1, 2]. A duplicate ordinal is inserted at the found
                // index, in front of the equal entry, so the two lists stay aligned.
                foreach (Parameter methodParam in methodParams)
                {
                    int index = sortedOrdinals.BinarySearch(methodParam.Ordinal);
                    if (index < 0)
                    {
                        index = ~index;
                    }

                    sortedOrdinals.Insert(index, methodParam.Ordinal);
                    sortedParams.Insert(index, methodParam);
                }

                // Determine whether parameter collection of metadata (from Omo) matches that of the Provider,
                // comparing the parameter names in ordinal order.

                bool match = true;
                // Names are compared after upper-casing and trimming, so " p_id" and "P_ID" match.
                // A count mismatch or any differing name discards the metadata.
                match = match && meltalinParams.Count == sortedParams.Count;
                if (match)
                {
                    int index = 0;
                    foreach (DbParameter meltalinParam in meltalinParams)
                    {
                        Parameter param = (Parameter)sortedParams[index++];
                        if (param.Name.ToUpper().Trim() != meltalinParam.ParameterName.ToUpper().Trim())
                        {
                            match = false;
                            break;
                        }
                    }
                }

                if (!match)
                {
                    sortedParams = null;
                }
            }

            DbProvider dbProvider = null;
            // The provider helper is chosen from the namespace of the parameter collection's type,
            // so parameters from either provider are handled.
            if (meltalinParams.GetType().Namespace.StartsWith("Oracle.DataAccess.Client"))
            {
                dbProvider = DbProvider.OracleDataAccessDbProvider;
            }
            else
            {
                dbProvider = DbProvider.OracleManagedDataAccessDbProvider;
            }

            DataTable dtParameters = DataSet.Tables["Parameters"];
            // nParameter is passed by reference so the provider can number rows across the whole
            // loop.
            int nParameter = 0;
            foreach (DbParameter meltalinParam in meltalinParams)
            {
                dbProvider.AddNewRowToDbProviderParametersDataTable(
                    meltalinParam, dtParameters, cmdId, sortedParams, ref nParameter);
            }
        }

        /// <summary>
        /// Deletes this command's parameter rows. Select returns a separate array, so removing rows
        /// while iterating it does not disturb the loop. CurrentRows skips rows already deleted.
        /// </summary>
        private void RemoveParameters(int cmdId)
        {
            DataTable dtParameters = DataSet.Tables["Parameters"];
            string filter = String.Format("CmdId = {0}", cmdId);
            foreach (DataRow drParameter in dtParameters.Select(filter, null, DataViewRowState.CurrentRows))
            {
                dtParameters.Rows.Remove(drParameter);
            }
        }

        /////////////////////////
        //  DESIGNER INTERACTION
        /////////////////////////

        private void OnCommandConfigureDataAdapter(object sender, EventArgs args)
        {
            // Runs the full dialog, repopulated from the designer. Exceptions are logged instead
            // of reaching the designer verb.
            try
            {
                this.Run(false, true, null);
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.OnCommandConfigureDataAdapter", "Exception when trying to launch Oracle DataAdapter Wizard when user selects Confiure DataAdapter context menu", 0, exception);
            }
        }

        /// <summary>
        /// Sets the quiet and populate flags for one run of the base dialog, with or without an
        /// owner window. PreRun and PostRun read these flags. The finally restores the defaults
        /// (not quiet, populate) even if the run throws.
        /// </summary>
        internal void Run(bool quiet, bool populateDataSet, IWin32Window dialogParent)
        {
            m_runQuiet = quiet;
            m_runPopulateDataSet = populateDataSet;
            try
            {
                if (dialogParent == null)
                {
                    base.Run();
                }
                else
                {
                    base.Run(dialogParent);
                }
            }
            finally
            {
                m_runQuiet = false;
                m_runPopulateDataSet = true;
            }
        }

        /// <summary>
        /// Tells the dialog whether the current run is quiet; it is false outside Run.
        /// </summary>
        internal bool RunQuiet
        {
            get { return m_runQuiet; }
        }

        /// <summary>
        /// Clear removes rows but keeps the tables and columns built in the constructor. Afterwards
        /// the Connection table holds one row with an empty Id. The Commands table holds four rows
        /// whose position and Id both equal the CmdId constants, with all other columns at their
        /// defaults.
        /// </summary>
        private void ClearDataSet()
        {
            DataSet.Clear();

            // add the "Connection" table and the one DataRow into the DS to the UIV to edit.
            DataTable dtConn = DataSet.Tables["Connection"];
            DataRow drConn = dtConn.NewRow();
            drConn["Id"] = String.Empty;
            dtConn.Rows.Add(drConn);

            // add the "Commands" table and four Rows into the DS to the UIV to edit.
            DataTable dtCommands = DataSet.Tables["Commands"];

            DataRow drSelect = dtCommands.NewRow();
            // Id is set after Add. GetDrCmd uses the row's position, not its Id value, so the
            // order of these Add calls is what matters.
            dtCommands.Rows.Add(drSelect);
            drSelect["Id"] = CmdIdSelect;

            DataRow drInsert = dtCommands.NewRow();
            dtCommands.Rows.Add(drInsert);
            drInsert["Id"] = CmdIdInsert;

            DataRow drUpdate = dtCommands.NewRow();
            dtCommands.Rows.Add(drUpdate);
            drUpdate["Id"] = CmdIdUpdate;

            DataRow drDelete = dtCommands.NewRow();
            dtCommands.Rows.Add(drDelete);
            drDelete["Id"] = CmdIdDelete;
        }

        /// <summary>
        /// When populating, rebuilds the DataSet from the designer adapter. It picks a connection,
        /// reads the current commands through ReadDataAdapter, and sets each command row's type,
        /// text, binding and parameters. With populating off, the DataSet is left as the caller
        /// seeded it. The base PreRun runs in both cases.
        /// </summary>
        protected override void PreRun()
        {
            if (m_runPopulateDataSet)
            {
                ClearDataSet();

                DataRow drConn = GetDrConn();

                DataRow drSelectCmd = GetDrCmd(CmdIdSelect);
                DataRow drInsertCmd = GetDrCmd(CmdIdInsert);
                DataRow drUpdateCmd = GetDrCmd(CmdIdUpdate);
                DataRow drDeleteCmd = GetDrCmd(CmdIdDelete);

                ICollection uilconns = OracleUILGlobal.UILOE.UILConns;
                // Connection choice: the hinted id when it names an existing explorer connection,
                // else the first connection in the explorer's collection, else an empty id when
                // the explorer has none.
                if (uilconns.Count == 0)
                {
                    drConn["Id"] = String.Empty;
                }
                else
                {
                    OracleUILConn conn = null;
                    if (VSGDataAdapterWizard.HintConnId != null)
                    {
                        conn = OracleUILGlobal.UILOE.GetConnWithId(VSGDataAdapterWizard.HintConnId);
                    }

                    if (conn == null)
                    {
                        IEnumerator enumerator = uilconns.GetEnumerator();
                        enumerator.MoveNext();
                        conn = (OracleUILConn)enumerator.Current;
                    }

                    drConn["Id"] = conn.Id;
                }

                // ReadDataAdapter returns unopened provider objects mirroring the designer
                // components. Its commands feed PreRun_InitCmd below.
                DbDataAdapter meltalinDA = ReadDataAdapter();

                // No select command means a fresh adapter. Select becomes empty SQL, and the other
                // three become Auto with empty text.
                if (meltalinDA.SelectCommand == null)
                {
                    m_hasIudDefaults = false;

                    drSelectCmd["Type"] = CmdTypeSql;
                    SetCommandTypeDefaults(CmdIdSelect);

                    drInsertCmd["Type"] = CmdTypeAuto;
                    drInsertCmd["Text"] = String.Empty;

                    drUpdateCmd["Type"] = CmdTypeAuto;
                    drUpdateCmd["Text"] = String.Empty;

                    drDeleteCmd["Type"] = CmdTypeAuto;
                    drDeleteCmd["Text"] = String.Empty;
                }
                else
                {
                    m_hasIudDefaults = true;

                    // Each call classifies one command using the type hint from the designer
                    // wrapper, plus the keyword used to recognise SQL text.
                    PreRun_InitCmd(meltalinDA.SelectCommand, CmdIdSelect, VSGDataAdapterWizard.HintSelCmdType, "select");
                    PreRun_InitCmd(meltalinDA.InsertCommand, CmdIdInsert, VSGDataAdapterWizard.HintInsCmdType, "insert");
                    PreRun_InitCmd(meltalinDA.UpdateCommand, CmdIdUpdate, VSGDataAdapterWizard.HintUpdCmdType, "update");
                    PreRun_InitCmd(meltalinDA.DeleteCommand, CmdIdDelete, VSGDataAdapterWizard.HintDelCmdType, "delete");

                    int typeI = (int)drInsertCmd["Type"];
                    int typeU = (int)drUpdateCmd["Type"];
                    int typeD = (int)drDeleteCmd["Type"];

                    // Auto and None survive only when insert, update and delete all share one
                    // type. Example: Insert Auto with Update SQL and Delete SQL differ, so Insert
                    // becomes empty SQL and loses its parameter rows, while Update and Delete keep
                    // theirs.
                    if (typeI != typeU || typeU != typeD)
                    {
                        if (typeI == CmdTypeNone || typeI == CmdTypeAuto)
                        {
                            drInsertCmd["Type"] = CmdTypeSql;
                            drInsertCmd["Text"] = String.Empty;
                            RemoveParameters(CmdIdInsert);
                        }

                        if (typeU == CmdTypeNone || typeU == CmdTypeAuto)
                        {
                            drUpdateCmd["Type"] = CmdTypeSql;
                            drUpdateCmd["Text"] = String.Empty;
                            RemoveParameters(CmdIdUpdate);
                        }

                        if (typeD == CmdTypeNone || typeD == CmdTypeAuto)
                        {
                            drDeleteCmd["Type"] = CmdTypeSql;
                            drDeleteCmd["Text"] = String.Empty;
                            RemoveParameters(CmdIdDelete);
                        }
                    }
                }
            }
            // The base PreRun runs last, after the DataSet is ready.
            base.PreRun();
        }

        /// <summary>
        /// Classifies one command and writes its type, text and BindByName into the command row,
        /// reading its parameters into the Parameters table. A missing command becomes None with
        /// empty text and no parameters. Empty text becomes SQL. Otherwise a hint other than -1
        /// decides the type.
        /// </summary>
        private void PreRun_InitCmd(DbCommand cmd, int cmdId, int hintCmdType, string guessSqlCmdStart)
        {
            DataRow drCmd = GetDrCmd(cmdId);

            int cmdType = -1;
            string cmdText = null;
            bool bindByName = false;
            OmoObject method = null;
            if (cmd == null)
            {
                cmdText = String.Empty;
                cmdType = CmdTypeNone;
            }
            else
            {
                cmdText = cmd.CommandText;

                // determine the bindByName of the DbType depending on Namespace of DbCommand object
                DbProvider dbProvider = null;
                // BindByName is read through the helper for the provider whose namespace the
                // command's type belongs to.
                if (cmd.GetType().Namespace.StartsWith("Oracle.DataAccess.Client"))
                {
                    dbProvider = DbProvider.OracleDataAccessDbProvider;
                }
                else
                {
                    dbProvider = DbProvider.OracleManagedDataAccessDbProvider;
                }
                bindByName = dbProvider.GetDbProviderCommandBindByName(cmd);

                if (cmdText == null)
                {
                    cmdText = String.Empty;
                }

                if (cmdText == String.Empty)
                {
                    cmdType = CmdTypeSql;
                }
                else
                {
                    // With no hint, text that resolves to a procedure, function or package method
                    // yields metadata that ReadParameters uses to align names. Otherwise the text
                    // counts as SQL if, lower-cased and trimmed, it starts with the given keyword,
                    // for example "  UPDATE t SET x = 1" for the update command. Anything else,
                    // such as an anonymous block, counts as PL/SQL.
                    cmdType = hintCmdType;
                    if (cmdType == -1)
                    {
                        method = ParseTextIntoMethod(cmdText);
                        if (method == null)
                        {
                            if (cmdText.ToLower().Trim().StartsWith(guessSqlCmdStart))
                            {
                                cmdType = CmdTypeSql;
                            }
                            else
                            {
                                cmdType = CmdTypePlSql;
                            }
                        }
                    }
                }
            }

            if (cmd != null)
            {
                // Parameters are read before the row is updated; a null command adds none.
                ReadParameters(cmdId, cmd.Parameters, method);
            }

            drCmd["Type"] = cmdType;
            drCmd["Text"] = cmdText;
            drCmd["BindByName"] = bindByName;
        }

        /// <summary>
        /// In a quiet run, commits at once with flags that prompt about the password, show errors
        /// and warnings, derive stored-procedure parameters, and keep auto-generation failures as
        /// warnings. The commit's result is not checked before the base PostRun runs.
        /// </summary>
        protected override void PostRun(DialogResult result)
        {
            if (m_runQuiet)
            {
                Commit(
                    CommitFlags_PromptToSavePassword |
                    CommitFlags_ShowErrors |
                    CommitFlags_ShowWarnings |
                    CommitFlags_DeriveParameters |
                    CommitFlags_NoAutogenAsErrors,
                    new ArrayList(),
                    new ArrayList());
            }

            base.PostRun(result);
        }

        /// <summary>
        /// Builds a provider adapter from the DataSet. For each command row (all four, or only
        /// those in cmdIds), it creates a command from text, derives or copies its parameters, or
        /// auto-generates it from the select via a command builder, then sets the adapter property.
        /// On success the adapter owns a fresh connection and the commands. On failure everything
        /// created is disposed, meltalinDA is null, and false is returned with errors filled.
        /// </summary>
        private bool CreateOracleDataAdapter(out DbDataAdapter meltalinDA, int[] cmdIds, int flags, ArrayList errors, ArrayList warnings)
        {
            meltalinDA = null;
            DbConnection meltalinConn = null;
            DbCommandBuilder cmdBuilder = null;
            DbCommand[] meltalinCmds = new DbCommand[4] { null, null, null, null };

            // cmdId tracks the command being built so an unexpected exception can be tied to it.
            // It is -1 before the first row and after the loop.
            int cmdId = -1;
            // bCatch stays true only on the unexpected-exception path and the early
            // connection-lookup failure, and the finally shows collected errors only then. Every
            // other failure return clears it first, leaving the errors to the caller.
            bool bCatch = true;
            // bDispose becomes true just before the successful return, so the finally hands the
            // created objects to the caller instead of disposing them.
            bool bDispose = false;
            try
            {
                DataRow drConn;
                OracleUILConn conn;
                try
                {
                    drConn = GetDrConn();
                    conn = OracleProviderInterfaceUtilities.GetUILConnection((String)drConn["Id"]);
                }
                catch (Exception eFetError)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter", "Exception when trying to get connection object", 0, eFetError);
                    return false;
                }

                // CreateOracleConnection shows its own error when ShowErrors is set, so this path
                // clears bCatch to avoid a second box.
                if (CreateOracleConnection(out meltalinConn, conn, flags, errors, warnings) == false)
                {
                    bCatch = false;
                    return false;
                }

                meltalinDA = conn.OmoConn.DbProvider.CreateDbProviderDataAdapter();

                // Array positions must equal the CmdId constants (select 0, insert 1, update 2,
                // delete 3). meltalinCmds[CmdIdSelect] and meltalinCmds[nCmd] both rely on nCmd == cmdId.
                DataRow[] drCmds = new DataRow[4] { GetDrCmd(CmdIdSelect), GetDrCmd(CmdIdInsert), GetDrCmd(CmdIdUpdate), GetDrCmd(CmdIdDelete) };
                string[] propertyNames = new String[] { "SelectCommand", "InsertCommand", "UpdateCommand", "DeleteCommand" };

                ArrayList autoGenErrors = new ArrayList();
                int nGoodAutoGen = 0;
                // The loop runs in array order, so the select command at position 0 is built
                // before any Auto command needs it.
                for (int nCmd = 0, nCmds = drCmds.Length; nCmd < nCmds; nCmd++)
                {
                    DataRow drCmd = drCmds[nCmd];
                    string propertyName = propertyNames[nCmd];
                    if (drCmd == null)
                    {
                        OracleSVCDbg.Assert(false, "Command row doesn't exist!");
                        continue;
                    }

                    cmdId = (int)drCmd["Id"];
                    // A null cmdIds means every command. Otherwise unlisted rows are skipped and
                    // their adapter property is left unset.
                    if (cmdIds != null && Array.IndexOf(cmdIds, cmdId) < 0)
                    {
                        continue;
                    }

                    int type = (int)drCmd["Type"];
                    // None skips both building and the property assignment at the end of the loop.
                    if (type == CmdTypeNone)
                    {
                        continue;
                    }

                    if (type == CmdTypeSql || type == CmdTypePlSql || type == CmdTypeSp)
                    {
                        DbCommand meltalinCmd = conn.OmoConn.DbProvider.CreateDbProviderCommand();
                        // The command goes into the array before its properties are set, so the
                        // finally disposes it if a later step fails.
                        meltalinCmds[nCmd] = meltalinCmd;

                        // set initial long fetch size
                        conn.OmoConn.DbProvider.SetDbProviderCommandInitialLongFetchSize(meltalinCmd, MaxFetchSize);

                        // options
                        string cmdText = (string)drCmd["Text"];
                        bool bindByName = (bool)drCmd["BindByName"];
                        // Only the stored-procedure type maps to CommandType.StoredProcedure. SQL
                        // and PL/SQL text both run as CommandType.Text.
                        CommandType cmdType = type == CmdTypeSp ? CommandType.StoredProcedure : CommandType.Text;

                        cmdText = OracleUILHelper.StripCR(cmdText);

                        // Properties are set through CreateOracleDataAdapter_SetProp. On failure
                        // it records an error naming the property path, such as
                        // OracleDataAdapter.SelectCommand.CommandText, and returns false.
                        if (CreateOracleDataAdapter_SetProp(meltalinCmd, "CommandType", cmdType, errors, 1, cmdId, String.Format("OracleDataAdapter.{0}.CommandType", propertyName)) == false)
                        {
                            bCatch = false;
                            return false;
                        }

                        if (CreateOracleDataAdapter_SetProp(meltalinCmd, "CommandText", cmdText, errors, 1, cmdId, String.Format("OracleDataAdapter.{0}.CommandText", propertyName)) == false)
                        {
                            bCatch = false;
                            return false;
                        }

                        if (CreateOracleDataAdapter_SetProp(meltalinCmd, "Connection", meltalinConn, errors, 1, cmdId, String.Format("OracleDataAdapter.{0}.Connection", propertyName)) == false)
                        {
                            bCatch = false;
                            return false;
                        }

                        if (CreateOracleDataAdapter_SetProp(meltalinCmd, "BindByName", bindByName, errors, 1, cmdId, String.Format("OracleDataAdapter.{0}.BindByName", propertyName)) == false)
                        {
                            bCatch = false;
                            return false;
                        }

                        // Parameter derivation applies only to stored procedures and only with
                        // DeriveParameters. The old rows are removed first, so a failed derivation
                        // leaves the command with no parameter rows.
                        if ((flags & OracleUILDataAdapterWizard.CommitFlags_DeriveParameters) != 0 && type == CmdTypeSp)
                        {
                            RemoveParameters(cmdId);

                            if (cmdText == String.Empty)
                            {
                                errors.Add(new OracleUILDataAdapterWizardError(cmdId, 5, OracleSVCRes.GetString(OracleRESStr.MsgNoStoredProcedure)));
                                bCatch = false;
                                return false;
                            }

                            // DeriveParameters needs an open connection, so the command borrows
                            // the explorer's live connection. The finally at 1019 restores meltalinConn
                            // whether or not derivation throws.
                            meltalinCmd.Connection = conn.MeltalinConn;
                            try
                            {
                                conn.OmoConn.DbProvider.DeriveParameters(meltalinCmd);
                            }
                            catch (Exception exception)
                            {
                                OracleSVCDbg.WriteLine("Expected exception.");
                                OracleSVCDbg.WriteStackTrace();
                                OracleSVCDbg.WriteLine(exception);
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter", "Exception from OracleCommandBuilder.DeriveParameters method", 0, exception);
                                errors.Add(new OracleUILDataAdapterWizardError(cmdId, 4, exception.Message));
                                bCatch = false;
                                return false;
                            }
                            finally
                            {
                                meltalinCmd.Connection = meltalinConn;
                            }


                            // Each derived parameter's provider type is read and written back
                            // through the provider helper before the rows are built.
                            foreach (DbParameter meltalinParam in meltalinCmd.Parameters)
                            {
                                conn.OmoConn.DbProvider.SetParameterProviderDbType(meltalinParam, conn.OmoConn.DbProvider.GetParameterProviderDbType(meltalinParam));
                            }

                            // The text is parsed again so ReadParameters can align the derived
                            // parameters with metadata names when both agree.
                            OmoObject spObj = ParseTextIntoMethod(cmdText);
                            ReadParameters(cmdId, meltalinCmd.Parameters, spObj);
                        }
                        else
                        {
                            // Otherwise parameters come from this command's rows in the Parameters
                            // table, sorted by the Order column. nParam counts them for error
                            // paths such as OracleDataAdapter.InsertCommand.Parameters[2].Size.
                            DataTable dtParameters = DataSet.Tables["Parameters"];
                            string parametersFilter = String.Format("CmdId = {0}", cmdId);

                            int nParam = 0;
                            DataRow[] drParams = dtParameters.Select(parametersFilter, "Order", DataViewRowState.CurrentRows);
                            foreach (DataRow drParam in drParams)
                            {
                                DbParameter meltalinParam = conn.OmoConn.DbProvider.CreateDbProviderParameter();

                                string name = (string)drParam["Name"];
                                int size = (int)drParam["Size"];
                                ParameterDirection direction = (ParameterDirection)drParam["Direction"];
                                // Precision and Scale are stored as int, so each boxed value must
                                // be unboxed as int before narrowing to byte; unboxing straight to
                                // byte would throw.
                                byte precision = (byte)(int)drParam["Precision"];
                                byte scale = (byte)(int)drParam["Scale"];
                                string sourceColumn = (string)drParam["SourceColumn"];
                                DataRowVersion sourceVersion = (DataRowVersion)drParam["SourceVersion"];
                                bool useDbType = (bool)drParam["UseDbType"];
                                // DbType is stored as its int value and converted back into the
                                // enum.
                                DbType dbType = (DbType)Enum.ToObject(typeof(DbType), (int)drParam["DbType"]);
                                object oracleDbType = drParam["OracleDbType"];

                                if (CreateOracleDataAdapter_SetProp(meltalinParam, "ParameterName", name, errors, 2, cmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].ParameterName", propertyName, nParam)) == false)
                                {
                                    bCatch = false;
                                    return false;
                                }

                                if (CreateOracleDataAdapter_SetProp(meltalinParam, "Size", size, errors, 2, cmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].Size", propertyName, nParam)) == false)
                                {
                                    bCatch = false;
                                    return false;
                                }

                                if (CreateOracleDataAdapter_SetProp(meltalinParam, "Direction", direction, errors, 2, cmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].Direction", propertyName, nParam)) == false)
                                {
                                    bCatch = false;
                                    return false;
                                }

                                if (CreateOracleDataAdapter_SetProp(meltalinParam, "Precision", precision, errors, 2, cmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].Precision", propertyName, nParam)) == false)
                                {
                                    bCatch = false;
                                    return false;
                                }

                                if (CreateOracleDataAdapter_SetProp(meltalinParam, "Scale", scale, errors, 2, cmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].Scale", propertyName, nParam)) == false)
                                {
                                    bCatch = false;
                                    return false;
                                }

                                if (CreateOracleDataAdapter_SetProp(meltalinParam, "SourceColumn", sourceColumn, errors, 2, cmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].SourceColumn", propertyName, nParam)) == false)
                                {
                                    bCatch = false;
                                    return false;
                                }

                                if (CreateOracleDataAdapter_SetProp(meltalinParam, "SourceVersion", sourceVersion, errors, 2, cmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].SourceVersion", propertyName, nParam)) == false)
                                {
                                    bCatch = false;
                                    return false;
                                }

                                // UseDbType picks which type property is set; the other stays at
                                // the new parameter's default.
                                if (useDbType)
                                {
                                    if (CreateOracleDataAdapter_SetProp(meltalinParam, "DbType", dbType, errors, 2, cmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].DbType", propertyName, nParam)) == false)
                                    {
                                        bCatch = false;
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (CreateOracleDataAdapter_SetProp(meltalinParam, "OracleDbType", oracleDbType, errors, 2, cmdId, String.Format("OracleDataAdapter.{0}.Parameters[{1}].OracleDbType", propertyName, nParam)) == false)
                                    {
                                        bCatch = false;
                                        return false;
                                    }
                                }

                                try
                                {
                                    meltalinCmd.Parameters.Add(meltalinParam);
                                }
                                catch (Exception exception)
                                {
                                    OracleSVCDbg.Assert(false, "Unexpected exception.");
                                    OracleSVCDbg.WriteLine(exception);
                                    errors.Add(new OracleUILDataAdapterWizardError(cmdId, 2, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotAddParameter), propertyName, nParam, exception.Message)));
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter", String.Format("Exception when adding parameter {0} to MELTALIN.NET Command object", meltalinParam.ParameterName), 0, exception);
                                    bCatch = false;
                                    return false;
                                }

                                nParam++;
                            }
                        }
                    }
                    else if (type == CmdTypeAuto)
                    {
                        // can only determine auto generated by a SelectCommand being present
                        if (cmdId == CmdIdSelect)
                        {
                            // Select itself cannot be Auto, and an Auto command needs a select
                            // built earlier in this call. Either case records an error and still
                            // goes on to the property assignment below.
                            OracleSVCDbg.Assert(false);
                            errors.Add(new OracleUILDataAdapterWizardError(cmdId, 3, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotGenerate), propertyName, String.Empty)));
                        }
                        else if (meltalinCmds[CmdIdSelect] == null)
                        {
                            OracleSVCDbg.Assert(false);
                            errors.Add(new OracleUILDataAdapterWizardError(cmdId, 3, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotGenerate), propertyName, OracleSVCRes.GetString(OracleRESStr.MsgSelectCommandIsNull))));
                        }
                        else
                        {
                            // The command builder needs a live connection to read the select's
                            // schema, so the select temporarily runs on the explorer's open
                            // connection. The finally at 1226 always points it back at meltalinConn, so
                            // the adapter handed back never refers to the explorer's connection.
                            meltalinCmds[CmdIdSelect].Connection = conn.MeltalinConn;
                            try
                            {
                                meltalinDA.SelectCommand = meltalinCmds[CmdIdSelect];
                                // One builder serves every Auto command in this call and is
                                // disposed in the finally. Its schema is refreshed once, when it
                                // is created.
                                if (cmdBuilder == null)
                                {
                                    cmdBuilder = conn.OmoConn.DbProvider.CreateDbProviderCommandBuilder(meltalinDA);

                                    try
                                    {
                                        // The non-public ODTDesignMode property is set through
                                        // reflection only when the builder type has it. A failure
                                        // is logged and ignored.
                                        PropertyInfo prop = cmdBuilder.GetType().GetProperty("ODTDesignMode", BindingFlags.NonPublic | BindingFlags.Instance);
                                        if (prop != null)
                                        {
                                            prop.SetValue(cmdBuilder, true, BindingFlags.NonPublic | BindingFlags.Instance, null, null, null);
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        OracleSVCDbg.Assert(false);
                                        OracleSVCDbg.WriteLine(exception);
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter", "Exception when trying to generate insert/update/delete statements without indicator variables", 0, exception);

                                        // Do nothing, worst case we get the indicator variables and show them in the UI
                                    }

                                    try
                                    {
                                        // A RefreshSchema failure is only logged; the
                                        // Get...Command calls below then report their own
                                        // failures.
                                        cmdBuilder.RefreshSchema();
                                    }
                                    catch (Exception exception)
                                    {
                                        OracleSVCDbg.Assert(false, "Exception during RefreshSchema.");
                                        OracleSVCDbg.WriteLine(exception);
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter", "Exception when trying to RefreshSchema on MELTALIN.NET Command Builder", 0, exception);
                                    }
                                }


                                bool success = false;
                                string errText = String.Empty;
                                try
                                {
                                    // nCmd equals cmdId here, so the generated command lands in
                                    // its own slot. The select id matches no case, but it never
                                    // reaches this branch.
                                    switch (cmdId)
                                    {
                                        case CmdIdInsert:
                                            meltalinCmds[nCmd] = conn.OmoConn.DbProvider.GetDbProviderInsertCommand(cmdBuilder);
                                            break;

                                        case CmdIdUpdate:
                                            meltalinCmds[nCmd] = conn.OmoConn.DbProvider.GetDbProviderUpdateCommand(cmdBuilder);
                                            break;

                                        case CmdIdDelete:
                                            meltalinCmds[nCmd] = conn.OmoConn.DbProvider.GetDbProviderDeleteCommand(cmdBuilder);
                                            break;
                                    }
                                    success = (meltalinCmds[nCmd] != null);
                                }
                                catch (Exception exception)
                                {
                                    OracleSVCDbg.WriteLine("Expected exception.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(exception);
                                    errText = exception.Message;
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter", "Exception when trying to auto-generate insert/update/delete commands using MELTALIN.NET Command Builder", 0, exception);
                                }

                                // A failure goes to autoGenErrors rather than errors. continue
                                // skips the property assignment, leaving the adapter property
                                // null. Whether it becomes a warning or an error is decided after
                                // all commands are done.
                                if (success)
                                {
                                    nGoodAutoGen++;
                                }
                                else
                                {
                                    autoGenErrors.Add(new OracleUILDataAdapterWizardError(cmdId, 3, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotGenerate), propertyName, errText)));
                                    continue;
                                }

                                // The generated command gets the fresh connection so the returned
                                // adapter does not refer to the explorer's connection.
                                meltalinCmds[nCmd].Connection = meltalinConn;
                            }
                            finally
                            {
                                meltalinCmds[CmdIdSelect].Connection = meltalinConn;
                            }
                        }
                    }

                    // For the Auto error branches at 1136 and 1141, meltalinCmds[nCmd] is still null
                    // here, so the property is set to null.
                    if (CreateOracleDataAdapter_SetProp(meltalinDA, propertyName, meltalinCmds[nCmd], errors, 0, cmdId, "OracleDataAdapter." + propertyName) == false)
                    {
                        bCatch = false;
                        return false;
                    }
                }
                // -1 marks any later unexpected error as not tied to a command.
                cmdId = -1;

                // Auto-generation failures become errors only when none succeeded and
                // NoAutogenAsErrors is clear. Example: Insert succeeding while Update and Delete
                // fail gives nGoodAutoGen 1, so both failures become warnings. All three failing
                // gives 0, and the call fails. Quiet commits set NoAutogenAsErrors, so they never
                // fail this way.
                if ((flags & OracleUILDataAdapterWizard.CommitFlags_NoAutogenAsErrors) == 0)
                {
                    if (nGoodAutoGen == 0 && autoGenErrors.Count > 0)
                    {
                        // When no command could be auto-generated, the auto-generation errors are reported as errors rather than warnings
                        errors.AddRange(autoGenErrors);
                        bCatch = false;
                        return false;
                    }
                }

                // warnings may already hold entries from the caller. With ShowWarnings, all of
                // them are listed in one message box, each after a blank line.
                warnings.AddRange(autoGenErrors);
                if (warnings.Count > 0 && (flags & CommitFlags_ShowWarnings) != 0)
                {
                    string errText = OracleSVCRes.GetString(OracleRESStr.MsgWarningsWhileGenerating);
                    foreach (OracleUILDataAdapterWizardError err in warnings)
                    {
                        errText = errText + "\n\n" + err.ErrorText;
                    }
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        errText,
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }

                // Success path: the finally keeps the adapter, its commands and the connection for
                // the caller.
                bCatch = false;
                bDispose = true;
                return true;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.Assert(false, "Unexpected exception.");
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter", "Exception when trying to create Oracle DataAdapter component in designer. Unexpected exception.", 0, exception);
                // The error carries the id of the command being built when the exception hit, or
                // -1 outside the loop.
                errors.Add(new OracleUILDataAdapterWizardError(cmdId, 0, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError)));
                return false;
            }
            finally
            {
                if (cmdBuilder != null)
                {
                    // Clearing DataAdapter detaches the builder before disposal, so a returned
                    // adapter no longer carries the builder's row-updating handler.
                    cmdBuilder.DataAdapter = null;
                    cmdBuilder.Dispose();
                }

                if (bDispose == false)
                {
                    // On failure, commands built or generated here are disposed in array order,
                    // then the connection, then the adapter. meltalinDA is set to null so the
                    // caller sees no adapter.
                    foreach (DbCommand cmd in meltalinCmds)
                    {
                        if (cmd != null)
                        {
                            cmd.Dispose();
                        }
                    }

                    if (meltalinConn != null)
                    {
                        meltalinConn.Dispose();
                    }

                    if (meltalinDA != null)
                    {
                        meltalinDA.Dispose();
                        meltalinDA = null;
                    }
                }

                if (bCatch && (flags & CommitFlags_ShowErrors) != 0 && errors.Count > 0)
                {
                    // Errors are joined with the first preceded by one newline and each later one
                    // by two. For errors A and B, the text placed into the formatted message is a
                    // newline, A, two newlines, then B.
                    StringBuilder sb = new StringBuilder();
                    foreach (OracleUILDataAdapterWizardError err in errors)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append("\n\n");
                        }
                        else
                        {
                            sb.Append("\n");
                        }

                        sb.Append(err.ErrorText.Trim());
                    }

                    string errorText = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCodeGen), sb.ToString());

                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        errorText,
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
        }

        /// <summary>
        /// Sets a named property through TypeDescriptor. On failure it adds an error carrying cmdId
        /// and the display path errPropertyName, then returns false. A name with no matching
        /// descriptor also fails this way, since the chosen descriptor stays null.
        /// </summary>
        private bool CreateOracleDataAdapter_SetProp(object o, string propertyName, object value, ArrayList errors, int errorId, int cmdId, string errPropertyName)
        {
            try
            {
                // note that we cannot just use o.GetType().GetProperty(propertyName).SetValue(o, value, null).
                // there can actually be many properties with the same name, each from their own class, ex.. DbCommand.BindByName, OracleCommand.BindByName.
                PropertyDescriptor propDescriptor = null;
                // When several descriptors share the name, a later one replaces the current choice
                // if its declaring type derives from the current one's, or if its component type
                // is not an instance type of o. Otherwise the first one found is kept.
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(o))
                {
                    if (pd.Name != propertyName)
                    {
                        continue;
                    }

                    if (propDescriptor == null)
                    {
                        propDescriptor = pd;
                        continue;
                    }

                    System.Type type = pd.ComponentType;
                    if (type.IsSubclassOf(propDescriptor.ComponentType))
                    {
                        propDescriptor = pd;
                    }
                    else if (!type.IsInstanceOfType(o))
                    {
                        propDescriptor = pd;
                    }
                }

                propDescriptor.SetValue(o, value);

                return true;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.Assert(false, "Unexpected exception.");
                OracleSVCDbg.WriteLine(exception);
                errors.Add(new OracleUILDataAdapterWizardError(cmdId, 1, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotSet), errPropertyName, exception.Message)));
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.CreateOracleDataAdapter_SetProp", string.Format("Exception when trying to set property {0}. Unexpected exception.", errPropertyName), 0, exception);
                return false;
            }
        }

        /// <summary>
        /// Builds all commands with the caller's flags only to check that this succeeds. The
        /// adapter is always disposed; only the success flag and the error and warning lists come
        /// back.
        /// </summary>
        internal bool Test(int flags, ArrayList errors, ArrayList warnings)
        {
            DbDataAdapter meltalinDA = null;
            try
            {
                return CreateOracleDataAdapter(out meltalinDA, null, flags, errors, warnings);
            }
            finally
            {
                if (meltalinDA != null)
                {
                    meltalinDA.Dispose();
                }
            }
        }

        private void OnCommandPreviewResults(object sender, EventArgs args)
        {
            // Previews from the designer components rather than the dialog's DataSet; errors are
            // logged here.
            try
            {
                PreviewResults(false, null);
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.OnCommandPreviewResults", "Exception while processing Preview Results command", 0, exception);
            }
        }

        private void OnCommandGenerateDataSet(object sender, EventArgs args)
        {
            // Any exception from dataset generation that escapes is logged rather than thrown into
            // the designer.
            try
            {
                GenerateDataSet();
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.OnCommandGenerateDataSet", "Exception while processing Generate Dataset command.", 0, exception);
            }
        }

        /// <summary>
        /// Builds the adapter, writes it onto the designer components, then stores the connection
        /// id and the four command types as hints. Returns false with errors filled on failure.
        /// With ShowErrors the first error is shown, except when CreateOracleDataAdapter failed,
        /// since bCatch stays true then.
        /// </summary>
        internal bool Commit(int flags, ArrayList errors, ArrayList warnings)
        {
            DbDataAdapter meltalinDA = null;

            bool bCatch = false;
            try
            {
                // CreateOracleDataAdapter reports its own errors.
                bCatch = true;
                if (CreateOracleDataAdapter(out meltalinDA, null, flags, errors, warnings) == false)
                {
                    return false;
                }
                bCatch = false;


                try
                {
                    WriteDataAdapter(meltalinDA);
                }
                catch (Exception exception)
                {
                    OracleSVCDbg.Assert(false, "Unexpected exception.");
                    OracleSVCDbg.WriteLine(exception);
                    errors.Add(new OracleUILDataAdapterWizardError(-1, 0, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileGeneratingCode), exception.Message)));
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.Commit", "Exception while generating code", 0, exception);
                    return false;
                }

                // Remember the connection and the command types as hints for the next run.
                m_hintConnId = GetConn().Id;
                m_hintSelCmdType = (int)GetDrCmd(CmdIdSelect)["Type"];
                m_hintInsCmdType = (int)GetDrCmd(CmdIdInsert)["Type"];
                m_hintUpdCmdType = (int)GetDrCmd(CmdIdUpdate)["Type"];
                m_hintDelCmdType = (int)GetDrCmd(CmdIdDelete)["Type"];

                return true;
            }
            catch (Exception exception)
            {
                OracleSVCDbg.Assert(false, "Unexpected exception.");
                OracleSVCDbg.WriteLine(exception);
                errors.Add(new OracleUILDataAdapterWizardError(-1, 0, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError)));
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.Commit", "Exception while generating code", 0, exception);
                return false;
            }
            finally
            {
                // dispose meltalinDA first, before dispose of any connection
                if (meltalinDA != null)
                {
                    meltalinDA.Dispose();
                    meltalinDA = null;
                }

                if ((flags & CommitFlags_ShowErrors) != 0 && errors.Count > 0 && bCatch == false)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        ((OracleUILDataAdapterWizardError)errors[0]).ErrorText,
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
        }

        /// <summary>
        /// Creates provider objects mirroring the designer adapter's four command components and
        /// returns a new, unopened adapter. The map sends designer objects shared between commands
        /// to one provider object. Two commands on the same connection component therefore share
        /// one DbConnection, and a command component assigned to two properties becomes one
        /// DbCommand.
        /// </summary>
        private DbDataAdapter ReadDataAdapter()
        {
            DbProvider dbProvider = VSGDataAdapterWizard.DBProvider;

            DbDataAdapter meltalinDA = (DbDataAdapter)dbProvider.CreateDbProviderDataAdapter();

            OracleUILObjectMap map = new OracleUILObjectMap();

            for (int i = 0; i < 4; i++)
            {
                string propertyName;
                switch (i)
                {
                    case 0:
                        propertyName = "SelectCommand";
                        break;
                    case 1:
                        propertyName = "InsertCommand";
                        break;
                    case 2:
                        propertyName = "UpdateCommand";
                        break;
                    default:
                    case 3:
                        propertyName = "DeleteCommand";
                        break;
                }

                OracleVSGFormObject cmdFObj = (OracleVSGFormObject)VSGDataAdapterWizard.FormDataAdapter[propertyName];
                DbCommand meltalinCmd = null;
                if (cmdFObj == null)
                {
                    meltalinCmd = null;
                }
                else if (map[cmdFObj.Object] != null)
                {
                    meltalinCmd = (DbCommand)map[cmdFObj.Object];
                }
                else
                {
                    meltalinCmd = (DbCommand)dbProvider.CreateDbProviderCommand();
                    map[cmdFObj.Object] = meltalinCmd;

                    OracleVSGFormObject connFObj = (OracleVSGFormObject)cmdFObj["Connection"];

                    DbConnection meltalinConn = null;
                    if (connFObj == null)
                    {
                        meltalinConn = null;
                    }
                    else if (map[connFObj.Object] != null)
                    {
                        meltalinConn = (DbConnection)map[connFObj.Object];
                    }
                    else
                    {
                        meltalinConn = (DbConnection)dbProvider.CreateDbProviderConnection();
                        map[connFObj.Object] = meltalinConn;

                        // "METADATA POOLING = false" is appended after the stored connection
                        // string, with a ';' inserted first when the stored string does not end
                        // with one.
                        string storedConnString = (string)connFObj["ConnectionString"];
                        // Example: a stored USER ID=u;DATA SOURCE=d becomes USER ID=u;DATA
                        // SOURCE=d;METADATA POOLING = false. A string already ending in ';' gets
                        // no extra separator. An empty or null string yields just METADATA POOLING
                        // = false.
                        if (!String.IsNullOrEmpty(storedConnString) && !storedConnString.TrimEnd().EndsWith(";"))
                        {
                            storedConnString += ";";
                        }
                        meltalinConn.ConnectionString = storedConnString + "METADATA POOLING = false";
                    }

                    dbProvider.SetDbProviderCommandBindByName(meltalinCmd, (bool)cmdFObj["BindByName"]);
                    meltalinCmd.CommandText = (string)cmdFObj["CommandText"];
                    // CommandTimeout is copied along with text, type and binding. Connection may
                    // be null when the command component has none.
                    meltalinCmd.CommandTimeout = (int)cmdFObj["CommandTimeout"];
                    meltalinCmd.CommandType = (CommandType)cmdFObj["CommandType"];
                    meltalinCmd.Connection = meltalinConn;

                    OracleVSGFormObject parametersCollectionFObj = (OracleVSGFormObject)cmdFObj["Parameters"];
                    // Each designer parameter is wrapped for property access and rebuilt as a
                    // provider parameter in the same order.
                    foreach (Object param in (ICollection)parametersCollectionFObj.Object)
                    {
                        OracleVSGFormObject paramFObj = new OracleVSGFormObject(param, VSGDataAdapterWizard.DesignerHost);

                        DbParameter meltalinParam = dbProvider.CreateDbProviderParameter(
                            (string)paramFObj["ParameterName"],
                            (ParameterDirection)paramFObj["Direction"],
                            (bool)paramFObj["IsNullable"],
                            (int)paramFObj["Size"],
                            (byte)paramFObj["Precision"],
                            (byte)paramFObj["Scale"],
                            (string)paramFObj["SourceColumn"],
                            (DataRowVersion)paramFObj["SourceVersion"]);

                        // For DbParameter instances, the provider decides whether DbType or the
                        // provider-specific type is copied, and the parameter is recorded in the
                        // map. Other objects always copy the provider-specific type.
                        if (param is DbParameter)
                        {
                            if (dbProvider.GetUseDbType((DbParameter)param))
                            {
                                meltalinParam.DbType = (DbType)paramFObj["DbType"];
                            }
                            else
                            {
                                dbProvider.SetParameterProviderDbType(meltalinParam, paramFObj["OracleDbType"]);
                            }

                            map[paramFObj.Object] = meltalinParam;
                        }
                        else
                        {
                            dbProvider.SetParameterProviderDbType(meltalinParam, paramFObj["OracleDbType"]);
                        }

                        meltalinCmd.Parameters.Add(meltalinParam);
                    }
                }

                switch (i)
                {
                    case 0:
                        meltalinDA.SelectCommand = meltalinCmd;
                        break;
                    case 1:
                        meltalinDA.InsertCommand = meltalinCmd;
                        break;
                    case 2:
                        meltalinDA.UpdateCommand = meltalinCmd;
                        break;
                    case 3:
                        meltalinDA.DeleteCommand = meltalinCmd;
                        break;
                }
            }
            return meltalinDA;
        }

        /// <summary>
        /// Writes a provider adapter back onto the designer. For each of the four properties it
        /// reuses, creates or removes the command component, then its connection component, and
        /// copies command settings and parameters. Component names derive from the adapter's own
        /// name when it has the form base + OracleDataAdapter + digits.
        /// </summary>
        private void WriteDataAdapter(DbDataAdapter myDa)
        {
            string baseName = null;
            string dataAdapterName = VSGDataAdapterWizard.ComponentName;
            if (dataAdapterName != null)
            {
                // Example: ordersOracleDataAdapter12 loses its trailing digits to become
                // ordersOracleDataAdapter. That ends with the suffix, so baseName is orders and
                // new components get names like ordersSelectOracleCommand and
                // ordersOracleConnection. The default oracleDataAdapter1 becomes
                // oracleDataAdapter, which does not end with the capitalised suffix, so baseName
                // stays null and default names apply.
                int nLength = dataAdapterName.Length;
                while (nLength > 0 && Char.IsDigit(dataAdapterName[nLength - 1]))
                {
                    nLength--;
                }

                string baseName2 = dataAdapterName.Substring(0, nLength);
                if (baseName2.EndsWith(DataAdapterSuffix))
                {
                    baseName = baseName2.Substring(0, nLength - DataAdapterSuffix.Length);
                    if (baseName == String.Empty)
                    {
                        baseName = null;
                    }
                }
            }

            DbProvider dbProvider = VSGDataAdapterWizard.DBProvider;

            // The map keys provider objects to designer objects within this call. A provider
            // command or connection used by several adapter properties therefore maps to one
            // component.
            OracleUILObjectMap map = new OracleUILObjectMap();
            for (int i = 0; i < 4; i++)
            {
                string fAssocPropertyName;
                switch (i)
                {
                    case 0:
                        fAssocPropertyName = "SelectCommand";
                        break;
                    case 1:
                        fAssocPropertyName = "InsertCommand";
                        break;
                    case 2:
                        fAssocPropertyName = "UpdateCommand";
                        break;
                    case 3:
                        fAssocPropertyName = "DeleteCommand";
                        break;
                    default:
                        OracleSVCDbg.Assert(false);
                        continue;
                }

                OracleVSGFormObject cmdFObj = (OracleVSGFormObject)VSGDataAdapterWizard.FormDataAdapter[fAssocPropertyName];

                DbCommand meltalinCmd;
                switch (i)
                {
                    case 0:
                        meltalinCmd = myDa.SelectCommand;
                        break;
                    case 1:
                        meltalinCmd = myDa.InsertCommand;
                        break;
                    case 2:
                        meltalinCmd = myDa.UpdateCommand;
                        break;
                    case 3:
                    default:
                        meltalinCmd = myDa.DeleteCommand;
                        break;
                }

                // A null provider command removes the existing command component through
                // RemAssocCom and leaves the property null.
                if (meltalinCmd == null)
                {
                    if (cmdFObj != null)
                    {
                        VSGDataAdapterWizard.RemAssocCom((Component)cmdFObj.Object, true);
                        cmdFObj = null;
                    }
                }
                else if (map[meltalinCmd] != null)
                {
                    cmdFObj = (OracleVSGFormObject)map[meltalinCmd];
                }
                else
                {
                    if (cmdFObj != null)
                    {
                        // An existing component is reused only while it is still sited in the
                        // designer; otherwise a new one is created.
                        if (cmdFObj.Object == null || ((IComponent)cmdFObj.Object).Site == null)
                        {
                            cmdFObj = null;
                        }
                    }

                    if (cmdFObj == null && meltalinCmd != null)
                    {
                        // keep design-time component names as stable as possible.
                        string cmdComponentNameBase;
                        if (baseName == null)
                        {
                            switch (i)
                            {
                                case 0:
                                    cmdComponentNameBase = SelectCommandDefaultBaseName;
                                    break;
                                case 1:
                                    cmdComponentNameBase = InsertCommandDefaultBaseName;
                                    break;
                                case 2:
                                    cmdComponentNameBase = UpdateCommandDefaultBaseName;
                                    break;
                                case 3:
                                    cmdComponentNameBase = DeleteCommandDefaultBaseName;
                                    break;
                                default:
                                    OracleSVCDbg.Assert(false);
                                    continue;
                            }
                        }
                        else
                        {
                            string suffix;
                            switch (i)
                            {
                                case 0:
                                    suffix = SelectCommandSuffix;
                                    break;
                                case 1:
                                    suffix = InsertCommandSuffix;
                                    break;
                                case 2:
                                    suffix = UpdateCommandSuffix;
                                    break;
                                case 3:
                                    suffix = DeleteCommandSuffix;
                                    break;
                                default:
                                    OracleSVCDbg.Assert(false);
                                    continue;
                            }
                            cmdComponentNameBase = baseName + suffix;
                        }

                        // The command designer type is found by reflection among the loaded
                        // assemblies. Its CreateAsVisible property is turned off while the
                        // component is created and restored afterwards in the finally. Any
                        // exception in this block is ignored.
                        try
                        {
                            System.Reflection.Assembly uiAssembly = null;

                            AppDomain currentDomain = AppDomain.CurrentDomain;
                            System.Reflection.Assembly[] ass = currentDomain.GetAssemblies();
                            AssemblyName aName;
                            foreach (System.Reflection.Assembly current in ass)
                            {
                                aName = current.GetName();
                                if (String.Equals(aName.Name, "Oracle.VsDevTools"))
                                {
                                    uiAssembly = current;
                                    break;
                                }
                            }

                            if (uiAssembly != null)
                            {
                                object cmdDesigner = uiAssembly.CreateInstance(
                                    "Oracle.VsDevTools.OracleVSGCommandDesigner",
                                    false,
                                    BindingFlags.CreateInstance,
                                    null, null, null, new Object[] { });
                                PropertyInfo pi = null;
                                bool createAsVisible = false;
                                if (cmdDesigner != null)
                                {
                                    pi = cmdDesigner.GetType().GetProperty("CreateAsVisible");
                                    createAsVisible =
                                        (bool)pi.GetValue(cmdDesigner, (object[])null);
                                    pi.SetValue(cmdDesigner, false, (object[])null);
                                }

                                try
                                {
                                    cmdFObj =
                                        OracleVSGFormObject.CreateComponent(VSGDataAdapterWizard.DesignerHost,
                                        dbProvider.GetDbProviderCommandFullName(), cmdComponentNameBase);
                                }
                                finally
                                {
                                    if (cmdDesigner != null)
                                    {
                                        pi.SetValue(cmdDesigner, createAsVisible, (object[])null);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // ignore
                        }


                        VSGDataAdapterWizard.AddAssocCom((Component)cmdFObj.Object);
                    }

                    map[meltalinCmd] = cmdFObj;

                    DbConnection meltalinConn = meltalinCmd.Connection;
                    OracleVSGFormObject connFObj = (OracleVSGFormObject)cmdFObj["Connection"];
                    // Connections mirror the command handling. A null connection destroys the
                    // existing connection component, and an already mapped connection reuses its
                    // component. Otherwise an existing sited component is reused or a new one
                    // created, and its ConnectionString is overwritten.
                    if (meltalinConn == null)
                    {
                        if (connFObj != null)
                        {
                            connFObj.DestroyComponent();
                            connFObj = null;
                        }
                    }
                    else if (map[meltalinConn] != null)
                    {
                        connFObj = (OracleVSGFormObject)map[meltalinConn];
                    }
                    else
                    {
                        if (connFObj != null)
                        {
                            if (connFObj.Object == null || ((IComponent)connFObj.Object).Site == null)
                            {
                                connFObj = null;
                            }
                        }

                        if (connFObj == null)
                        {
                            string connComponentNameBase;
                            if (baseName == null)
                            {
                                connComponentNameBase = ConnectionDefaultBaseName;
                            }
                            else
                            {
                                connComponentNameBase = baseName + ConnectionSuffix;
                            }

                            connFObj =
                                OracleVSGFormObject.CreateComponent(VSGDataAdapterWizard.DesignerHost,
                                dbProvider.GetDbProviderConnectionFullName(), connComponentNameBase);
                        }

                        map[meltalinConn] = connFObj;
                        // The provider connection string is copied as is. When it comes from
                        // CreateOracleDataAdapter, it holds the password only if saving was
                        // chosen.
                        connFObj["ConnectionString"] = meltalinConn.ConnectionString;
                    }

                    cmdFObj["BindByName"] = dbProvider.GetDbProviderCommandBindByName(meltalinCmd);
                    cmdFObj["CommandText"] = meltalinCmd.CommandText;
                    cmdFObj["CommandTimeout"] = meltalinCmd.CommandTimeout;
                    cmdFObj["CommandType"] = meltalinCmd.CommandType;
                    cmdFObj["Connection"] = connFObj;

                    OracleVSGFormObject parametersCollectionFObj = (OracleVSGFormObject)cmdFObj["Parameters"];
                    // The designer parameter collection is cleared and refilled in provider order.
                    // A provider parameter already seen in this call reuses its designer object;
                    // otherwise a new one is created and every property copied.
                    parametersCollectionFObj.Invoke("Clear");
                    foreach (DbParameter meltalinParam in meltalinCmd.Parameters)
                    {
                        OracleVSGFormObject paramFObj = (OracleVSGFormObject)map[meltalinParam];
                        if (paramFObj == null)
                        {
                            // Note that we rely on the object being created with default values for all properties
                            paramFObj = OracleVSGFormObject.Create(
                                VSGDataAdapterWizard.DesignerHost,
                                dbProvider.GetDbProviderParameterFullName());
                            map[meltalinParam] = paramFObj;

                            paramFObj["ParameterName"] = meltalinParam.ParameterName;
                            paramFObj["Direction"] = meltalinParam.Direction;
                            paramFObj["IsNullable"] = meltalinParam.IsNullable;
                            paramFObj["Size"] = meltalinParam.Size;
                            paramFObj["Precision"] = dbProvider.GetParameterPrecision(meltalinParam);
                            paramFObj["Scale"] = dbProvider.GetParameterScale(meltalinParam);
                            paramFObj["SourceColumn"] = meltalinParam.SourceColumn;
                            paramFObj["SourceVersion"] = meltalinParam.SourceVersion;
                            // The type property written follows the provider's UseDbType choice,
                            // matching how ReadDataAdapter reads it back.
                            if (dbProvider.GetUseDbType(meltalinParam))
                            {
                                paramFObj["DbType"] = meltalinParam.DbType;
                            }
                            else
                            {
                                paramFObj["OracleDbType"] = dbProvider.GetParameterProviderDbType(meltalinParam);
                            }
                        }

                        parametersCollectionFObj.Invoke("Add", new Object[] { paramFObj });
                    }
                }
                // Assigned on every pass, so a removed command leaves the property null.
                VSGDataAdapterWizard.FormDataAdapter[fAssocPropertyName] = cmdFObj;
            }
        }

        /// <summary>
        /// Hint accessors over the fields Commit fills; callers may also set them directly.
        /// </summary>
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

        /// <summary>
        /// Splits a connection string into a sorted list of names and values. Names are lower-cased
        /// with all whitespace removed. Quoted values are kept verbatim, while unquoted values are
        /// lower-cased and trimmed. Example: USER ID=Ab; PASSWORD='Xy' gives userid ab and password
        /// Xy. Entries without '=' are dropped.
        /// </summary>
        private SortedList ParseConnectionString(String connectionString)
        {
            // For parsing, a ';' must terminate the connection string
            connectionString = connectionString + ';';

            StringBuilder sb = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            int state = 0;
            char quote = (char)0;
            SortedList sl = new SortedList();
            for (int i = 0; i < connectionString.Length; i++)
            {
                char c = connectionString[i];

                // States:
                // 0 - whitespace: not processing anything
                // 1 - processing name
                // 2 - processing spaces before inital value (whitespace between '=' and '"' or first char)
                // 3 - processing value
                // 4 - value done, waiting for ';'

                if (state == 0)
                {
                    if (Char.IsWhiteSpace(c))
                    {
                        // no-op, stay in this state and process the next character.
                        continue;
                    }
                    else
                    {
                        // start of a connection string entry
                        sb.Length = 0;
                        sb2.Length = 0;
                        quote = (char)0;
                        state = 1;
                    }
                }

                if (state == 1)
                {
                    // A ';' before any '=' discards the entry being read.
                    if (c == ';')
                    {
                        // A connection string entry MUST have a =, or it is not recognized.
                        state = 0;
                    }
                    else if (c == '=')
                    {
                        // fetched the attribute name
                        state = 2;
                    }
                    else if (!Char.IsWhiteSpace(c))
                    {
                        sb.Append(c);
                    }
                }
                else if (state == 2)
                {
                    if (Char.IsWhiteSpace(c))
                    {
                        // no-op, stay in this state and process the next character.
                        continue;
                    }

                    if (c == ';')
                    {
                        // The connection string is like NAME ;, which is unrecognized
                        state = 0;
                        continue;
                    }

                    if (c == '"' || c == '\'')
                    {
                        // We found a quote in the connection string.
                        quote = c;
                        state = 3;
                        continue;
                    }

                    // We found a value that was not the quoted value.
                    state = 3;
                }

                if (state == 3)
                {
                    // An unquoted value ends at whitespace or ';'. Text after that whitespace up
                    // to the next ';' is ignored, so DATA SOURCE=a b yields a.
                    if (quote == (char)0)
                    {
                        // no quote...  Just process charaters like you would for 1 except break
                        // out of the loop on a semicolon.
                        if (Char.IsWhiteSpace(c) || c == ';')
                        {
                            state = 4;
                        }
                        else
                        {
                            sb2.Append(c);
                        }
                    }
                    else
                    {
                        // we are quoted...  watch for everything until the final quote.
                        if (c == quote)
                        {
                            // A quoted value ends only at the matching quote, so it may contain
                            // spaces and ';'. Anything between the closing quote and the next ';'
                            // is ignored.
                            state = 4;
                        }
                        else
                        {
                            sb2.Append(c);
                        }
                    }
                }

                if (state == 4)
                {
                    // we found the value and wait for the delimiter.  It is at
                    // this point we also normalize case for values that are not quoted.
                    if (c == ';')
                    {
                        string name = sb.ToString().Trim().ToLower();
                        string value = sb2.ToString();
                        if (quote == (char)0)
                        {
                            // This avoids normalizing QUOTED values.
                            value = value.ToLower().Trim();
                        }

                        // Assignment by key means a later duplicate name overwrites an earlier
                        // one.
                        sl[name] = value;
                        state = 0;
                    }
                }
            }
            return sl;
        }

        /// <summary>
        /// Returns true if the connection was opened here.
        /// </summary>
        private bool OpenConnection(DbDataAdapter meltalinDA)
        {
            // Requires a select command that has a connection; either one missing throws with a
            // message naming the null property.
            DbCommand command = meltalinDA.SelectCommand;
            if (command == null)
            {
                throw new Exception(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorIsNull), "OracleDataAdapter.SelectCommand"));
            }
            DbConnection meltalinConn = command.Connection;
            if (meltalinConn == null)
            {
                throw new Exception(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorIsNull), "OracleDataAdapter.SelectCommand.Connection"));
            }

            return OpenConnection(meltalinConn);
        }

        /// <summary>
        /// Returns true if the connection was opened here.
        /// </summary>
        private bool OpenConnection(DbConnection meltalinConn)
        {
            // An already open connection is left alone and reported as not opened here, so the
            // caller will not close it.
            if (meltalinConn.State == ConnectionState.Open)
            {
                return false;
            }

            string connString = meltalinConn.ConnectionString;
            SortedList sl = ParseConnectionString(connString);

            // Keys are the normalised names from ParseConnectionString, so USER ID and PASSWORD
            // are found regardless of case or spacing.
            string userId = (string)sl["userid"];
            string password = (string)sl["password"];

            // A user id of / or any password in the string opens directly, with no prompt. An
            // exception here propagates to the caller.
            if ((userId != null && userId == "/") || password != null)
            {
                // SetOraDebugEnv and RestoreOraDebugEnv bracket every Open, with the restore in
                // finally.
                OracleUILGlobal.SetOraDebugEnv(null);
                try
                {
                    meltalinConn.Open();
                }
                finally
                {
                    OracleUILGlobal.RestoreOraDebugEnv();
                }

                return true;
            }

            bool result;
            OracleUILPasswordDialog d;
            OracleVSGMsgBoxBtn btn;
            // Otherwise it loops: prompt for a password, append it to the original string, and try
            // to open. Each attempt starts again from connString, so passwords do not pile up, and
            // the last attempted string stays on the connection. Retry repeats the loop. Cancel
            // throws OracleIntEx with UserCancel, which PreviewResults and GenerateDataSet end on
            // without a message.
            while (true)
            {
                d = new OracleUILPasswordDialog();
                d.Run();
                meltalinConn.ConnectionString = connString + String.Format(";PASSWORD={0};", d.Password);

                OracleUILGlobal.SetOraDebugEnv(null);
                try
                {
                    meltalinConn.Open();
                    result = true;
                    break;
                }
                catch (Exception exception)
                {
                    OracleSVCDbg.WriteLine("Exception while connecting.");
                    OracleSVCDbg.WriteStackTrace();
                    OracleSVCDbg.WriteLine(exception);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.OpenConnection", "Exception while opening connection. An error occurred while opening the connection.", 0, exception);
                    btn = OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgOpenConnectionError), exception.Message),
                        0, OracleVSGMsgBoxBtns.RetryCancel, OracleVSGMsgBoxBtn.Retry, OracleVSGMsgBoxIcon.NoIcon);

                    if (btn == OracleVSGMsgBoxBtn.Cancel)
                    {
                        throw new OracleIntEx(OracleIntExType.UserCancel, exception);
                    }
                }
                finally
                {
                    OracleUILGlobal.RestoreOraDebugEnv();
                }
            }
            return result;
        }

        /// <summary>
        /// Fill the data set, closing the connection if we opened it.
        /// </summary>
        private void Fill(DbDataAdapter meltalinDA, DataSet dataSet, bool fillSchema)
        {
            bool bOpened = OpenConnection(meltalinDA);
            try
            {
                // A select command with Input or InputOutput parameters is rejected with an
                // exception before any query runs. Output and return-value parameters pass.
                foreach (DbParameter meltalinParam in meltalinDA.SelectCommand.Parameters)
                {
                    if (meltalinParam.Direction == ParameterDirection.InputOutput || meltalinParam.Direction == ParameterDirection.Input)
                    {
                        throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgOracleDataAdapterWithInParameterNotSupp));
                    }
                }

                if (fillSchema)
                {
                    // Schema mode adds key information, passes unmapped names through, and reads
                    // only the schema. These settings stay on the adapter, so a later Fill on the
                    // same adapter uses them too.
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
                if (bOpened)
                {
                    meltalinDA.SelectCommand.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Shows the select's results in a preview dialog. The adapter comes either from the
        /// DataSet, with only the select command and the password always saved in its string, or
        /// from the designer components through ReadDataAdapter. Errors are logged and shown,
        /// except OracleIntEx such as a cancelled password prompt, which ends silently.
        /// </summary>
        internal void PreviewResults(bool generateDaFromDataSet, IWin32Window parent)
        {
            DbDataAdapter meltalinDA = null;
            DataSet dataSet = null;

            bool bCatch = false;
            bool bOpened = false;
            try
            {
                if (generateDaFromDataSet)
                {
                    int[] cmdIds = new int[1] { CmdIdSelect };
                    if (CreateOracleDataAdapter(out meltalinDA, cmdIds, CommitFlags_AlwaysSavePassword | CommitFlags_ShowErrors | CommitFlags_ShowWarnings, new ArrayList(), new ArrayList()) == false)
                    {
                        return;
                    }
                }
                else
                {
                    meltalinDA = ReadDataAdapter();
                }

                dataSet = new DataSet();
                dataSet.CaseSensitive = true;

                // Opening here makes Fill's own OpenConnection return false. The connection
                // therefore stays open until the finally closes it after the dialog.
                bOpened = OpenConnection(meltalinDA);
                // bCatch only marks failures inside Fill as expected in the debug log; the
                // handling is otherwise the same.
                bCatch = true;
                Fill(meltalinDA, dataSet, false);
                bCatch = false;

                OracleUILDataAdapterPreviewResultsDialog d = new OracleUILDataAdapterPreviewResultsDialog(dataSet);
                if (parent == null)
                {
                    d.Run();
                }
                else
                {
                    d.Run(parent);
                }
            }
            catch (Exception exception)
            {
                if (bCatch)
                {
                    OracleSVCDbg.WriteLine("Expected exception.");
                }
                else
                {
                    OracleSVCDbg.WriteLine("Unexpected exception.");
                }

                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.PreviewResults", "Exception while previewing results", 0, exception);

                if (exception is OracleIntEx)
                {
                    return;
                }

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionPreviewResults),
                    OracleSVCRes.GetString(OracleRESStr.MsgErrorPreviewResults) + exception.Message,
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // The preview DataSet is disposed after the dialog returns. The connection is then
                // closed if opened here, and the adapter disposed.
                if (dataSet != null)
                {
                    dataSet.Dispose();
                    dataSet = null;
                }

                if (meltalinDA != null)
                {
                    if (bOpened)
                    {
                        meltalinDA.SelectCommand.Connection.Close();
                    }

                    meltalinDA.Dispose();
                    meltalinDA = null;
                }
            }
        }

        /// <summary>
        /// Creates a typed DataSet schema file from the designer adapter's select. It fills a
        /// DataSet to learn its tables, renames them after their base tables, and writes an XSD
        /// next to the form, or under App_Code for web site projects. The file is added to the
        /// project with its custom tool, a DataSet component is created, and the adapter's table
        /// mappings are rewritten. Failures are logged and shown, and a file created before success
        /// is deleted.
        /// </summary>
        private void GenerateDataSet()
        {
            bool success = false;
            DbDataAdapter meltalinDA = null;
            DataSet dataSet = null;
            MemoryStream xsdStream = null;
            XmlWriter xmlWriter = null;
            string path = null;
            FileStream fileStream = null;
            bool bFileCreated = false;

            bool bOpened = false;
            try
            {
                meltalinDA = ReadDataAdapter();

                // Opened once here so both Fill calls below reuse the open connection, and closed
                // only in the finally.
                bOpened = OpenConnection(meltalinDA);

                dataSet = new DataSet();
                dataSet.CaseSensitive = true;

                // Do the FillSchema first, so that a blank DataSet is created
                // if the query returns nothing but the command works.
                bool filledSchema = false;
                try
                {
                    Fill(meltalinDA, dataSet, true);
                    filledSchema = true;
                }
                catch (Exception exception)
                {
                    OracleSVCDbg.WriteLine("FillSchema failed.");
                    OracleSVCDbg.WriteStackTrace();
                    OracleSVCDbg.WriteLine(exception);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while generating XML Dataset from the Data Adapter. FillSchema failed.", 0, exception);

                    // ignore this, and only throw if Fill def fails.
                }

                try
                {
                    Fill(meltalinDA, dataSet, false);
                }
                catch (Exception exception)
                {
                    OracleSVCDbg.WriteLine("Fill failed.");
                    OracleSVCDbg.WriteStackTrace();
                    OracleSVCDbg.WriteLine(exception);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while generating XML Dataset from the Data Adapter. Fill failed.", 0, exception);

                    // Fill errors are ignored when FillSchema worked, so a query returning no rows
                    // still yields the schema-only DataSet. They are rethrown only when both steps
                    // failed.
                    if (filledSchema == false)
                    {
                        throw exception;
                    }
                }

                // give reasonable default values for not null colunms if possible
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        // Only non-null columns get a default. DateTime and TimeSpan get none,
                        // array types get an empty array, and other types get a parameterless
                        // instance, so Int32 gives 0. String has no parameterless constructor, so
                        // creation throws, is logged, and the column gets no default.
                        if (column.AllowDBNull)
                        {
                            continue;
                        }

                        object defaultValue = null;
                        try
                        {
                            System.Type type = column.DataType;
                            if (type.FullName.Equals("System.DateTime") || type.FullName.Equals("System.TimeSpan"))
                            {
                                defaultValue = null;
                            }
                            else if (type.IsArray)
                            {
                                System.Type elemType = type.GetElementType();
                                defaultValue = Array.CreateInstance(elemType, 0);
                            }
                            else
                            {
                                defaultValue = type.Assembly.CreateInstance(type.FullName);
                            }
                        }
                        catch (Exception exception)
                        {
                            OracleSVCDbg.WriteLine(exception);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while generating default value for columns.", 0, exception);

                            // ignore, can't assign it.
                        }

                        if (defaultValue != null)
                        {
                            column.DefaultValue = defaultValue;
                        }
                    }
                }

                // Tables are first renamed to their index. Renaming to the chosen names below then
                // cannot collide with a name Fill gave another table not yet renamed.
                int nTableName = 0;
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    dataTable.TableName = (nTableName++).ToString();
                }

                // construct table mapping names from table hint
                ArrayList prevTableNames = new ArrayList();
                string outermostBaseName = null;
                ArrayList tableMappingNames = new ArrayList();
                // The base name joins the BaseTable.0, BaseTable.1 and later extended properties
                // with spaces, camel-cases the result and capitalises its first letter. Tables
                // with none are named Table. The first non-empty base name also names the DataSet.
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    string baseName = string.Empty;
                    int i = 0;
                    while (true)
                    {
                        string part = dataTable.ExtendedProperties["BaseTable." + i] as string;
                        if (part == null)
                        {
                            break;
                        }
                        baseName = baseName + " " + part;
                        i++;
                    }
                    baseName = OracleVSGFormObject.ToCamelCase(baseName);
                    if (baseName != string.Empty)
                    {
                        baseName = Char.ToUpper(baseName[0]) + baseName.Substring(1);
                        if (outermostBaseName == null)
                        {
                            outermostBaseName = baseName;
                        }
                    }
                    else
                    {
                        baseName = "Table";
                    }

                    int index;
                    i = 0;
                    string newTableName;
                    // Duplicates get a counter: a second table based on Orders becomes Orders1,
                    // and a third becomes Orders2. prevTableNames stays sorted, so BinarySearch
                    // both detects a taken name and gives the insert position.
                    do
                    {
                        if (i == 0)
                        {
                            newTableName = baseName;
                        }
                        else
                        {
                            newTableName = baseName + i;
                        }
                        i++;
                        index = prevTableNames.BinarySearch(newTableName);
                    }
                    while (index >= 0);
                    index = ~index;

                    prevTableNames.Insert(index, newTableName);
                    dataTable.TableName = newTableName;
                    tableMappingNames.Add(newTableName);
                }
                // With no base name at all, the DataSet is named DataSet. Every character that is
                // not a letter or digit becomes '_'.
                bool useDefaultBaseName = (outermostBaseName == null);
                if (useDefaultBaseName)
                {
                    outermostBaseName = "DataSet";
                }
                StringBuilder sb = new StringBuilder(outermostBaseName.Length);
                foreach (char c in outermostBaseName.ToCharArray())
                {
                    if (Char.IsLetterOrDigit(c) == false)
                    {
                        sb.Append('_');
                    }
                    else
                    {
                        sb.Append(c);
                    }
                }

                outermostBaseName = sb.ToString();
                string formPath = VSGDataAdapterWizard.GetFormPath();
                FileInfo formPathInfo = new FileInfo(formPath);
                string formDir = formPathInfo.DirectoryName;

                string datasetName;
                string xsdFileName;
                int iFileNum = 1;
                // Counts from 1 until no file exists: with Orders1.xsd present, the name becomes
                // Orders2 and the file Orders2.xsd.
                while (true)
                {
                    datasetName = outermostBaseName + iFileNum;
                    xsdFileName = datasetName + ".xsd";


                    if (VSGDataAdapterWizard.IsWebSiteProject())
                    {
                        path = formDir + "\\App_Code\\" + xsdFileName;
                    }
                    else
                    {
                        path = formDir + "\\" + xsdFileName;
                    }

                    if (File.Exists(path))
                    {
                        iFileNum++;
                    }
                    else
                    {
                        break;
                    }
                }

                xsdStream = new MemoryStream();

                dataSet.DataSetName = datasetName;
                dataSet.WriteXmlSchema(xsdStream);

                // The empty check comes after the schema is written to memory but before anything
                // reaches disk.
                if (dataSet.Tables.Count == 0)
                {
                    throw new Exception(OracleSVCRes.GetString(OracleRESStr.MsgQueryReturned0Tables));
                }

                xsdStream.Position = 0;

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.PreserveWhitespace = true;
                xmlDoc.Load(xsdStream);

                // targetNamespace
                string tns = string.Format("http://www.tempuri.org/{0}", xsdFileName);
                // The root element gets a target namespace built from the file name. The same
                // value serves as the default namespace and the mstns prefix, with qualified
                // element and attribute forms.
                xmlDoc.DocumentElement.SetAttribute("targetNamespace", tns);
                xmlDoc.DocumentElement.SetAttribute("xmlns", tns);
                xmlDoc.DocumentElement.SetAttribute("xmlns:mstns", tns);
                xmlDoc.DocumentElement.SetAttribute("attributeFormDefault", "qualified");
                xmlDoc.DocumentElement.SetAttribute("elementFormDefault", "qualified");

                // The edited document is written back over the same memory stream from position 0
                // in UTF-16. Clearing xmlWriter afterwards means the finally does not close it.
                xsdStream.Position = 0;
                xmlWriter = new XmlTextWriter(xsdStream, System.Text.Encoding.Unicode);
                xmlDoc.WriteTo(xmlWriter);
                xmlWriter.Flush();

                xmlWriter = null;

                // Make sure that App_Code exists before creating the file in it.
                if (VSGDataAdapterWizard.IsWebSiteProject())
                {
                    string appDir = formDir + "\\App_Code";
                    if (!Directory.Exists(appDir))
                    {
                        Directory.CreateDirectory(appDir);
                    }
                }

                // CreateNew fails rather than overwrite a file that appeared since the existence
                // check. From here on, any failure before success deletes the file.
                fileStream = File.Open(path, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
                bFileCreated = true;

                xsdStream.Position = 0;

                byte[] buf = new byte[4096];
                int iRead;
                // Copies in 4096-byte chunks and stops after the first read shorter than the
                // buffer. When the length is a multiple of 4096, that last read returns 0 bytes.
                do
                {
                    iRead = xsdStream.Read(buf, 0, 4096);
                    fileStream.Write(buf, 0, iRead);
                }
                while (iRead == 4096);

                fileStream.Flush();
                fileStream.Close();
                fileStream = null;

                object vsprojFile = VSGDataAdapterWizard.AddFileToProject(path);
                // success is set once the file is in the project. Failures in the custom tool or
                // component steps below therefore no longer delete it.
                success = true;

                VSGDataAdapterWizard.InitXsdCustomTool(vsprojFile);

                VSGDataAdapterWizard.RunCustomTool(vsprojFile);

                string defaultNamespace = VSGDataAdapterWizard.GetDefaultNamespace();

                // The component type name is the project's default namespace plus the DataSet
                // name, or the bare name when the namespace is empty.
                string fullQualifiedName;
                if (defaultNamespace == String.Empty)
                {
                    fullQualifiedName = datasetName;
                }
                else
                {
                    fullQualifiedName = defaultNamespace + "." + datasetName;
                }

                OracleVSGFormObject dataSetFObj = OracleVSGFormObject.CreateComponent(VSGDataAdapterWizard.DesignerHost, fullQualifiedName);

                OracleVSGFormObject tableMappingsFObj = (OracleVSGFormObject)VSGDataAdapterWizard.FormDataAdapter["TableMappings"];

                // Table mappings are rebuilt in table order. Source tables Table, Table1, Table2
                // and so on map to the renamed tables, matching the names a data adapter gives
                // successive result tables.
                int nTableMapping = 0;
                string sourceTable = "Table";
                tableMappingsFObj.Invoke("Clear");

                foreach (string tableMappingName in tableMappingNames)
                {
                    OracleVSGFormObject tableMappingFObj =
                        OracleVSGFormObject.Create(
                        VSGDataAdapterWizard.DesignerHost, typeof(DataTableMapping).FullName);

                    tableMappingsFObj.Invoke("Add", sourceTable, tableMappingName);
                    sourceTable = string.Format("Table{0}", ++nTableMapping);
                }
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine("Exception while generating dataset.");
                OracleSVCDbg.WriteStackTrace();
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while generating XML Dataset from the Data Adapter", 0, exception);

                // OracleIntEx, such as a cancelled password prompt, ends without a message box.
                if (exception is OracleIntEx)
                {
                    return;
                }

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionGenerateDataSet),
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileGeneratingDataSet), exception.Message),
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // Each cleanup step catches and logs its own failure, so later steps still run.
                if (meltalinDA != null)
                {
                    if (bOpened)
                    {
                        try
                        {
                            meltalinDA.SelectCommand.Connection.Close();
                        }
                        catch (Exception exception)
                        {
                            OracleSVCDbg.Assert(false, "Exception while closing connection.");
                            OracleSVCDbg.WriteLine(exception);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while closing DataAdapter connection object.", 0, exception);
                        }
                    }
                    try
                    {
                        meltalinDA.Dispose();
                    }
                    catch (Exception exception)
                    {
                        OracleSVCDbg.Assert(false, "Exception while disposing.");
                        OracleSVCDbg.WriteLine(exception);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while disposing DataAdapter object.", 0, exception);

                        // ignore;
                    }
                }

                if (dataSet != null)
                {
                    try
                    {
                        dataSet.Dispose();
                    }
                    catch (Exception exception)
                    {
                        OracleSVCDbg.Assert(false, "Exception while disposing.");
                        OracleSVCDbg.WriteLine(exception);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while disposing DataSet object.", 0, exception);

                        // ignore
                    }
                }

                if (xsdStream != null)
                {
                    try
                    {
                        xsdStream.Close();
                    }
                    catch (Exception exception)
                    {
                        OracleSVCDbg.Assert(false, "Exception while closing stream.");
                        OracleSVCDbg.WriteLine(exception);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while closing stream.", 0, exception);

                        // ignore
                    }
                }

                if (xmlWriter != null)
                {
                    try
                    {
                        xmlWriter.Close();
                    }
                    catch (Exception exception)
                    {
                        OracleSVCDbg.Assert(false, "Exception while closing writer.");
                        OracleSVCDbg.WriteLine(exception);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while closing writer.", 0, exception);

                        // ignore
                    }
                }

                if (fileStream != null)
                {
                    try
                    {
                        fileStream.Close();
                    }
                    catch (Exception exception)
                    {
                        OracleSVCDbg.Assert(false, "Exception while closing XSD file.");
                        OracleSVCDbg.WriteLine(exception);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", "Exception while closing XSD file.", 0, exception);

                        // ignore
                    }
                }

                // The file is deleted only when this call created it and did not get as far as
                // adding it to the project.
                if (success == false)
                {
                    if (bFileCreated)
                    {
                        if (path != null)
                        {
                            try
                            {
                                File.Delete(path);
                            }
                            catch (Exception exception)
                            {
                                OracleSVCDbg.Assert(false, "Exception while deleting file.");
                                OracleSVCDbg.WriteLine(exception);
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILDataAdapterWizard.GenerateDataSet", string.Format("Exception while deleting XSD file {0}.", path), 0, exception);

                                // ignore;
                            }
                        }
                    }
                }
            }
        }
    }

    #pragma warning restore 0618
    #pragma warning restore 0612
}
