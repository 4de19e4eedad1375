/*
 * Wraps one data explorer connection and exposes its connection string, display text, name,
 * identifier, provider GUID, ADO.NET connection, OMO connection and UI hierarchy as lazily cached
 * properties. Outside derived classes, instances come from the static factories FindConnection,
 * GetExplorerOracleConnections and AddConnection, which store an IVsDataExplorerConnection in
 * m_vDataExplorerConnection before any property is read. The properties branch on the provider
 * GUID. The two DDEX 2.0 GUIDs go through OracleProviderConnectionSupport and s_vMELTALINProvider
 * goes through OracleConnectionSupport. Each support object is fetched once and shared by
 * Connection, UILConnection and GetOracleUILConnectionCtx.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.DDEX_Interface
{
    internal class OracleProviderInterfaceConnectionInformation
    {
      public const bool s_vSearch_DDEX2_And_DDEX1_Connections = true;

      /// <summary>
      /// Although marked [Flags], these values are compared one at a time in FindConnection's
      /// switch statements and never tested bitwise in this class. A value outside the listed cases
      /// falls to each switch's default branch.
      /// </summary>
      [Flags]
      public enum OracleProviderConnectionSearchProviderType : uint
      {
         Oracle_DDEX_1_0_Provider = 1,
         Oracle_DDEX_2_0_Unmanaged_Provider = 2,
         Oracle_DDEX_2_0_Managed_Provider = 3,
         Oracle_DDEX_2_0_Provider = 4,
         OracleAllProviders = 5, // Unmanaged/Managed and DDEX2.0/DDEX1.0
         AllProviders = 0xFFFFFFFF
      };

      /// <summary>
      /// Selects what FindConnection matches against: a full connection string, a data explorer
      /// display name, or a connection identifier starting with {2.0} or {1.0}.
      /// </summary>
      public enum OracleProviderConnectionSearchStringType
      {
         ConnectionString,
         ConnectionName,
         ConnectionIdentifier
      };

      /// <summary>
      /// Cached property values, where null means not yet computed. FindConnection and
      /// AddConnection may preset one of them from their input.
      /// </summary>
      protected string m_vConnectionString;
      protected string m_vConnectionDisplayString;
      protected string m_vConnectionName;
      protected string m_vConnectionIdentifier;

      /// <summary>
      /// Guid.Empty marks the provider as not yet read.
      /// </summary>
      protected System.Guid m_vProviderGuid = System.Guid.Empty;

      /// <summary>
      /// m_vConnection holds the provider-specific connection taken from the Oracle support
      /// objects. m_vDbConnection holds whatever ProviderObject the generic
      /// IVsDataConnectionSupport service returns. The two are filled independently.
      /// </summary>
      protected System.Data.Common.DbConnection m_vConnection;
      protected System.Data.Common.DbConnection m_vDbConnection;
      protected OracleUILConn m_vUILConnection;
      protected IVsUIHierarchy m_vUIHierarchy;

      /// <summary>
      /// Set by the static factories right after construction. Every member except UIHierarchy
      /// dereferences it, so an instance without it throws NullReferenceException on first use.
      /// </summary>
      private IVsDataExplorerConnection m_vDataExplorerConnection;
      /// <summary>
      /// Support objects fetched once from the connection's services and then reused; which one is
      /// filled depends on the provider GUID.
      /// </summary>
      private OracleProviderConnectionSupport m_vOracleConnectionSupportDDEX2;
      private OracleConnectionSupport m_vOracleConnectionSupport;

      public string ConnectionString
      {
         get
         {
            // Decrypts the stored encrypted string only once. After a FindConnection search by
            // connection string, the search text is already stored here and decryption never
            // happens.
            if (m_vConnectionString == null)
               m_vConnectionString = Microsoft.VisualStudio.Data.Services.DataProtection.DecryptString(m_vDataExplorerConnection.EncryptedConnectionString);

            return m_vConnectionString;
         }
      }
      
      public string ConnectionDisplayString
      {
         get
         {
            if (m_vConnectionDisplayString == null)
               m_vConnectionDisplayString = m_vDataExplorerConnection.Connection.DisplayConnectionString;

            return m_vConnectionDisplayString;
         }
      }

      public string ConnectionName
      {
         get
         {
            // DisplayName is read only when no name was preset; FindConnection by name and
            // AddConnection store the caller's name here instead.
            if (m_vConnectionName == null)
               m_vConnectionName = m_vDataExplorerConnection.DisplayName;

            return m_vConnectionName;
         }
      }
      
      public string ConnectionIdentifier
      {
         get
         {
            // The identifier is parsed from the connection string with the accessor that matches
            // the provider. The unmanaged and managed DDEX 2.0 GUIDs use
            // OracleProviderConnectionProperties with the matching DbProvider, and
            // s_vMELTALINProvider uses OracleConnectionProperties. For any other provider the
            // field stays null, so null is returned and the checks repeat on every read.
            if (m_vConnectionIdentifier == null)
            {
               if (ProviderGuid == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
               {
                 OracleProviderConnectionProperties vConnPropAccessor = new OracleProviderConnectionProperties(DbProvider.OracleDataAccessDbProvider, this.ConnectionString);
                 m_vConnectionIdentifier = vConnPropAccessor.ConnectionPropertiesAccessor.Identifier;
               }
               else if (ProviderGuid == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
               {
                 OracleProviderConnectionProperties vConnPropAccessor = new OracleProviderConnectionProperties(DbProvider.OracleManagedDataAccessDbProvider, this.ConnectionString);
                 m_vConnectionIdentifier = vConnPropAccessor.ConnectionPropertiesAccessor.Identifier;
               }
               else if (ProviderGuid == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
               {
                 OracleConnectionProperties vConnPropAccessor = new OracleConnectionProperties(this.ConnectionString);
                 m_vConnectionIdentifier = vConnPropAccessor.Identifier;
               }
            }

            return m_vConnectionIdentifier;
         }
      }
      
      public System.Data.Common.DbConnection Connection
      {
         get
         {
            // Only the two DDEX 2.0 GUIDs and s_vMELTALINProvider are handled, and any other
            // provider leaves null. The DDEX 2.0 path returns the support object's
            // OracleConnection, while the other path casts ProviderObject to DbConnection.
            if (m_vConnection == null)
            {
               IVsDataConnection dataConnection = m_vDataExplorerConnection.Connection;

               if (dataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid ||
                   dataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
               {
                  // Fetched here only if UILConnection or GetOracleUILConnectionCtx has not
                  // already done so. The as cast gives null when the service is of another type,
                  // and the next line then throws NullReferenceException.
                  if (m_vOracleConnectionSupportDDEX2 == null)
                     m_vOracleConnectionSupportDDEX2 = dataConnection.GetService(typeof(IVsDataConnectionSupport))
                        as OracleProviderConnectionSupport;
                  m_vConnection = m_vOracleConnectionSupportDDEX2.OracleConnection;
               }
               else if (dataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
               {
                  if (m_vOracleConnectionSupport == null)
                     m_vOracleConnectionSupport = dataConnection.GetService(typeof(Microsoft.VisualStudio.Data.DataConnectionSupport)) as OracleConnectionSupport;
                  m_vConnection = m_vOracleConnectionSupport.ProviderObject as System.Data.Common.DbConnection;
               }
            }

            return m_vConnection;
         }
      }
      
      public System.Data.Common.DbConnection DbConnection
      {
         get
         {
            // Unlike Connection, this ignores the provider GUID and takes the ProviderObject of
            // whatever IVsDataConnectionSupport service the connection offers. If the service is
            // missing or the object is not a DbConnection, null is returned and the lookup repeats
            // on the next read.
            if (m_vDbConnection == null)
            {
               IVsDataConnection dataConnection = m_vDataExplorerConnection.Connection;
               IVsDataConnectionSupport dataConnectionSupport = dataConnection.GetService(typeof(IVsDataConnectionSupport)) as IVsDataConnectionSupport;
               if (dataConnectionSupport != null)
                  m_vDbConnection = dataConnectionSupport.ProviderObject as System.Data.Common.DbConnection;
            }

            return m_vDbConnection;
         }
      }
      
      public OracleUILConn UILConnection
      {
         get 
         {
            // Follows the same provider checks and shared support objects as Connection but
            // returns the support object's OMO connection wrapper. It returns null for other
            // providers.
            if (m_vUILConnection == null)
            {
               IVsDataConnection dataConnection = m_vDataExplorerConnection.Connection;

               if (dataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid ||
                   dataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
               {
                  if (m_vOracleConnectionSupportDDEX2 == null)
                     m_vOracleConnectionSupportDDEX2 = dataConnection.GetService(typeof(IVsDataConnectionSupport))
                        as OracleProviderConnectionSupport;
                  m_vUILConnection = m_vOracleConnectionSupportDDEX2.UILConnection;
               }
               else if (dataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
               {
                  if (m_vOracleConnectionSupport == null)
                     m_vOracleConnectionSupport = dataConnection.GetService(typeof(Microsoft.VisualStudio.Data.DataConnectionSupport)) as OracleConnectionSupport;
                  m_vUILConnection = m_vOracleConnectionSupport.UILConnection;
               }
            }
            
            return m_vUILConnection;
         }
      }
      
      public System.Guid ProviderGuid
      {
         get
         {
            // Because Guid.Empty doubles as the not-read marker, a connection whose provider is
            // Guid.Empty is re-read on every access.
            if (m_vProviderGuid == System.Guid.Empty)
               m_vProviderGuid = m_vDataExplorerConnection.Provider;

            return m_vProviderGuid;
         }
      }
      
      public IVsUIHierarchy UIHierarchy
      {
         get 
         {
            // The explorer connection itself is cast to IVsUIHierarchy. If it does not implement
            // that interface, null is returned and the cast is retried on the next read.
            if (m_vUIHierarchy == null)
               m_vUIHierarchy = m_vDataExplorerConnection as IVsUIHierarchy;

            return m_vUIHierarchy;
         }
      }

      /// <summary>
      /// Protected, so outside derived classes only the static factories below create instances,
      /// and each of them sets m_vDataExplorerConnection.
      /// </summary>
      protected OracleProviderInterfaceConnectionInformation() { }

      /// <summary>
      /// Finds the explorer connection whose parsed identifier equals connId, ignoring case. The
      /// prefix picks the search: {2.0} tries the unmanaged DDEX 2.0 connections and then the
      /// managed ones, while {1.0} tries the connections of
      /// DDEX.OracleProviderUtilities.s_vFilterProvider. Any other prefix, or no match, returns
      /// null. The first match wins, and connId must not be null.
      /// </summary>
      public static IVsDataExplorerConnection Find_DDEX20_ExplorerProviderConnection(string connId)
      {
         IVsDataExplorerConnection retValue = null;

         if (connId.StartsWith("{2.0}"))
         {
            IVsDataExplorerConnection[] connections = DDEX2.OracleProviderUtilities.GetExplorerProviderConnections(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid);
            foreach (IVsDataExplorerConnection connection in connections)
            {
               // Each candidate's connection string is decrypted and parsed in turn until one
               // matches, so the work grows with the number of saved connections.
               OracleProviderConnectionProperties connProps = new OracleProviderConnectionProperties(Microsoft.VisualStudio.Data.Services.DataProtection.DecryptString(connection.EncryptedConnectionString));
               if (String.Compare(connProps.ConnectionPropertiesAccessor.Identifier, connId, StringComparison.InvariantCultureIgnoreCase) == 0)
               {
                  retValue = connection;
                  break;
               }
            }

            if (retValue == null)
            {
               // The managed provider's connections are searched only when no unmanaged connection
               // matched.
               connections = DDEX2.OracleProviderUtilities.GetExplorerProviderConnections(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid);
               foreach (IVsDataExplorerConnection connection in connections)
               {
                  OracleProviderConnectionProperties connProps = new OracleProviderConnectionProperties(Microsoft.VisualStudio.Data.Services.DataProtection.DecryptString(connection.EncryptedConnectionString));
                  if (String.Compare(connProps.ConnectionPropertiesAccessor.Identifier, connId, StringComparison.InvariantCultureIgnoreCase) == 0)
                  {
                     retValue = connection;
                     break;
                  }
               }
            }
         }
         else if (connId.StartsWith("{1.0}"))
         {
           // {1.0} identifiers are parsed with OracleConnectionProperties, the same parser
           // ConnectionIdentifier uses for s_vMELTALINProvider.
           IVsDataExplorerConnection[] connections = DDEX2.OracleProviderUtilities.GetExplorerProviderConnections(DDEX.OracleProviderUtilities.s_vFilterProvider);
           foreach (IVsDataExplorerConnection connection in connections)
           {
              OracleConnectionProperties connProps = new OracleConnectionProperties(Microsoft.VisualStudio.Data.Services.DataProtection.DecryptString(connection.EncryptedConnectionString));
              if (String.Compare(connProps.Identifier, connId, StringComparison.InvariantCultureIgnoreCase) == 0)
              {
                 retValue = connection;
                 break;
              }
           }
         }

         return retValue;
      }

      /// <summary>
      /// Looks up one explorer connection by identifier, display name or connection string, limited
      /// by providerType, and wraps it, returning null when nothing matches. The field for
      /// stringType is then preset from connSearchString, so that property returns the search text
      /// without reading the connection.
      /// </summary>
      public static OracleProviderInterfaceConnectionInformation FindConnection
      (
         string connSearchString,
         OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType stringType,
         OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType providerType
      )
      {
         OracleProviderInterfaceConnectionInformation connectionInfo = null;
         IVsDataExplorerConnection vExplorerConn = null;

         switch (stringType)
         {
            // For identifiers, a provider type that disagrees with the prefix yields null, for
            // example Oracle_DDEX_2_0_Provider with a {1.0} identifier. Every other provider type
            // delegates straight to Find_DDEX20_ExplorerProviderConnection, which picks the search
            // by prefix.
            case OracleProviderConnectionSearchStringType.ConnectionIdentifier:
               switch(providerType)
               {
                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Provider:
                  {
                     if (connSearchString.StartsWith("{2.0}") == true)
                        vExplorerConn = Find_DDEX20_ExplorerProviderConnection(connSearchString);
                     break;
                  }

                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_1_0_Provider:
                  {
                     if (connSearchString.StartsWith("{1.0}") == true)
                        vExplorerConn = Find_DDEX20_ExplorerProviderConnection(connSearchString);
                     break;
                  }

                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider:
                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Managed_Provider:
                  case OracleProviderConnectionSearchProviderType.AllProviders:
                  case OracleProviderConnectionSearchProviderType.OracleAllProviders:
                  default:
                     vExplorerConn = Find_DDEX20_ExplorerProviderConnection(connSearchString);
                     break;
               }
               break;
            
            case OracleProviderConnectionSearchStringType.ConnectionName:
               // Name matching is case-sensitive under the current culture and takes the first
               // connection with that display name. A KeyNotFoundException raised while
               // enumerating is swallowed and leaves the result null.
               try
               {
                  foreach (IVsDataExplorerConnection explorerConn in DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.Connections.Values)
                  {
                     if (connSearchString.Equals(explorerConn.DisplayName, StringComparison.CurrentCulture))
                     {
                        vExplorerConn = explorerConn;
                        break;
                     }
                  }
               }
               catch (KeyNotFoundException) {
                
               }

               // The name search spans every provider, so a match is discarded afterwards when its
               // provider falls outside providerType. For example, a DDEX 2.0 connection found
               // with Oracle_DDEX_1_0_Provider becomes null. The unmanaged, managed, AllProviders
               // and unknown values keep any match.
               if (vExplorerConn != null)
               {
                  switch(providerType)
                  {
                  case OracleProviderConnectionSearchProviderType.OracleAllProviders:
                     if ((vExplorerConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid && vExplorerConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid) && vExplorerConn.Provider != OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
                        vExplorerConn = null;
                     break;
                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Provider:
                     if (vExplorerConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid && vExplorerConn.Provider != OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
                       vExplorerConn = null;
                     break;
                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_1_0_Provider:
                     if (vExplorerConn.Provider != OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
                       vExplorerConn = null;
                     break;
                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider:
                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Managed_Provider:
                  case OracleProviderConnectionSearchProviderType.AllProviders:
                  default:
                  break;
                  }
               }
               break;

            // Connection-string searches ask the connection manager one provider GUID at a time.
            // OracleAllProviders tries unmanaged, then managed, then s_vFilterProvider, and stops
            // at the first hit.
            case OracleProviderConnectionSearchStringType.ConnectionString:
               switch(providerType)
               {
                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Provider:
                  {
                     vExplorerConn = DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid, connSearchString, false);

                     if (vExplorerConn == null)
                       vExplorerConn = DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid, connSearchString, false);
                     break;
                  }

                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_1_0_Provider:
                     vExplorerConn = DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(DDEX.OracleProviderUtilities.s_vFilterProvider, connSearchString, false);
                     break;

                  case OracleProviderConnectionSearchProviderType.OracleAllProviders:
                     vExplorerConn = DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid, connSearchString, false);
                     if (vExplorerConn == null)
                       vExplorerConn = DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid, connSearchString, false);
                     if (vExplorerConn == null)
                       vExplorerConn = DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(DDEX.OracleProviderUtilities.s_vFilterProvider, connSearchString, false);
                     break;

                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Managed_Provider:
                     vExplorerConn = DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid, connSearchString, false);
                     break;

                  case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider:
                     vExplorerConn = DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid, connSearchString, false);
                     break;

                  case OracleProviderConnectionSearchProviderType.AllProviders:
                  default:
                  {
                     // AllProviders and unknown values try the provider of each registered
                     // connection in turn. A provider shared by several connections is therefore
                     // searched once per connection until a match appears.
                     foreach (IVsDataExplorerConnection dataExplorerConnection in DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.Connections.Values)
                     {
                        vExplorerConn = DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(dataExplorerConnection.Provider, connSearchString, false);
                        if (vExplorerConn != null)
                          break;
                     }
                     break;
                  }
               }
               break;
         }
         
         // A match gets a fresh wrapper with nothing else cached yet.
         if (vExplorerConn != null)
         {
            connectionInfo = new OracleProviderInterfaceConnectionInformation();
            connectionInfo.m_vDataExplorerConnection = vExplorerConn;
         }
         
         if (connectionInfo != null)
         {
            // Presets the field for the search kind. After a connection-string search, the plain
            // search text is stored, so ConnectionString never decrypts for this instance. After
            // an identifier search, the caller's casing is kept even though matching ignored case.
            switch (stringType)
            {
               case OracleProviderConnectionSearchStringType.ConnectionIdentifier:
                  connectionInfo.m_vConnectionIdentifier = connSearchString;
                  break;

               case OracleProviderConnectionSearchStringType.ConnectionName:
                  connectionInfo.m_vConnectionName = connSearchString;
                  break;

               case OracleProviderConnectionSearchStringType.ConnectionString:
                  connectionInfo.m_vConnectionString = connSearchString;
                  break;
            }
         }

         return connectionInfo;
      }

      /// <summary>
      /// Wraps every data explorer connection of the unmanaged DDEX 2.0, managed DDEX 2.0 and
      /// s_vFilterProvider providers, in that order, with one new instance per connection. A null
      /// array from any lookup is skipped, and with no connections the list is empty rather than
      /// null.
      /// </summary>
      public static List<OracleProviderInterfaceConnectionInformation> GetExplorerOracleConnections()
      {
         List<OracleProviderInterfaceConnectionInformation> connectionInfoList = new List<OracleProviderInterfaceConnectionInformation>();
         OracleProviderInterfaceConnectionInformation connectionInfo = null;
         IVsDataExplorerConnection[] vExplorerConns = null;

         vExplorerConns = DDEX2.OracleProviderUtilities.GetExplorerProviderConnections(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid);

         if (vExplorerConns != null)
         {
            foreach (IVsDataExplorerConnection vExplorerConn in vExplorerConns)
            {
                 connectionInfo = new OracleProviderInterfaceConnectionInformation();
                connectionInfo.m_vDataExplorerConnection = vExplorerConn;
                connectionInfoList.Add(connectionInfo);
            }
         }

         vExplorerConns = DDEX2.OracleProviderUtilities.GetExplorerProviderConnections(OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid);

         if (vExplorerConns != null)
         {
            foreach (IVsDataExplorerConnection vExplorerConn in vExplorerConns)
            {
                 connectionInfo = new OracleProviderInterfaceConnectionInformation();
                connectionInfo.m_vDataExplorerConnection = vExplorerConn;
                connectionInfoList.Add(connectionInfo);
            }
         }

         vExplorerConns = DDEX2.OracleProviderUtilities.GetExplorerProviderConnections(DDEX.OracleProviderUtilities.s_vFilterProvider);

         if (vExplorerConns != null)
         {
            foreach (IVsDataExplorerConnection vExplorerConn in vExplorerConns)
            {
                 connectionInfo = new OracleProviderInterfaceConnectionInformation();
                connectionInfo.m_vDataExplorerConnection = vExplorerConn;

              connectionInfoList.Add(connectionInfo);
            }
         }

         return connectionInfoList;
      }

      /// <summary>
      /// Registers a connection through DDEX2.OracleProviderUtilities.AddConnection and wraps it
      /// with ConnectionName preset to connName. It returns null when no connection was created.
      /// </summary>
      public static OracleProviderInterfaceConnectionInformation AddConnection(string connName, string connString, bool bIsConnStringEncrypted, bool bRefresh)
      {
         OracleProviderInterfaceConnectionInformation connectionInfo = null;

         IVsDataExplorerConnection vConn = DDEX2.OracleProviderUtilities.AddConnection(connName, connString, bIsConnStringEncrypted, bRefresh);

         if (vConn != null)
         {
           connectionInfo = new OracleProviderInterfaceConnectionInformation();
           connectionInfo.m_vDataExplorerConnection = vConn;

           if (bIsConnStringEncrypted)
             connString = Microsoft.VisualStudio.Data.Services.DataProtection.DecryptString(connString);

           connectionInfo.m_vConnectionName = connName;
         }
         return connectionInfo;
      }

      /// <summary>
      /// Delegates to the support object for the connection's provider, fetching and caching it on
      /// first use just as the properties do. It returns null for any provider other than the two
      /// DDEX 2.0 GUIDs and s_vMELTALINProvider. schemaName is passed through unchanged, including
      /// null.
      /// </summary>
      public OracleUILConnCtx GetOracleUILConnectionCtx(string schemaName)
      {
         IVsDataConnection dataConnection = m_vDataExplorerConnection.Connection;

         if (dataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid ||
            dataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
         {
           if (m_vOracleConnectionSupportDDEX2 == null)
             m_vOracleConnectionSupportDDEX2 = dataConnection.GetService(typeof(IVsDataConnectionSupport))
               as OracleProviderConnectionSupport;

           return m_vOracleConnectionSupportDDEX2.GetOracleUILConnectionCtx(schemaName);
         }
         else if (dataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
         {
           if (m_vOracleConnectionSupport == null)
             m_vOracleConnectionSupport = dataConnection.GetService(typeof(Microsoft.VisualStudio.Data.DataConnectionSupport)) as OracleConnectionSupport;

           return m_vOracleConnectionSupport.GetOracleUILConnectionCtx(schemaName);
         }

         return null;
      }
    }
}
