/*
 * A four-page wizard dialog (title, types, attributes, summary) lets the user choose user-defined
 * database types and set the class, file, namespace, project and per-attribute property details of
 * the .NET classes generated for them. All data lives in the OracleUILClassGenWizard object passed
 * to the constructor: its UDTTypes stack lists the types, and its UDTDetails table, keyed by type
 * name, holds the detail objects that the tree nodes carry in their Tag. Edits in the text boxes
 * are written back into those objects when a tree's BeforeSelect fires and when a page is left,
 * and each page rebuilds its tree from them when entered. Exit handlers check the values and throw
 * a UserCancel OracleIntEx to keep the user on the page. Finish generates the code, adds the files
 * to their projects, opens them and adds the needed assembly references; OnStarting pushes a UI
 * context that OnCancelled or OnFinished pops.
 */
namespace Oracle.VsDevTools
{   using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Policy;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using Oracle.Management.Omo;

    /// <summary>
    /// Depends on the base wizard class for the Back, Next, Finish and Cancel buttons, the
    /// m_dpcPages page container, StartPage, StartHistory, CurrentPage and Finish, none of which
    /// are declared here; this class only builds the pages and reacts to their events.
    /// </summary>
    public class OracleUIVClassGenWizard : OracleUIVWizardBase
    {
        //define all pages for wizard
        private OracleUIVWizardPage m_wpTitle;
        /// <summary>
        /// The four pages are linked in a fixed Title, Types, Attributes, Results chain through
        /// NextPage in the constructor; each page shows one of the dynamic panels built in
        /// InitializeComponent.
        /// </summary>
        private OracleUIVWizardPage m_wpTypes;
        private OracleUIVWizardPage m_wpCustAttr;
        private OracleUIVWizardPage m_wpResults;

        /// <summary>
        /// Holds the shared model: UDTTypes (a Stack of source types), UDTDetails (detail objects
        /// keyed by type name), and ProjectDetailsCollection, whose order matches the items of both
        /// project combo boxes, so a combo index is used as an index into it.
        /// </summary>
        private OracleUILClassGenWizard m_uilClassGenWizard;
        /// <summary>
        /// Only checked with "is CollectionType"; when true, the types page caption changes and the
        /// collection-specific fill methods load class and element details from the model.
        /// </summary>
        private SourceTypeBase m_srcTypeBase;

        /// <summary>
        /// Each dynamic panel is assigned to one wizard page's Panel property, so the base wizard
        /// can show the panel of whichever page is current.
        /// </summary>
        private OracleUIVDynamicPanel m_dpTitle;
        private OracleUIVDynamicPanel m_dpTypes;
        private OracleUIVDynamicPanel m_dpCustAttr;
        private System.ComponentModel.Container components;

        protected System.Windows.Forms.CheckBox m_cbTitlePageShowCheckBox;
        protected System.Windows.Forms.Label m_lTitlePageWizardDescriptionLabel;
        protected System.Windows.Forms.Label m_lTitlePageWelcomeLabel;
        protected System.Windows.Forms.PictureBox m_pbTitlePageImagePictureBox;
        protected System.Windows.Forms.Label m_lTitlePageClickNext;
        private System.Windows.Forms.Panel m_dpResultsPageBannerPanel;
        private System.Windows.Forms.PictureBox m_pbResultsPageBannerImagePictureBox;
        private System.Windows.Forms.Label m_lResultsPageCaptionLabel;
        private System.Windows.Forms.Label m_lResultsPageInfoLabel;
        private System.Windows.Forms.TreeView m_resultsTreeView;
        private System.Windows.Forms.Panel m_pTypesPageBannerPanel;
        private System.Windows.Forms.PictureBox m_pbTypesPageBannerImagePictureBox;
        private System.Windows.Forms.Label m_lCustAttrPageDescriptionLabel;
        private System.Windows.Forms.Button m_bHelp;
        private System.Windows.Forms.Button m_bOk;
        private System.Windows.Forms.Label m_lTypesPageDescriptionLabel;
        private System.Windows.Forms.Label m_lTypesPageBannerTextLabel;
        private System.Windows.Forms.Label m_lResultsPageDescLabel;
        private System.Windows.Forms.TreeView m_tvcTypesTreeViewCtl;
        private System.Windows.Forms.Label m_lTypesPageObjectTypesCaptionLabel;
        private OracleUIVDynamicPanelContainer m_dpTypesPageTreeViewContainer;
        private OracleUIVDynamicPanel m_pTypesPageDetailsPanel;
        private System.Windows.Forms.GroupBox m_gbTypesPageCustomDetailsGroupBox;
        private OracleUIVDynamicPanelContainer m_dpTypesPageDetailsContainer;
        private OracleUIVDynamicPanelContainer m_dpcCustAttrTreeViewPanelContainer;
        private OracleUIVDynamicPanel m_dpCustAttrPanel;
        private System.Windows.Forms.TreeView m_tvcCustAttrPageTreeViewCtl;
        private System.Windows.Forms.Label m_lCustAttrPageAttributesLabel;
        private System.Windows.Forms.GroupBox m_gbCustAttrPageGroupBox;
        private OracleUIVDynamicPanelContainer m_dpcCustAttrDetailsContainer;
        private OracleUIVDynamicPanel m_dpCustAttrDetailsPanel;
        private OracleUIVDynamicPanel m_dpCustAttrTypePanel;
        private System.Windows.Forms.Label m_lCustAttrPropNameLabel;
        private System.Windows.Forms.Label m_lCustAttrClassAttrLabel;
        private System.Windows.Forms.Label m_lCustAttrNetTypeLabel;
        private System.Windows.Forms.Label m_lCustAttrDbTypeLabel;
        private System.Windows.Forms.TextBox m_tbCustAttrDbTypeTextBox;
        private System.Windows.Forms.Label m_lCustAttrPropAccessLabel;
        private System.Windows.Forms.ComboBox m_cobCustAttrPropAccessComboBox;
        private System.Windows.Forms.TextBox m_tbCustAttrPropNameTextBox;
        private System.Windows.Forms.TextBox m_tbCustAttrClassAttrTextBox;
        private System.Windows.Forms.ComboBox m_cbCustAttrNetTypeComboBox;
        private System.Windows.Forms.Panel m_pCustAttrBannerPanel;
        private System.Windows.Forms.Label m_lCustAttrBannerLabel;
        private System.Windows.Forms.PictureBox m_pbCustAttrBannerPictureBox;
        private System.Windows.Forms.Panel m_pCustAttrDetailsPanel;
        private OracleUIVDynamicPanel m_pTypesPageTreeViewPanel;
        /// <summary>
        /// Set in the attributes tree's AfterSelect and read by UpdateAttributeDetails, which runs
        /// from BeforeSelect (before this field moves to the new node) and on page exit; cleared
        /// when the page is left so a node from a discarded tree is never written back.
        /// </summary>
        private System.Windows.Forms.TreeNode m_CustAttrLastSelectedNode;
        private System.Windows.Forms.GroupBox m_dpcCustAttrClassDetailsGroupBox;
        private System.Windows.Forms.TextBox m_tbCustAttrSuperClassTextBox;
        private System.Windows.Forms.TextBox m_tbCustAttrClassNameTextBox;
        private System.Windows.Forms.TextBox m_tbCustAttrNamespaceTextBox;
        private System.Windows.Forms.TextBox m_tbCustAttrFilenameTextBox;
        private System.Windows.Forms.Label m_lCustAttrSuperClassLabel;
        private System.Windows.Forms.Label m_lCustAttrClassNameLabel;
        private System.Windows.Forms.Label m_lCustAttrNamespaceLabel;
        private System.Windows.Forms.Label m_lCustAttrFilenameLabel;
        private System.Windows.Forms.Label m_lTypesPageFileNameLabel;
        private System.Windows.Forms.TextBox m_tbTypesPageFileNameTextBox;
        private System.Windows.Forms.Label m_lTypesPageNamespaceLabel;
        private System.Windows.Forms.TextBox m_tbTypesPageNamespaceTextBox;
        private System.Windows.Forms.Label m_lTypesPageClassLabel;
        private System.Windows.Forms.TextBox m_tbTypesPageClassNameTextBox;
        private System.Windows.Forms.Label m_lTypesPageSuperClassNameLabel;
        private System.Windows.Forms.TextBox m_tbTypesPageSuperClassTextBox;
        private System.Windows.Forms.Label m_lCustAttrProjectLabel;
        private System.Windows.Forms.Label m_lTypesPageProjectLabel;
        private System.Windows.Forms.ComboBox m_cbCustAttrProjectComboBox;
        private System.Windows.Forms.CheckBox m_ckTypesPageNamespaceInherit;
        private System.Windows.Forms.ComboBox m_cbTypesPageProjectCombo;
        private System.Windows.Forms.Panel m_pCustomClassDetailsPanel;
        private System.Windows.Forms.Panel m_pCustattrCustClassDetailsPanel;
        private OracleUIVDynamicPanel m_dpResults;
        /// <summary>
        /// Filled in OnStarting and shared by both tree views; the icon indices used with it (91,
        /// 95, 96) are taken as given by the fill methods.
        /// </summary>
        private ImageList m_nodeIconImageList;

        /// <summary>
        /// Only builds the controls; no pages, page events or wizard events are wired here, so the
        /// wizard flow depends on the two-argument constructor.
        /// </summary>
        public OracleUIVClassGenWizard() { InitializeComponent(); }

        /// <summary>
        /// Builds controls, loads localized text, keeps the model and source type, then creates the
        /// four pages, sets which buttons each allows, links them in order and hooks the page-level
        /// and wizard-level events.
        /// </summary>
        public OracleUIVClassGenWizard(OracleUILClassGenWizard uilClassGenWizard, SourceTypeBase srcType)
        {
            // Must run first, because InitializeFromResourceFile and the code below assign to
            // controls that InitializeComponent creates.
            InitializeComponent();

            //initialize the component text control values from string resource file
            InitializeFromResourceFile();

            //save pointer to uil class
            this.m_uilClassGenWizard = uilClassGenWizard;
            // Kept for the CollectionType checks in the page handlers; the model object above
            // supplies everything else.
            this.m_srcTypeBase = srcType;

            // build wizard pages
            this.m_wpTitle = new OracleUIVWizardPage();
            // The first page offers neither Back nor Finish; the user can only move forward from
            // it.
            this.m_wpTitle.CanMoveBack = false;
            this.m_wpTitle.CanFinish = false;
            this.m_wpTitle.Panel = this.m_dpTitle;
            this.m_wpTitle.Entered += new OracleUIVWizardPage.WizardPageEventHandler(this.OnTitlePageEntered);

            // configure the page to select the user defined types
            this.m_wpTypes = new OracleUIVWizardPage();
            // Finish is blocked on the types page; Next is enabled or disabled later by
            // OnEnteredTypesPage and OnCheckingObjectType depending on whether any node is
            // checked.
            this.m_wpTypes.CanFinish = false;
            this.m_wpTypes.Panel = this.m_dpTypes;
            this.m_wpTypes.Entered += new
                OracleUIVWizardPage.WizardPageEventHandler(this.OnEnteredTypesPage);
            this.m_wpTypes.Exiting += new
                OracleUIVWizardPage.WizardPageEventHandler(this.OnExitingTypesPage);

            // configure the page to select/configure attributes
            this.m_wpCustAttr = new OracleUIVWizardPage();
            this.m_wpCustAttr.CanMoveNext = true; //by default true due to class name
            this.m_wpCustAttr.CanFinish = false;
            this.m_wpCustAttr.Panel = this.m_dpCustAttr;
            this.m_wpCustAttr.Entered +=
                          new OracleUIVWizardPage.WizardPageEventHandler(this.OnEnteredCustomAtrributesPage);
            this.m_wpCustAttr.Exiting +=
                         new OracleUIVWizardPage.WizardPageEventHandler(this.OnExitingCustomAtrributesPage);

            //  configure results page
            this.m_wpResults = new OracleUIVWizardPage();
            // The summary page is the only one that allows Finish, and it allows Back so values
            // can still be changed after reviewing the summary.
            this.m_wpResults.CanMoveBack = true;
            this.m_wpResults.CanMoveNext = false;
            this.m_wpResults.CanFinish = true;
            this.m_wpResults.CanCancel = true;
            this.m_wpResults.Panel = this.m_dpResults;
            this.m_wpResults.Entered += new
                OracleUIVWizardPage.WizardPageEventHandler(this.OnEnteredResultsPage);
            this.m_wpResults.Exiting += new
                OracleUIVWizardPage.WizardPageEventHandler(this.OnExitingResultsPage);

            // add pages to wizard
            this.m_wpTitle.NextPage = this.m_wpTypes;
            // The chain is linear with no branches; OnStarting sets the title page's NextPage
            // again to the same types page.
            this.m_wpTypes.NextPage = this.m_wpCustAttr;
            this.m_wpCustAttr.NextPage = this.m_wpResults;

            // register for top-level wizard events
            this.Starting += new EventHandler(this.OnStarting);
            // Cancelled and Finished both pop the UI context that Starting pushes, so whichever of
            // the two fires ends the wizard with the context stack balanced.
            this.Cancelled += new EventHandler(this.OnCancelled);
            this.Finishing += new EventHandler(this.OnFinishing);
            this.Finished += new EventHandler(this.OnFinished);

            // setup resources from the .resx file by default English native
            this.m_pbTitlePageImagePictureBox.Image = (Bitmap)
                            OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAStartPage);
            this.m_pbTypesPageBannerImagePictureBox.Image = (Bitmap)
                            OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
            this.m_pbResultsPageBannerImagePictureBox.Image = (Bitmap)
                            OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
            this.m_pbCustAttrBannerPictureBox.Image = (Bitmap)
                            OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
            // Runs last so every control created and texted above is registered.
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs when the wizard starts: refreshes texts and images, loads the node icons, reads the
        /// stored title-page flag, pushes a UI context for message boxes, and picks the start page
        /// from the flag.
        /// </summary>
        private void OnStarting(object sender, EventArgs e)
        {
            //initialize the text values for resource strings
            this.InitializeFromResourceFile();

            this.m_nodeIconImageList = OracleSVCRes.GetImageList(OracleRESBmp.OENodes);
            // Stops here if the icon list is missing, before either tree view is given it.
            OracleSVCDbg.ThrowIf(m_nodeIconImageList == null);

            //get the current registry config value for show this page this information
            bool showPage;
            // Despite the variable name, true means the title page is skipped: the checkbox bound
            // to it is labelled "Do not show this page again" and is set from this value below.
            OracleSVCCfg.ReadClassGenWizardCfg(out showPage);

            //push a default GUI context
            OracleUILGlobal.PushUILContext();
            // Message boxes shown from the catch blocks below read their title from
            // UILContext.MessageBoxTitle, so this context must be pushed before any page handler
            // runs.
            OracleUILGlobal.UILContext.CanPrompt = true;
            OracleUILGlobal.UILContext.MessageBoxTitle =
                OracleSVCRes.GetString(OracleRESStr.LblWizardTitle);

            //determine the initial page
            if (showPage == true)
            {
                // With the title page skipped, the wizard opens on the types page; putting the
                // title page in StartHistory keeps it reachable with Back.
                this.StartPage = this.m_wpTypes;
                this.StartHistory = new OracleUIVWizardPage[] { this.m_wpTitle };
            }
            else
            {
                // Starting on the title page leaves nothing before it, so the history is an empty
                // array rather than null.
                this.StartPage = this.m_wpTitle;
                this.StartHistory = new OracleUIVWizardPage[0];
            }

            //set the appropriate next page
            this.m_wpTitle.NextPage = this.m_wpTypes;

            //set checkbox based on the registry value
            this.m_cbTitlePageShowCheckBox.Checked = showPage;
        }

        /// <summary>
        /// Balances the PushUILContext in OnStarting when the user cancels.
        /// </summary>
        private void OnCancelled(object sender, EventArgs e)
        {
            //remove the GUI contest pushed in OnStarting() method
            OracleUILGlobal.PopUILContext();
        }

        /// <summary>
        /// Balances the PushUILContext in OnStarting after a completed finish.
        /// </summary>
        private void OnFinished(object sender, EventArgs e)
        {
            //remove the GUI contest pushed in OnStarting() method
            OracleUILGlobal.PopUILContext();
        }

        /// <summary>
        /// Runs the generation when Finish is pressed; a false result becomes a UserCancel
        /// OracleIntEx, the same exception the page exit handlers use to keep the user on a page.
        /// </summary>
        private void OnFinishing(object sender, EventArgs e)
        {
            //called when finish button is clicked but not closed yet
            if (!GenerateCustomClassAndAddFilesToProject())
                throw new OracleIntEx(OracleIntExType.UserCancel);
        }

