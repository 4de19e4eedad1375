/*
 * Handles Server Explorer context-menu commands on a table node and on children of a table,
 * through two singleton handlers. Each Initialize maps command IDs to builder delegates, and each
 * builder wraps one private handler method in a menu command. Every handler follows the same path:
 * it gets the explorer connection and its Oracle connection support, finds the clicked node, and
 * reads schema and table from identifier parts 0 and 1. It then refreshes the node and loads the
 * table through a connection context for that schema. If the table is gone it calls
 * HandleObjectNotFound; otherwise it opens a designer, data window or trigger dialog, passing
 * event handlers built from node paths. Each handler catches and logs its exceptions without
 * rethrowing, and the finally block writes the exit log entry.
 */
namespace Oracle.VsDevTools.DDEX2
{
	using System;
	using System.ComponentModel.Design;
	using System.Data;
	using System.Data.Common;
	using System.Data.SqlTypes;

	using Microsoft.VisualStudio.Data.Framework;
	using Microsoft.VisualStudio.Data.Services;
	using Microsoft.VisualStudio.Data.Services.SupportEntities;
	using Microsoft.Data.Entity.Design;
	using Microsoft.VisualStudio.Shell.Interop;
	using Microsoft.VisualStudio.Debugger.Interop;

	using Oracle.Management.Omo;


	/// <summary>
	/// This class represents the table command handler
	/// </summary>
	internal class OracleProviderTableCommandHandler : OracleProviderBaseCommandHandler
	{
		/// <summary>
		/// Shared instance created during type initialization; the protected constructor keeps code
		/// outside the class hierarchy from making more, so callers use Instance.
		/// </summary>
		private static OracleProviderTableCommandHandler m_vInstance = new OracleProviderTableCommandHandler();

		/// <summary>
		/// Returns OracleProviderTableCommandHandler instance
		/// </summary>
		public static OracleProviderTableCommandHandler Instance
		{
			get
			{
				return m_vInstance;
			}
		}

		/// <summary>
		/// Initializes a new instance of the OracleProviderTableCommandHandler class
		/// </summary>
		protected OracleProviderTableCommandHandler()
		{
		}

