using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualStudio.OLE.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    // The tools assembly's own interfaces that its classes implement and call through; members are
    // the ones the implementers and callers name.

    /// <summary>
    /// A page of the query window's result pane: it is started with the query document and its
    /// connection and shows the statement's rows, messages and errors.
    /// </summary>
    internal interface IOracleUIVQueryOutput
    {
        void Initialize(OracleUIVQueryDoc queryDoc, OracleUILConn conn);
        void GridQueryResult(DataSet ds);
        void GridQueryResult(OmoObject omoObj);
        void AppendQueryResult(string s);
        void ResetQueryResult(bool flag);
        void AppendQueryStatus(string s);
        void AppendQueryError(string s);
        void EnableContextMenu();
        void DisableContextMenu();
        void OnClosing();
    }

    /// <summary>
    /// A control a result page lays out above its grid when it has output.
    /// </summary>
    internal interface IOracleUIVQueryChildControl
    {
        bool ControlHasOutput();
        Size ControlSize();
        Point ControlLocation();
        Control Control();
    }

    /// <summary>
    /// The Edit menu commands a result page carries out.
    /// </summary>
    internal interface IOracleUIVQueryEditMenu
    {
        void DoSelectAll();
        void DoUndo();
        void DoRedo();
        void DoCut();
        void DoCopy();
        void DoPaste();
        void DoDelete();
    }

    /// <summary>
    /// The native window that hosts the query window's text editor.
    /// </summary>
    internal interface IOracleUIVQueryEditorNativeWindow
    {
    }

    /// <summary>
    /// The query window document.
    /// </summary>
    internal interface IOracleUIVQueryDoc
    {
    }

    /// <summary>
    /// A hosted window that hands key messages to the shell's accelerators.
    /// </summary>
    public interface IOracleTranslateAccelerator
    {
        int TranslateAccelerator(MSG[] lpmsg);
    }

    /// <summary>
    /// The input/output callbacks the SQL*Plus script runner calls on the package.
    /// </summary>
    public interface IOracleInputOutput
    {
        int GetInputValue(IntPtr inputPromptMsgPtr, int inputSource, out IntPtr newValuePtr);
        int WriteToOutput(IntPtr sqlPlusCtx, IntPtr outputMsgPtr, int outputMsgLen, int outputTarget);
        int UpdateStatusMessage(IntPtr msgPtr);
        int ClearOutput(int outputTarget);
        int PrintStartedMsg(IntPtr fileNamePtr, IntPtr connInfoPtr);
        int PrintDoneMsg();
        int PrintCancelledMsg();
    }

    /// <summary>
    /// The package's message box service.
    /// </summary>
    public interface IOracleMessageBox
    {
    }

    /// <summary>
    /// The database project services the package offers to the project system.
    /// </summary>
    public interface IOracleDBProject
    {
        void LaunchAddDatabaseReferenceDialog(int noTempSolution, string existingdbrefnames, string existingdbrefs, out string dbrefname, out string dbrefconnstr);
        void LaunchRunOnDialog(string existingdbrefs, string existingdbrefsconnstrs, string defaultdbref, string defaultdbrefconnstr,
                               out string connName, out string connStr, out string displayConnStr, out uint connStrType);
    }

    /// <summary>
    /// A database project as the package sees it: its references and the scripts it adds.
    /// </summary>
    public interface IOracleDBProjectHierachy
    {
        void GetDefaultDBReference(out string defdbrefname, out string defdbrefconnstr);
        void GetAllDBReferences(out string dbrefnames, out string dbrefconnstrs);
        GenerateScriptResult GenerateScriptToProject(string strProjFilePath, OracleGenerateScriptUsingSC genScriptObj, string strCancelQuestion, ref string strGeneratedScript, ref string strSummary, string specificFolderName);
    }

    /// <summary>
    /// A source of tables for the import table wizard (SQL Server, Access, another provider).
    /// </summary>
    internal interface IOracleImpTblProvider
    {
        int PopulateTables(OracleUILImpTblDataTable impTblDataTable);
        int PopulateTableColumns(OracleUILImpTblDataTable impTblDataTable, OracleUILImpTblDataRow tableRow, Hashtable oracleSupportedDataTypes, DatabaseVersion targetDBVersion);
        IDataReader GetDataReader(string tableName, DataView columnsView);
    }

    /// <summary>
    /// The COM aggregation wrapper the package creates by class id (CreateInstance) around a
    /// managed object (the explorer, a drag data object); SetInner hands it the object it
    /// forwards to, and null releases it.
    /// </summary>
    public interface IOracleVSGComWrapper
    {
        void SetInner(object inner);
    }
}
