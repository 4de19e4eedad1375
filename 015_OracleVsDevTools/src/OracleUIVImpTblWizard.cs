/*
 * Builds a five-page import-tables wizard on top of OracleUIVWizardBase: title, connection,
 * tables, columns and report pages chained through NextPage. Each page's Entered handler sets the
 * banner text and calls its panel's Init; each Exiting handler calls its panel's Save and turns a
 * failure into a UserCancel exception after logging it and showing a message box. OnStarting
 * pushes a UIL context that OnCancelled pops, and reads a setting that decides whether the title
 * page is skipped. Entering the report page runs the import through the shared
 * OracleUILImpTblWizard object, which every panel also receives at construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// m_dpcPages and the buttons m_bBack, m_bNext, m_bFinish and m_bCancel are not declared here
	/// and come from OracleUIVWizardBase.
	/// </summary>
	public class OracleUIVImpTblWizard : OracleUIVWizardBase
	{
    // ***************** Fields *******************
    private System.ComponentModel.Container  components       = null;

		/// <summary>
		/// Banner strip across the top: white panel holding the wizard icon and a bold label whose
		/// text each page's Entered handler replaces.
		/// </summary>
		private PictureBox			              m_pbBanner            = null;
		private Panel				                m_pBanner             = null;
		private Label				                m_lBanner             = null;
		private string				              m_connectionBannerTitle;
		private string				              m_tablesBannderTitle;
		private string				              m_columnsBannerTitle;
		private string				              m_reportBannerTitle;
		/// <summary>
		/// Page objects carry the navigation flags and the NextPage chain; the panels below hold
		/// the visible content, one panel per page.
		/// </summary>
		private OracleUIVWizardPage         m_wpTitle;
		private OracleUIVWizardPage         m_wpConnection;
		private OracleUIVWizardPage         m_wpTables;
		private OracleUIVWizardPage         m_wpColumns;
		private OracleUIVWizardPage         m_wpReport;
		private OracleUIVImpTblDynamicPanel m_dpTitle;
		private OracleUIVImpTblDynamicPanel m_dpConnection;
		private OracleUIVImpTblDynamicPanel	m_dpTables;
		private OracleUIVImpTblDynamicPanel m_dpColumns;
		private OracleUIVImpTblDynamicPanel m_dpReport;
		// constants
    private static readonly int     s_bannerHeight    = 56;
    private static readonly int     s_imageMarginY    = 15;
    private static readonly int     s_imageMarginX    = 15;
    private static readonly int     s_imageLength     = 32;
    private static readonly int     s_labelMarginX    = 50;
    private static readonly int     s_labelMarginY    = 20;
    private static readonly int     s_minWidth        = 800; 
    private static readonly int     s_minHeight       = 500;
    /// <summary>
    /// Buttons are placed right to left from the minimum width: Cancel at x 716 (800 - 84), Finish
    /// at 632, Next at 548 and Back at 464.
    /// </summary>
    private static readonly int     s_buttonGapX      = 84;
    /// <summary>
    /// All four buttons share y 465 (500 - 35), inside the 50-pixel button strip at the bottom of
    /// the minimum-size client area.
    /// </summary>
    private static readonly int     s_buttonY         = s_minHeight - 35;
    private static readonly int     s_buttonPanelHeight = 50;
    // UI Layer object
    private OracleUILImpTblWizard   m_uilImpTblWizard = null;

    // ***************** Constructor ***********************
		public OracleUIVImpTblWizard()
		{
			// Only builds the controls; m_uilImpTblWizard stays null, so the panels receive null,
			// and no pages, resources or handlers are wired.
			InitializeComponent();
		}

    public OracleUIVImpTblWizard
    (
      OracleUILImpTblWizard   uilImpTblWizard
    )
    {
      // Must be set before InitializeComponent, because that method passes this field to each
      // panel's constructor.
      m_uilImpTblWizard = uilImpTblWizard;
			InitializeComponent();
			// Runs after InitializeComponent because it sets text on base-class buttons and
			// replaces the form caption assigned there.
			InitializeFromResourceFile();

			m_wpTitle			              = new OracleUIVWizardPage();
			m_wpTitle.CanFinish           = false;
			m_wpTitle.CanMoveBack         = false;
			// Page and panel point at each other: the page shows the panel, and the panel can
			// reach its page's flags.
			m_wpTitle.Panel               = m_dpTitle;
			m_dpTitle.PageContainer       = m_wpTitle;

			m_wpConnection	              = new OracleUIVWizardPage();
			m_wpConnection.CanMoveBack    = true;
			m_wpConnection.CanFinish      = false;
			m_wpConnection.Panel          = m_dpConnection;
			m_dpConnection.PageContainer  = m_wpConnection;
		  m_wpConnection.Entered        += new OracleUIVWizardPage.WizardPageEventHandler(OnEnteredConnectionPage); 
		  m_wpConnection.Exiting        += new OracleUIVWizardPage.WizardPageEventHandler(OnExitingConnectionPage);

			m_wpTables			              = new OracleUIVWizardPage();
			m_wpTables.CanFinish          = false;
			// The tables page starts with Next disabled; nothing in this class turns it on again.
			m_wpTables.CanMoveNext        = false;
			m_wpTables.Panel              = m_dpTables;
			m_dpTables.PageContainer      = m_wpTables;
			m_wpTables.Entered            += new OracleUIVWizardPage.WizardPageEventHandler(OnEnteredTablesPage); 
		  m_wpTables.Exiting            += new OracleUIVWizardPage.WizardPageEventHandler(OnExitingTablesPage);

			m_wpColumns			              = new OracleUIVWizardPage();
			m_wpColumns.CanMoveNext       = true;
			m_wpColumns.CanFinish         = true;
			m_wpColumns.Panel             = m_dpColumns;
			m_dpColumns.PageContainer     = m_wpColumns;
			m_wpColumns.Entered           += new OracleUIVWizardPage.WizardPageEventHandler(OnEnteredColumnsPage);
			m_wpColumns.Exiting           += new OracleUIVWizardPage.WizardPageEventHandler(OnExitingColumnsPage);

			// The report page allows only Cancel, which OnEnteredResultsPage relabels as OK, so it
			// is the last stop.
			m_wpReport			              = new OracleUIVWizardPage();
			m_wpReport.CanMoveBack        = false;
			m_wpReport.CanMoveNext        = false;
			m_wpReport.CanFinish          = false;
			m_wpReport.CanCancel          = true;
			m_wpReport.Panel              = m_dpReport;
			m_dpReport.PageContainer      = m_wpReport;
			m_wpReport.Entered            += new OracleUIVWizardPage.WizardPageEventHandler(OnEnteredResultsPage);
			m_wpReport.Exiting            += new OracleUIVWizardPage.WizardPageEventHandler(OnExitingResultsPage);

			// The report page gets no NextPage here; OnBFinishClick sets it as the target when
			// Finish is pressed.
			m_wpTitle.NextPage            = m_wpConnection;
			m_wpConnection.NextPage       = m_wpTables;
			m_wpTables.NextPage           = m_wpColumns;
			m_wpColumns.NextPage		      = m_wpReport;


			Starting	                    += new System.EventHandler(OnStarting);
			Cancelled                     += new System.EventHandler(OnCancelled);

      //In order to support context sensitive help
      OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
    }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void OnBFinishClick(object sender, System.EventArgs e)
		{
			// Finish does not close the form: it points the current page at the report page and
			// forces Next, so the import in OnEnteredResultsPage runs through the normal page
			// change and its Exiting handler.
			CurrentPage.NextPage  = m_wpReport;
			CurrentPage.CanMoveNext = true;
			MoveNext();
		}

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);		

      // Guarded because the page container may not exist yet when the first resize arrives.
      if (m_dpcPages != null)
      {
        // The title page shows no banner, so the page area loses only the button strip; at 800x500
        // the title page gets 450 pixels of height and the others 394 (500 - 50 - 56).
        if (CurrentPage == m_wpTitle)
        {
          m_dpcPages.Size = new Size(ClientSize.Width, (ClientSize.Height - s_buttonPanelHeight));
        }
        else
        {
          m_dpcPages.Size = new Size(ClientSize.Width, (ClientSize.Height - s_buttonPanelHeight - s_bannerHeight));
        }
      }
    }

		#region Event handlers
		private void OnStarting(object sender, System.EventArgs e)
		{
			// Every message box shown by this wizard takes its title from this context;
			// OnCancelled pops it again.
			OracleUILGlobal.PushUILContext();
			OracleUILGlobal.UILContext.CanPrompt                = true;
			OracleUILGlobal.UILContext.MessageBoxTitle          = 
				OracleSVCRes.GetString(OracleRESStr.CaptionImpTblDialog);
			
			bool bSkipTitlePage;
			try
			{
				OracleSVCCfg.ReadImpTblWizardCfg(out bSkipTitlePage);
			}
			catch(Exception ex)
			{
        OracleSVCDbg.WriteLine(ex);	
        OracleUILGlobal.WriteToVsActivityLog
        (
          OracleVSTraceMsgType.EXCEPTION
        , "OracleUIVImpTblWizard.OnStarting"
        , "Exception when reading import table wizard configuration from windows registry."
        , 0  //HR error code
        , ex
        );		
				// A missing or unreadable setting falls back to showing the title page.
				bSkipTitlePage		= false; // title page is visible by default
			}

      if (bSkipTitlePage)
      {      
			// Skipping the title page: show the banner at once, start on the connection page, and
			// list the title page in StartHistory as already visited.
			m_pBanner.Visible                   = true;
			StartPage                           = m_wpConnection;
			m_dpcPages.ActivePanel              = m_dpConnection;
			StartHistory                        = new OracleUIVWizardPage[] {m_wpTitle};
      }
      else
      {
			// The title page shows no banner; OnEnteredConnectionPage makes it visible later.
			m_pBanner.Visible                   = false;
			StartPage                           = m_wpTitle;
			m_dpcPages.ActivePanel              = m_dpTitle;
			StartHistory                        = new OracleUIVWizardPage[0];
      }
		}

		private void OnCancelled(object sender, System.EventArgs e)
		{
			OracleUILGlobal.PopUILContext();
		}
		#endregion

		#region Banner event handlers
		private void OnEnteredConnectionPage(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
		{
			// make sure the banner is visible
			if (!m_pBanner.Visible)
			{
				// First time past the title page: shrink the page area by the banner height so the
				// banner does not overlap it, matching the non-title case in OnSizeChanged.
				m_pBanner.Visible				  = true;
				m_dpcPages.Size					  = new Size(ClientSize.Width, ClientSize.Height - s_buttonPanelHeight - s_bannerHeight);
			}
			m_lBanner.Text					    = m_connectionBannerTitle;
			// Refresh repaints the label at once instead of waiting for the message loop, before
			// Init does its work.
			m_lBanner.Refresh();

			// do any special processing
			m_dpConnection.SuspendLayout();
			try
			{
				m_dpConnection.Init();
			}
			catch (Exception ex)
			{
        OracleUILGlobal.WriteToVsActivityLog
        (
          OracleVSTraceMsgType.EXCEPTION
        , "OracleUIVImpTblWizard.OnEnteredConnectionPage"
        , "Exception when initializing connection page"
        , 0 //HR error code
        , ex
        );		
				OracleUILGlobal.VSGPkg.ShowMessageBox
				(
					OracleUILGlobal.UILContext.MessageBoxTitle
				,	ex.Message
				,	0
				,	OracleVSGMsgBoxBtns.Ok
				,	OracleVSGMsgBoxBtn.Ok
				,	OracleVSGMsgBoxIcon.Critical
				);
				return;
			}
			m_dpConnection.ResumeLayout();
		}

		private void OnExitingConnectionPage(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
		{
			// save changes here
			m_dpConnection.SuspendLayout();
			try
			{
				// The connection panel saves only when moving forward; Back leaves its changes
				// unsaved.
				if (args.WizardEvent == OracleUIVWizardBase.WizardEvent.Next)
				{
					m_dpConnection.Save();
				}
				// After save, we need to set the focus to the Next (BI) button
				// because the focust may be hanging at where it wasbefore
				// when user exits this page.
				m_bNext.Focus();
			}
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog
        (
          OracleVSTraceMsgType.EXCEPTION
        , "OracleUIVImpTblWizard.OnExitingConnectionPage"
        , "Exception when processing user changes on exiting connection page."
        , 0	//HR error code
        , ex
        );		
        OracleUILGlobal.VSGPkg.ShowMessageBox
        (
          OracleUILGlobal.UILContext.MessageBoxTitle
        ,	ex.Message
        ,	0
        ,	OracleVSGMsgBoxBtns.Ok
        ,	OracleVSGMsgBoxBtn.Ok
        ,	OracleVSGMsgBoxIcon.Critical
        );
        // The user-cancel exception is rethrown after the message so the base wizard can stop the
        // page change.
        throw new OracleIntEx(OracleIntExType.UserCancel);
      }
			m_dpConnection.ResumeLayout();
		}

		private void OnEnteredTablesPage(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
		{
			// No visibility check here, since this page is only reachable after the connection
			// page has shown the banner.
			m_lBanner.Text					    = m_tablesBannderTitle;
			m_lBanner.Refresh();

			// do any special processing
			m_dpTables.SuspendLayout();
			try
			{
				m_dpTables.Init();
			}
			catch (Exception ex)
			{
        OracleUILGlobal.WriteToVsActivityLog
        (
          OracleVSTraceMsgType.EXCEPTION
        , "OracleUIVImpTblWizard.OnEneteredTablesPage"
        , "Exception when initializing Tables page."
        , 0 //HR error code
        , ex
        );		
				OracleUILGlobal.VSGPkg.ShowMessageBox
				(
					OracleUILGlobal.UILContext.MessageBoxTitle
				,	ex.Message
				,	0
				,	OracleVSGMsgBoxBtns.Ok
				,	OracleVSGMsgBoxBtn.Ok
				,	OracleVSGMsgBoxIcon.Critical
				);
				return;
			}
			m_dpTables.ResumeLayout();
		}

		private void OnExitingTablesPage(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
		{
			// save changes here
			m_dpTables.SuspendLayout();
			try
			{
				// Unlike the connection page, this saves on every exit except Cancel, including
				// Back.
				if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Cancel)
				{
					m_dpTables.Save();
				}
			}
			catch (Exception ex)
			{
        OracleUILGlobal.WriteToVsActivityLog
        (
          OracleVSTraceMsgType.EXCEPTION
        , "OracleUIVImpTblWizard.OnExitingTablesPage"
        , "Exception when processing user changes on exiting Tables page."
        , 0 //HR error code
        , ex
        );		
		    OracleUILGlobal.VSGPkg.ShowMessageBox
		    (
		      OracleUILGlobal.UILContext.MessageBoxTitle
		    ,	ex.Message
		    ,	0
		    ,	OracleVSGMsgBoxBtns.Ok
		    ,	OracleVSGMsgBoxBtn.Ok
		    ,	OracleVSGMsgBoxIcon.Critical
		    );
				throw new OracleIntEx(OracleIntExType.UserCancel);
			}
			m_dpTables.ResumeLayout();
		}

		private void OnEnteredResultsPage(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
		{
			m_lBanner.Text					    = m_reportBannerTitle;
			m_lBanner.Refresh();

			// hide all control buttons except Cancel
			m_bBack.Visible					    = false;
			m_bFinish.Visible				    = false;
			m_bNext.Visible					    = false;

			// change the cancel button to OK
			m_bCancel.Text					    = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
			m_bCancel.Refresh();

			// do any special processing
			m_dpReport.SuspendLayout();
			try
			{
				m_dpReport.Init();
				// The import runs inside this handler, on the UI thread, with the ignore-errors
				// option read from the tables panel. The cast holds because InitializeComponent
				// builds m_dpTables as an OracleUIVImpTblTablesPanel.
				m_uilImpTblWizard.ImportTables(((OracleUIVImpTblTablesPanel)m_dpTables).IsImportDataIgnoreErrors);
			}
			catch (Exception ex)
			{
        OracleUILGlobal.WriteToVsActivityLog
        (
          OracleVSTraceMsgType.EXCEPTION
        , "OracleUIVImpTblWizard.OnEnteredResultsPage"
        , "Exception when initializing Results page and importing user selected tables."
        , 0 //HR error code
        , ex
        );		
		    OracleUILGlobal.VSGPkg.ShowMessageBox
		    (
		      OracleUILGlobal.UILContext.MessageBoxTitle
		    ,	ex.Message
		    ,	0
		    ,	OracleVSGMsgBoxBtns.Ok
		    ,	OracleVSGMsgBoxBtn.Ok
		    ,	OracleVSGMsgBoxIcon.Critical
		    );
				return;
			}
			m_dpReport.ResumeLayout();
		}

		/// <summary>
		/// Nothing is saved when the report page is left.
		/// </summary>
		private void OnExitingResultsPage(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
		{
    }

		private void OnEnteredColumnsPage(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
		{
			m_lBanner.Text					    = m_columnsBannerTitle;
			m_lBanner.Refresh();
			// Reset on every entry, so moving forward from the columns page goes only through
			// Finish and OnBFinishClick.
			m_wpColumns.CanMoveNext			  = false;
			m_wpColumns.CanFinish			    = true;

			// do any special processing
			m_dpColumns.SuspendLayout();
			try
			{
				m_dpColumns.Init();
			}
			catch (Exception ex)
			{
        OracleUILGlobal.WriteToVsActivityLog
        (
          OracleVSTraceMsgType.EXCEPTION
        , "OracleUIVImpTblWizard.OnEnteredColumnsPage"
        , "Exception when initializing Columns page"
        , 0 //HR error code
        , ex
        );		
				OracleUILGlobal.VSGPkg.ShowMessageBox
				(
					OracleUILGlobal.UILContext.MessageBoxTitle
				,	ex.Message
				,	0
				,	OracleVSGMsgBoxBtns.Ok
				,	OracleVSGMsgBoxBtn.Ok
				,	OracleVSGMsgBoxIcon.Critical
				);
				return;
			}
			m_dpColumns.ResumeLayout();
		}

		private void OnExitingColumnsPage(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
		{
			// save changes here
			m_dpColumns.SuspendLayout();
			try
			{
				// Saves on every exit except Cancel, including Back.
				if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Cancel)
				{
					m_dpColumns.Save();
				}
			}
			catch (OracleIntEx)
			{
				// okay, this means that the user canceled the task ... nothing else needs to be done
				throw new OracleIntEx(OracleIntExType.UserCancel);
			}
			catch (Exception ex)
			{
        OracleUILGlobal.WriteToVsActivityLog
        (
          OracleVSTraceMsgType.EXCEPTION
        , "OracleUIVImpTblWizard.OnExitingColumnsPage"
        , "Exception when processing user changes on exiting Columns page."
        , 0   //HR error code
        , ex
        );		
		    OracleUILGlobal.VSGPkg.ShowMessageBox
		    (
		      OracleUILGlobal.UILContext.MessageBoxTitle
		    ,	ex.Message
		    ,	0
		    ,	OracleVSGMsgBoxBtns.Ok
		    ,	OracleVSGMsgBoxBtn.Ok
		    ,	OracleVSGMsgBoxIcon.Critical
		    );
				throw new OracleIntEx(OracleIntExType.UserCancel);
			}
			m_dpColumns.ResumeLayout();
		}
		#endregion

		#region Initializations
		/// <summary>
		/// Creates the banner and the five panels, adds the panels to the base page container, and
		/// lays out the form while layout is suspended. The panels receive m_uilImpTblWizard, so
		/// the calling constructor must set that field first. The page container's size is set
		/// twice; the later 800x450 value is the one that holds. The caption set here is replaced
		/// by InitializeFromResourceFile in the full constructor, and the Cancel button's
		/// DialogResult is Cancel.
		/// </summary>
		private void InitializeComponent()
		{
      m_pbBanner                                    = new PictureBox();
      m_lBanner                                     = new Label();
			m_pBanner                                     = new Panel();
			m_dpTitle                                     = new OracleUIVImpTblTitlePanel(m_uilImpTblWizard);
			m_dpConnection                                = new OracleUIVImpTblConnectionPanel(m_uilImpTblWizard);
			m_dpTables                                    = new OracleUIVImpTblTablesPanel(m_uilImpTblWizard);
			m_dpColumns                                   = new OracleUIVImpTblColumnsPanel(m_uilImpTblWizard);
			m_dpReport                                    = new OracleUIVImpTblReportPanel(m_uilImpTblWizard);
			m_lBanner.SuspendLayout();
			m_pBanner.SuspendLayout();
			m_dpcPages.SuspendLayout();
			m_dpTitle.SuspendLayout();
			m_dpConnection.SuspendLayout();
			m_dpTables.SuspendLayout();
			m_dpColumns.SuspendLayout();
			m_dpReport.SuspendLayout();
			SuspendLayout();
			// 
			// m_pbBanner
			// 
     m_pbBanner.Image                              = OracleSVCRes.GetBitmap(OracleRESBmp.ImportTableWizard);
			m_pbBanner.BackColor                          = Color.White;
			m_pbBanner.Location                           = new Point(s_imageMarginX, s_imageMarginY);
			m_pbBanner.Name                               = "s_pbBanner";
			m_pbBanner.Size                               = new Size(s_imageLength, s_imageLength);
			m_pbBanner.SizeMode                           = PictureBoxSizeMode.StretchImage;
			m_pbBanner.TabStop                            = false;
			// 
			// m_lBanner
			// 
			m_lBanner.BackColor                           = Color.White;
			m_lBanner.Font                                = new Font("Tahoma", 10, FontStyle.Bold);
			m_lBanner.Location                            = new Point(s_labelMarginX, s_labelMarginY);
			m_lBanner.Name                                = "m_lBanner";
      m_lBanner.AutoSize                            = true;
			m_lBanner.TabIndex                            = 11;
			// 
			// m_pBanner
			// 
			m_pBanner.BackColor                           = Color.White;
			m_pBanner.BorderStyle                         = BorderStyle.None;
			m_pBanner.Controls.Add(m_lBanner);
			m_pBanner.Controls.Add(m_pbBanner);
			m_pBanner.Dock                                = DockStyle.Top;
			m_pBanner.Location                            = new Point(0, 0);
			m_pBanner.Name                                = "m_pBanner";
			m_pBanner.Size                                = new Size(ClientSize.Width, s_bannerHeight);
			m_pBanner.TabIndex                            = 1;
			Controls.Add(m_pBanner);
			// 
			// m_dpcPages
			// 
			m_dpcPages.Controls.Add(m_dpTitle);
			m_dpcPages.Controls.Add(m_dpConnection);
			m_dpcPages.Controls.Add(m_dpTables);
			m_dpcPages.Controls.Add(m_dpColumns);
			m_dpcPages.Controls.Add(m_dpReport);
			m_dpcPages.Name                               = "m_dpcPages";
			m_dpcPages.Size                               = new Size(546, 376);
			//
			//	m_dpTitle
			//
			m_dpTitle.BackColor                           = Color.White;
			m_dpTitle.Name                                = "m_dpTitle";
			m_dpTitle.TabIndex                            = 0;
			// 
			// m_dpConnection
			// 
			m_dpConnection.BackColor                      = SystemColors.ControlLight;
			m_dpConnection.Name                           = "m_dpConnection";
			m_dpConnection.TabIndex                       = 1;
			// 
			// m_dpTables
			// 
			m_dpTables.BackColor                          = SystemColors.ControlLight;
			m_dpTables.Name                               = "m_dpTables";
			m_dpTables.TabIndex                           = 2;
			// 
			// m_dpColumns
			// 
			m_dpColumns.Name                              = "m_dpColumns";
			m_dpColumns.TabIndex                          = 3;	
      // 
      // m_dpReport
      // 
      m_dpReport.BackColor                          = SystemColors.ControlLight;
      m_dpReport.Name                               = "m_dpReport";
      m_dpReport.TabIndex                           = 4;

			// 
			// OracleUIVImpTblWizard
			// 
			AutoScaleBaseSize                             = new Size(5, 14);
			BackColor                                     = SystemColors.Control;
			CausesValidation												      = false;
			HelpRequested                                 += new HelpEventHandler(OnHelpRequested);
  		// 
			// m_bCancel
  		// 
			int x1															  = s_minWidth - s_buttonGapX;
			m_bCancel.DialogResult											= DialogResult.Cancel;
      m_bCancel.Location                              = new Point(x1, s_buttonY);
  		// 
			// m_bFinish
			// 
			x1															     -= s_buttonGapX;
      m_bFinish.Location                              = new Point(x1, s_buttonY);
			// 
			// m_bNext
			// 
			x1															     -= s_buttonGapX;
			m_bNext.Location                                = new Point(x1, s_buttonY);
			// 
			// m_bBack
			// 
			x1															     -= s_buttonGapX;
      m_bBack.Location                                = new Point(x1, s_buttonY);

			m_dpcPages.Size                                 = new Size(s_minWidth, s_minHeight - s_buttonPanelHeight);
			ClientSize                                      = new Size(s_minWidth, s_minHeight);
			Name                                            = "OracleUIVImpTblWizard";
			Text                                            = "Oracle Import Table Wizard";
			MinimumSize                                     = new Size(s_minWidth, s_minHeight);
			Controls.SetChildIndex(m_dpcPages, 0);
			FormBorderStyle                                 = FormBorderStyle.Sizable;
			m_lBanner.ResumeLayout(false);
			m_pBanner.ResumeLayout(false);
			m_dpcPages.ResumeLayout(false);
			m_dpTitle.ResumeLayout(false);
			m_dpConnection.ResumeLayout(false);
			m_dpTables.ResumeLayout(false);
			m_dpColumns.ResumeLayout(false);
      m_dpReport.ResumeLayout();
			ResumeLayout(false);
		}

		private void InitializeFromResourceFile()
		{
			Icon						            = OracleSVCRes.GetIcon(OracleRESBmp.ImportTableWizard);
			// Replaces the caption set in InitializeComponent with the resource string.
			Text						            = OracleSVCRes.GetString(OracleRESStr.CaptionImpTblDialog);
			m_connectionBannerTitle	    = OracleSVCRes.GetString(OracleRESStr.LblTitleChooseConnection);
			m_tablesBannderTitle	      = OracleSVCRes.GetString(OracleRESStr.LblTitleSelectTables);
			m_columnsBannerTitle	      = OracleSVCRes.GetString(OracleRESStr.LblTitleCustomizeColumnSettings);
			m_reportBannerTitle		      = OracleSVCRes.GetString(OracleRESStr.LblTitleProgressReport);
			m_bBack.Text			          = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionPrevious);
			m_bCancel.Text			          = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel2);
		}

		#endregion

		#region F1Help handlers
		private void OnHelpRequested(object sender, HelpEventArgs e)
		{
			try
			{
				// If showing help fails, Handled stays false so the event can pass on to other
				// handlers.
				DisplayF1Help("Oracle.ODT.VSDevTools.Import_Tables_Wizard");
			}
			catch (Exception ex)
			{
        OracleSVCDbg.WriteLine(ex);	
				e.Handled					= false;
        OracleUILGlobal.WriteToVsActivityLog
        (
          OracleVSTraceMsgType.EXCEPTION
        , "OracleUIVImpTblWizard.OnHelpRequested"
        , "Exception when launching F1 help for Import Tables Wizard."
        , 0  //HR error code
        , ex
        );		
				return;
			}
			e.Handled					= true;
		}
		#endregion
	}
}
