using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.TTC;
using OracleInternal.TTC.Accessors;

using Trace = OracleInternal.Common.Trace;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// The rest of OracleCommandImpl: its state, the entry points OracleCommand calls, and the steps
  /// ExecuteReaderAsync takes (statement type, bind placeholders, bind values, the check of the
  /// execute response).
  /// </summary>
  internal partial class OracleCommandImpl
  {
    /// <summary>What one execution hands back to OracleCommand.</summary>
    internal class ER_RefAndOutParamArgCtx
    {
      internal long[] m_scnFromExecution;
      internal OracleParameterCollection m_bindByPositionParamColl;
      internal bool m_bBindParamPresent;
      internal long m_internalInitialLOBFS;
      internal OracleException m_exceptionForArrayBindDML;
      internal int m_recordsAffected;
      internal OracleDataReaderImpl m_rdrImpl;
    }

    static readonly string s_SendExecuteRequest = "SendExecuteRequest";
    static readonly string s_SendReExecuteRequest = "SendReExecuteRequest";

    bool m_disposed;
    internal SQLMetaData m_sqlMetaData;
    internal string m_sqlIDFromDB;
    internal List<OracleRefCursor> m_implicitRSList;
    internal Accessor[] m_bindAccessors;
    internal BindDirection[] m_bindDirectionsFromServer;
    internal byte[] m_commandTextByteStream;
    internal SqlStatementType m_sqlStatementType = SqlStatementType.OTHERS;
    internal bool m_bHasReturningClause;

    // Rows per round trip: set by the application (FetchSize in rows), else from the fetch size in bytes
    internal bool m_rowsToFetchPerRoundTrip_setByApp;
    internal int m_rowsToFetchPerRoundTrip;
    internal int m_fetchSize = 131072;
    internal int m_rowsToFetch;

    internal bool m_bBindByName;
    internal int m_arrayBindCount;
    internal int m_commandTimeout;
    internal int m_longFetchSize;
    internal long m_clientInitialLOBFS;
    internal long m_internalInitialJSONFS;
    internal bool m_bExecutingForFill;
    internal bool m_bReturnPSTypes;
    internal bool m_bFetchSqlId;
    internal bool m_addToStatementCache = true;
    internal bool m_addRowidDoneImplicitly;
    internal bool m_bExecutingAC_SPs;
    internal bool m_bNoPiggybackToBeSent;
    internal bool? m_bNextCallIsNonRequest;
    internal CallHistoryRecord m_callHistoryRecord;
    internal Activity m_parentActivity;
    internal bool m_bFullExecute;
    internal long[] m_rowsAffectedPerBind;
    internal OracleIntervalDS m_sessionTimeZone;
    // the connection of the execution (the LOBs and ref cursors of output binds belong to it)
    internal OracleConnection m_connection;

    // The cached statement in use by this command, returned to the cache after the execution
    internal CachedStatement m_cachedStmt;
    internal string m_cachedCmdTxt;

    // Cancel
    internal readonly object m_lockCancel = new object();
    internal bool m_bCanCancel;
    internal long m_executionId;

    internal OracleCommandImpl()
    {
    }

    /// <summary>
    /// Runs the statement on the connection. A query gives its reader (the first rows already
    /// fetched); other statements give the rows they affected.
    /// </summary>
    internal OracleDataReaderImpl ExecuteReader(string commandText, OracleParameterCollection paramColl, CommandType commandType,
      OracleConnectionImpl connectionImpl, OracleConnection connection, out int recordsAffected)
    {
      ER_RefAndOutParamArgCtx ctx = new ER_RefAndOutParamArgCtx();
      // a stored procedure's parameters are its binds (its text is not parsed for placeholders)
      ctx.m_bBindParamPresent = commandType == CommandType.StoredProcedure && paramColl != null && paramColl.Count > 0;
      connectionImpl.ExecuteSqlObject.m_commandTimeout = m_commandTimeout;
      m_connection = connection;
      m_cachedStmt = null;
      try
      {
        ctx = ExecuteReaderAsync(commandText, paramColl, commandType, connectionImpl, ctx, m_longFetchSize,
          m_clientInitialLOBFS, m_internalInitialJSONFS, null, false, false, null, connection, false).GetAwaiter().GetResult();
      }
      catch (Exception)
      {
        // a cached statement whose execution failed leaves the cache: its cursor is closed
        if (m_cachedStmt != null)
        {
          connectionImpl.AddCursorIdToBeClosed(m_cachedStmt.m_cursorId);
          m_cachedStmt = null;
        }
        throw;
      }
      bool bCachedStmt = m_cachedStmt != null;
      ReturnStatementToCache(connectionImpl);
      if (ctx.m_exceptionForArrayBindDML != null)
      {
        // the cursor of an array DML that failed on a row is not kept by the statement cache
        if (!bCachedStmt)
          connectionImpl.AddCursorIdToBeClosed(connectionImpl.m_marshallingEngine.TTCErrorObject.m_cursorId);
        throw ctx.m_exceptionForArrayBindDML;
      }
      recordsAffected = ctx.m_rdrImpl != null ? -1 : ctx.m_recordsAffected;
      if (ctx.m_rdrImpl != null)
      {
        ctx.m_rdrImpl.m_rowsToFetch = m_rowsToFetch;
        ctx.m_rdrImpl.m_commandText = commandText;
      }
      return ctx.m_rdrImpl;
    }

    // A statement other than a query is done when its execution returns: its cursor goes back to
    // the cache, and the cursors the cache puts out are closed.
    void ReturnStatementToCache(OracleConnectionImpl connectionImpl)
    {
      if (m_cachedStmt == null)
        return;
      if (connectionImpl.m_statementCache != null)
      {
        foreach (int cursorId in connectionImpl.m_statementCache.Put(m_cachedCmdTxt, m_cachedStmt))
          connectionImpl.AddCursorIdToBeClosed(cursorId);
      }
      else
        connectionImpl.AddCursorIdToBeClosed(m_cachedStmt.m_cursorId);
      m_cachedStmt = null;
      m_cachedCmdTxt = null;
    }

    /// <summary>Closes the implicit result sets of the previous execution.</summary>
    void CloseImplicitRefCursors(OracleConnectionImpl connectionImpl)
    {
      foreach (OracleRefCursor refCursor in m_implicitRSList)
        refCursor.Dispose();
    }

    /// <summary>A statement cache larger than the size now recommended gives up its oldest statements.</summary>
    void ValidateStatementCacheSize(OracleConnectionImpl connectionImpl)
    {
      int recommended = connectionImpl.m_pm.m_recommendedSCS;
      if (recommended > 0 && recommended < connectionImpl.m_statementCache.m_maxCacheSize)
      {
        foreach (int cursorId in connectionImpl.m_statementCache.Resize(recommended))
          connectionImpl.AddCursorIdToBeClosed(cursorId);
      }
    }

    /// <summary>Cuts the comments and blanks that lead and trail the statement text.</summary>
    void TrimCommentsFromSQL(ref string commandText, object traceObj)
    {
      string text = commandText;
      int start = 0;
      while (start < text.Length)
      {
        if (char.IsWhiteSpace(text[start]))
          start++;
        else if (string.CompareOrdinal(text, start, "--", 0, 2) == 0)
        {
          int eol = text.IndexOf('\n', start);
          start = eol < 0 ? text.Length : eol + 1;
        }
        else if (string.CompareOrdinal(text, start, "/*", 0, 2) == 0)
        {
          int end = text.IndexOf("*/", start + 2, StringComparison.Ordinal);
          start = end < 0 ? text.Length : end + 2;
        }
        else
          break;
      }
      commandText = text.Substring(start).TrimEnd();
    }

    /// <summary>The statement type by the first keyword of the text (comments trimmed).</summary>
    SqlStatementType GetSqlStatementType(string commandText, ref bool? firstTokenIsWITH, object traceObj)
    {
      int end = 0;
      while (end < commandText.Length && (char.IsLetter(commandText[end]) || commandText[end] == '_'))
        end++;
      string first = commandText.Substring(0, end).ToUpperInvariant();
      firstTokenIsWITH = first == "WITH";
      switch (first)
      {
        case "SELECT":
        case "WITH":
          return SqlStatementType.SELECT;
        case "INSERT":
        case "UPDATE":
        case "DELETE":
        case "MERGE":
          return SqlStatementType.DML;
        case "BEGIN":
        case "DECLARE":
        case "CALL":
          return SqlStatementType.PLSQL;
        default:
          return SqlStatementType.OTHERS;
      }
    }

    /// <summary>
    /// A PL/SQL call may open one cursor per REF CURSOR parameter: more than the session's open
    /// cursor limit is refused before the call.
    /// </summary>
    void ValidateMaxOpenCursorLimit(OracleConnectionImpl connectionImpl, OracleParameterCollection paramColl)
    {
      if (paramColl == null)
        return;
      int refCursors = 0;
      foreach (OracleParameter p in paramColl)
        if (p.OracleDbType == OracleDbType.RefCursor && p.Direction != ParameterDirection.Input)
          refCursors++;
      int maxOpenCursors = connectionImpl.MaxOpenCursors;
      if (refCursors > 0 && maxOpenCursors > 0 && refCursors > maxOpenCursors)
        throw new OracleException(1000, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesg(1000), -1);
    }

    /// <summary>
    /// Finds the bind placeholders (:name or :n outside quotes and comments). In SQL each occurrence
    /// is a bind position; in PL/SQL each distinct name is one.
    /// </summary>
    void ParseCommandText(string commandText, ref bool bBindParamPresent, ref ArrayList placeHolderCollection, object traceObj)
    {
      bBindParamPresent = false;
      List<string> seen = new List<string>();
      bool plsql = m_sqlStatementType == SqlStatementType.PLSQL;
      for (int i = 0; i < commandText.Length; i++)
      {
        char c = commandText[i];
        if (c == '\'' || c == '"')
        {
          int close = commandText.IndexOf(c, i + 1);
          i = close < 0 ? commandText.Length : close;
        }
        else if (c == '-' && i + 1 < commandText.Length && commandText[i + 1] == '-')
        {
          int eol = commandText.IndexOf('\n', i);
          i = eol < 0 ? commandText.Length : eol;
        }
        else if (c == '/' && i + 1 < commandText.Length && commandText[i + 1] == '*')
        {
          int end = commandText.IndexOf("*/", i + 2, StringComparison.Ordinal);
          i = end < 0 ? commandText.Length : end + 1;
        }
        else if (c == ':' && i + 1 < commandText.Length && (char.IsLetterOrDigit(commandText[i + 1]) || commandText[i + 1] == '_')
                 && (i == 0 || commandText[i - 1] != ':'))
        {
          int j = i + 1;
          while (j < commandText.Length && (char.IsLetterOrDigit(commandText[j]) || commandText[j] == '_' || commandText[j] == '$' || commandText[j] == '#'))
            j++;
          string name = commandText.Substring(i + 1, j - i - 1);
          bBindParamPresent = true;
          if (placeHolderCollection != null && !(plsql && seen.Contains(name.ToUpperInvariant())))
            placeHolderCollection.Add(name);
          seen.Add(name.ToUpperInvariant());
          i = j - 1;
        }
      }
    }

    /// <summary>For a stored procedure bound by name: the return value first, then the others in their order.</summary>
    OracleParameterCollection ReorderBindByNameBasedParameterCollectionForStoredProcedure(OracleParameterCollection paramColl)
    {
      OracleParameterCollection ordered = new OracleParameterCollection();
      foreach (OracleParameter p in paramColl)
        if (p.Direction == ParameterDirection.ReturnValue)
          ordered.Add(p);
      foreach (OracleParameter p in paramColl)
        if (p.Direction != ParameterDirection.ReturnValue)
          ordered.Add(p);
      return ordered;
    }

    /// <summary>Under bind by name: the parameters in the order of the placeholders of the text.</summary>
    OracleParameterCollection GetBindByPositionBasedParameterCollection(OracleParameterCollection paramColl,
      ArrayList placeHolderCollection, bool bIgnoreMissing)
    {
      OracleParameterCollection ordered = new OracleParameterCollection();
      if (placeHolderCollection == null)
        return paramColl;
      foreach (string name in placeHolderCollection)
      {
        OracleParameter found = null;
        foreach (OracleParameter p in paramColl)
        {
          if (string.Equals(p.ParameterName.TrimStart(':'), name, StringComparison.OrdinalIgnoreCase))
          {
            found = p;
            break;
          }
        }
        if (found == null)
        {
          if (bIgnoreMissing)
            continue;
          throw new OracleException(1008, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesg(1008), -1);
        }
        ordered.Add(found);
      }
      return ordered;
    }

    /// <summary>
    /// One bind accessor per parameter with its direction and value (the values of each row under
    /// array binding), marshalled into the helper for the execute request.
    /// </summary>
    void ProcessParameters(OracleParameterCollection paramColl, OracleConnectionImpl connectionImpl,
      ColumnDescribeInfo[] bindParamsMetadata, ref bool bValidateScn, bool bEFSelectStatement,
      ref TTCExecuteSql.MarshalBindParameterValueHelper marshalBindParamsHelper)
    {
      int count = paramColl.Count;
      if (m_bindAccessors == null || m_bindAccessors.Length != count)
        m_bindAccessors = new Accessor[count];
      object[] values = new object[count];
      BindDirection[] directions = new BindDirection[count];
      ColumnDescribeInfo[] infos = new ColumnDescribeInfo[count];
      bool allIn = true, allOut = true;
      for (int i = 0; i < count; i++)
      {
        OracleParameter p = paramColl[i];
        Accessor accessor = m_bindAccessors[i] ?? (m_bindAccessors[i] = new Accessor());
        accessor.m_param = p;
        // no output value until this execution returns one
        accessor.m_rowValues.Clear();
        switch (p.Direction)
        {
          case ParameterDirection.Output:
          case ParameterDirection.ReturnValue:
            accessor.m_bindDirection = BindDirection.Output;
            break;
          case ParameterDirection.InputOutput:
            accessor.m_bindDirection = BindDirection.InputOutput;
            break;
          default:
            accessor.m_bindDirection = BindDirection.Input;
            break;
        }
        directions[i] = accessor.m_bindDirection;
        allIn &= accessor.m_bindDirection == BindDirection.Input;
        allOut &= accessor.m_bindDirection == BindDirection.Output;

        if (accessor.m_bindDirection == BindDirection.Output)
          accessor.m_value = null;
        else if (m_arrayBindCount > 0)
        {
          Array array = p.Value as Array;
          if (array == null || array.Length < m_arrayBindCount)
            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(
              ResourceStringConstants.MELTALIN_INVALID_VALUE, p.ParameterName));
          object[] rowValues = new object[m_arrayBindCount];
          for (int r = 0; r < m_arrayBindCount; r++)
            rowValues[r] = p.GetBindValue(array.GetValue(r));
          accessor.m_value = rowValues;
        }
        else
          accessor.m_value = p.GetBindValue();
        values[i] = accessor.m_value;

        ColumnDescribeInfo info = new ColumnDescribeInfo();
        info.m_columnName = p.ParameterName;
        info.m_maxLength = p.Size;
        accessor.m_colMetaData = info;
        infos[i] = info;
      }
      marshalBindParamsHelper.m_paramValueArray = values;
      marshalBindParamsHelper.m_paramCollInfoArray = infos;
      if (marshalBindParamsHelper.m_bindDirections == null)
        marshalBindParamsHelper.m_bindDirections = directions;
      marshalBindParamsHelper.m_bAllInBinds = allIn;
      marshalBindParamsHelper.m_bAllOutBinds = allOut;
    }

    /// <summary>A RETURNING ... INTO clause of a DML statement (its out binds are rows of the response).</summary>
    void CheckForReturningClause(string trimmedCommandText, SqlStatementType stmtType, SQLInfo sqlInfo,
      CommandType commandType, OracleParameterCollection paramColl, ArrayList placeHolderCollection,
      bool bBindParamPresent, string commandText, object traceObj)
    {
      if (sqlInfo != null)
      {
        m_bHasReturningClause = sqlInfo.m_SQLhasReturningClause;
        return;
      }
      m_bHasReturningClause = false;
      if (stmtType != SqlStatementType.DML || commandType != CommandType.Text || !bBindParamPresent)
        return;
      string upper = trimmedCommandText.ToUpperInvariant();
      int ret = IndexOfKeyword(upper, "RETURNING", 0);
      if (ret < 0)
        ret = IndexOfKeyword(upper, "RETURN", 0);
      m_bHasReturningClause = ret > 0 && IndexOfKeyword(upper, "INTO", ret) > ret;
    }

    static int IndexOfKeyword(string text, string keyword, int from)
    {
      for (int i = text.IndexOf(keyword, from, StringComparison.Ordinal); i >= 0;
           i = text.IndexOf(keyword, i + 1, StringComparison.Ordinal))
      {
        bool startOk = i == 0 || !char.IsLetterOrDigit(text[i - 1]) && text[i - 1] != '_';
        int end = i + keyword.Length;
        bool endOk = end >= text.Length || !char.IsLetterOrDigit(text[end]) && text[end] != '_';
        if (startOk && endOk)
          return i;
      }
      return -1;
    }

    /// <summary>
    /// An open cached cursor can be re-executed without its text for a single execution of a
    /// query or DML statement; PL/SQL, array binds and change notification take the full execute.
    /// </summary>
    bool CanUseOptimizeExecute(SqlStatementType stmtType, int rowsToFetch, int arrayBindCount,
      bool bDescribeOnly, bool bHasDependency, object traceObj)
    {
      return !bDescribeOnly && !bHasDependency && arrayBindCount == 1 && stmtType != SqlStatementType.PLSQL
        && stmtType != SqlStatementType.OTHERS;
    }

    /// <summary>Room for the SQL id in the response (servers from 19c on send it).</summary>
    int SqlIdBufferLength(OracleConnectionImpl connectionImpl)
    {
      return connectionImpl.m_marshallingEngine.DBVersion >= 19000 ? 13 : 0;
    }

    string GetSqlId(CachedStatement cachedStmt, TTCExecuteSql.RER_RefAndOutParamArgCtx rerOutCtx)
    {
      if (cachedStmt != null && cachedStmt.m_bSqlIdFetched)
        return cachedStmt.m_sqlIDFromDB;
      return rerOutCtx.m_sqlIDFromDB;
    }

    /// <summary>
    /// Reads the outcome of the execute response: the cursor, whether rows remain, the rows
    /// affected. A server error is thrown; under array DML it is handed back with the rows done.
    /// </summary>
    int VerifyExecution(OracleConnectionImpl connectionImpl, out int cursorId, bool bFinalCall,
      ref OracleException exceptionForArrayBindDML, out bool bMoreRows, bool bAccumulating)
    {
      TTCExecuteSql exObj = connectionImpl.ExecuteSqlObject;
      TTCError errorObject = connectionImpl.m_marshallingEngine.TTCErrorObject;
      cursorId = errorObject.m_cursorId;
      bMoreRows = exObj.m_bMoreRows;
      if (errorObject.ErrorCode != 0)
      {
        if (m_arrayBindCount > 0 && m_sqlStatementType == SqlStatementType.DML && exObj.m_errorRowOffset > 0)
        {
          TTCArrayBindError arrayBindError = exObj.m_arrayBindError;
          exceptionForArrayBindDML = new OracleException(arrayBindError.m_errorCode,
            connectionImpl.m_oracleCommunication.DataSource, string.Empty,
            Encoding.UTF8.GetString(arrayBindError.m_errorMsg, 0, arrayBindError.m_errorLength), arrayBindError.m_rowOffset);
        }
        else
        {
          if (cursorId > 0)
            connectionImpl.AddCursorIdToBeClosed(cursorId);
          throw exObj.m_error;
        }
      }
      return (int)errorObject.m_rowsProcessed;
    }

    /// <summary>After the execution: the values of output binds go to their parameters.</summary>
    void SaveOBsWithParameterData(OracleConnectionImpl connectionImpl)
    {
      if (m_bindAccessors == null)
        return;
      foreach (Accessor accessor in m_bindAccessors)
      {
        if (accessor != null && accessor.m_param != null && (accessor.m_bindDirection & BindDirection.Output) != 0
            && accessor.RowCount > 0)
          accessor.m_param.Value = accessor.GetOutParamValue(m_connection);
      }
    }

    public void Dispose()
    {
      m_disposed = true;
      m_bindAccessors = null;
      m_sqlMetaData = null;
    }
  }
}
