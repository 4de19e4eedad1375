/*
 * Handles the Server Explorer command for the XML Schemas node. Initialize registers command 22 of
 * OracleRESSat.guidCmdSet with a builder that wraps OnCreateXMLSchema in a menu command for the
 * clicked item. The handler gets the connection context for the node's owner schema and runs the
 * XML schema dialog; if the dialog leaves a schema stored in the database, the matching child node
 * is refreshed, or inserted when absent, and selected. Errors other than a user cancel are logged
 * and shown in a message box, and method exit is logged in every case.
 */
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderXMLSchemasCommandHandler : OracleProviderBaseCommandHandler
  {
    private static OracleProviderXMLSchemasCommandHandler m_vInstance = new OracleProviderXMLSchemasCommandHandler();

    public static OracleProviderXMLSchemasCommandHandler Instance
    {
      get
      {
        return m_vInstance;
      }
    }

    public OracleProviderXMLSchemasCommandHandler()
    {
    }

    public override void Initialize()
    {
      // Initialize replaces the dictionary, so any registrations made before it are discarded.
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet,
        22), delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          // The builder runs per item, binding the clicked item id and hierarchy to the menu
          // command that calls OnCreateXMLSchema.
          return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCreateXMLSchema));
        }
      );
    }

    private void OnCreateXMLSchema(OracleProviderViewMenuCommand command)
    {
      string sMessagePrefix = "OracleProviderXMLSchemasCommandHandler.OnCreateXMLSchema";
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, sMessagePrefix,
          "Begin launching Oracle XML Schema designer to create a new XML Schema", 0, null);

        // Expand node and switch context
        //
        IVsDataExplorerConnection explorerConnection = command.ViewHierarchy.ExplorerConnection;

        OracleProviderConnectionSupport connectionSupport =
          explorerConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        string sOwner = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(explorerConnection, command.ItemId);

        // The connection context is chosen by the owner schema of the clicked node, so the dialog
        // works against that schema.
        OracleUILConnCtx uilConnCtx = connectionSupport.GetOracleUILConnectionCtx(sOwner);
        // Get XML Schema template to be opened
        OracleUILXMLSchemaDialog xmlschemaDialog = new OracleUILXMLSchemaDialog(uilConnCtx);
        xmlschemaDialog.Run();

        // start of additional edit flow
        if (null != xmlschemaDialog.XMLSchema && ObjectState.InDatabase == xmlschemaDialog.XMLSchema.State)
        {
          string strXMLSchemaName = xmlschemaDialog.XMLSchema.Name;
          // The owner is re-read from the saved schema, which may differ from the node's owner,
          // and the node identifier is built from it.
          sOwner = xmlschemaDialog.XMLSchema.OwnerSchemaName;

          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, sMessagePrefix,
            string.Format("Adding the xml schema node {0}.{1} to Server Explorer", sOwner, strXMLSchemaName), 0, null);

          object[] vargchildIdentifier = new object[] { sOwner, strXMLSchemaName };
          // The child is looked up by its owner and name identifier; -1 means no such node exists
          // yet.
          int childProviderObject = OracleProviderDataExplorerConnectionUtilities.FindChild(explorerConnection, command.ItemId, vargchildIdentifier);
          IVsDataExplorerNode xmlschemaNode;
          if (childProviderObject == -1)
          {
            // Insert new item to hierarchy node
            //
            childProviderObject = command.ViewHierarchy.CreateNewItem();
            try
            {
              if (command.ViewHierarchy.InsertItem(command.ItemId, "XMLSchema", childProviderObject, vargchildIdentifier))
              {
                xmlschemaNode = explorerConnection.FindNode(childProviderObject);
                xmlschemaNode.Select();
              }
              else
              {
                xmlschemaNode = null;
              }
            }
            catch (Exception e)
            {
              // Insertion failures are only logged; the outer catch never sees them, so no message
              // box appears.
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMessagePrefix,
                "exception occurred while inserting XML schema node to hierarchy", 0, e);
              xmlschemaNode = null;
            }
          }
          else
          {
            xmlschemaNode = explorerConnection.FindNode(childProviderObject);
            // An existing node is refreshed before it is selected.
            xmlschemaNode.Refresh();
            xmlschemaNode.Select();
          }
        }
        // end additional edit flow
      }
      catch (Exception ex)
      {
        OracleIntEx xmlSchemaIntEx = ex as OracleIntEx;

        // A user cancel exits silently; every other exception is traced, logged and shown to the
        // user.
        if (xmlSchemaIntEx == null || xmlSchemaIntEx.ExType != OracleIntExType.UserCancel)
        {
          OracleSVCDbg.WriteLine(ex);
          // also add this exception trace to activity log
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, sMessagePrefix,
            "Exception when launching Oracle XML Schema designer to create a new XML Schema", 0, ex);
          OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, ex.Message,
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, sMessagePrefix,
          "End launching Oracle XML Schema designer to create a new XML Schema", 0, null);
      }
    }
  }
}
