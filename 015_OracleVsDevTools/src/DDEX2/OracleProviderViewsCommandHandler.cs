/*
 * Registers menu commands for a Views folder node in the data explorer and opens the view designer
 * when one of them runs. Initialize maps three command IDs in the OracleRESSat.guidCmdSet set to
 * builder delegates, and each builder produces an OracleProviderViewMenuCommand tied to a
 * relational, object or XML handler. All three handlers call OnCreateView, which uses the
 * command's item id to find the explorer connection, the owner schema and the node, and then
 * launches the designer. Initialize must run before the dictionary is read, because it is created
 * there. Failures while launching are logged and shown in a message box rather than thrown to the
 * caller.
 */
namespace Oracle.VsDevTools.DDEX2
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using Microsoft.VisualStudio.Data.Services;
    using Microsoft.VisualStudio.Data.Services.SupportEntities;
    using Microsoft.VisualStudio.PlatformUI;

    /// <summary>
    /// Provider command handler for Views directory node
    /// </summary>
    internal class OracleProviderViewsCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Public properties

        /// <summary>
        /// Gets Instance static method that will return single instance of OracleProviderViewsCommandHandler
        /// </summary>
        public static OracleProviderViewsCommandHandler Instance
        {
            get
            {
                // Returns the one instance created when the type is first used; the constructor is
                // public, so other instances can still be made.
                return m_vInstance;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public OracleProviderViewsCommandHandler()
        {
        }
        #endregion

        #region Singleton instance
        /// <summary>
        /// Singleton instance of OracleProviderViewsCommandHandler.
        /// </summary>
        private static OracleProviderViewsCommandHandler m_vInstance = new OracleProviderViewsCommandHandler();
        #endregion

        #region Public instance methods
        /// <summary>
        /// Method of initalize
        /// </summary>
        public override void Initialize()
        {
            // A new dictionary is built on each call, so calling Initialize again drops the
            // earlier entries; Add throws if a CommandID is added twice.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 19),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) 
                {
                    // The builder is only called later with the clicked item's id, hierarchy and
                    // command, so the handler gets those values through the menu command object.
                    return new OracleProviderViewMenuCommand(
                        itemId,
                        viewHierarchy,
                        command,
                        new OracleProviderCommandHandler(OnCreateRelationalView)); 
                });

            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 86),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(
                        itemId,
                        viewHierarchy,
                        command,
                        new OracleProviderCommandHandler(OnCreateObjView));
                });

            // Unlike the other two entries, the XML builder is passed to
            // OracleProviderViewCommandVersionBuilder with "9.2.0.0.0" and null, and that object's
            // CreateViewMenuCommand method is stored as the delegate.
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 49),
                new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(
                    delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                    {
                        return new OracleProviderViewMenuCommand(
                            itemId,
                            viewHierarchy,
                            command,
                            new OracleProviderCommandHandler(OnCreateXMLView));
                    },
                    "9.2.0.0.0",
                    null).CreateViewMenuCommand));
        }
        #endregion

        #region Private helper methods
        /// <summary>
        /// Handle event for creating relational view
        /// </summary>
        /// <param name="command">Sender command</param>
        private void OnCreateRelationalView(OracleProviderViewMenuCommand command)
        {
            // Each of the three handlers differs only in the ViewType it passes to OnCreateView.
            OnCreateView(command, OracleUILViewDesDocData.ViewType.Relational);
        }
        /// <summary>
        /// Handle event for creating object view
        /// </summary>
        /// <param name="command">Sender command</param>
        private void OnCreateObjView(OracleProviderViewMenuCommand command)
        {
            OnCreateView(command, OracleUILViewDesDocData.ViewType.Object);
        }
        /// <summary>
        /// Handle event for creating xml view
        /// </summary>
        /// <param name="command">Sender command</param>
        private void OnCreateXMLView(OracleProviderViewMenuCommand command)
        {
            OnCreateView(command, OracleUILViewDesDocData.ViewType.XML);
        }

        /// <summary>
        /// Handle event for creating view wit different kind
        /// </summary>
        /// <param name="command">Sender command</param>
        /// <param name="typeOfView">Type of view</param>
        private void OnCreateView(OracleProviderViewMenuCommand command, OracleUILViewDesDocData.ViewType typeOfView)
        {
            // Used as the source name for the entry, exception and exit records, so all three can
            // be matched in the activity log.
            string methodName = "OracleProviderViewsCommandHandler.OnCreateView";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, methodName, "Begin launching view designer to create a new view", 0, null);

                IVsDataExplorerConnection explorerConn = command.ViewHierarchy.ExplorerConnection;
                // If the service is not an OracleProviderConnectionSupport, the cast gives null
                // and the next line throws; the catch below then reports it to the user.
                OracleProviderConnectionSupport connSupport = explorerConn.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);
                // The schema that owns the clicked node is passed to GetOracleUILConnectionCtx, so
                // the designer's connection context is built for that schema.
                string schemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(explorerConn, command.ItemId);
                IVsDataExplorerNode node = explorerConn.FindNode(command.ItemId);
                // The refresh handler is bound to this connection and to the clicked node's full
                // name, and is then passed to the designer.
                OracleProviderRefreshObjectEventCommandHandler refreshObj = new OracleProviderRefreshObjectEventCommandHandler(explorerConn, node.FullName, null);
                OracleUILViewDesDocData.Launch(true, typeOfView, connSupport.GetOracleUILConnectionCtx(schemaName), refreshObj);
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    methodName,
                    "Exception when launching view designer to create a new view",
                    0,
                    e);
                // The raw exception message is shown in an OK-only dialog, and the method returns
                // normally.
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // Runs on both the success path and the failure path, so every entry record is
                // paired with an exit record.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName, "End launching view designer to create a new view", 0, null);
            }
        }
        #endregion
    }
}
