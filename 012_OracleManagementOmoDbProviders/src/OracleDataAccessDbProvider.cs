namespace Oracle.Management.Omo.DbProviders
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Data.Metadata.Edm;
  using System.Diagnostics;
  using System.Reflection;
  using System.Xml;

  using Oracle.DataAccess.Client;
  using Oracle.DataAccess.Types;

  using Oracle.Management.Omo;

  using OracleInternal.Common;

  /// <summary>
  /// Implementation of the Oracle Data Provider for .Net. This implementation encapsulates calls to MELTALIN for most underlying
  /// operations.
  /// </summary>
  internal class OracleDataAccessDbProvider : DbProvider
  {
    /// <summary>
    /// Top-level section name of the older app.config format. The config routines compare node and
    /// section names against it with String.Compare under InvariantCulture, which is
    /// case-sensitive, to choose between the base-class handling and the "InOldFormat" helpers in
    /// this class.
    /// </summary>
    private static string s_vOldProviderNameInConfigFile = "oracle.dataaccess.client";
    /// <summary>
    /// Third dot-separated segment of the "name" attribute that GenerateREFCursorConfigInOldFormat
    /// writes for a REF CURSOR bind entry, e.g. "HR.EMP_PKG.RefCursor.P_CUR" for schema HR, object
    /// EMP_PKG and parameter P_CUR.
    /// </summary>
    private static string s_vOldProviderRefCursorNameInConfigFile = "RefCursor";
    /// <summary>
    /// Keeps the exact delegate that RegisterAppConfigCallback subscribes to the static ODTSettings
    /// event, because UnRegisterAppConfigCallback can only remove the handler by passing that same
    /// instance back. It is an instance field despite its prefix.
    /// </summary>
    private Oracle.DataAccess.Client.ODTSettings.EdmInUseEvent s_vEdmInUseEvent;

    /// <summary>
    /// OracleDBProvider initializes all the data 
    /// </summary>
    public OracleDataAccessDbProvider()
    {
      // Provider invariant name kept in the inherited field; the two app.config section names are
      // set separately at the end of the constructor.
      m_vProviderInvariantName        = "Oracle.DataAccess.Client";

      // Forward table from OracleDbType to the SQL type name. It is not one-to-one: Int16 and
      // Int32 both become "BINARY_INTEGER", and Decimal and Int64 both become "NUMBER", so a name
      // cannot always be turned back into the type it came from.
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.BFile, "BFILE");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Blob, "BLOB");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Byte, "BYTE");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Char, "CHAR");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Clob, "CLOB");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Date, "DATE");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Decimal, "NUMBER");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Double, "DOUBLE PRECISION");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.BinaryDouble, "BINARY_DOUBLE");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Int16, "BINARY_INTEGER");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Int32, "BINARY_INTEGER");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Int64, "NUMBER");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.IntervalDS, "INTERVAL DAY TO SECOND");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.IntervalYM, "INTERVAL YEAR TO MONTH");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Long, "LONG");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.LongRaw, "LONG RAW");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.NChar, "NCHAR");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.NClob, "NCLOB");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.NVarchar2, "NVARCHAR2");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Raw, "RAW");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.RefCursor, "REF CURSOR");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Single, "FLOAT");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.BinaryFloat, "BINARY_FLOAT");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.TimeStamp, "TIMESTAMP");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.TimeStampLTZ, "TIMESTAMP WITH LOCAL TIME ZONE");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.TimeStampTZ, "TIMESTAMP WITH TIME ZONE");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Varchar2, "VARCHAR2");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.XmlType, "XMLTYPE");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Object, "OBJECT");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Ref, "REF");
      s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Array, "VARRAY");

      // Reverse table from type name to OracleDbType. A round trip through both tables does not
      // always return the starting type: Int64 goes to "NUMBER" and comes back as Decimal, and
      // Int16 goes to "BINARY_INTEGER" and comes back as Int32.
      s_vOracleTypeNameToOracleDbTypeMapping.Add("BFILE", OracleDbType.BFile);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("BLOB", OracleDbType.Blob);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("BYTE", OracleDbType.Byte);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("CHAR", OracleDbType.Char);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("CLOB", OracleDbType.Clob);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("DATE", OracleDbType.Date);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("NUMBER", OracleDbType.Decimal);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("DOUBLE PRECISION", OracleDbType.Single);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("BINARY_DOUBLE", OracleDbType.BinaryDouble);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("BINARY_INTEGER", OracleDbType.Int32);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("INTERVAL DAY TO SECOND", OracleDbType.IntervalDS);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("INTERVAL YEAR TO MONTH", OracleDbType.IntervalYM);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("LONG", OracleDbType.Long);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("LONG RAW", OracleDbType.LongRaw);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("NCHAR", OracleDbType.NChar);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("NCLOB", OracleDbType.NClob);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("NVARCHAR2", OracleDbType.NVarchar2);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("RAW", OracleDbType.Raw);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("REF CURSOR", OracleDbType.RefCursor);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("FLOAT", OracleDbType.Single);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("BINARY_FLOAT", OracleDbType.BinaryFloat);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("TIMESTAMP", OracleDbType.TimeStamp);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("TIMESTAMP WITH LOCAL TIME ZONE", OracleDbType.TimeStampLTZ);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("TIMESTAMP WITH TIME ZONE", OracleDbType.TimeStampTZ);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("VARCHAR2", OracleDbType.Varchar2);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("XMLTYPE", OracleDbType.XmlType);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("OBJECT", OracleDbType.Object);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("REF", OracleDbType.Ref);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("VARRAY", OracleDbType.Array);
      // The entries from here on are PL/SQL subtype and synonym names with no forward counterpart,
      // so they resolve in one direction only: "NATURAL" and "PLS_INTEGER" give Int32, "NUMERIC"
      // gives Decimal, and the ROWID types and "STRING" give Varchar2.
      s_vOracleTypeNameToOracleDbTypeMapping.Add("NATURAL", OracleDbType.Int32);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("NATURALN", OracleDbType.Int32);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("POSITIVE", OracleDbType.Int32);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("POSITIVEN", OracleDbType.Int32);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("PLS_INTEGER", OracleDbType.Int32);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("SMALLINT", OracleDbType.Int32);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("NUMERIC", OracleDbType.Decimal);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("REAL", OracleDbType.Single);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("SIGNTYPE", OracleDbType.Byte);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("ROWID", OracleDbType.Varchar2);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("UROWID", OracleDbType.Varchar2);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("STRING", OracleDbType.Varchar2);
      s_vOracleTypeNameToOracleDbTypeMapping.Add("VARCHAR", OracleDbType.Varchar2);
      // The key contains a space and a slash, so a lookup must pass exactly "PL/SQL BOOLEAN";
      // "BOOLEAN" alone has no entry in this table.
      s_vOracleTypeNameToOracleDbTypeMapping.Add("PL/SQL BOOLEAN", OracleDbType.Boolean);

      // Keys are the strings produced by Type.ToString(), i.e. full type names such as
      // "System.Byte" and "System.Byte[]". GetProviderDbTypeName uses this table when its argument
      // does not parse as an OracleDbType name, so passing typeof(string) yields Varchar2.
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Byte).ToString(), OracleDbType.Byte);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Byte[]).ToString(), OracleDbType.Raw);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Char).ToString(), OracleDbType.Varchar2);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Char[]).ToString(), OracleDbType.Varchar2);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(DateTime).ToString(), OracleDbType.TimeStamp);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Int16).ToString(), OracleDbType.Int16);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Int32).ToString(), OracleDbType.Int32);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Int64).ToString(), OracleDbType.Int64);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Single).ToString(), OracleDbType.Single);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Double).ToString(), OracleDbType.Double);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(Decimal).ToString(), OracleDbType.Decimal);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(String).ToString(), OracleDbType.Varchar2);
      // TimeSpan maps to the day-to-second interval; the only .NET type entry that yields
      // IntervalYM is OracleIntervalYM below.
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(TimeSpan).ToString(), OracleDbType.IntervalDS);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleBFile).ToString(), OracleDbType.BFile);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleBinary).ToString(), OracleDbType.Raw);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleBlob).ToString(), OracleDbType.Blob);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleClob).ToString(), OracleDbType.Clob);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleDate).ToString(), OracleDbType.Date);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleDecimal).ToString(), OracleDbType.Decimal);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleIntervalDS).ToString(), OracleDbType.IntervalDS);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleIntervalYM).ToString(), OracleDbType.IntervalYM);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleRefCursor).ToString(), OracleDbType.RefCursor);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleString).ToString(), OracleDbType.Varchar2);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleTimeStamp).ToString(), OracleDbType.TimeStamp);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleTimeStampLTZ).ToString(), OracleDbType.TimeStampLTZ);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleTimeStampTZ).ToString(), OracleDbType.TimeStampTZ);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleXmlType).ToString(), OracleDbType.XmlType);
      s_vFrameworkTypeNameToOracleDbTypeMapping.Add(typeof(OracleRef).ToString(), OracleDbType.Ref);

      // The remaining three tables come from the private factory methods below and are assigned
      // whole rather than filled entry by entry; GetDorneNorTypeFromOmoDbType,
      // GetOmoDbTypeFromDorneNorType and GetProviderDbType read them.
      s_vOmoDbTypeToDorneNorTypeMapping  = this.CreateOmoDbTypeToDorneNorTypeMapping();
      s_vDorneNorTypeToOmoDbTypeMapping  = this.CreateDorneNorTypeToOmoDbTypeMapping();
      s_vOmoPLSQLTypeToDorneNorTypeMapping = this.CreateOmoPLSQLTypeToMELTALINTypeMapping();
      // Section name of the newer app.config format; GetDbProviderConfigSection falls back to it
      // when a caller passes a name that GetDbProviderConfigSectionName does not recognize.
      s_vProviderNameInConfigFile     = "oracle.unmanageddataaccess.client";
      // Counterpart of s_vOldProviderRefCursorNameInConfigFile for the newer format; the two
      // differ only in the case of the first letter.
      s_vProviderRefCursorNameInConfigFile = "refCursor";
    }

    #region Utility Functions

    /// <summary>
    /// Create DBProvider Connection.
    /// </summary>
    /// <returns>Oracle Source connection object.</returns>
    public override DbConnection CreateDbProviderConnection(string connectionString) { return new OracleConnection(connectionString); }

    /// <summary>
    /// Create DBProvider Connection.
    /// </summary>
    /// <returns>Oracle Source connection object.</returns>
    public override DbConnection CreateDbProviderConnection() { return new OracleConnection(); }

    /// <summary>
    /// Create DBProvider Parameter.
    /// </summary>
    /// <returns>Oracle Source Parameter object.</returns>
    public override DbParameter CreateDbProviderParameter() { return new OracleParameter(); }

    /// <summary>
    /// Creates DBProvider Parameter.
    /// </summary>
    /// <param name="name">Parameter Name.</param>
    /// <param name="providerDbType">Provider DataType.</param>
    /// <returns>Oracle Source parameter object.</returns>
    public override DbParameter CreateDbProviderParameter(string name, object providerDbType)
    {
      // Unboxes without checking: the object must be a boxed OracleDbType or its underlying
      // integer, and anything else throws InvalidCastException.
      OracleDbType typeValue = (OracleDbType)providerDbType;
      return new OracleParameter(name, typeValue);
    }

    /// <summary>
    /// Creates a DBProvider Parameter.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="providerDbType">Provider DataType.</param>
    /// <returns>Oracle Source parameter object.</returns>
    public override DbParameter CreateDbProviderParameter(string name, string providerDbType)
    {
      // Enum.Parse is called without ignoreCase, so "varchar2" throws ArgumentException while
      // "Varchar2" works; a numeric string is also accepted and becomes that enum value.
      // SetParameterProviderDbType(DbParameter, string), by contrast, ignores case.
      OracleDbType typeValue = (OracleDbType)Enum.Parse(typeof(OracleDbType), providerDbType);

      return new OracleParameter(name, typeValue);
    }

    /// <summary>
    /// Creates a DbProvider Parameter.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="providerDbType">Data type of the parameter.</param>
    /// <param name="value"></param>
    /// <param name="direction">Direction of the parameter.</param>
    /// <returns>Oracle Source parameter object.</returns>
    public override DbParameter CreateDbProviderParameter(
        string name,
        string providerDbType,
        object value,
        ParameterDirection direction)
    {
      // Same case-sensitive parse as the two-argument overload; the value and direction are handed
      // to the OracleParameter constructor unchanged.
      OracleDbType typeValue = (OracleDbType)Enum.Parse(typeof(OracleDbType), providerDbType);

      return new OracleParameter(name, typeValue, value, direction);
    }

    /// <summary>
    /// Creates a CbProvider Parameter.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="providerDbType">Data type of the parameter.</param>
    /// <param name="direction">Direction of the parameter.</param>
    /// <returns>Oracle Source parameter object.</returns>
    public override DbParameter CreateDbProviderParameter(string name, string providerDbType, ParameterDirection direction)
    {
      // Case-sensitive parse as above; no value is assigned here.
      OracleDbType typeValue = (OracleDbType)Enum.Parse(typeof(OracleDbType), providerDbType);

      return new OracleParameter(name, typeValue, direction);
    }

    /// <summary>
    /// Creates DBProvider Parameter.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="direction">The direction of the parameter.</param>
    /// <param name="isNullable">true if the parameter is nullable; otherwise false.</param>
    /// <param name="size">The size of the parameter.</param>
    /// <param name="precision">The precision of the parameter.</param>
    /// <param name="scale">The scale of the parameter.</param>
    /// <param name="sourceColumn">The source column of the parameter.</param>
    /// <param name="sourceVersion">The DataRowVersion to use when loading Value.</param>
    /// <returns>Oracle Source parameter object.</returns>
    public override DbParameter CreateDbProviderParameter(
          string name,
          ParameterDirection direction,
          bool isNullable,
          int size,
          byte precision,
          byte scale,
          string sourceColumn,
          DataRowVersion sourceVersion)
    {
      // Sets each property one by one; the data type is not set, so the parameter keeps whatever
      // type OracleParameter starts with until SetParameterProviderDbType or SetDBType is called.
      OracleParameter param = new OracleParameter();
      param.ParameterName = name;
      param.Direction = direction;
      param.IsNullable = isNullable;
      param.Size = size;
      param.Precision = precision;
      param.Scale = scale;
      param.SourceColumn = sourceColumn;
      param.SourceVersion = sourceVersion;

      return param;
    }

    /// <summary>
    /// Sets the name, direction, nullability, maximum size, precision, scale, 
    /// source column and source version for the passed in Oracle parameter object.
    /// </summary>
    /// <param name="param">Oracle DB provider parameter object to be edited.</param>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="direction">The direction of the parameter.</param>
    /// <param name="isNullable">true if the parameter is nullable; otherwise false.</param>
    /// <param name="size">The size of the parameter.</param>
    /// <param name="precision">The precision of the parameter.</param>
    /// <param name="scale">The scale of the parameter.</param>
    /// <param name="sourceColumn">The source column of the parameter.</param>
    /// <param name="sourceVersion">The DataRowVersion to use when loading Value.</param>
    public override void SetDbProviderParameterInfo(DbParameter param, string name, ParameterDirection direction,
          bool isNullable, int size, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion)
    {
      // Direct cast: a parameter from another provider throws InvalidCastException. This mirrors
      // the eight-argument CreateDbProviderParameter so an existing parameter can be reshaped
      // without creating a new one.
      OracleParameter oParam = (OracleParameter)param;
      oParam.ParameterName = name;
      oParam.Direction = direction;
      oParam.IsNullable = isNullable;
      oParam.Size = size;
      oParam.Precision = precision;
      oParam.Scale = scale;
      oParam.SourceColumn = sourceColumn;
      oParam.SourceVersion = sourceVersion;
    }

    /// <summary>
    /// Create DBProvider Command.
    /// </summary>
    /// <param name="cmdText">Command text string.</param>
    /// <param name="conn">Oracle source connection object.</param>
    /// <returns>Oracle Source Command object.</returns>
    public override DbCommand CreateDbProviderCommand(string cmdText, DbConnection conn)
    {
      // The as cast means a non-Oracle connection gives a command with a null connection instead
      // of an exception; CreateDbProviderDataAdapter(string, DbConnection) uses a direct cast and
      // throws in the same case.
      return new OracleCommand(cmdText, conn as OracleConnection);
    }

    /// <summary>
    /// Create DBProvider Command.
    /// </summary>
    /// <returns>Oracle Source Command object.</returns>
    public override DbCommand CreateDbProviderCommand() { return new OracleCommand(); }

    /// <summary>
    /// Create DBProvider DataAdapter.
    /// </summary>
    /// <returns>Oracle Source DataAdapter object.</returns>
    public override DbDataAdapter CreateDbProviderDataAdapter() { return new OracleDataAdapter(); }

    /// <summary>
    /// Create DBProvider DataAdapter from with a parameter.
    /// </summary>
    /// <param name="cmd">Oracle command object.</param>
    /// <returns>Oracle Source DataAdapter object.</returns>
    public override DbDataAdapter CreateDbProviderDataAdapter(object cmd) { return new OracleDataAdapter((OracleCommand)cmd); }

    /// <summary>
    /// Create DBProvider DataAdapter with parms.
    /// </summary>
    /// <param name="cmdText">CmdText string.</param>
    /// <param name="conn">DbProvider Connection object.</param>
    /// <returns>Oracle Source DataAdapter object.</returns>
    public override DbDataAdapter CreateDbProviderDataAdapter(string cmdText, DbConnection conn)
    {
      return new OracleDataAdapter(cmdText, (OracleConnection)conn);
    }

    /// <summary>
    /// Create DBProvider CommandBuilder.
    /// </summary>
    /// <returns>Oracle Source Command object.</returns>
    public override DbCommandBuilder CreateDbProviderCommandBuilder() { return new OracleCommandBuilder(); }

    /// <summary>
    /// Create DBProvider CommandBuilder.
    /// </summary>
    /// <param name="da">DbProvider CommandBuilder.</param>
    /// <returns>Oracle Source CommandBuilder object.</returns>
    public override DbCommandBuilder CreateDbProviderCommandBuilder(DbDataAdapter da)
    {
      return new OracleCommandBuilder((OracleDataAdapter)da);
    }

    /// <summary>
    /// Checks the type explicitly because OracleCommandBuilder.DeriveParameters accepts only an
    /// OracleCommand; the parameters it derives are placed on the command passed in.
    /// </summary>
    public override void DeriveParameters(DbCommand cmd)
    {
      OracleCommand oCmd = cmd as OracleCommand;
      if (oCmd == null)
      {
        throw new ArgumentException("The passed command type is not of OracleCommand type.");
      }

      OracleCommandBuilder.DeriveParameters(oCmd);
    }

    /// <summary>
    /// Gets the scale of the given parameter.
    /// </summary>
    /// <param name="param">DBProvider parameter object to get the scale for.</param>
    /// <returns>Returns the scale of the given parameter.</returns>
    public override byte GetParameterScale(DbParameter param)
    {
      // The as cast turns a parameter from another provider into null, and the property read then
      // throws NullReferenceException; GetParameterPrecision and GetParameterProviderDbType behave
      // the same way.
      return (param as OracleParameter).Scale;
    }

    /// <summary>
    /// Gets the precision of the given parameter.
    /// </summary>
    /// <param name="param">DBProvider parameter object to get the precision for.</param>
    /// <returns>Returns the precision of the given parameter.</returns>
    public override byte GetParameterPrecision(DbParameter param)
    {
      return (param as OracleParameter).Precision;
    }

    /// <summary>
    /// Returns the provider specific DataType
    /// </summary>
    /// <param name="param">DBProvider funciton.</param>
    /// <returns>Returns the provider object with the given parameter.</returns>
    public override object GetParameterProviderDbType(DbParameter param)
    {
      // Returns the OracleDbType boxed as object; GetParameterProviderDbTypeName turns it into its
      // enum name, e.g. "Varchar2".
      return (param as OracleParameter).OracleDbType;
    }

    public override string GetParameterProviderDbTypeName(DbParameter param)
    {
      return GetParameterProviderDbType(param).ToString();
    }

    /// <summary>
    /// Object is the fallback type used across this class: GetProviderDbTypeName,
    /// SetParameterProviderDbType(string) and GetDorneNorTypeFromOmoDbType also answer Object when
    /// nothing else fits.
    /// </summary>
    public override string GetDefaultProviderDbTypeName()
    {
      return OracleDbType.Object.ToString();
    }

    public override object GetDefaultProviderDbType()
    {
      return OracleDbType.Object;
    }

    /// <summary>
    /// Provider specific settings for the parameter.
    /// </summary>
    /// <param name="param">The Db_Provider parameter object.</param>
    /// <param name="value">Parameter type value from OmoParam object.</param>
    public override void SetParameterProviderDbType(DbParameter param, object value)
    {
      // The runtime type of value picks the branch, so a null value throws NullReferenceException
      // here. A boxed OracleDbType is applied directly, a PLSQLType goes through the PL/SQL table,
      // and a value of any other type falls through both branches and leaves the parameter
      // unchanged without error.
      System.Type paramType = value.GetType();
      OracleParameter OraParam;

      if (paramType.Equals(typeof(OracleDbType)))
      {
        OraParam = (OracleParameter)param;
        OraParam.OracleDbType = (OracleDbType)value;
        return;
      }
      else if (paramType.Equals(typeof(PLSQLType)))
      {
        // GetProviderDbType reads s_vOmoPLSQLTypeToDorneNorTypeMapping; the result is taken as an
        // int so it can be compared with Utils.ENTRY_NOT_FOUND before being cast back to
        // OracleDbType.
        int index = (int)GetProviderDbType((PLSQLType)value);
        if (Utils.ENTRY_NOT_FOUND != index)
        {
          OraParam = (OracleParameter)param;
          OraParam.OracleDbType = (OracleDbType)index;
          return;
        }
        else
        {
          // An unsupported type surfaces as OmoException with PARAMETER_TYPE_NOT_SUPPORTED and the
          // type's PL/SQL name from Utils.GetPLSQLType.
          throw new OmoException(Oracle.Management.Omo.ErrRes.PARAMETER_TYPE_NOT_SUPPORTED, Utils.GetPLSQLType((PLSQLType)value));
        }
      }
    }

    public override void SetParameterProviderDbType(DbParameter param, string value)
    {
      // Resolves a type name with ignoreCase true: "clob" sets Clob, an unknown name such as "Foo"
      // falls back to Object, and a null name sets Varchar2. A parameter from another provider
      // becomes null through the as cast and throws on assignment.
      OracleParameter OraParam = param as OracleParameter;

      if (value != null)
      {
        try
        {
          OraParam.OracleDbType = (OracleDbType)Enum.Parse(typeof(OracleDbType), value, true);
        }
        catch (ArgumentException)
        {
          OraParam.OracleDbType = OracleDbType.Object;
        }
      }
      else
      {
        OraParam.OracleDbType = OracleDbType.Varchar2;
      }
    }

    /// <summary>
    /// Thin alias of ConvertStringToValue; both take the same arguments and return the same result.
    /// </summary>
    public override object GetParameterValue(DbConnection conn, DbParameter param, string stringValue)
    {
      return ConvertStringToValue(conn, param, stringValue);
    }

    /// <summary>
    /// Converts a parameter of a string type (inputted in the GetMemberValues screen) to a value that can be passed to the provider
    /// </summary>
    /// <param name="conn">The DbConnection object.</param>
    /// <param name="param">The data type of the parameter.</param>
    /// <param name="stringValue">The string representation of the parameter.</param>
    /// <returns>MELTALIN compatible value object.</returns>
    public override object ConvertStringToValue(DbConnection conn, DbParameter param, string stringValue)
    {
      
      // Starts as null, so a null stringValue, or a parameter whose OracleDbType has no case below
      // (e.g. Raw, LongRaw, RefCursor, Object, Array), returns null. The switch reads the type
      // already set on the parameter, so that type must be set before this call.
      object value = null;
      if(stringValue != null)
      {
        switch ((param as OracleParameter).OracleDbType)
        {
          case OracleDbType.BFile:
            {
              string dir, name;
              // Splits the text at the last backslash into BFILE directory and file name.
              // "DIR\a.txt" gives directory "DIR" and name "a.txt"; "a.txt" gives an empty
              // directory; "DIR\" gives an empty name; "A\B\c" keeps "A\B" as the directory.
              int lastInd = stringValue.LastIndexOf('\\');
              if (lastInd == -1)
              {
                dir = String.Empty;
                name = stringValue;
              }
              else
              {
                dir = stringValue.Substring(0, lastInd);
                name = lastInd == stringValue.Length - 1 ? String.Empty : stringValue.Substring(lastInd + 1);
              }
             // The BFILE is bound to the connection; a non-Oracle connection is passed as null
             // through the as cast.
             OracleBFile bFile = new OracleBFile(conn as OracleConnection, dir, name);
             value = bFile;
             break;
            }
          case OracleDbType.Blob:
            {
              // The string is not used for BLOBs: the result is an empty OracleBlob tied to the
              // connection, which a caller can fill through AppendToBlob.
              OracleBlob oraBlob = new OracleBlob(conn as OracleConnection);
              value = oraBlob;
              break;
            }
          case OracleDbType.Byte:
            {
              // Byte.Parse uses the current culture and throws FormatException for non-numeric
              // text and OverflowException outside 0..255, e.g. for "256".
              value = Byte.Parse(stringValue);
              break;
            }
          case OracleDbType.Char:
          case OracleDbType.Long:
          case OracleDbType.NChar:
          case OracleDbType.NVarchar2:
          case OracleDbType.Varchar2:
            {
              // Character and LONG types need no conversion; the provider receives the .NET string
              // as given.
              value = stringValue;
              break;
            }
          case OracleDbType.Clob:
            {
              // Writes the whole string into a new CLOB on the connection by appending its
              // characters from offset 0; an empty string leaves an empty CLOB.
              OracleClob oraClob = new OracleClob(conn as OracleConnection);
              char[] carr = stringValue.ToCharArray();
              oraClob.Append(carr, 0, carr.Length);
              value = oraClob;
              break;
            }
          case OracleDbType.NClob:
            {
              // Same append logic as the Clob case, but built through the constructor overload
              // with two true flags, which this class uses for NCLOB values.
              OracleClob oraNClob = new OracleClob(conn as OracleConnection, true, true);
              char[] carr = stringValue.ToCharArray();
              oraNClob.Append(carr, 0, carr.Length);
              value = oraNClob;
              break;
            }
          case OracleDbType.Date:
            {
              // Date, decimal, interval, timestamp and XML values are built by the provider type's
              // string constructor, so the accepted text format is whatever that constructor
              // parses, and text it cannot parse makes it throw.
              value = new OracleDate(stringValue);
              break;
            }
          case OracleDbType.Decimal:
            {
              value = new OracleDecimal(stringValue);
              break;
            }
          case OracleDbType.Double:
          case OracleDbType.BinaryDouble:
            {
              // Double and BinaryDouble both become a .NET double parsed with the current culture,
              // so "1.5" can fail where the decimal separator is a comma.
              value = Double.Parse(stringValue);
              break;
            }
          case OracleDbType.Single:
          case OracleDbType.BinaryFloat:
            {
              // Single and BinaryFloat both become a .NET float, under the same culture rules as
              // the double case.
              value = Single.Parse(stringValue);
              break;
            }
          case OracleDbType.Int16:
            {
              // Range-checked by Int16.Parse: "40000" throws OverflowException because the limit
              // is 32767.
              value = Int16.Parse(stringValue);
              break;
            }
          case OracleDbType.Int32:
            {
              value = Int32.Parse(stringValue);
              break;
            }
          case OracleDbType.Int64:
            {
              // Int64 values go in as a .NET long, even though the forward type-name table lists
              // Int64 as NUMBER.
              value = Int64.Parse(stringValue);
              break;
            }
          case OracleDbType.IntervalDS:
            {
              value = new OracleIntervalDS(stringValue);
              break;
            }
          case OracleDbType.IntervalYM:
            {
             value = new OracleIntervalYM(stringValue);
             break;
            }
          case OracleDbType.TimeStamp:
            {
              value = new OracleTimeStamp(stringValue);
              break;
            }
          case OracleDbType.TimeStampLTZ:
            {
              value = new OracleTimeStampLTZ (stringValue);
              break;
            }
          case OracleDbType.TimeStampTZ:
            {
              value = new OracleTimeStampTZ(stringValue);
              break;
            }
          case OracleDbType.XmlType:
            {
              // The XML text goes straight into OracleXmlType without a connection, unlike the
              // LOB, BFILE and REF cases.
              value = new OracleXmlType(stringValue);
              break;
            }
          case OracleDbType.Ref:
            {
               // A REF is built from the connection and the string, so this case also needs an
               // Oracle connection.
               value = new OracleRef(conn as OracleConnection, stringValue);
               break;
            }
          default:
            break;
        }
      }

      return value;
    }

    /// <summary>
    /// Gets the DbProvider DataType text.
    /// </summary>
    /// <param name="value">Parameter type value from OmoParam object.</param>
    /// <returns>Returns a string representing the dbprovider datatype.</returns>
    public override string GetProviderDbTypeName(object value)
    {
      // Resolves in two steps. First the text of value is parsed as an OracleDbType name ignoring
      // case, so "varchar2" returns "Varchar2". If that throws ArgumentException, the text is
      // looked up as a .NET type name, so typeof(string), whose text is "System.String", returns
      // "Varchar2". Anything else, including a null value, lands in the outer catch and returns
      // "Object".
      try
      {
        string type = value.ToString();
        try
        {
          Object enumType;
          enumType = Enum.Parse(typeof(OracleDbType), type, true);
          return enumType.ToString();
        }
        catch (ArgumentException)
        {
        }

        // If the key is absent, the lookup or the unboxing cast throws and the outer catch answers
        // Object.
        OracleDbType nType = (OracleDbType)s_vFrameworkTypeNameToOracleDbTypeMapping[type];
        return nType.ToString();
      }
      catch
      {
        return OracleDbType.Object.ToString();
      }
    }

    /// <summary>
    /// Gets the default size for the MELTALIN.Net datatype the parameter set to. 
    /// Returns -1 if datatype is of fixed length. 
    /// </summary>
    /// <param name="param">DBProvider parameter object.</param>
    /// <returns>The size of the provider specific datatype.</returns>
    public override int GetDbProviderDefaultSize(DbParameter param)
    {
      // Default sizes per type: 65536 for LOB, BFILE and raw types, 32768 for character, LONG,
      // NCLOB and XML types, and -1 for every other type, meaning no default size applies. NCLOB
      // sits in the character group while CLOB sits in the binary group.
      switch ((param as OracleParameter).OracleDbType)
      {
        case OracleDbType.BFile:
        case OracleDbType.Blob:
        case OracleDbType.Clob:
        case OracleDbType.LongRaw:
        case OracleDbType.Raw:
          return 65536;

        case OracleDbType.Char:
        case OracleDbType.Long:
        case OracleDbType.NClob:
        case OracleDbType.NChar:
        case OracleDbType.NVarchar2:
        case OracleDbType.Varchar2:
        case OracleDbType.XmlType:
          return 32768;

        default:
          return -1;
      }
    }

    /// <summary>
    /// Checks if a provider DbType is fixed size.
    /// </summary>
    /// <param name="param">DBProvider parameter object.</param>
    /// <returns>True if DbType is fixed size.</returns>
    public override bool CheckProviderDbTypeIsFixedSize(DbParameter param)
    {
      // Only the three integer types and the two binary floating types count as fixed size;
      // Decimal, Single, Double, Byte and the date and time types return false.
      bool bfixedSize = false;

      switch ((param as OracleParameter).OracleDbType)
      {
        case OracleDbType.Int16:
        case OracleDbType.Int32:
        case OracleDbType.Int64:
        case OracleDbType.BinaryDouble:
        case OracleDbType.BinaryFloat:
          bfixedSize = true;
          break;

        default:
          bfixedSize = false;
          break;
      }

      return bfixedSize;
    }

    #endregion

    #region ConnectionInfo Functions

    /// <summary>
    /// Creates a DBProvider ConnectionStringBuilder.
    /// </summary>
    /// <param name="connectionString">Connection string.</param>
    /// <returns>DBProvider OracleConnectionStringBuilder object</returns>
    public override DbConnectionStringBuilder CreateDbProviderConnectionStringBuilder(string connectionString)
    {
      // A null string gives an empty builder rather than passing null to the parsing constructor.
      if (connectionString != null)
      {
        return new OracleConnectionStringBuilder(connectionString);
      }
      return new OracleConnectionStringBuilder();
    }

    public override void GetConnectionInfoFromConnectionString(string connectionString, out string userid, out string proxyuserid, out string password, out string dbaprivilege, out string datasource)
    {
      // Parses the string once and copies five of its properties to the out parameters.
      OracleConnectionStringBuilder csb = new OracleConnectionStringBuilder(connectionString);
      userid = csb.UserID;
      proxyuserid = csb.ProxyUserId;
      password = csb.Password;
      dbaprivilege = csb.DBAPrivilege;
      datasource = csb.DataSource;
    }

    /// <summary>
    /// Gets the bool value of Metadata Pooling status.
    /// </summary>
    /// <param name="csb"></param>
    /// <returns>true if pooling is enabled.</returns>
    public override bool GetMetaDataPooling(DbConnectionStringBuilder csb)
    {
      // Direct cast: the builder must be an OracleConnectionStringBuilder, such as one from
      // CreateDbProviderConnectionStringBuilder.
      return ((OracleConnectionStringBuilder)csb).MetadataPooling;
    }

    /// <summary>
    /// Enables/disables Metadata Pooling.
    /// </summary>
    /// <param name="csb"></param>
    /// <param name="value"></param>
    public override void SetMetaDataPooling(DbConnectionStringBuilder csb, bool value)
    {
      ((OracleConnectionStringBuilder)csb).MetadataPooling = value;
    }

    /// <summary>
    /// Gets the Connection String form the Source Connection object, builds the values and regenerates.
    /// </summary>
    /// <param name="con">Source Connection object.</param>
    /// <param name="constr">Original Connection string object.</param>
    public override void ConnectionBuilder(Connection con, string constr)
    {
      // Rebuilds the Connection's fields from its own ConnectionString. The DBA privilege is
      // compared upper-cased on both sides, so "sysdba" and "SYSDBA" both select SysDBA and set
      // IsCurrSysSchema, "SysOper" selects SysOPER, and an empty or other value selects Default.
      // This method only sets IsCurrSysSchema to true and does not reset it in the other branches.
      OracleConnectionStringBuilder csb = new OracleConnectionStringBuilder(con.ConnectionString);
      con.UserID = csb.UserID;
      if (csb.DBAPrivilege.ToUpper().Equals(DBAPrivilegeType.SysDBA.ToString().ToUpper()))
      {
        con.Role = DBAPrivilegeType.SysDBA;
        con.IsCurrSysSchema = true;
      }
      else if (csb.DBAPrivilege.ToUpper().Equals(DBAPrivilegeType.SysOPER.ToString().ToUpper()))
      {
        con.Role = DBAPrivilegeType.SysOPER;
      }
      else
      {
        con.Role = DBAPrivilegeType.Default;
      }
      // Proxy user and data source are copied whatever role was chosen; the data source is stored
      // as the TNS alias.
      con.ProxyUsername = csb.ProxyUserId;
      con.TnsAlias = csb.DataSource;
    }

    /// <summary>
    /// Sets BindByName feature for an oracle command.
    /// </summary>
    /// <param name="cmd">Oracle Data Provider command object</param>
    /// <param name="value">true to set bind by name, false to disable.</param>
    public override void SetDbProviderCommandBindByName(DbCommand cmd, bool value)
    {
      (cmd as OracleCommand).BindByName = value;
    }

    /// <summary>
    /// Gets the current BindByName status for an oracle command.
    /// </summary>
    /// <param name="cmd">Oracle Data Provider command object</param>
    /// <returns>Gets the current bind by name status.</returns>
    public override bool GetDbProviderCommandBindByName(DbCommand cmd)
    {
      return (cmd as OracleCommand).BindByName;
    }

    /// <summary>
    /// Sets initial long fetch size for an oracle command
    /// </summary>
    /// <param name="cmd">OracleCommand whose initial LONG fetch size needs to be set</param>
    /// <param name="size">value to set</param>
    public override void SetDbProviderCommandInitialLongFetchSize(DbCommand cmd, int size)
    {
      (cmd as OracleCommand).InitialLONGFetchSize = size;
    }

    /// <summary>
    /// Sets initial LOB fetch size for an oracle command
    /// </summary>
    /// <param name="cmd">OracleCommand whose initial LOB fetch size needs to be set</param>
    /// <param name="size">value to set</param>
    public override void SetDbProviderCommandInitialLOBFetchSize(DbCommand cmd, int size)
    {
      (cmd as OracleCommand).InitialLOBFetchSize = size;
    }

    /// <summary>
    /// Sets statement cache flag for an oracle command
    /// </summary>
    /// <param name="cmd">DbCommand for which this flag needs to be set</param>
    /// <param name="flag">boolean value</param>
    public override void SetDbProviderCommandAddToStatementCache(DbCommand cmd, bool flag)
    {
      (cmd as OracleCommand).AddToStatementCache = flag;
    }

    /// <summary>
    /// Sets the InfoMessageEventHandler routine for asynchronous notifications.
    /// </summary>
    /// <param name="conn">DPProvider connection object to add the handler to.</param>
    /// <param name="objToNotify">IOracleDbProviderNotify interface of object to notify</param>
    public override void SetDbProviderConnectionInfoMessageHandler(DbConnection conn, IOracleDbProviderNotify objToNotify)
    {
      // The notify target is stored in one field per provider instance, not per connection, so
      // hooking a second connection with a different target redirects messages from the first
      // connection too. Each call adds another subscription to the connection's InfoMessage event.
      m_vObjectToNotify = objToNotify;
      ((OracleConnection)conn).InfoMessage += new OracleInfoMessageEventHandler(this.InfoMessage);
    }

    /// <summary>
    /// Sets the InfoMessageEventHandler routine for asynchronous notifications.
    /// </summary>
    /// <param name="conn">DPProvider connection object to add the handler to.</param>
    /// <param name="WarningHandler">InfoMessageEventHandler routine replacement.</param>
    public override void SetDbProviderConnectionInfoMessageHandler(DbConnection conn, System.EventHandler WarningHandler)
    {
      // Converts the EventHandler into an OracleInfoMessageEventHandler through its Invoke method;
      // delegate variance lets the Oracle event pass its OracleInfoMessageEventArgs where
      // EventArgs is expected. Unlike the other overload, no notify object is stored.
      OracleInfoMessageEventHandler handler = WarningHandler.Invoke;
      ((OracleConnection)conn).InfoMessage += handler;
    }

    /// <summary>
    /// Returns the data source of the provider specific exception.
    /// </summary>
    /// <param name="ex">DBProvider Exception.</param>
    /// <returns>DataSource of the DBProvider connection.</returns>
    public override string GetDbProviderExceptionDataSource(Exception ex)
    {
      // Non-Oracle exceptions give an empty string; GetDbProviderExceptionNumber answers -1 and
      // GetDbProviderExceptionErrors answers null in the same case.
      OracleException e = ex as OracleException;
      if (e != null)
      {
        return e.DataSource;
      }

      return String.Empty;
    }

    /// <summary>
    /// Returns the exception thrown from the attempt to set a value to a parameter.
    /// </summary>
    /// <param name="ex">DBProvider exception thrown.</param>
    /// <returns>Exception code for the exception.</returns>
    public override int GetDbProviderExceptionNumber(Exception ex)
    {
      OracleException e = ex as OracleException;
      if (e != null)
      {
        return e.Number;
      }

      return -1;
    }

    /// <summary>
    /// Returns extra error information for the exception thrown.
    /// </summary>
    /// <param name="ex">Exception thrown from MELTALIN.</param>
    /// <returns>Systems of errors returned.</returns>
    public override ArrayList GetDbProviderExceptionErrors(Exception ex)
    {
      OracleException e = ex as OracleException;
      if (e != null)
      {
        // The provider's error collection is returned as is; each entry can be passed to
        // GetDbProviderExceptionErrorInfo.
        return e.Errors;
      }

      return null;
    }

    /// <summary>
    /// Get exception error information.
    /// </summary>
    /// <param name="error">Exception object.</param>
    /// <param name="errNumber">Error number.</param>
    /// <param name="errMessage">Error message.</param>
    public override void GetDbProviderExceptionErrorInfo(Object error, out int errNumber, out string errMessage)
    {
      // Defaults are written first so the out values are set even when error is null; a non-null
      // object that is not an OracleError throws InvalidCastException at the cast.
      errNumber = -1;
      errMessage = String.Empty;
      OracleError e = (OracleError)error;

      if (e != null)
      {
        errNumber = e.Number;
        errMessage = e.Message;
      }
    }

    /// <summary>
    /// If this value is set to true, then a new managed Oracle connection is opened to help in packaging special cases like auto incremented columns in a trigger.
    /// </summary>
    /// <param name="value">Boolean value.</param>
    public override void SetDbProviderOdtConnection(bool value)
    {
      // Static call on OracleConnection, so the setting applies process-wide rather than to one
      // connection.
      OracleConnection.SetOdtConnection(value);
    }

    /// <summary>
    /// Set the values of the string arguments from the connection object
    /// </summary>
    /// <param name="conn">The DbConnection object.</param>
    /// <param name="dbName">The DBName, if known by the connection object.</param>
    /// <param name="dbDomainName">The database domain, if mentioned in a complex tnsname</param>
    /// <param name="hostName">The hostname, if known by the connection object.</param>
    /// <param name="serviceName">The service name, if known by the connection object.</param>
    /// <param name="instanceName">The instance name, if known by the connection object.</param>
    public override void GetDbProviderConnectionInfo(DbConnection conn, out string dbName, out string dbDomainName, out string hostName, out string serviceName, out string instanceName)
    {
      // The as cast turns a non-Oracle connection into null, and the first property read then
      // throws NullReferenceException.
      OracleConnection oraCon = conn as OracleConnection;

      dbName = oraCon.DatabaseName;
      dbDomainName = oraCon.DatabaseDomainName;
      hostName = oraCon.HostName;
      serviceName = oraCon.ServiceName;
      instanceName = oraCon.InstanceName;
    }

    /// <summary>
    /// This method disposes the Oracle parameter object.
    /// </summary>
    /// <param name="param">DBProvider Parameter object.</param>
    public override void DisposeDbProviderParameter(DbParameter param)
    {
      (param as OracleParameter).Dispose();
    }

    /// <summary>
    /// Returns the OracleDbTypes supported by MELTALIN.
    /// </summary>
    /// <returns>OracleDbType[] object.</returns>
    public override Array GetProviderDbTypes()
    {
      // Returns every OracleDbType member, including members that ConvertStringToValue has no case
      // for.
      return Enum.GetValues(typeof(OracleDbType));
    }

    /// <summary>
    /// Returns true if the data type can specify precision and scale. Returns false otherwise.
    /// </summary>
    /// <param name="value">the data type</param>
    /// <returns>Returns true if the data type can specify precision and scale. Returns false otherwise.</returns>
    public override bool CanSpecifyPrecisionScale(object value)
    {
      // Precision and scale are refused for LOB, character, date, raw, REF CURSOR and XML types;
      // every other type, including Int32, TimeStamp and the interval types, answers true. The
      // argument must be a boxed OracleDbType or the cast throws.
      switch ((OracleDbType)value)
      {
        case OracleDbType.BFile:
        case OracleDbType.Blob:
        case OracleDbType.Char:
        case OracleDbType.Clob:
        case OracleDbType.Date:
        case OracleDbType.Long:
        case OracleDbType.LongRaw:
        case OracleDbType.NClob:
        case OracleDbType.NChar:
        case OracleDbType.NVarchar2:
        case OracleDbType.Raw:
        case OracleDbType.RefCursor:
        case OracleDbType.Varchar2:
        case OracleDbType.XmlType:

          return false;
      }

      return true;
    }

    /// <summary>
    /// Returns true if the data type can specify size. Returns false otherwise.
    /// </summary>
    /// <param name="value">the data type</param>
    /// <returns>Returns true if the data type can specify size. Returns false otherwise.</returns>
    public override bool CanSpecifySize(object value)
    {
      // Size is refused for the numeric, date, timestamp and interval types, BFILE and REF CURSOR;
      // character, LOB, raw, XML and every other type answer true. Byte, for example, answers
      // false here but true in CanSpecifyPrecisionScale.
      switch ((OracleDbType)value)
      {
        case OracleDbType.BFile:
        case OracleDbType.Byte:
        case OracleDbType.Date:
        case OracleDbType.Decimal:
        case OracleDbType.Double:
        case OracleDbType.Int16:
        case OracleDbType.Int32:
        case OracleDbType.Int64:
        case OracleDbType.IntervalDS:
        case OracleDbType.IntervalYM:
        case OracleDbType.RefCursor:
        case OracleDbType.Single:
        case OracleDbType.TimeStamp:
        case OracleDbType.TimeStampLTZ:
        case OracleDbType.TimeStampTZ:

          return false;
      }

      return true;
    }

    public override object CreateOracleBlob(DbConnection conn)
    {
      // Creates an empty BLOB tied to the connection; a non-Oracle connection is passed as null.
      return new OracleBlob(conn as OracleConnection);
    }

    public override object CreateOracleClob(DbConnection conn)
    {
      return new OracleClob(conn as OracleConnection);
    }

    /// <summary>
    /// Creates an Oracle string equivalent of a .Net string.
    /// </summary>
    /// <param name="value">A .NET string.</param>
    /// <returns>A string in Oracle format.</returns>
    public override object CreateOracleString(string value)
    {
      return new OracleString(value);
    }

    public override void AppendToClob(object clob, char[] buffer, int offset, int count)
    {
      // The as cast turns an object that is not an OracleClob into null, and Append then throws
      // NullReferenceException; offset and count index into buffer.
      OracleClob _clob = clob as OracleClob;
      _clob.Append(buffer, offset, count);
    }

    public override void CloseClob(object clob)
    {
      ((OracleClob)clob).Close();
    }

    public override void DisposeClob(object clob)
    {
      ((OracleClob)clob).Dispose();
    }

    public override string GetClobValue(object clob)
    {
      // Three outcomes: a null reference gives null, a database-NULL CLOB gives an empty string,
      // and otherwise the whole content is read into one string. A non-CLOB object throws at the
      // direct cast.
      string val = null;
      OracleClob oacblob = (OracleClob)clob;

      if (oacblob != null)
      {
        if (oacblob.IsNull)
        {
          val = String.Empty;
        }
        else
        {
          val = oacblob.Value;
        }
      }

      return val;
    }

    public override void AppendToBlob(object blob, byte[] buffer, int offset, int count)
    {
      OracleBlob _blob = blob as OracleBlob;
      _blob.Append(buffer, offset, count);
    }

    public override void CloseBlob(object blob)
    {
      ((OracleBlob)blob).Close();
    }

    public override void DisposeBlob(object blob)
    {
      ((OracleBlob)blob).Dispose();
    }

    /// <summary>
    /// Returns the assembly of the provider.
    /// </summary>
    /// <returns>Oracle.DataAccess assembly</returns>
    public override System.Reflection.Assembly GetDbProviderAssembly()
    {
      // Returns the assembly that defines OracleDataAdapter; the FullName methods below report
      // type names from the same client library.
      return typeof(OracleDataAdapter).Assembly;
    }

    /// <summary>
    /// Returns the full name of the provider connection object.
    /// </summary>
    /// <returns>Complete OracleConnection class.</returns>
    public override string GetDbProviderConnectionFullName()
    {
      return typeof(OracleConnection).FullName;
    }

    /// <summary>
    /// Returns the full name of the provider data adapter object.
    /// </summary>
    /// <returns>Complete OracleDataAdapter class.</returns>
    public override string GetDbProviderDataAdapterFullName()
    {
      return typeof(OracleDataAdapter).FullName;
    }

    /// <summary>
    /// Returns the full name of the provider command object.
    /// </summary>
    /// <returns>Complete OracleCommand class.</returns>
    public override string GetDbProviderCommandFullName()
    {
      return typeof(OracleCommand).FullName;
    }

    /// <summary>
    /// Returns the full name of the provider parameter object.
    /// </summary>
    /// <returns>Complete OracleParameter class.</returns>
    public override string GetDbProviderParameterFullName()
    {
      return typeof(OracleParameter).FullName;
    }


    /// <summary>
    /// Returns the full name of the provider datareader object.
    /// </summary>
    /// <returns>Complete OracleDataReader class.</returns>
    public override string GetDbProviderDataReaderFullName()
    {
      return typeof(OracleDataReader).FullName;
    }

    #endregion

    #region Database Functions

    /// <summary>
    /// Create the Datatable to hold parameter data.
    /// </summary>
    /// <param name="ds">The test input data set to add the Parameters table.</param>
    /// <returns>The DataTable created.</returns>
    public override DataTable CreateDbProviderParametersDataTable(DataSet ds)
    {
      // Adds a table named "Parameters" to ds; DataTableCollection.Add throws
      // DuplicateNameException if ds already has one. The column names are the keys
      // AddNewRowToDbProviderParametersDataTable writes to, so a rename here must be made there as
      // well.
      DataTable tb = ds.Tables.Add("Parameters");

      // Id and Order both auto-increment from 0 in steps of 1, so each new row gets the next
      // number in both and Order records insertion order; CmdId defaults to -1 until a row names
      // its command.
      tb.Columns.Add("Id", typeof(Int32)).AutoIncrement = true;
      tb.Columns.Add("Order", typeof(Int32)).AutoIncrement = true;
      tb.Columns.Add("CmdId", typeof(Int32)).DefaultValue = -1;
      tb.Columns.Add("DbType", typeof(DbType)).DefaultValue = DbType.String;
      tb.Columns.Add("Direction", typeof(ParameterDirection)).DefaultValue = ParameterDirection.Input;
      // The defaults match a fresh input parameter of type Varchar2 with DbType String.
      tb.Columns.Add("OracleDbType", typeof(OracleDbType)).DefaultValue = OracleDbType.Varchar2;
      // Built with the four-argument DataColumn constructor (null expression, element mapping) so
      // the object initializer can set DefaultValue in the same expression.
      tb.Columns.Add(new DataColumn("Name", typeof(String), null, MappingType.Element)
        { DefaultValue = String.Empty });
      tb.Columns.Add(new DataColumn("Precision", typeof(Int32), null, MappingType.Element)
        { DefaultValue = 0 });
      tb.Columns.Add(new DataColumn("Scale", typeof(Int32), null, MappingType.Element)
        { DefaultValue = 0 });
      tb.Columns.Add(new DataColumn("Size", typeof(Int32), null, MappingType.Element)
        { DefaultValue = 0 });
      tb.Columns.Add(new DataColumn("SourceColumn", typeof(String), null, MappingType.Element)
        { DefaultValue = String.Empty });
      tb.Columns.Add("SourceVersion", typeof(DataRowVersion)).DefaultValue = DataRowVersion.Current;
      tb.Columns.Add("UseDbType", typeof(bool)).DefaultValue = false;
      // UNDEFINED marks rows added without an OMO parameter list; see the else branch of
      // AddNewRowToDbProviderParametersDataTable.
      tb.Columns.Add("PLSQLType", typeof(PLSQLType)).DefaultValue = PLSQLType.UNDEFINED;

      return tb;
    }

    /// <summary>
    /// Adds a new row to the DataTable created by CreateDbProviderParametersDataTable.
    /// </summary>
    /// <param name="param">Parameter to be added to the datatable.</param>
    /// <param name="dtParams">Data table to be added to.</param>
    /// <param name="cmdId">Intenral command id.</param>
    /// <param name="sortedOmoParams">arraylist of sorted Omo parameters.</param>
    /// <param name="sortedOmoParamsIndex">arraylist index indicating the most recent addition.</param>
    public override void AddNewRowToDbProviderParametersDataTable(DbParameter param, DataTable dtParams,
    int cmdId, ArrayList sortedOmoParams, ref int sortedOmoParamsIndex)
    {
      // Direct cast; a parameter from another provider throws InvalidCastException before any row
      // is made.
      OracleParameter oraParam = (OracleParameter)param;

      DataRow res = dtParams.NewRow();

      res["CmdId"] = cmdId;
      res["Direction"] = oraParam.Direction;
      res["Name"] = oraParam.ParameterName;
      res["Precision"] = oraParam.Precision;
      res["Scale"] = oraParam.Scale;
      res["Size"] = oraParam.Size;
      res["SourceColumn"] = oraParam.SourceColumn;
      res["SourceVersion"] = oraParam.SourceVersion;

      // GetUseDbType reads the provider's internal record of whether the type was set through
      // DbType; storing it beside both DbType and OracleDbType tells a reader of the row which of
      // the two to reapply.
      bool bUseDbType = GetUseDbType(oraParam);
      res["DbType"] = oraParam.DbType;
      res["OracleDbType"] = oraParam.OracleDbType;
      res["UseDbType"] = bUseDbType;

      // The caller's index is read, then advanced through ref, so calling once per parameter in
      // order walks the list: with index 0 the row gets the PLSQLType of sortedOmoParams[0] and
      // the caller's index becomes 1. An index past the end throws ArgumentOutOfRangeException.
      if (sortedOmoParams != null)
      {
        Parameter owParam;
        owParam = (Parameter)sortedOmoParams[sortedOmoParamsIndex++];
        res["PLSQLType"] = owParam.DataType.PLSQLType;
      }
      else
      {
        res["PLSQLType"] = PLSQLType.UNDEFINED;
      }

      dtParams.Rows.Add(res);
    }

    /// <summary>
    /// This returns the internal specific values from the datareader.
    /// </summary>
    /// <param name="rdr">DBProvider DataReader object.</param>
    /// <param name="index">Index of the value to read.</param>
    /// <returns>The object read.</returns>
    public override Object GetDbProviderValue(DbDataReader rdr, int index)
    {
      // GetOracleValue returns the provider's own types such as OracleDecimal or OracleString, not
      // .NET primitives; ConvertToValueFromOracleType can turn them into display values.
      return ((OracleDataReader)rdr).GetOracleValue(index);
    }

    public override DbDataReader GetDataReaderFromRefCursor(Object refCursor)
    {
      // A null argument, a non-cursor object and a database-NULL cursor all give a null reader
      // rather than an exception.
      OracleRefCursor cur = refCursor as OracleRefCursor;
      if (cur == null || cur.IsNull)
      {
        return null;
      }

      return cur.GetDataReader();
    }

    public override string[] GetDbProviderCommandDbmsOutput(DbCommand cmd)
    {
      // Returns a new empty array whatever the command; GetDBMSOutPut is the method that reads
      // DBMS_OUTPUT here.
      string[] lines = new string[0];
      return lines;
    }

    /// <summary>
    /// Turns a fetched value into something storable or printable. The tests run in order and the
    /// first match wins: null and database-NULL Oracle values become DBNull, byte arrays and BLOB,
    /// BFILE and OracleBinary contents become hex strings through ToHexString, CLOB and XML become
    /// .NET strings, UDT text is cut to 4000 characters, a REF becomes the text of its Value, and
    /// the remaining Oracle types and all other objects come back unchanged.
    /// </summary>
    public override object ConvertToValueFromOracleType(Object dataType)
    {
      Object storeValue;
      Object nullString = System.DBNull.Value;

      if (dataType == null)
      {
        storeValue =  nullString;
      }
      else if (dataType is Byte[])
      {
       // A plain byte array has no NULL state, so it is always converted.
       storeValue =  ToHexString((Byte[])dataType);
      }
      else if (dataType is Oracle.DataAccess.Types.OracleClob)
      {
        Oracle.DataAccess.Types.OracleClob gotValue = (Oracle.DataAccess.Types.OracleClob)dataType;
        if (gotValue.IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = gotValue.Value;
        }
      }
      else if (dataType is Oracle.DataAccess.Types.OracleBlob)
      {
        Oracle.DataAccess.Types.OracleBlob gotValue = (Oracle.DataAccess.Types.OracleBlob)dataType;
        if (gotValue.IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = ToHexString(gotValue.Value);
        }
      }
      else if (dataType is Oracle.DataAccess.Types.OracleBFile)
      {
        Oracle.DataAccess.Types.OracleBFile gotValue = (Oracle.DataAccess.Types.OracleBFile)dataType;
        if (gotValue.IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          // BFILE content is read through Value and then hex-encoded like a BLOB.
          storeValue = ToHexString(gotValue.Value);
        }
      }
      else if (dataType is Oracle.DataAccess.Types.OracleXmlType)
      {
        Oracle.DataAccess.Types.OracleXmlType gotValue = (Oracle.DataAccess.Types.OracleXmlType)dataType;
        if (gotValue.IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = gotValue.Value;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleBinary)
      {
        Oracle.DataAccess.Types.OracleBinary gotValue = (Oracle.DataAccess.Types.OracleBinary)dataType;
        if (gotValue.IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = ToHexString(gotValue.Value);
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleDate)
      {
        if (((Oracle.DataAccess.Types.OracleDate)dataType).IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          // Non-null scalar Oracle values from here through OracleTimeStampTZ are returned as the
          // same object, not converted to .NET types.
          storeValue = dataType;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleDecimal)
      {
        if (((Oracle.DataAccess.Types.OracleDecimal)dataType).IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = dataType;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleIntervalDS)
      {
        if (((Oracle.DataAccess.Types.OracleIntervalDS)dataType).IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = dataType;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleIntervalYM)
      {
        if (((Oracle.DataAccess.Types.OracleIntervalYM)dataType).IsNull)
        {
          storeValue = nullString;
        }
        else
        {

          storeValue = dataType;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleRefCursor)
      {
        Oracle.DataAccess.Types.OracleRefCursor gotValue = (Oracle.DataAccess.Types.OracleRefCursor)dataType;
        if (gotValue.IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = dataType;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleString)
      {
        if (((Oracle.DataAccess.Types.OracleString)dataType).IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = dataType;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleTimeStamp)
      {
        if (((Oracle.DataAccess.Types.OracleTimeStamp)dataType).IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = dataType;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleTimeStampLTZ)
      {
        if (((Oracle.DataAccess.Types.OracleTimeStampLTZ)dataType).IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = dataType;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleTimeStampTZ)
      {
        if (((Oracle.DataAccess.Types.OracleTimeStampTZ)dataType).IsNull)
        {
          storeValue = nullString;
        }
        else
        {
          storeValue = dataType;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleUdtWrapper)
      {
        // UDT values are represented by their ToString text: an empty string becomes DBNull, and
        // text longer than 4000 characters keeps its first 4000, so a 4500-character text loses
        // its last 500.
        string attValue = dataType.ToString();
        if (attValue.Length > 0)
        {
          if (attValue.Length > 4000)
          {
            storeValue = attValue.Substring(0, 4000);
          }
          else
          {
            storeValue = attValue;
          }
        }
        else
        {
          storeValue = nullString;
        }
      }

      else if (dataType is Oracle.DataAccess.Types.OracleRef)
      {
        // This branch has no IsNull check; the REF's Value is converted to text directly.
        storeValue = (((Oracle.DataAccess.Types.OracleRef)dataType).Value).ToString();
      }

      else
      {
        // Anything not matched above, including plain .NET values, is returned as given.
        storeValue = dataType;
      }

      return storeValue;
    }

    public override bool GetUseDbType(DbParameter param)
    {
      // Compares the parameter's internal ParameterEnumType with the DBTYPE member of the
      // provider's PrmEnumType enum, found by reflection in the parameter's own assembly. It
      // answers true only when that lookup succeeds, the member's value is non-zero and the two
      // values are equal; any failure leaves intValue at 0 and the answer false.
      int useDbType = (int)((OracleParameter)param).ParameterEnumType;
      int intValue = 0;
      System.Type vType = System.Reflection.Assembly.GetAssembly(param.GetType()).GetType("Oracle.DataAccess.Client.PrmEnumType");

      if (vType.IsEnum)
      {
        try
        {
          // DBTYPE is an enum member and so a static field; the flags cover static and instance,
          // public and non-public. For a static field GetValue ignores its argument, so passing
          // vType has no effect on the result.
          FieldInfo fieldObj = vType.GetField("DBTYPE", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
          intValue = (int) fieldObj.GetValue(vType);

        }
        catch (Exception e)
        {
          // The exception is caught and its message kept only in a local, so a reflection failure
          // yields false without being reported.
          string errorMsg = e.Message;
        }
      }

      // Zero stands for a failed lookup, so a DBTYPE member whose value is 0 could never produce
      // true.
      if (intValue != 0)
      {
        if (intValue  == useDbType)
        {
          return true;
        }
      }

      return false;
    }

    public override bool IsDbProviderException(Exception ex)
    {
      // Exact runtime type equality rather than is, so only an exception whose type is exactly
      // OracleException counts.
      bool isException = (ex.GetType().Equals(typeof(OracleException)));
      return isException;
    }
    
    private void InfoMessage(object sender, OracleInfoMessageEventArgs args)
    {
      // Forwards the message to the object stored by
      // SetDbProviderConnectionInfoMessageHandler(DbConnection, IOracleDbProviderNotify), the only
      // place in this class that sets that field, so it must have run before this handler fires.
      m_vObjectToNotify.SetWarningMessage(args.Message);
    }

    public override void SetDBType(DbParameter dbParam, PLSQLType plsqlType)
    {
      // Direct cast; the switch then picks which of the parameter's two type properties to set.
      OracleParameter dorneNorParam = (OracleParameter)dbParam;

      int index = Utils.ENTRY_NOT_FOUND;

      // Types listed here get an OracleDbType from the PL/SQL table, e.g. NUMBER sets Decimal and
      // SYS_REFCURSOR sets RefCursor. Every other PLSQLType, such as VARCHAR2 or BOOLEAN, takes
      // the default branch and sets the generic DbType from Utils.GetDbTypeIndex instead.
      switch (plsqlType)
      {
        case PLSQLType.NVARCHAR2:
        case PLSQLType.NCHAR:
        case PLSQLType.NUMBER:
        case PLSQLType.DEC:
        case PLSQLType.DECIMAL:
        case PLSQLType.DOUBLE_PRECISION:
        case PLSQLType.FLOAT:
        case PLSQLType.NUMERIC:
        case PLSQLType.REAL:
        case PLSQLType.SMALLINT:
        case PLSQLType.BINARY_FLOAT:
        case PLSQLType.BINARY_DOUBLE:
        case PLSQLType.SIGNTYPE:
        case PLSQLType.RAW:
        case PLSQLType.DATE:
        case PLSQLType.TIME:
        case PLSQLType.TIME_WITH_TIME_ZONE:
        case PLSQLType.TIMESTAMP:
        case PLSQLType.TIMESTAMP_WITH_TIME_ZONE:
        case PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
        case PLSQLType.INTERVAL_YEAR_TO_MONTH:
        case PLSQLType.INTERVAL_DAY_TO_SECOND:
        case PLSQLType.CLOB:
        case PLSQLType.NCLOB:
        case PLSQLType.BLOB:
        case PLSQLType.BFILE:
        case PLSQLType.REF_CURSOR:
        case PLSQLType.TIMESTAMP_UNCONSTRAINED:
        case PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED:
        case PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED:
        case PLSQLType.YMINTERVAL_UNCONSTRAINED:
        case PLSQLType.DSINTERVAL_UNCONSTRAINED:
        case PLSQLType.XMLTYPE:
        case PLSQLType.SYS_REFCURSOR:
          
          index = (int)this.GetProviderDbType(plsqlType);
          if (Utils.ENTRY_NOT_FOUND != index)
          {
            dorneNorParam.OracleDbType = (OracleDbType)index;
          }
          else
          {
            // Both branches report an unmapped type the same way, as OmoException with
            // PARAMETER_TYPE_NOT_SUPPORTED.
            throw new OmoException(Oracle.Management.Omo.ErrRes.PARAMETER_TYPE_NOT_SUPPORTED, Utils.GetPLSQLType(plsqlType));
          }

          break;

        default:

          index = Utils.GetDbTypeIndex(plsqlType);
          if (Utils.ENTRY_NOT_FOUND != index)
          {
            // The index is cast straight to DbType, so Utils.GetDbTypeIndex must return a DbType
            // value.
            dorneNorParam.DbType = (DbType)index;
          }
          else
          {
            throw new OmoException(Oracle.Management.Omo.ErrRes.PARAMETER_TYPE_NOT_SUPPORTED, Utils.GetPLSQLType(plsqlType));
          }

          break;

      }
    }

    public override void FillParameterArray(out DbParameter[] paramcol, string strProcname, int nMaxParams)
    {
      // Builds five positional parameters: the procedure name as Varchar2 input, nMaxParams as an
      // Int32 in-out count, and three output PL/SQL associative arrays of nMaxParams elements each
      // (integers, strings of up to 30 characters, integers). nMaxParams 0 gives zero-length
      // arrays; a negative value throws when the arrays are allocated.
      OracleParameter[] sqlparam = new OracleParameter[5];

      sqlparam[0] = new OracleParameter();
      sqlparam[0].Value = strProcname;
      sqlparam[0].OracleDbType = OracleDbType.Varchar2;
      sqlparam[0].Direction = ParameterDirection.Input;

      sqlparam[1] = new OracleParameter();
      sqlparam[1].Value = nMaxParams;
      sqlparam[1].DbType = DbType.Int32;
      sqlparam[1].Direction = ParameterDirection.InputOutput;

      sqlparam[2] = new OracleParameter();
      sqlparam[2].DbType = DbType.Int32;
      // The preset array's length and Size both equal nMaxParams; for an associative array Size is
      // the maximum number of elements that can come back.
      sqlparam[2].Value = new int[nMaxParams];
      sqlparam[2].Direction = ParameterDirection.Output;
      sqlparam[2].CollectionType = OracleCollectionType.PLSQLAssociativeArray;
      sqlparam[2].Size = nMaxParams;

      sqlparam[3] = new OracleParameter();
      sqlparam[3].DbType = DbType.String;
      sqlparam[3].Direction = ParameterDirection.Output;
      sqlparam[3].Value = new String[nMaxParams];
      // ArrayBindSize holds the maximum length of each string element; the loop sets every one of
      // the nMaxParams entries to 30.
      sqlparam[3].ArrayBindSize = new Int32[nMaxParams];

      for (int i = 0; i < nMaxParams; i++)
      {
        sqlparam[3].ArrayBindSize.SetValue(30, i);
      }

      sqlparam[3].Size = nMaxParams;
      sqlparam[3].CollectionType = OracleCollectionType.PLSQLAssociativeArray;

      sqlparam[4] = new OracleParameter();
      sqlparam[4].DbType = DbType.Int32;
      sqlparam[4].Value = new int[nMaxParams];
      sqlparam[4].Direction = ParameterDirection.Output;
      sqlparam[4].CollectionType = OracleCollectionType.PLSQLAssociativeArray;
      sqlparam[4].Size = nMaxParams;

      paramcol = sqlparam;
    }

    /// <summary>
    /// Builds the PLSQLType to OracleDbType table read by GetProviderDbType. Several PL/SQL names
    /// collapse onto one type: INTEGER, INT, NUMBER, DEC, DECIMAL and NUMERIC give Decimal;
    /// PLS_INTEGER, BINARY_INTEGER, SMALLINT and the NATURAL and POSITIVE subtypes give Int32;
    /// FLOAT, REAL and DOUBLE_PRECISION give Single. Hashtable.Add throws ArgumentException on a
    /// repeated key, so each PLSQLType may appear only once.
    /// </summary>
    private Hashtable CreateOmoPLSQLTypeToMELTALINTypeMapping()
    {
      Hashtable table = new Hashtable();

      // Keys are boxed PLSQLType values; boxed enums compare by value, so a lookup with any equal
      // PLSQLType finds the entry.
      table.Add(PLSQLType.VARCHAR2,                                 OracleDbType.Varchar2);
      table.Add(PLSQLType.VARCHAR,                                  OracleDbType.Varchar2);
      table.Add(PLSQLType.NVARCHAR2,                                OracleDbType.NVarchar2);
      table.Add(PLSQLType.CHAR,                                     OracleDbType.Char);
      table.Add(PLSQLType.CHARACTER,                                OracleDbType.Char);
      table.Add(PLSQLType.NCHAR,                                    OracleDbType.NChar);
      table.Add(PLSQLType.NUMBER,                                   OracleDbType.Decimal);
      table.Add(PLSQLType.DEC,                                      OracleDbType.Decimal);
      table.Add(PLSQLType.DECIMAL,                                  OracleDbType.Decimal);
      table.Add(PLSQLType.DOUBLE_PRECISION,                         OracleDbType.Single);
      table.Add(PLSQLType.FLOAT,                                    OracleDbType.Single);
      table.Add(PLSQLType.INTEGER,                                  OracleDbType.Decimal);
      table.Add(PLSQLType.INT,                                      OracleDbType.Decimal);
      table.Add(PLSQLType.NUMERIC,                                  OracleDbType.Decimal);
      table.Add(PLSQLType.REAL,                                     OracleDbType.Single);
      table.Add(PLSQLType.SMALLINT,                                 OracleDbType.Int32);
      table.Add(PLSQLType.PLS_INTEGER,                              OracleDbType.Int32);
      table.Add(PLSQLType.BOOLEAN,                                  OracleDbType.Boolean);
      table.Add(PLSQLType.BINARY_FLOAT,                             OracleDbType.BinaryFloat);
      table.Add(PLSQLType.BINARY_DOUBLE,                            OracleDbType.BinaryDouble);
      table.Add(PLSQLType.BINARY_INTEGER,                           OracleDbType.Int32);
      table.Add(PLSQLType.NATURAL,                                  OracleDbType.Int32);
      table.Add(PLSQLType.NATURALN,                                 OracleDbType.Int32);
      table.Add(PLSQLType.POSITIVE,                                 OracleDbType.Int32);
      table.Add(PLSQLType.POSITIVEN,                                OracleDbType.Int32);
      table.Add(PLSQLType.SIGNTYPE,                                 OracleDbType.Byte);
      table.Add(PLSQLType.LONG,                                     OracleDbType.Long);
      table.Add(PLSQLType.RAW,                                      OracleDbType.Raw);
      table.Add(PLSQLType.LONG_RAW,                                 OracleDbType.LongRaw);
      table.Add(PLSQLType.DATE,                                     OracleDbType.Date);
      table.Add(PLSQLType.ROWID,                                    OracleDbType.Varchar2);
      table.Add(PLSQLType.UROWID,                                   OracleDbType.Varchar2);
      table.Add(PLSQLType.CLOB,                                     OracleDbType.Clob);
      table.Add(PLSQLType.NCLOB,                                    OracleDbType.NClob);
      table.Add(PLSQLType.BLOB,                                     OracleDbType.Blob);
      table.Add(PLSQLType.BFILE,                                    OracleDbType.BFile);
      table.Add(PLSQLType.REF_CURSOR,                               OracleDbType.RefCursor);
      table.Add(PLSQLType.SYS_REFCURSOR,                            OracleDbType.RefCursor);
      table.Add(PLSQLType.XMLTYPE,                                  OracleDbType.XmlType);
      table.Add(PLSQLType.TIMESTAMP,                                OracleDbType.TimeStamp);
      // TIME and TIME_WITH_TIME_ZONE reuse the timestamp types, TimeStamp and TimeStampTZ.
      table.Add(PLSQLType.TIME,                             OracleDbType.TimeStamp);
      table.Add(PLSQLType.TIME_WITH_TIME_ZONE,                             OracleDbType.TimeStampTZ);
      table.Add(PLSQLType.TIMESTAMP_WITH_TIME_ZONE,                 OracleDbType.TimeStampTZ);
      table.Add(PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE,           OracleDbType.TimeStampLTZ);
      table.Add(PLSQLType.INTERVAL_YEAR_TO_MONTH,                   OracleDbType.IntervalYM);
      table.Add(PLSQLType.INTERVAL_DAY_TO_SECOND,                   OracleDbType.IntervalDS);

      // populate OracleDataAccessMap now
      table.Add(PLSQLType.TIMESTAMP_UNCONSTRAINED,                        OracleDbType.TimeStamp);
      // Like TIMESTAMP_UNCONSTRAINED just above, the unconstrained timestamp and interval variants
      // map to the same types as their constrained forms.
      table.Add(PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED,         OracleDbType.TimeStampTZ);
      table.Add(PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED,   OracleDbType.TimeStampLTZ);
      table.Add(PLSQLType.YMINTERVAL_UNCONSTRAINED,           OracleDbType.IntervalYM);
      table.Add(PLSQLType.DSINTERVAL_UNCONSTRAINED,           OracleDbType.IntervalDS);

      // STRING maps to Varchar2, like VARCHAR2 and VARCHAR.
      table.Add(PLSQLType.STRING, OracleDbType.Varchar2);

      return table;
    }

    public override DbConnection CloneConnection(DbConnection con)
    {
      // The as cast turns a non-Oracle connection into null, so Clone throws
      // NullReferenceException; the result is cast back to DbConnection because Clone returns
      // object.
      return (DbConnection)(con as OracleConnection).Clone();
    }

    /// <summary>
    /// Replaces the command's parameters with three positional ones matching :1, :2 and :3 in the
    /// block GetDBMSOutPut runs: the requested line count (in-out Int32), an output associative
    /// array of linesToRead strings of up to 255 characters, and the output count of lines actually
    /// read. They are added in that order because the command binds by position.
    /// </summary>
    public override void FillParametersOfDBMSOutput(int linesToRead, DbCommand com)
    {
      // Clearing first lets GetDBMSOutPut call this on the same command for every batch without
      // parameters piling up.
      com.Parameters.Clear();
      OracleParameter[] sqlparam = new OracleParameter[3];

      sqlparam[0] = new OracleParameter();
      sqlparam[0].Value = linesToRead;
      sqlparam[0].DbType = DbType.Int32;
      sqlparam[0].Direction = ParameterDirection.InputOutput;

      sqlparam[1] = new OracleParameter();
      sqlparam[1].OracleDbType = OracleDbType.Varchar2;
      sqlparam[1].Direction = ParameterDirection.Output;
      sqlparam[1].Value = new String[linesToRead];
      sqlparam[1].ArrayBindSize = new Int32[linesToRead];

      for (int i = 0; i < linesToRead; i++)
      {
        sqlparam[1].ArrayBindSize[i] = 255;
      }

      sqlparam[1].Size = linesToRead;
      sqlparam[1].CollectionType = OracleCollectionType.PLSQLAssociativeArray;
      sqlparam[2] = new OracleParameter();
      // Output only, so the preset value is replaced by the count the block returns.
      sqlparam[2].Value = linesToRead;
      sqlparam[2].DbType = DbType.Int32;
      sqlparam[2].Direction = ParameterDirection.Output;
      for (int i = 0; i < 3; i++)
      {
        com.Parameters.Add(sqlparam[i]);
      }
    }

    /// <summary>
    /// Reads all pending DBMS_OUTPUT lines in batches of 80. Each pass asks for 80 lines; the block
    /// reports how many it got through :3, stored in linesToFetch, and the loop repeats while a
    /// full batch came back. With 200 pending lines the passes return 80, 80 and 40, and the third
    /// ends the loop since 80 &lt;= 40 is false; with exactly 80 pending, a second pass returns 0
    /// and ends it.
    /// </summary>
    public override void GetDBMSOutPut(ArrayList OutPutLines, DbConnection con)
    {
      // OutPutLines is cleared first, so afterwards it holds only the lines from this call.
      OutPutLines.Clear();

      // Both start at 80 so the loop runs at least once; linesFetched stays 80 as the batch size
      // while linesToFetch is replaced by each pass's count.
      int linesFetched = 80;
      int linesToFetch = 80;
      OracleCommand cmd = new OracleCommand();
      try
      {
        cmd.CommandType = CommandType.Text;
        cmd.Connection = con as OracleConnection;
        cmd.BindByName = false; //We use positioned binding for this one

        // The block reads the requested count from :1, lets DBMS_OUTPUT.GET_LINES fill the array
        // and overwrite the count with the number actually read, then returns the array through :2
        // and that count through :3.
        cmd.CommandText = @"DECLARE 
  linesToRead INTEGER := :1; 
  linesToGet DBMS_OUTPUT.CHARARR; 
  linesRead NUMBER(38) := 0; 
BEGIN 
  linesRead := linesToRead;
  DBMS_OUTPUT.GET_LINES(linesToGet, linesToRead);
  linesRead := linesToRead; 
  :2 := linesToGet; 
  :3 := linesRead; 
END; ";

        while (linesFetched <= linesToFetch)
        {
          FillParametersOfDBMSOutput(linesFetched, cmd);
          // Set on every pass, after FillParametersOfDBMSOutput, so the block is not added to the
          // statement cache.
          cmd.AddToStatementCache = false;
          // Tracing only runs when something is subscribed; StackFrame(2, true) points the trace
          // at the code two frames above this one.
          if (Utils.StatementTracingEvent != null)
          {
            Utils.FireStatementTracing(new StackFrame(2, true), cmd);
          }
          cmd.ExecuteNonQuery();

          //Check how many lines we read
          linesToFetch = (int)((OracleParameter)cmd.Parameters[2]).Value;
          // Parameters[1] is the :2 line array; entries equal to a null OracleString are skipped
          // and the rest are appended as .NET strings in order.
          foreach (OracleString oStr in (Array)((OracleParameter)cmd.Parameters[1]).Value)
          {
            if ((OracleString)null != oStr)
            {
              OutPutLines.Add(oStr.ToString());
            }
          }
        }
      }
      catch (OracleException oe)
      {
        // Only OracleException is wrapped in OmoException; other exceptions pass through
        // unchanged, and the command is disposed in finally either way.
        throw new OmoException(oe);
      }
      finally
      {
        if (cmd != null)
        {
          cmd.Dispose();
        }
      }
    }

    /// <summary>
    /// Convert an OmoParam to an Oracle Data Provider parameter
    /// </summary>
    /// <param name="omoParam">An OmoParam.</param>
    /// <returns>A parameter read to be passed to a .Net Data Access call.</returns>
    public override DbParameter GetMELTALINParamFromOmoParam(Parameter omoParam)
    {
      // Builds a provider parameter from an OMO Parameter: base.SetDBType picks the type, the name
      // is the OMO internal name, and the direction decides which of value and size are copied.
      OracleParameter meltalinParam = new OracleParameter();

      base.SetDBType(meltalinParam, omoParam);
      meltalinParam.ParameterName = omoParam.InternalName;

      switch (omoParam.Direction)
      {
        // Input copies only the value; Output and ReturnValue copy only the size; InputOutput
        // copies both. The size comes from DataType.Size cast to int.
        case ParameterDirection.Input:
          meltalinParam.Direction = ParameterDirection.Input;
          meltalinParam.Value = omoParam.Value;
          break;
        case ParameterDirection.Output:
          meltalinParam.Direction = ParameterDirection.Output;
          meltalinParam.Size = (int)omoParam.DataType.Size;
          break;
        case ParameterDirection.InputOutput:
          meltalinParam.Direction = ParameterDirection.InputOutput;
          meltalinParam.Size = (int)omoParam.DataType.Size;
          meltalinParam.Value = omoParam.Value;
          break;
        case ParameterDirection.ReturnValue:
          meltalinParam.Direction = ParameterDirection.ReturnValue;
          meltalinParam.Size = (int)omoParam.DataType.Size;
          break;
      }

      return meltalinParam;
    }

    /// <summary>
    /// This function returns the Value stored in the DbParameter argument. The return value is Invariant to the Provider and can be used through-out Omo.
    /// </summary>
    /// <param name="omoType">The PLSQLType for the Parameter.</param>
    /// <param name="dpParameter">The DbParameter.</param>
    /// <returns>The value stored in the DbParameter.</returns>
    public override object GetValueFromMELTALINParam(PLSQLType omoType, DbParameter dpParameter)
    {
      // Unwraps what the provider left in the parameter according to the OMO type. DBNull is
      // returned early; otherwise each case casts Value to the provider type expected for that
      // PL/SQL type and maps a database NULL to DBNull. NVARCHAR2 and NCHAR come back as .NET
      // strings, ref cursors as a filled DataSet, and the other listed types as the provider
      // objects themselves; unlisted types, including VARCHAR2 and CHAR, return Value unchanged.
      // If Value holds a type the case does not expect, the cast throws InvalidCastException.
      DbParameter dorneNorParam = dpParameter;
      Object retValue;

      if (dorneNorParam.Value is DBNull)
      {
        retValue = DBNull.Value;
        return retValue;
      }

      switch (omoType)
      {
        // Strings
        case PLSQLType.NVARCHAR2:
        case PLSQLType.NCHAR:
          {
            OracleString tmp = (OracleString)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp.Value;
            }

            break;
          }
        // LONG strings
        case PLSQLType.CLOB:
        case PLSQLType.NCLOB:
          {
            OracleClob tmp = (OracleClob)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }

        // Binary Datatypes
        case PLSQLType.BLOB:
          {
            OracleBlob tmp = (OracleBlob)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }
        case PLSQLType.BFILE:
          {
            OracleBFile tmp = (OracleBFile)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }
        // Ref Cursor
        case PLSQLType.REF_CURSOR:
        case PLSQLType.SYS_REFCURSOR:
          {
            OracleRefCursor refCursor = (OracleRefCursor)dorneNorParam.Value;
            if (refCursor.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              // Each non-null cursor is read into a new DataSet; CaseSensitive is set so names
              // that differ only in case stay distinct.
              DataSet ds = new DataSet();
              ds.CaseSensitive = true;

              // Don't initialize fill logic at command initialization.
              OracleDataAdapter da = new OracleDataAdapter();
              // The table is named after the parameter, or "default" when the parameter has no
              // name.
              String name = dorneNorParam.ParameterName;
              if ((name == null) || (name.Length == 0))
              {
                // OmoRefCursorParameterDefaultName 
                name = "default";
              }

              // Fill reads all rows of the cursor into that table; the adapter is then disposed,
              // and the DataSet is what the caller gets back.
              da.Fill(ds, name, refCursor);
              retValue = ds;
              da.Dispose();
            }

            break;
          }

        case PLSQLType.XMLTYPE:
          {
            OracleXmlType tmp = (OracleXmlType)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }
        case PLSQLType.INTERVAL_DAY_TO_SECOND:
        case PLSQLType.DSINTERVAL_UNCONSTRAINED:
          {
            OracleIntervalDS tmp = (OracleIntervalDS)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }
        case PLSQLType.INTERVAL_YEAR_TO_MONTH:
        case PLSQLType.YMINTERVAL_UNCONSTRAINED:
          {
            OracleIntervalYM tmp;
            tmp = (OracleIntervalYM)dorneNorParam.Value;

            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }
        case PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
        case PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED:
          {
            OracleTimeStampLTZ tmp = (OracleTimeStampLTZ)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }
        case PLSQLType.TIMESTAMP_WITH_TIME_ZONE:
        case PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED:
          {
            OracleTimeStampTZ tmp = (OracleTimeStampTZ)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }
        case PLSQLType.TIMESTAMP:
        case PLSQLType.TIMESTAMP_UNCONSTRAINED:
          {
            OracleTimeStamp tmp = (OracleTimeStamp)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }
            break;
          }

        case PLSQLType.DATE:
        case PLSQLType.TIME:
        case PLSQLType.TIME_WITH_TIME_ZONE:
          {
            OracleDate tmp = (OracleDate)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }
        // Numbers
        case PLSQLType.NUMBER:
        case PLSQLType.DEC:
        case PLSQLType.DECIMAL:
        case PLSQLType.DOUBLE_PRECISION:
        case PLSQLType.FLOAT:
        case PLSQLType.NUMERIC:
        case PLSQLType.REAL:
          {
            OracleDecimal tmp = (OracleDecimal)dorneNorParam.Value;
            if (tmp.IsNull)
            {
              retValue = DBNull.Value;
            }
            else
            {
              retValue = tmp;
            }

            break;
          }

        default:
          {
            retValue = dorneNorParam.Value;
          }

          break;
      }

      return retValue;
    }

    public override DataTable GetDbProviderRefCursorInfoForSP(string appConfig, string ownerSchema, string parentObjectName, string definerObject)
    {
      // Qualifies the object with its parent when one is given: parent "EMP_PKG" and definer
      // "GET_ROWS" become "EMP_PKG.GET_ROWS", while a null parent leaves just "GET_ROWS".
      string underlyingObjName = definerObject;
      if (parentObjectName != null)
      {
        underlyingObjName = string.Format("{0}.{1}", parentObjectName, definerObject);
      }

      // The lookup itself is done by the provider's RegAndConfigRdr, from appConfig, the owner
      // schema and the qualified name.
      return Oracle.DataAccess.Client.RegAndConfigRdr.GetRefCursorInfoForSP(appConfig, ownerSchema, underlyingObjName);
    }

    public override void SetDbProviderCommandArrayBindCount(DbCommand cmd, int rowIndex)
    {
      (cmd as OracleCommand).ArrayBindCount = rowIndex;
    }

    public override int GetDbProviderCommandArrayBindCount(DbCommand cmd)
    {
  		return (cmd as OracleCommand).ArrayBindCount;
    }

    /// <summary>
    /// Allocates a fresh status array of numRows entries, replacing any earlier one; each entry
    /// holds the enum's default value until set by the overload below.
    /// </summary>
    public override void SetDbProviderParameterArrayBindStatus(DbParameter param, int numRows)
    {
      (param as OracleParameter).ArrayBindStatus = new OracleParameterStatus[numRows];
    }

    public override void SetDbProviderParameterArrayBindStatus(DbParameter param, string status, int index)
    {
      // Parses the status name case-sensitively, then stores it at index in the array the other
      // overload allocated; calling this before that overload, or with an index of numRows or
      // more, throws.
      OracleParameterStatus Status = (OracleParameterStatus)Enum.Parse(typeof(OracleParameterStatus), status);
      (param as OracleParameter).ArrayBindStatus.SetValue(Status, index);
    }

    /// <summary>
    /// Builds the DataBaseType to OracleDbType table read by GetDorneNorTypeFromOmoDbType. It
    /// differs from the PL/SQL table in places: DOUBLE_PRECISION gives Double and SMALLINT gives
    /// Int16 here, while the PL/SQL table gives Single and Int32. USERDEFINEDTYPE gives Object.
    /// </summary>
    private Hashtable CreateOmoDbTypeToDorneNorTypeMapping()
    {
      Hashtable table = new Hashtable();

      // Strings
      table.Add(DataBaseType.VARCHAR2, OracleDbType.Varchar2);
      table.Add(DataBaseType.BINARY_DOUBLE, OracleDbType.BinaryDouble);
      table.Add(DataBaseType.BINARY_FLOAT, OracleDbType.BinaryFloat);
      table.Add(DataBaseType.BLOB, OracleDbType.Blob);
      table.Add(DataBaseType.CHAR, OracleDbType.Char);
      table.Add(DataBaseType.UROWID, OracleDbType.Varchar2);
      table.Add(DataBaseType.CHARACTER, OracleDbType.Char);
      table.Add(DataBaseType.ROWID, OracleDbType.Varchar2);
      table.Add(DataBaseType.CLOB, OracleDbType.Clob);
      table.Add(DataBaseType.DATE, OracleDbType.Date);
      table.Add(DataBaseType.DECIMAL, OracleDbType.Decimal);
      table.Add(DataBaseType.INTEGER, OracleDbType.Decimal);
      table.Add(DataBaseType.DOUBLE_PRECISION, OracleDbType.Double);
      table.Add(DataBaseType.BINARY_INTEGER, OracleDbType.Int32);
      table.Add(DataBaseType.PLS_INTEGER, OracleDbType.Int32);
      table.Add(DataBaseType.INTERVAL_DAY_TO_SECOND, OracleDbType.IntervalDS);
      table.Add(DataBaseType.INTERVAL_YEAR_TO_MONTH, OracleDbType.IntervalYM);
      table.Add(DataBaseType.LONG, OracleDbType.Long);
      table.Add(DataBaseType.LONG_RAW, OracleDbType.LongRaw);
      table.Add(DataBaseType.NCHAR, OracleDbType.NChar);
      table.Add(DataBaseType.NCLOB, OracleDbType.NClob);
      table.Add(DataBaseType.NUMBER, OracleDbType.Decimal);
      table.Add(DataBaseType.NUMERIC, OracleDbType.Decimal);
      table.Add(DataBaseType.NVARCHAR2, OracleDbType.NVarchar2);
      table.Add(DataBaseType.RAW, OracleDbType.Raw);
      table.Add(DataBaseType.REAL, OracleDbType.Single);
      table.Add(DataBaseType.VARCHAR, OracleDbType.Varchar2);
      table.Add(DataBaseType.SMALLINT, OracleDbType.Int16);
      table.Add(DataBaseType.TIMESTAMP, OracleDbType.TimeStamp);
      table.Add(DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE, OracleDbType.TimeStampLTZ);
      table.Add(DataBaseType.TIMESTAMP_WITH_TIME_ZONE, OracleDbType.TimeStampTZ);
      table.Add(DataBaseType.CHARACTER_VARYING, OracleDbType.Varchar2);
      table.Add(DataBaseType.XMLTYPE, OracleDbType.XmlType);
      table.Add(DataBaseType.NATIONAL_CHARACTER_VARYING, OracleDbType.NVarchar2);
      table.Add(DataBaseType.NATIONAL_CHAR_VARYING, OracleDbType.NVarchar2);
      table.Add(DataBaseType.NCHAR_VARYING, OracleDbType.NVarchar2);
      table.Add(DataBaseType.NATIONAL_CHAR, OracleDbType.NChar);
      table.Add(DataBaseType.NATIONAL_CHARACTER, OracleDbType.NChar);
      table.Add(DataBaseType.BFILE, OracleDbType.BFile);
      table.Add(DataBaseType.CHAR_VARYING, OracleDbType.Varchar2);
      table.Add(DataBaseType.REF, OracleDbType.Ref);
      table.Add(DataBaseType.USERDEFINEDTYPE, OracleDbType.Object);

      return table;
    }

    /// <summary>
    /// Reverse table read by GetOmoDbTypeFromDorneNorType. Several provider types share a target:
    /// Array and Object give USERDEFINEDTYPE, Byte and Int16 give SMALLINT, Decimal and Int64 give
    /// NUMBER. So DataBaseType.SMALLINT goes to Int16 and back to SMALLINT, but INTEGER goes to
    /// Decimal and comes back as NUMBER.
    /// </summary>
    private Hashtable CreateDorneNorTypeToOmoDbTypeMapping()
    {
      Hashtable table = new Hashtable();

      table.Add(OracleDbType.Array, DataBaseType.USERDEFINEDTYPE);
      table.Add(OracleDbType.BFile, DataBaseType.BFILE);
      table.Add(OracleDbType.BinaryDouble, DataBaseType.BINARY_DOUBLE);
      table.Add(OracleDbType.BinaryFloat, DataBaseType.BINARY_FLOAT);
      table.Add(OracleDbType.Blob, DataBaseType.BLOB);
      table.Add(OracleDbType.Byte, DataBaseType.SMALLINT);
      table.Add(OracleDbType.Char, DataBaseType.CHAR);
      table.Add(OracleDbType.Clob, DataBaseType.CLOB);
      table.Add(OracleDbType.Date, DataBaseType.DATE);
      table.Add(OracleDbType.Decimal, DataBaseType.NUMBER);
      table.Add(OracleDbType.Double, DataBaseType.DOUBLE_PRECISION);
      table.Add(OracleDbType.Int16, DataBaseType.SMALLINT);
      table.Add(OracleDbType.Int32, DataBaseType.BINARY_INTEGER);
      table.Add(OracleDbType.Int64, DataBaseType.NUMBER);
      table.Add(OracleDbType.IntervalDS, DataBaseType.INTERVAL_DAY_TO_SECOND);
      table.Add(OracleDbType.IntervalYM, DataBaseType.INTERVAL_YEAR_TO_MONTH);
      table.Add(OracleDbType.Long, DataBaseType.LONG);
      table.Add(OracleDbType.LongRaw, DataBaseType.LONG_RAW);
      table.Add(OracleDbType.NChar, DataBaseType.NCHAR);
      table.Add(OracleDbType.NClob, DataBaseType.NCLOB);
      table.Add(OracleDbType.NVarchar2, DataBaseType.NVARCHAR2);
      table.Add(OracleDbType.Object, DataBaseType.USERDEFINEDTYPE);
      table.Add(OracleDbType.Raw, DataBaseType.RAW);
      table.Add(OracleDbType.Ref, DataBaseType.REF);
      table.Add(OracleDbType.Single, DataBaseType.REAL);
      table.Add(OracleDbType.TimeStamp, DataBaseType.TIMESTAMP);
      table.Add(OracleDbType.TimeStampLTZ, DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE);
      table.Add(OracleDbType.TimeStampTZ, DataBaseType.TIMESTAMP_WITH_TIME_ZONE);
      table.Add(OracleDbType.Varchar2, DataBaseType.VARCHAR2);
      table.Add(OracleDbType.XmlType, DataBaseType.XMLTYPE);

      return table;
    }

    public override object GetDorneNorTypeFromOmoDbType(DataBaseType omoDbType)
    {
      try
      {
        // Reads the table built by CreateOmoDbTypeToDorneNorTypeMapping; if the lookup throws, the
        // catch answers Object.
        return s_vOmoDbTypeToDorneNorTypeMapping[omoDbType];
      }
      catch
      {
        return OracleDbType.Object;
      }
    }

    public override DataBaseType GetOmoDbTypeFromDorneNorType(object dorneNorType)
    {
      try
      {
        // An argument that is not an OracleDbType, or a type with no entry such as Boolean, makes
        // the lookup or cast throw, and the catch answers USERDEFINEDTYPE.
        return (DataBaseType)s_vDorneNorTypeToOmoDbTypeMapping[(OracleDbType)dorneNorType];
      }
      catch
      {
        return DataBaseType.USERDEFINEDTYPE;
      }
    }

    /// <summary>
    /// Reports a fixed display length for scalar types: 10 for the numeric types, 15 for date,
    /// timestamp and interval types, and false with length 0 for everything else, such as Varchar2
    /// or Clob. The argument must be a boxed OracleDbType.
    /// </summary>
    public override bool IsStaticallyDefinedSizeType(object dbType, out Int32 length)
    {
      switch ((OracleDbType)dbType)
      {
        case OracleDbType.Byte:
        case OracleDbType.Int16:
        case OracleDbType.Int32:
        case OracleDbType.Int64:
        case OracleDbType.Decimal:
        case OracleDbType.Single:
        case OracleDbType.Double:
          length = 10;
          return true;
        case OracleDbType.Date:
        case OracleDbType.IntervalDS:
        case OracleDbType.IntervalYM:
        case OracleDbType.TimeStamp:
        case OracleDbType.TimeStampLTZ:
        case OracleDbType.TimeStampTZ:
          length = 15;
          return true;
        default:
          length = 0;
          return false;
      }
    }

    /// <summary>
    /// Returns the Type of the object for the given type name.
    /// </summary>
    /// <param name="typeName">String indicating the name of the type in provider Type namespace.</param>
    /// <returns>Returns Type class.</returns>
    public override System.Type GetProviderType(String typeName)
    {
      // Searches the provider assembly in two namespaces: "OracleDecimal" is found under
      // Oracle.DataAccess.Types, "OracleCommand" under Oracle.DataAccess.Client, and a name in
      // neither gives null. GetType is called with throwOnError false, so a missing type does not
      // throw.
      System.Reflection.Assembly asm = typeof(OracleDbType).Assembly;
      System.Type type = asm.GetType("Oracle.DataAccess.Types." + typeName, false);
      if (type == null)
      {
        type = asm.GetType("Oracle.DataAccess.Client." + typeName, false);
      }
      return type;
    }

    public override Object GetProviderDbType(PLSQLType plsqlType)
    {
      // Plain indexer read of the PL/SQL table; the callers here cast the result to int and
      // compare it with Utils.ENTRY_NOT_FOUND.
      return s_vOmoPLSQLTypeToDorneNorTypeMapping[plsqlType];
    }

    public override bool GetDbProviderUseOraWriteTime(DbDataAdapter da)
    {
      // Always false for this provider.
      bool useNative = false;
      return useNative;
    }

    public override Nullable<DateTime> GetDateTimeFromOracleTimeStampTZ(DbDataReader dataReader, int index)
    {
      // Copies only the date and time components down to whole seconds, so fractional seconds and
      // the time zone are dropped: 10:15:30.750 at +05:00 becomes 10:15:30 with DateTimeKind
      // Unspecified. The result is never null here despite the nullable return type.
      OracleTimeStampTZ datetime = ((OracleDataReader)dataReader).GetOracleTimeStampTZ(index);
      return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, datetime.Second);
    }

    public override Nullable<DateTime> GetDateTimeFromOracleDate(DbDataReader dataReader, int index)
    {
      OracleDate datetime = ((OracleDataReader)dataReader).GetOracleDate(index);
      // Same component copy for DATE values, giving a DateTime with DateTimeKind Unspecified.
      return new DateTime(datetime.Year, datetime.Month, datetime.Day, datetime.Hour, datetime.Minute, datetime.Second);
    }

    public override object CreateOracleDate(DateTime dt)
    {
      return new OracleDate(dt);
    }

    public override DbCommand GetDbProviderInsertCommand(DbCommandBuilder cmdBldr)
    {
      return ((OracleCommandBuilder)cmdBldr).GetInsertCommand();
    }

    public override DbCommand GetDbProviderUpdateCommand(DbCommandBuilder cmdBldr)
    {
      return ((OracleCommandBuilder)cmdBldr).GetUpdateCommand();
    }

    public override DbCommand GetDbProviderDeleteCommand(DbCommandBuilder cmdBldr)
    {
      return ((OracleCommandBuilder)cmdBldr).GetDeleteCommand();
    }

    public override Object GetOracleValue(DbDataReader rdr, int index)
    {
      return ((OracleDataReader)rdr).GetOracleValue(index);
    }

    public override bool IsOracleDecimalNull(Object obj)
    {
      // Direct unboxing: obj must be an OracleDecimal here and in the two conversion helpers
      // below, or the cast throws InvalidCastException.
      return ((OracleDecimal)obj).IsNull;
    }

    public override Int32 GetInt32FromOracleDecimal(Object obj)
    {
      return ((OracleDecimal)obj).ToInt32();
    }

    public override DataTable GetSchemaTable(DbDataReader rdr)
    {
      return ((OracleDataReader)rdr).GetSchemaTable();
    }

    public override decimal GetDecimalFromOracleDecimal(Object obj)
    {
      return ((OracleDecimal)obj).Value;
    }

    public override List<Object> GetDbProviderImplicitRefCursors(DbCommand cmd)
    {
      // Returns null, not an empty list, when the command has no implicit cursors; otherwise
      // copies the cursors into a new list sized to their count. A non-Oracle command becomes null
      // through the as cast and throws NullReferenceException at the check.
      List<Object> lResult = null;
      OracleCommand cmdTmp = cmd as OracleCommand;
      if (cmdTmp.ImplicitRefCursors != null)
      {
        lResult = new List<object>(cmdTmp.ImplicitRefCursors.Length);
        lResult.AddRange(cmdTmp.ImplicitRefCursors);
      }
      return lResult;
    }

    public override Hashtable GetDbProviderDataSources(string filePath)
    {
      // Always null for this provider; filePath is not read.
      return null;
    }

    internal override string GetDefaultTnsNamesDotOraDirectory()
    {
      return ConfigBaseClass.CurOraFileLoc(OraFiles.TnsNames);
    }

    internal override ArrayList GetTnsNamesSearchPath(out bool bIsTnsNameEnabled)
    {
      // The out flag is set to false first, then overwritten by
      // ConfigBaseClass.GetTnsNamesSearchPath, which fills it through its own out parameter.
      bIsTnsNameEnabled = false;
      return ConfigBaseClass.GetTnsNamesSearchPath(out bIsTnsNameEnabled);
    }

    #endregion

    public override System.Data.DataTable GetSchemaTableEx(System.Data.Common.DbDataReader rdr)
    {
      // Checks the reader type instead of casting, so any other reader gives null rather than an
      // exception.
      if (rdr is OracleDataReader)
      {
        return ((OracleDataReader)rdr).GetSchemaTableEx();
      }
      else
      {
        return null;
      }
    }

    public override String GetOracleDBTypeEnumStringFromInt(String value)
    {
      // Turns the ProviderType value from a schema table into an enum name. Enum.Parse accepts a
      // numeric string, so a defined number gives the member's name and an undefined one comes
      // back as the digits; a name parses case-sensitively, and anything unparsable, including
      // null, gives an empty string.
      String result = String.Empty;
      try
      {
        result = Enum.Parse(typeof(OracleDbType), value, false).ToString();
      }
      catch (Exception ){
      }
      return result;
    }

    public override void RegisterAppConfigCallback(IOracleDbProviderCallback efObject)
    {
      // Subscribes SetAppOrWebConfigFilePathinDbProvider to a static ODTSettings event and keeps
      // the delegate for later removal, then calls the base implementation with efObject.
      s_vEdmInUseEvent = new Oracle.DataAccess.Client.ODTSettings.EdmInUseEvent(this.SetAppOrWebConfigFilePathinDbProvider);
      Oracle.DataAccess.Client.ODTSettings.m_edmInUseEvent += s_vEdmInUseEvent;
      base.RegisterAppConfigCallback(efObject);
    }

    public override void UnRegisterAppConfigCallback()
    {
      // Unsubscribes only when a delegate is stored, so calling this twice, or before registering,
      // does nothing.
      if ( s_vEdmInUseEvent != null)
      {
        Oracle.DataAccess.Client.ODTSettings.m_edmInUseEvent -= s_vEdmInUseEvent;
        s_vEdmInUseEvent = null;
      }
    }

    void SetAppOrWebConfigFilePathinDbProvider(Object sender)
    {
      // Runs when the provider raises its event: when a callback object is set, it asks
      // RegAndConfigRdr for ref cursor info using the active project's config with empty schema
      // and object names; the returned table is not kept.
      if (m_vEFObjectToCallback != null)
      {
        Oracle.DataAccess.Client.RegAndConfigRdr.GetRefCursorInfoForSP(m_vEFObjectToCallback.GetAppConfigforActiveProject(), String.Empty, String.Empty);
      }
    }

    // For Entity Framework 
    public override void SetSchemaFilter(Hashtable ht)
    {
      // This setter and the two below write static ODTSettings fields, so each value applies to
      // the whole process until changed.
      Oracle.DataAccess.Client.ODTSettings.m_schemaFilterHashtable = ht;
    }

    public override void SetEnable32KTypesInDbProvider(bool bEnable32KTypes)
    {
      Oracle.DataAccess.Client.ODTSettings.m_bUse32DataTypes = bEnable32KTypes;
    }

    public override void SetEnable12cTypesInDbProvider(bool bEnable12cTypes)
    {
      Oracle.DataAccess.Client.ODTSettings.m_bUse12cTypes = bEnable12cTypes;
    }

    public override TypeUsage GetDbProviderStoreType(DbProviderManifest dbProvManifest,TypeUsage edmType, bool bEnable32KSupport)
    {
      // Delegates to the EF provider manifest; the as cast needs an EFOracleProviderManifest,
      // otherwise the call throws NullReferenceException.
      return (dbProvManifest as Oracle.DataAccess.Client.EFOracleProviderManifest).GetStoreType(edmType, bEnable32KSupport);
    }
    
    public override DatabaseVersion GetDatabaseVersion(String providerManifestToken )
    {
      // Starts at Ora12c, which is also the answer for any storage version not listed; ORA11G and
      // ORA11GR2 both give Ora11g.
      DatabaseVersion dbVersion = DatabaseVersion.Ora12c;
      switch ( Oracle.DataAccess.Client.EFOracleVersionUtils.GetStorageVersion(providerManifestToken))
      {
        case Oracle.DataAccess.Client.EFOracleVersion.ORA9:
          {
            dbVersion = DatabaseVersion.Ora9iR2;
            break;
          }
        case Oracle.DataAccess.Client.EFOracleVersion.ORA10:
          {
            dbVersion = DatabaseVersion.Ora10g;
            break;
          }
        case Oracle.DataAccess.Client.EFOracleVersion.ORA10R2:
          {
            dbVersion = DatabaseVersion.Ora10gR2;
            break;
          }
        case Oracle.DataAccess.Client.EFOracleVersion.ORA11G:
          {
            dbVersion = DatabaseVersion.Ora11g;
            break;
          }
        case Oracle.DataAccess.Client.EFOracleVersion.ORA11GR2:
          {
            dbVersion = DatabaseVersion.Ora11g;
            break;
          }
        case Oracle.DataAccess.Client.EFOracleVersion.ORA12:
          {
            dbVersion = DatabaseVersion.Ora12c;
            break;
          }
        default:
          {
            break;
          }
      }

      return dbVersion;
    }
    
    #region RegAndConfig

    /// <summary>
    /// Looks at the document's own top-level nodes, so the document root must be the provider
    /// section itself. The first node whose name matches decides: the newer section name defers to
    /// the base lookup, the older one returns null, and a document with neither returns null.
    /// </summary>
    public override XmlElement GetPLSQLObjectConfig(XmlDocument xmlDoc, String objectSchemaName, String objectName)
    {
      XmlElement paramInfoElement = null;

        XmlNode root = xmlDoc.DocumentElement;

        foreach (System.Xml.XmlNode topLevelNode in xmlDoc.ChildNodes)
        {
          if (String.Compare(topLevelNode.Name, s_vProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
          {
            paramInfoElement = base.GetPLSQLObjectConfig(xmlDoc, objectSchemaName, objectName);
            break;
          }
          else if (String.Compare(topLevelNode.Name, s_vOldProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
          {
            paramInfoElement = null;
            break;
          }
        }

       return paramInfoElement;
    }
    /// <summary>
    /// Gets the Provider Specific Config section from App.Config
    /// </summary>
    /// <param name="xmlDoc">Xmldocument contains contents of app.config.</param>
    /// <param name="configSectionName">Provider Specific configuration section name.</param>
    /// <param name="providerCfg">XMLNode of provider specific section.</param>
    public override void GetDbProviderConfigSection(XmlDocument xmlDoc, String configSectionName, out XmlNode providerCfg)
    {
      providerCfg = null;

      // An unrecognized name, null included, is treated as the newer section name; the newer name
      // then goes to the base class and the older name to GetDbProviderOldConfigSection.
      if (GetDbProviderConfigSectionName(configSectionName) == OracleDbProviderConfigSectionName.Unknown)
      {
        configSectionName = s_vProviderNameInConfigFile;
      }

      // If new configSectionName use the new section name. 
      if (String.Compare(configSectionName, s_vProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
      {
        base.GetDbProviderConfigSection(xmlDoc, configSectionName, out providerCfg);
      }
      else if (String.Compare(configSectionName, s_vOldProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
      {
        GetDbProviderOldConfigSection(xmlDoc, out providerCfg);
      }
    }

    /// <summary>
    /// Looks among the document's top-level nodes for one named s_vProviderNameInConfigFile and
    /// returns its "settings" child, appending an empty one if it has none. When no such node
    /// exists, it appends a top-level element named s_vOldProviderNameInConfigFile with an empty
    /// "settings" child and returns that child.
    /// </summary>
    private void GetDbProviderOldConfigSection(XmlDocument xmlDoc, out XmlNode providerCfg)
    {
      providerCfg = null;
      System.Boolean findNewSection = true;
      foreach (XmlNode childNode in xmlDoc.ChildNodes)
      {
        if (childNode.Name == s_vProviderNameInConfigFile)
        {
          foreach (XmlNode xn in childNode.ChildNodes)
          {
            if (xn.Name == "settings")
            {
              providerCfg = xn;
              findNewSection = false;
              break;
            }
          }

          if (findNewSection)
          {
            // AppendChild returns the node it appended, so providerCfg becomes the new "settings"
            // element.
            providerCfg = childNode.AppendChild(xmlDoc.CreateElement("settings"));
            findNewSection = false;
          }
        }
      }

      if (findNewSection)
      {
        // providerCfg first holds the new section element and is then moved to its "settings"
        // child.
        providerCfg = xmlDoc.AppendChild(xmlDoc.CreateElement(s_vOldProviderNameInConfigFile));
        providerCfg = providerCfg.AppendChild(xmlDoc.CreateElement("settings"));
      }
    }

    /// <summary>
    /// Adds xml configuration to App.config.
    /// </summary>
    /// <param name="xmlDocInConfigFile">Xmldocument representing current config data in app.config.</param>
    /// <param name="xmlDocumentToAdd">Xmldocument representing new data to be added to app.config.</param>
    /// <param name="NodesToRemoveCount">Number of bindinfo nodes to be removed from config file</param>
    /// <param name="bOnlyCheckForExisting">boolean flag to indicate whether to replace the nodes or check for its existance.</param>
    /// <param name="objectSchema">Owner schema used in building up the BindInfo xml node search string.</param>
    /// <param name="objectName">Object name used in building up the BindInfo xml node search string.</param>
    /// <returns>True if configuration exists in the config file.</returns>
    public override bool AddConfigToApplication(XmlDocument xmlDocInConfigFile, XmlDocument xmlDocumentToAdd, bool bOnlyCheckForExisting, out Int32 NodesToRemoveCount, String objectSchema, String objectName)
    {
      // Routes by the root element name of the document to add: the newer section name goes to the
      // base class, the older one to AddConfigToApplicationInOldFormat, and any other root returns
      // false with a count of 0.
      NodesToRemoveCount = 0;
      String xmlDocToAddName = xmlDocumentToAdd.DocumentElement.Name;
      bool result = false;
      if (String.Compare(xmlDocToAddName, s_vProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
      {
        result = base.AddConfigToApplication(xmlDocInConfigFile, xmlDocumentToAdd, bOnlyCheckForExisting, out NodesToRemoveCount, objectSchema, objectName);
      }
      else if (String.Compare(xmlDocToAddName, s_vOldProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
      {
         result = AddConfigToApplicationInOldFormat(xmlDocInConfigFile, xmlDocumentToAdd, bOnlyCheckForExisting, out NodesToRemoveCount, objectSchema, objectName);
      }
      return result;
    }

    /// <summary>
    /// Generates the REF Cursor configuration nodes.
    /// </summary>
    /// <param name="xmlDoc">Xmldocument representing current config data in app.config.</param>
    /// <param name="paramInfoElement">Xmlelement representing Bind Info config data.</param>
    /// <param name="refCursorParamMetaDataElementList">List of Xmlelement respresenting Bind Meta Data config.</param>
    /// <param name="schemaTable">Schema table for the select statement.</param>
    /// <param name="paramDir">Parameter Direction.</param>
    /// <param name="objectName">Name of PLSQL Object.</param>
    /// <param name="objectSchemaName">Name of schema in which PLSQL Object is defined.</param>
    /// <param name="paramName">Parameter Name.</param>
    /// <param name="bIsImplicitRefCursor">boolean flag to indicate implict refcursor will be passed.</param>
    /// <returns>True if any thing has to be written to file.</returns>
    public override bool GenerateREFCursorConfig(XmlDocument xmlDoc,
                                                 out XmlElement paramInfoElement,
                                                 out List<XmlElement> refCursorParamMetaDataElementList,
                                                 System.Data.DataTable schemaTable,
                                                 System.Data.ParameterDirection paramDir,
                                                 String paramName, String objectName,
                                                 String objectSchemaName,
                                                 Boolean bIsImplicitRefCursor)
    {

      // Scans the top-level nodes; a node with the newer name runs the base version and the scan
      // continues, while a node with the older name runs the local version and stops the scan. The
      // result comes from the last node handled, and is false with null outputs if none matched.
      paramInfoElement = null;
      refCursorParamMetaDataElementList = null;
      bool result = false;
            XmlNode root = xmlDoc.DocumentElement;
          foreach (System.Xml.XmlNode topLevelNode in xmlDoc.ChildNodes)
          {
            if (String.Compare(topLevelNode.Name, s_vProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
            {
              result = base.GenerateREFCursorConfig(xmlDoc, out paramInfoElement, out refCursorParamMetaDataElementList,
                     schemaTable, paramDir, paramName, objectName, objectSchemaName, bIsImplicitRefCursor);
            }
            else if (String.Compare(topLevelNode.Name, s_vOldProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
            {
              result = GenerateREFCursorConfigInOldFormat(xmlDoc, out paramInfoElement, out refCursorParamMetaDataElementList,
                     schemaTable, paramDir, paramName, objectName, objectSchemaName, bIsImplicitRefCursor);
              break;
            }
          }

      return result;
    }

    /// <summary>
    /// Gets the application configuration xml nodes.
    /// </summary>
    /// <param name="providerConfigNode">DbProvider config section in app.config.</param>
    /// <param name="objectConfig">BindMetaData element from store proc entry.</param>
    /// <param name="infoOnlyParamConfigList">Information only parameters list.</param>
    /// <param name="refCursorParamConfigList">Ref Cursor parameters list.</param>
    /// <param name="refCursorParamMetaDataConfigLists">Ref Cursor MetaData parameters list.</param>
    /// <returns>Provider Config Node with configurations set.</returns>
    public override XmlNode GetConfig(XmlNode providerConfigNode, XmlElement objectConfig, List<XmlElement> infoOnlyParamConfigList, List<XmlElement> refCursorParamConfigList, List<List<XmlElement>> refCursorParamMetaDataConfigLists)
    {
      // The format is taken from the root element name of the node's owner document; a root with
      // neither name returns null.
      String xmlDocToAddName = providerConfigNode.OwnerDocument.DocumentElement.Name;
      XmlNode result = null;

      if (String.Compare(xmlDocToAddName, s_vProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
      {
        result = base.GetConfig(providerConfigNode, objectConfig, infoOnlyParamConfigList, refCursorParamConfigList, refCursorParamMetaDataConfigLists);
      }
      else if (String.Compare(xmlDocToAddName, s_vOldProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
      {
        result = GetConfigInOldFormat(providerConfigNode, objectConfig, infoOnlyParamConfigList, refCursorParamConfigList, refCursorParamMetaDataConfigLists);
      }
      return result;
    }

    #region Old Config Support
    /// <summary>
    /// Builds the older-format entries for one REF CURSOR parameter. Unless the cursor is implicit,
    /// one "add" element describes the bind, e.g. name "HR.PKG.RefCursor.P_CUR" and value
    /// "implicitRefCursor bindInfo='mode=Output'". Each schema table row then yields one "add"
    /// element for a column, named "HR.PKG.RefCursorMetaData.P_CUR.Column.0"
    /// (ImplicitRefCursorMetaData for implicit cursors), with a semicolon-separated metadata value.
    /// Returns false and no elements when nothing was produced.
    /// </summary>
    private bool GenerateREFCursorConfigInOldFormat(XmlDocument xmlDoc,
                                                 out XmlElement paramInfoElement,
                                                 out List<XmlElement> refCursorParamMetaDataElementList,
                                                 System.Data.DataTable schemaTable,
                                                 System.Data.ParameterDirection paramDir,
                                                 String paramName, String objectName,
                                                 String objectSchemaName,
                                                 Boolean bIsImplicitRefCursor)
    {
      paramInfoElement = null;
      refCursorParamMetaDataElementList = new List<XmlElement>();
      bool result = false;

      String par_Mode = String.Empty;
      // A return value gets the fixed name "ReturnValue", which replaces paramName in every name
      // built below; an Input direction leaves the mode text empty.
      if (paramDir == System.Data.ParameterDirection.ReturnValue)
      {
        par_Mode = "ReturnValue";
        paramName = "ReturnValue";
      }
      else if (paramDir == System.Data.ParameterDirection.InputOutput)
      {
        par_Mode = "InputOutput";
      }
      else if (paramDir == System.Data.ParameterDirection.Output)
      {
        par_Mode = "Output";
      }

      XmlElement paramElement = null;
      // One buffer is reused for every name and value string and cleared before each use.
      System.Text.StringBuilder buf = new System.Text.StringBuilder(1024);

      if (!(bIsImplicitRefCursor))
      {
        paramElement = xmlDoc.CreateElement("add");
        buf.Clear();
        buf.Append(objectSchemaName);
        buf.Append(".");
        buf.Append(objectName);
        buf.Append(".");
        buf.Append(s_vOldProviderRefCursorNameInConfigFile);
        buf.Append(".");
        buf.Append(paramName);

        paramElement.SetAttribute("name", buf.ToString());

        buf.Clear();
        buf.Append("implicitRefCursor");
        buf.Append(" ");
        buf.Append("bindInfo");
        buf.Append("=");
        buf.Append("'");
        buf.Append("mode");
        buf.Append("=");
        buf.Append(par_Mode);
        buf.Append("'");
        paramElement.SetAttribute("value", buf.ToString());

        paramInfoElement = paramElement;
        result = true;
      }

      System.Text.StringBuilder metaDataBuff = new System.Text.StringBuilder(20);
      // Column numbers in the names count rows of the schema table from 0, one per row.
      int colIx = 0;
      if (schemaTable != null && schemaTable.Rows.Count > 0)
      {

        foreach (System.Data.DataRow row in schemaTable.Rows)
        {
          metaDataBuff.Clear();
          paramElement = xmlDoc.CreateElement("add");
          String metaDataStr = String.Empty;
          if (bIsImplicitRefCursor)
          {
            metaDataStr = "ImplicitRefCursorMetaData";
          }
          else
          {
            metaDataStr = "RefCursorMetaData";
          }
          buf.Clear();
          buf.Append(objectSchemaName);
          buf.Append(".");
          buf.Append(objectName);
          buf.Append(".");
          buf.Append(metaDataStr);
          buf.Append(".");
          buf.Append(paramName);
          buf.Append(".");
          buf.Append("Column");
          buf.Append(".");
          buf.Append(colIx);

          paramElement.SetAttribute("name", buf.ToString());
          //dynamic column values
          for (int colIndex = 0; colIndex < schemaTable.Columns.Count; colIndex++)
          {
            // Only four schema columns are written, in the schema table's column order:
            // ColumnName, ProviderType, NativeDataType and AllowDBNull; all others are ignored. A
            // row with none of them still produces an element, with metadata=''.
            switch (schemaTable.Columns[colIndex].ColumnName)
            {
              case "ColumnName":
                String colName = row[colIndex].ToString();
                // Names that Utils.IdentifierNeedsQuotes flags are wrapped by Utils.AddQuotes
                // before being written.
                if (Utils.IdentifierNeedsQuotes(colName))
                {
                  colName = Utils.AddQuotes(colName);
                }
                metaDataBuff.Append("columnName");
                metaDataBuff.Append("=");
                metaDataBuff.Append(colName);
                metaDataBuff.Append(";");
                result = true;
                break;
              case "ProviderType":
                metaDataBuff.Append("providerType");
                metaDataBuff.Append("=");
                // The provider type arrives as a number and is written as its OracleDbType name
                // through GetOracleDBTypeEnumStringFromInt; an unparsable value writes an empty
                // name.
                metaDataBuff.Append(this.GetOracleDBTypeEnumStringFromInt(row[colIndex].ToString()));
                metaDataBuff.Append(";");
                result = true;
                break;
              case "NativeDataType":
                String dataType = row[colIndex].ToString();
                // Native type names found in NativeDataTypeMappingTable are replaced by their
                // mapped spelling; others are written unchanged.
                if (OracleDbProviderNamesInConfigFile.NativeDataTypeMappingTable.ContainsKey(dataType))
                {
                  dataType = OracleDbProviderNamesInConfigFile.NativeDataTypeMappingTable[dataType];
                }
                metaDataBuff.Append("nativeDataType");
                metaDataBuff.Append("=");
                metaDataBuff.Append(dataType);
                metaDataBuff.Append(";");
                result = true;
                break;
              case "AllowDBNull":
                metaDataBuff.Append("allowDBNull");
                metaDataBuff.Append("=");
                // Written as lowercase "true" or "false"; the column value is unboxed as bool.
                metaDataBuff.Append((bool)row[colIndex] ? "true" : "false");
                metaDataBuff.Append(";");
                result = true;
                break;
              default:
                break;
            }
          }
          // A finished value looks like "implicitRefCursor
          // metadata='columnName=ID;providerType=Int32;nativeDataType=NUMBER;allowDBNull=false;'".
          buf.Clear();
          buf.Append("implicitRefCursor");
          buf.Append(" ");
          buf.Append("metadata");
          buf.Append("=");
          buf.Append("'");
          buf.Append(metaDataBuff.ToString());
          buf.Append("'");
          paramElement.SetAttribute("value", buf.ToString());
          refCursorParamMetaDataElementList.Add(paramElement);
          colIx++;
        }
      }
      metaDataBuff.Clear();

      // result is true once the bind element or any recognized column has been written; if it is
      // still false, the list and bind element are cleared so the caller gets nothing to write.
      if (!(result))
      {
        refCursorParamMetaDataElementList.Clear();// just to be safe
        paramInfoElement = null;
      }
      return result;
    }

    /// <summary>
    /// Appends to the provider node, in order, clones of the info-only parameter elements, then
    /// each REF CURSOR element followed by the next unused metadata list, pairing them by position,
    /// then any lists left over. With cursor elements C1, C2 and lists L1, L2, L3 the result is C1,
    /// L1, C2, L2, L3. A null provider node returns null and changes nothing.
    /// </summary>
    private XmlNode GetConfigInOldFormat(XmlNode providerConfigNode, XmlElement objectConfig, List<XmlElement> infoOnlyParamConfigList, List<XmlElement> refCursorParamConfigList, List<List<XmlElement>> refCursorParamMetaDataConfigLists)
    {
      if (providerConfigNode == null)
      {
        return null;
      }

      // 1.      Append out parameters
      foreach (XmlElement outParamElement in infoOnlyParamConfigList)
      {  
        providerConfigNode.AppendChild(outParamElement.Clone());
      }

      // 2.      Append BindInfo for Ref Cursors and its child elements -> BindMetaData
      {
        IEnumerator metaDataParams = (IEnumerator)refCursorParamMetaDataConfigLists.GetEnumerator();
        List<XmlElement> compatiableRefCursorMetaDataParam = null;
        // The first metadata list is fetched up front so it is ready for the first cursor element.
        if (metaDataParams.MoveNext())
        {
          compatiableRefCursorMetaDataParam = metaDataParams.Current as List<XmlElement>;
        }
        foreach (XmlElement refCursor in refCursorParamConfigList)
        {
          providerConfigNode.AppendChild(refCursor.Clone());
          if (providerConfigNode != null)
          {
            // A cursor element gets metadata only while lists remain; once they run out, later
            // cursor elements are appended alone.
            if (compatiableRefCursorMetaDataParam != null)
            {
              foreach (XmlElement metaData in compatiableRefCursorMetaDataParam)
              {
                providerConfigNode.AppendChild(metaData.Clone());
              }
              // Each list is used once, then the enumerator moves to the next one.
              compatiableRefCursorMetaDataParam = null;
              if (metaDataParams.MoveNext())
              {
                compatiableRefCursorMetaDataParam = metaDataParams.Current as List<XmlElement>;
              }
            }
          }
        }
        // Appends the lists not paired with any cursor element.
        while (providerConfigNode != null && compatiableRefCursorMetaDataParam != null)
        {
          foreach (XmlElement metaData in compatiableRefCursorMetaDataParam)
          {
            providerConfigNode.AppendChild(metaData.Clone());
          }
          compatiableRefCursorMetaDataParam = null;
          if (metaDataParams.MoveNext())
          {
            compatiableRefCursorMetaDataParam = metaDataParams.Current as List<XmlElement>;
          }
        }
      }

      return providerConfigNode;
    }

    /// <summary>
    /// Writes the older-format entries for one object into the config document. It looks under
    /// configuration, then the older section, then its first "settings" element, for "add" entries
    /// whose name starts with "schema.object". In check-only mode, finding any returns false with
    /// their count and changes nothing; otherwise they are removed and the new entries copied in.
    /// Missing settings, section or configuration elements are created from the document to add.
    /// Returns true once anything was written.
    /// </summary>
    private bool AddConfigToApplicationInOldFormat(XmlDocument xmlDocInConfigFile, XmlDocument xmlDocumentToAdd, bool bOnlyCheckForExisting, out Int32 NodesToRemoveCount, String objectSchema, String objectName)
    {
      NodesToRemoveCount = 0;
      bool node = false;
      // Prefix used to find the object's existing entries, e.g. "HR.EMP_PKG" for schema HR and
      // object EMP_PKG.
      String objSchema = String.Format("{0}.{1}", objectSchema, objectName);
      foreach (System.Xml.XmlNode topLevelNode in xmlDocInConfigFile.ChildNodes)
      {
        if (topLevelNode.Name == "configuration")
        {
          foreach (System.Xml.XmlNode childNode in topLevelNode.ChildNodes)
          {
            if (childNode.Name == s_vOldProviderNameInConfigFile)
            {
              foreach (System.Xml.XmlNode xn in childNode.ChildNodes)
              {
                // The !node test makes only the first "settings" element in the section receive
                // the new entries.
                if (xn.Name == "settings" && !node)
                {
                  ArrayList oldNodesFound = new ArrayList(2);
                  foreach (System.Xml.XmlNode n in xn.ChildNodes)
                  {
                    if (n.Name == "add")
                    {
                      System.Xml.XmlAttribute nodeName = n.Attributes["name"];
                      if (nodeName != null)
                      {
                        String attrName = nodeName.Value;
                        // Character-by-character, case-sensitive comparison of the first
                        // objSchema.Length characters; names shorter than the prefix cannot match.
                        if (attrName.Length >= objSchema.Length)
                        {
                          bool foundNode = true;
                          for (int i = 0; i < objSchema.Length; i++)
                          {
                            if (attrName[i] != objSchema[i])
                            {
                              foundNode = false;
                              break;
                            }
                          }
                          if (foundNode == true)
                          {
                            oldNodesFound.Add(n);
                          }
                        }
                      }
                    }
                  }
                  // Check-only mode returns early only when matches exist; with no matches it goes
                  // on to write the entries just as normal mode does.
                  if (oldNodesFound.Count > 0)
                  {
                    if (bOnlyCheckForExisting)
                    {
                      NodesToRemoveCount = oldNodesFound.Count;
                      return false;
                    }
                  }

                  // Matches are collected first and removed afterwards, because removing children
                  // while enumerating ChildNodes would disturb the enumeration.
                  foreach (System.Xml.XmlNode nToRemove in oldNodesFound)
                  {
                    xn.RemoveChild(nToRemove);
                  }

                  // Copies each child of the added document's settings element (the first child of
                  // its root) by creating a new element and new attributes in the target document,
                  // since nodes cannot be appended across documents. Only the element name and
                  // attributes are copied, not child nodes.
                  foreach (System.Xml.XmlNode nodeToCopy in xmlDocumentToAdd.FirstChild.ChildNodes[0].ChildNodes)
                  {
                    System.Xml.XmlElement childElement = xmlDocInConfigFile.CreateElement(nodeToCopy.Name);
                    foreach (System.Xml.XmlAttribute attr in nodeToCopy.Attributes)
                    {
                      System.Xml.XmlAttribute atrToCopy = xmlDocInConfigFile.CreateAttribute(attr.Name);
                      atrToCopy.Value = attr.Value;
                      childElement.Attributes.Append(atrToCopy);
                    }
                    xn.AppendChild(childElement);
                  }
                  node = true;
                }
              }
              // The section exists but has no settings element: the added document's settings
              // element is recreated through its inner XML.
              if (!node)
              {
                System.Xml.XmlElement configElement = xmlDocInConfigFile.CreateElement(xmlDocumentToAdd.FirstChild.ChildNodes[0].Name);
                configElement.InnerXml = xmlDocumentToAdd.FirstChild.ChildNodes[0].InnerXml;
                childNode.AppendChild(configElement);
                node = true;
              }
            }
          }
          // The configuration element lacks the older section: the whole section from the added
          // document is recreated under it.
          if (!node)
          {
            System.Xml.XmlElement configElement = xmlDocInConfigFile.CreateElement(xmlDocumentToAdd.FirstChild.Name);
            configElement.InnerXml = xmlDocumentToAdd.FirstChild.InnerXml;
            topLevelNode.AppendChild(configElement);
            node = true;
          }
        }
      }

      //If all else fails - create all the missing nodes
      if (!node)
      {
        // The document has no top-level configuration element: one is created holding the added
        // root's inner XML and appended to the document.
        System.Xml.XmlElement configElement = xmlDocInConfigFile.CreateElement("configuration");
        configElement.InnerXml = xmlDocumentToAdd.FirstChild.InnerXml;
        xmlDocInConfigFile.AppendChild(configElement);
        node = true;
      }

      return node;
    }
    #endregion

    /// <summary>
    /// Method returns the section names available in the config file, 
    /// indicates if prompt flag is set to true for the user to choose the
    /// right config secton name.
    /// </summary>
    /// <param name="xmlDocInConfigFile">Xmldocument containing app.config data.</param>
    /// <param name="oldConfigSectionName">Output parameter indicates if old section exists</param>
    /// <param name="newConfigSectionName">Output parameter indicates if new section exists</param>
    /// <param name="bPromptUserForConfigSectionFormat">returns true if more than need section exists in app.config.</param>
    public override void GetDbProviderMultipleConfigSectionInfo(XmlDocument xmlDocInConfigFile, out String oldConfigSectionName, out String newConfigSectionName, out bool bPromptUserForConfigSectionFormat)
    {
      // Every recognized result sets the prompt flag to true along with the names of the sections
      // found; Unknown leaves both names null and the flag false.
      oldConfigSectionName = null;
      newConfigSectionName = null;
      bPromptUserForConfigSectionFormat = false;
      OracleDbProviderConfigSectionName result = GetDbProviderConfigSectionNameInConfigFile(xmlDocInConfigFile);

      switch (result)
      {
        case OracleDbProviderConfigSectionName.OldAndNew:
          {
            oldConfigSectionName = s_vOldProviderNameInConfigFile;
            newConfigSectionName = s_vProviderNameInConfigFile;
            bPromptUserForConfigSectionFormat = true;
            break;
          }
        case OracleDbProviderConfigSectionName.OldCfg:
          {
            oldConfigSectionName = s_vOldProviderNameInConfigFile;
            newConfigSectionName = null;
            bPromptUserForConfigSectionFormat = true;
            break;
          }
        case OracleDbProviderConfigSectionName.NewCfg:
          {
            oldConfigSectionName = null;
            newConfigSectionName = s_vProviderNameInConfigFile;
            bPromptUserForConfigSectionFormat = true;
            break;
          }
      }
    }

    /// <summary>
    /// Case-sensitive comparison under InvariantCulture: "oracle.dataaccess.client" gives OldCfg,
    /// "oracle.unmanageddataaccess.client" gives NewCfg, and "Oracle.DataAccess.Client" or null
    /// gives Unknown.
    /// </summary>
    public override OracleDbProviderConfigSectionName GetDbProviderConfigSectionName(String configSectionName)
    {
      if (String.Compare(configSectionName, s_vOldProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
      {
        return OracleDbProviderConfigSectionName.OldCfg;
      }
      else if (String.Compare(configSectionName, s_vProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
      {
        return OracleDbProviderConfigSectionName.NewCfg;
      }
      else
      {
        return OracleDbProviderConfigSectionName.Unknown;
      }
    }
    /// <summary>
    /// Scans the children of the first top-level configuration element and records which sections
    /// appear: the older name alone gives OldCfg, the newer alone NewCfg, and one of each in either
    /// order OldAndNew. A document without a configuration element gives Unknown.
    /// </summary>
    private OracleDbProviderConfigSectionName GetDbProviderConfigSectionNameInConfigFile(XmlDocument xmlDocInConfigFile)
    {
      OracleDbProviderConfigSectionName retVal = OracleDbProviderConfigSectionName.Unknown;
      foreach (System.Xml.XmlNode topLevelNode in xmlDocInConfigFile.ChildNodes)
      {
        if (String.Compare(topLevelNode.Name, "configuration", StringComparison.InvariantCulture) == 0)
        {
          foreach (System.Xml.XmlNode childNode in topLevelNode.ChildNodes)
          {
            if (String.Compare(childNode.Name, s_vOldProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
            {
              if (retVal == OracleDbProviderConfigSectionName.NewCfg)
              {
                retVal = OracleDbProviderConfigSectionName.OldAndNew;
              }
              else
              {
              retVal = OracleDbProviderConfigSectionName.OldCfg;
              }
            }
            else if (String.Compare(childNode.Name, s_vProviderNameInConfigFile, StringComparison.InvariantCulture) == 0)
            {
              if (retVal == OracleDbProviderConfigSectionName.OldCfg )
              {
                retVal = OracleDbProviderConfigSectionName.OldAndNew;
              }
              else
              {
                retVal = OracleDbProviderConfigSectionName.NewCfg;
              }
            }
          }
          // Stops after the first configuration element; later ones are not examined.
          break;
        }
      }
      return retVal;
    }
    #endregion
  }
}
