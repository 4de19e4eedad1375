/*
 * Holds a fixed table of help keywords as public string constants, one per dialog, designer,
 * Server Explorer node, option page, database project node or SQL statement. The class has no
 * methods, fields or state besides these constants, so other code reads a keyword by name, as in
 * OracleVSHelpKeywords.F1HELP_SQLEDITOR. Because every member is const, the compiler copies each
 * value into any assembly that references it, so a changed string takes effect in those assemblies
 * only after they are rebuilt.
 */
namespace Oracle.VsDevTools
{
    /// <summary>
    /// A plain, non-static class whose members are all compile-time constants reached through the
    /// type name. Names carry one of two prefixes, F1HELP_ or HELPBUTTON_. Wherever one screen has
    /// both, the two strings are identical, but they are separate literals, so editing one of a
    /// pair does not change the other.
    /// </summary>
    public class OracleVSHelpKeywords
    {
        /// <summary>
        /// The apply-filter and connection dialogs both map to the Connection_Dialog_Box keyword,
        /// so all four constants in this block resolve to one string. Giving the filter dialog its
        /// own topic means changing its pair here.
        /// </summary>
        public const string F1HELP_APPLYFILTERDIALOG = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
        public const string HELPBUTTON_APPLYFILTERDIALOG = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
        public const string F1HELP_CONNECTIONDIALOG = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
        public const string HELPBUTTON_CONNECTIONDIALOG = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
        /// <summary>
        /// The password dialog pair is keyed on the Server_Login segment rather than a name that
        /// ends in Dialog.
        /// </summary>
        public const string F1HELP_PASSWORDDIALOG = "Oracle.ODT.VSDevTools.Server_Login";
        public const string HELPBUTTON_PASSWORDDIALOG = "Oracle.ODT.VSDevTools.Server_Login";

        /// <summary>
        /// Designer keywords put the object category (Functions, Stored_Procedures, Packages) as a
        /// dotted segment before the page name. The F1HELP_ and HELPBUTTON_ strings in each pair
        /// match exactly.
        /// </summary>
        public const string F1HELP_FUNCTIONDESIGNER = "Oracle.ODT.VSDevTools.Functions.Function_Designer";
        public const string HELPBUTTON_FUNCTIONDESIGNER = "Oracle.ODT.VSDevTools.Functions.Function_Designer";

        public const string F1HELP_STOREDPROCDESIGNER = "Oracle.ODT.VSDevTools.Stored_Procedures.Stored_Procedure_Designer";
        public const string HELPBUTTON_STOREDPROCDESIGNER = "Oracle.ODT.VSDevTools.Stored_Procedures.Stored_Procedure_Designer";

        public const string F1HELP_PACKAGEDESIGNER = "Oracle.ODT.VSDevTools.Packages.Package_Designer";
        public const string HELPBUTTON_PACKAGEDESIGNER = "Oracle.ODT.VSDevTools.Packages.Package_Designer";

        /// <summary>
        /// The run dialog pair, like the connection dialog, has no category segment and sits
        /// directly under VSDevTools.
        /// </summary>
        public const string F1HELP_RUNDIALOG = "Oracle.ODT.VSDevTools.Run_Dialog_Box";
        public const string HELPBUTTON_RUNDIALOG = "Oracle.ODT.VSDevTools.Run_Dialog_Box";

        /// <summary>
        /// The add-trigger dialog is filed under the Tables segment, next to the table designer
        /// keyword further down.
        /// </summary>
        public const string F1HELP_ADDTRIGGERDIALOG = "Oracle.ODT.VSDevTools.Tables.Add_Trigger_Dialog_Box";
        public const string HELPBUTTON_ADDTRIGGERDIALOG = "Oracle.ODT.VSDevTools.Tables.Add_Trigger_Dialog_Box";

