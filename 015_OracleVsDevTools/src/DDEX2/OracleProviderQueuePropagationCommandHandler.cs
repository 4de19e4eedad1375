/*
 * Builds the Server Explorer context-menu commands for a propagation node under a queue, and runs
 * them: opening the queue designer on the propagation tab, and enabling or disabling that
 * propagation. Initialize fills the inherited builder dictionary with delegates that wrap the
 * handler methods in OracleProviderViewMenuCommand objects. Each action handler takes the schema,
 * queue name and propagation name from the node identifier, refreshes the queue node two levels up
 * and fetches the queue through a per-schema connection context. A queue or propagation that is
 * gone goes to HandleObjectNotFound. Enable and disable echo their SQL and their outcome to the
 * output pane, and OnUpdateCommandStatus shows only whichever of the two fits the node's
 * PropagationEnabled value.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using System.ComponentModel.Design;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
	internal class OracleProviderQueuePropagationCommandHandler: OracleProviderBaseCommandHandler
	{
		/// <summary>
		/// Shared instance, created when the type is first used; the public constructor still
		/// allows further instances.
		/// </summary>
		static OracleProviderQueuePropagationCommandHandler m_vInstance = new OracleProviderQueuePropagationCommandHandler();
		public static OracleProviderQueuePropagationCommandHandler Instance {get{return m_vInstance;}}

		public OracleProviderQueuePropagationCommandHandler()
		{
		}


		/// <summary>
		/// Replaces the dictionary on each call, so earlier entries are discarded rather than
		/// duplicated. Within one call, Dictionary.Add would throw on a repeated CommandID.
		/// </summary>
		public override void Initialize()
		{
			m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

			// Command 111 gets only an action handler and no status callback, so
			// OnUpdateCommandStatus never runs for it.
			m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 111),
				new OracleProviderViewMenuCommandBuilderDelegate(
					delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
					{
						return new OracleProviderViewMenuCommand(
							itemId, 
							viewHierarchy, 
							command, 
							new OracleProviderCommandHandler(this.OnDesignQueue));
					}
					)
				);

			// Commands 105 and 106 pair OnUpdateCommandStatus with their action, so each one's
			// visibility follows the node's PropagationEnabled value.
			m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 105),
				new OracleProviderViewMenuCommandBuilderDelegate(
					delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
					{
						return new OracleProviderViewMenuCommand(
							itemId, 
							viewHierarchy, 
							command, 
							new OracleProviderCommandHandler(this.OnUpdateCommandStatus),
							new OracleProviderCommandHandler(this.OnEnableQueuePropagation));
					}
					)
				);

			m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 106),
				new OracleProviderViewMenuCommandBuilderDelegate(
					delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
					{
						return new OracleProviderViewMenuCommand(
							itemId, 
							viewHierarchy, 
							command, 
							new OracleProviderCommandHandler(this.OnUpdateCommandStatus),
							new OracleProviderCommandHandler(this.OnDisableQueuePropagation));
					}
					)
				);

		}


		#region Context menu handling
		
		/// <summary>
		/// Identifier parts are read as 0 = schema, 1 = queue name and 2 = propagation name. The
		/// propagation name is handed to the designer so that it opens on that entry.
		/// </summary>
		private void OnDesignQueue(OracleProviderViewMenuCommand command)
		{
			string location = "OracleProviderQueuePropagationCommandHandler.OnDesignQueue";

			try
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, location, "Begin launching queue designer to create a new queue object");

				IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
				OracleProviderConnectionSupport connSupport = exConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode currNode = exConn.FindNode(command.ItemId);
				// The grandparent of the propagation node is the queue node, which is both
				// refreshed and used to build the refresh handler.
				IVsDataExplorerNode parentNode = currNode.Parent.Parent;
				IVsDataObjectIdentifier id = currNode.Object.Identifier;
				string username = (string)id[0];
				string qName = (string)id[1];
				string param = (string)id[2];
				// The type name is read before Refresh, so it reflects the node as it stood when
				// the command was invoked. It is reported together with the current node's
				// identifier if the queue is gone.
				string origNodeType = parentNode.Object.Type.Name;

				parentNode.Refresh(true);
		
				// The connection context is chosen by the schema from the identifier, not by the
				// connection's own user.
				OracleUILConnCtx uilConn = connSupport.GetOracleUILConnectionCtx(username);
				Queue queue = uilConn.GetQueue(qName, username);

				if(queue == null || queue.State == ObjectState.NotInDatabase)
				{
					HandleObjectNotFound(command.ViewHierarchy, id, origNodeType);
					return;
				}

				// Lazy initialization; the queue is only loaded once it is confirmed to exist.
				if(queue.IsInitialized == false) queue.Initialize();
				// Carries the full names of the queue node and of its parent into the designer
				// launch.
				OracleProviderRefreshObjectEventCommandHandler vhCommand = new OracleProviderRefreshObjectEventCommandHandler(exConn, parentNode.Parent.FullName, parentNode.FullName);
				OracleUILQueueDesigner.Launch(uilConn, false, queue, username, QueueDesignerTabPage.QueuePropagationTabPage,	param, vhCommand);

			}
			catch(Exception ex)
			{
				// Any failure, including a null service or node, ends here and is shown with the
				// raw exception message.
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, location, "Exception while processing Design Queue command", ex);
				OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, location, "End processing Design Queue command");
			}
		}

		/// <summary>
		/// Uses two try levels. The inner one covers the propagation lookup and the enable step and
		/// reports failures to the user. The outer one only logs, so errors from fetching the node
		/// or queue show no message box.
		/// </summary>
		private void OnEnableQueuePropagation(OracleProviderViewMenuCommand command)
		{
			string location = "OracleProviderQueuePropagationCommandHandler.OnEnableQueue";

			try
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, location, "Begin processing enable propagation command");

				IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
				OracleProviderConnectionSupport connSupport = exConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode currNode = exConn.FindNode(command.ItemId);
				IVsDataExplorerNode parentNode = currNode.Parent.Parent;
				IVsDataObjectIdentifier id = currNode.Object.Identifier;
				string param = (string)id[2];
				string qName = (string)id[1];
				string username = (string)id[0];

				// Get identifier for parent queue node from the context node
				IVsDataObjectIdentifier qID = parentNode.Object.Identifier;
				string origNodeType = parentNode.Object.Type.Name;   // in case of QUEUE LOADING FAILED
				// Used when the propagation is missing; that case reports the propagation node
				// itself, while a missing queue reports the parent.
				string nodeType = currNode.Object.Type.Name;

				parentNode.Refresh(true);

				OracleUILConnCtx uilConn = connSupport.GetOracleUILConnectionCtx(username);
				Queue queue = uilConn.GetQueue(qName, username);
		
				if(queue == null || queue.State == ObjectState.NotInDatabase)
				{
					HandleObjectNotFound(command.ViewHierarchy, qID, origNodeType);
					return;
				}

				try
				{
					if(queue.IsInitialized == false) queue.Initialize();
					// The key is the identifier's propagation name passed through Utils.AddQuotes;
					// a null result leads to the else branch.
					Propagation prop = queue.Propagations[Utils.AddQuotes(param)];  // Does not throw if not found
					if(prop != null)
					{
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
							String.Format(OracleSVCRes.GetString(OracleRESStr.MsgEnablingQueuePropagation), param, (username + "." + qName)));
				
						if(prop.IsInitialized == false) prop.Initialize();
						// The SQL is echoed before it runs, so the output pane shows the statement
						// even if EnablePropagation throws.
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(prop.GetEnableSQL(false, OracleUILConn.AppendSchemaName));
						queue.EnablePropagation(prop, OracleUILConn.AppendSchemaName);

						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
							String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
						OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
					}
					else
					{
						HandleObjectNotFound(command.ViewHierarchy, id, nodeType);
						return;
					}
				}
				catch(OmoException ex)
				{
					OracleSVCDbg.WriteLine(ex);

					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, location, "Queue no longer exists in the database", ex);

					// A deleted-object code or a database not-exists code is treated as the node
					// having vanished. Any other OmoException is shown as a propagation error.
					if(OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
						HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
					else
					{
						ShowPropagationError(ex);
					}
				}
				catch(Exception ex)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, location, "Exception when processing enable command for propagation " + param + " on queue " + username + "." + qName, ex);

					ShowPropagationError(ex);
				}

				// Runs after success and after a handled failure, but not after either early
				// not-found return. It lets the node's properties, and so the menu state, be read
				// again.
				currNode.Refresh();
			}
			catch(Exception ex)
			{
				// Logged only; the user sees no message for failures outside the inner try.
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, location, "Exception while processing enable propagation command", ex);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, location, "End processing enable propagation command");
			}

		}

		/// <summary>
		/// Same flow as enable, but the inner catch takes every exception, so an OmoException from
		/// Initialize or DisablePropagation goes to ShowPropagationError. The outer OmoException
		/// catch sees only those thrown by earlier steps, and it logs any other error code without
		/// telling the user.
		/// </summary>
		private void OnDisableQueuePropagation(OracleProviderViewMenuCommand command)
		{
			string location = "OracleProviderQueuePropagationCommandHandler.OnDisableQueue";

			try
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, location, "Begin processing disable propagation command");

				IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
				OracleProviderConnectionSupport connSupport = exConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode currNode = exConn.FindNode(command.ItemId);
				IVsDataExplorerNode parentNode = currNode.Parent.Parent;
				IVsDataObjectIdentifier id = currNode.Object.Identifier;
				string param = (string)id[2];
				string qName = (string)id[1];
				string username = (string)id[0];

				// Get identifier for parent queue node from the context node
				IVsDataObjectIdentifier qID = parentNode.Object.Identifier;
				string origNodeType = parentNode.Object.Type.Name;   // in case of QUEUE LOADING FAILED
				string nodeType = currNode.Object.Type.Name;

				parentNode.Refresh(true);

				OracleUILConnCtx uilConn = connSupport.GetOracleUILConnectionCtx(username);
				Queue queue = uilConn.GetQueue(qName, username);
		
				if(queue == null || queue.State == ObjectState.NotInDatabase)
				{
					HandleObjectNotFound(command.ViewHierarchy, qID, origNodeType);
					return;
				}

				try
				{
					if(queue.IsInitialized == false) queue.Initialize();

					// Same quoted-name lookup as in enable; a missing propagation is reported with
					// the current node's identifier and type.
					Propagation prop = queue.Propagations[Utils.AddQuotes(param)];  // Does not throw if not found
					if(prop != null)
					{
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
							String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDisablingQueuePropagation), param, (username + "." + qName)));
				
						if(prop.IsInitialized == false) prop.Initialize();
						// GetDisableSQL is echoed before DisablePropagation runs, so a failing
						// statement still appears in the pane.
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(prop.GetDisableSQL(false, OracleUILConn.AppendSchemaName));
						queue.DisablePropagation(prop, OracleUILConn.AppendSchemaName);
				
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
							String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
						OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
					}
					else
					{
						HandleObjectNotFound(command.ViewHierarchy, id, nodeType);
						return;
					}
				}
				catch(Exception ex)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, location, "Exception when processing disable command for propagation " + param + " on " + username + "." + qName, ex);

					ShowPropagationError(ex);
				}

				// Skipped by the early returns, reached after success or after an inner failure.
				currNode.Refresh();
			}
			catch(OmoException ex)
			{
				OracleSVCDbg.WriteLine(ex);

				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, location, "Queue no longer exists in the database", ex);

				if(OracleOmoErrors.OBJECT_DELETED == ex.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(ex.ErrorCode))
					HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
			}
			catch(Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, location, "Exception while processing disable propagation command", ex);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, location, "End processing disable propagation command");
			}

		}

		/// <summary>
		/// Shows or hides the enable and disable commands from the node's PropagationEnabled
		/// property; other command IDs are left untouched. Example: when PropagationEnabled is
		/// true, 105 (enable) gets Visible and Enabled false, and 106 (disable) gets both true.
		/// </summary>
		private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
		{
			IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
			IVsDataExplorerNode curNode = exConn.FindNode(command.ItemId);
		
			if(command.CommandID.ID == 105)
			{
				// The unboxing cast requires the property to hold a boolean.
				bool enabled = (bool)curNode.Object.Properties["PropagationEnabled"];
				command.Visible = !enabled;
				command.Enabled = !enabled;
			}
			else if(command.CommandID.ID == 106)
			{
				bool enabled = (bool)curNode.Object.Properties["PropagationEnabled"];
				command.Visible = enabled;
				command.Enabled = enabled;
			}
		}

		#endregion

		// Shows a failed propagation command's error in a message box and in the output pane.
		private static void ShowPropagationError(Exception ex)
		{
			// The same prepared text goes to the message box and to the output pane, after a
			// MsgFailed line formatted with 1 and 0.
			string errMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(ex.Message, ex);
			OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, errMsg, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);

			OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
							String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
			OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(errMsg);
			OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
		}
	}
}
