/*
 * A Windows Forms dialog that edits a trigger definition held by an OracleUILTriggerDialog
 * controller and, on OK, asks that controller to create the trigger in the database. Each control
 * writes straight into the controller's Trigger object as the user changes it, through change,
 * Validating and Validated handlers, so the model is current before Preview SQL or OK is used. The
 * handlers cast Trigger to DMLTrigger for the event list, row level and update columns. When OK
 * closes the form, the closing handler requires at least one event and keeps the dialog open if
 * trigger creation reports failure.
 */
namespace Oracle.VsDevTools
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Microsoft.VisualStudio.Shell.Interop;
	using Microsoft.VisualStudio.PlatformUI;
	using Microsoft.VisualStudio;
	using System.Windows.Interop;

	using System.Data;


	using Oracle.Management.Omo;


	#region OracleUIVTriggerDialog class

	/// <summary>
	/// Dialog for adding a trigger.
	/// </summary>
	public class OracleUIVTriggerDialog : OracleUIVDialogBase
	{
		#region Fields

		private System.Windows.Forms.Label m_schemaNameLabel;
		private System.Windows.Forms.ComboBox m_schemaNameComboBox;
		private System.Windows.Forms.Label m_triggernameLabel;
		private System.Windows.Forms.TextBox m_triggernameTextBox;
		private System.Windows.Forms.Label m_eventTypeLabel;
		private System.Windows.Forms.Label m_eventOccurrenceLabel;
		private System.Windows.Forms.ComboBox m_eventOccurrenceComboBox;
		private System.Windows.Forms.Label m_frequencyLabel;
		private System.Windows.Forms.ComboBox m_frequencyComboBox;
		private System.Windows.Forms.Label m_updateColumnsListLabel;
		/// <summary>
		/// Disabled in the designer; only checking the UPDATE box enables it.
		/// </summary>
		private System.Windows.Forms.CheckedListBox m_updateColumnsCLB;
		private System.Windows.Forms.Label m_whenConditionLabel;
		private System.Windows.Forms.TextBox m_whenTextBox;
		private System.Windows.Forms.Button m_previewSqlButton;
		private System.Windows.Forms.Button m_okButton;
		private System.Windows.Forms.Button m_cancelButton;
		private System.Windows.Forms.Button m_helpButton;
		/// <summary>
		/// Controller whose Trigger, schema names and column list every handler reads or writes;
		/// the parameterless constructor leaves it null.
		/// </summary>
		private OracleUILTriggerDialog m_uilTrigDialog;
		private System.Windows.Forms.CheckBox m_chbInsert;
		private System.Windows.Forms.CheckBox m_chbUpdate;
		private System.Windows.Forms.CheckBox m_chbDelete;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		#endregion

		#region Constructors / Destructors

		/// <summary>
		/// Builds the controls only, without resource strings, defaults or a controller.
		/// </summary>
		public OracleUIVTriggerDialog()
		{
			m_uilTrigDialog = null;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}



		/// <summary>
		/// Order matters: the controls must exist before the resource texts and defaults are
		/// applied. SetDefaultValues also fires change handlers that write into the trigger, and
		/// the event flags are then set again to Insert only.
		/// </summary>
		public OracleUIVTriggerDialog(OracleUILTriggerDialog uilTriggerDialog)
		{
			m_uilTrigDialog = uilTriggerDialog;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			//
			// Initialize controls from resource file
			//
			InitializeFromResourceFile();


			//
			// Set Default Values
			//
			SetDefaultValues();
			//
			// Set Event List
			//
			((DMLTrigger)m_uilTrigDialog.Trigger).EventList.Insert = true;
			((DMLTrigger)m_uilTrigDialog.Trigger).EventList.Update = false;
			((DMLTrigger)m_uilTrigDialog.Trigger).EventList.Delete = false;

			//
			// register controls
			//
			OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
		}

		/// <summary>
		/// Replaces the designer's fallback captions with strings from the resource file, so it
		/// must run after InitializeComponent.
		/// </summary>
		private void InitializeFromResourceFile()
		{
			Text = OracleSVCRes.GetString(OracleRESStr.DialogCaptionAddTrigger);
			m_schemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName);
			m_triggernameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionTriggerName);
			m_eventTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionTriggerEventType);
			m_eventOccurrenceLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionTriggerOccurence);
			m_frequencyLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionTriggerFrequency);
			m_updateColumnsListLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionTriggerColumnsToUpdate);
			m_whenConditionLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionTriggerWhenCondition);
			// The resource caption gets " >>" appended, e.g. "Preview SQL" becomes "Preview SQL
			// >>".
			m_previewSqlButton.Text = String.Format("{0} >>", OracleSVCRes.GetString(OracleRESStr.ButtonCaptionPreviewSql));
			m_okButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
			m_cancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
			m_helpButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
            Icon = OracleSVCRes.GetIcon(OracleRESBmp.AddTriggerDialog);

            m_chbInsert.Text = OracleSVCRes.GetString(OracleRESStr.TriggerEventInsert);
			m_chbUpdate.Text = OracleSVCRes.GetString(OracleRESStr.TriggerEventUpdate);
			m_chbDelete.Text = OracleSVCRes.GetString(OracleRESStr.TriggerEventDelete);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            m_schemaNameLabel = new System.Windows.Forms.Label();
            m_schemaNameComboBox = new System.Windows.Forms.ComboBox();
            m_triggernameLabel = new System.Windows.Forms.Label();
            m_triggernameTextBox = new System.Windows.Forms.TextBox();
            m_eventTypeLabel = new System.Windows.Forms.Label();
            m_eventOccurrenceLabel = new System.Windows.Forms.Label();
            m_eventOccurrenceComboBox = new System.Windows.Forms.ComboBox();
            m_frequencyLabel = new System.Windows.Forms.Label();
            m_frequencyComboBox = new System.Windows.Forms.ComboBox();
            m_updateColumnsCLB = new System.Windows.Forms.CheckedListBox();
            m_updateColumnsListLabel = new System.Windows.Forms.Label();
            m_whenConditionLabel = new System.Windows.Forms.Label();
            m_whenTextBox = new System.Windows.Forms.TextBox();
            m_previewSqlButton = new System.Windows.Forms.Button();
            m_okButton = new System.Windows.Forms.Button();
            m_helpButton = new System.Windows.Forms.Button();
            m_cancelButton = new System.Windows.Forms.Button();
            m_chbInsert = new System.Windows.Forms.CheckBox();
            m_chbUpdate = new System.Windows.Forms.CheckBox();
            m_chbDelete = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_schemaNameLabel
            // 
            m_schemaNameLabel.AutoSize = true;
            m_schemaNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_schemaNameLabel.Location = new System.Drawing.Point(12, 12);
            m_schemaNameLabel.Name = "m_schemaNameLabel";
            m_schemaNameLabel.Size = new System.Drawing.Size(80, 17);
            m_schemaNameLabel.TabIndex = 0;
            m_schemaNameLabel.Text = "&Schema Name:";
            m_schemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_schemaNameComboBox
            // 
            m_schemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_schemaNameComboBox.Location = new System.Drawing.Point(134, 12);
            m_schemaNameComboBox.Name = "m_schemaNameComboBox";
            m_schemaNameComboBox.Size = new System.Drawing.Size(236, 21);
            m_schemaNameComboBox.Sorted = true;
            m_schemaNameComboBox.TabIndex = 1;
            m_schemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSchemaNameComboBox_SelectedIndexChanged);
            // 
            // m_triggernameLabel
            // 
            m_triggernameLabel.AutoSize = true;
            m_triggernameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_triggernameLabel.Location = new System.Drawing.Point(12, 36);
            m_triggernameLabel.Name = "m_triggernameLabel";
            m_triggernameLabel.Size = new System.Drawing.Size(75, 17);
            m_triggernameLabel.TabIndex = 2;
            m_triggernameLabel.Text = "Trigger &name:";
            m_triggernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_triggernameTextBox
            // 
            m_triggernameTextBox.Location = new System.Drawing.Point(134, 36);
            m_triggernameTextBox.Name = "m_triggernameTextBox";
            m_triggernameTextBox.Size = new System.Drawing.Size(236, 21);
            m_triggernameTextBox.TabIndex = 3;
            m_triggernameTextBox.Text = "";
            m_triggernameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnTriggerNameTextBox_Validating);
            // 
            // m_eventTypeLabel
            // 
            m_eventTypeLabel.AutoSize = true;
            m_eventTypeLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_eventTypeLabel.Location = new System.Drawing.Point(12, 110);
            m_eventTypeLabel.Name = "m_eventTypeLabel";
            m_eventTypeLabel.Size = new System.Drawing.Size(64, 17);
            m_eventTypeLabel.TabIndex = 6;
            m_eventTypeLabel.Text = "&Event Type:";
            m_eventTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_eventOccurrenceLabel
            // 
            m_eventOccurrenceLabel.AutoSize = true;
            m_eventOccurrenceLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_eventOccurrenceLabel.Location = new System.Drawing.Point(12, 60);
            m_eventOccurrenceLabel.Name = "m_eventOccurrenceLabel";
            m_eventOccurrenceLabel.Size = new System.Drawing.Size(65, 17);
            m_eventOccurrenceLabel.TabIndex = 4;
            m_eventOccurrenceLabel.Text = "&Occurrence:";
            m_eventOccurrenceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_eventOccurrenceComboBox
            // 
            m_eventOccurrenceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_eventOccurrenceComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_eventOccurrenceComboBox.ItemHeight = 13;
            m_eventOccurrenceComboBox.Location = new System.Drawing.Point(134, 60);
            m_eventOccurrenceComboBox.Name = "m_eventOccurrenceComboBox";
            m_eventOccurrenceComboBox.Size = new System.Drawing.Size(236, 21);
            m_eventOccurrenceComboBox.TabIndex = 5;
            m_eventOccurrenceComboBox.SelectedIndexChanged += new System.EventHandler(this.OnTriggerEventOccurenceComboBox_SelectedIndexChanged);
            // 
            // m_frequencyLabel
            // 
            m_frequencyLabel.AutoSize = true;
            m_frequencyLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_frequencyLabel.Location = new System.Drawing.Point(12, 84);
            m_frequencyLabel.Name = "m_frequencyLabel";
            m_frequencyLabel.Size = new System.Drawing.Size(60, 17);
            m_frequencyLabel.TabIndex = 8;
            m_frequencyLabel.Text = "&Frequency:";
            m_frequencyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_frequencyComboBox
            // 
            m_frequencyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_frequencyComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_frequencyComboBox.ItemHeight = 13;
            m_frequencyComboBox.Items.AddRange(new object[] {
                                                                "ROW LEVEL",
                                                                "STATEMENT LEVEL"});
            m_frequencyComboBox.Location = new System.Drawing.Point(134, 84);
            m_frequencyComboBox.Name = "m_frequencyComboBox";
            m_frequencyComboBox.Size = new System.Drawing.Size(236, 21);
            m_frequencyComboBox.TabIndex = 9;
            m_frequencyComboBox.SelectedIndexChanged += new System.EventHandler(this.OnTriggerFrequencyComboBox_SelectedIndexChanged);
            // 
            // m_updateColumnsCLB
            // 
            m_updateColumnsCLB.CheckOnClick = true;
            m_updateColumnsCLB.Enabled = false;
            m_updateColumnsCLB.Location = new System.Drawing.Point(12, 160);
            m_updateColumnsCLB.Name = "m_updateColumnsCLB";
            m_updateColumnsCLB.Size = new System.Drawing.Size(358, 68);
            m_updateColumnsCLB.TabIndex = 11;
            m_updateColumnsCLB.Validated += new System.EventHandler(this.OnUpdateColumnsCLB_Validated);
            // 
            // m_updateColumnsListLabel
            // 
            m_updateColumnsListLabel.AutoSize = true;
            m_updateColumnsListLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_updateColumnsListLabel.Location = new System.Drawing.Point(12, 136);
            m_updateColumnsListLabel.Name = "m_updateColumnsListLabel";
            m_updateColumnsListLabel.Size = new System.Drawing.Size(175, 17);
            m_updateColumnsListLabel.TabIndex = 10;
            m_updateColumnsListLabel.Text = "Select &columns for update trigger:";
            m_updateColumnsListLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_whenConditionLabel
            // 
            m_whenConditionLabel.AutoSize = true;
            m_whenConditionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_whenConditionLabel.Location = new System.Drawing.Point(12, 244);
            m_whenConditionLabel.Name = "m_whenConditionLabel";
            m_whenConditionLabel.Size = new System.Drawing.Size(86, 17);
            m_whenConditionLabel.TabIndex = 12;
            m_whenConditionLabel.Text = "&WHEN Condition";
            m_whenConditionLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_whenTextBox
            // 
            m_whenTextBox.Location = new System.Drawing.Point(12, 268);
            m_whenTextBox.Multiline = true;
            m_whenTextBox.Name = "m_whenTextBox";
            m_whenTextBox.Size = new System.Drawing.Size(358, 48);
            m_whenTextBox.TabIndex = 13;
            m_whenTextBox.Text = "";
            m_whenTextBox.Validated += new System.EventHandler(this.OnWhenTextBox_Validated);
            // 
            // m_previewSqlButton
            // 
            m_previewSqlButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_previewSqlButton.Location = new System.Drawing.Point(12, 327);
            m_previewSqlButton.Name = "m_previewSqlButton";
            m_previewSqlButton.Size = new System.Drawing.Size(168, 25);
            m_previewSqlButton.TabIndex = 14;
            m_previewSqlButton.Text = "Preview &SQL >>";
            m_previewSqlButton.Click += new System.EventHandler(this.OnPreviewSqlButton_Click);
            // 
            // m_okButton
            // 
            m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_okButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_okButton.Location = new System.Drawing.Point(133, 363);
            m_okButton.Name = "m_okButton";
            m_okButton.Size = new System.Drawing.Size(75, 25);
            m_okButton.TabIndex = 15;
            m_okButton.Text = "OK";
            // 
            // m_helpButton
            // 
            m_helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            m_helpButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_helpButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_helpButton.Location = new System.Drawing.Point(295, 363);
            m_helpButton.Name = "m_helpButton";
            m_helpButton.Size = new System.Drawing.Size(75, 25);
            m_helpButton.TabIndex = 17;
            m_helpButton.Text = "&Help";
            m_helpButton.Click += new System.EventHandler(this.OnHelpButton_Click);
            // 
            // m_cancelButton
            // 
            m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_cancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F);
            m_cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_cancelButton.Location = new System.Drawing.Point(214, 363);
            m_cancelButton.Name = "m_cancelButton";
            m_cancelButton.Size = new System.Drawing.Size(75, 25);
            m_cancelButton.TabIndex = 16;
            m_cancelButton.Text = "Cancel";
            // 
            // m_chbInsert
            // 
            m_chbInsert.Location = new System.Drawing.Point(134, 110);
            m_chbInsert.Name = "m_chbInsert";
            m_chbInsert.Size = new System.Drawing.Size(72, 24);
            m_chbInsert.TabIndex = 18;
            m_chbInsert.Text = "INSERT";
            m_chbInsert.CheckedChanged += new System.EventHandler(this.m_chbInsert_CheckedChanged);
            // 
            // m_chbUpdate
            // 
            m_chbUpdate.Location = new System.Drawing.Point(216, 110);
            m_chbUpdate.Name = "m_chbUpdate";
            m_chbUpdate.Size = new System.Drawing.Size(72, 24);
            m_chbUpdate.TabIndex = 19;
            m_chbUpdate.Text = "UPDATE";
            m_chbUpdate.CheckedChanged += new System.EventHandler(this.m_chbUpdate_CheckedChanged);
            // 
            // m_chbDelete
            // 
            m_chbDelete.Location = new System.Drawing.Point(298, 110);
            m_chbDelete.Name = "m_chbDelete";
            m_chbDelete.Size = new System.Drawing.Size(72, 24);
            m_chbDelete.TabIndex = 20;
            m_chbDelete.Text = "DELETE";
            m_chbDelete.CheckedChanged += new System.EventHandler(this.m_chbDelete_CheckedChanged);
            // 
            // OracleUIVTriggerDialog
            // 
            AcceptButton = m_okButton;
            AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            CancelButton = m_cancelButton;
            ClientSize = new System.Drawing.Size(381, 399);
            Controls.Add(m_chbDelete);
            Controls.Add(m_chbUpdate);
            Controls.Add(m_chbInsert);
            Controls.Add(m_schemaNameLabel);
            Controls.Add(m_triggernameLabel);
            Controls.Add(m_triggernameTextBox);
            Controls.Add(m_eventTypeLabel);
            Controls.Add(m_eventOccurrenceLabel);
            Controls.Add(m_frequencyLabel);
            Controls.Add(m_updateColumnsListLabel);
            Controls.Add(m_whenTextBox);
            Controls.Add(m_whenConditionLabel);
            Controls.Add(m_schemaNameComboBox);
            Controls.Add(m_eventOccurrenceComboBox);
            Controls.Add(m_frequencyComboBox);
            Controls.Add(m_updateColumnsCLB);
            Controls.Add(m_previewSqlButton);
            Controls.Add(m_okButton);
            Controls.Add(m_cancelButton);
            Controls.Add(m_helpButton);
            Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "OracleUIVTriggerDialog";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Add Trigger";
            Closing += new System.ComponentModel.CancelEventHandler(Dialog_Closing);
            HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelpRequested);
            ResumeLayout(false);

        }
		#endregion

		#region Component Event Handlers
		//
		// Component Event Handlers block: All methods which handle the control/form events
		// should be "grouped under" in this region.
		//

		private void OnSchemaNameComboBox_SelectedIndexChanged(object o, EventArgs e)
		{
		
			// Return if nothing is selected in the combobox
			if (((System.Windows.Forms.ComboBox)o).SelectedIndex < 0)
				return;

			// Items are added as strings, so the selected item can be cast directly.
			string strSchemaName = (string)((System.Windows.Forms.ComboBox)o).SelectedItem;
	

			try
			{
				// On a parse error the name is logged and the handler returns, leaving
				// OwnerSchemaName at its previous value.
				OracleUIVHelper.ParseIdentifier(strSchemaName, out strSchemaName);
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTriggerDialog.OnSchemaNameTextBox_SelectIndexChanged", String.Format("Exception when parsing schema name.Invalid value {0} specified", strSchemaName),
					0, ex); 
				return;
			}

			// With PreserveCase set, the parsed name is stored as is; otherwise it is wrapped in
			// double quotes, so SCOTT becomes "SCOTT".
			if (m_uilTrigDialog.PreserveCase)
			{
				m_uilTrigDialog.Trigger.OwnerSchemaName = strSchemaName;
			}
			else
			{	
				m_uilTrigDialog.Trigger.OwnerSchemaName = "\"" + strSchemaName + "\"";
			}
		}

		private void OnTriggerNameTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox txt = sender as TextBox;
			string strObjectName = null;
			
			try
			{
			    // Any parse or format exception falls through to the catch block below, which
			    // warns the user.
			    OracleUIVHelper.ParseIdentifier(txt.Text, out strObjectName, true);

				//
				// Format it according to the preserve_case setting
				//
				strObjectName = OracleUIVHelper.FormatIdentifier(strObjectName);
				// The model and the text box both receive the formatted name, so the user sees
				// what will be used.
				m_uilTrigDialog.Trigger.Name = strObjectName;
				txt.Text = strObjectName;
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTriggerDialog.OnTriggerNameTextBox_Validating", String.Format("Exception when parsing and formatting trigger name.Invalid value {0} specified", txt.Text), 
					0, ex);

				OracleUILGlobal.VSGPkg.ShowMessageBox(Text, String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified), txt.Text), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
				// Reverts the text box to its previous text; the trigger's Name keeps its last
				// valid value.
				txt.Undo();
				return; // do not cancel validation - it causes infinite message boxes to be displayed on this control.
				
			}
		}

		private void OnTriggerEventOccurenceComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{   	
			// Index 0 is BEFORE for a table or INSTEAD OF for a view; index 1 exists only for
			// tables (AFTER).
			switch(m_eventOccurrenceComboBox.SelectedIndex)
			{
				case 0:
				{
					SetTrigType(m_eventOccurrenceComboBox.Text, 
						(m_frequencyComboBox.Text.Equals("ROW LEVEL")? true:false));

					//
					// Grey out WHEN condition since "INSTEAD OF" triggers could
					// not have a WHEN condition
					//

					if(m_eventOccurrenceComboBox.Items.Count == 1)
					{
						m_whenConditionLabel.Enabled = false;
						m_whenTextBox.Enabled = false;
					}
					else
					{
						m_whenConditionLabel.Enabled = true;
						m_whenTextBox.Enabled = true;
					}

					break;
				}
				case 1:
				{
					SetTrigType(m_eventOccurrenceComboBox.Text,
						(m_frequencyComboBox.Text.Equals("ROW LEVEL")? true:false));
					break;
				}
			}			
		}

		private void OnTriggerFrequencyComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//
			// If the user has selected "ROW LEVEL", choose WHEN
			// condition. If "STATEMENT LEVEL", grey out WHEN
			// condition
			//
			switch(m_frequencyComboBox.SelectedIndex)
			{
				// Items are fixed in the designer: 0 is "ROW LEVEL", 1 is "STATEMENT LEVEL".
				case 0:
					SetTrigType(m_eventOccurrenceComboBox.Text, true);
					m_whenConditionLabel.Enabled = true;
					m_whenTextBox.Enabled = true;
					break;
				case 1:
					SetTrigType(m_eventOccurrenceComboBox.Text, false);
					m_whenConditionLabel.Enabled = false;
					m_whenTextBox.Enabled = false;
					break;
			}
		}
		
		/// <summary>
		/// Rebuilds the column list from the checked items each time the list box is validated,
		/// quoting each name.
		/// </summary>
		private void OnUpdateColumnsCLB_Validated(object sender, System.EventArgs e)
		{
			// Build list of selected columns.
			DMLTrigger trigger = (DMLTrigger)m_uilTrigDialog.Trigger;
			trigger.ColumnNames.Clear();

			foreach ( string colName in m_updateColumnsCLB.CheckedItems) {
				trigger.ColumnNames.Add(addQuotes(colName));
				}

		}

		private void OnWhenTextBox_Validated(object sender, System.EventArgs e)
		{
			// The WHEN text is copied verbatim, without parsing.
			m_uilTrigDialog.Trigger.WhenClause =  m_whenTextBox.Text;
		}


		private void OnPreviewSqlButton_Click(object sender, System.EventArgs e)
		{
			// The controller builds the preview from the Trigger object that the handlers have
			// been updating.
			m_uilTrigDialog.DisplayPreviewSqlDialog();
		}

		private void OnHelpButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The same help keyword is used by the Help button and by F1.
				DisplayF1Help("Oracle.ODT.VSDevTools.Tables.Add_Trigger_Dialog_Box");
			}
			catch(Exception ex)
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTriggerDialog.OnHelpButton_Click",
					"Exception when launching help for the trigger dialog by clicking Help button", 0, ex);
			}
		}

		private void OnHelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
				DisplayF1Help("Oracle.ODT.VSDevTools.Tables.Add_Trigger_Dialog_Box");
			}
			catch(Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				// Leaving Handled false lets the help request pass on to the parent when launching
				// help fails.
				e.Handled = false;
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVTriggerDialog.OnHelpRequested",
					"Exception when launching F1 help for the trigger dialog", 0, ex);
				return;
			}

			e.Handled = true;
		}


		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Runs for every close; DialogResult is OK only when the OK button closed the form.
		/// </summary>
		private void Dialog_Closing (Object sender, CancelEventArgs e)
		{
			//
			// Do not close dialog unless trigger execution is successfull
			//
			if (DialogResult == DialogResult.OK)
			{
				// With no event checked, the user is warned and the form stays open.
				if (!m_chbInsert.Checked && !m_chbUpdate.Checked && !m_chbDelete.Checked)
				{
					OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVTrigger.Dialog_Closing", 
						String.Format("Error when creating a triiger - Atleast one event should be selected for the trigger {0}", m_triggernameTextBox.Text),
						0, null);

					OracleUILGlobal.VSGPkg.ShowMessageBox(Text, OracleSVCRes.GetString(OracleRESStr.MsgSelectTriggerEventType), 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
					e.Cancel = true;
				    return;
				}

				// A false result from CreateTriggerInDB cancels the close, so the user can correct
				// the input and retry.
				e.Cancel = !m_uilTrigDialog.CreateTriggerInDB();
			}
			else
				e.Cancel = false;	// Cancel - close dialog.
		}


		/// <summary>
		/// The DMLTrigger check guards only IsRowLevel. The trigger type is matched against the
		/// exact occurrence item texts, and any other text (such as an empty one) leaves Type
		/// unchanged.
		/// </summary>
		private void SetTrigType(string trigType, bool isRowLevel)
		{
			if (isRowLevel)
			{
				if (m_uilTrigDialog.Trigger is DMLTrigger)
				{
					((DMLTrigger)m_uilTrigDialog.Trigger).IsRowLevel = true;
				}
			}
			else
			{
				if (m_uilTrigDialog.Trigger is DMLTrigger)
				{
					((DMLTrigger)m_uilTrigDialog.Trigger).IsRowLevel = false;
				}
			}
			//
			// Setting type also affects resulting SQL. 
			// Based on the selection of the trigger occurence
			//

			if ((trigType.Equals("BEFORE")))
			{
				m_uilTrigDialog.Trigger.Type = TriggerType.Before;
			}
			else if((trigType.Equals("AFTER")))
			{
				m_uilTrigDialog.Trigger.Type = TriggerType.After;
			}	
			else if((trigType.Equals("INSTEAD OF")))
			{
				m_uilTrigDialog.Trigger.Type = TriggerType.InsteadOf;
			}
		}


		private void SetDefaultValues()
		{
			// Fills the schema combo box from the controller's user schemas, using its owner
			// schema and case setting.
			OracleUIVHelper.InitializeSchemaComboBox(m_schemaNameComboBox, m_uilTrigDialog.UserSchemaNames,
				true, m_uilTrigDialog.OwnerSchemaName, m_uilTrigDialog.PreserveCase);

			m_triggernameTextBox.Text = m_uilTrigDialog.Trigger.Name;

			// Tables offer BEFORE and AFTER; anything else gets only INSTEAD OF.
			if (m_uilTrigDialog.IsTable)
			{
				m_eventOccurrenceComboBox.Items.AddRange(new object[]{
																		 "BEFORE",
																		 "AFTER"});

			}
			else // Must be a view 
			{
				m_eventOccurrenceComboBox.Items.AddRange(new object[]{
																		 "INSTEAD OF"
																	 });
			}

			//
			// Select the first occurrence by default
			//
			m_eventOccurrenceComboBox.SelectedIndex = 0;

			//
			//  Select "STATEMENT LEVEL" by default
			//
			m_frequencyComboBox.SelectedIndex = 1;

			//
			// Populate update columns list box.
			//
			object[] columnList = m_uilTrigDialog.GetTableColumns();
			// Filled once here; the list stays disabled until UPDATE is checked.
			m_updateColumnsCLB.Items.AddRange(columnList);

			// Checking the box fires m_chbInsert_CheckedChanged, which sets EventList.Insert.
			m_chbInsert.Checked = true;
		}


		/// <summary>
		/// Wraps a name in double quotes, e.g. EMPNO becomes "EMPNO".
		/// </summary>
		private string addQuotes ( string s) {
			return ("\"" + s + "\"");
		}




		/// <summary>
		/// Mirrors the INSERT box into the trigger's event list.
		/// </summary>
		private void m_chbInsert_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_chbInsert.Checked)
			{
				((DMLTrigger)m_uilTrigDialog.Trigger).EventList.Insert = true;
			}
			else
			{
				((DMLTrigger)m_uilTrigDialog.Trigger).EventList.Insert = false;
			}
			
		}

		private void m_chbUpdate_CheckedChanged(object sender, System.EventArgs e)
		{
			DMLTrigger DMLTrigger = (DMLTrigger)m_uilTrigDialog.Trigger;
			// Any toggle empties the column list, so unchecking UPDATE leaves no update columns.
			DMLTrigger.ColumnNames.Clear();

			if (m_chbUpdate.Checked)
			{
				DMLTrigger.EventList.Update = true;
				m_updateColumnsCLB.Enabled = true;

				// Adds the currently checked items as they stand, without addQuotes; the list
				// box's Validated handler later rebuilds the list with quoted names.
				DMLTrigger.ColumnNames.AddRange(m_updateColumnsCLB.CheckedItems);

			}
			else
			{
				DMLTrigger.EventList.Update = false;
				m_updateColumnsCLB.Enabled = false;
			}
		}

		/// <summary>
		/// Mirrors the DELETE box into the trigger's event list.
		/// </summary>
		private void m_chbDelete_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_chbDelete.Checked)
			{
				((DMLTrigger)m_uilTrigDialog.Trigger).EventList.Delete = true;
			}
			else
			{
				((DMLTrigger)m_uilTrigDialog.Trigger).EventList.Delete = false;
			}
		}

	}


	#endregion


}
