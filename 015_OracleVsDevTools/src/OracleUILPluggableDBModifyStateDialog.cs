/*
 * Holds the state behind a dialog that opens or closes one pluggable database, and performs that
 * change. The constructor looks the database up by name in the connection context, keeps the
 * result of Clone, presets read-write unrestricted open and immediate close, and picks the view by
 * the chosen action. The properties let the view read and change those settings,
 * DisplayPreviewSqlDialog shows the SQL the action would run, and ModifyPluggableDBState carries
 * it out, returning output lines, error and warning. PostRun marks the dialog cancelled unless the
 * run returned true.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
    //==================================================================
    //Class OracleUILPluggableDBModifyStateDialog
    //==================================================================
    internal sealed class OracleUILPluggableDBModifyStateDialog : OracleUILWPFDialogBase
    {
        #region Initializers
        //-------------------------------------------------------------
        //OracleUILPluggableDBModifyStateDialog - Constructor
        //-------------------------------------------------------------
        internal OracleUILPluggableDBModifyStateDialog(OracleUILConnCtx connCtx, String databaseName, bool openDatabase)
        {
            // ExitFxn sits in finally so the exit is traced even when the lookup or Clone throws.
            OracleSVCDbg.EnterFxn();
            try
            {
                m_connCtx = connCtx;
                Object omoConn = connCtx.UILConn.OmoConn;
                // The lookup's result is replaced by its Clone on the next line, and every setting
                // and action below works on that object rather than the one GetPluggableDB
                // returned.
                m_PluggableDB = m_connCtx.GetPluggableDB(databaseName);
                m_PluggableDB = m_PluggableDB.Clone();
                // These defaults apply whichever action was chosen: an open dialog starts at
                // read-write and unrestricted, a close dialog at immediate.
                m_PluggableDB.OpenMode = PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_WRITE;
                m_PluggableDB.Restricted = false;
                m_PluggableDB.CloseMode = PluggableDBCloseMode.PLUGGABLE_DB_CLOSE_MODE_IMMEDIATE;
                m_openDatabase = openDatabase;
                string uivObjName = "Oracle.ODT.VSDevTools.Close_pdb_dialog";
                // The view name defaults to the close dialog and switches to the open one only
                // when openDatabase is true.
                if (openDatabase)
                {
                    uivObjName = "Oracle.ODT.VSDevTools.Open_pbd_Dialog";
                }
                m_uivPluggableDBModifyStateDlg = new OracleUIVPluggableDBModifyStateDialog(this, uivObjName);
                // UIVDialog hands the view to the base class; the typed field is kept too so
                // ModifyPluggableDBState can reach its ProgressQueue.
                this.UIVDialog = m_uivPluggableDBModifyStateDlg;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }
        #endregion

        #region Public accessors
        //-------------------------------------------------------------
        //Name - duh
        //-------------------------------------------------------------
        internal String Name
        {
            get
            {
                return m_PluggableDB.Name;
            }
        }

        //-------------------------------------------------------------
        //OpenMode - duh
        //-------------------------------------------------------------
        internal PluggableDBOpenMode OpenMode
        {
            get
            {
                return m_PluggableDB.OpenMode;
            }
            set
            {
                // Setters change only the cloned object; nothing is applied until
                // ModifyPluggableDBState calls Open or Close on it.
                m_PluggableDB.OpenMode = value;
            }
        }

        //-------------------------------------------------------------
        //Restricted - duh
        //-------------------------------------------------------------
        internal bool Restricted
        {
            get
            {
                return m_PluggableDB.Restricted;
            }
            set
            {
                m_PluggableDB.Restricted = value;
            }
        }

        //-------------------------------------------------------------
        //CloseMode - duh
        //-------------------------------------------------------------
        internal PluggableDBCloseMode CloseMode
        {
            get
            {
                return m_PluggableDB.CloseMode;
            }
            set
            {
                m_PluggableDB.CloseMode = value;
            }
        }

        //-------------------------------------------------------------
        //PluggableDB - duh
        //-------------------------------------------------------------
        internal PluggableDB PluggableDB
        {
            get
            {
                return m_PluggableDB;
            }
        }

        //-------------------------------------------------------------
        //OpenDatabase - duh
        //-------------------------------------------------------------
        internal bool OpenDatabase
        {
            get
            {
                return m_openDatabase;
            }
        }
        #endregion

        #region Internal members
        //-------------------------------------------------------------
        //ModifyPluggableDBState - duh
        //-------------------------------------------------------------
        internal bool ModifyPluggableDBState(out String[] outputPaneStrings, out String errorString, out String warningString)
        {
            // All three out values are set first so each has a value on every path, including when
            // an exception other than OmoException escapes.
            outputPaneStrings = new String[] { };
            errorString = null;
            warningString = null;
            ArrayList output = new ArrayList();

            try
            {

                //---------------------------------------------------------
                //Perform the operation
                //---------------------------------------------------------
                if (m_openDatabase)
                {
                    // Open the database
                    m_uivPluggableDBModifyStateDlg.ProgressQueue.Enqueue(OracleSVCRes.GetString(OracleRESStr.MsgProgOpeningPluggableDB));
                    // Example: a successful open yields two output lines, this opening message and
                    // the success line, and returns true; if Open throws OmoException the output
                    // holds only this line, errorString holds the message, and the method returns
                    // false.
                    output.Add(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgOpeningPluggableDB), m_PluggableDB.Name));
                    // The warning is cleared before Open so that a non-null value afterwards can
                    // only come from this call.
                    m_PluggableDB.WarningMessage = null;
                    m_PluggableDB.Open();
                    if (m_PluggableDB.WarningMessage != null)
                    {
                        // This means that there was a warning during the open. Refresh the database
                        // and log a warning
                        m_PluggableDB.Refresh();
                        // Read after Refresh, so the mode text reflects the database as it ended
                        // up; " RESTRICTED" is appended when the restricted flag is set.
                        string openMode = m_PluggableDB.OpenModeAsString + (m_PluggableDB.Restricted ? " RESTRICTED" : string.Empty);
                        warningString = String.Format(OracleSVCRes.GetString(OracleRESStr.MsgPluggableDBOpenedWithWarnings), m_PluggableDB.Name, openMode);

                        // The warning text from the open follows the formatted summary after a
                        // blank line.
                        warningString = (warningString + "\n\n" + m_PluggableDB.WarningMessage);

                    }
                }
                else
                {
                    // Close the database
                    m_uivPluggableDBModifyStateDlg.ProgressQueue.Enqueue(OracleSVCRes.GetString(OracleRESStr.MsgProgClosingPluggableDB));
                    output.Add(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgClosingPluggableDB), m_PluggableDB.Name));
                    m_PluggableDB.Close();
                }
                // The success line is added only when the action did not throw.
                output.Add(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                return true;
            }
            catch (OmoException exc)
            {
                // Only OmoException is caught; any other exception leaves the method, though the
                // finally block still fills outputPaneStrings first.
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                     "OracleUILPluggableDBModifyStateDialog.ModifyPluggableDBState",
                                                     "Exception when modifying pluggable database state",
                                                     0, exc);
                errorString = (exc as Exception).Message;
            }
            finally
            {
                // Copying in finally means the lines gathered before a failure still reach the
                // caller, both after return true and after the catch.
                outputPaneStrings = new String[output.Count];
                output.CopyTo(outputPaneStrings);
            }
            // Reached only after an OmoException was caught.
            return false;
        }
        #endregion

        #region Interface methods
        //-------------------------------------------------------------
        //PreRun - duh
        //-------------------------------------------------------------
        protected override void PreRun()
        {
        }

        //-------------------------------------------------------------
        //PostRun - duh
        //-------------------------------------------------------------
        protected override void PostRun(bool? result)
        {
            // A null or false result marks the dialog cancelled; true leaves its state alone.
            if (result == true)
            {
            }
            else
            {
                this.SetCancelled(true);
            }
        }
        #endregion

        #region Helper Methods
        //-------------------------------------------------------------
        //DisplayPreviewSqlDialog - duh
        //-------------------------------------------------------------
        internal void DisplayPreviewSqlDialog()
        {
            StringBuilder sql = null;
            try
            {
                sql = new StringBuilder(1024);
                if (m_openDatabase)
                {
                    // Bare newline breaks in the generated SQL become carriage-return plus newline
                    // before the preview shows it.
                    sql.Append(m_PluggableDB.GetOpenSQL().Replace("\n", "\r\n"));
                }
                else
                {
                    sql.Append(m_PluggableDB.GetCloseSQL().Replace("\n", "\r\n"));
                }
                OracleUILPreviewSqlDialog dlgPreview = new OracleUILPreviewSqlDialog(sql, this.Name, String.Empty, OracleUILObjectType.PluggableDB, m_connCtx);
                dlgPreview.Run();
            }
            catch (Exception exc)
            {
                // A failure to build or show the preview is written to the activity log only; the
                // user sees no message.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                     "OracleUILPluggableDBModifyStateDialog.DisplayPreviewSqlDialog",
                                                     String.Format("Exception when displaying the Preview SQL dialog for pluggable database: {0}", m_PluggableDB.Name),
                                                     0, exc);
            }
        }
        #endregion

        #region Private Members
        //-------------------------------------------------------------
        //Data members
        //-------------------------------------------------------------
        private OracleUILConnCtx m_connCtx;
        /// <summary>
        /// The object every property, the SQL preview and ModifyPluggableDBState use; it is the
        /// clone made in the constructor.
        /// </summary>
        private PluggableDB m_PluggableDB;
        /// <summary>
        /// Chooses open versus close in the constructor, ModifyPluggableDBState and
        /// DisplayPreviewSqlDialog alike.
        /// </summary>
        private bool m_openDatabase;
        /// <summary>
        /// Receives progress messages through its ProgressQueue during ModifyPluggableDBState.
        /// </summary>
        private OracleUIVPluggableDBModifyStateDialog m_uivPluggableDBModifyStateDlg;
        #endregion
    }
}
