using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;

using Microsoft.VisualStudio.Data;

using Microsoft.VisualStudio.OLE.Interop;

using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// This class represents the connection filters information that applies to a connection and
  /// is persisted for future use.
  /// </summary>
  public class OracleProviderConnectionPersistentData
  {
#region Constants

    /// <summary>
    /// The name of the key containing connection filter information.
    /// </summary>
    public const string s_vConnectionCacheKeyName = "ConnectionCache";
    #endregion // Constants

#region Fields

    /// <summary>
    /// KeyDictionary containing connection information.
    /// </summary>
    protected Dictionary<string, OracleConnectionPersistentData> m_vConnectionPersistentDataDictionary =
      new Dictionary<string, OracleConnectionPersistentData>(OracleConnectionStringComparer.StaticInstance);

    /// <summary>
    /// Connection Cache Key.
    /// </summary>
    RegistryKey m_vConnectionCacheKey = null;
#endregion // Fields

#region Properties

    /// <summary>
    /// KeyDictionary containing connection information.
    /// </summary>
    public Dictionary<string, OracleConnectionPersistentData> ConnectionPersistentDataDictionary
    {
      get
      {
        return m_vConnectionPersistentDataDictionary;
      }
    }

    /// <summary>
    /// Connection Cache Key.
    /// </summary>
    internal RegistryKey ConnectionCacheKey
    {
      get
      {
        if (m_vConnectionCacheKey == null)
        {
          // The key is created on first use and then cached; CreateSubKey opens the key if it
          // already exists, so this never fails just because the key is missing.
          String connectionCacheKeyName = String.Format("{0}\\{1}", OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName, s_vConnectionCacheKeyName);
          m_vConnectionCacheKey = Registry.CurrentUser.CreateSubKey(connectionCacheKeyName);
        }
        return m_vConnectionCacheKey;
      }
    }
#endregion // Properties

#region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public OracleProviderConnectionPersistentData() { }

#endregion // Constructor
#region Serializable representation.

    /// <summary>
    /// Transforms the current information in a SerializeableRepresentation.
    /// </summary>
    /// <returns>Result SerializeableRepresentation.</returns>
    public SerializeableRepresentation ToSerializeableRepresentation()
    {
      SerializeableRepresentation serializeableRepresentation = new SerializeableRepresentation();

      // Read information
      ArrayList connectionFilters = new ArrayList();
      // Entries whose value is null are skipped, so they are dropped from the saved file.
      foreach (OracleConnectionPersistentData oracleConnectionPersistentData in m_vConnectionPersistentDataDictionary.Values)
      {
        if (oracleConnectionPersistentData != null)
        {
          connectionFilters.Add(oracleConnectionPersistentData.ToSerializeableRepresentation());
        }
      }

      // With no entries the array stays null, and the XML then holds no Connection elements.
      if (connectionFilters.Count > 0)
      {
        serializeableRepresentation.m_vPackageConnectionFilters = new OracleConnectionPersistentData.SerializeableRepresentation[connectionFilters.Count];
        connectionFilters.CopyTo(serializeableRepresentation.m_vPackageConnectionFilters);
      }

      return serializeableRepresentation;
    }

    /// <summary>
    /// Loads the current information from a SerializeableRepresentation.
    /// </summary>
    /// <param name="sr">The source SerializeableRepresentation.</param>
    public void FromSerializeableRepresentation(SerializeableRepresentation sr)
    {
      // Read persisted information and do syncrhonization. 
      if (sr.m_vPackageConnectionFilters != null)
      {
        // Entries are keyed by their stored connection string. A later entry with an equal key,
        // under the connection string comparer, replaces an earlier one.
        foreach (OracleConnectionPersistentData.SerializeableRepresentation sourceConnectionFiltersRep in sr.m_vPackageConnectionFilters)
        {
          OracleConnectionPersistentData connectionFilters = new OracleConnectionPersistentData();
          connectionFilters.FromSerializeableRepresentation(sourceConnectionFiltersRep);
          m_vConnectionPersistentDataDictionary[sourceConnectionFiltersRep.m_vConnectionString] = connectionFilters;
        }
      }
    }

    /// <summary>
    /// Serializes to a file.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    public void Save(string fileName)
    {
      // Synchronize before saving.
      SynchronizeData();

      XmlSerializer serializeableRepresentationSerializer = new XmlSerializer(typeof(SerializeableRepresentation));
      using (TextWriter sw = new StreamWriter(fileName))
      {
        // Entries whose connection no longer exists have already been dropped by SynchronizeData
        // above, so only live connections are written.
        serializeableRepresentationSerializer.Serialize(sw, ToSerializeableRepresentation());
        sw.Close();
      }
    }

    /// <summary>
    /// Deserializes from a file.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    public void Load(string fileName)
    {
      FileStream fs = null;
      try
      {
        // With no settings file yet, settings are taken from the old registry cache instead. That
        // migration also writes the file, so this branch runs only once.
        if (File.Exists(fileName))
        {
          XmlSerializer serializeableRepresentationSerializer = new XmlSerializer(typeof(SerializeableRepresentation));
          // To be safe
          serializeableRepresentationSerializer.UnknownNode += new XmlNodeEventHandler(LoadFiltersUnknownNode);
          // Unknown nodes and attributes are only logged, so a hand-edited file still loads
          // whatever parts it can.
          serializeableRepresentationSerializer.UnknownAttribute += new XmlAttributeEventHandler(LoadFiltersUnknownAttribute);
          fs = new FileStream(fileName, FileMode.Open);
          SerializeableRepresentation sr = (SerializeableRepresentation)serializeableRepresentationSerializer.Deserialize(fs);
          this.FromSerializeableRepresentation(sr);
        }
        else
        {
          MigrateSEConnections(fileName);
        }
      }
      catch (Exception e)
      {
        // Any failure to read or migrate is logged and swallowed. The dictionary then keeps
        // whatever entries were loaded before the error.
        OracleSVCDbg.WriteLine(e);
      }
      finally
      {
        if (fs != null)
        {
          fs.Close();
        }
      }
    }
#endregion // Serializable representation
#region Loading event handlers - the xml file containing the data could be edited.

    void LoadFiltersUnknownNode(object sender, XmlNodeEventArgs e)
    {
      OracleSVCDbg.WriteLine("Unknown Node:" + e.Name + "\t" + e.Text);
    }

    void LoadFiltersUnknownAttribute(object sender, XmlAttributeEventArgs e)
    {
      System.Xml.XmlAttribute attr = e.Attr;
      OracleSVCDbg.WriteLine("Unknown attribute " +
          attr.Name + "='" + attr.Value + "'");
    }

#endregion // Loading event handlers.

#region Adjust the persistent data after connections have been added/removed.

    /// <summary>
    /// Synchronize the persistent data after add/remove operations.
    /// </summary>
    public void SynchronizeData()
    {
      // Extract the list of furrently available connections that were created with this provider. 
      DataExplorerConnection[] connectionsArray = OracleProviderUtilities.GetExplorerOracleConnections();

      // Preferable to re-write the entire dictionary rather than to remove entries. If entries are removed,
      // connections which are parts of other connections will be removed as well, in this manner the
      // cleaner approach is taken.
      Dictionary<string, OracleConnectionPersistentData> newConnectionPersistentDataDictionary =
        new Dictionary<string, OracleConnectionPersistentData>(OracleConnectionStringComparer.StaticInstance);

      // Each stored entry is kept only if some explorer connection has the same Identifier,
      // compared ignoring case. Entries with no match are dropped.
      foreach (string connStr in m_vConnectionPersistentDataDictionary.Keys)
      {
        OracleConnectionProperties ocp = new OracleConnectionProperties(connStr);

        string connectionIdentifier = ocp.Identifier;

        // Look for a connection like that in the <connectionsArray>.
        for (int i = 0; i < connectionsArray.Length; i++)
        {
          DataExplorerConnection explorerConnection = connectionsArray[i];
          if (explorerConnection != null)
          {
            // The explorer keeps connection strings encrypted, so each one is decrypted before its
            // Identifier is read.
            OracleConnectionProperties connProps = new OracleConnectionProperties(Microsoft.VisualStudio.Data.DataProtection.DecryptString(explorerConnection.EncryptedConnectionString));
            string explConnectionIdentifier = connProps.Identifier;
            if (String.Compare(explConnectionIdentifier, connectionIdentifier, StringComparison.InvariantCultureIgnoreCase) == 0)
            {
              // If exists, add it to the <newConnectionFiltersDictionary>.
              newConnectionPersistentDataDictionary[connStr] = m_vConnectionPersistentDataDictionary[connStr];
              // A matched explorer connection is cleared, so it cannot match a second stored entry
              // later in the loop.
              connectionsArray[i] = null;
            }
          }
        }
      } // for

      // The whole dictionary is replaced at once rather than edited while its keys are being
      // walked.
      m_vConnectionPersistentDataDictionary = newConnectionPersistentDataDictionary;
    }
#endregion Synchronize the persistent data after add/remove

#region ScheduleSave

    /// <summary>
    /// Registers an idle handler that schedules saving of the VSGConnectionData file.
    /// </summary>
    /// <param name="fileName">The name of the file to save the data in.</param>
    public void ScheduleSave(string fileName)
    {
      // The handler hooks itself onto the package Idle event, and the save runs on the next idle.
      // No reference to it is kept here.
      new OracleIdleProcessingHandler(this, fileName, OracleIdleProcessingType.Save);
    }
#endregion // ScheduleSave
#region Migrate SE connections

    /// <summary>
    /// Store connections that have been created in previous versions of the Oracle Data Provider
    /// for Visual Studio .NET and migrate them to the new storage location.
    /// </summary>
    protected void MigrateSEConnections(string fileName)
    {
      RegistryKey connectionCacheKey = ConnectionCacheKey;

      // Each subkey under the connection cache holds one connection from the old registry storage.
      foreach (string cacheKeyName in connectionCacheKey.GetSubKeyNames())
      {
        OracleProviderConnectionInformation oracleConnection = new OracleProviderConnectionInformation();
        oracleConnection.LoadFromRegistry(connectionCacheKey, cacheKeyName);

        DataExplorerConnection dec = OracleProviderUtilities.ExplorerConnectionManager.FindConnection(OracleProviderUtilities.s_vFilterProvider, oracleConnection.ConnectionString, false);

        // Only connections still present in the explorer are migrated. The rest are lost when the
        // key is deleted below.
        if (dec != null)
        {
          // Migrate the connection.
          oracleConnection.ConnectionName = dec.DisplayName;
          OracleConnectionPersistentData connectionPersistentData = new OracleConnectionPersistentData();
          connectionPersistentData.ConnectionString = oracleConnection.ConnectionString;
          connectionPersistentData.ConnectionDataProperties.ConnectionName = oracleConnection.ConnectionName;
          connectionPersistentData.ConnectionDataProperties.ConnectionDisplayName = oracleConnection.ConnectionName;
          connectionPersistentData.ConnectionDataProperties.DebugOrder = oracleConnection.DebugOrder;
          connectionPersistentData.ConnectionDataProperties.DisplayPublicSynonyms = oracleConnection.DisplayFiltersPublicSynonyms;
          connectionPersistentData.ConnectionDataProperties.IntegratedSecurity = oracleConnection.IntegratedSecurity;
          connectionPersistentData.ConnectionDataProperties.Schemas = oracleConnection.IncludedSchemas;
          connectionPersistentData.ConnectionDataProperties.VisibileCollections =
            (OracleConnectionNodesVisibility)OracleConnectionNodesVisibility.ConnectionNodesVisibility.Clone();
          // This uses the normal collections visibility settings, since the old registry data has
          // none of its own.
          ConnectionPersistentDataDictionary[oracleConnection.ConnectionString] = connectionPersistentData;
        }
      }

      // Save the persistent data.
      Save(fileName);

      // Delete key ConnectionCache
      connectionCacheKey = Registry.CurrentUser.CreateSubKey(OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName);
      // The old cache is deleted only after the save above, so a failed save leaves it in place
      // for the next load.
      connectionCacheKey.DeleteSubKeyTree(s_vConnectionCacheKeyName);
    }
#endregion Migrate SE connections

#region **************** OracleIdleProcessingHelper Class ***************

    /// <summary>
    /// This is the work an idle handler does when it runs once.
    /// </summary>
    internal enum OracleIdleProcessingType
    {
      None,
      Save,
      Synchronize
    };

    /// <summary>
    /// Runs one save or synchronize the next time the package goes idle, so the work happens on the
    /// UI thread.
    /// </summary>
    internal class OracleIdleProcessingHandler
    {
      private OracleProviderConnectionPersistentData m_vProviderConnectionPersistentData;
      private string m_vFileName;
      private OracleIdleProcessingType m_vProcessingType;

      public OracleIdleProcessingHandler(OracleProviderConnectionPersistentData persistentData, string fileName, OracleIdleProcessingType processingType)
      {
        m_vProviderConnectionPersistentData = persistentData;
        m_vFileName = fileName;
        m_vProcessingType = processingType;

        OracleProviderUtilities.VSGPkg.Idle += new EventHandler(IdleProcessingHandler);
      }

      private void IdleProcessingHandler(object sender, EventArgs e)
      {
        try
        {
          // It unhooks itself first, so the work runs at most once even if it throws.
          OracleProviderUtilities.VSGPkg.Idle -= new EventHandler(IdleProcessingHandler);

          switch (m_vProcessingType)
          {
            case OracleIdleProcessingType.Save:
              m_vProviderConnectionPersistentData.Save(m_vFileName);
              break;
            case OracleIdleProcessingType.Synchronize:
              m_vProviderConnectionPersistentData.SynchronizeData();
              break;
          }
        }
        catch (Exception ex)
        {
          OracleSVCDbg.WriteLine(ex);

          // A failure is logged and not rethrown back into the Idle event.
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderConnectionFilters.OracleIdleProcessingHandler.IdleProcessingHandler",
            "Exception when saving the connection category filters information.", 0, ex);
        }
      }

    } // OracleProviderConnectionPersistentData.OracleIdleProcessingHandler Class

#endregion // ************ END OracleIdleProcessingHelper Class **************

#region ************ Begin SerializeableRepresentation Class ***************
    /// <summary>
    /// This class allows for the serialization of connection filters.
    /// </summary>
    [XmlTypeAttribute(TypeName = "OracleProviderConnectionPersistentData")]
    public class SerializeableRepresentation
    {
      /// <summary>
      /// List of connection filters.
      /// </summary>
      [XmlElement(ElementName = "Connection")]
      public OracleConnectionPersistentData.SerializeableRepresentation[] m_vPackageConnectionFilters = null;
    } // OracleProviderConnectionPersistentData.SerializeableRepresentation Class

#endregion // ************* End Represent Class ***************
  } // class OracleProviderConnectionPersistentData
} // namespace Oracle.VsDevTools.DDEX
