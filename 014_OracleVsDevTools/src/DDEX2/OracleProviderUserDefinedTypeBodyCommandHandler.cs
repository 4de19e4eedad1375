using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;


namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Context-menu handler for object type body nodes. Each command id maps to a builder delegate
    /// that wraps one of the private handlers below. One shared instance is exposed through
    /// Instance.
    /// </summary>
    internal class OracleProviderUserDefinedTypeBodyCommandHandler : OracleProviderBaseCommandHandler
    {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public OracleProviderUserDefinedTypeBodyCommandHandler()
            : base()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Public accessor for the Handler Instance
        /// </summary>
        public static OracleProviderUserDefinedTypeBodyCommandHandler Instance
        {
            get
            {
                // Always returns the same instance, created when the type is initialized. The
                // command dictionary is only built once Initialize has been called on it.
                return m_vInstance;
            }
        }

        #endregion
        
        #region Initialize

        /// <summary>
        /// Performs any initialization required by the OracleProviderUserDefinedTypeBodyCommandHandler instance.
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
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 79), new OracleProviderViewMenuCommandBuilderDelegate(
            delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                // Dictionary.Add throws on a duplicate CommandID, so each id may appear only once
                // per handler. A second Initialize call starts from a new dictionary. The builder
                // runs per menu item and captures itemId, so the handler acts on the clicked node.
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditObjectBody));
            }));
            
            //Add Compile Command to command dictionary
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35), new OracleProviderViewMenuCommandBuilderDelegate(
            delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                // Compile and compile-for-debug both go through CompileNode and differ only in the
                // compile type they pass.
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCompile));
            }));
		
		    //Add Compile For Debug Command to command dictionary
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61), new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(new OracleProviderViewMenuCommandBuilderDelegate(
            delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                // Unlike the other entries, this builder is wrapped in
                // OracleProviderViewCommandVersionBuilder with "9.2.0.0.0" and null. The
                // dictionary stores that builder's CreateViewMenuCommand, not the inner delegate.
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCompileDebug));
        	}), "9.2.0.0.0", null).CreateViewMenuCommand));
		
		    //Add Generate Custom Class Command to command dictionary
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 78), new OracleProviderViewMenuCommandBuilderDelegate(
            delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
            {
                // The custom class wizard is registered on the body node, but it is built from the
                // object type.
                return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnGenerateCustomClass));
            }));
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Opens the object type body in the PL/SQL editor. Refresh, save and compile events are
        /// wired to this node and its parent. All exceptions end here and only the Omo not-found
        /// codes change the tree.
        /// </summary>
        private void OnEditObjectBody(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.OnEditObjectBody";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching PL/SQL editor for object type body", 0, null);
                
                // Get UIL Connection Context
                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                // A service of another type yields null from the as-cast. The next line then
                // throws into the general catch below.
                OracleProviderConnectionSupport connectionSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Display Tracing Level
                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                // Get PL/SQL source from database
                IVsDataExplorerNode node = explorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objId = node.Object.Identifier;
                // Identifier parts: [0] is the schema, [1] the type name. Both are read with as,
                // so a non-string part becomes null.
                string objName = objId[1] as string;
                string schemaName = objId[0] as string;
                
                OracleUILConnCtx uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(schemaName);
                ObjectTypeBody objectTypeBody = uilConnCtx.GetObjectTypeBody(objName, schemaName);
                // A null result and State None are both treated as a missing object. The node goes
                // to HandleObjectNotFound and nothing else runs.
                if (null == objectTypeBody || objectTypeBody.State == ObjectState.None)
                {
                    // then the attempt to get the object type body from the database failed so 
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error - Cannot launch PL/SQL editor with object type body for object type: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
                else
                {
                    // OK we successfully loaded an object type body
                    if (!objectTypeBody.IsInitialized)
                    {
                        // Details are loaded only once; an already initialized body is used as is.
                        objectTypeBody.Initialize();
                    }
                    // Get Object ID and root ID for refresh
                    string rootNodeID = node.Parent.FullName;
                    // This node is the current id and its parent the root. The refresh, save and
                    // compile handlers all receive this pair.
                    string currentNodeID = node.FullName;

                    // Create and Execute Refresh common handler
                    OracleProviderRefreshObjectEventCommandHandler refreshUDTBodyCmdHandler = new OracleProviderRefreshObjectEventCommandHandler(explorerConnection, rootNodeID, currentNodeID);
                    // The refresh handler is handed over before the window exists. Save and
                    // compile handlers are attached only when a window object comes back.
                    OracleUILMethodDoc docObj = OracleUILMethodDoc.LaunchDocWindow(objectTypeBody, uilConnCtx, null, false, false, refreshUDTBodyCmdHandler);
                    if (docObj != null)
                    {
                        // Create and Execute Save common handler
                        OracleProviderSaveObjectEventCommandHandler saveObjCmdHandler = new OracleProviderSaveObjectEventCommandHandler(explorerConnection, rootNodeID, currentNodeID);
                        // Save and compile handlers use the same node ids and the same argument as
                        // each other.
                        saveObjCmdHandler.AttachEventHandler(docObj, 54);

                        // Create and Execute Compile common handler
                        OracleProviderCompileObjectEventCommandHandler compileUDTBodyCmdHandler = new OracleProviderCompileObjectEventCommandHandler(explorerConnection, rootNodeID, currentNodeID);
                        compileUDTBodyCmdHandler.AttachEventHandler(docObj, 54);
                    }
                }
            }
            catch (Oracle.Management.Omo.OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type no longer exists in the database", 0, e);
                // Only the deleted or not-exists codes mark the node as gone. Any other Omo error
                // is logged and the node stays.
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception e)
            {
                // Other exceptions are logged and swallowed; the exit entry in finally is still
                // written.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching PL/SQL editor for object type body", 0, e);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching PL/SQL editor for object type body", 0, null);
            }
        }


        /// <summary>
        /// Shared by OnCompile and OnCompileDebug. Unlike the edit handlers, it has no finally and
        /// rethrows non-Omo exceptions to its caller.
        /// </summary>
        private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
        {
            string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.CompileNode";
            try
            {
                // Get UIL Connection Context
                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Display Tracing Level
                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                // Get Object to Compile from database
                IVsDataExplorerNode node = explorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objId = node.Object.Identifier;
                string objName = objId[1] as string;
                string schemaName = objId[0] as string;
                
                OracleUILConnCtx uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(schemaName);
                ObjectTypeBody objectTypeBody = uilConnCtx.GetObjectTypeBody(objName, schemaName);
                if (null == objectTypeBody || objectTypeBody.State == ObjectState.None)
                {
                    // then the attempt to get the object type body from the database failed so 
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error when Compiling object type body for object type: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
                else
                {
                    // OK we successfully loaded an object type body
                    if (!objectTypeBody.IsInitialized)
                    {
                        // The body must be initialized before compiling. The node is refreshed
                        // only when CompileNode returns true, so a failed compile leaves the tree
                        // unchanged.
                        objectTypeBody.Initialize();
                    }
                    // Exectute Compile
                    if (OracleUILMethodDoc.CompileNode(uilConnCtx, objectTypeBody, compileType, null))
                    {
                        // Refresh the parent files
                        node.Refresh();
                    }
                }
            }

            catch (Oracle.Management.Omo.OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type no longer exists in the database", 0, e);
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when Compiling object type body", 0, e);
                // This is rethrown rather than swallowed. OnCompile and OnCompileDebug therefore
                // skip their exit log entry when it fires.
                throw e;
            }            
        }

        /**
          <summary> 
            This routine compiles the chosen object type body
          </summary> 
          <param name="command">An instance of the OracleProviderViewMenuCommand used by this command.</param>
        */
        internal void OnCompile(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.OnCompile";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile object type body", 0, null);
            // There is no try block here, so the exit entry is written only when CompileNode
            // returns normally.
            CompileNode(command, OracleVSPLSCompileType.Compile);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile object type body", 0, null);
        }
	
	   /**
          <summary> 
            This routine compiles the chosen object type body for debugging
          </summary> 
          <param name="command">An instance of the OracleProviderViewMenuCommand used by this command.</param>
        */
        internal void OnCompileDebug(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.OnCompileDebug";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile debug object type body", 0, null);
            // This is the same path as OnCompile, with CompileDebug as the compile type.
            CompileNode(command, OracleVSPLSCompileType.CompileDebug);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile debug object type body", 0, null);
        }

        /// <summary>
        /// Starts the custom class wizard for the type owning this body. A type whose body cannot
        /// be found is reported as not found, even though the wizard only needs the type.
        /// </summary>
        private void OnGenerateCustomClass(OracleProviderViewMenuCommand command)
        {
            string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.OnGenerateCustomClass";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin Launching Oracle Custom Class Wizard for user-defined type", 0, null);
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin Launching Oracle Custom Class Wizard for user-defined type", 0, null);
                
                // Get UIL Connection Context
                IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;
                OracleProviderConnectionSupport connectionSupport = explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

                // Display Tracing Level
                OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

                // Get PL/SQL source from database
                IVsDataExplorerNode node = explorerConnection.FindNode(command.ItemId);
                IVsDataObjectIdentifier objId = node.Object.Identifier;
                string objName = objId[1] as string;
                string schemaName = objId[0] as string;
                
                OracleUILConnCtx uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(schemaName);
                ObjectTypeBody objectTypeBody = uilConnCtx.GetObjectTypeBody(objName, schemaName);
                if (null == objectTypeBody || objectTypeBody.State == ObjectState.None)
                {
                    // then the attempt to get the object type body from the database failed so 
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error when launching Oracle Custom Class Wizard for object type body: {0}.{1}. Object type does not exist in the database", schemaName, objName), 0, null);
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
                else
                {
                    // OK we successfully loaded an object type body
                    if (!objectTypeBody.IsInitialized)
                    {
                        objectTypeBody.Initialize();
                    }
                    
                    // The type is fetched separately by the same name and schema. If it is null,
                    // the method returns quietly with no not-found handling, and finally still
                    // logs the exit.
                    ObjectType objectType = uilConnCtx.GetObjectType(objName, schemaName);
                    if (objectType != null)
                    {
                        OracleUILClassGenWizard cWizard = new OracleUILClassGenWizard(objectType, uilConnCtx);
                        cWizard.Run();
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (Oracle.Management.Omo.OmoException e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type body no longer exists in the database", 0, e);
                if (OracleOmoErrors.OBJECT_DELETED == e.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(e.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching Oracle Custom Class Wizard for object type body", 0, null);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End Launching Oracle Custom Class Wizard for object type body", 0, null);
            }

        }

        #endregion

        #region Member Variables
        /// <summary>
        /// Created eagerly at type initialization; Instance never returns null.
        /// </summary>
        private static OracleProviderUserDefinedTypeBodyCommandHandler m_vInstance = new OracleProviderUserDefinedTypeBodyCommandHandler(); //Handler Instance
        #endregion
    }
}
