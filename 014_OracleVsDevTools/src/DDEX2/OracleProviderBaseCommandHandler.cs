/*
 * Base class for Data Explorer command handlers. A subclass fills a table of command builders in
 * Initialize, and CreateViewMenuCommand turns a menu CommandID into a view menu command. For IDs
 * the table lacks, CreateViewMenuCommand falls back to the common handler's singleton. The other
 * members handle nodes whose database object is gone: one shows a warning naming the object and
 * may discard its node, and another decides whether a command may go on, asking during a refresh
 * whether to drop the node.
 */
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Windows.Forms;
using Oracle.Management.Omo;
namespace Oracle.VsDevTools.DDEX2
{
    abstract class OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Called from the base constructor, so it runs before any derived constructor body and
        /// must create m_vCommandBuilderDictionary.
        /// </summary>
        public abstract void Initialize();

        protected OracleProviderBaseCommandHandler()
        {
            Initialize();
        }

        /// <summary>
        /// Looks up the builder for the exact CommandID. An unregistered ID makes the indexer throw
        /// KeyNotFoundException, and that case is handed to
        /// OracleProviderCommonCommandHandler.Instance, so shared commands need no entry here.
        /// </summary>
        public virtual OracleProviderViewMenuCommand CreateViewMenuCommand(int itemId,
                                                    IVsDataViewHierarchy viewHierarchy,
                                                    CommandID command)
        {
            OracleProviderViewMenuCommand new_cmd;
            try
            {
                new_cmd = m_vCommandBuilderDictionary[command](itemId, viewHierarchy, command);
            }
            catch (KeyNotFoundException)
            {
                new_cmd = OracleProviderCommonCommandHandler.Instance.CreateViewMenuCommand(itemId,
                                                                                            viewHierarchy,
                                                                                            command);
            }
            return new_cmd;
        }

        protected void HandleObjectNotFound(IVsDataViewHierarchy viewHierarchy, int itemId)
        {
            HandleObjectNotFound(viewHierarchy, itemId, true);
        }

        /// <summary>
        /// Nothing is shown or discarded when the item id has no node. The warning's connection
        /// label reads type@connection, for example 'Table@Conn1'.
        /// </summary>
        protected void HandleObjectNotFound(IVsDataViewHierarchy viewHierarchy, int itemId, bool bDiscardItem)
        {
            IVsDataExplorerNode node = viewHierarchy.ExplorerConnection.FindNode(itemId);
            IVsDataObjectIdentifier omoIdentifier;
            string strObjectDisplayName;
            string strObjType;

            if (node != null)
            {
                //find the object name
                omoIdentifier = node.Object.Identifier;
                strObjType = node.Object.Type.Name;

                int nLength = omoIdentifier.Count;
                // Display name by identifier length: no parts gives the type name, one part is
                // used as is, and longer identifiers keep only their last two parts, so [a, b, c]
                // shows as 'b.c'.
                switch (nLength)
                {
                    case 0:
                        strObjectDisplayName = strObjType;
                        break;
                    case 1:
                        strObjectDisplayName = omoIdentifier[0].ToString();
                        break;
                    default: //>= 2
                        strObjectDisplayName = String.Format("{0}.{1}", omoIdentifier[nLength - 2], omoIdentifier[nLength - 1]);
                        break;
                }

                // Show the message
                DisplayObjecNotExistsMsg(strObjType + '@' + viewHierarchy.ExplorerConnection.DisplayName, strObjectDisplayName);
                if (bDiscardItem)
                {
                    viewHierarchy.DiscardItem(itemId);
                }
            }
        }

