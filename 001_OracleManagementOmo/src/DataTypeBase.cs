using System; 
using System.Data;

namespace Oracle.Management.Omo
{
  /// <summary>Representation of a field, column or cast source/target as 
  /// a data type class.
  /// </summary>
  public abstract partial class DataTypeBase
  {

    #region Constructor

    /// <summary>Constructor of base data type used by other data types.</summary>
    /// <param name="preserveCase">Specifies whether the case of a NamedDBObject should be preserved or upper cased.</param>
    /// <param name="mutable">Whether this data type should be mutable or not</param> 
    protected DataTypeBase(bool preserveCase, bool mutable)
    {
      m_preserveCase = preserveCase;
      m_mutable = mutable;
      // Init is virtual and runs here, before any derived constructor body, so an override must
      // not depend on fields the derived constructor sets.
      Init();
    }

    #endregion

    #region Attributes

    //Error code raised when a read-only data type is modified
    private const Int32 ReadOnlyObjectErrorCode = -1457;

    //Whether to preserve name case or not
    internal bool m_preserveCase;

    //Delegate notified before the data type is altered
    internal ObjectAltered m_objAltDelegate;

    //Whether this data type should be mutable or not.
    protected bool m_mutable;
    
    //Size of the data type
    protected decimal m_size;

    //Precision of the data type
    protected decimal m_precision;

    //Scale of the data type
    protected decimal m_scale;

    //The type of data represented as ADO.NET DbType
    protected DbType m_dbType;
    
    //User defined data type name
    protected String m_userDefinedType;

    //Order schema for user defined data type
    protected String m_typeSchema;

    //Create time of UDT
    protected DateTime m_createTime;

    //Type of length sematics
    protected LengthSemantics m_semantics;

    //Character set used by DataTyeBase CHAR
    protected string m_charSetName;

    //Whether size has been changed by user or not
    protected Boolean m_sizeChanged;

    #endregion

    #region Methods

    protected void CopyBaseData(DataTypeBase tmpObj)
    {
      // m_mutable, m_createTime and the two default flags are not copied. The copy also shares the
      // same alteration delegate, so changes to either object notify the same listener.
      tmpObj.m_size = m_size;
      tmpObj.m_precision = m_precision;
      tmpObj.m_scale = m_scale;
      tmpObj.m_typeSchema = m_typeSchema;
      tmpObj.m_userDefinedType = m_userDefinedType;
      tmpObj.m_dbType = m_dbType;
      tmpObj.m_semantics = m_semantics;
      tmpObj.m_charSetName = m_charSetName;
      tmpObj.m_preserveCase = m_preserveCase;
      tmpObj.m_sizeChanged = m_sizeChanged;

      tmpObj.m_objAltDelegate = m_objAltDelegate;
    }

    /// <summary>
    /// Character set, case preservation and the default-precision and default-scale flags are not
    /// compared. Two types differing only in those count as equal.
    /// </summary>
    protected bool Equals(DataTypeBase tmpObject)
    {
      if (m_dbType != tmpObject.m_dbType ||
          m_size != tmpObject.m_size ||
          m_precision != tmpObject.m_precision ||
          m_scale != tmpObject.m_scale ||
          m_userDefinedType != tmpObject.m_userDefinedType ||
          m_typeSchema != tmpObject.m_typeSchema ||
          m_semantics != tmpObject.m_semantics)
        return false;

      return true;
    }

    // Register for the delegate.
    internal void RegisterDelegate(ObjectAltered objAltDelegate)
    {
      m_objAltDelegate = objAltDelegate;
    }

    // Unregister for the object.
    internal void UnRegisterDelegate()
    {
      m_objAltDelegate = null;
    }

    // Re-Creates the object.
    internal virtual void ReInitialize()
    {
    }

    // Default internal initialization
    internal virtual void Init()
    {
      m_size = 0;
      m_precision = 0;
      m_scale = 0;
      m_dbType = DbType.Decimal;
      m_userDefinedType = String.Empty;
      m_typeSchema = String.Empty;
      m_semantics = LengthSemantics.Default;
      m_charSetName = String.Empty;
      // Resets the default flags as well, so these match their field initializers even if Init is
      // called again later.
      m_precsionDefault = true;
      m_scaleDefault = true;
      m_sizeChanged = false;
    }

    protected abstract void SetPrecisionScaleDefaults 
                                        (bool setPrecisionDef, bool setScaleDef);

    #endregion

    #region Data Type Attributes

    //True if this data type should use default values
    protected bool m_precsionDefault = true;
    
    //True if this data type should use default values
    protected bool m_scaleDefault = true;

    /// <summary>Indicates whether default precision is used or not.</summary>
    public bool IsDefaultPrecision
    {
      get 
      {
        return m_precsionDefault; 
      }
      set
      {
        if (!m_mutable)
        {
          throw new OmoException(ReadOnlyObjectErrorCode);
        }
        if(m_precsionDefault != value)
        {
          // Every setter notifies the delegate before the field changes, and only when the value
          // actually differs, so the listener still sees the old state.
          if(m_objAltDelegate != null)
            m_objAltDelegate();
          
          m_precsionDefault = value;
          // Derived types receive the new precision flag together with the current scale flag.
          SetPrecisionScaleDefaults(value, m_scaleDefault);
        }
      }
    }

