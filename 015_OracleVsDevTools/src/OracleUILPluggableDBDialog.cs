/*
 * Models the new pluggable database dialog. The constructor fills in defaults on the server
 * object: a free name PDB1, PDB2 and so on, read-write open mode, unrestricted, admin ADMIN, and
 * data files copied from the seed into a folder named after the PDB. Properties let the view edit
 * these. Renaming regenerates the default data files until the user has changed them.
 * CreatePluggableDB then creates and opens the database, may grant privileges and may add a Server
 * Explorer connection, collecting the messages for the caller.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Oracle.Management.Omo;
using Microsoft.Win32;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools
{
    internal sealed class OracleUILPluggableDBDialog : OracleUILWPFDialogBase
    {
        private OracleUILConnCtx m_connCtx;
        private bool m_isManagedProvider;
        private Oracle.VsDevTools.DDEX2.OracleProviderConnectionType m_connType;
        private PluggableDB m_PluggableDB;
        /// <summary>
        /// True once the DataFiles setter stores a list that differs from the current one; while
        /// false, renaming rebuilds the default files.
        /// </summary>
        private bool m_dataFilesModified;
        /// <summary>
        /// This and m_tnsAlias start as null and are filled only by AddConnectionToServerExplorer
        /// in CreatePluggableDB.
        /// </summary>
        private string m_connName;
        private string m_tnsAlias;
        private bool m_grantPrivileges;

        private OracleUIVPluggableDBDialog m_uivPluggableDBDlg;

        #region Class Constructors

        // New pluggable database
        internal OracleUILPluggableDBDialog(
            OracleUILConnCtx connCtx, 
            bool isManagedProvider, 
            Oracle.VsDevTools.DDEX2.OracleProviderConnectionType connType)
        {
            OracleSVCDbg.EnterFxn();
            try
            {
                m_connCtx = connCtx;
                m_isManagedProvider = isManagedProvider;
                m_connType = connType;

                Connection conn = connCtx.UILConn.OmoConn;
                m_PluggableDB = new PluggableDB(conn, false);
                m_PluggableDB.OpenMode = PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_WRITE;
                m_PluggableDB.Restricted = false;
                // The name must be set first, because GetDefaultDataFiles builds the data file
                // folder from m_PluggableDB.Name.
                GenerateUniquePDBName();
                GetDefaultDataFiles();
                m_PluggableDB.AdminName = "ADMIN";

                m_connName = null;
                m_tnsAlias = null;
                m_grantPrivileges = true;

                // The view is created only after all model defaults are in place.
                m_uivPluggableDBDlg = new OracleUIVPluggableDBDialog(this, "Oracle.ODT.VSDevTools.New_pdb_Dialog");

                UIVDialog = m_uivPluggableDBDlg;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }
            
        #endregion


        #region Class Properties

        internal string Name
        {
            get
            {
                return m_PluggableDB.Name;
            }
            set 
            {
                // Only a real change acts. While the files are still defaults, renaming PDB1 to
                // SALES moves the default folder from .../PDB1 to .../SALES.
                if (!m_PluggableDB.Name.Equals(value))
                {
                    m_PluggableDB.Name = value;

                    if (!m_dataFilesModified)
                    {
                        GetDefaultDataFiles();
                    }
                }
            }
        }

        internal PluggableDBDataFile[] DataFiles
        {
            get
            {
                return m_PluggableDB.DataFiles;
            }
            set
            {
                PluggableDBDataFile[] oDataFiles = value;

                // Despite its name, this flag stays true only when both arrays are non-null,
                // equally long and equal element by element.
                bool bIsDataFileNew = true;

                // A null value, no current files or a length mismatch count as a change, so the
                // value is stored, even null, and the files are marked modified.
                if (null == value || 
                    null == m_PluggableDB.DataFiles || 
                    value.Length != m_PluggableDB.DataFiles.Length)
                {
                    bIsDataFileNew = false;
                }
                else
                {
                    // The loop stops at the first pair that differs.
                    for (int i = 0; (i < oDataFiles.Length) && (bIsDataFileNew != false); i++)
                    {
                        bIsDataFileNew = oDataFiles[i].Equals(m_PluggableDB.DataFiles[i]);
                    }
                }

                if (!bIsDataFileNew)
                {
                    m_PluggableDB.DataFiles = value;
                    m_dataFilesModified = true;
                }
            }
        }

        internal string AdminName
        {
            get
            {
                return m_PluggableDB.AdminName;
            }
            set
            {
                m_PluggableDB.AdminName = value;
            }
        }

        internal PluggableDB PluggableDB
        {
            get
            {
                return m_PluggableDB;
            }
        }

        internal Oracle.VsDevTools.DDEX2.OracleProviderConnectionType ConnType
        {
            get
            {
                return m_connType;
            }
        }

        internal string ConnName
        {
            get
            {
                return m_connName;
            }
        }

        internal string TNSAlias
        {
            get 
            {
                return m_tnsAlias;
            }
        }

        internal bool GrantPrivileges
        {
            get
            {
                return m_grantPrivileges;
            }
            set
            {
                m_grantPrivileges = value;
            }
        }
        #endregion

        internal bool CreatePluggableDB(
            string adminPassword, out string[] outputPaneStrings, out string[] errorStrings)
        {
            bool bIsCreated = false;
            // The out arrays start empty, and the finally block rebuilds them from the lists, so
            // they are filled on every path, including failures.
            outputPaneStrings = new string[0];
            errorStrings = new string[0];

            System.Collections.ArrayList oListOutputPaneMessages = new System.Collections.ArrayList();
            System.Collections.ArrayList oListErrorMessages = new System.Collections.ArrayList();

            try
            {
                // Each progress text is queued for the view to show while the work runs.
                this.m_uivPluggableDBDlg.ProgressQueue.Enqueue(
                    (object)OracleSVCRes.GetString(OracleRESStr.MsgProgCreatingPluggableDB));

                StringBuilder sbOutputPaneString = new StringBuilder();
                sbOutputPaneString.AppendLine(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgCreating),
                    OracleSVCRes.GetString(OracleRESStr.NodeTypePluggableDB), this.m_PluggableDB.Name));
                sbOutputPaneString.AppendLine(System.String.Empty);
                sbOutputPaneString.AppendLine(OracleSVCRes.GetString(OracleRESStr.MsgPluggableDBDataFiles));

                foreach (PluggableDBDataFile oDataFile in this.m_PluggableDB.DataFiles)
                {
                    sbOutputPaneString.AppendLine(oDataFile.DataFileFullPath);
                }

                oListOutputPaneMessages.Add(sbOutputPaneString.ToString());

                // After this succeeds, bIsCreated stays true even if a later step fails, because
                // the database then exists on the server.
                this.m_PluggableDB.Create(adminPassword);

                bIsCreated = true;

                oListOutputPaneMessages.Add(string.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgSuccess),
                        0, 0));

                this.m_uivPluggableDBDlg.ProgressQueue.Enqueue(
                            (object)OracleSVCRes.GetString(OracleRESStr.MsgProgOpeningPluggableDB));

                oListOutputPaneMessages.Add(string.Format(
                       OracleSVCRes.GetString(OracleRESStr.MsgOpeningPluggableDB),
                       this.m_PluggableDB.Name));

                this.m_PluggableDB.Open();


                oListOutputPaneMessages.Add(string.Format(
                       OracleSVCRes.GetString(OracleRESStr.MsgSuccess),
                       0, 0));

                // Grant Privileges
                try
                {
                    if (this.m_grantPrivileges)
                    {
                        this.m_uivPluggableDBDlg.ProgressQueue.Enqueue(
                            (object)OracleSVCRes.GetString(OracleRESStr.MsgProgGrantingPrivilegesForPDB));

                        oListOutputPaneMessages.Add(string.Format(
                            OracleSVCRes.GetString(OracleRESStr.MsgGrantingPrivilegesForPDB),
                            this.m_PluggableDB.Name));

                        OracleUILPluggableDBUtils.GrantAdministratorPrivileges(m_connCtx,
                            this.m_PluggableDB.Name, this.m_PluggableDB.AdminName, this.m_connType);


                        oListOutputPaneMessages.Add(string.Format(
                               OracleSVCRes.GetString(OracleRESStr.MsgSuccess),
                               0, 0));
                    }

                }
                catch (Exception ex)
                {
                    OracleSVCDbg.WriteLine(ex);
                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.EXCEPTION, 
                        "OracleUILPluggableDBDialog.CreatePluggableDB", 
                        "Exception when creating pluggable database", 
                        0, ex);
                    
                    string sErr = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed),
                        "1", "0");

                    sErr = sErr + "\n\n";

                    sErr = sErr + ex.Message;

                    oListOutputPaneMessages.Add(sErr);

                    oListErrorMessages.Add(ex.Message);
                }

                // Add DB conn in SE

                bool bAddDBConnInSE = true;

                // The starting true is overwritten; the tools options alone decide whether a
                // connection is added.
                OracleSVCCfg.ReadPluggableDatabaseToolsOptionsValues(out bAddDBConnInSE);

                if (bAddDBConnInSE)
                {
                    this.m_uivPluggableDBDlg.ProgressQueue.Enqueue(
                                (object)OracleSVCRes.GetString(OracleRESStr.MsgProgAddingSEConnForPDB));

                    oListOutputPaneMessages.Add(string.Format(
                            OracleSVCRes.GetString(OracleRESStr.MsgAddingSEConnForPDB),
                            this.m_PluggableDB.Name));

                    // This fills m_connName and m_tnsAlias, which the ConnName and TNSAlias
                    // properties expose afterwards.
                    OracleUILPluggableDBUtils.AddConnectionToServerExplorer(
                        this.m_connCtx, this.m_PluggableDB.Name,
                        this.m_PluggableDB.AdminName, adminPassword, m_isManagedProvider, m_connType,
                        out m_connName, out m_tnsAlias);

                    oListOutputPaneMessages.Add(string.Format(
                           OracleSVCRes.GetString(OracleRESStr.MsgSuccess),
                           0, 0));

                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUILPluggableDBDialog.CreatePluggableDB", 
                    "Exception when creating pluggable database", 
                    0, ex);

                string sErr = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgFailed),
                    "1", "0");

                sErr = sErr + "\n\n";

                sErr = sErr + ex.Message;

                oListOutputPaneMessages.Add(sErr);

                oListErrorMessages.Add(ex.Message);

                // If Create itself threw, the server is asked whether the database exists. The
                // return value tells whether it exists, not whether every step succeeded.
                if (!bIsCreated)
                {
                    bIsCreated = m_PluggableDB.GetExists();
                }
            }
            finally
            {
                outputPaneStrings = new string[oListOutputPaneMessages.Count];
                oListOutputPaneMessages.CopyTo(outputPaneStrings);
                
                errorStrings = new string[oListErrorMessages.Count];
                oListErrorMessages.CopyTo(errorStrings);
            }

            return bIsCreated;
        }

        protected override void PreRun()
        {
        }

        protected override void PostRun(Nullable<bool> result)
        {
            // Only a true result keeps the dialog active; false or no result at all marks it
            // cancelled.
            if (result.HasValue)
            {
                Nullable<bool> bTest = result;
                // With HasValue already true, this test just means the result is false.
                if (bTest.GetValueOrDefault() == false && bTest.HasValue != false)
                {
                    SetCancelled(true);
                }
            }
            else
            {
                SetCancelled(true);
            }
        }

        internal void DisplayPreviewSqlDialog(string adminPassword)
        {

            StringBuilder sbSQL = null;
            try
            {
                sbSQL = new StringBuilder(1024);
                
                // The CREATE and OPEN statements are joined, with bare line feeds turned into CR
                // LF for the preview text. The admin password is passed so it goes into the CREATE
                // statement.
                sbSQL.Append(this.m_PluggableDB.GetCreateSQL(adminPassword).Replace("\n", "\r\n"));
                sbSQL.Append("\r\n");
                sbSQL.Append(this.m_PluggableDB.GetOpenSQL().Replace("\n", "\r\n"));

                OracleUILPreviewSqlDialog dlgPreviewSql =
                    new OracleUILPreviewSqlDialog(sbSQL,
                        this.Name, string.Empty, OracleUILObjectType.PluggableDB, m_connCtx);
                dlgPreviewSql.Run();
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION, 
                    "OracleUILPluggableDBDialog.DisplayPreviewSqlDialog",
                    string.Format("Exception when displaying the Preview SQL dialog for pluggable database: {0}",
                        this.m_PluggableDB.Name),
                        0, ex);
            }
        }

        /// <summary>
        /// Tries PDB1, PDB2 and so on until a name matches none of the container's unfiltered PDB
        /// names. The test is an exact, case-sensitive comparison. Example: with PDB1 and PDB2
        /// present, the loop rejects both and picks PDB3.
        /// </summary>
        private void GenerateUniquePDBName()
        {
            string sNewPDB = null;
            PluggableDBCollection oPDBs = this.m_connCtx.GetPluggableDBs();

            bool bDup = true;
            int label = 1;
            while(bDup)
            {
                bDup = false;
                // label is raised after building the name, so the first candidate is PDB1.
                sNewPDB = "PDB" + label++;
                foreach(string sName in oPDBs.GetUnfilteredNames())
                {
                    if(sNewPDB.Equals(sName))
                    {
                        bDup = true;
                        break;
                    }
                }
            }

            m_PluggableDB.Name = sNewPDB;
        }

        /// <summary>
        /// Builds default data files from the seed PDB's files: each copy keeps its tablespace,
        /// file name and separator, but lives in a folder next to the seed's, named after this PDB.
        /// It needs at least one seed file, since it reads the first one's location.
        /// </summary>
        private void GetDefaultDataFiles()
        {
            PluggableDBDataFile[] oDefaultDfs =
                this.m_connCtx.UILConn.OmoConn.SeedPDBDataFiles;

            string sDataFilesDir = oDefaultDfs[0].DataFileLocation;

            // Both separators are tried so Windows and Unix server paths both work.
            int iLastSepIndx = sDataFilesDir.LastIndexOfAny(new char[] {'\\', '/'});

            if (-1 != iLastSepIndx)
            {
                // Everything after the last separator is replaced. Example:
                // /u01/oradata/CDB/pdbseed with name PDB1 becomes /u01/oradata/CDB/PDB1.
                sDataFilesDir = sDataFilesDir.Substring(0, iLastSepIndx + 1) + m_PluggableDB.Name;
            }
            else
            {
                // Unexpected location format; keep the current data files.
                return;
            }

            PluggableDBDataFile[] oDefaultPDBDfs = new PluggableDBDataFile[oDefaultDfs.Length];
            for(int i=0; i<oDefaultDfs.Length; i++)
            {
                PluggableDBDataFile oDf = oDefaultDfs[i];
                oDefaultPDBDfs[i] = new PluggableDBDataFile(oDf.Tablespace, oDf.DataFileName, sDataFilesDir, oDf.PathSeparator);
            }

            // This assigns the server object directly rather than through the DataFiles property,
            // so the setter's change check does not run.
            m_PluggableDB.DataFiles = oDefaultPDBDfs;
            // We just set the value so they have not been modified from the default
            m_dataFilesModified = false;
        }
        
    }
}
