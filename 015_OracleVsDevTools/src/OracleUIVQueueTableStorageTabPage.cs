/*
 * Builds and runs the Storage tab of a queue table editor. The tab has a fixed layout of text
 * boxes and combo boxes for tablespace, block parameters, extents, free lists, buffer pool and
 * logging. Each input is wrapped in a controller bound to one column of the first row of the
 * QTableStorageOptions table. InitializeControls creates the controls, replaces their captions
 * from resources, and then creates the controllers and hooks up their Populating, Refreshing,
 * Committing and Committed handlers. Refresh gives every controller the current row and then
 * refreshes each one. Refresh handlers turn column values into text, and commit handlers trim and
 * check the text, then either store DBNull, an identifier or a range-checked decimal, or show an
 * error and clear CommitOk.
 */
namespace Oracle.VsDevTools {
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Collections;
  using System.Data;


  using Oracle.Management.Omo;

  /// <summary>
  /// Storage tab page. Its fields fall into plain WinForms controls and the controllers that wrap
  /// them. Only the controllers move values between the controls and the data row. m_genControllers
  /// keeps the controllers in creation order, and that order is used when they are refreshed and
  /// disposed.
  /// </summary>
  public class OracleUIVQueueTableStorageTabPage: OracleUIVTabPageBase {

    /// <summary>
    /// List of general controllers.
    /// </summary>
    private ArrayList                   m_genControllers;

    /// <summary>
    /// Reference to UIL edit page.
    /// </summary>
    private OracleUILQueueTableStoragePage m_uilQueueTableStoragePage;





    //-----------------------------------------------
    // Controls
    //-----------------------------------------------


    /// <summary>
    /// Panel for layout, top section.
    /// </summary>
    private Panel m_topPanel;

    /// <summary>
    /// tablespace label.
    /// </summary>
    private Label m_tableSpaceLabel;

    /// <summary>
    /// tablespace data.
    /// </summary>
    private ComboBox m_tableSpaceComboBox;

    /// <summary>
    /// PctFree label.
    /// </summary>
    private Label m_pctFreeLabel;

    /// <summary>
    /// PctFree data.
    /// </summary>
    private TextBox m_pctFreeTextBox;
    
    /// <summary>
    /// PctUsed label.
    /// </summary>
    private Label m_pctUsedLabel;

    /// <summary>
    /// PctUsed data.
    /// </summary>
    private TextBox m_pctUsedTextBox;

    /// <summary>
    /// IniTrans label.
    /// </summary>
    private Label m_iniTransLabel;

    /// <summary>
    /// IniTrans data.
    /// </summary>
    private TextBox m_iniTransTextBox;

    /// <summary>
    /// MaxTrans label.
    /// </summary>
    private Label m_maxTransLabel;

    /// <summary>
    /// MaxTrans data.
    /// </summary>
    private TextBox m_maxTransTextBox;

    /// <summary>
    /// Panel for layout, extents section.
    /// </summary>
    private GroupBox m_extGroupBox;

    /// <summary>
    /// Initial extent label.
    /// </summary>
    private Label m_initialExtLabel;

    /// <summary>
    /// Initial extent data.
    /// </summary>
    private TextBox m_initialExtTextBox;

    /// <summary>
    /// Initial extent units data.
    /// </summary>
    private ComboBox m_initialExtUnitsComboBox;

    /// <summary>
    /// Next extent label.
    /// </summary>
    private Label m_nextExtLabel;

    /// <summary>
    /// Next extent data.
    /// </summary>
    private TextBox m_nextExtTextBox;

    /// <summary>
    /// Next extent units data.
    /// </summary>
    private ComboBox m_nextExtUnitsComboBox;

    /// <summary>
    /// Min extent label.
    /// </summary>
    private Label m_minExtLabel;

    /// <summary>
    /// Min extent data.
    /// </summary>
    private TextBox m_minExtTextBox;

    /// <summary>
    /// Max extent label.
    /// </summary>
    private Label m_maxExtLabel;

    /// <summary>
    /// Max extent data.
    /// </summary>
    private ComboBox m_maxExtComboBox;

    /// <summary>
    /// Pct Inc label.
    /// </summary>
    private Label m_pctIncreaseLabel;

    /// <summary>
    /// Pct Inc data.
    /// </summary>
    private TextBox m_pctIncreaseTextBox;

    /// <summary>
    /// Panel for layout, freelist section.
    /// </summary>
    private GroupBox m_freeListsGroupBox;

    /// <summary>
    /// Freelist group label.
    /// </summary>
    private Label m_listGroupsLabel;

    /// <summary>
    /// Freelist group data.
    /// </summary>
    private TextBox m_listGroupsTextBox;

    /// <summary>
    /// Freelist label.
    /// </summary>
    private Label m_listsLabel;

    /// <summary>
    /// Freelist group assignment data.
    /// </summary>
    private TextBox m_listsTextBox;

    /// <summary>
    /// Panel for layout, options section.
    /// </summary>
    private GroupBox m_optionsGroupBox;

    /// <summary>
    /// buffer pool label.
    /// </summary>
    private Label m_bufferPoolLabel;

    /// <summary>
    /// buffer pool data.
    /// </summary>
    private ComboBox m_bufferPoolComboBox;

    /// <summary>
    /// logging label.
    /// </summary>
    private Label m_loggingLabel;

    /// <summary>
    /// logging data.
    /// </summary>
    private ComboBox m_loggingComboBox;



    /// <summary>
    /// Tablespaces
    /// </summary>
    private OracleUIVConComboBox m_cbcStoTablespaces;
  
    /// <summary>
    /// Pct Free
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoPctFree;

    /// <summary>
    /// Pct Used
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoPctUsed;

    /// <summary>
    /// Ini trans
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoIniTrans;

    /// <summary>
    /// Max trans
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoMaxTrans;


    /// <summary>
    /// Initial extent.
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoIniExt;

    /// <summary>
    /// Initial extent units
    /// </summary>
    private OracleUIVConComboBox      m_cbcStoIniExtUnits;


    /// <summary>
    /// Next extent.
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoNextExt;

    /// <summary>
    /// Next extent units.
    /// </summary>
    private OracleUIVConComboBox      m_cbcStoNextExtUnits;



    /// <summary>
    /// Min extent.
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoMinExt;



    /// <summary>
    /// Max extent.
    /// </summary>
    private OracleUIVConComboBox      m_cbcStoMaxExt;
  


    /// <summary>
    /// Pct increase.
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoPctInc;


    /// <summary>
    /// Freelists
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoFreelists;


    /// <summary>
    /// Freelist groups
    /// </summary>
    private OracleUIVConTextBox       m_tbcStoFreelistGroups;
  

    /// <summary>
    /// Buffer pool
    /// </summary>
    private OracleUIVConComboBox  m_cbcStoBufferPool;

    /// <summary>
    /// Logging
    /// </summary>
    private OracleUIVConComboBox  m_cbcStoLogging;



    /// <summary>
    /// Passes the UIL page to the base page. It also keeps a typed reference, which later supplies
    /// the connection context for fetching tablespaces and the DataSet that RefreshAll reads.
    /// </summary>
    public OracleUIVQueueTableStorageTabPage(OracleUILTabPageBase uil):base(uil) {
      // The explicit cast throws InvalidCastException when uil is not an
      // OracleUILQueueTableStoragePage, so this tab can only be built on top of that page type.
      m_uilQueueTableStoragePage = (OracleUILQueueTableStoragePage) uil;
    }



