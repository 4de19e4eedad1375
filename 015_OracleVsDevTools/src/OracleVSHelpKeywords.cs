/*
 * Holds a flat table of help-keyword strings: each public constant maps one user-interface target
 * to the topic path its help lookup uses. No code runs here. Each value is a C# compile-time
 * constant that is copied into every assembly that reads it, so a changed string reaches another
 * assembly only after that assembly is rebuilt. Names use an F1HELP_ or HELPBUTTON_ prefix, and
 * wherever both prefixes exist for one target the two values are identical. Many targets share a
 * single topic string, so editing one value can change help for more than the constant's name
 * suggests.
 */
namespace Oracle.VsDevTools
{
  /// <summary>
  /// The class has only const members and no instance state, so members are read through the type
  /// name, such as OracleVSHelpKeywords.F1HELP_SQLEDITOR, and an instance adds nothing.
  /// </summary>
  public class OracleVSHelpKeywords
  {   
    #region F1 Help keywords

    /// <summary>
    /// This pair and the connection-dialog pair below resolve to the same connection topic, so all
    /// four constants open one page; giving the filter dialog its own page means changing both of
    /// its lines.
    /// </summary>
    public const string F1HELP_APPLYFILTERDIALOG = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
    public const string HELPBUTTON_APPLYFILTERDIALOG = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
    /// <summary>
    /// The F1HELP_ and HELPBUTTON_ values of a pair must stay equal, or the two ways of asking for
    /// help on the same dialog would lead to different pages.
    /// </summary>
    public const string F1HELP_CONNECTIONDIALOG = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
    public const string HELPBUTTON_CONNECTIONDIALOG = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
    /// <summary>
    /// The password prompt points to the server login topic rather than to a page of its own, so
    /// the keyword text differs from the constant's name.
    /// </summary>
    public const string F1HELP_PASSWORDDIALOG = "Oracle.ODT.VSDevTools.Server_Login";
    public const string HELPBUTTON_PASSWORDDIALOG = "Oracle.ODT.VSDevTools.Server_Login";

    /// <summary>
    /// Designer keywords carry an extra segment after the tool prefix, such as Functions or
    /// Packages, placing the topic under that object type's section instead of at the top level.
    /// </summary>
    public const string F1HELP_FUNCTIONDESIGNER = "Oracle.ODT.VSDevTools.Functions.Function_Designer";
    public const string HELPBUTTON_FUNCTIONDESIGNER = "Oracle.ODT.VSDevTools.Functions.Function_Designer";
    public const string F1HELP_STOREDPROCDESIGNER = "Oracle.ODT.VSDevTools.Stored_Procedures.Stored_Procedure_Designer";
    public const string HELPBUTTON_STOREDPROCDESIGNER = "Oracle.ODT.VSDevTools.Stored_Procedures.Stored_Procedure_Designer";
    public const string F1HELP_PACKAGEDESIGNER = "Oracle.ODT.VSDevTools.Packages.Package_Designer";
    public const string HELPBUTTON_PACKAGEDESIGNER = "Oracle.ODT.VSDevTools.Packages.Package_Designer";
    /// <summary>
    /// Pairs with F1HELP_RUNONDIALOG further down only by name; the two keywords differ and lead to
    /// separate topics.
    /// </summary>
    public const string F1HELP_RUNDIALOG = "Oracle.ODT.VSDevTools.Run_Dialog_Box";
    public const string HELPBUTTON_RUNDIALOG = "Oracle.ODT.VSDevTools.Run_Dialog_Box";

    /// <summary>
    /// The Tables segment files the trigger dialog under table help, although
    /// F1HELP_VIEWTRIGGERSNODE shows that triggers also appear under views.
    /// </summary>
    public const string F1HELP_ADDTRIGGERDIALOG = "Oracle.ODT.VSDevTools.Tables.Add_Trigger_Dialog_Box";
    public const string HELPBUTTON_ADDTRIGGERDIALOG = "Oracle.ODT.VSDevTools.Tables.Add_Trigger_Dialog_Box";
    public const string F1HELP_XMLSCHEMADIALOG = "Oracle.ODT.VSDevTools.XML_Schema_Designer";
    public const string HELPBUTTON_XMLSCHEMADIALOG = "Oracle.ODT.VSDevTools.XML_Schema_Designer";
    /// <summary>
    /// The add-method dialog reuses the package designer keyword, so pressing help there opens the
    /// same page as F1HELP_PACKAGEDESIGNER, and changing either value leaves the other untouched.
    /// </summary>
    public const string F1HELP_ADDMETHODDIALOG = "Oracle.ODT.VSDevTools.Packages.Package_Designer";
    public const string HELPBUTTON_ADDMETHODDIALOG = "Oracle.ODT.VSDevTools.Packages.Package_Designer";

