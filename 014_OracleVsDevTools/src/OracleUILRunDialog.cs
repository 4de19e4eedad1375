/*
 * Runs one database stored procedure, standalone function or package method, described by an OMO
 * object, and shows what it returned inside Visual Studio. Run calls PreRun, which reloads the
 * parameter wrappers when the object's modify time has changed, rejects unsupported parameter
 * types and builds an input dialog only when some parameter needs a value. PostRun then saves the
 * entered values into the object's cloned parameter collection and calls ExecuteMethod.
 * ExecuteMethod builds OracleParameter objects while the UI thread is held by a wait handle,
 * executes the call, writes each result into OutValue, echoes DBMS output and opens a numbered
 * results document.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using System.Data.Common;
using System.ComponentModel.Design;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Wraps one executable OMO object together with its UI-side parameter list, its optional
    /// return value and the connection used to run it; the three typed OMO fields below hold the
    /// same object as m_omoObject, and at most one of them is set.
    /// </summary>
    public sealed class OracleUILRunDialog : OracleUILDialogBase
    {
        /// <summary>
        /// Input dialog built by PreRun when at least one parameter takes a value; it is also
        /// assigned to the base UIVDialog so Run can show it.
        /// </summary>
        private OracleUIVRunDialog m_uivRunDlg;
        private OmoObject m_omoObject;
        private StoredProcedure m_omoStoredProc;
        private Oracle.Management.Omo.Function m_omoFunction;
        private PackageMethod m_omoPkgMethod;
        /// <summary>
        /// One wrapper per OMO parameter, in the OMO collection's index order; SaveUILParameters
        /// and CreateUILParameters rely on that order matching the cloned collection.
        /// </summary>
        private OracleUILParameter[] m_parameters;
        /// <summary>
        /// Wrapper for a function's return value; it stays null for procedures and for package
        /// methods that are not functions.
        /// </summary>
        private OracleUILParameter m_returnValue;
        /// <summary>
        /// Set by PreRun when a parameter has an unsupported type; Run then treats the dialog
        /// result as Cancel without showing anything.
        /// </summary>
        private bool m_bIsNotSupportedDataType;
        /// <summary>
        /// Becomes true the first time PreRun sees a changed modify time, and nothing in this class
        /// sets it back to false.
        /// </summary>
        private bool m_bIsOmoObjectRefreshed;
        private OracleUILConn m_uilConn;
        /// <summary>
        /// Suffix for the results document name; ExecuteMethod raises it once per successful run,
        /// and LaunchResultsDocWindowHelper raises it further to skip names already in use.
        /// </summary>
        private int m_runCount;
        /// <summary>
        /// Signaled while the UI thread is free; LockUIThread resets it and UnlockUIThread sets it
        /// again.
        /// </summary>
        private ManualResetEvent m_uiThreadUnlocked;
        /// <summary>
        /// When true, PostRun still saves the entered values but skips the call to ExecuteMethod,
        /// so the caller must run the method itself.
        /// </summary>
        private bool m_explicitlyExecuteMethod;
        /// <summary>
        /// Modify time recorded when the wrappers were last built; PreRun compares it with the
        /// object's current time to decide whether to rebuild them.
        /// </summary>
        private DateTime m_lastDDLTime;
        private string m_caption;
        private string m_methodName = string.Empty;

        /// <summary>
        /// Identifies which of the three executable kinds the OMO object is, keeps it in the
        /// matching typed field, builds the display name and the parameter wrappers, and chooses
        /// the caption. An object of any other type leaves every typed field null, m_parameters
        /// null and the stored procedure caption in place.
        /// </summary>
        public OracleUILRunDialog(OmoObject omoObject, OracleUILConn uilConn)
        {
            m_omoObject = omoObject;
            m_uilConn = uilConn;
            string uilConnName = uilConn.Name;
            bool isPkgProcOrFunc = false;

            // Stays at MinValue when the object matches none of the three types.
            m_lastDDLTime = DateTime.MinValue;

            // determine what type of omo object we get here; it could be
            // OMOPackageMethod, OMOStoredProcedure, or OMOFunction
            if (omoObject is PackageMethod)
            {
                m_omoPkgMethod = (PackageMethod)omoObject;
                // The display name is owner, package, method and connection name joined by dots
                // and an at sign; owner HR, package PKG, method GET and connection DEV give
                // "HR.PKG.GET@DEV".
                m_methodName = m_omoPkgMethod.OwnerSchemaName + "." + m_omoPkgMethod.Parent.Name +
                    "." + m_omoPkgMethod.Name + "@" + uilConnName;
                // For a package method the package's modify time is tracked, because any change to
                // the package body or spec shows up there rather than on the method.
                m_lastDDLTime = ((Package)m_omoPkgMethod.Parent).ModifyDateTime;
                
                if (m_parameters == null)
                {
                    // m_omoPkgMethod is already set at this point, which CreateUILParameters needs
                    // in order to find the parameter collection.
                    this.CreateUILParameters();
                }
                
                // Only a package method whose MethodType is Function gets a return value wrapper
                // and the function caption; a package procedure keeps isPkgProcOrFunc false and
                // therefore gets the procedure caption.
                if (m_returnValue == null && m_omoPkgMethod.MethodType == MethodType.Function)
                {
                    if (m_omoPkgMethod.ReturnValue != null)
                    {
                        m_returnValue = new OracleUILParameter(m_omoPkgMethod.ReturnValue);
                    }
                    isPkgProcOrFunc = true;
                }
            }
            else if (omoObject is StoredProcedure)
            {
                m_omoStoredProc = (StoredProcedure)omoObject;
                m_methodName = m_omoStoredProc.OwnerSchemaName + "." + m_omoStoredProc.Name +
                    "@" + uilConnName;
                m_lastDDLTime = m_omoStoredProc.ModifyDateTime;

                if (m_parameters == null)
                {
                    this.CreateUILParameters();
                }
            }
            else if (omoObject is Oracle.Management.Omo.Function)
            {
                m_omoFunction = (Oracle.Management.Omo.Function)omoObject;
                m_methodName = m_omoFunction.OwnerSchemaName + "." + m_omoFunction.Name +
                    "@" + uilConnName;
                m_lastDDLTime = m_omoFunction.ModifyDateTime;

                if (m_parameters == null)
                {
                    this.CreateUILParameters();
                }
                
                if (m_returnValue == null && m_omoFunction.ReturnValue != null)
                {
                    m_returnValue = new OracleUILParameter(m_omoFunction.ReturnValue);
                }

                // A standalone function always gets the function caption, even when its
                // ReturnValue is null and no return wrapper was created.
                isPkgProcOrFunc = true;
            }

            // Both resource strings are format templates whose {0} receives m_methodName.
            if (isPkgProcOrFunc)
                m_caption = String.Format(OracleSVCRes.GetString(OracleRESStr.CaptionRunFunction), m_methodName);
            else
                m_caption = String.Format(OracleSVCRes.GetString(OracleRESStr.CaptionRunStoredProcedure), m_methodName);

            // Created already signaled, so nothing waits on it until LockUIThread resets it.
            m_uiThreadUnlocked = new ManualResetEvent(true);
        }

        internal OracleUILParameter[]   Parameters                 { get { return m_parameters; }                }
        internal OracleUILParameter     ReturnValue                { get { return m_returnValue; }               }
        internal string                 Caption                    { get { return m_caption;}                    }
        internal string                 MethodName                 { get { return m_methodName; }                }
        /// <summary>
        /// True once PreRun has rebuilt the parameter wrappers after a definition change, which
        /// lets callers tell that the wrappers differ from the ones first created.
        /// </summary>
        internal bool                   IsRefreshed                { get { return m_bIsOmoObjectRefreshed; }     }

        internal void ExecuteMethod()
        {
            // A null connection makes ExecuteMethod fall back to the dialog's own MELTALIN.NET
            // connection.
            ExecuteMethod( (OracleConnection)null );
        }

        /// <summary>
        /// Builds the call on conn, executes it, stores each result in the matching wrapper's
        /// OutValue, then prints DBMS output and a success line and opens a results document.
        /// OracleIntEx failures are logged and reported in the output pane but not rethrown; any
        /// other failure is rethrown, after its empty message is swapped for a generic one.
        /// </summary>
        internal void ExecuteMethod( OracleConnection conn )
        {
            try
            {
                // Kept apart from meltalinParams so the return parameter can be added to the
                // command before every other parameter.
                OracleParameter meltalinReturnParam = null;
                PLSQLType omoReturnParamPLSQLType = PLSQLType.NUMBER;
                // Keyed by parameter name; the values are the bound OracleParameter objects and
                // the PL/SQL types used later to choose how each result is read back.
                Hashtable meltalinParams = new Hashtable();
                Hashtable omoParamPLSQLTypes = new Hashtable();

                // Every step that reads OMO objects sits between this call and the UnlockUIThread
                // in the finally block, so the handle is released even on the early return or an
                // exception.
                LockUIThread();

                // Order the parameters such that the return type is first (assuming a function)
                // then follow the order of the parameters in the method.
                ParameterCollection omoParams;
                Parameter omoReturnParam;
                StoredProcedure omoStoredProc;
                Oracle.Management.Omo.Function omoFunction;
                PackageMethod omoPkgMethod;
                bool bIsFunction;
                // used in getting the name for the method string
                bool isPkgMethod;
                string meltalinCommandName;
                string meltalinCommandParent;
                string meltalinCommandOwner;
                int numOMOParams;
                try
                {
                    // A closed object is skipped silently: nothing is executed and nothing is
                    // written to the output pane.
                    if (m_omoObject.State == ObjectState.Closed)
                    {
                        return;
                    }

                    if (!m_omoObject.IsInitialized)
                    {
                        m_omoObject.Initialize();
                    }
                    // Each branch picks the parameter collection, the return parameter and the
                    // function flag; a package method counts as a function only when its
                    // MethodType is Function.
                    if (m_omoObject is StoredProcedure)
                    {
                        omoStoredProc = m_omoObject as StoredProcedure;
                        omoParams = omoStoredProc.Parameters;
                        omoReturnParam = null;
                        bIsFunction    = false;
                        isPkgMethod    = false;
                        int numParams  = omoStoredProc.ParameterCount;
                    }
                    else if (m_omoObject is Oracle.Management.Omo.Function)
                    {
                        omoFunction = m_omoObject as Oracle.Management.Omo.Function;
                        omoParams = omoFunction.Parameters;
                        omoReturnParam = omoFunction.ReturnValue;
                        bIsFunction    = true;
                        isPkgMethod    = false;
                        int numParams = omoFunction.ParameterCount;
                    }
                    else
                    {
                        omoPkgMethod = m_omoObject as PackageMethod;
                        omoParams = omoPkgMethod.Parameters;
                        bIsFunction = (omoPkgMethod.MethodType == MethodType.Function);
                        isPkgMethod = true;
                        if (bIsFunction == true)
                        {
                            omoReturnParam = omoPkgMethod.ReturnValue;
                        }
                        else
                        {
                            omoReturnParam = null;
                        }
                        int numParams = omoPkgMethod.ParameterCount;
                    }

                    meltalinCommandName = m_omoObject.Name;

                    // A standalone procedure or function has no parent, so the empty string is
                    // used and is then ignored by the non-package branch of the command text.
                    if (m_omoObject.Parent == null)
                        meltalinCommandParent = string.Empty;
                    else
                        meltalinCommandParent = m_omoObject.Parent.Name;

                    meltalinCommandOwner = m_omoObject.OwnerSchemaName;

                    numOMOParams = omoParams.Count;
                    // Index -1 stands for the return value and is handled before the ordinary
                    // parameters; it is skipped for procedures and whenever either the UI wrapper
                    // or the OMO return parameter is missing.
                    for (int iCurrParam = -1; iCurrParam < numOMOParams; iCurrParam++)
                    {
                        OracleUILParameter currUILParameter;
                        Parameter currOMOParameter;
                        if (iCurrParam == -1)
                        {
                            if (!bIsFunction || m_returnValue == null || omoReturnParam == null)
                                continue;

                            currUILParameter = m_returnValue;
                            currOMOParameter = omoReturnParam;
                        }
                        else
                        {
                            currUILParameter = m_parameters[iCurrParam];
                            // OMO parameters are looked up by the double-quoted name, so a wrapper
                            // named EMP_ID is matched through the key "\"EMP_ID\"".
                            currOMOParameter = omoParams[String.Format("\"{0}\"", currUILParameter.Name)];
                        }

                        // if the current parameter is an input parameter (in or in-out) then it's null value
                        // if it is specified as using it's default value for binding then we need to ignore
                        // reading it and allow the database to use the defaut value.  For out parameters
                        // we still want to process them and set the buffer size to be read back in.
                        if (!(currUILParameter.UseDefaultValueForBinding && ParameterDirection.Input == currOMOParameter.Direction))
                        {
                            // Input parameters that use their default value are never bound, so
                            // the database fills them in; an InputOutput parameter is still bound
                            // even when the default flag is set, because the check compares with
                            // Input only.
                            OracleParameter meltalinParam = SrcTypeHelper.GetMELTALINParamFromOmoParam(currOMOParameter);

                            // handle the buffer size for char * types
                            if (currOMOParameter.Direction == ParameterDirection.Output || currOMOParameter.Direction == ParameterDirection.InputOutput || 
                                currOMOParameter.Direction == ParameterDirection.ReturnValue)
                            {
                                if (currOMOParameter.DataType.DbType == System.Data.DbType.AnsiString ||
                                    currOMOParameter.DataType.DbType == System.Data.DbType.AnsiStringFixedLength ||
                                    currOMOParameter.DataType.DbType == System.Data.DbType.String ||
                                    currOMOParameter.DataType.DbType == System.Data.DbType.StringFixedLength ||
                                    currOMOParameter.DataType.DbType == System.Data.DbType.Binary)
                                {
                                    // String and binary results get a fixed 4000-unit buffer
                                    // whatever size the declaration states; this also caps what
                                    // the results can show, as the 4000-character cut below does.
                                    meltalinParam.Size = 4000;
                                }
                                else
                                {
                                    // Every other output type takes the buffer size declared on
                                    // the OMO data type, converted to int.
                                    meltalinParam.Size = (int)(currOMOParameter.DataType.Size);
                                }
                            }

                            if (currOMOParameter.Direction == ParameterDirection.Input || currOMOParameter.Direction == ParameterDirection.InputOutput)
                            {
                                if ((meltalinParam.OracleDbType == OracleDbType.Blob) ||
                                    (meltalinParam.OracleDbType == OracleDbType.Raw))
                                {
                                    // For bug#8508965, encoding used for DB
                                    System.Text.UnicodeEncoding encoding = new System.Text.UnicodeEncoding();
                                    // UnicodeEncoding produces UTF-16 little-endian with two bytes
                                    // for each character, so the text "AB" is bound as 41 00 42
                                    // 00.
                                    byte[] result = encoding.GetBytes(currUILParameter.InValue.ToString());
                                    meltalinParam.Value = result;
                                }
                                else
                                {
                                    meltalinParam.Value = currUILParameter.InValue;
                                }
                            }

                            // The return value goes into its own variable rather than the table,
                            // so that it can be added to the command first.
                            if (iCurrParam == -1)
                            {
                                meltalinReturnParam    = meltalinParam;
                                omoReturnParamPLSQLType = currOMOParameter.DataType.PLSQLType;
                            }
                            else
                            {
                                // Hashtable.Add throws when a name repeats, so two wrappers with
                                // the same name would fail at this step.
                                meltalinParams.Add(currUILParameter.Name, meltalinParam);
                                omoParamPLSQLTypes.Add(currUILParameter.Name, currOMOParameter.DataType.PLSQLType);
                            }
                        }
                    }

                    // A connection passed in by the caller takes priority over the dialog's own
                    // one.
                    if (conn == null)
                    {
                        conn = m_uilConn.MeltalinConn;
                    }
                }
                finally
                {
                    UnlockUIThread();
                }

                // The header names the method as a function or a procedure from bIsFunction,
                // followed by the display name built in the constructor.
                DisplayOutputHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgExecuting),
                    ((bool)bIsFunction == true ? OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc) : OracleSVCRes.GetString(OracleRESStr.NodeTypeProc)),
                    m_methodName));

                // DBMS output is switched on before the call, so the lines the procedure writes
                // can be fetched from the same connection afterwards with GetDBMSOutPut.
                SrcTypeHelper.EnableDBMSOuts(conn);

                OracleCommand meltalinCommand = new OracleCommand();
                try
                {
                    // The name is double-quoted, which makes Oracle match it case-sensitively,
                    // exactly as stored in the catalog.
                    meltalinCommand.Connection = conn;
                    meltalinCommand.CommandType = CommandType.StoredProcedure;

                    if (isPkgMethod == true)
                    {
                        // The owner prefix is left out when the owner matches the connection's
                        // schema; owner HR, package PKG and method M give "PKG"."M" for an HR
                        // connection and "HR"."PKG"."M" otherwise.
                        if (meltalinCommandOwner == m_uilConn.OmoConn.OwnerSchemaName)
                        {
                            meltalinCommand.CommandText = String.Format("\"{0}\".\"{1}\"", meltalinCommandParent, meltalinCommandName);
                        }
                        else
                        {
                            meltalinCommand.CommandText = String.Format("\"{0}\".\"{1}\".\"{2}\"", meltalinCommandOwner, meltalinCommandParent, meltalinCommandName);
                        }
                    }
                    else
                    {
                        // The same owner rule applies to standalone procedures and functions,
                        // giving either "M" or "HR"."M".
                        if (meltalinCommandOwner == m_uilConn.OmoConn.OwnerSchemaName)
                        {
                            meltalinCommand.CommandText = String.Format("\"{0}\"", meltalinCommandName);
                        }
                        else
                        {
                            meltalinCommand.CommandText = String.Format("\"{0}\".\"{1}\"", meltalinCommandOwner, meltalinCommandName);
                        }
                    }

                    // Bind to the params by name instead of position (default) to klug around
                    // issues with MELTALIN.NET type mapping code.
                    meltalinCommand.BindByName = true;

                    // Make sure the return param is added first.
                    if (bIsFunction == true && meltalinReturnParam != null)
                    {
                        meltalinCommand.Parameters.Add(meltalinReturnParam);
                    }

                    // Hashtable enumeration order is unspecified, so the parameters can reach the
                    // command in any order; binding by name keeps each value matched to the right
                    // argument regardless.
                    foreach (DictionaryEntry param in meltalinParams)
                    {
                        meltalinCommand.Parameters.Add(param.Value);
                    }

                    // The call goes through the shared helper rather than calling ExecuteNonQuery
                    // on the command directly.
                    OracleUILHelper.ExecuteNonQuery(meltalinCommand);

                    // Walks the same sequence as the binding loop, -1 for the return value and
                    // then each wrapper, so every result lands on the wrapper that supplied it.
                    for (int iCurrParam = -1; iCurrParam < numOMOParams; iCurrParam++)
                    {
                        OracleUILParameter currUILParameter;
                        OracleParameter    currMELTALINParameter;
                        PLSQLType          currOMOParamPLSQLType;
                        object value;
                        if (iCurrParam == -1)
                        {
                            if (!bIsFunction || m_returnValue == null || meltalinReturnParam == null)
                                continue;

                            currUILParameter = m_returnValue;
                            currMELTALINParameter = meltalinReturnParam;
                            currOMOParamPLSQLType = omoReturnParamPLSQLType;
                        }
                        else
                        {
                            currUILParameter = m_parameters[iCurrParam];
                            // Parameters left to their default value were never bound, so they
                            // have no entry to read and their OutValue is left as it was.
                            if (currUILParameter.UseDefaultValueForBinding)
                            {
                                value = currUILParameter.InValue;
                                continue;
                            }

                            // Input-only wrappers do have an entry here, because the binding loop
                            // skips only those that use their default value.
                            currMELTALINParameter = meltalinParams[currUILParameter.Name] as OracleParameter;
                            currOMOParamPLSQLType = (PLSQLType)omoParamPLSQLTypes[currUILParameter.Name];
                        }

                        // Object, collection and JSON results are turned into text from the
                        // returned object itself: a wrapper's string when it is not empty, a REF's
                        // value, or a null marker for anything else.
                        if (currOMOParamPLSQLType == PLSQLType.JSON || 
                            currOMOParamPLSQLType == PLSQLType.OTHER_OBJECT_OR_COLLECTION)
                        {
                            object udtValue = currMELTALINParameter.Value;

                            if (udtValue == null)
                            {
                                value = DBNull.Value;
                            }
                            else if (udtValue is OracleUdtWrapper)
                            {
                                // An empty string from the wrapper is shown as null instead of as
                                // a blank value.
                                String udtString = udtValue.ToString();
                                if (udtString.Length > 0)
                                {
                                    value = udtString;
                                }
                                else
                                {
                                    value = DBNull.Value;
                                }
                            }
                            else if (udtValue is OracleRef)
                            {
                                // For an object reference the value reached through the REF is
                                // converted to text.
                                value = ((Oracle.DataAccess.Types.OracleRef)udtValue).Value.ToString();
                            }
                            else
                            {
                                value = DBNull.Value;
                            }
                        }
                        else
                        {
                            // Pure Input parameters echo the value that was sent. Only Output,
                            // InputOutput and return values are read back from MELTALIN.NET.
                            if (currMELTALINParameter.Direction == ParameterDirection.Input)
                            {
                                value = currUILParameter.InValue;
                            }
                            else
                            {
                                value = SrcTypeHelper.GetValueFromMELTALINParam(currOMOParamPLSQLType, currMELTALINParameter);
                            }
                        }

                        // The results keep strings, DataSets and the null marker; any array is
                        // taken to be a byte array and turned into text one character per byte.
                        if (value == DBNull.Value)
                        {
                            currUILParameter.OutValue = "<NULL>";
                        }
                        else if (value is System.Array)
                        {
                            currUILParameter.OutValue = ConvertArrayToString((byte[])value);
                        }
                        else if (value is DataSet)
                        {
                            // A DataSet is stored as the object itself instead of as text, so the
                            // results document receives the full data.
                            currUILParameter.OutValue = value;
                        }
                        else if (value.ToString().Length > 4000)
                        {
                            // We only support up to 4000 for the time being.
                            currUILParameter.OutValue = value.ToString().Substring(0, 4000);
                        }
                        else
                        {
                            currUILParameter.OutValue = value.ToString();
                        }
                    }
                    // The same command object is reused for a plain SQL statement that turns
                    // PL/SQL debugging off for the session once the results have been read.
                    meltalinCommand.Parameters.Clear();
                    meltalinCommand.CommandText = "ALTER SESSION SET PLSQL_DEBUG = FALSE";
                    meltalinCommand.CommandType = CommandType.Text;
                    meltalinCommand.Connection = conn;
                    OracleUILHelper.ExecuteNonQuery(meltalinCommand);
                }
                finally
                {
                    // Runs on both success and failure; it disposes the command and every bound
                    // parameter kept in the table.
                    meltalinCommand.Dispose();
                    meltalinCommand = null;
                    foreach (DictionaryEntry param in meltalinParams)
                    {
                        (param.Value as OracleParameter).Dispose();
                    }
                    meltalinParams.Clear();
                    omoParamPLSQLTypes.Clear();
                    meltalinParams = null;
                    omoParamPLSQLTypes = null;
                }

                // Collected after the command is disposed, because DBMS output belongs to the
                // connection's session and not to the command.
                ArrayList messageList = new ArrayList();
                
                SrcTypeHelper.GetDBMSOutPut(messageList, conn);
                // Counts only runs that reach this point, so the first successful run names its
                // results document with [1].
                m_runCount++;

                {
                    int count = messageList.Count;
                    // The begin and end markers, with a blank line inside each, are written only
                    // when the procedure produced at least one line of output.
                    if (count>0)
                    {
                        DisplayOutputMessage( OracleSVCRes.GetString( OracleRESStr.MsgConsoleOutBegin ) );
                        DisplayOutputMessage("");
                    }
                    foreach (string currMessage in messageList)
                    {
                        DisplayOutputMessage(currMessage);
                    }
                    if (count>0)
                    {
                        DisplayOutputMessage("");
                        DisplayOutputMessage(OracleSVCRes.GetString(OracleRESStr.MsgConsoleOutEnd));
                    }

                    // The success template is formatted with two zeros for its placeholders.
                    DisplayOutputMessage( String.Format( OracleSVCRes.GetString( OracleRESStr.MsgSuccess ), 0, 0) );
                    // The window is opened through a queued UI-thread call, so it may appear after
                    // the footer line has been written.
                    LaunchResultsDocWindow();
                    DisplayOutputDoneFooter();
                }
            }
            catch (System.Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUILRunDialog.ExecuteMethod",
                    string.Format("Exception when executing method {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name), 0, ex);

                DisplayOutputMessage(ex.Message);
                DisplayOutputDoneFooter();
                // OracleIntEx failures stop here after being shown in the output pane; any other
                // exception is passed on to the caller, which in PostRun shows it in a message
                // box.
                if (!(ex is OracleIntEx))
                {
                    // A message that is null or empty is replaced with the generic error text so
                    // the caller always has something to display.
                    if (ex.Message == null || ex.Message.Equals(string.Empty))
                        ex = new Exception(OracleSVCRes.GetString(OracleRESStr.ErrGeneric));
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Resets the handle first and then queues LockUIThreadHelper through InvokeIdle; once that
        /// callback runs, it blocks until UnlockUIThread sets the handle again.
        /// </summary>
        private void LockUIThread()
        {
            m_uiThreadUnlocked.Reset();
            OracleUILGlobal.VSGPkg.InvokeIdle( LockUIThreadHelper, null );
        }

        private void LockUIThreadHelper(IAsyncResult result)
        {
            // The -1 timeout waits with no limit, and passing true exits the synchronization
            // context before the wait.
            m_uiThreadUnlocked.WaitOne(-1, true);
        }

        /// <summary>
        /// Releases any callback blocked in LockUIThreadHelper; the handle stays signaled until the
        /// next LockUIThread call.
        /// </summary>
        private void UnlockUIThread()
        {
            m_uiThreadUnlocked.Set();
        }

        /// <summary>
        /// Sends the text to the UI thread as the async state; the helper reads it back from
        /// AsyncState and writes it as a header in the output pane.
        /// </summary>
        private IAsyncResult DisplayOutputHeader( string outputString ) 
        {
            IAsyncResult iar = OracleUILGlobal.VSGPkg.InvokeInUIThread( DisplayOutputHeaderHelper, outputString ); 
            return iar;
        }

        private void DisplayOutputHeaderHelper(IAsyncResult result)
        {
            string outputString = result.AsyncState as string;
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader( outputString );
        }
        /// <summary>
        /// Same pattern as the header, but the text is written as an ordinary message line; an
        /// empty string gives a blank line.
        /// </summary>
        private IAsyncResult DisplayOutputMessage( string outputString ) 
        {
            IAsyncResult iar = OracleUILGlobal.VSGPkg.InvokeInUIThread( DisplayOutputMessageHelper, outputString ); 
            return iar;
        }

        private void DisplayOutputMessageHelper(IAsyncResult result)
        {
            string outputString = result.AsyncState as string;
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( outputString );
        }

        /// <summary>
        /// Queues the "done" footer on the UI thread; the footer needs no text, so the async state
        /// is null.
        /// </summary>
        private IAsyncResult DisplayOutputDoneFooter() 
        {
            IAsyncResult iar = OracleUILGlobal.VSGPkg.InvokeInUIThread( DisplayOutputDoneFooterHelper, null ); 
            return iar;
        }

        private void DisplayOutputDoneFooterHelper(IAsyncResult result)
        {
            string outputString = result.AsyncState as string;
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }


        /// <summary>
        /// Maps a PL/SQL type to a parameter type: LOB, cursor, XML, date, timestamp and interval
        /// types set the Oracle-specific OracleDbType, and the scalar types set the generic DbType.
        /// Any type not listed ends in an exception with an empty message.
        /// </summary>
        private void SetOracleParameterType(OracleParameter meltalinParam, PLSQLType omoParamPLSQLType)
        {
            switch (omoParamPLSQLType)
            {
                case PLSQLType.NCHAR:
                    meltalinParam.OracleDbType = OracleDbType.NChar;
                    break;
                case PLSQLType.NVARCHAR2:
                    meltalinParam.OracleDbType = OracleDbType.NVarchar2;
                    break;
                case PLSQLType.CLOB:
                    meltalinParam.OracleDbType = OracleDbType.Clob;
                    break;
                case PLSQLType.NCLOB:
                    meltalinParam.OracleDbType = OracleDbType.NClob;
                    break;
                case PLSQLType.BLOB:
                    meltalinParam.OracleDbType = OracleDbType.Blob;
                    break;
                case PLSQLType.BFILE:
                    meltalinParam.OracleDbType = OracleDbType.BFile;
                    break;
                case PLSQLType.REF_CURSOR:
                    meltalinParam.OracleDbType = OracleDbType.RefCursor;
                    break;
                case PLSQLType.SYS_REFCURSOR:
                    meltalinParam.OracleDbType = OracleDbType.RefCursor;
                    break;
                case PLSQLType.XMLTYPE:
                    meltalinParam.OracleDbType = OracleDbType.XmlType;
                    break;
                case PLSQLType.DATE:
                    meltalinParam.OracleDbType = OracleDbType.Date;
                    break;
                case PLSQLType.INTERVAL_DAY_TO_SECOND:
                    meltalinParam.OracleDbType = OracleDbType.IntervalDS;
                    break;
                case PLSQLType.DSINTERVAL_UNCONSTRAINED:
                    meltalinParam.OracleDbType = OracleDbType.IntervalDS;
                    break;
                case PLSQLType.YMINTERVAL_UNCONSTRAINED:
                    meltalinParam.OracleDbType = OracleDbType.IntervalYM;
                    break;
                case PLSQLType.TIMESTAMP_UNCONSTRAINED:
                    meltalinParam.OracleDbType = OracleDbType.TimeStamp;
                    break;
                case PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED:
                    meltalinParam.OracleDbType = OracleDbType.TimeStampTZ;
                    break;
                case PLSQLType.TIME_UNCONSTRAINED:
                    meltalinParam.OracleDbType = OracleDbType.TimeStamp;
                    break;
                case PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                    meltalinParam.OracleDbType = OracleDbType.TimeStampLTZ;
                    break;
                case PLSQLType.TIMESTAMP_WITH_TIME_ZONE:
                    meltalinParam.OracleDbType = OracleDbType.TimeStampTZ;
                    break;
                case PLSQLType.TIMESTAMP:
                    meltalinParam.OracleDbType = OracleDbType.TimeStamp;
                    break;
                case PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED:
                    meltalinParam.OracleDbType = OracleDbType.TimeStampLTZ;
                    break;
                case PLSQLType.TIME_TZ_UNCONSTRAINED:
                    meltalinParam.OracleDbType = OracleDbType.TimeStampTZ;
                    break;
                case PLSQLType.INTERVAL_YEAR_TO_MONTH:
                    meltalinParam.OracleDbType = OracleDbType.IntervalYM;
                    break;
                // From here on the generic DbType is set instead, and the provider derives its own
                // Oracle type from it.
                case PLSQLType.VARCHAR2:
                    meltalinParam.DbType = DbType.String;
                    break;
                case PLSQLType.VARCHAR:
                    meltalinParam.DbType = DbType.String;
                    break;
                case PLSQLType.CHAR:
                    meltalinParam.DbType = DbType.StringFixedLength;
                    break;
                case PLSQLType.CHARACTER:
                    meltalinParam.DbType = DbType.StringFixedLength;
                    break;
                case PLSQLType.NUMBER:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.DEC:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.DECIMAL:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.NUMERIC:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.DOUBLE_PRECISION:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.FLOAT:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.REAL:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.INT:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.INTEGER:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.SMALLINT:
                    meltalinParam.DbType = DbType.Decimal;
                    break;
                case PLSQLType.PLS_INTEGER:
                    meltalinParam.DbType = DbType.Int32;
                    break;
                case PLSQLType.BOOLEAN:
                    meltalinParam.DbType = DbType.Boolean;
                    break;
                case PLSQLType.BINARY_FLOAT:
                    meltalinParam.DbType = DbType.Single;
                    break;
                case PLSQLType.BINARY_DOUBLE:
                    meltalinParam.DbType = DbType.Double;
                    break;
                case PLSQLType.BINARY_INTEGER:
                    meltalinParam.DbType = DbType.Int32;
                    break;
                case PLSQLType.NATURAL:
                    meltalinParam.DbType = DbType.UInt32;
                    break;
                case PLSQLType.NATURALN:
                    meltalinParam.DbType = DbType.UInt32;
                    break;
                case PLSQLType.POSITIVE:
                    meltalinParam.DbType = DbType.UInt32;
                    break;
                case PLSQLType.POSITIVEN:
                    meltalinParam.DbType = DbType.UInt32;
                    break;
                case PLSQLType.SIGNTYPE:
                    meltalinParam.DbType = DbType.SByte;
                    break;
                case PLSQLType.LONG:
                    meltalinParam.DbType = DbType.String;
                    break;
                case PLSQLType.RAW:
                    meltalinParam.DbType = DbType.Binary;
                    break;
                case PLSQLType.LONG_RAW:
                    meltalinParam.DbType = DbType.Binary;
                    break;
                case PLSQLType.ROWID:
                    meltalinParam.DbType = DbType.String;
                    break;
                case PLSQLType.UROWID:
                    meltalinParam.DbType = DbType.String;
                    break;
                case PLSQLType.OTHER_OBJECT:
                    meltalinParam.DbType = DbType.Object;
                    break;
                case PLSQLType.OTHER_COLLECTION:
                    meltalinParam.DbType = DbType.Object;
                    break;
                case PLSQLType.OTHER_OBJECT_OR_COLLECTION:
                    meltalinParam.DbType = DbType.Object;
                    break;
                case PLSQLType.JSON:
                    meltalinParam.DbType = DbType.Object;
                    break;
                case PLSQLType.OTHER_PACKAGE_OR_TYPE_VARIABLE:
                    meltalinParam.DbType = DbType.Object;
                    break;
                case PLSQLType.OWN_PACKAGE_OR_TYPE_VARIABLE:
                    meltalinParam.DbType = DbType.Object;
                    break;
                case PLSQLType.STRING:
                    meltalinParam.DbType = DbType.String;
                    break;

                // Reaching this case throws an exception whose message is empty.
                default:
                    throw new Exception("");
            }
        }

        /// <summary>
        /// The document is created and shown from the UI thread; any failure in the helper is
        /// logged there and does not reach ExecuteMethod.
        /// </summary>
        private void LaunchResultsDocWindow()
        {
            OracleUILGlobal.VSGPkg.InvokeInUIThread( LaunchResultsDocWindowHelper, null ); 
        }


        /// <summary>
        /// Finds the first free name of the form "&lt;method name&gt;[n]", creates a results
        /// document bound to this dialog, refreshes it and makes its view visible. Exceptions are
        /// written to the debug log and the activity log and then dropped.
        /// </summary>
        private void LaunchResultsDocWindowHelper(IAsyncResult result)
        {
            try
            {
                // first get a unique name for the results window
                string newDocName = m_methodName + "[" + m_runCount.ToString() + "]";
                OracleUILOutputDoc oracleDoc = null;
                bool bSearch = true;
                string docId = null;
                // Starting from the current m_runCount, the number rises until no open document
                // has that id; with m_runCount at 2 and "X[2]" already open, the loop moves on to
                // "X[3]" and m_runCount ends at 3.
                while (bSearch == true)
                {
                    docId = OracleUILOutputDoc.GetId(newDocName);
                    oracleDoc = (OracleUILOutputDoc)OracleUILGlobal.GetDoc(docId);

                    if (oracleDoc == null)
                    {
                        bSearch = false;
                        break;
                    }

                    // m_runCount itself is raised here, so later runs continue numbering after the
                    // last name found in use.
                    m_runCount++;
                    newDocName = m_methodName + "[" + m_runCount.ToString() + "]";
                }

                // create the new doc
                oracleDoc = new OracleUILOutputDoc(newDocName, this);

                // refreh the new document.
                oracleDoc.Refresh(true);

                // Get the doc view associated with the document.
                OracleUIVOutputDoc oracleDocView = null;
                // An existing view of the new document is reused when there is one; otherwise a
                // view is created for it.
                IList docViews = oracleDoc.GetDocViews( typeof( OracleUIVOutputDoc ) );
                if (docViews.Count>0)
                    oracleDocView = (OracleUIVOutputDoc)docViews[0];
                else
                    oracleDocView = new OracleUIVOutputDoc(oracleDoc);

                // show the document window
                oracleDocView.VSGDocView.SetVisible(true, true);
            }
            catch (System.Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILRunDialog.LaunchResultsDocWindowHelper", 
                    string.Format("Exception when trying to launch results window after executing method {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name), 0, ex);
            }
        }


        /// <summary>
        /// Rebuilds m_parameters from the OMO object's current parameter collection, one wrapper
        /// per index, and takes saved values from the cloned collection when CloneParameters
        /// reports that it did not clone. It relies on the constructor having set one of the three
        /// typed fields.
        /// </summary>
        private void CreateUILParameters()
        {
            bool cloneParams = false;
            ParameterCollection omoParams = null;
            ParameterCollection omoClonedParams = null;

            if (m_omoStoredProc != null)
            {
                cloneParams = m_omoStoredProc.CloneParameters();
                omoParams = m_omoStoredProc.Parameters;
                omoClonedParams = m_omoStoredProc.ClonedParameters;
            }
            else if (m_omoFunction != null)
            {
                cloneParams = m_omoFunction.CloneParameters();
                omoParams = m_omoFunction.Parameters;
                omoClonedParams = m_omoFunction.ClonedParameters;
            }
            else if (m_omoPkgMethod != null)
            {
                cloneParams = m_omoPkgMethod.CloneParameters();
                omoParams = m_omoPkgMethod.Parameters;
                omoClonedParams = m_omoPkgMethod.ClonedParameters;
            }

            // The array always matches the collection's current size, which is why PreRun calls
            // this again after the object's definition changes.
            int numParams = omoParams.Count;
            m_parameters = new OracleUILParameter[numParams];
            for (int iCurrParam = 0; iCurrParam < numParams; iCurrParam++)
            {
                // Every wrapper is built from the original OMO parameter; only the input value and
                // the default flag may come from the cloned collection.
                m_parameters[iCurrParam] = new OracleUILParameter(omoParams[iCurrParam]);

                // if ParameterCollection.CloneParameters returned true then the values will 
                // have already been cloned and can be read right out of the original collection.
                // if CloneParameters returned false, the values will have to be pull out of
                // the cloned collection.
                if (!cloneParams)
                {
                    m_parameters[iCurrParam].InValue    = omoClonedParams[iCurrParam].Value;
                    m_parameters[iCurrParam].UseDefaultValueForBinding = omoClonedParams[iCurrParam].UseDefaultValue;
                }
            }
        }

        /// <summary>
        /// Copies each wrapper's input value and default-value flag back into the object's cloned
        /// parameter collection by index, which is where CreateUILParameters restores them from on
        /// later runs.
        /// </summary>
        private void SaveUILParameters()
        {
            ParameterCollection omoClonedParams = null;
            
            if (m_omoStoredProc != null)
            {
                omoClonedParams = m_omoStoredProc.ClonedParameters;
            }
            else if (m_omoFunction != null)
            {
                omoClonedParams = m_omoFunction.ClonedParameters;
            }
            else if (m_omoPkgMethod != null)
            {
                omoClonedParams = m_omoPkgMethod.ClonedParameters;
            }

            // Assumes the cloned collection holds at least as many entries as m_parameters, in the
            // same order.
            int numParams = m_parameters.Length;
            for (int iCurrParam = 0; iCurrParam < numParams; iCurrParam++)
            {
                omoClonedParams[iCurrParam].Value = m_parameters[iCurrParam].InValue;
                omoClonedParams[iCurrParam].UseDefaultValue = m_parameters[iCurrParam].UseDefaultValueForBinding;
            }
        }

        /// <summary>
        /// Gets ready for one run: rebuilds the wrappers when the definition has changed, stops
        /// with a warning when a parameter type is unsupported, and builds the input dialog only
        /// when some parameter takes a value. When nothing needs input, UIVDialog is left as it is.
        /// </summary>
        protected override void PreRun()
        {
            // Make sure our omo object is valid.
            if (m_omoStoredProc == null && m_omoFunction == null && m_omoPkgMethod == null)
            {
                return;
            }

            // Attempt to reload our parameters in case the method has been changed.
            bool bRefresh = false;
            DateTime objLastDDLTime = DateTime.MinValue;            

            // Check for a change in modify date of the parent
            if(m_omoPkgMethod != null) 
            { 
                // For package methods the package's modify time is compared, as in the
                // constructor, so any recompile of the package triggers a rebuild.
                objLastDDLTime = ((Package)m_omoPkgMethod.Parent).ModifyDateTime;
                if (!objLastDDLTime.Equals(m_lastDDLTime))
                {
                    m_lastDDLTime = objLastDDLTime;
                    m_bIsOmoObjectRefreshed = true;
                    bRefresh = true;
                }
            }            

            // Check for a change in the modify date of the Stored Proc
            else if(m_omoStoredProc != null) 
            { 
                objLastDDLTime = ((Oracle.Management.Omo.SourceTypeBase) m_omoStoredProc).ModifyDateTime;
                if (!objLastDDLTime.Equals(m_lastDDLTime))
                {
                    m_lastDDLTime = objLastDDLTime;
                    m_bIsOmoObjectRefreshed = true;
                    bRefresh = true;
                }
            }            

            // Check for a change in the modify date of the function
            else if(m_omoFunction != null) 
            { 
                objLastDDLTime = ((Oracle.Management.Omo.SourceTypeBase) m_omoFunction).ModifyDateTime;
                if (!objLastDDLTime.Equals(m_lastDDLTime))
                {
                    m_lastDDLTime = objLastDDLTime;
                    m_bIsOmoObjectRefreshed = true;
                    bRefresh = true;
                }
            }            

            // After a rebuild the return wrapper is recreated as well, so a function whose return
            // type changed gets a wrapper built from its new definition.
            if (bRefresh)
            {
                CreateUILParameters();

                // Cleared first, so that a procedure or a package method that is no longer a
                // function ends up with no return wrapper.
                m_returnValue = null;
                if (m_omoFunction != null && m_omoFunction.ReturnValue != null)
                {
                    m_returnValue = new OracleUILParameter(m_omoFunction.ReturnValue);
                }
                else if (m_omoPkgMethod != null && m_omoPkgMethod.MethodType == MethodType.Function
                    && m_omoPkgMethod.ReturnValue != null)
                {
                    m_returnValue = new OracleUILParameter(m_omoPkgMethod.ReturnValue);
                }
            }

            // first check to make sure we've been given some parameters.
            if (m_parameters != null && m_parameters.Length > 0)
            {
                // check to see we have any in parameters at all.
                int iNumInParams = 0;
                bool bIsParameterTypeUnsupported = false;
                string unsupportedParameterTypeName = string.Empty;
                bool bRefCursorExists = false;

                // Stops at the first unsupported parameter, so both flags describe that parameter
                // and the input count covers only the parameters before it.
                foreach(OracleUILParameter parameter in m_parameters)
                {
                    // Check to determine if at least one of the parameters types are unsupported
                    // Added for bug 6764462 and 6621531
                    bIsParameterTypeUnsupported = !parameter.IsSupportedType;
                    // Overwritten on every pass, so after the loop it reports whether the last
                    // parameter examined is a ref cursor, not whether any of them is.
                    bRefCursorExists = parameter.IsRefCursor;

                    if (bIsParameterTypeUnsupported)
                    {
                        unsupportedParameterTypeName = parameter.Type;
                        break;
                    }

                    // Ref cursors and output-only parameters take no value; with parameters IN a,
                    // OUT b and a ref cursor c, only a is counted and the count is 1.
                    if ((bRefCursorExists == false) &&
                        (ParameterDirection.Output != parameter.ParameterDirection))
                    {
                        iNumInParams += 1;
                    }
                }

                // Run reads this flag to treat the whole run as cancelled without showing any
                // dialog.
                m_bIsNotSupportedDataType = bIsParameterTypeUnsupported;
                // if parameters are unsupported, we just want to popup a message box informing
                // the user.  We don't want continue on.
                if (m_bIsNotSupportedDataType)
                {
                    // The message depends on whether the unsupported parameter is a ref cursor,
                    // and the type name of that parameter is appended after a space.
                    if (bRefCursorExists)
                        OracleUILGlobal.VSGPkg.ShowMessageBox(this.MethodName, OracleSVCRes.GetString(OracleRESStr.MsgCannotRunMethod) + " " + unsupportedParameterTypeName, 0,
                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    else
                        OracleUILGlobal.VSGPkg.ShowMessageBox(this.MethodName, OracleSVCRes.GetString(OracleRESStr.MsgCannotRunMethodAllParams) + " " + unsupportedParameterTypeName, 0,
                            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    return;
                }
                // if we do have in paramters, bring up the dialog for these.
                else if (iNumInParams > 0)
                {
                    // A fresh dialog is built on every run so that it shows the current wrappers,
                    // including any rebuilt after a definition change.
                    m_uivRunDlg = null;
                    m_uivRunDlg = new OracleUIVRunDialog(this);
                    UIVDialog = m_uivRunDlg;
                }
            }
        }
        /// <summary>
        /// Drives one run end to end: PreRun, then a dialog result that is either forced or
        /// obtained from the dialog, then PostRun. When the run ends cancelled, an OracleIntEx of
        /// type UserCancel is thrown to signal it.
        /// </summary>
        public override void Run()
        {
            // Cleared first so that a cancel left over from a previous run does not make this one
            // throw.
            SetCancelled(false);
            PreRun();
            DialogResult result;
            // An unsupported type forces Cancel, which makes PostRun mark the run cancelled, so
            // Run throws UserCancel after the warning box.
            if (m_bIsNotSupportedDataType)
            {
                // if one of the paramters was not of a supported type
                // we'll cancel.
                result = DialogResult.Cancel;
            }
            else if(UIVDialog == null )
            {
                // if we didn't pop-up any dialog, we want to continue like
                // it was okay.
                result = DialogResult.OK;
            }
            else
            {
                // otherwise, we'll deal with the result we get.
                result = UIVDialog.ShowDialog(OracleUILGlobal.VSGPkg.DialogParent);
            }

            // PostRun sets the cancelled flag on any non-OK result and also when ExecuteMethod
            // throws.
            PostRun(result);
            if (Cancelled)
                throw new OracleIntEx(OracleIntExType.UserCancel);
        }
        /// <summary>
        /// On OK, saves the entered values and runs the method unless ExplicitlyExecuteMethod is
        /// set; any other result marks the run cancelled.
        /// </summary>
        protected override void PostRun(DialogResult result)
        {
            // Values are saved before execution, so they are kept even when the call then fails.
            if (result == DialogResult.OK)
            {
                // save the latest values in the UILOracleParamters first.
                this.SaveUILParameters();

                // and now execute the method, unless we've explicitly said we don't want
                // to execute the mehtod in this call.
                if (!this.m_explicitlyExecuteMethod)
                {
                    try
                    {
                        ExecuteMethod();
                    }
                    catch (Exception ex)
                    {
                        OracleSVCDbg.WriteLine(ex);
                        if (!(ex is OracleIntEx))
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                                "OracleUILRunDialog.PostRun", string.Format("Exception in PostRun method for Run dialog {0}", this.Caption), 0, ex);
                            
                            OracleUILGlobal.VSGPkg.ShowMessageBox(
                              this.Caption, ex.Message, 0,
                              OracleVSGMsgBoxBtns.Ok, 
                              OracleVSGMsgBoxBtn.Ok, 
                              OracleVSGMsgBoxIcon.NoIcon
                              );
                        }
                        // A failed execution is treated as a cancel, so Run ends with UserCancel
                        // after the error has been shown.
                        SetCancelled(true);
                    }
                }
            }
            else
            {
                SetCancelled(true);
            }
        }

        /// <summary>
        /// Maps each byte to the character with the same code, 0 to 255, so the bytes 0x48 0x69
        /// become "Hi"; no text encoding is applied.
        /// </summary>
        private string ConvertArrayToString(byte[] byteArrParam) {
            StringBuilder str = new StringBuilder(byteArrParam.Length);
            foreach(byte b in byteArrParam) {
                str.Append( Convert.ToChar(b) );
            }
            return str.ToString();
        }

        /// <summary>
        /// When set to true, PostRun stores the entered values but does not execute the method, so
        /// the caller has to call ExecuteMethod itself.
        /// </summary>
        internal bool ExplicitlyExecuteMethod
        {
            get
            {
                return (m_explicitlyExecuteMethod);
            }
            set
            {
                m_explicitlyExecuteMethod = value;
            }
        }
    }
}
