/*
 * Supplies the create-view commands for the views category node and opens the view designer for
 * them. Initialize fills the inherited CommandID-keyed table with three builders, whose commands
 * run the relational, object or XML create handler. The XML builder is wrapped in
 * OracleProviderViewCommandVersionBuilder. All three handlers end in OnCreateView, which derives
 * the connection context and owner schema from the clicked node and launches the designer. The
 * provider's node-type table reaches this class through the Instance singleton.
 */
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System;
using System.ComponentModel.Design;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleProviderViewsCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Created when the type is initialized. Every "Views" node uses this one instance through
        /// the provider's table.
        /// </summary>
        private static OracleProviderViewsCommandHandler m_vInstance = new OracleProviderViewsCommandHandler();
        public static OracleProviderViewsCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }
        public OracleProviderViewsCommandHandler()
        {
        }

        #region Overrides
        /// <summary>
        /// Each call replaces the table with a fresh one, so entries added before a repeated call
        /// are discarded.
        /// </summary>
        public override void Initialize()
        {
            m_vCommandBuilderDictionary = new System.Collections.Generic.Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            // Commands are built with an execute delegate only, so no status delegate is attached
            // to them.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 19), (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCreateRelationalView);
            });

            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 86), (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
            {
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCreateObjView);
            });

            // The stored delegate is the version builder's CreateViewMenuCommand, not the inner
            // lambda. Lookups for this command ID therefore go through that builder, which
            // receives "9.2.0.0.0" and null.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 49), 
                new OracleProviderViewCommandVersionBuilder(
                            (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
                            {
                                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCreateXMLView);
                            }
                            , "9.2.0.0.0", null
                ).CreateViewMenuCommand
            );
        }
        #endregion Overrides
        private void OnCreateRelationalView(OracleProviderViewMenuCommand command)
        {
            OnCreateView(command, OracleUILViewDesDocData.ViewType.Relational);
        }
        private void OnCreateObjView(OracleProviderViewMenuCommand command)
        {
            OnCreateView(command, OracleUILViewDesDocData.ViewType.Object);
        }
        private void OnCreateXMLView(OracleProviderViewMenuCommand command)
        {
            OnCreateView(command, OracleUILViewDesDocData.ViewType.XML);
        }
        /// <summary>
        /// Writes entry and exit records to the activity log. Any failure along the way, including
        /// a null result from the service cast, is logged and shown in a message box rather than
        /// propagated to the caller.
        /// </summary>
        private void OnCreateView(OracleProviderViewMenuCommand command, OracleUILViewDesDocData.ViewType typeOfView)
        {
            string methodName = "OracleProviderViewsCommandHandler.OnCreateView";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, "Begin launching view designer to create a new view", 0, null);
                IVsDataExplorerConnection _vDataExpConn = command.ViewHierarchy.ExplorerConnection;

                // The as cast yields null when the service is not this provider's type. The next
                // line's dereference then throws, and the catch below handles it.
                OracleProviderConnectionSupport connSupport = ((IServiceProvider)_vDataExpConn.Connection).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                //display the statement tracing
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

                string strOwnerName = null;

                //Getting the owner schema name. There may not be a owner schema. Example: connection node or a login node or an administration node.
                strOwnerName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(_vDataExpConn, command.ItemId);
                // The node's full name is given to the refresh handler that the designer receives.
                IVsDataExplorerNode node = _vDataExpConn.FindNode(command.ItemId);

                OracleProviderRefreshObjectEventCommandHandler _vProviderCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(_vDataExpConn, node.FullName, null);

                // The context is scoped to strOwnerName, which is null for nodes that have no
                // owner schema.
                OracleUILViewDesDocData.Launch(true, typeOfView, connSupport.GetOracleUILConnectionCtx(strOwnerName), _vProviderCommandHandler);
            }
            catch (System.Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName, "Exception when launching view designer to create a new view", 0, ex);
                // Only the exception message is shown. The full exception goes to the debug output
                // and the activity log above.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // Runs after both success and failure, so every entry record is paired with an
                // exit record.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName, "End launching view designer to create a new view", 0, null);
            }
        }
    }
}
