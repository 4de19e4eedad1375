/*
 * Registers one context-menu command, 111, for a subscriber node under a queue. The command opens
 * the queue designer on the subscriber tab with that subscriber selected. The handler reads the
 * schema, queue name and subscriber name from the node identifier, refreshes the queue node two
 * levels up and fetches the queue through a per-schema connection context. A missing queue is
 * reported through HandleObjectNotFound, and any other failure is logged and shown in a message
 * box.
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
	internal class OracleProviderQueueSubscriberCommandHandler : OracleProviderBaseCommandHandler
	{
		/// <summary>
		/// Shared instance, created when the type is first used.
		/// </summary>
		static OracleProviderQueueSubscriberCommandHandler m_vInstance = new OracleProviderQueueSubscriberCommandHandler();
		public static OracleProviderQueueSubscriberCommandHandler Instance { get { return m_vInstance; } }

		public OracleProviderQueueSubscriberCommandHandler()
		{
		}

		/// <summary>
		/// Rebuilds the dictionary with a single entry; no status callback is supplied, so the
		/// command's visibility is not adjusted here.
		/// </summary>
		public override void Initialize()
		{
			m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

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
		}

		#region methods for context menus handling
		private void OnDesignQueue(OracleProviderViewMenuCommand command)
		{
			string location = "OracleProviderQueueSubscriberCommandHandler.OnDesignQueue";

			try
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, location, "Begin launching queue designer to create a new queue object");

				IVsDataExplorerConnection exConn = command.ViewHierarchy.ExplorerConnection;
				OracleProviderConnectionSupport connSupport = exConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				IVsDataExplorerNode currNode = exConn.FindNode(command.ItemId);
				IVsDataExplorerNode parentNode = currNode.Parent.Parent;
				IVsDataObjectIdentifier id = currNode.Object.Identifier;
				string username = (string)id[0];
				string qName = (string)id[1];
				string param = (string)id[2];
				// The queue node's own identifier and type are captured before Refresh and
				// reported if the queue no longer exists.
				IVsDataObjectIdentifier rawParentId = parentNode.Object.Identifier;
				string origParentNodeType = parentNode.Object.Type.Name;

				parentNode.Refresh(true);
		
				OracleUILConnCtx uilConn = connSupport.GetOracleUILConnectionCtx(username);
				Queue queue = uilConn.GetQueue(qName, username);

				if(queue == null || queue.State == ObjectState.NotInDatabase)
				{
					HandleObjectNotFound(command.ViewHierarchy, rawParentId, origParentNodeType);
					return;
				}

				// The queue is initialized only after its existence is confirmed, and before the
				// designer receives it.
				if(queue.IsInitialized == false) queue.Initialize();
				OracleProviderRefreshObjectEventCommandHandler vhCommand = new OracleProviderRefreshObjectEventCommandHandler(exConn, parentNode.Parent.FullName, parentNode.FullName);
				// The subscriber name from the identifier's third part selects the entry on the
				// subscriber tab.
				OracleUILQueueDesigner.Launch(uilConn, false, queue, username, QueueDesignerTabPage.QueueSubscriberTabPage,
					param, vhCommand);

			}
			catch(Exception ex)
			{
				// Any exception, including a null service or node, is logged and its raw message
				// is shown to the user.
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, location, "Exception while processing Design Queue command", ex);
				OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, location, "End processing Design Queue command");
			}
		}
		#endregion methods for context menus handling
	}
}
