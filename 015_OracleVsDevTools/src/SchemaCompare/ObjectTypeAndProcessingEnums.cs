/*
 * Declares the fixed sets of names the schema-compare code works with: the kinds of database
 * object a model can hold, the kinds of collection those objects are grouped into, the stages and
 * operations of a processing run, and a progress callback signature. Both object-kind enums give
 * each member a readable label through OracleDisplayName and attach OracleEnumTypeConverter at
 * type level, so components that look up converters through TypeDescriptor use that class instead
 * of the default enum converter. OracleScObjectTypeStrings repeats the object-kind labels as plain
 * string constants and adds labels for kinds the enum has no member for. The three processing
 * enums and the delegate have no access modifier and so are internal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using Microsoft.VisualStudio.Data.Core;
using System.ComponentModel;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Members after None take no explicit value, so each is one more than the member above it:
    /// Model is 1, Schema is 2, RelationalTable is 3, down to BitMapJoinIdxColumn at 68. Inserting,
    /// removing or reordering a member shifts the number of every member below it, so an integer
    /// saved before such a change would afterwards map to a different member; appending at the end
    /// keeps existing numbers stable.
    /// </summary>
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleScObjectType
    {
        /// <summary>
        /// Zero is the value of any unset OracleScObjectType field or default(OracleScObjectType),
        /// so an uninitialised value reads as None.
        /// </summary>
        [OracleDisplayName("None")]
        None = 0,

        [OracleDisplayName("Model")]
        Model,

        [OracleDisplayName("Schema")]
        Schema,

        [OracleDisplayName("Relational Table")]
        RelationalTable,

        [OracleDisplayName("IOT Table")]
        IOTTable,

        [OracleDisplayName("XML Table")]
        XMLTable,

        [OracleDisplayName("Object Table")]
        ObjectTable,

        [OracleDisplayName("Relational View")]
        RelationalView,

        [OracleDisplayName("XML View")]
        XMLView,

        [OracleDisplayName("Object View")]
        ObjectView,

        [OracleDisplayName("Procedure")]
        Procedure,

        [OracleDisplayName("Function")]
        Function,

        [OracleDisplayName("Package")]
        Package,

        [OracleDisplayName("Package Body")]
        PackageBody,

        [OracleDisplayName("Synonym")]
        Synonym,

        [OracleDisplayName("Sequence")]
        Sequence,

        [OracleDisplayName("User")]
        User,

        [OracleDisplayName("Role")]
        Role,

        [OracleDisplayName("Table Column")]
        TableColumn,

        [OracleDisplayName("XML Table Column")]
        XMLTableColumn,

        [OracleDisplayName("View Column")]
        ViewColumn,

        [OracleDisplayName("XML View Column")]
        XMLViewColumn,

        [OracleDisplayName("Procedure Argument")]
        ProcedureArgument,

        [OracleDisplayName("Function Argument")]
        FunctionArgument,

        [OracleDisplayName("Package Method Argument")]
        PackageMethodArgument,

        [OracleDisplayName("Package Method")]
        PackageMethod,

        [OracleDisplayName("DbLink")]
        DbLink,

        /// <summary>
        /// Generic members such as Index, Trigger and Constraint are separate values from their
        /// Table, View, Cluster, Schema and Database variants, so a switch on this enum has to
        /// handle each of them it cares about.
        /// </summary>
        [OracleDisplayName("Index")]
        Index,

        [OracleDisplayName("Table Index")]
        TableIndex,

        [OracleDisplayName("View Index")]
        ViewIndex,

        [OracleDisplayName("Cluster Index")]
        ClusterIndex,

        [OracleDisplayName("Index Column")]
        IndexColumn,

        [OracleDisplayName("Index Expression")]
        IndexExpression,

        [OracleDisplayName("Trigger")]
        Trigger,

        [OracleDisplayName("Table Trigger")]
        TableTrigger,

        [OracleDisplayName("View Trigger")]
        ViewTrigger,

        [OracleDisplayName("Schema Trigger")]
        SchemaTrigger,

        [OracleDisplayName("Database Trigger")]
        DatabaseTrigger,

        [OracleDisplayName("Constraint")]
        Constraint,

        [OracleDisplayName("Table Constraint")]
        TableConstraint,

        [OracleDisplayName("View Constraint")]
        ViewConstraint,

        [OracleDisplayName("Primary Key Constraint")]
        PrimaryKeyConstraint,

        [OracleDisplayName("Unique Key Constraint")]
        UniqueKeyConstraint,

        [OracleDisplayName("Check Constraint")]
        CheckConstraint,

        [OracleDisplayName("Foreign Key Constraint")]
        ForeignKeyConstraint,

        [OracleDisplayName("Ref Column Constraint")]
        RefColumnConstraint,

        [OracleDisplayName("With Check Option Constraint")]
        WithCheckOptionConstraint,

        [OracleDisplayName("With Read Only Constraint")]
        WithReadOnlyConstraint,

        [OracleDisplayName("Foreign Key Referenced Constraint")]
        ForeignKeyReferencedConstraint,

        [OracleDisplayName("Constraint Column")]
        ConstraintColumn,

        [OracleDisplayName("Foreign Key Reference Constraint Column")]
        ForeignKeyReferenceConstraintColumn,

        /// <summary>
        /// The labels 'PlSql Settings' and 'Source' drop the CodeObject prefix of the member names,
        /// so a search by label and a search by member name use different text.
        /// </summary>
        [OracleDisplayName("PlSql Settings")]
        CodeObjectPlSqlSettings,

        [OracleDisplayName("Source")]
        CodeObjectSource,

        [OracleDisplayName("Identity Column")]
        IdentityColumn,

        [OracleDisplayName("IOT Properties")]
        IOTProperties,

        [OracleDisplayName("IOT OverFlow Table Properties")]
        IOTOverFlowProperties,
       
        /// <summary>
        /// The storage-property members pair a Rel or XML prefix with plain table, IOT and IOT
        /// overflow (Ovf) variants, giving six combinations, plus separate index and table-index
        /// entries.
        /// </summary>
        [OracleDisplayName("Index Storage Properties")]
        IndexStorageProperties,
      
        [OracleDisplayName("Rel Table Storage Properties")]
        RelTableStorageProperties,
      
        [OracleDisplayName("XML Table Storage Properties")]
        XMLTableStorageProperties,

        [OracleDisplayName("Rel Table IOT Storage Properties")]
        RelTableIOTStorageProperties,

        [OracleDisplayName("XML Table IOT Storage Properties")]
        XMLTableIOTStorageProperties,

        [OracleDisplayName("Rel Table IOT Ovf Storage Properties")]
        RelTableIOTOvfStorageProperties,
                
        [OracleDisplayName("XML Table IOT Ovf Storage Properties")]
        XMLTableIOTOvfStorageProperties,

        [OracleDisplayName("Table Index Storage Properties")]
        TableIndexStorageProperties,
        
        /// <summary>
        /// These four labels omit the IOT that appears in the member names, for example
        /// RelIOTMappingTable is shown as 'Rel Mapping Table'.
        /// </summary>
        [OracleDisplayName("Rel Mapping Table")]
        RelIOTMappingTable,

        [OracleDisplayName("XML Mapping Table")]
        XMLIOTMappingTable,

        [OracleDisplayName("Rel OverFlow Segment")]
        RelIOTOverFlowSegment,

        [OracleDisplayName("XML OverFlow Segment")]
        XMLIOTOverFlowSegment,
    
        /// <summary>
        /// As the last member, BitMapJoinIdxColumn holds the enum's highest value; a member
        /// appended after it takes 69.
        /// </summary>
        [OracleDisplayName("BitMap JoinIdx Column")]
        BitMapJoinIdxColumn,
    }

    /// <summary>
    /// For every OracleScObjectType member there is a constant here with the same text as that
    /// member's OracleDisplayName label, for example c_sRelationalTable and RelationalTable both
    /// read 'Relational Table'; nothing in code ties the two together, so a label edited in one
    /// place must be edited in the other to stay equal. Because these are const, the compiler
    /// copies each value into every assembly that references it, so a changed value reaches other
    /// assemblies only after they are rebuilt.
    /// </summary>
    public static class OracleScObjectTypeStrings
    {
        public const string c_sNone									= "None";
        
        public const string c_sModel								= "Model";
        
        public const string c_sSchema								= "Schema";
        
        public const string c_sRelationalTable						= "Relational Table";
        
        public const string c_sIOTTable								= "IOT Table";
        
        public const string c_sXMLTable								= "XML Table";
        
        public const string c_sObjectTable							= "Object Table";
        
        public const string c_sRelationalView						= "Relational View";
        
        public const string c_sXMLView								= "XML View";
        
        public const string c_sObjectView							= "Object View";
        
        public const string c_sProcedure							= "Procedure";
        
        public const string c_sFunction								= "Function";
        
        public const string c_sPackage								= "Package";
        
        public const string c_sPackageBody							= "Package Body";
        
        public const string c_sSynonym								= "Synonym";
        
        public const string c_sSequence								= "Sequence";

        /// <summary>
        /// c_sJavaClass, c_sXMLSchema, c_sUserDefinedTypes, c_sQueue, c_sDirectory and c_sLibrary
        /// name kinds that have no OracleScObjectType member, so these labels exist only as
        /// strings.
        /// </summary>
        public const string c_sJavaClass							= "JavaClass";
        
        public const string c_sXMLSchema							= "XML Schema";

        public const string c_sUserDefinedTypes						= "User Defined Types";

        public const string c_sUser									= "User";
        
        public const string c_sRole									= "Role";

        public const string c_sQueue								= "Queue";

        public const string c_sDirectory							= "Directory";

        public const string c_sLibrary								= "Library";

        public const string c_sTableColumn							= "Table Column";
        
        public const string c_sXMLTableColumn						= "XML Table Column";
        
        public const string c_sViewColumn							= "View Column";
        
        public const string c_sXMLViewColumn						= "XML View Column";
        
        public const string c_sProcedureArgument					= "Procedure Argument";
        
        public const string c_sFunctionArgument						= "Function Argument";
        
        public const string c_sPackageMethodArgument				= "Package Method Argument";

        /// <summary>
        /// This constant and the user-defined type labels below it (object type, varray, nested
        /// table, type method, attribute) have no OracleScObjectType member either, though the
        /// collection enum has ObjectMethodArguments, UDTObjectTypes, Varrays, NestedTables and
        /// UDT_ObjectTypeMethods.
        /// </summary>
        public const string c_sObjectMethodArgument					= "Object Method Argument";

		public const string c_sUDTObjectType						= "User Defined Object Type";

		public const string c_sVarray								= "Varray";

		public const string c_sNestedTable							= "Nested Table";

		public const string c_sPackageMethod						= "Package Method";

        public const string c_sUDTObjectMethod                      = "User Defined Object Type Method";

        public const string c_sAttribute							= "Attribute";

		public const string c_sDbLink								= "DbLink";

		public const string c_sIndex								= "Index";

        public const string c_sTableIndex							= "Table Index";

        public const string c_sViewIndex							= "View Index";

        public const string c_sClusterIndex							= "Cluster Index";

        public const string c_sIndexColumn							= "Index Column";

        public const string c_sIndexExpression						= "Index Expression";

        public const string c_sTrigger								= "Trigger";

        public const string c_sTableTrigger							= "Table Trigger";

        public const string c_sViewTrigger							= "View Trigger";

        public const string c_sSchemaTrigger						= "Schema Trigger";

        public const string c_sDatabaseTrigger						= "Database Trigger";

        public const string c_sConstraint							= "Constraint";

        public const string c_sTableConstraint						= "Table Constraint";

        public const string c_sViewConstraint						= "View Constraint";
 
        public const string c_sPrimaryKeyConstraint					= "Primary Key Constraint";

        public const string c_sUniqueKeyConstraint					= "Unique Key Constraint";

        public const string c_sCheckConstraint						= "Check Constraint";
 
        public const string c_sForeignKeyConstraint					= "Foreign Key Constraint";

        public const string c_sForeignKeyReferencedConstraint		= "Foreign Key Referenced Constraint";

        public const string c_sRefColumnConstraint					= "Ref Column Constraint";

        public const string c_sWithCheckOptionConstraint			= "With Check Option Constraint";

        public const string c_sWithReadOnlyConstraint				= "With Read Only Constraint";

        public const string c_sConstraintColumn						= "Constraint Column";

        public const string c_sForeignKeyReferenceConstraintColumn	= "Foreign Key Reference Constraint Column";

		public const string c_sCodeObjectPlSqlSettings				= "PlSql Settings";
		
		public const string c_sCodeObjectSource						= "Source";
		
		public const string c_sIdentityColumn						= "Identity Column";

		public const string c_sIOTProperty							= "IOT Properties";

        public const string c_sIOTOverFlowTblProperties             = "IOT OverFlow Table Properties";

		/// <summary>
		/// c_sAssembly and c_sQueueTables likewise have no matching member in either enum.
		/// </summary>
		public const string c_sAssembly								= "Assembly";

		public const string c_sQueueTables							= "Queue Table";
        
        public const string c_sIndexStorageProperties               = "Index Storage Properties";
        
        public const string c_sXMLTableStorageProperties            = "XML Table Storage Properties";
        
        public const string c_sRelTableStorageProperties            = "Rel Table Storage Properties";

        public const string c_sRelTableIOTStorageProperties         = "Rel Table IOT Storage Properties";

        public const string c_sXMLTableIOTStorageProperties         = "XML Table IOT Storage Properties";

        public const string c_sRelTableIOTOvfStorageProperties      = "Rel Table IOT Ovf Storage Properties";

        public const string c_sXMLTableIOTOvfStorageProperties      = "XML Table IOT Ovf Storage Properties";

        /// <summary>
        /// 'Idx Storage Properties' is distinct text from c_sIndexStorageProperties, which is the
        /// one equal to the IndexStorageProperties label; this constant has no enum counterpart.
        /// </summary>
        public const string c_sIdxStorageProperties                 = "Idx Storage Properties";

        public const string c_sTableIndexStorageProperties          = "Table Index Storage Properties";

        public const string c_sRelIOTMappingTable                   = "Rel Mapping Table";

        public const string c_sXMLIOTMappingTable                   = "XML Mapping Table";

        public const string c_sRelIOTOverFlowSegment                = "Rel OverFlow Segment";

        public const string c_sXMLIOTOverFlowSegment                = "XML OverFlow Segment";

        public const string c_sBitMapJoinIdxColumn                  = "BitMap JoinIdx Column";
        
    }

    /// <summary>
    /// Names groups of objects, with plural labels such as 'Relational Tables'. Values are implicit
    /// as in OracleScObjectType, but the two enums do not line up numerically:
    /// OracleScObjectType.Schema is 2 while Schemas here is 1, because this enum has no Model
    /// entry, so casting an integer from one enum to the other gives a different kind.
    /// </summary>
    [TypeConverter(typeof(OracleEnumTypeConverter))]
    public enum OracleScObjectsCollectionType
    {
        [OracleDisplayName("None")]
        None = 0,

        [OracleDisplayName("Schemas")]
        Schemas,

        [OracleDisplayName("Relational Tables")]
        RelationalTables,

        [OracleDisplayName("XML Tables")]
        XMLTables,

        [OracleDisplayName("Relational Views")]
        RelationalViews,

        [OracleDisplayName("XML Views")]
        XMLViews,

        [OracleDisplayName("Object Views")]
        ObjectViews,

        [OracleDisplayName("Procedures")]
        Procedures,

        [OracleDisplayName("Functions")]
        Functions,

        [OracleDisplayName("Packages")]
        Packages,

        [OracleDisplayName("Synonyms")]
        Synonyms,

        [OracleDisplayName("Sequences")]
        Sequences,

        /// <summary>
        /// JavaClasses through NestedTables are groups whose single-object kinds appear only as
        /// OracleScObjectTypeStrings constants, not as OracleScObjectType members.
        /// </summary>
        [OracleDisplayName("Java Classes")]
        JavaClasses,

        [OracleDisplayName("XML Schemas")]
        XMLSchemas,
    
        [OracleDisplayName("Queues")]
        Queues,

        [OracleDisplayName("Directories")]
        Directories,

        [OracleDisplayName("Libraries")]
        Libraries,

        [OracleDisplayName("User Defined Object Types")]
        UDTObjectTypes,

        [OracleDisplayName("Varrays")]
        Varrays,

        [OracleDisplayName("Nested Tables")]
        NestedTables,

        [OracleDisplayName("Users")]
        Users,

        [OracleDisplayName("Roles")]
        Roles,

        [OracleDisplayName("Table Columns")]
        TableColumns,

        [OracleDisplayName("XML Table Columns")]
        XMLTableColumns,

        [OracleDisplayName("View Columns")]
        ViewColumns,

        [OracleDisplayName("XML View Columns")]
        XMLViewColumns,

        [OracleDisplayName("Procedure Arguments")]
        ProcedureArguments,

        [OracleDisplayName("Function Arguments")]
        FunctionArguments,

        [OracleDisplayName("Package Method Arguments")]
        PackageMethodArguments,

        [OracleDisplayName("Object Method Arguments")]
        ObjectMethodArguments,

        [OracleDisplayName("Package Methods")]
        PackageMethods,

        [OracleDisplayName("User Defined Object Type Methods")]
        UDT_ObjectTypeMethods,

        [OracleDisplayName("DbLinks")]
        DbLinks,

        [OracleDisplayName("Triggers")]
        Triggers,

        [OracleDisplayName("Table Triggers")]
        TableTriggers,

        [OracleDisplayName("View Triggers")]
        ViewTriggers,
        
        [OracleDisplayName("Schema Triggers")]
        SchemaTriggers,

        [OracleDisplayName("Database Triggers")]
        DatabaseTriggers,

        [OracleDisplayName("Indexes")]
        Indexes,

        [OracleDisplayName("Table Indexes")]
        TableIndexes,

        [OracleDisplayName("View Indexes")]
        ViewIndexes,

        [OracleDisplayName("Cluster Indexes")]
        ClusterIndexes,

        [OracleDisplayName("Index Columns")]
        IndexColumns,

        [OracleDisplayName("Index Expressions")]
        IndexExpressions,

        [OracleDisplayName("Constraints")]
        Constraints,

        [OracleDisplayName("Table Constraints")]
        TableConstraints,

        [OracleDisplayName("View Constraints")]
        ViewConstraints,

        [OracleDisplayName("Constraint Columns")]
        ConstraintColumns,

        [OracleDisplayName("Unique Key Constraints")]
        UniqueKeyConstraints,

        [OracleDisplayName("Check Constraints")]
        CheckConstraints,

        [OracleDisplayName("Foreign Key Constraints")]
        ForeignKeyConstraints,

        [OracleDisplayName("Ref Column Constraints")]
        RefColumnConstraints,

        [OracleDisplayName("With Check Option Constraints")]
        WithCheckOptionConstraints,

        [OracleDisplayName("With Read Only Constraints")]
        WithReadOnlyConstraints,

        /// <summary>
        /// The singular label 'Rel Mapping Table' is the same text as
        /// OracleScObjectType.RelIOTMappingTable, yet the values differ: 54 here and 64 there.
        /// </summary>
        [OracleDisplayName("Rel Mapping Table")]
        RelIOTMappingTable,

        [OracleDisplayName("BitMap join Conditions")]
        BitMapJoinIdxConditions,
    }

    /// <summary>
    /// AllData is the only member; as the first member it is 0 and so is also the default value of
    /// the type.
    /// </summary>
    public enum OracleScPopulationAlgorithmRequestType
    {
        AllData,
    }

    /// <summary>
    /// Values run from 0 to 3 in declaration order: None 0, RetrieveDataFromDB 1,
    /// ExtractData_CreateModelObjects 2, SortObjectCollection 3, each with a display label through
    /// OracleDisplayName but, unlike the object enums, without a type converter attribute.
    /// </summary>
    enum OracleScProcessingItem
    {
        [OracleDisplayName("No Item")]
        None = 0,

        [OracleDisplayName("Retrieve Data")]
        RetrieveDataFromDB,

        [OracleDisplayName("Extract Data")]
        ExtractData_CreateModelObjects,

        [OracleDisplayName("Sort Object Collection")]
        SortObjectCollection,
    }

    /// <summary>
    /// Has no display labels, so ToString on a value yields the member name itself, for example
    /// StartProcessing; None at 0 is the default, StartProcessing is 1 and EndProcessing is 2.
    /// </summary>
    enum OracleScProcessingNotificationType
    {
        None = 0,
        
        StartProcessing,
        
        EndProcessing,
    }
    
    /// <summary>
    /// PopulateLeftModel is 1, PopulateRightModel 2 and Compare 3, with None at 0 as the default
    /// for an operation not yet set.
    /// </summary>
    enum OracleScProcessingOperation
    {
        [OracleDisplayName("No Operation")]
        None = 0,
        
        [OracleDisplayName("Populate Left Model")]
        PopulateLeftModel,

        [OracleDisplayName("Populate Right Model")]
        PopulateRightModel,

        [OracleDisplayName("Compare Models")]
        Compare,
    }

    /// <summary>
    /// Uses the sender-plus-event-args shape of the standard .NET event pattern, so it can type an
    /// event whose handlers receive an OracleScProcessingEventArgs. Being internal, it can only be
    /// the type of events and members that are themselves no more visible than internal; a public
    /// event of this type would not compile.
    /// </summary>
    delegate void OracleScProgressChangedEventHandler(Object sender, OracleScProcessingEventArgs e);

}
