/*
 * Handles the commands on a table trigger node in Server Explorer: opening the trigger in the
 * PL/SQL editor, compiling it, and compiling it for debug. Initialize registers three builders
 * keyed by CommandID, each wrapping one handler method in a view menu command; the compile-debug
 * builder is routed through a version builder. Every handler reads the schema, table and trigger
 * from positions 0, 1 and 2 of the clicked node's identifier. It loads the table through the
 * schema's connection context, initializes the table when needed, and fetches the trigger from its
 * Triggers collection by quoted name. Missing objects and OMO deletion errors are reported through
 * HandleObjectNotFound.
 */
using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.Logger;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
	internal class OracleProviderTableTriggerCommandHandler : OracleProviderBaseCommandHandler
	{
		/// <summary>
		/// Instance returns the object built at type initialization; the protected constructor
		/// keeps outside code from creating others, though subclasses still can.
		/// </summary>
		private static OracleProviderTableTriggerCommandHandler m_vInstance = new OracleProviderTableTriggerCommandHandler();
		public static OracleProviderTableTriggerCommandHandler Instance { get { return m_vInstance; } }

		#region Constructors

		// prevent the creation of new instances
        protected OracleProviderTableTriggerCommandHandler()
		{
		}

		#endregion // Constructors

		#region Initialize

		public override void Initialize()
		{
			// The dictionary is rebuilt on each call, so a second Initialize replaces the command
			// map rather than extending it.
			m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
			// The Edit and Compile builders bind the item id, hierarchy and command supplied at
			// invocation to OnEditTrigger and OnCompile respectively.
			m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 3),
				new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId
				, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{ return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
				new OracleProviderCommandHandler(OnEditTrigger)); }));
			m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35),
				new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId,
				IVsDataViewHierarchy viewHierarchy, CommandID command)
				{ return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
				new OracleProviderCommandHandler(OnCompile)); }));

            // Compile Debug is not registered directly. Its builder is handed to an
            // OracleProviderViewCommandVersionBuilder along with "9.2.0.0.0" and null, and the
            // dictionary stores that builder's CreateViewMenuCommand, so creation of this command
            // goes through the version builder first.
            OracleProviderViewCommandVersionBuilder versionBuilderForCompileDebugTriggerNode =
                new OracleProviderViewCommandVersionBuilder(
                    new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId,
                        IVsDataViewHierarchy viewHierarchy, CommandID command) {
                                                                               return new
                                                                                          OracleProviderViewMenuCommand
                                                                                          (itemId, viewHierarchy,
                                                                                           command,
                                                                                           new
                                                                                               OracleProviderCommandHandler
                                                                                               (OnCompileDebug));
                    }), "9.2.0.0.0", null);
            OracleProviderViewMenuCommandBuilderDelegate trigNodeCompileDebugDelegate =
                versionBuilderForCompileDebugTriggerNode.CreateViewMenuCommand;
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61),
                trigNodeCompileDebugDelegate);
		}		
		#endregion   // Initialize

		#region MenuCommandHandlers
		private void OnEditTrigger(OracleProviderViewMenuCommand command)
		{
			string strMethodName = "OracleProviderTableTriggerCommandHandler.OnEditTrigger";
			try
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName
					, "Begin launching PL/SQL editor for Trigger object");

				IVsDataExplorerConnection vsConn = command.ViewHierarchy.ExplorerConnection;
				IVsDataConnection conn = vsConn.Connection;
		        OracleProviderConnectionSupport connSupport =
		            conn.GetService(typeof (IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // The command's own node is used directly, so it must be the trigger node whose
                // identifier carries three parts.
                IVsDataExplorerNode conNode = vsConn.FindNode(command.ItemId);
                IVsDataObjectIdentifier conNodeId = conNode.Object.Identifier;

				// The identifier is positional: {"HR", "EMPLOYEES", "EMP_TRG"} gives schema HR,
				// table EMPLOYEES and trigger EMP_TRG.
				string tableName = (((IList<object>)conNodeId)[1] as string);
				string schemaName = (((IList<object>)conNodeId)[0] as string);
				string triggerName = (((IList<object>)conNodeId)[2] as string);

                OracleUILConnCtx oraConn = connSupport.GetOracleUILConnectionCtx(schemaName);
                TableViewBase tableObj = oraConn.GetTable(tableName, schemaName);
                if (tableObj == null || tableObj.State == ObjectState.NoExist)
                {
                    // When the table is gone, the report targets the trigger node's grandparent,
                    // two levels up, instead of the clicked trigger node.
                    HandleObjectNotFound(command.ViewHierarchy, conNode.Parent.Parent.ItemId, false);
                    return;
				}
                // The table is initialized only if it has not been already, and this happens
                // before its Triggers collection is indexed below.
                if (!tableObj.IsInitialized)
                {
                    tableObj.Initialize();
                }

                // Triggers are keyed by the double-quoted name, so EMP_TRG is looked up with the
                // key "EMP_TRG" including the quote characters.
                TriggerBase triggerObj = tableObj.Triggers[String.Format("\"{0}\"", triggerName)];
                if (triggerObj == null || triggerObj.State == ObjectState.NoExist)
                {
                    // A missing trigger under an existing table is reported on the trigger node
                    // itself.
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }

				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName
					, string.Format("Launching Table designer for existing trigger object: {0}.{1}",
					schemaName, triggerName));

				// Both names are read once and shared by the refresh, save and compile handlers,
				// so all three target the same node pair.
				string parentNodeFullName = conNode.Parent.FullName;
				string nodeFullName = conNode.FullName;

				// refresh command handler to refresh table node after the trigger designer is closed
				OracleProviderRefreshObjectEventCommandHandler refreshCommandHandler =
					new OracleProviderRefreshObjectEventCommandHandler(vsConn, parentNodeFullName, nodeFullName);

				// LaunchDocWindow receives the refresh handler. The save and compile handlers are
				// attached afterwards, and only when a document object comes back.
				OracleUILMethodDoc triggerDocData = OracleUILMethodDoc.LaunchDocWindow(triggerObj, oraConn,
					null, false, false, refreshCommandHandler);

				if (triggerDocData != null)
				{
					OracleProviderSaveObjectEventCommandHandler saveCommandHandler =
						new OracleProviderSaveObjectEventCommandHandler(vsConn, parentNodeFullName,
						nodeFullName);
					// The save and compile handlers attach to the same document with the same
					// value, 34.
					saveCommandHandler.AttachEventHandler(triggerDocData, 34);

					OracleProviderCompileObjectEventCommandHandler compileCommandHandler =
						new OracleProviderCompileObjectEventCommandHandler(vsConn, parentNodeFullName,
						nodeFullName);
					compileCommandHandler.AttachEventHandler(triggerDocData, 34);
				}
			}
			catch (OmoException e)
			{
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName
					, "OMO Exception when launching PL/SQL editor for trigger object", 0, e);

				// Only deletion or not-exists codes reach HandleObjectNotFound, on the clicked
				// trigger item; other OMO errors are just logged.
				if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode ||
					OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
				{
					HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
				}
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName
					, "Exception when launching PL/SQL editor for trigger object", 0, e);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName
					, "End launching PL/SQL editor for trigger object");
			}
		}

		/// <summary>
		/// OnCompile and OnCompileDebug differ only in the compile type passed to CompileNode and
		/// in their log text. Neither has its own try block, because CompileNode catches its own
		/// exceptions.
		/// </summary>
		private void OnCompile(OracleProviderViewMenuCommand command)
		{
			string strMethodName = "OracleProviderTableTriggerCommandHandler.OnCompile";
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName,
				"Begin compile Trigger object");
			CompileNode(command, OracleVSPLSCompileType.Compile);
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName,
				"End compile Trigger object");
		}

		private void OnCompileDebug(OracleProviderViewMenuCommand command)
		{
			string strMethodName = "OracleProviderTableTriggerCommandHandler.OnCompileDebug";
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName,
				"Begin compile debug Trigger object");
			CompileNode(command, OracleVSPLSCompileType.CompileDebug);
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName,
				"End compile debug Trigger object");
		}

		/// <summary>
		/// Shared by both compile commands. It resolves the trigger the same way OnEditTrigger does
		/// and initializes the table and trigger as needed. It then compiles with the requested
		/// type and refreshes the Server Explorer node only when compilation reports success;
		/// exceptions are logged and not rethrown.
		/// </summary>
		private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
		{
			string strMethodName = "OracleProviderTableTriggerCommandHandler.CompileNode";

			try
			{
				// get the tree node and the user data from the node.
				IVsDataExplorerConnection vsConn = command.ViewHierarchy.ExplorerConnection;
				IVsDataConnection conn = vsConn.Connection;
				OracleProviderConnectionSupport connSupport = conn.GetService(
					typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode conNode = vsConn.FindNode(command.ItemId);
				IVsDataObjectIdentifier conNodeId = conNode.Object.Identifier;

				string tableName = (((IList<object>)conNodeId)[1] as string);
				string schemaName = (((IList<object>)conNodeId)[0] as string);
				string triggerName = (((IList<object>)conNodeId)[2] as string);
                
                OracleUILConnCtx oraConn = connSupport.GetOracleUILConnectionCtx(schemaName);
                TableViewBase tableObj = oraConn.GetTable(tableName, schemaName);
                if (tableObj == null || tableObj.State == ObjectState.NoExist)
                {
                    HandleObjectNotFound(command.ViewHierarchy, conNode.Parent.Parent.ItemId, false);
                    return;
                }
                if (!tableObj.IsInitialized)
                {
                    tableObj.Initialize();
                }

                TriggerBase triggerObj = tableObj.Triggers[String.Format("\"{0}\"", triggerName)];
                if (triggerObj == null || triggerObj.State == ObjectState.NoExist)
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                    return;
                }
                // Unlike the edit path, the trigger itself is also initialized before it is handed
                // to CompileNode.
                if (!triggerObj.IsInitialized)
                {
                    triggerObj.Initialize();
                }

                // The trailing null is passed straight through. The returned flag alone decides
                // whether the node is refreshed, so a false result leaves the tree as it was.
                bool isCompiled = OracleUILMethodDoc.CompileNode(oraConn, triggerObj, compileType, null);

				if (isCompiled)
                    conNode.Refresh();
			}
			catch (OmoException e)
			{
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
					"Trigger object no longer exists in the database", 0, e);

				// Deleted or not-existing objects are reported on the clicked trigger item; any
				// other OMO error is only logged.
				if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode ||
					OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
				{
					HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
				}
			}
			catch (Exception ex)
			{
				// Non-OMO exceptions are logged and swallowed, and the node is not refreshed.
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
					"Exception when compiling trigger object", 0, ex);
			}
		}
		#endregion
	}
}
