using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Save dialog that writes the given StringBuilder's text to a file the user picks.
  /// </summary>
  public sealed class OracleUILSaveToFile : OracleUILDialogBase
  {
    #region Public Functions
    public OracleUILSaveToFile(StringBuilder sb)
    {
      m_sb = sb;
    }

    public override void Run(System.Windows.Forms.IWin32Window dialogParent)
    {
      PreRun();
      SaveFileDialog dlg = new SaveFileDialog();

      try
      {
        dlg.AddExtension = true;
        dlg.CheckFileExists = false;
        dlg.CheckPathExists = true;
        dlg.CreatePrompt = false;
        dlg.DefaultExt = "sql";
        dlg.Filter = OracleSVCRes.GetString(OracleRESStr.QueryFileFilter);
        dlg.FilterIndex = 0;
        dlg.OverwritePrompt = true;
        dlg.ValidateNames = true;
        dlg.Title = OracleSVCRes.GetString(OracleRESStr.LblCaptionExportToFile);

        DialogResult dr = dlg.ShowDialog(dialogParent);
        // FileName is read whatever the result was, but PostRun writes the file only on OK.
        m_filePath = dlg.FileName;

        PostRun(dr);
      }
      finally
      {
        // Disposed in finally, so the dialog is released even if ShowDialog or PostRun throws.
        dlg.Dispose();
      }
    }
    #endregion
    
    #region Protected Functions

    // Called just after environment is esetablished to show this
    // dialog. At this time, the dialog results need to be
    // evaluated and action taken appropriately
    protected override void
    PostRun(
      DialogResult result
    )
    {
      if (result == DialogResult.OK)
      {
        Cursor tmpCursor = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        try
        {        
          // A null builder writes nothing and creates no file. The cursor is still restored.
          if(m_sb == null)
          { 
            Cursor.Current = tmpCursor;
            return;
          }

          StreamWriter sw = null;
          try
          {
            // false overwrites an existing file instead of appending. Overwriting was already
            // confirmed by OverwritePrompt.
            sw = new StreamWriter(m_filePath, false);
            sw.Write(m_sb.ToString());
            // A failed flush is reported like a failed write.
            sw.Flush();
          }
          catch(Exception ex)
          {
            OracleSVCDbg.WriteLine(ex);
            OracleUILGlobal.VSGPkg.ShowMessageBox(
              OracleSVCRes.GetString(OracleRESStr.LblCaptionExportToFile),
              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWritingToFile), ex.Message),
              0,
              OracleVSGMsgBoxBtns.Ok,
              OracleVSGMsgBoxBtn.Ok,
              OracleVSGMsgBoxIcon.NoIcon
              );
          }

          // flush and dispose file writter object
          if(sw != null)
          {
            // Also reached after a write error, so a file that was opened is still closed.
            sw.Close();
          }
        }
        catch{}
        // The outer catch swallows everything, so the wait cursor is always put back.
        Cursor.Current = tmpCursor;
      }
    }
    #endregion

    #region Data Members

    private StringBuilder m_sb;         // The string in the query editor

    private string m_filePath;          // The selected file path

    #endregion
  }
}
