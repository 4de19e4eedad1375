/*
 * Opens methods of Oracle user-defined object types from the data explorer in a PL/SQL editor
 * window, either on the type specification or on the type body. Three menu handlers differ only in
 * the flags they pass to OnEditMethod, and each wraps the call with activity-log entry and exit
 * records and with error handling. OmoExceptions that report a deleted or missing object are
 * routed to HandleObjectNotFound. OnEditMethod resolves the type and method through the
 * connection's OMO context and chooses which explorer node the editor's refresh, save and compile
 * handlers should track.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Shares the base handler's command dictionary model; Initialize must run before the
    /// registered commands can be built.
    /// </summary>
    internal class OracleProviderUserDefinedTypeMethodCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Created during type initialization, so Instance is never null.
        /// </summary>
        static private OracleProviderUserDefinedTypeMethodCommandHandler m_vInstance = new OracleProviderUserDefinedTypeMethodCommandHandler();

        public static OracleProviderUserDefinedTypeMethodCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        public OracleProviderUserDefinedTypeMethodCommandHandler()
            : base()
        {
        }

        /// <summary>
        /// Registers three commands. Only the method-body command has a status handler, and that
        /// handler hides it.
        /// </summary>
        public override void Initialize()
        {
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            //UDT methods commands
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidOMExplorerViewUdtMetBody),
                new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnUpdateCommandStatus, OnEdit); }));

            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidOMExplorerViewUdtMetSpec),
                new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnEditObjectSpec); }));

            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidOMExplorerViewUdtBody),
                new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnEditObjectBody); }));
        }

        #region Method handlers

        /// <summary>
        /// Opens the method on the type specification: editBody false, so OnEditMethod never looks
        /// for a body node.
        /// </summary>
        private void OnEditObjectSpec(OracleProviderViewMenuCommand command)
        {
            const string cstrMethodName = "OracleProviderUserDefinedTypeMethodCommandHandler.OnEditObject";
            const string cstrTitle = "Exception when launching PL/SQL editor for object type";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, cstrMethodName, "Begin launching PL/SQL editor for object type ");

                // Exceptions from OnEditMethod, including failed casts or missing nodes, reach the
                // catch blocks below.
                OnEditMethod(command, false, false);
            }
            catch (OmoException vError)
            {
                OracleSVCDbg.WriteLine(vError);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, cstrMethodName,
                    "Object type no longer exists in the database", 0, vError);
                // Only a deleted-object code or a database not-exists error triggers
                // HandleObjectNotFound for the clicked item. Other OMO errors are only logged.
                if (vError.ErrorCode == OracleOmoErrors.OBJECT_DELETED ||
                    OracleDatabaseErrors.IsObjectNotExistsError(vError.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception vError)
            {
                OracleSVCDbg.WriteLine(vError);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, cstrMethodName, cstrTitle,
                    0, vError);
            }
            finally
            {
                // The exit record is written on every path, including after a handled exception.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, cstrMethodName,
                    "End launching PL/SQL editor for object type");
            }
        }

        /// <summary>
        /// Opens the body and, with useBodyOnly set, does nothing if the type has no body node in
        /// the explorer.
        /// </summary>
        private void OnEditObjectBody(OracleProviderViewMenuCommand command)
        {
            const string cstrMethodName = "OracleProviderUserDefinedTypeMethodCommandHandler.OnEditObjectBody";
            const string cstrTitle = "Exception when launching PL/SQL editor for object type";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, cstrMethodName,
                    "Begin launching PL/SQL editor for object type body ");

                OnEditMethod(command, true, true);
            }
            catch (OmoException vError)
            {
                OracleSVCDbg.WriteLine(vError);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, cstrMethodName,
                    "Object type no longer exists in the database", 0, vError);
                if (vError.ErrorCode == OracleOmoErrors.OBJECT_DELETED ||
                    OracleDatabaseErrors.IsObjectNotExistsError(vError.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception vError)
            {
                OracleSVCDbg.WriteLine(vError);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, cstrMethodName, cstrTitle,
                    0, vError);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, cstrMethodName,
                    "End launching PL/SQL editor for object type");
            }
        }

        /// <summary>
        /// Prefers the body but, with useBodyOnly false, falls back to the specification when no
        /// body node exists.
        /// </summary>
        private void OnEdit(OracleProviderViewMenuCommand command)
        {
            const string cstrMethodName = "OracleProviderUserDefinedTypeMethodCommandHandler.OnEditObject";
            const string cstrTitle = "Exception when launching PL/SQL editor for object type";
            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, cstrMethodName,
                    "Begin launching PL/SQL editor for object type ");

                OnEditMethod(command, true, false);
            }
            catch (OmoException vError)
            {
                OracleSVCDbg.WriteLine(vError);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, cstrMethodName,
                    "Object type no longer exists in the database", 0, vError);
                if (vError.ErrorCode == OracleOmoErrors.OBJECT_DELETED ||
                    OracleDatabaseErrors.IsObjectNotExistsError(vError.ErrorCode))
                {
                    HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
                }
            }
            catch (Exception vError)
            {
                OracleSVCDbg.WriteLine(vError);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, cstrMethodName, cstrTitle,
                    0, vError);
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, cstrMethodName,
                    "End launching PL/SQL editor for object type");
            }
        }

        /// <summary>
        /// With editBody true, it targets the body node under the parent; otherwise it targets the
        /// parent node itself. When no body node is found, useBodyOnly decides between returning
        /// silently and falling back to the specification. The three callers pass (false, false),
        /// (true, true) and (true, false).
        /// </summary>
        private void OnEditMethod(OracleProviderViewMenuCommand command, bool editBody, bool useBodyOnly)
        {
            const string cstrCMethodName = "OracleProviderUserDefinedTypeMethodCommandHandler.OnEditMethod";
            OracleUILConnCtx vUILConnCtx;

            IVsDataExplorerConnection vDataConnection = command.ViewHierarchy.ExplorerConnection;
            // The cast uses as, so a connection support object of another type gives null here and
            // fails on the next line's member access.
            OracleProviderConnectionSupport vConnSupport =
                vDataConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                    OracleProviderConnectionSupport;

            //Output - Annouce info connection if necessary
            OracleProviderUtilities.DisplayStatementTracing(vConnSupport.UILConnection.Name);

            IVsDataExplorerNode vMethodCurrentNode = vDataConnection.FindNode(command.ItemId);

            IVsDataObjectIdentifier vCurrentNode = vMethodCurrentNode.Object.Identifier;
            // Identifier parts are read by position: 0 owner, 1 type name, 2 method name, 3 method
            // number. The unboxing cast to uint throws InvalidCastException unless part 3 is boxed
            // as exactly uint.
            string strMethodName = vCurrentNode[2] as string;
            string strOwner = vCurrentNode[0] as string;
            string strName = vCurrentNode[1] as string;
            uint nMethodNumber = (uint)vCurrentNode[3];

            IVsDataObjectIdentifier vParentNode = vMethodCurrentNode.Parent.Object.Identifier;
            // strParentOwner holds the parent node's type name and strParentName the method node's
            // own type name. Both are used only as type names for HandleObjectNotFound.
            string strParentOwner = vMethodCurrentNode.Parent.Object.Type.Name;
            string strParentName = vMethodCurrentNode.Object.Type.Name;
            int nParentItemId = vMethodCurrentNode.Parent.ItemId;
            string strParentFullName = vMethodCurrentNode.Parent.FullName;
            string strGrandParentFullName = vMethodCurrentNode.Parent.Parent.FullName;

            //IVSDE2012: Prevent storing a stale IVsDataExplorerNode, since when the node is removed from the data explorer tree, the underlying IComCallableWrapper will become invalid
            vMethodCurrentNode.Parent.Refresh(true);

            // Every value needed later is captured as strings and IDs before the refresh, so
            // nothing below reads from vMethodCurrentNode again. The OMO context is fetched per
            // owner.
            vUILConnCtx = vConnSupport.GetOracleUILConnectionCtx(strOwner);
            ObjectType vUdtOmoObj = vUILConnCtx.GetObjectType(strName, strOwner);

            // A missing type, or one whose OMO state is NotInDatabase, is reported against the
            // parent node and ends the command.
            if (vUdtOmoObj == null || vUdtOmoObj.State == ObjectState.NotInDatabase)
            {

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, cstrCMethodName,
                    String.Format("Error - Cannot launch PL/SQL editor for object type: {0}.{1}. Object type does not exist in the database", strOwner, strName));

                HandleObjectNotFound(command.ViewHierarchy, vParentNode, strParentOwner);
                return;

            }

            // Initialization is done lazily, only when needed, so that Methods is read from an
            // initialized object.
            if (!vUdtOmoObj.IsInitialized)
            {
                vUdtOmoObj.Initialize();
            }
            ObjectMethod vObjectMethod = null;
            // A method number of 0 is looked up by the name in double quotes, so GET_AREA uses the
            // key "\"GET_AREA\"". Other numbers are matched by both name and MethodNumber, which
            // distinguishes several methods sharing one name.
            if (nMethodNumber == 0)
            {
                vObjectMethod = vUdtOmoObj.Methods[String.Format("\"{0}\"", strMethodName)];
            }
            else
            {
                foreach (ObjectMethod vActiveObjectMethod in vUdtOmoObj.Methods)
                {
                    if (vActiveObjectMethod.Name == strMethodName && vActiveObjectMethod.MethodNumber == (int)nMethodNumber)
                    {
                        vObjectMethod = vActiveObjectMethod;
                        break;
                    }
                }
            }

            // If no method matches, it is reported against the method node's identifier with its
            // type name.
            if (vObjectMethod == null)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, cstrCMethodName,
                    String.Format("Error - Cannot edit object type method: {0} for UDT: {1}.{2}. Object method does not exist in Object Type in the database", strMethodName, strOwner, strName));

                HandleObjectNotFound(command.ViewHierarchy, vCurrentNode, strParentName);
                return;
            }

            string strItemConnectionId = String.Empty;
            string strItemParentConnectionId = String.Empty;
            // The connection IDs chosen here decide which explorer nodes the refresh, save and
            // compile handlers act on.
            if (editBody)
            {
                ObjectTypeBody vUdtBodyOmoObj = vUILConnCtx.GetObjectTypeBody(strName, strOwner);

                // Looks for the body node under the parent using the identifier {owner, name}; -1
                // means it was not found.
                int nChildItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(vDataConnection, nParentItemId, new object[] { strOwner, strName });
                if (nChildItemId != -1)
                {
                    strItemConnectionId = vDataConnection.FindNode(nChildItemId).FullName;
                    strItemParentConnectionId = strParentFullName;
                }
                else
                {
                    //we can proceed editing UDT specification and method declaration only when flag useBodyOnly indicate it
                    if (!useBodyOnly)
                    {
                        // Fallback to the specification: the type node and its parent become the
                        // tracked nodes, and editBody is cleared so the editor and handlers treat
                        // it as a specification edit.
                        strItemConnectionId = strParentFullName;
                        strItemParentConnectionId = strGrandParentFullName;
                        editBody = false;
                    }
                    else
                    {
                        // Body-only request with no body node: returns without opening anything or
                        // logging.
                        return;
                    }
                }
            }
            else
            {
                // The specification edit always tracks the parent type node and its own parent.
                strItemConnectionId = strParentFullName;
                strItemParentConnectionId = strGrandParentFullName;
            }
            OracleProviderRefreshObjectEventCommandHandler vRefreshHander =
                new OracleProviderRefreshObjectEventCommandHandler(vDataConnection,
                    strItemParentConnectionId,
                    strItemConnectionId);

            // The refresh handler is passed to the editor launch itself, while the save and
            // compile handlers are attached afterwards.
            OracleUILMethodDoc vDocWnd = OracleUILMethodDoc.LaunchDocWindow(vObjectMethod, vUILConnCtx, null, editBody, false, vRefreshHander);

            // A null window means no editor was opened, so no save or compile handlers are
            // attached.
            if (vDocWnd != null)
            {
                OracleProviderSaveObjectEventCommandHandler vSaveHandler = new OracleProviderSaveObjectEventCommandHandler(vDataConnection, strItemParentConnectionId, strItemConnectionId);
                // The object type code follows the final editBody value: the body type for body
                // edits, otherwise the user-defined type.
                vSaveHandler.AttachEventHandler(vDocWnd, editBody ? (int)OracleProviderObjectTypes.UserDefinedTypeBodyType : (int)OracleProviderObjectTypes.UserDefinedTypeType);

                OracleProviderCompileObjectEventCommandHandler vCompileHandler = new OracleProviderCompileObjectEventCommandHandler(vDataConnection, strItemParentConnectionId, strItemConnectionId);
                vCompileHandler.AttachEventHandler(vDocWnd, editBody ? (int)OracleProviderObjectTypes.UserDefinedTypeBodyType : (int)OracleProviderObjectTypes.UserDefinedTypeType);
            }
        }

        /// <summary>
        /// Only the method-body command registers this handler, and for that ID it sets Visible to
        /// false. Any other ID leaves the command unchanged, and Enabled is never touched.
        /// </summary>
        private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
        {
            uint iId = (uint)command.CommandID.ID;
            if (iId == OracleRESSat.cmdidOMExplorerViewUdtMetBody)
            {
                command.Visible = false;
            }
        }

        #endregion
    }
}
