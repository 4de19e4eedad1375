/*
 * Prepares a query for execution, runs it against a database command and keeps what the run
 * produced. The constructor works out the command type and scans the text for ":name" bind
 * variables. If it finds any, it shows a parameter dialog at once, so constructing can end in a
 * user cancel. CreateDataReader then binds the dialog's values and runs the command. Anonymous
 * blocks run as non-queries, and everything else returns a reader that Dispose closes. Alongside
 * sit a debug-port dialog, drag-drop wrappers, a read-only document for anonymous blocks and a
 * dialog that lists connections not yet used as database references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework; 
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser; 
using System.Data.Common;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools { 
#region OracleUILQueryData class

/// <summary>
/// Holds one query's text, its command type, its optional bind-parameter dialog and the results of
/// the latest CreateDataReader call. Errors from the provider are stored in ExecutionException
/// rather than thrown, except cancellations.
/// </summary>
internal class OracleUILQueryData : IOracleDbProviderNotify
{
    /// <summary>
    /// Reader from the last non-block execution. It stays null for anonymous blocks, which run as
    /// non-queries.
    /// </summary>
    private DbDataReader m_dr;
    private string m_query;
    /// <summary>
    /// Provider exception from the last execution. It is reset to null at the start of each
    /// CreateDataReader call, so callers must check it after every run.
    /// </summary>
    private Exception m_ex;
    /// <summary>
    /// Cleared before each execution. This object is also registered as the connection's
    /// info-message handler, and SetWarningMessage is the public way to fill this field.
    /// </summary>
    private string m_warningMessage;
    private OracleUILQueryCommandType m_queryCommandType;


    private OracleUILConn UilConn { get; set; }

    /// <summary>
    /// Assigned only when an anonymous block runs in file mode and the provider returns a
    /// ref-cursor list. It holds one DataSet per cursor, in list order.
    /// </summary>
    private DataSet[] m_implicitRefCursorsData;
    /// <summary>
    /// Null when the query has no bind variables, in which case no parameters are added to the
    /// command.
    /// </summary>
    private OracleUILParamDialog m_uilQueryWindowBindParam;

    public OracleUILParamDialog UILQueryWindowBindParameter
    {
        get
        {
            return (m_uilQueryWindowBindParam);
        }
    }

    /// <summary>
    /// Returns null when no dialog was created. The output-reading loop in CreateDataReader is safe
    /// anyway: the command's parameters are cleared and only come from this dialog, so any output
    /// parameter implies a non-null list.
    /// </summary>
    public OracleUILParameter[] UILBindParamaters
    {
        get
        {
            if (m_uilQueryWindowBindParam != null)
            {
                return m_uilQueryWindowBindParam.Parameters;
            }
            else
            {
                return null;
            }
        }
    }

    public DataSet[] ImplicitRefCursorsData
    {
        get
        {
            return (m_implicitRefCursorsData);
        }
    }

    

    internal DbDataReader QueryDataReader
    {
        get
        {
            return (m_dr);
        }
    }

    internal string QueryString
    {
        get
        {
            return (m_query);
        }
    }

    internal string WarningMessage
    {
        get 
        {
            return (m_warningMessage);
        }    
    }

    internal OracleUILQueryCommandType QueryCommandType
    {
        get
        {
            return m_queryCommandType;
        }
    }

    internal Exception ExecutionException
    {
        get
        {
            return (m_ex);
        }
    }

    /// <summary>
    /// The order matters. GetBindingVariables reads m_queryCommandType, and the dialogs take
    /// UilConn, so both must be set before ReadBindingVars runs. ReadBindingVars may throw a
    /// UserCancel exception out of this constructor.
    /// </summary>
    public OracleUILQueryData(string query, OracleUILConn uilConn)
    {
        m_query = query;
        this.UilConn = uilConn;
        m_queryCommandType = OracleUILQueryCommand.GetCommandType(m_query);
        this.ReadBindingVars(query, m_queryCommandType);
    }

    /// <summary>
    /// Closes and releases the reader only while it is still open, so calling this twice or with no
    /// reader does nothing.
    /// </summary>
    internal void Dispose() 
    {
        if (m_dr != null && !m_dr.IsClosed)
        {
            m_dr.Close();
            m_dr = null;
        }
    }   


    public void SetWarningMessage(string msg)
    {
        m_warningMessage = msg;
    }

    /// <summary>
    /// Binds parameters and executes the command, then stores its outcome in m_dr, m_ex,
    /// m_implicitRefCursorsData and the parameters' OutValue. Provider errors are stored, other
    /// errors are logged and rethrown, and a cancel becomes an OracleIntEx of type UserCancel.
    /// </summary>
    internal void CreateDataReader(OracleUILQueryCommand uilCmd, DbCommand oracleCmd)
    {
        oracleCmd.CommandText = m_query;
        m_ex = null;
        // Clears parameters left over from a previous run, so a query without binds does not carry
        // stale values.
        oracleCmd.Parameters.Clear();

        if (m_uilQueryWindowBindParam != null)
        {
            // The database version is handed on so that parameter size and value setup can take it
            // into account.
            DatabaseVersion dbver = uilCmd.UILConn.GetDBVersionFromMeltalinConn();
            m_uilQueryWindowBindParam.AddOracleParameter(oracleCmd, dbver);
        }

        try
        {
            try
            {
                m_warningMessage = null;
                // The handler is registered before execution so messages raised while the command
                // runs reach this object.
                uilCmd.DbProvider.SetDbProviderConnectionInfoMessageHandler(oracleCmd.Connection, this);

                //interrogate the query to see if it is a PL/SQL block
                if (m_queryCommandType == OracleUILQueryCommandType.AnonymousPlSqlBlock)
                { //If it is a PL/SQL block
                    // Output values land in the command's parameters rather than in a reader,
                    // which is why only file mode reads them back here.
                    OracleUILHelper.ExecuteNonQuery(oracleCmd); //Calling a PL/SQL block

                    // If query results are set to "file mode," read the 
                    // output params and ImplicitRefCursors before closing
                    // the connection:
                    if (uilCmd.QueryMode == QueryOutputMode.File)
                    {
                        // Read the output parameters:
                        foreach (DbParameter meltalinParam in oracleCmd.Parameters)
                        {
                            // Only Output and InputOutput parameters are matched back to the
                            // dialog entries by name. The first entry with the same name receives
                            // the value, and the break stops the search.
                            if (meltalinParam.Direction == ParameterDirection.InputOutput ||
                                meltalinParam.Direction == ParameterDirection.Output)
                            {
                                foreach (OracleUILParameter parameter in this.UILBindParamaters)
                                {
                                    if (parameter.Name == meltalinParam.ParameterName)
                                    {
                                        
                                        object value = parameter.GetParamOutValue(meltalinParam, oracleCmd.Connection);
                                        // A database null is replaced by the localized NULL text
                                        // in angle brackets, so the file output shows a readable
                                        // placeholder.
                                        if (value == System.DBNull.Value) value = "<" + OracleSVCRes.GetString(OracleRESStr.NULL) + ">";
                                        
                                        parameter.OutValue = value;
                                        break;
                                    }
                                }
                            }
                        }/*for*/

                        // Read the ImplicitRefCursors:
                        List<object> refCurList = uilCmd.DbProvider.GetDbProviderImplicitRefCursors(oracleCmd);
                        if (refCurList != null)
                        {
                            // The array is sized from the provider's list, so an empty list yields
                            // an empty array rather than null.
                            m_implicitRefCursorsData = new DataSet[refCurList.Count];

                            int counter = 0;
                            // Each cursor is read fully into its own DataSet while the connection
                            // is still usable, with the counter keeping the list order.
                            foreach (object refCursor in refCurList)
                            {
                                // Read all resultsets to DataSet
                                m_implicitRefCursorsData[counter] = OracleUILParameter.GetDataSetFromOracleRefCursor(refCursor, oracleCmd.Connection);
                                ++counter;
                            }
                        } /*if*/
                    } /*if*/
                }
                else
                { //if it is not a PL/SQL block
                    // The reader is kept open for the caller and released later by Dispose.
                    m_dr = OracleUILHelper.ExecuteReader(oracleCmd); //Calling a non-PL/SQL block
                }

            }
            catch (Exception ex)
            {
                // Provider errors are logged to the debug output and stored in m_ex without being
                // rethrown. Any other exception is logged to the activity log and rethrown.
                if (uilCmd.DbProvider.IsDbProviderException(ex))
                {
                    // The error number is used just below to tell a cancelled operation apart.
                    // m_ex is assigned even when that case turns into a UserCancel exception.
                    int errorNumber = uilCmd.DbProvider.GetDbProviderExceptionNumber(ex);

                    //Log provider errors to debug output window
                    OracleSVCDbg.WriteLine("Exception:  " + ex.Message);
                    OracleSVCDbg.WriteLine("ErrorCount: " + uilCmd.DbProvider.GetDbProviderExceptionErrors(ex).Count);
                    OracleSVCDbg.WriteLine("DataSource: " + uilCmd.DbProvider.GetDbProviderExceptionDataSource(ex));
                    OracleSVCDbg.WriteLine("Source:     " + ex.Source);
                    OracleSVCDbg.WriteLine("Number:     " + errorNumber);

                    // Store exception and return 
                    // Exception will be handled by calling code
                    m_ex = ex;

                    // if operation was cancelled
                    if (errorNumber == 1013)
                        throw new OracleIntEx(OracleIntExType.UserCancel);
                }
                else
                {
                    OracleSVCDbg.WriteLine("**** Exception: " + ex.Message);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryCommandReder.CreateDataRederForText", "Exception when executing command(s). ", 0, ex);
                    // A bare throw rethrows the original exception with its stack trace intact.
                    throw;
                }
            } 
            
        }
        finally
        {
            // Check whether the operation was cancelled:
            if (uilCmd.AsyncQueryCommand.QueryState == QueryStates.Cancelling)
            {
                // The finally runs after success, after a stored error and after a rethrow. If the
                // async query is in the Cancelling state, this UserCancel replaces whatever
                // exception was already propagating.
                throw new OracleIntEx(OracleIntExType.UserCancel);
            }
        } /*try*/
    }

    #region Bind Variable processing

    /// <summary>
    /// Walks the lexer tokens and takes the token right after each ":" as a bind name, if it is an
    /// identifier or digits. Names are trimmed and kept once each, in order of first appearance.
    /// For example, "select :a, :b from t where x = :a" gives ["a", "b"]. Command types outside the
    /// listed five give an empty list.
    /// </summary>
    private List<string> GetBindingVariables(List<LexerToken> src)
      {
          // Get a list of the uniquely defined bind variables for the parsing lexer tokens
          // (e.g. parseResult)

          List<string> uniqueBoundVars = new List<string>();

          if((m_queryCommandType == OracleUILQueryCommandType.AnonymousPlSqlBlock || 
              m_queryCommandType == OracleUILQueryCommandType.Select || 
              m_queryCommandType == OracleUILQueryCommandType.Insert || 
              m_queryCommandType == OracleUILQueryCommandType.Update || 
              m_queryCommandType == OracleUILQueryCommandType.Delete)
          )
          {
              string s = src[0].content.ToUpper();

              // The flag covers exactly one token. It is cleared whether or not that token
              // qualifies, so a ":" followed by any other kind of token binds nothing.
              bool getNextVar = false;
              string bindChar = ":";
              foreach (LexerToken token in src)
              {
                  if (getNextVar)
                  {
                      if (token.type == Token.IDENTIFIER || token.type == Token.DIGITS /* e.g. :1 */)
                      {
                          if (!uniqueBoundVars.Contains(token.content.Trim())) uniqueBoundVars.Add(token.content.Trim());
                      }
                      getNextVar = false;
                  }
                  else if (bindChar.Equals(token.content))
                      getNextVar = true;
              }
          }
          
          return uniqueBoundVars;
      }
    /// <summary>
    /// Picks the dialog by command type. Blocks get PL/SQL-typed in/out parameters, and other
    /// statements get database-typed input parameters. The chosen dialog is then run so the user
    /// can enter values.
    /// </summary>
    private void ReadBindingVars(string query, OracleUILQueryCommandType queryCmdType)
    {
        List<LexerToken> src = LexerToken.parse(query);
        List<string> bindingVariables = GetBindingVariables(src);

        //If there are any bind variables
        if (bindingVariables.Count > 0)
        {

            // Display dialog to prompt for Oracle Bind Parameters 
            if (queryCmdType == OracleUILQueryCommandType.PlsqlBlock ||
                queryCmdType == OracleUILQueryCommandType.AnonymousPlSqlBlock)
            {
                m_uilQueryWindowBindParam = new OracleUILQueryWindowBindParameter(bindingVariables, queryCmdType, this.UilConn);
            }
            else
            {
                m_uilQueryWindowBindParam = new OracleUILQueryWindowDMLBindParameter(bindingVariables, queryCmdType, this.UilConn);
            }

            try
            {
                // If the user cancels, a fresh UserCancel is thrown and construction aborts. Any
                // other OracleIntEx is only logged, and the dialog keeps whatever values it holds.
                m_uilQueryWindowBindParam.Run();
            }
            catch (OracleIntEx ie)
            {
                if (ie.ExType == OracleIntExType.UserCancel)
                {
                    throw new OracleIntEx(OracleIntExType.UserCancel);
                }
                else
                {
                    OracleSVCDbg.WriteLine(ie);
                }

            }
        }/*if*/
    }


    #endregion


}
#endregion

