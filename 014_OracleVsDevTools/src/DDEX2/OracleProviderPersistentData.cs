/*
 * Keeps a static cache of persistent data for this provider's data explorer connections, keyed by
 * decrypted connection string. The cache is filled once, on the first read of
 * ProviderConnectionPersistentData: for each matching connection it deserializes the buffer stored
 * in the connection's view hierarchy properties, and falls back to the file named by
 * ProviderConnectionDataFile when that property is absent. The timer callback hands the cache and
 * the file path to an idle processing handler for synchronization, and Uninitialize releases the
 * timer.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Threading;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Interop;
using Microsoft.Build.Evaluation;
using Microsoft.Build.Execution;
using Microsoft.Build.Framework;
using Microsoft.Build.Construction;
using Microsoft.VisualStudio.Data.Core;

using Oracle.VsDevTools.Logging;
using Oracle.VsDevTools.DDEX_Interface;


namespace Oracle.VsDevTools.DDEX2
{
  internal static class OracleProviderPersistentData
  {
    /// <summary>
    /// Contents of the data file, loaded at most once and only when some connection lacks the
    /// persistent property.
    /// </summary>
    private static OracleProviderConnectionPersistentData s_vProviderConnectionPersistentDataInFile;
    private static OracleProviderConnectionPersistentData s_vProviderConnectionPersistentData;
    private static string s_vProviderConnectionDataFile;
    private static string s_vOracleProviderConnectionDataFileName = "OracleProviderConnectionData.xml";
    private static Timer s_vPersistentDataSynchronizationTimer = null;


    internal static OracleProviderConnectionPersistentData ProviderConnectionPersistentData
    {
      get
      {
        // Built only on first access; if the global view hierarchy is null at that time, the empty
        // object stays cached and is never filled later.
        if (s_vProviderConnectionPersistentData == null)
        {
          s_vProviderConnectionPersistentData = new OracleProviderConnectionPersistentData();
          Dictionary<String, OracleConnectionPersistentData> oConnectionPersistentDataDictionary =
            s_vProviderConnectionPersistentData.ConnectionPersistentDataDictionary;
          IVsDataViewHierarchy vViewHierarchy = OracleProviderViewSupport.GlobalViewHierarchy;
          if (vViewHierarchy != null)
          {
            OracleConnectionPersistentData oConnectionPersistentData;
            IVsDataViewHierarchy vOomConnectionViewHierarchy;
            byte[] buffer;
            String strConnectionString;
            
            foreach (IVsDataExplorerConnection con in OracleProviderUtilities.DataExplorerConnectionManager.Connections.Values)
            {
              // Only connections of this provider are read; others get no entry.
              if (con.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProviderDDEX2)
              {
                vOomConnectionViewHierarchy = vViewHierarchy.GetOtherViewHierarchy(con);

                if (vOomConnectionViewHierarchy != null)
                {
                  buffer = null;
                  //Check presence of OracleProviderConnectionPersistentData in connection properties
                  if (!vOomConnectionViewHierarchy.PersistentProperties.ContainsKey("ConnectionPersistentData"))
                  {
                    if (s_vProviderConnectionPersistentDataInFile == null)
                    {
                      s_vProviderConnectionPersistentDataInFile = new OracleProviderConnectionPersistentData();
                      s_vProviderConnectionPersistentDataInFile.Load(ProviderConnectionDataFile);
                    }

                    strConnectionString = DataProtection.DecryptString(con.EncryptedConnectionString);
                    // A connection with no matching entry in the file gets no entry in the cache.
                    if (s_vProviderConnectionPersistentDataInFile.ConnectionPersistentDataDictionary.ContainsKey(strConnectionString))
                    {
                      oConnectionPersistentDataDictionary[strConnectionString] = s_vProviderConnectionPersistentDataInFile.ConnectionPersistentDataDictionary[strConnectionString];
                    }
                  }
                  else
                  {
                    buffer = vOomConnectionViewHierarchy.PersistentProperties["ConnectionPersistentData"] as byte[];
                    // A property value that is not a byte array, or a buffer that deserializes to
                    // null, leaves the connection without an entry.
                    if (buffer != null)
                    {
                      oConnectionPersistentData = OracleProviderConnectionSupport.DeserializePersistentDataFromBuffer(buffer);
                      if (oConnectionPersistentData != null)
                      {
                        oConnectionPersistentDataDictionary[DataProtection.DecryptString(con.EncryptedConnectionString)] = oConnectionPersistentData;
                      }
                    }
                  }
                }
              }
            }
          }
        }
        return s_vProviderConnectionPersistentData;
      }
    }

    public static string ProviderConnectionDataFile
    {
      get
      {
        if (s_vProviderConnectionDataFile == null)
        {
          StringBuilder oSb = new StringBuilder();
          // The file name is appended directly with no separator, so the directory value must
          // already end with one.
          oSb.Append(OracleProviderUtilities.ApplicationDataDirectory);
          oSb.Append(s_vOracleProviderConnectionDataFileName);
          s_vProviderConnectionDataFile = oSb.ToString();
        }
        return s_vProviderConnectionDataFile;
      }
    }

    /// <summary>
    /// Matches the System.Threading timer callback signature; reading
    /// ProviderConnectionPersistentData here also builds the cache if it has not been built yet.
    /// </summary>
    public static void PersistentDataSynchronizationCallback(Object state)
    {
      //New OracleIdleProcessingHandler is instantiated and starts processing.
      new OracleProviderConnectionPersistentData.OracleIdleProcessingHandler(ProviderConnectionPersistentData, ProviderConnectionDataFile, OracleProviderConnectionPersistentData.OracleIdleProcessingType.Synchronize);
    }

    public static void Uninitialize()
    {
      // Disposing and clearing the field makes a second call do nothing.
      if (s_vPersistentDataSynchronizationTimer != null)
      {
        s_vPersistentDataSynchronizationTimer.Dispose();
        s_vPersistentDataSynchronizationTimer = null;
      }
    }
  }
}
