/*
 * Dialog that lists the database project names supplied by its logic object and returns the one
 * the user picks. The constructor builds the controls, fills the list and registers tooltips. OK
 * stays disabled until a list entry is selected, and SelectedProject reads the choice back. F1 or
 * the help button opens a fixed help topic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    public class OracleUIVSelectDBProjectDlg : OracleUIVDialogBase
    {
        private OracleUILSelectDBProjectDlg m_uilSelectDBProjDlg;
        private ListBox listBoxDBProjects;
        private Button m_cancelButton;
        private Button m_okButton;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBoxDBProjects = new System.Windows.Forms.ListBox();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxDBProjects
            // 
            this.listBoxDBProjects.FormattingEnabled = true;
            this.listBoxDBProjects.Location = new System.Drawing.Point(7, 7);
            this.listBoxDBProjects.Name = "listBoxDBProjects";
            this.listBoxDBProjects.Size = new System.Drawing.Size(320, 147);
            this.listBoxDBProjects.TabIndex = 0;
            this.listBoxDBProjects.SelectedIndexChanged += new System.EventHandler(this.listBoxDBProjects_SelectedIndexChanged);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(252, 161);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 2;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Enabled = false;
            this.m_okButton.Location = new System.Drawing.Point(171, 161);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            // 
            // OracleUIVSelectDBProjectDlg
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(334, 191);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.listBoxDBProjects);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVSelectDBProjectDlg";
            this.Text = "Choose Oracle Database Project";
            this.HelpButton = true;
            this.HelpRequested += new HelpEventHandler(this.OnHelpRequested);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary> 
        /// Initialize from resource file
        /// </summary> 
        private void InitializeFromResourceFile()
        {
            this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectDBProjectDialog);
            m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
        }

        public OracleUIVSelectDBProjectDlg(OracleUILSelectDBProjectDlg uil)
        {
            m_uilSelectDBProjDlg = uil;

            // The list box must exist before LoadProjectList adds items to it, and LoadProjectList
            // reads the logic object stored just above.
            InitializeComponent();

            LoadProjectList();

            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }

        #region EventHandlers

        void listBoxDBProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which keeps OK disabled.
            if (listBoxDBProjects.SelectedIndex != -1)
                m_okButton.Enabled = true;
            else
                m_okButton.Enabled = false;
        }

        #endregion

        #region Helper functions

        private void LoadProjectList()
        {
            System.Collections.Specialized.StringCollection projNames = m_uilSelectDBProjDlg.ProjectNames;
            foreach (string s in projNames)
            {
                listBoxDBProjects.Items.Add(s);
            }
        }

        #endregion //Helper functions

        #region public members
        public string SelectedProject
        {
            // Returns null when no entry is selected; the items are the strings added by
            // LoadProjectList, so the cast holds.
            get { return (string)listBoxDBProjects.SelectedItem; }
        }
        #endregion //public members

        /// <summary> 
        /// Handler for HelpRequested event
        /// </summary> 
        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            // Help failures are logged, and Handled then stays false, so the event is reported as
            // unhandled.
            bool handled = false;

            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.ORADBPROJ.FILENODE");
                handled = true;
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }

            e.Handled = handled;
        }

    }
}
