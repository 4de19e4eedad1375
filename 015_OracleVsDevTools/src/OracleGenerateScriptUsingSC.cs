/*
 * Generates create scripts for schema objects, either into the open database project or into a
 * .sql file the user picks. Both entry points call the overridable Initialize first. They then
 * generate through the project hierarchy's GenerateScriptToProject or through
 * OracleUIVScAddToDBProjDialog, passing this instance along. Afterwards they check the two
 * dictionaries of unsupported objects, which this class only creates and reads. A non-empty
 * dictionary produces a message box and a per-schema list in the output window; otherwise a
 * success or cancellation line is written. Exceptions are logged and echoed to the output window,
 * not rethrown.
 */
using Microsoft.VisualStudio.Project;
using Oracle.VsDevTools.DDEX2;
using Oracle.VsDevTools.SchemaCompare;
using Oracle.VsDevTools.SchemaCompare.UserInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Abstract class that implements common interface to generate DDL
    /// using Kodo core.
    /// </summary>
    public abstract partial class OracleGenerateScriptUsingSC
    {
        #region Protected class variable
        /// <summary>
        /// Question text handed to the file-generation dialog; the constructor leaves it empty.
        /// </summary>
        protected string m_strCancelGCSQuestion;
        /// <summary>
        /// Question text handed to GenerateScriptToProject; the constructor leaves it empty.
        /// </summary>
        protected string m_strCancelGCSToProjQuestion;
        /// <summary>
        /// Passed through to GenerateScriptToProject; the file path does not use it.
        /// </summary>
        protected string m_SpecificFolderName;
        /// <summary>
        /// Outer key is a schema name and inner key an object name, each paired with the reason it
        /// could not be scripted. The inner SortedDictionary makes objects print in name order. An
        /// entry in either dictionary after generation switches the report from success to the
        /// failure list.
        /// </summary>
        protected internal Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> m_objNotSupprtedForGCSForConnSchema;
        protected internal Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> m_objNotSupprtedForGCSForNonConnSchema;
        #endregion
        #region Constructor

        /// <summary>
        /// Constructor to initialize the class
        /// </summary>
        protected OracleGenerateScriptUsingSC(string strDialogTitle, string strDialogDescription, string specificFolderName)
        {
            m_SpecificFolderName = specificFolderName;
            DialogTitleText = strDialogTitle;
            DilaogDescriptionText = strDialogDescription;
            // While null, the project path opens no document after generation.
            DeployFileNode = null;

            m_strCancelGCSQuestion = string.Empty;
            m_strCancelGCSToProjQuestion = string.Empty;

            // Created once per instance; neither generation method clears them.
            m_objNotSupprtedForGCSForConnSchema = new Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>>();
            m_objNotSupprtedForGCSForNonConnSchema = new Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>>();
        }

        #endregion

        #region Internal Properties

        internal string DialogTitleText { get; set; }
        internal string DilaogDescriptionText { get; set; }
        internal virtual bool OpenDeployScript
        {
            get { return false; }
        }

        internal HierarchyNode DeployFileNode { get; set; }
        #endregion

        /// <summary>
        /// Neither method here sets it; AddToNotAddedObjectsList runs right after project
        /// generation and can fill it in an override.
        /// </summary>
        internal Dictionary<string, Dictionary<OracleScObjectType, List<string>>> ObjectsFailedToAdd { set; get; }

        #region Abstract methods
        /// <summary>
        /// Returning false skips generation, but the result stays Succeeded, so a success or
        /// unsupported-object report is still written.
        /// </summary>
        protected virtual bool Initialize()
        {
            return true;
        }
        #endregion

        #region Internal methods
        /// <summary>
        /// Returns the file path the project generator passes back by ref. It is empty when no
        /// database project is open, when generation is skipped, or when generation leaves it
        /// unset.
        /// </summary>
        internal string GenerateScriptToProjectUsingSC()
        {
            string strFileToOpism = string.Empty;
            try
            {
                OracleVSGPkg vsgPkg = OracleProviderUtilities.VSGPkg;

                OracleUILDBProjectServices dbPrjSer = vsgPkg.DBProjectServices;
                // With no project open the user gets an error box and the method returns at once,
                // before the running message or the done footer is written.
                if (!dbPrjSer.IsDBProjectOpen())
                {
                    vsgPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                       OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen),
                                       0,
                                       OracleVSGMsgBoxBtns.Ok,
                                       OracleVSGMsgBoxBtn.Ok,
                                       OracleVSGMsgBoxIcon.Critical);
                    return strFileToOpism;
                }
 
                string strError = string.Empty;
                StringBuilder sbError = new StringBuilder();

                GenerateScriptResult eResult = GenerateScriptResult.Succeeded;


                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(OracleSVCRes.GetString(OracleRESStr.MsgGCSPRunning));

                string strDBProjectPath = string.Empty;
                // The path is looked up only when a project name exists; the name and path must
                // both be non-blank below, or the run counts as cancelled.
                string strDbPrjName = dbPrjSer.GetDBProjectName();
                if (!string.IsNullOrWhiteSpace(strDbPrjName))
                {
                    strDBProjectPath = dbPrjSer.GetDBProjectPath(strDbPrjName);
                }

                if (Initialize())
                {
                    // If project reference is not valid, exit without doing anything.
                    if (!string.IsNullOrWhiteSpace(strDbPrjName))
                    {
                        if (!string.IsNullOrWhiteSpace(strDBProjectPath))
                        {
                            // A hierarchy that does not implement IOracleDBProjectHierachy gives
                            // null from the as cast, and the run is treated as a cancellation.
                            IOracleDBProjectHierachy dbPrj = dbPrjSer.GetDBProjectHierarchy(strDbPrjName) as IOracleDBProjectHierachy;
                            if (dbPrj != null)
                            {
                                // strError and strFileToOpism come back by ref;
                                // AddToNotAddedObjectsList runs only after this call, never on the
                                // cancelled branches.
                                eResult = dbPrj.GenerateScriptToProject(strDBProjectPath, this, m_strCancelGCSToProjQuestion, ref strError, ref strFileToOpism, m_SpecificFolderName);
                                AddToNotAddedObjectsList();
                            }
                            else
                            {
                                eResult = GenerateScriptResult.Cancelled;
                            }
                        }
                        else
                        {
                            eResult = GenerateScriptResult.Cancelled;
                        }
                    }
                    else
                    {
                        eResult = GenerateScriptResult.Cancelled;
                    }
                }

               
                // Every result other than Cancelled, including failures reported by the generator,
                // reaches the reporting branch.
                if (eResult != GenerateScriptResult.Cancelled)
                {
                    // The deploy script is opened only when a script was generated (strError
                    // holds it) and a deploy node was set.
                    if (!string.IsNullOrWhiteSpace(strError)
                        && DeployFileNode != null)
                    {
                        // Only a FileDocumentManager is opened; any other manager type yields null
                        // from the cast and nothing opens.
                        FileDocumentManager manager = DeployFileNode.GetDocumentManager() as FileDocumentManager;
                        if (manager != null)
                        {
                            manager.Open(false, false, WindowFrameShowAction.Show);
                        }
 
                    }

                    
                    if (m_objNotSupprtedForGCSForConnSchema.Count > 0 || m_objNotSupprtedForGCSForNonConnSchema.Count > 0)
                    {
                        // The format call puts the project path into the message box text and,
                        // below, into the output-window header.
                        MessageBox.Show(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGCSPFailedForSomeObjects), strDBProjectPath),
                        OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptToProjectJobName),
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        WriteToOutPutWindow(m_objNotSupprtedForGCSForConnSchema, m_objNotSupprtedForGCSForNonConnSchema, string.Format(OracleSVCRes.GetString(OracleRESStr.GCSPFailedForSomeObjects), strDBProjectPath));
                    }
                    else
                    {
                        sbError.Append("\r\n").Append(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgGCSPSuccess), strDBProjectPath));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(sbError.ToString());
                    }
                 
                }
                else
                {
                    // The output line is the job name, one space, then the cancelled-by-user text.
                    sbError.Append(OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptToProjectJobName)).Append(" ");
                    sbError.Append(OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(sbError.ToString());
                }

                // Reached on every path that passes the project check without throwing.
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();

            }
            catch (Exception ex)
            {

                // Nothing is rethrown, so the caller sees only the returned path, which may have
                // been set before the failure.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(ex.Message);
            }
            return strFileToOpism;
        }

        /// <summary>
        /// Asks for the target file first, then runs generation in a modal dialog and writes the
        /// script that dialog returns to that file.
        /// </summary>
        internal void GenerateScriptUsingSC()
        {
            try
            {
                string generatedScript = string.Empty;
                GenerateScriptResult generateScriptResult = GenerateScriptResult.Succeeded;

                // File name for saving generated script
                string filename = string.Empty;

                StringBuilder sbError = new StringBuilder();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(OracleSVCRes.GetString(OracleRESStr.MsgGCSRunning));
                if (Initialize())
                {
 
                    DialogResult result;
                    // The save dialog is disposed before generation starts; only its result and
                    // file name are kept.
                    using (SaveFileDialog fileDialog = new SaveFileDialog())
                    {
                        // With AddExtension and DefaultExt set, a name typed without an extension
                        // gets .sql appended.
                        fileDialog.AddExtension = true;
                        fileDialog.CheckFileExists = false;
                        fileDialog.CheckPathExists = true;
                        fileDialog.CreatePrompt = false;
                        fileDialog.DefaultExt = "sql";
                        fileDialog.Filter = OracleSVCRes.GetString(OracleRESStr.QueryFileFilter);
                        fileDialog.FilterIndex = 0;
                        fileDialog.OverwritePrompt = true;
                        fileDialog.ValidateNames = true;
                        fileDialog.Title = OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript);

                        // show save file dialog
                        result = fileDialog.ShowDialog();
                        filename = fileDialog.FileName;
                    }

                    // Cancelling the save dialog cancels the whole run, so the generation dialog
                    // never appears.
                    if (result == DialogResult.OK)
                    {

                        var m_dialog = new OracleUIVScAddToDBProjDialog(null, string.Empty, this, m_strCancelGCSQuestion, string.Empty);

                        // show Script Generation dialog
                        m_dialog.ShowDialog();
                        generatedScript = m_dialog.GeneratedScript;
                        // The dialog supplies both the script text and the result; a non-cancelled
                        // result with a blank script writes no file.
                        generateScriptResult = m_dialog.GenerateScriptResult;
                    }
                    else
                    {
                        generateScriptResult = GenerateScriptResult.Cancelled;
                    }
                }

                if (generateScriptResult != GenerateScriptResult.Cancelled)
                {
                    // Write generated script to file
                    if (!string.IsNullOrWhiteSpace(generatedScript))
                    {
                        // Overwrites an existing file, which the save dialog already confirmed
                        // through OverwritePrompt.
                        File.WriteAllText(filename, generatedScript);
                    }

                    if (m_objNotSupprtedForGCSForConnSchema.Count > 0 || m_objNotSupprtedForGCSForNonConnSchema.Count > 0)
                    {
                        MessageBox.Show(OracleSVCRes.GetString(OracleRESStr.MsgGCSFailedForSomeObjects),
                                        OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptJobName), 
                                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        WriteToOutPutWindow(m_objNotSupprtedForGCSForConnSchema, m_objNotSupprtedForGCSForNonConnSchema, OracleSVCRes.GetString(OracleRESStr.GCSFailedForSomeObjects));
                    }
                    else
                    {
                        sbError.Append("\r\n").Append(OracleSVCRes.GetString(OracleRESStr.MsgGCSSuccess));
                        OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(sbError.ToString());
                    }
 
                }
                else
                {
                    sbError.Append(OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptJobName)).Append(" ");
                    sbError.Append(OracleSVCRes.GetString(OracleRESStr.MsgCancelledByUser));
                    OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(sbError.ToString());
                }

                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.VSGOutputWindowPane.DisplayOutputStringWithNewline(ex.Message);
            }
        }
 
        #endregion

        #region Private methods
        /// <summary>
        /// Maps a reason code to display text. XML and object tables and views share one format
        /// string filled with the kind's display name, and unlisted codes fall back to a generic
        /// message.
        /// </summary>
        private string GetObjectNotSupportedMsg(OracleScNonSupportedGCSObjMsg nonSupportedObjMsg)
        {
            string strMsg = string.Empty;
            switch (nonSupportedObjMsg)
            {
                case OracleScNonSupportedGCSObjMsg.TablewithXMLOrUDTColumn:
                    strMsg = OracleSVCRes.GetString(OracleRESStr.GCSTablewithXMLOrUDTType);
                    break;
                case OracleScNonSupportedGCSObjMsg.XMLTable:
                    strMsg = string.Format(OracleSVCRes.GetString(OracleRESStr.GCSNotSupported),
                                            OracleSVCRes.GetString(OracleRESStr.NodeTypeXMLTabType));
                    break;
                case OracleScNonSupportedGCSObjMsg.ObjectTable:
                    strMsg = string.Format(OracleSVCRes.GetString(OracleRESStr.GCSNotSupported),
                                            OracleSVCRes.GetString(OracleRESStr.NodeTypeObjTabType));
                    break;
                case OracleScNonSupportedGCSObjMsg.ObjectView:
                    strMsg = string.Format(OracleSVCRes.GetString(OracleRESStr.GCSNotSupported),
                                            OracleSVCRes.GetString(OracleRESStr.NodeTypeObjViewType));
                    break;
                case OracleScNonSupportedGCSObjMsg.XMLView:
                    strMsg = string.Format(OracleSVCRes.GetString(OracleRESStr.GCSNotSupported),
                                            OracleSVCRes.GetString(OracleRESStr.NodeTypeXMLViewType));
                    break;
                case OracleScNonSupportedGCSObjMsg.ObjectNotFound:
                    strMsg = OracleSVCRes.GetString(OracleRESStr.GCSNotSupportedObjNotFound); break;
                case OracleScNonSupportedGCSObjMsg.InternalError:
                    strMsg = OracleSVCRes.GetString(OracleRESStr.GCSNotSupportedInternalErr); break;
                default:
                    strMsg = OracleSVCRes.GetString(OracleRESStr.GCSNotSupportedGenericMsg); break;
            }

            return strMsg;
        }

        /// <summary>
        /// Writes msg as a header, then one block per schema. Schemas in the first dictionary come
        /// first; when the second also has that schema, its objects follow under the same heading
        /// after a blank line, and the schema is recorded. The second loop then prints only schemas
        /// not yet recorded. For example, HR in both and SCOTT only in the second gives HR with
        /// both lists, then SCOTT.
        /// </summary>
        private void WriteToOutPutWindow(Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> connSchemaObjlists,
             Dictionary<string, SortedDictionary<string, OracleScNonSupportedGCSObjMsg>> nonConnSchemaObjlists, string msg)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("\r\n").Append(msg);
            OracleUILGlobal.VSGOutputWindowPane.DisplayHeader(strBuilder.ToString());
            // The header goes out on its own through DisplayHeader, and the builder is then reused
            // for the body.
            strBuilder.Clear();
            List<string> lstProcessedSchema = new List<string>();
            SortedDictionary<string, OracleScNonSupportedGCSObjMsg> sorterdObj = null;
            // Twenty dashes printed under each schema name.
            string sSeperatorLine = new string('-', 20);
            foreach (string schema in connSchemaObjlists.Keys)
            {
                strBuilder.Append("\r\n").Append(schema).Append("\r\n");
                strBuilder.Append(sSeperatorLine);
                strBuilder.Append("\r\n");
                sorterdObj = connSchemaObjlists[schema];
                foreach (string obj in sorterdObj.Keys)
                {
                    // The object name and the reason text are appended with no separator between
                    // them.
                    strBuilder.Append(obj).Append(GetObjectNotSupportedMsg(sorterdObj[obj])).Append("\r\n");
                }
                strBuilder.Append("\r\n");
                if (nonConnSchemaObjlists.ContainsKey(schema))
                {
                    sorterdObj = nonConnSchemaObjlists[schema];
                    foreach (string obj in sorterdObj.Keys)
                    {
                        strBuilder.Append(obj).Append(GetObjectNotSupportedMsg(sorterdObj[obj])).Append("\r\n");
                    }
                    lstProcessedSchema.Add(schema);
                }
            }

            foreach (string schema in nonConnSchemaObjlists.Keys)
            {
                // Skips schemas already printed together with the first dictionary's entries.
                if (lstProcessedSchema.Contains(schema))
                {
                    continue;
                }
                strBuilder.Append("\r\n").Append(schema).Append("\r\n");
                strBuilder.Append(sSeperatorLine);
                strBuilder.Append("\r\n");
                sorterdObj = nonConnSchemaObjlists[schema];
                foreach (string obj in sorterdObj.Keys)
                {
                    strBuilder.Append(obj).Append(GetObjectNotSupportedMsg(sorterdObj[obj])).Append("\r\n");
                }
            }
            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(strBuilder.ToString());
        }

        /// <summary>
        /// Empty hook, called only from the project path after GenerateScriptToProject returns.
        /// </summary>
        protected virtual void AddToNotAddedObjectsList()
        {
            //Override code for with code for adding the objects to NotAddedObjectList
        }
        #endregion
    }
}
