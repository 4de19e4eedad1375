/*
 * Holds the attributes of one argument of an Oracle code object for schema compare and exposes
 * them through one list of property descriptors that all instances share. The static constructor
 * builds that list once, before the class is first used. Each descriptor pairs a display name and
 * a kind with a getter and a setter lambda that cast the target to this class and read or write
 * one property. Instances only keep values in protected fields, and generic code reaches them
 * through the descriptors that GetPropertyDescriptorsEnumerator returns, so instances differ only
 * in their stored values.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Represents the base Oracle schema compare code object argument.
    /// </summary>
    internal abstract class OracleScCodeObjectArgument : OracleScObject
    {
        /// <summary>
        /// Stores the owner of the object.
        /// </summary>
        protected string m_vOwner = null;

        /// <summary>
        /// Stores the object name.
        /// </summary>
        protected string m_vObjectName = null;

        /// <summary>
        /// Stores the position.
        /// </summary>
        protected decimal m_vPosition = decimal.Zero;

        /// <summary>
        /// Stores the sequence.
        /// </summary>
        protected decimal m_vSequence = decimal.Zero;

        /// <summary>
        /// Stores the data level.
        /// </summary>
        protected decimal m_vDataLevel = decimal.Zero;

        /// <summary>
        /// Stores the data type.
        /// </summary>
        protected string m_vDataType = null;

        /// <summary>
        /// Stores the defaulted.
        /// </summary>
        protected string m_vDefaulted = null;

        /// <summary>
        /// Stores the default value.
        /// </summary>
        protected string m_vDefaultValue = null;

        /// <summary>
        /// Stores the default length.
        /// </summary>
        protected decimal? m_vDefaultLength = null;

        /// <summary>
        /// Stores the in out.
        /// </summary>
        protected string m_vInOut = null;

        /// <summary>
        /// Stores the data length.
        /// </summary>
        protected decimal? m_vDataLength = null;

        /// <summary>
        /// Stores the data precision.
        /// </summary>
        protected decimal? m_vDataPrecision = null;

        /// <summary>
        /// Stores the data scale.
        /// </summary>
        protected decimal? m_vDataScale = null;

        /// <summary>
        /// Stores the radix.
        /// </summary>
        protected decimal? m_vRadix = null;

        /// <summary>
        /// Stores the character set name.
        /// </summary>
        protected string m_vCharacterSetName = null;

        /// <summary>
        /// Stores the type owner.
        /// </summary>
        protected string m_vTypeOwner = null;

        /// <summary>
        /// Stores the type name.
        /// </summary>
        protected string m_vTypeName = null;

        /// <summary>
        /// Stores the type subname.
        /// </summary>
        protected string m_vTypeSubname = null;

        /// <summary>
        /// Stores the type link.
        /// </summary>
        protected string m_vTypeLink = null;

        /// <summary>
        /// Stores the PLS type.
        /// </summary>
        protected string m_vPlsType = null;

        /// <summary>
        /// Stores the character length.
        /// </summary>
        protected decimal? m_vCharacterLength = null;

        /// <summary>
        /// Stores the char used.
        /// </summary>
        protected string m_vCharUsed = null;

        /// <summary>
        /// Collections of <see cref="OracleScCodeObjectArgument"/> property descriptors.
        /// </summary>
        private static OracleScPropertyDescriptorCollections s_vPropertyDescriptorCollections;

        /// <summary>
        /// Initializes static data of the <see cref="OracleScCodeObjectArgument"/> class.
        /// </summary>
        static OracleScCodeObjectArgument()
        {
            // The collection object is created first, but its descriptor list is filled in only at
            // the end of this constructor, after every descriptor has been added to the local
            // list.
            s_vPropertyDescriptorCollections = new OracleScPropertyDescriptorCollections();

            // Every descriptor below is placed in this one "Basic" category, so this class has no
            // other category.
            OracleScPropertyDescriptorCategory objBasicCategory = new OracleScPropertyDescriptorCategory(
                "Basic", OracleScPropertyDescriptorCategoryKind.CodeObjectArgumentBasic);

            // The category's StateFlags are set once here, before any descriptor is attached, and
            // all descriptors below share this same category instance.
            objBasicCategory.StateFlags = 4u;

            // The descriptors are built in this local list, and the order of the Add calls becomes
            // the order callers enumerate. The list stays local, so nothing outside this
            // constructor can change it after it is wrapped.
            System.Collections.Generic.List<IOracleScObjectGenericPropertyDescriptor> vAllDescriptors =
                new System.Collections.Generic.List<IOracleScObjectGenericPropertyDescriptor>();

            // This one variable is reused for each descriptor in turn. Each block sets Category
            // and calls Add before the next assignment overwrites it.
            IOracleScObjectGenericPropertyDescriptor objDescriptor;

            // In each descriptor the getter and setter use "as" to cast the target. If the target
            // is not an OracleScCodeObjectArgument (or a subclass), the cast gives null and the
            // member access throws NullReferenceException, so callers must pass only instances of
            // this class.
            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Owner",
                OracleScPropertyDescriptorKind.CodeObjectArgumentOwner,
                (x) => (x as OracleScCodeObjectArgument).Owner,
                (x, s) => (x as OracleScCodeObjectArgument).Owner = s, string.Empty,
                0u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 11000);
            // Each descriptor must get its Category before it is added. The same category object
            // is shared by reference, so a later change to it affects every descriptor.
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            // The trailing integers decrease by 100 from descriptor to descriptor, from 11000 for
            // Owner down to 9000 for Char Used. A new descriptor inserted between two others needs
            // a value that keeps this order.
            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Object Name",
                OracleScPropertyDescriptorKind.CodeObjectArgumentObjectName,
                (x) => (x as OracleScCodeObjectArgument).ObjectName,
                (x, s) => (x as OracleScCodeObjectArgument).ObjectName = s, string.Empty,
                16u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10900);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            // Name is not declared in this class; the lambdas read and write the Name member this
            // class inherits. This is the only string descriptor whose fifth argument is "RETURN
            // VALUE" rather than string.Empty.
            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Name",
                OracleScPropertyDescriptorKind.CodeObjectArgumentName,
                (x) => (x as OracleScCodeObjectArgument).Name,
                (x, s) => (x as OracleScCodeObjectArgument).Name = s, "RETURN VALUE",
                3u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10800);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            // Position is the only non-nullable decimal exposed here. It therefore uses the plain
            // decimal comparer and a zero default, matching the field's initial decimal.Zero.
            objDescriptor = new OracleScObjectValuePropertyDescriptor<decimal>("Position",
                OracleScPropertyDescriptorKind.CodeObjectArgumentPosition,
                (x) => (x as OracleScCodeObjectArgument).Position,
                (x, d) => (x as OracleScCodeObjectArgument).Position = d,
                new decimal(0),
                13u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalComparer, 10700);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            // String descriptors pass string.Empty as the fifth argument, while their backing
            // fields start at null, so the two values are not the same for a newly created
            // instance.
            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Data Type",
                OracleScPropertyDescriptorKind.CodeObjectArgumentDataType,
                (x) => (x as OracleScCodeObjectArgument).DataType,
                (x, s) => (x as OracleScCodeObjectArgument).DataType = s, string.Empty,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10600);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Defaulted",
                OracleScPropertyDescriptorKind.CodeObjectArgumentDefaulted,
                (x) => (x as OracleScCodeObjectArgument).Defaulted,
                (x, s) => (x as OracleScCodeObjectArgument).Defaulted = s, string.Empty,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10500);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Default Value",
                OracleScPropertyDescriptorKind.CodeObjectArgumentDefaultValue,
                (x) => (x as OracleScCodeObjectArgument).DefaultValue,
                (x, s) => (x as OracleScCodeObjectArgument).DefaultValue = s, string.Empty,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10400);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            // Nullable decimal descriptors pass null as the fifth argument and use
            // s_vDefaultDecimalNullComparer, so a missing length is kept as null rather than being
            // turned into zero.
            objDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Default Length",
                OracleScPropertyDescriptorKind.CodeObjectArgumentDefaultLength,
                (x) => (x as OracleScCodeObjectArgument).DefaultLength,
                (x, d) => (x as OracleScCodeObjectArgument).DefaultLength = d, null,
                1u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10300);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            // Data Type, Defaulted, Default Value, In/Out and the later data-size descriptors
            // share the flag value 5u, while Default Length, PLS Type, Character Length and Char
            // Used use 1u. Copy the value of the matching neighbour when adding a similar
            // descriptor.
            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("In/Out",
                OracleScPropertyDescriptorKind.CodeObjectArgumentInOut,
                (x) => (x as OracleScCodeObjectArgument).InOut,
                (x, s) => (x as OracleScCodeObjectArgument).InOut = s, string.Empty,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 10200);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Data Length",
                OracleScPropertyDescriptorKind.CodeObjectArgumentDataLength,
                (x) => (x as OracleScCodeObjectArgument).DataLength,
                (x, d) => (x as OracleScCodeObjectArgument).DataLength = d, null,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10100);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Data Precision",
                OracleScPropertyDescriptorKind.CodeObjectArgumentDataPrecision,
                (x) => (x as OracleScCodeObjectArgument).DataPrecision,
                (x, d) => (x as OracleScCodeObjectArgument).DataPrecision = d, null,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 10000);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Data Scale",
                OracleScPropertyDescriptorKind.CodeObjectArgumentDataScale,
                (x) => (x as OracleScCodeObjectArgument).DataScale,
                (x, d) => (x as OracleScCodeObjectArgument).DataScale = d, null,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9900);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Radix",
                OracleScPropertyDescriptorKind.CodeObjectArgumentRadix,
                (x) => (x as OracleScCodeObjectArgument).Radix,
                (x, d) => (x as OracleScCodeObjectArgument).Radix = d, null,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9800);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Character Set Name",
                OracleScPropertyDescriptorKind.CodeObjectArgumentCharacterSetName,
                (x) => (x as OracleScCodeObjectArgument).CharacterSetName,
                (x, s) => (x as OracleScCodeObjectArgument).CharacterSetName = s, string.Empty,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9700);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            // Type Owner is the only descriptor built as OracleScOwnerValuePropertyDescriptor
            // instead of OracleScObjectValuePropertyDescriptor. Its arguments otherwise follow the
            // same pattern as the string descriptors around it.
            objDescriptor = new OracleScOwnerValuePropertyDescriptor<string>("Type Owner",
                OracleScPropertyDescriptorKind.CodeObjectArgumentTypeOwner,
                (x) => (x as OracleScCodeObjectArgument).TypeOwner,
                (x, s) => (x as OracleScCodeObjectArgument).TypeOwner = s, string.Empty,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9600);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Type Name",
                OracleScPropertyDescriptorKind.CodeObjectArgumentTypeName,
                (x) => (x as OracleScCodeObjectArgument).TypeName,
                (x, s) => (x as OracleScCodeObjectArgument).TypeName = s, string.Empty,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9500);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Type Subname",
                OracleScPropertyDescriptorKind.CodeObjectArgumentTypeSubname,
                (x) => (x as OracleScCodeObjectArgument).TypeSubname,
                (x, s) => (x as OracleScCodeObjectArgument).TypeSubname = s, string.Empty,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9400);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Type Link",
                OracleScPropertyDescriptorKind.CodeObjectArgumentTypeLink,
                (x) => (x as OracleScCodeObjectArgument).TypeLink,
                (x, s) => (x as OracleScCodeObjectArgument).TypeLink = s, string.Empty,
                5u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9300);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            // The last three descriptors (PLS Type, Character Length, Char Used) use the same flag
            // value 1u as Default Length.
            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("PLS Type",
                OracleScPropertyDescriptorKind.CodeObjectArgumentPLSType,
                (x) => (x as OracleScCodeObjectArgument).PlsType,
                (x, s) => (x as OracleScCodeObjectArgument).PlsType = s, string.Empty,
                1u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9200);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<decimal?>("Character Length",
                OracleScPropertyDescriptorKind.CodeObjectArgumentCharacterLength,
                (x) => (x as OracleScCodeObjectArgument).CharacterLength,
                (x, d) => (x as OracleScCodeObjectArgument).CharacterLength = d, null,
                1u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultDecimalNullComparer, 9100);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            objDescriptor = new OracleScObjectValuePropertyDescriptor<string>("Char Used",
                OracleScPropertyDescriptorKind.CodeObjectArgumentCharUsed,
                (x) => (x as OracleScCodeObjectArgument).CharUsed,
                (x, s) => (x as OracleScCodeObjectArgument).CharUsed = s, string.Empty,
                1u, (uint)OracleScPropertyDescriptorStateFlags.None,
                OracleScPropertyDescriptorComparers.s_vDefaultStringComparer, 9000);
            objDescriptor.Category = objBasicCategory;
            vAllDescriptors.Add(objDescriptor);

            // The shared list is published only after all 21 descriptors are added. The
            // ReadOnlyCollection wraps the local list, and no code keeps a reference to that list,
            // so the published set cannot change afterwards.
            s_vPropertyDescriptorCollections.m_vAllPropertyDescriptors = new System.Collections.ObjectModel.ReadOnlyCollection<IOracleScObjectGenericPropertyDescriptor>(vAllDescriptors);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleScCodeObjectArgument"/> class.
        /// </summary>
        public OracleScCodeObjectArgument()
        {
        }

        /// <summary>
        /// Gets the object's structural type.
        /// </summary>
        public override OracleScObjectStructuralType StructuralType
        {
            // Every argument reports the Simple structural type, whatever values it holds.
            get { return OracleScObjectStructuralType.Simple; }
        }

        /// <summary>
        /// Each property below only reads or writes its protected backing field, with no
        /// validation, trimming or change notification. Null is accepted for every string and
        /// nullable decimal.
        /// </summary>
        public string Owner
        {
            get { return m_vOwner; }
            set { m_vOwner = value; }
        }

        public string ObjectName
        {
            get { return m_vObjectName; }
            set { m_vObjectName = value; }
        }

        /// <summary>
        /// The Position descriptor reads and writes through this property. A value set through
        /// either the descriptor or the property is stored in the same field.
        /// </summary>
        public decimal Position
        {
            get { return m_vPosition; }
            set { m_vPosition = value; }
        }

        /// <summary>
        /// Sequence and DataLevel are stored like the other values, but the static constructor
        /// registers no descriptor for them. Enumerating descriptors therefore never returns these
        /// two values.
        /// </summary>
        public decimal Sequence
        {
            get { return m_vSequence; }
            set { m_vSequence = value; }
        }

        public decimal DataLevel
        {
            get { return m_vDataLevel; }
            set { m_vDataLevel = value; }
        }

        public string DataType
        {
            get { return m_vDataType; }
            set { m_vDataType = value; }
        }

        public string Defaulted
        {
            get { return m_vDefaulted; }
            set { m_vDefaulted = value; }
        }

        public string DefaultValue
        {
            get { return m_vDefaultValue; }
            set { m_vDefaultValue = value; }
        }

        /// <summary>
        /// This nullable decimal and the ones below use null for no value, while non-nullable
        /// Position, Sequence and DataLevel start at zero.
        /// </summary>
        public decimal? DefaultLength
        {
            get { return m_vDefaultLength; }
            set { m_vDefaultLength = value; }
        }

        public string InOut
        {
            get { return m_vInOut; }
            set { m_vInOut = value; }
        }

        public decimal? DataLength
        {
            get { return m_vDataLength; }
            set { m_vDataLength = value; }
        }

        public decimal? DataPrecision
        {
            get { return m_vDataPrecision; }
            set { m_vDataPrecision = value; }
        }

        public decimal? DataScale
        {
            get { return m_vDataScale; }
            set { m_vDataScale = value; }
        }

        public decimal? Radix
        {
            get { return m_vRadix; }
            set { m_vRadix = value; }
        }

        public string CharacterSetName
        {
            get { return m_vCharacterSetName; }
            set { m_vCharacterSetName = value; }
        }

        /// <summary>
        /// The Type Owner descriptor reads and writes through this property, and subclasses can
        /// also set the protected field directly.
        /// </summary>
        public string TypeOwner
        {
            get { return m_vTypeOwner; }
            set { m_vTypeOwner = value; }
        }

        public string TypeName
        {
            get { return m_vTypeName; }
            set { m_vTypeName = value; }
        }

        public string TypeSubname
        {
            get { return m_vTypeSubname; }
            set { m_vTypeSubname = value; }
        }

        public string TypeLink
        {
            get { return m_vTypeLink; }
            set { m_vTypeLink = value; }
        }

        public string PlsType
        {
            get { return m_vPlsType; }
            set { m_vPlsType = value; }
        }

        public decimal? CharacterLength
        {
            get { return m_vCharacterLength; }
            set { m_vCharacterLength = value; }
        }

        /// <summary>
        /// Char Used is the last property the descriptor list reads from. Its field starts at null,
        /// as every string field here does.
        /// </summary>
        public string CharUsed
        {
            get { return m_vCharUsed; }
            set { m_vCharUsed = value; }
        }

        #region IEnumerable Members
        /// <summary>
        /// Gets the enumerator for enumerating property descriptors for this object.
        /// </summary>
        /// <param name="type">Property enumeration type</param>
        /// <param name="flags">Enumeration flags</param>
        /// <returns>An IEnumerator(IOracleScObjectGenericPropertyDescriptor) instance that enumerating
        /// the property descriptors.</returns>
        public override System.Collections.Generic.IEnumerator<IOracleScObjectGenericPropertyDescriptor> GetPropertyDescriptorsEnumerator(
            OracleScPropertyDescriptorType type, OracleScPropertyDescriptorFlags flags)
        {
            // The requested type and flags are forwarded to the collection built in the static
            // constructor. The call does not pass this instance, so every instance gets the same
            // descriptors, and values are read only when a caller invokes a descriptor's getter on
            // a particular object.
            return s_vPropertyDescriptorCollections.GetPropertyDescriptorsEnumerator(type, flags);
        }

        #endregion
    }
}
