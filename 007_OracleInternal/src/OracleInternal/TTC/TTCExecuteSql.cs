using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.ServiceObjects;
using OracleInternal.TTC.Accessors;
using OracleServer.Managed;

namespace OracleInternal.TTC
{
  /// <summary>
  /// The execute message of a statement (parse, bind, execute and the first fetch in one round
  /// trip), its re-execute form for an open cursor, and the fetch of further rows. Where the message
  /// would go on the wire it goes to the server stand-in: Send* writes the function header and keeps
  /// the request, Receive* makes the round trip and reads the response into the define and bind
  /// accessors; a server error goes to the TTCErrorObject.
  /// </summary>
  internal class TTCExecuteSql : TTCFunction
  {
    // Function codes: the execute (all-in-one) call and the fetch call
    internal const byte OALL8 = 94;
    internal const byte OFETCH = 5;
    // the describe call of a cursor's select list
    internal const byte ODSCRARR = 43;

    // Kept by the Send methods for the round trip of the Receive methods.
    struct ExecuteRequest
    {
      internal bool m_bSent;
      internal string m_sqlText;
      internal int m_cursorId;
      internal int m_rowsToFetch;
      internal bool m_bCommitOnSuccess;
      internal int m_arrayBindCount;
      internal int m_arrayBindOffset;
      internal object[] m_paramValueArray;
      internal BindDirection[] m_bindDirections;
      internal bool m_bFetchSqlId;
    }

    OracleConnectionImpl m_connectionImpl;
    ExecuteRequest m_request;

    // The response of the last round trip, read by OracleCommandImpl.VerifyExecution.
    internal int m_cursorId;
    internal long m_rowsAffected;
    internal bool m_bMoreRows;
    internal OracleException m_error;
    internal int m_errorRowOffset = -1;
    // the error of a row of an array-bound execution
    internal TTCArrayBindError m_arrayBindError;

    // Seconds the server may take for a statement (the command's CommandTimeout, 0: no limit).
    internal int m_commandTimeout;

    internal bool m_bUpdateFunctionCodeForReplay = true;
    internal bool m_bSessionTimeZoneUpdated;
    internal string m_sessionTimeZone;

    internal TTCExecuteSql(OracleConnectionImpl connectionImpl)
      : base(connectionImpl.m_marshallingEngine, OALL8, 0)
    {
      m_connectionImpl = connectionImpl;
    }

    /// <summary>How the bind values of one execution are marshalled.</summary>
    internal struct MarshalBindParameterValueHelper
    {
      internal static readonly MarshalBindParameterValueHelper Null = default(MarshalBindParameterValueHelper);

      internal bool m_bWriteOutParamVal;
      internal bool m_bAllInBinds;
      internal bool m_bAllOutBinds;
      internal BindDirection[] m_bindDirections;
      internal SqlStatementType m_sqlStmtType;
      // One value per bind (an array of values per bind under array binding)
      internal object[] m_paramValueArray;
      internal ColumnDescribeInfo[] m_paramCollInfoArray;

      internal void ResetBindDirections(int count)
      {
        m_bindDirections = new BindDirection[count];
        for (int i = 0; i < count; i++)
          m_bindDirections[i] = BindDirection.Input;
      }
    }

    /// <summary>What an execute response hands back to OracleCommandImpl.</summary>
    internal struct RER_RefAndOutParamArgCtx
    {
      internal SQLMetaData m_sqlMetaData;
      internal Accessor[] m_defineAccessors;
      internal int m_cursorId;
      internal long m_scn;
      internal Accessor m_columnAccessorForRowId;
      internal MarshalBindParameterValueHelper m_marshalBindParamsHelper;
      internal DataUnmarshaller m_dataUnmarshaller;
      internal bool m_bQueryConsumedDB;
      internal List<OracleRefCursor> m_implicitRSList;
      internal long m_queryId;
      internal int m_noOfRowsFetched;
      internal long[] m_rowsAffectedByArrayBind;
      internal bool m_bMoreThanOneRowAffectedByDmlWithRetClause;
      internal string m_sqlIDFromDB;

