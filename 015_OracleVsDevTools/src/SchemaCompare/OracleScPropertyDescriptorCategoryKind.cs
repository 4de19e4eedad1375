/*
 * Lists the property categories used by schema compare, one member for each pairing of an object
 * kind with a category, such as a check constraint's basic or status properties. Each member
 * carries an OracleDisplayName attribute whose text comes from a constant in
 * OracleScPropertyDescriptorCategoryStrings, so many members share one display string:
 * CheckConstraintBasic and ClusterIndexBasic both show "Basic". The TypeConverter attribute ties
 * OracleEnumTypeConverter to the enum, so component-model callers asking TypeDescriptor for this
 * type's converter get that class. Only None has an explicit value, and every other member takes
 * the previous member's value plus one.
 */
using System.ComponentModel;
using Oracle.VsDevTools.DDEX2;
    
namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// Because display strings repeat across members, the label shown for a member does not
	/// identify it by itself; code that needs one exact member has to work with the enum value and
	/// not its text.
	/// </summary>
	[TypeConverter(typeof(OracleEnumTypeConverter))]
	enum OracleScPropertyDescriptorCategoryKind
	{
        /// <summary>
        /// None is pinned to zero, which is also the default of an unassigned field of this type,
        /// so a category that was never set reads as None.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatNone)]
		None = 0,
                    /// <summary>
                    /// Values follow declaration order: CheckConstraintBasic is 1,
                    /// CheckConstraintStatus 2 and ClusterIndexBasic 3. Inserting, removing or
                    /// reordering a member renumbers every member after it, which changes any
                    /// integer value that was stored or compared. Each constraint kind pairs Basic
                    /// with Status, except ConstraintColumnBasic, which stands alone.
                    /// </summary>
                    [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            CheckConstraintBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            CheckConstraintStatus,
        /// <summary>
        /// Index kinds split three ways, into Basic, Status and Storage, and the same split repeats
        /// for TableIndex and ViewIndex further down.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            ClusterIndexBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            ClusterIndexStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStorage)]
            ClusterIndexStorage,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            CodeObjectArgumentBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            CodeObjectPlSqlSettingsBasic,
        /// <summary>
        /// Compiler is used by this member and by no other.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatCompiler)]
            CodeObjectPlSqlSettingsCompiler,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            CodeObjectSourceBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            ConstraintColumnBasic,
        /// <summary>
        /// Each of the four trigger kinds (Database, Schema, Table and View) gets the same trio of
        /// Basic, Comments and Streams.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            DatabaseTriggerBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatComments)]
            DatabaseTriggerComments,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStreams)]
            DatabaseTriggerStreams,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            DbLinkBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            ForeignKeyConstraintBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            ForeignKeyConstraintStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            FunctionBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            IndexColumnBasic,
        /// <summary>
        /// IndexColumnSort is the only member shown under Sort.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatSort)]
            IndexColumnSort,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            IndexExpressionBasic,
        /// <summary>
        /// Basic Collections is used only by this member and SchemaBasicCollections.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasicCollections)]
            ObjectModelBasicCollections,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            PackageBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            PackageBodyBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
           PackageMethodBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
           PackageMethodArgumentBasic,            
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            PrimaryKeyConstraintBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            PrimaryKeyConstraintStatus,
        /// <summary>
        /// The ForeignKeyReferencedConstraint pair is declared after PrimaryKeyConstraint rather
        /// than beside the other foreign-key members. Their place in the list sets their values, so
        /// moving them would renumber them and every member between the old and new positions.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            ForeignKeyReferencedConstraintBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            ForeignKeyReferencedConstraintStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            ProcedureBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            RefColumnConstraintBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            RefColumnConstraintStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            RelationalTableBasic,
        /// <summary>
        /// RAC text is used only by RelationalTableRAC and the generic RAC member at the end.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatRAC)]
            RelationalTableRAC,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            RelationalTableStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStorage)]
            RelationalTableStorage,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            RelationalViewBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            RoleBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            SchemaBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasicCollections)]
            SchemaBasicCollections,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            SchemaTriggerBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatComments)]
            SchemaTriggerComments,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStreams)]
            SchemaTriggerStreams,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            SequenceBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
        SynonymBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            TableColumnBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            TableIndexBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            TableIndexStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStorage)]
            TableIndexStorage,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            TableTriggerBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatComments)]
            TableTriggerComments,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStreams)]
            TableTriggerStreams,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            UniqueKeyConstraintBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            UniqueKeyConstraintStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            UserBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            ViewIndexBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            ViewIndexStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStorage)]
            ViewIndexStorage,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            ViewTriggerBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatComments)]
            ViewTriggerComments,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStreams)]
            ViewTriggerStreams,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            WithCheckOptionConstraintBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            WithCheckOptionConstraintStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            WithReadOnlyConstraintBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            WithReadOnlyConstraintStatus,
        /// <summary>
        /// XMLTable, XMLTableColumn, XMLView and XMLViewColumn each have a Basic member and nothing
        /// else.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            XMLTableBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            XMLTableColumnBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            XMLViewBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            XMLViewColumnBasic,
        /// <summary>
        /// Every aggregate-container member uses Basic, and none has a Status or Storage
        /// counterpart.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            IndexesAggregateContainerBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            TableConstraintsAggregateContainerBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            TablesAggregateContainerBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            TriggersAggregateContainerBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            ViewsAggregateContainerBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            IdentityColumnBasic,
        /// <summary>
        /// The IOT members cover Basic, Status and Storage, while IOTTableBasic is declared further
        /// down, after StorageBasic and Storage.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            IOTPropBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            IOTOverFlowBasic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            IOTStatus,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStorage)]
            IOTStorage,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            StorageBasic,
        /// <summary>
        /// Storage has no object-kind prefix, like Basic, RAC and Status below. It shares its
        /// display text with prefixed members such as TableIndexStorage, so both show "Storage".
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStorage)]
            Storage,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            IOTTableBasic,
        /// <summary>
        /// Basic, RAC and Status are the last members, so a new member added after Status takes the
        /// next value without renumbering any existing one.
        /// </summary>
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatBasic)]
            Basic,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatRAC)]
            RAC,
        [OracleDisplayName(OracleScPropertyDescriptorCategoryStrings.c_sCatStatus)]
            Status,
	}
}