#region OracleUILQueryWindetBindParameter class

/// <summary>
/// WindowBindParamater override the base class behaviour and route it to 
/// VsIVsWindowOutput - the DocPane window instead of the UI control
/// </summary>
internal class OracleUILQueryWindowBindParameter : OracleUILParamDialog
{
    /// <summary>
    /// Bind names in scan order. Position i in this list becomes parameter position i + 1.
    /// </summary>
    private List<string> m_bindVars;
    /// <summary>
    /// Lazily filled cache of the connection's supported PL/SQL types.
    /// </summary>
    private System.Collections.ArrayList m_suppPlstypes;

    /// <summary>
    /// m_bindVars must be assigned before CreateUILParameters, which builds one parameter per name.
    /// </summary>
    internal OracleUILQueryWindowBindParameter(List<string> bindVars, OracleUILQueryCommandType queryCmdType, OracleUILConn conn)
    {
        OracleSVCDbg.EnterFxn();

        try
        {
            m_bindVars = bindVars;
            Caption = OracleSVCRes.GetString(OracleRESStr.TitleQueryParams);
            this.UilConn = conn;
            CreateUILParameters();
            
        }
        finally
        {
            OracleSVCDbg.ExitFxn();
        }
    }

    /// <summary>
    /// Every result other than OK marks the dialog cancelled. The dialog's own DialogResult is
    /// checked, not the argument.
    /// </summary>
    protected override void PostRun(DialogResult result)
    {
        if (this.UIVDialog.DialogResult != DialogResult.OK)
        {
            SetCancelled(true);
        }
    }

