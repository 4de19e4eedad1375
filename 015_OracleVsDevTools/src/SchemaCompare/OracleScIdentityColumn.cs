/*
 * Models an identity column for schema comparison: owner, table and column names, generation type
 * and sequence options, all held as strings. The static constructor builds, once for the type, a
 * read-only list of three property descriptors for owner, table name and column name, each with
 * getter and setter delegates. GetPropertyDescriptorsEnumerator serves that shared list, and
 * PopulateObjectData hands the object to a populator to fill its properties.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    internal class OracleScIdentityColumn : OracleScObject
    {
        public override OracleScObjectType ObjectType
        {
            get
            {
                return OracleScObjectType.IdentityColumn;
            }
        }
        public override OracleScObjectStructuralType StructuralType
        {
            get
            {
                return OracleScObjectStructuralType.Simple;
            }
        }
        public string Owner
        {
            get;
            set;
        }
        public string TableName
        {
            get;
            set;
        }
        public string ColumnName
        {
            get;
            set;
        }
        /// <summary>
        /// GenerationType and the option properties below get no descriptor, so they live on the
        /// object but never appear in the descriptor list.
        /// </summary>
        public string GenerationType
        {
            get;
            set;
        }
        /// <summary>
        /// Option values keep the text parsed from the identity options string, so numbers stay
        /// strings; a start value is kept as the text 1, for example.
        /// </summary>
        public string StartWith
        {
            get;
            set;
        }
        public string IncrementBy
        {
            get;
            set;
        }
        public string MaxValue
        {
            get;
            set;
        }
        public string MinValue
        {
            get;
            set;
        }
        public string CycleFlag
        {
            get;
            set;
        }
        public string Cache
        {
            get;
            set;
        }
        public string OrderFlag
        {
            get;
            set;
        }
        /// <summary>
        /// Shared by all instances; its descriptor list is assigned once, by the static
        /// constructor.
        /// </summary>
        private static OracleScObject.OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections = new OracleScObject.OracleScPropertyDescriptorCollections();
        static OracleScIdentityColumn()
        {

            OracleScPropertyDescriptorCategory vCategory = new OracleScPropertyDescriptorCategory("Basic", OracleScPropertyDescriptorCategoryKind.IdentityColumnBasic);
            // All three descriptors share this one category object.
            vCategory.StateFlags = 4u;

            System.Collections.Generic.List<IOracleScObjectGenericPropertyDescriptor> list = new System.Collections.Generic.List<IOracleScObjectGenericPropertyDescriptor>();
            IOracleScObjectGenericPropertyDescriptor vPropertyDescriptor;

            // The delegates cast with as, so they expect an OracleScIdentityColumn; any other
            // object gives null, and the property access then throws.
            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Identity Column Owner", OracleScPropertyDescriptorKind.IdentityColumnOwner,
            delegate(IOracleScObject x) { return (x as OracleScIdentityColumn).Owner; },
            delegate(IOracleScObject x, string s) { (x as OracleScIdentityColumn).Owner = s; },
            string.Empty, 0, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
            vPropertyDescriptor.Category = vCategory;
            list.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Identity Column Table Name", OracleScPropertyDescriptorKind.IdentityColumnTableName,
            delegate(IOracleScObject x) { return (x as OracleScIdentityColumn).TableName; },
            delegate(IOracleScObject x, string s) { (x as OracleScIdentityColumn).TableName = s; },
            string.Empty, 24u, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);

            vPropertyDescriptor.Category = vCategory;
            list.Add(vPropertyDescriptor);

            vPropertyDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Identity Column Column Name", OracleScPropertyDescriptorKind.IdentityColumnColumnName,
            delegate(IOracleScObject x) { return (x as OracleScIdentityColumn).ColumnName; },
            delegate(IOracleScObject x, string s) { (x as OracleScIdentityColumn).ColumnName = s; },
            string.Empty, 24u, 0, OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);

            vPropertyDescriptor.Category = vCategory;
            list.Add(vPropertyDescriptor);

            // The read-only wrapper keeps the order Owner, TableName, ColumnName and blocks adding
            // or removing descriptors.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(list);
        }
        public OracleScIdentityColumn()
        {
        }
        /// <summary>
        /// Both filters go straight to the shared collection, so every instance returns the same
        /// descriptors for the same arguments.
        /// </summary>
        public override System.Collections.Generic.IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }
        /// <summary>
        /// Overload resolution picks the populator method that takes OracleScIdentityColumn, so
        /// each populator type decides how this object is filled.
        /// </summary>
        public override void PopulateObjectData(OracleScObjectPopulator populator)
        {
            populator.PopulateObjectData(this);
        }
    }
}
