/*
 * Registers four data-explorer commands for an object type body (edit, compile, compile for debug
 * and custom class generation) and implements each one. Initialize maps each CommandID in the
 * OracleRESSat.guidCmdSet group to a builder delegate that wraps the matching handler in an
 * OracleProviderViewMenuCommand. Every handler follows the same path: it resolves the connection
 * support service, reads the owner and type name from the clicked node, refreshes the parent node
 * and loads the object type through a per-owner context. It then checks that both the type and its
 * body exist before acting. OnCompile and OnCompileDebug share CompileNode and differ only in the
 * compile type passed through.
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

  internal class OracleProviderUserDefinedTypeBodyCommandHandler : OracleProviderBaseCommandHandler
  {
    //  ================================================
    #region Static Initializers

    static OracleProviderUserDefinedTypeBodyCommandHandler m_vInstance = new OracleProviderUserDefinedTypeBodyCommandHandler();

    #endregion Static Initializers
    //  ================================================
    #region Public Static Methods

    public static OracleProviderUserDefinedTypeBodyCommandHandler Instance
    {
      // The instance is created when the type is first initialized; the public constructor still
      // allows separate instances.
      get { return m_vInstance; }
    }
    #endregion Public Static Methods
    //  ================================================
    #region Constructors

    public OracleProviderUserDefinedTypeBodyCommandHandler() : base()
    {
    }

    #endregion Constructors
    //  ================================================
    #region Protected Methods

    public override void Initialize()
    {
      // Each call builds a new dictionary and drops earlier entries; the four CommandID values
      // must differ, because Dictionary.Add throws on a duplicate key.
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
      //Edit Object Type Body
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 79), new OracleProviderViewMenuCommandBuilderDelegate(
        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          // The handler method is bound to this instance, and the item id, hierarchy and command
          // for each click travel in the OracleProviderViewMenuCommand it receives.
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnEditObjectBody));
        }
      ));

      //Compile Object Type Body
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 35), new OracleProviderViewMenuCommandBuilderDelegate(
        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnCompile));
        }
      ));

      //Compile Debug Object Type Body
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 61), new OracleProviderViewMenuCommandBuilderDelegate(new OracleProviderViewCommandVersionBuilder(new OracleProviderViewMenuCommandBuilderDelegate(
        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          // This builder is not registered directly. It is wrapped in
          // OracleProviderViewCommandVersionBuilder together with the version string and a null
          // argument, and that object's CreateViewMenuCommand becomes the registered delegate.
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnCompileDebug));
        }
      ), "9.2.0.0.0", null).CreateViewMenuCommand));

      //Launch Custom Class Wizard
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 78), new OracleProviderViewMenuCommandBuilderDelegate(
        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          // The wizard command is registered like the edit and plain compile commands, with no
          // version wrapper.
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(this.OnGenerateCustomClass));
        }
      ));
    }

    /// <summary>
    /// Opens the body of the clicked object type in a PL/SQL document. Two lookups must succeed,
    /// first the type and then its Body: a missing type is reported against the parent node, and a
    /// missing body against the clicked node. Exceptions are logged and not rethrown, and the
    /// finally block writes the exit trace on every path.
    /// </summary>
    private void OnEditObjectBody(OracleProviderViewMenuCommand command)
    {
      string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.OnEditObjectBody";
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin launching PL/SQL editor for object type body", 0, null);
        IVsDataExplorerConnection vsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        // If the service is not an OracleProviderConnectionSupport, the as cast yields null and
        // the next line throws a NullReferenceException, which the general catch logs.
        OracleProviderConnectionSupport vsDataConnSupport = vsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        OracleProviderUtilities.DisplayStatementTracing(vsDataConnSupport.UILConnection.Name);
        IVsDataExplorerNode vsDataExplorerObjTypeNode = vsDataExplorerConnection.FindNode(command.ItemId);
        IVsDataObjectIdentifier vsDataIdentifier = vsDataExplorerObjTypeNode.Object.Identifier;
        // As in the other handlers, index 0 of the identifier is the owner and index 1 is the type
        // name.
        string strObjTypeName = ((IList<object>)vsDataIdentifier)[1] as string;
        string strOwner = ((IList<object>)vsDataIdentifier)[0] as string;

        // The parent identifier, the parent type and this node's type are all read before the
        // refresh, giving HandleObjectNotFound what it needs for either missing case below.
        IVsDataObjectIdentifier vsDataParentIdentifier = vsDataExplorerObjTypeNode.Parent.Object.Identifier;
        string parentNodeType = vsDataExplorerObjTypeNode.Parent.Object.Type.Name;
        string strObjectNodeType = vsDataExplorerObjTypeNode.Object.Type.Name;
        vsDataExplorerObjTypeNode.Parent.Refresh(true);
        //If the current node is stale when the user right clicks on it and selects "Edit", this edit command will show the stale node.
        //So first refresh parent node which will make the current node to be not stale and then user can re-click the same menu item again
        OracleUILConnCtx uilConnCtx = vsDataConnSupport.GetOracleUILConnectionCtx(strOwner);
        // Contexts are requested per owner, so the type is looked up within the schema named at
        // index 0 of the identifier.
        ObjectType objType = uilConnCtx.GetObjectType(strObjTypeName, strOwner);
        if (objType == null || objType.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error - Cannot launch PL/SQL editor with object type body for object type: {0}.{1}. Object type does not exist in the database", strOwner, strObjTypeName), 0, null);
          HandleObjectNotFound(command.ViewHierarchy, vsDataParentIdentifier, parentNodeType);
          return;
        }
        // Initialize runs only when the type is not yet initialized, and Body is read only after
        // this step.
        if (!objType.IsInitialized) objType.Initialize();

        ObjectTypeBody typeBody = objType.Body;
        // A null Body ends the command; the clicked node's own identifier and type are passed to
        // HandleObjectNotFound.
        if (typeBody == null)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error when Editing object type body for object type: {0}.{1}. Object type body does not exist in the database", strOwner, strObjTypeName), 0, null);
          HandleObjectNotFound(command.ViewHierarchy, vsDataIdentifier, strObjectNodeType);
          return;
        }


        // Unlike the attribute handler, the paths start at the clicked node: its parent is the
        // parent path and the node itself is the object type path, shared by all three event
        // handlers.
        string strParentNodePath = vsDataExplorerObjTypeNode.Parent.FullName;
        string strObjectTypeNodePath = vsDataExplorerObjTypeNode.FullName;
        //Create command handler instance
        OracleProviderRefreshObjectEventCommandHandler refreshEventHandler
          = new OracleProviderRefreshObjectEventCommandHandler(vsDataExplorerConnection, strParentNodePath, strObjectTypeNodePath);

        // The body, not the type, is opened; refreshEventHandler goes to LaunchDocWindow itself,
        // while the save and compile handlers are attached afterwards.
        OracleUILMethodDoc docTypeBody = OracleUILMethodDoc.LaunchDocWindow(typeBody, uilConnCtx, null, false, false, refreshEventHandler);

        // Save and compile handlers hook into the document only when LaunchDocWindow returned one;
        // both use 57, where the attribute handler uses 56.
        if (docTypeBody != null)
        {
          OracleProviderSaveObjectEventCommandHandler saveEventHandler = new OracleProviderSaveObjectEventCommandHandler(vsDataExplorerConnection, strParentNodePath, strObjectTypeNodePath);
          saveEventHandler.AttachEventHandler(docTypeBody, 57);

          OracleProviderCompileObjectEventCommandHandler compileEventHandler = new OracleProviderCompileObjectEventCommandHandler(vsDataExplorerConnection, strParentNodePath, strObjectTypeNodePath);
          compileEventHandler.AttachEventHandler(docTypeBody, 57);
        }
      }
      catch (OmoException omoEx)
      {
        // An Omo error with a deletion or not-exists code is passed to HandleObjectNotFound by
        // item id; other Omo errors are only logged.
        OracleSVCDbg.WriteLine(omoEx);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type no longer exists in the database", 0, omoEx);
        if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching PL/SQL editor for object type body", 0, ex);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End launching PL/SQL editor for object type body", 0, null);
      }
    }

    /// <summary>
    /// Shared compile path for OnCompile and OnCompileDebug; compileType is passed straight to
    /// OracleUILMethodDoc.CompileNode. It repeats the lookup and existence checks of
    /// OnEditObjectBody, also initializes the body, and refreshes the clicked node only when the
    /// compile call reports success. It has no finally block.
    /// </summary>
    private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
    {
      string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.CompileNode";
      try
      {
        IVsDataExplorerConnection vsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport vsDataConnSupport = vsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        OracleProviderUtilities.DisplayStatementTracing(vsDataConnSupport.UILConnection.Name);
        IVsDataExplorerNode vsDataExplorerObjTypeNode = vsDataExplorerConnection.FindNode(command.ItemId);
        IVsDataObjectIdentifier vsDataIdentifier = vsDataExplorerObjTypeNode.Object.Identifier;
        string strObjTypeName = ((IList<object>)vsDataIdentifier)[1] as string;
        string strOwner = ((IList<object>)vsDataIdentifier)[0] as string;

        IVsDataObjectIdentifier vsDataParentIdentifier = vsDataExplorerObjTypeNode.Parent.Object.Identifier;
        string parentNodeType = vsDataExplorerObjTypeNode.Parent.Object.Type.Name;
        string strObjectNodeType = vsDataExplorerObjTypeNode.Object.Type.Name;
        // The parent refresh happens before the existence check, so the explorer is refreshed even
        // when the compile then goes ahead.
        vsDataExplorerObjTypeNode.Parent.Refresh(true);
        //If the node is stale when the user right clicks on it and selects "Compile", this command will compile the
        //current node which may actually have been deleted from the database.
        //We will first refresh parent node which will make the current node to be not stale and then user can re-click the same menu item again
        OracleUILConnCtx uilConnCtx = vsDataConnSupport.GetOracleUILConnectionCtx(strOwner);
        ObjectType objType = uilConnCtx.GetObjectType(strObjTypeName, strOwner);
        if (objType == null || objType.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error when Compiling object type body for object type: {0}.{1}. Object type does not exist in the database", strOwner, strObjTypeName), 0, null);
          HandleObjectNotFound(command.ViewHierarchy, vsDataParentIdentifier, parentNodeType);
          return;
        }
        if (!objType.IsInitialized) objType.Initialize();

        ObjectTypeBody typeBody = objType.Body;
        if (typeBody == null)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error when Compiling object type body for object type: {0}.{1}. Object type body does not exist in the database", strOwner, strObjTypeName), 0, null);
          HandleObjectNotFound(command.ViewHierarchy, vsDataIdentifier, strObjectNodeType);
          return;
        }
        // Of the handlers here, only this path initializes the body itself before using it.
        if (!typeBody.IsInitialized) typeBody.Initialize();

        // The boolean result decides the refresh; a false result leaves the node as it is and the
        // method ends without further logging.
        if (OracleUILMethodDoc.CompileNode(uilConnCtx, typeBody, compileType, null))
        {
          //If compile has done successfully then refresh current node
          vsDataExplorerObjTypeNode.Refresh();
        }
      }
      catch (OmoException omoEx)
      {
        OracleSVCDbg.WriteLine(omoEx);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type no longer exists in the database", 0, omoEx);
        // Deleted or not-existing objects are handled by item id; any OmoException is absorbed
        // here, so the caller returns normally and writes its exit trace.
        if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when Compiling object type body", 0, ex);
        // The exception leaves through OnCompile or OnCompileDebug, which do not catch it, so
        // their exit trace is not written.
        throw ex;
      }
    }

    /// <summary>
    /// Entry and exit trace lines bracket the shared CompileNode call with the plain compile type.
    /// </summary>
    internal void OnCompile(OracleProviderViewMenuCommand command)
    {
      string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.OnCompile";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile object type body", 0, null);
      CompileNode(command, OracleVSPLSCompileType.Compile);
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile object type body", 0, null);
    }

    /// <summary>
    /// Same as OnCompile but passes CompileDebug; its command is the one registered through the
    /// version builder.
    /// </summary>
    internal void OnCompileDebug(OracleProviderViewMenuCommand command)
    {
      string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.OnCompileDebug";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin compile debug object type body", 0, null);
      CompileNode(command, OracleVSPLSCompileType.CompileDebug);
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End compile debug object type body", 0, null);
    }


    /// <summary>
    /// Launches the custom class wizard for the clicked type. The entry trace is written outside
    /// the try block. The managed-provider check runs before any node lookup or refresh, so a
    /// managed-driver connection only gets a warning message box and an early return.
    /// </summary>
    private void OnGenerateCustomClass(OracleProviderViewMenuCommand command)
    {
      string strMethodName = "OracleProviderUserDefinedTypeBodyCommandHandler.OnGenerateCustomClass";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, strMethodName, "Begin Launching Oracle Custom Class Wizard for user-defined type", 0, null);
      try
      {
        IVsDataExplorerConnection vsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport vsDataConnSupport = vsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        // The check looks at the connection's provider; the connection name fills both the log
        // text and the message built from resources.
        if (OracleProviderUtilities.IsManagedProvider(vsDataConnSupport.OracleDbProvider))
        {
          string connName = vsDataConnSupport.UILConnection.Name;
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error - '{0}' is a MELTALIN.NET, Managed Driver Connection. Only a MELTALIN.NET, Unmanaged Driver Connection can be used to generate a custom class for an Oracle User Defined type", connName), 0, null);

          OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                                                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGenCustomClassNoODPMConnection), connName),
                                                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          return;
        }

        OracleProviderUtilities.DisplayStatementTracing(vsDataConnSupport.UILConnection.Name);
        IVsDataExplorerNode vsDataExplorerObjTypeNode = vsDataExplorerConnection.FindNode(command.ItemId);
        IVsDataObjectIdentifier vsDataIdentifier = vsDataExplorerObjTypeNode.Object.Identifier;
        string strObjTypeName = ((IList<object>)vsDataIdentifier)[1] as string;
        string strOwner = ((IList<object>)vsDataIdentifier)[0] as string;

        IVsDataObjectIdentifier vsDataParentIdentifier = vsDataExplorerObjTypeNode.Parent.Object.Identifier;
        string parentNodeType = vsDataExplorerObjTypeNode.Parent.Object.Type.Name;
        string strObjectNodeType = vsDataExplorerObjTypeNode.Object.Type.Name;
        vsDataExplorerObjTypeNode.Parent.Refresh(true);
        //If the current node is stale when the user right clicks on it and selects "Edit", this edit command will show the stale node.
        //So first refresh parent node which will make the current node to be not stale and then user can re-click the same menu item again
        OracleUILConnCtx uilConnCtx = vsDataConnSupport.GetOracleUILConnectionCtx(strOwner);
        ObjectType objType = uilConnCtx.GetObjectType(strObjTypeName, strOwner);
        // Same existence rule as the edit and compile handlers: a missing type is reported against
        // the parent node.
        if (objType == null || objType.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error when launching Oracle Custom Class Wizard for object type body: {0}.{1}. Object type does not exist in the database", strOwner, strObjTypeName), 0, null);
          HandleObjectNotFound(command.ViewHierarchy, vsDataParentIdentifier, parentNodeType);
          return;
        }
        if (!objType.IsInitialized) objType.Initialize();

        // The body must exist even though the wizard is given the object type rather than the
        // body.
        ObjectTypeBody typeBody = objType.Body;
        if (typeBody == null)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, strMethodName, string.Format("Error when Compiling object type body for object type: {0}.{1}. Object type body does not exist in the database", strOwner, strObjTypeName), 0, null);
          HandleObjectNotFound(command.ViewHierarchy, vsDataIdentifier, strObjectNodeType);
          return;
        }

        // Run is called directly, so any exception it raises falls into the catch blocks below.
        OracleUILClassGenWizard wizard = new OracleUILClassGenWizard(objType, uilConnCtx);
        wizard.Run();
      }
      catch (OmoException omoEx)
      {
        OracleSVCDbg.WriteLine(omoEx);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Object type body no longer exists in the database", 0, omoEx);
        if (OracleOmoErrors.OBJECT_DELETED == omoEx.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(omoEx.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        // Exceptions other than Omo errors are logged and swallowed, and the finally block writes
        // the exit trace on every path, including the early returns inside the try.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, strMethodName, "Exception when launching Oracle Custom Class Wizard for object type body", 0, null);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, strMethodName, "End Launching Oracle Custom Class Wizard for object type body", 0, null);
      }
    }


    #endregion Protected Methods
  }
}
