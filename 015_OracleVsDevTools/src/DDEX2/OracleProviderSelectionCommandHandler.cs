/*
 * Runs the data explorer's multi-selection context-menu commands: generate a create script to a
 * file or into a database project, delete, compile, and compile for debugging. Initialize fills
 * the inherited command dictionary with one builder per command ID, and each builder wraps a
 * handler, sometimes with a status handler, in an OracleProviderViewMenuCommand. Each action
 * handler collects the item IDs of the currently selected explorer nodes and hands them to an
 * OracleSEMultipleSelectionBatchJob run through an OracleBatchProcessingDialog. When
 * OracleSVCCfg.UseSCModelForGCS() returns true, the two script commands use
 * OracleGenerateCreateScriptUsingSC instead. Delete and both compile actions show a warning and
 * stop while the debugger is running.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.Design;
using System.IO;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.AdoDotNet;
using System.Reflection;
using Microsoft.VisualStudio;
using DTE = EnvDTE;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Handler code reaches the shared object through Instance, and IsMultipleSelectionCommand
    /// reads that object's dictionary.
    /// </summary>
    class OracleProviderSelectionCommandHandler : OracleProviderBaseCommandHandler
    {
        /// <summary>
        /// Created during type initialization, so Instance is never null. The public constructor
        /// still allows other instances, each with its own dictionary once Initialize runs on it.
        /// </summary>
        static private OracleProviderSelectionCommandHandler m_vInstance = new OracleProviderSelectionCommandHandler();

        public static OracleProviderSelectionCommandHandler Instance
        {
            get
            {
                return m_vInstance;
            }
        }

        public OracleProviderSelectionCommandHandler()
            : base()
        {
        }

        /// <summary>
        /// Replaces any earlier dictionary with a new one, so calling it again drops earlier
        /// registrations and rebuilds all five. Each value is a builder that receives an item ID,
        /// the view hierarchy and a command, and returns the menu command bound to one of the
        /// handlers below.
        /// </summary>
        public override void Initialize()
        {
            m_vCommandBuilderDictionary = new Dictionary<CommandID, OracleProviderViewMenuCommandBuilderDelegate>();
            // The two script commands register no status handler, only the action to run.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript),
                new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnGenerateCreateScript); }));

            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCreateScript2Project),
                new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnGenerateCreateScriptToProject); }));

            // Delete uses the standard Visual Studio Delete command ID rather than the package's
            // own command set, with OnDeleteStatusHandler deciding its visible and enabled state.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleEXTVs.guidVSStd97, (int)VSConstants.VSStd97CmdID.Delete),
                new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnDeleteStatusHandler, OnDelete); }));

            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCompile),
                new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCompileStatusHandler, OnCompile); }));

            // Here the dictionary holds the CreateViewMenuCommand method of an
            // OracleProviderViewCommandVersionBuilder rather than the lambda itself. That builder
            // receives the inner lambda, the string "9.2.0.0.0" and null, so compile-debug
            // commands are created through it first.
            m_vCommandBuilderDictionary.Add(new CommandID(OracleRESSat.guidCmdSet, (int)OracleRESSat.cmdidCompileDebug),
                new OracleProviderViewMenuCommandBuilderDelegate (
                    new OracleProviderViewCommandVersionBuilder (
                        new OracleProviderViewMenuCommandBuilderDelegate((itemId, viewHierarchy, command) => { return new OracleProviderViewMenuCommand(itemId, viewHierarchy, command, OnCompileStatusHandler, OnCompileDebug); }), "9.2.0.0.0", null).CreateViewMenuCommand));
        }

        #region Command handlers

        private void OnGenerateCreateScript(OracleProviderViewMenuCommand command)
        {
            // Inicitate a jump on the new CompareEngine.
            if (OracleSVCCfg.UseSCModelForGCS()) {
                // Schema-compare path: it passes the job name, caption, current explorer
                // connection and an empty string, and shows no save dialog here.
                IVsDataExplorerConnection vDataConnection = command.ViewHierarchy.ExplorerConnection;
                OracleGenerateCreateScriptUsingSC _SchemaCompareCommand = new OracleGenerateCreateScriptUsingSC(OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptJobName),
                                                                   OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                                                                   vDataConnection, String.Empty);
                _SchemaCompareCommand.GenerateScriptUsingSC();
            } else {
                try {
                    string strFileName;
                    DialogResult eResult;
                    // The dialog is disposed before any script work starts, so the result and
                    // chosen file name are copied into locals first.
                    using (SaveFileDialog vSaveDlg = new SaveFileDialog()) {
                        vSaveDlg.AddExtension = true;
                        vSaveDlg.CheckFileExists = false;
                        vSaveDlg.CheckPathExists = true;
                        vSaveDlg.CreatePrompt = false;
                        // With AddExtension set, a typed name of "schema" comes back as
                        // "schema.sql". OverwritePrompt means an existing file has already been
                        // confirmed for replacement when OK is returned.
                        vSaveDlg.DefaultExt = "sql";
                        vSaveDlg.Filter = OracleSVCRes.GetString(OracleRESStr.QueryFileFilter);
                        vSaveDlg.FilterIndex = 0;
                        vSaveDlg.OverwritePrompt = true;
                        vSaveDlg.ValidateNames = true;
                        vSaveDlg.Title = OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript);
                        eResult = vSaveDlg.ShowDialog();
                        strFileName = vSaveDlg.FileName;
                    }
                    // Cancel or close leaves everything untouched; no temp file is created.
                    if (eResult == DialogResult.OK) {
                        // The script is written to a fresh temp file, so the chosen target is only
                        // replaced after the batch job reports success.
                        string strTempFileName = Path.GetTempFileName();
                        using (StreamWriter vScriptWriter = new StreamWriter(strTempFileName, false)) {
                            OracleBatchProcessingDialog vBatchProcessingDlg = new OracleBatchProcessingDialog();
                            IVsDataExplorerConnection vDataConnection = command.ViewHierarchy.ExplorerConnection;
                            int[] aSelectedNodes = null;
                            // Copies item IDs in the order SelectedNodes enumerates them. For
                            // example, three selected nodes with IDs 12, 15 and 20 give [12, 15,
                            // 20], and no selection gives an empty array, never null.
                            if (vDataConnection.SelectedNodes.Count != 0) {
                                aSelectedNodes = new int[vDataConnection.SelectedNodes.Count];
                                int k = 0;
                                foreach (IVsDataExplorerNode vIt in vDataConnection.SelectedNodes) {
                                    aSelectedNodes[k++] = vIt.ItemId;
                                }
                            } else {
                                aSelectedNodes = new int[0];
                            }
                            vBatchProcessingDlg.BatchJob = new OracleSEMultipleSelectionBatchJob(
                                OracleSEMultipleSelectionBatchJobType.GenerateScriptJob,
                                command.ViewHierarchy, aSelectedNodes);

                            // The writer is passed as the single element of the job argument
                            // array, which is how the generated text reaches the temp file.
                            bool bRes = vBatchProcessingDlg.RunBatchJob(new object[] { vScriptWriter });
                            // Flushing and closing before the move ensures all text is on disk and
                            // the temp file is no longer held open when File.Move runs.
                            vScriptWriter.Flush();
                            vScriptWriter.Close();
                            if (bRes) {
                                // File.Move throws if the destination already exists, so an
                                // existing target is deleted first; the user confirmed this
                                // through OverwritePrompt.
                                if (File.Exists(strFileName)) {
                                    File.Delete(strFileName);
                                }
                                File.Move(strTempFileName, strFileName);
                            } else {
                                // On a failed or cancelled job only the temp file is removed, so a
                                // previous script at the target path survives.
                                File.Delete(strTempFileName);
                            }
                        }
                    }
                } catch (Exception vError) {
                    // Any failure, including file I/O, is written to the debug log and swallowed;
                    // the user gets no message from this method.
                    OracleSVCDbg.WriteLine(vError);
                }
            }
        }

        /// <summary>
        /// Same batch job as the file variant, but the output becomes a Scripts item in the open
        /// database project instead of a user-chosen file.
        /// </summary>
        private void OnGenerateCreateScriptToProject(OracleProviderViewMenuCommand command)
        {
            // Inicitate a jump on the new CompareEngine.
            if (OracleSVCCfg.UseSCModelForGCS()) {
                IVsDataExplorerConnection vDataConnection = command.ViewHierarchy.ExplorerConnection;
                OracleGenerateCreateScriptUsingSC _SchemaCompareCommand = new OracleGenerateCreateScriptUsingSC(OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionGenerateCreateScriptToProjectJobName),
                                                                   OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScriptToProject),
                                                                   vDataConnection, String.Empty);
                _SchemaCompareCommand.GenerateScriptToProjectUsingSC();
            } else {
                try {
                    OracleVSGPkg pkg = OracleProviderUtilities.VSGPkg;
                    OracleUILDBProjectServices dbProjectServices = pkg.DBProjectServices;
                    // Without an open database project, a critical message box is shown and
                    // nothing else happens.
                    if (!dbProjectServices.IsDBProjectOpen()) {
                        pkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScript),
                                               OracleSVCRes.GetString(OracleRESStr.MsgNoDBProjectOpen), 0,
                                               OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                               OracleVSGMsgBoxIcon.Critical);
                        return;
                    }
                    string strDBProjectName = dbProjectServices.GetDBProjectName();
                    // An empty project name ends the command silently, while a null name passes
                    // this check and is used as is below.
                    if (strDBProjectName != null && strDBProjectName.Length == 0)
                        return;
                    string strTempFileName;
                    // The temp file is created before the script name is asked for.
                    strTempFileName = Path.GetTempFileName();
                    bool bResult;
                    string strScriptName;
                    // Asks for a script name, offering "Script1" as the default and "Scripts" as
                    // the folder shown in the prompt. A null result is treated as cancel, and the
                    // whole write-and-add block is skipped.
                    strScriptName = OracleInputBoxDialog.ShowInputBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEInputDBScript),
                                                                      String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionInputDBScriptName), "Scripts"),
                                                                      "Script1");
                    if (strScriptName != null) {
                        using (StreamWriter vScriptWriter = new StreamWriter(strTempFileName, false)) {
                            OracleBatchProcessingDialog vBatchProcessingDlg = new OracleBatchProcessingDialog();
                            IVsDataExplorerConnection vDataConnection = command.ViewHierarchy.ExplorerConnection;
                            int[] aSelectedNodes = null;
                            if (vDataConnection.SelectedNodes.Count != 0) {
                                aSelectedNodes = new int[vDataConnection.SelectedNodes.Count];
                                int k = 0;
                                foreach (IVsDataExplorerNode vIt in vDataConnection.SelectedNodes) {
                                    aSelectedNodes[k++] = vIt.ItemId;
                                }
                            } else {
                                aSelectedNodes = new int[0];
                            }
                            vBatchProcessingDlg.BatchJob = new OracleSEMultipleSelectionBatchJob(
                                OracleSEMultipleSelectionBatchJobType.GenerateScriptToProjectJob,
                                command.ViewHierarchy, aSelectedNodes);
                            // The selection is gathered the same way as in OnGenerateCreateScript;
                            // the writer is again the only job argument.
                            bResult = vBatchProcessingDlg.RunBatchJob(new object[] { vScriptWriter });
                            vScriptWriter.Flush();
                            vScriptWriter.Close();
                        }
                        if (bResult) {
                            // Normalises the name so the project path gets a bare name. For
                            // example, "  Tables.SQL " trims to "Tables.SQL", matches ".sql"
                            // ignoring case, and becomes "Tables"; "Foo .sql" becomes "Foo" after
                            // TrimEnd.
                            strScriptName = strScriptName.Trim();
                            if (strScriptName.EndsWith(".sql", StringComparison.InvariantCultureIgnoreCase)) {
                                strScriptName = strScriptName.Substring(0,
                                                                        strScriptName.Length - (".sql".Length)).
                                                    TrimEnd();
                            }
                            // The project path is derived from the cleaned name, the "Scripts"
                            // folder and the project name; the temp file is then passed to
                            // AddItemToProjectHierarchy as the source for that item.
                            string strFilename = dbProjectServices.GetObjectFilePath(null, null, strScriptName, "Scripts",
                                                                                      strDBProjectName);
                            dbProjectServices.AddItemToProjectHierarchy(strTempFileName, strFilename, "Scripts",
                                                                        strDBProjectName);
                        }
                        // The temp file is deleted whether or not the job succeeded, after any
                        // project item has been added from it.
                        File.Delete(strTempFileName);
                    }
                } catch (Exception vError) {
                    OracleSVCDbg.WriteLine(vError);
                }
            }
        }

        /// <summary>
        /// Protected, unlike the other handlers, and registered for the standard Delete command.
        /// </summary>
        protected void OnDelete(OracleProviderViewMenuCommand command)
        {
            try {
                OracleBatchProcessingDialog vBatchProcessingDlg;
                // Dropping objects is refused while the debugger is running.
                if (OracleUILGlobal.VSGPkg.IsDebuggerRunning) {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging), 0, OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    return;
                }
                // A Yes/No confirmation that defaults to No; any answer other than Yes skips the
                // batch job.
                if (OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgDropSchemaObject),
                        OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionSelectedObjects)), 0, OracleVSGMsgBoxBtns.YesNo,
                        OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.Query) == OracleVSGMsgBoxBtn.Yes) {
                    vBatchProcessingDlg = new OracleBatchProcessingDialog();
                    IVsDataExplorerConnection vDataConnection = command.ViewHierarchy.ExplorerConnection;
                    int[] aSelectedNodes = null;
                    if (vDataConnection.SelectedNodes.Count != 0) {
                        aSelectedNodes = new int[vDataConnection.SelectedNodes.Count];
                        int k = 0;
                        // Set if any selected node is a pluggable database or a
                        // pluggable-databases node, which requires a second confirmation.
                        bool bConfirmPluggableDrop = false;
                        foreach (IVsDataExplorerNode vIt in vDataConnection.SelectedNodes) {
                            OracleProviderObjectTypes nObjectType = OracleProviderObjectTypeNames.GetProviderObjectType(
                                                                        vIt.Object.Type.Name);
                            if (OracleProviderObjectTypes.PluggableDBsType == nObjectType ||
                                OracleProviderObjectTypes.PluggableDBType == nObjectType) {
                                bConfirmPluggableDrop = true;
                            }
                            aSelectedNodes[k++] = vIt.ItemId;
                        }
                        // If that extra confirmation is declined, the delete job is built with an
                        // empty array instead of the selection.
                        if (bConfirmPluggableDrop && !OracleUILPluggableDBUtils.ShowDropPluggableDBMsg(null)) {
                            aSelectedNodes = new int[0];
                        }
                    } else {
                        aSelectedNodes = new int[0];
                    }
                    vBatchProcessingDlg.BatchJob = new OracleSEMultipleSelectionBatchJob(
                    OracleSEMultipleSelectionBatchJobType.DeleteJob, command.ViewHierarchy, aSelectedNodes);
                    // Delete needs no output writer, so the job argument is null.
                    vBatchProcessingDlg.RunBatchJob(null);
                }
                // This throw also runs after a Yes answer and a finished job, on every version
                // other than VSVersion8. The debugger-running path returns earlier and never
                // reaches it.
                if (OracleProviderUtilities.VisualStudioVersion != RunningVSVersion.VSVersion8) {
                    //[Oracle - Visual Studio 11 Support] QC3569645
                    //In VS 2012(VSDE 11), if we cancel the Yes / No message box, VS (DEVENV) will closed without any reason.
                    //Purpose: to fix VS crash, we mask the message box cancel (don't handle IOleComponent.FRemoveComponent).
                    throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
                }
            } catch (Exception vError) {
                // Only the COMException carrying OLE_E_PROMPTSAVECANCELLED is rethrown to the
                // caller; every other exception is logged and swallowed.
                var vError2 = vError as COMException;
                if (vError2 != null && vError2.ErrorCode == VSConstants.OLE_E_PROMPTSAVECANCELLED) {
                    throw;
                }
                OracleSVCDbg.WriteLine(vError);
            }
        }

        /// <summary>
        /// Compiles the selected objects as one CompileJob; OnCompileStatusHandler already disables
        /// the command while debugging, and this check repeats that rule at run time.
        /// </summary>
        private void OnCompile(OracleProviderViewMenuCommand command)
        {
            try {
                if (OracleUILGlobal.VSGPkg.IsDebuggerRunning) {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging), 0, OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    return;
                }
                OracleBatchProcessingDialog vBatchProcessingDlg = new OracleBatchProcessingDialog();
                IVsDataExplorerConnection vDataConnection = command.ViewHierarchy.ExplorerConnection;
                int[] aSelectedNodes = null;
                if (vDataConnection.SelectedNodes.Count != 0) {
                    aSelectedNodes = new int[vDataConnection.SelectedNodes.Count];
                    int k = 0;
                    foreach (IVsDataExplorerNode vIt in vDataConnection.SelectedNodes) {
                        aSelectedNodes[k++] = vIt.ItemId;
                    }
                } else {
                    aSelectedNodes = new int[0];
                }
                vBatchProcessingDlg.BatchJob = new OracleSEMultipleSelectionBatchJob(
                    OracleSEMultipleSelectionBatchJobType.CompileJob,
                    command.ViewHierarchy, aSelectedNodes);
                vBatchProcessingDlg.RunBatchJob(null);
            } catch (Exception vError) {
                OracleSVCDbg.WriteLine(vError);
            }
        }

        /// <summary>
        /// Identical to OnCompile except for the CompileDebugJob type; its command is created
        /// through the version builder registered in Initialize.
        /// </summary>
        private void OnCompileDebug(OracleProviderViewMenuCommand command)
        {
            try {
                if (OracleUILGlobal.VSGPkg.IsDebuggerRunning) {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleSVCRes.GetString(OracleRESStr.ExplorerWindow),
                        OracleSVCRes.GetString(OracleRESStr.MsgCmdNotSupportedDebugging), 0, OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
                    return;
                }
                OracleBatchProcessingDialog vBatchProcessingDlg = new OracleBatchProcessingDialog();
                IVsDataExplorerConnection vDataConnection = command.ViewHierarchy.ExplorerConnection;
                int[] aSelectedNodes = null;
                if (vDataConnection.SelectedNodes.Count != 0) {
                    aSelectedNodes = new int[vDataConnection.SelectedNodes.Count];
                    int k = 0;
                    foreach (IVsDataExplorerNode vIt in vDataConnection.SelectedNodes) {
                        aSelectedNodes[k++] = vIt.ItemId;
                    }
                } else {
                    aSelectedNodes = new int[0];
                }
                vBatchProcessingDlg.BatchJob = new OracleSEMultipleSelectionBatchJob(
                    OracleSEMultipleSelectionBatchJobType.CompileDebugJob,
                    command.ViewHierarchy, aSelectedNodes);
                vBatchProcessingDlg.RunBatchJob(null);
            } catch (Exception vError) {
                OracleSVCDbg.WriteLine(vError);
            }
        }

        /// <summary>
        /// Looks up IUIService from the view's service provider and, if it is found, shows a
        /// message naming this class and method; without the service it does nothing.
        /// </summary>
        private void OnPrivileges(OracleProviderViewMenuCommand command)
        {
            IUIService vUISvc = command.ViewHierarchy.ServiceProvider.GetService(typeof(IUIService)) as
                                IUIService;
            if (vUISvc != null)
                vUISvc.ShowMessage(string.Format("This demonstrates how to use the command:\n {0}::{1}",
                                                    GetType().Name, MethodBase.GetCurrentMethod().Name));
        }

        /// <summary>
        /// The compile commands are enabled exactly when the debugger is not running.
        /// </summary>
        private void OnCompileStatusHandler(OracleProviderViewMenuCommand command)
        {
            if (OracleProviderUtilities.VSGPkg.IsDebuggerRunning)
            {
                command.Enabled = false;
            }
            else
            {
                command.Enabled = true;
            }
        }

        /// <summary>
        /// Disables Delete when any selected node is a category node, and also hides it in that
        /// case. It also disables Delete when any selected node has a synonym among its ancestors.
        /// An empty selection leaves it enabled. Visible is only ever set to false here, never back
        /// to true.
        /// </summary>
        private void OnDeleteStatusHandler(OracleProviderViewMenuCommand command)
        {
            IVsDataExplorerConnection vDataConnection = command.ViewHierarchy.ExplorerConnection;
            bool bFound = false;
            foreach (IVsDataExplorerNode vIt in vDataConnection.SelectedNodes)
            {
                if (OracleProviderObjectTypeNames.IsCategoryType(vIt.Object.Type.Name))
                {
                    bFound = true;
                    command.Visible = false;
                    break;
                }
                // Walks up the ancestor chain to the root; the inner break stops only this walk,
                // and later selected nodes are still checked.
                IVsDataExplorerNode vT = vIt.Parent;
                while (vT != null)
                {
                    if (vT.Object.Type.Name == OracleProviderObjectTypeNames.SynonymTypeName)
                    {
                        bFound = true;
                        break;
                    }
                    vT = vT.Parent;
                }
            }
            command.Enabled = bFound == false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// True only for command IDs that Initialize registered in the shared instance's
        /// dictionary, so it relies on Initialize having run on Instance.
        /// </summary>
        public static bool IsMultipleSelectionCommand(CommandID cmd)
        {
            return Instance.m_vCommandBuilderDictionary.ContainsKey(cmd);
        }

        #endregion

    }
}
