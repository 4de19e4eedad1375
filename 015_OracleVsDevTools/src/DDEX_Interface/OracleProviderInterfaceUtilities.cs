/*
 * Static helpers that let DDEX clients work with Oracle connections in Server Explorer without
 * knowing which of two provider utility classes owns them. Calls that take a connection id read
 * the id prefix: "{2.0}" ids go to the OracleProviderUtilities imported here, and "{1.0}" ids go
 * to Oracle.VsDevTools.DDEX.OracleProviderUtilities. Calls that take a connection name try the
 * imported class first and fall back to the DDEX one. Calls that return lists query both classes
 * and join the results with the imported entries first, returning an empty array rather than null.
 * Visual Studio services are fetched on first use and cached in static fields; the other helpers
 * parse hex strings, create COM objects, launch the query designer, and handle Server Explorer
 * options and entity-designer data.
 */
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using VSConstants = Microsoft.VisualStudio.VSConstants;
using System.Data;
using System.ComponentModel.Design;
using DTE = EnvDTE.DTE;
using System.ComponentModel;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.DDEX_Interface
{
    /// <summary>
    /// Utilities used by DDEX clients 
    /// </summary>
    static class OracleProviderInterfaceUtilities
    {
        /// <summary>
        /// Private fields.
        /// </summary>
        private static bool s_vIsdbProjRef = false;
        /// <summary>
        /// This is a plain flag behind EnableOnlySysDBA; this class only stores it.
        /// </summary>
        private static bool s_vEnableOnlySysDBA = false;
        /// <summary>
        /// This field and the two below start null and are filled on first access by their
        /// properties. If a lookup returns null, it is tried again on the next access.
        /// </summary>
        private static ServiceProvider s_vServiceProvider = null;
        private static ILocalRegistry s_vVsLocalRegistry = null;
        private static IVsUIHierarchyWindow s_vUIHierarchyWindow = null;
        /// <summary>
        /// The field is public, so code that assigns it before the first read of
        /// DDEXProviderRegistryKeyName skips the version-based key computation.
        /// </summary>
        public static string s_vDDEXProviderKeyName = null;
        /// <summary>
        /// This is the IID passed to ILocalRegistry.CreateInstance in CreateLocalObjectFromClsID.
        /// The new object therefore comes back as an IUnknown pointer that
        /// Marshal.GetObjectForIUnknown can wrap.
        /// </summary>
        public static Guid s_vIUnknown = new Guid("00000000-0000-0000-c000-000000000046");

        /// <summary>
        /// Public properties - settable
        /// </summary>
        public static bool IsdbProjRef 
        {
            set 
            {
                s_vIsdbProjRef = value; 
            }
            get
            {
                return s_vIsdbProjRef;
            }
        }

        /// <summary>
        /// Public properties - settable
        /// </summary>
        public static bool EnableOnlySysDBA
        {
            set
            {
                s_vEnableOnlySysDBA = value;
            }
            get
            {
                return s_vEnableOnlySysDBA;
            }
        }

        /// <summary>
        /// Public properties - read only
        /// </summary>
        public static ServiceProvider SystemServiceProvider 
        { 
            get 
            {
                if (s_vServiceProvider == null)
                {                    
                    // The package's COM IOleServiceProvider is wrapped once in a managed
                    // ServiceProvider. VsLocalRegistry and UIHierarchyWindow both resolve their
                    // services through this shared instance.
                    s_vServiceProvider = new ServiceProvider(OracleUILGlobal.VSGPkg.ServiceProvider.IOleServiceProvider);                    
                }
                return s_vServiceProvider;
            }
        }

        public static ILocalRegistry VsLocalRegistry
        {
            get
            {
                if (s_vVsLocalRegistry == null)
                {
                    s_vVsLocalRegistry = SystemServiceProvider.GetService(typeof(ILocalRegistry)) as ILocalRegistry;
                }
                return s_vVsLocalRegistry;
            }
        }

        public static IVsUIHierarchyWindow UIHierarchyWindow
        {
            get
            {
                if (s_vUIHierarchyWindow == null)
                {
                    s_vUIHierarchyWindow = VsShellUtilities.GetUIHierarchyWindow(SystemServiceProvider, StandardToolWindows.ServerExplorer);
                }
                return s_vUIHierarchyWindow;
            }
        }

        public static string DDEXProviderRegistryKeyName
        {
            get
            {
                // The key is computed once from the Visual Studio version and then cached. If the
                // version is null or empty, the field stays null, null is returned, and the
                // computation runs again on the next read.
                if (s_vDDEXProviderKeyName == null)
                {
                    string vsVersion = OracleUILGlobal.VSGPkg.VisualStudioVersion;
                    if (vsVersion != null && vsVersion.Length > 0)
                    {
                        // Prefix matching shortens longer version strings, so "9.0.30729" maps to
                        // the 9.0 key. Any other version is inserted as given: "11.0" yields
                        // Software\Oracle\VsDevTools\11.0\DDEX_Provider.
                        if (vsVersion.StartsWith("8.0"))
                        {
                            s_vDDEXProviderKeyName = @"Software\Oracle\VsDevTools\8.0\DDEX_Provider";
                        }
                        else if (vsVersion.StartsWith("9.0"))
                        {
                            s_vDDEXProviderKeyName = @"Software\Oracle\VsDevTools\9.0\DDEX_Provider";
                        }
                        else if (vsVersion.StartsWith("10.0"))
                        {
                            s_vDDEXProviderKeyName = @"Software\Oracle\VsDevTools\10.0\DDEX_Provider";
                        }
                        else
                        {
                            s_vDDEXProviderKeyName = @"Software\Oracle\VsDevTools\" + vsVersion + @"\DDEX_Provider";
                        }                        
                    }
                }
                return s_vDDEXProviderKeyName;
            }
        }       

        ////////////////////////////////////////////////////////////////
        //////////
        //////////   Public methods
        //////////
        ////////////////////////////////////////////////////////////////
        public static void DisplayStatementTracing(String connName)
        {
            // Frame 1 is the method that called DisplayStatementTracing. The header therefore
            // reports the caller's class and method names, not this helper's.
            StackFrame callerStackFrame = new StackFrame(1, true);
            String connString;
            // The source label is "ODT" followed by the connection name when one is given. For
            // example, connName "HR" gives "ODT:HR", while null or "" gives just "ODT".
            if (connName != null && connName.Length != 0)
            {
                connString = String.Format("{0}:{1}", "ODT", connName);
            }
            else 
            {
                connString = "ODT";
            }
            OracleUILHelper.DisplayStatementTracingHeader(new StatementTracingEventArgs(connString,
                callerStackFrame.GetMethod().DeclaringType.Name, // Declaring Class name
                callerStackFrame.GetMethod().Name, // method name
                null, // command null
                null));  // ignored command behavior parameter
        }
        
        public static bool GetConnectionString(string connName, out string strDisplayConnString, out string strConnString)
        {
            // The imported provider utilities are tried first, and the DDEX one is asked only if
            // that returns false. In that case the out values come from the DDEX call, whether it
            // succeeds or not.
            if (OracleProviderUtilities.GetConnectionString(connName, out strDisplayConnString, out strConnString))
            {
                return true;
            }
            if (Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetConnectionString(connName, out strDisplayConnString, out strConnString))
            {
                return true;
            }
            return false;
        }


        public static String GetExplorerConnectionIdFromConnectionName(String connName)
        {
            String strConnId = null;
            // Name lookup falls back in the same order as GetConnectionString: imported provider
            // first, DDEX second. The result is null when neither knows the name.
            strConnId = OracleProviderUtilities.GetExplorerConnectionIdFromConnectionName(connName);
            if (strConnId != null)
            {
                return strConnId;
            }
            strConnId = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerConnectionIdFromConnectionName(connName);
            if (strConnId != null)
            {
                return strConnId;
            }
            return null;
        }


        public static OracleUILConn GetPackageConnectionByName(string connName)
        {
            OracleUILConn uilConn = null;
            // This uses the same two-step fallback and returns null when neither provider has a
            // connection with that name.
            uilConn = OracleProviderUtilities.GetPackageConnectionByName(connName);
            if (uilConn != null)
            {
                return uilConn;
            }
            uilConn = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetPackageConnectionByName(connName);
            if (uilConn != null)
            {
                return uilConn;
            }
            return uilConn;
        }

        ////////////////////////////////////////////////////////////////
        /// NOTE: Make this call to SE.
        ///       This will cause SE to delete the connection.
        ///       Returns false if the connection is not found.
        ////////////////////////////////////////////////////////////////
        public static bool RemoveSEConnection(String connName)
        {
            try
            {    
                // The Connections indexer throws KeyNotFoundException for an unknown name, which
                // becomes a false return. Any other exception from the lookup or the removal
                // propagates to the caller.
                IVsDataExplorerConnection dec = OracleProviderUtilities.DataExplorerConnectionManager.Connections[connName];
                OracleProviderUtilities.DataExplorerConnectionManager.RemoveConnection(dec);
                return true;
            }
            catch (KeyNotFoundException)
            {
                // Ignore exception.  Return failure.
                return false;
            }
        }
        
        public static OracleUILConn GetUILConnection(String connId)
        {
            // The id prefix chooses the provider: "{2.0}" ids go to the imported utilities,
            // "{1.0}" ids go to the DDEX ones, and any other prefix gives null. connId must not be
            // null, because StartsWith is called on it.
            if (connId.StartsWith("{2.0}"))
            {
                return OracleProviderUtilities.GetUILConnection(connId);
            }
            if (connId.StartsWith("{1.0}"))
            {
                return Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetUILConnection(connId);
            }
            return null;
        }


        /// <summary>
        /// Find the OracleUILConn corresponding to the connection
        /// </summary>
        /// <param name="connId"></param>
        /// <returns></returns>
        public static OracleUILConn FindPackageConnection(string connId)
        {
            // Dispatch by id prefix works as in GetUILConnection, and an unrecognized prefix gives
            // null.
            if (connId.StartsWith("{2.0}"))
            {
                return OracleProviderUtilities.FindPackageConnection(connId);
            }
            if (connId.StartsWith("{1.0}"))
            {
                return Oracle.VsDevTools.DDEX.OracleProviderUtilities.FindPackageConnection(connId);
            }
            return null;
        }

        internal static void StartDebuggerForDirDbg(String connId,
                                                   OracleUILConnCtx connCtx,
                                                   OracleVSGDebugType debugType,
                                                   OracleVSGDirectDebugMode debugMode,
                                                   String schemaName,
                                                   String objectName)
        {
            // Each provider finds its explorer connection in its own way and passes its own
            // connection-support object to its StartDebuggerForDirDbg. An id with neither prefix
            // starts nothing.
            if (connId.StartsWith("{2.0}"))
            {
                IVsDataExplorerConnection dec = OracleProviderUtilities.FindExplorerConnection(connId);
                // The "as" cast yields null if the connection's IVsDataConnectionSupport service
                // is not an OracleProviderConnectionSupport, and that null is passed on.
                OracleProviderConnectionSupport ocs = dec.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.StartDebuggerForDirDbg(ocs,
                                                               connCtx,
                                                               debugType,
                                                               debugMode,
                                                               schemaName,
                                                               objectName);
            }
            if (connId.StartsWith("{1.0}"))
            {
                DataExplorerConnection dec = Oracle.VsDevTools.DDEX.OracleProviderUtilities.FindExplorerConnection(connId);
                // For "{1.0}" connections, the connection support is reached through a
                // DataViewHierarchyAccessor over the explorer connection's hierarchy. It is then
                // cast to the DDEX OracleConnectionSupport.
                DataViewHierarchyAccessor dha = new DataViewHierarchyAccessor(dec.Hierarchy);
                Oracle.VsDevTools.DDEX.OracleProviderUtilities.StartDebuggerForDirDbg(dha.Connection.ConnectionSupport as Oracle.VsDevTools.DDEX.OracleConnectionSupport,
                                                               connCtx,
                                                               debugType,
                                                               debugMode,
                                                               schemaName,
                                                               objectName);
            }
        }

        public static void SetExplorerOracleConnectionDebugOrder(String connId, int orderToSet)
        {
            // The two checks are separate ifs, but an id can start with only one of the prefixes,
            // so at most one provider is updated. Ids with neither prefix are ignored.
            if (connId.StartsWith("{2.0}"))
            {
                Oracle.VsDevTools.DDEX2.OracleProviderUtilities.SetExplorerOracleConnectionDebugOrder(connId, orderToSet);
            }
            if (connId.StartsWith("{1.0}"))
            {
                Oracle.VsDevTools.DDEX.OracleProviderUtilities.SetExplorerOracleConnectionDebugOrder(connId, orderToSet);
            }
            return;
        }

        public static int GetExplorerOracleConnectionDebugOrder(String connId)
        {
            // Ids with neither prefix return -1.
            if (connId.StartsWith("{2.0}"))
            {
                return Oracle.VsDevTools.DDEX2.OracleProviderUtilities.GetExplorerOracleConnectionDebugOrder(connId);
            }
            if (connId.StartsWith("{1.0}"))
            {
                return Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerOracleConnectionDebugOrder(connId);
            }
            return -1;
        }

    

        public static void GetConnectionNamesFromSE(bool bOnlySysdbaConns, 
                                                    out string[] connArray)
        {
            // The provider filter defaults to OracleAllProviders.
            GetConnectionNamesFromSE(bOnlySysdbaConns, 
                                     OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders,
                                     out connArray);
        }


        public static void GetConnectionNamesFromSE(bool bOnlySysdbaConns, 
                                                    OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType providerType,
                                                    out string[] connArray)
        {
            string[] tmparr1 = null;
            // Only the imported provider receives providerType. The DDEX call takes no filter, so
            // its names are always included.
            OracleProviderUtilities.GetConnectionNamesFromSE(bOnlySysdbaConns, providerType, out tmparr1);
            string[] tmparr2 = null;
            Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetConnectionNamesFromSE(bOnlySysdbaConns, out tmparr2);
            // A null array from either provider counts as length 0. The result holds the imported
            // names followed by the DDEX names; for example, with 2 and 3 names, the DDEX names
            // occupy indexes 2 to 4. If neither provider returns anything, an empty array is
            // returned rather than null.
            int array1Length = (tmparr1 == null ? 0 : tmparr1.Length);
            int array2Length = (tmparr2 == null ? 0 : tmparr2.Length);
            if (array1Length + array2Length > 0)
            {
                connArray = new string[array1Length + array2Length];
                if (array1Length > 0)
                {
                    tmparr1.CopyTo(connArray, 0);
                }
                if (array2Length > 0)
                {
                    tmparr2.CopyTo(connArray, array1Length);
                }
            }
            else
            {
                connArray = new string[0];
            }
        }

        public static void GetConnectionIdsNamesFromSE(bool bOnlySysdbaConns, 
                                                       out string[] connIds, 
                                                       out string[] connNames)
        {
            // The provider filter defaults to OracleAllProviders.
            GetConnectionIdsNamesFromSE(bOnlySysdbaConns, 
                OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.OracleAllProviders, 
                out connIds, out connNames);
        }
        
        public static void GetConnectionIdsNamesFromSE(bool bOnlySysdbaConns, 
                                                       OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType providerType,
                                                       out string[] connIds, 
                                                       out string[] connNames)
        {
            string[] tmparr11 = null;
            string[] tmparr12 = null;
            // Each provider returns parallel id and name arrays. The ids and names are joined
            // separately in the same provider order, so index i of connIds and connNames refers to
            // the same connection as long as each provider returned arrays of equal length.
            OracleProviderUtilities.GetConnectionIdsNamesFromSE(bOnlySysdbaConns, providerType, 
                    out tmparr11, out tmparr12);
            string[] tmparr21 = null;
            string[] tmparr22 = null;
            Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetConnectionIdsNamesFromSE(bOnlySysdbaConns, out tmparr21, out tmparr22);
            
            
            int array11Length = (tmparr11 == null ? 0 : tmparr11.Length);
            // This length counts the DDEX ids in tmparr21, which are appended after the imported
            // ids in tmparr11.
            int array12Length = (tmparr21 == null ? 0 : tmparr21.Length);
            if (array11Length + array12Length > 0)
            {
                connIds = new string[array11Length + array12Length];
                if (array11Length > 0)
                {
                    tmparr11.CopyTo(connIds, 0);
                }
                if (array12Length > 0)
                {
                    tmparr21.CopyTo(connIds, array11Length);
                }
            }
            else
            {
                connIds = new string[0];
            }

            // Names are joined the same way: imported names from tmparr12 first, then DDEX names
            // from tmparr22. The result is an empty array when both are empty or null.
            int array21Length = (tmparr12 == null ? 0 : tmparr12.Length);
            int array22Length = (tmparr22 == null ? 0 : tmparr22.Length);
            if (array21Length + array22Length > 0)
            {
                connNames = new string[array21Length + array22Length];
                if (array21Length > 0)
                {
                    tmparr12.CopyTo(connNames, 0);
                }
                if (array22Length > 0)
                {
                    tmparr22.CopyTo(connNames, array21Length);
                }
            }
            else
            {
                connNames = new string[0];
            }
        }




        public static string[] GetExplorerOracleConnectionIdentifierList()
        {
            string[] strResult = null;

            string[] strArr1 = null;
            // This is the same join as GetConnectionNamesFromSE: imported identifiers first, DDEX
            // ones after, and an empty array when neither returns any.
            strArr1 = OracleProviderUtilities.GetExplorerOracleConnectionIdentifierList();
            string[] strArr2 = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerOracleConnectionIdentifierList();
            int array1Length = (strArr1 == null ? 0 : strArr1.Length);
            int array2Length = (strArr2 == null ? 0 : strArr2.Length);
            if (array1Length + array2Length > 0)
            {
                strResult = new string[array1Length + array2Length];
                if (array1Length > 0) 
                {
                    strArr1.CopyTo(strResult, 0);
                }
                if (array2Length > 0) 
                {
                    strArr2.CopyTo(strResult, array1Length);
                }
                return strResult;
            }
            return new string[0];
        }


        /// <summary>
        /// Get an array of Connection names.
        /// </summary>
        /// <returns></returns>
        public static string[] GetExplorerOracleConnectionNameList()
        {
            string[] strResult = null;

            string[] strArr1 = null;
            // This list is joined in the same order and with the same empty-array rule as the
            // identifier list.
            strArr1 = OracleProviderUtilities.GetExplorerOracleConnectionNameList();
            string[] strArr2 = null;
            strArr2 = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerOracleConnectionNameList();
            int array1Length = (strArr1 == null ? 0 : strArr1.Length);
            int array2Length = (strArr2 == null ? 0 : strArr2.Length);
            if (array1Length + array2Length > 0)
            {
                strResult = new string[array1Length + array2Length];
                if (array1Length > 0)
                {
                    strArr1.CopyTo(strResult, 0);
                }
                if (array2Length > 0)
                {
                    strArr2.CopyTo(strResult, array1Length);
                }
                return strResult;
            }
            return new string[0];
        }
                

        /// <summary>
        /// Get a list of Import Tables Supported Connection Names
        /// </summary>
        /// <returns></returns>
        public static string[] GetImpTablesSupportedConnectionNames()
        {
            Guid provider = Guid.Empty;
            Guid source = Guid.Empty;
            List<string> alSupportedConnections = new List<string>();
            // Only the connections held by the imported utilities' DataExplorerConnectionManager
            // are checked. Each connection's provider and source guids decide whether it is
            // supported, and the display name of each supported one is collected. If none are
            // supported, the result is an empty array.
            foreach (IVsDataExplorerConnection dec in OracleProviderUtilities.DataExplorerConnectionManager.Connections.Values)
            { 
                provider = dec.Provider;
                source = dec.Source;
                if (OracleUILImpTblProviderBase.IsSupportedConnection(source, provider))
                {
                    alSupportedConnections.Add(dec.DisplayName);
                }
            }
            return alSupportedConnections.ToArray();
        }

        public static bool LaunchAddConnectionDialog(bool bOpenConnection, out string strNewConnName, out Guid provider)
        {
            // Only the imported provider's add-connection dialog is used; this method has no DDEX
            // fallback.
            return OracleProviderUtilities.LaunchAddConnectionDialog(bOpenConnection, out strNewConnName, out provider);
        }

        public static Object[] GetExplorerOracleConnectionDebugOrderList(System.Collections.ArrayList sortedItems)
        {
            Object[] oArray = null;
            
            Object[] oArray1 = null;
            // Both providers receive the same sortedItems list. Their results are joined with the
            // imported ones first, and an empty object array is returned when both return none.
            oArray1 = OracleProviderUtilities.GetExplorerOracleConnectionDebugOrderList(sortedItems);
            Object[] oArray2 = Oracle.VsDevTools.DDEX.OracleProviderUtilities.GetExplorerOracleConnectionDebugOrderList(sortedItems);
            int array1Length = (oArray1 == null ? 0 : oArray1.Length);
            int array2Length = (oArray2 == null ? 0 : oArray2.Length);
            if (array1Length + array2Length > 0)
            {
                oArray = new object[array1Length + array2Length];
                if (array1Length > 0)
                {
                    oArray1.CopyTo(oArray, 0);
                }
                if (array2Length > 0)
                {
                    oArray2.CopyTo(oArray, array1Length);
                }

                return oArray;
            }
            return new object[0];
        }

        public static byte[] ParseHexStringRepresentationToByteArray(string byteArrayStringRepresentation)
        {
            // Parses pairs of hex digits into bytes. Whitespace separates values, letters may be
            // upper or lower case, and any other character stops parsing with a FormatException.
            // Null input returns null rather than throwing.
            if (byteArrayStringRepresentation == null)
            {
                return null;
            }
            int count = 0;
            int strLength = byteArrayStringRepresentation.Length;
            // Every byte except possibly the last uses at least two characters, so half the length
            // rounded up is enough room. The array is trimmed to the actual count at the end.
            byte[] byteArray = new byte[(strLength + 1) / 2];
            int strPos;
            char ch;
            int curVal = 0;
            // digit is 0 before the first hex digit of a byte and 1 after it, and curVal holds the
            // value built so far.
            int digit = 0;
            for (strPos = 0; strPos < strLength; strPos++)
            {
                ch = byteArrayStringRepresentation[strPos];
                if (Char.IsWhiteSpace(ch))
                {
                    // A single digit followed by whitespace becomes a byte on its own, so "a 1b"
                    // gives 0x0A and 0x1B. Whitespace with no pending digit is simply skipped.
                    if (digit == 1)
                    {
                        byteArray[count++] = (byte)curVal;
                        curVal = 0;
                        digit = 0;
                    }
                    continue;
                }
                // digit
                else if (Char.IsDigit(ch))
                {
                    if (digit == 0)
                    {
                        curVal = ch - '0';
                    }
                    else
                    {
                        // The second digit shifts the first up by one nibble, so "1a" gives 1 * 16
                        // + 10 = 26.
                        curVal = (curVal * 16) + ch - '0';
                    }
                }
                // a - f
                else if (ch >= 'a' && ch <= 'f')
                {
                    if (digit == 0)
                    {
                        curVal = (ch - 'a') + 10;
                    }
                    else
                    {

                        curVal = (curVal * 16) + (ch - 'a') + 10;
                    }
                }
                // A - F
                else if (ch >= 'A' && ch <= 'F')
                {
                    if (digit == 0)
                    {
                        curVal = (ch - 'A') + 10;
                    }
                    else
                    {

                        curVal = (curVal * 16) + (ch - 'A') + 10;
                    }
                }
                // Any other character is invalid
                else
                {
                    // Breaking out of the loop early leaves strPos at the bad character, which the
                    // check after the loop reports.
                    break;
                }
                // Each accepted hex digit either starts a byte or completes one, so digits never
                // carry into a third position: "123" gives 0x12 and then 0x03.
                if (digit == 1)
                {
                    byteArray[count++] = (byte)curVal;
                    curVal = 0;
                    digit = 0;
                }
                else
                {
                    digit = 1;
                }
            }
            // strPos equals strLength only when the loop reached the end. Otherwise the zero-based
            // position of the bad character goes into the message; for example, "12g4" fails at
            // position 2.
            if (strPos < strLength)
            {
                throw new FormatException(String.Format("The passed hexadecimal string representation for byte array is wrong at {0} character position", strPos));
            }
            // A leftover final digit, as in "abc", becomes a last byte holding only that digit's
            // value, here 0x0C.
            if (digit == 1)
            {
                byteArray[count++] = (byte)curVal;
            }
            // Only the bytes actually written are copied, so input with a lot of whitespace does
            // not leave trailing zero bytes.
            byte[] byteArrayFinal = new byte[count];
            Array.Copy(byteArray, 0, byteArrayFinal, 0, count);
            return byteArrayFinal;
        }

        public static object CreateLocalObjectFromClsID(Guid clsID)
        {
            IntPtr pUnk = IntPtr.Zero;
            Guid iid = s_vIUnknown;
            object createdObject = null;
            try
            {
                int ret;
                // CreateInstance goes through the Visual Studio local registry. Any result other
                // than S_OK becomes an InvalidOperationException that carries the error code.
                if ((ret = VsLocalRegistry.CreateInstance(clsID, null, ref iid, 1 /*CLSCTX_INPROC_SERVER*/, out pUnk)) != VSConstants.S_OK)
                {
                    throw new InvalidOperationException(String.Format("ILocalRegistry.CreateInstance failed with error code {0}", ret));
                }
                if (pUnk != IntPtr.Zero)
                {
                    // GetObjectForIUnknown returns a runtime callable wrapper that holds its own
                    // reference, so releasing the raw pointer below does not free the object. If
                    // S_OK comes with a null pointer, the result stays null.
                    createdObject = Marshal.GetObjectForIUnknown(pUnk);
                }
            }
            finally
            {
                // The reference returned by CreateInstance is released on every path, including
                // when creating the wrapper throws.
                if (pUnk != IntPtr.Zero)
                {
                    Marshal.Release(pUnk);
                }
            }
            return createdObject;
        }
            
        /// <summary>
        /// Launches the Query Designer
        /// </summary>
        /// <param name="ih">IVsUIHierarchy of the node</param>
        /// <param name="showError">Whether to show error in case of failure to start designer.</param>
        internal static void LaunchMSQueryDesigner(IVsUIHierarchy ih, bool showError)
        {
            Guid pguidCmdGroup = OracleEXTVs.guidDataCmdId;
            // Command 13608 of the data command group is sent to the root item of the given
            // hierarchy. A nonzero HRESULT means the designer did not start.
            int err = ih.ExecCommand(VSConstants.VSITEMID_ROOT, ref pguidCmdGroup, 13608, 0, IntPtr.Zero, IntPtr.Zero);
            if (err != 0)
            {
                // If showError is false, a failure is silent. Otherwise the shell's current error
                // text is appended to the localized failure message and shown in a critical
                // message box.
                if (showError)
                {
                    string errMessage = null;
                    OracleUILGlobal.VSGPkg.ServiceProvider.GetIVsUIShell().GetErrorInfo(out errMessage);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools), String.Format(OracleSVCRes.GetString(OracleRESStr.MsgQueryDesignerLaunchFailed)+"\n {0}", errMessage), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                }
            }
        }

        #region DB Application EF functionality
        /// <summary>
        /// Get the current options values for DDEX subnodes show/hide options
        /// </summary>
        /// <returns>returns the DDEX options to show/hide the subnodes</returns>
        internal static OracleProviderDDEXOptionsData GetCurrentDDEXOptionData()
        {
            // Builds a snapshot of the Server Explorer node-visibility options plus the navigation
            // page size. SaveDDEXOptionData accepts the same structure and writes the same
            // property names back.
            OracleProviderDDEXOptionsData ddexOptionsData = new OracleProviderDDEXOptionsData();
            Dictionary<string, OracleProviderNodesVisibilityEntry> dic = ddexOptionsData.SENodesVisibity;
            OracleProviderConnectionNodesVisibility nodeVisibilityOption = OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility;
            ddexOptionsData.NavigationPageSize = OracleProviderObjectsNavigationConstants.Instance.NavigationPageSize;

            // Properties are read by name through TypeDescriptor. Only names in
            // s_vCollectionsVisibilityPropertyNames that exist on the visibility options object
            // are included; other names are skipped.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(nodeVisibilityOption);
            PropertyDescriptor pd;
            foreach (string pdName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
            {
                pd = pdc[pdName];
                if (pd != null)
                {
                    OracleProviderNodesVisibilityEntry op = new OracleProviderNodesVisibilityEntry();
                    op.DisplayName = pd.DisplayName;
                    // The cast requires each property to be a bool. Dictionary.Add throws if a
                    // name is already a key, so the name list must not repeat.
                    op.Visibility = (bool)pd.GetValue(nodeVisibilityOption);
                    dic.Add(pdName, op);
                }
            }
            return ddexOptionsData;
        }

        /// <summary>
        /// Save the DDEX Options page data for collection and package sub-nodes in Server Explorer
        /// </summary>
        internal static void SaveDDEXOptionData(OracleProviderDDEXOptionsData optionsData)
        {
            Dictionary<string, OracleProviderNodesVisibilityEntry> dic = optionsData.SENodesVisibity;
            OracleProviderConnectionNodesVisibility nodeVisibilityOption = OracleProviderConnectionNodesVisibility.ConnectionNodesVisibility;
            OracleProviderObjectsNavigationConstants navigationOption = OracleProviderObjectsNavigationConstants.Instance;

            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(nodeVisibilityOption);
            PropertyDescriptor pd;
            // The page size is written before the visibility values and is saved along with them
            // below.
            navigationOption.NavigationPageSize = optionsData.NavigationPageSize;

            // Keys with no matching property on the visibility options object are ignored rather
            // than causing a failure.
            foreach (string pdName in optionsData.SENodesVisibity.Keys)
            {
                pd = pdc[pdName];
                if (pd != null)
                {
                    OracleProviderNodesVisibilityEntry vd = optionsData.SENodesVisibity[pdName];
                    pd.SetValue(nodeVisibilityOption, vd.Visibility);
                }
            }
            // Both option objects are saved first and then loaded again from storage.
            nodeVisibilityOption.Save();
            navigationOption.Save();
            nodeVisibilityOption.Load();
            navigationOption.Load();
        }

        /// <summary>
        /// Get the app.config location for currently open entity data model document.
        /// </summary>
        /// <returns></returns>
        internal static string GetAppConfigforActiveEntityDesigner()
        {
            // Returns the path of the first app.config or web.config found among the top-level
            // items of the project that owns the active .edmx document. It returns null at any
            // step that finds nothing, and name checks are case-insensitive because of ToLower.
            DTE dte = OracleUILGlobal.VSGPkg.ServiceProvider.GetDTE();
            EnvDTE.Document activeDocument = dte.ActiveDocument;
            if (activeDocument == null)
            {
                return null;     // we cannot find any window to be active
            }
            if (!activeDocument.Name.ToLower().EndsWith(".edmx"))
            {
                return null;
            }
            EnvDTE.ProjectItem activeProjectItem = activeDocument.ProjectItem;
            if (activeProjectItem == null)
            {
                return null;
            }
            EnvDTE.Project containingProject = activeProjectItem.ContainingProject;
            foreach (EnvDTE.ProjectItem projItem in containingProject.ProjectItems)
            {
                if (projItem.Name.ToLower().Equals("app.config") || projItem.Name.ToLower().Equals("web.config"))
                {
                    // The first matching item in the collection's order wins.
                    return projItem.get_FileNames(0);
                }
            }
            return null;
        }

        /// <summary>
        /// Check whether the Entity Designer's Add Function Import dialog box is the active form.
        /// </summary>
        /// <returns></returns>
        internal static bool IsInAddFunctionImportDialog()
        {
            Form af = Form.ActiveForm;
            if (af != null)
            {
                System.Type afType = af.GetType();
                // The active form is matched by its full type name as a string, so no type from
                // the entity designer assembly is referenced. Any other dialog, or a dialog whose
                // type has been renamed, gives false.
                if (afType.FullName.Equals("Microsoft.Data.Entity.Design.UI.Views.Dialogs.NewFunctionImportDialog"))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region DB Application Internal Methods
        public static void InitializeProvider(OracleVSGPkg pkg, DbProvider dbProvider)
        {

            // A null dbProvider is ignored. Otherwise a new OracleProviderInterfaceEFUtilities
            // object is registered as its app.config callback.
            if (dbProvider != null)
            {
                /// The provider does not automatically register app.config callback (in CLR 2.0 service model) 
                /// This has to be done externally.  VSPackage can do this or add-in can do this.
                dbProvider.RegisterAppConfigCallback(new OracleProviderInterfaceEFUtilities());
            }
        }

        // Unregisters the OracleDbProviderCallback interface
        public static void UninitializeProvider(DbProvider dbProvider)
        {
            // This undoes InitializeProvider's registration, and a null dbProvider is ignored.
            if (dbProvider != null)
            {
                dbProvider.UnRegisterAppConfigCallback();
            }
        }
        #endregion

    }
}
