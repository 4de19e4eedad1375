using Oracle.VsDevTools.DDEX_Interface;
using Oracle.Management.Omo;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Forms;
namespace Oracle.VsDevTools
{
    /// <summary>
    /// Document data for the user designer.
    /// </summary>
    internal class OracleUILUserDesDocData : OracleUILDocDataBase
    {
        /// <summary>
        /// Base name used when generating a name for a new user.
        /// </summary>
        private const string m_strBaseName = "USER";

        /// <summary>
        /// An internal local variable used by Record to hold the user doc type.
        /// This is used for constructing Id.
        /// Keep the constructor definition in sync with this i.e. value passed
        /// to the constructor should be the same if Id has to be used. 
        /// </summary>
        internal const string TypeIDForDoc = "User";

        /// <summary>
        /// Document event raised before the document is launched.
        /// </summary>
        private const uint OnBeforeDocumentLaunchEvent = 51;

        private User m_omoUserObj;      // OMO User object
        private OracleUILConn m_uilConn; // Connection where this object is displayed.

        /// <summary>
        /// The caption and Id are both built from m_uilConn and m_omoUserObj, so neither argument
        /// may be null.
        /// </summary>
        internal OracleUILUserDesDocData(OracleUILConnCtx connCtx, User omoUserObj, 
            OracleUILConn uilConn) : 
            base(connCtx)
        {
            // Keep this first since some properties are required by UpdateId and UpdateCaption.
            m_uilConn = uilConn;
        
            // Keep order same. This object needs to be non null when use UpdateCaption.
            this.m_omoUserObj = omoUserObj;
            // Also records the name and owner schema that the base class uses for the Id and
            // caption.
            UpdateId();
            UpdateCaption();

            // Assign help keywords here.
            this.HelpKeywords = new string[] {"Oracle.ODT.VSDevTools.User_Designer"};
        }

