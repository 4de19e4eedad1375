/*
 * Opens the privileges dialog for an explorer node, then answers that dialog's data requests.
 * LaunchPrivilegesDialog opens the connection and maps the node kind to a display label; for
 * object nodes it also fetches the database object itself. It checks that the object still exists,
 * and for a synonym that the synonym's final target exists; if not, it warns and returns. Only
 * then does it build an OracleUILPrivilegesDialog around the object and run it.
 * GetSynonymBaseObject follows synonym chains using the string constants below, and the instance
 * members forward lookups of privileges, users, roles and objects to the stored connection
 * context.
 */
using System;
using System.Collections;
using System.Text;
using Oracle.Management.Omo;
using CollectionBase = Oracle.Management.Omo.CollectionBase;
using Queue = Oracle.Management.Omo.Queue;

namespace Oracle.VsDevTools
{
    public class OracleUILPrivilegesDialog : OracleUILDialogBase
    {
        /// <summary>
        /// These strings are compared with Synonym.ObjectType in GetSynonymBaseObject, so each must
        /// equal the type text a synonym reports; USER_DEFINED_TYPE, USER and ROLE are not among
        /// the values matched there.
        /// </summary>
        public const string TABLE = "TABLE";
        public const string VIEW = "VIEW";
        public const string PROCEDURE = "PROCEDURE";
        public const string FUNCTION = "FUNCTION";
        public const string PACKAGE = "PACKAGE";
        public const string SEQUENCE = "SEQUENCE";
        public const string USER_DEFINED_TYPE = "USER DEFINED TYPE";
        public const string TYPE = "TYPE"; // Note, at some points the Object Type is TYPE, and at other it is USER_DEFINED_TYPE
        public const string SYNONYM = "SYNONYM";
        public const string USER = "USER";
        public const string ROLE = "ROLE";
        public const string QUEUE = "QUEUE";
        public const string QUEUETABLE = "QUEUETABLE";

        /// <summary>
        /// Kind of explorer node passed to LaunchPrivilegesDialog. Only Table, View, Function,
        /// Procedure, Package, Sequence, Synonym, ObjectType, CollectionType, UserDefinedType,
        /// User, Role, Connection, Queue and QueueTable have a case there; any other value returns
        /// without a dialog.
        /// </summary>
        public enum ObjectTypeOfNode
        {
            Table,
            View,
            Procedure,
            Function,
            PackageMethod,
            Package,
            PackageBody,
            Sequence,
            Synonym,
            JavaClass,
            XmlSchema,
            ObjectType,
            Assembly,
            CollectionType,
            ObjectTypeBody,
            ObjectMethod,
            ObjectAttribute,
            Column,
            Index,
            Constraint,
            UserDefinedType,
            Connection,
            DBLink,
            Parameter,
            Schema,
            DMLTrigger,
            User,
            Role,
            Queue,
            QueueTable,
            NotKnown
        }

        /// <summary>
        /// Where the dialog was started from. ObjectNode launches fetch and validate a single
        /// database object; the other two pass a null object to the dialog.
        /// </summary>
        public enum NodeType
        {
            ObjectNode,
            CategoryNode,
            ConnectionNode
        }

        /// <summary>
        /// Set once in the constructor; ConnCtx exposes it and every lookup wrapper below goes
        /// through it.
        /// </summary>
        private OracleUILConnCtx m_connCtx;

        /// <summary>
        /// Null until AllSystemPrivileges is first read, then held for the life of this dialog
        /// object.
        /// </summary>
        private ArrayList m_allSystemPrivileges;

        public OracleUILConnCtx ConnCtx
        {
            get
            {
                return m_connCtx;
            }
        }

        public OracleUILPrivilegesDialog(
            OracleUILConnCtx conn,
            OmoObject omoObject,
            string nodeType,
            NodeType launchedFrom
            )
            : base()
        {
            // The context is stored before the view is created with this, so ConnCtx already
            // returns it during view construction and SetInitialState.
            m_connCtx = conn;
            OracleUIVPrivilegesDialog uivDialog = new OracleUIVPrivilegesDialog(this, omoObject);
            uivDialog.SetInitialState(nodeType, launchedFrom);
            this.UIVDialog = uivDialog;
        }

