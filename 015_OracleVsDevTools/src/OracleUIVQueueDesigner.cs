/*
 * Hosts the design view for a database queue: a top area with schema, queue name and queue type, a
 * payload group that switches between a fixed list of simple types and a free-text or queried
 * complex type, and a tab control whose pages come from the paired document data object. Each
 * input is wrapped in a controller bound to the first row of the "General" table. Refreshing
 * handlers decide enablement and displayed text, and committing handlers parse and validate edited
 * text back into column values. Document refresh and save events unhook the controllers and later
 * rehook them through a nesting counter. Pending edits in controllers and grids are committed
 * before a save or a close goes ahead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.Text;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.Win32;
using MSDDM=Microsoft.VisualStudio.Data.Framework;
using MSDD=Microsoft.VisualStudio.Data;
using MSDataTools=Microsoft.VisualStudio.Data.Tools;
using MSDT=Microsoft.VisualStudio.Data.Tools.Design;
using MSDA=Microsoft.Data.Entity.Design;

using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;
using System.Data.Common;
using System.Security;
using EnvDTE80;
using EnvDTE;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Designer view for a queue.
    /// </summary>
    public class OracleUIVQueueDesigner : OracleUIVDesDocViewBase
    {
        /// <summary>
        /// Typed document data used by the handlers for the DataSet tables and tab pages; set to
        /// null in Dispose.
        /// </summary>
        private OracleUILQueueDesigner m_uilQueueDesigner;
        /// <summary>
        /// Every control in the view's tree except DataGridView instances, gathered once in the
        /// constructor and searched for controllers through each control's Tag.
        /// </summary>
        ArrayList m_allControls;
        /// <summary>
        /// Controllers found in the Tag of any control in m_allControls, including controls on the
        /// tab pages; SuspendBindings, CommitCurrentEdit and Dispose walk this list.
        /// </summary>
        ArrayList m_allControllers;
        /// <summary>
        /// Controllers that were hooked when the outermost SuspendBindings ran; ResumeBindings
        /// rehooks exactly these and no others.
        /// </summary>
        ArrayList m_suspendedControllers;
        /// <summary>
        /// Nesting depth of SuspendBindings calls; only the step from 0 to 1 unhooks, and only the
        /// return to 0 rehooks.
        /// </summary>
        int m_suspendBindings;
        /// <summary>
        /// Controllers created in InitializeControllers for the top fields and the payload fields;
        /// RefreshAll binds each of them to the first "General" row.
        /// </summary>
        ArrayList m_genControllers;
        /// <summary>
        /// DataGridView controls found in the tree, kept apart for the change tracker, the tooltip
        /// helper and the grid commit in CommitCurrentEdit.
        /// </summary>
        ArrayList m_dataGridViewControls;

        private System.Windows.Forms.Panel m_topPanel;
        private System.Windows.Forms.Label m_schemaNameLabel;
        private System.Windows.Forms.ComboBox m_schemaNameComboBox;
        private OracleUIVConComboBox m_schemaNameController;
        private System.Windows.Forms.Label m_queueNameLabel;
        private System.Windows.Forms.TextBox m_queueNameTextBox;
        private OracleUIVConTextBox m_queueNameController;
        private System.Windows.Forms.Label m_queueTypeLabel;
        private System.Windows.Forms.ComboBox m_queueTypeComboBox;
        private OracleUIVConComboBox m_queueTypeConComboBox;
        private System.Windows.Forms.GroupBox m_payloadTypeGroupBox;
        private System.Windows.Forms.RadioButton m_simplePayloadTypeRadioButton;
        private OracleUIVConRadioButton m_simplePayloadTypeConRadioButton;
        private System.Windows.Forms.ComboBox m_simplePayloadTypeComboBox;
        private OracleUIVConComboBox m_simplePayloadTypeConComboBox;
        private System.Windows.Forms.RadioButton m_complexPayloadTypeRadioButton;
        private OracleUIVConRadioButton m_complexPayloadTypeConRadioButton;
        private System.Windows.Forms.ComboBox m_complexPayloadTypeComboBox;
        private OracleUIVConComboBox m_complexPayloadTypeConComboBox;
        private System.Windows.Forms.Panel m_bottomPanel;
        private OracleUIVTabControlBase m_mainTabControl;
        private OracleUIVController m_mainTabController;
        /// <summary>
        /// Lookup handed to OracleUIVHelper.PopulateComboBoxItems when the queue type combo is
        /// filled.
        /// </summary>
        private Hashtable m_queueTypeIndexHash;
        private Hashtable m_simplePayloadTypeIndexHash;
        private ToolTip m_toolTip;

        /// <summary>
        /// Positive while CommitCurrentEdit runs, so OnMainTabRefreshing skips repainting the
        /// selected tab in the middle of a commit.
        /// </summary>
        int noRefreshWhileCommiting = 0;

        /// <summary>
        /// The populate and refresh handlers index this array by the integer value of QType, so its
        /// order must match those enum values.
        /// </summary>
        private string[] m_queueTypeDisplayStrings = 
        { 
            OracleSVCRes.GetString(OracleRESStr.CaptionNormalQueue), 
            OracleSVCRes.GetString(OracleRESStr.CaptionExceptionQueue) 
        };
        
        /// <summary>
        /// Indexed by the integer value of QueuePayloadType, so each position must line up with
        /// that enum; only the entries whose enum values appear in m_simplePayloadTypesEnums are
        /// added as combo items.
        /// </summary>
        private string[] m_simplePayloadTypeDisplayStrings =
        { 
            "XML", 
            "Raw", 
            "Variant" 
        };

        /// <summary>
        /// Values added to the queue type combo; each one doubles as an index into
        /// m_queueTypeDisplayStrings.
        /// </summary>
        private int[] m_queueTypesEnums =
        {
            (int)QType.Normal,
            (int)QType.Exception
        };

        /// <summary>
        /// Values offered in the simple payload combo; each one doubles as an index into
        /// m_simplePayloadTypeDisplayStrings.
        /// </summary>
        private int[] m_simplePayloadTypesEnums =
        {
            (int)QueuePayloadType.XML,
            (int)QueuePayloadType.RAW
        };

        /// <summary>
        /// Chains to the main constructor with no document data.
        /// </summary>
        public OracleUIVQueueDesigner() : this(null) { }

        /// <summary>
        /// Create a new designer.
        /// </summary>
        public OracleUIVQueueDesigner(OracleUILQueueDesigner uil) : base(uil)
        {
            m_uilQueueDesigner = uil;

            // Both lookups must exist before InitializeComponent runs, because it passes them to
            // PopulateComboBoxItems.
            m_queueTypeIndexHash = 
                new Hashtable(m_queueTypeDisplayStrings.Length);
            m_simplePayloadTypeIndexHash = 
                new Hashtable(m_simplePayloadTypeDisplayStrings.Length);

            // Layout stays suspended through control creation, controller setup and the first
            // refresh, and resumes at the end of the constructor.
            this.SuspendLayout();
            // InitializeComponent creates the controls that the controllers wrap, so
            // InitializeControllers must follow it; RefreshAll then binds and displays the first
            // "General" row.
            InitializeComponent();
            InitializeControllers();
            RefreshAll();
            // ToolTip delays are in milliseconds: a tip stays up 5 s, appears after 1 s, and
            // reappears 0.5 s after moving to another control.
            m_toolTip = new ToolTip();
            m_toolTip.AutoPopDelay = 5000;
            m_toolTip.InitialDelay = 1000;
            m_toolTip.ReshowDelay = 500;

            // Collect all controls in the view
            m_allControls = new ArrayList();
            m_dataGridViewControls = new ArrayList();
            // Depth-first walk from this view using an explicit stack; the children of a grid are
            // still pushed, so controls nested inside a grid end up in m_allControls.
            Stack controlStack = new Stack(new object[]{this});
            while (controlStack.Count > 0)
            {
                Control c = (Control)controlStack.Pop();
                // Grids go only into m_dataGridViewControls and never into m_allControls.
                if(!(c is DataGridView))
                    m_allControls.Add(c);
                else
                    m_dataGridViewControls.Add(c);
                foreach (Control child in c.Controls)
                    controlStack.Push(child);
            }

            // Collect all controllers in the view
            m_allControllers = new ArrayList();
            foreach (Control c in m_allControls)
            {
                // A controller is recognised by being stored in a control's Tag; controls without
                // one are skipped.
                OracleUIVController con = c.Tag as OracleUIVController;
                if (con == null)
                    continue;

                m_allControllers.Add(con);
            }

            m_suspendedControllers = new ArrayList();
            // Both subscriptions are removed again in Dispose; OnActivated also removes itself
            // after its first successful run.
            VSGDocView.Closing += new EventHandler(OnClosing);
            VSGDocView.Activated += new EventHandler(OnActivated);
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, m_dataGridViewControls);

            this.ResumeLayout();
        }

        /// <summary>
        /// Builds and positions the controls: three labelled inputs in m_topPanel, the two
        /// radio/combo pairs in m_payloadTypeGroupBox, and the tab control in m_bottomPanel, whose
        /// pages come from UILTabPages and are each added and then asked to InitializeControls. The
        /// queue type and simple payload combos are filled through PopulateComboBoxItems. At the
        /// start Simple is checked, the simple combo is at index 0 and the complex combo is
        /// disabled, which is the same state OnPayloadTypeSimpleRadioButton_CheckedChanged sets for
        /// Simple. The literal captions are replaced by InitializeFromResource before layout
        /// resumes.
        /// </summary>
        private void InitializeComponent()
        {
            // General Tab
            m_topPanel = new System.Windows.Forms.Panel();

            this.m_schemaNameLabel = new System.Windows.Forms.Label();
            this.m_schemaNameComboBox = new System.Windows.Forms.ComboBox();

            this.m_queueNameLabel = new System.Windows.Forms.Label();
            this.m_queueNameTextBox = new System.Windows.Forms.TextBox();

            this.m_queueTypeLabel = new System.Windows.Forms.Label();
            this.m_queueTypeComboBox = new System.Windows.Forms.ComboBox();

            this.m_payloadTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.m_simplePayloadTypeRadioButton = new System.Windows.Forms.RadioButton();
            this.m_simplePayloadTypeComboBox = new System.Windows.Forms.ComboBox();
            this.m_complexPayloadTypeRadioButton = new System.Windows.Forms.RadioButton();
            this.m_complexPayloadTypeComboBox = new System.Windows.Forms.ComboBox();


            m_bottomPanel = new System.Windows.Forms.Panel();
            m_mainTabControl = new OracleUIVTabControlBase(this);

            m_pContent.SuspendLayout();
            m_topPanel.SuspendLayout();
            m_payloadTypeGroupBox.SuspendLayout();
            m_bottomPanel.SuspendLayout();
            m_mainTabControl.SuspendLayout();
            foreach (OracleUILTabPageBase tab in ((OracleUILQueueDesigner)UILDocData).UILTabPages)
            {
                tab.UIVTabPage.SuspendLayout();
            }

            // schema name
            m_schemaNameLabel.AutoSize = true;
            m_schemaNameLabel.Location = new System.Drawing.Point(15, 5);
            m_schemaNameLabel.Name = "m_schemaNameLabel";
            m_schemaNameLabel.Size = new System.Drawing.Size(79, 17);
            m_schemaNameLabel.Text = "&Schema name:";
            m_schemaNameLabel.TabIndex = 1;
            m_schemaNameLabel.TextAlign = ContentAlignment.MiddleLeft;

            m_schemaNameComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_schemaNameComboBox.Location = new System.Drawing.Point(170, 5);
            m_schemaNameComboBox.Name = "m_schemaNameComboBox";
            m_schemaNameComboBox.Size = new System.Drawing.Size(250, 20);
            m_schemaNameComboBox.TabIndex = 2;
            
            // queue name
            m_queueNameLabel.AutoSize = true;
            m_queueNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_queueNameLabel.Location = new System.Drawing.Point(15, 30);
            m_queueNameLabel.Name = "m_queueTableNameLabel";
            m_queueNameLabel.Size = new System.Drawing.Size(87, 17);
            m_queueNameLabel.Text = "&Queue name:";
            m_queueNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            m_queueNameLabel.TabIndex = 3;

            m_queueNameTextBox.Location = new System.Drawing.Point(170, 30);
            m_queueNameTextBox.MaxLength = 30;
            m_queueNameTextBox.Name = "m_queueNameTextBox";
            m_queueNameTextBox.Size = new System.Drawing.Size(250, 20);
            m_queueNameTextBox.Text = String.Empty;
            m_queueNameTextBox.TabIndex = 4;

            // queue type
            m_queueTypeLabel.AutoSize = true;
            m_queueTypeLabel.Location = new System.Drawing.Point(15, 55);
            m_queueTypeLabel.Name = "m_queueTypeLabel";
            m_queueTypeLabel.Size = new System.Drawing.Size(79, 17);
            m_queueTypeLabel.Text = "Queue &type:";
            m_queueTypeLabel.TextAlign = ContentAlignment.MiddleLeft;
            m_queueTypeLabel.TabIndex = 5;

            m_queueTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_queueTypeComboBox.Location = new System.Drawing.Point(170, 55);
            m_queueTypeComboBox.Name = "m_queueTypeComboBox";
            m_queueTypeComboBox.Size = new System.Drawing.Size(250, 20);
            OracleUIVHelper.PopulateComboBoxItems(m_queueTypeComboBox, 
                m_queueTypesEnums, m_queueTypeDisplayStrings, m_queueTypeIndexHash);
            m_queueTypeComboBox.TabIndex = 6;

            m_topPanel.Controls.Add(m_schemaNameLabel);
            m_topPanel.Controls.Add(m_schemaNameComboBox);
            m_topPanel.Controls.Add(m_queueNameLabel);
            m_topPanel.Controls.Add(m_queueNameTextBox);
            m_topPanel.Controls.Add(m_queueTypeLabel);
            m_topPanel.Controls.Add(m_queueTypeComboBox);

            m_topPanel.Location = new System.Drawing.Point(5, 5);
            m_topPanel.Size = new System.Drawing.Size(440, 80);
            m_topPanel.Name = "m_topPanel";

            m_simplePayloadTypeRadioButton.Location = new System.Drawing.Point(12, 15);
            m_simplePayloadTypeRadioButton.Name = "m_payloadTypeSimpleRadioButton";
            m_simplePayloadTypeRadioButton.Text = "Simple";
            m_simplePayloadTypeRadioButton.Checked = true;
            m_simplePayloadTypeRadioButton.CheckedChanged += 
                new EventHandler(OnPayloadTypeSimpleRadioButton_CheckedChanged);
            m_simplePayloadTypeRadioButton.TabIndex = 7;

            m_simplePayloadTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_simplePayloadTypeComboBox.Location = new System.Drawing.Point(166, 15);
            m_simplePayloadTypeComboBox.Name = "m_payloadTypeSimpleComboBox";
            m_simplePayloadTypeComboBox.Size = new System.Drawing.Size(250, 20);
            OracleUIVHelper.PopulateComboBoxItems(m_simplePayloadTypeComboBox, 
                m_simplePayloadTypesEnums, m_simplePayloadTypeDisplayStrings, m_simplePayloadTypeIndexHash);
            m_simplePayloadTypeComboBox.SelectedIndex = 0;
            m_simplePayloadTypeComboBox.TabIndex = 8;

            m_complexPayloadTypeRadioButton.Location = new System.Drawing.Point(12, 40);
            m_complexPayloadTypeRadioButton.Name = "m_payloadTypeComplexRadioButton";
            m_complexPayloadTypeRadioButton.Text = "Complex";
            m_complexPayloadTypeRadioButton.Checked = false;
            m_complexPayloadTypeRadioButton.TabIndex = 9;

            m_complexPayloadTypeComboBox.DropDownStyle = ComboBoxStyle.DropDown;
            m_complexPayloadTypeComboBox.Location = new System.Drawing.Point(166, 40);
            m_complexPayloadTypeComboBox.Name = "m_payloadTypeComplexComboBox";
            m_complexPayloadTypeComboBox.Size = new System.Drawing.Size(250, 20);
            m_complexPayloadTypeComboBox.Enabled = false;
            m_complexPayloadTypeComboBox.TabIndex = 10;

            m_payloadTypeGroupBox.Controls.Add(m_simplePayloadTypeRadioButton);
            m_payloadTypeGroupBox.Controls.Add(m_simplePayloadTypeComboBox);
            m_payloadTypeGroupBox.Controls.Add(m_complexPayloadTypeRadioButton);
            m_payloadTypeGroupBox.Controls.Add(m_complexPayloadTypeComboBox);
            m_payloadTypeGroupBox.Location = new System.Drawing.Point(10, 85);
            m_payloadTypeGroupBox.Name = "m_payloadTypeGroupBox";
            m_payloadTypeGroupBox.Size = new System.Drawing.Size(435, 70);
            m_payloadTypeGroupBox.Text = "Payload Type";

            // Add Tab Control
            m_mainTabControl.Location = new System.Drawing.Point(5, 0);
            m_mainTabControl.Size = new System.Drawing.Size(687, 330);
            // add the pages after adding the tabcontrol to the panel to
            // avoid multiselect.
            foreach (OracleUILTabPageBase tab in ((OracleUILQueueDesigner)UILDocData).UILTabPages)
            {
                m_mainTabControl.AddPage(tab.UIVTabPage);
                tab.UIVTabPage.InitializeControls();
            }
            m_bottomPanel.Controls.Add(m_mainTabControl);
            m_bottomPanel.Location = new System.Drawing.Point(5, 175);
            m_bottomPanel.Name = "m_localDbPanel";
            m_bottomPanel.Size = new System.Drawing.Size(692, 400);
            foreach (OracleUILTabPageBase tab in ((OracleUILQueueDesigner)UILDocData).UILTabPages)
            {
                tab.UIVTabPage.ResumeLayout();
            }

            // add control panels to the main panel
            m_pContent.Controls.Add(m_topPanel);
            m_pContent.Controls.Add(m_payloadTypeGroupBox);
            m_pContent.Controls.Add(m_bottomPanel);

            // setup main panel
            m_pContent.Name = "m_pContent";
            m_pContent.Size = new System.Drawing.Size(400, 600);

            // setup uservice
            this.Name = "OracleUIVQueueDesigner";
            this.Size = new System.Drawing.Size(450, 650);
            InitializeFromResource();
            // resume root panels
            m_pContent.ResumeLayout(false);
            m_topPanel.ResumeLayout(false);
            m_payloadTypeGroupBox.ResumeLayout(false);
            m_bottomPanel.ResumeLayout(false);

            // resume layout of all tabs.
            m_mainTabControl.ResumeLayout();
            // resume layout of all tabs.
            foreach (OracleUILTabPageBase tab in ((OracleUILQueueDesigner)UILDocData).UILTabPages)
            {
                tab.UIVTabPage.ResumeLayout();
            }
        }

        /// <summary>
        /// Loads the captions from the resources.
        /// </summary>
        private void InitializeFromResource()
        {
            // Called from InitializeComponent once all controls exist; these resource captions
            // replace the literal texts assigned there.
            m_schemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName2);            
            m_queueNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionQueueName);           
            m_payloadTypeGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPayloadType);
            m_simplePayloadTypeRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSimple);
            m_complexPayloadTypeRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionComplex);            
            m_queueTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionQueueType);
            ViewCaption = OracleSVCRes.GetString(OracleRESStr.CaptionDesign);
  
        }

        private void InitializeControllers()
        {
            // Wraps each top and payload control in a controller and attaches populate, refresh
            // and commit handlers. Each string array names the "General" columns the controller
            // works with; the complex combo maps to both owner and type, which is why its handlers
            // use Value[0] and Value[1]. Every controller is added to m_genControllers, so
            // RefreshAll binds them all to the same row.
            m_genControllers = new ArrayList();

            // Main Tab Controller
            // main tab is not bound to a control. it is used to refresh the text for the select
            // tab.
            m_mainTabController = new OracleUIVController(m_mainTabControl, new string[] {});
            // Switching tabs repaints the newly selected page directly, outside the controller
            // refresh cycle.
            m_mainTabControl.SelectedIndexChanged +=
                new EventHandler(OnMainTabSelectedIndexChanged);
            // The main tab controller has no columns and is marked DontCommit, so it only takes
            // part in refreshing.
            m_mainTabController.Options = OracleUIVConOptions.DontCommit;
            m_mainTabController.Refreshing += new OracleUIVConRefreshEventHandler(
                OnMainTabRefreshing);
            m_genControllers.Add(m_mainTabController);

            // Schema Name Controller
            m_schemaNameController = new OracleUIVConComboBox(m_schemaNameComboBox, 
                new string[] { "Schema" });
            // Of the flags combined here, only DontCommit differs from None.
            m_schemaNameController.Options = 
                OracleUIVConOptions.None |
                OracleUIVConOptions.None |
                OracleUIVConOptions.DontCommit |
                OracleUIVConOptions.None;

            m_schemaNameController.Populating += new OracleUIVConComboBoxPopulatingEventHandler(
                OnSchemaNamePopulating);
            m_schemaNameController.Refreshing += new OracleUIVConRefreshEventHandler(
                OnSchemaNameRefreshing);
            m_schemaNameController.Committing += new OracleUIVConCommitEventHandler(
                OnSchemaNameCommitting);
            m_genControllers.Add(m_schemaNameController);

            // Queue Name Controller
            m_queueNameController = new OracleUIVConTextBox(m_queueNameTextBox,
                new string[] { "Name" });
            m_queueNameController.Refreshing += new OracleUIVConRefreshEventHandler(
                OnQueueNameRefreshing);
            m_queueNameController.Committing += new OracleUIVConCommitEventHandler(
                OnQueueNameCommitting);
            m_genControllers.Add(m_queueNameController);

            // Queue Type Controller
            m_queueTypeConComboBox = new OracleUIVConComboBox(m_queueTypeComboBox,
                new string[] { "QType" });
            m_queueTypeConComboBox.Populating += new OracleUIVConComboBoxPopulatingEventHandler(
                OnQueueTypePopulating);
            m_queueTypeConComboBox.Refreshing += new OracleUIVConRefreshEventHandler(
                OnQueueTypeRefreshing);
            m_genControllers.Add(m_queueTypeConComboBox);

            // Simple Payload Type Radio Button Controller
            m_simplePayloadTypeConRadioButton = new OracleUIVConRadioButton(m_simplePayloadTypeRadioButton,
                new string[] { "IsSimple" });
            m_simplePayloadTypeConRadioButton.Refreshing += new OracleUIVConRefreshEventHandler(
                OnSimplePayloadTypeRadioButtonRefreshing);
            m_genControllers.Add(m_simplePayloadTypeConRadioButton);

            // Simple Payload Type Controller
            m_simplePayloadTypeConComboBox = new OracleUIVConComboBox(m_simplePayloadTypeComboBox,
                new string[] { "PayloadType" });
            m_simplePayloadTypeConComboBox.Populating += new OracleUIVConComboBoxPopulatingEventHandler(
                OnSimplePayloadTypePopulating);
            m_simplePayloadTypeConComboBox.Refreshing += new OracleUIVConRefreshEventHandler(
                OnSimplePayloadTypeRefreshing);
            m_genControllers.Add(m_simplePayloadTypeConComboBox);

            // Complex Payload Type Radio Button Controller
            m_complexPayloadTypeConRadioButton = new OracleUIVConRadioButton(m_complexPayloadTypeRadioButton,
                new string[] { "IsComplex" });
            m_complexPayloadTypeConRadioButton.Refreshing += new OracleUIVConRefreshEventHandler(
                OnComplexPayloadTypeRadioButtonRefreshing);
            m_genControllers.Add(m_complexPayloadTypeConRadioButton);

            // Complex Payload Type Controller
            m_complexPayloadTypeConComboBox = new OracleUIVConComboBox(m_complexPayloadTypeComboBox,
                new string[] { "PayloadUDTTypeOwner", "PayloadUDTType" });
            m_complexPayloadTypeConComboBox.Options = OracleUIVConOptions.None |
                OracleUIVConOptions.None | OracleUIVConOptions.None;

            m_complexPayloadTypeConComboBox.Populating += 
                new OracleUIVConComboBoxPopulatingEventHandler(OnComplexPayloadTypePopulating);
            m_complexPayloadTypeConComboBox.Refreshing += 
                new OracleUIVConRefreshEventHandler(OnComplexPayloadTypeRefreshing);
            m_complexPayloadTypeConComboBox.Committing += 
                new OracleUIVConCommitEventHandler(OnComplexPayloadTypeCommitting);
            m_genControllers.Add(m_complexPayloadTypeConComboBox);

        }

        /// <summary>
        /// A new document gets no change tracking. The first call for an existing object builds a
        /// tracker over the controls and the grids, adds the "QSubscribers" and "QPropagations"
        /// tables, and hooks each grid's editing control; later calls only clear the tracked
        /// changes. In both cases the view is then marked unmodified through OnFormModified(false).
        /// </summary>
        protected override void InitializeFormChangeTracker()
        {
            // Setup a change tracker so we know when the user modifies a field.
            if (m_uilDocData.IsNew)
                return;

            if (m_uivFrmChangeTracker == null)
            {
                // Setup tracking of changes for data tables not bound to controllers.
                m_uivFrmChangeTracker = new OracleUIVFormChangeTracker(Controls, m_dataGridViewControls);
                DataTable[] childTables = new DataTable[] { 
                    m_uilQueueDesigner.DataSet.Tables["QSubscribers"],
                    m_uilQueueDesigner.DataSet.Tables["QPropagations"]};
                m_uivFrmChangeTracker.AddDataTables(childTables);
                foreach (DataGridView dgv in m_dataGridViewControls)
                    dgv.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(
                        OnEditingControlShowingAddDetailControl);
                m_uivFrmChangeTracker.FormModified += new OracleUIVFormChangeTracker.FormModifiedEventHandler(
                    OnFormModified);
            }
            else
            {
                m_uivFrmChangeTracker.ClearTrackedChanges();
            }
            OnFormModified(false);
        }
    

        /// <summary>
        /// Selects the tab given by LaunchTabPage and focuses the schema combo if it is enabled,
        /// then detaches itself so this happens only on the first activation. An exception thrown
        /// before the detach is logged, and the handler stays attached for the next activation.
        /// </summary>
        private void OnActivated(object sender, EventArgs e)
        {
            try
            {
                // only set focus and selection once, the first time the designer window is activated.
                int startTabIndex = (int)m_uilQueueDesigner.LaunchTabPage;
                m_mainTabControl.SelectedIndex = startTabIndex;
                if (m_schemaNameComboBox.Enabled)
                    m_schemaNameComboBox.Focus();
                
                VSGDocView.Activated -= new EventHandler(OnActivated);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        private void OnClosing(object sender, EventArgs e)
        {
            // A refused commit of pending edits is signalled by throwing OracleIntEx with
            // UserCancel rather than by a return value.
            if (!CommitCurrentEdit())
                throw new OracleIntEx(OracleIntExType.UserCancel);
        }

        private void OnMainTabRefreshing(object sender, OracleUIVConRefreshEventArgs args)
        {
            // Enabled is set first, so the tab stays enabled even when the repaint below is
            // skipped or fails.
            args.Enabled = true;
            try
            {
                TabPage tp = m_mainTabControl.SelectedTab;

                // While CommitCurrentEdit is running the counter is positive and the page is not
                // repainted.
                if (noRefreshWhileCommiting > 0)
                    return;

                tp.Refresh();            
            }
            catch (Exception e)
            {
                OracleSVCDbg.WriteLine(e.Message);
            }
        }

        private void OnMainTabSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                TabPage tp = m_mainTabControl.SelectedTab;                
                tp.Refresh();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
            }
        }

        private void OnPayloadTypeSimpleRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Simple and Complex share the group box, so this one CheckedChanged handler covers
            // both buttons; each combo is enabled only while its own button is checked.
            m_simplePayloadTypeComboBox.Enabled = m_simplePayloadTypeRadioButton.Checked;            
            m_complexPayloadTypeComboBox.Enabled = ! m_simplePayloadTypeRadioButton.Checked;        
            if (!m_simplePayloadTypeRadioButton.Checked)
            {
                // Switching to Complex refills the complex combo, which reaches the connection
                // through PopulatePayloadTypesInCombo.
                m_complexPayloadTypeConComboBox.PopulateItems();      
            }
        }

        private void OnSimplePayloadTypeRadioButtonRefreshing(object sender, OracleUIVConRefreshEventArgs args)
        {
            // DisableIfEqual sets Enabled from the "Create" column first; an existing queue table
            // (the "IsExistingQTable" column of the first "QTable" row) then turns the button off
            // as well.
            OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);   
            DataRow dr = m_uilQueueDesigner.DataSet.Tables["QTable"].Rows[0];

            if (args.Enabled && ((bool)dr["IsExistingQTable"]))
                args.Enabled = false;
        }

        private void OnSimplePayloadTypePopulating(object sender,
           OracleUIVConComboBoxPopulatingEventArgs args)
        {
            OracleUIVConComboBox combo = args.OracleUIVConComboBox;
            combo.ClearItems();
            Cursor current = Cursor.Current;
            foreach(int enumVal in m_simplePayloadTypesEnums)
            {
                // Each enum value is both the key and the value of its item, and its integer
                // selects the display text, so a value v is shown as
                // m_simplePayloadTypeDisplayStrings[v].
                combo.AddSortedItem(enumVal, m_simplePayloadTypeDisplayStrings[enumVal], enumVal);
            }
            Cursor.Current = current;
        }

        /// <summary>
        /// Enablement follows the same rules as the simple radio button and is also forced off
        /// while Complex is checked. Text is set only when no item is selected. A non-UDT value
        /// shows the display string at its enum index. A UDT value adds an item with that type's
        /// display string once (checked through ItemDisplays) and leaves the text empty.
        /// </summary>
        private void OnSimplePayloadTypeRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            OracleUIVConComboBoxRefreshEventArgs argscb = (OracleUIVConComboBoxRefreshEventArgs)args;
            OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
            DataRow dr = m_uilQueueDesigner.DataSet.Tables["QTable"].Rows[0];

            if (args.Enabled && ((bool)dr["IsExistingQTable"]))
                args.Enabled = false;

            if (m_complexPayloadTypeRadioButton.Checked)
            {
                args.Enabled = false;
            }

            // Do not set text (display value) if combobox will do that itself.
            if (argscb.SelectedIndex != -1)
                return;

            string display =string.Empty;
            if ((QueuePayloadType)args.Value[0] != QueuePayloadType.UDT)
            {
                display = m_simplePayloadTypeDisplayStrings[(int)args.Value[0]];
            }
            if ((QueuePayloadType)args.Value[0] == QueuePayloadType.UDT)
            {
                if (!argscb.OracleUIVConComboBox.ItemDisplays.Contains(m_simplePayloadTypeDisplayStrings[(int)QueuePayloadType.UDT]))
                    argscb.OracleUIVConComboBox.AddItem(m_simplePayloadTypeDisplayStrings[(int)QueuePayloadType.UDT]);
            }
         
            argscb.Text = display;
        }

        private void OnComplexPayloadTypeRadioButtonRefreshing(object sender, OracleUIVConRefreshEventArgs args)
        {
            OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);   
            DataRow dr = m_uilQueueDesigner.DataSet.Tables["QTable"].Rows[0];

            if (args.Enabled && ((bool)dr["IsExistingQTable"]))
                args.Enabled = false;
        }

        private void OnComplexPayloadTypePopulating(object sender,
           OracleUIVConComboBoxPopulatingEventArgs args)
        {
            // The wait cursor covers the connection query and is put back to the saved cursor
            // afterwards.
            Cursor current = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            OracleUIVConComboBox combo = args.OracleUIVConComboBox;

            // clear entry values but keep display
            combo.ClearItems();
            // The autocomplete list is cleared together with the items, so types from an earlier
            // fill do not linger in suggestions.
            combo.AutoCompleteImpl.Items.Clear();
            // This must open the current connection and therefore ensure
            // that the connection state change event is fired.
            m_uilQueueDesigner.PopulatePayloadTypesInCombo(combo);
            Cursor.Current = current;
        }

        private void OnComplexPayloadTypeRefreshing(object sender,
            OracleUIVConRefreshEventArgs args)
        {
            // The combo is disabled by "Create", by "IsComplex" and by an existing queue table.
            // With no selected item and a non-blank type name, the text becomes the owner and type
            // formatted as one identifier relative to the connection's default schema.
            OracleUIVConComboBoxRefreshEventArgs argscb = (OracleUIVConComboBoxRefreshEventArgs)args;
            OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
            OracleUIVHelper.DisableIfEqual(sender, args, "IsComplex", false);
            DataRow dr = m_uilQueueDesigner.DataSet.Tables["QTable"].Rows[0];

            if (args.Enabled && ((bool)dr["IsExistingQTable"]))
                args.Enabled = false;

            // Do not set text (display value) if combobox will do that itself.
            if (argscb.SelectedIndex != -1)
                return;

            // this->value[1] is true we should have a owner value that we can
            // format into an identifier.
            if (((string)args.Value[1]).Trim().Length != 0)
                argscb.Text = OracleUIVHelper.FormatIdentifier((string)args.Value[0] ,
                    (string)args.Value[1], null, null, m_uilDocData.ConnCtx.UILConn.DefaultSchemaName);

            // This is necessary because otherwise the display becomes part of selection
            // when tabbing into the combo and then when leaving the focus it is again replaced.
            argscb.ComboBox.Select(0, 0);
        }

        private void OnComplexPayloadTypeCommitting(object sender, OracleUIVConCommitEventArgs args)
        {
            // Handles only free text, when no item is selected. The text is parsed as an
            // identifier that may carry a schema. If that throws or yields no identifier, the text
            // is parsed again wrapped in double quotes, so it is taken as one quoted name. When
            // the parse yields no schema, ConnCtx.OwnerSchemaName is used. The value committed is
            // {schema, identifier}, matching the owner and type columns. Blank or unparseable text
            // commits two empty strings, and on every path past the first check the commit is
            // accepted.
            OracleUIVConComboBoxCommitEventArgs argscb = (OracleUIVConComboBoxCommitEventArgs)args;
            // Do not set text (display value) if combobox will do that itself.
            if (argscb.SelectedIndex != -1)
                return;

            string display = argscb.Text.Trim();
            object[] val = null;
            if (display != String.Empty)
            {
                string defSchema = m_uilDocData.ConnCtx.OwnerSchemaName;
                string schema, identifier;
                identifier = null;
                schema = null;
                try {
                    OracleUIVHelper.ParseIdentifier(display, out schema, out identifier);
                }
                catch (Exception) {
                    identifier = null;
                    schema = null;
                }
                // parse as quotedstring if normal parse fails.
                if (identifier == null) 
                {
                    try {
                        OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", display), 
                            out schema, out identifier);
                    }
                    catch (Exception) {
                        identifier = null;
                        schema = null;
                    }
                }

                if (identifier != null) {
                    if (schema == null)
                        schema = defSchema;
                    val = new object[]{schema, identifier};
                }
            }

            if (val == null) 
            {
                val = new object[]{String.Empty, String.Empty};
            }

            // Set the value as the object array.
            args.Value = val;
            // OK to commit.
            args.CommitOk = true;
        }

        private void OnSchemaNamePopulating(object sender,
            OracleUIVConComboBoxPopulatingEventArgs args)
        {
            // On a failed open or query the combo is left empty after a debug assert and a log
            // entry; the finally block restores the cursor in both cases.
            OracleUIVConComboBox combo = args.OracleUIVConComboBox;
            combo.ClearItems();
            Cursor current = Cursor.Current;
            string[] schemas;
            try
            {
                // This must open the current connection and therefore ensure 
                // that the connection state change event is fired.
                m_uilDocData.ConnCtx.UILConn.Open();
                Cursor.Current = Cursors.WaitCursor;
                schemas = m_uilDocData.ConnCtx.GetSchemasForDisplay();
            }
            catch (Exception e)
            {
                OracleSVCDbg.Assert(false, "Exception while populating schemas.");
                OracleSVCDbg.WriteLine(e);
                return;
            }
            finally
            {
                Cursor.Current = current;
            }

            foreach (string schema in schemas)
            {
                // Each schema is added sorted, with its raw name as key and value and a formatted
                // name for display.
                string displayName = OracleUIVHelper.FormatIdentifier(schema);
                combo.AddSortedItem(schema, displayName, schema);
            }
        }

        private void OnSchemaNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
        {
            // The combo is disabled according to "Create". When the stored schema is not selected
            // in the list, CanAddSchema, given the connection's PreserveCase setting, decides
            // whether to add it as a new sorted item and select it; otherwise the first item is
            // selected.
            OracleUIVConComboBoxRefreshEventArgs argscb = (OracleUIVConComboBoxRefreshEventArgs)args;

            OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);

            // Do not set text (display value) if combobox will do that itself.
            if (argscb.SelectedIndex >= 0)
                return;
            string val = (string)args.Value[0];
            if (OracleUILHelper.CanAddSchema(m_uilDocData.ConnCtx.UILConn.OmoConn.PreserveCase, val)) {
                // not found in the combo add the value
                string display = OracleUIVHelper.FormatIdentifier(val);
                int index = argscb.OracleUIVConComboBox.AddSortedItem(val, display, val);
                argscb.SelectedIndex = index;
            }
            else {
                argscb.SelectedIndex = 0;
            }
        }

        private void OnSchemaNameCommitting(object sender, OracleUIVConCommitEventArgs args)
        {
            // Takes the newly selected item's value array, where val[0] is the schema. It builds
            // the document id of the current queue name under that schema, and if another designer
            // already has that id open it shows an error dialog and refuses the commit.
            OracleUIVConComboBoxCommitEventArgs argscb = (OracleUIVConComboBoxCommitEventArgs)args;
            object[] val = (object[])argscb.OracleUIVConComboBox.ItemValues[argscb.SelectedIndex];

            // Check if another QUEUE designer, but not this one is open with the new schema/name
            string detailStr = String.Empty;
            string name = (string)m_uilQueueDesigner.DataSet.Tables["General"].Rows[0]["Name"];
            string docId = 
                OracleUILDocDataBase.GetDocId(name,
                                              (string)val[0], 
                                              "Queue",
                                              m_uilDocData.ConnCtx.UILConn.Id);
            
            if (OracleUILHelper.IsDesignerOpen(docId, out detailStr, 
                m_uilQueueDesigner))
            {
                ShowErrorDialog(detailStr);
                args.CommitOk = false;
            }
        }

        private void OnQueueNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
        {
            // DisableIfEqual decides enablement from "Create"; the text then comes from the shared
            // identifier formatter.
            OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
            OnIdentifierRefreshing(sender, args);
        }

        private void OnQueueNameCommitting(object sender, OracleUIVConCommitEventArgs args)
        {
            // Check if another designer is already open for this queue.
            object newValue = args.Value[0];
            OnIdentifierCommitting(sender, args, "Invalid Queue Name");
            string schema = (string)m_uilQueueDesigner.DataSet.Tables["General"].Rows[0]["Schema"];
            // The id combines the name being committed with the schema currently stored in the
            // "General" row, so a rename is checked against designers already open under the same
            // schema.
            string docId = 
                OracleUILDocDataBase.GetDocId((args.Value[0] as String), schema, "Queue",
                                              m_uilQueueDesigner.ConnCtx.UILConn.Id);
            string detailStr = String.Empty;
            if (OracleUILHelper.IsDesignerOpen(docId, out detailStr, 
                                               m_uilQueueDesigner))
            {
                ShowErrorDialog(detailStr);
                args.CommitOk = false;
                args.Value[0] = newValue;
            }
            return;
        }

        private void OnQueueTypePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
        {
            OracleUIVConComboBox combo = args.OracleUIVConComboBox;
            // Items are the QType values, each showing the display string at its own integer
            // index, as in OnSimplePayloadTypePopulating.
            combo.ClearItems();

            Cursor current = Cursor.Current;
            foreach (int enumVal in m_queueTypesEnums)
            {
                combo.AddSortedItem(enumVal, m_queueTypeDisplayStrings[enumVal], enumVal);
            }
            Cursor.Current = current;
        }

        private void OnQueueTypeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
        {
            OracleUIVConComboBoxRefreshEventArgs argscb = (OracleUIVConComboBoxRefreshEventArgs)args;
            // DisableIfEqual decides enablement from "Create"; with no selection, the text is the
            // display string at the stored QType integer.
            OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
 

            // Do not set text (display value) if combobox will do that itself.
            if (argscb.SelectedIndex >= 0)
                return;
            argscb.Text = m_queueTypeDisplayStrings[(int)args.Value[0]];
        }

        private void OnIdentifierCommitting(object sender, 
            OracleUIVConCommitEventArgs args, OracleRESStr resStr)
        {
            // Resource overload: resolves the message text and delegates to the string overload.
            OnIdentifierCommitting(sender, args, OracleSVCRes.GetString(resStr));
        }

        private void OnIdentifierCommitting(object sender, OracleUIVConCommitEventArgs args,
            string errorMessage)
        {
            // A combo with a selected item is left alone. Otherwise the trimmed text is parsed as
            // an identifier and, on failure, parsed again wrapped in double quotes. Blank or
            // unparseable text shows errorMessage with the control's text as its argument and
            // refuses the commit. On success Value[0] becomes the parsed identifier.
            OracleUIVController con = (OracleUIVController)sender;
            Control ctrl = con.Control;

            if (ctrl is ComboBox && ((ComboBox)ctrl).SelectedIndex != -1)
                return;

            string text = ctrl.Text;
            text = text.Trim();
            string val = null;
            if (text != String.Empty)
            {
                try {
                    OracleUIVHelper.ParseIdentifier(text, out val);
                }
                catch (Exception) {
                }
                // try to parse as quoted string
                if (val == null)
                {
                    try {
                        OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", text), out val);
                    }
                    catch (Exception) {
                    }
                }
            }
            if (val == null) 
            {
                ShowErrorDialog(errorMessage, new object[] { con.Control.Text });
                args.CommitOk = false;
                return;
            }
            args.Value[0] = val;
        }

        private void OnIdentifierRefreshing(object sender, OracleUIVConRefreshEventArgs args)
        {
            // A null Value leaves the display untouched, and a combo with a selected item formats
            // its own text. Otherwise the stored identifier is formatted: a combo has its index
            // reset to -1 before the text is set, and a text box only gets the text.
            OracleUIVController con = (OracleUIVController)sender;
            if (args.Value == null)
                return;

            OracleUIVConComboBoxRefreshEventArgs argscb = args as OracleUIVConComboBoxRefreshEventArgs;
            OracleUIVConTextBoxRefreshEventArgs argstb = args as OracleUIVConTextBoxRefreshEventArgs;
            // Do not set text (display value) if combobox will do that itself.
            if (argscb != null && argscb.SelectedIndex >= 0)
                return;

            string id = (string)args.Value[0];
            string display = OracleUIVHelper.FormatIdentifier(id);
            if (argscb != null)
            {
                argscb.SelectedIndex = -1;
                argscb.Text = display;
            }
            else if (argstb != null)
            {
                argstb.Text = display;
            }
        }

        protected override void Dispose( bool disposing )
        {
            // A second call returns at once. When disposing, the handlers subscribed in the
            // constructor and in InitializeComponent are detached, every collected controller is
            // disposed, and then the lists are cleared. Fields are set to null on both paths
            // before base.Dispose.
            if (IsDisposed)
                return;

            if( disposing )
            {
                //remove event handlers
              
                if (VSGDocView != null)
                {
                    // Unsubscribing with a new delegate instance works because delegate equality
                    // compares the target and the method.
                    VSGDocView.Closing -= new EventHandler(OnClosing);
                    VSGDocView.Activated -= new EventHandler(OnActivated);
                }

                if (m_simplePayloadTypeRadioButton != null)
                    m_simplePayloadTypeRadioButton.CheckedChanged -= new EventHandler(OnPayloadTypeSimpleRadioButton_CheckedChanged);


                if (m_mainTabControl != null)
                    m_mainTabControl.SelectedIndexChanged -= new EventHandler(OnMainTabSelectedIndexChanged);

                // Unhook UIV controllers and event handlers.

                if (m_allControllers != null)
                    foreach(OracleUIVController controller in m_allControllers)
                        if (controller != null)
                            controller.Dispose();

                // Clear the lists here since Dispose() of OracleUIVController can (re)store
                // changed data in Control and uses Control.Tag.
                ArrayList[] arrList = new ArrayList[] 
                    { m_allControls, 
                      m_allControllers, 
                      m_suspendedControllers,
                        m_genControllers,
                        m_dataGridViewControls
                    };
                foreach (ArrayList al in arrList)
                    if (al != null)
                        al.Clear();
            }

            // Null ourselves out for the GC. This doesn't guarentee that we will be
            // GC'ed because we are inside our own memeber function, but does hint at
            // the intention of destruction in that this instance will be lost when the
            // all external references are removed.
            m_schemaNameLabel = null;
            m_schemaNameComboBox = null;
            m_queueNameLabel = null;
            m_queueNameTextBox = null;
            m_queueTypeLabel= null;
            m_queueTypeComboBox= null;
            m_simplePayloadTypeRadioButton= null;
            m_simplePayloadTypeComboBox = null;
            m_complexPayloadTypeRadioButton = null;
            m_complexPayloadTypeComboBox = null;
            m_payloadTypeGroupBox = null;
            m_topPanel = null;            
            m_bottomPanel = null;    
            m_schemaNameController = null;
            m_queueNameController = null;
            m_queueTypeConComboBox = null;
            m_simplePayloadTypeConRadioButton = null;
            m_simplePayloadTypeConComboBox = null;        
            m_complexPayloadTypeConRadioButton = null;        
            m_complexPayloadTypeConComboBox = null;
            m_mainTabControl = null;
            m_mainTabController = null;
            m_allControls = null;
            m_allControllers = null;
            m_suspendedControllers = null;
            m_genControllers = null;
            m_dataGridViewControls = null;
            m_uilQueueDesigner = null;
            base.Dispose( disposing );
        }

        //this is the main refresh of our view
        public override void Refresh()
        {
            // Rebinds and refreshes the top controllers before the base class refresh.
            RefreshAll();     
            base.Refresh();
        }

        /// <summary>
        /// Binds the first "General" row, or null when the table is empty, to every controller in
        /// m_genControllers, then refreshes each one. Every controller receives the row before any
        /// refresh runs. Called from the constructor, Refresh and ResumeBindings.
        /// </summary>
        private void RefreshAll()
        {
            // Register current row with all controllers.
            DataTable dt = m_uilQueueDesigner.DataSet.Tables["General"];
            DataRow row = dt.Rows.Count == 0 ? null : dt.Rows[0];
            foreach (OracleUIVController c in m_genControllers)
                c.Row = row;
            // Refresh each all (visible) controls.
            foreach (OracleUIVController c in m_genControllers)
                c.Refresh();
        }

        protected override void OnDocDataRefreshing(object sender, OracleUILDocDataRefreshEventArgs args)
        {
            // Controllers are unhooked before the base handler reloads the data;
            // OnDocDataRefreshed rehooks them.
            SuspendBindings();
            base.OnDocDataRefreshing(sender, args);
        }

        protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
        {
            ResumeBindings();
            base.OnDocDataRefreshed(sender, args);

            // After rebinding, on a non-admin connection for an existing object, the page at index
            // 3 of UILTabPages is taken out of the tab control.
            OracleUILTabPageBase uildt = (OracleUILTabPageBase)m_uilQueueDesigner.UILTabPages[3];
            if (!m_uilDocData.ConnCtx.UILConn.IsAdminConn && !m_uilQueueDesigner.IsNew)
            {
                m_mainTabControl.TabPages.Remove(uildt.UIVTabPage);
            }
        }

        protected override void OnDocDataQuerySave(object sender, OracleUILDocDataSaveEventArgs args)
        {
            // A save that is already cancelled is left alone without committing. Otherwise pending
            // edits are committed first, and the save is cancelled if any controller or grid
            // refuses.
            if (args.Cancel)
                return;
            if (!CommitCurrentEdit())
            {
                args.Cancel = true;
                return;
            }
            base.OnDocDataQuerySave(sender, args);
        }


        protected override void OnDocDataSaving(object sender, OracleUILDocDataSaveEventArgs args)
        {
            // Paired with ResumeBindings in OnDocDataSaved, so the controllers stay unhooked while
            // the data is written.
            SuspendBindings();
            base.OnDocDataSaving(sender, args);
        }

        protected override void OnDocDataSaved(object sender, OracleUILDocDataSaveEventArgs args)
        {
            ResumeBindings();
            base.OnDocDataSaved(sender, args);
        }

        private void SuspendBindings()
        {
            // Only the outermost call does any work: it suspends layout, then unhooks every hooked
            // controller and remembers it. For example, a save starting during a refresh raises
            // the count from 1 to 2 and returns here.
            m_suspendBindings++;
            if (m_suspendBindings > 1)
                return;

            SuspendLayout();

            // Unhook all controllers.
            m_suspendedControllers.Clear();
            foreach (OracleUIVController cont in m_allControllers)
            {
                if (cont.IsHooked)
                {
                    m_suspendedControllers.Add (cont);
                    cont.Unhook();
                }
            } 

        }

        private void ResumeBindings()
        {
            // Inner calls only decrement. When the count goes back to 0, the remembered
            // controllers are rehooked, RefreshAll rebinds the row, and layout resumes with an
            // immediate pass; for example, 2 to 1 returns here and 1 to 0 rehooks.
            m_suspendBindings--;
            if (m_suspendBindings > 0)
                return;

            foreach (OracleUIVController cont in m_suspendedControllers)
                cont.Hook();
            // We unhook everything so only rehook the
            // suspended bindings.

            RefreshAll();

            ResumeLayout(true);
        }

        private bool CommitCurrentEdit()
        {
            try
            {
                // Raised for the whole commit and lowered in finally, even when a refusal returns
                // false early.
                noRefreshWhileCommiting++;

                foreach (OracleUIVController c in m_allControllers)
                {
                    // Only controllers with an edit in progress are committed; the first refusal
                    // stops the loop and the grids are not touched.
                    if (c.IsEditing && !c.Commit())
                        return false;
                }

                foreach (DataGridView dgv in m_dataGridViewControls)
                {                
                    // A grid that cannot end its edit stops the commit. Otherwise its
                    // BindingSource also ends its edit, which relies on every grid's DataSource
                    // being a BindingSource.
                    if (!dgv.EndEdit())
                        return false;
                    ((BindingSource)dgv.DataSource).EndEdit();
                }
            }
            finally
            {
                noRefreshWhileCommiting--;
            }

            return true;
        }
    }
}
