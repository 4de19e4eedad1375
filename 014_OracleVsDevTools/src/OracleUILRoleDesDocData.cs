using System;
using System.Collections;
using System.Data;
using System.Text;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// The Document Data object which performs the actual Designer data operatios, and encapsulates
    /// a document window.
    /// </summary>
    internal class OracleUILRoleDesDocData : OracleUILDocDataBase
    {
        // For reference and usage in sql statements
        private const string m_strBaseName = "ROLE";

        /// <summary>
        /// Part of every document id this designer builds. LaunchDocWindow and OnSave rebuild ids
        /// with it, so a change here stops open role windows from being found.
        /// </summary>
        internal const string      TypeIDForDoc       = "Role";

        /// <summary>
        /// Its State decides whether a save creates or alters the role, and which SQL
        /// OnCreateSqlStmt returns.
        /// </summary>
        private     Role           m_omoRoleObj;

        private OracleUILConn m_uilConn;

        /// <summary>
        /// Create an OracleUILRoleDesDocData object from OracleUILConn. This
        /// object encapsulates a window that is registered with the VsRDT and normally
        /// docked inside the same area of Visual Studio as the Server Explorer.
        /// </summary>
        /// 
        /// <param name="connCtx">Context for a connection that has this designer open. This may be used to 
        /// maintain the designer connection open even when the Server Explorer connection is closed.
        /// Can be null.
        /// </param>
        /// 
        /// <param name="uilConn">An OracleUILConn object. All operations that require a database 
        /// connection (queries, OMO calls, etc) will be serviced by this object.</param>
         
        internal OracleUILRoleDesDocData(OracleUILConnCtx connCtx, Role omoRoleObj, OracleUILConn uilConn)
        : base(connCtx)
        {
            // Both fields must be set before UpdateId and UpdateCaption, which read them.
            m_uilConn = uilConn;
            m_omoRoleObj = omoRoleObj;
            UpdateId();
            UpdateCaption();
            HelpKeywords = new string[]{"Oracle.ODT.VSDevTools.Role_Designer"};

        }



        /// <summary>
        /// Derived from the role's state alone. Values assigned to the setter are discarded.
        /// </summary>
        public override bool IsNew
        {
            get
            {
                if (m_omoRoleObj.State == ObjectState.Creating)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
            }
        }

        public Role OmoRoleObj
        {
            get { return m_omoRoleObj; }
        }


        public override OracleUILObjectType ObjectType
        {
            get
            {
                return OracleUILObjectType.Role;
            }
        }

        /// <summary>
        /// Update the Document ID maintained by the base class.
        /// Needs to be updated when the user change the "schema" 
        /// designated for the object and / or when the object is
        /// actually saved to the database.
        /// </summary>
        private void UpdateId()
        {
            // The id combines name, owner schema, type and connection id. A rename changes the id,
            // so this is rerun after every successful save.
            Id = GetDocId(m_omoRoleObj.Name,
                            m_omoRoleObj.OwnerSchemaName,
                            TypeIDForDoc,
                            m_uilConn.Id);

            // Records the name and owner that the current id and caption were built from.
            m_objectNameUsedInIDCaption = m_omoRoleObj.Name;
            m_ownerSchemaNameUsedInIDCaption =  m_omoRoleObj.OwnerSchemaName;

        }

        /// <summary>
        /// Update the window caption used by ToolWindow.
        /// </summary>
        private void UpdateCaption()
        {
            Caption = string.Format("ORACLE://{0}/{1}/{2}", 
                                    m_uilConn.Name,
                                    OracleSVCRes.GetString(OracleRESStr.NodeTypeRole),
                                    m_omoRoleObj.Name);
        }

        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
            // Another handler may already have cancelled the save. Nothing is sent to the server
            // then.
            if (eventArgs.Cancel == true)
            {
                // Pointless to save if save event has already been cancelled.
                return;
            }

            //
            // Save changes here.
            //
            String fct = "OracleUILRoleDesDocData.OnSave";

            // Create a block for "begin end" section in logging.
            OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.METHOD_ENTRY, fct,
                string.Format("Begin saving changes for role designer: {0}", Caption),
                0);

            // Initializing
            String warningMsg = String.Empty;
            // The id is built from the role's current name and owner, with this document passed
            // along. If IsDesignerOpen reports a designer for it, the save stops as error 1 before
            // any connection or server work.
            if (OracleUILHelper.IsDesignerOpen(GetDocId(m_omoRoleObj.Name, m_omoRoleObj.OwnerSchemaName, TypeIDForDoc, ConnCtx.UILConn.Id), out warningMsg, this))
            {
                this.OnSaveError(eventArgs, new OracleUILDocDataError(this, 1, warningMsg));
                return;
            }

            // Open the UI Connection
            try
            {
                // The connection is opened before any OMO call. On failure the save ends as error
                // 2 and no SQL is echoed or run.
                ConnCtx.UILConn.Open();
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, fct,
                    string.Format("Exception Connection Error in role designer: {0}", Caption),
                    0, ex);
                this.OnSaveError(eventArgs, new OracleUILDocDataError(
                    this, 2,
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving),
                                    OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow)),
                    null, false, ex)); // no inner error object here

                return;
            }
            
            // Alter/Create role
            try
            {
                try
                {
                    // A role still in Creating state is created. Any other state is altered.
                    if (m_omoRoleObj.State == ObjectState.Creating)
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                                                                                        OracleSVCRes.GetString(OracleRESStr.NodeTypeRole),
                                                                                        m_omoRoleObj.Name));
                        WriteToOutputWindow(m_omoRoleObj.GetCreateSQL());
                        // The statement is echoed before Create or Alter runs, so the output pane
                        // shows it even when the call throws.
                        m_omoRoleObj.Create();
                    }
                    else
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgAltering),
                                                                                        OracleSVCRes.GetString(OracleRESStr.NodeTypeRole),
                                                                                        m_omoRoleObj.Name));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoRoleObj.GetAlterSQL());
                        m_omoRoleObj.Alter();
                    }
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess),
                                                                                     0, 
                                                                                     0));
                    // The role is reloaded from the server first, so the new id and caption use
                    // the saved name.
                    this.Refresh(true);
                    UpdateId();
                    UpdateCaption();
                }
                catch (Exception ex)
                {
                    // Server failures are handled here and do not propagate. They are reported to
                    // the output pane and activity log, shown in a box only when the context can
                    // prompt, and the save is cancelled. The outer handlers only see exceptions
                    // raised while reporting.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed),
                                                                                     "1", 
                                                                                     "0"));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(ex.Message);

                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.EXCEPTION, fct,
                        string.Format("Exception when saving changes from role designer window: {0}", Caption),
                        0, ex);

                    if (OracleUILGlobal.UILContext.CanPrompt)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                          string.Format(ex.Message),
                                                          0,
                                                          OracleVSGMsgBoxBtns.Ok,
                                                          OracleVSGMsgBoxBtn.Ok,
                                                          OracleVSGMsgBoxIcon.Warning);
                    }

                    // Cancel
                    eventArgs.Cancel = true;
                }
            }
            catch (OracleIntEx ex)
            {
                // An OracleIntEx is only logged. The done footer below is still written.
                OracleSVCDbg.WriteLine(ex);
                
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, fct,
                    string.Format("Exception when saving changes from role designer: {0}", Caption),
                    0, ex);
            }
            catch (Exception ex)
            {
                // The rethrow skips the footer at the end of the method, so it is written here.
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, fct,
                    string.Format("Exception when saving changes from role designer: {0}", Caption),
                    0, ex);

                throw ex;
            }
            
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

            OracleUILGlobal.WriteToVsActivityLog(
                OracleVSTraceMsgType.METHOD_EXIT, fct,
                string.Format("End saving changes for role designer: {0}", Caption),
                0);
        }

        /// <summary>
        /// Any refresh exception becomes refresh error 1 on eventArgs instead of propagating to the
        /// caller.
        /// </summary>
        protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            //
            // Refresh objects here.
            //
            try
            {                
                RefreshDBObject(eventArgs);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    string.Format("OracleUILRoleDesDocData.OnRefresh for role designer: {0}", Caption),
                    string.Format("Exception when refreshing role object: {0}", m_omoRoleObj.Name),
                    0, ex);

                OnRefreshError(eventArgs,
                                new OracleUILDocDataError(this, 1, 
                                ex.Message, // errorMessage
                                null,       // inner warning msg
                                false,      // inner result
                                ex));       // inner ex
            }
        }

        /// <summary>
        /// Launch a new designer window, create an instance of a document class for it, and 
        /// connect these two objects together. This static method is accessible from the outside 
        /// world and how a designer window should be launched. In this method, we compute the 
        /// moniker used to register this document and see if a document already exists. If 
        /// one does not exist, we create an instance of the document class and a view.
        /// </summary>
        /// 
        /// <param name="omoRoleObj">An existing Role object. If it is a new Role object, it will
        /// be created from scratch without desc file.</param>
        /// 
        /// <param name="uilConn">The database connection this designer object uses.</param>
        /// 
        /// <param name="connCtx">The connection context this designer object uses. Can be null.</param>
        /// 
        /// <returns>A doc data SVC base object, or null in case of errors.</returns>
        internal static OracleUILRoleDesDocData LaunchDocWindow(Role omoRoleObj,     
                                                                    OracleUILConn uilConn,
                                                                    OracleUILConnCtx connCtx)
        {
            // Same as the four-argument overload with no event connector, so no sub-event handlers
            // are attached.
            return LaunchDocWindow(omoRoleObj, uilConn, connCtx, null);
        }

        /// <summary>
        /// Launch a new designer window, create an instance of a document class for it, and 
        /// connect these two objects together. This static method is accessible from the outside 
        /// world and how a designer window should be launched. In this method, we compute the 
        /// moniker used to register this document and see if a document already exists. If 
        /// one does not exist, we create an instance of the document class and a view.
        /// </summary>
        /// 
        /// <param name="omoRoleObj">An existing Role object. If it is a new Role object, it will
        /// be created from scratch without desc file.</param>
        /// 
        /// <param name="uilConn">The database connection this designer object uses.</param>
        /// 
        /// <param name="connCtx">The connection context this designer object uses. Can be null.</param>
        /// 
        /// <param name="eh">This is the event connector.</param>
        /// 
        /// <returns>A doc data SVC base object, or null in case of errors.</returns>
        internal static OracleUILRoleDesDocData LaunchDocWindow(Role omoRoleObj,     
                                                                OracleUILConn uilConn,
                                                                OracleUILConnCtx connCtx,
                                                                object eh)
        {
            // Starts as empty so the failure log in the catch has a value even if no name was set
            // yet.
            string      roleName = String.Empty;
            OracleUILRoleDesDocData docData = null;
            OracleUIVRoleDesDocView docView = null;

            // Here are the steps we need to follow.
            // 1. Check whether a roleName is already open in a designer window and if so setvisible
            // 2. If 1, is not true, we get to open editor.
            // Either 1 or 2 will return a valid doc
            try
            {
                string      docId;
                // A null role means the user is creating a new one. It gets a generated name and
                // is not refreshed, since nothing exists on the server yet.
                if (omoRoleObj == null)
                {
                    /////////////////////////////////////////////////////////////////
                    // Create a new object, assign a unique name to it
                    /////////////////////////////////////////////////////////////////

                    // Create a unique name for the new role object using conn.GetRoles and
                    // also the list of Roles sitting in the trincal cache.
                    UserCollection userColl = uilConn.OmoConn.GetUsers();
                    // Users are fetched too, because a user with the candidate name also blocks
                    // that name.
                    RoleCollection roleColl = uilConn.OmoConn.GetRoles();

                    // Tries ROLE1, ROLE2, ... until a name is free of users, roles and open
                    // designer documents. If ROLE1 is an existing role and ROLE2 is open in an
                    // unsaved designer, ROLE3 is chosen.
                    int i = 1;
                    do
                    {
                        // The post-increment means the next pass tries the next number.
                        roleName = string.Format("{0}{1}", m_strBaseName, i++);
                    } while ((userColl[roleName] != null) || 
                             (roleColl[roleName] != null) ||
                             (OracleUILGlobal.GetDoc(GetDocId(roleName, 
                                                              string.Empty,
                                                              TypeIDForDoc,
                                                              uilConn.Id)) != null));

                    /////////////////////////////////////////////////////////////////
                    // Create the oracle Role objects, and other support objects.
                    /////////////////////////////////////////////////////////////////
                    Role newOmoRoleObj = new Role(uilConn.OmoConn);
                    // Set before the document is built, because the constructor computes the id
                    // and caption from the name.
                    newOmoRoleObj.Name = roleName;

                    // set default values
                    newOmoRoleObj.AuthenticationType = AuthenticationType.Exclusive;

                    // Create the doc data object: 
                    docData = new OracleUILRoleDesDocData(connCtx, 
                                                          newOmoRoleObj,
                                                          uilConn);

                    // Attach the Role Designer's document data sub-events
                    if (eh != null)
                        (eh as DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(docData, 52);

                    // Create the doc view object
                    docView = new OracleUIVRoleDesDocView(docData);

                    // make it visible
                    docView.VSGDocView.SetVisible(true, true);

                }
                else
                {
                    // An existing role's document is looked up under an empty owner schema, the
                    // same key the new-name search uses.
                    roleName = omoRoleObj.Name;

                    // For existing object, its docdata have been registered.
                    docId = GetDocId(roleName, 
                                     string.Empty, 
                                     TypeIDForDoc, 
                                     uilConn.Id);
                    // A hit means the role is already open. That document and its first view are
                    // reused, and it is not refreshed again.
                    docData = (OracleUILRoleDesDocData)OracleUILGlobal.GetDoc(docId);

                    // True only when this call built the document. That alone decides whether the
                    // first refresh runs.
                    bool docNeedsCreation = false;
                    // If doc not found, create it, otherwise just setvisible
                    if (docData == null)
                    {
                        docData = new OracleUILRoleDesDocData(connCtx, omoRoleObj, uilConn);

                        // Attach the Role Designer's document data sub-events
                        if (eh != null)
                            (eh as DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(docData, 52);
                                
                        docNeedsCreation = true;
                    }

                    // All docviews of this document data
                    if (!docNeedsCreation)
                    {
                        // Only a reused document can already have views. The first one found is
                        // the one brought to front.
                        IList docViewList = docData.GetDocViews(typeof(OracleUIVRoleDesDocView));
                        if (docViewList.Count > 0)
                        {
                            // Get the first view
                            docView = (OracleUIVRoleDesDocView)docViewList[0];
                        }
                    }

                    // Create view if necessary
                    if (docView == null)
                    {
                        // A reused document with no views gets a fresh view here.
                        docView = new OracleUIVRoleDesDocView(docData);
                    }

                    // Refresh if document is new
                    if (docNeedsCreation == true)
                    {
                        // The first refresh loads the role from the server. On a fatal error the
                        // new view is closed and null is returned, so no half-loaded window stays
                        // open.
                        OracleUILDocDataRefreshEventArgs eArgs = docData.Refresh(true);
                        if (eArgs.WasFatalError == true)
                        {
                            docView.VSGDocView.Close(false, false);
                            docData = null;
                        }
                    }

                    // Make docview visible
                    if (docData != null)
                    {
                        // Skipped when the document was discarded above.
                        docView.VSGDocView.SetVisible(true, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception yields null, so callers must check the result before use.
                docData = null;

                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILRoleDesDocData.LaunchDocWindow",
                    string.Format("Role designer cannot be launched. Exception when Launching Role Designer for role: {0}", roleName),
                    0, ex);
            }

            return docData;
        }

        /// <summary>
        /// Only an Existing role gets ALTER SQL. Every other state gets CREATE SQL.
        /// </summary>
        public override StringBuilder OnCreateSqlStmt(out string errorMessage)
        {
            errorMessage = String.Empty;

            StringBuilder sqlStmt = new StringBuilder(1024);
            try
            {
                if (m_omoRoleObj.State == ObjectState.Existing)
                {
                    sqlStmt.Append(m_omoRoleObj.GetAlterSQL());
                }
                else
                {
                    sqlStmt.Append(m_omoRoleObj.GetCreateSQL());
                }

                // Add an endline
                if (sqlStmt.Length > 0)
                {
                    // The terminator is added only when SQL was produced, so a role with nothing
                    // to alter yields an empty builder.
                    sqlStmt.Append(";\r\n");
                }
            }
            catch (Exception ex)
            {
                // Errors are returned through errorMessage instead of thrown. The builder is still
                // returned and may hold partial text.
                errorMessage = ex.Message;
            }

            return sqlStmt;
        }

        /// <summary>
        /// Return a Role name for this data object.
        /// </summary>
        public override string GetObjectName()
        {
            return m_omoRoleObj.Name;
        }

        /// <summary>
        /// Refresh the Role designer window.
        /// 
        /// Current implementation: Throw exception if the refresh fails.
        /// </summary>
        public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            // Roles not yet on the server are left as they are.
            try
            {
                // Only existing objects are refreshed.
                if (m_omoRoleObj.State == ObjectState.Existing)
                {
                    // Initialize runs once, before the first Refresh.
                    if (!m_omoRoleObj.IsInitialized)
                    {
                        m_omoRoleObj.Initialize();
                    }
                    m_omoRoleObj.Refresh();
                }
            }
            catch (Exception ex)
            {
                // After logging, the exception is rethrown to the caller.
                OracleSVCDbg.WriteLine(ex);

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    string.Format("OracleUILRoleDesDocData.OnRefreshDBObject for role designer: {0}", Caption),
                    string.Format("Exception when refreshing role object: {0}", m_omoRoleObj.Name),
                    0, ex);

                // Report this exception since something is seriously wrong.
                throw ex;
            }
        }
    } // OracleUILRoleDesDocData
} // Oracle.VsDevTools
