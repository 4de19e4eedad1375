/*
 * Shows a modal text-input box and returns what the user typed, or null when the dialog is not
 * accepted. ShowInputBox creates the dialog, fills in its caption, prompt and initial text, and
 * runs it with ShowDialog. Pressing OK (or Enter, since OK is the accept button) runs validation
 * on the text box, which rejects any character listed by Path.GetInvalidFileNameChars; the dialog
 * closes with DialogResult.OK only when that check passes. Automatic validation is switched off,
 * so the check runs on OK, not when focus leaves the box.
 */
using Microsoft.VisualStudio.Shell;
using Oracle.VsDevTools.DDEX2;
using System;
using System.Windows.Forms;

namespace Oracle.VsDevTools.DDEX2
{
    public class OracleInputBoxDialog : OracleUIVDialogBase
    {
		#region private members
        /// <summary>
        /// InitializeComponent never assigns this, so Dispose has to check it for null before
        /// disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox m_vInputText;
        private System.Windows.Forms.Button m_vOkButton;
        private System.Windows.Forms.Button m_vCancelButton;
        private System.Windows.Forms.Label m_vInputTextDescription;
		#endregion
		#region Dispose

        //Overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
                components.Dispose();

            base.Dispose(disposing);
        }
		#endregion
        #region Designer generated code
        //Required by the Windows Form Designer
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent() {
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
			this.m_vInputText.Validating += new System.ComponentModel.CancelEventHandler(this.ProcessValidateScriptName);
			// 
			// m_vOkButton
			// 
			this.m_vOkButton.Location = new System.Drawing.Point(71, 81);
			this.m_vOkButton.Name = "m_vOkButton";
			this.m_vOkButton.Size = new System.Drawing.Size(75, 23);
			this.m_vOkButton.TabIndex = 0;
			this.m_vOkButton.Text = "&Ok";
			this.m_vOkButton.UseVisualStyleBackColor = true;
			this.m_vOkButton.Click += new System.EventHandler(this.ProcessOkButton_Click);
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
			this.m_vCancelButton.Click += new System.EventHandler(this.ProcessCancelButton_Click);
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
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProcessHelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion
        #region Constructors
        /// <summary>
        /// Display the dialog and return the entered text
        /// </summary>
        public static string ShowInputBox(string dialogName, string inputDescription, string inputInitialText) {

            OracleInputBoxDialog dialog = new OracleInputBoxDialog();

            // initialize
            dialog.m_vInputTextDescription.Text = (inputDescription != null) ? inputDescription : string.Empty;
            // Null arguments become empty strings, so the caption, prompt and initial text are
            // never null; e.g. ShowInputBox(null, "Name:", null) shows an untitled dialog with an
            // empty box.
            dialog.Text = (dialogName != null) ? dialogName : string.Empty;
            dialog.m_vInputText.Text = (inputInitialText != null) ? inputInitialText : string.Empty;

            // results
            string inputText = null;

            // execute
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();

            // check for ok
            if (result == System.Windows.Forms.DialogResult.OK) {
                // Only an OK result returns the text, which may be empty; Cancel, Escape or
                // closing the window leaves inputText null, so callers can tell an empty entry
                // from a cancelled one.
                inputText = dialog.m_vInputText.Text;
            }

            return inputText;
        }

        /// <summary>
        /// Protected, so code outside the class and its subclasses gets an instance only through
        /// ShowInputBox. CustomInitializeComponent has to run after InitializeComponent because it
        /// replaces the button captions set there, and tooltips are registered last so they see the
        /// final controls.
        /// </summary>
        protected OracleInputBoxDialog()
			: base() {


			// initialize gui components
			InitializeComponent();

			// initialize custom components
			CustomInitializeComponent();

			// turn on button and menu item tooltips.
			OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
		}
		protected void CustomInitializeComponent() {
            this.m_vCancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
            this.m_vOkButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);

        }
        #endregion
        #region Eventhandlers
        /// <summary>
        /// Handler when the Ok button is clicked.
        /// </summary>
        private void ProcessOkButton_Click(Object sender, EventArgs e)
        {
            // ValidateChildren raises Validating on the text box even though AutoValidate is
            // disabled; if ProcessValidateScriptName cancels, it returns false and the dialog
            // stays open with the text intact.
            if (ValidateChildren())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
	    /// <summary>
		/// Handler when the Cancel button is clicked.
		/// </summary>
		private void ProcessCancelButton_Click(Object sender, EventArgs e) {
			// auto close
			DialogResult = DialogResult.Cancel;
			Close();
		}

        /// <summary>
        /// Validates the script name for invalid file name chars.
        /// </summary>
        private void ProcessValidateScriptName(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // sender is the text box this handler is attached to in InitializeComponent.
            System.Windows.Forms.TextBox txtBox = sender as System.Windows.Forms.TextBox;
            string scriptName = txtBox.Text;
            char[] invalidNameChars = System.IO.Path.GetInvalidFileNameChars();

            if (scriptName != null && scriptName.IndexOfAny(invalidNameChars) >= 0)
            {
                // Because invalid chars are not correctly rendered in the message box list, we compose a string and show only that.
                System.Text.StringBuilder displayInvalidChars = new System.Text.StringBuilder();
                foreach (char invalidChar in invalidNameChars)
                {
                    // Control characters are dropped only from the list shown to the user; the
                    // IndexOfAny test above still rejects them.
                    if (!Char.IsControl(invalidChar))
                    {
                        displayInvalidChars.Append(invalidChar);
                    }
                }

                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEInputDBScript), string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionUnsupportedScriptNameCharacters), displayInvalidChars.ToString()), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                // Cancelling makes ValidateChildren return false, which keeps the dialog open.
                e.Cancel = true;
                return;
            }

            e.Cancel = false;
        }

		/// <summary>
		/// Displays F1 help for dialog
		/// </summary>
		private void ProcessHelpRequested(Object sender, HelpEventArgs hlpevent) {

            DisplayF1Help("Oracle.ODT.VSDevTools.DDEX.Input_Dialog");
            // Marking the event handled stops it from being passed on to the parent window's help
            // handling.
            hlpevent.Handled = true;
        }
        #endregion
    }
}
