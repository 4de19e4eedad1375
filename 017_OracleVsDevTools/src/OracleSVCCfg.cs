/*
 * Stores the tool's per-user settings in the current user's registry hive and reads them back.
 * Every key path is relative to a root built by SetVisualStudioVersion, so that method must run
 * before any other call here. The public read/write pairs cover connections, wizard title pages,
 * tracing, debugging and the tools-options pages; they turn typed values into registry values,
 * mostly strings, and back. They all go through the private WriteValues, ReadValues,
 * GetSubKeyPaths, KeyExists and DeleteKey helpers. Readers usually start from a default, overlay
 * what the registry holds, then parse and range-check it, keeping the default when that fails.
 */
using System;
using System.Text;
using System.Collections;
using Microsoft.Win32;
using Oracle.Management.Omo;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.VsDevTools.SchemaCompare.UserInterface;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Holds only static methods and constants. The ...KeyPath and ...Path constants name subkeys
    /// under the version root, and the ...Name and ...Key constants name values inside those
    /// subkeys.
    /// </summary>
    public class OracleSVCCfg
    {
        /// <summary>
        /// Base of the per-user root; SetVisualStudioVersion appends the version string to it to
        /// form OracleVisualStudioRegRoot.
        /// </summary>
        private const string OracleRegRoot = @"Software\Oracle\VsDevTools";

        /// <summary>
        /// Each connection lives in its own subkey Connections\&lt;id&gt;, holding the value names
        /// declared just below.
        /// </summary>
        private const string ConnsKeyPath = "Connections";
        private const string ConnNameName = "Name";
        private const string ConnSavePwName = "Save Password";
        private const string ConnUserName = "Username";
        private const string ConnPwName = "Password";
        private const string ConnTnsAliasName = "TNS Alias";
        private const string ConnRoleName = "Role";
        private const string ConnIncludePublicSynonymsName = "Include Public Synonyms";
        /// <summary>
        /// Both filter subkeys hold numbered child keys, 0, 1, 2 and so on, each with one Schema
        /// value naming a schema.
        /// </summary>
        private const string ConnExcludeSubkeyPath = "Filter" + "\\" + "Exclude";
        private const string ConnIncludeSubkeyPath = "Filter" + "\\" + "Include";
        private const string ConnSchemaNameKey = "Schema";
        private const string DataAdapterWizardKeyPath = "DataAdapterWizard";
        /// <summary>
        /// The same value name is reused by several wizards; only the separate key paths keep their
        /// flags apart.
        /// </summary>
        private const string DataAdapterWizardNoShowTitlePageName = "Don't Show Title Page";
        private const string CLRWizardKeyPath = "CLRWizard";
        private const string ClassGenWizardKeyPath = "ClassGenerationWizard";
        private const string CLRWizardNoShowTitlePageName = "Don't Show Title Page";
        private const string ImpTblWizardKeyPath = "ImportTableWizard";
        private const string ImpTblWizardNoShowTitlePageName = "Don't Show Title Page";
        private const string GeneralPath = "General";
        private const string GeneralToolboxInstalledName = "Toolbox";
        private const string DebugPath = "Debug";
        private const string DebugRuntimePathName = "RuntimePath";
        private const string StartPortKey = "StartPort";
        private const string EndPortKey = "EndPort";
        private const string ToolsOptionsPageKeyPath = "ToolsOptionsPage";
        private const string PlsqlDebuggingKeyPath = "PlsqlDebugging";
        private const string ConnectionNameKey = "ConnectionName";
        private const string DebugOrder = "DebugOrder";
        /// <summary>
        /// Port range used when the stored start or end port is missing, unparsable or out of
        /// range, as applied in ReadPLSQLDebuggingToolsOptionsIPAddrNPortNumbers.
        /// </summary>
        internal const ushort DebugStartPortDefault = 65000;
        internal const ushort DebugEndPortDefault = 65535;
        private const string ExplainPlanKey = "ExplainPlan";
        private const string DescDepthKey = "DescDepth";
        private const string RestrictNumRowsDWKey = "RestrictNumRowsDataWindow";
        private const string NumRowsDWKey = "NumRowsDataWindow";
        private const string DisplayRowNumsDWKey = "DisplayRowNumsDataWindow";
        /// <summary>
        /// Defaults for schema-compare entries: 1 for filters and most object types, 0 for
        /// CompileFlags, as chosen in the schema-compare readers.
        /// </summary>
        internal const byte ScFiltersDefVal = 1;
        internal const byte ScObjectTypesDefVal = 1;
        internal const byte ScStorageParamAndCompileFlagDefVal = 0;
        /// <summary>
        /// Data-window defaults. The flags are stored as the strings "0" or "1", and the row limit
        /// as a decimal string.
        /// </summary>
        internal const byte RestrictNumRowsDWDefault = 1;
        internal const uint NumRowsDWDefault = 100;
        internal const byte DisplayRowNumDWDefault = 0;

        internal const string HostIPKey = "HostIP";
        /// <summary>
        /// A const of a reference type can only hold null, so the default host address is "no
        /// address".
        /// </summary>
        internal const System.Net.IPAddress DebugHostIPDefault = null;

        internal const string TracePath = "TraceOptions";
        internal const string TraceLevelRegValueName = "Trace Level";
        /// <summary>
        /// Trace level used when the stored value is missing, is 0, or fails to parse.
        /// </summary>
        internal const uint TraceLevelDefaultValue = 0;

        /// <summary>
        /// Compiler parameters live under ToolsOptionsPage\PLSQLCompilerParameters, in a Compile or
        /// CompileDebug subkey chosen by the caller's flag.
        /// </summary>
        internal const string PLSQLCompilerParametersKey = "PLSQLCompilerParameters";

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
        internal const string NLSLengthSemanticsPath = "NLSLengthSemantics";

        /// <summary>
        /// Stored as "1" or "0" directly under ToolsOptionsPage; the default of 1 makes the flag
        /// true.
        /// </summary>
        private const string AddConnForPDBKey = "AddConnForPDB";
        internal const byte AddConnForPDBDefault = 1;

        internal const string EntityDesignerSettingsKey = "EntityDesignerSettings";
        
        /// <summary>
        /// Read directly under ToolsOptionsPage by ReadEFDDLGenToolsOptionsValues, and under the
        /// EntityDesignerSettings subkey by the entity designer readers; in this class only the
        /// subkey copy is written.
        /// </summary>
        private const string Use32KMaxLenForEFDDLGenKey = "Use32KMaxLenForEFDDLGen";
        internal const byte Use32KMaxLenForEFDDLGenDefault = 0;
        
        private const string GenerateIdentityColumnKey = "GenerateIdentityColumn";
        internal const byte GenerateIdentityColumnDefault = 0;

        /// <summary>
        /// Schema-name inclusion for generated create scripts: off by default for the connected
        /// user and on for other users.
        /// </summary>
        private const string IncludeSchemaNameInGCSForConnectedUserKey = "IncludeSchemaForConnUser";
        internal const byte IncludeSchemaNameInGCSForConnectedUserDefault = 0;
        
        private const string IncludeSchemaNameInGCSForNonConnectedUsersKey = "IncludeSchemaForNonConnUsers";
        internal const byte IncludeSchemaNameInGCSForNonConnectedUsersDefault = 1;
        /// <summary>
        /// Sets the root only while it is still null, so the first version passed wins and later
        /// calls change nothing. With version v the root becomes Software\Oracle\VsDevTools\v.
        /// </summary>
        internal static void SetVisualStudioVersion(string vsVersion)
        {
            if (OracleVisualStudioRegRoot is null)
            {
                OracleVisualStudioRegRoot = $"{OracleRegRoot}\\{vsVersion}";
            }
        }

        /// <summary>
        /// Null until SetVisualStudioVersion runs; every helper below puts it in front of its
        /// relative key path.
        /// </summary>
        private static string OracleVisualStudioRegRoot;


        /// <summary>
        /// For a connection whose Id is "abc", the key is Connections\abc.
        /// </summary>
        private static string GetConnKeyPath(OracleUILConn conn)
            => GetConnKeyPath(conn.Id);

        private static string GetConnKeyPath(string connId)
            => $"{ConnsKeyPath}\\{connId}";

        /// <summary>
        /// For Id "abc", this gives Connections\abc\Filter\Exclude, and the next method gives
        /// ...\Filter\Include.
        /// </summary>
        private static string GetConnExcludeBaseKeyPath(OracleUILConn conn)
            => $"{GetConnKeyPath(conn)}\\{ConnExcludeSubkeyPath}";

        private static string GetConnIncludeBaseKeyPath(OracleUILConn conn)
            => $"{GetConnKeyPath(conn)}\\{ConnIncludeSubkeyPath}";


        /// <summary>
        /// Collects the stored values and the two schema filter lists first, then assigns them all
        /// to conn between BeginUpdate and EndUpdate. Any value that is missing becomes an empty
        /// string or a default.
        /// </summary>
        public static void ReadConnCfg(OracleUILConn conn)
        {
            string baseKeyPath = GetConnKeyPath(conn);
            // When the connection key does not exist, this returns an empty SortedList, and every
            // lookup below yields null.
            IDictionary values = ReadValues(baseKeyPath);

            // Paths come back in full form, such as Connections\abc\Filter\Exclude\0, so
            // ReadValues can open each one directly.
            string[] excludeSubkeyPaths = GetSubKeyPaths(GetConnExcludeBaseKeyPath(conn));

            // exclude schemas
            ArrayList exclSchemaNamesList = null;
            if ((excludeSubkeyPaths != null) &&
                (excludeSubkeyPaths.Length > 0))
            {
                // The list stays null when there are no exclude subkeys; the public-synonym logic
                // below depends on telling null apart from a list.
                exclSchemaNamesList = new ArrayList(excludeSubkeyPaths.Length);

                SortedList subkeyValues = new SortedList();
                foreach (string subKey in excludeSubkeyPaths)
                {
                    // One dictionary serves every subkey, so it is cleared first to keep a Schema
                    // value from the previous subkey from carrying over.
                    subkeyValues.Clear();
                    ReadValues(subKey, subkeyValues);
                    object oSchema = subkeyValues[ConnSchemaNameKey];
                    // A subkey without a Schema value adds nothing to the list.
                    if (oSchema is object)
                    {
                        exclSchemaNamesList.Add(oSchema.ToString());
                    }
                }
            }

            // include schemas
            ArrayList inclSchemaNamesList = null;
            {
                // Same pass as for the exclude list, over the Include subkeys; the list stays null
                // when there are none.
                string[] includeSubkeyPaths = GetSubKeyPaths(GetConnIncludeBaseKeyPath(conn));
                if ((includeSubkeyPaths is object) && (includeSubkeyPaths.Length > 0))
                {
                    inclSchemaNamesList = new ArrayList(includeSubkeyPaths.Length);

                    SortedList subkeyValues = new SortedList();
                    foreach (string subKey in includeSubkeyPaths)
                    {
                        subkeyValues.Clear();
                        ReadValues(subKey, subkeyValues);
                        object oSchema = subkeyValues[ConnSchemaNameKey];
                        if (oSchema is object)
                        {
                            inclSchemaNamesList.Add(oSchema.ToString());
                        }
                    }
                }
            }

            // EndUpdate sits in the finally block, so it runs even if one of the property
            // assignments throws.
            conn.BeginUpdate();
            try
            {
                conn.Name = values[ConnNameName] is null ? string.Empty :  values[ConnNameName].ToString();
                // True only when the stored text equals "true" after lowercasing and trimming;
                // bool.ToString writes "True", which matches.
                conn.SavePw = values[ConnSavePwName] is object && values[ConnSavePwName].ToString().ToLower().Trim() == "true";
                object oPw = values[ConnPwName];
                if (oPw is null)
                {
                    conn.Password = string.Empty;
                }
                else
                {
                    // Cleared before decrypting, so any failure below leaves Password empty rather
                    // than holding an older value.
                    conn.Password = string.Empty;
                    try
                    {
                        UnicodeEncoding ue = new UnicodeEncoding();
                        // The stored value is expected to be the byte array written by
                        // WriteConnCfg; any other type makes the cast throw, which the catch below
                        // absorbs.
                        uint cbData = Convert.ToUInt32(((byte[])oPw).Length);
                        // pcbResult goes in as the 1024-byte capacity of the output buffer and
                        // comes back as the count of decrypted bytes.
                        uint pcbResult = 1024;
                        byte[] ba = new byte[pcbResult];
                        
                        // Both arrays are pinned so the native decrypt call gets fixed addresses;
                        // the handles are freed as soon as it returns.
                        System.Runtime.InteropServices.GCHandle gchCbData = 
                            System.Runtime.InteropServices.GCHandle.Alloc((byte[])oPw, System.Runtime.InteropServices.GCHandleType.Pinned);
                        System.Runtime.InteropServices.GCHandle gchBaData = 
                            System.Runtime.InteropServices.GCHandle.Alloc(ba, System.Runtime.InteropServices.GCHandleType.Pinned);
                        OracleSVCSecurity.DecryptPassword(gchCbData.AddrOfPinnedObject(), cbData, 
                            gchBaData.AddrOfPinnedObject(), ref pcbResult);
                        gchCbData.Free();
                        gchBaData.Free();

                        // Decodes as UTF-16 little-endian, the encoding WriteConnCfg uses, over
                        // only the pcbResult bytes that were filled.
                        conn.Password = ue.GetString(ba,
                            0, Convert.ToInt32(pcbResult));

                        ue = null;
                    }
                    catch (Exception ex)
                    {
                        // Any failure leaves Password as the empty string set above.
                        string exMsg = ex.Message;
                    }
                }
                conn.UserId = values[ConnUserName] is null ? string.Empty : values[ConnUserName].ToString();
                conn.TnsAlias = values[ConnTnsAliasName] is null ? string.Empty : values[ConnTnsAliasName].ToString();

                object oRole = values[ConnRoleName];
                if ((oRole is object))
                {
                    oRole = oRole.ToString().ToLower().Trim();
                }
                else
                {
                    oRole = String.Empty;
                }
                // Role is saved with DBAPrivilegeType.ToString, and both sides are lowercased
                // here, so "SysDBA" matches. A missing or unknown role becomes Default.
                if ((string)oRole == DBAPrivilegeType.SysDBA.ToString().ToLower().Trim())
                {
                    conn.Role = DBAPrivilegeType.SysDBA;
                }
                else if ((string)oRole == DBAPrivilegeType.SysOPER.ToString().ToLower().Trim())
                {
                    conn.Role = DBAPrivilegeType.SysOPER;
                }
                else
                {
                    conn.Role = DBAPrivilegeType.Default;
                }

                // With an exclude list, public synonyms are shown unless PUBLIC is excluded,
                // quoted or not. For example, an exclude list of HR and "PUBLIC" gives false. With
                // no lists at all the answer is true; with only an include list it comes from the
                // stored flag.
                if ((exclSchemaNamesList is object))
                {
                    conn.ExcludeSchemaNames = (string[])exclSchemaNamesList.ToArray(typeof(string));
                    conn.IsDisplayPublicSynonym = Array.IndexOf(conn.ExcludeSchemaNames, "\"PUBLIC\"") < 0 &&
                        Array.IndexOf(conn.ExcludeSchemaNames, "PUBLIC") < 0;
                }
                else if (exclSchemaNamesList is null && inclSchemaNamesList is null)
                {
                    // default value - display public synonyms
                    conn.IsDisplayPublicSynonym = true;
                }
                else
                {
                    conn.IsDisplayPublicSynonym = values[ConnIncludePublicSynonymsName] is object &&
                        values[ConnIncludePublicSynonymsName].ToString().ToLower().Trim() == "true";
                }

                // IncludeSchemaNames is set only when include subkeys exist; otherwise conn keeps
                // the value it already had.
                if (inclSchemaNamesList is object)
                {
                    conn.IncludeSchemaNames = (string[])inclSchemaNamesList.ToArray(typeof(string));
                }
            }
            finally
            {
                conn.EndUpdate();
            }
        }

        public static string[] ReadConnIds()
        {
            // These connection identifiers and names come from the provider interface utilities,
            // not from this class's Connections key.
            return OracleProviderInterfaceUtilities.GetExplorerOracleConnectionIdentifierList();
        }

        public static string[] ReadConnNames()
        {
            return OracleProviderInterfaceUtilities.GetExplorerOracleConnectionNameList();
        }

        public static string[] ReadOEConnIds()
        {
            // relative: true returns bare subkey names, which are the connection ids stored under
            // Connections.
            return GetSubKeyPaths(ConnsKeyPath, relative: true);
        }

        /// <summary>
        /// Merges conn into whatever is already stored: it reads the existing values, deletes the
        /// whole connection key, then writes the merged values and the include-schema subkeys
        /// again.
        /// </summary>
        public static void WriteConnCfg(OracleUILConn conn)
        {
            string baseKeyPath = GetConnKeyPath(conn);

            // ReadValues(string) returns the SortedList it created, so this cast gives a list even
            // when the key is absent.
            SortedList values = ReadValues(baseKeyPath) as SortedList;

            // Deleting the whole tree also removes the old numbered Filter subkeys, so a shorter
            // include list leaves no leftover entries.
            DeleteKey(baseKeyPath);

            values[ConnNameName] = conn.Name;
            values[ConnSavePwName] = conn.SavePw.ToString();
            if (conn.SavePw)
            {
                if (conn.Password is object)
                {
                    // Cleared before encrypting, so an old blob is not kept; on success it is
                    // replaced, and on failure the catch removes the entry.
                    values[ConnPwName] = null;
                    try
                    {
                        UnicodeEncoding ue = new UnicodeEncoding();
                        byte[] ba = ue.GetBytes(conn.Password);
                        uint cbData = Convert.ToUInt32(ba.Length);
                        // Output buffer of 1024 bytes; its used length comes back in pcbResult.
                        uint pcbResult = 1024;
                        byte[] baResult = new byte[pcbResult];

                        System.Runtime.InteropServices.GCHandle gchBa =
                            System.Runtime.InteropServices.GCHandle.Alloc(ba, System.Runtime.InteropServices.GCHandleType.Pinned);
                        System.Runtime.InteropServices.GCHandle gchBaResult =
                            System.Runtime.InteropServices.GCHandle.Alloc(baResult, System.Runtime.InteropServices.GCHandleType.Pinned);
                        OracleSVCSecurity.EncryptPassword(gchBa.AddrOfPinnedObject(), cbData, 
                            gchBaResult.AddrOfPinnedObject(), ref pcbResult);
                        gchBa.Free();
                        gchBaResult.Free();

                        // Only the first pcbResult bytes are copied, so the stored binary value
                        // holds just the encrypted data and not the unused part of the buffer.
                        byte[] baFinalResult = new byte[pcbResult];
                        Array.Copy(baResult, baFinalResult, pcbResult);
                        values[ConnPwName] = baFinalResult;

                        baResult = null;
                        ue = null;
                    }
                    catch (Exception ex)
                    {
                        values.Remove(ConnPwName);
                        string exMsg = ex.Message;
                    }
                }
            }
            else
            {
                // Without SavePw, any password carried over from the earlier read is dropped
                // before writing.
                int iIndexPw = values.IndexOfKey(ConnPwName);
                if (iIndexPw >= 0)
                {
                    // Passwords are not saved remove any saved passwords
                    values.RemoveAt(iIndexPw);
                }
            }
            // Null UserId or TnsAlias leaves the value read earlier in place, so it is written
            // back unchanged.
            if (conn.UserId is object)
            {
                values[ConnUserName] = conn.UserId;
            }
            if (conn.TnsAlias is object)
            {
                values[ConnTnsAliasName] = conn.TnsAlias;
            }
            // Saved as the enum name, which ReadConnCfg compares case-insensitively.
            values[ConnRoleName] = conn.Role.ToString();
            values[ConnIncludePublicSynonymsName] = conn.IsDisplayPublicSynonym.ToString();

            // WriteValues with its default recreate deletes and recreates the key, which here is
            // already gone.
            WriteValues(baseKeyPath, values);

            // One list holding a single Schema entry, overwritten on each pass of the loop below.
            SortedList subkeyValues = new SortedList(1);

            // include schema names
            string[] inclSchemaNames = conn.IncludeSchemaNames;
            string baseInclKeyPath = GetConnIncludeBaseKeyPath(conn);
            int inclIndx = 0;
            string inclSchemaSubkeyPath;
            // Names are written under increasing indexes. For HR then SCOTT, this writes
            // Filter\Include\0 with Schema=HR and Filter\Include\1 with Schema=SCOTT.
            foreach (string inclSchemaName in inclSchemaNames)
            {
                subkeyValues[ConnSchemaNameKey] = inclSchemaName;
                inclSchemaSubkeyPath = $"{baseInclKeyPath}\\{inclIndx++}";

                WriteValues(inclSchemaSubkeyPath, subkeyValues);
            }
        }

        /// <summary>
        /// Returns null when the key or the Name value is missing, or when the stored value is not
        /// a string.
        /// </summary>
        public static string ReadConnName(string connId)
        {
            string keyPath = $"{ConnsKeyPath}\\{connId}";
            // Passing a names array limits the read to that one value; the fresh SortedList
            // supplies null as the fallback.
            IDictionary values = ReadValues(keyPath, new SortedList(), new string[] { ConnNameName });
            return values[ConnNameName] as string;
        }

        /// <summary>
        /// Removes the connection key with all its subkeys; when the key is absent, DeleteKey
        /// returns without doing anything.
        /// </summary>
        public static void RemConnCfg(OracleUILConn conn)
        {
            string baseKeyPath = GetConnKeyPath(conn);

            DeleteKey(baseKeyPath);
        }

        // DataAdapterWizard begin
        public static void WriteDataAdapterWizardCfg(bool noShowTitlePage)
        {
            // WriteValues with recreate replaces the wizard key, so it ends up holding only this
            // flag.
            SortedList values = new SortedList(1);

            values[DataAdapterWizardNoShowTitlePageName] = noShowTitlePage.ToString();

            WriteValues(DataAdapterWizardKeyPath, values);
        }

        public static void ReadDataAdapterWizardCfg(out bool noShowTitlePage)
        {
            SortedList values = new SortedList();

            // The seeded "false" is what remains when the key or the value is missing, because
            // ReadValues keeps an existing entry whenever the registry has no value for it.
            values.Add(DataAdapterWizardNoShowTitlePageName, "false");

            ReadValues(DataAdapterWizardKeyPath, values);

            noShowTitlePage = values[DataAdapterWizardNoShowTitlePageName].ToString().ToLower().Trim() == "true";
        }
        // DataAdapterWizard end

        // CLRWizard begin
        public static void WriteCLRWizardCfg(bool noShowTitlePage)
        {
            SortedList values = new SortedList(1);

            // Stored as "True" or "False"; the reader lowercases before comparing.
            values[CLRWizardNoShowTitlePageName] = noShowTitlePage.ToString();

            WriteValues(CLRWizardKeyPath, values);
        }

        public static void ReadCLRWizardCfg(out bool noShowTitlePage)
        {
            SortedList values = new SortedList();

            values.Add(CLRWizardNoShowTitlePageName, "false");

            ReadValues(CLRWizardKeyPath, values);

            noShowTitlePage = values[CLRWizardNoShowTitlePageName].ToString().ToLower().Trim() == "true";
        }
        // CLRWizard end

        // ClassGenerationWizard begin
        public static void WriteClassGenerationWizardCfg(bool noShowTitlePage)
        {
            SortedList values = new SortedList(1);

            // The value name string is the same one the other wizards use; ClassGenWizardKeyPath
            // keeps it in its own key.
            values[CLRWizardNoShowTitlePageName] = noShowTitlePage.ToString();

            WriteValues(ClassGenWizardKeyPath, values);
        }

        public static void ReadClassGenWizardCfg(out bool noShowTitlePage)
        {
            SortedList values = new SortedList();

            // Seeded so that a missing key yields false.
            values.Add(CLRWizardNoShowTitlePageName, "false");

            ReadValues(ClassGenWizardKeyPath, values);

            noShowTitlePage = values[CLRWizardNoShowTitlePageName].ToString().ToLower().Trim() == "true";
        }
        // ClassGenerationWizard end

        // ImportTableWizard begin
        public static void WriteImpTblWizardCfg(bool noShowTitlePage)
        {
            SortedList values = new SortedList(1);

            // Replaces the import table wizard key with just this flag.
            values[ImpTblWizardNoShowTitlePageName] = noShowTitlePage.ToString();

            WriteValues(ImpTblWizardKeyPath, values);
        }

        public static void ReadImpTblWizardCfg(out bool noShowTitlePage)
        {
            SortedList values = new SortedList();

            // Seeded so that a missing key or value yields false.
            values.Add(ImpTblWizardNoShowTitlePageName, "false");

            ReadValues(ImpTblWizardKeyPath, values);

            noShowTitlePage = values[ImpTblWizardNoShowTitlePageName].ToString().ToLower().Trim() == "true";
        }
        // ImportTableWizard end

        // TraceOptions begin
        public static void ReadTraceOptionsCfg(out uint traceLevel)
        {
            // Reads the trace level from TraceOptions. The seed "false" fails uint.Parse, so a
            // missing value falls back to TraceLevelDefaultValue.
            SortedList values = new SortedList(1);

            values.Add(TraceLevelRegValueName, "false");

            ReadValues(TracePath, values);

            // A value stored as a DWORD comes back as an int, not a string, so the as-cast gives
            // null and the default is kept.
            string outputLevelValueInReg = values[TraceLevelRegValueName] as string;
            traceLevel = TraceLevelDefaultValue;
            if (outputLevelValueInReg is object)
            {
                try
                {
                    // For example "3" gives 3. "0", "abc" and numbers beyond uint all leave the
                    // default of 0.
                    uint val = uint.Parse(outputLevelValueInReg);
                    if (val > 0)
                    {
                        traceLevel = val;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
        }

        // TraceOptions end

        // General begin
        public static void WriteGeneralCfg(bool toolboxInstalled)
        {
            // Recreating the General key removes every other value in it, including the
            // UseSCModelForGCS value that UseSCModelForGCS reads.
            SortedList values = new SortedList(1);

            values[GeneralToolboxInstalledName] = toolboxInstalled.ToString();

            WriteValues(GeneralPath, values);
        }

        public static void ReadGeneralCfg(out bool toolboxInstalled)
        {
            SortedList values = new SortedList();

            // Seeded so that a missing key or value yields false.
            values.Add(GeneralToolboxInstalledName, "false");

            ReadValues(GeneralPath, values);

            toolboxInstalled = values[GeneralToolboxInstalledName].ToString().ToLower().Trim() == "true";
        }
        // General end

        // Debug begin
        internal static OracleDebugCfg ReadDebugCfg()
        {
            OracleDebugCfg debugCfg = new OracleDebugCfg();
            SortedList values = new SortedList();

            // Seeded so that RuntimePath becomes an empty string when nothing is stored.
            values[DebugRuntimePathName] = string.Empty;

            ReadValues(DebugPath, values);

            debugCfg.RuntimePath = values[DebugRuntimePathName].ToString();

            return debugCfg;
        }
        // Debug end

        private static void WriteValues(string keyPath, IDictionary values)
        {
            // Defaults to recreate, which deletes the key tree so that values missing from the
            // dictionary disappear.
            WriteValues(keyPath, values, true);
        }

        /// <summary>
        /// With recreate false, the dictionary is merged into the existing key and other values are
        /// kept. CreateSubKey opens the key or creates it along with any missing parents. SetValue
        /// picks the registry type from the object, so strings become string values and byte arrays
        /// become binary values. Only SecurityException is wrapped; other registry exceptions reach
        /// the caller as they are.
        /// </summary>
        private static void WriteValues(string keyPath, IDictionary values, bool recreate)
        {
            RegistryKey cfgKey = null;
            try
            {
                if (recreate)
                {
                    DeleteKey(keyPath);
                }
                cfgKey = Registry.CurrentUser.CreateSubKey(
                    $"{OracleVisualStudioRegRoot}\\{keyPath}");
                if (cfgKey is object)
                {
                    IDictionaryEnumerator valuesEnum = values.GetEnumerator();
                    while (valuesEnum.MoveNext())
                    {
                        cfgKey.SetValue((string)valuesEnum.Key, valuesEnum.Value);
                    }
                }
            }
            catch (System.Security.SecurityException ex)
            {
                throw new OracleIntEx(OracleIntExType.CfgErr, ex);
            }
            finally
            {
                if (cfgKey is object)
                {
                    cfgKey.Close();
                }
            }
        }

        private static IDictionary ReadValues(string keyPath)
        {
            return ReadValues(keyPath, new SortedList());
        }

        private static IDictionary ReadValues(string keyPath, IDictionary values)
        {
            return ReadValues(keyPath, values, null);
        }

        /// <summary>
        /// Fills and returns the dictionary it was given. A missing key returns it untouched. When
        /// names is null, every value in the key is read. A name that is absent in the registry
        /// keeps its current entry, because that entry is passed to GetValue as the fallback.
        /// </summary>
        private static IDictionary ReadValues(string keyPath, IDictionary values, string[] names)
        {
            RegistryKey cfgKey = null;
            try
            {
                cfgKey = Registry.CurrentUser.OpenSubKey(
                    $"{OracleVisualStudioRegRoot}\\{keyPath}");
                if (cfgKey is null)
                {
                    return values;
                }
                if (names is null)
                {
                    names = cfgKey.GetValueNames();
                }
                foreach (string name in names)
                {
                    // Existing entries act as defaults; a registry value overwrites them.
                    values[name] = cfgKey.GetValue(name, values[name]);
                }
                return values;
            }
            catch (System.Security.SecurityException ex)
            {
                throw new OracleIntEx(OracleIntExType.CfgErr, ex);
            }
            finally
            {
                if (cfgKey is object)
                {
                    cfgKey.Close();
                }
            }
        }

        /// <summary>
        /// Builds a map from connection name to the subkey name that holds it, which is that
        /// connection's debug order. For example, DebugOrder\2 with ConnectionName=HR gives HR
        /// mapped to "2". When two subkeys share a name, the later one enumerated wins.
        /// </summary>
        private static IDictionary ReadDbgOrderValues(string keyPath)
        {
            IDictionary values = new SortedList();

            RegistryKey cfgKey = null;
            try
            {
                cfgKey = Registry.CurrentUser.OpenSubKey($"{OracleVisualStudioRegRoot}\\{keyPath}");
                if (cfgKey is null)
                {
                    // A missing DebugOrder key gives an empty map.
                    return values;
                }

                string[] keynames = cfgKey.GetSubKeyNames();
                RegistryKey subkey;
                foreach (string k in keynames)
                {
                    subkey = cfgKey.OpenSubKey(k);

                    object s = subkey.GetValue(ConnectionNameKey);
                    values[s as string] = k;
                }

                return values;
            }
            catch (System.Security.SecurityException ex)
            {
                throw new OracleIntEx(OracleIntExType.CfgErr, ex);
            }
            finally
            {
                if (cfgKey is object)
                {
                    cfgKey.Close();
                }
            }
        }

        private static string[] GetSubKeyPaths(string keyPath)
        {
            return GetSubKeyPaths(keyPath, false);
        }

        /// <summary>
        /// A missing key gives an empty array, never null. With relative false, each name is
        /// prefixed with keyPath so it can be passed straight to ReadValues.
        /// </summary>
        private static string[] GetSubKeyPaths(string keyPath, bool relative)
        {
            RegistryKey cfgKey = null;
            try
            {
                cfgKey = Registry.CurrentUser.OpenSubKey($"{OracleVisualStudioRegRoot}\\{keyPath}");
                if (cfgKey is null)
                {
                    return new string[] { };
                }
                string[] subKeys = cfgKey.GetSubKeyNames();
                for (int i = 0; i < subKeys.Length; i++)
                {
                    if (!relative)
                    {
                        // For example, keyPath Connections\abc\Filter\Include with subkey 0 gives
                        // Connections\abc\Filter\Include\0.
                        subKeys[i] = keyPath + @"\" + subKeys[i];
                    }
                }
                return subKeys;
            }
            catch (System.Security.SecurityException ex)
            {
                throw new OracleIntEx(OracleIntExType.CfgErr, ex);
            }
            finally
            {
                if (cfgKey is object)
                {
                    cfgKey.Close();
                }
            }
        }

        /// <summary>
        /// Opens the key read-only only to test that it exists, then closes it in the finally
        /// block.
        /// </summary>
        private static bool KeyExists(string keyPath)
        {
            RegistryKey cfgKey = null;
            try
            {
                cfgKey = Registry.CurrentUser.OpenSubKey($"{OracleVisualStudioRegRoot}\\{keyPath}");
                return (!(cfgKey is null));
            }
            catch (System.Security.SecurityException ex)
            {
                throw new OracleIntEx(OracleIntExType.CfgErr, ex);
            }
            finally
            {
                if (cfgKey is object)
                {
                    cfgKey.Close();
                }
            }
        }

        /// <summary>
        /// Deletes a key and all its subkeys. The existence check matters because DeleteSubKeyTree
        /// throws ArgumentException when the key is absent.
        /// </summary>
        private static void DeleteKey(string keyPath)
        {
            try
            {
                if (KeyExists(keyPath) == false)
                {
                    return;
                }
                string fullKeyPath = $"{OracleVisualStudioRegRoot}\\{keyPath}\\";
                Registry.CurrentUser.DeleteSubKeyTree(fullKeyPath);
            }
            catch (System.Security.SecurityException ex)
            {
                throw new OracleIntEx(OracleIntExType.CfgErr, ex);
            }
        }

        // PLSQLDebugging begin
        public static void WriteToolsOptionsPLSQLDebuggingValues(ushort startPort, ushort endPort,
            IDictionary selectedConns, System.Net.IPAddress hostIP)
        {
            // Defaults to recreate, so the whole PlsqlDebugging key, including the old DebugOrder
            // entries, is replaced.
            WriteToolsOptionsPLSQLDebuggingValues(startPort, endPort, selectedConns, hostIP, true);
        }
        public static void WriteToolsOptionsPLSQLDebuggingValues(ushort startPort, ushort endPort,
            IDictionary selectedConns, System.Net.IPAddress hostIP, bool recreate)
        {
            SortedList values = new SortedList(3);
            
            // Host and ports go under ToolsOptionsPage\PlsqlDebugging; each connection's order
            // goes in a child key DebugOrder\<order>.
            string baseKeyPath = $"{ToolsOptionsPageKeyPath}\\{PlsqlDebuggingKeyPath}";

            {
                // IP address - begin
                
                values[HostIPKey] = hostIP is null ? string.Empty : hostIP.ToString();

                // IP address - end
            }

            // A port of 0 is not written, so the reader falls back to its default for that port.
            if (startPort > 0)
            {
                values[StartPortKey] = startPort.ToString();
            }
            if (endPort > 0)
            {
                values[EndPortKey] = endPort.ToString();
            }
            values.TrimToSize();

            // With recreate true, this deletes PlsqlDebugging together with its DebugOrder subtree
            // before writing, which drops connections no longer selected.
            WriteValues(baseKeyPath, values, recreate);

            // The list is reused for the per-connection entries; the ip and port values must not
            // be written into those subkeys.
            values.Clear();

            if ((selectedConns is object) && (selectedConns.Count > 0))
            {
                OracleUIVOptionsPLSQLDebugPage.SelectedConnectionsItem connItem;

                // The dictionary keys are connection names. For HR with DebugOrder 1, this writes
                // PlsqlDebugging\DebugOrder\1\ConnectionName=HR. Two connections with the same
                // order share one subkey, and the later one overwrites it.
                foreach (string sKey in selectedConns.Keys)
                {
                    connItem = selectedConns[sKey] as OracleUIVOptionsPLSQLDebugPage.SelectedConnectionsItem;
                    string debugConnOrder = connItem.OraProvConnDebugProperties.DebugOrder.ToString();
                    string keyPath = $"{baseKeyPath}\\{DebugOrder}\\{debugConnOrder}";
                    values[ConnectionNameKey] = sKey;
                    values.TrimToSize();

                    // recreate false, so the per-connection subkeys add up under DebugOrder
                    // instead of replacing one another.
                    WriteValues(keyPath, values, false);
                }
            }
        }
        // PLSQLDebugging end

        public static void WriteToolsOptionsExplainPlanValues(uint explainPlanValue)
        {
            SortedList values = new SortedList(1);

            values[ExplainPlanKey] = explainPlanValue.ToString();

            // recreate false, because ToolsOptionsPage also holds many other settings and subkeys
            // that deleting it would remove.
            WriteValues(ToolsOptionsPageKeyPath, values, false);
        }

        public static void WriteToolsOptionsDescDepthValue(uint descDepthValue)
        {
            SortedList values = new SortedList(1);

            values[DescDepthKey] = descDepthValue.ToString();

            WriteValues(ToolsOptionsPageKeyPath, values, false);
        }

        // PLSQLDebugging Begin
        public static IDictionary ReadPLSQLDebuggingToolsOptionsValues(
            out ushort startPort, out ushort endPort, 
            out System.Net.IPAddress hostIP)
        {
            // Returns a map with an entry for each currently available connection. Known ones keep
            // their stored order, and new ones get 0. Stored connections that no longer exist are
            // dropped. The out parameters come from the ip and port reader.
            string baseKeyPath = $"{ToolsOptionsPageKeyPath}\\{PlsqlDebuggingKeyPath}";
            
            ReadPLSQLDebuggingToolsOptionsIPAddrNPortNumbers(
                out startPort, out endPort,
                out hostIP);

            string subKeyPath = $"{baseKeyPath}\\{DebugOrder}";

            IDictionary pvals = ReadDbgOrderValues(subKeyPath);

            // remove the available conn which have been
            // deleted externally from the list
            string[] availableConnections = ReadConnNames();
            // Collects the stale names; they are removed only after the loop, because removing
            // keys while enumerating pvals.Keys would throw.
            List<string> availableConnectionNames = new List<string>();
            foreach (string s in pvals.Keys)
            {
                // BinarySearch gives correct answers only when ReadConnNames returns names sorted
                // under the default comparer.
                if (Array.BinarySearch(availableConnections, s) < 0)
                {
                    availableConnectionNames.Add(s);
                }
            }
            foreach (string s in availableConnectionNames)
            {
                pvals.Remove(s);
            }

            // construct a new key
            foreach (string s in availableConnections)
            {
                // Stored orders are strings taken from subkey names and are replaced here with
                // ints. For example "3" becomes 3. An order that fails to parse keeps its original
                // string.
                string connOrder = pvals[s] as string;
                int val = 0;
                if (connOrder is object)
                {
                    try
                    {
                        ushort v = ushort.Parse(connOrder);
                        if (v >= 0)
                        {
                            val = v;
                        }
                        pvals.Remove(s);
                        pvals.Add(s, val);
                    }
                    catch (FormatException)
                    {
                    }
                    catch (OverflowException)
                    {
                    }
                }
                else
                {
                    // A connection with no stored order is added with order 0.
                    pvals.Add(s, val);
                }
            }

            return pvals;
        }
        // PLSQLDebugging End

        // ExplainPlan begin
        public static IDictionary ReadToolsOptionsExplainPlanValue(
            out uint explainPlanValue)
        {
            // A missing value gives the PLAN_TABLE enum value. A stored "0" or unparsable text
            // gives 0. "2" gives 2. The whole ToolsOptionsPage dictionary is returned for the
            // caller's own use.
            explainPlanValue = 0;
            IDictionary values = ReadValues(ToolsOptionsPageKeyPath);
            string explainPlanValueInReg = values[ExplainPlanKey] as string;
            if (explainPlanValueInReg is object)
            {
                try
                {
                    uint val = uint.Parse(explainPlanValueInReg);
                    if (val > 0)
                    {
                        explainPlanValue = val;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            else
            {
                OracleUIVOptionsExplainPlanPage.ExplainPlan explainPlanDefaultValue = OracleUIVOptionsExplainPlanPage.ExplainPlan.PLAN_TABLE;
                explainPlanValue = (uint)explainPlanDefaultValue;
            }
            return values;
        }

        internal static void ReadGeneralSettingsToolsOptionsValues(out Oracle.VsDevTools.OracleGeneralSettingsCfg generalSettings)
        {
            generalSettings = new OracleGeneralSettingsCfg();

            // ToolsOptionsPage is read once, and the same dictionary feeds each of the per-setting
            // readers below.
            IDictionary values = ReadValues(ToolsOptionsPageKeyPath);
            
            // RestrictNumRows
            byte bres = RestrictNumRowsDWDefault;
            // Only "0" or "1" are accepted; "5" or unparsable text keeps the default of 1, so
            // RestrictNumRows becomes true.
            string restrictNumRowsDWInReg = values[RestrictNumRowsDWKey] as string;
            if (restrictNumRowsDWInReg is object)
            {
                try
                {
                    byte b = byte.Parse(restrictNumRowsDWInReg);
                    if (b == 0 || b == 1)
                    {
                        bres = b;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            generalSettings.RestrictNumRows = bres == 1;
            
            // NumRows
            
            uint nres = NumRowsDWDefault;
            // Any value that parses as a uint is accepted, including "0"; text that fails to parse
            // keeps the default of 100.
            string numRowsDWInReg = values[NumRowsDWKey] as string;
            if (numRowsDWInReg is object)
            {
                try
                {
                    uint n = uint.Parse(numRowsDWInReg);
                    if (n >= 0)
                    {
                        nres = n;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            generalSettings.NumRows = nres;

            // display row no
            byte bres2 = DisplayRowNumDWDefault;
            // The value set just above is overwritten, since the out parameter is always assigned
            // by the overload.
            ReadQueryWindowToolsOptionsValues(values, out bres2);
            generalSettings.ShowRowNo = bres2 == 1;

            // AddConnForPDB
            bool bAddConnForPDB = true;
            // Defaults to true unless the stored value is "0".
            ReadPluggableDatabaseToolsOptionsValues(values, out bAddConnForPDB);
            generalSettings.AddConnForPDB = bAddConnForPDB;

            // Use32KMaxLenForEFDDLGen
            bool Deprecated_Use32KMaxLenForEFDDLGen = false;
            // Reads the older value directly under ToolsOptionsPage, not the
            // EntityDesignerSettings subkey.
            ReadEFDDLGenToolsOptionsValues(values, out Deprecated_Use32KMaxLenForEFDDLGen);
            generalSettings.Deprecated_Use32KMaxLenForEFDDLGen = Deprecated_Use32KMaxLenForEFDDLGen;

            // genCrtScript settings
            bool IncludeSchemaNameInGCSForConnectedUser;
            bool IncludeSchemaNameInGCSForNonConnectedUsers;

            // Each flag accepts only "0" or "1", and anything else keeps its own default.
            ReadGenCreateScriptToolsOptionsValues(values, out IncludeSchemaNameInGCSForConnectedUser, out IncludeSchemaNameInGCSForNonConnectedUsers);
            generalSettings.IncludeSchemaNameInGCSForConnectedUser = IncludeSchemaNameInGCSForConnectedUser;
            generalSettings.IncludeSchemaNameInGCSForNonConnectedUsers = IncludeSchemaNameInGCSForNonConnectedUsers;
        }

        public static void ReadQueryWindowToolsOptionsValues(out byte showRowNo)
        {
            // This default is overwritten by the overload, which assigns the out parameter again.
            showRowNo = DisplayRowNumDWDefault;
            IDictionary values = ReadValues(ToolsOptionsPageKeyPath);
            ReadQueryWindowToolsOptionsValues(values, out showRowNo);
        }

        /// <summary>
        /// Takes an already-read dictionary so callers can avoid a second registry read. "1" gives
        /// 1, and anything else leaves the default of 0.
        /// </summary>
        public static void ReadQueryWindowToolsOptionsValues(IDictionary values, out byte showRowNo)
        {
            showRowNo = DisplayRowNumDWDefault;
            string displayRowNumsDWInReg = values[DisplayRowNumsDWKey] as string;
            if (displayRowNumsDWInReg is object)
            {
                try
                {
                    byte b = byte.Parse(displayRowNumsDWInReg);
                    if (b == 0 || b == 1)
                    {
                        showRowNo = b;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
        }

        /// <summary>
        /// Each flag is parsed on its own. "0" or "1" replace the default, and anything else keeps
        /// it, which is false for the connected user and true for other users.
        /// </summary>
        public static void ReadGenCreateScriptToolsOptionsValues(IDictionary values, out bool bIncludeSchemaNameInGCSForConnectedUser, out bool bIncludeSchemaNameInGCSForNonConnectedUsers)
        {
            byte bres = IncludeSchemaNameInGCSForConnectedUserDefault;
            byte bres2 = IncludeSchemaNameInGCSForNonConnectedUsersDefault;

            string regkeyValue = values[IncludeSchemaNameInGCSForConnectedUserKey] as string;
            if (regkeyValue is object)
            {
                try
                {
                    byte b = byte.Parse(regkeyValue);
                    if (b == 0 || b == 1)
                    {
                        bres = b;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            regkeyValue = values[IncludeSchemaNameInGCSForNonConnectedUsersKey] as string;
            if (regkeyValue is object)
            {
                try
                {
                    byte b = byte.Parse(regkeyValue);
                    if (b == 0 || b == 1)
                    {
                        bres2 = b;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            bIncludeSchemaNameInGCSForConnectedUser = bres == 1;
            bIncludeSchemaNameInGCSForNonConnectedUsers = bres2 == 1;
        }

        /// <summary>
        /// Returns every value under the Compile or CompileDebug subkey. A missing key gives an
        /// empty dictionary, and an exception of any type is logged and gives null.
        /// </summary>
        public static IDictionary ReadPLSQLParametersFromRegistry(bool bCompileDebug)
        {
            IDictionary values = null;

            // The trailing separator here lets the subkey name be appended directly, for example
            // ...\PLSQLCompilerParameters\CompileDebug.
            string keyPath = $"{ToolsOptionsPageKeyPath}\\{PLSQLCompilerParametersKey}\\";

            keyPath += bCompileDebug ? CompileDebugParametersKey : CompileParametersKey;

            try
            {
                values = ReadValues(keyPath);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message); // debug purpose only
            }

            return values;
        }

        /// <summary>
        /// Writes each boolean as "1" or "0" and NumRows as a decimal string, merging into
        /// ToolsOptionsPage without recreating it. The entity designer flags are not written here.
        /// </summary>
        internal static void WriteGeneralSettingsToolsOptionsValues(Oracle.VsDevTools.OracleGeneralSettingsCfg genSettings)
        {
            
            byte valY = 1;
            byte valN = 0;
            string res = genSettings.RestrictNumRows ? valY.ToString() : valN.ToString();
            string NumRowsDW = genSettings.NumRows.ToString();
            SortedList values = null;


            values = new SortedList(4);

            values[RestrictNumRowsDWKey] = res;
            values[NumRowsDWKey] = NumRowsDW;
            values[DisplayRowNumsDWKey] = genSettings.ShowRowNo ? valY.ToString() : valN.ToString();
            values[AddConnForPDBKey] = genSettings.AddConnForPDB ? valY.ToString() : valN.ToString();

            values[IncludeSchemaNameInGCSForConnectedUserKey] = genSettings.IncludeSchemaNameInGCSForConnectedUser ? valY.ToString() : valN.ToString();
            values[IncludeSchemaNameInGCSForNonConnectedUsersKey] = genSettings.IncludeSchemaNameInGCSForNonConnectedUsers ? valY.ToString() : valN.ToString();

            WriteValues(ToolsOptionsPageKeyPath, values, false);
        }

        /// <summary>
        /// The caller's list is merged as it is into the chosen compiler-parameter subkey; names
        /// not in the list keep their stored values.
        /// </summary>
        public static void WritePLSQLParametersToRegistry(SortedList list, bool bCompileDebug)
        {
            string keyPath = $"{ToolsOptionsPageKeyPath}\\{PLSQLCompilerParametersKey}";

            if (bCompileDebug)
                keyPath += "\\" + CompileDebugParametersKey;
            else
                keyPath += "\\" + CompileParametersKey;

            WriteValues(keyPath, list, false);
        }

        /// <summary>
        /// Writes both entity designer flags as "1" or "0" into
        /// ToolsOptionsPage\EntityDesignerSettings, merging with what is there.
        /// </summary>
        internal static void WriteEntityDesignerSettingsToolsOptionsValues(OracleEntityDesignerSettingsCfg efSettings)
        {
            byte valY = 1;
            byte valN = 0;
            string entityDesSettingKeyPath = $"{ToolsOptionsPageKeyPath}\\{EntityDesignerSettingsKey}";

            SortedList values = null;

            values = new SortedList(2);
            values[GenerateIdentityColumnKey] = (efSettings.GenerateIdentityColumn) ? valY.ToString() : valN.ToString();
            values[Use32KMaxLenForEFDDLGenKey] = (efSettings.Use32KMaxLenForEFDDLGen) ? valY.ToString() : valN.ToString();
            
            WriteValues(entityDesSettingKeyPath, values, false);
        }

        /// <summary>
        /// A missing or unparsable value gives 1, while a stored "0" is accepted as 0.
        /// </summary>
        public static IDictionary ReadToolsOptionsDescDepthValue(
            out uint descDepthValue)
        {
            descDepthValue = 1;
            IDictionary values = ReadValues(ToolsOptionsPageKeyPath);
            string descDepthValueInReg = values[DescDepthKey] as string;
            if (descDepthValueInReg is object)
            {
                try
                {
                    uint val = uint.Parse(descDepthValueInReg);
                    if (val >= 0)
                    {
                        descDepthValue = val;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            return values;
        }

        // SC - tools options - filters begin
        internal static Dictionary<SchemaCompareFilters, byte> ReadSCToolsOptionsFiltersValues()
        {
            Dictionary<SchemaCompareFilters, byte> filterVals = new Dictionary<SchemaCompareFilters, byte>();

            IDictionary values = ReadValues(ToolsOptionsPageKeyPath);

            SchemaCompareFilters[] inpValues = (SchemaCompareFilters[])Enum.GetValues(typeof(SchemaCompareFilters));

            string regkeyValue;
            byte val;

            foreach (SchemaCompareFilters sf in inpValues)
            {
                if (sf != SchemaCompareFilters.Unknown)
                {
                    regkeyValue = values[sf.ToString()] as string;
                    if (regkeyValue is object)
                    {
                        try
                        {
                            val = byte.Parse(regkeyValue);
                            if (val == 0 || val == 1)
                            {
                                filterVals[sf] = val;
                            }
                            else
                            {
                                filterVals[sf] = ScFiltersDefVal;
                            }
                        }
                        catch (FormatException)
                        {
                        }
                        catch (OverflowException)
                        {
                        }
                    }
                    else
                    {
                        filterVals[sf] = ScFiltersDefVal;
                    }
                }
            }

            return filterVals;
        }

        /// <summary>
        /// A null dictionary writes nothing. Unknown is skipped, and each byte is stored as a
        /// decimal string under the enum name, merged into ToolsOptionsPage.
        /// </summary>
        internal static void WriteSCToolsOptionsFiltersValues(Dictionary<SchemaCompareFilters, byte> inpValues)
        {
            if (inpValues is null)
            {
                return;
            }

            SortedList values = new SortedList(inpValues.Count);

            foreach (SchemaCompareFilters sf in inpValues.Keys)
            {
                if (sf != SchemaCompareFilters.Unknown)
                {
                    values[sf.ToString()] = inpValues[sf].ToString();
                }
            }

            WriteValues(ToolsOptionsPageKeyPath, values, false);
        }
        // SC - tools options - filters end

        // SC - tools options - objecttypes begin
        internal static Dictionary<SchemaCompareObjectTypes, byte> ReadSCToolsOptionsObjectTypesValues()
        {
            Dictionary<SchemaCompareObjectTypes, byte> objTypeVals = new Dictionary<SchemaCompareObjectTypes, byte>();

            IDictionary values = ReadValues(ToolsOptionsPageKeyPath);

            SchemaCompareObjectTypes[] inpValues = (SchemaCompareObjectTypes[])Enum.GetValues(typeof(SchemaCompareObjectTypes));

            string regkeyValue;
            byte val;

            foreach (SchemaCompareObjectTypes sf in inpValues)
            {
                regkeyValue = values[sf.ToString()] as string;
                if (regkeyValue is object)
                {
                    try
                    {
                        val = byte.Parse(regkeyValue);
                        if (val == 0 || val == 1)
                        {
                            objTypeVals[sf] = val;
                        }
                        else
                        {
                            switch (sf)
                            {
                                case SchemaCompareObjectTypes.CompileFlags:
                                    objTypeVals[sf] = ScStorageParamAndCompileFlagDefVal;
                                    break;
                                default:
                                    objTypeVals[sf] = ScObjectTypesDefVal;
                                    break;
                            }
                        }
                    }
                    catch (FormatException)
                    {
                    }
                    catch (OverflowException)
                    {
                    }
                }
                else
                {
                    switch (sf)
                    {
                        case SchemaCompareObjectTypes.CompileFlags:
                            objTypeVals[sf] = ScStorageParamAndCompileFlagDefVal;
                            break;
                        default:
                            objTypeVals[sf] = ScObjectTypesDefVal;
                            break;
                    }
                }
            }

            return objTypeVals;
        }

        /// <summary>
        /// A null dictionary writes nothing. Otherwise each entry is stored as a decimal string
        /// under its enum name, merged into ToolsOptionsPage.
        /// </summary>
        internal static void WriteSCToolsOptionsObjectTypesValues(Dictionary<SchemaCompareObjectTypes, byte> objTypeVals)
        {
            if (objTypeVals is null)
            {
                return;
            }

            SortedList values = new SortedList(objTypeVals.Count);

            foreach (SchemaCompareObjectTypes sf in objTypeVals.Keys)
            {
                values[sf.ToString()] = objTypeVals[sf].ToString();
            }

            WriteValues(ToolsOptionsPageKeyPath, values, false);
        }
        // SC - tools options - objecttypes end

        // AddConnForPDBKey begin
        public static void ReadPluggableDatabaseToolsOptionsValues(out bool bAddConnForPDB)
        {
            // This default is overwritten by the overload, which always assigns the out parameter.
            bAddConnForPDB = true;
            IDictionary values = ReadValues(ToolsOptionsPageKeyPath);
            ReadPluggableDatabaseToolsOptionsValues(values, out bAddConnForPDB);
        }

        /// <summary>
        /// Only "0" or "1" override the default of 1, so a missing, out-of-range or unparsable
        /// value gives true.
        /// </summary>
        public static void ReadPluggableDatabaseToolsOptionsValues(IDictionary values, out bool bAddConnForPDB)
        {
            bAddConnForPDB = true;
            // default true
            byte bres = AddConnForPDBDefault;
            string regkeyValue = values[AddConnForPDBKey] as string;
            if (regkeyValue is object)
            {
                try
                {
                    byte b = byte.Parse(regkeyValue);
                    if (b == 0 || b == 1)
                    {
                        bres = b;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            bAddConnForPDB = bres == 1;
        }
        // AddConnForPDBKey end

        // Use32KMaxLenForEFDDLGenKey begin
        // Deprecated, please use ReadEntityDesignerSettingsToolsOptionsValues instead
        public static void ReadEFDDLGenToolsOptionsValues(out bool bUse32KMaxLenForDDLGen)
        {
            // Reads ToolsOptionsPage and hands the dictionary to the overload below.
            bUse32KMaxLenForDDLGen = false;
            IDictionary values = ReadValues(ToolsOptionsPageKeyPath);
            ReadEFDDLGenToolsOptionsValues(values, out bUse32KMaxLenForDDLGen);
        }


        // Deprecated, please use ReadEntityDesignerSettingsToolsOptionsValues instead
        public static void ReadEFDDLGenToolsOptionsValues(IDictionary values, out bool bUse32KMaxLenForDDLGen)
        {
            bUse32KMaxLenForDDLGen = false;
            // default false
            byte bres = Use32KMaxLenForEFDDLGenDefault;
            // Only "0" or "1" override the default of 0, so anything else gives false.
            string regkeyValue = values[Use32KMaxLenForEFDDLGenKey] as string;
            if (regkeyValue is object)
            {
                try
                {
                    byte b = byte.Parse(regkeyValue);
                    if (b == 0 || b == 1)
                    {
                        bres = b;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            bUse32KMaxLenForDDLGen = bres == 1;
        }
        // Use32KMaxLenForEFDDLGenKey end

        internal static void ReadEntityDesignerSettingsToolsOptionsValues(out OracleEntityDesignerSettingsCfg efSettings)
        {
            // Wraps the two-flag reader into a settings object.
            efSettings = new OracleEntityDesignerSettingsCfg();
            
            bool res1 = false;
            bool res2 = false;
            
            ReadEntityDesignerSettingsToolsOptionsValues(out res1, out res2);
            
            efSettings.Use32KMaxLenForEFDDLGen = res1;
            efSettings.GenerateIdentityColumn = res2;
        }

        /// <summary>
        /// When the EntityDesignerSettings subkey holds any values, both flags come from it.
        /// Otherwise the older value directly under ToolsOptionsPage sets Use32KMaxLenForEFDDLGen,
        /// and GenerateIdentityColumn copies it. For example, with no subkey and an older value of
        /// "1", both flags are true.
        /// </summary>
        public static void ReadEntityDesignerSettingsToolsOptionsValues(out bool bUse32KMaxLenForDDLGen, out bool bGenerateIdentityCol)
        {
            bUse32KMaxLenForDDLGen = false;
            bGenerateIdentityCol = false;

            string subkeyPath = $"{ToolsOptionsPageKeyPath}\\{EntityDesignerSettingsKey}";
            
            IDictionary Esvalues = ReadValues(subkeyPath);
            
            // An existing but empty subkey also takes the fallback path, since Count is 0.
            if (Esvalues is object && Esvalues.Count > 0)
            {
                ReadEntityDesignerSettingsToolsOptionsValues(Esvalues, out bUse32KMaxLenForDDLGen, out bGenerateIdentityCol);
                return;
            }
            
            // come up with default values (only Use32KMaxLenForEFDDLGen, due to backward compatibility)
            ReadEFDDLGenToolsOptionsValues(out bUse32KMaxLenForDDLGen);
            bGenerateIdentityCol = bUse32KMaxLenForDDLGen;
        }

        /// <summary>
        /// Each flag accepts only "0" or "1". Both default to false, so a missing or invalid value
        /// gives false.
        /// </summary>
        public static void ReadEntityDesignerSettingsToolsOptionsValues(IDictionary values, out bool bUse32KMaxLenForDDLGen, out bool bGenerateIdentityCol)
        {
            bUse32KMaxLenForDDLGen = false;
            bGenerateIdentityCol = false;

            byte nres = Use32KMaxLenForEFDDLGenDefault;
            string regkeyValue = values[Use32KMaxLenForEFDDLGenKey] as string;
            if (regkeyValue is object)
            {
                try
                {
                    byte b = byte.Parse(regkeyValue);
                    if (b == 0 || b == 1)
                    {
                        nres = b;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            bUse32KMaxLenForDDLGen = nres == 1;

            nres = GenerateIdentityColumnDefault;
            regkeyValue = values[GenerateIdentityColumnKey] as string;
            if (regkeyValue is object)
            {
                try
                {
                    byte b = byte.Parse(regkeyValue);
                    if (b == 0 || b == 1)
                    {
                        nres = b;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            bGenerateIdentityCol = nres == 1;
        }

        
        /// <summary>
        /// Returns true unless the General key holds a UseSCModelForGCS string that bool.Parse
        /// reads as false. Parse ignores case, and any failure, including unparsable text, keeps
        /// true.
        /// </summary>
        internal static bool UseSCModelForGCS()
        {
            // default values
            bool valUseSCModelForGCS = true;
            
            try
            {
                const string UseSCModelForGCSKey = "UseSCModelForGCS";
                SortedList list = new SortedList(1);
                
                // general tools options
                IDictionary values = ReadValues(GeneralPath, list);
                
                // ReadValues fills the list it was given, so the value is read from list rather
                // than from the returned reference.
                string regkeyValue = list[UseSCModelForGCSKey] as string;
                if (regkeyValue is object)
                {
                    valUseSCModelForGCS = bool.Parse(regkeyValue);
                }
            }
            catch { }

            return valUseSCModelForGCS;
        }

        /// <summary>
        /// The IP is null when the value is missing, empty or unparsable. The start port keeps
        /// 65000 unless a stored value parses above 0. The end port keeps 65535 unless a stored
        /// value parses and is at least the resolved start. For example, start "60000" with end
        /// "59000" gives 60000 to 65535.
        /// </summary>
        public static void ReadPLSQLDebuggingToolsOptionsIPAddrNPortNumbers(
            out ushort startPort, out ushort endPort, out System.Net.IPAddress hostIP)
        {
            string baseKeyPath = $"{ToolsOptionsPageKeyPath}\\{PlsqlDebuggingKeyPath}";

            IDictionary values = ReadValues(baseKeyPath);

            string ipAddrInReg = values[HostIPKey] as string;
            // TryParse sets hostIP even on failure, so the default is assigned again afterwards to
            // give a defined result.
            if (string.IsNullOrEmpty(ipAddrInReg) || !System.Net.IPAddress.TryParse(ipAddrInReg, out hostIP))
            {
                hostIP = DebugHostIPDefault; // set default value
            }

            string startInReg = values[StartPortKey] as string;
            startPort = DebugStartPortDefault; // set default value
            if (startInReg is object)
            {
                try
                {
                    ushort val = ushort.Parse(startInReg);
                    if (val > 0)
                    {
                        startPort = val;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            string endInReg = values[EndPortKey] as string;
            endPort = DebugEndPortDefault; // set default value
            if (endInReg is object)
            {
                try
                {
                    ushort val = ushort.Parse(endInReg);
                    // Compared with the start port already resolved above, so an end below the
                    // start is replaced by the default.
                    if (val >= startPort)
                    {
                        endPort = val;
                    }
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
        }

        /// <summary>
        /// Reads TestOracleParser\ShowTestWindow. Any byte other than 0 gives true; a missing
        /// value, unparsable text or one beyond a byte gives false.
        /// </summary>
        internal static bool ReadSCParserTestWindowRegistryValue()
        {
            const string RegKeyName = "ShowTestWindow";
            
            string keypath = "TestOracleParser";
            
            IDictionary regVals = ReadValues(keypath);

            string valInReg = regVals[RegKeyName] as string;
            if (valInReg is object)
            {
                try
                {
                    byte valInRegb = byte.Parse(valInReg);
                    if (valInRegb == 0)
                        return false;
                    else return true;
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            return false;
        }

    }
}
