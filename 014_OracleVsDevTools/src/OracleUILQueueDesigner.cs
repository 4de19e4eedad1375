/*
 * Backs a designer document for one database queue, keeping its settings in a DataSet of five
 * tables and turning edits into create, alter and drop work against the database. Launch either
 * re-shows an open document for an existing queue or builds a new document and its view, and the
 * constructor lays out the tables with defaults and registers four tab-page objects in a fixed
 * order. OnRefresh reloads the queue objects and rebuilds every row from them, while
 * UpdateQueueTableDetails rewrites the queue-table and payload columns whenever another queue
 * table is chosen. OnCreateSqlStmt and OnSave walk the same decision path over a copy of the
 * DataSet: alter an existing queue, or create the queue table and then the queue, then apply the
 * added, modified and deleted subscriber and propagation rows; the first only collects SQL text,
 * the second also runs it. Automated row rewrites are bracketed by the m_noNotify counter and
 * followed by AcceptChanges so they do not show up as pending row changes.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;
    using System.IO;
    using Oracle.VsDevTools.DDEX_Interface;
    using Oracle.Management.Omo;
    using OleInterop = Microsoft.VisualStudio.OLE.Interop;
    using Shell = Microsoft.VisualStudio.Shell;
    using VSDVsShell80 = Microsoft.VisualStudio.Shell.Interop;
    using ShellInterop = Microsoft.VisualStudio.Shell.Interop;
    using ShellInterop9 = Microsoft.VisualStudio.Shell.Interop;
    using VSLangProj = VSLangProj;
    using VSLangProj80 = VSLangProj80;
    using EnvDTE = EnvDTE;
    using EnvDTE80 = EnvDTE80;

   /// <summary>
   /// Document data for a single queue: the General, QOptions and QTable tables each hold exactly
   /// one row that every method reads as Rows[0], while QSubscribers and QPropagations hold one row
   /// per subscriber and per propagation. The Queue object in m_queue and the QueueTable object in
   /// m_queueTable are the source for refreshes and the target for saves, and m_queueTable can be
   /// swapped between a looked-up table and the separate m_newQueueTable.
   /// </summary>
   public class OracleUILQueueDesigner : OracleUILQueueDesignerBase
   {
        /// <summary>
        /// Queue designer name used in CreateUniqueName function.
        /// </summary>
        private const string QUEUE = "QUEUE";

        /// <summary>
        /// QueueTable designer name used in CreateUniqueName function.
        /// </summary>
        private const string QUEUETABLE = "QUEUETABLE";

        /// <summary>
        /// ID type to use for docs of this type.
        /// </summary>
        public const string TypeIDForDoc = "Queue";

        /// <summary>
        /// Indicates which tab page to show when the dialog box is lauched.
        /// Default value is Queue Option tab page.
        /// </summary>
        private QueueDesignerTabPage m_launchTabPage;

        /// <summary>
        /// Referenced instance of OmoQueue.
        /// </summary>
        private Queue m_queue;

        /// <summary>
        /// Referenced instance of OmoQueueTable.
        /// </summary>
        private QueueTable m_queueTable;

        /// <summary>
        /// A new queue table name generated on doc creation.
        /// </summary>
        private String m_newQtName;

        /// <summary>
        /// A new instance created to generate queue table create stmt.
        /// </summary>
        private QueueTable m_newQueueTable;

        /// <summary>
        /// A DataTable containing the general properties of the queue.
        /// </summary>
        private DataTable m_dtGen;

        /// <summary>
        /// A DataTable containing the queue options.
        /// </summary>
        private DataTable m_dtQOpt;

        /// <summary>
        /// A DataTable containing the queue table options.
        /// </summary>
        private DataTable m_dtQTable;

        /// <summary>
        /// One row per subscriber, keyed by the Name column; rows the user adds, edits or deletes
        /// are picked up through GetChanges by OnCreateSqlStmt and OnSave and become subscriber
        /// create, alter or drop work.
        /// </summary>
        private DataTable m_dtQSubscribers;

        /// <summary>
        /// DataTable to hold propagation data.
        /// </summary>
        private DataTable m_dtQPropagations;

        /// <summary>
        /// Queue General detials DataRow.
        /// </summary>
        private DataRow m_drGen;

        /// <summary>
        /// Queue Options detials DataRow.
        /// </summary>
        private DataRow m_drQOpt;

        /// <summary>
        /// Queue Table detials DataRow.
        /// </summary>
        private DataRow m_drQTable;

        /// <summary>
        /// Counter to enable refreshing of UIL grids.
        /// </summary>
        private int m_noNotify;

        /// <summary>
        /// ArrayList of Queue designer class's corresponding tabpages
        /// </summary>
        private ArrayList m_uilTabPages;

        /// <summary>
        /// Indicates whether the launch row has already been selected.
        /// </summary>
        private bool SelectedOnce;

        private string m_queueName = string.Empty;

        /// <summary>
        /// Key of the row to select in the launch tab page.
        /// </summary>
        private string m_rowKey = string.Empty;

        /// <summary>
        /// Launch the Next Unique Queue Designer From here To process the Create Queue commands.
        /// </summary>
        /// <param name="connCtx"></param>
        /// <param name="create"></param>
        /// <param name="queue"></param>
        /// <param name="ownerSchema"></param>
        /// <param name="launchTabPage"></param>
        /// <param name="rowKey"></param>
        /// <returns></returns>
        public static OracleUILQueueDesigner
            Launch(OracleUILConnCtx connCtx, bool create,
                   Queue queue, string ownerSchema, 
                   QueueDesignerTabPage launchTabPage, 
                   string rowKey)
        {
            // Delegates with a null event connector, so no document event handler gets attached to
            // the new document.
            return Launch(connCtx, create, queue, ownerSchema, launchTabPage, rowKey, null);
        }

        /// <summary>
        /// Construct and show a new OracleUILQueueDesigner window
        /// </summary>
        /// <param name="connCtx">
        /// Server connection context within which this Queue resides
        /// </param>
        /// <param name="create">
        /// true to create new Queue; 
        /// false, otherwise
        /// </param>
        /// <param name="ownerSchema">
        /// The owner schema of the Queue. Pass as <see langword="null" /> to use the connection's schema
        /// </param>
        /// <param name="queue">
        /// typeof OmoQueue object.
        /// </param>
        /// <returns>
        /// OracleUILQueueDesigner instance or <see langword="null" /> on error
        /// </returns>
        public static OracleUILQueueDesigner 
            Launch(OracleUILConnCtx connCtx, bool create, 
                   Queue queue, string ownerSchema, 
                   QueueDesignerTabPage launchTabPage, 
                   string rowKey, object eh)
        {
            // uilDesigner stays null until an open document is found or a new one is built; the
            // final return hands back whichever instance ends up here.
            OracleUILQueueDesigner uilDesigner = null;
            OracleUIVQueueDesigner uivDesigner = null;
            // Launch itself never switches to the wait cursor, but GenerateUniqueQueueName and the
            // constructor's queue-table name helper do and leave it set; the finally block puts
            // this saved cursor back on every exit path.
            Cursor prevCursor = Cursor.Current;

            string methodName = "OracleUILQueueDesigner.Launch";
            string docName = string.Empty;

            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                                     methodName, "Begin Launching Queue Designer", 0, null);
            try
            {
                string id;
                IList uivElts;
                OracleUILDocDataRefreshEventArgs eventArgs;

                // Attempt to connect to the database before launching the designer.
                try
                {
                    // Opening the connection before anything else means a connection failure
                    // returns null before any document or view exists, so nothing has to be closed
                    // or disposed.
                    connCtx.UILConn.Open();
                }
                catch (Exception eOpen)
                {
                    OracleSVCDbg.WriteLine(eOpen);
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             methodName, "Exception when trying to open connection", 0, eOpen);
                    return null;
                }

                // Create mode never looks for an open document, because the generated name is
                // chosen so that no open document uses it.
                if (!create)
                {
                    // The id combines queue name, owner, type text and connection id;
                    // GenerateUniqueQueueName and OnSave build the same id, so a second launch for
                    // the same queue and connection finds this document instead of opening another
                    // window.
                    id = OracleUILQueueDesigner.GetDocId(queue.Name, ownerSchema, TypeIDForDoc, connCtx.UILConn.Id);

                    uilDesigner = (OracleUILQueueDesigner)OracleUILGlobal.GetDoc(id);

                    if (uilDesigner != null)
                    {
                        // The tab page and row key are replaced even when an open document is
                        // reused, so the latest caller's choice is kept; OnRefresh acts on them
                        // only while SelectedOnce is still false.
                        uilDesigner.m_launchTabPage = launchTabPage;
                        uilDesigner.m_rowKey = rowKey;

                        uivElts = uilDesigner.GetDocViews(typeof(OracleUIVQueueDesigner));

                        // A document found without any view falls through: docName is set below
                        // and a fresh document and view are built, replacing the lookup result in
                        // uilDesigner.
                        if (uivElts.Count > 0)
                        {
                            //there can only be one view per doc right now;
                            uivDesigner = (OracleUIVQueueDesigner)uivElts[0];
                            // SetVisible(true, true) brings the existing window forward; no
                            // refresh is done on reuse, so the rows keep whatever the document
                            // last loaded.
                            uivDesigner.VSGDocView.SetVisible(true, true);

                            return uilDesigner;
                        }
                    }

                    // A reopened queue keeps its own name as document name; in create mode the
                    // name comes from GenerateUniqueQueueName instead, and the constructor builds
                    // fresh Queue and QueueTable objects only when queue is null.
                    docName = queue.Name;
                }
                else
                {
                    // generate a unique Queue designer name
                    docName = GenerateUniqueQueueName(connCtx, ownerSchema, TypeIDForDoc);
                }
                // The constructor fills all tables, computes the id and caption and creates the
                // tab-page objects, so by the time the view is built the document is complete.
                uilDesigner = new OracleUILQueueDesigner(connCtx, docName, ownerSchema, queue);
                uilDesigner.m_launchTabPage = launchTabPage;
                uilDesigner.m_rowKey = rowKey;

                // eh has to implement IOracleProviderDocumentDataEventConnector; any other object
                // makes the as-cast yield null, the call then throws, and the outer catch reports
                // a launch failure.
                if (eh != null)
                {
                    (eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(uilDesigner, 63);
                }

                // The view is created before the refresh so that a fatal refresh error can close
                // it again through VSGDocView.
                uivDesigner = new OracleUIVQueueDesigner(uilDesigner);

                if (!create)
                {
                    // Only existing queues are refreshed here; a create-mode document already
                    // holds constructor defaults, and OnRefresh would only redraw the views for it
                    // because its Create flag is true.
                    eventArgs = uilDesigner.Refresh(true);//force a refresh
                    if (eventArgs.WasFatalError)
                    {
                        // Close(false, false) removes the half-built view; the caller receives
                        // null and the failure goes only to the activity log, with no message box
                        // on this path.
                        uivDesigner.VSGDocView.Close(false, false);
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                            string.Format(CultureInfo.InvariantCulture,
                                "Error when refreshing Queue Designer for Queue : {0}.{1}",
                                ownerSchema, docName),
                            0,
                            eventArgs.LastError.Exception);
                        return null;
                    }
                }

                // The window is shown only after a successful refresh, so the user never sees an
                // empty designer for an existing queue.
                uivDesigner.VSGDocView.SetVisible(true, true);
            }
            catch (Exception uilException)
            {
                // Any exception from building the document, the view or the refresh ends here: it
                // is logged with owner and document name, shown in a critical message box using
                // the launch-failure resource text, and null is returned.
                string exceptionMessage = uilException.Message;
                string messageText = string.Format(CultureInfo.InvariantCulture,
                                                   OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchTableDesigner),
                                                   exceptionMessage);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, methodName,
                    string.Format(CultureInfo.InvariantCulture,
                        "Exception when Launching Queue Designer for Queue: {0}.{1}",
                        ownerSchema, docName),
                    0,
                    uilException);

                // Display message box containing error.
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                      messageText,
                                                      (uint)MessageBoxIcon.None,
                                                      OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                      OracleVSGMsgBoxIcon.Critical);
                // Returning from inside catch still runs the finally block, so the cursor is
                // restored and the exit entry is logged on the failure path too.
                return null;
            }
            finally
            {
                // Restores the cursor captured on entry, undoing the wait cursor left by the name
                // generators.
                Cursor.Current = prevCursor;

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                                           methodName,
                                           string.Format(CultureInfo.InvariantCulture,
                                               "End Launching Queue Designer for Queue: {0}.{1}",
                                               ownerSchema, docName),
                                           0,
                                           null);
            }

            // Reached only on success, returning the document whose view was just made visible.
            return uilDesigner;
        }

        /// <summary>
        /// Construct a new OracleUILQueueDesigner object
        /// </summary>
        /// <param name="connCtx">
        /// Server connection context within which this Queue resides
        /// </param>
        /// <param name="queueName">
        /// Queue name to create, if <paramref name="queue" /> is <see langword="null" />
        /// </param>
        /// <param name="ownerSchema">
        /// The owner schema of this Queue, if <paramref name="queue" /> is <see langword="null" />
        /// </param>
        /// <param name="queue">
        /// An existing Queue instance; this contrustor will create a new Queue instance if
        /// <see langword="null" />
        /// </param>
        private OracleUILQueueDesigner(OracleUILConnCtx connCtx, string queueName, 
                                       string ownerSchema, Queue queue)
            : base(connCtx)
        {
            // Sets the help keyword used for this designer's help lookups.
            HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Queue_Dialog_Box" };

            // Create new Queue object if no queue passed in
            bool createQueue = false;
            string queueTableName = String.Empty; 
            // A null queue means create mode: new Queue and QueueTable objects are built in
            // memory, and nothing touches the database until a save.
            if (queue == null)
            {
                createQueue = true;
                // The owner is quoted once and the quoted text goes to all three new objects,
                // while the unquoted ownerSchema is what the caption receives later on.
                string ownerSchemaQuoted = Utils.AddQuotes(ownerSchema);

                //construct a default Queue and QueueTable objects.
                m_queue = new Queue(connCtx.OmoSchema);
                m_queue.OwnerSchemaName = ownerSchemaQuoted;
                // Initialize is called only when the object reports it is not yet initialized; the
                // same guard appears before most uses of Omo objects in this class.
                if (!m_queue.IsInitialized)
                    m_queue.Initialize();
                m_queue.Name = queueName;

                m_queueTable = new QueueTable(connCtx.OmoSchema);
                m_queueTable.OwnerSchemaName = ownerSchemaQuoted;
                if (!m_queueTable.IsInitialized)
                    m_queueTable.Initialize();

                // m_newQueueTable is a second, separate QueueTable that serves as the target
                // whenever the user picks a new queue table; UpdateQueueTableDetails names it and
                // points m_queueTable at it.
                m_newQueueTable = new QueueTable(connCtx.OmoSchema);
                m_newQueueTable.OwnerSchemaName = ownerSchemaQuoted;
                if (!m_newQueueTable.IsInitialized)
                    m_newQueueTable.Initialize();

                // The generated table name is kept in m_newQtName so UpdateQueueTableDetails can
                // fall back to it whenever it is handed an empty name.
                m_newQtName = GenerateUniqueQueueTableName(connCtx, ownerSchema);
                m_queueTable.Name = m_newQtName;

                queueTableName = m_newQtName;
            }
            else
            {
                createQueue = false;
                // For an existing queue m_newQueueTable and m_newQtName stay unset, and
                // m_queueTable is filled by UpdateQueueTableDetails from the queue's own table
                // name.
                m_queue = queue;
                queueTableName = m_queue.QueueTableName;
            }

            // Create a tabled data set.
            m_dtGen = DataSet.Tables.Add(General);

            // Specify a persistent default value without actually adding a column to the table. 
            // Note: After doing the following the column defaultValue can be accessed via 
            // foreach (DataRow rdr in dt.Rows){ rdr[OwnerSchemaName]}.
            // So the column need not exist for its default value to show up in the datarow.
            // However, it is being added because it is needed for business logic in the dialog box.
            m_dtGen.Columns.Add(Name, typeof(string)).DefaultValue = string.Empty;//Queue Name
            // The owner stored in this column is m_queue.OwnerSchemaName, which in create mode is
            // the quoted text built above.
            m_dtGen.Columns.Add(Schema, typeof(string)).DefaultValue = string.Empty;//Queue Owner
            // IsSimple and IsComplex are kept as opposite flags: a user-defined payload type sets
            // IsComplex, anything else sets IsSimple, and SaveQueueTableProperties decides the
            // payload from IsSimple alone.
            m_dtGen.Columns.Add(IsSimple, typeof(bool)).DefaultValue = true;
            m_dtGen.Columns.Add(IsComplex, typeof(bool)).DefaultValue = false;
            m_dtGen.Columns.Add(QType, typeof(QType)).DefaultValue = OracleMgd.QTYPE_NORMAL;
            m_dtGen.Columns.Add(PayloadType, typeof(QueuePayloadType)).DefaultValue = OracleMgd.PAYLOAD_RAW;
            m_dtGen.Columns.Add(PayloadUDTTypeOwner, typeof(string)).DefaultValue = string.Empty;
            m_dtGen.Columns.Add(PayloadUDTType, typeof(string)).DefaultValue = string.Empty;
            // Create is true while the queue exists only in this document; IsNew reads and writes
            // it, OnRefresh skips database reloading when it is set, and OnSave clears it after a
            // successful save.
            m_dtGen.Columns.Add(Create, typeof(bool)).DefaultValue = false;
            
            // Looking the table up by name returns the same table Tables.Add just created, so
            // m_dtGen refers to the same object as before.
            m_dtGen = DataSet.Tables[General];
            
            // NewRow fills every column from its DefaultValue, so the row starts as a RAW, normal,
            // non-UDT payload with empty name and owner.
            m_drGen = m_dtGen.NewRow();
            
            // The row is added before the explicit assignments below, so the General table holds
            // its single row from here on.
            m_dtGen.Rows.Add(m_drGen);//add newww row. With defaults
            
            // Name and owner come from m_queue in both paths, so UpdateId and UpdateCaption
            // further down see either the generated or the existing name.
            m_drGen[Name] = m_queue.Name;
            m_drGen[Schema] = m_queue.OwnerSchemaName; 
            m_drGen[Create] = createQueue;

            // A throwaway combo box is filled only to learn the available payload types; it never
            // appears on screen.
            OracleUIVConComboBox tempPayloadTypeOwnerType = new OracleUIVConComboBox(new ComboBox(), new string[] { PayloadUDTTypeOwner, PayloadUDTType });
            tempPayloadTypeOwnerType.Options = OracleUIVConOptions.AllowEdit| OracleUIVConOptions.Required |
                                                OracleUIVConOptions.FillOnLoad | OracleUIVConOptions.SortAsc;
            this.PopulatePayloadTypesInCombo(tempPayloadTypeOwnerType);

            // Only the first entry of the filled list is used, read as an object array with owner
            // at index 0 and type name at index 1; a null or empty list leaves both columns empty.
            // Every branch of UpdateQueueTableDetails, called further down, assigns these two
            // columns again.
            if (tempPayloadTypeOwnerType.ItemValues != null && tempPayloadTypeOwnerType.ItemValues.Count > 0)
            {
                object[] values = (object[])tempPayloadTypeOwnerType.ItemValues[0];
                m_drGen[PayloadUDTTypeOwner] = values[0];
                m_drGen[PayloadUDTType] = values[1];
            }
            else
            {
                m_drGen[PayloadUDTTypeOwner] = string.Empty;
                m_drGen[PayloadUDTType] = string.Empty;
            }
            
            // QOptions holds the queue's retry and retention settings and its comment in a single
            // row.
            m_dtQOpt = DataSet.Tables.Add(QOptions);

            // Since this is a new item, we need to populate it with default values.
            // Specify a persistent default value without actually adding a column to the table. 
            // Note: After doing the following the column defaultValue can be accessed via 
            // foreach (DataRow rdr in dt.Rows){ rdr[ReservedName]}.
            // So the column need not exist for its default value to show up in the datarow.
            // However, it is being added because it is needed for business logic in the dialog box.
            m_dtQOpt.Columns.Add(MaxRetries,typeof(double)).DefaultValue = 0;
            // RetentionTime uses a negative number in the row to stand for unlimited retention:
            // OnRefresh writes -1 for Double.PositiveInfinity, and saving turns any negative value
            // back into PositiveInfinity, so entering -5 also saves as unlimited.
            m_dtQOpt.Columns.Add(RetentionTime, typeof(double)).DefaultValue = 0;
            m_dtQOpt.Columns.Add(RetryDelay, typeof(double)).DefaultValue = 0;
            m_dtQOpt.Columns.Add(Comments, typeof(string)).DefaultValue = string.Empty;
            m_dtQOpt.Columns.Add(Create, typeof(bool)).DefaultValue = false;

            m_dtQOpt = DataSet.Tables[QOptions];
            
            // NewItems are created from datatable
            m_drQOpt = m_dtQOpt.NewRow();
            // The options row carries its own copy of the Create flag, kept in step with the
            // General row by OnSave.
            m_drQOpt[Create] = createQueue;
            
            m_dtQOpt.Rows.Add(m_drQOpt);//add newww row. With defaults
            
            // QTable describes the queue table behind the queue, with separate name columns for
            // the new-table and existing-table choices.
            m_dtQTable = DataSet.Tables.Add(QTable);

            // Since this is a new item, we need to 
            // populate it with default values.
            // Specify a persistent default value without 
            // actually adding a column to the table. 
            // Note: After doing the following the column defaultValue 
            // can be accessed via 
            // foreach (DataRow rdr in dt.Rows)
            // { rdr[OriginalName] }. 
            // So the column need not exist for its
            // default value to show up in the datarow. However, it is 
            // being added because it is needed for business logic in the
            // dialog box.
            m_dtQTable.Columns.Add(NewQTableName, typeof(string)).DefaultValue = string.Empty;
            // IsNewQTable and IsExistingQTable are opposite flags set together by
            // UpdateQueueTableDetails; the save path reads NewQTableName when IsNewQTable is true
            // and ExistingQTableName otherwise.
            m_dtQTable.Columns.Add(IsNewQTable, typeof(bool)).DefaultValue = true;
            // AddQTableNode is set by OnSave right after it creates a queue table, carried across
            // OnRefresh, and reset through ResetAddQTableNodeInfoInDataSet.
            m_dtQTable.Columns.Add(AddQTableNode, typeof(bool)).DefaultValue = false;
            m_dtQTable.Columns.Add(ExistingQTableName, typeof(string)).DefaultValue = string.Empty;
            m_dtQTable.Columns.Add(IsExistingQTable, typeof(bool)).DefaultValue = false;
            m_dtQTable.Columns.Add(MsgGrouping, typeof(QTMessageGrouping)).DefaultValue = OracleMgd.GROUPING_NONE;
            m_dtQTable.Columns.Add(SortList, typeof(QTSortList)).DefaultValue = OracleMgd.PRI_FIFO;
            // This default is replaced by UpdateQueueTableDetails for new tables, which picks
            // Y10_1 or Y8_1 from the database version.
            m_dtQTable.Columns.Add(Compatible, typeof(QTCompatible)).DefaultValue = OracleMgd.Y10_1;
            m_dtQTable.Columns.Add(MultiConsumer, typeof(bool)).DefaultValue = true;
            m_dtQTable.Columns.Add(Secure, typeof(bool)).DefaultValue = true;
            m_dtQTable.Columns.Add(Comments, typeof(string)).DefaultValue = string.Empty;
            m_dtQTable.Columns.Add(Create, typeof(bool)).DefaultValue = false;
            m_dtQTable.Columns.Add(IsQueueDesigner, typeof(bool)).DefaultValue = true;

            m_dtQTable = DataSet.Tables[QTable];
            
            // NewItems are created from datatable
            m_drQTable = m_dtQTable.NewRow();
            // The QTable row's Create flag mirrors the General row: true only in create mode.
            m_drQTable[Create] = createQueue;

            // UpdateQueueTableDetails runs while m_drQTable is still detached from its table, so
            // its writes land in the new row before it is added; it also writes to m_drGen, which
            // is why the General table is built first.
            UpdateQueueTableDetails(createQueue, queueTableName);

            // Adding the row after UpdateQueueTableDetails means the table receives a row already
            // filled with the chosen queue-table details.
            m_dtQTable.Rows.Add(m_drQTable);			// add newww row. With defaults
            
            // Subscriber columns allow DBNull so that rows can hold missing values; OnRefresh
            // itself always stores empty strings for missing subscriber text.
            this.m_dtQSubscribers = this.DataSet.Tables.Add(QSubscribers);
            this.m_dtQSubscribers.Columns.Add(Name, typeof(string)).DefaultValue = String.Empty;
            m_dtQSubscribers.Columns[Name].AllowDBNull = true;
            this.m_dtQSubscribers.Columns.Add(OracleUILAQSubscriberPropertyNames.ConsumerName, typeof(string)).DefaultValue = String.Empty;
            m_dtQSubscribers.Columns[OracleUILAQSubscriberPropertyNames.ConsumerName].AllowDBNull = true;
            this.m_dtQSubscribers.Columns.Add(OracleUILAQSubscriberPropertyNames.Rule, typeof(string)).DefaultValue = String.Empty;
            m_dtQSubscribers.Columns[OracleUILAQSubscriberPropertyNames.Rule].AllowDBNull = true;
            this.m_dtQSubscribers.Columns.Add(OracleUILAQSubscriberPropertyNames.Transformation, typeof(string)).DefaultValue = String.Empty;
            m_dtQSubscribers.Columns[OracleUILAQSubscriberPropertyNames.Transformation].AllowDBNull = true;
            // Delivery mode is held as one of the string constants Persistent, Buffered or
            // BufferedOrPersistent; OnRefresh maps the enum to these strings and the save paths
            // map them back, with unknown text becoming Persistent.
            this.m_dtQSubscribers.Columns.Add(OracleUILAQSubscriberPropertyNames.DeliveryMode, typeof(String)).DefaultValue = Persistent;
            
            // Propagation rows hold destination, timing and latency settings; missing values are
            // kept as DBNull here rather than empty strings.
            m_dtQPropagations = DataSet.Tables.Add(QPropagations);
            m_dtQPropagations.Columns.Add(Name, typeof(string)).DefaultValue = String.Empty;
            m_dtQPropagations.Columns[Name].AllowDBNull = true;
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.DestQueue, typeof(string)).DefaultValue = String.Empty;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.DestQueue].AllowDBNull = true;
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.DestDB, typeof(string)).DefaultValue = String.Empty;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.DestQueue].AllowDBNull = true;
            // New propagation rows start with today's date as start time; OnRefresh writes DBNull
            // when a loaded propagation has no start time.
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.StartTime, typeof(DateTime)).DefaultValue = DateTime.Today;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.StartTime].AllowDBNull = true;
            // A DBNull duration in the row corresponds to -1 on the Propagation object, in both
            // loading and saving.
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.Duration, typeof(Int32)).DefaultValue = DBNull.Value;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.Duration].AllowDBNull = true;
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.NextTime, typeof(string)).DefaultValue = string.Empty;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.NextTime].AllowDBNull = true;
            // Latency defaults to 60, the same value OnSave treats as leave-unset for added rows
            // and assigns when a modified row has no latency.
            m_dtQPropagations.Columns.Add(OracleUILAQPropagationPropertyNames.Latency, typeof(Int32)).DefaultValue = 60;
            m_dtQPropagations.Columns[OracleUILAQPropagationPropertyNames.Latency].AllowDBNull = true;

            // Accepting the freshly built rows makes these defaults the Original values, so later
            // edits show up as Modified and GetChangedColumns has an Original version to compare
            // against.
            DataSet.AcceptChanges();
            
            // Update doc data Id from dt: guaranteed valid name and owner
            this.UpdateId();

            // The caption receives the ownerSchema argument as passed in, while the id built just
            // before reads the owner stored in the General row.
            this.UpdateCaption(connCtx, m_queue.Name, ownerSchema);
                       
            // Clears any node path for this document.
            this.UpdateNodePath();

            //initialize the tab page array
            m_uilTabPages = new ArrayList(4);
            // The order of this list matters: OnRefresh casts index 2 to the subscribers page and
            // index 3 to the propagations page when it restores a row selection.
            m_uilTabPages.Add(new OracleUILQueueOptionsPage(this));
            m_uilTabPages.Add(new OracleUILQueueTableOptionsPage(this));
            m_uilTabPages.Add(new OracleUILQueueSubscribersPage(this));
            m_uilTabPages.Add(new OracleUILQueuePropagationsPage(this));

        }

        /// <summary>
        /// Dispose the doc.
        /// <param name="disposing"> True to cleanup managed and unmanaged resources. 
        /// False when called from finalizer</param>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            
            // The IsDisposed guard makes a second call a no-op.
            if (this.IsDisposed)
                return;

            // With disposing true only the table and row references are dropped; base.Dispose runs
            // in both cases.
            if (disposing)
            {
                // Cleanup managed resources
                m_dtGen = null;
                m_dtQOpt = null;
                m_dtQTable = null;
                this.m_dtQSubscribers = null;
                m_drGen = null;
                m_drQOpt = null;
                m_drQTable = null;
            }

            // Always make sure parent is called
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets which tab page to show when the UI is lauched.
        /// </summary>
        public QueueDesignerTabPage LaunchTabPage
        {
            // Set by Launch on each call, including when an already open document is reused.
            get { return m_launchTabPage; }
        }

        /// <summary>
        /// NoNotify counter.
        /// </summary>
        public int NoNotify
        {
            // Greater than zero while this class is rewriting rows itself, so readers can tell
            // automated changes from user edits.
            get { return m_noNotify; }
        }

        /// <summary>
        /// Gets a tabbed <see cref="System.Data.DataSet" /> in this document
        /// data instance
        /// </summary>
        /// <value><see cref="System.Data.DataSet" /> object containing 
        /// document data</value>
        public override DataSet DataSet
        {
            get
            {
                return base.DataSet;
            }
        }

        /// <summary>
        /// Gets an <see cref="ArrayList"/> object containing UILTablePages under the Queue Designer
        /// </summary>
        /// <value><see cref="ArrayList"/> object containing UI TabPages</value>
        public ArrayList UILTabPages
        {
            get
            {
                return m_uilTabPages;
            }
        }

        /// <summary>
        /// Backed by the Create column of the General row rather than by a field; once Dispose has
        /// cleared m_drGen, reading returns false and writing does nothing.
        /// </summary>
        public override bool IsNew
        {
            get
            {
                if (m_drGen == null)
                    return false;
                else
                    return (bool)m_drGen[Create];
            }
            set
            {
                if (m_drGen == null)
                    return;
                else
                    m_drGen[Create] = value;
            }
        }

        public override OracleUILObjectType ObjectType
        {
            get { return OracleUILObjectType.Queue; }
        }

        /// <summary>
        /// Update the Id to indicate the schema, the Queue name and
        /// the type of object this doc represents
        /// </summary>
        private void UpdateId()
        {
            // The id is built from the General row, not from m_queue, so it follows whatever name
            // and owner the row holds; Launch, GenerateUniqueQueueName and OnSave use the same
            // GetDocId formula to find documents.
            this.Id = OracleUILQueueDesigner.GetDocId((string)m_drGen[Name],//read from data
                                                      (string)m_drGen[Schema],//read from data
                                                      OracleUILQueueDesigner.TypeIDForDoc,
                                                      ConnCtx.UILConn.Id);

            // Name and owner used in the id and caption are stored in the two base-class fields
            // alongside it.
            m_objectNameUsedInIDCaption = (string)m_drGen[Name];
            m_ownerSchemaNameUsedInIDCaption = (string)m_drGen[Schema];
        }

        /// <summary>
        /// This method sets the Caption to be displayed on the title
        /// bar of Queue designer.
        /// VS.Net documentation states that doc captions has following limitations
        /// 1. A maximum of eight characters is recommended for the extension in a document caption.
        /// 2. For files that do not have a file name extension, the caption recommendation is a maximum of 14 characters.
        /// 3. The maximum suggested caption length is 25 characters.
        /// 4. Captions should use the same case (uppercase or lowercase) as the name of the file or library.
        /// </summary>
        /// <param name="connCtx">OracleUILConnCtx</param>
        /// <param name="queueName">The name of the queue.</param>
        /// <param name="ownerSchema">The owner schema of this Queue.</param>
        private void UpdateCaption(OracleUILConnCtx connCtx, string queueName, 
                                   string ownerSchema)
        {
            // Caption contains a user-readable name for this data document.
            this.Caption = string.Format(CultureInfo.InvariantCulture,
                                         "ORACLE://{0}/{1}/{2}/{3}",
                                         connCtx.UILConn.Name,
                                         OracleSVCRes.GetString(OracleRESStr.NodeTypeQueue),
                                         ownerSchema,
                                         queueName);
        }

        /// <summary>
        /// Node path is the identifier shown in the dialogs where the object
        /// is listed
        /// </summary>
        private void UpdateNodePath()
        {
            // Queue documents are given no node path.
            this.NodePath = null;
        }

        /// <summary>
        /// Refreshes the existing designer with the latest queue meta data. This method
        /// is invoked by <see cref="OracleUILQueueDesignerBase.Refresh" /> to perform the actual refresh.
        /// This method fetches the latest metadata of the queue and its queue table from the Database
        /// and repopulates the rows of the dataset, including subscribers and propagations.
        /// </summary>
        /// <param name="eventArgs">The event object containing the event data.</param>
        protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            // A document whose Create flag is set has nothing in the database to reload, so only
            // the views are redrawn from the current rows.
            if (((bool)m_drGen[Create]) == true)
            {
                this.RefreshViews();
                return;
            }

            // Attempt to connect to the database before refreshing the designer.
            try
            {
                // A connection failure is reported through OnRefreshError with the connection
                // error code, and the method returns without touching any rows.
                this.ConnCtx.UILConn.Open();
            }
            catch (Exception eOpen)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                         string.Format(CultureInfo.InvariantCulture,
                                             "OracleUILQueueDesigner.OnRefresh for queue designer: {0}",
                                             this.Caption),
                                         "Exception when refreshing queue designer",
                                         0,
                                         eOpen);

                this.OnRefreshError(eventArgs, new OracleUILDocDataError(this,
                                                                           OracleUILDocDataErrorCode.ERR_CONNECTION,
                                                                           OracleSVCRes.GetString(OracleRESStr.MsgConnectionError),
                                                                           string.Empty, false, eOpen, false));
                return;
            }

            // Store current cursor and set to wait cursor while doing 
            // potentially lengthy process
            Cursor prevCursor = Cursor.Current;
            try
            {
                // The wait cursor covers only the database reload; the previous cursor is restored
                // in the finally block whether or not the reload throws.
                Cursor.Current = Cursors.WaitCursor;
                // This is the only database access in the refresh; everything after it copies
                // values from m_queue and m_queueTable into the rows.
                this.RefreshDBObject(eventArgs);
            }
            catch (Exception eRefresh)
            {
                OracleSVCDbg.WriteLine(eRefresh);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                         string.Format(CultureInfo.InvariantCulture,
                                             "OracleUILQueueDesigner.OnRefresh for queue designer: {0}",
                                             this.Caption),
                                         "Exception when refreshing queue designer",
                                         0,
                                         eRefresh);

                // A reload failure is passed on with the database error code and the exception
                // message, and the rows keep their previous contents.
                this.OnRefreshError(eventArgs, new OracleUILDocDataError(this,
                                                                           OracleUILDocDataErrorCode.ERR_DATABASE,
                                                                           eRefresh.Message, string.Empty, false, eRefresh, false));
                return;
            }
            finally
            {
                Cursor.Current = prevCursor;
            }

            // Keep count and do not interact when doing automated changes
            // because each time the dataset is updated, the dialog box gets rerendered.
            m_noNotify++;

            // BeginInit, the counter and the matching EndInit in the finally block bracket the
            // whole rebuild as one automated change.
            this.DataSet.BeginInit();
            try
            {

                m_dtQTable = DataSet.Tables[QTable];
                // AddQTableNode is read before Clear wipes every row, so the flag OnSave set after
                // creating a queue table survives the rebuild and is written back into the new
                // QTable row.
                bool bQTAddQTableNodeInfo = ((bool)(m_dtQTable.Rows[0][AddQTableNode]));

                // Clear empties the rows of all five tables; the single rows of General, QOptions
                // and QTable are recreated from scratch below.
                DataSet.Clear();

                m_dtGen = DataSet.Tables[General];
                // The new row starts from column defaults and is added before values are copied
                // in, matching the constructor's order.
                m_drGen = m_dtGen.NewRow();
                m_dtGen.Rows.Add(m_drGen);//add newww row. With defaults
                m_drGen[Name] = m_queue.Name;
                m_drGen[Schema] = m_queue.OwnerSchemaName;
                m_drGen[QType] = m_queue.QueueType;
                m_drGen[PayloadType] = m_queueTable.PayloadType;

                string typeOwner = string.Empty;
                string typeName = string.Empty;
                // For a user-defined payload type the combined type text is split by
                // Utils.ExtractOwnerAndName into owner and type name; any other payload type
                // leaves both columns empty.
                if (m_queueTable.PayloadType == OracleMgd.PAYLOAD_UDT)
                {
                    m_drGen[IsSimple] = false;
                    m_drGen[IsComplex] = true;
                    Utils.ExtractOwnerAndName(m_queueTable.PayloadUDTType, ref typeOwner, ref typeName);
                }
                else
                {
                    m_drGen[IsSimple] = true;
                    m_drGen[IsComplex] = false;
				}
				m_drGen[PayloadUDTTypeOwner] = typeOwner;
				m_drGen[PayloadUDTType] = typeName;

                // A reloaded queue exists in the database, so the Create flag is cleared on all
                // three single-row tables.
                m_drGen[Create] = false;

                //Populate the Options tab details.
                m_dtQOpt = DataSet.Tables[QOptions];

                m_drQOpt = m_dtQOpt.NewRow();
                m_dtQOpt.Rows.Add(m_drQOpt);//add newww row. With defaults

                // MaxRetries, RetentionTime and RetryDelay are stored as doubles, matching the
                // double columns of QOptions.
                m_drQOpt[MaxRetries] = m_queue.MaxRetries;
                // An unlimited retention is stored as -1, the negative value the save paths turn
                // back into PositiveInfinity.
                if (m_queue.RetentionTime == Double.PositiveInfinity)
                    m_drQOpt[RetentionTime] = -1;
                else
                    m_drQOpt[RetentionTime] = m_queue.RetentionTime;
                m_drQOpt[RetryDelay] = (double)m_queue.RetryDelay;

                // A null comment becomes an empty string so the column never holds a null
                // reference.
                m_drQOpt[Comments] = (m_queue.Comment == null ? string.Empty : m_queue.Comment);
                m_drQOpt[Create] = false;

                m_dtQTable = DataSet.Tables[QTable];
                m_drQTable = m_dtQTable.NewRow();
                m_dtQTable.Rows.Add(m_drQTable);			// add newww row. With defaults
                // A reloaded queue always sits on an existing table, so the row is marked as an
                // existing, not new, queue table whatever the user had picked before.
                m_drQTable[ExistingQTableName] = m_queueTable.Name;
                m_drQTable[MsgGrouping] = m_queueTable.MessageGrouping;
                m_drQTable[SortList] = m_queueTable.SortList;
                m_drQTable[Compatible] = m_queueTable.Compatible;
                m_drQTable[MultiConsumer] = m_queueTable.IsMultiConsumer;
                m_drQTable[Secure] = m_queueTable.IsSecure;
                m_drQTable[Comments] = (m_queueTable.Comment == null ? string.Empty :
                                                                      m_queueTable.Comment);
                m_drQTable[Create] = false;
                m_drQTable[IsNewQTable] = false;
                m_drQTable[IsExistingQTable] = true;
                m_drQTable[IsQueueDesigner] = true;

                // Writes back the flag captured before Clear.
                m_drQTable[AddQTableNode] = bQTAddQTableNodeInfo;

                m_dtQSubscribers = this.DataSet.Tables[QSubscribers];
                // The table was already emptied by DataSet.Clear, so this leaves it empty before
                // subscribers are added.
                m_dtQSubscribers.Clear();
                DataRow drSubscriber = null;

                // One row per subscriber of m_queue; null consumer, rule and transformation values
                // become empty strings.
                foreach (Subscriber subs in m_queue.Subscribers)
                {
                    drSubscriber = m_dtQSubscribers.NewRow();
                    drSubscriber[Name] = subs.Name;
                    if (subs.ConsumerName == null)
                        drSubscriber[OracleUILAQSubscriberPropertyNames.ConsumerName] = string.Empty;
                    else
                        drSubscriber[OracleUILAQSubscriberPropertyNames.ConsumerName] = subs.ConsumerName;
                    if (subs.Rule == null)
                        drSubscriber[OracleUILAQSubscriberPropertyNames.Rule] = string.Empty;
                    else
                        drSubscriber[OracleUILAQSubscriberPropertyNames.Rule] = subs.Rule;
                    if (subs.Transformation == null)
                        drSubscriber[OracleUILAQSubscriberPropertyNames.Transformation] = string.Empty;
                    else
                        drSubscriber[OracleUILAQSubscriberPropertyNames.Transformation] = subs.Transformation;
                    // Maps the delivery-mode enum to the string constants used by the column; any
                    // unlisted value is shown as Persistent.
                    switch (subs.DeliveryMode)
                    {
                        case DeliveryMode.Persistent:
                            drSubscriber[OracleUILAQSubscriberPropertyNames.DeliveryMode] = Persistent;
                            break;
                        case DeliveryMode.Buffered:
                            drSubscriber[OracleUILAQSubscriberPropertyNames.DeliveryMode] = Buffered;
                            break;
                        case DeliveryMode.BufferedOrPersistent:
                            drSubscriber[OracleUILAQSubscriberPropertyNames.DeliveryMode] = BufferedOrPersistent;
                            break;
                        default:
                            drSubscriber[OracleUILAQSubscriberPropertyNames.DeliveryMode] = Persistent;
                            break;
                    }
                    m_dtQSubscribers.Rows.Add(drSubscriber);
                }

                m_dtQPropagations = DataSet.Tables[QPropagations];
                m_dtQPropagations.Clear();
                DataRow drPropagation = null;
                foreach (Propagation prt in m_queue.Propagations)
                {
                    drPropagation = m_dtQPropagations.NewRow();
                    drPropagation[Name] = prt.Name;
                    // Unlike subscribers, missing propagation values become DBNull, and -1 for
                    // Duration or Latency also becomes DBNull, so the row holds no value rather
                    // than -1.
                    if (prt.DestinationQueue == null)
                        drPropagation[OracleUILAQPropagationPropertyNames.DestQueue] = DBNull.Value;
                    else
                        drPropagation[OracleUILAQPropagationPropertyNames.DestQueue] = prt.DestinationQueue;
                    if (prt.DestinationDB == null)
                        drPropagation[OracleUILAQPropagationPropertyNames.DestDB] = DBNull.Value;
                    else
                        drPropagation[OracleUILAQPropagationPropertyNames.DestDB] = prt.DestinationDB;
                    if (!prt.StartTime.HasValue)
                        drPropagation[OracleUILAQPropagationPropertyNames.StartTime] = DBNull.Value;
                    else
                        drPropagation[OracleUILAQPropagationPropertyNames.StartTime] = prt.StartTime;
                    if (prt.Duration != -1)
                        drPropagation[OracleUILAQPropagationPropertyNames.Duration] = prt.Duration;
                    else
                        drPropagation[OracleUILAQPropagationPropertyNames.Duration] = DBNull.Value;
                    if (prt.NextTime == null)
                        drPropagation[OracleUILAQPropagationPropertyNames.NextTime] = DBNull.Value;
                    else
                        drPropagation[OracleUILAQPropagationPropertyNames.NextTime] = prt.NextTime;
                    if (prt.Latency != -1)
                        drPropagation[OracleUILAQPropagationPropertyNames.Latency] = prt.Latency;
                    else
                        drPropagation[OracleUILAQPropagationPropertyNames.Latency] = DBNull.Value;

                    m_dtQPropagations.Rows.Add(drPropagation);
                }

                // Restore the selection.
                if (!this.SelectedOnce && m_rowKey.Length > 0)
                {
                    switch (this.LaunchTabPage)
                    {
                        case QueueDesignerTabPage.QueueSubscriberTabPage:
                            // Index 2 is the subscribers page, as fixed by the order in which the
                            // constructor fills m_uilTabPages.
                            OracleUILQueueSubscribersPage tabPage = (OracleUILQueueSubscribersPage)m_uilTabPages[2];
                            OracleUIVQueueSubscribersPage vTabPage = (OracleUIVQueueSubscribersPage)tabPage.UIVTabPage;
                            vTabPage.SelectSubscriberRow(m_rowKey);
                            break;
                        case QueueDesignerTabPage.QueuePropagationTabPage:
                            // Index 3 is the propagations page, the last entry added by the
                            // constructor.
                            OracleUILQueuePropagationsPage propagationTabPage = (OracleUILQueuePropagationsPage)m_uilTabPages[3];
                            OracleUIVQueuePropagationsPage propagationvTabPage = (OracleUIVQueuePropagationsPage)propagationTabPage.UIVTabPage;
                            propagationvTabPage.SelectPropagationRow(m_rowKey);
                            break;
                    }
                    this.SelectedOnce = true;
                }
            }
            finally
            {
                // EndInit and AcceptChanges run even if a rebuild step throws, leaving the fresh
                // rows Unchanged so the reloaded data is not treated as pending edits, and the
                // counter is brought back down.
                this.DataSet.EndInit();
                this.DataSet.AcceptChanges();
                // Count and do not notify when doing automated changes
                // because each time the dataset is updated, 
                // the dialog box gets rerendered.

                m_noNotify--;
            }
        }

        /// <summary>
        /// This method performs the changes made to the QueueTable under a new schema,
        /// when user changes the schema option from the OracleUIVQueueDesigner.
        /// </summary>
        /// <param name="isNewQTable">
        /// Flag to indicate if the design is for a new Queue Table.
        /// </param>
        /// <param name="queueTableName">
        /// queue Table name.
        /// If its a new Queue Table the default queue table name is used.
        /// For aan exisiting Table the table name is used to fetch info from DB.
        /// </param>
        internal void UpdateQueueTableDetails(bool isNewQTable, string queueTableName)
        {
            // The counter is raised and BeginInit called before any row write; both are undone in
            // the finally block.
            m_noNotify++;
            this.DataSet.BeginInit();

            try
            {
                // Choosing a new queue table resets the payload to a simple RAW type with no
                // user-defined type, since a new table has no payload yet.
                if (isNewQTable)
                {
                    m_drGen[IsSimple] = true;
                    m_drGen[PayloadType] = OracleMgd.PAYLOAD_RAW;
                    m_drGen[IsComplex] = false;
                    m_drGen[PayloadUDTTypeOwner] = string.Empty;
                    m_drGen[PayloadUDTType] = string.Empty;

                    // A null or empty name falls back to m_newQtName; for example, switching back
                    // to a new table without a name restores the name generated at construction.
                    if (queueTableName == null || queueTableName.CompareTo(string.Empty) == 0)
                        m_drQTable[NewQTableName] = m_newQtName;
                    else
                        m_drQTable[NewQTableName] = queueTableName;                    

                    m_drQTable[MsgGrouping] = OracleMgd.GROUPING_NONE;
                    m_drQTable[SortList] = OracleMgd.PRI_FIFO;
                    // The compatibility default depends on the connection: an integer DBVersion
                    // above 92 picks Y10_1, and 92 or below picks Y8_1.
                    if ((int)(this.ConnCtx.UILConn.OmoConn.DBVersion) > 92)
                        m_drQTable[Compatible] = OracleMgd.Y10_1;
                    else
                        m_drQTable[Compatible] = OracleMgd.Y8_1;
                    m_drQTable[Secure] = true;
                    m_drQTable[MultiConsumer] = true;

                    //bind default name for an assumed new qt.                        
                    m_newQueueTable.Name = (String)m_drQTable[NewQTableName];
                    m_queueTable = m_newQueueTable;
                }
                else
                {
                    // An empty existing-table name points m_queueTable back at m_newQueueTable and
                    // resets the payload columns to simple RAW.
                    if (queueTableName == null || queueTableName.CompareTo(string.Empty) == 0)
                    {
                        m_queueTable = m_newQueueTable;
                        m_drQTable[ExistingQTableName] = string.Empty;
                        m_drGen[IsSimple] = true;
                        m_drGen[PayloadType] = OracleMgd.PAYLOAD_RAW;
                        m_drGen[IsComplex] = false;
                        m_drGen[PayloadUDTTypeOwner] = string.Empty;
                        m_drGen[PayloadUDTType] = string.Empty;
                    }
                    else
                    {                        
                        System.String qtOwner = string.Empty;
                        System.String qtName = string.Empty;

                        // The queue table is searched in the owner held by the General row, so a
                        // schema change must reach that row before this method is called.
                        qtOwner = (String)m_drGen[Schema];
                        qtName = queueTableName;

                        // A null result means no table of that name in that schema and leads to
                        // the fallback below.
                        QueueTable newQT = ConnCtx.GetQueueTable(qtName, qtOwner);
                        if (newQT != null)
                        {
                            if (!(newQT.IsInitialized))
                                newQT.Initialize();

                            m_drQTable[ExistingQTableName] = newQT.Name;

                            //reset the below
                            qtOwner = string.Empty;
                            qtName = string.Empty;

                            if (newQT.PayloadType == OracleMgd.PAYLOAD_UDT)
                            {
                                m_drGen[IsSimple] = false;
                                m_drGen[IsComplex] = true;
                                Utils.ExtractOwnerAndName(newQT.PayloadUDTType, ref qtOwner, ref qtName);
                            }
                            else
                            {
                                m_drGen[IsSimple] = true;
                                m_drGen[IsComplex] = false;
                            }
                            m_drGen[PayloadType] = newQT.PayloadType;
							//Set the owner and name propely.
							m_drGen[PayloadUDTTypeOwner] = qtOwner;
							m_drGen[PayloadUDTType] = qtName;
                            // The looked-up table becomes m_queueTable, so later saves and the
                            // settings copied below use its real properties.
                            m_queueTable = newQT;
                        }
                        else
                        {
                            // With no table found, the document falls back to m_newQueueTable and
                            // shows empty payload columns.
                            m_queueTable = m_newQueueTable;

                            m_drQTable[ExistingQTableName] = string.Empty;
                            m_drGen[IsSimple] = true;
                            m_drGen[PayloadType] = OracleMgd.PAYLOAD_RAW;
                            m_drGen[IsComplex] = false;
                            m_drGen[PayloadUDTTypeOwner] = string.Empty;
                            m_drGen[PayloadUDTType] = string.Empty;
                        }
                    }

                    // These copies run for every existing-table outcome, including the fallbacks,
                    // so the QTable row mirrors whichever object m_queueTable now points to.
                    m_drQTable[MsgGrouping] = m_queueTable.MessageGrouping;
                    m_drQTable[SortList] = m_queueTable.SortList;
                    m_drQTable[Compatible] = m_queueTable.Compatible;
                    m_drQTable[MultiConsumer] = m_queueTable.IsMultiConsumer;
                    m_drQTable[Secure] = m_queueTable.IsSecure;
                    m_drQTable[Comments] = (m_queueTable.Comment == null ? string.Empty :
                                                                          m_queueTable.Comment);
                }

                // The two flags are always written as opposites from the argument, whichever
                // branch ran.
                m_drQTable[IsNewQTable] = isNewQTable;
                m_drQTable[IsExistingQTable] = !isNewQTable;
            }
            finally
            {
                this.DataSet.EndInit();
                // AcceptChanges after the writes keeps these automated values from counting as
                // edits, which also marks any other pending edits in the DataSet as unchanged.
                this.DataSet.AcceptChanges();
                m_noNotify--;
            }
            // RefreshViews sits after the try/finally, so it runs only when the body finished
            // without an exception.
            RefreshViews();
        }

        /// <summary>
        /// Generates the create or alter SQL statements for the pending changes
        /// of the queue, its queue table, subscribers and propagations.
        /// </summary>
        public override StringBuilder OnCreateSqlStmt(out string errorMessage)
        {
            string methodName = string.Format(CultureInfo.InvariantCulture,
                                    "OracleUILQueueDesigner.OnCreateSqlStmt {0}", Caption);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                                     methodName, "Begin saving changes", 0, null);
            errorMessage = string.Empty;
            // Statements are appended in order: queue alter, or queue table create then queue
            // create, then subscribers, then propagations.
            StringBuilder stmt = new StringBuilder(1024);
            
            // With no pending changes the method returns the prepared empty text straight away,
            // without opening a connection.
            if (!IsDirty)
                return PrepareQuery(stmt.ToString());

            // Attempt to connect to the database before refreshing the designer.
            try
            {
                this.ConnCtx.UILConn.Open();
            }
            catch (Exception eOpen)
            {
                OracleSVCDbg.WriteLine("Exception while opening connection.");
                OracleSVCDbg.WriteStackTrace();
                OracleSVCDbg.WriteLine(eOpen);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                         methodName, "Exception while opening connection", 0, eOpen);
                // A failed open returns the still-empty script; errorMessage is only set by the
                // outer catch further down.
                return PrepareQuery(stmt.ToString());
            }

            // Cancel edits to all fields
            this.DataSet.Tables[General].Rows[0].EndEdit();
            this.DataSet.Tables[QOptions].Rows[0].EndEdit();
            this.DataSet.Tables[QTable].Rows[0].EndEdit();

            // Capture all rows and see which ones have changed.
            System.Data.DataSet copyDS = this.DataSet.Copy();

            // All reads below go through the copy, so row states and Original versions stay fixed
            // while the statements are built.
            DataRow drGen = copyDS.Tables[General].Rows[0];
            DataRow drQOpt = copyDS.Tables[QOptions].Rows[0];
            DataRow drQTable = copyDS.Tables[QTable].Rows[0];

            Cursor prevCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                bool bCreate = (bool)drGen[Create];
                bool bCreateQueue = false;
                string schema = (string)drGen[Schema];
                string name = (string)drGen[Name];
                string qtable = string.Empty;
                // The table name is taken from NewQTableName or ExistingQTableName depending on
                // IsNewQTable.
                if ((bool)(drQTable[IsNewQTable]))
                {
                    qtable = (string)drQTable[NewQTableName];
                }
                else
                {
                    qtable = (string)drQTable[ExistingQTableName];
                }

                if (bCreate == false)
                {
                    // An existing queue whose object state is Unchanged is altered in place; any
                    // other state means it has to be created.
                    if (null != m_queue &&
                        m_queue.State == ObjectState.Unchanged) //case where the queue exists in DB.
                    {
                        try
                        {
                            // Only changes in the options row lead to an alter statement; edits to
                            // the General or QTable rows of an existing queue produce no queue SQL
                            // here.
                            ICollection changedCols = GetChangedColumns(drQOpt);
                            if (changedCols.Count > 0)
                            {
                                // The edited values are assigned onto m_queue itself before
                                // GetAlterSQL builds the text, so the live object carries them
                                // after the preview too.
                                double newRetTimeVal = (double)drQOpt[RetentionTime];
                                if (newRetTimeVal < 0)
                                {
                                    m_queue.RetentionTime = Double.PositiveInfinity;
                                }
                                else
                                { 
                                    m_queue.RetentionTime = newRetTimeVal;
                                }
                                m_queue.RetryDelay = (double)drQOpt[RetryDelay];
                                m_queue.MaxRetries = (double)drQOpt[MaxRetries];

                                m_queue.Comment = (string)drQOpt[Comments];

                                stmt.Append(AppendSemiColonAndForwardSlash(m_queue.GetAlterSQL(OracleUILConn.AppendSchemaName)));
                            }
                        }
                        catch (Exception uilException)
                        {
                            // Not much to do here ... just show it to user
                            OracleSVCDbg.WriteLine("Exception while creating altering queue stmt.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(uilException);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                     methodName,
                                                     string.Format(CultureInfo.InvariantCulture,
                                                         "Excpetion while creating alter stmt for queue {0}.{1}",
                                                         schema, name),
                                                     0,
                                                     uilException);

                            // A failure ends the script at this point and returns what was built
                            // so far; errorMessage stays empty on this path.
                            return PrepareQuery(stmt.ToString());
                        }
                    }
                    else
                    {
                        // A queue that is not in the Unchanged state switches to the create path,
                        // and bCreateQueue asks for a brand-new Queue object below.
                        bCreate = true;
                        bCreateQueue = true;
                    }
                }

                if (bCreate == true)
                {
                    bool bCreateQueueTable = (bool)drQTable[IsNewQTable];
                    bool bCreatedQueueTable = false;
                    if (bCreateQueueTable == false)
                    {
                        // An existing queue table must be known and not in its default state;
                        // otherwise the user is warned and the script built so far is returned.
                        if (null == m_queueTable ||
                            m_queueTable.State == default(ObjectState))
                        {
                            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                                  string.Format(CultureInfo.InvariantCulture,
                                                                      "Selected exisiting Queue Table \"{0}\".\"{1}\" does not exists. Choose another queue table",
                                                                      schema, qtable),
                                                                  (uint)MessageBoxIcon.None,
                                                                  OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                                  OracleVSGMsgBoxIcon.Warning);
                            return PrepareQuery(stmt.ToString());
                        }
                        // An existing table needs no statement of its own, so it counts as ready
                        // for the queue create.
                        bCreatedQueueTable = true;//no need to save info.
                    }

                    if (bCreateQueueTable == true)
                    {
                        try
                        {
                            // The row values are copied onto m_queueTable first, because
                            // GetCreateSQL builds its text from the object's properties.
                            SaveQueueTableProperties(drGen, drQTable, m_queueTable, qtable);
                            
                            stmt.Append(AppendSemiColonAndForwardSlash(m_queueTable.GetCreateSQL(
                                                   OracleUILConn.AppendSchemaName,
                                                   (bool)drQTable[MultiConsumer],
                                                   (bool)drQTable[Secure])));
                            bCreatedQueueTable = true;
                        }
                        catch (Exception uilException)
                        {
                            // Not much to do here ... just show it to user
                            OracleSVCDbg.WriteLine("Exception while generating Queue Table create statement.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(uilException);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                     methodName,
                                                     string.Format(CultureInfo.InvariantCulture,
                                                         "Exception while generating Queue Table {0}.{1} create statement.",
                                                         schema, qtable),
                                                     0,
                                                     uilException);

                            return PrepareQuery(stmt.ToString());
                        }
                    }

                    // Re-create queue
                    if (bCreate == true)
                    {
                        if (bCreatedQueueTable)
                        {
                            try
                            {
                                // A fresh Queue object with the quoted owner replaces m_queue only
                                // when the queue was found missing; a create-mode document reuses
                                // the object built by the constructor.
                                if (bCreateQueue)
                                {
                                    m_queue = null;
                                    m_queue = new Queue(ConnCtx.OmoSchema);
                                    m_queue.OwnerSchemaName = Utils.AddQuotes(drGen[Schema] as string);                                
                                    if (!m_queue.IsInitialized)
                                        m_queue.Initialize();
                                }
                                // SaveQueueProperties copies name, queue table, type and options
                                // onto m_queue before GetCreateSQL reads them.
                                SaveQueueProperties(drGen, drQOpt, drQTable, name, qtable, m_queue);
                                
                                stmt.Append(AppendSemiColonAndForwardSlash(m_queue.GetCreateSQL(OracleUILConn.AppendSchemaName)));
                            }
                            catch (Exception uilException)
                            {
                                // Not much to do here ... just show it to user
                                OracleSVCDbg.WriteLine("Exception while generating queue create stmt.");
                                OracleSVCDbg.WriteStackTrace();
                                OracleSVCDbg.WriteLine(uilException);
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                         methodName,
                                                         string.Format(CultureInfo.InvariantCulture,
                                                             "Excpetion while generating queue {0}.{1} create stmt",
                                                             schema, name),
                                                         0,
                                                         uilException);

                                return PrepareQuery(stmt.ToString());
                            }
                        }
                    }
                }

                // Make changes to the Subscribers.
                System.Data.DataTable newDataTable = copyDS.Tables[QSubscribers].GetChanges(System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
                // GetChanges returns null when no row matches, hence the null check; deleted rows
                // are still included, so their drops can be scripted.
                if (newDataTable != null && newDataTable.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow subRow in newDataTable.Rows)
                    {
                        switch (subRow.RowState)
                        {
                            case System.Data.DataRowState.Added:
                                //Subscribers added.
                                try
                                {
                                    // Blank or DBNull consumer, rule and transformation leave the
                                    // new Subscriber's own values; EnableDBAccess follows the
                                    // Secure flag of the QTable row.
                                    Subscriber subs = new Subscriber(m_queue);
                                    if (!subs.IsInitialized)
                                        subs.Initialize();
                                    if (subRow[OracleUILAQSubscriberPropertyNames.ConsumerName] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.ConsumerName].ToString().Length > 0)
                                        subs.ConsumerName = (string)subRow[OracleUILAQSubscriberPropertyNames.ConsumerName];
                                    if (subRow[OracleUILAQSubscriberPropertyNames.Rule] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.Rule].ToString().Length > 0)
                                        subs.Rule = (string)subRow[OracleUILAQSubscriberPropertyNames.Rule];
                                    if (subRow[OracleUILAQSubscriberPropertyNames.Transformation] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.Transformation].ToString().Length > 0)
                                        subs.Transformation = (string)subRow[OracleUILAQSubscriberPropertyNames.Transformation];
                                    subs.EnableDBAccess = (bool)drQTable[Secure];
                                    string sDeliveryMode = (string)subRow[OracleUILAQSubscriberPropertyNames.DeliveryMode];
                                    // The stored text is mapped back to the enum, with anything
                                    // unrecognised becoming Persistent.
                                    if (sDeliveryMode == Persistent)
                                        subs.DeliveryMode = DeliveryMode.Persistent;
                                    else if (sDeliveryMode == Buffered)
                                        subs.DeliveryMode = DeliveryMode.Buffered;
                                    else if (sDeliveryMode == BufferedOrPersistent)
                                        subs.DeliveryMode = DeliveryMode.BufferedOrPersistent;
                                    else
                                        subs.DeliveryMode = DeliveryMode.Persistent;
                                    
                                    // Each failed row is logged and skipped, so one bad subscriber
                                    // does not stop the others from being scripted.
                                    stmt.Append(AppendSemiColonAndForwardSlash(subs.GetCreateSQL(false, OracleUILConn.AppendSchemaName)));
                                }
                                catch (Exception uilException)
                                {
                                    // Not much to do here ... just show it to user
                                    OracleSVCDbg.WriteLine("Exception while generating queue subscriber create stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while generating queue subscriber create stmt", 0, uilException);
                                }
                                break;
                            case System.Data.DataRowState.Modified:
                                try
                                {
                                    SubscriberCollection Subscribers = m_queue.Subscribers;
                                    // Modified rows are matched to existing subscribers by their
                                    // current Name; a name not found in m_queue.Subscribers
                                    // produces no statement.
                                    Subscriber subs = Subscribers[subRow[Name].ToString()];
                                    if (subs != null)
                                    {
                                        if (!subs.IsInitialized)
                                            subs.Initialize();
                                        // A cleared rule or transformation is sent as an empty
                                        // string, so the alter can remove a value, not just change
                                        // it.
                                        if (subRow[OracleUILAQSubscriberPropertyNames.Rule] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.Rule].ToString().Length > 0)
                                            subs.Rule = (string)subRow[OracleUILAQSubscriberPropertyNames.Rule];
                                        else
                                            subs.Rule = string.Empty;
                                        if (subRow[OracleUILAQSubscriberPropertyNames.Transformation] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.Transformation].ToString().Length > 0)
                                            subs.Transformation = (string)subRow[OracleUILAQSubscriberPropertyNames.Transformation];
                                        else
                                            subs.Transformation = string.Empty;
                                        
                                        stmt.Append(AppendSemiColonAndForwardSlash(subs.GetAlterSQL(false, OracleUILConn.AppendSchemaName)));
                                    }
                                }
                                catch (Exception uilException)
                                {
                                    // Not much to do here ... just show it to user
                                    OracleSVCDbg.WriteLine("Exception while generating queue subscriber alter stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while generating queue subscriber alter stmt", 0, uilException);
                                }
                                break;
                            case System.Data.DataRowState.Deleted:
                                //Subscribers deleted.
                                try
                                {
                                    // Deleted rows no longer expose a Current version, so the
                                    // subscriber name is read from the Original version.
                                    Subscriber subs = m_queue.Subscribers[subRow[Name, System.Data.DataRowVersion.Original].ToString()];
                                    if (subs != null)
                                    {
                                        if (!subs.IsInitialized)
                                            subs.Initialize();
                                        
                                        stmt.Append(AppendSemiColonAndForwardSlash(subs.GetDropSQL(false, OracleUILConn.AppendSchemaName)));
                                    }
                                }
                                catch (Exception uilException)
                                {
                                    // Not much to do here ... just show it to user
                                    OracleSVCDbg.WriteLine("Exception while generating queue subscriber drop stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while generating queue subscriber drop stmt", 0, uilException);
                                }
                                break;
                        }
                    }
                }

                // Make changes to the Propagations.
                newDataTable = copyDS.Tables[QPropagations].GetChanges(System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
                if (newDataTable != null && newDataTable.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow proRow in newDataTable.Rows)
                    {
                        switch (proRow.RowState)
                        {
                            case System.Data.DataRowState.Added:
                                //Propagations added.
                                try
                                {
                                    // New propagations are attached to m_queue, which on a create
                                    // path is the object whose create statement was just scripted.
                                    Propagation prop = new Propagation(m_queue);
                                    if (!prop.IsInitialized)
                                        prop.Initialize();
                                    if (proRow[OracleUILAQPropagationPropertyNames.DestDB] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.DestDB].ToString().Length > 0)
                                        prop.DestinationDB = (string)proRow[OracleUILAQPropagationPropertyNames.DestDB];
                                    if (proRow[OracleUILAQPropagationPropertyNames.StartTime] != DBNull.Value)
                                        prop.StartTime = (DateTime)proRow[OracleUILAQPropagationPropertyNames.StartTime];
                                    // A value of -1 is treated like DBNull: Duration and Latency
                                    // are set on the Propagation only for other values.
                                    if (proRow[OracleUILAQPropagationPropertyNames.Duration] != DBNull.Value && (Int32)proRow[OracleUILAQPropagationPropertyNames.Duration] != -1)
                                        prop.Duration = (Int32)proRow[OracleUILAQPropagationPropertyNames.Duration];
                                    if (proRow[OracleUILAQPropagationPropertyNames.NextTime] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.NextTime].ToString().Length > 0)
                                        prop.NextTime = (string)proRow[OracleUILAQPropagationPropertyNames.NextTime];
                                    if (proRow[OracleUILAQPropagationPropertyNames.Latency] != DBNull.Value && (Int32)proRow[OracleUILAQPropagationPropertyNames.Latency] != -1)
                                        prop.Latency = (Int32)proRow[OracleUILAQPropagationPropertyNames.Latency];
                                    if (proRow[OracleUILAQPropagationPropertyNames.DestQueue] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.DestQueue].ToString().Length > 0)
                                        prop.DestinationQueue = (string)proRow[OracleUILAQPropagationPropertyNames.DestQueue];
                                    
                                    stmt.Append(AppendSemiColonAndForwardSlash(prop.GetCreateSQL(false, OracleUILConn.AppendSchemaName)));
                                }
                                catch (Exception uilException)
                                {
                                    // Not much to do here ... just show it to user
                                    OracleSVCDbg.WriteLine("Exception while generating queue propagation create stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while generating queue propagation create stmt", 0, uilException);
                                }
                                break;
                            case System.Data.DataRowState.Modified:
                                try
                                {
                                    PropagationCollection propagations = m_queue.Propagations;
                                    // Propagations are looked up by their quoted name, while
                                    // subscribers above are looked up by the plain name.
                                    Propagation prop = propagations[Utils.AddQuotes(proRow[Name].ToString())];
                                    if (prop != null)
                                    {
                                        if (!prop.IsInitialized)
                                            prop.Initialize();
                                        // Empty values in a modified row fall back to -1 for
                                        // Duration, an empty NextTime and a latency of 60.
                                        if (proRow[OracleUILAQPropagationPropertyNames.Duration] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.Duration].ToString().Length > 0)
                                            prop.Duration = (Int32)proRow[OracleUILAQPropagationPropertyNames.Duration];
                                        else
                                            prop.Duration = -1;
                                        if (proRow[OracleUILAQPropagationPropertyNames.NextTime] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.NextTime].ToString().Length > 0)
                                            prop.NextTime = (string)proRow[OracleUILAQPropagationPropertyNames.NextTime];
                                        else
                                            prop.NextTime = string.Empty;
                                        if (proRow[OracleUILAQPropagationPropertyNames.Latency] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.Latency].ToString().Length > 0)
                                            prop.Latency = (Int32)proRow[OracleUILAQPropagationPropertyNames.Latency];
                                        else
                                            prop.Latency = 60;
                                        
                                        stmt.Append(AppendSemiColonAndForwardSlash(prop.GetAlterSQL(false, OracleUILConn.AppendSchemaName)));
                                    }
                                }
                                catch (Exception uilException)
                                {
                                    // Not much to do here ... just show it to user
                                    OracleSVCDbg.WriteLine("Exception while generating queue propagation alter stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while generating queue propagation alter stmt", 0, uilException);
                                }
                                break;
                            case System.Data.DataRowState.Deleted:
                                //Propagations deleted.
                                try
                                {
                                    // As with subscribers, a deleted row's name comes from its
                                    // Original version, quoted before the lookup.
                                    Propagation prop = m_queue.Propagations[Utils.AddQuotes(proRow[Name, System.Data.DataRowVersion.Original].ToString())];
                                    if (prop != null)
                                    {
                                        if (!prop.IsInitialized)
                                            prop.Initialize();
                                        
                                        stmt.Append(AppendSemiColonAndForwardSlash(prop.GetDropSQL(false, OracleUILConn.AppendSchemaName)));
                                    }
                                }
                                catch (Exception uilException)
                                {
                                    // Not much to do here ... just show it to user
                                    OracleSVCDbg.WriteLine("Exception while generating queue propagation drop stmt.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while generating queue propagation drop stmt", 0, uilException);
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception uilException)
            {
                // Only an exception escaping the inner handlers reaches here; its message becomes
                // errorMessage and the partial script is still returned.
                errorMessage = uilException.Message;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                methodName,
                "Exception when generating create or alter SQL statements for Queue",
                0,
                uilException);
            }
            finally
            {
                // The cursor is restored before the method returns, whichever path it takes.
                Cursor.Current = prevCursor;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, methodName,
                                         "End generating create or alter SQL statements for Queue", 0, null);
            }
            return PrepareQuery(stmt.ToString());
        }

        /// <summary>
        /// Returns the columns of dr whose Current and Original values differ; dr needs an Original
        /// version, which rows have once AcceptChanges has run on them.
        /// </summary>
        private ICollection GetChangedColumns(DataRow dr)
        {
            ArrayList changedCols = new ArrayList();
            foreach (DataColumn dc in dr.Table.Columns)
            {
                object curValue = dr[dc, DataRowVersion.Current];
                object originalValue = dr[dc, DataRowVersion.Original];

                // Boxed values are compared by reference first as a quick shortcut, then with
                // Equals; two separately boxed 0.0 values are different references but Equals
                // treats them as equal, so that column is not counted.
                if (curValue != originalValue)
                {
                    if (curValue == null || !curValue.Equals(originalValue))
                    {
                        changedCols.Add(dc);
                    }
                }
            }
            return changedCols;
        }

        /// <summary>
        /// Invoked to save any changes in this document. This method implements the 
        /// Save method from the Add-in Guide
        /// </summary>
        /// <param name="eventArgs">The event object containing the event data.</param>
        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
            string methodName = string.Format(CultureInfo.InvariantCulture,
                                    "OracleUILQueueDesigner.OnSave {0}", Caption);
            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                                     methodName, "Begin saving changes", 0, null);

            // Let's do a quick check to see if another designer is open for the same object.
            String entityNameUsedInCaption = string.Empty;
            // The id comes from the live General row; if another designer holds the same id the
            // save is refused with ERR_SAVE_OPENTABLE and the other document's caption.
            if (OracleUILHelper.IsDesignerOpen(OracleUILQueueDesigner.GetDocId(
            		(m_drGen[Name] as string), 
            		(m_drGen[Schema] as string), 
            		TypeIDForDoc,
                ConnCtx.UILConn.Id), out entityNameUsedInCaption, this))
            {
                this.OnSaveError(eventArgs, new OracleUILQueueDesignerError(this,
                                                                               OracleUILQueueDesignerBase.ERR_SAVE_OPENTABLE,
                                                                               entityNameUsedInCaption,
                                                                               null, false, null, false));
                return;
            }

            // Attempt to connect to the database before refreshing the designer.
            try
            {
                this.ConnCtx.UILConn.Open();
            }
            catch (Exception eOpen)
            {
                OracleSVCDbg.WriteLine(eOpen.Message);
                // A failed open reports ERR_SAVE_CONNECTION and returns before the main try block,
                // so nothing is written to the output window and no refresh follows.
                this.OnSaveError(eventArgs, new OracleUILQueueDesignerError(this,
                                ERR_SAVE_CONNECTION,
                                string.Format(CultureInfo.InvariantCulture,
                                              OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving),
                                              OracleSVCRes.GetString(OracleRESStr.MsgConnectionError)),
                                null, false, eOpen, true));
                return;
            }

            bool bSuccessful = false;
            // done stays true except on the early no-changes exit; when false the finally block
            // writes no result lines and skips the refresh.
            bool done = true;

            Cursor prevCursor = Cursor.Current;
            // Store current cursor and set to wait cursor while doing potentially lengthy process
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                bool bQTChangesOnly = false;
                // bQTChangesOnly is true when the queue already exists unchanged in the database,
                // so the save only has to apply edits to it.
                if (m_queue != null &&
                    m_queue.State == ObjectState.Unchanged)
                {
                    bQTChangesOnly = true;
                }

                // An existing queue with no pending edits needs no work; a create-mode document
                // goes through even when it is not dirty.
                if (bQTChangesOnly && !this.IsDirty)//Force a check for the dirty state for the data set.
                {
                    done = false;
                    return;
                }
                // Cancel edits to all fields
                this.DataSet.Tables[General].Rows[0].EndEdit();
                this.DataSet.Tables[QOptions].Rows[0].EndEdit();
                this.DataSet.Tables[QTable].Rows[0].EndEdit();

                // Capture all rows and see which ones have changed.
                System.Data.DataSet copyDS = this.DataSet.Copy();

                // Decisions and values come from the copy, while flag updates further down go to
                // the live DataSet.
                DataRow drGen = copyDS.Tables[General].Rows[0];
                DataRow drQOpt = copyDS.Tables[QOptions].Rows[0];
                DataRow drQTable = copyDS.Tables[QTable].Rows[0];

                // The output pane gets a header naming the queue before any statement is run.
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(string.Format(CultureInfo.InvariantCulture,
                    OracleSVCRes.GetString(OracleRESStr.MsgSavingToDatabase),
                    OracleUIVHelper.FormatIdentifier((string)drGen[Schema], (string)drGen[Name])));

                bool bCreate = (bool)drGen[Create];
                bool bCreatedQueue = false;
                bool bQueueTableCreatedNow = false;

                string schema = (string)drGen[Schema];
                string name = (string)drGen[Name];
                string qtable = string.Empty;
                if ((bool)(drQTable[IsNewQTable]))
                {
                    qtable = (string)drQTable[NewQTableName];
                }
                else
                {
                    qtable = (string)drQTable[ExistingQTableName];
                }

                if (bCreate == false)
                {
                    if (null != m_queue &&
                        m_queue.State == ObjectState.Unchanged)
                    {
                        try
                        {
                            // As in the script preview, only changes in the options row trigger an
                            // alter of an existing queue.
                            ICollection changedCols = GetChangedColumns(drQOpt);
                            if (changedCols.Count > 0)
                            {
                                double newRetTimeVal = (double)drQOpt[RetentionTime];
                                if (newRetTimeVal < 0)
                                {
                                    m_queue.RetentionTime = Double.PositiveInfinity;
                                }
                                else
                                {
                                    // The value passes through float before it is stored, so it
                                    // keeps about seven significant digits; for example 0.1
                                    // becomes 0.100000001490116. Negative input, including the -1
                                    // loaded for unlimited retention, becomes PositiveInfinity.
                                    m_queue.RetentionTime = (double)(float)newRetTimeVal;
                                }
                                m_queue.RetryDelay = (double)drQOpt[RetryDelay];
                                m_queue.MaxRetries = (double)drQOpt[MaxRetries];

                                m_queue.Comment = (string)drQOpt[Comments];
                                
                                // The SQL is echoed to the output pane before Alter runs it, so
                                // the pane shows the statement even when execution then fails.
                                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_queue.GetAlterSQL(OracleUILConn.AppendSchemaName));
                                
                                m_queue.Alter(OracleUILConn.AppendSchemaName);
                            }
                        }
                        catch (Exception uilException)
                        {
                            OracleSVCDbg.WriteLine("Exception while altering queue.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(uilException);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                     methodName, string.Format(CultureInfo.InvariantCulture,
"Excpetion when altering queue {0}.{1}", schema, name), 0, uilException);

                            // An alter failure is reported with the database error code and the
                            // method returns, so no subscriber or propagation change is applied.
                            this.OnSaveError(eventArgs,
                                             new OracleUILQueueDesignerError(this,
                                                                             OracleUILDocDataErrorCode.ERR_DATABASE,
                                                                             OracleUILQueueDesignerBase.PrepareAQErrorMessages(
                                                                             string.Format(CultureInfo.InvariantCulture,
                                                                                OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving),
                                                                                uilException.Message), uilException)));                            
                            return;
                        }
                    }
                    else
                    {
                        // OnSaveError is given a confirmation message; when it returns false the
                        // save stops, otherwise the queue is created again with bCreatedQueue
                        // asking for a fresh Queue object.
                        if (!this.OnSaveError(eventArgs,
                        new OracleUILQueueDesignerError(this,
                                                        OracleUILQueueDesignerBase.ERR_SAVE_NOSCHEMA,
                                                        string.Format(CultureInfo.InvariantCulture,
                                                                      OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists),
                                                                      schema + "." + name),
                                                        string.Format(CultureInfo.InvariantCulture,
                                                                      OracleSVCRes.GetString(OracleRESStr.MsgConfirmSaveNotExist),
                                                                      schema + "." + name),
                                                        true, null, false)))
                        {
                            return;
                        }
                        bCreate = true;
                        bCreatedQueue = true;
                    }
                }

                if (bCreate == true)
                {
                    bool bCreateQueueTable = (bool)drQTable[IsNewQTable];
                    bool bCreatedQueueTable = false;
                    if (bCreateQueueTable == false)
                    {
                        // A chosen existing queue table must be loaded and in the Unchanged state
                        // before a queue can be created on it.
                        if (null != m_queueTable &&
                            m_queueTable.State == ObjectState.Unchanged)
                        {
                            bCreatedQueueTable = true;
                        }
                        else
                        {
                            this.OnSaveError(eventArgs,
                                             new OracleUILQueueDesignerError(this,
                                                                             OracleUILDocDataErrorCode.ERR_DATABASE,
                                                                             string.Format(CultureInfo.InvariantCulture,
                                                                                           OracleSVCRes.GetString(OracleRESStr.MsgExistingQueueTableNotExists),
                                                                                           OracleUIVHelper.FormatIdentifier(schema),
                                                                                           OracleUIVHelper.FormatIdentifier(qtable))));
                            // The Create flags are set back to true so the document stays in
                            // create mode, and AcceptChanges then makes that change, and every
                            // other pending edit, count as unchanged; bSuccessful stays false, so
                            // the finally block reports failure.
                            m_noNotify++;
                            this.DataSet.Tables[General].Rows[0][Create] = true;
                            this.DataSet.Tables[QOptions].Rows[0][Create] = true;
                            this.DataSet.Tables[QTable].Rows[0][Create] = true;
                            m_noNotify--;
                            // Cancel edits to all fields
                            this.DataSet.AcceptChanges();
                            return;
                        }
                    }

                    if (bCreateQueueTable == true)
                    {
                        try
                        {
                            // Row values are copied onto m_queueTable, which
                            // UpdateQueueTableDetails pointed at m_newQueueTable for a new table.
                            SaveQueueTableProperties(drGen, drQTable, m_queueTable, qtable);
                            
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_queueTable.GetCreateSQL(OracleUILConn.AppendSchemaName,
                                                                               (bool)drQTable[MultiConsumer],
                                                                               (bool)drQTable[Secure]));
                            
                            // Create runs with the same MultiConsumer and Secure flags that were
                            // passed to GetCreateSQL for the echoed text.
                            m_queueTable.Create(OracleUILConn.AppendSchemaName,
                                                (bool)drQTable[MultiConsumer],
                                                (bool)drQTable[Secure]);
                            // Notify the presentation layer that the table is created
                            m_noNotify++;
                            // AddQTableNode is set on the live DataSet, not on the copy, and
                            // OnRefresh carries it over into the rebuilt row.
                            this.DataSet.Tables[QTable].Rows[0][AddQTableNode] = true;
                            m_noNotify--;
                            bCreatedQueueTable = true;
                            // bQueueTableCreatedNow marks a table created in this same save, the
                            // only kind the rollback below drops.
                            bQueueTableCreatedNow = true;
                        }
                        catch (Exception uilException)
                        {
                            OracleSVCDbg.WriteLine("Exception while Creating Queue Table.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(uilException);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                     methodName,
                                                     string.Format(CultureInfo.InvariantCulture,
                                                         "Excpetion when creating Queue Table {0}.{1}",
                                                         schema, qtable),
                                                     0,
                                                     uilException);
                            
                            this.OnSaveError(eventArgs,
                                             new OracleUILQueueDesignerError(this,
                                                                             OracleUILDocDataErrorCode.ERR_DATABASE,
                                                                             OracleUILQueueDesignerBase.PrepareAQErrorMessages(
                                                                            string.Format(CultureInfo.InvariantCulture,
                                                                                          OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving),
                                                                                          uilException.Message), uilException)));

                            return;
                        }
                    }

                    if (bCreate == true)
                    {
                        if (bCreatedQueueTable)
                        {
                            try
                            {
                                // A new Queue object replaces m_queue when the queue vanished from
                                // the database or the document was not an existing unchanged
                                // queue; otherwise the current object is reused.
                                if (bCreatedQueue || !bQTChangesOnly)
                                {
                                    m_queue = null;
                                    m_queue = new Queue(ConnCtx.OmoSchema);
                                    m_queue.OwnerSchemaName = Utils.AddQuotes(drGen[Schema] as string);
                                }

                                // Queue name, owner and queue table are written quoted by
                                // SaveQueueProperties before the create statement is built.
                                SaveQueueProperties(drGen, drQOpt, drQTable, name, qtable, m_queue);

                                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_queue.GetCreateSQL(
                                                                                    OracleUILConn.AppendSchemaName));
                                // Create runs the statement just echoed; any failure falls into
                                // the catch block below.
                                m_queue.Create(OracleUILConn.AppendSchemaName);
                            }
                            catch (Exception uilException)
                            {
                                //if the Queue creation failed, then we should not start the Queue at any cost.
                                bCreate = false;

                                // Only a queue table created in this same save is dropped with
                                // DropForce after a queue failure; a pre-existing table chosen by
                                // the user is left alone. A failed drop adds its own save error.
                                if (bQueueTableCreatedNow)
                                {
                                    try
                                    {
                                        m_queueTable.DropForce(OracleUILConn.AppendSchemaName);
                                    }
                                    catch (Exception uException)
                                    {
                                        OracleSVCDbg.WriteLine("Exception while droping the created queue table when queue creation fails.");
                                        OracleSVCDbg.WriteStackTrace();
                                        OracleSVCDbg.WriteLine(uException);
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                 methodName,
                                                                 string.Format(CultureInfo.InvariantCulture,
                                                                     "Exception while droping the created queue table when queue {0}.{1} creation fails.",
                                                                     schema, name),
                                                                 0,
                                                                 uException);

                                        this.OnSaveError(eventArgs,
                                                         new OracleUILQueueDesignerError(this,
                                                                                         OracleUILDocDataErrorCode.ERR_DATABASE,
                                                                                         OracleUILQueueDesignerBase.PrepareAQErrorMessages(
                                                                                         string.Format(CultureInfo.InvariantCulture,
                                                                                                       OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving),
                                                                                                       uException.Message), uException)));
                                    }
                                }

                                // Not much to do here ... just show it to user
                                OracleSVCDbg.WriteLine("Exception while Creating Queue.");
                                OracleSVCDbg.WriteStackTrace();
                                OracleSVCDbg.WriteLine(uilException);
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                         methodName,
                                                         string.Format(CultureInfo.InvariantCulture,
                                                             "Excpetion when creating queue {0}.{1}",
                                                             schema, name),
                                                         0,
                                                         uilException);

                                this.OnSaveError(eventArgs,
                                                 new OracleUILQueueDesignerError(this,
                                                                                 OracleUILDocDataErrorCode.ERR_DATABASE,
                                                                                 OracleUILQueueDesignerBase.PrepareAQErrorMessages(
                                                                                 string.Format(CultureInfo.InvariantCulture,
                                                                                               OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), 
                                                                                               uilException.Message), uilException)));
                                // After a failed queue create the method returns, so subscribers
                                // and propagations are not applied and the Create flags stay set.
                                return;
                            }

                            // Enqueue and dequeue are started for a newly created queue unless it
                            // is an exception queue; a failure here is shown in a message box and
                            // the output pane but not passed to OnSaveError, so the save goes on
                            // to subscribers and propagations.
                            if (bCreate && m_queue.QueueType != OracleMgd.QTYPE_EXCPT)
                            {
                                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY,
                                                         methodName, "Begin processing Enable Enqueue/Dequeue Queue command", 0, null);

                                try
                                {
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(CultureInfo.InvariantCulture,
                                                                                      OracleSVCRes.GetString(OracleRESStr.MsgEnablingEnqueue), 
                                                                                            m_queue.OwnerSchemaName + "." + m_queue.Name));
                                    
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_queue.GetStartSQL(OracleUILConn.AppendSchemaName,
                                                                                          true, true));
                                    
                                    // The two true arguments ask for both enqueue and dequeue,
                                    // matching the GetStartSQL text echoed just before.
                                    m_queue.Start(OracleUILConn.AppendSchemaName, true, true);
                                }
                                catch (Exception uilException)
                                {
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName,
                                                             string.Format(CultureInfo.InvariantCulture,
                                                                 "Exception when processing enable enqueue command for {0}", 
                                                                                m_queue.OwnerSchemaName + "." + m_queue.Name),
                                                             0,
                                                             uilException);

                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(uilException.Message, uilException);
                                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                                          msg,
                                                                          (uint)MessageBoxIcon.None,
                                                                          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                                          OracleVSGMsgBoxIcon.NoIcon);

                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(string.Format(CultureInfo.InvariantCulture,
                                                                      OracleSVCRes.GetString(OracleRESStr.MsgFailed), 1, 0));
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                }
                            }
                        }
                    }
                }

                // Make changes to the Subscribers.
                System.Data.DataTable newDataTable = copyDS.Tables[QSubscribers].GetChanges(System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
                // Subscriber rows are applied one by one against the database, in the row order
                // GetChanges returns.
                if (newDataTable != null && newDataTable.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow subRow in newDataTable.Rows)
                    {
                        switch (subRow.RowState)
                        {
                            case System.Data.DataRowState.Added:
                                //Subscribers added.
                                try
                                {
                                    Subscriber subs = new Subscriber(m_queue);
                                    if (!subs.IsInitialized)
                                        subs.Initialize();
                                    if (subRow[OracleUILAQSubscriberPropertyNames.ConsumerName] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.ConsumerName].ToString().Length > 0)
                                        subs.ConsumerName = (string)subRow[OracleUILAQSubscriberPropertyNames.ConsumerName];
                                    if (subRow[OracleUILAQSubscriberPropertyNames.Rule] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.Rule].ToString().Length > 0)
                                        subs.Rule = (string)subRow[OracleUILAQSubscriberPropertyNames.Rule];
                                    if (subRow[OracleUILAQSubscriberPropertyNames.Transformation] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.Transformation].ToString().Length > 0)
                                        subs.Transformation = (string)subRow[OracleUILAQSubscriberPropertyNames.Transformation];
                                    // EnableDBAccess follows the Secure flag of the QTable row in
                                    // the copy.
                                    subs.EnableDBAccess = (bool)drQTable[Secure];
                                    string sDeliveryMode = (string)subRow[OracleUILAQSubscriberPropertyNames.DeliveryMode];
                                    if (sDeliveryMode == Persistent)
                                        subs.DeliveryMode = DeliveryMode.Persistent;
                                    else if (sDeliveryMode == Buffered)
                                        subs.DeliveryMode = DeliveryMode.Buffered;
                                    else if (sDeliveryMode == BufferedOrPersistent)
                                        subs.DeliveryMode = DeliveryMode.BufferedOrPersistent;
                                    else
                                        subs.DeliveryMode = DeliveryMode.Persistent;
                                    
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(subs.GetCreateSQL(false,
                                                                                     OracleUILConn.AppendSchemaName));
                                    // The subscriber is added through m_queue, which on a create
                                    // path is the Queue object just created above.
                                    m_queue.AddSubscriber(subs, OracleUILConn.AppendSchemaName);
                                }
                                catch (Exception uilException)
                                {
                                    OracleSVCDbg.WriteLine("Excpetion while creating queue subscriber");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);

                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(uilException.Message, uilException);

                                    // Each failed row adds a save error and is echoed to the pane,
                                    // and the loop then continues with the next row.
                                    this.OnSaveError(eventArgs,
                                                     new OracleUILQueueDesignerError(this,
                                                                                     OracleUILQueueDesignerBase.ERR_SAVE_SUBCREATE,
                                                                                     msg));
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while creating queue subscriber", 0, uilException);
                                }
                                break;
                            case System.Data.DataRowState.Modified:
                                try
                                {
                                    SubscriberCollection Subscribers = m_queue.Subscribers;
                                    // Modified rows are matched by current Name; a name with no
                                    // matching subscriber is skipped without an error.
                                    Subscriber subs = Subscribers[subRow[Name].ToString()];
                                    if (subs != null)
                                    {
                                        if (!subs.IsInitialized)
                                            subs.Initialize();
                                        if (subRow[OracleUILAQSubscriberPropertyNames.Rule] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.Rule].ToString().Length > 0)
                                            subs.Rule = (string)subRow[OracleUILAQSubscriberPropertyNames.Rule];
                                        else
                                            subs.Rule = string.Empty;
                                        if (subRow[OracleUILAQSubscriberPropertyNames.Transformation] != DBNull.Value && subRow[OracleUILAQSubscriberPropertyNames.Transformation].ToString().Length > 0)
                                            subs.Transformation = (string)subRow[OracleUILAQSubscriberPropertyNames.Transformation];
                                        else
                                            subs.Transformation = string.Empty;
                                        
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(subs.GetAlterSQL(false,
                                                                                     OracleUILConn.AppendSchemaName));
                                        // Rule and transformation are the only fields carried
                                        // over, as in the script preview; empty values clear them.
                                        m_queue.AlterSubscriber(subs, OracleUILConn.AppendSchemaName);
                                    }
                                }
                                catch (Exception uilException)
                                {
                                    OracleSVCDbg.WriteLine("Exception while altering queue subscriber.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);

                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(uilException.Message, uilException);
                                    this.OnSaveError(eventArgs,
                                                     new OracleUILQueueDesignerError(this,
                                                                                     OracleUILQueueDesignerBase.ERR_SAVE_SUBALTER,
                                                                                     msg));
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while altering queue subscriber", 0, uilException);
                                }
                                break;
                            case System.Data.DataRowState.Deleted:
                                //Subscribers deleted.
                                try
                                {
                                    // A deleted row's name is read from its Original version,
                                    // since its Current version is gone.
                                    Subscriber subs = m_queue.Subscribers[subRow[Name, System.Data.DataRowVersion.Original].ToString()];
                                    if (subs != null)
                                    {
                                        if (!subs.IsInitialized)
                                            subs.Initialize();
                                        
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(subs.GetDropSQL(false,
                                                                                 OracleUILConn.AppendSchemaName));
                                        // RemoveSubscriber runs the drop that was echoed just
                                        // before.
                                        m_queue.RemoveSubscriber(subs, OracleUILConn.AppendSchemaName);
                                    }
                                }
                                catch (Exception uilException)
                                {
                                    OracleSVCDbg.WriteLine("Exception while droping queue subscriber.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);

                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(uilException.Message, uilException);
                                    this.OnSaveError(eventArgs,
                                                     new OracleUILQueueDesignerError(this,
                                                                                     OracleUILQueueDesignerBase.ERR_SAVE_SUBDROP,
                                                                                     msg));
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while droping queue subscriber", 0, uilException);
                                }
                                break;
                        }
                    }
                }

                // Make changes to the Propagations.
                newDataTable = copyDS.Tables[QPropagations].GetChanges(System.Data.DataRowState.Added | System.Data.DataRowState.Deleted | System.Data.DataRowState.Modified);
                if (newDataTable != null && newDataTable.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow proRow in newDataTable.Rows)
                    {
                        switch (proRow.RowState)
                        {
                            case System.Data.DataRowState.Added:
                                //Propagations added.
                                try
                                {
                                    // New propagations are created against m_queue, whether it was
                                    // just created or already existed.
                                    Propagation prop = new Propagation(m_queue);
                                    if (!prop.IsInitialized)
                                        prop.Initialize();
                                    if (proRow[OracleUILAQPropagationPropertyNames.DestDB] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.DestDB].ToString().Length > 0)
                                        prop.DestinationDB = (string)proRow[OracleUILAQPropagationPropertyNames.DestDB];
                                    if (proRow[OracleUILAQPropagationPropertyNames.StartTime] != DBNull.Value)
                                        prop.StartTime = (DateTime)proRow[OracleUILAQPropagationPropertyNames.StartTime];
                                    // A DBNull duration is stored on the Propagation as -1, which
                                    // OnRefresh reads back as DBNull.
                                    if (proRow[OracleUILAQPropagationPropertyNames.Duration] != DBNull.Value)
                                        prop.Duration = (Int32)proRow[OracleUILAQPropagationPropertyNames.Duration];
                                    else
                                        prop.Duration = -1;
                                    if (proRow[OracleUILAQPropagationPropertyNames.NextTime] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.NextTime].ToString().Length > 0)
                                        prop.NextTime = (string)proRow[OracleUILAQPropagationPropertyNames.NextTime];
                                    // Latency is set only when present and different from 60, the
                                    // column default; otherwise the Propagation keeps the value it
                                    // was initialized with.
                                    if (proRow[OracleUILAQPropagationPropertyNames.Latency] != DBNull.Value && (Int32)proRow[OracleUILAQPropagationPropertyNames.Latency] != 60)
                                        prop.Latency = (Int32)proRow[OracleUILAQPropagationPropertyNames.Latency];
                                    if (proRow[OracleUILAQPropagationPropertyNames.DestQueue] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.DestQueue].ToString().Length > 0)
                                        prop.DestinationQueue = (string)proRow[OracleUILAQPropagationPropertyNames.DestQueue];
                                    
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(prop.GetCreateSQL(false,
                                                                                     OracleUILConn.AppendSchemaName));
                                    // AddPropagation runs the create statement echoed just above.
                                    m_queue.AddPropagation(prop, OracleUILConn.AppendSchemaName);
                                }
                                catch (Exception uilException)
                                {
                                    OracleSVCDbg.WriteLine("Exception while creating queue propagation.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);
                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(uilException.Message, uilException);
                                    this.OnSaveError(eventArgs,
                                                     new OracleUILQueueDesignerError(this,
                                                                                     OracleUILQueueDesignerBase.ERR_SAVE_PROPCREATE,
                                                                                     msg));
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while creating queue propagation", 0, uilException);
                                }
                                break;
                            case System.Data.DataRowState.Modified:
                                try
                                {
                                    PropagationCollection propagations = m_queue.Propagations;
                                    // Existing propagations are looked up by quoted name, unlike
                                    // subscribers.
                                    Propagation prop = propagations[Utils.AddQuotes(proRow[Name].ToString())];
                                    if (prop != null)
                                    {
                                        if (!prop.IsInitialized)
                                            prop.Initialize();
                                        if (proRow[OracleUILAQPropagationPropertyNames.Duration] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.Duration].ToString().Length > 0)
                                            prop.Duration = (Int32)proRow[OracleUILAQPropagationPropertyNames.Duration];
                                        else
                                            prop.Duration = -1;
                                        if (proRow[OracleUILAQPropagationPropertyNames.NextTime] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.NextTime].ToString().Length > 0)
                                            prop.NextTime = (string)proRow[OracleUILAQPropagationPropertyNames.NextTime];
                                        else
                                            prop.NextTime = string.Empty;
                                        // An empty latency falls back to 60, the column default.
                                        if (proRow[OracleUILAQPropagationPropertyNames.Latency] != DBNull.Value && proRow[OracleUILAQPropagationPropertyNames.Latency].ToString().Length > 0)
                                            prop.Latency = (Int32)proRow[OracleUILAQPropagationPropertyNames.Latency];
                                        else
                                            prop.Latency = 60;
                                        
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(prop.GetAlterSQL(false,
                                                                                      OracleUILConn.AppendSchemaName));
                                        m_queue.AlterPropagation(prop, OracleUILConn.AppendSchemaName);
                                    }
                                }
                                catch (Exception uilException)
                                {
                                    OracleSVCDbg.WriteLine("Exception while altering queue propagation.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);
                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(uilException.Message, uilException);
                                    this.OnSaveError(eventArgs,
                                                     new OracleUILQueueDesignerError(this,
                                                                                     OracleUILQueueDesignerBase.ERR_SAVE_PROPALTER,
                                                                                     msg));
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Exception while altering queue propagation.", 0, uilException);
                                }
                                break;
                            case System.Data.DataRowState.Deleted:
                                //Propagations deleted.
                                try
                                {
                                    // The Original version supplies the name of a deleted row,
                                    // quoted for the lookup.
                                    Propagation prop = m_queue.Propagations[Utils.AddQuotes(proRow[Name, System.Data.DataRowVersion.Original].ToString())];
                                    if (prop != null)
                                    {
                                        if (!prop.IsInitialized)
                                            prop.Initialize();
                                        
                                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(prop.GetDropSQL(false,
                                                                                OracleUILConn.AppendSchemaName));
                                        // RemovePropagation runs the drop echoed just before.
                                        m_queue.RemovePropagation(prop, OracleUILConn.AppendSchemaName);
                                    }
                                }
                                catch (Exception uilException)
                                {
                                    OracleSVCDbg.WriteLine("Exception while droping queue propagation.");
                                    OracleSVCDbg.WriteStackTrace();
                                    OracleSVCDbg.WriteLine(uilException);
                                    string msg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(uilException.Message, uilException);
                                    this.OnSaveError(eventArgs,
                                                     new OracleUILQueueDesignerError(this,
                                                                                     OracleUILQueueDesignerBase.ERR_SAVE_PROPDROP,
                                                                                     msg));
                                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(msg);
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                             methodName, "Excpetion while dropping queue propagation", 0, uilException);
                                }
                                break;
                        }
                    }
                }

                // Count and do not notify when doing automated changes because
                // each time the dataset is updated, the dialog box gets rerendered.
                m_noNotify++;
                // With the queue now in the database the Create flags on the live rows are
                // cleared, so IsNew turns false and a later OnRefresh reloads from the database.
                this.DataSet.Tables[General].Rows[0][Create] = false;
                this.DataSet.Tables[QOptions].Rows[0][Create] = false;
                this.DataSet.Tables[QTable].Rows[0][Create] = false;
                m_noNotify--;

                // Cancel edits to all fields
                this.DataSet.AcceptChanges();
                // bSuccessful is set once every step above has run, even when single subscriber or
                // propagation rows reported errors.
                bSuccessful = true;

                // Caption and id are rebuilt from the live General row, so a later lookup by the
                // same name, owner and connection finds this document.
                this.UpdateCaption(ConnCtx, (string)m_drGen[Name], (string)m_drGen[Schema]);
                this.UpdateId();
            }
            finally
            {
                // Nothing is written for the early no-changes exit.
                if (done)
                {
                    if (bSuccessful)
                    {
                        base.WriteToOutputWindow(OracleRESStr.MsgDone, "0", "0");
                    }
                    else
                    {
                        OracleUILDocDataError firstError = null;
                        // firstError ends up as the last error in the list whose Continue is
                        // false, since the loop does not stop at the first match.
                        foreach (OracleUILDocDataError error in eventArgs.Errors)
                        {
                            if (error.Continue == false)
                            {
                                firstError = error;
                            }
                        }
                        // The failure line is followed by the chosen error text when one was
                        // found.
                        base.WriteToOutputWindow(OracleRESStr.MsgFailed, 1, "0");
                        if (firstError != null)
                        {
                            String myString = firstError.Text;
                            base.WriteToOutputWindow(myString);
                        }
                    }

                    // The footer closes the block of output that started with the header written
                    // earlier in the save.
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();//writes a new line and the line seperator "-----"
                    
                    if (bSuccessful == true)
                    {
                        try
                        {
                            // After a successful save the document is refreshed from the database;
                            // an exception here is only logged, and the save still counts as done.
                            this.Refresh(true);
                        }
                        catch (Exception eRefresh)
                        {
                            OracleSVCDbg.WriteLine("Exception during Refresh after Save.");
                            OracleSVCDbg.WriteStackTrace();
                            OracleSVCDbg.WriteLine(eRefresh);
                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                     methodName,
                                                     "Exception during refresh after save",
                                                     0,
                                                     eRefresh);
                        }
                    }
                }

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT,
                                         methodName, "End saving changes", 0, null);

                // Restore the previous cursor
                Cursor.Current = prevCursor;
            }
        }

        /// <summary>
        /// Save queue table properties to OmoQueueTable object.
        /// </summary>
        /// <param name="qGenRow">queue general properties</param>
        /// <param name="qTableRow">queue table options properties</param>
        /// <param name="qt">typeof OmoQueueTable object</param>
        /// <param name="qtName">queue table name</param>
        private void SaveQueueTableProperties(DataRow qGenRow, DataRow qTableRow, QueueTable qt, String qtName)
        {
            // Owner and name are wrapped in double quotes, so schema HR and name QT1 become "HR"
            // and "QT1" with the quote characters included, which keeps identifiers exactly as
            // typed.
            qt.OwnerSchemaName = string.Format(CultureInfo.InvariantCulture, "\"{0}\"", (string)qGenRow[Schema]);
            qt.Name = string.Format(CultureInfo.InvariantCulture, "\"{0}\"", qtName);
            // IsSimple alone decides the payload: true copies the selected payload type, false
            // forces a user-defined type built from owner and type name.
            if ((bool)qGenRow[IsSimple])
            {
                qt.PayloadType = (QueuePayloadType)qGenRow[PayloadType];
            }
            else
            {
                qt.PayloadType = OracleMgd.PAYLOAD_UDT;
                
                // NOTE: PayloadType as need to be fullyque qualified. Just passing the Name fails, but passing OWNER.NAME works.
                qt.PayloadUDTType = OracleUIVHelper.FormatIdentifier(
                                        (string)qGenRow[PayloadUDTTypeOwner],
                                        (string)qGenRow[PayloadUDTType]);
            }

            // The enum columns are cast straight back to their Omo types, which works because the
            // columns were declared with those types.
            qt.MessageGrouping = (QTMessageGrouping)qTableRow[MsgGrouping];
            qt.SortList = (QTSortList)qTableRow[SortList];
            qt.Compatible = (QTCompatible)qTableRow[Compatible];
            qt.Comment = (string)qTableRow[Comments];
        }

        /// <summary>
        ///Save queue properties to OmoQueue object.
        /// </summary>
        /// <param name="qGenRow">queue general properties</param>
        /// <param name="qOptionRow">queue options properties</param>
        /// <param name="qTable">queue table general properties</param>
        /// <param name="qName">queue name</param>
        /// <param name="qtName">queue table name</param>
        /// <param name="q">typeof OmoQueue object</param>
        private void SaveQueueProperties(DataRow qGenRow, DataRow qOptionRow,
                                         DataRow qTable, string qName, 
                                         string qtName, Queue q)
        {
            // Owner, queue name and queue table name are all wrapped in double quotes, as in
            // SaveQueueTableProperties.
            q.OwnerSchemaName = string.Format(CultureInfo.InvariantCulture,
                                                "\"{0}\"", (string)qGenRow[Schema]);
            q.Name = string.Format(CultureInfo.InvariantCulture,
                                    "\"{0}\"", qName);
            q.QueueTableName = string.Format(CultureInfo.InvariantCulture,
                                                "\"{0}\"", qtName);
            q.QueueType = (QType)qGenRow[QType];

            // A negative retention means unlimited and becomes PositiveInfinity; other values are
            // rounded through float, so 0.1 is stored as 0.100000001490116.
            double retTimeVal = (double)qOptionRow[RetentionTime];
            if (retTimeVal < 0)
                q.RetentionTime = Double.PositiveInfinity;
            else
                q.RetentionTime = (double)(float)retTimeVal;
            q.RetryDelay = (double)qOptionRow[RetryDelay];
            q.MaxRetries = (double)qOptionRow[MaxRetries];

            // The comment is copied as is, because the options row never holds a null comment.
            q.Comment = (string)qOptionRow[Comments];
        }

        /// <summary>
        /// Refresh the views with Connection and SelectedItem objects
        /// </summary>
        private void RefreshViews()
        {
            // Every view of this document of the designer view type is told to redraw from the
            // current rows.
            IList uivElts = GetDocViews(typeof(OracleUIVQueueDesigner));
            foreach (OracleUIVQueueDesigner uivElt in uivElts)
            {
                uivElt.Refresh();
            }
        }

        /// <summary>
        /// Generate a unique QUEUE - name to use for an Unique Name Provider
        /// </summary>
        /// <param name="connCtx">this defines the database this is for</param>
        /// <param name="ownerSchema">this defines the schema owning it</param>
        /// <param name="typeID">ignored</param>
        /// <returns>An unused Queue name</returns>
        static private string GenerateUniqueQueueName(OracleUILConnCtx connCtx, string ownerSchema, string typeID)
        {
            // Names start from the QUEUE base; the typeID argument is not read.
            string uniqueTableName = QUEUE;
            OracleUILQueueDesigner docElt = null;
            // Sets the wait cursor and leaves it; Launch restores the earlier cursor in its
            // finally block.
            Cursor.Current = Cursors.WaitCursor;

            int i = 1;
            while (true)
            {
                // The helper is given index i and reports through out i the index it settled on;
                // the candidate is then checked against open designer documents, since a name
                // unused in the database may still belong to an unsaved create-mode document.
                uniqueTableName = OracleUILHelper.GetUniqueObjectName(QUEUE,
                                                                          connCtx.OwnerSchemaName,
                                                                          connCtx.UILConn, i, out i);
                string idForDoc = OracleUILQueueDesigner.GetDocId(
                                                    uniqueTableName,
                                                    connCtx.OwnerSchemaName,
                                                    TypeIDForDoc, connCtx.UILConn.Id);
                docElt = (OracleUILQueueDesigner)OracleUILGlobal.GetDoc(idForDoc);

                if (docElt == null)
                {
                    break;
                }
                // Moving past the reported index makes the next call try a later name; the loop
                // ends only once no open document has the candidate's id.
                i++;
            }
            return uniqueTableName;
        }
        
        /// <summary>
        /// Generate a unique QUEUETABLE - name to use for an Unique Name Provider
        /// </summary>
        /// <param name="connCtx">this defines the database this is for</param>
        /// <param name="ownerSchema">this defines the schema owning it</param>
        /// <returns>An unused Queue Table name</returns>
        private string GenerateUniqueQueueTableName(OracleUILConnCtx connCtx, string ownerSchema)
        {
            // Sets the wait cursor without restoring it, like GenerateUniqueQueueName.
            Cursor.Current = Cursors.WaitCursor;

            int i = 1;
            // Unlike the queue name, this name is taken from a single helper call and is not
            // checked against open documents.
            string uniqueTableName = OracleUILHelper.GetUniqueObjectName(QUEUETABLE,
                                                                     connCtx.OwnerSchemaName,
                                                                     connCtx.UILConn, i, out i);
            return uniqueTableName;
        }

        /// <summary>
        /// This method resets the flag that causes the Queue Designer to refresh when navigated back to
        /// Table Options Page from tables page.
        /// </summary>
        /// <param name="value"></param>
        public void ResetAddQTableNodeInfoInDataSet(bool value)
        {
            m_noNotify++;
            // The flag is changed with the counter raised, marking it as an automated change.
            this.DataSet.Tables[QTable].Rows[0][AddQTableNode] = value;
            // AcceptChanges afterwards covers the whole DataSet, so any other pending edits also
            // stop counting as changes.
            m_noNotify--;

            // Cancel edits to all fields
            this.DataSet.AcceptChanges();
        }

        /// <summary>
        /// Reloads the queue from the database, then looks its queue table up again; a failure in
        /// either step is logged and rethrown to the caller.
        /// </summary>
        public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
        {
            try
            {
                // Only a queue that already exists unchanged in the database is refreshed; a
                // create-mode queue is skipped.
                if ((null != m_queue) &&
                    (m_queue.State == ObjectState.Unchanged))
                {
                    if (!m_queue.IsInitialized)
                        m_queue.Initialize();
                    m_queue.Refresh();
                }
            }
            catch (Exception uilException)
            {
                OracleSVCDbg.WriteLine(uilException);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                         string.Format(CultureInfo.InvariantCulture,
                                             "OracleUILQueueDesigner.OnRefreshDBObject for queue designer: {0}",
                                             this.Caption),
                                         string.Format(CultureInfo.InvariantCulture,
                                             "Exception when refreshing queue object: {0}.{1}",
                                             m_queue.OwnerSchemaName, m_queue.Name),
                                         0,
                                         uilException);

                // Rethrowing passes the failure on to the code that called this method, so the
                // queue-table step does not run.
                throw uilException;
            }

            try
            {
                // The queue table is looked up afresh by the queue's table name and owner, so
                // m_queueTable is replaced even if it pointed at m_newQueueTable; a null result
                // skips the refresh.
                m_queueTable = ConnCtx.GetQueueTable(
                    m_queue.QueueTableName,
                    m_queue.OwnerSchemaName);
                if ((null != m_queueTable) &&
                    (m_queueTable.State == ObjectState.Unchanged))
                {
                    if (!m_queueTable.IsInitialized)
                        m_queueTable.Initialize();
                    m_queueTable.Refresh();
                }
            }
            catch (Exception uException)
            {
                OracleSVCDbg.WriteLine(uException);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                         string.Format(CultureInfo.InvariantCulture,
                                             "OracleUILQueueDesigner.OnRefreshDBObject for queue designer: {0}",
                                             this.Caption),
                                         string.Format(CultureInfo.InvariantCulture,
                                             "Exception when refreshing queue table object: {0}.{1}",
                                             m_queueTable.OwnerSchemaName, m_queueTable.Name),
                                         0,
                                         uException);

                // A queue-table failure is rethrown after logging, just like the queue failure
                // above.
                throw uException;
            }
        }
    }
}
