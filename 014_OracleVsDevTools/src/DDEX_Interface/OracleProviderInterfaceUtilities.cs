/*
 * A static facade over Oracle connections in Server Explorer that hides which of two provider
 * generations, the DDEX2 and DDEX namespaces, owns a connection. Lookups by name try DDEX2 first
 * and fall back to DDEX. Calls that take a connection id choose the provider from its {2.0} or
 * {1.0} prefix. Methods that return lists concatenate both results, DDEX2 entries first. Visual
 * Studio services are created lazily and cached in static fields shared by every caller. The class
 * also parses hex strings, creates COM objects, reads and saves option settings, and finds app or
 * web config files for Entity Framework through an event handler that InitializeProvider attaches
 * and UninitializeProvider detaches.
 */
#region

using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml.Schema;
using System.Windows.Forms;
using Oracle.Management.Omo;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using VSLangProj;
using VSLangProj80;
using System.Data;
using System.Diagnostics;
using System.Text;

using Oracle.VsDevTools.DDEX;
using Oracle.VsDevTools.DDEX2;
using Oracle.DataAccess.Client;

#endregion

namespace Oracle.VsDevTools.DDEX_Interface
{
  #region OracleProviderInterfaceUtilities

  internal static class OracleProviderInterfaceUtilities
  {
    #region Common Interface
    #region Properties
    private static bool s_vIsdbProjRef = false;
    public static bool IsdbProjRef
    {
      get { return s_vIsdbProjRef; }
      set { s_vIsdbProjRef = value;}
    }

    // Only SYSDBA connections
    private static bool s_vEnableOnlySysDBA = false;
    public static bool EnableOnlySysDBA
    {
      get { return s_vEnableOnlySysDBA; }
      set { s_vEnableOnlySysDBA = value;}
    }

    private static ServiceProvider s_vServiceProvider = (ServiceProvider)null;
    public static ServiceProvider SystemServiceProvider
    {
      get
      {
        // Created on first use from the package's OLE service provider, so OracleUILGlobal.VSGPkg
        // must be set by then; the same wrapper then serves VsLocalRegistry and UIHierarchyWindow.
        if (s_vServiceProvider == null)
        {
          s_vServiceProvider = new ServiceProvider(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);
        }

        return s_vServiceProvider;
      }
    }

    private static ILocalRegistry s_vVsLocalRegistry = (ILocalRegistry)null;
    public static ILocalRegistry VsLocalRegistry
    {
      get
      {
        // The registry is cached only once GetService returns non-null; a null result leaves the
        // field null, and the lookup is retried on the next access.
        if (s_vVsLocalRegistry == null)
        {
          s_vVsLocalRegistry = OracleProviderInterfaceUtilities.SystemServiceProvider.GetService(typeof(ILocalRegistry)) as ILocalRegistry;
        }

        return s_vVsLocalRegistry;
      }
    }

    private static IVsUIHierarchyWindow s_vUIHierarchyWindow = (IVsUIHierarchyWindow)null;
    public static IVsUIHierarchyWindow UIHierarchyWindow
    {
      get
      {
        if (s_vUIHierarchyWindow == null)
        {
          // Fetches the hierarchy window of the Server Explorer tool window through the shared
          // service provider, then reuses it.
          s_vUIHierarchyWindow = VsShellUtilities.GetUIHierarchyWindow(OracleProviderInterfaceUtilities.SystemServiceProvider, System.ComponentModel.Design.StandardToolWindows.ServerExplorer);
        }

        return s_vUIHierarchyWindow;
      }
    }

    public static string s_vDDEXProviderKeyName = null;
    public static string DDEXProviderRegistryKeyName
    {
      get
      {
        // The key is computed once and cached; a null or empty version leaves the field null, so
        // the property returns null and tries again on the next access.
        if (s_vDDEXProviderKeyName == null)
        {
          string version = OracleUILGlobal.VSGPkg.VisualStudioVersion;

          if ((version != null) && (version.Length > 0))
          {

            // Prefix matching folds longer version strings onto the short form: 9.0.30729 yields
            // Software\Oracle\VsDevTools\9.0\DDEX_Provider, while 12.0 falls through to the last
            // branch and is inserted unchanged.
            if (version.StartsWith("8.0"))
            {
              s_vDDEXProviderKeyName = "Software\\Oracle\\VsDevTools\\8.0\\DDEX_Provider";
            }
            else if (version.StartsWith("9.0"))
            {
              s_vDDEXProviderKeyName = "Software\\Oracle\\VsDevTools\\9.0\\DDEX_Provider";
            }
            else if (version.StartsWith("10.0"))
            {
              s_vDDEXProviderKeyName = "Software\\Oracle\\VsDevTools\\10.0\\DDEX_Provider";
            }
            else
            {
              s_vDDEXProviderKeyName = "Software\\Oracle\\VsDevTools\\" + version + "\\DDEX_Provider";
            }

          }
        }

        return s_vDDEXProviderKeyName;
      }
    }

