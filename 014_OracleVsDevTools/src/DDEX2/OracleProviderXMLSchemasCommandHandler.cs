using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Handles the following server explorer object node commands:
  ///   o XML Schemas >> Create XML Schema
  /// </summary>
  internal class OracleProviderXMLSchemasCommandHandler : OracleProviderBaseCommandHandler
  {
    // =========================================================================
    // Fields
    // =========================================================================
    private static OracleProviderXMLSchemasCommandHandler m_vInstance =
      new OracleProviderXMLSchemasCommandHandler();

    // =========================================================================
    // Properties
    // =========================================================================
    public static OracleProviderXMLSchemasCommandHandler Instance
    {
      get
      {
        return m_vInstance;
      }
    }

    // =========================================================================
    // Constructors
    // =========================================================================
    /// <summary>
    /// The default constructor.
    /// </summary>
    public OracleProviderXMLSchemasCommandHandler()
    {
    }

    // =========================================================================
    // Methods
    // =========================================================================
    /// <summary>
    /// Initializes the command handler and builds a command builder
    /// dictionary.
    /// </summary>
    public override void Initialize()
    {
      m_vCommandBuilderDictionary =
        new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

      // Command 22 of the command set maps to the create-XML-schema handler. Each lookup builds a
      // new menu command bound to the invoked item and hierarchy.
      m_vCommandBuilderDictionary.Add(
        new CommandID(OracleRESSat.guidCmdSet, 22),
        delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
        {
          return new OracleProviderViewMenuCommand(
            itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCreateXMLSchema));
        }
        );
    }

    // =========================================================================
    //  Command handler
    // =========================================================================
    /// <summary>
    /// Handles the invoke for the create XML schema command.
    /// </summary>
    /// <param name="command">
    /// The view menu command handling the command.
    /// </param>
    private void OnCreateXMLSchema(OracleProviderViewMenuCommand command)
    {
      // Every activity-log entry from this handler is tagged with this method name.
      string wzSourceMethod = "OracleProviderXMLSchemasCommandHandler.OnCreateXMLSchema";

      try
      {
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.METHOD_ENTRY, wzSourceMethod,
          "Begin launching Oracle XML Schema designer to create a new XML Schema", 0, null);

        // first get the information about the node the command was invoked on
        IVsDataExplorerConnection connection = command.ViewHierarchy.ExplorerConnection;
        // The service must be this provider's connection support. Otherwise the as-cast yields
        // null and the calls that follow fail.
        OracleProviderConnectionSupport provConn =
          ((System.IServiceProvider)connection.Connection).GetService(
          typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        OracleProviderUtilities.DisplayStatementTracing(provConn.UILConnection.Name);

        // The dialog's connection context is scoped to the owner schema of the node the command
        // was invoked on.
        string wzOwnerSchemaName =
          OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(connection, command.ItemId);

        // prepare to call the XML schema dialog
        OracleUILConnCtx uilConnCtx = provConn.GetOracleUILConnectionCtx(wzOwnerSchemaName);

        OracleUILXMLSchemaDialog schemaDialog = new OracleUILXMLSchemaDialog(uilConnCtx);

        // invoke the dialog and let user create a new schema
        schemaDialog.Run();

        // if a schema was created, add an explorer node for it
        OracleObjectIdentifier objId = schemaDialog.XMLSchema;

        // A node is added only for a non-null identifier in the Unchanged state. Any other state
        // leaves the explorer as it is.
        if (objId != null && objId.State == Management.Omo.ObjectState.Unchanged)
        {
          string wzXMLSchemaName = objId.Name;
          // The owner is re-read from the result, so the node is keyed by the owner reported for
          // the created schema, not the clicked node's owner.
          wzOwnerSchemaName = objId.OwnerSchemaName;
          OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.INFO, wzSourceMethod,
            String.Format("Adding the xml schema node {0}.{1} to Server Explorer", wzOwnerSchemaName, wzXMLSchemaName),
            0, null);

          // The parts are ordered owner then name. FindChild and InsertItem both receive this same
          // array.
          object[] objIdParts = new object[] { wzOwnerSchemaName, wzXMLSchemaName };

          int schemaItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(
            connection, command.ItemId, objIdParts);

          // -1 means no child with these parts exists under the invoked node, so a new item is
          // created and inserted.
          if (schemaItemId == -1)
          {
            schemaItemId = command.ViewHierarchy.CreateNewItem();

            // insert item in hierarchy 
            try
            {
              // The new node is selected only when insertion succeeds. An insert failure is only
              // logged, because the schema already exists in the database.
              if (command.ViewHierarchy.InsertItem(command.ItemId, "XMLSchema", schemaItemId, objIdParts))
              {
                // select the newly inserted node
                IVsDataExplorerNode newNode = connection.FindNode(schemaItemId);
                newNode.Select();
              }
            }
            catch (Exception ex)
            {
              OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.EXCEPTION, wzSourceMethod, "exception occurred while " +
                "inserting XML schema node to hierarchy", 0, ex);
            }
          }
          else
          {
            // a node already exists so refresh it and select it.
            IVsDataExplorerNode node = connection.FindNode(schemaItemId);
            // An existing node is refreshed first so its children reflect the new schema before it
            // is selected.
            node.Refresh();
            node.Select();
          }
        }
      }
      catch (Exception exception)
      {
        // don't show a message box if cancel was chosen
        if ((!(exception is OracleIntEx)) ||
          ((exception as OracleIntEx).ExType != OracleIntExType.UserCancel))
        {
          // Log all exceptions
          OracleSVCDbg.WriteLine(exception);
          OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.EXCEPTION, wzSourceMethod, "Exception when launching Oracle " +
            "XML Schema designer to create a new XML Schema", 0, exception);

          // Shows the raw exception message with a single OK button. A user cancel never reaches
          // this.
          OracleProviderUtilities.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle, exception.Message,
            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      finally
      {
        // Exit is logged in finally, so every entry record gets a matching exit, even after an
        // error or a cancel.
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.METHOD_EXIT, wzSourceMethod,
          "End launching Oracle XML Schema designer to create a new XML Schema", 0, null);
      }
    }
  }
}
