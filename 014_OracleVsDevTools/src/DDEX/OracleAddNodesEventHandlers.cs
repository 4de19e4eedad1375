/*
 * Holds the plain state objects the data-view node handlers pass around: a node to refresh, the
 * identity of an object being added, paging over long object lists, and per-collection refresh
 * flags. Paging state is a window of StartIndex up to an exclusive EndIndex over a list whose size
 * may be unknown. All windows share one static settings object, whose page size is read once from
 * the current user's registry and may be saved back. Collection flags sit in one object per
 * collection kind; callers reach them by object-type or collection-type name through reflection
 * over property attributes, and the name maps are built on first lookup.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Pairs a hierarchy accessor with the item id of one node; the constructor is the only place the
  /// two fields are set here.
  /// </summary>
  internal class OracleRefreshNodeEventArgs
  {
    #region Constructor

    public OracleRefreshNodeEventArgs(DataViewHierarchyAccessor dva, int itemId)
    {
      m_vDva = dva;
      m_vItemId = itemId;
    }

    #endregion

    #region Fields

    internal DataViewHierarchyAccessor m_vDva;
    internal int m_vItemId;

    #endregion
  }

  /// <summary>
  /// Describes one database object by type, name, schema, parent and id; only ObjectType gets a
  /// starting value, so the string properties stay null until assigned.
  /// </summary>
  internal class OracleAddNodeItem
	{
  	public OracleAddNodeItem()
    {
      m_vObjectType = OracleProviderTypes.UnknownType;
    }

    #region Properties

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
    
    #endregion

    #region Protected fields

    protected OracleProviderTypes m_vObjectType;

    protected string m_vObjectName;

    protected string m_vObjectSchema;

    protected string m_vObjectParent;

    protected uint m_vObjectID;

    #endregion

    #region Public fields

    /// <summary>
    /// These public fields are not set by the constructor, so they stay null and 0 until a caller
    /// fills them.
    /// </summary>
    public DataViewHierarchyAccessor m_vViewHierarchyAccessor;

    public int m_vNodeId;

    #endregion
  }

  /// <summary>
  /// Page size starts at 200 and keeps that value unless Load finds a readable registry value.
  /// </summary>
  internal class OracleObjectsNavigationConstants
  {
    protected uint m_vNavigationPageSize = 200;

    public OracleObjectsNavigationConstants()
      : base()
    {
    }

    public void Load()
    {
      // OpenSubKey opens the key read-only and returns null when the key does not exist, which
      // leaves the current page size unchanged.
      using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName))
      {
        if (subKey != null)
        {
          try
          {
            // When the value is absent, GetValue returns its default argument true; "True" then
            // fails UInt32.Parse and the empty catch keeps the current size. A parsed value goes
            // through the setter, so 5000 becomes 2000.
            NavigationPageSize = UInt32.Parse(subKey.GetValue("Navigation Page Size", true).ToString());
          }
          catch { }
        }
      }
    }

    public void Save()
    {
      // CreateSubKey opens the key for writing, creating it if needed; Load reads the value back
      // through ToString and UInt32.Parse.
      using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName))
      {
        if (subKey != null)
        {
          subKey.SetValue("Navigation Page Size", NavigationPageSize);
        }
      }
    }

    /// <summary>
    /// The setter caps the value at 2000, so 2500 is stored as 2000, but sets no lower bound: 0 is
    /// stored as given.
    /// </summary>
    public uint NavigationPageSize
    {
      get
      {
        return m_vNavigationPageSize;
      }
      set
      {
        //Hard coded maximum limit
        if (value > 2000)
        {
          m_vNavigationPageSize = 2000;
        }
        else
        {
          m_vNavigationPageSize = value;
        }
      }
    }
  }

  /// <summary>
  /// Each Move method reads the page size again from the shared settings, so a change there takes
  /// effect on the next move. Every move ends by recomputing HasNext and HasPrevious.
  /// </summary>
  internal class OracleObjectsNavigationStatus
  {
  	/// <summary>
  	/// The field initializer for s_vNavigationConstants runs before this body. The body runs before
  	/// the first instance exists, so the m_vEndIndex initializer already sees the loaded page size.
  	/// </summary>
  	static OracleObjectsNavigationStatus()
    {
      //When loaded for the first time, lets read the setting to see if the user has defined anything specific.
      s_vNavigationConstants.Load();
    }

    public OracleObjectsNavigationStatus()
      : base()
    {
    }

    /// <summary>
    /// The new page starts where the old one ended. With page 200 and 450 elements, moving on from
    /// 200–400 gives 400–600; the end is capped to 450 and the start pulled back to 250, so a full
    /// last page shows.
    /// </summary>
    public void MoveNext()
    {
      int pageSize = (int)s_vNavigationConstants.NavigationPageSize;

      m_vStartIndex = m_vEndIndex;
      m_vEndIndex = m_vStartIndex + pageSize;

      // With an unknown count (-1) nothing is capped, and the window keeps moving forward.
      if (m_vElementCount != -1 && m_vEndIndex > m_vElementCount)
      {
        //If this happens, we have passed the last page, but since we dont know it yet,
        //we will just move to the last page.
        m_vEndIndex = m_vElementCount;
        m_vStartIndex = m_vEndIndex - pageSize;
        if (m_vStartIndex < 0)
          m_vStartIndex = 0;
      }

      UpdateHasNext_HasPrevious();
    }
    /// <summary>
    /// Steps back one page by ending where the current page starts. From 250–450 with page 200 it
    /// gives 50–250.
    /// </summary>
    public void MovePrevious()
    {
      int pageSize = (int)s_vNavigationConstants.NavigationPageSize;

      m_vEndIndex = m_vStartIndex;
      m_vStartIndex = m_vEndIndex - pageSize;

      //If this happens that means they are already on the first page,
      if (m_vStartIndex < 0)
      {
        m_vStartIndex = 0;
        m_vEndIndex = pageSize;
        //If this happens, we have passed the last page, but since we dont know it yet,
        //we will just move to the last page.
        if (m_vElementCount != -1 && m_vEndIndex > m_vElementCount)
          m_vEndIndex = m_vElementCount;
      }

      UpdateHasNext_HasPrevious();
    }
    /// <summary>
    /// Does nothing, not even a flag update, while the count is unknown. With 450 elements and page
    /// 200 it sets 250–450.
    /// </summary>
    public void MoveLast()
    {
      int pageSize = (int)s_vNavigationConstants.NavigationPageSize;

      if (m_vElementCount != -1)
      {
        m_vEndIndex = m_vElementCount;
        m_vStartIndex = m_vEndIndex - pageSize;
        if (m_vStartIndex < 0)
          m_vStartIndex = 0;

        UpdateHasNext_HasPrevious();
      }
    }

    /// <summary>
    /// The end is not capped by the element count here: with 50 elements the window becomes 0–200,
    /// and HasNext is false because 200 is not below 50.
    /// </summary>
    public void MoveFirst()
    {
      int pageSize = (int)s_vNavigationConstants.NavigationPageSize;

      m_vStartIndex = 0;
      m_vEndIndex = pageSize;
      UpdateHasNext_HasPrevious();
    }

    /// <summary>
    /// Centers a page on index. Index 500 with page 200 gives 400–600. Index 50 gives a start of
    /// -50, clamped to 0, so 0–200. Capping the end to the count does not move the start: with 550
    /// elements, index 500 gives 400–550.
    /// </summary>
    public void MoveToIndex(int index)
    {
      int pageSize = (int)s_vNavigationConstants.NavigationPageSize;

      m_vStartIndex = index - (pageSize / 2);
      if (m_vStartIndex < 0)
        m_vStartIndex = 0;

      m_vEndIndex = m_vStartIndex + pageSize;

      if (m_vElementCount != -1 && m_vEndIndex > m_vElementCount)
      {
        m_vEndIndex = m_vElementCount;
      }

      UpdateHasNext_HasPrevious();
    }

    public void UpdateHasNext_HasPrevious()
    {
      m_vHasPrevious = m_vStartIndex > 0;
      // With the count still -1, no end index is below it, so HasNext stays false until
      // ElementCount is set.
      m_vHasNext = m_vEndIndex < m_vElementCount;
    }

    public bool HasNext { get { return m_vHasNext;  } }
    public bool HasPrevious { get { return m_vHasPrevious; } }

    public int StartIndex { get { return m_vStartIndex; } }
    public int EndIndex { get { return m_vEndIndex; } }

    public int ElementCount
    {
      get
      {
        return m_vElementCount;
      }
      // Setting the count pulls an overrunning window back to a full last page. With window
      // 400–600, page 200 and a new count of 450, the window becomes 250–450. A window already
      // inside the new count is kept as it is.
      set
      {
        m_vElementCount = value;

        if (m_vEndIndex > m_vElementCount)
        {
          m_vEndIndex = m_vElementCount;
          m_vStartIndex = m_vEndIndex - (int)s_vNavigationConstants.NavigationPageSize;
          if (m_vStartIndex < 0)
            m_vStartIndex = 0;
        }
        this.UpdateHasNext_HasPrevious();
      }
    }

    public OracleObjectsNavigationRequestRefreshType NavigationRequestRefreshType
    {
      get
      {
        return m_vNavigationRefreshRequestType;
      }
      set
      {
        m_vNavigationRefreshRequestType = value;
      }
    }

    #region Internal fields

    internal bool m_vHasNext;
    internal bool m_vHasPrevious;
    internal int m_vStartIndex;
    /// <summary>
    /// The first window runs from 0 to the page size loaded by the static constructor.
    /// </summary>
    internal int m_vEndIndex = (int)s_vNavigationConstants.NavigationPageSize;
    internal int m_vElementCount = -1; // '-1' means unknow

    internal OracleObjectsNavigationRequestRefreshType m_vNavigationRefreshRequestType;

    /// <summary>
    /// One public static instance serves every navigation status, so changing its page size affects
    /// all of them.
    /// </summary>
    public static OracleObjectsNavigationConstants s_vNavigationConstants = new OracleObjectsNavigationConstants();

    #endregion
  }

  /// <summary>
  /// Holds two per-collection flags. RefreshCollectionFromDB can be read with effect only once per
  /// set.
  /// </summary>
  internal class OracleCollectionNodeProperties
  {
    #region Properties
  	public bool CollectionRetrieved
    {
      get
      {
        return m_vCollectionRetrieved;
      }
      set
      {
        m_vCollectionRetrieved = value;
      }
    }

    /// <summary>
    /// Reading this property returns the flag and clears it. After it is set to true, only the
    /// first reader sees true, so a read for logging or debugging uses up the request.
    /// </summary>
    public bool RefreshCollectionFromDB
    {
      get
      {
        bool bRetVal = m_vRefreshCollectionFromDB;
        m_vRefreshCollectionFromDB = false;
        return bRetVal;
      }
      set
      {
        m_vRefreshCollectionFromDB = value;
      }
    }

    #endregion

    #region Internal members

    bool m_vCollectionRetrieved;
    bool m_vRefreshCollectionFromDB;

    #endregion
  }

  /// <summary>
  /// Holds one flag object per collection kind. Each property carries an object-type attribute and
  /// a collection-type attribute, and the two lookup methods find properties by those attributes.
  /// The attribute order differs between properties but does not matter, because each lookup
  /// filters by attribute type.
  /// </summary>
  internal class OracleConnectionCollectionsProperties
  {
    #region Properties

    [OracleProviderCollectionType("Tables"),
    OracleProviderObjectType("Table")]
    public OracleCollectionNodeProperties TablesNodeProperties
    {
      get
      {
        return m_vTablesNodeProperties;
      }
      set
      {
        m_vTablesNodeProperties = value;
      }
    }

    [OracleProviderCollectionType("Views"),
    OracleProviderObjectType("View")]
    public OracleCollectionNodeProperties ViewsNodeProperties
    {
      get
      {
        return m_vViewsNodeProperties;
      }
      set
      {
        m_vViewsNodeProperties = value;
      }
    }

    [OracleProviderCollectionType("Procedures"),
    OracleProviderObjectType("Procedure")]
    public OracleCollectionNodeProperties ProceduresNodeProperties
    {
      get
      {
        return m_vProceduresNodeProperties;
      }
      set
      {
        m_vProceduresNodeProperties = value;
      }
    }

    [OracleProviderObjectType("Function"),
    OracleProviderCollectionType("Functions")]
    public OracleCollectionNodeProperties FunctionsNodeProperties
    {
      get
      {
        return m_vFunctionsNodeProperties;
      }
      set
      {
        m_vFunctionsNodeProperties = value;
      }
    }

    [OracleProviderCollectionType("Packages"),
    OracleProviderObjectType("Package")]
    public OracleCollectionNodeProperties PackagesNodeProperties
    {
      get
      {
        return m_vPackagesNodeProperties;
      }
      set
      {
        m_vPackagesNodeProperties = value;
      }
    }

    [OracleProviderCollectionType("Synonyms"),
    OracleProviderObjectType("Synonym")]
    public OracleCollectionNodeProperties SynonymsNodeProperties
    {
      get
      {
        return m_vSynonymsNodeProperties;
      }
      set
      {
        m_vSynonymsNodeProperties = value;
      }
    }

    [OracleProviderObjectType("Sequence"),
    OracleProviderCollectionType("Sequences")]
    public OracleCollectionNodeProperties SequencesNodeProperties
    {
      get
      {
        return m_vSequencesNodeProperties;
      }
      set
      {
        m_vSequencesNodeProperties = value;
      }
    }

    [OracleProviderObjectType("UserDataType"),
    OracleProviderCollectionType("UserDataTypes")]
    public OracleCollectionNodeProperties UDTsNodeProperties
    {
      get
      {
        return m_vUDTsNodeProperties;
      }
      set
      {
        m_vUDTsNodeProperties = value;
      }
    }

    [OracleProviderObjectType("JavaClass"),
    OracleProviderCollectionType("Java_Classes")]
    public OracleCollectionNodeProperties JavaClassesNodeProperties
    {
      get
      {
        return m_vJavaClassesNodeProperties;
      }
      set
      {
        m_vJavaClassesNodeProperties = value;
      }
    }

    [OracleProviderCollectionType("Assemblies"),
    OracleProviderObjectType("Assembly")]
    public OracleCollectionNodeProperties AssembliesNodeProperties
    {
      get
      {
        return m_vAssembliesNodeProperties;
      }
      set
      {
        m_vAssembliesNodeProperties = value;
      }
    }

    [OracleProviderObjectType("XMLSchema"),
    OracleProviderCollectionType("XML_Schemas")]
    public OracleCollectionNodeProperties XMLSchemasNodeProperties
    {
      get
      {
        return m_vXMLSchemasNodeProperties;
      }
      set
      {
        m_vXMLSchemasNodeProperties = value;
      }
    }

    [OracleProviderCollectionType("Roles"),
    OracleProviderObjectType("Role")]
    public OracleCollectionNodeProperties RolesNodeProperties
    {
      get
      {
        return m_vRolesNodeProperties;
      }
      set
      {
        m_vRolesNodeProperties = value;
      }
    }

    [OracleProviderObjectType("User"),
    OracleProviderCollectionType("Users")]
    public OracleCollectionNodeProperties UsersNodeProperties
    {
      get
      {
        return m_vUsersNodeProperties;
      }
      set
      {
        m_vUsersNodeProperties = value;
      }
    }

    [OracleProviderObjectType("Schema"),
    OracleProviderCollectionType("Schemas")]
    public OracleCollectionNodeProperties SchemasNodeProperties
    {
      get
      {
        return m_vSchemasNodeProperties;
      }
      set
      {
        m_vSchemasNodeProperties = value;
      }
    }

    [OracleProviderObjectType("Queue"),
    OracleProviderCollectionType("Queues")]
    public OracleCollectionNodeProperties QueuesNodeProperties
    {
      get
      {
        return m_vQueuesNodeProperties;
      }
      set
      {
        m_vQueuesNodeProperties = value;
      }
    }

    [OracleProviderCollectionType("QueueTables"),
    OracleProviderObjectType("QueueTable")]
    public OracleCollectionNodeProperties QueueTablesNodeProperties
    {
      get
      {
        return m_vQueueTablesNodeProperties;
      }
      set
      {
        m_vQueueTablesNodeProperties = value;
      }
    }

    [OracleProviderCollectionType("ADDMTasks"),
    OracleProviderObjectType("ADDMTask")]
    public OracleCollectionNodeProperties ADDMTasksNodeProperties
    {
      get
      {
        return m_vADDMTasksNodeProperties;
      }
      set
      {
        m_vADDMTasksNodeProperties = value;
      }
    }

    [OracleProviderObjectType("AWRSnapshot"),
    OracleProviderCollectionType("AWRSnapshots")]
    public OracleCollectionNodeProperties AWRSnapshotsNodeProperties
    {
      get
      {
        return m_vAWRSnapshotsNodeProperties;
      }
      set
      {
        m_vAWRSnapshotsNodeProperties = value;
      }
    }

    #endregion

    #region Internal members

    /// <summary>
    /// Every flag object is created here, so property reads and name lookups start out returning
    /// the same instance. The lookup maps store the instance present when they are built, so
    /// replacing one through a setter after the first lookup does not reach the map.
    /// </summary>
    OracleCollectionNodeProperties m_vTablesNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vViewsNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vProceduresNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vFunctionsNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vPackagesNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vSynonymsNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vSequencesNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vUDTsNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vJavaClassesNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vAssembliesNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vXMLSchemasNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vRolesNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vUsersNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vSchemasNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vQueuesNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vQueueTablesNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vADDMTasksNodeProperties = new OracleCollectionNodeProperties();
    OracleCollectionNodeProperties m_vAWRSnapshotsNodeProperties = new OracleCollectionNodeProperties();

    #endregion

    #region Methods

    /// <summary>
    /// The first call builds the map by reflection over this type's public properties. Each
    /// OracleProviderObjectTypeAttribute's ProviderObjectTypeName becomes a key for that property's
    /// current value, so "Table" maps to TablesNodeProperties. Later calls reuse the map.
    /// </summary>
    public OracleCollectionNodeProperties GetObjectTypeProperties(string objectTypeName)
    {
      OracleCollectionNodeProperties props = null;
      if (m_vObjectTypesProperties == null)
      {
        m_vObjectTypesProperties = new Dictionary<string, OracleCollectionNodeProperties>();
        OracleProviderObjectTypeAttribute vObjAttr;
        System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
        foreach (System.Reflection.PropertyInfo property in properties)
        {
          object[] attrs = property.GetCustomAttributes(typeof(OracleProviderObjectTypeAttribute), false);
          if (attrs == null || attrs.Length == 0)
            continue;

          foreach (object attr in attrs)
          {
            if ((vObjAttr = attr as OracleProviderObjectTypeAttribute) != null)
            {
              // If two properties carried the same name, the later one in reflection order would
              // replace the earlier entry.
              m_vObjectTypesProperties[vObjAttr.ProviderObjectTypeName] = (OracleCollectionNodeProperties)property.GetValue(this, null);
            }
          }
        }
      }

      // The dictionary uses the default ordinal, case-sensitive comparer. An unknown name throws
      // KeyNotFoundException and a null name throws ArgumentNullException; both are swallowed, so
      // the method returns null.
      try
      {
        props = m_vObjectTypesProperties[objectTypeName];
      }
      catch { }

      return props;
    }

    /// <summary>
    /// Works like GetObjectTypeProperties but reads OracleProviderCollectionTypeAttribute and keys
    /// on that attribute's ProviderObjectTypeName. It builds a separate map on first call, and
    /// unknown or null names also return null.
    /// </summary>
    public OracleCollectionNodeProperties GetCollectionTypeProperties(string collectionTypeName)
    {
      OracleCollectionNodeProperties props = null;
      if (m_vCollectionTypesProperties == null)
      {
        m_vCollectionTypesProperties = new Dictionary<string, OracleCollectionNodeProperties>();
        OracleProviderCollectionTypeAttribute vCollAttr;
        System.Reflection.PropertyInfo[] properties = this.GetType().GetProperties();
        foreach (System.Reflection.PropertyInfo property in properties)
        {
          object[] attrs = property.GetCustomAttributes(typeof(OracleProviderCollectionTypeAttribute), false);
          if (attrs == null || attrs.Length == 0)
            continue;

          foreach (object attr in attrs)
          {
            if ((vCollAttr = attr as OracleProviderCollectionTypeAttribute) != null)
            {
              m_vCollectionTypesProperties[vCollAttr.ProviderObjectTypeName] = (OracleCollectionNodeProperties)property.GetValue(this, null);
            }
          }
        }
      }

      try
      {
        props = m_vCollectionTypesProperties[collectionTypeName];
      }
      catch { }

      return props;
    }

    #endregion

    #region Internal fields

    /// <summary>
    /// Both maps stay null until the first call to their lookup method, which builds and keeps
    /// them.
    /// </summary>
    Dictionary<string, OracleCollectionNodeProperties> m_vObjectTypesProperties;
    Dictionary<string, OracleCollectionNodeProperties> m_vCollectionTypesProperties;

    #endregion
  }
}