        /// <summary>
        /// The XML schema dialog pair points at the XML_Schema_Designer keyword, not at a
        /// Dialog_Box one.
        /// </summary>
        public const string F1HELP_XMLSCHEMADIALOG = "Oracle.ODT.VSDevTools.XML_Schema_Designer";
        public const string HELPBUTTON_XMLSCHEMADIALOG = "Oracle.ODT.VSDevTools.XML_Schema_Designer";

        /// <summary>
        /// The add-method pair holds the same Package_Designer string as the package designer
        /// constants above, so as strings the two cannot be told apart.
        /// </summary>
        public const string F1HELP_ADDMETHODDIALOG = "Oracle.ODT.VSDevTools.Packages.Package_Designer";
        public const string HELPBUTTON_ADDMETHODDIALOG = "Oracle.ODT.VSDevTools.Packages.Package_Designer";

        public const string F1HELP_SQLEDITOR = "Oracle.ODT.VSDevTools.SQL_Editor";
        public const string HELPBUTTON_SQLEDITOR = "Oracle.ODT.VSDevTools.SQL_Editor";

        /// <summary>
        /// The SQL*Plus script dialog keyword spells the tool as SQLPlus, with no asterisk, inside
        /// the path.
        /// </summary>
        public const string F1HELP_RUNSQLPLUSSCRIPTDIALOG = "Oracle.ODT.VSDevTools.Run_SQLPlus_Script_Dialog";
        public const string HELPBUTTON_RUNSQLPLUSSCRIPTDIALOG = "Oracle.ODT.VSDevTools.Run_SQLPlus_Script_Dialog";

