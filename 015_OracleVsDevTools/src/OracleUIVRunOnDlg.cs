/*
 * Shows a list of connections that comes from the logic-layer dialog object, lets the user pick
 * one, and exposes the chosen item's name and connection string through two properties. The
 * constructor builds the controls, replaces their captions with resource strings, fills the list
 * with an icon per connection type, and then registers tooltips. Adding a new reference opens the
 * add-connection dialog. If an item with the same name and an equal connection string already
 * exists, that item is selected; otherwise the connection is registered with the logic object and
 * added as a new selected item. OK stays disabled until something is selected.
 */
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Data.Common;

	/// <summary>
	/// Dialog to choose the database reference or connection to run scripts on.
	/// </summary>
  public class OracleUIVRunOnDlg : OracleUIVDialogBase
  {
		/// <summary>
		/// Logic-side counterpart: it supplies the initial connection list and is told about every
		/// connection added here.
		/// </summary>
		private OracleUILRunOnDlg				m_uilRunOnDlg;

    private System.Windows.Forms.Label m_dlgLabel;
    private System.Windows.Forms.ListView m_connectionList;
    private System.Windows.Forms.Button m_addNewRefButton;
    private System.Windows.Forms.Button m_okButton;
    private System.Windows.Forms.Button m_cancelButton;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public OracleUIVRunOnDlg(OracleUILRunOnDlg uilRunOnDlg)
		{
			m_uilRunOnDlg = uilRunOnDlg;

      InitializeComponent();

			// Must run after InitializeComponent, because it sets text on the controls created
			// there; its resource strings override the designer captions.
			InitializeFromResourceFile();	
			LoadConnectionList(m_uilRunOnDlg.GetConnectionList());
      OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
		}

		private void OnAddNewRefButton_Click(object sender, System.EventArgs e)
		{
			string		connectionrefname			= String.Empty;
			string		connectionstr				= String.Empty;
			string		connectionurl				= String.Empty;

      try
      {
        System.Guid				employerguid			= System.Guid.Empty;
        OracleProviderInterfaceUtilities.LaunchAddConnectionDialog(true,
          out connectionrefname, out employerguid);

        // A null name from the add dialog is turned into an empty string so that the empty check
        // below returns early.
        if (connectionrefname != null)
        {	
          OracleProviderInterfaceUtilities.GetConnectionString(connectionrefname, out
            connectionurl, out connectionstr);
        }
        else
        {
          connectionrefname = string.Empty;
        }
      }
      catch (OracleIntEx ex)
      {
        // A user cancel is swallowed and leaves the name and connection string empty, so the
        // method returns without changes; any other interface exception propagates.
        if (ex.ExType != OracleIntExType.UserCancel)
          throw;
      }

			// nothing to add without a name and a connection string
			if (connectionrefname==string.Empty || connectionstr==string.Empty)
				return;

			// search existing in list view
			ListViewItem		selectitem				= OracleUIVHelper.FindListViewItemWithText(m_connectionList, connectionrefname, false);

			// there is a item with same name in the list, need compare connection string
			if (selectitem != null)
      {
        bool bEqual = false;
        // Tag holds the connection string stored when the item was loaded or added; the strings
        // are compared by the project services rather than by plain string equality.
        OracleUILGlobal.VSGPkg.DBProjectServices.CompareConnectionStrings(out bEqual, (string) selectitem.Tag, connectionstr);
				if (bEqual)
				{
					selectitem.Selected  = true;
				}
				else
				{
					selectitem.Selected  = false;
				}
			}   // there is a item with same name in the list, need compare connection string

			// not found in the list, need create new one
			if (selectitem==null || (!selectitem.Selected) )
			{
				// Here Selected carries the comparison result: a same-named item whose connection
				// string differs stays unselected, so a second item with the same name is
				// appended.
				m_uilRunOnDlg.AddConnectionString(connectionrefname, connectionstr, 
					OracleUILRunOnDlgConnType.ExplorerConnection);

				// insert the new node
        ListViewItem			newListViewItem			= new ListViewItem();
				newListViewItem.Text				= connectionrefname;
				newListViewItem.Tag					= connectionstr;
				newListViewItem.ImageIndex			= 0;

				// insert the item into list view
				ListViewItem		addListViewItem			= m_connectionList.Items.Add(newListViewItem);
				if (addListViewItem != null)
				{
					addListViewItem.Selected		= true;
				}
			} // not found in the list, need create new one
		}

		private void LoadConnectionList(ArrayList conns)
		{
			// create image list
			ImageList		newImageList		= new System.Windows.Forms.ImageList();
			newImageList.ImageSize				= new System.Drawing.Size(16, 16);
			newImageList.ColorDepth				= ColorDepth.Depth8Bit;
			newImageList.TransparentColor		= Color.Magenta;

			// The order in which images are added fixes their indexes (0 connection, 1 database
			// reference, 2 default reference), and the switch below relies on those indexes.
			Bitmap			imageBMP			= OracleSVCRes.GetBitmap(OracleRESBmp.OracleDBProjectConnection);
			newImageList.Images.Add(imageBMP);

			imageBMP							= OracleSVCRes.GetBitmap(OracleRESBmp.OracleDBProjectDBRef);
			newImageList.Images.Add(imageBMP);

			imageBMP							= OracleSVCRes.GetBitmap(OracleRESBmp.OracleDBProjectDBDefRef);
			newImageList.Images.Add(imageBMP);

			m_connectionList.SmallImageList		= newImageList;

			// display the list search string -> element
			foreach (OracleUILRunOnDlgConnInfo		connInfo		in conns)
			{
        ListViewItem		newListViewItem			= new ListViewItem();
				newListViewItem.Text				= connInfo.m_connName;
				newListViewItem.Tag					= connInfo.m_connString;
				newListViewItem.ImageIndex			= 0;

				// Explorer connections, temporary references and unknown types all end up with
				// icon 0.
				switch(connInfo.m_connType)
				{	
					case OracleUILRunOnDlgConnType.DefaultDatabaseReference:
						newListViewItem.ImageIndex			= 2;
						break;
					case OracleUILRunOnDlgConnType.DatabaseReference:
						newListViewItem.ImageIndex			= 1;
						break;
					case OracleUILRunOnDlgConnType.ExplorerConnection:
						newListViewItem.ImageIndex			= 0;
						break;
					case OracleUILRunOnDlgConnType.TemporaryReference:
						newListViewItem.ImageIndex			= 0;
						break;
					default:
						break;
				}

				m_connectionList.Items.Add(newListViewItem);
			}
		}

    public string SelectedConnStr
    {
      get 
      {
        string  sSelectedConnStr = string.Empty;
        ListView.SelectedListViewItemCollection lvColl = this.m_connectionList.SelectedItems;
        if (lvColl.Count > 0)
        {
          // MultiSelect is off, so at most one item can be selected; with none selected this
          // returns an empty string.
          sSelectedConnStr = ((string)lvColl[0].Tag);
        }

        return sSelectedConnStr;
      }
    }

    public string SelectedConnection
    {
      get
      {
        string sSelectedConnectin = string.Empty;
        ListView.SelectedListViewItemCollection lvColl = this.m_connectionList.SelectedItems;
        if (lvColl.Count > 0)
        {
          // Returns the display name of the same selected item, or an empty string when nothing is
          // selected.
          sSelectedConnectin = ((ListViewItem)lvColl[0]).Text;
        }

        return sSelectedConnectin;
      }
    }

		#region	Windows Form Designer generated code
		void InitializeComponent()
		{
      this.m_dlgLabel = new System.Windows.Forms.Label();
      this.m_connectionList = new System.Windows.Forms.ListView();
      this.m_addNewRefButton = new System.Windows.Forms.Button();
      this.m_okButton = new System.Windows.Forms.Button();
      this.m_cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // m_dlgLabel
      // 
      this.m_dlgLabel.Location = new System.Drawing.Point(9, 13);
      this.m_dlgLabel.Name = "m_dlgLabel";
      this.m_dlgLabel.Size = new System.Drawing.Size(269, 26);
      this.m_dlgLabel.TabIndex = 0;
      this.m_dlgLabel.Text = "Choose a Database Reference or Connection to run the scripts";

      // 
      // m_connectionList
      // 
      this.m_connectionList.Location = new System.Drawing.Point(14, 54);
      this.m_connectionList.Name = "m_connectionList";
      this.m_connectionList.Size = new System.Drawing.Size(263, 160);
      this.m_connectionList.TabIndex = 1;
      this.m_connectionList.SelectedIndexChanged += new System.EventHandler(this.OnConnectionList_SelectedIndexChanged);
      this.m_connectionList.FullRowSelect = true;
      this.m_connectionList.HideSelection = false;
      this.m_connectionList.LabelWrap = false;
      this.m_connectionList.MultiSelect = false;
      this.m_connectionList.View = System.Windows.Forms.View.List;
      
      // 
      // m_addNewRefButton
      // 
      this.m_addNewRefButton.Location = new System.Drawing.Point(14, 220);
      this.m_addNewRefButton.Name = "m_addNewRefButton";
      this.m_addNewRefButton.Size = new System.Drawing.Size(163, 29);
      this.m_addNewRefButton.TabIndex = 2;
      this.m_addNewRefButton.Text = "&Add New Reference ...";
      this.m_addNewRefButton.Click += new System.EventHandler(this.OnAddNewRefButton_Click);
      // 
      // m_okButton
      // 
      this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_okButton.Enabled = false;
      this.m_okButton.Location = new System.Drawing.Point(120, 256);
      this.m_okButton.Name = "m_okButton";
      this.m_okButton.Size = new System.Drawing.Size(75, 23);
      this.m_okButton.TabIndex = 3;
      this.m_okButton.Text = "OK";
      // 
      // m_cancelButton
      // 
      this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_cancelButton.Location = new System.Drawing.Point(202, 256);
      this.m_cancelButton.Name = "m_cancelButton";
      this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
      this.m_cancelButton.TabIndex = 4;
      this.m_cancelButton.Text = "Cancel";
      
      // 
      // OracleUIVRunOnDlg
      // 
      this.CancelButton = this.m_cancelButton;
      this.AcceptButton = this.m_okButton;
      this.ClientSize = new System.Drawing.Size(292, 289);
      this.Controls.Add(this.m_cancelButton);
      this.Controls.Add(this.m_okButton);
      this.Controls.Add(this.m_addNewRefButton);
      this.Controls.Add(this.m_connectionList);
      this.Controls.Add(this.m_dlgLabel);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OracleUIVRunOnDlg";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Text = "Run On";
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      this.ResumeLayout(false);

		}
		#endregion	Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The components container is disposed only on an explicit Dispose, not during finalization.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void OnConnectionList_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Because OK starts disabled and is also the AcceptButton, the dialog cannot be accepted
      // with OK or Enter until a connection is chosen.
      if (m_connectionList.SelectedItems.Count > 0)
        m_okButton.Enabled = true;
      else
        m_okButton.Enabled = false;
    }
    
		#region	Private events
		/// <summary>
		/// 
		///		HelpRequest Event Handler
		/// 
		/// </summary>
		private void OnHelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			// Try to display the F1 help
			try
			{
				DisplayF1Help("Oracle.ODT.VSDevTools.Run_On_Dialog_Box");
			}
			catch( Exception ex )
			{
				// When help fails, the error is logged and the request is left unhandled, so
				// default help handling can still run.
				OracleSVCDbg.WriteLine( ex );
				e.Handled = false;
				return;
			}

			// Help request handled though
			e.Handled = true;
		}

		private void InitializeFromResourceFile()
		{
			// form title text
			Text										= OracleSVCRes.GetString(OracleRESStr.CaptionRunOnDialog);

			m_dlgLabel.Text								= OracleSVCRes.GetString(OracleRESStr.LblCaptionRunOnDlgText);
			m_addNewRefButton.Text						= OracleSVCRes.GetString(OracleRESStr.LblCaptionDBProjAddNewRef);
			m_okButton.Text								= OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
			m_cancelButton.Text							= OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
		}
    #endregion Private events
  }
}
