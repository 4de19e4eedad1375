/*
 * Handles the data-explorer menu commands that create user-defined types: object types, varray
 * types and nested table types. The base constructor calls Initialize, which maps each command ID
 * to a builder; the base CreateViewMenuCommand looks up that builder and returns a menu command
 * whose callback is one of the handlers below. Each handler runs a designer dialog for the schema
 * that owns the selected node. If the dialog leaves an object that exists in the database, the
 * handler finds or inserts the matching child node, refreshes and selects it, and opens a document
 * window. Save, compile and refresh handlers are attached to that window, keyed by the parent and
 * node full names, so later edits update the hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.VsDevTools.DDEX2;
using System.Windows.Forms;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderUserDefinedTypesCommandHandler : OracleProviderBaseCommandHandler
  {
    /// <summary>
    /// IDs within OracleRESSat.guidCmdSet that key the builder dictionary; each must differ from
    /// the others, because Dictionary.Add throws on a duplicate CommandID (equal guid and ID).
    /// </summary>
    private const int CmdAddObjectType = 84;
    private const int CmdAddVarrayType = 82;
    private const int CmdAddNestedTableType = 83;

    /// <summary>
    /// Action IDs passed to AttachEventHandler: the body ID is used only for a type body's document
    /// window, and the other ID is used for object and collection type windows.
    /// </summary>
    private const int ObjectTypeSaveActionId = 56;
    private const int ObjectTypeBodySaveActionId = 57;

    /// <summary>
    /// Created when the type is initialized, so its dictionary is built once through the base
    /// constructor; the public constructor still lets callers make further instances, each with its
    /// own dictionary.
    /// </summary>
    private static OracleProviderUserDefinedTypesCommandHandler m_vInstance = new OracleProviderUserDefinedTypesCommandHandler();

    public static OracleProviderUserDefinedTypesCommandHandler Instance
    {
      get { return m_vInstance; }
    }

    public OracleProviderUserDefinedTypesCommandHandler()
    { }
    #region Overriden methods

    /// <summary>
    /// Runs from the base constructor before any constructor body of this class, so it may rely
    /// only on constants and statics, not on instance state set later; it replaces the dictionary
    /// wholesale.
    /// </summary>
    public override void Initialize()
    {
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
      m_vCommandBuilderDictionary.Add(
        new CommandID(
                      OracleRESSat.guidCmdSet,
                      CmdAddObjectType
                     ),
        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          // Each lookup through the base class builds a new command object bound to this
          // instance's handler; the selected item ID and hierarchy travel with it into the
          // handler.
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCreateObjectType);
        }
        );

      m_vCommandBuilderDictionary.Add(
        new CommandID(
                      OracleRESSat.guidCmdSet,
                      CmdAddVarrayType
                     ),
        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCreateVarrayType);
        }
        );

      m_vCommandBuilderDictionary.Add(
        new CommandID(
                      OracleRESSat.guidCmdSet,
                      CmdAddNestedTableType
                     ),
        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCreateNestedTableType);
        }
        );
    }
    #endregion

    #region Command Handler

    /// <summary>
    /// Runs the object type designer, then mirrors the result in the hierarchy. When the dialog
    /// also produced a type body, the body gets a node and the document window; otherwise the type
    /// itself does.
    /// </summary>
    private void OnCreateObjectType(OracleProviderViewMenuCommand command)
    {
      string sLabel = "OraclepProviderUserDefinedTypesCommandHandler.OnCreateObjectType";
      try
      {
        //write trace info
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sLabel, 
                                             "Begin launching object type designer to create a new object type", 0, null);

        IVsDataExplorerConnection expConn = command.ViewHierarchy.ExplorerConnection;
        // The as cast gives null for any other service type; the next line then throws, and the
        // outer catch logs and shows it.
        OracleProviderConnectionSupport connSupport = (expConn.Connection).GetService(
                                                                                          typeof(IVsDataConnectionSupport)
                                                                                         ) as OracleProviderConnectionSupport;
        //Also check the environment variable setting for statment tracing
        OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

        // The schema of the node that owns the selected item picks the connection context, so the
        // designer creates the type in that schema.
        String sSchemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(expConn, command.ItemId);
        OracleUILConnCtx cUILCtx = connSupport.GetOracleUILConnectionCtx(sSchemaName);
        OracleUILObjectTypeDialog cUDialog = new OracleUILObjectTypeDialog(cUILCtx);        
        cUDialog.Run();

        // A null object or one not in the database means nothing was created, so the hierarchy is
        // left as it is.
        if(null != cUDialog.EnclosedOmoObject && cUDialog.EnclosedOmoObject.State == ObjectState.InDatabase)
        {
          string sOracleObjName = cUDialog.EnclosedOmoObject.Name;
          string sOracleObjOwner = cUDialog.EnclosedOmoObject.OwnerSchemaName;

          // Owner then name; the same order is used both to search for an existing child and to
          // insert a new one.
          object[] objIds = { sOracleObjOwner, sOracleObjName };

          // Returns -1 when no child of the selected item matches, which leads to inserting a new
          // node.
          int iHierUDTypeNodeID = OracleProviderDataExplorerConnectionUtilities.FindChild(expConn, command.ItemId, objIds);
		      //in case this is null, or This is the case of creating an object type for example having type NEW_OBJ_TYPE1, and then not saving it.
      	  //When the dialog is launched again to create an object type again with the same name NEW_OBJ_TYPE1,
          //find child is able to find a child because the prev one is not saved, and as well, the enclosed object is NULL.
          //Protection needed for this scenario.
          IVsDataExplorerNode udtNode = null;

          if(-1 == iHierUDTypeNodeID)
          {
            // The new item ID stays in iHierUDTypeNodeID even if the insert fails, and the body
            // insert below uses it as its parent.
            iHierUDTypeNodeID = command.ViewHierarchy.CreateNewItem();
            try
            {
              // A false return or an exception both leave udtNode null, so later steps fall back
              // to null names instead of stopping.
              if(!command.ViewHierarchy.InsertItem(command.ItemId, "UserDefinedType", iHierUDTypeNodeID, objIds))
              {
                udtNode = null;
              }
              else
              {
                udtNode = expConn.FindNode(iHierUDTypeNodeID);
                udtNode.Select();
              }
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sLabel, "exception occurred while inserting UDT node to hierarchy", 0, ex);
                udtNode = null;
            }
          }
          //refresh the node. Below call only delimits the UDT and does not really load it. Load is done when node is expanded
          else
          {
            udtNode = expConn.FindNode(iHierUDTypeNodeID);
            // The node already exists, so refreshing it picks up the saved definition and
            // selecting it opens its document view.
            udtNode.Refresh();

            //select the node so that omodocview is opened
            udtNode.Select();
          }

          IVsDataExplorerNode objTypeBodyNode = null;
          // A body is present only when the designer produced one alongside the type.
          if(null != cUDialog.EnclosedOmoObjectTypeBody)
          {
            object[] objIds2 = { cUDialog.EnclosedOmoObjectTypeBody.OwnerSchemaName, cUDialog.EnclosedOmoObjectTypeBody.Name };
            //find if it already there
            int bodyItemId;
            // Without a type node there is no parent to search under, so the body is always
            // inserted as new.
            if(null != udtNode)
              bodyItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(expConn, udtNode.ItemId, objIds2);
            else
              bodyItemId = -1;

            if(-1 == bodyItemId)
            {
              bodyItemId = command.ViewHierarchy.CreateNewItem();
              try
              {
                // A failed insert leaves objTypeBodyNode null; the type node is already in place,
                // so the code goes on to open the window.
                if(command.ViewHierarchy.InsertItem(iHierUDTypeNodeID, "UserDefinedTypeBody", bodyItemId, objIds2))
                {
                  objTypeBodyNode = expConn.FindNode(bodyItemId);
                  objTypeBodyNode.Select();
                }
              }
              catch (Exception ex)
              {
                  OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sLabel, "exception occurred while inserting UDT body node to hierarchy", 0, ex);
                  //do not do anything else as UDT is already in hierarchy
                  objTypeBodyNode = null;
              }
            }
            else
            {
              objTypeBodyNode = expConn.FindNode(bodyItemId);
              objTypeBodyNode.Refresh();

              //select the node so that omodocview is opened
              objTypeBodyNode.Select();
            }

            //now launch the method doc dialog . Since enclosed omobject is method doc need to cast explicitly
            //Bug 12362064 - EXCEPTION WHEN RUNNING OBJECT TYPE BODY DESIGNER ON TOP OF OBJECT TYPE DESIGNER
            string udtOwnerName, udtName;
            if (objTypeBodyNode != null)
            {
                // The body node's parent is the type node, so these names point the event handlers
                // at the body and its type.
                udtOwnerName = objTypeBodyNode.Parent.FullName;
                udtName = objTypeBodyNode.FullName;
            }
            else
            {
                // With no body node, the handlers get null names.
                udtOwnerName = null;
                udtName = null;
            }

            OracleProviderRefreshObjectEventCommandHandler refreshHandler = new OracleProviderRefreshObjectEventCommandHandler(expConn, udtOwnerName, udtName);
            
            // The body, not the type, is opened; a null return means no window opened, and then no
            // handlers are attached.
            OracleUILMethodDoc methodDoc = OracleUILMethodDoc.LaunchDocWindow(cUDialog.EnclosedOmoObjectTypeBody, 
                                                                                    cUILCtx,
                                                                                    null,
                                                                                    false,
                                                                                    false,
                                                                                    refreshHandler);

            //bug#5574720 on successful save (compile only would not be saved in repository and hence not to refresh the hierarchy node)
            if(null != methodDoc)
            {
                OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(expConn, udtOwnerName, udtName);
                // Save and compile handlers share the body action ID, so either event refreshes
                // the same node.
                saveHandler.AttachEventHandler(methodDoc, ObjectTypeBodySaveActionId);
                OracleProviderCompileObjectEventCommandHandler handler = new OracleProviderCompileObjectEventCommandHandler(expConn, udtOwnerName, udtName);
                handler.AttachEventHandler(methodDoc, ObjectTypeBodySaveActionId);
            }
          }
          else
          {
            //Bug 12362064 - EXCEPTION WHEN RUNNING OBJECT TYPE BODY DESIGNER ON TOP OF OBJECT TYPE DESIGNER
            string udtOwnerName, udtName;
            if (udtNode != null)
            {
                // The type node's parent is the item the command ran on, so the names locate the
                // new type under it.
                udtOwnerName = udtNode.Parent.FullName;
                udtName = udtNode.FullName;
            }
            else
            {
                udtOwnerName = null;
                udtName = null;
            }           

            OracleProviderRefreshObjectEventCommandHandler refreshHandler = new OracleProviderRefreshObjectEventCommandHandler(expConn, udtOwnerName, udtName);

            // The as cast passes null if the enclosed object is not an ObjectType.
            OracleUILMethodDoc methodDoc = OracleUILMethodDoc.LaunchDocWindow(cUDialog.EnclosedOmoObject as ObjectType,
                                                                                    cUILCtx,
                                                                                    null,
                                                                                    false,
                                                                                    false,
                                                                                    refreshHandler);
            if(null != methodDoc)
            {
                OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(expConn, udtOwnerName, udtName);
                saveHandler.AttachEventHandler(methodDoc, ObjectTypeSaveActionId);
                OracleProviderCompileObjectEventCommandHandler handler = new OracleProviderCompileObjectEventCommandHandler(expConn, udtOwnerName, udtName);
                handler.AttachEventHandler(methodDoc, ObjectTypeSaveActionId);
            }
          }
        }
      }
      catch(Exception e)
      {
        // A user-cancel exception ends the command silently; any other exception goes to the debug
        // output and the activity log and is shown in a message box.
        OracleIntEx cOraEx = e as OracleIntEx;
        //GUI will throw this exception to cancel the add call.
        //We don't have to show any message then.
        if(null == cOraEx || cOraEx.ExType != OracleIntExType.UserCancel)
        {
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sLabel,
                                               "Exception when launching object type designer to create a new object type",
                                               0, e);
          OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message,
                                                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                        OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      finally
      {
        //write trace info
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sLabel,
                                             "End launching object type designer to create a new object type", 0, null);
      }

    }

    /// <summary>
    /// Thin wrappers that only choose which collection kind the shared designer builds.
    /// </summary>
    private void OnCreateVarrayType(OracleProviderViewMenuCommand command)
    {
      OnCreateCollectionType(command, CollType.Varray);
    }

    private void OnCreateNestedTableType(OracleProviderViewMenuCommand command)
    {
      OnCreateCollectionType(command, CollType.NestedTable);
    }

    /// <summary>
    /// Follows the same steps as OnCreateObjectType, except that a failed insert throws, the parent
    /// name comes from the selected item, and the type is read again from the database before the
    /// window opens.
    /// </summary>
    private void OnCreateCollectionType(OracleProviderViewMenuCommand command, CollType collTypeToCreate)
    {
      string sLabel = "OracleProviderUserDefinedTypesCommandHandler.OnCreateCollectionType";
      try
      {
        //write trace into the VS activity log
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sLabel, 
                                             "Begin launching designer to create a new varray/nestedtable type", 0, null);

        IVsDataExplorerConnection expConn = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport connSupport = (expConn.Connection).GetService(
                                                                                          typeof(IVsDataConnectionSupport)
                                                                                         ) as OracleProviderConnectionSupport;
        //Also check the environment variable setting for statment tracing
        OracleProviderUtilities.DisplayStatementTracing(connSupport.UILConnection.Name);

        String sSchemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(expConn, command.ItemId);
        OracleUILConnCtx cUILCtx = connSupport.GetOracleUILConnectionCtx(sSchemaName);
        // The collection kind chosen by the wrapper fixes what the dialog creates.
        OracleUILCollectionTypeDialog cUDialog = new OracleUILCollectionTypeDialog(cUILCtx, collTypeToCreate);
        cUDialog.Run();

        if(null != cUDialog.EnclosedOmoObject && cUDialog.EnclosedOmoObject.State == ObjectState.InDatabase)
        {
          string sOracleObjName = cUDialog.EnclosedOmoObject.Name;
          string sOracleObjOwner = cUDialog.EnclosedOmoObject.OwnerSchemaName;
          string parentFullName = null;
          string nodeFullName = null;

          object[] objIds = { sOracleObjOwner, sOracleObjName };

          int varrayItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(expConn, command.ItemId, objIds);
          //refresh only in the case when the child hierarchy is found. Below call only delimits the node and does not really load it
          //will be fetched when the user opens the expand item in hierarchy
          IVsDataExplorerNode varrayTypeNode;
          // FindChild returned -1, so no node exists for this owner and name yet.
          if(-1 == varrayItemId)
          {
            varrayItemId = command.ViewHierarchy.CreateNewItem();
            // Unlike the object type path, a failed insert aborts with an exception, which the
            // catch below reports to the user.
            if(!command.ViewHierarchy.InsertItem(command.ItemId, "UserDefinedType", varrayItemId, objIds))
              throw new Exception(string.Format("Could not insert the {0} collection Type into the hierarchy!",sOracleObjName));

            varrayTypeNode = expConn.FindNode(varrayItemId);
            varrayTypeNode.Select();
          }
          else
          {
            varrayTypeNode = expConn.FindNode(varrayItemId);
            // An existing node is refreshed before it is selected, so its document view shows the
            // saved type.
            varrayTypeNode.Refresh();
            varrayTypeNode.Select();
          }
            
          // Bug 12362064 - EXCEPTION WHEN RUNNING OBJECT TYPE BODY DESIGNER ON TOP OF OBJECT TYPE DESIGNER 
          IVsDataExplorerNode parentNode = expConn.FindNode(command.ItemId);
          // The parent name is read from the selected item, which is the node the new type was
          // inserted under.
          parentFullName = parentNode.FullName;
          nodeFullName = varrayTypeNode.FullName ;

          // The type is read again by name and owner through the connection context rather than
          // taken from the dialog, and that copy is what the document window edits.
          OmoObject omoColTypeObj = cUILCtx.GetUserDefinedType(sOracleObjName, sOracleObjOwner);
		      OracleProviderRefreshObjectEventCommandHandler refreshHandler = new OracleProviderRefreshObjectEventCommandHandler(expConn, parentFullName, nodeFullName);
          // A null return means no window opened, and then no save or compile handlers are
          // attached.
          OracleUILMethodDoc methodDoc = OracleUILMethodDoc.LaunchDocWindow(omoColTypeObj, 
                                                                                  cUILCtx,
                                                                                  null,
                                                                                  false,
                                                                                  false,
                                                                                  refreshHandler);
        
          //bud#5574720 on successful save (compile only would not be saved in repository and hence not to refresh the hierarchy node)
          if(null != methodDoc)
          {
            OracleProviderSaveObjectEventCommandHandler saveHandler = new OracleProviderSaveObjectEventCommandHandler(expConn, parentFullName, nodeFullName);
            // Collection types share the object type action ID for both save and compile events.
            saveHandler.AttachEventHandler(methodDoc, ObjectTypeSaveActionId);
            OracleProviderCompileObjectEventCommandHandler handler = new OracleProviderCompileObjectEventCommandHandler(expConn, parentFullName, nodeFullName);
            handler.AttachEventHandler(methodDoc, ObjectTypeSaveActionId);
          }
        }
      }
      catch(Exception e)
      {
        // As in OnCreateObjectType, only a user-cancel exception is swallowed without a message;
        // every other exception is logged and shown.
        OracleIntEx cOraEx = e as OracleIntEx;
        //GUI will throw this exception to cancel the add call.
        //We don't have to show any message then.
        if(null == cOraEx || cOraEx.ExType != OracleIntExType.UserCancel)
        {
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sLabel,
                                               "Exception when launching designer to create a new varray/nestedtable type", 0, e);
          OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message,
                                                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                        OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      finally
      {
        //write trace into the VS activity log
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sLabel,
                                             "End launching designer to create a new varray/nestedtable type", 0, null);
      }
      
    }
    #endregion
  }
}
