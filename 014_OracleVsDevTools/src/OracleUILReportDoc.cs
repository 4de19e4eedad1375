using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using Oracle.Management.Omo;
using Microsoft.VisualStudio;

namespace Oracle.VsDevTools {
	/// <summary>
	/// Represent a document holding a Report.
	/// </summary>
	internal class OracleUILReportDoc:OracleUILDocDataBase {

	#region Member Variables
		/// <summary>
		/// Appended to the object's doc id, so the report's id ends in "/Report" and stays apart
		/// from other documents of the same task.
		/// </summary>
		private const string s_strReportId = "Report";
		/// <summary>
		/// Example: a task named T1 gives "T1__Report.txt" before special characters are removed,
		/// since the format adds an underscore and this suffix starts with one.
		/// </summary>
		private const string s_strDefFileNameExt = "_Report.txt";
		private string m_strReport;
		private OmoObject m_omoObject;
		private string m_docTypeString;
		private string m_nodeTypeString;
		private bool m_bSaved;
		// This filename is set if this view has been saved to a file!
		// It is used as the document id and for the caption.
		private string m_strFileName;
	#endregion

	#region Constructor
		/// <summary>
		/// Initialize must run first, because UpdateId and UpdateCaption read the type strings it
		/// sets.
		/// </summary>
		public OracleUILReportDoc(OmoObject omoObj, OracleUILConnCtx connCtx, string strReport):
			base(connCtx) {

			m_omoObject = omoObj;
			m_strReport = strReport;
			Initialize();
			UpdateId();
			UpdateCaption();
		}
	#endregion
        
    #region Public Methos
        /// <summary>
        /// Launch a report document window. If there is already a report document (for the specified
        /// object) opened, activate it.
        /// </summary>
        /// <param name="omoObj">The object for which the Report (document) should be viewed/edited.</param>
        /// <param name="connCtx">Connection context.</param>
        /// <param name="strReport">Report.</param>
        /// <returns></returns>
        public static OracleUILReportDoc LaunchDocWindow(OmoObject omoObj, 
                                                         OracleUILConnCtx connCtx,
                                                         string strReport) {

            OracleUILReportDoc report = null;
            try {
                {
                    // Decide if a document data object already exists and get it
                    string strId = GetDocId(connCtx.UILConn, omoObj);
                    // An existing doc keeps its own text, and strReport is then ignored.
                    report = (OracleUILReportDoc)OracleUILGlobal.GetDoc(strId);
                    if (report == null) {
                        report = new OracleUILReportDoc(omoObj, connCtx, strReport);
                    }
                }

                // Check to see if a view already exists, if so use it rather than creating another VSGdocview
                OracleUIVReportDoc docView = null;
                IList views = report.GetDocViews(typeof(OracleUIVReportDoc));
                bool bNewView;
                if (views.Count > 0) {
                    docView = (OracleUIVReportDoc)views[0];
                    bNewView = false;
                }
                else {
                    docView = new OracleUIVReportDoc(report);
                    bNewView = true;
                }

                // Bring it to the front
                docView.VSGDocView.SetVisible(true, true);

                // Add the command filter
                if (bNewView == true) {
                    ((OracleVSGCodeViewBase)docView.VSGDocView).AddCommandFilter();
                }
            } catch (Exception e1) {
                OracleSVCDbg.WriteLine(e1);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILReportDoc.LaunchDocWindow",
                    "Exception when launching Report window", 0, e1);
            }

            // Null when the lookup or creation of the doc threw.
            return report;
        }

        /// <summary>
        /// Must produce the same string as UpdateId does for an unsaved doc, or LaunchDocWindow
        /// opens a second document for the same task. Once the report is saved, its Id is the file
        /// path and no longer matches this.
        /// </summary>
        internal static string GetDocId(OracleUILConn uilConn, OmoObject omoObject) {
            string docType = String.Empty;
            switch (omoObject.DatabaseObjectType) {
                case TypeOfDatabaseObject.ADDMTask:
                    docType = OracleUILADDMDocData.ADDMTaskTypeID;
                    break;
                case TypeOfDatabaseObject.SQLTask:
                    docType = OracleUILADDMUtils.SQLTuningTaskTypeID;
                    break;
            }
            return String.Format("{0}/{1}",
                                 OracleUILDocDataBase.GetDocId(omoObject.Name,
                                                               omoObject.OwnerSchemaName,
                                                               docType,
                                                               uilConn.Id),
                                 s_strReportId);
        }
    #endregion