    /// <summary>
    /// The SQL editor pair is separate from F1HELP_ODT_PLSQL_CODE_EDITOR and
    /// F1HELP_ORACLEQUERYWINDOW near the end; each editor surface has its own topic.
    /// </summary>
    public const string F1HELP_SQLEDITOR = "Oracle.ODT.VSDevTools.SQL_Editor";
    public const string HELPBUTTON_SQLEDITOR = "Oracle.ODT.VSDevTools.SQL_Editor";
    public const string F1HELP_RUNSQLPLUSSCRIPTDIALOG = "Oracle.ODT.VSDevTools.Run_SQLPlus_Script_Dialog";
    public const string HELPBUTTON_RUNSQLPLUSSCRIPTDIALOG = "Oracle.ODT.VSDevTools.Run_SQLPlus_Script_Dialog";

    /// <summary>
    /// From here on most targets have only an F1HELP_ constant; a HELPBUTTON_ counterpart exists
    /// only where a line explicitly declares one.
    /// </summary>
    public const string F1HELP_SEQUENCEDESIGNER = "Oracle.ODT.VSDevTools.Sequence_Designer";
    public const string F1HELP_SYNONYMDESIGNER = "Oracle.ODT.VSDevTools.Synonym_Designer";
    public const string F1HELP_TABLEDESIGNER = "Oracle.ODT.VSDevTools.Tables.Table_Designer";
    public const string F1HELP_VIEWDESIGNER = "Oracle.ODT.VSDevTools.View_Designer";
    /// <summary>
    /// Explorer tree topics use the ServerExplorer segment, while the about page for the explorer
    /// itself uses a separate OracleExplorer segment.
    /// </summary>
    public const string F1HELP_ORACLEEXPLORER = "Oracle.ODT.VSDevTools.OracleExplorer.About_Oracle_Explorer";
    public const string F1HELP_ORACLEDATAADAPTER = "Oracle.ODT.VSDevTools.OracleDataAdapter_Wizard";
    public const string F1HELP_ORACLEDEPLOYMENTWIZARD = "Oracle.ODT.VSDevTools.Oracle_Deployment_Wizard_for_.NET";
    /// <summary>
    /// Node constants come in plural and singular forms, one keyword for a category folder and
    /// another for each item inside it; for example Tables_Node for the folder and Table_Node for a
    /// single table.
    /// </summary>
    public const string F1HELP_CONNECTIONSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Data_Connections_Node";
    public const string F1HELP_CONNECTIONNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Data_Connection_Node";
    public const string F1HELP_SCHEMASNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Schemas_Node";
    public const string F1HELP_SCHEMANODE = "Oracle.ODT.VSDevTools.ServerExplorer.Schema_Node";
    /// <summary>
    /// ADDM task and AWR snapshot nodes join the tree next to schemas; the matching dialogs use
    /// F1HELP_ADDM_TASK_DIALOG and F1HELP_AWR_SNAPSHOT_DIALOG further down.
    /// </summary>
    public const string F1HELP_ADDMTASKSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.ADDMTasks_Node";
    public const string F1HELP_ADDMTASKNODE = "Oracle.ODT.VSDevTools.ServerExplorer.ADDMTask_Node";
    public const string F1HELP_AWRSNAPSHOTSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.AwrSnapshots_Node";
    public const string F1HELP_AWRSNAPSHOTNODE = "Oracle.ODT.VSDevTools.ServerExplorer.AwrSnapshot_Node";
    /// <summary>
    /// F1HELP_TABLESNODE and the relational, object and XML table folder constants below all hold
    /// Tables_Node, so the four folder kinds share one page.
    /// </summary>
    public const string F1HELP_TABLESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Tables_Node";
    public const string F1HELP_TABLENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Table_Node";
    /// <summary>
    /// Column, constraint, index and trigger keywords for tables carry no Table prefix in their
    /// topic, so the trigger pair below is the same string used for view triggers.
    /// </summary>
    public const string F1HELP_TABLECOLUMNNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Table_Column_Node";
    public const string F1HELP_TABLECONSTRAINTSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Constraints_Node";
    public const string F1HELP_TABLECONSTRAINTNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Constraint_Node";
    public const string F1HELP_TABLEINDEXESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Indexes_Node";
    public const string F1HELP_TABLEINDEXNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Index_Node";
    public const string F1HELP_TABLETRIGGERSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Triggers_Node";
    public const string F1HELP_TABLETRIGGERNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Trigger_Node";
    /// <summary>
    /// The three table variants repeat the generic folder and item keywords; because consumers
    /// receive only the string, these constants cannot be told apart at run time.
    /// </summary>
    public const string F1HELP_RELATIONALTABLESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Tables_Node";
    public const string F1HELP_OBJECTTABLESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Tables_Node";
    public const string F1HELP_XMLTABLESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Tables_Node";
    public const string F1HELP_RELATIONALTABLENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Table_Node";
    public const string F1HELP_OBJECTTABLENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Table_Node";
    public const string F1HELP_XMLTABLENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Table_Node";
    /// <summary>
    /// The view block mirrors the table block: one generic folder and item topic, a column topic,
    /// trigger topics shared with tables, and three view variants.
    /// </summary>
    public const string F1HELP_VIEWSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Views_Node";
    public const string F1HELP_VIEWNODE = "Oracle.ODT.VSDevTools.ServerExplorer.View_Node";
    public const string F1HELP_VIEWCOLUMNNODE = "Oracle.ODT.VSDevTools.ServerExplorer.View_Column_Node";
    /// <summary>
    /// These equal F1HELP_TABLETRIGGERSNODE and F1HELP_TABLETRIGGERNODE character for character, so
    /// table and view trigger nodes open one shared trigger page.
    /// </summary>
    public const string F1HELP_VIEWTRIGGERSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Triggers_Node";
    public const string F1HELP_VIEWTRIGGERNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Trigger_Node";
    /// <summary>
    /// Like the table variants, these six constants repeat Views_Node and View_Node and add no
    /// topic of their own.
    /// </summary>
    public const string F1HELP_RELATIONALVIEWSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Views_Node";
    public const string F1HELP_OBJECTVIEWSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Views_Node";
    public const string F1HELP_XMLVIEWSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Views_Node";
    public const string F1HELP_RELATIONALVIEWNODE = "Oracle.ODT.VSDevTools.ServerExplorer.View_Node";
    public const string F1HELP_OBJECTVIEWNODE = "Oracle.ODT.VSDevTools.ServerExplorer.View_Node";
    public const string F1HELP_XMLVIEWNODE = "Oracle.ODT.VSDevTools.ServerExplorer.View_Node";
    public const string F1HELP_STOREDPROCSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedures Node";
    public const string F1HELP_STOREDPROCNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure_Node";
    public const string F1HELP_STOREDPROCPARAMNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure Nodes: Parameter Nodes";
    /// <summary>
    /// The function block adds a return-value node that the stored procedure block lacks, since
    /// only the function constants declare one.
    /// </summary>
    public const string F1HELP_FUNCSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Functions_Node";
    public const string F1HELP_FUNCNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Function_Node";
    public const string F1HELP_FUNCPARAMNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Function_Nodes:_Parameter Nodes";
    public const string F1HELP_FUNCRETURNVALUENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Function Nodes:_Return_Value_Node";
    /// <summary>
    /// Package children are split into specification procedures, specification functions and the
    /// body, each with its own keyword under the package topic.
    /// </summary>
    public const string F1HELP_PKGSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Packages_Node";
    public const string F1HELP_PKGNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Package_Node";
    public const string F1HELP_PKGSTOREDPROCNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Package_Specification_Procedures_Node";
    public const string F1HELP_PKGFUNCNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Package_Specification_Functions_Node";
    public const string F1HELP_PKGBODYNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Package_Body Node";
    /// <summary>
    /// Synonym and sequence nodes each have folder and item keywords, while their designers use the
    /// top-level F1HELP_SYNONYMDESIGNER and F1HELP_SEQUENCEDESIGNER.
    /// </summary>
    public const string F1HELP_SYNONYMSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Synonyms_Node";
    public const string F1HELP_SYNONYMNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Synonym_Node";
    public const string F1HELP_SEQUENCESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Sequences_Node";
    public const string F1HELP_SEQUENCENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Sequence_Node";
    /// <summary>
    /// AQ_Node is a parent category above the queue, queue table, propagation and subscriber
    /// folders, which are listed as plural and singular pairs in that order.
    /// </summary>
    public const string F1HELP_AQNODE = "Oracle.ODT.VSDevTools.ServerExplorer.AQ_Node";
    public const string F1HELP_QUEUESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Queues_Node";
    public const string F1HELP_QUEUENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Queue_Node";
    public const string F1HELP_QUEUETABLESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.QueueTables_Node";
    public const string F1HELP_QUEUETABLENODE = "Oracle.ODT.VSDevTools.ServerExplorer.QueueTable_Node";
    public const string F1HELP_PROPAGATIONSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Propagations_Node";
    public const string F1HELP_PROPAGATIONNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Propagation_Node";
    public const string F1HELP_SUBSCRIBERSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Subscribers_Node";
    public const string F1HELP_SUBSCRIBERNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Subscriber_Node";
    /// <summary>
    /// Role and user nodes pair with F1HELP_ROLE_DESIGNER and F1HELP_USER_DESIGNER later on; the
    /// node and designer topics are separate strings.
    /// </summary>
    public const string F1HELP_ROLESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Roles_Node";
    public const string F1HELP_ROLENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Role_Node";
    public const string F1HELP_USERSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Users_Node";
    public const string F1HELP_USERNODE = "Oracle.ODT.VSDevTools.ServerExplorer.User_Node";
    /// <summary>
    /// The Java class and .NET assembly nodes follow the same plural and singular scheme; the
    /// assembly keywords read NET_Assemblies and NET_Assembly, not CLR as in the constant names.
    /// </summary>
    public const string F1HELP_JAVACLASSESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Java_Classes_Node";
    public const string F1HELP_JAVACLASSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Java_Class_Node";
    /// <summary>
    /// XML_Database_Node groups the XML schema folder and item below it; the XML schema designer
    /// uses its own keyword, F1HELP_XMLSCHEMADIALOG.
    /// </summary>
    public const string F1HELP_XMLDATABASENODE = "Oracle.ODT.VSDevTools.ServerExplorer.XML_Database_Node";
    public const string F1HELP_XMLSCHEMASNODE = "Oracle.ODT.VSDevTools.ServerExplorer.XML_Schemas_Node";
    public const string F1HELP_XMLSCHEMANODE = "Oracle.ODT.VSDevTools.ServerExplorer.XML_Schema_Node";
    public const string F1HELP_CLRASSEMBLIESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.NET_Assemblies_Node";
    public const string F1HELP_CLRASSEMBLYNODE = "Oracle.ODT.VSDevTools.ServerExplorer.NET_Assembly_Node";
    /// <summary>
    /// These five use an SQL segment instead of VSDevTools and name SQL statements, so they point
    /// into statement reference help rather than into tool help.
    /// </summary>
    public const string F1HELP_CREATEPACKAGE = "Oracle.ODT.SQL.CREATE PACKAGE";
    public const string F1HELP_CREATEPACKAGEBODY = "Oracle.ODT.SQL.CREATE PACKAGE BODY";
    public const string F1HELP_CREATESTOREDPROCEDURE = "Oracle.ODT.SQL.CREATE PROCEDURE";
    public const string F1HELP_CREATEFUNCTION = "Oracle.ODT.SQL.CREATE FUNCTION";
    public const string F1HELP_CREATETRIGGER = "Oracle.ODT.SQL.CREATE TRIGGER";
    public const string F1HELP_ORACLEQUERYWINDOW = "Oracle.ODT.VSDevTools.Oracle_Query_Window";
    /// <summary>
    /// A HELPBUTTON_ constant with no F1HELP_ partner; only a Help-button request can use this
    /// topic.
    /// </summary>
    public const string HELPBUTTON_EXTAPPDBGPORTDIALOG = "Oracle.ODT.VSDevTools.PLSQLDebugging.ExternalAppDebugPort";
    /// <summary>
    /// Options-page keywords start with VS.ToolsOptionsPages and end in the page's path, so the
    /// slash in PL/SQL is part of the string and must be kept as is.
    /// </summary>
    public const string F1HELP_TOOLSOPTIONS = "VS.ToolsOptionsPages.Oracle_Developer_Tools.PL/SQL_Debugging";
    /// <summary>
    /// The constant name mentions explain plan, but the keyword points to the Query_Window options
    /// page; the string, not the name, decides the topic.
    /// </summary>
    public const string F1HELP_TOOLSOPTIONSEXPLAINPLAN = "VS.ToolsOptionsPages.Oracle_Developer_Tools.Query_Window";
    public const string F1HELP_TOOLSOPTIONSDATAWINDOWPAGE = "VS.ToolsOptionsPages.Oracle_Developer_Tools.General";
    public const string F1HELP_TOOLSOPTIONSSERVEREXLORERNODES = "VS.ToolsOptionsPages.Oracle_Developer_Tools.Data_Connections";
    /// <summary>
    /// Schema comparison has two options-page keywords, filters and object types, nested one level
    /// deeper under Schema_Compare.
    /// </summary>
    public const string F1HELP_TOOLSOPTIONSSCFILTERS = "VS.ToolsOptionsPages.Oracle_Developer_Tools.Schema_Compare.Filters";
    public const string F1HELP_TOOLSOPTIONSSCOBJECTTYPES = "VS.ToolsOptionsPages.Oracle_Developer_Tools.Schema_Compare.Object_Types";
    /// <summary>
    /// The schema comparison dialog and its results document take separate keywords under one
    /// SchemaCompare segment.
    /// </summary>
    public const string F1HELP_SCDIALOG = "Oracle.ODT.VSDevTools.SchemaCompare.Dialog";
    public const string F1HELP_SCRESULTSDOC = "Oracle.ODT.VSDevTools.SchemaCompare.Results";
    public const string F1HELP_PREVIEWSQLDIALOG = "Oracle.ODT.VSDevTools.Preview_SQL_Dialog_Box";
    public const string F1HELP_ADDDBREFERENCEDIALOG = "Oracle.ODT.VSDevTools.Add_Database_Reference_Dialog";
    public const string F1HELP_SQLPARAMINPUTDIALOG = "Oracle.ODT.VSDevTools.ORADBPROJ.FILENODE";
    public const string F1HELP_RUNONDIALOG = "Oracle.ODT.VSDevTools.Run_On_Dialog_Box";
    public const string F1HELP_ORACLECUSTOMCLASSWIZARD = "Oracle.ODT.VSDevTools.Oracle_Custom_Class_Wizard";
    /// <summary>
    /// User-defined type topics cover the category folder, object types with their methods, body
    /// and attributes, and the VARRAY and nested table collection kinds.
    /// </summary>
    public const string F1HELP_UDT_CATEGORY_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.User_Defined_Types_Node";
    public const string F1HELP_UDT_OBJECT_TYPE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Object_Type_Node";
    public const string F1HELP_UDT_OBJECT_METHOD_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Object_Method_Node";
    /// <summary>
    /// Method procedure, function, return value and parameter nodes each get their own
    /// Udt_Object_Type_Method keyword instead of reusing the stored procedure or function node
    /// topics.
    /// </summary>
    public const string F1HELP_UDT_OBJECT_TYPE_METHOD_PROCEDURE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Procedure_Node";
    public const string F1HELP_UDT_OBJECT_TYPE_METHOD_FUNCTION_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Function_Node";
    public const string F1HELP_UDT_OBJECT_TYPE_BODY_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Object_Type_Body_Node";
    public const string F1HELP_UDT_OBJECT_TYPE_ATTRIBUTE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Object_Attribute_Node";
    public const string F1HELP_UDT_OBJECT_TYPE_METHOD_RETURNVALUE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Returnvalue_Node";
    public const string F1HELP_UDT_OBJECT_TYPE_METHOD_PARAMETER_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Parameter_Node";
    /// <summary>
    /// These two node keywords use a dotted Udt segment, the same form as the nested table and
    /// VARRAY dialog keywords below.
    /// </summary>
    public const string F1HELP_UDT_VARRAY_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt.VARRAY_Node";
    public const string F1HELP_UDT_NESTEDTABLE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt.Nested_Table_Node";
    /// <summary>
    /// Collection and object type dialogs sit at the top level, while the nested table and VARRAY
    /// dialogs below add the Udt segment.
    /// </summary>
    public const string F1HELP_UDT_COLLECTION_TYPE_DIALOG = "Oracle.ODT.VSDevTools.Udt_Collection_Type_Dialog";
    public const string F1HELP_UDT_OBJECT_TYPE_DIALOG = "Oracle.ODT.VSDevTools.Udt_Object_Type_Dialog";
    public const string F1HELP_UDT_INLINE_UDT_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Inline_UDT_Nodes";
    public const string F1HELP_UDT_NESTEDTABLE_DIALOG = "Oracle.ODT.VSDevTools.Udt.Nested_Table_Dialog";
    public const string F1HELP_UDT_VARRAY_DIALOG = "Oracle.ODT.VSDevTools.Udt.Varray_Dialog";
    public const string F1HELP_GRANT_REVOKE_PRIVILEGES_DIALOG = "Oracle.ODT.VSDevTools.Grant_Revoke_Privileges_Dialog";
    
