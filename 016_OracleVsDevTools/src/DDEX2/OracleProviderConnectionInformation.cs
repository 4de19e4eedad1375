/*
 * Stores the settings of one saved connection in the Windows registry and reads them back. The
 * subkey name is derived from the connection identifier when the connection string is set, or
 * taken as given when loading. SaveToRegistry replaces that whole subkey, writing scalar values
 * plus numbered child keys for the included or excluded schema list. LoadFromRegistry rebuilds the
 * fields from the same layout, so the two methods must stay in step with the name constants at the
 * bottom. CompareTo gives a full ordering over the filter-related fields, and Clone copies
 * everything, including the registry key name.
 */
using System;

using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Interop;



namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// This class will hold all the information that holds visual connections
    /// and will be saved in the registry.
    /// </summary>
    internal class OracleProviderConnectionInformation : ICloneable, IComparable<OracleProviderConnectionInformation>
    {
        #region Construction
        public OracleProviderConnectionInformation() { }
        #endregion

        #region FIELDS
        private int             m_vDebugOrder = 0;
        private bool            m_vDisplayFiltersPublicSynonyms = false;
        /// <summary>
        /// Starts true and is copied by Clone, but CompareTo ignores it and neither registry method
        /// reads or writes it.
        /// </summary>
        private bool            m_vFiltersStateCorrect = true;
        private bool            m_vIntegratedSecurity = false;
        private string          m_vConnectionName = String.Empty;
        private string          m_vConnectionDisplayName = String.Empty;
        private string          m_vConnectionString = String.Empty;
        /// <summary>
        /// Null means no list was set. When both lists are set, only the included list is saved,
        /// though CompareTo and Clone use both.
        /// </summary>
        private string[]        m_vIncludedSchemas = null;
        private string[]        m_vExcludedSchemas = null;

        /// <summary>
        /// Name of this connection's registry subkey. While it is null or empty, SaveToRegistry and
        /// RemoveFromRegistry do nothing.
        /// </summary>
        private string m_vRegistryKeyID = null;
        #endregion

        #region PUBLIC

        #region Properties

        public int DebugOrder
        {
            get { return m_vDebugOrder; }
            set { m_vDebugOrder = value; }
        }

        public bool DisplayFiltersPublicSynonyms
        {
            get { return m_vDisplayFiltersPublicSynonyms; }
            set { m_vDisplayFiltersPublicSynonyms = value; }
        }
        public string ConnectionName
        {
            get { return m_vConnectionName; }
            set { m_vConnectionName = value; }
        }
        public string ConnectionDisplayName
        {
            get { return m_vConnectionDisplayName; }
            set { m_vConnectionDisplayName = value; }
        }
        public string[] ExcludedSchemas
        {
            get { return m_vExcludedSchemas; }
            set { m_vExcludedSchemas = value; }
        }
        public string[] IncludedSchemas
        {
            get { return m_vIncludedSchemas; }
            set { m_vIncludedSchemas = value; }
        }

        public bool FiltersStateCorrect
        {
            get { return m_vFiltersStateCorrect; }
            set { m_vFiltersStateCorrect = value; }
        }

        public bool IntegratedSecurity
        {
            get { return m_vIntegratedSecurity; }
            set { m_vIntegratedSecurity = value; }
        }

        public string ConnectionString
        {
            get { return m_vConnectionString; }
            set 
            {
                // The key name is recomputed only when the string actually changes. Assigning
                // String.Empty to a new instance matches the initial value, so the key name stays
                // null and nothing will be saved.
                if (String.Compare(value, m_vConnectionString) != 0)
                {
                    m_vConnectionString = value;
                    OracleProviderConnectionProperties lConnectionPropertiesWrapper = new OracleProviderConnectionProperties(value);
                    // Example: an identifier whose hash code is 255 yields Connection_FF. A
                    // negative hash is formatted as its unsigned bit pattern, so -1 yields
                    // Connection_FFFFFFFF.
                    m_vRegistryKeyID = "Connection_" + (string.Format("{0:X}", lConnectionPropertiesWrapper.ConnectionPropertiesAccessor.Identifier.GetHashCode()));
                }
            }
        }

        #endregion

        #region Saving and Loading from registry
        /// <summary>
        /// A missing subkey returns early and leaves every field as it was. Otherwise the subkey
        /// name becomes the key name directly, without being recomputed from the stored connection
        /// string.
        /// </summary>
        public void LoadFromRegistry(RegistryKey key, string subkeyName)
        {
            using (RegistryKey thisIdentifiersKey = key.OpenSubKey(subkeyName))
            {
                if (thisIdentifiersKey == null)
                {
                    return;
                }

                m_vRegistryKeyID = subkeyName;
                // Absent values fall back to empty strings, false and zero. SetValue wrote the
                // Boolean values as text such as True, which Boolean.Parse reads back; the debug
                // order is a DWord. ConnectionDisplayName is neither read here nor written on
                // save.
                m_vConnectionString = thisIdentifiersKey.GetValue(OracleProviderConnectionInformation.s_vConnectionStringName, String.Empty).ToString();
                m_vConnectionName = thisIdentifiersKey.GetValue(OracleProviderConnectionInformation.s_vConnectionNameName, String.Empty).ToString();
                m_vDisplayFiltersPublicSynonyms = Boolean.Parse(thisIdentifiersKey.GetValue(OracleProviderConnectionInformation.s_vIncludePublicSynonymsStringName, false).ToString());
                m_vIntegratedSecurity = Boolean.Parse(thisIdentifiersKey.GetValue(OracleProviderConnectionInformation.s_vIntegratedSecurityStringName, false).ToString());
                m_vDebugOrder = Convert.ToInt32(thisIdentifiersKey.GetValue(OracleProviderConnectionInformation.s_vDebugOrder, 0));

                // Each numbered child key under the excluded list holds one Schema value. The
                // array is sized to the child-key count, and a child that cannot be opened leaves
                // its slot null.
                m_vExcludedSchemas = null;
                RegistryKey lExcludedSubkey = thisIdentifiersKey.OpenSubKey(OracleProviderConnectionInformation.s_vExcludedSchemasStringName);
                string[] lSchemas = null;
                if (lExcludedSubkey != null)
                {
                    RegistryKey lThisSchemaKey = null;
                    string lSchemaValue = null;
                    string[] lSchemaString = lExcludedSubkey.GetSubKeyNames();
                    if (lSchemaString != null && lSchemaString.Length > 0)
                    {
                        lSchemas = new string[lSchemaString.Length];
                        for (int i = 0; i < lSchemaString.Length; i++)
                        {
                            lThisSchemaKey = lExcludedSubkey.OpenSubKey(lSchemaString[i]);
                            if (lThisSchemaKey != null)
                            {
                                lSchemaValue = lThisSchemaKey.GetValue(s_vSchemaStringName).ToString();
                                // Names are stored in quotes on save; each value is passed through
                                // ConvertSchemaName before it is kept.
                                lSchemas[i] = OracleUILHelper.ConvertSchemaName(lSchemaValue, true);
                            }
                        }
                    }
                }
                m_vExcludedSchemas = lSchemas;

                // Same layout and rules as the excluded list. A list key with no children leaves
                // the field null rather than an empty array.
                m_vIncludedSchemas = null;
                RegistryKey lIncludedSubkey = thisIdentifiersKey.OpenSubKey(OracleProviderConnectionInformation.s_vIncludedSchemasStringName);
                lSchemas = null;
                if (lIncludedSubkey != null)
                {
                    RegistryKey lThisSchemaKey = null;
                    string lSchemaValue = null;
                    string[] lSchemaString = lIncludedSubkey.GetSubKeyNames();
                    if (lSchemaString != null && lSchemaString.Length > 0)
                    {
                        lSchemas = new string[lSchemaString.Length];
                        for (int i = 0; i < lSchemaString.Length; i++)
                        {
                            lThisSchemaKey = lIncludedSubkey.OpenSubKey(lSchemaString[i]);
                            if (lThisSchemaKey != null)
                            {
                                lSchemaValue = lThisSchemaKey.GetValue(s_vSchemaStringName).ToString();
                                lSchemas[i] = OracleUILHelper.ConvertSchemaName(lSchemaValue, true);
                            }
                        }
                    }
                }
                m_vIncludedSchemas = lSchemas;
            }
        }

        /// <summary>
        /// Rewrites the whole subkey. Values go in as strings except the debug order, and each
        /// schema list becomes numbered child keys.
        /// </summary>
        public void SaveToRegistry(RegistryKey key)
        {
            if (m_vRegistryKeyID == null || m_vRegistryKeyID.Length == 0)
            {
                return;
            }
            
            // Deleting the old tree first removes entries that a shorter list would not overwrite.
            // For example, saving three excluded schemas and then one would otherwise leave child
            // keys 1 and 2 behind. The handle is closed before the delete.
            RegistryKey thisIdentifiersKey = key.OpenSubKey(m_vRegistryKeyID);
            if (thisIdentifiersKey != null)
            {
                thisIdentifiersKey.Close();
                key.DeleteSubKeyTree(m_vRegistryKeyID);
            }
            thisIdentifiersKey = key.CreateSubKey(m_vRegistryKeyID, RegistryKeyPermissionCheck.ReadWriteSubTree);
            try
            {
                thisIdentifiersKey.SetValue(OracleProviderConnectionInformation.s_vConnectionStringName, m_vConnectionString);
                thisIdentifiersKey.SetValue(OracleProviderConnectionInformation.s_vConnectionNameName, m_vConnectionName);
                thisIdentifiersKey.SetValue(OracleProviderConnectionInformation.s_vIncludePublicSynonymsStringName, m_vDisplayFiltersPublicSynonyms);
                thisIdentifiersKey.SetValue(OracleProviderConnectionInformation.s_vIntegratedSecurityStringName, m_vIntegratedSecurity);
                thisIdentifiersKey.SetValue(OracleProviderConnectionInformation.s_vDebugOrder, m_vDebugOrder, RegistryValueKind.DWord);


                // Excluded schemas are written only when there is no included list, so an included
                // list takes precedence on save.
                if (m_vIncludedSchemas == null && m_vExcludedSchemas != null)
                {
                    // The counter starts at -1 and advances only for non-empty names, so child
                    // keys stay contiguous. For example, [A, empty, B] becomes Excluded Schemas\0
                    // holding "A" and Excluded Schemas\1 holding "B", with the quotes stored in
                    // the value.
                    int i = -1;
                    string lThisSchemaKeyString = null;
                    RegistryKey lThisSchemaKey = null;
                    foreach (string lSchemaName in m_vExcludedSchemas)
                    {
                        if (lSchemaName == null || lSchemaName.Length == 0)
                            continue;


                        i++;
                        // The backslash makes CreateSubKey create the list key and the numbered
                        // child beneath it in one call.
                        lThisSchemaKeyString = OracleProviderConnectionInformation.s_vExcludedSchemasStringName + "\\" + i.ToString();
                        lThisSchemaKey = thisIdentifiersKey.CreateSubKey(lThisSchemaKeyString);
                        if (lThisSchemaKey != null)
                        {
                            lThisSchemaKey.SetValue(OracleProviderConnectionInformation.s_vSchemaStringName, '"' + lSchemaName + '"');
                        }
                    }
                }

                if (m_vIncludedSchemas != null)
                {
                    // Numbered the same way as the excluded list, skipping null or empty names.
                    int i = -1;
                    string lThisSchemaKeyString = null;
                    RegistryKey lThisSchemaKey = null;
                    foreach (string lSchemaName in m_vIncludedSchemas)
                    {
                        if (lSchemaName == null || lSchemaName.Length == 0)
                            continue;

                        i++;
                        lThisSchemaKeyString = OracleProviderConnectionInformation.s_vIncludedSchemasStringName + "\\" + i.ToString();
                        lThisSchemaKey = thisIdentifiersKey.CreateSubKey(lThisSchemaKeyString);
                        if (lThisSchemaKey != null)
                        {
                            lThisSchemaKey.SetValue(OracleProviderConnectionInformation.s_vSchemaStringName, '"' + lSchemaName + '"');
                        }
                    }
                }
            }
            finally
            {
                // Disposing in finally releases the subkey even if a SetValue call throws.
                if (thisIdentifiersKey != null)
                {
                    thisIdentifiersKey.Dispose();
                }
            }
        }

        /// <summary>
        /// Any failure, such as the subtree not existing, is swallowed, so callers get no sign of
        /// whether anything was removed.
        /// </summary>
        public void RemoveFromRegistry(RegistryKey key)
        {
            try
            {
                if (m_vRegistryKeyID == null || m_vRegistryKeyID.Length == 0)
                {
                    return;
                }
                key.DeleteSubKeyTree(m_vRegistryKeyID);
            }
            catch { }
        }
        #endregion

        #region Operations
        /// <summary>
        /// Assigns fields directly rather than through the ConnectionString setter. The copy
        /// therefore keeps the same registry key name, and saving it writes over the original's
        /// subkey.
        /// </summary>
        public object Clone()
        {
            OracleProviderConnectionInformation lClonee = new OracleProviderConnectionInformation();
            lClonee.m_vDisplayFiltersPublicSynonyms = this.m_vDisplayFiltersPublicSynonyms;
            lClonee.m_vFiltersStateCorrect = this.m_vFiltersStateCorrect;
            lClonee.m_vIntegratedSecurity = this.m_vIntegratedSecurity;
            if (m_vConnectionName != null)
            {
                lClonee.m_vConnectionName = (string)this.m_vConnectionName.Clone();
            }

            if (m_vConnectionDisplayName != null)
            {
                lClonee.m_vConnectionDisplayName = (string)this.m_vConnectionDisplayName.Clone();
            }

            if (m_vIncludedSchemas != null)
            {
                lClonee.m_vIncludedSchemas = (string[])this.m_vIncludedSchemas.Clone();
            }
            if (m_vExcludedSchemas != null)
            {
                lClonee.m_vExcludedSchemas = (string[])this.m_vExcludedSchemas.Clone();
            }

            lClonee.m_vConnectionString = (string)this.m_vConnectionString.Clone();
            lClonee.m_vDebugOrder = this.m_vDebugOrder;
            lClonee.m_vRegistryKeyID = this.m_vRegistryKeyID;

            return lClonee;
        }

        /// <summary>
        /// Orders first by the public-synonym flag (false first), then by integrated security
        /// (false first), then by connection name, then by the included and excluded lists. Debug
        /// order, display name and connection string play no part.
        /// </summary>
        public int CompareTo(OracleProviderConnectionInformation other)
        {
            int iResult = 0;

            //
            // If needed for sorting, let's do this completely
            //

            // Here for sure we want to compare in the proper order
            if (other == null)
            {
                // A null other sorts before this instance.
                return 1;
            }
            if (m_vDisplayFiltersPublicSynonyms != other.m_vDisplayFiltersPublicSynonyms)
            {
                if (m_vDisplayFiltersPublicSynonyms == true)
                {
                    return 1;
                }
                return -1;
            }

            if (m_vIntegratedSecurity != other.m_vIntegratedSecurity)
            {
                if (m_vIntegratedSecurity == true)
                {
                    return 1;
                }
                return -1;
            }

            // This comparison is culture-invariant and case-sensitive, unlike the schema
            // comparisons below, which ignore case.
            iResult = String.Compare(m_vConnectionName, other.m_vConnectionName, StringComparison.InvariantCulture);
            if (iResult != 0)
            {
                return iResult;
            }
            // A null list sorts before a non-null one and a shorter list before a longer one.
            // Equal-length lists are compared element by element after sorting.
            if (m_vIncludedSchemas == null)
            {
                if (other.m_vIncludedSchemas != null)
                {
                    return -1;
                }
            }
            else
            {
                if (other.m_vIncludedSchemas == null)
                {
                    return 1;
                }
                int iSchemasThis = m_vIncludedSchemas.Length;
                int iSchemasOther = other.m_vIncludedSchemas.Length;
                if (iSchemasThis > iSchemasOther)
                {
                    return 1;
                }
                else if (iSchemasOther > iSchemasThis)
                {
                    return -1;
                }
                //
                // From now on let's assume both are sorted
                //
                Array.Sort(m_vIncludedSchemas);
                // Both arrays are sorted in place, so comparing reorders the stored lists of this
                // instance and of the other one. Example: [b, A] against [a, B] sorts to [A, b]
                // and [a, B], which match when case is ignored, so the comparison moves on to the
                // excluded lists.
                Array.Sort(other.m_vIncludedSchemas);
                for (int i = 0; i < iSchemasThis; i++)
                {
                    iResult = String.Compare(m_vIncludedSchemas[i], other.m_vIncludedSchemas[i], StringComparison.InvariantCultureIgnoreCase);
                    if (iResult != 0)
                    {
                        return iResult;
                    }
                }
            }
            if (m_vExcludedSchemas == null)
            {
                if (other.m_vExcludedSchemas != null)
                {
                    return -1;
                }
            }
            else
            {
                if (other.m_vExcludedSchemas == null)
                {
                    return 1;
                }
                int iSchemasThis = m_vExcludedSchemas.Length;
                int iSchemasOther = other.m_vExcludedSchemas.Length;
                if (iSchemasThis > iSchemasOther)
                {
                    return 1;
                }
                else if (iSchemasOther > iSchemasThis)
                {
                    return -1;
                }
                //
                // From now on let's assume both are sorted
                //
                Array.Sort(m_vExcludedSchemas);
                // Same in-place sorting side effect as for the included lists.
                Array.Sort(other.m_vExcludedSchemas);
                for (int i = 0; i < iSchemasThis; i++)
                {
                    iResult = String.Compare(m_vExcludedSchemas[i], other.m_vExcludedSchemas[i],StringComparison.InvariantCultureIgnoreCase);
                    if (iResult != 0)
                    {
                        return iResult;
                    }
                }
            }
            // Reaching here means every compared field matched, so the result is zero.
            return iResult;
        }
        #endregion

        #endregion

        #region PRIVATE
        #region CONSTANTS
        private static char[] s_vSchemasSplitSeparators = new char[] { ';' };
        /// <summary>
        /// Registry subkey and value names shared by SaveToRegistry and LoadFromRegistry; renaming
        /// one stops previously saved data from being read.
        /// </summary>
        private const string s_vIncludedSchemasStringName = "Included Schemas";
        private const string s_vExcludedSchemasStringName = "Excluded Schemas";
        private const string s_vConnectionStringName = "Connection String";
        private const string s_vIncludePublicSynonymsStringName = "Include Public Synonyms";
        private const string s_vIntegratedSecurityStringName = "Integrated Security";
        private const string s_vDebugOrder = "Debug Order";
        private const string s_vSchemaStringName = "Schema";
        private const string s_vConnectionNameName = "Connection Name";
        #endregion

        #endregion
    }
}
