/*
 * Builds a Tools/Options page of two check boxes and an explanatory label for Entity Designer DDL
 * generation: one box turns on IDENTITY columns, the other sets a 32767 maximum size for extended
 * data type columns. The constructor that takes the package lays out the controls, replaces their
 * texts with resource strings, loads the check states from the settings store and registers the
 * controls for tooltips. ReadValuesFromRegistry and WriteValuesToRegistry move the two check
 * states between the controls and an OracleEntityDesignerSettingsCfg. In this document, the
 * options page provider calls them when the dialog loads and saves settings. F1 opens a help topic
 * through the package's service provider.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.VSHelp;
using System.ComponentModel;

namespace Oracle.VsDevTools
{
    class OracleUIVOptionsEntityDesignerPage : System.Windows.Forms.UserControl
    {

        #region Private Things

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_gbEFDDLGenSettings;
        private System.Windows.Forms.CheckBox m_chUse32KMaxLenForDDLGenCheckBox;
        private System.Windows.Forms.Label m_lExtDataTypesSupport;

        private System.Windows.Forms.CheckBox m_chGenIdentityColumnCheckBox;

        /// <summary>
        /// Package handle, used only to reach the help service; the package constructor assigns it,
        /// and it stays null after the parameterless constructor.
        /// </summary>
        private OracleVSGPkg m_vsgPkg;
        #endregion
        #region Declaration

        /// <summary>
        /// The English Text values set here are replaced in InitializeFromResourceFile when the
        /// package constructor runs. The group box is anchored top, left and right, so it widens
        /// with the page but keeps its height.
        /// </summary>
        private void InitializeComponent()
        {
            m_gbEFDDLGenSettings = new System.Windows.Forms.GroupBox();
            m_lExtDataTypesSupport = new System.Windows.Forms.Label();
            m_chUse32KMaxLenForDDLGenCheckBox = new System.Windows.Forms.CheckBox();
            m_chGenIdentityColumnCheckBox = new System.Windows.Forms.CheckBox();
            m_gbEFDDLGenSettings.SuspendLayout();
            this.SuspendLayout();
            //
            // m_gbEFDDLGenSettings
            //
            m_gbEFDDLGenSettings.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            m_gbEFDDLGenSettings.Controls.Add(m_lExtDataTypesSupport);
            m_gbEFDDLGenSettings.Controls.Add(m_chGenIdentityColumnCheckBox);
            m_gbEFDDLGenSettings.Controls.Add(m_chUse32KMaxLenForDDLGenCheckBox);
            m_gbEFDDLGenSettings.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_gbEFDDLGenSettings.Location = new System.Drawing.Point(0, 0);
            m_gbEFDDLGenSettings.Name = "m_gbEFDDLGenSettings";
            m_gbEFDDLGenSettings.Size = new System.Drawing.Size(395, 114);
            m_gbEFDDLGenSettings.TabIndex = 3;
            m_gbEFDDLGenSettings.TabStop = false;
            m_gbEFDDLGenSettings.Text = "Entity Designer Settings";
            //
            // m_lExtDataTypesSupport
            //
            m_lExtDataTypesSupport.Dock = System.Windows.Forms.DockStyle.Bottom;
            m_lExtDataTypesSupport.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            m_lExtDataTypesSupport.Location = new System.Drawing.Point(3, 71);
            m_lExtDataTypesSupport.Name = "m_lExtDataTypesSupport";
            m_lExtDataTypesSupport.Size = new System.Drawing.Size(389, 40);
            m_lExtDataTypesSupport.TabIndex = 6;
            m_lExtDataTypesSupport.Text = "Extended data types and IDENTITY columns are supported in Oracle Database version 12.1 or higher.";
            //
            // m_chUse32KMaxLenForDDLGenCheckBox
            //
            m_chUse32KMaxLenForDDLGenCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
            m_chUse32KMaxLenForDDLGenCheckBox.Location = new System.Drawing.Point(3, 39);
            m_chUse32KMaxLenForDDLGenCheckBox.Name = "m_chUse32KMaxLenForDDLGenCheckBox";
            m_chUse32KMaxLenForDDLGenCheckBox.Size = new System.Drawing.Size(389, 22);
            m_chUse32KMaxLenForDDLGenCheckBox.TabIndex = 5;
            m_chUse32KMaxLenForDDLGenCheckBox.Text = "Set maximum size for extended data type columns to 32767";
            m_chUse32KMaxLenForDDLGenCheckBox.CheckedChanged += new System.EventHandler(OnUse32KMaxLenForDDLGenCheckBox_CheckedChanged);
            //
            // m_chGenIdentityColumnCheckBox
            //
            m_chGenIdentityColumnCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
            m_chGenIdentityColumnCheckBox.Location = new System.Drawing.Point(3, 17);
            m_chGenIdentityColumnCheckBox.Name = "m_chGenIdentityColumnCheckBox";
            m_chGenIdentityColumnCheckBox.Size = new System.Drawing.Size(389, 22);
            m_chGenIdentityColumnCheckBox.TabIndex = 5;
            m_chGenIdentityColumnCheckBox.Text = "Generate IDENTITY column(s)";
            m_chGenIdentityColumnCheckBox.CheckedChanged += new System.EventHandler(OnGenIdentityColumnCheckBox_CheckedChanged);
            //
            // OracleUIVOptionsEntityDesignerPage
            //
            this.Controls.Add(m_gbEFDDLGenSettings);
            this.Name = "OracleUIVOptionsEntityDesignerPage";
            this.Size = new System.Drawing.Size(395, 295);
            this.Load += new System.EventHandler(OracleUIVOptionsEntityDesignerPage_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            m_gbEFDDLGenSettings.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #region .Ctor

        internal OracleUIVOptionsEntityDesignerPage()
        {
            // Builds the controls only: the texts stay as set in InitializeComponent, both boxes
            // start unchecked and no package is kept.
            this.InitializeComponent();
        }

        internal OracleUIVOptionsEntityDesignerPage(OracleVSGPkg vsgpkg)
        {
            this.InitializeComponent();
            m_vsgPkg = vsgpkg;

            // Resource texts can only be applied after InitializeComponent, because it creates the
            // controls they are written to.
            this.InitializeFromResourceFile();

            // Loads stored values before the page is shown; a failure here is logged and leaves
            // both boxes unchecked.
            this.ReadValuesFromRegistry();

            // Register the control for tooltip
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Clean Up
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the texts from the resource file
        /// </summary>
        private void InitializeFromResourceFile()
        {
            m_gbEFDDLGenSettings.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionEFDDLGenSettings);
            m_lExtDataTypesSupport.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionExtDataTypesSupport);
            m_chUse32KMaxLenForDDLGenCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblUse32KMaxLenForDDLGen);
            m_chGenIdentityColumnCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblGenerateIdentityColumns);
        }

        /// <summary>
        /// Displays the F1 help topic for this Tools/Options page when help is requested.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="helpevent"></param>
        private void OnHelpRequested(object sender, HelpEventArgs helpevent)
        {
            try
            {
                Microsoft.VisualStudio.VSHelp.Help help = m_vsgPkg.ServiceProvider.GetHelp(); // Fetch the VS "help" object
                if (help != null)
                {
                    help.DisplayTopicFromF1Keyword("VS.ToolsOptionsPages.Oracle_Developer_Tools.General");
                    // Handled is set only after the topic is shown, so a null help object lets the
                    // request go on to default handling.
                    helpevent.Handled = true;
                }
            }
            catch (Exception exc)
            {
                OracleSVCDbg.WriteLine(exc);
                // Leaves the help request unhandled, so default F1 processing can still run after
                // the error is logged.
                helpevent.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsEntityDesignerPage.OnHelpRequested", "Exception when launching F1 help for Data Window Tools/Options page", 0, exc);
            }
        }


        #endregion
        #region Public Methods

        /// <summary>
        /// Fetch the values for EF DDL Gen options from
        /// the registry and populates the form's controls.
        /// </summary>
        internal void ReadValuesFromRegistry()
        {
            try
            {
                OracleEntityDesignerSettingsCfg iEDSCfg;
                // The out value is copied field by field below; if this read throws, the boxes
                // keep whatever state they already had.
                OracleSVCCfg.ReadEntityDesignerSettingsToolsOptionsValues(out iEDSCfg);
                
                m_chUse32KMaxLenForDDLGenCheckBox.Checked = iEDSCfg.Use32KMaxLenForEFDDLGen;
                m_chGenIdentityColumnCheckBox.Checked = iEDSCfg.GenerateIdentityColumn;                
            }
            catch (Exception exc)
            {
                OracleSVCDbg.WriteLine(exc);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsEntityDesignerPage.OracleUIVOptionsEntityDesignerPage", "Exception in ReadValuesFromRegistry", 0, exc);
            }
        }

        /// <summary>
        /// Write values to the registry
        /// </summary>
        internal void WriteValuesToRegistry()
        {
            // Unlike the read, failures here are not caught and reach the caller, such as the
            // provider's SaveSettingsToStorage.
            OracleEntityDesignerSettingsCfg iEDSCfg = new OracleEntityDesignerSettingsCfg
            {
                Use32KMaxLenForEFDDLGen = m_chUse32KMaxLenForDDLGenCheckBox.Checked,
                GenerateIdentityColumn = m_chGenIdentityColumnCheckBox.Checked
            };
            OracleSVCCfg.WriteEntityDesignerSettingsToolsOptionsValues(iEDSCfg);
        }


        #endregion
        #region Event handlers

        /// <summary>
        /// Event handler for form load event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OracleUIVOptionsEntityDesignerPage_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Event handler for Use32KMaxLenForDDLGen checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnUse32KMaxLenForDDLGenCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event handler for GenIdentityColumn checkbox.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGenIdentityColumnCheckBox_CheckedChanged(object sender, EventArgs e)
        {
        }
        
        #endregion


    }
}