    /// <summary>
    /// Holds the delegate that InitializeProvider subscribes, so UninitializeProvider can remove
    /// that same instance; it is null while no handler is attached.
    /// </summary>
    public static EFOracleProviderServices.EdmInUseEvent s_vEdmInUseEvent = null;
    /// <summary>
    /// Interface id requested from ILocalRegistry.CreateInstance in CreateLocalObjectFromClsID; the
    /// pointer returned for it is wrapped with Marshal.GetObjectForIUnknown.
    /// </summary>
    public static Guid s_vIUnknown = new Guid("00000000-0000-0000-c000-000000000046");
    #endregion Properties

    #region methods

    public static void DisplayStatementTracing(string connName)
    {
      // Frame 1 is the caller of this method, so the tracing header names the method and declaring
      // type that asked for tracing, not DisplayStatementTracing itself.
      StackFrame stackFrame = new StackFrame(1, true);
      string connectionName;
      if (connName != null && connName.Length > 0)
      {
        // A non-empty name gives a label such as ODT:MyConn; a null or empty name gives just ODT.
        connectionName = string.Format("{0}:{1}", "ODT", connName);
      }
      else
      {
        connectionName = "ODT";
      }
      
      OracleUILHelper.DisplayStatementTracingHeader(new StatementTracingEventArgs(connectionName, stackFrame.GetMethod().DeclaringType.Name, stackFrame.GetMethod().Name, null, null));
    }

    /// <summary>
    /// Get connection string given a connection name. This api can be used by both OOB and DDEX.
    /// </summary>
    /// <param name="connName">Connection Name</param>
    /// <param name="strDisplayConnString">Display Connection String</param>
    /// <param name="strConnString">The raw connection string</param>
    /// <returns>True if the connection string was found</returns>
    public static bool GetConnectionString(string connName, out string strDisplayConnString, out string strConnString)
    {
      // DDEX2 is asked first, so a name known to both providers resolves there; if both fail, the
      // out values are whatever the DDEX call left in them.
      if (Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetConnectionString(connName, out strDisplayConnString, out strConnString))
        return true;
      if (Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetConnectionString(connName, out strDisplayConnString, out strConnString))
        return true;

      return false;
    }

    /// <summary>
    /// Get the Server Explorer connection identifier corresponding to a connection name
    /// </summary>
    /// <param name="connName">Connection Name</param>
    /// <returns>The connection identifier, or null if not found</returns>
    public static string GetExplorerConnectionIdFromConnectionName(string connName)
    {
      string connectionId = null;

      // Same precedence as GetConnectionString: DDEX2 first, then DDEX, and null when neither
      // knows the name.
      connectionId = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetExplorerConnectionIdFromConnectionName(connName);
      if (connectionId != null)
        return connectionId;
      connectionId = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerConnectionIdFromConnectionName(connName);
      if (connectionId != null)
        return connectionId;

      return null;
    }

    public static OracleUILConn GetPackageConnectionByName(string connName)
    {
      OracleUILConn uilConn = null;

      // DDEX2 first, then DDEX; null when neither has a package connection under this name.
      uilConn = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetPackageConnectionByName(connName);
      if (uilConn != null)
        return uilConn;
      uilConn = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetPackageConnectionByName(connName);
      if (uilConn != null)
        return uilConn;

      return uilConn;
    }

    public static bool RemoveSEConnection(string connName)
    {
      try
      {
        // The indexer throws KeyNotFoundException for an unknown name, which the catch turns into
        // false; only DDEX2 explorer connections are searched, and other exceptions propagate.
        IVsDataExplorerConnection dec = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.Connections[connName];
        Oracle.VsDevTools.DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.RemoveConnection(dec);
        return true;
      }
      catch (KeyNotFoundException)
      {
        return false;
      }
    }

