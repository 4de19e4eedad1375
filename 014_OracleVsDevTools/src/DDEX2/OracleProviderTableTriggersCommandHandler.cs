/*
 * Adds a new trigger to a table from Server Explorer. Initialize maps one command to a builder
 * wrapping OnAddTrigger. When it runs, the handler reads the schema and table from the parent of
 * the clicked node, loads the table, and runs the trigger dialog. If the dialog yields a trigger,
 * the handler finds or inserts the matching "TableTrigger" node under the clicked item and selects
 * it. It then opens the trigger in the PL/SQL editor, with refresh, save and compile handlers
 * bound to that node. User cancellation is swallowed quietly, and other failures are logged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Oracle.VsDevTools.Logger;

namespace Oracle.VsDevTools.DDEX2
{
	internal class OracleProviderTableTriggersCommandHandler : OracleProviderBaseCommandHandler
	{
		/// <summary>
		/// Instance returns the object made at type initialization; the protected constructor keeps
		/// outside code from building more.
		/// </summary>
		private static OracleProviderTableTriggersCommandHandler m_vInstance = new OracleProviderTableTriggersCommandHandler();
		public static OracleProviderTableTriggersCommandHandler Instance { get { return m_vInstance; } }

		#region Constructors

		// prevent the creation of new instances
        protected OracleProviderTableTriggersCommandHandler()
		{
		}

		#endregion // Constructors

		#region Initialize

		public override void Initialize()
		{
			// A fresh dictionary is built on each call, so only the OnAddTrigger builder is
			// registered after Initialize.
			m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
			m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 16),
				new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId
				, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{ return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
				new OracleProviderCommandHandler(OnAddTrigger)); }));
		}

		#endregion   // Initialize

		#region MenuCommandHandlers
		private void OnAddTrigger(OracleProviderViewMenuCommand command)
		{
			string strMethodName = "OracleProviderTableTriggersCommandHandler.OnAddTrigger";
			try
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName
					, "Begin launching trigger designer to create a new trigger for table object");

				IVsDataExplorerConnection vsConn = command.ViewHierarchy.ExplorerConnection;
				IVsDataConnection conn = vsConn.Connection;
		        OracleProviderConnectionSupport connSupport =
		            conn.GetService(typeof (IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode conNode = vsConn.FindNode(command.ItemId);
                // The identifier is read from the clicked node's parent, where position 0 is the
                // schema and position 1 the table.
                IVsDataObjectIdentifier conNodeId = conNode.Parent.Object.Identifier;

                string tableName = (((IList<object>)conNodeId)[1] as string);
                string schemaName = (((IList<object>)conNodeId)[0] as string);

                OracleUILConnCtx oraConn = connSupport.GetOracleUILConnectionCtx(schemaName);
                TableViewBase tableObj = oraConn.GetTable(tableName, schemaName);
                if (tableObj == null || tableObj.State == ObjectState.NoExist)
                {
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName
						, string.Format("Cannot launch trigger designer to create a new trigger for table object: {0}.{1}",
						schemaName, tableName));

					// A missing table is reported on that parent node, whose identifier was read
					// above, rather than on the clicked node.
					HandleObjectNotFound(command.ViewHierarchy, conNode.Parent.ItemId, false);
					return;
				}
                
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName
					, string.Format("Launching trigger designer to create a new trigger for table object: {0}.{1}",
					schemaName, tableName));

		        // The dialog receives the connection context, the table and true; after Run
		        // returns, its Trigger property decides whether anything more happens.
		        OracleUILTriggerDialog OracleUILTriggerDlg = new OracleUILTriggerDialog(
					oraConn, tableObj, true);
				OracleUILTriggerDlg.Run();

				// if clicking "OK" in the designer instead of "Cancel"
				if (OracleUILTriggerDlg.Trigger != null)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName
						, string.Format("Adding the trigger node {0}.{1} to Server Explorer for table object: {2}.{3}",
							OracleUILTriggerDlg.Trigger.OwnerSchemaName, OracleUILTriggerDlg.Trigger.Name ,
							schemaName, tableName));

					// The new node's identifier uses the table's schema, the table name and the
					// dialog's trigger name. This matches the three-part layout the trigger
					// handlers read back, e.g. {"HR", "EMPLOYEES", "NEW_TRG"}.
					object[] triggerIdentifierParts =
						new object[] {schemaName, tableName, OracleUILTriggerDlg.Trigger.Name};
					int itemId = OracleProviderDataExplorerConnectionUtilities.FindChild(vsConn,
						command.ItemId, triggerIdentifierParts);
					IVsDataExplorerNode newTriggerNode;
					// A result of -1 means no child of the clicked item has these parts yet, so a
					// new item id is created and inserted as a TableTrigger child. A failed insert
					// throws, and the general catch below logs it.
					if (itemId == -1)
					{
						itemId = command.ViewHierarchy.CreateNewItem();
						if (!command.ViewHierarchy.InsertItem(command.ItemId,
							"TableTrigger", itemId, triggerIdentifierParts))
						{
							throw new Exception(string.Format(
								"Could not insert the {0} trigger into the hierarchy!",
								OracleUILTriggerDlg.Trigger.Name));
						}
						newTriggerNode = vsConn.FindNode(itemId);
						newTriggerNode.Select();
					}
					else
					{
						// An existing node for the same trigger is refreshed rather than
						// re-inserted, then selected.
						newTriggerNode = vsConn.FindNode(itemId);
						newTriggerNode.Refresh();
						newTriggerNode.Select();
					}
				
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName
						, string.Format("Launching the PL/SQL editor with the trigger body for trigger: {0}.{1}",
						 OracleUILTriggerDlg.Trigger.OwnerSchemaName, OracleUILTriggerDlg.Trigger.Name));

					// The node names come from the found or inserted trigger node, not the clicked
					// one, so the refresh, save and compile handlers all target the trigger node.
					string parentNodeFullName = newTriggerNode.Parent.FullName;
					string nodeFullName = newTriggerNode.FullName;

					// refresh command handler to refresh table node after the trigger designer is closed
					OracleProviderRefreshObjectEventCommandHandler refreshCommandHandler =
						new OracleProviderRefreshObjectEventCommandHandler(vsConn, parentNodeFullName, nodeFullName);

					OracleUILMethodDoc triggerDocData = OracleUILMethodDoc.LaunchDocWindow(
						OracleUILTriggerDlg.Trigger, oraConn, null, false, false, refreshCommandHandler);

					// The save and compile handlers are attached only when the editor returns a
					// document object; both use the same value, 34.
					if (triggerDocData != null)
					{
						OracleProviderSaveObjectEventCommandHandler saveCommandHandler = new
							OracleProviderSaveObjectEventCommandHandler(vsConn, parentNodeFullName, nodeFullName);
						saveCommandHandler.AttachEventHandler(triggerDocData, 34);

						OracleProviderCompileObjectEventCommandHandler compileCommandHandler = new
							OracleProviderCompileObjectEventCommandHandler(vsConn, parentNodeFullName, nodeFullName);
						compileCommandHandler.AttachEventHandler(triggerDocData, 34);
					}
				}
			}
			catch (OmoException e)
			{
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName
					, "Table no longer exists in the database", 0, e);

				if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode ||
					OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
				{
					// Deletion or not-exists codes are reported on the clicked item; other OMO
					// errors are only logged.
					HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
				}
			}
			catch (OracleIntEx e)
			{
				// user cancelled the operation
				if (e.ExType != OracleIntExType.UserCancel)
				{
					// Reached for every OracleIntEx type except UserCancel, which ends the command
					// without any log entry.
					OracleSVCDbg.WriteLine(e);
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName
						, "Error when launching trigger designer to create a new trigger for table object", 0, e);
				}
			}
			catch (Exception e)
			{
				// Remaining exceptions, including the one thrown for a failed InsertItem, are
				// logged and swallowed.
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName
					, "Exception when launching trigger designer to create a new trigger for table object", 0, e);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName
					, "End launching trigger designer to create a new trigger for table object");
			}
		}
		#endregion
	}
}
