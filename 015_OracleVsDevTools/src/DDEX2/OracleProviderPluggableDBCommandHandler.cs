using Oracle.Management.Omo;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Oracle Developer Tools for Visual Studio pluggable database commnad handler. This class implements methods used for handling Oracle provider specific
    /// pluggable database menu commands in the View menu (PluggableDB menu).
    /// This class is implemented as a singleton.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments", Justification = "DDEX2 ODT implementation uses global string resources for diagnostic tracing messages")]
    [SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "Determined suppression not needed")]
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Determined suppression not needed")]
    [SuppressMessage("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", Justification = "Determined suppression not needed")]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Determined suppression not needed")]
    [SuppressMessage("Microsoft.Performance", "CA2232:MarkWindowsFormEntryPointsWithStaTha", Justification = "Determined suppression not needed")]
    [SuppressMessage("Microsoft.Design", "CA2210:AssembliesShouldHaveValidStrongNames", Justification = "Determined suppression not needed")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Oracle.VsDevTools.DDEX2.OracleProviderBaseCommandHandler.DisplayErrorMessage(System.String,System.String)", Justification = "Determined suppression not needed")]
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "DDEX2 ODT implementation determined this not a problem")]
    internal class OracleProviderPluggableDBCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Exposes singleton instance of OracleProviderPluggableDBCommandHandler class.
        /// </summary>
        public static OracleProviderPluggableDBCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        // Protected ctor implements requirement for singleton pattern
        protected OracleProviderPluggableDBCommandHandler()
        {
        }

        /// <summary>
        /// Create the singleton instance of OracleProviderPluggableDBCommandHandler class.
        /// </summary>
        public override void Initialize()
        {
            // Initialize builds a new dictionary, replacing any commands registered by an earlier
            // call. Each CommandID can be added only once, because Dictionary.Add throws on a
            // duplicate key.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Register each OBX Viewt Menu.Pluggable Database menu command with a builder that will construct the object.
            // Clone pluggable database
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 
                143),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // Every command is created with OnUpdateCommandStatus as its status handler
                    // and its own execute handler.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnClonePDB));
                });

            // Open pluggable database
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 
                144),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnOpenPDB));
                });

            // Close pluggable database
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 
                145),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnClosePDB));
                });

            // Unplug pluggable database
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 
                146),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    // Unplug is built without the status handler that the other three commands
                    // pass, so OnUpdateCommandStatus never gates it and open mode does not affect
                    // it.
                    return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                        new OracleProviderCommandHandler(OnUnplugPDB));
                });
        }

        /// <summary>
        /// Handle clone pluggable database menu command.
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand object containing references to
        /// execution parameters.</param> 
        private void OnClonePDB(OracleProviderViewMenuCommand command)
        {
            const string c_sEHFName = "OracleProviderPluggableDBCommandHandler.OnClonePDB";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, c_sEHFName,
                "Begin launching Clone Pluggable Database dialog to clone a pluggable database object", 0);

                // Get connection.
                IVsDataExplorerConnection vConnection = command.ViewHierarchy.ExplorerConnection;

                // Get the provider-specific connection support object.
                OracleProviderConnectionSupport supportObject = ((IServiceProvider)vConnection.Connection).
                    GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Display the vsdbg command trace status for this connection
                OracleProviderUtilities.DisplayStatementTracing(supportObject.UILConnection.Name);

                // Need a connection context.
                OracleUILConnCtx oraConnCtx = supportObject.GetOracleUILConnectionCtx(null);

                // Get the IVsDataExplorerNode.
                IVsDataExplorerNode node = vConnection.FindNode(command.ItemId);

                // Get object identifier.
                IVsDataObjectIdentifier identifier = node.Object.Identifier;
                // The PDB name is the first part of the node's identifier. "as string" yields null
                // when that part is not a string.
                string PDBName = identifier[0] as string;

                // Check whether the connection uses the thin provider
                bool bThinProvider = false;
                // The thin provider is recognised only by comparing the provider GUID with the
                // thin provider constant. Any other provider counts as not thin.
                if (vConnection.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
                {
                    bThinProvider = true;
                }

                // The connection type is derived from the TNS alias of the connection context and
                // passed to the clone dialog together with the thin-provider flag.
                OracleProviderConnectionType connType = OracleProviderUtilities.GetConnectionTypeFromDataSource(oraConnCtx.UILConn.TnsAlias);

                bool bMakeSourceReadOnly = false;
                string sOpenMode = node.Object.Properties["OpenMode"] as string;
                bool bRestricted = (bool)node.Object.Properties["Restricted"];

                // A restricted PDB cannot be cloned
                if (bRestricted)
                {
                    // The restricted check comes before the read-only prompt, so a restricted PDB
                    // is rejected before anything could change its open mode. "Restricted" is
                    // unboxed straight to bool, so a missing or null property throws into the
                    // outer catch.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.DialogCaptionClonePluggableDB),
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorCloningRestrictedPDB), PDBName),
                    0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    return;
                }

                // The source PDB has to be made read only before cloning
                if (!sOpenMode.Equals("READ ONLY"))
                {
                    // Cloning needs the source in READ ONLY mode. If the user declines the prompt,
                    // nothing is changed and no dialog is created.
                    if (!OracleUILPluggableDBUtils.ShowMakeSourcePDBReadOnlyMsg())
                    {
                        return;
                    }
                    bMakeSourceReadOnly = true;
                }

                OracleUILPluggableDBCloneDialog vCloneDialog = new OracleUILPluggableDBCloneDialog(oraConnCtx, bThinProvider, connType, PDBName);

                // The source PDB is switched to read only only after the user agreed to the prompt
                // and the dialog exists, because the switch goes through the dialog. If the switch
                // reports failure, the clone dialog is never run.
                if (bMakeSourceReadOnly && !vCloneDialog.MakeSourcePDBReadOnly())
                {
                    return;
                }

                // Launch the dialog
                vCloneDialog.Run();
                // PluggableDB is null when no PDB was created, for example when the dialog was
                // dismissed. In that case the tree is left untouched.
                PluggableDB vNewPDB = vCloneDialog.PluggableDB;

                // PDB created
                if (vNewPDB != null)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, c_sEHFName,
                        String.Format("Adding the pluggable database node {0} to Server Explorer", vNewPDB.Name), 0);
                    object[] arguments = new object[] { vNewPDB.Name };
                    // The new PDB is looked up as a sibling of the source node, under the same
                    // parent, using its name as the identifier. A result of -1 means no node with
                    // that name exists yet.
                    int newNodeId = OracleProviderDataExplorerConnectionUtilities.FindChild(vConnection, node.Parent.ItemId, arguments);
                    // We don't have it in the Server Explorer, Add it.
                    if (newNodeId == -1)
                    {
                        // A new item ID is reserved before InsertItem. If the insert returns
                        // false, the new node is neither refreshed nor selected.
                        newNodeId = command.ViewHierarchy.CreateNewItem();
                        // Insert failures are only logged here, not shown to the user, because the
                        // clone itself has already succeeded by this point.
                        try
                        {
                            if (command.ViewHierarchy.InsertItem(node.Parent.ItemId, "PluggableDB", newNodeId, arguments))
                            {
                                // Find the node
                                IVsDataExplorerNode newParentNode = vConnection.FindNode(newNodeId);
                                // Refresh then select, so the tree shows the cloned PDB with
                                // current properties and focuses it.
                                newParentNode.Refresh();
                                newParentNode.Select();
                            }
                        }
                        catch (Exception ex)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, c_sEHFName,
                                "Exception occurred while inserting pluggable database object", 0, ex);
                        }
                    }
                    else
                    {
                        // We have it in the server explorer, just refresh it
                        IVsDataExplorerNode newParentNode = vConnection.FindNode(newNodeId);
                        newParentNode.Refresh();
                        newParentNode.Select();
                    }
                }
            }
            catch (Exception ex)
            {
                // A UserCancel OracleIntEx is swallowed silently so that cancelling shows no error
                // box. Every other exception is traced, logged and shown with its message.
                OracleIntEx oex = ex as OracleIntEx;
                if (oex == null || oex.ExType != OracleIntExType.UserCancel)
                {
                    // Trace the exception
                    OracleSVCDbg.WriteLine(ex);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, c_sEHFName,
                        "Exception when launching Clone Pluggable Database dialog to clone a pluggable database object", 0, ex);

                    // Display exception dialog, using extension
                    // message box title.
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                // Runs on every path, including the early returns for a restricted PDB or a
                // declined prompt, so every entry log has a matching exit log.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, c_sEHFName,
                    "End launching Clone Pluggable Database dialog to clone a pluggable database object", 0);
            }
        }

        /// <summary>
        /// Handle open pluggable database menu command.
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand object containing references to
        /// execution parameters.</param> 
        private void OnOpenPDB(OracleProviderViewMenuCommand command)
        {
            const string c_sEHFName = "OracleProviderPluggableDBCommandHandler.OnOpenPDB";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, c_sEHFName,
                "Begin launching Open Pluggable Database dialog to open a pluggable database object", 0);

                // Get connection.
                IVsDataExplorerConnection vConnection = command.ViewHierarchy.ExplorerConnection;

                // Get the provider-specific connection support object.
                OracleProviderConnectionSupport supportObject = ((IServiceProvider)vConnection.Connection).
                    GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Display the vsdbg command trace status for this connection
                OracleProviderUtilities.DisplayStatementTracing(supportObject.UILConnection.Name);

                // Need a connection context.
                OracleUILConnCtx oraConnCtx = supportObject.GetOracleUILConnectionCtx(null);

                // Get the IVsDataExplorerNode.
                IVsDataExplorerNode node = vConnection.FindNode(command.ItemId);

                // Get object identifier.
                IVsDataObjectIdentifier identifier = node.Object.Identifier;
                string PDBName = identifier[0] as string;
                
                // The final argument picks the direction of the state change. True is used for
                // open, and OnClosePDB passes false for close.
                OracleUILPluggableDBModifyStateDialog vModifyStateDialog = new OracleUILPluggableDBModifyStateDialog(
                    oraConnCtx, PDBName, true);

                // Launch the dialog
                vModifyStateDialog.Run();

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, c_sEHFName,
                    String.Format("Refreshing the pluggable database node {0} in Server Explorer", PDBName), 0);

                // The node is refreshed even when the dialog was dismissed without a change, so
                // its open mode, and with it the open/close enablement, is re-read from the
                // database.
                node.Refresh();
                node.Select();
            }
            catch (Exception ex)
            {
                // A user cancel ends quietly. Only other failures reach the message box.
                OracleIntEx oex = ex as OracleIntEx;
                if (oex == null || oex.ExType != OracleIntExType.UserCancel)
                {
                    // Trace the exception
                    OracleSVCDbg.WriteLine(ex);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, c_sEHFName,
                        "Exception when launching Open Pluggable Database dialog to open a pluggable database object", 0, ex);

                    // Display exception dialog, using extension
                    // message box title.
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, c_sEHFName,
                    "End launching Open Pluggable Database dialog to open a pluggable database object", 0);
            }
        }

        /// <summary>
        /// Handle close pluggable database menu command.
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand object containing references to
        /// execution parameters.</param> 
        private void OnClosePDB(OracleProviderViewMenuCommand command)
        {
            const string c_sEHFName = "OracleProviderPluggableDBCommandHandler.OnClosePDB";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, c_sEHFName,
                "Begin launching Close Pluggable Database dialog to close a pluggable database object", 0);

                // Get connection.
                IVsDataExplorerConnection vConnection = command.ViewHierarchy.ExplorerConnection;

                // Get the provider-specific connection support object.
                OracleProviderConnectionSupport supportObject = ((IServiceProvider)vConnection.Connection).
                    GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Display the vsdbg command trace status for this connection
                OracleProviderUtilities.DisplayStatementTracing(supportObject.UILConnection.Name);

                // Need a connection context.
                OracleUILConnCtx oraConnCtx = supportObject.GetOracleUILConnectionCtx(null);

                // Get the IVsDataExplorerNode.
                IVsDataExplorerNode node = vConnection.FindNode(command.ItemId);

                // Get object identifier.
                IVsDataObjectIdentifier identifier = node.Object.Identifier;
                string PDBName = identifier[0] as string;

                // False selects the close direction of the same dialog that OnOpenPDB uses with
                // true.
                OracleUILPluggableDBModifyStateDialog vModifyStateDialog = new OracleUILPluggableDBModifyStateDialog(
                    oraConnCtx, PDBName, false);

                // Launch the dialog
                vModifyStateDialog.Run();

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, c_sEHFName,
                    String.Format("Refreshing the pluggable database node {0} in Server Explorer", PDBName), 0);

                // Refresh so the new open mode is re-read. OnUpdateCommandStatus relies on it to
                // enable open and disable close.
                node.Refresh();
                node.Select();
            }
            catch (Exception ex)
            {
                // Same handling as the other commands: a UserCancel OracleIntEx is not reported.
                OracleIntEx oex = ex as OracleIntEx;
                if (oex == null || oex.ExType != OracleIntExType.UserCancel)
                {
                    // Trace the exception
                    OracleSVCDbg.WriteLine(ex);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, c_sEHFName,
                        "Exception when launching Close Pluggable Database dialog to close a pluggable database object", 0, ex);

                    // Display exception dialog, using extension
                    // message box title.
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, c_sEHFName,
                    "End launching Close Pluggable Database dialog to close a pluggable database object", 0);
            }
        }

        /// <summary>
        /// Handle unplug pluggable database menu command.
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand object containing references to
        /// execution parameters.</param> 
        private void OnUnplugPDB(OracleProviderViewMenuCommand command)
        {
            const string c_sEHFName = "OracleProviderPluggableDBCommandHandler.OnUnplugPDB";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, c_sEHFName,
                "Begin launching Unplug Pluggable Database dialog to unplug a pluggable database object", 0);

                // Get connection.
                IVsDataExplorerConnection vConnection = command.ViewHierarchy.ExplorerConnection;

                // Get the provider-specific connection support object.
                OracleProviderConnectionSupport supportObject = ((IServiceProvider)vConnection.Connection).
                    GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Display the vsdbg command trace status for this connection
                OracleProviderUtilities.DisplayStatementTracing(supportObject.UILConnection.Name);

                // Need a connection context.
                OracleUILConnCtx oraConnCtx = supportObject.GetOracleUILConnectionCtx(null);

                // Get the IVsDataExplorerNode.
                IVsDataExplorerNode node = vConnection.FindNode(command.ItemId);

                // Get object identifier.
                IVsDataObjectIdentifier identifier = node.Object.Identifier;
                string PDBName = identifier[0] as string;

                OracleUILPluggableDBUnplugDialog vUnplugDialog = new OracleUILPluggableDBUnplugDialog(oraConnCtx, PDBName);

                // Launch the dialog
                vUnplugDialog.Run();

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, c_sEHFName,
                    String.Format("Removing the pluggable database node {0} in Server Explorer", PDBName), 0);

                // The node is removed after the dialog returns normally, because the PDB is no
                // longer part of the container. A UserCancel exception skips this cleanup, so the
                // node stays.
                DoNodeCleanup(command.ViewHierarchy, command.ItemId);
            }
            catch (Exception ex)
            {
                // Same handling as the other commands: a UserCancel OracleIntEx is not reported,
                // and the node is kept.
                OracleIntEx oex = ex as OracleIntEx;
                if (oex == null || oex.ExType != OracleIntExType.UserCancel)
                {
                    // Trace the exception
                    OracleSVCDbg.WriteLine(ex);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, c_sEHFName,
                        "Exception when launching Unplug Pluggable Database dialog to unplug a pluggable database object", 0, ex);

                    // Display exception dialog, using extension
                    // message box title.
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                    OracleUILGlobal.UILContext.MessageBoxTitle,
                    ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, c_sEHFName,
                    "End launching Unplug Pluggable Database dialog to unplu a pluggable database object", 0);
            }
        }

        /// <summary>
        /// Update Command status handler for menus.
        /// </summary>
        /// <param name="command">OracleProviderViewMenuCommand object containing references to
        /// execution parameters.</param> 
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            // Get connection.
            IVsDataExplorerConnection vConnection = command.ViewHierarchy.ExplorerConnection;

            // Get a data explorer node
            IVsDataExplorerNode node = vConnection.FindNode(command.ItemId);

            // Mark Supported element - so command gets invoked.
            command.Supported = true;
            // Mark Visible element.
            command.Visible = true;
            // Mark Enabled element.
            command.Enabled = true;

            // Check some common states for the menu commands
            uint cmdid = (uint)command.CommandID.ID;
            // Command IDs 144 and 145 must stay the same numbers registered in Initialize for open
            // and close, or this check stops matching and both commands stay enabled for every
            // open mode.
            if (144u == cmdid ||
                145u == cmdid)
            {
                // Get the PDB's open mode
                string sOpenMode = node.Object.Properties["OpenMode"] as string;

                // Open (144) and close (145) are mutually exclusive by open mode. Only a MOUNTED
                // PDB can be opened, and any other mode can be closed, so one of the two is always
                // disabled. sOpenMode comes from an "as string" cast and Equals is called on it,
                // so a missing or non-string OpenMode throws here rather than disabling the
                // command.
                if (144u == cmdid)
                {
                    // Only allowed to open a PDB when it is in MOUNTED open mode
                    if (!sOpenMode.Equals("MOUNTED"))
                    {
                        command.Enabled = false;
                        return;
                    }
                }
                else
                {
                    // Only allowed to close a PDB when it is not in MOUNTED open mode
                    if (sOpenMode.Equals("MOUNTED"))
                    {
                        command.Enabled = false;
                        return;
                    }
                }
            }
            else if (143u == cmdid)
            {
                // Don't support clone pluggable for the PDB with container id 2
                decimal containerId = (decimal)node.Object.Properties["ContainerID"];

                // Command 143 is the clone command. When the node's ContainerID is 2 it is
                // disabled, and Enabled is left true for every other container ID. The property is
                // unboxed straight to decimal, so it must be stored as a boxed decimal: a boxed
                // int or long would throw InvalidCastException here.
                if (2m == containerId)
                {
                    command.Enabled = false;
                }
            }
        }

        #region private fields
        // The single instance is created when the class is first used. The protected constructor
        // leaves further instances only to derived classes.
        private static OracleProviderPluggableDBCommandHandler m_vInstance = new OracleProviderPluggableDBCommandHandler();
        #endregion private fields
    }
}
