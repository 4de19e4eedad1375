using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Interop;
using System.Text;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using IVs = Microsoft.VisualStudio.Data.Services.SupportEntities.Interfaces;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Services.SupportEntities.Editors;
using System.Data;
using System.Xml.Xsl;
namespace Oracle.VsDevTools
{
	/* 
	/// <summary>
	/// Base for document data items in the UI manager package.
	/// </summary>	
	*/
	public abstract class OracleUILDocDataBase : IDisposable
	{		
		protected const string DocIDFormat = "{0}/{1}/{2}/{3}";
		protected const string DocIDFormatWithOutSchema = "{0}/{1}/{2}";
		internal static Regex ConnNameInvalidCharsRegex = new Regex("[\"<>|]", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
		internal static string ConnNameInvalidCharReplaceChar = "_";
		/// <summary>
		/// These static maps are shared by every document and are not locked, so they rely on being
		/// used from a single thread.
		/// </summary>
		internal static Dictionary<string, string> UniqueDocIdToModifiedDocId = new Dictionary<string, string>();
		internal static Dictionary<string, string> ModifiedDocIdToUniqueDocId = new Dictionary<string, string>();
		internal const string DocIDResultType = "[RESULT]";
		
		public event OracleUILDocDataPropsChangedEventHandler PropsChanged;
		public event OracleUILDocViewEventHandler ViewAdded;
		public event OracleUILDocViewEventHandler ViewRemoved;
		public event EventHandler QueryRefresh;
		public event EventHandler Refreshing;
		public event EventHandler RefreshError;
		public event EventHandler Refreshed;
		public event EventHandler QuerySave;
		public event EventHandler Saving;
		public event EventHandler SaveError;
		public event EventHandler Saved;
		public event EventHandler RefreshedDBObject;
		public event EventHandler QueryRefreshDBObject;

		public OracleUILDocDataBase() : this(null)
		{
          m_isValidationError = false;
          m_isSERename = false;
		}

		protected string m_objectNameUsedInIDCaption = "New";
		protected string m_ownerSchemaNameUsedInIDCaption = "New";
		public OracleUILDocDataBase(OracleUILConnCtx connCtx)
		{
			bool validStack = false;
			m_isSERename = false;
			try
			{
				m_connCtx = connCtx;
				
				m_vsgDocData = CreateVSGDocData();
				m_vsgDocData.Closed += new EventHandler(OnVSGDocDataClosed);
				// The default caption and id come from the hash code, so a new document has a
				// placeholder id until a subclass sets a real one.
				m_caption = "Doc" + this.GetHashCode();
				m_id = m_caption;
				m_uivDocViews = new ArrayList();
				// Callers get a read-only wrapper; views are added and removed only through
				// OnViewAdded and OnViewRemoved.
				m_uivDocViewsReadOnly = ArrayList.ReadOnly(m_uivDocViews);
				OracleUILGlobal.OnDocAdded(this);
				validStack = true;
				m_isValidationError  = false;
			}
			finally
			{
				// The assert fires when a step above threw, since validStack is set only after
				// they all succeed.
				OracleSVCDbg.Assert(validStack);
			}
		}

		#region Disposing

		~OracleUILDocDataBase()
		{
			if(!m_isDisposed)
			{
				try
				{
					Dispose(false);
					OracleSVCDbg.Assert(m_isDisposed, "Dispose was called, but m_isDisposed was false.");
				}
				catch(Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during Dispose");
					OracleSVCDbg.WriteLine(e);
				}
			}
			//Do not change this code. Put cleanup code in Dispose(bool disposing) above
		}
		/* 
		/// <summary>
		/// Dispose this object.
		/// </summary>
		*/
		public void Dispose()
		{
			if(m_isDisposed)
			{
				return;
			}
			try
			{
				Dispose(true);
				OracleSVCDbg.Assert(m_isDisposed, "Dispose was called, but m_isDisposed was false.");
			}
			catch(Exception e)
			{
				OracleSVCDbg.Assert(false, "Exception during Dispose");
				OracleSVCDbg.WriteLine(e);
			}
			//Do not change this code. Put cleanup code in Dispose(bool disposing) above
		}
		/* 
		/// <summary>
		/// Returns true if the object has already been disposed.
		/// </summary>
		*/
		public bool IsDisposed
		{
			get
			{
				return m_isDisposed;
			}
		}

		private bool m_isSERename;
		internal bool IsSERename
		{
			get
			{
				return m_isSERename;
			}

			set
			{
				m_isSERename = value;
			}
		}
		/* 
		/// <summary>
		/// Dispose method that actually disposes the objects. Override this method in a subclass to add more cleanup code.
		/// </summary>
		*/
		protected virtual void Dispose(bool disposing)
		{
			if(IsDisposed)
			{
				return;
			}
			if(disposing)
			{
				if(m_vsgDocData != null)
				{
					m_vsgDocData.Dispose();
				}
				if(m_propsChanged != null)
				{
					m_propsChanged.Clear();
				}
				if(m_uivDocViews != null)
				{
					m_uivDocViews.Clear();	
				}
			}
			// Event subscribers are dropped even during finalization so no handler keeps a
			// disposed document reachable.
			PropsChanged = null;
			ViewAdded = null;
			ViewRemoved = null;
			QueryRefresh = null;
			Refreshing = null;
			RefreshError = null;
			Refreshed = null;
			QuerySave = null;
			Saving = null;
			SaveError = null;
			Saved = null;
			QueryRefreshDBObject = null;
			RefreshedDBObject = null;
			m_vsgDocData = null;
			m_caption = null;
			m_id = null;
			m_uivDocViews = null;
			m_uivDocViewsReadOnly = null;
			m_propsChanged = null;
			m_helpKeywords = null;
			m_userContext = null;
			m_nodePath=null;
			m_isDisposed = true;
		}
		#endregion
		
  /* 
		/// <summary>
		/// Creates a new VSGDocDataBase to wrap our UIL DocData.
		/// </summary>
		/// <returns>The VSGDocDataBase.</returns>
		*/
		public virtual OracleVSGDocDataBase CreateVSGDocData()
		{
			return new OracleVSGDocDataBase(this);
		}
		/* 
		/// <summary>
		/// This is the unique id used in the doc for this object, may be overidden to have
		/// custom document ids
		/// </summary>
		*/
		public string Id
		{
			get
			{
				return m_id;
			}
			set
			{
				if(m_id != value)
				{
					object oldValue = m_id;
					m_id = value;
					OnPropertyChanged(OracleUILDocDataProp.Id, oldValue);
				}
			}
		}
		/* 
		/// <summary>
		/// Gets the VSGDocDataBase associated with this object.
		/// </summary>
		*/
		public OracleVSGDocDataBase VSGDocData
		{
			get
			{
				return m_vsgDocData;
			}
		}
		/* 
		/// <summary>
		/// Gets a collection of the UIVDocViewBase objects associated with this object.
		/// </summary>
		*/
		public ICollection UIVDocViews
		{
			get
			{
				return m_uivDocViewsReadOnly;
			}
		}
		/* 
		/// <summary>
		/// Gets or sets the caption of this object.
		/// </summary>
		*/
		public string Caption
		{
			get
			{
				return m_caption;
			}
			set
			{
				if(m_caption != value)
				{
					object oldValue = m_caption;
					m_caption = value;
					OnPropertyChanged(OracleUILDocDataProp.Caption, oldValue);
				}
			}
		}
		/* 
		/// <summary>
		/// Gets or sets the Node path of this object.
		/// </summary>
		*/
		public string[] NodePath
		{
			get
			{
				return m_nodePath;
			}
			set
			{
				if(m_nodePath != value)
				{
					string[] oldValue = m_nodePath;
					m_nodePath = value;
					OnPropertyChanged(OracleUILDocDataProp.NodePath, oldValue);
				}
			}
		}
		/* 
		/// <summary>
		/// Gets or sets whether the document is new.
		/// </summary>
		*/
		public virtual bool IsNew
		{
			get
			{
				return m_isNew;
			}
			set
			{
				m_isNew = value;
			}
		}
		/* 
		/// <summary>
		/// Gets or sets whether the document is dirty.
		/// </summary>
		*/
		public virtual bool IsDirty
		{
			get
			{
				// A new document always counts as dirty, whatever was last assigned to IsDirty.
				return this.m_isDirty || this.IsNew;
			}
			set
			{
				this.m_isDirty = value;
			}
		}
		/* 
		/// <summary>
		/// Gets the OracleUILConnCtx for this object.
		/// </summary>
		*/
		public virtual OracleUILConnCtx ConnCtx
		{
			get
			{
				return m_connCtx;
			}
		}
		/* 
		/// <summary>
		/// Gets the object name used in IDCaption.
		/// </summary>
		*/
		public string ObjectName
		{
			get
			{
				return m_objectNameUsedInIDCaption;
			}
		}

		public string ObjectSchemaName
		{
			get
			{
				return m_ownerSchemaNameUsedInIDCaption;
			}
		}
		/* 
		/// <summary>
		/// Gets the OracleUILObjectType for this object.
		/// </summary>
		*/
		public virtual OracleUILObjectType ObjectType
		{
			get
			{
				return OracleUILObjectType.Unknown;
			}
		}
		/* 
		/// <summary>
		/// Refreshs this object.
		/// </summary>
		*/
		public OracleUILDocDataRefreshEventArgs Refresh()
		{
			return Refresh(new OracleUILDocDataRefreshArgs());
		}
		/* 
		/// <summary>
		/// Refreshs this object.
		/// </summary>
		*/
		public OracleUILDocDataRefreshEventArgs Refresh(bool force)
		{
			OracleUILDocDataRefreshArgs args = new OracleUILDocDataRefreshArgs();
			args.Force = force;
			return Refresh(args);
		}
		/* 
		/// <summary>
		/// Refreshs this object.
		/// </summary>
		*/
		public OracleUILDocDataRefreshEventArgs Refresh(OracleUILDocDataRefreshArgs args)
		{
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			OracleUILDocDataRefreshEventArgs eventArgs = new OracleUILDocDataRefreshEventArgs(this, args);
			// A forced refresh skips QueryRefresh, so listeners cannot veto it.
			if(!eventArgs.RefreshArgs.Force)
			{
				if(QueryRefresh != null)
				{
					try
					{
						QueryRefresh(this, eventArgs);
					}
					catch(Exception e)
					{
						OracleSVCDbg.Assert(false, "Exception during QueryRefresh.");
						OracleSVCDbg.WriteLine(e);
					}
				}
				if(eventArgs.Cancel)
				{
					return eventArgs;
				}
			}
			if(Refreshing != null)
			{
				try
				{
					Refreshing(this, eventArgs);
				}
				catch(Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during Refreshing.");
					OracleSVCDbg.WriteLine(e);
				}
			}
			try
			{
				OnRefresh(eventArgs);
			}
			catch(Exception e)
			{
				OracleSVCDbg.Assert(false, "Exception during OnRefresh.");
				OracleSVCDbg.WriteLine(e);
				// An exception from the refresh itself is turned into an error notice, and
				// Refreshed is still raised afterwards so listeners always see the end of the
				// cycle.
				OnRefreshError(eventArgs, new OracleUILDocDataError(this, 0, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError), null, false, e, false));
			}
			if(Refreshed != null)
			{
				try
				{
					Refreshed(this, eventArgs);
				}
				catch(Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during Refreshed.");
					OracleSVCDbg.WriteLine(e);
				}
			}
			return eventArgs;
		}
  /* 
		/// <summary>
		/// Internal method called by Refresh to refresh the data.
		/// </summary>
		*/
		public virtual void OnRefresh()
		{
		}
		/* 
		/// <summary>
		/// Internal method called by Refresh to refresh the data.
		/// </summary>
		*/
		protected virtual void OnRefresh(OracleUILDocDataRefreshEventArgs eventArgs)
		{
			OnRefresh();
		}
		/* 
		/// <summary>
		/// Handle a refresh error, given the eventArgs from Refresh.
		/// </summary>
		/// <param name="eventArgs">The eventArgs from and of the Refresh event methods.</param>
		/// <param name="error">The OracleUILDocDataError that describes the error.</param>
		/// <returns>False if the error aborts the refresh, true if the refresh should continue.</returns>
		*/
		protected bool OnRefreshError(OracleUILDocDataRefreshEventArgs eventArgs, OracleUILDocDataError error)
		{
			OracleSVCDbg.Assert(eventArgs != null, "eventArgs cannot be null.");
			OracleSVCDbg.Assert(error != null, "error cannot be null.");
			eventArgs.OnError(error);
			if(RefreshError != null)
			{
				try
				{
					RefreshError(this, eventArgs);
				}
				catch(Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during RefreshError.");
					OracleSVCDbg.WriteLine(e);
				}
			}
			// This gives the same continue rule as for saving, but unlike OnSaveError it leaves
			// Cancel unchanged.
			return error.CanContinue && error.Continue;
		}
  /* 
		/// <summary>
		/// Saves this object and returns true if successful.
		/// </summary>
		/// <returns>True if successful, false otherwise.</returns>
		*/
		public bool Save(OracleUILDocDataSaveArgs args)
		{
			OracleSVCDbg.Assert(args != null, "args cannot be null");
			OracleUILDocDataSaveEventArgs eventArgs = new OracleUILDocDataSaveEventArgs(this, args);
			if(QuerySave != null)
			{
				try
				{
					QuerySave(this, eventArgs);
				}
				catch(Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during QuerySave.");
					OracleSVCDbg.WriteLine(e);
				}
			}
			// Cancel is checked only after QuerySave, so a listener can veto the save before
			// Saving is raised or any data is written.
			if(eventArgs.Cancel)
			{
				return false;
			}
			if(Saving != null)
			{
				try
				{
					Saving(this, eventArgs);
				}
				catch (OracleIntEx e)
                {
                    OracleSVCDbg.Assert(false, "Exception during Saving.");
                    OracleSVCDbg.WriteLine(e);
				}
			}
			try
			{
				OnSave(eventArgs);
			}
			catch(Exception e)
			{
				OracleSVCDbg.Assert(false, "Exception during OnSave.");
				OracleSVCDbg.WriteLine(e);
				OnSaveError(eventArgs, new OracleUILDocDataError(this, 0, OracleSVCRes.GetString(OracleRESStr.MsgUnexpectedError), null, false, e, false));
			}
			if(Saved != null)
			{
				try
				{
					Saved(this, eventArgs);
				}
				catch(Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during Saved.");
					OracleSVCDbg.WriteLine(e);
				}
			}
			// The result reflects Cancel as set by OnSave, OnSaveError or a Saved listener, so any
			// of them can turn the save into a failure.
			return !eventArgs.Cancel;
		}
  /* 
		/// <summary>
		/// Internal method to save data.
		/// </summary>
		/// <returns>True if the data was saved, false otherwise.</returns>
		*/
		public virtual bool OnSave(OracleUILDocDataSaveArgs args)
		{
			return true;
		}
  /* 
		/// <summary>
		/// Internal method to save data.
		/// </summary>
		*/
		protected virtual void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
		{
			// The flag is cleared before focus moves to the save button, so only a validation
			// failure raised during that focus change stops the save.
			m_isValidationError = false;
			((OracleUIVDocViewBase)this.GetDocViews(typeof(OracleUIVDocViewBase))[0]).SetSaveButtonFocus();
			// When validation fails the save is skipped and Cancel is set, so Save returns false
			// in that case.
			if(!m_isValidationError)
			{
				bool saved = OnSave(eventArgs.SaveArgs);
				if(!saved)
				{
					eventArgs.Cancel = true;
					// Error code 2 marks the save as refused by the subclass; it is reported as
					// continuable so the caller can decide what to do next.
					eventArgs.OnError(new OracleUILDocDataError(this, 2, null, null, true, null, true));
				}
			}
			else
			{
				eventArgs.Cancel = true;
			}
			((OracleUIVDocViewBase)this.GetDocViews(typeof(OracleUIVDocViewBase))[0]).ReSetFocusToOrigControl();
			// The flag is cleared again so a failure from this attempt does not block the next
			// save.
			m_isValidationError = false;
		}
  /* 
		/// <summary>
		/// Handle a save error, given the eventArgs from Save.
		/// </summary>
		/// <param name="eventArgs">The eventArgs from the save event methods.</param>
		/// <param name="error">The OracleUILDocDataError that describes the error.</param>
		/// <returns>False if the error aborts the save, true if the save should continue.</returns>
		*/
		protected virtual bool OnSaveError(OracleUILDocDataSaveEventArgs eventArgs, OracleUILDocDataError error)
		{
			OracleSVCDbg.Assert(eventArgs != null, "eventArgs cannot be null.");
			OracleSVCDbg.Assert(error != null, "error cannot be null.");
			eventArgs.OnError(error);
			if(SaveError != null)
			{
				try
				{
					SaveError(this, eventArgs);
				}
				catch(Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during SaveError.");
					OracleSVCDbg.WriteLine(e);
				}
			}
			// Returning true requires both that the error allows continuing and that a listener
			// chose to continue; otherwise the save is marked cancelled.
			if(error.CanContinue && error.Continue)
			{
				return true;
			}
			eventArgs.Cancel = true;
			return false;
		}
  /* 
		/// <summary>
		/// This method is called whenever a property is changed so the document is marked as dirty.
		/// </summary>
		/// <param name="property"></param>
		*/
		private void OnPropertyChanged(OracleUILDocDataProp property, object oldValue)
		{
			if(m_propsChanged == null)
			{
				m_propsChanged = new Hashtable();
			}
			// Only the first old value per property is kept, so after several changes in one batch
			// the notice carries the value from before the batch began, not an intermediate one.
			if(!m_propsChanged.Contains(property))
			{
				m_propsChanged[property] = oldValue;
			}
			OnPropertiesUpdated();
		}
  /* 
		/// <summary>
		/// Tells the document that a series of updates are going to be processed, this allows
		/// the document to stop firing PropsChanged events until EndUpdate is called. Calls to
		/// BeginUpdate and EndUpdate can be nested. If you're doing a significant number of changes
		/// you can optimize by first calling BeginUpdate, processing the changes then calling EndUpdate.
		/// </summary>
		*/
		public void BeginUpdate()
		{
			m_beginUpdates++;
		}
		/* 
		/// <summary>
		/// Tells the document that it is safe to call PropsChanged events again.
		/// </summary>
		*/
		public void EndUpdate()
		{
			// An extra EndUpdate is ignored so the counter never goes negative and batching cannot
			// be stuck off.
			if(m_beginUpdates == 0)
			{
				OracleSVCDbg.Assert(false, "Unmatched EndUpdate call.");
				return;
			}
			m_beginUpdates--;
			OnPropertiesUpdated();
		}
  /* 
		/// <summary>
		/// Internal method when the properties are updated.
		/// </summary>
		*/
		private void OnPropertiesUpdated()
		{
			// Notices are held while any BeginUpdate is outstanding; the last matching EndUpdate
			// flushes everything collected in one PropsChanged event.
			if(m_beginUpdates == 0)
			{
				if(m_propsChanged == null)
				{
					return;
				}
				// The pending set is detached before the event is raised, so changes made by a
				// handler start a new batch instead of mutating the table being reported.
				Hashtable notificationProps = m_propsChanged;
				m_propsChanged = null;
				if(this.PropsChanged != null)
				{
					try
					{
						PropsChanged(this, new OracleUILDocDataPropsChangedEventArgs(this, notificationProps));
					}
					catch(Exception e)
					{
						OracleSVCDbg.Assert(false, "Exception during PropsChanged.");
						OracleSVCDbg.WriteLine(e);
					}
				}
			}
		}
  /* 
		/// <summary>
		/// Gets the associated document views of a specified type.
		/// </summary>
		/// <param name="type">The class type of the view required.</param>
		/// <returns>An IList collection of the views of the requested type. If no views were found, an empty list is returned.</returns>
		*/
		public IList GetDocViews(Type type)
		{
			ArrayList returnList = new ArrayList();
			if(this.UIVDocViews != null)
			{
				foreach(OracleUIVDocViewBase view in this.UIVDocViews)
				{
					if(type.IsInstanceOfType(view))
					{
						returnList.Add(view);
					}
				}
			}
			return returnList;
		}
  /* 
		/// <summary>
		/// Internal method called by OracleUIVDocView when it is added to the document.
		/// </summary>
		*/
		public void OnViewAdded(OracleUIVDocViewBase view)
		{
			m_uivDocViews.Add(view);
			if(ViewAdded != null)
			{
				try
				{
					ViewAdded(this, new OracleUILDocViewEventArgs(view));
				}
				catch(Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during ViewAdded.");
					OracleSVCDbg.WriteLine(e);
				}
			}
		}
  /* 
		/// <summary>
		/// Internal method called by OracleUIVDocView when it is removed from the document.
		/// </summary>
		*/
		public void OnViewRemoved(OracleUIVDocViewBase view)
		{
			m_uivDocViews.Remove(view);
			if(ViewRemoved != null)
			{
				try
				{
					ViewRemoved(this, new OracleUILDocViewEventArgs(view));
				}
				catch(Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during ViewRemoved.");
					OracleSVCDbg.WriteLine(e);
				}
			}
			// When the last view is removed the document deregisters itself from the global list;
			// it registered in the constructor.
			if(m_uivDocViews.Count == 0)
			{
				OracleUILGlobal.OnDocRemoved(this);
			}
		}
		/* 
		/// <summary>
		/// Gets or sets the help keywords for this document.
		/// </summary>
		*/
		public string[] HelpKeywords
		{
			get
			{
				return m_helpKeywords;
			}
			set
			{
				m_helpKeywords = value;
			}
		}

