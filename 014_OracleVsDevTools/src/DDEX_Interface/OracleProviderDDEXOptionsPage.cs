/*
 * Provides the options page control for the Server Explorer settings: a checked list of node types
 * to show and a navigation page size. On construction and on each ReadValuesFromRegistry call, it
 * loads the current option data. It then binds the page size text box to that data and fills the
 * list in the order of the dictionary's Values. WriteValuesToRegistry copies the check states back
 * by position and saves the data. Leaving the page runs validation, which rejects page sizes
 * outside 1 to 2000.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.VSHelp;

namespace Oracle.VsDevTools.DDEX_Interface
{
  public class OracleProviderDDEXOptionsPage : System.Windows.Forms.UserControl
  {
    #region "Private Data Members"
    private OracleProviderDDEXOptionsData m_vDDEXOptionsData = null;
    private System.Windows.Forms.CheckedListBox m_SENodesVisibilityCheckedListBox;
    private System.Windows.Forms.Button m_ClearAll;
    private System.Windows.Forms.Button m_SelectAll;
    private System.Windows.Forms.GroupBox m_OptionPageGroupBox;
    private System.Windows.Forms.Label m_SENodesVisibilityLabel;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label m_vSEPageSizeLabel;
    private System.Windows.Forms.TextBox m_vSEPageSize;
    private System.Windows.Forms.GroupBox m_vPageNavigationGroupBox;
    #endregion

    #region "Constructors and Destructors"

    /// <summary>
    /// Overridden constructor to control selection
    /// </summary>
    public OracleProviderDDEXOptionsPage()
    {
      // The controls must exist before the resource captions, the Validating handler and the
      // loaded values are applied to them.
      InitializeComponent();

      InitializeFromResourceFile();
      
      m_SENodesVisibilityCheckedListBox.CheckOnClick = true;

      m_vSEPageSize.Validating += new System.ComponentModel.CancelEventHandler(PageSizeValidating);
      
      ReadValuesFromRegistry();
    }
    #endregion

    #region "Protected and Private Methods"

    #region "Utility Methods"

    private void InitializeFromResourceFile()
    {
      // These replace the captions set in InitializeComponent with resource strings.
      m_OptionPageGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSENodesSetting);
      m_SENodesVisibilityLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionSEConnectionNodesVisibility);
      m_vPageNavigationGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.LblPageNavigationGroup);
      m_vSEPageSizeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCollectionPageSize);
      m_SelectAll.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionSelectAll);
      m_ClearAll.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionClearAll);
    }
    #endregion

    #region "Event Handling Methods"

    /// <summary>
    /// Handles the HelpRequested event for popping up help.
    /// </summary>
    /// <param name="sender">not used.</param>
    /// <param name="helpevent">Has info about where the help request came from and sets Handled property</param>
    private void OnHelpRequested(object sender, HelpEventArgs helpevent)
    {
      try
      {
        Help help = OracleUILGlobal.VSGPkg.ServiceProvider.GetHelp();
        if (null != help)
        {
          help.DisplayTopicFromF1Keyword("Oracle.ODT.VSDevTools.ServerExplorer.OptionPage");
          helpevent.Handled = true;
        }
      }
      catch (Exception e)
      {
        // Any failure while getting or showing help is logged. The request is then left unhandled
        // so default help processing can continue.
        OracleSVCDbg.WriteLine(e);
        helpevent.Handled = false;
      }
    }

    private void OnSelectAll(object sender, EventArgs e)
    {
      for (int i = 0; i < m_SENodesVisibilityCheckedListBox.Items.Count; i++)
      {
        m_SENodesVisibilityCheckedListBox.SetItemCheckState(i, CheckState.Checked);
      }
    }

    private void OnClearAll(object sender, EventArgs e)
    {
      for (int i = 0; i < m_SENodesVisibilityCheckedListBox.Items.Count; i++)
      {
        m_SENodesVisibilityCheckedListBox.SetItemCheckState(i, CheckState.Unchecked);
      }
    }

    private void PageSizeValidating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TextBox vTextBox = sender as TextBox;
      try
      {
        // Parse throws on empty or non-numeric text, and the range check throws too, so every
        // invalid input reaches the catch block. Example: "500" passes, while "0", "2500" and
        // "abc" are all rejected.
        int vPageSize = Int32.Parse(vTextBox.Text);
        if ((vPageSize < 1) || (vPageSize > 2000))
        {
          throw new Exception(String.Format(OracleSVCRes.GetString(OracleRESStr.WrongPageSizeErrorMessage), 1, 2000));
        }

        e.Cancel = false;
      }
      catch (Exception ex)
      {
        // Cancelling keeps focus in the text box and makes ValidateChildren return false, which
        // blocks leaving the page in OnDeactivate.
        e.Cancel = true;

        OracleSVCDbg.WriteLine(ex);
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION, "OracleProviderDDEXOptionsPage.PageSizeValidating", "Exception when validating navigation page size user input", 0, ex);
        
        // The label text serves as the message box caption and the exception message as its body.
        OracleUILGlobal.VSGPkg.ShowMessageBox(m_vSEPageSizeLabel.Text, ex.Message, (uint)0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
         OracleVSGMsgBoxIcon.NoIcon);
      }
    }

    /// <summary>
    /// Read values from our storage. This comes in handy when user
    /// cancels dialog after changing values and we need to restore.
    /// </summary>
    internal void ReadValuesFromRegistry()
    {
      // Replaces the held option data, so changes made on the page since the last save are
      // discarded.
      m_vDDEXOptionsData = OracleProviderInterfaceUtilities.GetCurrentDDEXOptionData();

      // Binding Text twice to the same control property throws, so the old binding is cleared
      // before binding to the new data object. With formatting enabled, the binding converts
      // between the text and the unsigned page size.
      m_vSEPageSize.DataBindings.Clear();
      m_vSEPageSize.DataBindings.Add("Text", m_vDDEXOptionsData, "NavigationPageSize", true);

      CheckedListBox.ObjectCollection vCLBItems = m_SENodesVisibilityCheckedListBox.Items;
      // The items are rebuilt in the order of the dictionary's Values, and WriteValuesToRegistry
      // relies on this order to match rows to entries.
      vCLBItems.Clear();
      foreach (OracleProviderNodesVisibilityEntry vEntry in m_vDDEXOptionsData.SENodesVisibity.Values)
      {
        vCLBItems.Add((Object) vEntry.DisplayName, vEntry.Visibility);
      }
     }

    /// <summary>
    /// Write values to the registry.  This is called when the OK button
    /// is clicked in the options dialog
    /// </summary>
    internal void WriteValuesToRegistry()
    {
      Int32 vItemIndex = 0;
      foreach (OracleProviderNodesVisibilityEntry vEntry in m_vDDEXOptionsData.SENodesVisibity.Values)
      {
        // Row N of the list is taken as the visibility of the Nth entry in Values. This pairing
        // holds while the dictionary is unchanged since ReadValuesFromRegistry filled the list.
        vEntry.Visibility = m_SENodesVisibilityCheckedListBox.GetItemChecked(vItemIndex++);
      }
      
      // The page size is not copied here; it reaches the data object through the Text binding.
      OracleProviderInterfaceUtilities.SaveDDEXOptionData(m_vDDEXOptionsData);
    }

    internal void OnDeactivate(CancelEventArgs e)
    {
      // Any child that fails validation, such as an out-of-range page size, cancels the
      // deactivation so the user stays on the page.
      e.Cancel = !this.ValidateChildren();
    }
    #endregion

    #region "Windows Designer Generated Code"

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Designer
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
            
      // m_OptionPageGroupBox
      this.m_OptionPageGroupBox.Controls.Add(this.m_ClearAll);
      this.m_OptionPageGroupBox.Controls.Add(this.m_SelectAll);
      this.m_OptionPageGroupBox.Controls.Add(this.m_SENodesVisibilityLabel);
      this.m_OptionPageGroupBox.Controls.Add(this.m_SENodesVisibilityCheckedListBox);
      this.m_OptionPageGroupBox.Location = new System.Drawing.Point(0, 0);
      this.m_OptionPageGroupBox.Name = "m_OptionPageGroupBox";
      this.m_OptionPageGroupBox.Size = new System.Drawing.Size(395, 226);
      this.m_OptionPageGroupBox.TabIndex = 0;
      this.m_OptionPageGroupBox.TabStop = false;
      this.m_OptionPageGroupBox.Text = "Connection Options";
      
      // m_ClearAll
      this.m_ClearAll.Location = new System.Drawing.Point(278, 82);
      this.m_ClearAll.Name = "m_ClearAll";
      this.m_ClearAll.Size = new System.Drawing.Size(106, 25);
      this.m_ClearAll.TabIndex = 3;
      this.m_ClearAll.Text = "&Clear All";
      this.m_ClearAll.UseVisualStyleBackColor = true;
      this.m_ClearAll.Click += new System.EventHandler(this.OnClearAll);

      // m_SelectAll
      this.m_SelectAll.Location = new System.Drawing.Point(278, 51);
      this.m_SelectAll.Name = "m_SelectAll";
      this.m_SelectAll.Size = new System.Drawing.Size(106, 25);
      this.m_SelectAll.TabIndex = 2;
      this.m_SelectAll.Text = "&Select All";
      this.m_SelectAll.UseVisualStyleBackColor = true;
      this.m_SelectAll.Click += new System.EventHandler(this.OnSelectAll);

      // m_SENodesVisibilityLabel
      this.m_SENodesVisibilityLabel.AutoSize = true;
      this.m_SENodesVisibilityLabel.Location = new System.Drawing.Point(11, 17);
      this.m_SENodesVisibilityLabel.Name = "m_SENodesVisibilityLabel";
      this.m_SENodesVisibilityLabel.Size = new System.Drawing.Size(301, 13);
      this.m_SENodesVisibilityLabel.TabIndex = 0;
      this.m_SENodesVisibilityLabel.Text = "Display the following database object types for a connection:";
      this.m_SENodesVisibilityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

      // m_SENodesVisibilityCheckedListBox
      this.m_SENodesVisibilityCheckedListBox.FormattingEnabled = true;
      this.m_SENodesVisibilityCheckedListBox.Location = new System.Drawing.Point(14, 36);
      this.m_SENodesVisibilityCheckedListBox.Name = "m_SENodesVisibilityCheckedListBox";
      this.m_SENodesVisibilityCheckedListBox.Size = new System.Drawing.Size(258, 180);
      this.m_SENodesVisibilityCheckedListBox.TabIndex = 1;
      this.m_SENodesVisibilityCheckedListBox.ThreeDCheckBoxes = true;

      // m_vSEPageSizeLabel
      this.m_vSEPageSizeLabel.AutoSize = true;
      this.m_vSEPageSizeLabel.Location = new System.Drawing.Point(14, 24);
      this.m_vSEPageSizeLabel.Name = "m_vSEPageSizeLabel";
      this.m_vSEPageSizeLabel.Size = new System.Drawing.Size(111, 13);
      this.m_vSEPageSizeLabel.TabIndex = 1;
      this.m_vSEPageSizeLabel.Text = "Navigation Page Size:";
            
      // m_vSEPageSize
      this.m_vSEPageSize.Location = new System.Drawing.Point(189, 20);
      this.m_vSEPageSize.Name = "m_vSEPageSize";
      this.m_vSEPageSize.Size = new System.Drawing.Size(83, 21);
      this.m_vSEPageSize.TabIndex = 2;
      this.m_vSEPageSize.Tag = this.m_vSEPageSizeLabel;

      // m_vPageNavigationGroupBox
      this.m_vPageNavigationGroupBox.Controls.Add(this.m_vSEPageSize);
      this.m_vPageNavigationGroupBox.Controls.Add(this.m_vSEPageSizeLabel);
      this.m_vPageNavigationGroupBox.Location = new System.Drawing.Point(0, 232);
      this.m_vPageNavigationGroupBox.Name = "m_vPageNavigationGroupBox";
      this.m_vPageNavigationGroupBox.Size = new System.Drawing.Size(395, 53);
      this.m_vPageNavigationGroupBox.TabIndex = 3;
      this.m_vPageNavigationGroupBox.TabStop = false;
      this.m_vPageNavigationGroupBox.Text = "Server Explorer Collections";
      
      
      //OracleNodesOptionsPage
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.m_OptionPageGroupBox);
      this.Controls.Add(this.m_vPageNavigationGroupBox);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
      
      this.Name = "OracleNodesOptionsPage";
      this.Size = new System.Drawing.Size(395, 289);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
      
      this.m_OptionPageGroupBox.ResumeLayout(false);
      this.m_OptionPageGroupBox.PerformLayout();
      
      this.m_vPageNavigationGroupBox.ResumeLayout(false);
      this.m_vPageNavigationGroupBox.PerformLayout();
      
      this.ResumeLayout(false);
    }

    #endregion
    #endregion
  }
  #endregion
}
