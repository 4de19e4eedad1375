/*
 * Adds an edit command for the attribute nodes of an object type in the data explorer, and opens
 * the owning object type's PL/SQL document when the command runs. Initialize fills the inherited
 * command-builder dictionary with one entry. That entry's delegate wraps OnEditObject in an
 * OracleProviderViewMenuCommand for the clicked item. OnEditObject refreshes the parent node,
 * looks up the object type through a per-owner connection context, and launches the document
 * window with refresh, save and compile event handlers tied to the explorer paths. Missing objects
 * go to the base class's HandleObjectNotFound, and other failures are logged and swallowed.
 */
namespace Oracle.VsDevTools.DDEX2
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Design;
  using System.Windows;
  using EnvDTE;
  using Microsoft.VisualStudio;
  using Microsoft.VisualStudio.Data.Services;
  using Microsoft.VisualStudio.Data.Services.Extensions;
  using Microsoft.VisualStudio.Data.Services.SupportEntities;
  using Microsoft.VisualStudio.Shell.Interop;
  using Oracle.Management.Omo;
  using Oracle.VsDevTools;

  internal class OracleProviderUserDefinedTypeAttributeCommandHandler : OracleProviderBaseCommandHandler
  {
    //  ================================================
    #region Static Initializers

    static OracleProviderUserDefinedTypeAttributeCommandHandler m_vInstance = new OracleProviderUserDefinedTypeAttributeCommandHandler();

    #endregion Static Initializers
    //  ================================================
    #region Public Static Methods

    public static OracleProviderUserDefinedTypeAttributeCommandHandler Instance
    {
      get { return m_vInstance; }
    }
    #endregion Public Static Methods
    //  ================================================
    #region Constructors

    public OracleProviderUserDefinedTypeAttributeCommandHandler() : base()
    {
    }

    #endregion Constructors
    //  ================================================
    #region Protected Methods

    public override void Initialize()
    {
      // Each call builds a new dictionary and drops any earlier entries, so only the entry added
      // here is kept; Dictionary.Add would throw if the same CommandID were added twice.
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
      //Edit Object Type Attribute
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 81), new OracleProviderViewMenuCommandBuilderDelegate(
        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnEditObject));
        }
      ));

    }

    /// <summary>
    /// Nothing escapes this method: both catch blocks log, and the finally block writes the exit
    /// trace even after the early return for a missing type.
    /// </summary>
    private void OnEditObject(OracleProviderViewMenuCommand command)
    {
      string strMethodName = "OracleProviderUserDefinedTypeAttributeCommandHandler.OnEditObject";
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching PL/SQL editor for object type ", 0, null);
        IVsDataExplorerConnection vsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport vsDataConnSupport = vsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        OracleProviderUtilities.DisplayStatementTracing(vsDataConnSupport.UILConnection.Name);
        IVsDataExplorerNode vsDataExplorerObjTypeNode = vsDataExplorerConnection.FindNode(command.ItemId);
        IVsDataObjectIdentifier vsDataIdentifier = vsDataExplorerObjTypeNode.Object.Identifier;
        // The clicked node's identifier holds the owner at index 0 and the type name at index 1; a
        // part that is not a string becomes null through the as cast.
        string strObjTypeName = ((IList<object>)vsDataIdentifier)[1] as string;
        string strOwner = ((IList<object>)vsDataIdentifier)[0] as string;

        // The parent's identifier and type name are read before the refresh below, so the
        // not-found path can report against them.
        IVsDataObjectIdentifier vsDataParentIdentifier = vsDataExplorerObjTypeNode.Parent.Object.Identifier;
        string parentNodeType = vsDataExplorerObjTypeNode.Parent.Object.Type.Name;
        vsDataExplorerObjTypeNode.Parent.Refresh(true);
        //If the current node is stale when the user right clicks on it and selects "Edit", this edit command will show the stale node.
        //So first refresh parent node which will make the current node to be not stale and then user can re-click the same menu item again
        OracleUILConnCtx uilConnCtx = vsDataConnSupport.GetOracleUILConnectionCtx(strOwner);
        ObjectType objType = uilConnCtx.GetObjectType(strObjTypeName, strOwner);
        if (objType == null || objType.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error - Cannot launch PL/SQL editor for object type: {0}.{1}. Object type does not exist in the database", strOwner, strObjTypeName), 0, null);
          HandleObjectNotFound(command.ViewHierarchy, vsDataParentIdentifier, parentNodeType);
          return;
        }
        if (!objType.IsInitialized) objType.Initialize();

        // Paths are taken one level above the clicked node: the grandparent is passed as the
        // parent path and the parent as the object type path, whereas the body handler uses the
        // node itself.
        string strParentNodePath = vsDataExplorerObjTypeNode.Parent.Parent.FullName;
        string strObjectTypeNodePath = vsDataExplorerObjTypeNode.Parent.FullName;
        //Create command handler instance
        OracleProviderRefreshObjectEventCommandHandler refreshEventHandler
          = new OracleProviderRefreshObjectEventCommandHandler(vsDataExplorerConnection, strParentNodePath, strObjectTypeNodePath);
        OracleUILMethodDoc docObjectType = OracleUILMethodDoc.LaunchDocWindow(objType, uilConnCtx, null, false, false, refreshEventHandler);

        // LaunchDocWindow can return null, so save and compile handlers are attached only to a
        // real document, both with the value 56.
        if (docObjectType != null)
        {
          OracleProviderSaveObjectEventCommandHandler saveEventHandler = new OracleProviderSaveObjectEventCommandHandler(vsDataExplorerConnection, strParentNodePath, strObjectTypeNodePath);
          saveEventHandler.AttachEventHandler(docObjectType, 56);

          OracleProviderCompileObjectEventCommandHandler compileEventHandler = new OracleProviderCompileObjectEventCommandHandler(vsDataExplorerConnection, strParentNodePath, strObjectTypeNodePath);
          compileEventHandler.AttachEventHandler(docObjectType, 56);
        }
      }
      catch (OmoException omoEx)
      {
        OracleSVCDbg.WriteLine(omoEx);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type no longer exists in the database", 0, omoEx);
        // Only deletion or not-exists error codes lead to HandleObjectNotFound, here keyed by the
        // item id; any other Omo error is logged only.
        if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching PL/SQL editor for object type", 0, ex);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching PL/SQL editor for object type", 0, null);
      }
    }
    
    #endregion Protected Methods
  }
}