      internal RER_RefAndOutParamArgCtx(SQLMetaData metaData, Accessor[] defineAccessors, int cursorId, long scn,
        Accessor columnAccessorForRowId, MarshalBindParameterValueHelper marshalBindParamsHelper,
        DataUnmarshaller dataUnmarshaller, bool bQueryConsumedDB, List<OracleRefCursor> implicitRSList,
        long queryId, int noOfRowsFetched)
      {
        m_sqlMetaData = metaData;
        m_defineAccessors = defineAccessors;
        m_cursorId = cursorId;
        m_scn = scn;
        m_columnAccessorForRowId = columnAccessorForRowId;
        m_marshalBindParamsHelper = marshalBindParamsHelper;
        m_dataUnmarshaller = dataUnmarshaller;
        m_bQueryConsumedDB = bQueryConsumedDB;
        m_implicitRSList = implicitRSList;
        m_queryId = queryId;
        m_noOfRowsFetched = noOfRowsFetched;
        m_rowsAffectedByArrayBind = null;
        m_bMoreThanOneRowAffectedByDmlWithRetClause = false;
        m_sqlIDFromDB = null;
      }
    }

    /// <summary>
    /// The internal initial LOB fetch size sent with the defines: -1 (the whole LOB inline) becomes
    /// the largest inline size, and a Fill without provider types asks for the whole value too.
    /// </summary>
    internal static long CalculateInternalILFS(long clientInitialLOBFS, bool bExecutingForFill, bool bReturnPSTypes)
    {
      if (clientInitialLOBFS == -1 || (bExecutingForFill && !bReturnPSTypes))
        return int.MaxValue;
      return clientInitialLOBFS;
    }

    /// <summary>Defines of the columns of a query: LOB, JSON and vector columns get their prefetch sizes.</summary>
    internal static ColumnDescribeInfo[] InitDefines(ColumnDescribeInfo[] columns, long clientInitialLOBFS,
      long internalInitialLOBFS, long internalInitialJSONFS)
    {
      if (columns == null)
        return null;
      ColumnDescribeInfo[] defines = new ColumnDescribeInfo[columns.Length];
      for (int i = 0; i < columns.Length; i++)
      {
        ColumnDescribeInfo c = columns[i];
        ColumnDescribeInfo d = new ColumnDescribeInfo();
        d.m_dataType = c.m_dataType;
        d.m_columnName = c.m_columnName;
        d.m_precision = c.m_precision;
        d.m_scale = c.m_scale;
        d.m_bNullable = c.m_bNullable;
        if (SQLMetaData.IsLob(c.m_dataType))
          d.m_maxLength = (int)Math.Min(int.MaxValue, internalInitialLOBFS);
        else if (c.m_dataType == SQLMetaData.SQLT_JSON)
          d.m_maxLength = (int)Math.Min(int.MaxValue, internalInitialJSONFS);
        else
          d.m_maxLength = c.m_maxLength;
        defines[i] = d;
      }
      return defines;
    }

