using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.ComponentModel.Design;
using Oracle.Management.Omo;
using System.Windows.Forms;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// This abstract class defines methods and members that are common to all handlers
  /// </summary>
  internal abstract class OracleProviderBaseCommandHandler
  {
    /// <summary>
    /// The dictionary that holds the command id and the delegate object that creates the corresponding view menu command object
    /// </summary>
    protected Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate> m_vCommandBuilderDictionary;
    /// <summary>
    /// Initialize is a virtual call made from the base constructor, so it runs before any field
    /// initializer or constructor body of the derived class; it must not rely on derived state set
    /// there.
    /// </summary>
    protected OracleProviderBaseCommandHandler()
    {
      Initialize();
    }

    /// <summary>
    /// This method needs to be implemented by all derived classes
    /// </summary>
    public abstract void Initialize();

    #region Data Explorer View command support

    /// <summary>
    /// Gets a command object that is bound to a command id
    /// </summary>
    /// <param name="itemId">The item Id that identifies the item in the hierarchy</param>
    /// <param name="viewHierarchy">Points to the root node in the hierarchy</param>
    /// <param name="command">The command Id of the command</param>
    /// <returns>A view menu command that handles the command Id</returns>
    public virtual OracleProviderViewMenuCommand CreateViewMenuCommand(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
    {
      try
      {
        // A missing command id raises KeyNotFoundException, which sends the request on to the
        // common handler, so each handler only registers its own commands.
        return (m_vCommandBuilderDictionary[command])(itemId, viewHierarchy, command);
      }
      catch(KeyNotFoundException )
      {
        // The common handler gets the same item, hierarchy and command id unchanged.
        return OracleProviderCommonCommandHandler.Instance.CreateViewMenuCommand(itemId, viewHierarchy, command);
      }
    }

    #endregion

    #region Prompt user support

    protected void HandleObjectNotFound(IVsDataViewHierarchy viewHierarchy, int itemId)
    {
      HandleObjectNotFound(viewHierarchy, itemId, true);
    }

    /// <summary>
    /// Nothing is shown and nothing is discarded when the item id no longer has a node.
    /// </summary>
    protected void HandleObjectNotFound(IVsDataViewHierarchy viewHierarchy, int itemId, bool bDiscardItem)
    {
      IVsDataExplorerNode node = viewHierarchy.ExplorerConnection.FindNode(itemId);
      if (null != node)
      {
        IVsDataObjectIdentifier oi = node.Object.Identifier;
        string nodeType = node.Object.Type.Name;
        HandleObjectNotFound(viewHierarchy, oi, nodeType);

        // The node is discarded only after the message, since the identifier and type name are
        // read from the node first.
        if (bDiscardItem)
          viewHierarchy.DiscardItem(itemId);
      }
    }

    protected void HandleObjectNotFound(IVsDataViewHierarchy viewHierarchy, IVsDataObjectIdentifier oi, string nodeType)
    {
      string objectName;
      // The identifier is read as a list of parts; with two or more parts, only the last two are
      // shown, e.g. owner and name.
      int count = ((ICollection<object>)oi).Count;
      switch(count)
      {
        case 0:
          // With no parts, the node type name is the only label left to show.
          objectName = nodeType;
          break;
        case 1:
          objectName = ((IList<object>)oi)[0].ToString();
          break;
        default:
          // For parts {"DB", "SCOTT", "EMP_T"} this gives "SCOTT.EMP_T".
          objectName = string.Format("{0}.{1}", ((IList<object>)oi)[count - 2], ((IList<object>)oi)[count - 1]);
          break;
      }

      // The second argument reads as "type@connection", e.g. "UserDefinedType@MyConn".
      DisplayObjecNotExistsMsg(nodeType + "@" + viewHierarchy.ExplorerConnection.DisplayName, objectName);
    }

    protected virtual void DisplayObjecNotExistsMsg(string connectionAndObjType, string objectName)
    {
      OracleProviderUtilities.VSGPkg.ShowMessageBox(
                                          OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                          string.Format(
                                                OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists),
                                                objectName,
                                                connectionAndObjType
                                                       ),
                                          0,
                                          OracleVSGMsgBoxBtns.Ok,
                                          OracleVSGMsgBoxBtn.Ok,
                                          OracleVSGMsgBoxIcon.Warning
                                        );
    }

    /// <summary>
    /// Tells the user when the database object behind a command no longer exists and, when called
    /// from a refresh, offers to remove its node from the hierarchy.
    /// Returns false when the caller should not go on with the object.
    /// </summary>
    protected bool OnObjectDeletedPromptUser(OracleProviderViewMenuCommand command, OmoObject omoObject, OracleUILConnCtx connCtx, string objTypenameFromSE, string objName, bool bCallFromRefresh)
    {
      // Cancel is the default, so a path that never shows the dialog never removes the node.
      OracleVSGMsgBoxBtn vDialogResult = OracleVSGMsgBoxBtn.Cancel;

      //do not undertake anything if running in scripts mode
      if(false == OracleUILGlobal.UILContext.CanPrompt)
        return true;

      //for xml schema , take the full url from the omo objects as the objname in hierarchy have been changed to file name only
      if(omoObject != null && omoObject.DatabaseObjectType == TypeOfDatabaseObject.XmlSchema)
        objName = ((XMLSchema)omoObject).FullQualifiedURL;

      // Built as type@connection, the same way the node-based overload builds its message.
      string connAndObjType = objTypenameFromSE + "@" + connCtx.UILConn.Name;

      try
      {
        // A null object or one still in NEW state means the database object was not found.
        if(omoObject == null || omoObject.State == ObjectState.NotInDatabase) // If the omo object is null illustrates that the db object does not exist anymore
        {
          if(bCallFromRefresh)
          {
            vDialogResult = OracleProviderUtilities.VSGPkg.ShowMessageBox(
                                             OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                             string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDisplayObjectDeleted), objName, connAndObjType),
                                             0,
                                             OracleVSGMsgBoxBtns.YesNoCancel,
                                             OracleVSGMsgBoxBtn.Cancel,
                                             OracleVSGMsgBoxIcon.Query
                                           );
          }
          else
          {
            // Outside a refresh the user is only told, and the node is left in place.
            DisplayObjecNotExistsMsg(connAndObjType, objName);
            return false;
          }

          // Only Yes removes the node; No and Cancel both keep it and still return false.
          if(vDialogResult.DialogResult == DialogResult.Yes)
            command.ViewHierarchy.DiscardItem(command.ItemId);

          return false;
        }
      }
      catch(OmoException omoex)
      {
        // Only OBJECT_DELETED is handled here; any other OmoException is rethrown to the caller.
        if(omoex.ErrorCode == OracleOmoErrors.OBJECT_DELETED)
        {
          vDialogResult = OracleVSGMsgBoxBtn.Cancel;
          if(bCallFromRefresh)
          {
            vDialogResult = OracleProviderUtilities.VSGPkg.ShowMessageBox(
                                                OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDisplayObjectDeleted), objName, connAndObjType),
                                                0,
                                                OracleVSGMsgBoxBtns.YesNoCancel,
                                                OracleVSGMsgBoxBtn.Cancel,
                                                OracleVSGMsgBoxIcon.Query
                                              );
          }
          else
          {
            DisplayObjecNotExistsMsg(connAndObjType, objName);
            return false;
          }

          // This path uses the shared node cleanup rather than DiscardItem.
          if(vDialogResult.DialogResult == DialogResult.Yes)
            DoNodeCleanup(command.ViewHierarchy, command.ItemId);

          return false;
        }
        else
          throw;
      }

      // True means the object was found and the caller may go on.
      return true;
    }

    protected void DoNodeCleanup(IVsDataViewHierarchy vwHrchy, int itemid)
    {
      OracleProviderUtilities.DoNodeCleanup(vwHrchy, itemid);
    }
    #endregion
  }
}
