/*
 * Runs a multi-page wizard that configures a data adapter's SELECT, INSERT, UPDATE and DELETE
 * commands against a chosen connection. All state lives in data rows that m_uil supplies: one
 * connection row, one command row per command id (0 SELECT, 1 INSERT, 2 UPDATE, 3 DELETE) and one
 * Parameters table shared by all commands and told apart by CmdId. Page Entered handlers point the
 * controller objects at the current command row through SetCurrentCmd. The controllers copy user
 * edits back into that row on commit. Exiting handlers then validate the row, pick the next page
 * and throw a user-cancel exception to stop a move. Command Type values are 0 SQL, 1 anonymous
 * PL/SQL, 2 stored procedure, 3 do not create and 4 automatic; this class writes the last two only
 * to the INSERT, UPDATE and DELETE rows.
 */
#pragma warning disable 1591

using Oracle.VsDevTools.DDEX_Interface;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
  [Guid("4BD59E36-D622-43a9-894A-FEDA3399E6E1")]
  [ComVisible(true)]
  internal class OracleUIVDataAdapterWizard : OracleUIVWizardBase
  {
    private OracleUIVDynamicPanel m_dpConn;
    private Label m_lConn;
    private Panel m_pConnBanner;
    private ComboBox m_cbConn;
    protected Button m_bConnNew;
    protected Label m_lConnBanner;
    private PictureBox m_pbConnBanner;
    private RadioButton m_rbSelOptSp;
    private RadioButton m_rbSelOptPlsql;
    private RadioButton m_rbSelOptSql;
    private Label m_lSelOpt;
    private Panel m_pSelOptBanner;
    protected Label m_lSelOptBanner;
    private PictureBox m_pdSelOptBanner;
    protected CheckBox m_cTitleNoShow;
    protected Label m_lTitleDescription;
    protected Label m_lTitle;
    protected Label m_lTitleClickNext;
    private PictureBox m_pbTitle;
    private Panel m_pTitleLine;
    private Label m_lSelOptSql;
    private Label m_lSelOptPlsql;
    private Label m_lSelOptSp;
    private OracleUIVDynamicPanel m_dpSelSp;
    private Panel m_pSelSpBanner;
    protected Label m_lSelSpBanner;
    private PictureBox m_pbSelSpBanner;
    private Label m_lSelSp;
    private OracleUIVDynamicPanel m_dpSum;
    private Label m_lSum2;
    private Label m_lSum;
    private Panel m_pSumBanner;
    protected Label m_lSumBanner;
    private PictureBox m_pbSumBanner;
    private OracleUIVDynamicPanel m_dpSelOpt;
    private OracleUIVDynamicPanel m_dpIudOpt;
    private OracleUIVDynamicPanel m_dpSelSql;
    private Button m_bSelSqlParams;
    private Label m_lSelSql;
    private TextBox m_tbSelSql;
    private Button m_bSelSqlPrev;
    private Panel m_pSelSqlBanner;
    private Label m_lSelSqlBanner;
    private PictureBox m_pbSelSqlBanner;
    private DataGrid m_dgSelSpParams;
    private Label m_lSelSpParams;
    private Button m_bSelSpPrev;
    private ComboBox m_cbSelSp;
    private TextBox m_tbSum;
    private Panel m_pIudOptBanner;
    protected Label m_lIudOptBanner;
    private PictureBox m_pbIudOptBanner;
    private Panel m_pIudOptTop;
    private Label m_lIudOpt;
    private Panel m_pIudOptAuto;
    private RadioButton m_rbIudOptAuto;
    private Label m_lIudOptAuto;
    private Panel m_pIudOptBot;
    private Label m_lIudOptCreate;
    private Label m_lIudOptCustom;
    private RadioButton m_rbIudOptNone;
    private RadioButton m_rbIudOptCustom;
    private OracleUIVDynamicPanel m_dpIud;
    private Label m_lIud;
    private Panel m_pIudBanner;
    protected Label m_lIudBanner;
    private PictureBox m_pbIudBanner;
    private ComboBox m_cbIudType;
    /// <summary>
    /// Container for the SQL, PL/SQL and stored-procedure sub-panels on the shared
    /// INSERT/UPDATE/DELETE page. OnIudPanelRefreshing picks which one is active from the current
    /// command's Type, so only one editor shows at a time.
    /// </summary>
    private OracleUIVDynamicPanelContainer m_dpcIudType;
    private OracleUIVDynamicPanel m_dpIudSp;
    private ComboBox m_cbIudSp;
    private Label m_lIudSp;
    private DataGrid m_dgIudSpParams;
    private Label m_lIudSpParams;
    private OracleUIVDynamicPanel m_dpIudSql;
    private TextBox m_tbIudSql;
    private Button m_bIudSqlParams;
    private Label m_lIudSql;
    private OracleUIVDynamicPanel m_dpIudPlsql;
    private TextBox m_tbIudPlsql;
    private Button m_bIudPlsqlParams;
    private Label m_lIudPlsql;
    /// <summary>
    /// Laid out at the same location and size as m_dgSelSpParams. OnSpErrRefreshing and
    /// OnParamsRefreshing set their Visible flags from the same conditions, so normally either the
    /// message or the parameter grid shows.
    /// </summary>
    private TextBox m_tbSelSpErr;
    private TextBox m_tbIudSpErr;
    private OracleUIVDynamicPanel m_dpTitle;
    /// <summary>
    /// Several page objects reuse one panel. m_wpSelSql and m_wpSelPlsql both show m_dpSelSql, and
    /// m_wpIns, m_wpUpd and m_wpDel all show m_dpIud. They differ only in their Entered handlers,
    /// which select the command row the panel edits.
    /// </summary>
    private OracleUIVWizardPage m_wpTitle;
    private OracleUIVWizardPage m_wpConn;
    private OracleUIVWizardPage m_wpSelOpt;
    private OracleUIVWizardPage m_wpSelSql;
    private OracleUIVWizardPage m_wpSelPlsql;
    private OracleUIVWizardPage m_wpSelSp;
    private OracleUIVWizardPage m_wpIudOpt;
    private OracleUIVWizardPage m_wpIns;
    private OracleUIVWizardPage m_wpUpd;
    private OracleUIVWizardPage m_wpDel;
    private OracleUIVWizardPage m_wpSum;
    /// <summary>
    /// Mirrors the "do not show this page again" setting. It is read from configuration in the
    /// constructor and written back whenever the checkbox changes.
    /// </summary>
    private bool m_skipTitle;
    /// <summary>
    /// Logic-layer object that owns the DataSet, the connection and command rows, and the derive,
    /// test, commit and preview operations. Nearly every handler depends on it.
    /// </summary>
    private OracleUILDataAdapterWizard m_uil;
    /// <summary>
    /// Set once the user has left the INSERT/UPDATE/DELETE option page with Next or Finish, or once
    /// stored defaults have been applied. While it stays false, OnWpIudOptEntered chooses the
    /// option from the SELECT type instead of keeping the user's earlier choice.
    /// </summary>
    private bool m_choseIudOpt;
    /// <summary>
    /// A single view over the Parameters table, sorted by Order, that feeds both parameter grids.
    /// RefreshCmd narrows it to the current command with a CmdId filter, so its Count is the
    /// parameter count of the command being edited.
    /// </summary>
    private DataView m_dvParams;
    /// <summary>
    /// Connection id captured when the connection page is entered. OnWpConnExiting compares it with
    /// the final id to detect a change of connection.
    /// </summary>
    private string m_lastConnId;
    private OracleUIVConComboBox m_cbcConn;
    private OracleUIVController m_cSelSqlLabel;
    private OracleUIVConTextBox m_cSelSql;
    private OracleUIVConComboBox m_cbcSelSp;
    private OracleUIVConDataGrid m_cSelParams;
    private DataGridTableStyle m_tsSelParams;
    private OracleUIVDataGridReadOnlyColumnStyle m_csSelParamsName;
    private OracleUIVDataGridComboBoxColumnStyle m_csSelSpParamType;
    private OracleUIVConComboBox m_cbcSelParamsType;
    private OracleUIVDataGridLayoutMgr m_lmDgSelParams;
    private OracleUIVConTextBox m_cSelSpErr;
    private OracleUIVController m_cIudBanner;
    private OracleUIVController m_cIudLabel;
    private OracleUIVConComboBox m_cbcIudType;
    private OracleUIVController m_cIudPanel;
    private OracleUIVController m_cIudSqlLabel;
    private OracleUIVConTextBox m_cIudSql;
    private OracleUIVController m_cIudPlsqlLabel;
    private OracleUIVConTextBox m_cIudPlsql;
    private OracleUIVController m_cIudSpLabel;
    private OracleUIVConComboBox m_cbcIudSp;
    private OracleUIVConDataGrid m_cIudParams;
    private DataGridTableStyle m_tsIudParams;
    private OracleUIVDataGridReadOnlyColumnStyle m_csIudParamsName;
    private OracleUIVDataGridTextBoxColumnStyle m_csIudParamsSourceColumn;
    private OracleUIVConComboBox m_cbcIudParamsSourceVersion;
    private OracleUIVDataGridComboBoxColumnStyle m_csIudParamsType;
    private OracleUIVConComboBox m_cbcIudParamsType;
    private OracleUIVDataGridComboBoxColumnStyle m_csIudParamsSourceVersion;
    private OracleUIVConTextBox m_cIudSpErr;
    private OracleUIVDataGridLayoutMgr m_lmDgIudParams;
    /// <summary>
    /// Controllers bound to the SELECT pages. RefreshCmd rebinds and refreshes this list when the
    /// current command id is 0, and m_iudControllers for ids 1 to 3.
    /// </summary>
    private ArrayList m_selControllers;
    private ArrayList m_iudControllers;
    /// <summary>
    /// Id of the command being edited (0 to 3). It chooses the parameter grid, the controller list,
    /// the DataView filter and the command passed to the parameters dialog.
    /// </summary>
    private int m_currentCmdId;
    /// <summary>
    /// Row of the current command, fetched by SetCurrentCmd. The Exiting validators read Type and
    /// Text from it, so it must be set before any command page is left.
    /// </summary>
    private DataRow m_drCurrentCmd;
    /// <summary>
    /// Connection id for which PopulateSps last filled the stored-procedure lists. A matching id
    /// skips the database round trip, and OnDone clears it so the next run reloads.
    /// </summary>
    private string m_populateSpsConnId;
    /// <summary>
    /// Re-entrancy guard for OnRbIudOptCheckedChanged. While the handler sets the other buttons'
    /// Checked values, it ignores the CheckedChanged events those changes raise.
    /// </summary>
    private bool m_noNotify;

    /// <summary>
    /// Creates every page panel and control, nests them into the inherited page container
    /// m_dpcPages and sets their layout. Layout is suspended and the two DataGrids are wrapped in
    /// BeginInit/EndInit so nothing is laid out until all children are added. The English texts set
    /// here are mostly overwritten with resource strings in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_dpConn = new OracleUIVDynamicPanel();
      this.m_lConn = new Label();
      this.m_pConnBanner = new Panel();
      this.m_lConnBanner = new Label();
      this.m_pbConnBanner = new PictureBox();
      this.m_cbConn = new ComboBox();
      this.m_bConnNew = new Button();
      this.m_dpTitle = new OracleUIVDynamicPanel();
      this.m_cTitleNoShow = new CheckBox();
      this.m_lTitleDescription = new Label();
      this.m_lTitle = new Label();
      this.m_lTitleClickNext = new Label();
      this.m_pbTitle = new PictureBox();
      this.m_pTitleLine = new Panel();
      this.m_dpSelOpt = new OracleUIVDynamicPanel();
      this.m_pSelOptBanner = new Panel();
      this.m_lSelOptBanner = new Label();
      this.m_pdSelOptBanner = new PictureBox();
      this.m_rbSelOptSp = new RadioButton();
      this.m_rbSelOptPlsql = new RadioButton();
      this.m_rbSelOptSql = new RadioButton();
      this.m_lSelOpt = new Label();
      this.m_lSelOptSql = new Label();
      this.m_lSelOptPlsql = new Label();
      this.m_lSelOptSp = new Label();
      this.m_dpSelSql = new OracleUIVDynamicPanel();
      this.m_pSelSqlBanner = new Panel();
      this.m_lSelSqlBanner = new Label();
      this.m_pbSelSqlBanner = new PictureBox();
      this.m_bSelSqlParams = new Button();
      this.m_lSelSql = new Label();
      this.m_tbSelSql = new TextBox();
      this.m_bSelSqlPrev = new Button();
      this.m_dpSelSp = new OracleUIVDynamicPanel();
      this.m_tbSelSpErr = new TextBox();
      this.m_dgSelSpParams = new DataGrid();
      this.m_bSelSpPrev = new Button();
      this.m_lSelSpParams = new Label();
      this.m_cbSelSp = new ComboBox();
      this.m_lSelSp = new Label();
      this.m_pSelSpBanner = new Panel();
      this.m_lSelSpBanner = new Label();
      this.m_pbSelSpBanner = new PictureBox();
      this.m_dpSum = new OracleUIVDynamicPanel();
      this.m_tbSum = new TextBox();
      this.m_pSumBanner = new Panel();
      this.m_lSumBanner = new Label();
      this.m_pbSumBanner = new PictureBox();
      this.m_lSum2 = new Label();
      this.m_lSum = new Label();
      this.m_dpIudOpt = new OracleUIVDynamicPanel();
      this.m_pIudOptBot = new Panel();
      this.m_lIudOptCreate = new Label();
      this.m_lIudOptCustom = new Label();
      this.m_rbIudOptNone = new RadioButton();
      this.m_rbIudOptCustom = new RadioButton();
      this.m_pIudOptAuto = new Panel();
      this.m_rbIudOptAuto = new RadioButton();
      this.m_lIudOptAuto = new Label();
      this.m_pIudOptTop = new Panel();
      this.m_lIudOpt = new Label();
      this.m_pIudOptBanner = new Panel();
      this.m_lIudOptBanner = new Label();
      this.m_pbIudOptBanner = new PictureBox();
      this.m_dpIud = new OracleUIVDynamicPanel();
      this.m_cbIudType = new ComboBox();
      this.m_lIud = new Label();
      this.m_pIudBanner = new Panel();
      this.m_lIudBanner = new Label();
      this.m_pbIudBanner = new PictureBox();
      this.m_dpcIudType = new OracleUIVDynamicPanelContainer();
      this.m_dpIudSp = new OracleUIVDynamicPanel();
      this.m_tbIudSpErr = new TextBox();
      this.m_cbIudSp = new ComboBox();
      this.m_lIudSp = new Label();
      this.m_dgIudSpParams = new DataGrid();
      this.m_lIudSpParams = new Label();
      this.m_dpIudSql = new OracleUIVDynamicPanel();
      this.m_tbIudSql = new TextBox();
      this.m_bIudSqlParams = new Button();
      this.m_lIudSql = new Label();
      this.m_dpIudPlsql = new OracleUIVDynamicPanel();
      this.m_tbIudPlsql = new TextBox();
      this.m_bIudPlsqlParams = new Button();
      this.m_lIudPlsql = new Label();
      this.m_dpcPages.SuspendLayout();
      this.m_dpConn.SuspendLayout();
      this.m_pConnBanner.SuspendLayout();
      this.m_dpTitle.SuspendLayout();
      this.m_dpSelOpt.SuspendLayout();
      this.m_pSelOptBanner.SuspendLayout();
      this.m_dpSelSql.SuspendLayout();
      this.m_pSelSqlBanner.SuspendLayout();
      this.m_dpSelSp.SuspendLayout();
      ((ISupportInitialize)this.m_dgSelSpParams).BeginInit();
      this.m_pSelSpBanner.SuspendLayout();
      this.m_dpSum.SuspendLayout();
      this.m_pSumBanner.SuspendLayout();
      this.m_dpIudOpt.SuspendLayout();
      this.m_pIudOptBot.SuspendLayout();
      this.m_pIudOptAuto.SuspendLayout();
      this.m_pIudOptTop.SuspendLayout();
      this.m_pIudOptBanner.SuspendLayout();
      this.m_dpIud.SuspendLayout();
      this.m_pIudBanner.SuspendLayout();
      this.m_dpcIudType.SuspendLayout();
      this.m_dpIudSp.SuspendLayout();
      ((ISupportInitialize)this.m_dgIudSpParams).BeginInit();
      this.m_dpIudSql.SuspendLayout();
      this.m_dpIudPlsql.SuspendLayout();
      this.m_bCancel.Name = "m_bCancel";
      this.m_bFinish.Name = "m_bFinish";
      this.m_bNext.Name = "m_bNext";
      this.m_bBack.Name = "m_bBack";
      this.m_dpcPages.ActivePanel = this.m_dpTitle;
      this.m_dpcPages.Controls.Add(this.m_dpSum);
      this.m_dpcPages.Controls.Add(this.m_dpConn);
      this.m_dpcPages.Controls.Add(this.m_dpTitle);
      this.m_dpcPages.Controls.Add(this.m_dpSelOpt);
      this.m_dpcPages.Controls.Add(this.m_dpSelSql);
      this.m_dpcPages.Controls.Add(this.m_dpSelSp);
      this.m_dpcPages.Controls.Add(this.m_dpIudOpt);
      this.m_dpcPages.Controls.Add(this.m_dpIud);
      this.m_dpcPages.Name = "m_dpcPages";
      this.m_dpConn.Controls.Add(this.m_lConn);
      this.m_dpConn.Controls.Add(this.m_pConnBanner);
      this.m_dpConn.Controls.Add(this.m_cbConn);
      this.m_dpConn.Controls.Add(this.m_bConnNew);
      this.m_dpConn.Name = "m_dpConn";
      this.m_dpConn.Size = new Size(544, 336);
      this.m_dpConn.TabIndex = 0;
      this.m_lConn.Font = new Font("Tahoma", 8f, FontStyle.Bold);
      this.m_lConn.Location = new Point(12, 72);
      this.m_lConn.Name = "m_lConn";
      this.m_lConn.Size = new Size(400, 23);
      this.m_lConn.TabIndex = 0;
      this.m_lConn.Text = "Which data &connection should the data adapter use?";
      this.m_lConn.TextAlign = ContentAlignment.MiddleLeft;
      this.m_pConnBanner.BackColor = Color.White;
      this.m_pConnBanner.BorderStyle = BorderStyle.FixedSingle;
      this.m_pConnBanner.Controls.Add(this.m_lConnBanner);
      this.m_pConnBanner.Controls.Add(this.m_pbConnBanner);
      this.m_pConnBanner.Dock = DockStyle.Top;
      this.m_pConnBanner.Location = new Point(0, 0);
      this.m_pConnBanner.Name = "m_pConnBanner";
      this.m_pConnBanner.Size = new Size(544, 56);
      this.m_pConnBanner.TabIndex = 36;
      this.m_lConnBanner.BackColor = Color.White;
      this.m_lConnBanner.Font = new Font("Tahoma", 10f, FontStyle.Bold);
      this.m_lConnBanner.Location = new Point(12, 12);
      this.m_lConnBanner.Name = "m_lConnBanner";
      this.m_lConnBanner.Size = new Size(456, 36);
      this.m_lConnBanner.TabIndex = 11;
      this.m_lConnBanner.Text = "Configure your OracleConnection";
      this.m_pbConnBanner.BackColor = Color.White;
      this.m_pbConnBanner.Dock = DockStyle.Right;
      this.m_pbConnBanner.Location = new Point(482, 0);
      this.m_pbConnBanner.Name = "m_pbConnBanner";
      this.m_pbConnBanner.Size = new Size(60, 54);
      this.m_pbConnBanner.SizeMode = PictureBoxSizeMode.CenterImage;
      this.m_pbConnBanner.TabIndex = 12;
      this.m_pbConnBanner.TabStop = false;
      this.m_cbConn.ForeColor = SystemColors.ControlText;
      this.m_cbConn.Location = new Point(12, 98);
      this.m_cbConn.Name = "m_cbConn";
      this.m_cbConn.Size = new Size(384, 21);
      this.m_cbConn.TabIndex = 1;
      this.m_bConnNew.Location = new Point(408, 96);
      this.m_bConnNew.Name = "m_bConnNew";
      this.m_bConnNew.Size = new Size(120, 25);
      this.m_bConnNew.TabIndex = 2;
      this.m_bConnNew.Text = "N&ew Connection...";
      this.m_dpTitle.BackColor = Color.White;
      this.m_dpTitle.Controls.Add(this.m_cTitleNoShow);
      this.m_dpTitle.Controls.Add(this.m_lTitleDescription);
      this.m_dpTitle.Controls.Add(this.m_lTitle);
      this.m_dpTitle.Controls.Add(this.m_lTitleClickNext);
      this.m_dpTitle.Controls.Add(this.m_pbTitle);
      this.m_dpTitle.Controls.Add(this.m_pTitleLine);
      this.m_dpTitle.Name = "m_dpTitle";
      this.m_dpTitle.Size = new Size(544, 336);
      this.m_dpTitle.TabIndex = 1;
      this.m_cTitleNoShow.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.m_cTitleNoShow.BackColor = Color.Transparent;
      this.m_cTitleNoShow.Location = new Point(182, 264);
      this.m_cTitleNoShow.Name = "m_cTitleNoShow";
      this.m_cTitleNoShow.Size = new Size(190, 24);
      this.m_cTitleNoShow.TabIndex = 0;
      this.m_cTitleNoShow.Text = "&Do not show this page again.";
      this.m_lTitleDescription.Location = new Point(182, 60);
      this.m_lTitleDescription.Name = "m_lTitleDescription";
      this.m_lTitleDescription.Size = new Size(348, 104);
      this.m_lTitleDescription.TabIndex = 31;
      this.m_lTitleDescription.Text = "The OracleDataAdapter Wizard generates MELTALIN.NET code to initialize your OracleDataAdapter. You can configure the OracleDataAdapter to execute SQL, anoymous PL/SQL blocks, or stored procedures. The wizard can also generate INSERT, UPDATE, and DELETE statements based upon a SELECT statement you input. ";
      this.m_lTitle.BackColor = Color.Transparent;
      this.m_lTitle.Font = new Font("Tahoma", 12f, FontStyle.Bold);
      this.m_lTitle.Location = new Point(182, 12);
      this.m_lTitle.Name = "m_lTitle";
      this.m_lTitle.Size = new Size(360, 40);
      this.m_lTitle.TabIndex = 29;
      this.m_lTitle.Text = "Welcome to the OracleDataAdapter Wizard";
      this.m_lTitleClickNext.Location = new Point(182, 300);
      this.m_lTitleClickNext.Name = "m_lTitleClickNext";
      this.m_lTitleClickNext.Size = new Size(304, 16);
      this.m_lTitleClickNext.TabIndex = 30;
      this.m_lTitleClickNext.Text = "Click Next to continue.";
      this.m_pbTitle.BackColor = Color.White;
      this.m_pbTitle.Dock = DockStyle.Left;
      this.m_pbTitle.Location = new Point(0, 0);
      this.m_pbTitle.Name = "m_pbTitle";
      this.m_pbTitle.Size = new Size(164, 335);
      this.m_pbTitle.SizeMode = PictureBoxSizeMode.StretchImage;
      this.m_pbTitle.TabIndex = 28;
      this.m_pbTitle.TabStop = false;
      this.m_pTitleLine.BackColor = Color.Black;
      this.m_pTitleLine.Dock = DockStyle.Bottom;
      this.m_pTitleLine.Location = new Point(0, 335);
      this.m_pTitleLine.Name = "m_pTitleLine";
      this.m_pTitleLine.Size = new Size(544, 1);
      this.m_pTitleLine.TabIndex = 33;
      this.m_dpSelOpt.Controls.Add(this.m_pSelOptBanner);
      this.m_dpSelOpt.Controls.Add(this.m_rbSelOptSp);
      this.m_dpSelOpt.Controls.Add(this.m_rbSelOptPlsql);
      this.m_dpSelOpt.Controls.Add(this.m_rbSelOptSql);
      this.m_dpSelOpt.Controls.Add(this.m_lSelOpt);
      this.m_dpSelOpt.Controls.Add(this.m_lSelOptSql);
      this.m_dpSelOpt.Controls.Add(this.m_lSelOptPlsql);
      this.m_dpSelOpt.Controls.Add(this.m_lSelOptSp);
      this.m_dpSelOpt.Name = "m_dpSelOpt";
      this.m_dpSelOpt.Size = new Size(544, 336);
      this.m_dpSelOpt.TabIndex = 2;
      this.m_pSelOptBanner.BackColor = Color.White;
      this.m_pSelOptBanner.BorderStyle = BorderStyle.FixedSingle;
      this.m_pSelOptBanner.Controls.Add(this.m_lSelOptBanner);
      this.m_pSelOptBanner.Controls.Add(this.m_pdSelOptBanner);
      this.m_pSelOptBanner.Dock = DockStyle.Top;
      this.m_pSelOptBanner.Location = new Point(0, 0);
      this.m_pSelOptBanner.Name = "m_pSelOptBanner";
      this.m_pSelOptBanner.Size = new Size(544, 56);
      this.m_pSelOptBanner.TabIndex = 71;
      this.m_lSelOptBanner.BackColor = Color.White;
      this.m_lSelOptBanner.Font = new Font("Tahoma", 10f, FontStyle.Bold);
      this.m_lSelOptBanner.Location = new Point(12, 12);
      this.m_lSelOptBanner.Name = "m_lSelOptBanner";
      this.m_lSelOptBanner.Size = new Size(468, 36);
      this.m_lSelOptBanner.TabIndex = 11;
      this.m_lSelOptBanner.Text = "Specify your SELECT statement type";
      this.m_pdSelOptBanner.BackColor = Color.White;
      this.m_pdSelOptBanner.Dock = DockStyle.Right;
      this.m_pdSelOptBanner.Location = new Point(482, 0);
      this.m_pdSelOptBanner.Name = "m_pdSelOptBanner";
      this.m_pdSelOptBanner.Size = new Size(60, 54);
      this.m_pdSelOptBanner.SizeMode = PictureBoxSizeMode.CenterImage;
      this.m_pdSelOptBanner.TabIndex = 12;
      this.m_pdSelOptBanner.TabStop = false;
      this.m_rbSelOptSp.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
      this.m_rbSelOptSp.Location = new Point(12, 240);
      this.m_rbSelOptSp.Name = "m_rbSelOptSp";
      this.m_rbSelOptSp.Size = new Size(516, 24);
      this.m_rbSelOptSp.TabIndex = 2;
      this.m_rbSelOptSp.Text = "Create SELECT statement using an existing S&tored Procedure";
      this.m_rbSelOptPlsql.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
      this.m_rbSelOptPlsql.Location = new Point(12, 168);
      this.m_rbSelOptPlsql.Name = "m_rbSelOptPlsql";
      this.m_rbSelOptPlsql.Size = new Size(516, 24);
      this.m_rbSelOptPlsql.TabIndex = 1;
      this.m_rbSelOptPlsql.Text = "Create anonymous &PL/SQL SELECT statement ";
      this.m_rbSelOptSql.Checked = true;
      this.m_rbSelOptSql.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
      this.m_rbSelOptSql.Location = new Point(12, 96);
      this.m_rbSelOptSql.Name = "m_rbSelOptSql";
      this.m_rbSelOptSql.Size = new Size(504, 24);
      this.m_rbSelOptSql.TabIndex = 0;
      this.m_rbSelOptSql.TabStop = true;
      this.m_rbSelOptSql.Text = "Create &SQL SELECT statement";
      this.m_lSelOpt.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lSelOpt.Location = new Point(12, 72);
      this.m_lSelOpt.Name = "m_lSelOpt";
      this.m_lSelOpt.Size = new Size(516, 24);
      this.m_lSelOpt.TabIndex = 64;
      this.m_lSelOpt.Text = "What type of SELECT command do you want to execute?";
      this.m_lSelOpt.TextAlign = ContentAlignment.MiddleLeft;
      this.m_lSelOptSql.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lSelOptSql.Location = new Point(36, 120);
      this.m_lSelOptSql.Name = "m_lSelOptSql";
      this.m_lSelOptSql.Size = new Size(492, 36);
      this.m_lSelOptSql.TabIndex = 64;
      this.m_lSelOptSql.Text = "The option allows you to specify a SQL query to execute for your OracleDataAdapter SELECT command.";
      this.m_lSelOptPlsql.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lSelOptPlsql.Location = new Point(36, 192);
      this.m_lSelOptPlsql.Name = "m_lSelOptPlsql";
      this.m_lSelOptPlsql.Size = new Size(492, 36);
      this.m_lSelOptPlsql.TabIndex = 64;
      this.m_lSelOptPlsql.Text = "The option allows you to specify an anonymous PL/SQL block to execute for your OracleDataAdapter SELECT command.";
      this.m_lSelOptSp.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lSelOptSp.Location = new Point(36, 264);
      this.m_lSelOptSp.Name = "m_lSelOptSp";
      this.m_lSelOptSp.Size = new Size(492, 36);
      this.m_lSelOptSp.TabIndex = 64;
      this.m_lSelOptSp.Text = "The option allows you to specify a stored procedure to execute for your OracleDataAdapter SELECT command.";
      this.m_dpSelSql.Controls.Add(this.m_pSelSqlBanner);
      this.m_dpSelSql.Controls.Add(this.m_bSelSqlParams);
      this.m_dpSelSql.Controls.Add(this.m_lSelSql);
      this.m_dpSelSql.Controls.Add(this.m_tbSelSql);
      this.m_dpSelSql.Controls.Add(this.m_bSelSqlPrev);
      this.m_dpSelSql.Name = "m_dpSelSql";
      this.m_dpSelSql.Size = new Size(544, 336);
      this.m_dpSelSql.TabIndex = 3;
      this.m_pSelSqlBanner.BackColor = Color.White;
      this.m_pSelSqlBanner.BorderStyle = BorderStyle.FixedSingle;
      this.m_pSelSqlBanner.Controls.Add(this.m_lSelSqlBanner);
      this.m_pSelSqlBanner.Controls.Add(this.m_pbSelSqlBanner);
      this.m_pSelSqlBanner.Dock = DockStyle.Top;
      this.m_pSelSqlBanner.Location = new Point(0, 0);
      this.m_pSelSqlBanner.Name = "m_pSelSqlBanner";
      this.m_pSelSqlBanner.Size = new Size(544, 56);
      this.m_pSelSqlBanner.TabIndex = 80;
      this.m_lSelSqlBanner.BackColor = Color.White;
      this.m_lSelSqlBanner.Font = new Font("Tahoma", 10f, FontStyle.Bold);
      this.m_lSelSqlBanner.Location = new Point(12, 12);
      this.m_lSelSqlBanner.Name = "m_lSelSqlBanner";
      this.m_lSelSqlBanner.Size = new Size(456, 36);
      this.m_lSelSqlBanner.TabIndex = 11;
      this.m_lSelSqlBanner.Text = "Configure your SELECT statement";
      this.m_pbSelSqlBanner.BackColor = Color.White;
      this.m_pbSelSqlBanner.Dock = DockStyle.Right;
      this.m_pbSelSqlBanner.Location = new Point(482, 0);
      this.m_pbSelSqlBanner.Name = "m_pbSelSqlBanner";
      this.m_pbSelSqlBanner.Size = new Size(60, 54);
      this.m_pbSelSqlBanner.SizeMode = PictureBoxSizeMode.CenterImage;
      this.m_pbSelSqlBanner.TabIndex = 12;
      this.m_pbSelSqlBanner.TabStop = false;
      this.m_bSelSqlParams.Location = new Point(268, 300);
      this.m_bSelSqlParams.Name = "m_bSelSqlParams";
      this.m_bSelSqlParams.Size = new Size(128, 25);
      this.m_bSelSqlParams.TabIndex = 2;
      this.m_bSelSqlParams.Text = "&Parameters...";
      this.m_lSelSql.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lSelSql.Location = new Point(12, 72);
      this.m_lSelSql.Name = "m_lSelSql";
      this.m_lSelSql.Size = new Size(516, 24);
      this.m_lSelSql.TabIndex = 0;
      this.m_lSelSql.Text = "&Enter the anonymous PL/SQL block to execute for your SELECT statement";
      this.m_lSelSql.TextAlign = ContentAlignment.BottomLeft;
      this.m_tbSelSql.AcceptsReturn = true;
      this.m_tbSelSql.Location = new Point(12, 108);
      this.m_tbSelSql.Multiline = true;
      this.m_tbSelSql.Name = "m_tbSelSql";
      this.m_tbSelSql.ScrollBars = ScrollBars.Vertical;
      this.m_tbSelSql.Size = new Size(516, 180);
      this.m_tbSelSql.TabIndex = 1;
      this.m_tbSelSql.Text = "";
      this.m_bSelSqlPrev.Location = new Point(400, 300);
      this.m_bSelSqlPrev.Name = "m_bSelSqlPrev";
      this.m_bSelSqlPrev.Size = new Size(128, 25);
      this.m_bSelSqlPrev.TabIndex = 3;
      this.m_bSelSqlPrev.Text = "Preview &Results...";
      this.m_dpSelSp.Controls.Add(this.m_tbSelSpErr);
      this.m_dpSelSp.Controls.Add(this.m_dgSelSpParams);
      this.m_dpSelSp.Controls.Add(this.m_lSelSpParams);
      this.m_dpSelSp.Controls.Add(this.m_cbSelSp);
      this.m_dpSelSp.Controls.Add(this.m_lSelSp);
      this.m_dpSelSp.Controls.Add(this.m_pSelSpBanner);
      this.m_dpSelSp.Controls.Add(this.m_bSelSpPrev);
      this.m_dpSelSp.Name = "m_dpSelSp";
      this.m_dpSelSp.Size = new Size(544, 336);
      this.m_dpSelSp.TabIndex = 5;
      this.m_tbSelSpErr.AcceptsReturn = true;
      this.m_tbSelSpErr.Location = new Point(12, 156);
      this.m_tbSelSpErr.Multiline = true;
      this.m_tbSelSpErr.Name = "m_tbSelSpErr";
      this.m_tbSelSpErr.ReadOnly = true;
      this.m_tbSelSpErr.Size = new Size(516, 132);
      this.m_tbSelSpErr.TabIndex = 5;
      this.m_tbSelSpErr.Text = "";
      this.m_dgSelSpParams.CaptionVisible = false;
      this.m_dgSelSpParams.DataMember = "";
      this.m_dgSelSpParams.HeaderForeColor = SystemColors.ControlText;
      this.m_dgSelSpParams.Location = new Point(12, 156);
      this.m_dgSelSpParams.Name = "m_dgSelSpParams";
      this.m_dgSelSpParams.Size = new Size(516, 132);
      this.m_dgSelSpParams.TabIndex = 4;
      this.m_lSelSpParams.Location = new Point(12, 132);
      this.m_lSelSpParams.Name = "m_lSelSpParams";
      this.m_lSelSpParams.Size = new Size(216, 23);
      this.m_lSelSpParams.TabIndex = 2;
      this.m_lSelSpParams.Text = "&Parameters:";
      this.m_lSelSpParams.TextAlign = ContentAlignment.BottomLeft;
      this.m_bSelSpPrev.Location = new Point(400, 300);
      this.m_bSelSpPrev.Name = "m_bSelSpPrev";
      this.m_bSelSpPrev.Size = new Size(128, 25);
      this.m_bSelSpPrev.TabIndex = 3;
      this.m_bSelSpPrev.Text = "Preview &Results...";
      this.m_cbSelSp.Location = new Point(12, 108);
      this.m_cbSelSp.Name = "m_cbSelSp";
      this.m_cbSelSp.Size = new Size(516, 21);
      this.m_cbSelSp.TabIndex = 1;
      this.m_cbSelSp.Text = "comboBox1";
      this.m_lSelSp.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lSelSp.Location = new Point(12, 72);
      this.m_lSelSp.Name = "m_lSelSp";
      this.m_lSelSp.Size = new Size(512, 24);
      this.m_lSelSp.TabIndex = 0;
      this.m_lSelSp.Text = "&Select the stored procedure  to execute for your SELECT statement";
      this.m_lSelSp.TextAlign = ContentAlignment.BottomLeft;
      this.m_pSelSpBanner.BackColor = Color.White;
      this.m_pSelSpBanner.BorderStyle = BorderStyle.FixedSingle;
      this.m_pSelSpBanner.Controls.Add(this.m_lSelSpBanner);
      this.m_pSelSpBanner.Controls.Add(this.m_pbSelSpBanner);
      this.m_pSelSpBanner.Dock = DockStyle.Top;
      this.m_pSelSpBanner.Location = new Point(0, 0);
      this.m_pSelSpBanner.Name = "m_pSelSpBanner";
      this.m_pSelSpBanner.Size = new Size(544, 56);
      this.m_pSelSpBanner.TabIndex = 81;
      this.m_lSelSpBanner.BackColor = Color.White;
      this.m_lSelSpBanner.Font = new Font("Tahoma", 10f, FontStyle.Bold);
      this.m_lSelSpBanner.Location = new Point(12, 12);
      this.m_lSelSpBanner.Name = "m_lSelSpBanner";
      this.m_lSelSpBanner.Size = new Size(240, 16);
      this.m_lSelSpBanner.TabIndex = 11;
      this.m_lSelSpBanner.Text = "Configure your SELECT statement";
      this.m_pbSelSpBanner.BackColor = Color.White;
      this.m_pbSelSpBanner.Dock = DockStyle.Right;
      this.m_pbSelSpBanner.Location = new Point(482, 0);
      this.m_pbSelSpBanner.Name = "m_pbSelSpBanner";
      this.m_pbSelSpBanner.Size = new Size(60, 54);
      this.m_pbSelSpBanner.SizeMode = PictureBoxSizeMode.CenterImage;
      this.m_pbSelSpBanner.TabIndex = 12;
      this.m_pbSelSpBanner.TabStop = false;
      this.m_dpSum.Controls.Add(this.m_tbSum);
      this.m_dpSum.Controls.Add(this.m_pSumBanner);
      this.m_dpSum.Controls.Add(this.m_lSum2);
      this.m_dpSum.Controls.Add(this.m_lSum);
      this.m_dpSum.Name = "m_dpSum";
      this.m_dpSum.Size = new Size(544, 336);
      this.m_dpSum.TabIndex = 6;
      this.m_tbSum.Location = new Point(12, 148);
      this.m_tbSum.Multiline = true;
      this.m_tbSum.Name = "m_tbSum";
      this.m_tbSum.ReadOnly = true;
      this.m_tbSum.ScrollBars = ScrollBars.Vertical;
      this.m_tbSum.Size = new Size(520, 176);
      this.m_tbSum.TabIndex = 1;
      this.m_tbSum.Text = "m_tbSum";
      this.m_pSumBanner.BackColor = Color.White;
      this.m_pSumBanner.BorderStyle = BorderStyle.FixedSingle;
      this.m_pSumBanner.Controls.Add(this.m_lSumBanner);
      this.m_pSumBanner.Controls.Add(this.m_pbSumBanner);
      this.m_pSumBanner.Dock = DockStyle.Top;
      this.m_pSumBanner.Location = new Point(0, 0);
      this.m_pSumBanner.Name = "m_pSumBanner";
      this.m_pSumBanner.Size = new Size(544, 56);
      this.m_pSumBanner.TabIndex = 72;
      this.m_lSumBanner.BackColor = Color.White;
      this.m_lSumBanner.Font = new Font("Tahoma", 10f, FontStyle.Bold);
      this.m_lSumBanner.Location = new Point(12, 12);
      this.m_lSumBanner.Name = "m_lSumBanner";
      this.m_lSumBanner.Size = new Size(456, 36);
      this.m_lSumBanner.TabIndex = 11;
      this.m_lSumBanner.Text = "Summary";
      this.m_pbSumBanner.BackColor = Color.White;
      this.m_pbSumBanner.Dock = DockStyle.Right;
      this.m_pbSumBanner.Location = new Point(482, 0);
      this.m_pbSumBanner.Name = "m_pbSumBanner";
      this.m_pbSumBanner.Size = new Size(60, 54);
      this.m_pbSumBanner.SizeMode = PictureBoxSizeMode.CenterImage;
      this.m_pbSumBanner.TabIndex = 12;
      this.m_pbSumBanner.TabStop = false;
      this.m_lSum2.Location = new Point(12, 112);
      this.m_lSum2.Name = "m_lSum2";
      this.m_lSum2.TabIndex = 0;
      this.m_lSum2.Text = "&Summary:";
      this.m_lSum2.TextAlign = ContentAlignment.BottomLeft;
      this.m_lSum.Location = new Point(12, 72);
      this.m_lSum.Name = "m_lSum";
      this.m_lSum.Size = new Size(520, 48);
      this.m_lSum.TabIndex = 38;
      this.m_lSum.Text = "You have completed specifying the information needed for creating the data adapter. Use the Back button to modify any of the values specified in the previous steps. Click Finish to complete.";
      this.m_dpIudOpt.Controls.Add(this.m_pIudOptBot);
      this.m_dpIudOpt.Controls.Add(this.m_pIudOptAuto);
      this.m_dpIudOpt.Controls.Add(this.m_pIudOptTop);
      this.m_dpIudOpt.Controls.Add(this.m_pIudOptBanner);
      this.m_dpIudOpt.Name = "m_dpIudOpt";
      this.m_dpIudOpt.Size = new Size(544, 336);
      this.m_dpIudOpt.TabIndex = 7;
      this.m_pIudOptBot.Controls.Add(this.m_lIudOptCreate);
      this.m_pIudOptBot.Controls.Add(this.m_lIudOptCustom);
      this.m_pIudOptBot.Controls.Add(this.m_rbIudOptNone);
      this.m_pIudOptBot.Controls.Add(this.m_rbIudOptCustom);
      this.m_pIudOptBot.Dock = DockStyle.Top;
      this.m_pIudOptBot.Location = new Point(0, 164);
      this.m_pIudOptBot.Name = "m_pIudOptBot";
      this.m_pIudOptBot.Size = new Size(544, 148);
      this.m_pIudOptBot.TabIndex = 94;
      this.m_lIudOptCreate.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lIudOptCreate.Location = new Point(24, 100);
      this.m_lIudOptCreate.Name = "m_lIudOptCreate";
      this.m_lIudOptCreate.Size = new Size(504, 36);
      this.m_lIudOptCreate.TabIndex = 98;
      this.m_lIudOptCreate.Text = "The wizard will not create INSERT, UPDATE, and DELETE statements.";
      this.m_lIudOptCustom.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lIudOptCustom.Location = new Point(24, 28);
      this.m_lIudOptCustom.Name = "m_lIudOptCustom";
      this.m_lIudOptCustom.Size = new Size(504, 36);
      this.m_lIudOptCustom.TabIndex = 97;
      this.m_lIudOptCustom.Text = "The INSERT, UPDATE, and DELETE statements can be created using this wizard in the similar manner as you created your SELECT statement.";
      this.m_rbIudOptNone.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
      this.m_rbIudOptNone.Location = new Point(12, 76);
      this.m_rbIudOptNone.Name = "m_rbIudOptNone";
      this.m_rbIudOptNone.Size = new Size(276, 24);
      this.m_rbIudOptNone.TabIndex = 1;
      this.m_rbIudOptNone.Text = "&Do not create";
      this.m_rbIudOptCustom.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
      this.m_rbIudOptCustom.Location = new Point(12, 4);
      this.m_rbIudOptCustom.Name = "m_rbIudOptCustom";
      this.m_rbIudOptCustom.Size = new Size(276, 24);
      this.m_rbIudOptCustom.TabIndex = 0;
      this.m_rbIudOptCustom.Text = "&Custom";
      this.m_pIudOptAuto.Controls.Add(this.m_rbIudOptAuto);
      this.m_pIudOptAuto.Controls.Add(this.m_lIudOptAuto);
      this.m_pIudOptAuto.Dock = DockStyle.Top;
      this.m_pIudOptAuto.Location = new Point(0, 92);
      this.m_pIudOptAuto.Name = "m_pIudOptAuto";
      this.m_pIudOptAuto.Size = new Size(544, 72);
      this.m_pIudOptAuto.TabIndex = 93;
      this.m_rbIudOptAuto.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
      this.m_rbIudOptAuto.Location = new Point(12, 4);
      this.m_rbIudOptAuto.Name = "m_rbIudOptAuto";
      this.m_rbIudOptAuto.Size = new Size(276, 24);
      this.m_rbIudOptAuto.TabIndex = 0;
      this.m_rbIudOptAuto.Text = "&Automatic";
      this.m_lIudOptAuto.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lIudOptAuto.Location = new Point(24, 28);
      this.m_lIudOptAuto.Name = "m_lIudOptAuto";
      this.m_lIudOptAuto.Size = new Size(504, 36);
      this.m_lIudOptAuto.TabIndex = 87;
      this.m_lIudOptAuto.Text = "The INSERT, UPDATE, and DELETE statements will be automatically generated based on the SELECT statement you created in the previous step.";
      this.m_pIudOptTop.Controls.Add(this.m_lIudOpt);
      this.m_pIudOptTop.Dock = DockStyle.Top;
      this.m_pIudOptTop.Location = new Point(0, 56);
      this.m_pIudOptTop.Name = "m_pIudOptTop";
      this.m_pIudOptTop.Size = new Size(544, 36);
      this.m_pIudOptTop.TabIndex = 92;
      this.m_lIudOpt.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lIudOpt.Location = new Point(12, 16);
      this.m_lIudOpt.Name = "m_lIudOpt";
      this.m_lIudOpt.Size = new Size(504, 16);
      this.m_lIudOpt.TabIndex = 86;
      this.m_lIudOpt.Text = "How do you want to create your INSERT, UPDATE, and DELETE statements?";
      this.m_lIudOpt.TextAlign = ContentAlignment.MiddleLeft;
      this.m_pIudOptBanner.BackColor = Color.White;
      this.m_pIudOptBanner.BorderStyle = BorderStyle.FixedSingle;
      this.m_pIudOptBanner.Controls.Add(this.m_lIudOptBanner);
      this.m_pIudOptBanner.Controls.Add(this.m_pbIudOptBanner);
      this.m_pIudOptBanner.Dock = DockStyle.Top;
      this.m_pIudOptBanner.Location = new Point(0, 0);
      this.m_pIudOptBanner.Name = "m_pIudOptBanner";
      this.m_pIudOptBanner.Size = new Size(544, 56);
      this.m_pIudOptBanner.TabIndex = 91;
      this.m_lIudOptBanner.BackColor = Color.White;
      this.m_lIudOptBanner.Font = new Font("Tahoma", 10f, FontStyle.Bold);
      this.m_lIudOptBanner.Location = new Point(12, 12);
      this.m_lIudOptBanner.Name = "m_lIudOptBanner";
      this.m_lIudOptBanner.Size = new Size(468, 36);
      this.m_lIudOptBanner.TabIndex = 11;
      this.m_lIudOptBanner.Text = "Configure your INSERT, UPDATE, and DELETE statements";
      this.m_pbIudOptBanner.BackColor = Color.White;
      this.m_pbIudOptBanner.Dock = DockStyle.Right;
      this.m_pbIudOptBanner.Location = new Point(482, 0);
      this.m_pbIudOptBanner.Name = "m_pbIudOptBanner";
      this.m_pbIudOptBanner.Size = new Size(60, 54);
      this.m_pbIudOptBanner.SizeMode = PictureBoxSizeMode.CenterImage;
      this.m_pbIudOptBanner.TabIndex = 12;
      this.m_pbIudOptBanner.TabStop = false;
      this.m_dpIud.Controls.Add(this.m_cbIudType);
      this.m_dpIud.Controls.Add(this.m_lIud);
      this.m_dpIud.Controls.Add(this.m_pIudBanner);
      this.m_dpIud.Controls.Add(this.m_dpcIudType);
      this.m_dpIud.Name = "m_dpIud";
      this.m_dpIud.Size = new Size(544, 336);
      this.m_dpIud.TabIndex = 9;
      this.m_cbIudType.Items.AddRange(new object[] { "SQL", "Anonymous PL/SQL", "Stored Procedure" });
      this.m_cbIudType.Location = new Point(12, 96);
      this.m_cbIudType.Name = "m_cbIudType";
      this.m_cbIudType.Size = new Size(516, 21);
      this.m_cbIudType.TabIndex = 1;
      this.m_cbIudType.Text = "SQL";
      this.m_lIud.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lIud.Location = new Point(12, 72);
      this.m_lIud.Name = "m_lIud";
      this.m_lIud.Size = new Size(432, 16);
      this.m_lIud.TabIndex = 0;
      this.m_lIud.Text = "What type of INSERT statement would you like to create?";
      this.m_lIud.TextAlign = ContentAlignment.MiddleLeft;
      this.m_pIudBanner.BackColor = Color.White;
      this.m_pIudBanner.BorderStyle = BorderStyle.FixedSingle;
      this.m_pIudBanner.Controls.Add(this.m_lIudBanner);
      this.m_pIudBanner.Controls.Add(this.m_pbIudBanner);
      this.m_pIudBanner.Dock = DockStyle.Top;
      this.m_pIudBanner.Location = new Point(0, 0);
      this.m_pIudBanner.Name = "m_pIudBanner";
      this.m_pIudBanner.Size = new Size(544, 56);
      this.m_pIudBanner.TabIndex = 85;
      this.m_lIudBanner.BackColor = Color.White;
      this.m_lIudBanner.Font = new Font("Tahoma", 10f, FontStyle.Bold);
      this.m_lIudBanner.Location = new Point(12, 12);
      this.m_lIudBanner.Name = "m_lIudBanner";
      this.m_lIudBanner.Size = new Size(468, 36);
      this.m_lIudBanner.TabIndex = 11;
      this.m_lIudBanner.Text = "Specify your INSERT statement type";
      this.m_pbIudBanner.BackColor = Color.White;
      this.m_pbIudBanner.Dock = DockStyle.Right;
      this.m_pbIudBanner.Location = new Point(482, 0);
      this.m_pbIudBanner.Name = "m_pbIudBanner";
      this.m_pbIudBanner.Size = new Size(60, 54);
      this.m_pbIudBanner.SizeMode = PictureBoxSizeMode.CenterImage;
      this.m_pbIudBanner.TabIndex = 12;
      this.m_pbIudBanner.TabStop = false;
      this.m_dpcIudType.ActivePanel = null;
      this.m_dpcIudType.Controls.Add(this.m_dpIudSp);
      this.m_dpcIudType.Controls.Add(this.m_dpIudSql);
      this.m_dpcIudType.Controls.Add(this.m_dpIudPlsql);
      this.m_dpcIudType.Location = new Point(12, 120);
      this.m_dpcIudType.Name = "m_dpcIudType";
      this.m_dpcIudType.NoActivePanelSize = new Size(150, 150);
      this.m_dpcIudType.Size = new Size(516, 216);
      this.m_dpcIudType.TabIndex = 2;
      this.m_dpcIudType.UsePanelSize = false;
      this.m_dpIudSp.Controls.Add(this.m_tbIudSpErr);
      this.m_dpIudSp.Controls.Add(this.m_cbIudSp);
      this.m_dpIudSp.Controls.Add(this.m_lIudSp);
      this.m_dpIudSp.Controls.Add(this.m_dgIudSpParams);
      this.m_dpIudSp.Controls.Add(this.m_lIudSpParams);
      this.m_dpIudSp.Name = "m_dpIudSp";
      this.m_dpIudSp.Size = new Size(516, 216);
      this.m_dpIudSp.TabIndex = 3;
      this.m_tbIudSpErr.AcceptsReturn = true;
      this.m_tbIudSpErr.Location = new Point(0, 72);
      this.m_tbIudSpErr.Multiline = true;
      this.m_tbIudSpErr.Name = "m_tbIudSpErr";
      this.m_tbIudSpErr.ReadOnly = true;
      this.m_tbIudSpErr.Size = new Size(516, 144);
      this.m_tbIudSpErr.TabIndex = 3;
      this.m_tbIudSpErr.Text = "";
      this.m_cbIudSp.Location = new Point(0, 24);
      this.m_cbIudSp.Name = "m_cbIudSp";
      this.m_cbIudSp.Size = new Size(516, 21);
      this.m_cbIudSp.TabIndex = 91;
      this.m_cbIudSp.Text = "comboBox3";
      this.m_lIudSp.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lIudSp.Location = new Point(0, 0);
      this.m_lIudSp.Name = "m_lIudSp";
      this.m_lIudSp.Size = new Size(480, 24);
      this.m_lIudSp.TabIndex = 90;
      this.m_lIudSp.Text = "&Select the stored procedure  to execute for your INSERT statement";
      this.m_lIudSp.TextAlign = ContentAlignment.BottomLeft;
      this.m_dgIudSpParams.CaptionVisible = false;
      this.m_dgIudSpParams.DataMember = "";
      this.m_dgIudSpParams.HeaderForeColor = SystemColors.ControlText;
      this.m_dgIudSpParams.Location = new Point(0, 72);
      this.m_dgIudSpParams.Name = "m_dgIudSpParams";
      this.m_dgIudSpParams.Size = new Size(516, 144);
      this.m_dgIudSpParams.TabIndex = 2;
      this.m_lIudSpParams.Location = new Point(0, 48);
      this.m_lIudSpParams.Name = "m_lIudSpParams";
      this.m_lIudSpParams.Size = new Size(216, 24);
      this.m_lIudSpParams.TabIndex = 0;
      this.m_lIudSpParams.Text = "&Parameters:";
      this.m_lIudSpParams.TextAlign = ContentAlignment.BottomLeft;
      this.m_dpIudSql.Controls.Add(this.m_tbIudSql);
      this.m_dpIudSql.Controls.Add(this.m_bIudSqlParams);
      this.m_dpIudSql.Controls.Add(this.m_lIudSql);
      this.m_dpIudSql.Name = "m_dpIudSql";
      this.m_dpIudSql.Size = new Size(516, 216);
      this.m_dpIudSql.TabIndex = 0;
      this.m_tbIudSql.AcceptsReturn = true;
      this.m_tbIudSql.Location = new Point(0, 24);
      this.m_tbIudSql.Multiline = true;
      this.m_tbIudSql.Name = "m_tbIudSql";
      this.m_tbIudSql.ScrollBars = ScrollBars.Vertical;
      this.m_tbIudSql.Size = new Size(516, 156);
      this.m_tbIudSql.TabIndex = 1;
      this.m_tbIudSql.Text = "";
      this.m_bIudSqlParams.Location = new Point(388, 192);
      this.m_bIudSqlParams.Name = "m_bIudSqlParams";
      this.m_bIudSqlParams.Size = new Size(128, 25);
      this.m_bIudSqlParams.TabIndex = 2;
      this.m_bIudSqlParams.Text = "&Parameters...";
      this.m_lIudSql.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lIudSql.Location = new Point(0, 0);
      this.m_lIudSql.Name = "m_lIudSql";
      this.m_lIudSql.Size = new Size(432, 24);
      this.m_lIudSql.TabIndex = 0;
      this.m_lIudSql.Text = "&Enter the SQL code to execute for your INSERT statement";
      this.m_lIudSql.TextAlign = ContentAlignment.BottomLeft;
      this.m_dpIudPlsql.Controls.Add(this.m_tbIudPlsql);
      this.m_dpIudPlsql.Controls.Add(this.m_bIudPlsqlParams);
      this.m_dpIudPlsql.Controls.Add(this.m_lIudPlsql);
      this.m_dpIudPlsql.Name = "m_dpIudPlsql";
      this.m_dpIudPlsql.Size = new Size(516, 216);
      this.m_dpIudPlsql.TabIndex = 0;
      this.m_tbIudPlsql.AcceptsReturn = true;
      this.m_tbIudPlsql.Location = new Point(0, 24);
      this.m_tbIudPlsql.Multiline = true;
      this.m_tbIudPlsql.Name = "m_tbIudPlsql";
      this.m_tbIudPlsql.ScrollBars = ScrollBars.Vertical;
      this.m_tbIudPlsql.Size = new Size(516, 156);
      this.m_tbIudPlsql.TabIndex = 1;
      this.m_tbIudPlsql.Text = "";
      this.m_bIudPlsqlParams.Location = new Point(388, 192);
      this.m_bIudPlsqlParams.Name = "m_bIudPlsqlParams";
      this.m_bIudPlsqlParams.Size = new Size(128, 25);
      this.m_bIudPlsqlParams.TabIndex = 2;
      this.m_bIudPlsqlParams.Text = "&Parameters...";
      this.m_lIudPlsql.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
      this.m_lIudPlsql.Location = new Point(0, 0);
      this.m_lIudPlsql.Name = "m_lIudPlsql";
      this.m_lIudPlsql.Size = new Size(432, 24);
      this.m_lIudPlsql.TabIndex = 0;
      this.m_lIudPlsql.Text = "&Enter the PLSQL code to execute for your INSERT statement";
      this.m_lIudPlsql.TextAlign = ContentAlignment.BottomLeft;
      this.AutoScaleBaseSize = new Size(5, 14);
      this.ClientSize = new Size(544, 381);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.Name = "OracleUIVDataAdapterWizard";
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.Text = "OracleDataAdapter Wizard";
      this.HelpRequested += new HelpEventHandler(this.OnHelpRequested);
      this.m_dpcPages.ResumeLayout(false);
      this.m_dpConn.ResumeLayout(false);
      this.m_pConnBanner.ResumeLayout(false);
      this.m_dpTitle.ResumeLayout(false);
      this.m_dpSelOpt.ResumeLayout(false);
      this.m_pSelOptBanner.ResumeLayout(false);
      this.m_dpSelSql.ResumeLayout(false);
      this.m_pSelSqlBanner.ResumeLayout(false);
      this.m_dpSelSp.ResumeLayout(false);
      ((ISupportInitialize)this.m_dgSelSpParams).EndInit();
      this.m_pSelSpBanner.ResumeLayout(false);
      this.m_dpSum.ResumeLayout(false);
      this.m_pSumBanner.ResumeLayout(false);
      this.m_dpIudOpt.ResumeLayout(false);
      this.m_pIudOptBot.ResumeLayout(false);
      this.m_pIudOptAuto.ResumeLayout(false);
      this.m_pIudOptTop.ResumeLayout(false);
      this.m_pIudOptBanner.ResumeLayout(false);
      this.m_dpIud.ResumeLayout(false);
      this.m_pIudBanner.ResumeLayout(false);
      this.m_dpcIudType.ResumeLayout(false);
      this.m_dpIudSp.ResumeLayout(false);
      ((ISupportInitialize)this.m_dgIudSpParams).EndInit();
      this.m_dpIudSql.ResumeLayout(false);
      this.m_dpIudPlsql.ResumeLayout(false);
    }

    /// <summary>
    /// Builds the controls and replaces designer captions with localized resource strings. It wires
    /// no pages or data, so it is only usable through the constructor that takes the logic-layer
    /// object.
    /// </summary>
    internal OracleUIVDataAdapterWizard()
    {
      // Layout stays suspended across InitializeComponent and all caption changes, so the form
      // lays out once at ResumeLayout instead of once per text change.
      this.SuspendLayout();
      this.InitializeComponent();
      this.m_lConn.Text = OracleSVCRes.GetString(OracleRESStr.CaptionWhichDataConnectionDataAdapter);
      this.m_lConnBanner.Text = OracleSVCRes.GetString(OracleRESStr.CaptionConfigureOracleConnection);
      this.m_bConnNew.Text = OracleSVCRes.GetString(OracleRESStr.CaptionNewConnection);
      this.m_cTitleNoShow.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDontShowPageAgain);
      this.m_lTitleDescription.Text = OracleSVCRes.GetString(OracleRESStr.CaptionDataAdapterWizDescription);
      this.m_lTitle.Text = OracleSVCRes.GetString(OracleRESStr.CaptionWelcomeToDataAdapterWiz);
      this.m_lTitleClickNext.Text = OracleSVCRes.GetString(OracleRESStr.CaptionClickNextToContinue);
      // Captions shared by all command types take the command name as a format argument; for the
      // SELECT pages GetDisplayNameForCommand(0) supplies "SELECT".
      this.m_lSelOptBanner.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionCommandTypeBanner), (object)this.GetDisplayNameForCommand(0));
      this.m_rbSelOptSp.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectOptionStoredProcedure);
      this.m_rbSelOptPlsql.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectOptionPlsql);
      this.m_rbSelOptSql.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectOptionSql);
      this.m_lSelOpt.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionCommandTypeDesc), (object)this.GetDisplayNameForCommand(0));
      this.m_lSelOptSql.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectOptionSqlDesc);
      this.m_lSelOptPlsql.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectOptionPlSqlDesc);
      this.m_lSelOptSp.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectOptionSpDesc);
      this.m_lSelSqlBanner.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectBanner);
      this.m_bSelSqlParams.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParametersButton);
      this.m_lSelSql.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionPlsqlDesc), (object)this.GetDisplayNameForCommand(0));
      this.m_bSelSqlPrev.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPreviewResultsButton);
      this.m_lSelSpParams.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParametersLabel);
      this.m_lSelSp.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionSpDesc), (object)this.GetDisplayNameForCommand(0));
      this.m_lSelSpBanner.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSelectBanner);
      this.m_bSelSpPrev.Text = OracleSVCRes.GetString(OracleRESStr.CaptionPreviewResultsButton);
      this.m_lSumBanner.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSummaryBanner);
      this.m_lSum2.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSummaryLabel);
      this.m_lSum.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSummaryPageDesc);
      this.m_lIudOptCreate.Text = OracleSVCRes.GetString(OracleRESStr.CaptionInsUpdDelOptionNoneDesc);
      this.m_lIudOptCustom.Text = OracleSVCRes.GetString(OracleRESStr.CaptionInsUpdDelOptionCustomDesc);
      this.m_rbIudOptNone.Text = OracleSVCRes.GetString(OracleRESStr.CaptionInsUpdDelOptionNone);
      this.m_rbIudOptCustom.Text = OracleSVCRes.GetString(OracleRESStr.CaptionInsUpdDelOptionCustom);
      this.m_rbIudOptAuto.Text = OracleSVCRes.GetString(OracleRESStr.CaptionInsUpdDelOptionAuto);
      this.m_lIudOptAuto.Text = OracleSVCRes.GetString(OracleRESStr.CaptionInsUpdDelOptionAutoDesc);
      this.m_lIudOpt.Text = OracleSVCRes.GetString(OracleRESStr.CaptionInsUpdDelOptionPageDesc);
      this.m_lIudOptBanner.Text = OracleSVCRes.GetString(OracleRESStr.CaptionInsUpdDelOptionBanner);
      // The type combo starts at the literal "SQL", the same text the controller later registers
      // for Type 0.
      this.m_cbIudType.Text = "SQL";
      this.m_bIudSqlParams.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParametersButton);
      this.m_bIudPlsqlParams.Text = OracleSVCRes.GetString(OracleRESStr.CaptionParametersButton);
      this.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOracleDataAdapterWizard);
      this.ResumeLayout();
    }

    /// <summary>
    /// Chains to the parameterless constructor for layout, then builds the page graph, subscribes
    /// the wizard lifecycle events and creates the controllers that bind controls to columns of the
    /// command and Parameters rows. The order matters: m_uil must be stored before m_dvParams is
    /// built from its DataSet.
    /// </summary>
    internal OracleUIVDataAdapterWizard(OracleUILDataAdapterWizard uil)
      : this()
    {
      this.m_uil = uil;
      this.m_wpTitle = new OracleUIVWizardPage();
      this.m_wpTitle.CanFinish = false;
      this.m_wpTitle.Panel = this.m_dpTitle;
      this.m_wpConn = new OracleUIVWizardPage();
      this.m_wpConn.CanFinish = false;
      this.m_wpConn.Panel = this.m_dpConn;
      this.m_wpConn.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpConnEntered);
      this.m_wpConn.Exiting += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpConnExiting);
      this.m_wpSelOpt = new OracleUIVWizardPage();
      this.m_wpSelOpt.CanFinish = false;
      this.m_wpSelOpt.Panel = this.m_dpSelOpt;
      this.m_wpSelOpt.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpSelOptEntered);
      this.m_wpSelOpt.Exiting += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpSelOptExiting);
      this.m_wpSelSql = new OracleUIVWizardPage();
      this.m_wpSelSql.CanFinish = false;
      this.m_wpSelSql.Panel = this.m_dpSelSql;
      this.m_wpSelSql.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpSelSqlEntered);
      this.m_wpSelSql.Exiting += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpSelSqlExiting);
      this.m_wpSelPlsql = new OracleUIVWizardPage();
      this.m_wpSelPlsql.CanFinish = false;
      // Same panel as the SQL page. The PL/SQL variant differs only in its handlers and in the
      // prompt text that OnSelSqlLabelRefreshing writes from the command Type.
      this.m_wpSelPlsql.Panel = this.m_dpSelSql;
      this.m_wpSelPlsql.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpSelPlsqlEntered);
      this.m_wpSelPlsql.Exiting += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpSelPlsqlExiting);
      this.m_wpSelSp = new OracleUIVWizardPage();
      this.m_wpSelSp.CanFinish = false;
      this.m_wpSelSp.Panel = this.m_dpSelSp;
      this.m_wpSelSp.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpSelSpEntered);
      this.m_wpSelSp.Exiting += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpSelSpExiting);
      this.m_wpIudOpt = new OracleUIVWizardPage();
      this.m_wpIudOpt.CanFinish = false;
      this.m_wpIudOpt.Panel = this.m_dpIudOpt;
      this.m_wpIudOpt.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpIudOptEntered);
      this.m_wpIudOpt.Exiting += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpIudOptExiting);
      this.m_wpIns = new OracleUIVWizardPage();
      this.m_wpIns.CanFinish = false;
      this.m_wpIns.Panel = this.m_dpIud;
      this.m_wpIns.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpInsEntered);
      // All three INSERT/UPDATE/DELETE pages share OnWpIudExiting. It validates whichever row
      // SetCurrentCmd selected, so the Entered handler must have run for the same page.
      this.m_wpIns.Exiting += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpIudExiting);
      this.m_wpUpd = new OracleUIVWizardPage();
      this.m_wpUpd.CanFinish = false;
      this.m_wpUpd.Panel = this.m_dpIud;
      this.m_wpUpd.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpUpdEntered);
      this.m_wpUpd.Exiting += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpIudExiting);
      this.m_wpDel = new OracleUIVWizardPage();
      this.m_wpDel.CanFinish = false;
      this.m_wpDel.Panel = this.m_dpIud;
      this.m_wpDel.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpDelEntered);
      this.m_wpDel.Exiting += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpIudExiting);
      this.m_wpSum = new OracleUIVWizardPage();
      this.m_wpSum.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnWpSumEntered);
      // The summary page is the only page with CanFinish set to true, so Finish is offered only
      // after every step has been passed.
      this.m_wpSum.CanFinish = true;
      this.m_wpSum.Panel = this.m_dpSum;
      // This is the default Next chain. OnWpSelOptExiting and OnWpIudOptExiting overwrite the
      // NextPage of the option pages at run time, to route to the SQL, PL/SQL or stored-procedure
      // page or to skip straight to the summary.
      this.m_wpTitle.NextPage = this.m_wpConn;
      this.m_wpConn.NextPage = this.m_wpSelOpt;
      this.m_wpSelOpt.NextPage = this.m_wpSelSql;
      this.m_wpSelSql.NextPage = this.m_wpIudOpt;
      this.m_wpSelPlsql.NextPage = this.m_wpIudOpt;
      this.m_wpSelSp.NextPage = this.m_wpIudOpt;
      this.m_wpIudOpt.NextPage = this.m_wpIns;
      this.m_wpIns.NextPage = this.m_wpUpd;
      this.m_wpUpd.NextPage = this.m_wpDel;
      this.m_wpDel.NextPage = this.m_wpSum;
      this.Starting += new EventHandler(this.OnStarting);
      this.Started += new EventHandler(this.OnStarted);
      this.Cancelled += new EventHandler(this.OnCancelled);
      this.Finishing += new EventHandler(this.OnFinishing);
      this.Finished += new EventHandler(this.OnFinished);
      this.m_selControllers = new ArrayList();
      this.m_iudControllers = new ArrayList();

      try
      {
        // A failure to read the setting is logged and swallowed, leaving m_skipTitle at false so
        // the title page still appears.
        OracleSVCCfg.ReadDataAdapterWizardCfg(out this.m_skipTitle);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OracleUIVDataAdapterWizard", "Exception in constructor while reading Oracle Data Adapter Wizard configuration from windows registry.", 0, ex);
      }
      // The initial Checked value is assigned before the CheckedChanged handler is attached, so
      // opening the wizard does not write the setting back.
      this.m_cTitleNoShow.Checked = this.m_skipTitle;
      this.m_cTitleNoShow.CheckedChanged += new EventHandler(this.OnCTitleNoShowCheckedChanged);
      this.m_pbTitle.Image = (Image)OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAStartPage);
      this.m_pbConnBanner.Image = (Image)OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
      // DropDownList prevents free typing, so the connection id can only come from the populated
      // items.
      this.m_cbConn.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_cbConn.Sorted = false;
      // Binds the combo to the connection row's Id column. Each item carries a one-element value
      // array holding a connection id, as built in OnConnPopulating.
      this.m_cbcConn = new OracleUIVConComboBox(this.m_cbConn, new string[] { "Id" });
      this.m_cbcConn.Options = OracleUIVConOptions.CbSortItems | OracleUIVConOptions.None | OracleUIVConOptions.None;
      this.m_cbcConn.Populating += new OracleUIVConComboBoxPopulatingEventHandler(this.OnConnPopulating);
      this.m_cbcConn.Refreshing += new OracleUIVConRefreshEventHandler(this.OnConnRefreshing);
      this.m_cbcConn.Committed += new OracleUIVConCommitEventHandler(this.OnConnCommitted);
      this.m_bConnNew.Click += new EventHandler(this.OnBConnNewClick);
      this.m_pdSelOptBanner.Image = (Image)OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
      this.m_pbSelSqlBanner.Image = (Image)OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
      // Controller on the SELECT option description label, bound to Type. Its refresh rewrites the
      // prompt on the shared SQL/PL/SQL text page to match the chosen type.
      this.m_cSelSqlLabel = new OracleUIVController(this.m_lSelOptSql, new string[] { "Type" });
      this.m_cSelSqlLabel.Refreshing += new OracleUIVConRefreshEventHandler(this.OnSelSqlLabelRefreshing);
      this.m_selControllers.Add(this.m_cSelSqlLabel);
      this.m_cSelSql = new OracleUIVConTextBox(this.m_tbSelSql, new string[] { "Text" });
      // Trims text before it is stored in the command's Text column, so whitespace-only input
      // becomes empty and fails the non-empty checks in the Exiting handlers.
      this.m_cSelSql.Committing += new OracleUIVConCommitEventHandler(this.OnSqlCommitting);
      this.m_selControllers.Add(this.m_cSelSql);
      this.m_bSelSqlParams.Click += new EventHandler(this.ShowParametersDialog);
      this.m_bSelSqlPrev.Click += new EventHandler(this.PreviewResults);
      this.m_pbSelSpBanner.Image = (Image)OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
      // The view is created with no filter and with Order as its sort. The row filter is set later
      // by RefreshCmd, once a command is current.
      this.m_dvParams = new DataView(this.m_uil.DataSet.Tables["Parameters"], (string)null, "Order", DataViewRowState.CurrentRows);
      // Parameters are added and removed by deriving them or through the parameters dialog, never
      // through the grid, so new and delete rows are turned off.
      this.m_dvParams.AllowNew = false;
      this.m_dvParams.AllowDelete = false;
      this.m_tsSelParams = new DataGridTableStyle();
      this.m_tsSelParams.RowHeadersVisible = false;
      this.m_tsSelParams.MappingName = "Parameters";
      this.m_tsSelParams.AllowSorting = false;
      this.m_tsSelParams.ReadOnly = true;
      this.m_csSelParamsName = new OracleUIVDataGridReadOnlyColumnStyle();
      this.m_csSelParamsName.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParameter);
      this.m_csSelParamsName.MappingName = "Name";
      this.m_csSelParamsName.FullRowSelect = true;
      this.m_tsSelParams.GridColumnStyles.Add(m_csSelParamsName);
      this.m_csSelSpParamType = new OracleUIVDataGridComboBoxColumnStyle();
      this.m_csSelSpParamType.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
      this.m_csSelSpParamType.MappingName = "OracleDbType";
      this.m_csSelSpParamType.FullRowSelect = true;
      this.m_csSelSpParamType.CbEditControl.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_csSelSpParamType.FormatDisplay += new OracleUIVDataGridColumnStyleConvertEventHandler(this.OnParamTypeFormatDisplay);
      this.m_tsSelParams.GridColumnStyles.Add(m_csSelSpParamType);
      // The type column's controller writes three columns at once. Each item's value array from
      // OnSpParamTypePopulating holds a provider type, a DbType and a flag telling which one is
      // authoritative.
      this.m_cbcSelParamsType = new OracleUIVConComboBox(this.m_csSelSpParamType, new string[] { "OracleDbType", "DbType", "UseDbType" });
      this.m_cbcSelParamsType.Options = OracleUIVConOptions.CbSortItems | OracleUIVConOptions.None | OracleUIVConOptions.None | OracleUIVConOptions.None;
      this.m_cbcSelParamsType.Populating += new OracleUIVConComboBoxPopulatingEventHandler(this.OnSelSpParamTypePopulating);
      this.m_dgSelSpParams.DataSource = m_dvParams;
      this.m_dgSelSpParams.TableStyles.Add(m_tsSelParams);
      // The grid controller binds no column. It exists so OnParamsRefreshing can toggle visibility
      // and so the grid can depend on the stored-procedure combo.
      this.m_cSelParams = new OracleUIVConDataGrid(this.m_dgSelSpParams, new string[0]);
      this.m_cSelParams.Refreshing += new OracleUIVConRefreshEventHandler(this.OnParamsRefreshing);
      this.m_selControllers.Add(this.m_cSelParams);
      this.m_lmDgSelParams = new OracleUIVDataGridLayoutMgr();
      this.m_lmDgSelParams.AutosizeColumns = true;
      this.m_lmDgSelParams.DataGrid = this.m_dgSelSpParams;
      this.m_cbSelSp.DropDownStyle = ComboBoxStyle.DropDown;
      // DropDown style lets the user type a procedure name that is not in the list. OnSpCommitting
      // parses and normalizes such text.
      this.m_cbcSelSp = new OracleUIVConComboBox(this.m_cbSelSp, new string[] { "Text" });
      this.m_cbcSelSp.Options = OracleUIVConOptions.CbSortItems;
      this.m_cbcSelSp.Refreshing = new OracleUIVConRefreshEventHandler(this.OnSpRefreshing);
      this.m_cbcSelSp.Committing += new OracleUIVConCommitEventHandler(this.OnSpCommitting);
      this.m_cbcSelSp.Committed += new OracleUIVConCommitEventHandler(this.OnSpCommitted);
      this.m_selControllers.Add(this.m_cbcSelSp);
      // Both the parameter grid and the error box are registered as dependents of the procedure
      // combo, since what they show follows from the procedure chosen there.
      this.m_cSelParams.DependsOn(new OracleUIVController[] { this.m_cbcSelSp });
      this.m_cSelSpErr = new OracleUIVConTextBox(this.m_tbSelSpErr, new string[] { "SpErrorText" });
      this.m_cSelSpErr.Refreshing += new OracleUIVConRefreshEventHandler(this.OnSpErrRefreshing);
      this.m_selControllers.Add(this.m_cSelSpErr);
      this.m_cSelSpErr.DependsOn(new OracleUIVController[] { this.m_cbcSelSp });
      this.m_bSelSpPrev.Click += new EventHandler(this.PreviewResults);
      this.m_pbIudOptBanner.Image = (Image)OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
      // Automatic checking is off so that OnRbIudOptClicked and OnRbIudOptCheckedChanged manage
      // exclusivity themselves. This is needed because the three buttons sit in two different
      // panels, which would otherwise form separate radio groups.
      this.m_rbIudOptAuto.AutoCheck = false;
      this.m_rbIudOptCustom.AutoCheck = false;
      this.m_rbIudOptNone.AutoCheck = false;
      this.m_rbIudOptAuto.Click += new EventHandler(this.OnRbIudOptClicked);
      this.m_rbIudOptAuto.CheckedChanged += new EventHandler(this.OnRbIudOptCheckedChanged);
      this.m_rbIudOptCustom.Click += new EventHandler(this.OnRbIudOptClicked);
      this.m_rbIudOptCustom.CheckedChanged += new EventHandler(this.OnRbIudOptCheckedChanged);
      this.m_rbIudOptNone.Click += new EventHandler(this.OnRbIudOptClicked);
      this.m_rbIudOptNone.CheckedChanged += new EventHandler(this.OnRbIudOptCheckedChanged);
      this.m_pbIudBanner.Image = (Image)OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
      this.m_cbIudType.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_cbIudType.Sorted = false;
      this.m_cbcIudType = new OracleUIVConComboBox(this.m_cbIudType, new string[] { "Type" });
      // The item values 0, 1 and 2 are the Type codes for SQL, anonymous PL/SQL and stored
      // procedure. Selecting an item writes that code straight into the command row.
      this.m_cbcIudType.AddItem("SQL", new object[] { 0 });
      this.m_cbcIudType.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionAnonymousPlsql), new object[] { 1 });
      this.m_cbcIudType.AddItem(OracleSVCRes.GetString(OracleRESStr.CaptionStoredProcedure), new object[] { 2 });
      this.m_cbcIudType.Committed += new OracleUIVConCommitEventHandler(this.OnIudTypeCommitted);
      this.m_iudControllers.Add(this.m_cbcIudType);
      // Controller on the sub-panel container, bound to Type and dependent on the type combo, so
      // choosing a type swaps the visible editor.
      this.m_cIudPanel = new OracleUIVController(this.m_dpcIudType, new string[] { "Type" });
      this.m_cIudPanel.Refreshing += new OracleUIVConRefreshEventHandler(this.OnIudPanelRefreshing);
      this.m_cIudPanel.DependsOn(new OracleUIVController[] { this.m_cbcIudType });
      this.m_iudControllers.Add(this.m_cIudPanel);
      // These label controllers are bound to the command's Id column, so their refresh handlers
      // receive the command id. For example, 2 gives "UPDATE" through GetDisplayNameForCommand.
      this.m_cIudBanner = new OracleUIVController(this.m_lIudBanner, new string[] { "Id" });
      this.m_cIudBanner.Refreshing += new OracleUIVConRefreshEventHandler(this.OnIudBannerRefreshing);
      this.m_iudControllers.Add(this.m_cIudBanner);
      this.m_cIudLabel = new OracleUIVController(this.m_lIud, new string[] { "Id" });
      this.m_cIudLabel.Refreshing += new OracleUIVConRefreshEventHandler(this.OnIudLabelRefreshing);
      this.m_iudControllers.Add(this.m_cIudLabel);
      this.m_cIudSqlLabel = new OracleUIVController(this.m_lIudSql, new string[] { "Id" });
      this.m_cIudSqlLabel.Refreshing += new OracleUIVConRefreshEventHandler(this.OnIudSqlLabelRefreshing);
      this.m_iudControllers.Add(this.m_cIudSqlLabel);
      this.m_cIudPlsqlLabel = new OracleUIVController(this.m_lIudPlsql, new string[] { "Id" });
      this.m_cIudPlsqlLabel.Refreshing += new OracleUIVConRefreshEventHandler(this.OnIudPlsqlLabelRefreshing);
      this.m_iudControllers.Add(this.m_cIudPlsqlLabel);
      this.m_cIudSpLabel = new OracleUIVController(this.m_lIudSp, new string[] { "Id" });
      this.m_cIudSpLabel.Refreshing += new OracleUIVConRefreshEventHandler(this.OnIudSpLabelRefreshing);
      this.m_iudControllers.Add(this.m_cIudSpLabel);
      this.m_cIudSql = new OracleUIVConTextBox(this.m_tbIudSql, new string[] { "Text" });
      // The SQL and PL/SQL editors of the INSERT/UPDATE/DELETE page reuse the SELECT trimming
      // handler.
      this.m_cIudSql.Committing += new OracleUIVConCommitEventHandler(this.OnSqlCommitting);
      this.m_iudControllers.Add(this.m_cIudSql);
      this.m_cIudPlsql = new OracleUIVConTextBox(this.m_tbIudPlsql, new string[] { "Text" });
      this.m_cIudPlsql.Committing += new OracleUIVConCommitEventHandler(this.OnSqlCommitting);
      this.m_iudControllers.Add(this.m_cIudPlsql);
      this.m_bIudSqlParams.Click += new EventHandler(this.ShowParametersDialog);
      this.m_bIudPlsqlParams.Click += new EventHandler(this.ShowParametersDialog);
      this.m_tsIudParams = new DataGridTableStyle();
      this.m_tsIudParams.RowHeadersVisible = false;
      this.m_tsIudParams.MappingName = "Parameters";
      this.m_tsIudParams.AllowSorting = false;
      this.m_tsIudParams.ReadOnly = true;
      this.m_csIudParamsName = new OracleUIVDataGridReadOnlyColumnStyle();
      this.m_csIudParamsName.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionParameter);
      this.m_csIudParamsName.MappingName = "Name";
      this.m_csIudParamsName.FullRowSelect = true;
      this.m_tsIudParams.GridColumnStyles.Add(m_csIudParamsName);
      this.m_csIudParamsType = new OracleUIVDataGridComboBoxColumnStyle();
      this.m_csIudParamsType.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
      this.m_csIudParamsType.MappingName = "OracleDbType";
      this.m_csIudParamsType.FullRowSelect = true;
      this.m_csIudParamsType.CbEditControl.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_csIudParamsType.FormatDisplay += new OracleUIVDataGridColumnStyleConvertEventHandler(this.OnParamTypeFormatDisplay);
      this.m_tsIudParams.GridColumnStyles.Add(m_csIudParamsType);
      this.m_cbcIudParamsType = new OracleUIVConComboBox(this.m_csIudParamsType, new string[] { "OracleDbType", "DbType", "UseDbType" });
      this.m_cbcIudParamsType.Options = OracleUIVConOptions.CbSortItems | OracleUIVConOptions.None | OracleUIVConOptions.None | OracleUIVConOptions.None;
      this.m_cbcIudParamsType.Populating += new OracleUIVConComboBoxPopulatingEventHandler(this.OnIudSpParamTypePopulating);
      // Unlike the SELECT grid, the INSERT/UPDATE/DELETE grid also shows SourceColumn and
      // SourceVersion, which tie a parameter to a column of the updated row.
      this.m_csIudParamsSourceColumn = new OracleUIVDataGridTextBoxColumnStyle();
      this.m_csIudParamsSourceColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionSourceColumn);
      this.m_csIudParamsSourceColumn.MappingName = "SourceColumn";
      this.m_csIudParamsSourceColumn.FullRowSelect = true;
      this.m_tsIudParams.GridColumnStyles.Add(m_csIudParamsSourceColumn);
      this.m_csIudParamsSourceVersion = new OracleUIVDataGridComboBoxColumnStyle();
      this.m_csIudParamsSourceVersion.HeaderText = OracleSVCRes.GetString(OracleRESStr.CaptionSourceVersion);
      this.m_csIudParamsSourceVersion.MappingName = "SourceVersion";
      this.m_csIudParamsSourceVersion.FullRowSelect = true;
      this.m_csIudParamsSourceVersion.FormatDisplay += new OracleUIVDataGridColumnStyleConvertEventHandler(this.OnIudParamsSourceVersionFormatDisplay);
      this.m_csIudParamsSourceVersion.CbEditControl.DropDownStyle = ComboBoxStyle.DropDownList;
      this.m_tsIudParams.GridColumnStyles.Add(m_csIudParamsSourceVersion);
      this.m_cbcIudParamsSourceVersion = new OracleUIVConComboBox(this.m_csIudParamsSourceVersion, new string[] { "SourceVersion" });
      this.m_cbcIudParamsSourceVersion.Options = OracleUIVConOptions.CbSortItems;

      // Each DataRowVersion value is added with its enum name as both the sort key and the display
      // text, and the enum value as the stored value. The display is turned back into a name by
      // OnIudParamsSourceVersionFormatDisplay.
      foreach (object o in Enum.GetValues(typeof(DataRowVersion)))
      {
        string s = Enum.GetName(typeof(DataRowVersion), o);
        this.m_cbcIudParamsSourceVersion.AddSortedItem(s, s, new object[] { o });
      }
      // Both grids share m_dvParams; only the grid for the current command is visible and
      // refreshed, so the shared filter fits whichever one is showing.
      this.m_dgIudSpParams.DataSource = this.m_dvParams;
      this.m_dgIudSpParams.TableStyles.Add(m_tsIudParams);
      this.m_cIudParams = new OracleUIVConDataGrid(this.m_dgIudSpParams, new string[0]);
      this.m_cIudParams.Refreshing += new OracleUIVConRefreshEventHandler(this.OnParamsRefreshing);
      this.m_iudControllers.Add(this.m_cIudParams);
      this.m_lmDgIudParams = new OracleUIVDataGridLayoutMgr();
      this.m_lmDgIudParams.AutosizeColumns = true;
      this.m_lmDgIudParams.DataGrid = this.m_dgIudSpParams;
      this.m_cbIudSp.DropDownStyle = ComboBoxStyle.DropDown;
      this.m_cbcIudSp = new OracleUIVConComboBox(this.m_cbIudSp, new string[] { "Text" });
      this.m_cbcIudSp.Options = OracleUIVConOptions.CbSortItems;
      this.m_cbcIudSp.Refreshing = new OracleUIVConRefreshEventHandler(this.OnSpRefreshing);
      this.m_cbcIudSp.Committing += new OracleUIVConCommitEventHandler(this.OnSpCommitting);
      this.m_cbcIudSp.Committed += new OracleUIVConCommitEventHandler(this.OnSpCommitted);
      this.m_cIudParams.DependsOn(new OracleUIVController[] { this.m_cbcIudSp });
      this.m_iudControllers.Add(this.m_cbcIudSp);
      this.m_cIudSpErr = new OracleUIVConTextBox(this.m_tbIudSpErr, new string[] { "SpErrorText" });
      this.m_cIudSpErr.Refreshing += new OracleUIVConRefreshEventHandler(this.OnSpErrRefreshing);
      this.m_cIudSpErr.DependsOn(new OracleUIVController[] { this.m_cbcIudSp });
      this.m_iudControllers.Add(this.m_cIudSpErr);
      this.m_pbSumBanner.Image = (Image)OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
      // Registers the form's controls for tooltip display after all controls and captions exist.
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }

    /// <summary>
    /// The setting is read again on every start, so a change made through the checkbox in an
    /// earlier run takes effect. When skipping, the wizard starts on the connection page with the
    /// title page put in the start history ahead of it.
    /// </summary>
    private void OnStarting(object sender, EventArgs e)
    {
      bool skipTitle;
      OracleSVCCfg.ReadDataAdapterWizardCfg(out skipTitle);
      if (skipTitle)
      {
        this.StartPage = (OracleUIVWizardPage)this.m_wpConn;
        this.StartHistory = new OracleUIVWizardPage[] { this.m_wpTitle };
      }
      else
      {
        this.StartPage = (OracleUIVWizardPage)this.m_wpTitle;
        // An empty history means Back has nowhere to go from the title page.
        this.StartHistory = new OracleUIVWizardPage[0];
      }
    }

    private void OnStarted(object sender, EventArgs e)
    {
      try
      {
        // Pushes a context that allows prompts and titles message boxes with the wizard caption.
        // OnDone pops it on both Cancel and Finish, so each start must be matched by one of those.
        OracleUILGlobal.PushUILContext();
        OracleUILGlobal.UILContext.CanPrompt = true;
        OracleUILGlobal.UILContext.MessageBoxTitle = OracleSVCRes.GetString(OracleRESStr.CaptionOracleDataAdapterWizard);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnStarted", "Exception when starting Oracle Data Adapter Wizard.", 0, ex);
      }
    }

    private void OnCTitleNoShowCheckedChanged(object sender, EventArgs e)
    {
      try
      {
        // Persisted immediately, not at Finish, so the choice survives a cancelled wizard.
        this.m_skipTitle = this.m_cTitleNoShow.Checked;
        OracleSVCCfg.WriteDataAdapterWizardCfg(this.m_skipTitle);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnCTitleNoShowCheckedChanged", "Exception when processing do not show title checkbox state change", 0, ex);
      }
    }

    private void OnWpConnEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        DataRow drConn = this.m_uil.GetDrConn();
        // The id is remembered before the combo is refreshed or defaulted, so OnWpConnExiting can
        // still see whether the user ended on a different connection.
        this.m_lastConnId = (string)drConn["Id"];
        this.m_cbcConn.Row = drConn;
        this.m_cbcConn.Refresh();
        // Applies only when the row has no connection yet (an empty id). In that case the first
        // item becomes the default. If no connections exist, the sole item is the "None" entry
        // with an empty id, so the id stays empty and Next stays disabled.
        if (this.m_lastConnId != null && this.m_lastConnId.Equals(string.Empty) && this.m_cbcConn.ItemDisplays.Count > 0 && this.m_cbcConn.ItemValues.Count > 0)
        {
          object[] itemValue = (object[])this.m_cbcConn.ItemValues[0];
          if (itemValue != null && itemValue.Length > 0)
          {
            string id = (string)itemValue[0];
            // Writing the id into the row and refreshing again makes the combo display the
            // defaulted selection.
            drConn["Id"] = (object)id;
            this.m_cbcConn.Refresh();
          }
        }
        this.UpdateWpConnCanMoveNext();
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpConnEntered", "Exception when displaying connection page", 0, ex);
      }
    }

    /// <summary>
    /// Rebuilds the combo items from the connections known for the current provider kind (managed
    /// or unmanaged). Each item's value is a one-element array holding the connection id.
    /// </summary>
    private void OnConnPopulating(
      object sender,
      OracleUIVConComboBoxPopulatingEventArgs args)
    {
      this.m_cbcConn.ClearItems();
      string[] connIds;
      string[] connNames;
      if (m_uil.VSGDataAdapterWizard.IsManagedDataAccessComponent)
        OracleProviderInterfaceUtilities.GetConnectionIdsNamesFromSE(false, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Managed_Provider, out connIds, out connNames);
      else
        OracleProviderInterfaceUtilities.GetConnectionIdsNamesFromSE(false, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider, out connIds, out connNames);

      // With no connections, or id and name arrays of different lengths, a single "None" item with
      // an empty id is offered. UpdateWpConnCanMoveNext treats that id as no selection.
      if (connIds.Length == 0 || connIds.Length != connNames.Length)
      {
        this.m_cbcConn.AddSortedItem(string.Empty, OracleSVCRes.GetString(OracleRESStr.CaptionNone), new object[] { string.Empty });
      }
      else
      {
        for (int index = 0; index < connIds.Length; ++index)
          this.m_cbcConn.AddSortedItem(connNames[index], connNames[index], new object[] { connIds[index] });
      }
    }

    private void OnConnRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      string[] connIds = null;

      if (m_uil.VSGDataAdapterWizard.IsManagedDataAccessComponent)
        OracleProviderInterfaceUtilities.GetConnectionNamesFromSE(false, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Managed_Provider, out connIds);
      else
        OracleProviderInterfaceUtilities.GetConnectionNamesFromSE(false, OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.Oracle_DDEX_2_0_Unmanaged_Provider, out connIds);

      // The combo is enabled only when at least one connection exists for the provider kind.
      args.Enabled = connIds != null && connIds.Length > 0;
    }

    private void OnConnCommitted(
      object sender,
      OracleUIVConCommitEventArgs args)
    {
      // Only a real change of connection needs Next to be re-evaluated.
      if (!args.ValueChanged)
        return;
      this.UpdateWpConnCanMoveNext();
    }

    private void UpdateWpConnCanMoveNext()
    {
      DataRow drConn = this.m_uil.GetDrConn();
      string id = (string)drConn["Id"];
      // Next is allowed whenever the row holds any non-empty connection id. Whether it can be
      // opened is not checked here.
      bool flag = id != string.Empty;
      this.m_wpConn.CanMoveNext = flag;
    }

    private void OnBConnNewClick(object sender, EventArgs e)
    {
      try
      {
        string conName = (string)null;
        Guid botanListOfConnectionStringAndResultGuid = Guid.Empty;
        OracleProviderInterfaceUtilities.LaunchAddConnectionDialog(true, out conName, out botanListOfConnectionStringAndResultGuid);
        // A null name means the add-connection dialog produced no connection, so nothing changes.
        if (conName == null)
          return;
        OracleUILConn pkgConnByName = OracleProviderInterfaceUtilities.GetPackageConnectionByName(conName);
        DataRow drConn = this.m_uil.GetDrConn();
        drConn["Id"] = (object)pkgConnByName.Id;
        this.m_cbcConn.Refresh();
        // Next is enabled directly because the row now holds the new connection's id.
        this.m_wpConn.CanMoveNext = true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnBConnNewClick", "Exception when processing New Connection button click in connection page", 0, ex);
      }
    }

    private void OnWpConnExiting(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      DataRow drConn = this.m_uil.GetDrConn();
      string id = (string)drConn["Id"];
      // Only moving forward fetches the connection's user names, passing true, before later pages
      // use the connection. The cursor is saved and restored around the call.
      if (args.WizardEvent == OracleUIVWizardBase.WizardEvent.Next)
      {
        Cursor current = Cursor.Current;
        try
        {
          OracleUILConn uiConnection = OracleProviderInterfaceUtilities.GetUILConnection(id);
          OracleSVCDbg.Assert(uiConnection != null);
          uiConnection.OmoConn.GetUserNames(true);
        }
        finally
        {
          Cursor.Current = current;
        }
      }
      // If the connection changed, any stored-procedure command loses its procedure text, because
      // a name chosen on the old connection may not exist on the new one. SQL and PL/SQL text is
      // kept. Cancel skips this so an abandoned wizard leaves the rows untouched.
      if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Cancel && id != this.m_lastConnId)
      {
        DataRow[] dataRowArray = new DataRow[4]
        {
          this.m_uil.GetDrCmd(0),
          this.m_uil.GetDrCmd(1),
          this.m_uil.GetDrCmd(2),
          this.m_uil.GetDrCmd(3)
        };
        for (int index = 0; index < dataRowArray.Length; ++index)
        {
          DataRow drCmd = dataRowArray[index];
          // Type 2 is the stored-procedure code; 3 and 4 on the INSERT, UPDATE and DELETE rows are
          // left alone.
          int num = (int)drCmd["Type"];
          if (num == 2)
            drCmd["Text"] = (object)string.Empty;
        }
      }
    }

    private void OnWpSelOptEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        // Makes SELECT current so the row read below and the one used by OnWpSelOptExiting are the
        // SELECT row.
        this.SetCurrentCmd(0);
        int num = (int)this.m_drCurrentCmd["Type"];
        // Shows the stored type as the checked radio button. Type 3 or 4 is not expected on the
        // SELECT row and only trips the debug assertion.
        switch (num)
        {
          case 0:
            this.m_rbSelOptSql.Checked = true;
            break;
          case 1:
            this.m_rbSelOptPlsql.Checked = true;
            break;
          case 2:
            this.m_rbSelOptSp.Checked = true;
            break;
          default:
            OracleSVCDbg.Assert(false);
            break;
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpSelOptEntered", "Exception when processing user selection for command type in Sepcify Your Select Statement Type page", 0, ex);
      }
    }

    private void OnWpSelOptExiting(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        // Back and Cancel do nothing here, so the row and routing change only when moving forward.
        if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Next && args.WizardEvent != OracleUIVWizardBase.WizardEvent.Finish)
          return;
        int num1 = (int)this.m_drCurrentCmd["Type"];
        int num2;
        // The checked button maps to a Type code: SQL 0, PL/SQL 1, otherwise stored procedure 2.
        if (this.m_rbSelOptSql.Checked)
          num2 = 0;
        else if (this.m_rbSelOptPlsql.Checked)
          num2 = 1;
        else
          num2 = 2;
        // Only a real change of type resets the SELECT command through SetCommandTypeDefaults.
        // Re-confirming the same type keeps the text and parameters already entered.
        if (num1 != num2)
        {
          this.m_drCurrentCmd["Type"] = (object)num2;
          this.m_drCurrentCmd["Type"] = (object)num2;
          num1 = num2;
          this.m_uil.SetCommandTypeDefaults(0);
        }
        // Routes Next to the editor for the type. The stored-procedure case also loads the
        // procedure list first, which PopulateSps skips if it is already loaded for this
        // connection.
        switch (num1)
        {
          case 0:
            this.m_wpSelOpt.NextPage = this.m_wpSelSql;
            break;
          case 1:
            this.m_wpSelOpt.NextPage = this.m_wpSelPlsql;
            break;
          case 2:
            this.m_wpSelOpt.NextPage = this.m_wpSelSp;
            this.PopulateSps();
            break;
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpSelOptExiting", "Exception when processing user selection on exiting Specify Your Select Statement Type page", 0, ex);
      }
    }

    private void OnWpSelSqlEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        // Rebinds the SELECT controllers so the text box and prompt show the current row,
        // including a type changed on the previous page.
        this.SetCurrentCmd(0);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpSelSqlEntered", "Exception when displaying Configure your Select (SQL) Statement page", 0, ex);
      }
    }

    private void OnWpSelSqlExiting(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      // Text is read from the current command row, where OnSqlCommitting stores it trimmed, so
      // whitespace-only input counts as empty here.
      string sqlText = (string)this.m_drCurrentCmd["Text"];
      if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Next)
        return;
      if (sqlText == string.Empty)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorNoSql), 0U, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        // After the message box, the handler ends with a user-cancel exception instead of
        // returning, so the move to the next page does not complete normally.
        throw new OracleIntEx(OracleIntExType.UserCancel);
      }
    }

    private void OnWpSelPlsqlEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        this.SetCurrentCmd(0);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpSelSqlEntered", "Exception when displaying Configure your Select (PL/SQL anonymous block) Statement page", 0, ex);
      }
    }

    private void OnWpSelPlsqlExiting(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      // Same check as the SQL page, with the PL/SQL wording. Back is never blocked by empty text.
      string sqlText = (string)this.m_drCurrentCmd["Text"];
      if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Next)
        return;
      if (sqlText == string.Empty)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorNoPlsql), 0U, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        throw new OracleIntEx(OracleIntExType.UserCancel);
      }
    }

    private void OnWpSelSpEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        // Rebinds the SELECT controllers, which refreshes the procedure combo, the parameter grid
        // and the error box for the SELECT row.
        this.SetCurrentCmd(0);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpSelSqlEntered", "Exception when displaying Configure your Select (Stored Procedure) Statement page", 0, ex);
      }
    }

    /// <summary>
    /// Must run before any controller is read or any command page is validated. It sets the id,
    /// fetches that command's row and rebinds the matching controllers through RefreshCmd.
    /// </summary>
    private void SetCurrentCmd(int cmdId)
    {
      this.m_currentCmdId = cmdId;
      this.m_drCurrentCmd = this.m_uil.GetDrCmd(cmdId);
      this.RefreshCmd();
    }

    private void RefreshCmd()
    {
      // Ids 1 to 3 share the INSERT/UPDATE/DELETE grid; only id 0 uses the SELECT grid.
      OracleUIVConDataGrid oracleUiConDataGrid = this.m_currentCmdId != 0 ? this.m_cIudParams : this.m_cSelParams;
      // Clearing the filter before setting it makes the view re-filter even when the filter text
      // is unchanged. For command 2 the filter becomes "CmdId = 2".
      this.m_dvParams.RowFilter = (string)null;
      this.m_dvParams.RowFilter = string.Format("CmdId = {0}", (object)this.m_currentCmdId);
      oracleUiConDataGrid.RefreshView();
      // Each controller in the matching list is pointed at the current row and refreshed. That is
      // how one shared panel shows a different command's values on each page.
      ArrayList arrayList = this.m_currentCmdId == 0 ? this.m_selControllers : this.m_iudControllers;
      foreach (OracleUIVController oracleUiController in arrayList)
      {
        oracleUiController.Row = this.m_drCurrentCmd;
        oracleUiController.Refresh();
      }
    }

    private void OnSelSqlLabelRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      // Type 0 uses the SQL prompt. Every other value, including the stored-procedure code 2,
      // falls through to the PL/SQL prompt, which is harmless because the stored-procedure page
      // uses a different panel.
      int commandType = (int)args.Value[0];
      string str;
      switch (commandType)
      {
        case 0:
          str = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionSqlDesc), (object)"SELECT");
          break;
        case 1:
        default:
          str = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionPlsqlDesc), (object)"SELECT");
          break;
      }
      this.m_lSelSql.Text = str;
    }

    private void OnSqlCommitting(
      object sender,
      OracleUIVConCommitEventArgs args)
    {
      OracleUIVConTextBoxCommitEventArgs boxCommitEventArgs = (OracleUIVConTextBoxCommitEventArgs)args;
      string text = boxCommitEventArgs.OracleUIVConTextBox.TextBox.Text;
      // Only the trimmed text is stored, for the SELECT and the INSERT/UPDATE/DELETE editors
      // alike.
      args.Value[0] = (object)text.Trim();
    }

    private void OnWpIudOptEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        // Runs only when arriving with Next, so coming back from later pages with Back keeps
        // whatever option is checked.
        if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Next)
          return;
        DataRow drCmd = this.m_uil.GetDrCmd(0);
        int num = (int)drCmd["Type"];
        // On the first arrival, stored defaults from the logic layer pick the option from the
        // INSERT row's type: 3 gives "Do not create", 4 "Automatic" and any other type "Custom".
        if (!this.m_choseIudOpt && this.m_uil.HasIudDefaults)
        {
          DataRow drCmd2 = this.m_uil.GetDrCmd(1);
          int num2 = (int)drCmd2["Type"];
          switch (num2)
          {
            case 3:
              this.m_rbIudOptNone.Checked = true;
              break;
            case 4:
              this.m_rbIudOptAuto.Checked = true;
              break;
            default:
              this.m_rbIudOptCustom.Checked = true;
              break;
          }
          this.m_choseIudOpt = true;
        }
        // Automatic generation needs a SQL SELECT. If Automatic is checked while SELECT is PL/SQL
        // or a procedure, the choice is discarded so the fallback below replaces it.
        if (this.m_rbIudOptAuto.Checked && num != 0)
          this.m_choseIudOpt = false;
        // Fallback when no choice stands: SELECT type 0 defaults to Automatic, while types 1 and 2
        // default to Custom.
        if (!this.m_choseIudOpt)
        {
          switch (num)
          {
            case 0:
              this.m_rbIudOptAuto.Checked = true;
              break;
            case 1:
            case 2:
              this.m_rbIudOptCustom.Checked = true;
              break;
            default:
              OracleSVCDbg.Assert(false);
              break;
          }
        }
        // The Automatic option is hidden unless SELECT is plain SQL, matching the rule above.
        this.m_pIudOptAuto.Visible = num == 0;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpIudOptEntered", "Exception when displaying Configure your Insert/Update/Delete Statements page", 0, ex);
      }
    }

    private void OnWpIudOptExiting(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      // Marks the one exception that must propagate: a failed test of the automatic statements.
      // Every other exception is logged and swallowed.
      bool flag = false;
      try
      {
        if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Next && args.WizardEvent != OracleUIVWizardBase.WizardEvent.Finish)
          return;
        DataRow drCmd1 = this.m_uil.GetDrCmd(1);
        DataRow drCmd2 = this.m_uil.GetDrCmd(2);
        DataRow drCmd3 = this.m_uil.GetDrCmd(3);
        // Automatic marks all three rows type 4 and goes straight to the summary. The logic
        // layer's Test must then succeed; otherwise the user-cancel exception is rethrown from the
        // catch block below.
        if (this.m_rbIudOptAuto.Checked)
        {
          drCmd1["Type"] = (object)4;
          drCmd2["Type"] = (object)4;
          drCmd3["Type"] = (object)4;
          this.m_wpIudOpt.NextPage = this.m_wpSum;
          if (!this.m_uil.Test(14, (ArrayList)new ArrayList(), (ArrayList)new ArrayList()))
          {
            flag = true;
            throw new OracleIntEx(OracleIntExType.UserCancel);
          }
        }
        else if (this.m_rbIudOptCustom.Checked)
        {
          DataRow drCmd4 = this.m_uil.GetDrCmd(0);
          int num1 = (int)drCmd4["Type"];
          int num2 = (int)drCmd1["Type"];
          // Rows still marked automatic (4) or none (3) are given the SELECT command's type and
          // that type's defaults. Rows already custom keep their text and parameters.
          if (num2 == 4 || num2 == 3)
          {
            drCmd1["Type"] = (object)(num2 = num1);
            this.m_uil.SetCommandTypeDefaults(1);
          }
          int num3 = (int)drCmd2["Type"];
          if (num3 == 4 || num3 == 3)
          {
            drCmd2["Type"] = (object)(num3 = num1);
            this.m_uil.SetCommandTypeDefaults(2);
          }
          int num4 = (int)drCmd3["Type"];
          if (num4 == 4 || num4 == 3)
          {
            drCmd3["Type"] = (object)(num4 = num1);
            this.m_uil.SetCommandTypeDefaults(3);
          }
          // Custom goes through the INSERT, UPDATE and DELETE pages in turn.
          this.m_wpIudOpt.NextPage = this.m_wpIns;
        }
        else
        {
          // "Do not create" marks all three rows type 3 and skips to the summary.
          drCmd1["Type"] = (object)3;
          drCmd2["Type"] = (object)3;
          drCmd3["Type"] = (object)3;
          this.m_wpIudOpt.NextPage = this.m_wpSum;
        }
        // Recorded only when the exit completes, so later arrivals keep the user's choice rather
        // than re-deriving it from the SELECT type.
        this.m_choseIudOpt = true;
      }
      catch (Exception ex)
      {
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpIudOptExiting", "Exception when processing user selection on exiting Configure your Insert/Update/Delete Statements page", 0, ex);
        // Only the Test-failure cancel is rethrown; any other error is logged without stopping the
        // move.
        if (flag)
          throw ex;
        OracleSVCDbg.WriteLine(ex);
      }
    }

    private void OnWpIudExiting(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Next && args.WizardEvent != OracleUIVWizardBase.WizardEvent.Finish)
        return;
      // Validates the command selected by the page's Entered handler. Each editor type needs
      // non-empty Text, and each shows its own message.
      int num = (int)this.m_drCurrentCmd["Type"];
      string sqlText = (string)this.m_drCurrentCmd["Text"];
      switch (num)
      {
        case 0:
          if (!(sqlText == string.Empty))
            break;
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorNoSql), 0U, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          throw new OracleIntEx(OracleIntExType.UserCancel);
        case 1:
          if (!(sqlText == string.Empty))
            break;
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorNoPlsql), 0U, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          throw new OracleIntEx(OracleIntExType.UserCancel);
        case 2:
          if (!(sqlText == string.Empty))
            break;
          OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorNoSp), 0U, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
          throw new OracleIntEx(OracleIntExType.UserCancel);
        // Types 3 and 4 carry no user text, so they pass without a check.
        default:
          break;
      }
    }

    private void OnCancelled(object sender, EventArgs e)
    {
      try
      {
        // Cancel and Finish both end in OnDone, so the pushed context is popped either way.
        this.OnDone();
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnCancelled", "Exception when processing Cancel button click", 0, ex);
      }
    }

    private void OnFinished(object sender, EventArgs e)
    {
      try
      {
        this.OnDone();
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnFinished", "Exception when done processing Finish button click", 0, ex);
      }
    }

    /// <summary>
    /// Pops the context pushed in OnStarted and forgets the loaded procedure list, so another run
    /// reloads it from its connection.
    /// </summary>
    private void OnDone()
    {
      OracleUILGlobal.PopUILContext();
      this.m_populateSpsConnId = (string)null;
    }

    private void OnRbIudOptCheckedChanged(object sender, EventArgs e)
    {
      try
      {
        // Ignores the events raised by its own updates below.
        if (this.m_noNotify)
          return;
        RadioButton radioButton1 = (RadioButton)sender;
        // Picks the button to leave checked. A button that became checked wins. If a button was
        // unchecked, Automatic is checked instead, or Custom when Automatic itself was unchecked,
        // so one option always stays selected.
        RadioButton radioButton2 = !radioButton1.Checked ? (radioButton1 != this.m_rbIudOptAuto ? this.m_rbIudOptAuto : this.m_rbIudOptCustom) : radioButton1;
        // The flag is raised before any Checked change, and the finally block lowers it even if an
        // assignment throws.
        this.m_noNotify = true;
        try
        {
          radioButton2.Checked = true;
          // The other two buttons are cleared explicitly because AutoCheck is off and they sit in
          // different panels.
          if (radioButton2 == this.m_rbIudOptAuto)
          {
            this.m_rbIudOptNone.Checked = false;
            this.m_rbIudOptCustom.Checked = false;
          }
          else if (radioButton2 == this.m_rbIudOptCustom)
          {
            this.m_rbIudOptAuto.Checked = false;
            this.m_rbIudOptNone.Checked = false;
          }
          else
          {
            this.m_rbIudOptAuto.Checked = false;
            this.m_rbIudOptCustom.Checked = false;
          }
        }
        finally
        {
          this.m_noNotify = false;
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnRbIudOptCheckedChanged", "Exception when processing user selection in Configure your Insert/Update/Delete Statements page", 0, ex);
      }
    }

    private void OnRbIudOptClicked(object sender, EventArgs e)
    {
      try
      {
        RadioButton radioButton = (RadioButton)sender;
        // With AutoCheck off, a click does not check the button, so it is checked here. That
        // raises CheckedChanged, which clears the others.
        radioButton.Checked = true;
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnRbIudOptClicked", "Exception when processing Radio button click in Configure your Insert/Update/Delete Statements page", 0, ex);
      }
    }

    private void OnWpInsEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        // INSERT is command 1; the shared page shows and edits that row.
        this.SetCurrentCmd(1);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpInsEntered", "Exception when displaying Specify your Insert Statement page", 0, ex);
      }
    }

    private void OnWpUpdEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        // UPDATE is command 2.
        this.SetCurrentCmd(2);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpUpdEntered", "Exception when displaying Specify your Update Statement page", 0, ex);
      }
    }

    private void OnWpDelEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        // DELETE is command 3.
        this.SetCurrentCmd(3);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpDelEntered", "Exception when displaying Specify your Delete Statement page", 0, ex);
      }
    }

    private void OnWpSelSpExiting(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      // Text here is the stored-procedure name written by OnSpCommitting. An empty name blocks
      // Next with the no-procedure message.
      string sqlText = (string)this.m_drCurrentCmd["Text"];
      if (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Next)
        return;
      if (sqlText == string.Empty)
      {
        OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle, OracleSVCRes.GetString(OracleRESStr.MsgErrorNoSp), 0U, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        throw new OracleIntEx(OracleIntExType.UserCancel);
      }
    }

    private void OnFinishing(object sender, EventArgs e)
    {
      // A failed commit in the logic layer ends Finish with a user-cancel exception instead of
      // returning normally.
      if (!this.m_uil.Commit(13, (ArrayList)new ArrayList(), (ArrayList)new ArrayList()))
        throw new OracleIntEx(OracleIntExType.UserCancel);
    }

    private void ShowParametersDialog(object sender, EventArgs e)
    {
      try
      {
        this.ShowParametersDialog();
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.ShowParametersDialog", "Exception when trying to display Parameters Dialog", 0, ex);
      }
    }

    /// <summary>
    /// Opens the parameters dialog for the current command id, so it edits the same command that
    /// the page is showing.
    /// </summary>
    private void ShowParametersDialog()
    {
      new OracleUILDataAdapterWizardParamsDialog(this.m_uil, this.m_currentCmdId).Run((IWin32Window)this);
    }

    private void OnIudTypeCommitted(
      object sender,
      OracleUIVConCommitEventArgs args)
    {
      // Only a real change of type resets the command.
      if (!args.ValueChanged)
        return;
      int num = (int)args.Value[0];
      // Switching to stored procedure refreshes the parameter grid and makes sure the procedure
      // list is loaded before the panel shows.
      if (num == 2)
      {
        this.m_cIudParams.RefreshView();
        this.PopulateSps();
      }
      // Applies the new type's defaults, then rebinds every controller so the type-specific editor
      // and labels reflect the reset row.
      this.m_uil.SetCommandTypeDefaults(this.m_currentCmdId);
      this.RefreshCmd();
    }

    private void OnIudPanelRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      // Maps Type to the visible editor: 0 the SQL panel, 1 the PL/SQL panel, 2 the
      // stored-procedure panel. Other values leave the active panel unchanged.
      int num = (int)args.Value[0];
      switch (num)
      {
        case 0:
          this.m_dpcIudType.ActivePanel = this.m_dpIudSql;
          break;
        case 1:
          this.m_dpcIudType.ActivePanel = this.m_dpIudPlsql;
          break;
        case 2:
          this.m_dpcIudType.ActivePanel = this.m_dpIudSp;
          break;
      }
    }

    /// <summary>
    /// Keyword used in captions and in the summary for a command id. An id outside 0 to 3 asserts
    /// and yields an empty string.
    /// </summary>
    private string GetDisplayNameForCommand(int cmdId)
    {
      switch (cmdId)
      {
        case 0:
          return "SELECT";
        case 1:
          return "INSERT";
        case 2:
          return "UPDATE";
        case 3:
          return "DELETE";
        default:
          OracleSVCDbg.Assert(false);
          return string.Empty;
      }
    }

    private void OnIudBannerRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      // The controller's control is the banner label. Its bound Id column gives the command id,
      // for example 1 gives "INSERT" in the banner format.
      Label control = (Label)args.OracleUIVController.Control;
      int cmdId = (int)args.Value[0];
      string displayNameForCommand = this.GetDisplayNameForCommand(cmdId);
      control.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionCommandTypeBanner), (object)displayNameForCommand);
    }

    private void OnIudLabelRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      Label control = (Label)args.OracleUIVController.Control;
      int cmdId = (int)args.Value[0];
      string displayNameForCommand = this.GetDisplayNameForCommand(cmdId);
      control.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionCommandTypeDesc2), (object)displayNameForCommand);
    }

    private void OnIudSqlLabelRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      Label control = (Label)args.OracleUIVController.Control;
      int cmdId = (int)args.Value[0];
      string displayNameForCommand = this.GetDisplayNameForCommand(cmdId);
      control.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionSqlDesc), (object)displayNameForCommand);
    }

    private void OnIudPlsqlLabelRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      Label control = (Label)args.OracleUIVController.Control;
      int cmdId = (int)args.Value[0];
      string displayNameForCommand = this.GetDisplayNameForCommand(cmdId);
      control.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionEnterPLSQLForStatement), (object)displayNameForCommand);
    }

    private void OnIudSpLabelRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      Label control = (Label)args.OracleUIVController.Control;
      int cmdId = (int)args.Value[0];
      string displayNameForCommand = this.GetDisplayNameForCommand(cmdId);
      control.Text = string.Format(OracleSVCRes.GetString(OracleRESStr.CaptionSpDesc), (object)displayNameForCommand);
    }

    private void PreviewResults(object sender, EventArgs e)
    {
      try
      {
        // The logic layer runs the preview. Failures are logged so a broken query does not close
        // the wizard.
        this.m_uil.PreviewResults(true, (IWin32Window)this);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.PreviewResults", "Exception when trying to display Preview Results Dialog", 0, ex);
      }
    }

    /// <summary>
    /// Builds the summary text from the rows: the connection name, a blank line, then for each
    /// command its type, text and parameter count followed by a blank line.
    /// </summary>
    private void OnWpSumEntered(
      object sender,
      OracleUIVWizardPage.WizardPageEventArgs args)
    {
      try
      {
        ArrayList source = new ArrayList();
        OracleUILConn conn = this.m_uil.GetConn();
        source.Add((object)string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSummaryConnectionName), (object)conn.Name));
        source.Add((object)string.Empty);
        int[] numArray = new int[4] { 0, 1, 2, 3 };
        foreach (int num1 in numArray)
        {
          DataRow drCmd = this.m_uil.GetDrCmd(num1);
          int num2 = (int)drCmd["Type"];
          // When INSERT is type 4 or 3, one line covers all three statements and the loop stops.
          // OnWpIudOptExiting gives those types to the three rows together. SELECT is never type 3
          // or 4 here, so the SELECT block is always written first.
          if (num2 == 4)
          {
            source.Add((object)OracleSVCRes.GetString(OracleRESStr.MsgSummaryYesInsUpdDel));
            break;
          }
          if (num2 == 3)
          {
            source.Add((object)OracleSVCRes.GetString(OracleRESStr.MsgSummaryNoInsUpdDel));
            break;
          }
          string displayNameForCommand = this.GetDisplayNameForCommand(num1);
          string str;
          // Any type other than 0 or 1 is shown as a stored procedure; 3 and 4 were already
          // handled above.
          switch (num2)
          {
            case 0:
              str = "SQL";
              break;
            case 1:
              str = OracleSVCRes.GetString(OracleRESStr.CaptionAnonymousPlsql);
              break;
            default:
              str = OracleSVCRes.GetString(OracleRESStr.CaptionStoredProcedure);
              break;
          }
          source.Add((object)string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSummaryCommandType), (object)displayNameForCommand, (object)str));
          source.Add((object)string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSummaryCommandText), (object)displayNameForCommand, (object)(string)drCmd["Text"]));
          // Counts the current rows of the Parameters table for this command directly, instead of
          // using m_dvParams, whose filter follows the command being edited.
          int num3 = this.m_uil.DataSet.Tables["Parameters"].Select(string.Format("CmdId = {0}", (object)num1), (string)null, DataViewRowState.CurrentRows).Length;
          source.Add((object)string.Format(OracleSVCRes.GetString(OracleRESStr.MsgSummaryCommandParameters), (object)displayNameForCommand, (object)num3));
          source.Add((object)string.Empty);
        }
        // Converts the accumulated lines to a string array to fill the read-only multiline box.
        this.m_tbSum.Lines = (string[])source.ToArray(typeof(string));
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnWpSumEntered", "Exception when displaying Summary Page", 0, ex);
      }
    }

    private void OnHelpRequested(object sender, HelpEventArgs e)
    {
      try
      {
        this.DisplayF1Help("Oracle.ODT.VSDevTools.OracleDataAdapter_Wizard");
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        // The help request is marked handled only when the help call succeeds. After a failure,
        // Handled stays false.
        e.Handled = false;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnHelpRequested", "Exception when launching F1 help for Oracle DataAdapter Wizard", 0, ex);
        return;
      }
      e.Handled = true;
    }

    public override DialogResult Run(IWin32Window owner)
    {
      // In quiet mode the form is never shown and OK is returned at once. No page handlers run and
      // no context is pushed.
      return m_uil.RunQuiet ? DialogResult.OK : base.Run(owner);
    }

    private void OnSelSpParamTypePopulating(
      object sender,
      OracleUIVConComboBoxPopulatingEventArgs args)
    {
      this.OnSpParamTypePopulating(sender, args);
    }

    private void OnIudSpParamTypePopulating(
      object sender,
      OracleUIVConComboBoxPopulatingEventArgs args)
    {
      this.OnSpParamTypePopulating(sender, args);
    }

    /// <summary>
    /// Fills the parameter-type combo with two groups: every provider-specific type, then a fixed
    /// set of generic DbType values. Each item's value array is {provider type, DbType, use-DbType
    /// flag}, matching the three columns bound to this controller.
    /// </summary>
    private void OnSpParamTypePopulating(
      object sender,
      OracleUIVConComboBoxPopulatingEventArgs args)
    {
      Oracle.Management.Omo.DbProvider dbProvider = m_uil.VSGDataAdapterWizard.DBProvider;
      Oracle.Management.Omo.PLSQLType plsqlType = (Oracle.Management.Omo.PLSQLType)args.Row["PLSQLType"];

      // Generic types offered next to the provider types. Each one is mapped to its provider type
      // through a scratch parameter below.
      DbType[] dbTypes = new DbType[]
      {
        DbType.AnsiString,
        DbType.AnsiStringFixedLength,
        DbType.Binary,
        DbType.Byte,
        DbType.Date,
        DbType.DateTime,
        DbType.Decimal,
        DbType.Double,
        DbType.Int16,
        DbType.Int32,
        DbType.Int64,
        DbType.Single,
        DbType.String,
        DbType.StringFixedLength,
        DbType.Time
      };

      ICollection providerDbTypes = dbProvider.GetProviderDbTypes();
      // One scratch parameter is reused for every type so that the provider's own mapping gives
      // the paired DbType or provider type.
      DbParameter param = dbProvider.CreateDbProviderParameter();

      args.OracleUIVConComboBox.ClearItems();
      foreach (object oracleDbType in providerDbTypes)
      {
        string typeName = dbProvider.GetProviderDbTypeName(oracleDbType);
        dbProvider.SetParameterProviderDbType(param, oracleDbType.ToString());
        DbType dbType = param.DbType;
        string displayText = string.Format("OracleDbType.{0}", (object)typeName);
        // A "0" prefix sorts provider types ahead of the DbType entries, which get "1". For
        // example, "0OracleDbType.X" sorts before "1DbType.Y", while the unprefixed text is what
        // is displayed.
        args.OracleUIVConComboBox.AddSortedItem("0" + displayText, displayText, new object[] { oracleDbType, dbType, false });
      }
      foreach (DbType type in dbTypes)
      {
        string name = Enum.GetName(typeof(DbType), type);
        param.DbType = type;
        object obj = dbProvider.GetParameterProviderDbType(param);
        string displayText = string.Format("DbType.{0}", (object)name);
        // These items set the flag to true, so OnParamTypeFormatDisplay shows the DbType name
        // instead of the provider type.
        args.OracleUIVConComboBox.AddSortedItem("1" + displayText, displayText, new object[] { obj, type, true });
      }
    }

    private void OnSpCommitting(
      object sender,
      OracleUIVConCommitEventArgs args)
    {
      OracleUIVConComboBoxCommitEventArgs boxCommitEventArgs = (OracleUIVConComboBoxCommitEventArgs)args;
      // A selected list item already carries its value, so only typed text needs handling.
      if (boxCommitEventArgs.SelectedIndex >= 0)
        return;
      // Blank typed text clears the procedure.
      if (boxCommitEventArgs.Text.Trim() == string.Empty)
      {
        args.Value[0] = (object)string.Empty;
      }
      else
      {
        // Typed text is resolved to a database method. Text that does not resolve stops the commit
        // and shows the invalid-procedure message with the typed text.
        Oracle.Management.Omo.OmoObject method = this.m_uil.ParseTextIntoMethod(boxCommitEventArgs.Text);
        if (method == null)
        {
          boxCommitEventArgs.CommitOk = false;
          OracleUILGlobal.VSGPkg.ShowMessageBox("OracleDataAdapter Wizard", string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidProcedure), (object)boxCommitEventArgs.Text), 0U, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
        }
        else
        {
          OracleUILConn conn = this.m_uil.GetConn();
          string defaultSchemaName = conn.DefaultSchemaName;
          string s;
          // Package methods are formatted from the package owner, package name and method name.
          // Standalone routines use the parent's name and the method name. The default schema is
          // passed in every case so the result matches the names in the list.
          if (method is Oracle.Management.Omo.PackageMethod)
            s = OracleUIVHelper.FormatIdentifier(method.Parent.OwnerSchemaName, method.Parent.Name, method.Name, (string)null, defaultSchemaName);
          else
            s = OracleUIVHelper.FormatIdentifier(method.Parent.Name, method.Name, (string)null, (string)null, defaultSchemaName);
          args.Value[0] = (object)s;
        }
      }
    }

    private void OnSpRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConComboBoxRefreshEventArgs refreshEventArgs = (OracleUIVConComboBoxRefreshEventArgs)args;
      // When the stored value matches no list item, the raw stored text is shown in the editable
      // box so a typed name is not lost.
      if (refreshEventArgs.SelectedIndex != -1)
        return;
      refreshEventArgs.Text = (string)args.Value[0];
    }

    private void OnSpCommitted(
      object sender,
      OracleUIVConCommitEventArgs args)
    {
      if (!args.ValueChanged)
        return;
      // The command's Id column selects which command's parameters are derived.
      int cmdId = (int)args.Row["Id"];
      ArrayList errors = new ArrayList();
      // Re-derives parameters for the new procedure. On failure, the first reported error's text
      // goes into SpErrorText for the error box; on success the column is cleared.
      if (!this.m_uil.DeriveParameters(cmdId, errors, (ArrayList)new ArrayList()))
        args.Row["SpErrorText"] = (object)((OracleUILDataAdapterWizardError)errors[0]).ErrorText;
      else
        args.Row["SpErrorText"] = (object)string.Empty;
      (cmdId == 0 ? this.m_cSelParams : this.m_cIudParams).RefreshView();
    }

    /// <summary>
    /// Loads the functions, stored procedures and package methods visible on the current connection
    /// into both procedure combos and their auto-complete lists. The result is cached per
    /// connection id.
    /// </summary>
    private void PopulateSps()
    {
      OracleUILConn conn = this.m_uil.GetConn();
      // Same connection as the last successful load, so the lists are reused.
      if (conn.Id == this.m_populateSpsConnId)
        return;
      Cursor.Current = Cursors.WaitCursor;
      ArrayList arrayList1 = new ArrayList();
      ArrayList arrayList2 = new ArrayList();
      ArrayList arrayList3 = new ArrayList();
      try
      {
        conn.Open();
        string defaultSchemaName = conn.DefaultSchemaName;
        OracleUILConnCtx oracleUilConnCtx = new OracleUILConnCtx(conn);
        ArrayList arrayList4 = new ArrayList();
        arrayList4.Add((object)oracleUilConnCtx.GetFunctions());
        arrayList4.Add((object)oracleUilConnCtx.GetStoredProcedures());
        ArrayList arrayList5 = new ArrayList((ICollection)oracleUilConnCtx.GetPackages());
        // Packages are initialized in one batch before their Methods are read, rather than one at
        // a time.
        if (arrayList5.Count > 0)
          oracleUilConnCtx.OmoSchema.BatchInitialize(Oracle.Management.Omo.SchemaObjectType.Package, arrayList5);
        foreach (Oracle.Management.Omo.Package package in arrayList5)
          arrayList4.Add((object)package.Methods);
        foreach (Oracle.Management.Omo.CollectionBase collectionBase in arrayList4)
        {
          int num = 0;
          foreach (DataRowView dataRowView in collectionBase.GetDataRows(null))
          {
            num = 0;
            string owner;
            string str;
            if (collectionBase is Oracle.Management.Omo.PackageMethodCollection)
            {
              owner = dataRowView[Oracle.Management.Omo.DataColumnMapping.PackageMethodOWNER] as string;
              // Only package-method rows whose overload value is 0 are kept, so each name appears
              // once.
              if ((int)dataRowView[Oracle.Management.Omo.DataColumnMapping.PackageMethodOVERLOAD] != 0)
                continue;
              ++num;
              str = OracleUIVHelper.FormatIdentifier(owner, dataRowView[Oracle.Management.Omo.DataColumnMapping.PackageMethodPACKNAME] as string, dataRowView[Oracle.Management.Omo.DataColumnMapping.PackageMethodNAME] as string, (string)null, defaultSchemaName);
            }
            else
            {
              owner = dataRowView[Oracle.Management.Omo.DataColumnMapping.FunctionProcOWNER] as string;
              str = OracleUIVHelper.FormatIdentifier(owner, dataRowView[Oracle.Management.Omo.DataColumnMapping.FunctionProcNAME] as string, (string)null, (string)null, defaultSchemaName);
            }
            // The prefix digit orders the list: 0 for standalone routines in the default schema, 1
            // for package methods there, and 2 or 3 for the same kinds owned by another schema.
            // For example, a package method from another schema gets key "3" plus its name.
            if (owner != defaultSchemaName)
              num += 2;
            // Three parallel lists are kept: the prefixed sort key, the plain name and the
            // one-element value array stored in the Text column.
            arrayList1.Add((object)(num.ToString() + str));
            arrayList2.Add((object)str);
            arrayList3.Add((object)new object[1]
            {
              (object) str
            });
          }
        }
        IEnumerator enumerator1 = arrayList1.GetEnumerator();
        IEnumerator enumerator2 = arrayList2.GetEnumerator();
        IEnumerator enumerator3 = arrayList3.GetEnumerator();
        OracleUIVConComboBox[] oracleUiConComboBoxArray = new OracleUIVConComboBox[2]
        {
          this.m_cbcSelSp,
          this.m_cbcIudSp
        };
        foreach (OracleUIVConComboBox oracleUiConComboBox in oracleUiConComboBoxArray)
        {
          oracleUiConComboBox.ClearItems();
          oracleUiConComboBox.AutoCompleteImpl.Items.Clear();
        }
        // The lists are walked in lockstep and both combos get the same items. The combos are
        // cleared first so a new connection fully replaces the old names.
        while (enumerator1.MoveNext() && enumerator2.MoveNext() && enumerator3.MoveNext())
        {
          string display = (string)enumerator1.Current;
          string name = (string)enumerator2.Current;
          object[] row = (object[])enumerator3.Current;
          // A name containing a double quote is flagged as quoted for auto-complete.
          bool quoted = name.IndexOf('"') >= 0;
          foreach (OracleUIVConComboBox oracleUiConComboBox in oracleUiConComboBoxArray)
          {
            oracleUiConComboBox.AddSortedItem(display, name, row);
            oracleUiConComboBox.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(name, quoted, true));
          }
        }
        // The cache id is recorded only after a complete load, so an exception leaves it unchanged
        // and the next call retries.
        this.m_populateSpsConnId = conn.Id;
      }
      finally
      {
        // The wait cursor is reset even when loading fails.
        Cursor.Current = Cursors.Default;
      }
    }

    private void OnParamsRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      Control control = args.OracleUIVController.Control;
      string text = (string)args.Row["Text"];
      int count = this.m_dvParams.Count;
      // The grid shows only when the command has text and the filtered view holds at least one
      // parameter. Otherwise the error box in the same spot takes its place.
      control.Visible = text != string.Empty && count > 0;
    }

    /// <summary>
    /// Chooses the message for the box that shares the grid's place. In order: a stored derivation
    /// error, "no procedure selected" when Text is empty, "procedure has no parameters" when the
    /// view is empty, or nothing, which hides the box.
    /// </summary>
    private void OnSpErrRefreshing(
      object sender,
      OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConTextBoxRefreshEventArgs refreshEventArgs = (OracleUIVConTextBoxRefreshEventArgs)args;
      string text1 = (string)args.Value[0];
      if (text1 != string.Empty)
      {
        refreshEventArgs.Text = text1;
        args.OracleUIVController.Control.Visible = true;
      }
      else
      {
        string text2 = (string)args.Row["Text"];
        if (text2 == string.Empty)
        {
          refreshEventArgs.Text = OracleSVCRes.GetString(OracleRESStr.MsgNoSpSelected);
          args.OracleUIVController.Control.Visible = true;
        }
        else
        {
          int count = this.m_dvParams.Count;
          if (count == 0)
          {
            refreshEventArgs.Text = OracleSVCRes.GetString(OracleRESStr.MsgSpHasNoParams);
            args.OracleUIVController.Control.Visible = true;
          }
          else
          {
            args.OracleUIVController.Control.Visible = false;
            refreshEventArgs.Text = string.Empty;
          }
        }
      }
    }

    private void OnParamTypeFormatDisplay(
      object sender,
      OracleUIVDataGridColumnStyleConvertEventArgs args)
    {
      try
      {
        // Looks up the displayed row by the grid's row number in the shared view. This works
        // because the grid's data source is that same filtered, sorted view.
        DataRowView dataRowView = this.m_dvParams[args.RowNum];
        bool useDbType = (bool)dataRowView["UseDbType"];
        // The use-DbType flag decides which column to display. The display strings match the item
        // texts built in OnSpParamTypePopulating.
        if (useDbType)
        {
          var dbType = (DbType)dataRowView["DbType"];
          string name = Enum.GetName(typeof(DbType), (object)dbType);
          args.Value = (object)string.Format("DbType.{0}", (object)name);
        }
        else
        {
          object obj = dataRowView["OracleDbType"];
          string name = m_uil.VSGDataAdapterWizard.DBProvider.GetProviderDbTypeName(obj);
          args.Value = (object)string.Format("OracleDbType.{0}", (object)name);
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.Assert(false, "Unexpected exception.", new object[0]);
        OracleSVCDbg.WriteLine(ex);
        // On any error the cell shows empty text after a debug assertion and a log entry.
        args.Value = (object)string.Empty;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnParamTypeFormatDisplay", "Exception when processing parameter type", 0, ex);
      }
    }

    private void OnIudParamsSourceVersionFormatDisplay(
      object sender,
      OracleUIVDataGridColumnStyleConvertEventArgs args)
    {
      try
      {
        DataRowView dataRowView = this.m_dvParams[args.RowNum];
        // The column holds an integer that is cast back to DataRowVersion to show its enum name,
        // for example Original.
        var dataRowVersion = (DataRowVersion)(int)dataRowView["SourceVersion"];
        args.Value = (object)Enum.GetName(typeof(DataRowVersion), (object)dataRowVersion);
      }
      catch (Exception ex)
      {
        OracleSVCDbg.Assert(false, "Unexpected exception.", new object[0]);
        OracleSVCDbg.WriteLine(ex);
        args.Value = (object)string.Empty;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVDataAdapterWizard.OnIudParamsSourceVersionFormatDisplay", "Exception when source version information for parameters in insert/update/delete statement", 0, ex);
      }
    }
  }
}
