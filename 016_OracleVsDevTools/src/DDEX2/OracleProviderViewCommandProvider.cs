/*
 * Builds the context-menu commands that Data Explorer requests for Oracle nodes. The node's type
 * string, taken from the first request parameter, selects a builder delegate from a static table,
 * and each builder belongs to a per-type handler singleton. Multiple-selection commands on
 * category nodes go to the selection handler instead. Each resulting OracleProviderViewMenuCommand
 * stores the view hierarchy and up to two handler delegates, and its static callbacks forward the
 * framework's invoke and status events to those delegates. The rename variant records the argument
 * passed to Invoke before it runs its execute handler.
 */
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Resolves each requested command by node type and never builds command objects itself, so
    /// adding a node type means adding one table entry and the handler it points to.
    /// </summary>
    internal class OracleProviderViewCommandProvider : DataViewCommandProvider
    {
        /// <summary>
        /// Runs once, before the first CreateCommand, so the table is complete before any lookup.
        /// Dictionary.Add throws on a duplicate key, so each type string may appear only once. One
        /// handler may serve several keys, though.
        /// </summary>
        static OracleProviderViewCommandProvider()
        {
            s_vCommandBuilderDictionary = new Dictionary<string, OracleProviderViewMenuCommandBuilderDelegate>();

            // CreateCommand falls back to an empty type string when no parameters are given, so
            // this entry sends that case to the common handler instead of failing the lookup.
            s_vCommandBuilderDictionary.Add(string.Empty, OracleProviderCommonCommandHandler.Instance.CreateViewMenuCommand);

            // Keys use the default comparer, so they must match parameters[0].ToString() exactly,
            // including case. For example, "tables" would not find the "Tables" entry.
            s_vCommandBuilderDictionary.Add("OracleConnection", OracleProviderConnectionCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("ADDMTasks", OracleProviderADDMTasksCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("AQ", OracleProviderAdvancedQueuesCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Assemblies", OracleProviderAssembliesCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Assembly", OracleProviderAssemblyCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("AWRSnapshots", OracleProviderAWRSnapshotsCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Functions", OracleProviderFunctionsCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("JavaClasses", OracleProviderJavaClassesCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Packages", OracleProviderPackagesCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Procedures", OracleProviderProceduresCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Queues", OracleProviderQueuesCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("QueueTables", OracleProviderQueueTablesCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("QueueSubscribers", OracleProviderQueueSubscribersCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("QueuePropagations", OracleProviderQueuePropagationsCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Roles", OracleProviderRolesCommandHandler.Instance.CreateViewMenuCommand);
            // The schema and user keys share handlers: "Schemas" and "Users" both map to the users
            // handler here, and "Schema" and "User" both map to the single-user handler further
            // down.
            s_vCommandBuilderDictionary.Add("Schemas", OracleProviderUsersCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Sequences", OracleProviderSequencesCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Synonyms", OracleProviderSynonymsCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Tables", OracleProviderTablesCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("UserDefinedTypes", OracleProviderUserDefinedTypesCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Users", OracleProviderUsersCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Views", OracleProviderViewsCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("XMLDatabase", OracleProviderXMLDatabaseCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("XMLSchemas", OracleProviderXMLSchemasCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("PluggableDBs", OracleProviderPluggableDBsCommandHandler.Instance.CreateViewMenuCommand);

            // Entries from here on cover single objects and their child folders. Table columns,
            // constraints and indexes, in both folder and single form, all share the table-design
            // handler.
            s_vCommandBuilderDictionary.Add("Table", OracleProviderTableCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("TableColumn", OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("TableConstraints", OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("TableIndexes", OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Package", OracleProviderPackageCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("PackageBody", OracleProviderPackageBodyCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("View", OracleProviderViewCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("ViewColumn", OracleProviderViewDesignCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Sequence", OracleProviderSequenceCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Synonym", OracleProviderSynonymCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("ADDMTask", OracleProviderADDMTaskCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("AWRSnapshot", OracleProviderAWRSnapshotCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Function", OracleProviderFunctionCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Procedure", OracleProviderProcedureCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("PackageMethod", OracleProviderPackageMethodCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("User", OracleProviderUserCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Schema", OracleProviderUserCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Role", OracleProviderRoleCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("UserDefinedTypeBody", OracleProviderUserDefinedTypeBodyCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("UserDefinedType", OracleProviderUserDefinedTypeCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("UserDefinedTypeAttribute", OracleProviderUserDefinedTypeAttributeCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("UserDefinedTypeMethod", OracleProviderUserDefinedTypeMethodCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("QueueTable", OracleProviderQueueTableCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("Queue", OracleProviderQueueCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("QueuePropagation", OracleProviderQueuePropagationCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("QueueSubscriber", OracleProviderQueueSubscriberCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("TableIndex", OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("TableConstraint", OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("TableTrigger", OracleProviderTableTriggerCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("TableTriggers", OracleProviderTableTriggersCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("ViewTrigger", OracleProviderViewTriggerCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("ViewTriggers", OracleProviderViewTriggersCommandHandler.Instance.CreateViewMenuCommand);
            // XMLSchema nodes get only the common commands, the same builder as the empty-type
            // fallback.
            s_vCommandBuilderDictionary.Add("XMLSchema", OracleProviderCommonCommandHandler.Instance.CreateViewMenuCommand);
            s_vCommandBuilderDictionary.Add("PluggableDB", OracleProviderPluggableDBCommandHandler.Instance.CreateViewMenuCommand);
        }

        //So that we dont have to create a new parameter list just to denote multiple object selection
        public const int s_vMultipleSelectionItem = -3;

        //Command Builder dictionary for various database objects.
        private static Dictionary<string, OracleProviderViewMenuCommandBuilderDelegate> s_vCommandBuilderDictionary;
        #region Constructors and Init/Dispose
        public OracleProviderViewCommandProvider()
        {
        }
        #endregion Constructors and Init/Dispose

        #region Method Overrides
        /// <summary>
        /// The node type comes from parameters[0]. A category node asking for a multiple-selection
        /// command gets the selection handler's command; every other request is answered by the
        /// table entry for the type. If parameters[0] is null, ToString throws
        /// NullReferenceException before the try is reached.
        /// </summary>
        protected override MenuCommand CreateCommand(int itemId, CommandID commandId, object[] parameters)
        {
            // Stays empty when parameters is null or has no elements, which selects the
            // common-handler entry.
            string _sItemType = string.Empty;
            if (parameters != null && parameters.Length > 0)
                _sItemType = parameters[0].ToString();

            try
            {
                // Both tests must pass. A multiple-selection command on a single-object node, or
                // any other command on a category node, still goes through the table.
                if (OracleProviderObjectTypeNames.IsCategoryType(_sItemType) && OracleProviderSelectionCommandHandler.IsMultipleSelectionCommand(commandId))
                {
                    return OracleProviderSelectionCommandHandler.Instance.CreateViewMenuCommand(itemId, Site, commandId);
                }
                else
                {
                    // The indexer throws KeyNotFoundException for an unregistered type. The catch
                    // below also receives any KeyNotFoundException raised inside a builder, and
                    // reports it the same way.
                    var _vBuilderFunction = s_vCommandBuilderDictionary[_sItemType];
                    return _vBuilderFunction(itemId, Site, commandId);
                }
            }
            catch (KeyNotFoundException)
            {
                // Turns the failed lookup into NotImplementedException naming the type, so the
                // unregistered type appears in the error message.
                throw new NotImplementedException("No command handler is regsitered for object type " + _sItemType);
            }
        }

        /// <summary>
        /// The parameters are ignored. The item id passed on is the -3 sentinel rather than a node
        /// id, so the selection handler receives no single node.
        /// </summary>
        protected override MenuCommand CreateSelectionCommand(CommandID commandId, object[] parameters)
        {
            return OracleProviderSelectionCommandHandler.Instance.CreateViewMenuCommand(s_vMultipleSelectionItem, Site, commandId);

        }

        protected override void UpdateCommandStatus(MenuCommand command, object[] parameters)
        {
            //Selection (derived :) type is not handled in this class as of now
            base.UpdateCommandStatus(command, parameters);
        }
        #endregion Method Overrides

        #region Helpers Routines 
        protected virtual void OnGetCommandStatus(OracleProviderViewMenuCommand command)
        {
        }
        #endregion Helper Routines
    }

    /// <summary>
    /// A menu command that carries what its handlers need: the hierarchy to look up the connection
    /// and nodes, plus optional execute and status delegates that receive the command itself.
    /// </summary>
    internal class OracleProviderViewMenuCommand : DataViewMenuCommand
    {
        private IVsDataViewHierarchy m_vViewHierarchy;
        public IVsDataViewHierarchy ViewHierarchy
        {
            get { return m_vViewHierarchy; }
        }

        private OracleProviderCommandHandler m_vExecuteCommandHandler;
        public OracleProviderCommandHandler ExecuteCommandHandler
        {
            get { return m_vExecuteCommandHandler; }
        }

        private OracleProviderCommandHandler m_vStatusCommandHandler;
        public OracleProviderCommandHandler StatusCommandHandler
        {
            get { return m_vStatusCommandHandler; }
        }

        /// <summary>
        /// No callbacks are given to the base, so both handler properties stay null.
        /// </summary>
        public OracleProviderViewMenuCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            : base(itemId, command)
        {
            m_vViewHierarchy = viewHierarchy;
        }

        /// <summary>
        /// Registers only the static ExecuteCommand with the base. StatusCommandHandler stays null,
        /// and command state is left to the base class.
        /// </summary>
        public OracleProviderViewMenuCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler handler)
            : base(itemId, command, ExecuteCommand)
        {
            m_vViewHierarchy = viewHierarchy;
            m_vExecuteCommandHandler = handler;
        }

        /// <summary>
        /// The status delegate comes before the execute delegate, in both the parameters and the
        /// base call; swapping the arguments would run the action when a status update is
        /// requested.
        /// </summary>
        public OracleProviderViewMenuCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler statusHandler, OracleProviderCommandHandler handler)
            : base(itemId, command, UpdateCommandStatus, ExecuteCommand)
        {
            m_vViewHierarchy = viewHierarchy;
            m_vExecuteCommandHandler = handler;
            m_vStatusCommandHandler = statusHandler;
        }


        /// <summary>
        /// This callback is static because an instance method cannot be referenced in a
        /// constructor's base call. The instance is therefore recovered from sender.
        /// </summary>
        private static void ExecuteCommand(object sender, EventArgs e)
        {
            OracleProviderViewMenuCommand _vCommand = sender as OracleProviderViewMenuCommand;
            // Does nothing when the sender is another command type or when no execute delegate was
            // supplied.
            if (_vCommand != null && _vCommand.m_vExecuteCommandHandler != null)
            {
                _vCommand.m_vExecuteCommandHandler(_vCommand);
            }
        }

        /// <summary>
        /// Follows the same pattern as ExecuteCommand, but for status queries. It is registered
        /// only by the constructor that takes a status delegate.
        /// </summary>
        private static void UpdateCommandStatus(object sender, EventArgs e)
        {
            OracleProviderViewMenuCommand _vCommand = sender as OracleProviderViewMenuCommand;
            if (_vCommand != null && _vCommand.m_vStatusCommandHandler != null)
            {
                _vCommand.m_vStatusCommandHandler(_vCommand);
            }
        }
    }

    /// <summary>
    /// Adds the new name to the command so the execute handler can read it through NewName.
    /// </summary>
    internal class OracleProviderViewMenuRenameCommand : OracleProviderViewMenuCommand
    {
        /// <summary>
        /// Empty until the first Invoke call. After that it holds the last argument, or null if
        /// that argument was not a string.
        /// </summary>
        string m_sNewName = string.Empty;
        public OracleProviderViewMenuRenameCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            : base(itemId, viewHierarchy, command)
        {
        }

        public OracleProviderViewMenuRenameCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler handler)
            : base(itemId, viewHierarchy, command, handler)
        {
        }

        public OracleProviderViewMenuRenameCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command, OracleProviderCommandHandler statusHandler, OracleProviderCommandHandler handler)
            : base(itemId, viewHierarchy, command, statusHandler, handler)
        {
        }

        public string NewName
        {
            get { return m_sNewName; }
        }

        /// <summary>
        /// Stores the argument before calling the handler, so NewName is already set when the
        /// handler reads it. The handler is called directly rather than through base.Invoke; with
        /// no execute delegate, Invoke only records the name.
        /// </summary>
        public override void Invoke(object arg)
        {
            m_sNewName = arg as string;
            if (this.ExecuteCommandHandler != null)
            {
                this.ExecuteCommandHandler(this);
            }
        }
    }
}
