/*
 * Registers and handles the create-synonym menu command, command 21 in OracleRESSat.guidCmdSet.
 * The handler finds the owner schema of the clicked node and gets a connection context for it. It
 * then asks the designer document class for a new synonym. When a document is returned, a refresh
 * handler tied to the clicked folder node is attached, and the designer view is made visible. Any
 * exception is logged and shown to the user in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderSynonymsCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Created when the type is initialized and exposed through Instance.
        /// </summary>
        static private OracleProviderSynonymsCommandHandler m_vInstance = new OracleProviderSynonymsCommandHandler();
        static public OracleProviderSynonymsCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }
        public OracleProviderSynonymsCommandHandler()
            : base()
        {
        }

        public override void Initialize()
        {
            // Initialize replaces any earlier dictionary. The builder creates, for each item, a
            // menu command bound to OnCreateSynonym.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 21),
               delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
               {
                   return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCreateSynonym));
               }
               );
        }

        // Handles the create Synonym command.
        // Initiates the launch of synonym designer window to create a new Synonym database object
        private void OnCreateSynonym(OracleProviderViewMenuCommand command)
        {
            string methodName = "OracleProviderSynonymsCommandHandler.OnCreateSynonym";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName,
                "Begin launching synonym designer to create a new synonym object", 0, null);

            try
            {
                IVsDataExplorerConnection dataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connSupport = dataExplorerConnection.Connection.GetService(
                    typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                //Get current connection owner name
                string ownerName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(
                    dataExplorerConnection,
                    command.ItemId);
                OracleUILConnCtx connCtx = connSupport.GetOracleUILConnectionCtx(ownerName);

                OracleUILSynonymDesignerDocData synonymDocData = OracleUILSynonymDesignerDocData.CreateNewSynonym(connCtx);
                // When no document is returned, no designer opens and no refresh handler is
                // attached.
                if (synonymDocData != null)
                {
                    //Add callback to synonym designer to refresh the provider node in server explorer, when the synonym is successfully created
                    IVsDataExplorerNode synonymsNode = dataExplorerConnection.FindNode(command.ItemId);
                    OracleProviderRefreshObjectEventCommandHandler createEventHandler =
                        new OracleProviderRefreshObjectEventCommandHandler(dataExplorerConnection, synonymsNode.FullName, null);
                    // The handler is attached to this document, so the refresh is tied to this
                    // designer.
                    createEventHandler.AttachEventHandler(synonymDocData, 48);

                    OracleUIVSynonymDesignerDocView synonymDocView = new OracleUIVSynonymDesignerDocView(synonymDocData);
                    synonymDocView.VSGDocView.SetVisible(true, true);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    "Exception when launching synonym designer to create a new synonym object", 0, e);
                // Unlike the edit command, failures here are also shown to the user, using the
                // exception message.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                    e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                    "End launching synonym designer to create a new synonym object", 0, null);
            }
        } // end of OnCreateSynonym
    }
}
