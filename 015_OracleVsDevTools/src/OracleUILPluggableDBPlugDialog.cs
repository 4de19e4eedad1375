/*
 * Backs the WPF dialog that plugs a pluggable database from an XML description file. The
 * constructor picks an unused name "PDBn" and derives a default XML name and folder from the seed
 * PDB's first data file, then hands itself to the UIV host control. Two data-file lists are kept:
 * m_sourceDataFiles as read from the XML, and PluggableDB.DataFiles as an editable copy of it.
 * Once the files have been fetched, changing the XML name or location reloads both lists and
 * clears the modified flag. CreatePluggableDB plugs and opens the database and collects
 * output-pane text. DisplayPreviewSqlDialog shows the SQL for the same two steps.
 */
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    using System;
    using Microsoft.VisualStudio.Shell.Interop;

    internal sealed class OracleUILPluggableDBPlugDialog : OracleUILWPFDialogBase
    {
        private OracleUILConnCtx m_connCtx;
        private PluggableDB      m_PluggableDB;

        private string  m_xmlFileName;
        private string  m_xmlFileLocation;
        private string  m_pathSeparator;    // "/" on Unix, "\" on Windows
        private bool    m_xmlFileModified;

        private bool    m_dataFilesFetched;

        // datafiles modified due to either source or destination XML file modified or 
        // manual changes to the datafile paths
        private bool    m_dataFilesModified;

        /// <summary>
        /// Starts as an empty array and is replaced on every reload from the XML file.
        /// </summary>
        private PluggableDBDataFile[]   m_sourceDataFiles;

        // underlying UIV MVC Host control
        private OracleUIVPluggableDBPlugDialog m_uivPluggableDBPlugDlg = null;

        internal OracleUILPluggableDBPlugDialog(OracleUILConnCtx connCtx)
        {
            OracleSVCDbg.EnterFxn();
            try
            {
                m_connCtx = connCtx;
                Connection conn = connCtx.UILConn.OmoConn;

                m_PluggableDB = new PluggableDB(conn, false);
                // Order matters: GetDefaultXmlFile builds the file name and folder from the
                // generated name. m_dataFilesFetched is still false at this point, so no data
                // files are read yet.
                GenerateUniquePDBName();

                // set default XML file settings
                GetDefaultXmlFile();

                m_dataFilesFetched = false;
                m_dataFilesModified = false;
                m_sourceDataFiles = new PluggableDBDataFile[0];

                m_uivPluggableDBPlugDlg = new OracleUIVPluggableDBPlugDialog(this, "Oracle.ODT.VSDevTools.Plug_pdb_Dialog");
                UIVDialog = m_uivPluggableDBPlugDlg;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }

        //
        // accessor properties
        // 
        internal string Name
        {
            get
            {
                return m_PluggableDB.Name;
            }
            set
            {
                if (!m_PluggableDB.Name.Equals(value))
                {
                    m_PluggableDB.Name = value;
                }
            }
        }

        internal string XmlFileName
        {
            get
            {
                return m_xmlFileName;
            }
            set
            {
                // Comparison uses the trimmed value, so " a.xml " and "a.xml" count as unchanged.
                string strValue = value.Trim();

                if (!strValue.Equals(m_xmlFileName))
                {
                    m_xmlFileName = value.Trim();

                    m_xmlFileModified = true;

                    // After a fetch, a new XML name reloads the data files from the new path.
                    // Manual edits to the paths are replaced, and m_dataFilesModified is reset.
                    if (m_dataFilesFetched)
                    {
                        GetDefaultDataFiles();
                    }
                }
            }
        }

        internal string XmlFileLocation
        {
            get
            {
                return m_xmlFileLocation;
            }
            set
            {
                string strValue = value.Trim();

                // One trailing separator is removed: "C:\pdb\" becomes "C:\pdb". Two trailing
                // separators lose only the last one.
                if (strValue.EndsWith("\\") || strValue.EndsWith("/"))
                {
                    strValue = strValue.Substring(0, strValue.Length-1);
                }

                if (!strValue.Equals(m_xmlFileLocation))
                {
                    m_xmlFileLocation = strValue;

                    m_xmlFileModified = true;

                    if (m_dataFilesFetched)
                    {
                        GetDefaultDataFiles();
                    }
                }
            }
        }

        internal string XmlFileFullPath
        {
            get
            {
                // Example: location "/u01/PDB1", separator "/", name "PDB1.xml" gives
                // "/u01/PDB1/PDB1.xml". An empty location returns the bare file name.
                if (m_xmlFileLocation.Length > 0)
                {
                    return m_xmlFileLocation + m_pathSeparator + m_xmlFileName;
                }
                else
                {
                    return m_xmlFileName;
                }
            }
        }

        internal PluggableDBDataFile[] DataFiles
        {
            get
            {
                // if data files are not set, load them
                if (m_PluggableDB.DataFiles == null || m_PluggableDB.DataFiles.Length == 0)
                {
                    GetDefaultDataFiles(); 
                }

                return m_PluggableDB.DataFiles;
            }
            set
            {
                bool sameDataFiles = true;
                PluggableDBDataFile[] newDataFiles = value;

                // Equal lengths are compared element by element with Equals, stopping at the first
                // mismatch. Both null counts as the same, and one null or a length difference
                // counts as different. Assigning an equal array leaves the modified flag
                // untouched.
                if (value != null && m_PluggableDB.DataFiles != null && value.Length == m_PluggableDB.DataFiles.Length)
                {
                    for (int i=0; i<newDataFiles.Length && sameDataFiles != false; i++)
                    {
                        sameDataFiles = newDataFiles[i].Equals(m_PluggableDB.DataFiles[i]);
                    }
                }
                else if (value != null || m_PluggableDB.DataFiles != null)
                {
                    sameDataFiles = false;
                }

                if (!sameDataFiles)
                {
                    m_PluggableDB.DataFiles = value;
                    m_dataFilesModified = true;
                }
            }
        }

        internal bool DataFilesFetched
        {
            get
            {
                return m_dataFilesFetched;
            }
        }

        internal PluggableDB PluggableDB
        {
            get
            {
                return m_PluggableDB;
            }
        }

        internal bool CreatePluggableDB(out string[] outputPaneStrings, out string errorString, out string warningString)
        {
            bool isCreated = false;
            System.Text.StringBuilder sb;

            // The out parameters are set up front, so they are defined on every return path.
            outputPaneStrings = new String[0];
            errorString = null;
            warningString = null;

            System.Collections.ArrayList thisoutputPaneStrings = new System.Collections.ArrayList();

            try
            {
                m_PluggableDB.XmlFile = XmlFileFullPath;

                m_uivPluggableDBPlugDlg.ProgressQueue.Enqueue(
                    OracleSVCRes.GetString(OracleRESStr.MsgProgPluggingInPluggableDB));

                sb = new System.Text.StringBuilder();
                sb.AppendLine(
                    String.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgPluggingIn),
                        OracleSVCRes.GetString(OracleRESStr.NodeTypePluggableDB),
                        m_PluggableDB.Name));
                if (m_dataFilesModified)
                {
                    sb.AppendLine(String.Empty);
                    sb.AppendLine(OracleSVCRes.GetString(OracleRESStr.MsgPluggableDBDataFiles));
                    foreach (PluggableDBDataFile dbDataFile in m_sourceDataFiles)
                    {
                        sb.AppendLine(dbDataFile.DataFileFullPath);
                    }
                }
                thisoutputPaneStrings.Add(sb.ToString());

                if (m_dataFilesModified)
                {
                    // When the paths were edited, the source list read from the XML is passed to
                    // Plug. Otherwise null is passed.
                    m_PluggableDB.Plug(m_sourceDataFiles);
                }
                else
                {
                    m_PluggableDB.Plug(null);
                }
                // This is set right after Plug and before Open, so a failure while opening still
                // reports the PDB as created.
                isCreated = true;

                thisoutputPaneStrings.Add(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                m_uivPluggableDBPlugDlg.ProgressQueue.Enqueue(
                    OracleSVCRes.GetString(OracleRESStr.MsgProgOpeningPluggableDB));
                thisoutputPaneStrings.Add(
                    String.Format(
                        OracleSVCRes.GetString(OracleRESStr.MsgOpeningPluggableDB),
                        m_PluggableDB.Name));

                // Cleared before Open, so a non-null value afterwards comes from this Open call.
                m_PluggableDB.WarningMessage = null;

                m_PluggableDB.Open();

                if (m_PluggableDB.WarningMessage != null)
                {
                    // Refreshed so that the open mode and the restricted flag quoted in the
                    // warning are current.
                    m_PluggableDB.Refresh();

                    String openModeString = m_PluggableDB.OpenModeAsString + ((m_PluggableDB.Restricted) ? " RESTRICTED" : String.Empty);
                    warningString =
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgPluggableDBOpenedWithWarnings), m_PluggableDB.Name, openModeString) +
                        "\n\n" +
                        m_PluggableDB.WarningMessage;
                }
                thisoutputPaneStrings.Add(String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
            }
            catch (OmoException ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILPluggableDBPlugDialog.CreatePluggableDB",
                    "Exception when plugging pluggable database",
                    0,
                    ex);

                errorString = ex.Message;

                if (!isCreated)
                {
                    // Only OmoException is caught here. If Plug itself failed, the database is
                    // checked for existence anyway, and the result of that check becomes the
                    // return value.
                    isCreated = m_PluggableDB.GetExists();
                }
            }
            finally
            {
                if (isCreated)
                {
                    // remove the associated PDB UnplugInfo used for unplugging this plugged PDB
                    foreach (OracleUILPluggableDBUnplugInfo unplugInfo in OracleUILPluggableDBUtils.UnplugInfoList.Values)
                    {
                        // After a creation, the first unplug record with the same XML name and
                        // location is removed. The break also stops iteration right after the
                        // dictionary is modified.
                        if (XmlFileName.Equals(unplugInfo.XmlFileName) && XmlFileLocation.Equals(unplugInfo.XmlFileLocation))
                        {
                            OracleUILPluggableDBUtils.UnplugInfoList.Remove(unplugInfo.DatabaseName);
                            break;
                        }
                    }
                }

                outputPaneStrings = new String[thisoutputPaneStrings.Count];
                thisoutputPaneStrings.CopyTo(outputPaneStrings);
            }

            return isCreated;
        }

        ////
        //// utility methods
        ////
        protected override void PreRun()
        {
        }

        protected override void PostRun(bool? result)
        {
            // Only an explicit true leaves the dialog uncancelled. false or null (closed without a
            // result) marks it cancelled.
            if (result == true)
            {
                // nothing to do
            }
            else
            {
                // cancelled or canceled with error
                SetCancelled(true);
            }
        }

        internal void DisplayPreviewSqlDialog()
        {
            System.Text.StringBuilder sb = null;

            try
            {
                m_PluggableDB.XmlFile = XmlFileFullPath;

                sb = new System.Text.StringBuilder(1024);
                if (m_dataFilesModified)
                {
                    // LF is turned into CRLF for display. The plug SQL and the open SQL are joined
                    // by one CRLF, and the same data-file choice as CreatePluggableDB is used.
                    sb.Append(m_PluggableDB.GetPlugSQL(m_sourceDataFiles).Replace("\n", "\r\n"));
                }
                else
                {
                    sb.Append(m_PluggableDB.GetPlugSQL(null).Replace("\n", "\r\n"));
                }

                sb.Append("\r\n");

                sb.Append(m_PluggableDB.GetOpenSQL().Replace("\n", "\r\n"));

                OracleUILPreviewSqlDialog previewSqlDialog = new OracleUILPreviewSqlDialog(sb, this.Name, String.Empty, OracleUILObjectType.PluggableDB, m_connCtx);
                previewSqlDialog.Run();
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILPluggableDBPlugDialog.DisplayPreviewSqlDialog",
                    String.Format("Exception when displaying the Preview SQL dialog for pluggable database: {0}", m_PluggableDB.Name),
                    0,
                    ex);
            }
        }

        private void GenerateUniquePDBName()
        {
            string name = null;
            PluggableDBCollection pdbCol = m_connCtx.GetPluggableDBs();
            bool found = true;
            int counter = 1;

            while (found)
            {
                found = false;

                // The post-increment tries PDB1, PDB2 and so on. Example: with PDB1 and PDB2
                // already present, the loop ends with PDB3.
                name = "PDB" + counter++;

                // need unfiltered names because this is a modal dialog and name filters
                // are not applied here anyway
                foreach (string dbName in pdbCol.GetUnfilteredNames())
                {
                    if (name.Equals(dbName))
                    {
                        found = true;
                        break;
                    }
                }
            }

            m_PluggableDB.Name = name;
        }

        private void GetDefaultXmlFile()
        {
            // default xml file name
            m_xmlFileName = m_PluggableDB.Name + ".xml";

            // default xml file location
            m_xmlFileLocation = String.Empty;
            // Backslash is kept as the separator when the seed path contains neither separator.
            m_pathSeparator = "\\";

            PluggableDBDataFile[] seedPDBDataFiles = m_connCtx.UILConn.OmoConn.SeedPDBDataFiles;
            // Only the first seed data file is read, and the array must hold at least one entry.
            String SeedPDBDataFileFullPath = seedPDBDataFiles[0].DataFileLocation;
            int index = SeedPDBDataFileFullPath.LastIndexOfAny(new char[] { '\\', '/' });
            if (index != -1)
            {
                // The text up to and including the last separator is kept, and the PDB name is
                // appended. For "/a/b/c" and the name PDB1, this gives "/a/b/PDB1".
                m_xmlFileLocation = SeedPDBDataFileFullPath.Substring(0, index + 1) + m_PluggableDB.Name;
                m_pathSeparator = seedPDBDataFiles[0].PathSeparator;
            }

            m_xmlFileModified = false;

            if (m_dataFilesFetched)
            {
                GetDefaultDataFiles();
            }
        }

        private void GetDefaultDataFiles()
        {
            // XmlFile is assigned first so that GetDataFilesFromXmlFile reads the current path.
            m_PluggableDB.XmlFile = XmlFileFullPath;

            // m_sourceDataFiles is set to the DataFiles (source) from xml file
            m_sourceDataFiles = m_PluggableDB.GetDataFilesFromXmlFile();

            // set the PluggableDB.DataFiles (destination) as a copy of the (source) data files array
            PluggableDBDataFile[] plugDataFiles = new PluggableDBDataFile[m_sourceDataFiles.Length];
            for (int i=0; i<m_sourceDataFiles.Length; i++)
            {
                // Each file is cloned, so edits to the destination list do not change the source
                // list that Plug may receive.
                plugDataFiles[i] = m_sourceDataFiles[i].Clone();
            }

            m_PluggableDB.DataFiles = plugDataFiles;
            m_dataFilesFetched = true;
            // A fresh load counts as unmodified until the DataFiles setter receives a different
            // array.
            m_dataFilesModified = false;
        }
    }
}