		public global::Microsoft.VisualStudio.Shell.Interop.IVsUserContext VsUserContext
		{
			get
			{
				return m_userContext;
			}
			set
			{
				m_userContext = value;
			}
		}

		/* 
		/// <summary>
		/// Writes the message to the oracle vsg output window
		/// </summary>
		/// <param name="str">The message.</param>
		*/
		protected void WriteToOutputWindow(OracleRESStr str, params object[] args)
		{
			WriteToOutputWindow(OracleSVCRes.GetString(str), args);
		}
		/* 
		/// <summary>
		/// Writes the message to the oracle vsg output window
		/// </summary>
		/// <param name="s">The message.</param>
		*/
		protected void WriteToOutputWindow(string s, params object[] args)
		{
			OracleSVCDbg.Assert(s != null, "s cannot be null");
			if(args.Length > 0)
			{
				s = string.Format(s, args);
			}
			OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(s);
		}
		/* 
		/// <summary>
		/// Writes the messages to the oracle vsg output window
		/// </summary>
		/// <param name="strings">The messages.</param>
		*/
		protected void WriteToOutputWindow(ICollection strings)
		{
			foreach(string s in strings)
			{
				OracleSVCDbg.Assert(s != null, "s cannot be null");
				WriteToOutputWindow(s);
			}
		}

