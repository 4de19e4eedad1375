/*
 * Shows the connections that can be used for importing tables in a drop-down list, lets the user
 * create a new one, and shows the chosen connection's display string in a read-only box that a
 * "+"/"-" button expands and collapses. Init fills the list once per panel instance and preselects
 * the name that Save last stored in a static field, falling back to the first entry. Each change
 * of selection looks the connection up by name and refreshes the string box. Save passes the
 * chosen name to the wizard. OnSizeChanged re-lays the controls against the content area's width,
 * replacing the fixed positions set in InitializeComponent2.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Oracle.VsDevTools.DDEX_Interface;


namespace Oracle.VsDevTools
{
    /// <summary>
    /// Wizard panel for choosing the connection to import tables from.
    /// </summary>
    internal class OracleUIVImpTblConnectionPanel : OracleUIVImpTblDynamicPanel
    {
        /// <summary>
        /// Shared by every instance of the panel, written only by Save and read by Init, so a panel
        /// created later preselects the connection chosen earlier; empty means there is no earlier
        /// choice.
        /// </summary>
        private static string s_savedConnectionName = string.Empty;

        private System.Windows.Forms.ComboBox m_suppConnectionsComboBox;
        private System.Windows.Forms.Button m_newConnectionButton;
        private System.Windows.Forms.Label m_connectionStringLabel;
        private System.Windows.Forms.TextBox m_connectionString;
        private System.Windows.Forms.Label m_selectConnectionLabel;
        private System.Windows.Forms.Button m_connectionStringButton;
        /// <summary>
        /// Starts at -1 and takes the combo box's selected index each time the panel loses focus.
        /// </summary>
        private int m_selectConnectionIndex;
        /// <summary>
        /// Mirrors whether the connection string box is expanded; it flips together with the button
        /// text ("+" collapsed, "-" expanded) and the box's Visible flag.
        /// </summary>
        private bool m_bShowConnectionString;
        /// <summary>
        /// Set at the end of Init, so later Init calls only move focus and keep the current list,
        /// including any connections added with the new-connection button.
        /// </summary>
        private bool m_bInit;

        /// <summary>
        /// Pixel spacings used only by OnSizeChanged to place each control relative to the one
        /// above it or beside it.
        /// </summary>
        private static readonly int s_selectConnectionLabelMarginY = 10;

        private static readonly int s_connectionButtonGapX = 10;

        private static readonly int s_suppConnectionComboBoxGapY = 3;

        /// <summary>
        /// Also serves as the right margin, because the string box's width subtracts this value
        /// twice.
        /// </summary>
        private static readonly int s_connectionStringLabelMarginX = 22;

        private static readonly int s_connectionStringLabelGapY = 20;

        private static readonly int s_connectionStringGapY = 3;

        private static readonly int s_connectionStringHeight = 90;

        internal OracleUIVImpTblConnectionPanel(OracleUILImpTblWizard uilImpTblWizard)
            : base(uilImpTblWizard)
        {
            m_uilImpTblWizard = uilImpTblWizard;
            InitializeComponent2();
            m_selectConnectionIndex = -1;
        }

        /// <summary>
        /// Returns the selected entry, or an empty string when nothing is selected; Save passes
        /// this value on as is, even when it is empty.
        /// </summary>
        public string SelectedConnectionName
        {
            get
            {
                if (m_suppConnectionsComboBox.SelectedIndex != -1)
                {
                    return m_suppConnectionsComboBox.SelectedItem as string;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        internal override void Init()
        {
            // On a repeat visit, only focus moves to the list, leaving the selection and string
            // box as the user left them.
            if (m_bInit == true)
            {
                m_suppConnectionsComboBox.Select();
                this.ActiveControl = m_suppConnectionsComboBox;
                return;
            }

            //begin by reseting the combo box data
            m_suppConnectionsComboBox.SelectedIndex = -1;
            // Reached only on the first Init, so the list is rebuilt from scratch.
            m_suppConnectionsComboBox.Items.Clear();

            // A failure while fetching or adding names is logged and Init carries on with whatever
            // names were added, so the panel still loads.
            try
            {
                string[] connNames =
                    OracleProviderInterfaceUtilities.GetImpTablesSupportedConnectionNames();

                foreach (string connectionName in connNames)
                {
                    m_suppConnectionsComboBox.Items.Add(connectionName);
                }
            }
            catch (Exception e)
            {
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVImpTblConnectionPanel.Init",
                    "Exception when adding Server Explorer connections to connections combo box.", 0, e);
            }

            try
            {
                // The saved name wins when it is in the list, otherwise the first entry; for
                // example, with entries A, B and C, a saved "B" selects index 1, and a saved "D"
                // makes FindStringExact return -1, which becomes 0 and selects A.
                if (m_suppConnectionsComboBox.Items.Count >= 1)
                {
                    int connIndex;
                    connIndex = -1;
                    if ((s_savedConnectionName != null) && (s_savedConnectionName != string.Empty))
                    {
                        //see if the saved connection name is in the list of possible connections
                        connIndex = m_suppConnectionsComboBox.FindStringExact(s_savedConnectionName);
                    }

                    //no history set to 0
                    if (connIndex <= -1)
                    {
                        //set the selected index to the first connection
                        connIndex = 0;
                    }

                    // Setting the index raises SelectedIndexChanged, which already fills the
                    // string box; the lookup below repeats that for the same entry, which may be
                    // the saved one and not the first.
                    m_suppConnectionsComboBox.SelectedIndex = connIndex;
                    string firstConnectionName =
                        m_suppConnectionsComboBox.Items[connIndex] as string;

                    //find the connection by name. We should always set the selected import
                    //table source to a single connection.
                    OracleProviderInterfaceConnectionInformation selConnInfo =
                        OracleProviderInterfaceConnectionInformation.FindConnection(
                            firstConnectionName,
                            OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionName,
                            OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.AllProviders);

                    // With no match, the string box keeps whatever text the selection handler
                    // left.
                    if (selConnInfo != null)
                    {
                        m_connectionString.Text = selConnInfo.ConnectionDisplayString;
                    }
                }
                else
                {
                    // An empty list leaves nothing selected and a blank string box.
                    m_suppConnectionsComboBox.SelectedIndex = -1;
                    m_connectionString.Text = String.Empty;
                }

                this.ActiveControl = m_suppConnectionsComboBox;
            }
            catch (Exception e)
            {
                //we dont want to fail the load
                m_suppConnectionsComboBox.SelectedIndex = -1;
                // Any failure here clears the selection and the string box but does not stop the
                // load; m_bInit is still set below, so a later Init does not retry.
                m_connectionString.Text = String.Empty;
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVImpTblConnectionPanel.Init",
                    "Exception when trying to get connection string for the first connection name. "
                     + "First connection name is not selected.", 0, e);
            }

            m_bInit = true;
        }

        internal override void Save()
        {
            // Holds an empty string when nothing is selected.
            string connectionName = SelectedConnectionName;

            // The wizard's destination context is initialised first and then given the chosen
            // name; the name is also stored in the static field so a new panel instance preselects
            // it.
            m_uilImpTblWizard.InitDestConnectionCtx();

            m_uilImpTblWizard.SetSelectedProviderSchema(connectionName);

            s_savedConnectionName = connectionName;
        }

        /// <summary>
        /// Positions components on the panel
        /// </summary>
        /// <param name="e">Event Args</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            m_selectConnectionLabel.Location = new Point(0, s_selectConnectionLabelMarginY);

            int textWidth;

            // The combo box takes the row's width minus the button and the gap; with a 508-pixel
            // content area and a 130-pixel button this gives 368, and the button then sits at x
            // 378.
            textWidth = m_pContent.ClientSize.Width - m_newConnectionButton.Width
                - s_connectionButtonGapX;

            m_suppConnectionsComboBox.Location =
                new Point(0, m_selectConnectionLabel.Bottom + s_suppConnectionComboBoxGapY);

            // Gives the combo box the button's height so both controls in the row match.
            m_suppConnectionsComboBox.Size =
                new Size(textWidth, m_newConnectionButton.Height);

            // Keeps the button's right edge flush with the content area's right edge, level with
            // the combo box.
            m_newConnectionButton.Location =
                new Point(m_pContent.ClientSize.Width - m_newConnectionButton.Width,
                                    m_suppConnectionsComboBox.Location.Y);

            // The string label is indented 22 pixels, leaving room on its left for the small
            // toggle button.
            m_connectionStringLabel.Location =
                new Point(s_connectionStringLabelMarginX,
                                    m_suppConnectionsComboBox.Bottom
                                        + s_connectionStringLabelGapY);
            m_connectionStringLabel.AutoSize = true;

            // The 19-pixel toggle button sits at the left edge, 2 pixels above the label's top, so
            // it lines up with the label text.
            m_connectionStringButton.Location =
                new Point(0, this.m_connectionStringLabel.Top - 2);

            m_connectionString.Location =
                new Point(m_connectionStringLabel.Location.X,
                                    m_connectionStringLabel.Bottom + s_connectionStringGapY);

            // The string box width leaves the same margin on both sides; a 508-pixel area gives
            // 508 - 2 * 22 = 464, with a fixed height of 90.
            m_connectionString.Size =
                new Size(m_pContent.ClientSize.Width - m_connectionStringLabel.Location.X * 2,
                                    s_connectionStringHeight);
        }

        /// <summary>
        /// Focus on the suppConnectionsComboBox
        /// </summary>
        /// <param name="e">Event Args</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Passes focus on to the connections list whenever the panel itself receives focus.
            this.ActiveControl = m_suppConnectionsComboBox;
        }

        /// <summary>
        /// Records the last selected index on the combobox
        /// </summary>
        /// <param name="e">Event Args</param>
        protected override void OnLostFocus(EventArgs e)
        {
            // Records the list's selection at the moment focus leaves the panel.
            this.m_selectConnectionIndex = this.m_suppConnectionsComboBox.SelectedIndex;
        }

        private void OnNewConnectionButtonClick(object sender, EventArgs e)
        {
            try
            {
                string newConnectionName;
                string newConnectionString;
                // A true result means the dialog returned a name and a connection string.
                if (OracleProviderInterfaceImpTblUtilities.LaunchImportTablesConnectionDialog(
                    out newConnectionName, out newConnectionString))
                {
                    // Items.Add appends the name without checking for an existing entry of the
                    // same name and returns the new index.
                    int sid = m_suppConnectionsComboBox.Items.Add(newConnectionName);

                    // Selecting the new entry raises SelectedIndexChanged; the line after it then
                    // sets the box to the string returned by the dialog.
                    m_suppConnectionsComboBox.SelectedIndex = sid;

                    m_connectionString.Text = newConnectionString;

                    this.ActiveControl = m_suppConnectionsComboBox;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported to the user in a generic message box; the
                // list is left as it was unless the failure came after the name was added.
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVImpTblConnectionPanel.OnNewConnectionButtonClick",
                    "Exception when creating and adding a new connection.",
                    0, ex);

                OracleUILGlobal.VSGPkg.ShowMessageBox(
                    OracleSVCRes.GetString(OracleRESStr.CaptionImpTblDialog),
                    OracleSVCRes.GetString(OracleRESStr.MsgErrorOpeningConnection),
                    0,
                    OracleVSGMsgBoxBtns.Ok,
                    OracleVSGMsgBoxBtn.Ok,
                    OracleVSGMsgBoxIcon.NoIcon);
            }
        }

        private void OnConnectionStringButtonClick(object sender, EventArgs e)
        {
            // Each click switches between the collapsed state (text "+", box hidden) and the
            // expanded state (text "-", box shown).
            if (m_bShowConnectionString)
            {
                this.m_connectionStringButton.Text = "+";
                this.m_bShowConnectionString = false;
                this.m_connectionString.Visible = false;
            }
            else
            {
                this.m_connectionStringButton.Text = "-";
                this.m_bShowConnectionString = true;
                this.m_connectionString.Visible = true;
            }
        }

        private void OnSuppConnectionsSelectedIndexChanged(object sender, EventArgs e)
        {
            //get the selected object name

            try
            {
                // When the selection is cleared to -1, indexing the items throws, and the catch
                // below blanks the string box.
                string selectedConnectionName =
                    m_suppConnectionsComboBox.Items[m_suppConnectionsComboBox.SelectedIndex]
                        as string;

                //find the connection by name. We should always set the selected import
                //table source to a single connection.
                OracleProviderInterfaceConnectionInformation selConnInfo =
                    OracleProviderInterfaceConnectionInformation.FindConnection(
                        selectedConnectionName,
                        OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchStringType.ConnectionName,
                        OracleProviderInterfaceConnectionInformation.OracleProviderConnectionSearchProviderType.AllProviders);

                // If no connection matches the name, the box keeps its previous text.
                if (selConnInfo != null)
                {
                    m_connectionString.Text = selConnInfo.ConnectionDisplayString;
                }
            }
            catch (Exception ex)
            {
                // Any failure blanks the string box so that it never shows the string of a
                // different connection.
                m_connectionString.Text = String.Empty;

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    "OracleUIVImpTblConnectionPanel.OnSuppConnectionsSelectedIndexChanged",
                    "Exception when user connection selection changed in the connections combobox.", 0, ex);
            }
        }

        private void InitializeComponent2()
        {
            // Sets up and wires the controls; the sizes and positions here are only initial
            // values, because OnSizeChanged moves every control.
            this.m_suppConnectionsComboBox = new System.Windows.Forms.ComboBox();
            this.m_newConnectionButton = new System.Windows.Forms.Button();
            this.m_connectionStringButton = new System.Windows.Forms.Button();
            this.m_connectionStringLabel = new System.Windows.Forms.Label();
            this.m_connectionString = new System.Windows.Forms.TextBox();
            this.m_selectConnectionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            //
            // m_selectConnectionLabel
            //
            this.m_selectConnectionLabel.Location = new System.Drawing.Point(3, 14);
            this.m_selectConnectionLabel.Name = "m_selectConnectionLabel";
            this.m_selectConnectionLabel.Size = new System.Drawing.Size(94, 13);
            this.m_selectConnectionLabel.TabIndex = 0;
            this.m_selectConnectionLabel.Text = "Select Connection";

            //
            // suppConnectionsComboBox
            //
            this.m_suppConnectionsComboBox.FormattingEnabled = true;
            this.m_suppConnectionsComboBox.Location = new System.Drawing.Point(6, 30);
            this.m_suppConnectionsComboBox.Name = "&wm_suppConnectionsComboBox";
            this.m_suppConnectionsComboBox.Size = new System.Drawing.Size(368, 21);
            this.m_suppConnectionsComboBox.TabIndex = 1;
            // DropDownList stops free typing, so the selected item is always one of the strings
            // added to the list.
            this.m_suppConnectionsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Keeps the string box in step with every change of selection, whether made by the
            // user or in code.
            this.m_suppConnectionsComboBox.SelectedIndexChanged +=
                new System.EventHandler(this.OnSuppConnectionsSelectedIndexChanged);

            //
            // newConnectionButton
            //
            this.m_newConnectionButton.Location = new System.Drawing.Point(378, 28);
            this.m_newConnectionButton.Name = "m_newConnectionButton";
            this.m_newConnectionButton.Size = new System.Drawing.Size(130, 23);
            this.m_newConnectionButton.TabIndex = 2;
            this.m_newConnectionButton.UseVisualStyleBackColor = true;
            this.m_newConnectionButton.Click +=
                new System.EventHandler(this.OnNewConnectionButtonClick);


            //
            // connectionStringButton
            //
            this.m_bShowConnectionString = false;
            // The toggle starts collapsed to match the box's initial Visible = false and
            // m_bShowConnectionString = false.
            this.m_connectionStringButton.Location = new System.Drawing.Point(0, 28);
            this.m_connectionStringButton.Name = "m_connectionStringButton";
            this.m_connectionStringButton.TabIndex = 3;
            this.m_connectionStringButton.Text = "+";
            this.m_connectionStringButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.m_connectionStringButton.Font = new System.Drawing.Font("Tahoma", 7F);
            this.m_connectionStringButton.AutoSize = false;
            this.m_connectionStringButton.Size = new System.Drawing.Size(19, 19);
            this.m_connectionStringButton.UseVisualStyleBackColor = true;
            this.m_connectionStringButton.Click +=
                new System.EventHandler(this.OnConnectionStringButtonClick);

            //
            // connectionStringLabel
            //
            this.m_connectionStringLabel.Location = new System.Drawing.Point(14, 66);
            this.m_connectionStringLabel.Name = "m_connectionStringLabel";
            this.m_connectionStringLabel.Size = new System.Drawing.Size(91, 13);
            this.m_connectionStringLabel.TabIndex = 4;
            this.m_connectionStringLabel.Text = "Connection String";

            //
            // connectionString
            //
            this.m_connectionString.AcceptsReturn = true;
            this.m_connectionString.AcceptsTab = true;
            this.m_connectionString.BackColor = System.Drawing.SystemColors.Control;
            this.m_connectionString.Location = new System.Drawing.Point(17, 82);
            this.m_connectionString.Multiline = true;
            this.m_connectionString.Name = "m_connectionString";
            // The box only displays connection details; it is read-only and is skipped by Tab
            // (TabStop false).
            this.m_connectionString.ReadOnly = true;
            this.m_connectionString.Size = new System.Drawing.Size(477, 89);
            this.m_connectionString.Visible = false;
            this.m_connectionString.TabIndex = 5;
            this.m_connectionString.TabStop = false;

            // The controls go into the base class's content panel, whose client width drives
            // OnSizeChanged.
            this.m_pContent.Controls.Add(this.m_selectConnectionLabel);
            this.m_pContent.Controls.Add(this.m_connectionStringButton);
            this.m_pContent.Controls.Add(this.m_connectionString);
            this.m_pContent.Controls.Add(this.m_connectionStringLabel);
            this.m_pContent.Controls.Add(this.m_newConnectionButton);
            this.m_pContent.Controls.Add(this.m_suppConnectionsComboBox);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "OracleUIVImpTblConnectionPanel";


            // Localised texts replace the literal captions set above, and AutoSize lets each
            // control fit them; OnSizeChanged then uses the button's auto-sized width.
            m_selectConnectionLabel.Text = OracleSVCRes.GetString(OracleRESStr.MsgChooseConnection);
            m_selectConnectionLabel.AutoSize = true;

            m_newConnectionButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionNewConnection2);
            m_newConnectionButton.AutoSize = true;

            m_connectionStringLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionString);
            m_connectionStringLabel.AutoSize = true;

            // The box shows the caption text until Init or a selection replaces it with a
            // connection string.
            m_connectionString.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionConnectionString);

            // Layout resumes without an immediate pass, and PerformLayout then applies the pending
            // changes once.
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
