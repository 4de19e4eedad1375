/*
 * A read-only property-grid object for a category node in the data view hierarchy. Connection and
 * Schema are read from the explorer connection node's property bag on each access, while Name and
 * Filtered come from the collection data object that InitializeDataObject pulls out of the node's
 * data object under the key "OracleObject". That step must have run before Name, Filtered,
 * GetClassName or GetComponentName are used. InitializeProperties hands every reflected property
 * descriptor to SetProperties and then hides BaseBrowseObject from the grid.
 */
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.ComponentModel;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderCategoriesViewBrowseObject : OracleProviderViewBrowseObject
  {
    /// <summary>
    /// Null until InitializeDataObject runs; every member that reads the collection name
    /// dereferences it.
    /// </summary>
    protected OracleProviderCollectionDataObject m_vCollectionDataObject;

    public OracleProviderCategoriesViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy)
      : this(itemId, hierarchy, null)
    {
    }

    public OracleProviderCategoriesViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
      : base(itemId, hierarchy, baseBrowseObject)
    {
    }

    [OracleCategory("Connection Category"), OracleDescription("Connection Description"), OracleDisplayName("Connection"),
      Browsable(true), ReadOnly(true)]
    public string ConnectionName
    {
      get
      {
        // A missing "Name" entry shows as an empty string rather than null.
        object nameObj = m_vDataViewHierarchy.ExplorerConnection.ConnectionNode.Object.Properties["Name"];
        return nameObj != null ? nameObj.ToString() : string.Empty;
      }
    }

    [OracleCategory("StrProperty_No_Category"), OracleDescription("StrProperty_Name_Description"), OracleDisplayName("StrProperty_Name_DisplayName"),
      Browsable(true), ReadOnly(true)]
    public string Name
    {
      get
      {
        return m_vCollectionDataObject.Name;
      }
    }

    [OracleCategory("StrProperty_No_Category"), OracleDescription("StrProperty_Filtered_Description"), OracleDisplayName("StrProperty_Filtered_DisplayName"),
      Browsable(true), ReadOnly(true)]
    public bool Filtered
    {
      get
      {
        return m_vCollectionDataObject.Filtered;
      }
    }

    [OracleCategory("StrProperty_No_Category"), OracleDescription("StrProperty_Owner_Description"), OracleDisplayName("StrProperty_Owner_DisplayName"),
      Browsable(true), ReadOnly(true)]
    public string Schema
    {
      get
      {
        // A direct cast: a null entry yields null, but a non-string value throws
        // InvalidCastException.
        return (string)m_vDataViewHierarchy.ExplorerConnection.ConnectionNode.Object.Properties["Schema"];
      }
    }

    protected override void InitializeProperties()
    {
      // Passing true skips any custom type descriptor, so only the properties declared by
      // reflection are collected.
      PropertyDescriptorCollection pdCol = TypeDescriptor.GetProperties(this, true);
      PropertyDescriptor[] properties = new PropertyDescriptor[pdCol.Count];
      if (pdCol.Count > 0)
      {
        pdCol.CopyTo(properties, 0);
      }
      // Set the attributes associated with a property
      SetProperties(properties);
      // Remove the properties from the browse object
      RemoveProperties(new string[] { "BaseBrowseObject" });
    }

    protected override void InitializeDataObject()
    {
      base.InitializeDataObject();
      // Reads m_vDataObject after the base step has run; the cast throws if the stored object is
      // of another type.
      m_vCollectionDataObject = (OracleProviderCollectionDataObject)m_vDataObject.Properties["OracleObject"];
    }

    /// <summary>
    /// Class and component name are both the collection name, so the grid header shows it in both
    /// places.
    /// </summary>
    public override string GetClassName()
    {
      return m_vCollectionDataObject.Name;
    }

    public override string GetComponentName()
    {
      return m_vCollectionDataObject.Name;
    }
  }
}
