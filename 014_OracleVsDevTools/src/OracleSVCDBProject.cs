/*
 * Keeps per-user settings for the Oracle Visual Studio tools in the HKEY_CURRENT_USER registry
 * hive, and declares native and OLE entry points with HRESULT helpers. SetVisualStudioVersion must
 * run first, because it fixes the root that every key path is resolved under. Each public Read or
 * Write method builds a path relative to that root. It then goes through the private ReadValues,
 * WriteValues, GetSubKeyPaths and DeleteKey helpers, which close their keys in finally blocks and
 * rethrow SecurityException as OracleIntEx. Connection settings round-trip an OracleUILConn,
 * passing its password through OracleSVCSecurity and storing its schema filters as numbered
 * subkeys.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.ComponentModel.Design;
    using Microsoft.Win32;
    using System.Collections;
    using System.Diagnostics;
    using System.Security;
    using System.Text;
    using System.Runtime.InteropServices;
    using Oracle.VsDevTools;
    using OleConstants = Microsoft.VisualStudio.OLE.Interop.Constants;

    /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCDBProject"]/*' />	
    public class OracleSVCDBProject
    {

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCDBProject.InitOracleDBProject"]/*' />	
        [DllImport("oravsdbproject11w.dll",
         CallingConvention = CallingConvention.StdCall,
         CharSet = CharSet.Unicode)]
        public static extern int InitOracleDBProject(IntPtr provider);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCDBProject.DoneOracleDBProject"]/*' />	
        [DllImport("oravsdbproject11w.dll",
         CallingConvention = CallingConvention.StdCall,
         CharSet = CharSet.Unicode)]
        public static extern int DoneOracleDBProject();
    }

    // This class contains static members for storing and retrieving Connection Configuration using the registry
    /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg"]/*' />	
    public class OracleSVCCfg
    {
        // Constants.
        private const string OracleRegRoot = "Software\\Oracle\\VsDevTools";

        /// <summary>
        /// Layout of one connection: Connections\&lt;id&gt; holds the Name, Save Password,
        /// Username, Password, TNS Alias, Role and Include Public Synonyms values. Below it,
        /// Filter\Exclude\&lt;n&gt; and Filter\Include\&lt;n&gt; each hold a single Schema value,
        /// with n counting from 0 in the order WriteConnCfg writes them.
        /// </summary>
        private const string ConnsKeyPath = "Connections";
        private const string ConnNameName = "Name";
        /// <summary>
        /// Stored as bool.ToString(), so "True" or "False"; ReadConnCfg compares it
        /// case-insensitively after trimming.
        /// </summary>
        private const string ConnSavePwName = "Save Password";
        private const string ConnUserName = "Username";
        /// <summary>
        /// Holds the byte array produced by OracleSVCSecurity.EncryptPassword, which the registry
        /// keeps as a binary value; ReadConnCfg casts it back to byte[].
        /// </summary>
        private const string ConnPwName = "Password";
        private const string ConnTnsAliasName = "TNS Alias";
        /// <summary>
        /// Holds the DBAPrivilegeType name. On read, normal and SYSDBA are matched
        /// case-insensitively, and any other text, including a missing value, becomes SYSOPER.
        /// </summary>
        private const string ConnRoleName = "Role";
        /// <summary>
        /// Read back only when a connection has include filters but no exclude filters; in the
        /// other cases ReadConnCfg derives the flag itself.
        /// </summary>
        private const string ConnIncludePublicSynonymsName = "Include Public Synonyms";
        /// <summary>
        /// These paths are relative to the connection key and contain a backslash, so each names
        /// two levels of subkeys.
        /// </summary>
        private const string ConnExcludeSubkeyPath = "Filter\\Exclude";
        private const string ConnIncludeSubkeyPath = "Filter\\Include";
        private const string ConnSchemaNameKey = "Schema";

        // For data adapter wizard
        private const string DataAdapterWizardKeyPath = "DataAdapterWizard";

        /// <summary>
        /// The same value name is reused under each wizard's own key, so the wizards' settings stay
        /// apart only through their key paths.
        /// </summary>
        private const string DataAdapterWizardNoShowTitlePageName = "Don't Show Title Page";

        // For CLR Library Wizard
        private const string CLRWizardKeyPath = "CLRWizard";

        // For Class Generation Wizard
        private const string ClassGenWizardKeyPath = "ClassGenerationWizard";

        /// <summary>
        /// The class generation wizard methods also use this constant, writing it under
        /// ClassGenWizardKeyPath instead of CLRWizardKeyPath.
        /// </summary>
        private const string CLRWizardNoShowTitlePageName = "Don't Show Title Page";


        // For Import Table New Item Wizard
        private const string ImpTblWizardKeyPath = "ImportTableWizard";

        /// <summary>
        /// Read with a seeded default of "False", so a wizard with nothing stored yields
        /// noShowTitlePage false.
        /// </summary>
        private const string ImpTblWizardNoShowTitlePageName = "Don't Show Title Page";

        // For general settings
        private const string GeneralPath = "General";
        /// <summary>
        /// Written as "True" or "False" and read with a "False" default.
        /// </summary>
        private const string GeneralToolboxInstalledName = "Toolbox";

        // For debugging settings
        private const string DebugPath = "Debug";
        /// <summary>
        /// ReadDebugCfg reads this with an empty-string default.
        /// </summary>
        private const string DebugRuntimePathName = "RuntimePath";

        // For PLSQL Debugging port range settings.
        private const string StartPortKey = "StartPort";
        /// <summary>
        /// Port values are stored as decimal strings, not DWORDs, and the reader parses them as
        /// ushort.
        /// </summary>
        private const string EndPortKey = "EndPort";

        // For Tools->Options->Oracle VS DevTools page settings.
        private const string ToolsOptionsPageKeyPath = "ToolsOptionsPage";
        private const string DebugOrder = "DebugOrder";
        /// <summary>
        /// Fallbacks used by ReadPLSQLDebuggingToolsOptionsValues; 65535 is the largest ushort, so
        /// the default range runs to the top of the port space.
        /// </summary>
        internal const ushort DebugStartPortDefault = 65000;
        internal const ushort DebugEndPortDefault = 65535;
        private const string ExplainPlanKey = "ExplainPlan";
        private const string DescDepthKey = "DescDepth";

        // Data Window Settings
        private const string RestrictNumRowsDWKey = "RestrictNumRowsDataWindow";
        /// <summary>
        /// The data window values share the ToolsOptionsPage key with the debugging, explain plan
        /// and describe depth values.
        /// </summary>
        private const string NumRowsDWKey = "NumRowsDataWindow";
        private const string DisplayRowNumsDWKey = "DisplayRowNumsDataWindow";
        /// <summary>
        /// The restrict and display-row flags are kept as bytes that are limited to 0 or 1 on read;
        /// any other parsed value is ignored and the default stays.
        /// </summary>
        internal const byte RestrictNumRowsDWDefault = 1;
        internal const uint NumRowsDWDefault = 100;
        internal const byte DisplayRowNumDWDefault = 0;

        /// <summary>
        /// HostIP is stored as a string, and an empty string stands for no host address.
        /// </summary>
        internal const string HostIPKey = "HostIP";
        /// <summary>
        /// A const of a reference type other than string can only be null, so this default simply
        /// means no address.
        /// </summary>
        internal const System.Net.IPAddress DebugHostIPDefault = null;

        // For Trace Options
        internal const string TracePath = "TraceOptions";
        /// <summary>
        /// Read as a string and parsed as uint; a missing, unparsable or zero value leaves the
        /// level at TraceLevelDefaultValue.
        /// </summary>
        internal const string TraceLevelRegValueName = "Trace Level";
        internal const uint TraceLevelDefaultValue = 0;

        // For PLSQL compiler parameters.
        internal const string PLSQLCompilerParametersKey = "PLSQLCompilerParameters";
        /// <summary>
        /// Compiler parameter sets live under ToolsOptionsPage\PLSQLCompilerParameters\Compile or
        /// ToolsOptionsPage\PLSQLCompilerParameters\CompileDebug, chosen by the bCompileDebug flag.
        /// </summary>
        internal const string CompileParametersKey = "Compile";
        internal const string CompileDebugParametersKey = "CompileDebug";
        internal const string UseCompileSettingsPath = "UseCompileSettings";
        internal const string ConditionalFlagsPath = "ConditionalFlags";
        internal const string OptimizationLevelPath = "OptimizationLevel";
        internal const string WarningsAllPath = "WarningsAll";
        internal const string WarningsSeverePath = "WarningsSevere";
        internal const string WarningsInformationalPath = "WarningsInformational";
        internal const string WarningsPerformancePath = "WarningsPerformance";
        internal const string WarningsOthersPath = "WarningsOthers";
        internal const string CodeTypePath = "CodeType";
        internal const string PLScopeSettingsPath = "PLScopeSettings";
        // For NLS_SIZE_SEMANTICS
        internal const string NLSLengthSemanticsPath = "NLSLengthSemantics";


        /// <summary>
        /// This root under HKEY_CURRENT_USER is shared by all registry helpers. It stays null until
        /// SetVisualStudioVersion runs, and while it is null the built paths begin with a bare
        /// backslash instead of the Oracle root.
        /// </summary>
        private static string OracleVisualStudioRegRoot;

        /// <summary>
        /// Fixes the registry root as Software\Oracle\VsDevTools\&lt;vsVersion&gt;. Only the first
        /// call has effect, so a later call with a different version leaves the root unchanged for
        /// the rest of the process.
        /// </summary>
        internal static void SetVisualStudioVersion(string vsVersion)
        {
            if (OracleVisualStudioRegRoot == null)
            {
                OracleVisualStudioRegRoot = OracleRegRoot + "\\" + vsVersion;
            }
        }

        /// <summary>
        /// Delegates to the string overload using the connection's Id.
        /// </summary>
        private static string GetConnKeyPath(OracleUILConn conn)
        {
            return GetConnKeyPath(conn.Id);
        }

        /// <summary>
        /// Builds Connections\&lt;id&gt;. The id becomes the subkey name, so any backslash inside
        /// it adds further key levels.
        /// </summary>
        private static string GetConnKeyPath(string connId)
        {
            return ConnsKeyPath + "\\" + connId;
        }

        /// <summary>
        /// Gives Connections\&lt;id&gt;\Filter\Exclude, the parent of the numbered exclude subkeys.
        /// </summary>
        private static string GetConnExcludeBaseKeyPath(OracleUILConn conn)
        {
            return GetConnKeyPath(conn) + "\\" + ConnExcludeSubkeyPath;
        }

        /// <summary>
        /// Gives Connections\&lt;id&gt;\Filter\Include, the parent of the numbered include subkeys.
        /// </summary>
        private static string GetConnIncludeBaseKeyPath(OracleUILConn conn)
        {
            return GetConnKeyPath(conn) + "\\" + ConnIncludeSubkeyPath;
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadConnCfg"]/*' />
        public static void ReadConnCfg(OracleUILConn conn)
        {
            // Read the current/preferred connection information.
            string connKeyPath = GetConnKeyPath(conn);
            // With no names given, ReadValues reads every value under the key into a new
            // SortedList, and returns that list empty if the key is missing.
            IDictionary connValues = ReadValues(connKeyPath);
            // Full paths come back, for example Connections\<id>\Filter\Exclude\0, so each can be
            // passed straight to ReadValues. A missing Exclude key yields an empty array and the
            // list stays null.
            string[] excludeSubkeyPaths = GetSubKeyPaths(GetConnExcludeBaseKeyPath(conn));
            ArrayList excludeSchemaNameList = null;
            SortedList schemaValues;
            object schemaNameObj;
            // All registry reads finish before BeginUpdate, so the connection object is only
            // modified once every value has been gathered.
            if (excludeSubkeyPaths != null && 0 < excludeSubkeyPaths.Length)
            {
                // Read the excluded schemas.
                excludeSchemaNameList = new ArrayList(excludeSubkeyPaths.Length);
                schemaValues = new SortedList();
                foreach (string schemaKeyPath in excludeSubkeyPaths)
                {
                    // The list is reused across subkeys, so clearing it stops a subkey without a
                    // Schema value from picking up the previous subkey's name.
                    schemaValues.Clear();
                    ReadValues(schemaKeyPath, schemaValues);
                    schemaNameObj = schemaValues[ConnSchemaNameKey];
                    // Subkeys that lack a Schema value are skipped rather than adding an empty
                    // entry.
                    if (null != schemaNameObj)
                    {
                        excludeSchemaNameList.Add(schemaNameObj.ToString());
                    }
                }
            }
            // Include filters are collected the same way into a separate list, which also stays
            // null when there are none.
            string[] includeSubkeyPaths = GetSubKeyPaths(GetConnIncludeBaseKeyPath(conn));
            ArrayList includeSchemaNameList = null;
            if (includeSubkeyPaths != null && 0 < includeSubkeyPaths.Length)
            {
                // Read the included schemas.
                includeSchemaNameList = new ArrayList(includeSubkeyPaths.Length);
                schemaValues = new SortedList();
                foreach (string schemaKeyPath in includeSubkeyPaths)
                {
                    schemaValues.Clear();
                    ReadValues(schemaKeyPath, schemaValues);
                    schemaNameObj = schemaValues[ConnSchemaNameKey];
                    if (null != schemaNameObj)
                    {
                        includeSchemaNameList.Add(schemaNameObj.ToString());
                    }
                }
            }

            // BeginUpdate and EndUpdate bracket every property assignment, and the finally block
            // ensures EndUpdate runs even if an assignment throws.
            conn.BeginUpdate();
            try
            {
                // Assign it to the connection structure.
                object obj = connValues[ConnNameName];
                // A missing string value becomes string.Empty rather than null; UserId and
                // TnsAlias follow the same rule below.
                conn.Name = (null == obj) ? string.Empty : obj.ToString();
                obj = connValues[ConnSavePwName];                
                // true.ToString() gives "True", so after both sides are lowercased and trimmed, "
                // TRUE " also counts as true, and a missing value means false.
                conn.SavePw = (null != obj && obj.ToString().ToLower().Trim() == true.ToString().ToLower().Trim());
                obj = connValues[ConnPwName];
                
                // With no stored password, or if the decryption below throws, Password ends up
                // empty.
                if (null == obj)
                {
                    conn.Password = string.Empty;
                }
                else
                {
                    // Cleared first, so a failure part-way through decryption leaves an empty
                    // password rather than a stale one.
                    conn.Password = string.Empty;
                    try
                    {
                        UnicodeEncoding enc = new UnicodeEncoding();
                        // The stored value must come back from the registry as byte[]; any other
                        // type throws here, and the catch leaves the password empty.
                        byte[] inBuff = (byte[])obj;
                        UInt32 inLen = Convert.ToUInt32(inBuff.Length);
                        // outLen goes in as the 1024-byte capacity of outBuff and is passed by
                        // ref. Its value on return is used as the number of bytes to decode.
                        UInt32 outLen = 1024;
                        byte[] outBuff = new byte[outLen];

                        // Pin both buffers.
                        GCHandle inBuffHandle = GCHandle.Alloc(inBuff, GCHandleType.Pinned);
                        // Pinning stops the garbage collector from moving either array while the
                        // native decrypt call holds their addresses.
                        GCHandle outBuffHandle = GCHandle.Alloc(outBuff, GCHandleType.Pinned);

                        // Call the decrypt method.
                        OracleSVCSecurity.DecryptPassword(
                                    inBuffHandle.AddrOfPinnedObject(),
                                    inLen,
                                    outBuffHandle.AddrOfPinnedObject(),
                                    ref outLen);

                        // Free pinned buffers.
                        inBuffHandle.Free();
                        outBuffHandle.Free();
                        // UnicodeEncoding is UTF-16 little-endian, matching how WriteConnCfg
                        // encoded the password; for example, an outLen of 10 decodes to five
                        // characters.
                        conn.Password = enc.GetString(outBuff, 0, Convert.ToInt32(outLen));

                        // Invalidate buffer.
                        enc = null;
                    }
                    catch (System.Exception e)
                    {
                        // Failures are only written to the debug output, and loading continues
                        // with the remaining fields.
                        Debug.WriteLine(e.Message);
                    }
                }                

                obj = connValues[ConnUserName];
                conn.UserId = (null == obj) ? string.Empty : obj.ToString();
                obj = connValues[ConnTnsAliasName];
                conn.TnsAlias = (null == obj) ? string.Empty : obj.ToString();
                obj = connValues[ConnRoleName];
                // Lowercased and trimmed so that the comparison with the lowercased enum names
                // below ignores case and surrounding spaces.
                obj = (null == obj) ?
                    string.Empty : obj.ToString().ToLower().Trim();
                // For example, a stored "SYSDBA" or " sysdba " yields SYSDBA, while an empty or
                // unknown string falls through to the last branch and yields SYSOPER.
                if ((string)obj == Oracle.Management.Omo.DBAPrivilegeType.normal.ToString().ToLower().Trim())
                    conn.Role = Oracle.Management.Omo.DBAPrivilegeType.normal;
                else if ((string)obj == Oracle.Management.Omo.DBAPrivilegeType.SYSDBA.ToString().ToLower().Trim())
                    conn.Role = Oracle.Management.Omo.DBAPrivilegeType.SYSDBA;
                else
                    conn.Role = Oracle.Management.Omo.DBAPrivilegeType.SYSOPER;

                // When exclude filters exist, the flag is derived from them and the stored Include
                // Public Synonyms value is ignored. The flag is true only when neither PUBLIC nor
                // the quoted form "PUBLIC" appears among the excluded names.
                if (null != excludeSchemaNameList)
                {
                    // ToArray(typeof(string)) builds a string[] rather than an object[], which is
                    // what makes the cast valid.
                    conn.ExcludeSchemaNames = (string[])excludeSchemaNameList.ToArray(typeof(string));

                    // Just check native schema name (i.E "PUBLIC")
                    conn.IsDisplayPublicSynonym = Array.IndexOf(conn.ExcludeSchemaNames, "\"PUBLIC\"")<0? 
                                                  Array.IndexOf(conn.ExcludeSchemaNames, "PUBLIC")<0:false;
                }
                else
                {
                    // With no filters at all, public synonyms are shown. With only include
                    // filters, the stored flag decides, and it counts as false when absent.
                    if (null == excludeSchemaNameList && null == includeSchemaNameList)
                    {
                        conn.IsDisplayPublicSynonym = true;
                    }
                    else
                    {
                       obj = connValues[ConnIncludePublicSynonymsName];
                       conn.IsDisplayPublicSynonym = (null != obj && obj.ToString().ToLower().Trim() == true.ToString().ToLower().Trim());
                    }
                }

                // If no include filters are stored, IncludeSchemaNames keeps whatever value the
                // connection already had.
                if (null != includeSchemaNameList)
                {
                    conn.IncludeSchemaNames =
                            (string[])includeSchemaNameList.ToArray(typeof(string));
                }
            }
            finally
            {
                conn.EndUpdate();
            }
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadConnIds"]/*' />
        public static string[] ReadConnIds()
        {
            // add connection explorer connections to OE connections
            return
                Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.GetExplorerOracleConnectionIdentifierList();
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadOEConnIds"]/*' />
        public static string[] ReadOEConnIds()
        {
            // relative is true, so the result is bare connection ids (the subkey names under
            // Connections) rather than full paths; a missing Connections key gives an empty array.
            return GetSubKeyPaths(ConnsKeyPath, true);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteConnCfg"]/*' />
        public static void WriteConnCfg(OracleUILConn conn)
        {
            // The existing values are read before the key is deleted. This lets values this method
            // never sets survive the rewrite, as does the stored password when SavePw is true but
            // Password is null.
            string connKeyPath = GetConnKeyPath(conn);

            // We need to preserve the PASSWORD value in the registry especially for 
            // connection explorer connections
            SortedList connValues = ReadValues(connKeyPath) as System.Collections.SortedList ;
            
            // Everytime we need to rewrite as some 
            // schemas have changed...
            DeleteKey(connKeyPath);

            // Write the connection struct.
            connValues[ConnNameName] = conn.Name;
            // Stored as "True" or "False", the form that ReadConnCfg expects.
            connValues[ConnSavePwName] = conn.SavePw.ToString();
            if (conn.SavePw)
            {
                // Write the password only if the SavePassword property is true.
                if (null != conn.Password)
                {
                    // Nulled first, so if encryption throws, the catch removes the entry and no
                    // stale ciphertext is written back.
                    connValues[ConnPwName] = null;
                    try
                    {
                        UnicodeEncoding enc = new UnicodeEncoding();
                        // Encoded as UTF-16, so each character takes two bytes; for example, a
                        // five-character password gives an inLen of 10.
                        byte[] inBuff =
                            enc.GetBytes(conn.Password);

                        UInt32 inLen = Convert.ToUInt32(inBuff.Length);
                        // outBuff is a fixed 1024-byte scratch buffer, and the native call reports
                        // through outLen how many bytes it actually wrote.
                        UInt32 outLen = 1024;
                        byte[] outBuff = new byte[outLen];

                        // Pin both buffers.
                        GCHandle inBuffHandle = GCHandle.Alloc(inBuff, GCHandleType.Pinned);
                        // Both arrays stay pinned across the native call so that the pointers
                        // handed to it remain valid.
                        GCHandle outBuffHandle = GCHandle.Alloc(outBuff, GCHandleType.Pinned);

                        // Call the encrypt method.
                        OracleSVCSecurity.EncryptPassword(
                        inBuffHandle.AddrOfPinnedObject(),
                        inLen,
                        outBuffHandle.AddrOfPinnedObject(),
                        ref outLen);

                        // Free pinned buffers.
                        inBuffHandle.Free();
                        outBuffHandle.Free();
                        // Only the first outLen bytes are copied, so the registry value holds just
                        // the encrypted bytes and not the unused tail of outBuff.
                        byte[] encrypted = new byte[outLen];
                        Array.Copy(outBuff, encrypted, outLen);
                        // RegistryKey.SetValue writes a byte[] as a binary value, which
                        // ReadConnCfg later casts back to byte[].
                        connValues[ConnPwName] = encrypted;
                        // Invalidate buffer.
                        outBuff = null;

                        // Invalidate buffers.
                        enc = null;
                    }
                    catch (System.Exception e)
                    {
                        // On failure, no password value is written at all.
                        connValues.Remove(ConnPwName);
                        Debug.WriteLine(e.Message);
                    }
                }
            }
            else
            {
                // Remove the password attribute if it exists.
                int indx = connValues.IndexOfKey(ConnPwName);
                // IndexOfKey returns -1 when the key is absent, so removal only happens when a
                // password value was carried over from the earlier read.
                if (0 <= indx)
                {
                    connValues.RemoveAt(indx);
                }
            }

            // A null user or alias leaves any previously stored value in place, because connValues
            // was filled from the old key.
            if (null != conn.UserId)
            {
                connValues[ConnUserName] = conn.UserId;
            }
            if (null != conn.TnsAlias)
            {
                connValues[ConnTnsAliasName] = conn.TnsAlias;
            }
            // Role is written as the enum name, for example "SYSDBA", which ReadConnCfg then
            // matches case-insensitively.
            connValues[ConnRoleName] = conn.Role.ToString();
            connValues[ConnIncludePublicSynonymsName] =
                conn.IsDisplayPublicSynonym.ToString();

            // Common properties, write and close the value key.
            WriteValues(connKeyPath, connValues);

            // Write filtered schemas
            SortedList schemaValues = new SortedList(1);
            // The whole connection key was deleted above, so the numbered filter subkeys are
            // rebuilt from scratch on every save.
            string schemaBaseKeyPath = GetConnIncludeBaseKeyPath(conn);
            int seqId = 0;
            string schemaKeyPath;
            // Each include name gets its own subkey, numbered from 0. For example, the names HR
            // and SCOTT produce Filter\Include\0 and Filter\Include\1, holding the Schema values
            // HR and SCOTT.
            foreach (string schemaName in conn.IncludeSchemaNames)
            {
                // schemaValues holds a single entry that is overwritten for each name, so every
                // subkey receives exactly one Schema value.
                schemaValues[ConnSchemaNameKey] = schemaName;
                schemaKeyPath =
                    schemaBaseKeyPath + "\\" + seqId++;
                WriteValues(schemaKeyPath, schemaValues);
            }
            // Exclude names are written the same way, with numbering restarting at 0 under
            // Filter\Exclude.
            if (null != conn.ExcludeSchemaNames)
            {
                schemaBaseKeyPath = GetConnExcludeBaseKeyPath(conn);
                seqId = 0;
                foreach (string schemaName in conn.ExcludeSchemaNames)
                {
                    schemaValues[ConnSchemaNameKey] = schemaName;
                    schemaKeyPath =
                        schemaBaseKeyPath + "\\" + seqId++;
                    WriteValues(schemaKeyPath, schemaValues);
                }
            }
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadConnName"]/*' />
        public static string ReadConnName(string connId)
        {
            // Only the Name value is requested. With a missing key or a missing value, the lookup
            // below yields null.
            IDictionary values = ReadValues(
                                    ConnsKeyPath + "\\" + connId,
                                    new SortedList(),
                                    new string[] { ConnNameName });

            // The as cast also yields null if Name is stored with a non-string registry type.
            string name = values[ConnNameName] as string;
            return name;
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.RemConnCfg"]/*' />
        public static void RemConnCfg(OracleUILConn conn)
        {
            // DeleteKey removes the whole tree, so the connection's filter subkeys go with it, and
            // a missing key is ignored.
            DeleteKey(GetConnKeyPath(conn));
        }

      
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteDataAdapterWizardCfg"]/*' />
        public static void WriteDataAdapterWizardCfg(bool noShowTitlePage)
        {
            // Write the data adapter wizard configuration.
            IDictionary values = new SortedList(1);
            // recreate defaults to true, so the wizard key is deleted and rewritten holding only
            // this value.
            values[DataAdapterWizardNoShowTitlePageName] = noShowTitlePage.ToString();
            WriteValues(DataAdapterWizardKeyPath, values);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadDataAdapterWizardCfg"]/*' />
        public static void ReadDataAdapterWizardCfg(out bool noShowTitlePage)
        {
            // Read the data adapter wizard configuration.
            IDictionary values = new SortedList();
            // Seeding "False" before the read means this default survives when the key or value is
            // missing, because ReadValues passes the existing entry as GetValue's default.
            values.Add(DataAdapterWizardNoShowTitlePageName, bool.FalseString);
            ReadValues(DataAdapterWizardKeyPath, values);

            // For example, a stored "True" equals "true" after lowercasing and trimming and gives
            // true, while a missing value keeps the seeded "False" and gives false.
            noShowTitlePage =
                values[DataAdapterWizardNoShowTitlePageName].ToString().ToLower().Trim()
                    == true.ToString().ToLower().Trim();
        }


        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteCLRWizardCfg"]/*' />
        public static void WriteCLRWizardCfg(bool noShowTitlePage)
        {
            // Write the clr wizard configuration.
            IDictionary values = new SortedList(1);
            // Same scheme as the data adapter wizard, written under the CLRWizard key.
            values[CLRWizardNoShowTitlePageName] = noShowTitlePage.ToString();
            WriteValues(CLRWizardKeyPath, values);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadCLRWizardCfg"]/*' />
        public static void ReadCLRWizardCfg(out bool noShowTitlePage)
        {
            // Read the clr wizard configuration.
            IDictionary values = new SortedList();
            // Same seeding as the data adapter wizard, so a missing value reads as false.
            values.Add(CLRWizardNoShowTitlePageName, bool.FalseString);
            ReadValues(CLRWizardKeyPath, values);

            noShowTitlePage =
                values[CLRWizardNoShowTitlePageName].ToString().ToLower().Trim()
                    == true.ToString().ToLower().Trim();
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteClassGenerationWizardCfg"]/*' />
        public static void WriteClassGenerationWizardCfg(bool noShowTitlePage)
        {
            // Write the class generation wizard configuration.
            IDictionary values = new SortedList(1);
            // Uses the CLR wizard's value name, which is the same string as the other wizards'
            // names, but writes it under the ClassGenerationWizard key.
            values[CLRWizardNoShowTitlePageName] = noShowTitlePage.ToString();
            WriteValues(ClassGenWizardKeyPath, values);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadClassGenWizardCfg"]/*' />
        public static void ReadClassGenWizardCfg(out bool noShowTitlePage)
        {
            // Read the class generation wizard configuration.
            IDictionary values = new SortedList();
            values.Add(CLRWizardNoShowTitlePageName, bool.FalseString);
            ReadValues(ClassGenWizardKeyPath, values);

            noShowTitlePage =
                values[CLRWizardNoShowTitlePageName].ToString().ToLower().Trim()
                    == true.ToString().ToLower().Trim();
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteImpTblWizardCfg"]/*' />
        public static void WriteImpTblWizardCfg(bool noShowTitlePage)
        {
            // Write the import table wizard configuration.
            IDictionary values = new SortedList(1);
            // Written as "True" or "False", replacing the ImportTableWizard key.
            values[ImpTblWizardNoShowTitlePageName] = noShowTitlePage.ToString();
            WriteValues(ImpTblWizardKeyPath, values);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadImpTblWizardCfg"]/*' />
        public static void ReadImpTblWizardCfg(out bool noShowTitlePage)
        {
            // Read the import table wizard configuration.
            IDictionary values = new SortedList();
            // Seeded with "False", so with nothing stored the result is false.
            values.Add(ImpTblWizardNoShowTitlePageName, bool.FalseString);
            ReadValues(ImpTblWizardKeyPath, values);

            noShowTitlePage =
                values[ImpTblWizardNoShowTitlePageName].ToString().ToLower().Trim()
                    == true.ToString().ToLower().Trim();
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadTraceOptionsCfg"]/*' />
        public static void ReadTraceOptionsCfg(out uint traceLevel)
        {
            // Read Trace Options
            IDictionary values = new SortedList(1);
            // The seeded default "False" is not a number. If nothing is stored, uint.Parse throws
            // a FormatException below and traceLevel stays at TraceLevelDefaultValue.
            values.Add(TraceLevelRegValueName, bool.FalseString);

            ReadValues(TracePath, values);

            // Get trace settings...
            string sTraceLevel = values[TraceLevelRegValueName] as string;

            // Trace Option...
            traceLevel = TraceLevelDefaultValue;
            // A non-string stored value, such as a DWORD, makes the as cast give null and also
            // keeps the default.
            if (sTraceLevel != null)
            {
                try
                {
                    // For example, "3" gives 3, while "0" parses but is not above zero so the
                    // default stays. Both "-1" (overflow) and "abc" (format) throw, and the
                    // exception is swallowed.
                    uint tr_level = uint.Parse(sTraceLevel);

                    // No need to check for negative value as the parse call above will raise an exception
                    if (tr_level > 0)
                    {
                        traceLevel = tr_level;
                    }
                }
                catch (System.FormatException)
                {
                }
                catch (System.OverflowException)
                {
                }
            }
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteGeneralCfg"]/*' />
        public static void WriteGeneralCfg(bool toolboxInstalled)
        {
            // collect some data
            SortedList values = new SortedList(1);
            // Written as "True" or "False", replacing the whole General key.
            values[GeneralToolboxInstalledName] = toolboxInstalled.ToString();

            // write section
            WriteValues(GeneralPath, values);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadGeneralCfg"]/*' />
        public static void ReadGeneralCfg(out bool toolboxInstalled)
        {
            // read data
            SortedList values = new SortedList();
            // Seeded with "False", so a missing value makes toolboxInstalled come back false.
            values.Add(GeneralToolboxInstalledName, bool.FalseString);

            // read the section
            ReadValues(GeneralPath, values);

            // get values
            toolboxInstalled = (values[GeneralToolboxInstalledName].ToString().ToLower().Trim() 
                == true.ToString().ToLower().Trim());
        }

        internal static OracleDebugCfg ReadDebugCfg()
        {
            // Only RuntimePath is filled in from the registry; the rest of the new object is left
            // as constructed.
            OracleDebugCfg dc = new OracleDebugCfg();

            // Read the current/preferred debugging configuration.
            IDictionary values = new SortedList();
            // Seeding string.Empty keeps the ToString call below from failing when no runtime path
            // is stored.
            values[DebugRuntimePathName] = string.Empty;
            ReadValues(DebugPath, values);
            // Assign it to the debugging configuration structure.
            dc.RuntimePath = values[DebugRuntimePathName].ToString();

            return dc;
        }

        

        /// <summary>
        /// The default overload replaces the key's contents: the key is deleted and recreated
        /// before writing.
        /// </summary>
        private static void
        WriteValues(string keyPath, IDictionary values)
        {
            WriteValues(keyPath, values, true);
        }

        /// <summary>
        /// With recreate true, values missing from the dictionary disappear. With false, the given
        /// values are merged into the existing key, which the Tools Options methods rely on to
        /// share one key.
        /// </summary>
        private static void
        WriteValues(string keyPath, IDictionary values, bool recreate)
        {
            RegistryKey registryKey = null;
            try
            {
                // Deleting first removes the stale values and subkeys left by an earlier write.
                if (recreate)
                {
                    // Delete the key if it currently exists.
                    DeleteKey(keyPath);
                }
                // Open the output stream.
                registryKey =
                    Registry.CurrentUser.CreateSubKey(
                        OracleVisualStudioRegRoot + "\\" + keyPath);
                // CreateSubKey opens the key for writing, creating it and any missing parent keys
                // if needed.
                if (null != registryKey)
                {
                    // Write the set of values.
                    IDictionaryEnumerator valueEnum = values.GetEnumerator();
                    // Each dictionary key is cast to string to become the value name. The .NET
                    // type of each value decides the registry type, so strings become text values
                    // and byte arrays become binary ones.
                    while (valueEnum.MoveNext())
                    {
                        registryKey.SetValue(
                                        (string)valueEnum.Key, valueEnum.Value);
                    }
                }
            }
            catch (SecurityException secEx)
            {
                // Only SecurityException is turned into an OracleIntEx with CfgErr; other
                // exceptions reach the caller unchanged.
                throw new OracleIntEx(OracleIntExType.CfgErr, secEx);
            }
            finally
            {
                // Close the output stream.
                if (null != registryKey)
                {
                    // Closed in finally so the handle is released on both success and exception.
                    registryKey.Close();
                }
            }
        }

            
        /// <summary>
        /// Reads every value of the key into a new SortedList.
        /// </summary>
        private static IDictionary
        ReadValues(string keyPath)
        {
            return ReadValues(keyPath,
                new SortedList());
        }

        /// <summary>
        /// Reads every value into the caller's dictionary and returns that same instance, so
        /// entries seeded beforehand act as defaults.
        /// </summary>
        private static IDictionary
        ReadValues(string keyPath, IDictionary values)
        {
            return ReadValues(keyPath, values, null);
        }

        private static IDictionary
        ReadValues(string keyPath, IDictionary values, string[] names)
        {
            RegistryKey registryKey = null;
            try
            {
                // Open the input stream.
                registryKey =
                    Registry.CurrentUser.OpenSubKey(OracleVisualStudioRegRoot + "\\" + keyPath);

                // A missing key is not an error. The dictionary comes back unchanged, so seeded
                // defaults stand and unseeded lookups give null.
                if (null == registryKey)
                {
                    return values;
                }

                // If it's null, read all.
                if (null == names)
                {
                    // With no names given, every value name present under the key is read.
                    names = registryKey.GetValueNames();
                }

                // Read the set of values.
                foreach (string name in names)
                {
                    // The current entry is passed as GetValue's default, so a requested name that
                    // is absent keeps its seeded value, or becomes null if nothing was seeded.
                    values[name] = registryKey.GetValue(name, values[name]);
                }
                return values;
            }
            catch (SecurityException secEx)
            {
                // Same translation as in WriteValues, and the key is still closed by the finally
                // block.
                throw new OracleIntEx(OracleIntExType.CfgErr, secEx);
            }
            finally
            {
                // Close the output stream.
                if (null != registryKey)
                {
                    registryKey.Close();
                }
            }
        }

        /// <summary>
        /// Returns paths relative to the root, suited for passing straight back into ReadValues.
        /// </summary>
        private static string[]
        GetSubKeyPaths(string keyPath)
        {
            return GetSubKeyPaths(keyPath, false);
        }

        private static string[]
        GetSubKeyPaths(string keyPath, bool relative)
        {
            RegistryKey registryKey = null;
            try
            {
                // Open the input stream.
                registryKey =
                    Registry.CurrentUser.OpenSubKey(OracleVisualStudioRegRoot + "\\" + keyPath);
                // A missing key yields an empty array rather than null, so callers can loop over
                // the result without a check.
                if (null == registryKey)
                {
                    return new string[0];
                }

                // Read the sub key names.
                string[] keyNames = registryKey.GetSubKeyNames();

                // Format the keys...
                for (int i=0; i<keyNames.Length; i++)
                {
                    // For example, keyPath Connections with a subkey A gives Connections\A when
                    // relative is false, and just A when it is true.
                    if (!relative)
                        keyNames[i] = keyPath + "\\" + keyNames[i];
                }

                return keyNames;
            }
            catch (SecurityException secEx)
            {
                throw new OracleIntEx(OracleIntExType.CfgErr, secEx);
            }
            finally
            {
                // Close the output stream.
                if (null != registryKey)
                {
                    registryKey.Close();
                }
            }
        }

            
        /// <summary>
        /// Opens the key read-only, only to test that it is present, and closes it again.
        /// </summary>
        private static bool
        KeyExists(string keyPath)
        {
            RegistryKey registryKey = null;
            try
            {
                // Open the output stream.
                registryKey =
                    Registry.CurrentUser.OpenSubKey(OracleVisualStudioRegRoot + "\\" + keyPath);

                return (null != registryKey);
            }
            catch (SecurityException secEx)
            {
                throw new OracleIntEx(OracleIntExType.CfgErr, secEx);
            }
            finally
            {
                // Close the output stream.
                if (null != registryKey)
                {
                    registryKey.Close();
                }
            }
        }

        private static void
        DeleteKey(string keyPath)
        {
            try
            {
                // DeleteSubKeyTree throws ArgumentException for a missing subkey, so this check
                // makes deleting a missing key a no-op.
                if (!KeyExists(keyPath)) return;

                // The whole tree under this path is removed, subkeys included.
                string path = OracleVisualStudioRegRoot + "\\" + keyPath + "\\";
                Registry.CurrentUser.DeleteSubKeyTree(path);
                   }
            catch (SecurityException secEx)
            {
                throw new OracleIntEx(OracleIntExType.CfgErr, secEx);
            }
        }


        #region Support for the extended OVS Tools & options page
        

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteToolsOptionsPLSQLDebuggingValues"]/*' />
        public static void
            WriteToolsOptionsPLSQLDebuggingValues(
            ushort startPort, ushort endPort, 
            IDictionary selectedConns,
            System.Net.IPAddress hostIP)
        {
            // Written with recreate false, so only these entries are merged into the
            // ToolsOptionsPage key and the data window, explain plan and depth values stored there
            // are kept.
            SortedList values = new SortedList(3);
            // A null host is stored as an empty string, which the reader turns back into null.
            values[HostIPKey] = (hostIP == null) ? string.Empty : hostIP.ToString();
            // A port of 0 is not written, so the previously stored port, or the reader's default,
            // stays in effect.
            if (startPort > 0)
            {
                values[StartPortKey] = startPort.ToString();
            }
            if (endPort > 0)
            {
                values[EndPortKey] = endPort.ToString();
            }
            // No need for connection selection as we are now dealing with all 
            // connections from the OracleConnectionExplorer window
            values.TrimToSize(); //remove empty entries
            WriteValues(ToolsOptionsPageKeyPath, values, false);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteToolsOptionsExplainPlanValues"]/*' />
        public static void
            WriteToolsOptionsExplainPlanValues(
            uint explainPlanValue)
        {
            SortedList values = new SortedList(1);

            // Stored as a decimal string and merged into the shared key.
            values[ExplainPlanKey] = explainPlanValue.ToString();

            WriteValues(ToolsOptionsPageKeyPath, values, false);
        }


        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteToolsOptionsDescDepthValue"]/*' />
        public static void
            WriteToolsOptionsDescDepthValue(
            uint descDepthValue)
        {
            SortedList values = new SortedList(1);

            // Stored as a decimal string and merged into the shared key alongside the other Tools
            // Options values.
            values[DescDepthKey] = descDepthValue.ToString();

            WriteValues(ToolsOptionsPageKeyPath, values, false);
        }

        

        ///<include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsValues"]/*' />
        public static IDictionary
            ReadPLSQLDebuggingToolsOptionsValues(
            out ushort startPort, out ushort endPort, out System.Net.IPAddress hostIP)
        {
            // Reads all values of the shared ToolsOptionsPage key at once; the code below picks
            // out the ones it needs.
            IDictionary readValues = 
                ReadValues(ToolsOptionsPageKeyPath);

            string stringVal = readValues[HostIPKey] as string;

            // Empty or unparsable text leaves hostIP null.
            if (string.IsNullOrEmpty(stringVal) || !System.Net.IPAddress.TryParse(stringVal, out hostIP)) hostIP = null;  

            // Port range.
            // Start port.
            stringVal = readValues[StartPortKey] as string;
            // The default of 65000 stands unless the stored text parses to a ushort above zero.
            // For example, "70000" overflows and "abc" fails to parse, and both keep 65000.
            startPort = OracleSVCCfg.DebugStartPortDefault;
            if (stringVal != null)
            {
                try
                {
                    ushort sport = ushort.Parse(stringVal);
                    if (sport > 0)
                    {
                        startPort = sport;
                    }
                }
                catch (System.FormatException)
                {
                }
                catch (System.OverflowException)
                {
                }
            }

            // End Port.
            stringVal = readValues[EndPortKey] as string;
            // The end port is accepted only when it is not below the start port already resolved.
            // For example, a start of 65000 with a stored end of "64000" keeps the default of
            // 65535.
            endPort = OracleSVCCfg.DebugEndPortDefault;
            if (stringVal != null)
            {
                try
                {
                    ushort eport = ushort.Parse(stringVal);
                    if (eport >= startPort)
                    {
                        endPort = eport;
                    }
                }
                catch (System.FormatException)
                {
                }
                catch (System.OverflowException)
                {
                }
            }
            
            // The dictionary is cleared and reused as the return value, mapping each
            // connection-explorer id to its debug order.
            readValues.Clear();
            string[] connIds = ReadConnIds(); // in order to be visual studio independant

            SortedList connValues = new SortedList();
            foreach (string connId in connIds)
            {
                connValues.Clear();
								
                readValues.Add(connId,
                    Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceUtilities.GetExplorerOracleConnectionDebugOrder(connId));
            }
            // The ports and host come back through the out parameters, and the returned dictionary
            // holds only the per-connection entries.
            return readValues;
        }


        
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadToolsOptionsExplainPlanValue"]/*' />
        public static IDictionary
            ReadToolsOptionsExplainPlanValue(
            out uint explainPlanValue)
        {
            // Three outcomes: with no stored value the result is Basic_Plan, a parsed value above
            // zero is used as is, and a stored 0 or unparsable text leaves 0.
            explainPlanValue = 0;
            IDictionary readValues = ReadValues(ToolsOptionsPageKeyPath);

            string stringVal = readValues[ExplainPlanKey] as string;
            if (stringVal != null)
            {
                try
                {
                    uint iVal = uint.Parse(stringVal);
                    if (iVal > 0)
                    {
                        explainPlanValue = iVal;
                    }
                }
                catch (System.FormatException)
                {
                }
                catch (System.OverflowException)
                {
                }
            }
            else
            {
                // Basic_Plan applies only when the value is absent, not when it fails to parse.
                explainPlanValue = (uint)OracleUIVOptionsExplainPlanPage.ExplainPlan.Basic_Plan;
            }

            // Returns every ToolsOptionsPage value that was read, not just the explain plan entry.
            return readValues;

        }

    

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WriteDataWindowToolsOptionsValues"]/*' />
        public static void
            WriteDataWindowToolsOptionsValues(
            byte restrictNumRows,
            uint numRows,
            byte showRowNo)
        {
            // All three data window values are written together and merged into the shared key.
            SortedList values = new SortedList(3);
            values[RestrictNumRowsDWKey] = restrictNumRows.ToString();
            values[NumRowsDWKey] = numRows.ToString();
            values[DisplayRowNumsDWKey] = showRowNo.ToString();

            WriteValues(ToolsOptionsPageKeyPath, values, false);
        }



        // Read NumRows and FetchSize for a single DW window.
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadDataWindowToolsOptionsValues"]/*' />
        public static void
            ReadDataWindowToolsOptionsValues(
            out byte restrictNumRows,
            out uint numRows,
            out byte showRowNo)
        {
            IDictionary readValues =
                ReadValues(ToolsOptionsPageKeyPath);
            // Defaults are row restriction on (1) and 100 rows; the display-row flag gets its
            // default in ReadQueryWindowToolsOptionsValues.
            restrictNumRows = OracleSVCCfg.RestrictNumRowsDWDefault;
            numRows = (uint) OracleSVCCfg.NumRowsDWDefault;
                
            // Restrict NumRows
            string stringVal = readValues[RestrictNumRowsDWKey] as string;
            if (stringVal != null)
            {
                try
                {
                    byte iVal = byte.Parse(stringVal);
                    // Only 0 or 1 are taken. For example, a stored "2" parses but leaves the
                    // default 1, and "300" overflows a byte and is ignored.
                    if (iVal == 0 || iVal == 1)
                    {
                        restrictNumRows = iVal;
                    }
                }
                catch (System.FormatException)
                {
                }
                catch (System.OverflowException)
                {
                }
            }

            // NumRows
            stringVal = readValues[NumRowsDWKey] as string;
            // Text that parses as a uint replaces the 100-row default; unparsable or out-of-range
            // text keeps it.
            if (stringVal != null)
            {
                try
                {
                    uint iVal = uint.Parse(stringVal);
                    if (iVal >=0)
                    {
                        numRows = iVal;
                    }
                }
                catch (System.FormatException)
                {
                }
                catch (System.OverflowException)
                {
                }
            }

            // Display Row No
            ReadQueryWindowToolsOptionsValues(out showRowNo);
        }


        //Read ShowRowNo value for query windows.
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadQueryWindowToolsOptionsValues"]/*' />
        public static void
            ReadQueryWindowToolsOptionsValues(out byte showRowNo)
        {
            // Reads the shared key again on its own, so query windows can get this flag without
            // the data window values.
            IDictionary readValues =
                ReadValues(ToolsOptionsPageKeyPath);
            // Starts at 0, the same as DisplayRowNumDWDefault.
            showRowNo = 0;

            // Display Row No
            string stringVal = readValues[DisplayRowNumsDWKey] as string;
            if (stringVal != null)
            {
                try
                {
                    byte iVal = byte.Parse(stringVal);
                    // Only 0 or 1 replace the default; any other parsed value is ignored.
                    if (iVal == 0 || iVal == 1)
                    {
                        showRowNo = iVal;
                    }
                }
                catch (System.FormatException)
                {
                }
                catch (System.OverflowException)
                {
                }
            }
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadPLSQLParametersFromRegistry"]/*' />
        public static IDictionary ReadPLSQLParametersFromRegistry(bool bCompileDebug)
        {
            IDictionary readValues;
            readValues = null;
            // For example, bCompileDebug true reads
            // ToolsOptionsPage\PLSQLCompilerParameters\CompileDebug.
            string strKeyPath = ToolsOptionsPageKeyPath + "\\" + PLSQLCompilerParametersKey + "\\" + ((bCompileDebug) ? CompileDebugParametersKey : CompileParametersKey);
            try
            {
                readValues = ReadValues(strKeyPath);
            }
            catch (System.Exception e)
            {
                // Any exception, including the OracleIntEx raised by the helpers, is only passed
                // to OracleSVCDbg.WriteLine and the method returns null. Callers must therefore
                // handle a null result; a missing key gives an empty dictionary instead.
                OracleSVCDbg.WriteLine(e.Message);
            }
            return readValues;
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.WritePLSQLParametersToRegistry"]/*' />
        public static void WritePLSQLParametersToRegistry(SortedList list, bool bCompileDebug)
        {
            string strKeyPath = ToolsOptionsPageKeyPath + "\\" + PLSQLCompilerParametersKey + "\\" + ((bCompileDebug) ? CompileDebugParametersKey:CompileParametersKey);
            // recreate is false, so the entries in list are merged and stored values not in list
            // remain.
            WriteValues(strKeyPath, list, false);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.ReadToolsOptionsDescDepthValue"]/*' />
        public static IDictionary
            ReadToolsOptionsDescDepthValue(
            out uint descDepthValue)
        {
            // The default depth of 1 stays when the value is missing or unparsable; any parsed
            // uint, 0 included, replaces it.
            descDepthValue = 1;
            IDictionary readValues = ReadValues(ToolsOptionsPageKeyPath);

            string stringVal = readValues[DescDepthKey] as string;
            if (stringVal != null)
            {
                try
                {
                    uint iVal = uint.Parse(stringVal);
                    if (iVal >= 0)
                    {
                        descDepthValue = iVal;
                    }
                }
                catch (System.FormatException)
                {
                }
                catch (System.OverflowException)
                {
                }
            }

            // Returns every ToolsOptionsPage value that was read, alongside the out value.
            return readValues;
        }


        #endregion
    }

#pragma warning disable 0169, 0169
    /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom"]/*' />
    public class OracleEXTCom
    {
        // Constants
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.S_OK"]/*' />
        public const int S_OK = 0;
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.S_FALSE"]/*' />
        public const int S_FALSE = 1;
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_ABORT"]/*' />
        public const int E_ABORT = unchecked((int)0x80004004);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_ACCESSDENIED"]/*' />
        public const int E_ACCESSDENIED = unchecked((int)0x80070005);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_FAIL"]/*' />
        public const int E_FAIL = unchecked((int)0x80004005);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_HANDLE"]/*' />
        public const int E_HANDLE = unchecked((int)0x80070006);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_INVALIDARG"]/*' />
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_NOINTERFACE"]/*' />
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_NOTIMPL"]/*' />
        public const int E_NOTIMPL = unchecked((int)0x80004001);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_OUTOFMEMORY"]/*' />
        public const int E_OUTOFMEMORY = unchecked((int)0x8007000E);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_PENDING"]/*' />
        public const int E_PENDING = unchecked((int)0x8000000A);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_POINTER"]/*' />
        public const int E_POINTER = unchecked((int)0x80004003);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.E_UNEXPECTED"]/*' />
        public const int E_UNEXPECTED = unchecked((int)0x8000FFFF);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.OLE_E_FIRST"]/*' />
        public const int OLE_E_FIRST = unchecked((int)0x80040000);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.OLE_E_LAST"]/*' />
        public const int OLE_E_LAST = unchecked((int)0x800400FF);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.DISP_E_MEMBERNOTFOUND"]/*' />
        public const int DISP_E_MEMBERNOTFOUND = unchecked((int)0x80020003);
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.DISP_E_TYPEMISMATCH"]/*' />
        public const int DISP_E_TYPEMISMATCH = unchecked((int)0x80028CA0);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.DISPID_UNKNOWN"]/*' />
        public const int DISPID_UNKNOWN = unchecked((int)(-1));

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.DB_E_CANCELED"]/*' />
        public const int DB_E_CANCELED = unchecked((int)0x80040E4E);

        // Static GUIDs
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.IID_IUnknown"]/*' />
        public readonly static System.Guid IID_IUnknown = new System.Guid("{00000000-0000-0000-C000-000000000046}");
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.IID_IOleComponent"]/*' />
        public readonly static System.Guid IID_IOleComponent = new System.Guid("{000C0600-0000-0000-C000-000000000046}");

        // Methods
        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.OleSaveToStream"]/*' />
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        public static extern int OleSaveToStream(Microsoft.VisualStudio.OLE.Interop.IPersistStream pPStm, Microsoft.VisualStudio.OLE.Interop.IStream pStm);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleSVCCfg.CreateStreamOnHGlobal"]/*' />
        [System.Runtime.InteropServices.DllImport("ole32.dll")]
        public static extern int CreateStreamOnHGlobal(IntPtr hGlobal, bool fDeleteOnRelease, out Microsoft.VisualStudio.OLE.Interop.IStream ppstm);

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.SUCCEEDED"]/*' />
        public static bool SUCCEEDED(int hr)
        {
            // HRESULTs carry failure in the sign bit, so any non-negative code counts as success.
            // For example, S_FALSE (1) succeeds, while E_FAIL, which is negative as an int, does
            // not.
            return (hr >= 0);
        }

        /// <include file='doc\OracleSVCDBProject.uex' path='docs/doc[@for="OracleEXTCom.FAILED"]/*' />
        public static bool FAILED(int hr)
        {
            // The exact complement of SUCCEEDED: only negative codes count as failures.
            return (hr < 0);
        }
    }
#pragma warning restore 0169, 0169
}