		public void DisplayPreviewSqlDialog()
		{
			try
			{
				string errorMessage = string.Empty;
				StringBuilder sql = OnCreateSqlStmt(out errorMessage);
				// An error message replaces any partial SQL, so the user sees only the "no pending
				// changes" text plus the error, and never a half-built statement.
				if (errorMessage.Length > 0 || sql.Length == 0)
				{
					if (errorMessage.Length > 0)
					{
						sql.Length = 0;
					}
					sql.Append(OracleSVCRes.GetString(OracleRESStr.MsgNoPendingSQLChanges));
					if (errorMessage.Length > 0)
					{
						sql.AppendLine();
						sql.Append(errorMessage);
					}
					OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, sql.ToString(), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
					return;
				}

				// External authentication for a user or role is passed to the dialog as a one-time
				// DDL case; every other object type leaves this false.
				bool isOneTimeDDL = false;
				if (ObjectType == OracleUILObjectType.User)
				{
					if(this is OracleUILUserDesDocData)
					{
						Oracle.Management.Omo.AuthenticationType auth= (Oracle.Management.Omo.AuthenticationType)((OracleUILUserDesDocData)this).DataSet.Tables["BasicProps"].Rows[0]["AuthType"];
						if(auth==Oracle.Management.Omo.AuthenticationType.External)
						{
							isOneTimeDDL= true;
						}
					}
				}
				else if (ObjectType == OracleUILObjectType.Role)
				{
					if(this is OracleUILRoleDesDocData)
					{
						Oracle.Management.Omo.AuthenticationType auth = (Oracle.Management.Omo.AuthenticationType)((OracleUILRoleDesDocData)this).DataTable.Rows[0]["AuthType"];
						if (auth == Oracle.Management.Omo.AuthenticationType.External)
						{
							isOneTimeDDL = true;
						}
					}
				}
				OracleUILPreviewSqlDialog dialog = new OracleUILPreviewSqlDialog(sql, GetObjectName(), this.ObjectSchemaName, ObjectType, ConnCtx,isOneTimeDDL);
				dialog.Run();
			}
			catch
			{
			}
		}

