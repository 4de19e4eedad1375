using System;
using System.Collections.Generic;
using System.Collections;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// This class represents the comparer used for two OracleConnectionPersistentData objects.
    /// </summary>
    public class OracleConnectionPersistentDataComparer : IComparer<OracleConnectionPersistentData>
    {
        /// <summary>
        /// The static instance of this class.
        /// </summary>
        public static OracleConnectionPersistentDataComparer s_vConnectionPersistentDataComparer = new OracleConnectionPersistentDataComparer();

        /// <summary>
        /// Holds SchemasDifferencesType bits from the most recent Compare call. These fields are
        /// shared by the one static instance, so the values belong to whoever called Compare last.
        /// </summary>
        private int m_vSchemasDifferences;
        /// <summary>
        /// Holds one DisplayPublicSynonymsDifferencesType value from the most recent Compare call.
        /// </summary>
        private int m_vDisplayPublicSynonymsDifferences;

        /// <summary>
        /// Adds the Schemas differences between the two compared values.
        /// </summary>
        public int SchemasDifferences
        {
            get
            {
                return m_vSchemasDifferences;
            } // get
            set
            {
                m_vSchemasDifferences = value;
            } // set
        } // SchemaDifferences

        /// <summary>
        /// Adds the DisplayPublicSynonyms differences between the two compared values.
        /// </summary>
        public int DisplayPublicSynonymsDifferences
        {
            get
            {
                return m_vDisplayPublicSynonymsDifferences;
            } // get
            set
            {
                m_vDisplayPublicSynonymsDifferences = value;
            } // set
        } // DisplayPublicSynonymsDifferences

        /// <summary>
        /// Privte constructor.
        /// </summary>
        private OracleConnectionPersistentDataComparer() { }

        /// <summary>
        /// Flags specifying which data to compare.
        /// </summary>
        [Flags]
        public enum DataToCompare
        {
            /// <summary>
            /// No data to compare.
            /// </summary>
            None = 0,
            /// <summary>
            /// Means to compare tables filters.
            /// </summary>
            TablesFilters = 0x00000002,
            /// <summary>
            /// Means to compare views filters.
            /// </summary>
            ViewsFilters = 0x00000004,
            /// <summary>
            /// Means to compare procedures filters.
            /// </summary>
            ProceduresFilters = 0x00000008,
            /// <summary>
            /// Means to compare functions filters.
            /// </summary>
            FunctionsFilters = 0x00000010,
            /// <summary>
            /// Means to compare packages filters.
            /// </summary>
            PackagesFilters = 0x00000020,
            /// <summary>
            /// Means to compare synonyms filters.
            /// </summary>
            SynonymsFilters = 0x00000040,
            /// <summary>
            /// Means to compare sequences filters.
            /// </summary>
            SequencesFilters = 0x00000080,
            /// <summary>
            /// Means to compare UDTs filters.
            /// </summary>
            UDTsFilters = 0x00000100,
            /// <summary>
            /// Means to compare Java Classes filters.
            /// </summary>
            JavaClassesFilters = 0x00000200,
            /// <summary>
            /// Means to compare Assemblies filters.
            /// </summary>
            AssembliesFilters = 0x00000400,
            /// <summary>
            /// Means to compare XML Schemas filters.
            /// </summary>
            XMLSchemasFilters = 0x00000800,
            /// <summary>
            /// Means to compare Roles filters.
            /// </summary>
            RolesFilters = 0x00001000,
            /// <summary>
            /// Means to compare Users filters.
            /// </summary>
            UsersFilters = 0x00002000,
            /// <summary>
            /// Means to compare Queus filters.
            /// </summary>
            QueuesFilters = 0x00004000,
            /// <summary>
            /// Means to compare Queue Tables filters.
            /// </summary>
            QueueTablesFilters = 0x00008000,
            /// <summary>
            /// Means to compare ADDM Tasks filters.
            /// </summary>
            ADDMTasksFilters = 0x00010000,
            /// <summary>
            /// Means to compare AWR Snapshots filters.
            /// </summary>
            AWRSnapshotsFilters = 0x00020000,
            /// <summary>
            /// Means to compare DisplayPublicSynonyms.
            /// </summary>
            DisplayPublicSynonyms = 0x10000000,
            /// <summary>
            /// Means to compare connection name.
            /// </summary>
            ConnectionName = 0x20000000,
            /// <summary>
            /// Means to compare schemas.
            /// </summary>
            Schemas = 0x40000000,
            /// <summary>
            /// Means to compare visible collections.
            /// </summary>
            VisibleCollections = unchecked((int)0x80000000),
            /// <summary>
            /// Means to compare all data.
            /// </summary>
            All = unchecked((int)0xFFFFFFFF)
        };

        /// <summary>
        /// Says how the schema list changed in the last Compare. Both bits may be set.
        /// </summary>
        [Flags]
        public enum SchemasDifferencesType
        {
            /// <summary>
            /// No changes/
            /// </summary>
            NoChange = 0,
            /// <summary>
            /// Schemas have been removed.
            /// </summary>
            SchemasRemoved = (1 << 0),
            /// <summary>
            /// Schemas have been added.
            /// </summary>
            SchemasAdded = (1 << 1),
        } // enum SchemasDifferencesType

        /// <summary>
        /// Says which way Display Public Synonyms changed in the last Compare.
        /// </summary>
        [Flags]
        public enum DisplayPublicSynonymsDifferencesType
        {
            /// <summary>
            /// No changes.
            /// </summary>
            NoChange = 0,
            /// <summary>
            /// Display Public Synonyms has been enabled.
            /// </summary>
            Enabled = (1 << 0),
            /// <summary>
            /// Display Public Synonyms has been dissabled.
            /// </summary>
            Disabled = (1 << 1)
        } // enum DisplayPublicSynonymsDifferencesType

        /// <summary>
        /// Compares two OracleConnectionPersistentDatas.
        /// </summary>
        /// <param name="x">Data1 to compare.</param>
        /// <param name="y">Data2 to compare.</param>
        /// <returns>The DataToCompare flags that differ, 0 if equal.</returns>
        public int Compare(OracleConnectionPersistentData x, OracleConnectionPersistentData y)
        {
            return Compare(x, y, DataToCompare.All);
        } // Compare

        /// <summary>
        /// Compares two OracleConnectionPersistentDatas.
        /// </summary>
        /// <param name="x">Data1 to compare.</param>
        /// <param name="y">Data2 to compare.</param>
        /// <param name="dc">Data type to compare.</param>
        /// <returns>The DataToCompare flags that differ, 0 if equal.</returns>
        public int Compare(OracleConnectionPersistentData x, OracleConnectionPersistentData y, DataToCompare dc)
        {
            // The detail fields are reset on every call, including when there is nothing to
            // compare.
            m_vDisplayPublicSynonymsDifferences = 0;
            m_vSchemasDifferences = 0;
            if (dc == DataToCompare.None)
            {
                return 0;
            } // if ()

            int ret = 0;
            OracleCategoryFilter categoryFilter = null;
            OracleCategoryFilter newCategoryFilter = null;
            int intOracleFilterCategoryType;

            Array enumArray = Enum.GetValues(typeof(OracleFilterCategoryType));
            foreach (OracleFilterCategoryType categoryType in enumArray)
            {
                if (categoryType != OracleFilterCategoryType.Undefined && categoryType != OracleFilterCategoryType.Connection)
                {
                    // The flag bit for a category is 1 shifted left by the category's enum value.
                    // For example, a category whose value is 1 maps to 0x2, which is
                    // TablesFilters.
                    intOracleFilterCategoryType = 1 << (int)categoryType;
                    if (((int)dc & intOracleFilterCategoryType) != 0)
                    {
                        // Both objects must hold an entry for every category checked here, or the
                        // dictionary lookup throws.
                        categoryFilter = x.CategoryFiltersDictionary[categoryType];
                        newCategoryFilter = y.CategoryFiltersDictionary[categoryType];
                        if(OracleCategoryFilterComparer.s_vCategoryFilterComparer.Compare(categoryFilter, newCategoryFilter)!= 0)
                        {
                            ret |= intOracleFilterCategoryType;
                        } // if ()
                    } // if ()
                } // if ()
                
            } // foreach
 
            // Connection name
            if ((dc & DataToCompare.ConnectionName) != 0 &&
              x.ConnectionDataProperties.ConnectionName != y.ConnectionDataProperties.ConnectionName)
            {
                ret |= (int)DataToCompare.ConnectionName;
            }

            // Schemas
            if ((dc & DataToCompare.Schemas) != 0)
            {
                bool areEqual = true;
                string[] xSchemas = x.ConnectionDataProperties.Schemas;
                string[] ySchemas = y.ConnectionDataProperties.Schemas;
                // Two references to the same array, or two nulls, count as equal.
                if (xSchemas != ySchemas)
                {
                    if (xSchemas != null && ySchemas != null)
                    {
                        // Sort these arrays of strings and compare.
                        Array.Sort(xSchemas);
                        Array.Sort(ySchemas);

                        // Cases...
                        IEnumerator xEnum = xSchemas.GetEnumerator();
                        IEnumerator yEnum = ySchemas.GetEnumerator();

                        bool b1 = true;
                        bool b2 = true;

                        b1 = xEnum.MoveNext();
                        b2 = yEnum.MoveNext();

                        int cmpResult;

                        // This is a merge walk over the two sorted lists. A name found only in x
                        // counts as removed, and a name found only in y counts as added.
                        while (b1 && b2 != false)
                        {
                            cmpResult = string.Compare((string)xEnum.Current, (string)yEnum.Current);
                            if (cmpResult < 0)
                            {
                                // Once both an addition and a removal are seen, the walk stops.
                                // Setting b2 false keeps the leftover check below from adding a
                                // bit that was not found.
                                if ((m_vSchemasDifferences & (int)SchemasDifferencesType.SchemasAdded) != 0)
                                {
                                    b2 = false;
                                    break;
                                }
                                areEqual = false;
                                m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasRemoved;
                                b1 = xEnum.MoveNext();
                            }
                            else if (cmpResult > 0)
                            {
                                if ((m_vSchemasDifferences & (int)SchemasDifferencesType.SchemasRemoved) != 0)
                                {
                                    b1 = false;
                                    break;
                                }
                                areEqual = false;
                                m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasAdded;
                                b2 = yEnum.MoveNext();
                            }
                            else
                            {
                                b1 = xEnum.MoveNext();
                                b2 = yEnum.MoveNext();
                            }
                        } // while ()

                        // Names still left in x after y runs out were removed.
                        if (b1)
                        {
                            // We have left-overs.
                            areEqual = false;
                            m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasRemoved;
                        }
                        if (b2)
                        {
                            // we have left-overs
                            areEqual = false;
                            m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasAdded;
                        }
                    }
                    else if (xSchemas == null)
                    {
                        areEqual = false;
                        m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasAdded;
                    }
                    else
                    {
                        areEqual = false;
                        m_vSchemasDifferences |= (int)SchemasDifferencesType.SchemasRemoved;
                    }
                }

                if (areEqual == false)
                {
                    ret |= (int)DataToCompare.Schemas;
                } // if ()
            } // if ()
            // end Schemas

            // Visible collections
            if ((dc & DataToCompare.VisibleCollections) != 0)
            {

                OracleConnectionNodesVisibility oldCnv = x.ConnectionDataProperties.VisibileCollections;
                OracleConnectionNodesVisibility newCnv = y.ConnectionDataProperties.VisibileCollections;

                if (OracleConnectionNodesVisibility.OracleConnectionNodesVisibilityComparer.s_vConnectionNodesVisibilityComparer.Compare
                  (oldCnv, newCnv) != 0)
                {
                    ret |= (int)DataToCompare.VisibleCollections;
                }

            } // if()

            // DisplayPublicSynonyms
            if ((dc & DataToCompare.DisplayPublicSynonyms) != 0 &&
                    x.ConnectionDataProperties.DisplayPublicSynonyms !=
                    y.ConnectionDataProperties.DisplayPublicSynonyms)
            {
                ret |= (int)DataToCompare.DisplayPublicSynonyms;
                // For example, true in x and false in y means the option was disabled.
                if (x.ConnectionDataProperties.DisplayPublicSynonyms)
                {
                    m_vDisplayPublicSynonymsDifferences = (int)DisplayPublicSynonymsDifferencesType.Disabled;
                }
                else
                {
                    m_vDisplayPublicSynonymsDifferences = (int)DisplayPublicSynonymsDifferencesType.Enabled;
                }
            } // if ()
            // END DisplayPublicSynonyms

            return ret;
        }
    } // class OracleConnectionPersistentDataComparer
} // namespace Oracle.VsDevTools.DDEX
