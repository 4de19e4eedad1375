/*
 * Describes a table import with two helpers, plus the event-argument types that report its steps.
 * ImpTblTableWrapper turns the selected rows of a column-mapping DataView into a RelationalTable
 * definition, then creates it in the target schema. ImpTblImportDataWrapper builds a parameterized
 * INSERT from the same view and sends source rows in array-bound batches inside an optional
 * transaction. Each wrapper gathers its outcome in an event-args object exposed as Result. Init
 * must run before CreateTable or BatchInsert, because Init creates the Result object those methods
 * write into.
 */
namespace Oracle.VsDevTools
{
  using System;
  using System.Data;
  using System.Collections;
  using System.Text;
  using Oracle.Management.Omo;

  /// <summary>
  /// Reports whether a table was created: the two-argument constructor sets HasCreatedTable to true
  /// with the owner schema and table name, and the parameterless one leaves the names null and
  /// HasCreatedTable false.
  /// </summary>
  internal class OracleUILImpTblEventArgs : EventArgs
  {
    internal bool HasCreatedTable;
    internal string OwnerSchemaName;
    internal string TableName;

    internal OracleUILImpTblEventArgs(string ownerSchemaName, string tableName)
    {
      HasCreatedTable = true;
      OwnerSchemaName = ownerSchemaName;
      TableName = tableName;
    }

    internal OracleUILImpTblEventArgs()
    {
      HasCreatedTable = false;
    }
  }

  /// <summary>
  /// Carries the index of the first grid row displayed when a DataView filter changes.
  /// </summary>
  public class ImpTblDVFilterChangedEventArgs : EventArgs
  {
    private int m_dgvFirstRowDisplayed;

    internal ImpTblDVFilterChangedEventArgs(int dgvFirstRowDisplayed)
    {
      m_dgvFirstRowDisplayed = dgvFirstRowDisplayed;
    }

    internal int DataGridViewFirstRowDisplayed
    {
      get { return m_dgvFirstRowDisplayed; }
    }
  }

  public class ImpTblCreatingTableEventArgs : EventArgs
  {
    private string m_tableName;

    internal ImpTblCreatingTableEventArgs(string tableName)
    {
      m_tableName = tableName;
    }

    internal string TableName
    {
      get { return m_tableName; }
    }
  }

  /// <summary>
  /// Outcome of creating one table: the one-argument constructor records success with an empty
  /// message, and the two-argument one records a failure and its message.
  /// </summary>
  public class ImpTblCreatedTableEventArgs : EventArgs
  {
    private string m_tableName;
    private bool m_bTableError;
    private string m_errorMessage;

    internal ImpTblCreatedTableEventArgs(string tableName)
    {
      m_tableName = tableName;
      m_bTableError = false;
      m_errorMessage = String.Empty;
    }

    internal ImpTblCreatedTableEventArgs(string tableName, string errorMsg)
    {
      m_tableName = tableName;
      m_bTableError = true;
      m_errorMessage = errorMsg;
    }

    internal string TableName
    {
        get { return m_tableName; }
    }

    internal bool HasError
    {
        get { return m_bTableError; }
        set { m_bTableError = value; }
    }

    internal string ErrorMessage
    {
        get { return m_errorMessage; }
        set { m_errorMessage = value; }
    }
  }

  public class ImpTblImportingDataEventArgs : EventArgs
  {
    public ImpTblImportingDataEventArgs()
    {

    }
  }

  /// <summary>
  /// Running totals for one table's data import: rows inserted and error messages accumulate across
  /// all batches until the object is replaced.
  /// </summary>
  public class ImpTblImportedDataEventArgs : EventArgs
  {
    private string m_tableName;
    private bool m_bImportDataIgnoreErrors;
    private int m_rowInsert;
    private bool m_bDataImportError;
    private ArrayList m_errorMessages;

    internal ImpTblImportedDataEventArgs(string tableName, bool bImportDataIgnoreErrors)
    {
      m_tableName = tableName;
      m_bImportDataIgnoreErrors = bImportDataIgnoreErrors;
      m_rowInsert = 0;
      m_bDataImportError = false;
      m_errorMessages = new ArrayList();
    }

    internal string TableName
    {
      get { return m_tableName; }
    }

