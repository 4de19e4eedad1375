/*
 * Registers the Server Explorer commands shown on a functions node and runs them. Initialize fills
 * m_vCommandBuilderDictionary with builder delegates keyed by CommandID, and each builder wraps
 * this class's handlers into an OracleProviderViewMenuCommand for the clicked item. The PL/SQL
 * path runs the method dialog, then inserts or refreshes the function's node in the hierarchy. It
 * then opens the editor with refresh, save and compile handlers that are bound to that node's full
 * names. The .NET path runs the deployment wizard on the node's connection, and a status handler
 * enables that command only for connections whose role is Default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Design;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.PropertyPage;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// The Command Handler for DDEX sub-nodes
  /// 
  /// Commands handled:
  ///  Create
  ///  Create .NET Function
  /// </summary>
  class OracleProviderFunctionsCommandHandler : OracleProviderBaseCommandHandler
  {
    #region Fields

    /// <summary>
    /// Created once when the type is loaded and returned by Instance; the public constructor still
    /// lets callers make other instances.
    /// </summary>
    private static OracleProviderFunctionsCommandHandler m_vInstance = new OracleProviderFunctionsCommandHandler();
    #endregion Fields

    #region Properties

    /// <summary>
    /// Get the singleton instance of this class
    /// </summary>
    public static OracleProviderFunctionsCommandHandler Instance
    {
      get { return m_vInstance; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public OracleProviderFunctionsCommandHandler()
    {

    }

    #endregion Constructors

    #region Methods and Handlers

    /// <summary>
    /// Intialize the Command Handler
    /// </summary>
    public override void Initialize()
    {
      // Each call builds a new dictionary, so calling Initialize again drops earlier registrations
      // instead of adding them twice.
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
      // Command 25 gets only an execute handler, with no status handler.
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 25),
                  new OracleProviderViewMenuCommandBuilderDelegate
                  (
                    delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                    {
                      return new OracleProviderViewMenuCommand(itemId,
                      viewHierarchy,
                      command,
                      new OracleProviderCommandHandler(OnCreatePlSqlFunction));
                    }
                  ));
      // For command 32 the stored delegate is the version builder's CreateViewMenuCommand, which
      // receives the inner lambda together with "10.2.0.0.0" and null. The lambda passes
      // OnUpdateCommandStatus as the status handler, followed by OnCreateDotNetFunction as the
      // execute handler.
      m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, 32),
                  new OracleProviderViewMenuCommandBuilderDelegate
                  (
                    new OracleProviderViewCommandVersionBuilder
                    (
                      delegate(int itemId, IVsDataViewHierarchy viewHierarchy, CommandID command)
                      {
                        return new OracleProviderViewMenuCommand(itemId,
                        viewHierarchy,
                        command,
                        new OracleProviderCommandHandler(OnUpdateCommandStatus),
                        new OracleProviderCommandHandler(OnCreateDotNetFunction));
                      },
                      "10.2.0.0.0",
                      null
                    ).CreateViewMenuCommand
                  ));
    }

    /// <summary>
    /// a Handler for handling creat commands.
    /// </summary>
    /// <param name="command">the menu command.</param>
    private void OnCreatePlSqlFunction(OracleProviderViewMenuCommand command)
    {
      // Used as the source tag for every activity-log entry this method writes.
      string msgId = "OracleProviderFunctionsCommandHandler.OnCreatePlSqlFunction";

      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, msgId,
       "Begin launching function designer to create a new PL/SQL function");
        /// 
        /// get OracleUILConnCtx from context or get the exisiting one.
        /// 
        IVsDataExplorerConnection conn = command.ViewHierarchy.ExplorerConnection;
        // If the service is not an OracleProviderConnectionSupport, cs is null and the next line
        // throws; the catch below then logs the exception and shows its message.
        OracleProviderConnectionSupport cs = conn.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                  OracleProviderConnectionSupport;

        OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);

        // getting the schema name from connection node
        String schemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(conn, command.ItemId);
        // The schema comes from the node the command was invoked on, so the dialog context is
        // scoped to that owner.
        OracleUILConnCtx connCtx = cs.GetOracleUILConnectionCtx(schemaName);


        OracleUILMethodDialog vMethodDialog = new OracleUILMethodDialog(connCtx, true);
        vMethodDialog.Run();

        Function function = vMethodDialog.Function;
        // A node is added only when the dialog returned a function that already exists in the
        // database; a cancelled or unsaved function adds nothing.
        if ((function != null) && (function.State == ObjectState.InDatabase))
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, msgId,
        String.Format("Adding the function node {0}.{1} to Server Explorer",
        function.OwnerSchemaName, function.Name));

          /// 
          /// insert the function node.
          /// 
          object[] keyValues = new object[] { function.OwnerSchemaName, function.Name };
          // The child is matched on its (owner, name) key pair; -1 means that no such child exists
          // yet.
          int nodeId = OracleProviderDataExplorerConnectionUtilities.FindChild(conn, command.ItemId, keyValues);
          IVsDataExplorerNode objNode = null;

          if (nodeId == -1)
          {
            // A new item id is allocated first; if InsertItem returns false or throws, objNode
            // stays null and the fallback below is used.
            nodeId = command.ViewHierarchy.CreateNewItem();

            try
            {
              if (!command.ViewHierarchy.InsertItem(command.ItemId, "Function", nodeId, keyValues))
              {
                objNode = null;
              }
              else
              {
                objNode = conn.FindNode(nodeId);
                objNode.Select();
              }
            }
            catch (Exception e)
            {
              OracleUILGlobal.WriteToVsActivityLog
              (OracleVSTraceMsgType.EXCEPTION, msgId,
              "Exception occurred while inserting function node", e);
              objNode = null;
            }
          }
          else
          {
            // If the node already exists, it is refreshed so that it reflects the new definition,
            // and then it is selected.
            objNode = conn.FindNode(nodeId);
            objNode.Refresh();
            objNode.Select();
          }

          string parentNodeFullName;
          string thisNodeFullName;
          // Without a node, the invoked node becomes the parent and the child name is null. For
          // example, a failed insert under a functions folder gives parentNodeFullName = that
          // folder's full name and thisNodeFullName = null.
          if (objNode != null)
          {
            parentNodeFullName = objNode.Parent.FullName;
            thisNodeFullName = objNode.FullName;
          }
          else
          {
            objNode = conn.FindNode(command.ItemId);
            parentNodeFullName = objNode.FullName;
            thisNodeFullName = null;
          }

          // This handler goes to the editor window so that refreshes made there reach the same
          // pair of node names.
          OracleProviderRefreshObjectEventCommandHandler vCmdRefresh =
                new OracleProviderRefreshObjectEventCommandHandler(conn, parentNodeFullName, thisNodeFullName);

          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, msgId,
        String.Format("Launching the editor with the function : {0}.{1}", function.OwnerSchemaName,
        function.Name));

          // LaunchDocWindow can return null, and in that case no save or compile handlers are
          // attached.
          OracleUILMethodDoc objDoc = OracleUILMethodDoc.LaunchDocWindow(function, connCtx,
            null, false, false, vCmdRefresh);

          // attach handler to save obj node upon saving after create
          if (objDoc != null)
          {
            OracleProviderSaveObjectEventCommandHandler vCmdSave = new
              OracleProviderSaveObjectEventCommandHandler(conn, parentNodeFullName, thisNodeFullName);
            // The save and compile handlers get the same node names and the same argument, so
            // saving and compiling both update the same node.
            vCmdSave.AttachEventHandler(objDoc, 40);

            OracleProviderCompileObjectEventCommandHandler vCmdCompile = new
              OracleProviderCompileObjectEventCommandHandler(conn, parentNodeFullName, thisNodeFullName);
            vCmdCompile.AttachEventHandler(objDoc, 40);
          }
        }

      }
      catch (System.Exception e)
      {
        // UserCancel exceptions end the command silently. Any other exception is written to debug
        // output and the activity log, and then shown to the user.
        OracleIntEx ex = e as OracleIntEx;
        if (ex == null || ex.ExType != OracleIntExType.UserCancel)
        {
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            msgId,
            "Exception when launching function designer to create a new PL/SQL function",
            e);
          OracleProviderUtilities.VSGPkg.ShowMessageBox
            (OracleUILGlobal.UILContext.MessageBoxTitle,
            e.Message,
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      finally
      {
        // Runs on success, on cancel and on failure, so every entry log line is paired with an
        // exit line.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
          msgId,
          "End launching function designer to create a new PL/SQL function");

      }
    }

    /// <summary>
    /// a Handler for handling .Net function creation commands.
    /// </summary>
    /// <param name="command">the menu command.</param>
    private void OnCreateDotNetFunction(OracleProviderViewMenuCommand command)
    {
      string msgId = "OracleProviderFunctionsCommandHandler.OnCreateDotNetFunction";

      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
       msgId,
       "Begin launching .NET Deployment wizard to create a new .NET function");
        /// 
        /// get OracleUILConnCtx from context or get the exisiting one.
        /// 
        IVsDataExplorerConnection conn = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport cs = conn.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                  OracleProviderConnectionSupport;

        OracleProviderUtilities.DisplayStatementTracing(cs.UILConnection.Name);

        // The wizard takes the connection from the clicked node, so its connection page is
        // skipped.
        OracleUILCLRWizard wizard = new OracleUILCLRWizard();
        wizard.Conn = cs.UILConnection;
        ((OracleUIVCLRWizard)wizard.UIVDialog).SkipConnectionPage = true;
        wizard.Run();
      }
      catch (System.Exception e)
      {
        OracleIntEx ex = e as OracleIntEx;
        if (ex == null || ex.ExType != OracleIntExType.UserCancel)
        {
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
            msgId,
            "Exception when launching .NET Deployment wizard to create a new .NET function",
            e);
          OracleProviderUtilities.VSGPkg.ShowMessageBox
            (OracleUILGlobal.UILContext.MessageBoxTitle,
            e.Message,
            0,
            OracleVSGMsgBoxBtns.Ok,
            OracleVSGMsgBoxBtn.Ok,
            OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
          msgId,
          "End launching .NET Deployment wizard to create a new .NET function");

      }
    }

    /// <summary>
    /// This is the status handler for the .NET function command; it sets Enabled from the
    /// connection's role.
    /// </summary>
    private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
    {
      IVsDataExplorerConnection conn = command.ViewHierarchy.ExplorerConnection;
      conn.FindNode(command.ItemId);
      OracleProviderConnectionSupport cs = conn.Connection.GetService(typeof(IVsDataConnectionSupport)) as
                OracleProviderConnectionSupport;

      // Only ID 32 is checked, and that is the only command built with this status handler.
      if (command.CommandID.ID == 32)
      {
        // Any role other than DBAPrivilegeType.Default disables the command.
        if (cs.UILConnection.OmoConn.Role != Oracle.Management.Omo.DBAPrivilegeType.Default)
          command.Enabled = false;
        else
          command.Enabled = true;
      }
    }

    #endregion Methods and Hanlders
  }
}
