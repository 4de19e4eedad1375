/*
 * Runs a PL/SQL stored procedure, standalone function or package method taken from a database
 * object model, and turns the results into output-pane text, a result document and data provider
 * config XML. The constructor records which of the three kinds it was given, builds the UI
 * parameter list and restores values cached on the connection. When the dialog closes with OK,
 * PostRun writes edited values back to cloned object-model parameters and the connection cache,
 * then calls ExecuteMethod unless ExplicitlyExecuteMethod is set. ExecuteMethod binds parameters
 * by name, runs the call and collects implicit result sets and out values. It then queues output
 * messages and the results window onto the UI thread. ProcessParameterSelection later sorts
 * parameters and implicit result sets and sends them through GetConfig and GetDbProviderConfig to
 * build XML, which AddXMLConfigToVSProjects merges into the app.config or web.config files of the
 * active projects.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Data;

using System.Security.Permissions;
using System.Threading;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools;
using System.ComponentModel.Design;
using System.Xml;
using Oracle.Management.Omo;
using EnvDTE;
using System.Windows.Forms;
using System.Collections;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// UIL Parameter Dialog
    /// </summary>
    public sealed class OracleUILRunDialog : OracleUILParamDialog
    {
        /// <summary>
        /// The object the dialog runs; ExecuteMethod and the config builders read its name, owner,
        /// parent and parameters, while the typed fields below record which kind it is.
        /// </summary>
        private OmoObject m_omoObject = null;

        //only one of the following is valid at a given time, all are null when not shown in the UI
        private StoredProcedure m_omoStoredProc = null;
        private Oracle.Management.Omo.Function m_omoFunction = null;
        private PackageMethod m_omoPkgMethod = null;
        /// <summary>
        /// UI wrapper for the return value, built only for functions; ExecuteMethod binds it at
        /// index -1 and stores its out value there.
        /// </summary>
        private OracleUILPLSQLParameter m_returnValue = null;

        /// <summary>
        /// Connection wrapper supplying the default DbConnection, the schema name used in command
        /// text, the server version, the parameter cache and the data provider used for config XML.
        /// </summary>
        private OracleUILConn m_uilConn = null;

        /// <summary>
        /// Counts completed runs; LaunchResultsDocWindowHelper uses it to number result documents
        /// and may raise it further to avoid a document ID that is already open.
        /// </summary>
        private int m_runCount = 0;
        /// <summary>
        /// Signalled while the UI thread is free; LockUIThread resets it and UnlockUIThread sets it
        /// again.
        /// </summary>
        private ManualResetEvent m_uiThreadUnlocked = null;

        /// <summary>
        /// Display name built by the constructor as owner[.package].method@connection, for example
        /// HR.EMP_PKG.GET_EMP@DEV for a package method on connection DEV.
        /// </summary>
        private string  m_methodName = String.Empty;

        /// <summary>
        /// Records the object's kind in one of the typed fields before calling CreateUILParameters,
        /// which picks its source by whichever of those fields is non-null, so that assignment must
        /// come first. Object types other than the three leave every typed field null, so no
        /// parameters or return value are built here.
        /// </summary>
        public OracleUILRunDialog(OmoObject omoObject, OracleUILConn uilConn)
        {
            m_omoObject = omoObject;
            m_uilConn = uilConn;

            string connName = uilConn.Name;

            if (omoObject is PackageMethod)
            {
                m_omoPkgMethod = (PackageMethod)omoObject;
                m_methodName = m_omoPkgMethod.OwnerSchemaName + "." + m_omoPkgMethod.Parent.Name + "." + m_omoPkgMethod.Name + "@" + connName;

                // m_parameters is inherited; it is built here only when it is still null.
                if (m_parameters == null)
                {
                    CreateUILParameters();
                }

                
                // For package methods a return value exists only when MethodType is Function;
                // IsFunction is set even when the object model reports no ReturnValue, and
                // m_returnValue then stays null.
                if (m_returnValue == null)
                {
                    if (m_omoPkgMethod.MethodType == MethodType.Function)
                    {
                        if (m_omoPkgMethod.ReturnValue != null)
                        {
                            m_returnValue = new OracleUILPLSQLParameter(m_omoPkgMethod.ReturnValue);
                        }
                        IsFunction = true;
                    }
                }
            }
            else if (omoObject is StoredProcedure)
            {
                m_omoStoredProc = (StoredProcedure)omoObject;
                m_methodName = m_omoStoredProc.OwnerSchemaName + "." + m_omoStoredProc.Name + "@" + connName;

                if (m_parameters == null)
                {
                    CreateUILParameters();
                }
            }
            else if (omoObject is Function)
            {
                m_omoFunction = (Function)omoObject;
                m_methodName = m_omoFunction.OwnerSchemaName + "." + m_omoFunction.Name + "@" + connName;

                if (m_parameters == null)
                {
                    CreateUILParameters();
                }

                if (m_returnValue == null)
                {
                    if (m_omoFunction.ReturnValue != null)
                    {
                        m_returnValue = new OracleUILPLSQLParameter(m_omoFunction.ReturnValue);
                    }
                }

                IsFunction = true;
            }

            // Restores values entered in earlier runs. The cache key is owner, package name,
            // method name, IsFunction and overload; standalone procedures and functions use an
            // empty package name and the overload "0". PostRun stores values under the same key.
            if (uilConn != null)
            {
                if (m_omoPkgMethod != null)
                    uilConn.FillValuesFromUilParametersCache(m_parameters, m_omoPkgMethod.OwnerSchemaName, m_omoPkgMethod.Parent.Name, m_omoPkgMethod.Name, IsFunction, m_omoPkgMethod.Overload);
                else
                    uilConn.FillValuesFromUilParametersCache(m_parameters, m_omoObject.OwnerSchemaName, String.Empty, m_omoObject.Name, IsFunction, "0");
            }

            // The caption format is chosen by kind and filled with m_methodName.
            if (IsFunction)
                this.Caption = String.Format(OracleSVCRes.GetString(OracleRESStr.CaptionRunFunction), m_methodName);
            else
                this.Caption = String.Format(OracleSVCRes.GetString(OracleRESStr.CaptionRunStoredProcedure), m_methodName);

            // Created signalled, so a LockUIThreadHelper callback passes straight through until
            // LockUIThread first resets it.
            m_uiThreadUnlocked = new ManualResetEvent(true);
        }

        /// <summary>
        /// Null for procedures and for functions whose object model reports no return value;
        /// otherwise it is the UI parameter bound first during execution.
        /// </summary>
        internal OracleUILPLSQLParameter ReturnValue
        {
            get
            {
                return m_returnValue;
            }
        }

        /// <summary>
        /// Returns the collection of implicit refcursors for this method
        /// </summary>
        internal Dictionary<string, ImplicitRSData> ImplicitRefCursors
        {
            // Null until a run returns implicit result sets; each such run replaces the
            // dictionary, while a run returning none keeps the previous one.
            get
            {
                return m_implicitRefCursors;
            }
        }

        /// <summary>
        /// Qualified name of the method including the connection name
        /// </summary>
        internal string MethodName
        {
            get
            {
                return m_methodName;
            }
        }

        /// <summary>
        /// Execute the OmoObject as a stored procedure or a function
        /// </summary>       
        internal void ExecuteMethod()
        {
            // Passing null makes the overload fall back to the dialog connection's MeltalinConn.
            ExecuteMethod(null);
        }

        /// <summary>
        /// Execute the OmoObject as a stored procedure or a function
        /// Use parameter passed in
        /// </summary>     
        ///  <param name="conn">Connection to use for execution</param>  
        internal void ExecuteMethod(DbConnection conn)
        {
            // Works in three phases. While the UI thread is held, DbParameters are built from the
            // object model and the UI values. The command is then executed with parameters bound
            // by name, and out values are copied back. Finally DBMS output, a success line and the
            // results window are sent to the UI thread. The early return for objects not in the
            // database produces no output at all.
            try
            {
                bool isFunction;
                bool isPkgMethod =false;
                string methodName;
                string packageName = null;
                string ownerName;
                int parameterCount;
                DbParameter returnParameter = null; //the return parameter for functions
                PLSQLType returnPLSQLType= PLSQLType.PLS_INTEGER;   //the return parameter PL/SQL type
                // Holds only the parameters that are actually bound, so defaulted inputs are
                // absent; the second parameter pass relies on that absence.
                Hashtable parametersMap = new Hashtable();  //key is parameter name, value is DbParameter
                Hashtable outPLSQLTypesMap = new Hashtable();  //key is parameter name, value is PL/SQL INOUT Type

                // A null argument means the dialog's own connection is used.
                if (conn == null)
                {
                    conn = m_uilConn.MeltalinConn;
                }


                // Provider helper for this connection; it builds parameters and commands and reads
                // implicit cursors and DBMS output.
                DbProvider dbProvider = DbProvider.GetInstance(conn);

                //lock to allow the Run Window to pop up
                LockUIThread();

                // Everything that reads the object model runs between LockUIThread and the finally
                // below, which unlocks the UI thread even on the early return or an exception.
                try
                {
                    // Objects absent from the database return here without any output; the finally
                    // still unlocks the UI thread.
                    if (m_omoObject.State == Oracle.Management.Omo.ObjectState.NotInDatabase)
                        return;

                    // The object is initialised lazily, before its Parameters and ReturnValue are
                    // read.
                    if (!m_omoObject.IsInitialized)
                        m_omoObject.Initialize();

                    ParameterCollection parameters;
                    Oracle.Management.Omo.Parameter functionReturnValue = null;

                    // Collects the parameter collection, return value and kind flags from
                    // whichever object-model type is present.
                    if (m_omoObject is StoredProcedure)
                    {
                        StoredProcedure proc = m_omoObject as StoredProcedure;
                        parameters = proc.Parameters;
                        functionReturnValue = null;
                        isFunction = false;
                        isPkgMethod = false;
                        parameterCount = proc.ParameterCount;
                    }
                    else if (m_omoObject is Oracle.Management.Omo.Function)
                    {
                        Oracle.Management.Omo.Function func = m_omoObject as Oracle.Management.Omo.Function;
                        parameters = func.Parameters;
                        functionReturnValue = func.ReturnValue;
                        isFunction = true;
                        isPkgMethod = false;
                        parameterCount = func.ParameterCount;
                    }
                    else
                    {
                        PackageMethod packageMethod = m_omoObject as PackageMethod;
                        parameters = packageMethod.Parameters;
                        isFunction = (packageMethod.MethodType == MethodType.Function);
                        isPkgMethod = true;

                        // For a function, get the return value
                        if (isFunction)
                        {
                            functionReturnValue = packageMethod.ReturnValue;
                        }
                        else
                        {
                            functionReturnValue = null;
                        }
                        parameterCount = packageMethod.ParameterCount;
                    }
                    methodName = m_omoObject.Name;
                    // Standalone objects have no parent, which gives an empty package name;
                    // packageName reaches the command text only for package methods.
                    if (m_omoObject.Parent == null)
                    {
                        packageName = String.Empty;
                    }
                    else
                    {
                        packageName = m_omoObject.Parent.Name;
                    }
                    ownerName = m_omoObject.OwnerSchemaName;

                    //the list should be ordered by PARAMETER_ID
                    //the return value, if present, is always first
                    int paramCount = parameters.Count;
                    // For -1, we do the return value. For all else, we do the presented parameter list.
                    for (int i = -1; i < paramCount; i++)
                    {
                        // Index -1 stands for the return value, which is bound ahead of the
                        // declared parameters and skipped for procedures or when either the UI or
                        // the object-model return value is missing. Indexes from 0 read
                        // m_parameters[i] by position, which works because CreateUILParameters
                        // built that array from the same collection in the same order.
                        OracleUILPLSQLParameter curParameter = null;
                        Oracle.Management.Omo.Parameter curOmoParameter = null;

                        // Find the correct parameter Value.  Set up DB parameter.  Value is then populated on execution.
                        if (i == -1)
                        {
                            // Return always goes at the front if it is present
                            if (!isFunction || m_returnValue == null || functionReturnValue == null)
                                continue;

                            curParameter = m_returnValue;
                            curOmoParameter = functionReturnValue;
                        }
                        else
                        {
                            curParameter = (OracleUILPLSQLParameter)m_parameters[i];
                            // The collection is keyed by quoted name, so UI parameter P_ID is
                            // looked up as "P_ID" with the double quotes included.
                            curOmoParameter = parameters[String.Format("\"{0}\"", curParameter.Name)];
                        }
                        // A defaulted parameter is skipped only when it is pure Input; InputOutput
                        // and Output parameters are bound even when the default flag is set.
                        // Skipped parameters never enter parametersMap, so the command leaves them
                        // out.
                        bool bUseDefaultValue = curParameter.UseDefaultValueForBinding && curOmoParameter.Direction == ParameterDirection.Input;
                        if (bUseDefaultValue == false)
                        {
                            //otherwise we use DEFAULT in the stored procedure/function

                            //get the DbParameter
                            System.Data.Common.DbParameter curDbParameter = dbProvider.GetMELTALINParamFromOmoParam(curOmoParameter);

                            //we have to set the value again after creating the DBParameter 
                            //because of the question of whether it's null or empty
                            if (curOmoParameter.Direction == ParameterDirection.Input || curOmoParameter.Direction == ParameterDirection.InputOutput)
                            {
                                // The provider-created parameter is overwritten with InValue for
                                // the Input and InputOutput directions; Output and return
                                // parameters keep what the provider set.
                                curDbParameter.Value = curParameter.InValue;
                            }
                        
                            // Size and value are adjusted for this connection and for the server
                            // version held by m_uilConn.
                            OracleUILParameter.SetOracleParamSizeAndValue(curDbParameter, conn, m_uilConn.DBVersion);

                            if (i == -1)
                            {
                                // The return parameter is kept out of parametersMap so it can be
                                // added to the command first and read back at index -1.
                                returnParameter = curDbParameter;
                                returnPLSQLType = curOmoParameter.DataType.PLSQLType;
                            }
                            else
                            {
                                // Hashtable.Add throws ArgumentException if two parameters share a
                                // name; the outer catch then reports it.
                                parametersMap.Add(curParameter.Name, curDbParameter);
                                outPLSQLTypesMap.Add(curParameter.Name, curOmoParameter.DataType.PLSQLType);
                            }
                        }//if (!curParameter.UseDefaultValueForBinding)
                    }
                }
                finally
                {
                    UnlockUIThread();
                }


                // Execute the stored procedure or function
                DisplayOutputHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgExecuting), isFunction ? OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc) : OracleSVCRes.GetString(OracleRESStr.NodeTypeProc), m_methodName));

                // DBMS output is enabled on this session before the call so that lines the routine
                // writes can be read by GetDBMSOutPut afterwards. The cast needs an ODP.NET
                // OracleConnection; any other connection type throws and ends in the catch below.
                Management.Omo.SrcTypeHelper.EnableDBMSOuts((Oracle.DataAccess.Client.OracleConnection)conn);

                DbCommand comm = dbProvider.CreateDbProviderCommand();

                // Statement caching is turned off for this one-off command.
                dbProvider.SetDbProviderCommandAddToStatementCache(comm, false);


                try
                {
                    comm.Connection = conn;
                    comm.CommandType = CommandType.StoredProcedure;
                    if (isPkgMethod)
                    {
                        // The owner is left out when it matches the connection's own schema. Names
                        // are double-quoted, so they are used exactly as the object model spells
                        // them: owner SCOTT, package EMP_PKG and method GET give "EMP_PKG"."GET"
                        // on a SCOTT connection and "SCOTT"."EMP_PKG"."GET" on any other.
                        if (ownerName == m_uilConn.OmoConn.OwnerSchemaName)
                        {
                            comm.CommandText = String.Format("\"{0}\".\"{1}\"", packageName, methodName);
                        }
                        else
                        {
                            comm.CommandText = String.Format("\"{0}\".\"{1}\".\"{2}\"", ownerName, packageName, methodName);
                        }
                    }
                    else
                    {
                        if (ownerName == m_uilConn.OmoConn.OwnerSchemaName)
                        {
                            comm.CommandText = String.Format("\"{0}\"", methodName);
                        }
                        else
                        {
                            comm.CommandText = String.Format("\"{0}\".\"{1}\"", ownerName, methodName);
                        }
                    }

                    // Binding by name makes the command independent of the order in which
                    // parameters are added, which matters because Hashtable enumeration order is
                    // unspecified.
                    dbProvider.SetDbProviderCommandBindByName(comm, true);

                    if (isFunction)
                    {
                        if (returnParameter != null)
                            comm.Parameters.Add(returnParameter);
                    }

                    foreach (DictionaryEntry curParameter in parametersMap)
                    {
                        comm.Parameters.Add(curParameter.Value);
                    }

                    OracleUILHelper.ExecuteNonQuery(comm);

                   
                    // Implicit result sets returned by the call, if any; a null result leaves
                    // m_implicitRefCursors from the previous run in place.
                    List<object> implicitResultsets = dbProvider.GetDbProviderImplicitRefCursors(comm);

                    if (null != implicitResultsets)
                    {
                        // Keys are the localized label, a space and a 1-based number, and each
                        // entry stores the negated number as its ordinal. For the second set the
                        // key is "<label> 2", the ordinal is -2, and the data is read from
                        // implicitResultsets[1].
                        m_implicitRefCursors = new Dictionary<string, ImplicitRSData>();
                        const int startI = 1;
                        // Start the count at 1
                        int I = startI;
                        for (I = startI; I <= implicitResultsets.Count; I++)
                        {
                            StringBuilder outputString = new StringBuilder();
                            outputString.Append(OracleSVCRes.GetString(OracleRESStr.ImplicitResultSet));
                            outputString.Append(" ");
                            outputString.Append(I);

                            DataSet explicitImplicitSet = Oracle.VsDevTools.OracleUILParameter.GetDataSetFromOracleRefCursor(implicitResultsets[I-startI], conn);
                            m_implicitRefCursors.Add(outputString.ToString(), new ImplicitRSData((Decimal)(-I), explicitImplicitSet));
                        }
                    }


                    // Re-walk the parameters, determining DirectionValue, as well as setting out values.  
                    // We are not passing back the parameters out from Execute, because this has been shown by
                    // testing to be wildly inaccurate in scenarios involving the method returning REFCURSORS
                    for (int i = -1; i < m_parameters.Length; i++)
                    {
                        // Second pass over m_parameters, again starting at -1 for the return
                        // value; values are read from the DbParameters built in the first pass
                        // after execution.
                        OracleUILPLSQLParameter curParameter = null;
                        DbParameter curDbParameter = null;
                        PLSQLType curPlsqlType;

                        if (i == -1)
                        {
                            // Return value always goes at the front
                            if (!isFunction || m_returnValue == null || returnParameter == null) 
                                continue;

                            curParameter = m_returnValue;
                            curDbParameter = returnParameter;
                        }
                        else
                        {
                            curParameter = (OracleUILPLSQLParameter)m_parameters[i];

                            // Defaulted inputs were never bound, so there is no DbParameter to
                            // read and their OutValue stays as it was.
                            if (curParameter.UseDefaultValueForBinding && !parametersMap.ContainsKey(curParameter.Name))
                            {
                                //get the current runtime value
                                object inValue = curParameter.InValue;
                                continue; 
                            }

                            // Looked up by name in the maps filled during the first pass.
                            curDbParameter = parametersMap[curParameter.Name] as DbParameter;
                            curPlsqlType = (PLSQLType)outPLSQLTypesMap[curParameter.Name];
                        }

                        // Input parameters get no OutValue. Every other direction, including the
                        // return value, is read through GetParamOutValue, and DBNull is replaced
                        // by strNull for display.
                        if (curDbParameter.Direction == ParameterDirection.Input)
                        {
                            curDbParameter.Value = curParameter.InValue;
                        }
                        else
                        {
                            object curOutValue = curParameter.GetParamOutValue(curDbParameter, conn);
                            if (curOutValue == System.DBNull.Value) curOutValue = strNull;

                            curParameter.OutValue = curOutValue;
                            // Clearing the flag makes GenerateRefCursorConfigForParameter rebuild
                            // the config from the new OutValue instead of returning early with the
                            // previous run's XML.
                            curParameter.ODPconfigGenerated = false;
                        }
                    }
                    // Turn off debugging on the connection
                    if (OracleUILGlobal.VSGPkg.IsDebuggerRunning)
                    {
                        // The same command object is reused as a text command; its parameters are
                        // cleared first because the ALTER SESSION statement takes none.
                        comm.Parameters.Clear();
                        comm.CommandText = "ALTER SESSION SET PLSQL_DEBUG = FALSE";
                        comm.CommandType = CommandType.Text;
                        comm.Connection = conn;

                        OracleUILHelper.ExecuteNonQuery(comm);
                    }
                }
                finally
                {
                    // Runs even when execution fails: it disposes the command and, through the
                    // provider, each parameter in parametersMap.
                    comm.Dispose();
                    comm = null;
                    foreach (DictionaryEntry curParameter in parametersMap)
                    {
                        dbProvider.DisposeDbProviderParameter(curParameter.Value as DbParameter);
                    }
                    parametersMap.Clear();
                    outPLSQLTypesMap.Clear();
                    parametersMap = null;
                    outPLSQLTypesMap = null;
                }
                // Done with execution.  Show output.

                ArrayList dbmsOutStrings = new ArrayList();
                // Read after the command is disposed, from the session output enabled by
                // EnableDBMSOuts.
                dbProvider.GetDBMSOutPut(dbmsOutStrings, conn);


                // Counted only on success, before LaunchResultsDocWindow reads it for the document
                // ID and name.
                m_runCount++;

                int count = dbmsOutStrings.Count;

                // The begin and end markers, each padded with a blank line, appear only when at
                // least one output line came back.
                if (count > 0)
                {
                    DisplayOutputMessage(OracleSVCRes.GetString(OracleRESStr.MsgConsoleOutBegin));
                    DisplayOutputMessage(""); //new line
                }

                foreach (string str in dbmsOutStrings)
                {
                    DisplayOutputMessage(str);
                }

                if (count > 0)
                {
                    DisplayOutputMessage("");
                    DisplayOutputMessage(OracleSVCRes.GetString(OracleRESStr.MsgConsoleOutEnd));
                }

                //We should always show success if there are no exceptions, because that's the only reason it won't run (ex. bad params)
                DisplayOutputMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                // Queued to the UI thread; it reads m_runCount, which was just incremented.
                LaunchResultsDocWindow();

                //Don't add a new line here, so SQL Result string is the only thing at the end
                DisplayOutputDoneFooter();
            }
            catch (Exception ex)
            {
                // Failures are logged, shown in the output pane and closed with the footer. An
                // OracleIntEx stops here. Any other exception is rethrown to the caller, with an
                // empty message replaced by a generic resource string, and PostRun catches it.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILRunDialog.ExecuteMethod", String.Format("Exception when executing method {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name), 0, ex);
                DisplayOutputMessage(ex.Message);
                DisplayOutputDoneFooter();
                if (ex is OracleIntEx == false)
                {
                    //Wrap exception in case it doesn't originate in our code
                    if (ex.Message == null || ex.Message.Equals(String.Empty))
                    {
                        ex = new Exception(OracleSVCRes.GetString(OracleRESStr.ErrGeneric));
                    }

                    throw ex;
                }
            }
        }

        /// <summary>
        /// Reset must come before InvokeIdle: the queued LockUIThreadHelper then parks the UI
        /// thread on the event during idle processing until UnlockUIThread signals it. If the
        /// callback only runs after the unlock, it passes straight through.
        /// </summary>
        private void LockUIThread()
        {
            m_uiThreadUnlocked.Reset();
            // The method to register the delegate call on the UI Thread.  Note that "BeginInvoke" is used to access the IDLE thread on UI
            OracleUILGlobal.VSGPkg.InvokeIdle(new AsyncCallback(LockUIThreadHelper), null);
        }

        // This call possibly gets executed asynchronously by the UI Thread so we simply return.  The calling thread will be caught by the ManualResetEvent.WaitOne()
        private void LockUIThreadHelper(IAsyncResult result)
        {
            // -1 waits with no timeout; the true argument exits the synchronization context before
            // the wait.
            m_uiThreadUnlocked.WaitOne(-1, true);
        }
        //This is called from the stored procedure execute thread
        private void UnlockUIThread()
        {
            // The event stays signalled, so later helper calls return at once until the next
            // Reset.
            m_uiThreadUnlocked.Set();
        }

        /// <summary>
        /// Log the fact that we are in the process of executing an SP/Function. NOTE: We do not Async
        /// our sniff here, as the call to the VSGPkg causes us to return with a connection in use at the next
        /// DB call (even though this connection is not in use by any other thread).
        /// </summary>
        /// <param name="outputString">Title string</param>
        /// <returns>IAsyncResult</returns>
        private IAsyncResult DisplayOutputHeader(String outputString)
        {
            IAsyncResult result =
            OracleUILGlobal.VSGPkg.InvokeInUIThread(new AsyncCallback(DisplayOutputHeaderHelper), outputString);
            return result;
        }

        /// <summary>
        /// DisplayOutputHeader helper
        /// </summary>
        /// <param name="result">IAsyncResult</param>
        private void DisplayOutputHeaderHelper(IAsyncResult result)
        {
            // The text arrives as AsyncState; a state that is not a string becomes null here.
            String outputString = result.AsyncState as String;
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(outputString);
        }

        /// <summary>
        /// Show output message to the Oracle output window pane
        /// </summary>
        /// <param name="outputString">The message to show</param>
        /// <returns>IAsyncResult</returns>
        private IAsyncResult DisplayOutputMessage(String outputString)
        {
            IAsyncResult result =
            OracleUILGlobal.VSGPkg.InvokeInUIThread(new AsyncCallback(this.DisplayOutputMessageHelper), outputString);
            return result;
        }

        /// <summary>
        /// DisplayOutputMessageHelper
        /// </summary>
        /// <param name="result">IAsyncResult</param>
        private void DisplayOutputMessageHelper(IAsyncResult result)
        {
            String outputString = result.AsyncState as String;
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(outputString);
        }

        /// <summary>
        /// Output message that we are done processing the SP/Function
        /// </summary>
        /// <returns>N/A</returns>
        private IAsyncResult DisplayOutputDoneFooter()
        {
            IAsyncResult result =
            OracleUILGlobal.VSGPkg.InvokeInUIThread(new AsyncCallback(this.DisplayOutputDoneFooterHelper), null);
            return result;
        }

        /// <summary>
        /// Output helper
        /// </summary>
        /// <param name="result">N/A</param>
        private void DisplayOutputDoneFooterHelper(IAsyncResult result)
        {
            IAsyncResult asyncResult = result.AsyncState as IAsyncResult;
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
        }

        /// <summary>
        /// Queues window creation on the UI thread and drops the IAsyncResult.
        /// </summary>
        private void LaunchResultsDocWindow()
        {
            IAsyncResult result =
            OracleUILGlobal.VSGPkg.InvokeInUIThread(new AsyncCallback(LaunchResultsDocWindowHelper), null);
        }

        /// <summary>
        /// Builds a document ID from the method's parent document ID, m_runCount and a [RESULT]
        /// suffix, raising m_runCount until no open document has that ID. For example, with
        /// m_runCount at 3 and "...[3][RESULT]" already open, the count becomes 4 and the window is
        /// named m_methodName plus "[4]". Errors are only logged, since this runs as a UI-thread
        /// callback with no caller to report to.
        /// </summary>
        private void LaunchResultsDocWindowHelper(IAsyncResult result)
        {
            try
            {
                String parentDocId = OracleUILMethodDoc.GetDocId(m_uilConn, m_omoObject);
                string docId = String.Empty;
                OracleUILOutputDoc docOutput = null;
                //Bump the DocID until we find one that's not in the RDT
                while (true)
                {
                    docId = String.Format("{0}[{1}]{2}", parentDocId, m_runCount, "[RESULT]");
                    docOutput = (OracleUILOutputDoc)OracleUILGlobal.GetDoc(docId);
                    if (null == docOutput)
                    {
                        break; //Doc not currently in RDT- docId is unique
                    }
                    else
                    {
                        docId = String.Format("{0}[{1}]{2}", parentDocId, ++m_runCount, "[RESULT]");
                        //Unlikely to hit this case...
                    }
                }

                string docName = String.Format("{0}[{1}]", m_methodName, m_runCount);
                // The new document gets this dialog as its source. It is refreshed and shown
                // through its first existing view, or through a newly created one.
                docOutput = new OracleUILOutputDoc(docId, docName, this);
                docOutput.Refresh(true);
                OracleUIVOutputDoc docView = null;
                IList outputViewList = docOutput.GetDocViews(typeof(OracleUIVOutputDoc));
                if (outputViewList.Count > 0)
                {
                    docView = (OracleUIVOutputDoc)outputViewList[0];
                }
                else
                {
                    docView = new OracleUIVOutputDoc(docOutput);
                }

                docView.VSGDocView.SetVisible(true, true);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILRunDialog.LaunchResultsDocWindowHelper", String.Format("Exception when trying to launch results window after executing method {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name), 0, ex);
            }
        }

        /// <summary>
        /// Create the parameter list
        /// </summary>
        protected override void CreateUILParameters()
        {
            bool bClonedParams = false;
            ParameterCollection omoParams = null;
            ParameterCollection omoClonedParams = null;
            if (m_omoStoredProc != null)
            {
                // The result of CloneParameters decides below whether UI values are seeded from
                // the cloned collection.
                bClonedParams = m_omoStoredProc.CloneParameters();
                omoParams = m_omoStoredProc.Parameters;
                omoClonedParams = m_omoStoredProc.ClonedParameters;
            }
            else if (m_omoFunction != null)
            {
                bClonedParams = m_omoFunction.CloneParameters();
                omoParams = m_omoFunction.Parameters;
                omoClonedParams = m_omoFunction.ClonedParameters;
            }
            else if (m_omoPkgMethod != null)
            {
                bClonedParams = m_omoPkgMethod.CloneParameters();
                omoParams = m_omoPkgMethod.Parameters;
                omoClonedParams = m_omoPkgMethod.ClonedParameters;
            }

            int upper = omoParams.Count;

            m_parameters = new OracleUILPLSQLParameter[upper];

            for (int i = 0; i < upper; i++)
            {
                m_parameters[i] = new OracleUILPLSQLParameter(omoParams[i]);

                // If the parameter has been cloned, then we do not want to set the default values for input
                // parameters, as we need the cloned values to be re-displayed in the dialog
                if (!bClonedParams)
                {
                    // When CloneParameters returned false, the input value and the default flag
                    // come from the cloned parameter at the same index.
                    m_parameters[i].InValue = omoClonedParams[i].Value;
                    m_parameters[i].UseDefaultValueForBinding = omoClonedParams[i].UseDefaultValue;
                }
            }
        }

        /// <summary>
        /// Save the parameter list
        /// </summary>
        private void SaveUILParameters()
        {
            ParameterCollection omoParams = null;

            if (m_omoStoredProc != null)
            {
                omoParams = m_omoStoredProc.ClonedParameters;
            }
            else if (m_omoFunction != null)
            {                
                omoParams = m_omoFunction.ClonedParameters;
            }
            else if (m_omoPkgMethod != null)
            {
                omoParams = m_omoPkgMethod.ClonedParameters;
            }

            int upper = m_parameters.Length;

            for (int i = 0; i < upper; i++)
            {
                omoParams[i].Value = m_parameters[i].InValue;
                omoParams[i].UseDefaultValue = m_parameters[i].UseDefaultValueForBinding;
            }
        }

        /// <summary>
        /// Prerun process
        /// </summary>
        protected override void PreRun()
        {
            if (m_omoStoredProc == null && m_omoFunction == null && m_omoPkgMethod == null)
                return;

            base.PreRun();
        }

        /// <summary>
        /// Post run process
        /// </summary>
        protected override void PostRun(DialogResult result)
        {
            if (result == DialogResult.OK)
            {
                //Commit any dirty param values to m_parameters
                SaveUILParameters();
                if (m_uilConn != null)
                {
                    if (m_omoPkgMethod != null)
                        m_uilConn.AddUILParamstoCache(m_parameters, m_omoPkgMethod.OwnerSchemaName, m_omoPkgMethod.Parent.Name, m_omoPkgMethod.Name, IsFunction, m_omoPkgMethod.Overload);
                    else
                        m_uilConn.AddUILParamstoCache(m_parameters, m_omoObject.OwnerSchemaName, String.Empty, m_omoObject.Name, IsFunction, "0");
                }

                if (!this.m_explicitlyExecuteMethod)
                {
                    try
                    {
                        ExecuteMethod();
                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine(e);

                        if (e is OracleIntEx == false)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILRunDialog.PostRun", String.Format("Exception in PostRun method for Run dialog {0}", this.Caption), 0, e);
                            OracleUILGlobal.VSGPkg.ShowMessageBox(this.Caption, e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                        }

                        this.SetCancelled(true);
                    }
                }
            }
            else //cancel
            {
                SetCancelled(true);
            }
        }

        /// <summary>
        /// False by default, so closing the dialog with OK runs the method immediately.
        /// </summary>
        private bool m_explicitlyExecuteMethod = false;
        /// <summary>
        /// True/False whether to explicitly execute the method or not
        /// This is used for the multiple select like the case of
        /// generating multiple config section for the BulkExecute scenarios
        /// If set to false the method is executed when the dialog is closed with OK
        /// </summary>
        internal bool ExplicitlyExecuteMethod
        {
            get
            {
                return m_explicitlyExecuteMethod;
            }
            set
            {
                m_explicitlyExecuteMethod = value;
            }
        }
        
        /// <summary>
        /// Show the error message box
        /// </summary>
        protected override void ShowMessageBoxForNotSupportedParam(bool bIsRefCursorParam, bool bIsNotSupportedDataType, string paramTypeName)
        {
            if (bIsNotSupportedDataType == false)
            {
                return;
            }
            if (bIsRefCursorParam)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(this.MethodName, OracleSVCRes.GetString(OracleRESStr.MsgCannotRunMethod) + " " + paramTypeName, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
            }
            else
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(this.MethodName, OracleSVCRes.GetString(OracleRESStr.MsgCannotRunMethodAllParams) + " " + paramTypeName, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Create the UIL dialog
        /// </summary>
        /// <returns>The UIL dialog object</returns>
        protected override OracleUIVDialogBase getDialog()
        {
            return new OracleUIVRunDialog(this);
        }

        /// <summary>
        /// Add config file information to all the project config files in the
        /// current VS solution based on the data provider.
        /// </summary>       
        /// <param name="xmlDoc">The xmlDocument holding the config information to be added</param>       
        /// <param name="objectName">The stored procedure or package method name</param>
        /// <param name="objectSchema">The schema to which the stored procedure or package method repsects</param>
        /// <param name="processInfoOnlyParams">List of parameters whose Oracle Metadata nodes are marked as PROCESSINFOONLY</param>
        /// <param name="processMetaDataRefCursorParamsList">List of metadata refcursor OUT params (ORACLEDEFAULT_uilparam.Ordinal) whose Oracle Metadata nodes will be retained with only PARAMETERINFO/METADATA-TABLE child nodes </param>
        /// <param name="implicitResultSets">List of Implicit Ref cursors to be retained with only METADATA-TABLE child nodes </param>
        /// <param name="OnlyShow">True to display the only the config file for the stored procedure or package method to the user</param>
        private Boolean AddXMLConfigToVSProjects(XmlDocument xmlDoc,
                                                 string objectName,
                                                 string objectSchema,
                                                 List<OracleUILPLSQLParameter> processInfoOnlyParams,
                                                 List<OracleUILPLSQLParameter> processMetaDataRefCursorParamsList,
                                                 List<ImplicitRSData> implicitResultSets,
                                                 Boolean OnlyShow)
        {
            string methodName = objectSchema + "." + objectName;

            string responsibleMethodName = "OracleUILRunDialog.AddXMLConfigToVSProjects";

            OracleVSGMsgBoxBtn selButton = OracleVSGMsgBoxBtn.Yes;

            OracleVsProjType selProjType = OracleVsProjType.UNKNOWNPROJECT;
            EnvDTE.Project selDTEProject = null;
            Boolean selProjavail = false;
            ArrayList selProjects = null;

            // Without an open solution the method stops with an error message.
            IVsSolution solution = OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsSolution();
            //Determine if the solution is open or not and cuhrn out the right error message
            if (OracleUILGlobal.UILOE.VSGOE.IsSolutionOpen(solution))
            {
                EnvDTE.DTE dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();

                if ((dte.Solution.Projects.Count) > 0)
                {
                    selDTEProject = null;

                    System.Array activeSolutionProjects = null;
                    try
                    {
                        // ActiveSolutionProjects can throw; the exception is logged and the
                        // resulting null falls back to the first project.
                        if (dte.ActiveSolutionProjects != null)
                        {
                            activeSolutionProjects = dte.ActiveSolutionProjects as System.Array;
                        }
                    }
                    catch (Exception ex)
                    {
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, responsibleMethodName, 
                                String.Format("Exception when executing method {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name), 0, ex);
                    }
                    if (activeSolutionProjects == null)
                    {
                        // DTE collections are 1-based, so Item(1) is the first project.
                        selDTEProject = dte.Solution.Projects.Item(1);
                        selProjavail = true;

                        if (selDTEProject != null)
                        {
                            if (selProjects == null)
                                selProjects = new ArrayList();

                            OracleUILClassGenWizard.ProjectDetails p = new OracleUILClassGenWizard.ProjectDetails();
                            p.SelProjectType = selProjType;
                            p.SelEnvDTEProject = selDTEProject;
                            selProjects.Add(p);
                        }
                    }
                    else
                    {
                        // Each active project is added; entries that are not an EnvDTE.Project
                        // become null and are skipped, though selProjavail is still set.
                        for (int ActiveProjectsCounter = 0; (ActiveProjectsCounter < activeSolutionProjects.Length); ActiveProjectsCounter++)
                        {
                            selDTEProject = activeSolutionProjects.GetValue(ActiveProjectsCounter) as EnvDTE.Project;

                            selProjavail = true;

                            if (selDTEProject != null)
                            {
                                if (selProjects == null)
                                    selProjects = new ArrayList();

                                OracleUILClassGenWizard.ProjectDetails p = new OracleUILClassGenWizard.ProjectDetails();
                                p.SelProjectType = selProjType;
                                p.SelEnvDTEProject = selDTEProject;
                                selProjects.Add(p);
                            }
                        }
                    }
                }
                // selProjavail is false here only when the solution has no projects.
                if (!selProjavail)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(MethodName, OracleSVCRes.GetString(OracleRESStr.MsgNoActiveProject), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                    return false;
                }
            }
            else
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(MethodName, OracleSVCRes.GetString(OracleRESStr.MsgNoOpenSolution), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                return false;
            }

            List<EnvDTE.ProjectItem> projconfigitems = new List<EnvDTE.ProjectItem>();
            Boolean at_least_one_config_section_added = false;

            System.Collections.IEnumerator myEnumerator = selProjects.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                OracleUILClassGenWizard.ProjectDetails selproject = (OracleUILClassGenWizard.ProjectDetails)myEnumerator.Current;
                projconfigitems.Clear();
                // Only top-level physical files are checked, compared with APP.CONFIG and
                // WEB.CONFIG case-insensitively, so config files in subfolders are not found.
                foreach (ProjectItem projitem in selproject.SelEnvDTEProject.ProjectItems)
                {
                    if (projitem.Kind.Equals(EnvDTE.Constants.vsProjectItemKindPhysicalFile))
                    {
                        if (String.Compare(projitem.Name, "APP.CONFIG", true, System.Globalization.CultureInfo.InvariantCulture) == 0 || String.Compare(projitem.Name, "WEB.CONFIG", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {
                            projconfigitems.Add(projitem);
                        }
                    }
                }
                foreach (ProjectItem configItem in projconfigitems)
                {
                    // Items with no file on disk are skipped.
                    if (configItem != null && configItem.FileCount > 0)
                    {
                        XmlDocument xmlDocLoaded = new XmlDocument();
                        Boolean bReplaceInFile = false;
                        string filepath = configItem.get_FileNames(0);
                        Boolean bSaveFile = true;
                        bool bOnlyFactoryConfigFound = false;

                        try
                        {
                            xmlDocLoaded.Load(filepath);

                            string providerNameNoSectionName = null;
                            string providerVersionNameNoSectionName = null;
                            // The provider reports whether the loaded file holds only a factory
                            // registration, plus the provider and provider-version section names
                            // it found.
                            m_uilConn.DbProvider.GetDbProviderMultipleConfigSectionInfo(xmlDocLoaded, out providerNameNoSectionName, out providerVersionNameNoSectionName, out bOnlyFactoryConfigFound);
                            // With only a factory registration there are three cases. If both
                            // names are present, the user is warned and nothing is added. If only
                            // the provider name is present, OK regenerates the XML under that
                            // section and Cancel adds nothing. If the provider name is null, the
                            // XML is regenerated under the version name without asking. xmlDoc is
                            // the parameter variable itself, so a null or regenerated document
                            // carries over to every config file processed after this one.
                            if (bOnlyFactoryConfigFound)
                            {
                                if (providerNameNoSectionName != null)
                                {
                                    if (providerVersionNameNoSectionName != null)
                                    {
                                        selButton = OracleUILGlobal.VSGPkg.ShowMessageBox(MethodName, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfigNotAddedToFile), m_omoObject.OwnerSchemaName, m_omoObject.Name, configItem.Name, configItem.ContainingProject.Name, providerNameNoSectionName, providerVersionNameNoSectionName, providerVersionNameNoSectionName), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                                        xmlDoc = null;
                                    }
                                    else
                                    {
                                        selButton = OracleUILGlobal.VSGPkg.ShowMessageBox(MethodName, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfigAddedToConfigSectionInFile), m_omoObject.OwnerSchemaName, m_omoObject.Name, providerNameNoSectionName, configItem.Name, configItem.ContainingProject.Name), 0, OracleVSGMsgBoxBtns.OkCancel, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                                        if (selButton == OracleVSGMsgBoxBtn.Ok)
                                        {
                                            xmlDoc = this.GetDbProviderConfig(providerNameNoSectionName, processInfoOnlyParams, processMetaDataRefCursorParamsList, implicitResultSets, out objectName, out objectSchema);
                                        }
                                        else
                                        {
                                            xmlDoc = null;
                                        }
                                    }
                                }
                                else
                                {
                                    xmlDoc = this.GetDbProviderConfig(providerVersionNameNoSectionName, processInfoOnlyParams, processMetaDataRefCursorParamsList, implicitResultSets, out objectName, out objectSchema);
                                }
                            }
                            if (xmlDoc != null)
                            {
                                int existCount = 0;
                                // The first call passes true. When it reports no replacement but
                                // existCount above zero, the user is asked, with No as the
                                // default. Yes repeats the call with false; No leaves the file
                                // unsaved but still counts it as handled.
                                bReplaceInFile = m_uilConn.DbProvider.AddConfigToApplication(xmlDocLoaded, xmlDoc, true, out existCount, objectSchema, objectName);
                                if (!bReplaceInFile && existCount > 0)
                                {
                                    selButton = OracleUILGlobal.VSGPkg.ShowMessageBox(MethodName, string.Format(OracleSVCRes.GetString(OracleRESStr.ConfigExistsInFile), methodName, configItem.Name, configItem.ContainingProject.Name), 0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Warning);
                                    if (selButton == OracleVSGMsgBoxBtn.Yes)
                                    {
                                        bReplaceInFile = m_uilConn.DbProvider.AddConfigToApplication(xmlDocLoaded, xmlDoc, false, out existCount, objectSchema, objectName);
                                    }
                                    else
                                    {
                                        bSaveFile = false;
                                        bReplaceInFile = true;
                                    }
                                }
                            }
                            else
                            {
                                // With no XML for this file nothing is saved, yet the file still
                                // counts as handled.
                                bSaveFile = false;
                                bReplaceInFile = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A load or merge failure skips saving; bReplaceInFile keeps whatever
                            // value it had reached.
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, responsibleMethodName, String.Format("Exception when trying to add ref config information to the project config file for method {0}", MethodName), 0, ex);
                            bSaveFile = false;
                        }
                        try
                        {
                            // Saves the file, then activates its open editor or opens it in its
                            // primary view.
                            if (bSaveFile)
                            {
                                xmlDocLoaded.Save(filepath);
                                
                                if (configItem.Document != null)
                                {
                                    configItem.Document.Activate();
                                }
                                else
                                {
                                    EnvDTE.Window windoc = configItem.Open(EnvDTE.Constants.vsViewKindPrimary);
                                    windoc.Visible = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, responsibleMethodName, String.Format("Exception when trying to save/open the project config file for method {0}", MethodName), 0, ex);
                        }
                        // Once any file counts as handled, the flag stays true.
                        if (!at_least_one_config_section_added)
                        {
                            if (bReplaceInFile)
                            {
                                at_least_one_config_section_added = true;
                            }
                        }
                    }
                }
            }

            if (!at_least_one_config_section_added)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox(MethodName, OracleSVCRes.GetString(OracleRESStr.MsgNoValidConfigFile), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only ref cursor parameters produce config; any other parameter returns false. A
        /// parameter already flagged ODPconfigGenerated returns true without regenerating. On
        /// success the parameter keeps a header list with at most one element plus its metadata
        /// elements, which GetDbProviderConfig collects.
        /// </summary>
        public Boolean GenerateRefCursorConfigForParameter(XmlDocument xmlDoc, 
                                                            string objectName,
                                                            string objectSchemaName, 
                                                            OracleUILPLSQLParameter prmtoGenerateConfig)
        {
            Boolean bGenerateCfg = false;
            List<XmlElement> metadatatablexmlelementlist = null;
            XmlElement parameterinfoxmlexxmlelement = null;

            if (prmtoGenerateConfig.IsRefCursor)
            {
                if (prmtoGenerateConfig.ODPconfigGenerated)
                {
                    bGenerateCfg = true;
                }
                else
                {
                    string curParameterName = string.Empty;
                    if (prmtoGenerateConfig.ParameterDirection == ParameterDirection.ReturnValue)
                    {
                        curParameterName = "ReturnValue";
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(prmtoGenerateConfig.Name))
                        {
                            curParameterName = prmtoGenerateConfig.Name;
                            if (Oracle.VsDevTools.OracleUIVHelper.IdentifierNeedsQuotes(curParameterName))
                            {
                                curParameterName = Oracle.Management.Omo.Utils.AddQuotes(curParameterName);
                            }
                        }
                    }                    

                   

                    DataTable tableSchema = null;
                    // When OutValue is not a DataSet, tableSchema stays null and is passed on as
                    // null.
                    DataSet returnDataSet = prmtoGenerateConfig.OutValue as DataSet;
					
                    if(returnDataSet!=null)
                    {
                        tableSchema = returnDataSet.Tables["TableSchema"];
                    }
                    
                    // The last argument is false here and true in
                    // GenerateConfigForImplicitResultSet.
                    bGenerateCfg = m_uilConn.DbProvider.GenerateREFCursorConfig(xmlDoc,
                                                                                    out parameterinfoxmlexxmlelement,
                                                                                    out metadatatablexmlelementlist,
                                                                                    tableSchema,
                                                                                    prmtoGenerateConfig.ParameterDirection,
                                                                                    prmtoGenerateConfig.Name,
                                                                                    objectName,
                                                                                    objectSchemaName,
                                                                                    false);
                    if (bGenerateCfg)
                    {
                        prmtoGenerateConfig.ODPconfigGenerated = true;
                        prmtoGenerateConfig.MELTALINConfigHeader = new List<XmlElement>(1);
                        
                        if(parameterinfoxmlexxmlelement!=null)
                        {
                            prmtoGenerateConfig.MELTALINConfigHeader.Add(parameterinfoxmlexxmlelement);
                        }
                        prmtoGenerateConfig.MELTALINConfigMetaData = metadatatablexmlelementlist;
                    }
                }
            }
            
            return bGenerateCfg;
        }

        /// <summary>
        /// Builds the provider config into the shared m_xmlDoc, which is cleared on each call, so a
        /// document returned earlier is the same instance and is emptied by the next call. It also
        /// hands back, through the out parameters, the schema and object name, quoted where needed.
        /// </summary>
        private XmlDocument GetDbProviderConfig(string configSectionName,
                                    List<OracleUILPLSQLParameter> processInfoOnlyParams,
                                    List<OracleUILPLSQLParameter> processMetaDataRefCursorParamsList,
                                    List<ImplicitRSData> implicitResultSets,
                                    out string objectName,
                                    out string objectSchema)
        {
            objectName = null;
            objectSchema = null;
            
            XmlDocument xmlDoc = null;

            if (m_xmlDoc == null)
            {
                m_xmlDoc = new XmlDocument();
            }
            else
            {
                m_xmlDoc.RemoveAll();
            }

            xmlDoc = m_xmlDoc;
            try
            {
                // For a package method the name is package.method, otherwise just the method; for
                // example, package EMP_PKG and method GET, neither needing quotes, give
                // EMP_PKG.GET.
                StringBuilder qualifiedobjectName = new StringBuilder(3);
                if (Oracle.VsDevTools.OracleUIVHelper.IdentifierNeedsQuotes(m_omoObject.OwnerSchemaName))
                {
                    objectSchema = Oracle.Management.Omo.Utils.AddQuotes(m_omoObject.OwnerSchemaName);
                }
                else
                {
                    objectSchema = m_omoObject.OwnerSchemaName;
                }


                if (m_omoObject.DatabaseObjectType == TypeOfDatabaseObject.PackageMethod)
                {
                    if (Oracle.VsDevTools.OracleUIVHelper.IdentifierNeedsQuotes(m_omoObject.Parent.Name))
                    {
                        qualifiedobjectName.Append(Oracle.Management.Omo.Utils.AddQuotes(m_omoObject.Parent.Name));
                    }
                    else
                    {
                        qualifiedobjectName.Append(m_omoObject.Parent.Name);
                    }
                    qualifiedobjectName.Append(".");
                }

                if (Oracle.VsDevTools.OracleUIVHelper.IdentifierNeedsQuotes(m_omoObject.Name))
                {
                    qualifiedobjectName.Append(Oracle.Management.Omo.Utils.AddQuotes(m_omoObject.Name));
                }
                else
                {
                    qualifiedobjectName.Append(m_omoObject.Name);
                }
                objectName = qualifiedobjectName.ToString();

                XmlNode xmlDBConfigSectionroot = null;


                // Gets the section root for configSectionName from the provider;
                // ProcessParameterSelection passes an empty name.
                m_uilConn.DbProvider.GetDbProviderConfigSection(xmlDoc, configSectionName, out xmlDBConfigSectionroot);

                XmlElement plsqlObjConfig = null;
                try
                {
                    // A failure here returns null, which GetConfig reports as no config generated;
                    // failures later in the method are caught below and still return the document.
                    plsqlObjConfig = m_uilConn.DbProvider.GetPLSQLObjectConfig(xmlDoc, objectSchema, objectName);
                }
                catch
                {
                    return null;
                }

                List<XmlElement> methodinfoxmlelementlist = new List<XmlElement>(1);
                // Now alter the OutValue of the OracleUILPLSQLParameters to have just the parameterinfo/metadata-table XML
                OracleUILPLSQLParameter curParameter = null;
                // Info-only ref cursors are regenerated, with the flag cleared first, but
                // contribute only their header element; their metadata is not passed on.
                for (int i = 0; i < processInfoOnlyParams.Count; i++)
                {
                    curParameter = processInfoOnlyParams[i];

                    if (curParameter != null && curParameter.IsRefCursor)
                    {
                        curParameter.ODPconfigGenerated = false;
                        this.GenerateRefCursorConfigForParameter(xmlDoc, objectName.ToString(), objectSchema, curParameter);
                        if (curParameter.ODPconfigGenerated)
                        {
                            if (curParameter.MELTALINConfigHeader != null && curParameter.MELTALINConfigHeader.Count > 0)
                            {
                                methodinfoxmlelementlist.Add(curParameter.MELTALINConfigHeader[0]);
                            }
                        }
                    }
                }

                List<XmlElement> refCursorHeadeXmlElementList = new List<XmlElement>(1);
                List<List<XmlElement>> refCursorMetadataXmlElementsPerParameterList = new List<List<XmlElement>>(1);
                // Metadata ref cursors contribute both a header and their list of metadata
                // elements.
                for (int i = 0; i < processMetaDataRefCursorParamsList.Count; i++)
                {
                    curParameter = processMetaDataRefCursorParamsList[i];

                    if (curParameter != null && curParameter.IsRefCursor)
                    {
                        curParameter.ODPconfigGenerated = false;
                        this.GenerateRefCursorConfigForParameter(xmlDoc, objectName.ToString(), objectSchema, curParameter);
                        if (curParameter.ODPconfigGenerated)
                        {
                            if (curParameter.MELTALINConfigHeader != null && curParameter.MELTALINConfigHeader.Count > 0)
                            {
                                refCursorHeadeXmlElementList.Add(curParameter.MELTALINConfigHeader[0]);
                            }

                            refCursorMetadataXmlElementsPerParameterList.Add(curParameter.MELTALINConfigMetaData);
                        }
                        
                    }
                }

                ImplicitRSData curImplicitResultsetData = null;
                // Implicit result sets are appended to the same header and metadata lists, after
                // the ref cursor parameters.
                for (int i = 0; i < implicitResultSets.Count; i++)
                {
                    curImplicitResultsetData = implicitResultSets[i];

                    //its not the cursor that is implicit, but the result sets are implicit
                    if (curImplicitResultsetData != null)
                    {
                        curImplicitResultsetData.ODPconfigGenerated = false;
                        this.GenerateConfigForImplicitResultSet(xmlDoc, curImplicitResultsetData, objectName.ToString(), objectSchema);
                        if (curImplicitResultsetData.ODPconfigGenerated)
                        {
                            if (curImplicitResultsetData.MELTALINConfigHeader != null && curImplicitResultsetData.MELTALINConfigHeader.Count > 0)
                            {
                                refCursorHeadeXmlElementList.Add(curImplicitResultsetData.MELTALINConfigHeader[0]);
                            }

                            refCursorMetadataXmlElementsPerParameterList.Add(curImplicitResultsetData.MELTALINConfigMetaData);
                        }
                    }
                }

                //all refcursor metadata generation is done in one place
                //for implicit refcursors, just passing different arg as metainfo, but method info alwasy will be missing "output(cursor)="
                //but will be there for method refcursors
                xmlDBConfigSectionroot = m_uilConn.DbProvider.GetConfig(xmlDBConfigSectionroot, plsqlObjConfig, methodinfoxmlelementlist, refCursorHeadeXmlElementList, refCursorMetadataXmlElementsPerParameterList);

                return xmlDoc;

            }
            catch (Exception ex)
            {
                // Logs the failure and returns the partly filled m_xmlDoc rather than null.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILRunDialog.GetDbProviderConfig", String.Format("Exception when trying to generate data provider config settings for method {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name), 0, ex);
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds the config XML and, unless bOnlyShow is set, merges it into the solution's config
        /// files; a null document produces an error message instead. The caller receives the
        /// generated document whether or not the merge succeeded.
        /// </summary>
        private XmlDocument GetConfig(string configSectionName,
                                      List<OracleUILPLSQLParameter> processInfoOnlyParams,
                                      List<OracleUILPLSQLParameter> processMetaDataRefCursorParamsList,
                                      List<ImplicitRSData> implicitResultSets,
                                      Boolean bOnlyShow)
        {
            XmlDocument xmlDoc = null;

            try
            {
                string objectName;
                string objectSchema;

                xmlDoc = GetDbProviderConfig(configSectionName, processInfoOnlyParams, processMetaDataRefCursorParamsList, implicitResultSets, out objectName, out objectSchema);

                if (xmlDoc != null)
                {
                    if (!bOnlyShow)
                    {
                        this.AddXMLConfigToVSProjects(xmlDoc, objectName, objectSchema, processInfoOnlyParams, processMetaDataRefCursorParamsList,implicitResultSets, bOnlyShow);
                    }
                }
                else
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(MethodName, OracleSVCRes.GetString(OracleRESStr.MsgNoConfigGenerated), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                }
                return xmlDoc;

            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILRunDialog.GetConfig", String.Format("Exception when generating data provider specific config settings for method {0}.{1}", m_omoObject.OwnerSchemaName, m_omoObject.Name), 0, ex);
            }
            return xmlDoc;
        }

        /// <summary>
        /// Builds config for one implicit result set from the "TableSchema" table of its DataSet,
        /// named by the negated ordinal: an entry stored with ordinal -2 is passed as "2". Returns
        /// true at once if config was already generated, and false when the set has no data.
        /// </summary>
        private bool GenerateConfigForImplicitResultSet(XmlDocument xmlDoc, ImplicitRSData rsdata,
                                                                string objectName,
                                                                string objectSchemaName)
        {
            bool bGenerateCfg = false;
            if (rsdata.ODPconfigGenerated)
            {
                bGenerateCfg = true;
            }
            else
            {
                XmlElement parameterinfoElement = null;
                List<XmlElement> metadatatablexmlelementlist = null;
                DataSet returnRS = rsdata.Data;

                if (returnRS != null)
                {
                    bGenerateCfg = m_uilConn.DbProvider.GenerateREFCursorConfig(xmlDoc,
                                                                        out parameterinfoElement,
                                                                        out metadatatablexmlelementlist,
                                                                        returnRS.Tables["TableSchema"],
                                                                        ParameterDirection.Output,
                                                                        ((rsdata.Ordinal) * -1).ToString(),
                                                                        objectName,
                                                                        objectSchemaName,
                                                                        true);
                }

                if (bGenerateCfg)
                {
                    rsdata.ODPconfigGenerated = true;
                    rsdata.MELTALINConfigHeader = new List<XmlElement>(1);
                    if (parameterinfoElement != null)
                    {
                        rsdata.MELTALINConfigHeader.Add(parameterinfoElement);
                    }
                    rsdata.MELTALINConfigMetaData = metadatatablexmlelementlist;
                }                
            }
            
            return bGenerateCfg;
        }

        /// <summary>
        /// Sorts parameters into two lists by keys of the form name.ordinal, for example "P_CUR.2".
        /// A true value sends the parameter to the metadata list, while false or a missing key
        /// sends it to the info-only list. The return value is sorted first in the same way.
        /// Implicit result sets are included only when their key (the dictionary key, a dot, then
        /// the negative ordinal) is present, whatever its value. The lists then go to GetConfig
        /// with an empty section name.
        /// </summary>
        internal XmlDocument ProcessParameterSelection(Dictionary<string, bool> processMetaDataRefCursorParams,
                                                        bool onlyShow
                    )
        {
            List<OracleUILPLSQLParameter> processInfoOnlyParameterList = new List<OracleUILPLSQLParameter>(2);
            List<OracleUILPLSQLParameter> processMetaDataRefCursorParameterList = new List<OracleUILPLSQLParameter>(2);
            string key = String.Empty;

            if (ReturnValue != null)
            {
                key = String.Format("{0}.{1}", ReturnValue.Name, ReturnValue.Ordinal);
                if (processMetaDataRefCursorParams.ContainsKey(key))
                {
                    if (processMetaDataRefCursorParams[key])
                    {
                        processMetaDataRefCursorParameterList.Add(ReturnValue);
                    }
                    else
                    {
                        processInfoOnlyParameterList.Add(ReturnValue);
                    }
                }
                else
                {
                    processInfoOnlyParameterList.Add(ReturnValue);
                }
            }
            foreach (Oracle.VsDevTools.OracleUILParameter param in this.m_parameters)
            {
                OracleUILPLSQLParameter innerparam = (OracleUILPLSQLParameter)param;
                key = String.Format("{0}.{1}", innerparam.Name, innerparam.Ordinal);                
                if (processMetaDataRefCursorParams.ContainsKey(key))
                {
                    if (processMetaDataRefCursorParams[key])
                    {
                        processMetaDataRefCursorParameterList.Add(innerparam);
                    }
                    else
                    {
                        processInfoOnlyParameterList.Add(innerparam);
                    }
                }
                else
                {
                    processInfoOnlyParameterList.Add(innerparam);
                }
            }

            List<ImplicitRSData> processimplicitResultsets = new List<ImplicitRSData>(1);

            if (null != m_implicitRefCursors)
            {
                foreach (KeyValuePair<string, ImplicitRSData> implicitref in m_implicitRefCursors)
                {
                    key = String.Format("{0}.{1}", implicitref.Key, implicitref.Value.Ordinal);
                    if (processMetaDataRefCursorParams.ContainsKey(key))
                    {
                        processimplicitResultsets.Add(implicitref.Value);
                    }
                }    
            }

            

            XmlDocument vsProjXmlDocument = this.GetConfig(string.Empty, processInfoOnlyParameterList, processMetaDataRefCursorParameterList,
                processimplicitResultsets,
                    onlyShow);

            return vsProjXmlDocument;
        }

        /// <summary>
        /// Fetches the supported PL/SQL types once and caches them for the dialog's lifetime. When
        /// m_uilConn has no object-model connection, the connection is looked up again by Id; if
        /// that also fails, an empty list is cached and returned from then on.
        /// </summary>
        internal ArrayList GetPLSQLTypesForDisplay(System.Data.ParameterDirection paramDir)
        {
            if (m_suppPlsqlTypes == null)
            {

                Oracle.Management.Omo.Connection omoConn = null;

                if (null == m_uilConn.OmoConn)
                {
                    OracleUILConn uilConn = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetUILConnection(m_uilConn.Id);
                    if (null != uilConn)
                    {
                        omoConn = uilConn.OmoConn;
                    }
                    else
                    {
                        omoConn = null;
                    }
                }
                else
                {
                    omoConn = m_uilConn.OmoConn;
                }

                if (omoConn != null)
                {
                    m_suppPlsqlTypes = omoConn.GetPlsqlTypes();
                }
                else
                {                    
                    m_suppPlsqlTypes = new ArrayList(0);
                }
            }

            return m_suppPlsqlTypes;

        }
       
        /// <summary>
        /// Cache filled by GetPLSQLTypesForDisplay; null means it has not been loaded yet.
        /// </summary>
        private ArrayList m_suppPlsqlTypes = null;

        /// <summary>
        /// Implicit result sets of the last run that returned any, keyed by display label; read
        /// through ImplicitRefCursors and by ProcessParameterSelection.
        /// </summary>
        private Dictionary<string, ImplicitRSData> m_implicitRefCursors = null;

        /// <summary>
        /// Reused XML document that GetDbProviderConfig clears and refills on each call.
        /// </summary>
        private XmlDocument m_xmlDoc = null;

        /// <summary>
        /// Set by the constructor for standalone functions and for package methods whose MethodType
        /// is Function; used for the caption and as part of the parameter cache key.
        /// </summary>
        private bool IsFunction = false;

    }
}