        /// <summary>
        /// From here on, most screens have only an F1HELP_ constant with no HELPBUTTON_ partner.
        /// Code that needs a button keyword for one of them has no constant in this class to read.
        /// </summary>
        public const string F1HELP_SEQUENCEDESIGNER = "Oracle.ODT.VSDevTools.Sequence_Designer";
        public const string F1HELP_SYNONYMDESIGNER = "Oracle.ODT.VSDevTools.Synonym_Designer";
        public const string F1HELP_TABLEDESIGNER = "Oracle.ODT.VSDevTools.Tables.Table_Designer";
        public const string F1HELP_VIEWDESIGNER = "Oracle.ODT.VSDevTools.View_Designer";
        public const string F1HELP_ORACLEEXPLORER = "Oracle.ODT.VSDevTools.OracleExplorer.About_Oracle_Explorer";
        public const string F1HELP_ORACLEDATAADAPTER = "Oracle.ODT.VSDevTools.OracleDataAdapter_Wizard";
        public const string F1HELP_ORACLEDEPLOYMENTWIZARD = "Oracle.ODT.VSDevTools.Oracle_Deployment_Wizard_for_.NET";
        /// <summary>
        /// Server Explorer node keywords come in container and member pairs, such as
        /// Data_Connections_Node for the container and Data_Connection_Node for one entry. Each
        /// sits under the ServerExplorer segment.
        /// </summary>
        public const string F1HELP_CONNECTIONSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Data_Connections_Node";
        public const string F1HELP_CONNECTIONNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Data_Connection_Node";
        public const string F1HELP_SCHEMASNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Schemas_Node";
        public const string F1HELP_SCHEMANODE = "Oracle.ODT.VSDevTools.ServerExplorer.Schema_Node";
        /// <summary>
        /// ADDM task and AWR snapshot nodes follow the same container and member pattern. Their
        /// dialogs have separate keywords near the end of the class.
        /// </summary>
        public const string F1HELP_ADDMTASKSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.ADDMTasks_Node";
        public const string F1HELP_ADDMTASKNODE = "Oracle.ODT.VSDevTools.ServerExplorer.ADDMTask_Node";
        public const string F1HELP_AWRSNAPSHOTSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.AwrSnapshots_Node";
        public const string F1HELP_AWRSNAPSHOTNODE = "Oracle.ODT.VSDevTools.ServerExplorer.AwrSnapshot_Node";
        public const string F1HELP_TABLESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Tables_Node";
        public const string F1HELP_TABLENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Table_Node";
        /// <summary>
        /// Columns, constraints, indexes and triggers are the child nodes of a single table node.
        /// </summary>
        public const string F1HELP_TABLECOLUMNNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Table_Column_Node";
        public const string F1HELP_TABLECONSTRAINTSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Constraints_Node";
        public const string F1HELP_TABLECONSTRAINTNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Constraint_Node";
        public const string F1HELP_TABLEINDEXESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Indexes_Node";
        public const string F1HELP_TABLEINDEXNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Index_Node";
        public const string F1HELP_TABLETRIGGERSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Triggers_Node";
        public const string F1HELP_TABLETRIGGERNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Trigger_Node";
        public const string F1HELP_VIEWSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Views_Node";
        public const string F1HELP_VIEWNODE = "Oracle.ODT.VSDevTools.ServerExplorer.View_Node";
        public const string F1HELP_VIEWCOLUMNNODE = "Oracle.ODT.VSDevTools.ServerExplorer.View_Column_Node";
        /// <summary>
        /// The view trigger keys hold the same strings as the table trigger keys above,
        /// Triggers_Node and Trigger_Node, so one keyword serves both parents.
        /// </summary>
        public const string F1HELP_VIEWTRIGGERSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Triggers_Node";
        public const string F1HELP_VIEWTRIGGERNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Trigger_Node";
        public const string F1HELP_STOREDPROCSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedures Node";
        public const string F1HELP_STOREDPROCNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure_Node";
        public const string F1HELP_STOREDPROCPARAMNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Stored_Procedure Nodes: Parameter Nodes";
        public const string F1HELP_FUNCSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Functions_Node";
        public const string F1HELP_FUNCNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Function_Node";
        public const string F1HELP_FUNCPARAMNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Function_Nodes:_Parameter Nodes";
        public const string F1HELP_FUNCRETURNVALUENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Function Nodes:_Return_Value_Node";
        /// <summary>
        /// Packages split into the package node, the procedures and functions listed from its
        /// specification, and the body node.
        /// </summary>
        public const string F1HELP_PKGSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Packages_Node";
        public const string F1HELP_PKGNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Package_Node";
        public const string F1HELP_PKGSTOREDPROCNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Package_Specification_Procedures_Node";
        public const string F1HELP_PKGFUNCNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Package_Specification_Functions_Node";
        public const string F1HELP_PKGBODYNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Package_Body Node";
        public const string F1HELP_SYNONYMSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Synonyms_Node";
        public const string F1HELP_SYNONYMNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Synonym_Node";
        public const string F1HELP_SEQUENCESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Sequences_Node";
        public const string F1HELP_SEQUENCENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Sequence_Node";
        /// <summary>
        /// The AQ node heads four groups of container and member pairs: queues, queue tables,
        /// propagations and subscribers.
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
        /// Role and user nodes each have a container key and a member key. Their designers are
        /// listed separately below.
        /// </summary>
        public const string F1HELP_ROLESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Roles_Node";
        public const string F1HELP_ROLENODE = "Oracle.ODT.VSDevTools.ServerExplorer.Role_Node";
        public const string F1HELP_USERSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Users_Node";
        public const string F1HELP_USERNODE = "Oracle.ODT.VSDevTools.ServerExplorer.User_Node";
        public const string F1HELP_JAVACLASSESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Java_Classes_Node";
        public const string F1HELP_JAVACLASSNODE = "Oracle.ODT.VSDevTools.ServerExplorer.Java_Class_Node";
        public const string F1HELP_XMLDATABASENODE = "Oracle.ODT.VSDevTools.ServerExplorer.XML_Database_Node";
        public const string F1HELP_XMLSCHEMASNODE = "Oracle.ODT.VSDevTools.ServerExplorer.XML_Schemas_Node";
        public const string F1HELP_XMLSCHEMANODE = "Oracle.ODT.VSDevTools.ServerExplorer.XML_Schema_Node";
        /// <summary>
        /// The assembly constants are named CLR but the keyword segment reads NET_Assemblies_Node
        /// and NET_Assembly_Node.
        /// </summary>
        public const string F1HELP_CLRASSEMBLIESNODE = "Oracle.ODT.VSDevTools.ServerExplorer.NET_Assemblies_Node";
        public const string F1HELP_CLRASSEMBLYNODE = "Oracle.ODT.VSDevTools.ServerExplorer.NET_Assembly_Node";

