using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Class to hold the doc data of a text report window
    /// </summary>
    internal class OracleUILReportDoc : OracleUILDocDataBase
    {
        /* string for doc Id and view Id */
        private const string s_strReportId = "Report";//NOXLATE
        /// <summary>
        /// The name already ends in an underscore, so with the format below a task "T1" becomes
        /// "T1__Report.txt" before special characters are removed.
        /// </summary>
        private const string s_strDefFileNameExt = "_Report.txt";//NOXLATE

        private string m_strReport;
        private bool m_bSaved;
        private bool m_bInitiallyDirty;
        private string m_strDocId;
        private string m_strDocCaption;
        private string m_strFileNameForSave;

        /// <summary>
        /// Null until the first save succeeds; the id, the caption and whether a Save-As dialog is
        /// shown all depend on it.
        /// </summary>
        private string m_strFileName;

        /// <summary>
        /// Constructor for a new Report doc
        /// </summary>
        public OracleUILReportDoc(string strDocId, string strDocCaption, string strReport,
            string strHelpKeyword, string strFileName, bool bInitiallyDirty)
            : base()
        {
            m_strDocId = strDocId;                      
            m_strDocCaption = strDocCaption;
            m_strReport = strReport;
            m_strFileNameForSave = strFileName;
            m_bInitiallyDirty = bInitiallyDirty;
            m_bSaved = false;
            // m_strFileName is still null here, so the id is the doc id and the caption is the
            // given caption.
            UpdateId();
            UpdateCaption();
            this.HelpKeywords = new string[] { strHelpKeyword };
        }

        /// <summary>
        /// Launch a Report document window for the given object
        /// </summary>
        /// <param name="omoObj">The object for which to display the report</param>
        /// <param name="connCtx">The connection in which the object resides</param>
        /// <param name="strReport">The text of the report to display</param>
        /// <returns>The doc data</returns>
        public static OracleUILReportDoc LaunchDocWindow(OmoObject omoObj, OracleUILConnCtx connCtx, string strReport)
        {
            OracleUILReportDoc oracleUILReportDoc = null;
            try
            {
                string strObjectTypeId = string.Empty;
                string strObjectTypeCaption = string.Empty;
                string strReportHelpKeyword = string.Empty;
                string strDocUrl, strDocCaption, strDocFileNameForSave;

                // Any other object type leaves the type id, caption and help keyword empty, and
                // the doc is still launched.
                switch (omoObj.DatabaseObjectType)
                {
                    case TypeOfDatabaseObject.ADDMTask:
                        strObjectTypeId = OracleUILADDMDocData.ADDMTaskTypeID;
                        strObjectTypeCaption = OracleSVCRes.GetString(OracleRESStr.NodeTypeADDMTask);
                        strReportHelpKeyword = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
                        break;
                    case TypeOfDatabaseObject.SQLTuningAdvisorTask:
                        strObjectTypeId = OracleUILADDMUtils.SQLTuningTaskTypeID;
                        strObjectTypeCaption = OracleSVCRes.GetString(OracleRESStr.TuneSQL);
                        strReportHelpKeyword = "Oracle.ODT.VSDevTools.Connection_Dialog_Box";
                        break;
                }
                strDocUrl = string.Format(
                        "{0}/{1}",//NOXLATE
                        OracleUILDocDataBase.GetDocId(omoObj.Name, omoObj.OwnerSchemaName, strObjectTypeId, connCtx.UILConn.Id),//NOXLATE
                        s_strReportId);
                strDocCaption = string.Format(
                    "ORACLE://{0}/{1}/{2}/{3}",//NOXLATE
                    connCtx.UILConn.Name, strObjectTypeCaption, omoObj.OwnerSchemaName, omoObj.Name);
                strDocFileNameForSave = OracleUILHelper.RemoveSpecialCharactersFromFileName(
                        string.Format("{0}_{1}", omoObj.Name, s_strDefFileNameExt));
                oracleUILReportDoc = OracleUILReportDoc.LaunchDocWindow(strReport, strDocUrl, strDocCaption, strReportHelpKeyword, strDocFileNameForSave, true);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUILReportDoc.LaunchDocWindow",  "Exception when launching Report window" /*NOXLATE*/, 0, ex);
            }
            return oracleUILReportDoc;
        }
        
        /// <summary>
        /// Launch a Report doc window
        /// </summary>
        /// <param name="strReport">The text of the report</param>
        /// <param name="strDocId">The unique doc ID</param>
        /// <param name="strDocCaption">The document caption</param>
        /// <param name="strHelpKeyword">The help keyword to be associated with this doc</param>
        /// <param name="strFileName">The default file name to use when saving the report</param>
        /// <param name="bInitiallyDirty">Whether the doc should initially be considered unsaved</param>
        /// <returns>The doc data</returns>
        public static OracleUILReportDoc LaunchDocWindow(string strReport,
            string strDocId, string strDocCaption, string strHelpKeyword, string strFileName, bool bInitiallyDirty)
        {
            OracleUILReportDoc oracleUILReportDoc = null;
            try
            {
                // Launching again with the same id reuses the open doc; the report text and the
                // other arguments passed are then not applied.
                oracleUILReportDoc = (OracleUILReportDoc)OracleUILGlobal.GetDoc(strDocId);
                // Create if one is not already available
                if (oracleUILReportDoc == null)
                {
                    oracleUILReportDoc = new OracleUILReportDoc(strDocId, strDocCaption, strReport, strHelpKeyword, strFileName, bInitiallyDirty);
                }
                OracleUIVReportDoc reportView = null;
                IList docViews = oracleUILReportDoc.GetDocViews(typeof(OracleUIVReportDoc));
                bool bAddCommandFilter = false;
                // The first view is reused; the command filter is added only when a new view is
                // made, so it is not added twice.
                if (docViews.Count > 0)
                {
                    reportView = (OracleUIVReportDoc)docViews[0];
                }
                else
                {
                    reportView = new OracleUIVReportDoc(oracleUILReportDoc);
                    bAddCommandFilter = true;
                }

                reportView.VSGDocView.SetVisible(true, true);
                if (bAddCommandFilter == true)
                {
                    (reportView.VSGDocView as OracleVSGCodeViewBase).AddCommandFilter();
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILReportDoc.LaunchDocWindow", "Exception when launching Report window" /*NOXLATE*/, 0, ex);
            }
            return oracleUILReportDoc;
        }

        /// <summary>
        /// A method to update the ID with the file name
        /// </summary>
        private void UpdateId()
        {
            if (m_strFileName == null)
            {
                // No file name so use the passed in doc Id.
                this.Id = m_strDocId;
            }
            else
            {
                // Use the full file name as the Id.
                this.Id = m_strFileName;
            }
        }

        /// <summary>
        /// A method to update the caption with just the file name
        /// </summary>
        internal void UpdateCaption()
        {
            if (m_strFileName == null)
            {
                this.Caption = m_strDocCaption;
            }
            else
            {
                // Use just the file name for the caption.
                this.Caption = m_strFileName.Substring(m_strFileName.LastIndexOf('\\') + 1);
                (GetDocViews(typeof(OracleUIVReportDoc))[0] as OracleUIVReportDoc).ViewCaption = string.Empty;
            }
        }

        /// <summary>
        /// Overrides the CreateVSGDocData method to create Report document data
        /// </summary>
        public override OracleVSGDocDataBase CreateVSGDocData()
        {
            // Saving the report always goes through Save As.
            return new OracleVSGReportData(this)
            {
                SaveAs = true
            };
        }

        /// <summary>
        /// Performs the write (save) of the report to a file.
        /// </summary>
        /// <param name="eventArgs">event args</param>
        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {
            int vLineCount = 0;
            int vLengthOfLine = 0;
            int r = 0; // return value from GetLineCount or GetLastLineLength or GetLineText -- cast to HRESULT for error checking
            try
            {
                // Each call returns an HRESULT and nonzero means failure; the range ends at the
                // end of the last line, so the whole buffer is read.
                r = ((OracleVSGReportData)VSGDocData).VsTextLines.GetLineCount(out vLineCount);
                OracleSVCDbg.ThrowIf(r != 0);
                // An empty buffer still has one line, so vLineCount - 1 is never negative.
                r = ((OracleVSGReportData)VSGDocData).VsTextLines.GetLengthOfLine(vLineCount - 1, out vLengthOfLine);
                OracleSVCDbg.ThrowIf(r != 0);
                r = ((OracleVSGReportData)VSGDocData).VsTextLines.GetLineText(0, 0, vLineCount - 1, vLengthOfLine, out m_strReport);
                OracleSVCDbg.ThrowIf(r != 0);

                // The caption and id follow the new file name only after the file is written; a
                // cancelled dialog cancels the save.
                if (SaveReportToFile(eventArgs.SaveArgs.SaveType == OracleUILDocDataSaveType.SaveAs))
                {
                    this.UpdateId();
                    this.UpdateCaption();
                    m_bSaved = true;
                    VSGDocData.IsDirty = false;
                }
                else
                {
                    eventArgs.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine("Error saving editor contents to file" /*NOXLATE*/);
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool),
                    ex.Message,
                    MessageBoxIcon.Hand, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILReportDoc.OnSave", "Error saving report to a file", 0, ex);
            }
        }

        /// <summary>
        /// Write to file
        /// </summary>
        /// <param name="bShowSaveAsDialog">whether to force the SaveAs dialog</param>
        /// <returns>whether the save was successful</returns>
        public bool SaveReportToFile(bool bShowSaveAsDialog)
        {
            bool bReturn = false;
            string strFileName = null;
            // A dialog is shown on the first save or when Save As is asked for; later saves write
            // to the same file without asking.
            if (m_strFileName == null || bShowSaveAsDialog)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = m_strFileNameForSave;    // Set the initial file name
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
                // The dialog's OK is refused when the chosen path is already open as another doc.
                saveFileDialog.FileOk += new CancelEventHandler(this.OnSaveDialogOkPressed);
                DialogResult userDialogResult = saveFileDialog.ShowDialog();
                strFileName = saveFileDialog.FileName;

                // Only proceed if the user clicked OK.
                if (userDialogResult != DialogResult.OK)
                    return bReturn;
            }

            if (strFileName == null)
            {
                strFileName = m_strFileName;
            }

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // false means any existing file is overwritten; WriteLine adds a line ending after
                // the report.
                using (StreamWriter console = new StreamWriter(strFileName, false))
                {
                    console.WriteLine(m_strReport);
                    console.Flush();
                    console.Close();
                }
                // The file name is stored only after a successful write, so a failed write leaves
                // the doc as it was.
                m_strFileName = strFileName;
                bReturn = true;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
            return bReturn;
        }

        /// <summary>
        /// 'OK' event handler for the save dialog
        /// Reports Error if the user is trying to save to a file which is being used for another doc.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSaveDialogOkPressed(object sender, CancelEventArgs e)
        {
            string strPath = (sender as SaveFileDialog).FileName;
            foreach (OracleUILDocDataBase curDocData in OracleUILGlobal.GetAllDocs())
            {
                // Show Error Message, in case the file selected by the user is already open in a different window
                if (curDocData.Id.Equals(strPath) && !Object.ReferenceEquals(this, curDocData))
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle, 
                        OracleSVCRes.GetString(OracleRESStr.FileInUseError),
                        (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);     
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Property to get or set the report text
        /// </summary>
        public string TextData
        {
            get { return m_strReport; }
            set { m_strReport = value; }
        }

        /// <summary>
        /// query to determine if the file as been saved
        /// </summary>
        public bool IsSaved
        {
            // A doc that did not start dirty counts as saved even if it was never written.
            get { return m_bSaved || !m_bInitiallyDirty; }
            set { m_bSaved = value; }
        }
    }
}
