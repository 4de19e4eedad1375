/*
 * Runs the designer form for a database view. Each control is wrapped in a controller bound to a
 * column of the first row of the document data's "General" table. The constructor builds the
 * controls, creates the controllers with their Populating, Refreshing, Committing and Committed
 * handlers, and finds every control and controller by walking the control tree. It then refreshes
 * all fields from the row and prefetches connection data. Refresh handlers turn row values into
 * control text, selection and enablement; commit handlers parse and check typed text and set
 * CommitOk to false to keep the old row value. While the document data refreshes or saves,
 * controllers are unhooked through a nesting counter, then rehooked and refreshed when the
 * outermost operation ends.
 */
namespace Oracle.VsDevTools
{
  using System;
  using System.Collections;
  using System.Data;
  using System.Data.Common;
  using System.Drawing;
  using System.Windows.Forms;
  using Oracle.Management.Omo;

  /// <summary>
  /// Hosts the view designer inside the base document view. The container m_dpc shows either
  /// m_dpRel or m_dpXml. Inside m_dpRel, m_dpcObjRelViewContainer switches between the plain query
  /// panel and the object view property panel. The row's Type column picks both of these.
  /// </summary>
  public class OracleUIVViewDesDocView : OracleUIVDesDocViewBase
  {
    private System.Windows.Forms.CheckBox m_cCheckOption;
    private System.Windows.Forms.RadioButton m_rbReadOnly;
    private System.Windows.Forms.RadioButton m_rbEditable;
    private System.Windows.Forms.TextBox m_tbViewType;
    private System.Windows.Forms.TextBox m_tbViewName;
    private System.Windows.Forms.Label m_lViewType;
    private System.Windows.Forms.Label m_lViewName;
    private System.Windows.Forms.ComboBox m_cbViewSchema;
    /// <summary>
    /// Outer panel container; OnViewPanelRefreshing sets its ActivePanel from the view type, and
    /// the first panel set in InitializeComponent is only the starting state.
    /// </summary>
    private Oracle.VsDevTools.OracleUIVDynamicPanelContainer m_dpc;
    private Oracle.VsDevTools.OracleUIVDynamicPanel m_dpRel;
    private Oracle.VsDevTools.OracleUIVDynamicPanel m_dpXml;
    private System.Windows.Forms.TextBox m_tbOID;
    private System.Windows.Forms.TextBox m_tbXmlRootElm;
    private System.Windows.Forms.TextBox m_tbQueryText;
    private System.Windows.Forms.Label m_lOID;
    private System.Windows.Forms.Label m_lXmlRootElm;
    private System.Windows.Forms.ComboBox m_cbXmlSch;
    private System.Windows.Forms.Label m_lXmlSch;
    private System.Windows.Forms.Label m_lQueryText;
    /// <summary>
    /// Inner container on m_dpRel; Relational type activates m_dpRelViewPropPanel and Object type
    /// activates m_dpObjViewProp.
    /// </summary>
    private Oracle.VsDevTools.OracleUIVDynamicPanelContainer m_dpcObjRelViewContainer;
    private Oracle.VsDevTools.OracleUIVDynamicPanel m_dpRelViewPropPanel;
    private System.Windows.Forms.Label m_lQueryText2;
    /// <summary>
    /// One of three query text boxes, one per panel, all bound to the same QueryText column, so
    /// whichever panel is active shows the same query.
    /// </summary>
    private System.Windows.Forms.TextBox m_tbQueryText2;
    private System.Windows.Forms.CheckBox m_cSuperView;
    private System.Windows.Forms.Label m_lObjOID;
    private System.Windows.Forms.TextBox m_tbObjOID;
    private System.Windows.Forms.Label m_lObjQueryText;
    private System.Windows.Forms.TextBox m_tbObjQueryText;
    private Oracle.VsDevTools.OracleUIVDynamicPanel m_dpObjViewProp;
    private System.Windows.Forms.ComboBox m_cbSuperView;
    private System.Windows.Forms.ComboBox m_cbViewBaseType;
    private System.Windows.Forms.Label m_lViewBaseType;
    private System.Windows.Forms.Label label2;

    /// <summary>
    /// Document data. Its DataSet supplies the "General" row and its ConnCtx supplies the
    /// connection used by the populating handlers.
    /// </summary>
    private OracleUILViewDesDocData m_uil;
    private OracleUIVConTextBox m_tbcViewName;
    private OracleUIVConComboBox m_cbcViewSchema;
    /// <summary>
    /// Shares the Type column with m_cViewPanel: this one fills the read-only text box, the other
    /// picks the visible panel.
    /// </summary>
    private OracleUIVController m_cViewType;
    private OracleUIVController m_cViewPanel;
    /// <summary>
    /// Both radio controllers bind the single ReadOnly column; the read-only button stores its
    /// Checked state and the editable button stores the negation.
    /// </summary>
    private OracleUIVController m_cViewReadOnly;
    private OracleUIVController m_cViewEditable;
    private OracleUIVConCheckBox m_cbcViewCheckOption;
    private OracleUIVConTextBox m_tbcViewQuery;
    private OracleUIVConTextBox m_tbcViewQuery2;
    private OracleUIVConComboBox m_cbcXmlSchema;
    private OracleUIVConTextBox m_tbcXmlRootElm;
    private OracleUIVConTextBox m_tbcXmlOID;
    private OracleUIVConTextBox m_tbcObjQueryText;
    private OracleUIVConTextBox m_tbcObjOID;
    private OracleUIVConCheckBox m_ccSuperView;
    private OracleUIVConComboBox m_cbcSuperView;
    private OracleUIVConComboBox m_cbcViewBaseType;
    /// <summary>
    /// Every control reached from this view by the constructor's tree walk, this view included.
    /// </summary>
    private ArrayList m_allControls;
    /// <summary>
    /// Controllers found in the Tag of the controls in m_allControls. This list drives committing
    /// pending edits, suspending bindings and disposal.
    /// </summary>
    private ArrayList m_allControllers;
    /// <summary>
    /// Nesting depth of SuspendBindings; only the step from 0 to 1 and the step back to 0 do any
    /// work.
    /// </summary>
    private int m_suspendBindings;
    /// <summary>
    /// Controllers that were hooked when suspension began, so that ResumeBindings rehooks only
    /// those.
    /// </summary>
    private ArrayList m_suspendedControllers;
    /// <summary>
    /// Set from the connection's DBVersion by UpdateDatabaseVersion, and only while the connection
    /// is open.
    /// </summary>
    private DatabaseVersion m_databaseVersion;
    /// <summary>
    /// Controllers created in the constructor, in creation order; RefreshAll binds and refreshes
    /// exactly these.
    /// </summary>
    private ArrayList m_genControllers;

