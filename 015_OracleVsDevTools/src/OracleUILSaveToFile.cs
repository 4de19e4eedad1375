/*
 * Asks the user for a target file through a save dialog and writes the text held in a
 * StringBuilder to it. Run configures and shows the dialog, records the chosen file name and
 * passes the dialog result to PostRun, which writes only when that result is OK. A failure while
 * opening or writing the file is logged and reported in a message box. A wait cursor is shown
 * during the write, and the previous cursor is restored afterwards.
 */
using System;
using Oracle.Management.Omo;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace Oracle.VsDevTools
{
    public sealed class OracleUILSaveToFile: OracleUILDialogBase
    {
        /// <summary>
        /// Text to export, given to the constructor; when it is null, PostRun writes nothing and
        /// only restores the cursor.
        /// </summary>
        private StringBuilder m_sb;        
        /// <summary>
        /// Set by Run from the dialog before PostRun reads it, so PostRun depends on Run having
        /// stored it first.
        /// </summary>
        private string m_filePath;

        public OracleUILSaveToFile(StringBuilder sb)
        {        
            m_sb = sb;            
        }

        public override void Run(IWin32Window dialogParent)
        {
            PreRun();

            // create the dialog
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            try
            {                
                // With AddExtension and DefaultExt together, a name typed without an extension,
                // such as "export", is saved as "export.sql".
                saveFileDialog.AddExtension = true;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = true;
                saveFileDialog.CreatePrompt = false;
                saveFileDialog.DefaultExt = "sql";
                saveFileDialog.Filter = OracleSVCRes.GetString(OracleRESStr.QueryFileFilter);
                saveFileDialog.FilterIndex = 0;
                // CheckFileExists is false so a new file name can be chosen, and OverwritePrompt
                // makes the user confirm before an existing file is replaced.
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.ValidateNames = true;
                saveFileDialog.Title = OracleSVCRes.GetString(OracleRESStr.LblCaptionExportToFile);
                DialogResult result = saveFileDialog.ShowDialog(dialogParent);
                // The name is read even after a cancel; PostRun ignores it unless the result is
                // OK.
                m_filePath = saveFileDialog.FileName;
                PostRun(result);
            }
            finally
            {
                // Disposed in finally so the dialog is released even if showing it or PostRun
                // throws.
                saveFileDialog.Dispose();
            }
        }

        protected override void PostRun(DialogResult result)
        {
            if (result == DialogResult.OK)
            {
                Cursor oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // The cursor is restored here because this return leaves before the restore at
                    // the end of the method.
                    if (m_sb == null)
                    {                       
                        Cursor.Current = oldCursor;
                        return;
                    }

                    StreamWriter streamWriter = null;
                    try
                    {
                        // Passing false means an existing file is truncated rather than appended
                        // to; the overwrite prompt has already confirmed the replacement.
                        streamWriter = new StreamWriter(m_filePath, false);
                        streamWriter.Write(m_sb.ToString());
                        // A failed flush (a full disk, say) is reported like a failed write.
                        streamWriter.Flush();
                    }
                    catch (Exception e)
                    {
                        OracleSVCDbg.WriteLine(e);
                        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.LblCaptionExportToFile),
                                                                  String.Format(OracleSVCRes.GetString(OracleRESStr.MsgErrorWritingToFile), e.Message),
                                                                  0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    }

                    // If opening the file failed, streamWriter is still null and the message box
                    // above has already reported the error. Otherwise the writer is closed, also
                    // after a failed write or flush.
                    if (streamWriter != null)
                    {
                        streamWriter.Close();
                    }
                }
                catch
                {                    
                }

                // Reached after a success, after a reported write error, or after an exception
                // swallowed by the outer catch.
                Cursor.Current = oldCursor;
            }
        }
    }
}