    /// <summary>
    /// Creates one in/out PL/SQL parameter per bind name, with the default type and 1-based
    /// positions. For example, ["a", "b"] becomes a at position 1 and b at position 2. A null or
    /// empty list leaves m_parameters unchanged.
    /// </summary>
    protected override void CreateUILParameters()
    {
        if (m_bindVars != null && m_bindVars.Count > 0)
        {
            m_parameters = new OracleUILParameter[m_bindVars.Count];
            for (int i = 0; i < m_bindVars.Count; i++)
            {
                //Oracle - Sample only handles scalar type PL/SQL bind params which are default param;
                m_parameters[i] = new OracleUILPLSQLParameter(m_bindVars[i],
                  default(PLSQLType), ParameterDirection.InputOutput, (i + 1));
            }
        }
    }

    /// <summary>
    /// Supplies the view that the base class shows for this dialog.
    /// </summary>
    protected override OracleUIVDialogBase getDialog()
    {
        return new OracleUIVQueryWindowBindParameter(this);
    }

    /// <summary>
    /// Rebuilds the command's parameters from the dialog entries, in order. Each PLSQLType is
    /// converted to the provider's type. The value is assigned before SetOracleParamSizeAndValue is
    /// called, so that step sees the value the user entered.
    /// </summary>
    public override void AddOracleParameter(DbCommand oracleCmd, DatabaseVersion dbVersion)
    {
        

        DbProvider dbPrv = DbProvider.GetInstance(oracleCmd.Connection);
        oracleCmd.Parameters.Clear();
        DbParameter parameter = null;
        foreach (OracleUILParameter parameterInfo in Parameters)
        {
            parameter = dbPrv.CreateDbProviderParameter();
            parameter.ParameterName = parameterInfo.Name;
            parameter.Direction = parameterInfo.ParameterDirection;
            dbPrv.SetParameterProviderDbType(parameter, dbPrv.GetProviderDbType((PLSQLType)parameterInfo.ParamType));
            parameter.Value = parameterInfo.InValue;
            OracleUILParameter.SetOracleParamSizeAndValue(parameter, oracleCmd.Connection, dbVersion);
            
            oracleCmd.Parameters.Add(parameter);
        }
    }