        /// <summary>
        /// These five use the Oracle.ODT.SQL prefix and the SQL statement text, with its spaces, as
        /// the last segment. The spaces are part of each value and are kept character for
        /// character.
        /// </summary>
        public const string F1HELP_CREATEPACKAGE = "Oracle.ODT.SQL.CREATE PACKAGE";
        public const string F1HELP_CREATEPACKAGEBODY = "Oracle.ODT.SQL.CREATE PACKAGE BODY";
        public const string F1HELP_CREATESTOREDPROCEDURE = "Oracle.ODT.SQL.CREATE PROCEDURE";
        public const string F1HELP_CREATEFUNCTION = "Oracle.ODT.SQL.CREATE FUNCTION";
        public const string F1HELP_CREATETRIGGER = "Oracle.ODT.SQL.CREATE TRIGGER";

        /// <summary>
        /// The query window keyword stands apart from the data window keyword listed further down.
        /// </summary>
        public const string F1HELP_ORACLEQUERYWINDOW = "Oracle.ODT.VSDevTools.Oracle_Query_Window";

        /// <summary>
        /// The external-application debug port dialog has only a HELPBUTTON_ constant, with no
        /// F1HELP_ partner. It shares the PLSQLDebugging segment with the debugging option page
        /// below it.
        /// </summary>
        public const string HELPBUTTON_EXTAPPDBGPORTDIALOG = "Oracle.ODT.VSDevTools.PLSQLDebugging.ExternalAppDebugPort";
        public const string F1HELP_TOOLSOPTIONS = "Oracle.ODT.VSDevTools.PLSQLDebugging.OptionPage";
        public const string HELPBUTTON_TOOLSOPTIONS = "Oracle.ODT.VSDevTools.PLSQLDebugging.OptionPage";
        /// <summary>
        /// Option page keywords end in OptionPage, and the feature is named in the segment before
        /// it: ExplainPlan, DataQueryWindow or ServerExplorer.
        /// </summary>
        public const string F1HELP_TOOLSOPTIONSEXPLAINPLAN = "Oracle.ODT.VSDevTools.ExplainPlan.OptionPage";
        public const string F1HELP_TOOLSOPTIONSDATAWINDOWPAGE = "Oracle.ODT.VSDevTools.DataQueryWindow.OptionPage";
        public const string F1HELP_TOOLSOPTIONSSERVEREXLORERNODES = "Oracle.ODT.VSDevTools.ServerExplorer.OptionPage";
        public const string F1HELP_PREVIEWSQLDIALOG = "Oracle.ODT.VSDevTools.Preview_SQL_Dialog_Box";
        /// <summary>
        /// The add-database-reference dialog sits directly under VSDevTools, apart from the
        /// ORADBPROJ node keywords at the end of the class.
        /// </summary>
        public const string F1HELP_ADDDBREFERENCEDIALOG = "Oracle.ODT.VSDevTools.Add_Database_Reference_Dialog";
        public const string F1HELP_SQLPARAMINPUTDIALOG = "Oracle.ODT.VSDevTools.ORADBPROJ.FILENODE";
        public const string F1HELP_RUNONDIALOG = "Oracle.ODT.VSDevTools.Run_On_Dialog_Box";
        public const string F1HELP_ORACLECUSTOMCLASSWIZARD = "Oracle.ODT.VSDevTools.Oracle_Custom_Class_Wizard";