    /// <summary>
    /// Order matters here. All controls are created and placed with hard-coded captions, then
    /// InitializeControlsFromResource overwrites the captions, and only then does
    /// InitializeControllers wrap the controls. The controllers take the control instances in their
    /// constructors, so they must be built after every control exists.
    /// </summary>
    public override void InitializeControls() {
      base.InitializeControls();
      
      // === Controls ====

      m_tableSpaceLabel = new Label();
      // The captions set in this method are placeholders. InitializeControlsFromResource replaces
      // each label text, each group box text and the page text once the layout is finished.
      m_tableSpaceLabel.Name = "m_tableSpaceLabel";
      m_tableSpaceLabel.Text = "Ta&blespace:";
      // The top section is laid out as two columns. Left labels sit at x=5 and their inputs at
      // x=100. Right labels sit at x=215 and their inputs at x=315. Rows step down by 25 pixels:
      // 10, 35, 60.
      m_tableSpaceLabel.Location = new Point(5, 10);
      m_tableSpaceLabel.Size = new Size(90, 20);

      m_tableSpaceComboBox = new ComboBox();
      m_tableSpaceComboBox.Name = "m_tableSpaceComboBox";
      m_tableSpaceComboBox.Location = new Point(100, 10);
      // The tablespace box starts at x=100 and is 305 wide, so it ends at x=405 and spans both
      // columns. This lines up with the right edge of the MaxTrans and PctUsed boxes (315 + 90).
      m_tableSpaceComboBox.Size = new Size(305, 20);


      m_pctFreeLabel = new Label();
      m_pctFreeLabel.Name = "m_pctFreeLabel";
      m_pctFreeLabel.Text = "Pct&Free:";
      m_pctFreeLabel.Location = new Point(5, 35);
      m_pctFreeLabel.Size = new Size(90, 20);

      m_pctFreeTextBox = new TextBox();
      // Each numeric text box limits typed input to 30 characters. The commit handlers still trim
      // and parse whatever text reaches them.
      m_pctFreeTextBox.MaxLength = 30;
      m_pctFreeTextBox.Name = "m_pctFreeTextBox";
      m_pctFreeTextBox.Location = new Point(100, 35);
      m_pctFreeTextBox.Size = new Size(90, 20);
      m_pctFreeTextBox.Text = string.Empty;




      m_pctUsedLabel = new Label();
      m_pctUsedLabel.Name = "m_pctUsedLabel";
      m_pctUsedLabel.Text = "Pct&Used:";
      m_pctUsedLabel.Location = new Point(215, 35);
      m_pctUsedLabel.Size = new Size(90, 20);
      // Labels in the right column are right-aligned, so their text sits against the input box
      // that starts at x=315.
      m_pctUsedLabel.TextAlign = ContentAlignment.TopRight;

      m_pctUsedTextBox = new TextBox();
      m_pctUsedTextBox.MaxLength = 30;
      m_pctUsedTextBox.Name = "m_pctUsedTextBox";
      m_pctUsedTextBox.Location = new Point(315, 35);
      m_pctUsedTextBox.Size = new Size(90, 20);
      m_pctUsedTextBox.Text = string.Empty;







      m_iniTransLabel = new Label();
      m_iniTransLabel.Name = "m_iniTransLabel";
      m_iniTransLabel.Text = "IniTr&ans:";
      m_iniTransLabel.Location = new Point(5, 60);
      m_iniTransLabel.Size = new Size(90, 20);

      m_iniTransTextBox = new TextBox();
      m_iniTransTextBox.MaxLength = 30;
      m_iniTransTextBox.Name = "m_iniTransTextBox";
      m_iniTransTextBox.Location = new Point(100, 60);
      m_iniTransTextBox.Size = new Size(90, 20);
      m_iniTransTextBox.Text = string.Empty;





      m_maxTransLabel = new Label();
      m_maxTransLabel.Name = "m_maxTransLabel";
      m_maxTransLabel.Text = "Max&Trans:";
      m_maxTransLabel.Location = new Point(215, 60);
      m_maxTransLabel.Size = new Size(90, 20);
      m_maxTransLabel.TextAlign = ContentAlignment.TopRight;

      m_maxTransTextBox = new TextBox();
      m_maxTransTextBox.MaxLength = 30;
      m_maxTransTextBox.Name = "m_maxTransTextBox";
      m_maxTransTextBox.Location = new Point(315, 60);
      m_maxTransTextBox.Size = new Size(90, 20);
      m_maxTransTextBox.Text = string.Empty;




      // Child positions are relative to their container. The panel at (10,0), 420 by 85, holds
      // rows at y=10, 35 and 60 inside it, and the extents group below it starts at page y=85.
      m_topPanel = new Panel();
      m_topPanel.Name = "m_topPanel";
      m_topPanel.Location = new Point(10, 0);
      m_topPanel.Size = new Size(420, 85);
      m_topPanel.Controls.Add(m_tableSpaceLabel);
      m_topPanel.Controls.Add(m_tableSpaceComboBox);
      m_topPanel.Controls.Add(m_pctFreeLabel);
      m_topPanel.Controls.Add(m_pctFreeTextBox);
      m_topPanel.Controls.Add(m_pctUsedLabel);
      m_topPanel.Controls.Add(m_pctUsedTextBox);
      m_topPanel.Controls.Add(m_iniTransLabel);
      m_topPanel.Controls.Add(m_iniTransTextBox);
      m_topPanel.Controls.Add(m_maxTransLabel);
      m_topPanel.Controls.Add(m_maxTransTextBox);



      // Inside the Extents group, rows run at y=15, 40, 65, 90 and 115. Initial and Next each have
      // a third column at x=200 for the units combo box.
      m_initialExtLabel = new Label();
      m_initialExtLabel.Name = "m_initialExtLabel";
      m_initialExtLabel.Text = "&Initial:";
      m_initialExtLabel.Location = new Point(10, 15);
      m_initialExtLabel.Size = new Size(90, 20);

      m_initialExtTextBox = new TextBox();
      m_initialExtTextBox.MaxLength = 30;
      m_initialExtTextBox.Name = "m_initialExtTextBox";
      m_initialExtTextBox.Location = new Point(100, 15);
      m_initialExtTextBox.Size = new Size(90, 20);
      m_initialExtTextBox.Text = string.Empty;

      m_initialExtUnitsComboBox = new ComboBox();
      // DropDownList lets the user pick only listed units and not type free text.
      // InitializeControllers sets the same style again before wrapping the box.
      m_initialExtUnitsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      m_initialExtUnitsComboBox.Name = "m_initialExtUnitsComboBox";
      m_initialExtUnitsComboBox.Location = new Point(200, 15);
      m_initialExtUnitsComboBox.Size = new Size(70, 20);

      m_nextExtLabel = new Label();
      m_nextExtLabel.Name = "m_nextExtLabel";
      m_nextExtLabel.Text = "N&ext:";
      m_nextExtLabel.Location = new Point(10, 40);
      m_nextExtLabel.Size = new Size(90, 20);

      m_nextExtTextBox = new TextBox();
      m_nextExtTextBox.MaxLength = 30;
      m_nextExtTextBox.Name = "m_nextExtTextBox";
      m_nextExtTextBox.Location = new Point(100, 40);
      m_nextExtTextBox.Size = new Size(90, 20);
      m_nextExtTextBox.Text = string.Empty;

      m_nextExtUnitsComboBox = new ComboBox();
      m_nextExtUnitsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      m_nextExtUnitsComboBox.Name = "m_nextExtUnitsComboBox";
      m_nextExtUnitsComboBox.Location = new Point(200, 40);
      m_nextExtUnitsComboBox.Size = new Size(70, 20);

      m_minExtLabel = new Label();
      m_minExtLabel.Name = "m_minExtLabel";
      m_minExtLabel.Text = "&Min:";
      m_minExtLabel.Location = new Point(10, 65);
      m_minExtLabel.Size = new Size(90, 20);

      m_minExtTextBox = new TextBox();
      m_minExtTextBox.MaxLength = 30;
      m_minExtTextBox.Name = "m_minExtTextBox";
      m_minExtTextBox.Location = new Point(100, 65);
      m_minExtTextBox.Size = new Size(90, 20);
      m_minExtTextBox.Text = string.Empty;

      m_maxExtLabel = new Label();
      m_maxExtLabel.Name = "m_maxExtLabel";
      m_maxExtLabel.Text = "Ma&x";
      m_maxExtLabel.Location = new Point(10, 90);
      m_maxExtLabel.Size = new Size(90, 20);

      // No style is set here. InitializeControllers later sets DropDown, so this box accepts a
      // typed number as well as the UNLIMITED list item.
      m_maxExtComboBox = new ComboBox();
      m_maxExtComboBox.Name = "m_maxExtComboBox";
      m_maxExtComboBox.Location = new Point(100, 90);
      m_maxExtComboBox.Size = new Size(90, 20);

      m_pctIncreaseLabel = new Label();
      m_pctIncreaseLabel.Name = "m_pctIncreaseLabel";
      m_pctIncreaseLabel.Text = "P&ctIncrease:";
      m_pctIncreaseLabel.Location = new Point(10, 115);
      m_pctIncreaseLabel.Size = new Size(90, 20);

      m_pctIncreaseTextBox = new TextBox();
      m_pctIncreaseTextBox.MaxLength = 30;
      m_pctIncreaseTextBox.Name = "m_pctIncreaseTextBox";
      m_pctIncreaseTextBox.Location = new Point(100, 115);
      m_pctIncreaseTextBox.Size = new Size(90, 20);
      m_pctIncreaseTextBox.Text = string.Empty;

      // The group is placed at page y=85 with height 140, so it covers y=85 to 225. That leaves a
      // gap before the Free Lists and Options groups at y=230.
      m_extGroupBox = new GroupBox();
      m_extGroupBox.Name = "m_extGroupBox";
      m_extGroupBox.Text = "Extents";
      m_extGroupBox.Location = new Point(10, 85);
      m_extGroupBox.Size = new Size(405, 140);
      m_extGroupBox.Controls.Add(m_initialExtLabel);
      m_extGroupBox.Controls.Add(m_initialExtTextBox);
      m_extGroupBox.Controls.Add(m_initialExtUnitsComboBox);
      m_extGroupBox.Controls.Add(m_nextExtLabel);
      m_extGroupBox.Controls.Add(m_nextExtTextBox);
      m_extGroupBox.Controls.Add(m_nextExtUnitsComboBox);
      m_extGroupBox.Controls.Add(m_minExtLabel);
      m_extGroupBox.Controls.Add(m_minExtTextBox);
      m_extGroupBox.Controls.Add(m_maxExtLabel);
      m_extGroupBox.Controls.Add(m_maxExtComboBox);
      m_extGroupBox.Controls.Add(m_pctIncreaseLabel);
      m_extGroupBox.Controls.Add(m_pctIncreaseTextBox);


      m_listGroupsLabel = new Label();
      m_listGroupsLabel.Name = "m_listGroupsLabel";
      m_listGroupsLabel.Text = "List g&roups:";
      m_listGroupsLabel.Location = new Point(10, 15);
      m_listGroupsLabel.Size = new Size(90, 20);

      m_listGroupsTextBox = new TextBox();
      m_listGroupsTextBox.MaxLength = 30;
      m_listGroupsTextBox.Name = "m_listGroupsTextBox";
      m_listGroupsTextBox.Location = new Point(100, 15);
      m_listGroupsTextBox.Size = new Size(90, 20);
      m_listGroupsTextBox.Text = string.Empty;

      m_listsLabel = new Label();
      m_listsLabel.Name = "m_listsLabel";
      m_listsLabel.Text = "&Lists:";
      m_listsLabel.Location = new Point(10, 40);
      m_listsLabel.Size = new Size(90, 20);

      m_listsTextBox = new TextBox();
      m_listsTextBox.MaxLength = 30;
      m_listsTextBox.Name = "m_listsTextBox";
      m_listsTextBox.Location = new Point(100, 40);
      m_listsTextBox.Size = new Size(90, 20);
      m_listsTextBox.Text = string.Empty;

      m_freeListsGroupBox = new GroupBox();
      m_freeListsGroupBox.Name = "m_freeListsGroupBox";
      m_freeListsGroupBox.Text = "Free Lists";
      // Free Lists (x=10) and Options (x=215) share one row, each 200 by 65. Their inner rows are
      // at y=15 and y=40.
      m_freeListsGroupBox.Location = new Point(10, 230);
      m_freeListsGroupBox.Size = new Size(200, 65);
      m_freeListsGroupBox.Controls.Add(m_listGroupsLabel);
      m_freeListsGroupBox.Controls.Add(m_listGroupsTextBox);
      m_freeListsGroupBox.Controls.Add(m_listsLabel);
      m_freeListsGroupBox.Controls.Add(m_listsTextBox);

      m_bufferPoolLabel = new Label();
      m_bufferPoolLabel.Name = "m_bufferPoolLabel";
      m_bufferPoolLabel.Text = "Buffer p&ool:";
      m_bufferPoolLabel.Location = new Point(10, 15);
      m_bufferPoolLabel.Size = new Size(90, 20);

      m_bufferPoolComboBox = new ComboBox();
      m_bufferPoolComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      m_bufferPoolComboBox.Name = "m_bufferPoolComboBox";
      m_bufferPoolComboBox.Location = new Point(100, 15);
      m_bufferPoolComboBox.Size = new Size(90, 20);

      m_loggingLabel = new Label();
      m_loggingLabel.Name = "m_loggingLabel";
      m_loggingLabel.Text = "Lo&gging:";
      m_loggingLabel.Location = new Point(10, 40);
      m_loggingLabel.Size = new Size(90, 20);

      m_loggingComboBox = new ComboBox();
      m_loggingComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      m_loggingComboBox.Name = "m_loggingComboBox";
      m_loggingComboBox.Location = new Point(100, 40);
      m_loggingComboBox.Size = new Size(90, 20);

      m_optionsGroupBox = new GroupBox();
      m_optionsGroupBox.Name = "m_optionsGroupBox";
      m_optionsGroupBox.Text = "Options";
      m_optionsGroupBox.Location = new Point(215, 230);
      m_optionsGroupBox.Size = new Size(200, 65);
      m_optionsGroupBox.Controls.Add(m_bufferPoolLabel);
      m_optionsGroupBox.Controls.Add(m_bufferPoolComboBox);
      m_optionsGroupBox.Controls.Add(m_loggingLabel);
      m_optionsGroupBox.Controls.Add(m_loggingComboBox);

      // === Page ====
      this.Name = "OracleUIVQueueTableStorageTabPage";
      // The page size exceeds the content, which ends near x=430 and y=295, so there is spare area
      // to the right and below.
      this.Size = new Size(645, 495);
      this.Text = "Storage";
      // Only the four containers are added to the page. The individual labels and inputs become
      // part of the page through their panel or group box.
      this.Controls.Add(m_topPanel);
      this.Controls.Add(m_extGroupBox);
      this.Controls.Add(m_freeListsGroupBox);
      this.Controls.Add(m_optionsGroupBox);

      // === Resource-related initialization
      InitializeControlsFromResource();

      // === Control Interfacing Initialization ===
      InitializeControllers();
    }