    /// <summary>
    /// The first call caches either the connection's supported type list or, when there is no
    /// connection, an empty list. Later calls return that same cached list.
    /// </summary>
    internal System.Collections.ArrayList GetPLSQLTypesForDisplay(ParameterDirection paramDir)
    {
        if (m_suppPlstypes == null)
        {
            if (this.UilConn != null)
            {
                m_suppPlstypes = this.UilConn.OmoConnCachedProperties.SupportedPlstypes;
            }
            else
            {
                m_suppPlstypes = new System.Collections.ArrayList(0);

            }
             
        }
        return m_suppPlstypes;
    }
}
#endregion

#region OracleUILQueryWindowDMLBindParameter class

/// <summary>
/// WindowBindParamater override the base class behaviour and route it to 
/// VsIVsWindowOutput - the DocPane window instead of the UI control
/// </summary>
internal class OracleUILQueryWindowDMLBindParameter : OracleUILParamDialog
{
    /// <summary>
    /// Bind names in scan order. Each one becomes an input parameter.
    /// </summary>
    private List<string> m_bindVars;
    /// <summary>
    /// Lazily built cache of display forms of the supported database types.
    /// </summary>
    private System.Collections.ArrayList m_suppDBTypes;    
    string m_conName = string.Empty;
    internal OracleUILQueryWindowDMLBindParameter(List<string> bindVars, OracleUILQueryCommandType queryCmdType, OracleUILConn conn)
    {
        OracleSVCDbg.EnterFxn();

        try
        {
            m_bindVars = bindVars;
            Caption = OracleSVCRes.GetString(OracleRESStr.TitleQueryParams);
            this.UilConn = conn;
            CreateUILParameters();

        }
        finally
        {
            OracleSVCDbg.ExitFxn();
        }
    }

