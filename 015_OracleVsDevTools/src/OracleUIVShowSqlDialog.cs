/*
 * Shows generated SQL read-only in a dialog, with buttons to export it to a file, open help and
 * close. The constructor taking a UIL object builds the controls, loads captions from resources,
 * then binds the text box to that object's table. Export passes the object's Sql text to a
 * save-to-file helper. Failures in help or export are logged, not shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Summary description for OracleUIVShowSqlDialog.
	/// </summary>
	public class OracleUIVShowSqlDialog : OracleUIVDialogBase
	{
		private System.Windows.Forms.Button	m_bExportToFile;
		private System.Windows.Forms.Button	m_bOk;
		private System.Windows.Forms.Button	m_bHelp;
		private System.Windows.Forms.TextBox	m_tbSql;
		private System.Windows.Forms.Panel	m_pBot;
		/// <summary>
		/// Set only by the constructor that takes a UIL object; gives both the bound table and the
		/// text to export.
		/// </summary>
		private OracleUILShowSqlDialog m_uilShowSqlDialog;

		private void InitializeComponent()
		{
		    this.m_bExportToFile = new System.Windows.Forms.Button();
		    this.m_bOk = new System.Windows.Forms.Button();
		    this.m_bHelp = new System.Windows.Forms.Button();
		    this.m_pBot = new System.Windows.Forms.Panel();
		    this.m_tbSql = new System.Windows.Forms.TextBox();
		    this.m_pBot.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // m_bExportToFile
		    // 
		    this.m_bExportToFile.Font = new System.Drawing.Font("Tahoma", 8.25F);
		    this.m_bExportToFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		    this.m_bExportToFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		    this.m_bExportToFile.Location = new System.Drawing.Point(12, 12);
		    this.m_bExportToFile.Name = "m_bExportToFile";
		    this.m_bExportToFile.Size = new System.Drawing.Size(144, 25);
		    this.m_bExportToFile.TabIndex = 1;
		    this.m_bExportToFile.Text = "E&xport To File >>";
		    this.m_bExportToFile.Click += new System.EventHandler(this.OnExportToFileButton_Clicked);
		    // 
		    // m_bOk
		    // 
		    this.m_bOk.Font = new System.Drawing.Font("Tahoma", 8.25F);
		    this.m_bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.m_bOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		    this.m_bOk.Location = new System.Drawing.Point(354, 12);
		    this.m_bOk.Name = "m_bOk";
		    this.m_bOk.Size = new System.Drawing.Size(75, 25);
		    this.m_bOk.TabIndex = 2;
		    this.m_bOk.Text = "OK";
		    // 
		    // m_bHelp
		    // 
		    this.m_bHelp.Font = new System.Drawing.Font("Tahoma", 8.25F);
		    this.m_bHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.m_bHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		    this.m_bHelp.Location = new System.Drawing.Point(432, 12);
		    this.m_bHelp.Name = "m_bHelp";
		    this.m_bHelp.Size = new System.Drawing.Size(75, 25);
		    this.m_bHelp.TabIndex = 3;
		    this.m_bHelp.Text = "&Help";
		    this.m_bHelp.Click += new System.EventHandler(this.OnHelpButton_Click);
		    // 
		    // m_pBot
		    // 
		    this.m_pBot.Controls.Add(this.m_bHelp);
		    this.m_pBot.Controls.Add(this.m_bOk);
		    this.m_pBot.Controls.Add(this.m_bExportToFile);
		    this.m_pBot.Dock = System.Windows.Forms.DockStyle.Bottom;
		    this.m_pBot.Location = new System.Drawing.Point(0, 335);
		    this.m_pBot.Name = "m_pBot";
		    this.m_pBot.Size = new System.Drawing.Size(522, 48);
		    this.m_pBot.TabIndex = 4;
		    // 
		    // m_tbSql
		    // 
		    this.m_tbSql.AcceptsReturn = true;
		    this.m_tbSql.AcceptsTab = true;
		    this.m_tbSql.AutoSize = false;
		    this.m_tbSql.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.m_tbSql.Location = new System.Drawing.Point(0, 0);
		    this.m_tbSql.Multiline = true;
		    this.m_tbSql.Name = "m_tbSql";
		    this.m_tbSql.ReadOnly = true;
		    this.m_tbSql.Size = new System.Drawing.Size(522, 335);
		    this.m_tbSql.TabIndex = 5;
		    this.m_tbSql.Text = "";
		    this.m_tbSql.WordWrap = false;
		    // 
		    // OracleUIVShowSqlDialog
		    // 
		    this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
		    this.ClientSize = new System.Drawing.Size(522, 383);
		    this.Controls.Add(this.m_tbSql);
		    this.Controls.Add(this.m_pBot);
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.Name = "OracleUIVShowSqlDialog";
		    this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		    this.Text = "Show SQL...";
		    this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
		    this.m_pBot.ResumeLayout(false);
		    this.ResumeLayout(false);

		}

		/// <summary>
		/// Overwrites the captions set in InitializeComponent, so it must run after it.
		/// </summary>
		private void InitializeFromResourceFile()
		{
		    this.Text = OracleSVCRes.GetString( OracleRESStr.CaptionOracleShowSqlDialog );
            this.m_bExportToFile.Text = OracleSVCRes.GetString( OracleRESStr.ButtonCaptionExportToFile );
            this.m_bHelp.Text = OracleSVCRes.GetString( OracleRESStr.ButtonCaptionHelp );
            this.m_bOk.Text = OracleSVCRes.GetString( OracleRESStr.ButtonCaptionOk );

        }


        public OracleUIVShowSqlDialog()
		{
			InitializeComponent();
			InitializeFromResourceFile();
		}

        //************************** event handlers **************************
					
		private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			try
			{
				DisplayF1Help("Oracle.RENRELOR.VSDevTools.Oracle_Deployment_Wizard_for_.NET");
			}
			catch(Exception e)
			{
				OracleSVCDbg.WriteLine(e);
				// Leaving Handled false lets the help request take its default path when F1 help
				// fails.
				hlpevent.Handled = false;
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVRowDialog.OnHelpRequested", "Exception when launching F1 help for the Show SQL dialog", 0, e);
				return;
			}
			hlpevent.Handled = true;
		}

		private void OnHelpButton_Click(object sender, System.EventArgs e)
		{			
			try
			{
				DisplayF1Help("Oracle.RENRELOR.VSDevTools.Oracle_Deployment_Wizard_for_.NET");
			}
			catch(Exception exc)
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVShowSqlDialog.OnHelpButton_Click", "Exception when launching help for Show SQL dialog by clicking the Help Button", 0, exc);
			}
		}


		private void OnExportToFileButton_Clicked(object sender, System.EventArgs e)
		{
			try
			{
				// Exports the object's Sql property rather than the text box contents.
				OracleUILSaveToFile saveToFileUil = new OracleUILSaveToFile(m_uilShowSqlDialog.Sql);

				//use 'this' as the IWin32Window because at this time this dialog is already created
				//then having 'this' as the owner of the save to file dialog will help to make sure
				//the parent dialog will NOT be marked as the topmost
				saveToFileUil.Run(this);
			}
			catch ( Exception exc )
			{
				OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVShowSqlDialog.OnExportToFileButton_Clicked", "Exception when launching windows save to file dialog from Show SQL dialog", 0, exc);
			}
		}


		public OracleUIVShowSqlDialog(OracleUILShowSqlDialog uil) : base()
		{
			this.SuspendLayout( ); 
			
			InitializeComponent( );
			InitializeFromResourceFile( ); 

			this.ResumeLayout( );
			

			m_uilShowSqlDialog = uil;
			
			// Scrollbars are only set here; with WordWrap off, long SQL lines need the horizontal
			// bar.
			m_tbSql.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			m_tbSql.Multiline = true;
			m_tbSql.AcceptsReturn = true;
			m_tbSql.AcceptsTab = true; 
			m_tbSql.ReadOnly = true;
			m_tbSql.WordWrap = false;


			// The box shows the Sql column of the current row of GeneralDataTable, so
			// m_uilShowSqlDialog must be assigned first.
			m_tbSql.DataBindings.Add("Lines", m_uilShowSqlDialog.GeneralDataTable,
				"Sql");
			// Makes OK close a modal dialog with DialogResult.OK without needing a click handler.
			this.m_bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
		}



	} //end of class OracleUIVShowSqlDialog

}
