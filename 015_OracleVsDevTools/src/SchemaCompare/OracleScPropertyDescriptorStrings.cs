/*
 * Fixed label text held as public string constants on a static class, so code names each label
 * instead of repeating the literal. Each value is a const, so it is copied into every referencing
 * assembly at compile time. A changed value reaches another assembly only when that assembly is
 * rebuilt. Default C# string equality is ordinal and case-sensitive, so a match needs the exact
 * text, spaces and capitals included.
 */
using System;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools.SchemaCompare
{
    public static class OracleScPropertyDescriptorStrings
    {
        /// <summary>
        /// The text equals what ToString returns for the None members of
        /// OracleScPropertyDescriptorType and OracleScPropertyDescriptorStateFlags, but nothing
        /// here ties the constant to either enum.
        /// </summary>
        public const string c_sNone = "None";

        /// <summary>
        /// Labels from here to XML Schema are words joined by single spaces; under default
        /// comparison, Action type with a lowercase t would not equal this value.
        /// </summary>
        public const string c_sActionType = "Action Type";
        public const string c_sAdminOption = "Admin Option";
        public const string c_sAfterRow = "After Row";
        public const string c_sAfterStatement = "After Statement";
        public const string c_sAggregate = "Aggregate";
        public const string c_sAnySchema = "Any Schema";
        public const string c_sApplyServerOnly = "Apply Server Only";
        public const string c_sArguments = "Arguments";
        /// <summary>
        /// AuthID has no space, and neither do CCFlags, ColumnID and, further down, XMLColumns; any
        /// lookup by text must use these joined spellings.
        /// </summary>
        public const string c_sAuthID = "AuthID";
        public const string c_sBeforeRow = "Before Row";
        public const string c_sBeforeStatement = "Before Statement";
        public const string c_sCCFlags = "CCFlags";
        public const string c_sCacheSize = "Cache Size";
        public const string c_sCharUsed = "Char Used";
        /// <summary>
        /// Character Column Length, Character Length and Declaration Character Column Length are
        /// three separate values; a Contains test for Character Column Length matches both the
        /// first and the third.
        /// </summary>
        public const string c_sCharacterColumnLength = "Character Column Length";
        public const string c_sCharacterLength = "Character Length";
        public const string c_sCharacterSetName = "Character Set Name";
        public const string c_sClusterName = "Cluster Name";
        public const string c_sCodeType = "Code Type";
        public const string c_sColumnLength = "Column Length";
        public const string c_sColumnName = "Column Name";
        public const string c_sColumnPosition = "Column Position";
        public const string c_sColumnID = "ColumnID";
        public const string c_sColumns = "Columns";
        public const string c_sCompressFor = "Compress For";
        public const string c_sCompression = "Compression";
        public const string c_sConstraintName = "Constraint Name";
        /// <summary>
        /// Constraints differs from Constraint Name only in its ending, and Columns from Column
        /// Name likewise; each plural label is a value of its own, not derived from the singular.
        /// </summary>
        public const string c_sConstraints = "Constraints";
        public const string c_sCrossedition = "Crossedition";
        public const string c_sCycleFlag = "Cycle Flag";
        /// <summary>
        /// Data Default, Default Length, Default Value and Defaulted share words, but none of the
        /// four is a prefix of another, so a StartsWith test on one of them matches only that one
        /// among these.
        /// </summary>
        public const string c_sDataDefault = "Data Default";
        public const string c_sDataLength = "Data Length";
        public const string c_sDataPrecision = "Data Precision";
        public const string c_sDataScale = "Data Scale";
        public const string c_sDataType = "Data Type";
        public const string c_sDataTypeModifier = "Data Type Modifier";
        public const string c_sDataTypeOwner = "Data Type Owner";
        public const string c_sDatabaseLinks = "Database Links";
        public const string c_sDebug = "Debug";
        public const string c_sDeclarationCharacterColumnLength = "Declaration Character Column Length";
        public const string c_sDefaultLength = "Default Length";
        public const string c_sDefaultRole = "Default Role";
        public const string c_sDefaultValue = "Default Value";
        public const string c_sDefaulted = "Defaulted";
        public const string c_sDeferrable = "Deferrable";
        public const string c_sDeferred = "Deferred";
        public const string c_sDeleteRule = "Delete Rule";
        public const string c_sDescend = "Descend";
        public const string c_sDescription = "Description";
        public const string c_sDeterministic = "Deterministic";
        public const string c_sElementName = "Element Name";
        public const string c_sExpression = "Expression";
        /// <summary>
        /// Expression and Expressions differ by one letter; Expressions.StartsWith(Expression) is
        /// true, so a prefix match on the singular also picks up the plural.
        /// </summary>
        public const string c_sExpressions = "Expressions";
        public const string c_sFireOnce = "Fire Once";
        public const string c_sFreelistGroups = "Freelist Groups";
        public const string c_sFreelists = "Freelists";
        public const string c_sFunctions = "Functions";
        public const string c_sGenerated = "Generated";
        public const string c_sHost = "Host";
        /// <summary>
        /// The value holds a literal slash, as does PL/SQL Settings below; no other label in the
        /// class contains one.
        /// </summary>
        public const string c_sInOut = "In/Out";
        public const string c_sIncludeColumn = "Include Column";
        public const string c_sIncrementBy = "Increment By";
        public const string c_sIndexName = "Index Name";
        public const string c_sIndexOwner = "Index Owner";
        public const string c_sIndexType = "Index Type";
        public const string c_sIndexedObject = "Indexed Object";
        public const string c_sIndexes = "Indexes";
        public const string c_sInitialExtent = "Initial Extent";
        public const string c_sInitialTransactions = "Initial Transactions";
        public const string c_sInsteadOfRow = "Instead Of Row";
        public const string c_sInterface = "Interface";
        public const string c_sLastNumber = "Last Number";
        public const string c_sLogging = "Logging";
        public const string c_sMaximumExtents = "Maximum Extents";
        public const string c_sMaximumTransactions = "Maximum Transactions";
        public const string c_sMaximumValue = "Maximum Value";
        public const string c_sMethods = "Methods";
        public const string c_sMinimumExtents = "Minimum Extents";
        public const string c_sMinimumValue = "Minimum Value";
        public const string c_sNLSLengthSemantics = "NLS Length Semantics";
        public const string c_sName = "Name";
        public const string c_sNested = "Nested";
        public const string c_sNestedColumnName = "Nested Column Name";
        public const string c_sNextExtent = "Next Extent";
        public const string c_sNonSchema = "Non Schema";
        public const string c_sNullable = "Nullable";
        public const string c_sOSGranted = "OS Granted";
        public const string c_sObjectName = "Object Name";
        public const string c_sOptimizeLevel = "Optimize Level";
        public const string c_sOrderFlag = "Order Flag";
        public const string c_sOverload = "Overload";
        public const string c_sOwner = "Owner";
        public const string c_sPLSQLSettings = "PL/SQL Settings";
        public const string c_sPLSType = "PLS Type";
        public const string c_sPackageBody = "Package Body";
        public const string c_sPackageName = "Package Name";
        public const string c_sPackages = "Packages";
        public const string c_sParallel = "Parallel";
        public const string c_sPartitioned = "Partitioned";
        public const string c_sPercentageFree = "Percentage Free";
        public const string c_sPercentageIncrease = "Percentage Increase";
        public const string c_sPercentageThreshold = "Percentage Threshold";
        public const string c_sPercentageUsed = "Percentage Used";
        public const string c_sPipelined = "Pipelined";
        public const string c_sPosition = "Position";
        public const string c_sPrefixLength = "Prefix Length";
        public const string c_sProcedures = "Procedures";
        public const string c_sRadix = "Radix";
        public const string c_sReadOnly = "Read Only";
        public const string c_sReferencedConstraintName = "Referenced Constraint Name";
        public const string c_sReferencedTableOwner = "Referenced Table Owner";
        public const string c_sReferencingNames = "Referencing Names";
        public const string c_sRelationalTables = "Relational Tables";
        public const string c_sRelationalViews = "Relational Views";
        public const string c_sRoles = "Roles";
        public const string c_sSchemaName = "Schema Name";
        public const string c_sSchemaOwner = "Schema Owner";
        public const string c_sSchemas = "Schemas";
        public const string c_sSearchCondition = "Search Condition";
        public const string c_sSegmentCreated = "Segment Created";
        public const string c_sSequences = "Sequences";
        public const string c_sSource = "Source";
        public const string c_sStatus = "Status";
        public const string c_sStorageType = "Storage Type";
        public const string c_sSynonymDbLink = "Synonym DbLink";
        public const string c_sSynonymObjectName = "Synonym Object Name";
        public const string c_sSynonymObjectOwner = "Synonym Object Owner";
        public const string c_sSynonyms = "Synonyms";
        public const string c_sTableName = "Table Name";
        public const string c_sTableOwner = "Table Owner";
        /// <summary>
        /// Parent Table Name and Parent Constraint Name sit among the Table labels rather than with
        /// the P entries; where a const sits in the class changes neither its value nor lookups by
        /// name.
        /// </summary>
        public const string c_sParentTableName = "Parent Table Name";
        public const string c_sParentConstraintName = "Parent Constraint Name";
        public const string c_sTables = "Tables";
        public const string c_sTablespaceName = "Tablespace Name";
        public const string c_sTargetSchema = "Target Schema";
        public const string c_sText = "Text";
        public const string c_sTriggerBody = "Trigger Body";
        public const string c_sTriggerName = "Trigger Name";
        public const string c_sTriggerSchema = "Trigger Schema";
        public const string c_sTriggerType = "Trigger Type";
        public const string c_sTriggeringEvent = "Triggering Event";
        public const string c_sTriggers = "Triggers";
        /// <summary>
        /// Type Link, Type Name, Type Owner and Type Subname start with Type, while Trigger Type
        /// and Storage Type end with it; StartsWith(Type) finds just the first four.
        /// </summary>
        public const string c_sTypeLink = "Type Link";
        public const string c_sTypeName = "Type Name";
        public const string c_sTypeOwner = "Type Owner";
        public const string c_sTypeSubname = "Type Subname";
        public const string c_sUniqueness = "Uniqueness";
        public const string c_sUsername = "Username";
        public const string c_sUsers = "Users";
        public const string c_sViewOwner = "View Owner";
        public const string c_sViewName = "View Name";
        public const string c_sViews = "Views";
        public const string c_sVisibility = "Visibility";
        public const string c_sWarnings = "Warnings";
        public const string c_sWhenClause = "When Clause";
        /// <summary>
        /// The trailing spaces on this line lie outside the string literal and do not change the
        /// value.
        /// </summary>
        public const string c_sXMLSchema = "XML Schema";        
        
        /// <remarks>
        /// Categories
        /// </remarks>
        public const string c_sCheckConstraints = "Check Constraints";
        /// <summary>
        /// Cluster Indexes, Table Indexes and View Indexes differ only in their first word, as do
        /// Database, Schema, Table and View Triggers; none of them equals the bare Indexes or
        /// Triggers label above.
        /// </summary>
        public const string c_sClusterIndexes = "Cluster Indexes";
        public const string c_sDatabaseTriggers = "Database Triggers";
        public const string c_sForeignKeys = "Foreign Keys";
        /// <summary>
        /// Primary Key is singular while Foreign Keys and Unique Keys are plural, so the three
        /// cannot be built from one pattern.
        /// </summary>
        public const string c_sPrimaryKey = "Primary Key";
        public const string c_sForeignKeyReferencedConstraint = "Foreign Key Referenced Constraint";
        public const string c_sREFColumnConstraints = "REF Column Constraints";
        public const string c_sRelational = "Relational";
        public const string c_sSchemaTriggers = "Schema Triggers";
        public const string c_sTableIndexes = "Table Indexes";
        public const string c_sTableTriggers = "Table Triggers";
        public const string c_sUniqueKeys = "Unique Keys";
        public const string c_sViewIndexes = "View Indexes";
        public const string c_sViewTriggers = "View Triggers";
        public const string c_sWithCheckOptionConstraints = "With Check Option Constraints";
        public const string c_sWithReadOnlyConstraints = "With Read Only Constraints";
        /// <summary>
        /// XML is a prefix of XMLColumns, XML Schema and every XML label below, so StartsWith(XML)
        /// alone matches all of them.
        /// </summary>
        public const string c_sXML = "XML";
        public const string c_sJoinIndex = "Join Index";
        /// <summary>
        /// Identity Column is a prefix of the three labels after it, so a StartsWith test on it
        /// matches all four; only exact comparison picks out one.
        /// </summary>
        public const string c_sIdentityColumn = "Identity Column";
        public const string c_sIdentityColumnOwner = "Identity Column Owner";
        public const string c_sIdentityColumnTableName = "Identity Column Table Name";
        public const string c_sIdentityColumnColumnName = "Identity Column Column Name";
        public const string c_sXMLColumns = "XMLColumns";
        /// <summary>
        /// IOT TYPE is all capitals, and Mapping Table and OverFlow Segment carry no IOT prefix;
        /// these values do not follow the constant names, so refer to each by its constant.
        /// </summary>
        public const string c_sIOTOwner = "IOT Owner";
        public const string c_sIOTProperties = "IOT Properties";
        public const string c_sIOTOverFlowProperties = "IOT OverFlow Properties";
        public const string c_sBufferPool = "Buffer Pool";
        public const string c_sObjIdentifier = "Object Identifier";
        public const string c_sIOTType = "IOT TYPE";
        public const string c_sIOTMappingTable = "Mapping Table";
        public const string c_sIOTOverFlowSegment = "OverFlow Segment";
        public const string c_sRELIOTProperties = "REL IOT Properties";
        public const string c_sXMLIOTProperties = "XML IOT Properties";
        /// <summary>
        /// These storage labels are XML or Rel, then Table, then optional IOT and Ovf, then Storage
        /// Properties; XML Table IOT Ovf Storage Properties and Rel Table IOT Ovf Storage
        /// Properties differ only in the first word.
        /// </summary>
        public const string c_sXMLTableStorageProperties = "XML Table Storage Properties";
        public const string c_sRelTableStorageProperties = "Rel Table Storage Properties";
        public const string c_sRelTableIOTStorageProperties = "Rel Table IOT Storage Properties";
        public const string c_sRelTableIOTOvfStorageProperties = "Rel Table IOT Ovf Storage Properties";
        public const string c_sXMLTableIOTStorageProperties = "XML Table IOT Storage Properties";
        public const string c_sXMLTableIOTOvfStorageProperties = "XML Table IOT Ovf Storage Properties";
        public const string c_sTableIndexStorageProperties = "Table Index Storage Properties";
        /// <summary>
        /// BitMap keeps its capital M here and in BitMap Join Conditions, and Idx is part of the
        /// value as written.
        /// </summary>
        public const string c_sBitMapIdxName = "BitMap Idx Name";
        /// <summary>
        /// The three Inner Table labels match the three Outer Table labels after them word for
        /// word, except for the first word.
        /// </summary>
        public const string c_sInnerTableOwner = "Inner Table Owner";
        public const string c_sInnerTableName = "Inner Table Name";
        public const string c_sInnerTableColumn = "Inner Table Column";
        public const string c_sOuterTableOwner = "Outer Table Owner";
        public const string c_sOuterTableName = "Outer Table Name";
        public const string c_sOuterTableColumn = "Outer Table Column";
        /// <summary>
        /// BitMap Join Conditions is plural and Join Condition singular; neither starts with the
        /// other, so each must be matched exactly.
        /// </summary>
        public const string c_sBitMapJoinConds = "BitMap Join Conditions";
        public const string c_sJoinCondition = "Join Condition";
        /// <summary>
        /// Referenced Table is a prefix of Referenced Table Owner in the first block, so only an
        /// exact comparison tells the two apart.
        /// </summary>
        public const string c_sRefTabName = "Referenced Table";
        public const string c_sRefColumns = "Referenced Columns";
        public const string c_sValidated = "Validated";
    }
}