        /// <summary>
        /// Initialize the command handler instance
        /// </summary>
		public override void Initialize()
		{
			// Replaces any previous dictionary, so a second call drops earlier entries; Add throws
			// on a repeated CommandID, so each ID may be registered only once.
			this.m_vCommandBuilderDictionary = new System.Collections.Generic.Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

			// Edit data
			this.m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 6),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
					// Each builder runs for a given explorer item and binds that item id and
					// hierarchy into a command that calls OnDesignTable on this instance when
					// invoked.
					return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnDesignTable));
				});

			// Retrieve Data
			this.m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 5),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
					return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnRetrieveTableData));
				});
			
			// Create Trigger
			this.m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 16),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
					return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnAddTrigger));
				});
		}

		/// <summary>
		/// This command handles the design table command for this database connection explorer node.
		/// </summary>
		/// <param name="command">command object</param>
		private void OnDesignTable(OracleProviderViewMenuCommand command)
		{
            // Tags every activity-log entry of this call; the entry written here pairs with the
            // exit entry in finally, which runs even after the early returns.
            string methodName = "OracleTableCommandHandler.OnDesignTable";

			try
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_ENTRY,
					methodName,
					"Begin launching Table designer for table object");

				IVsDataExplorerConnection vsExpConnection = command.ViewHierarchy.ExplorerConnection;

				// The `as` cast gives null if the service is not the Oracle type; the next line
				// then throws NullReferenceException, which only the general catch logs.
				OracleProviderConnectionSupport connSupport = vsExpConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode vsExpNode = vsExpConnection.FindNode(command.ItemId);
				IVsDataObjectIdentifier objId = vsExpNode.Object.Identifier;

				// Identifier part 0 holds the schema and part 1 the table name; `as string` yields
				// null for a part that is not a string.
				string tableName = objId[1] as string;
				string schemaName = objId[0] as string;

				// The type name is read before the refresh and is used both for the not-found
				// report and to choose the designer tab.
				string objType = vsExpNode.Object.Type.Name;
				vsExpNode.Refresh(true);

				// The context is keyed by the table's schema, so the lookup and the designer work
				// against that schema.
				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
				TableBase tblObj = connCtx.GetTable(tableName, schemaName);

				// A null result or a NotInDatabase state means the table no longer exists; the
				// explorer is told through the identifier-and-type overload and no designer opens.
				if (tblObj == null || tblObj.State == ObjectState.NotInDatabase)
				{
					HandleObjectNotFound(command.ViewHierarchy, objId, objType);
					return;
				}

				// Nested-table tables are checked before index-organized ones, so a table that is
				// both gets the nested-table message.
				if (OracleUILHelper.IsNestedTableTypeTable(tblObj, connCtx))
				{
					OracleProviderUtilities.VSGPkg.ShowMessageBox(
						OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
						OracleSVCRes.GetString(OracleRESStr.MsgOperationNotSupportedForNestedTable),
						(uint)OLEMSGICON.OLEMSGICON_NOICON,
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.NoIcon);
					return;
				}

				// Any index-organized kind other than None is refused.
				if (tblObj.IOTType != IndexOrganizedTableType.None)
				{
					OracleUILGlobal.VSGPkg.ShowMessageBox(
						OracleSVCRes.GetString(OracleRESStr.CaptionTableDesigner),
						OracleSVCRes.GetString(OracleRESStr.MsgErrorIOTNotSupported),
						(uint)OLEMSGICON.OLEMSGICON_NOICON,
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.NoIcon);
					return;
				}

				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.INFO,
					methodName,
					string.Format("Launching Table designer for existing table object: {0}.{1}", schemaName, tableName));

				// The tab is chosen from the node's own type name; OnTableDesign below instead
				// uses the clicked child's type.
				OracleUILTabDesDocData.DisplayTabPage displayTab = OracleUILTabDesDocData.GetTabPageToSelect(objType);
				// Built from the parent's and the node's full paths, so the designer's events can
				// be tied back to this table node.
				OracleProviderRefreshObjectEventCommandHandler handler = new OracleProviderRefreshObjectEventCommandHandler(
					vsExpConnection, vsExpNode.Parent.FullName, vsExpNode.FullName);

				// The context is fetched again with the same schema instead of reusing connCtx;
				// the node's display name is passed as the last argument.
				OracleUILTabDesDocData.Launch(tableName, schemaName, connSupport.GetOracleUILConnectionCtx(schemaName), handler, displayTab, vsExpNode.Object.Name);
			}
			catch (OmoException omoEx)
			{
				// Only object-deleted or does-not-exist error codes update the explorer, through
				// the item-id overload; any other error code is only logged.
				OracleSVCDbg.WriteLine(omoEx);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					methodName,
					"OMO Exception when launching Table designer for table object",
					omoEx);

				// Check if the error is an 'Object Not Found' omo error.
				if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode
					|| OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
				{
					HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
				}
			}
			catch (Exception ex)
			{
				// Any other failure, including a null connection support, is logged only; the user
				// sees no message.
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					methodName,
					"Exception when launching Table designer for table object",
					ex);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_EXIT,
					methodName,
					"End launching Table designer for table object");
			}
		}


		/// <summary>
		/// This command handles the retrieve data command for this database connection explorer node.
		/// </summary>
		/// <param name="command">command object</param>
		private void OnRetrieveTableData(OracleProviderViewMenuCommand command)
		{
            // Same lookup as OnDesignTable but without the nested-table and index-organized
            // checks, and with no OmoException branch, so a deleted table that is found only
            // through an exception is logged and not reported to the explorer.
            string methodName = "OracleTableCommandHandler.OnRetrieveTableData";
			
			try
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_ENTRY,
					methodName,
					"Begin launching data window for table object");

				IVsDataExplorerConnection vsExpConnection = command.ViewHierarchy.ExplorerConnection;

				OracleProviderConnectionSupport connSupport = vsExpConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode vsExpNode = vsExpConnection.FindNode(command.ItemId);
				IVsDataObjectIdentifier objId = vsExpNode.Object.Identifier;

				string tableName = objId[1] as string;
				string schemaName = objId[0] as string;

				string objType = vsExpNode.Object.Type.Name;
				vsExpNode.Refresh(true);

				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
				TableBase tblObj = connCtx.GetTable(tableName, schemaName);

				if (tblObj == null || tblObj.State == ObjectState.NotInDatabase)
				{
					HandleObjectNotFound(command.ViewHierarchy, objId, objType);
					return;
				}

				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.INFO,
					methodName,
					string.Format("Launching data window for table object: {0}.{1}", schemaName, tableName));

				OracleProviderRefreshObjectEventCommandHandler handler = new OracleProviderRefreshObjectEventCommandHandler(
					vsExpConnection, vsExpNode.Parent.FullName, vsExpNode.FullName);

				OracleUILTableViewDataDocData.Launch(tableName, schemaName, true, connCtx, handler);
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					methodName,
					"Exception when launching data window for table object",
					ex);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_EXIT,
					methodName,
					"End launching data window for table object");
			}
		}

		/// <summary>
		/// This command handles the add trigger command for this database connection explorer node.
		/// </summary>
		/// <param name="command">command object</param>
		private void OnAddTrigger(OracleProviderViewMenuCommand command)
		{
            // Creates a trigger on the clicked table, then adds or refreshes its explorer node and
            // opens its body in an editor.
            string methodName = "OracleProviderTableCommandHandler.OnAddTrigger";

			try
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_ENTRY,
					methodName,
					"Begin launching trigger designer to create a new trigger for table object");

				IVsDataExplorerConnection vsExpConnection = command.ViewHierarchy.ExplorerConnection;

				OracleProviderConnectionSupport connSupport = vsExpConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode vsExpNode = vsExpConnection.FindNode(command.ItemId);
				IVsDataObjectIdentifier objId = vsExpNode.Object.Identifier;

				string tableName = objId[1] as string;
				string schemaName = objId[0] as string;

				string objType = vsExpNode.Object.Type.Name;
				vsExpNode.Refresh(true);

				OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
				TableBase tblObj = connCtx.GetTable(tableName, schemaName);

				if (tblObj == null || tblObj.State == ObjectState.NotInDatabase)
				{
					// Unlike the other handlers, this one also writes an error entry before
					// reporting the missing table.
					OracleUILGlobal.WriteToVsActivityLog(
						OracleVSTraceMsgType.ERROR,
						methodName,
						string.Format("Cannot launch trigger designer to create a new trigger for table object: {0}.{1}", schemaName, tableName));

					HandleObjectNotFound(command.ViewHierarchy, objId, objType);
					return;
				}

				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.INFO,
					methodName,
					string.Format("Launching trigger designer to create a new trigger for table object: {0}.{1}", schemaName, tableName));

				OracleUILTriggerDialog dialog = new OracleUILTriggerDialog(connCtx, tblObj, true);
				dialog.Run();

				// A null Trigger after Run means no trigger was produced, so nothing is added to
				// the explorer.
				if (dialog.Trigger != null)
				{
					OracleUILGlobal.WriteToVsActivityLog(
						OracleVSTraceMsgType.INFO,
						methodName,
						string.Format("Adding the trigger node {0}.{1} to Server Explorer for table object: {2}.{3}",
						dialog.Trigger.OwnerSchemaName, dialog.Trigger.Name, schemaName, tableName));

					// Finds the "TableTriggers" folder under the table node; the new trigger node
					// is looked up and inserted there.
					int triggerListId = OracleProviderDataExplorerConnectionUtilities.FindChildType(vsExpConnection, command.ItemId, "TableTriggers");
					// Schema, table and trigger name form the identifier used both to search for
					// the node and to insert it.
					object[] triggerParams = { schemaName, tableName, dialog.Trigger.Name };
					int triggerId = OracleProviderDataExplorerConnectionUtilities.FindChild(vsExpConnection, triggerListId, triggerParams);

					IVsDataExplorerNode vsTriggerNode;
					
                    // FindChild returns -1 when no node with this identifier exists.
                    if (triggerId == -1)
					{
						triggerId = command.ViewHierarchy.CreateNewItem();
						// A failed insert throws a plain Exception, which the last catch only
						// logs, so the editor is not opened.
						if (!command.ViewHierarchy.InsertItem(triggerListId, "TableTrigger", triggerId, triggerParams))
						{
							throw new Exception(string.Format("Could not insert the {0} trigger into the hierarchy!", dialog.Trigger.Name));
						}

						vsTriggerNode = vsExpConnection.FindNode(triggerId);
						vsTriggerNode.Select();
					}
					else
					{
						// A node that already has the same identifier is refreshed instead of
						// inserted again.
						vsTriggerNode = vsExpConnection.FindNode(triggerId);
						vsTriggerNode.Refresh();
						vsTriggerNode.Select();
					}

					OracleUILGlobal.WriteToVsActivityLog(
						OracleVSTraceMsgType.INFO,
						methodName,
						string.Format("Launching the PL/SQL editor with the trigger body for trigger: {0}.{1}",
						dialog.Trigger.OwnerSchemaName, dialog.Trigger.Name));

					// Paths are taken from the trigger node, not the table, so editor events refer
					// to the trigger.
					string parentPath = vsTriggerNode.Parent.FullName;
					string fullPath = vsTriggerNode.FullName;

					OracleProviderRefreshObjectEventCommandHandler eventHandler = new OracleProviderRefreshObjectEventCommandHandler(vsExpConnection, parentPath, fullPath);
					OracleUILMethodDoc doc = OracleUILMethodDoc.LaunchDocWindow(dialog.Trigger, connCtx, null, false, false, eventHandler);

					// LaunchDocWindow can return null; save and compile handlers are attached only
					// when a document exists.
					if (doc != null)
					{
						OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(vsExpConnection, parentPath, fullPath);
						saveHandler.AttachEventHandler(doc, 35);

						// The compile handler gets the same node paths and attach argument as the
						// save handler.
						OracleProviderCompileObjectEventCommandHandler compileHandler = new OracleProviderCompileObjectEventCommandHandler(vsExpConnection, parentPath, fullPath);
						compileHandler.AttachEventHandler(doc, 35);
					}
				}
			}
			catch (OmoException omoEx)
			{
				OracleSVCDbg.WriteLine(omoEx);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					methodName,
					"Table no longer exists in the database",
					omoEx);

				// Check if the error is an 'Object Not Found' omo error.
				if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode
					|| OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
				{
					// Only object-deleted or does-not-exist error codes update the explorer; any
					// other code is only logged.
					HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
				}
			}
			catch (OracleIntEx intEx)
			{
				// A UserCancel exception is ignored without logging; every other kind is logged.
				if (intEx.ExType != OracleIntExType.UserCancel)
				{
					OracleSVCDbg.WriteLine(intEx);
					OracleUILGlobal.WriteToVsActivityLog(
						OracleVSTraceMsgType.EXCEPTION,
						methodName,
						"Error when launching trigger designer to create a new trigger for table object",
						intEx);
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					methodName,
					"Exception when launching trigger designer to create a new trigger for table object",
					ex);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_EXIT,
					methodName,
					"End launching trigger designer to create a new trigger for table object");
			}
		}
	}


	/// <summary>
	/// This class represents the table design command handler
	/// </summary>
	internal class OracleProviderTableDesignCommandHandler : OracleProviderBaseCommandHandler
	{
		/// <summary>
		/// Shared instance created during type initialization and returned by Instance.
		/// </summary>
		private static OracleProviderTableDesignCommandHandler m_vInstance = new OracleProviderTableDesignCommandHandler();

		/// <summary>
		/// Returns OracleProviderTableDesignCommandHandler instance
		/// </summary>
		public static OracleProviderTableDesignCommandHandler Instance
		{
			get
			{
				return m_vInstance;
			}
		}

		/// <summary>
		/// Initializes a new instance of the OracleProviderTableDesignCommandHandler class
		/// </summary>
		public OracleProviderTableDesignCommandHandler()
		{
		}

        /// <summary>
        /// Initialize the command handler instance
        /// </summary>
		public override void Initialize()
		{
			// Create the dictionary of CommandID to command builders. This
			// dictionary indicates the IDs of Table Design commands that should be
			// enabled on the Explorer Connections view's context menu, and the
			// builders for each command.
			this.m_vCommandBuilderDictionary = new System.Collections.Generic.Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

			// Design
			this.m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 18),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
					// Command 18 is bound to OnTableDesign for the clicked item.
					return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnTableDesign));
				}
				);
		}

		/// <summary>
		/// This command handles the design table command for this database connection explorer node.
		/// </summary>
		/// <param name="command">command object</param>
		private void OnTableDesign(OracleProviderViewMenuCommand command)
		{
            // Runs for a node below a table: it finds the nearest "Table" ancestor and opens that
            // table's designer on the page for the clicked child.
            string methodName = "OracleProviderTableDesignCommandHandler.OnTableDesign";

			try
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_ENTRY,
					methodName,
					"Begin launching Table designer for table object");

				IVsDataExplorerConnection vsExpConnection = command.ViewHierarchy.ExplorerConnection;

				OracleProviderConnectionSupport connSupport = vsExpConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode vsTableNode = null;
				// Returns -1 when no ancestor of type "Table" exists; the method then does nothing
				// but write the entry and exit log entries.
				int tableId = OracleProviderDataExplorerConnectionUtilities.FindParentType(vsExpConnection, command.ItemId, "Table");

				if (tableId != -1)
				{
					vsTableNode = vsExpConnection.FindNode(tableId);
					IVsDataObjectIdentifier objId = vsTableNode.Object.Identifier;

					string tableName = objId[1] as string;
					string schemaName = objId[0] as string;

					// The clicked child supplies the type name that picks the tab and the name
					// passed to the designer; the table's identity comes from the ancestor.
					IVsDataExplorerNode vsForeignKeyNode = vsExpConnection.FindNode(command.ItemId);
					string objDisplayType = vsForeignKeyNode.Object.Type.Name;
					string objDisplayName = vsForeignKeyNode.Object.Name;
					// The table's type name, not the child's, is what a not-found report uses.
					string objType = vsTableNode.Object.Type.Name;
					// Only the table node is refreshed, not the clicked child.
					vsTableNode.Refresh(true);

					OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(schemaName);
					TableBase tblObj = connCtx.GetTable(tableName, schemaName);

					if (tblObj == null || tblObj.State == ObjectState.NotInDatabase)
					{
						HandleObjectNotFound(command.ViewHierarchy, objId, objType);
						return;
					}

					if (OracleUILHelper.IsNestedTableTypeTable(tblObj, connCtx))
					{
						OracleProviderUtilities.VSGPkg.ShowMessageBox(
							OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
							OracleSVCRes.GetString(OracleRESStr.MsgOperationNotSupportedForNestedTable),
							(uint)OLEMSGICON.OLEMSGICON_NOICON,
							OracleVSGMsgBoxBtns.Ok,
							OracleVSGMsgBoxBtn.Ok,
							OracleVSGMsgBoxIcon.NoIcon);
						return;
					}

					if (tblObj.IOTType != IndexOrganizedTableType.None)
					{
						OracleUILGlobal.VSGPkg.ShowMessageBox(
							OracleSVCRes.GetString(OracleRESStr.CaptionTableDesigner),
							OracleSVCRes.GetString(OracleRESStr.MsgErrorIOTNotSupported),
							(uint)OLEMSGICON.OLEMSGICON_NOICON,
							OracleVSGMsgBoxBtns.Ok,
							OracleVSGMsgBoxBtn.Ok,
							OracleVSGMsgBoxIcon.NoIcon);
						return;
					}

					OracleUILGlobal.WriteToVsActivityLog(
						OracleVSTraceMsgType.INFO,
						methodName,
						string.Format("Launching Table designer for existing table object: {0}.{1}", schemaName, tableName));

					// Unlike OnDesignTable, the tab comes from the child's type name, so the
					// designer opens on the page for the child instead of the table's default
					// page.
					OracleUILTabDesDocData.DisplayTabPage displayTab = OracleUILTabDesDocData.GetTabPageToSelect(objDisplayType);
					OracleProviderRefreshObjectEventCommandHandler handler = new OracleProviderRefreshObjectEventCommandHandler(
						vsExpConnection, vsTableNode.Parent.FullName, vsTableNode.FullName);

                    // The child's display name is passed as the last argument instead of the
                    // table's.
                    OracleUILTabDesDocData.Launch(tableName, schemaName, connSupport.GetOracleUILConnectionCtx(schemaName), handler, displayTab, objDisplayName);
				}
			}
			catch (OmoException omoEx)
			{
				OracleSVCDbg.WriteLine(omoEx);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					methodName,
					"OMO Exception when launching Table designer for table object",
					omoEx);

				// Check if the error is an 'Object Not Found' omo error.
				if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode
					|| OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
				{
					// Passes the clicked child's item id, not the table node's id.
					HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.EXCEPTION,
					methodName,
					"Exception when launching Table designer for table object",
					ex);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(
					OracleVSTraceMsgType.METHOD_EXIT,
					methodName,
					"End launching Table designer for table object");
			}
		}
	}
}
