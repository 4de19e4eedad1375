/*
 * Opens the table designer from a Server Explorer node that is an Oracle table or lies beneath
 * one. Initialize maps one command in the shared command set to a builder that wraps OnTableDesign
 * in a view menu command. When the command runs, the handler looks up the Table-typed node for the
 * clicked item and reads the schema and table from that node's identifier. It then loads the table
 * through the schema's connection context and rejects missing, nested-table-type and
 * index-organized tables. Otherwise it launches the designer on the tab chosen from the clicked
 * node's type, and logs failures, reporting deleted objects through HandleObjectNotFound.
 */
using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Oracle.VsDevTools.Logger;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2
{
	internal class OracleProviderTableDesignCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Instance returns the object built here when the type is initialized; the constructor
        /// stays public, so other instances can still be created.
        /// </summary>
        private static OracleProviderTableDesignCommandHandler m_vInstance = new OracleProviderTableDesignCommandHandler();
        public static OracleProviderTableDesignCommandHandler Instance { get { return m_vInstance; } }

		public OracleProviderTableDesignCommandHandler()
		{
		}

		#region Initialize

		public override void Initialize()
		{
			// Each call builds a fresh dictionary, so calling Initialize again replaces the
			// earlier builders rather than adding to them.
			m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
			// The builder receives the item id, hierarchy and command when it is invoked and binds
			// them to OnTableDesign, so the handler learns which node it acts on from the command
			// object.
			m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 18),
				new OracleProviderViewMenuCommandBuilderDelegate(delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{ return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
				new OracleProviderCommandHandler(OnTableDesign)); }));
		}
		#endregion  // Initialize

		#region MenuCommandHandlers

		/// <summary>
		/// Launch the table designer for editing table
		/// </summary>
		private void OnTableDesign(OracleProviderViewMenuCommand command)
		{
			string strMethodName = "OracleProviderTableDesignCommandHandler.OnTableDesign";			
			try
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName
					, "Begin launching Table designer for table object");

				IVsDataExplorerConnection vsConn = command.ViewHierarchy.ExplorerConnection;
				IVsDataConnection conn = vsConn.Connection;
				OracleProviderConnectionSupport connSupport = conn.GetService(
					typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				// FindParentType is asked for the Table-typed node related to the clicked item; a
				// result of -1 skips the launch entirely, leaving only the entry and exit log
				// entries.
				int itemId = OracleProviderDataExplorerConnectionUtilities.FindParentType(
					vsConn, command.ItemId, "Table");
				if (itemId != -1)
				{
					IVsDataExplorerNode conNode = vsConn.FindNode(itemId);
					IVsDataObjectIdentifier conNodeId = conNode.Object.Identifier;

					// Identifier parts are positional: index 0 holds the schema and index 1 the
					// table, so {"HR", "EMPLOYEES"} gives schemaName HR and tableName EMPLOYEES.
					string tableName = (((IList<object>)conNodeId)[1] as string);
					string schemaName = (((IList<object>)conNodeId)[0] as string);

				    OracleUILConnCtx oraConn = connSupport.GetOracleUILConnectionCtx(schemaName);					
					TableBase tableObj = oraConn.GetTable(tableName, schemaName);
					// A null result and a NoExist state are treated alike, and the Table node
					// found above, not the clicked node, is the one reported.
					if (tableObj == null || tableObj.State == ObjectState.NoExist)
					{
						HandleObjectNotFound(command.ViewHierarchy, conNode.ItemId, false);
					}
					else
					{
						// Nested-table-type tables and index-organized tables are refused before
						// launch, each with its own message box; the early returns still pass
						// through the finally block, which writes the exit log.
						if (OracleUILHelper.IsNestedTableTypeTable(tableObj, oraConn))
						{
							OracleProviderUtilities.VSGPkg.ShowMessageBox(
								OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                OracleSVCRes.GetString(OracleRESStr.MsgOperationNotSupportedForNestedTable),
								0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
								OracleVSGMsgBoxIcon.NoIcon);
							return;
						}
						// Any IOTType other than the enum's default value counts as
						// index-organized here.
						if (tableObj.IOTType != default(IndexOrganizedTableType))
						{
							OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionTableDesigner),
								OracleSVCRes.GetString(OracleRESStr.MsgErrorIOTNotSupported), 0,
								OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
							return;

						}
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName
							, string.Format("Launching Table designer for existing table object: {0}.{1}",
							schemaName, tableName));

						// refresh command handler to refresh table node after the table designer is closed
						OracleProviderRefreshObjectEventCommandHandler refreshCommandHandler =
							new OracleProviderRefreshObjectEventCommandHandler(vsConn, conNode.Parent.FullName,
							conNode.FullName);

				        // The clicked node, not the Table ancestor, decides which designer tab
				        // opens: its type name goes to GetTabPageToSelect, and its object name is
				        // passed on to Launch.
				        IVsDataExplorerNode conObj = vsConn.FindNode(command.ItemId);
					    string nodeType = conObj.Object.Type.Name;
					    OracleUILTabDesDocData.DisplayTabPage tabPageToSelect =
					        OracleUILTabDesDocData.GetTabPageToSelect(nodeType);
					    OracleUILTabDesDocData.Launch(tableName, schemaName,
					        connSupport.GetOracleUILConnectionCtx(schemaName), refreshCommandHandler,
					        tabPageToSelect, conObj.Object.Name);
					}
				}
			}
			catch (OmoException e)
			{
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName
					, "OMO Exception when launching Table designer for table object", 0, e);

				// Only deletion or not-exists codes lead to HandleObjectNotFound, here on the
				// clicked item; other OMO errors are only logged.
				if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode ||
					OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
				{
					HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
				}
			}
			catch (Exception e)
			{
				// Any other exception is logged and swallowed, so no error leaves the handler.
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName
					, "Exception when launching Table designer for table object", 0, e);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName
					, "End launching Table designer for table object");
			}
		}
		#endregion 
	}
}