    /// <summary>
    /// Locale-related initialization.
    /// </summary>
    public override void InitializeControlsFromResource() {
      // The base captions are loaded first. Then every caption set in InitializeControls,
      // including the page Text, is overwritten from resource strings, so any mnemonic shown after
      // this comes from the resource text.
      base.InitializeControlsFromResource();

      this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionStorage);
      m_tableSpaceLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionTablespace);
      m_pctFreeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPctFree);
      m_pctUsedLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPctUsed);
      m_iniTransLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionInitTrans);
      m_maxTransLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMaxTrans);
      m_initialExtLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionInitial);
      m_nextExtLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionNext);
      m_minExtLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMin1);
      m_maxExtLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionMax);
      m_pctIncreaseLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPctIncrease);
      m_extGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionStorageExtents);
      m_listGroupsLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionStorageListGroup);
      m_listsLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionStorageList);
      m_freeListsGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionFreeLists);
      m_bufferPoolLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionBufferPool);
      m_loggingLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionLogging);
      m_optionsGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOptions);
    }




    //-------------------------------------------------------------
    // Initialization
    //-------------------------------------------------------------
    
    /// <summary>
    /// Initialize controllers.
    /// </summary>
    private void InitializeControllers() {

      // Initialize controller list
      m_genControllers = new ArrayList();


      //-----------------------------------------------
      // tableSpaceComboBox
      //-----------------------------------------------
      m_tableSpaceComboBox.DropDownStyle = ComboBoxStyle.DropDown;
      // The tablespace controller is bound to the "Tablespace" column. The DropDown style set just
      // above lets a user type a name that is not in the fetched list. OnStoTablespacesCommitting
      // then turns that name into an identifier.
      m_cbcStoTablespaces = new OracleUIVConComboBox(
                      m_tableSpaceComboBox, 
                      new string[] { "Tablespace" }); 
      // OR-ing None into the flags adds nothing, so the combined value equals Complete alone.
      m_cbcStoTablespaces.Options         = OracleUIVConOptions.None
                                          | OracleUIVConOptions.None
                                          | OracleUIVConOptions.Complete 
                                          | OracleUIVConOptions.None
                                          | OracleUIVConOptions.None;
      // Populating fills names from the database, Refreshing shows the stored identifier, and
      // Committing turns the typed text into an identifier or DBNull.
      m_cbcStoTablespaces.Populating     += new OracleUIVConComboBoxPopulatingEventHandler(OnStoTablespacesPopulating);
      m_cbcStoTablespaces.Refreshing     += new OracleUIVConRefreshEventHandler(OnStoTablespacesRefreshing);
      m_cbcStoTablespaces.Committing     += new OracleUIVConCommitEventHandler(OnStoTablespacesCommitting);
      // The add order into m_genControllers decides the order in which RefreshAll refreshes the
      // controllers and Dispose disposes them.
      m_genControllers.Add(m_cbcStoTablespaces);


       
      //-----------------------------------------------
      // pctFreeTextBox     
      //-----------------------------------------------
      m_tbcStoPctFree = new OracleUIVConTextBox(m_pctFreeTextBox, 
                              new string[] { "PctFree" });
      // PctFree is bound to column "PctFree". Its commit handler accepts 0 to 99 and allows blank
      // only on a new table.
      m_tbcStoPctFree.Committing     += new OracleUIVConCommitEventHandler(OnStoPctFreeCommitting);
      m_tbcStoPctFree.Refreshing     += new OracleUIVConRefreshEventHandler(OnStoPctFreeRefreshing);
      m_genControllers.Add(m_tbcStoPctFree);
      
      //-----------------------------------------------
      // pctUsedTextBox     
      //-----------------------------------------------
      m_tbcStoPctUsed = new OracleUIVConTextBox(m_pctUsedTextBox, 
                                    new string[] { "PctUsed" });
      // PctUsed allows blank on an existing table too, provided the loaded original value was
      // DBNull.
      m_tbcStoPctUsed.Committing     += new OracleUIVConCommitEventHandler(OnStoPctUsedCommitting);
      m_tbcStoPctUsed.Refreshing     += new OracleUIVConRefreshEventHandler(OnStoPctUsedRefreshing);
      m_genControllers.Add(m_tbcStoPctUsed);

      //-----------------------------------------------
      // iniTransTextBox     
      //-----------------------------------------------
      m_tbcStoIniTrans = new OracleUIVConTextBox(m_iniTransTextBox, 
                                    new string[] { "InitTrans" });
      // IniTrans and MaxTrans share the 1 to 255 range and follow the same blank rule as PctUsed.
      m_tbcStoIniTrans.Committing    += new OracleUIVConCommitEventHandler(OnStoIniTransCommitting);
      m_tbcStoIniTrans.Refreshing    += new OracleUIVConRefreshEventHandler(OnStoIniTransRefreshing);
      m_genControllers.Add(m_tbcStoIniTrans);

      //-----------------------------------------------
      // maxTransTextBox     
      //-----------------------------------------------
      m_tbcStoMaxTrans = new OracleUIVConTextBox(m_maxTransTextBox, 
                                    new string[] { "MaxTrans" });
      m_tbcStoMaxTrans.Committing    += new OracleUIVConCommitEventHandler(OnStoMaxTransCommitting);
      m_tbcStoMaxTrans.Refreshing    += new OracleUIVConRefreshEventHandler(OnStoMaxTransRefreshing);
      m_genControllers.Add(m_tbcStoMaxTrans);

 
      //-----------------------------------------------
      // initialExtTextBox     
      //-----------------------------------------------
      m_tbcStoIniExt = new OracleUIVConTextBox(m_initialExtTextBox, 
                                    new string[] { "InitExt" });
      // Only the initial and next extent controllers have a Committed handler. It writes the
      // matching units column directly in the row after the extent value changes.
      m_tbcStoIniExt.Committing      += new OracleUIVConCommitEventHandler(OnStoIniExtCommitting);
      m_tbcStoIniExt.Committed       += new OracleUIVConCommitEventHandler(OnStoIniExtCommitted);
      m_tbcStoIniExt.Refreshing      += new OracleUIVConRefreshEventHandler(OnStoIniExtRefreshing);
      m_genControllers.Add(m_tbcStoIniExt);

      //-----------------------------------------------
      // initialExtUnitsComboBox   
      //-----------------------------------------------
      m_initialExtUnitsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      m_cbcStoIniExtUnits = new OracleUIVConComboBox(m_initialExtUnitsComboBox, 
                                    new string[] { "InitExtUnit" });
      // The units list is built by OnStoIniExtUnitsPopulating from the row's InitExt and
      // InitExtUnit columns. The controller is declared as depending on the initial extent
      // controller, whose committed value drives what the list offers.
      m_cbcStoIniExtUnits.Options     = OracleUIVConOptions.CbPopulateItemsOncePerEdit;
      m_cbcStoIniExtUnits.Refreshing += new OracleUIVConRefreshEventHandler(OnStoIniExtUnitsRefreshing);
      m_cbcStoIniExtUnits.Populating += new OracleUIVConComboBoxPopulatingEventHandler(OnStoIniExtUnitsPopulating);
      m_cbcStoIniExtUnits.DependsOn(new OracleUIVController[] 
                                    { m_tbcStoIniExt });
      m_genControllers.Add(m_cbcStoIniExtUnits);


      //-----------------------------------------------
      // nextExtTextBox     
      //-----------------------------------------------
      m_tbcStoNextExt = new OracleUIVConTextBox(m_nextExtTextBox, 
                                      new string[] { "NextExt" });
      m_tbcStoNextExt.Committing     += new OracleUIVConCommitEventHandler(OnStoNextExtCommitting);
      m_tbcStoNextExt.Committed      += new OracleUIVConCommitEventHandler(OnStoNextExtCommitted);
      m_tbcStoNextExt.Refreshing     += new OracleUIVConRefreshEventHandler(OnStoNextExtRefreshing);
      m_genControllers.Add(m_tbcStoNextExt);

      //-----------------------------------------------
      // nextExtUnitsComboBox   
      //-----------------------------------------------
      m_nextExtUnitsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      // This mirrors the initial extent units setup but uses the NextExt and NextExtUnit columns.
      m_cbcStoNextExtUnits = new OracleUIVConComboBox(m_nextExtUnitsComboBox, 
                                      new string[] { "NextExtUnit" });
      m_cbcStoNextExtUnits.Options     = OracleUIVConOptions.CbPopulateItemsOncePerEdit;
      m_cbcStoNextExtUnits.Refreshing += new OracleUIVConRefreshEventHandler(OnStoNextExtUnitsRefreshing);
      m_cbcStoNextExtUnits.Populating += new OracleUIVConComboBoxPopulatingEventHandler(OnStoNextExtUnitsPopulating);
      m_cbcStoNextExtUnits.DependsOn(new OracleUIVController[] 
                                     { m_tbcStoNextExt });
      m_genControllers.Add(m_cbcStoNextExtUnits);

      //-----------------------------------------------
      // minExtTextBox     
      //-----------------------------------------------
      m_tbcStoMinExt = new OracleUIVConTextBox(m_minExtTextBox, new string[] { "MinExt"});
      m_tbcStoMinExt.Committing      += new OracleUIVConCommitEventHandler(OnStoMinExtCommitting);
      m_tbcStoMinExt.Refreshing      += new OracleUIVConRefreshEventHandler(OnStoMinExtRefreshing);
      m_genControllers.Add(m_tbcStoMinExt);

      //-----------------------------------------------
      // maxExtComboBox
      //-----------------------------------------------
      m_maxExtComboBox.DropDownStyle = ComboBoxStyle.DropDown;
      // Max extent is bound to "MaxExt". With DropDown style it takes either a typed number or the
      // UNLIMITED item.
      m_cbcStoMaxExt = new OracleUIVConComboBox(m_maxExtComboBox, 
                                    new string[] { "MaxExt" });
      m_cbcStoMaxExt.Options = OracleUIVConOptions.Complete;
      // UNLIMITED is added both as a completion entry and as a list item carrying
      // decimal.MaxValue. decimal.MaxValue is the same number OnStoMaxExtCommitting stores when
      // the user types UNLIMITED, so both routes give one stored value.
      m_cbcStoMaxExt.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem("UNLIMITED", true, true));
      m_cbcStoMaxExt.AddItem("UNLIMITED", decimal.MaxValue);
      m_cbcStoMaxExt.Refreshing      += new OracleUIVConRefreshEventHandler(OnStoMaxExtRefreshing);
      m_cbcStoMaxExt.Committing      += new OracleUIVConCommitEventHandler(OnStoMaxExtCommitting);
      m_genControllers.Add(m_cbcStoMaxExt);


      //-----------------------------------------------
      // pctIncreaseTextBox  
      //-----------------------------------------------
      m_tbcStoPctInc = new OracleUIVConTextBox(m_pctIncreaseTextBox, 
                                    new string[] { "PctInc" });
      m_tbcStoPctInc.Committing      += new OracleUIVConCommitEventHandler(OnStoPctIncCommitting);
      m_tbcStoPctInc.Refreshing      += new OracleUIVConRefreshEventHandler(OnStoPctIncRefreshing);
      m_genControllers.Add(m_tbcStoPctInc);

      //-----------------------------------------------
      // listsTextBox
      //-----------------------------------------------
      m_tbcStoFreelists = new OracleUIVConTextBox(m_listsTextBox, 
                                    new string[] { "FreeLists" });
      m_tbcStoFreelists.Committing   += new OracleUIVConCommitEventHandler(OnStoFreelistsCommitting);
      m_tbcStoFreelists.Refreshing   += new OracleUIVConRefreshEventHandler(OnStoFreelistsRefreshing);
      m_genControllers.Add(m_tbcStoFreelists);


      //-----------------------------------------------
      // listGroupsTextBox
      //-----------------------------------------------
      m_tbcStoFreelistGroups = new OracleUIVConTextBox(m_listGroupsTextBox, 
                                          new string[] { "FreeListGroups" });
      m_tbcStoFreelistGroups.Committing += new OracleUIVConCommitEventHandler(OnStoFreelistGroupsCommitting);
      m_tbcStoFreelistGroups.Refreshing += new OracleUIVConRefreshEventHandler(OnStoFreelistGroupsRefreshing);
      m_genControllers.Add(m_tbcStoFreelistGroups);


      //-----------------------------------------------
      // bufferPoolComboBox
      //-----------------------------------------------
      m_bufferPoolComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      // The buffer pool items are added once here and are never rebuilt, because this controller
      // has no Populating handler. The three captions map to the BufferPool enum members Default,
      // Keep and Recycle.
      m_cbcStoBufferPool = new OracleUIVConComboBox(m_bufferPoolComboBox, 
                                    new string[] { "BufferPool" });
      m_cbcStoBufferPool.AddItem("DEFAULT", BufferPool.Default);
      m_cbcStoBufferPool.AddItem("KEEP", BufferPool.Keep);
      m_cbcStoBufferPool.AddItem("RECYCLE", BufferPool.Recycle);
      m_cbcStoBufferPool.Refreshing  += new OracleUIVConRefreshEventHandler(OnStoBufferPoolRefreshing);
      m_genControllers.Add(m_cbcStoBufferPool);


      //-----------------------------------------------
      // loggingComboBox
      //-----------------------------------------------
      m_loggingComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      m_cbcStoLogging = new OracleUIVConComboBox(m_loggingComboBox, 
                                  new string[] { "Logging" });
      // The logging items are rebuilt by OnStoLoggingPopulating instead of being added once,
      // because whether a DEFAULT entry appears depends on the row's Create flag.
      m_cbcStoLogging.Options         = OracleUIVConOptions.CbPopulateItemsOncePerEdit;
      m_cbcStoLogging.Populating     += new OracleUIVConComboBoxPopulatingEventHandler(OnStoLoggingPopulating);
      m_cbcStoLogging.Refreshing     += new OracleUIVConRefreshEventHandler(OnStoLoggingRefreshing);
      m_genControllers.Add(m_cbcStoLogging);
    }





    //-------------------------------------------------------------
	  // Tablespaces
	  //-------------------------------------------------------------
    private void OnStoTablespacesPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args) {
      // Both the item list and the completion list are cleared before fetching. A failed fetch
      // below therefore leaves the combo box empty instead of holding names from an earlier
      // connection or row.
      OracleUIVConComboBox  controller = (OracleUIVConComboBox) args.OracleUIVConComboBox;

      controller.ClearItems();
      controller.AutoCompleteImpl.Items.Clear();

      TableSpaceCollection  omoTablespaceCollection;
      ArrayList             tablespaceNames;

      // The current cursor is saved so the finally block can restore it, whichever way the try
      // block ends.
      Cursor                crs = Cursor.Current;

      try {
        // The connection is opened before the wait cursor is shown. If Open throws, the catch logs
        // the error and the finally still restores the saved cursor.
        m_uilQueueTableStoragePage.Doc.ConnCtx.UILConn.Open();
        Cursor.Current = Cursors.WaitCursor;

        OracleSVCDbg.WriteLine("Populating tablespaces");
        omoTablespaceCollection = m_uilQueueTableStoragePage.Doc.ConnCtx.GetTablespaces();
        tablespaceNames = new ArrayList(omoTablespaceCollection.Count);
        // Initialize is called on each tablespace before its Contents is read. Temporary and undo
        // tablespaces are skipped, so only tablespaces of other content kinds reach the list.
        foreach (TableSpace omoTablespace in omoTablespaceCollection) {
          omoTablespace.Initialize();
          if (omoTablespace.Contents != TableSpaceContents.Temporary &&
              omoTablespace.Contents != TableSpaceContents.Undo ) {
            tablespaceNames.Add(omoTablespace.Name);
          }
        }
      } catch (System.Exception e) {
        OracleSVCDbg.WriteLine("Exception while fetching tablespaces.");
        OracleSVCDbg.WriteLine(e);
        // On any failure the handler returns with both lists still empty. The exception goes only
        // to debug output, and no dialog is shown to the user.
        return;
      } finally {
        Cursor.Current = crs;
      }
          
      // Names are added only after the cursor is restored. Each raw name is passed through
      // FormatIdentifier, and the formatted form goes to the completion list with a flag telling
      // whether it came out starting with a double quote. AddSortedItem receives the raw,
      // formatted and raw forms in that order.
      foreach (string ts in tablespaceNames) {
        string uts = OracleUIVHelper.FormatIdentifier(ts);
        controller.AutoCompleteImpl.Items.Add(
                          new OracleUIVAutoCompleteItem(uts, uts.StartsWith("\""), true));
        controller.AddSortedItem(ts, uts, ts);
      }
    }


    private void OnStoTablespacesRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVConComboBoxRefreshEventArgs  cbargs = (OracleUIVConComboBoxRefreshEventArgs) args;
      // Every refresh handler in this file starts with this same DisableIfEqual call on the row's
      // Create column with false, so all storage fields are gated the same way by whether the row
      // is for a new table.
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      // A DBNull tablespace is shown as an empty box. This matches the commit rule below, where a
      // blank entry on a new table is stored back as DBNull.
      if (cbargs.Value[0] == DBNull.Value) {
        cbargs.Text = string.Empty;
      } else {
        OnIdentifierRefreshing(sender, args);
      }
      
    }

    private void OnStoTablespacesCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConComboBoxCommitEventArgs cbargs = (OracleUIVConComboBoxCommitEventArgs) args;
      // The text is trimmed before the blank check, so a box holding only spaces counts as blank.
      string                              ttext = cbargs.Text.Trim();
      if (ttext == string.Empty) {
        // A blank tablespace is accepted only when Create is true, and it is then stored as
        // DBNull. For an existing table, blank shows MsgDefaultTablespaceOnlyForNewTables and sets
        // CommitOk false.
        if ((bool) cbargs.Row["Create"]) {
          cbargs.Value[0] = System.DBNull.Value;
        } else {
          this.ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgDefaultTablespaceOnlyForNewTables));
          args.CommitOk = false;
        }
     } else {
        // Non-blank text goes through the overload that takes a resource key. That overload
        // resolves MsgInvalidTablespace to a string and then parses the identifier.
        OnIdentifierCommitting(sender, args, OracleRESStr.MsgInvalidTablespace);
      }
    }


    //-------------------------------------------------------------
	  // Pct Free
	  //-------------------------------------------------------------
    private void OnStoPctFreeRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVConTextBoxRefreshEventArgs txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      // A DBNull column is shown as empty text. Any other value is assumed to be a decimal by
      // OnDecimalRefreshing, which casts Value[0] directly.
      if (args.Value[0] == DBNull.Value) {
        txargs.Text = string.Empty;
      } else {
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoPctFreeCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConTextBoxCommitEventArgs txargs = (OracleUIVConTextBoxCommitEventArgs) args;
      // Unlike PctUsed, IniTrans and MaxTrans, a blank PctFree on an existing table is always
      // rejected. The original row value is not consulted.
      if (txargs.Text.Trim() == string.Empty) {
        if ((bool) txargs.Row["Create"]) {
          args.Value[0] = System.DBNull.Value;
        } else {
          this.ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgDefaultPctFreeForNewTables));
          args.CommitOk = false;
        }
      } else {
        // Non-blank text must parse as a decimal in the inclusive range 0 to 99. For example, "
        // 10" trims to "10" and is stored as 10, while "100" exceeds 99 and "abc" fails to parse;
        // both of those show MsgInvalidPctFree and set CommitOk false.
        OnDecimalCommitting(sender, args,  false, -1, 0, 99, null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidPctFree));
      }
    }


    //-------------------------------------------------------------
	  // Pct Used
	  //-------------------------------------------------------------
    private void OnStoPctUsedRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVConTextBoxRefreshEventArgs txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      if (args.Value[0] == DBNull.Value) {
        txargs.Text = string.Empty;
      } else {
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoPctUsedCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConTextBoxCommitEventArgs txargs = (OracleUIVConTextBoxCommitEventArgs) args;
      if (txargs.Text.Trim() == string.Empty) {
        if ((bool) txargs.Row["Create"]) {
          args.Value[0] = System.DBNull.Value;
        } else {
          // For an existing row, blank is still accepted when the row has an Original version and
          // its PctUsed was DBNull, so a value that was unset when loaded can stay unset. A
          // DataRow in the Added state has no Original version, so that case falls through to the
          // error dialog.
          if ((txargs.Row.HasVersion(DataRowVersion.Original)) &&
              (txargs.Row["PctUsed", DataRowVersion.Original] == System.DBNull.Value)) {
            args.Value[0] = System.DBNull.Value;
          }
          else {
            this.ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgDefaultPctUsedForNewTables));
            args.CommitOk = false;
          } 
        }
      } else {
        // The range is the same as PctFree, 0 to 99 inclusive, with its own error message.
        OnDecimalCommitting(sender, args, false, -1, 0, 99, null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidPctUsed));
      }
    }

    //-------------------------------------------------------------
	  // Ini Trans
	  //-------------------------------------------------------------
    private void OnStoIniTransRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVConTextBoxRefreshEventArgs txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      if (args.Value[0] == DBNull.Value) {
        txargs.Text = string.Empty;
      } else {
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoIniTransCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConTextBoxCommitEventArgs txargs = (OracleUIVConTextBoxCommitEventArgs) args;
      if (txargs.Text.Trim() == string.Empty) {
        if ((bool) txargs.Row["Create"]) {
          args.Value[0] = System.DBNull.Value;
        } else {
          // This uses the same original-value test as PctUsed, applied to the InitTrans column.
          // Blank is kept as DBNull only if InitTrans was DBNull when the row was loaded.
          if ((txargs.Row.HasVersion(DataRowVersion.Original)) &&
              (txargs.Row["InitTrans", DataRowVersion.Original] == DBNull.Value)) {
            args.Value[0] = System.DBNull.Value;
          } 
          else {
            this.ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgDefaultIniTransForNewTables));
            args.CommitOk = false;
          }
        }
      } else {
        // The lower bound is 1, not 0. For example, "0" is rejected by the value < minValue test,
        // "255" is accepted and "256" is rejected.
        OnDecimalCommitting(sender, args, false, -1, 1, 255, null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidIniTrans));
      }
    }


    //-------------------------------------------------------------
	  // Max Trans
	  //-------------------------------------------------------------
    private void OnStoMaxTransRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVConTextBoxRefreshEventArgs txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      if (args.Value[0] == DBNull.Value) {
        txargs.Text = string.Empty;
      } else {
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoMaxTransCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConTextBoxCommitEventArgs txargs = (OracleUIVConTextBoxCommitEventArgs) args;
      if (txargs.Text.Trim() == string.Empty) {
        if ((bool) txargs.Row["Create"]) {
          args.Value[0] = System.DBNull.Value;
        } else {
          // This uses the same original-value test against the MaxTrans column.
          if ((txargs.Row.HasVersion(DataRowVersion.Original)) &&
              (txargs.Row["MaxTrans", DataRowVersion.Original] == DBNull.Value)) {
            args.Value[0] = System.DBNull.Value;
          }
          else {
            this.ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgDefaultMaxTransForNewTables));
            args.CommitOk = false;
          }

        }
      } else {
        // Same 1 to 255 inclusive range as IniTrans, with the MaxTrans error message.
        OnDecimalCommitting(sender, args, false, -1, 1, 255, null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidMaxTrans));
      }
    }




    //-------------------------------------------------------------
	  // Initial extent
	  //-------------------------------------------------------------
    private void OnStoIniExtRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      // The initial and next extent handlers only forward to the shared extent helpers, each with
      // its own column names and error message.
      OnStoExtRefreshing(sender, args);
    }

    private void OnStoIniExtCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OnStoExtCommitting(sender, args, OracleSVCRes.GetString(OracleRESStr.MsgInvalidIniExt));
    }

    private void OnStoIniExtCommitted(object sender, OracleUIVConCommitEventArgs args) {
      // This names the units column that OnStoExtCommitted updates after the initial extent value
      // changes.
      OnStoExtCommitted(sender, args, "InitExtUnit");
    }

    private void OnStoIniExtUnitsRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OnStoExtUnitsRefreshing(sender, args, "InitExt");
    }

    private void OnStoIniExtUnitsPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args) {
      // Both columns are passed so the populating helper can check that the extent and its unit
      // are set before it offers any units.
      OnStoExtUnitsPopulating(sender, args, "InitExt", "InitExtUnit");
    }





    //-------------------------------------------------------------
	  // Next extent
	  //-------------------------------------------------------------
    private void OnStoNextExtRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OnStoExtRefreshing(sender, args);
    }

    private void OnStoNextExtCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OnStoExtCommitting(sender, args, OracleSVCRes.GetString(OracleRESStr.MsgInvalidNextExt));
    }

    private void OnStoNextExtCommitted(object sender, OracleUIVConCommitEventArgs args) {
      OnStoExtCommitted(sender, args, "NextExtUnit");
    }

    private void OnStoNextExtUnitsRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OnStoExtUnitsRefreshing(sender, args, "NextExt");
    }

    private void OnStoNextExtUnitsPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args) {
      OnStoExtUnitsPopulating(sender, args, "NextExt", "NextExtUnit");
    }




    //-------------------------------------------------------------
	  // Extents (shared)
	  //-------------------------------------------------------------
    private void OnStoExtRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      // The text box args cast comes after the DisableIfEqual call, so that call runs first even
      // if the args are of another type.
      OracleUIVConTextBoxRefreshEventArgs txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
      if (args.Value[0] == DBNull.Value) {
        txargs.Text = string.Empty;
      } else {
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoExtCommitting(object sender, OracleUIVConCommitEventArgs args, string errorMessage) {
      OracleUIVConTextBoxCommitEventArgs txargs = (OracleUIVConTextBoxCommitEventArgs) args;
      // Unlike the block parameters, a blank extent is always stored as DBNull. The Create flag is
      // not consulted.
      if (txargs.Text.Trim() == string.Empty) {
        args.Value[0] = System.DBNull.Value;
      } else {
        // Any non-negative decimal is accepted. For example, "65536" is stored as 65536 and "-1"
        // fails the 0 minimum.
        OnDecimalCommitting(sender, args, false, -1, 0, decimal.MaxValue, null, errorMessage);
      }
    }

    private void OnStoExtCommitted(object sender, OracleUIVConCommitEventArgs args, string unitsColumnName) {
      // Nothing is done unless the commit actually changed the value, so re-committing the same
      // extent leaves the chosen unit alone.
      if (!args.ValueChanged) {
        return;
      }
      // Trace: if the extent goes from 64 to blank, Value is DBNull, so the unit becomes DBNull.
      // If it goes from blank to 64, OldValue is DBNull, so the unit becomes "", the value carried
      // by the Bytes item. If it goes from 64 to 128, neither branch runs and the unit is kept.
      if (args.Value[0] == DBNull.Value) {
        args.Row[unitsColumnName] = System.DBNull.Value;
      } else if (args.OldValue[0] == DBNull.Value) {
        args.Row[unitsColumnName] = "";
      }
    }

    private void OnStoExtUnitsRefreshing(object sender, OracleUIVConRefreshEventArgs args, string extColumnName) {
      // The units combo boxes only get the Create-based gating here. Their items come from the
      // populating handler.
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
    }

    private void OnStoExtUnitsPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args,
                  string extColumnName, string extUnitsColumnName) {
      OracleUIVConComboBox  controller = args.OracleUIVConComboBox;

      // The list is cleared first. It stays empty when there is no row or when either the extent
      // or its unit is DBNull, so units are only offered once OnStoExtCommitted has given the unit
      // a non-null value.
      controller.ClearItems();

      if ((args.Row == null) ||
          (args.Row[extUnitsColumnName] == DBNull.Value) ||
          (args.Row[extColumnName] == DBNull.Value)) {
        return;
      }

      // The stored unit values are "" for bytes, "K" and "M". Only the bytes caption comes from
      // resources; KB and MB are fixed text.
      controller.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionBytes), "");
      controller.AddItem("KB", "K");
      controller.AddItem("MB", "M");
    }




    //-------------------------------------------------------------
	  // Min extent
	  //-------------------------------------------------------------
    private void OnStoMinExtRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      OracleUIVConTextBoxRefreshEventArgs txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
      if (args.Value[0] == DBNull.Value) {
        txargs.Text = string.Empty;
      } else {
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoMinExtCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConTextBoxCommitEventArgs txargs = (OracleUIVConTextBoxCommitEventArgs) args;
      if (txargs.Text.Trim() == string.Empty) {
        // Min extent follows the shared extent rule: blank becomes DBNull regardless of Create.
        args.Value[0] = System.DBNull.Value;
      } else {
        // The range is 0 up to decimal.MaxValue, so only negative or non-numeric text is rejected.
        OnDecimalCommitting(sender, args, false, -1, 0, decimal.MaxValue, null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidMinExt));
      }
    }




    //-------------------------------------------------------------
	  // Max extent
	  //-------------------------------------------------------------
    private void OnStoMaxExtRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVConComboBoxRefreshEventArgs cbargs = (OracleUIVConComboBoxRefreshEventArgs) args;
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      // When the args report a selected list item, such as UNLIMITED, the text is left as it is
      // and not rewritten from the value.
      if (cbargs.SelectedIndex != -1) {
        return;
      }
      if (args.Value[0] == DBNull.Value) {
        cbargs.Text = string.Empty;
      } else {
        // A stored number that does not match a list item is shown as plain decimal text, for
        // example 500 is shown as "500".
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoMaxExtCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConComboBoxCommitEventArgs cbargs = (OracleUIVConComboBoxCommitEventArgs) args;
      // When a list item is selected, the handler returns without setting Value or CommitOk and
      // does no parsing of the text.
      if (cbargs.SelectedIndex != -1) {
        return;
      }
      if (cbargs.Text.Trim() == string.Empty) {
        args.Value[0] = System.DBNull.Value;
      } else if (cbargs.Text.Trim() == "UNLIMITED") {
        args.Value[0] = decimal.MaxValue;
      } else {
        // Any other non-blank text must be a non-negative decimal.
        OnDecimalCommitting(sender, args, false, -1, 0, decimal.MaxValue, null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidMaxExt));
      }
    }




    //-------------------------------------------------------------
	  // Pct Inc
	  //-------------------------------------------------------------
    private void OnStoPctIncRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      OracleUIVConTextBoxRefreshEventArgs txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
      if (args.Value[0] == DBNull.Value) {
        txargs.Text = string.Empty;
      } else {
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoPctIncCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConTextBoxCommitEventArgs txargs = (OracleUIVConTextBoxCommitEventArgs) args;
      // Blank is always stored as DBNull. Otherwise any decimal from 0 upward is accepted, for
      // example "0" or "50".
      if (txargs.Text.Trim() == string.Empty) {
        args.Value[0] = System.DBNull.Value;
      } else {
        OnDecimalCommitting(sender, args, false, -1, 0, decimal.MaxValue, null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidPctInc));
      }
    }



    //-------------------------------------------------------------
	  // Freelist
	  //-------------------------------------------------------------
    private void OnStoFreelistsRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      OracleUIVConTextBoxRefreshEventArgs txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
      if (args.Value[0] == DBNull.Value) {
        txargs.Text = string.Empty;
      } else {
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoFreelistsCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConTextBoxCommitEventArgs txargs = (OracleUIVConTextBoxCommitEventArgs) args;
      if (txargs.Text.Trim() == string.Empty) {
        args.Value[0] = System.DBNull.Value;
      } else {
        // The minimum is 1, so "0" is rejected while "1" and larger values are stored.
        OnDecimalCommitting(sender, args, false, -1, 1, decimal.MaxValue, null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidLists));
      }
    }


    //-------------------------------------------------------------
	  // Freelist group
	  //-------------------------------------------------------------
    private void OnStoFreelistGroupsRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
      OracleUIVConTextBoxRefreshEventArgs txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
      if (args.Value[0] == DBNull.Value) {
        txargs.Text = string.Empty;
      } else {
        OnDecimalRefreshing(sender, args, false, -1);
      }
    }

    private void OnStoFreelistGroupsCommitting(object sender, OracleUIVConCommitEventArgs args) {
      OracleUIVConTextBoxCommitEventArgs txargs = (OracleUIVConTextBoxCommitEventArgs) args;
      if (txargs.Text.Trim() == string.Empty) {
        args.Value[0] = System.DBNull.Value;
      } else {
        // Free list groups use the same minimum of 1 as free lists, with their own error message.
        OnDecimalCommitting(sender, args, false, -1, 1, decimal.MaxValue, null, OracleSVCRes.GetString(OracleRESStr.MsgInvalidListGroups));
      }
    }




    //-------------------------------------------------------------
	  // Buffer pool
	  //-------------------------------------------------------------
    private void OnStoBufferPoolRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      // The buffer pool needs only the Create-based gating here. Its fixed items were added in
      // InitializeControllers.
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
    }



    //-------------------------------------------------------------
	  // Logging
	  //-------------------------------------------------------------
    private void OnStoLoggingPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args) {
      OracleUIVConComboBox  controller = (OracleUIVConComboBox) args.OracleUIVConComboBox;

      controller.ClearItems();
      // Both lists are cleared each time, so switching between a new and an existing row never
      // leaves a stale DEFAULT entry.
      controller.AutoCompleteImpl.Items.Clear();

      // Row["Create"] is cast straight to bool, so this handler expects a row to be present when
      // items are populated.
      bool isNew = (bool) args.Row["Create"];
      if (isNew) {
        // left DBNull to mean `default' when null.
        controller.AddItem("DEFAULT", System.DBNull.Value);
      }
      // LOGGING and NOLOGGING carry true and false. For an existing row these are the only two
      // choices; a new row also gets DEFAULT, which carries DBNull.
      controller.AddItem("LOGGING", true);
      controller.AddItem("NOLOGGING", false);
    }



    private void OnStoLoggingRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      // As with the buffer pool, refreshing only applies the Create-based gating. The items come
      // from populating.
      OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
    }



    //-------------------------------------------------------------
	  // Identifiers
	  //-------------------------------------------------------------
    private void OnIdentifierCommitting(object sender, OracleUIVConCommitEventArgs args,
                  OracleRESStr resStr) {
      // Resolves the resource key to its message text, then uses the string overload, so both
      // entry points report errors the same way.
      OnIdentifierCommitting(sender, args, OracleSVCRes.GetString(resStr));
    }

    private void OnIdentifierCommitting(object sender, OracleUIVConCommitEventArgs args,
                  string errorMessage) {
      OracleUIVController           controller = (OracleUIVController) sender;
      Control                       control = controller.Control;
  
      // When a combo box item is selected, the handler returns without parsing and leaves Value
      // untouched.
      if ((control is ComboBox) && (((ComboBox) control).SelectedIndex != -1)) {
        return;
      }

      // The text is read from the controller's control, not from the commit args, and then trimmed
      // before parsing.
      string        ctext = control.Text;
      ctext = ctext.Trim();
      string        id = null;

      if (ctext != string.Empty) 
      {
        // The first attempt parses the text exactly as typed. Any exception is swallowed, and a
        // null id afterward means the attempt failed.
        try {
          OracleUIVHelper.ParseIdentifier(ctext, out id);
        } catch (System.Exception) {
          //no-op
        }

        // Didn't parse initially, try quoting
        if (id == null) {
          // The retry wraps the trimmed text in double quotes. For example, ab becomes "ab", and
          // the quoted form is parsed instead.
          try {
            OracleUIVHelper.ParseIdentifier(string.Format("\"{0}\"", ctext), out id);
          } catch (System.Exception) {
            //no-op
          }
        }
      }

      // Empty text reaches this point without any parse attempt, so id is still null. The dialog
      // shows the control's untrimmed text.
      if (id == null) {
        this.ShowErrorDialog(errorMessage, controller.Control.Text);
        args.CommitOk = false;
      } else {
        // Only the parsed identifier is stored, not the text the user typed.
        args.Value[0] = id;
      }
    }



  
    private void OnIdentifierRefreshing(object sender, OracleUIVConRefreshEventArgs args) {
      OracleUIVController           controller = (OracleUIVController) sender;

      // A missing value array means there is nothing to display, so the text is left unchanged.
      if (args.Value == null) {
        return;
      }

      OracleUIVConComboBoxRefreshEventArgs  cbargs = args as OracleUIVConComboBoxRefreshEventArgs;
      OracleUIVConTextBoxRefreshEventArgs   txargs = args as OracleUIVConTextBoxRefreshEventArgs;

      // A combo box that already shows a selected list item is left alone.
      if ((cbargs != null) && (cbargs.SelectedIndex >= 0)) {
        return;
      }

      // The stored identifier is cast to string and formatted with FormatIdentifier for display.
      string        id = (string) args.Value[0];
      string        fid = OracleUIVHelper.FormatIdentifier(id);

      if (cbargs != null) {
        // The selection is cleared before the text is set, so the shown name is free text and is
        // not tied to any list item.
        cbargs.SelectedIndex = -1;
        cbargs.Text = fid;
      } else if (txargs != null) {
        txargs.Text = fid;
      }
    }


    //-------------------------------------------------------------
	  // decimals 
	  //-------------------------------------------------------------

    /// <summary>
    /// Refreshes the Text property of a controller using a decimal value.
    /// </summary>
    /// <param name="sender">The event sender</param>
    /// <param name="args">The event arguments.</param>
    private void OnDecimalRefreshing(object sender, OracleUIVConRefreshEventArgs args,
                  bool hasEmptyValue, decimal emptyValue) {
      string                                dnstr;
      // Value[0] is cast directly to decimal. Callers in this file check for DBNull before
      // calling, so this is only reached with a stored value.
      decimal                               value = (decimal) args.Value[0];

      // Every call in this file passes hasEmptyValue as false, so the value is always written out
      // with ToString.
      if (hasEmptyValue && (value == emptyValue)) {
        dnstr = string.Empty;
      } else {
        // decimal.ToString uses the current culture, as does decimal.Parse in OnDecimalCommitting,
        // so a value shown here parses back to the same number.
        dnstr = value.ToString();
      }

      OracleUIVConTextBoxRefreshEventArgs   txargs;
      OracleUIVConComboBoxRefreshEventArgs  cbargs;

      // Text box and combo box args expose Text separately, so each is cast to its own type. Any
      // other args type is only logged and asserted in debug output.
      if (args is OracleUIVConTextBoxRefreshEventArgs) 
      {
        txargs = (OracleUIVConTextBoxRefreshEventArgs) args;
        txargs.Text = dnstr;
      } 
      else if (args is OracleUIVConComboBoxRefreshEventArgs) 
      {
        cbargs = (OracleUIVConComboBoxRefreshEventArgs) args;
        cbargs.Text = dnstr;
      } 
      else 
      {
        OracleSVCDbg.WriteLine("Unsupported args type: {0}", args.GetType().ToString());
        OracleSVCDbg.Assert(false);
      }
    }



    /// <summary>
    /// Validates the Text property of a controller and commits it as a decimal value.
    /// </summary>
    private void OnDecimalCommitting(object sender, OracleUIVConCommitEventArgs args,
                  bool allowEmpty, decimal emptyValue, decimal minValue, decimal maxValue, decimal[] illegalValues,
                  string errorMessage)
    {
      OracleUIVController           controller = (OracleUIVController) sender;
      // The text is read from the sender's control, not from the commit args, and trimmed. For
      // example, " 42 " becomes "42".
      string                        dnstr = controller.Control.Text.Trim();

      // Every caller in this file passes allowEmpty as false and handles blank text itself. Blank
      // text therefore reaches decimal.Parse only if a caller skips that check.
      if (allowEmpty && (dnstr == string.Empty)) {
        args.Value[0] = emptyValue;
        args.CommitOk = true;
        return;
      }
  
      decimal                       value;

      try {
        // decimal.Parse throws on empty, non-numeric or too-large text, for example a
        // FormatException for "abc". Each case shows errorMessage and rejects the commit.
        value = decimal.Parse(dnstr);
      } catch (System.Exception) {
        this.ShowErrorDialog(errorMessage, controller.Control.Text);
        args.CommitOk = false;
        return;
      }

      // The checks run in order: parse, then minimum, then maximum, then illegal values. Both
      // bounds are inclusive, so minValue and maxValue themselves pass.
      if (value < minValue) {
        this.ShowErrorDialog(errorMessage, controller.Control.Text);
        args.CommitOk = false;
        return;
      }

      if (value > maxValue) {
        this.ShowErrorDialog(errorMessage, controller.Control.Text);
        args.CommitOk = false;
        return;
      }

      // Every caller here passes null, so this loop is skipped.
      if (illegalValues != null) {
        foreach (decimal illegalValue in illegalValues) {
          if (value == (int) illegalValue) {
            this.ShowErrorDialog(errorMessage, controller.Control.Text);
            args.CommitOk = false;
            return;
          }
        }
      }

      // The parsed decimal is stored only after all checks pass, and CommitOk is set to true
      // explicitly.
      args.Value[0] = value;
      args.CommitOk = true;
    }
      

    //-------------------------------------------------------------
    // General methods
    //-------------------------------------------------------------

    /// <summary>
    /// Refresh.
    /// </summary>
    public override void Refresh() {
      // The controllers are refreshed from the current row before the base page's own refresh
      // runs.
      RefreshAll();
      base.Refresh();
    }
    
    private void RefreshAll() {
      // The table is looked up by the name QTableStorageOptions in the UIL page's DataSet, and
      // only its first row is used.
      DataTable                 dtab = m_uilQueueTableStoragePage.DataSet.Tables["QTableStorageOptions"];
      DataRow                   drow;

      if (dtab.Rows.Count <= 0) {
        // With no rows, every controller receives a null row. The extent units populating handler,
        // for example, then offers no items.
        drow = null;
      } else {
        drow = dtab.Rows[0];
      }

      // Every controller receives the new row before any of them is refreshed, so no refresh runs
      // while another controller still holds the previous row.
      foreach (OracleUIVController c in m_genControllers) {
        c.Row = drow;
      }

      foreach (OracleUIVController c in m_genControllers) {
        c.Refresh();
      }
    }



    /// <summary>
    /// Dispose of controls.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // A page that is already disposed returns at once, so a second Dispose call does nothing
      // further.
      if (this.IsDisposed) {
        return;
      }

      if (disposing) {
        if (m_genControllers != null) {
          // Each controller is disposed in creation order, with null entries skipped. The list
          // itself is checked for null in case InitializeControls never ran.
          foreach (OracleUIVController c in m_genControllers) {
            if (c != null) {
              c.Dispose();
            }
          }
        }

        // Handles
        m_uilQueueTableStoragePage = null;

        // Controls
        m_topPanel = null;
        // The controls are only dereferenced here. As children of the page, the panel and the
        // group boxes, they are disposed with the page by base.Dispose.
        m_tableSpaceLabel = null;
        m_tableSpaceComboBox = null;
        m_pctFreeLabel = null;
        m_pctFreeTextBox = null;
        m_pctUsedLabel = null;
        m_pctUsedTextBox = null;
        m_iniTransLabel = null;
        m_iniTransTextBox = null;
        m_maxTransLabel = null;
        m_maxTransTextBox = null;
        m_extGroupBox = null;
        m_initialExtLabel = null;
        m_initialExtTextBox = null;
        m_initialExtUnitsComboBox = null;
        m_nextExtLabel = null;
        m_nextExtTextBox = null;
        m_nextExtUnitsComboBox = null;
        m_minExtLabel = null;
        m_minExtTextBox = null;
        m_maxExtLabel = null;
        m_maxExtComboBox = null;
        m_pctIncreaseLabel = null;
        m_pctIncreaseTextBox = null;
        m_freeListsGroupBox = null;
        m_listGroupsLabel = null;
        m_listGroupsTextBox = null;
        m_listsLabel = null;
        m_listsTextBox = null;
        m_optionsGroupBox = null;
        m_bufferPoolLabel = null;
        m_bufferPoolComboBox = null;
        m_loggingLabel = null;
        m_loggingComboBox = null;

        // Omo controls
        m_cbcStoTablespaces = null;
        // The controller fields are cleared after the loop above has already disposed the same
        // objects through m_genControllers.
        m_tbcStoPctFree = null;
        m_tbcStoPctUsed = null;
        m_tbcStoIniTrans = null;
        m_tbcStoMaxTrans = null;
        m_tbcStoIniExt = null;
        m_cbcStoIniExtUnits = null;
        m_tbcStoNextExt = null;
        m_cbcStoNextExtUnits = null;
        m_tbcStoMinExt = null;
        m_cbcStoMaxExt = null;
        m_tbcStoPctInc = null;
        m_tbcStoFreelists = null;
        m_tbcStoFreelistGroups = null;
        m_cbcStoBufferPool = null;
        // When disposing is false, only base.Dispose runs below, and the controllers and fields
        // are left as they are.
        m_cbcStoLogging = null;
      }

      // Free
      base.Dispose(disposing);
    }
  }
}
