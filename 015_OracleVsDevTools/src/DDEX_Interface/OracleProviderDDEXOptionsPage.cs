using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Oracle.VsDevTools;
using Oracle.VsDevTools.DDEX_Interface;
using System.Collections.Generic;
using Microsoft.VisualStudio.VSHelp;

namespace Oracle.VsDevTools.DDEX_Interface
{
  /// <summary>
  /// OracleProviderDDEXOptionsPage is the .NET class implementing our Windows
  /// Forms based Package Options Page user control.  When the Dialog Page
  /// for our package is activated, this control will be displayed and will
  /// interact with the user.
  /// </summary>
  public class OracleProviderDDEXOptionsPage : System.Windows.Forms.UserControl
  {
    #region Private Instance Variables
    /// <summary>
    /// Cached option data read from storage; WriteValuesToRegistry writes the checkbox states back
    /// into these same entries, so it must hold the data the list was filled from.
    /// </summary>
    private OracleProviderDDEXOptionsData m_vDDEXOptionsData = null;
    private System.Windows.Forms.CheckedListBox m_SENodesVisibilityCheckedListBox;
    private System.Windows.Forms.Button m_ClearAll;
    private System.Windows.Forms.Button m_SelectAll;
    private System.Windows.Forms.GroupBox m_OptionPageGroupBox;
    private System.Windows.Forms.Label m_SENodesVisibilityLabel;
    private System.Windows.Forms.Label m_vSEPageSizeLabel;
    private System.Windows.Forms.TextBox m_vSEPageSize;
    private System.Windows.Forms.GroupBox m_vPageNavigationGroupBox;
    #endregion
    #region Ctors and Dtors
    /// <summary>
    /// Constructor for the ProviderDDEXOptionsPage Windows Form user control
    /// class
    /// </summary>
    public OracleProviderDDEXOptionsPage()
    {
      // This call is required by the Windows.Forms Form Designer.
      InitializeComponent();

      // Runs after InitializeComponent, because the controls it sets text on only exist once that
      // call has created them.
      InitializeFromResourceFile();
      m_SENodesVisibilityCheckedListBox.CheckOnClick = true;

      // Now that component initialization is done,
      // let's read the value from storage and initialize the control
      ReadValuesFromRegistry();
    }
    #endregion