    /// <summary>
    /// Creates and places the child controls. Layout is suspended on each container before children
    /// are added, so each container lays out once when resumed at the end. m_dpc starts with
    /// m_dpRel active and the inner container with the object view panel active; refreshing later
    /// replaces both.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_cCheckOption = new System.Windows.Forms.CheckBox();
      this.m_rbReadOnly = new System.Windows.Forms.RadioButton();
      this.m_rbEditable = new System.Windows.Forms.RadioButton();
      this.m_tbViewType = new System.Windows.Forms.TextBox();
      this.m_tbViewName = new System.Windows.Forms.TextBox();
      this.m_lViewType = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.m_lViewName = new System.Windows.Forms.Label();
      this.m_cbViewSchema = new System.Windows.Forms.ComboBox();
      this.m_dpc = new Oracle.VsDevTools.OracleUIVDynamicPanelContainer();
      this.m_dpRel = new Oracle.VsDevTools.OracleUIVDynamicPanel();
      this.m_dpcObjRelViewContainer = new Oracle.VsDevTools.OracleUIVDynamicPanelContainer();
      this.m_dpRelViewPropPanel = new Oracle.VsDevTools.OracleUIVDynamicPanel();
      this.m_lQueryText2 = new System.Windows.Forms.Label();
      this.m_tbQueryText2 = new System.Windows.Forms.TextBox();
      this.m_dpObjViewProp = new Oracle.VsDevTools.OracleUIVDynamicPanel();
      this.m_lViewBaseType = new System.Windows.Forms.Label();
      this.m_cbViewBaseType = new System.Windows.Forms.ComboBox();
      this.m_cSuperView = new System.Windows.Forms.CheckBox();
      this.m_lObjOID = new System.Windows.Forms.Label();
      this.m_tbObjQueryText = new System.Windows.Forms.TextBox();
      this.m_tbObjOID = new System.Windows.Forms.TextBox();
      this.m_lObjQueryText = new System.Windows.Forms.Label();
      this.m_cbSuperView = new System.Windows.Forms.ComboBox();
      this.m_dpXml = new Oracle.VsDevTools.OracleUIVDynamicPanel();
      this.m_tbOID = new System.Windows.Forms.TextBox();
      this.m_tbXmlRootElm = new System.Windows.Forms.TextBox();
      this.m_tbQueryText = new System.Windows.Forms.TextBox();
      this.m_lOID = new System.Windows.Forms.Label();
      this.m_lXmlRootElm = new System.Windows.Forms.Label();
      this.m_cbXmlSch = new System.Windows.Forms.ComboBox();
      this.m_lXmlSch = new System.Windows.Forms.Label();
      this.m_lQueryText = new System.Windows.Forms.Label();
      this.m_pContent.SuspendLayout();
      this.m_dpc.SuspendLayout();
      this.m_dpRel.SuspendLayout();
      this.m_dpcObjRelViewContainer.SuspendLayout();
      this.m_dpRelViewPropPanel.SuspendLayout();
      this.m_dpObjViewProp.SuspendLayout();
      this.m_dpXml.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_pContent
      // 
      this.m_pContent.Controls.Add(this.m_dpc);
      this.m_pContent.Controls.Add(this.m_tbViewName);
      this.m_pContent.Controls.Add(this.m_lViewType);
      this.m_pContent.Controls.Add(this.label2);
      this.m_pContent.Controls.Add(this.m_lViewName);
      this.m_pContent.Controls.Add(this.m_cbViewSchema);
      this.m_pContent.Controls.Add(this.m_tbViewType);
      this.m_pContent.Name = "m_pContent";
      this.m_pContent.Size = new System.Drawing.Size(864, 585);
      this.m_pContent.TabIndex = 0;
      // 
      // m_cCheckOption
      // 
      this.m_cCheckOption.Enabled = false;
      this.m_cCheckOption.Location = new System.Drawing.Point(24, 48);
      this.m_cCheckOption.Name = "m_cCheckOption";
      this.m_cCheckOption.Size = new System.Drawing.Size(288, 24);
      this.m_cCheckOption.TabIndex = 2;
      this.m_cCheckOption.Text = "Create with &CHECK option";
      // 
      // m_rbReadOnly
      // 
      this.m_rbReadOnly.Checked = true;
      this.m_rbReadOnly.Location = new System.Drawing.Point(0, 0);
      this.m_rbReadOnly.Name = "m_rbReadOnly";
      this.m_rbReadOnly.Size = new System.Drawing.Size(104, 24);
      this.m_rbReadOnly.TabIndex = 0;
      this.m_rbReadOnly.TabStop = true;
      this.m_rbReadOnly.Text = "&Read only";
      // 
      // m_rbEditable
      // 
      this.m_rbEditable.Location = new System.Drawing.Point(0, 24);
      this.m_rbEditable.Name = "m_rbEditable";
      this.m_rbEditable.Size = new System.Drawing.Size(104, 24);
      this.m_rbEditable.TabIndex = 1;
      this.m_rbEditable.Text = "Editab&le";
      // 
      // m_tbViewType
      // 
      this.m_tbViewType.Location = new System.Drawing.Point(132, 60);
      this.m_tbViewType.Name = "m_tbViewType";
      this.m_tbViewType.ReadOnly = true;
      this.m_tbViewType.Size = new System.Drawing.Size(192, 21);
      this.m_tbViewType.TabIndex = 5;
      this.m_tbViewType.Text = "";
      // 
      // m_tbViewName
      // 
      this.m_tbViewName.Location = new System.Drawing.Point(132, 36);
      this.m_tbViewName.Name = "m_tbViewName";
      this.m_tbViewName.Size = new System.Drawing.Size(192, 21);
      this.m_tbViewName.TabIndex = 3;
      this.m_tbViewName.Text = "";
      // 
      // m_lViewType
      // 
      this.m_lViewType.AutoSize = true;
      this.m_lViewType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_lViewType.Location = new System.Drawing.Point(12, 60);
      this.m_lViewType.Name = "m_lViewType";
      this.m_lViewType.Size = new System.Drawing.Size(57, 17);
      this.m_lViewType.TabIndex = 4;
      this.m_lViewType.Text = "View type:";
      this.m_lViewType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label2.Location = new System.Drawing.Point(12, 12);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(79, 17);
      this.label2.TabIndex = 0;
      this.label2.Text = "Sc&hema name:";
      this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lViewName
      // 
      this.m_lViewName.AutoSize = true;
      this.m_lViewName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_lViewName.Location = new System.Drawing.Point(12, 36);
      this.m_lViewName.Name = "m_lViewName";
      this.m_lViewName.Size = new System.Drawing.Size(63, 17);
      this.m_lViewName.TabIndex = 2;
      this.m_lViewName.Text = "View &name:";
      this.m_lViewName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_cbViewSchema
      // 
      this.m_cbViewSchema.Enabled = false;
      this.m_cbViewSchema.Location = new System.Drawing.Point(132, 12);
      this.m_cbViewSchema.Name = "m_cbViewSchema";
      this.m_cbViewSchema.Size = new System.Drawing.Size(192, 21);
      this.m_cbViewSchema.TabIndex = 1;
      // 
      // m_dpc
      // 
      this.m_dpc.ActivePanel = this.m_dpRel;
      this.m_dpc.Controls.Add(this.m_dpRel);
      this.m_dpc.Controls.Add(this.m_dpXml);
      this.m_dpc.Location = new System.Drawing.Point(12, 84);
      this.m_dpc.Name = "m_dpc";
      this.m_dpc.NoActivePanelSize = new System.Drawing.Size(150, 150);
      this.m_dpc.Size = new System.Drawing.Size(672, 420);
      this.m_dpc.TabIndex = 6;
      this.m_dpc.UsePanelSize = true;
      // 
      // m_dpRel
      // 
      this.m_dpRel.Controls.Add(this.m_dpcObjRelViewContainer);
      this.m_dpRel.Controls.Add(this.m_cCheckOption);
      this.m_dpRel.Controls.Add(this.m_rbReadOnly);
      this.m_dpRel.Controls.Add(this.m_rbEditable);
      this.m_dpRel.Name = "m_dpRel";
      this.m_dpRel.Size = new System.Drawing.Size(672, 420);
      this.m_dpRel.TabIndex = 0;
      // 
      // m_dpcObjRelViewContainer
      // 
      this.m_dpcObjRelViewContainer.ActivePanel = this.m_dpObjViewProp;
      this.m_dpcObjRelViewContainer.Controls.Add(this.m_dpRelViewPropPanel);
      this.m_dpcObjRelViewContainer.Controls.Add(this.m_dpObjViewProp);
      this.m_dpcObjRelViewContainer.Location = new System.Drawing.Point(0, 73);
      this.m_dpcObjRelViewContainer.Name = "m_dpcObjRelViewContainer";
      this.m_dpcObjRelViewContainer.NoActivePanelSize = new System.Drawing.Size(150, 150);
      this.m_dpcObjRelViewContainer.Size = new System.Drawing.Size(648, 335);
      this.m_dpcObjRelViewContainer.TabIndex = 3;
      this.m_dpcObjRelViewContainer.UsePanelSize = false;
      // 
      // m_dpRelViewPropPanel
      // 
      this.m_dpRelViewPropPanel.Controls.Add(this.m_lQueryText2);
      this.m_dpRelViewPropPanel.Controls.Add(this.m_tbQueryText2);
      this.m_dpRelViewPropPanel.Name = "m_dpRelViewPropPanel";
      this.m_dpRelViewPropPanel.Size = new System.Drawing.Size(648, 335);
      this.m_dpRelViewPropPanel.TabIndex = 0;
      // 
      // m_lQueryText2
      // 
      this.m_lQueryText2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_lQueryText2.Location = new System.Drawing.Point(0, 0);
      this.m_lQueryText2.Name = "m_lQueryText2";
      this.m_lQueryText2.Size = new System.Drawing.Size(120, 23);
      this.m_lQueryText2.TabIndex = 0;
      this.m_lQueryText2.Text = "&Query text:";
      this.m_lQueryText2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // m_tbQueryText2
      // 
      this.m_tbQueryText2.Location = new System.Drawing.Point(0, 23);
      this.m_tbQueryText2.Multiline = true;
      this.m_tbQueryText2.Name = "m_tbQueryText2";
      this.m_tbQueryText2.Size = new System.Drawing.Size(624, 144);
      this.m_tbQueryText2.TabIndex = 1;
      this.m_tbQueryText2.Text = "";
      // 
      // m_dpObjViewProp
      // 
      this.m_dpObjViewProp.Controls.Add(this.m_lViewBaseType);
      this.m_dpObjViewProp.Controls.Add(this.m_cbViewBaseType);
      this.m_dpObjViewProp.Controls.Add(this.m_cSuperView);
      this.m_dpObjViewProp.Controls.Add(this.m_lObjOID);
      this.m_dpObjViewProp.Controls.Add(this.m_tbObjQueryText);
      this.m_dpObjViewProp.Controls.Add(this.m_tbObjOID);
      this.m_dpObjViewProp.Controls.Add(this.m_lObjQueryText);
      this.m_dpObjViewProp.Controls.Add(this.m_cbSuperView);
      this.m_dpObjViewProp.Name = "m_dpObjViewProp";
      this.m_dpObjViewProp.Size = new System.Drawing.Size(648, 335);
      this.m_dpObjViewProp.TabIndex = 0;
      // 
      // m_lViewBaseType
      // 
      this.m_lViewBaseType.Location = new System.Drawing.Point(0, 12);
      this.m_lViewBaseType.Name = "m_lViewBaseType";
      this.m_lViewBaseType.Size = new System.Drawing.Size(108, 24);
      this.m_lViewBaseType.TabIndex = 0;
      this.m_lViewBaseType.Text = "&Base type:";
      this.m_lViewBaseType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_cbViewBaseType
      // 
      this.m_cbViewBaseType.Location = new System.Drawing.Point(120, 12);
      this.m_cbViewBaseType.Name = "m_cbViewBaseType";
      this.m_cbViewBaseType.Size = new System.Drawing.Size(192, 21);
      this.m_cbViewBaseType.TabIndex = 1;
      // 
      // m_cSuperView
      // 
      this.m_cSuperView.Location = new System.Drawing.Point(3, 38);
      this.m_cSuperView.Name = "m_cSuperView";
      this.m_cSuperView.Size = new System.Drawing.Size(90, 21);
      this.m_cSuperView.TabIndex = 2;
      this.m_cSuperView.Text = "&Super view:";
      // 
      // m_lObjOID
      // 
      this.m_lObjOID.Location = new System.Drawing.Point(0, 58);
      this.m_lObjOID.Name = "m_lObjOID";
      this.m_lObjOID.Size = new System.Drawing.Size(108, 24);
      this.m_lObjOID.TabIndex = 4;
      this.m_lObjOID.Text = "&Object identifier:";
      this.m_lObjOID.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // m_tbObjQueryText
      // 
      this.m_tbObjQueryText.AutoSize = false;
      this.m_tbObjQueryText.Location = new System.Drawing.Point(0, 180);
      this.m_tbObjQueryText.Multiline = true;
      this.m_tbObjQueryText.Name = "m_tbObjQueryText";
      this.m_tbObjQueryText.Size = new System.Drawing.Size(624, 144);
      this.m_tbObjQueryText.TabIndex = 7;
      this.m_tbObjQueryText.Text = "";
      // 
      // m_tbObjOID
      // 
      this.m_tbObjOID.AutoSize = false;
      this.m_tbObjOID.Location = new System.Drawing.Point(0, 84);
      this.m_tbObjOID.Name = "m_tbObjOID";
      this.m_tbObjOID.Size = new System.Drawing.Size(624, 72);
      this.m_tbObjOID.TabIndex = 5;
      this.m_tbObjOID.Text = "";
      // 
      // m_lObjQueryText
      // 
      this.m_lObjQueryText.Location = new System.Drawing.Point(0, 156);
      this.m_lObjQueryText.Name = "m_lObjQueryText";
      this.m_lObjQueryText.Size = new System.Drawing.Size(120, 23);
      this.m_lObjQueryText.TabIndex = 6;
      this.m_lObjQueryText.Text = "&Query text:";
      this.m_lObjQueryText.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // m_cbSuperView
      // 
      this.m_cbSuperView.Location = new System.Drawing.Point(120, 38);
      this.m_cbSuperView.Name = "m_cbSuperView";
      this.m_cbSuperView.Size = new System.Drawing.Size(192, 21);
      this.m_cbSuperView.TabIndex = 3;
      // 
      // m_dpXml
      // 
      this.m_dpXml.Controls.Add(this.m_tbOID);
      this.m_dpXml.Controls.Add(this.m_tbXmlRootElm);
      this.m_dpXml.Controls.Add(this.m_tbQueryText);
      this.m_dpXml.Controls.Add(this.m_lOID);
      this.m_dpXml.Controls.Add(this.m_lXmlRootElm);
      this.m_dpXml.Controls.Add(this.m_cbXmlSch);
      this.m_dpXml.Controls.Add(this.m_lXmlSch);
      this.m_dpXml.Controls.Add(this.m_lQueryText);
      this.m_dpXml.Name = "m_dpXml";
      this.m_dpXml.Size = new System.Drawing.Size(636, 312);
      this.m_dpXml.TabIndex = 1;
      // 
      // m_tbOID
      // 
      this.m_tbOID.Location = new System.Drawing.Point(0, 72);
      this.m_tbOID.Multiline = true;
      this.m_tbOID.Name = "m_tbOID";
      this.m_tbOID.Size = new System.Drawing.Size(624, 72);
      this.m_tbOID.TabIndex = 5;
      this.m_tbOID.Text = "";
      // 
      // m_tbXmlRootElm
      // 
      this.m_tbXmlRootElm.Location = new System.Drawing.Point(120, 24);
      this.m_tbXmlRootElm.Name = "m_tbXmlRootElm";
      this.m_tbXmlRootElm.Size = new System.Drawing.Size(192, 21);
      this.m_tbXmlRootElm.TabIndex = 3;
      this.m_tbXmlRootElm.Text = "";
      // 
      // m_tbQueryText
      // 
      this.m_tbQueryText.Location = new System.Drawing.Point(0, 168);
      this.m_tbQueryText.Multiline = true;
      this.m_tbQueryText.Name = "m_tbQueryText";
      this.m_tbQueryText.Size = new System.Drawing.Size(624, 144);
      this.m_tbQueryText.TabIndex = 7;
      this.m_tbQueryText.Text = "";
      // 
      // m_lOID
      // 
      this.m_lOID.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_lOID.Location = new System.Drawing.Point(0, 48);
      this.m_lOID.Name = "m_lOID";
      this.m_lOID.Size = new System.Drawing.Size(132, 23);
      this.m_lOID.TabIndex = 4;
      this.m_lOID.Text = "&Object identifier:";
      this.m_lOID.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // m_lXmlRootElm
      // 
      this.m_lXmlRootElm.AutoSize = true;
      this.m_lXmlRootElm.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_lXmlRootElm.Location = new System.Drawing.Point(0, 24);
      this.m_lXmlRootElm.Name = "m_lXmlRootElm";
      this.m_lXmlRootElm.Size = new System.Drawing.Size(96, 17);
      this.m_lXmlRootElm.TabIndex = 2;
      this.m_lXmlRootElm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_cbXmlSch
      // 
      this.m_cbXmlSch.Location = new System.Drawing.Point(120, 0);
      this.m_cbXmlSch.Name = "m_cbXmlSch";
      this.m_cbXmlSch.Size = new System.Drawing.Size(192, 21);
      this.m_cbXmlSch.TabIndex = 1;
      // 
      // m_lXmlSch
      // 
      this.m_lXmlSch.AutoSize = true;
      this.m_lXmlSch.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_lXmlSch.Location = new System.Drawing.Point(0, 0);
      this.m_lXmlSch.Name = "m_lXmlSch";
      this.m_lXmlSch.Size = new System.Drawing.Size(102, 17);
      this.m_lXmlSch.TabIndex = 0;
      this.m_lXmlSch.Text = "&XML schema name:";
      this.m_lXmlSch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lQueryText
      // 
      this.m_lQueryText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_lQueryText.Location = new System.Drawing.Point(0, 144);
      this.m_lQueryText.Name = "m_lQueryText";
      this.m_lQueryText.Size = new System.Drawing.Size(120, 23);
      this.m_lQueryText.TabIndex = 6;
      this.m_lQueryText.Text = "&Query text:";
      this.m_lQueryText.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
      // 
      // OracleUIVViewDesDocView
      // 
      this.Name = "OracleUIVViewDesDocView";
      this.Size = new System.Drawing.Size(868, 856);
      this.m_pContent.ResumeLayout(false);
      this.m_pContent.PerformLayout();
      this.m_dpc.ResumeLayout(false);
      this.m_dpRel.ResumeLayout(false);
      this.m_dpcObjRelViewContainer.ResumeLayout(false);
      this.m_dpRelViewPropPanel.ResumeLayout(false);
      this.m_dpRelViewPropPanel.PerformLayout();
      this.m_dpObjViewProp.ResumeLayout(false);
      this.m_dpObjViewProp.PerformLayout();
      this.m_dpXml.ResumeLayout(false);
      this.m_dpXml.PerformLayout();
      this.ResumeLayout(false);
    }

