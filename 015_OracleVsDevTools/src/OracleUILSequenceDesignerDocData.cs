/*
 * Holds the editable state of one Oracle sequence in a one-row DataTable and moves it between that
 * row and a Sequence object from the connection context. LaunchDocWindow and CreateNewSequence
 * find or build the doc data under an ID made from name, schema, type tag and connection, then
 * show a designer view for it. The row's Original version keeps the name as last loaded or saved,
 * so refresh, save and script generation look the database object up by that name and add a rename
 * when the Current name differs. Loading copies object values into the row and accepts them.
 * Saving copies the row into a clone or a fresh object, runs create or alter plus rename, accepts
 * the changes, then refreshes and rebuilds the ID and caption.
 */
#define VSDBG

using System;
using System.Text;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;

using Microsoft.Win32;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using EnvDTE80;

using System.Windows.Forms;
using Microsoft.VisualStudio;

using Oracle.VsDevTools.DDEX_Interface;

using Oracle.Management.Omo;
using System.Collections;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// This is the core class For the Sequence Designer (doc Data). The core class Is 
    /// created by the package object.  There Is one core class created per sequence designer window. 
    /// This Class Is normally associated with the document manager.
    /// </summary>
    internal class OracleUILSequenceDesignerDocData : OracleUILDocDataBase
    {
        /// <summary>
        /// Column names of the property table; each constant names one column added in the
        /// constructor, and the properties and copy methods index the row by these names.
        /// </summary>
        public const string SEQCREATE = "Create";
        public const string SEQNAME = "Name";
        public const string SEQSCHEMA = "OwnerSchema";
        public const string SEQASCENDING = "Ascending";
        public const string SEQDESCENDING ="Descending";
        public const string SEQMINVAL = "MinValue";
        public const string SEQMAXVAL = "MaxValue";
        public const string SEQINCREMENT = "Increment";
        public const string SEQSTARTWITH = "StartWith";
        public const string SEQALLOWCYCLE = "AllowCycle";
        public const string SEQORDERVALS = "OrderValues";
        public const string SEQCACHE = "Cache";
        public const string SEQCACHESIZE = "CacheSize";

        /// <summary>
        /// Type tag passed to GetDocId together with name, schema and connection id, so sequence
        /// document IDs carry this tag.
        /// </summary>
        internal const string TypeIDForDoc = "Sequence";

        /// <summary>
        /// Table with exactly one row, added in the constructor; the row's Current version holds
        /// edits and its Original version holds the last loaded or saved values.
        /// </summary>
        System.Data.DataTable m_dtSeqProps;

        /// <summary>
        /// Returns the only row; every member that reads or writes properties goes through Rows[0].
        /// </summary>
        internal DataRow DataRow
        {
            get
            {
                return m_dtSeqProps.Rows[0];
            }
        }

        /// <summary>
        /// The getter reads the Current version without quotes; the setter edits inside
        /// BeginEdit/EndEdit, so the Original version keeps the old name until AcceptChanges, which
        /// is what rename detection compares against.
        /// </summary>
        internal string SequenceName
        {
            get
            {
                return GetSequenceName(DataRowVersion.Current);
            }
            set
            {
                DataRow.BeginEdit();
                DataRow[SEQNAME] = value;
                DataRow.EndEdit();
            }
        }

        /// <summary>
        /// Reads the name column at the given row version and strips quotes; Original gives the
        /// name the database object has now, Current gives the edited name.
        /// </summary>
        private string GetSequenceName(DataRowVersion rowVersion)
        {
            return OracleUILHelper.RemoveQuotes((string)DataRow[SEQNAME, rowVersion]);
        }


        /// <summary>
        /// Current schema without quotes; refresh, save and script generation pair it with the
        /// Original name to locate the database object.
        /// </summary>
        internal string SequenceSchema
        {
            get
            {
                return OracleUILHelper.RemoveQuotes((string)DataRow[SEQSCHEMA]);
            }
        }


        /// <summary>
        /// Returns the doc data shown in a designer, or null when the sequence is not found, the
        /// first refresh is fatal or any exception occurs; an already open document for the same
        /// name, schema and connection is reused instead of built again.
        /// </summary>
        internal static OracleUILSequenceDesignerDocData LaunchDocWindow(string seqName,
                                        string ownerSchemaName,
                                        OracleUILConnCtx connCtx, object eh)
        {
            string thisMethodName = "OracleSequenceDesignerDocData.LaunchDocWindow";
            OracleUILSequenceDesignerDocData docDataNew = null;

            // Checked before anything else, so a missing sequence only writes to the activity log
            // and returns null without creating a window.
            Sequence sObj = connCtx.GetSequence(seqName, ownerSchemaName);
            if (sObj == null)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, thisMethodName,
                    string.Format("Cannot launch Sequence Designer for sequence object {0}.{1}. Sequence object does not exist in the database",
                        ownerSchemaName, seqName),0,  null);
                return docDataNew;
            }

            try
            {
                // The fetched object is initialized before the doc data is looked up; an exception
                // here is logged and null is returned.
                sObj.Initialize();

                // The same name, schema, type tag and connection id always give the same ID, so a
                // second launch finds the document opened by the first.
                string docID = GetDocId(seqName, ownerSchemaName, TypeIDForDoc, connCtx.UILConn.Id);

                docDataNew = (OracleUILSequenceDesignerDocData)OracleUILGlobal.GetDoc(docID);

                // If we don't have one already, instantiate a doc manager and set it up
                // Set up the doc manager (this gets associated with a document view as well)

                bool bSignalCreateFinished = false;

                // bSignalCreateFinished marks doc data built in this call; only that case gets the
                // initial refresh and the event handler attachment below.
                if (docDataNew == null)
                {
                    docDataNew = new OracleUILSequenceDesignerDocData(connCtx, seqName, ownerSchemaName, false);
                    bSignalCreateFinished = true;
                }

                //only reuse existing DocViews. IF no doc views are available than create new one.

                OracleUIVSequenceDesignerDocView docView = null;


                // For existing doc data the first designer view is reused; freshly built doc data
                // has no views yet, so one is created for it.
                if (!bSignalCreateFinished)
                {
                    IList docViews = docDataNew.GetDocViews(typeof(OracleUIVSequenceDesignerDocView));
                    if (docViews.Count > 0)
                    {
                        docView = (OracleUIVSequenceDesignerDocView)docViews[0];
                    }
                }

                if(docView == null)
                {
                    docView = new OracleUIVSequenceDesignerDocView(docDataNew);
                }

                // Initialize the core with the document manager
                if (bSignalCreateFinished)
                {
                    // A fatal refresh closes the new view without events and without saving, and
                    // the caller gets null so no half-loaded designer stays open; otherwise, when
                    // eh is given, the doc data is attached to it as a sequence type.
                    OracleUILDocDataRefreshEventArgs refreshArgs = docDataNew.Refresh(true);
                    if (refreshArgs.WasFatalError == true)
                    {
                        docView.VSGDocView.Close(false /*don't do events*/, false /*dont't save changes*/);
                        docDataNew = null;
                    }
                    else if(eh!=null)
                    {
                        (eh as Oracle.VsDevTools.DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(docDataNew, (int)DDEX.OracleProviderTypes.SequenceType);
                    }
                }

                // The window is shown only when the doc data survived; for reused doc data this
                // brings its existing view forward.
                if (docDataNew != null)
                {
                    docView.VSGDocView.SetVisible(true, true /* always */);
                }
            }
            catch (System.Exception exc)
            {
                // report to trace
                docDataNew = null;
                // Any exception in the launch path clears the result, so the caller sees null
                // after it is traced and logged.
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, thisMethodName,
                    String.Format("Sequence designer cannot be launched. Exception when Launching Sequence Designer for sequence: {0}.{1}",
                        ownerSchemaName, seqName), 0, exc);
            }

            return docDataNew;
        }

        /// <summary>
        /// constructor
        /// </summary>
        internal OracleUILSequenceDesignerDocData(OracleUILConnCtx connCtx, string seqName, string schemaName):this(connCtx, seqName, schemaName, false)
        {
        }

        /// <summary>
        /// Builds the typed columns and the single row, loads the sequence from the database or
        /// creates an empty one, copies it into the row, and only then computes ID and caption,
        /// which both read the row.
        /// </summary>
        internal OracleUILSequenceDesignerDocData(OracleUILConnCtx connCtx, string seqName, string schemaName, bool bCreateNew)
            :
            base(connCtx)
        {
            // Column types must match the casts in CopyPropertiesFromDataTableToOmoObject, which
            // reads bool and decimal values back out.
            m_dtSeqProps = new DataTable(); ;

            // add columns for our user interface fields!
            m_dtSeqProps.Columns.Add(SEQCREATE, typeof(bool));
            m_dtSeqProps.Columns.Add(SEQNAME, typeof(string));
            m_dtSeqProps.Columns.Add(SEQSCHEMA, typeof(string));
            m_dtSeqProps.Columns.Add(SEQASCENDING, typeof(bool));
            m_dtSeqProps.Columns.Add(SEQDESCENDING, typeof(bool));
            m_dtSeqProps.Columns.Add(SEQMINVAL, typeof(decimal));
            m_dtSeqProps.Columns.Add(SEQMAXVAL, typeof(decimal));
            m_dtSeqProps.Columns.Add(SEQINCREMENT, typeof(decimal));
            m_dtSeqProps.Columns.Add(SEQSTARTWITH, typeof(decimal));
            m_dtSeqProps.Columns.Add(SEQALLOWCYCLE, typeof(bool));
            m_dtSeqProps.Columns.Add(SEQORDERVALS, typeof(bool));
            m_dtSeqProps.Columns.Add(SEQCACHE, typeof(bool));
            m_dtSeqProps.Columns.Add(SEQCACHESIZE, typeof(decimal));

            // The only row the class uses; its Create flag stores bCreateNew and drives IsNew.
            DataRow row = m_dtSeqProps.Rows.Add();
            row[SEQCREATE] = bCreateNew;

            Sequence seqObj;
            if (!bCreateNew)
            {
                // LaunchDocWindow checks that this same lookup returns an object before calling
                // with bCreateNew false.
                seqObj = m_connCtx.GetSequence(seqName, schemaName);
            }
            else
            {
                // create an empty sequence object
                seqObj = new Sequence(this.ConnCtx.OmoSchema);
                // Name and schema are quoted on the object; copying into the row formats them, and
                // the name and schema properties strip the quotes again.
                seqObj.Name = Utils.AddQuotes(seqName);
                seqObj.OwnerSchemaName = Utils.AddQuotes(schemaName);
            }

            // This copy ends with AcceptChanges, so right after construction Original and Current
            // hold the same values.
            CopyPropertiesFromOmoObjToDataTable(seqObj);

            // this MUST be executed to set up our ID
            UpdateId();
            UpdateCaption();
            HelpKeywords = new string[] {
                "Oracle.ODT.VSDevTools.Sequence_Designer"
            };
        }


        /// <summary>
        /// Picks a name unused by GetUniqueObjectName's search and by any open sequence document on
        /// this connection, then builds new, unsaved doc data for it in the connection's owner
        /// schema.
        /// </summary>
        internal static OracleUILSequenceDesignerDocData CreateNewSequence(OracleUILConnCtx connCtx)
        {
            string defaultName = "SEQUENCE";

            OracleUILSequenceDesignerDocData docData = (OracleUILSequenceDesignerDocData)null;

            // Shows a wait cursor while the name search runs.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            int nStart = 1;
            string nextID;
            while (true)
            {
                // nStart is both the starting suffix and the suffix found; if a document with the
                // resulting ID is already open, for example another unsaved new sequence, the
                // counter moves one past it and the search resumes.
                defaultName = OracleUILHelper.GetUniqueObjectName("SEQUENCE",
                    connCtx.OwnerSchemaName, connCtx.UILConn, nStart, out nStart);

                nextID = GetDocId(defaultName, connCtx.OwnerSchemaName, TypeIDForDoc, connCtx.UILConn.Id);

                docData = (OracleUILSequenceDesignerDocData)OracleUILGlobal.GetDoc(nextID);

                if (docData == null)
                    break;

                // Example: a search from 1 returns the name with suffix 3, a document with that ID
                // is open, so the next search starts from 4; the loop ends only when no open
                // document has the ID.
                nStart++;
            }

            // Create DocData
            OracleUILSequenceDesignerDocData newSeqDesignerDocData =
                new OracleUILSequenceDesignerDocData(connCtx, defaultName, connCtx.OwnerSchemaName, true);

            return newSeqDesignerDocData;
        }

        /// <summary>
        /// True until the first successful save clears the Create column.
        /// </summary>
        public override bool IsNew
        {
            get
            {
                return (bool)DataRow[SEQCREATE];
            }
        }

        /// <summary>
        /// Schema list from the connection context, or null when there is none.
        /// </summary>
        internal string[] UserSchemaNames
        {
            get
            {
                if (ConnCtx != null)
                {
                    return ConnCtx.GetSchemasForDisplay();
                }
                return null;
            }
        }

        // Update the ID associated with this instance
        // Called by the constructor and upon successful save
        // Gets all fields from the underlying base table, concatenates
        // them and sets the m_DocID field
        void UpdateId()
        {
            // Uses the Current name, so after a save that renamed the sequence the document is
            // found under its new ID and the name and schema used for the ID are stored alongside
            // it.
            string partlySeqName = SequenceName;
            string partlyOwnerSchemaName = SequenceSchema;
            Id = GetDocId(partlySeqName, partlyOwnerSchemaName, TypeIDForDoc,  ConnCtx.UILConn.Id);
            m_objectNameUsedInIDCaption = partlySeqName;
            m_ownerSchemaNameUsedInIDCaption = partlyOwnerSchemaName;
        }

        // This is the caption for the edit/browse view of the Sequence
        public void UpdateCaption()
        {
            string partlySeqName = SequenceName;
            string partlyOwnerSchemaName = SequenceSchema;
            Caption = String.Format("ORACLE://{0}/{1}/{2}/{3}", ConnCtx.UILConn.Name,
                  OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq), partlyOwnerSchemaName, partlySeqName);

        }

        private void UpdateNodePath()
        {
        }

        /// <summary>
        /// Does nothing for unsaved sequences; otherwise reloads the database object and copies it
        /// into the row, which replaces unsaved edits. Exceptions are logged and reported through
        /// OnRefreshError instead of being thrown.
        /// </summary>
        protected override void  OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            try
            {
                if (!IsNew)
                {
                    RefreshDBObject(eventArgs);

                    // The Original name is used because the Current name may hold an unsaved
                    // rename that does not exist in the database yet.
                    string oldSeqName = GetSequenceName(DataRowVersion.Original);
                    string oldOwnerSchemaName = SequenceSchema;

                    Sequence seqObj = m_connCtx.GetSequence(oldSeqName, oldOwnerSchemaName);

                    if (seqObj != null)
                    {
                        CopyPropertiesFromOmoObjToDataTable(seqObj);
                    }
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);

                string partlySeqName = GetSequenceName(DataRowVersion.Original);
                string partlyOwnerSchemaName = SequenceSchema;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                   string.Format("OracleUILSequenceDesignerDocData.OnRefresh for sequence designer: {0}", Caption),
                   String.Format("Exception when refreshing sequence object: {0}.{1}", partlyOwnerSchemaName, partlySeqName),
                   0, e);

                OnRefreshError(eventArgs, new OracleUILDocDataError(this, OracleUILDocDataError.IdGenericError, e.Message, null, false, e, false));
            }
        }

        /// <summary>
        /// Called by package host to save the sequence changes to the database.
        /// </summary>
        public override bool OnSave(OracleUILDocDataSaveArgs args)
        {
            // Refuses to save when another designer is open under the target ID, opens the
            // connection, runs create or alter plus rename, and on success accepts changes and
            // rebuilds ID and caption. Returns false on any handled failure.
            string thisMethodName = "OracleUILSeqDesignerDocData.OnSave";

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                thisMethodName, string.Format("Begin saving changes for sequence designer: {0}", Caption), 0, null);

            string existCapName = string.Empty;
            bool bRetVal = false;

            string newSeqName = SequenceName;
            string oldSeqName = GetSequenceName(DataRowVersion.Original);
            string ownerSchemaName = SequenceSchema;
            string qualifySeqName = OracleUIVHelper.FormatIdentifier(ownerSchemaName, newSeqName, null, null,
                        ConnCtx.OwnerSchemaName); // can either use new or old name. new name will be easier when creating

            // Example: renaming SEQ1 to SEQ2 while another window edits SEQ2 stops here with an
            // error and touches no database object.
            if (OracleUILHelper.IsDesignerOpen(OracleUILDocDataBase.GetDocId(newSeqName, ownerSchemaName,
                TypeIDForDoc, ConnCtx.UILConn.Id), out existCapName, this))
            {
                OnSaveError(new OracleUILDocDataSaveEventArgs(this, args),
                    new OracleUILDocDataError(this, OracleUILDocDataError.IdGenericError, existCapName, null, false, null, false));
                return false;
            }


            try
            {
                try
                {
                    // A connection failure is reported as a connection error and returns false
                    // before any header is written to the output window.
                    ConnCtx.UILConn.Open();  // need to go online
                }
                catch (System.Exception exc)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                         thisMethodName, string.Format("Exception Connection Error for sequence designer: {0}", Caption), 0, exc);

                    OnSaveError(new OracleUILDocDataSaveEventArgs(this, args),
                        new OracleUILDocDataError(this, OracleUILDocDataError.IdConnectionError,
                             String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving),
                                OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow)), null, false, exc, false));

                    return false;
                }

                try
                {
                    Sequence seqObj = null;
                    // Existing objects are cloned and the clone receives the edits, so the object
                    // returned by GetSequence is not modified directly; new sequences get a fresh
                    // object.
                    if (!IsNew)
                        seqObj = m_connCtx.GetSequence(oldSeqName, ownerSchemaName);

                    if (seqObj == null)
                        seqObj = new Sequence(m_connCtx.OmoSchema);
                    else
                        seqObj = seqObj.Clone();

                    CopyPropertiesFromDataTableToOmoObject(seqObj);

                    // Create or alter is chosen from the object's State after the copy, and the
                    // SQL text is shown in the output window before it runs.
                    if (seqObj.State == ObjectState.NotInDatabase)
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                                    OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq), qualifySeqName));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(seqObj.GetCreateSQL(OracleUILConn.AppendSchemaName));
                        seqObj.Create(OracleUILConn.AppendSchemaName);

                        // Clearing the Create flag makes IsNew false, so later saves, refreshes
                        // and scripts treat the sequence as existing.
                        DataRow.BeginEdit();
                        DataRow[SEQCREATE] = false;
                        DataRow.EndEdit();
                    }
                    else
                    {
                        OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgAltering),
                                OracleSVCRes.GetString(OracleRESStr.NodeTypeSeq), qualifySeqName));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(seqObj.GetAlterSQL(OracleUILConn.AppendSchemaName));
                        seqObj.Alter(OracleUILConn.AppendSchemaName);
                        // Alter runs first on the object found under the old name, then the rename
                        // with the quoted new name.
                        if (!oldSeqName.Equals(newSeqName))
                        {
                            string newSeqNameQuoted = Utils.AddQuotes(newSeqName);
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(seqObj.GetRenameSQL(newSeqNameQuoted, OracleUILConn.AppendSchemaName));
                            seqObj.Rename(newSeqNameQuoted, OracleUILConn.AppendSchemaName);
                        }
                    }

                    // Makes the saved values the new Original version, so the next save compares
                    // names against the one just saved.
                    m_dtSeqProps.AcceptChanges();

                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                    // Reloads from the database, then rebuilds ID and caption so they follow a
                    // renamed sequence.
                    Refresh(true);
                    UpdateId();
                    UpdateCaption();
                    bRetVal = true;
                }
                catch (System.Exception exc)
                {
                    // Database failures print a failed message, are logged, and show a message box
                    // only when prompting is allowed; AcceptChanges is skipped, so the user's
                    // edits stay in the row and the method returns false.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(exc.Message);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        String.Format("OracleUILSequenceDesignerDocData.OnSave for sequence designer: {0}", Caption),
                        "Exception when saving changes to database", 0, exc);

                    if (OracleUILGlobal.UILContext.CanPrompt)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, string.Format(exc.Message, new object[0]), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    }
                }
            }
            catch (OracleIntEx exc)
            {
                // OracleIntEx is only traced and logged; the method then writes the footer and
                // returns the current result.
                OracleSVCDbg.WriteLine(exc);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUILSequenceDesignerDocData.OnSave for sequence designer: {0}", Caption),
                    "Exception when saving changes to database", 0, exc);
            }
            catch (System.Exception exc)
            {
                // Any other exception gets the footer written, is logged, and is rethrown to the
                // caller.
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUILSequenceDesignerDocData.OnSave for sequence designer: {0}", Caption),
                    "Exception when saving changes to database", 0, exc);

                throw;  // rethrows internal exceptions
            }

            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                thisMethodName, string.Format("End saving changes for sequence designer: {0}", Caption), 0, null);

            return bRetVal;
        }

        /// <summary>
        /// Copy properties over to an OMO Sequence Object
        /// </summary>
        private void CopyPropertiesFromDataTableToOmoObject(Sequence seqObj)
        {
            // Direction comes only from the Ascending column; the Descending column is not read.
            // Each cast throws when its column holds a value of another type or DBNull.
            DataRow row = m_dtSeqProps.Rows[0];

            seqObj.Ascending = (bool)row[SEQASCENDING];
            seqObj.MinimumValue = (decimal)row[SEQMINVAL];
            seqObj.MaximumValue = (decimal)row[SEQMAXVAL];
            seqObj.Interval = (decimal)row[SEQINCREMENT];
            seqObj.Recycle = (bool)row[SEQALLOWCYCLE];
            seqObj.Order = (bool)row[SEQORDERVALS];
            // Cache size is taken only when caching is on: Cache true with CacheSize 50 gives 50,
            // Cache false gives 0 whatever CacheSize holds.
            seqObj.CacheSize = (bool)row[SEQCACHE] ? (decimal)row[SEQCACHESIZE] : 0;

            // for new sequences, we will always need to 
            // pass in the object name in the sequence.
            if (seqObj.State != ObjectState.InDatabase)
            {
                // Name, schema and start value are copied only to objects not in the database; for
                // existing sequences the name changes through the rename statement and StartWith
                // is not applied.
                seqObj.Name = (string)row[SEQNAME];
                seqObj.OwnerSchemaName = (string)row[SEQSCHEMA];
                seqObj.StartWith = (decimal)row[SEQSTARTWITH];
            }
        }

        /// <summary>
        /// Copies entire state from the Omo sequence object to the data table
        /// </summary>
        private void CopyPropertiesFromOmoObjToDataTable(Sequence seqObj)
        {
            // Writes every column in one edit and then accepts the row, so loaded values do not
            // count as user changes and Original matches the object.
            DataRow row = m_dtSeqProps.Rows[0];
            row.BeginEdit();

            row[SEQNAME] = OracleUIVHelper.FormatIdentifier(seqObj.Name);
            row[SEQSCHEMA] = OracleUIVHelper.FormatIdentifier(seqObj.OwnerSchemaName);
            row[SEQASCENDING] = seqObj.Ascending; 
            row[SEQDESCENDING] = !seqObj.Ascending; 
            row[SEQMINVAL] = seqObj.MinimumValue; 
            row[SEQMAXVAL] = seqObj.MaximumValue;
            row[SEQINCREMENT] = seqObj.Interval;
            row[SEQSTARTWITH] = seqObj.StartWith;
            row[SEQALLOWCYCLE] = seqObj.Recycle;
            row[SEQORDERVALS] = seqObj.Order;

            // A cache size of 0 clears the Cache flag and puts 20 in CacheSize, so turning caching
            // on shows a starting value; a cache size of 100 gives Cache true and CacheSize 100.
            if(seqObj.CacheSize > 0)
            {
                row[SEQCACHE] = true;
                row[SEQCACHESIZE] = seqObj.CacheSize;
            }
            else
            {
                row[SEQCACHE] = false;
                row[SEQCACHESIZE] = 20;
            }

            row.EndEdit();
            row.AcceptChanges();
        }

        /// <summary>
        /// using the values in this datatable, construct a create/replace SQL statement
        /// </summary>
        public override StringBuilder OnCreateSqlStmt(out string errorMessage)
        {
            // Builds the script from the row without going online, looking the object up by
            // Original name. Any exception sets errorMessage and returns whatever text was
            // appended before it.
            errorMessage = string.Empty; 

            StringBuilder createSql = new StringBuilder(1024);

            try
            {
                string newSequenceName = this.SequenceName;
                string oldSequenceName = this.GetSequenceName(DataRowVersion.Original);
                string oldSequenceSchema = this.SequenceSchema;

                //do not open a connection. we want to use data available in the datatable 

                Sequence sObj = null;

                if (!IsNew)
                {
                    sObj = m_connCtx.GetSequence(oldSequenceName, oldSequenceSchema);
                }

                if (sObj == null)
                {
                    sObj = new Sequence(m_connCtx.OmoSchema);
                }
                else
                {
                    sObj = sObj.Clone();
                }

                //this method will raise exceptions for invalid values - catch it.
                this.CopyPropertiesFromDataTableToOmoObject(sObj);

                if (sObj.State == ObjectState.InDatabase)
                {
                    createSql.Append(sObj.GetAlterSQL(OracleUILConn.AppendSchemaName));

                    // The separator is added only when alter text was produced; if alter text is
                    // empty and only the name changed, the script is the rename followed by a
                    // semicolon.
                    if (createSql.Length != 0) createSql.Append(";" + Environment.NewLine);

                    //We need to generate rename statement. Just do a string comapare here! 
                    if (!oldSequenceName.Equals(newSequenceName))
                    {
                        createSql.Append(sObj.GetRenameSQL(Utils.AddQuotes(newSequenceName), OracleUILConn.AppendSchemaName));

                        // The rename statement ends with a semicolon but no line break.
                        if (createSql.Length != 0) createSql.Append(";");
                    }

                }
                else
                {
                    createSql.Append(sObj.GetCreateSQL(OracleUILConn.AppendSchemaName));
                    if (createSql.Length != 0) createSql.Append(";" + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUILSequenceDesignerDocData.OnCreateSqlStmt for sequence designer: {0}", Caption),
                    "Exception when generating create or replace SQL statements for sequence", 0, ex);
            }

            return createSql;
        }

        public override OracleUILObjectType ObjectType
        {
            get
            {
                return OracleUILObjectType.Sequence;
            }
        }

        #region IOracleDBObject Members

        /// <summary>
        /// Returns the Current, possibly unsaved, name without quotes.
        /// </summary>
        public override String GetObjectName()
        {
            return SequenceName;
        }
        /// <summary>
        /// Re-fetches the sequence under its Original name, initializes it when needed, refreshes
        /// it from the database and copies it into the row; unlike OnRefresh, an exception is
        /// logged and then thrown to the caller.
        /// </summary>
        public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
        {           
            // Read before the try so the catch can name the sequence in its log entry.
            string partlySeqName = GetSequenceName(DataRowVersion.Original);
            string partlyOwnerSchemaName = SequenceSchema;
            
            try
            {
                if (!IsNew)
                {
                    Sequence seqObj = m_connCtx.GetSequence(partlySeqName, partlyOwnerSchemaName);

                    if (seqObj != null)
                    {
                        if (!seqObj.IsInitialized)
                        {
                            seqObj.Initialize();
                        }

                        seqObj.Refresh();

                        CopyPropertiesFromOmoObjToDataTable(seqObj);
                    }
                }            
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                   string.Format("OracleUILSequenceDesignerDocData.OnRefreshDBObject for sequence designer: {0}", Caption),
                   String.Format("Exception when refreshing sequence object: {0}.{1}", partlyOwnerSchemaName, partlySeqName), 0, e);

                throw e;
            }
        }
        #endregion
    }

}
