/*
 * Holds a SQL script as an editable document tied to an Oracle connection and saves it to a text
 * file. LaunchDocWindow looks up an open document by a connection-derived id, creates one if none
 * is found, and shows its code view; only a newly created view gets a command filter. While the
 * document is unsaved, its id and caption come from the connection. On save, OnSave copies the
 * whole editor buffer into the script field and SaveScriptToFile writes it to disk, after which
 * the file path becomes the id and the source of the caption. The save dialog refuses a path that
 * another open document already uses as its id.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  internal class OracleScSqlScriptDocData : OracleUILDocDataBase
  {
    /// <summary>
    /// Appended after the base document id, and also used as the default file name in the save
    /// dialog.
    /// </summary>
    private const string s_strSqlScriptId = "Script";
    private const string s_strDefFileNameExt = ".txt";

    public OracleScSqlScriptDocData(OracleUILConnCtx connCtx, string strSqlScript) : base(connCtx)
    {
      m_strSqlScript = strSqlScript;
      // Initialize must run before UpdateId and UpdateCaption, because both read the type and
      // title strings it sets.
      Initialize();

      UpdateId();
      UpdateCaption();
    }

    public static OracleScSqlScriptDocData LaunchDocWindow(OracleUILConnCtx connCtx, string strSqlScript)
    {
      OracleScSqlScriptDocData doc = null;
      try
      {

        // The lookup key is the base document id for this connection followed by /Script.
        string strDocId = OracleScSqlScriptDocData.GetDocId(connCtx.UILConn);
        doc = (OracleScSqlScriptDocData)OracleUILGlobal.GetDoc(strDocId);

        if (doc == null)
          doc = new OracleScSqlScriptDocData(connCtx, strSqlScript);

        OracleScSqlScriptDocView docView = null;
        IList docViews = doc.GetDocViews(typeof(OracleScSqlScriptDocView));
        bool bCreateCmdFilter;

        // An existing view is reused as it is; only a freshly built view gets a command filter, so
        // showing the window again does not add a second filter.
        if (docViews.Count > 0)
        {
          docView = docViews[0] as OracleScSqlScriptDocView;
          bCreateCmdFilter = false;
        }
        else
        {
          docView = new OracleScSqlScriptDocView(doc);
          bCreateCmdFilter = true;
        }

        docView.VSGDocView.SetVisible(true, true);
        if (bCreateCmdFilter)
        {
          (docView.VSGDocView as OracleVSGCodeViewBase).AddCommandFilter();
        }

      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine(e);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleScSqlScriptDocData.LaunchDocWindow", "Exception when launching SqlScript window", 0, e);
      }

      // On failure the exception is only logged. The return value may then be null, or a document
      // whose view was not shown.
      return doc;
    }
    internal static string GetDocId(OracleUILConn uilConn)
    {
      return string.Format("{0}/{1}", OracleUILDocDataBase.GetDocId("Object Name","Schema Name","Sql Script", uilConn.Id),s_strSqlScriptId);
    }

    private void Initialize()
    {
      m_docTypeString = "Sql Script Doc";
      m_docTitleString = "Update Script";
      this.HelpKeywords = new string[] { "Oracle.ODT.VSDevTools.Connection_Dialog_Box" };
    }
    private void UpdateId()
    {
      // Before the first successful save the id is built from the connection; after it, the id is
      // the full file path, which OnSaveDialogOkPressed compares against.
      if (m_strFileName == null)
      {
        Id = string.Format("{0}/{1}", OracleUILDocDataBase.GetDocId("", "", m_docTypeString, this.ConnCtx.UILConn.Id), s_strSqlScriptId);
      }
      else
      {
        Id = m_strFileName;
      }
    }
    internal void UpdateCaption()
    {
      if (m_strFileName == null)
      {
        Caption = string.Format("ORACLE://{0}/{1}",
          this.ConnCtx.UILConn.Name,
          m_docTitleString);
      }
      else
      {
        // Keeps the text after the last backslash: C:\scripts\Script.txt gives Script.txt. A path
        // with no backslash gives LastIndexOf -1, so Substring(0) keeps the whole path.
        Caption = m_strFileName.Substring(m_strFileName.LastIndexOf('\\') + 1);
        (GetDocViews(typeof(OracleScSqlScriptDocView))[0] as OracleScSqlScriptDocView).ViewCaption = String.Empty;
      }
    }

    public override OracleVSGDocDataBase CreateVSGDocData()
    {
      return new OracleVSGSqlScriptData(this)
      {
        SaveAs = true
      };
    }
    protected override void OnSave(OracleUILDocDataSaveEventArgs eventArgs)
    {

      int iLine = 0;
      int iCol = 0;
      int iHr = 0;

      try
      {
        iHr = (this.VSGDocData as OracleVSGSqlScriptData).VsTextLines.GetLineCount(out iLine);
        // A non-S_OK result is passed to ThrowIf. Whatever that raises lands in the catch below,
        // which shows an error box and logs the exception.
        OracleSVCDbg.ThrowIf(!(iHr == VSConstants.S_OK));

        iHr = (VSGDocData as OracleVSGSqlScriptData).VsTextLines.GetLengthOfLine(iLine - 1, out iCol);
        OracleSVCDbg.ThrowIf(!(iHr == VSConstants.S_OK));

        iHr = (VSGDocData as OracleVSGSqlScriptData).VsTextLines.GetLineText(0, 0, iLine - 1, iCol, out m_strSqlScript);
        OracleSVCDbg.ThrowIf(!(iHr == VSConstants.S_OK));

        // The dialog is forced only for Save As; otherwise it appears only when no file name is
        // known yet.
        if (SaveScriptToFile(eventArgs.SaveArgs.SaveType == OracleUILDocDataSaveType.SaveAs))
        {
          UpdateId();
          UpdateCaption();
          m_bSaved = true;
          this.VSGDocData.IsDirty = false;
        }
        else
        {
          // Cancelling the event tells the caller the save did not happen, for example when the
          // user dismisses the dialog.
          eventArgs.Cancel = true;
        }

      }
      catch (Exception e)
      {
        OracleSVCDbg.WriteLine("Error saving editor contents to file");
        OracleSVCDbg.WriteLine(e);

        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.CaptionDBPerfTool), e.Message, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleScSqlScriptDocData.OnSave", "Error saving script to a file", 0, e);
      }
    }
    public bool SaveScriptToFile(bool bShowSaveAsDialog)
    {
      bool bSaveSucceeded = false;
      string strFileName = null;

      if ((m_strFileName == null) || (bShowSaveAsDialog))
      {
        SaveFileDialog saveFileDialog = new SaveFileDialog();

        saveFileDialog.FileName = s_strSqlScriptId + s_strDefFileNameExt;
        saveFileDialog.AddExtension = true;
        saveFileDialog.CheckFileExists = false;
        saveFileDialog.CheckPathExists = true;
        saveFileDialog.CreatePrompt = false;
        saveFileDialog.DefaultExt = "txt";
        saveFileDialog.Filter = OracleSVCRes.GetString(OracleRESStr.TxtFilesFilter);
        saveFileDialog.FilterIndex = 0;
        saveFileDialog.OverwritePrompt = true;
        saveFileDialog.ValidateNames = true;
        saveFileDialog.Title = "Save";
        // The FileOk hook can cancel the OK press, so a path already used as another document's id
        // cannot be chosen.
        saveFileDialog.FileOk += new CancelEventHandler(OnSaveDialogOkPressed);

        DialogResult userChoice = saveFileDialog.ShowDialog();
        strFileName = saveFileDialog.FileName;
        // Any result other than OK returns false before anything is written, leaving m_strFileName
        // unchanged.
        if (userChoice != DialogResult.OK)
        {
          return bSaveSucceeded;
        }
      }

      // strFileName is null when doc has already been saved and the user saves the doc without choosing 'Save As'
      if (strFileName == null)
        strFileName = m_strFileName;

      Cursor currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      try
      {
        // Passing false overwrites an existing file. WriteLine adds a line terminator after the
        // script text.
        using (StreamWriter streamWriter = new StreamWriter(strFileName, false))
        {
          streamWriter.WriteLine(m_strSqlScript);
          streamWriter.Flush();
          streamWriter.Close();
        }

        // The path is stored only after the write succeeds. If the writer throws, the finally
        // block restores the cursor and the exception propagates to OnSave.
        m_strFileName = strFileName;
        bSaveSucceeded = true;
      }
      finally
      {
        Cursor.Current = currentCursor;
      }

      return bSaveSucceeded;
    }

    /// <summary>
    /// Event handler for 'OK button pressed' event of save file dialog.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnSaveDialogOkPressed(object sender, CancelEventArgs e)
    {
      string strFullFileName = (sender as SaveFileDialog).FileName;
      foreach(OracleUILDocDataBase doc in OracleUILGlobal.GetAllDocs())
      {
          // string.Equals compares ordinally and case-sensitively. This document itself is
          // excluded, so saving again to its own path is allowed.
          if (doc.Id.Equals(strFullFileName) && ! Object.ReferenceEquals(this, doc))
          {
            OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.FileInUseError), 0u, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
          // A warning is shown for each matching document, and cancelling keeps the dialog open so
          // the user can pick another name.
          e.Cancel = true;
        }
      }
    }

    //Properties
    public string TextData
    {
      get
      {
        return m_strSqlScript;
      }
      set
      {
        m_strSqlScript = value;
      }
    }
    public bool IsSaved
    {
      get
      {
        return m_bSaved;
      }
      set
      {
        m_bSaved = value;
      }
    }


    //Private members
    private string m_strSqlScript;
    private string m_docTypeString;
    private string m_docTitleString;
    private bool m_bSaved;
    private string m_strFileName;
  }
}
