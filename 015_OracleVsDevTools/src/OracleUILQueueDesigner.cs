/*
 * Backs a designer document for one database queue. It keeps the queue's general settings, queue
 * options, queue table settings, subscribers and propagations in five tables of one DataSet, fills
 * them from the database on refresh, and turns the user's edits into DDL. Launch either brings
 * forward an open document with the same id or builds a new document and view, refreshing it from
 * the database when an existing queue is edited. OnCreateSqlStmt only builds the script, while
 * OnSave runs it. Both work on a copy of the DataSet in the same order: alter an existing queue,
 * or else create the queue table if needed and then the queue, then add, alter or drop subscribers
 * and propagations by row state. After a successful save the Create flags are cleared, changes are
 * accepted, the caption and id are rebuilt and the document is refreshed.
 */
using System;
using System.IO;

using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools {
    /// <summary>
    /// Represents a document of type Designer and subtype Queue.
    /// It manages all the data, e.g., the DataSet, generating the SQL etc.
    /// </summary>
    public class OracleUILQueueDesigner : OracleUILQueueDesignerBase {
        #region Local constants
        /// <summary>
        /// Base names passed to OracleUILHelper.GetUniqueObjectName when a default name is needed.
        /// GenerateUniqueQueueName starts from QUEUE and GenerateUniqueQueueTableName starts from
        /// QUEUETABLE.
        /// </summary>
        private const string QUEUE = "QUEUE";
        private const string QUEUETABLE = "QUEUETABLE";
        #endregion

        #region Static variables
        /// <summary>
        /// Type part of the document id. GetDocId combines it with the queue name, the schema and
        /// the connection id. Launch, UpdateId, OnSave and GenerateUniqueQueueName all build ids
        /// with it, so a document opened twice for the same queue on the same connection yields the
        /// same id and can be found with OracleUILGlobal.GetDoc.
        /// </summary>
        public const string TypeIDForDoc = "Queue";

        /// <summary>
        /// Launches queue designer
        /// </summary>
        static public OracleUILQueueDesigner Launch(OracleUILConnCtx connCtx, bool create, Oracle.Management.Omo.Queue queue, string ownerSchema, QueueDesignerTabPage launchTabPage, string rowKey) {
            // Convenience overload that passes null for the event connector, so the event-handler
            // attach step in the full overload is skipped.
            return Launch(connCtx, create, queue, ownerSchema, launchTabPage, rowKey, null);
        }
        /// <summary>
        /// Returns the designer for the queue, or null when the connection cannot be opened, when
        /// the first refresh of an existing queue reports a fatal error, or when any exception
        /// occurs. In the exception case a message box is shown first. For an existing queue, an
        /// open document with a view is reused and brought forward. Otherwise a new document and
        /// its view are built.
        /// </summary>
        static public OracleUILQueueDesigner Launch(OracleUILConnCtx connCtx, bool create, Oracle.Management.Omo.Queue queue, string ownerSchema, QueueDesignerTabPage launchTabPage, string rowKey, object eh) {
            OracleUILQueueDesigner uilQueueDesigner = null;
            OracleUIVQueueDesigner uivQueueDesigner = null;
            // The cursor is captured before any work and restored in the finally block. This also
            // undoes the wait cursor set by GenerateUniqueQueueName and
            // GenerateUniqueQueueTableName, which run inside this method.
            Cursor oldCursor = Cursor.Current;
            string debugHead = "OracleUILQueueDesigner.Launch";
            // Starts empty so the log text in the catch and finally blocks still formats when a
            // failure happens before a name is known. For example, a failure to open the
            // connection logs "SCHEMA." with an empty queue part.
            string queueName = String.Empty;

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, debugHead, "Begin Launching Queue Designer");
            try {
                try {
                    // The connection must be open before the queue can be looked up or created. A
                    // failure here is logged and null is returned without a message box, unlike
                    // the general catch below.
                    connCtx.UILConn.Open();
                } catch (Exception e) {
                    OracleSVCDbg.WriteLine(e);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, "Exception when trying to open connection", e: e);
                    return null;
                }

                if (!create) {
                    // The lookup id is built exactly as UpdateId builds it for a live document:
                    // queue name, owner schema, TypeIDForDoc and connection id. Only under that
                    // condition does an already-open designer for the same queue match.
                    string docId = OracleUILDocDataBase.GetDocId(queue.Name, ownerSchema, TypeIDForDoc, connCtx.UILConn.Id);
                    uilQueueDesigner = (OracleUILQueueDesigner)OracleUILGlobal.GetDoc(docId);
                    if (uilQueueDesigner != null) {
                        // A reused document takes the new launch tab page and row key. OnRefresh
                        // selects a row from them only while SelectedOnce is still false.
                        uilQueueDesigner.m_launchTabPage = launchTabPage;
                        uilQueueDesigner.m_rowKey = rowKey;
                        IList views = uilQueueDesigner.GetDocViews(typeof(OracleUIVQueueDesigner));
                        // A document found without any OracleUIVQueueDesigner view is not reused.
                        // Control falls through and a new document and view are built for the same
                        // queue name.
                        if (views.Count > 0) {
                            uivQueueDesigner = (OracleUIVQueueDesigner)views[0];
                            uivQueueDesigner.VSGDocView.SetVisible(true, true);
                            return uilQueueDesigner;
                        }
                    }
                    // In the code shown, the queue argument is read only on this non-create path.
                    // When create is true, its name is not used and a generated name takes its
                    // place.
                    queueName = queue.Name;
                }

                // if designer is not yet created and open, create a new one.
                if (create) {
                    // A new queue gets a generated name such as QUEUE followed by a number. The
                    // name is chosen so that no open designer on this connection already uses it.
                    queueName = GenerateUniqueQueueName(connCtx, ownerSchema, OracleUILQueueDesigner.TypeIDForDoc);
                }
                // The constructor builds and fills the DataSet before the view is created, so the
                // view sees populated tables from its start. The tab page and row key are set
                // right after construction so a later refresh can act on them.
                uilQueueDesigner = new OracleUILQueueDesigner(connCtx, queueName, ownerSchema, create);
                uilQueueDesigner.m_launchTabPage = launchTabPage;
                uilQueueDesigner.m_rowKey = rowKey;
                uivQueueDesigner = new OracleUIVQueueDesigner(uilQueueDesigner);

                if (!create) {
                    // Only an existing queue is read from the database here. When refreshArgs
                    // reports a fatal error, the view just created is closed and null is returned,
                    // so no empty designer stays open.
                    OracleUILDocDataRefreshEventArgs refreshArgs = uilQueueDesigner.Refresh(true);
                    if (refreshArgs.WasFatalError) {
                        uivQueueDesigner.VSGDocView.Close(false, false);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, String.Format("Error when refreshing Queue Designer for Queue : {0}.{1}", ownerSchema, queueName), e: refreshArgs.LastError.Exception);
                        return null;
                    }
                }

                // When a connector is supplied, it is cast to the provider document event
                // connector interface and the new document is attached to it. The numeric argument
                // is passed through as given.
                if (eh != null) {
                   (eh as Oracle.VsDevTools.DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilQueueDesigner, 66);
                }
                // view becomes visible as soon as we show it.
                uivQueueDesigner.VSGDocView.SetVisible(true, true);

            } catch (Exception e) {
                // Any exception during launch is logged with the schema and queue name, shown to
                // the user in a critical message box, and turned into a null result.
                string excpMsg = e.Message;
                string msg = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchTableDesigner), excpMsg);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, string.Format("Exception when Launching Queue Designer for Queue: {0}.{1}", ownerSchema, queueName), e: e);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, msg,
                                                 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                return null;
            }
            finally {
                // The finally block runs on every return path, including the early returns above.
                // It restores the cursor and writes the method-exit log entry.
                Cursor.Current = oldCursor;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, debugHead, string.Format("End Launching Queue Designer for Queue: {0}.{1}", ownerSchema, queueName));
            }
            // Reached only on the normal path, where the document is new or a reused document was
            // found without a view.
            return uilQueueDesigner;
        }
        #endregion

        #region Local Variables

        /// <summary>
        /// One table per designer area: General, QOptions, QTable, QSubscribers and QPropagations.
        /// The constructor creates them, and OnRefresh reassigns these fields from DataSet.Tables
        /// after it clears the DataSet.
        /// </summary>
        private DataTable m_dtGen;
        private DataTable m_dtQOpt;
        private DataTable m_dtQTable;
        private DataTable m_dtQSubscribers;
        private DataTable m_dtQPropagations;


        /// <summary>
        /// Cached single rows of the General, QOptions and QTable tables. Each of those tables
        /// holds exactly one row after the constructor and after OnRefresh repopulates it. IsNew,
        /// UpdateId and UpdateQueueTableDetails read and write through these fields, so they must
        /// be re-pointed whenever the rows are rebuilt.
        /// </summary>
        private DataRow m_drGen;
        private DataRow m_drQOpt;
        private DataRow m_drQTable;
        /// <summary>
        /// Together with m_rowKey, this decides which subscriber or propagation row OnRefresh
        /// selects in the view the first time it fills the DataSet.
        /// </summary>
        private QueueDesignerTabPage m_launchTabPage;

        private string m_queueName = String.Empty;
        /// <summary>
        /// Queue table name generated in the constructor for a new queue. UpdateQueueTableDetails
        /// falls back to it when asked for a new queue table with a null or empty name.
        /// </summary>
        private string m_newQtName;
        /// <summary>
        /// Counter raised before and lowered after writes the code makes to the DataSet on its own.
        /// It is a counter rather than a flag, so nested increments, as when
        /// UpdateQueueTableDetails runs inside another bracketed block, still balance out.
        /// </summary>
        private int m_noNotify;
        private string m_rowKey = String.Empty;
        /// <summary>
        /// The order of this list matters. OnRefresh casts index 2 to the subscribers page and
        /// index 3 to the propagations page.
        /// </summary>
        private ArrayList m_uilTabPages;
        /// <summary>
        /// Becomes true after the first attempt to select a launch row in OnRefresh. This keeps
        /// later refreshes from moving the user's selection again.
        /// </summary>
        private bool SelectedOnce = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the DataSet schema and its first rows. For a new queue, a queue table name is
        /// generated. For an existing queue, the queue is looked up to learn its queue table name.
        /// The tables are then created with defaults, UpdateQueueTableDetails fills the queue table
        /// and payload columns, AcceptChanges marks everything as unchanged, and the id, caption
        /// and tab pages are set up.
        /// </summary>
        private OracleUILQueueDesigner(OracleUILConnCtx connCtx, string queueName, string ownerSchema, bool create)
            : base(connCtx) {
            HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Queue_Dialog_Box" };
            string qtName = string.Empty;
            Oracle.Management.Omo.Queue qObj;

            if (create) {
                // naming the queue table
                m_newQtName = GenerateUniqueQueueTableName(connCtx, ownerSchema);
                qtName = m_newQtName;
            }
            else {
                // If the queue is not found, qtName stays empty. UpdateQueueTableDetails(false,
                // "") then takes its empty-name branch: a RAW payload, an empty existing queue
                // table name, and queue table defaults taken from a fresh QueueTable object.
                qObj = connCtx.GetQueue(queueName, ownerSchema);
                if (qObj != null) {
                    qtName = qObj.QueueTableName;
                }
            }

            // General page DataSet creation
            m_dtGen = this.DataSet.Tables.Add(General);
            // IsSimple and IsComplex are kept as opposite flags that mirror the payload choice.
            // IsSimple means PayloadType is used as is. IsComplex means a user-defined type named
            // by PayloadUDTTypeOwner and PayloadUDTType, as SaveQueueTableProperties reads them.
            m_dtGen.Columns.Add(Name, typeof(string)).DefaultValue = String.Empty;
            m_dtGen.Columns.Add(Schema, typeof(string)).DefaultValue = String.Empty;
            m_dtGen.Columns.Add(IsSimple, typeof(bool)).DefaultValue = true;
            m_dtGen.Columns.Add(IsComplex, typeof(bool)).DefaultValue = false;
            m_dtGen.Columns.Add(QType, typeof(Oracle.Management.Omo.QType)).DefaultValue = Oracle.Management.Omo.QType.Normal;
            m_dtGen.Columns.Add(PayloadType, typeof(QueuePayloadType)).DefaultValue = QueuePayloadType.RAW;
            m_dtGen.Columns.Add(PayloadUDTTypeOwner, typeof(string)).DefaultValue = String.Empty;
            m_dtGen.Columns.Add(PayloadUDTType, typeof(string)).DefaultValue = String.Empty;
            m_dtGen.Columns.Add(Create, typeof(bool)).DefaultValue = false;
            m_dtGen = this.DataSet.Tables[General];

            // The row is added before its values are set. All of these values are later marked as
            // original by the AcceptChanges at the end of the constructor.
            m_drGen = m_dtGen.NewRow();
            m_dtGen.Rows.Add(m_drGen);
            m_drGen[Name] = queueName;
            m_drGen[Schema] = ownerSchema;
            m_drGen[Create] = create;

            // Populate selected Payload Type Owner and and Name.
            OracleUIVConComboBox uiPayloadTypeCombo = new OracleUIVConComboBox(new ComboBox(),
                                                            new string[] { PayloadUDTTypeOwner, PayloadUDTType });
            uiPayloadTypeCombo.Options = (OracleUIVConOptions)1160;

            // The combo is filled only to learn the available payload types. Its first entry
            // becomes the default owner and type name in the General row.
            PopulatePayloadTypesInCombo(uiPayloadTypeCombo);

            // Each item value is an object array laid out like the two column names given to the
            // combo. For example, an item {"APP", "MSG_T"} sets PayloadUDTTypeOwner to APP and
            // PayloadUDTType to MSG_T. With no items, both columns are set to empty strings.
            if (uiPayloadTypeCombo.ItemValues != null && uiPayloadTypeCombo.ItemValues.Count > 0) {
                Object[] vals = ((Object[])uiPayloadTypeCombo.ItemValues[0]);
                m_drGen[PayloadUDTTypeOwner] = vals[0];
                m_drGen[PayloadUDTType] = vals[1];
            }
            else {
                m_drGen[PayloadUDTTypeOwner] = String.Empty;
                m_drGen[PayloadUDTType] = String.Empty;
            }

            // QOptions DataSet creation
            m_dtQOpt = this.DataSet.Tables.Add(QOptions);
            // The queue option columns are doubles with a default of 0. RetentionTime uses -1 to
            // stand for an infinite retention: OnRefresh stores -1 for PositiveInfinity, and the
            // save code turns any negative value back into PositiveInfinity.
            m_dtQOpt.Columns.Add(MaxRetries, typeof(double)).DefaultValue = 0;
            m_dtQOpt.Columns.Add(RetentionTime, typeof(double)).DefaultValue = 0;
            m_dtQOpt.Columns.Add(RetryDelay, typeof(double)).DefaultValue = 0;
            m_dtQOpt.Columns.Add(Comments, typeof(string)).DefaultValue = String.Empty;
            m_dtQOpt.Columns.Add(Create, typeof(bool)).DefaultValue = false;
            m_dtQOpt = this.DataSet.Tables[QOptions];

            m_drQOpt = m_dtQOpt.NewRow();
            // Create is set on the detached row before it is added. The effect is the same as
            // setting it afterwards, because AcceptChanges later settles the row either way.
            m_drQOpt[Create] = create;
            m_dtQOpt.Rows.Add(m_drQOpt);

            // QTable DataSet creation
            m_dtQTable = this.DataSet.Tables.Add(QTable);
            // IsNewQTable and IsExistingQTable are kept opposite by UpdateQueueTableDetails. The
            // save code picks NewQTableName or ExistingQTableName according to IsNewQTable.
            // AddQTableNode is preserved across refreshes and set to true once OnSave creates a
            // queue table.
            m_dtQTable.Columns.Add(NewQTableName, typeof(string)).DefaultValue = String.Empty;
            m_dtQTable.Columns.Add(IsNewQTable, typeof(bool)).DefaultValue = true;
            m_dtQTable.Columns.Add(AddQTableNode, typeof(bool)).DefaultValue = false;
            m_dtQTable.Columns.Add(ExistingQTableName, typeof(string)).DefaultValue = String.Empty;
            m_dtQTable.Columns.Add(IsExistingQTable, typeof(bool)).DefaultValue = false;
            m_dtQTable.Columns.Add(MsgGrouping, typeof(QTMessageGrouping)).DefaultValue = QTMessageGrouping.None;
            m_dtQTable.Columns.Add(SortList, typeof(QTSortList)).DefaultValue = QTSortList.EnqueueTime;
            m_dtQTable.Columns.Add(Compatible, typeof(QTCompatible)).DefaultValue = QTCompatible.EightOne;
            m_dtQTable.Columns.Add(MultiConsumer, typeof(bool)).DefaultValue = true;
            m_dtQTable.Columns.Add(Secure, typeof(bool)).DefaultValue = true;
            m_dtQTable.Columns.Add(Comments, typeof(string)).DefaultValue = String.Empty;
            m_dtQTable.Columns.Add(Create, typeof(bool)).DefaultValue = false;
            m_dtQTable.Columns.Add(IsQueueDesigner, typeof(bool)).DefaultValue = true;
            m_dtQTable = this.DataSet.Tables[QTable];

            m_drQTable = m_dtQTable.NewRow();
            // m_drQTable is still detached when UpdateQueueTableDetails runs, so that method's
            // writes go straight onto it. The AcceptChanges inside that method affects only rows
            // already in tables. The queue table row becomes unchanged only at the final
            // AcceptChanges below. When creating, true and the generated name give new-table
            // defaults. When editing, false and the queue's table name read the real table.
            m_drQTable[Create] = create;
            // update the queue table details based on the use existing checkbox
            UpdateQueueTableDetails(create, qtName);
            m_dtQTable.Rows.Add(m_drQTable);

            // Subscriber columns accept DBNull. DeliveryMode holds one of the designer's string
            // constants, not the enum. New rows default to Persistent, which matches how OnRefresh
            // maps DeliveryMode.Default.
            m_dtQSubscribers = this.DataSet.Tables.Add(QSubscribers);
            m_dtQSubscribers.Columns.Add(Name, typeof(string)).DefaultValue = String.Empty;
            m_dtQSubscribers.Columns[Name].AllowDBNull = true;
            m_dtQSubscribers.Columns.Add(OracleUILAQSubscriberPropertyNames.ConsumerName, typeof(string)).DefaultValue = String.Empty;
            m_dtQSubscribers.Columns[OracleUILAQSubscriberPropertyNames.ConsumerName].AllowDBNull = true;
            m_dtQSubscribers.Columns.Add(OracleUILAQSubscriberPropertyNames.Rule, typeof(string)).DefaultValue = String.Empty;
            m_dtQSubscribers.Columns[OracleUILAQSubscriberPropertyNames.Rule].AllowDBNull = true;
            m_dtQSubscribers.Columns.Add(OracleUILAQSubscriberPropertyNames.Transformation, typeof(string)).DefaultValue = String.Empty;
            m_dtQSubscribers.Columns[OracleUILAQSubscriberPropertyNames.Transformation].AllowDBNull = true;
            m_dtQSubscribers.Columns.Add(OracleUILAQSubscriberPropertyNames.DeliveryMode, typeof(string)).DefaultValue = Persistent;

            // Propagation columns accept DBNull, so OnRefresh can store DBNull for missing
            // destinations and times. A Duration or Latency of -1 from the database is also stored
            // as DBNull.
            m_dtQPropagations = this.DataSet.Tables.Add(QPropagations);
            m_dtQPropagations.Columns.Add(Name, typeof(string)).DefaultValue = String.Empty;
            m_dtQPropagations.Columns[Name].AllowDBNull = true;
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.DestQueue, typeof(string)).DefaultValue = String.Empty;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.DestQueue].AllowDBNull = true;
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.DestDB, typeof(string)).DefaultValue = String.Empty;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.DestQueue].AllowDBNull = true;
            // DateTime.Today is evaluated once, when the column is built. Rows added on later days
            // still default to the date the designer was constructed.
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.StartTime, typeof(DateTime)).DefaultValue = DateTime.Today;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.StartTime].AllowDBNull = true;
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.Duration, typeof(int)).DefaultValue = DBNull.Value;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.Duration].AllowDBNull = true;
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.NextTime, typeof(string)).DefaultValue = String.Empty;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.NextTime].AllowDBNull = true;
            // 60 is the default Latency for new rows. It is also the value OnSave treats as not
            // set when creating a propagation, and the value both save paths fall back to when a
            // modified row has no latency.
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.Latency, typeof(int)).DefaultValue = 60;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.Latency].AllowDBNull = true;

            // Marks all initial values as original. Later GetChanges calls on the subscriber and
            // propagation tables then return only rows the user touched. GetChangedColumns on the
            // QOptions row also compares against these values.
            this.DataSet.AcceptChanges();

            // Must follow row population, because the id and the caption names are read from the
            // General row's Name and Schema.
            UpdateId();
            UpdateCaption(connCtx, queueName, ownerSchema);
            UpdateNodePath();

            // List of tab pages
            m_uilTabPages = new ArrayList(4);
            m_uilTabPages.Add(new OracleUILQueueOptionsPage(this));
            m_uilTabPages.Add(new OracleUILQueueTableOptionsPage(this));
            m_uilTabPages.Add(new OracleUILQueueSubscribersPage(this));
            m_uilTabPages.Add(new OracleUILQueuePropagationsPage(this));
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Guarded by IsDisposed, so a second call returns at once. When disposing, it sets the
        /// General, QOptions, QTable and QSubscribers table fields and the three cached row fields
        /// to null before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (IsDisposed)
                return;
            if (disposing) {
                // Release all the resources.
                m_dtGen = null;
                m_dtQOpt = null;
                m_dtQTable = null;
                m_dtQSubscribers = null;

                m_drGen = null;
                m_drQOpt = null;
                m_drQTable = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Tab in which the designer is launched from the Server Explorer.
        /// </summary>
        public QueueDesignerTabPage LaunchTabPage {
            get { return m_launchTabPage; }
        }

        public override DataSet DataSet {
            get { return base.DataSet; }
        }
        #region Tab Page Indexes
        public ArrayList UILTabPages {
            get { return m_uilTabPages; }
        }

        #endregion
        #region DataSet accessors
        /// <summary>
        /// retrieves and modifies the IsNew property of the designer
        /// </summary>
        public override bool IsNew {
            // Backed by the Create column of the cached General row. After disposal, when m_drGen
            // is null, the getter reports false and the setter does nothing.
            get {
                if (m_drGen == null)
                    return false;

                return (bool)m_drGen[Create];
            }

            set {
                if (m_drGen == null)
                    return;

                m_drGen[Create] = value;
            }
        }
        #endregion

        /// <summary>
        /// Required for delegation before dispose also.
        /// </summary>
        public override OracleUILObjectType ObjectType {
            get { return OracleUILObjectType.Queue; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Updates the unique id of the document based on the
        /// queue name, schema and the type.
        /// </summary>
        private void UpdateId() {
            // The id is recomputed from whatever Name and Schema the General row holds now. OnSave
            // calls this after a save, so the id follows the saved name. The same two values are
            // recorded as the names used in the id and caption.
            Id = OracleUILDocDataBase.GetDocId(((string)m_drGen[Name]),
                                             ((string)m_drGen[Schema]),
                                             TypeIDForDoc, ConnCtx.UILConn.Id);

            m_objectNameUsedInIDCaption = ((string)m_drGen[Name]);
            m_ownerSchemaNameUsedInIDCaption = ((string)m_drGen[Schema]);
        }

        /// <summary>
        /// updates the caption depending upon the connection name, queuename and the schema.
        /// </summary>
        private void UpdateCaption(OracleUILConnCtx connCtx, string queueName, string ownerSchema) {
            Caption = String.Format("ORACLE://{0}/{1}/{2}/{3}", connCtx.UILConn.Name,
                                                                OracleSVCRes.GetString(OracleRESStr.NodeTypeQueue),
                                                                ownerSchema, queueName);
        }

        private void UpdateNodePath() {
            NodePath = null;
        }
        #endregion

        #region Refreshes
        protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs) {
            // A document that is still new has nothing in the database to read, so only the views
            // are redrawn from the current DataSet.
            if ((bool)m_drGen[Create]) {
                // Update the views!
                RefreshViews();
                return;
            }
            try {
                // A failed connection is reported as a refresh error with the connection-error
                // text, and the DataSet is left untouched.
                ConnCtx.UILConn.Open();
            } catch (Exception e) {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, string.Format("{0} for queue designer: {1}", "OracleUILQueueDesigner.OnRefresh", Caption), "Exception when refreshing queue designer", e: e);
                OnRefreshError(eventArgs,
                   new OracleUILDocDataError(
                       this,
                       2,
                       OracleSVCRes.GetString(OracleRESStr.MsgConnectionError),
                       String.Empty, false, e, false));
                return;
            }

            Cursor oldCursor = Cursor.Current;
            try {
                Cursor.Current = Cursors.WaitCursor;
                // The wait cursor is shown only while RefreshDBObject runs. Any exception from it
                // is reported through OnRefreshError with the exception message, and the method
                // returns before the DataSet is changed.
                RefreshDBObject(eventArgs);
            } catch (Exception e) {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, string.Format("{0} for queue designer: {1}", "OracleUILQueueDesigner.OnRefresh", Caption), "Exception when refreshing queue designer", e: e);
                OnRefreshError(eventArgs,
                   new OracleUILDocDataError(
                       this,
                       1,
                       e.Message,
                       String.Empty, false, e, false));
                return;
            } finally {
                Cursor.Current = oldCursor;
            }

            string qName = (string)m_drGen[Name];
            string schemaName = (string)m_drGen[Schema];
            // If the queue or its queue table can no longer be found, nothing below runs and the
            // DataSet keeps its previous contents.
            Oracle.Management.Omo.Queue q = m_connCtx.GetQueue(qName, schemaName);

            if (q != null) {
                QueueTable qt = m_connCtx.GetQueueTable(q.QueueTableName, schemaName);

                if (qt != null) {
                    // The rebuild is bracketed by BeginInit and EndInit. The finally block also
                    // calls AcceptChanges, so the freshly read values count as original and the
                    // document does not look dirty after a refresh.
                    this.DataSet.BeginInit();
                    try {
                        m_dtQTable = this.DataSet.Tables[QTable];
                        // AddQTableNode is read before Clear removes every row. It is written back
                        // into the rebuilt queue table row, so the flag survives a refresh.
                        bool addQTableNode = (bool)m_dtQTable.Rows[0][AddQTableNode];
                        // Clear empties every table in the DataSet and leaves the old cached rows
                        // detached. That is why m_drGen, m_drQOpt and m_drQTable are recreated and
                        // re-pointed below.
                        this.DataSet.Clear();

                        // General tab page of queue designer
                        m_dtGen = this.DataSet.Tables[General];
                        m_drGen = m_dtGen.NewRow();
                        m_dtGen.Rows.Add(m_drGen);

                        m_drGen[Name] = q.Name;
                        m_drGen[Schema] = q.OwnerSchemaName;
                        m_drGen[QType] = q.QueueType;
                        m_drGen[PayloadType] = qt.PayloadType;
                        string payloadUDTTypeOwner = String.Empty;
                        string payloadUDTType = String.Empty;
                        if (qt.PayloadType == QueuePayloadType.UDT) {
                            m_drGen[IsSimple] = false;
                            m_drGen[IsComplex] = true;
                            // ExtractOwnerAndName splits the queue table's qualified payload type
                            // into an owner and a name. For any other payload type, both stay
                            // empty strings.
                            Oracle.Management.Omo.Utils.ExtractOwnerAndName(qt.PayloadUDTType, out payloadUDTTypeOwner, out payloadUDTType);
                        }
                        else {
                            m_drGen[IsSimple] = true;
                            m_drGen[IsComplex] = false;
                        }

                        m_drGen[PayloadUDTTypeOwner] = payloadUDTTypeOwner;
                        m_drGen[PayloadUDTType] = payloadUDTType;
                        m_drGen[Create] = false;

                        // Queue options
                        m_dtQOpt = this.DataSet.Tables[QOptions];
                        m_drQOpt = m_dtQOpt.NewRow();
                        m_dtQOpt.Rows.Add(m_drQOpt);
                        m_drQOpt[MaxRetries] = q.MaxRetries;
                        // An infinite retention time is stored as -1, because the column holds
                        // plain doubles. SaveQueueProperties and the alter path map any negative
                        // value back to PositiveInfinity, so the round trip gives the same
                        // retention.
                        if (Double.IsPositiveInfinity(q.RetentionTime)) {
                            m_drQOpt[RetentionTime] = -1;
                        }
                        else {
                            m_drQOpt[RetentionTime] = q.RetentionTime;
                        }
                        m_drQOpt[RetryDelay] = q.RetryDelay;
                        // A null comment becomes an empty string. The save code casts Comments
                        // with (string), so it finds a string here.
                        m_drQOpt[Comments] = (q.Comment == null) ? String.Empty : q.Comment;
                        m_drQOpt[Create] = false;

                        // Queue Table options
                        m_dtQTable = this.DataSet.Tables[QTable];
                        m_drQTable = m_dtQTable.NewRow();
                        m_dtQTable.Rows.Add(m_drQTable);
                        m_drQTable[ExistingQTableName] = qt.Name;
                        m_drQTable[MsgGrouping] = qt.MessageGrouping;
                        m_drQTable[SortList] = qt.SortList;
                        m_drQTable[Compatible] = qt.Compatible;
                        m_drQTable[MultiConsumer] = qt.IsMultiConsumer;
                        m_drQTable[Secure] = qt.IsSecure;
                        m_drQTable[Comments] = (qt.Comment == null) ? String.Empty : qt.Comment;
                        m_drQTable[Create] = false;
                        // A queue already in the database is always shown with its queue table as
                        // an existing one. NewQTableName is left at its column default.
                        m_drQTable[IsNewQTable] = false;
                        m_drQTable[IsExistingQTable] = true;
                        m_drQTable[IsQueueDesigner] = true;
                        // reset the addQTableNode column as per use existing value
                        m_drQTable[AddQTableNode] = addQTableNode;

                        //Queue Subscribers
                        m_dtQSubscribers = this.DataSet.Tables[QSubscribers];
                        m_dtQSubscribers.Clear();
                        DataRow drQSubscribers = null;
                        // One row per subscriber of the queue. Null consumer names, rules and
                        // transformations are stored as empty strings, which the save code treats
                        // the same as unset.
                        foreach (Oracle.Management.Omo.Subscriber sub in q.Subscribers) {
                            drQSubscribers = m_dtQSubscribers.NewRow();
                            drQSubscribers[Name] = sub.Name;
                            if (sub.ConsumerName == null)
                                drQSubscribers[OracleUILAQSubscriberPropertyNames.ConsumerName] = String.Empty;
                            else
                                drQSubscribers[OracleUILAQSubscriberPropertyNames.ConsumerName] = sub.ConsumerName;
                            if (sub.Rule == null)
                                drQSubscribers[OracleUILAQSubscriberPropertyNames.Rule] = String.Empty;
                            else
                                drQSubscribers[OracleUILAQSubscriberPropertyNames.Rule] = sub.Rule;
                            if (sub.Transformation == null)
                                drQSubscribers[OracleUILAQSubscriberPropertyNames.Transformation] = String.Empty;
                            else
                                drQSubscribers[OracleUILAQSubscriberPropertyNames.Transformation] = sub.Transformation;

                            // The enum is turned into the designer's string constants. Default is
                            // shown as Persistent. A value not listed here leaves the column
                            // default, which is also Persistent.
                            switch (sub.DeliveryMode) {
                                case DeliveryMode.Persistent:
                                    drQSubscribers[OracleUILAQSubscriberPropertyNames.DeliveryMode] = OracleUILQueueDesigner.Persistent;
                                    break;
                                case DeliveryMode.Buffered:
                                    drQSubscribers[OracleUILAQSubscriberPropertyNames.DeliveryMode] = OracleUILQueueDesigner.Buffered;
                                    break;
                                case DeliveryMode.PersistentOrBuffered:
                                    drQSubscribers[OracleUILAQSubscriberPropertyNames.DeliveryMode] = OracleUILQueueDesigner.BufferedOrPersistent;
                                    break;
                                case DeliveryMode.Default:
                                    drQSubscribers[OracleUILAQSubscriberPropertyNames.DeliveryMode] = OracleUILQueueDesigner.Persistent;
                                    break;
                            }
                            m_dtQSubscribers.Rows.Add(drQSubscribers);
                        }

                        //Queue Propagations
                        m_dtQPropagations = this.DataSet.Tables[QPropagations];
                        m_dtQPropagations.Clear();
                        // The drQSubscribers variable is reused for propagation rows.
                        drQSubscribers = null;
                        foreach (Oracle.Management.Omo.Propagation prop in q.Propagations) {
                            drQSubscribers = m_dtQPropagations.NewRow();
                            drQSubscribers[Name] = prop.Name;
                            // Unlike subscribers, missing propagation values are stored as DBNull
                            // rather than empty strings. The save code checks for DBNull before
                            // reading them.
                            if (prop.DestinationQueue == null)
                                drQSubscribers[OracleUILAQPropagationPropertyNames.DestQueue] = DBNull.Value;
                            else
                                drQSubscribers[OracleUILAQPropagationPropertyNames.DestQueue] = prop.DestinationQueue;
                            if (prop.DestinationDB == null)
                                drQSubscribers[OracleUILAQPropagationPropertyNames.DestDB] = DBNull.Value;
                            else
                                drQSubscribers[OracleUILAQPropagationPropertyNames.DestDB] = prop.DestinationDB;
                            if (!prop.StartTime.HasValue)
                                drQSubscribers[OracleUILAQPropagationPropertyNames.StartTime] = DBNull.Value;
                            else
                                drQSubscribers[OracleUILAQPropagationPropertyNames.StartTime] = prop.StartTime;
                            // -1 from the database means no value and becomes DBNull. For example,
                            // a Duration of 300 is stored as 300, and a Duration of -1 is stored
                            // as DBNull. Latency follows the same rule.
                            if (prop.Duration != -1)
                                drQSubscribers[OracleUILAQPropagationPropertyNames.Duration] = prop.Duration;
                            else
                                drQSubscribers[OracleUILAQPropagationPropertyNames.Duration] = DBNull.Value;
                            if (prop.NextTime == null)
                                drQSubscribers[OracleUILAQPropagationPropertyNames.NextTime] = DBNull.Value;
                            else
                                drQSubscribers[OracleUILAQPropagationPropertyNames.NextTime] = prop.NextTime;
                            if (prop.Latency != -1)
                                drQSubscribers[OracleUILAQPropagationPropertyNames.Latency] = prop.Latency;
                            else
                                drQSubscribers[OracleUILAQPropagationPropertyNames.Latency] = DBNull.Value;
                            m_dtQPropagations.Rows.Add(drQSubscribers);
                        }

                        #region Logic to select a particular row on subscribers / propagations page in an existing queue designer
                        // Runs only on the first refresh that reaches this point with a non-empty
                        // row key. It selects the row named by m_rowKey on the subscriber or
                        // propagation view, depending on the tab the designer was launched from.
                        if (!SelectedOnce && m_rowKey.Length > 0) {
                            switch (LaunchTabPage) {
                                case QueueDesignerTabPage.QueueSubscriberTabPage:
                                    // The UIL page at index 2 exposes its view page through
                                    // UIVTabPage. That view page does the actual row selection.
                                    OracleUILQueueSubscribersPage uilSubscriberPage = (OracleUILQueueSubscribersPage)m_uilTabPages[2];
                                    OracleUIVQueueSubscribersPage uivSubscriberPage = (OracleUIVQueueSubscribersPage)uilSubscriberPage.UIVTabPage;
                                    uivSubscriberPage.SelectSubscriberRow(m_rowKey);
                                    break;
                                case QueueDesignerTabPage.QueuePropagationTabPage:
                                    OracleUILQueuePropagationsPage uilPropagationPage = (OracleUILQueuePropagationsPage)m_uilTabPages[3];
                                    OracleUIVQueuePropagationsPage uivPropagationPage = (OracleUIVQueuePropagationsPage)uilPropagationPage.UIVTabPage;
                                    uivPropagationPage.SelectPropagationRow(m_rowKey);
                                    break;
                            }
                            // Set even when the launch tab is neither the subscriber tab nor the
                            // propagation tab, so the selection is attempted at most once per
                            // document.
                            SelectedOnce = true;
                        }
                        #endregion
                    }
                    finally {
                        // Runs even if the rebuild throws. EndInit closes the BeginInit above, and
                        // AcceptChanges marks whatever was rebuilt as unchanged.
                        this.DataSet.EndInit();
                        this.DataSet.AcceptChanges();
                    }
                }
            }
        }
        #endregion

        #region Logic to control the state of Use Existing Queue Table checkbox
        /// <summary>
        /// This method gets called when the user changes the state of the 'Use Existing Queue Table' checkbox
        /// on the Queue General Page. When the checkbox is changed from its previous state,
        /// we need to update the queue table general information in the dataset. When the checkbox is changed
        /// to checked state, we read the payload type from the selected queue table name on the queue general page
        /// and update the payload type and selected payload type owner and name on the queue general page.
        /// </summary>
        /// <param name="isNewQTable">true if the 'Use Existing Queue Table' is unchecked. false otherwise</param>
        /// <param name="queueTableName">The queue table name on the queue general tab</param>
        internal void UpdateQueueTableDetails(bool isNewQTable, string queueTableName) {
            // Rewrites the payload columns of the General row and the queue table columns of the
            // QTable row for either a new queue table or an existing named one. The counter and
            // the BeginInit/EndInit pair bracket the writes. RefreshViews runs only after the
            // finally block completes normally, so an exception skips the view update.
            m_noNotify++;
            DataSet.BeginInit();
            try {
                // If its nt existing Queue Table then set the defaults as per the OUI.
                if (isNewQTable) {
                    // Payload Type
                    m_drGen[IsSimple] = true;
                    m_drGen[PayloadType] = QueuePayloadType.RAW;
                    m_drGen[IsComplex] = false;
                    m_drGen[PayloadUDTTypeOwner] = String.Empty;
                    m_drGen[PayloadUDTType] = String.Empty;

                    // Queue Table Description
                    if (queueTableName == null || queueTableName.CompareTo(String.Empty) == 0) {
                        m_drQTable[NewQTableName] = m_newQtName;
                    }
                    else {
                        m_drQTable[NewQTableName] = queueTableName;
                    }
                    m_drQTable[MsgGrouping] = QTMessageGrouping.None;
                    m_drQTable[SortList] = QTSortList.EnqueueTime;
                    // The compatibility default depends on the connected database version: a
                    // version above Ora9iR2 gets EightOne, and older versions get EightZero.
                    if (ConnCtx.UILConn.OmoConn.DBVersion > DatabaseVersion.Ora9iR2) {
                        m_drQTable[Compatible] = QTCompatible.EightOne;
                    }
                    else {
                        m_drQTable[Compatible] = QTCompatible.EightZero;
                    }
                    m_drQTable[Secure] = true;
                    m_drQTable[MultiConsumer] = true;
                }
                else {
                    // if it is not a new queue table, query the details of this queue table, if it exists and
                    // update the dataset accordingly
                    Oracle.Management.Omo.QueueTable qt = null;
                    // Only a non-empty name is looked up. The queue table is searched in the
                    // schema held in the General row.
                    if (queueTableName != null && queueTableName.CompareTo(String.Empty) != 0) {
                        string schema = String.Empty;
                        string qtName = String.Empty;
                        schema = (string)m_drGen[Schema];
                        qtName = queueTableName;
                        qt = ConnCtx.GetQueueTable(qtName, schema);

                        // If the Queue table exists, use this queue table as payload type.
                        if (qt != null) {
                            // The queue table is initialized before its payload and table
                            // properties are read.
                            if (!qt.IsInitialized) {
                                qt.Initialize();
                            }
                            m_drQTable[ExistingQTableName] = qt.Name;
                            // The two locals are reused as out targets for the payload type owner
                            // and name. They are reset to empty first, so a non-UDT payload writes
                            // empty strings into both columns.
                            schema = String.Empty;
                            qtName = String.Empty;
                            if (qt.PayloadType == QueuePayloadType.UDT) {
                                m_drGen[IsSimple] = false;
                                m_drGen[IsComplex] = true;
                                Oracle.Management.Omo.Utils.ExtractOwnerAndName(qt.PayloadUDTType,
                                                          out schema, out qtName);
                            }
                            else {
                                m_drGen[IsSimple] = true;
                                m_drGen[IsComplex] = false;
                            }
                            m_drGen[PayloadType] = qt.PayloadType;
                            m_drGen[PayloadUDTTypeOwner] = schema;
                            m_drGen[PayloadUDTType] = qtName;
                        }
                        // If the queue table does not exists, then we can't fill the proper info on the queue
                        // general tab page.
                        else {
                            // Queue Table Description
                            m_drQTable[ExistingQTableName] = String.Empty;
                            // Payload Type
                            m_drGen[IsSimple] = true;
                            // The named queue table was not found, so its name is cleared and the
                            // payload falls back to RAW with no user-defined type.
                            m_drGen[PayloadType] = QueuePayloadType.RAW;
                            m_drGen[IsComplex] = false;
                            m_drGen[PayloadUDTTypeOwner] = String.Empty;
                            m_drGen[PayloadUDTType] = String.Empty;
                        }

                    }
                    else {
                        // Queue Table Description
                        m_drQTable[ExistingQTableName] = String.Empty;
                        // Payload Type
                        m_drGen[IsSimple] = true;
                        m_drGen[PayloadType] = QueuePayloadType.RAW;
                        m_drGen[IsComplex] = false;
                        m_drGen[PayloadUDTTypeOwner] = String.Empty;
                        m_drGen[PayloadUDTType] = String.Empty;
                    }
                    // When no queue table was found or none was named, a fresh QueueTable object
                    // supplies the values for grouping, sort order, compatibility, consumers,
                    // security and comment.
                    if (qt == null) {
                        qt = new Oracle.Management.Omo.QueueTable(m_connCtx.OmoSchema);
                    }
                    m_drQTable[MsgGrouping] = qt.MessageGrouping;
                    m_drQTable[SortList] = qt.SortList;
                    m_drQTable[Compatible] = qt.Compatible;
                    m_drQTable[MultiConsumer] = qt.IsMultiConsumer;
                    m_drQTable[Secure] = qt.IsSecure;
                    m_drQTable[Comments] = (qt.Comment == null) ? String.Empty : qt.Comment;
                }
                // The two flags are written as opposites on every path, so exactly one of them is
                // true after this call.
                m_drQTable[IsNewQTable] = isNewQTable;
                m_drQTable[IsExistingQTable] = !isNewQTable;
            }
            finally {
                this.DataSet.EndInit();
                // AcceptChanges makes these values count as original, so the change does not leave
                // pending row changes behind.
                this.DataSet.AcceptChanges();
                m_noNotify--;
            }
            RefreshViews();
        }
        #endregion

        #region Create OR Alter SQL
        /// <summary>
        /// Iterates through the DataSet and generates the Create or Alter(s) statement.
        /// </summary>
        public override StringBuilder OnCreateSqlStmt(out string errorMessage) {
            // Method Entry
            string debugHead = String.Format("{0} {1}", "OracleUILQueueDesigner.OnCreateSqlStmt", Caption);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, debugHead, "Begin saving changes");

            // Builds the DDL script without running it. Each fragment passes through
            // AppendSemiColonAndForwardSlash. Every return goes through PrepareQuery, and an early
            // exit returns whatever text was built so far. errorMessage is set only by the outer
            // catch.
            errorMessage = String.Empty;
            StringBuilder sb = new StringBuilder(1024);

            // A document with no pending changes yields the script for an empty string.
            if (!IsDirty)
                return PrepareQuery(sb.ToString());

            try {
                // The connection is needed to look up the existing queue and queue table. If it
                // cannot be opened, the still-empty script is returned.
                ConnCtx.UILConn.Open();
            } catch (Exception e) {
                OracleSVCDbg.WriteLine("Exception while opening connection.");
                OracleSVCDbg.WriteStackTrace();
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, "Exception while opening connection", e: e);
                return PrepareQuery(sb.ToString());
            }

            // Materialize the new values in the data row
            DataSet.Tables[General].Rows[0].EndEdit();
            DataSet.Tables[QOptions].Rows[0].EndEdit();
            DataSet.Tables[QTable].Rows[0].EndEdit();

            // get a copy to the DataSet for the sake of the save.
            DataSet dsCopy = DataSet.Copy();
            DataRow drGen = dsCopy.Tables[General].Rows[0];
            DataRow drQOpt = dsCopy.Tables[QOptions].Rows[0];
            DataRow drQTable = dsCopy.Tables[QTable].Rows[0];

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try {
                string schema = (string)drGen[Schema];
                string qName = (string)drGen[Name];
                string qtName = string.Empty;

                // The queue table name comes from NewQTableName or ExistingQTableName, depending
                // on IsNewQTable.
                if ((bool)drQTable[IsNewQTable]) {
                    qtName = (string)drQTable[NewQTableName];
                }
                else {
                    qtName = (string)drQTable[ExistingQTableName];
                }

                Oracle.Management.Omo.Queue q = null;
                // A new document never looks the queue up. For an existing one, the clone returned
                // by Clone is edited instead of the connection context's queue object. If the
                // lookup finds nothing, a new Queue object is used, so the create path below runs.
                if (!IsNew) {
                    q = m_connCtx.GetQueue(qName, schema);
                }

                if (q == null) {
                    q = new Oracle.Management.Omo.Queue(m_connCtx.OmoSchema);
                }
                else {
                    //Create a copy.
                    q = q.Clone();
                }

                // If the queue existed before then create alter statement
                if (q.State == ObjectState.InDatabase) {
                    // Some object needs changes.
                    try {
                        ICollection changedColumns;
                        // For a queue already in the database, only a change in the QOptions row
                        // produces an alter statement. Edits to the General or QTable rows add
                        // nothing here. Subscriber and propagation changes are handled further
                        // down.
                        changedColumns = GetChangedColumns(drQOpt);
                        if (changedColumns.Count > 0) {
                            // Any negative retention, such as the -1 that OnRefresh stores,
                            // becomes PositiveInfinity on the queue object.
                            double value = (double)drQOpt[RetentionTime];
                            if (value < 0) {
                                q.RetentionTime = Double.PositiveInfinity;
                            }
                            else {
                                q.RetentionTime = value;
                            }
                            q.RetryDelay = (double)drQOpt[RetryDelay];
                            q.MaxRetries = (double)drQOpt[MaxRetries];
                            q.Comment = (string)drQOpt[Comments];

                            sb.Append(
                                AppendSemiColonAndForwardSlash(q.GetAlterSQL(OracleUILConn.AppendSchemaName)));
                        }
                    }
                    catch (Exception e) {
                        OracleSVCDbg.WriteLine("Exception while creating altering queue stmt.");
                        OracleSVCDbg.WriteStackTrace();
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: String.Format("Excpetion while creating alter stmt for queue {0}.{1}", schema, qName));
                        // A failure here returns the partial script and skips the subscriber and
                        // propagation statements.
                        return PrepareQuery(sb.ToString());
                    }
                }
                else {
                    QueueTable qt = null;
                    // A chosen existing queue table must still exist. If it is missing, the user
                    // is warned and the partial script is returned. No create statement is
                    // generated for an existing table.
                    if (!(bool)drQTable[IsNewQTable]) {
                        qt = m_connCtx.GetQueueTable(qtName, schema);
                        // Even if the Queue Table column is changed, the queue table cant be newly created
                        // Queue table will be missed at the time of save.. [ask for another queue table]
                        if (qt == null) {
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                string.Format("Selected exisiting Queue Table \"{0}\".\"{1}\" does not exists. Choose another queue table", schema, qtName),
                               0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                            return PrepareQuery(sb.ToString());
                        }
                        qt = qt.Clone();
                    }
                    else {
                        // For a new queue table, the table's create statement is appended before
                        // the queue's. The queue names the table, so the script must create the
                        // table first.
                        qt = new Oracle.Management.Omo.QueueTable(m_connCtx.OmoSchema);
                        try {
                            SaveQueueTableProperties(drGen, drQTable, qt, qtName);
                            sb.Append(
                              AppendSemiColonAndForwardSlash(
                                 qt.GetCreateSQL(OracleUILConn.AppendSchemaName, (bool)drQTable[MultiConsumer], (bool)drQTable[Secure])));
                        }
                        catch (Exception e) {
                            OracleSVCDbg.WriteLine("Exception while generating Queue Table create statement.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: String.Format("Exception while generating Queue Table {0}.{1} create statement.", schema, qtName));
                            return PrepareQuery(sb.ToString());
                        }
                    }

                    try {
                        // SaveQueueProperties fills the queue from the copied rows, using the
                        // queue table name chosen above.
                        SaveQueueProperties(drGen, drQOpt, drQTable, qName, qtName, q);
                        sb.Append(
                                    AppendSemiColonAndForwardSlash(q.GetCreateSQL(OracleUILConn.AppendSchemaName)));
                    }
                    catch (Exception e) {
                        OracleSVCDbg.WriteLine("Exception while generating queue create stmt.");
                        OracleSVCDbg.WriteStackTrace();
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: String.Format("Excpetion while generating queue {0}.{1} create stmt", schema, qName));
                        return PrepareQuery(sb.ToString());
                    }
                }

                #region Subscriber Changes
                // GetChanges returns null when the table has no changes, so both null and zero
                // rows skip this block. Each row is then handled by its RowState.
                DataTable dtQSubscribers = dsCopy.Tables[QSubscribers].GetChanges();
                // Only changed rows.
                if (dtQSubscribers != null && dtQSubscribers.Rows.Count>0) {
                    foreach (DataRow dr in dtQSubscribers.Rows) {
                        switch (dr.RowState) {
                            case DataRowState.Added:
                                try {
                                    // Create a new subscriber.
                                    Oracle.Management.Omo.Subscriber subs = new Oracle.Management.Omo.Subscriber(q);
                                    // Only non-empty values are copied to the new subscriber.
                                    // Empty strings and DBNull leave the subscriber's own defaults
                                    // in place.
                                    if (dr[OracleUILAQSubscriberPropertyNames.ConsumerName] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQSubscriberPropertyNames.ConsumerName]).Length > 0) {
                                        subs.ConsumerName = (string)dr[OracleUILAQSubscriberPropertyNames.ConsumerName];
                                    }
                                    if (dr[OracleUILAQSubscriberPropertyNames.Rule] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQSubscriberPropertyNames.Rule]).Length > 0) {
                                        subs.Rule = (string)dr[OracleUILAQSubscriberPropertyNames.Rule];
                                    }
                                    if (dr[OracleUILAQSubscriberPropertyNames.Transformation] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQSubscriberPropertyNames.Transformation]).Length > 0) {
                                        subs.Transformation = (string)dr[OracleUILAQSubscriberPropertyNames.Transformation];
                                    }

                                    // The stored string is mapped back to the enum. Any string
                                    // other than the three constants is treated as Persistent.
                                    string deliveryMode = (string)dr[OracleUILAQSubscriberPropertyNames.DeliveryMode];
                                    if (deliveryMode == OracleUILQueueDesigner.Persistent) {
                                        subs.DeliveryMode = DeliveryMode.Persistent;
                                    }
                                    else if (deliveryMode == OracleUILQueueDesigner.Buffered) {
                                        subs.DeliveryMode = DeliveryMode.Buffered;
                                    }
                                    else if (deliveryMode == OracleUILQueueDesigner.BufferedOrPersistent) {
                                        subs.DeliveryMode = DeliveryMode.PersistentOrBuffered;
                                    }
                                    else {
                                        subs.DeliveryMode = DeliveryMode.Persistent;
                                    }

                                    // Subscriber database access follows the queue table's Secure
                                    // flag in the copied QTable row.
                                    subs.EnableDBAccess = (bool)drQTable[Secure];
                                    sb.Append(
                                                AppendSemiColonAndForwardSlash(subs.GetCreateSQL(false, OracleUILConn.AppendSchemaName)));
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while generating queue subscriber create stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while generating queue subscriber create stmt");
                                    //ignore and continue.
                                }
                                break;
                            case DataRowState.Modified:
                                try {
                                    // Update the subscriber
                                    Oracle.Management.Omo.SubscriberCollection subsColl = q.Subscribers;
                                    Oracle.Management.Omo.Subscriber subs;
                                    // A modified subscriber is found by its current name. If none
                                    // is found, the row is silently skipped. An empty rule or
                                    // transformation is written as an empty string.
                                    subs = subsColl[dr[Name].ToString()];

                                    if (subs != null) {
                                        if (!subs.IsInitialized) {
                                            subs.Initialize();
                                        }
                                        if (dr[OracleUILAQSubscriberPropertyNames.Rule] != System.DBNull.Value &&
                                            ((string)dr[OracleUILAQSubscriberPropertyNames.Rule]).Length > 0) {
                                            subs.Rule = (string)dr[OracleUILAQSubscriberPropertyNames.Rule];
                                        }
                                        else {
                                            subs.Rule = String.Empty;
                                        }
                                        if (dr[OracleUILAQSubscriberPropertyNames.Transformation] != System.DBNull.Value &&
                                            ((string)dr[OracleUILAQSubscriberPropertyNames.Transformation]).Length > 0) {
                                            subs.Transformation = (string)dr[OracleUILAQSubscriberPropertyNames.Transformation];
                                        }
                                        else {
                                            subs.Transformation = String.Empty;
                                        }
                                        sb.Append(
                                                     AppendSemiColonAndForwardSlash(subs.GetAlterSQL(false, OracleUILConn.AppendSchemaName)));
                                    }
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while generating queue subscriber alter stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while generating queue subscriber alter stmt");
                                    //ignore and continue.
                                }
                                break;
                            case DataRowState.Deleted:
                                try {
                                    // Delete the subscriber
                                    Oracle.Management.Omo.Subscriber subs = q.Subscribers[
                                         dr[Name, DataRowVersion.Original].ToString()];
                                    if (subs != null) {
                                        if (!subs.IsInitialized) {
                                            subs.Initialize();
                                        }
                                        sb.Append(
                                                  AppendSemiColonAndForwardSlash(subs.GetDropSQL(false, OracleUILConn.AppendSchemaName)));
                                    }
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while generating queue subscriber drop stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while generating queue subscriber drop stmt");
                                    //ignore and continue.
                                }
                                break;
                        }
                    }
                }
                #endregion

                #region propagation Changes
                // Same pattern as the subscribers, except that propagation names go through
                // Utils.AddQuotes before the lookup in the propagation collection.
                DataTable dtQPropagations = dsCopy.Tables[QPropagations].GetChanges();
                // Only changed rows.
                if (dtQPropagations != null && dtQPropagations.Rows.Count>0) {
                    foreach (DataRow dr in dtQPropagations.Rows) {
                        switch (dr.RowState) {
                            case DataRowState.Added:
                                try {
                                    // Create a new propagation.
                                    Oracle.Management.Omo.Propagation prop = new Oracle.Management.Omo.Propagation(q);
                                    if (dr[OracleUILAQPropagationPropertyNames.DestDB] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQPropagationPropertyNames.DestDB]).Length > 0) {
                                        prop.DestinationDB = (string)dr[OracleUILAQPropagationPropertyNames.DestDB];
                                    }
                                    if (dr[OracleUILAQPropagationPropertyNames.StartTime] != System.DBNull.Value) {
                                        prop.StartTime = (DateTime)dr[OracleUILAQPropagationPropertyNames.StartTime];
                                    }
                                    // In the script, a Duration or Latency of -1, or DBNull,
                                    // leaves the new propagation's own value in place. Only other
                                    // values are copied.
                                    if (dr[OracleUILAQPropagationPropertyNames.Duration] != System.DBNull.Value &&
                                        (int)dr[OracleUILAQPropagationPropertyNames.Duration] != -1) {
                                        prop.Duration = (int)dr[OracleUILAQPropagationPropertyNames.Duration];
                                    }
                                    if (dr[OracleUILAQPropagationPropertyNames.NextTime] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQPropagationPropertyNames.NextTime]).Length > 0) {
                                        prop.NextTime = (string)dr[OracleUILAQPropagationPropertyNames.NextTime];
                                    }
                                    if (dr[OracleUILAQPropagationPropertyNames.Latency] != System.DBNull.Value &&
                                        (int)dr[OracleUILAQPropagationPropertyNames.Latency] != -1) {
                                        prop.Latency = (int)dr[OracleUILAQPropagationPropertyNames.Latency];
                                    }
                                    if (dr[OracleUILAQPropagationPropertyNames.DestQueue] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQPropagationPropertyNames.DestQueue]).Length > 0) {
                                        prop.DestinationQueue = (string)dr[OracleUILAQPropagationPropertyNames.DestQueue];
                                    }

                                    sb.Append(
                                                AppendSemiColonAndForwardSlash(prop.GetCreateSQL(false, OracleUILConn.AppendSchemaName)));
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while generating queue propagation create stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while generating queue propagation create stmt");
                                    //ignore and continue.
                                }
                                break;
                            case DataRowState.Modified:
                                try {
                                    // Update the propagation
                                    Oracle.Management.Omo.PropagationCollection propColl = q.Propagations;
                                    Oracle.Management.Omo.Propagation prop;
                                    // The current name is quoted before the lookup. The
                                    // deleted-row case below quotes the Original name the same
                                    // way.
                                    prop = propColl[Utils.AddQuotes(dr[Name].ToString())];

                                    if (prop != null) {
                                        if (!prop.IsInitialized) {
                                            prop.Initialize();
                                        }
                                        // In a modified propagation, an empty Duration is written
                                        // as -1, an empty NextTime as an empty string, and an
                                        // empty Latency as 60.
                                        if (dr[OracleUILAQPropagationPropertyNames.Duration] != System.DBNull.Value &&
                                            dr[OracleUILAQPropagationPropertyNames.Duration].ToString().Length > 0) {
                                            prop.Duration = (int)dr[OracleUILAQPropagationPropertyNames.Duration];
                                        }
                                        else {
                                            prop.Duration = -1;
                                        }
                                        if (dr[OracleUILAQPropagationPropertyNames.NextTime] != System.DBNull.Value &&
                                            ((string)dr[OracleUILAQPropagationPropertyNames.NextTime]).Length > 0) {
                                            prop.NextTime = (string)dr[OracleUILAQPropagationPropertyNames.NextTime];
                                        }
                                        else {
                                            prop.NextTime = String.Empty;
                                        }
                                        if (dr[OracleUILAQPropagationPropertyNames.Latency] != System.DBNull.Value &&
                                            dr[OracleUILAQPropagationPropertyNames.Latency].ToString().Length > 0) {
                                            prop.Latency = (int)dr[OracleUILAQPropagationPropertyNames.Latency];
                                        }
                                        else {
                                            prop.Latency = 60;
                                        }
                                        sb.Append(
                                                     AppendSemiColonAndForwardSlash(prop.GetAlterSQL(false, OracleUILConn.AppendSchemaName)));
                                    }
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while generating queue propagation alter stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while generating queue propagation alter stmt");
                                    //ignore and continue.
                                }
                                break;
                            case DataRowState.Deleted:
                                try {
                                    // Delete the propagation
                                    Oracle.Management.Omo.Propagation prop = q.Propagations[
                                         Utils.AddQuotes(dr[Name, DataRowVersion.Original].ToString())];
                                    if (prop != null) {
                                        if (!prop.IsInitialized) {
                                            prop.Initialize();
                                        }
                                        sb.Append(
                                                  AppendSemiColonAndForwardSlash(prop.GetDropSQL(false, OracleUILConn.AppendSchemaName)));
                                    }
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while generating queue propagation drop stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while generating queue propagation drop stmt");
                                    //ignore and continue.
                                }
                                break;
                        }
                    }
                }
                #endregion
            }
            catch (Exception e) {
                // Any exception outside the per-step handlers sets errorMessage to its message.
                // The script built so far is still returned after the finally block.
                errorMessage = e.Message;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, "Exception when generating create or alter SQL statements for Queue", e: e);
            }

            finally {
                Cursor.Current = oldCursor;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, debugHead, "End generating create or alter SQL statements for Queue");
            }
            return PrepareQuery(sb.ToString());
        }

        #region Helper Methods
        /// <summary>
        /// Lists the columns whose Current value differs from the Original value. Values are
        /// compared first by reference and then with Equals. For example, MaxRetries 5.0 in both
        /// versions is held in two separate boxes, so the references differ, but Equals returns
        /// true and the column is not listed; a change to 7.0 is listed. The row must have an
        /// Original version, which holds once AcceptChanges has run on it.
        /// </summary>
        private ICollection GetChangedColumns(DataRow dr) {
            ArrayList list = new ArrayList();
            foreach (DataColumn col in dr.Table.Columns) {
                object vnew = dr[col, DataRowVersion.Current];
                object vold = dr[col, DataRowVersion.Original];
                if (vnew != vold) {
                    if (vnew == null || !vnew.Equals(vold)) {
                        list.Add(col);
                    }
                }
            }
            return list;
        }
        #endregion
        #endregion

        #region Save

        #region Save method
        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs) {
            // Method Entry
            string debugHead = String.Format("{0} {1}", "OracleUILQueueDesigner.OnSave", Caption);
            // Saves the document to the database in the same order as OnCreateSqlStmt. Each
            // statement is echoed to the output window and then executed. Failures that stop the
            // save return early. Failures on single subscribers or propagations are reported
            // through OnSaveError while the loop carries on. The finally block prints success or
            // the last stopping error and refreshes the document after a successful save.
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, debugHead, "Begin saving changes");

            #region Check for uncommitted changes for this object
            string message = String.Empty;
            // The check uses this document's own id and passes the document itself. When
            // IsDesignerOpen returns true, its message is reported as a save error and nothing is
            // written to the database.
            if (OracleUILHelper.IsDesignerOpen(OracleUILDocDataBase.GetDocId(m_drGen[Name] as string,
                                                                             m_drGen[Schema] as string,
                                                                             TypeIDForDoc, ConnCtx.UILConn.Id), out message, this)) {
                OnSaveError(eventArgs, new OracleUILQueueDesignerError(this,
                                                           1,
                                                           message, null, false, null, false));
                return;
            }
            #endregion

            try {
                // A connection failure is reported with the connection-error text inside the
                // saving-error text, and nothing else runs.
                ConnCtx.UILConn.Open();
            } catch (Exception e) {
                OracleSVCDbg.WriteLine(e.Message);
                OnSaveError(eventArgs, new OracleUILQueueDesignerError(this,
                                                          2,
                                                          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), OracleSVCRes.GetString(OracleRESStr.MsgConnectionError)), null, false, e, true));
                return;
            }

            // success becomes true only when every step up to the final AcceptChanges has
            // finished. It decides between the success and failure output in the finally block and
            // whether the document is refreshed.
            bool success = false;
            bool flag = true;

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            #region flag off


            try {
                // Materialize the new values in the data row
                DataSet.Tables[General].Rows[0].EndEdit();
                DataSet.Tables[QOptions].Rows[0].EndEdit();
                DataSet.Tables[QTable].Rows[0].EndEdit();

                // get a copy to the DataSet for the sake of the save.
                DataSet dsCopy = DataSet.Copy();
                DataRow drGen = dsCopy.Tables[General].Rows[0];
                DataRow drQOpt = dsCopy.Tables[QOptions].Rows[0];
                DataRow drQTable = dsCopy.Tables[QTable].Rows[0];

                #region Output Window Information
                // The output header names the object as schema and queue, formatted by
                // OracleUIVHelper.FormatIdentifier.
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
                    String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSavingToDatabase),
                    OracleUIVHelper.FormatIdentifier((string)drGen[Schema],
                                                     (string)drGen[Name])));
                #endregion

                string schema = (string)drGen[Schema];
                string qName = (string)drGen[Name];
                string qtName = string.Empty;

                #region Queue Table
                if ((bool)drQTable[IsNewQTable]) {
                    qtName = (string)drQTable[NewQTableName];
                }
                else {
                    qtName = (string)drQTable[ExistingQTableName];
                }
                #endregion

                #region Queue
                Oracle.Management.Omo.Queue q = null;
                // A new document never looks the queue up. An existing one works on a clone of the
                // found queue. A queue that has disappeared yields a new Queue object, which takes
                // the create branch below.
                if (!IsNew) {
                    q = m_connCtx.GetQueue(qName, schema);
                }

                if (q == null) {
                    q = new Oracle.Management.Omo.Queue(m_connCtx.OmoSchema);
                }
                else {
                    //Create a copy.
                    q = q.Clone();
                }

                // If the queue existed before then create alter statement
                if (q.State == ObjectState.InDatabase) {
                    // Some object needs changes.
                    try {
                        ICollection changedColumns;
                        // Only QOptions changes alter an existing queue. The ALTER text is shown
                        // in the output window before q.Alter runs it. If the alter fails, the
                        // error is reported and the save stops before subscribers and
                        // propagations.
                        changedColumns = GetChangedColumns(drQOpt);
                        if (changedColumns.Count > 0) {
                            double value = (double)drQOpt[RetentionTime];
                            if (value < 0) {
                                q.RetentionTime = Double.PositiveInfinity;
                            }
                            else {
                                q.RetentionTime = (float)value;
                            }
                            q.RetryDelay = (double)drQOpt[RetryDelay];
                            q.MaxRetries = (double)drQOpt[MaxRetries];
                            q.Comment = (string)drQOpt[Comments];

                            // Output Window PAne Information

                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                                q.GetAlterSQL(OracleUILConn.AppendSchemaName));

                            q.Alter(OracleUILConn.AppendSchemaName);
                        }
                    }
                    catch (Exception e) {
                        OracleSVCDbg.WriteLine("Exception while altering queue.");
                        OracleSVCDbg.WriteStackTrace();
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: String.Format("Excpetion when altering queue {0}.{1}", schema, qName));
                        OnSaveError(eventArgs, new OracleUILQueueDesignerError(this,
                                                                     1,
                                                                     OracleUILQueueDesignerBase.PrepareAQErrorMessages(
                                                                     String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), e.Message), e)));
                        return;
                    }
                }
                else {
                    // The queue is not new but no longer exists in the database; confirm that it
                    // should be created again.
                    if (!IsNew &&
                       !OnSaveError(eventArgs, new OracleUILQueueDesignerError(this,
                            2,
                            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists), schema + "." + qName),
                            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmSaveNotExist), schema + "." + qName),
                            true, null, false)))
                        return;
                    #endregion

                    #region Queue Table
                    // Create a Queue table
                    QueueTable qt = null;
                    // If the chosen existing queue table has been dropped, the error is reported
                    // and the Create column of all three single rows is set to true under the
                    // notify counter. After AcceptChanges, IsNew reads true, so the next save
                    // takes the create path again.
                    if (!(bool)drQTable[IsNewQTable]) {
                        qt = m_connCtx.GetQueueTable(qtName, schema);
                        // If the existing queue table does not exist, happends if the day
                        // the queue was designed someone else dropped the queue table
                        // We report this as error and keep the designer open.
                        if (qt == null) {
                            OnSaveError(eventArgs,
                                  new OracleUILQueueDesignerError(this, 1,
                                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgExistingQueueTableNotExists),
                                                                      OracleUIVHelper.FormatIdentifier(schema),
                                                                      OracleUIVHelper.FormatIdentifier(qtName))));

                            // Change the setting to continue with new UT default flags
                            // default behavior of the designer
                            m_noNotify++;
                            DataSet.Tables[General].Rows[0][Create] = true;
                            DataSet.Tables[QOptions].Rows[0][Create] = true;
                            DataSet.Tables[QTable].Rows[0][Create] = true;
                            m_noNotify--;
                            DataSet.AcceptChanges();
                            return;
                        }
                        // A clone of the existing queue table is kept, but only a newly created
                        // table is used further below, in the rollback.
                        qt = qt.Clone();
                    }
                    else {
                        // The new queue table is created in the database before the queue. After
                        // it succeeds, AddQTableNode is set to true on the live QTable row. A
                        // failure here stops the save before any queue is created.
                        qt = new QueueTable(m_connCtx.OmoSchema);
                        try {
                            SaveQueueTableProperties(drGen, drQTable, qt, qtName);
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(qt.GetCreateSQL(OracleUILConn.AppendSchemaName, (bool)drQTable[MultiConsumer], (bool)drQTable[Secure]));
                            qt.Create(OracleUILConn.AppendSchemaName, (bool)drQTable[MultiConsumer], (bool)drQTable[Secure]);

                            //The queue table is created; the addQTableNode column value can be reset to its actual value later
                            m_noNotify++;
                            DataSet.Tables[QTable].Rows[0][AddQTableNode] = true;
                            m_noNotify--;
                        }
                        catch (Exception e) {
                            OracleSVCDbg.WriteLine("Exception while Creating Queue Table.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: String.Format("Excpetion when creating Queue Table {0}.{1}", schema, qtName));
                            OnSaveError(eventArgs, new OracleUILQueueDesignerError(this,
                                                                         1,
                                                                        OracleUILQueueDesignerBase.PrepareAQErrorMessages(
                                                                          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), e.Message), e)));
                            return;
                        }
                    }
                    #endregion

                    #region Queue
                    try {
                        // If creating the queue fails and the queue table was created by this
                        // save, that table is force-dropped. A failure of the drop is reported as
                        // its own save error, and then the queue error is reported and the save
                        // stops.
                        SaveQueueProperties(drGen, drQOpt, drQTable, qName, qtName, q);
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(q.GetCreateSQL(OracleUILConn.AppendSchemaName));
                        q.Create(OracleUILConn.AppendSchemaName);
                    }
                    catch (Exception e) {
                        // If some error happens after we have created the queue table then remove the queue table
                        // to undo the damage..
                        if ((bool)drQTable[IsNewQTable]) {
                            try {
                                qt.DropForce(OracleUILConn.AppendSchemaName);
                            }
                            catch (Exception e2) {
                                OracleSVCDbg.WriteLine("Exception while droping the created queue table when queue creation fails.");
                                OracleSVCDbg.WriteStackTrace();
                                OracleSVCDbg.WriteLine(e2);
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e2, description: String.Format("Exception while droping the created queue table when queue {0}.{1} creation fails.", schema, qName));
                                OnSaveError(eventArgs, new OracleUILQueueDesignerError(this,
                                                                         1,
                                                                         OracleUILQueueDesignerBase.PrepareAQErrorMessages(
                                                                         String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), e2.Message), e2)));
                            }
                        }

                        OracleSVCDbg.WriteLine("Exception while Creating Queue.");
                        OracleSVCDbg.WriteStackTrace();
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: String.Format("Excpetion when creating queue {0}.{1}", schema, qName));
                        OnSaveError(eventArgs, new OracleUILQueueDesignerError(this,
                                                                     1,
                                                                      OracleUILQueueDesignerBase.PrepareAQErrorMessages(
                                                                   String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), e.Message), e)));
                        return;
                    }

                    #region Enable Queue Enqueue / Dequeue
                    // Queue is created; Need to turn ON enqueue/dequeue
                    // Once created then turn on enqueue/dequeue if queue is not an exception queue..
                    // Ready no-op if the start happens multiple times..
                    if (q.QueueType != Oracle.Management.Omo.QType.Exception) {
                        // Method Entry
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, debugHead, "Begin processing Enable Enqueue/Dequeue Queue command");
                        // A new queue of any type other than Exception has enqueue and dequeue
                        // started right after creation. A failure here is shown in a message box
                        // and in the output window but is not passed to OnSaveError, so the save
                        // can still end as successful.
                        try {
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgEnablingEnqueue), (q.OwnerSchemaName + "." + q.Name)));
                            // PRINT THE STRING.
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(q.GetStartSQL(OracleUILConn.AppendSchemaName, true, true));
                            q.Start(OracleUILConn.AppendSchemaName, true, true);
                        }
                        catch (Exception e) {
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, String.Format("Exception when processing enable enqueue command for {0}", q.OwnerSchemaName + "." + q.Name), e: e);
                            string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(e.Message, e);
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, msg,
                                                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                            //ignore the error and continue..
                            // Output Window Pane Information
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed), "1", "0"));
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                        }
                    }
                    #endregion
                }

                #endregion

                #region Subscribers
                // The live row states survive in the copy, so only subscribers the user added,
                // changed or deleted are sent to the database. Each failure is reported with
                // OnSaveError and echoed to the output window, and the loop goes on. A failed
                // subscriber does not stop success from becoming true.
                DataTable dtQSubscribers = dsCopy.Tables[QSubscribers].GetChanges();
                // Only changed rows.
                if (dtQSubscribers != null && dtQSubscribers.Rows.Count>0) {
                    foreach (DataRow dr in dtQSubscribers.Rows) {
                        switch (dr.RowState) {
                            case DataRowState.Added:
                                // Create a new subscriber.
                                try {
                                    Oracle.Management.Omo.Subscriber subs = new Oracle.Management.Omo.Subscriber(q);
                                    if (dr[OracleUILAQSubscriberPropertyNames.ConsumerName] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQSubscriberPropertyNames.ConsumerName]).Length > 0) {
                                        subs.ConsumerName = (string)dr[OracleUILAQSubscriberPropertyNames.ConsumerName];
                                    }
                                    if (dr[OracleUILAQSubscriberPropertyNames.Rule] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQSubscriberPropertyNames.Rule]).Length > 0) {
                                        subs.Rule = (string)dr[OracleUILAQSubscriberPropertyNames.Rule];
                                    }
                                    if (dr[OracleUILAQSubscriberPropertyNames.Transformation] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQSubscriberPropertyNames.Transformation]).Length > 0) {
                                        subs.Transformation = (string)dr[OracleUILAQSubscriberPropertyNames.Transformation];
                                    }

                                    // Database access for the new subscriber follows the Secure
                                    // flag of the copied queue table row. Delivery mode strings
                                    // other than the three constants become Persistent.
                                    subs.EnableDBAccess = (bool)drQTable[Secure];

                                    string deliveryMode = (string)dr[OracleUILAQSubscriberPropertyNames.DeliveryMode];
                                    if (deliveryMode == OracleUILQueueDesigner.Persistent) {
                                        subs.DeliveryMode = DeliveryMode.Persistent;
                                    }
                                    else if (deliveryMode == OracleUILQueueDesigner.Buffered) {
                                        subs.DeliveryMode = DeliveryMode.Buffered;
                                    }
                                    else if (deliveryMode == OracleUILQueueDesigner.BufferedOrPersistent) {
                                        subs.DeliveryMode = DeliveryMode.PersistentOrBuffered;
                                    }
                                    else {
                                        subs.DeliveryMode = DeliveryMode.Persistent;
                                    }

                                    // Output Window Pane Information
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(subs.GetCreateSQL(false, OracleUILConn.AppendSchemaName));

                                    q.AddSubscriber(subs, OracleUILConn.AppendSchemaName);
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Excpetion while creating queue subscriber");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(e.Message, e);
                                    OnSaveError(eventArgs,
                                                new OracleUILQueueDesignerError(this,
                                                                                3,
                                                                                msg));
                                    // Output Pane Information
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while creating queue subscriber");
                                }
                                break;
                            case DataRowState.Modified:
                                // Update the subscriber
                                try {
                                    Oracle.Management.Omo.SubscriberCollection subsColl = q.Subscribers;
                                    Oracle.Management.Omo.Subscriber subs;
                                    // here you need the CURRENT VALUE only and not original /proposed / existing.
                                    subs = subsColl[dr[Name].ToString()];

                                    if (subs != null) {
                                        // Initialize if not
                                        if (!subs.IsInitialized) {
                                            subs.Initialize();
                                        }
                                        if (dr[OracleUILAQSubscriberPropertyNames.Rule] != System.DBNull.Value &&
                                            ((string)dr[OracleUILAQSubscriberPropertyNames.Rule]).Length > 0) {
                                            subs.Rule = (string)dr[OracleUILAQSubscriberPropertyNames.Rule];
                                        }
                                        else {
                                            subs.Rule = String.Empty;
                                        }
                                        if (dr[OracleUILAQSubscriberPropertyNames.Transformation] != System.DBNull.Value &&
                                            ((string)dr[OracleUILAQSubscriberPropertyNames.Transformation]).Length > 0) {
                                            subs.Transformation = (string)dr[OracleUILAQSubscriberPropertyNames.Transformation];
                                        }
                                        else {
                                            subs.Transformation = String.Empty;
                                        }

                                        // Output Window Pane Information
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(subs.GetAlterSQL(false, OracleUILConn.AppendSchemaName));
                                        q.AlterSubscriber(subs, OracleUILConn.AppendSchemaName);
                                    }
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while altering queue subscriber.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(e.Message, e);
                                    OnSaveError(eventArgs,
                                                new OracleUILQueueDesignerError(this,
                                                                                4,
                                                                                msg));
                                    // Output Pane Information
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while altering queue subscriber");
                                }

                                break;
                            case DataRowState.Deleted:
                                // Drop the subscriber
                                try {
                                    // Deleted rows expose only their Original values, so the
                                    // subscriber to drop is found by its original name.
                                    Oracle.Management.Omo.Subscriber subs = q.Subscribers[
                                      dr[Name, DataRowVersion.Original].ToString()];
                                    if (subs != null) {
                                        // Initialize if not
                                        if (!subs.IsInitialized) {
                                            subs.Initialize();
                                        }

                                        // Output Window Pane Information
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(subs.GetDropSQL(false, OracleUILConn.AppendSchemaName));
                                        q.RemoveSubscriber(subs, OracleUILConn.AppendSchemaName);
                                    }
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while droping queue subscriber.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(e.Message, e);
                                    OnSaveError(eventArgs,
                                                new OracleUILQueueDesignerError(this,
                                                                                5,
                                                                                msg));
                                    // Output Pane Information
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while droping queue subscriber");
                                }
                                break;
                        }
                    }
                }
                #endregion

                #region Propagations
                // Propagation changes are applied the same way as subscriber changes. Names are
                // quoted with Utils.AddQuotes for lookups, and each failure is reported without
                // stopping the loop.
                DataTable dtQPropagations = dsCopy.Tables[QPropagations].GetChanges();
                // Only changed rows.
                if (dtQPropagations != null && dtQPropagations.Rows.Count>0) {
                    foreach (DataRow dr in dtQPropagations.Rows) {
                        switch (dr.RowState) {
                            case DataRowState.Added:
                                // Create a new propagation.
                                try {
                                    Oracle.Management.Omo.Propagation prop = new Oracle.Management.Omo.Propagation(q);
                                    if (dr[OracleUILAQPropagationPropertyNames.DestDB] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQPropagationPropertyNames.DestDB]).Length > 0) {
                                        prop.DestinationDB = (string)dr[OracleUILAQPropagationPropertyNames.DestDB];
                                    }
                                    if (dr[OracleUILAQPropagationPropertyNames.StartTime] != System.DBNull.Value) {
                                        prop.StartTime = (DateTime)dr[OracleUILAQPropagationPropertyNames.StartTime];
                                    }
                                    // Here a DBNull Duration is sent as -1. Any stored value,
                                    // including -1, is copied as is, unlike the script builder,
                                    // which skips -1.
                                    if (dr[OracleUILAQPropagationPropertyNames.Duration] != System.DBNull.Value) {
                                        prop.Duration = (int)dr[OracleUILAQPropagationPropertyNames.Duration];
                                    }
                                    else {
                                        prop.Duration = -1;
                                    }
                                    if (dr[OracleUILAQPropagationPropertyNames.NextTime] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQPropagationPropertyNames.NextTime]).Length > 0) {
                                        prop.NextTime = (string)dr[OracleUILAQPropagationPropertyNames.NextTime];
                                    }
                                    // Latency is only copied to the new propagation when it is
                                    // set and differs from 60, the default of the column.
                                    if (dr[OracleUILAQPropagationPropertyNames.Latency] != System.DBNull.Value &&
                                        (int)dr[OracleUILAQPropagationPropertyNames.Latency] != 60) {
                                        prop.Latency = (int)dr[OracleUILAQPropagationPropertyNames.Latency];
                                    }
                                    if (dr[OracleUILAQPropagationPropertyNames.DestQueue] != System.DBNull.Value &&
                                        ((string)dr[OracleUILAQPropagationPropertyNames.DestQueue]).Length > 0) {
                                        prop.DestinationQueue = (string)dr[OracleUILAQPropagationPropertyNames.DestQueue];
                                    }

                                    // Output Window Pane Information
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(prop.GetCreateSQL(false, OracleUILConn.AppendSchemaName));

                                    q.AddPropagation(prop, OracleUILConn.AppendSchemaName);
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while creating queue propagation.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(e.Message, e);
                                    OnSaveError(eventArgs,
                                                new OracleUILQueueDesignerError(this,
                                                                                3,
                                                                                msg));
                                    // Output Pane Information
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while creating queue propagation");
                                }
                                break;
                            case DataRowState.Modified:
                                // Update the propagation
                                try {
                                    // A modified propagation takes its Duration and Latency from
                                    // the row, or -1 and 60 when the row is empty. NextTime
                                    // becomes an empty string when blank. A propagation that
                                    // cannot be found is skipped.
                                    Oracle.Management.Omo.PropagationCollection propColl = q.Propagations;
                                    Oracle.Management.Omo.Propagation prop;
                                    // here you need the CURRENT VALUE only and not original /proposed / existing.
                                    prop = propColl[
                                                    Utils.AddQuotes(dr[Name].ToString())];

                                    if (prop != null) {
                                        // Initialize if not
                                        if (!prop.IsInitialized) {
                                            prop.Initialize();
                                        }
                                        if (dr[OracleUILAQPropagationPropertyNames.Duration] != System.DBNull.Value &&
                                            dr[OracleUILAQPropagationPropertyNames.Duration].ToString().Length > 0) {
                                            prop.Duration = (int)dr[OracleUILAQPropagationPropertyNames.Duration];
                                        }
                                        else {
                                            prop.Duration = -1;
                                        }
                                        if (dr[OracleUILAQPropagationPropertyNames.NextTime] != System.DBNull.Value &&
                                            ((string)dr[OracleUILAQPropagationPropertyNames.NextTime]).Length > 0) {
                                            prop.NextTime = (string)dr[OracleUILAQPropagationPropertyNames.NextTime];
                                        }
                                        else {
                                            prop.NextTime = String.Empty;
                                        }
                                        if (dr[OracleUILAQPropagationPropertyNames.Latency] != System.DBNull.Value &&
                                            dr[OracleUILAQPropagationPropertyNames.Latency].ToString().Length > 0) {
                                            prop.Latency = (int)dr[OracleUILAQPropagationPropertyNames.Latency];
                                        }
                                        else {
                                            prop.Latency = 60;
                                        }

                                        // Output Window Pane Information
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(prop.GetAlterSQL(false, OracleUILConn.AppendSchemaName));
                                        q.AlterPropagation(prop, OracleUILConn.AppendSchemaName);
                                    }
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while altering queue propagation.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(e.Message, e);
                                    OnSaveError(eventArgs,
                                                new OracleUILQueueDesignerError(this,
                                                                                4,
                                                                                msg));
                                    // Output Pane Information
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Exception while altering queue propagation.");
                                }
                                break;
                            case DataRowState.Deleted:
                                // Drop the propagation
                                try {
                                    // The propagation to drop is found by the quoted Original
                                    // name, because a deleted row has no Current version.
                                    Oracle.Management.Omo.Propagation prop = q.Propagations[
                                         Utils.AddQuotes(dr[Name, DataRowVersion.Original].ToString())];
                                    if (prop != null) {
                                        // Initialize if not
                                        if (!prop.IsInitialized) {
                                            prop.Initialize();
                                        }

                                        // Output Window Pane Information
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(prop.GetDropSQL(false, OracleUILConn.AppendSchemaName));
                                        q.RemovePropagation(prop, OracleUILConn.AppendSchemaName);
                                    }
                                }
                                catch (Exception e) {
                                    OracleSVCDbg.WriteLine("Exception while droping queue propagation.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(e);
                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(e.Message, e);
                                    OnSaveError(eventArgs,
                                                new OracleUILQueueDesignerError(this,
                                                                                5,
                                                                                msg));
                                    // Output Pane Information
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, e: e, description: "Excpetion while dropping queue propagation");
                                }
                                break;
                        }
                    }
                }
                #endregion

                m_noNotify++;
                // Clearing Create on the live rows makes IsNew read false. For example, after a
                // new queue is saved once, the next save finds it with GetQueue, sees
                // ObjectState.InDatabase and builds an alter instead of a create.
                DataSet.Tables[General].Rows[0][Create] = false;
                DataSet.Tables[QOptions].Rows[0][Create] = false;
                DataSet.Tables[QTable].Rows[0][Create] = false;
                m_noNotify--;
                // Accepting the live DataSet makes every saved edit the new original. The next
                // GetChanges and GetChangedColumns then see only later edits.
                DataSet.AcceptChanges();

                success = true;

                // New name might be there..
                UpdateCaption(ConnCtx, (string)m_drGen[Name],
                                       (string)m_drGen[Schema]);
                UpdateId();
            }
            #endregion

            finally {
                // flag is set to true above and not changed in the code shown, so this block runs
                // on every exit, including early returns.
                if (flag) {
                    if (success == true) {
                        // Display the success message
                        WriteToOutputWindow(OracleRESStr.MsgSuccess, "0", "0");
                    }
                    else {
                        // The loop keeps the last error whose Continue is false. For example, with
                        // errors A (stops), B (continues) and C (stops), only C's text is written
                        // after the failure line.
                        OracleUILDocDataError prevErr = null;
                        foreach (OracleUILDocDataError err in eventArgs.Errors) {
                            if (!err.Continue) {
                                prevErr = err;
                            }
                        }
                        WriteToOutputWindow(OracleRESStr.MsgFailed, "1", "0");
                        if (prevErr != null) {
                            WriteToOutputWindow(prevErr.Text);
                        }
                    }
                    // Output Window Pane Information
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

                    // Only a successful save refreshes the document from the database. Refresh
                    // exceptions are logged and ignored, so they cannot turn a successful save
                    // into an error.
                    if (success) {
                        try {
                            Refresh(true);
                        }
                        catch (Exception e) {
                            OracleSVCDbg.WriteLine("Exception during Refresh after Save.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(e);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, debugHead, "Exception during refresh after save", e: e);
                            //ignore and continue
                        }
                    }
                }

                // Method Exit
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, debugHead, "End saving changes");
                Cursor.Current = oldCursor;
            }
        }
        #endregion

        #region Save Helper methods
        /// <summary>
        /// Copies the payload and table options from the copied rows into qt, and wraps the schema
        /// and table name in double quotes. For example, schema APP and name QUEUETABLE1 become
        /// "APP" and "QUEUETABLE1" with their quotes. A simple payload uses PayloadType as stored.
        /// Otherwise the payload is UDT, named by the formatted owner and type.
        /// </summary>
        private void SaveQueueTableProperties(DataRow qGenRow, DataRow qTableRow, Oracle.Management.Omo.QueueTable qt, string qtName) {
            qt.OwnerSchemaName = String.Format("\"{0}\"", (string)qGenRow[Schema]);
            qt.Name = String.Format("\"{0}\"", qtName);
            if ((bool)qGenRow[IsSimple]) {
                qt.PayloadType = (QueuePayloadType)qGenRow[PayloadType];
            }
            else {
                qt.PayloadType = QueuePayloadType.UDT;
                qt.PayloadUDTType = OracleUIVHelper.FormatIdentifier((string)qGenRow[PayloadUDTTypeOwner],
                                                           (string)qGenRow[PayloadUDTType]);
            }
            qt.MessageGrouping = (QTMessageGrouping)qTableRow[MsgGrouping];
            qt.SortList = (QTSortList)qTableRow[SortList];
            qt.Compatible = (QTCompatible)qTableRow[Compatible];
            qt.Comment = (string)qTableRow[Comments];
        }

        /// <summary>
        /// Fills a queue for creation from the copied rows. The schema, queue name and queue table
        /// name are wrapped in double quotes, the queue type is copied, and a negative retention,
        /// such as -1, becomes PositiveInfinity.
        /// </summary>
        private void SaveQueueProperties(DataRow qGenRow, DataRow qOptionRow, DataRow qTable,
                                        string qName, string qtName, Oracle.Management.Omo.Queue q) {
            q.OwnerSchemaName = string.Format("\"{0}\"", (string)qGenRow[Schema]);
            q.Name = String.Format("\"{0}\"", qName);
            q.QueueTableName = string.Format("\"{0}\"", qtName);
            q.QueueType = (Oracle.Management.Omo.QType)qGenRow[QType];
            double value = (double)qOptionRow[RetentionTime];
            if (value < 0) {
                q.RetentionTime = Double.PositiveInfinity;
            }
            else {
                q.RetentionTime = (float)value;
            }
            q.RetryDelay = (double)qOptionRow[RetryDelay];
            q.MaxRetries = (double)qOptionRow[MaxRetries];
            q.Comment = (string)qOptionRow[Comments];
        }
        #endregion
        #endregion

        #region Refresh designer from the save command of the SQL Editor / after save.
        /// <summary>
        /// Updates views..
        /// </summary>
        private void RefreshViews() {
            // Every open OracleUIVQueueDesigner view of this document is redrawn from the current
            // DataSet. With no views, nothing happens.
            IList views = GetDocViews(typeof(OracleUIVQueueDesigner));
            foreach (OracleUIVQueueDesigner view in views) {
                view.Refresh();
            }
        }
        #endregion

        #region Utility Methods
        /// <summary>
        /// Picks the supplied string and generates a unique new object name by appending numbers.
        /// it is useful for custom editor.
        /// </summary>
        static private string GenerateUniqueQueueName(OracleUILConnCtx connCtx, string ownerSchema, string typeID) {
            // Asks GetUniqueObjectName for a candidate built on QUEUE in the connection's owner
            // schema, starting at startIndex. The call hands back, through the out parameter, the
            // index it reached. While a designer with that candidate's id is already open, the
            // index is moved one past it and the search repeats. The first candidate with no open
            // designer is returned. The wait cursor set here is restored by Launch's finally
            // block.
            string name = QUEUE;
            OracleUILQueueDesigner qDesigner = null;

            Cursor.Current = Cursors.WaitCursor;
            int startIndex = 1;

            // Loop while we have a name and there is a queue designer with the same id..
            while (true) {
                name = OracleUILHelper.GetUniqueObjectName(
                    QUEUE,
                    connCtx.OwnerSchemaName,
                    connCtx.UILConn,
                    startIndex,
                    out startIndex);

                // check whether the Queue designer is already open.
                string id = OracleUILDocDataBase.GetDocId(name, connCtx.OwnerSchemaName,
                                                          TypeIDForDoc, connCtx.UILConn.Id);
                qDesigner = (OracleUILQueueDesigner)OracleUILGlobal.GetDoc(id);
                if (qDesigner == null) {
                    break; //design not yet open..
                }
                // Moving past the index of the candidate in use lets the next call start after it,
                // so the same open designer's name is not returned again.
                startIndex++;
            }
            return name;
        }

        /// <summary>
        /// Generates a new queue table name for the QueueDesigner.
        /// </summary>
        private string GenerateUniqueQueueTableName(OracleUILConnCtx connCtx, string ownerSchema) {
            // Returns the first candidate from GetUniqueObjectName built on QUEUETABLE in the
            // connection's owner schema. Unlike the queue name, it is not checked against open
            // designers.
            Cursor.Current = Cursors.WaitCursor;
            int startIndex = 1;
            return OracleUILHelper.GetUniqueObjectName(
                QUEUETABLE,
                connCtx.OwnerSchemaName,
                connCtx.UILConn,
                startIndex,
                out startIndex);
        }
        #endregion

        #region Reset bool value for use existing
        /// <summary>
        /// Set designer to reset use existing variable
        /// </summary>
        public void ResetAddQTableNodeInfoInDataSet(bool value) {
            // Writes AddQTableNode under the notify counter and then accepts all changes, so the
            // flag does not make the document look dirty.
            m_noNotify++;
            DataSet.Tables[QTable].Rows[0][AddQTableNode] = value;
            m_noNotify--;
            DataSet.AcceptChanges();
        }
        #endregion

        #region Refresh helpers
        public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs) {
            // Refresh queue and queue table both; i.e. not just get them
            if (IsNew) {
                return;
            }
            string schema = (string)m_drGen[Schema];
            string qName = (string)m_drGen[Name];
            string qtName = string.Empty;

            // The queue table name comes from the cached QTable row, using the same IsNewQTable
            // rule as the save code.
            if ((bool)m_drQTable[IsNewQTable]) {
                qtName = (string)m_drQTable[NewQTableName];
            }
            else {
                qtName = (string)m_drQTable[ExistingQTableName];
            }

            try {
                // The queue is initialized if needed and then refreshed. Any exception is logged
                // and rethrown, so the queue table refresh below does not run.
                Oracle.Management.Omo.Queue q = m_connCtx.GetQueue(qName, schema);
                if (q != null) {
                    if (!q.IsInitialized) {
                        q.Initialize();
                    }
                    q.Refresh();
                }
            }
            catch (Exception e) {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, string.Format("{0} for queue designer: {1}", "OracleUILQueueDesigner.OnRefreshDBObject", Caption), string.Format("Exception when refreshing queue object: {0}.{1}", schema, qName), e: e);
                throw;
            }

            try {
                // The queue table is handled the same way. A table that cannot be found is skipped
                // without an error, and exceptions are logged and rethrown to the caller.
                Oracle.Management.Omo.QueueTable qt = m_connCtx.GetQueueTable(qtName, schema);

                if (qt != null) {
                    if (!qt.IsInitialized) {
                        qt.Initialize();
                    }
                    qt.Refresh();
                }
            }
            catch (Exception e) {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, string.Format("{0} for queue designer: {1}", "OracleUILQueueDesigner.OnRefreshDBObject", Caption), string.Format("Exception when refreshing queue table object: {0}.{1}", schema, qtName), e: e);
                throw;
            }
        }
        #endregion
    }
}
