/*
 * Builds and runs a Visual Studio Tools/Options page for PL/SQL debugging: a host IP address, a
 * start and end port, and an ordered, checkable list of database connections.
 * ReadValuesFromRegistry loads stored values through OracleSVCCfg into the controls, and
 * WriteValuesToRegistry writes them back and passes the new ports and address to the package's
 * debug host. The nested item classes carry each connection's name and debug order;
 * SelectedConnections numbers the checked rows by list position when saving. The port and IP
 * validators run from OnDeactivate and the Return key, which switch CausesValidation on around the
 * check and off afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.Diagnostics;
using System.Collections;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// UserControl hosted by the options machinery; the constructor needs the package because
    /// message boxes, F1 help and the debug host are all reached through it.
    /// </summary>
    internal class OracleUIVOptionsPLSQLDebugPage : UserControl
    {
        /// <summary>
        /// Per-connection debug settings; DebugOrder is 0 for an unchecked connection and 1, 2, ...
        /// for checked ones in list order, as SelectedConnections assigns it.
        /// </summary>
        internal class OracleConnectionDebugProperties
        {
            /// <summary>
            /// Connection id, exposed through ConnId.
            /// </summary>
            protected string m_vConnId;
            /// <summary>
            /// Position of the connection in the debug search order, 0 when not selected.
            /// </summary>
            protected int m_vDebugOrder;

            public string ConnId
            {
                get { return m_vConnId; }
                set { m_vConnId = value; }
            }

            public int DebugOrder
            {
                get { return m_vDebugOrder; }
                set { m_vDebugOrder = value; }
            }
        }

        /// <summary>
        /// Value stored in the dictionary that SelectedConnections hands to OracleSVCCfg, keyed by
        /// connection name.
        /// </summary>
        internal class SelectedConnectionsItem
        {
            /// <summary>
            /// Holds the same properties object as the list item it came from, since it is a class
            /// reference and not a copy.
            /// </summary>
            private OracleConnectionDebugProperties m_vOraProvConnDebugProperties;

            public OracleConnectionDebugProperties OraProvConnDebugProperties
            {
                get { return m_vOraProvConnDebugProperties; }
            }

            public SelectedConnectionsItem(OracleConnectionDebugProperties oraProvConnDebugProperties)
            {
                m_vOraProvConnDebugProperties = oraProvConnDebugProperties;
            }
        }

        /// <summary>
        /// One row of the checked list box; the list box displays it through ToString.
        /// </summary>
        internal class AvailableConnectionsItem
        {
            /// <summary>
            /// Display and dictionary key name; SelectedConnections uses it as the Hashtable key,
            /// so two checked rows with the same name would make Hashtable.Add throw.
            /// </summary>
            public string ConnName;
            /// <summary>
            /// Never null for items built by the constructor below, so SelectedConnections can
            /// write DebugOrder without a null check.
            /// </summary>
            public OracleConnectionDebugProperties OraProvConnDebugProperties;

            public AvailableConnectionsItem()
            {
                OraProvConnDebugProperties = new OracleConnectionDebugProperties();
            }

            /// <summary>
            /// The list box and its Sorted ordering use this text, so rows show and sort by
            /// connection name.
            /// </summary>
            public override string ToString()
            {
                return ConnName;
            }
        }

        /// <summary>
        /// Text boxes accept only digits and a few control keys (OnKeyPress); their
        /// CausesValidation is left false except during explicit validation passes.
        /// </summary>
        private System.Windows.Forms.TextBox m_tbEndPortTextBox;
        private System.Windows.Forms.TextBox m_tbStartPortTextBox;
        private System.Windows.Forms.Label m_lStartingPortLabel;
        private System.Windows.Forms.Label m_lEndingPortLabel;
        private System.Windows.Forms.Label m_lDatabaseSourceConnectionsLabel;
        /// <summary>
        /// Row order here is the debug order that gets saved; checked rows are numbered 1..n top to
        /// bottom.
        /// </summary>
        private System.Windows.Forms.CheckedListBox m_clbAvailableConnectionsCheckedListBox;
        private System.Windows.Forms.Button m_btnUpButton;
        private System.Windows.Forms.Button m_btnDownButton;
        private System.Windows.Forms.GroupBox m_gbSpecifyPortsGroupBox;
        private System.Windows.Forms.GroupBox m_gbSpecifyConnectionsGroupBox;
        /// <summary>
        /// Editable combo: the user may pick one of the host addresses or type any text, which
        /// OnIPAddressValidating checks.
        /// </summary>
        private System.Windows.Forms.ComboBox m_cbIPAddress;
        private System.Windows.Forms.Label m_lIPAddressLabel;

        /// <summary> #Required designer variable.</summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Package used for message boxes, the help service and the debug host; assigned in the
        /// constructor after the controls are built.
        /// </summary>
        private OracleVSGPkg m_vsgPkg;

        /// <summary>
        /// Disposes the designer component container when it exists, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a port group (IP combo, start and end port boxes) above a connections
        /// group (checked list and up/down buttons). The English captions and the default port
        /// texts "1" and "65535" are placeholders that InitializeFromResourceFile and
        /// ReadValuesFromRegistry overwrite. Both move buttons start disabled until a row is
        /// selected.
        /// </summary>
        private void InitializeComponent()
        {
            m_gbSpecifyPortsGroupBox = new System.Windows.Forms.GroupBox();
            m_cbIPAddress = new System.Windows.Forms.ComboBox();
            m_lIPAddressLabel = new System.Windows.Forms.Label();
            m_lStartingPortLabel = new System.Windows.Forms.Label();
            m_tbStartPortTextBox = new System.Windows.Forms.TextBox();
            m_lEndingPortLabel = new System.Windows.Forms.Label();
            m_tbEndPortTextBox = new System.Windows.Forms.TextBox();
            m_gbSpecifyConnectionsGroupBox = new System.Windows.Forms.GroupBox();
            m_lDatabaseSourceConnectionsLabel = new System.Windows.Forms.Label();
            m_clbAvailableConnectionsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            m_btnUpButton = new System.Windows.Forms.Button();
            m_btnDownButton = new System.Windows.Forms.Button();
            m_gbSpecifyPortsGroupBox.SuspendLayout();
            m_gbSpecifyConnectionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_gbSpecifyPortsGroupBox
            // 
            this.m_gbSpecifyPortsGroupBox.Controls.Add(m_cbIPAddress);
            this.m_gbSpecifyPortsGroupBox.Controls.Add(m_lIPAddressLabel);
            this.m_gbSpecifyPortsGroupBox.Controls.Add(this.m_lStartingPortLabel);
            this.m_gbSpecifyPortsGroupBox.Controls.Add(this.m_tbStartPortTextBox);
            this.m_gbSpecifyPortsGroupBox.Controls.Add(this.m_lEndingPortLabel);
            this.m_gbSpecifyPortsGroupBox.Controls.Add(this.m_tbEndPortTextBox);
			this.m_gbSpecifyPortsGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_gbSpecifyPortsGroupBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_gbSpecifyPortsGroupBox.Location = new System.Drawing.Point(0, 0);
            this.m_gbSpecifyPortsGroupBox.Name = "m_gbSpecifyPortsGroupBox";
            this.m_gbSpecifyPortsGroupBox.Size = new System.Drawing.Size(395, 120);
            this.m_gbSpecifyPortsGroupBox.TabIndex = 0;
            this.m_gbSpecifyPortsGroupBox.TabStop = false;
            this.m_gbSpecifyPortsGroupBox.Text = "PL/SQL Debugging host configuration";
            // 
            // m_cbIPAddress
            // 
            m_cbIPAddress.FormattingEnabled = true;
            m_cbIPAddress.Location = new System.Drawing.Point(161, 28);
            m_cbIPAddress.Name = "m_cbIPAddress";
            m_cbIPAddress.Size = new System.Drawing.Size(181, 21);
            m_cbIPAddress.TabIndex = 7;
            // 
            // m_lIPAddressLabel
            // 
            this.m_lIPAddressLabel.AutoSize = true;
            this.m_lIPAddressLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lIPAddressLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lIPAddressLabel.Location = new System.Drawing.Point(11, 31);
            this.m_lIPAddressLabel.Name = "m_lIPAddressLabel";
            this.m_lIPAddressLabel.Size = new System.Drawing.Size(63, 13);
            this.m_lIPAddressLabel.TabIndex = 6;
            this.m_lIPAddressLabel.Text = "&IP Address:";
            this.m_lIPAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lStartingPortLabel
            // 
            this.m_lStartingPortLabel.AutoSize = true;
			this.m_lStartingPortLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lStartingPortLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lStartingPortLabel.Location = new System.Drawing.Point(11, 58);
            this.m_lStartingPortLabel.Name = "m_lStartingPortLabel";
            this.m_lStartingPortLabel.Size = new System.Drawing.Size(112, 13);
            this.m_lStartingPortLabel.TabIndex = 2;
            this.m_lStartingPortLabel.Text = "&Starting Port Number:";
            this.m_lStartingPortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_tbStartPortTextBox
            // 
            this.m_tbStartPortTextBox.CausesValidation = false;
            this.m_tbStartPortTextBox.Location = new System.Drawing.Point(161, 55);
            this.m_tbStartPortTextBox.Name = "m_tbStartPortTextBox";
            this.m_tbStartPortTextBox.Size = new System.Drawing.Size(48, 21);
            this.m_tbStartPortTextBox.TabIndex = 3;
            this.m_tbStartPortTextBox.Text = "1";
            this.m_tbStartPortTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnKeyPress);
            // 
            // m_lEndingPortLabel
            // 
            this.m_lEndingPortLabel.AutoSize = true;
			this.m_lEndingPortLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lEndingPortLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lEndingPortLabel.Location = new System.Drawing.Point(11, 85);
            this.m_lEndingPortLabel.Name = "m_lEndingPortLabel";
            this.m_lEndingPortLabel.Size = new System.Drawing.Size(106, 13);
            this.m_lEndingPortLabel.TabIndex = 4;
            this.m_lEndingPortLabel.Text = "&Ending Port Number:";
            this.m_lEndingPortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_tbEndPortTextBox
            // 
            this.m_tbEndPortTextBox.CausesValidation = false;
            this.m_tbEndPortTextBox.Location = new System.Drawing.Point(161, 82);
            this.m_tbEndPortTextBox.Name = "m_tbEndPortTextBox";
            this.m_tbEndPortTextBox.Size = new System.Drawing.Size(48, 21);
            this.m_tbEndPortTextBox.TabIndex = 5;
            this.m_tbEndPortTextBox.Text = "65535";
            this.m_tbEndPortTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnKeyPress);
            // 
            // m_gbSpecifyConnectionsGroupBox
            // 
            this.m_gbSpecifyConnectionsGroupBox.Controls.Add(this.m_lDatabaseSourceConnectionsLabel);
            this.m_gbSpecifyConnectionsGroupBox.Controls.Add(this.m_clbAvailableConnectionsCheckedListBox);
            this.m_gbSpecifyConnectionsGroupBox.Controls.Add(this.m_btnUpButton);
            this.m_gbSpecifyConnectionsGroupBox.Controls.Add(this.m_btnDownButton);
			this.m_gbSpecifyConnectionsGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_gbSpecifyConnectionsGroupBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_gbSpecifyConnectionsGroupBox.Location = new System.Drawing.Point(0, 124);
            this.m_gbSpecifyConnectionsGroupBox.Name = "m_gbSpecifyConnectionsGroupBox";
            this.m_gbSpecifyConnectionsGroupBox.Size = new System.Drawing.Size(395, 152);
            this.m_gbSpecifyConnectionsGroupBox.TabIndex = 0;
            this.m_gbSpecifyConnectionsGroupBox.TabStop = false;
            this.m_gbSpecifyConnectionsGroupBox.Text = "Database Connections";
            // 
            // m_lDatabaseSourceConnectionsLabel
            // 
            this.m_lDatabaseSourceConnectionsLabel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.m_lDatabaseSourceConnectionsLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lDatabaseSourceConnectionsLabel.Location = new System.Drawing.Point(11, 17);
            this.m_lDatabaseSourceConnectionsLabel.Name = "m_lDatabaseSourceConnectionsLabel";
            this.m_lDatabaseSourceConnectionsLabel.Size = new System.Drawing.Size(312, 17);
            this.m_lDatabaseSourceConnectionsLabel.TabIndex = 7;
            this.m_lDatabaseSourceConnectionsLabel.Text = "Select the database connections to locate the PL/SQL source:";
            this.m_lDatabaseSourceConnectionsLabel.UseMnemonic = false;
            // 
            // m_clbAvailableConnectionsCheckedListBox
            // 
            this.m_clbAvailableConnectionsCheckedListBox.CheckOnClick = true;
            this.m_clbAvailableConnectionsCheckedListBox.Location = new System.Drawing.Point(14, 37);
            this.m_clbAvailableConnectionsCheckedListBox.Name = "m_clbAvailableConnectionsCheckedListBox";
            this.m_clbAvailableConnectionsCheckedListBox.Size = new System.Drawing.Size(288, 100);
            this.m_clbAvailableConnectionsCheckedListBox.TabIndex = 9;
            this.m_clbAvailableConnectionsCheckedListBox.SelectedIndexChanged += new System.EventHandler(OnSelectedIndexChanged);
            // 
            // m_btnUpButton
            // 
            this.m_btnUpButton.Enabled = false;
            this.m_btnUpButton.Location = new System.Drawing.Point(318, 59);
            this.m_btnUpButton.Name = "m_btnUpButton";
            this.m_btnUpButton.Size = new System.Drawing.Size(24, 25);
            this.m_btnUpButton.TabIndex = 10;
            this.m_btnUpButton.Click += new System.EventHandler(this.OnMoveUpButtonClick);
            // 
            // m_btnDownButton
            // 
            this.m_btnDownButton.Enabled = false;
            this.m_btnDownButton.Location = new System.Drawing.Point(318, 90);
            this.m_btnDownButton.Name = "m_btnDownButton";
            this.m_btnDownButton.Size = new System.Drawing.Size(24, 25);
            this.m_btnDownButton.TabIndex = 11;
            this.m_btnDownButton.Click += new System.EventHandler(this.OnMoveDownButtonClick);
            //
            // OracleUIVOptionsPLSQLDebugPage
            //
            this.Controls.Add(this.m_gbSpecifyPortsGroupBox);
            this.Controls.Add(this.m_gbSpecifyConnectionsGroupBox);
            this.Name = "OracleUIVOptionsPLSQLDebugPage";
            this.Size = new System.Drawing.Size(395, 276);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelpRequested);
            m_gbSpecifyPortsGroupBox.ResumeLayout(false);
            m_gbSpecifyPortsGroupBox.PerformLayout();
            m_gbSpecifyConnectionsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Replaces the designer captions with resource strings and puts the arrow bitmaps on the
        /// move buttons; must run after InitializeComponent because it writes to the controls it
        /// creates.
        /// </summary>
        private void InitializeFromResourceFile()
        {
            m_gbSpecifyPortsGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionPortNumbersSettings);
            m_gbSpecifyConnectionsGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDatabaseSourceConnectionSettings);
            m_lIPAddressLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionIPAddressLabel);
            m_lStartingPortLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionStartingPortLabel);
            m_lEndingPortLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionEndingPortLabel);
            m_lDatabaseSourceConnectionsLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSelectPLSQLSourceConnections);
            m_btnDownButton.Image = OracleSVCRes.GetBitmap(OracleRESBmp.DownArrow);
            m_btnUpButton.Image = OracleSVCRes.GetBitmap(OracleRESBmp.UpArrow);
        }

        /// <summary>
        /// Builds the selection to save and, as a side effect, renumbers every row's DebugOrder.
        /// Example: rows [A checked, B unchecked, C checked] give A=1, B=0, C=2, and the returned
        /// table holds only A and C.
        /// </summary>
        private System.Collections.IDictionary SelectedConnections
        {
            get
            {
                System.Collections.Hashtable selectedConnections = new System.Collections.Hashtable();
                // Counter for checked rows only, so unchecked rows between them leave no gaps in
                // the numbering.
                int debugOrder = 0;
                for (int i = 0; i < m_clbAvailableConnectionsCheckedListBox.Items.Count; i++)
                {
                    // Rows that are not AvailableConnectionsItem are skipped and get no order.
                    AvailableConnectionsItem availableConnItem = m_clbAvailableConnectionsCheckedListBox.Items[i] as AvailableConnectionsItem;
                    if (availableConnItem != null)
                    {
                        if (m_clbAvailableConnectionsCheckedListBox.GetItemCheckState(i) == CheckState.Checked)
                        {
                            // Pre-increment makes the first checked row 1, keeping 0 free to mean
                            // "not selected".
                            availableConnItem.OraProvConnDebugProperties.DebugOrder = ++debugOrder;
                            selectedConnections.Add(availableConnItem.ConnName, new SelectedConnectionsItem(availableConnItem.OraProvConnDebugProperties));
                        }
                        else
                        {
                            // Clears any order left from an earlier save so an unchecked row
                            // cannot keep a stale position.
                            availableConnItem.OraProvConnDebugProperties.DebugOrder = 0;
                        }
                    }
                }
                return selectedConnections;
            }
        }

        /// <summary>
        /// Order matters: controls must exist before captions are set and before stored values are
        /// loaded, and tooltips are registered last over the finished control tree.
        /// </summary>
        internal OracleUIVOptionsPLSQLDebugPage(OracleVSGPkg vsgpkg)
            : base()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();
            InitializeFromResourceFile();
            m_vsgPkg = vsgpkg;
            // Fills the combo, port boxes and connection list from stored configuration.
            ReadValuesFromRegistry();
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }

        /// <summary>
        /// Move buttons delegate to MoveCurrentRow; the button enable state keeps them from being
        /// pressed at an end of the list.
        /// </summary>
        private void OnMoveUpButtonClick(object sender, EventArgs e)
        {
            MoveCurrentRow(true);
        }

        private void OnMoveDownButtonClick(object sender, EventArgs e)
        {
            MoveCurrentRow(false);
        }

        /// <summary>
        /// Moves the selected row one place by removing and re-inserting it. Example: 4 rows, row 2
        /// selected, moving up removes it and inserts it at 1, then selects 1. The check state is
        /// read first because RemoveAt drops it with the row.
        /// </summary>
        private void MoveCurrentRow(bool moveUp)
        {
            try
            {
                int selectedIndex = m_clbAvailableConnectionsCheckedListBox.SelectedIndex;
                int count = m_clbAvailableConnectionsCheckedListBox.Items.Count;

                // Nothing to do with no selection, or when moving up from row 0 or down from the
                // last row.
                if (moveUp && 0 >= selectedIndex ||
                     !moveUp && selectedIndex >= (count - 1) ||
                     selectedIndex == -1)
                {
                    return;
                }
                // Item and check state are captured before removal, while the index still points
                // at the row.
                AvailableConnectionsItem aConn = m_clbAvailableConnectionsCheckedListBox.Items[selectedIndex] as AvailableConnectionsItem;
                CheckState checkState = m_clbAvailableConnectionsCheckedListBox.GetItemCheckState(selectedIndex);
                if (selectedIndex >= 0 && selectedIndex < count)
                {
                    m_clbAvailableConnectionsCheckedListBox.Items.RemoveAt(selectedIndex);
                    if (!moveUp)
                    {
                        // After removal the list is one shorter, so inserting at selectedIndex + 1
                        // places the item just below its old neighbour.
                        m_clbAvailableConnectionsCheckedListBox.Items.Insert(selectedIndex + 1, aConn);
                        m_clbAvailableConnectionsCheckedListBox.SelectedIndex = selectedIndex + 1;
                    }
                    else
                    {
                        m_clbAvailableConnectionsCheckedListBox.Items.Insert(selectedIndex - 1, aConn);
                        m_clbAvailableConnectionsCheckedListBox.SelectedIndex = selectedIndex - 1;
                    }
                }
                // Restores the saved check state on the row's new position, which is the just-set
                // SelectedIndex.
                m_clbAvailableConnectionsCheckedListBox.SetItemCheckState(m_clbAvailableConnectionsCheckedListBox.SelectedIndex, checkState);
                // Recomputes the button state for the new position, e.g. disabling Down if the row
                // reached the bottom.
                EnableDisableMoveBtn();
            }
            catch (Exception ex)
            {
                // Failures are only logged; the list may be left with the row removed if the error
                // came between removal and insertion.
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.MoveCurrentRow",
                    "Exception when moving current row selection in connections checked list box", 0, ex);
            }
        }

        /// <summary>
        /// Sets the Up/Down buttons from the selection: both off with no selection or fewer than
        /// two rows; otherwise Down only when a row exists below and Up only when one exists above.
        /// Example: 3 rows, index 2 selected gives Up on, Down off.
        /// </summary>
        internal void EnableDisableMoveBtn()
        {
            if (m_clbAvailableConnectionsCheckedListBox.SelectedIndex == -1)
            {
                m_btnUpButton.Enabled = false;
                m_btnDownButton.Enabled = false;
                return;
            }

            int count = m_clbAvailableConnectionsCheckedListBox.Items.Count;
            if (count == 0 || count == 1)
            {
                m_btnUpButton.Enabled = false;
                m_btnDownButton.Enabled = false;
                return;
            }

            // Both start enabled so the checks below only need to switch one off; this also means
            // Up is enabled when focus is handed to it below.
            m_btnUpButton.Enabled = true;
            m_btnDownButton.Enabled = true;

            if (m_clbAvailableConnectionsCheckedListBox.SelectedIndex + 1 < count)
                m_btnDownButton.Enabled = true;
            else
            {
                // If Down has focus when it is about to be disabled, focus is moved to Up first so
                // it does not sit on a disabled button.
                if (m_btnDownButton.Focused)
                    m_btnUpButton.Focus();
                m_btnDownButton.Enabled = false;
            }

            if (m_clbAvailableConnectionsCheckedListBox.SelectedIndex - 1 >= 0)
                m_btnUpButton.Enabled = true;
            else m_btnUpButton.Enabled = false;
        }

        /// <summary>
        /// Runs on every selection change, including the ones MoveCurrentRow causes by setting
        /// SelectedIndex.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                EnableDisableMoveBtn();
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnSelectedIndexChanged",
                    "Exception when enabling/disabling move button for connections list box", 0, ex);
            }
        }

        /// <summary>
        /// Lets through digits, backspace and the copy, paste, cut and undo control characters;
        /// setting Handled drops any other character before it reaches the text box.
        /// </summary>
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                if (e.KeyChar != 0x08 &&  // backspace
                    e.KeyChar != 0x03 &&  // ctrl-c
                    e.KeyChar != 0x16 &&  // ctrl-v
                    e.KeyChar != 0x18 &&  // ctrl-x
                    e.KeyChar != 0x1A) // ctrl-z
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Checks the start port, and also that the end port text parses. Empty text is accepted.
        /// Which box failed is judged from startPortNumber: still 0 means the start parse threw,
        /// otherwise the end parse did. On failure it shows a message, cancels, switches validation
        /// off on both boxes and focuses the failing box.
        /// </summary>
        private void OnStartPortValidating(object sender, CancelEventArgs e)
        {
            if (((System.Windows.Forms.TextBox)sender).Text.Length == 0)
                return;
            // Stays 0 if parsing the start text throws, which the catch blocks use to tell which
            // box was bad.
            UInt16 startPortNumber = 0;
            try
            {
                startPortNumber = UInt16.Parse(((System.Windows.Forms.TextBox)sender).Text);
                if (m_tbEndPortTextBox.Text.Length != 0)
                {
                    // Parsed only to detect bad end text; the value is discarded here.
                    UInt16.Parse(m_tbEndPortTextBox.Text);
                }
            }
            catch (FormatException formatEx)
            {
                // Non-numeric text, e.g. "12a" pasted in, lands here and gets the invalid-number
                // message.
                OracleSVCDbg.WriteLine(formatEx);
                if (startPortNumber == 0)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnStartPortValidating",
                        string.Format("Format Exception when converting start port number {0} to unsigned int16", ((System.Windows.Forms.TextBox)sender).Text), 0, formatEx);
                }
                else
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnStartPortValidating",
                        string.Format("Format Exception when converting ending port number {0} to unsigned int16", m_tbEndPortTextBox.Text), 0, formatEx);
                }

                m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidPortNumber), (startPortNumber == 0) ? ((System.Windows.Forms.TextBox)sender).Text : m_tbEndPortTextBox.Text),
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                // Cancelling reports the failure to the caller, e.g. OnDeactivate, through the
                // shared CancelEventArgs.
                e.Cancel = true;

                // Validation is switched off on both boxes so moving focus to the failing box
                // below does not trigger another validation pass.
                m_tbStartPortTextBox.CausesValidation = false;
                m_tbEndPortTextBox.CausesValidation = false;
                if (startPortNumber == 0)
                {
                    ((System.Windows.Forms.TextBox)sender).Focus();
                }
                else
                {
                    m_tbEndPortTextBox.Focus();
                }
                return;
            }
            catch (Exception ex)
            {
                // Numbers that do not fit UInt16, such as "70000", throw OverflowException and
                // land here with the range message.
                OracleSVCDbg.WriteLine(ex);

                if (startPortNumber == 0)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnStartPortValidating",
                        string.Format("Exception when processing start port number {0} in PL/SQL Debugging Tools Options Page." +
                        "PL/SQL Debug port is out of range. Specify a value between 1 - 65535"
                        , ((System.Windows.Forms.TextBox)sender).Text), 0, ex);
                }
                else
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnStartPortValidating",
                        string.Format("Exception when processing ending port number {0} in PL/SQL Debugging Tools Options Page." +
                        "PL/SQL Debug port is out of range. Specify a value between 1 - 65535", m_tbEndPortTextBox.Text), 0, ex);
                }

                m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugPortRange), (startPortNumber == 0) ? ((System.Windows.Forms.TextBox)sender).Text : m_tbEndPortTextBox.Text),
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                e.Cancel = true;

                m_tbStartPortTextBox.CausesValidation = false;
                m_tbEndPortTextBox.CausesValidation = false;
                if (startPortNumber == 0)
                {
                    ((System.Windows.Forms.TextBox)sender).Focus();
                }
                else
                {
                    m_tbEndPortTextBox.Focus();
                }
                return;
            }

            // With a UInt16 value only the lower bound can fail, so this rejects an entered "0".
            if (startPortNumber < 1 || startPortNumber > 65535)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVOptionsPLSQLDebugPage.OnStartPortValidating",
                    string.Format("Error when processing start port number {0} in PL/SQL Debugging Tools Options Page." +
                    "PL/SQL Debug port is out of range. Specify a value between 1 - 65535"
                    , ((System.Windows.Forms.TextBox)sender).Text), 0, null);

                m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugPortRange), ((System.Windows.Forms.TextBox)sender).Text),
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                e.Cancel = true;

                m_tbStartPortTextBox.CausesValidation = false;
                m_tbEndPortTextBox.CausesValidation = false;
                ((System.Windows.Forms.TextBox)sender).Focus();

            }
        }

        /// <summary>
        /// Checks the end port in the same way as OnStartPortValidating, plus the rule that end
        /// must not be below start. An empty end text is accepted, and an empty start text leaves
        /// startPortNumber at 0, so the ordering test then passes for any valid end.
        /// </summary>
        private void OnEndPortValidating(object sender, CancelEventArgs e)
        {
            if (((System.Windows.Forms.TextBox)sender).Text.Length == 0)
                return;
            UInt16 endPortNumber = 0;
            UInt16 startPortNumber = 0;
            try
            {
                // If this throws, endPortNumber stays 0, which the catch blocks read as "the end
                // box failed"; a non-zero value means the start parse failed.
                endPortNumber = UInt16.Parse(((System.Windows.Forms.TextBox)sender).Text);
                if (m_tbStartPortTextBox.Text.Length != 0)
                {
                    // Unlike the start validator, the parsed start value is kept here for the
                    // ordering comparison below.
                    startPortNumber = UInt16.Parse(m_tbStartPortTextBox.Text);
                }
            }
            catch (FormatException formatEx)
            {
                OracleSVCDbg.WriteLine(formatEx);
                if (endPortNumber == 0)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnEndPortValidating",
                        string.Format("Format Exception when converting ending port number {0} to unsigned int16",
                        ((System.Windows.Forms.TextBox)sender).Text), 0, formatEx);
                }
                else
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnEndPortValidating",
                        string.Format("Format Exception when converting start port number {0} to unsigned int16", m_tbStartPortTextBox.Text), 0, formatEx);
                }

                m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidPortNumber), (endPortNumber == 0) ? ((System.Windows.Forms.TextBox)sender).Text : m_tbStartPortTextBox.Text),
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                e.Cancel = true;

                m_tbStartPortTextBox.CausesValidation = false;
                m_tbEndPortTextBox.CausesValidation = false;
                if (endPortNumber == 0)
                {
                    ((System.Windows.Forms.TextBox)sender).Focus();
                }
                else
                {
                    // The start box failed to parse, so focus goes there rather than to the end
                    // box.
                    m_tbStartPortTextBox.Focus();
                }
                return;

            }
            catch (Exception ex)
            {
                // OverflowException for values above 65535 reaches this general handler.
                OracleSVCDbg.WriteLine(ex);
                if (endPortNumber == 0)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnEndPortValidating",
                        string.Format("Exception when processing ending port number {0} in PL/SQL Debugging Tools Options Page." +
                        "PL/SQL Debug port is out of range. Specify a value between 1 - 65535",
                        ((System.Windows.Forms.TextBox)sender).Text), 0, ex);
                }
                else
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnEndPortValidating",
                        string.Format("Exception when processing start port number {0} in PL/SQL Debugging Tools Options Page." +
                        "PL/SQL Debug port is out of range. Specify a value between 1 - 65535", m_tbStartPortTextBox.Text), 0, ex);
                }

                m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugPortRange), (endPortNumber == 0) ? ((System.Windows.Forms.TextBox)sender).Text : m_tbStartPortTextBox.Text),
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                e.Cancel = true;

                m_tbStartPortTextBox.CausesValidation = false;
                m_tbEndPortTextBox.CausesValidation = false;
                if (endPortNumber == 0)
                {
                    ((System.Windows.Forms.TextBox)sender).Focus();
                }
                else
                {
                    m_tbStartPortTextBox.Focus();
                }
                return;
            }

            // Rejects an end port of 0; larger values were already handled by the overflow path.
            if (endPortNumber < 1 || endPortNumber > 65535)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVOptionsPLSQLDebugPage.OnEndPortValidating",
                    string.Format("Error when processing ending port number {0} in PL/SQL Debugging Tools Options Page." +
                    "PL/SQL Debug port is out of range. Specify a value between 1 - 65535"
                    , ((System.Windows.Forms.TextBox)sender).Text), 0, null);

                m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugPortRange), ((System.Windows.Forms.TextBox)sender).Text),
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                e.Cancel = true;

                m_tbStartPortTextBox.CausesValidation = false;
                m_tbEndPortTextBox.CausesValidation = false;
                ((System.Windows.Forms.TextBox)sender).Focus();
                return;
            }

            // Equal ports are allowed. Example: start 5000, end 4000 fails; start 5000, end 5000
            // passes.
            if (endPortNumber < startPortNumber)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.ERROR, "OracleUIVOptionsPLSQLDebugPage.OnEndPortValidating",
                    string.Format("Error when processing end port number {0} in PL/SQL Debugging Tools Options Page." +
                    " The ending port value should be greater than starting port value.", ((System.Windows.Forms.TextBox)sender).Text), 0, null);

                m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgPLSQLDebugStartPortError), ((System.Windows.Forms.TextBox)sender).Text),
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);

                e.Cancel = true;

                m_tbStartPortTextBox.CausesValidation = false;
                m_tbEndPortTextBox.CausesValidation = false;
                ((System.Windows.Forms.TextBox)sender).Focus();
            }
        }

        /// <summary>
        /// Return switches validation on and runs Validate, returning its result instead of passing
        /// the key to the base; Escape switches validation off so leaving the page skips the
        /// checks.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                m_tbStartPortTextBox.CausesValidation = true;
                m_tbEndPortTextBox.CausesValidation = true;
                return this.Validate();
            }
            else if (keyData == Keys.Escape)
            {
                m_tbStartPortTextBox.CausesValidation = false;
                m_tbEndPortTextBox.CausesValidation = false;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Opens the page's F1 help topic through the package's help service; Handled is set only
        /// when the service was obtained and the call did not throw.
        /// </summary>
        private void OnHelpRequested(object sender, HelpEventArgs helpevent)
        {
            try
            {
                Microsoft.VisualStudio.VSHelp.Help help = m_vsgPkg.ServiceProvider.GetHelp();
                if ((help != null))
                {
                    help.DisplayTopicFromF1Keyword(@"VS.ToolsOptionsPages.Oracle_Developer_Tools.PL/SQL_Debugging");
                    helpevent.Handled = true;
                }
            }
            catch (Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // Leaves the event unhandled on failure so default help processing can still run.
                helpevent.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.OnHelpRequested",
                    "Exception when launching F1 help for PL/SQL Debugging Tools/Options page", 0, ex);
            }
        }

        /// <summary>
        /// Accepts an empty address or any text IPAddress.TryParse can read; otherwise shows an
        /// error, returns focus to the combo and cancels.
        /// </summary>
        private void OnIPAddressValidating(object sender, CancelEventArgs e)
        {
            IPAddress ipAddress;
            if (!String.IsNullOrEmpty(m_cbIPAddress.Text) && !IPAddress.TryParse(m_cbIPAddress.Text, out ipAddress))
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleUIVOptionsPLSQLDebugPage.OnIPAddressValidating",
                    string.Format("The IP Address entered {0} is not valid, IPAddress.TryParse failed", m_cbIPAddress.Text), 0, null);

                m_vsgPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                    string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidIPAddress), m_cbIPAddress.Text),
                    0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Critical);
                m_cbIPAddress.Focus();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reloads every control from stored configuration, discarding unsaved edits. The stored
        /// connections arrive as name to debug order, where 0 means unchecked.
        /// </summary>
        internal void ReadValuesFromRegistry()
        {
            // Clears the selection before clearing the items, so neither the combo text nor an
            // index refers to a removed entry.
            m_cbIPAddress.SelectedIndex = -1;
            m_cbIPAddress.Items.Clear();
            m_clbAvailableConnectionsCheckedListBox.Items.Clear();

            UInt16 startPort;
            UInt16 endPort;
            IPAddress ipAddress;

            // The dictionary values are read back below as boxed ints; a value of another type
            // would make that cast throw.
            IDictionary selectedConnections = OracleSVCCfg.ReadPLSQLDebuggingToolsOptionsValues(out startPort, out endPort, out ipAddress);

            // Offers the host's own addresses as choices, while the stored address is set as free
            // text below even if it is not among them.
            m_cbIPAddress.Items.AddRange(OracleUILHelper.GetHostIPAddresses(null));
            m_cbIPAddress.Text = ipAddress != null ? ipAddress.ToString() : String.Empty;
            m_tbStartPortTextBox.Text = startPort.ToString();
            m_tbEndPortTextBox.Text = endPort.ToString();

            // we'll populate the items on the m_clbAvailableConnectionsCheckedListBox: alphabetically listed,
            // with the already checked ones at the top sorted on their DebugOrders; so first add the unchecked sorted on their
            // ConnId beginning first, then add the checked ones
            ArrayList tornOffCheckedConns = new ArrayList();
            // Kept parallel to tornOffCheckedConns and sorted ascending, so the same index in both
            // lists refers to one connection.
            ArrayList tornOffDebugOrders = new ArrayList();

            // While Sorted is true, the unchecked rows added below are placed alphabetically by
            // their ToString, the connection name.
            m_clbAvailableConnectionsCheckedListBox.Sorted = true;
            IDictionaryEnumerator selectedConnectionsEnumerator = selectedConnections.GetEnumerator();
            while (selectedConnectionsEnumerator.MoveNext())
            {
                string connName = selectedConnectionsEnumerator.Key as string;
                int debugOrder = (int)selectedConnectionsEnumerator.Value;

                AvailableConnectionsItem connItem = new AvailableConnectionsItem();
                connItem.ConnName = connName;

                // Unchecked connections go straight into the sorted list and need no further
                // handling.
                if (debugOrder == 0)
                {
                    m_clbAvailableConnectionsCheckedListBox.Items.Add(connItem, false);
                    continue;
                }
                else
                {
                    // BinarySearch returns the bitwise complement of the insertion point when the
                    // order is absent, so ~index gives where to insert to keep ascending order.
                    // Example: orders [1, 3] and new 2 give ~1 = -2, so index 1 and the list
                    // becomes [1, 2, 3]. A duplicate order is inserted at the found position.
                    int index = tornOffDebugOrders.BinarySearch(debugOrder);
                    if (index < 0)
                        index = ~index;

                    tornOffDebugOrders.Insert(index, debugOrder);
                    tornOffCheckedConns.Insert(index, connItem);
                }
            }
            // Sorting is turned off so the inserts below keep their given positions instead of
            // being placed alphabetically.
            m_clbAvailableConnectionsCheckedListBox.Sorted = false;
            // Inserting at 0, 1, 2, ... stacks the checked rows above the unchecked ones in
            // ascending debug order. Example: stored B:0, A:0, X:2, Y:1 gives Y (checked), X
            // (checked), A, B.
            int insertIndex = 0;
            foreach (AvailableConnectionsItem checkedConnItem in tornOffCheckedConns)
            {
                m_clbAvailableConnectionsCheckedListBox.Items.Insert(insertIndex, checkedConnItem);
                m_clbAvailableConnectionsCheckedListBox.SetItemChecked(insertIndex++, true);
            }

            // Nothing is selected after the reload, so this leaves both move buttons disabled.
            EnableDisableMoveBtn();
        }

        /// <summary>
        /// Reads the controls with fallbacks, saves them through OracleSVCCfg and passes the ports
        /// and address to the debug host. An unparsable IP is logged and saved as null.
        /// </summary>
        internal void WriteValuesToRegistry()
        {
            IPAddress ipAddress = null;
            try
            {
                ipAddress = IPAddress.Parse(m_cbIPAddress.Text);
            }
            catch (ArgumentNullException argEx)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.ProcessNotifyMessage",
                    "ArgumentNullException when converting host IP Address string to IPAddress", 0, argEx);
            }
            catch (FormatException formatEx)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.ProcessNotifyMessage",
                     string.Format("Format Exception when converting host IP Address string {0} to IPAddress", m_cbIPAddress.Text), 0, formatEx);
            }

            // Fallback start port, kept when the text is empty or unparsable or parses to 0.
            UInt16 startPort = 65000;
            UInt16 portNumber;
            try
            {
                portNumber = UInt16.Parse(m_tbStartPortTextBox.Text);
                if (portNumber > 0)
                {
                    startPort = portNumber;
                }
            }
            catch (FormatException formatEx)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.ProcessNotifyMessage",
                     string.Format("Format Exception when converting start port number {0} to unsigned int32", m_tbStartPortTextBox.Text), 0, formatEx);
            }
            catch (OverflowException ooEx)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.ProcessNotifyMessage",
                    string.Format("Overflow Exception when converting start port number {0} to unsigned int32", m_tbStartPortTextBox.Text), 0, ooEx);
            }

            // Fallback end port, kept when the text fails to parse or is below the chosen start.
            // Example: start "0" and end "100" give start 65000, and 100 < 65000 so end stays
            // 65535.
            UInt16 endPort = 65535;
            try
            {
                portNumber = UInt16.Parse(m_tbEndPortTextBox.Text);
                if (portNumber >= startPort)
                {
                    endPort = portNumber;
                }
            }
            catch (FormatException formatEx)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.ProcessNotifyMessage",
                     string.Format("Format Exception when converting end port number {0} to unsigned int32", m_tbEndPortTextBox.Text), 0, formatEx);
            }
            catch (OverflowException ooEx)
            {
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVOptionsPLSQLDebugPage.ProcessNotifyMessage",
                     string.Format("Overflow Exception when converting end port number {0} to unsigned int32", m_tbEndPortTextBox.Text), 0, ooEx);
            }

            // SelectedConnections is read here, which also renumbers every row's DebugOrder from
            // the current list order.
            OracleSVCCfg.WriteToolsOptionsPLSQLDebuggingValues(startPort, endPort, SelectedConnections, ipAddress);
            // Inform the debug host.
            OracleVSGDebugHost host = m_vsgPkg.VSGDebugHost;
            // The debug host gets the same start, end and address that were just saved.
            host.UpdateDebugPort(startPort, endPort, ipAddress);
        }

        /// <summary>
        /// Validates IP, then start port, then end port, stopping at the first failure; e.Cancel
        /// tells the caller whether the page may be left. Validation is switched on for the pass
        /// and off again afterwards in every case.
        /// </summary>
        internal void OnDeactivate(CancelEventArgs e)
        {
            m_tbStartPortTextBox.CausesValidation = true;
            m_tbEndPortTextBox.CausesValidation = true;
            // The IP validator does not reset e.Cancel, so a true value passed in by the caller
            // also skips the port checks.
            OnIPAddressValidating(m_cbIPAddress, e);
            if (!e.Cancel)
            {
                OnStartPortValidating(m_tbStartPortTextBox, e);
            }

            if (!e.Cancel)
            {
                OnEndPortValidating(m_tbEndPortTextBox, e);
            }

            // Resets both flags after the pass; the validators also switch them off on failure.
            m_tbStartPortTextBox.CausesValidation = false;
            m_tbEndPortTextBox.CausesValidation = false;
        }
    }
}