    public const string F1HELP_SELECT_DBPROJECT_DIALOG = "Oracle.ODT.VSDevTools.ORADBPROJ.FILENODE";
    /// <summary>
    /// Data window, import wizard and the user and role designers are single F1HELP_ entries with
    /// no Help-button twin.
    /// </summary>
    public const string F1HELP_DATAWINDOW = "Oracle.ODT.VSDevTools.Data_Window";
    public const string F1HELP_IMPORTTABLE = "Oracle.ODT.VSDevTools.Import_Tables_Wizard";
    public const string F1HELP_USER_DESIGNER = "Oracle.ODT.VSDevTools.User_Designer";
    public const string F1HELP_ROLE_DESIGNER = "Oracle.ODT.VSDevTools.Role_Designer";
    /// <summary>
    /// A second options-page keyword, following the same VS.ToolsOptionsPages path rule as the
    /// entries above.
    /// </summary>
    public const string F1HELP_PLSQL_COMPILER_OPTS_TOOLSOPTS_PAGE = "VS.ToolsOptionsPages.Oracle_Developer_Tools.PL/SQL_Compiler_Options";
    /// <summary>
    /// The queue designers point to dialog-box topics, separate from the queue and queue table node
    /// keywords in the tree block.
    /// </summary>
    public const string F1HELP_QUEUEDESIGNER = "Oracle.ODT.VSDevTools.Queue_Dialog_Box";
    public const string F1HELP_QUEUETABLEDESIGNER = "Oracle.ODT.VSDevTools.QueueTable_Dialog_Box";

