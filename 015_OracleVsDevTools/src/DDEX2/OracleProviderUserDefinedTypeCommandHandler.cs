/*
 * Handles the context-menu commands for user-defined types in the Server Explorer data view:
 * editing object and collection types, editing or generating an object type body, compiling,
 * compiling for debug, and launching the custom class wizard. Initialize fills a dictionary that
 * maps each CommandID to a builder delegate, and each builder produces a menu command that pairs
 * OnUpdateCommandStatus, which sets visibility and enablement, with one action handler. Most
 * action handlers follow the same path: find the explorer node from the command's item ID, read
 * schema and name from its identifier, and get a connection context for that schema. They then
 * load the type through the management object layer, report a missing object through
 * HandleObjectNotFound, and open an editor document, compile, or run the wizard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using System.Windows.Forms;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Registers its command builders in Initialize and serves both object types and collection
  /// (VARRAY or nested table) types, telling them apart by the node's "TypeCode" property.
  /// </summary>
  internal class OracleProviderUserDefinedTypeCommandHandler : OracleProviderBaseCommandHandler
  {
    // Command identifiers
    private const int cmdIDEdit = 3;
    /// <summary>
    /// Each ID is combined with OracleRESSat.guidCmdSet to form a CommandID key in Initialize, so
    /// the values must stay distinct because Dictionary.Add throws on a duplicate key;
    /// OnUpdateCommandStatus matches the same values.
    /// </summary>
    private const int cmdIDEditObject = 81;
    private const int cmdIDEditObjectBody = 79;
    private const int cmdIDCompile = 35;
    private const int cmdIDCompileDebug = 61;
    private const int cmdIDGenerateCustomClass = 78;

    // STATIC MEMBERS
    static OracleProviderUserDefinedTypeCommandHandler m_vInstance = new OracleProviderUserDefinedTypeCommandHandler();

    /// <summary>
    /// Shared instance created when the type is first initialized; Initialize still has to be
    /// called on it before its builder dictionary holds anything.
    /// </summary>
    public static OracleProviderUserDefinedTypeCommandHandler Instance { get { return m_vInstance; } }

    /// <summary>
    /// The constructor is public and empty, so Instance is not the only possible instance, and a
    /// new one has no builders until Initialize runs.
    /// </summary>
    public OracleProviderUserDefinedTypeCommandHandler()
    {
    }

    // Register Command Builders.
    public override void Initialize()
    {
      // A new dictionary replaces any earlier one, so calling Initialize again drops the previous
      // registrations instead of failing on duplicate keys.
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

      // Register an anonymous command handler for the Edit command.
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, cmdIDEdit),
          (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
          {
            // Each builder is called with the item ID, view hierarchy and command, and returns a
            // menu command whose status callback is OnUpdateCommandStatus and whose execute
            // callback is the handler for that ID.
            return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                new OracleProviderCommandHandler(OnUpdateCommandStatus), new OracleProviderCommandHandler(OnEditUDT));
          });

      // Register an anonymous command handler for the Edit command.
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, cmdIDEditObject),
          (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
          {
            // Edit Object opens the object type directly, while the plain Edit command above goes
            // through OnEditUDT and picks object or collection editing from the TypeCode.
            return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                new OracleProviderCommandHandler(OnUpdateCommandStatus), new OracleProviderCommandHandler(OnEditObject));
          });


      // Register an anonymous command handler for the Edit Object Type Body command.
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, cmdIDEditObjectBody),
          (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
          {
            // Edit Object Body may open an existing body or generate a new one; see
            // OnEditObjectBody.
            return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                new OracleProviderCommandHandler(OnUpdateCommandStatus), new OracleProviderCommandHandler(OnEditObjectBody));
          });

      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, cmdIDCompile),
          (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
          {
            // Compile and Compile Debug share CompileNode and differ only in the compile type they
            // pass.
            return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                new OracleProviderCommandHandler(OnUpdateCommandStatus), new OracleProviderCommandHandler(OnCompile));
          });


      // Register an anonymous command handler for the Compile Debug command.
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, cmdIDCompileDebug),
          new OracleProviderViewCommandVersionBuilder((int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
          {
            // Unlike the other entries, this lambda is handed to an
            // OracleProviderViewCommandVersionBuilder together with "9.2.0.0.0" and null, and the
            // stored builder is that object's CreateViewMenuCommand, so creation of this command
            // goes through it rather than directly through the lambda.
            return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
                new OracleProviderCommandHandler(OnUpdateCommandStatus), new OracleProviderCommandHandler(OnCompileDebug));
          }, "9.2.0.0.0", null).CreateViewMenuCommand);

      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, cmdIDGenerateCustomClass),
      (int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command) =>
      {
        // Generate Custom Class runs the class generation wizard for the selected type.
        return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command,
            new OracleProviderCommandHandler(OnUpdateCommandStatus), new OracleProviderCommandHandler(OnGenerateCustomClass));
      });
    }

    // Handle Edit UDT command.
    private void OnEditUDT(OracleProviderViewMenuCommand command)
    {
      // Dispatcher for the plain Edit command; it reads the node's TypeCode and forwards to the
      // object or collection editor.
      IVsDataExplorerConnection oVsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
      IVsDataExplorerNode oVsDataExplorerNode = oVsDataExplorerConnection.FindNode(command.ItemId);
      string sTypeName;

      // The `as` cast yields null if the property is missing or not a string.
      sTypeName = oVsDataExplorerNode.Object.Properties["TypeCode"] as string;

      // Only a case-insensitive match on "OBJECT" opens the object editor; any other value,
      // including null (string.Compare ranks null before "OBJECT", so the result is nonzero), is
      // treated as a collection type.
      if (string.Compare("OBJECT", sTypeName, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        OnEditObject(command);
      }
      else
      {
        OnEditCollection(command);
      }
    }

    // Handle Edit Collection command. 
    private void OnEditCollection(OracleProviderViewMenuCommand command)
    {
      // Opens the PL/SQL editor for a VARRAY or nested table type and attaches save and compile
      // event handlers to the new document; entry and exit are logged to the activity log.
      const string sMethodName = "OracleProviderUserDefinedTypeCommandHandler.OnEditCollection";
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sMethodName, "Begin launching PL/SQL editor for varray/nested table type");
        IVsDataExplorerConnection oVsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        // The connection support service is cast with `as`, and its UILConnection name drives
        // statement tracing before any database work.
        OracleProviderConnectionSupport oOracleProviderConnectionSupport = oVsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        OracleProviderUtilities.DisplayStatementTracing(oOracleProviderConnectionSupport.UILConnection.Name);
        IVsDataExplorerNode oVsDataExplorerNode = oVsDataExplorerConnection.FindNode(command.ItemId);
        IVsDataObjectIdentifier oVsDataObjectIdentifier = oVsDataExplorerNode.Object.Identifier;
        // The node identifier holds the schema at index 0 and the object name at index 1; the same
        // layout is read in every handler below.
        string sObjName = oVsDataObjectIdentifier[1] as string;
        string sSchemaName = oVsDataObjectIdentifier[0] as string;
        string sUDTCollType = oVsDataExplorerNode.Object.Type.Name;

        // The identifier and type name are captured before this refresh, so HandleObjectNotFound
        // can still be given the node's original identity if the type has since been dropped.
        oVsDataExplorerNode.Refresh(true);

        // The connection context is requested per schema, so the type is loaded from the schema
        // that owns the node.
        OracleUILConnCtx oOracleUILConnectionCtx = oOracleProviderConnectionSupport.GetOracleUILConnectionCtx(sSchemaName);

        // Load collection type
        CollectionType oCollectionType = oOracleUILConnectionCtx.GetCollectionType(sObjName, sSchemaName);
        // A null result or a NotInDatabase state both count as a deleted type: the error is
        // logged, the explorer is told the object is gone, and no editor opens.
        if (null == oCollectionType || oCollectionType.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName, string.Format("Error launching PL/SQL editor for varray/nested table type: {0}.{1}", sSchemaName, sObjName));
          HandleObjectNotFound(command.ViewHierarchy, oVsDataObjectIdentifier, sUDTCollType);
          return;
        }

        // Initialize loads the type's details only when they are not already loaded, so the editor
        // receives a fully populated object.
        if (!oCollectionType.IsInitialized)
          oCollectionType.Initialize();

        // Parent and node full names let the refresh, save and compile handlers find the explorer
        // nodes to update after the document acts.
        string sOwnerNodeFullName = oVsDataExplorerNode.Parent.FullName;
        string sNodeFullName = oVsDataExplorerNode.FullName;

        // The refresh handler is passed into LaunchDocWindow itself, while the save and compile
        // handlers are attached only after a document is returned.
        OracleProviderRefreshObjectEventCommandHandler oRefreshObjectEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(oVsDataExplorerConnection, sOwnerNodeFullName, sNodeFullName);

        // The two false flags differ from the generated-body path in OnEditObjectBody, which
        // passes true for the second one; a null result means no document was opened and no
        // handlers are attached.
        OracleUILMethodDoc oDoc = OracleUILMethodDoc.LaunchDocWindow(oCollectionType, oOracleUILConnectionCtx, null, false, false, oRefreshObjectEventCommandHandler);
        if (null != oDoc)
        {
          // Both handlers are tagged UserDefinedTypeType so the node refresh they trigger treats
          // the document as a type rather than a type body.
          OracleProviderSaveObjectEventCommandHandler oSaveObjectEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(oVsDataExplorerConnection, sOwnerNodeFullName, sNodeFullName);
          oSaveObjectEventCommandHandler.AttachEventHandler(oDoc, (int)OracleProviderObjectTypes.UserDefinedTypeType);

          OracleProviderCompileObjectEventCommandHandler oCompileObjectEventCommandHandler = new OracleProviderCompileObjectEventCommandHandler(oVsDataExplorerConnection, sOwnerNodeFullName, sNodeFullName);
          oCompileObjectEventCommandHandler.AttachEventHandler(oDoc, (int)OracleProviderObjectTypes.UserDefinedTypeType);
        }
      }
      catch (OmoException oOmoExc)
      {
        OracleSVCDbg.WriteLine(oOmoExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Collection type no longer exists in the database", 0, oOmoExc);
        // Only a deleted-object error code, or one that IsObjectNotExistsError recognises, leads
        // to the explorer being told the node is gone; any other OmoException is only logged.
        if (OracleOmoErrors.OBJECT_DELETED == oOmoExc.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oOmoExc.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception oExc)
      {
        // Any other failure is logged and swallowed, so the command never raises an exception to
        // the shell.
        OracleSVCDbg.WriteLine(oExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Exception when launching PL/SQL editor for varray/nested table type", 0, oExc);
      }
      finally
      {
        // The finally block writes the exit log on every path, including the early return for a
        // missing type.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sMethodName, "End launching PL/SQL editor for varray/nested table type");
      }
    }

    // Handle Edit Object command. 
    private void OnEditObject(OracleProviderViewMenuCommand command)
    {
      // Same flow as OnEditCollection but loads the type with GetObjectType, for TypeCode OBJECT
      // nodes and the Edit Object command.
      const string sMethodName = "OracleProviderUserDefinedTypeCommandHandler.OnEditObject";
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sMethodName, "Begin launching PL/SQL editor for object type");
        IVsDataExplorerConnection oVsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport oOracleProviderConnectionSupport = oVsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        OracleProviderUtilities.DisplayStatementTracing(oOracleProviderConnectionSupport.UILConnection.Name);
        IVsDataExplorerNode oVsDataExplorerNode = oVsDataExplorerConnection.FindNode(command.ItemId);
        IVsDataObjectIdentifier oVsDataObjectIdentifier = oVsDataExplorerNode.Object.Identifier;
        string sObjName = oVsDataObjectIdentifier[1] as string;
        string sSchemaName = oVsDataObjectIdentifier[0] as string;
        string sUDTObjectType = oVsDataExplorerNode.Object.Type.Name;

        oVsDataExplorerNode.Refresh(true);

        OracleUILConnCtx oOracleUILConnectionCtx = oOracleProviderConnectionSupport.GetOracleUILConnectionCtx(sSchemaName);

        // Load object type
        Management.Omo.ObjectType pObjectType = oOracleUILConnectionCtx.GetObjectType(sObjName, sSchemaName);
        // A missing or NotInDatabase object type is reported using the identifier and type name
        // read before the refresh.
        if (null == pObjectType || pObjectType.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName, string.Format("Error - Cannot launching PL/SQL editor for object type: {0}.{1}. Object type does not exist in the database", sSchemaName, sObjName));
          HandleObjectNotFound(command.ViewHierarchy, oVsDataObjectIdentifier, sUDTObjectType);
          return;
        }

        if (!pObjectType.IsInitialized)
          pObjectType.Initialize();

        string sOwnerNodeFullName = oVsDataExplorerNode.Parent.FullName;
        string sNodeFullName = oVsDataExplorerNode.FullName;

        OracleProviderRefreshObjectEventCommandHandler oRefreshObjectEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(oVsDataExplorerConnection, sOwnerNodeFullName, sNodeFullName);

        // The object type spec is opened with the same flags and handlers as a collection type.
        OracleUILMethodDoc oDoc = OracleUILMethodDoc.LaunchDocWindow(pObjectType, oOracleUILConnectionCtx, null, false, false, oRefreshObjectEventCommandHandler);
        if (null != oDoc)
        {
          OracleProviderSaveObjectEventCommandHandler oSaveObjectEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(oVsDataExplorerConnection, sOwnerNodeFullName, sNodeFullName);
          oSaveObjectEventCommandHandler.AttachEventHandler(oDoc, (int)OracleProviderObjectTypes.UserDefinedTypeType);

          OracleProviderCompileObjectEventCommandHandler oCompileObjectEventCommandHandler = new OracleProviderCompileObjectEventCommandHandler(oVsDataExplorerConnection, sOwnerNodeFullName, sNodeFullName);
          oCompileObjectEventCommandHandler.AttachEventHandler(oDoc, (int)OracleProviderObjectTypes.UserDefinedTypeType);
        }
      }
      catch (OmoException oOmoExc)
      {
        OracleSVCDbg.WriteLine(oOmoExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Object type no longer exists in the database", 0, oOmoExc);
        if (OracleOmoErrors.OBJECT_DELETED == oOmoExc.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oOmoExc.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception oExc)
      {
        OracleSVCDbg.WriteLine(oExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Exception when launching PL/SQL editor for object type", 0, oExc);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sMethodName, "End launching PL/SQL editor for object type");
      }
    }

    // Handle Edit Object Body command. 
    private void OnEditObjectBody(OracleProviderViewMenuCommand command)
    {
      // Opens the body of an object type. It reuses an existing body, reports a missing body when
      // invoked from a body node, or, when invoked from the type node with no body in the
      // database, generates a new body from the type's method declarations. Save and compile
      // handlers are tagged UserDefinedTypeBodyType.
      const string sMethodName = "OracleProviderUserDefinedTypeCommandHandler.OnEditObjectBody";
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sMethodName, "Begin launching PL/SQL editor with object type body for object type");
        IVsDataExplorerConnection oVsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport oOracleProviderConnectionSupport = oVsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        OracleProviderUtilities.DisplayStatementTracing(oOracleProviderConnectionSupport.UILConnection.Name);
        IVsDataExplorerNode oVsDataExplorerNode = oVsDataExplorerConnection.FindNode(command.ItemId);
        IVsDataObjectIdentifier oVsDataObjectIdentifier = oVsDataExplorerNode.Object.Identifier;
        string sObjName = oVsDataObjectIdentifier[1] as string;
        string sSchemaName = oVsDataObjectIdentifier[0] as string;
        string sUDTObjectType = oVsDataExplorerNode.Object.Type.Name;

        // The body child node is looked up under the command's node with the same schema and name
        // pair, e.g. { "HR", "ADDRESS_T" }; it is null when no such child exists, typically when
        // the command runs on the type node itself.
        object[] aryIdentifier = new object[] { sSchemaName, sObjName };
        IVsDataExplorerNode oBodyNode = OracleProviderDataExplorerConnectionUtilities.FindChildNode(oVsDataExplorerConnection, command.ItemId, aryIdentifier);
        IVsDataObjectIdentifier oBodyVsDataObjectIdentifier = null;
        string sBodyUDTObjectType = null;
        // The body node's identifier and type name are captured before the refresh below, for use
        // if the body later turns out to be missing.
        if (null != oBodyNode)
        {
          oBodyVsDataObjectIdentifier = oBodyNode.Object.Identifier;
          sBodyUDTObjectType = oBodyNode.Object.Type.Name;
        }

        // The refresh comes after the child lookup, so oBodyNode refers to the node as it existed
        // before the refresh.
        oVsDataExplorerNode.Refresh(true);

        OracleUILConnCtx oOracleUILConnectionCtx = oOracleProviderConnectionSupport.GetOracleUILConnectionCtx(sSchemaName);

        // Load object type
        Management.Omo.ObjectType pObjectType = oOracleUILConnectionCtx.GetObjectType(sObjName, sSchemaName);

        if (null == pObjectType || pObjectType.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName, string.Format("Error - Cannot launching PL/SQL editor with object type body for object type: {0}.{1}. Object type does not exist in the database", sSchemaName, sObjName));
          HandleObjectNotFound(command.ViewHierarchy, oVsDataObjectIdentifier, sUDTObjectType);
          return;
        }

        if (!pObjectType.IsInitialized)
        {
          pObjectType.Initialize();
        }

        // A null Body means the database holds no body for this type.
        ObjectTypeBody pObjectTypeBody = pObjectType.Body;
        if (null == pObjectTypeBody)
        {
          //
          // If command is executed at body node and there is no such body exist, 
          // notify user object does not exist.
          //
          if (null != oBodyVsDataObjectIdentifier)
          {
            // Reached only when a body node was found in the explorer but the database has no
            // body, so that body node is reported as missing instead of a new body being
            // generated.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName, string.Format("Error - Cannot launching PL/SQL editor with object type body for object type: {0}.{1}. Object type body does not exist in the database", sSchemaName, sObjName));
            HandleObjectNotFound(command.ViewHierarchy, oBodyVsDataObjectIdentifier, sBodyUDTObjectType);
            return;
          }

          if (!pObjectType.IsInitialized)
            pObjectType.Initialize();

          // With no methods there is nothing to implement, so a critical message box is shown and
          // no body is generated.
          if (pObjectType.Methods.Count <= 0)
          {
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), OracleSVCRes.GetString(OracleRESStr.MsgTypeBodyCannotGenerate),
              (uint)UIntPtr.Zero, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            return;
          }

          //
          // If command is executed at object node and there is no body, generate a new body for user. 
          //
          pObjectTypeBody = new ObjectTypeBody(pObjectType.Parent as Schema);
          // Owner and name are wrapped in double quotes to keep their case in the generated SQL,
          // e.g. owner HR and name ADDRESS_T become "HR" and "ADDRESS_T".
          pObjectTypeBody.OwnerSchemaName = string.Format("\"{0}\"", pObjectType.OwnerSchemaName);
          pObjectTypeBody.Name = string.Format("\"{0}\"", pObjectType.Name);
          // The body source is built from the type's create SQL, including the schema name, and
          // then the leading CREATE is removed so the editor holds text that can be edited before
          // saving.
          pObjectTypeBody.SourceText = OracleUILHelper.RemoveCreateFromText(pObjectTypeBody.GetCreateSQL(pObjectType, OracleUILConn.AppendSchemaName), TypeOfDatabaseObject.ObjectTypeBody);

          // The new body has no explorer node yet, so the type node's full name is passed as the
          // owner and the node name is null for all three handlers.
          string sNodeFullName = oVsDataExplorerNode.FullName;

          OracleProviderRefreshObjectEventCommandHandler oRefreshObjectEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(oVsDataExplorerConnection, sNodeFullName, null);

          // The second flag is true only on this path, where the document holds a body that does
          // not yet exist in the database.
          OracleUILMethodDoc oDoc = OracleUILMethodDoc.LaunchDocWindow(pObjectTypeBody, oOracleUILConnectionCtx, null, false, true, oRefreshObjectEventCommandHandler);
          if (null != oDoc)
          {
            OracleProviderSaveObjectEventCommandHandler oSaveObjectEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(oVsDataExplorerConnection, sNodeFullName, null);
            oSaveObjectEventCommandHandler.AttachEventHandler(oDoc, (int)OracleProviderObjectTypes.UserDefinedTypeBodyType);

            OracleProviderCompileObjectEventCommandHandler oCompileObjectEventCommandHandler = new OracleProviderCompileObjectEventCommandHandler(oVsDataExplorerConnection, sNodeFullName, null);
            oCompileObjectEventCommandHandler.AttachEventHandler(oDoc, (int)OracleProviderObjectTypes.UserDefinedTypeBodyType);
          }
        }
        else
        {
          // An existing body is initialized only if its details are not loaded yet.
          if (!pObjectTypeBody.IsInitialized)
          {
            pObjectTypeBody.Initialize();
          }

          string sOwnerNodeFullName;
          string sNodeFullName;
          // If a body node exists, its parent and its own full name are used; otherwise the type
          // node is the owner and the node name is null, as on the generated-body path.
          if (null != oBodyNode)
          {
            sOwnerNodeFullName = oBodyNode.Parent.FullName;
            sNodeFullName = oBodyNode.FullName;
          }
          else
          {
            sOwnerNodeFullName = oVsDataExplorerNode.FullName;
            sNodeFullName = null;
          }
          OracleProviderRefreshObjectEventCommandHandler oRefreshObjectEventCommandHandler = new OracleProviderRefreshObjectEventCommandHandler(oVsDataExplorerConnection, sOwnerNodeFullName, sNodeFullName);

          // The null is cast to OracleUILConnChildNodeBase, which selects that overload of
          // LaunchDocWindow.
          OracleUILMethodDoc oDoc = OracleUILMethodDoc.LaunchDocWindow(pObjectTypeBody, oOracleUILConnectionCtx, (OracleUILConnChildNodeBase)null, false, false, oRefreshObjectEventCommandHandler);
          if (null != oDoc)
          {
            OracleProviderSaveObjectEventCommandHandler oSaveObjectEventCommandHandler = new OracleProviderSaveObjectEventCommandHandler(oVsDataExplorerConnection, sOwnerNodeFullName, sNodeFullName);
            oSaveObjectEventCommandHandler.AttachEventHandler(oDoc, (int)OracleProviderObjectTypes.UserDefinedTypeBodyType);

            OracleProviderCompileObjectEventCommandHandler oCompileObjectEventCommandHandler = new OracleProviderCompileObjectEventCommandHandler(oVsDataExplorerConnection, sOwnerNodeFullName, sNodeFullName);
            oCompileObjectEventCommandHandler.AttachEventHandler(oDoc, (int)OracleProviderObjectTypes.UserDefinedTypeBodyType);
          }
        }
      }
      catch (OmoException oOmoExc)
      {
        OracleSVCDbg.WriteLine(oOmoExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Object type no longer exists in the database", 0, oOmoExc);
        if (OracleOmoErrors.OBJECT_DELETED == oOmoExc.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oOmoExc.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception oExc)
      {
        OracleSVCDbg.WriteLine(oExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Exception when launching PL/SQL editor with object type body for object type", 0, oExc);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sMethodName, "End launching PL/SQL editor with object type body for object type");
      }
    }

    // Handle Compile UDT commands
    private void CompileNode(OracleProviderViewMenuCommand command, OracleVSPLSCompileType compileType)
    {
      // Compiles the selected type, or the type and body for an object type, with the given
      // compile type, then refreshes the node if OracleUILMethodDoc.CompileNode returns true.
      // Unlike the edit handlers, it rethrows unexpected exceptions and has no exit logging of its
      // own.
      const string sMethodName = "OracleProviderUserDefinedTypeCommandHandler.CompileNode";
      try
      {
        IVsDataExplorerConnection oVsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport oOracleProviderConnectionSupport = oVsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        OracleProviderUtilities.DisplayStatementTracing(oOracleProviderConnectionSupport.UILConnection.Name);
        IVsDataExplorerNode oVsDataExplorerNode = oVsDataExplorerConnection.FindNode(command.ItemId);
        IVsDataObjectIdentifier oVsDataObjectIdentifier = oVsDataExplorerNode.Object.Identifier;
        string sObjName = oVsDataObjectIdentifier[1] as string;
        string sSchemaName = oVsDataObjectIdentifier[0] as string;
        string sUDTObjectType = oVsDataExplorerNode.Object.Type.Name;

        // The identifier and type name used for missing-object handling are read before this
        // refresh.
        oVsDataExplorerNode.Refresh(true);

        OracleUILConnCtx oOracleUILConnectionCtx = oOracleProviderConnectionSupport.GetOracleUILConnectionCtx(sSchemaName);

        // Load type
        SourceTypeBase pSourceTypeBase = oOracleUILConnectionCtx.GetUserDefinedType(sObjName, sSchemaName);

        // GetUserDefinedType covers both object and collection types; a null or NotInDatabase
        // result is reported as missing and nothing is compiled.
        if (null == pSourceTypeBase || pSourceTypeBase.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName, string.Format("Error when Compiling object type: {0}.{1}. Object type does not exist in the database", sSchemaName, sObjName));
          HandleObjectNotFound(command.ViewHierarchy, oVsDataObjectIdentifier, sUDTObjectType);
          return;
        }

        if (!pSourceTypeBase.IsInitialized)
        {
          pSourceTypeBase.Initialize();
        }

        // Only object types have a separate body, so this pre-save step is skipped for collection
        // types.
        if (TypeOfDatabaseObject.ObjectType == pSourceTypeBase.DatabaseObjectType)
        {
          // Body is not part of UDT node, we need to compile body first if exist.
          ObjectTypeBody objTypeBody = oOracleUILConnectionCtx.GetObjectTypeBody(sObjName, sSchemaName);
          // GetObjectTypeBody returns null when no body exists, and the save step is then skipped.
          if (null != objTypeBody)
          {
            // The document ID ties the body to the connection, and GetDoc returns an open editor
            // for it or null if none is open.
            string sPkgDocID = OracleUILMethodDoc.GetDocId(oOracleUILConnectionCtx.UILConn, objTypeBody);
            OracleUILMethodDoc oDoc = (OracleUILMethodDoc)OracleUILGlobal.GetDoc(sPkgDocID);
            if (null != oDoc)
            {
              try
              {
                // An open body editor with unsaved edits is saved before the compile, so the
                // compile runs against what the user sees.
                if (oDoc.IsDirty)
                {
                  oDoc.OnSave(new OracleUILDocDataSaveArgs(OracleUILDocDataSaveType.Save));
                }
              }
              catch (InvalidOperationException invalidOpExc)
              {
                // A failed save is logged and ignored, and the compile still goes ahead with the
                // body as it is stored in the database.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUDTCommandHandler.CompileNode", string.Format("Exception when Compiling object type: {0}.{1}. Invalid Operation Exception", sSchemaName, sObjName), 0, invalidOpExc);
              }
            }
          }
        }

        // Compile object/body before refresh.
        if (OracleUILMethodDoc.CompileNode(oOracleUILConnectionCtx, pSourceTypeBase, compileType, null))
        {
          // Refresh the node after compiling the object.
          oVsDataExplorerNode.Refresh();
        }
      }
      catch (OmoException oOmoExc)
      {
        OracleSVCDbg.WriteLine(oOmoExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Object type no longer exists in the database", 0, oOmoExc);
        // A deleted or missing object is reported by item ID, and the exception is not rethrown in
        // that case.
        if (OracleOmoErrors.OBJECT_DELETED == oOmoExc.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oOmoExc.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception oExc)
      {
        OracleSVCDbg.WriteLine(oExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Exception when Compiling object type", 0, oExc);
        // Other exceptions are logged and rethrown, so they reach OnCompile or OnCompileDebug and
        // skip their exit log.
        throw oExc;
      }
    }

    /// <summary>
    /// Entry point for the Compile menu command; it wraps CompileNode with entry and exit logging.
    /// </summary>
    internal void OnCompile(OracleProviderViewMenuCommand command)
    {
      const string sMethodName = "OracleProviderUserDefinedTypeCommandHandler.OnCompile";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sMethodName, "Begin compile object type");

      // If CompileNode rethrows, the exit log on the next line is not written.
      CompileNode(command, OracleVSPLSCompileType.Compile);
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sMethodName, "End compile object type");
    }

    /// <summary>
    /// Entry point for the Compile Debug command, which is registered through the version builder
    /// in Initialize.
    /// </summary>
    internal void OnCompileDebug(OracleProviderViewMenuCommand command)
    {
      const string sMethodName = "OracleProviderUserDefinedTypeCommandHandler.OnCompileDebug";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sMethodName, "Begin compile debug object type");

      CompileNode(command, OracleVSPLSCompileType.CompileDebug);
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sMethodName, "End compile debug object type");
    }

    /// <summary>
    /// Launches the class generation wizard for an object or collection type. It first refuses
    /// connections that use the managed provider, then refuses non-instantiable object types, then
    /// handles a missing type, and finally runs the wizard on the initialized type.
    /// </summary>
    private void OnGenerateCustomClass(OracleProviderViewMenuCommand command)
    {
      const string sMethodName = "OracleProviderUserDefinedTypeCommandHandler.OnGenerateCustomClass";
      // The entry log is written before the try, and the exit log is written in finally on every
      // path, including each early return.
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sMethodName, "Begin Launching Oracle Custom Class Wizard for user-defined type"); try
      {
        IVsDataExplorerConnection oVsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport oOracleProviderConnectionSupport = oVsDataExplorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;

        // Check to see if current connection is an "Unmanaged" connection.
        if (OracleProviderUtilities.IsManagedProvider(oOracleProviderConnectionSupport.OracleDbProvider))
        {
          // Despite the nearby comment mentioning "Unmanaged", this branch runs when
          // IsManagedProvider returns true, and it stops the wizard for that connection.
          string sConnectionName = oOracleProviderConnectionSupport.UILConnection.Name;
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName, string.Format("Error - '{0}' is a MELTALIN.NET, Managed Driver Connection. Only a MELTALIN.NET, Unmanaged Driver Connection can be used to generate a custom class for an Oracle User Defined type", sConnectionName));

          // The warning text is built from a resource format with the connection name inserted.
          OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGenCustomClassNoODPMConnection), sConnectionName), (uint)UIntPtr.Zero, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          return;
        }

        OracleProviderUtilities.DisplayStatementTracing(oOracleProviderConnectionSupport.UILConnection.Name);

        // This handler does not refresh the node before loading the type, unlike the edit and
        // compile handlers.
        IVsDataExplorerNode oVsDataExplorerNode = oVsDataExplorerConnection.FindNode(command.ItemId);
        IVsDataObjectIdentifier oVsDataObjectIdentifier = oVsDataExplorerNode.Object.Identifier;
        string sObjName = oVsDataObjectIdentifier[1] as string;
        string sSchemaName = oVsDataObjectIdentifier[0] as string;

        OracleUILConnCtx oOracleUILConnectionCtx = oOracleProviderConnectionSupport.GetOracleUILConnectionCtx(sSchemaName);

        // Load type
        SourceTypeBase pSourceTypeBase = oOracleUILConnectionCtx.GetUserDefinedType(sObjName, sSchemaName);
        // The instantiability check runs only for object types and before the NotInDatabase check,
        // so a non-instantiable type produces this warning even if its state is NotInDatabase.
        if (null != pSourceTypeBase && TypeOfDatabaseObject.ObjectType == pSourceTypeBase.DatabaseObjectType)
        {
          // An object type that is not instantiable cannot be used for a generated class, so a
          // warning is shown and the wizard is not started.
          if (!(pSourceTypeBase as Oracle.Management.Omo.ObjectType).IsInstantiable)
          {
            OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow), OracleSVCRes.GetString(OracleRESStr.MsgNotInstantiable), (uint)UIntPtr.Zero, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
            return;
          }
        }

        // A missing type here is reported by item ID, not with the identifier and type name as the
        // edit handlers do.
        if (null == pSourceTypeBase || pSourceTypeBase.State == ObjectState.NotInDatabase)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, sMethodName, string.Format("Error - Cannot launch Oracle Custom Class Wizard for user-defined type: {0}.{1}. USer-defined type does not exist in the database", sSchemaName, sObjName));
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
          return;
        }

        if (!pSourceTypeBase.IsInitialized)
        {
          pSourceTypeBase.Initialize();
        }

        // The wizard receives the initialized type and the schema's connection context, and Run
        // shows it.
        OracleUILClassGenWizard oClassGenWizard = new OracleUILClassGenWizard(pSourceTypeBase, oOracleUILConnectionCtx);
        oClassGenWizard.Run();
      }
      catch (OmoException oOmoExc)
      {
        OracleSVCDbg.WriteLine(oOmoExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Object Type or Collection type no longer exists in the database", 0, oOmoExc);
        if (OracleOmoErrors.OBJECT_DELETED == oOmoExc.ErrorCode || OracleDatabaseErrors.IsObjectNotExistsError(oOmoExc.ErrorCode))
        {
          HandleObjectNotFound(command.ViewHierarchy, command.ItemId);
        }
      }
      catch (Exception oExc)
      {
        OracleSVCDbg.WriteLine(oExc);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMethodName, "Exception when launching Oracle Custom Class Wizard for user-defined type", 0, oExc);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sMethodName, "End Launching Oracle Custom Class Wizard for user-defined type");
      }
    }

    // Update UDT commands.
    private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
    {
      // Status callback shared by every command this handler builds; it sets Supported, Visible
      // and Enabled from the node's TypeCode and the command ID, and leaves the flags untouched
      // for any combination it does not list.
      IVsDataExplorerConnection oVsDataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
      IVsDataExplorerNode oVsDataExplorerNode = oVsDataExplorerConnection.FindNode(command.ItemId);
      string sTypeName;
      UDTObjectTypeCode oUDTObjectType = UDTObjectTypeCode.UDT_UnknownTC;
      string sOwnerSchema = oVsDataExplorerNode.Parent.Object.Type.Name;

      // A missing or non-string TypeCode yields null, which matches neither branch below and falls
      // to the unknown case.
      sTypeName = oVsDataExplorerNode.Object.Properties["TypeCode"] as string;

      // "OBJECT", "NESTEDTABLE" and "VARRAY" are matched case-insensitively, so "varray" counts as
      // a collection.
      if (string.Compare("OBJECT", sTypeName, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        oUDTObjectType = UDTObjectTypeCode.UDT_ObjectTC;
      }
      else if (string.Compare("NESTEDTABLE", sTypeName, StringComparison.InvariantCultureIgnoreCase) == 0 ||
               string.Compare("VARRAY", sTypeName, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        oUDTObjectType = UDTObjectTypeCode.UDT_CollectionTC;
      }
      else
      {// Should never hit this.
        // Any other type code leaves the unknown value, and the default branch of the switch below
        // handles it.
        oUDTObjectType = UDTObjectTypeCode.UDT_UnknownTC;
      }

      // For an object type, Compile (35) and Generate Custom Class (78) are not listed, so they
      // keep whatever state they already had.
      switch (oUDTObjectType)
      {
        case UDTObjectTypeCode.UDT_ObjectTC:
          switch (command.CommandID.ID)
          {
            // For object types the plain Edit command stays supported and enabled but hidden, so
            // users see Edit Object instead; invoking it still reaches OnEditUDT, which routes to
            // OnEditObject.
            case cmdIDEdit: // Edit
              command.Supported = true;
              command.Visible = false;
              command.Enabled = true;
              break;

            // These IDs, including the literal 80, are shown and enabled for object types.
            case cmdIDEditObject: // Edit Obj Type
            case cmdIDEditObjectBody: // View Obj Type Body
            case 80:
            case cmdIDCompileDebug: // Compile Debug
              command.Supported = true;
              command.Visible = true;
              command.Enabled = true;
              break;

            default:
              break;
          }
          break;

        case UDTObjectTypeCode.UDT_CollectionTC:
          switch (command.CommandID.ID)
          {
            // The object-only commands, including the literal 80 and Compile Debug, are disabled
            // and hidden for collection types, which have no body.
            case cmdIDEditObject: // Edit Coll Type
            case cmdIDEditObjectBody: // Body
            case 80:
            case cmdIDCompileDebug: // Compile Debug
              command.Supported = false;
              command.Visible = false;
              command.Enabled = false;
              break;

            // For collection types the plain Edit command is the visible editing entry, and
            // OnEditUDT routes it to OnEditCollection.
            case cmdIDEdit: // Edit
              command.Supported = true;
              command.Visible = true;
              command.Enabled = true;
              break;

            default:
              break;
          }
          break;

        default:
          // For an unknown type code, the listed IDs keep their current state, and every other ID
          // is marked unsupported, hidden and disabled.
          switch (command.CommandID.ID)
          {
            case cmdIDGenerateCustomClass: // Generate Custom Class
            case cmdIDCompile: // Compile
            case 17:
            case 62:
            case 87:
              break;

            // Edit, Edit Object, Edit Object Body and Compile Debug all land here when the type
            // code is unknown.
            default:
              command.Supported = false;
              command.Visible = false;
              command.Enabled = false;
              break;
          }
          break;
      }
    }
  }
}
