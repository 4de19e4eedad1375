using System;
using System.Collections;
using System.Data;
using Microsoft.VisualStudio.Shell.Interop;
using ODT_Oracle = Oracle.Management.Omo;
using ODTUtils_Oracle = Oracle.Management.Omo.Utils;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class provides the UIL implementation of the ROLE designer. 
	/// </summary>
	internal class OracleUILRoleDesDocData : OracleUILDocDataBase
	{
		#region String constants

		/// <summary>
		/// Column names of the single-row DataTable that carries the designer's state; the view and
		/// all the copy methods index the row by these keys, so renaming one means renaming it
		/// everywhere.
		/// </summary>
		public const string ROLECREATE = "Create";
		public const string ROLENAME = "RoleName";
		public const string ROLEAUTHENTICATION = "AuthType";
		public const string ROLEPWD = "UserPwd";
		public const string ROLEPWDCONFIRM = "ConfirmPwd";
		const string m_strBaseName = "ROLE";

		/// <summary>Type ID for ROLE designer docs.</summary>
		internal const string TypeIDForDoc = "Role";

		#endregion

		#region Data members

		/// <summary>
		/// Always holds exactly one row, added in the constructor; every accessor reads Rows[0] and
		/// relies on it existing.
		/// </summary>
		DataTable m_dtRoleProps;

		#endregion
		#region Constructors

		/// <summary>
		/// Constructor.  
		/// </summary>
		/// <param name="connCtx">Connection context</param>
		/// <param name="roleName">Name of existing role.  Pass a non-existent name to create a new role.</param>
		/// <param name="bCreateNew">Create a new role?</param>
		internal OracleUILRoleDesDocData(OracleUILConnCtx connCtx, string roleName, bool bCreateNew)
			: base(connCtx)
		{
			// create DataTable:
			m_dtRoleProps = new DataTable();
			m_dtRoleProps.Columns.Add(ROLECREATE, typeof(bool));
			m_dtRoleProps.Columns.Add(ROLENAME, typeof(string));
			m_dtRoleProps.Columns.Add(ROLEAUTHENTICATION, typeof(ODT_Oracle.AuthenticationType));
			m_dtRoleProps.Columns.Add(ROLEPWD, typeof(string));
			m_dtRoleProps.Columns.Add(ROLEPWDCONFIRM, typeof(string));
			// The single row is added with no values first, so every column starts as DBNull until
			// it is filled below.
			DataRow dr = m_dtRoleProps.Rows.Add(new object[0]);

			// Set before the copy so that IsNew is already valid while the derived properties are
			// computed.
			dr[ROLECREATE] = bCreateNew;

			//Get or create the Role object
			ODT_Oracle.Role role;
			if (!(bCreateNew))
			{
				// Existing role.  Fully initialize it so that all of its dependents are available:
				role = (ODT_Oracle.Role)m_connCtx.GetRoles(false)[ODTUtils_Oracle.AddQuotes(roleName)];
			}
			else
			{
				// Brand-new Role.
				role = new ODT_Oracle.Role(m_connCtx.UILConn.OmoConn);
				// The name goes in unquoted here, whereas the existing-role lookup above wraps it
				// with AddQuotes.
				role.Name = roleName;// will be properly quoted by the designer UI
			}

			//Transfer properties from the OMO object over to the DataTable:
			this.CopyPropertiesFromOmoObjToDataTable(role);

			// Now update derived properties:
			this.UpdateId();
			// UpdateId and UpdateCaption both read RoleName, so they must run after the copy has
			// filled the name column.
			this.UpdateCaption();

			this.HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Role_Designer" };
		}

		#endregion

		/// <summary>
		/// Reads the Create column; the setter ignores its value, so the only way to leave create
		/// mode is for OnSave to write the column after a successful Create.
		/// </summary>
		public override bool IsNew
		{
			get
			{
				return (bool)m_dtRoleProps.Rows[0][ROLECREATE];
			}
			set
			{ 
			}
		}

		/// <summary>
		/// Exposes the DataTable containing this object's properties to VD.
		/// </summary>
		internal DataTable DataTable
		{
			get
			{ return m_dtRoleProps; }
		}

		/// <summary>
		/// Property inherited from OracleUILDocDataBase, required for internal operations :
		/// to identify that this is a Role based on Orcl UIL DocData Type ( Our class which inherits OracleUILDocDataBase)
		/// </summary>
		public override OracleUILObjectType ObjectType 
		{
			get 
			{
				return OracleUILObjectType.Role;
			}
		}

		internal string RoleName  
		{
			// The stored name is in designer-formatted form, and the quotes are stripped here.
			// Callers that look up the cache must add them back, as OnSave does with AddQuotes.
			get { return OracleUILHelper.RemoveQuotes((string)DataTable.Rows[0][ROLENAME]);}
			set { DataTable.Rows[0][ROLENAME] = value; }
		} 

		#region Functions

		/// <summary>
		/// Copy role properties from the data table to an OMO Role object.
		/// </summary>
		/// <param name="roleObj">OMO Role object</param>
		private void CopyPropertiesFromDataTableToOmoObject(ODT_Oracle.Role roleObj)
		{
			// Name
			if (roleObj.State != ODT_Oracle.ObjectState.InDatabase)
				roleObj.Name = (string)m_dtRoleProps.Rows[0][ROLENAME];

			// Authentication type/role
			roleObj.AuthenticationType = (ODT_Oracle.AuthenticationType)m_dtRoleProps.Rows[0][ROLEAUTHENTICATION];
			// Derived from the type so the two can never disagree; the DataTable holds no separate
			// flag for it.
			roleObj.AuthenticationRequired = roleObj.AuthenticationType != ODT_Oracle.AuthenticationType.None;
			
			// Password
			if (roleObj.AuthenticationType == ODT_Oracle.AuthenticationType.Password)
			{
				// The password is copied only for password authentication. ConfirmPwd is never
				// copied, so any check that the two match has to happen before this point.
				roleObj.Password = (string)m_dtRoleProps.Rows[0][ROLEPWD];
			}
		}

		/// <summary>
		/// Copy role data from an (initialized) OMO Role object into our DataTable.
		/// </summary>
		/// <param name="roleObj">OMO Role object</param>
		private void CopyPropertiesFromOmoObjToDataTable(ODT_Oracle.Role roleObj)
		{
			// Add the row
			DataRow dr = m_dtRoleProps.Rows[0];

			// Copying a role also resets both password fields to empty, so a refresh discards any
			// password the user has typed.
			dr[ROLENAME] = OracleUIVHelper.FormatIdentifier(roleObj.Name);
			dr[ROLEAUTHENTICATION] = roleObj.AuthenticationType;
			dr[ROLEPWD] = string.Empty;
			dr[ROLEPWDCONFIRM] = string.Empty;

			// Makes the copied values the Original version. OnRefresh, OnCreateSqlStmt and
			// OnRefreshDBObject all read the name from that version.
			m_dtRoleProps.AcceptChanges();
		}

		/// <summary>
		/// Updates the ID property of the designer, which is
		/// used as a key to get a reference to the right
		/// designer if it is already open.
		/// </summary>
		private void UpdateId()
		{
			string roleName = this.RoleName;
			string ownerName = string.Empty;
			// Roles have no owner, so the owner part is always empty. OnSave and LaunchDocWindow
			// build the same id with an empty owner, and all three must stay in step to find an
			// open designer.
			this.Id = OracleUILDocDataBase.GetDocId(roleName, ownerName, TypeIDForDoc, m_connCtx.UILConn.Id);

			// Save the values that the ID is based on, for change detection
			m_objectNameUsedInIDCaption = roleName;
			m_ownerSchemaNameUsedInIDCaption = ownerName;
		}

		/// <summary>
		/// Updates the caption in the designer's tab.
		/// </summary>
		private void UpdateCaption()
		{
			string strRoleName = this.RoleName;
			this.Caption = string.Format("ORACLE://{0}/{1}/{2}", m_connCtx.UILConn.Name, OracleSVCRes.GetString(OracleRESStr.NodeTypeRole), strRoleName);
		}
		#endregion

		#region OracleUILDocDataBase overrides

		/// <summary>
		/// Called when the designer is saving.
		/// </summary>
		/// <param name="eventArgs"></param>
		protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
		{
			//If the Cancel flag is set, do nothing and return
			if(eventArgs.Cancel == true)
				return;
		
			const string LOGGING_METHOD_NAME = "OracleUILRoleDesDocData.OnSave";
			// Write to Activity Log
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
				LOGGING_METHOD_NAME,
				string.Format("Begin saving changes for role designer: {0}", this.Caption), 
				0,
				null);
			
			string openDocCaption = string.Empty;
			//Check if there is any other designer for the same role object, and return if yes.
			string strRoleName = this.RoleName;
			string strOwnerName = string.Empty;
			// Builds the id from the edited name. If another window already has that id, for
			// example because the role is being renamed to one already open, the save is
			// cancelled.
			if (OracleUILHelper.IsDesignerOpen(OracleUILDocDataBase.GetDocId(strRoleName, strOwnerName, TypeIDForDoc, ConnCtx.UILConn.Id), out openDocCaption, this))
			{

				//OnSaveError will set the Cancel flag to true.
				OnSaveError(
					eventArgs, 
					new OracleUILDocDataError(this, OracleUILDocDataError.IdGenericError, openDocCaption, null, false, null, false));
				// No need to log this error since user cancelled operation
				return;
			}
			// There is no need to start a transaction since saving a single object.

			//Open the UIL Connection.
			//Since we are potentially saving deferred changes, VSD may close the connection after 
			//refresh or after a change. Open will have no error if the conn is already open.
			try
			{
				// Must come before anything below that reaches the database through the cache or
				// the Omo object.
				ConnCtx.UILConn.Open();
			}
			catch (Exception e)
			{
				// Write to Activity Log
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					LOGGING_METHOD_NAME,
					string.Format("Exception Connection Error in role designer: {0}", this.Caption),
					0,
					e);

				OnSaveError(eventArgs, new OracleUILDocDataError(this, OracleUILDocDataError.IdGenericError, string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow)), null, false, e, false));
				//Log & Display error to user
				return;
			}

			//Commit changes to the db
			try
			{
				try
				{
					//Lookup the role to be updated in the cache and clone it.
					ODT_Oracle.Role roleObj = null;
					// An existing role is cloned before it is edited, so the cached shared copy
					// stays unchanged if Create or Alter fails.
					if (!this.IsNew)
					{
						//Fully initialize it so that all of its dependents are available:
						roleObj = (ODT_Oracle.Role)m_connCtx.GetRoles(false)[ODTUtils_Oracle.AddQuotes(strRoleName)];
					}
					// Also covers an existing role that is no longer in the cache: a new object is
					// built and it goes down the create path.
					if (roleObj == null)
					{
						// This is a brand-new role.				
						roleObj = new ODT_Oracle.Role(m_connCtx.UILConn.OmoConn);
					}
					else
					{
						roleObj = roleObj.Clone();
					}

					//Copy properties form our DataTable to the Role object
					this.CopyPropertiesFromDataTableToOmoObject(roleObj);

					if (roleObj.State == ODT_Oracle.ObjectState.NotInDatabase)
					{
						// Declare that we're creating the role
						OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
							string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating), OracleSVCRes.GetString(OracleRESStr.NodeTypeRole), roleObj.Name));
						// The SQL is shown before Create runs, so it is visible even when Create
						// throws.
						WriteToOutputWindow(roleObj.GetCreateSQL());
						//Now create the role in the DB
						roleObj.Create();

						// Revert to Alter mode:
						m_dtRoleProps.Rows[0][ROLECREATE] = false;
					}
					else
					{
						// Declare that we're altering the role
						OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
							string.Format(OracleSVCRes.GetString(OracleRESStr.MsgAltering), OracleSVCRes.GetString(OracleRESStr.NodeTypeRole), roleObj.Name));
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(roleObj.GetAlterSQL());

						roleObj.Alter();
					}

					// Display Success Message
					OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
						string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess),0,0));
					// Must come after the Create column is cleared, so that the cleared value is
					// stored as the Original version.
					m_dtRoleProps.AcceptChanges();

					// Take care of derived properties
					Refresh(true);
					// Runs after Refresh because the id and caption depend on the saved name.
					this.UpdateId();
					this.UpdateCaption();
				}
				catch (Exception e)
				{
					OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
						string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
					OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);

					//Log the exception to activity log
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
						LOGGING_METHOD_NAME,
						string.Format("Exception when saving changes from role designer window: {0}", this.Caption), 
						0,
						e);
					//Messageboxt title
					if (OracleUILGlobal.UILContext.CanPrompt)
					{ 
						OracleUILGlobal.VSGPkg.ShowMessageBox(
							OracleUILGlobal.UILContext.MessageBoxTitle,
							e.Message,
							0,
							OracleVSGMsgBoxBtns.Ok,
							OracleVSGMsgBoxBtn.Ok,
							OracleVSGMsgBoxIcon.Warning );
					}
					// Tells the caller the save did not happen, so the document stays dirty.
					eventArgs.Cancel = true;
				}
			}
			catch (OracleIntEx ex)
			{
				// OracleIntEx is only logged. The save is not cancelled, and the footer below
				// still runs.
				OracleSVCDbg.WriteLine(ex);
				// Write to Activity Log
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					LOGGING_METHOD_NAME,
					string.Format("Exception when saving changes from role designer: {0}", this.Caption),
					0,
					ex);
			}
			catch (Exception ex)
			{
				// The footer is written here because the rethrow skips the normal footer after the
				// try block.
				OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

				//Log the exception to activity log
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					LOGGING_METHOD_NAME,
					string.Format("Exception when saving changes from role designer: {0}", this.Caption),
					0,
					ex);
				// throw ex resets the stack trace to this line.
				throw ex;
			}			
			OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
			// Write to Activity Log
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, 
				LOGGING_METHOD_NAME,				
				string.Format("End saving changes for role designer: {0}", this.Caption),
				0,
				null);
			return;

		}

		/// <summary>
		/// Event handler for the request to refresh the role designer. New values of
		/// the properties will be read from the DB and made visible in the UI.
		/// </summary>
		/// <param name="eventArgs">The refresh event arguments</param>
		protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
		{
			try
			{
				// Only refresh if it's an existing role:
				if (!this.IsNew)
				{
					// Refresh may cause a connection to the db.
					this.RefreshDBObject(eventArgs);

					//lookup the object in cache after the refresh to ensure that the object still exists
					string roleName = (string)m_dtRoleProps.Rows[0][ROLENAME, DataRowVersion.Original];
					ODT_Oracle.Role roleObj = (ODT_Oracle.Role)m_connCtx.GetRoles(false)[roleName];

					//If you cannot find the role object in the cache, it may have been deleted outside VSD
					//In such cases, just leave the data in the designer as is without marking it as dirty.
					if (roleObj != null)
					{
						//Transfer properties from the OMO object over to the DataTable and mark them as unedited:
						this.CopyPropertiesFromOmoObjToDataTable(roleObj);
					}
				}
			}
			catch (Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				// Write to Activity Log
				string roleName = (string)m_dtRoleProps.Rows[0][ROLENAME, DataRowVersion.Original];
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					string.Format("OracleUILRoleDesDocData.OnRefresh for role designer: {0}", this.Caption),
					string.Format("Exception when refreshing role object: {0}", roleName),
					0,
					e);
				// Any refresh failure is reported with the AlreadyOpenClose error type.
				OracleUILDocDataError oriEx = new OracleUILDocDataError(this, OracleUILDocDataError.IdGenericError, e.Message, null, false, e, false);
				OnRefreshError(eventArgs, oriEx);
			}
		}

		#endregion

		#region Static methods

		/// <summary>Launches (creates) a new ROLE designer window.</summary>
		/// <param name="omoRoleObj">OMO Role object to use as a template for the designer's content. If this
		/// is null, a new object will be created as a template.</param>
		/// <param name="uilConn">UIL connection node that the designer's parent object will belong to.</param>
		/// <param name="connCtx">Connection context that contains an Omo connection where the 
		///  role exists (or is to be created)</param>
		/// <returns>The new designer (OracleUILRoleDesDocData object), or null on failure.</returns>
		internal static OracleUILRoleDesDocData LaunchDocWindow(
				ODT_Oracle.Role omoRoleObj,
				OracleUILConn uilConn,
				OracleUILConnCtx connCtx)
		{
			return LaunchDocWindow(omoRoleObj, uilConn, connCtx, null);
		}

		/// <summary>Launches (creates) a new ROLE designer window.</summary>
		/// <param name="omoRoleObj">OMO Role object to use as a template for the designer's content. If this
		/// is null, a new object will be created as a template.</param>
		/// <param name="uilConn">UIL connection node that the designer's parent object will belong to.</param>
		/// <param name="connCtx">Connection context that contains an Omo connection where the 
		///  role exists (or is to be created)</param>
		/// <param name="eh">Event handler if it was called from Wizard.</param>
		/// <returns>The new designer (OracleUILRoleDesDocData object), or null on failure.</returns>
		internal static OracleUILRoleDesDocData LaunchDocWindow(
				ODT_Oracle.Role omoRoleObj,
				OracleUILConn uilConn, 
				OracleUILConnCtx connCtx,
				object eh)
		{
			OracleUILRoleDesDocData uilRoleDes = null;
			string strRoleName = string.Empty;
			try
			{
				if (omoRoleObj == null)
				{
					// A new role gets a generated unique name built from the base name "ROLE".
					strRoleName = OracleUILHelper.GetUniqueUserOrRoleName(connCtx, m_strBaseName, TypeIDForDoc);
					uilRoleDes = new OracleUILRoleDesDocData(connCtx, strRoleName, true);
					if (eh != null)
						(eh as Oracle.VsDevTools.DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilRoleDes, 55);
					OracleUIVRoleDesDocView uiRoleDes = new OracleUIVRoleDesDocView(uilRoleDes);
					uiRoleDes.VSGDocView.SetVisible(true, true);
				}
				else
				{
					// An existing object...
					strRoleName = omoRoleObj.Name;
					// Reuses a designer that is already open for the same role, found through the
					// same id UpdateId builds.
					uilRoleDes = (OracleUILRoleDesDocData)OracleUILGlobal.GetDoc(OracleUILDocDataBase.GetDocId(strRoleName, String.Empty,
						TypeIDForDoc, uilConn.Id));

					bool bNewDesigner = false;
					if (uilRoleDes == null)
					{
						uilRoleDes = new OracleUILRoleDesDocData(connCtx, strRoleName, false);
						bNewDesigner = true;
					}

					OracleUIVRoleDesDocView uiRoleDes = null;
					if (!bNewDesigner)
					{
						// Check for an existing DocView:
						System.Collections.IList docViewList = uilRoleDes.GetDocViews(typeof(OracleUIVRoleDesDocView));
						if (docViewList.Count > 0)
							uiRoleDes = (OracleUIVRoleDesDocView)docViewList[0];
					}
					if (uiRoleDes == null)
						uiRoleDes = new OracleUIVRoleDesDocView(uilRoleDes);

					if (bNewDesigner)
					{
						OracleUILDocDataRefreshEventArgs eventArgs = uilRoleDes.Refresh(true);
						// After a fatal refresh error the new window is closed and null is
						// returned. The handler attach below then receives null.
						if (eventArgs.WasFatalError)
						{
							uiRoleDes.VSGDocView.Close(false, false);
							uilRoleDes = null;
						}
						// set the event handler here
						if (eh != null)
							(eh as Oracle.VsDevTools.DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilRoleDes, 55);
					}

					if (uilRoleDes != null)
					{

						// Prepare to and make the Role Designer visible:
						uiRoleDes.VSGDocView.SetVisible(true, true);
					}
				}
			}
			catch (Exception e)
			{
				// On any exception the method returns null, and that null is the failure result
				// callers check.
				uilRoleDes = null;
				OracleSVCDbg.WriteLine(e);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
					"OracleUILRoleDesDocData.LaunchDocWindow", 
					string.Format("Role designer cannot be launched. Exception when Launching Role Designer for role: {0}", strRoleName),
					0,
					e);
			}
			return uilRoleDes;
		}
		#endregion

		#region OracleUILDocDataBase virtual member overrides

		/// <summary>Generates the SQL stmts needed to execute the changes
		/// for the current ROLE designer window.</summary>
		/// <param name="errorMessage">Error message if any, else empty string.</param>
		/// <returns>StringBuilder with the SQL stmts.</returns>
		public override System.Text.StringBuilder OnCreateSqlStmt(out string errorMessage)
		{
			errorMessage = string.Empty;
			System.Text.StringBuilder sqlBuilder = new System.Text.StringBuilder(1024);
			try
			{

				//Lookup the role to be updated in the cache and clone it.
				string strRoleName = (string)m_dtRoleProps.Rows[0][ROLENAME, DataRowVersion.Original];
				ODT_Oracle.Role roleObj = null;
				if (!this.IsNew)
				{
					roleObj = (ODT_Oracle.Role)m_connCtx.GetRoles(false)[strRoleName];
				}

				if (roleObj == null)
				{
					// This is a brand-new role
					roleObj = new ODT_Oracle.Role(m_connCtx.UILConn.OmoConn);
				}
				else
				{
					roleObj = roleObj.Clone();
				}

				//Copy properties form our DataTable to the Role object
				this.CopyPropertiesFromDataTableToOmoObject(roleObj);

				// Add stmt to stmts buffer.
				if (roleObj.State == ODT_Oracle.ObjectState.InDatabase)
				{
					sqlBuilder.Append(roleObj.GetAlterSQL());
				}
				else
				{
					sqlBuilder.Append(roleObj.GetCreateSQL());
				}
				if (sqlBuilder.Length > 0)
				{
					// The terminator is added only when SQL was produced, so an empty result stays
					// empty.
					sqlBuilder.Append(";" + "\r\n");
				}
			}
			catch (Exception e)
			{
				// Remember the error
				errorMessage = e.Message;
			}
			return sqlBuilder;
		}

		/// <summary>Returns the object name.</summary>
		public override string GetObjectName()
		{
			return RoleName;
		}

		/// <summary>
		/// Called when we need to refresh the underlying Oracle object
		/// </summary>
		public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
		{
			// This function may cause a connection to use the Oracle db to be established:

			string strRoleName = (string)m_dtRoleProps.Rows[0][ROLENAME, DataRowVersion.Original];
			try
			{
				//Refresh the shared copy in the cache:
				if (!this.IsNew)
				{
					ODT_Oracle.Role roleObj = (ODT_Oracle.Role)m_connCtx.GetRoles(false)[strRoleName];
					if (roleObj != null)
					{
						// Initialize it so that all of its dependents are available:
						if (!roleObj.IsInitialized)
						{
							roleObj.Initialize();
						}
						roleObj.Refresh();// might cause a connection to be established

						//Transfer properties from the OMO object over to the DataTable:
						this.CopyPropertiesFromOmoObjToDataTable(roleObj);
					}
				}
			}
			catch(Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				// Write to Activity Log
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					string.Format("OracleUILRoleDesDocData.OnRefreshDBObject for role designer: {0}", this.Caption),
					string.Format("Exception when refreshing role object: {0}", strRoleName),
					0,
					e);
				// The exception is rethrown after logging so that OnRefresh can report it through
				// OnRefreshError.
				throw e;
			}
		}

		#endregion
	}
}
