/*
 * Shows a modal prompt that asks for one line of text and returns it, or null when the user does
 * not confirm. ShowInputBox builds the dialog, fills the caption, description and initial text,
 * and reads the text box only after ShowDialog returns OK. The OK handler runs validation
 * explicitly. The validator rejects text that contains a character not allowed in a file name,
 * keeps the dialog open, and lists the printable forbidden characters.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace Oracle.VsDevTools.DDEX2
{
  public class OracleInputBoxDialog : OracleUIVDialogBase
  {
    private IContainer components = null;
    private TextBox     m_vInputText;
    private Button      m_vOkButton;
    private Button      m_vCancelButton;
    private Label       m_vInputTextDescription;

    #region "Protected Methods"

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
      this.m_vCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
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

    #region "Public Methods"
    public static String ShowInputBox(String dialogName, String inputDescription, String inputInitialText)
    {
      OracleInputBoxDialog vOracleInputBox = new OracleInputBoxDialog();
      // Null arguments become empty strings, so the form never shows a null caption or text.
      vOracleInputBox.m_vInputTextDescription.Text = (inputDescription != null) ? (inputDescription) : (string.Empty);
      vOracleInputBox.Text = (dialogName != null) ? (dialogName) : (string.Empty);
      vOracleInputBox.m_vInputText.Text = (inputInitialText != null) ? (inputInitialText) : (string.Empty);
      
      String vResult = null;
      // Blocks until the form closes. Cancel, Esc and the title bar close button all give a result
      // other than OK, so the method returns null for them.
      DialogResult vDLGResult = vOracleInputBox.ShowDialog();
      if (vDLGResult == DialogResult.OK)
      {
        vResult = vOracleInputBox.m_vInputText.Text;
      }

      return (vResult);
    }
    #endregion
    
    #region "Constructor and Destructor"

    /// <summary>
    /// Protected, so callers go through ShowInputBox. The controls must exist before their captions
    /// are replaced from resources and before tooltips are registered for them.
    /// </summary>
    protected OracleInputBoxDialog()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      CustomInitializeComponent();
      
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }

    #endregion

    #region "Private and Protected Methods"
    
    #region "Internal Utility Methods"
    protected void CustomInitializeComponent()
    {
      m_vCancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      m_vOkButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
    }

    #endregion

    #region "Internal Event Handling Methods"
    private void ProcessOkButton_Click(object sender, EventArgs e)
    {
      // The form sets AutoValidate to Disable, so focus changes do not run the Validating handler;
      // this call is what triggers it. If validation cancels, the dialog stays open and the text
      // is kept.
      if (this.ValidateChildren() == true)
      {
        DialogResult = DialogResult.OK;
        Close();
      }
    }
    private void ProcessCancelButton_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    private void ProcessValidateScriptName(object sender, CancelEventArgs e)
    {
      TextBox vInputText = sender as TextBox;
      String vInputTextValue = vInputText.Text;
      
      char[] vInvalidFileNameCharacters = Path.GetInvalidFileNameChars();
      
      // Example: the text "a/b" contains '/', which Path.GetInvalidFileNameChars returns on
      // Windows, so IndexOfAny gives 1 and the input is rejected. Empty text passes.
      if ((vInputTextValue != null) && (vInputTextValue.IndexOfAny(vInvalidFileNameCharacters) >= 0))
      {
        StringBuilder vSB = new StringBuilder();        
        foreach (char vInValidChar in vInvalidFileNameCharacters)
        {
          // Do not display the control characters as it will render badly on both IE and dialogs.
          if (Char.IsControl(vInValidChar))
          {
            continue;
          }
          
          vSB.Append(vInValidChar);
        }
        
        OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEInputDBScript),
          String.Format(OracleSVCRes.GetString(OracleRESStr.MsgSEMultipleSelectionUnsupportedScriptNameCharacters), vSB.ToString()),
          0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
        
        // Cancelling makes ValidateChildren return false, so the OK handler does not close the
        // dialog.
        e.Cancel = true;
        
        return;
      }
      
      e.Cancel = false;
    }

    private void ProcessHelpRequested(object sender, HelpEventArgs hlpevent)
    {
      DisplayF1Help("Oracle.ODT.VSDevTools.DDEX.Input_Dialog");
      // Marks the request handled so it goes no further.
      hlpevent.Handled = true;
    }

    #endregion
    #endregion
  }
}
