namespace Oracle.VsDevTools
{
    /// <summary>
    /// The names of the table designer's data tables and of their columns, as the designer's code
    /// reads and writes its rows by them.
    /// </summary>
    public partial class OracleUILTabDesDocData
    {
        internal const string AscColumn = "Asc";
        internal const string BinaryStorageOptionsColumn = "BinaryStorageOptions";
        internal const string BitmapColumn = "Bitmap";
        internal const string BufferPoolColumn = "BufferPool";
        internal const string CheckConditionColumn = "CheckCondition";
        internal const string CnColTable = "ConstraintColumns";
        internal const string ColTable = "Columns";
        internal const string ConTable = "Constraints";
        internal const string CreateAsRefColumn = "CreateAsRef";
        internal const string CreateColumn = "Create";
        internal const string DefaultValueColumn = "DefaultValue";
        internal const string DeferrableColumn = "Deferrable";
        internal const string EnabledColumn = "Enabled";
        internal const string ExpressionColumn = "Expression";
        internal const string FkeyConstraintIdColumn = "FkeyConstraintId";
        internal const string FkeyConstraintNameColumn = "FkeyConstraintName";
        internal const string FkeyIsSelfRefColumn = "FkeyIsSelfRef";
        internal const string FkeyTableColumn = "FkeyTable";
        internal const string FkeyTableOwnerColumn = "FkeyTableOwner";
        internal const string FreeListGroupsColumn = "FreeListGroups";
        internal const string FreeListsColumn = "FreeLists";
        internal const string GeneralTable = "General";
        internal const string IdColumn = "Id";
        internal const string IdentityColColumn = "IdentityCol";
        internal const string IdxColTable = "IndexColumns";
        internal const string IdxTable = "Indexes";
        internal const string IniExtColumn = "InitExt";
        internal const string IniExtUnitColumn = "InitExtUnit";
        internal const string IniTransColumn = "InitTrans";
        internal const string InitiallyColumn = "Initially";
        internal const string IsOIDPrimaryKeyColumn = "IsOIDPrimaryKey";
        internal const string IsOIDSystemGeneratedColumn = "IsOIDSystemGenerated";
        internal const string IsScopedColumn = "IsScoped";
        internal const string LengthColumn = "Length";
        internal const string LengthSemanticsColumn = "LengthSemantics";
        internal const string LoggingColumn = "Logging";
        internal const string MaxExtColumn = "MaxExt";
        internal const string MaxTransColumn = "MaxTrans";
        internal const string MinExtColumn = "MinExt";
        internal const string NameColumn = "Name";
        internal const string NewNameColumn = "NewName";
        internal const string NextExtColumn = "NextExt";
        internal const string NextExtUnitColumn = "NextExtUnit";
        internal const string NotNullColumn = "NotNull";
        internal const string ObjectSubstitutableColumn = "SubstitutableAtAllLevels";
        internal const string ObjectTabObjectTypeColumn = "ObjectType";
        internal const string ObjectTabObjectTypeOwnerColumn = "ObjectTypeOwner";
        internal const string OnDeleteColumn = "OnDelete";
        internal const string OrderColumn = "Order";
        internal const string PctFreeColumn = "PctFree";
        internal const string PctIncColumn = "PctInc";
        internal const string PctUsedColumn = "PctUsed";
        internal const string PrecisionColumn = "Precision";
        internal const string ReverseColumn = "Reverse";
        internal const string ScaleColumn = "Scale";
        internal const string SchemaColumn = "Schema";
        internal const string ScopeTableColumn = "ScopeTable";
        internal const string ScopeTableOwnerColumn = "ScopeTableOwner";
        internal const string StoreAsColumn = "StoreAs";
        internal const string TabTypeColumn = "Type";
        internal const string TablespaceColumn = "Tablespace";
        internal const string TypeColumn = "Type";
        internal const string UDTypeColumn = "UserDefinedType";
        internal const string UDTypeOwnerColumn = "UserDefinedTypeOwner";
        internal const string UniqueColumn = "Unique";
        internal const string UsingIndexIdColumn = "UsingIndexId";
        internal const string ValidatedColumn = "Validated";
        internal const string WithRowIdColumn = "WithRowId";
        internal const string XmlRootElementColumn = "XmlRootElement";
        internal const string XmlSchemaColumn = "XmlSchema";
        internal const string XmlSchemaOwnerColumn = "XmlSchemaOwner";
        internal const string XmlUseSchemaColumn = "XmlUseSchema";
    }
}