    #region Protected Overridable Methods
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// This method initializes all the controls from the resource file.
    /// </summary>
    private void InitializeFromResourceFile()
    {
      m_OptionPageGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSENodesSetting);
      m_SENodesVisibilityLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSEConnectionNodesVisibility);
      m_SelectAll.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionSelectAll);
      m_ClearAll.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionClearAll);
      m_vPageNavigationGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.LblServerExplorerNodes);
      m_vSEPageSizeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblMaxNumberOfDatabaseObjects);
    }

    /// <summary>
    /// F1 help for the page. If getting or showing help throws, the event is left unhandled so
    /// default help processing can still run.
    /// </summary>
    private void OnHelpRequested(object sender, HelpEventArgs helpevent)
    {
        try
        {
            Microsoft.VisualStudio.VSHelp.Help vsHelp = OracleUILGlobal.VSGPkg.ServiceProvider.GetHelp();
            if (vsHelp != null)
            {
                vsHelp.DisplayTopicFromF1Keyword("VS.ToolsOptionsPages.Oracle_Developer_Tools.Data_Connections");
                helpevent.Handled = true;
            }
        }
        catch (Exception e)
        {
            OracleSVCDbg.WriteLine(e);
            helpevent.Handled = false;
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Click event handler of the m_SelectAll button.
    /// Checks all the node types in the list.
    /// </summary>
    private void OnSelectAll(object sender, System.EventArgs e)
    {
      // Set the item state to Checked for all the node types in the list
      for (int i = 0; i < m_SENodesVisibilityCheckedListBox.Items.Count; i++)
      {
        m_SENodesVisibilityCheckedListBox.SetItemCheckState(i, CheckState.Checked);
      }
    }

    /// <summary>
    /// Click event handler of the m_ClearAll button.
    /// Unchecks all the node types in the list.
    /// </summary>
    private void OnClearAll(object sender, System.EventArgs e)
    {
      // Set the item state to Unchecked for all the node types in the list
      for (int i = 0; i < m_SENodesVisibilityCheckedListBox.Items.Count; i++)
      {
        m_SENodesVisibilityCheckedListBox.SetItemCheckState(i, CheckState.Unchecked);
      }
    }
    #endregion

    #region Internal Methods
    /// <summary>
    /// ReadValuesFromRegistry reads the DDEX option settings from the package
    /// user registry settings.
    /// </summary>
    internal void ReadValuesFromRegistry()
    {
      // Read and cache the current registry setting for the DDEX options
      m_vDDEXOptionsData = OracleProviderInterfaceUtilities.GetCurrentDDEXOptionData();

      // The list is cleared and refilled in the dictionary's enumeration order.
      // WriteValuesToRegistry maps checkbox index i back to the i-th entry in that same order, so
      // the dictionary must not be changed between the two calls.
      CheckedListBox.ObjectCollection visibilityItems = m_SENodesVisibilityCheckedListBox.Items;
      visibilityItems.Clear();

      foreach (OracleProviderNodesVisibilityEntry nodeVisibility in m_vDDEXOptionsData.SENodesVisibity.Values)
      {
        visibilityItems.Add(nodeVisibility.DisplayName, nodeVisibility.Visibility);
      }

      // Shows whatever is stored, even a value outside 100 to 5000; the range is only enforced
      // when the page is validated.
      m_vSEPageSize.Text = m_vDDEXOptionsData.NavigationPageSize.ToString();
    }

    /// <summary>
    /// WriteValuesToRegistry writes the DDEX option settings to the registry
    /// for the package user registry.
    /// </summary>
    internal void WriteValuesToRegistry()
    {
      // Index into the checked list, stepped in the same order the entries were added in
      // ReadValuesFromRegistry.
      int i = 0;
      
      foreach (OracleProviderNodesVisibilityEntry nodeVisibility in m_vDDEXOptionsData.SENodesVisibity.Values)
      {
        nodeVisibility.Visibility = m_SENodesVisibilityCheckedListBox.GetItemChecked(i++);
      }

      uint pageSize;
      // An empty or unparsable page size leaves the stored value unchanged. A parsed value is
      // stored without a range check here; the 100 to 5000 limit is applied only in
      // ValidateChildren.
      if (UInt32.TryParse(m_vSEPageSize.Text, out pageSize))
      {
        m_vDDEXOptionsData.NavigationPageSize = pageSize;
      }

      // Save the options to the registry.
      OracleProviderInterfaceUtilities.SaveDDEXOptionData(m_vDDEXOptionsData); 
    }

    /// <summary>
    /// This method gets called from the enclosing Options Page when the user
    /// deactivates UI. This message is defined in DialogPage (which is the 
    /// base class for ProviderDDEXOptionsPageProvider).  It is sent to us
    /// via the ProviderDDEXOptionsPageProvider.  Deactivation is cancelled
    /// when the page content is not valid.
    /// </summary>
    internal void OnDeactivate(System.ComponentModel.CancelEventArgs e)
    {
      // Cancelling deactivation keeps the user on this page until the page size is valid.
      e.Cancel = !ValidateChildren();
    }

    /// <summary>
    /// Returns false when the page size text is not a whole number from 100 to 5000 inclusive. An
    /// empty box passes, for example "" passes, "50" fails and "5000" passes. On failure it shows a
    /// message box and moves focus back to the text box.
    /// </summary>
    public override bool ValidateChildren()
    {
      string refFuncName = "OracleProviderDDEXOptionsPage.ValidateChildren";

      bool result = true;
      uint pagesize = 0;
      string strPageSize = null;

      // An empty box is accepted here, and WriteValuesToRegistry then keeps the previous page
      // size.
      if (m_vSEPageSize.Text.Length != 0)
      {
        try
        {
          strPageSize = m_vSEPageSize.Text;
          // Key filtering allows only digits, but pasted text can still fail to parse
          // (FormatException). A digit string beyond the uint range, such as "99999999999", throws
          // OverflowException, which the general catch below handles.
          pagesize = UInt32.Parse(strPageSize);
          if (pagesize < 100 || pagesize > 5000)
          {
            OracleUILGlobal.VSGPkg.ShowMessageBox(
                      OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                      string.Format(OracleSVCRes.GetString(OracleRESStr.MsgNavigationPageSizeRange), 100u, 5000u),
                      0u,
                      OracleVSGMsgBoxBtns.Ok,
                      OracleVSGMsgBoxBtn.Ok,
                      OracleVSGMsgBoxIcon.Critical);
            result = false;
            // Stops the text box from raising its own validation while focus is being forced back
            // to it.
            m_vSEPageSize.CausesValidation = false;
            m_vSEPageSize.Focus();
          }
        }
        catch (FormatException e)
        {
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                   refFuncName,
                                                   string.Format("Format Exception when converting navigation page size {0} to unsigned int", m_vSEPageSize.Text),
                                                   0,
                                                   e);
          OracleUILGlobal.VSGPkg.ShowMessageBox(
                      OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                      string.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidNavigationPageSize), strPageSize, 100u, 5000u),
                      0u,
                      OracleVSGMsgBoxBtns.Ok,
                      OracleVSGMsgBoxBtn.Ok,
                      OracleVSGMsgBoxIcon.Critical);
          result = false;
          m_vSEPageSize.CausesValidation = false;
          m_vSEPageSize.Focus();
        }
        catch (Exception e)
        {
          OracleSVCDbg.WriteLine(e);
          OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                 refFuncName,
                                                 string.Format("Exception when processing Oracle Developer Tools -> Data Connections Tools/Options page. Navigation page size {0} is out of range.", strPageSize),
                                                 0,
                                                 e);
          OracleUILGlobal.VSGPkg.ShowMessageBox(
                      OracleSVCRes.GetString(OracleRESStr.OracleDeveloperTools),
                      string.Format(OracleSVCRes.GetString(OracleRESStr.MsgNavigationPageSizeRange), 100u, 5000u),
                      0u,
                      OracleVSGMsgBoxBtns.Ok,
                      OracleVSGMsgBoxBtn.Ok,
                      OracleVSGMsgBoxIcon.Critical);
          result = false;
          m_vSEPageSize.CausesValidation = false;
          m_vSEPageSize.Focus();
        }
      }

      return result;
    }
    #endregion

    #region Windows Forms Component Code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Required method for Windows Forms Designer support. Do not modify 
    /// the contents of this method with the Windows Code Editor. Note
    /// that if you plan to overwrite this method, you must first copy 
    /// the contents of this method to your new InitializeComponents
    /// method.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_OptionPageGroupBox = new System.Windows.Forms.GroupBox();
      this.m_ClearAll = new System.Windows.Forms.Button();
      this.m_SelectAll = new System.Windows.Forms.Button();
      this.m_SENodesVisibilityLabel = new System.Windows.Forms.Label();
      this.m_SENodesVisibilityCheckedListBox = new System.Windows.Forms.CheckedListBox();
      this.m_vSEPageSizeLabel = new System.Windows.Forms.Label();
      this.m_vSEPageSize = new System.Windows.Forms.TextBox();
      this.m_vPageNavigationGroupBox = new System.Windows.Forms.GroupBox();
      this.m_OptionPageGroupBox.SuspendLayout();
      this.m_vPageNavigationGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_OptionPageGroupBox
      // 
      this.m_OptionPageGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_OptionPageGroupBox.Controls.Add(this.m_ClearAll);
      this.m_OptionPageGroupBox.Controls.Add(this.m_SelectAll);
      this.m_OptionPageGroupBox.Controls.Add(this.m_SENodesVisibilityLabel);
      this.m_OptionPageGroupBox.Controls.Add(this.m_SENodesVisibilityCheckedListBox);
      this.m_OptionPageGroupBox.Location = new System.Drawing.Point(0, 0);
      this.m_OptionPageGroupBox.Name = "m_OptionPageGroupBox";
      this.m_OptionPageGroupBox.Size = new System.Drawing.Size(395, 210);
      this.m_OptionPageGroupBox.TabIndex = 0;
      this.m_OptionPageGroupBox.TabStop = false;
      this.m_OptionPageGroupBox.Text = "Connection Options";
      // 
      // m_ClearAll
      // 
      this.m_ClearAll.Location = new System.Drawing.Point(278, 82);
      this.m_ClearAll.Name = "m_ClearAll";
      this.m_ClearAll.Size = new System.Drawing.Size(106, 25);
      this.m_ClearAll.TabIndex = 3;
      this.m_ClearAll.Text = "&Clear All";
      this.m_ClearAll.UseVisualStyleBackColor = true;
      this.m_ClearAll.Click += new System.EventHandler(this.OnClearAll);
      // 
      // m_SelectAll
      // 
      this.m_SelectAll.Location = new System.Drawing.Point(278, 51);
      this.m_SelectAll.Name = "m_SelectAll";
      this.m_SelectAll.Size = new System.Drawing.Size(106, 25);
      this.m_SelectAll.TabIndex = 2;
      this.m_SelectAll.Text = "&Select All";
      this.m_SelectAll.UseVisualStyleBackColor = true;
      this.m_SelectAll.Click += new System.EventHandler(this.OnSelectAll);
      // 
      // m_SENodesVisibilityLabel
      // 
      this.m_SENodesVisibilityLabel.AutoSize = true;
      this.m_SENodesVisibilityLabel.Location = new System.Drawing.Point(11, 17);
      this.m_SENodesVisibilityLabel.Name = "m_SENodesVisibilityLabel";
      this.m_SENodesVisibilityLabel.Size = new System.Drawing.Size(301, 13);
      this.m_SENodesVisibilityLabel.TabIndex = 0;
      this.m_SENodesVisibilityLabel.Text = "Display the following database object types for a connection:";
      this.m_SENodesVisibilityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_SENodesVisibilityCheckedListBox
      // 
      this.m_SENodesVisibilityCheckedListBox.FormattingEnabled = true;
      this.m_SENodesVisibilityCheckedListBox.Location = new System.Drawing.Point(14, 36);
      this.m_SENodesVisibilityCheckedListBox.Name = "m_SENodesVisibilityCheckedListBox";
      this.m_SENodesVisibilityCheckedListBox.Size = new System.Drawing.Size(258, 164);
      this.m_SENodesVisibilityCheckedListBox.TabIndex = 1;
      this.m_SENodesVisibilityCheckedListBox.ThreeDCheckBoxes = true;
      // 
      // m_vSEPageSizeLabel
      // 
      this.m_vSEPageSizeLabel.AutoSize = true;
      this.m_vSEPageSizeLabel.Location = new System.Drawing.Point(11, 17);
      this.m_vSEPageSizeLabel.Name = "m_vSEPageSizeLabel";
      this.m_vSEPageSizeLabel.Size = new System.Drawing.Size(367, 13);
      this.m_vSEPageSizeLabel.TabIndex = 1;
      this.m_vSEPageSizeLabel.Text = "Maximum number of database objects to display per database object type:";
      // 
      // m_vSEPageSize
      // 
      this.m_vSEPageSize.Location = new System.Drawing.Point(14, 36);
      this.m_vSEPageSize.Name = "m_vSEPageSize";
      this.m_vSEPageSize.Size = new System.Drawing.Size(83, 21);
      this.m_vSEPageSize.TabIndex = 2;
      this.m_vSEPageSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSEPageSize_KeyPress);
      this.m_vSEPageSize.Tag = this.m_vSEPageSizeLabel;
      // 
      // m_vPageNavigationGroupBox
      // 
      this.m_vPageNavigationGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_vPageNavigationGroupBox.Controls.Add(this.m_vSEPageSize);
      this.m_vPageNavigationGroupBox.Controls.Add(this.m_vSEPageSizeLabel);
      this.m_vPageNavigationGroupBox.Location = new System.Drawing.Point(0, 216);
      this.m_vPageNavigationGroupBox.Name = "m_vPageNavigationGroupBox";
      this.m_vPageNavigationGroupBox.Size = new System.Drawing.Size(395, 74);
      this.m_vPageNavigationGroupBox.TabIndex = 3;
      this.m_vPageNavigationGroupBox.TabStop = false;
      this.m_vPageNavigationGroupBox.Text = "Server Explorer Nodes";
      // 
      // OracleProviderDDEXOptionsPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_OptionPageGroupBox);
      this.Controls.Add(this.m_vPageNavigationGroupBox);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Name = "OracleProviderDDEXOptionsPage";
      this.Size = new System.Drawing.Size(395, 295);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      this.m_OptionPageGroupBox.ResumeLayout(false);
      this.m_OptionPageGroupBox.PerformLayout();
      this.m_vPageNavigationGroupBox.ResumeLayout(false);
      this.m_vPageNavigationGroupBox.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    #region EventHandlers
    /// <summary>
    /// Rejects every non-digit key except Backspace (8) and the control characters for Ctrl+C (3),
    /// Ctrl+V (22), Ctrl+X (24) and Ctrl+Z (26), so copy, paste, cut and undo still work. Pasted
    /// content is not filtered, which is why ValidateChildren still parses the text.
    /// </summary>
    void OnSEPageSize_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar < '0' || e.KeyChar > '9') 
            if (e.KeyChar != (char)8 && e.KeyChar != (char)3 && e.KeyChar != (char)22 && e.KeyChar != (char)24 && e.KeyChar != (char)26)
                e.Handled = true;
    }
    #endregion
  }

  /// <summary>
  /// ProviderDDEXOptionsPageProvider is our reference to the VSPackage 
  /// framework as an implementation of a DialogPage service and is the
  /// link to our user control for Tools->Options Dialog Page.  
  /// It's GUID is what we will use to register the package with Visual Studio 
  /// as a DialogPage service.
  /// </summary>
  [Guid("4AD85BDE-9F7F-4702-A368-0F456A171CE1")]
  internal class OracleProviderDDEXOptionsPageProvider : DialogPage
  {
    #region Private Instance Variables
    private OracleProviderDDEXOptionsPage m_optionsPage;
    #endregion
    #region Protected Overridable Methods
    /// <summary>
    /// Returns a reference to our DDEXOptionsPage window.  This is a Windows Form control
    /// (user control) with a set of check box controls.
    /// </summary>
    protected override System.Windows.Forms.IWin32Window Window
    {
      // Each read builds a new control, which reloads from the registry in its constructor. The
      // load and save overrides act on the most recently built instance.
      get
      {
        m_optionsPage = new OracleProviderDDEXOptionsPage();
        return m_optionsPage;
      }
    }
    #endregion

    #region Overridden Implementation
    /// <summary>
    /// Does nothing until the window has been created, because the values live in the control
    /// itself.
    /// </summary>
    public override void LoadSettingsFromStorage()
    {
      // If the options page is already created, let it
      // reload its values from the registry
      if (m_optionsPage != null)
      {
        m_optionsPage.ReadValuesFromRegistry();
      }
    }

    public override void SaveSettingsToStorage()
    {
      if (m_optionsPage != null)
      {
        m_optionsPage.WriteValuesToRegistry();
      }
    }

    /// <summary>
    /// Overload of DialogPage.OnDeactivate.  It's called when the user UI
    /// is being deactivated.
    /// </summary>
    protected override void OnDeactivate(CancelEventArgs e)
    {
      // Assumes Window has already been read, since m_optionsPage is null until then.
      m_optionsPage.OnDeactivate(e);
    }
    #endregion
  }

  /// <summary>
  /// The entry for the node visibility containing display name
  /// and visibility setting
  /// </summary>
  internal class OracleProviderNodesVisibilityEntry
  {
    protected string    m_vDisplayName;
    protected bool      m_vVisibility;
    
    public string DisplayName
    {
      get { return m_vDisplayName; }
      set { m_vDisplayName = value; }
    }

    public bool Visibility
    {
      get { return m_vVisibility; }
      set { m_vVisibility = value; }
    }
  }

  /// <summary>
  /// The container of the DDEX settings
  /// </summary>
  internal class OracleProviderDDEXOptionsData
  {
    protected Dictionary<string, OracleProviderNodesVisibilityEntry> m_vSENodesVisibility;

    protected uint                             m_vNavigationPageSize; 
    
    /// <summary>
    /// Created on first access, so callers never see null; an empty dictionary simply gives an
    /// empty checked list.
    /// </summary>
    public Dictionary<string, OracleProviderNodesVisibilityEntry> SENodesVisibity
    {
      get 
      {
        if (m_vSENodesVisibility == null)
        {
          m_vSENodesVisibility = new Dictionary<string, OracleProviderNodesVisibilityEntry>();
        }

        return m_vSENodesVisibility; 
      }
    }

    public uint NavigationPageSize
    {
      get { return m_vNavigationPageSize; }
      set { m_vNavigationPageSize = value; }
    }
  }
}
