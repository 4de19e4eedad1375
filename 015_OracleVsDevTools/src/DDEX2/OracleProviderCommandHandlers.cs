using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Oracle.Management.Omo;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Forms;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Command handler implementation for the database assemblies group node
  /// </summary>
  internal class OracleProviderAssembliesCommandHandler : OracleProviderBaseCommandHandler
  {
    #region "Singleton instance implementation"    
    /// <summary>
    /// One shared handler serves every assemblies group node; it is created eagerly when the type
    /// is first used.
    /// </summary>
    private static OracleProviderAssembliesCommandHandler m_vInstance = 
      new OracleProviderAssembliesCommandHandler();

    public static OracleProviderAssembliesCommandHandler Instance
    {
        get { return m_vInstance; }
    }
    #endregion

    #region "Constructors"
    /// <summary>
    /// Constructor
    /// </summary>
    public OracleProviderAssembliesCommandHandler()
    {
    }
    #endregion

    #region "Public methods"

    /// <summary>
    /// Initializes all menu command builders for all
    /// database assemblies group node in the DDEX explorer treeview
    /// </summary>
    /// <remarks>
    /// The command definitions and command set GUIDs are defined in the 
    /// OracleProviderAssembliesCommandSet.vsct file. 
    /// </remarks>
    public override void Initialize()
    {
      // Any earlier set of builders is replaced, so calling Initialize again starts from an empty
      // set.
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();

      // get OracleProviderAssembliesCommandSet.Deploy
      m_vCommandBuilderDictionary.Add(
        new CommandID(OracleRESSat.guidCmdSet, 53),
        delegate(int itemId,
                 IVsDataViewHierarchy viewHierarchy,
                 CommandID command)
        {
          // The builder runs per node, so the status check and the deploy action see that node's
          // item id and hierarchy.
          return new OracleProviderViewMenuCommand(
            itemId,
            viewHierarchy,
            command,
            OnUpdateCommandStatus,
            OnDeployAssembly);
        });       
    }

    #endregion

    #region "Private methods"
    
    /// <summary>
    /// Event handler for the Deploy assembly command
    /// </summary>
    private void OnDeployAssembly(OracleProviderViewMenuCommand command)
    {
      String Method = "OracleProviderAssembliesCommandHandler.OnDeployAssembly";
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, Method, "Begin launching .NET Deployment Wizard to deploy a new .NET assembly");
      try
      {
        IVsDataExplorerConnection rootConnection = command.ViewHierarchy.ExplorerConnection;
        // The cast yields null for a connection whose support object is of another type; any
        // failure that follows is caught below and shown as a message box.
        OracleProviderConnectionSupport connectionSupport = 
          rootConnection.Connection.GetService(typeof(IVsDataConnectionSupport)) as 
          OracleProviderConnectionSupport;
        String ownerSchemaName = OracleProviderDataExplorerConnectionUtilities.GetOwnerSchemaName(rootConnection, command.ItemId);
        // The connection context is scoped to the schema that owns the clicked node, so the wizard
        // deploys into that schema.
        OracleUILConnCtx UilConnCtx = connectionSupport.GetOracleUILConnectionCtx(ownerSchemaName);
        OracleProviderUtilities.DisplayStatementTracing(connectionSupport.UILConnection.Name);

        try
        {
          OracleUILCLRWizard uilWizard = new OracleUILCLRWizard();
          uilWizard.Conn = UilConnCtx.UILConn;

          // Skip Connection Page
          ((OracleUIVCLRWizard)uilWizard.UIVDialog).SkipConnectionPage = true;

          // Launch .NET Deployment Wizard
          uilWizard.Run();
        }
        catch (OracleIntEx ex)
        {
          // Cancelling the wizard is a normal exit. Only other internal errors go on to the outer
          // handler for logging and display.
          if (ex.ExType != OracleIntExType.UserCancel)
          {
            throw;
          }
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, Method, "Exception when launching .NET Deployment Wizard to deploy a new .NET assembly", 0, ex);
        OracleProviderUtilities.VSGPkg.ShowMessageBox( 
          OracleUILGlobal.UILContext.MessageBoxTitle,
          ex.Message, 
          (uint)0, 
          OracleVSGMsgBoxBtns.Ok, 
          OracleVSGMsgBoxBtn.Ok, 
          OracleVSGMsgBoxIcon.NoIcon);        
      }
      finally
      {
        // The exit entry is written on success, cancel and error, so log entries always come in
        // pairs.
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, Method, "End launching .NET Deployment Wizard to deploy a new .NET assembly");
      }
    }

    /// <summary>
    /// Event handler for updating the status of the command based on the current context.
    /// </summary>
    private void OnUpdateCommandStatus(OracleProviderViewMenuCommand command)
    {
      // get the connection and connection support
      IVsDataExplorerConnection rootConnection = command.ViewHierarchy.ExplorerConnection;
      OracleProviderConnectionSupport connectionSupport = rootConnection.Connection.GetService(
        typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
      
      // Only command 53, Deploy, is managed here. It is enabled only when the connection role is
      // SYSDBA.
      if (command.CommandID.ID == 53)
      {
        if (connectionSupport.UILConnection.OmoConn.Role != DBAPrivilegeType.SysDBA)
        {
          command.Enabled = false;
        }
        else
        {
          command.Enabled = true;
        }
          
      }
    }
    
    #endregion
  }

  /// <summary>
  /// Command handler implementation for the database assembly node
  /// </summary>
  internal class OracleProviderAssemblyCommandHandler : OracleProviderBaseCommandHandler
  {
    #region "Singleton instance implementation"    
    /// <summary>
    /// One shared handler serves every assembly node; no commands are registered for it.
    /// </summary>
    private static OracleProviderAssemblyCommandHandler m_vInstance = 
      new OracleProviderAssemblyCommandHandler();

    public static OracleProviderAssemblyCommandHandler Instance
    {
        get { return m_vInstance; }
    }
    #endregion

    #region "Constructors"
    /// <summary>
    /// Constructor
    /// </summary>
    public OracleProviderAssemblyCommandHandler()
    {
    }
    #endregion

    #region "Public methods"

    /// <summary>
    /// Initializes all menu command builders for all 
    /// database assembly nodes in the DDEX explorer tree view
    /// </summary>
    /// <remarks>
    /// The commands are defined in the VSCT menu file.
    /// </remarks>
    public override void Initialize()
    {
      m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
    }
    
    #endregion
  }

}
