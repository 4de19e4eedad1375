/*
 * Shows a fixed-size dialog that asks the user for a single value while a SQL script runs.
 * Captions come from the resource file and the prompt line is cleared, so the caller sets
 * PromptMsg before showing the dialog and reads ParamValue afterwards. OK closes the dialog with
 * DialogResult.OK through the button's DialogResult setting. Cancel first asks the user to
 * confirm, then stops the script run through the database project services before closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// The SQL Command prompt UI for prompt the user input the required value while user requires debug the SQL Script.
  /// </summary>
  public class OracleUIVSQLParamInput : OracleUIVDialogBase
  {
    #region Designer Fields
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label m_variableValueLabel;
    private System.Windows.Forms.Label m_variableLabel;
    private System.Windows.Forms.TextBox m_variableValueTextBox;
    private System.Windows.Forms.Button m_cancelButton;
    private System.Windows.Forms.Button m_okButton;
    #endregion // Designer Fields

    #region Ctor
    public OracleUIVSQLParamInput()
    {
      InitializeComponent();

      // Must follow InitializeComponent, because the controls it sets captions on are created
      // there.
      InitializeFromResourceFile();
      // Blanks the resource caption set just before, so the prompt stays empty until the caller
      // assigns PromptMsg.
      this.m_variableLabel.Text = String.Empty;
    }
    #endregion // Ctor

    #region Designer Controls
    private void InitializeComponent()
    {
      this.m_variableLabel = new System.Windows.Forms.Label();
      this.m_variableValueTextBox = new System.Windows.Forms.TextBox();
      this.m_variableValueLabel = new System.Windows.Forms.Label();
      this.m_okButton = new System.Windows.Forms.Button();
      this.m_cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // m_variableLabel
      // 
      this.m_variableLabel.AutoSize = true;
      this.m_variableLabel.Location = new System.Drawing.Point(7, 9);
      this.m_variableLabel.Name = "m_variableLabel";
      this.m_variableLabel.Size = new System.Drawing.Size(154, 13);
      this.m_variableLabel.TabIndex = 2;
      this.m_variableLabel.Text = "Please enter value for Variable";
      // 
      // m_variableValueTextBox
      // 
      this.m_variableValueTextBox.Location = new System.Drawing.Point(50, 33);
      this.m_variableValueTextBox.Name = "m_variableValueTextBox";
      this.m_variableValueTextBox.Size = new System.Drawing.Size(254, 21);
      this.m_variableValueTextBox.TabIndex = 0;
      // 
      // m_variableValueLabel
      // 
      this.m_variableValueLabel.AutoSize = true;
      this.m_variableValueLabel.Location = new System.Drawing.Point(7, 36);
      this.m_variableValueLabel.Name = "m_variableValueLabel";
      this.m_variableValueLabel.Size = new System.Drawing.Size(37, 13);
      this.m_variableValueLabel.TabIndex = 1;
      this.m_variableValueLabel.Text = "Value:";
      // 
      // m_okButton
      // 
      this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_okButton.Location = new System.Drawing.Point(148, 60);
      this.m_okButton.Name = "m_okButton";
      this.m_okButton.Size = new System.Drawing.Size(75, 23);
      this.m_okButton.TabIndex = 3;
      this.m_okButton.Text = "&OK";
      // 
      // m_cancelButton
      // 
      this.m_cancelButton.Location = new System.Drawing.Point(229, 60);
      this.m_cancelButton.Name = "m_cancelButton";
      this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
      this.m_cancelButton.TabIndex = 4;
      this.m_cancelButton.Text = "&Cancel";
      this.m_cancelButton.UseVisualStyleBackColor = true;
      this.m_cancelButton.Click += new System.EventHandler(OnClickCancelButton);
      // 
      // OracleUIVSQLParamInput
      // 
      this.AcceptButton = this.m_okButton;
      this.ClientSize = new System.Drawing.Size(311, 88);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_okButton);
      this.Controls.Add(this.m_variableLabel);
      this.Controls.Add(this.m_variableValueLabel);
      this.Controls.Add(this.m_variableValueTextBox);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.Name = "OracleUIVSQLParamInput";
      this.Text = "SQL Script Parameter Input";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelpRequested);
      this.ResumeLayout(false);
      this.PerformLayout();
    } 

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion // Designer Controls

    #region Public Methods
    /// <summary>
    /// The read-only property for get the input value from UIClass.
    /// </summary>
    public string ParamValue
    {
      get
      {
        // Returns the text exactly as typed, or an empty string if nothing was entered; it is
        // meant to be read once the dialog has closed.
        return this.m_variableValueTextBox.Text;
      }
    }

    /// <summary>
    /// Get/Set the prompt msg to user for input
    /// </summary>
    public string PromptMsg
    {
      get 
      {
        return this.m_variableLabel.Text;
      }
      set
      {
        this.m_variableLabel.Text = value;
      }
    }
    #endregion // Public Methods

    #region Private Methods
    /// <summary>
    /// OnHelpRequested - shows the help.
    /// </summary> 
    private void OnHelpRequested(object sender, HelpEventArgs e)
    {
      try
      {
        DisplayF1Help("Oracle.ODT.VSDevTools.ORADBPROJ.FILENODE");
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        // Leaving Handled false passes the help request on to default processing when showing help
        // fails.
        e.Handled = false;
        return;
      }
      e.Handled = true;
    }

    /// <summary>
    /// Loads the captions from the resource file.
    /// </summary>
    private void InitializeFromResourceFile()
    {
      this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSqlParamInputDialog);
      this.m_variableLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionEnterValForVariable);
      this.m_variableValueLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionValue);
      this.m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      this.m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
    }

    /// <summary>
    /// CLick on cancel button will let the db prj service stop/cancel this current script running.
    /// </summary>
    private void OnClickCancelButton(object sender, EventArgs e)
    {
      // The cancel button sets no DialogResult, so this confirmation decides whether the dialog
      // closes at all.
      OracleVSGMsgBoxBtn msgBoxResult =
        OracleUILGlobal.VSGPkg.ShowMessageBox(
          OracleSVCRes.GetString(OracleRESStr.OracleExplorer),
          OracleSVCRes.GetString(OracleRESStr.MsgConfirmScriptRunCancel),
          0, OracleVSGMsgBoxBtns.YesNo,
          OracleVSGMsgBoxBtn.Yes,
          OracleVSGMsgBoxIcon.Query);

      // Answering No returns early and keeps the dialog open with the script run untouched.
      if (msgBoxResult == OracleVSGMsgBoxBtn.Yes)
      {
        OracleUILGlobal.VSGPkg.DBProjectServices.CancelScriptRun();
      }
      else return;

      // Runs only after the script run has been cancelled.
      this.Close();
    }
    #endregion // Private Methods
  }
}
