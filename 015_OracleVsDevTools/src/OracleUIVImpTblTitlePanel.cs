/*
 * Builds the wizard's welcome page: a picture docked on the left, a bold title, a description, a
 * hint to click next, and a checkbox. The constructor first creates and configures the controls,
 * then fills their image and text from resources. OnSizeChanged places the text controls relative
 * to the picture and the content area's size. The checkbox is loaded from the Import Tables Wizard
 * configuration and written back on every change. Read and write failures are caught and logged
 * rather than thrown.
 */
namespace Oracle.VsDevTools
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// Title page.
  /// This type is internal.
  /// </summary>
  /// 
  internal class OracleUIVImpTblTitlePanel : OracleUIVImpTblDynamicPanel
  {
    #region Constructors

    internal OracleUIVImpTblTitlePanel(OracleUILImpTblWizard uilImpTblWizard)
      : base(uilImpTblWizard)
    {
      // This order is required: InitializeFromResourceFile sets Image and Text on controls that
      // InitialComponent2 creates.
      InitialComponent2();
      InitializeFromResourceFile();
    }
    #endregion

    #region Protected Methods

    protected override void OnSizeChanged(System.EventArgs e)
    {
      //Layout controls in the Welcome panel.

      base.OnSizeChanged(e);
      m_pContent.Location = new Point(0, 0);
      int width, height;
      width = m_pContent.ClientSize.Width;
      height = m_pContent.ClientSize.Height;
      // The picture is 200 pixels wide at the full content height. The title starts 15 pixels to
      // its right and 10 from the top, at (215, 10).
      m_pbTitle.Size = new Size (s_imageWidth, height);
      m_lTitle.Location = new Point (m_pbTitle.Right + s_contentMarginX, s_contentMarginX-5);
      // The hint sits 40 pixels above the bottom and the checkbox 80, so a 400-pixel-high area
      // puts them at y 360 and 320.
      m_lTitleClickNext.Location = new Point (m_lTitle.Left, height - 40);
      m_cTitleNoShow.Location = new Point (m_lTitle.Left, height - 80);
      
      // The description starts 10 pixels below the title. Its width keeps 30 pixels of margin on
      // the right: a 600-wide area gives 600 - 215 - 30 = 355.
      m_lTitleDescription.Location = 
        new Point (m_lTitle.Left, m_lTitle.Bottom + 10);
      // Description height is the checkbox top minus the title bottom minus 10, so it
      // grows with the panel. It can go negative when the panel is small.
      m_lTitleDescription.Size = 
        new Size(width - m_lTitle.Left - 2 * s_contentMarginX, 
                 m_cTitleNoShow.Top - m_lTitle.Bottom - 10);
    }
    #endregion

    #region Private Methods

    private void InitialComponent2()
    {
      m_cTitleNoShow = new System.Windows.Forms.CheckBox();
      m_lTitleDescription = new System.Windows.Forms.Label();
      m_lTitle = new System.Windows.Forms.Label();
      m_lTitleClickNext = new System.Windows.Forms.Label();
      m_pbTitle = new System.Windows.Forms.PictureBox();
      
      m_pContent.Controls.Add(m_cTitleNoShow);
      m_pContent.Controls.Add(m_lTitleDescription);
      m_pContent.Controls.Add(m_lTitle);
      m_pContent.Controls.Add(m_lTitleClickNext);
      m_pContent.Controls.Add(m_pbTitle);
      
      //m_cTitleNoShow
      m_cTitleNoShow.Anchor = 
        System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      m_cTitleNoShow.BackColor = System.Drawing.Color.Transparent;
      m_cTitleNoShow.Name = "m_cTitleNoShow";
      // AutoSize lets the checkbox fit its localized caption.
      m_cTitleNoShow.AutoSize = true;
      m_cTitleNoShow.TabIndex = 0;

      //m_lTitleDescription
      m_lTitleDescription.Location = new System.Drawing.Point(182, 60);
      m_lTitleDescription.Name = "m_lTitleDescription";

      //m_lTitle
      m_lTitle.BackColor = System.Drawing.Color.Transparent;
      // With AutoSize on, the title's height follows its bold 12-point font, and that height sets
      // where the description begins in OnSizeChanged.
      m_lTitle.AutoSize = true;
      m_lTitle.Font = new Font("Tahoma", 12, FontStyle.Bold);
      m_lTitle.Name = "m_lTitle";

      //m_lTitleClickNext
      m_lTitleClickNext.Location = new System.Drawing.Point(182, 300);
      m_lTitleClickNext.Name = "m_lTitleClickNext";
      m_lTitleClickNext.AutoSize = true;

      //m_pbTitle
      m_pbTitle.BackColor = System.Drawing.Color.White;
      m_pbTitle.Location = new System.Drawing.Point(0, 0);
      m_pbTitle.Dock = System.Windows.Forms.DockStyle.Left;
      m_pbTitle.Name = "m_pbTitle";
      // StretchImage scales the bitmap to the 200-pixel-wide, full-height box regardless of its
      // own aspect ratio.
      m_pbTitle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      m_pbTitle.TabStop = false;
      
      //OracleUIVImpTblTitlePanel
      m_pContent.BackColor = System.Drawing.Color.White;

      // isSet starts as false, so the checkbox still gets a value if the configuration read
      // throws.
      bool isSet = false;
      try
      {
        OracleSVCCfg.ReadImpTblWizardCfg(out isSet);
      }
      catch (Exception ex)
      {
        // A failed read is written to debug output and the Visual Studio activity log, and the
        // page still opens.
        OracleSVCDbg.WriteLine (ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVImpTblTitlePanel.InitialComponent2",
          "Exception when reading Import Tables Wizard configuration from windows registry.", 0, ex);
      }
      // Checked is set before CheckedChanged is hooked up, so loading the stored value does not
      // trigger a write back to the configuration.
      m_cTitleNoShow.Checked = isSet;
      
      m_cTitleNoShow.CheckedChanged += new System.EventHandler(OnCTitleNoShowCheckedChanged);
    }

    private void InitializeFromResourceFile()
    {
      m_pbTitle.Image = OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAStartPage);
      
      m_cTitleNoShow.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDontShowPageAgain);
      m_lTitleDescription.Text = OracleSVCRes.GetString(OracleRESStr.CaptionImportTableWizDescription);
      m_lTitle.Text = OracleSVCRes.GetString(OracleRESStr.CaptionWelcomeToImportTableWiz);
      m_lTitleClickNext.Text =  OracleSVCRes.GetString(OracleRESStr.CaptionClickNextToContinue);

    }

    /// <summary>
    /// Each toggle is saved at once. If the write fails, it is logged and the checkbox keeps the
    /// state the user chose.
    /// </summary>
    private void OnCTitleNoShowCheckedChanged(object sender, EventArgs e)
    {
      try
      {
        bool isSet = m_cTitleNoShow.Checked;
        OracleSVCCfg.WriteImpTblWizardCfg(isSet);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine (ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVImpTblTitlePanel.OnCTitleNoShowCheckedChanged",
          "Exception when processing Do not show title page checkbox checked status change.", 0, ex);
      }
    }
    #endregion

    #region Private Fields

    /// <summary>
    /// Layout sizes used by OnSizeChanged: the picture width and the horizontal margin around the
    /// text column.
    /// </summary>
    private static readonly int s_imageWidth = 200;
    private static readonly int s_contentMarginX = 15;
    #endregion

    #region Control Instances
    protected System.Windows.Forms.CheckBox m_cTitleNoShow;
    protected System.Windows.Forms.Label m_lTitleDescription;
    protected System.Windows.Forms.Label m_lTitle;
    protected System.Windows.Forms.Label m_lTitleClickNext;
    private System.Windows.Forms.PictureBox m_pbTitle;
    #endregion
	}
}