    internal bool HasError
    {
      get { return m_bDataImportError; }
      set { m_bDataImportError = value; }
    }

    internal int RowInserted
    {
      get { return m_rowInsert; }
    }

    internal bool IgnoreErrors
    {
      get { return m_bImportDataIgnoreErrors; }
    }

    internal ArrayList ErrorMessages
    {
      get { return m_errorMessages; }
    }

    /// <summary>
    /// Adds to the total instead of replacing it, so each batch contributes its own count; for
    /// example, batches of 100 and 37 leave RowInserted at 137.
    /// </summary>
    internal void AddRowInserted(int rowInserted)
    {
      m_rowInsert += rowInserted;
    }

    internal void AddImportDataErrorMessage(string errorMsg)
    {
      m_errorMessages.Add(errorMsg);
    }
  }

  /// <summary>
  /// Builds a RelationalTable from the column-mapping rows and creates it; failures go into Result
  /// and are not thrown.
  /// </summary>
  internal class ImpTblTableWrapper
  {
    private Connection m_omoConnection;
    private RelationalTable m_omoTable;
    private ImpTblCreatedTableEventArgs m_createdTableResult;
    private bool m_bAppendSchemaName;

    internal ImpTblTableWrapper(Connection omoConnection, Schema omoSchema, bool bAppendSchemaName)
    {
      m_omoConnection = omoConnection;
      m_bAppendSchemaName = bAppendSchemaName;
      m_omoTable = new RelationalTable(omoSchema);
    }

    internal ImpTblCreatedTableEventArgs Result
    {
      get { return m_createdTableResult; }
    }

    /// <summary>
    /// Rebuilds the table definition from scratch and creates a new success Result, so one wrapper
    /// can be reused for another table.
    /// </summary>
    internal void Init(string destTableName, DataView columnsView)
    {
      m_createdTableResult = new ImpTblCreatedTableEventArgs(destTableName);

      // Initialize the properties
      m_omoTable.Columns.Clear();
      // Clearing both collections first keeps columns and constraints from an earlier Init out of
      // this table.
      m_omoTable.Constraints.Clear();
      m_omoTable.Name = destTableName;

      Column tableColumn = null;
      OracleUILImpTblDataRow dataRow = null;
      bool bHasPkConstraint = false;
      // A single primary-key constraint collects every checked row marked IsPK, so a composite key
      // gets one constraint holding several columns.
      PrimaryKeyConstraint omoTablePkConstraint = new PrimaryKeyConstraint(m_omoTable);
			
      foreach (DataRowView dataRowView in columnsView)
      {
        dataRow = dataRowView.Row as OracleUILImpTblDataRow;

        // ignore unselected rows
        if (!dataRow.IsChecked)
        {
          continue;
        }

        tableColumn = new Column(m_omoTable);
        tableColumn.Name = dataRow.DestColumnName;
        tableColumn.DataType.OracleType = (DataBaseType)dataRow.ColumnDbType;
        PopulateColumnParameters(tableColumn, dataRow, tableColumn.DataType.OracleType);
        tableColumn.IsNullable = dataRow.IsNullable;

        // The destination column name serves as both key and value in ColumnNames.
        if (dataRow.IsPK)
        {
          omoTablePkConstraint.ColumnNames.Add(dataRow.DestColumnName, dataRow.DestColumnName);
          bHasPkConstraint = true;
        }

        m_omoTable.Columns.Add(tableColumn);
      }

      // The constraint is added only when at least one checked column is a key; otherwise the
      // table has no primary key.
      if (bHasPkConstraint)
      {
        m_omoTable.Constraints.Add(omoTablePkConstraint);
      }
    }

