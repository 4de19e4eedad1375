/*
 * Dialog in which the user picks one of two snapshot levels and then creates the snapshot through
 * the logic object passed to the internal constructor. The constructor loads localized captions
 * and level names before filling the drop-down list, because the same strings are later matched
 * against the selection. When the form closes with OK, the selected text is mapped to an
 * AWRSnapshotLevel, and CreateAWRSnapshot runs. A false result cancels the close, so the dialog
 * stays open. F1 and the title-bar help button open a help topic.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Displays the new AWR Snapshot diaglog.  This dialog allows the user to
    /// specify the level of an AWR Snapshot to take on an Oracle database.  The snapshot can then
    /// be used to run an ADDM analysis.
    /// </summary>
    public class OracleUIVAWRSnapshotDialog : OracleUIVDialogBase
    {
        // Object used to manage the form
        private OracleUILAWRSnapshotDialog m_uilAWRSnapshotDialog;

        // Designer components
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Designer-created controls; their designer captions are overwritten by resource strings.
        /// </summary>
        private Label m_SnapshotLevelLabel;
        private ComboBox m_SnapshotLevelComboBox;
        private Button m_OKButton;
        private Button m_CancelButton;
        private Label m_DialogDescriptionLabel;

        // Member variables
        private string m_SnapshotLevelTypical = string.Empty;
        /// <summary>
        /// Localized level names. They serve as the combo items and as the keys for mapping the
        /// selection back to AWRSnapshotLevel.
        /// </summary>
        private string m_SnapshotLevelAll = string.Empty;

        /// <summary>
        /// Constructor for the New AWR Snapshot Dialog form.
        /// </summary>
        public OracleUIVAWRSnapshotDialog()
        {
            // Builds the layout only: no resources are loaded, no combo items are added and no
            // logic object is set.
            InitializeComponent();
        }
        internal OracleUIVAWRSnapshotDialog(OracleUILAWRSnapshotDialog uilAWRSnapshotDialog)
        {
            m_uilAWRSnapshotDialog = uilAWRSnapshotDialog;

            InitializeComponent();
            // Must run before the items are added below, because it fills the level strings that
            // are still empty until then.
            InitializeFromResourceFile();
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);

            m_SnapshotLevelComboBox.Items.Add(m_SnapshotLevelTypical);
            m_SnapshotLevelComboBox.Items.Add(m_SnapshotLevelAll);
            // Preselects the first entry. Since the list style is DropDownList, the text is always
            // one of the added items.
            m_SnapshotLevelComboBox.SelectedIndex = 0;
        }

        private void InitializeFromResourceFile()
        {
            this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewAWRSnapshot);
            m_DialogDescriptionLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAWRSnapshotDescriptionLabel);
            m_SnapshotLevelLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAWRSnapshotLevelLabel);
            m_OKButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_CancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            m_SnapshotLevelTypical = OracleSVCRes.GetString(OracleRESStr.AWRSnapshotLevelTypical);
            m_SnapshotLevelAll = OracleSVCRes.GetString(OracleRESStr.AWRSnapshotLevelAll);
        }

        private void Dialog_Closing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                // The two level strings map to Typical and All. When the text matches neither,
                // SnapshotLevel keeps its previous value.
                if (m_SnapshotLevelComboBox.Text.Equals(m_SnapshotLevelTypical))
                    m_uilAWRSnapshotDialog.SnapshotLevel = AWRSnapshotLevel.Typical;
                else if (m_SnapshotLevelComboBox.Text.Equals(m_SnapshotLevelAll))
                    m_uilAWRSnapshotDialog.SnapshotLevel = AWRSnapshotLevel.All;

                // A failed creation sets Cancel, so the dialog stays open for another try instead
                // of closing.
                e.Cancel = !m_uilAWRSnapshotDialog.CreateAWRSnapshot();
            }
            else
            {
                // Cancel, Escape or the close box close the form without creating a snapshot.
                e.Cancel = false;
            }
        }

        #region Help Event Handler
        /// <summary>
        /// Handles the Help event of this dialog.
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="hlpevent">the parameters of the event</param>
        private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                this.DisplayF1Help("Oracle.ODT.VSDevTools.AWR_Snapshot_Dialog");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // On failure the event stays unhandled and is logged, and the early return skips
                // marking it handled.
                hlpevent.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVAWRSnapshotDialog.OnHelpRequested",
                    "Exception when launching F1 help for the New AWR Snapshot dialog", 0, ex);
                return;
            }
            hlpevent.Handled = true;

        }// end of OnHelpRequested
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Designer dispose pattern: owned components are released only on an explicit dispose,
            // then the base class cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The OK and Cancel buttons set DialogResult, serve as the Accept and
        /// Cancel buttons, and feed Dialog_Closing through the FormClosing hookup.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_SnapshotLevelLabel = new System.Windows.Forms.Label();
            this.m_SnapshotLevelComboBox = new System.Windows.Forms.ComboBox();
            this.m_OKButton = new System.Windows.Forms.Button();
            this.m_CancelButton = new System.Windows.Forms.Button();
            this.m_DialogDescriptionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_SnapshotLevelLabel
            // 
            this.m_SnapshotLevelLabel.AutoSize = true;
            this.m_SnapshotLevelLabel.Location = new System.Drawing.Point(12, 66);
            this.m_SnapshotLevelLabel.Name = "m_SnapshotLevelLabel";
            this.m_SnapshotLevelLabel.Size = new System.Drawing.Size(122, 13);
            this.m_SnapshotLevelLabel.TabIndex = 2;
            this.m_SnapshotLevelLabel.Text = "&Specify Snapshot Level:";
            // 
            // m_SnapshotLevelComboBox
            // 
            this.m_SnapshotLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_SnapshotLevelComboBox.FormattingEnabled = true;
            this.m_SnapshotLevelComboBox.Location = new System.Drawing.Point(166, 63);
            this.m_SnapshotLevelComboBox.Name = "m_SnapshotLevelComboBox";
            this.m_SnapshotLevelComboBox.Size = new System.Drawing.Size(180, 21);
            this.m_SnapshotLevelComboBox.TabIndex = 3;
            // 
            // m_OKButton
            // 
            this.m_OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OKButton.Location = new System.Drawing.Point(189, 102);
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.Size = new System.Drawing.Size(75, 23);
            this.m_OKButton.TabIndex = 4;
            this.m_OKButton.Text = "OK";
            this.m_OKButton.UseVisualStyleBackColor = true;
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_CancelButton.Location = new System.Drawing.Point(271, 102);
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_CancelButton.TabIndex = 5;
            this.m_CancelButton.Text = "&Cancel";
            this.m_CancelButton.UseVisualStyleBackColor = true;
            // 
            // m_DialogDescriptionLabel
            // 
            this.m_DialogDescriptionLabel.Location = new System.Drawing.Point(12, 9);
            this.m_DialogDescriptionLabel.Name = "m_DialogDescriptionLabel";
            this.m_DialogDescriptionLabel.Size = new System.Drawing.Size(334, 42);
            this.m_DialogDescriptionLabel.TabIndex = 1;
            this.m_DialogDescriptionLabel.Text = "Create a new AWR Snapshot in the database.  Two AWR Snapshots are required to create a new ADDM Task.";
            // 
            // OracleUIVAWRSnapshotDialog
            // 
            this.AcceptButton = this.m_OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_CancelButton;
            this.ClientSize = new System.Drawing.Size(364, 136);
            this.Controls.Add(this.m_DialogDescriptionLabel);
            this.Controls.Add(this.m_CancelButton);
            this.Controls.Add(this.m_OKButton);
            this.Controls.Add(this.m_SnapshotLevelComboBox);
            this.Controls.Add(this.m_SnapshotLevelLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Name = "OracleUIVAWRSnapshotDialog";
            this.ShowIcon = false;
            this.Text = "New AWR Snapshot";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Dialog_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }// End of class OracleUIVAWRSnapshotDialog
}
