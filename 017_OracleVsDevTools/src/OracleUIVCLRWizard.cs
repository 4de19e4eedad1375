/*
 * Runs a seven-page wizard that deploys a .NET assembly, taken from a project or from a chosen DLL
 * file, to the database: it can create the library object, copy the assembly and picked referenced
 * assemblies, and generate stored procedures wrapping selected methods. The constructor chains the
 * pages, hooks their Entered and Exiting events and restores any saved project configuration. Each
 * page's Exiting handler validates on Next. OnFinishing validates the pages not yet passed, then
 * does the database work through the OracleUILCLRWizard object. Handlers share state through
 * fields such as m_noNotify, m_lastAssemblyPath and m_suspendWizPageValidation, and OnFinished
 * writes the choices back to the configuration.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Gets page navigation (StartPage, StartHistory, CurrentPage, MoveNext), the Starting,
    /// Finishing, Finished and Cancelled events, the page container m_dpcPages and the Back, Next,
    /// Finish and Cancel buttons from OracleUIVWizardBase; every database and project operation
    /// goes through m_uilCLRWizard.
    /// </summary>
    public class OracleUIVCLRWizard : OracleUIVWizardBase
    {
        private System.ComponentModel.Container components = null;

        // Wizard pages
        private OracleUIVWizardPage m_wpTitle;
        private OracleUIVWizardPage m_wpConn;
        private OracleUIVWizardPage m_wpOptions;
        private OracleUIVWizardPage m_wpAssembly;
        private OracleUIVWizardPage m_wpCopyOptions;
        private OracleUIVWizardPage m_wpDatatypes;
        private OracleUIVWizardPage m_wpResults;


        // Dynamic panels
        private OracleUIVDynamicPanel m_dpTitle;
        private OracleUIVDynamicPanel m_dpConn;
        private OracleUIVDynamicPanel m_dpOptions;
        private OracleUIVDynamicPanel m_dpAssembly;
        private OracleUIVDynamicPanel m_dpCopyOptions;
        private OracleUIVDynamicPanel m_dpDatatypes;
        private OracleUIVDynamicPanel m_dpResults;


        // Form controls
        protected CheckBox m_titlePageShowCheckBox;
        protected Label m_titlePageInfoLabel2;
        protected Label m_titlePageInfoLabel1;
        protected Label m_titlePageImageLabel;
        protected Label m_titlePageInfoLabel3;

        private Panel m_connPageConnPanel1;
        private Label m_connPageImageLabel;
        private Label m_connPageLabel;
        private Label m_connPageSelectDataConnLabel;
        /// <summary>
        /// DropDownList and Sorted: its Text is the selected connection name or empty, and item
        /// positions follow alphabetical order, so indexes must come from Add or IndexOf, never
        /// from the order in which names were added.
        /// </summary>
        private ComboBox m_connPageconnComboBox;
        protected Button m_connPageNewConnButton;

        /// <summary>
        /// The three action radio buttons sit directly in m_dpOptions, so checking one clears the
        /// others, and the designer starts with Both checked. Code throughout tests Both-or-Copy
        /// for assembly copy work and Both-or-Generate for stored procedure work.
        /// </summary>
        private RadioButton m_optionsPageGenerateRadioButton;
        private RadioButton m_optionsPageCopyRadioButton;
        private RadioButton m_optionsPageBothRadioButton;
        private Panel m_optionsPageoptionsPanel1;
        private Label m_optionsPageImageLabel;
        private Label m_optionsPageLabel;
        private Label m_optionsPageInfoLabel;

        /// <summary>
        /// Filled once by InitializeAssemblyPage; each selection change re-derives the library name
        /// through OnAssemblyProjChanged.
        /// </summary>
        private ComboBox m_assemblyPageProjComboBox;
        private RadioButton m_assemblyPageProjRadioButton;
        /// <summary>
        /// Path of a DLL used when the File option is checked; set by typing or by Browse, and
        /// re-read on validation to refresh the library name and the Finish state.
        /// </summary>
        private TextBox m_assemblyPageDirTextBox;
        private Label m_assemblyPageInfoLabel;
        private RadioButton m_assemblyPageDirRadioButton;
        private Panel m_assemblyPageAssemblyPanel1;
        private Label m_assemblyPageImageLabel;
        private Label m_assemblyPageLabel;

        private GroupBox m_datatypesPageMethodGroupBox;
        private TextBox m_datatypesPageMethodTextBox;
        /// <summary>
        /// Items are added in InitializeFromResourceFile in the order of the Safe, External and
        /// Unsafe captions; OnMethodSelected and OnSecurityChanged cast between item index and
        /// DPYSEC, so that order must match the enum values.
        /// </summary>
        private ComboBox m_datatypesPageSecurityComboBox;
        private Label m_datatypesPageMethodSecurityLabel;
        private Label m_datatypesPageMethodNameLabel;
        private Label m_datatypesPageMethodSchemaLabel;
        private Label m_datatypesPageAvailableMethodsLabel;
        private Label m_datatypesSelectMethodsInfoLabel;
        private Panel m_datatypesPagePanel1;
        private Label m_datatypesPageImageLabel;
        private Label m_datatypesPageLabel;

        private Label m_summaryPageSummaryLabel;
        private Panel m_summaryPagePanel1;
        private Label m_summaryPageImageLabel;
        private Label m_summaryPageLabel;
        private Label m_summaryPageInfoLabel;
        private TextBox m_summaryPageTextBox;
        private Button m_assemblyPageBrowseDirButton;
        private Button m_summaryPageShowScriptButton;
        /// <summary>
        /// Only method nodes carry an OracleUILCLRMethod in Tag; namespace and class nodes have a
        /// null Tag, which is how GetSelectedClrMethods, SaveState and the detail controls tell
        /// them apart.
        /// </summary>
        private TreeView m_datatypesPageMethodsTreeView;

        private Label m_optionsPageBothLabel;
        private Label m_optionsPageCopyAssemblyLabel;
        private Label m_optionsPageGenerateLabel;

        /// <summary>
        /// Editable schema box for the selected method; its text is committed to the method on
        /// Leave or before another node is selected, and a rejected name is reverted.
        /// </summary>
        private ComboBox m_datatypesPageSchemaComboBox;
        private Panel copyOptionsPanel1;
        private Label m_copyOptionsPageLabel;
        private Label m_copyOptionsPageImageLabel;
        private Label m_copyOptionsReferencedAssembliesInfoLabel;
        private Label m_copyOptionsReferencedAssembliesLabel;
        private Label m_copyOptionsDestSubDirInfoLabel;
        private Label m_copyOptionsDestSubDirLabel;
        /// <summary>
        /// Read through GetAssemblyOverwrite as the first overwrite choice for the library object,
        /// the assembly and the referenced assemblies, and for the SQL preview.
        /// </summary>
        private CheckBox m_copyOptionsOverwriteCheckBox;
        /// <summary>
        /// Subdirectory for the copied assembly; ValidateCopyOptionsPage strips one leading and one
        /// trailing slash before checking it and passing it on as AssemblySubdir.
        /// </summary>
        private TextBox m_copyOptionsDestTextBox;
        private Label m_assemblyPageAssemblyLibNameLabel;
        /// <summary>
        /// Editable and Sorted; its list holds library names already in the database for the same
        /// assembly file, while its Text holds the name to use, formatted by FormatIdentifier.
        /// </summary>
        private ComboBox m_assemblyPageAssemblyLibNameComboBox;
        /// <summary>
        /// MultiSimple list of OracleUILCLRRefAssembly objects found in the assembly; the selected
        /// entries are the referenced assemblies to copy unless the Generate-only action is chosen.
        /// </summary>
        private ListBox m_copyOptionsAssemblyListBox;
        private Button m_datatypesPageMappingButton;


        // Non form controls
        private OracleUILCLRWizard m_uilCLRWizard;
        /// <summary>
        /// When true, OnStarting begins past the connection page and expects m_uilCLRWizard.Conn to
        /// be set already.
        /// </summary>
        private bool m_skipConnectionPage;
        /// <summary>
        /// True only while MoveNextUntilPage is advancing, so the Exiting handlers skip validation
        /// of pages passed on the way to the page with an error.
        /// </summary>
        private bool m_suspendWizPageValidation;
        /// <summary>
        /// Nesting counter, not a flag: while above zero the commit, security and check handlers
        /// return at once. OnMethodSelecting raises it and OnMethodSelected lowers it in finally,
        /// and OnMethodsTreeViewAfterCheck raises it around its own check changes.
        /// </summary>
        private int m_noNotify;
        private ArrayList m_methodArray; // Methods restored from the saved project configuration
        /// <summary>
        /// Split from the saved string on ';' or ':'; FillRefAssembliesFromAssembly uses these
        /// names to preselect list entries.
        /// </summary>
        private string[] m_refAssemblyNames; // Referenced assembly names restored from the saved project configuration
        /// <summary>
        /// Set by ValidateAssemblyPage to the project whose include and reference paths were
        /// collected into m_moreIncludePaths, or to empty when a file was chosen.
        /// </summary>
        private string m_projectNameForIncludePaths = string.Empty;
        /// <summary>
        /// Folder of the last file chosen with Browse, passed as the starting folder to the next
        /// dialog; null until a file has been chosen.
        /// </summary>
        private string m_initialDir;
        /// <summary>
        /// Compared without case to the validated path; the method tree and reference list are
        /// rebuilt only when they differ. ValidateConnectionPage clears it so a new connection
        /// forces a rebuild.
        /// </summary>
        private string m_lastAssemblyPath; // Used to track if browse selection has changed the assemblypath
        /// <summary>
        /// Cache of extra search paths used to read the assembly; null means it must be rebuilt,
        /// which ValidateAssemblyPage does whenever the path no longer matches m_lastAssemblyPath.
        /// </summary>
        private ArrayList m_moreIncludePaths;

        /// <summary>
        /// Builds the controls only: no pages, events, connection list or m_uilCLRWizard are set
        /// up, so running the wizard needs the other constructor.
        /// </summary>
        public OracleUIVCLRWizard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares one wizard run: builds and localizes the controls, creates the pages and their
        /// links, fills the connection list and, for a project with saved configuration, restores
        /// the earlier choices.
        /// </summary>
        public OracleUIVCLRWizard( OracleUILCLRWizard uilCLRWizard )
        {
            InitializeComponent();
            // Must follow InitializeComponent, since it writes resource strings and images into
            // the controls created there and adds the security items.
            InitializeFromResourceFile();
            m_uilCLRWizard = uilCLRWizard;
            m_skipConnectionPage = false;
            m_suspendWizPageValidation = false;
            m_noNotify = 0;
            m_methodArray = new ArrayList();
            m_refAssemblyNames = new string[] {};
            m_initialDir = null;
            m_lastAssemblyPath =  string.Empty;

            // Create wizard pages from panels
            m_wpTitle = new OracleUIVWizardPage();
            // Title, connection, options and assembly pages start without Finish;
            // UpdateFinishAssemblyPage recomputes the last three at the end of the constructor and
            // after assembly page edits.
            m_wpTitle.CanFinish = false;
            m_wpTitle.Panel = m_dpTitle;

            m_wpConn = new OracleUIVWizardPage();
            m_wpConn.CanFinish = false;
            m_wpConn.Panel = m_dpConn;
            // Exiting handlers run the page's Validate method on Next; a failed check throws
            // OracleIntEx with UserCancel out of the handler.
            m_wpConn.Exiting += new OracleUIVWizardPage.WizardPageEventHandler( OnConnExiting );

            m_wpOptions = new OracleUIVWizardPage();
            m_wpOptions.CanFinish = false;
            m_wpOptions.Panel = m_dpOptions;

            m_wpAssembly = new OracleUIVWizardPage();
            m_wpAssembly.CanFinish = false;
            m_wpAssembly.Panel = m_dpAssembly;
            m_wpAssembly.Exiting += new OracleUIVWizardPage.WizardPageEventHandler( OnAssemblyExiting );
            // InitializeAssemblyPage fills the project list the first time the page is entered.
            m_wpAssembly.Entered += new OracleUIVWizardPage.WizardPageEventHandler( OnAssemblyEntered );

            m_wpCopyOptions = new OracleUIVWizardPage();
            // From the copy options page onward Finish is offered; OnFinishing validates whatever
            // pages are still ahead before doing any work.
            m_wpCopyOptions.CanFinish = true;
            m_wpCopyOptions.Panel = m_dpCopyOptions;
            m_wpCopyOptions.Exiting += new OracleUIVWizardPage.WizardPageEventHandler( OnCopyOptionsExiting );

            m_wpDatatypes = new OracleUIVWizardPage();
            m_wpDatatypes.CanFinish = true;
            m_wpDatatypes.Panel = m_dpDatatypes;
            m_wpDatatypes.Exiting += new OracleUIVWizardPage.WizardPageEventHandler( OnDataTypesExiting );

            m_wpResults = new OracleUIVWizardPage();
            // Entering the results page rebuilds the summary text from the current choices.
            m_wpResults.Entered += new OracleUIVWizardPage.WizardPageEventHandler( OnResultsEntered );
            m_wpResults.CanFinish = true;
            m_wpResults.Panel = m_dpResults;

            // Establish links between wizard pages
            m_wpTitle.NextPage = m_wpConn;
            // Default chain matches the Both action; the option radio handlers rewire the assembly
            // and copy options links when the action changes, and OnStarting rewires the title
            // link.
            m_wpConn.NextPage = m_wpOptions;
            m_wpOptions.NextPage = m_wpAssembly;
            m_wpAssembly.NextPage = m_wpCopyOptions;
            m_wpCopyOptions.NextPage = m_wpDatatypes;
            m_wpDatatypes.NextPage = m_wpResults;

            // add wizard event handler
            Starting += new EventHandler( OnStarting );
            // OnStarting pushes a UIL context that OnCancelled or OnFinished pops, and OnFinishing
            // performs the deployment.
            Started += new EventHandler( OnStarted );
            Cancelled += new EventHandler( OnCancelled );
            Finishing += new EventHandler( OnFinishing );
            Finished += new EventHandler( OnFinished );

            string[] items;
            // Fills the connection list from GetConnectionNamesFromSE; because the combo is
            // sorted, index 0 below is the alphabetically first name.
            OracleProviderInterfaceUtilities.GetConnectionNamesFromSE(true, out items);
            m_connPageconnComboBox.Items.AddRange( items );

            // Set selected index if items in list
            if (m_connPageconnComboBox.Items.Count > 0)
            {
                // Preselects the first connection, so the combo's Text is non-empty whenever any
                // connection exists.
                m_connPageconnComboBox.SelectedIndex = 0;
            }

            // HideSelection false keeps the selected method highlighted while focus is in the
            // detail controls that edit it.
            m_datatypesPageMethodsTreeView.CheckBoxes = true;
            m_datatypesPageMethodsTreeView.HideSelection = false;
            // BeforeSelect commits pending schema and method edits and can cancel the move; with
            // AfterSelect it brackets the detail refresh by raising and lowering m_noNotify.
            m_datatypesPageMethodsTreeView.BeforeSelect +=
                        new TreeViewCancelEventHandler( OnMethodSelecting );
            m_datatypesPageMethodsTreeView.AfterCheck +=
                        new TreeViewEventHandler( OnMethodsTreeViewAfterCheck );

            // Detail controls stay disabled until a node with a method in its Tag is selected.
            m_datatypesPageSchemaComboBox.Enabled = false;
            m_datatypesPageMethodTextBox.Enabled = false;
            m_datatypesPageMappingButton.Enabled = false;
            m_datatypesPageSecurityComboBox.Enabled = false;
            m_datatypesPageSecurityComboBox.SelectedIndex = -1;

            // Leave handlers commit typed schema and method names to the selected method.
            m_datatypesPageMethodTextBox.Leave +=
                        new EventHandler( OnDatatypesMethodLeave );
            m_datatypesPageSchemaComboBox.Leave +=
                        new EventHandler( OnDatatypesSchemaLeave );

            m_summaryPageTextBox.ScrollBars = ScrollBars.Both;
            m_summaryPageTextBox.ReadOnly = true;

            m_summaryPageShowScriptButton.Click += new EventHandler( OnResultsShowButtonClick );

            // Runs after the connection list is filled, since it selects the saved connection by
            // name. Checking a saved action radio button here raises its CheckedChanged handler,
            // which rewires the page links set above.
            if ( m_uilCLRWizard.isOracleProject )
            {
                LoadState( m_uilCLRWizard.ConfigurationData );
            }

            // Computes CanFinish for the assembly, options and connection pages in that chained
            // order.
            UpdateFinishAssemblyPage();

            // Registers tooltips for the form's controls.
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);           
        }

        /// <summary>
        /// Read only in OnStarting, so it must be set before the wizard starts; when set,
        /// m_uilCLRWizard.Conn must already be assigned.
        /// </summary>
        public bool SkipConnectionPage
        {
            get
            {
                return m_skipConnectionPage;
            }
            set
            {
                m_skipConnectionPage = value;
            }
        }

        /// <summary>
        /// Replaces the designer's text and images with values from the resource tables, and adds
        /// the three security choices.
        /// </summary>
        private void InitializeFromResourceFile()
        {
            // Initialize UI resource strings from the string table
            Text =  OracleSVCRes.GetString( OracleRESStr.CaptionOracleClrWizard );

            // Initialize images
            m_titlePageImageLabel.Image = OracleSVCRes.GetBitmap( OracleRESBmp.OracleClrWizStartPage );
            m_connPageImageLabel.Image = OracleSVCRes.GetBitmap( OracleRESBmp.OracleClrWizCorner );
            m_optionsPageImageLabel.Image = OracleSVCRes.GetBitmap( OracleRESBmp.OracleClrWizCorner );
            m_assemblyPageImageLabel.Image = OracleSVCRes.GetBitmap( OracleRESBmp.OracleClrWizCorner );
            m_copyOptionsPageImageLabel.Image = OracleSVCRes.GetBitmap( OracleRESBmp.OracleClrWizCorner );
            m_datatypesPageImageLabel.Image = OracleSVCRes.GetBitmap( OracleRESBmp.OracleClrWizCorner );
            m_summaryPageImageLabel.Image = OracleSVCRes.GetBitmap( OracleRESBmp.OracleClrWizCorner );

            // Initialize Title Page
            m_titlePageInfoLabel1.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionTitleWelcome );
            m_titlePageInfoLabel2.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionTitleDescription );
            m_titlePageInfoLabel3.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionTitleClickNext );
            m_titlePageShowCheckBox.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionTitleShowPage );

            // Initialize Connection Page
            m_connPageLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionConnDescription );
            m_connPageSelectDataConnLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionConnSpecify );
            m_connPageNewConnButton.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionConnNew );

            // Inizialize Options Page
            m_optionsPageLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionOptionsDescription );
            m_optionsPageInfoLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionOptionsSpecify );
            m_optionsPageBothRadioButton.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionOptionsBoth );
            m_optionsPageBothLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionOptionsBothDesc );
            m_optionsPageCopyRadioButton.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionOptionsCopyAssembly );
            m_optionsPageCopyAssemblyLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionOptionsCopyAssemblyDesc );
            m_optionsPageGenerateRadioButton.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionOptionsGenerateSQL );
            m_optionsPageGenerateLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionOptionsGenerateSQLDesc );

            // Initialize Assembly Page
            m_assemblyPageLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionAssemblyDescription );
            m_assemblyPageInfoLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionAssemblySpecifyLocation );
            m_assemblyPageAssemblyLibNameLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionAssemblyLibraryName );
            m_assemblyPageProjRadioButton.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionAssemblyProject );
            m_assemblyPageDirRadioButton.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionAssemblyFile );
            m_assemblyPageBrowseDirButton.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionAssemblyBrowse );

            // Initialize Copy Options Page
            m_copyOptionsPageLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionCopyOptionsDescription );
            m_copyOptionsReferencedAssembliesInfoLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionCopyOptionsChooseRefAssemblies );
            m_copyOptionsReferencedAssembliesLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionCopyOptionsRefAssemblies );
            m_copyOptionsDestSubDirInfoLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionCopyOptionsSpecifySubdir );
            m_copyOptionsDestSubDirLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionCopyOptionsDestination );
            m_copyOptionsOverwriteCheckBox.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionCopyOptionsOverwrite );

            // Initialize Datatypes Page
            m_datatypesPageLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesDescription );
            m_datatypesSelectMethodsInfoLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesSpecify );
            m_datatypesPageAvailableMethodsLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesAvailable );
            m_datatypesPageMethodGroupBox.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesDetails );
            m_datatypesPageMethodSchemaLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesSchema );
            m_datatypesPageMethodNameLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesMethod );
            m_datatypesPageMappingButton.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesMapping );
            m_datatypesPageMethodSecurityLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesSecurity );
            // The item order here becomes the DPYSEC value by cast in OnMethodSelected and
            // OnSecurityChanged, so it must stay in step with the enum.
            m_datatypesPageSecurityComboBox.Items.Add( OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesSecuritySafe ) );
            m_datatypesPageSecurityComboBox.Items.Add( OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesSecurityExternal ) );
            m_datatypesPageSecurityComboBox.Items.Add( OracleSVCRes.GetString( OracleRESStr.LblCaptionDatatypesSecurityUnsafe ) );

            // Initialize Results Page
            m_summaryPageLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionResultsDescription );
            m_summaryPageInfoLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionResultsCompleted );
            m_summaryPageSummaryLabel.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionResultsSummary );
            m_summaryPageShowScriptButton.Text = OracleSVCRes.GetString( OracleRESStr.LblCaptionResultsShowScript );
        }

        /// <summary>
        /// Restores the controls from a saved project configuration. Methods are loaded into a
        /// temporary list and replace m_methodArray only when every one loads, so a failure keeps
        /// the earlier list.
        /// </summary>
        private void LoadState( OracleVsProjConfigData configData )
        {
            // DPYACT_BOTH sets both flags and each single action sets one; any other action leaves
            // the designer default, Both, checked.
            bool copyAssembly = ( configData.DeployData.Action == DPYACT.DPYACT_BOTH || configData.DeployData.Action == DPYACT.DPYACT_COPYASSEMBLY );
            bool generateSql = ( configData.DeployData.Action == DPYACT.DPYACT_BOTH || configData.DeployData.Action == DPYACT.DPYACT_GENERATESQL );

            if ( copyAssembly == true && generateSql == true )
            {
                m_optionsPageBothRadioButton.Checked = true;
            }
            else if ( copyAssembly == true )
            {
                m_optionsPageCopyRadioButton.Checked = true;
            }
            else if ( generateSql == true )
            {
                m_optionsPageGenerateRadioButton.Checked = true;
            }

            int iIndex;
            // The saved connection is reselected only if its exact name is in the list; otherwise
            // the first entry chosen in the constructor stays selected.
            if ( m_connPageconnComboBox.Items.Count > 0 &&
                 !string.IsNullOrEmpty( configData.DeployData.Connection ) )
            {
                iIndex = m_connPageconnComboBox.Items.IndexOf( configData.DeployData.Connection );
                if ( -1 != iIndex )
                {
                    m_connPageconnComboBox.SelectedIndex = iIndex;
                }
            }

            if ( !string.IsNullOrEmpty( configData.DeployData.Destination ) )
            {
                m_copyOptionsDestTextBox.Text = configData.DeployData.Destination;
            }

            // Overwrite is restored unconditionally, whereas the destination keeps its empty
            // designer text when nothing was saved.
            m_copyOptionsOverwriteCheckBox.Checked = configData.DeployData.Overwrite;

            // The box shows the formatted identifier while AssemblyLibrary receives the saved
            // value unchanged.
            if ( !string.IsNullOrEmpty(configData.DeployData.LibraryName) )
            {
                m_assemblyPageAssemblyLibNameComboBox.Text =
                    OracleUIVHelper.FormatIdentifier( configData.DeployData.LibraryName );
                m_uilCLRWizard.AssemblyLibrary = configData.DeployData.LibraryName;
            }

            if ( !string.IsNullOrEmpty( configData.DeployData.RefAssemblies ) )
            {
                // Accepts either separator; SaveState writes ':' between names.
                m_refAssemblyNames = configData.DeployData.RefAssemblies.Split( new char[] {';', ':'} );
            }

            ArrayList savedMethodArray = new ArrayList(); //Array of methods from the saved state
            OracleUILCLRMethod method;
            foreach ( DeployMethodData methodData in configData.DeployMethodDataList )
            {
                method = new OracleUILCLRMethod( m_uilCLRWizard.Conn, m_uilCLRWizard.ODEVersionInDB );
                savedMethodArray.Add( method );
                // The method is added to the temporary list before loading, but that list is
                // dropped on failure, so nothing partial reaches m_methodArray.
                if ( method.LoadMethodState(methodData) == false )
                {
                    return;
                }
            }

            // Clear then AddRange replaces the restored set as a whole.
            m_methodArray.Clear();
            m_methodArray.AddRange( savedMethodArray );

            return;
        }

        /// <summary>
        /// Writes the wizard choices into the project configuration; OnFinished calls it after the
        /// wizard completes. Connection, destination, overwrite, library and referenced assembly
        /// fields are rewritten each time, method entries only when procedures are generated, and
        /// only entries already present are updated.
        /// </summary>
        private void SaveState( ref OracleVsProjConfigData configData )
        {
            DeployData deployData = configData.DeployData;

            // If none of the radio buttons is checked the saved action stays as it was.
            if ( m_optionsPageBothRadioButton.Checked == true )
            {
                deployData.Action = DPYACT.DPYACT_BOTH;
            }
            else if ( m_optionsPageCopyRadioButton.Checked == true )
            {
                deployData.Action = DPYACT.DPYACT_COPYASSEMBLY;
            }
            else if ( m_optionsPageGenerateRadioButton.Checked == true )
            {
                deployData.Action = DPYACT.DPYACT_GENERATESQL;
            }

            // With the DropDownList combo, Text is the selected connection name or empty.
            deployData.Connection = m_connPageconnComboBox.Text;
            deployData.Destination = m_copyOptionsDestTextBox.Text;
            deployData.Overwrite = m_copyOptionsOverwriteCheckBox.Checked;

            // The typed name is parsed and reformatted; if parsing throws, an empty name is
            // formatted and saved instead and the error is logged.
            string assemblyLibName = m_assemblyPageAssemblyLibNameComboBox.Text;
            string libName;
            try
            {
                OracleUIVHelper.ParseIdentifier( assemblyLibName, out libName, true );
            }
            catch ( Exception ex )
            {
                libName = string.Empty;
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.SaveState",
                    string.Format( "Exception when parsing library name {0}", assemblyLibName ), 0, ex );
            }
            deployData.LibraryName = OracleUIVHelper.FormatIdentifier(libName);

            // Names are joined with ':': two selected assemblies named A and B give "A:B"; no
            // selection, or the Generate-only action, gives an empty string.
            StringBuilder refAssemblyNames = new StringBuilder();
            OracleUILCLRRefAssembly[] refAssemblies = GetSelectedClrRefAssemblies();
            for (int i = 0; i < refAssemblies.Length; i++)
            {
                if ( i > 0 )
                {
                    refAssemblyNames.Append( ":" );
                }
                refAssemblyNames.Append( refAssemblies[i].Name.Name );
            }
            deployData.RefAssemblies = refAssemblyNames.ToString();

            // Get saved method infos
            if ( !m_optionsPageBothRadioButton.Checked &&
                 !m_optionsPageGenerateRadioButton.Checked )
                return;

            // Method state is kept only for Both or Generate. A method node sits under a class
            // node at depth two when its class has no namespace, or under namespace and class
            // nodes at depth three; both shapes are walked here.
            foreach ( TreeNode topNode in m_datatypesPageMethodsTreeView.Nodes )
            {
                foreach ( TreeNode lowNode in topNode.Nodes )
                {
                    if ( lowNode.Tag != null )
                    {
                        OracleUILCLRMethod method = (OracleUILCLRMethod)lowNode.Tag;

                        // Deploy mirrors the node's check box before the state is written.
                        method.Deploy = lowNode.Checked;

                        // A method with no matching entry in DeployMethodDataList is not added;
                        // only existing entries are refreshed.
                        int iIndex = FindMethodIndex( method, configData.DeployMethodDataList );
                        if ( iIndex != -1 )
                        {
                            DeployMethodData loweData = configData.DeployMethodDataList[iIndex];
                            method.SaveMethodState( ref loweData );
                        }
                    }
                    else
                    {
                        // A top-level node whose children have no method Tag is a namespace; its
                        // grandchildren are the method nodes.
                        foreach ( TreeNode node in lowNode.Nodes )
                        {
                            if ( node.Tag != null )
                            {
                                OracleUILCLRMethod method = (OracleUILCLRMethod)node.Tag;

                                method.Deploy = node.Checked;

                                int iIndex = FindMethodIndex( method, configData.DeployMethodDataList );
                                if ( iIndex != -1 )
                                {
                                    DeployMethodData nodeData = configData.DeployMethodDataList[iIndex];
                                    method.SaveMethodState(ref nodeData);
                                }
                            }
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Looks for a restored method with the same identity as clrMethod and, when copy is true,
        /// moves the saved user choices onto it. Identity is namespace, class and method name,
        /// parameter count, and each parameter's .NET name and type in order. Returns true on the
        /// first match.
        /// </summary>
        private bool FindSavedMethod( OracleUILCLRMethod clrMethod, bool copy )
        {
            for ( int i = 0; i < m_methodArray.Count; i++ )
            {
                OracleUILCLRMethod savedMethod = ( OracleUILCLRMethod )m_methodArray[i];

                // Check class and method name
                string nameSpaceName1 = string.Empty;
                string nameSpaceName2 = string.Empty;
                // A null namespace on either side compares as empty, so methods of classes without
                // a namespace can match each other.
                if ( savedMethod.DotnetNamespaceName != null )
                {
                    nameSpaceName1 = savedMethod.DotnetNamespaceName;
                }
                if ( clrMethod.DotnetNamespaceName != null )
                {
                    nameSpaceName2 = clrMethod.DotnetNamespaceName;
                }

                // Names compare with string Equals, which is ordinal, so a difference in case
                // means a different method.
                if ( nameSpaceName1.Equals(nameSpaceName2) &&
                     savedMethod.DotnetClassName.Equals( clrMethod.DotnetClassName ) &&
                     savedMethod.DotnetMethodName.Equals( clrMethod.DotnetMethodName ) &&
                     savedMethod.ParamCount == clrMethod.ParamCount )
                {
                    bool bMatch = true;

                    // Check param names and types
                    for ( int j = 0; j < savedMethod.ParamCount && bMatch == true; j++ )
                    {
                        // Stops at the first differing parameter; a method whose parameter name or
                        // type changed is treated as new and keeps its defaults.
                        if ( savedMethod.GetParamDotNetName( j ).Equals( clrMethod.GetParamDotNetName( j ) ) == false ||
                             savedMethod.GetParamDotNetType( j ).Equals( clrMethod.GetParamDotNetType( j ) ) == false )
                        {
                            bMatch = false;
                        }
                    }

                    // If Match, copy state
                    if ( bMatch == true )
                    {
                        // Clearing HasDefaultValues marks the method as carrying saved choices,
                        // which makes SetDefaultMethodNames keep its database name without a
                        // numeric suffix.
                        if ( copy == true )
                        {
                            clrMethod.HasDefaultValues = false;
                            clrMethod.Deploy = savedMethod.Deploy;
                            clrMethod.OracleMethodName = savedMethod.OracleMethodName;
                            // An empty saved schema does not overwrite the schema already set on
                            // the fresh method.
                            if ( savedMethod.SchemaName.Length > 0 )
                            {
                                clrMethod.SchemaName = savedMethod.SchemaName;
                            }
                            clrMethod.Security = savedMethod.Security;

                            // Parameter database types are copied by position; equal parameter
                            // counts were checked above.
                            for ( int j = 0; j < clrMethod.ParamCount; j++ )
                            {
                                clrMethod.SetParamOracleType( j, savedMethod.GetParamOracleType( j ) );
                            }
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first entry whose IsSameMethod accepts clrMethod.m_methodData,
        /// or -1 when none does or the list is empty.
        /// </summary>
        private int FindMethodIndex( OracleUILCLRMethod clrMethod, List<DeployMethodData> arrMethodData )
        {
            int iIndex = -1;
            for ( int i = 0; i < arrMethodData.Count; i++ )
            {
                if ( arrMethodData[i].IsSameMethod( clrMethod.m_methodData ) == true )
                {
                    iIndex = i;
                    break;
                }
            }

            return iIndex;
        }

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
        /// Prepares the run before the first page shows: reads the stored title page flag, pushes a
        /// UIL context for message boxes, chooses the start page and sets the title page's next
        /// link.
        /// </summary>
        private void OnStarting( object sender, EventArgs e )
        {
            bool bShowWizPage;
            OracleSVCCfg.ReadCLRWizardCfg(out bShowWizPage);

            // The pushed context is popped in OnCancelled or OnFinished; every message box in the
            // wizard uses its MessageBoxTitle, set here to the dialog caption.
            OracleUILGlobal.PushUILContext();
            OracleUILGlobal.UILContext.CanPrompt = true;
            OracleUILGlobal.UILContext.MessageBoxTitle = Text;

            OracleUIVWizardPage  startWizPage;

            if ( m_skipConnectionPage == true )
            {
                // Skipping the connection page needs an existing connection; schemas are loaded
                // here because ValidateConnectionPage, which normally loads them, will not run.
                OracleSVCDbg.Assert( m_uilCLRWizard.Conn != null );
                PopulateSchemas();
                startWizPage = m_wpOptions;

                // If not a SYSTEM schema connection, don't allow copy assembly.
                if ( m_uilCLRWizard.Conn.IsAdminConn == false )
                {
                    // Without an admin connection only Generate stays usable: the copy choices are
                    // disabled and Generate is checked, which also rewires the assembly page to
                    // skip copy options.
                    m_optionsPageBothRadioButton.Enabled = false;
                    m_optionsPageBothLabel.Enabled = false;
                    m_optionsPageCopyRadioButton.Enabled = false;
                    m_optionsPageCopyAssemblyLabel.Enabled = false;
                    m_optionsPageGenerateRadioButton.Checked = true;
                }
            }
            else
            {
                startWizPage = m_wpConn;
            }

            // When the stored flag is true the wizard opens past the title page, with the title
            // page in the Back history; otherwise it opens on the title page with an empty
            // history.
            if ( bShowWizPage )
            {
                StartPage = startWizPage;
                StartHistory = new OracleUIVWizardPage[] { m_wpTitle};
            }
            else
            {
                StartPage = m_wpTitle;
                StartHistory = new OracleUIVWizardPage[] {};
            }
            // The title page leads to whichever page was chosen, so Next from it also skips the
            // connection page when required.
            m_wpTitle.NextPage = startWizPage;

            // When the flag is true this changes the check box from its unchecked default and
            // raises OnTitlePageShowCheckBox_CheckedChanged, which stores the same value again.
            m_titlePageShowCheckBox.Checked = bShowWizPage;
        }

        private void OnStarted( object sender, EventArgs e )
        {
        }

        /// <summary>
        /// Balances the PushUILContext done in OnStarting.
        /// </summary>
        private void OnCancelled( object sender, EventArgs e )
        {
            OracleUILGlobal.PopUILContext();
        }

        /// <summary>
        /// Pops the context first, then, for a project with saved configuration, writes the choices
        /// back through SaveState.
        /// </summary>
        private void OnFinished( object sender, EventArgs e )
        {
            OracleUILGlobal.PopUILContext();

            // Save Configuration State.
            if ( m_uilCLRWizard.isOracleProject )
            {
                OracleVsProjConfigData configData = m_uilCLRWizard.ConfigurationData;
                SaveState( ref configData );
            }
        }

        /// <summary>
        /// Runs when Finish is pressed. Pages after the current one were never passed with Next, so
        /// their checks run here in page order, skipping pages the chosen action does not use.
        /// After the version check in OpenConnection it creates the library object, copies the
        /// assembly and referenced assemblies and creates stored procedures, prompting when objects
        /// exist; errors are rethrown to stop the finish.
        /// </summary>
        private void OnFinishing( object sender, EventArgs e )
        {
            if ( CurrentPage == m_wpConn )
            {
                // Finishing from the connection page means the assembly page was never entered, so
                // its project list and library name must be filled before it can be validated.
                InitializeAssemblyPage();
                ValidateConnectionPage();
                ValidateAssemblyPage();

                if ( m_optionsPageBothRadioButton.Checked ||
                     m_optionsPageCopyRadioButton.Checked )
                {
                    ValidateCopyOptionsPage();
                }

                if ( m_optionsPageBothRadioButton.Checked ||
                     m_optionsPageGenerateRadioButton.Checked )
                {
                    ValidateDatatypesPage();
                }
            }
            else if (CurrentPage == m_wpOptions)
            {
                // InitializeAssemblyPage returns at once when the project list is already filled,
                // so calling it here does not reset a page the user has already visited.
                InitializeAssemblyPage();
                ValidateAssemblyPage();

                if ( m_optionsPageBothRadioButton.Checked ||
                     m_optionsPageCopyRadioButton.Checked )
                {
                    ValidateCopyOptionsPage();
                }

                if ( m_optionsPageBothRadioButton.Checked ||
                     m_optionsPageGenerateRadioButton.Checked )
                {
                    ValidateDatatypesPage();
                }
            }
            else if ( CurrentPage == m_wpAssembly )
            {
                // From the assembly page onward the current page is checked too, since its Exiting
                // handler validates only on Next.
                ValidateAssemblyPage();

                if ( m_optionsPageBothRadioButton.Checked ||
                     m_optionsPageCopyRadioButton.Checked )
                {
                    ValidateCopyOptionsPage();
                }

                if ( m_optionsPageBothRadioButton.Checked ||
                     m_optionsPageGenerateRadioButton.Checked )
                {
                    ValidateDatatypesPage();
                }
            }
            else if ( CurrentPage == m_wpCopyOptions )
            {
                // From copy options only the datatypes page may remain to be checked.
                ValidateCopyOptionsPage();

                if ( m_optionsPageBothRadioButton.Checked ||
                     m_optionsPageGenerateRadioButton.Checked )
                {
                    ValidateDatatypesPage();
                }
            }
            else if ( CurrentPage == m_wpDatatypes )
            {
                ValidateDatatypesPage();
            }

            // Checks the database version once more before any change; throwOnError true turns a
            // refusal into a UserCancel exception.
            OpenConnection( true );

            // Perform copy if needed
            if ( m_optionsPageBothRadioButton.Checked ||
                 m_optionsPageCopyRadioButton.Checked )
            {
                // The overwrite choice is read once and used for the first attempt of all three
                // copy steps.
                bool overwrite = GetAssemblyOverwrite();

                // Perform Library creation. Prompt/Retry if library object exists
                try
                {
                    m_uilCLRWizard.CreateLibraryObject( overwrite );
                }
                catch(Exception libraryWizExc)
                {
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION,
                        "OracleUIVCLRWizard.OnFinishing", "Exception when creating library object in database", 0, libraryWizExc );

                    // An existing library object offers three answers: Yes retries with overwrite,
                    // No keeps the existing object and continues, Cancel leaves the original
                    // exception set so it is rethrown below.
                    if ( libraryWizExc is OracleIntEx &&
                         ((OracleIntEx)libraryWizExc).ExType == OracleIntExType.LibraryObjExists )
                    {
                        OracleVSGMsgBoxBtn replaceExisting = OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                           string.Format( OracleSVCRes.GetString( OracleRESStr.MsgReplaceLibraryObj ), m_uilCLRWizard.AssemblyLibrary ),
                                           (uint)0, OracleVSGMsgBoxBtns.YesNoCancel, OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.NoIcon );
                        if ( replaceExisting == OracleVSGMsgBoxBtn.Yes )
                        {
                            try
                            {
                                // Cleared before the retry, so a successful overwrite leaves
                                // nothing to rethrow.
                                libraryWizExc = null;
                                m_uilCLRWizard.CreateLibraryObject( true );
                            }
                            catch(Exception exc)
                            {
                                OracleSVCDbg.WriteLine( exc );
                                libraryWizExc = exc;
                                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION,
                                    "OracleUIVCLRWizard.OnFinishing", "Exception when replacing library object in database", 0, exc );
                            }
                        }
                        else if ( replaceExisting == OracleVSGMsgBoxBtn.No )
                        {
                            libraryWizExc = null;
                        }
                    }

                    if ( libraryWizExc != null )
                    {
                        // Exceptions other than OracleIntEx are shown here; an OracleIntEx is
                        // rethrown without a second message box.
                        if ( !(libraryWizExc is OracleIntEx) )
                        {
                            OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                               libraryWizExc.Message,
                               (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                        }

                        throw libraryWizExc;
                    }
                }

                // Perform Assembly copy. Prompt/Retry if assembly exists
                try
                {
                    m_uilCLRWizard.CopyAssembly( overwrite );
                }
                catch(Exception copyAsmWizExc)
                {
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION,
                        "OracleUIVCLRWizard.OnFinishing", "Exception when copying assembly to database", 0, copyAsmWizExc );

                    // Same prompt pattern as for the library object, keyed on AssemblyExists and
                    // naming the assembly file.
                    if ( copyAsmWizExc is OracleIntEx &&
                         ((OracleIntEx)copyAsmWizExc).ExType == OracleIntExType.AssemblyExists )
                    {
                        OracleVSGMsgBoxBtn replaceExisting = OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                           string.Format( OracleSVCRes.GetString( OracleRESStr.MsgReplaceAssembly ), m_uilCLRWizard.AssemblyFilename ),
                                           (uint)0, OracleVSGMsgBoxBtns.YesNoCancel, OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.NoIcon );
                        if ( replaceExisting == OracleVSGMsgBoxBtn.Yes )
                        {
                            try
                            {
                                copyAsmWizExc = null;
                                m_uilCLRWizard.CopyAssembly( true );
                            }
                            catch(Exception exc)
                            {
                                OracleSVCDbg.WriteLine( exc );
                                copyAsmWizExc = exc;
                                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION,
                                    "OracleUIVCLRWizard.OnFinishing", "Exception when overwriting assembly in database", 0, exc );
                            }
                        }
                        else if ( replaceExisting == OracleVSGMsgBoxBtn.No )
                        {
                            copyAsmWizExc = null;
                        }
                    }

                    if ( copyAsmWizExc != null )
                    {
                        if ( !(copyAsmWizExc is OracleIntEx) )
                        {
                            OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                               copyAsmWizExc.Message,
                               (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                        }

                       throw copyAsmWizExc;
                    }
                }

                // Perform Referenced Assembly copy, Prompt/Retry if an assembly exists
                OracleUILCLRRefAssembly[] refAssemblies = GetSelectedClrRefAssemblies();
                // Referenced assemblies are read again from the list box; with no selection the
                // copy call is skipped entirely.
                try
                {
                    if ( refAssemblies.Length > 0 )
                    {
                        m_uilCLRWizard.CopyRefAssemblies( overwrite, refAssemblies );
                    }
                }
                catch(Exception copyRefAsmWizExc)
                {
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION,
                        "OracleUIVCLRWizard.OnFinishing", "Exception when copying referenced assemblies to database", 0, copyRefAsmWizExc );

                    // On AssemblyExists each selected assembly with Exists set is prompted
                    // separately: Yes adds it to the overwrite list, No leaves it out, Cancel
                    // rethrows the original error. Assemblies without Exists are added without
                    // asking.
                    if ( copyRefAsmWizExc is OracleIntEx &&
                         ((OracleIntEx)copyRefAsmWizExc).ExType == OracleIntExType.AssemblyExists )
                    {
                        ArrayList yesRefAssemblies = new ArrayList();
                        for ( int i = 0; i < refAssemblies.Length; i++ )
                        {
                            if ( refAssemblies[i].Exists == true )
                            {
                                OracleVSGMsgBoxBtn replaceExisting =
                                    OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgReplaceRefAssembly), refAssemblies[i].File),
                                            (uint)0, OracleVSGMsgBoxBtns.YesNoCancel, OracleVSGMsgBoxBtn.Cancel, OracleVSGMsgBoxIcon.NoIcon);
                                if (replaceExisting == OracleVSGMsgBoxBtn.Yes)
                                {
                                    yesRefAssemblies.Add( refAssemblies[i] );
                                }
                                else if ( replaceExisting == OracleVSGMsgBoxBtn.Cancel )
                                {
                                    throw copyRefAsmWizExc;
                                }
                            }
                            else
                            {
                                yesRefAssemblies.Add( refAssemblies[i] );
                            }
                        }

                        // Create a new list and overwrite the existing referenced assemblies
                        if ( yesRefAssemblies.Count > 0 )
                        {
                            // The retry copies only the kept assemblies with overwrite forced on.
                            // If the kept list is empty, nothing is retried and the finish
                            // continues.
                            refAssemblies = new OracleUILCLRRefAssembly[yesRefAssemblies.Count];
                            yesRefAssemblies.CopyTo( refAssemblies );

                            try
                            {
                                m_uilCLRWizard.CopyRefAssemblies(true, refAssemblies);
                            }
                            catch(Exception exc)
                            {
                                OracleSVCDbg.WriteLine( exc );
                                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION,
                                    "OracleUIVCLRWizard.OnFinishing", "Exception when overwriting referenced assemblies to database", 0, exc );
                                if ( !(exc is OracleIntEx) )
                                {
                                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                        exc.Message,
                                        (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                                }

                                throw exc;
                            }
                        }
                    }
                    else
                    {
                        // Errors other than AssemblyExists are shown, unless they are OracleIntEx,
                        // and rethrown.
                        if ( !(copyRefAsmWizExc is OracleIntEx) )
                        {
                            OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                               copyRefAsmWizExc.Message,
                               (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                        }

                        throw copyRefAsmWizExc;
                    }
                }
            }

            // Procedures are created for the checked methods only; when ValidateDatatypesPage
            // accepted an empty selection, the call receives an empty array.
            if ( m_optionsPageBothRadioButton.Checked ||
                 m_optionsPageGenerateRadioButton.Checked )
            {
                try
                {
                    m_uilCLRWizard.CreateStoredProceduresInDB( GetSelectedClrMethods() );
                }
                catch ( Exception procWizExc )
                {
                    // A UserCancel from procedure creation is rethrown without a message; anything
                    // else is logged and shown first.
                    if ( !(procWizExc is OracleIntEx) ||
                         ((OracleIntEx)procWizExc).ExType != OracleIntExType.UserCancel )
                    {
                        OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION,
                            "OracleUIVCLRWizard.OnFinishing", "Exception when creating stored procedures in database", 0, procWizExc );
                        OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                            procWizExc.Message,
                            (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                    }

                    throw procWizExc;
               }
            }
        }

        /// <summary>
        /// Prepares the methods read from the assembly and shows them as a tree. Each method gets
        /// the connection, any saved choices and database parameter names, and
        /// SetDefaultMethodNames makes the method names unique; the tree is then rebuilt as an
        /// optional namespace node, a class node and method nodes, each level sorted by text.
        /// </summary>
        private void FillMethodsFromAssembly( OracleUILCLRClass[] clrClasses )
        {
            // Database parameter names are compared without case. A parameter name is
            // upper-cased unless it needs quotes or equals, ignoring case, a later
            // parameter name of the same method; such names keep their .NET spelling.

            for ( int i = 0; i < clrClasses.Length; i++ )
            {
                for ( int j = 0, numMethods = clrClasses[i].MethodCount;
                      j < numMethods; j++ )
                {
                    OracleUILCLRMethod method = clrClasses[i].GetMethod(j);
                    // Each method is bound to the wizard's current connection.
                    method.Conn = m_uilCLRWizard.Conn;

                    // Saved deploy flag, names, schema, security and parameter types are copied in
                    // only for a project with saved configuration.
                    if ( m_uilCLRWizard.isOracleProject )
                    {
                        FindSavedMethod( method, true );
                    }

                    // Marks parameters whose database name was already set to their .NET spelling
                    // because an earlier parameter clashed with them; those are skipped when their
                    // turn comes.
                    bool[] paramNameUnique = new bool[method.ParamCount];
                    paramNameUnique.Initialize();
                    for ( int param_i = 1; param_i < method.ParamCount; param_i++ )
                    {
                        if (paramNameUnique[param_i] == false)
                        {
                            string dotnetName = method.GetParamDotNetName(param_i);
                            string dotnetNameUp = dotnetName.ToUpper();
                            bool bNeedQuotesOrCaseSensitive = OracleUIVHelper.IdentifierNeedsQuotes(dotnetNameUp);

                            // Check to see if the param name is unique when case is ignored.
                            if ( bNeedQuotesOrCaseSensitive == false )
                            {
                                for ( int param_j = param_i+1; param_j < method.ParamCount; param_j++ )
                                {
                                    if ( paramNameUnique[param_j] == false )
                                    {
                                        string tmpDotnetName = method.GetParamDotNetName(param_j);

                                        // Example: parameters Count and, later, count both
                                        // upper-case to COUNT, so when IdentifierNeedsQuotes
                                        // accepts COUNT, both keep their own spellings, Count and
                                        // count, instead of clashing.
                                        if ( tmpDotnetName.ToUpper() == dotnetNameUp )
                                        {
                                            bNeedQuotesOrCaseSensitive = true;

                                            // The clashing param keeps its .NET name.
                                            method.SetParamOracleName( param_j,  tmpDotnetName );
                                            paramNameUnique[param_j] = true;
                                        }
                                    }
                                }
                            }

                            string paramName;
                            // Names needing quotes or clashing keep their .NET spelling; others
                            // are stored upper-case, so total becomes TOTAL.
                            if ( bNeedQuotesOrCaseSensitive == true )
                            {
                                paramName = dotnetName;
                            }
                            else
                            {
                                paramName = dotnetName.ToUpper();
                            }
                            method.SetParamOracleName( param_i,  paramName );
                        }
                    }
                }
            }

            // Runs after saved names were copied in, so methods with saved choices keep their
            // names and only defaulted overloads get suffixes.
            SetDefaultMethodNames( clrClasses );

            // Add the methods into the tree view
            TreeView treeView = m_datatypesPageMethodsTreeView;
            // BeginUpdate and EndUpdate bracket the rebuild so the tree repaints once; Clear
            // discards nodes from an earlier assembly.
            treeView.BeginUpdate();
            treeView.Nodes.Clear();

            foreach(OracleUILCLRClass clrClass in clrClasses)
            {
                TreeNode nsNode = null;
                if ( clrClass.Namespace != null )
                {
                    // The namespace string is looked up as a top-level path, so one namespace node
                    // is shared by all its classes.
                    nsNode = NodeFromPath( treeView, clrClass.Namespace );
                    if ( nsNode == null )
                    {
                        nsNode = new TreeNode( clrClass.Namespace );
                        InsertNode( treeView.Nodes, nsNode );
                    }
                }

                // A class without a namespace becomes a top-level node beside the namespace nodes.
                TreeNode classNode = new TreeNode( clrClass.Name );
                if ( nsNode == null )
                {
                    InsertNode( treeView.Nodes, classNode );
                }
                else
                {
                    InsertNode( nsNode.Nodes, classNode );
                }

                for ( int j = 0, numMethods = clrClass.MethodCount; j < numMethods; j++ )
                {
                    OracleUILCLRMethod method = clrClass.GetMethod(j);
                    TreeNode methodNode = new TreeNode( method.DotnetMethodSignature );
                    // The method object itself is the Tag, so edits made through the detail
                    // controls change the same object that deployment later reads.
                    methodNode.Tag = method;
                    InsertNode( classNode.Nodes, methodNode );

                    // The check box starts from the method's Deploy flag, which FindSavedMethod
                    // may have restored.
                    methodNode.Checked = method.Deploy;
                }
            }

            treeView.EndUpdate();

            // Selecting the first top-level node goes through OnMethodSelecting and
            // OnMethodSelected, refreshing the detail controls.
            if ( treeView.Nodes.Count > 0 )
                treeView.SelectedNode = treeView.Nodes[0];
        }

        /// <summary>
        /// Makes database method names unique among overloads. A name is kept as is when its method
        /// has saved choices (HasDefaultValues false) or no other method shares it; defaulted
        /// methods sharing a name take the base name plus _0, _1 and so on, skipping names already
        /// taken.
        /// </summary>
        private void SetDefaultMethodNames( OracleUILCLRClass[] clrClasses )
        {
            // Build a list of unique names
            Hashtable methodMap = new Hashtable();
            foreach(OracleUILCLRClass clrClass in clrClasses)
            {
                for ( int j = 0; j < clrClass.MethodCount; j++ )
                {
                    OracleUILCLRMethod method = clrClass.GetMethod( j );
                    // Counts how many methods, across all classes, share each database method
                    // name.
                    Object oValue = methodMap[method.OracleMethodName];
                    if ( oValue == null )
                    {
                        methodMap[method.OracleMethodName] = 1;
                    }
                    else
                    {
                        methodMap[method.OracleMethodName] = ((int)oValue) +1;
                    }
                }
            }

            // Change names for overloaded methods
            ArrayList methodNames = new ArrayList();
            foreach(OracleUILCLRClass clrClass in clrClasses)
            {
                for ( int j = 0; j < clrClass.MethodCount; j++ )
                {
                    OracleUILCLRMethod method = clrClass.GetMethod( j );
                    int iNumMethodNames = (int)methodMap[method.OracleMethodName];

                    // This pass reserves every name that will stay unchanged, so the suffix search
                    // below cannot reuse one.
                    if ( method.HasDefaultValues == false ||
                         iNumMethodNames == 1       )
                    {
                        // No overloading...add as is
                        if ( methodNames.Contains( method.OracleMethodName ) == false )
                        {
                            methodNames.Add( method.OracleMethodName );
                        }
                    }
                }
            }

            foreach(OracleUILCLRClass clrClass in clrClasses)
            {
                for ( int j = 0; j < clrClass.MethodCount; j++ )
                {
                    OracleUILCLRMethod method = clrClass.GetMethod( j );
                    int iNumMethodNames = (int)methodMap[method.OracleMethodName];
                    // Example: three methods named ADD, one with saved choices and two defaulted:
                    // ADD is reserved and the others become ADD_0 and ADD_1. If all three are
                    // defaulted they become ADD_0, ADD_1 and ADD_2; if ADD_0 was already reserved,
                    // numbering skips it.
                    if ( method.HasDefaultValues == true &&
                         iNumMethodNames > 1       )
                    {
                        // if overloaded, find first name haven't used
                        int i = 0;
                        while ( true )
                        {
                            string newMethodName = method.OracleMethodName + "_" + i;
                            if ( methodNames.Contains( newMethodName ) == false )
                            {
                                methodNames.Add( newMethodName );
                                method.OracleMethodName = newMethodName;
                                break;
                            }
                            i++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the tree from the root one level per path segment and returns the node reached, or
        /// null as soon as a level is empty or has no node with that exact text.
        /// </summary>
        private TreeNode NodeFromPath(TreeView tv, string path)
        {
            TreeNode tnCurrent = null;
            // Segments are split on the tree's PathSeparator, not on dots, so a namespace such as
            // A.B stays a single segment with the default separator.
            string[] nodes = path.Split( tv.PathSeparator.ToCharArray() );
            TreeNodeCollection tnc = tv.Nodes;

            foreach( string nodeName in nodes )
            {
                if ( tnc.Count == 0 )
                    return null;  // no child nodes in a tree

                tnCurrent = null;

                // Traverse the nodes at the current level
                foreach( TreeNode tnTemp in tnc )
                {
                    // Text must match exactly, case included, and the first match at a level wins.
                    if ( tnTemp.Text.Equals( nodeName ) == true )
                    {
                        // Found, get out of foreach
                        tnCurrent = tnTemp;
                        break;
                    }
                }

                if ( tnCurrent == null )
                    return null; // this node does not exist

                // Get the next level's collection
                tnc = tnCurrent.Nodes;
            }

            return tnCurrent;
        }

        /// <summary>
        /// Inserts newNode before the first sibling whose text sorts after it, keeping siblings
        /// ascending; a node equal to existing ones goes after them. Example: inserting Beta into
        /// Alpha, Gamma places it at index 1.
        /// </summary>
        private void InsertNode( TreeNodeCollection nodes, TreeNode newNode )
        {
            for ( int i = 0; i < nodes.Count; i++ )
            {
                if ( newNode.Text.CompareTo( nodes[i].Text ) < 0 )
                {
                    nodes.Insert( i, newNode );
                    return;
                }
            }

            nodes.Add( newNode );
        }

        /// <summary>
        /// Replaces the reference list with the assembly's referenced assemblies and preselects
        /// those named in the saved configuration.
        /// </summary>
        private void FillRefAssembliesFromAssembly( OracleUILCLRRefAssembly[] refAssemblies )
        {
            m_copyOptionsAssemblyListBox.Items.Clear();
            m_copyOptionsAssemblyListBox.Items.AddRange( refAssemblies );

            if ( m_refAssemblyNames != null )
            {
                // Mark any referenced assemblies in the wizard
                for ( int i = 0; i < m_refAssemblyNames.Length; i++ )
                {
                    int count = m_copyOptionsAssemblyListBox.Items.Count;

                    int foundCount = 0;
                    int foundIndex = -1;
                    for ( int j = 0; j < count; j++ )
                    {
                        OracleUILCLRRefAssembly refAssembly = null;
                        refAssembly = (OracleUILCLRRefAssembly)m_copyOptionsAssemblyListBox.Items[j];
                        string refAssemblyName = refAssembly.Name.Name;

                        if ( refAssemblyName.Equals( m_refAssemblyNames[i] ) )
                        {
                            foundIndex = j;
                            foundCount++;
                        }
                    }

                    // A saved name is reselected only when exactly one list entry has that name;
                    // no match or several matches leave it unselected.
                    if ( foundCount == 1 )
                    {
                        m_copyOptionsAssemblyListBox.SetSelected( foundIndex, true );
                    }
                }
            }
        }

        /// <summary>
        /// Single source for the overwrite choice used by OnFinishing and the SQL preview.
        /// </summary>
        private bool GetAssemblyOverwrite()
        {
            return m_copyOptionsOverwriteCheckBox.Checked;
        }

        /// <summary>
        /// Returns the referenced assemblies to copy: none for the Generate-only action, otherwise
        /// the selected list entries in list order.
        /// </summary>
        private OracleUILCLRRefAssembly[] GetSelectedClrRefAssemblies()
        {
            if ( m_optionsPageGenerateRadioButton.Checked )
            {
                // "Generate SQL only" selected, no referenced assemblies
                return new OracleUILCLRRefAssembly[]{};
            }
            else
            {
                int selectedCount = m_copyOptionsAssemblyListBox.SelectedItems.Count;
                OracleUILCLRRefAssembly[] assemblyArr = new OracleUILCLRRefAssembly[selectedCount];
                for ( int i = 0; i < selectedCount; i++ )
                {
                    assemblyArr[i] = (OracleUILCLRRefAssembly)m_copyOptionsAssemblyListBox.SelectedItems[i];
                }

                return assemblyArr;
            }
        }

        /// <summary>
        /// Returns the methods of checked method nodes, or none for the Copy-only action. Nodes are
        /// walked depth first with a stack, so the order is not the tree's display order; namespace
        /// and class nodes are skipped because their Tag is not a method.
        /// </summary>
        private OracleUILCLRMethod[] GetSelectedClrMethods()
        {
            if ( m_optionsPageCopyRadioButton.Checked )
            {
                // "Copy assembly only" selected, no methods to deploy
                return new OracleUILCLRMethod[]{};
            }
            else
            {
                ArrayList methodArr = new ArrayList();
                // The stack is seeded from the top-level collection in order, so the last
                // top-level node is visited first.
                Stack methodStack = new Stack( m_datatypesPageMethodsTreeView.Nodes );

                while ( methodStack.Count > 0 )
                {
                    TreeNode node = (TreeNode)methodStack.Pop();

                    // A method is taken only if its own node is checked; the parent's state does
                    // not matter.
                    if ( node.Checked == true )
                    {
                        OracleUILCLRMethod method = node.Tag as OracleUILCLRMethod;

                        if ( method != null )
                        {
                            methodArr.Add( method );
                        }
                    }

                    foreach ( TreeNode childNode in node.Nodes )
                    {
                        methodStack.Push( childNode );
                    }
                }

                return (OracleUILCLRMethod[])methodArr.ToArray(typeof(OracleUILCLRMethod));
            }
        }

        /// <summary>
        /// Finds the node whose Tag is this exact method object, by reference, and selects it,
        /// which runs the normal selection handlers; does nothing when no node carries it.
        /// </summary>
        private void SelectClrMethod( OracleUILCLRMethod clrMethod )
        {
            Stack methodStack = new Stack( m_datatypesPageMethodsTreeView.Nodes );

            while ( methodStack.Count > 0 )
            {
                TreeNode node = (TreeNode)methodStack.Pop();

                OracleUILCLRMethod method = node.Tag as OracleUILCLRMethod;

                if ( method == clrMethod )
                {
                    m_datatypesPageMethodsTreeView.SelectedNode = node;
                    return;
                }

                foreach ( TreeNode childNode in node.Nodes )
                {
                    methodStack.Push( childNode );
                }
            }

            return;
        }

        /// <summary>
        /// Builds the SQL preview from the action radio buttons and the checked methods; the SQL
        /// itself comes from m_uilCLRWizard.GetPreviewSql.
        /// </summary>
        private StringBuilder GetPreviewSql( bool bOverwrite )
        {
           bool copyAssembly = m_optionsPageBothRadioButton.Checked ||
                               m_optionsPageCopyRadioButton.Checked;

           bool generateSql = m_optionsPageBothRadioButton.Checked ||
                              m_optionsPageGenerateRadioButton.Checked;

           OracleUILCLRMethod[] methods = GetSelectedClrMethods();

           return m_uilCLRWizard.GetPreviewSql( copyAssembly, generateSql, methods, bOverwrite );
        }

        /// <summary>
        /// Fills the library name list and, when setDefaultName is true, chooses the library name.
        /// The assembly path comes from the selected project or the file box, and library names
        /// already deployed for that file name fill the list. The name chosen is the saved
        /// configuration's, else one derived from the file name, else the project name, else
        /// ASSEMBLY_DLL.
        /// </summary>
        private void InitLibraryNameComboBox( bool setDefaultName )
        {
            string projectAssemblyName = null;
            string asmPath = null; // Assembly Path
            string asmLibNameFromProjName = null; // Determine library name from from the project if the project assembly was selected
            if ( m_assemblyPageProjRadioButton.Checked == true )
            {
                projectAssemblyName = m_assemblyPageProjComboBox.Text;

                try
                {
                    // A failure to resolve the project's assembly is logged and treated as no
                    // path.
                    asmPath = m_uilCLRWizard.GetAssemblyNameOfProject( projectAssemblyName );
                }
                catch ( Exception ex )
                {
                    asmPath = null;
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.InitLibraryNameComboBox",
                        string.Format( "Exception when getting assembly name of project {0}", projectAssemblyName ), 0, ex );
                }
            }
            else
            {
                asmPath = m_assemblyPageDirTextBox.Text;
            }

            // Use the assembly file name for the library and get additional
            // library names of the same assembly file name that are deployed in the database.
            if ( asmPath != null && asmPath.Length > 0 )
            {
                // Trimming follows the length check, so a path of only blanks becomes empty here,
                // FileInfo then throws, and the catch below handles it.
                asmPath = asmPath.Trim();

                try
                {
                    FileInfo assemblyInfo = new FileInfo( asmPath );
                    // Example: a path ending in My.Utils.dll gives the file name My.Utils.dll,
                    // which becomes MY_UTILS_DLL.
                    asmLibNameFromProjName = assemblyInfo.Name.Replace(".", "_").ToUpper();

                    // Library objects in the database that already use this file name are offered
                    // in the list, formatted for display.
                    string[] libNames = m_uilCLRWizard.GetLibraryNames( assemblyInfo.Name );
                    for ( int i = 0; i < libNames.Length; i++ )
                    {
                        libNames[i] = OracleUIVHelper.FormatIdentifier( libNames[i] );
                    }

                    // SelectedIndex is reset before Clear so no stale entry stays selected while
                    // the items are replaced.
                    m_assemblyPageAssemblyLibNameComboBox.SelectedIndex = -1;
                    m_assemblyPageAssemblyLibNameComboBox.Items.Clear();
                    m_assemblyPageAssemblyLibNameComboBox.Items.AddRange( libNames );
                }
                catch ( Exception ex )
                {
                    asmLibNameFromProjName = null;
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.InitLibraryNameComboBox",
                        "Exception when getting library object names with same file name as assembly file name", 0, ex );
                }
            }
            else
            {
                m_assemblyPageAssemblyLibNameComboBox.Items.Clear();
            }

            // With setDefaultName false the list is refreshed but the current text is kept.
            if ( setDefaultName == false )
            {
                return;
            }

            // Determine default library name
            if ( asmLibNameFromProjName == null && projectAssemblyName != null &&
                 projectAssemblyName.Length > 0 )
            {
                // The project name is used only when no name could be derived from the file.
                asmLibNameFromProjName = projectAssemblyName.ToUpper();
            }

            if ( asmLibNameFromProjName == null )
            {
                asmLibNameFromProjName = "ASSEMBLY_DLL";
            }

            string assemblyLibName;
            try
            {
                // If the derived name does not parse as an identifier, ASSEMBLY_DLL is used
                // instead.
                OracleUIVHelper.ParseIdentifier( asmLibNameFromProjName, out assemblyLibName, true );
            }
            catch(Exception ex)
            {
                assemblyLibName = "ASSEMBLY_DLL";
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.InitLibraryNameComboBox",
                    string.Format("Exception when parsing library name {0}", asmLibNameFromProjName), 0, ex );
            }

            // If Oracle Project Configuration exists, use the library name from the data
            if ( m_uilCLRWizard.ConfigurationData != null &&
                 !string.IsNullOrEmpty(m_uilCLRWizard.ConfigurationData.DeployData.LibraryName) )
            {
                // A library name in the saved configuration overrides the derived one on every
                // call, so changing the project or file does not change it.
                m_assemblyPageAssemblyLibNameComboBox.Text =
                    OracleUIVHelper.FormatIdentifier(m_uilCLRWizard.ConfigurationData.DeployData.LibraryName);
                m_uilCLRWizard.AssemblyLibrary = m_uilCLRWizard.ConfigurationData.DeployData.LibraryName;
            }
            else
            {
                m_assemblyPageAssemblyLibNameComboBox.Text =
                    OracleUIVHelper.FormatIdentifier(assemblyLibName);
                m_uilCLRWizard.AssemblyLibrary = assemblyLibName;
            }
        }

        /// <summary>
        /// Rejects a blank choice, then resolves the selected name to a connection and checks it
        /// with OpenConnection. On success it becomes the wizard's connection and the schema list
        /// is reloaded; on any failure a message is shown, the connection page is made current and
        /// UserCancel is thrown.
        /// </summary>
        private void ValidateConnectionPage()
        {
            // Check if the specified connection is blank
            if ( m_connPageconnComboBox.Text.Trim().Length == 0 )
            {
                // When called from OnFinishing, MoveNextUntilPage makes the connection page
                // current; from its own Exiting handler it already is.
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                   OracleSVCRes.GetString( OracleRESStr.MsgInvalidConnection ),
                                   (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
               MoveNextUntilPage( m_wpConn );
               m_connPageconnComboBox.Focus();
               m_connPageconnComboBox.SelectAll();

               throw new OracleIntEx( OracleIntExType.UserCancel );
            }

            // Open the conn to see if it is valid. If not,put up a message box
            try
            {
                string explorerConnId = OracleProviderInterfaceUtilities.GetExplorerConnectionIdFromConnectionName( m_connPageconnComboBox.Text );
                OracleUILConn uilConn = OracleProviderInterfaceUtilities.GetUILConnection(explorerConnId);

                OpenConnection( uilConn, true );

                m_uilCLRWizard.Conn = uilConn;
                // Clearing the last assembly path makes ValidateAssemblyPage rebuild the method
                // tree, so methods are prepared again with the new connection.
                m_lastAssemblyPath = string.Empty;

                PopulateSchemas();
            }
            catch (Exception ex)
            {
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVCLRWizard.ValidateConnectionPage", "Exception when validating connection page", 0, ex );
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                    OracleSVCRes.GetString( OracleRESStr.MsgErrorOpeningConnection ) + ex.Message,
                                    (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                MoveNextUntilPage( m_wpConn );

                throw new OracleIntEx( OracleIntExType.UserCancel );
            }
        }

        /// <summary>
        /// Checks the chosen assembly in stages; each failing stage shows a message, makes the
        /// assembly page current, focuses the relevant control and throws UserCancel. Stages:
        /// project path, blank path, .dll extension, existence, reading the assembly, runtime
        /// version against the database, and an empty class list. On success it rebuilds the method
        /// tree and reference list if the path changed, and records the project or file on
        /// m_uilCLRWizard.
        /// </summary>
        private void ValidateAssemblyPage()
        {
            string fullName = null;
            OracleUILCLRClass[] clrClasses = null;
            OracleUILCLRRefAssembly[] refAssemblies = null;

            // Determine whether to use the build project or the assembly from file system
            string projName;
            string assemblyPath;
            if ( m_assemblyPageProjRadioButton.Checked == true )
            {
                projName = m_assemblyPageProjComboBox.Text;

                try
                {
                    assemblyPath = m_uilCLRWizard.GetAssemblyNameOfProject( projName );
                }
                catch ( Exception ex )
                {
                    OracleSVCDbg.WriteLine( ex );
                    assemblyPath = null;
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.ValidateAssemblyPage",
                        "Exception when validating assembly page", 0, ex );
                }

                // A project whose assembly path cannot be determined, or resolves to empty, is
                // rejected here.
                if ( assemblyPath == null || assemblyPath == string.Empty )
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                        string.Format( OracleSVCRes.GetString( OracleRESStr.MsgInvalidProject ), projName ),
                       (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                    MoveNextUntilPage( m_wpAssembly );
                    m_assemblyPageProjComboBox.Focus();

                    throw new OracleIntEx( OracleIntExType.UserCancel );
                }
            }
            else
            {
                projName = null;
                assemblyPath = m_assemblyPageDirTextBox.Text;
            }

            // Check if path is valid.
            assemblyPath = assemblyPath.Trim();
            // A blank path matters only for the File option; the project branch above already
            // rejected an empty path.
            if ( projName == null && assemblyPath == string.Empty )
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                   OracleSVCRes.GetString( OracleRESStr.MsgInvalidAssemblyPath ),
                                   (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                MoveNextUntilPage( m_wpAssembly );
                if ( m_assemblyPageDirRadioButton.Checked == true )
                {
                    m_assemblyPageDirTextBox.Focus();
                    m_assemblyPageDirTextBox.SelectAll();

                    throw new OracleIntEx( OracleIntExType.UserCancel );
                }
            }

            // FileInfo failures leave isDLL false, so a malformed path is reported as not a DLL.
            string assemblyName = string.Empty;
            bool assemblyExists = false;
            bool isDLL = false;
            try
            {
                FileInfo assemblyInfo = new FileInfo( assemblyPath );
                assemblyName = assemblyInfo.Name;
                assemblyExists = assemblyInfo.Exists;
                string ext = assemblyInfo.Extension;
                isDLL = ext.ToLower().Equals(".dll");
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine( ex );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.ValidateAssemblyPage",
                    string.Format("Exception when getting assembly file info using assembly path {0}", assemblyPath), 0, ex );
            }

            // Validate .NET assembly file name
            if ( isDLL == false )
            {
                // The extension check ignores case, so .DLL passes.
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                string.Format( OracleSVCRes.GetString( OracleRESStr.MsgAssemblyNotDLL ), assemblyPath ),
                                (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                MoveNextUntilPage( m_wpAssembly );
                if ( projName != null )
                {
                    m_assemblyPageProjComboBox.Focus();
                }
                else
                {
                    m_assemblyPageDirTextBox.Focus();
                    m_assemblyPageDirTextBox.SelectAll();
                }

                throw new OracleIntEx( OracleIntExType.UserCancel );
            }

            // Validate .NET assembly existence
            if ( assemblyExists == false )
            {
                // For a project the message names both the path and the project; for a file only
                // the path.
                if ( projName != null )
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                    string.Format( OracleSVCRes.GetString( OracleRESStr.MsgAssemblyNotBuilt ), assemblyPath, projName ),
                                    (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                    MoveNextUntilPage( m_wpAssembly );
                    m_assemblyPageProjComboBox.Focus();
                }
                else
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                                string.Format( OracleSVCRes.GetString(OracleRESStr.MsgAssemblyNotFound), assemblyPath ),
                                                (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    MoveNextUntilPage( m_wpAssembly );
                    m_assemblyPageDirTextBox.Focus();
                    m_assemblyPageDirTextBox.SelectAll();
                }

                throw new OracleIntEx( OracleIntExType.UserCancel );
            }

            // Validate .NET assembly contents
            try
            {
                // A different path, compared without case, drops the include path cache so it is
                // rebuilt for the new assembly.
                if ( string.Compare( assemblyPath == null ? string.Empty : assemblyPath,
                                     m_lastAssemblyPath, true, System.Globalization.CultureInfo.InvariantCulture ) != 0 )
                {
                    m_moreIncludePaths = null; // Reset cache if the assembly path changed, always re-compute if project is selected.
                }

                if ( m_moreIncludePaths == null )
                {
                    m_moreIncludePaths = new ArrayList(30);
                    // For a project the search paths are its include paths followed by its
                    // reference paths; a file starts with an empty list.
                    if ( projName != null )
                    {
                        m_moreIncludePaths.AddRange( m_uilCLRWizard.GetIncludePathsOfProject( projName ) );
                        m_projectNameForIncludePaths = projName;
                        m_moreIncludePaths.AddRange( m_uilCLRWizard.GetReferencePathsOnlyOfProject( projName ) );
                    }
                    else
                    {
                        m_projectNameForIncludePaths = string.Empty;
                    }
                 }

                // Passed by ref so the loader may update the cached path list; it returns the
                // assembly's full name, its classes and its referenced assemblies.
                OracleUILWizardLoader.GetAssemblyInfo( assemblyPath, ref m_moreIncludePaths, m_uilCLRWizard.ODEVersionInDB,
                                       out fullName, out clrClasses, out refAssemblies );
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine( ex );
                OracleIntEx oie = ex as OracleIntEx;
                bool bUserCanceled = false;
                // A UserCancel from the loader is logged without a message box; other errors are
                // shown with the assembly name.
                if ( oie != null )
                {
                    bUserCanceled = ( oie.ExType == OracleIntExType.UserCancel );
                }

                string infoMsg;
                if ( bUserCanceled == false )
                {
                    infoMsg = string.Format( "Exception when getting information from assembly {0}", assemblyName );
                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                    string.Format( OracleSVCRes.GetString(OracleRESStr.MsgErrorReadingAssembly),
                                    assemblyName, ex.Message),
                                    (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                }
                else
                {
                     infoMsg = "User canceled the open file dialog";
                }

                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.ValidateAssemblyPage",
                    infoMsg, 0, ex );

                MoveNextUntilPage( m_wpAssembly );
                if ( projName != null )
                {
                    m_assemblyPageProjComboBox.Focus();
                }
                else
                {
                    m_assemblyPageDirTextBox.Focus();
                    m_assemblyPageDirTextBox.SelectAll();
                }

                throw new OracleIntEx( OracleIntExType.UserCancel );
            }

            // Validate that the database ODE version supports the assembly's runtime version.
            if ( string.IsNullOrEmpty(m_uilCLRWizard.ODEVersionInDB) ||
                 OracleUILHelper.CompareVersions( m_uilCLRWizard.ODEVersionInDB, "11.2.0.1.1" ) < 0 )
            {
                // A database ODE older than 11.2.0.1.1 cannot run a 4.0 assembly.
                if ( OracleUILHelper.CompareVersions(fullName, "4.0") >= 0 )
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                                string.Format( OracleSVCRes.GetString( OracleRESStr.MsgODEVersionNotSupported ),
                                                m_uilCLRWizard.ODEVersionInDB),
                                                (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                    MoveNextUntilPage(m_wpAssembly);
                    if (projName != null)
                    {
                        m_assemblyPageProjComboBox.Focus();
                    }
                    else
                    {
                        m_assemblyPageDirTextBox.Focus();
                        m_assemblyPageDirTextBox.SelectAll();
                    }
                    throw new OracleIntEx(OracleIntExType.UserCancel);
                }
            }

            // Validate methods
            if ( clrClasses.Length == 0 )
            {
                // An assembly without classes to deploy may still be accepted: Yes continues with
                // an empty tree, No, the default, returns to the page.
                OracleVSGMsgBoxBtn bResult = OracleUILGlobal.VSGPkg.ShowMessageBox(OracleUILGlobal.UILContext.MessageBoxTitle,
                                                string.Format( OracleSVCRes.GetString( OracleRESStr.MsgNoMethods ), assemblyName ),
                                                (uint)0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon );
                if ( bResult == OracleVSGMsgBoxBtn.No )
                {
                    MoveNextUntilPage( m_wpAssembly );
                    if ( projName != null )
                    {
                        m_assemblyPageProjComboBox.Focus();
                    }
                    else
                    {
                        m_assemblyPageDirTextBox.Focus();
                        m_assemblyPageDirTextBox.SelectAll();
                    }

                    throw new OracleIntEx( OracleIntExType.UserCancel );
                }
            }

            // Validation completed. Continue
            try
            {
                // The tree and reference list are rebuilt only for a new path, compared
                // upper-cased, so coming back with the same assembly keeps the user's method edits
                // and selections.
                if ( assemblyPath.ToUpper().Equals( m_lastAssemblyPath.ToUpper() ) == false )
                {
                    m_uilCLRWizard.SetDefaultSchemaNameForClassMethods( clrClasses );

                    FillMethodsFromAssembly( clrClasses );

                    FillRefAssembliesFromAssembly( refAssemblies );

                    // Recorded only after the rebuild succeeds, so a failed rebuild is tried again
                    // on the next validation.
                    m_lastAssemblyPath = assemblyPath;
                }
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine(ex );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.ValidateAssemblyPage",
                    string.Format( "Exception when populating ui based on information from assembly {0}", assemblyName), 0, ex );
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                        string.Format( OracleSVCRes.GetString(OracleRESStr.MsgErrorReadingAssembly), assemblyName, ex.Message ),
                        (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                MoveNextUntilPage(m_wpAssembly);
                if ( projName != null )
                {
                    m_assemblyPageProjComboBox.Focus();
                }
                else
                {
                    m_assemblyPageDirTextBox.Focus();
                    m_assemblyPageDirTextBox.SelectAll();
                }

                throw new OracleIntEx( OracleIntExType.UserCancel );
            }

            // Only one of ProjectName or AssemblyName is set here, depending on the source chosen.
            if ( projName != null )
            {
                m_uilCLRWizard.ProjectName = projName;
            }
            else
            {
                m_uilCLRWizard.AssemblyName = assemblyPath;
            }
        }

        /// <summary>
        /// Checks a path for the .dll extension and for existence, showing a message and returning
        /// false on failure; a null or empty path counts as valid. Unlike ValidateAssemblyPage it
        /// neither moves pages nor throws.
        /// </summary>
        private bool ValidateAssemblyPath( string assemblyPath )
        {
            if ( ( assemblyPath == null ) || ( assemblyPath.Length == 0 ) )
            {
                return true;
            }

            bool isDLL = false;
            bool assemblyExists = false;
            try
            {
                FileInfo assemblyInfo = new FileInfo( assemblyPath );
                assemblyExists = assemblyInfo.Exists;
                string ext = assemblyInfo.Extension;
                isDLL = ext.ToLower().Equals( ".dll" );
            }
            catch ( Exception ex )
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.ValidateAssemblyPath",
                    string.Format("Exception when validating assembly path {0}", assemblyPath), 0, ex );
            }

            if (isDLL == false)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                        string.Format( OracleSVCRes.GetString( OracleRESStr.MsgAssemblyNotDLL ), assemblyPath ),
                                        (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                return false;
            }

            if (assemblyExists == false)
            {
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                            string.Format(OracleSVCRes.GetString(OracleRESStr.MsgAssemblyNotFound), assemblyPath),
                                            (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the destination subdirectory and resolves the paths of the selected referenced
        /// assemblies, then stores the cleaned subdirectory as AssemblySubdir. An empty
        /// subdirectory is accepted.
        /// </summary>
        private void ValidateCopyOptionsPage()
        {
            // Validate destination subdirectory
            string destination = m_copyOptionsDestTextBox.Text;
            destination = destination.Trim();
            // One leading and one trailing slash of either kind are dropped: " /tools/ " becomes
            // "tools", while "//tools" becomes "/tools".
            if ( destination.StartsWith("\\") || destination.StartsWith("/") )
            {
                destination = destination.Substring(1);
            }
            if ( destination.EndsWith("\\") || destination.EndsWith("/") )
            {
                destination = destination.Substring( 0, destination.Length-1 );
            }

            destination = destination.Trim();
            if ( destination != string.Empty )
            {
                bool bValidPath = false;

                bool bFoundInvalidChars = false;
                string[] testCharArr;
                testCharArr = new string[2];
                testCharArr[0]=":";
                // A colon, as in a drive-qualified path, or two backslashes in a row anywhere in
                // the value reject it.
                testCharArr[1]="\\\\"; // A double backslash

                foreach (string invalidChar in testCharArr)
                {
                    if ( destination.IndexOf( invalidChar ) >= 0 )
                    {
                        bFoundInvalidChars = true;
                        break;
                    }
                }

                if ( bFoundInvalidChars == false )
                {
                    // Check if this is a valid dir path *format*!
                    // This test only verifies that the value is not illegal, i.e. characters like "?" are not part
                    // of directory name! IO.Directory.Exists is not used because the path is on the server.
                    try
                    {
                        new FileInfo( destination );
                        bValidPath = true;
                    }
                    catch(Exception exception)
                    {
                        OracleSVCDbg.WriteLine( exception );
                        OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.ValidateCopyOptionsPage",
                            "Exception when validating Copy Options page", 0, exception );
                    }
                }

                if ( bValidPath == false )
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidSubdirectory), destination ),
                                        (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                    MoveNextUntilPage(m_wpCopyOptions);
                    m_copyOptionsDestTextBox.Focus();
                    m_copyOptionsDestTextBox.SelectAll();

                    throw new OracleIntEx(OracleIntExType.UserCancel);
                }
            }

            // Validate referenced assemblies
            try
            {
                OracleUILCLRRefAssembly[] refAssemblies = null;
                refAssemblies = GetSelectedClrRefAssemblies();
                // If the project cannot supply the referenced assembly paths, the loader searches
                // for them from the assembly path using the cached include paths.
                if ( m_uilCLRWizard.GetReferencePathsOfProject( refAssemblies ) == false )
                {
                    OracleUILWizardLoader.GetRefAssemblyPath( m_uilCLRWizard.AssemblyName, ref m_moreIncludePaths, ref refAssemblies );
                }
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine( ex );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.ValidateCopyOptionsPage",
                    string.Format( "Exception when getting referenced assembly path for assembly {0}", m_uilCLRWizard.AssemblyName ), 0, ex );
                FileInfo assemblyInfo = new FileInfo( m_uilCLRWizard.AssemblyName );
                string assemblyName = assemblyInfo.Name;

                if ( !(ex is OracleIntEx) ||
                     (ex as OracleIntEx).ExType != OracleIntExType.UserCancel )
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                       string.Format( OracleSVCRes.GetString( OracleRESStr.MsgErrorReadingAssembly ) , assemblyName, ex.Message ),
                       (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                }

                MoveNextUntilPage( m_wpCopyOptions );
                m_copyOptionsAssemblyListBox.Focus();

                throw new OracleIntEx( OracleIntExType.UserCancel );
            }

            // Reached only after both checks pass, so a rejected subdirectory never replaces the
            // previous value.
            m_uilCLRWizard.AssemblySubdir = destination;
        }

        /// <summary>
        /// Checks the selected methods: an empty selection asks for confirmation, and two methods
        /// mapping to the same schema-qualified database name are rejected, with the second one
        /// selected for editing.
        /// </summary>
        private void ValidateDatatypesPage()
        {
            // Get Array of methods selected
            OracleUILCLRMethod[] methods = GetSelectedClrMethods();

            // If no methods were selected, notify the user, asking if this is ok.
            if ( methods.Length == 0 )
            {
                OracleVSGMsgBoxBtn noMethodsSelected = OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                   OracleSVCRes.GetString( OracleRESStr.MsgNoMethodsSelected ),
                                                (uint)0, OracleVSGMsgBoxBtns.YesNo, OracleVSGMsgBoxBtn.No, OracleVSGMsgBoxIcon.NoIcon );
                if ( noMethodsSelected == OracleVSGMsgBoxBtn.No )
                {
                   MoveNextUntilPage( m_wpDatatypes );
                   throw new OracleIntEx( OracleIntExType.UserCancel );
                }
            }
            else
            {
                // Check for duplicies
                SortedList methodNames = new SortedList( methods.Length);
                foreach ( OracleUILCLRMethod method in methods )
                {
                    string name = method.SchemaName +"." + method.OracleMethodName;

                    if ( methodNames[name] != null )
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                       string.Format( OracleSVCRes.GetString(OracleRESStr.MsgDuplicateMethodName),
                                           OracleUIVHelper.FormatIdentifier(method.SchemaName),
                                           OracleUIVHelper.FormatIdentifier(method.OracleMethodName) ),
                                       (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                        MoveNextUntilPage( m_wpDatatypes );
                        // Selecting the duplicate fills the detail controls so its database name
                        // can be changed directly.
                        SelectClrMethod( method );
                        m_datatypesPageMethodTextBox.Focus();
                        m_datatypesPageMethodTextBox.SelectAll();

                        throw new OracleIntEx( OracleIntExType.UserCancel );
                    }

                    methodNames[name] = string.Empty;
                }
            }
        }

        /// <summary>
        /// Calls MoveNext until wizPage is current, with page validation suspended; the flag is
        /// cleared in finally even if a move throws. From an Exiting handler the page is already
        /// current, so nothing moves.
        /// </summary>
        private void MoveNextUntilPage( OracleUIVWizardPage wizPage )
        {
            m_suspendWizPageValidation = true;
            try
            {
                while( (CurrentPage != wizPage) )
                {
                    MoveNext();
                }
            }
            finally
            {
                m_suspendWizPageValidation = false;
            }
        }

        /// <summary>
        /// The connection page can finish only if the options page can and a connection is chosen.
        /// </summary>
        private void UpdateFinishConnectionPage()
        {
            if ( m_wpOptions.CanFinish && m_connPageconnComboBox.Text.Trim().Length > 0 )
            {
                m_wpConn.CanFinish = true;
            }
            else
            {
                m_wpConn.CanFinish = false;
            }
        }

        /// <summary>
        /// The options page can finish exactly when the assembly page can; the result then passes
        /// on to the connection page.
        /// </summary>
        private void UpdateFinishOptionsPage()
        {
            m_wpOptions.CanFinish = m_wpAssembly.CanFinish;
            UpdateFinishConnectionPage();
        }

        /// <summary>
        /// The assembly page can finish with the Project option or a non-blank file path; the
        /// result chains through UpdateFinishOptionsPage and UpdateFinishConnectionPage.
        /// </summary>
        private void UpdateFinishAssemblyPage()
        {
            if ( m_assemblyPageProjRadioButton.Checked == true )
            {
                m_wpAssembly.CanFinish = true;
            }
            else if ( m_assemblyPageDirTextBox.Text.Trim().Length > 0 )
            {
                m_wpAssembly.CanFinish = true;
            }
            else
            {
                m_wpAssembly.CanFinish = false;
            }
            UpdateFinishOptionsPage();
        }

         #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout. Besides creating and placing controls it registers several handlers
        /// (option radio buttons, Browse, New Connection, tree AfterSelect, library name and file
        /// path validation, help) and sets defaults such as Both and Project checked; the
        /// constructor adds the remaining handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_dpTitle = new OracleUIVDynamicPanel();
            this.m_titlePageShowCheckBox = new System.Windows.Forms.CheckBox();
            this.m_titlePageInfoLabel2 = new System.Windows.Forms.Label();
            this.m_titlePageInfoLabel1 = new System.Windows.Forms.Label();
            this.m_titlePageImageLabel = new System.Windows.Forms.Label();
            this.m_titlePageInfoLabel3 = new System.Windows.Forms.Label();
            this.m_dpConn = new OracleUIVDynamicPanel();
            this.m_connPageSelectDataConnLabel = new System.Windows.Forms.Label();
            this.m_connPageConnPanel1 = new System.Windows.Forms.Panel();
            this.m_connPageImageLabel = new System.Windows.Forms.Label();
            this.m_connPageLabel = new System.Windows.Forms.Label();
            this.m_connPageconnComboBox = new System.Windows.Forms.ComboBox();
            this.m_connPageNewConnButton = new System.Windows.Forms.Button();
            this.m_dpOptions = new OracleUIVDynamicPanel();
            this.m_optionsPageGenerateLabel = new System.Windows.Forms.Label();
            this.m_optionsPageCopyAssemblyLabel = new System.Windows.Forms.Label();
            this.m_optionsPageBothLabel = new System.Windows.Forms.Label();
            this.m_optionsPageInfoLabel = new System.Windows.Forms.Label();
            this.m_optionsPageGenerateRadioButton = new System.Windows.Forms.RadioButton();
            this.m_optionsPageCopyRadioButton = new System.Windows.Forms.RadioButton();
            this.m_optionsPageBothRadioButton = new System.Windows.Forms.RadioButton();
            this.m_optionsPageoptionsPanel1 = new System.Windows.Forms.Panel();
            this.m_optionsPageImageLabel = new System.Windows.Forms.Label();
            this.m_optionsPageLabel = new System.Windows.Forms.Label();
            this.m_dpAssembly = new OracleUIVDynamicPanel();
            this.m_assemblyPageAssemblyLibNameComboBox = new System.Windows.Forms.ComboBox();
            this.m_assemblyPageAssemblyLibNameLabel = new System.Windows.Forms.Label();
            this.m_assemblyPageBrowseDirButton = new System.Windows.Forms.Button();
            this.m_assemblyPageProjComboBox = new System.Windows.Forms.ComboBox();
            this.m_assemblyPageProjRadioButton = new System.Windows.Forms.RadioButton();
            this.m_assemblyPageDirTextBox = new System.Windows.Forms.TextBox();
            this.m_assemblyPageInfoLabel = new System.Windows.Forms.Label();
            this.m_assemblyPageDirRadioButton = new System.Windows.Forms.RadioButton();
            this.m_assemblyPageAssemblyPanel1 = new System.Windows.Forms.Panel();
            this.m_assemblyPageLabel = new System.Windows.Forms.Label();
            this.m_assemblyPageImageLabel = new System.Windows.Forms.Label();
            this.m_dpDatatypes = new OracleUIVDynamicPanel();
            this.m_datatypesPageMethodsTreeView = new System.Windows.Forms.TreeView();
            this.m_datatypesPageMethodGroupBox = new System.Windows.Forms.GroupBox();
            this.m_datatypesPageSecurityComboBox = new System.Windows.Forms.ComboBox();
            this.m_datatypesPageMethodSecurityLabel = new System.Windows.Forms.Label();
            this.m_datatypesPageSchemaComboBox = new System.Windows.Forms.ComboBox();
            this.m_datatypesPageMappingButton = new System.Windows.Forms.Button();
            this.m_datatypesPageMethodTextBox = new System.Windows.Forms.TextBox();
            this.m_datatypesPageMethodNameLabel = new System.Windows.Forms.Label();
            this.m_datatypesPageMethodSchemaLabel = new System.Windows.Forms.Label();
            this.m_datatypesPageAvailableMethodsLabel = new System.Windows.Forms.Label();
            this.m_datatypesSelectMethodsInfoLabel = new System.Windows.Forms.Label();
            this.m_datatypesPagePanel1 = new System.Windows.Forms.Panel();
            this.m_datatypesPageImageLabel = new System.Windows.Forms.Label();
            this.m_datatypesPageLabel = new System.Windows.Forms.Label();
            this.m_dpResults = new OracleUIVDynamicPanel();
            this.m_summaryPageShowScriptButton = new System.Windows.Forms.Button();
            this.m_summaryPageTextBox = new System.Windows.Forms.TextBox();
            this.m_summaryPageInfoLabel = new System.Windows.Forms.Label();
            this.m_summaryPageSummaryLabel = new System.Windows.Forms.Label();
            this.m_summaryPagePanel1 = new System.Windows.Forms.Panel();
            this.m_summaryPageImageLabel = new System.Windows.Forms.Label();
            this.m_summaryPageLabel = new System.Windows.Forms.Label();
            this.m_dpCopyOptions = new OracleUIVDynamicPanel();
            this.m_copyOptionsOverwriteCheckBox = new System.Windows.Forms.CheckBox();
            this.m_copyOptionsDestTextBox = new System.Windows.Forms.TextBox();
            this.m_copyOptionsDestSubDirLabel = new System.Windows.Forms.Label();
            this.m_copyOptionsDestSubDirInfoLabel = new System.Windows.Forms.Label();
            this.m_copyOptionsAssemblyListBox = new System.Windows.Forms.ListBox();
            this.m_copyOptionsReferencedAssembliesLabel = new System.Windows.Forms.Label();
            this.m_copyOptionsReferencedAssembliesInfoLabel = new System.Windows.Forms.Label();
            this.copyOptionsPanel1 = new System.Windows.Forms.Panel();
            this.m_copyOptionsPageImageLabel = new System.Windows.Forms.Label();
            this.m_copyOptionsPageLabel = new System.Windows.Forms.Label();
            this.m_dpcPages.SuspendLayout();
            this.m_dpTitle.SuspendLayout();
            this.m_dpConn.SuspendLayout();
            this.m_connPageConnPanel1.SuspendLayout();
            this.m_dpOptions.SuspendLayout();
            this.m_optionsPageoptionsPanel1.SuspendLayout();
            this.m_dpAssembly.SuspendLayout();
            this.m_assemblyPageAssemblyPanel1.SuspendLayout();
            this.m_dpDatatypes.SuspendLayout();
            this.m_datatypesPageMethodGroupBox.SuspendLayout();
            this.m_datatypesPagePanel1.SuspendLayout();
            this.m_dpResults.SuspendLayout();
            this.m_summaryPagePanel1.SuspendLayout();
            this.m_dpCopyOptions.SuspendLayout();
            this.copyOptionsPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_bCancel
            // 
            this.m_bCancel.Name = "m_bCancel";
            // 
            // m_bFinish
            // 
            this.m_bFinish.Name = "m_bFinish";
            // 
            // m_bNext
            // 
            this.m_bNext.Name = "m_bNext";
            // 
            // m_bBack
            // 
            this.m_bBack.Name = "m_bBack";
            // 
            // m_dpcPages
            // 
            this.m_dpcPages.ActivePanel = this.m_dpAssembly;
            this.m_dpcPages.Controls.Add(this.m_dpAssembly);
            this.m_dpcPages.Controls.Add(this.m_dpConn);
            this.m_dpcPages.Controls.Add(this.m_dpOptions);
            this.m_dpcPages.Controls.Add(this.m_dpTitle);
            this.m_dpcPages.Controls.Add(this.m_dpDatatypes);
            this.m_dpcPages.Controls.Add(this.m_dpResults);
            this.m_dpcPages.Controls.Add(this.m_dpCopyOptions);
            this.m_dpcPages.Name = "m_dpcPages";
            this.m_dpcPages.Size = new System.Drawing.Size( 546, 336 );
            // 
            // m_dpTitle
            // 
            this.m_dpTitle.BackColor = System.Drawing.Color.White;
            this.m_dpTitle.Controls.Add(this.m_titlePageShowCheckBox);
            this.m_dpTitle.Controls.Add(this.m_titlePageInfoLabel2);
            this.m_dpTitle.Controls.Add(this.m_titlePageInfoLabel1);
            this.m_dpTitle.Controls.Add(this.m_titlePageImageLabel);
            this.m_dpTitle.Controls.Add(this.m_titlePageInfoLabel3);
            this.m_dpTitle.Name = "m_dpTitle";
            this.m_dpTitle.Size = new System.Drawing.Size(546, 336);
            this.m_dpTitle.TabIndex = 0;
            // 
            // m_titlePageShowCheckBox
            // 
            this.m_titlePageShowCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_titlePageShowCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.m_titlePageShowCheckBox.Location = new System.Drawing.Point(180, 276);
            this.m_titlePageShowCheckBox.Name = "m_titlePageShowCheckBox";
            this.m_titlePageShowCheckBox.Size = new System.Drawing.Size(180, 24);
            this.m_titlePageShowCheckBox.TabIndex = 20;
            this.m_titlePageShowCheckBox.Text = "Do not show this page again.";
            this.m_titlePageShowCheckBox.CheckedChanged += new System.EventHandler(this.OnTitlePageShowCheckBox_CheckedChanged);
            // 
            // m_titlePageInfoLabel2
            // 
            this.m_titlePageInfoLabel2.Location = new System.Drawing.Point(180, 72);
            this.m_titlePageInfoLabel2.Name = "m_titlePageInfoLabel2";
            this.m_titlePageInfoLabel2.Size = new System.Drawing.Size(348, 104);
            this.m_titlePageInfoLabel2.TabIndex = 15;
            this.m_titlePageInfoLabel2.Text = "The Oracle .NET Stored Procedure wizard deploys a .NET" +
    "assembly to database. This wizard will copy the assembly to the bin\\clr directory" +
    ", create the library, and generate stub stored procedures.";
            // 
            // m_titlePageInfoLabel1
            // 
            this.m_titlePageInfoLabel1.BackColor = System.Drawing.Color.Transparent;
            this.m_titlePageInfoLabel1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.m_titlePageInfoLabel1.Location = new System.Drawing.Point(180, 12);
            this.m_titlePageInfoLabel1.Name = "m_titlePageInfoLabel1";
            this.m_titlePageInfoLabel1.Size = new System.Drawing.Size(360, 40);
            this.m_titlePageInfoLabel1.TabIndex = 10;
            this.m_titlePageInfoLabel1.Text = "Welcome to the Oracle .NET Stored Procedure Wizard";
            // 
            // m_titlePageImageLabel
            // 
            this.m_titlePageImageLabel.BackColor = System.Drawing.Color.Red;
            this.m_titlePageImageLabel.Location = new System.Drawing.Point(0, 0);
            this.m_titlePageImageLabel.Name = "m_titlePageImageLabel";
            this.m_titlePageImageLabel.Size = new System.Drawing.Size(164, 315);
            this.m_titlePageImageLabel.TabIndex = 5;
            this.m_titlePageImageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_titlePageInfoLabel3
            // 
            this.m_titlePageInfoLabel3.Location = new System.Drawing.Point(180, 300);
            this.m_titlePageInfoLabel3.Name = "m_titlePageInfoLabel3";
            this.m_titlePageInfoLabel3.Size = new System.Drawing.Size(304, 16);
            this.m_titlePageInfoLabel3.TabIndex = 25;
            this.m_titlePageInfoLabel3.Text = "Click Next to continue.";
            // 
            // m_dpConn
            // 
            this.m_dpConn.Controls.Add(this.m_connPageSelectDataConnLabel);
            this.m_dpConn.Controls.Add(this.m_connPageConnPanel1);
            this.m_dpConn.Controls.Add(this.m_connPageconnComboBox);
            this.m_dpConn.Controls.Add(this.m_connPageNewConnButton);
            this.m_dpConn.Name = "m_dpConn";
            this.m_dpConn.Size = new System.Drawing.Size(546, 336);
            this.m_dpConn.TabIndex = 1;
            // 
            // m_connPageSelectDataConnLabel
            // 
            this.m_connPageSelectDataConnLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.m_connPageSelectDataConnLabel.Location = new System.Drawing.Point(12, 72);
            this.m_connPageSelectDataConnLabel.Name = "m_connPageSelectDataConnLabel";
            this.m_connPageSelectDataConnLabel.Size = new System.Drawing.Size(400, 23);
            this.m_connPageSelectDataConnLabel.TabIndex = 10;
            this.m_connPageSelectDataConnLabel.Text = "Which &data connection should the wizard use?";
            this.m_connPageSelectDataConnLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_connPageConnPanel1
            // 
            this.m_connPageConnPanel1.BackColor = System.Drawing.Color.White;
            this.m_connPageConnPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_connPageConnPanel1.Controls.Add(this.m_connPageImageLabel);
            this.m_connPageConnPanel1.Controls.Add(this.m_connPageLabel);
            this.m_connPageConnPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_connPageConnPanel1.Location = new System.Drawing.Point(0, 0);
            this.m_connPageConnPanel1.Name = "m_connPageConnPanel1";
            this.m_connPageConnPanel1.Size = new System.Drawing.Size(546, 56);
            this.m_connPageConnPanel1.TabIndex = 5;
            // 
            // m_connPageImageLabel
            // 
            this.m_connPageImageLabel.BackColor = System.Drawing.Color.Red;
            this.m_connPageImageLabel.Location = new System.Drawing.Point(488, 8);
            this.m_connPageImageLabel.Name = "m_connPageImageLabel";
            this.m_connPageImageLabel.Size = new System.Drawing.Size(48, 40);
            this.m_connPageImageLabel.TabIndex = 10;
            this.m_connPageImageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_connPageLabel
            // 
            this.m_connPageLabel.BackColor = System.Drawing.Color.White;
            this.m_connPageLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.m_connPageLabel.Location = new System.Drawing.Point(8, 8);
            this.m_connPageLabel.Name = "m_connPageLabel";
            this.m_connPageLabel.Size = new System.Drawing.Size(240, 16);
            this.m_connPageLabel.TabIndex = 5;
            this.m_connPageLabel.Text = "Configure your OracleConnection";
            // 
            // m_connPageconnComboBox
            // 
            this.m_connPageconnComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_connPageconnComboBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_connPageconnComboBox.Location = new System.Drawing.Point(12, 98);
            this.m_connPageconnComboBox.Name = "m_connPageconnComboBox";
            this.m_connPageconnComboBox.Size = new System.Drawing.Size(384, 21);
            this.m_connPageconnComboBox.Sorted = true;
            this.m_connPageconnComboBox.TabIndex = 15;
            // 
            // m_connPageNewConnButton
            // 
            this.m_connPageNewConnButton.Location = new System.Drawing.Point(408, 96);
            this.m_connPageNewConnButton.Name = "m_connPageNewConnButton";
            this.m_connPageNewConnButton.Size = new System.Drawing.Size(120, 25);
            this.m_connPageNewConnButton.TabIndex = 20;
            this.m_connPageNewConnButton.Text = "&New Connection...";
            this.m_connPageNewConnButton.Click += new System.EventHandler(this.OnConnPageNewConnButton_Click);
            // 
            // m_dpOptions
            // 
            this.m_dpOptions.Controls.Add(this.m_optionsPageGenerateLabel);
            this.m_dpOptions.Controls.Add(this.m_optionsPageCopyAssemblyLabel);
            this.m_dpOptions.Controls.Add(this.m_optionsPageBothLabel);
            this.m_dpOptions.Controls.Add(this.m_optionsPageInfoLabel);
            this.m_dpOptions.Controls.Add(this.m_optionsPageGenerateRadioButton);
            this.m_dpOptions.Controls.Add(this.m_optionsPageCopyRadioButton);
            this.m_dpOptions.Controls.Add(this.m_optionsPageBothRadioButton);
            this.m_dpOptions.Controls.Add(this.m_optionsPageoptionsPanel1);
            this.m_dpOptions.Name = "m_dpOptions";
            this.m_dpOptions.Size = new System.Drawing.Size(546, 336);
            this.m_dpOptions.TabIndex = 2;
            // 
            // m_optionsPageGenerateLabel
            // 
            this.m_optionsPageGenerateLabel.Location = new System.Drawing.Point(12, 269);
            this.m_optionsPageGenerateLabel.Name = "m_optionsPageGenerateLabel";
            this.m_optionsPageGenerateLabel.Size = new System.Drawing.Size(523, 23);
            this.m_optionsPageGenerateLabel.TabIndex = 40;
            this.m_optionsPageGenerateLabel.Text = "This option will only generate the stored procedure wrappers.";
            // 
            // m_optionsPageCopyAssemblyLabel
            // 
            this.m_optionsPageCopyAssemblyLabel.Location = new System.Drawing.Point(12, 200);
            this.m_optionsPageCopyAssemblyLabel.Name = "m_optionsPageCopyAssemblyLabel";
            this.m_optionsPageCopyAssemblyLabel.Size = new System.Drawing.Size(523, 23);
            this.m_optionsPageCopyAssemblyLabel.TabIndex = 30;
            this.m_optionsPageCopyAssemblyLabel.Text = "This option will only copy the assembly to the database.";
            // 
            // m_optionsPageBothLabel
            // 
            this.m_optionsPageBothLabel.Location = new System.Drawing.Point(12, 131);
            this.m_optionsPageBothLabel.Name = "m_optionsPageBothLabel";
            this.m_optionsPageBothLabel.Size = new System.Drawing.Size(523, 23);
            this.m_optionsPageBothLabel.TabIndex = 20;
            this.m_optionsPageBothLabel.Text = "This option will copy the assembly to the database and generate the stored proced" +
    "ure wrappers.";
            // 
            // m_optionsPageInfoLabel
            // 
            this.m_optionsPageInfoLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_optionsPageInfoLabel.Location = new System.Drawing.Point(12, 72);
            this.m_optionsPageInfoLabel.Name = "m_optionsPageInfoLabel";
            this.m_optionsPageInfoLabel.Size = new System.Drawing.Size(320, 23);
            this.m_optionsPageInfoLabel.TabIndex = 10;
            this.m_optionsPageInfoLabel.Text = "What type of deployment would you like to perform?";
            this.m_optionsPageInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_optionsPageGenerateRadioButton
            // 
            this.m_optionsPageGenerateRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_optionsPageGenerateRadioButton.Location = new System.Drawing.Point(12, 234);
            this.m_optionsPageGenerateRadioButton.Name = "m_optionsPageGenerateRadioButton";
            this.m_optionsPageGenerateRadioButton.Size = new System.Drawing.Size(400, 24);
            this.m_optionsPageGenerateRadioButton.TabIndex = 35;
            this.m_optionsPageGenerateRadioButton.Text = "Generate stored procedures only";
            this.m_optionsPageGenerateRadioButton.CheckedChanged += new System.EventHandler(this.OnOptionsPageGenerateRadioButton_CheckedChanged);
            // 
            // m_optionsPageCopyRadioButton
            // 
            this.m_optionsPageCopyRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_optionsPageCopyRadioButton.Location = new System.Drawing.Point(12, 165);
            this.m_optionsPageCopyRadioButton.Name = "m_optionsPageCopyRadioButton";
            this.m_optionsPageCopyRadioButton.Size = new System.Drawing.Size(400, 24);
            this.m_optionsPageCopyRadioButton.TabIndex = 25;
            this.m_optionsPageCopyRadioButton.Text = "Copy assembly only";
            this.m_optionsPageCopyRadioButton.CheckedChanged += new System.EventHandler(this.OnOptionsPageCopyRadioButton_CheckedChanged);
            // 
            // m_optionsPageBothRadioButton
            // 
            this.m_optionsPageBothRadioButton.Checked = true;
            this.m_optionsPageBothRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_optionsPageBothRadioButton.Location = new System.Drawing.Point(12, 96);
            this.m_optionsPageBothRadioButton.Name = "m_optionsPageBothRadioButton";
            this.m_optionsPageBothRadioButton.Size = new System.Drawing.Size(400, 24);
            this.m_optionsPageBothRadioButton.TabIndex = 15;
            this.m_optionsPageBothRadioButton.TabStop = true;
            this.m_optionsPageBothRadioButton.Text = "Copy assembly and generate stored procedures";
            this.m_optionsPageBothRadioButton.CheckedChanged += new System.EventHandler(this.OnOptionsPageBothRadioButton_CheckedChanged);
            // 
            // m_optionsPageoptionsPanel1
            // 
            this.m_optionsPageoptionsPanel1.BackColor = System.Drawing.Color.White;
            this.m_optionsPageoptionsPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_optionsPageoptionsPanel1.Controls.Add(this.m_optionsPageImageLabel);
            this.m_optionsPageoptionsPanel1.Controls.Add(this.m_optionsPageLabel);
            this.m_optionsPageoptionsPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_optionsPageoptionsPanel1.Location = new System.Drawing.Point(0, 0);
            this.m_optionsPageoptionsPanel1.Name = "m_optionsPageoptionsPanel1";
            this.m_optionsPageoptionsPanel1.Size = new System.Drawing.Size(546, 56);
            this.m_optionsPageoptionsPanel1.TabIndex = 5;
            // 
            // m_optionsPageImageLabel
            // 
            this.m_optionsPageImageLabel.BackColor = System.Drawing.Color.Red;
            this.m_optionsPageImageLabel.Location = new System.Drawing.Point(488, 8);
            this.m_optionsPageImageLabel.Name = "m_optionsPageImageLabel";
            this.m_optionsPageImageLabel.Size = new System.Drawing.Size(48, 40);
            this.m_optionsPageImageLabel.TabIndex = 10;
            this.m_optionsPageImageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_optionsPageLabel
            // 
            this.m_optionsPageLabel.BackColor = System.Drawing.Color.White;
            this.m_optionsPageLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.m_optionsPageLabel.Location = new System.Drawing.Point(8, 8);
            this.m_optionsPageLabel.Name = "m_optionsPageLabel";
            this.m_optionsPageLabel.Size = new System.Drawing.Size(280, 16);
            this.m_optionsPageLabel.TabIndex = 5;
            this.m_optionsPageLabel.Text = "Specify your deployment option";
            // 
            // m_dpAssembly
            // 
            this.m_dpAssembly.Controls.Add(this.m_assemblyPageAssemblyLibNameComboBox);
            this.m_dpAssembly.Controls.Add(this.m_assemblyPageAssemblyLibNameLabel);
            this.m_dpAssembly.Controls.Add(this.m_assemblyPageBrowseDirButton);
            this.m_dpAssembly.Controls.Add(this.m_assemblyPageProjComboBox);
            this.m_dpAssembly.Controls.Add(this.m_assemblyPageProjRadioButton);
            this.m_dpAssembly.Controls.Add(this.m_assemblyPageDirTextBox);
            this.m_dpAssembly.Controls.Add(this.m_assemblyPageInfoLabel);
            this.m_dpAssembly.Controls.Add(this.m_assemblyPageDirRadioButton);
            this.m_dpAssembly.Controls.Add(this.m_assemblyPageAssemblyPanel1);
            this.m_dpAssembly.Name = "m_dpAssembly";
            this.m_dpAssembly.Size = new System.Drawing.Size(546, 336);
            this.m_dpAssembly.TabIndex = 3;
            // 
            // m_assemblyPageAssemblyLibNameComboBox
            // 
            this.m_assemblyPageAssemblyLibNameComboBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_assemblyPageAssemblyLibNameComboBox.Location = new System.Drawing.Point(88, 182);
            this.m_assemblyPageAssemblyLibNameComboBox.Name = "m_assemblyPageAssemblyLibNameComboBox";
            this.m_assemblyPageAssemblyLibNameComboBox.Size = new System.Drawing.Size(353, 21);
            this.m_assemblyPageAssemblyLibNameComboBox.Sorted = true;
            this.m_assemblyPageAssemblyLibNameComboBox.TabIndex = 50;
            this.m_assemblyPageAssemblyLibNameComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnLibraryNameValidating);
            // 
            // m_assemblyPageAssemblyLibNameLabel
            // 
            this.m_assemblyPageAssemblyLibNameLabel.Location = new System.Drawing.Point(12, 182);
            this.m_assemblyPageAssemblyLibNameLabel.Name = "m_assemblyPageAssemblyLibNameLabel";
            this.m_assemblyPageAssemblyLibNameLabel.Size = new System.Drawing.Size(75, 23);
            this.m_assemblyPageAssemblyLibNameLabel.TabIndex = 45;
            this.m_assemblyPageAssemblyLibNameLabel.Text = "&Library name:";
            this.m_assemblyPageAssemblyLibNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_assemblyPageBrowseDirButton
            // 
            this.m_assemblyPageBrowseDirButton.Location = new System.Drawing.Point(456, 138);
            this.m_assemblyPageBrowseDirButton.Name = "m_assemblyPageBrowseDirButton";
            this.m_assemblyPageBrowseDirButton.Size = new System.Drawing.Size(75, 25);
            this.m_assemblyPageBrowseDirButton.TabIndex = 40;
            this.m_assemblyPageBrowseDirButton.Text = "Bro&wse...";
            this.m_assemblyPageBrowseDirButton.Click += new System.EventHandler(this.OnAssemblyPageBrowseDirButton_Click);
            // 
            // m_assemblyPageProjComboBox
            // 
            this.m_assemblyPageProjComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_assemblyPageProjComboBox.Location = new System.Drawing.Point(88, 112);
            this.m_assemblyPageProjComboBox.Name = "m_assemblyPageProjComboBox";
            this.m_assemblyPageProjComboBox.Size = new System.Drawing.Size(353, 21);
            this.m_assemblyPageProjComboBox.Sorted = true;
            this.m_assemblyPageProjComboBox.TabIndex = 20;
            this.m_assemblyPageProjComboBox.SelectedIndexChanged += new System.EventHandler(this.OnAssemblyProjChanged);
            // 
            // m_assemblyPageProjRadioButton
            // 
            this.m_assemblyPageProjRadioButton.Checked = true;
            this.m_assemblyPageProjRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_assemblyPageProjRadioButton.Location = new System.Drawing.Point(12, 112);
            this.m_assemblyPageProjRadioButton.Name = "m_assemblyPageProjRadioButton";
            this.m_assemblyPageProjRadioButton.Size = new System.Drawing.Size(84, 24);
            this.m_assemblyPageProjRadioButton.TabIndex = 15;
            this.m_assemblyPageProjRadioButton.TabStop = true;
            this.m_assemblyPageProjRadioButton.Text = "&Project:";
            this.m_assemblyPageProjRadioButton.CheckedChanged += new System.EventHandler(this.OnAssemblyProjRadioButtonCheckedChanged);
            // 
            // m_assemblyPageDirTextBox
            // 
            this.m_assemblyPageDirTextBox.Location = new System.Drawing.Point(88, 140);
            this.m_assemblyPageDirTextBox.Name = "m_assemblyPageDirTextBox";
            this.m_assemblyPageDirTextBox.Size = new System.Drawing.Size(353, 21);
            this.m_assemblyPageDirTextBox.TabIndex = 35;
            this.m_assemblyPageDirTextBox.Text = "";
            this.m_assemblyPageDirTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnAssemblyDirValidating);
            this.m_assemblyPageDirTextBox.Validated += new System.EventHandler(this.OnAssemblyDirValidated);
            // 
            // m_assemblyPageInfoLabel
            // 
            this.m_assemblyPageInfoLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_assemblyPageInfoLabel.Location = new System.Drawing.Point(12, 72);
            this.m_assemblyPageInfoLabel.Name = "m_assemblyPageInfoLabel";
            this.m_assemblyPageInfoLabel.Size = new System.Drawing.Size(504, 27);
            this.m_assemblyPageInfoLabel.TabIndex = 10;
            this.m_assemblyPageInfoLabel.Text = "Specify the source assembly and the name of the library database object to be use" +
    "d for the selected assembly.";
            // 
            // m_assemblyPageDirRadioButton
            // 
            this.m_assemblyPageDirRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_assemblyPageDirRadioButton.Location = new System.Drawing.Point(12, 140);
            this.m_assemblyPageDirRadioButton.Name = "m_assemblyPageDirRadioButton";
            this.m_assemblyPageDirRadioButton.Size = new System.Drawing.Size(84, 24);
            this.m_assemblyPageDirRadioButton.TabIndex = 30;
            this.m_assemblyPageDirRadioButton.Text = "&File:";
            this.m_assemblyPageDirRadioButton.CheckedChanged += new System.EventHandler(this.OnAssemblyDirRadioButtonCheckedChanged);
            // 
            // m_assemblyPageAssemblyPanel1
            // 
            this.m_assemblyPageAssemblyPanel1.BackColor = System.Drawing.Color.White;
            this.m_assemblyPageAssemblyPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_assemblyPageAssemblyPanel1.Controls.Add(this.m_assemblyPageLabel);
            this.m_assemblyPageAssemblyPanel1.Controls.Add(this.m_assemblyPageImageLabel);
            this.m_assemblyPageAssemblyPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_assemblyPageAssemblyPanel1.Location = new System.Drawing.Point(0, 0);
            this.m_assemblyPageAssemblyPanel1.Name = "m_assemblyPageAssemblyPanel1";
            this.m_assemblyPageAssemblyPanel1.Size = new System.Drawing.Size(546, 56);
            this.m_assemblyPageAssemblyPanel1.TabIndex = 5;
            // 
            // m_assemblyPageLabel
            // 
            this.m_assemblyPageLabel.BackColor = System.Drawing.Color.White;
            this.m_assemblyPageLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.m_assemblyPageLabel.Location = new System.Drawing.Point(8, 8);
            this.m_assemblyPageLabel.Name = "m_assemblyPageLabel";
            this.m_assemblyPageLabel.Size = new System.Drawing.Size(416, 16);
            this.m_assemblyPageLabel.TabIndex = 5;
            this.m_assemblyPageLabel.Text = "Specify an assembly and library name";
            // 
            // m_assemblyPageImageLabel
            // 
            this.m_assemblyPageImageLabel.BackColor = System.Drawing.Color.Red;
            this.m_assemblyPageImageLabel.Location = new System.Drawing.Point(488, 8);
            this.m_assemblyPageImageLabel.Name = "m_assemblyPageImageLabel";
            this.m_assemblyPageImageLabel.Size = new System.Drawing.Size(48, 40);
            this.m_assemblyPageImageLabel.TabIndex = 10;
            this.m_assemblyPageImageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_dpDatatypes
            // 
            this.m_dpDatatypes.Controls.Add(this.m_datatypesPageMethodsTreeView);
            this.m_dpDatatypes.Controls.Add(this.m_datatypesPageMethodGroupBox);
            this.m_dpDatatypes.Controls.Add(this.m_datatypesPageAvailableMethodsLabel);
            this.m_dpDatatypes.Controls.Add(this.m_datatypesSelectMethodsInfoLabel);
            this.m_dpDatatypes.Controls.Add(this.m_datatypesPagePanel1);
            this.m_dpDatatypes.Name = "m_dpDatatypes";
            this.m_dpDatatypes.Size = new System.Drawing.Size(546, 336);
            this.m_dpDatatypes.TabIndex = 4;
            // 
            // m_datatypesPageMethodsTreeView
            // 
            this.m_datatypesPageMethodsTreeView.ImageIndex = -1;
            this.m_datatypesPageMethodsTreeView.Location = new System.Drawing.Point(12, 132);
            this.m_datatypesPageMethodsTreeView.Name = "m_datatypesPageMethodsTreeView";
            this.m_datatypesPageMethodsTreeView.SelectedImageIndex = -1;
            this.m_datatypesPageMethodsTreeView.Size = new System.Drawing.Size(192, 192);
            this.m_datatypesPageMethodsTreeView.TabIndex = 20;
            this.m_datatypesPageMethodsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnMethodSelected);
            // 
            // m_datatypesPageMethodGroupBox
            // 
            this.m_datatypesPageMethodGroupBox.Controls.Add(this.m_datatypesPageSecurityComboBox);
            this.m_datatypesPageMethodGroupBox.Controls.Add(this.m_datatypesPageMethodSecurityLabel);
            this.m_datatypesPageMethodGroupBox.Controls.Add(this.m_datatypesPageSchemaComboBox);
            this.m_datatypesPageMethodGroupBox.Controls.Add(this.m_datatypesPageMappingButton);
            this.m_datatypesPageMethodGroupBox.Controls.Add(this.m_datatypesPageMethodTextBox);
            this.m_datatypesPageMethodGroupBox.Controls.Add(this.m_datatypesPageMethodNameLabel);
            this.m_datatypesPageMethodGroupBox.Controls.Add(this.m_datatypesPageMethodSchemaLabel);
            this.m_datatypesPageMethodGroupBox.Location = new System.Drawing.Point(216, 120);
            this.m_datatypesPageMethodGroupBox.Name = "m_datatypesPageMethodGroupBox";
            this.m_datatypesPageMethodGroupBox.Size = new System.Drawing.Size(312, 204);
            this.m_datatypesPageMethodGroupBox.TabIndex = 25;
            this.m_datatypesPageMethodGroupBox.TabStop = false;
            this.m_datatypesPageMethodGroupBox.Text = "Method Details";
            // 
            // m_datatypesPageSecurityComboBox
            // 
            this.m_datatypesPageSecurityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_datatypesPageSecurityComboBox.Location = new System.Drawing.Point(12, 160);
            this.m_datatypesPageSecurityComboBox.Name = "m_datatypesPageSecurityComboBox";
            this.m_datatypesPageSecurityComboBox.Size = new System.Drawing.Size(288, 21);
            this.m_datatypesPageSecurityComboBox.TabIndex = 35;
            this.m_datatypesPageSecurityComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSecurityChanged);
            // 
            // m_datatypesPageMethodSecurityLabel
            // 
            this.m_datatypesPageMethodSecurityLabel.Location = new System.Drawing.Point(12, 134);
            this.m_datatypesPageMethodSecurityLabel.Name = "m_datatypesPageMethodSecurityLabel";
            this.m_datatypesPageMethodSecurityLabel.Size = new System.Drawing.Size(72, 23);
            this.m_datatypesPageMethodSecurityLabel.TabIndex = 30;
            this.m_datatypesPageMethodSecurityLabel.Text = "S&ecurity:";
            this.m_datatypesPageMethodSecurityLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_datatypesPageSchemaComboBox
            // 
            this.m_datatypesPageSchemaComboBox.Location = new System.Drawing.Point(12, 40);
            this.m_datatypesPageSchemaComboBox.Name = "m_datatypesPageSchemaComboBox";
            this.m_datatypesPageSchemaComboBox.Size = new System.Drawing.Size(288, 21);
            this.m_datatypesPageSchemaComboBox.TabIndex = 10;
            // 
            // m_datatypesPageMappingButton
            // 
            this.m_datatypesPageMappingButton.Location = new System.Drawing.Point(140, 111);
            this.m_datatypesPageMappingButton.Name = "m_datatypesPageMappingButton";
            this.m_datatypesPageMappingButton.Size = new System.Drawing.Size(160, 25);
            this.m_datatypesPageMappingButton.TabIndex = 25;
            this.m_datatypesPageMappingButton.Text = "Parameter Type &Mapping...";
            this.m_datatypesPageMappingButton.Click += new System.EventHandler(this.OnShowParamMap);
            // 
            // m_datatypesPageMethodTextBox
            // 
            this.m_datatypesPageMethodTextBox.Location = new System.Drawing.Point(12, 84);
            this.m_datatypesPageMethodTextBox.Name = "m_datatypesPageMethodTextBox";
            this.m_datatypesPageMethodTextBox.Size = new System.Drawing.Size(288, 21);
            this.m_datatypesPageMethodTextBox.TabIndex = 20;
            this.m_datatypesPageMethodTextBox.Text = "";
            // 
            // m_datatypesPageMethodNameLabel
            // 
            this.m_datatypesPageMethodNameLabel.Location = new System.Drawing.Point(12, 60);
            this.m_datatypesPageMethodNameLabel.Name = "m_datatypesPageMethodNameLabel";
            this.m_datatypesPageMethodNameLabel.Size = new System.Drawing.Size(132, 21);
            this.m_datatypesPageMethodNameLabel.TabIndex = 15;
            this.m_datatypesPageMethodNameLabel.Text = "Database method:";
            this.m_datatypesPageMethodNameLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_datatypesPageMethodSchemaLabel
            // 
            this.m_datatypesPageMethodSchemaLabel.Location = new System.Drawing.Point(12, 12);
            this.m_datatypesPageMethodSchemaLabel.Name = "m_datatypesPageMethodSchemaLabel";
            this.m_datatypesPageMethodSchemaLabel.Size = new System.Drawing.Size(72, 23);
            this.m_datatypesPageMethodSchemaLabel.TabIndex = 5;
            this.m_datatypesPageMethodSchemaLabel.Text = "Schema:";
            this.m_datatypesPageMethodSchemaLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_datatypesPageAvailableMethodsLabel
            // 
            this.m_datatypesPageAvailableMethodsLabel.Location = new System.Drawing.Point(12, 108);
            this.m_datatypesPageAvailableMethodsLabel.Name = "m_datatypesPageAvailableMethodsLabel";
            this.m_datatypesPageAvailableMethodsLabel.TabIndex = 15;
            this.m_datatypesPageAvailableMethodsLabel.Text = "Available methods:";
            this.m_datatypesPageAvailableMethodsLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_datatypesSelectMethodsInfoLabel
            // 
            this.m_datatypesSelectMethodsInfoLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_datatypesSelectMethodsInfoLabel.Location = new System.Drawing.Point(12, 72);
            this.m_datatypesSelectMethodsInfoLabel.Name = "m_datatypesSelectMethodsInfoLabel";
            this.m_datatypesSelectMethodsInfoLabel.Size = new System.Drawing.Size(504, 36);
            this.m_datatypesSelectMethodsInfoLabel.TabIndex = 10;
            this.m_datatypesSelectMethodsInfoLabel.Text = "Select the methods you would like to deploy to the database and specify their typ" +
    "e mappings. Only public static methods can be deployed to the database.";
            // 
            // m_datatypesPagePanel1
            // 
            this.m_datatypesPagePanel1.BackColor = System.Drawing.Color.White;
            this.m_datatypesPagePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_datatypesPagePanel1.Controls.Add(this.m_datatypesPageImageLabel);
            this.m_datatypesPagePanel1.Controls.Add(this.m_datatypesPageLabel);
            this.m_datatypesPagePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_datatypesPagePanel1.Location = new System.Drawing.Point(0, 0);
            this.m_datatypesPagePanel1.Name = "m_datatypesPagePanel1";
            this.m_datatypesPagePanel1.Size = new System.Drawing.Size(546, 56);
            this.m_datatypesPagePanel1.TabIndex = 5;
            // 
            // m_datatypesPageImageLabel
            // 
            this.m_datatypesPageImageLabel.BackColor = System.Drawing.Color.Red;
            this.m_datatypesPageImageLabel.Location = new System.Drawing.Point(488, 8);
            this.m_datatypesPageImageLabel.Name = "m_datatypesPageImageLabel";
            this.m_datatypesPageImageLabel.Size = new System.Drawing.Size(48, 40);
            this.m_datatypesPageImageLabel.TabIndex = 10;
            this.m_datatypesPageImageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_datatypesPageLabel
            // 
            this.m_datatypesPageLabel.BackColor = System.Drawing.Color.White;
            this.m_datatypesPageLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.m_datatypesPageLabel.Location = new System.Drawing.Point(8, 8);
            this.m_datatypesPageLabel.Name = "m_datatypesPageLabel";
            this.m_datatypesPageLabel.Size = new System.Drawing.Size(416, 16);
            this.m_datatypesPageLabel.TabIndex = 5;
            this.m_datatypesPageLabel.Text = "Specify data type mapping";
            // 
            // m_dpResults
            // 
            this.m_dpResults.Controls.Add(this.m_summaryPageShowScriptButton);
            this.m_dpResults.Controls.Add(this.m_summaryPageTextBox);
            this.m_dpResults.Controls.Add(this.m_summaryPageInfoLabel);
            this.m_dpResults.Controls.Add(this.m_summaryPageSummaryLabel);
            this.m_dpResults.Controls.Add(this.m_summaryPagePanel1);
            this.m_dpResults.Name = "m_dpResults";
            this.m_dpResults.Size = new System.Drawing.Size(546, 336);
            this.m_dpResults.TabIndex = 5;
            // 
            // m_summaryPageShowScriptButton
            // 
            this.m_summaryPageShowScriptButton.Location = new System.Drawing.Point(451, 297);
            this.m_summaryPageShowScriptButton.Name = "m_summaryPageShowScriptButton";
            this.m_summaryPageShowScriptButton.Size = new System.Drawing.Size(80, 25);
            this.m_summaryPageShowScriptButton.TabIndex = 25;
            this.m_summaryPageShowScriptButton.Text = "&Show Script";
            // 
            // m_summaryPageTextBox
            // 
            this.m_summaryPageTextBox.Location = new System.Drawing.Point(8, 128);
            this.m_summaryPageTextBox.Multiline = true;
            this.m_summaryPageTextBox.Name = "m_summaryPageTextBox";
            this.m_summaryPageTextBox.Size = new System.Drawing.Size(520, 163);
            this.m_summaryPageTextBox.TabIndex = 20;
            this.m_summaryPageTextBox.Text = "";
            // 
            // m_summaryPageInfoLabel
            // 
            this.m_summaryPageInfoLabel.Location = new System.Drawing.Point(8, 72);
            this.m_summaryPageInfoLabel.Name = "m_summaryPageInfoLabel";
            this.m_summaryPageInfoLabel.Size = new System.Drawing.Size(520, 32);
            this.m_summaryPageInfoLabel.TabIndex = 10;
            this.m_summaryPageInfoLabel.Text = ("You have completed specifying the information needed for the .NET stored pro" +
    "cedure wizard. Use the Back button to modify any of the values specified in the " +
    "previous steps. Click Finish to complete.");
            // 
            // m_summaryPageSummaryLabel
            // 
            this.m_summaryPageSummaryLabel.Location = new System.Drawing.Point(8, 104);
            this.m_summaryPageSummaryLabel.Name = "m_summaryPageSummaryLabel";
            this.m_summaryPageSummaryLabel.TabIndex = 15;
            this.m_summaryPageSummaryLabel.Text = "Summary:";
            this.m_summaryPageSummaryLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_summaryPagePanel1
            // 
            this.m_summaryPagePanel1.BackColor = System.Drawing.Color.White;
            this.m_summaryPagePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_summaryPagePanel1.Controls.Add(this.m_summaryPageImageLabel);
            this.m_summaryPagePanel1.Controls.Add(this.m_summaryPageLabel);
            this.m_summaryPagePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_summaryPagePanel1.Location = new System.Drawing.Point(0, 0);
            this.m_summaryPagePanel1.Name = "m_summaryPagePanel1";
            this.m_summaryPagePanel1.Size = new System.Drawing.Size(546, 56);
            this.m_summaryPagePanel1.TabIndex = 5;
            // 
            // m_summaryPageImageLabel
            // 
            this.m_summaryPageImageLabel.BackColor = System.Drawing.Color.Red;
            this.m_summaryPageImageLabel.Location = new System.Drawing.Point(488, 8);
            this.m_summaryPageImageLabel.Name = "m_summaryPageImageLabel";
            this.m_summaryPageImageLabel.Size = new System.Drawing.Size(48, 40);
            this.m_summaryPageImageLabel.TabIndex = 10;
            this.m_summaryPageImageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_summaryPageLabel
            // 
            this.m_summaryPageLabel.AutoSize = true;
            this.m_summaryPageLabel.BackColor = System.Drawing.Color.White;
            this.m_summaryPageLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.m_summaryPageLabel.Location = new System.Drawing.Point(8, 8);
            this.m_summaryPageLabel.Name = "m_summaryPageLabel";
            this.m_summaryPageLabel.Size = new System.Drawing.Size(71, 20);
            this.m_summaryPageLabel.TabIndex = 5;
            this.m_summaryPageLabel.Text = "Summary";
            // 
            // m_dpCopyOptions
            // 
            this.m_dpCopyOptions.Controls.Add(this.m_copyOptionsOverwriteCheckBox);
            this.m_dpCopyOptions.Controls.Add(this.m_copyOptionsDestTextBox);
            this.m_dpCopyOptions.Controls.Add(this.m_copyOptionsDestSubDirLabel);
            this.m_dpCopyOptions.Controls.Add(this.m_copyOptionsDestSubDirInfoLabel);
            this.m_dpCopyOptions.Controls.Add(this.m_copyOptionsAssemblyListBox);
            this.m_dpCopyOptions.Controls.Add(this.m_copyOptionsReferencedAssembliesLabel);
            this.m_dpCopyOptions.Controls.Add(this.m_copyOptionsReferencedAssembliesInfoLabel);
            this.m_dpCopyOptions.Controls.Add(this.copyOptionsPanel1);
            this.m_dpCopyOptions.Name = "m_dpCopyOptions";
            this.m_dpCopyOptions.Size = new System.Drawing.Size(546, 336);
            this.m_dpCopyOptions.TabIndex = 6;
            // 
            // m_copyOptionsOverwriteCheckBox
            // 
            this.m_copyOptionsOverwriteCheckBox.Location = new System.Drawing.Point(21, 288);
            this.m_copyOptionsOverwriteCheckBox.Name = "m_copyOptionsOverwriteCheckBox";
            this.m_copyOptionsOverwriteCheckBox.Size = new System.Drawing.Size(504, 27);
            this.m_copyOptionsOverwriteCheckBox.TabIndex = 40;
            this.m_copyOptionsOverwriteCheckBox.Text = "&Overwrite the library object, assembly, and referenced assemblies if they already" +
    " exist";
            // 
            // m_copyOptionsDestTextBox
            // 
            this.m_copyOptionsDestTextBox.Location = new System.Drawing.Point(21, 264);
            this.m_copyOptionsDestTextBox.Name = "m_copyOptionsDestTextBox";
            this.m_copyOptionsDestTextBox.Size = new System.Drawing.Size(416, 21);
            this.m_copyOptionsDestTextBox.TabIndex = 35;
            this.m_copyOptionsDestTextBox.Text = "";
            // 
            // m_copyOptionsDestSubDirLabel
            // 
            this.m_copyOptionsDestSubDirLabel.Location = new System.Drawing.Point(21, 238);
            this.m_copyOptionsDestSubDirLabel.Name = "m_copyOptionsDestSubDirLabel";
            this.m_copyOptionsDestSubDirLabel.Size = new System.Drawing.Size(150, 21);
            this.m_copyOptionsDestSubDirLabel.TabIndex = 30;
            this.m_copyOptionsDestSubDirLabel.Text = "De&stination subdirectory:";
            this.m_copyOptionsDestSubDirLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_copyOptionsDestSubDirInfoLabel
            // 
            this.m_copyOptionsDestSubDirInfoLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_copyOptionsDestSubDirInfoLabel.Location = new System.Drawing.Point(21, 213);
            this.m_copyOptionsDestSubDirInfoLabel.Name = "m_copyOptionsDestSubDirInfoLabel";
            this.m_copyOptionsDestSubDirInfoLabel.Size = new System.Drawing.Size(504, 27);
            this.m_copyOptionsDestSubDirInfoLabel.TabIndex = 25;
            this.m_copyOptionsDestSubDirInfoLabel.Text = "By default, the assembly is copied to the bin\\clr directory of the server\'s oracle h" +
    "ome.  Optionally, a subdirectory in bin\\clr can be specified.  If specified, the " +
    "subdirectory must already exist.";
            // 
            // m_copyOptionsAssemblyListBox
            // 
            this.m_copyOptionsAssemblyListBox.Location = new System.Drawing.Point(21, 123);
            this.m_copyOptionsAssemblyListBox.Name = "m_copyOptionsAssemblyListBox";
            this.m_copyOptionsAssemblyListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.m_copyOptionsAssemblyListBox.Size = new System.Drawing.Size(416, 69);
            this.m_copyOptionsAssemblyListBox.Sorted = true;
            this.m_copyOptionsAssemblyListBox.TabIndex = 20;
            // 
            // m_copyOptionsReferencedAssembliesLabel
            // 
            this.m_copyOptionsReferencedAssembliesLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_copyOptionsReferencedAssembliesLabel.Location = new System.Drawing.Point(21, 97);
            this.m_copyOptionsReferencedAssembliesLabel.Name = "m_copyOptionsReferencedAssembliesLabel";
            this.m_copyOptionsReferencedAssembliesLabel.Size = new System.Drawing.Size(240, 23);
            this.m_copyOptionsReferencedAssembliesLabel.TabIndex = 15;
            this.m_copyOptionsReferencedAssembliesLabel.Text = "Referenced assemblies:";
            this.m_copyOptionsReferencedAssembliesLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_copyOptionsReferencedAssembliesInfoLabel
            // 
            this.m_copyOptionsReferencedAssembliesInfoLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_copyOptionsReferencedAssembliesInfoLabel.Location = new System.Drawing.Point(21, 72);
            this.m_copyOptionsReferencedAssembliesInfoLabel.Name = "m_copyOptionsReferencedAssembliesInfoLabel";
            this.m_copyOptionsReferencedAssembliesInfoLabel.Size = new System.Drawing.Size(504, 27);
            this.m_copyOptionsReferencedAssembliesInfoLabel.TabIndex = 10;
            this.m_copyOptionsReferencedAssembliesInfoLabel.Text = "Choose the dependent assemblies that should be copied over to the database, along" +
    " with the selected assembly.";
            // 
            // copyOptionsPanel1
            // 
            this.copyOptionsPanel1.BackColor = System.Drawing.Color.White;
            this.copyOptionsPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.copyOptionsPanel1.Controls.Add(this.m_copyOptionsPageImageLabel);
            this.copyOptionsPanel1.Controls.Add(this.m_copyOptionsPageLabel);
            this.copyOptionsPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.copyOptionsPanel1.Location = new System.Drawing.Point(0, 0);
            this.copyOptionsPanel1.Name = "copyOptionsPanel1";
            this.copyOptionsPanel1.Size = new System.Drawing.Size(546, 56);
            this.copyOptionsPanel1.TabIndex = 5;
            // 
            // m_copyOptionsPageImageLabel
            // 
            this.m_copyOptionsPageImageLabel.BackColor = System.Drawing.Color.Red;
            this.m_copyOptionsPageImageLabel.Location = new System.Drawing.Point(488, 8);
            this.m_copyOptionsPageImageLabel.Name = "m_copyOptionsPageImageLabel";
            this.m_copyOptionsPageImageLabel.Size = new System.Drawing.Size(48, 40);
            this.m_copyOptionsPageImageLabel.TabIndex = 10;
            this.m_copyOptionsPageImageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_copyOptionsPageLabel
            // 
            this.m_copyOptionsPageLabel.BackColor = System.Drawing.Color.White;
            this.m_copyOptionsPageLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.m_copyOptionsPageLabel.Location = new System.Drawing.Point(8, 8);
            this.m_copyOptionsPageLabel.Name = "m_copyOptionsPageLabel";
            this.m_copyOptionsPageLabel.Size = new System.Drawing.Size(240, 16);
            this.m_copyOptionsPageLabel.TabIndex = 5;
            this.m_copyOptionsPageLabel.Text = "Specify copy options";
            // 
            // OracleUIVCLRWizard
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(546, 383);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "OracleUIVCLRWizard";
            this.Text = "OracleUIVCLRWizard";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.m_dpcPages.ResumeLayout( false );
            this.m_dpTitle.ResumeLayout(false);
            this.m_dpConn.ResumeLayout(false);
            this.m_connPageConnPanel1.ResumeLayout(false);
            this.m_dpOptions.ResumeLayout(false);
            this.m_optionsPageoptionsPanel1.ResumeLayout(false);
            this.m_dpAssembly.ResumeLayout(false);
            this.m_assemblyPageAssemblyPanel1.ResumeLayout(false);
            this.m_dpDatatypes.ResumeLayout(false);
            this.m_datatypesPageMethodGroupBox.ResumeLayout(false);
            this.m_datatypesPagePanel1.ResumeLayout(false);
            this.m_dpResults.ResumeLayout(false);
            this.m_summaryPagePanel1.ResumeLayout(false);
            this.m_dpCopyOptions.ResumeLayout(false);
            this.copyOptionsPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Stores the check box state at once, whether or not the wizard finishes; failures are
        /// only logged.
        /// </summary>
        private void OnTitlePageShowCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                OracleSVCCfg.WriteCLRWizardCfg(m_titlePageShowCheckBox.Checked);
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnTitlePageShowCheckBox_CheckedChanged",
                    "Exception when processing show title page checkbox state change", 0, ex);
            }
            return;
        }

        private void OnConnPageNewConnButton_Click(object sender, System.EventArgs e)
        {
            // Save the value of this flag.
            bool enableOnlySysDBA= OracleProviderInterfaceUtilities.EnableOnlySysDBA;

            // EnableOnlySysDBA is shared state: it is forced on for this dialog and restored in
            // finally, including on the early return and on exceptions.
            try
            {
                int index = 0;
                string connUIName;
                Guid explorerConnUID = Guid.Empty;
                OracleProviderInterfaceUtilities.EnableOnlySysDBA = true;
                bool addedToSE = OracleProviderInterfaceUtilities.LaunchAddConnectionDialog( true, out connUIName, out explorerConnUID );
                // A null name means the dialog returned no connection, so the list is left
                // unchanged.
                if ( connUIName == null )
                {
                    return;
                }

                if ( addedToSE == true )
                {
                    // Add on a sorted combo returns the sorted position, which is the index to
                    // select.
                    index = m_connPageconnComboBox.Items.Add( connUIName );
                }
                else
                {
                    // A connection already in the list is selected by its name.
                    index = m_connPageconnComboBox.Items.IndexOf( connUIName );
                }
                m_connPageconnComboBox.SelectedIndex = index;

                // A newly chosen connection may enable Finish on this page.
                UpdateFinishConnectionPage();
            }
            catch ( OracleIntEx ex )
            {
                // A cancelled dialog is ignored; other OracleIntEx errors are logged and rethrown,
                // and exceptions of other types pass through.
                if ( ex.ExType != OracleIntExType.UserCancel )
                {
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnConnPageNewConnButton_Click",
                        "Exception when processing New Connection button click in connection page", 0, ex );
                    throw ex;
                }
            }
            finally
            {
                // Restore the value of this flag.
                OracleProviderInterfaceUtilities.EnableOnlySysDBA = enableOnlySysDBA;
            }

            return;
        }

        private void OnOptionsPageBothRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            // CheckedChanged also fires for the button being cleared, so links change only for the
            // button becoming checked. Both runs assembly, copy options, then datatypes.
            if ( m_optionsPageBothRadioButton.Checked == true )
            {
                m_wpAssembly.NextPage = m_wpCopyOptions;
                m_wpCopyOptions.NextPage = m_wpDatatypes;
            }
            return;
        }

        private void OnOptionsPageCopyRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if ( m_optionsPageCopyRadioButton.Checked == true )
            {
                // Copy only: copy options lead straight to the results page, skipping method
                // selection.
                m_wpAssembly.NextPage = m_wpCopyOptions;
                m_wpCopyOptions.NextPage = m_wpResults;
            }
            return;
        }

        private void OnOptionsPageGenerateRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if ( m_optionsPageGenerateRadioButton.Checked == true )
            {
                // Generate only: the assembly page leads straight to the datatypes page; the
                // datatypes-to-results link from the constructor stays.
                m_wpAssembly.NextPage = m_wpDatatypes;
            }
            return;
        }

        private void OnAssemblyPageBrowseDirButton_Click(object sender, System.EventArgs e)
        {
            // Build the dll filter spec. Need to remove |'s from the
            // string, as they are treated as \0 by the file dialog.
            string filter = OracleSVCRes.GetString( OracleRESStr.BrowseDialogFilterForAssembly);
            filter = filter.Replace( '|', '\0' );

            string fileName = OracleUILGlobal.VSGPkg.GetOpenFileNameViaDlg( Handle,
                                           OracleSVCRes.GetString( OracleRESStr.BrowseDialogTitleForAssembly ),
                                           filter, 0, m_initialDir );
            // A cancelled dialog returns null and leaves the path and library name unchanged.
            if ( fileName != null )
            {
                m_assemblyPageDirTextBox.Text = fileName;
                InitLibraryNameComboBox( true );
                UpdateFinishAssemblyPage();
            }

            // The chosen file's folder becomes the starting folder for the next Browse.
            try
            {
                FileInfo assemblyInfo = new FileInfo( fileName );
                m_initialDir = assemblyInfo.DirectoryName;
            }
            catch ( Exception exception )
            {
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnAssemblyPageBrowseDirButton_Click",
                    "Exception when processing browse button click in assembly page", 0, exception );
            }
        }

        /// <summary>
        /// Before another node is selected, commits the current method's name and schema; if either
        /// is invalid the move is cancelled so the user can correct it. Otherwise m_noNotify is
        /// raised for the coming refresh and lowered in OnMethodSelected.
        /// </summary>
        private void OnMethodSelecting( object sender, TreeViewCancelEventArgs e )
        {
            try
            {
                if ( CommitDatatypesMethod() == false ||
                     CommitDataTypesSchema() == false )
                {
                    e.Cancel = true;
                    return;
                }

                m_noNotify++;
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnMethodSelecting",
                    "Exception when processing method selection", 0, exception );
            }
        }

        /// <summary>
        /// Refreshes the detail controls for the new node: cleared and disabled for namespace or
        /// class nodes, filled from the method otherwise. m_noNotify is still raised here, so the
        /// security change this causes is not written back; the finally lowers the count raised in
        /// OnMethodSelecting.
        /// </summary>
        private void OnMethodSelected(object sender, TreeViewEventArgs e)
        {
            try
            {
                OracleUILCLRMethod method = (OracleUILCLRMethod)e.Node.Tag;

                if (method == null)
                {
                    m_datatypesPageSchemaComboBox.Enabled = false;
                    m_datatypesPageMethodTextBox.Enabled = false;
                    m_datatypesPageMappingButton.Enabled = false;
                    m_datatypesPageSecurityComboBox.Enabled = false;
                    m_datatypesPageSchemaComboBox.Text = string.Empty;
                    m_datatypesPageMethodTextBox.Text = string.Empty;
                    m_datatypesPageSecurityComboBox.SelectedIndex = -1;
                }
                else
                {
                    m_datatypesPageSchemaComboBox.Enabled = true;
                    m_datatypesPageMethodTextBox.Enabled = true;
                    m_datatypesPageMappingButton.Enabled = true;
                    m_datatypesPageSecurityComboBox.Enabled = true;
                    m_datatypesPageSchemaComboBox.Text = OracleUIVHelper.FormatIdentifier(method.SchemaName);
                    m_datatypesPageMethodTextBox.Text = OracleUIVHelper.FormatIdentifier(method.OracleMethodName);
                    // The DPYSEC value is used directly as the list index.
                    m_datatypesPageSecurityComboBox.SelectedIndex = (int)method.Security;
                }
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnMethodSelected",
                    "Exception when processing ui changes based on user's method selection", 0, exception );
            }
            finally
            {
                m_noNotify--;
            }
        }

        private void OnDatatypesSchemaLeave(object sender, System.EventArgs e)
        {
            try
            {
                // Errors are logged only; the focus change is not blocked here.
                CommitDataTypesSchema();
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnDatatypesSchemaLeave",
                    "Exception when validating oracle database scheme name selection and copying to method object", 0, exception );
            }
        }

        /// <summary>
        /// Parses the schema text and, if valid, stores the formatted name on the selected method
        /// and shows it back; an invalid name is reported, the old name restored and false
        /// returned. Returns true without change while m_noNotify is raised or when no method node
        /// is selected.
        /// </summary>
        private bool CommitDataTypesSchema()
        {
            if (m_noNotify > 0)
            {
                return true;
            }

            TreeNode node = m_datatypesPageMethodsTreeView.SelectedNode;
            if ( node == null )
            {
                return true;
            }

            OracleUILCLRMethod method = node.Tag as OracleUILCLRMethod;
            if ( method == null )
            {
                return true;
            }

            string oldSchemaName = method.SchemaName;
            string newSchemaName= m_datatypesPageSchemaComboBox.Text;

            string scheme;
            try
            {
                OracleUIVHelper.ParseIdentifier( newSchemaName, out scheme, true );
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine(exception);
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.CommiitDataTypesSchema",
                    string.Format("Exception when processing schema name. Invalid schema name {0}", newSchemaName), 0, exception );
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                    string.Format( OracleSVCRes.GetString( OracleRESStr.MsgInvalidSchema ), newSchemaName),
                    (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                // Returning false lets OnMethodSelecting cancel the node change, keeping the user
                // on the method with the bad name.
                m_datatypesPageSchemaComboBox.Text = OracleUIVHelper.FormatIdentifier(oldSchemaName);

                // Don't allow control from focus if error, would cause the dialog to close.
                return false;
            }

            // The parsed identifier is reformatted, so the box shows the canonical form of what
            // was typed.
            scheme = OracleUIVHelper.FormatIdentifier(scheme);
            method.SchemaName = scheme;
            m_datatypesPageSchemaComboBox.Text = scheme;
            return true;
        }

        // Commit the database method name to the selected method when the text box loses focus.
        private void OnDatatypesMethodLeave(object sender, System.EventArgs e)
        {
            try
            {
                CommitDatatypesMethod();
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnDatatypesMethodLeave",
                    "Exception when validating oracle method name and copying to method object", 0, exception );
            }
        }

        /// <summary>
        /// Same pattern as CommitDataTypesSchema, applied to the database method name.
        /// </summary>
        private bool CommitDatatypesMethod()
        {
            if ( m_noNotify > 0 )
            {
                return true;
            }

            TreeNode node = m_datatypesPageMethodsTreeView.SelectedNode;
            if ( node == null )
            {
                return true;
            }

            OracleUILCLRMethod method = node.Tag as OracleUILCLRMethod;
            if ( method == null )
            {
                return true;
            }

            string oldOracleMethodName = method.OracleMethodName;
            string newOracleMethodName = m_datatypesPageMethodTextBox.Text;

            string identifier;
            try
            {
                OracleUIVHelper.ParseIdentifier( newOracleMethodName, out identifier, true );
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.CommitDatatypesMethod",
                    string.Format("Exception when parsing oracle method name. Invalid method name {0}", newOracleMethodName), 0, exception );
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                    string.Format( OracleSVCRes.GetString( OracleRESStr.MsgInvalidMethodName ), newOracleMethodName),
                                   (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                // The box reverts to the method's previous name, which the method still holds.
                m_datatypesPageMethodTextBox.Text = OracleUIVHelper.FormatIdentifier(oldOracleMethodName);

                // Don't allow control from focus if error, would cause the dialog to close.
                return false;
            }

            // Successful! Store the new database method name in the method.
            identifier = OracleUIVHelper.FormatIdentifier(identifier);
            method.OracleMethodName = identifier;
            m_datatypesPageMethodTextBox.Text = identifier;
            return true;
        }
 
        // Call up the parameter mapping dialog for the seltected method.
        private void OnShowParamMap(object sender, System.EventArgs e)
        {
            try
            {
                TreeNode methodNode = m_datatypesPageMethodsTreeView.SelectedNode;
                if ( methodNode != null )
                {
                    // The Mapping button is enabled only for method nodes, so the Tag holds a
                    // method; the dialog edits that method object directly.
                    OracleUILCLRMethod method = (OracleUILCLRMethod)methodNode.Tag;
                    OracleUILCLRWizardParamMap map = new OracleUILCLRWizardParamMap( method );
                    try
                    {
                        map.Run();
                    }
                    catch(Exception exception)
                    {
                        OracleSVCDbg.WriteLine( exception );
                        OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnShowParamMap",
                            "Exception when trying to show parameter mapping dialog", 0, exception );
                    }
                }
            }
            catch (Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnShowParamMap",
                    "Exception when trying to launch parameter mapping dialog", 0, exception );
            }
        }

        private void OnResultsShowButtonClick(object sender, System.EventArgs e)
        {
            try
            {
                // The preview uses the current overwrite choice, matching what OnFinishing would
                // try first.
                bool overwrite = GetAssemblyOverwrite();

                OracleUILShowSqlDialog dlg = new OracleUILShowSqlDialog( m_uilCLRWizard.Conn );
                dlg.Sql = GetPreviewSql( overwrite );

                try
                {
                    dlg.Run(this);
                }
                catch(Exception exception)
                {
                    OracleSVCDbg.WriteLine( exception );
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnResultsShowButtonClick",
                        "Exception when trying to run Preview SQL dialog", 0, exception );
                }
            }
            catch ( Exception exception )
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnResultsShowButtonClick",
                    "Exception when trying to launch Preview SQL dialog", 0, exception );
            }
        }

        private bool OpenConnection( bool throwOnError )
        {
            // Checks the wizard's current connection.
            return OpenConnection( m_uilCLRWizard.Conn, throwOnError );
        }

        /// <summary>
        /// Requires the connection's database version to be at least Ora10gR2. On failure it shows
        /// a message, except for UserCancel, whose message was already shown, then throws
        /// UserCancel or returns false as throwOnError says.
        /// </summary>
        private bool OpenConnection( OracleUILConn conn, bool throwOnError )
        {
            try
            {
                // Run only on Database version 10.2 or above
                bool bSupported = ( conn.DBVersion >= Oracle.Management.Omo.DatabaseVersion.Ora10gR2 );
                if ( bSupported == false )
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString( OracleRESStr.MsgInvalidDBVersionForDeploy ),
                        (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                    throw new OracleIntEx( OracleIntExType.UserCancel );
                }
            }
            catch ( Exception ex )
            {
                OracleSVCDbg.WriteLine(ex);
                string erroMsg = ex.Message;
                // The inner exception's message, when present, is shown instead of the outer one.
                if ( ex.InnerException != null )
                {
                    erroMsg = ex.InnerException.Message;
                }

                if ( !(ex is OracleIntEx) ||
                     ((OracleIntEx)ex).ExType != OracleIntExType.UserCancel )
                {
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OpenConnection",
                        "Exception when trying to open connection", 0, ex );
                    OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                        erroMsg,
                                        (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                }

                // Whatever the original error, callers that ask for throwing see only UserCancel.
                if ( throwOnError == true )
                {
                    throw new OracleIntEx( OracleIntExType.UserCancel );
                }

                return false;
            }

            return true;
        }

        private void OnConnExiting(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
        {
            // Validate only on next
            if (args.WizardEvent == WizardEvent.Next && !m_suspendWizPageValidation)
            {
                // Validates only on Next and not while MoveNextUntilPage is advancing; Back leaves
                // the page unchecked.
                ValidateConnectionPage();
            }
        }

        /// <summary>
        /// Loads schema names into the detail schema box under a wait cursor restored in finally.
        /// If the connection check or the query fails, the list falls back to the single entry SYS.
        /// </summary>
        private void PopulateSchemas()
        {
            Cursor save = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                string[] schemas;

                try
                {
                    OpenConnection(true);

                    OracleUILConnCtx connCtx = new OracleUILConnCtx( m_uilCLRWizard.Conn );
                    schemas = connCtx.GetSchemasForDisplay();
                }
                catch(Exception exception)
                {
                    OracleSVCDbg.WriteLine( exception );
                    schemas = new string[]{"SYS"};
                    OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.Populateschemas",
                        "Exception when trying to get all the included schemas for the connection", 0, exception );
                }

                // Initialize schemas lists
                bool preserveCase = false;
                // PreserveCase comes from the OMO connection when present and is passed to
                // InitializeSchemaComboBox.
                if ( m_uilCLRWizard.Conn != null &&
                     m_uilCLRWizard.Conn.OmoConn != null )
                {
                    preserveCase = m_uilCLRWizard.Conn.OmoConn.PreserveCase;
                }
                OracleUIVHelper.InitializeSchemaComboBox( m_datatypesPageSchemaComboBox, schemas, true, string.Empty, preserveCase );
                // No schema is preselected; the box text is set from the selected method in
                // OnMethodSelected.
                m_datatypesPageSchemaComboBox.SelectedIndex = -1;
            }
            finally
            {
                Cursor.Current = save;
            }
        }

        private void OnAssemblyExiting(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
        {
            // Validate only on next
            if (args.WizardEvent == WizardEvent.Next && !m_suspendWizPageValidation)
            {
                // Same Next-only rule as the connection page.
                ValidateAssemblyPage();
            }
        }

        private void OnCopyOptionsExiting(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
        {
            // Validate only on next
            if (args.WizardEvent == WizardEvent.Next && !m_suspendWizPageValidation)
            {
                // Same Next-only rule as the connection page.
                ValidateCopyOptionsPage();
            }
        }

        private void OnDataTypesExiting(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
        {
            // Validate only on next
            if (args.WizardEvent == WizardEvent.Next && !m_suspendWizPageValidation)
            {
                // Same Next-only rule as the connection page.
                ValidateDatatypesPage();
            }
        }

        /// <summary>
        /// Acts only when the Project option becomes checked: enables the project controls, focuses
        /// the list, re-derives the library name and updates Finish.
        /// </summary>
        private void OnAssemblyProjRadioButtonCheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if ( m_assemblyPageProjRadioButton.Checked == false )
                {
                    return;
                }

                UpdateAssemblyOptionsRadioButtons();

                m_assemblyPageProjComboBox.Focus();
                InitLibraryNameComboBox( true );
                UpdateFinishAssemblyPage();
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnAssemblyProjRadioButtonCheckedChanged",
                    "Exception when processing project radio button state change in assembly page", 0, exception );
            }
        }

        /// <summary>
        /// Same for the File option, selecting the path text so typing replaces it.
        /// </summary>
        private void OnAssemblyDirRadioButtonCheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (m_assemblyPageDirRadioButton.Checked == false)
                {
                    return;
                }

                UpdateAssemblyOptionsRadioButtons();

                m_assemblyPageDirTextBox.Focus();
                m_assemblyPageDirTextBox.SelectAll();
                InitLibraryNameComboBox( true );
                UpdateFinishAssemblyPage();
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnAssemblyDirRadioButtonCheckedChanged",
                    "Exception when processing directory radio button state change in assembly page", 0, exception );
            }
        }

        /// <summary>
        /// Enables the project list or the file controls according to the Project option.
        /// </summary>
        private void UpdateAssemblyOptionsRadioButtons()
        {
            bool bProjSelected = m_assemblyPageProjRadioButton.Checked;

            // Update UI to disable the browse controls
            m_assemblyPageProjComboBox.Enabled = bProjSelected;
            m_assemblyPageBrowseDirButton.Enabled = !bProjSelected;
            m_assemblyPageDirTextBox.Enabled = !bProjSelected;
        }

        /// <summary>
        /// Spreads a check change: every descendant takes the node's state, and each ancestor
        /// becomes checked if any of its children is checked. m_noNotify is raised around these
        /// changes so the AfterCheck events they raise return at once.
        /// </summary>
        private void OnMethodsTreeViewAfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Check changes made by this handler itself arrive here while the counter is
                // raised.
                if ( m_noNotify > 0 )
                {
                    return;
                }

                TreeNode node = e.Node;
                if ( node == null )
                {
                    return;
                }

                bool isChecked = node.Checked;

                // Protect from changes - infinite loop...
                m_datatypesPageMethodsTreeView.BeginUpdate();
                m_noNotify++;

                try
                {
                    // Select all children
                    if ( node.Nodes.Count > 0 )
                    {
                        // Depth first over all descendants: checking a namespace node checks its
                        // classes and every method under them.
                        Stack methodStack = new Stack( node.Nodes );

                        while ( methodStack.Count > 0 )
                        {
                            TreeNode childNode = (TreeNode)methodStack.Pop();
                            childNode.Checked = isChecked;

                            foreach ( TreeNode tempNode in childNode.Nodes )
                            {
                                methodStack.Push( tempNode );
                            }
                        }
                    }

                    // The node is expanded so the changed children are visible.
                    node.ExpandAll();

                    // Select parents too.
                    for ( TreeNode parentNode = node.Parent; parentNode != null; parentNode = parentNode.Parent )
                    {
                        // If any children are selected, select the parent
                        bool bNewState = false;
                        // Example: a class with checked methods A and B stays checked when A is
                        // cleared, because B is still checked; clearing B too clears the class
                        // and, if no sibling class is checked, its namespace.
                        foreach ( TreeNode tempNode in parentNode.Nodes )
                        {
                            if ( tempNode.Checked == true )
                            {
                                bNewState = true;
                                break;
                            }
                        }

                        // Save un-nec calls
                        if ( parentNode.Checked != bNewState )
                        {
                            parentNode.Checked = bNewState;
                        }
                    }
                }
                finally
                {
                    // Lowered in finally so a failure cannot leave the tree handlers silenced.
                    m_noNotify--;
                    m_datatypesPageMethodsTreeView.EndUpdate();
                }

                // Select the current node
                m_datatypesPageMethodsTreeView.SelectedNode = node;
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnMethodsTreeViewAfterCheck",
                    "Exception when processing user seection in the methods tree view in Methods page", 0, exception );
            }
        }
        /// <summary>
        /// Fills the project list on first use. For a project with saved configuration only that
        /// project is offered and file selection is disabled; otherwise all projects are listed,
        /// and with none the File option is forced and a library name prefilled.
        /// </summary>
        private void InitializeAssemblyPage()
        {
            // The page may be entered more than once; keep the project list and selection once filled.
            if ( m_assemblyPageProjComboBox.Items.Count > 0 )
            {
                return;
            }

            // Initialize UI state
            if ( m_uilCLRWizard.isOracleProject )
            {
                m_assemblyPageProjComboBox.Items.Add( m_uilCLRWizard.ProjectName );
                // Setting SelectedIndex raises OnAssemblyProjChanged, which derives the library
                // name.
                m_assemblyPageProjComboBox.SelectedIndex = 0;

                // If we are an Oracle project, we only have one project to choose
                // from, and assembly selection radio button to disable
                m_assemblyPageDirRadioButton.Enabled = false;
                m_assemblyPageProjComboBox.Enabled = false;
                m_assemblyPageDirTextBox.Enabled = false;
                m_assemblyPageBrowseDirButton.Enabled = false;
             }
            else
            {
                string[] projects = m_uilCLRWizard.EnumProjects();
                m_assemblyPageProjComboBox.Items.AddRange( projects );
                if ( m_assemblyPageProjComboBox.Items.Count > 0 )
                {
                    // Selecting the first project also raises OnAssemblyProjChanged and derives
                    // the library name.
                    m_assemblyPageProjComboBox.SelectedIndex = 0;
                    UpdateAssemblyOptionsRadioButtons();
                }
                else
                {
                    // If we are not an Oracle project, and we have no project
                    // to choose from, and project selection radio button to disable
                    m_assemblyPageProjRadioButton.Enabled = false;
                    // With no projects the Project option and list are disabled.
                    m_assemblyPageProjComboBox.Enabled = false;

                    // Prefill library name, to assist the user.
                    m_assemblyPageDirRadioButton.Checked = true;
                    InitLibraryNameComboBox( true );
                }
            }
        }

        private void OnAssemblyEntered(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
        {
            InitializeAssemblyPage();
        }

        /// <summary>
        /// Builds the results page summary from the current choices: assembly path and project, the
        /// copy steps with destination and referenced assemblies, and the methods to be generated.
        /// </summary>
        private void OnResultsEntered(object sender, OracleUIVWizardPage.WizardPageEventArgs args)
        {
            try
            {
                ArrayList summaryText = new ArrayList();

                summaryText.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgResultsAssemblyPath ), m_uilCLRWizard.AssemblyName ) );

                if ( m_uilCLRWizard.ProjectName != null )
                {
                    summaryText.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgResultsProjectName ), m_uilCLRWizard.ProjectName ) );
                }

                summaryText.Add( string.Empty );

                string tnsAlias = m_uilCLRWizard.Conn.TnsAlias;
                // An empty alias is shown as local database.
                if ( tnsAlias == string.Empty )
                {
                    tnsAlias = "local database";
                }

                if ( m_optionsPageCopyRadioButton.Checked ||
                     m_optionsPageBothRadioButton.Checked )
                {
                    // One destination path is reported for the main assembly and every referenced
                    // assembly.
                    string deployAssemblyPath = m_uilCLRWizard.GetDeployAssemblyPath();
                    summaryText.Add( string.Format(OracleSVCRes.GetString(OracleRESStr.MsgResultsCopy),
                        m_uilCLRWizard.AssemblyFilename, deployAssemblyPath, tnsAlias ) );

                    OracleUILCLRRefAssembly[] refAssemblies = GetSelectedClrRefAssemblies();
                    if ( refAssemblies.Length > 0 )
                    {
                        summaryText.Add(string.Empty);

                        for ( int i = 0; i < refAssemblies.Length; i++ )
                        {
                            summaryText.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgResultsRefAssemblyPath ),
                                refAssemblies[i].Path ) );
                        }

                        summaryText.Add(string.Empty);

                        for ( int i = 0; i < refAssemblies.Length; i++ )
                        {
                            summaryText.Add( string.Format(OracleSVCRes.GetString(OracleRESStr.MsgResultsCopy),
                                                        refAssemblies[i].File, deployAssemblyPath, tnsAlias ) );
                        }
                    }
                }
                else
                {
                    summaryText.Add( string.Format(OracleSVCRes.GetString(OracleRESStr.MsgResultsNoCopy),
                        m_uilCLRWizard.AssemblyFilename, tnsAlias ) );
                }

                summaryText.Add( string.Empty );

                if ( m_optionsPageGenerateRadioButton.Checked ||
                     m_optionsPageBothRadioButton.Checked )
                {
                    // Count and list follow GetSelectedClrMethods, so methods appear in its
                    // depth-first order.
                    OracleUILCLRMethod[] methods = GetSelectedClrMethods();
                    summaryText.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgResultsGenerateCount ),
                        methods.Length, tnsAlias ) );
                    summaryText.Add(string.Empty);

                    foreach ( OracleUILCLRMethod method in methods )
                    {
                        if ( method.DotnetNamespaceName != null )
                        {
                            summaryText.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgResultsGenerateMethod ),
                                method.DotnetNamespaceName, method.DotnetClassName, method.DotnetMethodName,
                                OracleUIVHelper.FormatIdentifier(method.SchemaName),
                                OracleUIVHelper.FormatIdentifier(method.OracleMethodName) ) );
                        }
                        else
                        {
                            summaryText.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgResultsGenerateMethodNoNS ),
                                method.DotnetClassName, method.DotnetMethodName,
                                OracleUIVHelper.FormatIdentifier(method.SchemaName),
                                OracleUIVHelper.FormatIdentifier(method.OracleMethodName) ) );
                        }
                    }
                }
                else
                {
                    summaryText.Add( string.Format( OracleSVCRes.GetString( OracleRESStr.MsgResultsNoGenerate ), tnsAlias ) );
                }

                // All lines are set at once; any failure leaves the previous summary and is only
                // logged.
                m_summaryPageTextBox.Lines = (string[])summaryText.ToArray( typeof( string ) );
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnResultsEntered",
                    "Exception when processing results page", 0, exception );
            }
        }

        private void OnHelpRequested( object sender, System.Windows.Forms.HelpEventArgs hlpevent )
        {
            try
            {
                // Marks the help request handled only when the help topic opened.
                DisplayF1Help("Oracle.ODT.VSDevTools.Oracle_Deployment_Wizard_for_.NET");
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                hlpevent.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnHelpRequested",
                    "Exception when trying to launch F1 help for Oracle .NET Deployment Wizard", 0, exception );
                return;
            }

            hlpevent.Handled = true;
        }

        /// <summary>
        /// Writes the chosen security level to the selected method, using the list index as the
        /// DPYSEC value; ignored during node changes, with no selection, or on a non-method node.
        /// </summary>
        private void OnSecurityChanged(object sender, System.EventArgs e)
        {
            if (m_noNotify > 0)
            {
                return;
            }

            int iIndex = m_datatypesPageSecurityComboBox.SelectedIndex;
            if ( -1 != iIndex )
            {
                TreeNode node = m_datatypesPageMethodsTreeView.SelectedNode;
                if ( node != null )
                {
                    OracleUILCLRMethod method = node.Tag as OracleUILCLRMethod;
                    if ( method != null )
                    {
                        method.Security = (DPYSEC)m_datatypesPageSecurityComboBox.SelectedIndex;
                    }
                }
            }
         }

        private void OnAssemblyProjChanged(object sender, System.EventArgs e)
        {
            // Each project change re-derives the library name, unless the saved configuration
            // supplies one.
            InitLibraryNameComboBox( true );
        }

        private void OnAssemblyDirValidated(object sender, System.EventArgs e)
        {
            // Don't check details like file existence, and valid assembly. Just do
            // qucik init of the library name.
            InitLibraryNameComboBox( true );
            // Runs on each validation of the file box, since OnAssemblyDirValidating never
            // cancels; it updates the library name and Finish state without checking the file.
            UpdateFinishAssemblyPage();
        }

        /// <summary>
        /// Parses the typed library name: a valid name is stored formatted as AssemblyLibrary, an
        /// invalid one is reported and keeps focus in the box. Both paths then rewrite the box from
        /// AssemblyLibrary, so an invalid entry reverts to the last accepted name.
        /// </summary>
        private void OnLibraryNameValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string dllName = m_assemblyPageAssemblyLibNameComboBox.Text;
            string libName = string.Empty;
            try
            {
                OracleUIVHelper.ParseIdentifier( dllName, out libName, true );
                m_uilCLRWizard.AssemblyLibrary = OracleUIVHelper.FormatIdentifier( libName );
                e.Cancel=false;
            }
            catch(Exception exception)
            {
                OracleSVCDbg.WriteLine( exception );
                OracleUILGlobal.WriteToVsActivityLog( OracleVSTraceMsgType.EXCEPTION, "OracleUIVCLRWizard.OnLibraryNameValidating",
                    string.Format("Exception when processing library name. Invalid library name {0}", dllName), 0, exception );
                OracleUILGlobal.VSGPkg.ShowMessageBox( OracleUILGlobal.UILContext.MessageBoxTitle,
                                   string.Format( OracleSVCRes.GetString( OracleRESStr.MsgInvalidLibraryName ), dllName ),
                                   (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon );
                e.Cancel = true;
             }

             // Don't allow control to be removed until we successfully validate the dll name
             m_assemblyPageAssemblyLibNameComboBox.Text = OracleUIVHelper.FormatIdentifier(m_uilCLRWizard.AssemblyLibrary);
        }

        private void OnAssemblyDirValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Never cancels, so leaving the file box is not blocked; the real checks happen in
            // ValidateAssemblyPage.
            e.Cancel = false;
        }

    }
}
