/*
 * Registers and handles the edit-synonym menu command, command 3 in OracleRESSat.guidCmdSet. The
 * handler finds the clicked node and reads the owner and synonym name from its identifier. It
 * refreshes the node and then loads the synonym through a connection context for that owner. A
 * missing synonym is reported through HandleObjectNotFound; otherwise the synonym designer opens
 * with a callback that refreshes the node. The Instance property returns a single static instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
    using Microsoft.VisualStudio.Data.Services.SupportEntities;

    class OracleProviderSynonymCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Created when the type is initialized; the public constructor still allows separate
        /// instances.
        /// </summary>
        static private OracleProviderSynonymCommandHandler m_vInstance = new OracleProviderSynonymCommandHandler();
        static public OracleProviderSynonymCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }
        public OracleProviderSynonymCommandHandler()
            : base()
        {
        }

        public override void Initialize()
        {
            // Initialize replaces any earlier dictionary. The builder creates, for each item, a
            // menu command bound to OnEditSynonym.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 3),
               delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
               {
                   return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditSynonym));
               }
               );
        }

        // Handles the edit synonym command.
        // Initiates the launch of synonym designer window for existing synonym database object
        private void OnEditSynonym(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleProviderSynonymCommandHandler.OnEditSynonym";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName,
                "Begin Launching Synonym Designer for existing synonym object", 0, null);

            try
            {
                IVsDataExplorerConnection dataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
                // If the service is not an OracleProviderConnectionSupport, connSupport is null
                // and the next line throws; that exception is only logged by the general catch.
                OracleProviderConnectionSupport connSupport = dataExplorerConnection.Connection.GetService(
                    typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                IVsDataExplorerNode node = dataExplorerConnection.FindNode(command.ItemId);

                // Identifier part 0 holds the owner and part 1 holds the synonym name.
                IVsDataObjectIdentifier fullIdentifier = node.Object.Identifier;
                string synonymName = fullIdentifier[1] as string;
                string ownerName = fullIdentifier[0] as string;
                string typeName = node.Object.Type.Name;

                //Refresh the node to make sure that attempting to launch Synonym designer for non-existant synonym displays error
                node.Refresh(true);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, methodName,
                    String.Format("Launching Synonym Designer for existing synonym object: {0}.{1}", ownerName, synonymName), 0, null);

                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(ownerName);
                Synonym synonym = connCtx.GetSynonym(synonymName, ownerName);

                // A synonym that is null or marked NotInDatabase is handled as not found, using
                // the identifier and type name, and no designer opens.
                if (synonym == null || synonym.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, methodName,
                        String.Format("Cannot Launch Synonym Designer for existing synonym object: {0}.{1}. " +
                        "Synonym object does not exist in the database", ownerName, synonymName), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, fullIdentifier, typeName);
                }
                else
                {
                    // Add callback to synonym designer to refresh the provider node in server explorer, when the synonym is successfully altered
                    OracleProviderRefreshObjectEventCommandHandler refreshEventCmdHandler =
                        new OracleProviderRefreshObjectEventCommandHandler(dataExplorerConnection, node.Parent.FullName, node.FullName);
                    OracleUILSynonymDesignerDocData.LaunchDocWindow(synonymName, ownerName, connCtx,
                        refreshEventCmdHandler);
                }
            } //end try
            catch (OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Synonym no longer exists in the database", 0, e);

                // Only the object-deleted code or a not-exists database error leads to the
                // not-found handling, here by item id; other Omo errors are only logged.
                if ((OracleOmoErrors.OBJECT_DELETED == e.ErrorCode) ||
                    OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
            } //end catch
            catch (Exception e)
            {
                // Other exceptions are logged without any message to the user.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Exception when launching Synonym Designer for existing synonym object", 0, e);
            } //end catch
            finally
            {
                // The exit entry is logged on every path, including after a caught exception.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                    "End Launching Synonym Designer for existing synonym object", 0, null);
            }
        } // end of OnEditSynonym
    }
}
