/*
 * A modal dialog lets the user pick one connection name to add as a database reference. A logic
 * object supplies the list of connections and the project's existing references, and receives the
 * choice. The constructor builds the controls, replaces their captions with resource text, fills
 * the list and selects the first entry. The Add New Reference button opens the add-connection
 * dialog and rejects a new connection whose name or connection string already matches a listed
 * item or a project reference; otherwise it adds and selects it. When the dialog closes with OK,
 * the selected name is written back to the logic object, or the close is cancelled with a warning.
 */
using Microsoft.VisualStudio.Shell.Interop;
using Oracle.VsDevTools.DDEX_Interface;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Oracle.VsDevTools
{
    internal class OracleUIVAddDBRefDialog : OracleUIVDialogBase
	{
        /// <summary>
        /// Supplies Connections and the two duplicate lookups, and receives DBRefName on OK. It
        /// stays null when the parameterless constructor is used.
        /// </summary>
        private OracleUILAddDBRefDialog
            m_uilAddDBRefDialog         = null;
        private Button
            m_okButton                  = null;
        private Button
            m_cancelButton              = null;
        private Label
            m_availableRefsLabel        = null;
        private Button
            m_addNewRefButton           = null;
        private ListView
            m_availableRefsListView     = null;
        private Container
            components                  = null;
        private Label
            m_chooseConnLabel           = null;
        private ColumnHeader
            AddDBRefColumn              = null;
        /// <summary>
        /// The item currently painted with highlight colors, remembered so its colors can be
        /// restored when the selection moves.
        /// </summary>
        private ListViewItem selectedItem = null;

        /// <summary>
        /// Builds the controls only: no resource captions, no connections, and no logic object.
        /// </summary>
        public OracleUIVAddDBRefDialog()
        {
            InitializeComponent();
        }

        internal OracleUIVAddDBRefDialog(
            OracleUILAddDBRefDialog uilAddDBRefDialog)
        {
            // Order matters here. The controls must exist before their captions are set. The logic
            // object must be stored before InitializeConnections reads Connections. The list must
            // be filled before InitializeListView can select its first item.
            InitializeComponent();
            InitializeFromResourceFile();
            m_uilAddDBRefDialog = uilAddDBRefDialog;

            InitializeConnections();
            InitializeListView();

            OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
        }

        /// <summary>
        /// Initialize the listview control
        /// </summary>
        private void InitializeListView()
        {
            // Specify the width of the control based on longest string inserted.
            m_availableRefsListView.Columns[0].Width = -2;
            // Because Sorting is Ascending, item 0 is the alphabetically first connection. An
            // empty list leaves nothing selected, so OK then triggers the no-connection warning in
            // DialogClosing.
            if (m_availableRefsListView.Items.Count > 0)
            {
                m_availableRefsListView.Items[0].Selected = true;
                m_availableRefsListView.Focus();
            }            
        }

        /// <summary>
        /// Initialize the dialog with the strings in the resource file logical to this dialog
        /// </summary>
        private void InitializeFromResourceFile()
        {
            // Overwrites the designer's default English captions with resource strings.
            Text = OracleSVCRes.GetString(OracleRESStr.CaptionAddDBRefDialog);
            m_chooseConnLabel.Text =
                OracleSVCRes.GetString(OracleRESStr.LblCaptionDBProjChooseConn);
            m_availableRefsLabel.Text =
                OracleSVCRes.GetString(OracleRESStr.LblCaptionDBProjAvailableRefs);
            m_addNewRefButton.Text =
                OracleSVCRes.GetString(OracleRESStr.LblCaptionDBProjAddNewRef);
            m_okButton.Text =
                OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
            m_cancelButton.Text =
                OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
        }

        /// <summary>
        /// Initialize the list view with the list of connections the user can select from
        /// </summary>
        private void InitializeConnections()
        {
            // Create and populate the image list
            ImageList iconsList;
            // Holds one 16x16 image at index 0, and every row uses that index. Magenta pixels in
            // the bitmap are drawn transparent.
            iconsList = new ImageList();
            iconsList.ImageSize = new Size(16, 16);
            iconsList.ColorDepth = ColorDepth.Depth8Bit;
            iconsList.TransparentColor = Color.Magenta;
            Bitmap bitmap = OracleSVCRes.GetBitmap(OracleRESBmp.OracleDBProjectConnection);
            iconsList.Images.Add(bitmap);

            m_availableRefsListView.SmallImageList = iconsList;

            // Each connection name becomes one single-column row. The list's ascending sort
            // decides the display order, not the array order.
            string[] conns = m_uilAddDBRefDialog.Connections;
           
            foreach( string conn in conns )
            {
                m_availableRefsListView.Items.Add(
                    new ListViewItem(new string[] { conn } , 
                        0,
                        SystemColors.WindowText,
                        SystemColors.Window,
                        null)); 
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit dispose, not during finalization.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_chooseConnLabel = new System.Windows.Forms.Label();
            this.m_availableRefsListView = new System.Windows.Forms.ListView();
            this.AddDBRefColumn = new System.Windows.Forms.ColumnHeader();
            this.m_availableRefsLabel = new System.Windows.Forms.Label();
            this.m_addNewRefButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_chooseConnLabel
            // 
            this.m_chooseConnLabel.Location = new System.Drawing.Point(8, 8);
            this.m_chooseConnLabel.Name = "m_chooseConnLabel";
            this.m_chooseConnLabel.Size = new System.Drawing.Size(248, 31);
            this.m_chooseConnLabel.TabIndex = 5;
            this.m_chooseConnLabel.Text = "Choose a database connection to be added as a database reference.";
            // 
            // m_availableRefsListView
            // 
            this.m_availableRefsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.AddDBRefColumn});
            this.m_availableRefsListView.FullRowSelect = true;
            this.m_availableRefsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_availableRefsListView.HideSelection = true;
            this.m_availableRefsListView.LabelWrap = false;
            this.m_availableRefsListView.Location = new System.Drawing.Point(8, 80);
            this.m_availableRefsListView.MultiSelect = false;
            this.m_availableRefsListView.Name = "m_availableRefsListView";
            this.m_availableRefsListView.Size = new System.Drawing.Size(277, 144);
            this.m_availableRefsListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_availableRefsListView.TabIndex = 15;
            this.m_availableRefsListView.View = System.Windows.Forms.View.Details;
            this.m_availableRefsListView.DoubleClick += new System.EventHandler(this.OnAddNewRef_DoubleClick);
            this.m_availableRefsListView.SelectedIndexChanged += new System.EventHandler(this.OnAddNewRef_SelectedIndexChanged);
            // 
            // AddDBRefColumn
            // 
            this.AddDBRefColumn.Text = "AddDBRefCol";
            this.AddDBRefColumn.Width = 273;
            // 
            // m_availableRefsLabel
            // 
            this.m_availableRefsLabel.Location = new System.Drawing.Point(8, 48);
            this.m_availableRefsLabel.Name = "m_availableRefsLabel";
            this.m_availableRefsLabel.Size = new System.Drawing.Size(128, 23);
            this.m_availableRefsLabel.TabIndex = 10;
            this.m_availableRefsLabel.Text = "Available &References:";
            this.m_availableRefsLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // m_addNewRefButton
            // 
            this.m_addNewRefButton.Location = new System.Drawing.Point(8, 232);
            this.m_addNewRefButton.Name = "m_addNewRefButton";
            this.m_addNewRefButton.Size = new System.Drawing.Size(176, 23);
            this.m_addNewRefButton.TabIndex = 20;
            this.m_addNewRefButton.Text = "&Add New Reference...";
            this.m_addNewRefButton.Click += new System.EventHandler(this.OnAddNewRef_Click);
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Location = new System.Drawing.Point(128, 264);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.TabIndex = 25;
            this.m_okButton.Text = "OK";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(210, 264);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.TabIndex = 30;
            this.m_cancelButton.Text = "Cancel";
            // 
            // OracleUIVAddDBRefDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(294, 293);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_addNewRefButton);
            this.Controls.Add(this.m_availableRefsLabel);
            this.Controls.Add(this.m_availableRefsListView);
            this.Controls.Add(this.m_chooseConnLabel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Name = "OracleUIVAddDBRefDialog";
            this.Text = "Add Database Reference";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DialogClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Event handler to launch add connection dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAddNewRef_Click(object sender, EventArgs e)
        {            
            // These stay null unless the add-connection dialog returns a connection. A null
            // strConn skips all of the adding logic below.
            string strConn = null;
            string strConnStr = null;

            try
            {
                // Settings for dialog
                bool isDesigner = false;
                Guid providerGuid = Guid.Empty;
                string providerName = null;

                //launch the add new connection dialog
                OracleProviderInterfaceUtilities.LaunchAddConnectionDialog(
                    isDesigner, out strConn, out providerGuid);

                //Get the connection string attributes using the name
                OracleProviderInterfaceUtilities.GetConnectionString(
                    strConn, out strConnStr, out providerName);

            }
            catch(OracleIntEx ex)
            {
                // A user cancel is swallowed quietly. Any other integration error is logged to the
                // activity log and rethrown to the caller.
                if (ex.ExType != OracleIntExType.UserCancel)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVAddDBRefDialog.OnAddNewRef_Click", "Exception when launching add connection dialog and getting connection string to add new reference", 0, ex);
                    //Any exception other than user cancel needs to be rethrown
                    throw ex;
                }                
            }
                       

            // Three duplicate checks run in order: an exact, case-sensitive match with a listed
            // item's text, a project reference with the same name, and a project reference with
            // the same connection string.
            if (strConn != null)
            {
                foreach (ListViewItem item in m_availableRefsListView.Items)
                {
                    // A connection already in the list is not added twice. The existing row is
                    // selected instead, and no message is shown.
                    if (item.Text ==  strConn)//already exists with the same name
                    {
                        // Make the connection as selected.
                        item.Selected = true;
                        return;
                    }
                }

                //if a db ref with the same name already exists in the project, show a dialog
                string refName = m_uilAddDBRefDialog.FindDBRefByName(strConn);
                // The lookup returns string.Empty when there is no match. Otherwise it returns the
                // existing reference's name, which goes into the error message.
                if (refName != string.Empty)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleUIVAddDBRefDialog.OnAddNewRef_Click", string.Format("A database reference with connection name  <{0}> already exists in the project", refName), 0, null);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDuplicateDBRefName),refName),
                        0, //no help topic
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Critical);
                    return;
                }

                // strConnStr came from GetConnectionString for the new connection. This catches a
                // reference with a different name that points at the same connection.
                refName = m_uilAddDBRefDialog.FindDBRefByConnStr(strConnStr);
                ////if a db ref with the same conn string already exists in the project, do not add the ref, show dialog
                // Compare the connection strings instead of just the data source (as is being done above)
                // to mimic compare with db refs already existing in the project.
                if (refName != string.Empty)
                {
                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.INFO, "OracleUIVAddDBRefDialog.OnAddNewRef_Click", string.Format("A database reference with connection string  <{0}> already exists in the project", refName), 0, null);
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        string.Format(OracleSVCRes.GetString(OracleRESStr.MsgDuplicateDBRef), refName),
                        0, //no help topic
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Critical);
                        return;
                }


                // The row is added with image 0 and placed by the list's sort. Selecting it raises
                // SelectedIndexChanged, which moves the highlight colors to it.
                ListViewItem newConnection = m_availableRefsListView.Items.Add(strConn, 0);//connection name
                newConnection.Selected = true;
            }
        }

        /// <summary>
        /// Event handler for dialog closing event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing is allowed by default, so Cancel and the window's close button pass without
            // any checks.
            e.Cancel = false;

            // Validate the user input
            if (this.DialogResult == DialogResult.OK)
            {
                string refName = string.Empty;
                // MultiSelect is off, so at most one item is selected and the first one found is
                // the choice.
                foreach (ListViewItem item in m_availableRefsListView.Items)
                {
                    if (item.Selected == true)
                    {
                        refName = item.Text;
                        break;
                    }
                }
                
                // With nothing selected, a warning is shown and Cancel keeps the dialog open, so
                // the logic object never gets an empty DBRefName.
                if(refName.Length == 0 )
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        OracleSVCRes.GetString(OracleRESStr.MsgDBProjNoConn),
                        0, //no help topic
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning);

                    e.Cancel = true;
                    return;
                }

                // Store the user's input in the DBRefName property
                m_uilAddDBRefDialog.DBRefName = refName;
            }
        }

        /// <summary>
        /// Event handler for f1 help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                // The text is the help keyword that selects the topic for this dialog.
                DisplayF1Help("Oracle.ODT.VSDevTools.Add_Database_Reference_Dialog");
            }
            catch(Exception ex)
            {
                OracleSVCDbg.WriteLine(ex);
                // When help fails, Handled stays false, so the form's default help handling still
                // runs.
                e.Handled = false;
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleUIVAddDbRefDialog.OnHelpRequested", "Exception when launching F1 help for the Add Database Reference dialog", 0, ex);
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Handles list view selection changed event.
        /// </summary>
        private void OnAddNewRef_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update the item's highlighted back and fore colors to the Visual Studio colors for selection.
            ListView listView = sender as ListView;
            // Colors are set on the item itself, so the choice stays visible even when the list
            // loses focus and HideSelection hides the native highlight. When the selection is
            // cleared, the last item keeps its colors.
            if (listView.SelectedItems.Count > 0)
            {
                // Reset the colors for the previous selected item, if applicable.
                if (selectedItem != null)
                {
                    selectedItem.BackColor = SystemColors.Window;
                    selectedItem.ForeColor = SystemColors.WindowText;
                }
                selectedItem = listView.SelectedItems[0];
                selectedItem.BackColor = SystemColors.Highlight;
                selectedItem.ForeColor = SystemColors.HighlightText; 
            }
        }

        /// <summary>
        /// Handles the item double click event; perform the same function as 
        /// the Ok button.
        /// </summary>
        private void OnAddNewRef_DoubleClick(object sender, EventArgs e)
        {
            // Setting DialogResult and closing raises Closing, so a double-click goes through the
            // same DialogClosing validation as the OK button.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
	}            
}
