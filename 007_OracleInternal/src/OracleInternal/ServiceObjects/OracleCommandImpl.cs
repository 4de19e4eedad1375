/*
 * Runs one SQL or PL/SQL command on a server connection and returns its results through a
 * caller-supplied context object. The command text is looked up in the connection's statement
 * cache, and a hit supplies a cursor, accessors and metadata. From that it chooses how many rows
 * to prefetch, binds the parameters, and takes one of two paths: a short re-execute of a cached
 * cursor, or a full execute. A PL/SQL array bind in the full path can need extra round trips.
 * Cancel state, telemetry spans and round-trip counters are updated around each round trip. For a
 * SELECT a data reader is built; otherwise the cursor is kept for reuse or queued for closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading.Tasks;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.OpenTelemetry;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.Network;
using OracleInternal.SqlAndPlsqlParser;
using OracleInternal.TTC;
using OracleInternal.TTC.Accessors;

using static Oracle.ManagedDataAccess.Client.OracleException;
using Trace = OracleInternal.Common.Trace;

namespace OracleInternal.ServiceObjects
{
  internal partial class OracleCommandImpl : IDisposable
  {
    /// <summary>
    /// Executes commandText once and fills er_refOutCtx with the records affected, the
    /// position-ordered parameters, the SCN array and, for a SELECT, the reader implementation.
    /// bAsync is passed to every network call and lock call, so one body serves both the
    /// synchronous and the asynchronous callers. Instance fields such as m_rowsToFetch,
    /// m_sqlStatementType, m_bindAccessors and m_sqlMetaData are read and written along the way, so
    /// two executions on the same command object must not overlap.
    /// </summary>
    private async ValueTask<ER_RefAndOutParamArgCtx> ExecuteReaderAsync(string commandText, OracleParameterCollection paramColl, CommandType commandType,
                                                           OracleConnectionImpl connectionImpl, ER_RefAndOutParamArgCtx er_refOutCtx,
                                                           int longFetchSize, long clientInitialLOBFS, long internalInitialJSONFS,
                                                           long[] scnForExecution, bool isDescribeOnly, bool isFromEF,
                                                           OrclDependencyImpl orclDependencyImpl, OracleConnection connection, bool bAsync)
    {
      // cached is true only when the statement cache returned a CachedStatement. bMetaDataCached
      // is true only when describe metadata came from the cache, which lets the row count be sized
      // before the round trip instead of after it.
      bool cached = false;
      bool bMetaDataCached = false;
      ColumnDescribeInfo[] bindParamsMetadata = null;
      CachedStatement cachedStmt = null;
      SQLMetaData cachedStmt_statementdata = null;
      SQLInfo sqlInfo = null;
      int cursorId = 0;
      bool bDisableCompressedFetch = false;
      ArrayList commandTextPlaceHolderCollection = null;
      // Nullable so GetSqlStatementType can report through its ref parameter. Only that call can
      // change it from false. A true value stops the new cache entry from being built at the end
      // of the method.
      bool? firstTokenIsWITH = false;
      // Holds the comment-stripped text that is used for type detection, placeholder parsing and
      // the returning-clause check. The untrimmed commandText is still what gets encoded and sent,
      // and it is the cache key.
      string trimmedCommandText = commandText;
      bool bCutOrTrimComment = false;
      bool bDefinesDone = false;
      // Stopwatch timestamp taken just before each round trip. It is reused by every round trip,
      // so each finally block measures only its own call.
      long spanStart = 0;
      // Output fields and context members are cleared first, so that a failing call does not leave
      // the metadata, SQL id, SCN or bind collection of an earlier execution in place.
      m_sqlMetaData = null;
      m_sqlIDFromDB = null;
      er_refOutCtx.m_scnFromExecution = null;
      er_refOutCtx.m_bindByPositionParamColl = null;

      if (ProviderConfig.m_bTraceLevelPrivate)
      {
        Trace.Write(
                   OracleTraceLevel.Private,
                   OracleTraceTag.Entry | OracleTraceTag.SvcObj,
                   OracleTraceClassName.OracleCommandImpl,
                   OracleTraceFuncName.ExecuteReader,
                   connectionImpl?.TraceObj
                   );
      }

      // Checked after the entry trace and before any state is built, so a disposed command throws
      // without touching the connection.
      if (m_disposed)
        throw new ObjectDisposedException(GetType().Name);

      // Starts with null accessors, cursor 0 and -1 for the query id and rows fetched. It shares
      // the command's implicit result set list. Each ReceiveExecuteResponseAsync call returns the
      // replacement context, so later steps read rows fetched, accessors and bind directions from
      // the last response.
      TTCExecuteSql.RER_RefAndOutParamArgCtx rerOutCtx =
                        new(metaData: null,
                       defineAccessors: null,
                       cursorId: 0,
                       scn: 0,
                       columnAccessorForRowId: null,
                       marshalBindParamsHelper: TTCExecuteSql.MarshalBindParameterValueHelper.Null,
                       dataUnmarshaller: null,
                       bQueryConsumedDB: false,
                       m_implicitRSList,
                       queryId: -1,
                       noOfRowsFetched: -1);

      try
      {
        // Ref cursors left from a previous execution are closed and the shared list is emptied
        // before the server can append new ones to it.
        if (rerOutCtx.m_implicitRSList != null && rerOutCtx.m_implicitRSList.Count > 0)
        {
          CloseImplicitRefCursors(connectionImpl);
          rerOutCtx.m_implicitRSList.Clear();
        }

        OracleInternal.Common.BindDirection[] bindDirections = null;

        // The cache is skipped when the connection is DRCP-pooled and has no attached session, so
        // no cached cursor is reused on a session it may not belong to.
        if (connectionImpl.m_statementCache != null
            &&
            !(connectionImpl.m_marshallingEngine.m_bDRCPConnection && !connectionImpl.m_marshallingEngine.m_bDRCPSessionAttached)
            )
        {
          // The cache size is validated before each lookup. Get returns null outputs on a miss,
          // which leaves the defaults declared above in place.
          ValidateStatementCacheSize(connectionImpl);
          // Get the statement from the Stmt cache
          connectionImpl.m_statementCache.Get(
            commandText,
            out cachedStmt,
            out cachedStmt_statementdata,
            out sqlInfo);
          // A hit restores everything an earlier execution of the same text stored: cursor id,
          // define and bind accessors, bind metadata and directions, placeholders, SCN array and
          // unmarshaller. The command can then skip parsing, and possibly the full execute.
          if (cachedStmt != null)
          {
            cursorId = cachedStmt.m_cursorId;
            rerOutCtx.m_defineAccessors = cachedStmt.m_accessors;
            m_bindAccessors = cachedStmt.m_bindAccessors;
            bindParamsMetadata = cachedStmt.m_bindParamMetadata;
            er_refOutCtx.m_scnFromExecution = cachedStmt.m_scnFromExecution;
            commandTextPlaceHolderCollection = cachedStmt.m_placeHolderCollection;
            er_refOutCtx.m_bBindParamPresent = cachedStmt.m_bBindParamPresent;
            bindDirections = cachedStmt.m_bindDirections;
            rerOutCtx.m_dataUnmarshaller = cachedStmt.m_dataUnmarshaller;
            m_bindDirectionsFromServer = cachedStmt.m_bindDirections;
            cached = true;
          }
        }

        // The cached SQLInfo already holds the encoded bytes and statement type. Without it,
        // stored procedures are typed PL/SQL, and text commands are typed locally only when the
        // legacy local parser is configured. In the other case the type is left as set by earlier
        // code.
        if (sqlInfo != null)
        {
          m_commandTextByteStream = sqlInfo.m_SQLcommandTextByteStream;
          m_sqlStatementType = sqlInfo.m_SQLStatementType;
        }
        else
        {
          if (commandType == CommandType.StoredProcedure)
            m_sqlStatementType = SqlStatementType.PLSQL;
          else
          {
            TrimCommentsFromSQL(ref trimmedCommandText, connectionImpl?.TraceObj);
            if (ConfigBaseClass.m_bUseLegacyLocalParser
              || bCutOrTrimComment)
              m_sqlStatementType = GetSqlStatementType(trimmedCommandText, ref firstTokenIsWITH, connectionImpl?.TraceObj);
          }

          string cmdTxtWithNoComments = commandText;

          // The encoding is done with the database character set converter, and the full
          // commandText is encoded. The resulting bytes become part of a new cache entry's SQLInfo
          // later on.
          this.m_commandTextByteStream = connectionImpl.m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(
                                        cmdTxtWithNoComments, 0, cmdTxtWithNoComments.Length, true);
        }


        // PL/SQL calls are checked against the open-cursor limit, with paramColl passed along,
        // before any round trip.
        if (m_sqlStatementType == SqlStatementType.PLSQL)
          ValidateMaxOpenCursorLimit(connectionImpl, paramColl);

        // Cached describe metadata lets the prefetch count be computed now. Otherwise it is
        // computed only after the server returns the metadata.
        rerOutCtx.m_sqlMetaData = cachedStmt_statementdata;
        bMetaDataCached = rerOutCtx.m_sqlMetaData != null;

        // Calculate the amount of rows to fetch. We want one round trip to server after the
        // initial describe/execute.
        if (bMetaDataCached)
        {
          // rowSize stays 0 unless this is a SELECT with a known row size or with LOB, LONG,
          // BFILE, JSON or vector columns. A zero value sends the count to the fallback rules
          // below.
          int rowSize = 0;
          if (m_sqlStatementType == SqlStatementType.SELECT)
          {
            if (rerOutCtx.m_sqlMetaData.m_maxRowSize > 0
                ||
                rerOutCtx.m_sqlMetaData.m_bHasLOBOrLongColumn
                ||
                rerOutCtx.m_sqlMetaData.m_bHasBFILEColumn
                ||
                rerOutCtx.m_sqlMetaData.HasJSONColumn
                ||
                rerOutCtx.m_sqlMetaData.HasVectorColumn
                )
            {
              // Worked example: maxRowSize 100, one LOB column and clientInitialLOBFS 0 give 100 +
              // 1 * Max(86, 86) = 186. With clientInitialLOBFS -1, Max(86, 85) still adds 86. Each
              // vector column adds 64086, and each LONG column adds longFetchSize, with 2 as the
              // floor.
              rowSize = rerOutCtx.m_sqlMetaData.m_maxRowSize +
                                   rerOutCtx.m_sqlMetaData.m_numOfLOBColumns * Math.Max(86,
                                   86 + (int)clientInitialLOBFS) +
                                      rerOutCtx.m_sqlMetaData.m_numOfJSONColumns * Math.Max(86,
                                      86) +
                                                 rerOutCtx.m_sqlMetaData.m_numOfVectorColumns * Math.Max(86,
                                                 64086) +
                                   rerOutCtx.m_sqlMetaData.m_numOfLONGColumns * Math.Max(2,
                                   longFetchSize) +
                                                rerOutCtx.m_sqlMetaData.m_numOfBFileColumns * 86;

              //Prefetch row for optimimal fetch
              if (m_rowsToFetchPerRoundTrip_setByApp)
              {
                // The application's per-command setting wins, then the configuration-wide one. One
                // extra row is added for prefetch. int.MaxValue is kept unchanged, because adding
                // 1 to it would wrap to a negative int.
                if (m_rowsToFetchPerRoundTrip != int.MaxValue)
                  m_rowsToFetch = m_rowsToFetchPerRoundTrip + 1;
                else
                  m_rowsToFetch = int.MaxValue;
              }
              else if (ConfigBaseClass.m_rowsToFetchPerRoundTrip_setByApp)
              {
                if (ConfigBaseClass.m_rowsToFetchPerRoundTrip != int.MaxValue)
                  m_rowsToFetch = ConfigBaseClass.m_rowsToFetchPerRoundTrip + 1;
                else
                  m_rowsToFetch = int.MaxValue;
              }
              else
              {
                // Example: m_fetchSize 131072 and rowSize 186 give 704 rows, plus 1 for prefetch,
                // which is 705. A larger client prefetch setting replaces that value, and the
                // result is then capped at 65535 rows.
                m_rowsToFetch = (int)m_fetchSize / rowSize;
                m_rowsToFetch = m_rowsToFetch + 1; // Prefetch rows

                if (connectionImpl.m_clientPrefetchRows > m_rowsToFetch)
                {
                  m_rowsToFetch = (int)connectionImpl.m_clientPrefetchRows;
                }
                if (m_rowsToFetch > 65535)
                  m_rowsToFetch = 65535;
              }
            }
          }
          // Reached for non-SELECT statements and for SELECTs with no sizing data. The same
          // override order applies, and then the cursor and maxRowSize decide the count.
          if (rowSize == 0)
          {
            if (m_rowsToFetchPerRoundTrip_setByApp)
            {
              if (m_rowsToFetchPerRoundTrip != int.MaxValue)
                m_rowsToFetch = m_rowsToFetchPerRoundTrip + 1;
              else
                m_rowsToFetch = int.MaxValue;
            }
            else if (ConfigBaseClass.m_rowsToFetchPerRoundTrip_setByApp)
            {
              if (ConfigBaseClass.m_rowsToFetchPerRoundTrip != int.MaxValue)
                m_rowsToFetch = ConfigBaseClass.m_rowsToFetchPerRoundTrip + 1;
              else
                m_rowsToFetch = int.MaxValue;
            }
            else if (cursorId > 0)
            {
              // With a reused cursor the count is m_fetchSize divided by maxRowSize. If maxRowSize
              // is 0, m_fetchSize itself is used as a row count. This branch adds no extra
              // prefetch row, and client prefetch can only raise the count.
              if (rerOutCtx.m_sqlMetaData.m_maxRowSize > 0)
                m_rowsToFetch = (int)m_fetchSize / rerOutCtx.m_sqlMetaData.m_maxRowSize;
              else
                m_rowsToFetch = m_fetchSize;

              if (connectionImpl.m_clientPrefetchRows > m_rowsToFetch)
                m_rowsToFetch = (int)connectionImpl.m_clientPrefetchRows;
            }
            else
            {
              // Without a cursor the default is 25 rows, or the client prefetch setting when that
              // is larger.
              if (connectionImpl.m_clientPrefetchRows > 25)
                m_rowsToFetch = (int)connectionImpl.m_clientPrefetchRows;
              else
                m_rowsToFetch = 25;
            }
          }

          // When the metadata says the initial LONG fetch size is in characters, it is converted
          // to bytes. Example: 1000 characters with 4 bytes per character gives 4000 bytes. A
          // product of int.MaxValue or more is clamped to int.MaxValue, so the cast cannot
          // overflow.
          if (longFetchSize > 0
              &&
              rerOutCtx.m_sqlMetaData.IsInitialLongFetchSizeInChars)
          {
            long ifsInBytes = longFetchSize *
                               connectionImpl.m_marshallingEngine.m_dbCharSetConv.MaxBytesPerChar;
            if (ifsInBytes < int.MaxValue)
              longFetchSize = (int)ifsInBytes;
            else
              longFetchSize = int.MaxValue;
          }
        }
        else
        {
          // No cached metadata means no row size yet. Only the application overrides or the
          // 25/client prefetch default can apply until the server describes the columns.
          if (m_rowsToFetchPerRoundTrip_setByApp)
          {
            if (m_rowsToFetchPerRoundTrip != int.MaxValue)
              m_rowsToFetch = m_rowsToFetchPerRoundTrip + 1;
            else
              m_rowsToFetch = int.MaxValue;
          }
          else if (ConfigBaseClass.m_rowsToFetchPerRoundTrip_setByApp)
          {
            if (ConfigBaseClass.m_rowsToFetchPerRoundTrip != int.MaxValue)
              m_rowsToFetch = ConfigBaseClass.m_rowsToFetchPerRoundTrip + 1;
            else
              m_rowsToFetch = int.MaxValue;
          }
          else
          {
            if (connectionImpl.m_clientPrefetchRows > 25)
              m_rowsToFetch = (int)connectionImpl.m_clientPrefetchRows;
            else
              m_rowsToFetch = 25;
          }
        }

        // A describe-only call asks for zero rows, whatever was computed above.
        if (isDescribeOnly)
          m_rowsToFetch = 0;

        // Parse for bind parameters and force use of attributes
        if (!cached || (er_refOutCtx.m_bBindParamPresent && m_bBindByName && commandTextPlaceHolderCollection == null))
        {
          if (m_bBindByName)
            commandTextPlaceHolderCollection = new ArrayList();
          if (commandType == CommandType.Text &&
              (ConfigBaseClass.m_bUseLegacyLocalParser || bCutOrTrimComment))
            ParseCommandText(trimmedCommandText, ref er_refOutCtx.m_bBindParamPresent, ref commandTextPlaceHolderCollection, connectionImpl?.TraceObj);
        }

        // Bind by name requires reordering. Stored procedures are reordered by name, and text
        // commands are matched against the placeholder list. Otherwise the caller's collection is
        // used as it stands, in position order.
        if (m_bBindByName
            &&
            paramColl != null
            &&
            paramColl.Count > 0)
        {
          if (commandType == CommandType.StoredProcedure)
            er_refOutCtx.m_bindByPositionParamColl =
                              ReorderBindByNameBasedParameterCollectionForStoredProcedure(paramColl);
          else
            er_refOutCtx.m_bindByPositionParamColl = GetBindByPositionBasedParameterCollection(paramColl,
                                                                  commandTextPlaceHolderCollection, false);
        }
        else
          er_refOutCtx.m_bindByPositionParamColl = paramColl;

        bool bIgnoreMoreRows = false;
        bool optimized = false;
        bool bValidateScn = false;

        // Output parameter values are written only when there is no open cursor yet (cursorId 0),
        // which is the first execution of this text.
        rerOutCtx.m_marshalBindParamsHelper.m_bWriteOutParamVal = cursorId <= 0;

        // A cached statement with a live cursor reuses the all-in and all-out flags stored from
        // earlier. A cached entry without a cursor falls back to all-in and not all-out.
        if (cachedStmt != null)
        {
          if (cachedStmt.m_cursorId > 0)
          {
            rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds = cachedStmt.m_bAllInBinds;
            rerOutCtx.m_marshalBindParamsHelper.m_bAllOutBinds = cachedStmt.m_bAllOutBinds;
          }
          else
          {
            rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds = true;
            rerOutCtx.m_marshalBindParamsHelper.m_bAllOutBinds = false;
          }
        }

        // The SQL text goes to the public trace level only when secure tracing is off.
        if (!ProviderConfig.m_bTraceLevelSecure && ProviderConfig.m_bTraceLevelPublic)
        {
          Trace.Write(
                     OracleTraceLevel.Public,
                     OracleTraceTag.SQL,
                     OracleTraceClassName.OracleCommandImpl,
                     OracleTraceFuncName.ExecuteReader,
                     connectionImpl?.TraceObj,
                     commandText);
        }

        // Bind work happens only when the text has placeholders and there are parameters.
        // Otherwise the bind accessors, server bind directions and array bind count are reset, so
        // nothing from a previous execution is reused.
        if (er_refOutCtx.m_bBindParamPresent && er_refOutCtx.m_bindByPositionParamColl != null && er_refOutCtx.m_bindByPositionParamColl.Count > 0)
        {
          rerOutCtx.m_marshalBindParamsHelper.m_bindDirections = bindDirections;
          rerOutCtx.m_marshalBindParamsHelper.m_sqlStmtType = m_sqlStatementType;

          // The accessor array is sized from paramColl.Count. It is rebuilt when it is missing or
          // when the parameter count changed since the last execution.
          if (m_bindAccessors == null ||
            m_bindAccessors.Length != paramColl.Count)
          {
            // if m_bindAccessors is null, initialize it to number of binds
            // if this command is executed previously and the numControlsBind
            // becomes different this time, re-initialize the accessors
            m_bindAccessors = new Accessor[paramColl.Count];
          }

          // ProcessParameters fills the marshal helper and can set bValidateScn. Its boolean
          // argument is true only for Entity Framework SELECTs.
          ProcessParameters(er_refOutCtx.m_bindByPositionParamColl, connectionImpl, bindParamsMetadata,
              ref bValidateScn, (isFromEF && this.m_sqlStatementType == SqlStatementType.SELECT), ref rerOutCtx.m_marshalBindParamsHelper);
        }
        else
        {
          m_bindAccessors = null;
          m_bindDirectionsFromServer = null;
          m_arrayBindCount = 0;
        }

        // For LOB or LONG columns on servers at version 11100 or later, the internal initial LOB
        // fetch size is derived from the client value, the fill flag and the PS-types flag.
        if (rerOutCtx.m_sqlMetaData != null
            &&
            rerOutCtx.m_sqlMetaData.HasLOBOrLongColumn
            &&
            connectionImpl.m_marshallingEngine.DBVersion >= 11100
            )
        {
          // Compute internal ILFS
          er_refOutCtx.m_internalInitialLOBFS = TTCExecuteSql.CalculateInternalILFS(clientInitialLOBFS, this.m_bExecutingForFill, this.m_bReturnPSTypes);

          // More rows are ignored for a normal execute with clientInitialLOBFS -1, and for a fill
          // that does not return PS types. The flag is passed to every ReceiveExecuteResponseAsync
          // call.
          if ((!this.m_bExecutingForFill && -1 == clientInitialLOBFS) ||
              (this.m_bExecutingForFill && !this.m_bReturnPSTypes))
          {
            bIgnoreMoreRows = true;
          }
        }

        // The short re-execute needs a cached open cursor whose metadata came from the server, and
        // a SQL id that is either not wanted or already fetched. Since && binds tighter than ||,
        // the inner test passes either for plain columns, or when defines are done (or the server
        // is older than 11100) and the LOB, internal LOB and LONG fetch sizes all match the cached
        // ones.
        if (cached && rerOutCtx.m_sqlMetaData != null &&
            cachedStmt.m_cursorId > 0 &&
            rerOutCtx.m_sqlMetaData.bGotDescribeInfoFromDB)
        {
          if (
              (!m_bFetchSqlId || cachedStmt.m_bSqlIdFetched)
             )
          {
            if (!rerOutCtx.m_sqlMetaData.HasLOBOrLongColumn
                &&
                !rerOutCtx.m_sqlMetaData.HasVectorColumn
                &&
                !rerOutCtx.m_sqlMetaData.HasJSONColumn
                ||
                (cachedStmt.m_bDefinesDone || connectionImpl.m_marshallingEngine.DBVersion < 11100)
                &&
                cachedStmt.m_internalInitialLOBFS ==
                            er_refOutCtx.m_internalInitialLOBFS
                &&
                cachedStmt.m_clientInitialLOBFS == clientInitialLOBFS
                &&
                cachedStmt.m_longFetchSize == longFetchSize
               )
            {
              // SCN validation from parameter processing forces the full execute. Otherwise
              // CanUseOptimizeExecute decides, treating a non-array execution as an array bind
              // count of 1.
              if (!bValidateScn)
              {
                // optimized case
                if (CanUseOptimizeExecute(m_sqlStatementType, m_rowsToFetch, this.m_arrayBindCount == 0 ? 1 : this.m_arrayBindCount,
                                                  false, orclDependencyImpl != null, connectionImpl?.TraceObj))
                {
                  optimized = true;
                }
              }
            }
          }
        }

        // Defaults to true. VerifyExecution overwrites it, and for a SELECT it becomes the
        // reader's m_bHasMoreRowsInDB.
        bool bInvalidOrNoRows = true;

        // The SCN pair is reused in place when it came from the cache, so the cached entry sees
        // the new values. Otherwise a two-element array is created.
        if (er_refOutCtx.m_scnFromExecution != null)
        {
          er_refOutCtx.m_scnFromExecution[0] = 0;
          er_refOutCtx.m_scnFromExecution[1] = 0;
        }
        else er_refOutCtx.m_scnFromExecution = new long[2];

        // Checked under the same parser condition as type detection. m_bHasReturningClause then
        // drives compressed fetch, the bind-info flag and the error thrown after the round trip.
        if (ConfigBaseClass.m_bUseLegacyLocalParser
          || bCutOrTrimComment)
          CheckForReturningClause(trimmedCommandText, m_sqlStatementType, sqlInfo, commandType, er_refOutCtx.m_bindByPositionParamColl, commandTextPlaceHolderCollection, er_refOutCtx.m_bBindParamPresent, commandText, connectionImpl?.TraceObj);

        // Compressed fetch is disabled for statements with a returning clause, for PL/SQL, and
        // when a cached statement recorded it as disabled.
        bDisableCompressedFetch = m_bHasReturningClause || SqlStatementType.PLSQL == m_sqlStatementType ||
                                   (cachedStmt != null && cachedStmt.m_bDisableCompressedFetch);

        (bool more, int errorCode) executeTuple;
        // errorCode starts at -1. If waiting for the connection throws, the finally block then
        // neither saves parameter data nor releases locks, since both need a positive value.
        executeTuple.errorCode = -1;
        executeTuple.more = false;
        string sqlIDFromDB = null;
        bool bFetchSqlIdFromGE19 = false;
        ColumnDescribeInfo[] k_defines = null;

        try
        {
          // The wait's result is kept in errorCode for the finally block. Under pipelining, more
          // starts true and is then updated by each send-to-receive lock handoff.
          executeTuple.errorCode = await connectionImpl.WaitForConnectionForExecutionAsync(isDefaultStreaming: false, thisOCmd: this,
            doPipeline: connectionImpl.m_bPipelining, bAsync).ConfigureAwait(OracleConfiguration.bConfigureAwait);

          if (connectionImpl.m_bPipelining)
            executeTuple.more = true;

          // Cancel is allowed only while the command is on the wire. It is cleared under
          // m_lockCancel after the round trips, and again in finally for early exits.
          m_bCanCancel = true;

          if (!ProviderConfig.m_bTraceLevelSecure && ProviderConfig.m_bTraceLevelPrivate)
          {
            Trace.Write(OracleTraceLevel.Private,
                        OracleTraceTag.SvcObj,
                        OracleTraceClassName.OracleCommandImpl,
                        OracleTraceFuncName.ExecuteReader,
                        connectionImpl?.TraceObj,
                        "Note Executing SQL: " + commandText
                        );
          }

          // Non-request mode is entered only when the nullable flag is true. The matching
          // EndNonRequestCalls is in the finally block, so it runs even when execution throws.
          if (m_bNextCallIsNonRequest.GetValueOrDefault() == true)
            connectionImpl.BeginNonRequestCalls();

          TTCExecuteSql exObj = connectionImpl.ExecuteSqlObject;

          // Function-code updates for replay are turned off while running AC stored procedures or
          // when there is no call history. They are turned back on after a successful execute.
          // Otherwise the text is recorded as the executing RPC SQL.
          if (m_bExecutingAC_SPs || m_callHistoryRecord == null)
            exObj.m_bUpdateFunctionCodeForReplay = false;
          else
            connectionImpl.m_executingRPCSQL = commandText;

          // Queued piggyback requests are attached to this transport call unless the command asked
          // for none.
          if (!m_bNoPiggybackToBeSent)
            connectionImpl.AddAllPiggyBackRequests(bMustBeTransportCall: true);

          bool openTelemetryTrace;

          // Re-executes the cached cursor without sending the text or defines. m_bFullExecute is
          // false, so later code can tell which path ran.
          if (optimized)
          {
            m_bFullExecute = false;

            // Replay history takes the cached column defines only when defines were already done
            // for this statement.
            if (cachedStmt != null && cachedStmt.m_bDefinesDone
                && m_callHistoryRecord != null)
            {
              m_callHistoryRecord.m_columnDefines = cachedStmt.m_columnDefines;
            }

            object sendExecSpan = null;
            // The connection's setting decides whether telemetry is on, and the global
            // configuration is used when no connection object was passed.
            openTelemetryTrace = connection != null ? connection.IsMeltalinOpenTelemetryEnabled() : OracleConfiguration.OpenTelemetryTracing;
            if (openTelemetryTrace)
            {
              if (OracleCommand.OracleActivitySource.EnableDBRoundTripTracing)
                sendExecSpan = OracleCommand.OracleActivitySource?.SpanStart(s_SendReExecuteRequest, connectionImpl, this, true);

              if (m_parentActivity != null)
                spanStart = Stopwatch.GetTimestamp();
            }
            else if (OracleCommand.OracleActivitySource.IsSendingTraceCtxEnabled(connectionImpl))
            {
              Activity currentActivity = Activity.Current;
              if (currentActivity != null)
              {
                OracleCommand.OracleActivitySource.AddTraceContext(currentActivity, connectionImpl);
                connectionImpl.AddAppCtxPiggyBackRequest();
              }
            }
            try
            {
              // Sends the cursor id, row count, autocommit flag and binds. The text bytes are not
              // sent, which is why this path needs a cached open cursor.
              exObj.SendReExecuteRequest(connectionImpl, cursorId,
                                                   m_rowsToFetch,
                                                   connectionImpl.m_autoCommit,
                                                   bDisableCompressedFetch,
                                                   m_sqlStatementType,
                                                   m_arrayBindCount,
                                                   ref rerOutCtx.m_marshalBindParamsHelper,
                                                   bAsync);

              // Under async pipelining the execute lock is swapped for the receive lock between
              // sending and reading, and the returned value becomes executeTuple.more.
              if (connectionImpl.m_bPipelining && bAsync)
              {
                executeTuple.more = await connectionImpl.ReleaseExecuteAndAcquireReceiveLock().ConfigureAwait(OracleConfiguration.bConfigureAwait);
              }

              // The cached row-array capacity, or -1 without a cache entry, lets the receiver size
              // its buffers. Rows are requested only for SELECT. The SQL id is not fetched on this
              // path, since it was either not wanted or already cached.
              rerOutCtx =
                await exObj.ReceiveExecuteResponseAsync(
                                          accessors: m_bindAccessors,
                                          bHasReturnClause: m_bHasReturningClause,
                                          sqlStmtType: m_sqlStatementType,
                                          pl_numRowsFetchArrayCanAccomodate: cachedStmt != null ? cachedStmt.m_numRowsFetchArrayCanAccomodate : -1,
                                          numRowsToFetch: m_sqlStatementType == SqlStatementType.SELECT ? m_rowsToFetch : 0,
                                          longFetchSize: longFetchSize,
                                          clientInitialLOBFS: clientInitialLOBFS,
                                          internalInitialLOBFS: er_refOutCtx.m_internalInitialLOBFS,
                                          internalInitialJSONFS: internalInitialJSONFS,
                                          scnForExecution: er_refOutCtx.m_scnFromExecution,
                                          bAllInBinds: rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds,
                                          m_arrayBindCount: m_arrayBindCount,
                                          bDefinesDone: cachedStmt?.m_bDefinesDone ?? false,
                                          rerOutCtx: rerOutCtx, fetchSqlId: false,
                                          ignoreMoreRows: bIgnoreMoreRows,
                                          bAsync: bAsync
                                          ).ConfigureAwait(OracleConfiguration.bConfigureAwait);
            }
            catch (Exception e)
            {
              // A failed round trip closes the span with the exception before rethrowing, so the
              // span is not left open.
              if (sendExecSpan != null && openTelemetryTrace)
                OracleCommand.OracleActivitySource?.SpanStop(ref sendExecSpan, exception: e);
              throw;
            }
            finally
            {
              // Round-trip time and count accumulate on the connection only when a parent activity
              // exists. The span records the rows fetched, and the SQL id as well when SQL id
              // tracing is on.
              if (openTelemetryTrace)
              {
                if (m_parentActivity != null)
                {
                  connectionImpl.m_roundTripTime += OracleCommand.OracleActivitySource.CalculateDuration(spanStart);
                  connectionImpl.m_roundTripCount += 1;
                }
                if (sendExecSpan != null)
                {
                  if (OracleCommand.OracleActivitySource.EnableSqlIdTracing)
                    OracleCommand.OracleActivitySource?.SpanStop(ref sendExecSpan, stmtText: GetSqlId(cachedStmt, rerOutCtx), rowCount: rerOutCtx.m_noOfRowsFetched, dbConnection: connectionImpl);
                  else
                    OracleCommand.OracleActivitySource?.SpanStop(ref sendExecSpan, rowCount: rerOutCtx.m_noOfRowsFetched, dbConnection: connectionImpl);
                }
              }
            }

            // The array-bind DML exception is cleared so VerifyExecution starts from null. A
            // non-null value after it leads to the early return further down.
            er_refOutCtx.m_exceptionForArrayBindDML = null;

            // VerifyExecution returns the rows affected and gives back the cursor id and the
            // more-rows flag. Its final false marks this as the first result of the execution, not
            // a continuation.
            er_refOutCtx.m_recordsAffected = VerifyExecution(connectionImpl, out cursorId, true,
                                                   ref er_refOutCtx.m_exceptionForArrayBindDML,
                                                   out bInvalidOrNoRows,
                                                   false);

            // Accessors from the response replace the cached ones, so the next execution reuses
            // the defines the server last returned.
            if (cachedStmt != null)
            {
              cachedStmt.m_accessors = rerOutCtx.m_defineAccessors;
            }

            if (ProviderConfig.m_bTraceLevelPrivate)
            {
              string traceMessage = "";
              traceMessage = String.Format("ExecuteReader => [RowsToFetch: {0}, RowsFetched: {1}]",
                              m_rowsToFetch, rerOutCtx.m_noOfRowsFetched);
              Trace.Write(OracleTraceLevel.Private,
                          OracleTraceTag.SvcObj,
                          OracleTraceClassName.OracleCommandImpl,
                          OracleTraceFuncName.ExecuteReader,
                          connectionImpl?.TraceObj,
                          traceMessage
                         );
            }
          }
          else
          {
            // Full execute path: text, describe, defines and binds may all be sent.
            m_bFullExecute = true;

            // Send Execute
            openTelemetryTrace = true;

            // The SQL id is requested only if it is wanted and not already cached.
            bFetchSqlIdFromGE19 = (m_bFetchSqlId || OracleCommand.OracleActivitySource.EnableSqlIdTracing)
                                  && (cachedStmt == null || !cachedStmt.m_bSqlIdFetched);

            // Key/value data is requested on a cache miss, when there is no cursor yet, or when
            // the SQL id is being fetched.
            bool bNeedToFetchKeyValuePairArray = (!cached || cursorId == 0) || bFetchSqlIdFromGE19;

            bool bMustReturnImplicitRC = false;
            bool bMakePreExecuteCallWhenNoPrefetch = false;

            // Cached statements with LOB, BFILE, JSON or vector columns need fresh defines on
            // servers at 11100 or later when none exist yet or the LOB fetch sizes changed. The
            // new defines and sizes are stored on the cache entry, and bDefinesDone records this
            // for the cache update at the end.
            if (cachedStmt != null)
            {
              if (!cachedStmt.m_bDefinesDone
                    ||
                    (
                      cachedStmt.m_internalInitialLOBFS !=
                                  er_refOutCtx.m_internalInitialLOBFS
                      ||
                      cachedStmt.m_clientInitialLOBFS != clientInitialLOBFS
                    )
                 )
              {
                // Dynamically allocate defines if query has LOBs
                // Check version
                if (rerOutCtx.m_sqlMetaData != null)
                {
                  if (
                       rerOutCtx.m_sqlMetaData.HasLOBOrLongColumn
                       ||
                       rerOutCtx.m_sqlMetaData.HasBFILEColumn
                       ||
                       rerOutCtx.m_sqlMetaData.HasJSONColumn
                       ||
                       rerOutCtx.m_sqlMetaData.HasVectorColumn
                     )
                  {
                    if (connectionImpl.m_marshallingEngine.DBVersion >= 11100)
                    {
                      bMakePreExecuteCallWhenNoPrefetch = true;

                      k_defines = TTCExecuteSql.InitDefines(
                                  rerOutCtx.m_sqlMetaData.m_columnDescribeInfo,
                                  clientInitialLOBFS,
                                  er_refOutCtx.m_internalInitialLOBFS,
                                  internalInitialJSONFS);

                      cachedStmt.m_columnDefines = k_defines;
                      cachedStmt.m_internalInitialLOBFS =
                                   er_refOutCtx.m_internalInitialLOBFS;
                      cachedStmt.m_clientInitialLOBFS = clientInitialLOBFS;
                      bDefinesDone = true;
                    }
                  }
                }
              }

              // Copy long and lob fetch information to cachedStmt to be used at dataRDR
              cachedStmt.m_longFetchSize = longFetchSize;
              // After the LONG fetch size is stored for the reader, replay history is given the
              // cached defines, but only when they were already done.
              if (cachedStmt.m_bDefinesDone
                  && m_callHistoryRecord != null)
              {
                m_callHistoryRecord.m_columnDefines = cachedStmt.m_columnDefines;
              }
            }

            // Bind info in the execute response is ignored for a reused cursor that needs no
            // defines call, and for returning-clause, implicit result and PL/SQL statements.
            bool bIgnoreExecuteBindInfo = (cached && cursorId > 0 &&
                                          !bMakePreExecuteCallWhenNoPrefetch) ||
                                          bMustReturnImplicitRC ||
                                          m_bHasReturningClause ||
                                          m_sqlStatementType == SqlStatementType.PLSQL;

            // A PL/SQL array bind over more than one row is split into a first single-row execute
            // and later calls. This happens on a cache miss, or when the cached binds are neither
            // all-in nor all-out.
            bool bArrayBindPlsql = this.m_arrayBindCount > 1 && SqlStatementType.PLSQL == m_sqlStatementType;
            bool doingSeparateBindCall = false;
            if (bArrayBindPlsql)
            {
              if (!cached || (cached && !cachedStmt.m_bAllInBinds && !cachedStmt.m_bAllOutBinds))
                doingSeparateBindCall = true;
            }

            // Buffer length for the SQL id, chosen by the connection and passed to
            // SendExecuteRequest.
            var sqlIdLength = SqlIdBufferLength(connectionImpl);

            object bindSpan = null;
            bool openTelemetryEnabled = connection != null ? connection.IsMeltalinOpenTelemetryEnabled() : OracleConfiguration.OpenTelemetryTracing;
            if (openTelemetryEnabled)
            {
              if (OracleCommand.OracleActivitySource.EnableDBRoundTripTracing)
                bindSpan = OracleCommand.OracleActivitySource?.SpanStart(s_SendExecuteRequest, connectionImpl, this, true);

              if (m_parentActivity != null)
                spanStart = Stopwatch.GetTimestamp();
            }
            else if (OracleCommand.OracleActivitySource.IsSendingTraceCtxEnabled(connectionImpl))
            {
              Activity currentActivity = Activity.Current;
              if (currentActivity != null)
              {
                OracleCommand.OracleActivitySource.AddTraceContext(currentActivity, connectionImpl);
                connectionImpl.AddAppCtxPiggyBackRequest();
              }
            }
            try
            {
              // The text bytes are left out only when a cached cursor is reused and no SQL id is
              // fetched. The describe hash goes only with cached metadata and no cursor.
              // Autocommit is held back when more bind calls follow, and the row count becomes 1
              // for the first of separate calls.
              exObj.SendExecuteRequest(connectionImpl,
                                           (cached && cursorId > 0 && !bFetchSqlIdFromGE19) ? null : m_commandTextByteStream,
                                           m_bHasReturningClause,
                                           cursorId,
                                           (cached && rerOutCtx.m_sqlMetaData != null && cursorId == 0) ? rerOutCtx.m_sqlMetaData.m_describeInfoHash : null,
                                           orclDependencyImpl != null ? orclDependencyImpl.m_RegIdFromServer : 0,
                                           k_defines,
                                           m_rowsToFetch,
                                           bNeedToFetchKeyValuePairArray,
                                           true,
                                           bIgnoreExecuteBindInfo,
                                           bMakePreExecuteCallWhenNoPrefetch,
                                           !doingSeparateBindCall && connectionImpl.m_autoCommit,
                                           bDisableCompressedFetch,
                                           m_sqlStatementType,
                                           longFetchSize,
                                           doingSeparateBindCall ? 1 : m_arrayBindCount,
                                           scnForExecution,
                                           ref rerOutCtx.m_marshalBindParamsHelper,
                                           0,
                                           m_bFetchSqlId || OracleCommand.OracleActivitySource.EnableSqlIdTracing,
                                           sqlIdLength,
                                           false,
                                           bAsync);

              if (connectionImpl.m_bPipelining && bAsync)
              {
                executeTuple.more = await connectionImpl.ReleaseExecuteAndAcquireReceiveLock().ConfigureAwait(OracleConfiguration.bConfigureAwait);
              }

              // When the server reported no bind directions but values were marshalled, directions
              // are reset for every parameter and all binds are treated as in-binds before the
              // response is read.
              if (rerOutCtx.m_marshalBindParamsHelper.m_bindDirections == null && rerOutCtx.m_marshalBindParamsHelper.m_paramValueArray != null)
              {
                rerOutCtx.m_marshalBindParamsHelper.ResetBindDirections(paramColl.Count);
                rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds = true;
              }

              // Same receive as the optimized path. Defines-done comes from the cache entry, or
              // from bMustReturnImplicitRC without one, and the SQL id is read when requested.
              rerOutCtx =
                await exObj.ReceiveExecuteResponseAsync(
                                        accessors: m_bindAccessors,
                                        bHasReturnClause: m_bHasReturningClause,
                                        sqlStmtType: m_sqlStatementType,
                                        pl_numRowsFetchArrayCanAccomodate: cachedStmt != null ? cachedStmt.m_numRowsFetchArrayCanAccomodate : -1,
                                        numRowsToFetch: m_sqlStatementType == SqlStatementType.SELECT ? m_rowsToFetch : 0,
                                        longFetchSize: longFetchSize,
                                        clientInitialLOBFS: clientInitialLOBFS,
                                        internalInitialLOBFS: er_refOutCtx.m_internalInitialLOBFS,
                                        internalInitialJSONFS: internalInitialJSONFS,
                                        scnForExecution: er_refOutCtx.m_scnFromExecution,
                                        bAllInBinds: rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds,
                                        m_arrayBindCount: doingSeparateBindCall ? 1 : m_arrayBindCount,
                                        bDefinesDone: cachedStmt != null ? cachedStmt.m_bDefinesDone : bMustReturnImplicitRC,
                                        rerOutCtx: rerOutCtx,
                                        fetchSqlId: m_bFetchSqlId || OracleCommand.OracleActivitySource.EnableSqlIdTracing,
                                        ignoreMoreRows: bIgnoreMoreRows,
                                        bAsync: bAsync
                                        ).ConfigureAwait(OracleConfiguration.bConfigureAwait);
            }
            catch (Exception e)
            {
              if (bindSpan != null && openTelemetryEnabled)
                OracleCommand.OracleActivitySource?.SpanStop(ref bindSpan, exception: e);
              throw;
            }
            finally
            {
              if (openTelemetryEnabled)
              {
                if (m_parentActivity != null)
                {
                  connectionImpl.m_roundTripTime += OracleCommand.OracleActivitySource.CalculateDuration(spanStart);
                  connectionImpl.m_roundTripCount += 1;
                }
                if (bindSpan != null)
                {
                  if (OracleCommand.OracleActivitySource.EnableSqlIdTracing)
                    OracleCommand.OracleActivitySource?.SpanStop(ref bindSpan, stmtText: GetSqlId(cachedStmt, rerOutCtx), rowCount: rerOutCtx.m_noOfRowsFetched, dbConnection: connectionImpl);
                  else
                    OracleCommand.OracleActivitySource?.SpanStop(ref bindSpan, rowCount: rerOutCtx.m_noOfRowsFetched, dbConnection: connectionImpl);
                }
              }
            }

            // VerifyExecution gets false when more bind calls will follow this one, and true
            // otherwise. The later calls always pass true.
            if (doingSeparateBindCall)
              openTelemetryTrace = false;

            er_refOutCtx.m_exceptionForArrayBindDML = null;

            er_refOutCtx.m_recordsAffected = VerifyExecution(connectionImpl, out cursorId, openTelemetryTrace,
                                                   ref er_refOutCtx.m_exceptionForArrayBindDML,
                                                   out bInvalidOrNoRows,
                                                   false);

            // A SQL id fetched here is stored on the cached entry and marked as fetched, so later
            // runs skip the request. Without an entry it is kept locally, for a new entry or for
            // m_sqlIDFromDB.
            if (cachedStmt != null)
            {
              if (bFetchSqlIdFromGE19)
              {
                cachedStmt.m_sqlIDFromDB = rerOutCtx.m_sqlIDFromDB;
                cachedStmt.m_bSqlIdFetched = bFetchSqlIdFromGE19;
              }

              cachedStmt.m_accessors = rerOutCtx.m_defineAccessors;
            }
            else
            {
              sqlIDFromDB = rerOutCtx.m_sqlIDFromDB;
            }


            if (ProviderConfig.m_bTraceLevelPrivate)
            {
              string traceMessage = "";
              traceMessage = String.Format("ExecuteReader => [RowsToFetch: {0}, RowsFetched: {1}]",
                              m_rowsToFetch, rerOutCtx.m_noOfRowsFetched);
              Trace.Write(OracleTraceLevel.Private,
                          OracleTraceTag.SvcObj,
                          OracleTraceClassName.OracleCommandImpl,
                          OracleTraceFuncName.ExecuteReader,
                          connectionImpl?.TraceObj,
                          traceMessage
                         );
            }

            // Remaining PL/SQL array rows. If the binds are all-in or all-out, one call sends rows
            // 1 to count-1. Otherwise each row gets its own call.
            if (doingSeparateBindCall)
            {
              if (rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds || rerOutCtx.m_marshalBindParamsHelper.m_bAllOutBinds)
              {
                // Pipelining locks are released and taken again between round trips, so each
                // follow-up call goes through the same lock order as the first.
                if (connectionImpl.m_bPipelining && bAsync)
                {
                  connectionImpl.ReleasePipeliningLocks(executeTuple.more, bAsync);
                  await connectionImpl.AcquirePipeliningLocks(bAsync).ConfigureAwait(OracleConfiguration.bConfigureAwait);
                  executeTuple.more = true;
                }

                object sendExecSpan = null;
                if (openTelemetryEnabled)
                {
                  if (OracleCommand.OracleActivitySource.EnableDBRoundTripTracing)
                    sendExecSpan = OracleCommand.OracleActivitySource?.SpanStart(s_SendExecuteRequest, connectionImpl, this, true);

                  if (m_parentActivity != null)
                    spanStart = Stopwatch.GetTimestamp();
                }
                else if (OracleCommand.OracleActivitySource.IsSendingTraceCtxEnabled(connectionImpl))
                {
                  Activity currentActivity = Activity.Current;
                  if (currentActivity != null)
                  {
                    OracleCommand.OracleActivitySource.AddTraceContext(currentActivity, connectionImpl);
                    connectionImpl.AddAppCtxPiggyBackRequest();
                  }
                }
                // The end-user security context is piggybacked on each follow-up call, as it is
                // not added again by the earlier per-execution steps.
                connectionImpl.PiggybackEndUserSecurityContext();
                try
                {
                  // Text is not sent, since the cursor now exists. Starting at offset 1 with count
                  // m_arrayBindCount - 1 covers the rest of the array in one call, and autocommit
                  // applies here. For example, 4 rows give one call covering rows 1 to 3.
                  exObj.SendExecuteRequest(connectionImpl,
                                               null,
                                               m_bHasReturningClause,
                                               cursorId,
                                               (cached && rerOutCtx.m_sqlMetaData != null && cursorId == 0) ? rerOutCtx.m_sqlMetaData.m_describeInfoHash : null,
                                               orclDependencyImpl != null ? orclDependencyImpl.m_RegIdFromServer : 0,
                                               k_defines,
                                               m_rowsToFetch,
                                               false,
                                               true,
                                               bIgnoreExecuteBindInfo,
                                               false,
                                               connectionImpl.m_autoCommit,
                                               bDisableCompressedFetch,
                                               m_sqlStatementType,
                                               longFetchSize,
                                               this.m_arrayBindCount - 1,
                                               scnForExecution,
                                               ref rerOutCtx.m_marshalBindParamsHelper,
                                               1, false, 0, false,
                                               bAsync);

                  if (connectionImpl.m_bPipelining && bAsync)
                  {
                    executeTuple.more = await connectionImpl.ReleaseExecuteAndAcquireReceiveLock().ConfigureAwait(OracleConfiguration.bConfigureAwait);
                  }

                  rerOutCtx =
                    await exObj.ReceiveExecuteResponseAsync(
                                        accessors: m_bindAccessors,
                                        bHasReturnClause: m_bHasReturningClause,
                                        sqlStmtType: m_sqlStatementType,
                                        pl_numRowsFetchArrayCanAccomodate: cachedStmt != null ? cachedStmt.m_numRowsFetchArrayCanAccomodate : -1,
                                        numRowsToFetch: m_sqlStatementType == SqlStatementType.SELECT ? m_rowsToFetch : 0,
                                        longFetchSize: longFetchSize,
                                        clientInitialLOBFS: clientInitialLOBFS,
                                        internalInitialLOBFS: er_refOutCtx.m_internalInitialLOBFS,
                                        internalInitialJSONFS: internalInitialJSONFS,
                                        scnForExecution: er_refOutCtx.m_scnFromExecution,
                                        bAllInBinds: rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds,
                                        m_arrayBindCount: m_arrayBindCount - 1,
                                        bDefinesDone: cachedStmt != null ? cachedStmt.m_bDefinesDone : false,
                                        rerOutCtx: rerOutCtx, fetchSqlId: false,
                                        ignoreMoreRows: bIgnoreMoreRows,
                                        bAsync: bAsync
                                        ).ConfigureAwait(OracleConfiguration.bConfigureAwait);
                }
                catch (Exception e)
                {
                  if (sendExecSpan != null && openTelemetryEnabled)
                    OracleCommand.OracleActivitySource?.SpanStop(ref sendExecSpan, exception: e);
                  throw;
                }
                finally
                {
                  if (openTelemetryEnabled)
                  {
                    if (m_parentActivity != null)
                    {
                      connectionImpl.m_roundTripTime += OracleCommand.OracleActivitySource.CalculateDuration(spanStart);
                      connectionImpl.m_roundTripCount += 1;
                    }
                    if (sendExecSpan != null)
                    {
                      if (OracleCommand.OracleActivitySource.EnableSqlIdTracing)
                        OracleCommand.OracleActivitySource?.SpanStop(ref sendExecSpan, stmtText: GetSqlId(cachedStmt, rerOutCtx), rowCount: rerOutCtx.m_noOfRowsFetched, dbConnection: connectionImpl);
                      else
                        OracleCommand.OracleActivitySource?.SpanStop(ref sendExecSpan, rowCount: rerOutCtx.m_noOfRowsFetched, dbConnection: connectionImpl);
                    }
                  }
                }

                // Continuation results are added to the first call's total, and the final true
                // marks them as continuations.
                er_refOutCtx.m_recordsAffected += VerifyExecution(connectionImpl, out cursorId, true,
                                                        ref er_refOutCtx.m_exceptionForArrayBindDML,
                                                        out bInvalidOrNoRows,
                                                        true);

                if (cachedStmt != null)
                {
                  cachedStmt.m_accessors = rerOutCtx.m_defineAccessors;
                }

                if (ProviderConfig.m_bTraceLevelPrivate)
                {
                  string traceMessage = "";
                  traceMessage = String.Format("ExecuteReader => [RowsToFetch: {0}, RowsFetched: {1}]",
                                 m_rowsToFetch, rerOutCtx.m_noOfRowsFetched);
                  Trace.Write(OracleTraceLevel.Private,
                              OracleTraceTag.SvcObj,
                              OracleTraceClassName.OracleCommandImpl,
                              OracleTraceFuncName.ExecuteReader,
                              connectionImpl?.TraceObj,
                              traceMessage
                             );
                }
              }
              else
              {
                // Row-by-row fallback. With 4 rows, calls are made for i = 1, 2 and 3, each
                // sending a single row from offset i.
                for (int i = 1; i < m_arrayBindCount; i++)
                {
                  bool bCommitOnSuccess = false;
                  // Commit-on-success is sent only with the last row's call, so a failure on an
                  // earlier row commits nothing from this execution.
                  if (i == (m_arrayBindCount - 1) && connectionImpl.m_autoCommit)
                  {
                    // commit on success can be set for last execution
                    bCommitOnSuccess = true;
                  }

                  if (connectionImpl.m_bPipelining && bAsync)
                  {
                    connectionImpl.ReleasePipeliningLocks(executeTuple.more, bAsync);
                    executeTuple.more = true;
                    await connectionImpl.AcquirePipeliningLocks(bAsync).ConfigureAwait(OracleConfiguration.bConfigureAwait);
                  }

                  object sendExecSpan = null;
                  if (openTelemetryEnabled)
                  {
                    if (OracleCommand.OracleActivitySource.EnableDBRoundTripTracing)
                      sendExecSpan = OracleCommand.OracleActivitySource?.SpanStart(s_SendExecuteRequest, connectionImpl, this, true);

                    if (m_parentActivity != null)
                      spanStart = Stopwatch.GetTimestamp();
                  }
                  else if (OracleCommand.OracleActivitySource.IsSendingTraceCtxEnabled(connectionImpl))
                  {
                    Activity currentActivity = Activity.Current;
                    if (currentActivity != null)
                    {
                      OracleCommand.OracleActivitySource.AddTraceContext(currentActivity, connectionImpl);
                      connectionImpl.AddAppCtxPiggyBackRequest();
                    }
                  }
                  connectionImpl.PiggybackEndUserSecurityContext();
                  try
                  {
                    exObj.SendExecuteRequest(connectionImpl,
                                                 null,
                                                 m_bHasReturningClause,
                                                 cursorId,
                                                 (cached && rerOutCtx.m_sqlMetaData != null && cursorId == 0) ? rerOutCtx.m_sqlMetaData.m_describeInfoHash : null,
                                                 orclDependencyImpl != null ? orclDependencyImpl.m_RegIdFromServer : 0,
                                                 k_defines,
                                                 m_rowsToFetch,
                                                 false,
                                                 true,
                                                 bIgnoreExecuteBindInfo,
                                                 false,
                                                 bCommitOnSuccess,
                                                 bDisableCompressedFetch,
                                                 m_sqlStatementType,
                                                 longFetchSize,
                                                 1,
                                                 scnForExecution,
                                                 ref rerOutCtx.m_marshalBindParamsHelper,
                                                 i,
                                                 false, 0, false,
                                                 bAsync);

                    if (connectionImpl.m_bPipelining && bAsync)
                    {
                      executeTuple.more = await connectionImpl.ReleaseExecuteAndAcquireReceiveLock().ConfigureAwait(OracleConfiguration.bConfigureAwait);
                    }

                    rerOutCtx =
                      await exObj.ReceiveExecuteResponseAsync(
                                        accessors: m_bindAccessors,
                                        bHasReturnClause: m_bHasReturningClause,
                                        sqlStmtType: m_sqlStatementType,
                                        pl_numRowsFetchArrayCanAccomodate: cachedStmt != null ? cachedStmt.m_numRowsFetchArrayCanAccomodate : -1,
                                        numRowsToFetch: m_sqlStatementType == SqlStatementType.SELECT ? m_rowsToFetch : 0,
                                        longFetchSize: longFetchSize,
                                        clientInitialLOBFS: clientInitialLOBFS,
                                        internalInitialLOBFS: er_refOutCtx.m_internalInitialLOBFS,
                                        internalInitialJSONFS: internalInitialJSONFS,
                                        scnForExecution: er_refOutCtx.m_scnFromExecution,
                                        bAllInBinds: rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds,
                                        m_arrayBindCount: 1,
                                        bDefinesDone: cachedStmt != null ? cachedStmt.m_bDefinesDone : false,
                                        rerOutCtx: rerOutCtx,
                                        fetchSqlId: false,
                                        ignoreMoreRows: bIgnoreMoreRows,
                                        bAsync: bAsync
                                        ).ConfigureAwait(OracleConfiguration.bConfigureAwait);
                  }
                  catch (Exception e)
                  {
                    if (sendExecSpan != null && openTelemetryEnabled)
                      OracleCommand.OracleActivitySource?.SpanStop(ref sendExecSpan, exception: e);
                    throw;
                  }
                  finally
                  {
                    if (openTelemetryEnabled)
                    {
                      if (m_parentActivity != null)
                      {
                        connectionImpl.m_roundTripTime += OracleCommand.OracleActivitySource.CalculateDuration(spanStart);
                        connectionImpl.m_roundTripCount += 1;
                      }
                      if (sendExecSpan != null)
                      {
                        if (OracleCommand.OracleActivitySource.EnableSqlIdTracing)
                          OracleCommand.OracleActivitySource?.SpanStop(ref sendExecSpan, stmtText: GetSqlId(cachedStmt, rerOutCtx), rowCount: rerOutCtx.m_noOfRowsFetched, dbConnection: connectionImpl);
                        else
                          OracleCommand.OracleActivitySource?.SpanStop(ref sendExecSpan, rowCount: rerOutCtx.m_noOfRowsFetched, dbConnection: connectionImpl);
                      }
                    }
                  }
                  // Each row's count is added to the total, and its cursor id and more-rows flag
                  // replace the earlier ones.
                  er_refOutCtx.m_recordsAffected += VerifyExecution(connectionImpl, out cursorId, true,
                                                          ref er_refOutCtx.m_exceptionForArrayBindDML,
                                                          out bInvalidOrNoRows,
                                                          true);

                  if (cachedStmt != null)
                  {
                    cachedStmt.m_accessors = rerOutCtx.m_defineAccessors;
                  }

                  if (ProviderConfig.m_bTraceLevelPrivate)
                  {
                    string traceMessage = "";
                    traceMessage = String.Format("ExecuteReader => [RowsToFetch: {0}, RowsFetched: {1}]",
                                   m_rowsToFetch, rerOutCtx.m_noOfRowsFetched);
                    Trace.Write(OracleTraceLevel.Private,
                                OracleTraceTag.SvcObj,
                                OracleTraceClassName.OracleCommandImpl,
                                OracleTraceFuncName.ExecuteReader,
                                connectionImpl?.TraceObj,
                                traceMessage
                               );
                  }
                }
              }
            }
          }

          // The replay flag turned off before execution is set back to true, so the next execution
          // on this object starts with it on.
          if (m_bExecutingAC_SPs || m_callHistoryRecord == null)
            exObj.m_bUpdateFunctionCodeForReplay = true;

          // Cancel is turned off under the same lock a cancel request would use. The execution id
          // then advances, wrapping to 0 at Int64.MaxValue, so a cancel aimed at this execution
          // cannot match the next one.
          lock (m_lockCancel)
          {
            m_bCanCancel = false;
            // Increment the ExecutionId to the next count
            if (m_executionId >= Int64.MaxValue)
              m_executionId = 0;
            else
              m_executionId++;
          }

          // If the transport is still in break/reset mode after a cancel, the reset is processed
          // before the connection is used again.
          if (connectionImpl.m_oracleCommunication.InBreakResetMode())
            await connectionImpl.m_marshallingEngine.ProcessResetAsync(bAsync).ConfigureAwait(OracleConfiguration.bConfigureAwait);

          // Recomputed from a flag bit on the last TTC error object, and then stored on the cache
          // entry for the next execution.
          bDisableCompressedFetch = (connectionImpl.m_marshallingEngine.TTCErrorObject.Flags & 32) != 0;

          // The cache entry remembers how many rows this execute requested, which the next receive
          // uses as the fetch array's capacity.
          if (cachedStmt != null)
          {
            cachedStmt.m_numRowsFetchArrayCanAccomodate = m_rowsToFetch;
            cachedStmt.m_bDisableCompressedFetch = bDisableCompressedFetch;
          }

          // Ensure that maxRowSize is computed, since we could be
          // in a cachedStmt situation
          if (rerOutCtx.m_sqlMetaData != null
              && rerOutCtx.m_sqlMetaData.m_maxRowSize == 0)
            rerOutCtx.m_sqlMetaData.CalculateRowSize();

          // A dependency registration is enabled only if it registered. For query-based
          // notification the query id is added once, with a lock-free check followed by a check
          // under m_syncList, so concurrent executions cannot add duplicates.
          if (orclDependencyImpl != null)
          {
            orclDependencyImpl.m_bIsEnabled = orclDependencyImpl.m_bIsRegistered;
            if (orclDependencyImpl.m_bQueryBasedNTFN)
            {
              if (!orclDependencyImpl.m_queryIDList.Contains(rerOutCtx.m_queryId))
              {
                lock (orclDependencyImpl.m_syncList)
                {
                  if (!orclDependencyImpl.m_queryIDList.Contains(rerOutCtx.m_queryId))
                    orclDependencyImpl.m_queryIDList.Add(rerOutCtx.m_queryId);
                }
              }
            }
          }

          // Check if time zone information fetched and modify the connection
          if (exObj.m_bSessionTimeZoneUpdated)
          {
            // A session time zone change reported in the response replaces the connection's value.
            // The flag is cleared so the change is applied only once, and the command then copies
            // the connection's value.
            connectionImpl.m_sessionTimeZone = new OracleIntervalDS(exObj.m_sessionTimeZone);

            // reset the flag on the object
            exObj.m_bSessionTimeZoneUpdated = false;
          }
          m_sessionTimeZone = connectionImpl.m_sessionTimeZone;

          // The metadata records the text it describes. When it was not cached, rows per round
          // trip are recomputed from the new metadata for later fetches, using the same row-size
          // formula as above but without the client prefetch floor.
          if (rerOutCtx.m_sqlMetaData != null)
          {
            rerOutCtx.m_sqlMetaData.pCommandText = commandText;

            if (!bMetaDataCached)
            {
              // The following calculates how many rows can be fetched
              // in one round trip. We want as many rows as possible
              // without causing the user buffer to overflow.

              int rowSize = 0;
              if (m_sqlStatementType == SqlStatementType.SELECT)
              {
                if (rerOutCtx.m_sqlMetaData.m_maxRowSize > 0
                    ||
                    rerOutCtx.m_sqlMetaData.m_bHasLOBOrLongColumn
                    ||
                    rerOutCtx.m_sqlMetaData.m_bHasBFILEColumn
                    ||
                    rerOutCtx.m_sqlMetaData.HasJSONColumn
                    ||
                    rerOutCtx.m_sqlMetaData.HasVectorColumn
                    )
                {
                  rowSize = rerOutCtx.m_sqlMetaData.m_maxRowSize +
                                       rerOutCtx.m_sqlMetaData.m_numOfLOBColumns * Math.Max(86,
                                       86 + (int)clientInitialLOBFS) +
                                       rerOutCtx.m_sqlMetaData.m_numOfJSONColumns * Math.Max(86,
                                      86) +
                                                 rerOutCtx.m_sqlMetaData.m_numOfVectorColumns * Math.Max(86,
                                                 64086) +
                                       rerOutCtx.m_sqlMetaData.m_numOfLONGColumns * Math.Max(2,
                                       longFetchSize) +
                                                    rerOutCtx.m_sqlMetaData.m_numOfBFileColumns * 86;

                  // Prefetch row for optimimal fetch
                  if (m_rowsToFetchPerRoundTrip_setByApp)
                  {
                    if (m_rowsToFetchPerRoundTrip != int.MaxValue)
                      m_rowsToFetch = m_rowsToFetchPerRoundTrip + 1;
                    else
                      m_rowsToFetch = int.MaxValue;
                  }
                  else if (ConfigBaseClass.m_rowsToFetchPerRoundTrip_setByApp)
                  {
                    if (ConfigBaseClass.m_rowsToFetchPerRoundTrip != int.MaxValue)
                      m_rowsToFetch = ConfigBaseClass.m_rowsToFetchPerRoundTrip + 1;
                    else
                      m_rowsToFetch = int.MaxValue;
                  }
                  else
                  {
                    m_rowsToFetch = (int)m_fetchSize / rowSize;
                    m_rowsToFetch = m_rowsToFetch + 1; // Prefetch rows

                    if (m_rowsToFetch > 65535)
                      m_rowsToFetch = 65535;
                  }
                }
              }
              // New metadata is kept so that a cache entry built below stores it.
              cachedStmt_statementdata = rerOutCtx.m_sqlMetaData;
            }
          }

          // Server-reported bind directions are saved whatever happens next. If an array bind DML
          // produced an exception, the method returns at once with metadata and per-bind counts
          // set, and the cache-entry step is skipped while the finally block still runs.
          m_bindDirectionsFromServer = rerOutCtx.m_marshalBindParamsHelper.m_bindDirections;
          if (er_refOutCtx.m_exceptionForArrayBindDML != null)
          {
            m_sqlMetaData = rerOutCtx.m_sqlMetaData;
            m_rowsAffectedPerBind = rerOutCtx.m_rowsAffectedByArrayBind;
            this.m_implicitRSList = rerOutCtx.m_implicitRSList;

            return er_refOutCtx;
          }

          // A new cache entry is built only on a miss, for DML, SELECT or PL/SQL whose text was
          // not found to start with WITH, when the connection has a cache and the command allows
          // caching.
          if (firstTokenIsWITH != true
              &&
              (m_sqlStatementType == SqlStatementType.DML ||
              m_sqlStatementType == SqlStatementType.SELECT ||
              m_sqlStatementType == SqlStatementType.PLSQL) &&
              !cached && connectionImpl.m_statementCache != null &&
              m_addToStatementCache
             )
          {
            // Save info for cache
            cachedStmt = new CachedStatement();
            // Everything the hit path restores at the top of the method is recorded here: text
            // bytes and type, cursor, SQL id, defines, accessors, bind metadata and directions,
            // placeholders, SCN array and unmarshaller.
            cachedStmt.sqlInfo = new SQLInfo()
            {
              m_SQLcommandTextByteStream = this.m_commandTextByteStream,
              m_SQLhasReturningClause = this.m_bHasReturningClause,
              m_SQLStatementType = this.m_sqlStatementType
            };

            cachedStmt.statementdata = cachedStmt_statementdata;
            cachedStmt.m_cursorId = cursorId;
            cachedStmt.m_sqlIDFromDB = sqlIDFromDB;
            cachedStmt.m_bSqlIdFetched = bFetchSqlIdFromGE19;
            cachedStmt.m_bDefinesDone = bDefinesDone;
            cachedStmt.m_columnDefines = k_defines;
            cachedStmt.m_bDisableCompressedFetch = bDisableCompressedFetch;
            cachedStmt.m_accessors = rerOutCtx.m_defineAccessors;
            cachedStmt.m_numRowsFetchArrayCanAccomodate = m_rowsToFetch;
            cachedStmt.m_bindAccessors = m_bindAccessors;
            cachedStmt.m_bindParamMetadata = rerOutCtx.m_marshalBindParamsHelper.m_paramCollInfoArray;
            cachedStmt.m_scnFromExecution = er_refOutCtx.m_scnFromExecution;
            cachedStmt.m_placeHolderCollection = commandTextPlaceHolderCollection;
            cachedStmt.m_bBindParamPresent = er_refOutCtx.m_bBindParamPresent;
            cachedStmt.m_dataUnmarshaller = rerOutCtx.m_dataUnmarshaller;
            cachedStmt.m_bindDirections = rerOutCtx.m_marshalBindParamsHelper.m_bindDirections;
            cachedStmt.m_bAllInBinds = rerOutCtx.m_marshalBindParamsHelper.m_bAllInBinds;
            cachedStmt.m_bAllOutBinds = rerOutCtx.m_marshalBindParamsHelper.m_bAllOutBinds;
          }
        }
        finally
        {
          // Nested finally, so the lock release runs even if the cleanup before it throws.
          try
          {
            // Reset here as well, since an exception can skip the reset done under m_lockCancel.
            m_bCanCancel = false; // to handle premature exit due to exception
            if (m_bNextCallIsNonRequest.GetValueOrDefault() == true)
              connectionImpl.EndNonRequestCalls();

            // When a SQL id is wanted, the cached one is preferred once fetched. Otherwise the one
            // read in this call is used, which may be null.
            if (m_bFetchSqlId || OracleCommand.OracleActivitySource.EnableSqlIdTracing)
            {
              if (cachedStmt != null
                  && cachedStmt.m_bSqlIdFetched)
              {
                m_sqlIDFromDB = cachedStmt.m_sqlIDFromDB;
              }
              else
              {
                m_sqlIDFromDB = sqlIDFromDB;
              }
            }

            // With a positive wait result, parameter data is saved. On a cache hit the statement
            // and text are kept on the command.
            if (executeTuple.errorCode > 0)
            {
              SaveOBsWithParameterData(connectionImpl);
            }
            else if (cached)
            {
              this.m_cachedStmt = cachedStmt;
              this.m_cachedCmdTxt = commandText;
            }
          }
          finally
          {
            // Connection locks are released only when the wait returned a positive value. The more
            // flag from the last pipelining handoff is passed along.
            if (executeTuple.errorCode > 0)
              connectionImpl.ReleaseConnectionLocks(executeTuple.more, bAsync);
          }
        }

        // A DML with a returning clause that affected more than one row ends in OracleException
        // 24369, raised after locks are released.
        if (m_bHasReturningClause && rerOutCtx.m_bMoreThanOneRowAffectedByDmlWithRetClause)
          throw new OracleException(24369, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesg(24369), -1);

        // A cache entry created without a cursor takes the cursor opened by this execution and its
        // defines state, so the next run can reuse it.
        if (cachedStmt != null && cachedStmt.m_cursorId == 0)
        {
          cachedStmt.m_cursorId = cursorId;
          cachedStmt.m_bDefinesDone = bDefinesDone;
        }

        // For a SELECT the reader is built from this execution's accessors, metadata, cursor, rows
        // fetched and fetch sizes.
        if (m_sqlStatementType == SqlStatementType.SELECT)
        {
          bool noReadFromCache = false;

          // On a cache miss the LONG fetch size is converted from characters to bytes here, as the
          // cached path did earlier. That conversion also makes the reader initialize LOBs lazily,
          // and the size is stored on any new cache entry.
          if (!cached)
          {
            if (rerOutCtx.m_sqlMetaData != null &&
                longFetchSize > 0 &&
                rerOutCtx.m_sqlMetaData.IsInitialLongFetchSizeInChars)
            {
              long ifsInBytes = longFetchSize *
                                 connectionImpl.m_marshallingEngine.m_dbCharSetConv.MaxBytesPerChar;
              if (ifsInBytes < int.MaxValue)
                longFetchSize = (int)ifsInBytes;
              else
                longFetchSize = int.MaxValue;

              noReadFromCache = true;
            }
            if (cachedStmt != null)
              cachedStmt.m_longFetchSize = longFetchSize;
          }

          //Setup the OracleDataReaderImpl class
          er_refOutCtx.m_rdrImpl = connectionImpl.GetInitializedDataReaderImpl(rerOutCtx.m_defineAccessors,
                                            rerOutCtx.m_sqlMetaData,
                                            cursorId, rerOutCtx.m_noOfRowsFetched, cachedStmt,
                                            m_sessionTimeZone, longFetchSize, clientInitialLOBFS,
                                            er_refOutCtx.m_internalInitialLOBFS, internalInitialJSONFS, er_refOutCtx.m_scnFromExecution,
                                            m_addRowidDoneImplicitly, lazyInitializeLOB: noReadFromCache);

          // The statement's unmarshaller is handed to the reader and given a pooled char array if
          // it has none.
          if (rerOutCtx.m_dataUnmarshaller != null)
          {
            er_refOutCtx.m_rdrImpl.m_dataUnmarshaller = rerOutCtx.m_dataUnmarshaller;
            if (er_refOutCtx.m_rdrImpl.m_dataUnmarshaller.m_charArrayForConversion == null)
              er_refOutCtx.m_rdrImpl.m_dataUnmarshaller.m_charArrayForConversion =
                             connectionImpl.m_marshallingEngine.m_charArrayPooler.Dequeue();
          }
          // The reader is told whether more rows remain in the database, and it starts with no
          // buffer release list.
          er_refOutCtx.m_rdrImpl.m_bHasMoreRowsInDB = bInvalidOrNoRows;
          er_refOutCtx.m_rdrImpl.m_oraBufReleaseInfoList = null;
        }
        else
        {
          // A non-SELECT keeps its cached statement, and so its cursor, when the connection has a
          // cache. Otherwise the cursor id is queued to be closed.
          if (cachedStmt != null && connectionImpl.m_statementCache != null)
          {
            this.m_cachedStmt = cachedStmt;
            this.m_cachedCmdTxt = commandText;
          }
          else
            connectionImpl.AddCursorIdToBeClosed(cursorId);
        }
        // Results are copied back to the command so later calls can read metadata, per-bind row
        // counts and implicit result sets.
        m_sqlMetaData = rerOutCtx.m_sqlMetaData; // Copy back cached info
        m_rowsAffectedPerBind = rerOutCtx.m_rowsAffectedByArrayBind;
        this.m_implicitRSList = rerOutCtx.m_implicitRSList;
        return er_refOutCtx;
      }
      catch (Exception e)
      {
        // On any failure, parameters in the position-ordered collection release their pre-bind
        // resources. The error is traced and its Oracle number saved on the connection before
        // rethrowing.
        if (er_refOutCtx.m_bindByPositionParamColl != null)
        {
          foreach (OracleParameter param in er_refOutCtx.m_bindByPositionParamColl)
            param.PreBindFree();
        }
        HandleError(OracleTraceLevel.Private,
                    OracleTraceTag.Error | OracleTraceTag.SvcObj,
                    OracleTraceClassName.OracleCommandImpl,
                    OracleTraceFuncName.ExecuteReader,
                     connectionImpl?.TraceObj,
                    e);
        if (e is OracleException)
          connectionImpl.m_lastErrorNum = ((OracleException)e).Number;
        throw;
      }
      finally
      {
        // The exit trace is written on both success and failure.
        if (ProviderConfig.m_bTraceLevelPrivate)
        {
          Trace.Write(
                     OracleTraceLevel.Private,
                     OracleTraceTag.Exit | OracleTraceTag.SvcObj,
                     OracleTraceClassName.OracleCommandImpl,
                     OracleTraceFuncName.ExecuteReader,
                     connectionImpl?.TraceObj
                     );
        }
      }
    }
  }
}