    /// <summary>Keeps the execute request: statement text, cursor, binds of this call and options.</summary>
    internal void SendExecuteRequest(OracleConnectionImpl connectionImpl, byte[] sqlStmt, bool bHasReturningParams,
      int cursorId, byte[] describeInfoHash, long regId, ColumnDescribeInfo[] defines, int noOfRowsToFetch,
      bool bFetchKeyValuePairs, bool bParse, bool bIgnoreBindInfo, bool bPreExecuteCall, bool bCommitOnSuccess,
      bool bDisableCompressedFetch, SqlStatementType sqlStmtType, int longFetchSize, int arrayBindCount,
      long[] scnForExecution, ref MarshalBindParameterValueHelper marshalBindParamsHelper, int arrayBindOffset,
      bool bFetchSqlId, int sqlIdLength, bool bNoPrefetch, bool bAsync)
    {
      m_connectionImpl = connectionImpl;
      if (m_marshallingEngine != connectionImpl.m_marshallingEngine)
        ReInit(connectionImpl.m_marshallingEngine);
      m_functionCode = OALL8;
      WriteFunctionHeader();
      m_request = new ExecuteRequest();
      m_request.m_bSent = true;
      m_request.m_sqlText = sqlStmt == null ? null :
        connectionImpl.m_marshallingEngine.m_dbCharSetConv.ConvertBytesToString(sqlStmt, 0, sqlStmt.Length);
      m_request.m_cursorId = cursorId;
      m_request.m_rowsToFetch = sqlStmtType == SqlStatementType.SELECT ? noOfRowsToFetch : 0;
      m_request.m_bCommitOnSuccess = bCommitOnSuccess;
      m_request.m_arrayBindCount = arrayBindCount;
      m_request.m_arrayBindOffset = arrayBindOffset;
      m_request.m_paramValueArray = marshalBindParamsHelper.m_paramValueArray;
      m_request.m_bFetchSqlId = bFetchSqlId;
      if (marshalBindParamsHelper.m_paramValueArray != null && marshalBindParamsHelper.m_bindDirections == null)
        marshalBindParamsHelper.ResetBindDirections(marshalBindParamsHelper.m_paramValueArray.Length);
      m_request.m_bindDirections = marshalBindParamsHelper.m_bindDirections;
    }

    /// <summary>Keeps the re-execute request of an open cursor (no statement text).</summary>
    internal void SendReExecuteRequest(OracleConnectionImpl connectionImpl, int cursorId, int noOfRowsToFetch,
      bool bCommitOnSuccess, bool bDisableCompressedFetch, SqlStatementType sqlStmtType, int arrayBindCount,
      ref MarshalBindParameterValueHelper marshalBindParamsHelper, bool bAsync)
    {
      SendExecuteRequest(connectionImpl, null, false, cursorId, null, 0, null, noOfRowsToFetch, false, false, true,
        false, bCommitOnSuccess, bDisableCompressedFetch, sqlStmtType, 0, arrayBindCount, null,
        ref marshalBindParamsHelper, 0, false, 0, false, bAsync);
    }

