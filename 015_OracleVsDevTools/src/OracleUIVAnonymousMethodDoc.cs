/*
 * Shows the text of an anonymous method document in a read-only, borderless rich text box that
 * fills the view. The constructor hands the document to the base view, sets the context-menu GUID
 * and ID, and copies the document's ReadOnly flag onto its code doc data. OnInitCmdTarget creates
 * a fixed set of standard and package commands, marks each one disabled and hidden, and then lets
 * the base class do its own command setup.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.OLE.Interop;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Read-only code view of an anonymous method document.
  /// </summary>
  internal class OracleUIVAnonymousMethodDoc : OracleUIVCodeViewBase
  {
    // ==== data

    private System.Windows.Forms.RichTextBox m_richTextBox;

    // ==== methods

    private void InitializeComponent()
    {
      this.m_richTextBox = new System.Windows.Forms.RichTextBox();
      this.SuspendLayout();
      // 
      // m_richTextBox
      // 
      this.m_richTextBox.AcceptsTab = true;
      this.m_richTextBox.AllowDrop = true;
      this.m_richTextBox.AutoSize = true;
      this.m_richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_richTextBox.DetectUrls = false;
      this.m_richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_richTextBox.Location = new System.Drawing.Point(0, 0);
      this.m_richTextBox.Name = "m_richTextBox";
      this.m_richTextBox.ReadOnly = true;
      this.m_richTextBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
      this.m_richTextBox.Size = new System.Drawing.Size(292, 266);
      this.m_richTextBox.TabIndex = 0;
      this.m_richTextBox.WordWrap = true;
      this.m_richTextBox.Text = ((OracleUILMethodDoc)this.UILDocData).TextData;
      // 
      // Form1
      // 
      this.ClientSize = new System.Drawing.Size(292, 266);
      this.Controls.Add(this.m_richTextBox);
      this.Name = "Form1";
      this.Text = "Form1";
      this.ResumeLayout(false);

    }

    public OracleUIVAnonymousMethodDoc() { }

    /// <summary>
    /// Expects uilAnonyMethDoc.VSGDocData to be an OracleVSGCodeDocData, because the "as" cast
    /// below is dereferenced without a null check.
    /// </summary>
    public OracleUIVAnonymousMethodDoc(OracleUILAnonymousMethodDoc uilAnonyMethDoc) :
      base(uilAnonyMethDoc)
    {
      // Both context-menu fields belong to the base view; this view pairs the package command-set
      // GUID with the numeric menu ID below.
      m_ctxMenuGuid = OracleRESSat.guidCmdSet;
      m_ctxMenuId = 4168;
      (uilAnonyMethDoc.VSGDocData as OracleVSGCodeDocData).ReadOnly = uilAnonyMethDoc.ReadOnly;
    }

    /// <summary>
    /// Each command created here gets Enabled = false and Hidden = true, so in this read-only view
    /// it neither runs nor shows. That covers Cut, Paste, five package commands, two Std97 IDs and
    /// one command in the GoToAssembly set.
    /// </summary>
    protected override void OnInitCmdTarget()
    {
       OracleVSGPkg uilPkgSvc = OracleUILGlobal.VSGPkg;
      OracleVSGCmd vsgCmd;
      
      // standard commands
      vsgCmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97,
                                     (uint)Microsoft.VisualStudio.VSConstants.VSStd97CmdID.Cut);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      vsgCmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97,
                                     (uint)Microsoft.VisualStudio.VSConstants.VSStd97CmdID.Paste);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 33);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 60);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 67);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 35);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      vsgCmd = m_cmdTarget.CreateCmd(OracleRESSat.guidCmdSet, 61);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      vsgCmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 251);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      vsgCmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSStd97, 258);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      vsgCmd = m_cmdTarget.CreateCmd(OracleEXTVs.guidVSGoToAssembly, 263);
      vsgCmd.Enabled = false;
      vsgCmd.Hidden = true;

      // Runs after the entries above exist, so base setup sees them already registered.
      base.OnInitCmdTarget();
    }

    /// <summary>
    /// Disposes the designer container only on an explicit dispose, then always defers to the base
    /// for the rest.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    
    private System.ComponentModel.Container components = null; // Required designer variable.
  }
}
