using System;
using Microsoft.Win32;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// The use case scenario for this section of code is 
    /// this class is a memory repesentation of the connection
    /// data source. Therefore, it serves as a wraper around a connection
    /// object. It serializes the information to/from storage through
    /// its methods and based on the property values.
    /// </summary>
    internal class OracleProviderConnectionInformation : ICloneable, IComparable<OracleProviderConnectionInformation>
    {
        private const string s_vIncludedSchemasStringName = "Included Schemas";
        private const string s_vExcludedSchemasStringName = "Excluded Schemas";
        private const string s_vConnectionStringName = "Connection String";
        private const string s_vIncludePublicSynonymsStringName = "Include Public Synonyms";
        private const string s_vIntegratedSecurityStringName = "Integrated Security";
        private const string s_vDebugOrder = "Debug Order";
        private const string s_vSchemaStringName = "Schema";
        private const string s_vConnectionNameName = "Connection Name";

        private int m_vDebugOrder = 0;
        /// 
        /// Gets or sets the debug order of the data connection.
        /// This describes the connection's position in debugger  
        /// query lists.
        /// 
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
        /// 
        /// Gets or sets the display filters public synonyms property.
        /// This describes whether public synonyms should be part of the result.
        /// 
        private bool m_vDisplayFiltersPublicSynonyms = false;
        /// 
        /// Gets or sets the visible public synonyms condition for a query.
        /// Allows for visibility of public synonyms according to the property's value.
        /// If the property is "true", public synonyms are included in the result set.
        /// If the property is "false", public synonyms are not included in the result set.
        /// 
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
        /// 
        /// Gets or sets whether the connection uses
        /// integrated security.
        /// 
        private bool m_vIntegratedSecurity = false;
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
        /// 
        /// Gets or sets the connection name property.
        /// Specifies a string name for the connection
        /// used in the query.
        /// 
        private string m_vConnectionName = string.Empty;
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
        /// 
        /// Gets or sets the connection display name property.
        /// This property is what shows in the e.g Server Explorer.
        /// 
        private string m_vConnectionDisplayName = null;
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
        /// 
        /// Gets or sets the Excluded Schemas. 
        /// Specifies a string collection of schemas that should be excluded from the
        /// column query.
        /// 
        private string[] m_vExcludedSchemas = null;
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
        /// 
        /// Gets or sets the Included Schemas. 
        /// Specifies a string collection of schemas that should be included in the
        /// column query.
        /// 
        private string[] m_vIncludedSchemas = null;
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
        /// 
        /// Gets or sets the Final Connection's State in the Interface (i.e. ConnectionUI). 
        /// Specifies whether or not the Schema Information is valid in the ConnectionUI.
        /// 
        private bool m_vFiltersStateCorrect = true;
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
        /// 
        /// Identifier of the registry subkey that holds this connection.
        /// 
        private string m_vRegistryKeyID;
        /// 
        /// Gets or sets the connection string value for this data source.
        /// The connection string value is used in the query object to
        /// connect and execute the query.
        /// 
        private string m_vConnectionString = string.Empty;
        public string ConnectionString
        {
            get
            {
                return m_vConnectionString;
            }             
            set
            {
                // Ordinal comparison of the new and old value; a null value against the initial
                // empty string counts as a change and is passed on to the properties constructor.
                if (String.Compare(value, m_vConnectionString) != 0)
                {
                    m_vConnectionString = value;                    
                    // The registry subkey name follows the connection's identifier, so changing
                    // the connection string moves where SaveToRegistry writes; the hash is
                    // formatted in hex, e.g. a hash of 255 gives "Connection_FF". Setting the same
                    // string again keeps the current key.
                    m_vRegistryKeyID = string.Format("Connection_{0:X}",
                        new OracleProviderConnectionProperties(value).ConnectionPropertiesAccessor.Identifier.GetHashCode());
                }
            }
        }        
        private static char[] s_vSchemasSplitSeparators = new char[] { ';' };

        /// 
        /// Creates an empty connection information instance.
        /// 
        public OracleProviderConnectionInformation()
        {
        }
        /// 
        /// This method is used to laod the connnetion data source
        /// information from the registry, using the specified subkeys.
        /// 
        /// The registry key to load from.
        /// The subKeyName to find and read in.
        public void LoadFromRegistry(RegistryKey key, string subkeyName)
        {            
            using (RegistryKey subKey = key.OpenSubKey(subkeyName))
            {
                if (subKey != null)
                {
                    // Loading adopts the subkey name as the key identifier, so a later save
                    // overwrites the same subkey even if the connection string would hash
                    // differently.
                    m_vRegistryKeyID = subkeyName;
                    m_vConnectionString = subKey.GetValue(s_vConnectionStringName, string.Empty).ToString();
                    m_vConnectionName = subKey.GetValue(s_vConnectionNameName, string.Empty).ToString();
                    // The boolean is stored by SetValue as its text form "True" or "False", which
                    // Boolean.Parse reads back; any other stored text makes Parse throw.
                    m_vDisplayFiltersPublicSynonyms = Boolean.Parse(subKey.GetValue(s_vIncludePublicSynonymsStringName, false).ToString());
                    m_vIntegratedSecurity = Boolean.Parse(subKey.GetValue(s_vIntegratedSecurityStringName, false).ToString());
                    // Missing value defaults to zero, the same as a new instance.
                    m_vDebugOrder = Convert.ToInt32(subKey.GetValue(s_vDebugOrder, 0));
                    //load the schemas for the column query and 
                    //put them into the excluded schemas list.                   
                    m_vExcludedSchemas = null;
                    // This subkey handle is not disposed here, unlike the outer one.
                    RegistryKey excludedSchemasKey = subKey.OpenSubKey(s_vExcludedSchemasStringName);
                    string[] excludedSchemas = null;
                    if (excludedSchemasKey != null)
                    {
                        RegistryKey excludedSchemaSubKey = null;
                        string SchemaName = null;
                        //let's get all the subkeynames, if there are any. 
                        string[] subKeyNames = excludedSchemasKey.GetSubKeyNames();
                        if (subKeyNames != null && subKeyNames.Length > 0)
                        {
                            // The array is sized by subkey count, so a child that fails to open
                            // leaves a null slot at its position instead of shrinking the array.
                            excludedSchemas = new string[subKeyNames.Length];
                            for (int nCount = 0; nCount < subKeyNames.Length; nCount++)
                            {
                                excludedSchemaSubKey = excludedSchemasKey.OpenSubKey(subKeyNames[nCount]);
                                if (excludedSchemaSubKey != null)
                                {
                                    //if we found a subkey, add it to the excludedSchemaSubkey list.
                                    SchemaName = excludedSchemaSubKey.GetValue(s_vSchemaStringName).ToString();
                                    // Saved names are wrapped in double quotes, and this
                                    // conversion is applied with the flag set when reading them
                                    // back.
                                    excludedSchemas[nCount] = OracleUILHelper.ConvertSchemaName(SchemaName, true);
                                }
                            }
                        }
                    }
                    //make sure the list that was created, is added to the excluded schemas.
                    m_vExcludedSchemas = excludedSchemas;

                    //load the schemas for the column query and 
                    //put them into the included schemas list.                   
                    m_vIncludedSchemas = null;
                    RegistryKey includedSchemasKey = subKey.OpenSubKey(s_vIncludedSchemasStringName);
                    string[] includedSchemas = null;
                    if (includedSchemasKey != null)
                    {
                        RegistryKey includedSchemaSubKey = null;
                        string SchemaName = null;
                        //let's get all the subkeynames, if there are any.  
                        string[] subKeyNames = includedSchemasKey.GetSubKeyNames();
                        if (subKeyNames != null && subKeyNames.Length > 0)
                        {
                            includedSchemas = new string[subKeyNames.Length];
                            for (int nCount = 0; nCount < subKeyNames.Length; nCount++)
                            {
                                includedSchemaSubKey = includedSchemasKey.OpenSubKey(subKeyNames[nCount]);
                                if (includedSchemaSubKey != null)
                                {
                                    //if we found a subkey, add it to the includedSchemaSubkey list.
                                    SchemaName = includedSchemaSubKey.GetValue(s_vSchemaStringName).ToString();
                                    // Same conversion as for the excluded list, so both lists load
                                    // in the same form.
                                    includedSchemas[nCount] = OracleUILHelper.ConvertSchemaName(SchemaName, true);
                                }
                            }
                        }
                    }
                    //make sure the list that was created, is then added to the included schemas. 
                    m_vIncludedSchemas = includedSchemas;
                }
            }
        }
        /// 
        /// This method is used to save the connnetion data source
        /// information to the registry and save the properties
        /// as a subkey underneath the connection's registry key id. 
        /// 
        /// The registry key to save to.
        public void SaveToRegistry(RegistryKey key)
        {
            // Without an identifier there is no subkey name to write under, so an instance that
            // never had a connection string set or loaded is never saved.
            if (m_vRegistryKeyID == null || m_vRegistryKeyID.Length == 0)
            {
                return;
            }
            //let's save the connection to the registry. 
            //before we actualy save the data, 
            //let's first clean up any old data that 
            //was there, that corresponds to the 
            //subkeyname provided. 
            RegistryKey actualkey = key.OpenSubKey(m_vRegistryKeyID);
            if (actualkey != null)
            {
                actualkey.Close();
                // The old tree is deleted first so schema entries from an earlier, longer list do
                // not linger under the new numbering.
                key.DeleteSubKeyTree(m_vRegistryKeyID);
            }
            //Now, let's create the subkey we need to put all our
            //relevant data into. 
            using (RegistryKey subKey = actualkey = key.CreateSubKey(m_vRegistryKeyID, RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                //let's save the connection's name property.
                subKey.SetValue(s_vConnectionStringName, m_vConnectionString);
                subKey.SetValue(s_vConnectionNameName, m_vConnectionName);
                // Booleans are written as strings, which is the form LoadFromRegistry parses.
                subKey.SetValue(s_vIncludePublicSynonymsStringName, m_vDisplayFiltersPublicSynonyms);
                subKey.SetValue(s_vIntegratedSecurityStringName, m_vIntegratedSecurity);
                // Stored explicitly as a DWORD so Convert.ToInt32 reads it back as a number.
                subKey.SetValue(s_vDebugOrder, m_vDebugOrder, RegistryValueKind.DWord);
                // Excluded schemas are written only when there is no included list; if both are
                // set, only the included list is saved and the excluded one is lost on reload.
                if (m_vIncludedSchemas == null && m_vExcludedSchemas != null)
                {
                    int nCount = -1;
                    string SubKeyName = null;
                    RegistryKey excludedSchemaSubKey = null;
                    foreach (string schemaName in m_vExcludedSchemas)
                    {
                        if (schemaName != null && schemaName.Length > 0)
                        {
                            // The counter advances only for non-empty names, so subkeys are
                            // numbered 0, 1, 2 with no gaps even when the array holds null or
                            // empty entries.
                            nCount++;
                            SubKeyName = s_vExcludedSchemasStringName + "\\" + nCount;
                            excludedSchemaSubKey = subKey.CreateSubKey(SubKeyName);
                            if (excludedSchemaSubKey != null)
                            {
                                // Each name is saved wrapped in double quotes, e.g. HR becomes
                                // "HR".
                                excludedSchemaSubKey.SetValue(s_vSchemaStringName, "\"" + schemaName + "\"");
                            }
                        }
                    }
                }
                if (m_vIncludedSchemas != null)
                {
                    int nCount = -1;
                    string SubKeyName = null;
                    RegistryKey includedSchemaSubKey = null;
                    foreach (string schemaName in m_vIncludedSchemas)
                    {
                        if (schemaName != null && schemaName.Length > 0)
                        {
                            nCount++;
                            SubKeyName = s_vIncludedSchemasStringName + @"\" + nCount;
                            includedSchemaSubKey = subKey.CreateSubKey(SubKeyName);
                            if (includedSchemaSubKey != null)
                            {
                                includedSchemaSubKey.SetValue(s_vSchemaStringName, '\"' + schemaName + '\"');
                            }
                        }
                    }
                }
            }
        }

        /// 
        /// This method is used to remove the connection data source
        /// information from the registry.
        /// 
        /// The registry key to remove from.
        public void RemoveFromRegistry(RegistryKey key)
        {
            // Any failure, including a missing subkey, is swallowed so removal never throws.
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
        /// 
        /// This method is used to implement the IClonable interface.
        /// It will create a clone of the current object, doing a
        /// full deep-copy of this object.
        /// 
        public object Clone()
        {
            // Strings are immutable and string.Clone returns the same instance, so the copy of
            // text fields is by reference; the arrays are new, but their elements are shared.
            OracleProviderConnectionInformation clonedInstance = new OracleProviderConnectionInformation();
            clonedInstance.m_vDisplayFiltersPublicSynonyms = m_vDisplayFiltersPublicSynonyms;
            clonedInstance.m_vFiltersStateCorrect  = m_vFiltersStateCorrect;
            clonedInstance.m_vIntegratedSecurity = m_vIntegratedSecurity;
            if (m_vConnectionName != null)
                clonedInstance.m_vConnectionName = (string)m_vConnectionName.Clone();
            
            if (m_vConnectionDisplayName != null)
                clonedInstance.m_vConnectionDisplayName = (string)m_vConnectionDisplayName.Clone();

            if (m_vIncludedSchemas != null)
                clonedInstance.m_vIncludedSchemas = (string[])m_vIncludedSchemas.Clone();

            if (m_vExcludedSchemas != null)
                clonedInstance.m_vExcludedSchemas = (string[])m_vExcludedSchemas.Clone();

            // No null check here, unlike the other strings; a null connection string makes Clone
            // throw.
            clonedInstance.m_vConnectionString = (string)m_vConnectionString.Clone();
            clonedInstance.m_vDebugOrder = m_vDebugOrder;
            // The field is copied directly so the clone keeps the same registry subkey without
            // recomputing it through the ConnectionString setter.
            clonedInstance.m_vRegistryKeyID = m_vRegistryKeyID;

            return clonedInstance;
        }

        /// 
        /// Method used for the Comparable interface. 
        /// Allows for the sorting of Connection Data Sources in a desired order. 
        /// 
        public int CompareTo(OracleProviderConnectionInformation other)
        {
            int result = 0;

            // Any instance sorts after null.
            if (other == null)
                return 1;

            //sort items using the following priority:
            //1. public synonyms
            //2. integrated security
            //3. connection name
            //4. included schemas
            //5. excluded schemas

            if (m_vDisplayFiltersPublicSynonyms != other.m_vDisplayFiltersPublicSynonyms)
            {
                // An instance showing public synonyms sorts after one that does not; integrated
                // security below follows the same rule.
                if (m_vDisplayFiltersPublicSynonyms == true)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }

            if (m_vIntegratedSecurity != other.m_vIntegratedSecurity)
            {
                if (m_vIntegratedSecurity == true)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }

            // Connection names compare case-sensitively with the invariant culture, while schema
            // names below compare ignoring case.
            result = String.Compare(m_vConnectionName, other.m_vConnectionName, StringComparison.InvariantCulture);
            if (result != 0)
            {
                return result;
            }

            if (m_vIncludedSchemas == null)
            {
                if (other.m_vIncludedSchemas != null)
                {
                    //null is before non-null
                    return -1;
                }
            }
            else
            {
                if (other.m_vIncludedSchemas == null)
                {
                    //non-null is after null
                    return 1;
                }
                else
                {
                    //both are non-null
                    int originalLength = m_vIncludedSchemas.Length;
                    int otherLength = other.m_vIncludedSchemas.Length;

                    //since the list is unsorted and could be in any order, need to sort them before looping.
                    if (originalLength > otherLength)
                    {
                        return 1;
                    }
                    else if (otherLength > originalLength)
                    {
                        return -1;
                    }
                    else
                    {
                        // sorting is required
                        Array.Sort(m_vIncludedSchemas);
                        Array.Sort(other.m_vIncludedSchemas);
                        for (int i = 0; i < originalLength; i++)
                        {
                            result = String.Compare(m_vIncludedSchemas[i], other.m_vIncludedSchemas[i],
                                StringComparison.InvariantCultureIgnoreCase);
                            if (result != 0)
                            {
                                return result;
                            }
                        }
                    }
                }
            }

            if (m_vExcludedSchemas == null)
            {
                if (other.m_vExcludedSchemas != null)
                {
                    //null is before non-null
                    return -1;
                }
            }
            else
            {
                if (other.m_vExcludedSchemas == null)
                {
                    //non-null is after null
                    return 1;
                }
                else
                {
                    //both are non-null
                    int originalLength = m_vExcludedSchemas.Length;
                    int otherLength = other.m_vExcludedSchemas.Length;

                    // since the list is unsorted and could be in any order, need to sort them before looping  
                    if (originalLength > otherLength)
                    {
                        return 1;
                    }
                    else if (otherLength > originalLength)
                    {
                        return -1;
                    }
                    else
                    {
                        // sorting is required
                        Array.Sort(m_vExcludedSchemas);
                        Array.Sort(other.m_vExcludedSchemas);
                        for (int i = 0; i < originalLength; i++)
                        {
                            result = String.Compare(m_vExcludedSchemas[i], other.m_vExcludedSchemas[i],
                                StringComparison.InvariantCultureIgnoreCase);
                            if (result != 0)
                            {
                                return result;
                            }
                        }
                    }
                }
            }
            
            // Zero here means all compared fields are equal; connection string, display name and
            // debug order are not part of the ordering.
            return result;            
        }
    }
}