    protected override void PostRun(DialogResult result)
    {
        if (this.UIVDialog.DialogResult != DialogResult.OK)
        {
            SetCancelled(true);
        }
    }

    /// <summary>
    /// Same layout as the block dialog, except that DML binds are input-only and typed with the
    /// default DataBaseType.
    /// </summary>
    protected override void CreateUILParameters()
    {
        if (m_bindVars != null && m_bindVars.Count > 0)
        {
            m_parameters = new OracleUILParameter[m_bindVars.Count];
            for (int i = 0; i < m_bindVars.Count; i++)
            {
                m_parameters[i] = new OracleUILDatabaseParameter(m_bindVars[i],
                  default(DataBaseType), ParameterDirection.Input, (i + 1));
            }
        }
    }

    /// <summary>
    /// Supplies the DML-specific view for the base class to show.
    /// </summary>
    protected override OracleUIVDialogBase getDialog()
    {
        return new OracleUIVQueryWindowDMLBindParameter(this);
    }

    /// <summary>
    /// Matches the block variant step for step. The one difference is the type mapping, which
    /// starts from a DataBaseType instead of a PLSQLType.
    /// </summary>
    public override void AddOracleParameter(DbCommand oracleCmd, DatabaseVersion dbVersion)
    {
       

        DbProvider dbPrv = DbProvider.GetInstance(oracleCmd.Connection);
        oracleCmd.Parameters.Clear();
        DbParameter parameter = null;
        foreach (OracleUILParameter parameterInfo in Parameters)
        {
            parameter = dbPrv.CreateDbProviderParameter();
            parameter.ParameterName = parameterInfo.Name;
            parameter.Direction = parameterInfo.ParameterDirection;
            dbPrv.SetParameterProviderDbType(parameter, dbPrv.GetDorneNorTypeFromOmoDbType((DataBaseType)parameterInfo.ParamType));
            parameter.Value = parameterInfo.InValue;
            OracleUILParameter.SetOracleParamSizeAndValue(parameter, oracleCmd.Connection, dbVersion);
            oracleCmd.Parameters.Add(parameter);
        }
    }

    /// <summary>
    /// Converts each supported DataBaseType to its display form once and caches the result. With no
    /// connection, an empty list is cached.
    /// </summary>
    internal System.Collections.ArrayList GetDBTypesForDisplay()
    {
        if (m_suppDBTypes == null)
        {
            if (this.UilConn != null)
            {
                System.Collections.ArrayList SupportedDBTypes = this.UilConn.OmoConnCachedProperties.SupportedDBTypes;
                System.Collections.ArrayList dbTypes = new System.Collections.ArrayList(SupportedDBTypes.Count);
                foreach (DataBaseType dataBaseType in SupportedDBTypes)
                {
                    dbTypes.Add(Oracle.Management.Omo.Utils.GetDatabaseType(dataBaseType));
                }
                m_suppDBTypes = dbTypes;
            }
            else
            {
                m_suppDBTypes = new System.Collections.ArrayList(0);

            }
        }
        return m_suppDBTypes;
    }
}
#endregion

#region OracleUILExtAppDebugPortDialog class
/// <summary>
/// Wraps the dialog used to choose an IP address and port for external-application debugging. The
/// view is created in the constructor.
/// </summary>
internal sealed class OracleUILExtAppDebugPortDialog : OracleUILDialogBase
{
    #region Constructors/Destructors

    internal OracleUILExtAppDebugPortDialog()
    {
        OracleSVCDbg.EnterFxn();

        try
        {
            UIVDialog = new OracleUIVExtAppDebugPortDialog(this);
        }
        finally
        {
            OracleSVCDbg.ExitFxn();
        }
    }

