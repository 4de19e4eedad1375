/*
 * Holds per-user on/off flags for which object categories appear under Oracle connection nodes.
 * The flags are read from a NodesVisibility subkey under the current-user registry hive and
 * written back to it. A shared instance is created and loaded on first access. Setters raise a
 * dirty flag only on a real change, and Save writes the values and then, if dirty, flags every
 * open Oracle connection's support object. Browsable properties, found through TypeDescriptor and
 * named by their display captions, drive the string-array conversions and ToString. A nested
 * comparer gives only equal (0) or different (1), and Clone copies all flags.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.VisualStudio.Data;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Text;
using Oracle.VsDevTools.DDEX_Interface;
using System.Resources;

namespace Oracle.VsDevTools.DDEX
{
  public class OracleConnectionNodesVisibility : ICloneable 
  {
    #region Static Members
    
    /// <summary>
    /// Display captions of the browsable properties, built once by CollectionNodeNames and never
    /// rebuilt afterwards.
    /// </summary>
    private static string[] s_vCollectionNodeNames = null;

    /// <summary>
    /// Used to determine which node captions are to be displayed in the 
    /// NodesVisibility page in the connection dialog. If the properties will have
    /// their <see cref="BrowsableAttribute.Yes">BrowsableAttribute</see>_Attribute.Yes set to true,
    /// they will be displayed.
    /// </summary>
    private static Attribute[] s_vBrowsableAttribute = 
          new Attribute[] { BrowsableAttribute.Yes };

    /// <summary>
    /// The object that hold the values of the node captions visibility.
    /// </summary>
    private static OracleConnectionNodesVisibility s_vConnectionNodesVisibility = null;

    /// <summary>
    /// The registry subkey that holds the node captions visibility.
    /// </summary>
    private const string s_vNodesVisibilityGCKey = "NodesVisibility";

    #endregion Static Members

    #region Instance Members
    
    /// <summary>
    /// If true, we need to notify the Oracle connections that the Configuration 
    /// properties changed.
    /// </summary>
    private bool m_vNeedToNotifyOracleConnections = false;

    #endregion Instance Members

    #region Static Properties
    
    /// <summary>
    /// Creates the shared instance on first read and fills it from the registry before returning
    /// it; every later read returns that same object, so edits made through it stay in memory until
    /// Save writes them.
    /// </summary>
    public static OracleConnectionNodesVisibility ConnectionNodesVisibility
    {
      get
      {
        if (s_vConnectionNodesVisibility == null)
        {
          s_vConnectionNodesVisibility = new OracleConnectionNodesVisibility();
          // Load assigns through the property setters, so any stored value that differs from the
          // default true sets the dirty flag, and the next Save will notify connections.
          s_vConnectionNodesVisibility.Load();
        }

        return s_vConnectionNodesVisibility;
      }
    }

    /// <summary>
    /// Reading the shared instance here triggers its first Load. Only properties not marked
    /// Browsable(false) are collected, so UserDataTypesVisible is skipped while
    /// UserDefinedTypesVisible, which carries the same caption, is included. The order is whatever
    /// TypeDescriptor returns.
    /// </summary>
    public static string[] CollectionNodeNames
    {
      get
      {
        if (s_vCollectionNodeNames == null)
        {
          ArrayList regList = new ArrayList();

          // Go through the properties which don't have Browsable_Attribute.No  attribute
          foreach (PropertyDescriptor pDescr in TypeDescriptor.GetProperties(
                          ConnectionNodesVisibility, s_vBrowsableAttribute))
          {
            regList.Add(pDescr.DisplayName);
          }

          s_vCollectionNodeNames = 
              (string[])regList.ToArray(typeof(String));
        }

        return s_vCollectionNodeNames;
      }
    }

    #endregion Static Properties
    
    #region Instance Properties
   
    /// <summary>
    /// The name-based conversions and ToString work on the descriptor's DisplayName, not the
    /// property name, so captions of browsable properties are what callers must pass in.
    /// </summary>
    [OracleDisplayName("StrNodeCaptionTabCat")]
    public bool TablesVisible
    {
      get
      {
        return this.m_vTablesVisible;
      }
      set
      {
        // Only a real change sets the flag, so assigning the current value (for example, Load
        // reading true over the default true) causes no later notification; every setter below
        // follows this pattern.
        if (this.m_vTablesVisible != value)
        {
          this.m_vTablesVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionViewCat")]
    public bool ViewsVisible
    {
      get
      {
        return this.m_vViewsVisible;
      }
      set
      {
        if (this.m_vViewsVisible != value)
        {
          this.m_vViewsVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
         
      }
    }

    [OracleDisplayName("StrNodeCaptionSProcCat")]
    public bool ProceduresVisible
    {
      get
      {
        return this.m_vProceduresVisible;
      }
      set
      {
        if (this.m_vProceduresVisible != value)
        {
          this.m_vProceduresVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionSFuncCat")]
    public bool FunctionsVisible
    {
      get
      {
        return this.m_vFunctionsVisible;
      }
      set
      {
        if (this.m_vFunctionsVisible != value)
        {
          this.m_vFunctionsVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionPkgCat")]
    public bool PackagesVisible
    {
      get
      {
        return this.m_vPackagesVisible;
      }
      set
      {
        if (this.m_vPackagesVisible != value)
        {
          this.m_vPackagesVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionSynCat")]
    public bool SynonymsVisible
    {
      get
      {
        return this.m_vSynonymsVisible;
      }
      set
      {
        if (this.m_vSynonymsVisible != value)
        {
          this.m_vSynonymsVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionSeqCat")]
    public bool SequencesVisible
    {
      get
      {
        return this.m_vSequencesVisible;
      }
      set
      {
        if (this.m_vSequencesVisible != value)
        {
          this.m_vSequencesVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionXMLDB")]
    public bool XMLDatabaseVisible
    {
      get
      {
        return this.m_vXMLDatabaseVisible;
      }
      set
      {
        if (this.m_vXMLDatabaseVisible != value)
        {
          this.m_vXMLDatabaseVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionAQCat")]
    public bool AQVisible
    {
      get
      {
        return this.m_vAQVisible;
      }
      set
      {
        if (this.m_vAQVisible != value)
        {
          this.m_vAQVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionJavaClassCat")]
    public bool JavaClassesVisible
    {
      get
      {
        return this.m_vJavaClassesVisible;
      }
      set
      {
        if (this.m_vJavaClassesVisible != value)
        {
          this.m_vJavaClassesVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionCLRAsmCat")]
    public bool AssembliesVisible
    {
      get
      {
        return this.m_vAssembliesVisible;
      }
      set
      {
        if (this.m_vAssembliesVisible != value)
        {
          this.m_vAssembliesVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    /// <summary>
    /// Hidden from browsable enumeration so its caption appears once, through the alias below,
    /// which shares this property's backing field.
    /// </summary>
    [OracleDisplayName("StrNodeCaptionUDTCat")]
    [Browsable(false)]
    public bool UserDataTypesVisible
    {
      get
      {
        return this.m_vUserDataTypesVisible;
      }
      set
      {
        if (this.m_vUserDataTypesVisible != value)
        {
          this.m_vUserDataTypesVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    /// <summary>
    /// Pure alias forwarding both ways to UserDataTypesVisible, so change detection and the dirty
    /// flag are handled there.
    /// </summary>
    [OracleDisplayName("StrNodeCaptionUDTCat")]
    public bool UserDefinedTypesVisible
    {
      get
      {
        return UserDataTypesVisible;
      }
      set
      {
        UserDataTypesVisible = value;
      }
    }

    [OracleDisplayName("StrNodeCaptionUserCat")]
    public bool UsersVisible
    {
      get
      {
        return this.m_vUsersVisible;
      }
      set
      {
        if (this.m_vUsersVisible != value)
        {
          this.m_vUsersVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionRoleCat")]
    public bool RolesVisible
    {
      get
      {
        return this.m_vRolesVisible;
      }
      set
      {
        if (this.m_vRolesVisible != value)
        {
          this.m_vRolesVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayName("StrNodeCaptionADDMTaskCat")]
    public bool ADDMTasksVisible
    {
      get
      {
        return this.m_vADDMTasksVisible;
      }
      set
      {
        if (this.m_vADDMTasksVisible != value)
        {
          this.m_vADDMTasksVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }
    
    [OracleDisplayName("StrNodeCaptionAWRSnapshotCat")]
    public bool AWRSnapshotsVisible
    {
      get
      {
        return this.m_vAWRSnapshotsVisible;
      }
      set
      {
        if (this.m_vAWRSnapshotsVisible != value)
        {
          this.m_vAWRSnapshotsVisible = value;
          m_vNeedToNotifyOracleConnections = true;
        }
      }
    }
    
    #endregion Instance Properties

    #region Instance Fields

    /// <summary>
    /// Every category defaults to visible, so a fresh instance, including one converted from a null
    /// or empty array, shows everything.
    /// </summary>
    private bool m_vTablesVisible         = true,
                m_vViewsVisible           = true,
                m_vProceduresVisible      = true,
                m_vFunctionsVisible       = true,
                m_vPackagesVisible        = true,
                m_vSynonymsVisible        = true,
                m_vSequencesVisible       = true,
                m_vXMLDatabaseVisible     = true,
                m_vAQVisible              = true,
                m_vJavaClassesVisible     = true,
                m_vAssembliesVisible      = true,
                m_vUserDataTypesVisible   = true,
                m_vUsersVisible           = true,
                m_vRolesVisible           = true,
                m_vADDMTasksVisible       = true,
                m_vAWRSnapshotsVisible    = true;
    #endregion Instance Fields

    #region Ctors
    
    /// <summary>
    /// Private, so instances come only from the shared property, the string[] conversion and Clone.
    /// </summary>
    private OracleConnectionNodesVisibility()
    {
    }

    #endregion Ctors
    
    #region Methods

    /// <summary>
    /// Loads the values for the node capitons visibility from the registry.
    /// </summary>
    public void Load()
    {
      // Path is the provider's key name followed by the NodesVisibility subkey, resolved below
      // under the current-user hive; Save builds the same path.
      string vRegistryKeyPath = string.Format(@"{0}\{1}",
        OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName,
        s_vNodesVisibilityGCKey);

      // OpenSubKey returns null when the subkey does not exist and opens it read-only otherwise;
      // with no subkey every flag keeps its current value.
      using (RegistryKey vConnectionNodesVisibilityKey =
              Registry.CurrentUser.OpenSubKey(vRegistryKeyPath))
      {
        PropertyDescriptorCollection vPropertyDescrs =
          TypeDescriptor.GetProperties(this);
        if (vConnectionNodesVisibilityKey != null)
        {
          foreach (string propName in 
            OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
          {
            // A missing value defaults to true. The value is turned into text and parsed, which
            // matches the "True"/"False" strings that RegistryKey.SetValue stores for a boxed
            // bool. Any other text makes Boolean.Parse throw, and a name with no matching property
            // gives a null descriptor.
            vPropertyDescrs[propName].SetValue(this,
              Boolean.Parse(vConnectionNodesVisibilityKey.GetValue(propName,
                true).ToString()));
          }
        }
      }
    }

    /// <summary>
    /// Saves in the registry the values for the node visibilities.
    /// </summary>
    public void Save()
    {

      string vRegistryKeyPath = string.Format(@"{0}\{1}",
       OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName,
        s_vNodesVisibilityGCKey);

      // CreateSubKey opens the subkey writable, creating it first when absent.
      using (RegistryKey vConnectionNodesVisibilityKey =
              Registry.CurrentUser.CreateSubKey(vRegistryKeyPath))
      {
        PropertyDescriptorCollection vPropertyDescr =
          TypeDescriptor.GetProperties(this);

        foreach (string propName in
          OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
        {
          // Writes every listed property whether or not it changed; the boxed bool is stored as
          // its string form, which Load parses back.
          vConnectionNodesVisibilityKey.SetValue(propName,
            vPropertyDescr[propName].GetValue(this));
        }
      }

      // Runs after the registry write and does nothing unless some setter changed a value since
      // the last notification.
      NotifyOracleConnections();
    }

    /// <summary>
    /// Marks each open Oracle connection's support object so its Server Explorer nodes are rebuilt
    /// with the new visibility. A null connection array just skips the loop.
    /// </summary>
    private void NotifyOracleConnections()
    {
      if (m_vNeedToNotifyOracleConnections)
      {
        // Get all Oracle connections throughout the state machine and notify
        //  them that the filters changed, so next time they show the tree
        //  show the new tables.

        DataConnection[] vOracleDataConnections = 
          OracleProviderUtilities.GetOracleConnections();
        if (vOracleDataConnections != null)
        {
          foreach (DataConnection dataConn in vOracleDataConnections)
          {
            (dataConn.ConnectionSupport as OracleConnectionSupport).ServerExplorerNodesVisibilityChanged = true;
          }
        }

        // Cleared after notifying, so a later Save with no changes does not notify again.
        m_vNeedToNotifyOracleConnections = false;
      }
    }
    
    #endregion Methods

    #region Operators

    /// <summary>
    /// Enumerates the browsable descriptors of the shared instance but reads the values from cnv,
    /// returning the captions whose flag is true. For example, an instance with only two categories
    /// visible yields a two-element array. The first call also triggers the shared instance's Load.
    /// </summary>
    public static implicit operator string[](
      OracleConnectionNodesVisibility cnv)
    {
      ArrayList regList = new ArrayList();

      foreach (PropertyDescriptor pDescr
        in TypeDescriptor.GetProperties(ConnectionNodesVisibility,
          s_vBrowsableAttribute))
      {
        if ((bool)pDescr.GetValue(cnv))
        {
          regList.Add(pDescr.DisplayName);
        }
      }

      return (string[])regList.ToArray(typeof(String));
    }

    /// <summary>
    /// A null or empty array gives an all-visible instance. Otherwise every flag is cleared, then
    /// each name is matched case-sensitively against the display captions and the first matching
    /// property is set true. Unknown names are ignored and duplicates have no extra effect.
    /// </summary>
    public static implicit operator OracleConnectionNodesVisibility(
      string[] visibleCollections)
    {
      OracleConnectionNodesVisibility cnv = 
        new OracleConnectionNodesVisibility();

      if (visibleCollections != null && visibleCollections.Length != 0)
      {
        // Set all properties to false
        PropertyDescriptorCollection propDescrs = 
          TypeDescriptor.GetProperties(ConnectionNodesVisibility);
        
        foreach (PropertyDescriptor propDescr in propDescrs)
        {
          // The descriptors here are taken without the browsable filter, so the hidden
          // UserDataTypesVisible is cleared as well. The setters raise the dirty flag of the new
          // instance, not of the shared one.
          propDescr.SetValue(cnv, false);
        }

        foreach (string propName in visibleCollections)
        {
          foreach (PropertyDescriptor propDescr in propDescrs)
          {
            // If it equals, mark only that property to true and proceed with next
            if (string.Compare(propName, propDescr.DisplayName, false) == 0)
            {
              // Because UserDataTypesVisible and its alias share a caption and a field, whichever
              // descriptor matches first sets the same flag.
              propDescr.SetValue(cnv, true);
              break;
            }
          }
        }
      }

      return cnv;
    }

    /// <summary>
    /// Joins the captions of the visible browsable categories with commas. With captions A and B
    /// visible the builder holds "A,B,", and dropping the last character gives "A,B". With nothing
    /// visible it returns an empty string.
    /// </summary>
    public override string ToString()
    {
      StringBuilder strBuilder = new StringBuilder(128);

      foreach (PropertyDescriptor pDescr
        in TypeDescriptor.GetProperties(ConnectionNodesVisibility,
          s_vBrowsableAttribute))
      {
        if ((bool)pDescr.GetValue(this))
        {
          strBuilder.Append(pDescr.DisplayName);
          strBuilder.Append(',');
        }
      }

      // The guard keeps the length from going negative when no category is visible.
      if (strBuilder.Length != 0)
        strBuilder.Length -= 1;

      return strBuilder.ToString();
    }
    #endregion Operators

    #region Defs

    /// <summary>
    /// Serves as an equality test rather than an ordering: it never returns a negative value, and
    /// both Compare(x, y) and Compare(y, x) give 1 for instances that differ.
    /// </summary>
    public class OracleConnectionNodesVisibilityComparer : 
                  IComparer<OracleConnectionNodesVisibility>
    {
      /// <summary>
      /// Shared instance; the comparer holds no state, so one object can serve all callers.
      /// </summary>
      public static OracleConnectionNodesVisibilityComparer 
        s_vConnectionNodesVisibilityComparer = new
          OracleConnectionNodesVisibilityComparer();
      
      public OracleConnectionNodesVisibilityComparer()
	    {}

      public int Compare(OracleConnectionNodesVisibility x, 
        OracleConnectionNodesVisibility y)
      {
        // The same reference, including both arguments null, returns 0. Exactly one null returns
        // 1. Otherwise any of the sixteen flags differing returns 1.
        if (!Object.ReferenceEquals(x, y))
        {
          if (x == null || y == null )
            return 1;
          else
          {
            if (x.m_vAQVisible != y.m_vAQVisible
              || x.m_vAssembliesVisible != y.m_vAssembliesVisible
              || x.m_vFunctionsVisible != y.m_vFunctionsVisible
              || x.m_vJavaClassesVisible != y.m_vJavaClassesVisible
              || x.m_vPackagesVisible != y.m_vPackagesVisible
              || x.m_vProceduresVisible != y.m_vProceduresVisible
              || x.m_vRolesVisible != y.m_vRolesVisible
              || x.m_vSequencesVisible != y.m_vSequencesVisible
              || x.m_vSynonymsVisible != y.m_vSynonymsVisible
              || x.m_vTablesVisible != y.m_vTablesVisible
              || x.m_vUserDataTypesVisible != y.m_vUserDataTypesVisible
              || x.m_vUsersVisible != y.m_vUsersVisible
              || x.m_vViewsVisible != y.m_vViewsVisible
              || x.m_vXMLDatabaseVisible != y.m_vXMLDatabaseVisible
              || x.m_vADDMTasksVisible != y.m_vADDMTasksVisible
              || x.m_vAWRSnapshotsVisible != y.m_vAWRSnapshotsVisible
              )
            {
              return 1;
            }
          }
        }

        return 0;
      }
    }
    #endregion
    
    #region ICloneable Members
    /// <summary>
    /// Fields are copied directly through an object initializer, bypassing the setters, so the
    /// copy's dirty flag starts false whatever the source's flag is.
    /// </summary>
    public object Clone()
    {
      return new OracleConnectionNodesVisibility()
      {
        m_vTablesVisible            = this.m_vTablesVisible,
        m_vViewsVisible             = this.m_vViewsVisible,
        m_vProceduresVisible        = this.m_vProceduresVisible,
        m_vFunctionsVisible         = this.m_vFunctionsVisible,
        m_vPackagesVisible          = this.m_vPackagesVisible,
        m_vSynonymsVisible          = this.m_vSynonymsVisible,
        m_vSequencesVisible         = this.m_vSequencesVisible,
        m_vXMLDatabaseVisible       = this.m_vXMLDatabaseVisible,
        m_vAQVisible                = this.m_vAQVisible,
        m_vJavaClassesVisible       = this.m_vJavaClassesVisible,
        m_vAssembliesVisible        = this.m_vAssembliesVisible,
        m_vUserDataTypesVisible     = this.m_vUserDataTypesVisible,
        m_vUsersVisible             = this.m_vUsersVisible,
        m_vRolesVisible             = this.m_vRolesVisible,
        m_vADDMTasksVisible         = this.m_vADDMTasksVisible,
        m_vAWRSnapshotsVisible      = this.m_vAWRSnapshotsVisible
      };
    }
    #endregion
  }
}