        /// <summary>
        /// Builds the four page panels inside m_dpcPages with fixed sizes of 546 by 376, places the
        /// inherited navigation buttons 84 pixels apart along y = 387 (Back 204, Next 288, Finish
        /// 372, Cancel 456), adds Help at the left and a hidden OK button over Cancel, and wires
        /// the tree, combo and checkbox events the handlers below rely on. The class details panel
        /// on the attributes page is disabled here, so those fields are read-only there. All
        /// English texts set here are replaced by InitializeFromResourceFile.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_dpTitle = new OracleUIVDynamicPanel();
            this.m_pbTitlePageImagePictureBox = new System.Windows.Forms.PictureBox();
            this.m_lTitlePageWelcomeLabel = new System.Windows.Forms.Label();
            this.m_lTitlePageWizardDescriptionLabel = new System.Windows.Forms.Label();
            this.m_cbTitlePageShowCheckBox = new System.Windows.Forms.CheckBox();
            this.m_lTitlePageClickNext = new System.Windows.Forms.Label();
            this.m_dpTypesPageDetailsContainer = new OracleUIVDynamicPanelContainer();
            this.m_pTypesPageDetailsPanel = new OracleUIVDynamicPanel();
            this.m_gbTypesPageCustomDetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.m_pCustomClassDetailsPanel = new System.Windows.Forms.Panel();
            this.m_lTypesPageFileNameLabel = new System.Windows.Forms.Label();
            this.m_tbTypesPageFileNameTextBox = new System.Windows.Forms.TextBox();
            this.m_lTypesPageProjectLabel = new System.Windows.Forms.Label();
            this.m_cbTypesPageProjectCombo = new System.Windows.Forms.ComboBox();
            this.m_lTypesPageNamespaceLabel = new System.Windows.Forms.Label();
            this.m_ckTypesPageNamespaceInherit = new System.Windows.Forms.CheckBox();
            this.m_tbTypesPageNamespaceTextBox = new System.Windows.Forms.TextBox();
            this.m_lTypesPageClassLabel = new System.Windows.Forms.Label();
            this.m_tbTypesPageClassNameTextBox = new System.Windows.Forms.TextBox();
            this.m_lTypesPageSuperClassNameLabel = new System.Windows.Forms.Label();
            this.m_tbTypesPageSuperClassTextBox = new System.Windows.Forms.TextBox();
            this.m_dpCustAttr = new OracleUIVDynamicPanel();
            this.m_dpcCustAttrDetailsContainer = new OracleUIVDynamicPanelContainer();
            this.m_dpCustAttrDetailsPanel = new OracleUIVDynamicPanel();
            this.m_gbCustAttrPageGroupBox = new System.Windows.Forms.GroupBox();
            this.m_pCustAttrDetailsPanel = new System.Windows.Forms.Panel();
            this.m_lCustAttrPropNameLabel = new System.Windows.Forms.Label();
            this.m_tbCustAttrPropNameTextBox = new System.Windows.Forms.TextBox();
            this.m_lCustAttrDbTypeLabel = new System.Windows.Forms.Label();
            this.m_tbCustAttrDbTypeTextBox = new System.Windows.Forms.TextBox();
            this.m_lCustAttrNetTypeLabel = new System.Windows.Forms.Label();
            this.m_cbCustAttrNetTypeComboBox = new System.Windows.Forms.ComboBox();
            this.m_lCustAttrClassAttrLabel = new System.Windows.Forms.Label();
            this.m_tbCustAttrClassAttrTextBox = new System.Windows.Forms.TextBox();
            this.m_lCustAttrPropAccessLabel = new System.Windows.Forms.Label();
            this.m_cobCustAttrPropAccessComboBox = new System.Windows.Forms.ComboBox();
            this.m_dpCustAttrTypePanel = new OracleUIVDynamicPanel();
            this.m_dpcCustAttrClassDetailsGroupBox = new System.Windows.Forms.GroupBox();
            this.m_pCustattrCustClassDetailsPanel = new System.Windows.Forms.Panel();
            this.m_cbCustAttrProjectComboBox = new System.Windows.Forms.ComboBox();
            this.m_lCustAttrProjectLabel = new System.Windows.Forms.Label();
            this.m_tbCustAttrSuperClassTextBox = new System.Windows.Forms.TextBox();
            this.m_tbCustAttrClassNameTextBox = new System.Windows.Forms.TextBox();
            this.m_tbCustAttrNamespaceTextBox = new System.Windows.Forms.TextBox();
            this.m_tbCustAttrFilenameTextBox = new System.Windows.Forms.TextBox();
            this.m_lCustAttrSuperClassLabel = new System.Windows.Forms.Label();
            this.m_lCustAttrClassNameLabel = new System.Windows.Forms.Label();
            this.m_lCustAttrNamespaceLabel = new System.Windows.Forms.Label();
            this.m_lCustAttrFilenameLabel = new System.Windows.Forms.Label();
            this.m_dpcCustAttrTreeViewPanelContainer = new OracleUIVDynamicPanelContainer();
            this.m_dpCustAttrPanel = new OracleUIVDynamicPanel();
            this.m_tvcCustAttrPageTreeViewCtl = new System.Windows.Forms.TreeView();
            this.m_lCustAttrPageAttributesLabel = new System.Windows.Forms.Label();
            this.m_lCustAttrPageDescriptionLabel = new System.Windows.Forms.Label();
            this.m_pCustAttrBannerPanel = new System.Windows.Forms.Panel();
            this.m_lCustAttrBannerLabel = new System.Windows.Forms.Label();
            this.m_pbCustAttrBannerPictureBox = new System.Windows.Forms.PictureBox();
            this.m_dpResults = new OracleUIVDynamicPanel();
            this.m_resultsTreeView = new System.Windows.Forms.TreeView();
            this.m_lResultsPageDescLabel = new System.Windows.Forms.Label();
            this.m_lResultsPageInfoLabel = new System.Windows.Forms.Label();
            this.m_dpResultsPageBannerPanel = new System.Windows.Forms.Panel();
            this.m_pbResultsPageBannerImagePictureBox = new System.Windows.Forms.PictureBox();
            this.m_lResultsPageCaptionLabel = new System.Windows.Forms.Label();
            this.m_lTypesPageDescriptionLabel = new System.Windows.Forms.Label();
            this.m_pTypesPageBannerPanel = new System.Windows.Forms.Panel();
            this.m_pbTypesPageBannerImagePictureBox = new System.Windows.Forms.PictureBox();
            this.m_lTypesPageBannerTextLabel = new System.Windows.Forms.Label();
            this.m_dpTypes = new OracleUIVDynamicPanel();
            this.m_dpTypesPageTreeViewContainer = new OracleUIVDynamicPanelContainer();
            this.m_pTypesPageTreeViewPanel = new OracleUIVDynamicPanel();
            this.m_tvcTypesTreeViewCtl = new System.Windows.Forms.TreeView();
            this.m_lTypesPageObjectTypesCaptionLabel = new System.Windows.Forms.Label();
            this.m_bHelp = new System.Windows.Forms.Button();
            this.m_bOk = new System.Windows.Forms.Button();
            this.m_dpcPages.SuspendLayout();
            this.m_dpTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbTitlePageImagePictureBox)).BeginInit();
            this.m_dpTypesPageDetailsContainer.SuspendLayout();
            this.m_pTypesPageDetailsPanel.SuspendLayout();
            this.m_gbTypesPageCustomDetailsGroupBox.SuspendLayout();
            this.m_pCustomClassDetailsPanel.SuspendLayout();
            this.m_dpCustAttr.SuspendLayout();
            this.m_dpcCustAttrDetailsContainer.SuspendLayout();
            this.m_dpCustAttrDetailsPanel.SuspendLayout();
            this.m_gbCustAttrPageGroupBox.SuspendLayout();
            this.m_pCustAttrDetailsPanel.SuspendLayout();
            this.m_dpCustAttrTypePanel.SuspendLayout();
            this.m_dpcCustAttrClassDetailsGroupBox.SuspendLayout();
            this.m_pCustattrCustClassDetailsPanel.SuspendLayout();
            this.m_dpcCustAttrTreeViewPanelContainer.SuspendLayout();
            this.m_dpCustAttrPanel.SuspendLayout();
            this.m_pCustAttrBannerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCustAttrBannerPictureBox)).BeginInit();
            this.m_dpResults.SuspendLayout();
            this.m_dpResultsPageBannerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbResultsPageBannerImagePictureBox)).BeginInit();
            this.m_pTypesPageBannerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbTypesPageBannerImagePictureBox)).BeginInit();
            this.m_dpTypes.SuspendLayout();
            this.m_dpTypesPageTreeViewContainer.SuspendLayout();
            this.m_pTypesPageTreeViewPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // m_bCancel
            //
            this.m_bCancel.Location = new System.Drawing.Point(456, 387);
            // 
            // m_bFinish
            //
            this.m_bFinish.Location = new System.Drawing.Point(372, 387);
            // 
            // m_bNext
            //
            this.m_bNext.Location = new System.Drawing.Point(288, 387);
            // 
            // m_bBack
            //
            this.m_bBack.Location = new System.Drawing.Point(204, 387);
            // 
            // m_dpcPages
            //
            this.m_dpcPages.Controls.Add(this.m_dpTitle);
            this.m_dpcPages.Controls.Add(this.m_dpTypes);
            this.m_dpcPages.Controls.Add(this.m_dpCustAttr);
            this.m_dpcPages.Controls.Add(this.m_dpResults);
            this.m_dpcPages.Size = new System.Drawing.Size(546, 376);
            //
            // m_dpTitle
            //
            this.m_dpTitle.BackColor = System.Drawing.Color.White;
            this.m_dpTitle.Controls.Add(this.m_pbTitlePageImagePictureBox);
            this.m_dpTitle.Controls.Add(this.m_lTitlePageWelcomeLabel);
            this.m_dpTitle.Controls.Add(this.m_lTitlePageWizardDescriptionLabel);
            this.m_dpTitle.Controls.Add(this.m_cbTitlePageShowCheckBox);
            this.m_dpTitle.Controls.Add(this.m_lTitlePageClickNext);
            this.m_dpTitle.Name = "m_dpTitle";
            this.m_dpTitle.Size = new System.Drawing.Size(546, 376);
            this.m_dpTitle.TabIndex = 0;
            //
            // m_pbTitlePageImagePictureBox
            //
            this.m_pbTitlePageImagePictureBox.BackColor = System.Drawing.Color.White;
            this.m_pbTitlePageImagePictureBox.Location = new System.Drawing.Point(0, 0);
            this.m_pbTitlePageImagePictureBox.Name = "m_pbTitlePageImagePictureBox";
            this.m_pbTitlePageImagePictureBox.Size = new System.Drawing.Size(164, 376);
            this.m_pbTitlePageImagePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_pbTitlePageImagePictureBox.TabIndex = 5;
            this.m_pbTitlePageImagePictureBox.TabStop = false;
            //
            // m_lTitlePageWelcomeLabel
            //
            this.m_lTitlePageWelcomeLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_lTitlePageWelcomeLabel.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.m_lTitlePageWelcomeLabel.Location = new System.Drawing.Point(180, 12);
            this.m_lTitlePageWelcomeLabel.Name = "m_lTitlePageWelcomeLabel";
            this.m_lTitlePageWelcomeLabel.Size = new System.Drawing.Size(360, 40);
            this.m_lTitlePageWelcomeLabel.TabIndex = 10;
            this.m_lTitlePageWelcomeLabel.Text = "Welcome to the Oracle Custom Class Wizard";
            //
            // m_lTitlePageWizardDescriptionLabel
            //
            this.m_lTitlePageWizardDescriptionLabel.Location = new System.Drawing.Point(180, 72);
            this.m_lTitlePageWizardDescriptionLabel.Name = "m_lTitlePageWizardDescriptionLabel";
            this.m_lTitlePageWizardDescriptionLabel.Size = new System.Drawing.Size(340, 100);
            this.m_lTitlePageWizardDescriptionLabel.TabIndex = 15;
            this.m_lTitlePageWizardDescriptionLabel.Text = "The Oracle Custom Class Wizard generates .NET custom classes in C#, VB.NET and Managed C++ languages. These classes can be used to build MELTALIN.NET applications that work with Oracle User Defined Types.";
            //
            // m_cbTitlePageShowCheckBox
            //
            this.m_cbTitlePageShowCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cbTitlePageShowCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_cbTitlePageShowCheckBox.Location = new System.Drawing.Point(182, 303);
            this.m_cbTitlePageShowCheckBox.Name = "m_cbTitlePageShowCheckBox";
            this.m_cbTitlePageShowCheckBox.Size = new System.Drawing.Size(190, 24);
            this.m_cbTitlePageShowCheckBox.TabIndex = 20;
            this.m_cbTitlePageShowCheckBox.Text = "&Do not show this page again.";
            this.m_cbTitlePageShowCheckBox.UseVisualStyleBackColor = false;
            this.m_cbTitlePageShowCheckBox.CheckedChanged += new System.EventHandler(this.OnTitlePageShowCheckBox_CheckedChanged);
            //
            // m_lTitlePageClickNext
            //
            this.m_lTitlePageClickNext.Location = new System.Drawing.Point(182, 343);
            this.m_lTitlePageClickNext.Name = "m_lTitlePageClickNext";
            this.m_lTitlePageClickNext.Size = new System.Drawing.Size(304, 16);
            this.m_lTitlePageClickNext.TabIndex = 25;
            this.m_lTitlePageClickNext.Text = "Click Next to continue.";
            //
            // m_dpTypesPageDetailsContainer
            //
            this.m_dpTypesPageDetailsContainer.ActivePanel = null;
            this.m_dpTypesPageDetailsContainer.Controls.Add(this.m_pTypesPageDetailsPanel);
            this.m_dpTypesPageDetailsContainer.Location = new System.Drawing.Point(208, 96);
            this.m_dpTypesPageDetailsContainer.Name = "m_dpTypesPageDetailsContainer";
            this.m_dpTypesPageDetailsContainer.NoActivePanelSize = new System.Drawing.Size(150, 150);
            this.m_dpTypesPageDetailsContainer.Size = new System.Drawing.Size(328, 280);
            this.m_dpTypesPageDetailsContainer.TabIndex = 39;
            this.m_dpTypesPageDetailsContainer.UsePanelSize = false;
            //
            // m_pTypesPageDetailsPanel
            //
            this.m_pTypesPageDetailsPanel.Controls.Add(this.m_gbTypesPageCustomDetailsGroupBox);
            this.m_pTypesPageDetailsPanel.Name = "m_pTypesPageDetailsPanel";
            this.m_pTypesPageDetailsPanel.Size = new System.Drawing.Size(328, 280);
            this.m_pTypesPageDetailsPanel.TabIndex = 0;
            //
            // m_gbTypesPageCustomDetailsGroupBox
            //
            this.m_gbTypesPageCustomDetailsGroupBox.Controls.Add(this.m_pCustomClassDetailsPanel);
            this.m_gbTypesPageCustomDetailsGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_gbTypesPageCustomDetailsGroupBox.Location = new System.Drawing.Point(0, 8);
            this.m_gbTypesPageCustomDetailsGroupBox.Name = "m_gbTypesPageCustomDetailsGroupBox";
            this.m_gbTypesPageCustomDetailsGroupBox.Size = new System.Drawing.Size(320, 256);
            this.m_gbTypesPageCustomDetailsGroupBox.TabIndex = 3;
            this.m_gbTypesPageCustomDetailsGroupBox.TabStop = false;
            this.m_gbTypesPageCustomDetailsGroupBox.Text = "Custom Class Details";
            //
            // m_pCustomClassDetailsPanel
            //
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_lTypesPageFileNameLabel);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_tbTypesPageFileNameTextBox);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_lTypesPageProjectLabel);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_cbTypesPageProjectCombo);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_lTypesPageNamespaceLabel);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_ckTypesPageNamespaceInherit);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_tbTypesPageNamespaceTextBox);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_lTypesPageClassLabel);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_tbTypesPageClassNameTextBox);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_lTypesPageSuperClassNameLabel);
            this.m_pCustomClassDetailsPanel.Controls.Add(this.m_tbTypesPageSuperClassTextBox);
            this.m_pCustomClassDetailsPanel.Location = new System.Drawing.Point(3, 17);
            this.m_pCustomClassDetailsPanel.Name = "m_pCustomClassDetailsPanel";
            this.m_pCustomClassDetailsPanel.Size = new System.Drawing.Size(314, 236);
            this.m_pCustomClassDetailsPanel.TabIndex = 0;
            //
            // m_lTypesPageFileNameLabel
            // 
            this.m_lTypesPageFileNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lTypesPageFileNameLabel.Location = new System.Drawing.Point(12, 0);
            this.m_lTypesPageFileNameLabel.Name = "m_lTypesPageFileNameLabel";
            this.m_lTypesPageFileNameLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lTypesPageFileNameLabel.TabIndex = 42;
            this.m_lTypesPageFileNameLabel.Text = "&File name:";
            this.m_lTypesPageFileNameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_tbTypesPageFileNameTextBox
            // 
            this.m_tbTypesPageFileNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tbTypesPageFileNameTextBox.Location = new System.Drawing.Point(12, 24);
            this.m_tbTypesPageFileNameTextBox.Name = "m_tbTypesPageFileNameTextBox";
            this.m_tbTypesPageFileNameTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbTypesPageFileNameTextBox.TabIndex = 43;
            //
            // m_lTypesPageProjectLabel
            //
            this.m_lTypesPageProjectLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lTypesPageProjectLabel.Location = new System.Drawing.Point(12, 45);
            this.m_lTypesPageProjectLabel.Name = "m_lTypesPageProjectLabel";
            this.m_lTypesPageProjectLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lTypesPageProjectLabel.TabIndex = 44;
            this.m_lTypesPageProjectLabel.Text = "&Project:";
            this.m_lTypesPageProjectLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_cbTypesPageProjectCombo
            //
            this.m_cbTypesPageProjectCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbTypesPageProjectCombo.Location = new System.Drawing.Point(12, 69);
            this.m_cbTypesPageProjectCombo.Name = "m_cbTypesPageProjectCombo";
            this.m_cbTypesPageProjectCombo.Size = new System.Drawing.Size(288, 21);
            this.m_cbTypesPageProjectCombo.TabIndex = 45;
            this.m_cbTypesPageProjectCombo.SelectionChangeCommitted += new System.EventHandler(this.OnTypeProjectSelectionCommitted);
            //
            // m_lTypesPageNamespaceLabel
            // 
            this.m_lTypesPageNamespaceLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lTypesPageNamespaceLabel.Location = new System.Drawing.Point(12, 90);
            this.m_lTypesPageNamespaceLabel.Name = "m_lTypesPageNamespaceLabel";
            this.m_lTypesPageNamespaceLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lTypesPageNamespaceLabel.TabIndex = 47;
            this.m_lTypesPageNamespaceLabel.Text = "N&amespace:";
            this.m_lTypesPageNamespaceLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_ckTypesPageNamespaceInherit
            // 
            this.m_ckTypesPageNamespaceInherit.Checked = true;
            this.m_ckTypesPageNamespaceInherit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_ckTypesPageNamespaceInherit.Location = new System.Drawing.Point(152, 96);
            this.m_ckTypesPageNamespaceInherit.Name = "m_ckTypesPageNamespaceInherit";
            this.m_ckTypesPageNamespaceInherit.Size = new System.Drawing.Size(144, 18);
            this.m_ckTypesPageNamespaceInherit.TabIndex = 46;
            this.m_ckTypesPageNamespaceInherit.Text = "&Inherit from Project";
            this.m_ckTypesPageNamespaceInherit.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.m_ckTypesPageNamespaceInherit.CheckedChanged += new System.EventHandler(this.OnTypeProjectChanged);
            //
            // m_tbTypesPageNamespaceTextBox
            // 
            this.m_tbTypesPageNamespaceTextBox.Location = new System.Drawing.Point(12, 114);
            this.m_tbTypesPageNamespaceTextBox.Name = "m_tbTypesPageNamespaceTextBox";
            this.m_tbTypesPageNamespaceTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbTypesPageNamespaceTextBox.TabIndex = 48;
            //
            // m_lTypesPageClassLabel
            // 
            this.m_lTypesPageClassLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lTypesPageClassLabel.Location = new System.Drawing.Point(12, 135);
            this.m_lTypesPageClassLabel.Name = "m_lTypesPageClassLabel";
            this.m_lTypesPageClassLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lTypesPageClassLabel.TabIndex = 49;
            this.m_lTypesPageClassLabel.Text = "C&lass name:";
            this.m_lTypesPageClassLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_tbTypesPageClassNameTextBox
            // 
            this.m_tbTypesPageClassNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tbTypesPageClassNameTextBox.Location = new System.Drawing.Point(12, 159);
            this.m_tbTypesPageClassNameTextBox.Name = "m_tbTypesPageClassNameTextBox";
            this.m_tbTypesPageClassNameTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbTypesPageClassNameTextBox.TabIndex = 50;
            //
            // m_lTypesPageSuperClassNameLabel
            // 
            this.m_lTypesPageSuperClassNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lTypesPageSuperClassNameLabel.Location = new System.Drawing.Point(12, 180);
            this.m_lTypesPageSuperClassNameLabel.Name = "m_lTypesPageSuperClassNameLabel";
            this.m_lTypesPageSuperClassNameLabel.Size = new System.Drawing.Size(100, 22);
            this.m_lTypesPageSuperClassNameLabel.TabIndex = 51;
            this.m_lTypesPageSuperClassNameLabel.Text = "&Super class name:";
            this.m_lTypesPageSuperClassNameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_tbTypesPageSuperClassTextBox
            // 
            this.m_tbTypesPageSuperClassTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tbTypesPageSuperClassTextBox.Location = new System.Drawing.Point(12, 204);
            this.m_tbTypesPageSuperClassTextBox.Name = "m_tbTypesPageSuperClassTextBox";
            this.m_tbTypesPageSuperClassTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbTypesPageSuperClassTextBox.TabIndex = 52;
            //
            // m_dpCustAttr
            //
            this.m_dpCustAttr.Controls.Add(this.m_dpcCustAttrDetailsContainer);
            this.m_dpCustAttr.Controls.Add(this.m_dpcCustAttrTreeViewPanelContainer);
            this.m_dpCustAttr.Controls.Add(this.m_lCustAttrPageDescriptionLabel);
            this.m_dpCustAttr.Controls.Add(this.m_pCustAttrBannerPanel);
            this.m_dpCustAttr.Name = "m_dpCustAttr";
            this.m_dpCustAttr.Size = new System.Drawing.Size(546, 376);
            this.m_dpCustAttr.TabIndex = 1;
            //
            // m_dpcCustAttrDetailsContainer
            //
            this.m_dpcCustAttrDetailsContainer.ActivePanel = null;
            this.m_dpcCustAttrDetailsContainer.Controls.Add(this.m_dpCustAttrDetailsPanel);
            this.m_dpcCustAttrDetailsContainer.Controls.Add(this.m_dpCustAttrTypePanel);
            this.m_dpcCustAttrDetailsContainer.Location = new System.Drawing.Point(208, 96);
            this.m_dpcCustAttrDetailsContainer.Name = "m_dpcCustAttrDetailsContainer";
            this.m_dpcCustAttrDetailsContainer.NoActivePanelSize = new System.Drawing.Size(150, 150);
            this.m_dpcCustAttrDetailsContainer.Size = new System.Drawing.Size(328, 280);
            this.m_dpcCustAttrDetailsContainer.TabIndex = 47;
            this.m_dpcCustAttrDetailsContainer.UsePanelSize = false;
            //
            // m_dpCustAttrDetailsPanel
            //
            this.m_dpCustAttrDetailsPanel.Controls.Add(this.m_gbCustAttrPageGroupBox);
            this.m_dpCustAttrDetailsPanel.Name = "m_dpCustAttrDetailsPanel";
            this.m_dpCustAttrDetailsPanel.Size = new System.Drawing.Size(328, 280);
            this.m_dpCustAttrDetailsPanel.TabIndex = 0;
            //
            // m_gbCustAttrPageGroupBox
            //
            this.m_gbCustAttrPageGroupBox.Controls.Add(this.m_pCustAttrDetailsPanel);
            this.m_gbCustAttrPageGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_gbCustAttrPageGroupBox.Location = new System.Drawing.Point(0, 8);
            this.m_gbCustAttrPageGroupBox.Name = "m_gbCustAttrPageGroupBox";
            this.m_gbCustAttrPageGroupBox.Size = new System.Drawing.Size(320, 256);
            this.m_gbCustAttrPageGroupBox.TabIndex = 65;
            this.m_gbCustAttrPageGroupBox.TabStop = false;
            this.m_gbCustAttrPageGroupBox.Text = "Attribute Details";
            //
            // m_pCustAttrDetailsPanel
            // 
            this.m_pCustAttrDetailsPanel.AutoScroll = true;
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_lCustAttrPropNameLabel);
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_tbCustAttrPropNameTextBox);
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_lCustAttrDbTypeLabel);
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_tbCustAttrDbTypeTextBox);
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_lCustAttrNetTypeLabel);
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_cbCustAttrNetTypeComboBox);
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_lCustAttrClassAttrLabel);
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_tbCustAttrClassAttrTextBox);
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_lCustAttrPropAccessLabel);
            this.m_pCustAttrDetailsPanel.Controls.Add(this.m_cobCustAttrPropAccessComboBox);
            this.m_pCustAttrDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pCustAttrDetailsPanel.Location = new System.Drawing.Point(3, 17);
            this.m_pCustAttrDetailsPanel.Name = "m_pCustAttrDetailsPanel";
            this.m_pCustAttrDetailsPanel.Size = new System.Drawing.Size(314, 236);
            this.m_pCustAttrDetailsPanel.TabIndex = 0;
            //
            // m_lCustAttrPropNameLabel
            // 
            this.m_lCustAttrPropNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrPropNameLabel.Location = new System.Drawing.Point(12, 0);
            this.m_lCustAttrPropNameLabel.Name = "m_lCustAttrPropNameLabel";
            this.m_lCustAttrPropNameLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lCustAttrPropNameLabel.TabIndex = 64;
            this.m_lCustAttrPropNameLabel.Text = "&Property name:";
            this.m_lCustAttrPropNameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_tbCustAttrPropNameTextBox
            // 
            this.m_tbCustAttrPropNameTextBox.Location = new System.Drawing.Point(12, 24);
            this.m_tbCustAttrPropNameTextBox.Name = "m_tbCustAttrPropNameTextBox";
            this.m_tbCustAttrPropNameTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbCustAttrPropNameTextBox.TabIndex = 65;
            //
            // m_lCustAttrDbTypeLabel
            // 
            this.m_lCustAttrDbTypeLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrDbTypeLabel.Location = new System.Drawing.Point(12, 45);
            this.m_lCustAttrDbTypeLabel.Name = "m_lCustAttrDbTypeLabel";
            this.m_lCustAttrDbTypeLabel.Size = new System.Drawing.Size(118, 22);
            this.m_lCustAttrDbTypeLabel.TabIndex = 66;
            this.m_lCustAttrDbTypeLabel.Text = "&Database type:";
            this.m_lCustAttrDbTypeLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_tbCustAttrDbTypeTextBox
            // 
            this.m_tbCustAttrDbTypeTextBox.Enabled = false;
            this.m_tbCustAttrDbTypeTextBox.Location = new System.Drawing.Point(12, 69);
            this.m_tbCustAttrDbTypeTextBox.Name = "m_tbCustAttrDbTypeTextBox";
            this.m_tbCustAttrDbTypeTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbCustAttrDbTypeTextBox.TabIndex = 67;
            //
            // m_lCustAttrNetTypeLabel
            // 
            this.m_lCustAttrNetTypeLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrNetTypeLabel.Location = new System.Drawing.Point(12, 90);
            this.m_lCustAttrNetTypeLabel.Name = "m_lCustAttrNetTypeLabel";
            this.m_lCustAttrNetTypeLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lCustAttrNetTypeLabel.TabIndex = 68;
            this.m_lCustAttrNetTypeLabel.Text = ".NET data &type:";
            this.m_lCustAttrNetTypeLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_cbCustAttrNetTypeComboBox
            //
            this.m_cbCustAttrNetTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCustAttrNetTypeComboBox.Location = new System.Drawing.Point(12, 114);
            this.m_cbCustAttrNetTypeComboBox.Name = "m_cbCustAttrNetTypeComboBox";
            this.m_cbCustAttrNetTypeComboBox.Size = new System.Drawing.Size(288, 21);
            this.m_cbCustAttrNetTypeComboBox.TabIndex = 69;
            //
            // m_lCustAttrClassAttrLabel
            // 
            this.m_lCustAttrClassAttrLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrClassAttrLabel.Location = new System.Drawing.Point(12, 135);
            this.m_lCustAttrClassAttrLabel.Name = "m_lCustAttrClassAttrLabel";
            this.m_lCustAttrClassAttrLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lCustAttrClassAttrLabel.TabIndex = 70;
            this.m_lCustAttrClassAttrLabel.Text = "C&lass name:";
            this.m_lCustAttrClassAttrLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_tbCustAttrClassAttrTextBox
            // 
            this.m_tbCustAttrClassAttrTextBox.Enabled = false;
            this.m_tbCustAttrClassAttrTextBox.Location = new System.Drawing.Point(12, 159);
            this.m_tbCustAttrClassAttrTextBox.Name = "m_tbCustAttrClassAttrTextBox";
            this.m_tbCustAttrClassAttrTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbCustAttrClassAttrTextBox.TabIndex = 71;
            //
            // m_lCustAttrPropAccessLabel
            // 
            this.m_lCustAttrPropAccessLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrPropAccessLabel.Location = new System.Drawing.Point(12, 180);
            this.m_lCustAttrPropAccessLabel.Name = "m_lCustAttrPropAccessLabel";
            this.m_lCustAttrPropAccessLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lCustAttrPropAccessLabel.TabIndex = 72;
            this.m_lCustAttrPropAccessLabel.Text = "P&roperty access:";
            this.m_lCustAttrPropAccessLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_cobCustAttrPropAccessComboBox
            //
            this.m_cobCustAttrPropAccessComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cobCustAttrPropAccessComboBox.Location = new System.Drawing.Point(12, 204);
            this.m_cobCustAttrPropAccessComboBox.Name = "m_cobCustAttrPropAccessComboBox";
            this.m_cobCustAttrPropAccessComboBox.Size = new System.Drawing.Size(288, 21);
            this.m_cobCustAttrPropAccessComboBox.TabIndex = 73;
            //
            // m_dpCustAttrTypePanel
            //
            this.m_dpCustAttrTypePanel.Controls.Add(this.m_dpcCustAttrClassDetailsGroupBox);
            this.m_dpCustAttrTypePanel.Name = "m_dpCustAttrTypePanel";
            this.m_dpCustAttrTypePanel.Size = new System.Drawing.Size(328, 280);
            this.m_dpCustAttrTypePanel.TabIndex = 1;
            //
            // m_dpcCustAttrClassDetailsGroupBox
            //
            this.m_dpcCustAttrClassDetailsGroupBox.Controls.Add(this.m_pCustattrCustClassDetailsPanel);
            this.m_dpcCustAttrClassDetailsGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_dpcCustAttrClassDetailsGroupBox.Location = new System.Drawing.Point(0, 8);
            this.m_dpcCustAttrClassDetailsGroupBox.Name = "m_dpcCustAttrClassDetailsGroupBox";
            this.m_dpcCustAttrClassDetailsGroupBox.Size = new System.Drawing.Size(320, 256);
            this.m_dpcCustAttrClassDetailsGroupBox.TabIndex = 53;
            this.m_dpcCustAttrClassDetailsGroupBox.TabStop = false;
            this.m_dpcCustAttrClassDetailsGroupBox.Text = "Custom Class Details";
            //
            // m_pCustattrCustClassDetailsPanel
            //
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_cbCustAttrProjectComboBox);
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_lCustAttrProjectLabel);
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_tbCustAttrSuperClassTextBox);
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_tbCustAttrClassNameTextBox);
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_tbCustAttrNamespaceTextBox);
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_tbCustAttrFilenameTextBox);
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_lCustAttrSuperClassLabel);
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_lCustAttrClassNameLabel);
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_lCustAttrNamespaceLabel);
            this.m_pCustattrCustClassDetailsPanel.Controls.Add(this.m_lCustAttrFilenameLabel);
            this.m_pCustattrCustClassDetailsPanel.Enabled = false;
            this.m_pCustattrCustClassDetailsPanel.Location = new System.Drawing.Point(3, 17);
            this.m_pCustattrCustClassDetailsPanel.Name = "m_pCustattrCustClassDetailsPanel";
            this.m_pCustattrCustClassDetailsPanel.Size = new System.Drawing.Size(314, 236);
            this.m_pCustattrCustClassDetailsPanel.TabIndex = 0;
            //
            // m_cbCustAttrProjectComboBox
            //
            this.m_cbCustAttrProjectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbCustAttrProjectComboBox.Location = new System.Drawing.Point(12, 69);
            this.m_cbCustAttrProjectComboBox.Name = "m_cbCustAttrProjectComboBox";
            this.m_cbCustAttrProjectComboBox.Size = new System.Drawing.Size(288, 21);
            this.m_cbCustAttrProjectComboBox.TabIndex = 57;
            //
            // m_lCustAttrProjectLabel
            // 
            this.m_lCustAttrProjectLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrProjectLabel.Location = new System.Drawing.Point(12, 45);
            this.m_lCustAttrProjectLabel.Name = "m_lCustAttrProjectLabel";
            this.m_lCustAttrProjectLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lCustAttrProjectLabel.TabIndex = 56;
            this.m_lCustAttrProjectLabel.Text = "&Project:";
            this.m_lCustAttrProjectLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_tbCustAttrSuperClassTextBox
            // 
            this.m_tbCustAttrSuperClassTextBox.Enabled = false;
            this.m_tbCustAttrSuperClassTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tbCustAttrSuperClassTextBox.Location = new System.Drawing.Point(12, 204);
            this.m_tbCustAttrSuperClassTextBox.Name = "m_tbCustAttrSuperClassTextBox";
            this.m_tbCustAttrSuperClassTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbCustAttrSuperClassTextBox.TabIndex = 64;
            //
            // m_tbCustAttrClassNameTextBox
            // 
            this.m_tbCustAttrClassNameTextBox.Enabled = false;
            this.m_tbCustAttrClassNameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tbCustAttrClassNameTextBox.Location = new System.Drawing.Point(12, 159);
            this.m_tbCustAttrClassNameTextBox.Name = "m_tbCustAttrClassNameTextBox";
            this.m_tbCustAttrClassNameTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbCustAttrClassNameTextBox.TabIndex = 62;
            //
            // m_tbCustAttrNamespaceTextBox
            // 
            this.m_tbCustAttrNamespaceTextBox.Enabled = false;
            this.m_tbCustAttrNamespaceTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tbCustAttrNamespaceTextBox.Location = new System.Drawing.Point(12, 114);
            this.m_tbCustAttrNamespaceTextBox.Name = "m_tbCustAttrNamespaceTextBox";
            this.m_tbCustAttrNamespaceTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbCustAttrNamespaceTextBox.TabIndex = 60;
            //
            // m_tbCustAttrFilenameTextBox
            //
            this.m_tbCustAttrFilenameTextBox.Enabled = false;
            this.m_tbCustAttrFilenameTextBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tbCustAttrFilenameTextBox.Location = new System.Drawing.Point(12, 24);
            this.m_tbCustAttrFilenameTextBox.Name = "m_tbCustAttrFilenameTextBox";
            this.m_tbCustAttrFilenameTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_tbCustAttrFilenameTextBox.TabIndex = 55;
            //
            // m_lCustAttrSuperClassLabel
            // 
            this.m_lCustAttrSuperClassLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrSuperClassLabel.Location = new System.Drawing.Point(12, 180);
            this.m_lCustAttrSuperClassLabel.Name = "m_lCustAttrSuperClassLabel";
            this.m_lCustAttrSuperClassLabel.Size = new System.Drawing.Size(100, 22);
            this.m_lCustAttrSuperClassLabel.TabIndex = 63;
            this.m_lCustAttrSuperClassLabel.Text = "&Super class name:";
            this.m_lCustAttrSuperClassLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_lCustAttrClassNameLabel
            // 
            this.m_lCustAttrClassNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrClassNameLabel.Location = new System.Drawing.Point(12, 135);
            this.m_lCustAttrClassNameLabel.Name = "m_lCustAttrClassNameLabel";
            this.m_lCustAttrClassNameLabel.Size = new System.Drawing.Size(72, 22);
            this.m_lCustAttrClassNameLabel.TabIndex = 61;
            this.m_lCustAttrClassNameLabel.Text = "C&lass name:";
            this.m_lCustAttrClassNameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_lCustAttrNamespaceLabel
            // 
            this.m_lCustAttrNamespaceLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrNamespaceLabel.Location = new System.Drawing.Point(12, 90);
            this.m_lCustAttrNamespaceLabel.Name = "m_lCustAttrNamespaceLabel";
            this.m_lCustAttrNamespaceLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lCustAttrNamespaceLabel.TabIndex = 58;
            this.m_lCustAttrNamespaceLabel.Text = "N&amespace:";
            this.m_lCustAttrNamespaceLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_lCustAttrFilenameLabel
            //
            this.m_lCustAttrFilenameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lCustAttrFilenameLabel.Location = new System.Drawing.Point(12, 0);
            this.m_lCustAttrFilenameLabel.Name = "m_lCustAttrFilenameLabel";
            this.m_lCustAttrFilenameLabel.Size = new System.Drawing.Size(96, 22);
            this.m_lCustAttrFilenameLabel.TabIndex = 54;
            this.m_lCustAttrFilenameLabel.Text = "&File name:";
            this.m_lCustAttrFilenameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_dpcCustAttrTreeViewPanelContainer
            //
            this.m_dpcCustAttrTreeViewPanelContainer.ActivePanel = null;
            this.m_dpcCustAttrTreeViewPanelContainer.Controls.Add(this.m_dpCustAttrPanel);
            this.m_dpcCustAttrTreeViewPanelContainer.Location = new System.Drawing.Point(8, 96);
            this.m_dpcCustAttrTreeViewPanelContainer.Name = "m_dpcCustAttrTreeViewPanelContainer";
            this.m_dpcCustAttrTreeViewPanelContainer.NoActivePanelSize = new System.Drawing.Size(150, 150);
            this.m_dpcCustAttrTreeViewPanelContainer.Size = new System.Drawing.Size(192, 280);
            this.m_dpcCustAttrTreeViewPanelContainer.TabIndex = 46;
            this.m_dpcCustAttrTreeViewPanelContainer.UsePanelSize = false;
            //
            // m_dpCustAttrPanel
            //
            this.m_dpCustAttrPanel.Controls.Add(this.m_tvcCustAttrPageTreeViewCtl);
            this.m_dpCustAttrPanel.Controls.Add(this.m_lCustAttrPageAttributesLabel);
            this.m_dpCustAttrPanel.Name = "m_dpCustAttrPanel";
            this.m_dpCustAttrPanel.Size = new System.Drawing.Size(192, 280);
            this.m_dpCustAttrPanel.TabIndex = 0;
            //
            // m_tvcCustAttrPageTreeViewCtl
            //
            this.m_tvcCustAttrPageTreeViewCtl.CheckBoxes = true;
            this.m_tvcCustAttrPageTreeViewCtl.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_tvcCustAttrPageTreeViewCtl.HideSelection = false;
            this.m_tvcCustAttrPageTreeViewCtl.Location = new System.Drawing.Point(8, 24);
            this.m_tvcCustAttrPageTreeViewCtl.Name = "m_tvcCustAttrPageTreeViewCtl";
            this.m_tvcCustAttrPageTreeViewCtl.Size = new System.Drawing.Size(172, 240);
            this.m_tvcCustAttrPageTreeViewCtl.TabIndex = 42;
            this.m_tvcCustAttrPageTreeViewCtl.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnCheckingAttibutes);
            this.m_tvcCustAttrPageTreeViewCtl.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAttributesSelection);
            this.m_tvcCustAttrPageTreeViewCtl.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnAttributesSelecting);
            //
            // m_lCustAttrPageAttributesLabel
            //
            this.m_lCustAttrPageAttributesLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_lCustAttrPageAttributesLabel.Location = new System.Drawing.Point(8, 8);
            this.m_lCustAttrPageAttributesLabel.Name = "m_lCustAttrPageAttributesLabel";
            this.m_lCustAttrPageAttributesLabel.Size = new System.Drawing.Size(88, 16);
            this.m_lCustAttrPageAttributesLabel.TabIndex = 41;
            this.m_lCustAttrPageAttributesLabel.Text = "Attribut&es";
            //
            // m_lCustAttrPageDescriptionLabel
            //
            this.m_lCustAttrPageDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lCustAttrPageDescriptionLabel.Location = new System.Drawing.Point(8, 64);
            this.m_lCustAttrPageDescriptionLabel.Name = "m_lCustAttrPageDescriptionLabel";
            this.m_lCustAttrPageDescriptionLabel.Size = new System.Drawing.Size(520, 30);
            this.m_lCustAttrPageDescriptionLabel.TabIndex = 38;
            this.m_lCustAttrPageDescriptionLabel.Text = "Select and specify details of the attributes you wish to include in the generated code.";
            this.m_lCustAttrPageDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // m_pCustAttrBannerPanel
            //
            this.m_pCustAttrBannerPanel.BackColor = System.Drawing.Color.White;
            this.m_pCustAttrBannerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pCustAttrBannerPanel.Controls.Add(this.m_lCustAttrBannerLabel);
            this.m_pCustAttrBannerPanel.Controls.Add(this.m_pbCustAttrBannerPictureBox);
            this.m_pCustAttrBannerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pCustAttrBannerPanel.Location = new System.Drawing.Point(0, 0);
            this.m_pCustAttrBannerPanel.Name = "m_pCustAttrBannerPanel";
            this.m_pCustAttrBannerPanel.Size = new System.Drawing.Size(546, 56);
            this.m_pCustAttrBannerPanel.TabIndex = 36;
            //
            // m_lCustAttrBannerLabel
            //
            this.m_lCustAttrBannerLabel.BackColor = System.Drawing.Color.White;
            this.m_lCustAttrBannerLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.m_lCustAttrBannerLabel.Location = new System.Drawing.Point(8, 16);
            this.m_lCustAttrBannerLabel.Name = "m_lCustAttrBannerLabel";
            this.m_lCustAttrBannerLabel.Size = new System.Drawing.Size(432, 24);
            this.m_lCustAttrBannerLabel.TabIndex = 11;
            this.m_lCustAttrBannerLabel.Text = "Customize Attributes";
            //
            // m_pbCustAttrBannerPictureBox
            //
            this.m_pbCustAttrBannerPictureBox.BackColor = System.Drawing.Color.White;
            this.m_pbCustAttrBannerPictureBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_pbCustAttrBannerPictureBox.Location = new System.Drawing.Point(484, 0);
            this.m_pbCustAttrBannerPictureBox.Name = "m_pbCustAttrBannerPictureBox";
            this.m_pbCustAttrBannerPictureBox.Size = new System.Drawing.Size(60, 54);
            this.m_pbCustAttrBannerPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_pbCustAttrBannerPictureBox.TabIndex = 12;
            this.m_pbCustAttrBannerPictureBox.TabStop = false;
            //
            // m_dpResults
            //
            this.m_dpResults.Controls.Add(this.m_resultsTreeView);
            this.m_dpResults.Controls.Add(this.m_lResultsPageDescLabel);
            this.m_dpResults.Controls.Add(this.m_lResultsPageInfoLabel);
            this.m_dpResults.Controls.Add(this.m_dpResultsPageBannerPanel);
            this.m_dpResults.Name = "m_dpResults";
            this.m_dpResults.Size = new System.Drawing.Size(546, 376);
            this.m_dpResults.TabIndex = 5;
            //
            // m_resultsTreeView
            //
            this.m_resultsTreeView.Location = new System.Drawing.Point(8, 124);
            this.m_resultsTreeView.Name = "m_resultsTreeView";
            this.m_resultsTreeView.Size = new System.Drawing.Size(520, 248);
            this.m_resultsTreeView.TabIndex = 27;
            //
            // m_lResultsPageDescLabel
            //
            this.m_lResultsPageDescLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lResultsPageDescLabel.Location = new System.Drawing.Point(8, 104);
            this.m_lResultsPageDescLabel.Name = "m_lResultsPageDescLabel";
            this.m_lResultsPageDescLabel.Size = new System.Drawing.Size(280, 16);
            this.m_lResultsPageDescLabel.TabIndex = 26;
            this.m_lResultsPageDescLabel.Text = "The following steps will be performed:";
            this.m_lResultsPageDescLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            //
            // m_lResultsPageInfoLabel
            //
            this.m_lResultsPageInfoLabel.Location = new System.Drawing.Point(8, 64);
            this.m_lResultsPageInfoLabel.Name = "m_lResultsPageInfoLabel";
            this.m_lResultsPageInfoLabel.Size = new System.Drawing.Size(520, 32);
            this.m_lResultsPageInfoLabel.TabIndex = 10;
            this.m_lResultsPageInfoLabel.Text = "You have completed specifying the information needed for the Oracle Custom Class Wizard. Use the Back button to modify any of the values specified in the previous steps. Click Finish to complete.";
            //
            // m_dpResultsPageBannerPanel
            //
            this.m_dpResultsPageBannerPanel.BackColor = System.Drawing.Color.White;
            this.m_dpResultsPageBannerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_dpResultsPageBannerPanel.Controls.Add(this.m_pbResultsPageBannerImagePictureBox);
            this.m_dpResultsPageBannerPanel.Controls.Add(this.m_lResultsPageCaptionLabel);
            this.m_dpResultsPageBannerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_dpResultsPageBannerPanel.Location = new System.Drawing.Point(0, 0);
            this.m_dpResultsPageBannerPanel.Name = "m_dpResultsPageBannerPanel";
            this.m_dpResultsPageBannerPanel.Size = new System.Drawing.Size(546, 56);
            this.m_dpResultsPageBannerPanel.TabIndex = 5;
            //
            // m_pbResultsPageBannerImagePictureBox
            //
            this.m_pbResultsPageBannerImagePictureBox.BackColor = System.Drawing.Color.White;
            this.m_pbResultsPageBannerImagePictureBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_pbResultsPageBannerImagePictureBox.Location = new System.Drawing.Point(484, 0);
            this.m_pbResultsPageBannerImagePictureBox.Name = "m_pbResultsPageBannerImagePictureBox";
            this.m_pbResultsPageBannerImagePictureBox.Size = new System.Drawing.Size(60, 54);
            this.m_pbResultsPageBannerImagePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_pbResultsPageBannerImagePictureBox.TabIndex = 0;
            this.m_pbResultsPageBannerImagePictureBox.TabStop = false;
            //
            // m_lResultsPageCaptionLabel
            //
            this.m_lResultsPageCaptionLabel.AutoSize = true;
            this.m_lResultsPageCaptionLabel.BackColor = System.Drawing.Color.White;
            this.m_lResultsPageCaptionLabel.CausesValidation = false;
            this.m_lResultsPageCaptionLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.m_lResultsPageCaptionLabel.Location = new System.Drawing.Point(8, 16);
            this.m_lResultsPageCaptionLabel.Name = "m_lResultsPageCaptionLabel";
            this.m_lResultsPageCaptionLabel.Size = new System.Drawing.Size(74, 17);
            this.m_lResultsPageCaptionLabel.TabIndex = 5;
            this.m_lResultsPageCaptionLabel.Text = "Summary";
            this.m_lResultsPageCaptionLabel.UseMnemonic = false;
            //
            // m_lTypesPageDescriptionLabel
            //
            this.m_lTypesPageDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lTypesPageDescriptionLabel.Location = new System.Drawing.Point(8, 64);
            this.m_lTypesPageDescriptionLabel.Name = "m_lTypesPageDescriptionLabel";
            this.m_lTypesPageDescriptionLabel.Size = new System.Drawing.Size(520, 30);
            this.m_lTypesPageDescriptionLabel.TabIndex = 24;
            this.m_lTypesPageDescriptionLabel.Text = "Select a user defined type on the left, then configure the details of generated code on the right.";
            this.m_lTypesPageDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // m_pTypesPageBannerPanel
            //
            this.m_pTypesPageBannerPanel.BackColor = System.Drawing.Color.White;
            this.m_pTypesPageBannerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pTypesPageBannerPanel.Controls.Add(this.m_pbTypesPageBannerImagePictureBox);
            this.m_pTypesPageBannerPanel.Controls.Add(this.m_lTypesPageBannerTextLabel);
            this.m_pTypesPageBannerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pTypesPageBannerPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_pTypesPageBannerPanel.Location = new System.Drawing.Point(0, 0);
            this.m_pTypesPageBannerPanel.Name = "m_pTypesPageBannerPanel";
            this.m_pTypesPageBannerPanel.Size = new System.Drawing.Size(546, 56);
            this.m_pTypesPageBannerPanel.TabIndex = 5;
            //
            // m_pbTypesPageBannerImagePictureBox
            //
            this.m_pbTypesPageBannerImagePictureBox.BackColor = System.Drawing.Color.White;
            this.m_pbTypesPageBannerImagePictureBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_pbTypesPageBannerImagePictureBox.Location = new System.Drawing.Point(484, 0);
            this.m_pbTypesPageBannerImagePictureBox.Name = "m_pbTypesPageBannerImagePictureBox";
            this.m_pbTypesPageBannerImagePictureBox.Size = new System.Drawing.Size(60, 54);
            this.m_pbTypesPageBannerImagePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_pbTypesPageBannerImagePictureBox.TabIndex = 0;
            this.m_pbTypesPageBannerImagePictureBox.TabStop = false;
            //
            // m_lTypesPageBannerTextLabel
            //
            this.m_lTypesPageBannerTextLabel.BackColor = System.Drawing.Color.White;
            this.m_lTypesPageBannerTextLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.m_lTypesPageBannerTextLabel.Location = new System.Drawing.Point(8, 16);
            this.m_lTypesPageBannerTextLabel.Name = "m_lTypesPageBannerTextLabel";
            this.m_lTypesPageBannerTextLabel.Size = new System.Drawing.Size(432, 24);
            this.m_lTypesPageBannerTextLabel.TabIndex = 5;
            this.m_lTypesPageBannerTextLabel.Text = "Choose Types and Configure Code Generation Details";
            //
            // m_dpTypes
            //
            this.m_dpTypes.Controls.Add(this.m_pTypesPageBannerPanel);
            this.m_dpTypes.Controls.Add(this.m_lTypesPageDescriptionLabel);
            this.m_dpTypes.Controls.Add(this.m_dpTypesPageTreeViewContainer);
            this.m_dpTypes.Controls.Add(this.m_dpTypesPageDetailsContainer);
            this.m_dpTypes.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_dpTypes.Name = "m_dpTypes";
            this.m_dpTypes.Size = new System.Drawing.Size(546, 376);
            this.m_dpTypes.TabIndex = 0;
            //
            // m_dpTypesPageTreeViewContainer
            //
            this.m_dpTypesPageTreeViewContainer.ActivePanel = null;
            this.m_dpTypesPageTreeViewContainer.Controls.Add(this.m_pTypesPageTreeViewPanel);
            this.m_dpTypesPageTreeViewContainer.Location = new System.Drawing.Point(8, 96);
            this.m_dpTypesPageTreeViewContainer.Name = "m_dpTypesPageTreeViewContainer";
            this.m_dpTypesPageTreeViewContainer.NoActivePanelSize = new System.Drawing.Size(150, 150);
            this.m_dpTypesPageTreeViewContainer.Size = new System.Drawing.Size(192, 280);
            this.m_dpTypesPageTreeViewContainer.TabIndex = 38;
            this.m_dpTypesPageTreeViewContainer.UsePanelSize = false;
            //
            // m_pTypesPageTreeViewPanel
            //
            this.m_pTypesPageTreeViewPanel.Controls.Add(this.m_tvcTypesTreeViewCtl);
            this.m_pTypesPageTreeViewPanel.Controls.Add(this.m_lTypesPageObjectTypesCaptionLabel);
            this.m_pTypesPageTreeViewPanel.Name = "m_pTypesPageTreeViewPanel";
            this.m_pTypesPageTreeViewPanel.Size = new System.Drawing.Size(192, 280);
            this.m_pTypesPageTreeViewPanel.TabIndex = 0;
            //
            // m_tvcTypesTreeViewCtl
            //
            this.m_tvcTypesTreeViewCtl.CheckBoxes = true;
            this.m_tvcTypesTreeViewCtl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_tvcTypesTreeViewCtl.HideSelection = false;
            this.m_tvcTypesTreeViewCtl.Location = new System.Drawing.Point(8, 24);
            this.m_tvcTypesTreeViewCtl.Name = "m_tvcTypesTreeViewCtl";
            this.m_tvcTypesTreeViewCtl.Size = new System.Drawing.Size(172, 240);
            this.m_tvcTypesTreeViewCtl.TabIndex = 28;
            this.m_tvcTypesTreeViewCtl.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnCheckingObjectType);
            this.m_tvcTypesTreeViewCtl.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnObjectTypeSelection);
            this.m_tvcTypesTreeViewCtl.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnObjectTypeSelecting);
            //
            // m_lTypesPageObjectTypesCaptionLabel
            //
            this.m_lTypesPageObjectTypesCaptionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_lTypesPageObjectTypesCaptionLabel.Location = new System.Drawing.Point(8, 8);
            this.m_lTypesPageObjectTypesCaptionLabel.Name = "m_lTypesPageObjectTypesCaptionLabel";
            this.m_lTypesPageObjectTypesCaptionLabel.Size = new System.Drawing.Size(110, 16);
            this.m_lTypesPageObjectTypesCaptionLabel.TabIndex = 27;
            this.m_lTypesPageObjectTypesCaptionLabel.Text = "&Object Types";
            //
            // m_bHelp
            //
            this.m_bHelp.Location = new System.Drawing.Point(8, 387);
            this.m_bHelp.Name = "m_bHelp";
            this.m_bHelp.Size = new System.Drawing.Size(75, 25);
            this.m_bHelp.TabIndex = 9;
            this.m_bHelp.Text = "&Help";
            this.m_bHelp.Click += new System.EventHandler(this.OnHelpButton_Clicked);
            //
            // m_bOk
            //
            this.m_bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_bOk.Location = new System.Drawing.Point(456, 387);
            this.m_bOk.Name = "m_bOk";
            this.m_bOk.Size = new System.Drawing.Size(75, 25);
            this.m_bOk.TabIndex = 8;
            this.m_bOk.Text = "OK";
            this.m_bOk.Visible = false;
            this.m_bOk.Click += new System.EventHandler(this.OnResultsPageOkBtnClicked);
            //
            // OracleUIVClassGenWizard
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(546, 423);
            this.Controls.Add(this.m_bOk);
            this.Controls.Add(this.m_bHelp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVClassGenWizard";
            this.Text = "Oracle Custom Class Wizard";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.Controls.SetChildIndex(this.m_bHelp, 0);
            this.Controls.SetChildIndex(this.m_bOk, 0);
            this.Controls.SetChildIndex(this.m_bBack, 0);
            this.Controls.SetChildIndex(this.m_bNext, 0);
            this.Controls.SetChildIndex(this.m_bFinish, 0);
            this.Controls.SetChildIndex(this.m_bCancel, 0);
            this.Controls.SetChildIndex(this.m_dpcPages, 0);
            this.m_dpcPages.ResumeLayout(false);
            this.m_dpTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbTitlePageImagePictureBox)).EndInit();
            this.m_dpTypesPageDetailsContainer.ResumeLayout(false);
            this.m_pTypesPageDetailsPanel.ResumeLayout(false);
            this.m_gbTypesPageCustomDetailsGroupBox.ResumeLayout(false);
            this.m_pCustomClassDetailsPanel.ResumeLayout(false);
            this.m_pCustomClassDetailsPanel.PerformLayout();
            this.m_dpCustAttr.ResumeLayout(false);
            this.m_dpcCustAttrDetailsContainer.ResumeLayout(false);
            this.m_dpCustAttrDetailsPanel.ResumeLayout(false);
            this.m_gbCustAttrPageGroupBox.ResumeLayout(false);
            this.m_pCustAttrDetailsPanel.ResumeLayout(false);
            this.m_pCustAttrDetailsPanel.PerformLayout();
            this.m_dpCustAttrTypePanel.ResumeLayout(false);
            this.m_dpcCustAttrClassDetailsGroupBox.ResumeLayout(false);
            this.m_pCustattrCustClassDetailsPanel.ResumeLayout(false);
            this.m_pCustattrCustClassDetailsPanel.PerformLayout();
            this.m_dpcCustAttrTreeViewPanelContainer.ResumeLayout(false);
            this.m_dpCustAttrPanel.ResumeLayout(false);
            this.m_pCustAttrBannerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbCustAttrBannerPictureBox)).EndInit();
            this.m_dpResults.ResumeLayout(false);
            this.m_dpResultsPageBannerPanel.ResumeLayout(false);
            this.m_dpResultsPageBannerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbResultsPageBannerImagePictureBox)).EndInit();
            this.m_pTypesPageBannerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pbTypesPageBannerImagePictureBox)).EndInit();
            this.m_dpTypes.ResumeLayout(false);
            this.m_dpTypesPageTreeViewContainer.ResumeLayout(false);
            this.m_pTypesPageTreeViewPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Called from both the constructor and OnStarting, so images, the form title and every
        /// label caption are reloaded from the resource service each time the wizard starts.
        /// </summary>
        private void InitializeFromResourceFile()
        {
            //setup resources from the .resx file by default English native
            this.m_pbTitlePageImagePictureBox.Image = (Bitmap)
                            OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAStartPage);
            this.m_pbTypesPageBannerImagePictureBox.Image = (Bitmap)
                            OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
            this.m_pbResultsPageBannerImagePictureBox.Image = (Bitmap)
                            OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
            this.m_pbCustAttrBannerPictureBox.Image = (Bitmap)
                            OracleSVCRes.GetBitmap(OracleRESBmp.OracleDAWizCorner);
            // The same resource string is used as the message box title pushed in OnStarting.
            this.Text = OracleSVCRes.GetString(OracleRESStr.LblWizardTitle);

            //the common buttons
            m_bHelp.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionHelp);
            m_bOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);

            //welcome page
            this.m_lTitlePageWelcomeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblTitlePageInfo);
            this.m_lTitlePageWizardDescriptionLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTitlePageDetails);
            this.m_lTitlePageClickNext.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTitlePageInfoNext);
            this.m_cbTitlePageShowCheckBox.Text =
                            OracleSVCRes.GetString(OracleRESStr.ChkBoxCaptionTitlePage);

            //types page
            this.m_lTypesPageBannerTextLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageTitle);
            this.m_lTypesPageDescriptionLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblObjectTypesPageDetails);
            this.m_lTypesPageObjectTypesCaptionLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageObjectType);
            this.m_gbTypesPageCustomDetailsGroupBox.Text =
                            OracleSVCRes.GetString(OracleRESStr.GrpBoxTypesPageDetails);
            this.m_lTypesPageFileNameLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageFileName);
            this.m_lTypesPageNamespaceLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageNamespace);
            this.m_lTypesPageClassLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageClassName);
            this.m_lTypesPageSuperClassNameLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageSuperClass);

            //attribute page
            this.m_lCustAttrBannerLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblCustObjectWizardTitle);
            this.m_lCustAttrPageDescriptionLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblCustAttrPageInfo);
            this.m_lCustAttrPageAttributesLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblCustAttrPageAttributes);
            this.m_gbCustAttrPageGroupBox.Text =
                            OracleSVCRes.GetString(OracleRESStr.GrpBoxCustAttrPageAttribDetails);

            this.m_lCustAttrDbTypeLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblCustAttrPageSqlType);
            this.m_lCustAttrNetTypeLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblCustAttrPageNetDataType);
            this.m_lCustAttrClassAttrLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblCustAttrPageClassName);
            this.m_lCustAttrPropNameLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblCustAttrPagePropName);
            this.m_lCustAttrPropAccessLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblCustAttrPagePropAccess);

            // The class details labels on the attributes page reuse the types page strings, so
            // both pages show identical captions for file, namespace, class and super class.
            this.m_lCustAttrFilenameLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageFileName);
            this.m_lCustAttrNamespaceLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageNamespace);
            this.m_lCustAttrClassNameLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageClassName);
            this.m_lCustAttrSuperClassLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblTypesPageSuperClass);

            //results page
            this.m_lResultsPageCaptionLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblSummaryPageInfo);
            this.m_lResultsPageInfoLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblSummaryPageDesc);
            this.m_lResultsPageDescLabel.Text =
                            OracleSVCRes.GetString(OracleRESStr.LblSummaryPageDetails);

            //these are just to ensure that the layout works with the string resource
            this.m_cbTypesPageProjectCombo.Location = new System.Drawing.Point(14, 69);
            // Input controls move from x = 12 to x = 14 while their labels stay at 12, indenting
            // the inputs by two pixels against the label text.
            this.m_tbTypesPageFileNameTextBox.Location = new System.Drawing.Point(14, 24);
            this.m_tbTypesPageNamespaceTextBox.Location = new System.Drawing.Point(14, 114);
            this.m_tbTypesPageClassNameTextBox.Location = new System.Drawing.Point(14, 159);
            this.m_tbTypesPageSuperClassTextBox.Location = new System.Drawing.Point(14, 204);

            // The same two-pixel shift for the attribute detail inputs, at the same y positions
            // (24, 69, 114, 159, 204) as on the types page.
            this.m_tbCustAttrPropNameTextBox.Location = new System.Drawing.Point(14, 24);
            this.m_tbCustAttrDbTypeTextBox.Location = new System.Drawing.Point(14, 69);
            this.m_cbCustAttrNetTypeComboBox.Location = new System.Drawing.Point(14, 114);
            this.m_tbCustAttrClassAttrTextBox.Location = new System.Drawing.Point(14, 159);
            this.m_cobCustAttrPropAccessComboBox.Location = new System.Drawing.Point(14, 204);

            // And for the read-only class details inputs that share the attributes page.
            this.m_cbCustAttrProjectComboBox.Location = new System.Drawing.Point(14, 69);
            this.m_tbCustAttrSuperClassTextBox.Location = new System.Drawing.Point(14, 204);
            this.m_tbCustAttrClassNameTextBox.Location = new System.Drawing.Point(14, 159);
            this.m_tbCustAttrNamespaceTextBox.Location = new System.Drawing.Point(14, 114);
            this.m_tbCustAttrFilenameTextBox.Location = new System.Drawing.Point(14, 24);
        }

        /// <summary>
        /// Saves the checkbox state on each change rather than at finish, so the choice persists
        /// even if the wizard is later cancelled.
        /// </summary>
        private void OnTitlePageShowCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                //store the check box control value as registry configuration value is show_title=0|1
                OracleSVCCfg.WriteClassGenerationWizardCfg(
                                        this.m_cbTitlePageShowCheckBox.Checked);
            }
            catch (Exception ex)
            {
                // A failure to write the setting is logged to both the debug output and the
                // activity log and then swallowed, so the dialog keeps working.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnTitlePageShowCheckBox_CheckedChanged",
                    "Exception when processing show title page checkbox state change",
                    0, ex);
            }
        }

        /// <summary>
        /// Help button handler; opens the same help topic as F1 and only logs a failure.
        /// </summary>
        private void OnHelpButton_Clicked(
                            object sender,
                            System.EventArgs e)
        {
            try
            {
                // This keyword is the topic identifier passed to the help display; OnHelpRequested
                // uses the identical string.
                DisplayF1Help("Oracle.ODT.VSDevTools.Oracle_Custom_Class_Wizard");
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnHelpButton_Clicked",
                    "Exception when launching help page for Oracle Custom Class Wizard by clicking Help button",
                    0, ex);
            }
        }

        /// <summary>
        /// F1 handler; marks the request handled only after the help call returns, so a failed call
        /// lets default help processing continue.
        /// </summary>
        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                DisplayF1Help("Oracle.ODT.VSDevTools.Oracle_Custom_Class_Wizard");
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // Leaving Handled false on failure passes the request on instead of claiming it
                // was served.
                e.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnHelpRequested",
                    "Exception when launching F1 help for Oracle Custom Class Wizard",
                    0, ex);
                return;
            }

            // help was handled successfully
            e.Handled = true;
        }

 /************************************************************************
   *                      Wizard Page Functions                           *
   ************************************************************************/

        private void OnTitlePageEntered(object sender,
                        OracleUIVWizardPage.WizardPageEventArgs args)
        {
            // Layout is suspended while focus moves to Next, so Enter on the welcome page advances
            // the wizard.
            this.m_dpTitle.SuspendLayout();

            //set the default control
            this.m_bNext.Focus();
            this.m_dpTitle.ResumeLayout();
        }

        /// <summary>
        /// Runs each time the types page is shown: fills both project combos on first entry only,
        /// rebuilds the type tree from the model, selects its first node so the detail boxes show
        /// that type, and enables Next only when some node is checked.
        /// </summary>
        private void OnEnteredTypesPage(object sender,
                        OracleUIVWizardPage.WizardPageEventArgs args)
        {
            this.m_dpTypes.SuspendLayout();

            // For a collection source the tree caption switches to the collection wording; nothing
            // else on the page changes for that case.
            if (m_srcTypeBase is CollectionType)
            {
                this.m_lTypesPageObjectTypesCaptionLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblTypesPageCollectionType);
            }

            // Both dynamic containers must be given their active panels, otherwise they show
            // nothing.
            this.m_dpTypesPageTreeViewContainer.ActivePanel = this.m_pTypesPageTreeViewPanel;
            this.m_dpTypesPageDetailsContainer.ActivePanel = this.m_pTypesPageDetailsPanel;

            //fill project combo only if treeview is empty
            if (this.m_tvcTypesTreeViewCtl.Nodes.Count == 0)
            {
                //  only fill if not already filled, as this fxn gets called twice, and
                //  if filled already, it is selecting the first item again and that results
                //  in resetting all page attrib controls
                this.m_cbTypesPageProjectCombo.SelectedIndex = -1;
                // The selection is reset to -1 before Clear so no stale index points into an
                // emptied list; the attributes page combo is refilled in the same pass to keep
                // both lists identical.
                this.m_cbTypesPageProjectCombo.Items.Clear();

                this.m_cbCustAttrProjectComboBox.SelectedIndex = -1;
                this.m_cbCustAttrProjectComboBox.Items.Clear();

                // Items are added in collection order, which keeps combo index i equal to
                // ProjectDetailsCollection[i]; UpdateObjectDetails and
                // OnTypeProjectSelectionCommitted rely on that when they index by SelectedIndex.
                for (int i = 0; i < m_uilClassGenWizard.ProjectDetailsCollection.Count; i++)
                {
                    this.m_cbTypesPageProjectCombo.Items.Add(
                    ((OracleUILClassGenWizard.ProjectDetails)
                                 m_uilClassGenWizard.ProjectDetailsCollection[i]).SelEnvDTEProject.Name);
                    this.m_cbCustAttrProjectComboBox.Items.Add(
                    ((OracleUILClassGenWizard.ProjectDetails)
                                 m_uilClassGenWizard.ProjectDetailsCollection[i]).SelEnvDTEProject.Name);
                }
                // Assumes at least one project was found. Setting SelectedIndex from code does not
                // raise SelectionChangeCommitted, so the file name and namespace are not
                // recomputed here.
                this.m_cbTypesPageProjectCombo.SelectedIndex = 0;
            }

            // The tree is rebuilt on every entry so its check marks follow the model's current
            // IsObjectSelected and attribute flags, including changes made on the attributes page.
            this.m_tvcTypesTreeViewCtl.Nodes.Clear();
            this.FillTypesPageObjectTree();
            // For a collection source the class, file and namespace boxes are then overwritten
            // with the collection details held by the model.
            if (m_srcTypeBase is CollectionType)
                FillCollClassDetails();

            // An inherited namespace is generated, not typed, so the box is editable only while
            // Inherit is unchecked.
            this.m_tbTypesPageNamespaceTextBox.Enabled = !this.m_ckTypesPageNamespaceInherit.Checked;
            // Requires at least one root node. The tree was just cleared, so BeforeSelect finds no
            // previous selection to save, and AfterSelect loads this node's details into the
            // boxes.
            this.m_tvcTypesTreeViewCtl.SelectedNode = this.m_tvcTypesTreeViewCtl.Nodes[0];

            /* update next button state */
            bool isValidNextFwd = false;
            // Next is allowed when any root node or any direct child of a root is checked; for
            // example, an unchecked root with one checked child still enables Next. Deeper nodes
            // are not examined.
            if (this.m_tvcTypesTreeViewCtl.SelectedNode != null)
            {
                foreach (TreeNode parentNode in this.m_tvcTypesTreeViewCtl.SelectedNode.TreeView.Nodes)
                {
                    if (parentNode.Checked)
                    {
                        isValidNextFwd = true;
                        break;
                    }
                    foreach (TreeNode childNode in parentNode.Nodes)
                    {
                        if (childNode.Checked)
                        {
                            isValidNextFwd = true;
                            break;
                        }
                    }
                }
            }

            // The button and the page's CanMoveNext flag are set together so the visible state and
            // the base wizard's navigation rule agree.
            if (isValidNextFwd == false)
            {
                this.m_bNext.Enabled = false;
                this.CurrentPage.CanMoveNext = false;
            }
            else
            {
                this.m_bNext.Enabled = true;
                this.CurrentPage.CanMoveNext = true;
            }

            /* set focus on the tree view control */
            this.m_tvcTypesTreeViewCtl.Focus();
            this.m_dpTypes.ResumeLayout();
        }

        /// <summary>
        /// When leaving forward, saves the selected node's edits, then walks every node of the type
        /// tree and, for each type found in UDTDetails, requires a file name, a class name and,
        /// except for one project kind, a namespace, before storing the details back by name.
        /// </summary>
        private void OnExitingTypesPage(object sender,
                        OracleUIVWizardPage.WizardPageEventArgs args)
        {
            try
            {
                // Back and Cancel skip both saving and validation, so incomplete values never
                // block leaving backwards.
                if ((args.WizardEvent != OracleUIVWizardBase.WizardEvent.Back) &&
                    (args.WizardEvent != OracleUIVWizardBase.WizardEvent.Cancel))
                {
                    /* update the object type details */
                    this.UpdateObjectDetails(this.m_cbTypesPageProjectCombo.Text);

                    /* user pressed next or finish */
                    Stack typesStack = new Stack(this.m_tvcTypesTreeViewCtl.Nodes);
                    // new Stack(ICollection) pushes the root nodes in order, so the last root is
                    // popped first; children are pushed as each node is handled, giving a
                    // depth-first walk of the whole tree.
                    while (typesStack.Count > 0)
                    {
                        TreeNode parentType = (TreeNode) typesStack.Pop();

                        OracleUILUDTDetails uilUDTDetails = (parentType.Tag as OracleUILUDTDetails);
                        if (uilUDTDetails != null)
                        {
                            // The node text is the type name set by FillTypesPageObjectTree, which
                            // is also the UDTDetails key. Checked and unchecked types are both
                            // validated here.
                            if (this.m_uilClassGenWizard.UDTDetails.Contains(parentType.Text))
                            {
                                string messageToDisplay;
                                // Only Next and Finish validate; any other event that got past the
                                // outer test saves without checking.
                                if ((args.WizardEvent == WizardEvent.Next) || (args.WizardEvent == WizardEvent.Finish))
                                {
                                    // Trim makes a name of only spaces count as empty. The message
                                    // is prefixed with the type name, for example "PERSON_T: "
                                    // followed by the resource text.
                                    if (uilUDTDetails.FileName.Trim().Length == 0)
                                    {
                                        messageToDisplay = uilUDTDetails.Name + ": " +
                                                OracleSVCRes.GetString(OracleRESStr.MsgEmptyFileName);
                                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                                            OracleSVCRes.GetString(OracleRESStr.LblCustTypeWizardTitle),
                                            messageToDisplay, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                            OracleVSGMsgBoxIcon.Critical);

                                        this.m_tbTypesPageFileNameTextBox.Focus();
                                        // A bare OracleIntEx is used as a local signal; the catch
                                        // below turns it into a UserCancel after the message box
                                        // and focus change have been done.
                                        throw new OracleIntEx();
                                    }

                                    // A namespace may be empty only for projects of the kind
                                    // compared here; OnObjectTypeSelection and UpdateObjectDetails
                                    // test the same Kind value to clear and disable the namespace
                                    // box.
                                    if (((uilUDTDetails.NameSpace.Trim().Length == 0) &&
                                        (uilUDTDetails.ProjectDetails.SelEnvDTEProject.Kind != "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}")))
                                    {
                                        messageToDisplay = uilUDTDetails.Name + ": " +
                                                OracleSVCRes.GetString(OracleRESStr.MsgEmptyNameSpaceName);
                                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                                            OracleSVCRes.GetString(OracleRESStr.LblCustTypeWizardTitle),
                                            messageToDisplay, 0,
                                            OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok,
                                            OracleVSGMsgBoxIcon.Critical);

                                        this.m_tbTypesPageNamespaceTextBox.Focus();
                                        throw new OracleIntEx();
                                    }

                                    // The class name is checked last, so a type missing several
                                    // values reports the file name first, then the namespace, then
                                    // the class name.
                                    if (uilUDTDetails.ClassName.Trim().Length == 0)
                                    {
                                        messageToDisplay = uilUDTDetails.Name + ": " +
                                                OracleSVCRes.GetString(OracleRESStr.MsgEmptyClassName);
                                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                                            OracleSVCRes.GetString(OracleRESStr.LblCustTypeWizardTitle),
                                            messageToDisplay, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                            OracleVSGMsgBoxIcon.Critical);

                                        this.m_tbTypesPageClassNameTextBox.Focus();
                                        throw new OracleIntEx();
                                    }
                                }

                                // The details object already is the table entry taken from the
                                // node's Tag; assigning it by name keeps the table pointing at the
                                // node's object.
                                this.m_uilClassGenWizard.UDTDetails[parentType.Text] = uilUDTDetails;
                            }
                        }

                        // Pushing children makes nested type nodes, which FillTypesPageObjectTree
                        // can place under other types, part of the walk.
                        foreach (TreeNode childType in parentType.Nodes)
                        {
                            typesStack.Push(childType);
                        }
                    }
                }
            }
            catch(OracleIntEx)
            {
                // A UserCancel exception out of an Exiting handler is what keeps the wizard on
                // this page.
                throw new OracleIntEx(OracleIntExType.UserCancel);
            }
            catch(Exception ex)
            {
                // Any other exception is logged and shown but not rethrown, so the page change
                // goes ahead.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnExitingTypesPage",
                    "Exception when processing user selection in the Types page",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                                            OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// Makes Finish visible and rebuilds the summary tree each time the page is shown, so it
        /// reflects the latest edits; failures are logged and shown without rethrowing.
        /// </summary>
        private void OnEnteredResultsPage(object sender,
                        OracleUIVWizardPage.WizardPageEventArgs args)
        {
            try
            {
                this.m_bFinish.Visible = true;
                this.FillResults();
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnEnteredResultsPage",
                    "Exception when populating results page",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                                            OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// On any exit other than Cancel, restores the normal button set: Cancel and Finish shown,
        /// OK hidden.
        /// </summary>
        private void OnExitingResultsPage(object sender,
                        OracleUIVWizardPage.WizardPageEventArgs args)
        {
            if(args.WizardEvent != OracleUIVWizardBase.WizardEvent.Cancel)
            {
                this.m_bCancel.Visible = true;
                this.m_bFinish.Visible = true;
                this.m_bOk.Visible = false;
            }
        }

        /// <summary>
        /// Runs on each entry to the attributes page: shows the tree and details panels, refills
        /// the access list, rebuilds the attribute tree from the model, loads collection element
        /// details when the source is a collection, and selects the first node so its details
        /// appear.
        /// </summary>
        private void OnEnteredCustomAtrributesPage(object sender,
                        OracleUIVWizardPage.WizardPageEventArgs args)
        {
            try
            {
                this.m_dpcCustAttrTreeViewPanelContainer.ActivePanel = this.m_dpCustAttrPanel;
                this.m_dpcCustAttrDetailsContainer.ActivePanel = this.m_dpCustAttrDetailsPanel;
                // The group box caption is replaced with the element details string on each entry,
                // overriding the attribute details text set by InitializeFromResourceFile.
                this.m_gbCustAttrPageGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.GrpBoxCustAttrPageElementDetails);

                this.m_tvcCustAttrPageTreeViewCtl.Nodes.Clear();
                this.m_cobCustAttrPropAccessComboBox.SelectedIndex = -1;
                this.m_cobCustAttrPropAccessComboBox.Items.Clear();
                // The combo index is cast to and from OracleUILAccessModifier, so this item order
                // must match that enum's value order; for example, index 2, "protected", is stored
                // as (OracleUILAccessModifier)2.
                this.m_cobCustAttrPropAccessComboBox.Items.Add("public");
                this.m_cobCustAttrPropAccessComboBox.Items.Add("private");
                this.m_cobCustAttrPropAccessComboBox.Items.Add("protected");
                this.m_cobCustAttrPropAccessComboBox.Items.Add("internal");
                // The event args are passed on because arriving with Back makes FillAttributes
                // show unchecked types as well.
                this.FillAttributes(args);

                // Loads the collection element's database type, .NET type, class, property name
                // and access into the detail controls before any node is selected.
                if (m_srcTypeBase is CollectionType)
                {
                    FillCollAttributeDetails(m_srcTypeBase as CollectionType);
                }

                this.m_tvcCustAttrPageTreeViewCtl.Focus();
                // Selecting the first node raises AfterSelect, which records it as the last
                // selected node and fills the panel; with no nodes in the tree this throws and is
                // reported by the catch below.
                this.m_tvcCustAttrPageTreeViewCtl.SelectedNode = this.m_tvcCustAttrPageTreeViewCtl.Nodes[0];
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnEnteredCustomAttributesPage",
                    "Exception when populating Customize Attributes Page",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                                            OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// Unless cancelling, saves the last edited node, then for every checked attribute of a
        /// type present in UDTDetails validates it on Next or Finish and stores it back into that
        /// type's attribute table by name.
        /// </summary>
        private void OnExitingCustomAtrributesPage(object sender,
                        OracleUIVWizardPage.WizardPageEventArgs args)
        {
            try
            {
                // Back also saves, so edits survive returning to the types page; only Cancel
                // discards them.
                if(args.WizardEvent != OracleUIVWizardBase.WizardEvent.Cancel)
                {
                    // Writes the controls into the node still recorded as last selected, because
                    // no BeforeSelect fires when the page is left.
                    this.UpdateAttributeDetails();

                    string messageToDisplay;
                    // Only the root nodes are pushed and nothing is pushed later, so the loop
                    // visits each root's direct children, which are the only two levels
                    // FillAttributes builds.
                    Stack typesStack = new Stack(this.m_tvcCustAttrPageTreeViewCtl.Nodes);
                    while(typesStack.Count > 0)
                    {
                        TreeNode parentNode = (TreeNode) typesStack.Pop();

                        foreach (TreeNode childNode in parentNode.Nodes)
                        {
                            OracleUILAttributes uilAttributeDetail = (childNode.Tag as OracleUILAttributes);
                            // Collection element nodes carry a CollectionType, not an
                            // OracleUILAttributes, so they are skipped; the cast to
                            // OracleUILObjectDetails below is reached only for object types with
                            // attributes.
                            if ((uilAttributeDetail != null) && (childNode.Checked == true) &&
                                (this.m_uilClassGenWizard.UDTDetails.Contains(parentNode.Text)))
                            {
                                OracleUILObjectDetails uilObjectDetails =
                                (OracleUILObjectDetails)this.m_uilClassGenWizard.UDTDetails[parentNode.Text];

                                if (uilObjectDetails.AttributesCollection.Contains(childNode.Text))
                                {
                                    if ((args.WizardEvent == OracleUIVWizardBase.WizardEvent.Finish) ||
                                        (args.WizardEvent == OracleUIVWizardBase.WizardEvent.Next))
                                    {
                                        // A database type equal to the UserDefinedType resource
                                        // string marks an attribute whose type is itself a
                                        // user-defined type; only those need a class name.
                                        if (uilAttributeDetail.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType))
                                            && (uilAttributeDetail.ClassName.Trim().Length == 0))
                                        {
                                            messageToDisplay = parentNode.Text + "." + uilAttributeDetail.AttribName + ": " +
                                                OracleSVCRes.GetString(OracleRESStr.MsgEmptyClassName);
                                            OracleUILGlobal.VSGPkg.ShowMessageBox(
                                                OracleSVCRes.GetString(OracleRESStr.LblCustObjectWizardTitle),
                                                messageToDisplay, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                OracleVSGMsgBoxIcon.Critical);

                                            this.m_tbCustAttrClassAttrTextBox.Focus();
                                            throw new OracleIntEx();
                                        }

                                        // Every checked attribute needs a property name; messages
                                        // name the attribute as type.attribute, for example
                                        // "PERSON_T.ADDRESS: " followed by the resource text.
                                        if (uilAttributeDetail.PropertyName.Trim().Length == 0)
                                        {
                                            messageToDisplay = parentNode.Text + "." + uilAttributeDetail.AttribName + ": " +
                                                OracleSVCRes.GetString(OracleRESStr.MsgEmptyPropertyName);
                                            OracleUILGlobal.VSGPkg.ShowMessageBox(
                                                OracleSVCRes.GetString(OracleRESStr.LblCustObjectWizardTitle),
                                                messageToDisplay, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                OracleVSGMsgBoxIcon.Critical);

                                            this.m_tbCustAttrPropNameTextBox.Focus();
                                            throw new OracleIntEx();
                                        }
                                    }

                                    // Stores the node's details object back under the attribute
                                    // name, keeping the table entry and the tree tag the same
                                    // object.
                                    uilObjectDetails.AttributesCollection[childNode.Text] = uilAttributeDetail;
                                }
                            }
                        }
                    }
                }
                // Cleared on every exit that does not throw, so the next visit, which rebuilds the
                // tree, starts with no node to write back.
                this.m_CustAttrLastSelectedNode = null;
            }
            catch (OracleIntEx)
            {
                // Converting to UserCancel keeps the wizard on the attributes page after a failed
                // check.
                throw new OracleIntEx(OracleIntExType.UserCancel);
            }
            catch (Exception ex)
            {
                // Other exceptions are logged and shown but swallowed, so the page change
                // continues.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnExitingCustomAttributesPage",
                    "Exception when processing user selection in the Customize Attributes Page",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// Handler for the OK button placed over Cancel; it asks the base wizard to finish and
        /// reports any exception instead of letting it escape the click.
        /// </summary>
        private void OnResultsPageOkBtnClicked(object sender, System.EventArgs e)
        {
            try
            {
                // Finishing this way raises the same Finishing and Finished events as the Finish
                // button.
                this.Finish();
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                            "OracleUIVClassGenWizard.OnResultsPageOkBtnClicked",
                            "Exception when processing OK button click in Results Page",
                            0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(
                                            OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

 /************************************************************************
   *                       Helper Fxns                                    *
   ************************************************************************/
        private void FillAttributes(OracleUIVWizardPage.WizardPageEventArgs args)
        {
            // Builds the attributes tree from a clone of the model's type stack: one root per
            // type, with one child for a collection's element or one child per object attribute,
            // tagging each node with its model object and adding only checked types unless the
            // page was reached with Back.
            TreeNode parentNode = null;
            Stack typesStack = new Stack();
            // Cloning keeps the model's stack intact, since popping here would otherwise empty it
            // for the types page and the summary.
            typesStack = (Stack) this.m_uilClassGenWizard.UDTTypes.Clone();

            this.m_tvcCustAttrPageTreeViewCtl.ImageList = m_nodeIconImageList;
            int iconIndex = 0;
            // The starting icon is 95 for a collection wizard and 91 otherwise; each node below
            // picks its own icon by the type of its details object.
            if (m_uilClassGenWizard.IsCollectionType)
            {
                iconIndex = 95;
            }
            else
            {
                iconIndex = 91;
            }

            m_tvcTypesTreeViewCtl.ImageIndex = iconIndex;
            m_tvcTypesTreeViewCtl.SelectedImageIndex = iconIndex;

            while (typesStack.Count > 0)
            {
                SourceTypeBase srcType = (SourceTypeBase) typesStack.Pop();
                parentNode = new TreeNode(srcType.Name);
                // The tag is the model object itself, not a copy of it, so changes through the
                // node change UDTDetails directly.
                parentNode.Tag = m_uilClassGenWizard.UDTDetails[srcType.Name];

                if (parentNode.Tag is OracleUILCollectionDetails)
                {
                    iconIndex = 95;
                }
                else
                {
                    iconIndex = 91;
                }

                parentNode.ImageIndex = iconIndex;
                parentNode.SelectedImageIndex = iconIndex;

                // Root check marks come from the type's IsObjectSelected, which the types page
                // updated when the user left it.
                parentNode.Checked =
                        ((OracleUILUDTDetails)parentNode.Tag).IsObjectSelected;

                // A collection gets one child named after its element attribute, checked like its
                // parent and tagged with the CollectionType itself; the selection and check
                // handlers use that tag type to recognise element nodes.
                if (parentNode.Tag is OracleUILCollectionDetails)
                {
                    String attribName = ((OracleUILCollectionDetails)parentNode.Tag).AttributeName;

                    TreeNode childNode = new TreeNode(attribName);
                    childNode.Checked = parentNode.Checked;
                    childNode.Tag = (srcType as CollectionType) ;
                    childNode.ImageIndex = iconIndex;
                    childNode.SelectedImageIndex = iconIndex;

                    parentNode.Nodes.Add(childNode);
                }
                else
                {
                    // One child per entry of the type's attribute table, keyed by attribute name,
                    // so the order follows the Hashtable and not the database definition.
                    Hashtable attributes =
                    ((OracleUILObjectDetails) parentNode.Tag).AttributesCollection;

                    foreach (String key in attributes.Keys)
                    {
                        TreeNode childNode = new TreeNode(key);
                        childNode.Checked = ((OracleUILAttributes)attributes[key]).IsSelected;

                        // For an unchecked type each attribute's model flag is cleared; the
                        // child's check mark was read from that flag just before the reset.
                        if(parentNode.Checked == false)
                        {
                            ((OracleUILAttributes)attributes[key]).IsSelected = false;
                        }

                        childNode.Tag = attributes[key];
                        // Attribute children use icon 96, separate from the 91 and 95 used for
                        // type nodes.
                        childNode.ImageIndex = 96;
                        childNode.SelectedImageIndex = 96;

                        parentNode.Nodes.Add(childNode);
                    }
                }

                // Forward entry lists only the types checked on the previous page; entry with Back
                // lists all of them. For example, with types A checked and B unchecked, Next shows
                // only A and Back shows both.
                if (parentNode.Checked || (args.WizardEvent == OracleUIVWizardBase.WizardEvent.Back))
                {
                    this.m_tvcCustAttrPageTreeViewCtl.Nodes.Add(parentNode);
                }
            }

            // Expanding all makes every attribute visible without the user opening each type.
            this.m_tvcCustAttrPageTreeViewCtl.ExpandAll();
        }

        /// <summary>
        /// Builds the type tree from a clone of the model's stack, checking each type that is
        /// selected or has a selected attribute; collection types always become roots, and an
        /// object type is nested under the node created just before it unless it is the first node.
        /// </summary>
        private void FillTypesPageObjectTree()
        {
            TreeNode parentNode = null;
            TreeNode grandParentNode = null;
            // True for collection details and false for object details; it chooses between adding
            // at the root and nesting under the previous node.
            bool isExpanded = true;

            Stack typesStack = new Stack();
            // A clone is popped so the model's own stack stays full for later pages.
            typesStack = (Stack) this.m_uilClassGenWizard.UDTTypes.Clone();
            this.m_tvcTypesTreeViewCtl.ImageList = m_nodeIconImageList;
            int iconIndex = 0;
            if (m_uilClassGenWizard.IsCollectionType)
            {
                iconIndex = 95;
            }
            else
            {
                iconIndex = 91;
            }

            this.m_tvcTypesTreeViewCtl.ImageIndex = iconIndex;
            this.m_tvcTypesTreeViewCtl.SelectedImageIndex = iconIndex;

            while(typesStack.Count > 0)
            {
                // grandParentNode is simply the node built in the previous pass. For example,
                // popping object types A, B and then C places A at the root, B under A and C under
                // B; a collection popped next would become a root again.
                grandParentNode = parentNode;
                SourceTypeBase srcType = (SourceTypeBase) typesStack.Pop();
                parentNode = new TreeNode(srcType.Name);
                parentNode.Tag = this.m_uilClassGenWizard.UDTDetails[srcType.Name];
                // Collection details get icon 95 and a root position; anything else gets icon 91
                // and is nested.
                if (parentNode.Tag is OracleUILCollectionDetails)
                {
                    iconIndex = 95;
                    isExpanded = true;
                }
                else
                {
                    iconIndex = 91;
                    isExpanded = false;
                }

                parentNode.ImageIndex = iconIndex;
                parentNode.SelectedImageIndex = iconIndex;

                //also treat the type as selected when any of its attributes is selected
                bool selectedState;
                // Becomes true when any attribute of an object type is marked selected, for
                // example one selected attribute of ten.
                selectedState = false;

                if (parentNode.Tag is OracleUILObjectDetails)
                {
                    selectedState = false;
                    foreach (DictionaryEntry de in (parentNode.Tag as OracleUILObjectDetails).AttributesCollection)
                    {
                        OracleUILAttributes ouiAtt = de.Value as OracleUILAttributes;
                        if (ouiAtt != null)
                            if (ouiAtt.IsSelected)
                        {
                            selectedState = true;
                            break;
                        }
                    }
                }

                // A type with IsObjectSelected false but a selected attribute is shown checked,
                // and the flag is written back so the model agrees with the tree.
                parentNode.Checked =
                        ((OracleUILUDTDetails)parentNode.Tag).IsObjectSelected | selectedState;

                ((OracleUILUDTDetails)parentNode.Tag).IsObjectSelected = parentNode.Checked;

                // The first popped node has no predecessor, so it is always a root whatever its
                // kind.
                if (grandParentNode == null || isExpanded)
                {
                    this.m_tvcTypesTreeViewCtl.Nodes.Add(parentNode);
                }
                else
                {
                    grandParentNode.Nodes.Add(parentNode);
                }
            }

            this.m_tvcTypesTreeViewCtl.ExpandAll();
        }

        /// <summary>
        /// After a type node is selected, copies its class, file, namespace, super class, inherit
        /// flag and project into the types page controls and sets which of them may be edited.
        /// </summary>
        private void OnObjectTypeSelection(object sender,
                         System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                TreeNode parentNode = e.Node;
                OracleUILUDTDetails uilUDTDetails =
                    parentNode.Tag as OracleUILUDTDetails;

                // Assumes the node's tag is an OracleUILUDTDetails; any other tag throws here and
                // is reported by the catch below.
                this.m_tbTypesPageClassNameTextBox.Text = uilUDTDetails.ClassName;
                this.m_tbTypesPageFileNameTextBox.Text = uilUDTDetails.FileName;
                this.m_tbTypesPageNamespaceTextBox.Text = uilUDTDetails.NameSpace;
                this.m_tbTypesPageSuperClassTextBox.Text = "";

                // The super class box is cleared and disabled first, then refilled and re-enabled
                // for non-primitive types at the end of the method.
                this.m_tbTypesPageSuperClassTextBox.Enabled = false;
                // Setting Checked from code would fire OnTypeProjectChanged, which writes the
                // boxes back into the node while they are still half loaded, so the handler is
                // detached for this step.
                this.m_ckTypesPageNamespaceInherit.CheckedChanged -= new System.EventHandler(this.OnTypeProjectChanged);
                // The inherit option is disabled for projects of the one Kind that does not use a
                // namespace.
                this.m_ckTypesPageNamespaceInherit.Enabled = uilUDTDetails.ProjectDetails.SelEnvDTEProject.Kind !=
                    "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}";
                this.m_ckTypesPageNamespaceInherit.Checked = uilUDTDetails.InheritFromProject;
                this.m_tbTypesPageNamespaceTextBox.Enabled = !((uilUDTDetails.ProjectDetails.SelEnvDTEProject.Kind == "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}")
                                                                ||
                                                               (uilUDTDetails.InheritFromProject));
                // Reattached so that user clicks on Inherit again recompute the namespace.
                this.m_ckTypesPageNamespaceInherit.CheckedChanged += new System.EventHandler(this.OnTypeProjectChanged);

                this.m_tbTypesPageSuperClassTextBox.Text = uilUDTDetails.SuperClass;
                // For a drop-down list, setting Text selects the matching project item; a change
                // made from code does not raise SelectionChangeCommitted, so the file name is left
                // alone.
                this.m_cbTypesPageProjectCombo.Text = uilUDTDetails.ProjectDetails.SelEnvDTEProject.Name;

                 /* dont allow editing of super class for primitive classes */
                this.m_tbTypesPageSuperClassTextBox.Enabled = !uilUDTDetails.IsPrimitive;
            }
            catch(Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnObjectTypeSelection",
                    "Exception when processing user's object type selection",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// BeforeSelect handler: the old node is still SelectedNode at this point, so its edits are
        /// saved before AfterSelect loads the new node's values into the same boxes.
        /// </summary>
        private void OnObjectTypeSelecting(object sender,
                         System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            try
            {
                // The project is looked up by the combo text so the details point to the project
                // currently shown.
                this.UpdateObjectDetails(this.m_cbTypesPageProjectCombo.Text);
            }
            catch(Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnObjectTypeSelecting",
                    "Exception when updating object details for user's object type selection change",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// Copies the types page controls into the details of the selected type node: check state,
        /// project looked up by name, namespace (cleared for one project kind, otherwise
        /// regenerated from the project when inherited or empty), class, file, super class and
        /// inherit flag.
        /// </summary>
        private void UpdateObjectDetails(String prjName)
        {

            // Does nothing when no node is selected, as right after the tree is cleared.
            TreeNode parentTreeNode = this.m_tvcTypesTreeViewCtl.SelectedNode;

            if(parentTreeNode != null)
            {
                OracleUILUDTDetails uilUDTDetails = (parentTreeNode.Tag as OracleUILUDTDetails);

                if(uilUDTDetails != null)
                {
                    // The node's check box is the source of truth for the type's selection at the
                    // moment of saving.
                    uilUDTDetails.IsObjectSelected = parentTreeNode.Checked;
                    // prjName comes from the combo text, which is also the SelEnvDTEProject.Name
                    // used to fill the combo.
                    OracleUILClassGenWizard.ProjectDetails prjDetails =
                    this.m_uilClassGenWizard.GetProjectDetails(prjName);

                    // A name that matches no project leaves the type's previous project in place.
                    if(prjDetails != null)
                    {
                        uilUDTDetails.ProjectDetails = prjDetails;
                    }

                    // don't set these atts for the global project (.cpp project)
                    if (prjDetails.SelEnvDTEProject.Kind ==
                        "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}")
                    {
                        // For the global project always reset the namespace attribute
                        this.m_tbTypesPageNamespaceTextBox.Text = string.Empty;
                        // The model and the box are both cleared, so an empty namespace is what
                        // gets validated and generated for this project kind.
                        uilUDTDetails.NameSpace = string.Empty;
                        this.m_tbTypesPageNamespaceTextBox.Enabled = false;
                        this.m_ckTypesPageNamespaceInherit.Enabled = false;
                    }
                    else
                    {
                        //always generate namespace name from project name
                        if (this.m_ckTypesPageNamespaceInherit.Checked ||
                            this.m_tbTypesPageNamespaceTextBox.Text.Equals(string.Empty))
                        {
                            // The namespace is derived from the name of the project at the combo's
                            // SelectedIndex, relying on the combo and ProjectDetailsCollection
                            // having the same order; typed text is kept only when Inherit is off
                            // and the box is not empty.
                            this.m_tbTypesPageNamespaceTextBox.Text =
                                        OracleUILHelper.GenerateNamespace(((OracleUILClassGenWizard.ProjectDetails)
                                                                      this.m_uilClassGenWizard.ProjectDetailsCollection[this.m_cbTypesPageProjectCombo.SelectedIndex]).SelEnvDTEProject.Name);
                        }                   

                        // The model takes whatever the box now holds, generated or typed.
                        uilUDTDetails.NameSpace = this.m_tbTypesPageNamespaceTextBox.Text;
                        this.m_ckTypesPageNamespaceInherit.Enabled = true;
                        this.m_tbTypesPageNamespaceTextBox.Enabled = !this.m_ckTypesPageNamespaceInherit.Checked;
                    }

                    // These are copied as typed; emptiness is checked only when the page is left
                    // with Next or Finish.
                    uilUDTDetails.ClassName = this.m_tbTypesPageClassNameTextBox.Text;
                    uilUDTDetails.FileName = this.m_tbTypesPageFileNameTextBox.Text;
                    uilUDTDetails.SuperClass = this.m_tbTypesPageSuperClassTextBox.Text;
                    uilUDTDetails.InheritFromProject = this.m_ckTypesPageNamespaceInherit.Checked;
                }
            }
        }

        /// <summary>
        /// Saves the detail panel into the last selected attributes tree node, choosing what to
        /// save by the node's tag: an attribute's fields, a type's selection flag derived from its
        /// children, or a collection element's details.
        /// </summary>
        private void UpdateAttributeDetails()
        {
            TreeNode parentNode = this.m_CustAttrLastSelectedNode;

            if (parentNode != null)
            {
                // An attribute node keeps every detail field, so a value typed in any of the boxes
                // survives moving to another node.
                if (parentNode.Tag is OracleUILAttributes)
                {
                    OracleUILAttributes uilAttributeDetail =
                             (parentNode.Tag as OracleUILAttributes);
                    // The selection flag follows the node's check box at save time.
                    uilAttributeDetail.IsSelected = parentNode.Checked;
                    uilAttributeDetail.DbType = this.m_tbCustAttrDbTypeTextBox.Text;
                    uilAttributeDetail.DotNetDataType = this.m_cbCustAttrNetTypeComboBox.Text;
                    uilAttributeDetail.ClassName = this.m_tbCustAttrClassAttrTextBox.Text;
                    uilAttributeDetail.PropertyName = this.m_tbCustAttrPropNameTextBox.Text;
                    // The access index is cast straight to the enum, relying on the combo order
                    // set when the page is entered.
                    uilAttributeDetail.PropertyAccess =
                       (OracleUILAccessModifier)this.m_cobCustAttrPropAccessComboBox.SelectedIndex;

                }
                else if (parentNode.Tag is OracleUILUDTDetails)
                {
                    // For a type node the flag is set from each qualifying child in turn and the
                    // loop stops at the first checked one, so it ends true if any is checked; for
                    // example, children unchecked, checked set it to false and then true.
                    foreach (TreeNode childNode in parentNode.Nodes)
                    {
                        // Element nodes count only when checked, while attribute nodes count
                        // either way; a type with no qualifying children keeps its flag unchanged.
                        if ((childNode.Tag is CollectionType && childNode.Checked) || childNode.Tag is OracleUILAttributes)
                        {
                            (parentNode.Tag as OracleUILUDTDetails).IsObjectSelected = childNode.Checked;
                            if (childNode.Checked)
                                break;
                        }
                    }
                }
                else if (parentNode.Tag is CollectionType)
                {
                    // An element node's values are stored in the collection details found by the
                    // CollectionType's name.
                    StoreCollAttributeDetails(parentNode.Tag as CollectionType);
                }
            }
        }

        /// <summary>
        /// After an attributes tree node is selected, records it for later saving, shows the
        /// attribute panel for attribute or element nodes and the read-only class panel for type
        /// nodes, fills the matching controls, then updates Next from the tree's check marks.
        /// </summary>
        private void OnAttributesSelection(object sender,
                         System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                // Recorded first so that the next BeforeSelect or page exit writes the panel back
                // into this node.
                this.m_CustAttrLastSelectedNode = e.Node;
                OracleUILUDTDetails uilObjectDetails =
                    e.Node.Tag as OracleUILUDTDetails;

                // Attribute and element nodes have no OracleUILUDTDetails tag; type nodes do.
                if (uilObjectDetails == null)
                {
                    this.m_dpcCustAttrDetailsContainer.ActivePanel = this.m_dpCustAttrDetailsPanel;

                    OracleUILAttributes uilAttributeDetails =
                             e.Node.Tag as OracleUILAttributes;

                    if (uilAttributeDetails != null)
                    {
                        this.m_tbCustAttrDbTypeTextBox.Text = uilAttributeDetails.DbType;
                        // An attribute of a user-defined type takes a class name instead of a .NET
                        // type, so the class box is enabled and the type list is emptied and
                        // disabled.
                        if (uilAttributeDetails.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
                        {
                            this.m_tbCustAttrClassAttrTextBox.Enabled = true;
                            this.m_cbCustAttrNetTypeComboBox.Text = "";
                            this.m_cbCustAttrNetTypeComboBox.Enabled = false;
                        }
                        else
                        {
                            this.m_tbCustAttrClassAttrTextBox.Enabled = false;
                            // The list is refilled for this database type before selecting,
                            // because IndexOf searches only the newly loaded items; a stored type
                            // missing from them gives -1 and leaves no selection.
                            this.FillMatchingNetTypesForDBType(uilAttributeDetails.DbType);
                            this.m_cbCustAttrNetTypeComboBox.SelectedIndex =
                                          this.m_cbCustAttrNetTypeComboBox.Items.IndexOf(uilAttributeDetails.DotNetDataType);
                            this.m_cbCustAttrNetTypeComboBox.Enabled = true;
                        }
                        this.m_tbCustAttrPropNameTextBox.Text = uilAttributeDetails.PropertyName;
                        // Casting back to int assumes the enum order matches the combo items
                        // public, private, protected, internal.
                        this.m_cobCustAttrPropAccessComboBox.SelectedIndex =
                                            (int)uilAttributeDetails.PropertyAccess;
                        this.m_tbCustAttrClassAttrTextBox.Text = uilAttributeDetails.ClassName;

                    }
                    else
                    {
                        // Neither tag type matched, so the node is taken to be a collection
                        // element whose tag is the CollectionType.
                        this.FillCollAttributeDetails(e.Node.Tag as CollectionType);
                    }

                }
                else
                {
                    // For a type node the class details panel is shown; those boxes sit in a panel
                    // disabled in InitializeComponent, so they only display values.
                    this.m_dpcCustAttrDetailsContainer.ActivePanel = this.m_dpCustAttrTypePanel;
                    this.m_tbCustAttrClassNameTextBox.Text = uilObjectDetails.ClassName;
                    this.m_tbCustAttrFilenameTextBox.Text = uilObjectDetails.FileName;
                    this.m_tbCustAttrNamespaceTextBox.Text = uilObjectDetails.NameSpace;
                    this.m_cbCustAttrProjectComboBox.Text =
                        uilObjectDetails.ProjectDetails.SelEnvDTEProject.Name;
                    this.m_tbCustAttrSuperClassTextBox.Text = uilObjectDetails.SuperClass;
                    // The super class is also disabled separately here.
                    this.m_tbCustAttrSuperClassTextBox.Enabled = false;
                }

                /* update next button state */
                bool isValidNextFwd = false;
                // Same two-level scan as on the types page: Next is enabled when any root or any
                // direct child of a root is checked.
                foreach (TreeNode parentNode in e.Node.TreeView.Nodes)
                {
                    if (parentNode.Checked)
                    {
                        isValidNextFwd = true;
                        break;
                    }
                    foreach (TreeNode childNode in parentNode.Nodes)
                    {
                        if (childNode.Checked)
                        {
                            isValidNextFwd = true;
                            break;
                        }
                    }
                }

                // With nothing checked, Finish is turned off for this page as well as Next.
                if (isValidNextFwd == false)
                {
                    this.m_bNext.Enabled = false;
                    this.CurrentPage.CanMoveNext = false;
                    this.CurrentPage.CanFinish = false;
                }
                else
                {
                    this.m_bNext.Enabled = true;
                    this.CurrentPage.CanMoveNext = true;
                }
            }
            catch(Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnAttributesSelection",
                    "Exception when processing user's attribute selection",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// BeforeSelect handler; at this point m_CustAttrLastSelectedNode still refers to the
        /// outgoing node, so its panel values are saved before AfterSelect shows the new node.
        /// </summary>
        private void OnAttributesSelecting(object sender,
                         System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            try
            {
                // Exceptions are reported and swallowed, so the selection change still proceeds.
                this.UpdateAttributeDetails();
            }
            catch(Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnAttributesSelecting",
                    "Exception when processing user's attribute selection change",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// After a type node is checked or unchecked, stores the new state in its details and
        /// enables Next only while at least one node is checked.
        /// </summary>
        private void OnCheckingObjectType(object sender,
                         System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
				OracleUILUDTDetails uilUDTDetails =
                    e.Node.Tag as OracleUILUDTDetails;

                if (uilUDTDetails != null)
                {
                    // Nodes without an OracleUILUDTDetails tag only take part in the Next check
                    // below.
                    uilUDTDetails.IsObjectSelected = e.Node.Checked;
                }

                /* only enable next button if atleast one wrapper/type is checked */
                bool isValidNextFwd = false;
                // Scans roots and their direct children; one checked node anywhere in those two
                // levels is enough.
                foreach (TreeNode parentNode in e.Node.TreeView.Nodes)
                {
                    if(parentNode.Checked)
                    {
                        isValidNextFwd = true;
                        break;
                    }
                    foreach (TreeNode childNode in parentNode.Nodes)
                    {
                        if (childNode.Checked)
                        {
                            isValidNextFwd = true;
                            break;
                        }
                    }
                }
                if (isValidNextFwd == false)
                {
                    this.m_bNext.Enabled = false;
                    this.CurrentPage.CanMoveNext = false;
                }
                else
                {
                    this.m_bNext.Enabled = true;
                    this.CurrentPage.CanMoveNext = true;
                }
            }
            catch(Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnCheckingObjectType",
                    "Exception when validating object type selection in Types page",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// After a check change in the attributes tree, keeps attributes and element nodes checked
        /// while their type is checked, checks all children when a type is checked, updates the
        /// model's selection flags, and enables Next and Finish only while something is checked.
        /// </summary>
        private void OnCheckingAttibutes(object sender,
                         System.Windows.Forms.TreeViewEventArgs e)
        {
            try
            {
                OracleUILAttributes uilAttributeDetails =
                    e.Node.Tag as OracleUILAttributes;

                bool isValidNextFwd = false;

                // Unchecking an attribute of a checked type is undone by checking it again; that
                // assignment raises AfterCheck once more for the same node, and on that pass the
                // else branch records IsSelected as true.
                if (uilAttributeDetails != null)
                {
                    //make sure parent is also checked to ensure that hierarchy is maintained
                    if (!e.Node.Checked && (e.Node.Parent.Checked == true))
                        e.Node.Checked = true;
                    else
                        uilAttributeDetails.IsSelected = e.Node.Checked;
                }
                else if (e.Node.Tag is CollectionType)
                {
                    //make sure parent is also checked to ensure that hierarchy is maintained
                    if (!e.Node.Checked && (e.Node.Parent.Checked == true))
                        e.Node.Checked = true;
                }
                else if (e.Node.Tag is OracleUILUDTDetails)
                {
                    // Checking a type checks each child, each raising its own AfterCheck;
                    // unchecking a type leaves the children as they are.
                    foreach (TreeNode childNode in e.Node.Nodes)
                    {
                        if (e.Node.Checked)
                            childNode.Checked = true;
                    }
                }

                // Applies to a node with children (a type) or to a child of a type; a root with no
                // children goes to the else branch.
                if (((e.Node.Nodes != null) && (e.Node.Nodes.Count > 0)) ||
                    ((e.Node.Parent != null) && (e.Node.Parent.Tag is OracleUILUDTDetails)))
                {
                    // if the node being checked is collection, it will not have
                    // children in the tree view
                    TreeNodeCollection siblingNodes = (e.Node.Nodes.Count > 0) ? e.Node.Nodes : e.Node.Parent.Nodes;
                    foreach (TreeNode childNode in siblingNodes)
                    {
                        //for Class Attributes propagate selection to class details as well
                        if (e.Node.Checked && childNode.Text.Equals(e.Node.Text))
                        {
                            // The handler is detached while the matching node is checked so that
                            // the assignment does not re-enter this method.
                            this.m_tvcCustAttrPageTreeViewCtl.AfterCheck -= new
                                      System.Windows.Forms.TreeViewEventHandler(this.OnCheckingAttibutes);
                            childNode.Checked = e.Node.Checked;
                            this.m_tvcCustAttrPageTreeViewCtl.AfterCheck += new
                                      System.Windows.Forms.TreeViewEventHandler(this.OnCheckingAttibutes);
                        }

                        // update the tags in the parent node
                        OracleUILUDTDetails uilUDTDetails =
                               e.Node.Tag as OracleUILUDTDetails;
                        // For an attribute node the type details come from its parent; for a type
                        // node from the node itself.
                        if (uilUDTDetails == null)
                            uilUDTDetails =
                               e.Node.Parent.Tag as OracleUILUDTDetails;

                        if (uilUDTDetails != null)
                        {
                            // Set for each sibling in turn and the loop stops at the first checked
                            // one, so the type ends selected if any sibling is checked; for
                            // example, unchecked, checked, unchecked stops at the second with
                            // true.
                            uilUDTDetails.IsObjectSelected = childNode.Checked;
                        }

                        // A checked sibling also settles the Next check, so the whole-tree scan
                        // below is skipped.
                        if (childNode.Checked)
                        {
                            isValidNextFwd = true;
                            break;
                        }
                    }
                }
                else
                {
                    // collection class
                    if (e.Node.Parent == null)
                    {
                        // A root without children has its selection flag set straight from its own
                        // check box.
                        OracleUILUDTDetails uilUDTDetails =
                               e.Node.Tag as OracleUILUDTDetails;
                        uilUDTDetails.IsObjectSelected = e.Node.Checked;
                    }
                }

                // If the branch just changed has nothing checked, the rest of the tree may still
                // have a checked root or child that keeps Next available.
                if (isValidNextFwd == false)
                {
                    /* if none checked in 1 branch, could be checked in another branch */
                    foreach (TreeNode parentNode in e.Node.TreeView.Nodes)
                    {
                        if (parentNode.Checked)
                        {
                            isValidNextFwd = true;
                            break;
                        }
                        foreach (TreeNode childNode in parentNode.Nodes)
                        {
                            if (childNode.Checked)
                            {
                                isValidNextFwd = true;
                                break;
                            }
                        }
                    }
                }

                // With nothing checked anywhere, both moving forward and finishing are blocked.
                if (isValidNextFwd == false)
                {
                    this.m_bNext.Enabled = false;
                    this.CurrentPage.CanMoveNext = false;
                    this.CurrentPage.CanFinish = false;
                }
                else
                {
                    this.m_bNext.Enabled = true;
                    this.CurrentPage.CanMoveNext = true;
                }
            }
            catch(Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVClassGenWizard.OnCheckingAttributes",
                    "Exception when processing attribute node selection change",
                    0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                            ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                            OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
        }

        /// <summary>
        /// Rebuilds the summary tree with one line per type in the model: a "not generated" line
        /// for types with neither the type flag nor any attribute selected, otherwise an "added to
        /// file" line with a child naming the file and target project.
        /// </summary>
        private void FillResults()
        {
            TreeNode parentNode = null;

            if (this.m_resultsTreeView.Nodes != null)
                this.m_resultsTreeView.Nodes.Clear();

            bool valSelected = false;

            Stack typesStack = new Stack();
            // Cloning keeps the model's stack intact for later visits to the pages.
            typesStack = (Stack)this.m_uilClassGenWizard.UDTTypes.Clone();
            while (typesStack.Count > 0)
            {
                valSelected = false;

                SourceTypeBase srcType = (SourceTypeBase)typesStack.Pop();
                OracleUILUDTDetails uilUDTDetails =
                                this.m_uilClassGenWizard.UDTDetails[srcType.Name] as OracleUILUDTDetails;

                // Only object types have attributes; a collection's inclusion depends on
                // IsObjectSelected alone.
                if (uilUDTDetails is OracleUILObjectDetails)
                {
                    OracleUILObjectDetails uilObjDetails = uilUDTDetails as OracleUILObjectDetails;

                    foreach (DictionaryEntry de in uilObjDetails.AttributesCollection)
                    {
                        OracleUILAttributes ouiAtt = de.Value as OracleUILAttributes;
                        if ((ouiAtt != null) && (ouiAtt.IsSelected))
                        {
                            valSelected = true;
                            break;
                        }
                    }
                }

                // The displayed name is namespace.class, or just the class when the namespace is
                // empty; for example, namespace MyApp.Types and class Person give
                // MyApp.Types.Person.
                if ((!uilUDTDetails.IsObjectSelected) && (!valSelected))
                {
                    // The resource string is a format string filled with the qualified class name.
                    parentNode = new TreeNode(string.Format(
                                    OracleSVCRes.GetString(OracleRESStr.MsgClassNotGenerated),
                                    uilUDTDetails.NameSpace.Equals(string.Empty) ? uilUDTDetails.ClassName :
                                    uilUDTDetails.NameSpace + "." + uilUDTDetails.ClassName));
                    parentNode.Checked = false;
                }
                else
                {
                    parentNode = new TreeNode(string.Format(
                                    OracleSVCRes.GetString(OracleRESStr.MsgClassAddedToFile),
                                    uilUDTDetails.NameSpace.Equals(string.Empty) ? uilUDTDetails.ClassName :
                                    uilUDTDetails.NameSpace + "." + uilUDTDetails.ClassName, uilUDTDetails.FileName));
                    // The child line's format string takes the file name and then the project
                    // name, in that order.
                    TreeNode childNode = new TreeNode(string.Format(
                                    OracleSVCRes.GetString(OracleRESStr.MsgClassCreated),
                                    uilUDTDetails.FileName, uilUDTDetails.ProjectDetails.SelEnvDTEProject.Name));

                    childNode.Checked = true;
                    parentNode.Nodes.Add(childNode);
                    parentNode.Checked = true;
                }

                m_resultsTreeView.Nodes.Add(parentNode);
            }

            this.m_resultsTreeView.ExpandAll();
        }

        /// <summary>
        /// Loads the .NET types that the model allows for a database type into the type combo,
        /// sorted; a null or empty result leaves the combo's current items unchanged.
        /// </summary>
        private void FillMatchingNetTypesForDBType(string dbType)
        {
            string[] dotNetTypes = m_uilClassGenWizard.GetParamValidDotNetTypes(dbType);
            // When no types are returned the old list stays, so callers selecting by IndexOf may
            // search the previous attribute's types.
            if (dotNetTypes != null)
            {
                if (dotNetTypes.Length > 0)
                {
                    // Array.Sort uses the default culture-aware string comparison, so the list
                    // appears in alphabetical order.
                    Array.Sort(dotNetTypes);
                    // The selection is reset before Clear so no index refers to the removed items.
                    m_cbCustAttrNetTypeComboBox.SelectedIndex = -1;
                    m_cbCustAttrNetTypeComboBox.Items.Clear();
                    m_cbCustAttrNetTypeComboBox.Items.AddRange(dotNetTypes);
                }
            }
        }


        /// <summary>
        /// Runs when Finish is pressed, in two phases each with its own try: generate each type's
        /// code and add the produced file to its project, then open the added files and add the
        /// assembly references each project needs. Returns false only when no file was generated or
        /// when the second phase counted nothing.
        /// </summary>
        private bool GenerateCustomClassAndAddFilesToProject()
        {
            string[] arFilePath = null;
            VSLangProj.VSProject vsProject = null;
            VSLangProj.Reference refOracleDAType = null;
            VSLangProj.Reference refSystemType = null;
            VSLangProj.Reference refSystemDataType = null;
            VSLangProj.Reference refSystemXmlType = null;
            int filesGenerated = 0;
            int filesAddedtoPrj = 0;
            int hr = 0;

            try
            {
                // One single-element result array is reused for every AddItem call, matching the
                // item count of 1 passed with it.
                VSADDRESULT[] arrSaveDOMResults = new VSADDRESULT[1];

                // Every entry in UDTDetails goes to GenerateCode; whether a file results is read
                // from IsClassGenerated afterwards.
                foreach (OracleUILUDTDetails uilUDTDetails in this.m_uilClassGenWizard.UDTDetails.Values)
                {
                      this.m_uilClassGenWizard.GenerateCode(uilUDTDetails);
                      arFilePath = new string[1]; //we need to reinstantiate for each project
                      // Only types whose class was generated are added to a project and counted.
                      if (uilUDTDetails.IsClassGenerated)
                      {
                          // The file is expected in the project folder; for example, project path
                          // C:\src\App and file name Person.cs give C:\src\App\Person.cs.
                          arFilePath[0] = uilUDTDetails.ProjectDetails.SelProjectPath + "\\" + uilUDTDetails.FileName;

                          // VSADDITEMOP_OPENFILE adds the existing file under the project root
                          // (VSITEMID_ROOT) instead of creating a new item from a template.
                          uilUDTDetails.ProjectDetails.SelProject.AddItem(
                              VSConstants.VSITEMID_ROOT, //add under the project root
                              VSADDITEMOPERATION.VSADDITEMOP_OPENFILE,
                              null, //not specifying an overiding name as file exists already
                              1,
                              arFilePath,
                              (IntPtr)0,
                              arrSaveDOMResults);
                          filesGenerated++;
                      }
                }

                // No generated file means nothing to add, and the false result makes OnFinishing
                // throw UserCancel.
                if (filesGenerated == 0)
                    return false;
                
            }
            catch (Exception ex)
            {
                // An exception in generation is shown to the user, and the method still goes on to
                // the opening and reference steps below.
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUIVClassGenWizard.GenerateCustomClassAndAddFilesToProject",
                        "Exception when generating custom classes and adding files to project",
                        0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
            }
            //now that the classes are generated, open the files added to the projects for viewing
            try
            {
                // Single-element arrays are used because the project interface takes the priority
                // as an out array.
                VSDOCUMENTPRIORITY[] arrPriority = new VSDOCUMENTPRIORITY[1];
                arrPriority[0] = VSDOCUMENTPRIORITY.DP_Unsupported;

                // uint.MaxValue is the value of VSConstants.VSITEMID_NIL, so any other value after
                // IsDocumentInProject is a real item id.
                uint itemOpened = uint.MaxValue;
                // Opening with the code view ID shows each file in the source editor.
                Guid itemViewType = OracleEXTVs.LOGVIEWID_Code;
                IVsWindowFrame itemWindowFrame = null;
                foreach (OracleUILUDTDetails uilUDTDetails in this.m_uilClassGenWizard.UDTDetails.Values)
                {
                    //check if file is in project                    
                    uilUDTDetails.ProjectDetails.SelProject.IsDocumentInProject(
                        uilUDTDetails.ProjectDetails.SelProjectPath + "\\" + uilUDTDetails.FileName,
                        out hr, arrPriority, out itemOpened);
                    // Only files that are in the project and were generated in this run are marked
                    // added, opened and shown.
                    if ((itemOpened != uint.MaxValue) && uilUDTDetails.IsClassGenerated)
                    {
                        uilUDTDetails.IsFileAddedToProject = true;
                        uilUDTDetails.ProjectDetails.SelProject.OpenItem(itemOpened,
                            ref itemViewType, (System.IntPtr)0, out itemWindowFrame);
                        itemWindowFrame.Show();
                    }
                    // Counted for every entry, whether or not its file was opened.
                    filesAddedtoPrj++;
                }

                //now add the required references to all projects used
                string projectName = String.Empty;
                // Records projects already handled so the "reference not added" message is written
                // once per project, even when several types target it.
                ArrayList arrRefsAdded = new ArrayList();

                foreach (OracleUILUDTDetails uilUDTDetails in this.m_uilClassGenWizard.UDTDetails.Values)
                {
                    // The Object of the environment project is cast to VSProject to reach its
                    // References collection.
                    vsProject = uilUDTDetails.ProjectDetails.SelEnvDTEProject.Object as VSLangProj.VSProject;
                    projectName = uilUDTDetails.ProjectDetails.SelEnvDTEProject.Name;


                    //can only add one reference to each project
                    refOracleDAType = null;
                    refSystemType = null;
                    refSystemDataType = null;
                    refSystemXmlType = null;


                    //the .find() function of Vslangproj.project.references has problem with finding
                    // references already added if it is a VC project and you search for 'System.Data'
                    if (uilUDTDetails.ProjectDetails.SelProjectType.Equals(OracleVsProjType.VCPROJECT))
                    {
                        // For VC projects each reference's Identity is matched by substring
                        // instead of using Find.
                        foreach (VSLangProj.Reference projRef in vsProject.References)
                        {
                            // Substring tests on Identity; the loop ends early once all four
                            // references have been found.
                            if (projRef.Identity.IndexOf("Oracle.DataAccess.dll") >= 0)
                            {
                                refOracleDAType = projRef;
                                if ((refSystemType != null) && (refSystemDataType != null) &&
                                    (refSystemXmlType != null))
                                    break;
                            }
                            else if (projRef.Identity.IndexOf("System.dll") >= 0)
                            {
                                refSystemType = projRef;
                                if ((refOracleDAType != null) && (refSystemDataType != null) &&
                                    (refSystemXmlType != null))
                                    break;
                            }
                            else if (projRef.Identity.IndexOf("System.Data.dll") >= 0)
                            {
                                refSystemDataType = projRef;
                                if ((refOracleDAType != null) && (refSystemType != null) &&
                                    (refSystemXmlType != null))
                                    break;
                            }
                            else if (projRef.Identity.IndexOf("System.XML.dll") >= 0)
                            {
                                refSystemXmlType = projRef;
                                if ((refOracleDAType != null) && (refSystemType != null) &&
                                    (refSystemDataType != null))
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Other project kinds look up each reference by name with Find, which
                        // gives null when the reference is missing.
                        refOracleDAType = vsProject.References.Find("Oracle.DataAccess");
                        refSystemType = vsProject.References.Find("System");
                        refSystemDataType = vsProject.References.Find("System.Data");
                        refSystemXmlType = vsProject.References.Find("System.XML");
                    }

                    // A missing Oracle.DataAccess reference is added silently; one already present
                    // is reported in the output pane.
                    if (refOracleDAType == null)
                        refOracleDAType = vsProject.References.Add("Oracle.DataAccess.dll");
                    else
                    {
                        // The check against arrRefsAdded keeps a project with several generated
                        // types from repeating the message.
                        if (!arrRefsAdded.Contains(projectName))
                            OracleUILGlobal.VSGOutputWindowPane.DisplayMessage(
                                (String)string.Format(
                                    OracleSVCRes.GetString(OracleRESStr.MsgReferenceNotAdded),
                                    "Oracle.DataAccess", projectName));
                    }

                    // System, System.Data and System.XML are added only if missing and are never
                    // reported.
                    if (refSystemType == null)
                        refSystemType = vsProject.References.Add("System.dll");

                    if (refSystemDataType == null)
                        refSystemDataType = vsProject.References.Add("System.Data.dll");

                    if (refSystemXmlType == null)
                        refSystemXmlType = vsProject.References.Add("System.XML.dll");

                    // A project is recorded after its first pass, whatever happened to its
                    // references.
                    if (!arrRefsAdded.Contains(projectName))
                        arrRefsAdded.Add(projectName);
                }

                // filesAddedtoPrj goes up once per model entry, so it is zero only when UDTDetails
                // is empty.
                if (filesAddedtoPrj == 0)
                    return false;
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                        "OracleUIVClassGenWizard.GenerateCustomClassAndAddFilesToProject",
                        "Exception when adding referenced assemblies to project",
                        0, ex);
                OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                        ex.Message, 0, OracleVSGMsgBoxBtns.Ok,
                                        OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                // Errors while opening files or adding references are shown, and the finish still
                // counts as successful.
                return true;
            }

            return true;
        }

        /// <summary>
        /// Copies the model's collection details into the types page class, file and namespace
        /// boxes; used when the source type is a collection.
        /// </summary>
        private void FillCollClassDetails()
        {
            OracleUILCollectionDetails uilCollDetails = m_uilClassGenWizard.CollTypeDetails;
            m_tbTypesPageClassNameTextBox.Text = uilCollDetails.ClassName;
            m_tbTypesPageFileNameTextBox.Text = uilCollDetails.FileName;
            m_tbTypesPageNamespaceTextBox.Text = uilCollDetails.NameSpace;
        }

        /// <summary>
        /// Reverse of FillCollClassDetails; the namespace text passes through GenerateNamespace
        /// instead of being stored as typed.
        /// </summary>
        private void StoreCollClassDetails(OracleUILCollectionDetails uilCollDetails)
        {
            uilCollDetails.ClassName = m_tbTypesPageClassNameTextBox.Text;
            uilCollDetails.FileName = m_tbTypesPageFileNameTextBox.Text;
            // GenerateNamespace is the same helper UpdateObjectDetails uses to derive a namespace
            // from a project name.
            uilCollDetails.NameSpace = OracleUILHelper.GenerateNamespace(m_tbTypesPageNamespaceTextBox.Text);
        }

        /// <summary>
        /// Loads a collection element's details into the attribute panel, looked up by the
        /// collection's name; does nothing when that name has no collection details.
        /// </summary>
        private void FillCollAttributeDetails(CollectionType collType)
        {
            OracleUILCollectionDetails uilCollDetails =
                             this.m_uilClassGenWizard.UDTDetails[collType.Name] as OracleUILCollectionDetails;
            if (uilCollDetails != null)
            {
                this.m_tbCustAttrDbTypeTextBox.Text = uilCollDetails.DbType;
                // The .NET type list is loaded for the element's database type before deciding
                // which of the two layouts applies.
                this.FillMatchingNetTypesForDBType(uilCollDetails.DbType);

                // Disables the class name box of the read-only class panel, not the attribute
                // class box used below.
                this.m_tbCustAttrClassNameTextBox.Enabled = false;
                // An element of a user-defined type takes a class name, so the class box is
                // enabled and the .NET type list is emptied and disabled.
                if (uilCollDetails.DbType.Equals(OracleSVCRes.GetString(OracleRESStr.UserDefinedType)))
                {
                    this.m_tbCustAttrClassAttrTextBox.Enabled = true;

                    this.m_cbCustAttrNetTypeComboBox.SelectedIndex = -1;
                    this.m_cbCustAttrNetTypeComboBox.Items.Clear();
                    this.m_cbCustAttrNetTypeComboBox.Text = "";
                    this.m_cbCustAttrNetTypeComboBox.Enabled = false;
                }
                else
                {
                    this.m_tbCustAttrClassAttrTextBox.Enabled = false;
                    // The stored .NET type is selected only when the list has items; a value not
                    // in the list gives -1 and no selection.
                    if (this.m_cbCustAttrNetTypeComboBox.Items.Count > 0)
                        this.m_cbCustAttrNetTypeComboBox.SelectedIndex =
                            this.m_cbCustAttrNetTypeComboBox.Items.IndexOf(uilCollDetails.DotNetDataType);
                }

                this.m_tbCustAttrClassAttrTextBox.Text = uilCollDetails.CollClassType;
                this.m_tbCustAttrPropNameTextBox.Text = uilCollDetails.PropertyName;
                // The enum is cast to an index, so its order must match the combo items filled
                // when the page is entered.
                this.m_cobCustAttrPropAccessComboBox.SelectedIndex =
                    (int)uilCollDetails.PropertyAccess;
            }
        }

        /// <summary>
        /// Saves the attribute panel into the collection details for this type; the selection flag
        /// comes from the last selected node, so that field must be set before this is called.
        /// </summary>
        private void StoreCollAttributeDetails(CollectionType collType)
        {
            OracleUILCollectionDetails uilCollDetails =
                             this.m_uilClassGenWizard.UDTDetails[collType.Name] as OracleUILCollectionDetails;

            if (uilCollDetails != null)
            {
                // UpdateAttributeDetails calls this only after checking m_CustAttrLastSelectedNode
                // for null.
                uilCollDetails.IsObjectSelected = m_CustAttrLastSelectedNode.Checked;
                uilCollDetails.DbType = this.m_tbCustAttrDbTypeTextBox.Text;
                uilCollDetails.DotNetDataType = this.m_cbCustAttrNetTypeComboBox.Text;
                uilCollDetails.CollClassType = m_tbCustAttrClassAttrTextBox.Text;
                uilCollDetails.PropertyName = m_tbCustAttrPropNameTextBox.Text;
                uilCollDetails.PropertyAccess =
                    (OracleUILAccessModifier)this.m_cobCustAttrPropAccessComboBox.SelectedIndex;
            }
        }

        /// <summary>
        /// When the user picks a project, rebuilds the file name from the class name and that
        /// project's file extension, then saves the page into the selected type with the new
        /// project.
        /// </summary>
        private void OnTypeProjectSelectionCommitted(object sender, EventArgs e)
        {
            String projName = this.m_cbTypesPageProjectCombo.Text;

            // Any file name typed earlier is replaced; for example, class Person with an extension
            // of .vb gives Person.vb.
            this.m_tbTypesPageFileNameTextBox.Text = m_tbTypesPageClassNameTextBox.Text +
                m_uilClassGenWizard.GetProjectExtn((OracleUILClassGenWizard.ProjectDetails)
                                                  this.m_uilClassGenWizard.ProjectDetailsCollection[this.m_cbTypesPageProjectCombo.SelectedIndex]);

            // Saving with the new project name also regenerates the namespace when Inherit is
            // checked or the box is empty.
            this.UpdateObjectDetails(projName);
        }

        /// <summary>
        /// Fires when Inherit is toggled by the user (OnObjectTypeSelection detaches it during
        /// loading) and saves the page again so the namespace and the box's enabled state follow
        /// the new setting.
        /// </summary>
        private void OnTypeProjectChanged(object sender, EventArgs e)
        {
            String projName = this.m_cbTypesPageProjectCombo.Text;

            // The same project name is passed, so only the namespace handling changes with the
            // checkbox.
            this.UpdateObjectDetails(projName);
        }

    }
}