    #endregion

    #region Internal Methods

    /// <summary>
    /// Tries to reserve a one-port range consisting of just the given port. If a socket comes back,
    /// it is closed at once to free the port and the result is true. A null socket gives false.
    /// Socket errors propagate to the caller, and other errors are logged and also give false.
    /// </summary>
    internal bool IsPortAvailable(System.Net.IPAddress hostIP, ushort port)
    {
        try
        {
            // VSG Debug Host Call to Reserve the Port for Debugging.
            ushort startPort = port;
            ushort endPort = port;
            System.Net.Sockets.Socket reservedSocket = OracleUILGlobal.VSGPkg.VSGDebugHost.ReservePort(ref startPort, ref endPort, ref hostIP);

            if (reservedSocket != null)
            {
                reservedSocket.Close();
                return true;
            }
        }
        catch (System.Net.Sockets.SocketException socketException)
        {
            throw socketException;
        }
        catch (System.Exception ex)
        {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILExtAppDebugPortDialog.IsPortAvailable", String.Format("Exception when checking if port number {0} is available on IP Address {1}", port, hostIP), 0, ex);
        }

        return false;
    }

    /// <summary>
    /// Sets the debug host's IP address and port, then writes the IP to the tools options. The
    /// zero, null and false arguments fill that method's other settings.
    /// </summary>
    internal void SetHostIPandPortForDebugging(System.Net.IPAddress hostIP, ushort port)
    {
        // VSG Debug Host Call to Set Host ID and Port for Debugging
        OracleUILGlobal.VSGPkg.VSGDebugHost.DebugIPAddress = hostIP;
        OracleUILGlobal.VSGPkg.VSGDebugHost.ExternalAppDebugPort = port;

        // Write to the Tools/Options
        OracleSVCCfg.WriteToolsOptionsPLSQLDebuggingValues(0, 0, (System.Collections.IDictionary)null, hostIP, false);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// No setup is needed before the dialog is shown.
    /// </summary>
    protected override void PreRun()
    {
    }

    /// <summary>
    /// Every result other than OK marks the dialog cancelled.
    /// </summary>
    protected override void PostRun(DialogResult result)
    {
        if (this.UIVDialog.DialogResult != DialogResult.OK)
        {
            SetCancelled(true);
        }
    }

    #endregion
}
#endregion

#region OracleUILDragDropObjectBase class

/// <summary>
/// The base constructor calls the abstract factory. An override therefore runs before the derived
/// constructor body, while derived fields such as Text are still unassigned, so it should only keep
/// the reference it is given.
/// </summary>
internal abstract class OracleUILDragDropObjectBase
{
    /// <summary>
    /// Created once by the factory and fixed for the object's lifetime.
    /// </summary>
    internal readonly OracleVSGDragDropObjectBase VSGDragDropObject;
    
    #region Constructors/destructors
    internal OracleUILDragDropObjectBase()
    {
        VSGDragDropObject = CreateVSGDragDropObject();
    }
    #endregion

    #region Internal methods (abstract)
    protected abstract OracleVSGDragDropObjectBase CreateVSGDragDropObject();
    #endregion
}
#endregion

#region OracleUILDragDropText class

internal sealed class OracleUILDragDropText : OracleUILDragDropObjectBase
{
    /// <summary>
    /// Assigned after the base constructor has already created VSGDragDropObject.
    /// </summary>
    internal readonly string Text;
    
    #region Constructors/destructors
    internal OracleUILDragDropText(string text)
    {
        this.Text = text;
    }
    #endregion

    #region Protected methods
    protected override OracleVSGDragDropObjectBase CreateVSGDragDropObject()
    {
        return new OracleVSGDragDropText(this);
    }
    #endregion
}
#endregion

#region OracleUILDragDropDataRef class

internal sealed class OracleUILDragDropDataRef : OracleUILDragDropObjectBase
{
    /// <summary>
    /// Read-only view over the private copy, so consumers cannot add or remove items.
    /// </summary>
    internal readonly System.Collections.IList DataRefObjects;
    private System.Collections.ArrayList m_dataRefObjects;

    #region Constructors/destructors
    internal OracleUILDragDropDataRef(System.Collections.ICollection dataRefObjects): base()
    {
        // Copies the caller's collection, so later changes to that collection do not affect the
        // dragged data.
        this.m_dataRefObjects = new System.Collections.ArrayList(dataRefObjects);
        this.DataRefObjects = System.Collections.ArrayList.ReadOnly(this.m_dataRefObjects);
    }
    #endregion

