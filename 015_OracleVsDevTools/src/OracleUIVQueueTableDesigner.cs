/*
 * Builds the design view for a queue table: a schema list, a name box, a choice between a simple
 * and a complex payload type, and a tab control holding the logic designer's tab pages except the
 * storage page. Each input is wrapped in a controller bound to named columns of the first row of
 * the General table. Controller events fill lists, format stored values for display and turn typed
 * text back into stored values. Refreshes and saves of the document data unhook the hooked
 * controllers until the outermost operation ends, then rebind and refresh them. Closing the view
 * and querying a save both commit pending edits first, and a failed commit cancels the save or
 * aborts the close with an exception.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	public class OracleUIVQueueTableDesigner : OracleUIVDesDocViewBase
	{
		/// <summary>
		/// Logic-side designer given to the constructor; it supplies the General table, the
		/// connection context used for document ids and the list of complex payload types.
		/// </summary>
		private OracleUILQueueTableDesigner m_uilQueueTableDesigner;

		/// <summary>
		/// Every control in the view, this one included, gathered in the constructor; it is read
		/// only to find controllers and is cleared on dispose.
		/// </summary>
		private System.Collections.ArrayList m_allControls;
		/// <summary>
		/// Controllers found in the Tag of the collected controls; these are the ones committed by
		/// CommitCurrentEdit, unhooked and rehooked around refreshes and saves, and disposed.
		/// </summary>
		private System.Collections.ArrayList m_allControllers;
		/// <summary>
		/// Controllers unhooked by the outermost SuspendBindings call; ResumeBindings rehooks only
		/// these, so a controller that was already unhooked stays unhooked.
		/// </summary>
		private System.Collections.ArrayList m_suspendedControllers;
        /// <summary>
        /// Nesting depth of SuspendBindings; binding work happens only when it goes from 0 to 1 and
        /// from 1 back to 0.
        /// </summary>
        private int m_suspendBindings;

		/// <summary>
		/// Controllers created in InitializeControllers; RefreshAll hands only these the General
		/// row and refreshes them.
		/// </summary>
		private System.Collections.ArrayList m_genControllers;

        private Panel m_topPanel;
        private Label m_schemaNameLabel;
		private ComboBox m_schemaNameComboBox;
		private OracleUIVConComboBox m_schemaNameController;
        private Label m_queueTableNameLabel;
		private TextBox m_queueTableNameTextBox;
		private OracleUIVConTextBox m_queueTableNameController;
		private GroupBox m_payloadTypeGroupBox;
		private RadioButton m_simplePayloadTypeRadioButton;
		private OracleUIVConRadioButton m_simplePayloadTypeConRadioButton;
		private ComboBox m_simplePayloadTypeComboBox;
		private OracleUIVConComboBox m_simplePayloadTypeConComboBox;
		private RadioButton m_complexPayloadTypeRadioButton;
		private OracleUIVConRadioButton m_complexPayloadTypeConRadioButton;
		private ComboBox m_complexPayloadTypeComboBox;
		private OracleUIVConComboBox m_complexPayloadTypeConComboBox;

		private Panel m_bottomPanel;
		private OracleUIVTabControlBase m_mainTabControl;
		private OracleUIVController m_mainTabController;

		/// <summary>
		/// Filled by PopulateComboBoxItems along with the simple payload items; its initial
		/// capacity is the number of display strings.
		/// </summary>
		private System.Collections.Hashtable m_simplePayloadTypeIndexHash;
		private System.Windows.Forms.ToolTip m_toolTip;
		/// <summary>
		/// Above zero while CommitCurrentEdit runs, which makes OnMainTabRefreshing skip refreshing
		/// the selected tab.
		/// </summary>
		private int noRefreshWhileCommiting;

		public OracleUIVQueueTableDesigner()
			: this(null)
		{
		}

		private string[] m_simplePayloadTypeDisplayStrings = { "XML", "Raw", "Variant" };
		/// <summary>
		/// Only XML and RAW are offered. Their integer values are used directly as indexes into the
		/// display strings when populating and refreshing, so the display order has to follow the
		/// enum values. "Variant" is shown only when a loaded value needs it.
		/// </summary>
		private int[] m_simplePayloadTypesEnums = { 
													  (int) QueuePayloadType.XML,
													  (int) QueuePayloadType.RAW
												  };

		/// <summary>
		/// Order matters: InitializeControllers creates m_genControllers, which RefreshAll walks.
		/// The control walk that collects controllers runs after both, once the controls and their
		/// controllers exist.
		/// </summary>
		public OracleUIVQueueTableDesigner(OracleUILQueueTableDesigner uil)
			: base(uil)
		{
			m_uilQueueTableDesigner = uil;

			m_simplePayloadTypeIndexHash = new System.Collections.Hashtable(m_simplePayloadTypeDisplayStrings.Length);

			this.SuspendLayout();
			InitializeComponent();
			InitializeControllers();
			RefreshAll();

			m_toolTip = new System.Windows.Forms.ToolTip();
			m_toolTip.AutoPopDelay = 5000;
			m_toolTip.InitialDelay = 1000;
			m_toolTip.ReshowDelay = 500;

			m_allControls = new System.Collections.ArrayList();
			// Depth-first walk: each popped control is recorded before its children are pushed, so
			// the list ends up holding the whole control tree.
			System.Collections.Stack stack = new System.Collections.Stack(new object[] { this });
			while (stack.Count > 0)
			{
				System.Windows.Forms.Control ctl = (System.Windows.Forms.Control)stack.Pop();
				m_allControls.Add(ctl);
				foreach (System.Windows.Forms.Control ctlChild in ctl.Controls)
				{
					stack.Push(ctlChild);
				}
			}

			m_allControllers = new System.Collections.ArrayList();
			foreach (System.Windows.Forms.Control ctl in m_allControls)
			{
				// Controls without an OracleUIVController in their Tag contribute nothing.
				OracleUIVController uivCon = ctl.Tag as OracleUIVController;
				if (uivCon != null)
					m_allControllers.Add(uivCon);
			}
			m_suspendedControllers = new System.Collections.ArrayList();

			// Both handlers are removed again in Dispose; OnActivated also removes itself after
			// its first run.
			this.VSGDocView.Closing += new System.EventHandler(OnClosing);
			this.VSGDocView.Activated += new EventHandler(OnActivated);

			OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
			this.ResumeLayout();
		}

		/// <summary>
		/// Creates and lays out the controls. The logic designer's tab pages are suspended and
		/// resumed together with the panels. Every page except the storage page is added to the
		/// main tab control and has its controls initialized. The literal captions set here are
		/// replaced by InitializeFromResource before layout resumes.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_topPanel = new System.Windows.Forms.Panel();
            this.m_schemaNameLabel = new System.Windows.Forms.Label();
			this.m_schemaNameComboBox = new System.Windows.Forms.ComboBox();
            this.m_queueTableNameLabel = new System.Windows.Forms.Label();
			this.m_queueTableNameTextBox = new System.Windows.Forms.TextBox();
			this.m_payloadTypeGroupBox = new System.Windows.Forms.GroupBox();
			this.m_simplePayloadTypeRadioButton = new System.Windows.Forms.RadioButton();
			this.m_simplePayloadTypeComboBox = new System.Windows.Forms.ComboBox();
			this.m_complexPayloadTypeRadioButton = new System.Windows.Forms.RadioButton();
			this.m_complexPayloadTypeComboBox = new System.Windows.Forms.ComboBox();
			this.m_bottomPanel = new System.Windows.Forms.Panel();
			this.m_mainTabControl = new Oracle.VsDevTools.OracleUIVTabControlBase(this);
			this.m_pContent.SuspendLayout();
			this.m_topPanel.SuspendLayout();
			this.m_payloadTypeGroupBox.SuspendLayout();
			this.m_bottomPanel.SuspendLayout();
			this.m_mainTabControl.SuspendLayout();
			foreach (OracleUILTabPageBase uiltp in ((OracleUILQueueTableDesigner)UILDocData).UILTabPages)
			{
				uiltp.UIVTabPage.SuspendLayout();
			}
			//
			// m_topPanel
			//
			this.m_topPanel.Controls.Add(this.m_schemaNameLabel);
			this.m_topPanel.Controls.Add(this.m_schemaNameComboBox);
			this.m_topPanel.Controls.Add(this.m_queueTableNameLabel);
			this.m_topPanel.Controls.Add(this.m_queueTableNameTextBox);
			this.m_topPanel.Location = new System.Drawing.Point(5, 5);
			this.m_topPanel.Name = "m_topPanel";
			this.m_topPanel.Size = new System.Drawing.Size(500, 70);
			//
			// m_payloadTypeGroupBox
			//
			this.m_payloadTypeGroupBox.Controls.Add(this.m_simplePayloadTypeRadioButton);
			this.m_payloadTypeGroupBox.Controls.Add(this.m_simplePayloadTypeComboBox);
			this.m_payloadTypeGroupBox.Controls.Add(this.m_complexPayloadTypeRadioButton);
			this.m_payloadTypeGroupBox.Controls.Add(this.m_complexPayloadTypeComboBox);
			this.m_payloadTypeGroupBox.Location = new System.Drawing.Point(10, 75);
			this.m_payloadTypeGroupBox.Name = "m_payloadTypeGroupBox";
			this.m_payloadTypeGroupBox.Size = new System.Drawing.Size(495, 85);
			this.m_payloadTypeGroupBox.Text = "Payload Type";
			//
			// m_bottomPanel
			//
			this.m_bottomPanel.Controls.Add(this.m_mainTabControl);
			this.m_bottomPanel.Location = new System.Drawing.Point(5, 175);
			this.m_bottomPanel.Name = "m_bottomPanel";
			this.m_bottomPanel.Size = new System.Drawing.Size(500, 400);
			//
			// m_pContent
			//
			this.m_pContent.Controls.Add(this.m_topPanel);
			this.m_pContent.Controls.Add(this.m_payloadTypeGroupBox);
			this.m_pContent.Controls.Add(this.m_bottomPanel);
			this.m_pContent.Name = "m_pContent";
			this.m_pContent.Size = new System.Drawing.Size(400, 600);
			//
			// m_schemaNameLabel
			//
			this.m_schemaNameLabel.AutoSize = true;
			this.m_schemaNameLabel.Location = new System.Drawing.Point(15, 10);
			this.m_schemaNameLabel.Name = "m_schemaNameLabel";
			this.m_schemaNameLabel.Size = new System.Drawing.Size(79, 17);
			this.m_schemaNameLabel.TabIndex = 1;
			this.m_schemaNameLabel.Text = "&Schema name:";
			this.m_schemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// m_schemaNameComboBox
			//
			this.m_schemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_schemaNameComboBox.Location = new System.Drawing.Point(230, 10);
			this.m_schemaNameComboBox.Name = "m_schemaNameComboBox";
			this.m_schemaNameComboBox.Size = new System.Drawing.Size(250, 20);
			this.m_schemaNameComboBox.TabIndex = 2;
			//
			// m_queueTableNameLabel
			//
			this.m_queueTableNameLabel.AutoSize = true;
            this.m_queueTableNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_queueTableNameLabel.Location = new System.Drawing.Point(15, 40);
			this.m_queueTableNameLabel.Name = "m_queueTableNameLabel";
			this.m_queueTableNameLabel.Size = new System.Drawing.Size(87, 17);
			this.m_queueTableNameLabel.TabIndex = 3;
			this.m_queueTableNameLabel.Text = "Queue Table name:";
			this.m_queueTableNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// m_queueTableNameTextBox
			//
			this.m_queueTableNameTextBox.Location = new System.Drawing.Point(230, 40);
			this.m_queueTableNameTextBox.MaxLength = 30;
			this.m_queueTableNameTextBox.Name = "m_queueTableNameTextBox";
			this.m_queueTableNameTextBox.Text = "";
			this.m_queueTableNameTextBox.Size = new System.Drawing.Size(250, 20);
			this.m_queueTableNameTextBox.TabIndex = 4;
			//
			// m_simplePayloadTypeRadioButton
			//
			this.m_simplePayloadTypeRadioButton.Location = new System.Drawing.Point(12, 20);
			this.m_simplePayloadTypeRadioButton.Name = "m_payloadTypeSimpleRadioButton";
			this.m_simplePayloadTypeRadioButton.TabIndex = 5;
			this.m_simplePayloadTypeRadioButton.Text = "Simple";
			this.m_simplePayloadTypeRadioButton.Checked = true;
			this.m_simplePayloadTypeRadioButton.CheckedChanged += new EventHandler(OnPayloadTypeSimpleRadioButton_CheckedChanged);
			//
			// m_simplePayloadTypeComboBox
			//
			this.m_simplePayloadTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_simplePayloadTypeComboBox.Location = new System.Drawing.Point(224, 20);
			this.m_simplePayloadTypeComboBox.Name = "m_payloadTypeSimpleComboBox";
			this.m_simplePayloadTypeComboBox.Size = new System.Drawing.Size(252, 20);
			this.m_simplePayloadTypeComboBox.TabIndex = 6;
			OracleUIVHelper.PopulateComboBoxItems(m_simplePayloadTypeComboBox, m_simplePayloadTypesEnums, m_simplePayloadTypeDisplayStrings, m_simplePayloadTypeIndexHash);
			m_simplePayloadTypeComboBox.SelectedIndex = 0; // [XML]
			//
			// m_complexPayloadTypeRadioButton
			//
			this.m_complexPayloadTypeRadioButton.Location = new System.Drawing.Point(12, 50);
			this.m_complexPayloadTypeRadioButton.Name = "m_payloadTypeComplexRadioButton";
			this.m_complexPayloadTypeRadioButton.TabIndex = 7;
			this.m_complexPayloadTypeRadioButton.Text = "Complex";
			this.m_complexPayloadTypeRadioButton.Checked = false;
			//
			// m_complexPayloadTypeComboBox
			//
			this.m_complexPayloadTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.m_complexPayloadTypeComboBox.Location = new System.Drawing.Point(224, 50);
			this.m_complexPayloadTypeComboBox.Name = "m_payloadTypeComplexComboBox";
			this.m_complexPayloadTypeComboBox.Size = new System.Drawing.Size(252, 20);
			this.m_complexPayloadTypeComboBox.TabIndex = 8;
			this.m_complexPayloadTypeComboBox.Enabled = false;
			//
			// m_mainTabControl
			//
			this.m_mainTabControl.Location = new System.Drawing.Point(5, 0);
			this.m_mainTabControl.Size = new System.Drawing.Size(495, 330);

			foreach (OracleUILTabPageBase tabPage in ((OracleUILQueueTableDesigner)UILDocData).UILTabPages)
			{
				if (!(tabPage.UIVTabPage is OracleUIVQueueTableStorageTabPage))
				{
					m_mainTabControl.AddPage(tabPage.UIVTabPage);
					tabPage.UIVTabPage.InitializeControls();
				}
			}

			// 
			// OracleUIVQueueTableDesigner
			// 
			this.Name = "OracleUIVQueueTableDesigner";
			this.Size = new System.Drawing.Size(450, 650);
			// 
			// InitializeFromResource
			// 
			InitializeFromResource();

			this.m_pContent.ResumeLayout(false);
			this.m_topPanel.ResumeLayout(false);
			this.m_payloadTypeGroupBox.ResumeLayout(false);
			this.m_bottomPanel.ResumeLayout(false);
			this.m_mainTabControl.ResumeLayout();
			foreach (OracleUILTabPageBase uiltp in ((OracleUILQueueTableDesigner)UILDocData).UILTabPages)
			{
				uiltp.UIVTabPage.ResumeLayout();
			}
		}

		/// <summary>
		/// Replaces the built-in captions with resource strings and sets the view caption.
		/// </summary>
		private void InitializeFromResource()
		{
			m_schemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName2);
			m_queueTableNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionQueueTableName);
			m_payloadTypeGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPayloadType);
			m_simplePayloadTypeRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSimple);
			m_complexPayloadTypeRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionComplex);
			ViewCaption = OracleSVCRes.GetString(OracleRESStr.CaptionDesign);
		}

		/// <summary>
		/// Binds each control to columns by name: the schema combo to Schema, the name box to Name,
		/// the radio buttons to IsSimple and IsComplex, and the simple combo to PayloadType. The
		/// complex combo is bound to the pair PayloadUDTTypeOwner and PayloadUDTType, which
		/// OnComplexPayloadTypeCommitting fills in that order. The tab controller is marked
		/// DontCommit.
		/// </summary>
		private void InitializeControllers()
		{
			m_genControllers = new System.Collections.ArrayList();

//-- Begin: General

			m_mainTabController = new OracleUIVController(m_mainTabControl);
            // Switching tabs refreshes the newly selected page directly, without going through the
            // controller or the commit counter.
            m_mainTabControl.SelectedIndexChanged += new EventHandler(OnMainTabSelectedIndexChanged);
			m_mainTabController.Options = OracleUIVConOptions.DontCommit;
			m_mainTabController.Refreshing += new OracleUIVConRefreshEventHandler(OnMainTabRefreshing);
			m_genControllers.Add(m_mainTabController);

			m_schemaNameController = new OracleUIVConComboBox(m_schemaNameComboBox, new string[] { "Schema" });
			m_schemaNameController.Options = OracleUIVConOptions.None | OracleUIVConOptions.None |
				OracleUIVConOptions.None | OracleUIVConOptions.None;
			m_schemaNameController.Populating += new OracleUIVConComboBoxPopulatingEventHandler(OnSchemaNamePopulating);
			m_schemaNameController.Refreshing += new OracleUIVConRefreshEventHandler(OnSchemaNameRefreshing);
			m_schemaNameController.Committing += new OracleUIVConCommitEventHandler(OnSchemaNameCommitting);
			m_genControllers.Add(m_schemaNameController);

			m_queueTableNameController = new OracleUIVConTextBox(m_queueTableNameTextBox, new string[] { "Name" });
			m_queueTableNameController.Refreshing += new OracleUIVConRefreshEventHandler(OnQueueTableNameRefreshing);
			m_queueTableNameController.Committing += new OracleUIVConCommitEventHandler(OnQueueTableNameCommitting);
			m_genControllers.Add(m_queueTableNameController);

			m_simplePayloadTypeConRadioButton = new OracleUIVConRadioButton(m_simplePayloadTypeRadioButton, new string[] { "IsSimple" });
			m_simplePayloadTypeConRadioButton.Refreshing += new OracleUIVConRefreshEventHandler(OnSimplePayloadTypeRadioButtonRefreshing);
			m_genControllers.Add(m_simplePayloadTypeConRadioButton);

			m_simplePayloadTypeConComboBox = new OracleUIVConComboBox(m_simplePayloadTypeComboBox, new string[] { "PayloadType" });
			m_simplePayloadTypeConComboBox.Populating += new OracleUIVConComboBoxPopulatingEventHandler(OnSimplePayloadTypePopulating);
            m_simplePayloadTypeConComboBox.Refreshing += new OracleUIVConRefreshEventHandler(OnSimplePayloadTypeRefreshing);
			m_genControllers.Add(m_simplePayloadTypeConComboBox);

			m_complexPayloadTypeConRadioButton = new OracleUIVConRadioButton(m_complexPayloadTypeRadioButton, new string[] { "IsComplex" });
			m_complexPayloadTypeConRadioButton.Refreshing += new OracleUIVConRefreshEventHandler(OnComplexPayloadTypeRadioButtonRefreshing);
			m_genControllers.Add(m_complexPayloadTypeConRadioButton);

			m_complexPayloadTypeConComboBox = new OracleUIVConComboBox(m_complexPayloadTypeComboBox, new string[] { "PayloadUDTTypeOwner", "PayloadUDTType" });
			m_complexPayloadTypeConComboBox.Options = OracleUIVConOptions.None | OracleUIVConOptions.None | OracleUIVConOptions.None | OracleUIVConOptions.None | OracleUIVConOptions.None;
			m_complexPayloadTypeConComboBox.Populating += new OracleUIVConComboBoxPopulatingEventHandler(OnComplexPayloadTypePopulating);
			m_complexPayloadTypeConComboBox.Refreshing += new OracleUIVConRefreshEventHandler(OnComplexPayloadTypeRefreshing);
			m_complexPayloadTypeConComboBox.Committing += new OracleUIVConCommitEventHandler(OnComplexPayloadTypeCommitting);
			m_genControllers.Add(m_complexPayloadTypeConComboBox);

//-- End:	General
		}

		/// <summary>
		/// Focuses the schema list only on the first activation, and only if it is enabled, then
		/// unsubscribes. Any exception is only logged.
		/// </summary>
		private void OnActivated(object sender, EventArgs e)
		{
			try
			{
				if (m_schemaNameComboBox.Enabled)
					m_schemaNameComboBox.Focus();

				this.VSGDocView.Activated -= new System.EventHandler(OnActivated);
			}
			catch (System.Exception ex)
			{
				OracleSVCDbg.WriteLine(ex);
			}

		}
		/// <summary>
		/// If any pending edit fails to commit, the close is refused by throwing a user-cancel
		/// exception instead of returning a flag.
		/// </summary>
		private void OnClosing(object sender, EventArgs e)
		{
			if (!this.CommitCurrentEdit())
			{
				throw new OracleIntEx(OracleIntExType.UserCancel);
			}
		}

		/// <summary>
		/// The tab control is always enabled. While a commit is running, the selected page is not
		/// refreshed. SelectedTab is read before that check, so with no tab selected the refresh
		/// call fails and the error is only logged.
		/// </summary>
		private void OnMainTabRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			args.Enabled = true;
			try
			{
				System.Windows.Forms.TabPage currentTab = m_mainTabControl.SelectedTab;
				if (noRefreshWhileCommiting > 0)
					return;
				currentTab.Refresh();
			}
			catch (System.Exception ex)
			{
				OracleSVCDbg.WriteLine(ex.Message);
			}
		}

		private void OnMainTabSelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				System.Windows.Forms.TabPage currentTab = m_mainTabControl.SelectedTab;
				currentTab.Refresh();
			}
			catch (System.Exception ex)
			{
				OracleSVCDbg.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// The two radio buttons share a group box and uncheck each other, so this one handler
		/// covers both choices. It enables the matching combo and reloads the complex list every
		/// time Complex becomes checked.
		/// </summary>
		private void OnPayloadTypeSimpleRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			m_simplePayloadTypeComboBox.Enabled = m_simplePayloadTypeRadioButton.Checked;
			m_complexPayloadTypeComboBox.Enabled = !m_simplePayloadTypeRadioButton.Checked;
			if (!m_simplePayloadTypeRadioButton.Checked)
			{
				m_complexPayloadTypeConComboBox.PopulateItems();	// Populating complex payload types
			}
		}

		/// <summary>
		/// Runs DisableIfEqual with the Create column and false, the same check used by the schema,
		/// name and both payload combos.
		/// </summary>
		private void OnSimplePayloadTypeRadioButtonRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
		}

		/// <summary>
		/// Clears the list and adds XML and Raw in enum order, each keyed, displayed and valued by
		/// its enum integer.
		/// </summary>
		private void OnSimplePayloadTypePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
		{
			OracleUIVConComboBox con = args.OracleUIVConComboBox;
			con.ClearItems();
			Cursor cur = Cursor.Current;
			foreach (int payloadTypeEnumInt in m_simplePayloadTypesEnums)
			{
				con.AddSortedItem(payloadTypeEnumInt, m_simplePayloadTypeDisplayStrings[payloadTypeEnumInt], payloadTypeEnumInt); // SortedItem populates itemscollection and "autocompletesrc" simultaneously
			}
			Cursor.Current = cur;
		}

		/// <summary>
		/// Only text with no matching item is handled here. For example, a stored VARIANT that is
		/// not in the list gets "Variant" added and shown, and a stored UDT leaves the text empty.
		/// When Complex is checked, the combo is disabled whatever the helper decided.
		/// </summary>
		private void OnSimplePayloadTypeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVConComboBoxRefreshEventArgs edArgs = (OracleUIVConComboBoxRefreshEventArgs)args;
			OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
			if (this.m_complexPayloadTypeRadioButton.Checked) // disable completely
				args.Enabled = false;
			if (edArgs.SelectedIndex != -1)
				return;
			string txt = string.Empty;
			if ((QueuePayloadType)args.Value[0] != QueuePayloadType.UDT)
				txt = m_simplePayloadTypeDisplayStrings[(int)args.Value[0]];
			if ((QueuePayloadType)args.Value[0] == QueuePayloadType.VARIANT && ! edArgs.OracleUIVConComboBox.ItemDisplays.Contains(m_simplePayloadTypeDisplayStrings[2]))
			{
				// this payload type is not in the list, so add it
				edArgs.OracleUIVConComboBox.AddItem(m_simplePayloadTypeDisplayStrings[2]);
			}
			edArgs.Text = txt;
		}

		private void OnComplexPayloadTypeRadioButtonRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
		}

		/// <summary>
		/// Shows a wait cursor while both the items and the autocomplete entries are cleared and
		/// the logic designer refills the list, then restores the previous cursor.
		/// </summary>
		private void OnComplexPayloadTypePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
		{
			Cursor cur = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			OracleUIVConComboBox con = args.OracleUIVConComboBox;
			con.ClearItems();
			con.AutoCompleteImpl.Items.Clear();
			m_uilQueueTableDesigner.PopulatePayloadTypesInCombo(con);
			Cursor.Current = cur;
		}

		/// <summary>
		/// Applies the Create and IsComplex checks. With no selected item and a non-blank type
		/// name, shows owner and type formatted against the connection's default schema; a blank
		/// name leaves the text as it is. In both cases any text selection is cleared and the caret
		/// moves to the start.
		/// </summary>
		private void OnComplexPayloadTypeRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVConComboBoxRefreshEventArgs edArgs = (OracleUIVConComboBoxRefreshEventArgs)args;
			OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
			OracleUIVHelper.DisableIfEqual(sender, args, "IsComplex", false);
			if (edArgs.SelectedIndex != -1) //not to override with database name (column val) - there are more different names with same DB_object name
				return;
			if (((string)args.Value[1]).Trim().Length > 0)
			{
				edArgs.Text = OracleUIVHelper.FormatIdentifier((string)args.Value[0], (string)args.Value[1], (string)null, (string)null, 
					m_uilDocData.ConnCtx.UILConn.DefaultSchemaName);
			}
			edArgs.ComboBox.Select(0, 0);
		}

		/// <summary>
		/// A selected item is left to the controller. Typed text is trimmed and parsed into owner
		/// and type, first as written and then wrapped in double quotes if that fails. A missing
		/// owner becomes the connection's OwnerSchemaName. Blank text, or text that fails both
		/// parses, commits two empty strings. Every path past the selection check sets CommitOk, so
		/// this combo never blocks a commit.
		/// </summary>
		private void OnComplexPayloadTypeCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			OracleUIVConComboBoxCommitEventArgs edArgs = (OracleUIVConComboBoxCommitEventArgs)args;
			if (edArgs.SelectedIndex != -1)
				return;
			string txt = edArgs.Text.Trim();
			object[] valRow = null;
			if (txt != null && txt != string.Empty)
			{
				string defaultSchema = m_uilDocData.ConnCtx.OwnerSchemaName;
				string useSchema;
				string useObid = null;

				useSchema = null;
				try
				{
					OracleUIVHelper.ParseIdentifier(txt, out useSchema, out useObid);
				}
				catch (Exception)
				{
					useObid = null;
					useSchema = null;
				}

				// -- quoted identifier?
				if (useObid == null)
				{
					try
					{
						// The second attempt treats the whole text as one quoted name, so text
						// that is not a valid unquoted identifier can still be read as a type
						// name.
						OracleUIVHelper.ParseIdentifier("\""+txt+"\"", out useSchema, out useObid);
					}
					catch (Exception)
					{
						useObid = null;
						useSchema = null;
					}
				}
				//-- 
				if ((object) useObid != null) // non-empty
				{
					if (useSchema == null)
					{
						useSchema = defaultSchema;
					}

					valRow = new object[] { useSchema, useObid };
				}
			}
			if (valRow == null)
			{
			   valRow = new object[] { string.Empty, string.Empty };
			}
			args.Value = valRow;
			args.CommitOk = true;
		}

		/// <summary>
		/// Applies the Create check, then shows the stored name formatted as an identifier.
		/// </summary>
		private void OnQueueTableNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
			OnIdentifierRefreshing(sender, args);
		}

		/// <summary>
		/// The typed name is checked first, then the document id for this name and the schema in
		/// the General row is looked up among the open designers; this lookup runs even after a
		/// failed check. If another designer for it is open, an error is shown, the commit is
		/// rejected and the previous value is put back.
		/// </summary>
		private void OnQueueTableNameCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			object oldVal = args.Value[0];
			OnIdentifierCommitting(sender, args, "Invalid Queue Table Name");
			string schemaName = (string)m_uilQueueTableDesigner.DataSet.Tables["General"].Rows[0]["Schema"];
			string docId = OracleUILDocDataBase.GetDocId(args.Value[0] as string, schemaName, "QueueTable", m_uilQueueTableDesigner.ConnCtx.UILConn.Id);
			string hwndStr = string.Empty;
			if (OracleUILHelper.IsDesignerOpen(docId, out hwndStr, m_uilQueueTableDesigner))
			{
				this.ShowErrorDialog(hwndStr);
				args.CommitOk = false;
				args.Value[0] = oldVal;
			}
		}

		/// <summary>
		/// Opens the connection and, under a wait cursor, reads the schema names. On failure it
		/// asserts, logs and returns with the list already cleared. Each schema is stored under its
		/// raw name and shown in its formatted form.
		/// </summary>
		private void OnSchemaNamePopulating(object sender, OracleUIVConComboBoxPopulatingEventArgs args)
		{
			OracleUIVConComboBox con = args.OracleUIVConComboBox;
			con.ClearItems();

			Cursor cur = Cursor.Current;
			string[] schemaNames;

			
			try
			{
				m_uilDocData.ConnCtx.UILConn.Open();
                Cursor.Current = Cursors.WaitCursor;
				schemaNames = m_uilDocData.ConnCtx.GetSchemasForDisplay();
			}
			catch (Exception e)
			{
				OracleSVCDbg.Assert(false, "Exception while populating schemas.");
				OracleSVCDbg.WriteLine(e);
				return;
			}
			finally
			{
				Cursor.Current = cur;
			}
			foreach (string schemaName in schemaNames)
			{
				string displayText = OracleUIVHelper.FormatIdentifier(schemaName);
				con.AddSortedItem(schemaName, displayText, schemaName); // SortedItem populates itemscollection and "autocompletesrc" simultaneously
			}
		}

		/// <summary>
		/// Runs only when the stored schema matches no item. If CanAddSchema accepts the stored
		/// name under the connection's case setting, the name is added and selected; otherwise the
		/// first item is selected.
		/// </summary>
		private void OnSchemaNameRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVConComboBoxRefreshEventArgs edArgs = (OracleUIVConComboBoxRefreshEventArgs)args;
			OracleUIVHelper.DisableIfEqual(sender, args, "Create", false);
			if (edArgs.SelectedIndex >= 0)
				return;
			string txt = (string)args.Value[0];
			if (OracleUILHelper.CanAddSchema(m_uilDocData.ConnCtx.UILConn.OmoConn.PreserveCase, txt))
			{
				string displayText = OracleUIVHelper.FormatIdentifier(txt);
				int idx = edArgs.OracleUIVConComboBox.AddSortedItem(txt, displayText, txt);
				edArgs.SelectedIndex = idx;
			}
			else
			{
				edArgs.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Each item value is an object array whose first element is the schema name. Together with
		/// the current Name in the General row, it forms the document id checked against open
		/// designers. On a conflict an error is shown and the commit is rejected, but unlike the
		/// name handler no value is restored.
		/// </summary>
		private void OnSchemaNameCommitting(object sender, OracleUIVConCommitEventArgs args)
		{
			OracleUIVConComboBoxCommitEventArgs edArgs = (OracleUIVConComboBoxCommitEventArgs)args;
			object[] dataValues = (object[])edArgs.OracleUIVConComboBox.ItemValues[edArgs.SelectedIndex];
			string hwndStr = string.Empty;
			string name = (string)m_uilQueueTableDesigner.DataSet.Tables["General"].Rows[0]["Name"];
			string docId = OracleUILDocDataBase.GetDocId(name, (string)dataValues[0], "QueueTable", m_uilDocData.ConnCtx.UILConn.Id);
			if (OracleUILHelper.IsDesignerOpen(docId, out hwndStr, m_uilQueueTableDesigner))
			{
				this.ShowErrorDialog(hwndStr);
				args.CommitOk = false;
			}
		}

		/// <summary>
		/// Resolves the resource text and defers to the string overload.
		/// </summary>
		private void OnIdentifierCommitting(object sender, OracleUIVConCommitEventArgs args, OracleRESStr resStr)
		{
			OnIdentifierCommitting(sender, args, OracleSVCRes.GetString(resStr));
		}

		/// <summary>
		/// A combo with a selected item keeps that item's value. Otherwise the text is trimmed and
		/// parsed, then parsed again wrapped in double quotes, and parse errors are swallowed.
		/// Empty text, or failure of both parses, shows errorMessage with the control's text and
		/// rejects the commit. On success the parsed name replaces the first value.
		/// </summary>
		private void OnIdentifierCommitting(object sender, OracleUIVConCommitEventArgs args, string errorMessage)
		{
			OracleUIVController controller = (OracleUIVController)sender;
			Control ctl = controller.Control;
			if ((ctl is ComboBox) && ((ComboBox)ctl).SelectedIndex != -1)
				return;
			string txt = ctl.Text;
			txt = txt.Trim();
			string identi = null;

            if (txt != string.Empty)
            {
                try
                {
					OracleUIVHelper.ParseIdentifier(txt,  out identi);
                }
                catch (System.Exception)
                { }

                if (identi == null)
                {
                    try
                    {
						OracleUIVHelper.ParseIdentifier("\"" + txt + "\"", out identi);
                    }
                    catch (System.Exception)
                    { }
                }
            }
			if (identi == null)
			{
				this.ShowErrorDialog(errorMessage, controller.Control.Text);
				args.CommitOk = false;
				return;
			}
			args.Value[0] = identi;
		}

		/// <summary>
		/// Does nothing when there is no value or when a combo already has a selected item.
		/// Otherwise it clears any combo selection and shows the first value formatted as an
		/// identifier.
		/// </summary>
		private void OnIdentifierRefreshing(object sender, OracleUIVConRefreshEventArgs args)
		{
			OracleUIVController controller = (OracleUIVController)sender;
			if (args.Value == null)
				return;
			OracleUIVConComboBoxRefreshEventArgs comboArgs = args as OracleUIVConComboBoxRefreshEventArgs;
			OracleUIVConTextBoxRefreshEventArgs textArgs = args as OracleUIVConTextBoxRefreshEventArgs;
			if (comboArgs != null && comboArgs.SelectedIndex >= 0)
				return;
			string identifier = (string)(args.Value[0]);
			string displayText = OracleUIVHelper.FormatIdentifier(identifier);
			if (comboArgs != null)
			{
				comboArgs.SelectedIndex = -1;
				comboArgs.Text = displayText;
			}
			else if (textArgs != null)
			{
				textArgs.Text = displayText;
			}
		}

		/// <summary>
		/// Rebinds and refreshes the general controllers before the base refresh.
		/// </summary>
		public override void Refresh()
		{
			this.RefreshAll();
			base.Refresh();
		}

		/// <summary>
		/// The IsDisposed guard makes a second call return at once. On a managed dispose, the
		/// handlers attached in this class are removed, each non-null collected controller is
		/// disposed and the lists are emptied. The fields are nulled on both paths before the base
		/// dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (this.IsDisposed) return;

			if (disposing)
			{
				if (m_simplePayloadTypeRadioButton != null)
					m_simplePayloadTypeRadioButton.CheckedChanged -= new EventHandler(OnPayloadTypeSimpleRadioButton_CheckedChanged);

				if (this.VSGDocView != null)
				{
					this.VSGDocView.Closing -= new System.EventHandler(OnClosing);
					this.VSGDocView.Activated -= new System.EventHandler(OnActivated);
				}
				if (m_allControllers != null)
				{
					foreach (OracleUIVController con in m_allControllers)
					{
						if (con != null)
							con.Dispose();
					}
				}

				System.Collections.ArrayList list;
				System.Collections.ArrayList[] tmpControllers = { m_allControls, m_allControllers, m_suspendedControllers, m_genControllers };
				
				for (int i=0; i<tmpControllers.Length; i++)
				{
					list = tmpControllers[i];
					if (list != null)
						list.Clear();
				}
			}

			this.m_schemaNameLabel = null;
            this.m_schemaNameComboBox = null;
            this.m_queueTableNameLabel = null;
			this.m_queueTableNameTextBox = null;
            this.m_simplePayloadTypeRadioButton = null;
            this.m_simplePayloadTypeComboBox = null;
            this.m_complexPayloadTypeRadioButton = null;
            this.m_complexPayloadTypeComboBox = null;
			this.m_bottomPanel = null;
			this.m_mainTabControl = null;
			m_genControllers = null;
			m_mainTabController = null;
			m_complexPayloadTypeConComboBox = null;
			m_simplePayloadTypeConComboBox = null;
			m_queueTableNameController = null;
			m_schemaNameController = null;
			m_payloadTypeGroupBox = null;
			m_allControls = null;
			m_allControllers = null;
			m_suspendedControllers = null;
			m_genControllers = null;
			m_uilQueueTableDesigner = null;

			base.Dispose(disposing);
		}

		/// <summary>
		/// Uses the first General row, or null when the table is empty. Every controller receives
		/// the row before any of them refreshes, so a refresh that touches another controller never
		/// sees a controller still holding the previous row.
		/// </summary>
		private void RefreshAll()
		{
			System.Data.DataTable generalTab = m_uilQueueTableDesigner.DataSet.Tables["General"];
			System.Data.DataRow row;
			if(generalTab.Rows.Count == 0)
				row = null;
			else
				row = generalTab.Rows[0];
			foreach (OracleUIVController controller in m_genControllers)
			{
				controller.Row = row;
			}
			foreach (OracleUIVController controller in m_genControllers)
			{
				controller.Refresh();
			}
		}

		protected override void OnDocDataRefreshing(object sender, OracleUILDocDataRefreshEventArgs args)
		{
			// suspend data-control bindings and events for the duration of the refresh.  This is necessary because
			// the data bindings are cascading.  Ex: refreshing one controller results in the population of a second 
			// controller. Then the first controller's new data value is used to populate the second controller
			// outside the refresh transacation.  So we suspend all data to control bindings for the duration of
			// the refresh to prevent such cascading.
			this.SuspendBindings();
			base.OnDocDataRefreshing(sender, args);
		}

		protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
		{
			this.ResumeBindings();
			base.OnDocDataRefreshed(sender, args);
		}

		/// <summary>
		/// A save that is already cancelled is left alone. Otherwise pending edits are committed
		/// first, and a failed commit cancels the save before the base handler runs.
		/// </summary>
		protected override void OnDocDataQuerySave(object sender, OracleUILDocDataSaveEventArgs args)
		{
			if (args.Cancel)
				return; // shortcutting

			if (!this.CommitCurrentEdit())
			{
				args.Cancel = true;
				return;
			}

			base.OnDocDataQuerySave(sender, args);
		}

		protected override void OnDocDataSaving(object sender, OracleUILDocDataSaveEventArgs args)
		{
			// suspend data-control bindings and events for the duration of the save. This is necessary because
			// the data bindings are cascading. Ex: saving one controller value will result in the population of
			// a second controller outside the save transacation.	So we suspend all data to control bindings
			// for the duration of the save to prevent such cascading.
			this.SuspendBindings();
			base.OnDocDataSaving(sender, args);
		}

		protected override void OnDocDataSaved(object sender, OracleUILDocDataSaveEventArgs args)
		{
			this.ResumeBindings();
			base.OnDocDataSaved(sender, args);
		}

        /// <summary>
        /// Only the outermost call acts: it suspends layout, empties the suspended list and unhooks
        /// each hooked controller, recording it. For example, a save nested in a refresh raises the
        /// depth from 1 to 2 and returns at once.
        /// </summary>
        private void SuspendBindings()
        {
            m_suspendBindings++;
            if (m_suspendBindings > 1)
            {
                return;
            }

            this.SuspendLayout();

            m_suspendedControllers.Clear();
            foreach (OracleUIVController con in m_allControllers)
            {
                if (con.IsHooked)
                {
                    m_suspendedControllers.Add(con);
                    con.Unhook();
                }
            }
        }

        /// <summary>
        /// Only the call that brings the depth back to 0 rehooks the recorded controllers,
        /// refreshes from the General row and resumes layout. In the nested example, the first
        /// resume only drops the depth from 2 to 1.
        /// </summary>
        private void ResumeBindings()
        {
            m_suspendBindings--;

            if (m_suspendBindings > 0)
            {
                return;
            }

            foreach (OracleUIVController con in m_suspendedControllers)
            {
                con.Hook();
            }

            this.RefreshAll();
            this.ResumeLayout(true);
        }

		/// <summary>
		/// Commits each controller that is editing and stops at the first failure, returning false.
		/// The counter blocks tab refreshes meanwhile, and the finally block brings it back down on
		/// an early return or an exception.
		/// </summary>
		private bool CommitCurrentEdit()
		{
			try
			{
				noRefreshWhileCommiting++;
				foreach (OracleUIVController con in m_allControllers)
				{
					if (con.IsEditing && !con.Commit())
						return false;
				}
				return true;
			}
			finally
			{
				noRefreshWhileCommiting--;
			}
		}
	}
}
