using System;
using System.Collections;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Microsoft.Win32;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface;
namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Supported object types
  /// </summary>
  [Serializable()]
  internal class OracleProviderConnectionNodesVisibility : ICloneable, INotifyPropertyChanged, ISerializable
  {
    #region INotifyPropertyChanged Members

    /// <summary>
    /// Raised only by the property setters, and only when a value actually changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
    #region Fields
    /// <summary>
    /// Display names of the collections
    /// </summary>
    private static string[] s_vCollectionNodeNames = null;     // collection names

    /// <summary>
    /// Shared visibility settings.
    /// </summary>
    private static OracleProviderConnectionNodesVisibility s_vConnectionNodesVisibility;

    /// <summary>
    /// PropertyDescriptor filter for the class.
    /// </summary>
    private static Attribute[] s_vBrowsableAttributes = new Attribute[] {
          BrowsableAttribute.Yes
      };
    #endregion
    #region Public methods
    /// <summary>
    /// Get the static ConnectionNodesVisibility object.
    /// </summary>
    public static OracleProviderConnectionNodesVisibility ConnectionNodesVisibility
    {
      // Created on first access. The static constructor makes that access, so the shared instance
      // exists and holds its stored settings before any other static member runs.
      get
      {
        if (s_vConnectionNodesVisibility == null)
        {
          s_vConnectionNodesVisibility = new OracleProviderConnectionNodesVisibility();
        }
        return s_vConnectionNodesVisibility;
      }
    }
    /// <summary>
    /// Get the names of the collections as an array of display name strings.
    /// </summary>
    public static string[] CollectionNodeNames
    {
      // Built once and cached. It lists the display names of the browsable properties only, so
      // SchemasVisible is left out; that gives 16 names as the class stands.
      get
      {
        if (s_vCollectionNodeNames == null)
        {
          ArrayList vlstCollectionNodeNames = new ArrayList();

          // Collect the collection names as an array of strings
          foreach (PropertyDescriptor vPropertyDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes))
          {
            // Display names, not property names, are the keys used by serialization, ToString and
            // both string array conversions. Changing an OracleDisplayName value changes those
            // keys.
            vlstCollectionNodeNames.Add(vPropertyDescriptor.DisplayName);
          }

          // Collection the names into an array (there is no ArrayList.ToArray generic version
          s_vCollectionNodeNames = (string[])vlstCollectionNodeNames.ToArray(typeof(string));
        }
        return s_vCollectionNodeNames;
      }
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// The attribute argument becomes the DisplayName, which serves as this category's key
    /// everywhere except the registry.
    /// </summary>
    [OracleDisplayName("StrNodeCaptionTabCat")]
    public bool TablesVisible
    {
      set
      {
        // The equality check keeps PropertyChanged from firing on assignments that change nothing;
        // the other setters follow the same pattern.
        if (m_vTablesVisible != value)
        {
          m_vTablesVisible = value;
          OnPropertyValueChanged("TablesVisible");
        }
      }
      get
      {
        return m_vTablesVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionViewCat")]
    public bool ViewsVisible
    {
      set
      {
        if (m_vViewsVisible != value)
        {
          m_vViewsVisible = value;
          OnPropertyValueChanged("ViewsVisible");
        }
      }
      get
      {
        return m_vViewsVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionSProcCat")]
    public bool ProceduresVisible
    {
      set
      {
        if (m_vProceduresVisible != value)
        {
          m_vProceduresVisible = value;
          OnPropertyValueChanged("ProceduresVisible");
        }
      }
      get
      {
        return m_vProceduresVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionSFuncCat")]
    public bool FunctionsVisible
    {
      set
      {
        if (m_vFunctionsVisible != value)
        {
          m_vFunctionsVisible = value;
          OnPropertyValueChanged("FunctionsVisible");
        }
      }
      get
      {
        return m_vFunctionsVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionPkgCat")]
    public bool PackagesVisible
    {
      set
      {
        if (m_vPackagesVisible != value)
        {
          m_vPackagesVisible = value;
          OnPropertyValueChanged("PackagesVisible");
        }
      }
      get
      {
        return m_vPackagesVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionSynCat")]
    public bool SynonymsVisible
    {
      set
      {
        if (m_vSynonymsVisible != value)
        {
          m_vSynonymsVisible = value;
          OnPropertyValueChanged("SynonymsVisible");
        }
      }
      get
      {
        return m_vSynonymsVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionSeqCat")]
    public bool SequencesVisible
    {
      set
      {
        if (m_vSequencesVisible != value)
        {
          m_vSequencesVisible = value;
          OnPropertyValueChanged("SequencesVisible");
        }
      }
      get
      {
        return m_vSequencesVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionXMLDB")]
    public bool XMLDatabaseVisible
    {
      set
      {
        if (m_vXMLDatabaseVisible != value)
        {
          m_vXMLDatabaseVisible = value;
          OnPropertyValueChanged("XMLDatabaseVisible");
        }
      }
      get
      {
        return m_vXMLDatabaseVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionAQCat")]
    public bool AQVisible
    {
      set
      {
        if (m_vAQVisible != value)
        {
          m_vAQVisible = value;
          OnPropertyValueChanged("AQVisible");
        }
      }
      get
      {
        return m_vAQVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionJavaClassCat")]
    public bool JavaClassesVisible
    {
      set
      {
        if (m_vJavaClassesVisible != value)
        {
          m_vJavaClassesVisible = value;
          OnPropertyValueChanged("JavaClassesVisible");
        }
      }
      get
      {
        return m_vJavaClassesVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionCLRAsmCat")]
    public bool AssembliesVisible
    {
      set
      {
        if (m_vAssembliesVisible != value)
        {
          m_vAssembliesVisible = value;
          OnPropertyValueChanged("AssembliesVisible");
        }
      }
      get
      {
        return m_vAssembliesVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionUDTCat")]
    public bool UserDefinedTypesVisible
    {
      set
      {
        if (m_vUserDefinedTypesVisible != value)
        {
          m_vUserDefinedTypesVisible = value;
          OnPropertyValueChanged("UserDefinedTypesVisible");
        }
      }
      get
      {
        return m_vUserDefinedTypesVisible;
      }
    }
    [OracleDisplayName("StrNodeCaptionUserCat")]
    public bool UsersVisible
    {
      set
      {
        if (m_vUsersVisible != value)
        {
          m_vUsersVisible = value;
          OnPropertyValueChanged("UsersVisible");
        }
      }
      get
      {
        return m_vUsersVisible;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [Browsable(false)]
    public bool SchemasVisible
    {
      // Always true and not browsable, so it is never listed, stored, serialized or changed by the
      // conversions.
      get
      {
        return true;
      }
    }
    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionRoleCat")]
    public bool RolesVisible
    {
      set
      {
        if (m_vRolesVisible != value)
        {
          m_vRolesVisible = value;
          OnPropertyValueChanged("RolesVisible");
        }
      }
      get
      {
        return m_vRolesVisible;
      }
    }

    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionADDMTaskCat")]
    public bool ADDMTasksVisible
    {
      set
      {
        if (m_vADDMTasksVisible != value)
        {
          m_vADDMTasksVisible = value;
          OnPropertyValueChanged("ADDMTasksVisible");
        }
      }
      get
      {
        return m_vADDMTasksVisible;
      }
    }

    /// <summary>
    /// Visible?
    /// </summary>
    [OracleDisplayName("StrNodeCaptionAWRSnapshotCat")]
    public bool AWRSnapshotsVisible
    {
      set
      {
        if (m_vAWRSnapshotsVisible != value)
        {
          m_vAWRSnapshotsVisible = value;
          OnPropertyValueChanged("AWRSnapshotsVisible");
        }
      }
      get
      {
        return m_vAWRSnapshotsVisible;
      }
    }
    #endregion

    /// <summary>
    /// Static constructor; loads the stored visibility settings.
    /// </summary>
    static OracleProviderConnectionNodesVisibility()
    {
      // Runs before the first use of any static member. It creates the shared instance through
      // ConnectionNodesVisibility and fills it from the registry.
      ConnectionNodesVisibility.Load();
    }

    #region Fields
    /// <summary>
    /// Every category starts visible, and these defaults stand whenever the registry has no key or
    /// value for it. Adding a category means adding it here and also in Clone, CopyTo and the
    /// comparer.
    /// </summary>
    bool m_vTablesVisible = true;
    bool m_vViewsVisible = true;
    bool m_vProceduresVisible = true;
    bool m_vFunctionsVisible = true;
    bool m_vPackagesVisible = true;
    bool m_vSynonymsVisible = true;
    bool m_vSequencesVisible = true;
    bool m_vXMLDatabaseVisible = true;
    bool m_vAQVisible = true;
    bool m_vJavaClassesVisible = true;
    bool m_vAssembliesVisible = true;
    bool m_vUserDefinedTypesVisible = true;
    bool m_vUsersVisible = true;
    bool m_vRolesVisible = true;
    bool m_vADDMTasksVisible = true;
    bool m_vAWRSnapshotsVisible = true;
    #endregion
    /// <summary>
    /// Constructor.
    /// </summary>
    private OracleProviderConnectionNodesVisibility()
    {
    }

    /// <summary>
    /// Deserialization constructor
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    public OracleProviderConnectionNodesVisibility(SerializationInfo info, StreamingContext context) : 			this()
    {
      // Load the stored properties into this
      foreach (PropertyDescriptor vPropertyDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes))
      {
        // Every browsable display name must be present in info, or GetValue throws. The values
        // pass through the setters.
        vPropertyDescriptor.SetValue(this, info.GetValue(vPropertyDescriptor.DisplayName, typeof(bool)));
      }
    }

    /// <summary>
    /// Load visibility properties from EHR
    /// </summary>
    public void Load()
    {
      // Load the names of the various object types from the EHR
      string sRegistryKeyName = string.Format("{0}\\{1}", OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName, "NodesVisibility");
      // OpenSubKey returns null when the key has never been written, and the defaults are then
      // kept.
      using (RegistryKey vKey = Registry.CurrentUser.OpenSubKey(sRegistryKeyName))
      {
        // Load the current values to ensure that anything new is added
        PropertyDescriptorCollection vPropertyDescriptors = TypeDescriptor.GetProperties(this);

        // Load the current values from EHR, if any
        if (!(vKey == null))
        {
          // The names in this list are property names, and each must match a property here. An
          // unknown name makes the indexer return null, and the SetValue call then fails.
          foreach (string sPropertyName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
          {
            // A missing value reads as true. The value is parsed from its text, so "True" or
            // "False" in any case works, and anything else throws FormatException.
            vPropertyDescriptors[sPropertyName].SetValue(this, bool.Parse(vKey.GetValue(sPropertyName, true).ToString()));
          }
        }
      }
    }

    /// <summary>
    /// Save visibility properties to EHR
    /// </summary>
    public void Save()
    {
      // Save the names of the various object types to the EHR
      string sRegistryKeyName = string.Format("{0}\\{1}", OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName, "NodesVisibility");
      // CreateSubKey opens the key or creates it, so the first save works.
      using (RegistryKey vKey = Registry.CurrentUser.CreateSubKey(sRegistryKeyName))
      {
        // Save the current values to the EHR
        PropertyDescriptorCollection vPropertyDescriptors = TypeDescriptor.GetProperties(this);

        // Save the current values to EHR
        foreach (string sPropertyName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
        {
          // A boxed bool is written as its text, "True" or "False", which is what Load parses
          // back.
          vKey.SetValue(sPropertyName, vPropertyDescriptors[sPropertyName].GetValue(this));
        }
      }
    }

    /// <summary>
    /// Create a string array from a OracleConnectionNodesVisibility object
    /// </summary>
    /// <param name="cnv">OracleConnectionNodesVisibility object</param>
    /// <returns>Array of strings</returns>
    public static implicit operator string[](OracleProviderConnectionNodesVisibility cnv)
    {
      // Names come from the shared instance's descriptors, but values come from cnv. For example,
      // all visible except views gives 15 names.
      ArrayList vlstVisibleNames = new ArrayList();
      foreach (PropertyDescriptor vPropertyDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes))
      {
        if ((bool)vPropertyDescriptor.GetValue(cnv))
        {
          vlstVisibleNames.Add(vPropertyDescriptor.DisplayName);
        }
      }
      return (string[])vlstVisibleNames.ToArray(typeof(string));
    }
    /// <summary>
    /// Create a OracleConnectionNodesVisibility object from a string array or
    /// NULL.
    /// </summary>
    /// <param name="visibleCollections">Array of strings or NULL</param>
    /// <returns>OracleConnectionNodesVisibility object</returns>
    public static implicit operator OracleProviderConnectionNodesVisibility(string[] visibleCollections)
    {
      // Null or empty input yields every category visible, not none.
      OracleProviderConnectionNodesVisibility cnv = new OracleProviderConnectionNodesVisibility();

      // See if we have any visible names
      if ((visibleCollections != null) && (visibleCollections.Length > 0))
      {
        // We have visible names; initialise the connection properties as not-visible
        PropertyDescriptorCollection vPropertyDescriptors = TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes);
        foreach (PropertyDescriptor vPropertyDescriptor in vPropertyDescriptors)
        {
          // Any non-empty list starts from all hidden, so a list holding only unknown names hides
          // everything.
          vPropertyDescriptor.SetValue(cnv, false);
        }

        // Set each visible names as visible
        foreach (string sVisibleCollection in visibleCollections)
        {
          foreach (PropertyDescriptor vPropertyDescriptor in vPropertyDescriptors)
          {
            // This is a case-sensitive exact match against display names. Unknown names are
            // ignored, and duplicates just set the same flag again.
            if (String.Compare(sVisibleCollection, vPropertyDescriptor.DisplayName, false) == 0)
            {
              vPropertyDescriptor.SetValue(cnv, true);
              break;
            }
          }
        }
      }
      return cnv;
    }
    /// <summary>
    /// Create a string of comma-separated node names.
    /// </summary>
    /// <returns>String containing a comma-separated list of visible object types</returns>
    public override string ToString()
    {
      StringBuilder sbStr = new StringBuilder(128);
      foreach (PropertyDescriptor vPropertyDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes))
      {
        if ((bool)vPropertyDescriptor.GetValue(this))
        {
          sbStr.Append(vPropertyDescriptor.DisplayName);
          sbStr.Append(',');
        }
      }
      if (sbStr.Length > 0)
      {
        // Drops the trailing comma, so "A,B," becomes "A,B". With nothing visible the result is an
        // empty string.
        sbStr.Length -= 1;
      }
      return sbStr.ToString();
    }
    #region ICloneable implementation
    /// <summary>
    /// Create a deep copy of the ConnectionNodesVisibility
    /// </summary>
    /// <returns>Copy of this object</returns>
    public object Clone()
    {
      // Fields are copied directly, so no PropertyChanged fires and the copy starts with no
      // subscribers.
      return new OracleProviderConnectionNodesVisibility()
      {
        m_vTablesVisible = this.m_vTablesVisible,
        m_vViewsVisible = this.m_vViewsVisible,
        m_vProceduresVisible = this.m_vProceduresVisible,
        m_vFunctionsVisible = this.m_vFunctionsVisible,
        m_vPackagesVisible = this.m_vPackagesVisible,
        m_vSynonymsVisible = this.m_vSynonymsVisible,
        m_vSequencesVisible = this.m_vSequencesVisible,
        m_vXMLDatabaseVisible = this.m_vXMLDatabaseVisible,
        m_vAQVisible = this.m_vAQVisible,
        m_vJavaClassesVisible = this.m_vJavaClassesVisible,
        m_vAssembliesVisible = this.m_vAssembliesVisible,
        m_vUserDefinedTypesVisible = this.m_vUserDefinedTypesVisible,
        m_vUsersVisible = this.m_vUsersVisible,
        m_vRolesVisible = this.m_vRolesVisible,
        m_vADDMTasksVisible = this.m_vADDMTasksVisible,
        m_vAWRSnapshotsVisible = this.m_vAWRSnapshotsVisible
      };
    }
    #endregion
    /// <summary>
    /// Raise a property changed event
    /// </summary>
    /// <param name="propertyName">Name of the changed property</param>
    protected void OnPropertyValueChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    /// <summary>
    /// Copy to another ConnectionNodesVisibility
    /// </summary>
    /// <param name="cnv">ConnectionNodesVisibility to copy to</param>
    public void CopyTo(OracleProviderConnectionNodesVisibility cnv)
    {
      // Goes through the target's setters, so the target raises PropertyChanged for each value
      // that differs.
      cnv.TablesVisible = this.m_vTablesVisible;
      cnv.ViewsVisible = this.m_vViewsVisible;
      cnv.ProceduresVisible = this.m_vProceduresVisible;
      cnv.FunctionsVisible = this.m_vFunctionsVisible;
      cnv.PackagesVisible = this.m_vPackagesVisible;
      cnv.SynonymsVisible = this.m_vSynonymsVisible;
      cnv.SequencesVisible = this.m_vSequencesVisible;
      cnv.XMLDatabaseVisible = this.m_vXMLDatabaseVisible;
      cnv.AQVisible = this.m_vAQVisible;
      cnv.JavaClassesVisible = this.m_vJavaClassesVisible;
      cnv.AssembliesVisible = this.m_vAssembliesVisible;
      cnv.UserDefinedTypesVisible = this.m_vUserDefinedTypesVisible;
      cnv.UsersVisible = m_vUsersVisible;
      cnv.RolesVisible = this.m_vRolesVisible;
      cnv.ADDMTasksVisible = this.m_vADDMTasksVisible;
      cnv.AWRSnapshotsVisible = this.m_vAWRSnapshotsVisible;
    }

    #region ISerializable Members

    /// <summary>
    /// Serialization method
    /// </summary>
    /// <param name="info">The populated SerializationInfo object for the connection string</param>
    /// <param name="context">The destination context.</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // Set the dictionary value
      foreach (PropertyDescriptor vPropertyDescriptor in TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttributes))
      {
        // The keys are display names, matching what the deserialization constructor reads.
        info.AddValue(vPropertyDescriptor.DisplayName, (bool)vPropertyDescriptor.GetValue(this));
      }
    }

    #endregion

    /// <summary>
    /// Comparer class for OracleConnectionNodesVisibility objects.
    /// </summary>
    internal class OracleConnectionNodesVisibilityComparer : IComparer<OracleProviderConnectionNodesVisibility>
    {
      /// <summary>
      /// Shared comparer instance; it holds no state.
      /// </summary>
      public static OracleConnectionNodesVisibilityComparer s_vConnectionNodesVisibilityComparer = new OracleConnectionNodesVisibilityComparer();

      /// <summary>
      /// Constructor
      /// </summary>
      public OracleConnectionNodesVisibilityComparer()
      {
      }
      /// <summary>
      /// Compare the visibility settings of two OracleConnectionNodesVisibility objects.
      /// </summary>
      /// <param name="x">First OracleConnectionNodesVisibility object to compare</param>
      /// <param name="y">Second OracleConnectionNodesVisibility object to compare</param>
      /// <returns>0 if the visibility settings are identical; 1 otherwise</returns>
      public int Compare(OracleProviderConnectionNodesVisibility x, OracleProviderConnectionNodesVisibility y)
      {
        // Are they the same?
        if (!ReferenceEquals(x, y))
        {
          // Two nulls have already returned 0 through ReferenceEquals, so here one null counts as
          // different.
          if (x == null || y == null)
          {
            return 1;
          }

          // Must list every visibility field. A field left out here would make objects that differ
          // only in it compare equal.
          if ((x.m_vAQVisible != y.m_vAQVisible) ||
             (x.m_vAssembliesVisible != y.m_vAssembliesVisible) ||
             (x.m_vFunctionsVisible != y.m_vFunctionsVisible) ||
             (x.m_vJavaClassesVisible != y.m_vJavaClassesVisible) ||
             (x.m_vPackagesVisible != y.m_vPackagesVisible) ||
             (x.m_vProceduresVisible != y.m_vProceduresVisible) ||
             (x.m_vRolesVisible != y.m_vRolesVisible) ||
             (x.m_vSequencesVisible != y.m_vSequencesVisible) ||
             (x.m_vSynonymsVisible != y.m_vSynonymsVisible) ||
             (x.m_vTablesVisible != y.m_vTablesVisible) ||
             (x.m_vUserDefinedTypesVisible != y.m_vUserDefinedTypesVisible) ||
             (x.m_vUsersVisible != y.m_vUsersVisible) ||
             (x.m_vViewsVisible != y.m_vViewsVisible) ||
             (x.m_vXMLDatabaseVisible != y.m_vXMLDatabaseVisible) ||
             (x.m_vADDMTasksVisible != y.m_vADDMTasksVisible) ||
             (x.m_vAWRSnapshotsVisible != y.m_vAWRSnapshotsVisible))
          {
            // Only 0 or 1 is ever returned, so this tells equal from unequal but gives no
            // ordering.
            return 1;
          }
        }
        return 0;
      }

    }
  }
}