	#region Private and Internal Methods
		/// <summary>
		/// Only ADDM tasks and SQL tuning tasks set the type strings. Other types leave them null.
		/// </summary>
		private void Initialize() {
			switch (m_omoObject.DatabaseObjectType) {
				case TypeOfDatabaseObject.ADDMTask:
					m_docTypeString = OracleUILADDMDocData.ADDMTaskTypeID;
					m_nodeTypeString = OracleSVCRes.GetString(OracleRESStr.NodeTypeADDMTask);
					HelpKeywords = new string[] {"Oracle.ODT.VSDevTools.Connection_Dialog_Box"};
					break;

				case TypeOfDatabaseObject.SQLTask:
					m_docTypeString = OracleUILADDMUtils.SQLTuningTaskTypeID;
					m_nodeTypeString = OracleSVCRes.GetString(OracleRESStr.TuneSQL);
					HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Connection_Dialog_Box" };
					break;
			}
		}

		private void UpdateId() {
			if (m_strFileName == null)
				Id = String.Format("{0}/{1}",
					OracleUILDocDataBase.GetDocId(m_omoObject.Name,
													m_omoObject.OwnerSchemaName,
													m_docTypeString,
													ConnCtx.UILConn.Id),
													s_strReportId);
			else
				Id = m_strFileName;
		}

		internal void UpdateCaption() {
			// The else branch reads the first report view, so a view must exist. The constructor
			// runs with no file name and never reaches it.
			if (m_strFileName == null) {
				Caption = string.Format("ORACLE://{0}/{1}/{2}/{3}", ConnCtx.UILConn.Name, m_nodeTypeString,
										m_omoObject.OwnerSchemaName, m_omoObject.Name);
			}
			else {
				// Display the file name (with no path) as the file caption
				Caption = m_strFileName.Substring(m_strFileName.LastIndexOf('\\') + 1);

				// Do not show additional caption since that is very un-elegant
				((OracleUIVReportDoc)GetDocViews(typeof(OracleUIVReportDoc))[0]).ViewCaption = string.Empty;
			}
		}

		public override OracleVSGDocDataBase CreateVSGDocData() {
			return new OracleVSGReportData(this) {SaveAs = true};
		}

		protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs) {
			int lines = 0, lineLen = 0, hr = 0;

			try {
				// Get the source text from the data object
				hr = ((OracleVSGReportData)VSGDocData).VsTextLines.GetLineCount(out lines);
				// Any nonzero HRESULT throws and ends up in the message box below.
				OracleSVCDbg.ThrowIf(hr != 0);

				hr = ((OracleVSGReportData)VSGDocData).VsTextLines.GetLengthOfLine(lines - 1, out lineLen);
				OracleSVCDbg.ThrowIf(hr != 0);

				hr = ((OracleVSGReportData)VSGDocData).VsTextLines.GetLineText(0, 0, lines - 1, lineLen, out m_strReport);
				OracleSVCDbg.ThrowIf(hr != 0);

				// Save to the file
				if (SaveReportToFile(eventArgs.SaveArgs.SaveType == OracleUILDocDataSaveType.SaveAs)) {
					// Runs after SaveReportToFile has stored the file name, so the Id and caption
					// switch to the file.
					UpdateId();
					UpdateCaption();
					m_bSaved = true;
					VSGDocData.IsDirty = false;
				}
				else {
					// A dismissed dialog cancels the save, and IsDirty stays as it was.
					eventArgs.Cancel = true;
				}
			} catch (Exception ex) {
				OracleSVCDbg.WriteLine("Error saving editor contents to file", new object[] { });
				OracleSVCDbg.WriteLine(ex);

				// Display error message to user
				OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
					ex.Message, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);

				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUILReportDoc.OnSave",
					"Error saving report to a file", 0, ex);
			}
		}

		/// <summary>
		/// Returns false only when the dialog is dismissed. A failed write throws to the caller
		/// after the cursor is put back. An existing file is overwritten.
		/// </summary>
		public bool SaveReportToFile(bool bShowSaveAsDialog) {
			bool bSaved = false;
			string strFileName = null;

			// Showing dialog box if file name has not been set or has to be changed
			if (m_strFileName == null || bShowSaveAsDialog) {
				SaveFileDialog saveFileDialog = new SaveFileDialog();

				// Create default filename
				saveFileDialog.FileName = OracleUILHelper.RemoveSpecialCharactersFromFileName(string.Format("{0}_{1}", m_omoObject.Name, s_strDefFileNameExt));

				saveFileDialog.AddExtension = true;
				saveFileDialog.CheckFileExists = false;
				saveFileDialog.CheckPathExists = true;
				saveFileDialog.CreatePrompt = false;
				saveFileDialog.DefaultExt = "txt";
				saveFileDialog.Filter = OracleSVCRes.GetString(OracleRESStr.TxtFilesFilter);
				saveFileDialog.FilterIndex = 0;
				saveFileDialog.OverwritePrompt = true;
				saveFileDialog.ValidateNames = true;
				saveFileDialog.Title = OracleSVCRes.GetString(OracleRESStr.ViewReport);

				saveFileDialog.FileOk +=
					new System.ComponentModel.CancelEventHandler(OnSaveDialogOkPressed);

				DialogResult dlgRes = saveFileDialog.ShowDialog();
				strFileName = saveFileDialog.FileName;

				// Don't save if the user decided not to.
				if (dlgRes != DialogResult.OK) {
					return bSaved;
				}
			}

			// When no dialog was shown, the file saved before is written again.
			if (strFileName == null)
				strFileName = m_strFileName;

			// Put up the hour glass.
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try {
				using (StreamWriter reportFileFromDisk = new StreamWriter(strFileName, false)) {
					// WriteLine ends the file with a newline after the report text.
					reportFileFromDisk.WriteLine(m_strReport);
					reportFileFromDisk.Flush();
					reportFileFromDisk.Close();
				}
				// Set only after the write succeeds, so a failed write keeps the previous file
				// name.
				m_strFileName = strFileName;
				bSaved = true;
			}
			finally {
				Cursor.Current = oldCursor;
			}

			return bSaved;
		}

		/// <summary>
		/// Responsible for checking whether file name, that is about to be used, is already in use
		/// by the editor. The editor can currently not handle the case where the same file is opened
		/// more than once.
		/// </summary>
		/// <param name="sender">
		///		The <see cref="SaveFileDialog"/> object that raised the open event.</param>
		/// <param name="e">A <see cref="CancelEventArgs"/> object.</param>
		private void OnSaveDialogOkPressed(object sender, CancelEventArgs e) {
			SaveFileDialog dlg = sender as SaveFileDialog;
			string saveFileName = dlg.FileName;
			foreach (OracleUILDocDataBase doc in OracleUILGlobal.GetAllDocs()) {
				// A saved report's Id is its file path, so a match means another open document
				// uses that file. This document is excluded so it can save over its own file.
				// Setting Cancel keeps the dialog open.
				if (doc.Id.Equals(saveFileName) && !Object.ReferenceEquals(this, doc)) {
					OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
						OracleSVCRes.GetString(OracleRESStr.FileInUseError),
						0,
						OracleVSGMsgBoxBtns.Ok,
						OracleVSGMsgBoxBtn.Ok,
						OracleVSGMsgBoxIcon.Warning);
					e.Cancel = true;
				}
			}
		}
	#endregion

    #region Properties
		/// <summary>
		/// Holds the text as given or as last read from the editor in OnSave. It does not follow
		/// edits in between.
		/// </summary>
		public string TextData {
			get { return m_strReport;}
			set { m_strReport = value; }
		}
		public bool IsSaved {
			get { return m_bSaved; }
			set { m_bSaved = value; }
		}
    #endregion
	}
}