    #region Protected methods
    protected override OracleVSGDragDropObjectBase CreateVSGDragDropObject()
    {
        return new OracleVSGDragDropDataRef(this);
    }
    #endregion
}
#endregion

#region OracleUILDragDropDataRefObject structure

/// <summary>
/// Identifies a dragged data item by type and connection ID, with optional name, schema and parent.
/// Fields the shorter constructors leave out are null.
/// </summary>
internal struct OracleUILDragDropDataRefObject
{
    internal OracleUILDragDropDataRefObjectType Type;
    internal string ConnId;
    internal string Name;
    internal string Schema;
    internal string ParentName;
    internal string ParentSchema;

    /// <summary>
    /// For items identified only by type and connection, such as a connection node itself.
    /// </summary>
    internal OracleUILDragDropDataRefObject(OracleUILDragDropDataRefObjectType type, string connId):
        this(type, connId, null, null, null, null)
    {
    }

    internal OracleUILDragDropDataRefObject(OracleUILDragDropDataRefObjectType type, string connId, string name, string schema):
        this(type, connId, name, schema, null, null)
    {
    }

    internal OracleUILDragDropDataRefObject(OracleUILDragDropDataRefObjectType type, string connId,
                                            string name, string schema, string parentName, string parentSchema)
    {
        this.Type = type;
        this.ConnId = connId;
        this.Name = name;
        this.Schema = schema;
        this.ParentName = parentName;
        this.ParentSchema = parentSchema;
    }
}
#endregion


#region OracleUILAnonymousMethodDoc class
internal class OracleUILAnonymousMethodDoc : OracleUILCodeDocData
{
    /// <summary>
    /// Private, so documents are only built through LaunchDocWindow. The text is read-only, and the
    /// caption is built from the schema name.
    /// </summary>
    private OracleUILAnonymousMethodDoc(bool markDirtyOnCreate, string docId, string programSource, string programName, string schemaName)
    {
        this.ReadOnly = true;
        this.TextData = programSource;
        this.MarkDirtyOnCreate = markDirtyOnCreate;
        this.Id = docId;
        this.Caption = String.Format("ORACLE://Block/{0}/ANONYMOUS_BLOCK", schemaName);
    }

    /// <summary>
    /// Always false, so these documents never offer debugging.
    /// </summary>
    internal bool CanDebugProgram
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Fetches the program source from the debug host and returns null if the result code is
    /// nonzero. Otherwise it reuses a document already registered under the ID or creates one, then
    /// reuses its first view or creates one. The window is shown only when not debugging.
    /// Exceptions are logged, and whatever doc was reached is returned.
    /// </summary>
    public static OracleUILAnonymousMethodDoc LaunchDocWindow(OracleUILOE uilOE, string id, string schemaName, string programName, bool IsDebuggging)
    {
        string programSource;
        int hr = OracleUILGlobal.VSGPkg.VSGDebugHost.GetSource(6, schemaName, programName, out programSource);
        if (hr != 0)
        {
            return null;
        }

        OracleUILAnonymousMethodDoc doc = null;
            
        try
        {
            // If the ID belongs to a document of another type, this cast throws. The catch then
            // logs it and null is returned.
            doc = (OracleUILAnonymousMethodDoc)OracleUILGlobal.GetDoc(id);
            if (doc == null)
            {
                doc = new OracleUILAnonymousMethodDoc(false, id, programSource, programName, schemaName);
            }


            // Retrieve UIVAnonymousMethodDoc if it already exists
            OracleUIVAnonymousMethodDoc uivDoc = null;
            System.Collections.IList uivAnonymousMethodDocList = doc.GetDocViews(typeof(OracleUIVAnonymousMethodDoc));
            bool newUivDoc;
            // Reusing an existing view keeps a second command filter from being added to it below.
            if (uivAnonymousMethodDocList.Count > 0)
            {
                uivDoc = (OracleUIVAnonymousMethodDoc)uivAnonymousMethodDocList[0];
                newUivDoc = false;
            }
            else
            {
                uivDoc = new OracleUIVAnonymousMethodDoc(doc);
                newUivDoc = true;
            }

            if (!IsDebuggging)
            {
                uivDoc.VSGDocView.SetVisible(true, true);
            }

            if (newUivDoc)
            {
                ((OracleVSGCodeViewBase)(uivDoc.VSGDocView)).AddCommandFilter();
            }
        }
        catch (System.Exception ex)
        {
            OracleSVCDbg.WriteLine(ex);
        }

        return doc;
    }

