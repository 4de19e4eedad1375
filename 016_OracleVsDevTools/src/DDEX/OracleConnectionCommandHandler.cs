/*
 * Handles the commands on an Oracle connection node in the data view hierarchy and keeps per-user
 * visibility settings for the collection nodes shown under each connection. InitializeCommands
 * registers each command in m_vCommands under its command-set id and wires it to a handler here,
 * and GetCommandStatus then adjusts the base class's status for that command. The visibility class
 * is a lazily loaded singleton backed by a registry key under the current user. Its property
 * setters mark the instance dirty, and Save writes the values and then flags every Oracle
 * connection so it knows the visibility changed. Implicit conversions turn an instance into an
 * array of visible display names and back, using TypeDescriptor property lookups.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Oracle.VsDevTools.DDEX_Interface;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;

using Microsoft.Data.ConnectionUI;

using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Command handler for the connection node; each handler logs entry and exit to the activity log
  /// and catches its own exceptions.
  /// </summary>
  internal class OracleConnectionCommandHandler:OracleBaseCommandHandler
  {
    public OracleConnectionCommandHandler()
      :base()
    {
    }

    /// <summary>
    /// Every command is created On, visible and enabled; the same id is used for the OracleVSGCmd
    /// (as uint) and for the OleCommand key (as int), so both must change together.
    /// </summary>
    protected override void InitializeCommands()
    {
      OracleVSGCmd cmd;
      //open
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 59u);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnOpenConnection);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 59), cmd);

      //new sql file
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), cmd);

      //apply filters
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 50u);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnApplyFiltersCommand);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 50), cmd);

      //privileges and roles
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), cmd);

      //import tables
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 89u);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnImportTables);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 89), cmd);


      //launch ADDM
      cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 98u);
      cmd.On = true;
      cmd.Hidden = false;
      cmd.Enabled = true;
      cmd.Execed += new OracleVSGCmdExecHandler(OnLaunchADDMDesigner);
      m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 98), cmd);
    }

    /// <summary>
    /// Starts from the base status and only ever clears Enabled, never sets it; for example, an
    /// open connection with a supported command 59 comes back disabled, while any other connection
    /// state leaves the base result unchanged.
    /// </summary>
    public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status)
    {
      status = base.GetCommandStatus(itemIds, command, textType, status);

      // "Open" command is enabled only if the connection is closed
      if ((status.Supported == true) &&
          (command.CommandId == 59) &&
          (this.DataViewHierarchyAccessor.Connection.State == DataConnectionState.Open))
      {
        status.Enabled = false;
      }

      return status;
    }

    /// <summary>
    /// Refreshes item -2, the same id OnLaunchADDMDesigner uses for the connection node. Exceptions
    /// are logged and swallowed with no message box, and the finally block logs exit on both paths.
    /// </summary>
    private void OnOpenConnection(Object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
        "OracleConnectionCommandHandler.OnOpenConnection",
        "Begin processing OpenConnection command",
        0);

      try
      {
        OracleBaseCommandHandler.HierarchyRefreshNode(this.DataViewHierarchyAccessor, -2, true);
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleConnectionCommandHandler.OnOpenConnection",
          "Exception when processing OpenConnection command",
          0,
          e);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
          "OracleConnectionCommandHandler.OnOpenConnection",
          "End processing OpenConnection command",
          0);
      }
    }

    private void OnApplyFiltersCommand(Object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
        "OracleConnectionCommandHandler.OnApplyFiltersCommand",
        "Begin processing Apply Filters command",
        0);

      try
      {
        // Statement tracing is shown only when the connection support is an
        // OracleConnectionSupport, but the filters dialog is launched for any connection.
        DataConnection oPrjDataConnection = this.DataViewHierarchyAccessor.Connection;
        OracleConnectionSupport oOraCS = oPrjDataConnection.ConnectionSupport as OracleConnectionSupport;
        if (oOraCS != null)
          OracleProviderUtilities.DisplayStatementTracing(oOraCS.ConnectionPersistentData.ConnectionDataProperties.ConnectionName);

        OracleProviderUtilities.LaunchApplyFiltersDialog(oPrjDataConnection);
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleConnectionCommandHandler.OnApplyFiltersCommand",
          "Exception when processing Apply Filters command",
          0,
          e);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
          "OracleConnectionCommandHandler.OnApplyFiltersCommand",
          "End processing Apply Filters command",
          0);
      }
    }

    protected void OnImportTables(Object sender, OracleVSGCmdExecArgs args)
    {
      OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
        "OracleConnectionCommandHandler.OnImportTables",
        "Begin Launching Import Tables Wizard",
        0);

      // The clicked item's id comes from the first element of args.Args, and the schema that owns
      // that item becomes the wizard's target schema. These lookups run before the try block, so
      // an exception raised here leaves the method without the exception log, message box or exit
      // log.
      DataViewHierarchyAccessor vDataViewHierarchyAccessor = this.DataViewHierarchyAccessor;
      OracleCommandArguments oArgs = args.Args[0] as OracleCommandArguments;
      string strSchemaName = OracleEventCommandHandler.GetOwnerSchemaName(vDataViewHierarchyAccessor, oArgs.m_vItemID);

      OracleConnectionSupport vOraCS = vDataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;

      try
      {
        // Tracing uses the UIL connection name, while the wizard is given the explorer display
        // name of the same connection.
        OracleProviderUtilities.DisplayStatementTracing(vOraCS.UILConnection.Name);

        OracleUILImpTblWizard oIWizard = new OracleUILImpTblWizard(vOraCS.ExplorerConnection.DisplayName, strSchemaName);
        if (oIWizard != null)
          oIWizard.Run();
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleConnectionCommandHandler.OnImportTables",
          "Exception when Launching Import Tables Wizard",
          0,
          e);

        // Unlike OnOpenConnection, a failure here is also shown to the user with the exception
        // message.
        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
          "OracleConnectionCommandHandler.OnImportTables",
          "End Launching Import Tables Wizard",
          0);
      }
    }

    /// <summary>
    /// Checks the server and the user before launching the designer, then looks for the "ADDMTasks"
    /// container node so that saving the designer's document can be tied to that node. Ids of -1
    /// mean "not found" throughout, and -2 is the connection node. Each early return still passes
    /// through the finally block, so the exit log is always written.
    /// </summary>
    protected void OnLaunchADDMDesigner(Object sender, OracleVSGCmdExecArgs args)
    {
      try
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
          "OracleCategoriesCommandHandler.OnLaunchADDMDesigner",
          "Begin Launching ADDM Designer",
          0);

        OracleCommandArguments oArgs = args.Args[0] as OracleCommandArguments;

        DataViewHierarchyAccessor vDataViewHierarchyAccessor = this.DataViewHierarchyAccessor;

        OracleConnectionSupport vOraCS = vDataViewHierarchyAccessor.Connection.ConnectionSupport as OracleConnectionSupport;
        // The connection context is taken for the connection's default schema; the version and
        // admin checks below read from it.
        OracleUILConnCtx vOraCtx = vOraCS.GetOracleUILConnectionCtx(vOraCS.UILConnection.DefaultSchemaName);

        OracleProviderUtilities.DisplayStatementTracing(vOraCS.UILConnection.Name);

        // Servers whose version value casts to less than 100 get an information message and the
        // designer is not opened.
        if ((int)vOraCtx.UILConn.OmoConn.DBVersion < 100)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
            OracleSVCRes.GetString(OracleRESStr.MsgFeatureRequires10gR1),
            MessageBoxIcon.Information,
            MessageBoxButtons.OK,
            MessageBoxDefaultButton.Button1);
          return;
        }
        // Only administrative connections may open the designer; others get an information message
        // and return.
        if (!vOraCtx.UILConn.IsAdminConn)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
            OracleSVCRes.GetString(OracleRESStr.MsgNotDBAConnection),
            MessageBoxIcon.Information,
            MessageBoxButtons.OK,
            MessageBoxDefaultButton.Button1);
          return;
        }

        // A null result from Launch ends the command without attaching any save handler.
        OracleUILADDMDocData oDocData = OracleUILADDMDocData.Launch(vOraCtx);
        if (oDocData == null)
          return;

        int iTaskContainerItemID = -1;
        int iConnectionNodeID = -2;
        int iContainerNodeID = -1;
        // Gets the currently selected data view
        string strView = vDataViewHierarchyAccessor.SelectedDataView;
        // When no data view is reported, expanding the connection node is expected to populate it,
        // so the view is read a second time.
        if (strView == null || strView.Length == 0)
        {
          //if no node was selected (selected node is the connection node)
          OracleProviderInterfaceUtilities.UIHierarchyWindow.ExpandItem(vDataViewHierarchyAccessor.Hierarchy,
            (uint)iConnectionNodeID,
            EXPANDFLAGS.EXPF_ExpandFolder);
          strView = vDataViewHierarchyAccessor.SelectedDataView;
        }

        if (strView != null && strView.Length > 0)
        {
          // For example, in "SchemasView" the chain is connection node to "Schemas" to the child
          // named after the default schema to "ADDMTasks". If any step returns -1,
          // iTaskContainerItemID stays -1.
          if (strView.CompareTo("SchemasView") == 0)
          {
            int iSchemasParentID = OracleEventCommandHandler.FindChildType(vDataViewHierarchyAccessor,
              iConnectionNodeID,
              "Schemas");

            if (iSchemasParentID != -1)
            {
              iContainerNodeID = OracleEventCommandHandler.FindChild(vDataViewHierarchyAccessor,
                iSchemasParentID,
                vOraCtx.UILConn.DefaultSchemaName
                );
            }
          }
          else if (strView.CompareTo("ObjectsView") == 0)
          {
            // In "ObjectsView" the collections sit directly under the connection node, so the task
            // container is looked up there. Any other view name leaves iContainerNodeID at -1.
            iContainerNodeID = iConnectionNodeID;
          }

          if (iContainerNodeID != -1)
            iTaskContainerItemID = OracleEventCommandHandler.FindChildType(vDataViewHierarchyAccessor, iContainerNodeID, "ADDMTasks");
        }

        // If no task container was found, the designer stays open but nothing is attached to its
        // save event.
        if (iTaskContainerItemID != -1)
        {
          // The handler is given the node path of the task container and the ADDM task type id,
          // and is then attached to the document data.
          OracleSaveObjectEventCommandHandler oCmdHandler = new OracleSaveObjectEventCommandHandler(base.DataViewHierarchyAccessor, OracleEventCommandHandler.GetNodePath(vDataViewHierarchyAccessor, iTaskContainerItemID), OracleUILADDMDocData.ADDMTaskTypeID);
          oCmdHandler.AttachEventHandler(oDocData, 70);
        }
      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);

        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleTablesCommandHandler.OnLaunchADDMDesigner",
          "Exception when Launching ADDM Designer",
          0,
          e);

        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
          "OracleTablesCommandHandler.OnLaunchADDMDesigner",
          "End Launching ADDM Designer",
          0);
      }
    }
  }

  /// <summary>
  /// Carries the item id of the node a command was invoked on, optional extra ids and arguments,
  /// plus a result slot. Neither constructor sets m_vResult, so it stays null until a caller
  /// assigns it.
  /// </summary>
  internal class OracleCommandArguments
  {
    public int m_vItemID;
    public object m_vArguments;

    /// <summary>
    /// Left null by the two-argument constructor.
    /// </summary>
    public int[] m_vItemIDArray;
    public object m_vResult;

    public OracleCommandArguments(int itemID, object args)
    {
      this.m_vItemID = itemID;
      this.m_vArguments = args;
    }
    public OracleCommandArguments(int itemID, int[] itemIDArray, object args)
    {
      this.m_vItemID = itemID;
      this.m_vItemIDArray = itemIDArray;
      this.m_vArguments = args;
    }
  }

  /// <summary>
  /// Defines Visibility of the Nodes under a connection
  /// </summary>
  public class OracleConnectionNodesVisibility:ICloneable
  {
    #region Field Declarations

    /// <summary>
    /// Every collection starts visible, so a fresh instance shows all nodes until Load or a
    /// conversion changes it.
    /// </summary>
    bool m_vTablesVisible = true;
    bool m_vViewsVisible = true;
    bool m_vProceduresVisible = true;
    bool m_vFunctionsVisible = true;
    bool m_vPackagesVisible = true;
    bool m_vSynonymsVisible = true;
    bool m_vSequencesVisible = true;
    bool m_vXMLDatabaseVisible = true;
    bool m_vAQVisible = true;
    bool m_vJavaClassesVisible = true;
    bool m_vAssembliesVisible = true;
    bool m_vUserDataTypesVisible = true;
    bool m_vUsersVisible = true;
    bool m_vRolesVisible = true;
    bool m_vADDMTasksVisible = true;
    bool m_vAWRSnapshotsVisible = true;
    bool m_vPluggableDBsVisible = true;

    /// <summary>
    /// Dirty flag set by a setter only when its value actually changes, and cleared by
    /// NotifyOracleConnections. Clone does not copy it, so a clone starts clean.
    /// </summary>
    bool m_vNeedToNotifyOracleConnections = false;

    /// <summary>
    /// Shared instance created and loaded from the registry on first access to
    /// ConnectionNodesVisibility.
    /// </summary>
    private static OracleConnectionNodesVisibility s_vConnectionNodesVisibility;
    /// <summary>
    /// Display names cached on first use of CollectionNodeNames and never rebuilt afterwards.
    /// </summary>
    static private string[] s_vCollectionNodeNames = null;
    /// <summary>
    /// Filter passed to TypeDescriptor so that properties marked Browsable(false), such as
    /// UserDataTypesVisible, are left out of name lists and string forms.
    /// </summary>
    static private Attribute[] s_vBrowsableAttribute;

    #endregion

    #region Construction and Initialization

    /// <summary>
    /// Private, so instances come only from the singleton getter, the string[] conversion or Clone.
    /// </summary>
    OracleConnectionNodesVisibility()
    {
    }

    static OracleConnectionNodesVisibility()
    {
      s_vBrowsableAttribute = new Attribute[] { BrowsableAttribute.Yes };
    }

    #endregion

    #region Public Properties

    static public OracleConnectionNodesVisibility ConnectionNodesVisibility
    {
      get
      {
        // The first call creates the instance and runs Load. Later calls return the same object,
        // so edits to it are seen by every caller.
        if (s_vConnectionNodesVisibility == null)
        {
          s_vConnectionNodesVisibility = new OracleConnectionNodesVisibility();
          s_vConnectionNodesVisibility.Load();
        }
        return s_vConnectionNodesVisibility;
      }
    }

    static public string[] CollectionNodeNames
    {
      get
      {
        if (s_vCollectionNodeNames == null)
        {
          ArrayList aCnames = new ArrayList();
          // Names are read from the singleton's browsable properties, so this also triggers the
          // first registry load if it has not happened yet.
          PropertyDescriptorCollection aDescriptors = TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttribute);
          foreach (PropertyDescriptor oDescr in aDescriptors)
            aCnames.Add(oDescr.DisplayName);
          s_vCollectionNodeNames = (string[])(aCnames.ToArray(typeof(string)));
        }
        return s_vCollectionNodeNames;
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionTabCat")]
    public bool TablesVisible
    {
      get { return this.m_vTablesVisible; }
      // Assigning the current value is a no-op; only a real change marks the instance as needing
      // to notify connections. The other visibility setters follow the same pattern.
      set
      {
        if (this.m_vTablesVisible != value)
        {
          m_vTablesVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionViewCat")]
    public bool ViewsVisible
    {
      get { return this.m_vViewsVisible; }
      set
      {
        if (this.m_vViewsVisible != value)
        {
          m_vViewsVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionSProcCat")]
    public bool ProceduresVisible
    {
      get { return this.m_vProceduresVisible; }
      set
      {
        if (this.m_vProceduresVisible != value)
        {
          m_vProceduresVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionSFuncCat")]
    public bool FunctionsVisible
    {
      get { return this.m_vFunctionsVisible; }
      set
      {
        if (this.m_vFunctionsVisible != value)
        {
          m_vFunctionsVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionPkgCat")]
    public bool PackagesVisible
    {
      get { return this.m_vPackagesVisible; }
      set
      {
        if (this.m_vPackagesVisible != value)
        {
          m_vPackagesVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionSynCat")]
    public bool SynonymsVisible
    {
      get { return this.m_vSynonymsVisible; }
      set
      {
        if (this.m_vSynonymsVisible != value)
        {
          m_vSynonymsVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionSeqCat")]
    public bool SequencesVisible
    {
      get { return this.m_vSequencesVisible; }
      set
      {
        if (this.m_vSequencesVisible != value)
        {
          m_vSequencesVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionXMLDB")]
    public bool XMLDatabaseVisible
    {
      get { return this.m_vXMLDatabaseVisible; }
      set
      {
        if (this.m_vXMLDatabaseVisible != value)
        {
          m_vXMLDatabaseVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionAQCat")]
    public bool AQVisible
    {
      get { return this.m_vAQVisible; }
      set
      {
        if (this.m_vAQVisible != value)
        {
          m_vAQVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionJavaClassCat")]
    public bool JavaClassesVisible
    {
      get { return this.m_vJavaClassesVisible; }
      set
      {
        if (this.m_vJavaClassesVisible != value)
        {
          m_vJavaClassesVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionCLRAsmCat")]
    public bool AssembliesVisible
    {
      get { return this.m_vAssembliesVisible; }
      set
      {
        if (this.m_vAssembliesVisible != value)
        {
          m_vAssembliesVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    /// <summary>
    /// Hidden from browsable lists but still holds the value; UserDefinedTypesVisible below exposes
    /// the same field under the same display-name key.
    /// </summary>
    [OracleDisplayNameAttribute("StrNodeCaptionUDTCat")]
    [Browsable(false)]
    public bool UserDataTypesVisible
    {
      get { return this.m_vUserDataTypesVisible; }
      set
      {
        if (this.m_vUserDataTypesVisible != value)
        {
          m_vUserDataTypesVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    /// <summary>
    /// Forwards to UserDataTypesVisible, so a change made through this alias also sets the dirty
    /// flag.
    /// </summary>
    [OracleDisplayNameAttribute("StrNodeCaptionUDTCat")]
    public bool UserDefinedTypesVisible
    {
      get { return UserDataTypesVisible; }
      set { UserDataTypesVisible = value; }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionUserCat")]
    public bool UsersVisible
    {
      get { return this.m_vUsersVisible; }
      set
      {
        if (this.m_vUsersVisible != value)
        {
          this.m_vUsersVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionRoleCat")]
    public bool RolesVisible
    {
      get { return this.m_vRolesVisible; }
      set
      {
        if (this.m_vRolesVisible != value)
        {
          this.m_vRolesVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionADDMTaskCat")]
    public bool ADDMTasksVisible
    {
      get { return this.m_vADDMTasksVisible; }
      set
      {
        if (this.m_vADDMTasksVisible != value)
        {
          m_vADDMTasksVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionAWRSnapshotCat")]
    public bool AWRSnapshotsVisible
    {
      get { return this.m_vAWRSnapshotsVisible; }
      set
      {
        if (this.m_vAWRSnapshotsVisible != value)
        {
          m_vAWRSnapshotsVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    [OracleDisplayNameAttribute("StrNodeCaptionPluggableDBCat")]
    public bool PluggableDBsVisible
    {
      get { return this.m_vPluggableDBsVisible; }
      set
      {
        if (this.m_vPluggableDBsVisible != value)
        {
          m_vPluggableDBsVisible = value;
          this.m_vNeedToNotifyOracleConnections = true;
        }
      }
    }

    #endregion

    #region OracleConnectionNodesVisibility

    /// <summary>
    /// Reads each property named in the constants list from the NodesVisibility subkey, treating a
    /// missing value as true. If the key does not exist, the current values are kept. Values go
    /// through the property setters, so any stored value that differs from the current one sets the
    /// dirty flag, but Load itself notifies no connection.
    /// </summary>
    public void Load()
    {
      string strKey = string.Format("{0}\\{1}", OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName, "NodesVisibility");

      using (Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(strKey))
      {
        PropertyDescriptorCollection aProperties = TypeDescriptor.GetProperties(this);
        if (rkey != null)
        {
          foreach (string strPropertyName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
          {
            PropertyDescriptor oDescr = (PropertyDescriptor)aProperties[strPropertyName];
            // The stored value is turned into a string and parsed, so it must read as "True" or
            // "False" (case-insensitive); any other text makes bool.Parse throw FormatException.
            oDescr.SetValue(this, bool.Parse(rkey.GetValue(strPropertyName, true).ToString()));
          }
        }
      }
    }

    /// <summary>
    /// CreateSubKey opens the key or creates it if missing. Writing a boxed bool stores its string
    /// form ("True"/"False"), which is what Load parses back.
    /// </summary>
    public void Save()
    {
      string strKey = string.Format("{0}\\{1}", OracleProviderInterfaceUtilities.DDEXProviderRegistryKeyName, "NodesVisibility");

      using (Microsoft.Win32.RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(strKey))
      {
        PropertyDescriptorCollection aProperties = TypeDescriptor.GetProperties(this);
        foreach (string strPropertyName in OracleProviderInterfaceConstants.s_vCollectionsVisibilityPropertyNames)
        {
          PropertyDescriptor oDescr = (PropertyDescriptor)aProperties[strPropertyName];
          rkey.SetValue(strPropertyName, oDescr.GetValue(this));
        }
      }
      // Runs after the registry key is closed; connections are only flagged if this instance
      // changed since its last notification.
      NotifyOracleConnections();
    }

    /// <summary>
    /// Flags each Oracle connection's support object so that it can act on the new visibility. The
    /// dirty flag is cleared even when no connections are returned.
    /// </summary>
    private void NotifyOracleConnections()
    {
      if (m_vNeedToNotifyOracleConnections)
      {
        // Let all Oracle Connections know that there is a change in Nodes visibility
        DataConnection[] aConnections = OracleProviderUtilities.GetOracleConnections();
        if (aConnections != null)
        {
          foreach (DataConnection oDataConn in aConnections)
          {
            OracleConnectionSupport oSupport = oDataConn.ConnectionSupport as OracleConnectionSupport;
            oSupport.ServerExplorerNodesVisibilityChanged = true;
          }
        }
        m_vNeedToNotifyOracleConnections = false;
      }
    }

    /// <summary>
    /// Translates OracleConnectionNodesVisibility instance into an array of strings,
    /// where each element of the array is a display name of a Visible collection node
    /// </summary>
    public static implicit operator string[](OracleConnectionNodesVisibility cnv)
    {
      ArrayList items = new ArrayList();
      // The property list comes from the singleton's browsable properties, but the values are read
      // from cnv. For example, if only Tables and Views are true on cnv, the result holds just
      // their two display names.
      PropertyDescriptorCollection aProperties = TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttribute);
      foreach (PropertyDescriptor oProp in aProperties)
      {
        if ((bool)oProp.GetValue(cnv))
          items.Add(oProp.DisplayName);
      }
      return (string[])(items.ToArray(typeof(string)));
    }

    /// <summary>
    /// Callback which translates string[] into OracleConnectionNodesVisibility object
    /// </summary>
    /// <param name="visibleCollections"> Array of strings, where each element is a display name of a visible collection node</param>
    /// <returns> OracleConnectionNodesVisibility Object</returns>
    public static implicit operator OracleConnectionNodesVisibility(string[] visibleCollections)
    {
      OracleConnectionNodesVisibility oVisibility = new OracleConnectionNodesVisibility();

      // A null or empty array gives an all-visible instance. A non-empty array in which no name
      // matches gives an all-hidden one.
      if (visibleCollections != null && visibleCollections.Length > 0)
      {
        // No browsable filter here, so the hidden UserDataTypesVisible is also reset to false
        // first.
        PropertyDescriptorCollection aProperties = TypeDescriptor.GetProperties(ConnectionNodesVisibility);
        foreach (PropertyDescriptor oProp in aProperties)
        {
          oProp.SetValue(oVisibility, false);
        }
        foreach (string strProp in visibleCollections)
        {
          foreach (PropertyDescriptor oProp in aProperties)
          {
            // Matching is case-sensitive and stops at the first property with that display name.
            // Unknown names are ignored and repeated names do no harm; either UDT property sets
            // the same field.
            if (string.Compare(strProp, oProp.DisplayName, false) == 0)
            {
              oProp.SetValue(oVisibility, true);
              break;
            }
          }
        }
      }
      return oVisibility;
    }

    /// <summary>
    /// Produces the visible browsable display names joined by commas, in TypeDescriptor order, and
    /// returns an empty string when none are visible.
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder strList = new System.Text.StringBuilder(128);
      PropertyDescriptorCollection aProperties = TypeDescriptor.GetProperties(ConnectionNodesVisibility, s_vBrowsableAttribute);
      foreach (PropertyDescriptor oProp in aProperties)
      {
        if ((bool)oProp.GetValue(this))
        {
          strList.Append(oProp.DisplayName);
          strList.Append(',');
        }
      }
      if (strList.Length > 0)
        strList.Length = strList.Length - 1;
      return strList.ToString();
    }

    /// <summary>
    /// Clones current instance.
    /// </summary>
    /// <returns>A clone of the current instance.</returns>
    public Object Clone()
    {
      // Copies every visibility field but not the dirty flag.
      OracleConnectionNodesVisibility oConnNodesVis = new OracleConnectionNodesVisibility();
      oConnNodesVis.m_vTablesVisible = this.m_vTablesVisible;
      oConnNodesVis.m_vViewsVisible = this.m_vViewsVisible;
      oConnNodesVis.m_vProceduresVisible = this.m_vProceduresVisible;
      oConnNodesVis.m_vFunctionsVisible = this.m_vFunctionsVisible;
      oConnNodesVis.m_vPackagesVisible = this.m_vPackagesVisible;
      oConnNodesVis.m_vSynonymsVisible = this.m_vSynonymsVisible;
      oConnNodesVis.m_vSequencesVisible = this.m_vSequencesVisible;
      oConnNodesVis.m_vXMLDatabaseVisible = this.m_vXMLDatabaseVisible;
      oConnNodesVis.m_vAQVisible = this.m_vAQVisible;
      oConnNodesVis.m_vJavaClassesVisible = this.m_vJavaClassesVisible;
      oConnNodesVis.m_vAssembliesVisible = this.m_vAssembliesVisible;
      oConnNodesVis.m_vUserDataTypesVisible = this.m_vUserDataTypesVisible;
      oConnNodesVis.m_vUsersVisible = this.m_vUsersVisible;
      oConnNodesVis.m_vRolesVisible = this.m_vRolesVisible;
      oConnNodesVis.m_vADDMTasksVisible = this.m_vADDMTasksVisible;
      oConnNodesVis.m_vAWRSnapshotsVisible = this.m_vAWRSnapshotsVisible;
      oConnNodesVis.m_vPluggableDBsVisible = this.m_vPluggableDBsVisible;

      return oConnNodesVis;
    }
    #endregion

    /// <summary>
    /// Compares two instances by the visibility of each collection node;
    /// returns 0 when all of them match and 1 otherwise.
    /// </summary>
    public class OracleConnectionNodesVisibilityComparer : IComparer<OracleConnectionNodesVisibility>
    {
      /// <summary>
      /// Shared comparer instance so callers need not create their own.
      /// </summary>
      public static readonly OracleConnectionNodesVisibilityComparer s_vConnectionNodesVisibilityComparer = new OracleConnectionNodesVisibilityComparer();

      #region Construction

      public OracleConnectionNodesVisibilityComparer()
      {
      }
      #endregion
      #region IComparer<OracleConnectionNodesVisibility> Members

      /// <summary>
      /// Two null references, or the same reference, give 0 because ReferenceEquals is checked
      /// first; exactly one null gives 1. The dirty flag is not compared, and the result is never
      /// negative, so it tests equality rather than giving an order.
      /// </summary>
      public int Compare(OracleConnectionNodesVisibility x, OracleConnectionNodesVisibility y)
      {
        if (!object.ReferenceEquals(x, y))
        {
          if ((null == x) || (null == y))
            return 1;

          if ((x.m_vAQVisible != y.m_vAQVisible) ||
            (x.m_vAssembliesVisible != y.m_vAssembliesVisible) ||
            (x.m_vFunctionsVisible != y.m_vFunctionsVisible) ||
            (x.m_vJavaClassesVisible != y.m_vJavaClassesVisible) ||
            (x.m_vPackagesVisible != y.m_vPackagesVisible) ||
            (x.m_vProceduresVisible != y.m_vProceduresVisible) ||
            (x.m_vRolesVisible != y.m_vRolesVisible) ||
            (x.m_vSequencesVisible != y.m_vSequencesVisible) ||
            (x.m_vSynonymsVisible != y.m_vSynonymsVisible) ||
            (x.m_vTablesVisible != y.m_vTablesVisible) ||
            (x.m_vUserDataTypesVisible != y.m_vUserDataTypesVisible) ||
            (x.m_vUsersVisible != y.m_vUsersVisible) ||
            (x.m_vViewsVisible != y.m_vViewsVisible) ||
            (x.m_vXMLDatabaseVisible != y.m_vXMLDatabaseVisible) ||
            (x.m_vADDMTasksVisible != y.m_vADDMTasksVisible) ||
            (x.m_vAWRSnapshotsVisible != y.m_vAWRSnapshotsVisible) ||
            (x.m_vPluggableDBsVisible != y.m_vPluggableDBsVisible))
            return 1;
        }

        return 0;
      }

      #endregion
    }
  }
}