    /// <summary>
    /// The round trip of the execute request: the server runs the statement once per bind row, and
    /// returns the describe information, the first rows, the rows affected, the cursor and errors.
    /// </summary>
    internal ValueTask<RER_RefAndOutParamArgCtx> ReceiveExecuteResponseAsync(Accessor[] accessors, bool bHasReturnClause,
      SqlStatementType sqlStmtType, int pl_numRowsFetchArrayCanAccomodate, int numRowsToFetch, int longFetchSize,
      long clientInitialLOBFS, long internalInitialLOBFS, long internalInitialJSONFS, long[] scnForExecution,
      bool bAllInBinds, int m_arrayBindCount, bool bDefinesDone, RER_RefAndOutParamArgCtx rerOutCtx,
      bool fetchSqlId, bool ignoreMoreRows, bool bAsync)
    {
      ExecuteRequest request = m_request;
      m_request = new ExecuteRequest();
      TTCError errorObject = m_marshallingEngine.TTCErrorObject;
      errorObject.Initialize();
      m_error = null;
      m_errorRowOffset = -1;
      m_arrayBindError = default(TTCArrayBindError);
      m_rowsAffected = 0;
      m_bMoreRows = false;
      m_cursorId = request.m_cursorId;
      if (!request.m_bSent)
        return new ValueTask<RER_RefAndOutParamArgCtx>(rerOutCtx);
      // the request goes with this round trip
      m_marshallingEngine.m_oraBufWriter.FlushData(bAsync);

      ServerSession session = m_connectionImpl.m_oracleCommunication.Session;
      int rowCount = request.m_arrayBindCount > 0 ? request.m_arrayBindCount : 1;
      long[] rowsAffectedByArrayBind = request.m_arrayBindCount > 0 ? new long[rowCount] : null;
      ServerCursor cursor = null;
      string sqlText = request.m_sqlText;
      int timeout = m_commandTimeout;
      for (int row = 0; row < rowCount; row++)
      {
        List<ServerBind> binds = GetServerBinds(request, request.m_arrayBindCount > 0 ? request.m_arrayBindOffset + row : -1);
        try
        {
          cursor = session.ExecuteCursor(m_cursorId, sqlText, binds,
            request.m_bCommitOnSuccess && row == rowCount - 1, timeout);
        }
        catch (ServerException e)
        {
          m_error = new OracleException(e.Number, m_connectionImpl.m_oracleCommunication.DataSource, string.Empty,
            e.Message, rowsAffectedByArrayBind == null ? -1 : request.m_arrayBindOffset + row);
          m_errorRowOffset = row;
          if (rowsAffectedByArrayBind != null)
          {
            m_arrayBindError.m_errorCode = e.Number;
            m_arrayBindError.m_rowOffset = request.m_arrayBindOffset + row;
            m_arrayBindError.m_errorMsg = System.Text.Encoding.UTF8.GetBytes(e.Message);
            m_arrayBindError.m_errorLength = m_arrayBindError.m_errorMsg.Length;
          }
          errorObject.ErrorCode = e.Number;
          errorObject.ErrorMessage = e.Message;
          break;
        }
        m_cursorId = cursor.Id;
        sqlText = null;
        long affected = cursor.Result.ColumnNames.Length > 0 ? 0 : Math.Max(0, cursor.Result.RowsAffected);
        if (rowsAffectedByArrayBind != null)
          rowsAffectedByArrayBind[row] = affected;
        m_rowsAffected += affected;
      }
      errorObject.m_cursorId = m_cursorId;
      errorObject.m_rowsProcessed = m_rowsAffected;
      rerOutCtx.m_cursorId = m_cursorId;
      rerOutCtx.m_rowsAffectedByArrayBind = rowsAffectedByArrayBind;
      rerOutCtx.m_bMoreThanOneRowAffectedByDmlWithRetClause = bHasReturnClause && m_rowsAffected > 1;
      rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds = bAllInBinds;
      if (m_error != null || cursor == null)
        return new ValueTask<RER_RefAndOutParamArgCtx>(rerOutCtx);

      ServerResult result = cursor.Result;
      // the values of the output binds (of a PL/SQL call) into their bind accessors
      if (result.OutValues != null && accessors != null)
      {
        for (int i = 0; i < accessors.Length && i < result.OutValues.Length; i++)
        {
          if (accessors[i] != null && (accessors[i].m_bindDirection & BindDirection.Output) != 0)
          {
            accessors[i].m_rowValues.Clear();
            accessors[i].m_rowValues.Add(result.OutValues[i]);
          }
        }
      }
      if (result.ColumnNames.Length > 0)
      {
        // Describe information: the columns and their define accessors
        if (rerOutCtx.m_sqlMetaData == null || rerOutCtx.m_defineAccessors == null
            || rerOutCtx.m_defineAccessors.Length != result.ColumnNames.Length)
        {
          rerOutCtx.m_sqlMetaData = SQLMetaData.FromServerResult(result);
          rerOutCtx.m_defineAccessors = Accessor.CreateDefineAccessors(rerOutCtx.m_sqlMetaData, result);
        }
        if (rerOutCtx.m_dataUnmarshaller == null)
          rerOutCtx.m_dataUnmarshaller = new DataUnmarshaller();
        bool moreRows;
        List<object[]> rows = session.FetchCursor(m_cursorId, Math.Max(0, numRowsToFetch), out moreRows);
        Accessor.SetRows(rerOutCtx.m_defineAccessors, rows);
        rerOutCtx.m_noOfRowsFetched = rows.Count;
        m_bMoreRows = moreRows && !ignoreMoreRows;
        rerOutCtx.m_bQueryConsumedDB = !moreRows;
      }
      else
        rerOutCtx.m_noOfRowsFetched = 0;

      if (fetchSqlId && request.m_sqlText != null)
        rerOutCtx.m_sqlIDFromDB = SqlId(request.m_sqlText);
      return new ValueTask<RER_RefAndOutParamArgCtx>(rerOutCtx);
    }

