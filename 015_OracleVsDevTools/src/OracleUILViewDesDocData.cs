/*
 * Backs the view designer document: it holds the designer's editable state in a one-row DataSet
 * table, fills that row from the database view on refresh, and turns it back into DDL on save. The
 * static Launch methods either find an open document by its id or build a new one, then refresh it
 * and show its window. OnRefresh clears and refills the row, then accepts changes, so the row's
 * Original version matches what was loaded. OnSave and OnCreateSqlStmt compare Original against
 * Current to choose between create, drop, rename and create-or-replace. OnSave runs those
 * statements, while OnCreateSqlStmt only gathers their text.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
	public class OracleUILViewDesDocData : OracleUILDocDataBase
	{
		#region Constants & Static fields
		/// <summary>
		/// Type tag passed to GetDocId. Together with view name, owner schema and connection id, it
		/// forms the document id that Launch uses to find an open designer.
		/// </summary>
		public const string TypeIDForDoc = "View";

		/// <summary>
		/// Name of the single DataTable in m_ds. The table always holds exactly one row, m_drGen.
		/// </summary>
		public const string DATATABLEFORVIEW = "General";
		public const string NAMECOLUMNFORALL = "Name";
		public const string VIEWSCHEMACOLUMN = "Schema";

		/// <summary>
		/// Designer view kinds. OnRefresh maps RelationalView, XMLView and ObjectView onto the
		/// first three values, and OnSave uses the stored value to pick which view class to build.
		/// </summary>
		public enum ViewType
		{
			Relational = 0,
			XML = 1,
			Object = 2,
			Unknown = 3,
		};
		#endregion Constants & Static fields

		#region Fields
		/// <summary>
		/// Owns all designer state. Dispose releases it through OracleUILHelper.DisposeDataSet.
		/// </summary>
		DataSet					m_ds;
		DataTable				m_dtGen;
		/// <summary>
		/// The one row of m_dtGen. OnRefresh replaces it with a new row, so callers holding the row
		/// from GetGeneralRow can end up with a stale row after a refresh.
		/// </summary>
		DataRow					m_drGen;
		/// <summary>
		/// Nesting counter that OnRefresh raises around its bulk reload of the row. It is lowered
		/// in a finally block, so it returns to its prior value even when the reload throws.
		/// </summary>
		int						m_noNotify;
		#endregion Fields

		#region Properties
		public DataSet			DataSet
		{
			get
			{
				return m_ds;
			}
		}
		/// <summary>
		/// Mirrors the row's Create column. Once Dispose has cleared m_drGen, it reads as false and
		/// ignores writes instead of throwing.
		/// </summary>
		public override bool IsNew
		{
			get
			{
				if (m_drGen == null)
					return false;
				return (bool)m_drGen["Create"];
			}
			set
			{
				if (m_drGen == null)
					return;
				m_drGen["Create"] = value;
			}
		}
		#endregion Properties

		#region Static Methods

		//--------------------------------------------------------------------------
		//  Launch
		//--------------------------------------------------------------------------
		public static OracleUILViewDesDocData Launch(bool create,
																								ViewType viewType,
																								OracleUILConnCtx connCtx,
																								object eh)
		{
			// Forwards to the protected Launch in create mode, with no view name or owner schema.
			// The name then comes from the unique-name loop, and the schema comes from the
			// connection default.
			return Launch(connCtx, true, null, null, viewType, eh);
		}

		//--------------------------------------------------------------------------
		//  Launch
		//--------------------------------------------------------------------------
		public static OracleUILViewDesDocData Launch(bool create,
																		             ViewType viewType,
																				OracleUILConnCtx connCtx)
		{
			return Launch(connCtx, true, null, null, viewType, null);
		}

		//--------------------------------------------------------------------------
		//  Launch
		//--------------------------------------------------------------------------
		public static OracleUILViewDesDocData Launch(string viewName, 
																		string viewOwnSchName,
																		OracleUILConnCtx connCtx, 
																		object eh)
		{
			// Opens the designer for an existing view. The type is passed as Unknown because
			// OnRefresh later reads the real type from the database object.
			return Launch(connCtx, false, viewName, viewOwnSchName, ViewType.Unknown, eh);
		}

		//--------------------------------------------------------------------------
		//  Launch()
		//--------------------------------------------------------------------------
		public static OracleUILViewDesDocData Launch(string viewName, 
																		string viewOwnSchName,
																		OracleUILConnCtx connCtx)
		{
			return Launch(connCtx, false, viewName, viewOwnSchName, ViewType.Unknown, null);
		}

		//--------------------------------------------------------------------------
		//  Launch
		//--------------------------------------------------------------------------
		protected static OracleUILViewDesDocData Launch(OracleUILConnCtx connCtx, bool create, 
																		string viewName, string viewOwnerSchema, 
																		ViewType viewType,
																		object eh)
		{
			// docView is either the first existing designer view of a reopened document or a newly
			// made one.
			OracleUILViewDesDocData	doc = null;
			OracleUIVViewDesDocView			docView = null;
			// Set true only around calls that query the database while picking a schema or a
			// unique name. If one of those throws, the catch shows the exception's own message
			// rather than the generic unexpected-error text.
			bool					reopened = false;
			Cursor					oldCursor = Cursor.Current;

			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, "OracleUILViewDesDocData.Launch", "Begin Launching View Designer", 0);	

			try
			{
				// For an existing view, a designer already open with the same id is reused and no
				// connection or database lookup happens. In create mode this lookup is skipped,
				// because the name is not known yet.
				if (! create)
				{
					string docId = GetDocId(viewName, viewOwnerSchema,
						TypeIDForDoc, connCtx.UILConn.Id);
					doc = (OracleUILViewDesDocData)OracleUILGlobal.GetDoc(docId);
				}

				bool	newDoc = false;
				if (doc == null)
				{
					try
					{
							connCtx.UILConn.Open();
					}
					catch (Exception ex)
					{
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
							"OracleUILViewDesDocData.Launch", 
							"Exception when trying to open connection", 0, ex);
						return null;
					}

					if (create)
					{
						// A new view defaults to the connection's owner schema. If that schema is
						// not among the displayable schemas, the first listed one is used. If the
						// list is empty, the default is kept.
						if (viewOwnerSchema == null)
							viewOwnerSchema = connCtx.OwnerSchemaName;
						reopened = true;
						string[]	schs = connCtx.GetSchemasForDisplay();
						reopened = false;

						if (Array.IndexOf(schs, viewOwnerSchema) < 0)
						{
							if (schs.Length > 0)
								viewOwnerSchema = schs[0];
						}

						string	viewNamePrefix = viewName == null ? "VIEW" : viewName;
						
						Cursor.Current = Cursors.WaitCursor;
						int	i = 1;
						// Generates candidate names until one has no open designer. The helper is
						// given the counter and hands back the counter it used. When the resulting
						// id is already open, the counter is bumped past it and the search
						// repeats.
						while (true)
						{
							reopened = true;
							viewName = OracleUILHelper.GetUniqueObjectName(viewNamePrefix, viewOwnerSchema, connCtx.UILConn, 
								i, out i);
							reopened = false;

							string	docId = GetDocId(viewName, viewOwnerSchema,
								TypeIDForDoc, connCtx.UILConn.Id);
							doc = (OracleUILViewDesDocData)OracleUILGlobal.GetDoc(docId);
							if (doc == null)
								break;
							i++;
						}
					}
					else
					{
						try 
						{
							// The third argument is passed only here. If the lookup yields null, a
							// warning box shows schema.name together with the localized node type
							// and the connection name, and Launch returns null without creating a
							// document.
							ViewBase	view = connCtx.GetView(viewName, viewOwnerSchema, true);
							if (view == null)
							{
								string	schemaObjectFullName = viewOwnerSchema + "." + viewName;
								string	nodeTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeView)
									+ "@" + connCtx.UILConn.Name;
								OracleUILGlobal.VSGPkg.ShowMessageBox(
									OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
									string.Format(OracleSVCRes.GetString(OracleRESStr.MsgObjectNoLongerExists),
                                                        schemaObjectFullName, nodeTypeName),
									0,
									OracleVSGMsgBoxBtns.Ok,
									OracleVSGMsgBoxBtn.Ok,
									OracleVSGMsgBoxIcon.Warning);
								return null;
							}
						}
						catch (Exception ex)
						{
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
								"OracleUILViewDesDocData.Launch", 
								"Exception when getting view object: " + viewOwnerSchema + "."
                + viewName, 0, ex);
							return null;
						}
					}

					// The constructor builds the single data row and computes Id and Caption.
					// newDoc tells the code below that the first refresh and event hookup are
					// still due.
					doc = new OracleUILViewDesDocData(connCtx, viewName, viewOwnerSchema,
						create, viewType);
					newDoc = true;
				}

				if (! newDoc)
				{
					// A reopened document may already have its designer window. Reusing it avoids
					// opening a second window for the same view.
					IList views = doc.GetDocViews(typeof(OracleUIVViewDesDocView));
					if (views.Count > 0)
						docView = (OracleUIVViewDesDocView)views[0];
				}
				if (docView == null)
					docView = new OracleUIVViewDesDocView(doc);

				if (newDoc)
				{
					// The first refresh loads the view from the database; OnRefresh returns at
					// once in create mode. On a fatal error the fresh window is closed without
					// saving, and null is returned.
					OracleUILDocDataRefreshEventArgs	ea = doc.Refresh(true);
					if (ea.WasFatalError)
					{
						docView.VSGDocView.Close(false, false);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
							"OracleUILViewDesDocData.Launch", 
							"Error when refreshing View Designer for view: " + viewOwnerSchema + "." + viewName, 0, 
							ea.LastError.Exception);
						return null;
					}

					if (eh != null)
						(eh as IOracleProviderDocumentDataEventConnector).AttachEventHandler(doc, 31);
				}
				docView.VSGDocView.SetVisible(true, true);
			}
			catch(Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				string	errorMsg;
				if (reopened)
					errorMsg = ex.Message;
				else
					errorMsg = OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					"OracleUILViewDesDocData.Launch", "Exception when Launching View Designer", 0, ex);
				OracleUILGlobal.VSGPkg.ShowMessageBox(
					OracleUILGlobal.UILContext.MessageBoxTitle, errorMsg, 
					0, OracleVSGMsgBoxBtns.Ok,	OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
				return null;
			}
			finally
			{
				// Runs on every exit path, including the early returns, so the wait cursor set for
				// name generation is always restored.
				Cursor.Current = oldCursor;
				if (doc != null)
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, 
						"OracleUILViewDesDocData.Launch for View Designer: " + doc.Caption, 
						"End Launching View Designer", 0);	
				else
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, 
					  "OracleUILViewDesDocData.Launch",
					  "End Launching View Designer", 0);	
			}

			return doc;
		}

		#endregion Static Methods

		#region Constructor & Destructor

		/// <summary>
		/// Builds the schema of the General table, with one column per designer field and defaults
		/// for each. It then adds the single row and fills it with the launch values.
		/// </summary>
		protected OracleUILViewDesDocData(OracleUILConnCtx connCtx, 
																			string viewName, string viewOwnerName,
																			bool create,
																			ViewType viewType)
                              : base(connCtx)
		{
			HelpKeywords = new string[]{"Oracle.ODT.VSDevTools.View_Designer"};
			m_ds = new DataSet();
			// Case-sensitive comparison is set on the DataSet before its table is added.
			m_ds.CaseSensitive = true;

			m_dtGen = DataSet.Tables.Add(DATATABLEFORVIEW);
			m_dtGen.Columns.Add("Id", typeof(Int32)).AutoIncrement = true;
			m_dtGen.Columns.Add(NAMECOLUMNFORALL, typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add(VIEWSCHEMACOLUMN, typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add("Type", typeof(ViewType)).DefaultValue = ViewType.Relational;
			m_dtGen.Columns.Add("ReadOnly", typeof(bool)).DefaultValue = false;
			m_dtGen.Columns.Add("CheckOption", typeof(bool)).DefaultValue = false;
			m_dtGen.Columns.Add("QueryText", typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add("XmlSchema", typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add("XmlSchemaOwner", typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add("XmlRootElm", typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add("OID", typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add("SuperViewName", typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add("ViewTypeOwner", typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add("ViewTypeName", typeof(string)).DefaultValue = string.Empty;
			m_dtGen.Columns.Add("IsSubView", typeof(bool)).DefaultValue = false;
			m_dtGen.Columns.Add("Create", typeof(bool)).DefaultValue = false;
			m_dtGen = DataSet.Tables[DATATABLEFORVIEW];

			m_drGen = m_dtGen.NewRow();
			m_dtGen.Rows.Add(m_drGen);
			m_drGen["Type"] = viewType;
			m_drGen[NAMECOLUMNFORALL] = viewName;
			m_drGen[VIEWSCHEMACOLUMN] = viewOwnerName;
			m_drGen["Create"] = create;
			// For a new object view, the type owner and type name default to the first entry the
			// helper puts into the combo's ItemValues. Each entry is an object array of owner and
			// name. With no entries, both stay empty.
			if (viewType == ViewType.Object)
			{
				OracleUIVConComboBox cfgOV = new OracleUIVConComboBox(new ComboBox(),
					new string[]{"ViewTypeOwner", "ViewTypeName"});
				cfgOV.Options = OracleUIVConOptions.NullValueOk |
					OracleUIVConOptions.CbSortItems |
					OracleUIVConOptions.None;
        
				OracleUILHelper.PopulateObjectTypesInCombo(cfgOV, ConnCtx);
				if (cfgOV.ItemValues != null && cfgOV.ItemValues.Count > 0)
				{
					object[]	objTypeValue = (object[])cfgOV.ItemValues[0];
					m_drGen["ViewTypeOwner"] = objTypeValue[0];
					m_drGen["ViewTypeName"] = objTypeValue[1];
				}
				else
				{
					m_drGen["ViewTypeOwner"] = String.Empty;
					m_drGen["ViewTypeName"] = String.Empty;
				}
			}
			else
			{
				m_drGen["ViewTypeOwner"] = string.Empty;
				m_drGen["ViewTypeName"] = string.Empty;
			}
			// Accepting here makes the launch values the row's Original version. OnSave and
			// OnCreateSqlStmt read that version as the old name and schema, and GetChangedColumns
			// compares against it.
			DataSet.AcceptChanges();
			// Id must be set before the document is registered or looked up. Launch's GetDocId
			// search finds it by the same name, schema, type and connection tuple.
			UpdateId();
			UpdateCaption();
		}
		
		//--------------------------------------------------------------------------
		//  Dispose
		//--------------------------------------------------------------------------
		protected override void			Dispose(
			bool					disposing)
		{
			// Makes repeated Dispose calls harmless.
			if (IsDisposed)
				return;
			
			if (disposing)
			{
				if (m_ds != null)
					OracleUILHelper.DisposeDataSet(m_ds);
			}

			// Cleared on both the disposing and finalizer paths. After this, IsNew returns false,
			// and every other member that reads m_drGen would fail.
			m_ds = null;
			m_drGen = null;
			m_dtGen = null;

			base.Dispose(disposing);
		}
		#endregion Constructor & Destructor

		#region Other Methods
		//--------------------------------------------------------------------------
		//  UpdateId
		//--------------------------------------------------------------------------
		void		UpdateId()
		{
			// Recomputes the document id from the row's current name and schema. Call it after any
			// change to those columns, or Launch will not find this designer under its new name.
			Id = GetDocId((string)m_drGen[NAMECOLUMNFORALL], (string)m_drGen[VIEWSCHEMACOLUMN],
				TypeIDForDoc, ConnCtx.UILConn.Id);

			// Base-class fields that record which owner schema and object name the id and caption
			// were built from.
			m_ownerSchemaNameUsedInIDCaption = (string)m_drGen[VIEWSCHEMACOLUMN];
			m_objectNameUsedInIDCaption = (string)m_drGen[NAMECOLUMNFORALL];
		}

		//--------------------------------------------------------------------------
		//  UpdateCaption
		//--------------------------------------------------------------------------
		public void			UpdateCaption()
		{
			Caption = String.Format("ORACLE://{0}/{1}/{2}/{3}", 
				ConnCtx.UILConn.Name,
				OracleSVCRes.GetString(OracleRESStr.NodeTypeView),
				(string)m_drGen[VIEWSCHEMACOLUMN],
				(string)m_drGen[NAMECOLUMNFORALL]);
		}

		//--------------------------------------------------------------------------
		//  UpdateNodePath
		//--------------------------------------------------------------------------
		void			UpdateNodePath()
		{
			// Nothing to do for now.  
		}

		//--------------------------------------------------------------------------
		//  OnRefresh
		//--------------------------------------------------------------------------
		protected override void		OnRefresh(
			OracleUILDocDataRefreshEventArgs	eventArgs)
		{
			// A view that is still being created has nothing in the database to load, so the row
			// keeps its launch defaults.
			if ((bool)m_drGen["Create"])
				return;

			try
			{
					ConnCtx.UILConn.Open();
			}
			catch (Exception ex)
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					"OracleUILViewDesDocData.OnRefresh for view designer: " + Caption, 
					"Exception when trying to open the connectionr", 0, ex);
				// A connection failure is reported with error code 2 and a fatal flag. Launch
				// reads that flag through WasFatalError and closes the window.
				OnRefreshError(eventArgs,
					new OracleUILViewDesDocDataError(this,
						2, OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow), 
						null, false, ex, true));
				return;
			}

			string	viewName = (string)m_drGen[NAMECOLUMNFORALL];
			string	viewOwnerSchema = (string)m_drGen[VIEWSCHEMACOLUMN];
			string	viewFullName = OracleUIVHelper.FormatIdentifier(viewOwnerSchema, viewName, null, null, ConnCtx.OwnerSchemaName);

			Cursor	oldCursor = Cursor.Current;
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// refresh it.
				RefreshDBObject(eventArgs);
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					"OracleUILViewDesDocData.OnRefresh for view designer: " + Caption, 
					"Exception when refreshing view designer", 0, ex);
				
				// form an appropriate return string that will be posted to the user.
				OnRefreshError(eventArgs,
					new OracleUILViewDesDocDataError(this, 
						1, ex.Message));
				return;
			}
			finally
			{
				Cursor.Current = oldCursor;
			}

			// Reaching here means the refresh was successful
			// Extract the data we need from the connCtx
			ViewBase				view = ConnCtx.GetViewonRefresh(viewName, viewOwnerSchema);
			// A view that vanished or is no longer in the database yields code 2. Any other
			// ViewBase subtype yields code 3. In both cases the row is left untouched.
			if (view == null || view.State == ObjectState.NotInDatabase)
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
					"OracleUILViewDesDocData.OnRefresh for view designer: " + Caption, 
					"Error View No Longer Exists when refreshing view designer", 0);
				OnRefreshError(eventArgs,
					new OracleUILViewDesDocDataError(this,
						2, OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists)));
				return;
			}

			if (! (view is RelationalView) &&
				! (view is XMLView) &&
				! (view is ObjectView))
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
					"OracleUILViewDesDocData.OnRefresh for view designer: " + Caption, 
					"Error View Type not supported when refreshing view designer", 0);
				OnRefreshError(eventArgs,
					new OracleUILViewDesDocDataError(this,
						3, OracleSVCRes.GetString(OracleRESStr.MsgUnsupportedSchemaObjectTypeViewDesigner)));
				return;
			}

			// Refresh the Designer with what we have fetched
			m_noNotify++;
			// The row is rebuilt from scratch. Clear removes the old row, so columns not set below
			// fall back to their defaults. An object-only field such as SuperViewName therefore
			// does not carry over after a type change.
			DataSet.BeginInit();
			try
			{
				DataSet.Clear();
				m_drGen = m_dtGen.NewRow();
				m_dtGen.Rows.Add(m_drGen);
				m_drGen[NAMECOLUMNFORALL] = view.Name;
				m_drGen[VIEWSCHEMACOLUMN] = view.OwnerSchemaName;
				if (view is RelationalView)
				{
					m_drGen["Type"] = ViewType.Relational;
				}
				else if (view is XMLView)
				{
					m_drGen["Type"] = ViewType.XML;
					XMLView	xmlView = (XMLView)view;
					m_drGen["XmlSchema"] = xmlView.XmlSchema;
					m_drGen["XmlSchemaOwner"] = xmlView.XmlSchemaOwner;
					m_drGen["XmlRootElm"] = xmlView.XmlRootElement;
					m_drGen["OID"] = xmlView.ObjectIdentifier;
				}
				else if (view is ObjectView)
				{
					m_drGen["Type"] = ViewType.Object;
					ObjectView	objView = (ObjectView)view;
					m_drGen["OID"] = objView.ObjectIdentifier;
					m_drGen["SuperViewName"] = objView.SuperView;
					m_drGen["ViewTypeOwner"] = objView.ViewTypeOwner;
					m_drGen["ViewTypeName"] = objView.ViewType;
					// A sub-view is recognised by a non-blank super view name. For example, "  "
					// gives false and "BASE_V" gives true.
					m_drGen["IsSubView"] = objView.SuperView.Trim().Length == 0 ? false : true;
				}
				else
				{
					m_drGen["Type"] = ViewType.Unknown;
				}
				m_drGen["ReadOnly"] = view.ReadOnly;
				m_drGen["CheckOption"] = view.CheckOption;
				m_drGen["QueryText"] = OracleUILHelper.ReplaceCntlChar(view.Text.ToString());
				// A successful refresh means the view exists, so the document leaves create mode.
				m_drGen["Create"] = false;
			}
			finally
			{
				DataSet.EndInit();
				// Marks the freshly loaded values as Original, so a save right after a refresh
				// sees no changed columns. The finally block also undoes the m_noNotify increment.
				DataSet.AcceptChanges();
				m_noNotify--;
			}
		}

		//--------------------------------------------------------------------------
		//  OnSave
		//--------------------------------------------------------------------------
		protected override void		OnSave(
			OracleUILDocDataSaveEventArgs	eventArgs)
		{
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_ENTRY, 
				"OracleUILViewDesDocData.OnSave for view designer: ", 
				"Begin saving changes", 0);	

			string		viewFullName = String.Empty;
			// If the helper reports a conflicting designer for this id, it fills viewFullName.
			// That text becomes error code 1, and the save stops before touching the connection.
			if (OracleUILHelper.IsDesignerOpen(GetDocId(m_drGen[NAMECOLUMNFORALL] as String, m_drGen[VIEWSCHEMACOLUMN] as String,
				OracleUILViewDesDocData.TypeIDForDoc, ConnCtx.UILConn.Id), out viewFullName, this))
			{
				OnSaveError(eventArgs,
					new OracleUILViewDesDocDataError(this,
						1, viewFullName, null, false, null, false));
				return;
			}

			try
			{
				ConnCtx.UILConn.Open();
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine("Exception while opening connection.");
				OracleSVCDbg.WriteStackTrace();
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					"OracleUILViewDesDocData.OnSave for view designer: ", 
					"Exception when trying to open the connection", 0, ex);
				OnSaveError(eventArgs,
					new OracleUILViewDesDocDataError(this,
						2, OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow), 
						null, false, ex, false));
				return;
			}

			bool			schSaved = false;
			ViewBase		view = null;
			Cursor			oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			// Every return inside this try still runs the finally block. So each early exit prints
			// the failure line and the last non-continuable error text to the output pane.
			try
			{
				OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSavingToDatabase), 
          OracleUIVHelper.FormatIdentifier((string)m_drGen[VIEWSCHEMACOLUMN], 
          (string)m_drGen[NAMECOLUMNFORALL])));
				bool		create = (bool)m_drGen["Create"];
				// The old name and schema come from the Original row version, which was set by the
				// last AcceptChanges. The new ones come from Current. Comparing the two detects
				// rename and move.
				string		viewOldOwnerSchema = (string)m_drGen[VIEWSCHEMACOLUMN, DataRowVersion.Original];
                string		viewNewOwnerSchema = (string)m_drGen[VIEWSCHEMACOLUMN];
				string		viewOldName = (string)m_drGen[NAMECOLUMNFORALL, DataRowVersion.Original];
				string		viewNewName = (string)m_drGen[NAMECOLUMNFORALL];

				string		viewNewFullName = OracleUIVHelper.FormatIdentifier(viewNewOwnerSchema, viewNewName, null, null, ConnCtx.OwnerSchemaName);

				// get existing view if not create
				if (! create)
				{
					// An existing view is looked up under its old identity, because the user may
					// have renamed it in the designer.
					try
					{
						view = ConnCtx.GetView(viewOldName, viewOldOwnerSchema);
					}
					catch (Exception ex)
					{
						OracleSVCDbg.WriteLine("Exception while fetching views.");
						OracleSVCDbg.WriteStackTrace();
						OracleSVCDbg.WriteLine(ex);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
							"OracleUILViewDesDocData.OnSave for view designer: ", 
							"Exception getting view object and initializing", 0, ex);
						OnSaveError(eventArgs,
							new OracleUILViewDesDocDataError(this,
								1,
								string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), ex.Message), ex));
						return;
					}

					if (view == null)
					{
						string		viewOldFullName = OracleUIVHelper.FormatIdentifier(viewOldOwnerSchema, viewOldName, null, null, ConnCtx.OwnerSchemaName);
						// If the view disappeared from the database, OnSaveError asks the user
						// whether to save it as new. A false result means stop.
						if (! OnSaveError(eventArgs, new OracleUILViewDesDocDataError(this,
							2,
							string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectNoLongerExists), viewOldFullName),
							string.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmSaveNotExist), viewOldFullName),
							true, null, false)))
							return;
						// if not existing, behave as create new view 
						create = true;
						m_drGen["Create"] = true;
						// Only the Create column's change is accepted, so it does not count as a
						// user edit. The user's other edits stay pending.
						OnSave_CommitColumn(m_drGen, "Create");
					}
				}

				bool		orReplaceSuggested = false;

				// Creating, renaming or moving all need the target name to be free. Any view
				// already holding it must be dropped first, after the user agrees to overwrite.
				if (create ||
					viewOldName != viewNewName ||
					viewOldOwnerSchema != viewNewOwnerSchema)
				{
					// check if view with new name already exists.
					ViewBase		newView = null;
					try
					{
						newView = ConnCtx.GetView(viewNewName, viewNewOwnerSchema);
					}
					catch (Exception ex)
					{
						OracleSVCDbg.WriteLine("Exception while fetching views.");
						OracleSVCDbg.WriteStackTrace();
						OracleSVCDbg.WriteLine(ex);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
							"OracleUILViewDesDocData.OnSave for View designer: " + Caption, 
							"Exception while fetching views", 0, ex);
						OnSaveError(eventArgs,
							new OracleUILViewDesDocDataError(this,
								1,
								string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), ex.Message), ex));
						return;
					}
					// drop the view that already holds the new name
					if (newView != null)
					{
						string		schemaObjectFullName = OracleUIVHelper.FormatIdentifier(newView.OwnerSchemaName, newView.Name, null, null, ConnCtx.OwnerSchemaName);
						if (! OnSaveError(eventArgs, new OracleUILViewDesDocDataError(this,
							4,
							string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectAlreadyExists), viewNewFullName),
							string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSchemaObjectAlreadyExistsOverwrite), viewNewFullName),
							true, null, false)))
						{
							// If the user declines to overwrite, the name is set back to its old
							// value. The id and caption are recomputed so the document still
							// matches the existing view.
							m_drGen[NAMECOLUMNFORALL] = viewOldName;
							UpdateId();
							UpdateCaption();
							return;
						}
						try
						{
							if (! newView.IsInitialized)
							{
								newView.Initialize();
							}
						}
						catch (Exception ex)
						{
							OracleSVCDbg.WriteLine("Exception while initializing view before drop.");
							OracleSVCDbg.WriteStackTrace();
							OracleSVCDbg.WriteLine(ex);
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
								"OracleUILViewDesDocData.OnSave for View designer: " + Caption, 
								"Exception while initializing view object: " + newView.OwnerSchemaName + "." +
								newView.Name + " before deleting in database", 0, ex);
							// For OmoException error code -1451, the drop is skipped entirely and
							// the save goes straight on to building the view.
							if (ex is OmoException &&
								((OmoException)ex).ErrorCode == -1451)
							{
								goto CREATE_VIEW;
							}
							OnSaveError(eventArgs,
								new OracleUILViewDesDocDataError(this,
									5,
									string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping), schemaObjectFullName, ex.Message), ex));
							m_drGen[NAMECOLUMNFORALL] = viewOldName;
							m_drGen[VIEWSCHEMACOLUMN] = viewOldOwnerSchema;

							UpdateId();
							UpdateCaption();
							return;
						}
            try
            {
              // The DROP text is shown in the output window before it runs. On success the goto
              // skips the force-drop block below.
              WriteToOutputWindow(new string[] { newView.GetDropSQL(OracleUILConn.AppendSchemaName) });
              newView.Drop(OracleUILConn.AppendSchemaName);
              goto CREATE_VIEW;
            }
            #region View.Drop() catch
            catch (Exception ex)
            {
              OracleSVCDbg.WriteLine("Exception while dropping view.");
              OracleSVCDbg.WriteStackTrace();
              OracleSVCDbg.WriteLine(ex);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                "OracleUILViewDesDocData.OnSave for View designer: " + Caption,
                "Exception when dropping view object: " + newView.OwnerSchemaName + "." +
                newView.Name + " in database ", 0, ex);
              // If the plain drop fails, the user is asked whether to force it. Declining restores
              // the old name and ends the save. Accepting falls through to the DropForce block.
              if (!OnSaveError(eventArgs,
                new OracleUILViewDesDocDataError(this,
                  5,
                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping), schemaObjectFullName, ex.Message),
                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDroppingQueryForce), schemaObjectFullName, ex.Message),
                  true, ex, false)))
              {
                m_drGen[NAMECOLUMNFORALL] = viewOldName;

                UpdateId();
                UpdateCaption();
                return;
              }
            }
            #endregion
            #region View.DropForce() catch
            try
            {
              WriteToOutputWindow(new string[] { newView.GetDropForceSQL(OracleUILConn.AppendSchemaName) });
              newView.DropForce(OracleUILConn.AppendSchemaName);
            }
            catch (Exception ex)
            {
              OracleSVCDbg.WriteLine("Exception while force dropping view.");
              OracleSVCDbg.WriteStackTrace();
              OracleSVCDbg.WriteLine(ex);
              OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                "OracleUILViewDesDocData.OnSave for View designer: " + Caption,
                "Exception when force dropping view object: " + newView.OwnerSchemaName + "." +
                newView.Name + " in database", 0, ex);
              OnSaveError(eventArgs,
                new OracleUILViewDesDocDataError(this,
                  5,
                  string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWhileDropping), schemaObjectFullName, ex.Message), ex));
              m_drGen[NAMECOLUMNFORALL] = viewOldName;

              UpdateId();
              UpdateCaption();
              return;
            }
            #endregion
          }
				}

				// Reached normally or by goto after dropping the view that held the new name. At
				// this point view is non-null whenever create is false, because a missing old view
				// has already switched the save to create.
				CREATE_VIEW:
				// If view exists in the database, then
				// always create a new view object with all of the designer
				// values because the user may have made changes to the
				// view in the database after the designer prepared the
				// old view object.
				if (!create)
				{
					orReplaceSuggested = true;
					view = (ViewBase)((TableViewBase)view).Clone();
				}

				// do rename if needed and need not drop view
				if (!create && viewNewName != viewOldName && viewOldOwnerSchema == viewNewOwnerSchema)
				{
					try
					{ 
						// The new name is wrapped in double quotes, as a quoted Oracle identifier,
						// to keep its exact case. For example, MyView becomes "MyView".
						string		renameStr = string.Format("\"{0}\"", viewNewName);
						WriteToOutputWindow(view.GetRenameSQL(renameStr, OracleUILConn.AppendSchemaName));
						view.Rename(renameStr, OracleUILConn.AppendSchemaName);
					}
					catch (Exception ex)
					{
						OracleSVCDbg.WriteLine("Exception while renaming view.");
						OracleSVCDbg.WriteStackTrace();
						OracleSVCDbg.WriteLine(ex);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
							"OracleUILViewDesDocData.OnSave for View designer: " + Caption, 
							"Exception when renaming view object " + viewOldName + " to " + viewNewName, 0, ex);
						OnSaveError(eventArgs,
							new OracleUILViewDesDocDataError(this,
								6,
								string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorRenamingView), 
                              OracleUIVHelper.FormatIdentifier(viewOldName), 
                              OracleUIVHelper.FormatIdentifier(viewNewName), ex.Message), NAMECOLUMNFORALL));
						// restore old name of view
						m_drGen[NAMECOLUMNFORALL] = viewOldName;
						UpdateId();
						UpdateCaption();
						return;
					}
					// commit user changes to other fields
					OnSave_CommitColumn(m_drGen, NAMECOLUMNFORALL);
				}
				
				// save did nothing, no updates to view. report success.
				if (!create && GetChangedColumns(m_drGen).Count == 0)
				{
					schSaved = true; 
					UpdateId();
					UpdateCaption();
					return;
				}

                Schema schema = ConnCtx.OmoSchema;

                // The view object is rebuilt from the row's Type. Only the three known kinds are
                // handled, and Unknown matches no case.
                switch ((ViewType)m_drGen["Type"])
                {
                    case ViewType.Relational:
                        view = new RelationalView(schema);
                        break;
                    case ViewType.XML:
                        view = new XMLView(schema);
                        break;
                    case ViewType.Object:
                        view = new ObjectView(schema);
                        break;
                }

                ((OmoObject)view).OwnerSchemaName = string.Format("\"{0}\"", viewNewOwnerSchema);
				((OmoObject)view).Name = string.Format("\"{0}\"", viewNewName);

				if (view is XMLView)
				{
					// set xmlschema and xmlschemaown
					XMLView	xmlView = (XMLView)view;
					// An XML schema is applied only when one is entered. When it is, a root
					// element is required, and a missing one is reported as error code 8 tied to
					// the XmlRootElm column.
					if (((string)m_drGen["XmlSchema"]) != string.Empty)
					{
						string	str = (string)m_drGen["XmlSchema"];
						xmlView.XmlSchema = str;
						if (str == string.Empty)
						{
							//schema set to null, so also set rootelement and owner to null, if any
							xmlView.XmlSchema = string.Empty;
							xmlView.XmlRootElement = string.Empty;
						}
						else
						{
							// must make sure that root element is also set
							string	rootElement = (string)m_drGen["XmlRootElm"];
							if (rootElement == string.Empty)
							{
								OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
									"OracleUILViewDesDocData.OnSave for View designer: " + Caption, 
									"Error when saving view " + view.OwnerSchemaName + "." + view.Name + " - XML root element must be specified if an XML schema is specified.", 0);
								OnSaveError(eventArgs,
									new OracleUILViewDesDocDataError(this,
										8, OracleSVCRes.GetString(OracleRESStr.MsgXMLRootElmMustBeSpecified),
										"XmlRootElm"));
								view = null;
								return;
							}
							xmlView.XmlRootElement = string.Format("\"{0}\"", rootElement);
						}
					}
					xmlView.ObjectIdentifier = (string)m_drGen["OID"];
				}
				else if (view is ObjectView)
				{
					ObjectView objView = view as ObjectView;
					objView.ObjectIdentifier = (string)m_drGen["OID"];
					bool	subView = (bool)m_drGen["IsSubView"];
                   
					// Type owner and type name are quoted separately. The super view is set only
					// for sub-views, matching how OnRefresh derives IsSubView.
					objView.ViewTypeOwner = string.Format("\"{0}\"", (string)m_drGen["ViewTypeOwner"]);
					objView.ViewType = string.Format("\"{0}\"",(string)m_drGen["ViewTypeName"]);

					if (subView)
						objView.SuperView = (string)string.Format("\"{0}\"",(string)m_drGen["SuperViewName"]);
				}
                
				view.ReadOnly = (bool)m_drGen["ReadOnly"];
				//cant set check option on read only views.
				view.CheckOption = view.ReadOnly ? false : (bool)m_drGen["CheckOption"];
				string		txtStr = (string)m_drGen["QueryText"];
				// Query text that is empty or only whitespace is rejected as error code 8, tied to
				// the QueryText column, before any DDL runs.
				if (txtStr.Trim() == string.Empty)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
						"OracleUILViewDesDocData.OnSave for View designer: " + Caption, 
						"Error when saving view " + view.OwnerSchemaName + "." + view.Name + " - The query text cannot be empty.", 0);
					OnSaveError(eventArgs,
						new OracleUILViewDesDocDataError(this,
							8, OracleSVCRes.GetString(OracleRESStr.MsgEmptyQueryText),
							"QueryText"));
					view = null;
					return;
				}
				view.Text = txtStr;

				// save to the database
				try
				{
					// An existing view, including one just renamed, is rewritten with CREATE OR
					// REPLACE. A new view uses plain CREATE. In both cases the SQL is shown before
					// it runs.
					if (orReplaceSuggested)
					{
                      WriteToOutputWindow(view.GetCreateOrReplaceSQLs(false, OracleUILConn.AppendSchemaName));
                      view.CreateOrReplace(false, OracleUILConn.AppendSchemaName);
					}
					else
					{
						WriteToOutputWindow(((ViewBase)view).GetCreateSQLs(false, OracleUILConn.AppendSchemaName));
						((ViewBase)view).Create(false, OracleUILConn.AppendSchemaName);
					}
				}
				catch (Exception ex)
				{
					OracleSVCDbg.WriteLine("Exception while creating view.");
					OracleSVCDbg.WriteStackTrace();
					OracleSVCDbg.WriteLine(ex);
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
						"OracleUILViewDesDocData.OnSave for View designer: " + Caption, 
						"Excpetion when creating view " + view.OwnerSchemaName + "." + view.Name, 0, ex);
					view = null;
					OnSaveError(eventArgs,
						new OracleUILViewDesDocDataError(this,
							7,
							string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorSaving), ex.Message)));
					return;
				}

				// update doc data values
				m_drGen["Create"] = false;
				create = false;
				DataSet.AcceptChanges();
				UpdateId();
				UpdateCaption();
				schSaved = true;
			}
			finally
			{
				if (schSaved == true)
				{
					// The object array supplies the two arguments formatted into the success
					// message, and the failure line below gets its own pair.
					WriteToOutputWindow(OracleRESStr.MsgSuccess, new object[]{"0", "0"});
				}
				else
				{
					OracleUILDocDataError				odde = null;
					// The last error not marked to continue is the one whose text is printed under
					// the failure line.
					foreach (OracleUILDocDataError e in eventArgs.Errors)
					{
						if (! e.Continue)
							odde = e;
					}
					WriteToOutputWindow(OracleRESStr.MsgFailed, new object[]{"1", "0"});
					if (odde != null)
						WriteToOutputWindow(odde.Text);
				}
				OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

				// After a successful save, the row is reloaded from the database. A refresh
				// failure is only logged, so the save still counts as done.
				if (schSaved == true)
				{
					try
					{
						Refresh(true);
					}
					catch (Exception ex)
					{
						OracleSVCDbg.WriteLine("Exception during Refresh after Save.");
						OracleSVCDbg.WriteStackTrace();
						OracleSVCDbg.WriteLine(ex);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
							"OracleUILViewDesDocData.OnSave for view designer: ", 
							"Exception during refresh after save", 0, ex);
					}
				}

				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.METHOD_EXIT, 
					"OracleUILViewDesDocData.OnSave for view designer: ", 
					"End saving changes", 0);	

			}
		}
		
		//--------------------------------------------------------------------------
		//  OnCreateSqlStmt
		//--------------------------------------------------------------------------
		public override StringBuilder OnCreateSqlStmt(out string	errorMessage)
		{
			// Builds the same statements OnSave would run, but only as text, each ending in a
			// semicolon and CRLF. On failure, errorMessage holds the reason and the script built
			// so far is returned.
			errorMessage = string.Empty;
			StringBuilder	sqlTxt = new StringBuilder(1024);

			try
			{
				ConnCtx.UILConn.Open();
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine("Exception while opening connection.");
				OracleSVCDbg.WriteStackTrace();
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					"OracleUILViewDesDocData.OnCreateSqlStmt for View designer: " + Caption, 
					"Exception while opening connection", 0, ex);
				errorMessage = OracleSVCRes.GetString(OracleRESStr.MsgConnErrReopenWindow);
				return sqlTxt;
			}

			// Ends any pending row edit so the copy below includes it.
			m_drGen.EndEdit();

			// All work happens on a copy. Setting Create and committing columns changes only the
			// copy, leaving the document's own row and change tracking as they were.
			DataSet			dataSet = DataSet.Copy();
			DataRow			dr = dataSet.Tables[DATATABLEFORVIEW].Rows[0];

				ViewBase		view = null;
				bool			create = (bool)dr["Create"];

				// Only the current schema is used for both old and new lookups. Unlike OnSave, a
				// schema change is not treated as a move here.
				string viewOwnerSchema = (string)dr[VIEWSCHEMACOLUMN];
				string viewOldName = (string)dr[NAMECOLUMNFORALL, DataRowVersion.Original];
				string viewNewName = (string)dr[NAMECOLUMNFORALL];

				// Get view from db if the view is not new.  
				if (! create)
				{
					try
					{
						view = ConnCtx.GetView(viewOldName, viewOwnerSchema);
					}
					catch (Exception ex)
					{
						OracleSVCDbg.WriteLine("Exception while fetching views.");
						OracleSVCDbg.WriteStackTrace();
						OracleSVCDbg.WriteLine(ex);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
							"OracleUILViewDesDocData.OnCreateSqlStmt for View designer: " + Caption, 
							"Exception while fetching views", 0, ex);
						errorMessage = ex.Message;
						errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorFetching), viewOwnerSchema + "." + viewOldName) + "\n" + ex.Message;
						return sqlTxt;
					}

					// if not existing, behave as create new view 
					if (view == null)
					{
						dr["Create"] = true;
						create = true;
						OnSave_CommitColumn(dr, "Create");
					}
				}

				bool		orReplaceSuggested = false;

				// If the target name is taken, a DROP for that view is added to the script without
				// asking the user. OmoException code -1451 during initialization skips the drop,
				// as in OnSave.
				if (create || viewOldName != viewNewName)
				{

					// check if view with new name already exists.
					ViewBase		newView = null;
					try
					{
						newView = ConnCtx.GetView(viewNewName, viewOwnerSchema);
					}
					catch (Exception ex)
					{
						OracleSVCDbg.WriteLine("Exception while fetching view.");
						OracleSVCDbg.WriteStackTrace();
						OracleSVCDbg.WriteLine(ex);
						errorMessage = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorFetching), viewOwnerSchema + "." + viewNewName);
						OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
							"OracleUILViewDesDocData.OnCreateSqlStmt for View designer: " + Caption, 
							"Exception while fetching view.", 0, ex);
						errorMessage = ex.Message;
						return sqlTxt;
					}

					// drop the view that already holds the new name
					if (newView != null)
					{
						try
						{
							if (! newView.IsInitialized)
							{
								newView.Initialize();
							}
						}
						catch (Exception ex)
						{
							OracleSVCDbg.WriteLine("Exception while initializing view before drop.");
							OracleSVCDbg.WriteStackTrace();
							OracleSVCDbg.WriteLine(ex);
							OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
								"OracleUILViewDesDocData.OnCreateSqlStmt for View designer: " + Caption, 
								"Exception while initializing view before drop.", 0, ex);
							if (ex is OmoException &&
								((OmoException)ex).ErrorCode == -1451)
							{
								goto CREATE_VIEW;
							}
							dr[NAMECOLUMNFORALL] = viewOldName;
							errorMessage = ex.Message;
							return sqlTxt;
						}
						sqlTxt.Append(newView.GetDropSQL(OracleUILConn.AppendSchemaName) + ";\r\n");
					}
				}

				// Reached directly or by goto. Non-null view is guaranteed when create is false,
				// for the same reason as in OnSave.
				CREATE_VIEW:
				// If view exists in the database, then
				// always create a new view object with all of the designer
				// values because the user may have made changes to the
				// view in the database after the designer prepared the
				// old view object.
				if (! create)
				{
					orReplaceSuggested = true;
					view = (ViewBase)((TableViewBase)view).Clone();
				}

				// do rename if needed and need not drop view
				if (! create && viewNewName != viewOldName)
				{
					string		renameStr = string.Format("\"{0}\"", viewNewName);
					// The rename is scripted in place. Committing the name column on the copy then
					// keeps the rename from counting as a change below.
					sqlTxt.Append(view.GetRenameSQL(renameStr, OracleUILConn.AppendSchemaName) + ";\r\n");

					// commit user changes to other fields
					OnSave_CommitColumn(dr, NAMECOLUMNFORALL);
				}
				
				// With nothing else changed, the script may hold only a drop or rename, or be
				// empty.
				if (!create && GetChangedColumns(dr).Count == 0)
				{ // save did nothing, no updates to view. report success.
					return sqlTxt;
				}

				Schema schema = ConnCtx.OmoSchema;

                // Builds a fresh view object from the copied row, just as OnSave does, but with
                // the single current schema as owner.
                switch ((ViewType)dr["Type"])
                {
                    case ViewType.Relational:
                        view = new RelationalView(schema);
                        break;
                    case ViewType.XML:
                        view = new XMLView(schema);
                        break;
                    case ViewType.Object:
                        view = new ObjectView(schema);
                        break;
                }
                ((OmoObject)view).OwnerSchemaName = string.Format("\"{0}\"", viewOwnerSchema);
				((OmoObject)view).Name = string.Format("\"{0}\"", viewNewName);

				    if (view is XMLView)
				    {
					    // set xmlschema and xmlschemaown
					    XMLView	xmlView = (XMLView)view;
					    if (((string)dr["XmlSchema"]) != string.Empty)
					    {
						    string	str = (string)dr["XmlSchema"];
						    xmlView.XmlSchema = str;
						    if (str == string.Empty)
						    {
							    //schema set to null, so also set rootelement and owner to null, if any
							    xmlView.XmlSchema = string.Empty;
							    xmlView.XmlRootElement = string.Empty;
						    }
						    else
						    {
							    // must make sure that root element is also set
							    string	rootElement = (string)dr["XmlRootElm"];
							    if (rootElement == string.Empty)
							    {
								    view = null;
								    return sqlTxt;
							    }
							    xmlView.XmlRootElement = rootElement;
						    }
					    }
					    xmlView.ObjectIdentifier = (string)dr["OID"];
				    }
				    else if (view is ObjectView)
				    {
					    ObjectView objView = view as ObjectView;
					    objView.ObjectIdentifier = (string)dr["OID"];
					
					    bool	subView = (bool)dr["IsSubView"];

					    objView.ViewTypeOwner = string.Format("\"{0}\"", (string)dr["ViewTypeOwner"]);
					    objView.ViewType = string.Format("\"{0}\"",(string)dr["ViewTypeName"]);

					    if (subView)
						    objView.SuperView = string.Format("\"{0}\"",(string)dr["SuperViewName"]);
				    }
				    view.ReadOnly = (bool)dr["ReadOnly"];
				    //cant set check option on read only views.
					view.CheckOption = view.ReadOnly ? false : (bool)dr["CheckOption"];
				    string		txtStr = (string)dr["QueryText"];
				    if (txtStr.Trim() == string.Empty)
				    {
					    errorMessage = OracleSVCRes.GetString(OracleRESStr.MsgEmptyQueryText);
					    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, 
						    "OracleUILViewDesDocData.OnCreateSqlStmt for View designer: " + Caption, 
						    "Error when generating create or alter SQL statements for view " + view.OwnerSchemaName + "." + view.Name + " - The query text cannot be empty.", 0);
					    view = null;
					    return sqlTxt;
				    }
				    view.Text = txtStr;


				if (!create)
				{
					//we get the view so that ExistsInDB returns true. Init() can NOT be used
					//because then the metadata has to be refreshed for it to be refreshed
					ConnCtx.GetView(view.Name, view.OwnerSchemaName);
				}

				// Create sql representing save actions
				if (orReplaceSuggested)
				{
					// Statements coming back from the view object do not all end in a semicolon.
					// One is added only where missing, so no line gets a double semicolon.
					ArrayList		cr_texts = view.GetCreateOrReplaceSQLs(false, OracleUILConn.AppendSchemaName);
					//append a semicolon, as not all strings returned from goal have it
					foreach (string str in cr_texts)
					{
						if (! str.EndsWith(";")) 
							sqlTxt.Append(str + ";\r\n");
						else
							sqlTxt.Append(str + "\r\n");
					}
				}
				else
				{
					ArrayList		cr_texts = ((TableViewBase)view).GetCreateSQLs(false);
					//append a semicolon, as not all strings returned from goal have it
					foreach (string str in cr_texts)
					{
						if (! str.EndsWith(";")) 
							sqlTxt.Append(str + ";\r\n");
						else
							sqlTxt.Append(str + "\r\n");
					}
				}

				// update doc data values
				dr["Create"] = false;
				create = false;
				dataSet.AcceptChanges();

			return sqlTxt;
		}

		//--------------------------------------------------------------------------
		//  OnSave_CommitColumn
		//--------------------------------------------------------------------------
		void			OnSave_CommitColumn(
			DataRow					dr,
			string					columnName)
		{
			// Accepts the change of one column while leaving every other column's edit pending. It
			// saves the current values, resets the other columns to Original, accepts the row,
			// then writes the saved values back. Example: with Name changed from V1 to V2 and
			// QueryText edited, committing Name makes V2 the Original name, and QueryText still
			// shows as changed. The row must already have an Original version, which holds once
			// the row has been accepted.
			DataColumnCollection		columns = dr.Table.Columns;
			DataColumn					column = columns[columnName];
			object[]					oldColumns = dr.ItemArray;
			foreach (DataColumn col in columns)
			{
				if (col == column)
					continue;
				dr[col] = dr[col, DataRowVersion.Original];
			}
			dr.AcceptChanges();
			dr.ItemArray = oldColumns;
		}

		//--------------------------------------------------------------------------
		//  GetOEConnCtx
		//--------------------------------------------------------------------------
		static OracleUILConnCtx		GetOEConnCtx(string viewSchema,
																OracleUILConnCtx connCtx)
		{
			return null;
		}

		//--------------------------------------------------------------------------
		//  GetChangedColumns
		//--------------------------------------------------------------------------
		ICollection GetChangedColumns(DataRow dr)
		{
			ArrayList ar = new ArrayList();

			foreach (DataColumn dc in dr.Table.Columns)
			{
				// Reads both versions of each column, so the row must have an Original version.
				object cur = dr[dc.ColumnName, DataRowVersion.Current];
				object org = dr[dc.ColumnName, DataRowVersion.Original];

				// Values are boxed, so two equal values can be different references. The reference
				// check only shortcuts identical objects, and Equals decides the rest. For
				// example, false against false is not reported, while "V1" against "V2" is.
				if (cur != org && (cur == null || ! cur.Equals(org)))
					ar.Add(dc);
			}

			return ar;
		}

		/// <summary>
		/// Returns the live row itself, so edits through it go straight into the document's state.
		/// OnRefresh replaces this row, so the returned reference goes stale after a refresh.
		/// </summary>
		public DataRow GetGeneralRow()
		{
			return m_drGen;
		}
		#endregion Other Methods

		#region Implementations of abstract methods in OracleUILDocDataBase
		/// <summary>
		/// The type of omo object (table, view etc..) which this document data is supporting
		/// </summary>
		public override OracleUILObjectType ObjectType
		{
			get { return OracleUILObjectType.View;}
		}

		/// <summary>
		/// Return name of the object (table,view e.t.c) that is opened in this document window
		/// </summary>
		/// <returns></returns>
		public override string GetObjectName()
		{
			// Reads the first row of the General table, which is the same row as m_drGen.
			return (string)DataSet.Tables[DATATABLEFORVIEW].Rows[0][NAMECOLUMNFORALL];
		}


		/// <summary>
		/// Refresh the omo associated with the object (table, view etc..) being viewed or modified by the 
		/// designer window.
		/// Throws exception if refresh fails
		/// </summary>
		/// <param name="eventArgs"></param>
		public override void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
		{
			ViewBase		view = null;

			try
			{
				string	viewName = (string)m_drGen[NAMECOLUMNFORALL];
				string	viewOwnerSchema = (string)m_drGen[VIEWSCHEMACOLUMN];

				// Only a view still in the database is initialized if needed and then refreshed. A
				// missing view is left for OnRefresh to report after its own lookup.
				view = ConnCtx.GetView(viewName, viewOwnerSchema);
				if (view != null && view.State == ObjectState.InDatabase)
				{
					if (!view.IsInitialized)
					{
						view.Initialize();
					}
					view.Refresh();
				}
			}
			catch(Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);

				// The name is empty if the lookup itself failed. The exception is logged and then
				// rethrown, so the caller turns it into a refresh error.
				string	viewFullName = view == null ? string.Empty : view.OwnerSchemaName + "." + view.Name;
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
					"OracleUILViewDesDocData.OnRefreshDbObject for view designer: " + Caption, 
					"Exception when refreshing view object: " + viewFullName, 0, ex);
				throw ex;
			}
		}
		#endregion  Implementations of abstract methods in OracleUILDocDataBase
	}
}
