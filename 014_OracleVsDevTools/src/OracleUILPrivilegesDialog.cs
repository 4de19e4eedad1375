/*
 * Builds and opens the privileges dialog for an explorer node. LaunchPrivilegesDialog opens the
 * node's connection and maps the node's object type to a display label and a resource key. For an
 * object node, it also fetches the database object and checks that it still exists; for a synonym,
 * it checks the synonym's base object too. It then constructs the dialog, which creates the
 * view-side dialog and runs it. Every failure is logged and shown in a message box instead of
 * being rethrown. The instance members are thin pass-throughs to the connection context that the
 * view uses to fill its lists, and the available system privileges are cached per dialog.
 */
using System;
using System.Collections;
using System.Text;
using Oracle.Management.Omo;
using CollectionBase = Oracle.Management.Omo.CollectionBase;
using Queue = Oracle.Management.Omo.Queue;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Class that represents the Privileges UI dialog. The class contains the necessary public interface to start the dialog.
    /// </summary>
    public class OracleUILPrivilegesDialog : OracleUILDialogBase
    {
        /// <summary>
        /// Where the dialog was opened from. Only ObjectNode makes LaunchPrivilegesDialog fetch a
        /// specific object and check that it exists; the other two values open the dialog with a
        /// null object.
        /// </summary>
        public enum NodeType
        {
            ObjectNode,
            CategoryNode,
            ConnectionNode
        }

        /// <summary>
        /// Read-only access to the context given to the constructor; every instance lookup method
        /// below goes through it to reach the connection.
        /// </summary>
        public OracleUILConnCtx ConnCtx
        {
            get
            {
                return m_connCtx;
            }
        }

        /// <summary>
        /// Stores the context and builds the view dialog around this object and omoObject.
        /// omoObject is null when launched from a category or connection node, because the launcher
        /// fetches an object only for ObjectNode. The label and launch kind are handed to the view
        /// before it is stored in UIVDialog.
        /// </summary>
        public OracleUILPrivilegesDialog(OracleUILConnCtx conn, OmoObject omoObject, string nodeType, OracleUILPrivilegesDialog.NodeType launchedFrom)
        {
            m_connCtx = conn;
            OracleUIVPrivilegesDialog privDlg = new OracleUIVPrivilegesDialog(this, omoObject);
            privDlg.SetInitialState(nodeType, launchedFrom);
            UIVDialog = privDlg;
        }

        /// <summary>
        /// Entry point from node commands. It opens the connection, picks the label and fetches the
        /// object for the node type, validates existence for object nodes, and then runs the
        /// dialog. It returns silently for node types it does not handle. Errors never escape; they
        /// are logged and reported in a message box.
        /// </summary>
        internal static void LaunchPrivilegesDialog(OracleUILConnCtx pconnCtx, string pobjName, string pownerSchemaName, ObjectTypeOfNode pnodeObjType, OracleUILPrivilegesDialog.NodeType pnodeLaunchType, OracleUILNodeBase pnode)
        {
            // Both objects stay null unless the launch is from an object node; omoSynBaseObj is
            // only filled for synonyms.
            OmoObject omoObj = null;
            OmoObject omoSynBaseObj = null;
            OracleUILPrivilegesDialog privDialog = null;
            // Definitely assigned in every switch case that continues; the default case returns
            // before it would be read.
            string strNodeType;

            // Resource key for the node kind, used in warning texts and to detect the synonym
            // case. It starts as the table key, so it keeps that value if the switch never sets
            // it, for example when Open throws or for a Connection node.
            OracleRESStr launchFromNodeTypeStr = OracleRESStr.NodeTypeTab;
            // Reused buffer for quoted user and role names and for the "kind@connection" location
            // text; each reuse resets Length to 0 first.
            StringBuilder tempBuilder = new StringBuilder(string.Empty);

            try
            {
                // The connection is opened before any lookup; if opening fails, the exception goes
                // to the catch blocks and the dialog never appears.
                pconnCtx.UILConn.Open();

                // Each case sets the display label strNodeType that is passed to the dialog and,
                // for most cases, the resource key launchFromNodeTypeStr. It fetches the object
                // only for object-node launches.
                switch (pnodeObjType)
                {
                    case ObjectTypeOfNode.Table:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetTable(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeTable);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeTab;
                        break;

                    case ObjectTypeOfNode.View:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetView(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeView);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeView;
                        break;

                    case ObjectTypeOfNode.Function:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetFunction(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeFunction);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeFunc;
                        break;

                    case ObjectTypeOfNode.Procedure:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetStoredProcedure(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeProcedure);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeProc;
                        break;

                    case ObjectTypeOfNode.Package:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetPackage(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypePackage);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypePkg;
                        break;

                    case ObjectTypeOfNode.Sequence:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetSequence(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeSequence);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeSeq;
                        break;

                    case ObjectTypeOfNode.Synonym:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetSynonym(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeSynonym);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeSyn;
                        break;

                    case ObjectTypeOfNode.ObjectType:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetObjectType(pobjName, pownerSchemaName);
                        }

                        // Object types and collection types share the same user-defined-type
                        // label; only the resource key differs.
                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeUserDefinedType);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeObjectType;
                        break;

                    case ObjectTypeOfNode.CollectionType:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetCollectionType(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeUserDefinedType);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeCollectionType;
                        break;

                    // A generic user-defined type is looked up as a collection type first and as
                    // an object type only if that returns null. The resource key follows whichever
                    // lookup ran last. For non-object launches the key is not set here.
                    case ObjectTypeOfNode.UserDefinedType:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetCollectionType(pobjName, pownerSchemaName);
                            launchFromNodeTypeStr = OracleRESStr.NodeTypeCollectionType;

                            if (null == omoObj)
                            {
                                omoObj = pconnCtx.GetObjectType(pobjName, pownerSchemaName);
                                launchFromNodeTypeStr = OracleRESStr.NodeTypeObjectType;
                            }
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeUserDefinedType);
                        break;

                    case ObjectTypeOfNode.User:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            // Users are looked up with a double-quoted key, so pobjName HR becomes
                            // the indexer key "HR" including the quote characters.
                            tempBuilder.Append("\"").Append(pobjName).Append("\"");
                            omoObj = pconnCtx.UILConn.OmoConn.GetUsers(false)[tempBuilder.ToString()];
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.NodeTypeUser);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeUser;
                        break;

                    case ObjectTypeOfNode.Role:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            // Same quoted-key lookup as for users, against the role collection.
                            tempBuilder.Append("\"").Append(pobjName).Append("\"");
                            omoObj = pconnCtx.UILConn.OmoConn.GetRoles(false)[tempBuilder.ToString()];
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.NodeTypeRole);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeRole;
                        break;

                    // System privileges: no object is fetched and the resource key is left at its
                    // initial value.
                    case ObjectTypeOfNode.Connection:
                        strNodeType = OracleSVCRes.GetString(OracleRESStr.TypeSystemPrivileges);
                        break;

                    case ObjectTypeOfNode.Queue:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetQueue(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueue);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeQueue;
                        break;

                    case ObjectTypeOfNode.QueueTable:
                        if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                        {
                            omoObj = pconnCtx.GetQueueTable(pobjName, pownerSchemaName);
                        }

                        strNodeType = OracleSVCRes.GetString(OracleRESStr.NodeTypeQueueTable);
                        launchFromNodeTypeStr = OracleRESStr.NodeTypeQueueTable;
                        break;

                    // Node types with no case here, such as Column, Index or PackageBody, return
                    // without a message or dialog.
                    default:
                        return;
                }

                // Existence checks apply only when a specific object was requested; category and
                // connection launches go straight to the dialog.
                if (OracleUILPrivilegesDialog.NodeType.ObjectNode == pnodeLaunchType)
                {
                    bool bCancel = false;

                    //check whether the object exists
                    string strOwnerAndObjectNameInfo = string.Empty;
                    // The display name is "owner.name" when an owner is given, e.g. HR and EMP
                    // give HR.EMP, or the bare name when the owner is null.
                    if (null != pownerSchemaName)
                    {
                        strOwnerAndObjectNameInfo = pownerSchemaName + "." + pobjName;
                    }
                    else
                    {
                        strOwnerAndObjectNameInfo = pobjName;
                    }

                    // A null result or a Spurious state both count as "no longer exists". The user
                    // is warned and the launch is cancelled; otherwise the object is initialized
                    // before the dialog uses it.
                    if ((null == omoObj) ||
                        (ObjectState.Spurious == omoObj.State))
                    {
                        tempBuilder.Length = 0;
                        // Location text is the localized node-kind string, "@", and the connection
                        // name, filling the second placeholder of the message.
                        tempBuilder.Append(OracleSVCRes.GetString(launchFromNodeTypeStr)).Append("@").Append(pconnCtx.UILConn.Name);

                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists),
                                                                            strOwnerAndObjectNameInfo,
                                                                            tempBuilder.ToString()),
                                                              0,
                                                              OracleVSGMsgBoxBtns.Ok,
                                                              OracleVSGMsgBoxBtn.Ok,
                                                              OracleVSGMsgBoxIcon.Warning);

                        bCancel = true;
                    }
                    else
                    {
                        omoObj.Initialize();
                    }

                    //if synonym, get base object and relevant privileges
                    if (false == bCancel && OracleRESStr.NodeTypeSyn == launchFromNodeTypeStr)
                    {
                        // Reached only for synonym launches that passed the existence check, so
                        // omoObj is the synonym fetched above; the as-cast yields null for any
                        // other type.
                        omoSynBaseObj = GetSynonymBaseObject(pconnCtx, omoObj as Synonym);

                        // A missing or Spurious base object gets its own warning text and also
                        // cancels the launch.
                        if ((null == omoSynBaseObj) ||
                            (ObjectState.Spurious == omoSynBaseObj.State))
                        {
                            tempBuilder.Length = 0;
                            tempBuilder.Append(OracleSVCRes.GetString(launchFromNodeTypeStr)).Append("@").Append(pconnCtx.UILConn.Name);

                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGRSynonymBaseObjectDeleted),
                                                                                strOwnerAndObjectNameInfo,
                                                                                tempBuilder.ToString()),
                                                                  0,
                                                                  OracleVSGMsgBoxBtns.Ok,
                                                                  OracleVSGMsgBoxBtn.Ok,
                                                                  OracleVSGMsgBoxIcon.Warning);

                            bCancel = true;
                        }
                    }

                    // Cancelling returns before any dialog is constructed; both warnings have
                    // already been shown by then.
                    if (bCancel)
                    {
                        return;
                    }
                }

                // omoObj is null here for category and connection launches; the dialog receives
                // the display label, not the resource key.
                privDialog = new OracleUILPrivilegesDialog(pconnCtx, omoObj, strNodeType, pnodeLaunchType);
                privDialog.Run();
            }
            catch (OmoException omoe)
            {
                // Omo errors are written to the debug output and the activity log, with node type,
                // owner and name in the log text.
                OracleSVCDbg.WriteLine(omoe);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPrivilegesDialog.LaunchPrivilegesDialog", string.Format("Exception when launching Privileges dialog from {0} node {1}.{2}", pnodeObjType, pownerSchemaName, pobjName), 0, omoe);

                // For a deleted object, the "no longer exists" text is nested inside the
                // could-not-launch message. Any other Omo error shows its own exception message
                // instead.
                if (OracleOmoErrors.OBJECT_DELETED == omoe.ErrorCode)
                {
                    string strObjectName = string.Empty;
                    if (null != pownerSchemaName)
                    {
                        strObjectName = pownerSchemaName + "." + pobjName;
                    }
                    else
                    {
                        strObjectName = pobjName;
                    }

                    tempBuilder.Length = 0;
                    // Uses launchFromNodeTypeStr as it stood when the exception was thrown, which
                    // can still be the initial table key if the failure came before the switch.
                    tempBuilder.Append(OracleSVCRes.GetString(launchFromNodeTypeStr)).Append("@").Append(pconnCtx.UILConn.Name);

                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchPrivilegeDialog),
                                                                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists),
                                                                        strObjectName,
                                                                        tempBuilder.ToString())),
                                                          0,
                                                          OracleVSGMsgBoxBtns.Ok,
                                                          OracleVSGMsgBoxBtn.Ok,
                                                          OracleVSGMsgBoxIcon.NoIcon);
                }
                else
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                          string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchPrivilegeDialog), omoe.Message),
                                                          0,
                                                          OracleVSGMsgBoxBtns.Ok,
                                                          OracleVSGMsgBoxBtn.Ok,
                                                          OracleVSGMsgBoxIcon.NoIcon);
                }
            }
            catch (Exception e)
            {
                // Any other exception is logged to the activity log, reported with its message,
                // and then written to debug output, in that order.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILPrivilegesDialog.LaunchPrivilegesDialog", string.Format("Exception when launching Privileges dialog from {0} node {1}.{2}", pnodeObjType, pownerSchemaName, pobjName), 0, e);

                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                      string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchPrivilegeDialog), e.Message),
                                                      0,
                                                      OracleVSGMsgBoxBtns.Ok,
                                                      OracleVSGMsgBoxBtn.Ok,
                                                      OracleVSGMsgBoxIcon.NoIcon);

                OracleSVCDbg.WriteLine(e);
            }
        }

        /// <summary>
        /// Resolves the object a synonym points to by matching the synonym's target type string
        /// exactly against the constants below. A synonym pointing at another synonym is followed
        /// until a non-synonym is reached, and a chain that loops back returns null. An unmatched type, a failed lookup or any
        /// exception returns null, and a null synonym argument ends in the catch. The caller treats
        /// null as a deleted base object.
        /// </summary>
        internal static OmoObject GetSynonymBaseObject(OracleUILConnCtx pConnCtx, Synonym pSynOmoObject)
        {
            // Starts from the synonym's own target name, type and owner, which are then replaced
            // while a synonym chain is walked.
            OmoObject lOracleBaseObject;

            string lSynName;
            string lSynBaseTypeName;
            string lSynBaseOwnerName;

            try
            {
                lOracleBaseObject = null;

                // The synonym's ObjectName, ObjectType and ObjectOwner are read here as the
                // target's name, type and owner, not the synonym's own identity.
                lSynName = pSynOmoObject.ObjectName;
                lSynBaseTypeName = pSynOmoObject.ObjectType;
                lSynBaseOwnerName = pSynOmoObject.ObjectOwner;

                // Matches the target type against the string constants declared at the end of the
                // class; a case-sensitive exact match is required.
                switch (lSynBaseTypeName)
                {
                    case TABLE:
                        lOracleBaseObject = pConnCtx.GetTable(lSynName, lSynBaseOwnerName);
                        break;

                    case VIEW:
                        lOracleBaseObject = pConnCtx.GetView(lSynName, lSynBaseOwnerName);
                        break;

                    case PROCEDURE:
                        lOracleBaseObject = pConnCtx.GetStoredProcedure(lSynName, lSynBaseOwnerName);
                        break;

                    case FUNCTION:
                        lOracleBaseObject = pConnCtx.GetFunction(lSynName, lSynBaseOwnerName);
                        break;

                    case PACKAGE:
                        lOracleBaseObject = pConnCtx.GetPackage(lSynName, lSynBaseOwnerName);
                        break;

                    case SEQUENCE:
                        lOracleBaseObject = pConnCtx.GetSequence(lSynName, lSynBaseOwnerName);
                        break;

                    case TYPE:
                        // As in the launcher, a TYPE target is tried as a collection type first
                        // and as an object type only if that returns null.
                        lOracleBaseObject = pConnCtx.GetCollectionType(lSynName, lSynBaseOwnerName);

                        if (null == lOracleBaseObject)
                        {
                            lOracleBaseObject = pConnCtx.GetObjectType(lSynName, lSynBaseOwnerName);
                        }

                        break;

                    case SYNONYM:
                        // Each synonym in a chain is initialized before its own target properties
                        // are read. A missing intermediate synonym or a chain that loops back
                        // leaves null.
                        Hashtable lVisited = new Hashtable();
                        // Holds the last synonym reached in the chain; the loop runs at least once
                        // because this case is entered only when the type is SYNONYM.
                        Synonym lSyn = null;

                        // Example: A points to B, and B points to TABLE T. The first pass records
                        // owner.A, fetches B and reads TABLE, and the loop ends. If B pointed back
                        // to A, the second pass would find owner.A already visited and return
                        // null.
                        while (SYNONYM == lSynBaseTypeName)
                        {
                            // The key combines owner and name, so same-named synonyms in different
                            // schemas are kept apart.
                            string lKey = lSynBaseOwnerName + "." + lSynName;
                            if (lVisited.ContainsKey(lKey))
                            {
                                return null;
                            }
                            lVisited.Add(lKey, null);

                            lSyn = pConnCtx.GetSynonym(lSynName, lSynBaseOwnerName);
                            if (null == lSyn)
                            {
                                return null;
                            }

                            // Initialize is called before ObjectName, ObjectType and ObjectOwner
                            // are read, so the next step uses this synonym's loaded target.
                            lSyn.Initialize();
                            lSynName = lSyn.ObjectName;
                            lSynBaseTypeName = lSyn.ObjectType;
                            lSynBaseOwnerName = lSyn.ObjectOwner;
                        }

                        // Recurses on the last synonym, whose target type is no longer SYNONYM.
                        // The nested call re-reads its target name, type and owner and takes one
                        // of the other cases, so it cannot enter this branch again.
                        lOracleBaseObject = GetSynonymBaseObject(pConnCtx, lSyn);
                        
                        break;

                    case QUEUE:
                        lOracleBaseObject = pConnCtx.GetQueue(lSynName, lSynBaseOwnerName);
                        break;

                    case QUEUETABLE:
                        lOracleBaseObject = pConnCtx.GetQueueTable(lSynName, lSynBaseOwnerName);
                        break;

                    // Any type without a case, including USER_DEFINED_TYPE, USER and ROLE, leaves
                    // the result null.
                    default:
                        break;
                }

                return lOracleBaseObject;
            }
            catch (Exception e)
            {
                // Only the exception message is logged here, and null is returned for any failure.
                OracleSVCDbg.WriteLine(e.Message);
                return null;
            }
        }

        // Get available system privileges.
        internal ArrayList AllSystemPrivileges
        {
            // Lazily fetched and sorted on first read, then the same list instance is returned on
            // every later read of this dialog; callers that change it change the cache.
            get
            {
                if (m_allSystemPrivileges == null)
                {
                    m_allSystemPrivileges = ConnCtx.UILConn.OmoConn.GetAllSystemPrivileges();
                    m_allSystemPrivileges.Sort();
                }
                
                return m_allSystemPrivileges;
            }
        }

        // Get Granted System Privileges
        internal ArrayList GrantedSystemPrivileges(string name, bool forUser)
        {
            // Passes the grantee name and the user-or-role flag straight to the connection; the
            // third argument is fixed at true.
            return ConnCtx.UILConn.OmoConn.GetGrantedSystemPrivileges(name, forUser, true);
        }

        //Get Granted Object Privileges
        internal ArrayList GrantedObjectPrivileges(string strUserRoleName, string strObjectSchema, string strObjectName, bool bUser, bool bRefresh)
        {
            // Pure pass-through: grantee, object schema, object name, user flag and refresh flag
            // go to the connection unchanged.
            return ConnCtx.UILConn.OmoConn.GetGrantedObjectPrivileges(strUserRoleName, strObjectSchema, strObjectName, bUser, bRefresh);
        }

        // Get all users
        internal UserCollection GetAllUsers()
        {
            // Returns the same collection the launcher indexes with quoted names for User nodes,
            // fetched with the same false argument.
            return ConnCtx.UILConn.OmoConn.GetUsers(false);
        }

        // Get all roles
        internal RoleCollection GetAllRoles()
        {
            // Same call the launcher uses to find a Role node's object.
            return ConnCtx.UILConn.OmoConn.GetRoles(false);
        }

        //Get all granted roles
        internal ArrayList GetGrantedRoles(string name, bool bUser)
        {
            // Pass-through with the third argument fixed at true, matching
            // GrantedSystemPrivileges.
            return ConnCtx.UILConn.OmoConn.GetGrantedRoles(name, bUser, true);
        }

        //Get tables.
        internal CollectionBase GetTables(string schemaName)
        {
            // Filters the connection's full table collection through an owner predicate into a
            // view, so schemaName HR yields only tables owned by HR. The other collection getters
            // below follow the same pattern for their own object kinds.
            return ConnCtx.UILConn.OmoConn.GetTables(false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get views.
        internal CollectionBase GetViews(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetViews(false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get Procedures.
        internal CollectionBase GetStoredProcedures(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetStoredProcedures(false, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get Functions
        internal CollectionBase GetFunctions(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetFunctions(false, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get Packages
        internal CollectionBase GetPackages(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetPackages(false, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get Sequences
        internal CollectionBase GetSequences(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetSequences(false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get Collection Type
        internal CollectionBase GetCollectionTypes(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetCollectionTypes(false, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get object Type
        internal CollectionBase GetObjectTypes(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetObjectTypes(false, false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get Synonyms
        internal CollectionBase GetSynonyms(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetSynonyms(false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get Queues
        internal CollectionBase GetQueues(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetQueues(false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        //Get Queue Tables
        internal CollectionBase GetQueueTables(string schemaName)
        {
            return ConnCtx.UILConn.OmoConn.GetQueueTables(false, false).CreateCollectionView(new OmoCollectionObjectOwnerPredicate(schemaName));
        }

        /// <summary>
        /// These single-object getters only forward to the connection context, giving the view the
        /// same lookups LaunchPrivilegesDialog uses when called with an ObjectNode launch.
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

        internal CollectionType GetCollectionType(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetCollectionType(objName, ownerSchemaName);
        }

        internal ObjectType GetObjectType(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetObjectType(objName, ownerSchemaName);
        }

        internal Queue GetQueue(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetQueue(objName, ownerSchemaName);
        }

        internal QueueTable GetQueueTable(string objName, string ownerSchemaName)
        {
            return ConnCtx.GetQueueTable(objName, ownerSchemaName);
        }

        // Types of objects a node can represent
        public enum ObjectTypeOfNode
        {
            /// <summary>
            /// Only a subset of these values has a case in LaunchPrivilegesDialog; any other value
            /// makes the launcher return without showing anything.
            /// </summary>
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
        /// Set once by the constructor and read through ConnCtx by every instance member.
        /// </summary>
        private OracleUILConnCtx m_connCtx;
        /// <summary>
        /// Null until AllSystemPrivileges is first read.
        /// </summary>
        private ArrayList m_allSystemPrivileges; // Available system privileges

        // Relevant object types
        public const string TABLE = "TABLE";
        /// <summary>
        /// These strings are compared against a synonym's reported target type in
        /// GetSynonymBaseObject, so their spelling must match what the connection reports.
        /// </summary>
        public const string VIEW = "VIEW";
        public const string PROCEDURE = "PROCEDURE";
        public const string FUNCTION = "FUNCTION";
        public const string PACKAGE = "PACKAGE";
        public const string SEQUENCE = "SEQUENCE";
        /// <summary>
        /// No case in GetSynonymBaseObject uses this constant, so a synonym reporting this type
        /// resolves to null.
        /// </summary>
        public const string USER_DEFINED_TYPE = "USER DEFINED TYPE";
        /// <summary>
        /// Matched in GetSynonymBaseObject and resolved as a collection type, then as an object
        /// type.
        /// </summary>
        public const string TYPE = "TYPE";
        public const string SYNONYM = "SYNONYM";
        /// <summary>
        /// USER and ROLE are also absent from GetSynonymBaseObject's switch and so resolve to null
        /// there.
        /// </summary>
        public const string USER = "USER";
        public const string ROLE = "ROLE";
        public const string QUEUE = "QUEUE";
        /// <summary>
        /// The queue-table constant has no underscore, unlike the enum member name; only the string
        /// value is compared.
        /// </summary>
        public const string QUEUETABLE = "QUEUETABLE";
    }
}
