using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
namespace Oracle.VsDevTools.SchemaCompare.UI
{
  /// <summary>
  /// Provides the colors used by the <code>OracleScSchemaDifferenceControl</code> to
  /// show the comparison result of the reported objects.
  /// </summary>
  internal static class OracleScSchemaDifferenceColors
  {   
    /// <summary>
    /// The color used to show objects that are different.
    /// </summary>
    public static Color s_vDifferenceColor = Color.FromArgb(0xFF, 0x00, 0x00);
  
    /// <summary>
    /// The color used to show objects that exist only in the
    /// source schema.
    /// </summary>
    public static Color s_vOnlyInSourceColor = Color.FromArgb(0xF2, 0xB4, 0x45);
  
    /// <summary>
    /// The color used to show objects that exist only in the
    /// target schema.
    /// </summary>
    public static Color s_vOnlyInTargetColor = Color.FromArgb(0xF2, 0xB4, 0x45);
    
    /// <summary>
    /// The color used to color the background for rows where the object is different
    /// in the source and the target schemas.
    /// </summary>
    public static Color s_vDifferentObjectColor = Color.FromArgb(0xFF, 0xE1, 0xE1);

    /// <summary>
    /// The color used to color the background for rows where the object exists only in the 
    /// source schema.
    /// </summary>
    public static Color s_vMissingSourceObjectColor = Color.FromArgb(0xE1, 0xFF, 0xE1);
    
    /// <summary>
    /// The color used to color the background for rows where the object exists only in 
    /// target schema.
    /// </summary>
    public static Color s_vMissingTargetObjectColor = Color.FromArgb(0xE1, 0xE1, 0xFF);

    /// <summary>
    /// The color used to color the background for rows where the object was not compared
    /// because the source and the target schemas are on the same database.
    /// </summary>
    public static Color s_vNotComparedObjectColor = Color.FromArgb(0xFF, 0xFF, 0xFF);

    /// <summary>
    /// The color used to color the background for rows where the object exists in both
    /// the source and the target schemas but is the same.
    /// </summary>
    public static Color s_vIdenticalObjectColor = Color.FromArgb(0xFF, 0xFF, 0xC8);
  }

  /// <summary>
  /// Provides the brushes used by the <code>OracleScSchemaDifferenceControl</code> to
  /// paint the backgrounds of the reported objects.
  /// </summary>
  internal static class OracleScSchemaDifferenceBrushes
  {
    /// <summary>
    /// the brush used to paint a background for rows where the object is different
    /// in the source and the target schemas.
    /// </summary>
    public static Brush s_vDifferentObjectBrush = new SolidBrush(OracleScSchemaDifferenceColors.s_vDifferentObjectColor);

    /// <summary>
    /// the brush used to paint a background for that data grid row that reports a missing
    /// source object.
    /// </summary>
    public static Brush s_vMissingSourceObjectBrush = new SolidBrush(OracleScSchemaDifferenceColors.s_vMissingSourceObjectColor);
    
    /// <summary>
    /// the brush used to paint a background for that data grid row that reports a missing
    /// target object.
    /// </summary>
    public static Brush s_vMissingTargetObjectBrush = new SolidBrush(OracleScSchemaDifferenceColors.s_vMissingTargetObjectColor);

    /// <summary>
    /// the brush used to paint a background for that data grid row that reports that
    /// the two objects exist in the source and the target schemas but were not compared.
    /// </summary>
    public static Brush s_vNotComparedObjectBrush = new SolidBrush(OracleScSchemaDifferenceColors.s_vNotComparedObjectColor);
    
    /// <summary>
    /// the brush used to paint a background for that data grid row that reports that
    /// the two objects exist in the source and the target schemas but are identical.
    /// </summary>
    public static Brush s_vIdenticalObjectBrush = new SolidBrush(OracleScSchemaDifferenceColors.s_vIdenticalObjectColor);
  }

