using System;
using System.IO;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
    /// <summary>
    /// Class that represents a SC update script editor.
    /// </summary>
    public class OracleUILScUpdateScriptEditor : OracleUILDocDataBase
    {
        #region Private Data Members
        /// <summary>
        /// Static counter to maintain a count of objects in the Explorer window.
        /// </summary>
        private static int count = 0;

        /// <summary>
        /// Flag to indicate whether or not the the editor contents is updated.
        /// </summary>
        private bool m_isDirty = false;
        #endregion

        #region Private Protected Data Members
        /// <summary>
        /// File to write the contents of the editor.
        /// </summary>
        private Stream m_fileStream = null;

        /// <summary>
        /// Filename of the file to write editor contents.
        /// </summary>
        private string m_scriptFilename = null;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets/sets the script file name.
        /// </summary>
        public string ScriptFileName
        {
            get
            {
                return m_scriptFilename;
            }
            set
            {
                // Any open stream belongs to the previous name, so it is closed here and the next
                // save reopens the new file by name.
                m_scriptFilename = value;
                if (null != m_fileStream)
                {
                    m_fileStream.Close();
                    m_fileStream = null;
                }
                UpdateCaption();
            }
        }
        #endregion



        #region Protected methods
        /// <summary>
        /// Saves the DocData.
        /// </summary>
        /// <param name="eventArgs">Event args for the save.</param>
        protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
        {

            try
            {
                // Determine if this was a Save As operation and call the script editor's SaveToFile appropriately.
                bool bShowSaveDialog = false;
                // Only a Save As forces the dialog; a plain save shows it only when no file name
                // has been chosen yet.
                if (eventArgs.SaveArgs.SaveType == OracleUILDocDataSaveType.SaveAs)
                {
                    bShowSaveDialog = true;
                }

                // Save the file and indicate whether or not the save was successful.
                OracleUIVScUpdateScriptEditor uiVwScriptEditor =
                    GetDocViews(typeof(OracleUIVScUpdateScriptEditor))[0] as OracleUIVScUpdateScriptEditor;
                // The first view of the script editor type is assumed to exist; if none is found
                // the exception is logged below and the dirty flag keeps its value.
                bool bsaveResult = SaveContentToFile(uiVwScriptEditor.GetEditorContents(),
                                                            bShowSaveDialog);

                // Update caption if a file has been saved.
                UpdateCaption();

                // update the dirty flag
                if (eventArgs.SaveArgs.SaveType == OracleUILDocDataSaveType.SaveAs)
                {
                    // A cancelled Save As leaves the dirty flag unchanged, so a document that was
                    // clean stays clean.
                    if (bsaveResult == true)
                    {
                        IsDirty = false;
                    }
                }
                else
                {
                    // A plain save that fails or is cancelled marks the document dirty so the
                    // changes are not treated as saved.
                    IsDirty = !bsaveResult; // If the file was not saved successfully, mark the doc as dirty.
                }
            }
            catch (Exception eX)
            {
                OracleSVCDbg.WriteLine("Error saving editor contents to file");
                OracleSVCDbg.WriteLine(eX);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                "OracleUILScUpdateScriptEditor.OnSave",
                                                                "Exception saving editor contents to a file",
                                                                0,
                                                                eX);
            }
        }
        #endregion

        #region Overriden public methods
        /// <summary>
        /// Gets/sets a flag to indicate whether or not the content of editor is updated.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return m_isDirty;
            }

            set
            {
                m_isDirty = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor to initialize private data member - Id to a unique string.
        /// </summary>
        public OracleUILScUpdateScriptEditor()
        {
            // The counter is static and never decremented, so ids keep rising for the life of the
            // process and are not reused when editors close.
            count++; // Increment the object count. This is used to make the Id unique.
            Id = "SCUpdateScript" + count.ToString(); // construct a unique Id for this UI Item.
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// CreateVSGDocData method of the base class is overridden not to mark the script file 'CreateNew'
        /// so that we can get a Save As prompt on Create New Script if no renaming happens.
        /// </summary>
        /// <returns>Instance of VSG document data for this script.</returns>
        public override OracleVSGDocDataBase CreateVSGDocData()
        {
            // Forcing SaveAs means the first save of a new script always asks for a file name,
            // even if the script was never renamed.
            OracleVSGDocDataBase vsgDocData = base.CreateVSGDocData();

            // Always force users to select "Save As" when saving new script file
            vsgDocData.SaveAs = true;

            return vsgDocData;
        }
        #endregion

        #region Public row editor operations
        /// <summary>
        /// This function will use save file dialog to get a file to save the content of the editor.
        /// If current script file is null, it will bring up the Save As dialog. If current script file is not
        /// null and argument showSaveDialog is true, it will bring up Save As dialog so that user could save to a different
        /// file. If current file in not null and argument showSaveDialog is false, it will not bring up the save dialog	
        /// but write directly into the current file.
        /// </summary>
        /// <param name="content">The script content to write out.</param>
        /// <param name="bShowSaveDialog">Decides whether or not to show save dialog before writing.</param>
        /// <returns>True if save file operation was successful.</returns>
        public bool SaveContentToFile(string content, bool bShowSaveDialog)
        {
            // Stays true when a file name is already known and no dialog is shown, so the write
            // below runs without prompting.
            bool bFileSaved = true;

            StreamWriter sw = null;
            try
            {

                // If a script file hadn't been selected or user wants to save again and prompted for a different path and filename.
                // then show Save Dialog
                if ((null == m_scriptFilename) || bShowSaveDialog)
                {
                    SaveFileDialog saveFileDlg = new SaveFileDialog();

                    // if this is an existing file, pre-populate dialog with name of current file
                    if (null != m_scriptFilename)
                    {
                        saveFileDlg.FileName = m_scriptFilename;
                    }
                    else
                    {
                        // For new files, prepopuplate dialog with a default file name
                        saveFileDlg.FileName = "SCUpdateScript" + count.ToString();
                    }
                    saveFileDlg.Filter = OracleSVCRes.GetString(OracleRESStr.QueryFileFilter);
                    saveFileDlg.FilterIndex = 1; // Sql files*.sql
                    saveFileDlg.RestoreDirectory = true;
                    saveFileDlg.CheckPathExists = true;
                    saveFileDlg.OverwritePrompt = true;

                    // If a file was selected then quit and open the file
                    bFileSaved = (saveFileDlg.ShowDialog() == DialogResult.OK);
                    // When the dialog is cancelled nothing is written and false is returned.
                    if (bFileSaved)
                    {
                        if (null != m_fileStream)
                        {
                            m_fileStream.Close();
                            m_fileStream = null;
                        }
                        // Returned file stream is opened
                        m_fileStream = saveFileDlg.OpenFile();
                        m_scriptFilename = saveFileDlg.FileName;
                    }
                }

                // Write into the file now.
                if (bFileSaved) // if a script file is present we can write into the file
                {
                    // Open the file if not already opened. In case of Save As, we already get a stream from the Dialog
                    if (null == m_fileStream)
                    {
                        // Open the file based on the filename cached in the member variable
                        m_fileStream = new FileStream(m_scriptFilename, FileMode.Open, FileAccess.ReadWrite);
                    }

                    sw = new StreamWriter(m_fileStream);

                    // Reset the existing contents of the file being edited
                    m_fileStream.SetLength(0);
                    m_fileStream.Flush();

                    m_fileStream.Seek(0, SeekOrigin.Begin);
                    sw = new StreamWriter(m_fileStream);
                    sw.Write(content);
                    sw.Flush();

                    // Both the writer and the stream are closed after every save, so the next save
                    // reopens the file by name.
                    sw.Close(); sw = null;
                    m_fileStream.Close(); m_fileStream = null;
                }
            }
            catch (Exception eX)
            {
                if (null != sw)
                {
                    sw.Close();
                }
                if (null != m_fileStream)
                {
                    m_fileStream.Close();
                }
                sw = null;
                m_fileStream = null;

                // bFileSaved is reset here, so a failed write after the dialog was accepted
                // returns false.
                bFileSaved = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                "OracleUILScUpdateScriptEditor.SaveContentToFile",
                                                                "Error saving editor contents to a file using SaveFile dialog",
                                                                0,
                                                                eX);
            }
            return bFileSaved;
        }

        /// <summary>
        /// Update caption on IVsWindowFrame.
        /// </summary>
        internal void UpdateCaption()
        {
            if (null != m_scriptFilename)
            {
                Caption = string.Format("{0}", m_scriptFilename);
            }
            else
            {
                // With no file name the caption is cleared to an empty string.
                Caption = string.Format("{0}", string.Empty);
            }

        }
        #endregion
    }
}
