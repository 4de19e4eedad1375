using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using Microsoft.Win32;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Instruments the Properties window for indiviually selected objects in
  /// an oracle server explorer category.
  /// </summary>
  internal class OracleProviderCategoriesViewBrowseObject : OracleProviderViewBrowseObject
  {
    // =========================================================================
    // Fields
    // =========================================================================
    protected OracleProviderCollectionDataObject m_vCollectionDataObject;
    
    // =========================================================================
    // Properties
    // =========================================================================
    [OracleDescription("Connection Description"),
    OracleDisplayName("Connection"),
    ReadOnly(true),
    OracleCategory("Connection Category"),
    Browsable(true)]
    public string ConnectionName
    {
      get
      {
        // Reads Name from the connection's root node. A missing value shows as an empty string
        // instead of null.
        object owner = m_vDataViewHierarchy.ExplorerConnection.ConnectionNode.Object.Properties["Name"];
        if (owner != null)
        {
          return owner.ToString();
        }

        return String.Empty;
      }
    }

    [OracleDisplayName("StrProperty_Name_DisplayName"),
    ReadOnly(true),
    OracleDescription("StrProperty_Name_Description"),
    OracleCategory("StrProperty_No_Category"),
    Browsable(true)]
    public string Name
    {
      get
      {
        // Valid only after InitializeDataObject has set the collection data object.
        return m_vCollectionDataObject.Name;
      }
    }

    [Browsable(true),
    OracleCategory("StrProperty_No_Category"),
    ReadOnly(true),
    OracleDisplayName("StrProperty_Filtered_DisplayName"),
    OracleDescription("StrProperty_Filtered_Description")]
    public bool Filtered
    {
      get
      {
        return m_vCollectionDataObject.Filtered;
      }
    }

    [ReadOnly(true),
    OracleCategory("StrProperty_No_Category"),
    OracleDisplayName("StrProperty_Owner_DisplayName"),
    OracleDescription("StrProperty_Owner_Description"),
    Browsable(true)]
    /**************************************************************************
      Purpose:  This action gets the schema name of the root node.
      Remarks:  This property is a read-only reference.
      Returns:  The schema name.
    **************************************************************************/
    public string Schema
    {
      get
      {
        // This is a direct cast, so a non-string Schema value throws InvalidCastException. A
        // missing value stays null.
        string owner = ((string)(m_vDataViewHierarchy.ExplorerConnection.ConnectionNode.Object.Properties["Schema"]));
        return owner;
      }
    }

    // =========================================================================
    // Constructors
    // =========================================================================
    /// <summary>
    /// The default constructor.
    /// </summary>
    public OracleProviderCategoriesViewBrowseObject(
      int itemId, IVsDataViewHierarchy hierarchy)
      : this(itemId, hierarchy, null)
    {
    }

    /// <summary>
    /// The single-argument constructor passes null for the base browse object.
    /// </summary>
    public OracleProviderCategoriesViewBrowseObject(
      int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject)
      : base(itemId, hierarchy, baseBrowseObject)
    {
    }
    
    // =========================================================================
    // Methods
    // =========================================================================
    /// <summary>
    /// Gets the property definitions from the metadata object loader, and
    /// provides the properties to the browse object.
    /// </summary>
    protected override void InitializeProperties()
    {
      // set available properties from discovered oracle server explorer node
      // information
      PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this, true);
      // The array is sized to the count so CopyTo fills it exactly. With no properties, an empty
      // array is passed on.
      PropertyDescriptor[] propertyArray =
        new PropertyDescriptor[properties.Count];
      if (properties.Count > 0)
      {
        properties.CopyTo(propertyArray, 0);
      }
      // GetProperties was called with true, which bypasses custom type descriptors. The list
      // therefore comes from this type's attributed public properties, and BaseBrowseObject is
      // then removed.
      SetProperties(propertyArray);

      // Remove unused base class properties
      RemoveProperties(new string[] { "BaseBrowseObject" });
    }

    /// <summary>
    /// Extracts the IDataObject from the IVsOraObject sited in the hierarchy.
    /// </summary>
    protected override void InitializeDataObject()
    {
      // call base version
      base.InitializeDataObject();
      // The OracleObject property must hold a collection data object, or this cast throws. If it
      // holds null, Name, GetClassName and GetComponentName throw later.
      m_vCollectionDataObject = (OracleProviderCollectionDataObject) m_vDataObject.Properties["OracleObject"];
    }

    /// <summary>
    /// Returns the name of the object.
    /// </summary>
    /// <returns>
    /// Returns the name of the object.
    /// </returns>
    public override string GetClassName()
    {
      // The class name and the component name are both the collection's name.
      return m_vCollectionDataObject.Name;
    }

    /// <summary>
    /// Returns the name of the object.
    /// </summary>
    /// <returns>
    /// Returns the name of the object.
    /// </returns>
    public override string GetComponentName()
    {
      return m_vCollectionDataObject.Name;
    }
  }
}
