/*
 * Edits the PL/SQL compiler parameters for a compile configuration, a compile-debug configuration,
 * or both together, through a property grid bound to a working copy of the parameters. Choosing an
 * entry in the configuration combo box first writes back the configuration that was loaded, then
 * reads the chosen one into the working copy. A single configuration is loaded as a clone of its
 * global parameters object. The combined view instead shows each value only where both
 * configurations agree, and a neutral Default, None or empty value where they differ. Writing back
 * either copies the working copy onto one global object or pushes only non-neutral values into
 * both. The DialogPage provider creates the control on demand and routes the Tools/Options load
 * and save calls to it.
 */
namespace Oracle.VsDevTools
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  using Microsoft.VisualStudio;
  using Microsoft.VisualStudio.Shell;
  using Microsoft.VisualStudio.VSHelp;
  using Oracle.Management.Omo;

  public class OracleUIVPLSQLParametersOptionsPage : UserControl
  {
    /// <summary>
    /// The object the property grid edits, replaced on every read. For a single configuration it is
    /// a Clone of the global object, so the grid does not edit the global object directly;
    /// WriteValuesToRegistry copies its properties back.
    /// </summary>
    private OracleUILPLSQLParameters m_tmpPLSQLParameters;
    /// <summary>
    /// Index of the configuration currently loaded into the working copy, matching the combo item
    /// order: 0 compile, 1 compile-debug, anything else the combined view. -1 means nothing is
    /// loaded yet, so there is nothing to save.
    /// </summary>
    private int m_nSelectedConfiguration;

    public OracleUIVPLSQLParametersOptionsPage()
    {
      InitializeComponent();
      InitializeFromResourceFile();
      // Must be set before SelectedIndex, because selecting item 0 raises SelectedIndexChanged,
      // which reads configuration 0 and skips saving only while this is -1. The combo items must
      // already exist, which InitializeFromResourceFile ensures.
      m_nSelectedConfiguration = -1;
      m_cbConfiguration.SelectedIndex = 0;
      // Relies on the grid having a selected item once SelectedObject was assigned during the read
      // above; the loop climbs from it to the root item.
      GridItem root = m_pgPLSQLOptions.SelectedGridItem;

      for (; root.Parent != null; root = root.Parent) { }

      // Focuses the first property of the first expanded category, so the grid opens with a
      // property row selected.
      foreach (GridItem item in root.GridItems)
      {
        if (item.Expanded && item.GridItems.Count > 0)
        {
          m_pgPLSQLOptions.SelectedGridItem = item.GridItems[0];
          break;
        }
      }
    }

    /// <summary>
    /// Marks the event handled only when the help service is available and the topic call returns.
    /// On an exception Handled is set to false and the error is logged.
    /// </summary>
    private void OnHelpRequested(object sender, HelpEventArgs helpevent)
    {
      try
      {
        Microsoft.VisualStudio.VSHelp.Help vsh = OracleUILGlobal.VSGPkg.ServiceProvider.GetHelp();

        if (vsh != null)
        {
          vsh.DisplayTopicFromF1Keyword("VS.ToolsOptionsPages." +
            "Oracle_Developer_Tools.PL/SQL_Compiler_Options");
          helpevent.Handled = true;
        }
      }
      catch (Exception ex)
      {
        OracleSVCDbg.WriteLine(ex);
        helpevent.Handled = false;
        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
          "OracleUIVPLSQLParametersOptionsPage.OnHelpRequested",
          "Exception when launching F1 help for PL/SQL Compiler Settings Tools/Options page",
          0, ex);
      }
    }

    /// <summary>
    /// The order of the three combo items fixes the indices 0, 1 and 2 that the read and write
    /// methods branch on.
    /// </summary>
    private void InitializeFromResourceFile()
    {
      m_gbPLSQLCompilerOptions.Text = 
        OracleSVCRes.GetString(OracleRESStr.LblCaptionPLSQLCompilerOptions);
      m_chkUseCompileSettings.Text = 
        OracleSVCRes.GetString(OracleRESStr.LblCaptionUseCompileSettings);
      m_btnResetDefaults.Text = 
        OracleSVCRes.GetString(OracleRESStr.LblCaptionResetToDefaults);
      m_lblConfiguration.Text = 
        OracleSVCRes.GetString(OracleRESStr.LblCaptionConfiguration);
      m_cbConfiguration.Items.Add(OracleSVCRes.GetString(OracleRESStr.LblCaptionCompile));
      m_cbConfiguration.Items.Add(OracleSVCRes.GetString(OracleRESStr.LblCaptionCompileDebug));
      m_cbConfiguration.Items.Add(OracleSVCRes.GetString(OracleRESStr.LblCaptionAllConfigurations));
    }

    /// <summary>
    /// Changes only the working copy and the check box; nothing is stored until the next write.
    /// Refresh is needed because the grid does not see values changed behind it.
    /// </summary>
    private void OnResetDefaults(object sender, EventArgs e)
    {
      m_chkUseCompileSettings.CheckState = CheckState.Unchecked;
      m_tmpPLSQLParameters.SetDefaultValues();
      m_pgPLSQLOptions.Refresh();
    }

    private void SaveCurrentConfiguration()
    {
      WriteValuesToRegistry();
    }

    private void SelectedConfigurationChanged(object sender, EventArgs e)
    {
      // Ignores a change event that reports the configuration already loaded. Otherwise the edits
      // to the old configuration are written before the new one is read.
      if (m_cbConfiguration.SelectedIndex != m_nSelectedConfiguration)
      {
        if (m_nSelectedConfiguration != -1) SaveCurrentConfiguration();
        ReadValuesFromRegistry();
      }
    }

    /// <summary>
    /// Records the combo index first, so the next write targets the configuration loaded here. In
    /// the combined branch, suppose compile has CompileAs A and compile-debug has B: the working
    /// copy gets PLSQLCompileAsEnum.Default. A disagreeing UseCompileSettings switches the check
    /// box to three-state Indeterminate.
    /// </summary>
    internal void ReadValuesFromRegistry()
    {
      m_nSelectedConfiguration = m_cbConfiguration.SelectedIndex;

      if (m_nSelectedConfiguration == 0)
      {
        m_tmpPLSQLParameters = (OracleUILPLSQLParameters)OracleUILGlobal.PLSQLCompileParameters.Clone();
        m_chkUseCompileSettings.ThreeState = false;
        m_chkUseCompileSettings.CheckState = m_tmpPLSQLParameters.UseCompileSettings ?
          CheckState.Checked : CheckState.Unchecked;
        m_tmpPLSQLParameters.SetOptimizationLevelReadOnly(false);
      }
      else if (m_nSelectedConfiguration == 1)
      {
        m_tmpPLSQLParameters = (OracleUILPLSQLParameters)OracleUILGlobal.PLSQLCompileDebugParameters.Clone();
        m_chkUseCompileSettings.ThreeState = false;
        m_chkUseCompileSettings.CheckState = m_tmpPLSQLParameters.UseCompileSettings ?
          CheckState.Checked : CheckState.Unchecked;
        m_tmpPLSQLParameters.SetOptimizationLevelReadOnly(false);
      }
      else
      {
        m_tmpPLSQLParameters = new OracleUILPLSQLParameters();
        OracleUILPLSQLParameters compile = OracleUILGlobal.PLSQLCompileParameters;
        OracleUILPLSQLParameters compiledebug = OracleUILGlobal.PLSQLCompileDebugParameters;

        if (compile.UseCompileSettings == compiledebug.UseCompileSettings)
        {
          m_chkUseCompileSettings.ThreeState = false;
          m_tmpPLSQLParameters.UseCompileSettings = compile.UseCompileSettings;
          m_chkUseCompileSettings.CheckState = m_tmpPLSQLParameters.UseCompileSettings ?
            CheckState.Checked : CheckState.Unchecked;
        }
        else
        {
          m_chkUseCompileSettings.ThreeState = true;
          m_chkUseCompileSettings.CheckState = CheckState.Indeterminate;
        }

        m_tmpPLSQLParameters.CompileAs = compile.CompileAs == compiledebug.CompileAs ?
          compile.CompileAs : PLSQLCompileAsEnum.Default;

        // String properties are compared with Equals and use an empty string to mark a
        // disagreement.
        m_tmpPLSQLParameters.ConditionalFlags = compile.ConditionalFlags.Equals(
          compiledebug.ConditionalFlags) ? compile.ConditionalFlags : string.Empty;

        m_tmpPLSQLParameters.NLSLengthSemantics = compile.NLSLengthSemantics ==
          compiledebug.NLSLengthSemantics ? compile.NLSLengthSemantics :
          LengthSemantics.Default;

        // Optimization level is never merged; it is always Default here, made read-only below, and
        // not written by the combined branch of WriteValuesToRegistry.
        m_tmpPLSQLParameters.OptimizationLevel = PLSQLOptimizationLevelEnum.Default;

        m_tmpPLSQLParameters.PLScopeSettings = compile.PLScopeSettings ==
          compiledebug.PLScopeSettings ? compile.PLScopeSettings :
          PLSQLScopeSettingsEnum.Default;

        m_tmpPLSQLParameters.WarningsAll = compile.WarningsAll == compiledebug.WarningsAll ?
          compile.WarningsAll : PLSQLWarningsEnum.None;

        m_tmpPLSQLParameters.WarningsInformational = compile.WarningsInformational ==
          compiledebug.WarningsInformational ? compile.WarningsInformational :
          PLSQLWarningsEnum.None;

        m_tmpPLSQLParameters.WarningsOthers = compile.WarningsOthers.Equals(
          compiledebug.WarningsOthers) ? compile.WarningsOthers : string.Empty;

        m_tmpPLSQLParameters.WarningsPerformance = compile.WarningsPerformance ==
          compiledebug.WarningsPerformance ? compile.WarningsPerformance :
          PLSQLWarningsEnum.None;

        m_tmpPLSQLParameters.WarningsSevere = compile.WarningsSevere ==
          compiledebug.WarningsSevere ? compile.WarningsSevere :
          PLSQLWarningsEnum.None;

        m_tmpPLSQLParameters.SetOptimizationLevelReadOnly(true);
      }

      m_pgPLSQLOptions.SelectedObject = m_tmpPLSQLParameters;
    }

    /// <summary>
    /// Branches on m_nSelectedConfiguration rather than the combo's current index, so a call from
    /// SelectedConfigurationChanged writes the configuration being left. For a single configuration
    /// it takes the check box state, persists the working copy, then copies its properties onto the
    /// matching global object.
    /// </summary>
    internal void WriteValuesToRegistry()
    {
      if (m_nSelectedConfiguration == 0)
      {
        m_tmpPLSQLParameters.UseCompileSettings = m_chkUseCompileSettings.Checked;
        m_tmpPLSQLParameters.WriteValuesToRegistry();
        OracleUILPLSQLParameters.CopyObjectProperties(m_tmpPLSQLParameters,
          OracleUILGlobal.PLSQLCompileParameters);
      }
      else if (m_nSelectedConfiguration == 1)
      {
        m_tmpPLSQLParameters.UseCompileSettings = m_chkUseCompileSettings.Checked;
        m_tmpPLSQLParameters.WriteValuesToRegistry();
        OracleUILPLSQLParameters.CopyObjectProperties(m_tmpPLSQLParameters,
          OracleUILGlobal.PLSQLCompileDebugParameters);
      }
      else
      {
        OracleUILPLSQLParameters compile = OracleUILGlobal.PLSQLCompileParameters;
        OracleUILPLSQLParameters compileDebug = OracleUILGlobal.PLSQLCompileDebugParameters;

        // An Indeterminate check box leaves each configuration's own UseCompileSettings value as
        // it was.
        if (m_chkUseCompileSettings.CheckState != CheckState.Indeterminate)
        {
          compile.UseCompileSettings = compileDebug.UseCompileSettings =
            m_chkUseCompileSettings.Checked;
        }

        // In the combined view a neutral value (Default or None) means leave both configurations
        // unchanged, so only a concrete choice is applied to both.
        if (m_tmpPLSQLParameters.CompileAs != PLSQLCompileAsEnum.Default)
          compile.CompileAs = compileDebug.CompileAs = m_tmpPLSQLParameters.CompileAs;

        // String values are written only when the two configurations currently agree. If they
        // differed, the grid showed an empty string, and any value typed there is not written to
        // either.
        if (compile.ConditionalFlags.Equals(compileDebug.ConditionalFlags))
        {
          compile.ConditionalFlags = compileDebug.ConditionalFlags =
            m_tmpPLSQLParameters.ConditionalFlags;
        }

        if (m_tmpPLSQLParameters.NLSLengthSemantics != LengthSemantics.Default)
        {
          compile.NLSLengthSemantics = compileDebug.NLSLengthSemantics =
            m_tmpPLSQLParameters.NLSLengthSemantics;
        }

        if (m_tmpPLSQLParameters.PLScopeSettings != PLSQLScopeSettingsEnum.Default)
        {
          compile.PLScopeSettings = compileDebug.PLScopeSettings =
            m_tmpPLSQLParameters.PLScopeSettings;
        }

        if (m_tmpPLSQLParameters.WarningsAll != PLSQLWarningsEnum.None)
          compile.WarningsAll = compileDebug.WarningsAll = m_tmpPLSQLParameters.WarningsAll;

        if (m_tmpPLSQLParameters.WarningsInformational != PLSQLWarningsEnum.None)
        {
          compile.WarningsInformational = compileDebug.WarningsInformational =
            m_tmpPLSQLParameters.WarningsInformational;
        }

        if (compile.WarningsOthers.Equals(compileDebug.WarningsOthers))
        {
          compile.WarningsOthers = compileDebug.WarningsOthers =
            m_tmpPLSQLParameters.WarningsOthers;
        }

        if (m_tmpPLSQLParameters.WarningsPerformance != PLSQLWarningsEnum.None)
        {
          compile.WarningsPerformance = compileDebug.WarningsPerformance =
            m_tmpPLSQLParameters.WarningsPerformance;
        }

        if (m_tmpPLSQLParameters.WarningsSevere != PLSQLWarningsEnum.None)
        {
          compile.WarningsSevere = compileDebug.WarningsSevere =
            m_tmpPLSQLParameters.WarningsSevere;
        }

        // Both configurations are persisted, since any property above may have changed in either.
        compile.WriteValuesToRegistry();
        compileDebug.WriteValuesToRegistry();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        if (components != null)
          components.Dispose();
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_gbPLSQLCompilerOptions = new System.Windows.Forms.GroupBox();
      this.m_lblConfiguration = new System.Windows.Forms.Label();
      this.m_cbConfiguration = new System.Windows.Forms.ComboBox();
      this.m_pgPLSQLOptions = new System.Windows.Forms.PropertyGrid();
      this.m_chkUseCompileSettings = new System.Windows.Forms.CheckBox();
      this.m_btnResetDefaults = new System.Windows.Forms.Button();
      this.m_gbPLSQLCompilerOptions.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_gbPLSQLCompilerOptions
      // 
      this.m_gbPLSQLCompilerOptions.Controls.Add(this.m_lblConfiguration);
      this.m_gbPLSQLCompilerOptions.Controls.Add(this.m_cbConfiguration);
      this.m_gbPLSQLCompilerOptions.Controls.Add(this.m_chkUseCompileSettings);
      this.m_gbPLSQLCompilerOptions.Controls.Add(this.m_btnResetDefaults);
      this.m_gbPLSQLCompilerOptions.Controls.Add(this.m_pgPLSQLOptions);
      this.m_gbPLSQLCompilerOptions.Location = new System.Drawing.Point(0, 0);
      this.m_gbPLSQLCompilerOptions.Name = "m_gbPLSQLCompilerOptions";
      this.m_gbPLSQLCompilerOptions.Size = new System.Drawing.Size(395, 287);
      this.m_gbPLSQLCompilerOptions.TabIndex = 0;
      this.m_gbPLSQLCompilerOptions.TabStop = false;
      this.m_gbPLSQLCompilerOptions.Text = "m_gbOptionsPage";
      // 
      // m_lblConfiguration
      // 
      this.m_lblConfiguration.AutoSize = true;
      this.m_lblConfiguration.Location = new System.Drawing.Point(4, 20);
      this.m_lblConfiguration.Name = "m_lblConfiguration";
      this.m_lblConfiguration.Size = new System.Drawing.Size(35, 13);
      this.m_lblConfiguration.TabIndex = 6;
      this.m_lblConfiguration.Text = "label1";
      // 
      // m_cbConfiguration
      // 
      this.m_cbConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_cbConfiguration.FormattingEnabled = true;
      this.m_cbConfiguration.Location = new System.Drawing.Point(121, 15);
      this.m_cbConfiguration.Name = "m_cbConfiguration";
      this.m_cbConfiguration.Size = new System.Drawing.Size(267, 21);
      this.m_cbConfiguration.TabIndex = 0;
      this.m_cbConfiguration.SelectedIndexChanged += new 
        System.EventHandler(SelectedConfigurationChanged);
      // 
      // m_pgPLSQLOptions
      // 
      this.m_pgPLSQLOptions.Location = new System.Drawing.Point(7, 75);
      this.m_pgPLSQLOptions.Name = "m_pgPLSQLOptions";
      this.m_pgPLSQLOptions.Size = new System.Drawing.Size(381, 204);
      this.m_pgPLSQLOptions.TabIndex = 3;
      this.m_pgPLSQLOptions.ToolbarVisible = false;
      // 
      // m_chkUseCompileSettings
      // 
      this.m_chkUseCompileSettings.Location = new System.Drawing.Point(7, 40);
      this.m_chkUseCompileSettings.Name = "m_chkUseCompileSettings";
      this.m_chkUseCompileSettings.Size = new System.Drawing.Size(245, 32);
      this.m_chkUseCompileSettings.TabIndex = 1;
      this.m_chkUseCompileSettings.Text = "checkBox1";
      this.m_chkUseCompileSettings.UseVisualStyleBackColor = true;
      // 
      // m_btnResetDefaults
      // 
      this.m_btnResetDefaults.Location = new System.Drawing.Point(288, 43);
      this.m_btnResetDefaults.Name = "m_btnResetDefaults";
      this.m_btnResetDefaults.Size = new System.Drawing.Size(100, 25);
      this.m_btnResetDefaults.TabIndex = 2;
      this.m_btnResetDefaults.Text = "Reset to defaults";
      this.m_btnResetDefaults.UseVisualStyleBackColor = true;
      this.m_btnResetDefaults.Click += new System.EventHandler(OnResetDefaults);
      // 
      // OracleUIVPLSQLParametersOptionsPage
      // 
      this.Controls.Add(this.m_gbPLSQLCompilerOptions);
      this.Name = "OracleUIVPLSQLParametersOptionsPage";
      this.Size = new System.Drawing.Size(396, 289);
      this.HelpRequested += new 
        System.Windows.Forms.HelpEventHandler(OnHelpRequested);
      this.m_gbPLSQLCompilerOptions.ResumeLayout(false);
      this.m_gbPLSQLCompilerOptions.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    private IContainer components;
    private GroupBox m_gbPLSQLCompilerOptions;
    /// <summary>
    /// Edits go straight into m_tmpPLSQLParameters through its public properties.
    /// </summary>
    private PropertyGrid m_pgPLSQLOptions;
    private Button m_btnResetDefaults;
    private CheckBox m_chkUseCompileSettings;
    private Label m_lblConfiguration;
    private ComboBox m_cbConfiguration;
  }

  /// <summary>
  /// Hosts the control as a Tools/Options page; the Guid identifies the page class.
  /// </summary>
  [Guid("ADB25AF7-294C-4187-A3FE-BF7E3706CA1E")]
  internal class OracleUIVPLSQLParametersOptionsPageProvider : DialogPage
  {
    OracleUIVPLSQLParametersOptionsPage m_optionsPage;

    /// <summary>
    /// Builds a new control on every read and replaces the one Load and Save use. Its constructor
    /// already loads configuration 0 through the combo selection.
    /// </summary>
    protected override IWin32Window Window
    {
      get
      {
        m_optionsPage = new OracleUIVPLSQLParametersOptionsPage();

        return m_optionsPage;
      }
    }

    /// <summary>
    /// Does nothing until the window has been created. Re-reading replaces the working copy, so
    /// edits not yet written are lost.
    /// </summary>
    public override void LoadSettingsFromStorage()
    {
      if (m_optionsPage != null)
        m_optionsPage.ReadValuesFromRegistry();
    }

    /// <summary>
    /// Writes whichever configuration is currently loaded; other configurations were already
    /// written when the user switched away from them.
    /// </summary>
    public override void SaveSettingsToStorage()
    {
      if (m_optionsPage != null)
        m_optionsPage.WriteValuesToRegistry();
    }
  }
}
