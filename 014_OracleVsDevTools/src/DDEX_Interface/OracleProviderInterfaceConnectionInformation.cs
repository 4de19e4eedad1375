using System;
using System.Data.Common;
using System.Data.OleDb;
using System.Collections.Generic;
using Oracle.DataAccess.Client;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data;
using Oracle.DataAccess.Types;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX2;


namespace Oracle.VsDevTools.DDEX_Interface
{
  /// <summary>
  ///  An MLS interface class for Oracle UIL connections.  Provides these connections to MLS.
  /// </summary>
  internal class OracleProviderInterfaceConnectionInformation
  {

    #region OracleProviderConnectionSearch Flags/Enums

    /// <summary>
    /// Flags to select to indicate which Oracle DDEX provider to use in searching.
    ///  Note, if only one flag is set, then search in only that provider, else search
    ///  in both, if both flags are set.
    /// </summary>
    [Flags]
    public enum OracleProviderConnectionSearchProviderType : System.UInt32
    {
      /// <summary>
      ///   Search in the DDEX 1.0 Oracle provider.
      /// </summary>
      Oracle_DDEX_1_0_Provider = 1,

      /// <summary>
      ///   Search in the DDEX 2.0 Oracle provider.
      /// </summary>
      Oracle_DDEX_2_0_Provider = 2,

      /// <summary>
      ///   Search in all Oracle DDEX providers.
      /// </summary>
      OracleAllProviders = 0x3,

      /// <summary>
      ///   Search all providers.
      /// </summary>
      AllProviders = 0xFFFFFFFF
    }



    /// <summary>
    /// Enum to indicate search string type.
    /// </summary>
    public enum OracleProviderConnectionSearchStringType
    {
      /// <summary>
      ///   Search string represents a connection string.
      /// </summary>
      ConnectionString = 0,
      /// <summary>
      ///   Search string represents a connection name.
      /// </summary>
      ConnectionName = 1,
      /// <summary>
      ///   Search string represents a connection identifier.
      /// </summary>
      ConnectionIdentifier = 2
    }

    #endregion Searching Flags/Enums


    #region Public Data Members

    /// <summary>
    /// Flag used to indicate whether to search both DDEX 1.0 and DDEX 2.0 connections, when searching
    /// on an input (connection name, connection identifier or decrypted connection string).  This flag
    /// is useful for searching for a DDEX 1.0 connection based upon a connection identifier which by
    /// definition should only be valid for DDEX 2.0 connections.  This flag is for those cases when
    /// the actual connection data is changing underneath us such as in the FileProperties connection
    /// page.
    /// </summary>
    public const bool s_vSearch_DDEX2_And_DDEX1_Connections = true;
    #endregion Public Data Members


    #region Public Accessors and Events

    /// <summary>
    /// Gets the connection string for this connection...
    /// </summary>
    /// <returns> the connection string for this connection</returns>
    public string ConnectionString
    {
      get
      {
        // The connection string is decrypted on first read and then cached. FindConnection with a
        // connection string search sets this field first, so the decrypt is skipped and the
        // caller's string is returned.
        if (null == m_vConnectionString)
        {
          m_vConnectionString = DataProtection.DecryptString(m_vDataExplorerConnection.EncryptedConnectionString);
        }
        return m_vConnectionString;
      }
    }//ConnectionString


    /// <summary>
    /// Gets the connection display string for this connection, which is similar
    ///  to the connection string, except that password (if any) values will not be
    ///  included.
    /// </summary>
    /// <returns> the connection string for this connection</returns>
    public string ConnectionDisplayString
    {
      get
      {
        if (null == m_vConnectionDisplayString)
        {
          // Read once from the live connection and cached; password values are not part of this
          // string.
          m_vConnectionDisplayString = m_vDataExplorerConnection.Connection.DisplayConnectionString;
        }
        return m_vConnectionDisplayString;
      }
    }//ConnectionDisplayString


