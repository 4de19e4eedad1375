/*
 * Shows a modal dialog that asks for one line of text and hands it back only when the user accepts
 * it. ShowInputBox fills in the caption, the prompt label and the starting text, then calls
 * ShowDialog. When OK is pressed, the text box is validated, and its Validating handler rejects
 * any character returned by Path.GetInvalidFileNameChars. The dialog closes with DialogResult.OK
 * only if that check passes. AutoValidate is disabled, so the check runs only through the
 * ValidateChildren call in the OK handler, not when focus leaves the box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Dialog that prompts the user for a line of text.
    /// </summary>
    public class OracleInputBoxDialog : OracleUIVDialogBase
    {
        #region Public methods

        /// <summary>
        /// Returns the entered text, or null when the dialog closes by any route other than OK,
        /// such as Cancel, Escape or the title bar close box. Null arguments become empty strings,
        /// so a null caption leaves the title blank instead of showing the designer default.
        /// </summary>
        public static string ShowInputBox(
            string dialogName,
            string inputDescription,
            string inputInitialText
            )
        {
            OracleInputBoxDialog dlg = new OracleInputBoxDialog();

            dlg.m_vInputTextDescription.Text = (null != inputDescription) ? inputDescription : string.Empty;
            dlg.Text = (null != dialogName) ? dialogName : string.Empty;
            dlg.m_vInputText.Text = (null != inputInitialText) ? inputInitialText : string.Empty;
            
            string inputText = null;
            DialogResult dialogResult = dlg.ShowDialog();

            if (DialogResult.OK == dialogResult)
            {
                inputText = dlg.m_vInputText.Text;
            }

            return inputText;
        }

        #endregion

        #region Constructor and initialization methods

        protected OracleInputBoxDialog()
            : base()
        {
            // InitializeComponent must run first, because the localized button captions and the
            // tooltip registration both work on controls that exist only after it has created
            // them.
            InitializeComponent();
            CustomInitializeComponent();
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }

        protected void CustomInitializeComponent()
        {
            this.m_vCancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            this.m_vOkButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
        }

        private void ProcessOkButton_Click(object sender, EventArgs e)
        {
            // ValidateChildren raises Validating on the text box and returns false when
            // ProcessValidateScriptName sets e.Cancel, so the dialog stays open with the typed
            // text intact.
            if (ValidateChildren())
            {
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void ProcessCancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Rejects any text that contains a character invalid in file names. For example, "a/b"
        /// contains '/', which is in the invalid set, so a critical message box lists the printable
        /// invalid characters and validation is cancelled.
        /// </summary>
        private void ProcessValidateScriptName(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;

            string scriptName = textBox.Text;
            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
            if (null != scriptName && (scriptName.IndexOfAny(invalidChars) >= 0))
            {
                System.Text.StringBuilder invalidFileChars = new System.Text.StringBuilder();

                // Ask each invalid char for string retrieval. The invalid char may be control chars(0 - 31).
                foreach (char invalidChar in invalidChars)
                {
                    // Control characters are left out so the message lists only characters that
                    // can be displayed, though the test above still rejects them.
                    if (!char.IsControl(invalidChar))
                    {
                        invalidFileChars.Append(invalidChar);
                    }
                }

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEInputDBScript),
                                                              string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionUnsupportedScriptNameCharacters), invalidFileChars.ToString()),
                                                              0u,
                                                              OracleVSGMsgBoxBtns.Ok,
                                                              OracleVSGMsgBoxBtn.Ok,
                                                              OracleVSGMsgBoxIcon.Critical);
                e.Cancel = true;
                return;
            }

            e.Cancel = false;
        }

        private void ProcessHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DisplayF1Help("Oracle.ODT.VSDevTools.DDEX.Input_Dialog");
            // Marking the event handled stops the default help handling from also running after
            // the F1 topic is shown.
            hlpevent.Handled = true;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_vInputText = new System.Windows.Forms.TextBox();
			this.m_vOkButton = new System.Windows.Forms.Button();
			this.m_vCancelButton = new System.Windows.Forms.Button();
			this.m_vInputTextDescription = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_vInputText
			// 
			this.m_vInputText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_vInputText.Location = new System.Drawing.Point(13, 46);
			this.m_vInputText.Name = "m_vInputText";
			this.m_vInputText.Size = new System.Drawing.Size(283, 21);
			this.m_vInputText.TabIndex = 1;
			this.m_vInputText.Validating += new CancelEventHandler(ProcessValidateScriptName);
			// 
			// m_vOkButton
			// 
			this.m_vOkButton.Location = new System.Drawing.Point(71, 81);
			this.m_vOkButton.Name = "m_vOkButton";
			this.m_vOkButton.Size = new System.Drawing.Size(75, 23);
			this.m_vOkButton.TabIndex = 0;
			this.m_vOkButton.Text = "&Ok";
			this.m_vOkButton.UseVisualStyleBackColor = true;
			this.m_vOkButton.Click += new System.EventHandler(ProcessOkButton_Click);
			// 
			// m_vCancelButton
			// 
			this.m_vCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.m_vCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_vCancelButton.Location = new System.Drawing.Point(162, 81);
			this.m_vCancelButton.Name = "m_vCancelButton";
			this.m_vCancelButton.Size = new System.Drawing.Size(75, 23);
			this.m_vCancelButton.TabIndex = 1;
			this.m_vCancelButton.Text = "&Cancel";
			this.m_vCancelButton.UseVisualStyleBackColor = true;
			this.m_vCancelButton.Click += new System.EventHandler(ProcessCancelButton_Click);
			// 
			// m_vInputTextDescription
			// 
			this.m_vInputTextDescription.AutoEllipsis = true;
			this.m_vInputTextDescription.Location = new System.Drawing.Point(12, 9);
			this.m_vInputTextDescription.Name = "m_vInputTextDescription";
			this.m_vInputTextDescription.Size = new System.Drawing.Size(284, 34);
			this.m_vInputTextDescription.TabIndex = 0;
			this.m_vInputTextDescription.Text = "Enter text:";
			// 
			// OracleInputBoxDialog
			// 
			this.AcceptButton = this.m_vOkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.CancelButton = this.m_vCancelButton;
			this.ClientSize = new System.Drawing.Size(308, 116);
			this.Controls.Add(this.m_vCancelButton);
			this.Controls.Add(this.m_vOkButton);
			this.Controls.Add(this.m_vInputText);
			this.Controls.Add(this.m_vInputTextDescription);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Name = "OracleInputBoxDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Input text";
			this.TopMost = true;
			this.HelpRequested += new HelpEventHandler(ProcessHelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion

        #region Private Attributes

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox m_vInputText;
        private System.Windows.Forms.Button m_vOkButton;
        private System.Windows.Forms.Button m_vCancelButton;
        private System.Windows.Forms.Label m_vInputTextDescription;

        #endregion
    }
}