    /// <summary>
    /// Only delegates to the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }
}
#endregion

#region OracleUILAddDBRefDialog class

/// <summary>
/// Offers connection names that are not already used as database references. When the user
/// confirms, it stores the chosen name's connection string.
/// </summary>
internal sealed class OracleUILAddDBRefDialog : OracleUILDialogBase
{
    private OracleUIVAddDBRefDialog m_uivAddDBRefDlg;
    /// <summary>
    /// Candidate connection names. The array starts empty and is replaced only if at least one name
    /// survives filtering.
    /// </summary>
    private string[] m_connections;
    private string[] m_existingDBRefs;
    private string[] m_existingDBRefNames;
    private string m_dbRefName;
    /// <summary>
    /// Stays empty unless the user confirms and the connection-string lookup succeeds.
    /// </summary>
    private string m_dbRefConnStr;

    #region Constructors

    /// <summary>
    /// The existing names must be stored before PopulateConnections, which filters against them.
    /// The view is created afterwards so it sees the filtered list.
    /// </summary>
    internal OracleUILAddDBRefDialog(string[] existingdbrefnames, string[] existingdbrefs)
    {
        m_connections = new string[0];
        m_dbRefName = string.Empty;
        m_dbRefConnStr = string.Empty;

        m_existingDBRefs = existingdbrefs;
        m_existingDBRefNames = existingdbrefnames;

        this.PopulateConnections();

        m_uivAddDBRefDlg = new OracleUIVAddDBRefDialog(this);
        UIVDialog = m_uivAddDBRefDlg;
    }

    #endregion

    #region Public properties

    public string[] Connections
    {
        get
        {
            return (m_connections);
        }
        set
        {
            m_connections = value;
        }
    }

    public string DBRefName
    {
        get
        {
            return (m_dbRefName);
        }
        set
        {
            m_dbRefName = value;
        }
    }

    public string DBRefConnStr
    {
        get
        {
            return (m_dbRefConnStr);
        }
        set
        {
            m_dbRefConnStr = value;
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Lists the available connection names and drops any that match an existing reference name,
    /// ignoring case. For example, existing ["HR"] and connections ["hr", "Sales"] leave ["Sales"].
    /// </summary>
    private void PopulateConnections()
    {
        ArrayList conns = new ArrayList();
        string connName = null;
        string[] connNames = null;

        // Search DataTools Connections and memory connections to find MELTALIN and Oracle connections        
        DDEX_Interface.OracleProviderInterfaceUtilities.GetConnectionNamesFromSE(false, DDEX_Interface.OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders, out connNames);
        if (connNames.Length == 0)
            return;

        foreach (string name in connNames)
        {
            connName = name;
            if (this.FindDBRefByName(connName).Length == 0)
            {
                conns.Add(connName);
            }
        }

        // Copy the fetched connection names
        if (conns.Count > 0)
        {
            m_connections = new string[conns.Count];
            conns.CopyTo(m_connections);
        }
    }

    /// <summary>
    /// On OK, looks up the chosen name's connection string. If the lookup fails, DBRefConnStr keeps
    /// its earlier value, which is initially empty. Any other result marks the dialog cancelled.
    /// </summary>
    protected override void PostRun(DialogResult result)
    {
        if (m_uivAddDBRefDlg.DialogResult == DialogResult.OK)
        {
            string dbrefConn = null;
            string server = null;

            if (DDEX_Interface.OracleProviderInterfaceUtilities.GetConnectionString(this.DBRefName, out dbrefConn, out server))
            {
                this.DBRefConnStr = dbrefConn;
            }
        }
        else
        {
            SetCancelled(true);
        }
    }

    /// <summary>
    /// Compares by OracleUILConn.Equals rather than by raw text. On a match it returns the
    /// argument, not the stored entry, and it returns an empty string when nothing matches.
    /// </summary>
    public string FindDBRefByConnStr(string connStr)
    {
        OracleUILConn uilConn1 = new OracleUILConn(connStr);
        foreach (string dbref in m_existingDBRefs)
        {
            OracleUILConn uilConn2 = new OracleUILConn(dbref);
            if (uilConn2.Equals(uilConn1))
            {
                return (connStr);
            }
        }
        return (string.Empty);
    }

    /// <summary>
    /// Compares both names lowercased and returns the stored spelling, so "hr" finds "HR". An empty
    /// string means the name is free.
    /// </summary>
    public string FindDBRefByName(string connName)
    {
        // Make sure the connection name is not already being used for some other connection
        foreach (string connectionName in m_existingDBRefNames)
        {
            if (connName.ToLower() == connectionName.ToLower())
            {
                return (connectionName);
            }
        }

        return (string.Empty);
    }
    #endregion

}
#endregion


} /*Oracle.VsDevTools*/
