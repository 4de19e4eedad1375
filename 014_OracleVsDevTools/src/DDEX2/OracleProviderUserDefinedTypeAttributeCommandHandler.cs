using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Context-menu handler for attribute nodes of an object type. Its single command opens the
    /// owning type in the PL/SQL editor, not the attribute itself.
    /// </summary>
    internal class OracleProviderUserDefinedTypeAttributeCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public OracleProviderUserDefinedTypeAttributeCommandHandler()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Public accessor for the Handler Instance
        /// </summary>
        public static OracleProviderUserDefinedTypeAttributeCommandHandler Instance
        {
            get
            {
                // Always the same instance; the command dictionary exists only after Initialize
                // runs.
                return m_vInstance;
            }
        }

        #endregion
        
        #region Initialize

        /// <summary>
        /// Performs any initialization required by the OracleProviderUserDefinedTypeAttributeCommandHandler instance.
        /// Initializes the array of command ids handled by the command handler along with the instances that are
        /// used to handle the command execution. 
        /// Derived command handler classes should use the same pattern of creating OracleProviderViewMenuCommands
        /// and delegating the code that will be executed to private methods.
        /// </summary>
        public override void Initialize()
        {
            //Create a Dictionary Instance to hold the command id's and the OracleProviderBaseViewMenuCommand delegate to be used to 
            //call the appropriate method to get the correct command instance.  This dictionary is imporant since it will be contain
            //one entry for each supported commandId.  It is this Id definition that controls which items appear in the Server Explorer
            //node context menu for an object.  Each commandId Guid must match the Guid defined in the OracleRESCommands.cs that will
            //be used in the VSCT resource file for the provider.
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

            //Add Edit & Debug Command to command dictionary
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 81), new OracleProviderViewMenuCommandBuilderDelegate(
            delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                // Command 81 is also registered by the method handler. Each handler keeps its own
                // dictionary, so the same id maps to a different method per node type.
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditObject));
            }));
            
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The identifier gives the schema and the owning type name. Failures are logged, and only
        /// Omo not-found codes remove the node.
        /// </summary>
        private void OnEditObject(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderUserDefinedTypeAttributeCommandHandler.OnEditObject";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching PL/SQL editor for object type ", 0, null);
                // Get UIL Connection Context
                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Display Tracing Level
                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                // Get PL/SQL source from database
                IVsDataExplorerNode node = explorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objId = node.Object.Identifier;
                string objName = objId[1] as string;
                // Identifier parts: [0] is the schema, [1] the type name.
                string schemaName = objId[0] as string;

                OracleUILConnCtx uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(schemaName);

                ObjectType objectType = uilConnCtx.GetObjectType(objName, schemaName);
                // A null result and State NoExist are both treated as a missing type; an uninitialized type is initialized below.
                if (null == objectType || objectType.State == ObjectState.NoExist)
                {
                    // then the attempt to get the object type from the database failed so 
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error - Cannot launch PL/SQL editor for object type: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
                else
                {
                    // OK we successfully loaded an object type
                    if (!objectType.IsInitialized)
                    {
                        objectType.Initialize();
                    }

                    // Get Object ID and root ID for refresh
                    string rootNodeID = node.Parent.Parent.FullName;
                    // This is one level higher than in the body handler. The attribute's parent is
                    // the current id and its grandparent the root, so refresh, save and compile
                    // act on the type node.
                    string currentNodeID = node.Parent.FullName;

                    // Create and Execute Refresh common handler
                    OracleProviderRefreshObjectEventCommandHandler refreshUDTCmdHandler = new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, rootNodeID, currentNodeID);
                    OracleUILMethodDoc docObj = OracleUILMethodDoc.LaunchDocWindow(objectType, uilConnCtx, null, false, false, refreshUDTCmdHandler);
                    if (docObj != null)
                    {
                        // Create and Execute Save common handler
                        OracleProviderSaveObjectEventCommandHandler saveUDTCmdHandler = new OracleProviderSaveObjectEventCommandHandler(explorerConnection, rootNodeID, currentNodeID);
                        // This passes 53 where the body and method handlers pass 54. Save and
                        // compile use the same value here.
                        saveUDTCmdHandler.AttachEventHandler(docObj, 53);

                        OracleProviderCompileObjectEventCommandHandler compileObjCmmdHandler = new OracleProviderCompileObjectEventCommandHandler(explorerConnection, rootNodeID, currentNodeID);
                        compileObjCmmdHandler.AttachEventHandler(docObj, 53);
                    }
                }
            }
            catch (Oracle.Management.Omo.OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type no longer exists in the database", 0, e);
                // Only the deleted or not-exists codes mark the node as gone; other Omo errors are
                // only logged.
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                // Other exceptions are logged and swallowed; finally still writes the exit entry.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching PL/SQL editor for object type", 0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching PL/SQL editor for object type", 0, null);
            }
        }

        #endregion

        #region Member Variables
        private static OracleProviderUserDefinedTypeAttributeCommandHandler m_vInstance = new OracleProviderUserDefinedTypeAttributeCommandHandler(); //Handler Instance
        #endregion
    }
}