    /// <summary>
    /// The three DDEX dialog keywords each come as identical F1HELP_ and HELPBUTTON_ pairs under a
    /// shared DDEX segment.
    /// </summary>
    public const string F1HELP_SE_MS_INPUT_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Input_Dialog";
    public const string HELPBUTTON_SE_MS_INPUT_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Input_Dialog";
    public const string F1HELP_SE_MS_BATCH_PROCESSING_ERROR_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Error_Dialog";
    public const string HELPBUTTON_SE_MS_BATCH_PROCESSING_ERROR_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Error_Dialog";
    public const string F1HELP_SE_MS_BATCH_PROCESSING_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Dialog";
    public const string HELPBUTTON_SE_MS_BATCH_PROCESSING_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Dialog";

    /// <summary>
    /// The performance analyzer tool and the ADDM task and AWR snapshot dialogs form one group; the
    /// analyzer's keyword is DB_Perf_Tool, unrelated to its constant name.
    /// </summary>
    public const string F1HELP_ORACLE_PERFORMACE_ANALYZER = "Oracle.ODT.VSDevTools.DB_Perf_Tool";
    public const string F1HELP_ADDM_TASK_DIALOG = "Oracle.ODT.VSDevTools.ADDM_Task_Dialog";
    public const string F1HELP_AWR_SNAPSHOT_DIALOG = "Oracle.ODT.VSDevTools.AWR_Snapshot_Dialog";
    /// <summary>
    /// The category filters dialog is a DDEX keyword pair like the ones above, so both constants
    /// must stay equal.
    /// </summary>
    public const string F1HELP_CATEGORY_FILTERS_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Category_Filters_Dialog";
    public const string HELPBUTTON_CATEGORY_FILTERS_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Category_Filters_Dialog";
    public const string F1HELP_ADDM_ANALYSIS_REPORT = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
    public const string F1HELP_SQL_TUNING_REPORT = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
    /// <summary>
    /// Another Help-button-only constant for the PL/SQL debugging configuration dialog; compare
    /// F1HELP_TOOLSOPTIONS, which opens the debugging options page.
    /// </summary>
    public const string HELPBUTTON_PLSQLDBGCONFIGDIALOG = "Oracle.ODT.VSDevTools.PLSQLDebugging_Config_Dialog";