    /// <summary>Indicates whether default scale is used or not.</summary>
    public bool IsDefaultScale
    {
      get 
      {
        return m_scaleDefault; 
      }
      set
      {
        if (!m_mutable)
        {
          throw new OmoException(ReadOnlyObjectErrorCode);
        }
        if(m_scaleDefault != value)
        {
          if (m_objAltDelegate != null)
            m_objAltDelegate();

          m_scaleDefault = value;
          SetPrecisionScaleDefaults(m_precsionDefault, value);
        }
      }
    }

    /// <summary>Specifies the size of the data type.</summary>
	  public decimal Size
	  {
		  get
		  {
        return m_size;
      } 
		  set
		  {
        if (!m_mutable)
        {
          throw new OmoException(ReadOnlyObjectErrorCode);
        }
        if (m_size != value)
        {
          if (m_objAltDelegate != null)
            m_objAltDelegate();

          m_size = value;
          // The flag stays set even if the size is later changed back to its original value.
          m_sizeChanged = true;
        }
		  }
	  }

    /// <summary>Specifies the precision of the data type.</summary>
    public decimal Precision
    {
      get
      {
        return m_precision;
      }
      set
      {
        if (!m_mutable)
        {
          throw new OmoException(ReadOnlyObjectErrorCode);
        }
        if (m_precision != value)
        {
          if (m_objAltDelegate != null)
            m_objAltDelegate();

          m_precision = value;
        }
      }
    }

    /// <summary>Specifies the scale of the data type.</summary>
    public decimal Scale
    {
      get
      {
        return m_scale;
      }
      set
      {
        if (!m_mutable)
        {
          throw new OmoException(ReadOnlyObjectErrorCode);
        }
        if (m_scale != value)
        {
          if (m_objAltDelegate != null)
            m_objAltDelegate();

          m_scale = value;
        }
      }
    }

    /// <summary>Represents the type of data as an ADO.NET DbType.</summary>
    public System.Data.DbType DbType
    {
      get
      {
        return m_dbType;
      }
    }

    /// <summary>Specifies the user defined type name.</summary>
    public string UserDefinedType
    {
      get
      {
        return m_userDefinedType;
      }
      set
      {
        if (!m_mutable)
        {
          throw new OmoException(ReadOnlyObjectErrorCode);
        }
        string typeName;
        // Null is stored as the empty string. Other values are formatted for the database before
        // comparing, so a value that formats to the stored name raises no notification.
        if (value == null)
        {
           typeName= String.Empty;
        }
        else
        {
          typeName = Utils.DBFormattedString(value , m_preserveCase);
        }
        if (m_userDefinedType != typeName)
        {
          if (m_objAltDelegate != null)
            m_objAltDelegate();

          m_userDefinedType = typeName;
        }
      }
    }

    internal string InternalUserDefinedType
    {
      get
      {
        // Always quoted, even when empty. For example EMP_T gives "\"EMP_T\"", and an empty name
        // gives two quote characters.
        return "\"" + m_userDefinedType + "\"";
      }
      set
      {
        // Stores the value as given: no mutability check, no formatting and no alteration notice.
        m_userDefinedType = value;
      }
    }

    /// <summary>Specifies the schema of the user defined type.</summary>
    public string TypeSchema
    {
      get
      {
        return m_typeSchema;
      }
      set
      {
        if (!m_mutable)
        {
          throw new OmoException(ReadOnlyObjectErrorCode);
        }
        string schema;
        if (value == null)
        {
          schema = String.Empty;
        }
        else
        {
          schema = Utils.DBFormattedString(value , m_preserveCase);
        }

        if (m_typeSchema != schema)
        {
          if (m_objAltDelegate != null)
            m_objAltDelegate();
          
          m_typeSchema = schema;
        }
      }
    }

    internal bool SizeChanged
    {
      get
      {
        return m_sizeChanged;
      }
    }

    /// <summary>Specifies the length semantics for 10G and above databases.</summary>
    public LengthSemantics LengthSemantics
    {
      get
      {
        return m_semantics;
      }
      set
      {
        if (!m_mutable)
        {
          throw new OmoException(ReadOnlyObjectErrorCode);
        }
        if (m_semantics != value)
        {
          if (m_objAltDelegate != null)
            m_objAltDelegate();

          m_semantics = value;
        }
      }
    }

    //Character set name of the data type
    internal string CharacterSet
    {
      get
      {
        return m_charSetName;
      }
      set
      {
        // Unlike the public setters, this ignores m_mutable and does not map null to the empty
        // string before formatting.
        string charSetName = value;
        charSetName = Utils.DBFormattedString(charSetName, m_preserveCase);

        if (m_charSetName != charSetName)
        {
          if (m_objAltDelegate != null)
            m_objAltDelegate();

          m_charSetName = charSetName;
        }
      }
    }

    //True if this data type should be mutable
    internal bool Mutable
    {
      get 
      { 
        return m_mutable; 
      }
      set 
      { 
        // Lets the library switch a data type between read-only and editable after construction.
        m_mutable = value; 
      }
    }

    #endregion
  }
}
