/*
 * Base entity contracts and name tables for schema-compare objects. Small interfaces supply a
 * settable Name, a read-only DisplayName, a settable Parent link and a uint Status, and other
 * interfaces combine them. Two enums class objects as simple or composite and containers as field,
 * collection, model or aggregate. Two static classes hold the display strings for object
 * collections and for fields.
 */
using System;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal interface IOracleScNamedEntity
  {
    string Name { get; set; }
  }

  internal interface IOracleScDisplayName
  {
    string DisplayName { get; }
  }

  /// <summary>
  /// Parent is typed by the parent-entity interface, so any object, container or difference that
  /// implements it can act as a parent.
  /// </summary>
  internal interface IOracleScChildEntity
  {
    IOracleScParentEntity Parent { get; set; }
  }

  /// <summary>
  /// Simple is 0, so a default-initialised value reads as Simple.
  /// </summary>
  public enum OracleScObjectStructuralType
  {
    Simple = 0,
    Composite
  }

  /// <summary>
  /// Field is 0, Collection 1, Model 2 and Aggregate 3, matching the order in which the container
  /// kinds are listed.
  /// </summary>
  public enum OracleScObjectContainerType
  {
    Field = 0,
    Collection,
    Model,
    Aggregate
  }

  /// <summary>
  /// These strings are case- and space-sensitive. Several differ only by a prefix such as
  /// Relational, XML, Object, Table or View, and c_sDbLinks has no space, unlike most others. The
  /// constants c_sNone, c_sTriggers, c_sIndexes and c_sTableConstraints hold the same text as their
  /// counterparts in OracleScAggregateContainerStrings, so a string alone does not tell which table
  /// it came from.
  /// </summary>
  public static class OracleScObjectCollectionStrings
  {
    public const string c_sNone = "None";
    public const string c_sSchemas = "Schemas";
    public const string c_sRelationalTables = "Relational Tables";
    public const string c_sXMLTables = "XML Tables";
    public const string c_sRelationalViews = "Relational Views";
    public const string c_sXMLViews = "XML Views";
    public const string c_sObjectViews = "Object Views";
    public const string c_sProcedures = "Procedures";
    public const string c_sFunctions = "Functions";
    public const string c_sPackages = "Packages";
    public const string c_sSynonyms = "Synonyms";
    public const string c_sSequences = "Sequences";
    public const string c_sJavaClasses = "Java Classes";
    public const string c_sXMLSchemas = "XML Schemas";
    public const string c_sQueues = "Queues";
    public const string c_sDirectories = "Directories";
    public const string c_sLibraries = "Libraries";
    public const string c_sUDTObjectTypes = "User Defined Object Types";
    public const string c_sVarrays = "Varrays";
    public const string c_sNestedTables = "Nested Tables";
    public const string c_sUsers = "Users";
    public const string c_sRoles = "Roles";
    public const string c_sTableColumns = "Table Columns";
    public const string c_sXMLTableColumns = "XML Table Columns";
    public const string c_sViewColumns = "View Columns";
    public const string c_sXMLViewColumns = "XML View Columns";
    public const string c_sProcedureArguments = "Procedure Arguments";
    public const string c_sFunctionArguments = "Function Arguments";
    public const string c_sPackageMethodArguments = "Package Method Arguments";
    public const string c_sObjectMethodArguments = "Object Method Arguments";
    public const string c_sPackageMethods = "Package Methods";
    public const string c_sUDTObjectTypeMethods = "User Defined Object Type Methods";
    public const string c_sDbLinks = "DbLinks";
    public const string c_sTriggers = "Triggers";
    public const string c_sTableTriggers = "Table Triggers";
    public const string c_sViewTriggers = "View Triggers";
    public const string c_sSchemaTriggers = "Schema Triggers";
    public const string c_sDatabaseTriggers = "Database Triggers";
    public const string c_sIndexes = "Indexes";
    public const string c_sTableIndexes = "Table Indexes";
    public const string c_sViewIndexes = "View Indexes";
    public const string c_sClusterIndexes = "Cluster Indexes";
    public const string c_sIndexColumns = "Index Columns";
    public const string c_sIndexExpressions = "Index Expressions";
    public const string c_sConstraints = "Constraints";
    public const string c_sTableConstraints = "Table Constraints";
    public const string c_sViewConstraints = "View Constraints";
    public const string c_sConstraintColumns = "Constraint Columns";
    public const string c_sUniqueKeyConstraints = "Unique Key Constraints";
    public const string c_sCheckConstraints = "Check Constraints";
    public const string c_sForeignKeyConstraints = "Foreign Key Constraints";
    public const string c_sRefColumnConstraints = "Ref Column Constraints";
    public const string c_sWithCheckOptionConstraints = "With Check Option Constraints";
    public const string c_sWithReadOnlyConstraints = "With Read Only Constraints";
    public const string c_sBitMapJoinConditions = "BitMap join Conditions";
  }

  /// <summary>
  /// Status is a raw uint, and nothing here limits which values are valid.
  /// </summary>
  internal interface IOracleScObjectStatus
  {
    uint Status { get; set; }
  }

  /// <summary>
  /// c_sNone repeats the "None" used in the collection and aggregate string tables.
  /// </summary>
  public static class OracleScObjectFieldStrings
  {
    public const string c_sNone = "None";
    public const string c_sSource = "Source";
    public const string c_sPackageBody = "Package Body";
    public const string c_sPlSqlSettings = "Pl/SQL Settings";
    public const string c_sPrimaryKeyConstraint = "Primary Key Constraint";
  }
}
