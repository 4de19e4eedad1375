/*
 * Gives role nodes in the data view their commands. InitializeCommands registers each command
 * under its command-set GUID and ID and binds it to a handler. The edit and create-script handlers
 * read the node's Name and look the role up through the connection context of the default schema.
 * A missing or deleted role goes to HandleObjectNotFound before the role designer or the
 * SQL-generation dialog would open. Dropping is split between two overrides: OnPreDropData finds
 * the role and prompts the user, and OnDropData runs the drop and then the base clean-up.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32.SafeHandles;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// All the command handler stuff related to Role nodeType
	/// </summary>
internal class OracleRoleCommandHandler : OracleBaseCommandHandler
{
	public OracleRoleCommandHandler() : base()
	{
	}
	
    /// <summary>
    /// Each entry pairs the dictionary key with a command built from the same GUID and ID, so the
    /// key and the command must change together. Every command here is set on, visible and enabled.
    /// </summary>
    protected override void InitializeCommands()
    {
		// Edit
		OracleVSGCmd cmd;
		cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 3u);
		cmd.On = true;
		cmd.Hidden = false;
		cmd.Enabled = true;
		cmd.Execed += new OracleVSGCmdExecHandler(OnEdit);
		m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 3), cmd);

		// Delete
		cmd = new OracleVSGCmd(OracleEXTVs.guidVSStd97, 17u);
		cmd.On = true;
		cmd.Hidden = false;
		cmd.Enabled = true;
		cmd.Execed += new OracleVSGCmdExecHandler(OnDrop);
		// Delete comes from the standard VS97 command set rather than the package's own command
		// set.
		m_vCommands.Add(new OleCommand(OracleEXTVs.guidVSStd97, 17), cmd);

		// Privileges
		cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 76u);
		cmd.On = true;
		cmd.Hidden = false;
		cmd.Enabled = true;
		cmd.Execed += new OracleVSGCmdExecHandler(OnPrivileges);
		m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 76), cmd);


		// 'New Query' RMB menu item
		cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 54u);
		cmd.On = true;
		cmd.Hidden = false;
		cmd.Enabled = true;
		cmd.Execed += new OracleVSGCmdExecHandler(OnLaunchQueryCommand);
		m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 54), cmd);

		// 'Create Script' RMB menu item.
		cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 62u);
		cmd.On = true;
		cmd.Hidden = false;
		cmd.Enabled = true;
		cmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScript);
		m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 62), cmd);

       // Script to project
	   cmd = new OracleVSGCmd(OracleRESSat.guidCmdSet, 87u);
        cmd.On = true;
        cmd.Hidden = false;
        cmd.Enabled = true;
		cmd.Execed += new OracleVSGCmdExecHandler(OnGenerateCreateScriptToProject);
		m_vCommands.Add(new OleCommand(OracleRESSat.guidCmdSet, 87), cmd);
    } // InitializeCommands()

	/// <summary>
	/// The OnEdit is the place where the commandtandler has to launch the corresponding designer
	/// </summary>
    private void OnEdit(object sender, OracleVSGCmdExecArgs args)
    {
		const string METHOD_NAME = "OracleRoleCommandHandler.OnEdit";
		OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHOD_NAME, "Begin launching Role designer for role object");
		// The first argument carries the node's item ID. These lookups run before the try block,
		// so any exceptions they raise are not caught by the handlers below.
		OracleCommandArguments oracleCommandArguments = args.Args[0] as OracleCommandArguments;
		DataViewHierarchyAccessor identifiersModel = DataViewHierarchyAccessor;
		OracleConnectionSupport osup = identifiersModel.Connection.ConnectionSupport as OracleConnectionSupport;
		int nodeId = oracleCommandArguments.m_vItemID;
		try
		{
			OracleProviderUtilities.DisplayStatementTracing(osup.UILConnection.Name);
			string strObjName = identifiersModel.GetObjectProperty(nodeId, "Name") as string;
			OracleUILConnCtx connCtx = osup.GetOracleUILConnectionCtx(osup.UILConnection.DefaultSchemaName);
			RoleCollection roles  = connCtx.GetRoles(false);
			// The role collection is indexed by the converted name, not by the raw node Name.
			Role omo = roles[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(strObjName)];
			if (null == omo || omo.State == ObjectState.NotInDatabase)  // VS deleted the object if not found
			{
				// No designer opens for a role that is absent from the collection or marked
				// NotInDatabase.
				HandleObjectNotFound(nodeId);
				return;
			}
			// Initialize runs only when the role object is not yet initialized, so a role that is
			// already loaded keeps its state.
			if (!omo.IsInitialized)
			{
				omo.Initialize();
			}
			OracleUILRoleDesDocData docLauncher = OracleUILRoleDesDocData.LaunchDocWindow(omo, osup.UILConnection, connCtx);
			// A null launcher means no window was opened, so no save handler is attached.
			if (null != docLauncher)
			{
				// Handle Apply or OK hit
				OracleSaveObjectEventCommandHandler saveEventHandler = new OracleSaveObjectEventCommandHandler(
					identifiersModel,
					OracleEventCommandHandler.GetNodePath(identifiersModel, (((int)(identifiersModel.GetProperty(nodeId, (int)__VSHPROPID.VSHPROPID_Parent)))))
					, OracleEventCommandHandler.GetNodePath(identifiersModel, nodeId)
					);
				// The save handler receives the paths of the parent node and of this node, both
				// computed before the designer is attached.
				saveEventHandler.AttachEventHandler(docLauncher, 55);
			}
		}
		catch(OmoException omoexp)
		{    
			OracleSVCDbg.WriteLine(omoexp);
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Role object no longer exists in the database", 0, omoexp);
			// Only the object-deleted code or a database not-exists error removes the node. Other
			// OMO errors are logged and otherwise ignored.
			if ((OracleOmoErrors.OBJECT_DELETED == omoexp.ErrorCode)
				|| (OracleDatabaseErrors.IsObjectNotExistsError(omoexp.ErrorCode)))
			{
				HandleObjectNotFound(nodeId);
			}
			else
			{
				// Don't know what caused the exception
				// Just ignore for now
				return;
			}
		}
		catch(Exception exp)
		{    
			OracleSVCDbg.WriteLine(exp);
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Exception when launching Role designer for role object", 0, exp);
			return;
		}
		finally
		{
			// Runs on every exit, including the early returns, so each entry log line has a
			// matching exit line.
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHOD_NAME, "End launching Role designer for role object");
		}
	} // OnEdit - End
	
	protected override bool OnPreDropData(string objectName, string schemaName, string nodeName, int itemId, string objTypename, OracleUILConnCtx connCtx, out OmoObject omoObject, out bool bCanForceDrop)
	{
		omoObject		= null;
		// A forced drop is allowed by default, and this override does not change that.
		bCanForceDrop	= true;	// assume we can

		OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
		omoObject = connCtx.GetRoles(false)[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(objectName)];
		
		// Returns the result of the base prompt for a Role. The role found here, which may be null
		// as OnDropData allows, is passed out for the drop step.
		return OnObjectDeletedPromptUser(omoObject, connCtx, nodeName, itemId, objTypename, TypeOfDatabaseObject.Role, false);
	} // OnPreDropData - End

	protected override void OnDropData(OmoObject omoObject, OracleUILConnCtx connCtx, int itemId, bool justDoTheCleanUp)
	{
		// With no role object, nothing is dropped and the base clean-up is skipped.
		if(null == omoObject)
		{
			return;
		}
		OracleProviderUtilities.DisplayStatementTracing(connCtx.UILConn.Name);
		Role omo = omoObject as Role;
		// When only clean-up is requested, the database is left as it is and only the base
		// clean-up runs.
		if(!justDoTheCleanUp)
		{
			omo.Initialize();
			// The drop statement is written to the output pane before Drop runs, so it is shown
			// even if the drop then fails.
			OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(omo.GetDropSQL(OracleUILConn.AppendSchemaName));
			omo.Drop(OracleUILConn.AppendSchemaName);
		}
		omo = null;
		base.OnDropData(omoObject, connCtx, itemId, justDoTheCleanUp);
	} // OnDropData - End

	/// <summary>
	/// Called when Create Script invoked on a Role object
	/// </summary>
	/// <param name="sender">The Role object passed in</param>
	/// <param name="args">Event args of type OracleVSGCmdExecArgs</param>
	[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope"), SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
	internal override void OnGenerateCreateScript(object sender, OracleVSGCmdExecArgs args)
	{
		const string METHOD_NAME = "OracleRoleCommandHandler.OnGenerateCreateScript";
		OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, METHOD_NAME, "Begin generating create script for role object");
		OracleCommandArguments oracleCommandArguments = args.Args[0] as OracleCommandArguments;
		DataViewHierarchyAccessor identifiersModel = DataViewHierarchyAccessor;
		OracleConnectionSupport osup = identifiersModel.Connection.ConnectionSupport as OracleConnectionSupport;
		int nodeId = oracleCommandArguments.m_vItemID;
		try
		{
			OracleProviderUtilities.DisplayStatementTracing(osup.UILConnection.Name);
			string strObjName = identifiersModel.GetObjectProperty(nodeId, "Name") as string;
			OracleUILConnCtx connCtx = osup.GetOracleUILConnectionCtx(osup.UILConnection.DefaultSchemaName);
			RoleCollection roles  = connCtx.GetRoles(false);
			Role omo = roles[OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartSEToDbRepresentation(strObjName)];
			if(null == omo || omo.State == ObjectState.NotInDatabase)  // VS deleted the object if not found
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, METHOD_NAME, string.Format("Error - Cannot generate Create Script for role object: {0}. Role object does not exist in database", strObjName));
				HandleObjectNotFound(nodeId);
				return;
			}
			if (!omo.IsInitialized)
			{
				omo.Initialize();
			}
			// Refresh the object to make sure that our object state is the same
            // after DDEX refreshes the node
			omo.Refresh();
            // The role is refreshed and the tree node reloaded before the dialog opens, so both
            // match the database's current state.
            OracleBaseCommandHandler.HierarchyRefreshNode( identifiersModel, nodeId, false );

			OracleUILGenerateSqlDialog uilGenerateSqlDialog = new OracleUILGenerateSqlDialog(osup.UILConnection, new OmoObject[] { omo } );
			uilGenerateSqlDialog.Run();
			// The warning appears only when the dialog was not cancelled and the role uses
			// password authentication.
			if(false == uilGenerateSqlDialog.Cancelled && omo.AuthenticationType == AuthenticationType.Password)
			{
				OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgWarningReplacePasswordInScript), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
			}
		}
		catch (OmoException omoexp)
		{ 
			OracleSVCDbg.WriteLine(omoexp);
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Role object no longer exists in the database", 0, omoexp);
			if ((OracleOmoErrors.OBJECT_DELETED == omoexp.ErrorCode)
				|| (OracleDatabaseErrors.IsObjectNotExistsError(omoexp.ErrorCode)))
			{
				HandleObjectNotFound(nodeId);
			}
			else
			{
				// Don't know what caused the exception. Just ignore for now
				return;
			}
		}
		catch(Exception exp)
		{
			// Unlike OnEdit, this catch has no explicit return and falls through to finally, which
			// has the same effect.
			OracleSVCDbg.WriteLine(exp);
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, METHOD_NAME, "Exception when generating create script for role object", 0, exp);
		}
		finally
		{
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, METHOD_NAME, "End generating create script for role object");
		}
	} // OnGenerateCreateScript - End
} // class OracleRoleCommandHandler
} // namespace Oracle.VsDevTools.DDEX
