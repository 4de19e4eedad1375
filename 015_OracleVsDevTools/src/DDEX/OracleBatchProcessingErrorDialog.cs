/*
 * Shows a modal, topmost prompt for an error raised during batch processing and returns one of
 * Yes, YesToAll, No or NoToAll. ShowMessageBox builds the form, fills in the caption, error and
 * question texts, drops every button whose flag bit is absent, recenters the button row and shows
 * the dialog. Each click handler sets the form's DialogResult and a "to all" flag, then closes.
 * ShowMessageBox maps that pair back to the result enum.
 */
#pragma warning disable 1591

namespace Oracle.VsDevTools.DDEX
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class OracleBatchProcessingErrorDialog : OracleUIVDialogBase
	{
		#region Public Enums

        /// <summary>
        /// Each value is a separate bit, so callers OR them into the int buttons argument; Yes|No =
        /// 5 shows only those two buttons.
        /// </summary>
        [Flags]
        public enum OracleBatchProcessingErrorDialogButtons
		{
			No = 1,
			NoToAll = 2,
			Yes = 4,
			YesToAll = 8
		};

		public enum OracleBatchProcessingErrorDialogResult
		{
			No,
			NoToAll,
			Yes,
			YesToAll,
			Cancel
		};

		#endregion

		#region Public Methods

		/// <summary>
		/// Any close that leaves DialogResult other than Yes, such as the title-bar close box, maps
		/// to No, because m_vNoToAll starts false.
		/// </summary>
		public static OracleBatchProcessingErrorDialogResult ShowMessageBox(string caption, string errorMessage, string questionMessage, int buttons)
		{
            OracleBatchProcessingErrorDialog processingErrorDialog = new OracleBatchProcessingErrorDialog();
            
            // Initialize processing error dialog control values
			processingErrorDialog.Text = (caption == null) ? String.Empty : caption;
			processingErrorDialog.m_vErrorMessage.Text = (errorMessage == null) ? String.Empty : errorMessage;
			processingErrorDialog.m_vProcessingErrorQuestion.Text =
				(questionMessage == null) ? String.Empty : questionMessage;

			// Remove unnecessary buttons
			if ((buttons & (int) OracleBatchProcessingErrorDialogButtons.NoToAll) == 0)
			{
				processingErrorDialog.m_vNoToAllButton.Visible = false;
				// Removing the button from the auto-sized panel, not only hiding it, lets the
				// panel shrink so the remaining buttons close up.
				processingErrorDialog.m_vFlowLayoutPanel.Controls.Remove(processingErrorDialog.m_vNoToAllButton);
			}

			if ((buttons & (int) OracleBatchProcessingErrorDialogButtons.No) == 0)
			{
				processingErrorDialog.m_vNoButton.Visible = false;
				processingErrorDialog.m_vFlowLayoutPanel.Controls.Remove(processingErrorDialog.m_vNoButton);
			}

			if ((buttons & (int) OracleBatchProcessingErrorDialogButtons.YesToAll) == 0)
			{
				processingErrorDialog.m_vYesToAllButton.Visible = false;
				processingErrorDialog.m_vFlowLayoutPanel.Controls.Remove(processingErrorDialog.m_vYesToAllButton);
			}

			if ((buttons & (int)OracleBatchProcessingErrorDialogButtons.Yes) == 0)
			{
				processingErrorDialog.m_vYesButton.Visible = false;
				processingErrorDialog.m_vFlowLayoutPanel.Controls.Remove(processingErrorDialog.m_vYesButton);
			}

			// Re-evaluate location for processing error buttons
			processingErrorDialog.m_vFlowLayoutPanel.PerformLayout();
			// PerformLayout first, so the width reflects only the buttons still present; a
			// 412-wide form with a 162-wide panel gives X = (412 - 162) / 2 = 125.
			processingErrorDialog.m_vFlowLayoutPanel.Location = new System.Drawing.Point((processingErrorDialog.Width - processingErrorDialog.m_vFlowLayoutPanel.Width) / 2, processingErrorDialog.m_vFlowLayoutPanel.Location.Y);
            
            // Display processing error dialog
            processingErrorDialog.ShowDialog();
			if (processingErrorDialog.DialogResult == DialogResult.Yes)
				return ((processingErrorDialog.m_vYesToAll) ? OracleBatchProcessingErrorDialogResult.YesToAll : OracleBatchProcessingErrorDialogResult.Yes);
			else
				return ((processingErrorDialog.m_vNoToAll) ? OracleBatchProcessingErrorDialogResult.NoToAll : OracleBatchProcessingErrorDialogResult.No);
		}

		#endregion

		#region Protected Constructors

		protected OracleBatchProcessingErrorDialog()
		{
			// This form is ALWAYS visible and topmost
			InitializeComponent();
            this.CustomInitializeComponent();
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Its title is overwritten by ShowMessageBox, so a null caption there gives an empty
		/// title, not this resource text.
		/// </summary>
		protected void CustomInitializeComponent()
		{
			this.Text = String.Format(OracleSVCRes.GetString(OracleRESStr.DialogCaptionSEProcessingError), "Batch");
			m_vYesButton.Text = OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionButtonCaptionYes);
			m_vYesToAllButton.Text = OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionButtonCaptionYesToAll);
			m_vNoButton.Text = OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionButtonCaptionNo);
			m_vNoToAllButton.Text = OracleSVCRes.GetString(OracleRESStr.SEMultipleSelectionButtonCaptionNoToAll);
		    m_vPictureBox.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
		}

		#endregion

		#region Event Handling Methods
        
		private void ProcessNoButton_Click(object sender, System.EventArgs e)
		{
			// The designer gives this button DialogResult Cancel, but that is applied before the
			// Click handler runs, so this line leaves the form with No.
			DialogResult = DialogResult.No;
			m_vNoToAll = false;
			Close();
		}

		private void ProcessNoToAllButton_Click(object sender, System.EventArgs e)
		{
			// Only m_vNoToAll is set; m_vYesToAll keeps its false default.
			DialogResult = DialogResult.No;
			m_vNoToAll = true;
			Close();
		}

		private void ProcessYesButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Yes;
			m_vYesToAll = false;
			Close();
		}

		private void ProcessYesToAllButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Yes;
			m_vYesToAll = true;
			Close();
		}

		private void ProcessHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			DisplayF1Help("Oracle.ODT.VSDevTools.DDEX.Batch_Processing_Error_Dialog");
			// Marking the event handled stops it from being passed on to a parent's help handling.
			hlpevent.Handled = true;
		}
        
		#endregion
        #region Fields

        private IContainer components;
		private Button m_vYesButton;
		private Button m_vNoButton;
		internal Label m_vProcessingErrorQuestion;
		internal Label m_vErrorMessage;
		private PictureBox m_vPictureBox;
		private Button m_vYesToAllButton;
		private FlowLayoutPanel m_vFlowLayoutPanel;
		private Button m_vNoToAllButton;
		/// <summary>
		/// Set only by the click handlers and read by ShowMessageBox after ShowDialog returns.
		/// </summary>
		private bool m_vYesToAll;
		private bool m_vNoToAll;

        #endregion
        #region Protected Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            
            base.Dispose(disposing);
        }

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
            this.m_vFlowLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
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
            this.TopMost = true;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProcessHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_vPictureBox)).EndInit();
            this.m_vFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
    }
}

#pragma warning restore 1591