        /// <summary>
        /// Overriden IsNew property.
        /// </summary>
        public override bool IsNew
        {
            // Only check the OMO object.
            get 
            {
                // Only ObjectState.New counts as new; every other state is treated as an existing
                // user.
                if (m_omoUserObj.State == ObjectState.New)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Helper to get the OMO User object.
        /// </summary>
        public User OmoUserObj
        {
            get { return m_omoUserObj; }
        }

        /// <summary>
        /// Overridden method for giving object type.
        /// </summary>
        public override OracleUILObjectType ObjectType
        {
            get { return OracleUILObjectType.User; }
        }

        /// <summary>
        /// Sets the internal values contained in the Id.
        /// This has to be called whenever there is a change in any 
        /// property involved in Id.
        /// </summary>
        private void UpdateId()
        {
            // NOTE - Do not change the order of the Id.
            this.Id = OracleUILDocDataBase.GetDocId(m_omoUserObj.Name, m_omoUserObj.OwnerSchemaName,
                TypeIDForDoc, m_uilConn.Id);

            m_objectNameUsedInIDCaption = m_omoUserObj.Name;
            m_ownerSchemaNameUsedInIDCaption = m_omoUserObj.OwnerSchemaName;
        }

        /// <summary>
        /// Helper to update the caption.
        /// </summary>
        private void UpdateCaption()
        {
            this.Caption = String.Format("ORACLE://{0}/{1}/{2}",
                m_uilConn.Name,
                OracleSVCRes.GetString(OracleRESStr.NodeTypeUser),
                m_omoUserObj.Name);
        }

        /// <summary>
        /// Get all the profiles.
        /// </summary>
        internal ProfileCollection GetProfiles()
        {
            return m_uilConn.OmoConn.GetProfiles(false);
        }

        /// <summary>
        /// Get all the table spaces.
        /// </summary>
        /// <returns>All tablespaces in the database</returns>
        internal TableSpaceCollection GetTablespaces()
        {
            return m_uilConn.OmoConn.GetTableSpaces(false);
        }

        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
            // A handler that ran earlier may already have cancelled the save; nothing is logged or
            // written to the output pane in that case.
            if (eventArgs.Cancel == true)
            {
                return;
            }

            string session = "OracleUILUserDesDocData.OnSave";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, session, String.Format("Begin saving changes for user designer: {0}", this.Caption));
            
            string docOwnerWndCaption = String.Empty;
            // The save is refused when IsDesignerOpen reports a designer for the Id this user
            // would take; that designer's caption is passed with the error.
            if (OracleUILHelper.IsDesignerOpen(OracleUILDocDataBase.GetDocId(
                this.m_omoUserObj.Name, this.m_omoUserObj.OwnerSchemaName, 
                TypeIDForDoc, ConnCtx.UILConn.Id), out docOwnerWndCaption, this))
            {
                this.OnSaveError(eventArgs, new OracleUILDocDataError(this,
                    1,
                    docOwnerWndCaption, null, false));
                return;
            }

            try
            {
                // If the connection cannot be opened, the save stops before any output header is
                // written.
                ConnCtx.UILConn.Open();
            }
            catch(Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, session, String.Format("Exception Connection Error for user designer: {0}", this.Caption), 0, ex);
                this.OnSaveError(eventArgs, new OracleUILDocDataError(this,
                    2,
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving),
                        OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow)),
                    null, false, ex));
                return;
            }

            // The inner catch handles every exception from create or alter, so the outer handlers
            // only see exceptions raised inside that catch block.
            try
            {
                try
                {
                    if (m_omoUserObj.State == ObjectState.New)
                    {
                        // Start the output window display.
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                            OracleSVCRes.GetString(OracleRESStr.NodeTypeUser),
                            m_omoUserObj.Name));
                        // The SQL is written before Create runs, so the statement stays visible in
                        // the output pane even when Create throws.
                        this.WriteToOutputWindow(m_omoUserObj.GetCreateSQL());

                        m_omoUserObj.Create();
                    }
                    else
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgAltering),
                            OracleSVCRes.GetString(OracleRESStr.NodeTypeUser),
                            m_omoUserObj.Name));
                        // As with create, the alter SQL is shown before Alter runs.
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_omoUserObj.GetAlterSQL());
                        m_omoUserObj.Alter();
                    }

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                    // The object is reloaded from the database after a successful save.
                    this.Refresh(true);

                    // Update the Id and caption.
                    UpdateId();
                    // A rename changes the Id and caption, so both are rebuilt after the refresh
                    // rather than before the save.
                    UpdateCaption();
                }
                catch(Exception apex)
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(apex.Message);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, session, String.Format("Exception when saving changes from user designer: {0}", this.Caption), 0, apex);

                    if (OracleUILGlobal.UILContext.CanPrompt == true)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                                String.Format(apex.Message),
                                0,
                                OracleVSGMsgBoxBtns.Ok,
                                OracleVSGMsgBoxBtn.Ok,
                                OracleVSGMsgBoxIcon.Warning);

                    }
                    // The caller learns of the failure through Cancel; the Id and caption keep
                    // their values from before the save.
                    eventArgs.Cancel = true;    // Abort operation.
                }
            }
            catch(OracleIntEx intex)
            {
                // A backup at catching internal errors
                OracleSVCDbg.WriteLine(intex);
                // This path does not rethrow, so control falls through to the footer and the exit
                // log.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, session, String.Format("Exception when saving changes from user designer: {0}", this.Caption), 0, intex);
            }
            catch (Exception ex)
            {
                // The footer closes the output block before the exception is rethrown.
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, session, String.Format("Exception when saving changes from user designer: {0}", this.Caption), 0, ex);
                throw ex;
            }

            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, session, String.Format("End saving changes for user designer: {0}", this.Caption));
        }

        /// <summary>
        /// Overriden protected method.
        /// This allows child classes to supply a specific way of refreshing the document.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            // Refresh errors are reported through OnRefreshError and never propagate to the
            // caller.
            try
            {
                RefreshDBObject(eventArgs);
            }
            catch (Exception apex)
            {
                OracleSVCDbg.WriteLine(apex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, String.Format("OracleUILUserDesDocData.OnRefresh for user designer: {0}", this.Caption), String.Format("Exception when refreshing user object: {0}", this.m_omoUserObj.Name), 0, apex);
                this.OnRefreshError(eventArgs,
                    new OracleUILDocDataError(this,
                        1,
                        apex.Message, null, false, apex));
            }
        }

        /// <summary>
        /// OnCreateSqlStmt is required to be overridden and implemented by child classes
        /// so that the base OracleUILViewDocEditor can show (read-only) generated SQL.
        /// This method provides a way for each doc type to generate their own create SQL
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        /// <returns>Returns SQL string built</returns>
        public override StringBuilder OnCreateSqlStmt(out string errorMessage)
        {
            errorMessage = String.Empty;
            StringBuilder s = new StringBuilder(1024);
            try
            {
                // Only an Existing object produces alter SQL; every other state, including New,
                // produces create SQL.
                if (m_omoUserObj.State == ObjectState.Existing)
                {
                    s.Append(m_omoUserObj.GetAlterSQL());
                }
                else
                {
                    s.Append(m_omoUserObj.GetCreateSQL());
                }
                // terminates a non-empty sql with ";"
                if (s.Length > 0)
                {
                    // The terminator is added only to non-empty SQL, so empty SQL returns an empty
                    // builder.
                    s.Append(";" + "\r" + "\n");
                }
            }
            catch (Exception ex)
            {
                // The SQL getter threw before anything was appended, so the caller receives an
                // empty builder together with the message.
                errorMessage = ex.Message;
            }
            return s;
        }

        /// <summary>
        /// Call back from node handler to launch an editor.
        /// </summary>
        /// <param name="omoUserObj">OMO user associated with the doc</param>
        /// <param name="uilConn">Doc connection</param>
        /// <param name="connCtx">Doc context</param>
        /// <returns></returns>
        internal static OracleUILUserDesDocData LaunchDocWindow(User omoUserObj, OracleUILConn uilConn,
            OracleUILConnCtx connCtx)
        {
            return LaunchDocWindow(omoUserObj, uilConn, connCtx, null);
        }

        /// <summary>
        /// Call back from node handler to launch an editor.
        /// </summary>
        /// <param name="omoUserObj">OMO user associated with the doc</param>
        /// <param name="uilConn">Doc connection</param>
        /// <param name="connCtx">Doc context</param>
        /// <param name="eh">Event handler for document creation. It is the utility event connector</param>
        /// <returns></returns>
        internal static OracleUILUserDesDocData LaunchDocWindow(User omoUserObj, OracleUILConn uilConn,
            OracleUILConnCtx connCtx, object eh)
        {
            // Local variables
            string newUserName = String.Empty;
            string docId;
            OracleUILUserDesDocData uilUserDoc = null;
            OracleUIVUserDesDocView uilView = null;

            try
            {
                // A null user means a new-user designer; a name is generated for it.
                if (omoUserObj == null)
                {
                    UserCollection userCol = uilConn.OmoConn.GetUsers(false);
                    RoleCollection roleCol = uilConn.OmoConn.GetRoles(false);

                    // Append a new number suffix to base name until it doesn't conflict with
                    // any doc id
                    int nameCtr = 1;
                    // Candidates are USER1, USER2, and so on. A name is skipped if a database user
                    // or role has it, or if an open document already uses its Id. For example, if
                    // USER1 is a user and USER2 a role, USER3 is chosen.
                    while (true)
                    {
                        newUserName = String.Format("{0}{1}", m_strBaseName, nameCtr++);
                        if (null == userCol[newUserName] &&
                            null == roleCol[newUserName])
                        {
                            docId = OracleUILDocDataBase.GetDocId(newUserName,
                                        String.Empty, TypeIDForDoc, uilConn.Id);
                            // A non-null result only means the name is taken; the loop continues,
                            // and uilUserDoc is reassigned after the loop.
                            uilUserDoc = (OracleUILUserDesDocData)OracleUILGlobal.GetDoc(docId);
                            if (uilUserDoc == null)
                            {
                                // we do not have ids in doc table which are similar
                                // to the one to be created. So break out with the new name.
                                break;
                            }
                        }
                    }

                    User _newUserObj = new User(uilConn.OmoConn);
                    _newUserObj.Name = newUserName;
                    _newUserObj.AuthenticationType = AuthenticationType.None;
                    uilUserDoc = new OracleUILUserDesDocData(connCtx, _newUserObj, uilConn);

                    if (eh != null)
                    {
                        // Attach the handler before doc view is launched i.e. before doc is loaded.
                        (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilUserDoc, OnBeforeDocumentLaunchEvent);
                    }

                    uilView = new OracleUIVUserDesDocView(uilUserDoc);
                    // A new user has nothing to load, so the view is shown without a refresh.
                    uilView.VSGDocView.SetVisible(true, true);
                }
                else
                {
                    newUserName = omoUserObj.Name;
                    docId = OracleUILDocDataBase.GetDocId(omoUserObj.Name, 
                        string.Empty, TypeIDForDoc, uilConn.Id);
                    // An already open designer for this user is reused instead of creating a
                    // second document.
                    uilUserDoc = (OracleUILUserDesDocData)OracleUILGlobal.GetDoc(docId);
                    bool refreshView = false;
                    if (uilUserDoc == null)
                    {
                        uilUserDoc = new OracleUILUserDesDocData(connCtx, omoUserObj, uilConn);
                        if (eh != null)
                        {
                            // Attach the handler before doc view is launched i.e. before doc is loaded.
                            (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilUserDoc, OnBeforeDocumentLaunchEvent);
                        }
                        // Only a newly created document needs its data loaded from the database.
                        refreshView = true;
                    }

                    if (!refreshView)
                    {
                        // For a reused document, its first existing user view is brought forward.
                        IList views = uilUserDoc.GetDocViews(typeof(OracleUIVUserDesDocView));
                        if (views.Count > 0)
                        {
                            uilView = (OracleUIVUserDesDocView)views[0];
                        }
                    }

                    if (uilView == null)
                    {
                        uilView = new OracleUIVUserDesDocView(uilUserDoc);
                    }
                    
                    if (refreshView)
                    {
                        OracleUILDocDataRefreshEventArgs refreshArgs = uilUserDoc.Refresh(true);
                        if (refreshArgs.WasFatalError)
                        {
                            // A fatal load error closes the new view, and null is returned.
                            uilView.VSGDocView.Close(false,false);
                            uilUserDoc = null;
                        }
                    }

                    if (uilUserDoc != null)
                    {
                        uilView.VSGDocView.SetVisible(true, true);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed; callers get null and must handle it.
                uilUserDoc = null;
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                 "OracleUILUserDesDocData.LaunchDocWindow",
                 String.Format("User designer cannot be launched. Exception when Launching User Designer for user: {0}", newUserName), 0, e);
            }

            return uilUserDoc;
        }

        public override string GetObjectName()
        {
            return m_omoUserObj.Name;
        }

        public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            try
            {
                // A New user has no database state, so it is never initialized or refreshed.
                if (m_omoUserObj.State == ObjectState.Existing)
                {
                    if (!m_omoUserObj.IsInitialized)
                    {
                        // Initialization is done once, before the first refresh of an existing
                        // user.
                        m_omoUserObj.Initialize();
                    }
                    m_omoUserObj.Refresh();
                }
            }
            catch(Exception apex)
            {
                OracleSVCDbg.WriteLine(apex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, String.Format("OracleUILUserDesDocData.OnRefreshDBObject for user designer: {0}", this.Caption), String.Format("Exception when refreshing user object: {0}", this.m_omoUserObj.Name), 0, apex);
                // The exception is rethrown after logging so the caller still sees the failure.
                throw apex;
            }
        }
    }
}