		public virtual StringBuilder OnCreateSqlStmt(out string errorMessage)
		{
			errorMessage = string.Empty;
			return new StringBuilder();
		}

		/* 
		/// <summary>
		/// Event handler called when the VSG DocData is closed.
		/// </summary>
		*/
		private void OnVSGDocDataClosed(object sender, EventArgs e)
		{
			// Closing the shell document disposes this object, which in turn disposes the shell
			// document it wraps.
			Dispose();
			OracleUILGlobal.VSGPkg.ForceGCOnNextIdle();
		}

        /*
			/// <summary>
			/// Returns User-Friendly Document ID
			/// 
			/// </summary>
		*/
       internal static string GetDocId(string objectName, string objectOwnerSchemaName, string typeOfObject, string connId)
        {
            //Format the docid
            string docId = String.Empty;
            // An empty schema yields the three-part form connId/type/name; a non-empty one yields
            // connId/type/schema/name. A null schema throws here rather than taking either path.
            if (objectOwnerSchemaName.Equals(String.Empty))
            {
                docId = string.Format(DocIDFormatWithOutSchema, connId, typeOfObject, objectName);
            }
            else
            {
                docId = string.Format(DocIDFormat, connId, typeOfObject, objectOwnerSchemaName, objectName);
            }

            //If the doc has been previously re-written, return the modified name
            if (UniqueDocIdToModifiedDocId.ContainsKey(docId))
            {
                return UniqueDocIdToModifiedDocId[docId];
            }

            //Rewrite the docid
            string modifiedDocId = ConnNameInvalidCharsRegex.Replace(docId, ConnNameInvalidCharReplaceChar);

            //Ensure we dont have any duplicates
            string modifiedDocIdAdd = modifiedDocId;
            int i = 1;
            while (ModifiedDocIdToUniqueDocId.ContainsKey(modifiedDocIdAdd))
            {
                // The loop appends 1, 2, 3... to the rewritten id until it is unused, so two raw
                // ids that differ only in replaced characters (for example one containing a quote,
                // the other an underscore) still get distinct document ids.
                modifiedDocIdAdd = String.Format("{0}{1}", modifiedDocId, i++);
            }

            //We are done  
            UniqueDocIdToModifiedDocId.Add(docId, modifiedDocIdAdd);
            ModifiedDocIdToUniqueDocId.Add(modifiedDocIdAdd, docId);
            return modifiedDocIdAdd;
        }
		protected OracleUILConnCtx m_connCtx;
		private OracleVSGDocDataBase m_vsgDocData;
		private ArrayList m_uivDocViews;
		private ArrayList m_uivDocViewsReadOnly;
		private bool m_isDirty;
		private bool m_isNew;
		private string m_caption;
		private int m_beginUpdates;
		private Hashtable m_propsChanged;
		private string m_id;
		private string[] m_helpKeywords;
		private IVsUserContext m_userContext;
		private string[] m_nodePath;
		private bool m_isDisposed;
		public virtual void QueryClose()
		{ }