        /// <summary>
        /// User-defined type keywords cover the category node, object types with their bodies,
        /// attributes, methods, method parameters and return values, and the collection types.
        /// </summary>
        public const string F1HELP_UDT_CATEGORY_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.User_Defined_Types_Node";
        public const string F1HELP_UDT_OBJECT_TYPE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Object_Type_Node";
        public const string F1HELP_UDT_OBJECT_METHOD_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Object_Method_Node";
        public const string F1HELP_UDT_OBJECT_TYPE_METHOD_PROCEDURE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Procedure_Node";
        public const string F1HELP_UDT_OBJECT_TYPE_METHOD_FUNCTION_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Function_Node";
        public const string F1HELP_UDT_OBJECT_TYPE_BODY_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Object_Type_Body_Node";
        public const string F1HELP_UDT_OBJECT_TYPE_ATTRIBUTE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Object_Attribute_Node";
        public const string F1HELP_UDT_OBJECT_TYPE_METHOD_RETURNVALUE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Returnvalue_Node";
        public const string F1HELP_UDT_OBJECT_TYPE_METHOD_PARAMETER_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt_Object_Type_Method_Parameter_Node";
        /// <summary>
        /// The VARRAY and nested-table node keywords, and the two collection dialogs below, put Udt
        /// as its own dotted segment. The other UDT keywords fold it into the name or leave it out.
        /// </summary>
        public const string F1HELP_UDT_VARRAY_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt.VARRAY_Node";
        public const string F1HELP_UDT_NESTEDTABLE_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Udt.Nested_Table_Node";
        /// <summary>
        /// The collection type and object type dialogs use a Udt_ name prefix rather than a
        /// separate segment.
        /// </summary>
        public const string F1HELP_UDT_COLLECTION_TYPE_DIALOG = "Oracle.ODT.VSDevTools.Udt_Collection_Type_Dialog";
        public const string F1HELP_UDT_OBJECT_TYPE_DIALOG = "Oracle.ODT.VSDevTools.Udt_Object_Type_Dialog";
        public const string F1HELP_UDT_INLINE_UDT_NODE = "Oracle.ODT.VSDevTools.ServerExplorer.Inline_UDT_Nodes";
        public const string F1HELP_UDT_NESTEDTABLE_DIALOG = "Oracle.ODT.VSDevTools.Udt.Nested_Table_Dialog";
        public const string F1HELP_UDT_VARRAY_DIALOG = "Oracle.ODT.VSDevTools.Udt.Varray_Dialog";
        
        /// <summary>
        /// The grant and revoke privileges dialog is one keyword for both actions.
        /// </summary>
        public const string F1HELP_GRANT_REVOKE_PRIVILEGES_DIALOG = "Oracle.ODT.VSDevTools.Grant_Revoke_Privileges_Dialog";
        
        public const string F1HELP_SELECT_DBPROJECT_DIALOG = "Oracle.ODT.VSDevTools.ORADBPROJ.FILENODE";

        public const string F1HELP_DATAWINDOW = "Oracle.ODT.VSDevTools.Data_Window";

        public const string F1HELP_IMPORTTABLE = "Oracle.ODT.VSDevTools.Import_Tables_Wizard";

        /// <summary>
        /// The user and role designers pair with the user and role nodes above but use Designer
        /// names. The PL/SQL compiler options entry is a Tools Options page that does not end in
        /// OptionPage.
        /// </summary>
        public const string F1HELP_USER_DESIGNER = "Oracle.ODT.VSDevTools.User_Designer";
        public const string F1HELP_ROLE_DESIGNER = "Oracle.ODT.VSDevTools.Role_Designer";
        public const string F1HELP_PLSQL_COMPILER_OPTS_TOOLSOPTS_PAGE = "Oracle.ODT.VSDevTools.Plsql_Compiler_Options_Page";

