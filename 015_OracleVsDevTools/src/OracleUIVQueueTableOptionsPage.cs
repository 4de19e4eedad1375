/*
 * Builds and drives the Options tab for an Oracle queue table. It lays out Windows Forms controls
 * and wraps each one in a controller bound to a named column, so values move between the controls
 * and the first row of the QTable data table. InitializeControls must run first: it creates the
 * controls, replaces their literal captions with resource strings, and then creates the
 * controllers, collecting them in m_genControllers. Refresh points every controller at the QTable
 * row and refreshes it, which raises the Refreshing handlers that set enabled state and display
 * text, while the Committing handlers check names before they are written back. Inside an
 * OracleUIVQueueDesigner an extra New/Existing group lets the user name a new queue table or pick
 * an existing one, and choosing Existing switches the option controls off. The Populating handlers
 * fill the drop-down lists, and the constructor narrows the sort-list choices by database version.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// The Options tabpage for Oracle Queue Tables.
	/// </summary>
	public class OracleUIVQueueTableOptionsPage : OracleUIVTabPageBase
	{
		/// <summary>
		/// Holds every controller created in InitializeControllers. RefreshAll walks it and Dispose
		/// disposes each entry, so a controller missing from this list is neither refreshed nor
		/// released.
		/// </summary>
		private ArrayList m_genControllers;
		/// <summary>
		/// The constructor's uil argument cast to the queue-table options type; the handlers reach
		/// Doc and DataSet through it.
		/// </summary>
		private OracleUILQueueTableOptionsPage m_uilQueueTableOptionPage;

		// GroupBox
		private GroupBox m_queueTableTypeGroupBox;
		// RadioButton: New
		private RadioButton m_newQueueTableRadioButton;
		/// <summary>
		/// Created only when the page is hosted by an OracleUIVQueueDesigner, like the other three
		/// New/Existing controllers; otherwise it stays null.
		/// </summary>
		private OracleUIVConRadioButton m_newQueueTableRadioButtonController;

		// RadioButton: Existing
		private RadioButton m_existingQueueTableRadioButton;
		private OracleUIVConRadioButton m_existingQueueTableRadioButtonController;

		// Textbox: New QueueTable Name
		private TextBox m_newQueueTableTextBox;
		private OracleUIVConTextBox m_newQueueTableTextBoxController;
		
		// Combobox: Existing QueueTable Name
		private ComboBox m_existingQueueTableComboBox;
		private OracleUIVConComboBox m_existingQueueTableComboBoxController;

		// Panel
		private Panel m_queueTableOptionsPanel;

		// Combobox: MsgGrouping
		private Label m_msgGroupingLabel;
		private ComboBox m_msgGroupingComboBox;
		private OracleUIVConComboBox m_msgGroupingComboBoxController;
		/// <summary>
		/// Display text for message grouping, looked up by the values in m_msgGroupingEnums, so the
		/// two arrays must stay in step.
		/// </summary>
		private string[] m_msgGroupingDisplayStrings= 
		{
			OracleSVCRes.GetString( OracleRESStr.MsgNone ),
			OracleSVCRes.GetString( OracleRESStr.CaptionTransactional )
		};
		/// <summary>
		/// Each value doubles as an index into m_msgGroupingDisplayStrings in the populate and
		/// refresh handlers, so a stored value of 1 shows the second string.
		/// </summary>
		private int[] m_msgGroupingEnums = 
		{
			0,
			1
		};
		/// <summary>
		/// Filled by OracleUIVHelper.PopulateComboBoxItems in InitializeControls.
		/// </summary>
		private Hashtable m_msgGroupingIndexHash;

		// Combobox: SortList
		private Label m_sortListLabel;
		private ComboBox m_sortListComboBox;
		private OracleUIVConComboBox m_sortListComboBoxController;
		/// <summary>
		/// Chosen in the constructor from the database version. Each value indexes
		/// m_sortListDisplayStrings, so leaving a value out hides that entry from the list.
		/// </summary>
		private int [] m_sortListEnums;
		/// <summary>
		/// Holds six entries at positions 0 to 5. The last three join two captions with a comma, so
		/// position 3 reads as the priority caption, a comma and the enqueue time caption.
		/// </summary>
		private string[] m_sortListDisplayStrings= 
		{
			OracleSVCRes.GetString( OracleRESStr.CaptionPriority ),
			OracleSVCRes.GetString( OracleRESStr.CaptionEnqueueTime ),
			OracleSVCRes.GetString( OracleRESStr.CaptionCommitTime ),
			OracleSVCRes.GetString( OracleRESStr.CaptionPriority ) + ", " + OracleSVCRes.GetString( OracleRESStr.CaptionEnqueueTime ),
			OracleSVCRes.GetString( OracleRESStr.CaptionEnqueueTime ) + ", " + OracleSVCRes.GetString( OracleRESStr.CaptionPriority ),
			OracleSVCRes.GetString( OracleRESStr.CaptionPriority ) + ", " + OracleSVCRes.GetString( OracleRESStr.CaptionCommitTime )
		};
		private Hashtable m_sortListIndexHash;

		// Combobox: Compatible
		private Label m_compatibleLabel;
		private ComboBox m_compatibleComboBox;
		private OracleUIVConComboBox m_compatibleComboBoxController;
		/// <summary>
		/// Display text for the three compatibility levels, in the same order as m_compatibleEnums.
		/// </summary>
		private string[] m_compatibleDisplayStrings= 
		{
			Utils.GetQTCompatible(Oracle.Management.Omo.QTCompatible.EightZero),
			Utils.GetQTCompatible(Oracle.Management.Omo.QTCompatible.EightOne),
			Utils.GetQTCompatible(Oracle.Management.Omo.QTCompatible.TenZero)
		};
		/// <summary>
		/// These cast enum values are used directly as indices into m_compatibleDisplayStrings, so
		/// they must fall in 0 to 2 to match the three strings.
		/// </summary>
		private int[] m_compatibleEnums = 
		{
			(int)Oracle.Management.Omo.QTCompatible.EightZero,
			(int)Oracle.Management.Omo.QTCompatible.EightOne,
			(int)Oracle.Management.Omo.QTCompatible.TenZero
		};
		private Hashtable m_compatibleIndexHash;

		// Multi-Consumer checkbox
		private CheckBox m_multiConsumerCheckBox;
		private OracleUIVConCheckBox m_multiConsumerCheckBoxController;
		
		// Secure checkbox
		private CheckBox m_secureCheckBox;
		private OracleUIVConCheckBox m_secureCheckBoxController;

		// Comments
		private Label m_commentsLabel;
		private TextBox m_commentsTextBox;
		private OracleUIVConTextBox	m_commentsTextBoxController;
		
		#region Methods
		public OracleUIVQueueTableOptionsPage (OracleUILTabPageBase uil) : base(uil)
		{
			// Each hash is given the length of its display array as its starting capacity.
			m_msgGroupingIndexHash = new Hashtable( m_msgGroupingDisplayStrings.Length );
			m_sortListIndexHash = new Hashtable( m_sortListDisplayStrings.Length );
			m_compatibleIndexHash = new Hashtable( m_compatibleDisplayStrings.Length );

			m_uilQueueTableOptionPage = (OracleUILQueueTableOptionsPage) uil;

			// At version 102 or above all six sort orders are offered. Below it only positions 0,
			// 1, 3 and 4 appear, which drops the two orders that use the commit time caption.
			if ( (int)m_uilQueueTableOptionPage.Doc.ConnCtx.UILConn.DBVersion >= 102 )
			{
				m_sortListEnums = new int[] 
				{
					0, 
					1, 
					2, 
					3, 
					4,
					5
				};
			}
			else
			{
				// Leaves out positions 2 and 5. The list then offers priority, enqueue time,
				// priority then enqueue time, and enqueue time then priority.
				m_sortListEnums = new int[] 
				{
					0, 
					1, 
					3, 
					4
				};
			}
		}


		/// <summary>
		/// Initializes the controls.
		/// </summary>
		public override void InitializeControls()
		{
			// The base page sets up first, before any of this page's controls are created.
			base.InitializeControls ();

			#region Initialize controls

			#region New QueueTable RadioButton
			m_newQueueTableRadioButton				= new RadioButton ();
			m_newQueueTableRadioButton.Name			= "m_newQueueTableRadioButton";
			// Literal captions like this one are overwritten later by
			// InitializeControlsFromResource.
			m_newQueueTableRadioButton.Text			= "&New";
			m_newQueueTableRadioButton.Location		= new System.Drawing.Point (5, 15);
			// New starts checked and the existing-table combo box starts disabled. This matches
			// the rule applied in OnNewQueueTableRadioButton_CheckedChanged.
			m_newQueueTableRadioButton.Checked		= true;
			// Only New gets a CheckedChanged handler. Radio buttons in one group box uncheck each
			// other, so checking Existing also raises this event on New.
			m_newQueueTableRadioButton.CheckedChanged	+=new EventHandler(this.OnNewQueueTableRadioButton_CheckedChanged);
			#endregion

			#region New QueueTable TextBox
			m_newQueueTableTextBox				= new TextBox ();
			m_newQueueTableTextBox.Name			= "m_newQueueTableTextBox";
			m_newQueueTableTextBox.Location		= new System.Drawing.Point (215, 15);
			m_newQueueTableTextBox.Size			= new System.Drawing.Size (250, 20);
			#endregion

			#region Existing QueueTable RadioButton
			m_existingQueueTableRadioButton				= new RadioButton ();
			m_existingQueueTableRadioButton.Name		= "m_existingQueueTableTextBox";
			m_existingQueueTableRadioButton.Text		= "&Existing";
			m_existingQueueTableRadioButton.Location	= new System.Drawing.Point (5, 40);
			m_existingQueueTableRadioButton.Checked		= false;
			#endregion

			#region Existing QueueTable Combobox
			m_existingQueueTableComboBox			= new ComboBox ();
			m_existingQueueTableComboBox.Name		= "m_existingQueueTableComboBox";
			m_existingQueueTableComboBox.Location	= new System.Drawing.Point (215, 40);
			m_existingQueueTableComboBox.Size		= new System.Drawing.Size (250, 20);
			m_existingQueueTableComboBox.Enabled	= false;
			#endregion

			#region QueueTable Groupbox
			m_queueTableTypeGroupBox						= new GroupBox ();
			m_queueTableTypeGroupBox.Size					= new System.Drawing.Size (475, 70);
			m_queueTableTypeGroupBox.Location				= new System.Drawing.Point (5, 5);
			m_queueTableTypeGroupBox.Text					= "Queue Table";
			// These four controls live only in the group box, and the group box is added to the
			// page only in the queue designer.
			m_queueTableTypeGroupBox.Controls.Add			( m_newQueueTableRadioButton );
			m_queueTableTypeGroupBox.Controls.Add			( m_newQueueTableTextBox );
			m_queueTableTypeGroupBox.Controls.Add			( m_existingQueueTableRadioButton );
			m_queueTableTypeGroupBox.Controls.Add			( m_existingQueueTableComboBox );			
			#endregion

			#region MsgGrouping Combobox
			m_msgGroupingLabel					= new Label();
			m_msgGroupingLabel.Name				= "m_msgGroupingLabel";
			m_msgGroupingLabel.Text				= "Message Grouping";
			m_msgGroupingLabel.Location			= new System.Drawing.Point ( 10, 15 );
			m_msgGroupingLabel.AutoSize			= true;

			m_msgGroupingComboBox				= new ComboBox();
			m_msgGroupingComboBox.Name			= "m_msgGroupingComboBox";
			m_msgGroupingComboBox.Location		= new System.Drawing.Point ( 220, 15 );
			m_msgGroupingComboBox.Size			= new System.Drawing.Size (250, 20);
			m_msgGroupingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

			// Fills the list and the index hash from the paired value and display arrays before
			// any item is selected.
			OracleUIVHelper.PopulateComboBoxItems( m_msgGroupingComboBox, 
				m_msgGroupingEnums, m_msgGroupingDisplayStrings, 
				m_msgGroupingIndexHash );

			// Selects the first message-grouping entry as the default until a controller refresh
			// replaces it.
			m_msgGroupingComboBox.SelectedIndex = 0;
			#endregion

			#region SortList Combobox
			m_sortListLabel						= new Label();
			m_sortListLabel.Name				= "m_sortListLabel";
			m_sortListLabel.Text				= "Sort List";
			m_sortListLabel.Location			= new System.Drawing.Point ( 10, 45 );

			m_sortListComboBox					= new ComboBox();
			m_sortListComboBox.Name				= "m_sortListComboBox";
			m_sortListComboBox.Location			= new System.Drawing.Point ( 220, 45 );
			m_sortListComboBox.Size				= new System.Drawing.Size (250, 20);
			m_sortListComboBox.DropDownStyle	= System.Windows.Forms.ComboBoxStyle.DropDownList;

			OracleUIVHelper.PopulateComboBoxItems( m_sortListComboBox, 
				m_sortListEnums, m_sortListDisplayStrings, 
				m_sortListIndexHash );

			// Selects the second sort-list entry by default.
			m_sortListComboBox.SelectedIndex = 1;
			#endregion
			
			#region Compatible Combobox
			m_compatibleLabel						= new Label();
			m_compatibleLabel.Name					= "m_compatibleLabel";
			m_compatibleLabel.Text					= "Compatible";
			m_compatibleLabel.Location				= new System.Drawing.Point ( 10, 75 );
						   
			m_compatibleComboBox					= new ComboBox();
			m_compatibleComboBox.Name				= "m_compatibleComboBox";
			m_compatibleComboBox.Location			= new System.Drawing.Point ( 220, 75 );
			m_compatibleComboBox.Size				= new System.Drawing.Size (250, 20);
			m_compatibleComboBox.DropDownStyle		= System.Windows.Forms.ComboBoxStyle.DropDownList;

			OracleUIVHelper.PopulateComboBoxItems( m_compatibleComboBox, 
				m_compatibleEnums, m_compatibleDisplayStrings, 
				m_compatibleIndexHash );

			// Selects the third of the three compatibility entries by default.
			m_compatibleComboBox.SelectedIndex = 2;
			#endregion

			m_multiConsumerCheckBox				= new CheckBox ();
			m_multiConsumerCheckBox.Name		= "m_multiConsumerCheckBox";
			m_multiConsumerCheckBox.Text		= "Multi-Consumer";
			// enabled and checked by default
			m_multiConsumerCheckBox.Checked		= true;
			m_multiConsumerCheckBox.Location	= new System.Drawing.Point ( 12, 105 );

			m_secureCheckBox				= new CheckBox ();
			m_secureCheckBox.Name			= "m_secureCheckBox";
			m_secureCheckBox.Text			= "Secure";
			// enabled and checked by default
			m_secureCheckBox.Checked		= true;
			m_secureCheckBox.Location		= new System.Drawing.Point (12, 135);

			#region Comments
			m_commentsLabel						= new Label();
			m_commentsLabel.Name				= "m_commentsLabel";
			m_commentsLabel.Text				= "Comments:";
			m_commentsLabel.Location			= new System.Drawing.Point ( 10, 165 );

			m_commentsTextBox					= new TextBox();
			m_commentsTextBox.Name				= "m_commentsTextBox";
			m_commentsTextBox.Multiline			= true;
			m_commentsTextBox.Location			= new System.Drawing.Point ( 12, 190 );
			m_commentsTextBox.Size				= new System.Drawing.Size ( 460, 40 );
			m_commentsTextBox.ScrollBars		= System.Windows.Forms.ScrollBars.Vertical;
			#endregion

			#region Panel
			// All option controls sit in one panel, so the whole block can be shifted down
			// together when the group box is shown.
			m_queueTableOptionsPanel						= new Panel ();
			m_queueTableOptionsPanel.Name					= "m_topPanel";
			m_queueTableOptionsPanel.Location				= new System.Drawing.Point ( 0, 0 );
			m_queueTableOptionsPanel.Size					= new System.Drawing.Size ( 480, 240 );
			m_queueTableOptionsPanel.Controls.Add			( m_msgGroupingLabel );
			m_queueTableOptionsPanel.Controls.Add			( m_msgGroupingComboBox );			
			m_queueTableOptionsPanel.Controls.Add			( m_sortListLabel );
			m_queueTableOptionsPanel.Controls.Add			( m_sortListComboBox );
			m_queueTableOptionsPanel.Controls.Add			( m_compatibleLabel );
			m_queueTableOptionsPanel.Controls.Add			( m_compatibleComboBox );
			m_queueTableOptionsPanel.Controls.Add			( m_multiConsumerCheckBox );
			m_queueTableOptionsPanel.Controls.Add			( m_secureCheckBox );
			m_queueTableOptionsPanel.Controls.Add			( m_commentsLabel );
			m_queueTableOptionsPanel.Controls.Add			( m_commentsTextBox );
			#endregion

			#region Tabpage
			Name		= "OracleUIVQueueTableOptionsTabPage";
			Size		= new System.Drawing.Size (645, 495);
			Text		= "Options";
			// The queue designer gets the New/Existing group box and a different tab caption;
			// other hosts see only the options panel.
			if ( TabControl.UIV is OracleUIVQueueDesigner )
			{
				Text = "Queue Table";
				Controls.Add		( m_queueTableTypeGroupBox );
				// Moves the panel down to 70 - 5 = 65 pixels, so its first label, at 15 inside the
				// panel, lands at 80. That is just below the group box, which spans 5 to 75.
				m_queueTableOptionsPanel.Location = new System.Drawing.Point ( 0,
					m_queueTableTypeGroupBox.Size.Height - 5 );
			}
			Controls.Add( m_queueTableOptionsPanel );
			#endregion

			#endregion // control initialization			

			// Resource text is applied after layout, and controllers are created last because they
			// wrap controls that must already exist.
			InitializeControlsFromResource();
			InitializeControllers();
		}


		/// <summary>
		/// Initializes the text values of the control from the resource strings.
		/// </summary>
		public override void InitializeControlsFromResource ()
		{
			base.InitializeControlsFromResource ();
			
			// Applies the same designer test as InitializeControls, so the resource caption
			// overrides the literal one in the matching case.
			if ( TabControl.UIV is OracleUIVQueueDesigner )
			{
				Text									= OracleSVCRes.GetString( OracleRESStr.NodeTypeQueueTable );
			}
			else
			{
				Text									= OracleSVCRes.GetString( OracleRESStr.CaptionOptions );
			}
			// The group box caption is set even when the group box is not placed on the page.
			m_queueTableTypeGroupBox.Text					= OracleSVCRes.GetString( OracleRESStr.NodeTypeQueueTable );
			m_newQueueTableRadioButton.Text					= OracleSVCRes.GetString( OracleRESStr.CaptionNew );
			m_existingQueueTableRadioButton.Text			= OracleSVCRes.GetString( OracleRESStr.CaptionExisting );
			m_msgGroupingLabel.Text							= OracleSVCRes.GetString( OracleRESStr.LblCaptionMessageGrouping );
			m_sortListLabel.Text							= OracleSVCRes.GetString( OracleRESStr.LblCaptionSortList );
			m_compatibleLabel.Text							= OracleSVCRes.GetString( OracleRESStr.LblCaptionCompatible );
			m_multiConsumerCheckBox.Text					= OracleSVCRes.GetString( OracleRESStr.LblCaptionMultiConsumer );
			m_secureCheckBox.Text							= OracleSVCRes.GetString( OracleRESStr.LblCaptionSecure );
			m_commentsLabel.Text							= OracleSVCRes.GetString( OracleRESStr.LblCaptionComments );			
		}


		private void InitializeControllers()
		{
			// A fresh list is built on each call. Dispose and RefreshAll rely on it holding
			// exactly the controllers made below.
			m_genControllers = new ArrayList();

			#region New/Existing QueueTable Controllers
			if ( TabControl.UIV is OracleUIVQueueDesigner )
			{
				// Each controller binds its control to the column names in the string array; the
				// Refreshing handler then adjusts enabled state on every refresh.
				m_newQueueTableRadioButtonController	= new OracleUIVConRadioButton( m_newQueueTableRadioButton, new string[]{"IsNewQTable"}); 
				m_newQueueTableRadioButtonController.Refreshing += new OracleUIVConRefreshEventHandler( OnNewQueueTableRadioButtonRefreshing );
				m_genControllers.Add( m_newQueueTableRadioButtonController );

				m_newQueueTableTextBoxController		= new OracleUIVConTextBox( m_newQueueTableTextBox, new string[]{"NewQTableName"} ); 
				m_newQueueTableTextBoxController.Refreshing += new OracleUIVConRefreshEventHandler( OnNewQueueTableNameRefreshing );
				m_newQueueTableTextBoxController.Committing += new OracleUIVConCommitEventHandler( OnNewQueueTableNameCommitting );
				m_genControllers.Add( m_newQueueTableTextBoxController );

				m_existingQueueTableRadioButtonController= new OracleUIVConRadioButton( m_existingQueueTableRadioButton, new string[]{"IsExistingQTable"}); 
				m_existingQueueTableRadioButtonController.Refreshing += new OracleUIVConRefreshEventHandler( OnExistingQueueTableRadioButtonRefreshing );
				m_genControllers.Add( m_existingQueueTableRadioButtonController );

				m_existingQueueTableComboBoxController	= new OracleUIVConComboBox( m_existingQueueTableComboBox, new string[]{"ExistingQTableName"} );
				//For EDITABLE combobox it sorts the suggestion list. In this case I don't want to sort if it's a metadata order list
				m_existingQueueTableComboBoxController.Options = OracleUIVConOptions.None|OracleUIVConOptions.CbSortItems|OracleUIVConOptions.None;
				m_existingQueueTableComboBoxController.Populating += new OracleUIVConComboBoxPopulatingEventHandler( OnExistingQueueTableNamePopulating );
				m_existingQueueTableComboBoxController.Refreshing += new OracleUIVConRefreshEventHandler( OnExistingQueueTableNameRefreshing );
				m_existingQueueTableComboBoxController.Committing += new OracleUIVConCommitEventHandler( OnExistingQueueTableNameCommitting );
				m_genControllers.Add( m_existingQueueTableComboBoxController );
			}
			#endregion 

			#region Comments Controllers
			// The comments controller gets only a Refreshing handler; no Committing handler
			// reshapes its value.
			m_commentsTextBoxController = new OracleUIVConTextBox( m_commentsTextBox, new string[]{"Comments"}); 
			m_commentsTextBoxController.Refreshing += new OracleUIVConRefreshEventHandler( OnCommentsRefreshing );
			m_genControllers.Add( m_commentsTextBoxController );
			#endregion

			#region MsgGrouping Controller
			m_msgGroupingComboBoxController	= new OracleUIVConComboBox( m_msgGroupingComboBox, new string[]{"MsgGrouping"} );
			m_msgGroupingComboBoxController.Populating += new OracleUIVConComboBoxPopulatingEventHandler( OnMsgGroupingPopulating );
			m_msgGroupingComboBoxController.Refreshing += new OracleUIVConRefreshEventHandler( OnMsgGroupingRefreshing );
			m_genControllers.Add( m_msgGroupingComboBoxController );
			#endregion

			#region SortList Controllers
			m_sortListComboBoxController			= new OracleUIVConComboBox( m_sortListComboBox, new string[]{"SortList"} );
			m_sortListComboBoxController.Populating += new OracleUIVConComboBoxPopulatingEventHandler( OnSortListPopulating );
			m_sortListComboBoxController.Refreshing += new OracleUIVConRefreshEventHandler( OnSortListRefreshing );
			m_genControllers.Add( m_sortListComboBoxController );
			#endregion
			
			#region Compatible Controllers
			m_compatibleComboBoxController			= new OracleUIVConComboBox( m_compatibleComboBox, new string[]{"Compatible"} );
			m_compatibleComboBoxController.Populating += new OracleUIVConComboBoxPopulatingEventHandler( OnCompatiblePopulating );
			m_compatibleComboBoxController.Refreshing += new OracleUIVConRefreshEventHandler( OnCompatibleRefreshing );
			m_compatibleComboBoxController.Committing += new OracleUIVConCommitEventHandler( OnCompatibleCommitting );
			m_genControllers.Add( m_compatibleComboBoxController );
			#endregion
			
			#region Multi-Consumer CheckBox Controller
			m_multiConsumerCheckBoxController		= new OracleUIVConCheckBox( m_multiConsumerCheckBox, new string[]{"MultiConsumer"} );
			m_multiConsumerCheckBoxController.Options	= OracleUIVConOptions.None;
			m_multiConsumerCheckBoxController.Refreshing += new OracleUIVConRefreshEventHandler( OnMultiConsumerRefresh );
			m_genControllers.Add( m_multiConsumerCheckBoxController );
			#endregion

			#region Secure CheckBox Controller
			m_secureCheckBoxController				= new OracleUIVConCheckBox( m_secureCheckBox, new string[]{"Secure"} );
			m_secureCheckBoxController.Options		= OracleUIVConOptions.None;
			m_secureCheckBoxController.Refreshing	+= new OracleUIVConRefreshEventHandler( OnSecureRefresh );
			// Ties the secure controller to the compatible controller. OnSecureRefresh disables
			// secure based on the Compatible column.
			m_secureCheckBoxController.DependsOn	(  m_compatibleComboBoxController);
			m_genControllers.Add( m_secureCheckBoxController );
			#endregion
		}


		/// <summary>
		/// Handler for the CheckedChanged event for the new QueueTable RadioButton. 
		/// So that the panel can be disabled when new QueueTable Radio button is not checked.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event Argument</param>
		private void OnNewQueueTableRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// The cast assumes the document is a queue designer, and Rows[0] assumes the General
			// table holds at least one row.
			OracleUILQueueDesigner uilQueueTableDesigner = (OracleUILQueueDesigner)m_uilQueueTableOptionPage.Doc;
			DataRow dr = uilQueueTableDesigner.DataSet.Tables[ "General" ].Rows[0];

			//If we are editing the definition, do not change the panel
			if ( (bool)(dr[ "Create" ]) )
			{
				// Exactly one of the name text box and the existing-table combo box is enabled,
				// following which radio button is checked.
				m_newQueueTableTextBox.Enabled = m_newQueueTableRadioButton.Checked;
				m_existingQueueTableComboBox.Enabled = ! m_newQueueTableRadioButton.Checked; 

				if ( m_newQueueTableRadioButton.Checked )
				{
					// Passes the current name to the designer, so its queue table details follow
					// the newly chosen mode.
					uilQueueTableDesigner.UpdateQueueTableDetails( true, m_newQueueTableTextBox.Text );
				}
				else
				{
					uilQueueTableDesigner.UpdateQueueTableDetails( false, m_existingQueueTableComboBox.Text );
				}
			}
		}


		private void OnNewQueueTableRadioButtonRefreshing ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			// Applies the shared edit-mode rule, then the helper check on the Create column
			// against false.
			DisableControlIf ( sender, args, true ); 
			OracleUIVHelper.DisableIfEqual( sender, args, "Create", false );
		}


		private void OnNewQueueTableNameRefreshing ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			// The as-cast gives a text-box view of the arguments so the display text can be set at
			// the end.
			OracleUIVConTextBoxRefreshEventArgs txtArgs = args as OracleUIVConTextBoxRefreshEventArgs;

			DisableControlIf ( sender, args, true ); 
			OracleUIVHelper.DisableIfEqual( sender, args, "IsNewQTable", false );

			// A null value leaves the text box as it is.
			if ( args.Value == null )
			{
				return;
			}

			string queueTableNameInTable	= (string)args.Value[0];
			string queueTableName			= string.Empty;
			// An empty stored name is shown as empty text and is never passed to FormatIdentifier.
			if ( queueTableNameInTable != string.Empty )
			{
				queueTableName				= OracleUIVHelper.FormatIdentifier(
					queueTableNameInTable );
			}

			txtArgs.Text					= queueTableName;
		}

		
		private void OnNewQueueTableNameCommitting ( object sender, 
			OracleUIVConCommitEventArgs args )
		{
			// While Existing is selected the new-name text is not checked, and the method returns
			// without touching CommitOk.
			if ( !m_newQueueTableRadioButton.Checked )
			{
				return;
			}
			
			// The invalid-queue-table-name message is passed along, so NewQueueTableNameCommitting
			// shows it if parsing fails.
			NewQueueTableNameCommitting(sender, args, OracleSVCRes.GetString(OracleRESStr.MsgInvalidQueueTableName));
		}

		private void NewQueueTableNameCommitting ( object sender, 
			OracleUIVConCommitEventArgs args, string errorMessage)
		{
			// The sender is the controller, and the text of its control is the value being
			// committed.
			OracleUIVController controller = (OracleUIVController)sender;

			Control txtCtl = controller.Control;
			string newQueueTableName = txtCtl.Text;
			// Trimming means a name of only spaces becomes empty, skips parsing, and fails below.
			newQueueTableName = newQueueTableName.Trim();

			string ownerQname = null;
			if ( newQueueTableName != string.Empty )
			{
				try
				{
					// Any exception from parsing is swallowed, so a failed attempt simply leaves
					// ownerQname null.
					OracleUIVHelper.ParseIdentifier( newQueueTableName, out ownerQname );
				}
				catch(Exception)
				{
				//Don't care as it doesn't need to be a \"user defined\" identifier
				}

				if ( ownerQname == null )
				{
					try
					{
						// A second attempt wraps the name in double quotes, so the input abc is
						// tried again as "abc".
						OracleUIVHelper.ParseIdentifier( string.Format("\"{0}\"",newQueueTableName), out ownerQname );
					}
					catch(Exception)
					{
					//Don't care as it doesn't need to be a \"user defined\" identifier
					}
				}
			}
			
			// An empty name, or one that both attempts reject, shows an error dialog with the raw
			// text and sets CommitOk to false, leaving args.Value untouched.
			if ( ownerQname == null )
			{
				ShowErrorDialog( errorMessage, controller.Control.Text );
				args.CommitOk = false;
				return;
			}

			// The parsed form replaces the value that gets committed.
			args.Value[0] = ownerQname;
		}

		
		private void OnExistingQueueTableRadioButtonRefreshing ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			// Uses the same enable rule as the New radio button.
			DisableControlIf ( sender, args, true ); 
			OracleUIVHelper.DisableIfEqual( sender, args, "Create", false );
		}


		private void OnExistingQueueTableNameRefreshing ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			OracleUIVConComboBoxRefreshEventArgs cmbArgs = 
				(OracleUIVConComboBoxRefreshEventArgs)args;

			DisableControlIf ( sender, args, true ); 
			OracleUIVHelper.DisableIfEqual( sender, args, "IsExistingQTable", false );

			// Only when no list item is selected is the text rebuilt from the stored value. A
			// blank or whitespace value gives empty text, and anything else goes through
			// FormatIdentifier.
			if ( cmbArgs.SelectedIndex < 0 )
			{
				if ( ( ((string)args.Value[0])).Trim().Length != 0 )
				{
                    cmbArgs.Text = OracleUIVHelper.FormatIdentifier(args.Value[0].ToString());
				}
				else
				{
					cmbArgs.Text = string.Empty;
				}
			}
		}

		
		private void OnExistingQueueTableNamePopulating ( object sender, 
			OracleUIVConComboBoxPopulatingEventArgs args )
		{
			// Skips the database query while New is selected, because the list is only used for
			// Existing.
			if ( m_newQueueTableRadioButton.Checked )
			{
				return;
			}

			// The schema whose queue tables are listed comes from the first row of the General
			// table.
			DataRow dr = m_uilQueueTableOptionPage.DataSet.Tables[ "General" ].Rows[0];

			Cursor cursor = Cursor.Current;
			// Shows a wait cursor during the lookup and puts the previous cursor back at the end.
			Cursor.Current = Cursors.WaitCursor;

			OracleUIVConComboBox con = args.OracleUIVConComboBox;
			con.ClearItems();
            // The autocomplete list is cleared as well, so names from an earlier fill do not
            // linger.
            con.AutoCompleteImpl.Items.Clear();

			OracleUILHelper.PopulateQueueTablesInCombo( con, 
				m_uilQueueTableOptionPage.Doc.ConnCtx, (string)dr[ "Schema" ] );

			Cursor.Current = cursor;
		}


		private void OnExistingQueueTableNameCommitting ( object sender, 
			OracleUIVConCommitEventArgs args )
		{
			OracleUIVController controller = (OracleUIVController)sender;

			Control txtCtl = controller.Control;
			string queueTableName = txtCtl.Text;
			queueTableName = queueTableName.Trim();

			string ownerQname = null;
			// Uses the same two-step parse as NewQueueTableNameCommitting: the name as typed
			// first, then wrapped in double quotes.
			if ( queueTableName != string.Empty )
			{
                try
                {
                    OracleUIVHelper.ParseIdentifier( queueTableName, out ownerQname );
                }
                catch(Exception)
                {
                    //Don't care as it doesn't need to be a \"user defined\" identifier
                }

				if ( ownerQname == null )
				{
				    try
                    {
					    OracleUIVHelper.ParseIdentifier( string.Format("\"{0}\"",queueTableName), out ownerQname );
                    }
                    catch(Exception)
                    {
                    //Don't care as it doesn't need to be a \"user defined\" identifier
                    }
				}
			}
			
			// Unlike the new-name path, a failed parse does not block the commit; an empty string
			// is committed instead.
			if ( ownerQname == null )
			{
				ownerQname	= string.Empty;
			}

			args.Value[0]	= ownerQname;
			// CommitOk is always true here, and the designer is told the existing-table mode with
			// the parsed name or an empty string.
			args.CommitOk	= true;

			((OracleUILQueueDesigner)m_uilQueueTableOptionPage.Doc).UpdateQueueTableDetails
				( false, ownerQname );
		}
		
		
		private void OnMsgGroupingPopulating ( object sender, 
			OracleUIVConComboBoxPopulatingEventArgs args )
		{
			OracleUIVConComboBox con = args.OracleUIVConComboBox;
			con.ClearItems();

			Cursor cursor = Cursor.Current;
			foreach ( int val in m_msgGroupingEnums )
			{
				// Each value serves as the item value, the sort key and the index into the display
				// strings.
				con.AddSortedItem ( (object)val, m_msgGroupingDisplayStrings[val], val );
			}

			Cursor.Current = cursor;
		}


		private void OnMsgGroupingRefreshing ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			OracleUIVConComboBoxRefreshEventArgs cmbArgs = 
				(OracleUIVConComboBoxRefreshEventArgs)args;

			// The shared edit rule runs first; the Existing check below can only switch the
			// control off further.
			DisableControlIf( sender, args, true );

			if ( m_existingQueueTableRadioButton.Checked )
			{
				args.Enabled			= false;
			}

			// With nothing selected, the stored value picks the display string, so a value of 1
			// shows the transactional caption.
			if ( cmbArgs.SelectedIndex < 0 )
			{
				cmbArgs.Text			= m_msgGroupingDisplayStrings[(int)args.Value[0]];
			}
		}


		private void OnSortListPopulating ( object sender, 
			OracleUIVConComboBoxPopulatingEventArgs args )
		{
			OracleUIVConComboBox con = args.OracleUIVConComboBox;
			con.ClearItems();

			Cursor cursor = Cursor.Current;
			foreach ( int val in m_sortListEnums )
			{
				// Only values in m_sortListEnums are added, so before version 102 the items are 0,
				// 1, 3 and 4.
				con.AddSortedItem ( (object)val, m_sortListDisplayStrings[val], val );
			}

			Cursor.Current = cursor;
		}


		private void OnSortListRefreshing ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			OracleUIVConComboBoxRefreshEventArgs cmbArgs = 
				(OracleUIVConComboBoxRefreshEventArgs)args;

			DisableControlIf( sender, args, true );

			if ( m_existingQueueTableRadioButton.Checked )
			{
				args.Enabled			= false;
			}

			if ( cmbArgs.SelectedIndex < 0 )
			{
				// The stored value indexes all six strings, not m_sortListEnums, so a stored 2
				// still shows the commit time caption.
				cmbArgs.Text			= m_sortListDisplayStrings[(int)args.Value[0]];
			}
		}

		
		private void OnCompatiblePopulating ( object sender, 
			OracleUIVConComboBoxPopulatingEventArgs args )
		{
			OracleUIVConComboBox con = args.OracleUIVConComboBox;
			con.ClearItems();

			Cursor cursor = Cursor.Current;
			foreach ( int val in m_compatibleEnums )
			{
				// The cast compatibility values pick their display strings, so the items come out
				// in enum order.
				con.AddSortedItem ( (object)val, m_compatibleDisplayStrings[val], val );
			}

			Cursor.Current = cursor;
		}


		private void OnCompatibleRefreshing ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			OracleUIVConComboBoxRefreshEventArgs cmbArgs = 
				(OracleUIVConComboBoxRefreshEventArgs)args;

			DisableControlIf( sender, args, true );

			if ( m_existingQueueTableRadioButton.Checked )
			{
				args.Enabled			= false;
			}

			if ( cmbArgs.SelectedIndex < 0 )
			{
				cmbArgs.Text			= m_compatibleDisplayStrings[(int)args.Value[0]];
			}
		}
		

		private void OnCompatibleCommitting ( object sender, 
			OracleUIVConCommitEventArgs args )
		{
			OracleUIVConComboBoxCommitEventArgs cmbArgs = 
				(OracleUIVConComboBoxCommitEventArgs)args;

			// Choosing the first compatibility entry unchecks secure; OnSecureRefresh separately
			// disables secure when Compatible is EightZero.
			if ( cmbArgs.SelectedIndex == 0 )
			{
				m_secureCheckBox.Checked	= false;
			}
		}


		private void OnMultiConsumerRefresh ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			OracleUIVConCheckBoxRefreshEventArgs chkArgs = 
				(OracleUIVConCheckBoxRefreshEventArgs)args;

			// Uses the shared edit rule; choosing Existing then also disables multi-consumer.
			DisableControlIf( sender, args, true );

			if ( m_existingQueueTableRadioButton.Checked )
			{
				args.Enabled			= false;
			}
		}


		private void OnSecureRefresh ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			OracleUIVConCheckBoxRefreshEventArgs chkArgs = 
				(OracleUIVConCheckBoxRefreshEventArgs)args;

			DisableControlIf( sender, args, true );

			// Compatible is read from the data row rather than the combo box, so the enabled state
			// follows the row's value.
			QTCompatible compatible = (QTCompatible) args.Row[ "Compatible" ];
			if ( compatible == QTCompatible.EightZero )
			{
				args.Enabled			= false;
			}

			if ( m_existingQueueTableRadioButton.Checked )
			{
				args.Enabled			= false;
			}
		}


		private void OnCommentsRefreshing ( object sender, 
			OracleUIVConRefreshEventArgs args )
		{
			OracleUIVController controller = (OracleUIVController)sender;
			// Passes false, so outside the queue designer comments stay editable for an existing
			// table; in the designer the flag plays no part.
			DisableControlIf ( sender, args, false ); 

			if ( m_existingQueueTableRadioButton.Checked )
			{
				args.Enabled			= false;
			}

			if ( args.Value == null )
			{
				return;
			}

			OracleUIVConTextBoxRefreshEventArgs txtArgs = args 
				as OracleUIVConTextBoxRefreshEventArgs;

			// Writes straight to the text box rather than setting text through txtArgs.
			m_commentsTextBox.Text = txtArgs.Value[0].ToString();
		}

		
		protected override void Dispose( bool disposing )
		{
			// A second Dispose call returns at once.
			if( IsDisposed )
				return;

			if( disposing )
			{
				if ( m_newQueueTableRadioButton != null )
				{
					// Detaches the handler before the radio button reference is dropped.
					m_newQueueTableRadioButton.CheckedChanged	-=new EventHandler(this.OnNewQueueTableRadioButton_CheckedChanged);
				}

				if ( m_genControllers != null )
				{
					// Each controller is disposed before the list and the fields are cleared.
					foreach ( OracleUIVController controller in m_genControllers )
					{
						if ( controller != null )
						{
							controller.Dispose();
						}
					}
				}

				// Drops the references to the document, controls and controllers so the page no
				// longer holds them.
				m_uilQueueTableOptionPage							= null;
				m_queueTableTypeGroupBox							= null;
				m_newQueueTableRadioButton							= null;
				m_existingQueueTableRadioButton						= null;
				m_newQueueTableTextBox								= null;
				m_existingQueueTableComboBox						= null;
				m_msgGroupingLabel									= null;
				m_msgGroupingComboBox								= null;
				m_sortListLabel										= null;
				m_sortListComboBox									= null;
				m_compatibleLabel									= null;
				m_compatibleComboBox								= null;
				m_multiConsumerCheckBox								= null;
				m_secureCheckBox									= null;
				m_commentsLabel										= null;
				m_commentsTextBox									= null;
				m_queueTableOptionsPanel							= null;
				m_uilQueueTableOptionPage							= null;
				m_newQueueTableRadioButtonController				= null;
				m_existingQueueTableRadioButtonController			= null;
				m_newQueueTableTextBoxController					= null;
				m_existingQueueTableComboBoxController				= null;
				m_msgGroupingComboBoxController						= null;
				m_sortListComboBoxController						= null;
				m_compatibleComboBoxController						= null;
				m_multiConsumerCheckBoxController					= null;
				m_secureCheckBoxController							= null;
				m_commentsTextBoxController							= null;
				m_genControllers										= null;
			}

			base.Dispose( disposing );
		}


		/// <summary>
		/// Refresh controls with info from the datatable
		/// </summary>
		public override void Refresh ()
		{
			// Controllers take their values from the data first, then the base refresh runs.
			RefreshAll();
			
			base.Refresh();
		}


		private void RefreshAll ()
		{
			// First put the values from the datatable to the controls
			DataTable qTable = m_uilQueueTableOptionPage.DataSet.Tables[ "QTable" ];
			DataRow dr;
			// An empty QTable gives every controller a null row.
			if ( qTable.Rows.Count == 0 )
			{
				dr = null;
			}
			else
			{
				dr = qTable.Rows[0];
			}

			// Every controller receives the row in a first pass, so when any controller refreshes,
			// all of them already point at the same row.
			foreach ( OracleUIVController c in m_genControllers )
			{
				c.Row						= dr;
			}
			
			foreach ( OracleUIVController c in m_genControllers )
			{
				c.Refresh();
			}
		}

		/// <summary>
		/// In the queue designer while editing (Create false), the control is disabled unless New
		/// is checked. Outside the designer while editing, it is disabled only when disable is
		/// true. While creating, Enabled is left alone. For example, in the designer with Create
		/// false and Existing checked, the control is disabled whatever disable says.
		/// </summary>
		private void DisableControlIf ( object sender, OracleUIVConRefreshEventArgs args, bool disable )
		{
			// Both Create and IsQueueDesigner are read from the row as booleans.
			bool create = (bool)args.Row[ "Create" ];
			bool isQueueDesigner = (bool)args.Row["IsQueueDesigner"];

			if (isQueueDesigner)
			{
				if (!create)
				{
					if (!m_newQueueTableRadioButton.Checked)
					{
						args.Enabled = false;
					}
				}
			}
			else if (!create)
			{
				if (disable)
				{
					args.Enabled = false;
				}
			}
		}

		#endregion
	}
}
