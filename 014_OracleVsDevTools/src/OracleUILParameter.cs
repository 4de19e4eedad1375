namespace Oracle.VsDevTools
{
  using System;

  using Omo = Oracle.Management.Omo;
  using OracleUIL   = Oracle.VsDevTools;

  /// <summary>
  /// OracleUILParameter class maintains data for procedure/function parameters
  /// </summary>
  internal sealed class OracleUILParameter
  {
    /// <summary>
     /// Is used for telling txt OUT parameter from IN one
     /// </summary>
     ///
    internal System.Data.ParameterDirection ParameterDirection { get { return m_paramDirection; } }

    string m_paramName;
    Omo.PLSQLType m_paramType;
    string        m_paramTypeName;
    System.Data.ParameterDirection m_paramDirection;
    string        m_paramDirectionName;

    /// <summary>
    /// Represents output value that is filled in after the SQL statement is processed.
    /// </summary>
    object m_paramOutValue;

    /// <summary>
    /// Represents input value that is assigned by user.
    /// </summary>
    object m_paramInValue;

    /// <summary>
    /// Represents the default value that is retrieved from the database.
    /// </summary>
    private object m_paramDefaultValue;

    /// <summary>
    /// Indicates if the default value should be used when binding.
    /// </summary>
    private bool m_useDefaultValueForBinding;

    /// <summary>
    /// Boolean member for indecating if this is a "RETURN" parameter
    /// </summary>
    bool          m_bReturnValue;
    bool          m_isRefCursor;
    bool          m_hasDefaultValue;


    /// <summary>
    /// Constructor for OracleUILParameter.
    /// Initialize OracleUILParameter's type and member variables.
    /// </summary>
    /// <param name="parameter">omo type of object</param>
    internal OracleUILParameter(Omo.Parameter parameter)
    {
      // The out value stays DBNull until a statement has filled it in.
      m_paramOutValue = DBNull.Value;
      m_paramName       = parameter.Name;
      m_paramDefaultValue = parameter.DefaultValue;
      // A value of -1 means the parameter has no row in the data grid.
      m_dataGridIndex = -1;
      m_hasDefaultValue = parameter.HasDefaultValue;
      m_paramType       = parameter.DataType.PLSQLType;

      // The case labels give the SQL spelling where the enum name differs, for example Double
      // becomes "DOUBLE PRECISION". For UserDefined, the name of the user-defined type is used.
      // AbstractRefCursor sets no name, so Type returns null for it.
      switch (m_paramType)
      {
        case Omo.PLSQLType.UserDefined:
          m_paramTypeName = ((Omo.DataTypeBase)parameter.DataType).UserDefinedType;
          break;
        case Omo.PLSQLType.LongRaw:
          m_paramTypeName = "LONG RAW";
          break;
        case Omo.PLSQLType.RefCursor:
          m_paramTypeName = "REF CURSOR";
          m_isRefCursor = true;
          break;

        case Omo.PLSQLType.AbstractRefCursor:
          m_isRefCursor = true;
          break;

        case Omo.PLSQLType.TimeWithTZ:
          m_paramTypeName = "TIME WITH TIME ZONE";
          break;

        case Omo.PLSQLType.TimestampUnconstrained:
          m_paramTypeName = "TIMESTAMP UNCONSTRAINED";
          break;
        case Omo.PLSQLType.TimestampLTZUnconstrained:
          m_paramTypeName = "TIMESTAMP WITH LOCAL TIME ZONE UNCONSTRAINED";
          break;
        case Omo.PLSQLType.TimestampWTZUnconstrained:
          m_paramTypeName = "TIMESTAMP WITH TIME ZONE UNCONSTRAINED";
          break;
        case Omo.PLSQLType.TimestampWithLocalTZ:
          m_paramTypeName = "TIMESTAMP WITH LOCAL TIME ZONE";
          break;
        case Omo.PLSQLType.TimestampWithTZ:
          m_paramTypeName = "TIMESTAMP WITH TIME ZONE";
          break;
        case Omo.PLSQLType.IntervalDS:
          m_paramTypeName = "INTERVAL DAY TO SECOND";
          break;
        case Omo.PLSQLType.IntervalYM:
          m_paramTypeName = "INTERVAL YEAR TO MONTH";
          break;
        case Omo.PLSQLType.IntervalDSUnconstrained:
          m_paramTypeName = "INTERVAL DAY TO SECOND UNCONSTRAINED";
          break;
        case Omo.PLSQLType.IntervalYMUnconstrained:
          m_paramTypeName = "INTERVAL YEAR TO MONTH UNCONSTRAINED";
          break;
        case Omo.PLSQLType.Double:
          m_paramTypeName = "DOUBLE PRECISION";
          break;
        default:
          m_paramTypeName = m_paramType.ToString();
          break;
      }

      m_paramDirection  = parameter.Direction;
      // For a return value, the name is replaced by a localized caption, so Name no longer holds
      // the database parameter name.
      switch (m_paramDirection)
      {
        case System.Data.ParameterDirection.Input:
          m_paramDirectionName = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInput);
          break;
        case System.Data.ParameterDirection.Output:
          m_paramDirectionName = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionOutput);
          break;
        case System.Data.ParameterDirection.InputOutput:
          m_paramDirectionName = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInputOutput);
          break;
        case System.Data.ParameterDirection.ReturnValue:
          m_paramDirectionName = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionReturnValue);
          m_paramName = OracleSVCRes.GetString(OracleRESStr.NodeCaptionReturnValue);
          m_bReturnValue  = true;
          break;
        default:
          // For an unexpected direction, the debug build asserts, while the name still falls back
          // to the Unknown text.
          OracleSVCDbg.Assert(false);
          m_paramDirectionName = OracleSVCRes.GetString(OracleRESStr.Unknown);
          break;
      }

      // A default is used for binding only on pure Input parameters. InputOutput parameters with
      // defaults start with it off, and callers may change it later.
      if (m_hasDefaultValue &&
        m_paramDirection == System.Data.ParameterDirection.Input)
      {
        m_useDefaultValueForBinding = true;
      }
    }

    private int m_dataGridIndex = -1;

    internal int DataGridIndex
    {
        get
        {
            return m_dataGridIndex;
        }
        set
        {
            m_dataGridIndex = value;
        }
    }

    /// <summary>
    /// Property gives a procedure name that the current OracleUILParameter represents.
    ///</summary>
    internal string Name
    {
      // This returns the parameter name, or the return-value caption when IsReturnValue is true.
      get { return m_paramName; }
    }

    /// <summary>
    /// Property gives a parameter type
    ///</summary>
    internal string Type
    {
      get { return m_paramTypeName; }
    }

    /// <summary>
    /// Property gives a parameter direction
    ///</summary>
    internal string Direction
    {
      get { return m_paramDirectionName; }
    }

    /// <summary>
    /// Property gives the parameter default value
    /// </summary>
    internal object DefaultValue
    { get { return m_paramDefaultValue; } }

    /// <summary>
    /// Tells whether or not this parameter represents 'RETURN'
    ///</summary>
    internal bool IsReturnValue
    {
      get { return m_bReturnValue; }
    }

    /// <summary>
    /// Set or get output value (filled in after a SQL statement is processed)
    /// </summary>
    internal object OutValue
    {
      get { return m_paramOutValue; }
      set { m_paramOutValue = value;  }
    }

    /// <summary>
    /// Set or get input value (assigned by user)
    /// </summary>
    internal object InValue
    {
      get { return m_paramInValue; }
      set { m_paramInValue = value; }
    }

    /// <summary>
    /// Indicates if the default value should be used when binding.
    /// </summary>
    internal bool UseDefaultValueForBinding
    {
      get { return m_useDefaultValueForBinding; }
      set { m_useDefaultValueForBinding = value; }
    }

    /// <summary>
    /// Indicates if the type is supported.
    /// </summary>
    internal bool IsSupportedType
    {
      get
      {
        // Stream, Array, BulkCollect and RecordType are never supported. Abstract objects, ref
        // cursors and user-defined types are supported only as Output or ReturnValue.
        switch (m_paramType)
        {
          case Omo.PLSQLType.Stream:
          case Omo.PLSQLType.Array:
          case Omo.PLSQLType.BulkCollect:
          case Omo.PLSQLType.RecordType:
            return false;
          // don't support input/inoutput of abstract objects, ref cursors and user defined types
          case Omo.PLSQLType.AbstractObject:
          case Omo.PLSQLType.AbstractRefCursor:
          case Omo.PLSQLType.RefCursor:
          case Omo.PLSQLType.UserDefined:
            if ((m_paramDirection == System.Data.ParameterDirection.Input) ||
              (m_paramDirection == System.Data.ParameterDirection.InputOutput))
              return false;
            break;
          default:
            return true;
        }
        // This is reached by the break above, for Output and ReturnValue directions.
        return true;
      }
    }

    internal bool IsRefCursor
    {
      get { return m_isRefCursor; }
    }

    internal bool HasDefaultValue
    {
      get { return m_hasDefaultValue; }
      // Changing this does not update UseDefaultValueForBinding, which is set once in the
      // constructor.
      set { m_hasDefaultValue = value; }
    }
  }
}