        /// <summary>
        /// The queue and queue table designers map to Dialog_Box keywords, so they differ from the
        /// Queue_Node and QueueTable_Node strings.
        /// </summary>
        public const string F1HELP_QUEUEDESIGNER = "Oracle.ODT.VSDevTools.Queue_Dialog_Box";
        public const string F1HELP_QUEUETABLEDESIGNER = "Oracle.ODT.VSDevTools.QueueTable_Dialog_Box";
        
        /// <summary>
        /// The DDEX segment groups the input, batch processing and batch processing error dialogs,
        /// each as a matching F1HELP_ and HELPBUTTON_ pair.
        /// </summary>
        public const string F1HELP_SE_MS_INPUT_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Input_Dialog";
        public const string HELPBUTTON_SE_MS_INPUT_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Input_Dialog";
        public const string F1HELP_SE_MS_BATCH_PROCESSING_ERROR_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Error_Dialog";
        public const string HELPBUTTON_SE_MS_BATCH_PROCESSING_ERROR_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Error_Dialog";
        public const string F1HELP_SE_MS_BATCH_PROCESSING_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Dialog";
        public const string HELPBUTTON_SE_MS_BATCH_PROCESSING_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Dialog";
        /// <summary>
        /// The performance analyzer constant maps to the DB_Perf_Tool keyword.
        /// </summary>
        public const string F1HELP_ORACLE_PERFORMACE_ANALYZER = "Oracle.ODT.VSDevTools.DB_Perf_Tool";

        /// <summary>
        /// The ADDM task and AWR snapshot dialogs have only F1HELP_ keywords, with no button pair.
        /// </summary>
        public const string F1HELP_ADDM_TASK_DIALOG = "Oracle.ODT.VSDevTools.ADDM_Task_Dialog";
        public const string F1HELP_AWR_SNAPSHOT_DIALOG = "Oracle.ODT.VSDevTools.AWR_Snapshot_Dialog";
        /// <summary>
        /// The category filters dialog is the last DDEX pair, and both strings match.
        /// </summary>
        public const string F1HELP_CATEGORY_FILTERS_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Category_Filters_Dialog";
        public const string HELPBUTTON_CATEGORY_FILTERS_DIALOG = "Oracle.ODT.VSDevTools.DDEX.Category_Filters_Dialog";
        public const string F1HELP_ADDM_ANALYSIS_REPORT = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
        public const string F1HELP_SQL_TUNING_REPORT = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";

        // PLSQLDebugging Config Dialog

        public const string HELPBUTTON_PLSQLDBGCONFIGDIALOG = "Oracle.ODT.VSDevTools.PLSQLDebugging_Config_Dialog";

        //DB Project
        public const string F1HELP_ORADBPROJ_PROJECTNODE = "Oracle.ODT.VSDevTools.ORADBPROJ.PROJECTNODE";
        /// <summary>
        /// Database project node keywords, together with the project node entry above, share the
        /// ORADBPROJ segment and end in an upper-case node name: project, folder, file, the
        /// references container and a single reference.
        /// </summary>
        public const string F1HELP_ORADBPROJ_FOLDERNODE = "Oracle.ODT.VSDevTools.ORADBPROJ.FOLDERNODE";
        /// <summary>
        /// The same FILENODE string also appears as separate literals in the SQL parameter input
        /// and select-project dialog constants, so editing this value leaves those two unchanged.
        /// </summary>
        public const string F1HELP_ORADBPROJ_FILENODE = "Oracle.ODT.VSDevTools.ORADBPROJ.FILENODE";
        /// <summary>
        /// The reference keys form a container and member pair, DBREFSNODE for the collection and
        /// DBREFNODE for each entry.
        /// </summary>
        public const string F1HELP_ORADBPROJ_DBREFSNODE = "Oracle.ODT.VSDevTools.ORADBPROJ.DBREFSNODE";
        public const string F1HELP_ORADBPROJ_DBREFNODE = "Oracle.ODT.VSDevTools.ORADBPROJ.DBREFNODE";
    }
}
