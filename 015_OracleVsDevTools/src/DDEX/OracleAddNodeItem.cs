using Oracle.VsDevTools.DDEX_Interface;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
/// <summary>
/// Carries what is needed to add an object node to the tree: type, name, schema, parent and, for an
/// existing node, its ID.
/// </summary>
internal class OracleAddNodeItem
{
	protected OracleProviderTypes	m_vObjectType;
	protected string				m_vObjectName;
	protected string				m_vObjectSchema;
	protected string				m_vObjectParent;
    protected uint                  m_vObjectID;
    public DataViewHierarchyAccessor m_vViewHierarchyAccessor;
	public int m_vNodeId; 	

	/// <summary>
	/// Specifies the type of node
	/// </summary>
	public OracleProviderTypes ObjectType
	{
		get
		{
			return m_vObjectType;
		}
		set
		{
			m_vObjectType = value;
		}
	}

	/// <summary>
	/// Specifies the name of the object to be added
	/// </summary>
	public string ObjectName
	{
		get
		{
			return m_vObjectName;
		}
		set
		{
			m_vObjectName = value;
		}
	}

	public string ObjectSchema
	{
		get
		{
			return m_vObjectSchema;
		}
		set
		{
			m_vObjectSchema = value;
		}
	}

    public string ObjectParent
    {
        get
        {
            return m_vObjectParent;
        }
        set
        {
            m_vObjectParent = value;
        }
    }

    /// <summary>
    /// If the object has to be added to an exisiting node, this is the global ID
    /// of the object
    /// </summary>
    public uint ObjectID
    {
        get
        {
            return m_vObjectID;
        }
        set
        {
            m_vObjectID = value;
        }
    }

	/// <summary>
	/// Initializes the instance of the class
	/// </summary>
	public OracleAddNodeItem()
	{
		// The type starts as UnknownType until a caller sets it.
		m_vObjectType = OracleProviderTypes.UnknownType;
	}
} // class - OracleAddNodeItem
} // namespace Oracle.VsDevTools.DDEX
