/*
 * Lets the user name a new ADDM task and pick a begin and an end AWR snapshot, then hands those
 * choices back to the UIL dialog object that supplied the starting values. The internal
 * constructor reads the task name, the snapshot display names and a default index from that
 * object, fills the form and registers the controls for tooltips. Closing with OK writes the three
 * values back and calls CreateADDMTask, and its result decides whether the form may close. The
 * public constructor only builds the controls and leaves the UIL object unset.
 */
using System;
using System.Collections;
using Oracle.Management.Omo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	public class OracleUIVADDMTaskDialog : OracleUIVDialogBase
	{
		private System.ComponentModel.IContainer components;
		private Label m_ADDMTaskNameLabel;
		private Label m_BeginAWRSnapshotLabel;
		private Label m_EndAWRSnapshotLabel;
		private TextBox m_ADDMTaskNameTextBox;
		private ComboBox m_BeginAWRSnapshotComboBox;
		private ComboBox m_EndAWRSnapshotComboBox;
		private Button m_OKButton;
		private Button m_CancelButton;
		private Label m_DialogDescriptionLabel;
		/// <summary>
		/// Source of the initial values and target of the chosen ones. It is set only by the
		/// internal constructor, and Dialog_Closing reads it whenever OK closes the dialog.
		/// </summary>
		private OracleUILADDMTaskDialog m_uilADDMTaskDialog;
		public OracleUIVADDMTaskDialog()
		{
			InitializeComponent();
		}

		internal OracleUIVADDMTaskDialog(OracleUILADDMTaskDialog uilADDMTaskDialog)
		{
			m_uilADDMTaskDialog = uilADDMTaskDialog;

			InitializeComponent();

			// Captions from the resources replace the designer's literal texts, so this must run
			// after InitializeComponent has created the controls.
			InitializeFromResourceFile();

			OracleUIVHelper.RegisterControlsForTooTip(Controls, null);

			// fill-in the controls

			m_ADDMTaskNameTextBox.Text = uilADDMTaskDialog.ADDMTaskName;

			ArrayList awrSnapshotDisplayNames =
				uilADDMTaskDialog.AWRSnapshotDisplayNames;
			int cSnapshotNames = awrSnapshotDisplayNames.Count;

			// The begin list holds every snapshot but the last and the end list every snapshot but
			// the first, so index i in both lists pairs snapshot i with snapshot i+1. With 5
			// snapshots, begin shows 0–3 and end shows 1–4.
			String[] beginNames = new String[cSnapshotNames - 1];
			String[] endNames = new String[cSnapshotNames - 1];

			awrSnapshotDisplayNames.CopyTo(0, beginNames, 0, cSnapshotNames - 1);
			awrSnapshotDisplayNames.CopyTo(1, endNames, 0, cSnapshotNames - 1);

			m_BeginAWRSnapshotComboBox.Items.AddRange(beginNames);
			m_EndAWRSnapshotComboBox.Items.AddRange(endNames);

			// A default index is used only when it fits the shortened lists; otherwise index n-2
			// picks the final pair. With 5 snapshots, begin then gets snapshot 3 and end gets
			// snapshot 4.
			if (uilADDMTaskDialog.DefaultAWRSnapshotIndex != -1 &&
				uilADDMTaskDialog.DefaultAWRSnapshotIndex < (cSnapshotNames - 1))
			{
				m_BeginAWRSnapshotComboBox.SelectedIndex = uilADDMTaskDialog.DefaultAWRSnapshotIndex;
				m_EndAWRSnapshotComboBox.SelectedIndex = uilADDMTaskDialog.DefaultAWRSnapshotIndex;
			}
			else
			{
				// set the default select to the last two snapshots


				m_BeginAWRSnapshotComboBox.SelectedIndex = (cSnapshotNames - 2);
				m_EndAWRSnapshotComboBox.SelectedIndex = (cSnapshotNames - 2);
			}
		}

        private void InitializeFromResourceFile()
        {
            // dialog
            this.Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionNewADDMTask);

            //labels
            m_DialogDescriptionLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionADDMTaskDescriptionLabel);
            m_ADDMTaskNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionNameLabel);
            m_BeginAWRSnapshotLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionBeginAWRSnapshotLabel);
			m_EndAWRSnapshotLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionEndAWRSnapshotLabel);

            // buttons

            m_OKButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_CancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
        }

		private void OnADDMTaskNameTextChanged(object sender, EventArgs e)
		{
			// An empty name disables OK, so the dialog cannot be accepted without a task name.
			if (m_ADDMTaskNameTextBox.Text.Length == 0)
			{
				m_OKButton.Enabled = false;
			}
			else
			{
				m_OKButton.Enabled = true;
			}
		}

		private void Dialog_Closing(object sender, FormClosingEventArgs e)
		{
			// OK was pressed, so the typed name and the two selected display names are written to
			// the UIL object before the task is created.
			if (DialogResult == DialogResult.OK)
			{
				// pass the dialog values to the UIL the UIL
				m_uilADDMTaskDialog.ADDMTaskName =
					m_ADDMTaskNameTextBox.Text;
				m_uilADDMTaskDialog.BeginAWRSnapshotDisplayName =
					m_BeginAWRSnapshotComboBox.Text;
				m_uilADDMTaskDialog.EndAWRSnapshotDisplayName =
					m_EndAWRSnapshotComboBox.Text;

				// A false result from CreateADDMTask cancels the close, which keeps the dialog
				// open with the user's entries.
				e.Cancel = !m_uilADDMTaskDialog.CreateADDMTask();
			}
			else
			{
				e.Cancel = false;
			}
		}

		private void OnHelpRequested(object sender, HelpEventArgs hlpevent)
		{
			try
			{
				DisplayF1Help("Oracle.ODT.VSDevTools.ADDM_Task_Dialog");
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);

				// Leaving Handled false lets the help request go on to other handling after the
				// failure is logged; only a successful display marks it handled.
				hlpevent.Handled = false;
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
				"OracleUIVADDMTaskDialog.OnHelpRequested",
				"Exception when launching F1 help for the New ADDM Task dialog",
				0,
				ex);
				return;
			}
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            m_ADDMTaskNameLabel = new System.Windows.Forms.Label();
            m_BeginAWRSnapshotLabel = new System.Windows.Forms.Label();
            m_EndAWRSnapshotLabel = new System.Windows.Forms.Label();
            m_ADDMTaskNameTextBox = new System.Windows.Forms.TextBox();
            m_BeginAWRSnapshotComboBox = new System.Windows.Forms.ComboBox();
            m_EndAWRSnapshotComboBox = new System.Windows.Forms.ComboBox();
            m_OKButton = new System.Windows.Forms.Button();
            m_CancelButton = new System.Windows.Forms.Button();
            m_DialogDescriptionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_ADDMTaskNameLabel
            // 
            m_ADDMTaskNameLabel.AutoSize = true;
            m_ADDMTaskNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_ADDMTaskNameLabel.Location = new System.Drawing.Point(20, 79);
            m_ADDMTaskNameLabel.Name = "m_ADDMTaskNameLabel";
            m_ADDMTaskNameLabel.Size = new System.Drawing.Size(38, 13);
            m_ADDMTaskNameLabel.TabIndex = 2;
            m_ADDMTaskNameLabel.Text = "&Name:";
            // 
            // m_BeginAWRSnapshotLabel
            // 
            m_BeginAWRSnapshotLabel.AutoSize = true;
            m_BeginAWRSnapshotLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_BeginAWRSnapshotLabel.Location = new System.Drawing.Point(20, 101);
            m_BeginAWRSnapshotLabel.Name = "m_BeginAWRSnapshotLabel";
            m_BeginAWRSnapshotLabel.Size = new System.Drawing.Size(112, 13);
            m_BeginAWRSnapshotLabel.TabIndex = 4;
            m_BeginAWRSnapshotLabel.Text = "&Begin AWR Snapshot:";
            // 
            // m_EndAWRSnapshotLabel
            // 
            m_EndAWRSnapshotLabel.AutoSize = true;
            m_EndAWRSnapshotLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_EndAWRSnapshotLabel.Location = new System.Drawing.Point(20, 127);
            m_EndAWRSnapshotLabel.Name = "m_EndAWRSnapshotLabel";
            m_EndAWRSnapshotLabel.Size = new System.Drawing.Size(104, 13);
            m_EndAWRSnapshotLabel.TabIndex = 6;
            m_EndAWRSnapshotLabel.Text = "&End AWR Snapshot:";
            // 
            // m_ADDMTaskNameTextBox
            // 
            m_ADDMTaskNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_ADDMTaskNameTextBox.Location = new System.Drawing.Point(185, 76);
            m_ADDMTaskNameTextBox.Name = "m_ADDMTaskNameTextBox";
            m_ADDMTaskNameTextBox.Size = new System.Drawing.Size(185, 21);
            m_ADDMTaskNameTextBox.TabIndex = 3;
            m_ADDMTaskNameTextBox.TextChanged += new System.EventHandler(this.OnADDMTaskNameTextChanged);
            // 
            // m_BeginAWRSnapshotComboBox
            // 
            m_BeginAWRSnapshotComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_BeginAWRSnapshotComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_BeginAWRSnapshotComboBox.FormattingEnabled = true;
            m_BeginAWRSnapshotComboBox.Location = new System.Drawing.Point(185, 101);
            m_BeginAWRSnapshotComboBox.Name = "m_BeginAWRSnapshotComboBox";
            m_BeginAWRSnapshotComboBox.Size = new System.Drawing.Size(185, 21);
            m_BeginAWRSnapshotComboBox.TabIndex = 5;
            // 
            // m_EndAWRSnapshotComboBox
            // 
            m_EndAWRSnapshotComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_EndAWRSnapshotComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_EndAWRSnapshotComboBox.FormattingEnabled = true;
            m_EndAWRSnapshotComboBox.Location = new System.Drawing.Point(185, 127);
            m_EndAWRSnapshotComboBox.Name = "m_EndAWRSnapshotComboBox";
            m_EndAWRSnapshotComboBox.Size = new System.Drawing.Size(185, 21);
            m_EndAWRSnapshotComboBox.TabIndex = 7;
            // 
            // m_OKButton
            // 
            m_OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_OKButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_OKButton.Location = new System.Drawing.Point(214, 157);
            m_OKButton.Name = "m_OKButton";
            m_OKButton.Size = new System.Drawing.Size(75, 23);
            m_OKButton.TabIndex = 10;
            m_OKButton.Text = "OK";
            m_OKButton.UseVisualStyleBackColor = true;
            // 
            // m_CancelButton
            // 
            m_CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_CancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_CancelButton.Location = new System.Drawing.Point(295, 157);
            m_CancelButton.Name = "m_CancelButton";
            m_CancelButton.Size = new System.Drawing.Size(75, 23);
            m_CancelButton.TabIndex = 11;
            m_CancelButton.Text = "&Cancel";
            m_CancelButton.UseVisualStyleBackColor = true;
            // 
            // m_DialogDescriptionLabel
            // 
            m_DialogDescriptionLabel.Location = new System.Drawing.Point(20, 9);
            m_DialogDescriptionLabel.Name = "m_DialogDescriptionLabel";
            m_DialogDescriptionLabel.Size = new System.Drawing.Size(350, 56);
            m_DialogDescriptionLabel.TabIndex = 1;
            m_DialogDescriptionLabel.Text = "Create a new ADDM Task in the database.  An ADDM Task is used to analyze database p" +
                "erformance for a given time period as defined by two AWR Snapshots.";
            // 
            // OracleUIVADDMTaskDialog
            // 
            this.AcceptButton = m_OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = m_CancelButton;
            this.ClientSize = new System.Drawing.Size(396, 192);
            this.Controls.Add(m_DialogDescriptionLabel);
            this.Controls.Add(m_CancelButton);
            this.Controls.Add(m_OKButton);
            this.Controls.Add(m_EndAWRSnapshotComboBox);
            this.Controls.Add(m_BeginAWRSnapshotComboBox);
            this.Controls.Add(m_ADDMTaskNameTextBox);
            this.Controls.Add(m_EndAWRSnapshotLabel);
            this.Controls.Add(m_BeginAWRSnapshotLabel);
            this.Controls.Add(m_ADDMTaskNameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Name = "OracleUIVADDMTaskDialog";
            this.ShowIcon = false;
            this.Text = "New ADDM Task";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Dialog_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
