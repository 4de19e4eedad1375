/*
 * Shows a fixed-size dialog that collects an XML schema URL, a local or global scope and a file
 * name, and passes them to an OracleUILXMLSchemaDialog model. The constructor that takes the model
 * builds the controls, loads their captions from resources and fills the URL box from the model.
 * When the dialog closes with OK, the closing handler copies the inputs into the model and calls
 * CreateXMLSchema; if that returns false, the close is cancelled and the dialog stays open. The
 * Help button and F1 show the same help topic and log any failure instead of letting it escape.
 */
using System;
using System.Windows.Forms;
using Oracle.VsDevTools;
using System.ComponentModel;
using System.Drawing;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// A class to present XML schema registration UI.
  /// </summary>
  internal class OracleUIVXMLSchemaDialog : OracleUIVDialogBase
  {
    /// <summary>
    /// InitializeComponent gives this button DialogResult.OK and makes it the AcceptButton, so
    /// clicking it or pressing Enter closes the form with OK and runs Dialog_Closing.
    /// </summary>
    private Button m_okButton;
    private Button m_helpButton;
    private Button m_cancelButton;
    private Label m_schemaUrlLabel;
    private Label m_scopeLabel;
    private Label m_getFileNameLabel;
    private Label m_fileNameLabel;
    private TextBox m_schemaUrlTextBox;
    private RadioButton m_globalRadioButton;
    private RadioButton m_localRadioButton;
    private TextBox m_fileTextBox;
    private Button m_browseButton;
    /// <summary>
    /// Only the constructor that takes a model sets this; the parameterless designer constructor
    /// leaves it null.
    /// </summary>
    private OracleUILXMLSchemaDialog m_uilXmlSchemaDialog;
    

    // Required designer variable.
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Required for Visual Windows Form Designer support.
    /// </summary>
    internal OracleUIVXMLSchemaDialog()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Initializ the class.
    /// </summary>
    /// <param name="uilXmlSchemaDialog">uilXmlSchemaDialog.</param>
    internal OracleUIVXMLSchemaDialog(OracleUILXMLSchemaDialog uilXmlSchemaDialog)
    {
      m_uilXmlSchemaDialog = uilXmlSchemaDialog;
      InitializeComponent();
      // These names replace the designer names set inside InitializeComponent, so they must come
      // after that call.
      m_okButton.Name = "ok";
      m_helpButton.Name = "help";
      m_cancelButton.Name = "cancel";
      // InitializeComponent must run first because this sets Text on the controls it creates.
      InitializeFromResourceFile();
      // The local radio button is already checked by InitializeComponent, so only the URL needs to
      // come from the model.
      m_schemaUrlTextBox.Text = uilXmlSchemaDialog.SchemaURL;
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
      
    }

    /// <summary>
    /// Initialize from resource file
    /// </summary>
    private void InitializeFromResourceFile()
    {
      Icon = GetIconFromResource();
      m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
      m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      // This replaces the "&Browse..." text that InitializeComponent sets.
      m_browseButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionBrowse);
      m_schemaUrlLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSchemaUrl);
      m_scopeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionScope);
      m_getFileNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionGetFileName);
      m_globalRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionGlobalXmlSchema);
      m_fileNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionFileName);
      m_localRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionLocalXmlSchema);
      this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewXMLSchema);
     
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">disposing</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// InitializeComponent
    /// </summary>
    private void InitializeComponent()
    {
      this.m_okButton = new System.Windows.Forms.Button();
      this.m_helpButton = new System.Windows.Forms.Button();
      this.m_cancelButton = new System.Windows.Forms.Button();
      this.m_schemaUrlLabel = new System.Windows.Forms.Label();
      this.m_scopeLabel = new System.Windows.Forms.Label();
      this.m_getFileNameLabel = new System.Windows.Forms.Label();
      this.m_fileNameLabel = new System.Windows.Forms.Label();
      this.m_schemaUrlTextBox = new System.Windows.Forms.TextBox();
      this.m_globalRadioButton = new System.Windows.Forms.RadioButton();
      this.m_localRadioButton = new System.Windows.Forms.RadioButton();
      this.m_fileTextBox = new System.Windows.Forms.TextBox();
      this.m_browseButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // m_okButton
      // 
      this.m_okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_okButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_okButton.Location = new System.Drawing.Point(189, 143);
      this.m_okButton.Name = "m_okButton";
      this.m_okButton.Size = new System.Drawing.Size(75, 25);
      this.m_okButton.TabIndex = 45;
      // 
      // m_helpButton
      // 
      this.m_helpButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.m_helpButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_helpButton.Location = new System.Drawing.Point(351, 143);
      this.m_helpButton.Name = "m_helpButton";
      this.m_helpButton.Size = new System.Drawing.Size(75, 25);
      this.m_helpButton.TabIndex = 55;
      this.m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
      // 
      // m_cancelButton
      // 
      this.m_cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_cancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_cancelButton.Location = new System.Drawing.Point(270, 143);
      this.m_cancelButton.Name = "m_cancelButton";
      this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
      this.m_cancelButton.TabIndex = 50;
      // 
      // m_schemaUrlLabel
      // 
      this.m_schemaUrlLabel.AutoSize = true;
      this.m_schemaUrlLabel.Location = new System.Drawing.Point(12, 24);
      this.m_schemaUrlLabel.Name = "m_schemaUrlLabel";
      this.m_schemaUrlLabel.Size = new System.Drawing.Size(0, 17);
      this.m_schemaUrlLabel.TabIndex = 0;
      this.m_schemaUrlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_scopeLabel
      // 
      this.m_scopeLabel.AutoSize = true;
      this.m_scopeLabel.Location = new System.Drawing.Point(12, 48);
      this.m_scopeLabel.Name = "m_scopeLabel";
      this.m_scopeLabel.Size = new System.Drawing.Size(0, 17);
      this.m_scopeLabel.TabIndex = 10;
      this.m_scopeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_getFileNameLabel
      // 
      this.m_getFileNameLabel.AutoSize = true;
      this.m_getFileNameLabel.Location = new System.Drawing.Point(12, 72);
      this.m_getFileNameLabel.Name = "m_getFileNameLabel";
      this.m_getFileNameLabel.Size = new System.Drawing.Size(0, 17);
      this.m_getFileNameLabel.TabIndex = 25;
      this.m_getFileNameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // m_fileNameLabel
      // 
      this.m_fileNameLabel.AutoSize = true;
      this.m_fileNameLabel.Location = new System.Drawing.Point(12, 96);
      this.m_fileNameLabel.Name = "m_fileNameLabel";
      this.m_fileNameLabel.Size = new System.Drawing.Size(0, 17);
      this.m_fileNameLabel.TabIndex = 30;
      this.m_fileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_schemaUrlTextBox
      // 
      this.m_schemaUrlTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_schemaUrlTextBox.Location = new System.Drawing.Point(121, 24);
      this.m_schemaUrlTextBox.Name = "m_schemaUrlTextBox";
      this.m_schemaUrlTextBox.Size = new System.Drawing.Size(299, 21);
      this.m_schemaUrlTextBox.TabIndex = 5;
      this.m_schemaUrlTextBox.Text = "";
      // 
      // m_globalRadioButton
      // 
      this.m_globalRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_globalRadioButton.Location = new System.Drawing.Point(216, 48);
      this.m_globalRadioButton.Name = "m_globalRadioButton";
      this.m_globalRadioButton.TabIndex = 20;
      // 
      // m_localRadioButton
      // 
      this.m_localRadioButton.Checked = true;
      this.m_localRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_localRadioButton.Location = new System.Drawing.Point(84, 48);
      this.m_localRadioButton.Name = "m_localRadioButton";
      this.m_localRadioButton.TabIndex = 15;
      this.m_localRadioButton.TabStop = true;
      // 
      // m_fileTextBox
      // 
      this.m_fileTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_fileTextBox.Location = new System.Drawing.Point(121, 96);
      this.m_fileTextBox.Name = "m_fileTextBox";
      this.m_fileTextBox.Size = new System.Drawing.Size(203, 21);
      this.m_fileTextBox.TabIndex = 35;
      this.m_fileTextBox.Text = "";
      // 
      // m_browseButton
      // 
      this.m_browseButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.m_browseButton.Location = new System.Drawing.Point(348, 94);
      this.m_browseButton.Name = "m_browseButton";
      this.m_browseButton.Size = new System.Drawing.Size(75, 25);
      this.m_browseButton.TabIndex = 40;
      this.m_browseButton.Text = "&Browse...";
      this.m_browseButton.Click += new System.EventHandler(this.OnBrowseButton_Click);
      // 
      // OracleUIVXMLSchemaDialog
      // 
      this.AcceptButton = this.m_okButton;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
      this.CancelButton = this.m_cancelButton;
      this.ClientSize = new System.Drawing.Size(436, 177);
      this.Controls.Add(this.m_getFileNameLabel);
      this.Controls.Add(this.m_schemaUrlTextBox);
      this.Controls.Add(this.m_fileTextBox);
      this.Controls.Add(this.m_fileNameLabel);
      this.Controls.Add(this.m_scopeLabel);
      this.Controls.Add(this.m_schemaUrlLabel);
      this.Controls.Add(this.m_okButton);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_helpButton);
      this.Controls.Add(this.m_localRadioButton);
      this.Controls.Add(this.m_globalRadioButton);
      this.Controls.Add(this.m_browseButton);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "OracleUIVXMLSchemaDialog";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.Dialog_Closing);
      this.HelpRequested += new HelpEventHandler(this.OnHelpRequested);
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Browse for a file.
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    private void OnBrowseButton_Click(object sender, System.EventArgs e)
    {
      OracleUILGlobal uilGlobal = OracleUILGlobal.VSGPkg;
      // The filter is a series of display text and pattern pairs, each ending in a null character:
      // one pair for *.xsd and one for *.* files.
      string file = uilGlobal.GetOpenFileNameViaDlg(this.Handle, OracleSVCRes.GetString(OracleRESStr.MsgSelectXMLSchema),
        string.Format("{0} (*.xsd)\0*.xsd\0{1} (*.*)\0*.*\0",
        OracleSVCRes.GetString(OracleRESStr.MsgXmlSchema), OracleSVCRes.GetString(OracleRESStr.MsgAllFiles)), 0);
      // On null, the text box and the model keep their earlier value. On OK, the closing handler
      // also copies the text box, including typed text, into the model.
      if (file != null)
      {
        m_fileTextBox.Text = file;
        m_uilXmlSchemaDialog.FileName = file;
      }
    }

    /// <summary>
    /// This method is called when this dialog is being closed.
    /// </summary>
    ///<param name="sender">sender</param>
    ///<param name="e">e</param>
    private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The OK button sets OK here; closing by any other path gives another result and goes to the
      // else branch.
      if (DialogResult == DialogResult.OK)
      {
        m_uilXmlSchemaDialog.SchemaURL = m_schemaUrlTextBox.Text;
        m_uilXmlSchemaDialog.FileName = m_fileTextBox.Text;
        // The two radio buttons are exclusive, so an unchecked local button means global scope was
        // chosen.
        m_uilXmlSchemaDialog.IsLocalXmlSchema = m_localRadioButton.Checked;
        // If CreateXMLSchema returns false, the close is cancelled so the user can correct the
        // input; if it returns true, the dialog closes.
        e.Cancel = !m_uilXmlSchemaDialog.CreateXMLSchema();
      }
      else
      {
        // Cancel, Escape or the window close button lets the dialog close without writing anything
        // to the model.
        e.Cancel = false;
      }
    }

    /// <summary>
    /// Display help when Help button on this this dialog is clicked.
    /// </summary>
    ///<param name="sender">sender</param>
    ///<param name="e">e</param>
    private void OnHelpButton_Click(object sender, System.EventArgs e)
    {
      try
      {
        DisplayF1Help(@"Oracle.ODT.VSDevTools.XML_Schema_Designer");
      }
      catch (Exception exc)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVXMLSchemaDialog.OnHelpButton_Click", "Exception when displaying help by clicking Help Button from XML Schema dialog", 0, exc);
      }
    }

    /// <summary>
    /// Display help when F1 key is pressed on this dialog.
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">e</param>
    private void OnHelpRequested(object sender, HelpEventArgs e)
    {
      try
      {
        DisplayF1Help(@"Oracle.ODT.VSDevTools.XML_Schema_Designer");
      }
      catch (Exception exc)
      {
        OracleSVCDbg.WriteLine(exc);
        // The request is marked unhandled, so the framework may pass it on to its default
        // handling.
        e.Handled = false;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVXMLSchemaDialog.OnHelpRequested", "Exception when displaying F1 help for XML Schema dialog", 0, exc);
        return;
      }
      // This line is reached only when the help was shown without an exception.
      e.Handled = true;
    }

    /// <summary>
    /// Load the icon from resource file
    /// </summary>
    /// <returns>icon</returns>
    private Icon GetIconFromResource()
    {
      // InitializeFromResourceFile uses this as the form's icon.
      return OracleSVCRes.GetIcon(OracleRESBmp.NewXMLSchemaDialog);
    }
  }
}
