using System;
using System.IO;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Document data implementation to hold query document in a conn.
	/// </summary>
	public class OracleUILQueryDoc : OracleUILDocDataBase
	{
		#region Private Member Variables.

		/// <summary>
		/// Every caption and the document Id are built from this connection's Name and Id, so it
		/// must be set before anything else in the constructor uses it.
		/// </summary>
		OracleUILConn m_uilConn;
		/// <summary>
		/// Only changes once a script file name is known; the IsDirty setter ignores writes while
		/// no file is attached.
		/// </summary>
		private bool m_isDirty = false; //Set to true when any changes in editor need to be saved
		private bool m_readOnly = true;
		private string m_captionWithoutFilename = string.Empty;
		/// <summary>
		/// Holds the file open between Open and Save so the next plain Save writes to the same
		/// file; it is closed and cleared after every successful write.
		/// </summary>
		private Stream m_fileStream;
		private string m_scriptFilename;
		#endregion Private Member Variables.

		#region Public Properties

		/// <summary>
		/// Conn that will be used by this query object.
		/// </summary>
		public OracleUILConn Conn
		{
			get
			{
				return m_uilConn;
			}
		}

		/// <summary>
		/// Returns the UIL Conn context in which the node resides.
		/// </summary>
		public override OracleUILConnCtx ConnCtx
		{
			get
			{
				// Created lazily on first access and then reused for the life of the document.
				if (m_connCtx == null)
				{
					m_connCtx = new OracleUILConnCtx(m_uilConn);
				}
				return m_connCtx;
			}
		}

		/// <summary>
		/// Name of the sql file if this query editor was invoked using Open File mechanism 
		/// Null otherwise
		/// </summary>
		public string ScriptFileName
		{
			get
			{
				return m_scriptFilename;
			}
			set
			{
				// The stream is closed and dropped here so the next save reopens the new file name
				// instead of writing to the old stream.
				m_scriptFilename = value;
				if (m_fileStream != null)
				{
					m_fileStream.Close();
					m_fileStream = null;
				}
				//Change the caption when the filename changes
				UpdateCaption();
			}
		}

		/// <summary>
		/// Returns true if this query editor was opened using a file.
		/// </summary>
		public bool IsFileOpen
		{
			get
			{
                return m_scriptFilename != null;
			}
		}

		/// <summary>
		/// Returns whether the query window is read-only.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return m_readOnly;
			}
		}

		/// <summary>
		/// Gets/Sets If the fileContent is dirty and need to be saved when file closed
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				return m_isDirty;
			}
			set
			{
				// A query window with no file has nothing to save, so it never reports itself
				// dirty and never prompts on close.
				if (m_scriptFilename != null)
					m_isDirty = value;
			}
		}

		public string CaptionWithoutFilename
		{
			get
			{
				return m_captionWithoutFilename;
			}
		}
		#endregion Public Properties

		#region Constructor

		/// <summary>
		/// Constructor to initialize various fields and event listeners
		/// </summary>
		/// <param name="uilConn">Conn to use for this query editor</param>
		public OracleUILQueryDoc(OracleUILConn uilConn)
		{
			// Any failure is only logged, so a half-built document can still be returned; code
			// that uses Caption, Id or NodePath must tolerate defaults.
			try
			{
				m_uilConn = uilConn;
				m_readOnly = true;
				// Kept apart from Caption so the plain form stays available after UpdateCaption
				// appends the file name.
				m_captionWithoutFilename = string.Format("ORACLE://{0}/{1}", m_uilConn.Name, OracleSVCRes.GetString(OracleRESStr.CaptionQuery));

				//
				// Update the Id.
				//
				Id = GetId(uilConn);

				//
				// Set the caption.
				//
				Caption = m_captionWithoutFilename;

				//
				// Set the Help Keywords.
				//
				HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Oracle_Query_Window" };

				//
				// Set the Node Path.
				//
				NodePath = (string[])OracleUILConnNode.GetPath(m_uilConn).ToArray(typeof(string));

				//
				// Handle the Closed event on the Doc Data.
				//
				VSGDocData.Closed += new EventHandler(OnCloseQueryWindow);
			}
			catch (Exception ex)
			{
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryDoc.OracleUILQueryDoc", "Exception in constructor", 0, ex);
			}
		}
		#endregion Constructor

		/// <summary>
		/// Handler for when the Query Window is closed.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event Arguments</param>
		private void OnCloseQueryWindow(object sender, EventArgs e)
		{
			OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleUILQueryDoc.OnCloseQueryWindow", "Closed Oracle Query Window", 0, null);
		}

		/// <summary>
		/// Event handler for OnRefresh. Does nothing.
		/// </summary>
		public override void OnRefresh()
		{
		}

		/// <summary>
		/// Function to update the caption depending on the file open
		/// </summary>
		internal void UpdateCaption()
		{
			if (m_scriptFilename != null)
				Caption = string.Format("ORACLE://{0}/{1}::{2}", m_uilConn.Name, OracleSVCRes.GetString(OracleRESStr.CaptionQuery), m_scriptFilename);
			else
				Caption = string.Format("ORACLE://{0}/{1}", m_uilConn.Name, OracleSVCRes.GetString(OracleRESStr.CaptionQuery));
		}

		#region VSIP OnSave interface method

		/// <summary>
		/// Implementation of the Save method defined on the document data.
		/// </summary>
		/// <param name="args">SaveType</param>
		/// <returns>back into Dev environment</returns>
		public override bool OnSave(OracleUILDocDataSaveArgs args)
		{
			// A null argument is rejected before the try block, so it is not swallowed by the
			// catch below.
			OracleSVCDbg.ThrowIf(args == null);
			try
			{
				// Call the custom save methods
				bool bShowSaveDialog = false;

                if (args.SaveType == OracleUILDocDataSaveType.SaveAs)
                    bShowSaveDialog = true;

                // Assumes at least one query view exists; with none, indexing throws and the catch
                // below only logs it.
                OracleUIVQueryDoc queryView = GetDocViews(typeof(OracleUIVQueryDoc))[0] as OracleUIVQueryDoc;
				bool bOk = SaveContentToFile(queryView.GetEditorContents(), bShowSaveDialog);
				UpdateCaption();

                // On Save As a cancelled dialog leaves the dirty flag as it was, while a plain
                // Save marks the document dirty whenever writing fails.
                if (args.SaveType == OracleUILDocDataSaveType.SaveAs)
                {
                    if (bOk)
                        IsDirty = false;
                }
                else
                    IsDirty = !bOk;
			}
			catch (Exception e)
			{
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryDoc.OnSave", "Exception when saving changes in query editor to a file", 0, e);
			}
			// Always returns true, even when the save failed or was cancelled; the real outcome
			// shows only through IsDirty.
			return true;
		}
		#endregion VSIP OnSave interface method

		internal Oracle.Management.Omo.DatabaseVersion GetDatabaseVersion()
		{
			return m_uilConn.GetDBVersionFromMeltalinConn();
		}

        #region File Methods

        /// <summary>
        /// Function to get the file content into editor using Open File Dialog.
        /// </summary>
        /// <param name="content">This method sets the content from the file to this variable
        /// If user cancels or the display of dialog fails, the content is set to string. Empty
        /// </param>
        /// <returns>TRUE if open file is successful else FALSE</returns>
        public bool OpenScriptFileForEdit(out string content)
        {
            content = string.Empty;
            // A stream still held from a previous open is closed before the reference is dropped.
            if (m_fileStream != null)
                m_fileStream.Close();
            m_fileStream = null;

            //Prompt the dialog to get the file to open in the editor
            bool isFileSelected;

            System.Windows.Forms.OpenFileDialog myDialog = new System.Windows.Forms.OpenFileDialog();
            if (m_scriptFilename != null)
                myDialog.FileName = m_scriptFilename;

            myDialog.Filter = OracleSVCRes.GetString(OracleRESStr.QueryFileFilter);
            myDialog.FilterIndex = 1;
            myDialog.RestoreDirectory = true;
            myDialog.Multiselect = false;
            myDialog.CheckFileExists = true;
            myDialog.CheckPathExists = true;
            // A cancelled dialog returns false and leaves content empty and the file name
            // unchanged.
            isFileSelected = (myDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK);

            if (isFileSelected)
            {
                try
                {
                    //Get the content from the file and set the stream
                    this.m_fileStream = System.IO.File.Open(myDialog.FileName, FileMode.Open, FileAccess.ReadWrite);
                    var sr = new StreamReader(m_fileStream);
                    // The reader is not disposed on purpose, because disposing it would also close
                    // the shared file stream.
                    content = sr.ReadToEnd();
                    // Set only after the read succeeds, so a failed open leaves the previous file
                    // name in place.
                    m_scriptFilename = myDialog.FileName;
                }
                catch (Exception e)
                {
                    if (m_fileStream != null)
                    {
                        m_fileStream.Close();
                        m_fileStream = null;
                    }
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryDoc.OpenScriptFileForEdit", "Exception when opening a file for editing in query editor using Open File Dialog", 0, e);
                    isFileSelected = false;
                }
            }
            // Reports whether a file was picked and read; a read failure returns false with empty
            // content.
            return isFileSelected;
        }

        /// <summary>
        /// Function to save the content to the file using Save File dialog box.
        /// First time through, it displays the dialog and then the succeeding attempts to save goes to the same file
        /// </summary>
        /// <param name="content">this variable will be used to save in the file</param>
        /// <param name="bShowSaveDialog">Setting this variable to true will re-prompt the Save File Dialog unless the caller
        /// cancels it. By default it is set to false</param>
        /// <returns>TRUE if save operation was successful. FALSE if save is cancelled by user or if file save did not 
        /// succeed</returns>
        public bool SaveContentToFile(string content, bool bShowSaveDialog)
        {
            // Stays true when no dialog is shown, so a plain Save to a known file goes straight to
            // writing.
            bool bOk = true;
            StreamWriter sw = null;
            try
            {
                //if the filename is null or SaveAs is invoked by the user, display the Save File Dialog
                if (m_scriptFilename == null || bShowSaveDialog)
                {
                    System.Windows.Forms.SaveFileDialog myDialog = new System.Windows.Forms.SaveFileDialog();
                    if (m_scriptFilename != null)
                        myDialog.FileName = m_scriptFilename;

                    myDialog.Filter = OracleSVCRes.GetString(OracleRESStr.QueryFileFilter);
                    myDialog.FilterIndex = 1;
                    myDialog.RestoreDirectory = true;
                    myDialog.CheckPathExists = true;
                    myDialog.OverwritePrompt = true;
                    bOk = (myDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK);

                    if (bOk)
                    {
                        //Set the new stream and filename
                        if (this.m_fileStream != null)
                        {
                            this.m_fileStream.Close();
                            this.m_fileStream = null;
                        }
                        // Opening the chosen file replaces any stream kept from Open, which was
                        // closed just above.
                        this.m_fileStream = myDialog.OpenFile();
                        this.m_scriptFilename = myDialog.FileName;
                    }
                }
                if (bOk)
                {
                    //If the stream is still null, open the existing file
                    if (m_fileStream == null)
                        m_fileStream = new System.IO.FileStream(m_scriptFilename, FileMode.Open, FileAccess.ReadWrite); ;

                    sw = new StreamWriter(m_fileStream);

                    // Truncates to zero first so shorter new content leaves no trailing bytes from
                    // the old file.
                    this.m_fileStream.SetLength(0);
                    this.m_fileStream.Flush();

                    //Set the write point to start of the file
                    this.m_fileStream.Seek(0, System.IO.SeekOrigin.Begin);

                    //Write the contents to the file and close/flush the stream
                    sw = new StreamWriter(m_fileStream);
                    sw.Write(content);

                    sw.Flush();
                    sw.Close();
                    sw = null;
                    // Closing both the writer and the stream means every save after this one
                    // reopens the file by name.
                    m_fileStream.Close();
                    m_fileStream = null;
                }
            }
            catch (Exception e)
            {
                if (sw != null)
                    sw.Close();
                if (m_fileStream != null)
                    m_fileStream.Close();
                sw = null;
                m_fileStream = null;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryDoc.SaveContentToFile", "Error saving editor contents to a file using SaveFile dialog", 0, e);
                bOk = false;
            }
            // Returns false after a write exception, because bOk is cleared in the catch block.
            return bOk;
        }

        /// <summary>
        /// Returns query document's ID given a connection.
        /// </summary>
        /// <param name="conn">Document connection</param>
        /// <returns>Query document's ID</returns>
        public static string GetId(OracleUILConn conn)
        {
            // The Id has no file part, so every query document for one connection gets the same
            // Id.
            return OracleUILDocDataBase.GetDocId(string.Empty, string.Empty, "Query", conn.Id);
        }

        /// <summary>
        /// Implementation on Save behavior
        /// </summary>
        /// <param name="eventArgs">Save event arguments</param>
        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
            try
            {
                bool bShowSaveDialog = false;

                if (eventArgs.SaveArgs.SaveType == OracleUILDocDataSaveType.SaveAs)
                    bShowSaveDialog = true;

                OracleUIVQueryDoc queryView = GetDocViews(typeof(OracleUIVQueryDoc))[0] as OracleUIVQueryDoc;
                bool bOk = SaveContentToFile(queryView.GetEditorContents(), bShowSaveDialog);
                UpdateCaption();

                if (eventArgs.SaveArgs.SaveType == OracleUILDocDataSaveType.SaveAs)
                {
                    if (bOk)
                        IsDirty = false;
                }
                else
                    IsDirty = !bOk;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine("Error saving editor contents to file");
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILQueryDoc.OnSave", "Exception saving editor contents to a file", 0, ex);
            }
        }
        #endregion File Methods

        public override OracleVSGDocDataBase CreateVSGDocData()
        {
            OracleVSGDocDataBase vsgDocData = base.CreateVSGDocData();
            // Turns on Save As for this document data so the shell offers that command for query
            // windows.
            vsgDocData.SaveAs = true;
            return vsgDocData;
        }

    }
}
