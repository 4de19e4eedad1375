/*
 * Builds and runs the context-menu commands for an Oracle connection in the data explorer.
 * Initialize fills the inherited command-builder dictionary, keyed by CommandID in the
 * OracleRESSat.guidCmdSet set. Each entry is a delegate that wraps an item ID, the view hierarchy
 * and the command in an OracleProviderViewMenuCommand bound to one handler here. The handlers open
 * and refresh the connection node, launch the filter dialog, the import-tables wizard, schema
 * compare or the ADDM designer. Most handlers write entry and exit records to the VS activity log,
 * and exceptions are logged instead of propagating. The file also holds a view browse object that
 * hides properties according to the view's Kind.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
	using System;
	using System.ComponentModel.Design;
	using Microsoft.VisualStudio.Shell;

	internal class OracleProviderConnectionCommandHandler : OracleProviderBaseCommandHandler
	{
		#region Fields
		/// <summary>
		/// One shared instance is created when the type is first used and is exposed through
		/// Instance. The constructor is public, so further instances can still be made.
		/// </summary>
		private static OracleProviderConnectionCommandHandler m_vInstance = new OracleProviderConnectionCommandHandler();
		#endregion

		#region Properties
		public static OracleProviderConnectionCommandHandler Instance
		{
			get 
			{
				return m_vInstance;
			}
		}
		#endregion

		#region Constructors
		public OracleProviderConnectionCommandHandler() 
		{
		}
		#endregion

		#region Methods
		public override void Initialize()
		{
			// A new dictionary replaces whatever the base field held. Calling Initialize again
			// therefore starts from an empty map, and Add never meets a key left over from an
			// earlier call.
			m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
			
			// Only command 59 is given a status callback (OnUpdateCommandStatus) as well as its
			// execute handler. The other four entries pass just the execute handler.
			m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 59),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
				    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
				        this.OnUpdateCommandStatus,
				        this.OnOpenConnection);
				});
			m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 50),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
				    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
				        this.OnApplyFilters);;
				});
			m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 89),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
				    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
				        this.OnImportTables);;
				});
			m_vCommandBuilderDictionary.Add(
				new CommandID(OracleRESSat.guidCmdSet, 140),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
				    return new OracleProviderViewMenuCommand(
				        itemId, viewHierarchy, command, this.OnSchemaCompare);
				});
			m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 98),
				delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
				{
				    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
				        this.OnLaunchADDMDesigner);;
				});
		}

		/// <summary>
		/// If the command, its hierarchy or its explorer connection is null, schema compare is
		/// still launched, but with an empty connection name.
		/// </summary>
		private void OnSchemaCompare(OracleProviderViewMenuCommand command)
		{
			if (command != null && command.ViewHierarchy != null && command.ViewHierarchy.ExplorerConnection != null)
			{
				Oracle.VsDevTools.SchemaCompare.UserInterface.OracleUIVSchemaCompare.LaunchSchemaCompare(command.ViewHierarchy.ExplorerConnection.DisplayName);
			}
			else
			{
				Oracle.VsDevTools.SchemaCompare.UserInterface.OracleUIVSchemaCompare.LaunchSchemaCompare(string.Empty);
			}
		}

		private void OnOpenConnection(OracleProviderViewMenuCommand command)
		{
			String logInfo = "OracleProvderConnectionCommandHandler.OnOpenConnection";
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, logInfo, "Begin processing OpenConnection command", 0);

            try
            {
                // Nothing here is null-checked. A null along this chain, or an `as` cast that
                // yields null, throws. The catch below logs it and the finally still writes the
                // exit record.
                IVsDataExplorerConnection conn = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = conn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // The explorer node for the clicked item is looked up and refreshed after the
                // tracing display.
                IVsDataExplorerNode connNode = conn.FindNode(command.ItemId);
                connNode.Refresh();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, logInfo, "Exception when processing OpenConnection command", 0, ex);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, logInfo, "End processing OpenConnection command", 0);
            }
        }

		private void OnApplyFilters(OracleProviderViewMenuCommand command)
		{
			String logInfo = "OracleProviderConnectionCommandHandler.OnApplyFilters";
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, logInfo, "Begin processing Apply Filters command", 0);

            try
			{
				IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;

				OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				// Unlike the sibling handlers, a failed cast only skips tracing here. The filter
				// dialog is still launched on the raw connection.
				if (connSupport != null)
				{
					OracleProviderUtilities.DisplayStatementTracing(connSupport.ConnectionPersistentData.ConnectionDataProperties.ConnectionName);					
				}

				// Launch the 'Apply filters' dialog using the current connection
				// if its UI connection is not open, it will be opened
				OracleProviderUtilities.LaunchApplyFiltersDialog(explorerConn.Connection);
			}
			catch (Exception ex)
			{
				// Failures are only logged. The user sees no message box, whereas the
				// import-tables and ADDM handlers show one.
				OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, logInfo, "Exception when processing Apply Filters command", 0, ex);
			}
			finally
			{
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, logInfo, "End processing Apply Filters command", 0);
			}
		}

		private void OnImportTables(OracleProviderViewMenuCommand command)
		{
			String logInfo = "OracleProviderConnectionCommandHandler.OnImportTables";
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, logInfo, "Begin Launching Import Tables Wizard", 0);

            try
			{
				IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;

				OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

				OracleUILImpTblWizard oracleImpTableWizard =
									new OracleUILImpTblWizard(connSupport.ExplorerConnection.DisplayName, connSupport.UILConnection.OmoConn.OwnerSchemaName);
				if (oracleImpTableWizard != null)
				{
					oracleImpTableWizard.Run();
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, logInfo, "Exception when Launching Import Tables Wizard", 0, ex);
				// After logging, the exception's own message is shown to the user.
				OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0,
					OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
			}
			finally
			{
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, logInfo, "End Launching Import Tables Wizard", 0);
			}
		}

        private void OnLaunchADDMDesigner(OracleProviderViewMenuCommand command)
        {
            String logInfo = "OracleProviderConnectionCommandHandler.OnLaunchADDMDesigner";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, logInfo, "Begin Launching ADDM Designer", 0);

            try
            {
                IVsDataViewHierarchy viewHierarchy = command.ViewHierarchy;
                IVsDataExplorerConnection explorerConn = viewHierarchy.ExplorerConnection;

                OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                // The context is fetched for the UI connection's default schema, and both checks
                // below read its connection.
                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(connSupport.UILConnection.DefaultSchemaName);

                // When the numeric DBVersion is below 100, an information box is shown and the
                // method returns without launching anything. The finally block still logs the
                // exit.
                if ((int)connCtx.UILConn.OmoConn.DBVersion < 100)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        OracleSVCRes.GetString(OracleRESStr.MsgFeatureRequires10gR1),
                        MessageBoxIcon.Information,
                        MessageBoxButtons.OK,
                        MessageBoxDefaultButton.Button1);
                    return;
                }

                // A connection that is not an admin connection also stops here with an information
                // message.
                if (!connCtx.UILConn.IsAdminConn)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection),
                        MessageBoxIcon.Information,
                        MessageBoxButtons.OK,
                        MessageBoxDefaultButton.Button1);
                    return;
                }

                // Launch ADDM Designer
                OracleUILADDMDocData doc = OracleUILADDMDocData.Launch(connCtx);
                // When Launch returns null, no save callback is attached.
                if (doc == null) return;

                // Arrange for the callback on save to Repository
                int nADDMTasksNodeChildType = -1;
                int nSchemasNodeChildType = -1;

                // For Offline node, Hierarchy is 'DBA - Schemas'
                // For Online node, Hierarchy is 'ADDM Tasks'
                bool bOffline = viewHierarchy.CurrentView.Name == OracleServerExplorerDataViews.Schemas.ToString();
                if (bOffline)
                {
                    // Offline path: clicked item, then its "Schemas" child, then the child keyed
                    // by the default schema name. The "ADDMTasks" child is then searched under
                    // that node. A miss at any step leaves -1, and no handler is attached.
                    int nSchemaChildType = OracleProviderDataExplorerConnectionUtilities.FindChildType(explorerConn, command.ItemId, "Schemas");
                    if (nSchemaChildType != -1)
                    {
                        nSchemasNodeChildType = OracleProviderDataExplorerConnectionUtilities.FindChild(explorerConn, nSchemaChildType, new object[] { connCtx.UILConn.DefaultSchemaName });
                    }
                }
                else
                {
                    // online node
                    nSchemasNodeChildType = command.ItemId;
                }

                if (nSchemasNodeChildType != -1)
                {
                    nADDMTasksNodeChildType = OracleProviderDataExplorerConnectionUtilities.FindChildType(explorerConn, nSchemasNodeChildType, "ADDMTasks");
                }

                if (nADDMTasksNodeChildType != -1)
                {
                    // The save handler gets the explorer connection and the full name of the ADDM
                    // tasks node, and is attached to the launched document.
                    OracleProviderSaveObjectEventCommandHandler saveOnCloseEventHandler =
                            new OracleProviderSaveObjectEventCommandHandler(explorerConn, explorerConn.FindNode(nADDMTasksNodeChildType).FullName, null);
                    saveOnCloseEventHandler.AttachEventHandler(doc, 70);
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, logInfo, "Exception when Launching ADDM Designer", 0, ex);
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0,
                    OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, logInfo, "End Launching ADDM Designer", 0);
            }
        }

		private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
		{
			IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
			// Only command 59 gets status logic here. It is enabled exactly when the connection is
			// not Open. Any other command's status is left unchanged.
			if (command.CommandID.ID == 59)
			{
				// If the command is 'Open Connection', make it enabled/disabled appropriately.
				// The 'open connection' command is hidden only on the Connection node, so we don't need
				// to do any hiding/unhiding stuff here.
				if (explorerConn.Connection.State == DataConnectionState.Open)
				{
					command.Enabled = false;
				}
                else 
                {
                    command.Enabled = true;
                }				
			}
		}
		#endregion
    }

    /// <summary>
    /// Browse object for view nodes. It reports the class name "View" and removes properties that
    /// do not apply to the view's Kind.
    /// </summary>
    internal class OracleProviderViewViewBrowseObject : OracleProviderViewBrowseObject {
        #region Constructors

        // Constructor not passing a base browse object.
        public OracleProviderViewViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy) : this(itemId, hierarchy, null)
        {
        }

        // Constructor
        public OracleProviderViewViewBrowseObject(int itemId, IVsDataViewHierarchy hierarchy, object baseBrowseObject) :
            base(itemId, hierarchy, baseBrowseObject) { }
        #endregion


        protected override void InitializeProperties() {
            // For a Kind not listed below, including null, the switch falls to default. removed
            // stays null, and null is what RemoveProperties receives.
            string[] removed = null;

            // The `as` cast gives null when "Kind" is absent or is not a string.
            String s = m_vDataObject.Properties["Kind"] as String;

            switch (s) {
                // Plain view
                case "RELATIONAL": 
                    // Relational views lose every view-type property and ElementName. Object views
                    // keep the view-type properties. XML views keep ElementName. All three listed
                    // kinds drop BaseBrowseObject.
                    removed = (new string[] {"ElementName", "ViewTypeKind", "ViewTypeOwner", "ViewTypeName",  "BaseBrowseObject"});
                    break;
                // Read only OO type
                case "OBJECT":
                    removed = (new string[] { "ElementName", "BaseBrowseObject" });
                    break;
                // The type becomes the XML view type
                case "XML":
                    removed = (new string[]{"ViewTypeKind", "ViewTypeOwner", "ViewTypeName", "BaseBrowseObject"});
                    break;
                default:
                    
                    break;
            }

            RemoveProperties(removed);
        }

        public override string GetClassName() {
            return "View";
        }
    }
}
