/*
 * Builds the description of a .NET method that is to be exposed as a PL/SQL function or procedure,
 * and turns it into wrapper DDL. Parameters are appended in order: entry 0 of the parameter list
 * is the return slot (System.Void for a procedure), and the later entries are the arguments in
 * call order. Lookup tables filled once in the constructor map .NET type names to default SQL
 * types, SQL types to DBMS_CLR call-name fragments, and .NET types to DBMS_CLR type constants,
 * plus one table per direction of allowed SQL types. GenerateSQL reads all of this state to emit a
 * CREATE statement whose body calls DBMS_CLR, then runs it through the connection to be wrapped by
 * DBMS_DDL.WRAP. LoadMethodState and SaveMethodState copy the DeployMethodData part of the state
 * in and out.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Describes a .NET method that is deployed to the database through a PL/SQL wrapper.
  /// </summary>
  public sealed class OracleUILCLRMethod
  {
    /// <summary>
    /// Holds the state that LoadMethodState and SaveMethodState copy: deploy flag, schema, SQL and
    /// .NET names, security level and the ordered parameter list. Entry 0 of that list is always
    /// read as the return slot by IsFunction and GenerateSQL.
    /// </summary>
    internal DeployMethodData m_methodData;

    // true if the CLS method has default (constant) values and hence does not require
    // the additional DEFAULT keyword on the PL/SQL wrapper
    private bool m_hasDefaultValues;

    // stores the complete method signature (including parameter values) with fully qualified type
    // this is used to create unique mapping between API name and SQL name
    // e.g. int MyMethod(int a, int b) completely qualifies to SYSTEM.Int32.MyMethod(SYSTEM.Int32 a, SYSTEM.Int32 b)
    private string m_dotnetMethodSignature;

    // a list of API names. These are created from database type name
    private Hashtable m_defaultTypeMapping;
    /// <summary>
    /// Keyed by SQL type name, such as "NUMBER". The value is spliced into DBMS_CLR call names, so
    /// "NUMBER" yields "Number", which becomes DBMS_CLR.SetNumberParam,
    /// DBMS_CLR.ExecuteNumberFunction and DBMS_CLR.GetNumberParamValue.
    /// </summary>
    private Hashtable m_typeToAPIName;
    /// <summary>
    /// Keyed by .NET type full name. The value is the DBMS_CLR constant passed as the third
    /// argument of each Set...Param call, for example System.Int32 gives DBMS_CLR.SYSTEM_INT.
    /// </summary>
    private Hashtable m_typeToConstant;

    /// <summary>
    /// The four tables below are keyed by .NET type name, and each value is a string array of the
    /// SQL types offered for a slot of that direction. GetParamValidOracleTypes picks the table
    /// from the slot's direction. All four are filled by the same builder, and only the Input table
    /// differs, in its System.Byte[] entry.
    /// </summary>
    private Hashtable m_inValidTypeMappings;
    private Hashtable m_inOutValidTypeMappings;
    private Hashtable m_outValidTypeMappings;
    private Hashtable m_retValValidTypeMappings;

    // the OmoConnection
    private OracleUILConn m_conn;
    // ODE version
    private string m_odeVersion;
    // .NET Framework version
    private string m_dotnetFrameworkVersion;

    /// <summary>
    /// Type.GetType with throwOnError true resolves each nullable type when the class is first
    /// used, so a name that fails to load surfaces as a type initialization error. The FullName of
    /// a constructed generic carries assembly-qualified type arguments, so these strings are
    /// produced at runtime instead of being written as literals. The names ending in "&amp;" are
    /// the by-reference forms of the same types.
    /// </summary>
    private static readonly string SysNullableChar = System.Type.GetType("System.Nullable`1[System.Char]", true).FullName;
    private static readonly string SysRefNullableChar = System.Type.GetType("System.Nullable`1[System.Char]&", true).FullName;
    private static readonly string SysNullableByte = System.Type.GetType("System.Nullable`1[System.Byte]", true).FullName;
    private static readonly string SysRefNullableByte = System.Type.GetType("System.Nullable`1[System.Byte]&", true).FullName;
    private static readonly string SysNullableSByte = System.Type.GetType("System.Nullable`1[System.SByte]", true).FullName;
    private static readonly string SysRefNullableSByte = System.Type.GetType("System.Nullable`1[System.SByte]&", true).FullName;
    private static readonly string SysNullableInt16 = System.Type.GetType("System.Nullable`1[System.Int16]", true).FullName;
    private static readonly string SysRefNullableInt16 = System.Type.GetType("System.Nullable`1[System.Int16]&", true).FullName;
    private static readonly string SysNullableUInt16 = System.Type.GetType("System.Nullable`1[System.UInt16]", true).FullName;
    private static readonly string SysRefNullableUInt16 = System.Type.GetType("System.Nullable`1[System.UInt16]&", true).FullName;
    private static readonly string SysNullableInt32 = System.Type.GetType("System.Nullable`1[System.Int32]", true).FullName;
    private static readonly string SysRefNullableInt32 = System.Type.GetType("System.Nullable`1[System.Int32]&", true).FullName;
    private static readonly string SysNullableUInt32 = System.Type.GetType("System.Nullable`1[System.UInt32]", true).FullName;
    private static readonly string SysRefNullableUInt32 = System.Type.GetType("System.Nullable`1[System.UInt32]&", true).FullName;
    private static readonly string SysNullableInt64 = System.Type.GetType("System.Nullable`1[System.Int64]", true).FullName;
    private static readonly string SysRefNullableInt64 = System.Type.GetType("System.Nullable`1[System.Int64]&", true).FullName;
    private static readonly string SysNullableUInt64 = System.Type.GetType("System.Nullable`1[System.UInt64]", true).FullName;
    private static readonly string SysRefNullableUInt64 = System.Type.GetType("System.Nullable`1[System.UInt64]&", true).FullName;
    private static readonly string SysNullableSingle = System.Type.GetType("System.Nullable`1[System.Single]", true).FullName;
    private static readonly string SysRefNullableSingle = System.Type.GetType("System.Nullable`1[System.Single]&", true).FullName;
    private static readonly string SysNullableDouble = System.Type.GetType("System.Nullable`1[System.Double]", true).FullName;
    private static readonly string SysRefNullableDouble = System.Type.GetType("System.Nullable`1[System.Double]&", true).FullName;
    private static readonly string SysNullableDecimal = System.Type.GetType("System.Nullable`1[System.Decimal]", true).FullName;
    private static readonly string SysRefNullableDecimal = System.Type.GetType("System.Nullable`1[System.Decimal]&", true).FullName;
    private static readonly string SysNullableDateTime = System.Type.GetType("System.Nullable`1[System.DateTime]", true).FullName;
    private static readonly string SysRefNullableDateTime = System.Type.GetType("System.Nullable`1[System.DateTime]&", true).FullName;
    private static readonly string SysNullableTimeSpan = System.Type.GetType("System.Nullable`1[System.TimeSpan]", true).FullName;
    private static readonly string SysRefNullableTimeSpan = System.Type.GetType("System.Nullable`1[System.TimeSpan]&", true).FullName;

    /// <summary>
    /// Static check of whether a .NET type name can appear in a wrapper slot of the given
    /// direction. Plain and Oracle.DataAccess types are accepted in every direction, System.Void
    /// only as a return value, and nullable types in both plain and by-reference form. Any other
    /// name, including a by-reference form such as "System.Int32&amp;", falls through to a logged
    /// false.
    /// </summary>
    public static bool IsParamDotnetTypeSupported(string dotnetTypeFullName,
      ParameterDirection dotnetDirection) {
      // Exact, case-sensitive matching: "system.int32" matches no case and reaches the nullable
      // comparisons and then the false return.
      switch (dotnetTypeFullName) {
        case "System.Byte":
        case "System.Byte[]":
        case "System.Char":
        case "System.Char[]":
        case "System.DateTime":
        case "System.Decimal":
        case "System.Double":
        case "System.Int16":
        case "System.Int32":
        case "System.Int64":
        case "System.SByte":
        case "System.Single":
        case "System.String":
        case "System.TimeSpan":
        case "System.UInt16":
        case "System.UInt32":
        case "System.UInt64":
        case "Oracle.DataAccess.Types.OracleBFile":
        case "Oracle.DataAccess.Types.OracleBinary":
        case "Oracle.DataAccess.Types.OracleBlob":
        case "Oracle.DataAccess.Types.OracleClob":
        case "Oracle.DataAccess.Types.OracleDate":
        case "Oracle.DataAccess.Types.OracleDecimal":
        case "Oracle.DataAccess.Types.OracleIntervalDS":
        case "Oracle.DataAccess.Types.OracleIntervalYM":
        case "Oracle.DataAccess.Types.OracleTimeStamp":
        case "Oracle.DataAccess.Types.OracleTimeStampTZ":
        case "Oracle.DataAccess.Types.OracleTimeStampLTZ":
        case "Oracle.DataAccess.Types.OracleString":
        case "Oracle.DataAccess.Types.OracleXmlType":
          return true;
        // Void is a valid return type only; for example ("System.Void", Input) returns false here
        // without being logged.
        case "System.Void":
          return dotnetDirection == ParameterDirection.ReturnValue;
      }
      // The nullable names are computed at runtime, so they cannot be case labels and are compared
      // one by one. Any match in plain or "&" form is accepted in every direction.
      if (string.Compare(dotnetTypeFullName, SysNullableChar, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableChar, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableByte, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableByte, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableSByte, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableSByte, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableInt16, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableInt16, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableUInt16, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableUInt16, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableInt32, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableInt32, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableUInt32, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableUInt32, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableInt64, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableInt64, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableUInt64, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableUInt64, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableSingle, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableSingle, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableDouble, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableDouble, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableDecimal, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableDecimal, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableDateTime, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableDateTime, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysNullableTimeSpan, StringComparison.InvariantCulture) == 0
        || string.Compare(dotnetTypeFullName, SysRefNullableTimeSpan, StringComparison.InvariantCulture) == 0) {
        return true;
      }
      // Only rejected names are logged, together with the direction that was asked about.
      OracleSVCDbg.WriteLine("Unsupported type: {0} {1}", dotnetTypeFullName, dotnetDirection);
      return false;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public OracleUILCLRMethod() : this(null, null) {
    }

    /// <summary>
    /// Create instance of OracleUILCLRMethod
    /// </summary>
    /// <param name="conn">embedded connection</param>
    /// <param name="odeVersion">current ODE version (all 4 numbers), same format as Global.DataAccessVersion not compatible ODE version</param>
    public OracleUILCLRMethod(OracleUILConn conn, string odeVersion) {
      m_methodData = new DeployMethodData();
      m_methodData.DeployMethod = false;
      // SYS is the default schema. GenerateSQL leaves the schema prefix off the wrapper name when
      // the connection role is SysDBA and the schema is still exactly "SYS".
      m_methodData.Schema = "SYS";
      // Starts as true. This class only stores the flag and returns it through HasDefaultValues.
      m_hasDefaultValues = true;

      m_dotnetMethodSignature = String.Empty;

      m_defaultTypeMapping = new Hashtable();
      m_typeToAPIName = new Hashtable();
      m_typeToConstant = new Hashtable();

      // method params, indexed by .NET type name
      m_inValidTypeMappings = new Hashtable();
      m_outValidTypeMappings = new Hashtable();
      m_inOutValidTypeMappings = new Hashtable();
      m_retValValidTypeMappings = new Hashtable();

      // Must come after the tables are created. It relies on Hashtable.Add, so running it twice on
      // the same instance would throw on duplicate keys.
      InitHashtables();

      m_conn = conn;
      m_odeVersion = odeVersion;
      // A null framework version keeps GenerateSQL on the 'VSVER=2005;' argument, whatever the ODE
      // version is.
      m_dotnetFrameworkVersion = null;
    }

    // Properties
    public OracleUILConn Conn {
      get { return m_conn; }
      set { m_conn = value; }
    }

    public bool HasDefaultValues {
      get { return m_hasDefaultValues; }
      set { m_hasDefaultValues = value; }
    }

    public bool Deploy {
      get { return m_methodData.DeployMethod; }
      set { m_methodData.DeployMethod = value; }
    }

    public string DotnetNamespaceName {
      get { return m_methodData.DotNetNamespaceName; }
      set { m_methodData.DotNetNamespaceName = value; }
    }

    public string DotnetClassName {
      get { return m_methodData.DotNetClassName; }
      set { m_methodData.DotNetClassName = value; }
    }

    public string DotnetMethodName {
      get { return m_methodData.DotNetMethodName; }
      set { m_methodData.DotNetMethodName = value; }
    }

    /// <summary>
    /// The value is parsed as an identifier, and the parsed name is stored in FormatIdentifier
    /// form. GenerateSQL compares this stored form exactly against "SYS" and against the
    /// connection's user id.
    /// </summary>
    public string SchemaName {
      get { return m_methodData.Schema; }
      set {
        string methodName;
        try {
          OracleUIVHelper.ParseIdentifier(value, out methodName, true);
        } catch (Exception e) {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILWizardLoader.SchemaName",
            string.Format("Exception when parsing Schema name {0}", value), 0, e);
          // A value that fails to parse is logged and dropped, so the previous schema stays in
          // place and the caller is not told.
          return;
        }

        m_methodData.Schema = OracleUIVHelper.FormatIdentifier(methodName);
      }
    }

    /// <summary>
    /// Uses the same parse, format and store steps as SchemaName. On a parse failure the exception
    /// is logged and the earlier method name is kept.
    /// </summary>
    public string OracleMethodName {
      get { return m_methodData.MethodName; }
      set {
        string methodName;
        try {
          OracleUIVHelper.ParseIdentifier(value, out methodName, true);
        } catch (Exception e) {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            "OracleUILWizardLoader.OracleMethodName",
            string.Format("Exception when parsing Schema name {0}", value), 0, e);
          return;
        }

        m_methodData.MethodName = OracleUIVHelper.FormatIdentifier(methodName);
      }
    }

    public DPYSEC Security {
      get { return m_methodData.Security; }
      set { m_methodData.Security = value; }
    }

    public string DotnetMethodSignature {
      get { return m_dotnetMethodSignature; }
      set { m_dotnetMethodSignature = value; }
    }

    /// <summary>
    /// The method counts as a function when slot 0 exists and its .NET type is anything other than
    /// System.Void. For example, an empty list gives false, slot 0 "System.Void" gives false, and
    /// slot 0 "System.Int32" gives true.
    /// </summary>
    public bool IsFunction {
      get {
        if (m_methodData.ParametersList.Count == 0) {
          return false;
        }
        // Slot 0 is the return slot. Its type is compared with Equals, so a null DotNetType here
        // would throw.
        string retValueType = m_methodData.ParametersList[0].DotNetType;
        if (retValueType.Equals("System.Void")) {
          return false;
        }
        return true;
      }
    }

    /// <summary>
    /// The count includes the return slot, so a method int F(int a) that was added fully reports 2.
    /// </summary>
    public int ParamCount {
      get { return m_methodData.ParametersList.Count; }
    }

    public string ODEVersion {
      get { return m_odeVersion; }
      set { m_odeVersion = value; }
    }

    public string DotnetFrameworkVersion {
      get { return m_dotnetFrameworkVersion; }
      set { m_dotnetFrameworkVersion = value; }
    }

    /// <summary>
    /// Add a method parameter
    /// </summary>
    /// <param name="dotnetParamName">.NET parameter name</param>
    /// <param name="dotnetParamTypeFullName">.NET parameter type</param>
    /// <param name="dotnetParamDirection"></param>
    public void AddParam(string dotnetParamName, string dotnetParamTypeFullName,  ParameterDirection dotnetParamDirection) {
           
      // strip off the trailing & of by-reference types
      if (dotnetParamTypeFullName.EndsWith("&")) {
        // Removes the by-reference marker so that the default-mapping lookup and the stored
        // DotNetType use the element type. For example "System.Int32&" becomes "System.Int32", and
        // the same key is later used for m_typeToConstant and the valid-type tables.
        dotnetParamTypeFullName = dotnetParamTypeFullName.Substring(0, dotnetParamTypeFullName.Length - 1);
      }
      // A type with no default mapping is still added, with an empty OracleType. Unlike the
      // bool-returning overload, this one neither rejects System.Void nor reports failure. The
      // caller therefore has to add the return slot first.
      String dotnetParamType = (string) m_defaultTypeMapping[dotnetParamTypeFullName];
      if (dotnetParamType == null) {
        dotnetParamType = String.Empty;
      }

      DeployParamData newParam = new DeployParamData();
      newParam.DotNetName = dotnetParamName;
      newParam.DotNetType = dotnetParamTypeFullName;
      newParam.DotNetDirection = dotnetParamDirection;

      // use the same name as the .NET Name
      newParam.OracleName = dotnetParamName;
      // The SQL type starts as the default mapping. SetParamOracleType can replace it later with
      // any entry from GetParamValidOracleTypes.
      newParam.OracleType = dotnetParamType;

      // Appends to the end of the list, so call order decides the positions. GenerateSQL emits the
      // Set calls in list order and reads out values back with GetXParamValue(i), where i is the
      // list index.
      m_methodData.ParametersList.Add(newParam);
    }

    /// <summary>
    /// These index-based accessors use list indices directly, so index 0 is the return slot and the
    /// first real argument is index 1.
    /// </summary>
    public string GetParamDotNetName(int index) {
      return m_methodData.ParametersList[index].DotNetName;
    }

    public string GetParamOracleName(int index) {
      return m_methodData.ParametersList[index].OracleName;
    }

    public string GetParamDotNetType(int index) {
      return m_methodData.ParametersList[index].DotNetType;
    }

    public string GetParamOracleType(int index) {
      return m_methodData.ParametersList[index].OracleType;
    }

    /// <summary>
    /// The name is passed through FormatIdentifier when the wrapper is generated. It is also
    /// compared, trimmed and upper-cased, against RETVAL when the local return variable is named.
    /// </summary>
    public void SetParamOracleName(int index, string paramOracleName) {
      m_methodData.ParametersList[index].OracleName = paramOracleName;
    }

    /// <summary>
    /// The value is used as a key into m_typeToAPIName when the body is built, and as the declared
    /// SQL type in the header. Values taken from GetParamValidOracleTypes are all keys of that
    /// table.
    /// </summary>
    public void SetParamOracleType(int index, string paramOracleType) {
      m_methodData.ParametersList[index].OracleType = paramOracleType;
    }

    public ParameterDirection GetParamDotNetDirection(int index) {
      return m_methodData.ParametersList[index].DotNetDirection;
    }

    /// <summary>
    /// Overwrites the DeployMethodData state through CopyTo and always reports true. The
    /// connection, the versions, the signature and HasDefaultValues live outside m_methodData and
    /// are left as they are.
    /// </summary>
    public bool LoadMethodState(DeployMethodData methodData) {
      methodData.CopyTo(ref m_methodData);
      return true;
    }

    /// <summary>
    /// Copies the current DeployMethodData state into the caller's instance. This is the reverse of
    /// LoadMethodState.
    /// </summary>
    public void SaveMethodState(ref DeployMethodData methodData) {
      m_methodData.CopyTo(ref methodData);
    }

    /// <summary>
    /// Returns an array of valid Oracle type names based on the dotnet type name of the given method param.
    /// The resulting array of Oracle type names does not contain the Ref Cursor outbinding, since MELTALIN.NET
    /// does not yet support it. 
    /// </summary>
    /// <param name="index">index should be within the bounds of the method params, or the result is undefined</param>
    /// <returns>Array of valid Oracle type names for the given param at index, the arrray might be empty</returns>
    public string[] GetParamValidOracleTypes(int index) {
      Hashtable typeMapping;

      // The direction selects the table. Any ParameterDirection value outside the four handled
      // cases gets an empty array.
      switch (GetParamDotNetDirection(index)) {
        case ParameterDirection.Input:
          typeMapping = m_inValidTypeMappings;
          break;
        case ParameterDirection.InputOutput:
          typeMapping = m_inOutValidTypeMappings;
          break;
        case ParameterDirection.Output:
          typeMapping = m_outValidTypeMappings;
          break;
        case ParameterDirection.ReturnValue:
          typeMapping = m_retValValidTypeMappings;
          break;
        default:
          return new string[0];
      }

      // The lookup uses the type as stored. Nullable types and System.Void have no entries with
      // choices in these tables, so they come back as empty arrays.
      String dotnetParamType = GetParamDotNetType(index);
      if (dotnetParamType == null) {
        return new string[0];
      }

      string[] paramTypes = (string[]) typeMapping[dotnetParamType];
      if (paramTypes == null) {
        return new string[0];
      }

      // Returns the array stored in the table, not a copy, so a caller that changes its elements
      // changes what later calls return.
      return paramTypes;
    }

    /// <summary>
    /// Convenience overload that always includes the method body, so its result goes through the
    /// database wrapping step.
    /// </summary>
    public String GenerateSQL(string libraryName, bool bOverwrite) {
      return GenerateSQL(libraryName, true, bOverwrite);
    }

    /// <summary>
    /// Builds "CREATE [OR REPLACE] FUNCTION|PROCEDURE name(args) [RETURN t]". With showMethodBody
    /// false it returns that specification unwrapped, without any database work. Otherwise it adds
    /// a body that clears, sets, executes and reads back DBMS_CLR parameters, then runs an
    /// anonymous block that wraps the text with DBMS_DDL.WRAP. It returns null when there is no
    /// return slot or the security level is not recognised, and an empty string when the database
    /// step throws.
    /// </summary>
    public String GenerateSQL(string libraryName, bool showMethodBody, bool bOverwrite) {
      string methodName = null;
      
      // With no entries there is not even a return slot to decide between FUNCTION and PROCEDURE,
      // so nothing is generated.
      if (m_methodData.ParametersList.Count == 0) {
        return null;
      }

      StringBuilder s = new StringBuilder(1024);
      // bOverwrite chooses CREATE OR REPLACE, which replaces an existing object of the same name,
      // over a plain CREATE.
      if (bOverwrite) {
        s.Append("CREATE OR REPLACE ");
      }
      else {
        s.Append("CREATE ");
      }

      if (IsFunction) {
        s.Append("FUNCTION ");
      }
      else {
        s.Append("PROCEDURE ");
      }

      // The schema prefix is left off when connected as SysDBA with schema "SYS", or with the
      // Default role when the user id equals the schema exactly. For example, user SCOTT deploying
      // into schema SCOTT gets the bare name, and every other case, including a null connection,
      // gets schema.name.
      if (m_conn != null && ((m_conn.Role == DBAPrivilegeType.SysDBA && m_methodData.Schema.Equals("SYS"))
        || (m_conn.Role == DBAPrivilegeType.Default && m_conn.OmoConn.UserID.Equals(m_methodData.Schema)))) {
          s.Append(OracleUIVHelper.FormatIdentifier(OracleMethodName));
      }
      else {
        s.Append(OracleUIVHelper.FormatIdentifier(m_methodData.Schema) + "." + OracleUIVHelper.FormatIdentifier(OracleMethodName));
      }

      int i;
      DeployParamData param;
      string paramName;
      string paramType;
      ParameterDirection dotnetParamDirection;
      string paramDirection;

      // An argument list is written only when there are arguments after the return slot. For
      // example, int F(int a, ref string b) with default types gives "(a BINARY_INTEGER, b IN OUT
      // VARCHAR2)", with both names passed through FormatIdentifier.
      if (m_methodData.ParametersList.Count > 1) {
        s.Append("(");
        for (i = 1; i < m_methodData.ParametersList.Count; i++) {
          param = m_methodData.ParametersList[i];
          paramName = OracleUIVHelper.FormatIdentifier(param.OracleName);
          paramType = param.OracleType;

          dotnetParamDirection = param.DotNetDirection;
          // Input gets no mode keyword, so PL/SQL's default IN applies. InputOutput gets IN OUT,
          // and every other direction, ReturnValue included, is written as OUT.
          switch (dotnetParamDirection) {
            case ParameterDirection.Input:
              paramDirection = String.Empty;
              break;
            case ParameterDirection.InputOutput:
              paramDirection = "IN OUT ";
              break;
            default:
              paramDirection = "OUT ";
              break;
          }
          s.Append(paramName + " " + paramDirection + paramType);
          // Adds a separator after every argument except the last.
          if (i < m_methodData.ParametersList.Count - 1) {
            s.Append(", ");
          }
        }

        s.Append(")");
      }

      string retValType = String.Empty;
      // The RETURN type comes from slot 0's SQL type, which AddParam set from the default mapping
      // unless SetParamOracleType(0, ...) changed it.
      if (IsFunction) {
        retValType = m_methodData.ParametersList[0].OracleType;
        s.Append(" RETURN " + retValType);
      }

      // Specification-only mode ends the header with a semicolon and returns the plain text,
      // without needing a connection.
      if (showMethodBody == false) { //create method with parameter definitions, without the body
        s.Append(";\n");
        return s.ToString();
      }

      // AUTHID CURRENT_USER makes the generated wrapper run with the privileges of whoever calls
      // it, not those of its owner.
      s.Append(" AUTHID CURRENT_USER");
      s.Append(" IS\n");
      s.Append("BEGIN\n");

      // The inner DECLARE block gives a place to declare the local return variable before the
      // calls.
      s.Append("  DECLARE\n");

      //See if we need the a return variable only if we actually have
      //an out/inout/retVal
      bool retOrOut = false;
      // Only argument slots are checked, since slot 0 is the return slot. A single non-Input
      // argument is enough to need the copy-back steps.
      for (i = 1; i < m_methodData.ParametersList.Count; i++) {
        if (m_methodData.ParametersList[i].DotNetDirection != ParameterDirection.Input) {
          retOrOut = true;
          break;
        }
      }

      string retValName = null;
      // A local return variable is declared only when a function also has OUT or IN OUT arguments.
      // The result has to be held while those values are copied back, and without such arguments
      // the body returns the Execute call directly.
      if (IsFunction) {
        if (retOrOut) {
          // create RETVAL type <retValType>;
          retValName = "RETVAL";
          // Picks a variable name that no argument uses, comparing trimmed, upper-cased names. For
          // example, with arguments named RETVAL and retval2, RETVAL collides, RETVAL2 collides,
          // and RETVAL3 is used. The counter i is reused here and is reset by the loops that
          // follow.
          i = 2;
          while (true) {
            bool collisionFound = false;
            for (int j = 1; j < m_methodData.ParametersList.Count; j++) {
              string paramName2 = m_methodData.ParametersList[j].OracleName;
              if (paramName2.Trim().ToUpper() == retValName) {
                collisionFound = true;
                break;
              }
            }
            if (!collisionFound) {
              break;
            }
            retValName = "RETVAL" + i;
            i++;
          }

          string retValType2;
          // A PL/SQL local variable of a character type needs a length, so VARCHAR2 and NVARCHAR2
          // get (4000) and CHAR and NCHAR get (2000). For example "VARCHAR2" is declared as
          // "VARCHAR2(4000)", and any other type is declared as written.
          switch (retValType) {
            case "VARCHAR2":
            case "NVARCHAR2":
              retValType2 = retValType + "(4000)";
              break;
            case "CHAR":
            case "NCHAR":
              retValType2 = retValType + "(2000)";
              break;
            default:
              retValType2 = retValType;
              break;
          }

          s.Append("    " + retValName + " " + retValType2 + ";\n");
        }
      }

      s.Append("  BEGIN\n");
      // Clears the DBMS_CLR parameter list before the Set calls so that each call of the wrapper
      // starts from an empty list.
      s.Append("    DBMS_CLR.ClearParameters;\n");

      // Go through the parameter to set method parameters
      for (i = 1; i < m_methodData.ParametersList.Count; i++) {
       
        // One Set call is emitted per argument, in list order. For argument a of type System.Int32
        // mapped to BINARY_INTEGER, this gives "DBMS_CLR.SetIntParam(a, DBMS_CLR.INPARAM,
        // DBMS_CLR.SYSTEM_INT);".
        param = m_methodData.ParametersList[i];

        // The call name comes from the argument's SQL type, while the constant on the next lookups
        // comes from its .NET type. The two can be chosen independently, as long as each is a key
        // of its table.
        methodName = (string)m_typeToAPIName[param.OracleType];

        string paramSetMethod = "DBMS_CLR.Set" + methodName + "Param";

        paramName = OracleUIVHelper.FormatIdentifier(param.OracleName);

        dotnetParamDirection = param.DotNetDirection;
        string constName = (string)m_typeToConstant[param.DotNetType];

        // This mapping matches the header: Input becomes INPARAM, InputOutput becomes INOUTPARAM,
        // and all other directions become OUTPARAM.
        switch (dotnetParamDirection) {
          case ParameterDirection.Input:
            paramDirection = "DBMS_CLR.INPARAM";
            break;
          case ParameterDirection.InputOutput:
            paramDirection = "DBMS_CLR.INOUTPARAM";
            break;
          default:
            paramDirection = "DBMS_CLR.OUTPARAM";
            break;
        }

        s.Append("    " + paramSetMethod + "(" + paramName + ", " + paramDirection + ", " + constName + ");\n");
      }
      

      // Call the method
      string method = String.Empty;
      // A function calls Execute<API>Function, named from slot 0's SQL type, so NUMBER gives
      // DBMS_CLR.ExecuteNumberFunction. The result is assigned to the return variable when
      // copy-back follows, or returned at once otherwise. A procedure calls
      // DBMS_CLR.ExecuteProcedure. The argument list for these calls is appended only after
      // security and VSVER are settled.
      if (IsFunction) {
        methodName = (string)m_typeToAPIName[m_methodData.ParametersList[0].OracleType];          
        method = "DBMS_CLR.Execute" + methodName + "Function";
        if (retOrOut) {
          s.Append("    " + retValName + " := " + method);
        }
        else {
          s.Append("    RETURN " + method);
        }
      }
      else {
        method = "DBMS_CLR.ExecuteProcedure";
        s.Append("    " + method);
      }

      // DPYSEC.Safe is emitted as DBMS_CLR.SAFE.
      string security = String.Empty;
      if (m_methodData.Security == DPYSEC.Safe) {
        security = "DBMS_CLR.SAFE";
      }
      else if (DPYSEC.External == m_methodData.Security) {
        security = "DBMS_CLR.EXTERNAL";
      }
      else if (DPYSEC.Unsafe == m_methodData.Security) {
        security = "DBMS_CLR.UNSAFE";
      }
      else {
        // Any other security value ends generation with null. The partly built text is discarded
        // and the database is not contacted.
        return null;
      }
      
      // VSVER is passed whenever an ODE version is known
      if (m_odeVersion.Equals(String.Empty) == false) {

        // The VSVER argument defaults to 2005. It takes the framework version instead when
        // CompareVersions ranks the ODE version at or above "11.2.0.1.1" and a framework version
        // other than "2.0" is set. A framework version of "2.0" or null keeps 'VSVER=2005;'.
        string VSVERLibValue = "'VSVER=2005;'";
        if (OracleUILHelper.CompareVersions(m_odeVersion, "11.2.0.1.1") >= 0 && m_dotnetFrameworkVersion != null && !m_dotnetFrameworkVersion.Equals("2.0")) {
          VSVERLibValue = "'VSVER=" + m_dotnetFrameworkVersion + ";'";
        }
          
        // The Execute arguments are: the library name with its quotes removed by
        // Utils.RemoveQuotes, namespace.class, the .NET method name, the security constant and
        // VSVER, in that order.
        s.Append("('" + Utils.RemoveQuotes(libraryName) + 
          "', '" + DotnetNamespaceName + "." + DotnetClassName + 
          "', '" + DotnetMethodName + 
          "', " + security + ", " + VSVERLibValue + ");\n");
      }
      else {
        // When the ODE version is empty, the same call is written without the VSVER argument.
        s.Append("('" + Utils.RemoveQuotes(libraryName) +
          "', '" + DotnetNamespaceName + "." + DotnetClassName +
          "', '" + DotnetMethodName +
          "', " + security + ");\n");
      }      

      if (retOrOut) {
        // Get methodOut/ByRef params
        for (i = 1; i < m_methodData.ParametersList.Count; i++) { 
          param = m_methodData.ParametersList[i];
          dotnetParamDirection = param.DotNetDirection;
          if (dotnetParamDirection == ParameterDirection.InputOutput ||
              dotnetParamDirection == ParameterDirection.Output) {
            methodName = (string) m_typeToAPIName[param.OracleType];
            method = "DBMS_CLR.Get" + methodName + "ParamValue";
            var formattedParamName = OracleUIVHelper.FormatIdentifier(param.OracleName);
            s.Append("    " + formattedParamName + " := " + method + "(" + i + ");\n");
          }
        }
      }

      // The held result is returned only after every out value has been copied back.
      if (retOrOut && IsFunction) {
        s.Append("    RETURN " + retValName + ";\n");
      }

      // Closes the inner block opened by DECLARE and BEGIN, then the outer body that begins after
      // IS.
      s.Append("  END;\n");
      s.Append("END;\n");

      //Wrap the DDL and return the new outclob
      string strSQL = "DECLARE\n" +
        "  c CLOB;\n" +
        "  outclob CLOB;\n" +
        "  len INTEGER;\n" +
        "  amount BINARY_INTEGER;\n" +
        "  offset INTEGER;\n" +
        "  charbuf VARCHAR2(32767);\n" +
        "  stringbuf VARCHAR2(32767);\n" +
        "  ddltab DBMS_SQL.VARCHAR2A;\n" +
        "  currindex BINARY_INTEGER;\n" +
        "  ddltabWrapped DBMS_SQL.VARCHAR2A;\n" +
        "  firstindex BINARY_INTEGER;\n" +
        "  lastindex BINARY_INTEGER;\n" +
        "BEGIN\n" +
        "  c := :CREATESQL;\n" +
        "  len := DBMS_LOB.GETLENGTH(c);\n" +
        "  stringbuf := NULL;\n" +
        "  currindex := 0;\n\n" +
        "  FOR offset IN 1..len LOOP\n" +
        "    amount := 1;\n" +
        "    DBMS_LOB.READ(c, amount, offset, charbuf);\n\n" +
        "    IF(stringbuf IS NULL) THEN\n" +
        "      stringbuf := charbuf;\n"+
        "    ELSE\n" +
        "      IF LENGTHB(charbuf) + LENGTHB(stringbuf) <= 32767 THEN\n" +
        "        stringbuf := stringbuf || charbuf;\n" +
        "      ELSE\n" +
        "        currindex := currindex + 1;\n"+
        "        ddltab(currindex) := stringbuf;\n" +
        "        stringbuf := charbuf;\n" +
        "      END IF;\n" +
        "    END IF;\n"+
        "  END LOOP;\n\n" +
        "  IF(NOT(stringbuf IS NULL)) THEN\n" +
        "    currindex := currindex + 1;\n" +
        "    ddltab(currindex) := stringbuf;\n" +
        "  END IF;\n\n" +
        "  ddltabWrapped := SYS.DBMS_DDL.WRAP(ddltab, 1, currindex);\n" +
        "  firstindex := ddltabWrapped.FIRST;\n" +
        "  lastindex := ddltabWrapped.LAST;\n" +
        "  dbms_lob.createtemporary(outclob, TRUE);\n" +
        "  FOR currindex IN firstindex..lastindex LOOP\n" +
        "    amount := LENGTH(ddltabWrapped(currindex));\n" +
        "    DBMS_LOB.WRITEAPPEND(outclob, amount, ddltabWrapped(currindex));\n" +
        "  END LOOP;\n" +
        " :CREATESQLWRAPPED := outclob;\n" +
        "END;\n";

      // The anonymous block above reads :CREATESQL one character at a time and groups the
      // characters into chunks of at most 32767 bytes, measured with LENGTHB so that multibyte
      // characters count at their full size. It stores the chunks in a VARCHAR2A table, wraps them
      // with DBMS_DDL.WRAP, and appends the wrapped pieces to a temporary CLOB bound to
      // :CREATESQLWRAPPED.
      string ddlOut = String.Empty;
      DbCommand omoComm = null;
      object paramValue = null;

      DbParameter omoParam = null;
      // This step dereferences m_conn without a null check, so a method body can only be generated
      // after Conn has been set.
      DbProvider omoProv = DbProvider.GetInstance(m_conn.MeltalinConn);
      try {
        omoComm = omoProv.CreateDbProviderCommand(string.Empty, m_conn.MeltalinConn);            

        omoComm.CommandText = strSQL;
        omoComm.Parameters.Clear();

        string paramVal = s.ToString();

        // Opens the connection only when it is not already open, and this method does not close it
        // again. The debug environment is changed only around Open itself.
        if (m_conn.MeltalinConn.State != ConnectionState.Open) {
          // Set debug environment variables before MeltalinConn.Open() if needed
          OracleUILGlobal.SetOraDebugEnv(null);
          try {
            m_conn.MeltalinConn.Open();
          } finally {
            // Always reset debug environment variables when done, even if an exception occurred.
            OracleUILGlobal.RestoreOraDebugEnv();
          }
        }

        // The generated DDL goes into a temporary CLOB that is bound as input under the name
        // CREATESQL. That name has to match the :CREATESQL placeholder in the block.
        paramValue = omoProv.CreateOracleClob(m_conn.MeltalinConn);
        omoProv.AppendToClob(paramValue, paramVal.ToCharArray(), 0, paramVal.Length);

        omoComm.Parameters.Add(omoProv.CreateDbProviderParameter("CREATESQL", "Clob",
          paramValue, ParameterDirection.Input));

        // An output CLOB parameter receives the wrapped text. Its name has to match
        // :CREATESQLWRAPPED in the block.
        omoParam = omoProv.CreateDbProviderParameter("CREATESQLWRAPPED", "Clob",
          ParameterDirection.Output);
        omoComm.Parameters.Add(omoParam);

        OracleUILHelper.ExecuteNonQuery(omoComm);
        // The input CLOB is closed and disposed once the block has run. The output CLOB is read
        // into a string and then closed and disposed in the same way.
        omoProv.CloseClob(paramValue);
        omoProv.DisposeClob(paramValue);
        paramValue = omoParam.Value;
        // When no output value comes back, ddlOut stays the empty string.
        if (paramValue != null) {
          ddlOut = omoProv.GetClobValue(paramValue);
          omoProv.CloseClob(paramValue);
          omoProv.DisposeClob(paramValue);
        }
      } catch (Exception ex) {
        // Any exception from opening, binding, executing or reading is logged and swallowed. The
        // method then returns whatever ddlOut held, which is the empty string unless the wrapped
        // text had already been read.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
        "OracleUILCLRWizard.GenerateSQL",
        "Exception when generating SQL statements in .NET Deployment Wizard", 0, ex);
      } finally {
        // The command is disposed on both the success and the failure path. The connection itself
        // is left as it is.
        if (omoComm != null) {
          omoComm.Dispose();
        }
      }
      s = null; //release memory
      return ddlOut;
    }

    /// <summary>
    /// Fills the three lookup tables and the four direction tables. Hashtable.Add throws on a
    /// repeated key, so each key occurs once per table and the method can only run once per
    /// instance.
    /// </summary>
    private void InitHashtables() {

      // These are the default SQL types used by both AddParam overloads. Small integers map to
      // BINARY_INTEGER, while UInt32, the 64-bit integers and the floating types map to NUMBER.
      // For example, System.Single gives NUMBER, which later selects SetNumberParam.
      m_defaultTypeMapping.Add("System.Byte", "BINARY_INTEGER");
      m_defaultTypeMapping.Add("System.Byte[]", "BLOB");
      m_defaultTypeMapping.Add("System.Char", "VARCHAR2");
      m_defaultTypeMapping.Add("System.Char[]", "VARCHAR2");
      m_defaultTypeMapping.Add("System.DateTime", "DATE");
      m_defaultTypeMapping.Add("System.Decimal", "NUMBER");
      m_defaultTypeMapping.Add("System.Double", "NUMBER");
      m_defaultTypeMapping.Add("System.Int16", "BINARY_INTEGER");
      m_defaultTypeMapping.Add("System.Int32", "BINARY_INTEGER");
      m_defaultTypeMapping.Add("System.Int64", "NUMBER");
      m_defaultTypeMapping.Add("System.SByte", "BINARY_INTEGER");
      m_defaultTypeMapping.Add("System.Single", "NUMBER");
      m_defaultTypeMapping.Add("System.String", "VARCHAR2");
      m_defaultTypeMapping.Add("System.TimeSpan", "INTERVAL DAY TO SECOND");
      m_defaultTypeMapping.Add("System.UInt16", "BINARY_INTEGER");
      m_defaultTypeMapping.Add("System.UInt32", "NUMBER");
      m_defaultTypeMapping.Add("System.UInt64", "NUMBER");

      // Nullable keys are computed the same way as the static fields and are added in both plain
      // and "&" forms. The bool-returning AddParam keeps the "&" on type names, so it needs the
      // second form.
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Char]", true).FullName, "VARCHAR2");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Char]&", true).FullName, "VARCHAR2");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Byte]", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Byte]&", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.SByte]", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.SByte]&", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Int16]", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Int16]&", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.UInt16]", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.UInt16]&", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Int32]", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Int32]&", true).FullName, "BINARY_INTEGER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.UInt32]", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.UInt32]&", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Int64]", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Int64]&", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.UInt64]", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.UInt64]&", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Single]", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Single]&", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Double]", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Double]&", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Decimal]", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.Decimal]&", true).FullName, "NUMBER");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.DateTime]", true).FullName, "DATE");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.DateTime]&", true).FullName, "DATE");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.TimeSpan]", true).FullName, "INTERVAL DAY TO SECOND");
      m_defaultTypeMapping.Add(System.Type.GetType("System.Nullable`1[System.TimeSpan]&", true).FullName, "INTERVAL DAY TO SECOND");
      
      // Oracle.DataAccess types map to their matching SQL types. OracleBinary defaults to BLOB,
      // and OracleString to VARCHAR2.
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleBFile", "BFILE");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleBinary", "BLOB");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleBlob", "BLOB");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleClob", "CLOB");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleDate", "DATE");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleDecimal", "NUMBER");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleIntervalDS", "INTERVAL DAY TO SECOND");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleIntervalYM", "INTERVAL YEAR TO MONTH");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleTimeStamp", "TIMESTAMP");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleTimeStampTZ", "TIMESTAMP WITH TIME ZONE");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleTimeStampLTZ", "TIMESTAMP WITH LOCAL TIME ZONE");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleString", "VARCHAR2");
      m_defaultTypeMapping.Add("Oracle.DataAccess.Types.OracleXmlType", "XMLTYPE");

      // Several SQL types share one call-name fragment: BINARY_INTEGER and PLS_INTEGER both give
      // Int, BINARY_FLOAT, FLOAT and REAL give Float, and ROWID and UROWID give Rowid. Hashtable
      // keys compare case-sensitively, so lookups need these exact upper-case spellings.
      m_typeToAPIName.Add("BINARY_INTEGER", "Int");
      m_typeToAPIName.Add("PLS_INTEGER", "Int");
      m_typeToAPIName.Add("BINARY_FLOAT", "Float");
      m_typeToAPIName.Add("FLOAT", "Float");
      m_typeToAPIName.Add("REAL", "Float");
      m_typeToAPIName.Add("BINARY_DOUBLE", "Double");
      m_typeToAPIName.Add("NUMBER", "Number");
      m_typeToAPIName.Add("VARCHAR2", "Varchar");
      m_typeToAPIName.Add("CHAR", "Char");
      m_typeToAPIName.Add("NVARCHAR2", "NVarChar");
      m_typeToAPIName.Add("NCHAR", "NChar");
      m_typeToAPIName.Add("CLOB", "Clob");
      m_typeToAPIName.Add("NCLOB", "NClob");
      m_typeToAPIName.Add("BFILE", "BFile");
      m_typeToAPIName.Add("BLOB", "Blob");
      m_typeToAPIName.Add("DATE", "Date");
      m_typeToAPIName.Add("LONG", "Long");
      m_typeToAPIName.Add("LONG RAW", "LongRaw");
      m_typeToAPIName.Add("RAW", "Raw");
      m_typeToAPIName.Add("ROWID", "Rowid");
      m_typeToAPIName.Add("UROWID", "Rowid");
      m_typeToAPIName.Add("TIMESTAMP", "Timestamp");
      m_typeToAPIName.Add("TIMESTAMP WITH TIME ZONE", "TimestampTZ");
      m_typeToAPIName.Add("TIMESTAMP WITH LOCAL TIME ZONE", "TimestampLTZ");
      m_typeToAPIName.Add("INTERVAL DAY TO SECOND", "IntervalDS");
      m_typeToAPIName.Add("INTERVAL YEAR TO MONTH", "IntervalYM");
      m_typeToAPIName.Add("XMLTYPE", "XmlType");

      // Constants are keyed by .NET type. A nullable type and its "&" form share one constant, for
      // example both Int32 nullable forms give DBMS_CLR.SYSTEM_NULLABLE_INT.
      m_typeToConstant.Add("System.Byte", "DBMS_CLR.SYSTEM_BYTE");
      m_typeToConstant.Add("System.Byte[]", "DBMS_CLR.SYSTEM_BYTEARRAY");
      m_typeToConstant.Add("System.Char", "DBMS_CLR.SYSTEM_CHAR");
      m_typeToConstant.Add("System.Char[]", "DBMS_CLR.SYSTEM_CHARARRAY");
      m_typeToConstant.Add("System.DateTime", "DBMS_CLR.SYSTEM_DATETIME");
      m_typeToConstant.Add("System.Decimal", "DBMS_CLR.SYSTEM_DECIMAL");
      m_typeToConstant.Add("System.Double", "DBMS_CLR.SYSTEM_DOUBLE");
      m_typeToConstant.Add("System.Int16", "DBMS_CLR.SYSTEM_SHORT");
      m_typeToConstant.Add("System.Int32", "DBMS_CLR.SYSTEM_INT");
      m_typeToConstant.Add("System.Int64", "DBMS_CLR.SYSTEM_LONG");
      m_typeToConstant.Add("System.SByte", "DBMS_CLR.SYSTEM_SBYTE");
      m_typeToConstant.Add("System.Single", "DBMS_CLR.SYSTEM_FLOAT");
      m_typeToConstant.Add("System.String", "DBMS_CLR.SYSTEM_STRING");
      m_typeToConstant.Add("System.TimeSpan", "DBMS_CLR.SYSTEM_TIMESPAN");
      m_typeToConstant.Add("System.UInt16", "DBMS_CLR.SYSTEM_USHORT");
      m_typeToConstant.Add("System.UInt32", "DBMS_CLR.SYSTEM_UINT");
      m_typeToConstant.Add("System.UInt64", "DBMS_CLR.SYSTEM_ULONG");

      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Char]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_CHAR");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Char]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_CHAR");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Byte]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_BYTE");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Byte]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_BYTE");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.SByte]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_SBYTE");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.SByte]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_SBYTE");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Int16]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_SHORT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Int16]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_SHORT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.UInt16]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_USHORT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.UInt16]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_USHORT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Int32]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_INT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Int32]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_INT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.UInt32]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_UINT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.UInt32]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_UINT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Int64]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_LONG");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Int64]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_LONG");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.UInt64]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_ULONG");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.UInt64]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_ULONG");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Single]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_FLOAT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Single]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_FLOAT");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Double]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_DOUBLE");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Double]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_DOUBLE");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Decimal]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_DECIMAL");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.Decimal]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_DECIMAL");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.DateTime]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_DATETIME");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.DateTime]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_DATETIME");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.TimeSpan]", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_TIMESPAN");
      m_typeToConstant.Add(System.Type.GetType("System.Nullable`1[System.TimeSpan]&", true).FullName, "DBMS_CLR.SYSTEM_NULLABLE_TIMESPAN");

      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleBFile", "DBMS_CLR.ORACLE_BFILE");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleBinary", "DBMS_CLR.ORACLE_BINARY");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleBlob", "DBMS_CLR.ORACLE_BLOB");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleClob", "DBMS_CLR.ORACLE_CLOB");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleDate", "DBMS_CLR.ORACLE_DATE");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleDecimal", "DBMS_CLR.ORACLE_DECIMAL");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleIntervalDS", "DBMS_CLR.ORACLE_INTERVALDS");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleIntervalYM", "DBMS_CLR.ORACLE_INTERVALYM");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleTimeStamp", "DBMS_CLR.ORACLE_TIMESTAMP");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleTimeStampTZ", "DBMS_CLR.ORACLE_TIMESTAMPTZ");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleTimeStampLTZ", "DBMS_CLR.ORACLE_TIMESTAMPLTZ");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleString", "DBMS_CLR.ORACLE_STRING");
      m_typeToConstant.Add("Oracle.DataAccess.Types.OracleXmlType", "DBMS_CLR.ORACLE_XMLTYPE");

      // Each table gets its own freshly built arrays, so changing one direction's list does not
      // affect another.
      InitValidTypesHashTable(m_inValidTypeMappings, ParameterDirection.Input);
      InitValidTypesHashTable(m_inOutValidTypeMappings, ParameterDirection.InputOutput);
      InitValidTypesHashTable(m_outValidTypeMappings, ParameterDirection.Output);
      InitValidTypesHashTable(m_retValValidTypeMappings, ParameterDirection.ReturnValue);
    }

    
    /// <summary>
    /// Creates hashtables to contain the Mapping of dotnet types to valid Oracle types. The Keys
    /// to the Hashtables are the .NET params, stored in String format because the well known
    /// Dotnet types are not accessible from the design package.
    /// </summary>
    void InitValidTypesHashTable(Hashtable ht, ParameterDirection dir) {
      // Each entry lists the SQL types offered for a .NET type. GetParamValidOracleTypes returns
      // these arrays as they are, order included.
      ht.Add("System.Byte", new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2", "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "INTERVAL YEAR TO MONTH", "NUMBER"});
      // Only Input slots of System.Byte[] offer BFILE. The InputOutput, Output and ReturnValue
      // tables get the same list without it.
      if (dir == ParameterDirection.Input) {
        ht.Add("System.Byte[]",
          new string[] {"BFILE", "BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "BLOB", "DATE", "INTERVAL DAY TO SECOND", "INTERVAL YEAR TO MONTH", "RAW", "LONG RAW", "NUMBER", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP WITH TIME ZONE"});
      } else {
        ht.Add("System.Byte[]",
          new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "BLOB", "DATE", "INTERVAL DAY TO SECOND", "INTERVAL YEAR TO MONTH", "RAW", "LONG RAW", "NUMBER", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP WITH TIME ZONE"});
      }
      ht.Add("System.Char",
        new string[] {"BINARY_INTEGER", "CHAR", "CLOB", "INTERVAL DAY TO SECOND", "INTERVAL YEAR TO MONTH", "LONG", "NCHAR", "NCLOB", "NUMBER", "NVARCHAR2", "PLS_INTEGER", "VARCHAR2", "XMLTYPE"});
      ht.Add("System.Char[]",
        new string[] {"CHAR", "CLOB", "DATE", "INTERVAL DAY TO SECOND", "INTERVAL YEAR TO MONTH", "LONG", "NCHAR", "NCLOB", "NVARCHAR2", "ROWID", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP WITH TIME ZONE", "UROWID", "VARCHAR2", "XMLTYPE"});
      ht.Add("System.DateTime",
        new string[] {"CHAR", "CLOB", "DATE", "LONG", "NCHAR", "NCLOB", "NVARCHAR2", "NUMBER", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP WITH TIME ZONE", "VARCHAR2"});
      ht.Add("System.Decimal",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "BINARY_INTEGER", "CHAR", "CLOB", "FLOAT", "LONG", "NCHAR", "NCLOB", "NVARCHAR2", "NUMBER", "PLS_INTEGER", "REAL", "VARCHAR2"});
      ht.Add("System.Double",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "BINARY_INTEGER", "CHAR", "CLOB", "FLOAT", "LONG", "NCHAR", "NCLOB", "NVARCHAR2", "NUMBER", "PLS_INTEGER", "REAL", "VARCHAR2"});
      ht.Add("System.Int16",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2","LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "INTERVAL YEAR TO MONTH", "NUMBER"});
      ht.Add("System.Int32",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2", "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "INTERVAL YEAR TO MONTH", "NUMBER"});
      ht.Add("System.Int64",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2", "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "INTERVAL YEAR TO MONTH", "NUMBER"});
      ht.Add("System.SByte",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2", "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "NUMBER"});
      ht.Add("System.Single",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2", "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "NUMBER"});
      ht.Add("System.String",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2", "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2",
          "DATE", "INTERVAL DAY TO SECOND", "INTERVAL YEAR TO MONTH", "NUMBER", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE",
          "TIMESTAMP WITH TIME ZONE", "UROWID", "ROWID", "XMLTYPE"});
      // System.TimeSpan offers a single choice, which matches its default mapping.
      ht.Add("System.TimeSpan", new string[] {"INTERVAL DAY TO SECOND"});
      ht.Add("System.UInt16",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2", "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "NUMBER"});
      ht.Add("System.UInt32",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2", "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "NUMBER"});
      ht.Add("System.UInt64",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2", "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "NUMBER"});
      // The Oracle.DataAccess types offer narrower lists, mostly the SQL types of the same family,
      // for example OracleBinary gives BLOB, RAW and LONG RAW.
      ht.Add("Oracle.DataAccess.Types.OracleBFile", new string[] { "BFILE" });
      ht.Add("Oracle.DataAccess.Types.OracleBinary", new string[] { "BLOB", "RAW", "LONG RAW" });
      ht.Add("Oracle.DataAccess.Types.OracleBlob", new string[] { "BLOB" });
      ht.Add("Oracle.DataAccess.Types.OracleClob", new string[] { "CLOB", "NCLOB", "XMLTYPE" });
      ht.Add("Oracle.DataAccess.Types.OracleDate", new string[] { "DATE", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP WITH TIME ZONE" });
      ht.Add("Oracle.DataAccess.Types.OracleDecimal", new string[] { "BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "NUMBER" });
      ht.Add("Oracle.DataAccess.Types.OracleIntervalDS", new string[] { "INTERVAL DAY TO SECOND" });
      ht.Add("Oracle.DataAccess.Types.OracleIntervalYM", new string[] { "INTERVAL YEAR TO MONTH" });
      ht.Add("Oracle.DataAccess.Types.OracleString",
        new string[] {"BINARY_DOUBLE", "BINARY_FLOAT", "FLOAT", "REAL", "BINARY_INTEGER", "PLS_INTEGER", "CHAR", "VARCHAR2",
            "LONG", "CLOB", "NCHAR", "NCLOB", "NVARCHAR2", "CLOB", "NCLOB",
            "DATE", "INTERVAL DAY TO SECOND", "INTERVAL YEAR TO MONTH", "NUMBER", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE",
            "TIMESTAMP WITH TIME ZONE", "UROWID", "ROWID", "XMLTYPE"});
      ht.Add("Oracle.DataAccess.Types.OracleTimeStamp", new string[] { "DATE", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP WITH TIME ZONE" });
      ht.Add("Oracle.DataAccess.Types.OracleTimeStampTZ", new string[] { "DATE", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP WITH TIME ZONE" });
      ht.Add("Oracle.DataAccess.Types.OracleTimeStampLTZ", new string[] { "DATE", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP WITH TIME ZONE" });
      ht.Add("Oracle.DataAccess.Types.OracleXmlType", new string[] { "XMLTYPE" });
      
      // System.Void is present with an empty array, so a procedure's return slot offers no SQL
      // types to choose from.
      ht.Add("System.Void", new string[] {});
    }

    /// <summary>
    /// Joins namespace, class and method with dots, and leaves out the namespace and its dot when
    /// the namespace is empty. For example, namespace "" with class C and method M gives "C.M".
    /// </summary>
    public string GetDisplayName() {
      StringBuilder displayName = new StringBuilder();
      if (DotnetNamespaceName.Length > 0) {
        displayName.Append(DotnetNamespaceName).Append(".");
      }
      displayName.Append(DotnetClassName).Append(".").Append(DotnetMethodName);
      return displayName.ToString();
    }

    /// <summary>
    /// This method is used to add parameters, it returns true or false to indicate success or not
    /// use of this method is discouraged, use the overloaded version which take in a Dotnet param name, Dotnet
    /// param type and a Dotnet param direction as inputs
    /// 
    /// It uses a hashtable to check if Dotnet param type is supported by the CLR wizard. If the
    /// Dotnet type is empty, it does not performe any inserts and returns false. 
    /// It is up to the consumer of this class to decide whether this value is significant. 
    /// The consumer could just look for nonzero count of params and assume that parameters
    /// that didnt match were not added, or alert the user his params are invalid
    /// </summary>
    /// <param name="projType">Project Type of the project. Parameters of type void are not added for VB Projects</param>
    /// <param name="dotnetName">name of the param, not processed in any way just added to list of named params</param>
    /// <param name="dotnetType">name (as received from the .NET interface) of the type</param>
    /// <param name="dotnetDirection">ParameterDirection object</param>
    /// <returns>true if the parameter was added to the list of params</returns>
    public bool AddParam(OracleVsProjType projType, string dotnetName, string dotnetType, ParameterDirection dotnetDirection) {
      // Returns false without adding anything when the type is empty, when a C# project supplies
      // the name "?", or when System.Void arrives after the first entry. Otherwise the parameter
      // is always appended. The result is true only when a default SQL type was found, or when the
      // type is System.Void.
      bool retVal = false;
      if (dotnetType.Length == 0) {
        return retVal;
      }

      // A C# project entry named "?" is skipped before anything else is checked.
      if (OracleVsProjType.CSPROJECT == projType &&
        dotnetName.CompareTo("?") == 0) // happens only in c#
      {
        return retVal;
      }

      // false if it has at least one parameter.
      bool bFirst = ((0 == m_methodData.ParametersList.Count) ? true : false);

      // No param for void in VB method.
      string dotnetType2 = dotnetType;
      // System.Void is accepted only as the first entry, where it becomes the return slot of a
      // procedure. A later void entry is dropped and the method returns false.
      if ((!bFirst) && (dotnetType2.CompareTo("System.Void") == 0)) {
        return retVal;
      }

      DeployParamData newParam = new DeployParamData();
      // The slot is appended before the type check, so an unmapped type stays in the list even
      // though the method returns false. For example, "System.Guid" is added with an empty
      // OracleType.
      m_methodData.ParametersList.Add(newParam);

      newParam.DotNetName = dotnetName;
      newParam.DotNetType = dotnetType2;
      newParam.DotNetDirection = dotnetDirection;

      // Unlike the other overload, this one does not strip "&". A by-reference nullable name
      // therefore matches its "&" key, while a name such as "System.Int32&" finds no default type.
      string oracleType = dotnetType2;
      string oracleType2 = string.Empty;

      if (m_defaultTypeMapping.ContainsKey(oracleType)) {
        oracleType2 = (string)m_defaultTypeMapping[oracleType];
      }

      if (oracleType2 == null) {
        oracleType2 = string.Empty;
      }

      newParam.OracleType = oracleType2;

      // An empty SQL type is a failure for every type except System.Void. A void return slot
      // legitimately has no SQL type, so it counts as success.
      if (oracleType2.Length == 0 && oracleType.CompareTo("System.Void") != 0) {
        return retVal;
      }

      retVal = true;

      return retVal;
    }
  }
}
