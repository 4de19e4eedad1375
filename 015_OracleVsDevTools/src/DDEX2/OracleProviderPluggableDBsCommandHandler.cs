using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.VisualStudio;

namespace Oracle.VsDevTools.DDEX2
{
  // =========================================================================
  //  Command Handler 
  // =========================================================================
  internal class OracleProviderPluggableDBsCommandHandler : OracleProviderBaseCommandHandler
  {
    // ==========================================================================
    //  Object Variable
    // ==========================================================================
    #region Object Variable

    /// <summary>
    /// Used for singleton access to this object.
    /// </summary>
    private static OracleProviderPluggableDBsCommandHandler m_vInstance = new OracleProviderPluggableDBsCommandHandler();

    #endregion

    // ==========================================================================
    //  Properties
    // ==========================================================================
    #region Properties

    public static new OracleProviderPluggableDBsCommandHandler Instance
    {
      get { return m_vInstance; }
    }

    #endregion
    
    // ==========================================================================
    //  Constructor
    // ==========================================================================
    #region Constructor

    public OracleProviderPluggableDBsCommandHandler()
	  {
      
	  }

	  #endregion

    // ==========================================================================
    //  Methods
    // ==========================================================================
    #region Method

    /// <summary>
    /// This method is called to initialize the community Menu on the Server Explorer
    /// for PluggableDBs Node
    /// </summary>
    public override void Initialize()
    {
      // The dictionary is rebuilt on each call, so calling Initialize again replaces any builders
      // registered earlier.
      m_vCommandBuilderDictionary = new Dictionary<System.ComponentModel.Design.CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

      // Add command entry in the local dictionary to handle New Pluggable Database [%]{Alt+I} menu item in clicked menu
      m_vCommandBuilderDictionary.Add(new System.ComponentModel.Design.CommandID(OracleRESSat.guidCmdSet, 141),
                                      delegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, System.ComponentModel.Design.CommandID command)
                                      {
                                        // Command id 141 on the shared command set builds the menu
                                        // command that creates a new pluggable database under the
                                        // clicked node.
                                        return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnCreatePluggableDB));
                                      }
      );

      // Add command entry in the local dictionary to handle Plug... Database [%]{Alt+I} menu item in clicked menu
      m_vCommandBuilderDictionary.Add(new System.ComponentModel.Design.CommandID(OracleRESSat.guidCmdSet, 142),
                                      delegate(int itemId, Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataViewHierarchy viewHierarchy, System.ComponentModel.Design.CommandID command)
                                      {
                                        // Command id 142 builds the command that plugs in an
                                        // existing pluggable database.
                                        return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, new OracleProviderCommandHandler(OnPlugPDB));
                                      }
      );
    }

    /// <summary>
    /// This method is called when the new Pluggable Database menu item in OnPluggableDBs parent clicked menu is selected.
    /// </summary>
    /// <param name="command">OracleProviderViewMenuCommand by from which the command was originated from</param>
    private void OnCreatePluggableDB(OracleProviderViewMenuCommand command)
    {
      const string s_csMethodName = "OracleProviderPluggableDBsCommandHandler.OnCreatePluggableDB";

      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, s_csMethodName, "Begin launching the New Pluggable Database dialog to create a new pluggable database object");
        // Retrieve IVsDataExplorerConnection associated with this ViewHierarchy
        Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection dataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        // The `as` cast yields null for a connection from another provider. The next line would
        // then throw, and that exception is caught and shown below.
        OracleProviderConnectionSupport connectionSupport =
          dataExplorerConnection.Connection.GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        // Retrieve and message if Statement TraceInfoSetting had been set
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
        // Construct an OracleUILConnCtx using defaults and based on Current Connection
        OracleUILConnCtx ctx = connectionSupport.GetOracleUILConnectionCtx(null);
        
        // Construct an OracleUILPluggableDBDialog to handle creating a new pluggable database object
        bool isThinProvider = false;
        // Check the provider guid associated with the current Data Explorer node, if the provider guid is OracleDDEX2GuidThinProvider, set "useThinDriver" to "true".
        if (dataExplorerConnection.Provider == Oracle.VsDevTools.DDEX_Interface.OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
        {
          isThinProvider = true;
        }

        OracleProviderConnectionType connectionType = OracleProviderUtilities.GetConnectionTypeFromDataSource(ctx.UILConn.TnsAlias);
        OracleUILPluggableDBDialog createPDBDialog = new OracleUILPluggableDBDialog(ctx, isThinProvider, connectionType);

        // Run UIL DBCreate which shows the create pluggable database dialog to create a new pluggable database object
        createPDBDialog.Run();
        // Stays null when the dialog closes without creating anything. In that case the tree is
        // left unchanged.
        Oracle.Management.Omo.PluggableDB createdObject = createPDBDialog.PluggableDB;

        // If Pluggable Database was created successfully add a node in Server Explorer in ViewHierarchy
        if (createdObject != null)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, s_csMethodName,
            string.Format("Adding the pluggable database node {0} to Server Explorer", createdObject.Name));
          // Retrieve IVsDataExplorerNode that is associated with this hierarchy and type/name
          object[] findParams = new object[] { createdObject.Name };
          // Reuses an existing child with the same name, if there is one, rather than inserting a
          // duplicate node.
          int newNodeItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(dataExplorerConnection, command.ItemId, findParams);

          Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode newNode;
          if (newNodeItemId == -1)
          {
            newNodeItemId = command.ViewHierarchy.CreateNewItem();
            // An insert failure is only logged, because the database object already exists on the
            // server at this point.
            try
            {
              if (!command.ViewHierarchy.InsertItem(command.ItemId, "PluggableDB", newNodeItemId, findParams))
              {
                newNode = null;
              }
              else
              {
                newNode = dataExplorerConnection.FindNode(newNodeItemId);
                newNode.Refresh();
                newNode.Select();
              }
            }
            catch (Exception ex)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, s_csMethodName,
                "Exception occurred while inserting pluggable database object", 0, ex);
              newNode = null;
            }
          }
          else
          {
            newNode = dataExplorerConnection.FindNode(newNodeItemId);
            newNode.Refresh();
            newNode.Select();
          }
        } // END if (createdObject != null)
      }
      catch (Exception ex)
      {
        // A user cancel arrives as OracleIntEx and is swallowed silently. Every other exception is
        // logged and shown.
        OracleIntEx oracleIntEx = ex as OracleIntEx;
        // Check if user did not cancel the dialog
        if (oracleIntEx == null || oracleIntEx.ExType != OracleIntExType.UserCancel)
        {
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePluggableDBsCommandHandler.OnCreatePluggableDB",
            "Exception when launching New Pluggable Database dialog to create a new pluggable database object", 0, ex);
          OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                        ex.Message,
                                                        0,
                                                        OracleVSGMsgBoxBtns.Ok,
                                                        OracleVSGMsgBoxBtn.Ok,
                                                        OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePluggableDBsCommandHandler.OnCreatePluggableDB",
          "End launching New Pluggable Database dialog to create a new pluggable database object");
      }
    }

    /// <summary>
    /// This method is called when the Plug... Database menu item in OnPluggableDBs parent clicked menu is selected.
    /// </summary>
    /// <param name="command">OracleProviderViewMenuCommand by from which the command was originated from</param>
    private void OnPlugPDB(OracleProviderViewMenuCommand command)
    {
      const string s_csMethodName = "OracleProviderPluggableDBsCommandHandler.OnPlugPDB";

      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, s_csMethodName, "Begin launching the Plug Pluggable Database dialog to plug a pluggable database object");
        // Retrieve IVsDataExplorerConnection associated with this ViewHierarchy
        Microsoft.VisualStudio.Data.Services.IVsDataExplorerConnection dataExplorerConnection = command.ViewHierarchy.ExplorerConnection;
        OracleProviderConnectionSupport connectionSupport =
          dataExplorerConnection.Connection.GetService(typeof(Microsoft.VisualStudio.Data.Services.SupportEntities.IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
        // Retrieve and message if Statement TraceInfoSetting had been set
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);
        // Construct an OracleUILConnCtx using defaults and based on Current Connection
        OracleUILConnCtx ctx = connectionSupport.GetOracleUILConnectionCtx(null);
        
        // Construct an OracleUILPluggableDBPlugDialog to plug a pluggable database object
        OracleUILPluggableDBPlugDialog createPDBDialog = new OracleUILPluggableDBPlugDialog(ctx);

        // Run UIL DBCreate which shows the plug pluggable database dialog to plug a pluggable database object
        createPDBDialog.Run();
        Oracle.Management.Omo.PluggableDB createdObject = createPDBDialog.PluggableDB;

        // If Pluggable Database was plugged successfully add a node in Server Explorer in ViewHierarchy
        if (createdObject != null)
        {
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, s_csMethodName,
            string.Format("Adding the pluggable database node {0} to Server Explorer", createdObject.Name));
          // Retrieve IVsDataExplorerNode that is associated with this hierarchy and type/name
          object[] findParams = new object[] { createdObject.Name };
          // Same node lookup as in create. A plugged database with an existing name reuses that
          // node.
          int newNodeItemId = OracleProviderDataExplorerConnectionUtilities.FindChild(dataExplorerConnection, command.ItemId, findParams);

          Microsoft.VisualStudio.Data.Services.IVsDataExplorerNode newNode;
          if (newNodeItemId == -1)
          {
            newNodeItemId = command.ViewHierarchy.CreateNewItem();
            try
            {
              // The plugged database gets the same "PluggableDB" node type as a created one, keyed
              // by its name.
              if (!command.ViewHierarchy.InsertItem(command.ItemId, "PluggableDB", newNodeItemId, findParams))
              {
                newNode = null;
              }
              else
              {
                newNode = dataExplorerConnection.FindNode(newNodeItemId);
                newNode.Refresh();
                newNode.Select();
              }
            }
            catch (Exception ex)
            {
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, s_csMethodName,
                "Exception occurred while inserting pluggable database object", 0, ex);
              newNode = null;
            }
          }
          else
          {
            newNode = dataExplorerConnection.FindNode(newNodeItemId);
            newNode.Refresh();
            newNode.Select();
          }
        } // END if (createdObject != null)
      }
      catch (Exception ex)
      {
        OracleIntEx oracleIntEx = ex as OracleIntEx;
        // Check if user did not cancel the dialog
        if (oracleIntEx == null || oracleIntEx.ExType != OracleIntExType.UserCancel)
        {
          OracleSVCDbg.WriteLine(ex);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OraclePluggableDBsCommandHandler.OnPlugPDB",
            "Exception when launching Plug Pluggable Database dialog to plug a pluggable database object",
            0, ex);
          OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                        ex.Message,
                                                        0,
                                                        OracleVSGMsgBoxBtns.Ok,
                                                        OracleVSGMsgBoxBtn.Ok,
                                                        OracleVSGMsgBoxIcon.NoIcon);
        }
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, "OraclePluggableDBsCommandHandler.OnPlugPDB",
          "End launching Plug Pluggable Database dialog to create a new pluggable database object");
      }
    }

    #endregion Methods
  }
}
