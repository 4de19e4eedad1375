/*
 * Provides a Visual Studio Tools/Options page for settings on row numbers, limiting SQL result
 * rows, adding connections for new pluggable databases, and schema names in generated create
 * scripts. The DialogPage provider builds the user control when its Window is read and passes load
 * and save requests on to it. When built with the package, the control sets its captions from
 * resources and then copies the general settings into its checkboxes and text box. On save it
 * copies the control values into a new settings object and writes that object back. The row-count
 * text box accepts only digits and a few editing keys, and it is enabled only while the limit
 * checkbox is checked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;
using System.Runtime.InteropServices;
namespace Oracle.VsDevTools
{
    /// <summary>
    /// This class implements the tools options page DataWindow page user control.
    /// This page controls the display of row numbers, and entering the number of rows to fetch
    /// for SQL results
    /// </summary>
    internal class OracleUIVOptionsDataWindowPage : UserControl
    {
#region User interface children
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_lRowsLabel;
        private System.Windows.Forms.TextBox m_tbNumRowsTextBox;
        private System.Windows.Forms.CheckBox m_chLimitNumRowsCheckBox;
        private System.Windows.Forms.CheckBox m_chRowNoDW;
        private System.Windows.Forms.CheckBox m_chAddConnForPDBCheckBox;
        private System.Windows.Forms.CheckBox m_chIncludeSchemaNameInSQLGenForConnectedUser;
        private System.Windows.Forms.CheckBox m_chIncludeSchemaNameInSQLGenForNonConnectedUsers;
        private System.Windows.Forms.GroupBox m_gbDataSettings;
        private System.Windows.Forms.GroupBox m_gbTabViewDataSettings;
        private System.Windows.Forms.GroupBox m_gbPluggableDBSettings;
        private System.Windows.Forms.GroupBox m_gbSQLGenerationSettings;
#endregion

        /// <summary>
        /// Package used only by OnHelpRequested to reach the help service. The parameterless
        /// constructor leaves it null, so a help request then throws and is logged by that
        /// handler's catch block.
        /// </summary>
        private OracleVSGPkg m_vsgPkg = null;

#region User interface control building
        /// <summary>
        /// Places the group boxes top to bottom at y = 0, 57, 144 and 203. The captions set here
        /// are replaced by resource strings. MaxLength 5 on the row text box, with only digits
        /// accepted, caps a typed value at 99999.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_gbDataSettings = new System.Windows.Forms.GroupBox();
            this.m_chRowNoDW = new System.Windows.Forms.CheckBox();
            this.m_lRowsLabel = new System.Windows.Forms.Label();
            this.m_tbNumRowsTextBox = new System.Windows.Forms.TextBox();
            this.m_chLimitNumRowsCheckBox = new System.Windows.Forms.CheckBox();
            this.m_gbTabViewDataSettings = new System.Windows.Forms.GroupBox();
            this.m_gbPluggableDBSettings = new System.Windows.Forms.GroupBox();
            this.m_chAddConnForPDBCheckBox = new System.Windows.Forms.CheckBox();
            this.m_gbSQLGenerationSettings = new System.Windows.Forms.GroupBox();
            this.m_chIncludeSchemaNameInSQLGenForConnectedUser = new System.Windows.Forms.CheckBox();
            this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers = new System.Windows.Forms.CheckBox();
            this.m_gbDataSettings.SuspendLayout();
            this.m_gbTabViewDataSettings.SuspendLayout();
            this.m_gbPluggableDBSettings.SuspendLayout();
            this.m_gbSQLGenerationSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_gbDataSettings
            // 
            this.m_gbDataSettings.Controls.Add(this.m_chRowNoDW);
            this.m_gbDataSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_gbDataSettings.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_gbDataSettings.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_gbDataSettings.Location = new System.Drawing.Point(0, 0);
            this.m_gbDataSettings.Name = "m_gbDataSettings";
            this.m_gbDataSettings.Size = new System.Drawing.Size(395, 51);
            this.m_gbDataSettings.TabIndex = 0;
            this.m_gbDataSettings.TabStop = false;
            this.m_gbDataSettings.Text = "Table/View Data Window And Query Window Options";
            // 
            // m_chRowNoDW
            // 
            this.m_chRowNoDW.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_chRowNoDW.Location = new System.Drawing.Point(3, 17);
            this.m_chRowNoDW.Name = "m_chRowNoDW";
            this.m_chRowNoDW.Size = new System.Drawing.Size(389, 31);
            this.m_chRowNoDW.TabIndex = 1;
            this.m_chRowNoDW.Text = "Display row numbers";
            // 
            // m_lRowsLabel
            // 
            this.m_lRowsLabel.Location = new System.Drawing.Point(65, 46);
            this.m_lRowsLabel.Name = "m_lRowsLabel";
            this.m_lRowsLabel.Size = new System.Drawing.Size(48, 23);
            this.m_lRowsLabel.TabIndex = 2;
            this.m_lRowsLabel.Text = "rows";
            this.m_lRowsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_tbNumRowsTextBox
            // 
            this.m_tbNumRowsTextBox.Location = new System.Drawing.Point(11, 48);
            this.m_tbNumRowsTextBox.MaxLength = 5;
            this.m_tbNumRowsTextBox.Name = "m_tbNumRowsTextBox";
            this.m_tbNumRowsTextBox.Size = new System.Drawing.Size(48, 21);
            this.m_tbNumRowsTextBox.TabIndex = 3;
            this.m_tbNumRowsTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnNumRowsTextBox_KeyPress);
            // 
            // m_chLimitNumRowsCheckBox
            // 
            this.m_chLimitNumRowsCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_chLimitNumRowsCheckBox.Location = new System.Drawing.Point(3, 17);
            this.m_chLimitNumRowsCheckBox.Name = "m_chLimitNumRowsCheckBox";
            this.m_chLimitNumRowsCheckBox.Size = new System.Drawing.Size(389, 21);
            this.m_chLimitNumRowsCheckBox.TabIndex = 2;
            this.m_chLimitNumRowsCheckBox.Text = "Limit the SQL results to:";
            this.m_chLimitNumRowsCheckBox.CheckedChanged += new System.EventHandler(this.OnLimitNumRowsCheckBox_CheckedChanged);
            // 
            // m_gbTabViewDataSettings
            // 
            this.m_gbTabViewDataSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.m_gbTabViewDataSettings.Controls.Add(this.m_chLimitNumRowsCheckBox);
            this.m_gbTabViewDataSettings.Controls.Add(this.m_lRowsLabel);
            this.m_gbTabViewDataSettings.Controls.Add(this.m_tbNumRowsTextBox);
            this.m_gbTabViewDataSettings.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_gbTabViewDataSettings.Location = new System.Drawing.Point(0, 57);
            this.m_gbTabViewDataSettings.Name = "m_gbTabViewDataSettings";
            this.m_gbTabViewDataSettings.Size = new System.Drawing.Size(395, 80);
            this.m_gbTabViewDataSettings.TabIndex = 1;
            this.m_gbTabViewDataSettings.TabStop = false;
            this.m_gbTabViewDataSettings.Text = "Table/View Data Window Settings";
            // 
            // m_gbPluggableDBSettings
            // 
            this.m_gbPluggableDBSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.m_gbPluggableDBSettings.Controls.Add(this.m_chAddConnForPDBCheckBox);
            this.m_gbPluggableDBSettings.Location = new System.Drawing.Point(0, 144);
            this.m_gbPluggableDBSettings.Name = "m_gbPluggableDBSettings";
            this.m_gbPluggableDBSettings.Size = new System.Drawing.Size(395, 52);
            this.m_gbPluggableDBSettings.TabIndex = 2;
            this.m_gbPluggableDBSettings.TabStop = false;
            this.m_gbPluggableDBSettings.Text = "Pluggable Database Settings";
            // 
            // m_chAddConnForPDBCheckBox
            // 
            this.m_chAddConnForPDBCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chAddConnForPDBCheckBox.AutoSize = true;
            this.m_chAddConnForPDBCheckBox.Location = new System.Drawing.Point(3, 19);
            this.m_chAddConnForPDBCheckBox.Name = "m_chAddConnForPDBCheckBox";
            this.m_chAddConnForPDBCheckBox.Size = new System.Drawing.Size(331, 17);
            this.m_chAddConnForPDBCheckBox.TabIndex = 4;
            this.m_chAddConnForPDBCheckBox.Text = "Add connection to Server Explorer for a new pluggable database";
            this.m_chAddConnForPDBCheckBox.UseVisualStyleBackColor = true;
            // 
            // m_gbSQLGenerationSettings
            // 
            this.m_gbSQLGenerationSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_gbSQLGenerationSettings.Controls.Add(this.m_chIncludeSchemaNameInSQLGenForConnectedUser);
            this.m_gbSQLGenerationSettings.Controls.Add(this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers);
            this.m_gbSQLGenerationSettings.Location = new System.Drawing.Point(0, 203);
            this.m_gbSQLGenerationSettings.Name = "m_gbSQLGenerationSettings";
            this.m_gbSQLGenerationSettings.Size = new System.Drawing.Size(395, 85);
            this.m_gbSQLGenerationSettings.TabIndex = 5;
            this.m_gbSQLGenerationSettings.TabStop = false;
            this.m_gbSQLGenerationSettings.Text = "Generate Create Script Settings";
            // 
            // m_chIncludeSchemaNameInSQLGenForConnectedUser
            // 
            this.m_chIncludeSchemaNameInSQLGenForConnectedUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chIncludeSchemaNameInSQLGenForConnectedUser.Location = new System.Drawing.Point(3, 19);
            this.m_chIncludeSchemaNameInSQLGenForConnectedUser.Name = "m_chIncludeSchemaNameInSQLGenForConnectedUser";
            this.m_chIncludeSchemaNameInSQLGenForConnectedUser.Size = new System.Drawing.Size(389, 24);
            this.m_chIncludeSchemaNameInSQLGenForConnectedUser.TabIndex = 6;
            this.m_chIncludeSchemaNameInSQLGenForConnectedUser.Text = "Include Schema Name for the connected user";
            this.m_chIncludeSchemaNameInSQLGenForConnectedUser.UseVisualStyleBackColor = true;
            // 
            // m_chIncludeSchemaNameInSQLGenForNonConnectedUsers
            // 
            this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.Location = new System.Drawing.Point(3, 43);
            this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.Name = "m_chIncludeSchemaNameInSQLGenForNonConnectedUsers";
            this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.Size = new System.Drawing.Size(389, 24);
            this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.TabIndex = 7;
            this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.Text = "Include Schema Name for non-connected users";
            this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.UseVisualStyleBackColor = true;
            // 
            // OracleUIVOptionsDataWindowPage
            // 
            this.Controls.Add(this.m_gbSQLGenerationSettings);
            this.Controls.Add(this.m_gbPluggableDBSettings);
            this.Controls.Add(this.m_gbTabViewDataSettings);
            this.Controls.Add(this.m_gbDataSettings);
            this.Name = "OracleUIVOptionsDataWindowPage";
            this.Size = new System.Drawing.Size(395, 295);
            this.Load += new System.EventHandler(this.OracleUIVOptionsDataWindowPage_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.m_gbDataSettings.ResumeLayout(false);
            this.m_gbTabViewDataSettings.ResumeLayout(false);
            this.m_gbTabViewDataSettings.PerformLayout();
            this.m_gbPluggableDBSettings.ResumeLayout(false);
            this.m_gbPluggableDBSettings.PerformLayout();
            this.m_gbSQLGenerationSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Builds the controls only, with no resource captions, no settings loaded and no package.
        /// </summary>
        internal OracleUIVOptionsDataWindowPage()
        {
            InitializeComponent();
        }

        internal OracleUIVOptionsDataWindowPage(OracleVSGPkg vsgpkg)
        {
            // Must run first because it creates the controls and wires the KeyPress and
            // CheckedChanged handlers that the later steps rely on.
            InitializeComponent();
            // Set up the UI control property values
            InitializeFromResourceFile();

            // Stored after the resource step and before the settings read, but only the help
            // handler reads it.
            m_vsgPkg = vsgpkg;

            // Read the general settings from the registry
            ReadValuesFromRegistry();

            // Register controls with Dialog Helper
            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
        }

        /// <summary>
        /// This function overrides base class method
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only when disposing and only if a container exists,
            // then lets UserControl release the child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
#endregion

        /// <summary>
        /// Retrieve the UI strings from the resource file
        /// </summary>
        private void InitializeFromResourceFile()
        {
            // Overwrites the designer's literal captions with resource strings, so the displayed
            // text comes from the resource file.
            this.m_gbDataSettings.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDataWindowAndQueryWindowSettings);
            this.m_gbTabViewDataSettings.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDataWindowSettings);
            this.m_chLimitNumRowsCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionRestrictNumRows);
            this.m_lRowsLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionRows);
            this.m_chRowNoDW.Text = OracleSVCRes.GetString(OracleRESStr.lblCaptionDisplayRowNumbers);

            this.m_gbPluggableDBSettings.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPluggableDatabaseSettings);
            this.m_chAddConnForPDBCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionAddConnForPDB);

            this.m_gbSQLGenerationSettings.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionGenerateCreateScriptSettings);
            this.m_chIncludeSchemaNameInSQLGenForConnectedUser.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionIncludeSchemaNameForConnectedUser);
            this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionIncludeSchemaNameForNonConnectedUsers);
        }

        /// <summary>
        /// This function brings up help topic if F1 is being pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="helpevent"></param>
        private void OnHelpRequested(object sender, HelpEventArgs helpevent)
        {
            try
            {
                // If m_vsgPkg or its service provider is null, the resulting exception is caught
                // below rather than escaping the key handler.
                Microsoft.VisualStudio.VSHelp.Help vshelp = m_vsgPkg.ServiceProvider.GetHelp();
                if (vshelp != null)
                {
                    // Opens the general Oracle Developer Tools help topic. Handled is set only
                    // after a help object was found.
                    vshelp.DisplayTopicFromF1Keyword("VS.ToolsOptionsPages.Oracle_Developer_Tools.General");                    
                    helpevent.Handled = true;
                }
            }
            catch (System.Exception Ex)
            {
                // Leaving Handled false lets the HelpRequested event continue to other handlers
                // after a failure.
                OracleSVCDbg.WriteLine(Ex);
                helpevent.Handled = false;
                // Write the exception to the VS activity log
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsDataWindowPage.OnHelpRequested", "Exception when launching F1 help for Data Window Tools/Options page", 0, Ex);
            }
        }

        /// <summary>
        /// This function validate the key presses for the Rows textbox, allow cut,copy,paste and 
        /// allow only numeric entries.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNumRowsTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            //handles non-numeric key press
            if (e.KeyChar < (char)(48) || e.KeyChar > (char)(57))
                if (e.KeyChar != (char)(8) && // backspace key
					e.KeyChar != (char)(3) && // copy
					e.KeyChar != (char)(22) && // paste
					e.KeyChar != (char)(24) && // cut
                    e.KeyChar != (char)(26) // undo
                  )
                    e.Handled = true;            
        }

        /// <summary>
        /// This function enabled/disabled the number of rows text box field if the "Restrict Number of Rows"
        /// checkbox is being checked/uncheck
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLimitNumRowsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Also runs when ReadValuesFromRegistry sets Checked, so the text box's enabled state
            // always follows the checkbox.
            m_tbNumRowsTextBox.Enabled = m_chLimitNumRowsCheckBox.Checked ? true : false;
        }

#region External methods
        /// <summary>
        /// This function reads the data window associated registry key values and displays
        /// them on the UI.
        /// </summary>
        internal void ReadValuesFromRegistry()
        {
            try
            {
                OracleGeneralSettingsCfg gscfg;
                // If the read throws, every control keeps its previous state, and the designer
                // defaults apply on first load.
                OracleSVCCfg.ReadGeneralSettingsToolsOptionsValues(out gscfg);
                this.m_chLimitNumRowsCheckBox.Checked = gscfg.RestrictNumRows;
                // Keeps the saved count visible but disabled when limiting is off. For example,
                // RestrictNumRows false with NumRows 500 shows a greyed-out "500".
                this.m_tbNumRowsTextBox.Enabled = gscfg.RestrictNumRows;
                this.m_tbNumRowsTextBox.Text = gscfg.NumRows.ToString();
                this.m_chRowNoDW.Checked = gscfg.ShowRowNo;
                this.m_chAddConnForPDBCheckBox.Checked = gscfg.AddConnForPDB;
                this.m_chIncludeSchemaNameInSQLGenForConnectedUser.Checked = gscfg.IncludeSchemaNameInGCSForConnectedUser;
                this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.Checked = gscfg.IncludeSchemaNameInGCSForNonConnectedUsers;
            }
            catch (System.Exception Ex)
            {
                OracleSVCDbg.WriteLine(Ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsDataWindowPage.OracleUIVOptionsDataWindowPage", "Exception in constructor", 0, Ex);
            }
        }

        /// <summary>
        /// This function reads users input from the UI and writes them to the registry
        /// </summary>
        internal void WriteValuesToRegistry()
        {
            // Built fresh on each save, so any field not assigned below keeps whatever value the
            // new object starts with.
            OracleGeneralSettingsCfg gscfg = new OracleGeneralSettingsCfg();

            // The limit flag is saved on its own, so a disabled text box still keeps its last
            // count.
            gscfg.RestrictNumRows = this.m_chLimitNumRowsCheckBox.Checked;
            try
            {
                // Empty text or pasted non-digits such as "12a" raise FormatException, and "-5"
                // raises OverflowException. In either case NumRows is not assigned and saving
                // still goes ahead.
                uint rows = (UInt32.Parse(this.m_tbNumRowsTextBox.Text));
                if (rows >= 0)
                    gscfg.NumRows = rows;
            }
            catch (System.FormatException Ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsDataWindowPage.ProcessNotifyMessage",
                    String.Format("Format Exception when converting {0} to unsigned int32",this.m_tbNumRowsTextBox.Text), 0, Ex);
            }
            catch (System.OverflowException Ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsDataWindowPage.ProcessNotifyMessage",
                    String.Format("Overflow Exception when converting {0} to unsigned int32", this.m_tbNumRowsTextBox.Text), 0, Ex);
            }
            // These checkbox values are copied whether or not the row count parsed.
            gscfg.ShowRowNo = this.m_chRowNoDW.Checked;
            gscfg.AddConnForPDB = this.m_chAddConnForPDBCheckBox.Checked;
            gscfg.IncludeSchemaNameInGCSForConnectedUser = this.m_chIncludeSchemaNameInSQLGenForConnectedUser.Checked;
            gscfg.IncludeSchemaNameInGCSForNonConnectedUsers = this.m_chIncludeSchemaNameInSQLGenForNonConnectedUsers.Checked;

            // Writes the complete settings object in one call, including the case where the row
            // count failed to parse.
            OracleSVCCfg.WriteGeneralSettingsToolsOptionsValues(gscfg);
        }
#endregion

        private void OracleUIVOptionsDataWindowPage_Load(object sender, EventArgs e)
        {

        }        
    }

    /// <summary>
    /// This class provides the DataWindow tools options page and loads
    /// and saves its settings.
    /// </summary>
    [Guid("E785486A-BF39-4229-8804-0A418A235B41")]
    internal class OracleUIVOptionsDataWindowPageProvider : DialogPage
    {
        /// <summary>
        /// Holds the control most recently created by Window. It is null until Windows Forms first
        /// asks for the page window.
        /// </summary>
        private OracleUIVOptionsDataWindowPage m_optionsPage;
        protected override IWin32Window Window
        {
            get
            {
                // Creates a new control on each read, and its constructor loads the stored
                // settings. Any earlier instance is no longer referenced here.
                m_optionsPage = new OracleUIVOptionsDataWindowPage(OracleUILGlobal.VSGPkg);
                return m_optionsPage;
            }
        }

        /// <summary>
        /// Load the settings from the storage
        /// This function overrides base class method
        /// </summary>
        override public void LoadSettingsFromStorage()
        {
            // Until Window has been read there is no control, so loading does nothing.
            if (m_optionsPage != null)
                m_optionsPage.ReadValuesFromRegistry();
        }

        /// <summary>
        /// Save the changes from the UI to the registry.
        /// This function overrides base class method
        /// </summary>
        override public void SaveSettingsToStorage()
        {
            // Saving likewise does nothing before a control exists. Otherwise it saves whatever
            // the current control shows.
            if (m_optionsPage != null)
                m_optionsPage.WriteValuesToRegistry();
        }
    }
}
