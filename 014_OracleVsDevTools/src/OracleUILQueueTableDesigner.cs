/*
 * Backs a Visual Studio designer document that creates or edits one Oracle queue table. It keeps
 * the editable state in three single-row DataTables: general settings, queue options and storage
 * options. Launch either brings forward a designer already open for the same document id or builds
 * a new one and its view. OnRefresh reloads those rows from the QueueTable object. OnSave, and
 * OnCreateSqlStmt for a script only, copy the rows back into that object to create it or, for an
 * existing table, to alter its comment. The Create flag in each row separates an unsaved new table
 * from an existing one, and AcceptChanges after each load makes the loaded values the baseline for
 * change detection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;
using Oracle.Management.Omo;
using Oracle.DataAccess.Types;

namespace Oracle.VsDevTools
{
	public class OracleUILQueueTableDesigner : OracleUILQueueDesignerBase
	{
		/// <summary>
		/// Base name handed to the unique-name generator when a new queue table needs a default
		/// name.
		/// </summary>
		private const string QUEUETABLE = "QUEUETABLE";			
		/// <summary>
		/// Unit codes stored in the extent-unit columns. An empty string maps to blocks, "K" to
		/// kilobytes, and any other non-null text to megabytes.
		/// </summary>
		private const string ExtUnitKilobyte = "K";
		private const string ExtUnitMegabyte = "M";
		/// <summary>
		/// The QueueTable object the rows are loaded from and written back to. It is replaced when
		/// a table that has vanished from the schema is recreated.
		/// </summary>
		private QueueTable m_queueTable;
		
		/// <summary>
		/// The three single-row tables and their rows. Each is re-fetched after DataSet.Clear in
		/// OnRefresh, because the old rows are discarded there.
		/// </summary>
		private DataTable m_dtGen;
		private DataTable m_dtQTable;
		private DataTable m_dtQStoTable;
		
		private DataRow m_drGen;
		private DataRow m_drQTable;
		private DataRow m_drQStoTable;

		public const string TypeIDForDoc = "QueueTable";

		/// <summary>
		/// Counter raised around changes the designer makes to its own rows and lowered afterwards.
		/// Its current value is exposed through NoNotify.
		/// </summary>
		private int m_noNotify = 0;
		/// <summary>
		/// Holds the options page and the storage page, both built over this designer in the
		/// constructor.
		/// </summary>
		private ArrayList m_uilTabPages;

//---------------------------------------------
		public static OracleUILQueueTableDesigner Launch(OracleUILConnCtx connCtx, bool create, QueueTable queueTable, string ownerSchema)
		{
			// Same as the overload below, with no event connector attached.
			return Launch(connCtx, create, queueTable, ownerSchema, null);
		}

		/// <summary>
		/// Returns the designer for the queue table, or null when the connection cannot be opened,
		/// the first refresh fails fatally or any other exception occurs. For an existing table it
		/// first looks up an open designer by document id and, if one has a view, shows that view
		/// and returns it. Otherwise it builds a new document and view. The finally block restores
		/// the cursor, which GenerateUniqueQueueTableName may have switched to a wait cursor.
		/// </summary>
		public static OracleUILQueueTableDesigner Launch(OracleUILConnCtx connCtx, bool create, QueueTable queueTable, string ownerSchema, Object eh)
		{
			OracleUILQueueTableDesigner tableDesigner = null;
			OracleUIVQueueTableDesigner tV = null;
			Cursor curr = Cursor.Current;

			string callStack = "OracleUILQueueTableDesigner.Launch";
			string queueTableName = string.Empty;
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, callStack, "Begin Launching Queue Table Designer", 0, null);
			
			try
			{
				// Open Database
				try
				{
					connCtx.UILConn.Open();
				}
				catch (Exception e)
				{
					OracleSVCDbg.WriteLine(e);
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callStack, "Exception when trying to open connection", 0, e);
					// A connection failure is logged only. No message box is shown on this path,
					// unlike the outer catch.
					return null;
				}

				// Only existing tables can already be open, since their document id comes from the
				// real name. A new table instead gets a generated name that no open designer uses.
				if (create == false)
				{
					// Check availibility
					string docID = OracleUILDocDataBase.GetDocId(queueTable.Name, ownerSchema, TypeIDForDoc, connCtx.UILConn.Id);
					tableDesigner = (OracleUILQueueTableDesigner) OracleUILGlobal.GetDoc(docID);
					if(tableDesigner != null)
					{
						// A document without any designer view falls through and is replaced by a
						// newly built one.
						IList documentViews = tableDesigner.GetDocViews(typeof(OracleUIVQueueTableDesigner));
						if (documentViews.Count > 0)
						{
							tV = (OracleUIVQueueTableDesigner) documentViews[0];
							tV.VSGDocView.SetVisible(true, true);
							return tableDesigner;
						}
					}

					queueTableName = queueTable.Name;
				}
				else
					queueTableName = GenerateUniqueQueueTableName(connCtx, ownerSchema, TypeIDForDoc);
					
				// Create document data
				tableDesigner = new OracleUILQueueTableDesigner(connCtx, queueTableName, ownerSchema, queueTable);
				if(null != eh)
					(eh as Oracle.VsDevTools.DDEX_Interface.IOracleProviderDocumentDataEventConnector).AttachEventHandler(tableDesigner, 64);
				tV = new OracleUIVQueueTableDesigner(tableDesigner); //This will open a new window

				if(!create)
				{
					// The first load for an existing table happens here, after the view exists. If
					// the load fails fatally, the half-built view is closed without saving.
					OracleUILDocDataRefreshEventArgs refreshEventArgs = tableDesigner.Refresh(true);
					if (refreshEventArgs.WasFatalError)
					{
						tV.VSGDocView.Close(false, false);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callStack, string.Format("Error when refreshing Queue Table Designer for Queue Table: {0}.{1}", ownerSchema, queueTableName), 0, refreshEventArgs.LastError.Exception);
						return null;
					}
				}

				// New tables skip the refresh because OnRefresh would only redraw the views of an
				// unsaved table.
				tV.VSGDocView.SetVisible(true, true);
			}
			catch (Exception e)
			{
				string excMsg = excMsg = e.Message;
				// Formats the resource text with the exception message and shows it as a critical
				// message box before returning null.
				string msg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCouldNotLaunchTableDesigner), excMsg);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callStack, string.Format("Exception when Launching Queue Table Designer for Queue Table: {0}.{1}", ownerSchema, queueTableName), 0, e);
				OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, msg, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
				return null;
			}
			finally
			{
				Cursor.Current = curr;
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, callStack, string.Format("End Launching Queue Table Designer for Queue Table: {0}.{1}", ownerSchema, queueTableName), 0, null);
			}
			return tableDesigner;
		}

		/// <summary>
		/// Passing a null queueTable means create mode: a fresh QueueTable is built under the
		/// connection's schema with a quoted owner and the given name. Otherwise the supplied
		/// object is used as is. Each of the three tables gets exactly one row, and AcceptChanges
		/// then turns these initial values into the Original row version that GetChangedColumns
		/// compares against.
		/// </summary>
		private OracleUILQueueTableDesigner(OracleUILConnCtx connCtx, string queueTableName, string ownerSchema,
			QueueTable queueTable): base(connCtx)
		{
			this.HelpKeywords = new string[] 
				{
					"Oracle.ODT.VSDevTools.QueueTable_Dialog_Box"
				};

			bool create = false;
			if (queueTable == null)
			{
				create = true;
				m_queueTable = new QueueTable(connCtx.OmoSchema);
				m_queueTable.OwnerSchemaName = Utils.AddQuotes(ownerSchema); 
				m_queueTable.Name = queueTableName;
			}
			else
			{
				create = false;
				m_queueTable = queueTable;
			}					

			// Create general properties table
			m_dtGen = DataSet.Tables.Add(General);
			m_dtGen.Columns.Add(Name, typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add(Schema, typeof(string)).DefaultValue = string.Empty;
			// IsSimple and IsComplex are kept as opposite flags. SaveQueueTableProperties reads
			// only IsSimple to decide between a plain payload and a user-defined object type.
			m_dtGen.Columns.Add(IsSimple, typeof(bool)).DefaultValue = true;
			m_dtGen.Columns.Add(IsComplex, typeof(bool)).DefaultValue = false;
			m_dtGen.Columns.Add(PayloadType, typeof(QueuePayloadType)).DefaultValue = QueuePayloadType.Raw;
			m_dtGen.Columns.Add(PayloadUDTTypeOwner, typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add(PayloadUDTType, typeof(string)).DefaultValue = string.Empty;

			m_dtGen.Columns.Add(Create, typeof(bool)).DefaultValue = false;

			// Add only one row
			m_dtGen = DataSet.Tables[General];
			m_drGen = m_dtGen.NewRow();
			m_dtGen.Rows.Add(m_drGen);

			m_drGen[Name] = queueTableName;
			m_drGen[Schema] = ownerSchema;
			m_drGen[Create] = create;

			// The combo binds the owner and type columns together. Its first entry, if any,
			// becomes the default user-defined payload type; with no entries both columns stay
			// empty.
			OracleUIVConComboBox cb1 = new OracleUIVConComboBox(new ComboBox(), new String[] {PayloadUDTTypeOwner, PayloadUDTType});
			cb1.Options = OracleUIVConOptions.DisallowNull | OracleUIVConOptions.AllowDupTexts | OracleUIVConOptions.MaintainNamesToValues;
			PopulatePayloadTypesInCombo(cb1);

			if ((cb1.ItemValues != null) && (cb1.ItemValues.Count > 0))
			{
				// Each item value is a two-element array of owner then type name.
				object[] objArray = (object[]) cb1.ItemValues[0];
				m_drGen[PayloadUDTTypeOwner] = objArray[0];
				m_drGen[PayloadUDTType] = objArray[1];
			}
			else
			{
				m_drGen[PayloadUDTTypeOwner] = string.Empty;
				m_drGen[PayloadUDTType] = string.Empty;
			}

			// Create QTable Table
			m_dtQTable = DataSet.Tables.Add(QTable);

			m_dtQTable.Columns.Add(MsgGrouping, typeof(QTMessageGrouping)).DefaultValue = QTMessageGrouping.None;
			m_dtQTable.Columns.Add(SortList, typeof(QTSortList)).DefaultValue = QTSortList.PriorityandEnqTime;
			m_dtQTable.Columns.Add(Compatible, typeof(QTCompatible)).DefaultValue = QTCompatible.Ver10;
			m_dtQTable.Columns.Add(MultiConsumer, typeof(bool)).DefaultValue = true;
			m_dtQTable.Columns.Add(Secure, typeof(bool)).DefaultValue = true;
			m_dtQTable.Columns.Add(Comments, typeof(string)).DefaultValue = string.Empty;

			m_dtQTable.Columns.Add(Create, typeof(bool)).DefaultValue = false;

			// storeQueueDesigner is to determine whether this class is instantiated by create
			//  Queue designer or not.  If no this class is called by create queue designer,
			//  we should perform Queue Table creation in the create queue phase.  Otherwise,
			//  we should save the future user modification.
			m_dtQTable.Columns.Add(IsQueueDesigner, typeof(bool)).DefaultValue = false;

			m_dtQTable.Columns.Add(IsNewQTable, typeof(bool)).DefaultValue = false;

			m_dtQTable = DataSet.Tables[QTable];
			m_drQTable = m_dtQTable.NewRow();
			m_drQTable[Create] = create;
			// IsNewQTable starts equal to the create flag. OnRefresh carries it over across
			// DataSet.Clear, and OnSave sets it true after a create and false after an alter.
			m_drQTable[IsNewQTable] = create;
			m_dtQTable.Rows.Add(m_drQTable);

			// Other default value
			if (create)
			{
				// A new table defaults to Ver10 compatibility on servers newer than Ver9R2 and to
				// Ver081 otherwise. Existing tables take the value stored on the table during
				// refresh.
				if (this.ConnCtx.UILConn.OmoConn.DBVersion > DatabaseVersion.Ver9R2)
					m_drQTable[Compatible] = QTCompatible.Ver10;
				else
					m_drQTable[Compatible] = QTCompatible.Ver081;
			}

			// Create QTableStorageOptions Table
			m_dtQStoTable = DataSet.Tables.Add(QTableStorageOptions);

			// Storage columns start as DBNull, meaning "not specified".
			// SaveQueueTableStorageProperty maps DBNull to the value of a newly constructed
			// StorageClause.
			m_dtQStoTable.Columns.Add(Tablespace, typeof(string)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(PctFree, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(PctUsed, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(InitTrans, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(MaxTrans, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(InitExt, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(InitExtUnit, typeof(string)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(NextExt, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(NextExtUnit, typeof(string)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(MinExt, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(MaxExt, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(PctInc, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(FreeLists, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			m_dtQStoTable.Columns.Add(FreeListGroups, typeof(OracleDecimal)).DefaultValue = DBNull.Value;
			// BufferPool is the one storage column with a real default. For new tables
			// SaveQueueTableStorageProperty treats Default like "not specified".
			m_dtQStoTable.Columns.Add(BufferPool, typeof(BufferPool)).DefaultValue = Oracle.Management.Omo.BufferPool.Default;
			m_dtQStoTable.Columns.Add(Logging, typeof(bool)).DefaultValue = DBNull.Value;

			// The column default is true, but the row's value is overwritten with the actual
			// create flag below.
			m_dtQStoTable.Columns.Add(Create, typeof(bool)).DefaultValue = true;

			m_dtQStoTable = DataSet.Tables[QTableStorageOptions];
			m_drQStoTable = m_dtQStoTable.NewRow();
			m_drQStoTable[Create] = create;
			m_dtQStoTable.Rows.Add(m_drQStoTable);

			// UpdateId reads Name and Schema from the general row, so it must run after that row
			// is filled.
			DataSet.AcceptChanges();
			UpdateId();
			UpdateCaption(connCtx, queueTableName, ownerSchema);
			UpdateNodePath();

			// Tab pages
			m_uilTabPages = new ArrayList(2);
			m_uilTabPages.Add(new OracleUILQueueTableOptionsPage(this));
			m_uilTabPages.Add(new OracleUILQueueTableStoragePage(this));
		}

		//-------------------------
		protected override void Dispose(bool disposing)
		{
			// Repeated Dispose calls return early. Otherwise the table and row references are
			// dropped before base disposal runs.
			if (IsDisposed)
				return;

			m_dtGen = null;
			m_dtQTable = null;
			m_dtQStoTable = null;

			m_drGen = null;
			m_drQTable = null;
			m_drQStoTable = null;

			base.Dispose(disposing);
		}

		//--------------My Own Method-----------
		public int NoNotify
		{
			get
			{
				return m_noNotify;
			}
		}

		#region overriden properties
		//---------Property-----------
		public override DataSet DataSet
		{
			get
			{
				return base.DataSet;
			}
		}
              
		public ArrayList UILTabPages
		{
			get
			{
				return m_uilTabPages;
			}
		}

		/// <summary>
		/// Maps IsNew to the Create flag of the general row. After disposal, when the row reference
		/// is null, it reads false and ignores writes.
		/// </summary>
		public override bool IsNew
		{
			get
			{
				if (m_drGen == null)
					return false;

				return (bool) m_drGen[Create];
			}
			set
			{
				if (m_drGen == null)
					return;

				m_drGen[Create] = value;
			}
		}

		public override OracleUILObjectType ObjectType
		{
			get
			{
				return OracleUILObjectType.QueueTable;
			}
		}
		#endregion

		//-------------OnEvents---------------------
		private void UpdateId()
		{
			// The document id is built from the name and schema currently in the general row plus
			// the connection id, the same inputs Launch and OnSave use to find open designers.
			// OnSave calls this again after a successful save so the id follows any renaming.
			Id = OracleUILDocDataBase.GetDocId((string) m_drGen[Name], (string) m_drGen[Schema], 
				TypeIDForDoc, this.ConnCtx.UILConn.Id);
			m_objectNameUsedInIDCaption = (string)m_drGen[Name];
			m_ownerSchemaNameUsedInIDCaption = (string)m_drGen[Schema];
		}

		private void UpdateCaption(OracleUILConnCtx connCtx, string queueTableName, string ownerSchema)
		{
			Caption = string.Format (@"ORACLE://{0}/{1}/{2}/{3}", 
				new object[] { 
									connCtx.UILConn.Name,
									OracleSVCRes.GetString(OracleRESStr.NodeTypeQueueTable), 
									ownerSchema,
									queueTableName
				});
		}

		private void UpdateNodePath()
		{
			NodePath = null;
		}

		//--------------Generate UI default data
		/// <summary>
		/// Generate unique queue table name.
		/// </summary>
		private static string GenerateUniqueQueueTableName(OracleUILConnCtx connCtx, string ownerSchema, string typeID)
		{
			int next = 1;
			string newQueueTableName = QUEUETABLE;
			OracleUILQueueTableDesigner doc = null;
			Cursor.Current = Cursors.WaitCursor;

			while(true)
			{
				newQueueTableName = OracleUILHelper.GetUniqueObjectName(QUEUETABLE, connCtx.OwnerSchemaName, connCtx.UILConn, next, out next); 
				string docID = OracleUILDocDataBase.GetDocId(newQueueTableName, connCtx.OwnerSchemaName, TypeIDForDoc, connCtx.UILConn.Id);
                doc = (OracleUILQueueTableDesigner) OracleUILGlobal.GetDoc(docID);
				if(doc == null)
					break;
				next++;
			}
			return newQueueTableName;
		}
               
		/// <summary>
		/// Redraws every designer view attached to this document without touching the database.
		/// </summary>
		private void RefreshViews()
		{
			IList documentViews = GetDocViews(typeof (OracleUIVQueueTableDesigner));
			foreach(OracleUIVQueueTableDesigner tV in documentViews)
					tV.Refresh();
		}
		
		/// <summary>
		/// Refresh: Clear content of all tables in data set and reload information from database
		/// </summary>
		
		protected override void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
		{
			// A new, unsaved table has nothing in the database to reload, so only the views are
			// redrawn.
			if ((bool) m_drGen[Create] == true)
			{
				RefreshViews();
				return;
			}
			
			try
			{
				ConnCtx.UILConn.Open();
			}
			catch(Exception e)
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, string.Format("OracleUILQueueTableDesigner.OnRefresh for queue designer: {0}", this.Caption), "Exception when refreshing queue table designer" , 0, e);
				// A connection failure is reported with error code 2, and the existing rows are
				// left untouched.
				OnRefreshError(eventArgs, new OracleUILDocDataError(this, 2, 
					OracleSVCRes.GetString(OracleRESStr.MsgConnectionError),
					string.Empty,
					false, e, false));
				return;
			}

			Cursor curr = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// RefreshDBObject runs first, so the QueueTable object holds fresh database values
				// before the rows are rebuilt from it. If it throws, the error is reported with
				// code 1 and the rows are kept.
				RefreshDBObject(eventArgs);
			}
			catch(Exception e)
			{
				OracleSVCDbg.WriteLine(e);				
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, string.Format("OracleUILQueueTableDesigner.OnRefresh for queue table designer: {0}", this.Caption), "Exception when refreshing queue table designer" , 0, e);
				OnRefreshError(eventArgs, new OracleUILDocDataError(this, 1, e.Message, 
					string.Empty, false, e, false));
				return;
			}
			finally
			{
				Cursor.Current = curr;
			}

			// Clear all, then fill the data
			m_noNotify++;
			DataSet.BeginInit();
			try
			{
				m_dtQTable = DataSet.Tables[QTable];
				// IsNewQTable is read before Clear wipes the row, so that flag survives the
				// reload.
				bool isNewQTable = (Convert.ToBoolean(m_dtQTable.Rows[0][IsNewQTable]));
				DataSet.Clear();

				// Fill DataSet
				// For general
				m_dtGen = DataSet.Tables[General];
				m_drGen = m_dtGen.NewRow();
				m_dtGen.Rows.Add(m_drGen);
				m_drGen[Name] = m_queueTable.Name;
				m_drGen[Schema] = m_queueTable.OwnerSchemaName;
				m_drGen[PayloadType] = m_queueTable.PayloadType;

				string payloadUDTOwner = string.Empty;
				string payloadUDTName = string.Empty;
				// Only an Object payload has a user-defined type. Its qualified name is split into
				// owner and type name; every other payload type leaves both columns empty.
				if (m_queueTable.PayloadType == QueuePayloadType.Object)
				{
					m_drGen[IsSimple] = false;
					m_drGen[IsComplex] = true;
					Utils.ExtractOwnerAndName(m_queueTable.PayloadUDTType, ref payloadUDTOwner, ref payloadUDTName);
				}
				else
				{
					m_drGen[IsSimple] = true;
					m_drGen[IsComplex] = false;
				}
				
				m_drGen[PayloadUDTTypeOwner] = payloadUDTOwner;
				m_drGen[PayloadUDTType] = payloadUDTName;
				m_drGen[Create] = false;
			
				// For Queue Table
				m_drQTable = m_dtQTable.NewRow();
				m_dtQTable.Rows.Add(m_drQTable);
				m_drQTable[MsgGrouping] = m_queueTable.MessageGrouping;
				m_drQTable[SortList] = m_queueTable.SortList;
				m_drQTable[Compatible] = m_queueTable.Compatible;
				m_drQTable[MultiConsumer] = m_queueTable.IsMultiConsumer;
				m_drQTable[Secure] = m_queueTable.IsSecure;
				// A null comment becomes an empty string, because SaveQueueTableProperties later
				// casts this column to string.
				m_drQTable[Comments] = (m_queueTable.Comment == null) ? string.Empty : m_queueTable.Comment;


				m_drQTable[Create] = false;

				// storeQueueDesigner is to determine whether this class is instantiated by create
				//  Queue designer or not.  If no this class is called by create queue designer,
				//  we should perform Queue Table creation in the create queue phase.  Otherwise,
				//  we should save the future user modification.
				m_drQTable[IsQueueDesigner] = false;

                // IsNewQTable is a merely a flag to handle differences between a new table and an
				//   existing table.
				m_drQTable[IsNewQTable] = isNewQTable;

				// For Queue Table storage option
				m_dtQStoTable = DataSet.Tables[QTableStorageOptions];
				m_drQStoTable = m_dtQStoTable.NewRow();
				m_dtQStoTable.Rows.Add(m_drQStoTable);
				m_drQStoTable[Tablespace] = m_queueTable.TableSpaceName;
				// Storage values equal to the shared default sentinel are shown as DBNull, the
				// "not specified" state. For example, a PercentFree equal to
				// OracleDecimalDefaultStorageVal becomes DBNull, while any other value is kept.
				m_drQStoTable[PctFree] = ReturnZIfXEqualsY(m_queueTable.StorageClause.PercentFree, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);
				m_drQStoTable[PctUsed] = ReturnZIfXEqualsY(m_queueTable.StorageClause.PercentUsed, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);

				m_drQStoTable[InitExt] = ReturnZIfXEqualsY(m_queueTable.StorageClause.PhysicalAttributes.InitialExtent, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);
				// Unit columns are loaded as empty text, which SaveQueueTableStorageProperty reads
				// as blocks when an extent value is present.
				m_drQStoTable[InitExtUnit] = string.Empty;
				m_drQStoTable[NextExt] = ReturnZIfXEqualsY(m_queueTable.StorageClause.PhysicalAttributes.NextExtent, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);
				m_drQStoTable[NextExtUnit] = string.Empty;
				m_drQStoTable[MinExt] = ReturnZIfXEqualsY(m_queueTable.StorageClause.PhysicalAttributes.MinimumExtents, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);
				// An unlimited maximum is stored as OracleDecimal.MaxValue.
				// SaveQueueTableStorageProperty turns that same value back into
				// UnlimitedMaximumExtents.
				if (m_queueTable.StorageClause.PhysicalAttributes.UnlimitedMaximumExtents)
					m_drQStoTable[MaxExt] = OracleDecimal.MaxValue;
				else
					m_drQStoTable[MaxExt] = ReturnZIfXEqualsY(m_queueTable.StorageClause.PhysicalAttributes.MaximumExtents, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);

				m_drQStoTable[InitTrans] = ReturnZIfXEqualsY(m_queueTable.StorageClause.InitialTransactions, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);
				m_drQStoTable[MaxTrans] = ReturnZIfXEqualsY(m_queueTable.StorageClause.MaxTransactions, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);
				m_drQStoTable[PctInc] = ReturnZIfXEqualsY(m_queueTable.StorageClause.PhysicalAttributes.PercentIncrease, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);
				m_drQStoTable[FreeLists] = ReturnZIfXEqualsY(m_queueTable.StorageClause.FreeLists, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);
				m_drQStoTable[FreeListGroups] = ReturnZIfXEqualsY(m_queueTable.StorageClause.FreeListGroups, OracleUILTabDesDocData.OracleDecimalDefaultStorageVal, DBNull.Value);

				m_drQStoTable[BufferPool] = m_queueTable.StorageClause.BufferPool;

				m_drQStoTable[Logging] = m_queueTable.StorageClause.PhysicalAttributes.Logging;
				m_drQStoTable[Create] = false;
			}		
			finally
			{
				DataSet.EndInit();
				DataSet.AcceptChanges();
				m_noNotify--;
			}
		}

		/// <summary>
		/// Returns z when x and y are the same reference or x.Equals(y) is true, and returns x
		/// otherwise. Two nulls count as equal and give z; a null x with a non-null y returns null.
		/// </summary>
		private object ReturnZIfXEqualsY(object x, object y, object z)
		{
			if (
				((x == y) || ((x != null) && (y != null) && (x.Equals(y)))))
				return z;
			else
				return x;
		}

		/**** OnSave ****/
		protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
		{
			string callStack = string.Format("OracleUILQueueTableDesigner.OnSave {0}", this.Caption);
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, callStack, "Begin saving changes", 0, null);
			      
			// Check whether document already existed 
			string viewCaption = string.Empty;
			// Passes this designer as the one to exclude, so that only a different designer
			// holding the same target name and schema blocks the save.
			if (OracleUILHelper.IsDesignerOpen(OracleUILDocDataBase.GetDocId(m_drGen[Name] as string, m_drGen[Schema] as string, TypeIDForDoc, this.ConnCtx.UILConn.Id), out viewCaption, this))
			{
				OnSaveError(eventArgs, new OracleUILQueueTableDesignerError(this, 1, viewCaption, null, false, null, false));
				return;
			}

			// Open Database
			try
			{
				ConnCtx.UILConn.Open();
			}
			catch (Exception excp)
			{
				OracleSVCDbg.WriteLine(excp.Message);
				OnSaveError(eventArgs, new OracleUILQueueTableDesignerError(this, 2, string.Format(OracleSVCRes.GetString(
					OracleRESStr.MsgErrorSaving), OracleSVCRes.GetString(OracleRESStr.MsgConnectionError)), null, false, excp, true));
				return;
			}

			bool saveSuccess = false;
			bool needToClose = true;

			Cursor curr = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				// alterQT is true only when the object is known to exist in the database.
				bool alterQT = ((m_queueTable != null) && (m_queueTable.State == ObjectState.Existing));
				if (alterQT && !IsDirty)
				{
					// Nothing to save for an unchanged existing table. needToClose=false makes the
					// finally block skip the output-window summary and refresh, but it still logs
					// the method exit and restores the cursor.
					needToClose = false;
					return;
				}

				//Accept all change before verifying change
				// to avoid strange exception during GetChangedColumns
				m_dtGen.Rows[0].EndEdit();
				m_dtQTable.Rows[0].EndEdit();
				m_dtQStoTable.Rows[0].EndEdit();

				//Copy dataSet table structure, and its data to local variable
				DataSet tempDataSet = DataSet.Copy();
				DataRow drGen = tempDataSet.Tables[General].Rows[0];
				DataRow drQueueTable = tempDataSet.Tables[QTable].Rows[0];
				DataRow drStorage = tempDataSet.Tables[QTableStorageOptions].Rows[0];

				//Temporary until we can apply multiple label to a pane
				OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(
					string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSavingToDatabase),
					OracleUIVHelper.FormatIdentifier((string)drGen[Schema], (string)drGen[Name])));
			
				//Now we need to perform a save the designer
				bool createQT = (bool) drGen[Create];
				string qtOldName, qtOldOwner;
				qtOldName = drGen[Name] as string;
				qtOldOwner = drGen[Schema] as string; ;
				bool recreateQT = false;
				if (createQT == false)
				{
					if (alterQT)					
					{						
						try
						{
							// Only columns of the queue-options row are checked, and only the
							// comment is copied into the object before Alter. Changes to other
							// queue options or to the general and storage rows do not trigger an
							// alter here.
							if (GetChangedColumns(drQueueTable).Count > 0) 
							{
								m_queueTable.Comment = (string) drQueueTable[Comments];

								// Temporary until we can apply multiple label to a pane
								OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_queueTable.GetAlterSQL(OracleUILConn.AppendSchemaName));
								m_queueTable.Alter(OracleUILConn.AppendSchemaName);
							m_noNotify++;
							// Direct writes to the live row are wrapped in the suppression
							// counter.
							DataSet.Tables[QTable].Rows[0][IsNewQTable] = false;
							m_noNotify--;
						}
						}
						catch (Exception e)
						{
							OracleSVCDbg.WriteLine("Exception while Altering Queue Table.");
							OracleSVCDbg.WriteStackTrace();
							OracleSVCDbg.WriteLine(e);							
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callStack, string.Format("Excpetion when altering Queue Table {0}.{1}", m_queueTable.OwnerSchemaName, m_queueTable.Name), 0, e);
							string errMsg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), e.Message);
							errMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(errMsg, e);
							OnSaveError(eventArgs, new OracleUILQueueTableDesignerError(this, 1, errMsg));
							return;
						}
					}
					else
					{
						//Object no longer exists in the schema
						//Ask user if we should save the object anyway
						if(!OnSaveError(eventArgs, new OracleUILQueueTableDesignerError(this, 2, 
							String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists),
							qtOldOwner + "." + qtOldName), 
							String.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmSaveNotExist),
							qtOldOwner + "." + qtOldName),
							true, null, false)))
						{
							return;
						}
						createQT = true;
						recreateQT = true;
					}
				}

				if (createQT) // This is a new storage
				{
					try
					{
						if (recreateQT)
						{
							string qtNewOwner = drGen[Schema] as string;

							// if we are here from previous Done state where the user changed the owner
							// we want to recreate the view as per the new owner
							m_queueTable = null;
							m_queueTable = new QueueTable(ConnCtx.OmoSchema);
							m_queueTable.OwnerSchemaName = Utils.AddQuotes(qtNewOwner);
							if (m_queueTable.IsInitialized == false)
								m_queueTable.Initialize();
						}

						SaveQueueTableProperties(drGen, drQueueTable, drStorage, m_queueTable);

						// The generated CREATE statement is echoed to the output pane before the
						// create runs, using the same multi-consumer and secure flags.
						OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(m_queueTable.GetCreateSQL(OracleUILConn.AppendSchemaName, (bool) drQueueTable[MultiConsumer], (bool) drQueueTable[Secure]));
						m_queueTable.Create(OracleUILConn.AppendSchemaName, (bool) drQueueTable[MultiConsumer], (bool) drQueueTable[Secure]);
							
						m_noNotify++;
						DataSet.Tables[QTable].Rows[0][IsNewQTable] = true;
						m_noNotify--;
					}
					catch (Exception e)
					{
						OracleSVCDbg.WriteLine("Exception while Creating Queue Table.");
						OracleSVCDbg.WriteStackTrace();
						OracleSVCDbg.WriteLine(e);						
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callStack, string.Format("Excpetion when creating Queue Table {0}.{1}", m_queueTable.OwnerSchemaName, m_queueTable.Name), 0, e);
						string errMsg = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), e.Message);
						errMsg = OracleUILQueueDesignerBase.PrepareAQErrorMessages(errMsg, e);
						OnSaveError(eventArgs, new OracleUILQueueTableDesignerError(this, 1, errMsg));
						return;
					}	

				}

				m_noNotify++;
				// All three Create flags are cleared on the live rows, so later saves follow the
				// existing-table path. AcceptChanges then sets the saved values as the new
				// baseline.
				DataSet.Tables[General].Rows[0][Create] = false;
				DataSet.Tables[QTable].Rows[0][Create] = false;
				DataSet.Tables[QTableStorageOptions].Rows[0][Create] = false;
				m_noNotify--;
				createQT = false;

				DataSet.AcceptChanges();
				
				saveSuccess = true;
				// Caption and id are rebuilt from the live general row, which may carry a new name
				// or schema.
				UpdateCaption (this.ConnCtx, (string) m_drGen[Name], (string) m_drGen[Schema]);
				UpdateId();
			}
			finally
			{
				// Temporary until we can apply multiple label to a pane
				if (needToClose)
				{
					if (saveSuccess)
					{
						WriteToOutputWindow(OracleRESStr.MsgSuccess, "0", "0");
					}
					else
					{
						// there is a fatal error or we did not save anything
						WriteToOutputWindow(OracleRESStr.MsgFailed, 1, "0");
						OracleUILDocDataError fatalError = null;
						foreach (OracleUILDocDataError temp in eventArgs.Errors)
						{
							if (temp.Continue == false)
							{
								fatalError = temp;
							}
						}

						if (fatalError != null)
							WriteToOutputWindow(fatalError.Text);
					}

					// Temporary until we can apply multiple label to a pane
					OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

					// Refresh this object
					if (saveSuccess)
					{
						try
						{
							// OnSave is not default refresh
							Refresh(true);
						}
						catch (Exception e)
						{
							OracleSVCDbg.WriteLine("Exception during Refresh after Save.");
							OracleSVCDbg.WriteStackTrace();
							OracleSVCDbg.WriteLine(e);							
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callStack, "Exception during refresh after save" , 0, e);
						}
					}
				}

				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, callStack, "End saving changes", 0, null);

				Cursor.Current = curr;
			}
		}
		  
        /// <summary>
        /// Builds the CREATE or ALTER script text without running it. An unchanged document or a
        /// connection failure yields an empty query. Errors while composing go to errorMessage, and
        /// the text built so far is still returned. The decision follows OnSave: an existing table
        /// yields an ALTER only when a queue-option column changed, and a new or missing table
        /// yields a CREATE. Building the script still writes the row values into m_queueTable.
        /// </summary>
        public override StringBuilder OnCreateSqlStmt(out string errorMessage)
        {
			string callStack = string.Format("OracleUILQueueTableDesigner.OnCreateSqlStmt {0}", this.Caption);
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, callStack, "Begin generating create or alter SQL statements for Queue Table", 0, null);

			errorMessage = string.Empty;
			StringBuilder sb = new StringBuilder(1024);

			if (!IsDirty)
			{
				return PrepareQuery(sb.ToString());
			}
			
		    //Open Database
			try
			{
				ConnCtx.UILConn.Open();
			}
			catch(Exception exp)
			{
				OracleSVCDbg.WriteLine("Exception while opening connection."); 
				OracleSVCDbg.WriteStackTrace();
				OracleSVCDbg.WriteLine(exp);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callStack, "Exception while opening connection", 0, exp);
				return PrepareQuery(sb.ToString());
			}

			//Accept all change before verifying change
			// to avoid strange exception during GetChangedColumns
			m_dtGen.Rows[0].EndEdit();
			m_dtQTable.Rows[0].EndEdit();
			m_dtQStoTable.Rows[0].EndEdit();

			//Copy dataSet table structure, and its data to local variable
			DataSet tempDataSet = DataSet.Copy();
			DataRow drGen = tempDataSet.Tables[General].Rows[0];
			DataRow drQueueTable = tempDataSet.Tables[QTable].Rows[0];
			DataRow drStorage = tempDataSet.Tables[QTableStorageOptions].Rows[0];
			
			bool createQT = false;
			try
			{
				//Now we need to compose the ALTER or CREATE statement
				createQT = (bool) drGen[Create];

				if (createQT == false)
				{
					if ((m_queueTable != null) && (m_queueTable.State == ObjectState.Existing))
					{
						if (GetChangedColumns(drQueueTable).Count > 0) 
						{
							m_queueTable.Comment = (string) drQueueTable[Comments];
							sb.Append(OracleUILQueueDesignerBase.AppendSemiColonAndForwardSlash(m_queueTable.GetAlterSQL(OracleUILConn.AppendSchemaName)));
						}
					}
					else
					{
						// A table marked as not new but not known to exist is scripted as a
						// CREATE, which matches the recreate path in OnSave.
						createQT = true;
					}
				}

				if (createQT == true)
				{
					SaveQueueTableProperties(drGen, drQueueTable, drStorage, m_queueTable);
					sb.Append(OracleUILQueueDesignerBase.AppendSemiColonAndForwardSlash(m_queueTable.GetCreateSQL(OracleUILConn.AppendSchemaName, (bool) drQueueTable[MultiConsumer], (bool) drQueueTable[Secure])));
				}
			}
			catch(Exception exp)
			{
				errorMessage = exp.Message;
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, callStack, "Exception when generating create or alter SQL statements for Queue Table", 0, exp);
			}
			finally
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, callStack, "End generating create or alter SQL statements for Queue Table", 0, null);
			}
			return PrepareQuery(sb.ToString());
        }

		/// <summary>
		/// Copies the general and option rows into qt, wrapping the schema and name in double
		/// quotes. With IsSimple set, the payload type comes from the row. Otherwise it becomes
		/// Object with the type formatted from owner and type name. Storage settings are copied
		/// last, after the owner has been quoted.
		/// </summary>
		private void SaveQueueTableProperties(DataRow qtGenRow, DataRow qtOptionRow, DataRow qtStorageRow, 
			QueueTable qt)
		{
			//Queue Table
			qt.OwnerSchemaName = string.Format("\"{0}\"", (string) qtGenRow[Schema]);
			qt.Name = string.Format("\"{0}\"", (string) qtGenRow[Name]);
			if ((bool) qtGenRow[IsSimple])
			{
				qt.PayloadType = (QueuePayloadType) qtGenRow[PayloadType];
			}
			else
			{
				qt.PayloadType = QueuePayloadType.Object;
				qt.PayloadUDTType = OracleUIVHelper.FormatIdentifier(
					(string) qtGenRow[PayloadUDTTypeOwner],
					(string) qtGenRow[PayloadUDTType]);
			}
			qt.MessageGrouping = (QTMessageGrouping) qtOptionRow[MsgGrouping];
			qt.SortList = (QTSortList) qtOptionRow[SortList];
			qt.Compatible = (QTCompatible) qtOptionRow[Compatible];

			qt.Comment = (string) qtOptionRow[Comments];

			SaveQueueTableStorageProperty(qt, qtStorageRow, qtStorageRow.Table.Columns);
		}

		/// <summary>
		/// Walks the storage row's columns and writes each known one into qt's StorageClause.
		/// DBNull means "take the value from a new StorageClause". Unknown columns, such as Create,
		/// are not counted, so the clause is assigned back only when at least one storage column
		/// was handled, and the return value reports that.
		/// </summary>
		private bool SaveQueueTableStorageProperty(QueueTable qt, System.Data.DataRow drGen, System.Collections.ICollection dcs)
		{	
			// Storage
			int count = 0;
			StorageClause secsOriginData = new StorageClause();
			StorageClause secsCurData = qt.StorageClause;

			foreach (DataColumn dc in dcs)
			{
				object o = drGen[dc];
				string s = dc.ColumnName;
				count++;
				switch (s)
				{
					case Tablespace:
						if (o == DBNull.Value)
						{
							// With no tablespace chosen, the owner's default tablespace is used.
							// The lookup key is qt.OwnerSchemaName, which already has quotes added
							// at this point.
							qt.TableSpaceName = this.m_connCtx.UILConn.OmoConn.GetUsers(false)[qt.OwnerSchemaName].DefaultTableSpace;
						}
						else
						{
							qt.TableSpaceName = (string) o;
						}
						break;
					case PctFree:
						if (o == DBNull.Value)
							secsCurData.PercentFree = secsOriginData.PercentFree;
						else
							secsCurData.PercentFree = (OracleDecimal) o;
						break;
					case PctUsed:
						if (o == DBNull.Value)
							secsCurData.PercentUsed = secsOriginData.PercentUsed;
						else
							secsCurData.PercentUsed = (OracleDecimal) o;
						break;
					case InitTrans:
						if (o == DBNull.Value)
							secsCurData.InitialTransactions = secsOriginData.InitialTransactions;
						else
							secsCurData.InitialTransactions = (OracleDecimal) o;
						break;
					case MaxTrans:
						if (o == DBNull.Value)
							secsCurData.MaxTransactions = secsOriginData.MaxTransactions;
						else
							secsCurData.MaxTransactions = (OracleDecimal) o;
						break;
					case InitExt:
					// The value and unit columns both reach this case, so it runs twice with the
					// same result. Both must be non-null to be used. For example, 64 with "K"
					// gives 64 kilobytes, 64 with "" gives 64 blocks, and 64 with DBNull falls
					// back to the fresh clause.
					case InitExtUnit:
						if (drGen[InitExt] == DBNull.Value || drGen[InitExtUnit] == DBNull.Value)
						{
							secsCurData.PhysicalAttributes.InitialExtent = secsOriginData.PhysicalAttributes.InitialExtent;
							secsCurData.PhysicalAttributes.InitialExtentUnit = secsOriginData.PhysicalAttributes.InitialExtentUnit;
						}
						else
						{
							secsCurData.PhysicalAttributes.InitialExtent = (OracleDecimal) drGen[InitExt];
							secsCurData.PhysicalAttributes.InitialExtentUnit = ((string) drGen[InitExtUnit] == string.Empty)
								? Oracle.Management.Omo.MemoryUnit.Blocks : ((string) drGen[InitExtUnit] == ExtUnitKilobyte)
								? Oracle.Management.Omo.MemoryUnit.Kilobytes : Oracle.Management.Omo.MemoryUnit.Megabytes;
						}
						break;
					case NextExt:
					case NextExtUnit:
						if (drGen[NextExt] == DBNull.Value || drGen[NextExtUnit] == DBNull.Value)
						{
							secsCurData.PhysicalAttributes.NextExtent = secsOriginData.PhysicalAttributes.NextExtent;
							secsCurData.PhysicalAttributes.NextExtentUnit = secsOriginData.PhysicalAttributes.NextExtentUnit;
						}
						else
						{
							secsCurData.PhysicalAttributes.NextExtent = (OracleDecimal) drGen[NextExt];
							secsCurData.PhysicalAttributes.NextExtentUnit = ((string) drGen[NextExtUnit] == string.Empty)
								? Oracle.Management.Omo.MemoryUnit.Blocks : ((string) drGen[NextExtUnit] == ExtUnitKilobyte)
								? Oracle.Management.Omo.MemoryUnit.Kilobytes : Oracle.Management.Omo.MemoryUnit.Megabytes;
						}
						break;
					case MinExt:
						if (o == DBNull.Value)
							secsCurData.PhysicalAttributes.MinimumExtents = secsOriginData.PhysicalAttributes.MinimumExtents;
						else
							secsCurData.PhysicalAttributes.MinimumExtents = (OracleDecimal) o;
						break;
					case MaxExt:
						if (o == DBNull.Value)
						{
							secsCurData.PhysicalAttributes.UnlimitedMaximumExtents = false;
							secsCurData.PhysicalAttributes.MaximumExtents = secsOriginData.PhysicalAttributes.MaximumExtents;
						}
						else
						{
							// OracleDecimal.MaxValue is the marker for unlimited extents set in
							// OnRefresh. Any other value is a real maximum and clears the
							// unlimited flag.
							if ((OracleDecimal) o == OracleDecimal.MaxValue)
								secsCurData.PhysicalAttributes.UnlimitedMaximumExtents = true;
							else
							{
								secsCurData.PhysicalAttributes.UnlimitedMaximumExtents = false;
								secsCurData.PhysicalAttributes.MaximumExtents = (OracleDecimal) o;
							}
						}
						break;
					case PctInc:
						if (o == DBNull.Value)
							secsCurData.PhysicalAttributes.PercentIncrease = secsOriginData.PhysicalAttributes.PercentIncrease;
						else
							secsCurData.PhysicalAttributes.PercentIncrease = (OracleDecimal) o;
						break;
					case FreeLists:	
						if (o == DBNull.Value)
							secsCurData.FreeLists = secsOriginData.FreeLists;
						else
							secsCurData.FreeLists = (OracleDecimal) o;
						break;
					case FreeListGroups:	
						if (o == DBNull.Value)
							secsCurData.FreeListGroups = secsOriginData.FreeListGroups;
						else
							secsCurData.FreeListGroups = (OracleDecimal) o;
						break;
					case BufferPool:
						// The live general row's Create flag is read, not the copy. An existing
						// table always takes the row's pool. A new table takes it only when it
						// differs from Default.
						if ((BufferPool) o != Oracle.Management.Omo.BufferPool.Default || (bool) m_drGen[Create] == false)
							secsCurData.BufferPool = (BufferPool) o;
						else
							secsCurData.BufferPool = secsOriginData.BufferPool;
						break;
					case Logging:
						if (o == DBNull.Value)
						{
							secsCurData.PhysicalAttributes.DefaultLogging = secsOriginData.PhysicalAttributes.DefaultLogging;
							secsCurData.PhysicalAttributes.Logging = secsOriginData.PhysicalAttributes.Logging;
						}
						else
						{
							// An explicit choice turns off DefaultLogging so that the given
							// logging value is applied; DBNull restores both from the fresh
							// clause.
							secsCurData.PhysicalAttributes.DefaultLogging = false;
							secsCurData.PhysicalAttributes.Logging = (bool) o;
						}
						break;
					default:
						count--;
						break;		
				} // end of switch
			} // end of foreach
			if (count > 0)
				qt.StorageClause = secsCurData;
			return (count > 0) ? true : false;
		}

		/// <summary>
		/// Returns the columns whose Current value differs from the Original one in the given row.
		/// Values that are the same reference are skipped, and for the rest Equals decides; boxed
		/// values that are equal are therefore not reported. The row must have an Original version,
		/// which the AcceptChanges calls after each load and save provide.
		/// </summary>
		private ICollection  GetChangedColumns(DataRow dr)
		{
            ArrayList l = new ArrayList();
			object curObject;
			object oriObject;	
			foreach (DataColumn dc in dr.Table.Columns)
			{
				// I can't find a better way to compare two objects other than this
				// For example:
				//    if I do (curObject != oriObject, the compare complains that it could
				//        use Op_Inequality from the object, but I can't find the equivalence
				//        function in the MSDN Documentation)
				curObject = dr[dc, DataRowVersion.Current];
				oriObject = dr[dc, DataRowVersion.Original];
				
				if (curObject != oriObject)
				{
					if ((curObject == null) || (curObject.Equals(oriObject) == false))
					{
						// those are not equal
						l.Add(dc);
					}
				}
			}

			return l;
		}

		/// <summary>
		/// Sets the flag under suppression, then accepts all changes so the write is not seen as a
		/// user edit.
		/// </summary>
		public void ResetIsNewQTableInfoInDataSet(bool value)
		{
			m_noNotify++;
			DataSet.Tables[QTable].Rows[0][IsNewQTable] = value;
			m_noNotify--;
			DataSet.AcceptChanges();
		}

		public override string GetObjectName()
		{
			// Reads the name from the live general row, which may differ from m_queueTable.Name
			// before a save.
			return (string) DataSet.Tables[General].Rows[0][Name];
		}

		#region DB interaction
		/// <summary>
		/// Reloads the QueueTable from the database, initializing it first if needed. A table not
		/// known to exist is left alone. Errors are logged and rethrown to OnRefresh, which reports
		/// them.
		/// </summary>
		public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
		{
			try
			{
				if ((m_queueTable != null) && (m_queueTable.State == ObjectState.Existing))
				{
					if (m_queueTable.IsInitialized == false)
						m_queueTable.Initialize();
					m_queueTable.Refresh();
				}
			}
			catch(Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);				
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, string.Format("OracleUILQueueTableDesigner.OnRefreshDBObject for queue table designer: {0}", this.Caption), string.Format("Exception when refreshing queue table object: {0}.{1}", m_queueTable.OwnerSchemaName, m_queueTable.Name) , 0, ex);
				throw ex;
			}
		}
		#endregion
	}
}