    /// <summary>
    /// Get an OracleUILCon object corresponding to a DataExplorer connection identifier
    /// </summary>
    /// <param name="connId">Connection Identifier</param>
    /// <returns>The corresponding OracleUILCon object</returns>
    public static OracleUILConn GetUILConnection(string connId)
    {
      // The id prefix picks the provider: {2.0} goes to DDEX2, {1.0} to DDEX, anything else gives
      // null; connId must not be null because StartsWith is called on it.
      if (connId.StartsWith("{2.0}"))
      {
        return Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetUILConnection(connId);
      }
      else if (connId.StartsWith("{1.0}"))
      {
        return Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetUILConnection(connId);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Find the OracleUILConn exposed by the OOB that corresponds to a DataExplorer connection with the given Id
    /// </summary>
    /// <param name="connId"> connection Id </param>
    /// <returns> The OracleUILConn object</returns>
    public static OracleUILConn FindPackageConnection(string connId)
    {
      // Same prefix dispatch as GetUILConnection, with null for an id that has neither prefix.
      if (connId.StartsWith("{2.0}"))
      {
        return Oracle.VsDevTools.DDEX2.OracleProviderUtilities.FindPackageConnection(connId);
      }
      else if (connId.StartsWith("{1.0}"))
      {
        return Oracle.VsDevTools.DDEX.OracleProviderUtilities.FindPackageConnection(connId);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Start the Debugger for a Dir Dbg session
    /// </summary>
    /// <param name="connId">The connection Id</param>
    /// <param name="connCtx">The connection context</param>
    /// <param name="debugType">The debug type</param>
    /// <param name="debugMode">The direct debug mode</param>
    /// <param name="schemaName">The schema name</param>
    /// <param name="objectName">The object name</param>
    internal static void StartDebuggerForDirDbg(string connId, OracleUILConnCtx connCtx, OracleVSGDebugType debugType, OracleVSGDirectDebugMode debugMode, string schemaName, string objectName)
    {
      // An id with neither prefix matches no branch, and nothing is started.
      if (connId.StartsWith("{2.0}"))
      {
        IVsDataExplorerConnection ec = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.FindExplorerConnection(connId);

        // The connection support comes from the connection's own service lookup; the as cast
        // yields null if the service is not an OracleProviderConnectionSupport, and that null is
        // passed on.
        object obj = ec.Connection.GetService(typeof(IVsDataConnectionSupport));
        OracleProviderConnectionSupport cs = obj as OracleProviderConnectionSupport;

        Oracle.VsDevTools.DDEX2.OracleProviderUtilities.StartDebuggerForDirDbg(cs, connCtx, debugType, debugMode, schemaName, objectName);

      }
      else if (connId.StartsWith("{1.0}"))
      {
        DataExplorerConnection ec = Oracle.VsDevTools.DDEX.OracleProviderUtilities.FindExplorerConnection(connId);
        // A DDEX connection reaches its connection support through its hierarchy, so a
        // DataViewHierarchyAccessor wraps ec.Hierarchy to get there.
        DataViewHierarchyAccessor dvha = new DataViewHierarchyAccessor(ec.Hierarchy);

        Oracle.VsDevTools.DDEX.OracleProviderUtilities.StartDebuggerForDirDbg((object)dvha.Connection.ConnectionSupport as Oracle.VsDevTools.DDEX.OracleConnectionSupport, connCtx, debugType, debugMode, schemaName, objectName);
      }

    }
    /// <summary>
    /// Set the debug order for a given connection
    /// </summary>
    /// <param name="connId"> The connection Id</param>
    /// <param name="orderToSet"> The debug order to set</param>
    public static void SetExplorerOracleConnectionDebugOrder(string connId, int orderToSet)
    {
      // An id with neither prefix is ignored and no order is stored.
      if (connId.StartsWith("{2.0}"))
      {
        Oracle.VsDevTools.DDEX2.OracleProviderUtilities.SetExplorerOracleConnectionDebugOrder(connId, orderToSet);
      }
      else if (connId.StartsWith("{1.0}"))
      {
        Oracle.VsDevTools.DDEX.OracleProviderUtilities.SetExplorerOracleConnectionDebugOrder(connId, orderToSet);
      }
    }
    /// <summary>
    /// Get the debug order for a given connection
    /// </summary>
    /// <param name="connId"> The connection Id</param>
    /// <returns> Int representing the debug order</returns>
    public static int GetExplorerOracleConnectionDebugOrder(string connId)
    {
      // Returns -1 when the id has neither prefix.
      if (connId.StartsWith("{2.0}"))
      {
        return Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetExplorerOracleConnectionDebugOrder(connId);
      }
      else if (connId.StartsWith("{1.0}"))
      {
        return Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerOracleConnectionDebugOrder(connId);
      }
      else
      return -1;
    }

    /// <summary>
    /// Fetches connection names for Oracle connections in Server Explorer 
    /// </summary>
    /// <param name="bOnlySysdbaConns">True if only sysdba connections should be returned</param>
    /// <param name="connArray"> connection names for Oracle connections in Server Explorer </param>
    public static void GetConnectionNamesFromSE(bool bOnlySysdbaConns, out string[] connArray)
    {
      string[] connArray2 = null;
      string[] connArray1 = null;

      // DDEX2 names are placed first in the merged array, then DDEX names.
      Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetConnectionNamesFromSE(bOnlySysdbaConns, out connArray1);
      Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetConnectionNamesFromSE(bOnlySysdbaConns, out connArray2);



      // A null result counts as zero length, so the output is never null: 2 DDEX2 names and 3 DDEX
      // names give 5 entries, with the DDEX ones starting at index 2.
      int len1 = (connArray1 == null) ? 0 : connArray1.Length;
      int len2 = (connArray2 == null) ? 0 : connArray2.Length;

      if (len1 + len2 > 0)
      {
        connArray  = new string[len1 + len2];

        if (len1 > 0)
        {
          connArray1.CopyTo(connArray, 0);
        }
        if (len2 > 0)
        {
          connArray2.CopyTo(connArray, len1);
        }
      }
      else
      {
        // Both sources empty or null gives an empty array rather than null.
        connArray = new string[0];
      }

    }

    /// <summary>
    /// Fetches connection names and Ids for Oracle connections in Server Explorer 
    /// </summary>
    /// <param name="bOnlySysdbaConns">True if only sysdba connections should be returned</param>
    /// <param name="connIds"> connections ids for Oracle connections in Server Explorer </param>
    /// <param name="connNames"> connection names for Oracle connections in Server Explorer </param>
    public static void GetConnectionIdsNamesFromSE(bool bOnlySysdbaConns, out string[] connIds, out string[] connNames)
    {
      string[] connIds1 = null;
      string[] connNames1 = null;
      // Ids and names are merged separately below, DDEX2 first in each; the i-th id matches the
      // i-th name only when each provider returns id and name arrays of equal length.
      Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetConnectionIdsNamesFromSE(bOnlySysdbaConns, out connIds1, out connNames1);

      string[] connIds2 = null;
      string[] connNames2 = null;
      Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetConnectionIdsNamesFromSE(bOnlySysdbaConns, out connIds2, out connNames2);
      
      int len1 = (connIds1 == null) ? 0 : connIds1.Length;
      int len2 = (connIds2 == null) ? 0 : connIds2.Length;

      if (len1 + len2 > 0)
      {
        connIds = new string[len1 + len2];
        if (len1 > 0)
        {
          connIds1.CopyTo(connIds, 0);
        }

        if (len2 > 0)
        {
          connIds2.CopyTo(connIds, len1);
        }
      }
      else
      {
        connIds = new string[0];
      }
      
      
      
      // len1 and len2 are recomputed from the name arrays, not carried over from the id arrays.
      len1 = (connNames1 == null) ? 0 : connNames1.Length;
      len2 = (connNames2 == null) ? 0 : connNames2.Length;

      if (len1 + len2 > 0)
      {
        connNames = new string[len1 + len2];
        if (len1 > 0)
        {
          connNames1.CopyTo(connNames, 0);
        }

        if (len2 > 0)
        {
          connNames2.CopyTo(connNames, len1);
        }
      }
      else
      {
        connNames = new string[0];
      }
    }

    /// <summary>
    /// Get connection identifier list for all Oracle connections (OOB and DDEX) from Server Explorer
    /// </summary>
    /// <returns> Array of connection identifiers</returns>
    public static string[] GetExplorerOracleConnectionIdentifierList()
    {
      string[] connIdentifiers = null;
      string[] connIdentifiers2 = null;
      string[] connIdentifiers1 = null;


      // Merged DDEX2 first with null treated as empty, in the same way as
      // GetConnectionNamesFromSE.
      connIdentifiers1 = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetExplorerOracleConnectionIdentifierList();
      connIdentifiers2 = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerOracleConnectionIdentifierList();
      
      int len1 = (connIdentifiers1 == null) ? 0 : connIdentifiers1.Length;
      int len2 = (connIdentifiers2 == null) ? 0 : connIdentifiers2.Length;


      if (len1 + len2 > 0)
      {
        connIdentifiers = new string[len1 + len2];
        if (len1 > 0)
        {
          connIdentifiers1.CopyTo(connIdentifiers, 0);
        }

        if (len2 > 0)
        {
          connIdentifiers2.CopyTo(connIdentifiers, len1);
        }
      }
      else
      {
        connIdentifiers = new string[0];
      }

      return connIdentifiers;
    }
    /// <summary>
    /// Get connection names list for all Oracle connections (OOB and DDEX) from Server Explorer
    /// </summary>
    /// <returns> Array of connection names</returns>
    public static string[] GetExplorerOracleConnectionNameList()
    {
      string[] connNames = null;
      string[] connNames2 = null;
      string[] connNames1 = null;


      // Same merge as the identifier list: DDEX2 names, then DDEX names, empty array when both are
      // empty or null.
      connNames1 = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetExplorerOracleConnectionNameList();
      connNames2 = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerOracleConnectionNameList();


      int len1 = (connNames1 == null) ? 0 : connNames1.Length;
      int len2 = (connNames2 == null) ? 0 : connNames2.Length;


      if (len1 + len2 > 0)
      {
        connNames = new string[len1 + len2];
        if (len1 > 0)
        {
          connNames1.CopyTo(connNames, 0);
        }

        if (len2 > 0)
        {
          connNames2.CopyTo(connNames, len1);
        }
      }
      else
      {
        connNames = new string[0];
      }
      return connNames;
    }

    public static string[] GetImpTablesSupportedConnectionNames()
    {
      Guid providerId = Guid.Empty;
      Guid sourceId = Guid.Empty;
      List<string> connNameList = new List<string>();
      // Only DDEX2 explorer connections are scanned; a connection's display name is collected when
      // its source and provider guids pass IsSupportedConnection, and no match gives an empty
      // array.
      foreach (IVsDataExplorerConnection ec in Oracle.VsDevTools.DDEX2.OracleProviderUtilities.DataExplorerConnectionManager.Connections.Values)
      {
        providerId = ec.Provider;
        sourceId = ec.Source;
        if (OracleUILImpTblProviderBase.IsSupportedConnection(sourceId, providerId))
          connNameList.Add(ec.DisplayName);
      }
      return connNameList.ToArray();
    }

    /// <summary>
    /// This method opens "Add Connection" dialog and returns newly added connection name, if dialog is opened and added connection.
    /// </summary>
    public static bool LaunchAddConnectionDialog(bool bOpenConnection, out string strNewConnName)
    {
      // Only the DDEX2 dialog is used; the return value and strNewConnName come straight from that
      // call.
      return Oracle.VsDevTools.DDEX2.OracleProviderUtilities.LaunchAddConnectionDialog(bOpenConnection, out strNewConnName);
    }

    public static object[] GetExplorerOracleConnectionDebugOrderList(ArrayList sortedItems)
    {

      object[] connDebugOrderList = null;
      object[] connDebugOrderList2 = null;
      object[] connDebugOrderList1 = null;



      // Both providers receive the same sortedItems list; their results are concatenated DDEX2
      // first, with null treated as empty.
      connDebugOrderList1 = Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetExplorerOracleConnectionDebugOrderList(sortedItems);
      connDebugOrderList2 = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerOracleConnectionDebugOrderList(sortedItems);


      int len1 = (connDebugOrderList1 == null) ? 0 : connDebugOrderList1.Length;
      int len2 = (connDebugOrderList2 == null) ? 0 : connDebugOrderList2.Length;


      if (len1 + len2 > 0)
      {
        connDebugOrderList = new object[len1 + len2];
        if (len1 > 0)
        {
          connDebugOrderList1.CopyTo(connDebugOrderList, 0);
        }



        if (len2 > 0)
        {
          connDebugOrderList2.CopyTo(connDebugOrderList, len1);
        }
      }
      else
      {
        connDebugOrderList = new object[0];
      }


      return connDebugOrderList;
    }

    public static byte[] ParseHexStringRepresentationToByteArray(string byteArrayStringRepresentation)
    {
      // Null input returns null; otherwise pairs of hex digits form bytes, and whitespace closes a
      // byte early, so 1 2f gives 0x01 then 0x2F.
      if (byteArrayStringRepresentation == null)
      {
        return null;
      }

      int encodedByteArrayIndex = 0;
      int length = byteArrayStringRepresentation.Length;

      // Upper bound on the output: each byte uses one digit plus a second digit, a whitespace or
      // the end of the string, so at most (length + 1) / 2 bytes are written, and the array is
      // trimmed later.
      byte[] encodedByteArray = new byte[(length + 1) / 2];

      int nibbleCount = 0;
      byte currentByte = 0;
      int index;
      for (index = 0; index < length; ++index)
      {
        char ch = byteArrayStringRepresentation[index];
        // Whitespace between bytes is skipped; after a single pending digit it emits that digit as
        // a complete byte.
        if (char.IsWhiteSpace(ch))
        {
          if (nibbleCount == 1)
          {
            encodedByteArray[encodedByteArrayIndex++] = currentByte;
            currentByte = (byte)0;
            nibbleCount = 0;
          }
        }
        else
        {
          if (char.IsDigit(ch))
          {
            // The first digit sets the value and the second multiplies it by 16 before adding: 2
            // then f gives 2 * 16 + 15 = 47, which is 0x2F.
            currentByte = (byte)((nibbleCount == 0) ? (ch - 48) : (currentByte * 16 + ch - 48));
          }
          else if (ch >= 'a' && ch <= 'f')
          {
            currentByte = (byte)((nibbleCount == 0) ? (ch - 97 + 10) : (currentByte * 16 + ch - 97 + 10));
          }
          else
          {
            // Any character that is not whitespace, a decimal digit or a letter a-f or A-F stops
            // the loop with index pointing at it.
            if (ch < 'A' || ch > 'F')
              break;
            currentByte = (byte)((nibbleCount == 0) ? (ch - 65 + 10) : (currentByte * 16 + ch - 65 + 10));
          }

          if (nibbleCount == 1)
          {
            encodedByteArray[encodedByteArrayIndex++] = currentByte;
            currentByte = (byte)0;
            nibbleCount = 0;
          }
          else
          {
            nibbleCount = 1;
          }
        }
      }

      // Leaving the loop early means a bad character, reported with its zero-based position: 1g
      // throws FormatException at position 1.
      if (index < length)
      {
        throw new System.FormatException(String.Format("The passed hexadecimal string representation for byte array is wrong at {0} character position", index));
      }

      // An odd trailing digit becomes its own byte: abc gives 0xAB and then 0x0C.
      if (nibbleCount == 1)
      {
        encodedByteArray[encodedByteArrayIndex++] = currentByte;
      }

      // Only the bytes actually written are copied, dropping the unused tail of the buffer.
      byte[] encodedByte = new byte[encodedByteArrayIndex];
      Array.Copy(encodedByteArray, 0, encodedByte, 0, encodedByteArrayIndex);

      return encodedByte;
    }

    public static Object CreateLocalObjectFromClsID(Guid clsID )
    {
      // Creates a COM object for the class id through the shared VsLocalRegistry and returns a
      // managed wrapper for it, or null if no pointer came back.
      IntPtr ppunk = IntPtr.Zero;
      Guid iid = s_vIUnknown;
      int hr;
      object obj = null;
      try
      {
        hr = VsLocalRegistry.CreateInstance( clsID, null, ref iid, 1, out ppunk );


        // Any result other than S_OK throws InvalidOperationException that carries the returned
        // code.
        if (hr != VSConstants.S_OK)
        {
          throw new InvalidOperationException(String.Format("ILocalRegistry.CreateInstance failed with error code {0}", hr) );
        }

        if (ppunk != IntPtr.Zero)
        {          
          obj = Marshal.GetObjectForIUnknown(ppunk);
        }

      }
      finally
      {
        // The raw pointer's reference is released on every path, including after a failure; the
        // wrapper from GetObjectForIUnknown holds its own reference, so obj stays usable.
        if (ppunk != IntPtr.Zero)
        {
          Marshal.Release(ppunk);
        }
      }

      return obj;
    }


    #region ODT Team Private: MSQuery

    /// <summary>
    /// Launches MSQuery Designer for the connection represented by the currently selected node in DataExplorer
    /// <param name="ih">Currently selected Node in Server Explorer</param>
    /// </summary>
    internal static void LaunchMSQueryDesigner(IVsUIHierarchy ih, bool showError)
    {
      Guid queryCmdId = OracleEXTVs.guidDataCmdId;

      // Executes a data command on the root item of the given hierarchy; the guid from
      // OracleEXTVs.guidDataCmdId and the command number together select the command.
      int hr = ih.ExecCommand(VSConstants.VSITEMID_ROOT, ref queryCmdId, 13608, 0, IntPtr.Zero, IntPtr.Zero);

      if (hr != VSConstants.S_OK)
      {
        // A failure is reported only when showError is set, with the shell's extended error text
        // appended on a new line after the resource message.
        if (showError)
        {
          string extendedErrorInfo = null;
          OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsUIShell().GetErrorInfo(out extendedErrorInfo);

          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools), String.Format(OracleSVCRes.GetString(OracleRESStr.MsgQueryDesignerLaunchFailed) + "\n {0}", extendedErrorInfo),
             0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
             OracleVSGMsgBoxIcon.Critical);
        }
      }
    }



    #endregion ODT Team Private: MSQuery

    #region Get and Save DDEX option data

    internal static OracleProviderDDEXOptionsData GetCurrentDDEXOptionData()
    {
      // Builds a fresh snapshot of the settings: the navigation page size plus one visibility
      // entry for each property named in s_vCollectionsVisibilityPropertyNames.
      OracleProviderDDEXOptionsData optionsData = new OracleProviderDDEXOptionsData();

      Dictionary<string, OracleProviderNodesVisibilityEntry> nodesVisibilityMap = optionsData.SENodesVisibity;

      OracleProviderConnectionNodesVisibility connNodesVisibility = OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility;

      optionsData.NavigationPageSize = OracleProviderObjectsNavigationConstants.Instance.NavigationPageSize;

      // Properties are looked up by name through TypeDescriptor; a listed name with no matching
      // property is skipped, each matching property must hold a bool for the cast, and a name
      // listed twice makes Dictionary.Add throw ArgumentException.
      PropertyDescriptorCollection propCollection = TypeDescriptor.GetProperties(connNodesVisibility);

      foreach (string propertyName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
      {
        PropertyDescriptor property = propCollection[propertyName];
        if (property != null)
        {
          OracleProviderNodesVisibilityEntry entry = new OracleProviderNodesVisibilityEntry();
          entry.DisplayName = property.DisplayName;
          entry.Visibility = (bool)property.GetValue(connNodesVisibility);

          nodesVisibilityMap.Add(propertyName, entry);

        }
      }

      return optionsData;
    }

    internal static void SaveDDEXOptionData(OracleProviderDDEXOptionsData optionsData)
    {
      Dictionary<string, OracleProviderNodesVisibilityEntry> nodesVisibilityMap = optionsData.SENodesVisibity;

      OracleProviderConnectionNodesVisibility connNodesVisibility = OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility;
      OracleProviderObjectsNavigationConstants objectsNavigationConstants = OracleProviderObjectsNavigationConstants.Instance;

      PropertyDescriptorCollection propCollection = TypeDescriptor.GetProperties(connNodesVisibility);

      // Values flow back the other way: the page size and each entry whose key names an existing
      // property are written to the shared settings objects, and other keys are ignored.
      objectsNavigationConstants.NavigationPageSize = optionsData.NavigationPageSize;

      foreach (string propertyName in optionsData.SENodesVisibity.Keys)
      {
        PropertyDescriptor property = propCollection[propertyName];
        if (property != null)
        {
          OracleProviderNodesVisibilityEntry entry = optionsData.SENodesVisibity[propertyName];
          property.SetValue(connNodesVisibility, entry.Visibility);
        }
      }

      // Both settings objects are saved before the DDEX counterparts below are loaded, so the
      // older provider reads the values just written.
      connNodesVisibility.Save();
      objectsNavigationConstants.Save();

      Oracle.VsDevTools.DDEX.OracleConnectionNodesVisibility.ConnectionNodesVisibility.Load();

      Oracle.VsDevTools.DDEX.OracleObjectsNavigationStatus.s_vNavigationConstants.Load();
    }

    #endregion Get and Save DDEX option data

    #region Retrieve App config information for EF-6

    /// <summary>
    /// Returns a file name of the first app.config or web.config among the top-level items of the
    /// project that owns the active .edmx document, or null when any step finds nothing.
    /// </summary>
    internal static string GetAppConfigforActiveEntityDesigner()
    {
      EnvDTE.DTE _dte;
      EnvDTE.Document activeDoc;
      EnvDTE.ProjectItem activeDocprjItem;
      EnvDTE.Project containingProject;

      _dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();

      if (_dte == null)
      {
        return null;
      }
      activeDoc = _dte.ActiveDocument;

      
      if (activeDoc == null)
      {
        return null;
      }

      // The extension test goes through ToLower, so Model.EDMX also counts.
      if (!activeDoc.Name.ToLower().EndsWith(".edmx"))
      {
        return null;
      }

      activeDocprjItem = activeDoc.ProjectItem;
      if (activeDocprjItem == null)
      {
        return null;
      }

      containingProject = activeDocprjItem.ContainingProject;

      foreach (EnvDTE.ProjectItem curItem in containingProject.ProjectItems)
      {
        // Names are compared in lower case, and the first matching item in enumeration order wins.
        if (curItem.Name.ToLower().Equals("app.config") || curItem.Name.ToLower().Equals("web.config"))
        {
          return curItem.get_FileNames(0);
        }
      }

      return null;
    }

    internal static bool IsInAddFunctionImportDialog()
    {
      Form _activeForm = Form.ActiveForm;

      if(_activeForm != null)
      {
        Type formType = _activeForm.GetType();

        // The dialog is recognised only by its full type name string; no active form, or any other
        // form, gives false.
        if(formType.FullName.Equals("Microsoft.Data.Entity.Design.UI.Views.Dialogs.NewFunctionImportDialog"))
        return true;
      }
      return false;
    }

    public static void InitializeProvider(OracleVSGPkg pkg)
    {

      //Initialize the targetPath for EFOracle provider.
      OracleProviderInterfaceUtilities.s_vEdmInUseEvent = new EFOracleProviderServices.EdmInUseEvent(SetAppOrWebConfigFilePathinDataProvider);
      // The delegate is kept in s_vEdmInUseEvent so UninitializeProvider can later remove exactly
      // this subscription.
      EFOracleProviderServices.m_edmInUseEvent += s_vEdmInUseEvent;
    }

    public static void UninitializeProvider()
    {
      // Detaches the stored handler and clears the field, so a second call does nothing.
      if (s_vEdmInUseEvent != null)
      {
        EFOracleProviderServices.m_edmInUseEvent -= s_vEdmInUseEvent;
        s_vEdmInUseEvent = null;
      }
    }

    internal static string GetAppConfigforActiveProject()
    {
      EnvDTE.DTE _dte;
      object[] activeProjects;
      EnvDTE.Project activeProject;
      string curItemName;

      _dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();

      if (_dte == null)
      {
        return null;
      }
      // Only the first entry of ActiveSolutionProjects is examined; a missing or empty selection,
      // or a first entry that is not an EnvDTE.Project, gives null.
      activeProjects = _dte.ActiveSolutionProjects as object[];   // Currently EntityFramework is not supported for multi startup projects.

      if ((activeProjects == null) || (activeProjects.Length <= 0))
      {
        return null;
      }
      activeProject = activeProjects[0] as EnvDTE.Project;
      if (activeProject == null)
      {
        return null;
      }
      curItemName = null;

      foreach (EnvDTE.ProjectItem curItem in activeProject.ProjectItems)
      {
        curItemName = curItem.Name;
        // Items with a null name are skipped, and a matching config item is returned only when it
        // has at least one file.
        if (curItemName != null)
        {
          curItemName = curItemName.ToLower();
          if (curItemName.Equals("app.config") || curItemName.Equals("web.config"))
          {
            if (curItem.FileCount > 0)
            {
              return curItem.get_FileNames(0);
            }
          }
        }
      }
      return null;
    }

    internal static void SetAppOrWebConfigFilePathinDataProvider(object sender)
    {

      // Runs when the EF provider raises its in-use event; sender is not used, and the active
      // project's config path, which may be null, is passed along with two empty strings.
      RegAndConfigRdr.GetRefCursorInfoForSP(GetAppConfigforActiveProject(), "", "");
    }

    #endregion Retrieve App config information for EF-6

    #endregion methods
    #endregion Common Interface
  }
  #endregion OracleProviderInterfaceUtilities
}
