/*
 * Backs the dialog that unplugs a pluggable database into an XML file and then drops it. The
 * constructor clones the database object, sets immediate close mode and works out a default XML
 * file name and location before creating the view. UnplugPluggableDB closes the database if it is
 * open, unplugs it and drops a freshly fetched copy. It then records the file details in
 * OracleUILPluggableDBUtils.UnplugInfoList. DisplayPreviewSqlDialog builds the matching unplug and
 * drop SQL for display, using the same XmlFileFullPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Oracle.Management.Omo;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools
{
    sealed class OracleUILPluggableDBUnplugDialog : OracleUILWPFDialogBase
    {
        private OracleUILConnCtx m_connCtx = null;
        private PluggableDB m_PluggableDB = null;
        private string m_xmlFileName;
        private string m_xmlFileLocation;
        private string m_pathSeparator;

        private OracleUIVPluggableDBUnplugDialog m_uivPluggableDBUnplugDlg;

        //
        // constructor
        //
        internal OracleUILPluggableDBUnplugDialog(OracleUILConnCtx connCtx, string databaseName)
            : base()
        {
            OracleSVCDbg.EnterFxn();

            try
            {
                m_connCtx = connCtx;

                PluggableDB pdb = m_connCtx.GetPluggableDB(databaseName);
                // Later changes are made on this clone; the drop step fetches a fresh object by
                // name.
                m_PluggableDB = pdb.Clone();
                // The close mode is set on the clone before any Close made through it.
                m_PluggableDB.CloseMode = Oracle.Management.Omo.PluggableDBCloseMode.PLUGGABLE_DB_CLOSE_MODE_IMMEDIATE;
                // Must run after the clone is stored, because it reads Name from m_PluggableDB.
                GetDefaultXmlFile();

                m_uivPluggableDBUnplugDlg = new OracleUIVPluggableDBUnplugDialog(this, "Oracle.ODT.VSDevTools.Unplug_pdb_Dialog");
                this.UIVDialog = m_uivPluggableDBUnplugDlg;
            }
            finally
            {
                OracleSVCDbg.ExitFxn();
            }
        }

        //
        // property Name
        //
        internal string Name
        {
            get
            {
                return m_PluggableDB.Name;
            }
        } // property Name

        //
        // property XmlFileName
        //
        internal string XmlFileName
        {
            get
            {
                return m_xmlFileName;
            }
            set
            {
                // A null value throws here.
                m_xmlFileName = value.Trim();
            }
        } // property XmlFileName

        //
        // property XmlFileLocation
        //
        internal string XmlFileLocation
        {
            get
            {
                return m_xmlFileLocation;
            }
            set
            {
                // Only one trailing separator is removed: "C:\pdb\" becomes "C:\pdb", while
                // "C:\pdb\\" becomes "C:\pdb\".
                m_xmlFileLocation = value.Trim();
                if (m_xmlFileLocation.EndsWith("\\") || m_xmlFileLocation.EndsWith("/"))
                {
                    m_xmlFileLocation = m_xmlFileLocation.Substring(0, (m_xmlFileLocation.Length - 1));
                }
            }
        } // property XmlFileLocation

        //
        // property XmlFileFullPath
        //
        internal string XmlFileFullPath
        {
            get
            {
                // An empty location yields just the file name; otherwise, for example,
                // "C:\oradata\PDB1" + "\" + "PDB1.xml".
                if (m_xmlFileLocation.Length > 0)
                {
                    return (m_xmlFileLocation + m_pathSeparator + m_xmlFileName);
                }
                return m_xmlFileName;
            }
        } // property XmlFileFullPath

        //
        // function UnplugPluggableDB
        //
        internal bool UnplugPluggableDB(
            out string[] outputPaneStrings, 
            out string errorString)
        {
            // Both out values are assigned before the try, so they hold defined values on every
            // exit.
            outputPaneStrings = new string[0];
            errorString = null;
            ArrayList messageList = new ArrayList();

            try
            {
                // The XML path is set on the clone before Close and Unplug run.
                m_PluggableDB.XmlFile = this.XmlFileFullPath;

                // Close runs only when the database is not already closed.
                if (PluggableDBOpenMode.PLUGGABLE_DB_OPEN_MODE_CLOSED != m_PluggableDB.OpenMode)
                {
                    m_uivPluggableDBUnplugDlg.ProgressQueue.Enqueue(
                        OracleSVCRes.GetString(OracleRESStr.MsgProgClosingPluggableDB));

                    messageList.Add(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgClosingPluggableDB), m_PluggableDB.Name));
                    m_PluggableDB.Close();
                    messageList.Add(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));
                }

                m_uivPluggableDBUnplugDlg.ProgressQueue.Enqueue(
                    OracleSVCRes.GetString(OracleRESStr.MsgProgUnpluggingPluggableDB));

                messageList.Add(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgUnpluggingPluggableDB), m_PluggableDB.Name));
                m_PluggableDB.Unplug();
                messageList.Add(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                m_uivPluggableDBUnplugDlg.ProgressQueue.Enqueue(
                    OracleSVCRes.GetString(OracleRESStr.MsgProgDeletingPluggableDB));

                messageList.Add(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDeleting), "PluggableDB " + m_PluggableDB.Name));
                // If no database with this name is found, the drop is skipped but success is still
                // recorded.
                PluggableDB pdb = m_connCtx.GetPluggableDB(m_PluggableDB.Name);

                if (null != pdb)
                {
                    pdb.Refresh();
                    pdb.Drop(false, PluggableDBDropMode.PLUGGABLE_DB_DROP_MODE_DROP_ALL);
                }
                messageList.Add(string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSuccess), 0, 0));

                // Record unplug info about this database
                OracleUILPluggableDBUnplugInfo unplugInfo = new OracleUILPluggableDBUnplugInfo();
                unplugInfo.DatabaseName = this.Name;
                unplugInfo.XmlFileName = this.XmlFileName;
                unplugInfo.XmlFileLocation = this.XmlFileLocation;
                // Assignment by name replaces any earlier entry for the same database.
                OracleUILPluggableDBUtils.UnplugInfoList[m_PluggableDB.Name] = unplugInfo;

                return true;
            }
            catch (OmoException e)
            {
                OracleSVCDbg.WriteLine(e);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILPluggableDBUnplugDialog.UnplugPluggableDB",
                    "Exception when unplugging pluggable database", 0, e);

                errorString = e.Message;
            }
            finally
            {
                // Messages gathered so far are copied out on success and failure alike, so partial
                // progress is still reported.
                outputPaneStrings = new string[messageList.Count];
                messageList.CopyTo(outputPaneStrings);
            }

            return false;
        } // function UnplugPluggableDB

        protected override void PreRun()
        {
        }

        protected override void PostRun(bool? result)
        {
            // A null or false dialog result marks the dialog as cancelled.
            if (null == result || !(bool)result)
                this.SetCancelled(true);
        }

        internal void DisplayPreviewSqlDialog()
        {
            StringBuilder sb = null;

            try
            {
                // The same XML path as UnplugPluggableDB is applied, so the preview matches what
                // would run.
                m_PluggableDB.XmlFile = this.XmlFileFullPath;
                sb = new StringBuilder(1024);

                // PDB unplug and drop SQL
                sb.Append(m_PluggableDB.GetUnplugSQL().Replace("\n", "\r\n"));
                sb.Append("\r\n");
                sb.Append(m_PluggableDB.GetDropSQL(false, PluggableDBDropMode.PLUGGABLE_DB_DROP_MODE_DROP_ALL).Replace("\n", "\r\n"));

                OracleUILPreviewSqlDialog dlg = new OracleUILPreviewSqlDialog(
                    sb, this.Name, string.Empty, OracleUILObjectType.PluggableDB, m_connCtx);
                dlg.Run();
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUILPluggableDBUnplugDialog.DisplayPreviewSqlDialog",
                    "Exception when displaying the Preview SQL dialog for pluggable database: " + m_PluggableDB.Name, 0, e);
            }
        }

        private void GetDefaultXmlFile()
        {
            // Defaults: the file name is Name + ".xml", and the location and separator come from
            // the first data file.
            m_xmlFileName = this.Name + ".xml";
            m_xmlFileLocation = string.Empty;
            m_pathSeparator = "\\";

            if (m_PluggableDB.DataFiles.Length > 0)
            {
                PluggableDBDataFile df = m_PluggableDB.DataFiles[0];
                m_xmlFileLocation = df.DataFileLocation;
                m_pathSeparator = df.PathSeparator;
            }
            else
            {
                // With no data files, the first seed data file is used and must exist. For
                // "/u01/oradata/pdbseed/system01.dbf" and name PDB1, the location becomes
                // "/u01/oradata/pdbseed/PDB1".
                PluggableDBDataFile[] seedDataFiles = m_connCtx.UILConn.OmoConn.SeedPDBDataFiles;
                string fileName = seedDataFiles[0].DataFileLocation;
                int index = fileName.LastIndexOfAny(new char[] { '\\', '/' });

                // If the seed path contains no separator, the location stays empty and the
                // separator stays "\".
                if (-1 != index)
                {
                    m_xmlFileLocation = fileName.Substring(0, (index + 1)) + this.Name;
                    m_pathSeparator = seedDataFiles[0].PathSeparator;
                }
            }
        }
    } // OracleUILPluggableDBUnplugDialog class
}
