/*
 * Handles the edit command on a single sequence node in Server Explorer by opening the sequence
 * designer for that object. Initialize registers a builder under command 3 of the package command
 * set, and the menu command it builds calls OnEditSequence. That method reads the owner schema and
 * sequence name from the node's identifier, refreshes the node, and loads the sequence through a
 * connection context for that schema. It then launches the designer with a refresh handler built
 * from the node's place in the tree. A shared instance is created when the type is first used and
 * is exposed through Instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Oracle.Management;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderSequenceCommandHandler : OracleProviderBaseCommandHandler
    {
        public static OracleProviderSequenceCommandHandler Instance
        {
            get { return m_vInstance; }
        }

        private static OracleProviderSequenceCommandHandler m_vInstance = new OracleProviderSequenceCommandHandler();

        public OracleProviderSequenceCommandHandler() : base()
        {

        }

        public override void Initialize()
        {
            // A new dictionary is assigned on each call, so calling Initialize again replaces the
            // earlier mapping instead of throwing on a duplicate key.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 3),
                                            new OracleProviderViewMenuCommandBuilderDelegate(
                                                                    delegate (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                                                                    {
                                                                        // The builder runs for each command request. It
                                                                        // binds the clicked item id and the hierarchy into a
                                                                        // menu command, which is handed back to
                                                                        // OnEditSequence when it is invoked.
                                                                        return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditSequence));
                                                                    }));
        }

        private void OnEditSequence(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderSequenceCommandHandler.OnEditSequence";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin Launching Sequence Designer for sequence object");

            try
            {
                IVsDataExplorerConnection vsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport cnnSupport = vsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(cnnSupport.UILConnection.Name);
                IVsDataExplorerNode vsDataExplorerNode = vsDataExplorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objIdf = vsDataExplorerNode.Object.Identifier;

                // The identifier holds the owner schema at index 0 and the sequence name at index
                // 1. The as casts give null for a non-string part rather than throwing.
                String strSequenceName = objIdf[1] as String;
                String strOwnerSchemaName = objIdf[0] as String;
                String strNodeType = vsDataExplorerNode.Object.Type.Name;
                vsDataExplorerNode.Refresh(true);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, strMethodName,
                    String.Format("Launching Sequence Designer for sequence object: {0}.{1}", strOwnerSchemaName, strSequenceName));

                OracleUILConnCtx connCtx = cnnSupport.GetOracleUILConnectionCtx(strOwnerSchemaName);
                Sequence sequence = connCtx.GetSequence(strSequenceName, strOwnerSchemaName);

                // A null result and an object marked NotInDatabase are both treated as a missing
                // sequence. The node is reported using its identifier and type name, and no
                // designer opens. The finally block still logs method exit after this return.
                if (sequence == null || sequence.State == ObjectState.NotInDatabase)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName,
                        String.Format("Cannot Launch Sequence Designer for sequence object: {0}.{1}. Sequence object does not exist in the database",
                                      strOwnerSchemaName, strSequenceName));

                    this.HandleObjectNotFound(command.ViewHierarchy, objIdf, strNodeType);

                    return;
                }

                // The handler is built from the explorer connection, the parent node's full name
                // and this node's full name, and is passed to the designer launch below.
                OracleProviderRefreshObjectEventCommandHandler refreshEventHandler = new OracleProviderRefreshObjectEventCommandHandler(vsDataExplorerConnection, vsDataExplorerNode.Parent.FullName, vsDataExplorerNode.FullName);

                OracleUILSequenceDesignerDocData.LaunchDocWindow(sequence.Name, sequence.OwnerSchemaName, connCtx, refreshEventHandler);
            }
            catch (OmoException omoE)
            {
                OracleSVCDbg.WriteLine(omoE);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
                                         "Sequence no longer exists in the database", 0, omoE);

                // Only an object-deleted code or a database not-exists code causes the node to be
                // treated as missing, here by item id. Any other Omo error is only traced and
                // logged.
                if (OracleOmoErrors.OBJECT_DELETED == omoE.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoE.ErrorCode))
                {
                    this.HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }

            }
            catch (Exception e)
            {
                // Other failures are traced and logged only, and no message is shown to the user.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName,
                                                     "Exception when launching Sequence Designer for sequence object", 0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End Launching Sequence Designer for sequence object");
            }
        }
    }
}