  /// <summary>
  /// Represent a user control used to compare two code object text (main or body) and show the
  /// differences.
  /// </summary>
  public class OracleScCodeDifferenceControl : UserControl, Microsoft.VisualStudio.OLE.Interop.IOleCommandTarget
  {
    private IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private SplitContainer splitContainer1;
    private Panel panel1;
    private Label label2;
    private Label label1;
    private PictureBox pictureBox1;
    private PictureBox pictureBox2;
    internal OracleScCodeEditorControl m_vSourceCodeEditorControl;
    internal OracleScCodeEditorControl m_vTargetCodeEditorControl;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the child controls.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(OracleScCodeDifferenceControl));
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.splitContainer1 = new SplitContainer();
      this.panel1 = new Panel();
      this.pictureBox2 = new PictureBox();
      this.pictureBox1 = new PictureBox();
      this.label2 = new Label();
      this.label1 = new Label();
      this.m_vSourceCodeEditorControl = new OracleScCodeEditorControl();
      this.m_vTargetCodeEditorControl = new OracleScCodeEditorControl();
      this.tableLayoutPanel1.SuspendLayout();
      this.splitContainer1.Panel1.SuspendLayout();
      this.splitContainer1.Panel2.SuspendLayout();
      this.splitContainer1.SuspendLayout();
      this.panel1.SuspendLayout();
      ((ISupportInitialize)(this.pictureBox2)).BeginInit();
      ((ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 1;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
      this.tableLayoutPanel1.Dock = DockStyle.Fill;
      this.tableLayoutPanel1.Location = new Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 2;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 21F));
      this.tableLayoutPanel1.Size = new Size(536, 253);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // splitContainer1
      // 
      this.splitContainer1.Dock = DockStyle.Fill;
      this.splitContainer1.Location = new Point(3, 3);
      this.splitContainer1.Name = "splitContainer1";
      this.splitContainer1.Panel1.Controls.Add(this.m_vSourceCodeEditorControl);
      this.splitContainer1.Panel2.Controls.Add(this.m_vTargetCodeEditorControl);
      this.splitContainer1.Size = new Size(530, 226);
      this.splitContainer1.SplitterDistance = 262;
      this.splitContainer1.TabIndex = 1;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.pictureBox2);
      this.panel1.Controls.Add(this.pictureBox1);
      this.panel1.Controls.Add(this.label2);
      this.panel1.Controls.Add(this.label1);
      this.panel1.Dock = DockStyle.Fill;
      this.panel1.Location = new Point(2, 234);
      this.panel1.Margin = new Padding(2);
      this.panel1.Name = "panel1";
      this.panel1.Size = new Size(532, 17);
      this.panel1.TabIndex = 2;
      // 
      // pictureBox2
      // 
      this.pictureBox2.Image = ((Image)(resources.GetObject("pictureBox2.Image")));
      this.pictureBox2.InitialImage = ((Image)(resources.GetObject("pictureBox2.InitialImage")));
      this.pictureBox2.Location = new Point(94, 0);
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.Size = new Size(16, 16);
      this.pictureBox2.TabIndex = 2;
      this.pictureBox2.TabStop = false;
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.InitialImage = ((Image)(resources.GetObject("pictureBox1.InitialImage")));
      this.pictureBox1.Location = new Point(4, 0);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new Size(16, 16);
      this.pictureBox1.TabIndex = 2;
      this.pictureBox1.TabStop = false;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new Point(116, 2);
      this.label2.Name = "label2";
      this.label2.Size = new Size(67, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "Different text";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.ImageAlign = ContentAlignment.TopRight;
      this.label1.Location = new Point(24, 2);
      this.label1.Name = "label1";
      this.label1.Size = new Size(49, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "New text";
      this.label1.TextAlign = ContentAlignment.MiddleRight;
      // 
      // m_vSourceCodeEditorControl
      // 
      this.m_vSourceCodeEditorControl.Dock = DockStyle.Fill;
      this.m_vSourceCodeEditorControl.Location = new Point(0, 0);
      this.m_vSourceCodeEditorControl.Name = "m_vSourceCodeEditorControl";
      this.m_vSourceCodeEditorControl.Size = new Size(262, 226);
      this.m_vSourceCodeEditorControl.TabIndex = 0;
      // 
      // m_vTargetCodeEditorControl
      // 
      this.m_vTargetCodeEditorControl.Dock = DockStyle.Fill;
      this.m_vTargetCodeEditorControl.Location = new Point(0, 0);
      this.m_vTargetCodeEditorControl.Name = "m_vTargetCodeEditorControl";
      this.m_vTargetCodeEditorControl.Size = new Size(264, 226);
      this.m_vTargetCodeEditorControl.TabIndex = 0;
      // 
      // OracleScCodeDifferenceControl
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "OracleScCodeDifferenceControl";
      this.Size = new Size(536, 253);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.splitContainer1.Panel1.ResumeLayout(false);
      this.splitContainer1.Panel2.ResumeLayout(false);
      this.splitContainer1.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((ISupportInitialize)(this.pictureBox2)).EndInit();
      ((ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
    }

    private bool m_vCodeDifferenceActionRequested = true;
    /// <summary>
    /// Initializes a new instance of the <code>OracleScCodeDifferenceControl</code> class.
    /// </summary>
    public OracleScCodeDifferenceControl()
    {
      InitializeComponent();
      InitializeCustomComponent();

      // register with the events of the two code editors used
      OracleScEditorControl vSourceEditor = this.m_vSourceCodeEditorControl.m_vCodeEditor;
      OracleScEditorControl vTargetEditor = this.m_vTargetCodeEditorControl.m_vCodeEditor;
      vSourceEditor.TextViewScrollInfoChanged += new EventHandler<OracleScTextViewChangeScrollInfoArgs>(ProcessTextViewScrollInfoChanged);
      vTargetEditor.TextViewScrollInfoChanged += new EventHandler<OracleScTextViewChangeScrollInfoArgs>(ProcessTextViewScrollInfoChanged);
      vSourceEditor.TextViewCaretLineChanged  += new EventHandler<OracleScTextViewChangeCaretLineArgs>(ProcessTextViewCaretLineChanged);
      vTargetEditor.TextViewCaretLineChanged  += new EventHandler<OracleScTextViewChangeCaretLineArgs>(ProcessTextViewCaretLineChanged);
      vSourceEditor.Enter += new EventHandler(this.ProcessEditorEnter);
      vTargetEditor.Enter += new EventHandler(this.ProcessEditorEnter);
      vSourceEditor.Leave += new EventHandler(this.ProcessEditorLeave);
      vTargetEditor.Leave += new EventHandler(this.ProcessEditorLeave);
    }

    /// <summary>
    /// Initializes the custom properties for this code difference sub-control.
    /// </summary>
    protected void InitializeCustomComponent()
    {
      // set the labels for the code editors
      this.m_vSourceCodeEditorControl.m_vCodeEditorLabel.Text = "Code source object text:";
      this.m_vTargetCodeEditorControl.m_vCodeEditorLabel.Text = "Code target object text:";
    }

    private OracleScEditorControl m_vActiveCompareEditor;

    private void ProcessEditorLeave(object sender, EventArgs e)
    {
      if (this.m_vActiveCompareEditor == sender)
      {
        this.m_vActiveCompareEditor = null;
      }
    }

    private void ProcessEditorEnter(object sender, EventArgs e)
    {
      this.m_vActiveCompareEditor = sender as OracleScEditorControl;
    }

    private void ProcessTextViewCaretLineChanged(object sender, OracleScTextViewChangeCaretLineArgs e)
    {
      if (this.m_vCodeDifferenceActionRequested)
      {
        try
        {
          this.m_vCodeDifferenceActionRequested = false;

          OracleScEditorControl vDifferentEditor = null;
          if (sender == this.m_vSourceCodeEditorControl.m_vCodeEditor)
          {
            vDifferentEditor = this.m_vTargetCodeEditorControl.m_vCodeEditor;
          }
          else
          {
            vDifferentEditor = this.m_vSourceCodeEditorControl.m_vCodeEditor;
          }

          vDifferentEditor.SetTextViewCaretPosition(e.m_vNewLine);
        }
        finally
        {
          this.m_vCodeDifferenceActionRequested = true;
        }
      }
    }

    private void ProcessTextViewScrollInfoChanged(object sender, OracleScTextViewChangeScrollInfoArgs e)
    {
      if (this.m_vCodeDifferenceActionRequested)
      {
        try
        {
          this.m_vCodeDifferenceActionRequested = false;

          OracleScEditorControl vDifferentEditor = null;
          if (sender == this.m_vSourceCodeEditorControl.m_vCodeEditor)
          {
            vDifferentEditor = this.m_vTargetCodeEditorControl.m_vCodeEditor;
          }
          else
          {
            vDifferentEditor = this.m_vSourceCodeEditorControl.m_vCodeEditor;
          }

          vDifferentEditor.ScrollTextView(e.m_vBar, e.m_vFirstVisibleUnit);
        }
        finally
        {
          this.m_vCodeDifferenceActionRequested = true;
        }
      }
    }

    /// <summary>
    /// Set the code differences to the source and the target code text editors.
    /// </summary>
    /// <param name="lds">The line differences to show.</param>
    public void SetCodeDifferences(List<OracleScTextDifference.LineDifference> lds)
    {
      StringBuilder vSourceCode = new StringBuilder();
      StringBuilder vTargetCode = new StringBuilder();

      List<OracleScCodeDiffMarkerDescriptor> vLeft = new List<OracleScCodeDiffMarkerDescriptor>();
      List<OracleScCodeDiffMarkerDescriptor> vRight = new List<OracleScCodeDiffMarkerDescriptor>();

      OracleScCodeDiffMarkerDescriptor vMarkerDecsr;

      int vMarkerBlockLenght = 0;
      int vGroupBeginningIndex = 0;

      OracleScTextDifference.LineDifferenceType vLastDifferenceType = OracleScTextDifference.LineDifferenceType.Identical;

      foreach (OracleScTextDifference.LineDifference vDiff in lds)
      {
        switch (vDiff.m_vDiffType)
        {
          case OracleScTextDifference.LineDifferenceType.Different:
            vSourceCode.AppendLine(vDiff.m_vLeftLine);
            vTargetCode.AppendLine(vDiff.m_vRightLine);
            break;
          case OracleScTextDifference.LineDifferenceType.Identical:
            vSourceCode.AppendLine(vDiff.m_vLeftLine);
            vTargetCode.AppendLine(vDiff.m_vRightLine);
            break;
          case OracleScTextDifference.LineDifferenceType.LeftOnly:
            vSourceCode.AppendLine(vDiff.m_vLeftLine);
            vTargetCode.AppendLine(string.Empty);
            break;
          case OracleScTextDifference.LineDifferenceType.RightOnly:
            vSourceCode.AppendLine(string.Empty);
            vTargetCode.AppendLine(vDiff.m_vRightLine);
            break;
        }

        if (vLastDifferenceType != vDiff.m_vDiffType)
        {
          if (vMarkerBlockLenght != 0)
          {
            switch (vLastDifferenceType)
            {
              case OracleScTextDifference.LineDifferenceType.Different:
                vMarkerDecsr = new OracleScCodeDiffMarkerDescriptor(vMarkerBlockLenght - vGroupBeginningIndex, vGroupBeginningIndex,
                  OracleScTextMarkerTypeKind.DifferentLine);
                vLeft.Add(vMarkerDecsr);
                vRight.Add(vMarkerDecsr);
                break;
              case OracleScTextDifference.LineDifferenceType.LeftOnly:
                vMarkerDecsr = new OracleScCodeDiffMarkerDescriptor(vMarkerBlockLenght - vGroupBeginningIndex, vGroupBeginningIndex,
                  OracleScTextMarkerTypeKind.DifferentLine);
                vLeft.Add(vMarkerDecsr);
                break;
              case OracleScTextDifference.LineDifferenceType.RightOnly:
                vMarkerDecsr = new OracleScCodeDiffMarkerDescriptor(vMarkerBlockLenght - vGroupBeginningIndex, vGroupBeginningIndex,
                  OracleScTextMarkerTypeKind.DifferentLine);
                vRight.Add(vMarkerDecsr);
                break;
            }
          }

          vLastDifferenceType = vDiff.m_vDiffType;
          vGroupBeginningIndex = 1;
        }
        else
        {
          vGroupBeginningIndex++;
        }

        vMarkerBlockLenght++;
      }

      switch (vLastDifferenceType)
      {
        case OracleScTextDifference.LineDifferenceType.Different:
          vMarkerDecsr = new OracleScCodeDiffMarkerDescriptor(vMarkerBlockLenght - vGroupBeginningIndex, vGroupBeginningIndex,
            OracleScTextMarkerTypeKind.DifferentLine);
          vLeft.Add(vMarkerDecsr);
          vRight.Add(vMarkerDecsr);
          break;
        case OracleScTextDifference.LineDifferenceType.LeftOnly:
          vMarkerDecsr = new OracleScCodeDiffMarkerDescriptor(vMarkerBlockLenght - vGroupBeginningIndex, vGroupBeginningIndex,
            OracleScTextMarkerTypeKind.DifferentLine);
          vLeft.Add(vMarkerDecsr);
          break;
        case OracleScTextDifference.LineDifferenceType.RightOnly:
          vMarkerDecsr = new OracleScCodeDiffMarkerDescriptor(vMarkerBlockLenght - vGroupBeginningIndex, vGroupBeginningIndex,
            OracleScTextMarkerTypeKind.DifferentLine);
          vRight.Add(vMarkerDecsr);
          break;
      }

      this.m_vSourceCodeEditorControl.m_vCodeEditor.BufferTextString = vSourceCode.ToString();
      this.m_vSourceCodeEditorControl.m_vCodeEditor.ApplyTextMarkers(vLeft);
      this.m_vTargetCodeEditorControl.m_vCodeEditor.BufferTextString = vTargetCode.ToString();
      this.m_vTargetCodeEditorControl.m_vCodeEditor.ApplyTextMarkers(vRight);
    }

    #region IOleCommandTarget Members

    public int Exec(ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
    {
      if (this.m_vActiveCompareEditor != null)
      {
        return this.m_vActiveCompareEditor.Exec(ref pguidCmdGroup, nCmdID, nCmdexecopt, pvaIn, pvaOut);
      }
      
      return -2147221248; // command not supported
    }

    public int QueryStatus(ref Guid pguidCmdGroup, uint cCmds, Microsoft.VisualStudio.OLE.Interop.OLECMD[] prgCmds, IntPtr pCmdText)
    {
      if (this.m_vActiveCompareEditor != null)
      {
        return this.m_vActiveCompareEditor.QueryStatus(ref pguidCmdGroup, cCmds, prgCmds, pCmdText);
      }
      
      return -2147221248; // command not supported
    }

    #endregion
  }
}
