/*
 * Options page control with two groups of settings: a "display row numbers" checkbox, and a "limit
 * results" checkbox paired with a row-count text box. The public constructor builds the layout,
 * replaces the designer captions with resource strings, keeps the package and then fills the
 * controls from OracleSVCCfg through ReadValuesFromRegistry. WriteValuesToRegistry turns the
 * checkboxes into 1/0 bytes and the text into a uint, then stores all three together. The limit
 * checkbox enables or disables the text box, and F1 opens a help topic through the package's help
 * service.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Oracle.VsDevTools
{
	internal class OracleUIVOptionsDataWindowPage : System.Windows.Forms.UserControl
	{
		#region Windows Form Designer generated code
		
		// The container of components for the user control dialog window
		private System.ComponentModel.IContainer components;  
		private System.Windows.Forms.Label m_lRowsLabel;
		private System.Windows.Forms.TextBox m_tbNumRowsTextBox;
		private System.Windows.Forms.CheckBox m_chLimitNumRowsCheckBox;
		private System.Windows.Forms.CheckBox m_chRowNoDW;
		private System.Windows.Forms.GroupBox m_gbDataSettings;
		private System.Windows.Forms.GroupBox m_gbTabViewDataSettings;

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_gbDataSettings = new System.Windows.Forms.GroupBox();
			this.m_chRowNoDW = new System.Windows.Forms.CheckBox();
			this.m_lRowsLabel = new System.Windows.Forms.Label();
			this.m_tbNumRowsTextBox = new System.Windows.Forms.TextBox();
			this.m_chLimitNumRowsCheckBox = new System.Windows.Forms.CheckBox();
			this.m_gbTabViewDataSettings = new System.Windows.Forms.GroupBox();
			this.m_gbDataSettings.SuspendLayout();
			this.m_gbTabViewDataSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_gbDataSettings
			// 
			this.m_gbDataSettings.Controls.Add(this.m_chRowNoDW);
			this.m_gbDataSettings.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.m_gbDataSettings.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_gbDataSettings.Location = new System.Drawing.Point(0, 0);
			this.m_gbDataSettings.Name = "m_gbDataSettings";
			this.m_gbDataSettings.Size = new System.Drawing.Size(395, 58);
			this.m_gbDataSettings.TabIndex = 0;
			this.m_gbDataSettings.TabStop = false;
			this.m_gbDataSettings.Text = "Table/View Data, Query Window Settings";
			// 
			// m_chRowNoDW
			// 
			this.m_chRowNoDW.Location = new System.Drawing.Point(11, 22);
			this.m_chRowNoDW.Name = "m_chRowNoDW";
			this.m_chRowNoDW.Size = new System.Drawing.Size(264, 21);
			this.m_chRowNoDW.TabIndex = 3;
			this.m_chRowNoDW.Text = "Display row numbers";
			// 
			// m_lRowsLabel
			// 
			this.m_lRowsLabel.Location = new System.Drawing.Point(65, 46);
			this.m_lRowsLabel.Name = "m_lRowsLabel";
			this.m_lRowsLabel.Size = new System.Drawing.Size(48, 23);
			this.m_lRowsLabel.TabIndex = 2;
			this.m_lRowsLabel.Text = "rows";
			this.m_lRowsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_tbNumRowsTextBox
			// 
			this.m_tbNumRowsTextBox.Location = new System.Drawing.Point(11, 48);
			this.m_tbNumRowsTextBox.MaxLength = 5;
			this.m_tbNumRowsTextBox.Name = "m_tbNumRowsTextBox";
			this.m_tbNumRowsTextBox.Size = new System.Drawing.Size(48, 20);
			this.m_tbNumRowsTextBox.TabIndex = 2;

			this.m_tbNumRowsTextBox.KeyPress +=new KeyPressEventHandler(m_tbNumRowsTextBox_KeyPress);
			// 
			// m_chLimitNumRowsCheckBox
			// 
			this.m_chLimitNumRowsCheckBox.Location = new System.Drawing.Point(11, 21);
			this.m_chLimitNumRowsCheckBox.Name = "m_chLimitNumRowsCheckBox";
			this.m_chLimitNumRowsCheckBox.Size = new System.Drawing.Size(264, 21);
			this.m_chLimitNumRowsCheckBox.TabIndex = 1;
			this.m_chLimitNumRowsCheckBox.Text = "Limit the SQL results to:";
			this.m_chLimitNumRowsCheckBox.CheckedChanged +=new EventHandler(m_chLimitNumRowsCheckBox_CheckedChanged);
			
			this.m_gbTabViewDataSettings.Controls.Add(this.m_chLimitNumRowsCheckBox);
			this.m_gbTabViewDataSettings.Controls.Add(this.m_lRowsLabel);
			this.m_gbTabViewDataSettings.Controls.Add(this.m_tbNumRowsTextBox);
			this.m_gbTabViewDataSettings.Location = new System.Drawing.Point(0, 68);
			this.m_gbTabViewDataSettings.Name = "m_gbTabViewDataSettings";
			this.m_gbTabViewDataSettings.Size = new System.Drawing.Size(395, 82);
			this.m_gbTabViewDataSettings.TabIndex = 1;
			this.m_gbTabViewDataSettings.TabStop = false;
			this.m_gbTabViewDataSettings.Text = "Table/View Data Window Settings";
			// 
			// OracleUIVOptionsDataWindowPage
			// 
			this.Controls.Add(this.m_gbTabViewDataSettings);
			this.Controls.Add(this.m_gbDataSettings);
			this.Name = "OracleUIVOptionsDataWindowPage";
			this.Size = new System.Drawing.Size(395, 238);
			this.Load += new EventHandler(OracleUIVOptionsDataWindowPage_Load);
			this.HelpRequested +=new HelpEventHandler(OnHelpRequested);
			this.m_gbDataSettings.ResumeLayout(false);
			this.m_gbTabViewDataSettings.ResumeLayout(false);
			this.m_gbTabViewDataSettings.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Set only by the package constructor; with the designer constructor it stays null, so
		/// OnHelpRequested throws and its catch logs the failure.
		/// </summary>
		private OracleVSGPkg m_vsgPkg;

		#region ctor designer time support only
		/// <summary>
		/// Leaves m_vsgPkg null and never loads stored values.
		/// </summary>
		internal OracleUIVOptionsDataWindowPage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}
		#endregion

		#region ctor public
		/// <summary>
		/// Resource captions must follow InitializeComponent so they overwrite the designer text,
		/// and values are read only after the package is stored.
		/// </summary>
		internal OracleUIVOptionsDataWindowPage(OracleVSGPkg vsgpkg)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// initialize string resources
			this.InitializeFromResourceFile();

			m_vsgPkg = vsgpkg;

			//Read the values from registry
			ReadValuesFromRegistry();
			OracleUIVHelper.RegisterControlsForTooTip(this.Controls,null);
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The table/view group box is not retitled here, so it keeps its designer caption.
		/// </summary>
		private void InitializeFromResourceFile()
		{
			m_gbDataSettings.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDataWindowSettings);
			m_chLimitNumRowsCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionRestrictNumRows);
			m_lRowsLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionRows);
			m_chRowNoDW.Text = OracleSVCRes.GetString(OracleRESStr.lblCaptionDisplayRowNumbers);
		}
		
		// Shows the F1 help topic for this options page.
		private void OnHelpRequested(object sender, HelpEventArgs helpevent)
		{
			try
			{
				// If no help service is returned, Handled is left unset and default help handling
				// goes on.
				Microsoft.VisualStudio.VSHelp.Help helpSvc = this.m_vsgPkg.ServiceProvider.GetHelp();
				if (helpSvc != null)
				{
					helpSvc.DisplayTopicFromF1Keyword("Oracle.ODT.VSDevTools.DataQueryWindow.OptionPage");
					helpevent.Handled = true;
				}
			}
			catch (Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
				helpevent.Handled = false;
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsDataWindowPage.OnHelpRequested",
					"Exception when launching F1 help for Data Window Tools/Options page", 0, ex);
			}
			return;
		}
		
		private void m_tbNumRowsTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Digits pass, and so do backspace (8) and the Ctrl+C/V/X/Z control codes (3, 22, 24,
			// 26); Handled swallows every other key. Pasted text is not filtered, so the save path
			// still has to cope with non-numeric text.
			if ( (e.KeyChar < '0' || e.KeyChar > '9') )
			{
				if ( e.KeyChar != 8 && e.KeyChar != 3 && 
					e.KeyChar != 22 && e.KeyChar != 24 && e.KeyChar != 26)
				{
					e.Handled = true;
				}
			}
		}

		private void m_chLimitNumRowsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Only the user's toggle reaches this; ReadValuesFromRegistry sets the same
			// checkbox-to-textbox pairing itself.
			m_tbNumRowsTextBox.Enabled = m_chLimitNumRowsCheckBox.Checked;
		}

		// ReadValuesFromRegistry
		internal void ReadValuesFromRegistry()
		{
			try
			{
				byte limitANumRows;
				uint numRows;
				byte displayRowNo;
				
				// A byte of 1 means on and any other value off. For example, limit 0 with count
				// 500 leaves the box unchecked and the text box disabled but showing "500".
				OracleSVCCfg.ReadDataWindowToolsOptionsValues(out limitANumRows, out numRows, out displayRowNo);
				if(limitANumRows == 1)
				{
						m_chLimitNumRowsCheckBox.Checked = true;
						m_tbNumRowsTextBox.Enabled = true;
				}
				else
				{
						m_chLimitNumRowsCheckBox.Checked = false;
						m_tbNumRowsTextBox.Enabled = false;
				}				
				m_tbNumRowsTextBox.Text = numRows.ToString();
				if(displayRowNo == 1)
				{
					m_chRowNoDW.Checked = true;
				}
				else
				{
					m_chRowNoDW.Checked = false;
				}
				
			}
			catch(Exception ex)
			{
				// On failure the controls keep whatever state they already had.
				OracleSVCDbg.WriteLine(ex);				
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsDataWindowPage.OracleUIVOptionsDataWindowPage",
					"Exception in constructor", 0, ex);
			}
		}
		
		// WriteValuesToRegistry
		internal void WriteValuesToRegistry()
		{
			uint newNumRows;
			byte limitNumRows;
			byte displayRowNo;
			
			
			limitNumRows = (m_chLimitNumRowsCheckBox.Checked)?(byte)1:(byte)0;

			// set the default value in case there is a problem parsing the uint
			uint configVal = 100;
			// Text that does not parse keeps the fallback of 100; for example, empty or "abc"
			// raises FormatException and 100 is stored.
			try
			{
				newNumRows = uint.Parse(m_tbNumRowsTextBox.Text);
				if (newNumRows >= 0)
				{
					configVal = newNumRows;
				}
			}
			catch (FormatException ex)
			{
				// uint.Parse() throws this when there is invalid data in the input Text. 
				// We use the default value - no need to log this on debug builds  
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsDataWindowPage.ProcessNotifyMessage",
					string.Format("Format Exception when converting {0} to unsigned int32", m_tbNumRowsTextBox.Text), 0, ex);
			}
			catch (OverflowException ex)
			{
				// uint.Parse() throws this when the Text does not fit within a uint32.
				// We use the default value - no need to log this on debug builds  
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsDataWindowPage.ProcessNotifyMessage",
					string.Format("Overflow Exception when converting {0} to unsigned int32", m_tbNumRowsTextBox.Text), 0, ex);
			}

			displayRowNo = (m_chRowNoDW.Checked)?(byte)1:(byte)0;

			// The row count is stored even when the limit is off, so it comes back on the next
			// read.
			OracleSVCCfg.WriteDataWindowToolsOptionsValues(limitNumRows, configVal, displayRowNo);
		}
		private void OracleUIVOptionsDataWindowPage_Load(object sender, System.EventArgs e)
		{
		}
	}
}
