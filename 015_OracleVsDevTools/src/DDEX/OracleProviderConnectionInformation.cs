using System;
using System.Linq;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data.Core;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.Win32;
using System.Diagnostics;
using System.Data;

using OLE = Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services;

using GLOBALS = Microsoft.VisualStudio.Data.GuidList;
using Microsoft.VisualStudio.Data;
using Microsoft.Win32.SafeHandles;


namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// This class holds the information specific to the Oracle connection.
    /// It is used internally when building an Oracle connection through the 
    /// connection dialog, and it is returned from that same dialog so that 
    /// the calling code can use all the specific information that was added 
    /// when the connection was built. The calling code can also use this 
    /// information to build a new Oracle connection form scratch. 
    /// </summary>
    class OracleProviderConnectionInformation : ICloneable, IComparable<OracleProviderConnectionInformation>
    {
        private const string s_vIncludedSchemasStringName = "Included Schemas";
        private const string s_vExcludedSchemasStringName = "Excluded Schemas";
        private const string s_vConnectionStringName = "Connection String";
        private const string s_vIncludePublicSynonymsStringName = "Include Public Synonyms";
        private const string s_vIntegratedSecurityStringName = "Integrated Security";

        private const string s_vDebugOrder = "Debug Order";
        private const string s_vSchemaStringName = "Schema";
        private const string s_vConnectionNameName = "Connection Name";

        private int m_vDebugOrder;

        /// <summary>
        /// If this flag is true, then public synonyms will be displayed in the
        /// node that contains all the tables.  Otherwise, public synonyms will
        /// be displayed in the node that contains all the public synonyms for
        /// this connection. 
        /// </summary>
        bool m_vDisplayFiltersPublicSynonyms;
        public int DebugOrder
        {
            get
            {
                return m_vDebugOrder;
            }

            set
            {
                m_vDebugOrder = value;
            }
        }

        public bool DisplayFiltersPublicSynonyms
        {
            get
            {
                return m_vDisplayFiltersPublicSynonyms;
            }
            set
            {
                m_vDisplayFiltersPublicSynonyms = value;
            }
        }

        private bool m_vFiltersStateCorrect = true;

        /// <summary>
        /// This connection name will not be shown to the user. This is only
        /// used internally in case there is no connection display name
        /// assigned to a connection.
        /// </summary>
        string m_vConnectionName = String.Empty;
        public string ConnectionName
        {
            get
            {
                return m_vConnectionName;
            }
            set
            {
                m_vConnectionName = value;
            }
        }

        /// <summary>
        /// This connection name will be shown to the user.
        /// </summary>
        string m_vConnectionDisplayName = null;


        public string ConnectionDisplayName
        {
            get
            {
                return m_vConnectionDisplayName;
            }
            set
            {
                m_vConnectionDisplayName = value;
            }
        }



        string[] m_vIncludedSchemas;
        string[] m_vExcludedSchemas;
        string m_vRegistryKeyID;


        public string[] ExcludedSchemas
        {
            get
            {
                return m_vExcludedSchemas;
            }
            set
            {
                m_vExcludedSchemas = value;
            }
        }

        public string[] IncludedSchemas
        {
            get
            {
                return m_vIncludedSchemas;
            }
            set
            {
                m_vIncludedSchemas = value;
            }
        }
        public bool FiltersStateCorrect
        {
            get
            {
                return m_vFiltersStateCorrect;
            }
            set
            {
                m_vFiltersStateCorrect = value;
            }
        }

        bool m_vIntegratedSecurity = false;
        public bool IntegratedSecurity
        {
            get
            {
                return m_vIntegratedSecurity;
            }
            set
            {
                m_vIntegratedSecurity = value;
            }
        }

        string m_vConnectionString = String.Empty;
        /// <summary>
        /// This property represents the connection string specific to Oracle.
        /// This is the connection string built from the OracleConnectionPropertiesAndFilters.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return m_vConnectionString;
            }
            set
            {
                // The registry key ID is recomputed only when the text actually changes (ordinal,
                // case-sensitive compare), so setting the same string again keeps a key ID that
                // LoadFromRegistry may have taken from an existing subkey name.
                if (String.Compare(value, m_vConnectionString) != 0)
                {
                    m_vConnectionString = value;

                    // Reset the registry ID key since the connection string is different.
                    // This new key will be used when trying to write the schma filters
                    // for this connection to the regsitry.
                    m_vRegistryKeyID = string.Format("Connection_{0:X}",
                        new OracleConnectionProperties(value).Identifier.GetHashCode());
                }
            }
        }

        public OracleProviderConnectionInformation()
        {
        }

        /// <summary>
        /// This function loads the information from the Visual Studio registry.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="subkeyName"></param>
        public void LoadFromRegistry(RegistryKey key, string subkeyName)
        {
            using (RegistryKey connectionSubkey = key.OpenSubKey(subkeyName))
            {
                // When the subkey does not exist, the method returns without touching any field,
                // so the instance keeps whatever values it held before.
                if (connectionSubkey == null)
                    return;

                // The subkey name becomes the key ID, so a later SaveToRegistry or
                // RemoveFromRegistry acts on this same subkey instead of one derived from the
                // connection string.
                this.m_vRegistryKeyID = subkeyName;

                this.m_vConnectionString = connectionSubkey.GetValue(s_vConnectionStringName, String.Empty).ToString();
                this.m_vConnectionName = connectionSubkey.GetValue(s_vConnectionNameName, String.Empty).ToString();
                // Boolean.Parse accepts only "True" or "False" (in any case). The value written by
                // SetValue(bool) is the string "True" or "False", so it reads back; any other
                // stored text throws FormatException.
                this.m_vDisplayFiltersPublicSynonyms = Boolean.Parse(connectionSubkey.GetValue(s_vIncludePublicSynonymsStringName, false).ToString());
                this.m_vIntegratedSecurity = Boolean.Parse(connectionSubkey.GetValue(s_vIntegratedSecurityStringName, false).ToString());

                // Reset the debug execution order for this connection. This value will be used 
                // when retrieving the complete list of connections in the correct order.  This
                // is necessary because the program reads the registry top bottom, but when deleting and
                // adding connections, the order is not preserved
                m_vDebugOrder = Convert.ToInt32(connectionSubkey.GetValue(s_vDebugOrder, 0));

                // Each list is cleared first. It stays null when the filter subkey is absent or
                // has no children, never becoming an empty array, and CompareTo treats null and
                // empty differently.
                this.m_vExcludedSchemas = null;
                RegistryKey excludedSchemasSubkey = connectionSubkey.OpenSubKey(s_vExcludedSchemasStringName);

                string[] excludedSchemas = null;
                if (excludedSchemasSubkey != null)
                {
                    RegistryKey schemaSubkey = null;
                    string schemaName = null;
                    string[] schemaSubkeyNames = excludedSchemasSubkey.GetSubKeyNames();
                    if (schemaSubkeyNames != null && schemaSubkeyNames.Length > 0)
                    {
                        // The array has one slot per subkey. A subkey that fails to open leaves
                        // its slot null, so the loaded array may contain null entries.
                        excludedSchemas = new string[schemaSubkeyNames.Length];
                        for (int i = 0; i < schemaSubkeyNames.Length; i++)
                        {
                            schemaSubkey = excludedSchemasSubkey.OpenSubKey(schemaSubkeyNames[i]);
                            if (schemaSubkey != null)
                            {
                                // GetValue returns null when a subkey has no "Schema" value, and
                                // calling ToString on that throws NullReferenceException.
                                schemaName = schemaSubkey.GetValue(s_vSchemaStringName).ToString();
                                excludedSchemas[i] = OracleUILHelper.ConvertSchemaName(schemaName, true);
                            }
                        }
                    }
                }
                this.m_vExcludedSchemas = excludedSchemas;

                this.m_vIncludedSchemas = null;
                RegistryKey includedSchemasSubkey = connectionSubkey.OpenSubKey(s_vIncludedSchemasStringName);

                string[] includedSchemas = null;
                if (includedSchemasSubkey != null)
                {
                    RegistryKey schemaSubkey = null;
                    string schemaName = null;
                    string[] schemaSubkeyNames = includedSchemasSubkey.GetSubKeyNames();
                    if (schemaSubkeyNames != null && schemaSubkeyNames.Length > 0)
                    {
                        includedSchemas = new string[schemaSubkeyNames.Length];
                        for (int i = 0; i < schemaSubkeyNames.Length; i++)
                        {
                            schemaSubkey = includedSchemasSubkey.OpenSubKey(schemaSubkeyNames[i]);
                            if (schemaSubkey != null)
                            {
                                schemaName = schemaSubkey.GetValue(s_vSchemaStringName).ToString();
                                includedSchemas[i] = OracleUILHelper.ConvertSchemaName(schemaName, true);
                            }
                        }
                    }
                }
                this.m_vIncludedSchemas = includedSchemas;
            }
        }

        public void SaveToRegistry(RegistryKey key)
        {
            // Without a key ID there is no subkey name to write under, so nothing is saved. The ID
            // is set only by LoadFromRegistry, by Clone, or by assigning a different
            // ConnectionString.
            if (this.m_vRegistryKeyID == null || this.m_vRegistryKeyID.Length == 0)
                return;

            RegistryKey openKey = key.OpenSubKey(m_vRegistryKeyID);
            if (openKey != null)
            {
                // Delete the current key ID since this connections has already been
                // added. Since we cannot overwrite the current key values, we must
                // delete the entire subKey and create a new one  
                openKey.Close();
                // DeleteSubKeyTree removes the whole subtree, so schema subkeys from an earlier
                // save (for example a longer list of names) cannot remain next to the new ones.
                key.DeleteSubKeyTree(m_vRegistryKeyID);
            }

            using (RegistryKey connSubkey = (openKey = key.CreateSubKey(m_vRegistryKeyID,
    RegistryKeyPermissionCheck.ReadWriteSubTree)))
            {
                openKey.SetValue(s_vConnectionStringName, this.m_vConnectionString);
                openKey.SetValue(s_vConnectionNameName, this.m_vConnectionName);
                openKey.SetValue(s_vIncludePublicSynonymsStringName, this.m_vDisplayFiltersPublicSynonyms);
                openKey.SetValue(s_vIntegratedSecurityStringName, this.m_vIntegratedSecurity);
             
                // DebugOrder is required to ensure that connections appear in the correct
                // oder in the server explorer (data explorer)
                openKey.SetValue(s_vDebugOrder, m_vDebugOrder, RegistryValueKind.DWord);

                // Write the excluded schema filters back to the registry when there are
                // no included schemas.
                if (this.m_vIncludedSchemas == null &&
                    this.m_vExcludedSchemas != null)
                {
                    // Subkey indexes are numbered from zero and advance only past entries that are
                    // written, so null or empty names leave no gaps; for example, { "A", "", "B" }
                    // is stored as subkeys 0 and 1.
                    int schemaIndex = -1;
                    string schemaSubkeyName = null;
                    RegistryKey schemaSubkey = null;
                    foreach (string schema in this.m_vExcludedSchemas)
                    {
                        if (schema == null || schema.Length == 0)
                            continue;

                        schemaIndex++;
                        schemaSubkeyName = s_vExcludedSchemasStringName + "\\" + schemaIndex.ToString();
                        schemaSubkey = openKey.CreateSubKey(schemaSubkeyName);
                        if (schemaSubkey != null)
                        {
                            // The name is wrapped in double quotes when stored; LoadFromRegistry
                            // passes the stored text through ConvertSchemaName(..., true) on the
                            // way back in.
                            schemaSubkey.SetValue(s_vSchemaStringName, "\"" + schema + "\"");
                        }
                    }
                }

                // Write the schema filters back to the registry
                if (this.m_vIncludedSchemas != null)
                {
                    int schemaIndex = -1;
                    string schemaSubkeyName = null;
                    RegistryKey schemaSubkey = null;
                    foreach (string schema in this.m_vIncludedSchemas)
                    {
                        if (schema == null || schema.Length == 0)
                            continue;

                        schemaIndex++;
                        schemaSubkeyName = s_vIncludedSchemasStringName + "\\" + schemaIndex.ToString();
                        schemaSubkey = openKey.CreateSubKey(schemaSubkeyName);
                        if (schemaSubkey != null)
                        {
                            schemaSubkey.SetValue(s_vSchemaStringName, "\"" + schema + "\"");
                        }
                    }
                }
            }
        }

        public void RemoveFromRegistry(RegistryKey key)
        {
            try
            {
                if (this.m_vRegistryKeyID == null || this.m_vRegistryKeyID.Length == 0)
                    return;

                // Every exception is swallowed, so removing a subkey that is missing or not
                // accessible fails silently.
                key.DeleteSubKeyTree(m_vRegistryKeyID);
            }
            catch
            {
            }
        }

        #region ICloneable Members

        public object Clone()
        {
            OracleProviderConnectionInformation newConnInfo = new OracleProviderConnectionInformation();

            // Copy the scalar values
            newConnInfo.m_vDisplayFiltersPublicSynonyms = this.m_vDisplayFiltersPublicSynonyms;
            newConnInfo.m_vFiltersStateCorrect = this.m_vFiltersStateCorrect;
            newConnInfo.m_vIntegratedSecurity = this.m_vIntegratedSecurity;


            // Copy the connection name
            if (this.m_vConnectionName != null)
            {
                newConnInfo.m_vConnectionName = (string)this.m_vConnectionName.Clone();
            }

            if (this.m_vConnectionDisplayName != null)
            {
                newConnInfo.m_vConnectionDisplayName = (string)this.m_vConnectionDisplayName.Clone();
            }


            // Copy the included schemas
            if (this.m_vIncludedSchemas != null)
            {
                // Array.Clone is shallow, but string elements are immutable, so the copy cannot be
                // changed through the original.
                newConnInfo.m_vIncludedSchemas = (string[])this.m_vIncludedSchemas.Clone();
            }

            // Copy the excluded schemas
            if (this.m_vExcludedSchemas != null)
            {
                newConnInfo.m_vExcludedSchemas = (string[])this.m_vExcludedSchemas.Clone();
            }

            // Copy the connection string
            newConnInfo.m_vConnectionString = (string)this.m_vConnectionString.Clone();

            // Copy the debug order
            newConnInfo.m_vDebugOrder = this.m_vDebugOrder;

            // Copy the key
            newConnInfo.m_vRegistryKeyID = this.m_vRegistryKeyID;

            return newConnInfo;
        }

        #endregion

        #region IComparable<OracleProviderConnectionInformation> Members

        /// <summary>
        /// Fields are compared in a fixed order: public synonym flag, integrated security,
        /// connection name, included schemas, excluded schemas. The first difference decides the
        /// result. DebugOrder, ConnectionDisplayName, FiltersStateCorrect and ConnectionString are
        /// not compared, so instances differing only in those compare as 0.
        /// </summary>
        public int CompareTo(OracleProviderConnectionInformation other)
        {
            int result = 0;

            if (other == null)
                return 1;

            #region Compare Show Public Synonyms Check boxes
            if (m_vDisplayFiltersPublicSynonyms != other.m_vDisplayFiltersPublicSynonyms)
            {
                // A true flag sorts after a false one.
                if (m_vDisplayFiltersPublicSynonyms)
                    return 1;

                return -1;
            }
            #endregion

            #region Compare Integrated Security
            if (m_vIntegratedSecurity != other.m_vIntegratedSecurity)
            {
                if (m_vIntegratedSecurity)
                    return 1;

                return -1;
            }
            #endregion

            #region Compare Connection Names
            // Connection names are compared case-sensitively here, while schema names are compared
            // ignoring case further down.
            result = String.Compare(this.m_vConnectionName, other.m_vConnectionName, StringComparison.InvariantCulture);
            if (result != 0)
                return result;
            #endregion

            #region Compare IncludedSchemas
            if (this.m_vIncludedSchemas == null)
            {
                // A null list sorts before any non-null list, including an empty one. Between two
                // non-null lists the longer one sorts later, and only lists of equal length are
                // compared element by element.
                if (other.m_vIncludedSchemas != null)
                    return -1;
                else
                    result = 0;
            }
            else
            {
                if (other.m_vIncludedSchemas == null)
                    return 1;

                int thisIncludedSchemasLength = this.m_vIncludedSchemas.Length;
                int otherIncludedSchemasLength = other.m_vIncludedSchemas.Length;

                if (thisIncludedSchemasLength > otherIncludedSchemasLength)
                    return 1;

                if (otherIncludedSchemasLength > thisIncludedSchemasLength)
                    return -1;

                // Array.Sort reorders the caller's own arrays in place, on both this instance and
                // the other one, so after a comparison IncludedSchemas no longer keeps the order
                // it was assigned or loaded in.
                Array.Sort(this.m_vIncludedSchemas);
                Array.Sort(other.m_vIncludedSchemas);

                for (int i = 0; i < thisIncludedSchemasLength; i++)
                {
                    result = String.Compare(this.m_vIncludedSchemas[i],
                        other.m_vIncludedSchemas[i],
                        StringComparison.InvariantCultureIgnoreCase);

                    if (result != 0)
                        return result;
                }

            }
            #endregion

            #region Compare ExcudedSchemas
            if (this.m_vExcludedSchemas == null)
            {
                if (other.m_vExcludedSchemas != null)
                    return -1;
                else
                    result = 0;
            }
            else
            {
                if (other.m_vExcludedSchemas == null)
                    return 1;

                int thisExcludedSchemasLength = this.m_vExcludedSchemas.Length;
                int otherExcludedSchemasLength = other.m_vExcludedSchemas.Length;

                if (thisExcludedSchemasLength > otherExcludedSchemasLength)
                    return 1;

                if (otherExcludedSchemasLength > thisExcludedSchemasLength)
                    return -1;

                // As with the included schemas, both ExcludedSchemas arrays are sorted in place.
                // The element comparison below ignores case, but a culture-sensitive sort that
                // does not ignore case can place equal names of different case apart, so the order
                // in which the pair is compared can matter.
                Array.Sort(this.m_vExcludedSchemas);
                Array.Sort(other.m_vExcludedSchemas);

                for (int i = 0; i < thisExcludedSchemasLength; i++)
                {
                    result = String.Compare(this.m_vExcludedSchemas[i],
                        other.m_vExcludedSchemas[i],
                        StringComparison.InvariantCultureIgnoreCase);

                    if (result != 0)
                        return result;
                }
            }
            #endregion

            return result;
        }
        #endregion

        private static char[] s_vSchemasSplitSeparators = new char[] { ';' };
    }
}