    /// <summary>
    /// Exceptions are caught, logged and copied into Result, so callers must check Result.HasError
    /// instead of catching.
    /// </summary>
    internal void CreateTable()
    {
      try
      {
        m_omoTable.Create(m_bAppendSchemaName);
      }
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "ImpTblTableWrapper.CreateTable", "Exception when creating table in the target database", 0, ex);
        m_createdTableResult.HasError = true;
        m_createdTableResult.ErrorMessage = ex.Message;
        // If creation failed after the table already reached the database, it is force-dropped so
        // no partial table is left behind.
        if (m_omoTable.State == ObjectState.InDatabase)
        {
          m_omoTable.DropForce(m_bAppendSchemaName);
        }
      }
    }

    /// <summary>
    /// Copies type-specific settings from the mapping row onto the column: size and length
    /// semantics for the character types, size for LOB, RAW and NVARCHAR2, precision and scale for
    /// the numeric types, schema and root element for XMLTYPE, and the type name for user-defined
    /// types. Any other type keeps the provider defaults.
    /// </summary>
    private void PopulateColumnParameters(Column omoColumn, OracleUILImpTblDataRow tableColumn, DataBaseType omoDbType)
    {
      int precision, scale;

      switch (omoDbType)
      {
        case DataBaseType.CHAR:
        case DataBaseType.NCHAR:
          omoColumn.DataType.Size = tableColumn.Length;
          omoColumn.DataType.LengthSemantics = (LengthSemantics)tableColumn.LengthSemantics;
          break;
        case DataBaseType.BLOB:
        case DataBaseType.NCLOB:
        case DataBaseType.NVARCHAR2:
        case DataBaseType.RAW:
          omoColumn.DataType.Size = tableColumn.Length;
          break;
        case DataBaseType.DECIMAL:
          precision = tableColumn.Precision;
          // The Invalid* values mean that no precision or scale was given; the column then keeps
          // its default instead of getting an explicit value.
          if (precision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
          {
            omoColumn.DataType.IsDefaultPrecision = false;
            omoColumn.DataType.Precision = precision;
          }
          break;
        case DataBaseType.NUMBER:
          precision = tableColumn.Precision;
          scale = tableColumn.Scale;
          if (precision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
          {
            omoColumn.DataType.IsDefaultPrecision = false;
            omoColumn.DataType.Precision = precision;
          }
          if (scale != OracleUILOracleDataTypeInfo.InvalidNumericScale)
          {
            omoColumn.DataType.IsDefaultScale = false;
            omoColumn.DataType.Scale = scale;
          }
          break;
        case DataBaseType.FLOAT:
          precision = tableColumn.Precision;
          if (precision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
          {
            omoColumn.DataType.IsDefaultPrecision = false;
            omoColumn.DataType.Precision = precision;
          }
          break;
        case DataBaseType.INTEGER:
          precision = tableColumn.Precision;
          scale = tableColumn.Scale;
          if (precision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
          {
            omoColumn.DataType.IsDefaultPrecision = false;
            omoColumn.DataType.Precision = precision;
          }
          if (scale != OracleUILOracleDataTypeInfo.InvalidNumericScale)
          {
            omoColumn.DataType.IsDefaultScale = false;
            omoColumn.DataType.Scale = scale;
          }
          break;
        case DataBaseType.REAL:
        case DataBaseType.DOUBLE_PRECISION:
        case DataBaseType.BINARY_DOUBLE:
          precision = tableColumn.Precision;
          if (precision != OracleUILOracleDataTypeInfo.InvalidNumericPrecision)
          {
            omoColumn.DataType.IsDefaultScale = false;
            omoColumn.DataType.Scale = precision;
          }
          break;
        case DataBaseType.VARCHAR2:
          omoColumn.DataType.Size = tableColumn.Length;
          omoColumn.DataType.LengthSemantics = (LengthSemantics)tableColumn.LengthSemantics;
          break;
        case DataBaseType.XMLTYPE:
          omoColumn.XMLSchema = tableColumn.XMLSchemaName;
          omoColumn.XMLRootElement = tableColumn.XMLRootElement;
          break;
        case DataBaseType.USERDEFINEDTYPE:
          omoColumn.DataType.UserDefinedType = tableColumn.ColumnTypeName;
          break;
        default:
          break;
      }
    }
  }

  /// <summary>
  /// Inserts source rows into the destination table in array-bound batches through a
  /// provider-neutral DbCommand. It owns the command and the transaction it starts, but not the
  /// connection it is given.
  /// </summary>
  internal class ImpTblImportDataWrapper : IDisposable
  {
    private System.Data.Common.DbCommand m_meltalinCmd;
    private System.Data.Common.DbConnection m_meltalinConn;
    private System.Data.Common.DbTransaction m_txn;
    private ImpTblImportedDataEventArgs m_importDataResult;
    private DbProvider m_dbProvider;
    /// <summary>
    /// Provider errors with this number are neither reported nor subtracted from the inserted-row
    /// count in BatchInsert.
    /// </summary>
    private readonly int s_arrayBindError = 24381;

    /// <summary>
    /// Creates the command through the provider that matches the connection, so parameter and
    /// array-binding calls in later methods go to that provider.
    /// </summary>
    public ImpTblImportDataWrapper(System.Data.Common.DbConnection meltalinConn)
    {
      m_meltalinConn = meltalinConn;
      m_dbProvider = DbProvider.GetInstance(meltalinConn);
      m_meltalinCmd = m_dbProvider.CreateDbProviderCommand();
      m_meltalinCmd.CommandType = CommandType.Text;
      m_meltalinCmd.Connection = meltalinConn;
      m_importDataResult = null;
      m_txn = null;
    }

    internal ImpTblImportedDataEventArgs Result
    {
      get { return m_importDataResult; }
    }

    /// <summary>
    /// Fails early if any column type can't be imported. Otherwise it rebuilds the command as an
    /// INSERT with one array-bound parameter per checked row, in view order.
    /// </summary>
    internal void Init(string destTableName, DataView columnsView, bool bImportDataIgnoreErrors)
    {
      // Check for unsupported data types
      m_importDataResult = new ImpTblImportedDataEventArgs(destTableName, bImportDataIgnoreErrors);
      OracleUILImpTblDataRow dataRow = null;
      bool bUnsupportedColumnDataType = false;
      DataBaseType columnDbType = DataBaseType.UNDEFINED;
      DataBaseType unsupportedDbType = DataBaseType.UNDEFINED;
      // This scan covers every row in the view, checked or not; if several rows are unsupported,
      // the error names the type of the last one found.
      foreach (DataRowView dataRowView in columnsView)
      {
        dataRow = dataRowView.Row as OracleUILImpTblDataRow;
        columnDbType = (DataBaseType)dataRow.ColumnDbType;
        switch (columnDbType)
        {
          case DataBaseType.CLOB:
          case DataBaseType.LONG_RAW:
          case DataBaseType.LONG:
          case DataBaseType.XMLTYPE:
            bUnsupportedColumnDataType = true;
            unsupportedDbType = columnDbType;
            break;
          default:
            continue;
        }
      }
      // The failure is recorded in Result with zero rows, then thrown, so the caller sees both the
      // exception and the message.
      if (bUnsupportedColumnDataType)
      {
        m_importDataResult.AddRowInserted(0);
        m_importDataResult.HasError = true;
        m_importDataResult.AddImportDataErrorMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgImportDataColumnTypeNotSupported),
          System.Enum.GetName(typeof(DataBaseType), unsupportedDbType)));
        throw new OracleIntEx(OracleIntExType.ImpTblBatchInsert);
      }

      // Clears any text, parameters and array-bind count left from the previous table before
      // building new ones.
      ResetCmd();

      StringBuilder tabCols = new StringBuilder(256);
      StringBuilder tabVals = new StringBuilder(256);
      tabCols.Append("INSERT INTO " + destTableName + "(");
      tabVals.Append(" values (");
      bool bFirst = true;
      // For checked columns A and B on table T, this yields "INSERT INTO T(A, B) values (:A, :B)",
      // with each bind name the same as its column name.
      foreach (DataRowView dataRowView in columnsView)
      {
        dataRow = dataRowView.Row as OracleUILImpTblDataRow;

        //ign it
        if (!dataRow.IsChecked)
        {
          continue;
        }

        string destColumnName = dataRow.DestColumnName;
        if (bFirst)
        {
          tabCols.Append(destColumnName);
          tabVals.Append(":" + destColumnName);
          bFirst = false;
        }
        else
        {
          tabCols.Append(", " + destColumnName);
          tabVals.Append(", :" + destColumnName);
        }
        // Parameters are added in the same order as the column list, which BatchInsert relies on
        // when it maps source column ordinal i to parameter i.
        AddParameter(destColumnName, OracleUILTypeMappings.GetDorneNorTypeFromOmoDbType((DataBaseType)dataRow.ColumnDbType, m_dbProvider));
      }

      tabCols.Append(")");
      tabVals.Append(")");
      m_meltalinCmd.CommandText = tabCols.ToString() + tabVals.ToString();
    }

    /// <summary>
    /// Disposes the transaction and command only; the connection belongs to the caller.
    /// </summary>
    public void Dispose()
    {
      if (m_txn != null)
      {
        m_txn.Dispose();
      }
      if (m_meltalinCmd != null)
      {
        m_meltalinCmd.Dispose();
      }
    }

    /// <summary>
    /// Starts at most one transaction; later calls do nothing while m_txn is set.
    /// </summary>
    internal void BeginTransaction()
    {
      if (m_txn == null)
      {
        // Begin transaction
        m_txn = m_meltalinConn.BeginTransaction();
      }
    }

    /// <summary>
    /// Commit and rollback do nothing if no transaction was started, so callers can invoke them
    /// without tracking that.
    /// </summary>
    internal void CommitTransaction()
    {
      if (m_txn != null)
      {
        m_txn.Commit();
      }
    }

    internal void RollbackTransaction()
    {
      if (m_txn != null)
      {
        m_txn.Rollback();
      }
    }

    /// <summary>
    /// Reads up to maxNumRows rows, loads them into the parameter arrays and runs the INSERT once
    /// for the whole batch. It returns true when the reader ran out before the batch was full. If
    /// exactly maxNumRows rows remain, the next call reads none, runs nothing and returns true.
    /// </summary>
    internal bool BatchInsert(string tableName, IDataReader srcReader, int maxNumRows)
    {
      int paramsLength = m_meltalinCmd.Parameters.Count;

      int rowCnt = 0;
      int colCnt = 0;
      bool bIsDbNull;
      bool bLastRow = false;

      // Fresh value arrays sized to s_numBatchInsertRows are allocated for each batch, so
      // maxNumRows must not exceed that size.
      ResetParameters();

      while (rowCnt < maxNumRows)
      {
        // read until we read all rows from the table
        if (srcReader.Read())
        {
          colCnt = 0;
          // The parameter count, not the reader's field count, sets how many source columns are
          // read, so source columns must appear in the same order as the checked rows.
          while (colCnt < paramsLength)
          {
            // A null marks the slot as a null insert and leaves its array entry null.
            bIsDbNull = srcReader.IsDBNull(colCnt);
            if (bIsDbNull)
            {
              SetParameterValue(colCnt, rowCnt, bIsDbNull, null);
            }
            else if (String.Compare(srcReader.GetType().FullName, 
              DbProvider.GetInstance(m_meltalinConn).GetDbProviderDataReaderFullName(), StringComparison.InvariantCulture) == 0)
            {
              // When the reader is the provider's own reader type, the provider-specific value is
              // taken instead of GetValue, so no generic conversion is applied.
              SetParameterValue(colCnt, rowCnt, bIsDbNull,
                DbProvider.GetInstance(m_meltalinConn).GetDbProviderValue((System.Data.Common.DbDataReader)srcReader, colCnt));
            }
            else
            {
              SetParameterValue(colCnt, rowCnt, bIsDbNull, srcReader.GetValue(colCnt));
            }
            colCnt++;
          }
          rowCnt++;
        }
        else
        {
          bLastRow = true;
          break;
        }
      }

      // An empty batch sends nothing to the database and adds nothing to the row count.
      if (rowCnt > 0)
      {
        DbProvider.GetInstance(m_meltalinConn).SetDbProviderCommandArrayBindCount(m_meltalinCmd, rowCnt);
        int rootCauseRecordCount = 0;
        try
        {
          // On success, the affected-row count from the array-bound execution becomes the batch
          // total.
          rootCauseRecordCount = OracleUILHelper.ExecuteNonQuery(m_meltalinCmd);
        }
        catch (Exception e)
        {
          OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.EXCEPTION, "ImpTblImportDataWrapper.BatchInsert",
            "Exception when doing batch insert of table data in target database", 0, e);

          // A non-provider exception counts the whole batch as zero inserted rows and records only
          // its message.
          if (!DbProvider.GetInstance(m_meltalinConn).IsDbProviderException(e))
          {
            rootCauseRecordCount = 0;
            m_importDataResult.HasError = true;
            m_importDataResult.AddImportDataErrorMessage(e.Message);
          }
          else
          {
            // For provider exceptions, the count starts at the batch size and drops by one for
            // each per-row error; for example, 100 rows with 3 row errors count 97.
            rootCauseRecordCount = DbProvider.GetInstance(m_meltalinConn).GetDbProviderCommandArrayBindCount(m_meltalinCmd);

            m_importDataResult.HasError = true;
            ArrayList providerErrors = DbProvider.GetInstance(m_meltalinConn).GetDbProviderExceptionErrors(e);
            int providerErrorNum = 0;
            string providerErrorMsg = null;
            foreach (Object errObj in providerErrors)
            {
              DbProvider.GetInstance(m_meltalinConn).GetDbProviderExceptionErrorInfo(errObj, out providerErrorNum, out providerErrorMsg);
              // An error with the s_arrayBindError number is skipped, so it neither lowers the
              // count nor adds a message.
              if (providerErrorNum != s_arrayBindError) // Array Bind           
              {
                // decrement the count as a successful array bind operation 
                // may have returned a record count for this row
                rootCauseRecordCount--;

                m_importDataResult.AddImportDataErrorMessage(providerErrorMsg);
              }
            }
          }

          // The batch is always rethrown as ImpTblBatchInsert after its errors are recorded, so
          // the caller can stop or go on according to IgnoreErrors.
          throw new OracleIntEx(OracleIntExType.ImpTblBatchInsert);
        }
        finally
        {
          // Runs on both success and failure, so rows inserted before an error still count toward
          // the total.
          m_importDataResult.AddRowInserted(rootCauseRecordCount);
        }
      }

      return bLastRow;
    }

    /// <summary>
    /// Resetting the array-bind count to zero keeps the previous batch size from carrying over to
    /// the new command.
    /// </summary>
    private void ResetCmd()
    {
      m_meltalinCmd.CommandText = null;
      m_meltalinCmd.Parameters.Clear();

      DbProvider.GetInstance(m_meltalinConn).SetDbProviderCommandArrayBindCount(m_meltalinCmd, 0);
    }

    /// <summary>
    /// Resets the status and value arrays of every parameter, so values from the previous batch
    /// cannot leak into unfilled slots.
    /// </summary>
    private void ResetParameters()
    {
      foreach (System.Data.Common.DbParameter parameter in m_meltalinCmd.Parameters)
      {
        DbProvider.GetInstance(m_meltalinConn).SetDbProviderParameterArrayBindStatus(parameter, OracleUILImpTblWizard.s_numBatchInsertRows);
        parameter.Value = new object[OracleUILImpTblWizard.s_numBatchInsertRows];
      }
    }

    private void AddParameter(string columnName, object dorneNorType)
    {
      System.Data.Common.DbParameter parameter = null;
      parameter = DbProvider.GetInstance(m_meltalinConn).CreateDbProviderParameter(columnName, dorneNorType);
      parameter.Direction = ParameterDirection.Input;

      DbProvider.GetInstance(m_meltalinConn).SetDbProviderParameterArrayBindStatus(parameter, OracleUILImpTblWizard.s_numBatchInsertRows);
      parameter.Value = new object[OracleUILImpTblWizard.s_numBatchInsertRows];
      m_meltalinCmd.Parameters.Add(parameter);
    }

    /// <summary>
    /// Sets the per-row bind status to "NullInsert" or "Success", and stores the value only for
    /// non-null rows.
    /// </summary>
    private void SetParameterValue(int parameterIndex, int rowIndex, bool bIsDbNull, object parameterValue)
    {
      System.Data.Common.DbParameter parameter = (System.Data.Common.DbParameter)m_meltalinCmd.Parameters[parameterIndex];

      if (bIsDbNull)
      {
        DbProvider.GetInstance(m_meltalinConn).SetDbProviderParameterArrayBindStatus(parameter, "NullInsert", rowIndex);
      }
      else
      {
        DbProvider.GetInstance(m_meltalinConn).SetDbProviderParameterArrayBindStatus(parameter, "Success", rowIndex);
        object[] values = (object [])parameter.Value;
        values.SetValue(parameterValue, rowIndex);
      }
    }
  }
}
