/*
 * Supplies the schema-compare filters page in Tools/Options: a user control with a caption and a
 * checked list of filters, hosted by a DialogPage provider. The provider builds a new control
 * whenever its Window is read and forwards load and save to the current control. That control
 * hands reading to the list box and writes the list box's filter-to-byte values through
 * OracleSVCCfg. F1 on the page opens a help topic by keyword.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using Microsoft.Win32;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.VSHelp;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools.SchemaCompare.UserInterface
{
  class OracleUIVScFiltersOptionsPage : UserControl
  {
    //Top-level windows package.
    OracleVSGPkg m_vsgPkg;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.GroupBox m_parentGrpBox;
    private System.Windows.Forms.Label m_lblScFilters;
    private OracleUIVScFiltersCheckedListBox m_clbFilters;

    /// <summary>
    /// Leaves m_vsgPkg null and attaches no help handler; the designer captions stay as they are.
    /// </summary>
    public OracleUIVScFiltersOptionsPage()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Public constructor for OracleUIVScFiltersOptionsPage. 
    /// </summary>
    /// <param name="vsgpkg"></param>
    public OracleUIVScFiltersOptionsPage(OracleVSGPkg vsgpkg)
    {
      m_vsgPkg = vsgpkg;
      this.InitializeComponent();
      
      // Must follow InitializeComponent, since it walks the controls created there.
      OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
      
      // Resource strings replace the designer's placeholder captions.
      m_parentGrpBox.Text = OracleSVCRes.GetString(OracleRESStr.TitleToolsOptiosPageSelFilters);
      m_lblScFilters.Text = OracleSVCRes.GetString(OracleRESStr.MsgToolsOptiosPageSelFilters);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(OnHelpRequested);
    }

    internal void ReadValuesFromRegistry()
    {
      m_clbFilters.ReadValuesFromRegistry();
    }

    /// <summary>
    /// Occurs when user requests help for Page.
    /// </summary>
    /// <param name="sender">System.Windows.Forms.Control, which requests help.</param>
    /// <param name="helpevent">Event arguments.</param>
    private void OnHelpRequested(Object sender, System.Windows.Forms.HelpEventArgs helpevent)
    {
      try
      {
        // Handled is set only when the help service is found. On an exception it is cleared so
        // normal help processing can continue, and the error is logged.
        Microsoft.VisualStudio.VSHelp.Help help = m_vsgPkg.ServiceProvider.GetHelp();
        if (help != null)
        {
          help.DisplayTopicFromF1Keyword("VS.ToolsOptionsPages.Oracle_Developer_Tools.Schema_Compare.Filters");
          helpevent.Handled = true;
        }

      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        helpevent.Handled = false;

        //Log exception to /ActivityLog
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                             "OracleUIVScFiltersOptionsPage.OnHelpRequested", 
                                             "Exception when launching F1 help for Filters in Schema Compare Tools/Options page",
                                             0, 
                                             ex);
      }
    }

    internal void WriteValuesToRegistry()
    {
      // Takes the values from the list box as currently shown, so edits made on the page are what
      // get written.
      Dictionary<SchemaCompareFilters, byte> dictFiltersValues = m_clbFilters.GetValuesFromCheckedListBox();
      OracleSVCCfg.WriteSCToolsOptionsFiltersValues(dictFiltersValues);
    }    

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.panel1 = new System.Windows.Forms.Panel();
      this.m_parentGrpBox = new System.Windows.Forms.GroupBox();
      this.m_lblScFilters = new System.Windows.Forms.Label();
      this.m_clbFilters = new OracleUIVScFiltersCheckedListBox();
      this.panel1.SuspendLayout();
      this.m_parentGrpBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.m_parentGrpBox);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(395, 140);
      this.panel1.TabIndex = 6;
      // 
      // m_parentGrpBox
      // 
      this.m_parentGrpBox.Controls.Add(this.m_lblScFilters);
      this.m_parentGrpBox.Controls.Add(this.m_clbFilters);
      this.m_parentGrpBox.Location = new System.Drawing.Point(0, 0);
      this.m_parentGrpBox.Name = "m_parentGrpBox";
      this.m_parentGrpBox.Size = new System.Drawing.Size(395, 140);
      this.m_parentGrpBox.TabIndex = 7;
      this.m_parentGrpBox.TabStop = false;
      this.m_parentGrpBox.Text = "Schema Compare Filter Options";
      // 
      // m_lblScFilters
      // 
      this.m_lblScFilters.Location = new System.Drawing.Point(11, 22);
      this.m_lblScFilters.Name = "m_lblScFilters";
      this.m_lblScFilters.Size = new System.Drawing.Size(215, 13);
      this.m_lblScFilters.TabIndex = 3;
      this.m_lblScFilters.Text = "Display the following from comparison :";
      // 
      // m_clbFilters
      // 
      this.m_clbFilters.FormattingEnabled = true;
      this.m_clbFilters.IntegralHeight = false;
      this.m_clbFilters.Location = new System.Drawing.Point(14, 42);
      this.m_clbFilters.Name = "m_clbFilters";
      this.m_clbFilters.Size = new System.Drawing.Size(367, 80);
      this.m_clbFilters.TabIndex = 6;
      // 
      // OracleUIVScFiltersOptionsPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Name = "OracleUIVScFiltersOptionsPage";
      this.Size = new System.Drawing.Size(395, 140);
      this.panel1.ResumeLayout(false);
      this.m_parentGrpBox.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }

  /// <summary>
  /// The Options page provider.
  /// </summary>
  [System.Runtime.InteropServices.Guid("F3B987FF-F9CD-48cb-B1C0-5F392D6C4813")]
  internal class OracleUIVScFiltersOptionsPageProvider : DialogPage
  {
    //Stores the options page (OracleUIVScFiltersOptionsPage).
    private OracleUIVScFiltersOptionsPage m_optionsPage;

    /// <summary>
    /// Gets the window that the page uses as its user interface.
    /// </summary>
    protected override IWin32Window Window
    {
      get
      {
        // A fresh control is made on every read and replaces the stored one, so load and save act
        // on the last control handed out.
        m_optionsPage = new OracleUIVScFiltersOptionsPage(OracleUILGlobal.VSGPkg);
        return m_optionsPage;
      }
    }

    /// <summary>
    /// Load all settings from storage.
    /// </summary>
    public override void LoadSettingsFromStorage()
    {
      // Before Window is first read there is no control, so loading and saving do nothing.
      if (m_optionsPage != null)
        m_optionsPage.ReadValuesFromRegistry();
    }

    /// <summary>
    /// Save all settings to storage.
    /// </summary>
    public override void SaveSettingsToStorage()
    {
      if (m_optionsPage != null)
        m_optionsPage.WriteValuesToRegistry();
    }
  }
}
