/*
 * Replaces the standard message box with a fixed dialog that holds an icon, a read-only rich text
 * message, an optional "apply to all" checkbox and up to three buttons. Each Show method sets the
 * title, text and checkbox visibility on the same controls, may resize the layout, then calls
 * SetupButtons and SetupIcon before ShowDialog. SetupButtons gives each visible button a
 * DialogResult, so a click closes the modal dialog with that value. The caption strings come from
 * OracleSVCRes, and the checkbox state can be read afterwards through ApplyToAll.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
	/// <summary>
  /// UI message box.
	/// </summary>
	public class OracleUIVMsgBox : OracleUIVDialogBase
	{
    
		/// <summary>
		/// Designer container, disposed in Dispose when it is non-null.
		/// </summary>
		private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button button3;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.RichTextBox messageText;
    private System.Windows.Forms.CheckBox applyToAll;
    private System.Windows.Forms.PictureBox messageIcon;
    private System.Windows.Forms.Button button2;

    // ==== public

    /// <summary>
    /// Default constructor
    /// </summary>
    public OracleUIVMsgBox()
    {
      // Must run after InitializeComponent, because it overwrites the checkbox caption that the
      // designer set.
      InitializeComponent();
      InitializeFromResourceFile();
    }

    #region ShowMessageBox method set

    /// <summary>
    /// Shows UI message box.
    /// </summary>
    /// <param name="msgTitle">message dialog title</param>
    /// <param name="msgText">message text</param>
    /// <param name="msgIcon">message icon</param>
    /// <param name="msgBtns">message buttons</param>
    /// <param name="msgDefBtn">default button</param>
    /// <param name="applyToAllVisible">if true applyToAll checkbox is visible</param>
    /// <returns>dialog result</returns>
    public DialogResult ShowMessageBox(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns, MessageBoxDefaultButton msgDefBtn, bool applyToAllVisible)
    {
      // Callers read the checkbox result through ApplyToAll after the dialog closes.
      applyToAll.Visible = applyToAllVisible;
      this.Text = msgTitle;
      messageText.Text = msgText;
      SetupButtons(msgBtns, msgDefBtn);
      SetupIcon(msgIcon);
      return this.ShowDialog();
    }

    /// <summary>
    /// Shows large UI message box.
    /// </summary>
    /// <param name="msgTitle">message dialog title</param>
    /// <param name="msgText">message text</param>
    /// <param name="msgIcon">message icon</param>
    /// <param name="msgBtns">message buttons</param>
    /// <param name="msgDefBtn">default button</param>
    /// <param name="applyToAllVisible">if true applyToAll checkbox is visible</param>
    /// <param name="lines">number of lines</param>
    /// <returns>dialog result</returns>
    public DialogResult ShowLargeMessageBox(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns, MessageBoxDefaultButton msgDefBtn, bool applyToAllVisible, int lines)
    {
      applyToAll.Visible = applyToAllVisible;
      this.Text = msgTitle;
      messageText.Text = msgText;

      // Resize Region
      this.Height = lines * 30;
      // The text area grows 15 pixels per line while the form grows 30. For lines = 10: form
      // height 300, text height 150, checkbox Y = 12 + 150 + 5 = 167, buttons Y = 167 + 17 + 5 =
      // 189 with the designer checkbox height of 17.
      messageText.Height = (lines * 15);
      // Moves the controls below the text downward from the new text bottom, keeping a 5-pixel gap
      // after each one.
      applyToAll.Location = new System.Drawing.Point(applyToAll.Location.X, messageText.Location.Y + messageText.Height + 5);
      button1.Location = new System.Drawing.Point(button1.Location.X, applyToAll.Location.Y + applyToAll.Height + 5);
      button2.Location = new System.Drawing.Point(button2.Location.X, button1.Location.Y);
      button3.Location = new System.Drawing.Point(button3.Location.X, button2.Location.Y);

      SetupButtons(msgBtns, msgDefBtn);
      SetupIcon(msgIcon);
      return this.ShowDialog();
    }

    /// <summary>
    /// Shows message box without scrollbar and MsgBoxCheck.
    /// </summary>
    /// <param name="msgTitle">message dialog title</param>
    /// <param name="msgText">message text</param>
    /// <param name="msgIcon">message icon</param>
    /// <param name="msgBtns">message buttons</param>
    /// <param name="msgDefBtn">default button</param>
    /// <returns>dialog result</returns>
    public DialogResult ShowMessageBoxWithoutScrollbar(string msgTitle, string msgText, MessageBoxIcon msgIcon, MessageBoxButtons msgBtns, MessageBoxDefaultButton msgDefBtn)
    {
      // This variant never offers the checkbox, so it can be hidden and left out of the layout
      // below.
      applyToAll.Visible = false;
      this.Text = msgTitle;
      messageText.Text = msgText;
      // The text box is sized to fit its text, so no scrollbar is needed. The setting stays on
      // this instance for later calls.
      messageText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;

      // Get the height of the text box based on the client area width.
      int msgTextHeight = messageText.CreateGraphics().MeasureString(messageText.Text, messageText.Font, messageText.ClientSize.Width).ToSize().Height;

      // Get offsets for things that are after the text box.
      int yOffset = this.Height - messageText.Bottom;
      // Both offsets are taken before the resize, so the gaps from the designer layout survive it.
      // With the text bottom at 12 + 73 = 85 and the buttons at 113, yButton is 28.
      int yButton = button1.Top - messageText.Bottom;

      // Resize message text
      messageText.Height = msgTextHeight + 1;
      // Keeps the same margin below the text. For example, a measured height of 40 puts the text
      // bottom at 12 + 41 = 53 and the buttons at 53 + 28 = 81.
      this.Height = messageText.Bottom + yOffset;

      // Align controls after text box.
      button1.Top = messageText.Bottom + yButton;
      button2.Top = messageText.Bottom + yButton;
      button3.Top = messageText.Bottom + yButton;

      SetupButtons(msgBtns, msgDefBtn);
      SetupIcon(msgIcon);

      // Only this variant centers the dialog over its parent.
      this.StartPosition = FormStartPosition.CenterParent;
      return this.ShowDialog();
    }


    #endregion

    #region private component set

    /// <summary>
    /// Designer layout. From left to right the buttons sit at X 158, 239 and 320, so SetupButtons
    /// fills them from the right and button3 is always the rightmost one shown.
    /// </summary>
    private void InitializeComponent()
    {
      this.button2 = new System.Windows.Forms.Button();
      this.button3 = new System.Windows.Forms.Button();
      this.button1 = new System.Windows.Forms.Button();
      this.messageText = new System.Windows.Forms.RichTextBox();
      this.applyToAll = new System.Windows.Forms.CheckBox();
      this.messageIcon = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.messageIcon)).BeginInit();
      this.SuspendLayout();
      // 
      // button1
      // 
      this.button1.Location = new System.Drawing.Point(158, 113);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(75, 23);
      this.button1.TabIndex = 3;
      this.button1.Text = "Button1";
      this.button3.Click += new System.EventHandler(this.OnClickButton1);
      // 
      // button2
      // 
      this.button2.Location = new System.Drawing.Point(239, 113);
      this.button2.Name = "button2";
      this.button2.Size = new System.Drawing.Size(75, 23);
      this.button2.TabIndex = 5;
      this.button2.Text = "Button2";
      this.button3.Click += new System.EventHandler(this.OnClickButton2);
      // 
      // button3
      // 
      this.button3.Location = new System.Drawing.Point(320, 113);
      this.button3.Name = "button3";
      this.button3.Size = new System.Drawing.Size(75, 23);
      this.button3.TabIndex = 4;
      this.button3.Text = "Button3";
      this.button3.UseVisualStyleBackColor = true;
      this.button3.Click += new System.EventHandler(this.OnClickButton3);
      // 
      // messageText
      // 
      this.messageText.BackColor = System.Drawing.SystemColors.Control;
      this.messageText.Location = new System.Drawing.Point(75, 12);
      this.messageText.Multiline = true;
      this.messageText.Name = "messageText";
      this.messageText.Size = new System.Drawing.Size(316, 73);
      this.messageText.TabStop = false;
      this.messageText.Text = "This is the main message area of the Msg Box.\r\nIt supports multi-line text.";
      this.messageText.BorderStyle = BorderStyle.None;
      this.messageText.ReadOnly = true;
      // 
      // applyToAll
      // 
      this.applyToAll.AutoSize = true;
      this.applyToAll.Location = new System.Drawing.Point(75, 92);
      this.applyToAll.Name = "applyToAll";
      this.applyToAll.Size = new System.Drawing.Size(107, 17);
      this.applyToAll.TabIndex = 2;
      this.applyToAll.Text = "Apply to all items";
      this.applyToAll.UseVisualStyleBackColor = true;
      this.applyToAll.Visible = false;
      // 
      // messageIcon
      // 
      this.messageIcon.Location = new System.Drawing.Point(13, 13);
      this.messageIcon.Name = "messageIcon";
      this.messageIcon.Size = new System.Drawing.Size(60, 72);
      this.messageIcon.TabStop = false;
      // 
      // OracleUIVMsgBox
      // 
      this.ClientSize = new System.Drawing.Size(407, 148);
      this.Controls.Add(this.messageIcon);
      this.Controls.Add(this.applyToAll);
      this.Controls.Add(this.messageText);
      this.Controls.Add(this.button1);
      this.Controls.Add(this.button3);
      this.Controls.Add(this.button2);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = false;
      this.Name = "OracleUIVMsgBox";
      this.Text = "Msg Box Title";
      ((System.ComponentModel.ISupportInitialize)(this.messageIcon)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    // ==== protected

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if ( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    // ==== private

    private void InitializeFromResourceFile()
    {
      // Loads the localized caption through ApplyToAll's backing control, replacing the designer
      // text.
      applyToAll.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionApplyToAllItems);
    }

    private void OnClickButton1(object sender, System.EventArgs e)
    {

    }

    private void OnClickButton2(object sender, System.EventArgs e)
    {

    }

    private void OnClickButton3(object sender, System.EventArgs e)
    {

    }

    /// <summary>
    /// Setups buttons
    /// </summary>
    /// <param name="btns">message buttons</param>
    /// <param name="msgDefBtn">message default button</param>
    /// <returns></returns>
    private int SetupButtons(MessageBoxButtons btns, MessageBoxDefaultButton msgDefBtn)
    {
      // Set to the number of visible buttons: 1, 2 or 3.
      int ret = 0;
      // Holds the visible buttons from left to right, so a default-button position maps to an
      // index in this list.
      ArrayList al = new ArrayList(3);
      switch ( btns )
      {
        // Every case except the three-button ones hides button1, and OK shows only button3.
        case MessageBoxButtons.OK:
          ret = 1;
          button1.Visible = false;
          button2.Visible = false;
          button3.Visible = true;
          button3.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
          button3.DialogResult = System.Windows.Forms.DialogResult.OK;
          al.AddRange(new System.Windows.Forms.Button[] {this.button3});
          break;
        case MessageBoxButtons.RetryCancel: 
          ret = 2;
          button1.Visible = false;
          button2.Visible = true;
          button3.Visible = true;
          button2.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionRetry);
          button3.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
          button2.DialogResult = System.Windows.Forms.DialogResult.Retry;
          button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          al.AddRange(new System.Windows.Forms.Button[] {this.button2, this.button3});
          break;
        case MessageBoxButtons.OKCancel:
          ret = 2;
          button1.Visible = false;
          button2.Visible = true;
          button3.Visible = true;
          button2.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
          button3.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
          button2.DialogResult = System.Windows.Forms.DialogResult.OK;
          button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          al.AddRange(new System.Windows.Forms.Button[] {this.button2, this.button3});
          break;
        case MessageBoxButtons.YesNo:
          ret = 2;
          button1.Visible = false;
          button2.Visible = true;
          button3.Visible = true;
          button2.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionYes);
          button3.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionNo);
          button2.DialogResult = System.Windows.Forms.DialogResult.Yes;
          button3.DialogResult = System.Windows.Forms.DialogResult.No;
          al.AddRange(new System.Windows.Forms.Button[] {this.button2, this.button3});          
          break;
        case MessageBoxButtons.AbortRetryIgnore:
          ret = 3;
          button1.Visible = true;
          button2.Visible = true;
          button3.Visible = true;
          button1.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionAbort);
          button2.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionRetry);
          button3.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionIgnore);
          button1.DialogResult = System.Windows.Forms.DialogResult.Abort;
          button2.DialogResult = System.Windows.Forms.DialogResult.Retry;
          button3.DialogResult = System.Windows.Forms.DialogResult.Ignore;
          al.AddRange(new System.Windows.Forms.Button[] {this.button1, this.button2, this.button3});
          break;
        case MessageBoxButtons.YesNoCancel:
          ret = 3;
          button1.Visible = true;
          button2.Visible = true;
          button3.Visible = true;
          button1.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionYes);
          button2.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionNo);
          button3.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
          button1.DialogResult = System.Windows.Forms.DialogResult.Yes;
          button2.DialogResult = System.Windows.Forms.DialogResult.No;
          button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          al.AddRange(new System.Windows.Forms.Button[] {this.button1, this.button2, this.button3});
          break;
        // An unknown button set leaves al empty, so any default-button lookup below would index
        // past its Count.
        default:
          OracleSVCDbg.Assert(false);
          break;
      }
      // msgDefBtn must name a position among the visible buttons. For example, YesNo with Button2
      // picks al[1], which is button3 (No), while OK with Button2 has no al[1], and ArrayList
      // throws.
      System.Windows.Forms.Button b = null;
      switch( msgDefBtn )
      {
        case MessageBoxDefaultButton.Button1:
          b = (Button)al[0];
          break;
        case MessageBoxDefaultButton.Button2:
          b = (Button)al[1];
          break;
        case MessageBoxDefaultButton.Button3:
          b = (Button)al[2];
          break;
      }
      if ( b != null )
      {
        // Focuses the default button and makes Enter press it.
        this.ActiveControl = b;
        this.AcceptButton = b;
      }
      return ret;
    }

    /// <summary>
    /// Setups icon.
    /// </summary>
    /// <param name="msgIcon">message icon</param>
    private void SetupIcon(MessageBoxIcon msgIcon)
    {
      // MessageBoxIcon names that share a value (Error/Stop with Hand, Warning with Exclamation,
      // Information with Asterisk) land in the same case. Hand shows the system Error icon.
      switch( msgIcon )
      {
        // None leaves messageIcon.Image as it already was.
        case MessageBoxIcon.None:
          break;
        case MessageBoxIcon.Asterisk:      
          messageIcon.Image = System.Drawing.Bitmap.FromHicon(System.Drawing.SystemIcons.Asterisk.Handle);
          break;
        case MessageBoxIcon.Hand:
          messageIcon.Image = System.Drawing.Bitmap.FromHicon(System.Drawing.SystemIcons.Error.Handle);
          break;
        case MessageBoxIcon.Exclamation:
          messageIcon.Image = System.Drawing.Bitmap.FromHicon(System.Drawing.SystemIcons.Exclamation.Handle);
          break;
        case MessageBoxIcon.Question:
          messageIcon.Image = System.Drawing.Bitmap.FromHicon(System.Drawing.SystemIcons.Question.Handle);
          break;
        default:
          OracleSVCDbg.Assert(false);
          break;
      }
    }

    #region Properties

    /// <summary>
    /// Gets or sets Apply to all checkbox cheked state
    /// </summary>
    public bool ApplyToAll
    {
      // Reads and writes the checkbox directly, so the value reflects the user's choice once
      // ShowDialog returns.
      get {return applyToAll.Checked;}
      set {applyToAll.Checked = value;}
    }

    /// <summary>
    /// Gets or sets Apply to all checkbox text
    /// </summary>
    public string ApplyToAllText
    {
      get {return applyToAll.Text;}
      set {applyToAll.Text = value;}
    }
     
    #endregion

    #endregion
  }
}