    #region Constructor(s) and Finalizer
    /// <summary>Constructor.</summary>
    public OracleUIVViewDesDocView(OracleUILViewDesDocData uil)
      : base(uil)
    {
      // Layout stays suspended across InitializeComponent and the caption changes below, so
      // replacing the texts costs one layout pass at ResumeLayout.
      this.SuspendLayout();
      // Configure child controls.
      this.InitializeComponent();
      // Captions set in InitializeComponent are replaced here by resource strings.
      m_cCheckOption.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCreateWithCheckOption);
      m_rbReadOnly.Text = OracleSVCRes.GetString(OracleRESStr.CaptionReadOnly);
      m_rbEditable.Text = OracleSVCRes.GetString(OracleRESStr.CaptionEditable);

      m_lViewType.Text = OracleSVCRes.GetString(OracleRESStr.CaptionViewType);
      label2.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName2);
      m_lViewName.Text = OracleSVCRes.GetString(OracleRESStr.CaptionViewName);

      m_lQueryText2.Text = OracleSVCRes.GetString(OracleRESStr.CaptionQueryText);

      m_lOID.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectIdentifier);
      // Only the root element caption gets a colon appended here; the other resource captions are
      // used unchanged.
      m_lXmlRootElm.Text = OracleSVCRes.GetString(OracleRESStr.CaptionXmlRootElement) + ":";
      m_lXmlSch.Text = OracleSVCRes.GetString(OracleRESStr.CaptionXmlSchema);
      m_lQueryText.Text = OracleSVCRes.GetString(OracleRESStr.CaptionQueryText);

      m_lObjQueryText.Text = OracleSVCRes.GetString(OracleRESStr.CaptionQueryText);
      m_lObjOID.Text = OracleSVCRes.GetString(OracleRESStr.CaptionObjectIdentifier);

      m_lViewBaseType.Text = OracleSVCRes.GetString(OracleRESStr.CaptionBaseTypeView);
      m_cSuperView.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSuperView);

      this.ResumeLayout();

      this.ViewCaption = OracleSVCRes.GetString(OracleRESStr.CaptionDesign);

      // m_uil is assigned before any controller exists, so the handlers that read it can rely on
      // it once RefreshAll runs.
      m_uil = uil;
      m_genControllers = new ArrayList();

      // Here we go... hook up all the controls, create their controllers, setup events, initialize other members.
      m_tbcViewName = new OracleUIVConTextBox(m_tbViewName, "Name");
      // On refresh the name is shown as a formatted identifier. On commit the typed text is
      // parsed, and the commit is vetoed if a designer for that name is already open.
      m_tbcViewName.Refreshing += new OracleUIVConRefreshEventHandler(OnViewNameRefreshing);
      m_tbcViewName.Committing += new OracleUIVConCommitEventHandler(OnViewNameCommitting);
      m_genControllers.Add(m_tbcViewName);

      // DropDownList allows only listed schemas. The box also starts disabled and is disabled
      // again on refresh for existing views.
      m_cbViewSchema.DropDownStyle = ComboBoxStyle.DropDownList;
      m_cbcViewSchema = new OracleUIVConComboBox(m_cbViewSchema, "Schema");
      m_cbcViewSchema.Options = OracleUIVConOptions.None |
        OracleUIVConOptions.None | OracleUIVConOptions.None;
      m_cbcViewSchema.Populating += new OracleUIVConComboBoxPopulatingEventHandler(OnViewSchemaPopulating);
      m_cbcViewSchema.Refreshing += new OracleUIVConRefreshEventHandler(OnViewSchemaRefreshing);
      m_cbcViewSchema.Committing += new OracleUIVConCommitEventHandler(OnViewSchemaCommitting);
      m_genControllers.Add(m_cbcViewSchema);

      // The type box is read-only and its controller is marked DontCommit; its text comes only
      // from OnViewTypeRefreshing.
      m_cViewType = new OracleUIVConTextBox(m_tbViewType, "Type");
      m_cViewType.Options = OracleUIVConOptions.DontCommit;
      m_cViewType.Refreshing += new OracleUIVConRefreshEventHandler(OnViewTypeRefreshing);
      m_genControllers.Add(m_cViewType);

      // A plain controller on the panel container bound to Type. Its refresh handler switches
      // panels rather than filling any text.
      m_cViewPanel = new OracleUIVController(m_dpc, "Type");
      m_cViewPanel.Options = OracleUIVConOptions.NullValueOk;
      m_cViewPanel.Refreshing += new OracleUIVConRefreshEventHandler(OnViewPanelRefreshing);
      m_genControllers.Add(m_cViewPanel);

      // The CheckedChanged handlers commit the moment a button changes, and the shared Committed
      // handler clears CheckOption when ReadOnly becomes true.
      m_cViewReadOnly = new OracleUIVController(m_rbReadOnly, "ReadOnly");
      m_cViewReadOnly.Refreshing += new OracleUIVConRefreshEventHandler(OnViewReadOnlyRefreshing);
      m_cViewReadOnly.Committing += new OracleUIVConCommitEventHandler(OnViewReadOnlyCommitting);
      m_cViewReadOnly.Committed += new OracleUIVConCommitEventHandler(OnViewReadOnlyEditableCommitted);
      m_rbReadOnly.CheckedChanged += new System.EventHandler(this.OnViewReadOnlyCheckedChanged);
      m_genControllers.Add(m_cViewReadOnly);

      m_cViewEditable = new OracleUIVController(m_rbEditable, "ReadOnly");
      m_cViewEditable.Refreshing += new OracleUIVConRefreshEventHandler(OnViewEditableRefreshing);
      m_cViewEditable.Committing += new OracleUIVConCommitEventHandler(OnViewEditableCommitting);
      m_cViewEditable.Committed += new OracleUIVConCommitEventHandler(OnViewReadOnlyEditableCommitted);
      m_genControllers.Add(m_cViewEditable);
      m_rbEditable.CheckedChanged += new System.EventHandler(this.OnViewEditableCheckedChanged);

      // Each radio controller is registered as depending on the other, since both reflect the one
      // ReadOnly column.
      m_cViewEditable.DependsOn(m_cViewReadOnly);
      m_cViewReadOnly.DependsOn(m_cViewEditable);

      // The check-option box depends on both radio controllers and is disabled by
      // OnViewCheckOptionRefreshing while ReadOnly is true.
      m_cbcViewCheckOption = new OracleUIVConCheckBox(m_cCheckOption, "CheckOption");
      m_cbcViewCheckOption.Refreshing += new OracleUIVConRefreshEventHandler(OnViewCheckOptionRefreshing);
      m_cbcViewCheckOption.DependsOn(m_cViewReadOnly, m_cViewEditable);
      m_genControllers.Add(m_cbcViewCheckOption);

      // Relational view properties
      m_tbQueryText.ScrollBars = ScrollBars.Vertical;
      // The query text box on the XML panel; the other two QueryText boxes are bound the same way
      // below.
      m_tbcViewQuery = new OracleUIVConTextBox(m_tbQueryText, "QueryText");
      m_genControllers.Add(m_tbcViewQuery);

      m_tbQueryText2.ScrollBars = ScrollBars.Vertical;
      m_tbcViewQuery2 = new OracleUIVConTextBox(m_tbQueryText2, "QueryText");
      m_genControllers.Add(m_tbcViewQuery2);

      // XML view properties
      m_cbXmlSch.DropDownStyle = ComboBoxStyle.DropDown;
      // The XML schema box accepts typed text (DropDown style). A picked URL goes through the
      // controller's own commit, while typed text is cleaned by OnXmlSchCommitting, and
      // OnXmlSchCommitted blanks the root element when the schema is emptied.
      m_cbcXmlSchema = new OracleUIVConComboBox(m_cbXmlSch, "XmlSchema");
      m_cbcXmlSchema.Options = OracleUIVConOptions.None | OracleUIVConOptions.None |
        OracleUIVConOptions.None | OracleUIVConOptions.None;
      m_cbcXmlSchema.Populating += new OracleUIVConComboBoxPopulatingEventHandler(OnXmlSchPopulating);
      m_cbcXmlSchema.Refreshing += new OracleUIVConRefreshEventHandler(OnXmlSchRefreshing);
      m_cbcXmlSchema.Committing += new OracleUIVConCommitEventHandler(OnXmlSchCommitting);
      m_cbcXmlSchema.Committed += new OracleUIVConCommitEventHandler(OnXmlSchCommitted);
      m_genControllers.Add(m_cbcXmlSchema);

      // The root element depends on the schema controller and is disabled while XmlSchema is
      // empty.
      m_tbcXmlRootElm = new OracleUIVConTextBox(m_tbXmlRootElm, "XmlRootElm");
      m_tbcXmlRootElm.Refreshing += new OracleUIVConRefreshEventHandler(OnXmlRootElmRefreshing);
      m_tbcXmlRootElm.Committing += new OracleUIVConCommitEventHandler(OnXmlRootElmCommitting);
      m_tbcXmlRootElm.DependsOn(m_cbcXmlSchema);
      m_genControllers.Add(m_tbcXmlRootElm);

      // The XML panel and the object view panel each have an OID box bound to the same OID column.
      m_tbcXmlOID = new OracleUIVConTextBox(m_tbOID, "OID");
      m_genControllers.Add(m_tbcXmlOID);

      //  Object relational view properties.
      m_tbObjQueryText.ScrollBars = ScrollBars.Vertical;
      m_tbcObjQueryText = new OracleUIVConTextBox(m_tbObjQueryText, "QueryText");
      m_genControllers.Add(m_tbcObjQueryText);

      m_tbcObjOID = new OracleUIVConTextBox(m_tbObjOID, "OID");
      m_genControllers.Add(m_tbcObjOID);

      // The checkbox stores IsSubView; the super-view combo below depends on it and is disabled
      // while IsSubView is false.
      m_ccSuperView = new OracleUIVConCheckBox(m_cSuperView, "IsSubView");
      m_genControllers.Add(m_ccSuperView);

      m_cbSuperView.DropDownStyle = ComboBoxStyle.DropDown;
      m_cbcSuperView = new OracleUIVConComboBox(m_cbSuperView, "SuperViewName");
      m_cbcSuperView.Options = OracleUIVConOptions.None | OracleUIVConOptions.None |
        OracleUIVConOptions.None | OracleUIVConOptions.None;
      m_cbcSuperView.Populating += new OracleUIVConComboBoxPopulatingEventHandler(this.OnSuperViewPopulating);
      m_cbcSuperView.Refreshing += new OracleUIVConRefreshEventHandler(this.OnSuperViewRefreshing);
      m_cbcSuperView.DependsOn(m_ccSuperView);
      m_genControllers.Add(m_cbcSuperView);

      m_cbViewBaseType.DropDownStyle = ComboBoxStyle.DropDown;
      // Bound to two columns, so Value arrays in its handlers hold two entries: [0] the owner
      // (ViewTypeOwner) and [1] the type name (ViewTypeName).
      m_cbcViewBaseType = new OracleUIVConComboBox(m_cbViewBaseType, "ViewTypeOwner", "ViewTypeName");
      m_cbcViewBaseType.Options = OracleUIVConOptions.None | OracleUIVConOptions.None |
        OracleUIVConOptions.None | OracleUIVConOptions.None;
      m_cbcViewBaseType.Populating += new OracleUIVConComboBoxPopulatingEventHandler(this.OnBaseTypePopulating);
      m_cbcViewBaseType.Refreshing += new OracleUIVConRefreshEventHandler(this.OnBaseTypeRefreshing);
      m_cbcViewBaseType.Committing += new OracleUIVConCommitEventHandler(this.OnBaseTypeCommitting);
      m_genControllers.Add(m_cbcViewBaseType);

      // Depth-first walk with an explicit stack, starting at this view. Each control is recorded
      // once, because a Windows Forms control has only one parent.
      m_allControls = new ArrayList();
      Stack workStack = new Stack(new object[] { (this) });
      while (workStack.Count > 0)
      {
        Control control = (Control)workStack.Pop();
        m_allControls.Add(control);
        foreach (Control childControl in control.Controls)
        {
          workStack.Push(childControl);
        }
      }

      m_allControllers = new ArrayList();
      // Any control whose Tag holds a controller contributes it, so this list follows the control
      // tree rather than m_genControllers.
      foreach (Control control in m_allControls)
      {
        OracleUIVController controller = control.Tag as OracleUIVController;
        if (controller != null)
        {
          m_allControllers.Add(controller);
        }
      }

      m_suspendedControllers = new ArrayList();

      // Closing commits pending edits and can refuse the close. Activated sets the first focus and
      // then unsubscribes. After these, every field is refreshed from the row and connection data
      // is prefetched.
      this.VSGDocView.Closing += new EventHandler(this.OnClosing);
      this.VSGDocView.Activated += new EventHandler(this.OnActivated);

      // Populate all fields.
      this.RefreshAll();
      // DBPrefetch.
      this.PrefetchData();

      // Register controls that need tooltip support
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
    }
    #endregion Constructor(s) and Finalizer

    #region DesDocView Overrides
    /// <summary>
    /// Returns at once if the view is already disposed. When disposing, it unsubscribes the
    /// handlers added in the constructor, disposes each controller found in the tree and clears the
    /// lists. In both cases it then drops the references before calling the base.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (this.IsDisposed)
      {
        return;
      }

      if (disposing)
      {
        // Unhook event handlers and dispose of OracleUIVController instances to release pins on row changes.
        if (m_rbReadOnly != null)
        {
          // Removing with a new delegate works because delegates compare equal when their target
          // and method match.
          m_rbReadOnly.CheckedChanged -= new System.EventHandler(this.OnViewReadOnlyCheckedChanged);
        }
        if (m_rbEditable != null)
        {
          m_rbEditable.CheckedChanged -= new System.EventHandler(this.OnViewEditableCheckedChanged);
        }
        if (this.VSGDocView != null)
        {
          this.VSGDocView.Closing -= new EventHandler(this.OnClosing);
          this.VSGDocView.Activated -= new EventHandler(this.OnActivated);
        }
        if (this.m_allControllers != null)
        {
          // Disposing releases each controller that the constructor found through a Tag, not only
          // those in m_genControllers.
          foreach (OracleUIVController controller in this.m_allControllers)
          {
            if (controller != null)
            {
              controller.Dispose();
            }
          }
        }

        // Release extra array contents.
        ArrayList[] arrays = new ArrayList[] {
          m_allControls, m_allControllers, m_suspendedControllers, m_genControllers
        };
        // The lists are cleared before their fields are set to null below.
        for (int iArray = 0; iArray < arrays.Length; iArray += 1)
        {
          ArrayList array = arrays[iArray];
          if (array != null)
          {
            array.Clear();
          }
        }
      }

      m_uil = null;

      m_tbcViewName = null;
      m_cbcViewSchema = null;
      m_cViewType = null;
      m_cViewPanel = null;
      m_cViewReadOnly = null;
      m_cViewEditable = null;
      m_cbcViewCheckOption = null;
      m_tbcViewQuery = null;
      m_tbcViewQuery2 = null;
      m_cbcXmlSchema = null;
      m_tbcXmlRootElm = null;
      m_tbcXmlOID = null;

      m_allControls = null;
      m_allControllers = null;
      m_suspendedControllers = null;
      m_genControllers = null;

      base.Dispose(disposing);
    }
    #endregion DesDocView Overrides

    #region VS Event Handling
    /// <summary>
    /// Focus goes to the schema list when it is enabled, which happens for new views, and otherwise
    /// to the name box. The handler removes itself only after the focus call returns, so if Focus
    /// throws, the handler stays subscribed and tries again on the next activation.
    /// </summary>
    private void OnActivated(object sender, EventArgs e)
    {
      try
      {
        // We can set the generic focus here, because the base class will set focus to a more specific
        // location later.
        if (this.m_cbViewSchema.Enabled)
        {
          this.m_cbViewSchema.Focus();
        }
        else
        {
          this.m_tbViewName.Focus();
        }
        this.VSGDocView.Activated -= new System.EventHandler(this.OnActivated);
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        // Ignore inability to set focus.
      }
    }
    #endregion VS Event Handling

    #region View Event Handling
    #region View Event Handling - Controller Events
    #region OnViewSchemaPopulating
    /// <summary>
    /// Fills the schema list from the connection. Items are cleared first, the connection is
    /// opened, the wait cursor is shown while schemas are fetched, and the old cursor is restored
    /// in finally. Each schema is added with the raw name as first and third argument and its
    /// formatted identifier as display text.
    /// </summary>
    private void OnViewSchemaPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
    {
      OracleUIVConComboBox comboBox = args.OracleUIVConComboBox;
      comboBox.ClearItems();
      Cursor oldCursor = Cursor.Current;
      string[] schemas;
      try
      {
        // Open connection.
        m_uil.ConnCtx.UILConn.Open();
        Cursor.Current = Cursors.WaitCursor;

        OracleSVCDbg.WriteLine("Populating schemas");

        // Collect schemas.
        schemas = m_uil.ConnCtx.GetSchemasForDisplay();
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.Assert(false, "Exception while populating schemas.");
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          string.Format("OracleUIVViewDesDocData.OnViewSchemaPopulating for view designer: {0}",
          base.UILDocData.Caption),
          "Exception while refreshing schemas", 0, ex);
        // Returning here leaves the list empty, because it was cleared before the fetch.
        return;
      }
      finally
      {
        Cursor.Current = oldCursor;
      }

      string displaySchema;
      foreach (string schema in schemas)
      {
        displaySchema = OracleUIVHelper.FormatIdentifier(schema);
        comboBox.AddSortedItem(schema, displaySchema, schema);
      }
    }
    #endregion OnViewSchemaPopulating
    #region OnViewSchemaRefreshing
    private void OnViewSchemaRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConComboBoxRefreshEventArgs combArgs = (OracleUIVConComboBoxRefreshEventArgs)args;
      // Disables the list when the row's Create column is false. This happens before the early
      // return, so enablement is set even when an item is already selected.
      this.DisableIfEqual(sender, args, "Create", false);
      //  Do not refresh if an item is selected to prevent overriding the case of the selected item.
      if (combArgs.SelectedIndex >= 0)
      {
        return;
      }

      try
      {
        // When CanAddSchema allows it, the row's schema is added (with its formatted text) and
        // selected. Otherwise the first item is selected.
        string rowSchema = (string)args.Value[0];
        // Open connection.
        m_uil.ConnCtx.UILConn.Open();

        // Work through the view of this schema, since SCHEMAS won't return it.
        if (OracleUILHelper.CanAddSchema(m_uil.ConnCtx.UILConn.OmoConn.PreserveCase, rowSchema))
        {

          string displaySchema = OracleUIVHelper.FormatIdentifier(rowSchema);
          int index = combArgs.OracleUIVConComboBox.AddSortedItem(rowSchema, displaySchema, rowSchema);
          combArgs.SelectedIndex = index;
        }
        else
        {
          combArgs.SelectedIndex = 0;
        }
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.Assert(false, "Exception while refreshing schemas.");
        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          string.Format("OracleUIVViewDesDocData.OnViewSchemaRefreshing for view designer: {0}", base.UILDocData.Caption),
          "Exception while refreshing schemas", 0, ex);
      }
    }
    #endregion OnViewSchemaRefreshing
    #region OnViewSchemaCommitting
    /// <summary>
    /// Refuses a schema change if a designer for the same view name in the newly chosen schema is
    /// already open. The name comes from the row; the schema is the first element of the selected
    /// item's value array.
    /// </summary>
    private void OnViewSchemaCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      OracleUIVConComboBoxCommitEventArgs schArgs =
        (OracleUIVConComboBoxCommitEventArgs)args;
      // We only get the string value.
      object[] values = (object[])schArgs.OracleUIVConComboBox.ItemValues[schArgs.SelectedIndex];
      string errorMessage = string.Empty;

      string name = (string)m_uil.DataSet.Tables["General"].Rows[0]["Name"];
      // GetDocId takes the name, then the schema, then the object kind and connection id;
      // OnViewNameCommitting passes them in the same order.
      string docId = OracleUILDocDataBase.GetDocId(name, (string)values[0], "View",
        m_uilDocData.ConnCtx.UILConn.Id);
      // check out the doc id
      if (OracleUILHelper.IsDesignerOpen(docId, out errorMessage, m_uilDocData))
      {
        // Shows the message and vetoes the commit, so the row keeps its previous schema.
        ShowErrorDialog(errorMessage);
        args.CommitOk = false;
      }
    }
    #endregion OnViewSchemaCommitting

    #region OnViewNameRefreshing
    private void OnViewNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // Shares the identifier refresh with any other identifier field: the row value is formatted
      // and written as text.
      this.OnIdentifierRefreshing(sender, args);
    }
    #endregion OnViewNameRefreshing
    #region OnViewNameCommitting
    private void OnViewNameCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      // Keeps the value as it was before parsing, so it can be put back if the open-designer check
      // below fails.
      object saveNameObject = args.Value[0];
      // Parses the typed name into args.Value[0], or shows an error and sets CommitOk to false.
      this.OnIdentifierCommitting(sender, args, OracleRESStr.MsgErrorInvalidViewName);

      // check if the docid already exists
      string schema = (string)m_uil.DataSet.Tables["General"].Rows[0]["Schema"];
      // The doc id is built from the parsed name and the row's current schema, so a rename onto a
      // view already open in a designer is caught here.
      string docId = OracleUILDocDataBase.GetDocId(args.Value[0] as string, schema, "View",
        m_uilDocData.ConnCtx.UILConn.Id);
      string errorMessage = string.Empty;
      if (OracleUILHelper.IsDesignerOpen(docId, out errorMessage, m_uilDocData))
      {
        ShowErrorDialog(errorMessage);
        //we don't want to update the model
        args.CommitOk = false;
        //reset to old name
        args.Value[0] = saveNameObject;
      }
    }
    #endregion OnViewNameCommitting

    #region OnViewTypeRefreshing
    /// <summary>
    /// Maps the ViewType from the Type column to display text: Object, Relational and XML get fixed
    /// strings, and any other value shows the resource caption for unsupported.
    /// </summary>
    private void OnViewTypeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConTextBoxRefreshEventArgs tbArgs = (OracleUIVConTextBoxRefreshEventArgs)args;
      OracleUILViewDesDocData.ViewType viewType = (OracleUILViewDesDocData.ViewType)args.Value[0];
      switch (viewType)
      {
        case OracleUILViewDesDocData.ViewType.Object:
          {
            tbArgs.Text = "Object";
            break;
          }
        case OracleUILViewDesDocData.ViewType.Relational:
          {
            tbArgs.Text = "Relational";
            break;
          }
        case OracleUILViewDesDocData.ViewType.XML:
          {
            tbArgs.Text = "XML";
            break;
          }
        default:
          {
            tbArgs.Text = OracleSVCRes.GetString(OracleRESStr.CaptionUnsupported);
            break;
          }
      }
    }
    #endregion OnViewTypeRefreshing
    #region OnViewPanelRefreshing
    /// <summary>
    /// Picks the visible panel from Type. Relational and Object share m_dpRel and differ only in
    /// the inner container's active panel; XML uses m_dpXml. A null row or any other type leaves no
    /// active panel.
    /// </summary>
    private void OnViewPanelRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // Even if we are disabled by our dependencies we will be still be the active panel,
      // so set ourselves to be enabled.
      args.Enabled = true;

      // Stays null when there is no row, which clears the outer container's active panel.
      OracleUIVDynamicPanel panel = null;
      DataRow row = args.Row;
      if (row != null)
      {
        OracleUILViewDesDocData.ViewType viewType = (OracleUILViewDesDocData.ViewType)args.Value[0];
        switch (viewType)
        {
          case OracleUILViewDesDocData.ViewType.Relational:
            panel = this.m_dpRel;
            // The inner panel is switched even when the outer panel is already m_dpRel, so a
            // change between Relational and Object still takes effect.
            this.m_dpcObjRelViewContainer.ActivePanel = this.m_dpRelViewPropPanel;
            break;
          case OracleUILViewDesDocData.ViewType.Object:
            panel = this.m_dpRel;
            this.m_dpcObjRelViewContainer.ActivePanel = this.m_dpObjViewProp;
            break;
          case OracleUILViewDesDocData.ViewType.XML:
            panel = this.m_dpXml;
            break;
          default:
            panel = null;
            break;
        }
      }
      // The outer panel is assigned only when it changes.
      if (this.m_dpc.ActivePanel != panel)
      {
        this.m_dpc.ActivePanel = panel;
      }
    }
    #endregion OnViewPanelRefreshing
    #region OnViewReadOnlyRefreshing
    /// <summary>
    /// BeginNoNotify raises NoNotify while the row value is pushed into the button, so
    /// OnViewReadOnlyCheckedChanged skips its commit. The finally block restores the count even if
    /// the cast fails.
    /// </summary>
    private void OnViewReadOnlyRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // Beware: CheckedChanged fires when you change the Checked property!
      this.m_cViewReadOnly.BeginNoNotify();
      try
      {
        this.m_rbReadOnly.Checked = (bool)args.Value[0];
      }
      finally
      {
        this.m_cViewReadOnly.EndNoNotify();
      }
    }
    #endregion OnViewReadOnlyRefreshing
    #region OnViewReadOnlyCommitting
    /// <summary>
    /// Writes the button's Checked state straight into ReadOnly.
    /// </summary>
    private void OnViewReadOnlyCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      // Set ReadOnly value.
      args.Value[0] = this.m_rbReadOnly.Checked;
    }
    #endregion OnViewReadOnlyCommitting
    #region OnViewReadOnlyCheckedChanged
    /// <summary>
    /// Commits as soon as the user toggles the button instead of waiting for focus to move.
    /// Exceptions are logged and swallowed so they do not escape the WinForms event.
    /// </summary>
    private void OnViewReadOnlyCheckedChanged(object sender, System.EventArgs args)
    {
      try
      {
        // CheckedChanged fires even when you set Checked, so supress notifications
        // during Refresh.
        if (this.m_cViewReadOnly.NoNotify > 0)
        {
          // Skips the commit during a refresh, when NoNotify is above zero.
          return;
        }

        // Commit value to row.
        this.m_cViewReadOnly.Commit();
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.Assert(false);
        OracleSVCDbg.WriteLine(ex);
      }
    }
    #endregion OnViewReadOnlyCheckedChanged
    #region OnViewEditableRefreshing
    /// <summary>
    /// Editable is the inverse of ReadOnly: a row value of true unchecks this button, and false
    /// checks it.
    /// </summary>
    private void OnViewEditableRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // Beware: CheckedChanged fires when you change the Checked property!
      this.m_cViewEditable.BeginNoNotify();
      try
      {
        this.m_rbEditable.Checked = !(bool)args.Value[0];
      }
      finally
      {
        this.m_cViewEditable.EndNoNotify();
      }
    }
    #endregion OnViewEditableRefreshing
    #region OnViewEditableCommitting
    /// <summary>
    /// Stores the negation. For example, Editable checked gives ReadOnly false, and unchecked gives
    /// ReadOnly true.
    /// </summary>
    private void OnViewEditableCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      // Set ReadOnly value.
      args.Value[0] = !this.m_rbEditable.Checked;
    }
    #endregion OnViewEditableCommitting
    #region OnViewReadOnlyEditableCommitted
    /// <summary>
    /// Shared by both radio controllers. In both cases args.Value[0] is the new ReadOnly value,
    /// because each committing handler stores ReadOnly rather than its own button state.
    /// </summary>
    private void OnViewReadOnlyEditableCommitted(object sender, OracleUIVConCommitEventArgs args)
    {
      // Only do this if the value changed.
      if (!args.ValueChanged)
      {
        return;
      }

      // ReadOnly and WithCheckOption are mutually exclusive, so if the new value for ReadOnly
      // is true, we need to clear the check option. We need to do this after OK is pressed, 
      // not during CheckedChanged, to ensure OK and Cancel work as expected.
      if ((bool)args.Value[0] == true)
      {
        // Written straight to the row rather than through the check-option controller. The commit
        // has already stored ReadOnly true, which disables the checkbox on its next refresh.
        args.Row["CheckOption"] = false;
      }
    }
    #endregion OnViewReadOnlyEditableCommitted
    #region OnViewEditableCheckedChanged
    private void OnViewEditableCheckedChanged(object sender, System.EventArgs args)
    {
      try
      {
        // CheckedChanged fires even when you set Checked, so supress notifications
        // during Refresh.
        if (this.m_cViewEditable.NoNotify > 0)
        {
          return;
        }

        // Commit value to row.
        this.m_cViewEditable.Commit();
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.Assert(false);
        OracleSVCDbg.WriteLine(ex);
      }
    }
    #endregion OnViewEditableCheckedChanged

    #region OnViewCheckOptionRefreshing
    private void OnViewCheckOptionRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // The checkbox is disabled while ReadOnly is true, matching the clearing of CheckOption when
      // ReadOnly is committed.
      this.DisableIfEqual(sender, args, "ReadOnly", true);
    }
    #endregion OnViewCheckOptionRefreshing

    #region OnXmlSchPopulating
    /// <summary>
    /// Loads schema URLs into both the item list and the autocomplete list. The URLs are first
    /// collected into a local list inside the try block, so a failed fetch returns with both lists
    /// empty and the cursor restored.
    /// </summary>
    private void OnXmlSchPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
    {
      OracleUIVConComboBox comboBox = args.OracleUIVConComboBox;
      comboBox.ClearItems();
      comboBox.AutoCompleteImpl.Items.Clear();
      ArrayList schemaUrls;

      Cursor oldCursor = Cursor.Current;
      try
      {
        // Open connection.
        m_uil.ConnCtx.UILConn.Open();
        Cursor.Current = Cursors.WaitCursor;

        XMLSchemaCollection schemaColl = m_uil.ConnCtx.GetXMLSchemas();

        OracleSVCDbg.WriteLine("Populating xml schemas");
        schemaUrls = new ArrayList(schemaColl.Count);
        foreach (XMLSchema schema in schemaColl)
        {
          schemaUrls.Add(schema.URL);
        }
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.Assert(false, "Exception while fetching XML schemas.");
        OracleSVCDbg.WriteLine(ex);
        return;
      }
      finally
      {
        Cursor.Current = oldCursor;
      }

      foreach (string url in schemaUrls)
      {
        // Each URL serves as all three item arguments, and it is also added as an autocomplete
        // item.
        comboBox.AddSortedItem(url, url, url);
        comboBox.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(url, true, true));
      }
    }
    #endregion OnXmlSchPopulating
    #region OnXmlSchRefreshing
    /// <summary>Do custom refreshing to deal with the fact that this is a combo box holding
    /// close-ended strings.</summary>
    private void OnXmlSchRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConComboBoxRefreshEventArgs comboArgs = (OracleUIVConComboBoxRefreshEventArgs)args;
      // A picked item already shows its own text, so only free text needs writing.
      if (comboArgs.SelectedIndex != -1)
      {
        return;
      }
      ComboBox comboBox = comboArgs.ComboBox;
      string rowValue = (string)args.Value[0];
      // We only have to inject the non-picklist case.
      if ((rowValue == string.Empty) && !comboBox.Focused)
      {
        // Abbreviated version of the comboArgs.Text = ... path below, to simulate 
        // the close-ended empty string select.
        comboArgs.Text = string.Empty;
        // An empty row value shows empty text while the box is unfocused; with focus, the path
        // below also writes the empty value.
        return;
      }
      // The row value is written as it is, without identifier formatting, because URLs are stored
      // unquoted.
      comboArgs.Text = rowValue;
    }
    #endregion OnXmlSchRefreshing
    #region OnXmlSchCommitting
    /// <summary>Do custom committing to deal with the fact that this is a close-ended
    /// combo box.</summary>
    private void OnXmlSchCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      // Handles only typed text; a picked item is committed by the controller with the item's
      // value.
      OracleUIVConComboBoxCommitEventArgs comboArgs = (OracleUIVConComboBoxCommitEventArgs)args;
      if (comboArgs.SelectedIndex != -1)
      {
        return;
      }
      // Trimmed text loses one pair of surrounding quotes. For example, "abc.xsd" in quotes
      // becomes abc.xsd. The length check stops a single quote character from being treated as a
      // pair.
      string saveText = comboArgs.Text.Trim();
      // Strip off "" delimiters.
      if (saveText.StartsWith("\"") && saveText.EndsWith("\"") && (saveText.Length > 1))
      {
        saveText = saveText.Substring(1, saveText.Length - 2);
      }
      // Any quote left after stripping, such as ab"c or a lone ", shows the error with the
      // original text and vetoes the commit.
      if (saveText.IndexOf("\"") >= 0)
      {
        ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgInvalidXMLSchema), comboArgs.Text);
        args.CommitOk = false;
        return;
      }
      args.Value[0] = saveText;
    }
    #endregion OnXmlSchCommitting
    #region OnXmlSchCommitted
    /// <summary>We need to set the XmlRootElm to empty string if the control is empty.</summary>
    private void OnXmlSchCommitted(object sender, OracleUIVConCommitEventArgs args)
    {
      // Does nothing when the committed schema value did not change.
      if (!args.ValueChanged)
      {
        return;
      }
      OracleUIVConComboBoxCommitEventArgs comboArgs = (OracleUIVConComboBoxCommitEventArgs)args;
      string text = (string)args.Value[0];
      // Text empty, emulate a change from select the empty element before save.
      if (text == string.Empty)
      {
        // Blanks the root element in the same row as soon as the schema is emptied. The root
        // element box is also disabled for an empty schema, so this keeps the two columns
        // consistent.
        comboArgs.Row["XmlRootElm"] = string.Empty;
      }
    }
    #endregion OnXmlSchCommitted
    #region OnXmlRootElmRefreshing
    /// <summary>Custom enabling logic. We are disabled if the xml schema is blank. Disabling
    /// cause us to inject a blank string for row, so onus is on the XmlSchema committing code to reset
    /// the value to blank when appropriate.</summary>
    private void OnXmlRootElmRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // The root element is disabled when the XmlSchema column is an empty string; a null or
      // non-empty schema leaves it enabled.
      DisableIfEqual(sender, args, "XmlSchema", string.Empty);
    }
    #endregion OnXmlRootElmRefreshing
    #region OnXmlRootElmCommitting
    /// <summary>We have to strip off the ["] delimiters if XmlRootElm is a subset of
    /// SchemaURL. We'll end up with [<root_element>] only in that case.</summary>
    private void OnXmlRootElmCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      // Trimmed text loses one pair of surrounding quotes. For example, "root" in quotes becomes
      // root. Text that still holds a quote shows the error and vetoes the commit.
      OracleUIVConTextBoxCommitEventArgs tbArgs = (OracleUIVConTextBoxCommitEventArgs)args;
      string saveText = tbArgs.Text.Trim();
      // Strip off "" delimiters.
      if (saveText.StartsWith("\"") && saveText.EndsWith("\"") && (saveText.Length > 1))
      {
        saveText = saveText.Substring(1, saveText.Length - 2);
      }
      if (saveText.IndexOf("\"") >= 0)
      {
        ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgInvalidXMLRootElm), tbArgs.Text);
        args.CommitOk = false;
        return;
      }
      args.Value[0] = saveText;
    }
    #endregion OnXmlRootElmCommitting
    #endregion View Event Handling - Controller Events
    #region View Event Handling - Implementations
    /// <summary>
    /// Sets Enabled to false when the row column equals the given value, and never sets it to true,
    /// so otherwise the enablement the args came with stands. Reference equality is tested first,
    /// then Equals, so boxed values match by value: a boxed false in Create equals false and
    /// disables the control.
    /// </summary>
    private void DisableIfEqual(object sender, OracleUIVConRefreshEventArgs args,
      string colName, object value)
    {
      object o = args.Row[colName];
      if ((o == value) || o.Equals(value))
      {
        args.Enabled = false;
      }
    }

    /// <summary>
    /// Looks up the resource message, then uses the string overload.
    /// </summary>
    private void OnIdentifierCommitting(object sender, OracleUIVConCommitEventArgs args,
      OracleRESStr resStr)
    {
      OnIdentifierCommitting(sender, args, OracleSVCRes.GetString(resStr));
    }

    /// <summary>
    /// Parses typed text as an identifier, first as written and then wrapped in double quotes; an
    /// exception from either attempt just leaves parsedName null. Empty or unparseable text logs
    /// the failure, shows the message with the typed text and vetoes the commit.
    /// </summary>
    private void OnIdentifierCommitting(object sender, OracleUIVConCommitEventArgs args,
      string errorMessage)
    {
      OracleUIVController controller = (OracleUIVController)sender;
      Control c = controller.Control;
      //  do not commit if a selection is made in the combo since OnXXXCommitting will be called
      // by the COMBO SelectedIndexChanged event.
      if (c is ComboBox && ((ComboBox)c).SelectedIndex != -1)
      {
        // A selected combo item skips parsing, so only free text is checked.
        return;
      }
      string saveText = c.Text;
      saveText = saveText.Trim();
      string parsedName = null;
      // first, parse straight.
      if (saveText != String.Empty)
      {
        try
        {
          // Unquoted parse first; the quoted retry below runs only if this yields no name.
          OracleUIVHelper.ParseIdentifier(saveText, out parsedName);
        }
        catch (System.Exception)
        {
        }
        // Parse quoted.
        if (parsedName == null)
        {
          try
          {
            // Retry with the whole text in quotes. For example, text the plain parse rejects can
            // still be accepted as one quoted identifier.
            OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", saveText), out parsedName);
          }
          catch (System.Exception)
          {
          }
        }
      }
      // Not parsed, bail.
      if (parsedName == null)
      {
        // Log failure
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVViewDesDocView.OnIdentifierCommitting",
          string.Format(string.Format("Error:: {0}", errorMessage), controller.Control.Text), 0, null);

        // Shown with the control's untrimmed text.
        ShowErrorDialog(errorMessage, controller.Control.Text);
        args.CommitOk = false;
        return;
      }
      // Set value.
      args.Value[0] = parsedName;
    }

    /// <summary>
    /// Writes the row value as a formatted identifier. A combo with a selected item is left alone;
    /// for a combo showing free text the selection is cleared before the text is set; a text box
    /// simply gets the text.
    /// </summary>
    private void OnIdentifierRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OracleUIVController controller = (OracleUIVController)sender;
      // No row value means nothing to show.
      if (args.Value == null)
      {
        return;
      }
      OracleUIVConComboBoxRefreshEventArgs comboArgs = args as OracleUIVConComboBoxRefreshEventArgs;
      OracleUIVConTextBoxRefreshEventArgs tbArgs = args as OracleUIVConTextBoxRefreshEventArgs;
      if ((comboArgs != null) && (comboArgs.SelectedIndex >= 0))
      {
        return;
      }
      string itemValue = (string)args.Value[0];
      string text = OracleUIVHelper.FormatIdentifier(itemValue);
      if (comboArgs != null)
      {
        comboArgs.SelectedIndex = -1;
        comboArgs.Text = text;
        return;
      }
      if (tbArgs != null)
      {
        tbArgs.Text = text;
        return;
      }
    }

    #endregion View Event Handling - Implementations
    #endregion View Event Handling

    #region DocData Event Handling
    #region DocData Event Handling - Helper Methods
    /// <summary>Helper method. Returns a bool to indicate if each regsitered controller could be committed.</summary>
    private bool CommitCurrentEdit()
    {
      // Commits every controller in edit mode in tree order and stops at the first failed commit,
      // so the controllers after it keep their pending edits.
      foreach (OracleUIVController controller in this.m_allControllers)
      {
        if (controller.IsEditing)
        {
          if (!controller.Commit())
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Only the first call of a nested sequence does any work. For example, two calls take the
    /// count from 0 to 2, and only the first unhooks controllers. Layout stays suspended until the
    /// matching ResumeBindings.
    /// </summary>
    private void SuspendBindings()
    {
      m_suspendBindings += 1;
      if (m_suspendBindings > 1)
      {
        return;
      }
      this.SuspendLayout();
      // Recorded afresh each time so that only controllers hooked at this moment are rehooked
      // later.
      m_suspendedControllers.Clear();
      foreach (OracleUIVController controller in m_allControllers)
      {
        if (controller.IsHooked)
        {
          m_suspendedControllers.Add(controller);
          controller.Unhook();
        }
      }
    }

    /// <summary>
    /// Only the call that returns the count to 0 rehooks the recorded controllers, reloads every
    /// field with RefreshAll and resumes layout, pairing with SuspendLayout in SuspendBindings.
    /// </summary>
    private void ResumeBindings()
    {
      m_suspendBindings -= 1;
      if (m_suspendBindings > 0)
      {
        return;
      }

      foreach (OracleUIVController controller in m_suspendedControllers)
      {
        controller.Hook();
      }
      // Refreshing after rehooking shows the document data's state after the refresh or save.
      this.RefreshAll();
      this.ResumeLayout(true);
    }
    #endregion DocData Event Handling - Helper Methods
    #region DocData Event Handling - Implementations
    protected override void OnDocDataRefreshing(object sender, OracleUILDocDataRefreshEventArgs args)
    {
      // Bindings are suspended before the base handler runs, so controllers do not react while the
      // document data reloads; OnDocDataRefreshed resumes them.
      this.SuspendBindings();
      base.OnDocDataRefreshing(sender, args);
    }
    protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
    {
      this.ResumeBindings();
      base.OnDocDataRefreshed(sender, args);
    }
    /// <summary>
    /// Respects an earlier cancel. Otherwise pending edits are committed first, and a failed commit
    /// cancels the save before the base handler runs.
    /// </summary>
    protected override void OnDocDataQuerySave(object sender, OracleUILDocDataSaveEventArgs args)
    {
      if (args.Cancel)
      {
        return;
      }
      if (!this.CommitCurrentEdit())
      {
        args.Cancel = true;
        return;
      }
      base.OnDocDataQuerySave(sender, args);
    }
    protected override void OnDocDataSaving(object sender, OracleUILDocDataSaveEventArgs args)
    {
      // The bindings stay suspended while the save runs; OnDocDataSaved resumes and refreshes
      // them.
      this.SuspendBindings();
      base.OnDocDataSaving(sender, args);
    }
    protected override void OnDocDataSaved(object sender, OracleUILDocDataSaveEventArgs args)
    {
      this.ResumeBindings();
      base.OnDocDataSaved(sender, args);
    }
    #endregion DocData Event Handling - Implementations
    #endregion DocData Event Handling

    #region Misc Event Handling
    /// <summary>
    /// Commits pending edits before the document closes.
    /// </summary>
    private void OnClosing(object sender, EventArgs e)
    {
      //  Raise a intentional exception if unable to commit. This tells VS not to close.
      if (!this.CommitCurrentEdit())
      {
        // Throwing here is how the handler refuses the close; the exception type marks it as a
        // user cancel.
        throw new OracleIntEx(OracleIntExType.UserCancel);
      }
    }
    #endregion Misc Event Handling

    #region Operations
    /// <summary>
    /// Opens the connection, records the database version and fetches the display schemas ahead of
    /// use, discarding the result. Errors are logged and ignored, and the cursor is restored in
    /// finally.
    /// </summary>
    private void PrefetchData()
    {
      Cursor oldCursor = Cursor.Current;
      try
      {
        // Open connection.
        m_uil.ConnCtx.UILConn.Open();
        Cursor.Current = Cursors.WaitCursor;
        UpdateDatabaseVersion();
        // Collect schemas.
        m_uil.ConnCtx.GetSchemasForDisplay();
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.Assert(false, "Exception while prefetching data.");
        OracleSVCDbg.WriteLine(ex);
        return;
      }
      finally
      {
        Cursor.Current = oldCursor;
      }
    }
    private void UpdateDatabaseVersion()
    {
      //Update the db version
      if ((m_uil.ConnCtx.UILConn.State & OracleUILConnState.Opened) != 0)
      {
        // Read only when the Opened flag is set in the connection state, so a closed connection
        // keeps the previous value.
        m_databaseVersion = m_uil.ConnCtx.UILConn.OmoConn.DBVersion;
      }
    }
    /// <summary>
    /// Binds every constructor-created controller to the first General row, or to null when the
    /// table is empty, before refreshing any of them. Refresh then runs in creation order.
    /// </summary>
    private void RefreshAll()
    {
      DataTable table = m_uil.DataSet.Tables["General"];
      DataRow row;
      if (table.Rows.Count == 0)
      {
        row = null;
      }
      else
      {
        row = table.Rows[0];
      }
      foreach (OracleUIVController controller in m_genControllers)
      {
        controller.Row = row;
      }
      foreach (OracleUIVController controller in m_genControllers)
      {
        controller.Refresh();
      }
    }
    #endregion Operations


    #region Object Relational View Commit Refresh Events
    #region OnSuperViewPopulating
    /// <summary>
    /// Lists only views whose Type is ObjectType. Each value is the owner and name formatted
    /// against the connection's default schema. The first argument to AddSortedItem starts with 0
    /// for default-schema views and 1 for others, then the owner with spaces replaced by
    /// underscores, then the name.
    /// </summary>
    private void OnSuperViewPopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
    {
      OracleUIVConComboBox comboBox = args.OracleUIVConComboBox;
      comboBox.ClearItems();
      comboBox.AutoCompleteImpl.Items.Clear();
      Cursor oldCursor = Cursor.Current;
      try
      {
        // Open connection.
        m_uil.ConnCtx.UILConn.Open();
        Cursor.Current = Cursors.WaitCursor;

        ViewCollection viewColl = m_uil.ConnCtx.GetViews(true);
        OracleSVCDbg.WriteLine("Populating Object Views");
        string dfltSchemaName = m_uil.ConnCtx.UILConn.DefaultSchemaName;
        foreach (ViewBase view in viewColl)
        {
          //  Object views only.
          if (view.Type == Oracle.Management.Omo.Type.ObjectType)
          {
            // For example, with default schema APP, view APP.V1 gives "0 APP V1" as the first
            // argument and view OTHER.V2 gives "1 OTHER V2".
            string value = OracleUIVHelper.FormatIdentifier(view.OwnerSchemaName, view.Name, null,
              null, dfltSchemaName);
            int order = view.OwnerSchemaName == dfltSchemaName ? 0 : 1;
            string displayText = string.Format("{0} {1} {2}", order, view.OwnerSchemaName.Replace(' ', '_'), view.Name);
            if (args.OracleUIVConComboBox.AutoCompleteImpl != null)
            {
              // The autocomplete item's second flag is false when either the owner or the view
              // name needs quotes.
              bool quotedName = (OracleUIVHelper.IdentifierNeedsQuotes(view.OwnerSchemaName) || OracleUIVHelper.IdentifierNeedsQuotes(view.Name));
              args.OracleUIVConComboBox.AutoCompleteImpl.Items.Add(new OracleUIVAutoCompleteItem(value, !quotedName, true));
            }
            comboBox.AddSortedItem(displayText, value, value);
          }
        }
      }
      catch (System.Exception ex)
      {
        OracleSVCDbg.Assert(false, "Exception while fetching XML schemas.");
        OracleSVCDbg.WriteLine(ex);
        return;
      }
      finally
      {
        Cursor.Current = oldCursor;
      }
    }
    #endregion OnSuperViewPopulating
    /// <summary>
    /// Disabled while IsSubView is false. After that it handles free text the same way as
    /// OnXmlSchRefreshing, writing the row value unformatted.
    /// </summary>
    private void OnSuperViewRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      // ComboBox s is enabled iff chekcbox s is ticked.
      this.DisableIfEqual(sender, args, "IsSubView", false);

      OracleUIVConComboBoxRefreshEventArgs comboArgs = (OracleUIVConComboBoxRefreshEventArgs)args;
      if (comboArgs.SelectedIndex != -1)
      {
        return;
      }
      ComboBox comboBox = comboArgs.ComboBox;
      string rowValue = (string)args.Value[0];
      // We only have to inject the non-picklist case.
      if ((rowValue == string.Empty) && !comboBox.Focused)
      {
        // Abbreviated version of the comboArgs.Text = ... path below, to simulate 
        // the close-ended empty string select.
        comboArgs.Text = string.Empty;
        return;
      }
      comboArgs.Text = rowValue;
    }
    /// <summary>
    /// Value[0] is the owner and Value[1] the type name. A selected item or a blank type name
    /// leaves the text untouched; otherwise the pair is formatted relative to the connection's
    /// default schema.
    /// </summary>
    private void OnBaseTypeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
    {
      OracleUIVConComboBoxRefreshEventArgs comboArgs = (OracleUIVConComboBoxRefreshEventArgs)args;
      if (comboArgs.SelectedIndex != -1)
      {
        return;
      }
      //  Format identifier to display.
      if (((string)args.Value[1]).Trim().Length != 0)
      {
        comboArgs.Text = OracleUIVHelper.FormatIdentifier((string)args.Value[0],
          (string)args.Value[1], null, null, this.m_uil.ConnCtx.UILConn.DefaultSchemaName);
      }
    }

    /// <summary>
    /// Handles only typed text. Empty text stores the owner schema with an empty type name. Other
    /// text is parsed as owner and type name, first as written and then quoted, and a missing owner
    /// falls back to the owner schema. Text that cannot be parsed shows an error and vetoes the
    /// commit.
    /// </summary>
    private void OnBaseTypeCommitting(object sender, OracleUIVConCommitEventArgs args)
    {
      OracleUIVConComboBoxCommitEventArgs comboArgs =
        (OracleUIVConComboBoxCommitEventArgs)args;
      if (comboArgs.SelectedIndex != -1)
      {
        return;
      }
      string saveText = comboArgs.Text.Trim();
      object[] value = null;
      if (saveText == string.Empty)
      {
        // An empty box still commits, clearing the type name while keeping an owner.
        value = new object[] { m_uil.ConnCtx.OwnerSchemaName, string.Empty };
      }
      else
      {
        string dfltSchemaName = m_uil.ConnCtx.OwnerSchemaName;
        string ownerName;
        string typeName = null;
        ownerName = null;
        // first, parse straight.
        try
        {
          // Each failed attempt resets both outputs to null, so the checks below see only a
          // complete parse.
          OracleUIVHelper.ParseIdentifier(saveText, out ownerName, out typeName);
        }
        catch (System.Exception)
        {
          typeName = null;
          ownerName = null;
        }
        // Parse quoted.
        if (typeName == null)
        {
          try
          {
            OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", saveText), out ownerName, out typeName);
          }
          catch (System.Exception)
          {
            typeName = null;
            ownerName = null;
          }
        }
        if (typeName != null)
        {
          if (ownerName == null)
          {
            // For example, a bare type name T is stored as the owner schema with T.
            ownerName = dfltSchemaName;
          }
          UpdateDatabaseVersion();
          value = new object[] { ownerName, typeName };
        }
      }
      if (value == null)
      {
        if (saveText != String.Empty)
        {
          ShowErrorDialog(OracleSVCRes.GetString(OracleRESStr.MsgInvalidTypeTdes),
            saveText);
        }
        args.CommitOk = false;
        return;
      }

      // Replaces the whole two-element value, writing both bound columns.
      args.Value = value;
    }

    /// <summary>
    /// Shows the wait cursor, clears both lists, refreshes the database version and hands the combo
    /// and connection context to PopulateObjectTypesInCombo, then restores the cursor.
    /// </summary>
    private void OnBaseTypePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
    {
      Cursor oldCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      OracleUIVConComboBox comboBox = args.OracleUIVConComboBox;
      comboBox.ClearItems();
      comboBox.AutoCompleteImpl.Items.Clear();
      this.UpdateDatabaseVersion();
      OracleUILHelper.PopulateObjectTypesInCombo(comboBox, m_uilDocData.ConnCtx);
      Cursor.Current = oldCursor;

    }
    #endregion
  }
}
