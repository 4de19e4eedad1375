/*
 * Static helpers for the database developer tools package, grouped into several independent
 * services. Command wrappers trace each statement before running it, and trace text is written
 * only while the package TraceLevel is above zero. Clone methods copy stored procedure, function
 * and package-method definitions, quoting identifiers according to the connection's
 * case-preservation setting. Other helpers turn compile errors into task-list, output-window and
 * summary text, check whether explorer objects still exist, reformat and escape text, build user
 * and role DDL scripts, and pick unique names from the connection's object-names list. The rest
 * choose the host IP address and port range for PL/SQL debugging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using Oracle.DataAccess.Client;
using Omo = Oracle.Management.Omo;


namespace Oracle.VsDevTools
{
   /// <summary>
   /// Stateless collection of helpers; every member except the constructor and the constants is
   /// static.
   /// </summary>
   public class OracleUILHelper
   {
      private const string UDTTypeInfo = "TypeInfo";
      private const string UDTSchema = "Schema";
      private const string UDTTypeName = "Typename";
      private const string UDTAttributeCnt = "AttributeCount";
      private const string UDTAttribute = "Attribute";
      private const string UDTName = "Name";
      private const string UDTAttributeMaxSize = "MaxSize";
      private const string UDTAttributePrecision = "Precision";
      private const string UDTAttributeScale = "Scale";
      private const string UDTElements = "Elements";
      private const string UDTElementType = "ElementType";
      private const string UDTData = "Data";
      private const string UDTDataValue = "Value";
      private const string UDTSize = "Size";
      private const string UDTNumericPrecision = "NumericPrecision";
      private const string UDTNumericScale = "NumericScale";
      private const string UDTProviderType = "ProviderType";
      private const string UDTStatus = "Status";
      internal const string SlashN = "\n";

      /// <summary>
      /// All behaviour is static, so an instance carries no state.
      /// </summary>
      public OracleUILHelper()
      {
      }

      /// <summary>
      /// Header form: the timestamp line gets a rule of dashes of the same length above and below
      /// it.
      /// </summary>
      public static void DisplayStatementTracingHeader(Omo.StatementTracingEventArgs args)
      {
         DisplayStatementTracing(args, true);
      }

      public static void DisplayStatementTracing(Omo.StatementTracingEventArgs args)
      {
         DisplayStatementTracing(args, false);
      }

      /// <summary>
      /// Builds one trace block: a timestamp line with thread id, component, class and method,
      /// optional dash rules, the command text and, for an OracleCommand, each parameter's name and
      /// value. For example, a 42-character timestamp line in header mode gets two rules of 42
      /// dashes. The text is always built, but the StringBuilder overload writes it only when
      /// tracing is on.
      /// </summary>
      public static void DisplayStatementTracing(Omo.StatementTracingEventArgs args,
         bool bIsHeader)
      {
         string strTime = null;

         // When elapsed time is supplied it is appended after the method name; otherwise the line
         // ends at the method name.
         if (args.TimeConsume != null)
         {
            strTime = string.Format("{0:MM/dd/yyy hh:mm:ss.fff} TID:{1} ({2}) {3}.{4}Time : {5}",
               DateTime.Now, Thread.CurrentThread.ManagedThreadId,
               args.Component, args.ClassName,
               args.MethodName, args.TimeConsume);
         }
         else
         {
            strTime = string.Format("{0:MM/dd/yyy hh:mm:ss.fff} TID:{1} ({2}) {3}.{4}",
               DateTime.Now, Thread.CurrentThread.ManagedThreadId,
               args.Component, args.ClassName, args.MethodName);
         }

         // Build the trace text
         int nCnt = strTime.Length;
         // 1024 is only the starting capacity; the builder grows for long statements.
         System.Text.StringBuilder strBldr = new System.Text.StringBuilder(1024);
         // Shared loop counter for both rules, whose length is taken from the timestamp line.
         int i = 0;

         // Top rule, written only for headers.
         if (bIsHeader)
         {
            for (i = 0; i < nCnt; i++)
            {
               strBldr.Append("-");
            }

            strBldr.Append("\n");
         }

         // The timestamp line is always present, even when no command is attached.
         strBldr.Append(strTime);
         strBldr.Append("\n");

         // Add timestamp line separator
         if (bIsHeader)
         {
            // Bottom rule under the timestamp, again only for headers.
            for (i = 0; i < nCnt; i++)
            {
               strBldr.Append("-");
            }

            strBldr.Append("\n");
         }

         DbCommand cmd = args.DatabaseCommand;

         // With no command, the block holds just the timestamp (and rules).
         if (cmd != null)
         {
            OracleCommand orcmd = cmd as OracleCommand;

            // A command that is not an OracleCommand contributes only its text, followed by a
            // blank line; its parameters are not listed.
            if (orcmd == null)
            {
               strBldr.Append(cmd.CommandText);
               strBldr.Append("\n\n");
            }
            else
            {
               strBldr.Append(orcmd.CommandText);
               strBldr.Append("\n");

               // Parameters are listed only when the collection is non-null and has at least one
               // entry.
               OracleParameterCollection parms = orcmd.Parameters;
               object objParm = null;

               if ((parms != null) && (parms.Count > 0))
               {
                  strBldr.Append("Parameters:\n");

                  foreach (OracleParameter parm in parms)
                  {
                     strBldr.AppendFormat("Param Name: {0} \n", parm.ParameterName);
                     objParm = parm.Value;

                     // Null and DBNull both print as "<NULL>", so ToString is never called on a
                     // null reference.
                     if ((objParm == null) || (objParm == DBNull.Value))
                     {
                        objParm = "<NULL>";
                     }

                     strBldr.AppendFormat("Param Value: {0}\n", objParm.ToString());
                  }

                  // Ends the parameter list with a blank line, so a command with parameters leaves
                  // one more empty line than a command without.
                  strBldr.Append("\n");
               }

               strBldr.Append("\n");
            }
         }

         // Hands the finished text to the overload that applies the trace-level gate.
         DisplayStatementTracing(strBldr);
      }

      public static void DisplayStatementTracing(StringBuilder strBldr)
      {
         // A TraceLevel of zero or below suppresses output entirely.
         if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
         {
            OracleUILGlobal.WriteToOracleTraceWindow(strBldr.ToString());
         }
      }

      /// <summary>
      /// Same gate as the StringBuilder overload, for text that is already built.
      /// </summary>
      public static void DisplayStatementTracing(string text)
      {
         if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
         {
            OracleUILGlobal.WriteToOracleTraceWindow(text);
         }
      }

      /// <summary>
      /// Runs the command as a reader, first tracing it when tracing is on. Frame 1 of the stack is
      /// the method that called this helper, so the trace names the caller's class and method
      /// rather than this helper. Adding another wrapper layer in between would change which frame
      /// is reported.
      /// </summary>
      public static OracleDataReader ExecuteReader(OracleCommand cmd)
      {
         if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
         {
            StackFrame origin = new StackFrame(1,true);
            MethodBase mBase  = origin.GetMethod();

            // "ODT" is the fixed component label for every trace written by these wrappers; the
            // final argument supplies no elapsed time.
            Omo.StatementTracingEventArgs args = new Omo.StatementTracingEventArgs("ODT",
                                                              mBase.DeclaringType.Name,
                                                              mBase.Name,
                                                              cmd, null);
            DisplayStatementTracing(args);
         }

         // The trace is written before execution, so a statement that then throws still appears in
         // the trace window.
         return (cmd.ExecuteReader());
      }

      /// <summary>
      /// DbCommand variant of the traced reader; the caller lookup and trace format match
      /// ExecuteReader.
      /// </summary>
      public static DbDataReader ExecuteDbReader(DbCommand cmd)
      {
         if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
         {
            StackFrame origin = new StackFrame(1, true);
            Omo.StatementTracingEventArgs args =
               new Omo.StatementTracingEventArgs("ODT",
                                                 origin.GetMethod().DeclaringType.Name,
                                                 origin.GetMethod().Name,
                                                 cmd, null);
            DisplayStatementTracing(args);
         }

         return (cmd.ExecuteReader());
      }

      /// <summary>
      /// Traced non-query execution; returns whatever the provider's ExecuteNonQuery reports for
      /// affected rows.
      /// </summary>
      public static int ExecuteNonQuery(OracleCommand cmd)
      {
         if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
         {
            StackFrame origin = new StackFrame(1, true);
            Omo.StatementTracingEventArgs args =
               new Omo.StatementTracingEventArgs("ODT",
                                                 origin.GetMethod().DeclaringType.Name,
                                                 origin.GetMethod().Name,
                                                 cmd, null);
            DisplayStatementTracing(args);
         }

         return (cmd.ExecuteNonQuery());
      }

      /// <summary>
      /// Traced scalar execution; the returned object is passed through unchanged, including null
      /// or DBNull.
      /// </summary>
      public static object ExecuteDbScalar(DbCommand cmd)
      {
         if (OracleUILGlobal.VSGPkg.TraceLevel > 0)
         {
            StackFrame origin = new StackFrame(1, true);
            Omo.StatementTracingEventArgs args =
               new Omo.StatementTracingEventArgs("ODT",
                                                 origin.GetMethod().DeclaringType.Name,
                                                 origin.GetMethod().Name,
                                                 cmd, null);
            DisplayStatementTracing(args);
         }

         return (cmd.ExecuteScalar());
      }

      /// <summary>
      /// Summarises compile errors as a two-element array: element 0 is the MsgSuccess resource
      /// text formatted with the error count and the warning count, and element 1 holds the
      /// details. Entries whose type is neither Warning nor Error are listed but counted in neither
      /// total. A null collection yields counts of 0 and an empty detail string. For example, two
      /// errors and one warning format MsgSuccess with 2 and 1.
      /// </summary>
      public static string[] GetCompileErrors(Omo.ErrorCollection errorCollection)
      {
         // Resource format strings for the line and column parts, each formatted with one number.
         string strLine = OracleSVCRes.GetString(OracleRESStr.MsgLine);

         string strColumn = OracleSVCRes.GetString(OracleRESStr.MsgColumn);

         StringBuilder sb = new StringBuilder(1024);

         int noOfErrors   = 0;
         int noOfWarnings = 0;

         // Fixed size of two; count only walks the two slots in order.
         string[] errorInfo = new string[2];
         int count = 0;

         // Get error details 
         if (errorCollection != null)
         {
            foreach (Omo.Error error in errorCollection)
            {
               if (error.ErrorType == Omo.ErrorType.Warning)
               {
                  ++noOfWarnings;
               }
               else if (error.ErrorType == Omo.ErrorType.Error)
               {
                  ++noOfErrors;
               }

               // Zero means no position is known, so that part is left out.
               if (error.LineNumber != 0)
               {
                  // format string
                  sb.Append(string.Format(strLine, error.LineNumber));
               }

               // When the line is zero but the column is not, the entry starts with ", " because
               // the separator is written unconditionally here.
               if (error.ColumnNumber != 0)
               {
                  sb.Append(", ");
                  // format string
                  sb.Append(string.Format(strColumn, error.ColumnNumber));
               }

               // Each error takes two lines: the position line (possibly empty) and then the
               // message.
               sb.Append("\n");
               sb.Append(error.Message + "\n");
            }
         }

         // The summary always uses the MsgSuccess format, whatever the counts are.
         errorInfo[count++] = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), noOfErrors, noOfWarnings);
         errorInfo[count++] = sb.ToString();

         return errorInfo;
      }

      /// <summary>
      /// Removes carriage returns that are outside double quotes; characters inside quotes, the
      /// quote characters themselves and everything else are kept. Example: a\r\n"b\r" becomes
      /// a\n"b\r". An unmatched quote keeps every later \r, and a null string throws when its
      /// length is read.
      /// </summary>
      public static string StripCR(string s)
      {
         bool bInQuote = false;

         StringBuilder sb = new StringBuilder();

         for (int i = 0; i < s.Length; i++)
         {
            // Each double quote flips the in-quote state, so quoted regions are matched in pairs
            // from left to right.
            if (s[i] == '"')
            {
               bInQuote = !bInQuote;
               sb.Append(s[i]);
            }
            else if (bInQuote)
            {
               sb.Append(s[i]);
            }
            else if (s[i] != '\r')
            {
               // Outside quotes only '\r' is dropped; '\n' stays.
               sb.Append(s[i]);
            }
         }

         return sb.ToString();
      }
      
      /// <summary>
      /// Reports the PreserveCase flag of the connection's management-layer connection, or false
      /// when the context, its UI connection or that inner connection is null.
      /// </summary>
      internal static bool PreserveCase(OracleUILConnCtx connCtx)
      {
         bool bPreserveCase = false;

         if (connCtx != null)
         {
            // We should be able to remove this check since connections will be opened
            // at this point but become paranoid for now.
            if (connCtx.UILConn != null)
            {
               if (connCtx.UILConn.OmoConn != null)
               {
                  // Only this path can yield true.
                  bPreserveCase = connCtx.UILConn.OmoConn.PreserveCase;
               }
            }
         }

         return (bPreserveCase);
      }

      /// <summary>
      /// Copies return-value type details into an existing destination parameter. In non-preserving
      /// mode the schema, type name and package name are wrapped in double quotes; in preserving
      /// mode they are copied as they are. Unlike CloneParameter, this leaves the destination's
      /// name alone and also copies UseDefaultValue.
      /// </summary>
      internal static void CloneReturnValue(OracleUILConnCtx connCtx,
         Omo.Parameter src, Omo.Parameter dest)
      {
         dest.DataType.PLSQLType = src.DataType.PLSQLType;
         dest.DefaultValue = src.DefaultValue;

         // The connection's case mode is read on each call; it is not cached.
         if (OracleUILHelper.PreserveCase(connCtx))
         {
            dest.DataType.TypeSchema = src.DataType.TypeSchema;
            dest.DataType.UserDefinedType = src.DataType.UserDefinedType;
            dest.DataType.UDTPackageName = src.DataType.UDTPackageName;           
         }
         else
         {
            // The values are wrapped without checking whether they already carry quotes.
            dest.DataType.TypeSchema = "\"" + src.DataType.TypeSchema + "\"";
            dest.DataType.UserDefinedType = "\"" + src.DataType.UserDefinedType + "\"";
            dest.DataType.UDTPackageName = "\"" + src.DataType.UDTPackageName + "\"";            
         }

         // These remaining fields are copied the same way in both modes.
         dest.DataType.CustomType = src.DataType.CustomType;
         dest.UseDefaultValue = src.UseDefaultValue;
         dest.Value = src.Value;
         dest.NoCopy = src.NoCopy;
      }

      /// <summary>
      /// Builds a copy of a package method under the given package. The name is always quoted,
      /// while the return value and parameters follow the case-mode rules of CloneReturnValue and
      /// CloneParameter. connCtx must have a UI connection, because its DBVersion is read directly.
      /// </summary>
      internal static Omo.PackageMethod CloneMethod(OracleUILConnCtx connCtx,
         Omo.Package package, Omo.PackageMethod original)
      {
         Omo.PackageMethod newMethod;

         newMethod = new Omo.PackageMethod(package);

         // The name is quoted in both case modes, unlike the schema and type fields.
         newMethod.Name = "\"" + original.Name + "\"";
         newMethod.MethodType = original.MethodType;

         // Pipelined is copied only when the version value, cast to int, is greater than 80;
         // otherwise the new method keeps its default.
         if ((int)connCtx.UILConn.DBVersion > 80)
         {
            newMethod.Pipelined = original.Pipelined;
         }

         // Only functions copy a return value; the copy goes into the ReturnValue object that the
         // new method already exposes.
         if (newMethod.MethodType == Omo.MethodType.FUNCTION)
         {
            // A function without a return value leaves the new method's return value as it was
            // constructed.
            if (original.ReturnValue != null)
            {
               OracleUILHelper.CloneReturnValue(connCtx,
                  original.ReturnValue, newMethod.ReturnValue);
            }
         }

         // Parameters keep their original order, each owned by the new method.
         foreach (Omo.Parameter parameter in original.Parameters)
         {
            newMethod.Parameters.Add(CloneParameter(connCtx, parameter, false, newMethod));
         }

         return (newMethod);
      }

      /// <summary>
      /// Creates a parameter owned by the given procedure, function or package method and copies
      /// direction, NOCOPY, type, value and default. The owner's runtime type picks the
      /// constructor, so method must be one of those three types; any other type leaves
      /// newParameter null and the next assignment throws.
      /// </summary>
      internal static Omo.Parameter CloneParameter(OracleUILConnCtx connCtx,
         Omo.Parameter original, bool isRetVal, Omo.OmoObject method)
      {
         Omo.Parameter newParameter = null;

         if (method is Omo.StoredProcedure)
         {
            newParameter =
               new Oracle.Management.Omo.Parameter((Omo.StoredProcedure)method);
         }
         else if (method is Omo.Function)
         {
            newParameter =
               new Omo.Parameter((Omo.Function)method);
         }
         else if (method is Omo.PackageMethod)
         {
            newParameter =
               new Omo.Parameter((Omo.PackageMethod)method);
         }

         // Return values keep the constructor's default name; every other parameter receives the
         // original name wrapped in quotes.
         if (!isRetVal)
         {
            newParameter.Name = "\"" + original.Name + "\"";
         }

         // Direction and NOCOPY are copied the same way in both case modes.
         newParameter.Direction = original.Direction;
         newParameter.NoCopy = original.NoCopy;

         newParameter.DataType.PLSQLType = original.DataType.PLSQLType;

         // The same quoting rule as CloneReturnValue applies to the schema, user-defined type and
         // package name.
         if (OracleUILHelper.PreserveCase(connCtx))
         {
            newParameter.DataType.TypeSchema = original.DataType.TypeSchema;
            newParameter.DataType.UserDefinedType = original.DataType.UserDefinedType;
            newParameter.DataType.UDTPackageName = original.DataType.UDTPackageName;
         }
         else
         {
            newParameter.DataType.TypeSchema = "\"" + original.DataType.TypeSchema + "\"";
            newParameter.DataType.UserDefinedType = "\"" + original.DataType.UserDefinedType + "\"";
            newParameter.DataType.UDTPackageName = "\"" + original.DataType.UDTPackageName + "\"";
         }
         
         newParameter.DataType.CustomType = original.DataType.CustomType;
         newParameter.Value = original.Value;
         newParameter.DefaultValue = original.DefaultValue;

         return (newParameter);
      }

      /// <summary>
      /// Copies a stored procedure into the context's schema. The owner is quoted unless case is
      /// preserved, the name is always quoted, and the authentication id and all parameters are
      /// carried over.
      /// </summary>
      internal static Omo.StoredProcedure CloneStoredProcedure(OracleUILConnCtx connCtx,
         Omo.StoredProcedure original)
      {
         Omo.StoredProcedure newSproc;

         // The copy belongs to the context's current schema object, whatever the original's owner
         // was.
         newSproc = new Omo.StoredProcedure(connCtx.OmoSchema);

         if (OracleUILHelper.PreserveCase(connCtx))
         {
            newSproc.OwnerSchemaName = original.OwnerSchemaName;
         }
         else
         {
            newSproc.OwnerSchemaName = "\"" + original.OwnerSchemaName + "\"";
         }

         // Quoted in both modes, so the name keeps its exact case.
         newSproc.Name = "\"" + original.Name + "\"";
         newSproc.AuthenticationID = original.AuthenticationID;
         foreach(Omo.Parameter p in original.Parameters)
         {
            newSproc.Parameters.Add(CloneParameter(connCtx, p, false, newSproc));
         }
         return (newSproc);
      }

      /// <summary>
      /// Function counterpart of CloneStoredProcedure that also copies Pipelined, gated on version
      /// the same way as CloneMethod, and the return value.
      /// </summary>
      internal static Omo.Function CloneFunction(OracleUILConnCtx connCtx,
         Omo.Function original)
      {
         Omo.Function newFunction;

         newFunction = new Omo.Function(connCtx.OmoSchema);

         if (OracleUILHelper.PreserveCase(connCtx))
         {
            newFunction.OwnerSchemaName = original.OwnerSchemaName;
         }
         else
         {
            newFunction.OwnerSchemaName = "\"" + original.OwnerSchemaName + "\"";
         }

         newFunction.Name = "\"" + original.Name + "\"";

         newFunction.AuthenticationID = original.AuthenticationID;

         if ((int)connCtx.UILConn.DBVersion > 80)
         {
            newFunction.Pipelined = original.Pipelined;
         }

         // Without a return value the new function keeps the ReturnValue it was constructed with.
         if (original.ReturnValue != null)
         {
            OracleUILHelper.CloneReturnValue(connCtx,
               original.ReturnValue, newFunction.ReturnValue);
         }

         foreach (Omo.Parameter p in original.Parameters)
         {
            newFunction.Parameters.Add(CloneParameter(connCtx, p, false, newFunction));
         }
         return (newFunction);
      }

      /// <summary>
      /// Adjusts a schema name to the case mode. Preserving mode strips one pair of surrounding
      /// quotes; non-preserving mode wraps unquoted names. Examples: "\"Hr\"" with true gives Hr,
      /// and HR with false gives "\"HR\"". Names already in the wanted form are returned unchanged,
      /// and null is returned as null.
      /// </summary>
      internal static string ConvertSchemaName(string schemaName,
         bool bPreserveCase)
      {
         int len;

         if (schemaName != null)
         {
            len = schemaName.Length;

            // Both ends must be quotes and the length at least 2, so a lone quote character counts
            // as unquoted and gets wrapped in non-preserving mode.
            if ((len >= 2) && (schemaName[0] == '"') && (schemaName[len - 1] == '"'))
            {
               // Only one pair is removed; inner quotes stay.
               if (bPreserveCase)
               {
                  schemaName = schemaName.Substring(1, len - 2);
               }
            }
            else
            {
               // In preserving mode an unquoted name is left exactly as given.
               if (!bPreserveCase)
               {
                  schemaName = '"' + schemaName + '"';
               }
            }
         }

         return (schemaName);
      }

      /// <summary>
      /// Applies ConvertSchemaName to each element and returns the results in a new array in the
      /// same order; null elements stay null.
      /// </summary>
      internal static void ConvertSchemaNames(string[] schemaNames,
         out string[] newSchemaNames, bool bPreserveCase)
      {
         // A null or empty input yields null, not an empty array, so callers must check for null.
         newSchemaNames = null;

         // The result is built in a local array and assigned only after every element is
         // converted.
         if ((schemaNames != null) && (schemaNames.Length > 0))
         {
            int len = schemaNames.Length;
            string[] tmpArray = new string[len];

            for (int i = 0; i < len; i++)
            {
               tmpArray[i] = OracleUILHelper.ConvertSchemaName(schemaNames[i],
                  bPreserveCase);
            }

            newSchemaNames = tmpArray;
         }
      }

      /// <summary>
      /// Removes every error task from the package's task provider; a result other than S_OK is
      /// passed to OracleSVCDbg.ThrowIf.
      /// </summary>
      internal static void ClearTaskList()
      {
         // The call takes no file argument, so error tasks of every document are removed.
         int hr =
            OracleUILGlobal.VSGPkg.TaskProvider.RemoveErrorTasks();

         OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
      }

      /// <summary>
      /// Replaces the task list's error tasks with the errors of one method document. All existing
      /// error tasks are removed first, then the new ones are added under the name "oracle:"
      /// followed by the document id.
      /// </summary>
      internal static void DisplayErrorsInTaskList(OracleUIVMethodDoc uivMethodDoc,
         Omo.ErrorCollection errors)
      {
         OracleVSGTaskProvider taskProvider =
            OracleUILGlobal.VSGPkg.TaskProvider;

         // Remove any old task list items of type error for this file.
         int hr =
            taskProvider.RemoveErrorTasks();

         // Adding is skipped only if ThrowIf throws on a failed removal.
         OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);

         // The document's VSGDocData must be an OracleVSGCodeDocData, because the cast supplies
         // the text lines that the tasks point into.
         DisplayTextErrorsInTaskList("oracle:" + uivMethodDoc.UILDocData.Id, 
            ((OracleVSGCodeDocData)uivMethodDoc.UILDocData.VSGDocData).VsTextLines, errors);
      }

      /// <summary>
      /// Converts each error into a zero-width span plus message and sequence number, then adds
      /// them all in one AddNewTasks call. Existing tasks are not removed here;
      /// DisplayErrorsInTaskList clears them first.
      /// </summary>
      internal static void DisplayTextErrorsInTaskList(string filename, IVsTextLines textLines, Omo.ErrorCollection errors)
      {
         int hr = VSConstants.S_OK;

         // Add the task list items  
         OracleVSGTaskProvider taskProvider =
            OracleUILGlobal.VSGPkg.TaskProvider;

         // Copy all the information from the error collection
         // into an Arraylist, to be passed to the task provider
         ArrayList errInfoArray = new ArrayList();
         // Reassigned for each error, so every list entry is a separate object.
         OracleVSGErrorInfo errInfo = null;
         // The uninitialised struct is safe to copy because all four of its fields are assigned
         // before each use.
         TextSpan tsErrSpan;

         foreach (Omo.Error err in errors)
         {
            // NOTE: Errors have 1 based offsets for rows and columns, so
            // decrement by 1 since the text view indices start at row 0 and col 0.
            tsErrSpan.iStartIndex = Convert.ToInt32(err.ColumnNumber);
            // Start and end are the same position, so each task marks a single point rather than a
            // range.
            tsErrSpan.iStartLine = Convert.ToInt32(err.LineNumber);
            tsErrSpan.iEndIndex = Convert.ToInt32(err.ColumnNumber);
            tsErrSpan.iEndLine = Convert.ToInt32(err.LineNumber);

            if (tsErrSpan.iStartLine > 0)
            {
               tsErrSpan.iStartLine = tsErrSpan.iStartLine - 1;
            }

            if (tsErrSpan.iStartIndex > 0)
            {
               tsErrSpan.iStartIndex = tsErrSpan.iStartIndex - 1;
            }

            if (tsErrSpan.iEndLine > 0)
            {
               tsErrSpan.iEndLine = tsErrSpan.iEndLine - 1;
            }

            if (tsErrSpan.iEndIndex > 0)
            {
               tsErrSpan.iEndIndex = tsErrSpan.iEndIndex - 1;
            }

            // The sequence number is narrowed to int for the task entry.
            errInfo = new OracleVSGErrorInfo(err.Message, tsErrSpan, (int) err.Sequence);

            errInfoArray.Add(errInfo);
         }       

         // All tasks are submitted together after the loop; an empty collection still makes the
         // call with an empty list.
         hr = taskProvider.AddNewTasks(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider,
                                       filename, textLines, errInfoArray);

         OracleSVCDbg.ThrowIf(hr != VSConstants.S_OK);
      }

      /// <summary>
      /// Returns true only for the PUBLIC schema. With case preserved, only exactly PUBLIC or
      /// "\"PUBLIC\"" match. Without it, any casing of PUBLIC matches, for example "public", but a
      /// quoted lower-case form does not. In that branch a null name throws from ToUpper.
      /// </summary>
      internal static bool CanAddSchema(bool preserveCase, string schemaName)
      {
         // if the case is not preserved - the public schema name will return as PUBLIC
         // and t he code will try to add the logged in schema (instead of public) and 
         // will fail  
         if (preserveCase)
         {
            if (schemaName != @"PUBLIC" && schemaName != @"""PUBLIC""")
            {
               return false;
            }
         }
         else
         {
            if (schemaName.ToUpper() != @"PUBLIC" && schemaName != @"""PUBLIC""")
            {
               return false;
            }
         }

         // Reached only by PUBLIC in one of the accepted forms.
         return true;
      }

      /// <summary>
      /// Decides whether a database object no longer exists by refreshing it. Null gives false, and
      /// a New object, one never saved, gives true. Package methods are checked through their
      /// parent package.
      /// </summary>
      internal static bool IsObjectDeleted(Omo.OmoObject omoObj)
      {
         if (omoObj == null)
         {
            return (false);
         }

         // A New object has no server copy, so it is reported as deleted without a round trip.
         if (omoObj.State == Omo.ObjectState.New)
         {
            return (true);
         }

         // The method's parent package replaces the method for every later check.
         if (omoObj is Omo.PackageMethod)
         {
            omoObj = omoObj.Parent;
            omoObj.Initialize();
         }

         // Placeholders for the out arguments; their values are never read.
         DateTime createTime = DateTime.FromOADate(0);
         DateTime modifyTime = DateTime.FromOADate(0);
         Omo.Status status = Omo.Status.Valid;

         try
         {
            // Initialize and the property fetch are what raise the deleted-object error when the
            // server copy is gone.
            omoObj.Initialize();

            // Users and roles use their own parameterless property fetch; the `as` casts assume
            // the reported type matches the object's class.
            if (Omo.TypeOfDatabaseObject.User == omoObj.DatabaseObjectType)
            {
               (omoObj as Omo.User).GetBasicProperties();
            }
            else if (Omo.TypeOfDatabaseObject.Role == omoObj.DatabaseObjectType)
            {
               (omoObj as Omo.Role).GetBasicProperties();
            }
            else
            { 
               omoObj.GetBasicProperties(out createTime, out modifyTime, out status);
            }
         }
         catch (Omo.OmoException ex)
         {
            // Only the OBJECT_DELETED code counts as deleted; any other management error
            // propagates to the caller.
            if (Omo.OmoErrors.OBJECT_DELETED == ex.ErrorCode)
            {
               // Found it, remove it from tree-view
               return (true);
            }
            else
            {
               throw (ex);
            }
         }

         // No exception means the object was found on the server.
         return (false);
      }

      /// <summary>
      /// Empties and disposes a DataSet from the inside out: columns, then rows, then each table,
      /// then the set itself. A null set does nothing.
      /// </summary>
      internal static void DisposeDataSet(System.Data.DataSet ds)
      {
         if (ds != null)
         {
            // Tables are emptied but not removed inside the loop, because removing from ds.Tables
            // while enumerating it would throw; they are removed after the loop.
            foreach (DataTable dt in ds.Tables)
            {
               //dispose up the datatable columns
               foreach (DataColumn dc in dt.Columns)
               {
                  // Columns are disposed while still attached and detached right after, so the
                  // collection is not changed during this inner enumeration either.
                  dc.Dispose();
               }

               //clear out all columns from the datatable
               dt.Columns.Clear();

               //clear out all rows from the datatable
               dt.Clear();

               //dispose up the current datatable
               dt.Dispose();
            }
            //clear all the datatables, as all columns and rows in the 
            //datatables are disposed now        
            ds.Clear();

            //since all the datatables are disposed now, 
            //clear the tables from the dataset
            ds.Tables.Clear();

            //finelly dispose-up the main dataset
            ds.Dispose();
            ds = null;
         }
      }
      // Escape the characters of a token found in the escape map
      // using the given escape character.
      internal static string EscapeToken(string s, char escapeChar, char[] escapeMap, StringBuilder sb)
      {
         if (sb == null)
         {
            sb = new StringBuilder();
         }

         // Any text already in a reused builder is discarded, and the returned string does not
         // depend on the builder afterwards, so one buffer can serve many calls.
         sb.Length = 0;

         // escapeMap holds pairs: even indexes are plain characters and each following odd index
         // is its code. Example with escapeChar '\\' and map {'.', 'd', '\\', '\\'}: "a.b" becomes
         // a\db. The escape character is escaped only if it appears in the map itself.
         int emlen = escapeMap.Length;
         char ch;

         foreach (char c in s)
         {
            ch = c;

            //search escape map
            int i = 0;

            // Only even positions are searched, so a code character on its own is never treated as
            // a plain character to escape.
            for (; i < emlen; i += 2)
            {
               if (escapeMap[i] == ch) break;
            }

            // Fails both when nothing matched and when the match is the last element of an
            // odd-length map with no code after it; the character is then copied unchanged.
            if (i + 1 < emlen)
            {
               sb.Append(escapeChar);
               sb.Append(escapeMap[i + 1]);
            }
            else
            {
               sb.Append(ch);
            }
         }

         return sb.ToString();
      }


      // Reverse the escape encoding from method 'EscapeToken'
      internal static string UnescapeToken(string s, char escapeChar, char[] escapeMap, StringBuilder sb)
      {

         // Reverses EscapeToken with the same pair map, looking codes up at odd indexes and
         // emitting the plain character just before each one.
         if (sb == null)
         {
            sb = new StringBuilder();
         }

         // The builder is cleared for the same reason as in EscapeToken.
         sb.Length = 0;

         // True while the previous character was an unconsumed escape character.
         bool bProcessingEscape = false;
         int emlen = escapeMap.Length;
         char ch;

         foreach (char c in s)
         {
            ch = c;

            // An escape code not in the map is kept literally, escape character included. An
            // escape character at the very end of the input is dropped, since no later character
            // ends the pending state.
            if (bProcessingEscape)
            {
               //search escape map
               int i = 1;

               for (; i < emlen; i += 2)
               {
                  if (escapeMap[i] == ch) break;
               }

               if (i < emlen)
               {
                  sb.Append(escapeMap[i - 1]);
               }
               else
               {
                  sb.Append(escapeChar);
                  sb.Append(ch);
               }

               bProcessingEscape = false;
            }
            else if (ch == escapeChar)
            {
               bProcessingEscape = true;
            }
            else
            {
               sb.Append(ch);
            }
         }

         return sb.ToString();
      }
      /// <summary>
      /// Rewrites line breaks as CRLF. The text is split on '\n' and every piece except the last is
      /// given a terminator. Pieces already ending in '\r' get only '\n', so existing CRLF pairs
      /// stay single. Example: "a\nb\r\nc" gives "a\r\nb\r\nc", and a trailing '\n' yields a
      /// trailing "\r\n". Lone '\r' characters inside a line are left untouched.
      /// </summary>
      internal static string ReplaceCntlChar(string text)
      {
         string[] textArray = text.Split(new char[] { '\n' });

         int cntOfLines = textArray.Length;

         StringBuilder newText = new StringBuilder(1024);

         // One-based position of the current piece, compared with the piece count to find the last
         // one.
         int i = 1;

         foreach (string line in textArray)
         {
            // An empty middle piece is a blank line and becomes a bare "\r\n"; an empty last piece
            // adds nothing.
            if (line == string.Empty)
            {
               if (i != cntOfLines)
               {
                  newText.Append("\r\n");
               }
            }
            else
            {
               newText.Append(line);

               // The last piece is never terminated, so text without a final newline does not gain
               // one.
               if (i < cntOfLines)
               {
                  if (line.EndsWith("\r"))
                  {
                     newText.Append("\n");
                  }
                  else
                  {
                     newText.Append("\r\n");
                  }
               }
            }

            ++i;
         }

         return (newText.ToString());
      }

      /// <summary>
      /// When the object behind an explorer node is new or has been deleted on the server, asks the
      /// user what to do. Yes drops the node's data, No marks the node with an error icon chosen by
      /// object type, and Cancel changes nothing. Any of these answers returns true, while false
      /// means the object still exists and no dialog appeared.
      /// </summary>
      internal static bool UpdateNodeIfObjectDeleted(OracleUILConnCtx connCtx,
         Omo.OmoObject omoObject, OracleUILConnChildNodeBase node)
      {
         // this will capture the package methods, which should display the same way as packages
         if (omoObject is Omo.PackageMethod ||
             omoObject is Omo.ObjectMethod)
         {
            // Methods are handled at the level of their owning package or type, so the check runs
            // against the parent object and node.
            omoObject = omoObject.Parent;
            omoObject.Initialize();

            node = (OracleUILConnChildNodeBase)node.Parent;
         }

         // IsObjectDeleted runs only for Existing objects; New objects reach the dialog directly.
         if ( ((omoObject.State == Omo.ObjectState.Existing) &&
               (OracleUILHelper.IsObjectDeleted(omoObject) == true)) ||
            (omoObject.State == Omo.ObjectState.New) )
         {
            string strObjectType = string.Empty;
            string strIdentifier = string.Empty;
            string strFmtTab     = string.Empty;

            // Object types not listed here leave the type label empty in the message.
            if (omoObject is Omo.StoredProcedure)
            {
               strObjectType = OracleSVCRes.GetString(OracleRESStr.NodeTypeProc);
            }
            else if (omoObject is Omo.Function)
            {
               strObjectType = OracleSVCRes.GetString(OracleRESStr.NodeTypeFunc);
            }
            else if (omoObject is Omo.Package)
            {
               strObjectType = OracleSVCRes.GetString(OracleRESStr.NodeTypePkg);
            }
            else if(omoObject is Omo.PackageBody)
            {
               strObjectType = OracleSVCRes.GetString(OracleRESStr.NodeTypePkgBody);
            }
            else if (omoObject is Omo.TriggerBase)
            {
               strObjectType = OracleSVCRes.GetString(OracleRESStr.NodeTypeTrig);
            }
            else if (omoObject is Omo.TableBase)
            {
               strObjectType = OracleSVCRes.GetString(OracleRESStr.NodeTypeTab);
            }
            else if (omoObject is Omo.ViewBase)
            {
               strObjectType = OracleSVCRes.GetString(OracleRESStr.NodeTypeView);
            }

            // The dialog names the object as owner.name together with its type label and
            // connection, as in type@connection.
            strIdentifier = omoObject.OwnerSchemaName + "." + omoObject.Name;

            strFmtTab = strObjectType + "@" + connCtx.UILConn.Name;

            // Cancel is the default button, so pressing Enter without choosing leaves the node
            // unchanged.
            OracleVSGMsgBoxBtn result = OracleUILGlobal.VSGPkg.ShowMessageBox(
               OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
               string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDisplayObjectDeleted),
               strIdentifier, strFmtTab), 0,
               OracleVSGMsgBoxBtns.YesNoCancel,
               OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.Query);

            // Yes with a null node performs no cleanup but still falls through to return true.
            if (result.DialogResult == DialogResult.Yes)
            {
               if (node != null)
               {
                  node.DoDropDataCleanup();

                  return (true);
               }
            }
            else if (result.DialogResult == DialogResult.No)
            {
               // Types not matched below keep the Unknown icon.
               OracleRESOENodeIcon errIcon = OracleRESOENodeIcon.Unknown;

               if (omoObject is Omo.StoredProcedure)
               {
                  errIcon = OracleRESOENodeIcon.ProcError;
               }
               else if (omoObject is Omo.Function)
               {
                  errIcon = OracleRESOENodeIcon.FuncError;
               }
               else if ((omoObject is Omo.Package) ||
                        (omoObject is Omo.PackageBody))
               {
                  errIcon = OracleRESOENodeIcon.PkgError;
               }
               else if (omoObject is Omo.TriggerBase)
               {
                  errIcon = OracleRESOENodeIcon.InvalidTrigger;
               }
               else if (omoObject is Omo.TableBase)
               {
                  if (omoObject is Omo.RelationalTable)
                  {
                     errIcon = OracleRESOENodeIcon.TabRelError;
                  }
                  else if (omoObject is Omo.ObjectTable)
                  {
                     errIcon = OracleRESOENodeIcon.TabObjError;
                  }
                  else
                  {
                     errIcon = OracleRESOENodeIcon.TabXMLError;
                  }
               }
               else if (omoObject is Omo.ViewBase)
               {
                  if (omoObject is Omo.RelationalView)
                  {
                     errIcon = OracleRESOENodeIcon.ViewRelError;
                  }
                  else if (omoObject is Omo.ObjectView)
                  {
                     errIcon = OracleRESOENodeIcon.ViewObjError;
                  }
                  else
                  {
                     errIcon = OracleRESOENodeIcon.ViewXMLError;
                  }
               }

               // The icon is set only when a node is available; the method returns true whether or
               // not it is.
               if (node != null)
               {
                  node.Icon = errIcon;
               }
            }

            return (true);
         }

         // The object still exists, so the node is left alone and no dialog is shown.
         return (false);
      }

      /// <summary>
      /// Checks whether a name is already used in a schema, using the connection's cached
      /// object-names list. It returns false only when that schema's GENERIC table exists and lacks
      /// the name. A missing list, schema or table is treated as "exists".
      /// </summary>
      internal static bool ObjectExistsInNamesList(string objname,
         string ownerSchemaName,
         OracleUILConn conn)
      {
         Hashtable hash = null;

         // Requests the load when the list has not been loaded; the list is fetched again below.
         if (conn.OmoConn.ObjectNamesListState == Omo.StatusForObjectNamesList.NotLoaded)
         {
            conn.GetObjectNamesList(conn.IncludeSchemaNames, conn.ExcludeSchemaNames, false);
         }

         // Blocks the calling thread, polling every 10 ms with no time limit, until loading leaves
         // the Initializing state.
         while (Omo.StatusForObjectNamesList.Initializing == conn.OmoConn.ObjectNamesListState)
         {
            System.Threading.Thread.Sleep(10);
         }

         hash = conn.GetObjectNamesList(conn.IncludeSchemaNames, conn.ExcludeSchemaNames, false);

         if (hash != null)
         {
            // The list is nested: schema name to a table keyed by Omo.Connection.GENERIC, which
            // maps object names; lookups are exact-key, so case must match.
            Hashtable schemaList = (Hashtable) hash[ownerSchemaName];            

            if (schemaList != null)
            {
               schemaList = (Hashtable) schemaList[Omo.Connection.GENERIC];

               if (schemaList != null)
               {
                  // Only this definite miss returns false.
                  if (schemaList.ContainsKey(objname) == false)
                  {
                     return (false);
                  }
               }
            }
         }

         return (true);
      }


      /// <summary>
      /// Finds the first name of the form base plus number that the schema does not yet use,
      /// starting at startIndex; usedIndex reports the number chosen. Example: base EMP, start 1,
      /// with EMP1 and EMP2 taken gives EMP3 and usedIndex 3. A null base returns null with
      /// usedIndex equal to startIndex.
      /// </summary>
      internal static string GetUniqueObjectName(string baseObjectName,
         string ownerSchemaName, OracleUILConn conn,
         int startIndex, out int usedIndex)
      {
         Hashtable hash = null;

         usedIndex = startIndex;

         if (baseObjectName == null)
         {
            return null;
         }

         int baseObjectNameLen = baseObjectName.Length;
         string extendedName;

         // Extra capacity leaves room for the numeric suffix without an early resize.
         StringBuilder sb = new StringBuilder(baseObjectName, baseObjectNameLen + 6);

         // Loads and waits for the names list exactly as ObjectExistsInNamesList does.
         if (conn.OmoConn.ObjectNamesListState == Omo.StatusForObjectNamesList.NotLoaded)
         {
            conn.GetObjectNamesList(conn.IncludeSchemaNames, conn.ExcludeSchemaNames, false);
         }

         while (Omo.StatusForObjectNamesList.Initializing == conn.OmoConn.ObjectNamesListState)
         {
            System.Threading.Thread.Sleep(10);
         }

         hash = conn.GetObjectNamesList(conn.IncludeSchemaNames, conn.ExcludeSchemaNames, false);

         if (hash != null)
         {
            Hashtable schemaList = (Hashtable) hash[ownerSchemaName];

            if (schemaList != null)
            {
               schemaList = (Hashtable) schemaList[Omo.Connection.GENERIC];

               if (schemaList != null)
               {
                  // Each pass cuts the builder back to the base name before appending the next
                  // number, so suffixes never pile up.
                  while (true)
                  {
                     sb.Length = baseObjectNameLen;
                     sb.Append(usedIndex);

                     extendedName = sb.ToString();

                     if (schemaList.ContainsKey(extendedName) == false)
                     {
                        break;
                     }
                     usedIndex++;
                  }
               
                  return extendedName;
               }
            }
            else
            {
               // A schema absent from the list is assumed to have no conflicts, so startIndex is
               // used without checking.
               sb.Length = baseObjectNameLen;
               sb.Append(usedIndex);
               return sb.ToString();
            }
         }

         // Reached when the list is null or the schema has no GENERIC table; no check is possible,
         // so a random suffix in the range 0 to 999998 is used and reported through usedIndex.
         sb.Length = baseObjectNameLen;
         usedIndex = new Random().Next(0, 999999);
         sb.Append(usedIndex);
         return sb.ToString();
      }

      /// <summary>
      /// Lists connection names from the explorer, sorted. In SYSDBA-only mode the array keeps one
      /// slot per connection, and the slots of non-SYSDBA connections hold empty strings. Those
      /// sort to the front, so callers must skip them.
      /// </summary>
      internal static void GetConnectionNamesFromOE(bool bOnlySysdbaConns,
         out string[] connArray)
      {
         OracleUILGlobal.CreateOE();

         // Sized to all connections, whichever mode is used.
         connArray = new string[OracleUILGlobal.UILOE.UILConns.Count];

         int idx = 0;

         foreach (OracleUILConn conn in OracleUILGlobal.UILOE.UILConns)
         {
            if (bOnlySysdbaConns == true)
            {
               if (Omo.DBAPrivilegeType.SysDBA == conn.Role)
               {
                  connArray[idx++] = conn.Name;
               }
               else
               {
                  connArray[idx++] = string.Empty;
               }
            }
            else
            {
               connArray[idx++] = conn.Name;
            }
         }

         // Sorting happens after filtering, so the empty placeholders lose their link to the
         // connections they stood for.
         Array.Sort(connArray);
      }

      /// <summary>
      /// Returns the first explorer connection whose name matches exactly (case-sensitive), opening
      /// it first if it is not already open; null when none matches. Because opening happens here,
      /// callers may block on a connection attempt.
      /// </summary>
      internal static OracleUILConn GetConnectionByName(string connName)
      {
         OracleUILGlobal.CreateOE();

         foreach (OracleUILConn conn in OracleUILGlobal.UILOE.UILConns)
         {
            if (conn.Name.Equals(connName))
            {
               if (conn.State != OracleUILConnState.Opened)
               {
                  // Opening can throw, in which case no connection is returned.
                  conn.Open(true, true);
               }

               return (conn);
            }
         }

         return null;
      }

      /// <summary>
      /// Prompts until a non-empty password is entered, unless the user id is "/", in which case no
      /// prompt appears and the password stays empty. A cancelled dialog also leaves an empty
      /// password, while any other dialog exception is rethrown. The connection's stored password
      /// is cleared when it is not to be saved, so the out value may be the only copy.
      /// </summary>
      internal static void LaunchPasswordDialog(OracleUILConn uilConn,
         out string password)
      {
         try
         {
            password = string.Empty;

            // A new dialog is created for each attempt, so an empty entry just reopens the prompt.
            while ((password == null || password == "") && uilConn.UserId != "/")
            {
               OracleUILPasswordDialog passDlg =
                  new OracleUILPasswordDialog(uilConn);
               passDlg.Run();

               password = passDlg.Password;
            }

            // Clears the stored password after a successful prompt when saving is off.
            if (uilConn.SavePw == false)
            {
               uilConn.Password = string.Empty;
            }
         }
         catch (OracleIntEx ex)
         {
            // reset to empty password if there was an exception
            uilConn.Password = string.Empty;

            // In this case no error, user just cancelled
            if (ex.ExType == OracleIntExType.UserCancel)
            {
               // Cancel is not an error, so the caller sees an empty password instead of an
               // exception.
               password = string.Empty;
            }
            else
            {
               // The stored password has already been cleared above before the rethrow.
               throw (ex);
            }
         }
      }

      /// <summary>
      /// Callback for an asynchronous message-box request. AsyncState must be an object array of
      /// eight entries in this order: result array, title, caption, default button index, buttons,
      /// default button, icon and package. The answer is stored in the first slot of the caller's
      /// result array so the caller can read it after completion.
      /// </summary>
      internal static void ShowMessageBoxHelper(IAsyncResult asyncResult)
      {
         try
         {
            // The `as` casts give null for entries of the wrong type, and the resulting failure is
            // caught and only logged.
            object[] args = asyncResult.AsyncState as object[];
            OracleVSGMsgBoxBtn[] result = args[0] as OracleVSGMsgBoxBtn[];
            string title = args[1] as string;
            string caption = args[2] as string;
            // Unboxing requires a boxed uint exactly; any other numeric type throws and is logged
            // below.
            uint defButtonIndex = (uint)args[3];
            OracleVSGMsgBoxBtns btn = args[4] as OracleVSGMsgBoxBtns;
            OracleVSGMsgBoxBtn defBtn = args[5] as OracleVSGMsgBoxBtn;
            OracleVSGMsgBoxIcon icon = args[6] as OracleVSGMsgBoxIcon;
            OracleVSGPkg pkg = args[7] as OracleVSGPkg;

            result[0] = pkg.ShowMessageBox(title, caption, defButtonIndex, btn, defBtn, icon);
         }
         catch (Exception e)
         {
            // Every exception is swallowed, so a failed call leaves result[0] as the caller set
            // it.
            OracleSVCDbg.WriteLine("Exception :" + e.Message);
         }
      }

      // Generate namespace as per C# requirement.
      // This method replaces invalid chars with '_' and prefixes '_' if the first char is a digit.
      internal static string GenerateNamespace(string namespc)
      {
         // A null input is not handled and throws here, outside the try block.
         if (namespc.Equals(string.Empty))
            return string.Empty;

         string returnvalue = null;
         // Only these characters are replaced; dots and any character not in this list pass
         // through unchanged.
         char[] charlist = new char[] { ' ', '-', '+', ')', '(', ';', '}', '{', ']', '[' };

         int i = 0;
         returnvalue = namespc.Trim();
         try
         {
            // Runs after trimming. A whitespace-only input trims to empty, and the index check
            // then throws, is logged, and an empty string is returned.
            if (char.IsDigit(returnvalue, 0))
               returnvalue = "_" + returnvalue;
            // Each pass replaces every occurrence of the first listed character still present,
            // repeating until none are left. Example: " 9a-b c" becomes "_9a_b_c".
            do
            {
               if ((i = returnvalue.IndexOfAny(charlist)) >= 0)
                  returnvalue = returnvalue.Replace(returnvalue[i], '_');
            } while (i >= 0);
         }
         catch (Exception e)
         {
            OracleSVCDbg.WriteLine("Exception :" + e.Message);
         }

         return returnvalue;
      }

      /// <summary>
      /// Formats the generated-code comment from the MsgGeneratedComment resource, passing the type
      /// label, the identifier and the current time. Schema objects are named schema.object, while
      /// users, roles, queues and queue tables are named by object name alone. Unhandled types are
      /// logged and give an empty string.
      /// </summary>
      public static string GetGeneratedComment(string schemaName, string objectName,
         OracleUILObjectType objectType)
      {
         string strIdentifier = string.Empty;
         string strObjType = string.Empty;

         switch (objectType)
         {
            case OracleUILObjectType.Table:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgTable);
               break;

            case OracleUILObjectType.View:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgView);
               break;

            case OracleUILObjectType.StoredProcedure:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgStoredProcedure);
               break;

            case OracleUILObjectType.Function:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgFunction);
               break;

            case OracleUILObjectType.Sequence:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgSequence);
               break;

            case OracleUILObjectType.Synonym:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgSynonym);
               break;

            case OracleUILObjectType.XMLSchema:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgXmlSchema);
               break;

            case OracleUILObjectType.Package:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgPackage);
               break;
            
            case OracleUILObjectType.PackageBody:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgPackageBody);
               break;

            case OracleUILObjectType.NestedTable:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgNestedTable);
               break;

            case OracleUILObjectType.Varray:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgVarray);
               break;

            case OracleUILObjectType.OBJECT:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgOBJECT);
               break;

            case OracleUILObjectType.UDTTypeBody:
               strIdentifier = schemaName + "." + objectName;

               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgUDTTypeBody);
               break;

            case OracleUILObjectType.TableTrigger:
               strIdentifier = schemaName + "." + objectName;
               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgTableTrigger);

               break;

            case OracleUILObjectType.ViewTrigger:
               strIdentifier = schemaName + "." + objectName;
               strObjType = OracleSVCRes.GetString(OracleRESStr.MsgViewTrigger);

               break;

            case OracleUILObjectType.User:
               strIdentifier = objectName;
               strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypeUser);
               break;
            case OracleUILObjectType.Role:
               strIdentifier = objectName;
               strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypeRole);
               break;

            case OracleUILObjectType.Queue:
               strIdentifier = objectName;
               strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueue);
               break;

            case OracleUILObjectType.QueueTable:
               strIdentifier = objectName;
               strObjType = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueueTable);
               break;

            // Callers get an empty string for such types rather than an exception.
            default:
               OracleSVCDbg.WriteLine("Unhandled object type {0}.", objectType);
               return string.Empty;               
         }

         return string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGeneratedComment), strObjType, strIdentifier, DateTime.Now);
      }

      /// <summary>
      /// True when the object is a table and at least one of its columns has a user-defined type
      /// that resolves to a nested-table collection type. Any other object type gives false without
      /// initialising.
      /// </summary>
      internal static bool IsNestedTableTypeTable(Omo.TableBase table, OracleUILConnCtx ConnCtx)
      {
         bool flag = false;

         if (table.DatabaseObjectType == Omo.TypeOfDatabaseObject.Table)
         {
            table.Initialize();
            Omo.CollectionType collTable = null;

            // The cast assumes a Table-typed object is also a TableViewBase, so its columns can be
            // read.
            foreach (Omo.Column c in ((Omo.TableViewBase)table).Columns)
            {
               if (c.DataType.OracleType == Omo.DataBaseType.UserDefined)
               {
                  // A null result means the user-defined type is not a collection type, and such
                  // columns are skipped.
                  collTable = ConnCtx.GetCollectionType(c.DataType.UserDefinedType, c.DataType.TypeSchema);
                  if (collTable != null)
                  {
                     // The loop keeps scanning after a match; the flag, once set, is never
                     // cleared.
                     if (collTable.CollectionsType == Omo.CollType.NestedTable)
                        flag = true;
                  }
               }
            }
         }
         return flag;
      }

      /// <summary>
      /// Fills a combo box with all object types visible through the context. Each type's display
      /// string is formatted relative to the connection's default schema. Items are added in sorted
      /// order by a key whose leading digit puts default-schema types first. Example with default
      /// schema HR: key 0_HR.ADDR sorts ahead of 1_APP.ADDR.
      /// </summary>
      internal static void PopulateObjectTypesInCombo(OracleUIVConComboBox uivComboBox,
         OracleUILConnCtx ConnCtx)
      {
         string defaultSchemaName = ConnCtx.UILConn.DefaultSchemaName;

         Omo.ObjectTypeCollection udTypes = ConnCtx.GetObjectTypes();

         foreach (Omo.OmoObject omoObj in udTypes)
         {
            string t_DispStr = OracleUIVHelper.FormatIdentifier(omoObj.OwnerSchemaName,
                                                                omoObj.Name,
                                                                null, null, defaultSchemaName);

            // Only the first character of the key carries priority, so just two levels, 0 and 1,
            // are used.
            int prio;

            if (omoObj.OwnerSchemaName == defaultSchemaName)
            {
               // treat this with higher prio
               prio = 0;
            }
            else
            {
               // treat this with lower prio
               prio = 1;
            }

            // X_Y.Z
            // X - Priority number - 0 - 9
            // Y - Owner Schema Name
            // Z - Object Name
            string key = String.Format("{0}_{1}.{2}",
                                       prio,
                                       omoObj.OwnerSchemaName,
                                       omoObj.Name);

            // Autocomplete entries are added only when the combo box has an autocomplete
            // implementation; an item is marked as not needing quotes only when neither the owner
            // nor the name needs them.
            if (uivComboBox.AutoCompleteImpl != null)
            {
               bool needsQuotes = OracleUIVHelper.IdentifierNeedsQuotes(omoObj.OwnerSchemaName) ||
                                  OracleUIVHelper.IdentifierNeedsQuotes(omoObj.Name);

               uivComboBox.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(t_DispStr,
                                                                        !needsQuotes, true));
            }

            // The item keeps owner and name separately, in that order, in the object array.
            uivComboBox.AddSortedItem(key, t_DispStr, new object[] { omoObj.OwnerSchemaName,
                                                                     omoObj.Name });
         }
      }


      /// <summary>
      /// Adds only the queue tables owned by schemaName, compared exactly, to the combo box. Each
      /// is keyed and sorted by its bare name, and the display string is formatted from the name
      /// alone.
      /// </summary>
      internal static void PopulateQueueTablesInCombo(OracleUIVConComboBox uivComboBox,
         OracleUILConnCtx ConnCtx, string schemaName)
      {
         Omo.QueueTableCollection queueTables = ConnCtx.GetQueueTables();

         foreach (Omo.OmoObject omoObj in queueTables)
         {
            if (omoObj.OwnerSchemaName == schemaName)
            {
               string t_DispStr = OracleUIVHelper.FormatIdentifier(omoObj.Name);

               // Key is the object name
               string key = String.Format("{0}", omoObj.Name);

               if (uivComboBox.AutoCompleteImpl != null)
               {
                  bool needsQuotes = OracleUIVHelper.IdentifierNeedsQuotes(omoObj.Name);

                  uivComboBox.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(t_DispStr,
                                                                           !needsQuotes, true));
               }

               // Only the name is stored with each item, since the owner is fixed by schemaName.
               uivComboBox.AddSortedItem(key, t_DispStr, new object[] { omoObj.Name });
            }
         }
      }

      /// <summary>
      /// Shows compile errors in the output window. It first writes a summary line, then the error
      /// details laid out the same way as in GetCompileErrors, then a footer, and it also records
      /// the details in the activity log.
      /// </summary>
      internal static void DisplayErrorsInOutputWindow(Omo.ErrorCollection errorCollection)
      {
         string strLine = OracleSVCRes.GetString(OracleRESStr.MsgLine);
         string strColumn = OracleSVCRes.GetString(OracleRESStr.MsgColumn);

         OracleVSGOutputWindowPane owPane = null;

         StringBuilder sb = new StringBuilder(1024);

         int noOfErrors = 0;
         int noOfWarnings = 0;

         // Get error details 
         if (errorCollection != null)
         {
            foreach (Omo.Error error in errorCollection)
            {
               if (error.ErrorType == Omo.ErrorType.Warning)
               {
                  ++noOfWarnings;
               }
               else if (error.ErrorType == Omo.ErrorType.Error)
               {
                  ++noOfErrors;
               }

               if (error.LineNumber != 0)
               {
                  // format string
                  sb.Append(string.Format(strLine, error.LineNumber));
               }

               if (error.ColumnNumber != 0)
               {
                  sb.Append(", ");
                  // format string
                  sb.Append(string.Format(strColumn, error.ColumnNumber));
               }

               sb.Append("\n");
               sb.Append(error.Message + "\n");
            }
         }

         owPane = OracleUILGlobal.VSGOutputWindowPane;

         // The success summary is used only when there are warnings and no errors. Any error, and
         // also a result with no errors and no warnings (including a null collection), takes the
         // MsgFailed branch.
         if (noOfWarnings > 0 && noOfErrors == 0)
         {
            owPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), noOfErrors, noOfWarnings));
         }
         else
         {
            owPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), noOfErrors, noOfWarnings));
         }

         // Display/evaluate all received errors & Warnings
         owPane.DisplayMessage(sb.ToString());

         // Display Footer
         owPane.DisplayDoneFooter();

         // The detail text is logged at ERROR level even when it holds only warnings or is empty.
         OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
            "OracleUILHelper.DisplayErrorsInOutputWindow", sb.ToString(), 0, null);       
      }

      /// <summary>
      /// Doubles each single quote so the value can sit inside a SQL string literal, for example
      /// O'Brien to O''Brien; no other character is changed.
      /// </summary>
      internal static string EscapeSpecialStringLiteralCharacters(string value)
      {
         StringBuilder strBldr = new StringBuilder(64);

         foreach (char literalChar in value)
         {
            // The quote is written twice, then the loop moves on so it is not appended a third
            // time.
            if (literalChar == '\'')
            {
               strBldr.Append('\'');
               strBldr.Append(literalChar);

               continue;
            }
            strBldr.Append(literalChar);
         }

         return (strBldr.ToString());
      }

      /// <summary>
      /// Appends one block to arrSqls: the generated comment, then each statement with line breaks
      /// turned into CRLF by ReplaceCntlChar. When addSemiColon is set and a statement does not
      /// already end in ';', a semicolon is added, and when printForwardSlash is set a "/" line
      /// follows each statement. The collection must contain only strings.
      /// </summary>
      internal static void AddToSQlList(ICollection objSql, string generatedComment, ArrayList arrSqls,
                                               bool addSemiColon, bool printForwardSlash)
      {
         arrSqls.Add(generatedComment);
         foreach (string sql in objSql)
         {
            // The check is made on the original text, before line endings are rewritten.
            if (sql.EndsWith(";"))
            {
               arrSqls.Add(OracleUILHelper.ReplaceCntlChar(sql));
            }
            else if (addSemiColon)
            {
               arrSqls.Add(string.Format("{0};", OracleUILHelper.ReplaceCntlChar(sql)));
            }
            else
            {
               arrSqls.Add(string.Format("{0}", OracleUILHelper.ReplaceCntlChar(sql)));
            }

            // The slash comes after every statement, not once per block.
            if (printForwardSlash)
            {
               arrSqls.Add("/");
            }
         }
      }

      /// <summary>
      /// Builds the DDL script for a user (bUser true) or a role: a CREATE block, then optional
      /// blocks for granted roles, system privileges and object privileges. Each block has its own
      /// generated comment, and each statement is followed by "/" with no semicolon added. Blocks
      /// with no statements are skipped, comment included.
      /// </summary>
      internal static ArrayList GetSQLListForUserorRole(Omo.OmoObject objUserRole, bool bUser)
      {
         ArrayList arrSqls = new ArrayList();
         ICollection objSql;
         string generatedComment = string.Empty;
         string sqlToGenCommentFor = string.Empty;
         string userOrRoleName = objUserRole.Name;
         string generatedCommentFormat = OracleSVCRes.GetString(OracleRESStr.MsgGeneratedComment);

         // The object is loaded before any SQL is requested, so every block comes from the same
         // state.
         if (!objUserRole.IsInitialized)
         {
            objUserRole.Initialize();
         }

         // bUser must match the object's real class; otherwise the `as` cast yields null and the
         // first SQL call throws.
         if (bUser)
         {
            Omo.User objUser = objUserRole as Omo.User;

            sqlToGenCommentFor = OracleSVCRes.GetString(OracleRESStr.NodeTypeUser);
            // The CREATE statement is wrapped in a one-element array so it goes through the same
            // AddToSQlList path as the collections.
            objSql = new string[] { objUser.GetCreateSQL() };

            generatedComment = string.Format(generatedCommentFormat, sqlToGenCommentFor, userOrRoleName, DateTime.Now);
            OracleUILHelper.AddToSQlList(objSql, generatedComment, arrSqls, false, true);

            // The same variable is reused for each collection; only Count is checked before
            // appending.
            objSql = objUser.GetRolesSQL();
            if (objSql.Count > 0)
            {
               sqlToGenCommentFor = OracleSVCRes.GetString(OracleRESStr.RolesForUserComment);
               generatedComment = string.Format(generatedCommentFormat, sqlToGenCommentFor, userOrRoleName, DateTime.Now);
               OracleUILHelper.AddToSQlList(objSql, generatedComment, arrSqls, false, true);
            }

            objSql = objUser.GetSystemPrivilegesSQL();
            if (objSql.Count > 0)
            {
               sqlToGenCommentFor = OracleSVCRes.GetString(OracleRESStr.SysPrivsForUserComment);
               generatedComment = string.Format(generatedCommentFormat, sqlToGenCommentFor, userOrRoleName, DateTime.Now);
               OracleUILHelper.AddToSQlList(objSql, generatedComment, arrSqls, false, true);
            }

            objSql = objUser.GetObjectPrivilegesSQL();
            if (objSql.Count > 0)
            {
               sqlToGenCommentFor = OracleSVCRes.GetString(OracleRESStr.ObjPrivsForUserComment);
               generatedComment = string.Format(generatedCommentFormat, sqlToGenCommentFor, userOrRoleName, DateTime.Now);
               OracleUILHelper.AddToSQlList(objSql, generatedComment, arrSqls, false, true);
            }
         }
         else
         {
            // The role branch mirrors the user branch, with role-specific comment resources.
            Omo.Role objRole = objUserRole as Omo.Role;

            sqlToGenCommentFor = OracleSVCRes.GetString(OracleRESStr.NodeTypeRole);
            objSql = new string[] { objRole.GetCreateSQL() };

            generatedComment = string.Format(generatedCommentFormat, sqlToGenCommentFor, userOrRoleName, DateTime.Now);
            OracleUILHelper.AddToSQlList(objSql, generatedComment, arrSqls, false, true);

            objSql = objRole.GetRolesSQL();
            if (objSql.Count > 0)
            {
               sqlToGenCommentFor = OracleSVCRes.GetString(OracleRESStr.RolesForRoleComment);
               generatedComment = string.Format(generatedCommentFormat,sqlToGenCommentFor, userOrRoleName, DateTime.Now);
               OracleUILHelper.AddToSQlList(objSql, generatedComment, arrSqls, false, true);
            }

            objSql = objRole.GetSystemPrivilegesSQL();

            if (objSql.Count > 0)
            {
               sqlToGenCommentFor = OracleSVCRes.GetString(OracleRESStr.SysPrivsForRoleComment);
               generatedComment = string.Format(generatedCommentFormat, sqlToGenCommentFor, userOrRoleName, DateTime.Now);
               OracleUILHelper.AddToSQlList(objSql, generatedComment, arrSqls, false, true);
            }

            objSql = objRole.GetObjectPrivilegesSQL();

            if (objSql.Count > 0)
            {
               sqlToGenCommentFor = OracleSVCRes.GetString(OracleRESStr.ObjPrivsForRoleComment);
               generatedComment = string.Format(generatedCommentFormat, sqlToGenCommentFor, userOrRoleName, DateTime.Now);
               OracleUILHelper.AddToSQlList(objSql, generatedComment, arrSqls, false, true);
            }
         }
         return (arrSqls);
      }


      /// <summary>
      /// Removes each of the characters \ / : * ? " &lt; &gt; | from the name, for example a:b?.sql
      /// becomes ab.sql. All other characters, including spaces and dots, are kept.
      /// </summary>
      internal static string RemoveSpecialCharactersFromFileName(string strFileName)
      {
         Regex rx = new Regex(@"[\\/:\*\?""<>|]");
         return (rx.Replace(strFileName, string.Empty));
      }

      /// <summary>
      /// Returns IPv4 and IPv6 addresses for the host.
      /// </summary>
      internal static IPAddress[] GetHostIPAddresses(string host)
      {
         return GetHostIPAddresses(host, false);
      }

      /// <summary>
      /// Resolves a host to its IPv4 addresses and, unless useIPv4AddrOnly is set, its IPv6
      /// addresses, in the order DNS returns them. A null host means the local machine. Any failure
      /// during lookup is swallowed and yields an empty array, so the result is never null.
      /// </summary>
      internal static IPAddress[] GetHostIPAddresses(string host, bool useIPv4AddrOnly)
      {
         ArrayList ipAddrList = new ArrayList();
         try
         {
            // Failing to read the machine name is logged, and the lookup then continues with an
            // empty host string.
            if (host == null)
            {
               try
               {
                  host = Dns.GetHostName();
               }
               catch (Exception exc)
               {
                  host = string.Empty;
                  OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR,
                              "OracleVSGDebugHost.GetHostIPAddresses",
                              "Unable to get host name using Dns.GetHostName()", 0, exc);

               }
            }
            OracleSVCDbg.WriteLine("host is set to {0}", host);
            IPAddress[] allSupportedIPAddrs = Dns.GetHostAddresses(host);
            foreach (IPAddress addr in allSupportedIPAddrs)
            {
               // Addresses of any other family are skipped.
               switch (addr.AddressFamily)
               {
                  case AddressFamily.InterNetwork:
                     ipAddrList.Add(addr);
                     break;
                  case AddressFamily.InterNetworkV6:
                     if(!useIPv4AddrOnly)
                        ipAddrList.Add(addr);
                     break;
                  default:
                     continue;
               }
            }
         }
         catch { }

         // The typed array is built from whatever was collected before any exception.
         return (IPAddress[])ipAddrList.ToArray(typeof(IPAddress));
      }

      /// <summary>
      /// True, with errorMsg filled in, when another open document has the id NewId and at least
      /// one designer view open. callingDesigner is skipped by reference so that renaming a
      /// designer does not clash with itself. Documents with that id but no open views do not
      /// count.
      /// </summary>
      internal static bool IsDesignerOpen(string NewId, out string errorMsg, OracleUILDocDataBase callingDesigner)
      {
         errorMsg = string.Empty;
         ArrayList docs = OracleUILGlobal.GetAllDocs();
         if (docs != null)
         {
            foreach (OracleUILDocDataBase uilDocData in docs)
            {
               if (uilDocData.Id == NewId)
               {
                  // Check if it is not the same object as the calling object e.g. rename existing
                  // designer
                  if (callingDesigner != null)
                  {
                     if (Object.ReferenceEquals(uilDocData, callingDesigner))
                     {
                        continue;
                     }
                  }

                  // Obtain the list of open views and if there are any, then it means that the 
                  // designer is already open.
                  System.Collections.IList openViews =
                        uilDocData.GetDocViews(typeof(OracleUIVDocViewBase));

                  // Having views is what makes a document count as open; the message names the
                  // existing schema.object and the document's caption.
                  if (openViews.Count > 0)
                  {
                     errorMsg = string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgDesignerAlreadyOpenNameSchemaChange),
                        string.Format("{0}.{1}", uilDocData.ObjectSchemaName, uilDocData.ObjectName),
                        uilDocData.Caption);

                     return (true);

                  }// if there are any views
               }// id's match
            }// for each doc
         }// if there are docs

         return (false);
      }

      /// <summary>
      /// Maps a privilege type to the connect role: SysDBA and SysOper map to their roles, and
      /// Default or any other value maps to DEFAULT_ROLE.
      /// </summary>
      public static OracleDbConnectRole  GetConnectRoleFromPrivilegeType(Omo.DBAPrivilegeType privType)
      {

         OracleDbConnectRole connectRole = OracleDbConnectRole.DEFAULT_ROLE;
         switch (privType)
         {
            case Omo.DBAPrivilegeType.Default:
               connectRole = OracleDbConnectRole.DEFAULT_ROLE;
               break;
            case Omo.DBAPrivilegeType.SysDBA:
               connectRole = OracleDbConnectRole.SYSDBA_ROLE;
               break;
            case Omo.DBAPrivilegeType.SysOper:
               connectRole = OracleDbConnectRole.SYSOPER_ROLE;
               break;
         }
         return connectRole;
      }

      /// <summary>
      /// Returns the source text starting at the first "TYPE BODY" or "PACKAGE BODY", dropping
      /// whatever precedes it, such as a CREATE OR REPLACE prefix. Example: "CREATE OR REPLACE
      /// PACKAGE BODY P AS ..." becomes "PACKAGE BODY P AS ...". Other object types return null.
      /// </summary>
      internal static string  RemoveCreateFromText(string textWithCreate, Omo.TypeOfDatabaseObject dbObjType)
      {
         string textWithoutCreate = null;
         int strindex = 0;

         switch (dbObjType)
         {
            case Omo.TypeOfDatabaseObject.UDTTypeBody:
               {
                  // The search is case-sensitive, so the text must contain the keyword in upper
                  // case; when it is absent IndexOf gives -1 and Substring throws.
                  strindex = textWithCreate.IndexOf("TYPE BODY", 0);
                  textWithoutCreate = textWithCreate.Substring(strindex);
                  break;
               }

            case Omo.TypeOfDatabaseObject.PackageBody:
               {
                  strindex = textWithCreate.IndexOf("PACKAGE BODY", 0);
                  textWithoutCreate = textWithCreate.Substring(strindex);
                  break;
               }
         }

         return textWithoutCreate;
      }
      
      // Compares two dotted version strings
      internal static int CompareVersions(string version1, string version2)
      {
         // Each dot-separated part is compared as an integer, left to right.
         string[] _strVer1 = version1.Split('.');
         string[] _strVer2 = version2.Split('.');

         // Missing parts count as 0, so "11.2" equals "11.2.0", while "10.10" is greater than
         // "10.9" because parts are compared numerically.
         for (int i = 0, len = Math.Max(_strVer1.Length, _strVer2.Length); i < len; i++)
         {
            // A non-numeric part makes int.Parse throw a FormatException to the caller.
            int ver1 = (i < _strVer1.Length) ? int.Parse(_strVer1[i]) : 0;
            int ver2 = (i < _strVer2.Length) ? int.Parse(_strVer2[i]) : 0;

            if (ver1 > ver2)
               return (1);
            else if (ver1 < ver2)
               return (-1);
         }

         return (0);
      }

      // Parses the database server version 
      internal static bool UseIPv4AddressOnly(string strDbVersion)
      {
         bool useIPv4AddressOnly = true;
         string strMajorVersion = string.Empty;
         string strMinorVersion = string.Empty;
         int majVersion, minVersion;

         // Both a major and a minor part are required; a version like "11" fails on the missing
         // part and is logged, then rethrown as a generic OracleIntEx.
         try
         {
            string[] versionParts = strDbVersion.Split('.');
            strMajorVersion = versionParts[0];
            strMinorVersion = versionParts[1];

            majVersion = int.Parse(strMajorVersion);
            minVersion = int.Parse(strMinorVersion);
         }
         catch(Exception ex)
         {
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                 "OracleUILHelper.UseIPv4AddressOnly",
                                                 string.Format("Exception when parsing Database ServerVersion {0}", strDbVersion),
                                                 0, ex);
            throw new OracleIntEx(OracleIntExType.GenericErr, ex);
         }

         switch(majVersion)
         {
            // Only 11.2 and later within major 11 turn the restriction off.
            case 11: if(minVersion > 1) 
                        useIPv4AddressOnly = false;
                     break;

            case 8:
            case 9:
            case 10: break;

            // Any major not listed, lower or higher, gives false.
            default : useIPv4AddressOnly = false; break;
         }
         return useIPv4AddressOnly;
      }

      /// <summary>
      /// Uses both flags off: IPv6 allowed and not a local database connection.
      /// </summary>
      internal static void GetHostIPandPort(out ushort startPort, out ushort endPort, ref IPAddress hostIP)
      {
         GetHostIPandPort(out startPort, out endPort, ref hostIP, false, false);
      }

      /// <summary>
      /// Chooses the debugger's host IP and reads its port range from the tools options. A hostIP
      /// passed in by the caller is kept. Otherwise a local database with no stored IP gets the
      /// IPv4 loopback, or the IPv6 loopback when IPv4 is unsupported and IPv6 is allowed. Next
      /// comes a stored IP, used only if it is IPv4 when IPv4 is required. Last comes the machine's
      /// own addresses, and only this case writes the result back to the options. hostIP can still
      /// be null on return.
      /// </summary>
      internal static void GetHostIPandPort(out ushort startPort, out ushort endPort, ref IPAddress hostIP,
         bool useIPv4AddrOnly, bool isLocalDBConn)
      {
         IPAddress probIP;
         
         // Always sets both ports, whichever branch picks the address.
         OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsValues(out startPort, out endPort, out probIP);

         // - If user specific stored IP and port not found in registry
         if (hostIP == null && probIP == null)
         {
            // Loopback is chosen only for local database connections.
            if (isLocalDBConn)
            {
               // - If IPv4 supported, will choose IPv4 loopback(preferred choice)
               if (Socket.SupportsIPv4)
               {
                  hostIP = IPAddress.Loopback;
               }
               else if (!useIPv4AddrOnly && Socket.OSSupportsIPv6)
               {
                  // - If IPv4 not supported, will choose IPv6 loopback if supported
                  hostIP = IPAddress.IPv6Loopback;
               }
            }
         }

         // - If user specific stored IP and port found in registry
         if (hostIP == null && probIP != null)
         {
            // A stored IPv6 address is ignored when IPv4 is required, leaving the address-list
            // fallback below.
            if (useIPv4AddrOnly)
            {
               if(probIP.AddressFamily == AddressFamily.InterNetwork)
               {
                  hostIP = probIP;
               }
            }
            else
            {
               hostIP = probIP;               
            }
         }

         // - If host IP cannot be determined by either behaviors above, return
         //   a list of all host IPs or local host name
         if (hostIP == null)
         {
            // The list is already filtered to IPv4 when required.
            IPAddress[] hostIPs = OracleUILHelper.GetHostIPAddresses(null, useIPv4AddrOnly);
            int count = (hostIPs == null) ? 0 : hostIPs.Length;

            if (hostIPs != null)
            {
               // - If there is more than one IP address, then display multi-homed IP dialog
               if (count > 1)
               {
                  // Several addresses require a choice, so a dialog asks for one; its exceptions
                  // are logged and rethrown.
                  OracleUILPLSQLDbgConfigDialog plsqlDbgConfigDlg = new OracleUILPLSQLDbgConfigDialog(useIPv4AddrOnly);
                  try
                  {
                     plsqlDbgConfigDlg.Run();
                     // - Copy the user specified Host IP and port
                     hostIP = plsqlDbgConfigDlg.DebugIPAddress;
                  }
                  catch (OracleIntEx ex)
                  {
                     OracleSVCDbg.WriteLine(ex);
                     throw;
                  }
               }
               // - If there is only one IP address
               else if (count == 1)
               {
                  // A single address is used directly, but dropped if it is not IPv4 when IPv4 is
                  // required.
                  hostIP = hostIPs[0];
                  if (useIPv4AddrOnly)
                  {
                     if (hostIP.AddressFamily != AddressFamily.InterNetwork)
                     {
                        hostIP = null;
                     }
                  }
               }

               // - With startPort, endPort validated in the Options page, all other scenario
               // - have their startPort, endPort validated in this method. persist the current
               // - startPort, endPort and chosen hostIP to registry
               if (hostIP != null)
               {
                  // Writes the ports and chosen address back so the same address is found on the
                  // next run; nothing is written when no address was found.
                  OracleSVCCfg.WriteToolsOptionsPLSQLDebuggingValues(startPort, endPort, null, hostIP);
               }
            }
         }  // hostIP == null
      }

      // Returns 1 if the current version is smaller than the latest version,
      // 0 if they are equal and -1 otherwise
      internal static int IsCurrentVersionSmaller(string latestVersion, string currentVersion)
      {
         // Only returned if no part is compared at all.
         int retVal = -1;
         string[] arrLatestVer = latestVersion.Split('.');
         string[] arrCurVer = currentVersion.Split('.');
         // Walks the current version's parts only, so the latest version must have at least as
         // many parts; extra parts of the latest version are ignored. Example: latest "2.1.3" and
         // current "2.1" give 0.
         for (int i = 0; i < arrCurVer.Length; i++)
         {
            // Equal parts continue to the next one; the first difference decides the result.
            if (Convert.ToInt32(arrCurVer[i]) == Convert.ToInt32(arrLatestVer[i]))
            {
               retVal = 0;
            }
            else
            {
               // Example: latest "2.1.3" and current "2.1.0" give 1, while current "2.2" gives -1.
               if (Convert.ToInt32(arrCurVer[i]) < Convert.ToInt32(arrLatestVer[i]))
               {
                  retVal = 1;
                  break;
               }
               else
               {
                  retVal = -1;
                  break;
               }
            }
         }
         return retVal;
      }

      /// <summary>
      /// Creates the directory, and any missing parent directories, when it does not already exist;
      /// an existing directory is left untouched.
      /// </summary>
      public static void CreateDirectory(string path)
      {
         // Directory does not exist, so create it 
         if (!Directory.Exists(path))
            Directory.CreateDirectory(path);
      }
   }
}