    /// <summary>The fetch round trip of an open cursor: the next rows into the define accessors.</summary>
    internal int Fetch(OracleConnectionImpl connectionImpl, int cursorId, Accessor[] defineAccessors, int noOfRowsToFetch,
      out bool bMoreRows)
    {
      m_functionCode = OFETCH;
      WriteFunctionHeader();
      m_marshallingEngine.m_oraBufWriter.FlushData();
      List<object[]> rows;
      try
      {
        rows = connectionImpl.m_oracleCommunication.Session.FetchCursor(cursorId, noOfRowsToFetch, out bMoreRows);
      }
      catch (ServerException e)
      {
        throw new OracleException(e.Number, connectionImpl.m_oracleCommunication.DataSource, string.Empty, e.Message);
      }
      Accessor.SetRows(defineAccessors, rows);
      return rows.Count;
    }

    /// <summary>
    /// The describe round trip of an open cursor: whether each column may be null, and the declared
    /// size of character columns, into the columns' describe information.
    /// </summary>
    internal void Describe(OracleConnectionImpl connectionImpl, int cursorId, ColumnDescribeInfo[] columns)
    {
      m_functionCode = ODSCRARR;
      WriteFunctionHeader();
      m_marshallingEngine.m_oraBufWriter.FlushData();
      bool[] nullable;
      int[] sizes;
      try
      {
        connectionImpl.m_oracleCommunication.Session.DescribeColumns(cursorId, out nullable, out sizes);
      }
      catch (ServerException e)
      {
        throw new OracleException(e.Number, connectionImpl.m_oracleCommunication.DataSource, string.Empty, e.Message);
      }
      for (int i = 0; i < columns.Length && i < nullable.Length; i++)
      {
        columns[i].m_bNullable = nullable[i];
        if (sizes[i] > 0 && (columns[i].m_dataType == SQLMetaData.SQLT_CHR || columns[i].m_dataType == SQLMetaData.SQLT_AFC))
          columns[i].m_maxLength = sizes[i];
      }
    }

    // The bind values of one row of the request (row -1: no array binding)
    static List<ServerBind> GetServerBinds(ExecuteRequest request, int row)
    {
      List<ServerBind> binds = new List<ServerBind>();
      if (request.m_paramValueArray == null)
        return binds;
      for (int i = 0; i < request.m_paramValueArray.Length; i++)
      {
        object value = request.m_paramValueArray[i];
        if (row >= 0 && value is Array && !(value is byte[]))
          value = ((Array)value).GetValue(row);
        BindDirection direction = request.m_bindDirections != null && i < request.m_bindDirections.Length ?
          request.m_bindDirections[i] : BindDirection.Input;
        binds.Add(new ServerBind
        {
          Value = value,
          IsInput = (direction & BindDirection.Input) != 0,
          IsOutput = (direction & BindDirection.Output) != 0,
        });
      }
      return binds;
    }

    // The SQL id the server gives a statement text: 13 base-32 characters of a hash of the text.
    static string SqlId(string sqlText)
    {
      const string alphabet = "0123456789abcdfghjkmnpqrstuvwxyz";
      byte[] hash;
      using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(sqlText + "\0"));
      ulong v = BitConverter.ToUInt64(hash, 8);
      char[] id = new char[13];
      for (int i = 12; i >= 0; i--)
      {
        id[i] = alphabet[(int)(v & 31)];
        v >>= 5;
      }
      return new string(id);
    }
  }

  /// <summary>Reads column data of fetched rows; keeps the char buffer of string conversions.</summary>
  internal class DataUnmarshaller
  {
    internal char[] m_charArrayForConversion;
  }
}