    /// <summary>
    /// Database project tree keywords use an ORADBPROJ segment with upper-case node names for the
    /// project, folder, file, references folder and single reference.
    /// </summary>
    public const string F1HELP_ORADBPROJ_PROJECTNODE = "Oracle.ODT.VSDevTools.ORADBPROJ.PROJECTNODE";
    public const string F1HELP_ORADBPROJ_FOLDERNODE = "Oracle.ODT.VSDevTools.ORADBPROJ.FOLDERNODE";
    public const string F1HELP_ORADBPROJ_FILENODE = "Oracle.ODT.VSDevTools.ORADBPROJ.FILENODE";
    public const string F1HELP_ORADBPROJ_DBREFSNODE = "Oracle.ODT.VSDevTools.ORADBPROJ.DBREFSNODE";
    public const string F1HELP_ORADBPROJ_DBREFNODE = "Oracle.ODT.VSDevTools.ORADBPROJ.DBREFNODE";
    /// <summary>
    /// Both bind-variable dialogs share the QueryParameter_Dialog topic and exist only as
    /// HELPBUTTON_ constants.
    /// </summary>
    public const string HELPBUTTON_QW_BINDVAR_PLSQLBLOCK_RUN_DIALOG = "Oracle.ODT.VSDevTools.QueryParameter_Dialog";
    public const string HELPBUTTON_QW_BINDVAR_DIALOG = "Oracle.ODT.VSDevTools.QueryParameter_Dialog";
 