		public virtual string GetObjectName()
		{
			return ObjectName;
		}

		public void RefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
		{
			OracleSVCDbg.Assert(eventArgs != null, "RefreshEventArgs cannot be null");
			if (!eventArgs.RefreshArgs.Force)
			{
				if (QueryRefreshDBObject != null)
				{
					try
					{
						QueryRefreshDBObject(this, eventArgs);
					}
					catch (Exception e)
					{
						OracleSVCDbg.Assert(false, "Exception during QueryRefreshDBObject.");
						OracleSVCDbg.WriteLine(e);
					}
				}
				if (eventArgs.Cancel)
				{
					return;
				}
			}

			if (RefreshedDBObject != null)
			{
				try
				{
					// While a rename is under way the refreshed notice is suppressed, but
					// QueryRefreshDBObject still runs and can cancel.
					if(!this.IsSERename)RefreshedDBObject(this, eventArgs);
				}
				catch (Exception e)
				{
					OracleSVCDbg.Assert(false, "Exception during RefreshedDBObject.");
					OracleSVCDbg.WriteLine(e);
				}
			}
		}

		public virtual void OnRefreshDBObject(OracleUILDocDataRefreshEventArgs eventArgs)
		{}
  		private bool m_isValidationError ;
		public bool IsValidationError
		{
		    get
		    {
		        return this.m_isValidationError;
		    }

		    set
		    {
		        this.m_isValidationError = value;
		    }
		}
	}
}
