/*
 * Backs the synonym designer window with a single-row DataTable that mirrors one Oracle synonym,
 * so the view edits that row and this class turns it into DDL. LaunchDocWindow reuses an already
 * open document found by its id, or builds a new one, loads it through Refresh and shows its view;
 * CreateNewSynonym picks an unused default name and builds a document flagged as new. The two Copy
 * methods move values between the row and an Omo Synonym: loading accepts the row so its Original
 * version records the database state, while saving clones the cached synonym, applies the row and
 * issues create or create-or-replace plus rename DDL. The original name kept in the row's Original
 * version is what lets refresh, save and script generation find the existing synonym after the
 * user has renamed it in the grid.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Text;
using Oracle.Management.Omo;
using Microsoft.VisualStudio.Shell.Interop;
using System.Windows.Forms;
using Oracle.VsDevTools.DDEX_Interface;

namespace   Oracle.VsDevTools
{
    #region class OracleUILSynonymDesignerDocData

    /// <summary>
    /// This control is used to view/edit the database object
    /// </summary>
    class OracleUILSynonymDesignerDocData : OracleUILDocDataBase
    {
        #region Constants
        // Column 0: Create: bool
        public const string SYNCREATE = "Create";
        // Column 1: Synonym name
        public const string SYNNAME = "Name";
        // Column 2: Synonym schema name
        public const string SYNSCHEMA = "OwnerSchema";
        // Column 3: Synonym is local object: bool
        public const string SYNISLOCALOBJ = "IslocalObj";
        // Column 4: Local object type
        public const string SYNLOCALOBJTYPE = "localObjType";
        // Column 5: Local object name
        public const string SYNLOCALOBJNAME = "localObjName";
        // Column 6: Local object schema name
        public const string SYNLOCALOBJSCHEMA = "localObjSchema";
        // Column 7: Synonym dblink name
        public const string SYNDBLINKNAME = "DbLinkName";
        // Column 8: Synonym remote object name
        public const string SYNREMOTEOBJNAME = "RemoteObjName";
        // Column 9: Synonym remote object schema name
        public const string SYNREMOTEOBJSCHEMA = "RemoteObjSchema";
        // Column 10: Is public: bool
        public const string SYNISPUBLIC = "IsPublic";
        /// <summary>
        /// Passed to GetDocId together with the synonym name, owner schema and connection id, so a
        /// synonym designer's id combines those four values; LaunchDocWindow, CreateNewSynonym,
        /// UpdateId and OnSave all build ids this way, which is how an already open designer for
        /// the same synonym is found again.
        /// </summary>
        internal const string TypeIDForDoc = "Synonym";

        #endregion

        #region Private Variables

        /// <summary>
        /// Type names offered in the local object type drop down. ObjectNames maps each position in
        /// this list to a collection by a fixed switch on the index, so inserting or reordering
        /// entries here changes which objects get listed for a type.
        /// </summary>
        private ArrayList m_schemaObjectTypesArrayList;
        /// <summary>
        /// Holds exactly one row, added in the constructor and read everywhere through Rows[0]. Its
        /// Original version holds the last loaded or saved state and its Current version the user's
        /// edits.
        /// </summary>
        private DataTable m_dtSynProps;

        /// <summary>
        /// Serves both as the Omo object type name for synonyms and as the base name
        /// CreateNewSynonym uses for default names.
        /// </summary>
        public const string SYNONYM = "SYNONYM";
        /// <summary>
        /// Not a type Omo reports; CopyPropertiesFromOmoObjToDataTable shows it when the target is
        /// a SYNONYM owned by PUBLIC, and it occupies its own index (6) in the type list.
        /// </summary>
        public const string PUBLICSYNONYM = "PUBLIC SYNONYM";

        #endregion

        /// <summary>
        /// Overload for callers that need no change notifications; forwards with a null event
        /// connector.
        /// </summary>
        internal static OracleUILSynonymDesignerDocData LaunchDocWindow(string synName, string ownerSchemaName, OracleUILConnCtx connCtx)
        {
            // A null connector skips the AttachEventHandler step for newly built documents.
            return LaunchDocWindow(synName, ownerSchemaName, connCtx, null);
        }

        /// <summary>
        /// Returns the designer document, or null when initialization fails, the first refresh
        /// reports a fatal error, or any exception is raised; exceptions are logged to debug output
        /// and the activity log, never rethrown.
        /// </summary>
        internal static OracleUILSynonymDesignerDocData LaunchDocWindow(string synName, string ownerSchemaName, OracleUILConnCtx connCtx, object eh)
        {
            OracleUILSynonymDesignerDocData synDocData = null;

            //The 'connCtx' (OracleUILConnCtx) object used by the designer will be marked as created inside the Oracle ODT and will be referenced until the designer gets closed.
            //Hence using the passed OracleUILConnCtx object instead of the OracleUILConnCtx object cached in OracleUILGlobal.
            Synonym synonymInfo = connCtx.GetSynonym(synName, ownerSchemaName);

            // Everything below is guarded so a failure only yields a null result; a null
            // synonymInfo also ends up here, since calling Initialize on it throws.
            try
            {
                // Loads the synonym's details before any document or view is built, so a synonym
                // that cannot be read stops the launch early.
                synonymInfo.Initialize();

                // Same key the constructor assigns through UpdateId, so a designer already open
                // for this synonym on this connection is found here.
                string docid = GetDocId(synName, ownerSchemaName, TypeIDForDoc, connCtx.UILConn.Id);
                synDocData = OracleUILGlobal.GetDoc(docid) as OracleUILSynonymDesignerDocData;

                // Records whether the document was built by this call; only such documents are
                // refreshed from the database and hooked to the event connector below.
                bool bIsNewDesigner = false;
                if (synDocData == null)
                {
                    // bCreateNew is false, so the constructor reads the synonym from the
                    // connection's cache rather than building an unsaved one.
                    synDocData = new OracleUILSynonymDesignerDocData(connCtx,
                                                                       synName,
                                                                       ownerSchemaName,
                                                                       false);
                    bIsNewDesigner = true;
                }

                OracleUIVSynonymDesignerDocView synDocView = null;

                // An already open document keeps its view; the first view of the designer type is
                // reused, so the same window is brought forward.
                if (!bIsNewDesigner)
                {
                    IList designerViews = synDocData.GetDocViews(typeof(OracleUIVSynonymDesignerDocView));
                    if (designerViews.Count > 0)
                    {
                        synDocView = designerViews[0] as OracleUIVSynonymDesignerDocView;
                    }
                }

                // Reached for every new document, and for an open one that has no designer view
                // left.
                if (synDocView == null)
                {
                    synDocView = new OracleUIVSynonymDesignerDocView(synDocData);
                }

                if (bIsNewDesigner)
                {
                    // Only new documents are loaded here, so an already open designer keeps any
                    // unsaved edits. On a fatal refresh error the new view is closed without
                    // saving and null is returned.
                    OracleUILDocDataRefreshEventArgs refreshArgs = synDocData.Refresh(true);
                    if (refreshArgs.WasFatalError)
                    {
                        synDocView.VSGDocView.Close(false, false);
                        synDocData = null;
                    }
                    else if (eh != null)
                    {
                        //Attach this doc to the event handler, so that we can get notified when
                        //the doc's data structure changes
                        (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(synDocData, (int)DDEX.OracleProviderTypes.SynonymType);
                    }
                }

                // Null only after a fatal refresh error; otherwise the view is shown and given
                // focus.
                if (synDocData != null)
                {
                    synDocView.VSGDocView.SetVisible(true, true/*set focus*/);
                }
            }
            catch (Exception e)
            {
                // Any earlier partial result is dropped, so callers only ever get a fully launched
                // document or null.
                synDocData = null;
                OracleSVCDbg.WriteLine(e);
                // The message carries owner.name to identify which synonym failed to open.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILSynonymDesignerDocData.LaunchDocWindow",
                    "Synonym designer cannot be launched." +
                    " Exception when Launching Synonym Designer for synonym: " + ownerSchemaName + "." + synName,
                    0, e);
            }

            // Either an open or newly shown document, or null on any failure.
            return synDocData;
        }
        //OracleUILSynonymDesignerDocData launchDocWindow

        internal OracleUILSynonymDesignerDocData(OracleUILConnCtx connCtx,
                                                 string synonymName,
                                                 string synonymOwnerSchemaName)
            : this(connCtx, synonymName, synonymOwnerSchemaName, false /* Uses an existing Synonym */)
        {
        }

        /// <summary>
        /// Filled by UpdateCaption with the same text as Caption and cleared in Dispose.
        /// </summary>
        string m_docWindowCaption = string.Empty;

        /// <summary>
        /// Builds the document around one row: with bCreateNew true it creates an unsaved Synonym
        /// named from the quoted arguments, otherwise it takes the cached synonym. The row must be
        /// filled before UpdateId and UpdateCaption run, because both read SynonymName and
        /// SynonymSchema from that row.
        /// </summary>
        internal OracleUILSynonymDesignerDocData(OracleUILConnCtx connCtx,
                                                 string synName,
                                                 string schemaName,
                                                 bool bCreateNew)
            : base(connCtx)
        {
            // create the possible objects we want for the type drop down
            m_schemaObjectTypesArrayList = new ArrayList();
            // Entries 0 to 11 here line up with the case numbers in ObjectNames.
            m_schemaObjectTypesArrayList.Add("TABLE");
            m_schemaObjectTypesArrayList.Add("VIEW");
            m_schemaObjectTypesArrayList.Add("PROCEDURE");
            m_schemaObjectTypesArrayList.Add("FUNCTION");
            m_schemaObjectTypesArrayList.Add("PACKAGE");
            m_schemaObjectTypesArrayList.Add(SYNONYM);
            m_schemaObjectTypesArrayList.Add(PUBLICSYNONYM);
            m_schemaObjectTypesArrayList.Add("SEQUENCE");
            m_schemaObjectTypesArrayList.Add("JAVA CLASS");
            m_schemaObjectTypesArrayList.Add("TYPE");
            m_schemaObjectTypesArrayList.Add("QUEUE");
            m_schemaObjectTypesArrayList.Add("QUEUE TABLE");

            // Columns are added in the order documented by the column constants above.
            m_dtSynProps = new DataTable();
            m_dtSynProps.Columns.Add(SYNCREATE, typeof(bool));
            m_dtSynProps.Columns.Add(SYNNAME, typeof(string));
            m_dtSynProps.Columns.Add(SYNSCHEMA, typeof(string));
            m_dtSynProps.Columns.Add(SYNISLOCALOBJ, typeof(bool));
            m_dtSynProps.Columns.Add(SYNLOCALOBJTYPE, typeof(string));
            m_dtSynProps.Columns.Add(SYNLOCALOBJNAME, typeof(string));
            m_dtSynProps.Columns.Add(SYNLOCALOBJSCHEMA, typeof(string));
            m_dtSynProps.Columns.Add(SYNDBLINKNAME, typeof(string));
            m_dtSynProps.Columns.Add(SYNREMOTEOBJNAME, typeof(string));
            m_dtSynProps.Columns.Add(SYNREMOTEOBJSCHEMA, typeof(string));
            m_dtSynProps.Columns.Add(SYNISPUBLIC, typeof(bool));

            // The only row this table ever gets; the Copy methods and all properties read it as
            // Rows[0].
            DataRow datarow = m_dtSynProps.Rows.Add();
            // SYNCREATE is never written by the Copy methods, so IsNew keeps the value given here
            // until a successful create in OnSave clears it.
            datarow[SYNCREATE] = bCreateNew;

            // Assigned in one of the two branches below and then copied into the row.
            Synonym synInfo;

            if (!bCreateNew)
            {
                // Taken from the connection's cache for an existing synonym.
                synInfo = m_connCtx.GetSynonym(synName, schemaName);
            }
            else
            {
                // A brand-new synonym not yet in the database; its State lets OnSave and
                // OnCreateSqlStmt choose CREATE rather than CREATE OR REPLACE.
                synInfo = new Synonym(ConnCtx.OmoSchema);

                // The name is stored quoted through Utils.AddQuotes; the row later shows it
                // through FormatIdentifier and the properties strip quotes again.
                synInfo.Name = Utils.AddQuotes(synName);

                // Changing the owner schema is changing properties in the omo info
                synInfo.ObjectOwner = synInfo.OwnerSchemaName = Utils.AddQuotes(schemaName);
            }
            // Also accepts the row, so its Original version exists from the start;
            // GetSynonymName(DataRowVersion.Original) relies on that.
            CopyPropertiesFromOmoObjToDataTable(synInfo);

            // Sets Id from the freshly loaded name and schema, matching the key LaunchDocWindow
            // and CreateNewSynonym search for.
            UpdateId();

            //Update the Window caption
            UpdateCaption();

            // Keyword used for F1 help in this designer.
            HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Synonym_Designer" };
        }
        //Constructor OracleUILSynonymDesignerDocData


        /// <summary>
        /// Copy data from datatable to the synonym object
        /// </summary>
        private void CopyPropertiesFromDataTableToOmoObject(Synonym synObj)
        {
            // Reads the Current version, that is, the user's pending edits.
            DataRow dr = m_dtSynProps.Rows[0];

            // Setting the name on an initialized object raises Omo exception
            if (synObj.State != ObjectState.InDatabase)
            {
                // Name and owner are only applied to an object not yet in the database; a renamed
                // existing synonym is handled by Rename in OnSave instead.
                synObj.Name = (string)dr[SYNNAME];
                synObj.OwnerSchemaName = (string)dr[SYNSCHEMA];
            }

            // Chooses which column group is used; the group for the other mode is ignored,
            // whatever it holds.
            bool bIsLocalObj = (bool)dr[SYNISLOCALOBJ];

            if (bIsLocalObj)
            {
                // Remove that is a remote object
                synObj.DBLink = string.Empty;

                // The local object type column is not copied to the Omo object; it only drives the
                // drop down and the name list.
                synObj.ObjectName = (string)dr[SYNLOCALOBJNAME];
                synObj.ObjectOwner = (string)dr[SYNLOCALOBJSCHEMA];
            }
            else
            {
                // Remote object
                synObj.DBLink = (string)dr[SYNDBLINKNAME];
                synObj.ObjectName = (string)dr[SYNREMOTEOBJNAME];
                synObj.ObjectOwner = (string)dr[SYNREMOTEOBJSCHEMA];
            }

            // Applied in both modes, after the target fields.
            synObj.IsPublic = (bool)dr[SYNISPUBLIC];
        }

        /// <summary>
        /// Copy data from the omosynonym to the datatable
        /// </summary>
        private void CopyPropertiesFromOmoObjToDataTable(Synonym synObj)
        {
            // Fills the row from an Omo synonym and accepts the changes, so afterwards Current and
            // Original both equal the object's values.
            DataRow dr = m_dtSynProps.Rows[0];

            // BeginEdit and EndEdit group the column writes into one edit of the row.
            dr.BeginEdit();
            dr[SYNNAME] = OracleUIVHelper.FormatIdentifier(synObj.Name);
            dr[SYNSCHEMA] = OracleUIVHelper.FormatIdentifier(synObj.OwnerSchemaName);

            // An empty or null DBLink marks a local target. Example: a synonym for table HR.EMP
            // with no link gives IsLocalObj true, type TABLE, name EMP, schema HR and empty remote
            // fields.
            if (String.IsNullOrEmpty(synObj.DBLink))
            {
                dr[SYNISLOCALOBJ] = true;
                // Example: a target of type SYNONYM owned by PUBLIC is shown as PUBLIC SYNONYM, so
                // the drop down selects index 6 instead of 5.
                if (synObj.ObjectOwner.Equals("PUBLIC") && synObj.ObjectType.Equals(SYNONYM))
                {
                    dr[SYNLOCALOBJTYPE] = PUBLICSYNONYM;
                }
                else
                {
                    dr[SYNLOCALOBJTYPE] = synObj.ObjectType;
                }

                dr[SYNLOCALOBJNAME] = OracleUIVHelper.FormatIdentifier(synObj.ObjectName);
                dr[SYNLOCALOBJSCHEMA] = OracleUIVHelper.FormatIdentifier(synObj.ObjectOwner);
                // Clears the other mode's fields so a value loaded earlier cannot linger in the
                // row.
                dr[SYNDBLINKNAME] = String.Empty;
                dr[SYNREMOTEOBJNAME] = String.Empty;
                dr[SYNREMOTEOBJSCHEMA] = String.Empty;
            }
            else
            {
                // Remote target: the local fields are blanked and the link plus remote name and
                // owner are filled.
                dr[SYNISLOCALOBJ] = false;
                dr[SYNLOCALOBJTYPE] = string.Empty;
                dr[SYNLOCALOBJNAME] = string.Empty;
                dr[SYNLOCALOBJSCHEMA] = string.Empty;
                // The link name is stored as returned, while the object name and owner go through
                // FormatIdentifier.
                dr[SYNDBLINKNAME] = synObj.DBLink;
                dr[SYNREMOTEOBJNAME] = OracleUIVHelper.FormatIdentifier(synObj.ObjectName);
                dr[SYNREMOTEOBJSCHEMA] = OracleUIVHelper.FormatIdentifier(synObj.ObjectOwner);
            }
            dr[SYNISPUBLIC] = synObj.IsPublic;

            dr.EndEdit();
            // Makes the loaded values the Original version; OnRefresh, OnSave and OnCreateSqlStmt
            // read the Original name to find the synonym in the database after the user edits the
            // name.
            dr.AcceptChanges();
        }

        /// <summary>
        /// Builds, without showing it, a document for a not yet created synonym in the connection's
        /// owner schema, using a default name that no open synonym designer on this connection
        /// already uses.
        /// </summary>
        internal static OracleUILSynonymDesignerDocData CreateNewSynonym(OracleUILConnCtx connCtx)
        {
            string tableName = SYNONYM;

            OracleUILSynonymDesignerDocData newTableDoc = null;

            // Wait cursor while names are looked up; it is not reset here.
            Cursor.Current = Cursors.WaitCursor;
            // Starting suffix for the helper, which reports back the suffix it used through its
            // out argument.
            int iNextSuffix = 1;
            while (true)
            {
                // The id below is built from the candidate name, schema and connection, exactly as
                // an open designer's id would be.
                tableName = OracleUILHelper.GetUniqueObjectName(SYNONYM, connCtx.OwnerSchemaName, connCtx.UILConn, iNextSuffix, out iNextSuffix);
                string docId = GetDocId(tableName, connCtx.OwnerSchemaName, TypeIDForDoc, connCtx.UILConn.Id);
                newTableDoc = OracleUILGlobal.GetDoc(docId) as OracleUILSynonymDesignerDocData;
                // if no already existing open doc (no open designer)
                // we have final name (the in-cache name is not a requirement) 
                if (newTableDoc == null)
                    break;

                // An open designer already has this name, so the reported suffix plus one is
                // passed in on the next pass.
                iNextSuffix++;
            }

            // bCreateNew true marks the row with SYNCREATE, so IsNew is true and the first save
            // issues CREATE.
            OracleUILSynonymDesignerDocData testDoc = new OracleUILSynonymDesignerDocData(connCtx,
                                                                                        tableName,
                                                                                          connCtx.OwnerSchemaName,
                                                                                          true);

            return testDoc;
        }
        // Create New Synonym 


        /// <summary>
        /// Free up any resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Returns early once disposed, so a second Dispose call skips both the clean-up below
            // and the base class.
            if (IsDisposed)
                return;

            m_docWindowCaption = null;
            m_schemaObjectTypesArrayList = null;

            base.Dispose(disposing);
        }
        #region properties

        /// <summary>
        /// Every property and method reaches the single row through this accessor.
        /// </summary>
        internal System.Data.DataRow DataRow
        {
            get { return m_dtSynProps.Rows[0]; }
        }

        /// <summary>
        /// The getter strips quotes from the Current name; the setter writes the value as given and
        /// leaves the Original version untouched, so OnSave can still detect a rename.
        /// </summary>
        internal string SynonymName
        {
            get
            {
                return GetSynonymName(DataRowVersion.Current);
            }
            set
            {
                DataRow.BeginEdit();
                DataRow[SYNNAME] = value;
                DataRow.EndEdit();
            }
        }

        /// <summary>
        /// Pass DataRowVersion.Original to get the name as last loaded or saved, and Current for
        /// the edited one; the Original version exists because the constructor's copy accepted the
        /// row.
        /// </summary>
        private string GetSynonymName(DataRowVersion rowVersion)
        {
            return OracleUILHelper.RemoveQuotes((string)DataRow[SYNNAME, rowVersion]);
        }

        /// <summary>
        /// Reads the Current owner schema without quotes; the owner is only editable before
        /// creation, so no Original lookup is needed.
        /// </summary>
        internal string SynonymSchema
        {
            get
            {
                return OracleUILHelper.RemoveQuotes((string)DataRow[SYNSCHEMA]);
            }
        }

        /// <summary>
        /// True only for documents built with bCreateNew until OnSave creates the synonym and
        /// clears SYNCREATE.
        /// </summary>
        public override bool IsNew
        {
            get { return (bool)DataRow[SYNCREATE]; }
        }

        /// <summary>
        /// Returns the field itself, so callers share the same list instance.
        /// </summary>
        internal ArrayList SupportedObjectTypes
        {
            get { return m_schemaObjectTypesArrayList; }
        }

        /// <summary>
        /// Schema names come straight from the connection context.
        /// </summary>
        internal string[] UserSchemaNames
        {
            get { return ConnCtx.GetSchemasForDisplay(); }
        }

        /// <summary>
        /// Lists object names for the drop down, based on the selected local object type and
        /// schema. Example: type VIEW gives index 1, views are fetched and filtered by the row's
        /// local object schema.
        /// </summary>
        internal ArrayList ObjectNames
        {
            get
            {
                ArrayList objectNames = new ArrayList();

                // Stays -1 if the lookup below throws, and is written into the log message.
                int index = -1;

                try
                {
                    Oracle.Management.Omo.CollectionBase omoObjColl = null;

                    // A DBNull or unknown type yields null or a string not in the list, so IndexOf
                    // returns -1.
                    index = m_schemaObjectTypesArrayList.IndexOf(DataRow[SYNLOCALOBJTYPE] as string);

                    switch (index)
                    {
                        case 0: // Tables
                            omoObjColl = ConnCtx.GetTables(false, false);
                            break;

                        case 1: // Views
                            omoObjColl = ConnCtx.GetViews(false, false);
                            break;

                        case 2: // Procedures
                            omoObjColl = ConnCtx.GetStoredProcedures(false, false, false);
                            break;

                        case 3: // Functions
                            omoObjColl = ConnCtx.GetFunctions(false, false, false);
                            break;

                        case 4: // Packages            
                            omoObjColl = ConnCtx.GetPackages(false, false, false);
                            break;

                        case 5: // Synonyms
                            omoObjColl = ConnCtx.GetSynonyms(false, false);
                            break;

                        // Both synonym entries read the same collection; only the owner filter
                        // below differs between them.
                        case 6: // PUBLIC SYNONYM 
                            omoObjColl = ConnCtx.GetSynonyms(false, false);
                            break;

                        case 7: // Sequences
                            omoObjColl = ConnCtx.GetSequences(false, false);
                            break;

                        case 8: // Java Class
                            omoObjColl = ConnCtx.GetJavaClasses();
                            break;

                        case 9: // Types
                            omoObjColl = ConnCtx.GetUserDefinedTypes();
                            break;

                        case 10: // Queues
                            omoObjColl = ConnCtx.GetQueues(false, false);
                            break;

                        case 11: // Queue tables
                            omoObjColl = ConnCtx.GetQueueTables(false, false);
                            break;

                        // An unrecognised type keeps at most the current object name so the drop
                        // down does not lose it.
                        case -1:
                            {// Unknown object type: keep the current object name so it is not cleared
                                String objName = DataRow[SYNLOCALOBJNAME] as String;

                                if (!String.IsNullOrEmpty(objName))
                                {
                                    objectNames.Add(objName);
                                }

                                return objectNames;
                            }
                    }//end switch

                    // Any collection fetched above is turned into names; a null one leaves the
                    // list empty.
                    if (omoObjColl != null)
                    {
                        // The owner filter is passed without quotes; an empty or null owner is
                        // passed on unchanged.
                        string objOwner = DataRow[SYNLOCALOBJSCHEMA] as string;
                        if (!string.IsNullOrEmpty(objOwner))
                        {
                            objOwner = OracleUILHelper.RemoveQuotes(objOwner);
                        }

                        // When GetNames returns null, every object in the collection is listed by
                        // name, with no owner filter applied here.
                        IEnumerable names = omoObjColl.GetNames(objOwner);

                        if (names != null)
                        {
                            foreach (string name in names)
                            {
                                objectNames.Add(name);
                            }
                        }
                        else
                        {
                            foreach (OmoObject omoObj in omoObjColl)
                            {
                                objectNames.Add(omoObj.Name);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // A debug assert plus logging; the caller still receives whatever names were
                    // collected before the failure.
                    OracleSVCDbg.Assert(false);
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILSynonymDesignerDocData.ObjectNames for synonym designer: " + Caption,
                        "Exception when getting objectnames for objectTypeindex " + index,
                        0, e);
                }

                return objectNames;
            }
        }


        /// <summary>
        /// Lists database links for the drop down. Links owned by the connection's schema appear by
        /// plain name, others as owner.name, for example ADMIN.LINK1 when connected as HR.
        /// </summary>
        internal ArrayList DatabaseLinks
        {
            get
            {
                ArrayList dbLinks = new ArrayList();

                try
                {
                    // Any failure here is logged and an empty or partial list is returned.
                    DatabaseLinkCollection dbLinkCol = ConnCtx.UILConn.OmoConn.GetDatabaseLinks(false, false);

                    foreach (DatabaseLink dbLink in dbLinkCol)
                    {
                        //include the schema name for admin connection (where schema name is not user having the same name as schema name)
                        if (string.Compare(dbLink.OwnerSchemaName, ConnCtx.OwnerSchemaName) == 0)
                            dbLinks.Add(dbLink.Name);
                        else
                            dbLinks.Add(dbLink.OwnerSchemaName + "." + dbLink.Name);
                    }
                }
                catch (Exception e)
                {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILSynonymDesignerDocData.DatabaseLinks for synonym designer: " + Caption,
                        "Exception when getting database links",
                        0, e);
                }
                return dbLinks;
            }
        }

        #endregion properties

        /// <summary>
        /// Rebuilds Id from the Current name and schema, so after a save with a rename the document
        /// is found under its new name.
        /// </summary>
        private void UpdateId()
        {
            string objName = SynonymName;
            string ownerSchemaName = SynonymSchema;

            // Update Id
            Id = GetDocId(objName, ownerSchemaName, TypeIDForDoc, ConnCtx.UILConn.Id);

            // Update the IdCaption cache
            m_ownerSchemaNameUsedInIDCaption = ownerSchemaName;
            // These inherited fields store the name and schema that Id was built from.
            m_objectNameUsedInIDCaption = objName;
        }
        public void UpdateCaption()
        {
            string objName = SynonymName;
            string ownerSchemaName = SynonymSchema;

            Caption = string.Format("ORACLE://{0}/{1}/{2}/{3}",
                             ConnCtx.UILConn.Name,
                             OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn),
                             ownerSchemaName,
                             objName);

            // Update window caption
            m_docWindowCaption = Caption;
        }

        #region Refresh objects
        /// <summary>
        /// Called when user clicks refresh button on the main toolbar. OnRefresh() calls refresh DB object
        /// must be implemented by driving class
        /// </summary>
        /// <param name="eventArgs"></param>
        protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            // Failures are reported through OnRefreshError instead of being thrown to the caller.
            try
            {
                // A new synonym has nothing in the database to refresh.
                if (IsNew)
                {
                    return;
                }

                // Base refresh first; the row is then reloaded from the connection cache below.
                RefreshDBObject(eventArgs);

                // Original name, because the Current name may hold an unsaved rename that does not
                // exist in the database.
                string originalObjName = GetSynonymName(DataRowVersion.Original);
                string objOwner = SynonymSchema;

                Synonym synObj = m_connCtx.GetSynonym(originalObjName, objOwner);
                // When the synonym is no longer found, the row is left as it was.
                if (synObj != null)
                    CopyPropertiesFromOmoObjToDataTable(synObj);

            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);

                string originalObjName = GetSynonymName(DataRowVersion.Original);
                string objName = SynonymName;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUILSynonymDesignerDocData.OnRefresh for synonym designer: " + Caption, 
                        "Exception when refreshing synonym object: " + objName + "." + originalObjName,
                        0, e);

                // Reports a generic error with the exception's message, with no help link and no
                // export of details.
                OnRefreshError(eventArgs,
                               new OracleUILDocDataError(
                                                 this,
                                                 OracleUILDocDataError.IdGenericError,
                                                 e.Message,
                                                 null,           /* use default source name */
                                                 false, /* no help */
                                                 e,
                                                 false /* no offer to export details*/ ));
            }
        }
        #endregion

        #region OnSave
        /// <summary>
        /// Returns true only after the DDL ran and Id and caption were updated; returns false when
        /// nothing changed, another designer blocks the save, the connection fails, or the DDL
        /// fails.
        /// </summary>
        public override bool OnSave(OracleUILDocDataSaveArgs args)
        {
            bool saveSucceeded = false;

            // Don't save if not dirty
            if (!IsDirty)
            {
                // Nothing to write when there are no pending edits.
                return saveSucceeded;
            }

            //
            // Check if this designer is already open
            //
            string viewName = string.Empty;
            string objName = SynonymName;
            string originalObjName = GetSynonymName(DataRowVersion.Original);
            string ownerSchemaName = SynonymSchema;
            // Qualified display name used in the output window headers.
            string objFullName = OracleUIVHelper.FormatIdentifier(ownerSchemaName, objName, null, null, ConnCtx.OwnerSchemaName);

            string docID = GetDocId(objName, ownerSchemaName, TypeIDForDoc, ConnCtx.UILConn.Id);

            // Uses the new name: if another designer is already open for the target synonym, the
            // save is refused and viewName becomes the error text.
            if (OracleUILHelper.IsDesignerOpen(docID, out viewName, this))
            {
                OnSaveError(new OracleUILDocDataSaveEventArgs(this, args),
                            new OracleUILDocDataError(this, OracleUILDocDataError.IdGenericError, viewName, null, false, null, false));

                return false;
            }

            // Name reported in the activity log's entry and exit records for this save.
            string op = "OracleUILSynDesignerDocData.OnSave";
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, op 
                , "Begin saving changes for synonym designer: " + Caption, 0, null);

            try
            {
                // 1. Connect - open if necessary
                // we'll be reusing the DB connection for some time, so it is important
                // that connection object is not re-used while we execute the logic in this try block
                try
                {
                    // On failure a connection error is reported and false returned, before any DDL
                    // runs.
                    ConnCtx.UILConn.Open();
                }
                catch (Exception e)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        op, "Exception Connection Error for synonym designer: " + Caption, 0, e);

                    OnSaveError(new OracleUILDocDataSaveEventArgs(this, args),
                        new OracleUILDocDataError(
                                    this,
                                    OracleUILDocDataError.IdConnectionError,
                                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow)),
                                    null,           /* use default source name */
                                    false, /* no help */
                                    e,
                                    false /* no offer to export details*/ ));

                    return saveSucceeded;
                }

                Synonym synObj;

                string newObjName;
                try
                {
                    try
                    {
                        //
                        // Try to get specified object from its schema by name and type
                        // if the object is found and there are no mandatory type changes that require
                        // to recreate the object, we can alter it
                        // this will preserve the object "unique" properties (eg. ID) - easy for SCM tracking
                        // Note that we must clone a reference from the cache - otherwise Undo order and data
                        // won't be preserved properly because Omo is implementing reference based data state
                        // Also, non-clonned object (even an uninitialized one for New object case) will screw up
                        // data state of other already open objects
                        // 
                        synObj = null;
                        // New documents skip the lookup and always build an unsaved Synonym.
                        if (!IsNew)
                        {
                            synObj = m_connCtx.GetSynonym(originalObjName, ownerSchemaName);
                        }

                        if (synObj == null)
                        {
                            synObj = new Synonym(m_connCtx.OmoSchema);
                        }
                        else
                        {
                            synObj = synObj.Clone() as Synonym;
                        }

                        // Applies the edited row to the object; its State then decides create
                        // versus replace.
                        CopyPropertiesFromDataTableToOmoObject(synObj);

                        // The object doesn't exist - create a new object
                        if (synObj.State == ObjectState.NotInDatabase)
                        {
                            // Header, generated SQL, then the statement itself, so the output
                            // window shows what is run before it executes.
                            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                                    OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                                    OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn),
                                    objFullName));

                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(synObj.GetCreateSQL(OracleUILConn.AppendSchemaName));

                            synObj.Create(OracleUILConn.AppendSchemaName);

                            // When create we set it never be replaced (Refresh will not work otherwise...)
                            DataRow.BeginEdit();
                            // Clearing SYNCREATE makes IsNew false, so later refreshes and saves
                            // take the existing-synonym path.
                            DataRow[SYNCREATE] = false;
                            if (synObj.IsPublic)
                            {
                                // A public synonym is owned by PUBLIC, so the row's schema is
                                // switched to keep Id, caption and later lookups pointing at it.
                                DataRow[SYNSCHEMA] = "PUBLIC";
                            }
                            DataRow.EndEdit();

                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), "0", "0"));
                        }
                        else
                        {
                            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(
                                  OracleSVCRes.GetString(OracleRESStr.MsgReplacing),
                                  OracleSVCRes.GetString(OracleRESStr.NodeTypeSyn),
                                  objFullName));

                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(synObj.GetCreateOrReplaceSQL(OracleUILConn.AppendSchemaName));

                            // Replaces the synonym under its original name, then renames it when
                            // the name changed. Example: S1 edited to S2 runs CREATE OR REPLACE
                            // for S1 followed by a rename to the quoted S2.
                            synObj.CreateOrReplace(OracleUILConn.AppendSchemaName);
                            if (!originalObjName.Equals(objName))
                            {
                                newObjName = Utils.AddQuotes(objName);
                                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(synObj.GetRenameSQL(newObjName, OracleUILConn.AppendSchemaName));
                                synObj.Rename(newObjName, OracleUILConn.AppendSchemaName);
                            }

                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), "0", "0"));
                        }

                        // Makes the saved values the Original version before Refresh, so the
                        // refresh looks the synonym up by its new name.
                        m_dtSynProps.AcceptChanges();
                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleUILSynonymDesignerDocData.OnSave for synonym designer: " + Caption, 
                            "Exception when creating new synonym or replacing existing synonym",
                            0, e);

                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);

                        // The message box appears only when the context allows prompting; the
                        // error is always written to the output window.
                        if (OracleUILGlobal.UILContext.CanPrompt)
                        {
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                string.Format(e.Message),
                                0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                        }

                        // Returns without accepting changes, so the row keeps the user's edits and
                        // stays unsaved.
                        return saveSucceeded;
                    }

                    //
                    // 3. Refresh/load
                    //
                    
                    Refresh(true);
                   

                    try
                    {
                        // Rebinds Id and caption to the saved name; an exception here is logged
                        // but leaves saveSucceeded false.
                        UpdateId();
                        UpdateCaption();
                        saveSucceeded = true;
                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleUILSynonymDesignerDocData.OnSave for synonym designer: " + Caption, 
                            "Exception when updating caption for synonym designer",
                            0, e);
                    }
                }
                catch (Exception e)
                {
                    // Catches failures from Refresh and outer steps after the DDL, reporting them
                    // the same way as DDL errors.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(e.Message);

                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                        "OracleUILSynonymDesignerDocData.OnSave for synonym designer: " + Caption, 
                        "Exception when saving changes to database", 
                       0, e);
                    if (OracleUILGlobal.UILContext.CanPrompt)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                            string.Format(e.Message),
                            0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    }
                }
            }
            catch (OracleIntEx e)
            {
                // Logged and swallowed; execution continues to the footer and returns
                // saveSucceeded.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUILSynonymDesignerDocData.OnSave for synonym designer: " + Caption, 
                    "Exception when saving changes to database", 
                   0, e);
            }
            catch (Exception e)
            {
                // Any other exception gets the footer written and is logged before being rethrown
                // to the caller.
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUILSynonymDesignerDocData.OnSave for synonym designer: " + Caption, 
                    "Exception when saving changes to database", 
                   0, e);
                throw e;
            }

            // Footer and exit record are written on every path that does not return early or
            // rethrow.
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, op, 
                "End saving changes for synonym designer: " + Caption, 0, null);

            return saveSucceeded;
        }
        #endregion

        /// <summary>
        /// Builds the same DDL OnSave would run, without executing it. On failure errorMessage
        /// holds the exception text and whatever was already appended is returned.
        /// </summary>
        public override StringBuilder OnCreateSqlStmt(out string errorMessage)
        {
            errorMessage = string.Empty;
            StringBuilder sqlStmt = new StringBuilder(1024);

            try
            {
                string objName = SynonymName;
                string originalObjName = GetSynonymName(DataRowVersion.Original);
                string ownerSchemaName = SynonymSchema;

                Synonym synObj = null;
                if (!IsNew)
                {
                    // Original name, as in OnSave, so a renamed synonym is still found.
                    synObj = m_connCtx.GetSynonym(originalObjName, ownerSchemaName);
                }

                if (synObj == null)
                {
                    synObj = new Synonym(m_connCtx.OmoSchema);
                }
                else
                {
                    synObj = synObj.Clone() as Synonym;
                }

                // The object's State after this copy decides which statements are generated.
                CopyPropertiesFromDataTableToOmoObject(synObj);

                // The object exists - create or replace it
                if (synObj.State == ObjectState.InDatabase)
                {
                    sqlStmt.Append(synObj.GetCreateOrReplaceSQL(OracleUILConn.AppendSchemaName));
                    // The separator is only added when the replace SQL produced text.
                    if (sqlStmt.Length != 0)
                    {
                        sqlStmt.Append(";\r\n");
                    }

                    // A changed name adds a rename statement after the replace statement.
                    if (!originalObjName.Equals(objName))
                    {
                        sqlStmt.Append(synObj.GetRenameSQL(objName, OracleUILConn.AppendSchemaName));
                        if (sqlStmt.Length != 0)
                        {
                            sqlStmt.Append(";");
                        }
                    }
                }
                else
                {
                    // Not in the database: a single CREATE statement, terminated.
                    sqlStmt.Append(synObj.GetCreateSQL(OracleUILConn.AppendSchemaName));
                    sqlStmt.Append(";");
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILSynonymDesignerDocData.OnCreateSqlStmt for synonym designer: " + Caption, 
                    "Exception when generating create or replace SQL statements for synonym",
                    0, e);
            }

            return sqlStmt;
        }

        public override OracleUILObjectType ObjectType
        {
            get { return OracleUILObjectType.Synonym; }
        }

        /// <summary>
        /// The Current name without quotes.
        /// </summary>
        public override string GetObjectName()
        {
            return SynonymName;
        }

        /// <summary>
        /// Forces the cached synonym to reload from the database, initializing it first if needed,
        /// then copies it into the row, which also accepts pending edits. Exceptions are logged and
        /// rethrown.
        /// </summary>
        public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            // Computed before the try block so the catch can name the synonym in its log entry.
            string originalObjName = GetSynonymName(DataRowVersion.Original);
            string objOwner = SynonymSchema;

            try
            {
                // Nothing to reload for a synonym not yet created.
                if (IsNew)
                {
                    return;
                }

                // Get the synonym object from the schema
                Synonym synObj = m_connCtx.GetSynonym(originalObjName, objOwner);
                if (synObj != null)
                {
                    if (!synObj.IsInitialized)
                    {
                        synObj.Initialize();
                    }

                    // Reloads the object's state from the database before copying it into the row.
                    synObj.Refresh();

                    CopyPropertiesFromOmoObjToDataTable(synObj);
                }
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUILSynonymDesignerDocData.OnRefreshDbObject for synonym designer: " + Caption, 
                    "Exception when refreshing synonym object: " + objOwner + "." + originalObjName, 
                    0, e);
                throw e;
            }
        }
    }
    //OracleUILSynonymDesignerDocData
    #endregion
}
//namespace