        internal static void LaunchPrivilegesDialog(OracleUILConnCtx pconnCtx,
            string pobjName,
            string pownerSchemaName,
            ObjectTypeOfNode pnodeObjType,
            NodeType pnodeLaunchType,
            OracleUILNodeBase pnode)
        {
            OmoObject omoObject = null;
            OmoObject synBaseObject = null;
            OracleUILPrivilegesDialog prvDlg = null;
            string nodeType;
            // nodeTypeStr gets a starting value because the catch blocks read it; without one it
            // would not be definitely assigned when a failure happens before the switch sets it.
            OracleRESStr nodeTypeStr = OracleRESStr.NodeTypeTab;
            System.Text.StringBuilder tmpSB = new StringBuilder(String.Empty);
            bool synBaseObjectDeleted;
            string strObj, strPrompt;

            try
            {
                // The connection is opened before any lookup; if opening fails, the catch blocks
                // report that the dialog could not be launched.
                pconnCtx.UILConn.Open();

                // Each case sets nodeType, the localized label handed to the dialog, and usually
                // nodeTypeStr, the resource used in warning texts. The object itself is fetched
                // only for ObjectNode launches.
                switch (pnodeObjType)
                {
                    case ObjectTypeOfNode.Table:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetTable(pobjName, pownerSchemaName);
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeTable);
                        nodeTypeStr = OracleRESStr.NodeTypeTab;
                        break;

                    case ObjectTypeOfNode.View:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetView(pobjName, pownerSchemaName);
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeView);
                        nodeTypeStr = OracleRESStr.NodeTypeView;
                        break;

                    case ObjectTypeOfNode.Function:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetFunction(pobjName, pownerSchemaName);
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeFunction);
                        nodeTypeStr = OracleRESStr.NodeTypeFunc;
                        break;

                    case ObjectTypeOfNode.Procedure:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetStoredProcedure(pobjName, pownerSchemaName);
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeProcedure);
                        nodeTypeStr = OracleRESStr.NodeTypeProc;
                        break;

