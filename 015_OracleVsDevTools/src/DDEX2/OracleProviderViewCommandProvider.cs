using System;
using System.Collections.Generic;

using System.ComponentModel.Design;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;

namespace Oracle.VsDevTools.DDEX2
{
#if VIEWCOMMANDPROVIDER_DELEGATE // the copy in OracleProviderViewMenuCommandDelegates.cs is built: its hierarchy parameter fits the handlers
  /// <summary>
  /// Signature every handler's CreateViewMenuCommand must match so it can be stored in the builder
  /// table and called with the item id, site and command id.
  /// </summary>
  internal delegate OracleProviderViewMenuCommand
                                OracleProviderViewMenuCommandBuilderDelegate(
                                                            int itemId,
                                                            IServiceProvider site,
                                                            CommandID commandId);
#endif

  /// <summary>
  /// Command menu handler class for Oracle Provider that
  /// will determine which menu option is being selected and make the right
  /// call.
  /// </summary>
  internal class OracleProviderViewCommandProvider : DataViewCommandProvider
  {
    #region Constants and Fields

    /// <summary>
    /// Item id passed to the selection handler when several nodes are selected, so that no single
    /// item is targeted.
    /// </summary>
    public const int s_vMultipleSelectionItem = -3;

    /// <summary>
    /// Maps an object type name from the command parameters to the handler that builds its menu
    /// command. It is filled once in the static constructor and only read afterwards.
    /// </summary>
    private static Dictionary<string, OracleProviderViewMenuCommandBuilderDelegate>
                                          s_vCommandBuilderDictionary;

    #endregion

    #region Constructors

    /// <summary>
    /// Builds the dispatch table once per process. Dictionary.Add throws on a duplicate key, so
    /// registering the same type name twice makes the type initializer fail and the provider
    /// unusable.
    /// </summary>
    static OracleProviderViewCommandProvider()
    {
      // Keys are compared with the default ordinal comparer, so the type names must match the
      // incoming parameter exactly, including case.
      s_vCommandBuilderDictionary =
                       new Dictionary<string, OracleProviderViewMenuCommandBuilderDelegate>();

      // common items like refresh, drop (if supported)
      s_vCommandBuilderDictionary.Add(string.Empty,
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderCommonCommandHandler.Instance.CreateViewMenuCommand));

      //command handlers for data connection objects
      s_vCommandBuilderDictionary.Add("OracleConnection",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderConnectionCommandHandler.Instance.CreateViewMenuCommand));

