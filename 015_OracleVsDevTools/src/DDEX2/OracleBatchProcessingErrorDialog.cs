/*
 * Shows a modal warning prompt after an error in batch processing and returns the user's choice
 * among up to four answers. ShowMessageBox creates the dialog and fills in its texts. It removes
 * every button whose flag is missing from the bitmask, centres the remaining row of buttons and
 * shows the dialog modally. Each click handler stores the WinForms DialogResult and a "to all"
 * flag before closing. After ShowDialog returns, ShowMessageBox combines the result and the flag
 * into one four-valued answer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Core;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Oracle.VsDevTools.DDEX2
{
    public class OracleBatchProcessingErrorDialog : OracleUIVDialogBase
    {
        private System.ComponentModel.IContainer components;
        private Button m_vYesButton;
        private Button m_vNoButton;
        internal Label m_vProcessingErrorQuestion;
        internal Label m_vErrorMessage;
        private PictureBox m_vPictureBox;
        private Button m_vYesToAllButton;
        private FlowLayoutPanel m_vFlowLayoutPanel;
        private Button m_vNoToAllButton;
        /// <summary>
        /// Both Yes buttons close with DialogResult.Yes, so this flag is what separates Yes to All
        /// from Yes.
        /// </summary>
        private bool m_vYesToAll;
        /// <summary>
        /// Both No buttons close with DialogResult.No, so this flag is what separates No to All
        /// from No.
        /// </summary>
        private bool m_vNoToAll;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_vYesButton = new System.Windows.Forms.Button();
            this.m_vNoButton = new System.Windows.Forms.Button();
            this.m_vProcessingErrorQuestion = new System.Windows.Forms.Label();
            this.m_vErrorMessage = new System.Windows.Forms.Label();
            this.m_vPictureBox = new System.Windows.Forms.PictureBox();
            this.m_vYesToAllButton = new System.Windows.Forms.Button();
            this.m_vFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_vNoToAllButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_vPictureBox)).BeginInit();
            this.m_vFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_vYesButton
            // 
            this.m_vYesButton.Location = new System.Drawing.Point(3, 3);
            this.m_vYesButton.Name = "m_vYesButton";
            this.m_vYesButton.Size = new System.Drawing.Size(75, 23);
            this.m_vYesButton.TabIndex = 0;
            this.m_vYesButton.Text = "&Yes";
            this.m_vYesButton.UseVisualStyleBackColor = true;
            this.m_vYesButton.Click += new System.EventHandler(this.ProcessYesButton_Click);
            // 
            // m_vNoButton
            // 
            this.m_vNoButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_vNoButton.Location = new System.Drawing.Point(165, 3);
            this.m_vNoButton.Name = "m_vNoButton";
            this.m_vNoButton.Size = new System.Drawing.Size(75, 23);
            this.m_vNoButton.TabIndex = 2;
            this.m_vNoButton.Text = "&No";
            this.m_vNoButton.UseVisualStyleBackColor = true;
            this.m_vNoButton.Click += new System.EventHandler(this.ProcessNoButton_Click);
            // 
            // m_vProcessingErrorQuestion
            // 
            this.m_vProcessingErrorQuestion.AutoSize = true;
            this.m_vProcessingErrorQuestion.Location = new System.Drawing.Point(60, 43);
            this.m_vProcessingErrorQuestion.Name = "m_vProcessingErrorQuestion";
            this.m_vProcessingErrorQuestion.Size = new System.Drawing.Size(50, 13);
            this.m_vProcessingErrorQuestion.TabIndex = 1;
            this.m_vProcessingErrorQuestion.Text = "Question";
            // 
            // m_vErrorMessage
            // 
            this.m_vErrorMessage.AutoEllipsis = true;
            this.m_vErrorMessage.Location = new System.Drawing.Point(60, 12);
            this.m_vErrorMessage.Name = "m_vErrorMessage";
            this.m_vErrorMessage.Size = new System.Drawing.Size(334, 31);
            this.m_vErrorMessage.TabIndex = 0;
            this.m_vErrorMessage.Text = "Error message";
            // 
            // m_vPictureBox
            // 
            this.m_vPictureBox.Location = new System.Drawing.Point(12, 12);
            this.m_vPictureBox.Name = "m_vPictureBox";
            this.m_vPictureBox.Size = new System.Drawing.Size(32, 32);
            this.m_vPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.m_vPictureBox.TabIndex = 4;
            this.m_vPictureBox.TabStop = false;
            // 
            // m_vYesToAllButton
            // 
            this.m_vYesToAllButton.Location = new System.Drawing.Point(84, 3);
            this.m_vYesToAllButton.Name = "m_vYesToAllButton";
            this.m_vYesToAllButton.Size = new System.Drawing.Size(75, 23);
            this.m_vYesToAllButton.TabIndex = 1;
            this.m_vYesToAllButton.Text = "Yes to &All";
            this.m_vYesToAllButton.UseVisualStyleBackColor = true;
            this.m_vYesToAllButton.Click += new System.EventHandler(this.ProcessYesToAllButton_Click);
            // 
            // m_vFlowLayoutPanel
            // 
            this.m_vFlowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_vFlowLayoutPanel.AutoSize = true;
            this.m_vFlowLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_vFlowLayoutPanel.Controls.Add(this.m_vYesButton);
            this.m_vFlowLayoutPanel.Controls.Add(this.m_vYesToAllButton);
            this.m_vFlowLayoutPanel.Controls.Add(this.m_vNoButton);
            this.m_vFlowLayoutPanel.Controls.Add(this.m_vNoToAllButton);
            this.m_vFlowLayoutPanel.Location = new System.Drawing.Point(41, 70);
            this.m_vFlowLayoutPanel.Name = "m_vFlowLayoutPanel";
            this.m_vFlowLayoutPanel.Size = new System.Drawing.Size(324, 29);
            this.m_vFlowLayoutPanel.TabIndex = 2;
            // 
            // m_vNoToAllButton
            // 
            this.m_vNoToAllButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_vNoToAllButton.Location = new System.Drawing.Point(246, 3);
            this.m_vNoToAllButton.Name = "m_vNoToAllButton";
            this.m_vNoToAllButton.Size = new System.Drawing.Size(75, 23);
            this.m_vNoToAllButton.TabIndex = 3;
            this.m_vNoToAllButton.Text = "No to A&ll";
            this.m_vNoToAllButton.UseVisualStyleBackColor = true;
            this.m_vNoToAllButton.Click += new System.EventHandler(this.ProcessNoToAllButton_Click);
            // 
            // OracleBatchProcessingErrorDialog
            // 
            this.AcceptButton = this.m_vYesButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.m_vNoButton;
            this.ClientSize = new System.Drawing.Size(406, 111);
            this.Controls.Add(this.m_vFlowLayoutPanel);
            this.Controls.Add(this.m_vPictureBox);
            this.Controls.Add(this.m_vErrorMessage);
            this.Controls.Add(this.m_vProcessingErrorQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Name = "OracleBatchProcessingErrorDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Batch Processing Error...";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProcessHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_vPictureBox)).EndInit();
            this.m_vFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The values are distinct bits, so they can be ORed into the int passed to ShowMessageBox;
        /// for example Yes | No = 5 keeps only those two buttons.
        /// </summary>
        [Flags]
        public enum OracleBatchProcessingErrorDialogButtons
        {
            No = 1,
            NoToAll = 2,
            Yes = 4,
            YesToAll = 8
        };

        /// <summary>
        /// ShowMessageBox returns only No, NoToAll, Yes or YesToAll; it never returns Cancel.
        /// </summary>
        public enum OracleBatchProcessingErrorDialogResult
        {
            No = 0,
            NoToAll = 1,
            Yes = 2,
            YesToAll = 3,
            Cancel = 4,
        }

        /// <summary>
        /// A null caption or message becomes an empty string. This caption replaces the localized
        /// title set in the constructor.
        /// </summary>
        public static OracleBatchProcessingErrorDialogResult ShowMessageBox(string caption, string errorMessage,
            string questionMessage, int buttons)
        {
            OracleBatchProcessingErrorDialog dlg = new OracleBatchProcessingErrorDialog();

            dlg.Text = ((caption != null) ? caption : string.Empty);
            dlg.m_vErrorMessage.Text = ((errorMessage != null) ? errorMessage : string.Empty);
            dlg.m_vProcessingErrorQuestion.Text = ((questionMessage != null) ? questionMessage : string.Empty);
            // Removing the button from the flow panel, and not only hiding it, lets the remaining
            // buttons close the gap.
            if ((buttons & (int)OracleBatchProcessingErrorDialogButtons.NoToAll) == 0)
            {
                dlg.m_vNoToAllButton.Visible = false;
                dlg.m_vFlowLayoutPanel.Controls.Remove(dlg.m_vNoToAllButton);
            }
            if ((buttons & (int)OracleBatchProcessingErrorDialogButtons.No) == 0)
            {
                dlg.m_vNoButton.Visible = false;
                dlg.m_vFlowLayoutPanel.Controls.Remove(dlg.m_vNoButton);
            }
            if ((buttons & (int)OracleBatchProcessingErrorDialogButtons.YesToAll) == 0)
            {
                dlg.m_vYesToAllButton.Visible = false;
                dlg.m_vFlowLayoutPanel.Controls.Remove(dlg.m_vYesToAllButton);
            }
            if ((buttons & (int)OracleBatchProcessingErrorDialogButtons.Yes) == 0)
            {
                dlg.m_vYesButton.Visible = false;
                dlg.m_vFlowLayoutPanel.Controls.Remove(dlg.m_vYesButton);
            }

            // Layout runs first so the GrowAndShrink panel reports its new width before centring.
            // Two buttons give 162 (each 75 plus a margin of 3 on either side), so X = (Width -
            // 162) / 2.
            dlg.m_vFlowLayoutPanel.PerformLayout();
            dlg.m_vFlowLayoutPanel.Location = new System.Drawing.Point(
               (dlg.Width - dlg.m_vFlowLayoutPanel.Width) / 2,
               dlg.m_vFlowLayoutPanel.Location.Y);

            dlg.ShowDialog();
            // Any result other than Yes, including closing the window, falls to the No branch,
            // which gives NoToAll only if that button was clicked.
            if (dlg.DialogResult == DialogResult.Yes)
            {
                if (dlg.m_vYesToAll)
                {
                    return OracleBatchProcessingErrorDialogResult.YesToAll;
                }
                else
                {
                    return OracleBatchProcessingErrorDialogResult.Yes;
                }
            }
            else
            {
                if (dlg.m_vNoToAll)
                {
                    return OracleBatchProcessingErrorDialogResult.NoToAll;
                }
                else
                {
                    return OracleBatchProcessingErrorDialogResult.No;
                }
            }
        }

        /// <summary>
        /// The constructor is protected, so callers go through ShowMessageBox. The custom step must
        /// run second because it overwrites the designer texts.
        /// </summary>
        protected OracleBatchProcessingErrorDialog()
        {
            this.InitializeComponent();
            this.CustomInitializeComponent();
        }

        /// <summary>
        /// Replaces the designer captions with localized strings and sets the system warning icon.
        /// </summary>
        protected void CustomInitializeComponent()
        {
            this.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEProcessingError), "Batch");

            m_vYesButton.Text = OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionButtonCaptionYes);
            m_vYesToAllButton.Text = OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionButtonCaptionYesToAll);
            m_vNoButton.Text = OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionButtonCaptionNo);
            m_vNoToAllButton.Text = OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionButtonCaptionNoToAll);
            m_vPictureBox.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
        }

        private void ProcessNoButton_Click(object sender, System.EventArgs e)
        {
            // DialogResult is set before Close so that ShowMessageBox can read it after the modal
            // loop ends.
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            m_vNoToAll = false;
            this.Close();
        }

        private void ProcessNoToAllButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            m_vNoToAll = true;
            this.Close();
        }

        private void ProcessYesButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
            m_vYesToAll = false;
            this.Close();
        }

        private void ProcessYesToAllButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
            m_vYesToAll = true;
            this.Close();
        }

        /// <summary>
        /// Handles both F1 and the caption help button; setting Handled stops further help
        /// processing.
        /// </summary>
        private void ProcessHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.DisplayF1Help("Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Error_Dialog");
            hlpevent.Handled = true;
        }
    }
}