                    case ObjectTypeOfNode.Package:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetPackage(pobjName, pownerSchemaName);
                        }
                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypePackage);
                        nodeTypeStr = OracleRESStr.NodeTypePkg;
                        break;

                    case ObjectTypeOfNode.Sequence:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetSequence(pobjName, pownerSchemaName);
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeSequence);
                        nodeTypeStr = OracleRESStr.NodeTypeSeq;
                        break;

                    case ObjectTypeOfNode.Synonym:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetSynonym(pobjName, pownerSchemaName);
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeSynonym);
                        nodeTypeStr = OracleRESStr.NodeTypeSyn;
                        break;

                    case ObjectTypeOfNode.ObjectType:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetObjectType(pobjName, pownerSchemaName);
                        }
                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeUserDefinedType);
                        nodeTypeStr = OracleRESStr.NodeTypeObjectType;
                        break;

                    // Collection types share the user-defined-type label with object types but get
                    // their own resource for warning texts.
                    case ObjectTypeOfNode.CollectionType:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetCollectionType(pobjName, pownerSchemaName);
                        }
                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeUserDefinedType);
                        nodeTypeStr = OracleRESStr.NodeTypeCollectionType;
                        break;

                    case ObjectTypeOfNode.UserDefinedType:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetUserDefinedType(pobjName, pownerSchemaName);
                            // The fetched object's type picks the message resource: a collection
                            // type uses NodeTypeCollectionType, and any other result, including
                            // null, uses NodeTypeObjectType.
                            if(omoObject!=null && 
                                (TypeOfDatabaseObject.CollectionType==omoObject.DatabaseObjectType))
                            {
                                nodeTypeStr = OracleRESStr.NodeTypeCollectionType;
                            }
                            else
                            {
                                nodeTypeStr = OracleRESStr.NodeTypeObjectType;
                            }
                        }
                
                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeUserDefinedType);
                        break;

                    case ObjectTypeOfNode.User:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            // Use quotes while getting the users
                            tmpSB.Append("\"").Append(pobjName).Append("\"");
                            // Example: a user named HR is looked up under the key "HR" with the
                            // quotes included. tmpSB keeps this text until it is cleared before
                            // any warning below.
                            omoObject = ((UserCollection)pconnCtx.GetUsers(false))[tmpSB.ToString()];
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.NodeTypeUser);
                        nodeTypeStr = OracleRESStr.NodeTypeUser;
                        break;

                    case ObjectTypeOfNode.Role:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            // Use quotes while getting the roles
                            tmpSB.Append("\"").Append(pobjName).Append("\"");
                            omoObject = ((RoleCollection)pconnCtx.GetRoles(false))[tmpSB.ToString()];
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.NodeTypeRole);
                        nodeTypeStr = OracleRESStr.NodeTypeRole;
                        break;

                    // Connection launches fetch no object, so only the system-privileges label is
                    // set and nodeTypeStr keeps its starting value.
                    case ObjectTypeOfNode.Connection:
                        nodeType = OracleSVCRes.GetString(OracleRESStr.TypeSystemPrivileges);
                        break;

                    case ObjectTypeOfNode.Queue:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetQueue(pobjName, pownerSchemaName);
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueue);
                        nodeTypeStr = OracleRESStr.NodeTypeQueue;
                        break;

                    case ObjectTypeOfNode.QueueTable:
                        if (pnodeLaunchType == NodeType.ObjectNode)
                        {
                            omoObject = pconnCtx.GetQueueTable(pobjName, pownerSchemaName);
                        }

                        nodeType = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueueTable);
                        nodeTypeStr = OracleRESStr.NodeTypeQueueTable;
                        break;

                    // Any other node kind returns here with no dialog and no message, after the
                    // connection was already opened above.
                    default:
                        return;
                }

                // Existence checks apply only when a single object was meant to be fetched.
                if (pnodeLaunchType == NodeType.ObjectNode)
                {
                    synBaseObjectDeleted = false;
                    strObj = string.Empty;

                    if (pownerSchemaName != null)
                    {
                        // Example: owner HR and name EMPLOYEES give "HR.EMPLOYEES"; a null owner
                        // leaves the bare name.
                        strObj = pownerSchemaName + "." + pobjName;
                    }
                    else
                    {
                        strObj = pobjName;
                    }

                    // omoObject is null or does not exist in db
                    if (null == omoObject ||
                        ObjectState.NotInDatabase == omoObject.State)
                    {
                        // Clearing the builder drops any quoted user or role name left from the
                        // switch before building the type@connection text, for example the table
                        // label followed by "@" and the connection name.
                        tmpSB.Length = 0;
                        tmpSB.Append(OracleSVCRes.GetString(nodeTypeStr)).Append("@").Append(pconnCtx.UILConn.Name);

                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists), strObj, tmpSB.ToString()),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Warning
                            );

                        // Setting the flag skips the synonym check below and makes the method
                        // return without a dialog.
                        synBaseObjectDeleted = true;
                    }
                    else
                    {
                        // Only objects that exist are initialized. A synonym needs this before
                        // GetSynonymBaseObject reads its ObjectName, ObjectType and ObjectOwner.
                        omoObject.Initialize();
                    }
                    
                    if ((false == synBaseObjectDeleted) && nodeTypeStr == OracleRESStr.NodeTypeSyn)
                    {    
                        // Here we check if the Synonym Base object is null or Deleted
                        // because for privileges dialog we need base object to be non null.
                        //
                        synBaseObject = OracleUILPrivilegesDialog.GetSynonymBaseObject(pconnCtx, omoObject as Synonym);
                        // The base object is used only for this check; the dialog still receives
                        // the synonym itself as omoObject.
                        if (null == synBaseObject ||
                            ObjectState.NotInDatabase == synBaseObject.State)
                        {
                            // Cleared again so the message gets a fresh type@connection text.
                            tmpSB.Length = 0;
                            tmpSB.Append(OracleSVCRes.GetString(nodeTypeStr)).Append("@").Append(pconnCtx.UILConn.Name);

                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGRSynonymBaseObjectDeleted),strObj, tmpSB.ToString()),
                                0,
                                OracleVSGMsgBoxBtns.Ok,
                                OracleVSGMsgBoxBtn.Ok,
                                OracleVSGMsgBoxIcon.Warning
                                );
                            synBaseObjectDeleted = true;
                        }
                    }

                    if (synBaseObjectDeleted)
                    {
                        // skip rest of the code on selection 
                        // and return from function
                        return;
                    }
                }

                // Both category launches and validated object launches reach this point; Run comes
                // from OracleUILDialogBase and drives the view stored in UIVDialog by the
                // constructor.
                prvDlg = new OracleUILPrivilegesDialog(pconnCtx, omoObject, nodeType, pnodeLaunchType);
                prvDlg.Run();
            }
            catch (OmoException omoEx)
            {
                // OmoException is caught ahead of the general handler because C# requires the more
                // specific catch first. The node kind and owner.name go to both the debug output
                // and the activity log.
                OracleSVCDbg.WriteLine((Exception)omoEx);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPrivilegesDialog.LaunchPrivilegesDialog",
                    string.Format("Exception when launching Privileges dialog from {0} node {1}.{2}", pnodeObjType,
                    pownerSchemaName, pobjName), 0, omoEx);

                // An OBJECT_DELETED error reuses the same "no longer exists" text as the check
                // above, nested inside the could-not-launch message; any other OMO error shows the
                // exception's own message.
                if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode)
                {
                    strPrompt = string.Empty;

                    if (pownerSchemaName != null)
                    {
                        strPrompt = pownerSchemaName + "." + pobjName;
                    }
                    else
                    {
                        strPrompt = pobjName;
                    }

                    // The builder may hold a quoted user or role name or a half-built text from
                    // the try block, so it is cleared first.
                    tmpSB.Length = 0;
                    tmpSB.Append(OracleSVCRes.GetString(nodeTypeStr)).Append("@").Append(pconnCtx.UILConn.Name);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        string.Format
                            (
                                OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchPrivilegeDialog),
                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists), strPrompt, tmpSB.ToString())
                            ),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
                else
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchPrivilegeDialog), omoEx.Message),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            catch (Exception ex)
            {
                // Any other failure is logged to the activity log, shown with its message and then
                // written to debug output; neither handler rethrows.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPrivilegesDialog.LaunchPrivilegesDialog",
                   string.Format("Exception when launching Privileges dialog from {0} node {1}.{2}", pnodeObjType,
                   pownerSchemaName, pobjName), 0, ex);

                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchPrivilegeDialog), ex.Message),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.NoIcon);
                OracleSVCDbg.WriteLine((Exception)ex);
            }
        }

        /// <summary>
        /// Resolves the object a synonym points to, following synonym chains. It returns null for
        /// unmatched type strings, for lookups that find nothing, for a chain that loops back, or
        /// when any exception occurs.
        /// </summary>
        internal static OmoObject GetSynonymBaseObject(OracleUILConnCtx pConnCtx, Synonym pSynOmoObject)
        {
            OmoObject retOmoObject;
            string synBaseObjName, synBaseObjType, synBaseObjOwner;

            try
            {
                // Starting at null means a type string with no case below yields a null result.
                retOmoObject = null;

                // These are the synonym's target fields, so the caller passes a synonym that has
                // been initialized; a null argument throws here and the catch turns it into a null
                // result.
                synBaseObjName = pSynOmoObject.ObjectName;
                synBaseObjType = pSynOmoObject.ObjectType;
                synBaseObjOwner = pSynOmoObject.ObjectOwner;

                // Get object 
                switch (synBaseObjType)
                {
                    case OracleUILPrivilegesDialog.TABLE:
                        retOmoObject = pConnCtx.GetTable(synBaseObjName, synBaseObjOwner);
                        break;

                    case OracleUILPrivilegesDialog.VIEW:
                        retOmoObject = pConnCtx.GetView(synBaseObjName, synBaseObjOwner);
                        break;

                    case OracleUILPrivilegesDialog.PROCEDURE:
                        retOmoObject = pConnCtx.GetStoredProcedure(synBaseObjName, synBaseObjOwner);
                        break;

                    case OracleUILPrivilegesDialog.FUNCTION:
                        retOmoObject = pConnCtx.GetFunction(synBaseObjName, synBaseObjOwner);
                        break;

                    case OracleUILPrivilegesDialog.PACKAGE:
                        retOmoObject = pConnCtx.GetPackage(synBaseObjName, synBaseObjOwner);
                        break;

                    case OracleUILPrivilegesDialog.SEQUENCE:
                        retOmoObject = pConnCtx.GetSequence(synBaseObjName, synBaseObjOwner);
                        break;

                    // Synonyms report user-defined types as TYPE, so that constant is matched
                    // here; GetUserDefinedType can return a collection type as well, as the
                    // launcher's UserDefinedType case shows.
                    case OracleUILPrivilegesDialog.TYPE:
                        retOmoObject = pConnCtx.GetUserDefinedType(synBaseObjName, synBaseObjOwner);
                        break;

                    case OracleUILPrivilegesDialog.SYNONYM:
                        // The chain is followed to its first non-synonym target; a synonym met
                        // twice means the chain loops back.
                        Hashtable visited = new Hashtable();
                        Synonym synonym = null;
                        // Trace: the passed synonym targets synonym HR.B, and B targets TABLE T.
                        // Key "HR.B" is recorded, B is fetched, and the type becomes TABLE, so the
                        // loop ends with synonym = B. If B instead targeted HR.A and A targeted
                        // HR.B, "HR.B" would repeat and null is returned.
                        while (OracleUILPrivilegesDialog.SYNONYM == synBaseObjType)
                        {
                            // The owner-qualified key keeps synonyms of the same name in different
                            // schemas apart.
                            string key = synBaseObjOwner + "." + synBaseObjName;
                            if (visited.ContainsKey(key))
                            {
                                return null;
                            }
                            visited.Add(key, null);

                            synonym = pConnCtx.GetSynonym(synBaseObjName, synBaseObjOwner);
                            if (null == synonym)
                            {
                                return null;
                            }

                            // The next synonym is initialized so its ObjectName, ObjectType and
                            // ObjectOwner can be read.
                            synonym.Initialize();
                            synBaseObjName = synonym.ObjectName;
                            synBaseObjType = synonym.ObjectType;
                            synBaseObjOwner = synonym.ObjectOwner;
                        }
                        // The last synonym's ObjectType is no longer SYNONYM, so this recursion
                        // goes one level and resolves the target through one of the other cases.
                        retOmoObject = OracleUILPrivilegesDialog.GetSynonymBaseObject(pConnCtx, synonym);
                        break;

                    case OracleUILPrivilegesDialog.QUEUE:
                        retOmoObject = pConnCtx.GetQueue(synBaseObjName, synBaseObjOwner);
                        break;

                    case OracleUILPrivilegesDialog.QUEUETABLE:
                        retOmoObject = pConnCtx.GetQueueTable(synBaseObjName, synBaseObjOwner);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; any failure during lookup becomes a null result,
                // which the launcher treats as a missing base object.
                OracleSVCDbg.WriteLine(ex.Message);
                retOmoObject = null;
            }
            return retOmoObject;
        }
        /// <summary>
        /// The list is fetched once per dialog object, sorted with ArrayList's default comparer and
        /// reused; later changes on the server are not seen through this property.
        /// </summary>
        internal ArrayList AllSystemPrivileges
        {
            get
            {
                if (null == m_allSystemPrivileges)
                {
                    m_allSystemPrivileges = ConnCtx.UILConn.OmoConn.GetAllSystemPrivileges();
                    m_allSystemPrivileges.Sort();
                }

                return m_allSystemPrivileges;
            }
        }

        /// <summary>
        /// This wrapper and the ones below forward to ConnCtx or its OmoConn. Trailing flag
        /// arguments are fixed here except in GrantedObjectPrivileges, which passes all five of its
        /// arguments through.
        /// </summary>
        internal ArrayList GrantedSystemPrivileges(string name, bool forUser)
        {
            return ConnCtx.UILConn.OmoConn.GetGrantedSystemPrivileges
                    (
                        name,
                        forUser,
                        true
                    );
        }

        /// <summary>
        /// The caller chooses bRefresh, unlike the other grant lookups, whose last argument is
        /// fixed to true.
        /// </summary>
        internal ArrayList GrantedObjectPrivileges
            (
                string strUserRoleName,
                string strObjectSchema,
                string strObjectName,
                bool bUser,
                bool bRefresh
            )
        {
            return ConnCtx.UILConn.OmoConn.GetGrantedObjectPrivileges
                (
                    strUserRoleName,
                    strObjectSchema,
                    strObjectName,
                    bUser,
                    bRefresh
                );

        }

        /// <summary>
        /// Uses the same false argument as the user lookup in LaunchPrivilegesDialog; GetAllRoles
        /// below mirrors the role lookup there.
        /// </summary>
        internal UserCollection GetAllUsers()
        {
            return ConnCtx.GetUsers(false);
        }

        internal RoleCollection GetAllRoles()
        {
            return ConnCtx.GetRoles(false);
        }

        internal ArrayList GetGrantedRoles(string name, bool bUser)
        {
            return ConnCtx.UILConn.OmoConn.GetGrantedRoles(name, bUser, true);
        }

        /// <summary>
        /// The collection getters below pass only fixed false flags, so callers cannot vary them.
        /// </summary>
        internal CollectionBase GetTables()
        {
            return ConnCtx.GetTables(false, false);
        }

        internal CollectionBase GetViews()
        {
            return ConnCtx.GetViews(false, false);
        }

        internal CollectionBase GetStoredProcedures()
        {
            return ConnCtx.GetStoredProcedures(false, false, false);
        }

        internal CollectionBase GetFunctions()
        {
            return ConnCtx.GetFunctions(false, false, false);
        }

        internal CollectionBase GetPackages()
        {
            return ConnCtx.GetPackages(false, false, false);
        }

        internal CollectionBase GetSequences()
        {
            return ConnCtx.GetSequences(false, false);
        }

        internal CollectionBase GetUserDefinedTypes()
        {
            return ConnCtx.GetUserDefinedTypes();
        }

        internal CollectionBase GetSynonyms()
        {
            return ConnCtx.GetSynonyms(false, false);
        }

        internal CollectionBase GetQueues()
        {
            return ConnCtx.GetQueues(false, false);
        }

        internal CollectionBase GetQueueTables()
        {
            return ConnCtx.GetQueueTables(false, false);
        }

        /// <summary>
        /// The single-object getters below pass name and owner unchanged to the same ConnCtx
        /// lookups that LaunchPrivilegesDialog and GetSynonymBaseObject use.
        /// </summary>
        internal TableBase GetTable(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetTable(objName, ownerSchemaName);
        }

        internal ViewBase GetView(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetView(objName, ownerSchemaName);
        }

        internal StoredProcedure GetStoredProcedure(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetStoredProcedure(objName, ownerSchemaName);
        }

        internal Function GetFunction(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetFunction(objName, ownerSchemaName);
        }

        internal Package GetPackage(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetPackage(objName, ownerSchemaName);
        }

        internal Synonym GetSynonym(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetSynonym(objName, ownerSchemaName);
        }

        internal Sequence GetSequence(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetSequence(objName, ownerSchemaName);
        }

        internal UserDefinedTypeBase GetUserDefinedType(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetUserDefinedType(objName, ownerSchemaName);
        }

        internal Queue GetQueue(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetQueue(objName, ownerSchemaName);
        }

        internal QueueTable GetQueueTable(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetQueueTable(objName, ownerSchemaName);
        }
    }
}