    /// <summary>
    /// Gets the Connection name.  This is the name in the VS Data Explorer Tree.
    /// </summary>
    /// <returns> the connection name of the Connection</returns>
    public string ConnectionName
    {
      get
      {
        if (null == m_vConnectionName)
        {
          // Cached on first read, so a later rename in Data Explorer is not seen by this wrapper.
          m_vConnectionName = m_vDataExplorerConnection.DisplayName;
        }
        return m_vConnectionName;
      }
    }//ConnectionName


    /// <summary>
    /// Gets the connection identifier.
    /// </summary>
    /// <returns> the Connection identifier of the Connection</returns>
    public string ConnectionIdentifier
    {
      get
      {
        if (null == m_vConnectionIdentifier)
        {
          // The identifier is parsed from the decrypted connection string with the provider's own
          // properties class. For any other provider it stays null and is tried again on each
          // read.
          if (ProviderGuid == OracleProviderInterfaceProviderConstants.s_vMELTALINProviderDDEX2)
          {
            OracleProviderConnectionProperties connectionProperties = new OracleProviderConnectionProperties(ConnectionString);
            m_vConnectionIdentifier = connectionProperties.ConnectionPropertiesAccessor.Identifier;
          }
          else if (ProviderGuid == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
          {
            DDEX.OracleConnectionProperties connectionProperties = new DDEX.OracleConnectionProperties(ConnectionString);
            m_vConnectionIdentifier = connectionProperties.Identifier;
          }
        }
        return m_vConnectionIdentifier;
      }
    }//ConnectionIdentifier


    /// <summary>
    /// Gets the OracleConnection object of the Connection.  This is the underlying Oracle connection 
    /// for which this object represents.
    /// If the underlying VS connection has not been opened, a close/open will automatically kick in.
    /// </summary>
    /// <returns> the OracleConnection of the Connection</returns>
    public OracleConnection Connection
    {
      get
      {
        // Stays null for providers other than the two Oracle ones, so every read repeats the
        // lookup.
        if (null == m_vConnection)
        {
          IVsDataConnection vsDataConnection = m_vDataExplorerConnection.Connection;
          if (vsDataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProviderDDEX2)
          {
            // The support object is fetched once and shared with UILConnection and
            // GetOracleUILConnectionCtx.
            if (null == m_vOracleConnectionSupportDDEX2)
            {
              m_vOracleConnectionSupportDDEX2 =
                vsDataConnection.GetService(
                          typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            }
            m_vConnection = m_vOracleConnectionSupportDDEX2.OracleConnection;
          }
          else if (vsDataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
          {
            if (null == m_vOracleConnectionSupport)
            {
              // The DDEX 1.0 support object is requested by the DataConnectionSupport type, not
              // IVsDataConnectionSupport.
              m_vOracleConnectionSupport =
                vsDataConnection.GetService(
                          typeof(DataConnectionSupport)) as DDEX.OracleConnectionSupport;
            }
            m_vConnection = m_vOracleConnectionSupport.ProviderObject as OracleConnection;
          }
        }
        return m_vConnection;
      }
    }//Connection


    /// <summary>
    /// Gets the "raw" Oracle DbConnection object of the Connection.  This is the underlying Oracle connection 
    /// for which this object represents.
    /// If the underlying VS connection has not been opened, a close/open will automatically kick in.
    /// </summary>
    /// <returns> the DbConnection of the Connection</returns>
    public DbConnection DbConnection
    {
      get
      {
        // Works for any provider that exposes IVsDataConnectionSupport. It stays null, and is
        // asked for again, when the service is missing or its provider object is not a
        // DbConnection.
        if (null == m_vDbConnection)
        {
          IVsDataConnection vsDataConnection = m_vDataExplorerConnection.Connection;
          IVsDataConnectionSupport vsDataConnectionSupport =
            vsDataConnection.GetService(
                      typeof(IVsDataConnectionSupport)) as IVsDataConnectionSupport;
          if (null != vsDataConnectionSupport)
          {
            m_vDbConnection = vsDataConnectionSupport.ProviderObject as DbConnection;
          }
        }
        return m_vDbConnection;
      }
    }//DbConnection


    /// <summary>
    /// Gets the UILConnection object of the Connection.
    /// </summary>
    /// <returns> the UILConnection of the Connection</returns>
    public OracleUILConn UILConnection
    {
      get
      {
        if (null == m_vUILConnection)
        {
          IVsDataConnection vsDataConnection = m_vDataExplorerConnection.Connection;
          if (vsDataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProviderDDEX2)
          {
            if (null == m_vOracleConnectionSupportDDEX2)
            {
              m_vOracleConnectionSupportDDEX2 =
                vsDataConnection.GetService(
                          typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
            }
            m_vUILConnection = m_vOracleConnectionSupportDDEX2.UILConnection;
          }
          else if (vsDataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
          {
            if (null == m_vOracleConnectionSupport)
            {
              m_vOracleConnectionSupport =
                vsDataConnection.GetService(
                          typeof(DataConnectionSupport)) as DDEX.OracleConnectionSupport;
            }
            m_vUILConnection = m_vOracleConnectionSupport.UILConnection;
          }
        }
        return m_vUILConnection;
      }
    }//UILConnection


    /// <summary>
    /// Gets the provider GUID...
    /// </summary>
    /// <returns> the provider Guid</returns>
    public Guid ProviderGuid
    {
      get
      {
        // Guid.Empty means the provider has not been read yet.
        if (Guid.Empty == m_vProviderGuid)
        {
          m_vProviderGuid = m_vDataExplorerConnection.Provider;
        }
        return m_vProviderGuid;
      }
    }//ProviderGuid


    /// <summary>
    /// Gets the UIHierarchy object of the Connection.
    /// </summary>
    /// <returns> the UIHierarchy of the Connection</returns>
    public IVsUIHierarchy UIHierarchy
    {
      get
      {
        if (null == m_vUIHierarchy)
        {
          // Null when the explorer connection does not implement IVsUIHierarchy.
          m_vUIHierarchy = m_vDataExplorerConnection as IVsUIHierarchy;
        }
        return m_vUIHierarchy;
      }
    }//UIHierarchy

    #endregion Public Accessors and Events


    #region Protected Data Members

    /// <summary>
    /// Guid that identifies the DDEX provider...
    /// </summary>
    protected Guid m_vProviderGuid = Guid.Empty;

    #endregion Protected Data Members


    #region Private Constructors

    /// <summary>
    /// Protected constructor, use FindConnection() method to construct a new OracleProviderInterfaceConnectionInformation object.
    /// </summary>
    protected OracleProviderInterfaceConnectionInformation()
    {
    }//OracleProviderInterfaceConnectionInformation


    #endregion Private Constructors


    #region Searching Members
    /// <summary>
    /// Utility function to search for the DDEX 2.0 Explorer Connection with the input connection
    ///  identifier.
    /// </summary>
    /// <param name="connId">the connection identifier</param>
    /// <returns>the DDEX 2.0 Explorer Connection, or null if not found.</returns>
    public static IVsDataExplorerConnection 
      Find_DDEX20_ExplorerProviderConnection(string connId)
    {
      // Search DDEX 2 connections by their connection identifier.
      if (connId.StartsWith("{2.0}"))
      {
        // The "{2.0}" prefix picks the DDEX 2.0 list. A null connId throws at StartsWith, and an
        // identifier with neither prefix returns null.
        IVsDataExplorerConnection[] exConns = 
          OracleProviderUtilities.GetExplorerProviderConnections(OracleProviderConstants.s_vProviderGuid);
        foreach (IVsDataExplorerConnection ec in exConns)
        {
          // Each candidate's connection string is decrypted and parsed per iteration, so the cost
          // grows with the number of connections. The match ignores case and the first match wins.
          if (0 == String.Compare(
              new OracleProviderConnectionProperties(
                DataProtection.DecryptString(ec.EncryptedConnectionString)).ConnectionPropertiesAccessor.Identifier ,
              connId, StringComparison.InvariantCultureIgnoreCase))
          {
            return ec;
          }
        }
      }// end of DDEX Prefix 2
      else if (connId.StartsWith("{1.0}"))
      {
        // For DDEX 1 connections, compare against the identifier of the decrypted connection properties.
        IVsDataExplorerConnection[] exConns = 
          OracleProviderUtilities.GetExplorerProviderConnections(DDEX.OracleProviderUtilities.s_vFilterProvider);
        // Despite the method name, "{1.0}" identifiers are looked up here in the DDEX 1.0
        // provider's list.
        foreach (IVsDataExplorerConnection ec in exConns)
        {
          if (0 == String.Compare(
              (new DDEX.OracleConnectionProperties(
                DataProtection.DecryptString(ec.EncryptedConnectionString)).Identifier),
              connId, StringComparison.InvariantCultureIgnoreCase))
          {
            return ec;
          }
        }
      }// end of DDEX Prefix 1

      return null;
    }//Find_DDEX20_ExplorerProviderConnection

    /// <summary>
    /// Searches the Oracle DDEX 1.0 and/or DDEX 2.0 connections, based upon the search string and search flags
    ///   settings (via OracleProviderConnectionSearchStringType enumeration).  This method throws an
    ///   exception if the input search string parameter is null.
    ///   
    /// The returned OracleProviderInterfaceConnectionInformation object is a new wrapper around the
    ///   found Data Explorer connection.
    /// </summary>
    /// <param name="connSearchString">The search string</param>
    /// <param name="stringType">type of search string - Connection name, string or identifier</param>
    /// <param name="providerType">DDEX 1.0, DDEX 2.0 or both</param>
    /// <returns>the OracleInterfaceConnection object if found, or null if not found.</returns>
    public static
      OracleProviderInterfaceConnectionInformation
        FindConnection(string connSearchString, OracleProviderConnectionSearchStringType stringType,
                       OracleProviderConnectionSearchProviderType providerType)
    {
      // The result is null when nothing matches; a null search string throws for identifier
      // searches.
      OracleProviderInterfaceConnectionInformation resultDDEXConn = null;

      IVsDataExplorerConnection foundExConn =  null;

      switch (stringType)
      {
        case OracleProviderConnectionSearchStringType.ConnectionIdentifier:
          // For identifier searches the prefix, not providerType, chooses the provider. The
          // provider-specific cases only add the rule that the prefix must match, so "{1.0}x" with
          // the DDEX 2.0 flag returns null.
          switch (providerType)
          {
            // Any other flag value, such as 5, falls through to default and behaves like a search
            // of all providers.
            default:
            case OracleProviderConnectionSearchProviderType.AllProviders:
            case OracleProviderConnectionSearchProviderType.OracleAllProviders:
              foundExConn = Find_DDEX20_ExplorerProviderConnection(connSearchString);
              break;
            case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Provider:
              if (connSearchString.StartsWith("{2.0}"))
              {
                foundExConn = Find_DDEX20_ExplorerProviderConnection(connSearchString);
              }
              break;
            case OracleProviderConnectionSearchProviderType.Oracle_DDEX_1_0_Provider:
              if (connSearchString.StartsWith("{1.0}"))
              {
                foundExConn = Find_DDEX20_ExplorerProviderConnection(connSearchString);
              }
              break;
          }
          break;


        case OracleProviderConnectionSearchStringType.ConnectionName:
          // Search based upon unique connection name...

          // Search DDEX 2/1 connections...
          try
          {
            // The indexer throws KeyNotFoundException for an unknown name; that is treated as not
            // found.
            foundExConn = OracleProviderUtilities.DataExplorerConnectionManager.Connections[connSearchString];
          }
          catch (KeyNotFoundException)
          {
            foundExConn = null;
          }
          // Now check if we found a connection, but the connection found is not
          // part of what we're searching on...
          if (null != foundExConn)
          {
            // The name lookup spans every provider, so a hit is dropped when its provider is
            // outside providerType.
            switch (providerType)
            {
              default:
              case OracleProviderConnectionSearchProviderType.AllProviders:
                break;
              case OracleProviderConnectionSearchProviderType.OracleAllProviders:
                {
                  if (!((OracleProviderConstants.s_vProviderGuid == foundExConn.Provider) ||
                        (DDEX.OracleProviderUtilities.s_vFilterProvider == foundExConn.Provider))
                     )
                  {
                    foundExConn = null;
                  }
                }
                break;
              case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Provider:
                {
                  if (OracleProviderConstants.s_vProviderGuid != foundExConn.Provider)
                  {
                    foundExConn = null;
                  }
                }
                break;
              case OracleProviderConnectionSearchProviderType.Oracle_DDEX_1_0_Provider:
                {
                  if (DDEX.OracleProviderUtilities.s_vFilterProvider != foundExConn.Provider)
                  {
                    foundExConn = null;
                  }
                }
                break;
            }
          }
          break;


        case OracleProviderConnectionSearchStringType.ConnectionString:
          switch (providerType)
          {
            default:
            case OracleProviderConnectionSearchProviderType.AllProviders:
              {
                // Each explorer connection's provider is searched in turn, so a provider may be
                // searched more than once. The break ends the foreach at the first hit. The false
                // argument marks the search string as plain, not encrypted.
                foreach (IVsDataExplorerConnection ec in
                         OracleProviderUtilities.DataExplorerConnectionManager.Connections.Values)
                {
                  foundExConn =
                    OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
                      ec.Provider, connSearchString, false);
                  if (null != foundExConn)
                  {
                    break;
                  }
                }
                break;
              }
            case OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Provider:
              {
                foundExConn =
                  OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
                    OracleProviderConstants.s_vProviderGuid, connSearchString, false);
                break;
              }
            case OracleProviderConnectionSearchProviderType.Oracle_DDEX_1_0_Provider:
              {
                foundExConn =
                  OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
                    DDEX.OracleProviderUtilities.s_vFilterProvider, connSearchString, false);
                break;
              }
            // DDEX 2.0 is searched first, so it wins when both providers hold the same string.
            case OracleProviderConnectionSearchProviderType.OracleAllProviders:
              {
                // Search DDEX 2 connections first...
                foundExConn =
                  OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
                    OracleProviderConstants.s_vProviderGuid, connSearchString, false);
                if (null != foundExConn)
                {
                  break;
                }
                // Also search DDEX 1 connections...
                foundExConn =
                  OracleProviderUtilities.DataExplorerConnectionManager.FindConnection(
                    DDEX.OracleProviderUtilities.s_vFilterProvider, connSearchString, false);
                break;
              }
          }
          break;
      }// end of switch (stringType)

      // A new wrapper is made for each successful search; wrappers do not share caches.
      if (null != foundExConn)
      {
        resultDDEXConn = new OracleProviderInterfaceConnectionInformation();
        resultDDEXConn.m_vDataExplorerConnection = foundExConn;
      }
      // Remember the search key on the result, based upon the search key (stringType) type.
      if (null != resultDDEXConn)
      {
        // The caller's search key seeds the matching cache, so that getter returns the caller's
        // text. For example, a search for "{2.0}ABC" that matches a stored "{2.0}abc" makes
        // ConnectionIdentifier return "{2.0}ABC".
        switch (stringType)
        {
          case OracleProviderConnectionSearchStringType.ConnectionIdentifier:
            resultDDEXConn.m_vConnectionIdentifier = connSearchString;
            break;
          case OracleProviderConnectionSearchStringType.ConnectionName:
            resultDDEXConn.m_vConnectionName = connSearchString;
            break;
          case OracleProviderConnectionSearchStringType.ConnectionString:
            resultDDEXConn.m_vConnectionString = connSearchString;
            break;
        }
      }

      return resultDDEXConn;
    }//FindConnection 
    #endregion Searching Members

    #region Utility Members
    /// <summary>
    /// Gets the Oracle connections in the Data Explorer Connection Manager.
    /// </summary>
    /// <returns>List<OracleInterfaceConnection> list of Oracle ConnectionInformation objects.</returns>
    public static List<OracleProviderInterfaceConnectionInformation>
      GetExplorerOracleConnections()
    {
      // Create a copy of the connections - we do not want people mucking with these connections
      //  through the IDE, so we'll need the MLS code to call Add/Remove/Updates, etc. when the
      //  tree is modified - and not the other way around.
      List<OracleProviderInterfaceConnectionInformation> 
        interfaceConnections = new List<OracleProviderInterfaceConnectionInformation>();
      OracleProviderInterfaceConnectionInformation tempDDEXConn = null;

      // DDEX 2.0 connections are listed before DDEX 1.0 ones, and a null array from either
      // provider adds nothing.
      IVsDataExplorerConnection[] exConns = 
        OracleProviderUtilities.GetExplorerProviderConnections(OracleProviderConstants.s_vProviderGuid);
      if (null != exConns)
      {
        foreach(IVsDataExplorerConnection exConn in exConns)
        {
          // Every call builds fresh wrappers, each with empty caches.
          tempDDEXConn = new OracleProviderInterfaceConnectionInformation();
          tempDDEXConn.m_vDataExplorerConnection = exConn;
          interfaceConnections.Add(tempDDEXConn);
        }
      }
      exConns = 
        OracleProviderUtilities.GetExplorerProviderConnections(DDEX.OracleProviderUtilities.s_vFilterProvider);
      if (null != exConns)
      {
        foreach(IVsDataExplorerConnection exConn in exConns)
        {
          tempDDEXConn = new OracleProviderInterfaceConnectionInformation();
          tempDDEXConn.m_vDataExplorerConnection = exConn;
          interfaceConnections.Add(tempDDEXConn);
        }
      }
      return interfaceConnections;
    }//GetExplorerOracleConnections
    #endregion Utility Members

    #region Adding Connection Members
    /// <summary>
    /// Add a brand new Oracle connection to the Visual Studio Data Explorer Connection Tree using the 
    /// Oracle DDEX 2.0 provider.
    /// The Output is null if there is an error...
    /// </summary>
    /// <param name="connName"> the unique name of the new connection.</param>
    /// <param name="connString"> the raw connection string... used for the connection.</param>
    /// <param name="bIsConnStringEncrypted"> true if the connection string is encrypted.
    /// </param>
    /// <param name="bRefresh"> the bool used to cause updates to Data Explorer hierarchy nodes, etc... This boolean allows
    ///  a new connection to be created without causing updates to the Data Explorer...wait until all necessary
    ///  data connection information is set...connection name, connection string and time created
    ///  using the various accessors on new connection before causing updates by setting bRefresh to true.</param>
    /// <returns>OracleInterfaceConnection - newly created Connection object (which itself is wrapped from the underlying 
    ///  "raw" DDEX connection).</returns>
    public static 
      OracleProviderInterfaceConnectionInformation 
                      AddConnection(string connName, string connString, bool bIsConnStringEncrypted, bool bRefresh)
    {
      OracleProviderInterfaceConnectionInformation newDDEXConn = null;
      IVsDataExplorerConnection newExConn = 
        OracleProviderUtilities.AddConnection(connName, connString, bIsConnStringEncrypted, bRefresh);
      // Null is returned when the utility could not add the connection.
      if (null != newExConn)
      {
        newDDEXConn = new OracleProviderInterfaceConnectionInformation();
        newDDEXConn.m_vDataExplorerConnection = newExConn;

        if (bIsConnStringEncrypted)
        {    
          connString = DataProtection.DecryptString(connString);
        }

        // Only the name is seeded; every other value is read lazily from the new explorer
        // connection.
        newDDEXConn.m_vConnectionName = connName;
      }

      return newDDEXConn;
    }//AddConnection
    #endregion Adding Connection Members

    #region Intellisense UIL Connection Ctx Member
    /// <summary>
    /// Provides an OracleUILConnCtx context to the underlying OracleUILConn for this connection.  "Raw" DDEX connections
    /// are not enough to provide an intellisense context to an oracle connection...
    /// we use the connection support object of this connection to afford ourselves an intellisense
    /// context.
    /// </summary>
    /// <param name="schemaName"></param>
    /// <returns>OracleUILConnCtx - an Oracle intellisense context</returns>
    public OracleUILConnCtx GetOracleUILConnectionCtx(string schemaName)
    {
      IVsDataConnection vsDataConnection = m_vDataExplorerConnection.Connection;
      // Returns null for providers other than the two Oracle ones.
      if (vsDataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProviderDDEX2)
      {
        if (null == m_vOracleConnectionSupportDDEX2)
        {
          m_vOracleConnectionSupportDDEX2 = 
            vsDataConnection.GetService(
            typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        }
        return m_vOracleConnectionSupportDDEX2.GetOracleUILConnectionCtx(schemaName);
      }
      else if (vsDataConnection.Provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
      {
        if (null == m_vOracleConnectionSupport)
        {
          m_vOracleConnectionSupport =
            vsDataConnection.GetService(
            typeof(DataConnectionSupport)) as DDEX.OracleConnectionSupport;
        }
        return m_vOracleConnectionSupport.GetOracleUILConnectionCtx(schemaName);
      }
      else
      {
        return null;
      }
    }//GetOracleUILConnectionCtx
    #endregion Intellisense UIL Connection Ctx Member


    #region Protected Data Members

    /// <summary>
    /// Connection string used by this Connection.
    /// </summary>
    protected string m_vConnectionString;

    /// <summary>
    /// Connection display string used by this Connection.
    /// </summary>
    protected string m_vConnectionDisplayString;

    /// <summary>
    /// Connection name (name as it appears in the Data Explorer).
    /// </summary>
    protected string m_vConnectionName;

    /// <summary>
    /// Connection identifier...
    /// </summary>
    protected string m_vConnectionIdentifier;

    /// <summary>
    /// OracleConnection object representing the "underlying connection for this connection,
    /// presented as an Oracle DDEX MELTALIN.NET OracleConnection object.  Use DbConnection if you need a raw provider
    /// independent Oracle connection without DDEX functionality.
    /// </summary>
    protected OracleConnection m_vConnection;

    /// <summary>
    /// Oracle Provider Independent DbConnection object...
    /// </summary>
    protected DbConnection m_vDbConnection;

    /// <summary>
    /// OracleUILConn member variable used to provide an intellisense connection context since 
    /// DDEX raw DbConnection's are not enough to provide an intellisense context.
    /// </summary>
    protected OracleUILConn m_vUILConnection;

    /// <summary>
    /// UI hierarchy - used to get the Connection root object.
    /// </summary>
    protected IVsUIHierarchy m_vUIHierarchy;

    /// <summary>
    /// Data Explorer Connection at the root of the data explorer tree...
    /// </summary>
    private IVsDataExplorerConnection m_vDataExplorerConnection;

    // The Oracle Connection support object...
    private OracleProviderConnectionSupport m_vOracleConnectionSupportDDEX2;
    /// <summary>
    /// Support objects are cached per wrapper and shared by Connection, UILConnection and
    /// GetOracleUILConnectionCtx.
    /// </summary>
    private DDEX.OracleConnectionSupport m_vOracleConnectionSupport;

    #endregion Protected Data Members

  }//OracleProviderInterfaceConnectionInformation
}// end of namespace Oracle.VsDevTools.DDEX_Interface
