/*
 * Models an XML table column for schema comparison. It stores eight string attributes in plain
 * fields behind pass-through properties and uses the inherited Name as a ninth attribute. The
 * static constructor builds one shared, read-only list of nine string value descriptors, all in a
 * single "Basic" category, whose getter and setter delegates go through those properties.
 * GetPropertyDescriptorsEnumerator filters that shared list. PopulateObjectData hands the object
 * to a populator, which fills in the fields.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.ObjectModel;

namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScXMLTableColumn : OracleScObject
    {
        #region Protected members

        /// <summary>
        /// All eight fields start as null, not empty. They stay null until a populator or a
        /// descriptor setter assigns them.
        /// </summary>
        protected string m_vOwner = null;
        protected string m_vTableName = null;
        protected string m_vXMLSchema = null;
        protected string m_vSchemaOwner = null;
        protected string m_vElementName = null;
        protected string m_vStorageType = null;
        protected string m_vAnySchema = null;
        protected string m_vNonSchema = null;

        #endregion Protected members

        #region Type identifiers

        /// <summary>
        /// ObjectType and StructuralType are constants for the type and do not depend on field
        /// values.
        /// </summary>
        public override OracleScObjectType ObjectType
        {
            get
            {
                return OracleScObjectType.XMLTableColumn;
            }
        }

        public override OracleScObjectStructuralType StructuralType
        {
            get
            {
                return OracleScObjectStructuralType.Simple;
            }
        }

        #endregion Type identifiers

        #region Properties

        /// <summary>
        /// Each property below is a direct pass-through to its field. It does no validation, so
        /// null or any other string is stored as given.
        /// </summary>
        public string Owner
        {
            get
            {
                return m_vOwner;
            }

            set
            {
                m_vOwner = value;
            }
        }

        public string TableName
        {
            get
            {
                return m_vTableName;
            }

            set
            {
                m_vTableName = value;
            }
        }

        public string XMLSchema
        {
            get
            {
                return m_vXMLSchema;
            }

            set
            {
                m_vXMLSchema = value;
            }
        }

        public string SchemaOwner
        {
            get
            {
                return m_vSchemaOwner;
            }

            set
            {
                m_vSchemaOwner = value;
            }
        }

        public string ElementName
        {
            get
            {
                return m_vElementName;
            }

            set
            {
                m_vElementName = value;
            }
        }

        public string StorageType
        {
            get
            {
                return m_vStorageType;
            }

            set
            {
                m_vStorageType = value;
            }
        }

        public string AnySchema
        {
            get
            {
                return m_vAnySchema;
            }

            set
            {
                m_vAnySchema = value;
            }
        }

        public string NonSchema
        {
            get
            {
                return m_vNonSchema;
            }

            set
            {
                m_vNonSchema = value;
            }
        }

        #endregion Properties

        #region Static private members

        /// <summary>
        /// Shared by every instance and filled once by the static constructor. The runtime
        /// guarantees that constructor has finished before any instance exists.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();

        #endregion Static private members

        #region Static construction

        static OracleScXMLTableColumn()
        {
            // Only one category is created here, so every descriptor in this type is grouped under
            // Basic.
            OracleScPropertyDescriptorCategory vBasicCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.XMLTableColumnBasic);
            vBasicCategory.StateFlags = 4u;

            List<IOracleScObjectGenericPropertyDescriptor> vDescriptors = new List<IOracleScObjectGenericPropertyDescriptor>();
            IOracleScObjectGenericPropertyDescriptor vDescriptor = null;

            // These delegates cast to OracleScXMLTableColumn rather than a base type, so they work
            // only on objects of this class or a subclass. Any other object becomes null through
            // "as" and throws on access. The trailing ints run from 11000 down to 10200 in steps
            // of 100, following the order in which the descriptors are added.
            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner",
                OracleScPropertyDescriptorKind.XMLTableColumnOwner,
                delegate(IOracleScObject x) { return (x as OracleScXMLTableColumn).Owner; },
                delegate(IOracleScObject x, string s) { (x as OracleScXMLTableColumn).Owner = s; },
                string.Empty,
                0u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                11000);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            // Same pattern as Owner. Only the label, kind, accessors, per-descriptor uint and
            // trailing int differ.
            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Table Name",
                OracleScPropertyDescriptorKind.XMLTableColumnTableName,
                delegate(IOracleScObject x) { return (x as OracleScXMLTableColumn).TableName; },
                delegate(IOracleScObject x, string s) { (x as OracleScXMLTableColumn).TableName = s; },
                string.Empty,
                16u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10900);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            // Name is not declared in this class, so the getter and setter use the member
            // inherited from OracleScObject.
            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name",
                OracleScPropertyDescriptorKind.XMLTableColumnName,
                delegate(IOracleScObject x) { return (x as OracleScXMLTableColumn).Name; },
                delegate(IOracleScObject x, string s) { (x as OracleScXMLTableColumn).Name = s; },
                string.Empty,
                24u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10800);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            // The XML schema attributes start here. The uint argument is set separately for each
            // descriptor: 3 here, 0 for Schema Owner, 5 for Element Name and 1 for each of the
            // last three.
            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("XML Schema",
                OracleScPropertyDescriptorKind.XMLTableColumnXMLSchema,
                delegate(IOracleScObject x) { return (x as OracleScXMLTableColumn).XMLSchema; },
                delegate(IOracleScObject x, string s) { (x as OracleScXMLTableColumn).XMLSchema = s; },
                string.Empty,
                3u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10700);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Schema Owner",
                OracleScPropertyDescriptorKind.XMLTableColumnSchemaOwner,
                delegate(IOracleScObject x) { return (x as OracleScXMLTableColumn).SchemaOwner; },
                delegate(IOracleScObject x, string s) { (x as OracleScXMLTableColumn).SchemaOwner = s; },
                string.Empty,
                0u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10600);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);


            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Element Name",
                OracleScPropertyDescriptorKind.XMLTableColumnElementName,
                delegate(IOracleScObject x) { return (x as OracleScXMLTableColumn).ElementName; },
                delegate(IOracleScObject x, string s) { (x as OracleScXMLTableColumn).ElementName = s; },
                string.Empty,
                5u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10500);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);


            // Storage Type, Any Schema and Non Schema share the same uint value, 1, and differ
            // only in label, kind, accessors and trailing int.
            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Storage Type",
                OracleScPropertyDescriptorKind.XMLTableColumnStorageType,
                delegate(IOracleScObject x) { return (x as OracleScXMLTableColumn).StorageType; },
                delegate(IOracleScObject x, string s) { (x as OracleScXMLTableColumn).StorageType = s; },
                string.Empty,
                1u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10400);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Any Schema",
                OracleScPropertyDescriptorKind.XMLTableColumnAnySchema,
                delegate(IOracleScObject x) { return (x as OracleScXMLTableColumn).AnySchema; },
                delegate(IOracleScObject x, string s) { (x as OracleScXMLTableColumn).AnySchema = s; },
                string.Empty,
                1u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10300);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            vDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Non Schema",
                OracleScPropertyDescriptorKind.XMLTableColumnNonSchema,
                delegate(IOracleScObject x) { return (x as OracleScXMLTableColumn).NonSchema; },
                delegate(IOracleScObject x, string s) { (x as OracleScXMLTableColumn).NonSchema = s; },
                string.Empty,
                1u,
                (uint)(0) << OracleScProperyDescriptorFlagBits.FlagBitsShiftCount,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer,
                10200);
            vDescriptor.Category = vBasicCategory;
            vDescriptors.Add(vDescriptor);

            // The list is local and not changed afterwards, so the read-only wrapper fixes the set
            // and order of the nine descriptors for the life of the process.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vDescriptors);
        }
        #endregion Static construction

        #region Construction

        /// <summary>
        /// Unlike the REF column constraint, no default name is assigned here. Name keeps whatever
        /// the base class gives it.
        /// </summary>
        public OracleScXMLTableColumn()
        {
        }

        #endregion Construction

        #region IOracleScObjectUserInterface Members

        public override IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Inside this method "this" has the static type OracleScXMLTableColumn. The compiler's
        /// overload resolution therefore picks the populator overload for this type, and a subclass
        /// must override the method to reach a more specific overload.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData(this);
        }

        #endregion Public Methods
    }
}
