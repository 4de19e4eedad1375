using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Globalization;
using Microsoft.VisualStudio.Shell;
using Oracle.Management.Omo;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// User interface class providing for the search for a tnsnames.ora file that controls database connections in the connection 
    /// user interface.  Given the current path that is showing in the control, the dialog provides the ability to display the current
    /// tnsnames.ora file in use, search for other tnsnames.ora files in directories configured in the registry, copy a specific tnsnames.ora
    /// file to the location being used by the control and browse to a specific tnsnames.ora file in the local file system.
    /// </summary>
    class OracleProviderConnectionUIControlSearchTnsDialog : Oracle.VsDevTools.OracleUIVDialogBase
    {
        /// <summary>
        /// private data member containing the data provider whose network configuration supplies the aliases.
        /// </summary>
        private DbProvider m_dbProvider;

        /// <summary>
        /// Needed for closing, garbage collection, etc.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// ListBox containing information about the default file (and only file) that is used right now.
        /// </summary>
        private ListBox m_defaultTNSFileListBox;

        /// <summary>
        /// Button to copy the selected instances in the 'other tnsnames.ora locations' listbox to the path
        /// being used by the current dialog.
        /// </summary>
        private Button m_copyButton;
        
        /// <summary>
        /// Button used to allow the user to default to a full control dialog box file open control.  The use
        /// can use the browse button to browse to any tnsnames.ora file on the local file system.
        /// </summary>
        private Button m_browseButton;
        
        /// <summary>
        /// Button to re-set the search for tnsnames.ora files to the locations files specified in the registry.
        /// This will re-populate the other tnsnames.ora listbox with available files in the other locations.
        /// </summary>
        private Button m_searchButton;

        /// <summary>
        /// Bottom label for the other tnsnames.ora files in different directories.
        /// </summary>
        private Label m_otherFilesLabel;
        
        /// <summary>
        /// Listbox containing the tnsnames.ora files that are in the different Oracle directories in the registry.
        /// </summary>
        private ListBox m_otherFilesListBox;

        /// <summary>
        /// ListBox containing the aliases that are in the tnsnames.ora file in our directory or that has been selected.
        /// </summary>
        private ListBox m_aliasListBox;
        /// <summary>
        /// Top label for the tnsnames.ora files listbox.
        /// </summary>
        private Label m_aliasLabel;
        /// <summary>
        /// Top label for the current file being used listbox.
        /// </summary>
        private Label m_defaultFileLabel;
        
        /// <summary>
        /// Button to say that we are done with the dialog.
        /// </summary>
        private Button m_okButton;
        
        /// <summary>
        /// Control used to provide for tool tips for the controls in this dialog.
        /// </summary>
        private ToolTip m_vToolTip;

        /// <summary>
        /// Panel used to draw line to separate bottom part of dialog box from the top.
        /// </summary>
        private Panel m_horizontalLinePanel;

        /// <summary>
        /// Property used to get the default (and only default) tnsnames.ora file listbox.
        /// </summary>
        internal ListBox DefaultTNSFileListBox
        {
            get { return this.m_defaultTNSFileListBox; }
        }

        /// <summary>
        /// Property used to get to the alias listbox in the control for exterior usage.
        /// </summary>
        internal ListBox AliasListBox
        {
            get { return this.m_aliasListBox; }
        }

        private string m_tnsNamesDotOraFile = String.Empty;   // Tnsnames.ora file currently used
        private string m_tnsNamesDotOraDirectory = String.Empty;   // Tns alias directory currently used
        List<string> m_tnsDataSourceList = new List<string>();  // Tns aliases

        /// <summary>
        /// Constructor, sets up the tnsnames.ora directory and calls the methods to populate
        /// the dialog box.
        /// </summary>
        /// <param name="tnsNamesDotOraDirectory">Name of the directory containing the tnsnames.ora file</param>
        /// <param name="dbProvider">Data provider whose network configuration is used</param>
        public OracleProviderConnectionUIControlSearchTnsDialog(string tnsNamesDotOraDirectory, DbProvider dbProvider)
        {
            this.m_dbProvider = dbProvider;
            this.m_tnsNamesDotOraDirectory = tnsNamesDotOraDirectory;
            // Doubled backslashes are collapsed so the path compares equal to the registry paths
            // built during search, which are normalised the same way.
            // The caller may pass the file itself (the provider's default) or a search directory.
            this.m_tnsNamesDotOraFile = String.IsNullOrEmpty(tnsNamesDotOraDirectory) ? String.Empty : (tnsNamesDotOraDirectory.EndsWith("tnsnames.ora", StringComparison.OrdinalIgnoreCase) ? tnsNamesDotOraDirectory : Path.Combine(tnsNamesDotOraDirectory, "tnsnames.ora")).Replace("\\\\", "\\");
            this.InitializeComponent();
            this.InitializeFromResourceFile();
            this.PopulateTnsDataSourceList();
            // Adding the current file and selecting it raises the selection handler, which fills
            // the alias list; the alias list must therefore be populated first.
            this.m_defaultTNSFileListBox.SelectedIndex = this.m_defaultTNSFileListBox.Items.Add(this.m_tnsNamesDotOraFile);
        }

        /// <summary>
        /// Method to set all of the control captions using the strings in the resource file.  This allows
        /// for localization and consistent language controls.
        /// </summary>
        private void InitializeFromResourceFile()
        {
            this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSearchTnsButtonTooltip);
            this.m_defaultFileLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionTnsCurrentlyInUse);
            this.m_otherFilesLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionTnsFromOtherLocations);
            this.m_aliasLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAliases);
            this.m_copyButton.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionCopyTNSFile);
            this.m_searchButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionSearch);
            this.m_browseButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionBrowse);
            this.m_vToolTip.SetToolTip(this.m_searchButton, OracleSVCRes.GetString(OracleRESStr.CaptionSearchTnsButtonTooltip));
            this.m_vToolTip.SetToolTip(this.m_browseButton, OracleSVCRes.GetString(OracleRESStr.CaptionBrowseTnsButtonTooltip));
            this.m_vToolTip.SetToolTip(this.m_copyButton, OracleSVCRes.GetString(OracleRESStr.CaptionCopyTnsButtonTooltip));
            this.m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.StatusBarMsgDone);
        }

        /// <summary>
        /// Method invoked when the user clicks the 'Search' button on the dialog.  The method searches all of the Oracle configured directories
        /// for tnsnames.ora files and puts them in the listbox to not include the one that is being used right now.
        /// </summary>
        /// <param name="sender">Object that made the event call.</param>
        /// <param name="e">Action that occurred to raise the event.</param>
        private void OnClickSearchButton(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.m_otherFilesListBox.Items.Clear();

            var otherFiles = new Dictionary<string, bool>();

            // For each Oracle home that’s available
            foreach (string oraHome in GetOracleHomeLocations())
            {
                // Only the network\admin folder of each home is checked; a home without a
                // tnsnames.ora there is skipped.
                var tnsNamesDotOraPath = oraHome + "\\network\\admin\\tnsnames.ora";
                if (File.Exists(tnsNamesDotOraPath))
                {
                    // Check if tnsnames.ora files was not in use when form was invoked.
                    if (String.IsNullOrEmpty(this.m_tnsNamesDotOraFile) || (String.Compare(tnsNamesDotOraPath, this.m_tnsNamesDotOraFile, StringComparison.InvariantCultureIgnoreCase) != 0))
                    {
                        // A dictionary keyed on the path drops duplicates, as when the same home
                        // is found in both registry views.
                        otherFiles[tnsNamesDotOraPath] = true;
                    }
                }
            }
            this.m_otherFilesListBox.Items.AddRange(otherFiles.Keys.ToArray());

            // Change cursor to its normal status
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Method to return the list of locations (in the local file system) for Oracle Homes that are in the registry.  This insures all of the 
        /// Oracle locations in the local file system.
        /// </summary>
        /// <returns>List of directories containing Oracle homes.</returns>
        private static IEnumerable<string> GetOracleHomeLocations()
        {
            var result = new List<string>();
            try
            {
                // Search in specific portions of the registry for Oracle homes - this will search the 32 and 64
                // bit portions of the registry (if the OS is 64 bit) and determine all portions of the registry
                // that are Oracle related to retrieve the 'ORACLE_HOME' registry entries that have Oracle home
                // information.
                var registryView = new[] { RegistryView.Registry64, RegistryView.Registry32 };
                // For each Oracle home parent key…
                foreach (var view in registryView)
                {
                    var oracleRegKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view).OpenSubKey(@"SOFTWARE\ORACLE");
                    if (oracleRegKey == null)
                        continue;
                    foreach (var subKeyName in oracleRegKey.GetSubKeyNames())
                    {
                        var subKey = oracleRegKey.OpenSubKey(subKeyName);
                        // Check for presence of ORACLE_HOME value and add it to resultant list
                        var oraHome = subKey.GetValue("ORACLE_HOME", String.Empty, RegistryValueOptions.DoNotExpandEnvironmentNames) as string;
                        if (oraHome.Length > 0)
                        {
                            // Paths are lower-cased and given backslashes so the same home written
                            // differently compares equal.
                            result.Add(oraHome.Replace("\\\\", "\\").Replace("/", "\\").ToLower(CultureInfo.InvariantCulture));
                        }
                    }
                    oracleRegKey.Close();
                }
            }
            catch (Exception ex)
            {
                // Any registry failure ends the search but returns the homes found so far.
                OracleSVCDbg.WriteLine(ex.Message);
                OracleSVCDbg.WriteStackTrace();
            }

            return result;
        }

        /// <summary>
        /// Method to handle the click behavior on the browse button.  The method calls
        /// the standard open file dialog to let the user specify a tnsnames.ora file to
        /// use.
        /// </summary>
        /// <param name="sender">Object that made the event call.</param>
        /// <param name="e">Action that occurred to raise the event.</param>
        private void OnClickBrowseButton(object sender, EventArgs e)
        {
            // set up the open file dialog to allow the user to select the tnsnames.ora location
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = OracleSVCRes.GetString(OracleRESStr.CaptionOraFilesFilter);
            openFileDlg.FilterIndex = 1;

            // If the user has selected an OK response…
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                int listIndex = 0;
                // The chosen path is lower-cased to match search entries, but the comparison below
                // is case-sensitive, so a path differing only by separators or mixed case
                // elsewhere may still be added again.
                string tnsFileName = openFileDlg.FileName.Replace("/", "\\").ToLower();

                // Search for the value in the file list to determine if we want to add the file
                // to the list or just have it selected.
                foreach (string filesList in m_otherFilesListBox.Items)
                {
                    if (String.Compare(tnsFileName, filesList, false, CultureInfo.InvariantCulture) == 0)
                    {
                        break;
                    }
                    ++listIndex;
                }

                // A count equal to the list length means no match was found, so the file is added
                // and selected.
                if (listIndex == m_otherFilesListBox.Items.Count)
                {
                    m_otherFilesListBox.SelectedIndices.Add(m_otherFilesListBox.Items.Add(tnsFileName));
                }
                else
                {
                    m_otherFilesListBox.SelectedIndices.Add(listIndex);
                }
            }
        }

        /// <summary>
        /// Method to set the behavior of the copy TNS file button.  Copies the tnsnames.ora file that is currently
        /// selected in the other locations listbox to the location that is being used as the default (or currently
        /// in use) location.
        /// </summary>
        /// <param name="sender">Object that made the event call.</param>
        /// <param name="e">Action that occurred to raise the event.</param>
        private void OnClickCopyButton(object sender, EventArgs e)
        {
            // Nothing selected or destination file undefined
            if (m_otherFilesListBox.SelectedItems.Count < 1 || String.IsNullOrEmpty(this.m_tnsNamesDotOraDirectory))
            {
                return;
            }

            // Define revision to preserve old tnsnames file and to distinguish migration changes with "old" ones.
            string secondsrevision = string.Format(".{0}",new Random().Next(1000,9999));

            // copy the selected file (we bounds checked above)
            string srcFile = m_otherFilesListBox.SelectedItem as string;
            bool prompt = true;

            if (File.Exists(this.m_tnsNamesDotOraFile))
            {
                // tnsnames.ora file exists in data source, prompt user before overwriting
                string strPrompt = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmFileReplace), m_tnsNamesDotOraFile, srcFile, m_tnsNamesDotOraFile + secondsrevision);
                if (MessageBox.Show(this, strPrompt, OracleSVCRes.GetString(OracleRESStr.ServerExplorer), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                    prompt = false;
            }
            // prompt stays true when the target does not exist, so the copy goes ahead without
            // confirmation.
            if (prompt)
            {
                // perform copy
                if (!CopyTnsFile(srcFile, this.m_tnsNamesDotOraFile, secondsrevision))
                {
                    return;
                }
                // The current file is re-added only if the list was emptied, so SelectedIndex 0
                // below has an item to select.
                if (this.m_defaultTNSFileListBox.Items.Count < 1)
                {
                    m_defaultTNSFileListBox.Items.Add(this.m_tnsNamesDotOraFile);
                }

                // Try to migrate and move up sqlnet.ora also
                string srcSqlnetFile = Path.GetDirectoryName(srcFile) + @"\sqlnet.ora";
                // sqlnet.ora is copied only after tnsnames.ora succeeds, and its failure does not
                // undo the first copy.
                if (File.Exists(srcSqlnetFile))
                {
                    prompt = true;
                    string dstSqlnetFile = Path.GetDirectoryName(this.m_tnsNamesDotOraFile) + @"\sqlnet.ora";
                    if (File.Exists(dstSqlnetFile))
                    {
                        // sqlnet.ora file exists in data source, prompt user before overwriting
                        string strPrompt = string.Format(OracleSVCRes.GetString(OracleRESStr.MsgConfirmFileReplace), dstSqlnetFile, srcSqlnetFile, dstSqlnetFile + secondsrevision);
                        if (MessageBox.Show(this, strPrompt, OracleSVCRes.GetString(OracleRESStr.ServerExplorer), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            prompt = false;
                    } 
                    if (prompt)
                    {
                        CopyTnsFile(srcSqlnetFile, dstSqlnetFile, secondsrevision);
                    }
                }

                // re-set aliases and clear tns control data based on changes
                this.PopulateTnsDataSourceList();
                // Selecting index 0 raises the selection handler, which rebinds the alias list to
                // the refreshed names.
                this.m_defaultTNSFileListBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Method to do the actual copy of any tnsfile (src) to the default tnsnames.ora file (target).
        /// </summary>
        /// <param name="src">Full path of file to move</param>
        /// <param name="target">Full path of base file (tnsnames.ora)</param>
        /// <param name="renamePostFix">Postfix (.nnnn) to rename old original file.</param>
        /// <returns>True when the file was copied.</returns>
        private static bool CopyTnsFile(string src, string target, string renamePostFix)
        {
            bool success = true;

            try
            {
                // Could be tnsnames.ora or sqlnet.ora
                if (!File.Exists(src))
                    return false;

                // Preserve destination if exists
                if (File.Exists(target))
                    File.Copy(target, target+renamePostFix, true);

                // Copy the file from origin to destination
                File.Copy(src, target, true);
            }
            catch (Exception exc)
            {
                // Errors are shown to the user and reported as false, so the caller stops before
                // touching sqlnet.ora.
                MessageBox.Show(exc.Message, OracleSVCRes.GetString(OracleRESStr.MsgQueryError), MessageBoxButtons.OK);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Method to populate the first portion of the tnsnames.ora files that are in the current display directory.  This method will populate all
        /// aliases in all tnsnames.ora files that are in the current directory (this directory is passed through to the control on the 
        /// constructor of the object.
        /// </summary>
        private void PopulateTnsDataSourceList()
        {
            bool providesNoDSN = false;
            string[] dsn = null;
            try
            {
                // Make sure that the net configuration is specific to the dbProvider in case there are different
                // configurations for that dbProvider's current environment, home, etc.
                dsn = OracleProviderUtilities.GetDataSourceNames(this.m_dbProvider, out providesNoDSN);
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.PopulateTnsNames",
                    "Exception when populating TNS Names array", 0, e);
            }
            // The list is cleared even when lookup failed, so a failure shows no aliases rather
            // than stale ones.
            this.m_tnsDataSourceList.Clear();
            if (dsn != null && dsn.Length > 0)
            {
                // Filter out extproc and clrextproc from available aliases
                foreach (string alias in dsn)
                {
                    // Names starting with these prefixes are treated as internal entries and
                    // hidden from the alias list.
                    if (!alias.StartsWith("EXTPROC_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase) &&
                        !alias.StartsWith("ORACLR_CONNECTION_DATA", StringComparison.InvariantCultureIgnoreCase))
                    m_tnsDataSourceList.Add(alias);
                }
            }
        }

        /// <summary>
        /// Method to process index changed of items in the currently selected Tnsnames file listbox.
        /// </summary>
        /// <param name="sender">Object that made the event call.</param>
        /// <param name="e">Action that occurred to raise the event.</param>
        private void ProcessSelectedIndexChangedDefaultFileListBox(object sender, EventArgs e)
        {
            if (m_defaultTNSFileListBox.SelectedIndices.Count > 0)
            {
                // Cannot overwrite current file
                m_copyButton.Enabled = false;

                // Cascade clear selection
                m_otherFilesListBox.ClearSelected();

                // Re-populate aliases list with current selected file content
                m_aliasListBox.DataSource = null;
                // The data source is reset to null first because rebinding the same list instance
                // would not refresh the displayed items.
                m_aliasListBox.DataSource = m_tnsDataSourceList;
            }
        }

        /// <summary>
        /// Method to process index changed of items in the Tnsnames file listbox that contains other and alternate tnsnames.ora files.  The method will
        /// re-populate the list of aliases if the selected indexed is changed.
        /// </summary>
        /// <param name="sender">Object that made the event call.</param>
        /// <param name="e">Action that occurred to raise the event.</param>
        private void ProcessSelectedIndexChangedOtherFilesListBox(object sender, EventArgs e)
        {
            // The non-short-circuit & evaluates both counts; selection in this list is handled
            // only while a current file is listed.
            if (m_otherFilesListBox.SelectedIndices.Count > 0 & m_defaultTNSFileListBox.Items.Count > 0)
            {
                // Cascade clear selection
                m_defaultTNSFileListBox.ClearSelected();

                // Re-populate list with alias from selected file
                string selectedFile = m_otherFilesListBox.SelectedItem as string;
                try
                {
                    // Obtain alias in selected file
                    m_aliasListBox.DataSource = OracleProviderUtilities.GetDataSourceNames(DbProvider.OracleManagedDataAccessDbProvider, selectedFile);
                }
                catch (Exception ex)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleConnectionUIControl.ProcessSelectedIndexChangedOtherFilesListBox",
                        "Exception when populating TNS Names array for: "+selectedFile, 0, ex);
                }

                // Enable copy button
                m_copyButton.Enabled = true;
            }
        }

        /// <summary>
        /// Method is to support behavior of the mouse hovering over an item in the listboxes.  The tool tip window is populated with the full
        /// path of the current tnsnames.ora file.
        /// </summary>
        /// <param name="sender">Object that made the event call.</param>
        /// <param name="e">Action that occurred to raise the event.</param>
        private void ProcessMouseMoveListBox(object sender, MouseEventArgs e)
        {
            if (sender is ListBox)
            {
                ListBox lstBox = sender as ListBox;
                Point point = new Point(e.X, e.Y);
                int itemHovered = lstBox.IndexFromPoint(point);
                // The tooltip is only replaced when the text changes, which avoids resetting it on
                // every mouse move over the same item.
                if (itemHovered >= 0 && itemHovered < lstBox.Items.Count)
                    if (m_vToolTip.GetToolTip(lstBox) != lstBox.Items[itemHovered].ToString())
                        m_vToolTip.SetToolTip(lstBox, lstBox.Items[itemHovered].ToString());
            }
        }

        /// <summary>
        /// Standard method for disposing of the object being used that contains the dialog.
        /// </summary>
        /// <param name="disposing">Condition that tells us a dispose is happing with this object</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it here also releases the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Standard method - was automatically generated with the set-up of the dialog designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_defaultTNSFileListBox = new System.Windows.Forms.ListBox();
            this.m_copyButton = new System.Windows.Forms.Button();
            this.m_browseButton = new System.Windows.Forms.Button();
            this.m_searchButton = new System.Windows.Forms.Button();
            this.m_otherFilesLabel = new System.Windows.Forms.Label();
            this.m_otherFilesListBox = new System.Windows.Forms.ListBox();
            this.m_aliasListBox = new System.Windows.Forms.ListBox();
            this.m_aliasLabel = new System.Windows.Forms.Label();
            this.m_defaultFileLabel = new System.Windows.Forms.Label();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_vToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_horizontalLinePanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_defaultTNSFileListBox
            // 
            this.m_defaultTNSFileListBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_defaultTNSFileListBox.Location = new System.Drawing.Point(12, 25);
            this.m_defaultTNSFileListBox.Name = "m_defaultTNSFileListBox";
            this.m_defaultTNSFileListBox.Size = new System.Drawing.Size(305, 17);
            this.m_defaultTNSFileListBox.TabIndex = 59;
            this.m_defaultTNSFileListBox.SelectedIndexChanged += new System.EventHandler(this.ProcessSelectedIndexChangedDefaultFileListBox);
            // 
            // m_copyButton
            // 
            this.m_copyButton.Enabled = false;
            this.m_copyButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_copyButton.Location = new System.Drawing.Point(244, 165);
            this.m_copyButton.Name = "m_copyButton";
            this.m_copyButton.Size = new System.Drawing.Size(73, 25);
            this.m_copyButton.TabIndex = 66;
            this.m_copyButton.Text = "#Copy";
            this.m_copyButton.UseVisualStyleBackColor = true;
            this.m_copyButton.Click += new System.EventHandler(this.OnClickCopyButton);
            // 
            // m_browseButton
            // 
            this.m_browseButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_browseButton.Location = new System.Drawing.Point(91, 165);
            this.m_browseButton.Name = "m_browseButton";
            this.m_browseButton.Size = new System.Drawing.Size(73, 25);
            this.m_browseButton.TabIndex = 65;
            this.m_browseButton.Text = "#Browse";
            this.m_browseButton.UseVisualStyleBackColor = true;
            this.m_browseButton.Click += new System.EventHandler(this.OnClickBrowseButton);
            // 
            // m_searchButton
            // 
            this.m_searchButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_searchButton.Location = new System.Drawing.Point(12, 165);
            this.m_searchButton.Name = "m_searchButton";
            this.m_searchButton.Size = new System.Drawing.Size(73, 25);
            this.m_searchButton.TabIndex = 64;
            this.m_searchButton.Text = "#Search";
            this.m_searchButton.UseVisualStyleBackColor = true;
            this.m_searchButton.Click += new System.EventHandler(this.OnClickSearchButton);
            // 
            // m_otherFilesLabel
            // 
            this.m_otherFilesLabel.AutoSize = true;
            this.m_otherFilesLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_otherFilesLabel.Location = new System.Drawing.Point(9, 50);
            this.m_otherFilesLabel.Name = "m_otherFilesLabel";
            this.m_otherFilesLabel.Size = new System.Drawing.Size(186, 13);
            this.m_otherFilesLabel.TabIndex = 62;
            this.m_otherFilesLabel.Text = "#Tnsnames.ora from other locations:";
            // 
            // m_otherFilesListBox
            // 
            this.m_otherFilesListBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_otherFilesListBox.HorizontalScrollbar = true;
            this.m_otherFilesListBox.Location = new System.Drawing.Point(12, 64);
            this.m_otherFilesListBox.Name = "m_otherFilesListBox";
            this.m_otherFilesListBox.Size = new System.Drawing.Size(305, 95);
            this.m_otherFilesListBox.Sorted = true;
            this.m_otherFilesListBox.TabIndex = 63;
            this.m_otherFilesListBox.SelectedIndexChanged += new System.EventHandler(this.ProcessSelectedIndexChangedOtherFilesListBox);
            this.m_otherFilesListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ProcessMouseMoveListBox);
            // 
            // m_aliasListBox
            // 
            this.m_aliasListBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_aliasListBox.HorizontalScrollbar = true;
            this.m_aliasListBox.Location = new System.Drawing.Point(323, 25);
            this.m_aliasListBox.Name = "m_aliasListBox";
            this.m_aliasListBox.Size = new System.Drawing.Size(99, 134);
            this.m_aliasListBox.Sorted = true;
            this.m_aliasListBox.TabIndex = 61;
            this.m_aliasListBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ProcessMouseMoveListBox);
            // 
            // m_aliasLabel
            // 
            this.m_aliasLabel.AutoSize = true;
            this.m_aliasLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_aliasLabel.Location = new System.Drawing.Point(320, 9);
            this.m_aliasLabel.Name = "m_aliasLabel";
            this.m_aliasLabel.Size = new System.Drawing.Size(52, 13);
            this.m_aliasLabel.TabIndex = 60;
            this.m_aliasLabel.Text = "#Aliases:";
            // 
            // m_defaultFileLabel
            // 
            this.m_defaultFileLabel.AutoSize = true;
            this.m_defaultFileLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_defaultFileLabel.Location = new System.Drawing.Point(9, 9);
            this.m_defaultFileLabel.Name = "m_defaultFileLabel";
            this.m_defaultFileLabel.Size = new System.Drawing.Size(164, 13);
            this.m_defaultFileLabel.TabIndex = 58;
            this.m_defaultFileLabel.Text = "#Tnsnames.ora currently in use:";
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_okButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_okButton.Location = new System.Drawing.Point(347, 203);
            this.m_okButton.Name = "m_doneButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 25);
            this.m_okButton.TabIndex = 68;
            this.m_okButton.Text = "#Done";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // m_horizontalLinePanel
            // 
            this.m_horizontalLinePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_horizontalLinePanel.Location = new System.Drawing.Point(12, 196);
            this.m_horizontalLinePanel.Name = "m_horizontalLinePanel";
            this.m_horizontalLinePanel.Size = new System.Drawing.Size(410, 1);
            this.m_horizontalLinePanel.TabIndex = 69;
            // 
            // OracleProviderConnectionUIControlSearchTnsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_okButton;
            this.ClientSize = new System.Drawing.Size(434, 233);
            this.Controls.Add(this.m_horizontalLinePanel);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_defaultTNSFileListBox);
            this.Controls.Add(this.m_copyButton);
            this.Controls.Add(this.m_browseButton);
            this.Controls.Add(this.m_defaultFileLabel);
            this.Controls.Add(this.m_searchButton);
            this.Controls.Add(this.m_aliasLabel);
            this.Controls.Add(this.m_otherFilesLabel);
            this.Controls.Add(this.m_aliasListBox);
            this.Controls.Add(this.m_otherFilesListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OracleProviderConnectionUIControlSearchTnsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "#Search for tnsnames.ora file";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
