/*
 * Backs a Visual Studio designer document for one database sequence by wrapping an
 * Oracle.Management.Omo.Sequence model and keeping the edited name apart from it. LaunchDocWindow
 * finds the sequence through the connection context, reuses an open document with the same id or
 * builds and refreshes a new one, and then shows its view. CreateNewSequence instead builds an
 * unsaved model under a generated name. OnSave and OnCreateSqlStmt use the model's State to choose
 * between create SQL and alter-then-rename SQL, and both read m_sequenceName and the name-changed
 * flag that the SequenceName setter maintains. After a successful save, the document id and
 * caption are rebuilt from the model's name and owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Oracle.Management.Omo;
using MSVSSDKPkg = Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools
{
    internal class OracleUILSequenceDesignerDocData :OracleUILDocDataBase
    {
        # region Class Constants

        /// <summary>
        /// GetDocId combines this with the sequence name, the owner and the connection id to form
        /// the document id, so every lookup of an open sequence designer depends on this value.
        /// </summary>
        internal const string TypeIDForDoc = "Sequence";

        # endregion

        /// <summary>
        /// The model's State decides behaviour throughout: Added means an unsaved sequence (create
        /// path, IsNew true), and Modified means an existing one (alter path, reloadable in
        /// OnRefreshDBObject).
        /// </summary>
        private Oracle.Management.Omo.Sequence m_omoSeqObj;
        /// <summary>
        /// Set by the SequenceName setter only when the value differs. It is cleared after a
        /// successful save and after a refresh of a Modified object, and it decides whether a
        /// rename is emitted.
        /// </summary>
        private bool m_seqNameChanged;

        /// <summary>
        /// Passes a null event connector, so no refresh-start handler is attached to a newly
        /// created document.
        /// </summary>
        internal static OracleUILSequenceDesignerDocData LaunchDocWindow( 
            string seqName, string ownerSchemaName, OracleUILConnCtx connCtx)
        {
            return LaunchDocWindow(seqName, ownerSchemaName, connCtx, null);
        }

        internal static OracleUILSequenceDesignerDocData LaunchDocWindow(
            string seqName, string ownerSchemaName,
            OracleUILConnCtx connCtx, object eh)
        {
            string METHOD_NAME = "OracleSequenceDesignerDocData.LaunchDocWindow";
            OracleUILSequenceDesignerDocData docData = null;
            // A null result means the sequence was not found. The failure is logged, and null is
            // returned before any document or view is created.
            Oracle.Management.Omo.Sequence omoSeqObj = connCtx.GetSequence(seqName, ownerSchemaName);

            if (omoSeqObj == null)
            {
                OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.ERROR, METHOD_NAME,
                        String.Format("Cannot launch Sequence Designer for sequence object " +
                            "{0}.{1}. Sequence object does not exist in the database",
                            ownerSchemaName, seqName), 0, null);
                return docData;
            }
            try
            {
                omoSeqObj.Initialize();
                // The id built here must match the one the constructor's UpdateId produces for the
                // same name, owner and connection, or an open designer would not be found and a
                // second one would open.
                string docId = GetDocId(seqName, ownerSchemaName, TypeIDForDoc,
                            connCtx.UILConn.Id);
                // The cast holds because TypeIDForDoc is part of the id, so a document under this
                // id was created as a sequence designer.
                docData = (OracleUILSequenceDesignerDocData)OracleUILGlobal.GetDoc(docId);
              
                // Open a new Sequence designer Doc Window if doc doesn't exist or doc was not
                // created due to refresh error when Doc was previously created
                bool isDocDataNew = false;
                if (docData == null)
                {
                    // This constructor looks the sequence up again through connCtx instead of
                    // receiving omoSeqObj.
                    docData = new OracleUILSequenceDesignerDocData(connCtx, seqName, ownerSchemaName);
                    // The handler is attached before the first Refresh below, so it sees the
                    // DocumentDataRefreshStarting event of that initial load.
                    if (eh != null)
                    {
                        ((eh as Oracle.VsDevTools.DDEX_Interface.IOracleProviderDocumentDataEventConnector).
                            AttachEventHandler(docData,
                            (int)RefreshEvents.DocumentDataRefreshStarting));
                    }
                    isDocDataNew = true;
                }

                // Only create doc view when the doc data was created for the first time
                OracleUIVSequenceDesignerDocView docView = null;
                // An existing document reuses its first sequence designer view. A new document, or
                // an existing one with no such view, gets a new view.
                if (!isDocDataNew)
                {
                    IList views = docData.GetDocViews(typeof(OracleUIVSequenceDesignerDocView));
                    if (views.Count > 0)
                        docView = (OracleUIVSequenceDesignerDocView)views[0];
                }
                if (docView == null)
                    docView = new OracleUIVSequenceDesignerDocView(docData);

                // If doc data is created for the first time, refresh the doc data
                if (isDocDataNew)
                {
                    // Only a new document is loaded here; a reused document is shown as it stands.
                    // On a fatal refresh error the view is closed without saving, and null is
                    // returned so the caller never gets a half-loaded document.
                    OracleUILDocDataRefreshEventArgs returnEventArgs = 
                        docData.Refresh(true);
                    if (returnEventArgs.WasFatalError)
                    {
                        docView.VSGDocView.Close(false, false);
                        docData = null;;
                    }
                }

                if (docData != null)
                    docView.VSGDocView.SetVisible(true, true);
            }
            catch (Exception e)
            {
                // Any failure during launch yields null and is logged to both the debug output and
                // the activity log, not rethrown.
                docData = null;
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(
                            OracleVSTraceMsgType.EXCEPTION, METHOD_NAME,
                            String.Format("Sequence designer cannot be launched. " +
                                "Exception when Launching Sequence Designer for sequence: " +
                                "{0}.{1}", ownerSchemaName, seqName), 0, e);
            }

            return docData;
        }




        /// <summary>
        /// The sequence must exist, because the delegated constructor reads its Name at once;
        /// LaunchDocWindow checks for null before calling this.
        /// </summary>
        internal OracleUILSequenceDesignerDocData(
            OracleUILConnCtx connCtx, string sequenceName, string sequenceOwnerSchemaName) :
            this (connCtx, connCtx.GetSequence(sequenceName, sequenceOwnerSchemaName))
        {
        }

        /// <summary>
        /// The name being edited in the designer. It starts as the model's name, changes through
        /// SequenceName, is written into the model when a new sequence is saved, and is passed to
        /// the rename calls and the open-designer check.
        /// </summary>
        private string m_sequenceName = String.Empty;

        // Overloaded constructor to create doc data from omo sequence object
        internal OracleUILSequenceDesignerDocData(
            OracleUILConnCtx connCtx, Oracle.Management.Omo.Sequence sequence) : base(connCtx)
        {
            m_omoSeqObj = sequence;
            // UpdateId and UpdateCaption both read the model's current name and owner, so the
            // model must be assigned first.
            UpdateId();
            m_sequenceName = m_omoSeqObj.Name;
            UpdateCaption();
            this.HelpKeywords = new String[] 
                {"Oracle.ODT.VSDevTools.Sequence_Designer"};
        }

        # region Private constructor helper

        // creates new sequence object. The sequence object is not added to the
        // sequence schema owner's container
        internal static OracleUILSequenceDesignerDocData CreateNewSequence(OracleUILConnCtx connCtx)
        {
            string seqName = "SEQUENCE";

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            int countNum = 1;
            OracleUILSequenceDesignerDocData docData = null;

            // Ensure that sequence object name is unique
            do
            {
                // A name can be free in the database yet already taken by an open, unsaved
                // designer document. The loop therefore also checks the document registry and
                // advances the counter until neither matches. For example, if the helper returns a
                // name with countNum 3 and that document is open, countNum becomes 4 for the next
                // try.
                seqName = OracleUILHelper.GetUniqueObjectName( "SEQUENCE",
                             connCtx.OwnerSchemaName, connCtx.UILConn, countNum,
                             out countNum);
                string docId = GetDocId(seqName,
                            connCtx.OwnerSchemaName, TypeIDForDoc, connCtx.UILConn.Id);
                docData = (OracleUILSequenceDesignerDocData) OracleUILGlobal.GetDoc(docId);
                countNum++;
            } while (docData != null);

            // Creates the sequence model using the schema object
            Oracle.Management.Omo.Sequence newSeq = new Oracle.Management.Omo.Sequence(
                connCtx.OmoSchema);
            newSeq.Name = seqName;
            // The owner is stored with surrounding double quotes, and UpdateId, UpdateCaption and
            // the output messages use this quoted form as is.
            newSeq.OwnerSchemaName = "\""+connCtx.OwnerSchemaName+"\"" ;
            // New sequences start ascending; no other sequence attributes are set here.
            newSeq.Ascending = true;

            OracleUILSequenceDesignerDocData newDocData =
                    new OracleUILSequenceDesignerDocData(connCtx, newSeq);

            return newDocData;
        }

        # endregion

        # region Internal properties

        public Oracle.Management.Omo.Sequence OmoSeqObj
        {
            get
            {
                return m_omoSeqObj;
            }
        }

        # endregion

        # region Public properties

        /// <summary>
        /// Derived only from the model's State being Added. The setter discards its value, so
        /// callers cannot override it.
        /// </summary>
        public override bool IsNew
        {
            get
            {
                if (m_omoSeqObj.State ==
                    Oracle.Management.Omo.ObjectState.Added)
                    return true;
                else
                    return false;
            }
            set
            {
            }
        }

        # endregion

        internal string [] UserSchemaNames
        {
            get
            {
                // Returns null when there is no connection context.
                if(ConnCtx != null)
                {
                    return ConnCtx.GetSchemasForDisplay();
                }

                return null;
            }
        }

        /// <summary>
        /// Called at construction and after each save, so a saved rename moves the document to the
        /// id of its new name. It also records the name and owner the id was built from in the base
        /// fields.
        /// </summary>
        private void UpdateId()
        {
            Id = GetDocId(m_omoSeqObj.Name, m_omoSeqObj.OwnerSchemaName,
               TypeIDForDoc, ConnCtx.UILConn.Id);
            m_objectNameUsedInIDCaption = m_omoSeqObj.Name;
            m_ownerSchemaNameUsedInIDCaption = m_omoSeqObj.OwnerSchemaName;
        }

        public void UpdateCaption()
        {
            Caption = "ORACLE://" + ConnCtx.UILConn.Name + "/" +
                            OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq) + "/" +
                            m_omoSeqObj.OwnerSchemaName + 
                            "/" + m_omoSeqObj.Name;
        }

        // seq node does not have parent
        private void UpdateNodePath()
        {
        }

        # region OracleUILDocDataBase virtual/overriding methods



        protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            // Refresh failures are not thrown to the caller. They are logged and passed to
            // OnRefreshError as error code 1 with the exception attached.
            try
            {
                RefreshDBObject(eventArgs);
            }
            catch (Exception e)
            {
                
                OracleSVCDbg.WriteLine(e);
                
                
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUILSequenceDesignerDocData.OnRefresh for sequence designer: {0}", 
                    Caption), String.Format("Exception when refreshing sequence object: {0}.{1}",
                    m_omoSeqObj.OwnerSchemaName, m_omoSeqObj.Name), 0, e);
                OnRefreshError(eventArgs, new OracleUILDocDataError(this, 1, e.Message, null, false, e, false));
            }
        }


        //OnSavedatabaseobjects
        public override bool OnSave(OracleUILDocDataSaveArgs args)
        {
            string METHOD_NAME = "OracleUILSeqDesignerDocData.OnSave";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                METHOD_NAME, String.Format("Begin saving changes for sequence designer: {0}",
                Caption), 0, null);
            string msg = string.Empty;
            // The check uses the edited name, not the model's name, so a save is refused while
            // another designer is open under the target id. The reason is reported through
            // OnSaveError.
            if (OracleUILHelper.IsDesignerOpen(
                    GetDocId(m_sequenceName, m_omoSeqObj.OwnerSchemaName, TypeIDForDoc,
                        ConnCtx.UILConn.Id), out msg, this))
            {
                OnSaveError(new OracleUILDocDataSaveEventArgs(this, args), new OracleUILDocDataError(
                    this, 1, msg, null, false, null, false));
                return false;
            }

            try
            {
                //Open database connection (This is to check if the connection
                //is already open before executing the SQL.
                try
                {
                    // Opening the connection first means a broken connection is reported as error
                    // code 2, with a reopen-window message, before any SQL is generated or run.
                    ConnCtx.UILConn.Open();
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        METHOD_NAME, String.Format("Exception Connection Error for sequence designer: {0}",
                        Caption), 0, e);
                    OnSaveError(new OracleUILDocDataSaveEventArgs(this,args), new OracleUILDocDataError(this,
                        2,
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving),
                        OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow)), null,
                        false, e, false));
                    return false;
                }

                try
                {
                    // sets name if newly added
                    if (m_omoSeqObj.State == ObjectState.Added)
                    {
                        m_omoSeqObj.Name = m_sequenceName;
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                                OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq),
                                m_omoSeqObj.OwnerSchemaName+"."+m_omoSeqObj.Name)
                            );
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                            m_omoSeqObj.GetCreateSQL(OracleUILConn.AppendSchemaName));
                        m_omoSeqObj.Create(OracleUILConn.AppendSchemaName);
                    }
                    else
                    {
                        // For an existing sequence, the alter SQL is shown and run first. The
                        // rename follows only when the name was edited and the object is not new.
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                                String.Format(OracleSVCRes.GetString(OracleRESStr.MsgAltering),
                                OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq),
                                m_omoSeqObj.OwnerSchemaName + "." + m_omoSeqObj.Name)
                            );
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                            m_omoSeqObj.GetAlterSQL(OracleUILConn.AppendSchemaName));
                        m_omoSeqObj.Alter(OracleUILConn.AppendSchemaName);
                        
                        if (NameChanged && !IsNew)
                        {
                            String newseqName = m_omoSeqObj.Name;
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                                m_omoSeqObj.GetRenameSQL(m_sequenceName, OracleUILConn.AppendSchemaName));
                            m_omoSeqObj.Rename(m_sequenceName, OracleUILConn.AppendSchemaName);
                        }
                        
                    }

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                    // After a successful save the model is reloaded. The flag is then cleared, and
                    // the id and caption are rebuilt from the model, so the document tracks its
                    // renamed identity.
                    Refresh(true);

                    NameChanged    = false;
                    UpdateId();
                    UpdateCaption();
                }
                catch (Exception e)
                {
                    // A failure while executing SQL is echoed to the output pane and the activity
                    // log. A message box appears only when prompting is allowed, and the method
                    // returns false without resetting the name or flag.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        String.Format("OracleUILSequenceDesignerDocData.OnSave for sequence designer: {0}", 
                        Caption), "Exception when saving changes to database", 0, e);
                    if (OracleUILGlobal.UILContext.CanPrompt)
                        OracleUILGlobal.VSGPkg.ShowMessageBox (OracleUILGlobal.UILContext.MessageBoxTitle,
                                String.Format(e.Message), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                OracleVSGMsgBoxIcon.Warning);
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                    return false;
                }
            }
            catch (OracleIntEx e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUILSequenceDesignerDocData.OnSave for sequence designer: {0}",
                    Caption), "Exception when saving changes to database", 0, e);
            }
            catch (Exception e)
            {
                // Any other exception still closes the output pane section before it is logged and
                // rethrown.
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUILSequenceDesignerDocData.OnSave for sequence designer: {0}",
                    Caption), "Exception when saving changes to database", 0, e);
                throw e;
            }
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                METHOD_NAME, String.Format("End saving changes for sequence designer: {0}",
                Caption), 0, null);
            return true;
        }

        # endregion

        /// <summary>
        /// Builds the SQL script that a save would run, without executing it. Errors are returned
        /// in errorMessage together with whatever text was built so far.
        /// </summary>
        public override StringBuilder OnCreateSqlStmt(out string errorMessage)
        {
            errorMessage = String.Empty;
            StringBuilder sqlText = new StringBuilder(1024);
            try
            {
                // Only the Modified state produces alter SQL. Every other state, including Added,
                // takes the create branch.
                if(m_omoSeqObj.State == ObjectState.Modified)
                {
                    // alter sequence
                    sqlText.Append(m_omoSeqObj.GetAlterSQL(OracleUILConn.AppendSchemaName));

                    // Each terminator is appended only when the generated text is non-empty, so an
                    // alter with no changes contributes nothing.
                    if(sqlText.Length != 0)
                        sqlText.Append(";\r\n");

                    // rename it
                    if (m_seqNameChanged && !IsNew)
                    {
                        sqlText.Append(m_omoSeqObj.GetRenameSQL(m_sequenceName, OracleUILConn.AppendSchemaName));

                        if(sqlText.Length != 0)
                            sqlText.Append(";");
                    }
                }
                else
                {
                    // create format
                    m_omoSeqObj.Name = Oracle.Management.Omo.Utils.AddQuotes( m_sequenceName );
                    // The create branch first overwrites the model's Name with the quoted edited
                    // name, so generating this preview changes the model.
                    sqlText.Append(m_omoSeqObj.GetCreateSQL(OracleUILConn.AppendSchemaName));

                    if(sqlText.Length != 0)
                    {
                        sqlText.Append(";\r\n");
                    }
                }
            }
            catch(Exception e)
            {
                errorMessage = e.Message;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUILSequenceDesignerDocData.OnCreateSqlStmt for sequence " +
                    "designer: {0}", Caption), "Exception when generating create or replace SQL " +
                    "statements for sequence", 0, e);
            }
            return sqlText;
        }

        # region Internal properties

        internal string SequenceName
        {
            get
            {
                return m_sequenceName;
            }
            set
            {
                // A value equal to the current name leaves the flag alone. Setting a name back
                // does not clear it: for example, "A" to "B" sets the flag, and "B" back to "A"
                // leaves it true.
                if (!value.Equals(m_sequenceName))
                {
                    m_sequenceName = value;
                    m_seqNameChanged = true;
                }
            }
        }
        
        internal bool NameChanged
        {
            get
            {
                return m_seqNameChanged;
            }

            // Lets OnSave clear the flag after a successful save.
            set
            {
                m_seqNameChanged = value;
            }
        }

        # endregion

        #region DBObject refresh methods

        public override OracleUILObjectType ObjectType
        {
            get { return OracleUILObjectType.Sequence; }
        }

        /// <summary>
        /// Returns the edited name, which can differ from the model's Name until a save.
        /// </summary>
        public override string GetObjectName()
        {
            return m_sequenceName;
        }

        public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            try
            {
                // Only a Modified sequence is reloaded from the database; other states skip the
                // reload, so an unsaved new sequence is left as it is. The model is initialized
                // first if needed, and the refresh clears the rename flag without resetting
                // m_sequenceName.
                if(m_omoSeqObj.State == ObjectState.Modified)
                {
                    if(!m_omoSeqObj.IsInitialized)
                    {
                        m_omoSeqObj.Initialize();
                    }

                    m_omoSeqObj.Refresh();

                    m_seqNameChanged       = false;
                }
            }
            catch(Exception e)
            {
                OracleSVCDbg.WriteLine(e);


                // The failure is logged here and then rethrown, so the caller still sees it.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUILSequenceDesignerDocData.OnRefreshDBObject for sequence designer: {0}", Caption),
                    String.Format("Exception when refreshing sequence object: {0}.{1}",
                    m_omoSeqObj.OwnerSchemaName, m_omoSeqObj.Name), 0, e);

                throw e;
            }
        }

        #endregion
   }
}
