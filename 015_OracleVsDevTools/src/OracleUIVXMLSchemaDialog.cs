/*
 * A modal dialog that collects an XML schema URL, a local or global scope, a schema file and a
 * binary-registration flag, and hands them to an OracleUILXMLSchemaDialog that does the actual
 * work. The values are copied to that object at two points. On OK, the Closing handler copies
 * them, and a false result from CreateXMLSchema keeps the dialog open. On Preview SQL, they are
 * copied before the SQL preview is shown. The URL box is checked when it loses focus: blank input
 * raises a warning, if prompting is allowed, and the edit is undone. Captions are loaded from
 * resources and replace the designer text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
    internal class OracleUIVXMLSchemaDialog : OracleUIVDialogBase
	{
		private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_helpButton;
		private System.Windows.Forms.Button m_cancelButton;
		private System.Windows.Forms.Label m_schemaUrlLabel;
        private System.Windows.Forms.Label m_scopeLabel;
		private System.Windows.Forms.Label m_getFileNameLabel;
		private System.Windows.Forms.Label m_fileNameLabel;
		private System.Windows.Forms.TextBox m_schemaUrlTextBox;
        private System.Windows.Forms.RadioButton m_globalRadioButton;
        private System.Windows.Forms.RadioButton m_localRadioButton;
		private System.Windows.Forms.TextBox m_fileTextBox;
		private System.Windows.Forms.Button m_browseButton;

        /// <summary>
        /// Set only by the second constructor; the Browse, Preview SQL and OK handlers all
        /// dereference it.
        /// </summary>
        private OracleUILXMLSchemaDialog m_uilXmlSchemaDialog;
        private System.Windows.Forms.CheckBox m_chkRegisterBinary;
        private System.Windows.Forms.Button m_previewSqlButton;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Only builds the controls: no resource captions, no URL prefill and no validation hook.
        /// </summary>
        internal OracleUIVXMLSchemaDialog() : base() 
        {
            InitializeComponent();
        }

        internal OracleUIVXMLSchemaDialog(OracleUILXMLSchemaDialog uilXmlSchemaDialog)
        {
            m_uilXmlSchemaDialog = uilXmlSchemaDialog;

            InitializeComponent();

			m_okButton.Name = "ok";
			m_helpButton.Name = "help";
			m_cancelButton.Name = "cancel";

			// Must run after InitializeComponent, because it sets text on controls created there.
			InitializeFromResourceFile();

            m_schemaUrlTextBox.Text = uilXmlSchemaDialog.SchemaURL;

            // Hooked after the prefill, so setting the initial text does not trigger validation;
            // Validating fires when focus leaves the box.
            this.m_schemaUrlTextBox.Validating += new System.ComponentModel.CancelEventHandler(SchemaUrlTextBox_Validating);

            // Register all controls for the tool tips
            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
        }

        private void InitializeFromResourceFile()
        {
            Icon = GetIconFromResource();

            m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
			m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
			m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
			m_browseButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionBrowse);

			m_schemaUrlLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSchemaUrl);
			m_scopeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionScope);
			m_getFileNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionGetFileName);
			m_globalRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionGlobalXmlSchema);
			m_fileNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionFileName);
			m_localRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionLocalXmlSchema);
			m_chkRegisterBinary.Text = OracleSVCRes.GetString(OracleRESStr.lblUseForBinXmlStorage);
			// The resource caption gets " >>" appended, so a caption of X displays as "X >>".
			m_previewSqlButton.Text = String.Format("{0} >>", OracleSVCRes.GetString(OracleRESStr.ButtonCaptionPreviewSql));
   
            Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewXMLSchema);
        }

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

		#region Windows Form Designer generated code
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
			this.m_chkRegisterBinary = new System.Windows.Forms.CheckBox();
			this.m_previewSqlButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_okButton
			// 
			this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_okButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_okButton.Location = new System.Drawing.Point(208, 195);
			this.m_okButton.Name = "m_okButton";
			this.m_okButton.Size = new System.Drawing.Size(75, 25);
			this.m_okButton.TabIndex = 45;
			// 
			// m_helpButton
			// 
			this.m_helpButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.m_helpButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_helpButton.Location = new System.Drawing.Point(370, 195);
			this.m_helpButton.Name = "m_helpButton";
			this.m_helpButton.Size = new System.Drawing.Size(75, 25);
			this.m_helpButton.TabIndex = 55;
			this.m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
			// 
			// m_cancelButton
			// 
			this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_cancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_cancelButton.Location = new System.Drawing.Point(289, 195);
			this.m_cancelButton.Name = "m_cancelButton";
			this.m_cancelButton.Size = new System.Drawing.Size(75, 25);
			this.m_cancelButton.TabIndex = 50;
			// 
			// m_schemaUrlLabel
			// 
			this.m_schemaUrlLabel.AutoSize = true;
			this.m_schemaUrlLabel.Location = new System.Drawing.Point(12, 13);
			this.m_schemaUrlLabel.Name = "m_schemaUrlLabel";
			this.m_schemaUrlLabel.Size = new System.Drawing.Size(70, 13);
			this.m_schemaUrlLabel.TabIndex = 0;
			this.m_schemaUrlLabel.Text = "Schema URL:";
			this.m_schemaUrlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_scopeLabel
			// 
			this.m_scopeLabel.AutoSize = true;
			this.m_scopeLabel.Location = new System.Drawing.Point(12, 39);
			this.m_scopeLabel.Name = "m_scopeLabel";
			this.m_scopeLabel.Size = new System.Drawing.Size(40, 13);
			this.m_scopeLabel.TabIndex = 10;
			this.m_scopeLabel.Text = "Scope:";
			this.m_scopeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_getFileNameLabel
			// 
			this.m_getFileNameLabel.AutoSize = true;
			this.m_getFileNameLabel.Location = new System.Drawing.Point(12, 65);
			this.m_getFileNameLabel.Name = "m_getFileNameLabel";
			this.m_getFileNameLabel.Size = new System.Drawing.Size(232, 13);
			this.m_getFileNameLabel.TabIndex = 25;
			this.m_getFileNameLabel.Text = "Specify the file that contains the Schema Text:";
			this.m_getFileNameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// m_fileNameLabel
			// 
			this.m_fileNameLabel.AutoSize = true;
			this.m_fileNameLabel.Location = new System.Drawing.Point(12, 91);
			this.m_fileNameLabel.Name = "m_fileNameLabel";
			this.m_fileNameLabel.Size = new System.Drawing.Size(23, 13);
			this.m_fileNameLabel.TabIndex = 30;
			this.m_fileNameLabel.Text = "File";
			this.m_fileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_schemaUrlTextBox
			// 
			this.m_schemaUrlTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_schemaUrlTextBox.Location = new System.Drawing.Point(121, 13);
			this.m_schemaUrlTextBox.Name = "m_schemaUrlTextBox";
			this.m_schemaUrlTextBox.Size = new System.Drawing.Size(321, 21);
			this.m_schemaUrlTextBox.TabIndex = 5;
			// 
			// m_globalRadioButton
			// 
			this.m_globalRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_globalRadioButton.Location = new System.Drawing.Point(216, 39);
			this.m_globalRadioButton.Name = "m_globalRadioButton";
			this.m_globalRadioButton.Size = new System.Drawing.Size(104, 24);
			this.m_globalRadioButton.TabIndex = 20;
			// 
			// m_localRadioButton
			// 
			this.m_localRadioButton.Checked = true;
			this.m_localRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_localRadioButton.Location = new System.Drawing.Point(84, 39);
			this.m_localRadioButton.Name = "m_localRadioButton";
			this.m_localRadioButton.Size = new System.Drawing.Size(104, 24);
			this.m_localRadioButton.TabIndex = 15;
			this.m_localRadioButton.TabStop = true;
			// 
			// m_fileTextBox
			// 
			this.m_fileTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_fileTextBox.Location = new System.Drawing.Point(121, 91);
			this.m_fileTextBox.Name = "m_fileTextBox";
			this.m_fileTextBox.Size = new System.Drawing.Size(242, 21);
			this.m_fileTextBox.TabIndex = 35;
			// 
			// m_browseButton
			// 
			this.m_browseButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_browseButton.Location = new System.Drawing.Point(370, 88);
			this.m_browseButton.Name = "m_browseButton";
			this.m_browseButton.Size = new System.Drawing.Size(75, 25);
			this.m_browseButton.TabIndex = 40;
			this.m_browseButton.Text = "&Browse...";
			this.m_browseButton.Click += new System.EventHandler(this.OnBrowseButton_Click);
			// 
			// m_chkRegisterBinary
			// 
			this.m_chkRegisterBinary.AutoSize = true;
			this.m_chkRegisterBinary.Location = new System.Drawing.Point(15, 117);
			this.m_chkRegisterBinary.Name = "m_chkRegisterBinary";
			this.m_chkRegisterBinary.Size = new System.Drawing.Size(137, 17);
			this.m_chkRegisterBinary.TabIndex = 41;
			this.m_chkRegisterBinary.Text = "Register for Binary Use";
			this.m_chkRegisterBinary.UseVisualStyleBackColor = true;
			// 
			// m_previewSqlButton
			// 
			this.m_previewSqlButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_previewSqlButton.Location = new System.Drawing.Point(12, 156);
			this.m_previewSqlButton.Name = "m_previewSqlButton";
			this.m_previewSqlButton.Size = new System.Drawing.Size(168, 25);
			this.m_previewSqlButton.TabIndex = 42;
			this.m_previewSqlButton.Text = "Preview &SQL >>";
			this.m_previewSqlButton.Click += new System.EventHandler(this.OnPreviewSqlButton_Click);
			// 
			// OracleUIVXMLSchemaDialog
			// 
			this.AcceptButton = this.m_okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.m_cancelButton;
			this.ClientSize = new System.Drawing.Size(455, 229);
			this.Controls.Add(this.m_previewSqlButton);
			this.Controls.Add(this.m_chkRegisterBinary);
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
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "OracleUIVXMLSchemaDialog";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Dialog_Closing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        private void OnBrowseButton_Click(object sender, System.EventArgs e)
        {
            // The filter uses null-separated description and pattern pairs, giving an XSD-only
            // choice and an all-files choice; on a null result, both the text box and FileName
            // stay unchanged.
            string xmlSchemaFileName = OracleUILGlobal.VSGPkg.GetOpenFileNameViaDlg(this.Handle,
                                                    OracleSVCRes.GetString(OracleRESStr.MsgSelectXMLSchema),
                                                    OracleSVCRes.GetString(OracleRESStr.MsgXmlSchema) + " (*.xsd)\0*.xsd\0" +
                                                        OracleSVCRes.GetString(OracleRESStr.MsgAllFiles) + " (*.*)\0*.*\0",
                                                        0);
            if (xmlSchemaFileName != null)
            {
                m_fileTextBox.Text = xmlSchemaFileName;
                m_uilXmlSchemaDialog.FileName = xmlSchemaFileName;
            }
        }

		private void Dialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only OK commits. All four inputs are copied, then CreateXMLSchema runs; a false
			// result sets Cancel, which keeps the form open with the user's entries intact.
			if( this.DialogResult == DialogResult.OK )
			{
				m_uilXmlSchemaDialog.SchemaURL = m_schemaUrlTextBox.Text;
				m_uilXmlSchemaDialog.IsLocalXmlSchema = m_localRadioButton.Checked;
                m_uilXmlSchemaDialog.IsRegisterBinary = m_chkRegisterBinary.Checked;
				m_uilXmlSchemaDialog.FileName = m_fileTextBox.Text;
                e.Cancel = !m_uilXmlSchemaDialog.CreateXMLSchema();
			}
			else
			{
				// Any other close, such as Cancel or the window close box, closes without creating
				// anything.
				e.Cancel = false;
			}
		}

		/// <summary>
		/// A help failure is only logged, and the dialog stays usable.
		/// </summary>
		private void OnHelpButton_Click(object sender, System.EventArgs e)
		{
			try
			{
                DisplayF1Help("Oracle.ODT.VSDevTools.XML_Schema_Designer");
			}
			catch ( Exception ex )
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVXMLSchemaDialog.OnHelpButton_Click", "Exception when displaying help by clicking Help Button from XML Schema dialog", 0, ex);
			}
		}

		private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			try
			{
                DisplayF1Help("Oracle.ODT.VSDevTools.XML_Schema_Designer");
			}
			catch ( Exception ex )
			{
				OracleSVCDbg.WriteLine(ex);
				// Marking the event unhandled on failure leaves the help request open to default
				// handling.
				e.Handled = false;
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVXMLSchemaDialog.OnHelpRequested", "Exception when displaying F1 help for XML Schema dialog", 0, ex);
				return;
			}
			e.Handled = true;
		}

        private Icon GetIconFromResource()
        {
            return OracleSVCRes.GetIcon(OracleRESBmp.NewXMLSchemaDialog);
        }

        private void OnPreviewSqlButton_Click(object sender, System.EventArgs e)
        {
            // Copies the same four values as the OK path so the preview matches the current
            // inputs, but creates nothing.
            m_uilXmlSchemaDialog.SchemaURL = m_schemaUrlTextBox.Text;
            m_uilXmlSchemaDialog.IsLocalXmlSchema = m_localRadioButton.Checked;
            m_uilXmlSchemaDialog.IsRegisterBinary = m_chkRegisterBinary.Checked;
            m_uilXmlSchemaDialog.FileName = m_fileTextBox.Text;
            m_uilXmlSchemaDialog.DisplayPreviewSqlDialog();
        }

        /// <summary>
        /// This event handler checks for the validity of the SchemaURL. If the SchemaURL
        /// is an empty string, we check if a prompt is permitted and prompt an error mesage
        /// </summary>
        private void SchemaUrlTextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Trimming makes whitespace-only input count as empty; for example, "   " becomes "".
            string text = textBox.Text.Trim();

            if (String.IsNullOrEmpty(text))
            {
                if (OracleUILGlobal.UILContext.CanPrompt)
                {
                    // The text is always empty at this point, so any placeholder in the message is
                    // filled with an empty string.
                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\r\n", text),
                        0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning);
                }
                // Undo reverts the box's last edit instead of setting e.Cancel, so focus still
                // leaves the box.
                textBox.Undo();
            }
        }
    }
}