    /// <summary>
    /// The pluggable database block holds one keyword for item nodes, one for the folder, and one
    /// for each plug, unplug, clone, close, create and open dialog.
    /// </summary>
    public const string F1HELP_PLUGGABLE_DATABASE_NODES = "Oracle.ODT.VSDevTools.Pluggable_Database_Nodes";
    public const string F1HELP_PLUGGABLE_DATABASES_NODE = "Oracle.ODT.VSDevTools.Pluggable_Databases_node";   
    public const string F1HELP_PLUGGABLE_DATABASE_PLUG_DIALOG = "Oracle.ODT.VSDevTools.Plug_pdb_Dialog";
    public const string F1HELP_PLUGGABLE_DATABASE_UNPLUG_DIALOG = "Oracle.ODT.VSDevTools.Unplug_pdb_Dialog";
    public const string F1HELP_PLUGGABLE_DATABASE_CLONE_DIALOG = "Oracle.ODT.VSDevTools.Clone_pdb_Dialog";
    public const string F1HELP_PLUGGABLE_DATABASE_CLOSE_DIALOG = "Oracle.ODT.VSDevTools.Close_pdb_dialog";
    public const string F1HELP_PLUGGABLE_DATABASE_NEWPDB_DIALOG = "Oracle.ODT.VSDevTools.New_pdb_Dialog";
    public const string F1HELP_PLUGGABLE_DATABASE_OPENPDB_DIALOG = "Oracle.ODT.VSDevTools.Open_pbd_Dialog";
    /// <summary>
    /// The grant-debug-privileges dialog keyword is unrelated to
    /// F1HELP_GRANT_REVOKE_PRIVILEGES_DIALOG despite the similar names.
    /// </summary>
    public const string F1HELP_GRANT_DEBUG_PRIVILEGES_DIALOG = "Oracle.ODT.VSDevTools.GrantDebugPrivs_Dialog";
    /// <summary>
    /// The PL/SQL code editor keyword is separate from the SQL editor pair near the top.
    /// </summary>
    public const string F1HELP_ODT_PLSQL_CODE_EDITOR = "Oracle.ODT.VSDevTools.PLSQL_Code_Editor";

    /// <summary>
    /// Materialized views get a plural and a singular keyword at the top level, outside the
    /// ServerExplorer segment that other tree nodes use.
    /// </summary>
    public const string F1HELP_MATERIALIZED_VIEWS_NODES = "Oracle.ODT.VSDevTools.MaterializedViews_Nodes";
    public const string F1HELP_MATERIALIZED_VIEWS_NODE = "Oracle.ODT.VSDevTools.MaterializedViews_Node";
    #endregion
  }
}