        /// <summary>
        /// The format string gets the object name as argument 0 and the type@connection label as
        /// argument 1, shown in an OK-only warning box.
        /// </summary>
        protected virtual void DisplayObjecNotExistsMsg(string connectionAndObjType,string objectName)
        {
            OracleProviderUtilities.VSGPkg.ShowMessageBox(
                 OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                 string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists),
                                objectName, connectionAndObjType),
                 0,
                 OracleVSGMsgBoxBtns.Ok,
                 OracleVSGMsgBoxBtn.Ok,
                 OracleVSGMsgBoxIcon.Warning);
        }

        /// <summary>
        /// True means the caller may go on, false that the object is gone. When the UI cannot
        /// prompt it returns true without checking. A null object, a Deleted state or an
        /// OBJECT_DELETED OmoException count as gone. During a refresh the user is asked
        /// Yes/No/Cancel and Yes discards the command's node; otherwise only the warning is shown
        /// and the node stays.
        /// </summary>
        protected bool OnObjectDeletedPromptUser(
            OracleProviderViewMenuCommand command,
            OmoObject omoObject,
            OracleUILConnCtx connCtx,
            string objTypenameFromSE,
            string objName,
            bool bCallFromRefresh)
        {
            // Cancel by default, so only an explicit Yes leads to a discard.
            OracleVSGMsgBoxBtn reply = OracleVSGMsgBoxBtn.Cancel;

            if (!OracleUILGlobal.UILContext.CanPrompt)
            {
                //if can't prompt the user for the next action, then treat like user has Yes
                return true;
            }
            //Fix 1540: for XMLSchema object, we fetch the url, and the objName is going to be used at
            //  the title of this message box. so, we have to convert it into url
            if (omoObject != null && omoObject.DatabaseObjectType == TypeOfDatabaseObject.XMLSchema)
            {
                objName = ((XMLSchema)omoObject).FullQualifiedURL;
            }

            String connectionAndObjType = objTypenameFromSE + '@' + connCtx.UILConn.Name;
            
            try
            {
                // Reading State can raise OmoException, which is why this check sits inside the
                // try.
                if (omoObject == null || omoObject.State == ObjectState.Deleted)
                {
                    if (bCallFromRefresh)
                    {
                        reply = OracleProviderUtilities.VSGPkg.ShowMessageBox(
                         OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                         String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDisplayObjectDeleted), objName, connectionAndObjType),
                         0,
                         OracleVSGMsgBoxBtns.YesNoCancel,
                         OracleVSGMsgBoxBtn.Cancel,
                         OracleVSGMsgBoxIcon.Query);
                    }
                    else
                    {
                        DisplayObjecNotExistsMsg(connectionAndObjType, objName);
                        return false;
                    }
                    if (reply.DialogResult == DialogResult.Yes)
                    {
                        command.ViewHierarchy.DiscardItem(command.ItemId);
                    }
                    return false;
                }
            }
            catch (OmoException ex)
            {
                // Same outcome as the state check above; any other error code is rethrown
                // unchanged.
                if (ex.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
                {
                    reply = OracleVSGMsgBoxBtn.Cancel;
                    if (bCallFromRefresh)
                    {
                        reply = OracleProviderUtilities.VSGPkg.ShowMessageBox(
                                 OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                 String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDisplayObjectDeleted), objName, connectionAndObjType),
                                 0,
                                 OracleVSGMsgBoxBtns.YesNoCancel,
                                 OracleVSGMsgBoxBtn.Cancel,
                                 OracleVSGMsgBoxIcon.Query);
                    }
                    else
                    {
                        DisplayObjecNotExistsMsg(connectionAndObjType, objName);
                        return false;
                    }

                    if (reply.DialogResult == DialogResult.Yes)
                    {
                        command.ViewHierarchy.DiscardItem(command.ItemId);
                    }
                    return false;
                }
                else
                {
                    throw;
                }
            }
            return true;
        }

        /// <summary>
        /// Discards the node without showing any message.
        /// </summary>
        protected void DoNodeCleanup(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy vwHrchy,
                                         int itemid)
        {
            vwHrchy.DiscardItem(itemid);
        }

        /// <summary>
        /// Maps command ID to builder delegate; filled by Initialize and read by
        /// CreateViewMenuCommand.
        /// </summary>
        protected Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate> m_vCommandBuilderDictionary;
    }
}
