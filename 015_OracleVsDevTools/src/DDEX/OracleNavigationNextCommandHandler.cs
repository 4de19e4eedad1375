/*
 * Handles the Next command on a synonym paging node. It marks the connection's synonym navigation
 * state as a Next request, collapses and refreshes the parent folder so its children are
 * enumerated again, and drops a leading Previous node when no earlier page exists. It then expands
 * and selects the parent again.
 */
using System;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleNavigationNextCommandHandler : OracleBaseCommandHandler
	{
		public OracleNavigationNextCommandHandler() : base() { }

		/// <summary>
		/// Registers one command that is on, visible and enabled. The OleCommand key pairs it with
		/// its handler in m_vCommands.
		/// </summary>
		protected override void InitializeCommands()
		{
			OracleVSGCmd cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, (uint)OracleRESSat.cmdidNavigationNext);
			cmd.On = true;
			cmd.Hidden = false;
			cmd.Enabled = true;
			cmd.Execed += new OracleVSGCmdExecHandler(OnNavigationNext);

			OleCommand oleCmd = new OleCommand(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidNavigationNext);
			m_vCommands.Add(oleCmd, cmd);
		}

		private void OnNavigationNext(object sender, OracleVSGCmdExecArgs args)
		{
			OracleCommandArguments ldCmdArgs = args.Args[0] as OracleCommandArguments;
			DataViewHierarchyAccessor service = DataViewHierarchyAccessor;
			OracleConnectionSupport connSupport = service.Connection.ConnectionSupport as OracleConnectionSupport;
			// The clicked item is the navigation node itself, so every step below works on its
			// parent folder.
			int itemid = (int)ldCmdArgs.m_vItemID;
			try
			{
				int itemidParent = (int)service.GetProperty(itemid, (int)__VSHPROPID.VSHPROPID_Parent);
				// Set before the refresh so that the state read during that refresh asks for the
				// next page.
				connSupport.SynonymsNavigationStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.Next;

				OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(service.Hierarchy, (uint)itemidParent, EXPANDFLAGS.EXPF_ExtendSelectItem);
				OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(service.Hierarchy, (uint)itemidParent, EXPANDFLAGS.EXPF_CollapseFolder);
				try
				{
					service.ExecuteCommand(itemidParent, new OleCommand(OracleEXTVs.guidDataCmdId, (int)OracleEXTVs.cmdidRefresh));
				}
				catch
				{
					// If the Next refresh throws, it is retried once as a plain Update. An
					// exception from the retry goes to the outer catch.
					connSupport.SynonymsNavigationStatus.NavigationRequestRefreshType = OracleObjectsNavigationRequestRefreshType.Update;
					service.ExecuteCommand(itemidParent, new OleCommand(OracleEXTVs.guidDataCmdId, (int)OracleEXTVs.cmdidRefresh));
				}

				// When the state reports no earlier page, a Previous node in the first child
				// position is removed. An item id of -1 means the folder has no children.
				if (!connSupport.SynonymsNavigationStatus.HasPrevious)
				{
					int itemidPrevious = (int)service.GetProperty(itemidParent, (int)__VSHPROPID.VSHPROPID_FirstChild);
					if ((itemidPrevious != -1) && ("NavigationPrevious" == service.GetObjectType(itemidPrevious)))
					{
						service.DropObjectNode(itemidPrevious);
					}
				}
				OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(service.Hierarchy, (uint)itemidParent, EXPANDFLAGS.EXPF_ExpandFolder);
				OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(service.Hierarchy, (uint)itemidParent, EXPANDFLAGS.EXPF_ExtendSelectItem);
			}
			catch (Exception ex)
			{
				// Errors are only written to the debug log, so a failure leaves the tree in
				// whatever state it reached.
				OracleSVCDbg.WriteLine(ex);
			}
		}
	}
}
