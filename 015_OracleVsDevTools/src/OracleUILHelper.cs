/*
 * Static helpers for an Oracle tooling package in Visual Studio. They trace database commands
 * before running them, turn compile errors into summary text, task-list entries and output-window
 * messages, and clone stored-procedure, function and package-method metadata, deciding whether
 * type names get double quotes. They also convert quoting, escapes and line endings, build unique
 * object, user and role names against cached name lists, look up connections, and pick the local
 * IP address for PL/SQL debugging. The class keeps no state of its own; shared state (trace level,
 * task provider, output pane, open documents, connections) is reached through OracleUILGlobal. The
 * debug-address path runs from GetHostIPandPort through GetHostIPAddresses, may show a dialog, and
 * saves the chosen address back to the tools options.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX2;
using Microsoft.Win32;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Helper class.
  /// </summary>
  public class OracleUILHelper
  {
    #region UDTAttribute const strings
    /// <summary>
    /// Literal key strings grouped as user-defined type descriptors: type info, schema, type name,
    /// attribute count and details (name, max size, precision, scale), collection elements, data
    /// values, provider type and status.
    /// </summary>
    private const string UDTTypeInfo            = "TypeInfo";
    private const string UDTSchema              = "Schema";
    private const string UDTTypeName            = "Typename";
    private const string UDTAttributeCnt        = "AttributeCount";
    private const string UDTAttribute           = "Attribute";
    private const string UDTName                = "Name";
    private const string UDTAttributeMaxSize    = "MaxSize";
    private const string UDTAttributePrecision  = "Precision";
    private const string UDTAttributeScale      = "Scale";
    private const string UDTElements            = "Elements";
    private const string UDTElementType         = "ElementType";
    private const string UDTData                = "Data";
    private const string UDTDataValue           = "Value";
    private const string UDTSize                = "Size";
    private const string UDTNumericPrecision    = "NumericPrecision";
    private const string UDTNumericScale        = "NumericScale";
    private const string UDTProviderType        = "ProviderType";
    private const string UDTStatus              = "Status";
    #endregion UDTAttribute const strings

    #region New line constants
    /// <summary>
    /// Bare line-feed separator used throughout the trace and error text built here, unlike the
    /// CRLF endings that ReplaceCntlChar produces.
    /// </summary>
    internal const string SlashN = "\n";

    /// <summary>
    /// Name of the seed pluggable database, the same SEED database the script header below refers
    /// to.
    /// </summary>
    internal const string SystemPDB = "PDB$SEED";

    /// <summary>
    /// Header block for a generated create-pluggable-database script; every line starts with "--
    /// --" so the whole block is a SQL line comment, lines are joined with CRLF, and no line break
    /// follows the last line.
    /// </summary>
    internal const string CreateScriptPluggableDBComments =
      "-- -- Update the following the pluggable database name, administrator name, and\r\n" +
      "-- -- administrator password.  Also, update the data file locations of the SEED\r\n" +
      "-- -- pluggable database, and new pluggable database in the FILE_NAME_CONVERT\r\n" +
      "-- -- clause.  It is recommended that the data files of the new pluggable database\r\n" +
      "-- -- be placed in a directory with the same name as the new pluggable database.\r\n" +
      "-- -- Make sure that all data files of the seed pluggable database are mapped.";
    #endregion New line constants
    
    /// <summary>
    /// Instances hold nothing; every other member of the class is static or const.
    /// </summary>
    public OracleUILHelper()
    {
    }

    #region Tracing
    /// <summary>
    /// Header variant: the timestamp line is framed by dash rulers above and below.
    /// </summary>
    public static void DisplayStatementTracingHeader(StatementTracingEventArgs args)
    {
      // Delegates with bIsHeader true, so the dash rows are added.
      DisplayStatementTracing(args, true);
    }

    /// <summary>
    /// Plain variant: the same message without the dash rulers.
    /// </summary>
    public static void DisplayStatementTracing(StatementTracingEventArgs args)
    {
      DisplayStatementTracing(args, false);
    }

    /// <summary>
    /// Builds one trace entry: a timestamp line (local time, managed thread id, component,
    /// class.method, optional elapsed time), optional rulers, the command text, and one name line
    /// and one value line per parameter. The finished text goes to the TraceLevel-gated writer, so
    /// the whole message is built even when tracing is off.
    /// </summary>
    public static void DisplayStatementTracing(StatementTracingEventArgs args,
                                               bool bIsHeader)
    {
      String strTimestamp = null;
      // When TimeConsume is set, "Time : " and its value follow the method name directly in the
      // same line.
      if (args.TimeConsume != null)
      {
        strTimestamp = String.Format("{0:MM/dd/yyy hh:mm:ss.fff} TID:{1} ({2}) {3}.{4}" + 
                                      "Time : {5}", DateTime.Now, 
                                      Thread.CurrentThread.ManagedThreadId, 
                                      args.Component, args.ClassName, 
                                      args.MethodName, args.TimeConsume);
      }
      else
      {
        strTimestamp = String.Format("{0:MM/dd/yyy hh:mm:ss.fff} TID:{1} ({2}) {3}.{4}",
                                      DateTime.Now, 
                                      Thread.CurrentThread.ManagedThreadId, 
                                      args.Component, args.ClassName,
                                      args.MethodName);
      }

      // Ruler width equals the timestamp line length, e.g. a 64-character line gets 64 dashes
      // above and 64 below.
      int iLengthofHeader = strTimestamp.Length;

      StringBuilder sbTraceMsg = new StringBuilder(1024);
      
      int i = 0;

      if (bIsHeader)
      {  
        for (i = 0; i < iLengthofHeader; i++)
        {
          sbTraceMsg.Append("-");  
        }
        sbTraceMsg.Append(SlashN);
      }
      
      sbTraceMsg.Append(strTimestamp);
      sbTraceMsg.Append(SlashN);
      
      if (bIsHeader)
      {
       for(i = 0; i < iLengthofHeader; i++)
        {
          sbTraceMsg.Append("-");  
        }
        sbTraceMsg.Append(SlashN);
      }

      // A null command skips the SQL section, so the entry holds only the timestamp lines.
      DbCommand cmd = (DbCommand)args.DatabaseCommand;
      if (cmd != null)
      {
        DbCommand dbCmd = (DbCommand)cmd;
        if (dbCmd == null)
        {
          sbTraceMsg.Append(cmd.CommandText);
          sbTraceMsg.Append("\n\n");
        }
        else
        {
          sbTraceMsg.Append(dbCmd.CommandText);
          sbTraceMsg.Append(SlashN);

          DbParameterCollection cmdParams = (DbParameterCollection)dbCmd.Parameters;
          Object oParamValue = null;
          // The "Parameters:" block appears only when the command has at least one parameter.
          if ((cmdParams != null) && (cmdParams.Count > 0))
          {
            sbTraceMsg.Append("Parameters:\n");
            foreach (DbParameter sqlParam in cmdParams)
            {
              sbTraceMsg.AppendFormat("Param Name: {0} \n", sqlParam.ParameterName);  
              oParamValue = sqlParam.Value;
              // Both null and DBNull print as <NULL>, so they stay distinct from an empty string
              // value.
              if (oParamValue == null || oParamValue == System.DBNull.Value)  
                oParamValue = "<NULL>";

                sbTraceMsg.AppendFormat("Param Value: {0}\n", oParamValue.ToString());
            }
            // Blank line after the parameter block; the following append adds one more, separating
            // this entry from the next in the trace window.
            sbTraceMsg.Append(SlashN);
          }
          sbTraceMsg.Append(SlashN);
        }
      }
      DisplayStatementTracing(sbTraceMsg);
    }

    /// <summary>
    /// Both sinks write only when the package TraceLevel is above zero; zero or a negative level
    /// suppresses all output.
    /// </summary>
    public static void DisplayStatementTracing(StringBuilder strBldr)
    {
      if (OracleUILGlobal.VSGPkg.TraceLevel>0)
      {
        OracleUILGlobal.WriteToOracleTraceWindow(strBldr.ToString());      
      }
    }

    public static void DisplayStatementTracing(string text)
    {
      if (OracleUILGlobal.VSGPkg.TraceLevel>0)
      {
        OracleUILGlobal.WriteToOracleTraceWindow(text);      
      }
    }

    /// <summary>
    /// Execution wrappers: when tracing is on, the caller is identified and its class and method
    /// names are traced with the command before it runs. The provider's result and any exception
    /// from the command pass through unchanged.
    /// </summary>
    public static DbDataReader ExecuteReader(DbCommand cmd)
    {
      if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
      {
        // Frame 1 is the method that called this wrapper; frame 0 would be the wrapper itself,
        // which would make every trace show the same name.
        StackFrame frame = new StackFrame(1, true);
        System.Reflection.MethodBase method = frame.GetMethod();
        DisplayStatementTracing(new StatementTracingEventArgs("ODT", 
                                                              method.DeclaringType.Name, 
                                                              method.Name, 
                                                              cmd, 
                                                              null));
      }
      return cmd.ExecuteReader();
    }

    /// <summary>
    /// Same behaviour as ExecuteReader; the caller's method is looked up once per name it supplies.
    /// </summary>
    public static DbDataReader ExecuteDbReader(DbCommand cmd)
    {
      if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
      {
        StackFrame frame = new StackFrame(1, true);
        DisplayStatementTracing(new StatementTracingEventArgs("ODT", 
                                                              frame.GetMethod().DeclaringType.Name, 
                                                              frame.GetMethod().Name, 
                                                              cmd, 
                                                              null));
      }
      return cmd.ExecuteReader();
    }

    /// <summary>
    /// Returns the provider's affected-row count unchanged.
    /// </summary>
    public static Int32 ExecuteNonQuery(DbCommand cmd)
    {
      if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
      {
        StackFrame frame = new StackFrame(1, true);
        DisplayStatementTracing(new StatementTracingEventArgs("ODT", 
                                                              frame.GetMethod().DeclaringType.Name, 
                                                              frame.GetMethod().Name, 
                                                              cmd, 
                                                              null));
      }
      return cmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Returns whatever ExecuteScalar yields, the first column of the first row or null.
    /// </summary>
    public static object ExecuteDbScalar(DbCommand cmd)
    {
      if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
      {
        StackFrame frame = new StackFrame(1, true);
        DisplayStatementTracing(new StatementTracingEventArgs("ODT", 
                                                              frame.GetMethod().DeclaringType.Name, 
                                                              frame.GetMethod().Name, 
                                                              cmd, 
                                                              null));
      }
      return cmd.ExecuteScalar();
    }
    #endregion Tracing

    /// <summary>
    /// Returns a two-element array. Element 0 is the MsgSuccess resource filled with the error and
    /// warning counts; element 1 is the detail text, one header and one message line per entry. A
    /// null collection gives counts 0 and 0 and empty details. The MsgSuccess format is used
    /// whatever the counts are, whereas DisplayErrorsInOutputWindow switches to MsgFailed when
    /// errors exist.
    /// </summary>
    public static string[] GetCompileErrors(ErrorCollection errorCollection)
    {
      string sError   = OracleSVCRes.GetString(OracleRESStr.MsgLine);
      string sColumn  = OracleSVCRes.GetString(OracleRESStr.MsgColumn);
      StringBuilder   sbAllErrors = new StringBuilder(1024);
      int iErrorCount   = 0;
      int iWarningCount = 0;
      String[] strMessages = new String[2];
      int iArrayIndex = 0;

      if (errorCollection != null)
      {
        foreach (Oracle.Management.Omo.Error omoMsg in errorCollection)
        {
          // Entries of any other ErrorType are still listed but add to neither count.
          if (omoMsg.ErrorType == ErrorType.Warning)
          {
            iWarningCount++;
          }
          else if (omoMsg.ErrorType == ErrorType.Error)
          {
            iErrorCount++;
          }

          if (omoMsg.LineNumber != 0)
          {
            sbAllErrors.Append( String.Format(sError, omoMsg.LineNumber) );
          }
          if (omoMsg.ColumnNumber != 0)
          {
            sbAllErrors.Append(", ");
            sbAllErrors.Append(String.Format(sColumn, omoMsg.ColumnNumber));
          }
          sbAllErrors.Append(SlashN);
          sbAllErrors.Append(omoMsg.Message +  SlashN);
        }
      }
      // The summary fills slot 0 and the detail text slot 1, matching the array size of 2
      // allocated above.
      strMessages[iArrayIndex++] = 
                        String.Format(
                          OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 
                          iErrorCount, iWarningCount);
      strMessages[iArrayIndex++] = sbAllErrors.ToString();
      return(strMessages);
    }

    /// <summary>
    /// Drops carriage returns outside double-quoted runs and keeps everything inside them; each '"'
    /// toggles the quoted state. Example: x CR LF, then "y CR LF" becomes x LF then "y CR LF", with
    /// the quoted CR kept. A null string throws on Length.
    /// </summary>
    public static string StripCR(string s)
    {
      bool bInQuote = false;
      StringBuilder sb = new StringBuilder();

      for (int i = 0; i < s.Length; i++)
      {
        if (s[i] == '"')
        {
          // The quote character itself is always copied; only the state flips.
          bInQuote = !bInQuote;
          sb.Append(s[i]);
        }
        else
        {
          if (bInQuote)
          {
            sb.Append(s[i]);
          }
          else if (s[i] != '\r')
          {
            sb.Append(s[i]);
          }
        }
      }

      return sb.ToString();
    }

    /// <summary>
    /// True only when the context, its connection, that connection's Omo connection and its
    /// PreserveCase flag are all present and set; any missing link yields false instead of
    /// throwing.
    /// </summary>
    internal static bool PreserveCase(OracleUILConnCtx connCtx)
    {
      return (
               connCtx != null && 
               connCtx.UILConn != null && 
               connCtx.UILConn.OmoConn != null &&
               connCtx.UILConn.OmoConn.PreserveCase
             );
    }

    /// <summary>
    /// Copies return-value type details into an existing destination parameter. With PreserveCase
    /// set, the type schema, type name and package name are copied as they are; otherwise each is
    /// wrapped in double quotes, e.g. SCOTT becomes "SCOTT". A null source name becomes just the
    /// two quote characters, because concatenating null adds nothing.
    /// </summary>
    internal static void CloneReturnValue(OracleUILConnCtx connCtx, 
                                          Parameter src, Parameter dest)
    {
      dest.DataType.PLSQLType = src.DataType.PLSQLType;

      dest.DefaultValue = src.DefaultValue;
      if (PreserveCase(connCtx))
      {
        dest.DataType.TypeSchema = src.DataType.TypeSchema;
        dest.DataType.UserDefinedType = src.DataType.UserDefinedType;
        dest.DataType.UDTPackageName = src.DataType.UDTPackageName;
      }
      else
      {
        dest.DataType.TypeSchema = "\"" + src.DataType.TypeSchema + "\"";
        dest.DataType.UserDefinedType = "\"" + src.DataType.UserDefinedType + "\"";
        dest.DataType.UDTPackageName = "\"" + src.DataType.UDTPackageName + "\"";
      }
      dest.DataType.CustomType = src.DataType.CustomType;
      dest.UseDefaultValue = src.UseDefaultValue;
      dest.Value = src.Value;
      dest.NoCopy = src.NoCopy;
    }

    /// <summary>
    /// Builds a copy of a package method under the given package. The method name is always quoted,
    /// Pipelined is copied only for newer connection versions, the return value is copied only for
    /// functions that have one, and each parameter is cloned in order with the new method as its
    /// owner.
    /// </summary>
    internal static PackageMethod CloneMethod(OracleUILConnCtx connCtx,
                                              Package package, 
                                              PackageMethod original)
    {
      PackageMethod clone = new PackageMethod(package);
      clone.Name = "\"" + original.Name + "\"";
      clone.MethodType = original.MethodType;
      // Compares the numeric value of the DBVersion enum; at 80 or below, the clone keeps its
      // default Pipelined value.
      if (((int)connCtx.UILConn.DBVersion) > 80)  //9.0 or later - pipelined is not applicable to prior versions
      {
          clone.Pipelined = original.Pipelined;   //so not handling here
      }

      // Procedures, and functions whose original has no return value, leave the clone's
      // ReturnValue untouched.
      if (clone.MethodType == MethodType.Function && original.ReturnValue != null)
      {
        CloneReturnValue(connCtx, original.ReturnValue, clone.ReturnValue);
      }

      foreach (Parameter parm in original.Parameters)
      {
        clone.Parameters.Add(CloneParameter(connCtx, parm, false, clone));
      }
      return clone;
    }

    /// <summary>
    /// Creates a parameter owned by method, choosing the constructor from the runtime type of
    /// method. If method is none of the three handled types, clone stays null and the first
    /// property assignment below throws NullReferenceException.
    /// </summary>
    internal static Parameter CloneParameter(OracleUILConnCtx connCtx,
                                  Parameter original, bool isRetVal, OmoObject method)
    {
      Parameter clone = null;

      if (method is StoredProcedure)
      {
        clone = new Parameter((StoredProcedure)method);
      }
      else if (method is Function)
      {
        clone = new Parameter((Function)method);
      }
      else if (method is PackageMethod)
      {
        clone = new Parameter((PackageMethod)method);
      }

      // Return-value clones keep the name given by the new Parameter; ordinary parameters get the
      // original name in double quotes.
      if (!isRetVal)
      {
        clone.Name = "\"" + original.Name + "\"";
      }
      clone.Direction = original.Direction;
      clone.NoCopy = original.NoCopy;

      clone.DataType.PLSQLType = original.DataType.PLSQLType;

      // Type names follow the same PreserveCase rule as CloneReturnValue: copied as they are when
      // set, double-quoted otherwise.
      if (PreserveCase(connCtx))
      {
        clone.DataType.TypeSchema = original.DataType.TypeSchema;
        clone.DataType.UserDefinedType = original.DataType.UserDefinedType;
        clone.DataType.UDTPackageName = original.DataType.UDTPackageName;
      }
      else
      {
        clone.DataType.TypeSchema = "\"" + original.DataType.TypeSchema + "\"";
        clone.DataType.UserDefinedType = "\"" + original.DataType.UserDefinedType + "\"";
        clone.DataType.UDTPackageName = "\"" + original.DataType.UDTPackageName + "\"";
      }

      clone.DataType.CustomType = original.DataType.CustomType;
      clone.Value = original.Value;
      clone.DefaultValue = original.DefaultValue;

      return clone;
    }

    /// <summary>
    /// The copy is created in connCtx.OmoSchema, not in the original's schema object. The owner
    /// schema name is quoted unless PreserveCase is set, while the object name is always quoted.
    /// Parameters are cloned in their original order.
    /// </summary>
    internal static StoredProcedure CloneStoredProcedure(OracleUILConnCtx connCtx, 
                                                   StoredProcedure original)
    {
      StoredProcedure clone = new StoredProcedure(connCtx.OmoSchema);

      if (PreserveCase(connCtx))
      {
        clone.OwnerSchemaName = original.OwnerSchemaName;
      }
      else
      {
        clone.OwnerSchemaName = "\"" + original.OwnerSchemaName + "\"";
      }
      clone.Name = "\"" + original.Name + "\"";
      clone.AuthenticationID = original.AuthenticationID;

      foreach (Parameter parm in original.Parameters)
      {
        clone.Parameters.Add(CloneParameter(connCtx, parm, false, clone));
      }
      return clone;
    }

    /// <summary>
    /// Follows the CloneStoredProcedure pattern, adding the version-gated Pipelined copy and the
    /// return value copy, which is skipped when the original has none.
    /// </summary>
    internal static Function CloneFunction(OracleUILConnCtx connCtx, 
                                            Function original)
    {
      Function clone = new Function(connCtx.OmoSchema);

      if (PreserveCase(connCtx))
      {
        clone.OwnerSchemaName = original.OwnerSchemaName;
      }
      else
      {
        clone.OwnerSchemaName = "\"" + original.OwnerSchemaName + "\"";
      }
      clone.Name = "\"" + original.Name + "\"";
      clone.AuthenticationID = original.AuthenticationID;

      if (((int)connCtx.UILConn.DBVersion) > 80)  //9.0 or later - pipelined is not applicable to prior versions
      {
          clone.Pipelined = original.Pipelined;   //so not handling here
      }

      if (original.ReturnValue != null)
      {
        CloneReturnValue(connCtx, original.ReturnValue, clone.ReturnValue);
      }

      foreach (Parameter parm in original.Parameters)
      {
        clone.Parameters.Add(CloneParameter(connCtx, parm, false, clone));
      }
      return clone;
    }

    /// <summary>
    /// Brings a name's quoting into line with bPreserveCase. When it is true, a name wrapped in
    /// quotes loses them ("Scott" becomes Scott); when it is false, an unquoted name gains them
    /// (SCOTT becomes "SCOTT"). Names already in the right form, and null, come back as they are.
    /// </summary>
    internal static string ConvertSchemaName(string schemaName, bool bPreserveCase)
    {
      if (schemaName != null)
      {
        int iLen = schemaName.Length;
        // A lone quote character has length 1, so it counts as unquoted and is wrapped when
        // bPreserveCase is false.
        if (iLen >= 2 && schemaName[0] == '"' && 
            schemaName[iLen - 1] == '"')
        {
          if (bPreserveCase)
          {
            return schemaName.Substring(1, iLen - 2);
          }
        }
        else
        {
          if (!bPreserveCase)
          {
            return '"' + schemaName + '"';
          }
        }
      }

      return schemaName;
    }

    /// <summary>
    /// The output is null for a null or empty input; otherwise it is a new array of the same length
    /// with each element converted. The input array is left unmodified.
    /// </summary>
    internal static void ConvertSchemaNames(string[] schemaNames, 
                                            out string[] newSchemaNames,
                                            bool bPreserveCase)
    {
      newSchemaNames = null;

      if (schemaNames != null && schemaNames.Length > 0)
      {
        int iCount = schemaNames.Length;
        string[] convertedNames = new string[iCount];
        for (int i = 0; i < iCount; i++)
        {
          convertedNames[i] = 
            ConvertSchemaName(schemaNames[i], bPreserveCase);
        }
        newSchemaNames = convertedNames;
      }
    }

    internal static void ClearTaskList()
    {
      // A failure HRESULT from removing the tasks is passed to OracleSVCDbg.ThrowIf.
      int iRet = OracleUILGlobal.VSGPkg.TaskProvider.RemoveErrorTasks();
      OracleSVCDbg.ThrowIf(iRet != Microsoft.VisualStudio.VSConstants.S_OK);
    }

    /// <summary>Display Errors in Task List</summary>
    /// <param name="uivMethodDoc">The UIV method doc.</param>
    /// <param name="errors">The errors.</param>
    internal static void DisplayErrorsInTaskList(OracleUIVMethodDoc uivMethodDoc, 
                                                 ErrorCollection errors)
    {
      // The error tasks are cleared first, so the task list shows only this compile's results. The
      // document moniker passed on is "oracle:" followed by the document id.
      OracleVSGTaskProvider taskProvider = OracleUILGlobal.VSGPkg.TaskProvider;

      //Remove all the error tasks
      int iRetVal = taskProvider.RemoveErrorTasks();
      OracleSVCDbg.ThrowIf(iRetVal != Microsoft.VisualStudio.VSConstants.S_OK);

      DisplayTextErrorsInTaskList("oracle:" + uivMethodDoc.UILDocData.Id,
             ((OracleVSGCodeDocData)uivMethodDoc.UILDocData.VSGDocData).VsTextLines, 
                                  errors);
    }

    /// <summary>Display Errors in Task List</summary>
    /// <param name="filename">The file name.</param>
    /// <param name="errors">The errors.</param>
    /// <param name="textLines">The text lines.</param>
    internal static void DisplayTextErrorsInTaskList(string filename,
                                     IVsTextLines textLines, ErrorCollection errors)
    {
      // Turns each error into a task with a zero-width span at the error position, then registers
      // all of them in one AddNewTasks call and checks its HRESULT.
      int iRetVal = 0;
      OracleVSGTaskProvider taskProvider = OracleUILGlobal.VSGPkg.TaskProvider;

      ArrayList arrErrorInfo = new ArrayList();
      OracleVSGErrorInfo errorInfo = null;

      // TextSpan is a struct reused across iterations; all four fields are assigned on every pass,
      // so no value carries over from the previous error.
      TextSpan tspanError;
      foreach (Oracle.Management.Omo.Error oError in errors)
      {
        //Set the line and column number 
        tspanError.iStartIndex  = Convert.ToInt32(oError.ColumnNumber);
        tspanError.iStartLine   = Convert.ToInt32(oError.LineNumber);
        tspanError.iEndIndex    = Convert.ToInt32(oError.ColumnNumber);
        tspanError.iEndLine     = Convert.ToInt32(oError.LineNumber);

        // Zero Index based line/column number hence decrement
        if (tspanError.iStartLine > 0)
          tspanError.iStartLine--;
        if (tspanError.iStartIndex > 0)
          tspanError.iStartIndex--;
        if (tspanError.iEndLine > 0)
          tspanError.iEndLine--;
        if (tspanError.iEndIndex > 0)
          tspanError.iEndIndex--;

        errorInfo = new OracleVSGErrorInfo(oError.Message, 
                                            tspanError,
                                           (Int32)oError.Sequence);

        arrErrorInfo.Add(errorInfo);
      }

      // The task provider receives the package's OLE service provider, the moniker, the text
      // buffer and the collected error list together.
      iRetVal = taskProvider.AddNewTasks(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider, 
                                         filename, 
                                         textLines, 
                                         arrErrorInfo);

      OracleSVCDbg.ThrowIf(iRetVal != Microsoft.VisualStudio.VSConstants.S_OK);
    }

    /// <summary>
    /// Returns true only for the PUBLIC schema. With preserveCase set, only "PUBLIC" or the quoted
    /// "\"PUBLIC\"" match. Otherwise any casing of unquoted public matches, but a quoted lower-case
    /// form does not, because ToUpper keeps the quotes. A null name throws on ToUpper when
    /// preserveCase is false.
    /// </summary>
    internal static bool CanAddSchema(bool preserveCase, string schemaName)
    {
      if (preserveCase)
      {
        if ((schemaName != "PUBLIC") && (schemaName != "\"PUBLIC\""))
        {
          return false;
        }
      }
      else
      {
        if ((schemaName.ToUpper() != "PUBLIC") && (schemaName != "\"PUBLIC\""))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Returns true when the object is marked NotInDatabase, or when probing its properties raises
    /// OmoException with OBJECT_DELETED; other Omo errors are rethrown. A null object returns
    /// false. For package methods the parent package is probed instead.
    /// </summary>
    internal static bool IsObjectDeleted(OmoObject omoObj)
    {
      if (omoObj == null)
      {
        return false;
      }
      if (omoObj.State == ObjectState.NotInDatabase)
      {
        return true;
      }

      //Package and method always uses the package
      if (omoObj is PackageMethod)
      {
        // The method is replaced by its parent. This first Initialize call sits outside the try,
        // so an exception from it propagates directly instead of reaching the OBJECT_DELETED
        // check.
        omoObj = omoObj.Parent;
        omoObj.Initialize();
      }

      // Placeholders for the out arguments below; the probe is made only for its chance to throw,
      // and the values are not used afterwards.
      DateTime dtCreateDate = new DateTime(), 
               dtModifiedDate = new DateTime();
      Status omoStatus = Status.Valid;

      try
      {
        omoObj.Initialize();
        // Users and roles use their own parameterless GetBasicProperties; every other object type
        // uses the overload with out arguments.
        if (((int)TypeOfDatabaseObject.User) == ((int)omoObj.DatabaseObjectType))
        {
          ((User)omoObj).GetBasicProperties();
        }
        else if (((int)TypeOfDatabaseObject.Role) == ((int)omoObj.DatabaseObjectType))
        {
          ((Role)omoObj).GetBasicProperties();
        }
        else
        {
          omoObj.GetBasicProperties(out dtCreateDate, 
                                    out dtModifiedDate, 
                                    out omoStatus);
        }
      }
      catch (OmoException omoEx)
      {
        if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
        {
          return true;
        }
        //throw only for condition other than OBJECT_DELETED
        throw omoEx;
      }
      return false;
    }

    /// <summary>
    /// Tears down a data set bottom-up: disposes each column, clears and disposes each table, then
    /// clears the table list and disposes the set. A null set is ignored.
    /// </summary>
    internal static void DisposeDataSet(DataSet ds)
    {
      if (ds != null)
      {
        // Tables are only emptied inside the loop, not removed, so enumerating ds.Tables stays
        // valid; they are removed from the set only after the loop.
        foreach (DataTable dt in ds.Tables)
        {
          foreach (DataColumn col in dt.Columns)
            col.Dispose();
          dt.Columns.Clear();
          dt.Clear();
          dt.Dispose();
        }            
        ds.Clear(); 
        ds.Tables.Clear(); 
        ds.Dispose();
        ds = null;
      }
    }

    /// <summary>Escapes the token.</summary>
    /// <param name="s">The token.</param>
    /// <param name="escapeChar">The escape char.</param>
    /// <param name="escapeMap">The escape map.</param>
    /// <param name="sb">The StringBuilder.</param>
    /// <returns>The escaped token string.</returns>
    internal static String EscapeToken( string s, 
                                        char escapeChar,
                                        char[] escapeMap, 
                                        StringBuilder sb)
    {
      // escapeMap holds pairs: each even slot holds a raw character and the next slot its code.
      // Each input character found among the raw slots becomes escapeChar plus its code, and
      // others are copied. Example: map {'.','d','"','q'} with escapeChar '\' turns a.b into \d
      // between a and b. The escape character itself is escaped only if the map lists it. A passed
      // builder is reused and reset.
      if (sb == null) sb = new StringBuilder();
      sb.Length = 0; // prepare for reuse

      int iLen = escapeMap.Length;
      char c;
      int i;
      foreach (char ch in s)
      {
        /* search escape map for the OracleUILtoken;
           look on even indices ... *************************/ 
        c = ch;
        i = 0;
        // Only even slots are searched; with no match, i ends at or beyond iLen.
        for (; i < iLen; i += 2)
        {
          if (escapeMap[i] == c) break;
        }

        // The test needs a partner slot, so a match in the last slot of an odd-length map is
        // treated as not found and copied as is.
        if (i + 1 < iLen) // found OracleUILtoken in map
        {
          sb.Append(escapeChar);
          sb.Append(escapeMap[i + 1]);
        }
        else
        {
          sb.Append(c);
        }
      }
      return sb.ToString();
    }

    /// <summary>Unescapes the token.</summary>
    /// <param name="s">The OracleUILtoken.</param>
    /// <param name="escapeChar">The escape char.</param>
    /// <param name="escapeMap">The escape map.</param>
    /// <param name="sb">The StringBuilder.</param>
    /// <returns>The unescaped OracleUILtoken string.</returns>
    internal static String UnescapeToken( string s, 
                                          char escapeChar,
                                          char[] escapeMap, 
                                          StringBuilder sb)
    {
      // Reverses EscapeToken. After escapeChar, the next character is looked up among the codes in
      // the odd slots and replaced by its raw partner; an unknown code is emitted together with
      // the escapeChar in front of it. With the map above, the code sequence \d becomes '.', while
      // \x stays \x. An escapeChar at the very end of s is dropped, since nothing follows it.
      if (sb == null) 
        sb = new StringBuilder();
      
      sb.Length = 0; // prepare for reuse
      bool bSawEscapeChar = false;

      int iLen = escapeMap.Length;
      char c;
      int i;
      foreach (char ch in s)
      {
        c = ch;
        if (bSawEscapeChar)
        {
          i = 1;
          /* search escape map for the OracleUILtoken;
             look on odd indices ... *************************/
          for (; i < iLen; i += 2)
          {
            if (escapeMap[i] == c) 
              break;
          }

          if (i < iLen) // found OracleUILtoken in map
          {
            sb.Append(escapeMap[i - 1]);
          }
          else
          {
            sb.Append(escapeChar);
            sb.Append(c);
          }
          // The escape state lasts for exactly one following character.
          bSawEscapeChar = false;

        }
        else if (c == escapeChar)
        {
          bSawEscapeChar = true;
        }
        else
        {
          sb.Append(c);
        }
      }
      return sb.ToString();
    }

    /// <summary> Replaces New line character with CR LF, If not available. 
    /// </summary>
    /// <param name="text">The text.</param>
    /// <returns>The CR/LF normalized string.</returns>
    internal static string ReplaceCntlChar(string text)
    {
      // Normalises line endings to CRLF. The text is split on LF and each piece except the last
      // gets CRLF appended, or only LF when the piece already ends in CR, so existing CRLF pairs
      // are not doubled. Example: a LF b CR LF c becomes a CRLF b CRLF c. A trailing LF gives a
      // trailing CRLF, because the final empty piece adds nothing.
      string [] strSplitArray = text.Split(new char[] {'\n'});
      int iArrayLength = strSplitArray.Length;
      StringBuilder strBuilder  = new StringBuilder(1024);
      Int32 index = 1;
      
      foreach (string str in strSplitArray)
      {
        // Empty pieces come from consecutive, leading or trailing LFs; each becomes a bare CRLF
        // unless it is the final piece. Example: a LF LF b gives a CRLF CRLF b.
        if (str == string.Empty)
        {
          // avoid appending CRLF to last empty string which already has it
          if (index != iArrayLength)
          {
            strBuilder.Append("\r\n");          
          }
        }
        else
        {
          // Some strings End with \r append \n only else append \r\n 
          strBuilder.Append(str);
          // The final piece never gets a line break, so text without a trailing LF does not gain
          // one.
          if (index < iArrayLength)
          {
            if (str.EndsWith("\r"))
            {
              strBuilder.Append("\n");
            }
            else
            {
              strBuilder.Append("\r\n");
            }
          }
        }
        index++;
      }
      return strBuilder.ToString();
    }

    /// <summary>
    /// Updates the node if object deleted.
    /// </summary>
    /// <param name="connCtx">The conn CTX.</param>
    /// <param name="omoObject">The omo object.</param>
    /// <param name="node">The node.</param>
    /// <returns>true if node is updated else false.</returns>
    internal static bool UpdateNodeIfObjectDeleted(OracleUILConnCtx connCtx, 
                            OmoObject omoObject, OracleUILConnChildNodeBase node)
    {
      // Package and method always uses the package
      if (omoObject is PackageMethod || omoObject is ObjectMethod)
      {
        // For package methods and object-type methods, both the deletion check and the node update
        // move up to the parent object and its parent node.
        omoObject = omoObject.Parent;
        omoObject.Initialize();
        node = (OracleUILConnChildNodeBase)node.Parent;
      }

      // Prompts only when an object believed to be in the database fails the IsObjectDeleted
      // probe, or is already marked NotInDatabase; otherwise the method returns false at once.
      if (((omoObject.State == ObjectState.InDatabase) && IsObjectDeleted(omoObject)) ||
           omoObject.State == ObjectState.NotInDatabase)
      {
        // The type label is taken from the first matching class below; a type not listed leaves it
        // empty in the message.
        String strObjType = String.Empty;
        String strObjName = String.Empty;
        String strConnName = String.Empty;

        //Get the Object type
        if (omoObject is StoredProcedure)
        {
          strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypeProc);

        }
        else if (omoObject is Function)
        {
          strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc);
        }
        else if (omoObject is Package)
        {
          strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg);
        }
        else if (omoObject is PackageBody)
        {
          strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody);
        }
        else if (omoObject is TriggerBase)
        {
          strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig);
        }
        else if (omoObject is TableBase)
        {
          strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypeTab);
        }
        else if (omoObject is ViewBase)
        {
          strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypeView);
        }
        
        //Get the parent <schema>.<name>
        strObjName = omoObject.OwnerSchemaName + "." + omoObject.Name;

        //Get the connection and display message box
        strConnName = strObjType + "@" + connCtx.UILConn.Name;

        // Yes/No/Cancel prompt, defaulting to Cancel. Yes runs the node's drop cleanup, No
        // switches the node to an error icon, and Cancel changes nothing. In every case the method
        // reports true, because the object was found deleted.
        OracleVSGMsgBoxBtn dlg =
                     OracleUILGlobal.VSGPkg.ShowMessageBox(
                              OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                              string.Format(OracleSVCRes.GetString(
                              OracleRESStr.MsgDisplayObjectDeleted), 
                                                    strObjName, strConnName),
                                  0, 
                                  OracleVSGMsgBoxBtns.YesNoCancel, 
                                  OracleVSGMsgBoxBtn.Cancel, 
                                  OracleVSGMsgBoxIcon.Query);

        //Delete the node only if user selects yes
        if (dlg.DialogResult == DialogResult.Yes)  
        {
          if (node != null)
          {
            node.DoDropDataCleanup();
            return true;
          }
        }
        else if (dlg.DialogResult == DialogResult.No)
        {
          // Types not handled below keep the Unknown icon; a table or view that is neither
          // relational nor object type gets the XML error icon.
          OracleRESOENodeIcon icon = OracleRESOENodeIcon.Unknown;

          //Change the Icon to invalid
          if (omoObject is StoredProcedure)
          {
            icon = OracleRESOENodeIcon.ProcError;
          }
          else if (omoObject is Function)
          {
            icon = OracleRESOENodeIcon.FuncError;
          }
          else if (omoObject is Package || omoObject is PackageBody)
          {
            icon = OracleRESOENodeIcon.PkgError;
          }
          else if (omoObject is TriggerBase)
          {
            icon = OracleRESOENodeIcon.InvalidTrigger;
          }
          else if (omoObject is TableBase)
          {
            if (omoObject is RelationalTable)
            {
              icon = OracleRESOENodeIcon.TabRelError;
            }
            else if (omoObject is ObjectTable)
            {
              icon = OracleRESOENodeIcon.TabObjError;
            }
            else
            {
              icon = OracleRESOENodeIcon.TabXMLError;
            }
          }
          else if (omoObject is ViewBase)
          {
            if (omoObject is RelationalView)
            {
              icon = OracleRESOENodeIcon.ViewRelError;
            }
            else if (omoObject is ObjectView)
            {
              icon = OracleRESOENodeIcon.ViewObjError;
            }
            else
            {
              icon = OracleRESOENodeIcon.ViewXMLError;
            }
          }

          // Change the icon if user selects no
          if (node != null)
          {
            node.Icon = icon;
          }
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns false only when the owner schema's GENERIC name table exists and lacks objname; a
    /// missing name list, schema entry or GENERIC table all count as "exists". The call blocks the
    /// current thread, sleeping 10 ms at a time while the list is being fetched.
    /// </summary>
    internal static bool ObjectExistsInNamesList(String objname, String ownerSchemaName,
                                                 OracleUILConn conn)
    {
      Hashtable objNames = null;

      // The first call starts the fetch when nothing has been fetched; the call after the wait
      // loop then returns the populated table, so this order matters.
      if (StatusForObjectNamesList.NotFetched == conn.OmoConn.ObjectNamesListState)
        conn.GetObjectNamesList(conn.IncludeSchemaNames, conn.ExcludeSchemaNames, false);

      while (StatusForObjectNamesList.Fetching == conn.OmoConn.ObjectNamesListState)
        Thread.Sleep(10);

      objNames = conn.GetObjectNamesList(conn.IncludeSchemaNames, conn.ExcludeSchemaNames, false);

      if (objNames != null)
      {
        // The outer table is keyed by owner schema name and the inner one by object category;
        // Connection.GENERIC selects the set searched here.
        Hashtable htTables = (Hashtable)objNames[(object)ownerSchemaName];
        if (htTables != null)
        {
          htTables = (Hashtable)htTables[(Object)Connection.GENERIC];
          if (htTables != null && !htTables.ContainsKey(objname))
          {
            return false;
          }
        }
      }
      //If Unmanaged is null OR htTables is null OR The object name is not found
      return true;
    }

    /// <summary>
    /// Appends numbers, counting up from startIndex, to the base name until a name is absent from
    /// the schema's GENERIC table; usedIndex reports the number used so the caller can resume after
    /// it. Example: base TABLE, startIndex 1, with TABLE1 and TABLE2 taken, gives TABLE3 and
    /// usedIndex 3. A null base returns null.
    /// </summary>
    internal static string GetUniqueObjectName(string baseObjectName, 
                                               string ownerSchemaName, 
                                               OracleUILConn conn, 
                                               int startIndex, out int usedIndex)
    {
      usedIndex = startIndex;

      if (baseObjectName == null)
      {
        return null;
      }

      Hashtable objNames = null;
      int baseObjectLength = baseObjectName.Length;
      string objname;
      // The capacity of base length plus 6 is only a hint; the builder grows if the suffix is
      // longer.
      StringBuilder sb = new StringBuilder(baseObjectName, baseObjectLength + 6);

      if (StatusForObjectNamesList.NotFetched == conn.OmoConn.ObjectNamesListState)
        conn.GetObjectNamesList(conn.IncludeSchemaNames, conn.ExcludeSchemaNames, false);

      while (StatusForObjectNamesList.Fetching == conn.OmoConn.ObjectNamesListState)
        Thread.Sleep(10);

      objNames = conn.GetObjectNamesList(conn.IncludeSchemaNames, conn.ExcludeSchemaNames, false);

      if (objNames != null)
      {
        Hashtable htTables = (Hashtable)objNames[(object)ownerSchemaName];
        if (htTables != null)
        {
          htTables = (Hashtable)htTables[(Object)Connection.GENERIC];
          if (htTables != null)
          {
            while (true)
            {
              // The builder is cut back to the base name each time, so suffixes replace one
              // another instead of piling up.
              sb.Length = baseObjectLength;
              sb.Append(usedIndex);
              objname = sb.ToString();
              if (htTables.ContainsKey(objname) == false)
              {
                return objname;
              }
              usedIndex++;
            }
          }
        }
        else
        {
          // When the schema is absent from the list, base plus startIndex is returned without any
          // check.
          sb.Length = baseObjectLength;
          sb.Append(usedIndex);
          return sb.ToString();
        }
      }

      // With no name list, or no GENERIC table, a random suffix from 0 to 999998 is used without
      // checking, and usedIndex reports it.
      sb.Length = baseObjectLength;
      Random random = new Random();
      usedIndex = random.Next(0, 999999);
      sb.Append(usedIndex);
      return sb.ToString();
    }

    /// <summary>
    /// Gets the Connection Name from OE
    /// </summary>
    /// <param name="bOnlySysdbaConns">Either only sysDBA connections or all</param>
    /// <param name="connArray">Connection Array</param>
    internal static void GetConnectionNamesFromOE(bool bOnlySysdbaConns, 
                                                  out String[] connArray)
    {
      // Makes sure the explorer exists before its connection list is read.
      OracleUILGlobal.CreateOE();

      // One slot per connection; in SysDBA-only mode other connections get empty strings, so the
      // length always equals the connection count.
      connArray = new String[OracleUILGlobal.UILOE.UILConns.Count];

      int iCount = 0;
      foreach (OracleUILConn uilConn in OracleUILGlobal.UILOE.UILConns)
      {
        if (bOnlySysdbaConns)
        {
          if (DBAPrivilegeType.SysDBA == uilConn.Role)
          {
            connArray[iCount++] = uilConn.Name;
          }
          else //push empty string at this position to remove it when binding to combo
          {
            connArray[iCount++] = String.Empty;
          }
        }
        else
        {
          connArray[iCount++] = uilConn.Name;
        }
      }
      // Sorting puts the empty placeholders ahead of all names, and the names in sorted order.
      Array.Sort(connArray);
    }

    /// <summary>
    /// Gets the <see cref="Oracle.VsDevTools.OracleUILConn"/> based on the connection name.
    /// </summary>
    /// <param name="connName">The connection name.</param>
    /// <returns></returns>
    internal static OracleUILConn GetConnectionByName(string connName)
    {
      // Exact, case-sensitive name match. A matching connection that is not Opened is opened as a
      // side effect before it is returned; no match returns null.
      OracleUILGlobal.CreateOE();
      foreach (OracleUILConn uilConn in OracleUILGlobal.UILOE.UILConns)
      {
        if (uilConn.Name.Equals(connName))
        {
          if (uilConn.State != OracleUILConnState.Opened)
            uilConn.Open(true, true);

          return uilConn;
        }
      }
      return null;
    }

    /// <summary>
    /// Shows the password dialog until a non-empty password is entered; for a user id of "/", no
    /// dialog is shown and the password stays empty. When the connection does not keep passwords,
    /// its stored copy is cleared afterwards. A UserCancel exception yields an empty password; any
    /// other OracleIntEx is rethrown after the stored password is cleared.
    /// </summary>
    internal static void LaunchPasswordDialog(OracleUILConn uilConn, out string password)
    {
      try
      {
        password = string.Empty;
        // An empty or null result from the dialog opens it again.
        while (password == null || password == "")
        {
          if (uilConn.UserId == "/")
          {
            break;
          }

          OracleUILPasswordDialog passwordDialog =
                                      new OracleUILPasswordDialog(uilConn);
          passwordDialog.Run();
          password = passwordDialog.Password;
        }

        if (uilConn.SavePw == false)
        {
          uilConn.Password = string.Empty;
        }
      }
      catch (OracleIntEx ex)
      {
        uilConn.Password = string.Empty;
        if (ex.ExType == OracleIntExType.UserCancel)
        {
          password = string.Empty;
        }
        else
        {
          throw ex;
        }
      }
    }

    /// <summary>
    /// Shows the message box helper.
    /// </summary>
    /// <param name="asyncResult">The async result.</param>
    internal static void ShowMessageBoxHelper(IAsyncResult asyncResult)
    {
      // Callback-shaped, taking its arguments from AsyncState as an object array of eight items in
      // this order: a one-slot result holder, title, message, help value, buttons, default button,
      // icon and package. The answer is written into the holder so the caller can read it
      // afterwards. Any exception, including a malformed state, is logged and swallowed, leaving
      // the holder unchanged.
      try
      {
        object[] parms = asyncResult.AsyncState as object[];
        OracleVSGMsgBoxBtn[] dlgResultArray = parms[0] as OracleVSGMsgBoxBtn[];
        string strTitle         = parms[1] as string;
        string strMsg           = parms[2] as string;
        // An unboxing cast: the slot must hold a boxed uint exactly; a boxed int throws
        // InvalidCastException, which the handler below catches.
        uint uiShowHlpMsg       = (uint)parms[3];
        OracleVSGMsgBoxBtns oBtns     = parms[4] as OracleVSGMsgBoxBtns;
        OracleVSGMsgBoxBtn oDefBtn   = parms[5] as OracleVSGMsgBoxBtn;
        OracleVSGMsgBoxIcon oDefIcon  = parms[6] as OracleVSGMsgBoxIcon;
        OracleVSGPkg vsPkg           = parms[7] as OracleVSGPkg;
        dlgResultArray[0] = vsPkg.ShowMessageBox(strTitle, 
                                                 strMsg,
                                                 uiShowHlpMsg, 
                                                 oBtns, 
                                                 oDefBtn, 
                                                 oDefIcon);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine("Exception :" + ex.Message);
      }
    }

    #region Generates valid Namespace identifier
    /// <summary>
    /// Makes a string usable as a namespace. It trims, prefixes "_" when the first character is a
    /// digit, and replaces space, hyphen, plus, parentheses, semicolon, braces and square brackets
    /// with '_'. Example: " 1a-b c" becomes "_1a_b_c". Empty input returns empty, and
    /// whitespace-only input trims to empty, throws on the digit test, is logged, and returns
    /// empty. Null input throws from the Equals call.
    /// </summary>
    internal static string GenerateNamespace(string namespc)
    {
      if (namespc.Equals(string.Empty))
      {
        return string.Empty;
      }

      string stmp = null;
      char[] chArray = new char[10] {' ', '-','+',')','(',';','}','{',']','['};
      int iCharCount = 0;

      stmp = namespc.Trim();

      try
      {
        // If the namespace starts with a number,
        // pre-append a underscore 
        if(Char.IsDigit(stmp,0))
        {
          stmp = "_" + stmp;
        }

        // loop until no more invalid characters 
        //found
        do
        {
         // Replace swaps every occurrence of the found character at once. The next search resumes
         // at the same index, which now holds '_', and the loop ends when IndexOfAny returns -1.
         if ((iCharCount = stmp.IndexOfAny(chArray, iCharCount)) >= 0)
            stmp = stmp.Replace(stmp[iCharCount],'_');
        } while(iCharCount >= 0);        
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine("Exception :" + ex.Message);
      }
      return stmp;
    }
    #endregion Generates valid Namespace identifier

    /// <summary>
    /// Gets the generated comment.
    /// </summary>
    /// <param name="schemaName">Name of the schema.</param>
    /// <param name="objectName">Name of the object.</param>
    /// <param name="objectType">Type of the object.</param>
    /// <returns></returns>
    public static string GetGeneratedComment(string schemaName, 
                                             string objectName, 
                                             OracleUILObjectType objectType)
    {
      // Schema-level object types are named schema.name, while users, roles, queues, queue tables
      // and pluggable databases use the bare name. An unhandled type is logged and yields an empty
      // string instead of a comment.
      string objName = string.Empty;
      string objTypeName = string.Empty;
      switch (objectType)
      {
        case OracleUILObjectType.Table:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgTable);
            break;
          }
        case OracleUILObjectType.View:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgView);
            break;
          }
        case OracleUILObjectType.StoredProcedure:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgStoredProcedure);
            break;
          }
        case OracleUILObjectType.Function:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgFunction);
            break;
          }
        case OracleUILObjectType.Sequence:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgSequence);
            break;
          }
        case OracleUILObjectType.Synonym:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgSynonym);
            break;
          }
        case OracleUILObjectType.XMLSchema:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgXmlSchema);
            break;
          }
        case OracleUILObjectType.Package:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgPackage);
            break;
          }
        case OracleUILObjectType.PackageBody:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgPackageBody);
            break;
          }
        case OracleUILObjectType.NestedTable:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgNestedTable);
            break;
          }
        case OracleUILObjectType.Varray:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgVarray);
            break;
          }
        case OracleUILObjectType.OBJECT:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgOBJECT);
            break;
          }
        case OracleUILObjectType.UDTTypeBody:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgUDTTypeBody);
            break;
          }
        case OracleUILObjectType.TableTrigger:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgTableTrigger);
            break;
          }
        case OracleUILObjectType.ViewTrigger:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgViewTrigger);
            break;
          }
        case OracleUILObjectType.User:
          {
            objName = objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeUser);
            break;
          }
        case OracleUILObjectType.Role:
          {
            objName = objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeRole);
            break;
          }
        case OracleUILObjectType.Queue:
          {
            objName = objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueue);
            break;
          }
        case OracleUILObjectType.QueueTable:
          {
            objName = objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueueTable);
            break;
          }
        case OracleUILObjectType.ForeignKeyConstraint:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgForeignKeyConstraint);
            break;
          }
        case OracleUILObjectType.RefConstraint:
          {
            objName = schemaName + "." + objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.MsgRefConstraint);
            break;
          }
        case OracleUILObjectType.PluggableDB:
          {
            objName = objectName;
            objTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypePluggableDB);
            break;
          }
        default:
          OracleSVCDbg.WriteLine("Unhandled object type {0}.", objectType);
          return String.Empty;
      }

      // The resource format receives the type label, the object name and the current local time as
      // arguments 0, 1 and 2.
      return String.Format(OracleSVCRes.GetString(OracleRESStr.MsgGeneratedComment), 
                           objTypeName, objName, DateTime.Now);
    }

    /// <summary>
    /// Determines whether [is nested table type table] [the specified table].
    /// </summary>
    /// <param name="table">The table.</param>
    /// <param name="ConnCtx">The conn CTX.</param>
    /// <returns>
    /// 	<c>true</c> if [is nested table type table] [the specified table]; otherwise, <c>false</c>.
    /// </returns>
    internal static bool IsNestedTableTypeTable(TableBase table, 
                                                OracleUILConnCtx ConnCtx)
    {
      // True only for an ordinary table with at least one user-defined-type column whose
      // collection type, looked up by type name and type schema, is a nested table. Other object
      // kinds return false without being initialized.
      bool bTableOfNT = false;
      if (table.DatabaseObjectType == TypeOfDatabaseObject.Table)
      {
        table.Initialize();
        CollectionType curCollType = null;

        foreach (Column col in table.Columns)
        {
          if ( col.DataType.OracleType == DataBaseType.USERDEFINEDTYPE )
          {
            curCollType = ConnCtx.GetCollectionType(col.DataType.UserDefinedType,
                                                    col.DataType.TypeSchema);
            if (curCollType != null && curCollType.CollectionsType == CollType.NestedTable)
            {
              bTableOfNT = true;
            }
          }
        }
      }
      return bTableOfNT;
    }

    internal static void PopulateObjectTypesInCombo(OracleUIVConComboBox uivComboBox,
                                                    OracleUILConnCtx ConnCtx)
    {
      // For each object type, the display text comes from FormatIdentifier relative to the
      // connection's default schema. The sort key is prefixed 0 for that schema and 1 for others,
      // so local types list first: 0_SCOTT.ADDR sorts before 1_HR.ADDR. The item's tag array holds
      // the schema and the type name.
      String strCurrConnSchemaName =  ConnCtx.UILConn.DefaultSchemaName;
      foreach (DataRowView objTypeDataRow in ConnCtx.GetObjectTypes().GetDataRows(null))
      {
        String strObjectTypeName = (string)objTypeDataRow[Oracle.Management.Omo.DataColumnMapping.ObjectTypeNAME];
        String strSchema = (string)objTypeDataRow[Oracle.Management.Omo.DataColumnMapping.ObjectTypeOWNER];
        String strFormattedObjValue = OracleUIVHelper.FormatIdentifier(strSchema, 
                                                                       strObjectTypeName, 
                                                                       null, null, 
                                                                       strCurrConnSchemaName);
        int iSchemaOrder = 0;
            
        if (strSchema == strCurrConnSchemaName)
        {
          iSchemaOrder = 0;
        }
        else
        {
          iSchemaOrder = 1;
        }
        String strKey = String.Format("{0}_{1}.{2}", 
                                       iSchemaOrder, strSchema, strObjectTypeName);
        if (uivComboBox.AutoCompleteImpl != null)
        {
          // The autocomplete flag passed is true when neither part of the identifier needs
          // quoting.
          bool idNeedsQuotes = (OracleUIVHelper.IdentifierNeedsQuotes(strSchema) ||
                         OracleUIVHelper.IdentifierNeedsQuotes(strObjectTypeName));
          uivComboBox.AutoCompleteImpl.Items.Add(new 
            OracleUIVAutoCompleteItem(strFormattedObjValue, !idNeedsQuotes, true));
        }
        uivComboBox.AddSortedItem( strKey, strFormattedObjValue, 
                                   new object[] { strSchema, strObjectTypeName } );
      }
    }

    internal static void PopulateQueueTablesInCombo(OracleUIVConComboBox uivComboBox,
                                                    OracleUILConnCtx ConnCtx, String schemaName)
    {
      // Only queue tables whose owner name exactly equals schemaName are added; the raw name
      // serves as the sort key and the tag.
      QueueTableCollection objQueueTables = ConnCtx.GetQueueTables();
            
      foreach (OmoObject omoQueueTable in objQueueTables)
      {
        if (omoQueueTable.OwnerSchemaName == schemaName)
        {
          String strFormattedObjValue = OracleUIVHelper.FormatIdentifier(omoQueueTable.Name);
          string key = string.Format("{0}", omoQueueTable.Name);
          if (uivComboBox.AutoCompleteImpl != null)
          {
            bool idNeedsQuotes = (OracleUIVHelper.IdentifierNeedsQuotes(omoQueueTable.Name));
            uivComboBox.AutoCompleteImpl.Items.Add(new 
              OracleUIVAutoCompleteItem(strFormattedObjValue, !idNeedsQuotes, true));
          }
          uivComboBox.AddSortedItem(key, strFormattedObjValue, 
                                    new Object[] {omoQueueTable.Name});
        }                
      }
    }

    /// <summary>Displays the errors in output window.</summary>
    /// <param name="errorCollection">The error collection.</param>
    internal static void DisplayErrorsInOutputWindow(ErrorCollection errorCollection)
    {
      // Counts and formats errors as GetCompileErrors does, then writes to the output pane. The
      // pane gets MsgFailed when any error exists, otherwise MsgSuccess (warnings alone still
      // count as success), followed by the details and the done footer. The detail text also goes
      // to the activity log as an ERROR entry, even when it is empty.
      string sError   = OracleSVCRes.GetString(OracleRESStr.MsgLine);
      string sColumn  = OracleSVCRes.GetString(OracleRESStr.MsgColumn);
      OracleVSGOutputWindowPane oraVsIvsOutPane = null;
      StringBuilder   sbAllErrors    = new StringBuilder(1024);
      int iErrorCount   = 0;
      int iWarningCount = 0;

      if (errorCollection != null)
      {
        foreach (Oracle.Management.Omo.Error omoMsg in errorCollection)
        {
          if (omoMsg.ErrorType == ErrorType.Warning)
          {
            iWarningCount++;
          }
          else if (omoMsg.ErrorType == ErrorType.Error)
          {
            iErrorCount++;
          }

          if (omoMsg.LineNumber != 0)
          {
            sbAllErrors.Append( String.Format(sError, omoMsg.LineNumber) );
          }
          if (omoMsg.ColumnNumber != 0)
          {
            sbAllErrors.Append(", ");
            sbAllErrors.Append(String.Format(sColumn, omoMsg.ColumnNumber));
          }
          sbAllErrors.Append(SlashN);
          sbAllErrors.Append(omoMsg.Message +  SlashN);
        }
      }

      oraVsIvsOutPane = OracleUILGlobal.VSGOutputWindowPane;
      
      // The success message is shown whenever there are no errors, with or without warnings.
      if ( iErrorCount == 0 )
      {
        oraVsIvsOutPane.DisplayMessage(
                    String.Format(
                          OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 
                          iErrorCount, iWarningCount));
      }
      else
      {
        oraVsIvsOutPane.DisplayMessage(
                    String.Format(
                          OracleSVCRes.GetString(OracleRESStr.MsgFailed), 
                          iErrorCount, iWarningCount));
      }

      oraVsIvsOutPane.DisplayMessage(sbAllErrors.ToString());
      oraVsIvsOutPane.DisplayDoneFooter();

      // Trace all the errors in the activity log
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
                                      "OracleUILHelper.DisplayErrorsInOutputWindow", 
                                      sbAllErrors.ToString(), 0, null);
    }

    /// <summary>
    /// Escapes the special string literal characters.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>Escaped String</returns>
    internal static string EscapeSpecialStringLiteralCharacters(string value)
    {
      // Doubles each single quote for use inside a SQL string literal, e.g. O'Brien becomes
      // O''Brien; a null value throws when enumerated.
      StringBuilder sb = new StringBuilder(64);

      foreach (char ch in value)
      {
        if (ch == '\'') 
        {
          sb.Append('\'');
          sb.Append(ch);
        }
        else 
        {
          sb.Append(ch);
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Adds the SQL to list.
    /// </summary>
    /// <param name="objSql">The object SQL.</param>
    /// <param name="generatedComment">The generated comment.</param>
    /// <param name="arrSqls">The array to which strings should be added.</param>
    /// <param name="addSemiColon">if set to <c>true</c> [add semi colon].</param>
    /// <param name="printForwardSlash">if set to <c>true</c> [print forward slash].</param>
    internal static void AddToSQlList(ICollection objSql, string generatedComment, 
                                      ArrayList arrSqls, bool addSemiColon, bool printForwardSlash)
    {
      // Adds the comment first, then each statement after ReplaceCntlChar normalisation. A
      // semicolon is added only when addSemiColon is set and the raw text lacks one, and "/"
      // follows each statement when printForwardSlash is set. Elements must be strings or the
      // foreach cast throws. Example: GRANT X TO Y with false and true adds the comment, GRANT X
      // TO Y, then /.
      arrSqls.Add(generatedComment);
      foreach (String sqlStatement in objSql)
      {
        if (sqlStatement.EndsWith(";"))
        {
          arrSqls.Add(ReplaceCntlChar(sqlStatement));
        }
        else
        {
          if (addSemiColon)
          {
            arrSqls.Add(String.Format("{0};", ReplaceCntlChar(sqlStatement)));
          }
          else
          {
            arrSqls.Add(String.Format("{0}", ReplaceCntlChar(sqlStatement)));
          }
        }
        if (printForwardSlash)
        {
          arrSqls.Add("/");
        }
      }
    }

    /// <summary>
    /// Builds a script list for one user or role: the create statement, then granted roles, then
    /// system privileges, then object privileges, each group preceded by its own generated comment.
    /// A group with no statements is left out, comment included; the create group is always
    /// present. Statements get a "/" each and no added semicolon.
    /// </summary>
    internal static ArrayList GetSQLListForUserorRole(OmoObject objUserRole, 
                                                      Boolean bUser)
    {
      ArrayList arrSqls = new ArrayList();
      String strGeneratedComment = String.Empty;
      String strTypeOfObject = String.Empty;
      String strName = objUserRole.Name;
      String strCommentFormatString = OracleSVCRes.GetString(OracleRESStr.MsgGeneratedComment);
      
      // The object is initialized first if needed, so the SQL generators below have its properties
      // loaded.
      if (!objUserRole.IsInitialized)
        objUserRole.Initialize();

      ICollection sqlStatements;
      
      if (bUser)
      {
        User user = objUserRole as User;
        strTypeOfObject = OracleSVCRes.GetString(OracleRESStr.NodeTypeUser);

        // Add Create User
        sqlStatements = new String[] {user.GetCreateSQL()};
        // Each comment is formatted with the current time at that moment, so different sections
        // can show slightly different timestamps.
        strGeneratedComment = String.Format(strCommentFormatString, strTypeOfObject, strName, DateTime.Now);
        AddToSQlList(sqlStatements, strGeneratedComment, arrSqls, false, true);

        // Add Roles
        sqlStatements = user.GetRolesSQL();
        if(sqlStatements.Count > 0)
        {
          strTypeOfObject = OracleSVCRes.GetString(OracleRESStr.RolesForUserComment);
          strGeneratedComment = String.Format(strCommentFormatString, strTypeOfObject, strName, DateTime.Now);
          AddToSQlList(sqlStatements, strGeneratedComment, arrSqls, false, true);
        }

        // Get User System Privileges
        sqlStatements = user.GetSystemPrivilegesSQL();
        if(sqlStatements.Count > 0)
        {
          strTypeOfObject = OracleSVCRes.GetString(OracleRESStr.SysPrivsForUserComment);
          strGeneratedComment = String.Format(strCommentFormatString, strTypeOfObject, strName, DateTime.Now);
          AddToSQlList(sqlStatements, strGeneratedComment, arrSqls, false, true);
        }

        // Get User Object Privileges
        sqlStatements = user.GetObjectPrivilegesSQL();
        if(sqlStatements.Count > 0)
        {
          strTypeOfObject = OracleSVCRes.GetString(OracleRESStr.ObjPrivsForUserComment);
          strGeneratedComment = String.Format(strCommentFormatString, strTypeOfObject, strName, DateTime.Now);
          AddToSQlList(sqlStatements, strGeneratedComment, arrSqls, false, true);
        }
      }
      else
      {
        Role role = objUserRole as Role;
        strTypeOfObject = OracleSVCRes.GetString(OracleRESStr.NodeTypeRole);

        // Add Create Role
        sqlStatements = new String[] {role.GetCreateSQL()};
        strGeneratedComment = String.Format(strCommentFormatString, strTypeOfObject, strName, DateTime.Now);
        AddToSQlList(sqlStatements, strGeneratedComment, arrSqls, false, true);

        // Add Roles
        sqlStatements = role.GetRolesSQL();
        if(sqlStatements.Count > 0)
        {
          strTypeOfObject = OracleSVCRes.GetString(OracleRESStr.RolesForRoleComment);
          strGeneratedComment = String.Format(strCommentFormatString, strTypeOfObject, strName, DateTime.Now);
          AddToSQlList(sqlStatements, strGeneratedComment, arrSqls, false, true);
        }

        // Get Role System Privileges
        sqlStatements = role.GetSystemPrivilegesSQL();
        if(sqlStatements.Count > 0)
        {
          strTypeOfObject = OracleSVCRes.GetString(OracleRESStr.SysPrivsForRoleComment);
          strGeneratedComment = String.Format(strCommentFormatString, strTypeOfObject, strName, DateTime.Now);
          AddToSQlList(sqlStatements, strGeneratedComment, arrSqls, false, true);
        }

        // Get Role Object Privileges
        sqlStatements = role.GetObjectPrivilegesSQL();
        if(sqlStatements.Count > 0)
        {
          strTypeOfObject = OracleSVCRes.GetString(OracleRESStr.ObjPrivsForRoleComment);
          strGeneratedComment = String.Format(strCommentFormatString, strTypeOfObject, strName, DateTime.Now);
          AddToSQlList(sqlStatements, strGeneratedComment, arrSqls, false, true);
        }
      }


      return arrSqls;
    }

    internal static string RemoveSpecialCharactersFromFileName(string strFileName)
    {
      // Removes the characters Windows does not allow in file names (backslash, slash, colon,
      // asterisk, question mark, double quote, angle brackets, pipe), e.g. a<b>:c.sql becomes
      // abc.sql; a null input throws ArgumentNullException.
      return Regex.Replace(strFileName, @"[\\\/:\*\?""<>|]", string.Empty);
    }

    /// <summary>
    /// Gets the IP addresses of the local network interfaces.
    /// </summary>
    /// <param name="host">network host</param>
    /// <returns>IP addresses</returns>
    internal static IPAddress[] GetHostIPAddresses(string host)
    {
      // Includes IPv6 addresses.
      return GetHostIPAddresses(host, false);
    }

    /// <summary>
    /// Gets the IP addresses of the local network interfaces.
    /// </summary>
    /// <param name="host">network host</param>
    /// <param name="useIPv4AddrOnly">when <b>true</b> use IPv4 address only</param>
    /// <returns>IP addresses</returns>
    internal static IPAddress[] GetHostIPAddresses(string host, bool useIPv4AddrOnly)
    {
      // Collects unicast addresses whose duplicate-address state is Preferred, from interfaces
      // that are up and are not unknown, loopback or tunnel interfaces. IPv6 addresses go straight
      // into the result, except in IPv4-only mode. Any exception is swallowed, returning what was
      // gathered so far; with no network available, the result is empty.
      List<System.Net.IPAddress> hostIPList = new List<System.Net.IPAddress>();
      List<System.Net.IPAddress> ipv4AddrList = new List<System.Net.IPAddress>();

      try
      {
        if (NetworkInterface.GetIsNetworkAvailable())
        {
          foreach (NetworkInterface networkInterface in 
                    NetworkInterface.GetAllNetworkInterfaces())
          {
            if (networkInterface.OperationalStatus == 
                                        OperationalStatus.Up &&
                networkInterface.NetworkInterfaceType != 
                                      NetworkInterfaceType.Unknown &&
                networkInterface.NetworkInterfaceType != 
                                      NetworkInterfaceType.Loopback &&
                networkInterface.NetworkInterfaceType != 
                                      NetworkInterfaceType.Tunnel)
            {

              foreach (UnicastIPAddressInformation ipInfo in 
                              networkInterface.GetIPProperties().UnicastAddresses)
              {
                if (ipInfo.DuplicateAddressDetectionState == 
                                      DuplicateAddressDetectionState.Preferred)
                {
                  switch (ipInfo.Address.AddressFamily)
                  {
                    case AddressFamily.InterNetwork:
                      {
                        ipv4AddrList.Add(ipInfo.Address);
                      }
                    break;
                  
                    case AddressFamily.InterNetworkV6:
                      {
                        if (false == useIPv4AddrOnly)
                        {
                          hostIPList.Add(ipInfo.Address);
                        }
                      }
                    break;
                  }
                }
              }
            }
          }

          // IPv4 addresses are appended last, so the array lists all IPv6 addresses first and then
          // all IPv4 addresses.
          if (ipv4AddrList.Count > 0)
          {
            hostIPList.AddRange(ipv4AddrList);
          }
        }
      }
      catch { }

      return hostIPList.ToArray();
    }

    /// <summary>
    /// To check whether the same designer is already opened with the NewId passed.
    /// </summary>
    /// <param name="NewId">NewId passed after change in Object Schema Name</param>
    /// <param name="errorMsg">errorMsg to show in message box</param>
    /// <param name="callingDesigner">The designer object which invoked OIT</param>
    /// <returns>true if same designer is already opened else false</returns>
    internal static bool IsDesignerOpen(string NewId, out string errorMsg, 
                                        OracleUILDocDataBase callingDesigner)
    {
      // Looks through open documents for one with the same id that is not the calling designer; a
      // null callingDesigner makes any match count. A match counts as open only if it has at least
      // one view of the designer view type, in which case errorMsg names its schema.object and
      // caption and true is returned.
      errorMsg = string.Empty;

      // Find the Designer with the Same Id 
      ArrayList docDatas = OracleUILGlobal.GetAllDocs();

      if (docDatas != null)
      {
        // for each DocData
        foreach (OracleUILDocDataBase docData in docDatas)
        {
          if (docData.Id == NewId)
          {
            if (callingDesigner == null || 
                !Object.ReferenceEquals(docData, callingDesigner))
            {
              IList docViews = docData.GetDocViews(typeof(OracleUIVDocViewBase));
              if (docViews.Count > 0)
              {
                errorMsg = string.Format(OracleSVCRes.GetString(
                                OracleRESStr.MsgDesignerAlreadyOpenNameSchemaChange),
                                String.Format("{0}.{1}", docData.ObjectSchemaName, 
                                              docData.ObjectName),
                                              docData.Caption);
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Maps the privilege type to a connect role; values not listed fall back to DEFAULT_ROLE.
    /// </summary>
    public static OracleDbConnectRole GetConnectRoleFromPrivilegeType(
                                                    DBAPrivilegeType privType)
    {
      OracleDbConnectRole eRole = OracleDbConnectRole.DEFAULT_ROLE;
      switch (privType)
      {
        case DBAPrivilegeType.Default:
          {
            eRole = OracleDbConnectRole.DEFAULT_ROLE;
            break;
          }
        case DBAPrivilegeType.SysDBA:
          {
            eRole = OracleDbConnectRole.SYSDBA_ROLE;
            break;
          }
        case DBAPrivilegeType.SysOPER:
          {
            eRole = OracleDbConnectRole.SYSOPER_ROLE;
            break;
          }
      }
      return eRole;
    }

    internal static string RemoveCreateFromText(String textWithCreate, 
                                                  TypeOfDatabaseObject dbObjType)
    {
      // Returns the source from "TYPE BODY" or "PACKAGE BODY" onward, e.g. CREATE OR REPLACE
      // PACKAGE BODY P IS becomes PACKAGE BODY P IS. Other object types return null. If the
      // keyword is absent, IndexOf gives -1 and Substring throws ArgumentOutOfRangeException.
      String strPlscopeSourceText = null;
      int iStartOfBodyTextStr = 0;
      switch(dbObjType)
      {
        case TypeOfDatabaseObject.ObjectTypeBody:
        {
          iStartOfBodyTextStr  = textWithCreate.IndexOf("TYPE BODY",0);
          strPlscopeSourceText = textWithCreate.Substring(iStartOfBodyTextStr);
          break;
        }
        case TypeOfDatabaseObject.PackageBody:
        {
          iStartOfBodyTextStr = textWithCreate.IndexOf("PACKAGE BODY",0);
          strPlscopeSourceText = textWithCreate.Substring(iStartOfBodyTextStr);
          break;
        }
      }
      return strPlscopeSourceText;
    }

    /// <summary>
    /// Compares dotted versions number by number, so 1.10 is greater than 1.9. Returns 1 when
    /// version1 is greater, -1 when smaller and 0 when equal. A part that is not numeric throws
    /// FormatException from int.Parse.
    /// </summary>
    internal static int CompareVersions(String version1, String version2)
    {
      // Parse the versions and convert into int arrays
      String[] strArray1 = version1.Split('.');
      String[] strArray2 = version2.Split('.');

      int max = Math.Max(strArray1.Length, strArray2.Length);

      for (int i = 0; i < max; i++)
      {
        // Taking 0 here if array length exceeds, Ex: 1.1 and 1.1.1
        int num1 = i < strArray1.Length ? int.Parse(strArray1[i]) : 0;
        int num2 = i < strArray2.Length ? int.Parse(strArray2[i]) : 0;

        // The first differing component decides; later components are not examined.
        if (num1 > num2)
          return 1;
        else if (num2 > num1)
          return -1;
      }
      return 0; // Both are same
    }

    internal static Boolean UseIPv4AddressOnly(string strDbVersion)
    {
      Boolean bReturn = true;
      String strMinor = String.Empty;
      String strMajor = String.Empty;
      int iDbMajorVerNo, iDbMinorVerNo;
      String[] strVerArray;

      try
      {
        strVerArray = strDbVersion.Split('.');
        strMajor = strVerArray[0];
        strMinor = strVerArray[1];
        iDbMajorVerNo = Int32.Parse(strMajor);
        iDbMinorVerNo = Int32.Parse(strMinor);
      }
      catch (System.Exception exc)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                                  "OracleUILHelper.UseIPv4AddressOnly",
                                  String.Format("Exception when parsing Database ServerVersion {0}",
                                                 strDbVersion)
                                  , 0, 
                                  exc);
        throw new OracleIntEx(OracleIntExType.GenericErr, exc);
      }

      switch (iDbMajorVerNo)
      {
        case 11:
          {
            if (iDbMinorVerNo >= 2)
            {
              bReturn = false;
            }
            break;
          }
        case 8:
        case 9:
        case 10:
          {
            //Already assigned earlier
            break;
          }
        default:
          {
            bReturn = false;
            break;
          }
      }
      return bReturn;
    }

    /// <summary>
    /// Determine the IP/Port on which to communicate to Database target.
    /// </summary>
    /// <param name="startPort">The start port.</param>
    /// <param name="endPort">The end port.</param>
    internal static void GetHostIPandPort(out ushort startPort, 
                                                     out ushort endPort, 
                                                     ref IPAddress hostIP)
    {
      // Allows IPv6 and treats the connection as not local.
      GetHostIPandPort(out startPort, out endPort, ref hostIP, false, false);
    }
  
    /// <summary>
    /// Determine the IP/Port on which to communicate to Database target.
    /// </summary>
    /// <param name="startPort">The start port.</param>
    /// <param name="endPort">The end port.</param>
    /// <param name="hostIP"></param>
    /// <param name="useIPv4AddrOnly"></param>
    /// <param name="isLocalDBConn"></param>
    internal static void GetHostIPandPort(out ushort startPort, 
                                                     out ushort endPort, 
                                                     ref IPAddress hostIP,
                                                     bool useIPv4AddrOnly,
                                                     bool isLocalDBConn)
    {
      // Ports come straight from the options. The address is chosen in this order: the caller's
      // hostIP; for a local connection with nothing supplied or saved, a loopback address;
      // otherwise the saved address if its family is allowed. A loopback address counts as default
      // and is accepted as is. Any other address must belong to a local interface; if not, one of
      // the interface addresses is chosen by dialog or automatically and saved to options.
      IPAddress hostIPTools = null;
      OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsValues(out startPort, 
                                                        out endPort, 
                                                        out hostIPTools);

      bool fIPAddrIsDefault = false;
      
      //Validate the assigned IP address
      if (null == hostIP && null == hostIPTools)
      {
        if (isLocalDBConn)
        {
          // Local connections use IPv4 loopback when the OS supports IPv4, falling back to IPv6
          // loopback only when IPv4 is unsupported and IPv6 is allowed.
          if (Socket.OSSupportsIPv4)
          {
            hostIP = IPAddress.Loopback;
            fIPAddrIsDefault = true;
          }
          else if (!useIPv4AddrOnly && Socket.OSSupportsIPv6)
          {
            hostIP = IPAddress.IPv6Loopback;
            fIPAddrIsDefault = true;
          }
        }
      }

      if (hostIP == null && hostIPTools != null)
      {
        // The saved address is accepted with any family when IPv6 is allowed, but only as IPv4 in
        // IPv4-only mode; a saved IPv6 address is ignored there and hostIP stays null.
        if (!useIPv4AddrOnly || 
            (useIPv4AddrOnly && 
             hostIPTools.AddressFamily == AddressFamily.InterNetwork))
        {
          hostIP = hostIPTools;
        }
      }

      if (hostIP != null && !fIPAddrIsDefault)
      {
        // An explicit loopback, from the caller or the options, is also marked default; it would
        // otherwise fail the membership test below, since loopback interfaces are excluded from
        // the local list.
        if ((Socket.OSSupportsIPv4 && 
                              hostIP.Equals(IPAddress.Loopback)) || 
            (!useIPv4AddrOnly && Socket.OSSupportsIPv6 && 
                              hostIP.Equals(IPAddress.IPv6Loopback)))
        {
          fIPAddrIsDefault = true;
        }
      }

      IPAddress[] hostIPList = GetHostIPAddresses(null, useIPv4AddrOnly);

      // && binds tighter than ||, so selection runs when hostIP is null, or when it is not a
      // default and is missing from the local address list.
      if (hostIP == null || !fIPAddrIsDefault && 
          Array.IndexOf<IPAddress>(hostIPList, hostIP) < 0)
      {
        // default or invalid IP, prompt the user
        int iHostIPCnt = hostIPList == null ? 0 : hostIPList.Length;

        if (hostIPList != null)
        {
          if (iHostIPCnt > 1)
          {
            // With several candidates the user picks one; an OracleIntEx from the dialog is logged
            // and rethrown, and the options are not written.
            OracleUILPLSQLDbgConfigDialog oPLSQLDbgCfgDlg = new 
                  OracleUILPLSQLDbgConfigDialog(useIPv4AddrOnly, hostIPList);
            try
            {
              oPLSQLDbgCfgDlg.Run();
              hostIP = oPLSQLDbgCfgDlg.DebugIPAddress;
            }
            catch (OracleIntEx ex)
            {
              OracleSVCDbg.WriteLine(ex);
              throw;
            }
          }
          else if (iHostIPCnt == 1)
          {
            hostIP = hostIPList[0];
            // A single candidate is used unless it is not IPv4 in IPv4-only mode; then hostIP
            // becomes null and nothing is saved.
            if (useIPv4AddrOnly && 
                hostIP.AddressFamily != AddressFamily.InterNetwork)
            {
              hostIP = null;
            }
          }

          if (hostIP != null)
          {
            // The chosen address is saved with the port range read earlier, so later calls accept
            // it without selecting again.
            OracleSVCCfg.WriteToolsOptionsPLSQLDebuggingValues(startPort, endPort, null, hostIP);
          }
        }
      }
    }

    /// <summary>
    /// The sign runs opposite to CompareVersions: returns 1 when the current version is lower than
    /// the latest at the first differing component, -1 when higher, and 0 when every compared
    /// component is equal. Example: current 2.1 against latest 2.3 gives 1. Only the current
    /// version's components drive the loop, so current 1.2 against latest 1.2.5 gives 0, and a
    /// latest version with fewer parts throws IndexOutOfRangeException once the loop passes its
    /// end.
    /// </summary>
    internal static int IsCurrentVersionSmaller(String latestVersion, 
                                                String currentVersion)
    {
      int iCompare = -1;
      
      String[] latestVersionArray = latestVersion.Split('.');
      String[] currVersionArray   = currentVersion.Split('.');
      
      for (int lCount = 0; lCount < currVersionArray.Length; lCount++)
      {
        if ( Convert.ToInt32(currVersionArray[lCount])
                == Convert.ToInt32(latestVersionArray[lCount]))
        {
          iCompare = 0;
        }
        else if (Convert.ToInt32(currVersionArray[lCount]) 
                < Convert.ToInt32(latestVersionArray[lCount]))
        {
          iCompare = 1;
          break;
        }
        else
        {
          iCompare = -1;
          break;
        }      
      }
      return iCompare;
    }

    public static void CreateDirectory(String path)
    {
      // Creates the directory, and any missing parents, only when it does not exist yet.
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }
    }

    /// <summary>
    /// Remove the quoted strings and returns the string without quotes
    /// </summary>
    /// <param name="name">The name string</param>
    /// <returns></returns>
    internal static String RemoveQuotes(String name)
    {
      // Strips one pair of surrounding double quotes, e.g. "Emp" becomes Emp. A lone quote, an
      // unquoted name and inner quotes are left unchanged, and a null name throws on Length.
      int nameLen = name.Length;
      if (nameLen >= 2 && name[0] == '"' && name[nameLen - 1] == '"')
      {
        name = name.Substring(1, nameLen - 2);
      }

      return name;
    }

    /// <summary>
    /// Gets the DataSource String.For managed data access it will be of the form
    /// server:port/service
    /// </summary>
    /// <param name="uilConn">The UIL connection.</param>
    /// <returns></returns>
    public static string GetDataSourceForRunSQLScript(OracleUILConn uilConn)
    {
      // Starts from the TNS alias. For the managed provider it finds the first data-source row
      // whose InstanceName equals the alias exactly (case-sensitive) and, when server, port and
      // service are all non-empty strings, returns server:port/service. A matching row with any of
      // the three missing keeps the alias, and the search stops at that row.
      string connname = uilConn.TnsAlias;
      if (uilConn.DbProvider ==
        DbProvider.OracleManagedDataAccessDbProvider)
      {
        DataTable dataSources =
          OracleProviderUtilities.GetDataSources(
          uilConn.DbProvider);
        string uilConnInstanceName = null;
        foreach (DataRow row in dataSources.Rows)
        {
          uilConnInstanceName = row["InstanceName"] as string;
          if (uilConnInstanceName != null && string.Compare(uilConnInstanceName,
            uilConn.TnsAlias, StringComparison.InvariantCulture) == 0)
          {
            string serverName = row["ServerName"]
              as string;
            string port = row["Port"] as string;
            string serviceName = row["ServiceName"]
              as string;
            if (serverName != null && serverName.Length > 0 && port != null &&
                port.Length > 0 && serviceName != null && serviceName.Length > 0)
            {
              connname = String.Format("{0}:{1}/{2}", serverName, port,
                    serviceName);
            }
            break;
          }
        }
      }
      return connname;
    }

    /// <summary>
    /// To get unique user name
    /// </summary>
    /// <param name="connCtx"></param>
    /// <param name="strBaseName"></param>
    /// <param name="strTypeIDForDoc"></param>
    /// <returns></returns>
    public static string GetUniqueUserOrRoleName(OracleUILConnCtx connCtx, 
                                                 string strBaseName, 
                                                 string strTypeIDForDoc)
    {
      // Tries the base name with a counter from 1 upward. A candidate is taken when no user or
      // role has exactly that name and no open document exists under its document id; example:
      // base USER with USER1 existing gives USER2. bNameExists stays true while the candidate is
      // free and is set false on a clash.
      string strObjName = string.Empty;
      string strIdOfDoc;
      int    iCounter = 1;
      bool    bNameExists = true;
      OracleUILDocDataBase docData;

      // Both collections are fetched once before the loop; GetUnfilteredNames is searched, so
      // names hidden by a filter still count as taken.
      UserCollection users = connCtx.GetUsers(false); 
      RoleCollection roles = connCtx.GetRoles(false); 

      while (true)
      {
        strObjName = string.Format("{0}{1}", strBaseName, iCounter++);

        bNameExists = true;
        foreach (string name in users.GetUnfilteredNames())
        {
          if (string.Compare(name, strObjName) == 0)
          {
            bNameExists = false;
            break;
          }
        }
        if (bNameExists)
        {
          foreach (string name in roles.GetUnfilteredNames())
          {
            if (string.Compare(name, strObjName) == 0)
            {
              bNameExists = false;
              break;
            }
          }
        }

        if (bNameExists)
        {
          // The document id is built from the candidate name, an empty schema, the document type
          // id and the connection id, so an open designer for an unsaved object of that name also
          // rules the candidate out.
          strIdOfDoc = OracleUILDocDataBase.GetDocId(strObjName, 
                                                     string.Empty, 
                                                     strTypeIDForDoc,
                                                     connCtx.UILConn.Id);
          docData = OracleUILGlobal.GetDoc(strIdOfDoc);
          if (docData == null)
          {
            break;
          }
        }
      }
      return strObjName;
    }
  }
}
