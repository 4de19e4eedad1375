/*
 * Handles the Data Explorer menu commands that create Oracle user-defined types: object types,
 * varray types and nested table types. Initialize runs from the base constructor of the static
 * instance and maps each command ID to a builder whose command calls one of the create methods.
 * Each create method opens a designer dialog bound to the clicked node's owner schema. If the
 * dialog leaves a persisted object, the method inserts or refreshes and selects the matching node.
 * It then opens an editor window wired with refresh, save and compile handlers that carry explorer
 * node paths. Errors other than a user cancel are logged and shown in a message box.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.VSHelp;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    class OracleProviderUserDefinedTypesCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Returns the instance built by the static field initializer; the public constructor does
        /// not stop other instances from being made.
        /// </summary>
        public static OracleProviderUserDefinedTypesCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        public OracleProviderUserDefinedTypesCommandHandler()
            : base()
        {
        }

        /// <summary>
        /// Registers three builders under guidCmdSet: 84 calls OnCreateObjectType, 82 calls
        /// OnCreateVarrayType, and 83 calls OnCreateNestedTableType. Each builder wraps the clicked
        /// item, hierarchy and command with its handler bound to this instance. A new dictionary is
        /// made on each call, so calling again replaces the table instead of hitting Add's
        /// duplicate-key exception.
        /// </summary>
        public override void Initialize()
        {
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 84),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId,
                                                             viewHierarchy,
                                                             command,
                                                             this.OnCreateObjectType);
                });
            m_vCommandBuilderDictionary.Add(
                new CommandID(OracleRESSat.guidCmdSet, 82),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId,
                                                             viewHierarchy,
                                                             command,
                                                             this.OnCreateVarrayType);
                });
            m_vCommandBuilderDictionary.Add(
               new CommandID(OracleRESSat.guidCmdSet, 83),
                delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                {
                    return new OracleProviderViewMenuCommand(itemId,
                                                             viewHierarchy,
                                                             command,
                                                             this.OnCreateNestedTableType);
                });
        }

        private void OnCreateObjectType(OracleProviderViewMenuCommand command)
        {
            String
                tracemsg = "OraclepProviderUserDefinedTypesCommandHandler.OnCreateObjectType";
            try
            {
                // Entry is logged before any work; the finally block writes the matching exit
                // entry on every path.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, tracemsg,
                    "Begin launching object type designer to create a new object type", 0, null);

                // Get the connection
                IVsDataExplorerConnection conn;
                OracleProviderConnectionSupport connection_support;

                conn = command.ViewHierarchy.ExplorerConnection;
                // The 'as' result is used straight away, so the connection must provide
                // OracleProviderConnectionSupport; otherwise the failure lands in the catch below
                // and is shown to the user.
                connection_support = conn.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                                     OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connection_support.UILConnection.Name);

                String strOwnerSchemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(conn, command.ItemId);

                // The context is made for the schema that owns the clicked node, so the dialog
                // below works against that schema.
                OracleUILConnCtx connCtx = connection_support.GetOracleUILConnectionCtx(strOwnerSchemaName);
                OracleUILObjectTypeDialog omoObjTypeDialog = new OracleUILObjectTypeDialog(connCtx);

                omoObjTypeDialog.Run();

                // A null object or any state other than Persistent skips all node and editor work,
                // so the explorer changes only when the dialog yields a persisted object.
                if (omoObjTypeDialog.EnclosedOmoObject != null && omoObjTypeDialog.EnclosedOmoObject.State == ObjectState.Persistent)
                {
                    //create the node in the Data Explorer.
                    string strObjName = omoObjTypeDialog.EnclosedOmoObject.Name;
                    string strObjOwnerSchemaName = omoObjTypeDialog.EnclosedOmoObject.OwnerSchemaName;
                    // Node identifier is owner schema first and name second, for example {"HR",
                    // "ADDR_T"}, matching the order FindChild is given.
                    object[] ObjectTypeObjectIdentifer = new object[2] { strObjOwnerSchemaName, strObjName };
                    // FindChild gives -1 when the clicked node has no child with this identifier;
                    // -1 picks the insert branch, any other id picks the refresh-and-select
                    // branch.
                    int nObjectTypeChildId = OracleProviderDataExplorerConnectionUtilities.FindChild(conn, command.ItemId, ObjectTypeObjectIdentifer);
                    IVsDataExplorerNode nodeNewlyObjectType;

                    if (nObjectTypeChildId == -1)
                    {
                        // The item id is reserved before insertion and kept even if the insert
                        // fails, because the body insert below reuses it as its parent.
                        nObjectTypeChildId = command.ViewHierarchy.CreateNewItem();
                        try
                        {
                            // A false return or an exception leaves nodeNewlyObjectType null; the
                            // method carries on rather than stopping, and later steps fall back to
                            // null paths.
                            if (false == command.ViewHierarchy.InsertItem(command.ItemId, "UserDefinedType", nObjectTypeChildId, ObjectTypeObjectIdentifer))
                            {
                                nodeNewlyObjectType = null;
                            }
                            else
                            {
                                nodeNewlyObjectType = conn.FindNode(nObjectTypeChildId);
                                nodeNewlyObjectType.Select();
                            }
                        }
                        catch (Exception ex)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, tracemsg,
                                   "exception occurred while inserting UDT node to hierarchy", 0, ex);
                            nodeNewlyObjectType = null;
                        }
                    }
                    else
                    {
                        // An existing node is refreshed so it reflects the type just saved by the
                        // dialog, then selected.
                        nodeNewlyObjectType = conn.FindNode(nObjectTypeChildId);
                        nodeNewlyObjectType.Refresh();
                        nodeNewlyObjectType.Select();
                    }
                    IVsDataExplorerNode nodeNewlyTypeBody = null;
                    // When the dialog also produced a type body, the body is what gets a node and
                    // an editor; without one the object type itself is opened.
                    if (omoObjTypeDialog.EnclosedOmoObjectTypeBody != null)
                    {
                        object[] ObjectTypeBodyObjectIdentifier = new object[2] { omoObjTypeDialog.EnclosedOmoObjectTypeBody.OwnerSchemaName, omoObjTypeDialog.EnclosedOmoObjectTypeBody.Name };
                        int nObjectBodyChildId;

                        // With no type node there is nothing to search under, so -1 forces a new
                        // body node.
                        if (nodeNewlyObjectType != null)
                        {
                            nObjectBodyChildId = OracleProviderDataExplorerConnectionUtilities.FindChild(conn, nodeNewlyObjectType.ItemId, ObjectTypeBodyObjectIdentifier);
                        }
                        else
                        {
                            nObjectBodyChildId = -1;
                        }
                        if (nObjectBodyChildId == -1)
                        {
                            nObjectBodyChildId = command.ViewHierarchy.CreateNewItem();
                            try
                            {
                                // The body goes under nObjectTypeChildId with node type
                                // 'UserDefinedTypeBody'; only a true return leads to finding and
                                // selecting it.
                                if (command.ViewHierarchy.InsertItem(nObjectTypeChildId, "UserDefinedTypeBody", nObjectBodyChildId, ObjectTypeBodyObjectIdentifier))
                                {
                                    nodeNewlyTypeBody = conn.FindNode(nObjectBodyChildId);
                                    nodeNewlyTypeBody.Select();
                                }
                            }
                            catch (Exception ex)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, tracemsg,
                                 "exception occurred while inserting UDT body node to hierarchy", 0, ex);
                                nodeNewlyTypeBody = null;
                            }
                        }
                        else
                        {
                            nodeNewlyTypeBody = conn.FindNode(nObjectBodyChildId);
                            nodeNewlyTypeBody.Refresh();
                            nodeNewlyTypeBody.Select();
                        }

                        String parentPath;
                        string fullPath;

                        // parentPath is the type node's parent and fullPath the body node's full
                        // name; both stay null when the type node is missing, and they are passed
                        // to all three event handlers.
                        if (nodeNewlyObjectType != null)
                        {
                            parentPath = nodeNewlyObjectType.Parent.FullName;

                            fullPath = nodeNewlyTypeBody.FullName;
                        }
                        else
                        {
                            parentPath = null;
                            fullPath = null;
                        }


                        OracleProviderRefreshObjectEventCommandHandler ehRefreshObject =
                            new OracleProviderRefreshObjectEventCommandHandler(conn, parentPath, fullPath);

                        // The refresh handler is given at launch; save and compile handlers are
                        // attached afterwards, and only when a window object came back.
                        var docWindow = OracleUILMethodDoc.LaunchDocWindow(omoObjTypeDialog.EnclosedOmoObjectTypeBody,
                                              connCtx, null, false, false, ehRefreshObject);
                        if (docWindow != null)
                        {
                            var ehSaveFromMethodDoc = new OracleProviderSaveObjectEventCommandHandler(conn, parentPath, fullPath);
                            // The body editor attaches with 54, while the object type and
                            // collection editors attach with 53.
                            ehSaveFromMethodDoc.AttachEventHandler(docWindow, 54);
                            var ehCompileFromMethodDoc = new OracleProviderCompileObjectEventCommandHandler(conn, parentPath, fullPath);
                            ehCompileFromMethodDoc.AttachEventHandler(docWindow, 54);
                        }
                    }
                    else
                    {
                        String parentPath;
                        string fullPath;
                        // Here the paths name the type node itself and its parent; both stay null
                        // when the type node could not be inserted.
                        if (nodeNewlyObjectType != null)
                        {
                            parentPath = nodeNewlyObjectType.Parent.FullName;
                            fullPath = nodeNewlyObjectType.FullName;
                        }
                        else
                        {
                            parentPath = null;
                            fullPath = null;
                        }
                        OracleProviderRefreshObjectEventCommandHandler ehRefreshObject =
                            new OracleProviderRefreshObjectEventCommandHandler(conn, parentPath, fullPath);

                        var docWindow = OracleUILMethodDoc.LaunchDocWindow(
                                     omoObjTypeDialog.EnclosedOmoObject as Oracle.Management.Omo.ObjectType,
                                     connCtx, null, false, false, ehRefreshObject);
                        if (docWindow != null)
                        {
                            var ehSaveFromMethodDoc = new OracleProviderSaveObjectEventCommandHandler(conn, parentPath, fullPath);
                            ehSaveFromMethodDoc.AttachEventHandler(docWindow, 53);
                            var ehCompileFromMethodDoc = new OracleProviderCompileObjectEventCommandHandler(conn, parentPath, fullPath);
                            ehCompileFromMethodDoc.AttachEventHandler(docWindow, 53);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An OracleIntEx of type UserCancel is swallowed with no log or message. Every
                // other exception, including an OracleIntEx of another type, is traced, logged and
                // shown with its Message.
                OracleIntEx oracle_ex = ex as OracleIntEx;
                if (oracle_ex == null || oracle_ex.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, tracemsg,
                        "Exception when launching object type designer to create a new object type", 0, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                           OracleUILGlobal.UILContext.MessageBoxTitle,
                           ex.Message,
                           0,
                           OracleVSGMsgBoxBtns.Ok,
                           OracleVSGMsgBoxBtn.Ok,
                           OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, tracemsg,
                    "End launching object type designer to create a new object type", 0, null);
            }

        }

        /// <summary>
        /// Entry for command 82; passes the varray kind to the shared collection method.
        /// </summary>
        private void OnCreateVarrayType(OracleProviderViewMenuCommand command)
        {
            OnCreateCollectionType(command, CollType.VARRAY);
        }

        /// <summary>
        /// Entry for command 83; passes the nested table kind to the shared collection method.
        /// </summary>
        private void OnCreateNestedTableType(OracleProviderViewMenuCommand command)
        {
            OnCreateCollectionType(command, CollType.NESTEDTABLE);
        }

        /// <summary>
        /// Same flow as OnCreateObjectType for a collection dialog of the given kind, with two
        /// differences. A failed node insert throws and ends in the catch block instead of carrying
        /// on. The object opened in the editor is fetched again by name and owner from the
        /// connection context, not taken from the dialog.
        /// </summary>
        private void OnCreateCollectionType(OracleProviderViewMenuCommand command, CollType collTypeToCreate)
        {
            String tracemsg = "OracleProviderUserDefinedTypesCommandHandler.OnCreateCollectionType";

            try
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, tracemsg,
                    "Begin launching designer to create a new varray/nestedtable type", 0, null);

                // Get the connection
                IVsDataExplorerConnection conn;
                OracleProviderConnectionSupport connection_support;

                conn = command.ViewHierarchy.ExplorerConnection;
                connection_support = conn.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                                     OracleProviderConnectionSupport;

                OracleProviderUtilities.DisplayStatementTracing(connection_support.UILConnection.Name);

                String strOwnerSchemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(conn, command.ItemId);

                OracleUILConnCtx connCtx = connection_support.GetOracleUILConnectionCtx(strOwnerSchemaName);
                // The dialog gets the requested collection kind along with the schema-bound
                // context.
                OracleUILCollectionTypeDialog omoCollTypeDialog = new OracleUILCollectionTypeDialog(connCtx, collTypeToCreate);

                omoCollTypeDialog.Run();

                if (omoCollTypeDialog.EnclosedOmoObject != null && omoCollTypeDialog.EnclosedOmoObject.State == ObjectState.Persistent)
                {
                    //create the node in the Data Explorer.
                    string strObjName = omoCollTypeDialog.EnclosedOmoObject.Name;
                    string strObjOwnerSchemaName = omoCollTypeDialog.EnclosedOmoObject.OwnerSchemaName;
                    // These start null but are always set before the editor launch, because a
                    // failed insert throws before reaching that point.
                    String parentPath = null;
                    String docMonikerPath = null;
                    object[] CollectionTypeObjIdentifier = new object[2] { strObjOwnerSchemaName, strObjName };
                    int nCollChildId = OracleProviderDataExplorerConnectionUtilities.FindChild(conn, command.ItemId, CollectionTypeObjIdentifier);
                    IVsDataExplorerNode nodeNewly;
                    if (nCollChildId == -1)
                    {
                        nCollChildId = command.ViewHierarchy.CreateNewItem();
                        // Unlike the object type case, a false return aborts here; the thrown text
                        // becomes the message the user sees through the catch block.
                        if (false == command.ViewHierarchy.InsertItem(command.ItemId, "UserDefinedType", nCollChildId, CollectionTypeObjIdentifier))
                        {
                            throw new Exception(String.Format("Could not insert the {0} collection Type into the hierarchy!", strObjName));
                        }
                        nodeNewly = conn.FindNode(nCollChildId);
                        nodeNewly.Select();
                    }
                    else
                    {
                        nodeNewly = conn.FindNode(nCollChildId);
                        nodeNewly.Refresh();
                        nodeNewly.Select();
                    }

                    // parentPath is the clicked folder node itself and docMonikerPath the new or
                    // refreshed type node.
                    IVsDataExplorerNode parentNode = conn.FindNode(command.ItemId);
                    parentPath = parentNode.FullName;
                    docMonikerPath = nodeNewly.FullName;

                    Oracle.Management.Omo.OmoObject loadedOmoObject;
                    // When the dialog reports CollTypeConverted as true, the result is loaded
                    // through GetObjectType; when false, through GetCollectionType; both take name
                    // then owner.
                    if (omoCollTypeDialog.CollTypeConverted == false)
                    {
                        loadedOmoObject = connCtx.GetCollectionType(strObjName, strObjOwnerSchemaName);
                    }
                    else
                    {
                        loadedOmoObject = connCtx.GetObjectType(strObjName, strObjOwnerSchemaName);
                    }

                    OracleProviderRefreshObjectEventCommandHandler ehRefreshObject =
                        new OracleProviderRefreshObjectEventCommandHandler(conn, parentPath, docMonikerPath);

                    // As in the object type flow, refresh is wired at launch and save and compile
                    // only when a window is returned, both with 53.
                    var docWindow = OracleUILMethodDoc.LaunchDocWindow(
                                 loadedOmoObject,
                                 connCtx, null, false, false, ehRefreshObject);
                    if (docWindow != null)
                    {
                        var ehSaveFromMethodDoc = new OracleProviderSaveObjectEventCommandHandler(conn, parentPath, docMonikerPath);
                        ehSaveFromMethodDoc.AttachEventHandler(docWindow, 53);
                        var ehCompileFromMethodDoc = new OracleProviderCompileObjectEventCommandHandler(conn, parentPath, docMonikerPath);
                        ehCompileFromMethodDoc.AttachEventHandler(docWindow, 53);
                    }
                }
            }
            catch (Exception ex)
            {
                // User cancels pass silently; any other failure is traced, logged and shown with
                // its Message.
                OracleIntEx oracle_ex = ex as OracleIntEx;
                if (oracle_ex == null || oracle_ex.ExType != OracleIntExType.UserCancel)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, tracemsg,
                        "Exception when launching designer to create a new varray/nestedtable type", 0, ex);
                    OracleProviderUtilities.VSGPkg.ShowMessageBox(
                           OracleUILGlobal.UILContext.MessageBoxTitle,
                           ex.Message,
                           0,
                           OracleVSGMsgBoxBtns.Ok,
                           OracleVSGMsgBoxBtn.Ok,
                           OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            finally
            {
                // Exit entry is written on success, cancel and error alike.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, tracemsg,
                    "End launching designer to create a new varray/nestedtable type", 0, null);
            }
        }

        /// <summary>
        /// Built during type initialization, before Instance is first read; its constructor runs
        /// Initialize and so fills the command table.
        /// </summary>
        private static OracleProviderUserDefinedTypesCommandHandler m_vInstance = new OracleProviderUserDefinedTypesCommandHandler();
    }
}
