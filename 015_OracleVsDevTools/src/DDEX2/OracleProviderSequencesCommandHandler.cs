/*
 * Handles the create command on the sequences folder node in Server Explorer. Initialize maps
 * command 20 of the package command set to a builder whose menu command calls OnCreateSequence.
 * That method resolves the owner schema for the clicked node and gets a connection context for it.
 * It then asks the sequence designer for a new document and, if one is returned, attaches a
 * refresh handler for the sequence object type and shows its view. Any exception is traced, logged
 * and shown to the user in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Oracle.Management;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderSequencesCommandHandler : OracleProviderBaseCommandHandler
    {
        public static OracleProviderSequencesCommandHandler Instance
        {
            get { return m_vInstance; }
        }

        private static OracleProviderSequencesCommandHandler m_vInstance = new OracleProviderSequencesCommandHandler();

        public OracleProviderSequencesCommandHandler() : base()
        {

        }

        public override void Initialize()
        {
            // Assigning a new dictionary each time means a repeat Initialize replaces the single
            // mapping instead of throwing on a duplicate key.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 20),
                                            new OracleProviderViewMenuCommandBuilderDelegate(
                                                                    delegate (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                                                                    {
                                                                        return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCreateSequence));
                                                                    }));
        }

        private void OnCreateSequence(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderSequencesCommandHandler.OnCreateSequence";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching sequence designer to create a new sequence object");

            try
            {
                IVsDataExplorerConnection vsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport cnnSupport = vsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                // The owner schema is taken from the clicked item, and the connection context
                // below is requested for that schema.
                string strOwnerSchemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(vsDataExplorerConnection, command.ItemId);

                OracleUILConnCtx connCtx = cnnSupport.GetOracleUILConnectionCtx(strOwnerSchemaName);
                OracleProviderUtilities.DisplayStatementTracing(cnnSupport.UILConnection.Name);
                IVsDataExplorerNode vsDataExplorerNode = vsDataExplorerConnection.FindNode(command.ItemId);

                // A null result means no document was created. In that case nothing is opened and
                // no handler is attached.
                OracleUILSequenceDesignerDocData data = OracleUILSequenceDesignerDocData.CreateNewSequence(connCtx);
                if (data != null)
                {
                    OracleProviderRefreshObjectEventCommandHandler refreshEventHandler =
                        new OracleProviderRefreshObjectEventCommandHandler(vsDataExplorerConnection, vsDataExplorerNode.FullName, null);
                    // The handler is attached to the new document data, with the sequence object
                    // type code, before the view is made visible.
                    refreshEventHandler.AttachEventHandler(data, 
                        (int)OracleProviderObjectTypes.SequenceType);

                    OracleUIVSequenceDesignerDocView vsequenceDesignerDocView = new OracleUIVSequenceDesignerDocView(data);
                    vsequenceDesignerDocView.VSGDocView.SetVisible(true, true);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
                                                     "Exception when launching sequence designer to create a new sequence object", 0, e);
                // Unlike the edit handler, failures here also reach the user as a message box
                // showing the exception text.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0u,
                                                              OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching sequence designer to create a new sequence object");
            }
        }
    }
}
