using System;
using System.Text;
using System.Collections;
using Oracle.Management.Omo;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools
{
    // This class provides the UIL implementation of the clone pluggable database dialog functionality
    internal sealed class OracleUILPluggableDBCloneDialog : OracleUILWPFDialogBase
    {
        #region Class members
        private OracleUILConnCtx m_connCtx;
        private bool m_isManagedProvider;
        private OracleProviderConnectionType m_connType;  // user type
        private string m_sourceDatabaseName;
        private string m_adminName;

        private PluggableDBOpenMode m_sourceOpenMode;
        private bool m_sourceRestricted;
        private PluggableDB m_sourcePDB;
        private PluggableDB m_PluggableDB;

        private bool m_dataFilesModified;

        private string m_connName;
        private string m_tnsAlias;

        private OracleUIVPluggableDBCloneDialog m_uivPluggableDBCloneDlg;
        #endregion Class members

        #region Constructors
        internal OracleUILPluggableDBCloneDialog( OracleUILConnCtx connCtx, bool isManagedProvider, OracleProviderConnectionType connType, string sourceDatabaseName )
        {
            OracleSVCDbg.EnterFxn();
            try
            {
                // Set members
                m_connCtx = connCtx;
                m_isManagedProvider = isManagedProvider;
                m_connType = connType;
                m_sourceDatabaseName = sourceDatabaseName;
                m_adminName = "ADMIN";

                // None marks that the source has not been reopened yet; RestoreSourcePDB relies on
                // this to skip restoring.
                m_sourceOpenMode = PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_NONE;
                m_sourceRestricted = false;

                // Create source Pluggable DB to be cloned
                m_sourcePDB = m_connCtx.GetPluggableDB( m_sourceDatabaseName);
                // Clone source Pluggable DB
                m_sourcePDB = m_sourcePDB.Clone();

                // Create Pluggable DB to be cloned
                Connection omoConnection = connCtx.UILConn.OmoConn;
                m_PluggableDB = new PluggableDB( omoConnection, false );

                // Generate a unique name for Pluggable DB
                GenerateUniquePDBName();

                /// Get the default data files for the Pluggable DB
                GetDefaultDataFiles();

                // Initialize Wizard connection name and Tns alias
                m_connName = null;
                m_tnsAlias = null;

                // The view is created last, after the name and data files exist, so it can read
                // them when it first loads.
                m_uivPluggableDBCloneDlg = new OracleUIVPluggableDBCloneDialog(this, "Oracle.ODT.VSDevTools.Clone_pdb_Dialog");
                this.UIVDialog = m_uivPluggableDBCloneDlg;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }

        #endregion Constructors

        #region Internal properties
        internal string Name
        {
            get
            {
                return m_PluggableDB.Name;
            }
            set
            {
                // A reassignment to the same name does nothing, so the data files the user has not
                // edited are rebuilt only on a real rename.
                if (!m_PluggableDB.Name.Equals(value))
                {
                    m_PluggableDB.Name = value;

                    // Data files the user has edited are kept across renames; default ones follow
                    // the new name into a new directory.
                    if (!m_dataFilesModified)
                    {
                        GetDefaultDataFiles();
                    }
                }
            }
        }

        internal string SourceDatabaseName
        {
            get
            {
                return m_sourceDatabaseName;
            }
        }

        internal string AdminName
        {
            get
            {
                return m_adminName;
            }
            set
            {
                m_adminName = value;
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
                // Despite its name, dataFilesChanged ends up true only when the new array has the
                // same length as the current one and every element is equal. The files are
                // replaced and flagged as user modified only when that is false, so assigning an
                // identical array keeps following the default names. A null value or a null
                // current array always counts as a change.
                PluggableDBDataFile[] dataFiles = value;

                bool dataFilesChanged = true;
                if (value == null || m_PluggableDB.DataFiles == null || value.Length != m_PluggableDB.DataFiles.Length)
                {
                    dataFilesChanged = false;
                }
                else
                {
                    for (int i = 0; i < dataFiles.Length && dataFilesChanged != false; i++)
                    {
                        dataFilesChanged = dataFiles[i].Equals(m_PluggableDB.DataFiles[i]);
                    }
                }

                if (!dataFilesChanged)
                {
                    m_PluggableDB.DataFiles = value;
                    m_dataFilesModified = true;
                }
            }
        }

        internal PluggableDB PluggableDB
        {
            get
            {
                return m_PluggableDB;
            }
        }

        internal OracleProviderConnectionType ConnType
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
        #endregion Internal properties

        #region Internal methods
        internal bool MakeSourcePDBReadOnly()
        {
            // Change the source PDB's open mode
            try
            {
                // The original mode and restriction are saved before anything changes, so
                // RestoreSourcePDB can put them back; after this runs, m_sourceOpenMode is no
                // longer None.
                m_sourceOpenMode = m_sourcePDB.OpenMode;
                m_sourceRestricted = m_sourcePDB.Restricted;
                //close if not mounted
                if (PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_CLOSED != m_sourcePDB.OpenMode)
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayHeader( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgClosingPluggableDB ), m_sourcePDB.Name ) );
                    m_sourcePDB.Close();
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgSuccess ), 0, 0 ) );
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                }
                //open read only with restricted=false
                OracleUILGlobal.VSGOutputWindowPane.DisplayHeader( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgOpeningPluggableDB ), m_sourcePDB.Name ) );
                m_sourcePDB.OpenMode = PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_READ_ONLY;
                m_sourcePDB.Restricted = false;
                m_sourcePDB.Open();
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgSuccess ), 0, 0 ) );
                OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                // After the reopen, the source is refreshed so its data file list is current
                // before the default data files are rebuilt and the grid is reloaded.
                m_sourcePDB.Refresh();

                // Get the default data files
                GetDefaultDataFiles();
                m_uivPluggableDBCloneDlg.LoadDataTable();
                return true;
            }
            catch (OmoException e)
            {
                OracleSVCDbg.WriteLine( e );
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgFailed ), "1", "0" ) );
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( e.Message );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUILPluggableDBCloneDialog.MakeSourcePDBOnly", "Exception when making source pluggable database read only", 0, e );
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleSVCRes.GetString( OracleRESStr.DialogCaptionClonePluggableDB ), e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
            }
            // Reached only after an OmoException, so the footer closes the section whose header
            // was already written.
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }
        //
        internal bool RestoreSourcePDB()
        {
            // Restore the source PDB's open mode
            if (m_sourceOpenMode == PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_NONE)
            {
                // It means we did not change it before, so we don't need to restore it.
                return true;
            }
            try
            {
                //close
                    OracleUILGlobal.VSGOutputWindowPane.DisplayHeader( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgClosingPluggableDB ), m_sourcePDB.Name ) );
                    m_sourcePDB.Close();
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgSuccess ), 0, 0 ) );
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                //open use original m_sourceOpenMode
                if (PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_CLOSED != m_sourceOpenMode)
                {
                    OracleUILGlobal.VSGOutputWindowPane.DisplayHeader( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgOpeningPluggableDB ), m_sourcePDB.Name ) );
                    m_sourcePDB.OpenMode = m_sourceOpenMode;
                    m_sourcePDB.Restricted = m_sourceRestricted;
                    m_sourcePDB.Open();
                    OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgSuccess ), 0, 0 ) );
                    OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
                }
                return true;
            }
            catch (OmoException e)
            {
                OracleSVCDbg.WriteLine( e );
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgFailed ), "1", "0" ) );
                OracleUILGlobal.VSGOutputWindowPane.DisplayMessage( e.Message );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUILPluggableDBCloneDialog.MakeSourcePDBOnly", "Exception when making source pluggable database read only", 0, e );
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleSVCRes.GetString( OracleRESStr.DialogCaptionClonePluggableDB ), e.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
            }
            OracleUILGlobal.VSGOutputWindowPane.DisplayDoneFooter();
            return false;
        }

        // CreatePluggabaleDB
        // errorString is returned as a .NET exception message if an exception occurred.
        //   It is null otherwise.
        // The returned string[] array contains the output pane messages for output window
        //   display collected so far.
        internal bool CreatePluggableDB( string adminPassword, out string[] outputPaneStrings, out string errorString )
        {
            // createSucceeded records that Clone returned, so a later failure while opening or
            // adding the connection still reports the database as created.
            bool createSucceeded = false;
            // The out parameters get values first, and the finally block always fills
            // outputPaneStrings, so callers get the messages collected up to any failure.
            outputPaneStrings = new string[0];
            errorString = null;

            ArrayList outputList = new ArrayList();
            try
            {
                m_uivPluggableDBCloneDlg.ProgressQueue.Enqueue( OracleSVCRes.GetString( OracleRESStr.MsgProgCloningPluggableDB ) );
                
                StringBuilder outMsg = new StringBuilder();
                outMsg.AppendLine( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgCloning ), OracleSVCRes.GetString( OracleRESStr.NodeTypePluggableDB ), m_PluggableDB.Name ) );
                outMsg.AppendLine( string.Empty );
                outMsg.AppendLine( OracleSVCRes.GetString( OracleRESStr.MsgPluggableDBDataFiles ) );

                foreach (PluggableDBDataFile dataFile in m_PluggableDB.DataFiles)
                {
                    outMsg.AppendLine( dataFile.DataFileFullPath );
                }
                outputList.Add( outMsg.ToString() );

                // Clone runs with the data file paths listed above, whether they are defaults or
                // the user's edits.
                m_PluggableDB.Clone( m_sourcePDB );
                createSucceeded = true;
                outputList.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgSuccess ), 0, 0 ) );

                m_uivPluggableDBCloneDlg.ProgressQueue.Enqueue( OracleSVCRes.GetString( OracleRESStr.MsgProgOpeningPluggableDB ) );
                
                outputList.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgOpeningPluggableDB ), m_PluggableDB.Name ) );
                m_PluggableDB.Open();
                outputList.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgSuccess ), 0, 0 ) );

                // The options read decides this value; the initial true matters only if the read
                // leaves it unchanged.
                bool setCreateSEConn = true;
                OracleSVCCfg.ReadPluggableDatabaseToolsOptionsValues(out setCreateSEConn);

                // Create Server Explorer connection if necessary
                if (setCreateSEConn)
                {
                    m_uivPluggableDBCloneDlg.ProgressQueue.Enqueue( OracleSVCRes.GetString( OracleRESStr.MsgProgAddingSEConnForPDB ) );

                    outputList.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgAddingSEConnForPDB ), m_PluggableDB.Name ) );
                    // The new connection uses the admin name and password entered in the dialog.
                    // The resulting connection name and TNS alias are stored for the ConnName and
                    // TNSAlias properties.
                    OracleUILPluggableDBUtils.CloneConnectionInServerExplorer( m_connCtx, m_PluggableDB.Name, m_sourcePDB.Name, m_adminName, adminPassword, m_isManagedProvider, m_connType, out m_connName, out m_tnsAlias );
                    outputList.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgSuccess ), 0, 0 ) );
                }
                // The finally block still runs after this return and copies the collected messages
                // out.
                return true;
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine( e );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUILPluggableDBCloneDialog.CreatePluggableDB", "Exception when cloning pluggable database", 0, e );
                errorString = e.Message;
                if (!createSucceeded)
                {
                    // Even if we never print out the success message, it will check if the Pluggable DB is successfully cloned or not
                    // regardless the excpetion message
                    createSucceeded = m_PluggableDB.GetExists();
                }

                return createSucceeded;
            }
            finally
            {
                outputPaneStrings = new string[outputList.Count];
                outputList.CopyTo( outputPaneStrings );
            }
        }
        #endregion Internal methods

        #region UIL-specific wizard framework callbacks
        // This is called by WizardRun() before launching the wizard.
        // It is used to set the attributes of the wizard sheet (e.g. the
        // dialog title and the header of each wizard page) after the
        // wizard pages have already been created.
        protected override void PreRun()
        {
            // No body
        }//PreRun

        // This is called by WizardRun() after the wizard dialog finishes.
        protected override void PostRun(bool? result)
        {
            // A dialog closed without an explicit OK, whether null or false, is treated as
            // cancelled.
            if (result == null || result == false)
            {
                SetCancelled(true);
            }
        }
        #endregion UIL-specific wizard framework callbacks

        internal void DisplayPreviewSqlDialog()
        {
            StringBuilder previewSQLString = null;

            try
            {
                previewSQLString = new StringBuilder(1024);
                // The generated SQL uses bare newlines; they are converted to CRLF so the text
                // shows line breaks in the Windows preview editor.
                previewSQLString.Append(m_PluggableDB.GetCloneSQL(m_sourcePDB).Replace("\n", "\r\n"));
                //add alter pdb open
                previewSQLString.Append("\r\n");
                previewSQLString.Append(m_PluggableDB.GetOpenSQL().Replace("\n", "\r\n"));
                OracleUILPreviewSqlDialog uilPreviewSqlDialog = new
                    OracleUILPreviewSqlDialog(previewSQLString, this.Name, String.Empty,
                    OracleUILObjectType.PluggableDB, m_connCtx);
                uilPreviewSqlDialog.Run();
            }
            catch (System.Exception vex)
            {
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUILPluggableCloneDBDialog.DisplayPreviewSqlDialog", 
                    string.Format( "Exception when displaying the Preview SQL dialog for pluggable database: {0}", m_PluggableDB.Name ), 0, vex );
            }
        }//DisplayPreviewSqlDialog
        
        // This private method is here only because there is no Default Name property
        // for Pluggable DB.
        private void GenerateUniquePDBName()
        {
            string defaultPluggableDBNode = null;
            PluggableDBCollection pluggableDBs = m_connCtx.GetPluggableDBs();

            //determine default pluggable database name
            bool repeat = true;
            int i = 1;

            // Tries PDB1, PDB2 and so on, taking the first name not found among all existing
            // pluggable databases; for example, with PDB1 and PDB2 present it picks PDB3. The
            // comparison is exact and case sensitive.
            while (repeat)
            {
                repeat = false;
                defaultPluggableDBNode = "PDB" + i++;

                foreach (string s in pluggableDBs.GetUnfilteredNames())
                {
                    if (defaultPluggableDBNode.Equals(s))
                    {
                        repeat = true;
                        break;
                    }
                }
            }

            m_PluggableDB.Name = defaultPluggableDBNode;
        }//GenerateUniquePDBName

        // The default data files for the cloned pluggable database is consisted of
        // the following two parts:
        //    1) The first part is comprised of the absolute directory path
        //       where the seed Pluggable DB's data files are located.
        //    2) The second part is retrieved from the source Pluggable DB's
        //       path. It is comprised of its data file name.
        // The two parts are concatenated together to form the default
        // data file path.
        private void GetDefaultDataFiles()
        {
            int index;

            // The connection returns a list of the seed pluggable database's
            // data files; the first element is used for the location.
            PluggableDBDataFile[] seedPDBDataFiles = m_connCtx.UILConn.OmoConn.SeedPDBDataFiles;
            // Only the first seed data file is used; an empty seed list would throw here.
            string directory = seedPDBDataFiles[0].DataFileLocation;

            // data file directory without trailing slash or backslash
            index = directory.LastIndexOfAny(new char[] { '\\', '/' });
            if (-1 != index)
            {
                // The last separator is kept, and the seed's last path component is replaced by
                // the new database name, for example "/u01/oradata/pdbseed" becomes
                // "/u01/oradata/PDB3".
                directory = directory.Substring(0, index + 1) + m_PluggableDB.Name;
            }
            else
            {
                // this should never happen
                return;
            }

            // The table maps each source file name to the last suffix number used for it, so
            // repeated names stay distinct within this database.
            Hashtable dataFileNames = new Hashtable();

            // Go through each data file from the source
            PluggableDBDataFile[] dataFiles = new PluggableDBDataFile[m_sourcePDB.DataFiles.Length];
            for (int i = 0; i < m_sourcePDB.DataFiles.Length; i++)
            {
                PluggableDBDataFile dataFile = m_sourcePDB.DataFiles[i];

                string dataFileName = null;

                // Go through each data file name from the hashtable from the previous
                // iterations, looking for duplicates
                object num = dataFileNames[dataFile.DataFileName];
                if (null == num)
                {
                    // Unique data file name, use it as is
                    dataFileName = dataFile.DataFileName;

                    // Insert data file name into the hashtable
                    dataFileNames[dataFile.DataFileName] = 1;
                }
                else
                {
                    // A data file name with same value as the current data file
                    // has been detected.  Increment the number and use that 
                    // value to come up with a unique data file name.
                    int nextNum = ((int)num) + 1;
                    string fileName = dataFile.DataFileName;
                    index = fileName.LastIndexOf('.');

                    if (-1 == index)
                    {
                        // File name has no extension, just append the number
                        dataFileName = string.Format( "{0}_{1}", fileName, nextNum);
                    }
                    else
                    {
                        // Extract base name and extension
                        string baseName = fileName.Substring(0, index);
                        string ext = fileName.Substring(index);

                        // Append the number in between base name and extension
                        dataFileName = string.Format( "{0}_{1}{2}", baseName, nextNum, ext);
                    }

                    // Update the next number in the hash table
                    dataFileNames[dataFile.DataFileName] = nextNum;
                }

                // Create the default data file
                dataFiles[i] = new PluggableDBDataFile(dataFile.Tablespace, dataFileName, directory, dataFile.PathSeparator);
            }

            // Set the data files for the Pluggable database
            m_PluggableDB.DataFiles = dataFiles;

            // If we are doing this, then we have not modified the data files
            m_dataFilesModified = false;
        }
    }//OracleUILPluggableDBCloneDialog
}//namespace