      // Plural names such as this one register category (folder) nodes. Singular names further
      // down register the individual objects inside them.
      s_vCommandBuilderDictionary.Add("ADDMTasks",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderADDMTasksCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("AQ",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderAdvancedQueuesCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Queues",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderQueuesCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("QueueTables",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderQueueTablesCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("QueueSubscribers",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderQueueSubscribersCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("QueuePropagations",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderQueuePropagationsCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Assemblies",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderAssembliesCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Assembly",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderAssemblyCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("AWRSnapshots",
                                    new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderAWRSnapshotsCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Functions",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderFunctionsCommandHandler.Instance.CreateViewMenuCommand));


      s_vCommandBuilderDictionary.Add("JavaClasses",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderJavaClassesCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Packages",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderPackagesCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Procedures",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderProceduresCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Roles",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderRolesCommandHandler.Instance.CreateViewMenuCommand));

      // The Schemas category reuses the Users handler, and Schema below reuses the User handler,
      // so schema and user nodes show the same menu commands.
      s_vCommandBuilderDictionary.Add("Schemas",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderUsersCommandHandler.Instance.CreateViewMenuCommand)); // user is superset of schema anyway

      s_vCommandBuilderDictionary.Add("Sequences",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderSequencesCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Synonyms",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderSynonymsCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Tables",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderTablesCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("UserDefinedTypes",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderUserDefinedTypesCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Users",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderUsersCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Views",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderViewsCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("XMLDatabase",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderXMLDatabaseCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("XMLSchemas",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderXMLSchemasCommandHandler.Instance.CreateViewMenuCommand));
      s_vCommandBuilderDictionary.Add("PluggableDBs",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderPluggableDBsCommandHandler.Instance.CreateViewMenuCommand));
      // command handlers for data objects

      s_vCommandBuilderDictionary.Add("Table",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderTableCommandHandler.Instance.CreateViewMenuCommand));
      // Column, constraint and index nodes, and their categories, all share the table-design
      // handler, so each of them offers the same table-design menu.
      s_vCommandBuilderDictionary.Add("TableColumn",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand));
      s_vCommandBuilderDictionary.Add("TableConstraints",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand));
      s_vCommandBuilderDictionary.Add("TableIndexes",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Package",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderPackageCommandHandler.Instance.CreateViewMenuCommand));
      s_vCommandBuilderDictionary.Add("PackageBody",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderPackageBodyCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("View",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderViewCommandHandler.Instance.CreateViewMenuCommand));
      s_vCommandBuilderDictionary.Add("ViewColumn",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderViewDesignCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Sequence",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderSequenceCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Synonym",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderSynonymCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("ADDMTask",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderADDMTaskCommandHandler.Instance.CreateViewMenuCommand));
      s_vCommandBuilderDictionary.Add("AWRSnapshot",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderAWRSnapshotCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Function",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderFunctionCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Procedure",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderProcedureCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("PackageMethod",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderPackageMethodCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("User",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderUserCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Schema",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderUserCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Role",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderRoleCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("UserDefinedTypeBody",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderUserDefinedTypeBodyCommandHandler.Instance.CreateViewMenuCommand));
      s_vCommandBuilderDictionary.Add("UserDefinedType",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderUserDefinedTypeCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("UserDefinedTypeAttribute",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderUserDefinedTypeAttributeCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("UserDefinedTypeMethod",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderUserDefinedTypeMethodCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("QueueTable",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderQueueTableCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("Queue",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderQueueCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("QueuePropagation",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderQueuePropagationCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("QueueSubscriber",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderQueueSubscriberCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("TableIndex",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("TableConstraint",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderTableDesignCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("TableTrigger",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderTableTriggerCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("TableTriggers",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderTableTriggersCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("ViewTrigger",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderViewTriggerCommandHandler.Instance.CreateViewMenuCommand));

      s_vCommandBuilderDictionary.Add("ViewTriggers",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderViewTriggersCommandHandler.Instance.CreateViewMenuCommand));

      // XML schema objects get only the common commands, like the empty-string key.
      s_vCommandBuilderDictionary.Add("XMLSchema",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderCommonCommandHandler.Instance.CreateViewMenuCommand));
      s_vCommandBuilderDictionary.Add("PluggableDB",
                                      new OracleProviderViewMenuCommandBuilderDelegate(
                                        OracleProviderPluggableDBCommandHandler.Instance.CreateViewMenuCommand));
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Routes a menu command to the handler for the node's object type. The first parameter carries
    /// the type name; when no parameters are given the type is the empty string, which selects the
    /// common handler.
    /// </summary>
    protected override MenuCommand CreateCommand(int itemId, CommandID commandId, object[] parameters)
    {
      string vObjectType = string.Empty;
      // ToString is called on parameters[0] without a null check, so a null first parameter raises
      // NullReferenceException here. That exception is not turned into NotImplementedException.
      if ((parameters != null) && (parameters.Length >= 1))
        vObjectType = parameters[0].ToString();

      // The multiple-selection check comes before the table lookup so that category nodes send
      // selection commands to the selection handler instead of their own category handler.
      try
      {
        //If this is a multiple selection... then return a non item specific menu command handler


        if (OracleProviderObjectTypeNames.IsCategoryType(vObjectType) &&
            OracleProviderSelectionCommandHandler.IsMultipleSelectionCommand(commandId))
          return OracleProviderSelectionCommandHandler.Instance.CreateViewMenuCommand(itemId, Site, commandId);

        // The indexer throws KeyNotFoundException for an unregistered type, and the catch below
        // turns it into NotImplementedException naming that type.
        OracleProviderViewMenuCommandBuilderDelegate vMenuCommandDelegate =
                                                              s_vCommandBuilderDictionary[vObjectType];
        return vMenuCommandDelegate(itemId, Site, commandId);
      }
      catch (KeyNotFoundException)
      {
        // Only a missing key is rethrown this way. Other exceptions from the handlers propagate
        // unchanged.
        throw new NotImplementedException(
                          string.Format("No command handler is regsitered for object type {0}",
                                        vObjectType));
      }
    }

    /// <summary>
    /// Selection commands always go to the selection handler with the multiple-selection item id,
    /// whatever the parameters are.
    /// </summary>
    protected override MenuCommand CreateSelectionCommand(CommandID commandId, object[] parameters)
    {
      return
          OracleProviderSelectionCommandHandler.Instance.CreateViewMenuCommand(s_vMultipleSelectionItem,
                                                                               Site, commandId);
    }

    protected override void UpdateCommandStatus(MenuCommand command, object[] parameters)
    {
      base.UpdateCommandStatus(command, parameters);
    }

    #endregion

    protected virtual void OnGetCommandStatus(OracleProviderViewMenuCommand command)
    {
    }

  }
}
