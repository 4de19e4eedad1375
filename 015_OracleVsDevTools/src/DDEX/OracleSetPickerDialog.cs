/*
 * Runs a two-list picker: the caller assigns AvailableElements and SelectedElements, and the
 * dialog shows the available set minus anything already selected on the left and the selected set
 * on the right. The arrow buttons call MoveElements to transfer the highlighted items, or all
 * items, between the two sorted list boxes. After each move, UpdateTransferButtonsStatus works out
 * again which arrows are enabled from the current highlights. The caller reads SelectedElements
 * back from the right list box, so it reflects the user's moves rather than the array first
 * assigned. Both list boxes allow extended multi-selection and keep their items sorted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Oracle.VsDevTools;
using Image = System.Drawing.Image;

namespace Oracle.VsDevTools.DDEX {
	/// <summary>
	/// Represents a dialog box that enables users to pick one or more elements.
	/// </summary>
	public class OracleSetPickerDialog : OracleUIVDialogBase {

    /// <summary>
    /// Last array given to AvailableElements; it is the full source set from which the left list is
    /// rebuilt whenever either property is assigned.
    /// </summary>
    private object[] m_vAvailableElements;
    /// <summary>
    /// Last array given to SelectedElements, kept only for the reference check in its setter; the
    /// getter reads the list box instead.
    /// </summary>
    private object[] m_vSelectedElements;

    /// <summary>
    /// Gets or sets the elements that are currently available.
    /// </summary>
    /// <value>
    /// An array of elements that are available.
    /// </value>
    public object[] AvailableElements {
      get {
        return m_vAvailableElements;
      }
      set {
        // Only a different array instance triggers a refresh, so changing the contents of the same
        // array and assigning it again leaves the lists unchanged.
        if (!object.ReferenceEquals(m_vAvailableElements, value)) {
          m_vAvailableElements = value;

          m_vAvailableElementsListBox.BeginUpdate();
          m_vAvailableElementsListBox.Items.Clear();
          if (m_vAvailableElements != null) {
            foreach (object availableElement in m_vAvailableElements) {
              // Items already on the right are skipped so an element appears in only one list; the
              // SelectedElements setter repeats this filter, so either property may be assigned
              // first.
              if (!m_vSelectedElementsListBox.Items.Contains(availableElement)) {
                m_vAvailableElementsListBox.Items.Add(availableElement);
              }
            }
          }

          bool enabled;

          // Highlighting the first item makes the right arrows usable at once; an empty list
          // disables them.
          if (m_vAvailableElementsListBox.Items.Count > 0) {
            m_vAvailableElementsListBox.SelectedIndex = 0;

            enabled = true;
          }
          else {
            m_vAvailableElementsListBox.SelectedIndex = -1;

            enabled = false;
          }
          m_vAvailableElementsListBox.EndUpdate();

          // Only the right arrows are updated here; the left arrow depends on the right list and
          // keeps its previous state.
          m_vMoveElementsRightButton.Enabled = enabled;
          m_vMoveAllElementsRightButton.Enabled = enabled;
        }
      }
    }

    /// <summary>
    /// Gets or sets the display member to use to look up the text that is displayed in the
    /// picker dialog box
    /// </summary>
    /// <value>
    /// The name of the display member from each object in the Selected and Available element lists
    /// to use to retrieve the text to display, or, if the value is null, retrieve the result of
    /// ToString.
    /// </value>
    public string ElementsDisplayMember {
      get {
        // Both list boxes share one display member; the getter reads it from the left one, which
        // the setter keeps in step with the right.
        return m_vAvailableElementsListBox.DisplayMember;
      }
      set {
        m_vAvailableElementsListBox.DisplayMember = value;
        m_vSelectedElementsListBox.DisplayMember = value;
      }
    }

    /// <summary>
    /// Gets or sets the elements that are currently selected.
    /// </summary>
    /// <value>
    /// An array of elements that are currently selected.
    /// </value>
    public object[] SelectedElements {
      get {
        // Returns a fresh array of the right list box's current items in its sorted order, not the
        // array last assigned.
        object[] result = new object[m_vSelectedElementsListBox.Items.Count];

        m_vSelectedElementsListBox.Items.CopyTo(result, 0);

        return result;
      }
      set {
        if (!object.ReferenceEquals(m_vSelectedElements, value)) {
          m_vSelectedElements = value;

          m_vSelectedElementsListBox.BeginUpdate();
          m_vAvailableElementsListBox.BeginUpdate();

          m_vSelectedElementsListBox.Items.Clear();
          if (m_vSelectedElements != null) {
            // The right list is filled before the left one is rebuilt, because the left rebuild
            // filters against these items.
            m_vSelectedElementsListBox.Items.AddRange(m_vSelectedElements);
          }
          if (m_vSelectedElementsListBox.Items.Count > 0) {
            m_vSelectedElementsListBox.SelectedIndex = 0;
          }
          else {
            m_vSelectedElementsListBox.SelectedIndex = -1;
          }

          // The left list is rebuilt from the stored available array, so anything now on the right
          // drops out of it and anything no longer selected comes back.
          m_vAvailableElementsListBox.Items.Clear();
          if (m_vAvailableElements != null) {
            foreach (object availableElement in m_vAvailableElements) {
              if (!m_vSelectedElementsListBox.Items.Contains(availableElement)) {
                m_vAvailableElementsListBox.Items.Add(availableElement);
              }
            }
          }
          if (m_vAvailableElementsListBox.Items.Count > 0) {
            m_vAvailableElementsListBox.SelectedIndex = 0;
          }
          else {
            m_vAvailableElementsListBox.SelectedIndex = -1;
          }

          m_vSelectedElementsListBox.EndUpdate();
          m_vAvailableElementsListBox.EndUpdate();

          this.UpdateTransferButtonsStatus();
        }
      }
    }

    public OracleSetPickerDialog() {
      InitializeComponent();
      // Runs after the designer setup so that the resource captions and arrow images replace the
      // designer's literal text.
      this.CustomInitializeComponent();
    }

    protected void CustomInitializeComponent() {
      this.m_vCancelButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
      this.m_vOkButton.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
      this.m_vMoveElementsRightButton.Image = (Image) OracleSVCRes.GetBitmap(OracleRESBmp.RightArrow);
      this.m_vMoveAllElementsRightButton.Image = (Image) OracleSVCRes.GetBitmap(OracleRESBmp.RightAllArrow);
      this.m_vMoveElementsLeftButton.Image = (Image) OracleSVCRes.GetBitmap(OracleRESBmp.LeftArrow);
    }

    private void ProcessLoad(object sender, EventArgs e) {
      // Sets the arrows once the form loads, since the properties may have been assigned before
      // the dialog was shown.
      this.UpdateTransferButtonsStatus();
    }

    private void ProcessMoveElementsRight(object sender, EventArgs e) {
      MoveElements(m_vAvailableElementsListBox, m_vSelectedElementsListBox, false);

      this.UpdateTransferButtonsStatus();
    }

    private void ProcessMoveElementsLeft(object sender, EventArgs e) {
      MoveElements(m_vSelectedElementsListBox, m_vAvailableElementsListBox, false);

      this.UpdateTransferButtonsStatus();
    }

    private void ProcessMoveAllElementsRight(object sender, EventArgs e) {
      MoveElements(m_vAvailableElementsListBox, m_vSelectedElementsListBox, true);

      this.UpdateTransferButtonsStatus();
    }

    private void ProcessMoveAllElementsLeft(object sender, EventArgs e) {
      MoveElements(m_vSelectedElementsListBox, m_vAvailableElementsListBox, true);

      this.UpdateTransferButtonsStatus();
    }

    /// <summary>
    /// Enables the right arrows when the left list has a highlighted item, and the left arrow only
    /// when the right list has a highlight that does not cover every item; for example, with three
    /// items on the right and all three highlighted, the left arrow is disabled.
    /// </summary>
    private void UpdateTransferButtonsStatus() {
      bool enabled;

      if (m_vAvailableElementsListBox.SelectedIndex != -1) enabled = true;
      else enabled = false;

      m_vMoveElementsRightButton.Enabled = enabled;
      m_vMoveAllElementsRightButton.Enabled = enabled;

      if ((m_vSelectedElementsListBox.SelectedIndex != -1) &&
          (m_vSelectedElementsListBox.SelectedIndices.Count != m_vSelectedElementsListBox.Items.Count)) {
        enabled = true;
      }
      else enabled = false;

      m_vMoveElementsLeftButton.Enabled = enabled;
    }

    /// <summary>
    /// Transfers items between the two list boxes and highlights each moved item in the target so
    /// it stays visible there; both lists are suspended for redraw, and every return path calls
    /// EndUpdate to balance BeginUpdate.
    /// </summary>
    private static void MoveElements(ListBox from, ListBox to, bool moveAll) {
      from.BeginUpdate();
      to.BeginUpdate();

      object[] selectedElements = null;

      int count = 0;

      if (moveAll) {
        count = from.Items.Count;

        if (count == 0) {
          from.EndUpdate();
          to.EndUpdate();
          return;
        }

        selectedElements = new object[count];

        from.Items.CopyTo(selectedElements, 0);

        to.ClearSelected();

        foreach (object selectedElement in selectedElements) {
          // Add returns the index where the sorted list box placed the item, which is the index
          // SetSelected needs.
          to.SetSelected(to.Items.Add(selectedElement), true);
        }

        from.Items.Clear();

        from.SelectedIndex = -1;
      }
      else {
        count = from.SelectedItems.Count;

        if (count == 0) {
          from.EndUpdate();
          to.EndUpdate();
          return;
        }

        selectedElements = new object[count];

        // The highlighted items are copied out first because removing them from the source would
        // change SelectedItems during the loop.
        from.SelectedItems.CopyTo(selectedElements, 0);

        from.ClearSelected();
        to.ClearSelected();
        
        foreach (object selectedElement in selectedElements) {
          to.SetSelected(to.Items.Add(selectedElement), true);

          // count is reused to hold the index of the last removed item, which decides the new
          // highlight in the source.
          count = from.Items.IndexOf(selectedElement);

          from.Items.RemoveAt(count);
        }

        // The item that slid into the last removed position is highlighted, clamped to the end;
        // for example, moving b and c from a, b, c, d leaves a, d with index 1, so d is
        // highlighted, and if the list ends up empty the index becomes -1 and nothing is
        // highlighted.
        if (count >= from.Items.Count) {
          count = from.Items.Count - 1;
        }
        from.SelectedIndex = count;
      }

      from.EndUpdate();
      to.EndUpdate();
    }

    private void ProcessSelectedIndexChanged(object sender, EventArgs e) {
      // Applies the same left-arrow rule as UpdateTransferButtonsStatus whenever the right list's
      // highlight changes; an empty right list gives 0 equal to 0 and also disables it.
      if (m_vSelectedElementsListBox.SelectedIndices.Count == m_vSelectedElementsListBox.Items.Count) {
        m_vMoveElementsLeftButton.Enabled = false;

        return;
      }
      m_vMoveElementsLeftButton.Enabled = true;
    }

    #region Component Designer generated code
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.m_vSelectedElementsLabel = new System.Windows.Forms.Label();
      this.m_vSelectedElementsListBox = new System.Windows.Forms.ListBox();
      this.m_vAvailableElementsLabel = new System.Windows.Forms.Label();
      this.m_vAvailableElementsListBox = new System.Windows.Forms.ListBox();
      this.m_vOkButton = new System.Windows.Forms.Button();
      this.m_vCancelButton = new System.Windows.Forms.Button();
      this.m_vMoveElementsRightButton = new System.Windows.Forms.Button();
      this.m_vMoveElementsLeftButton = new System.Windows.Forms.Button();
      this.m_vMoveAllElementsRightButton = new System.Windows.Forms.Button();
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_vSelectedElementsLabel
      // 
      this.m_vSelectedElementsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_vSelectedElementsLabel.AutoSize = true;
      this.m_vSelectedElementsLabel.Location = new System.Drawing.Point(205, 13);
      this.m_vSelectedElementsLabel.Name = "m_vSelectedElementsLabel";
      this.m_vSelectedElementsLabel.Size = new System.Drawing.Size(97, 13);
      this.m_vSelectedElementsLabel.TabIndex = 6;
      this.m_vSelectedElementsLabel.Text = "&Selected elements:";
      // 
      // m_vSelectedElementsListBox
      // 
      this.m_vSelectedElementsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_vSelectedElementsListBox.FormattingEnabled = true;
      this.m_vSelectedElementsListBox.HorizontalScrollbar = true;
      this.m_vSelectedElementsListBox.Location = new System.Drawing.Point(208, 39);
      this.m_vSelectedElementsListBox.Name = "m_vSelectedElementsListBox";
      this.m_vSelectedElementsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.m_vSelectedElementsListBox.Size = new System.Drawing.Size(145, 173);
      this.m_vSelectedElementsListBox.Sorted = true;
      this.m_vSelectedElementsListBox.TabIndex = 7;
      this.m_vSelectedElementsListBox.SelectedIndexChanged += new System.EventHandler(this.ProcessSelectedIndexChanged);
      // 
      // m_vAvailableElementsLabel
      // 
      this.m_vAvailableElementsLabel.AutoSize = true;
      this.m_vAvailableElementsLabel.Location = new System.Drawing.Point(9, 13);
      this.m_vAvailableElementsLabel.Name = "m_vAvailableElementsLabel";
      this.m_vAvailableElementsLabel.Size = new System.Drawing.Size(98, 13);
      this.m_vAvailableElementsLabel.TabIndex = 0;
      this.m_vAvailableElementsLabel.Text = "&Available elements:";
      // 
      // m_vAvailableElementsListBox
      // 
      this.m_vAvailableElementsListBox.FormattingEnabled = true;
      this.m_vAvailableElementsListBox.HorizontalScrollbar = true;
      this.m_vAvailableElementsListBox.Location = new System.Drawing.Point(12, 39);
      this.m_vAvailableElementsListBox.Name = "m_vAvailableElementsListBox";
      this.m_vAvailableElementsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.m_vAvailableElementsListBox.Size = new System.Drawing.Size(145, 173);
      this.m_vAvailableElementsListBox.Sorted = true;
      this.m_vAvailableElementsListBox.TabIndex = 1;
      // 
      // m_vOkButton
      // 
      this.m_vOkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.m_vOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_vOkButton.Location = new System.Drawing.Point(96, 234);
      this.m_vOkButton.Name = "m_vOkButton";
      this.m_vOkButton.Size = new System.Drawing.Size(75, 23);
      this.m_vOkButton.TabIndex = 8;
      this.m_vOkButton.Text = "&Ok";
      this.m_vOkButton.UseVisualStyleBackColor = true;
      // 
      // m_vCancelButton
      // 
      this.m_vCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.m_vCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_vCancelButton.Location = new System.Drawing.Point(193, 234);
      this.m_vCancelButton.Name = "m_vCancelButton";
      this.m_vCancelButton.Size = new System.Drawing.Size(75, 23);
      this.m_vCancelButton.TabIndex = 9;
      this.m_vCancelButton.Text = "&Cancel";
      this.m_vCancelButton.UseVisualStyleBackColor = true;
      // 
      // m_vMoveElementsRightButton
      // 
      this.m_vMoveElementsRightButton.Location = new System.Drawing.Point(6, 18);
      this.m_vMoveElementsRightButton.Name = "m_vMoveElementsRightButton";
      this.m_vMoveElementsRightButton.Size = new System.Drawing.Size(27, 23);
      this.m_vMoveElementsRightButton.TabIndex = 2;
      this.m_vMoveElementsRightButton.Text = ">";
      this.m_vMoveElementsRightButton.UseVisualStyleBackColor = true;
      this.m_vMoveElementsRightButton.Click += new System.EventHandler(this.ProcessMoveElementsRight);
      // 
      // m_vMoveElementsLeftButton
      // 
      this.m_vMoveElementsLeftButton.Location = new System.Drawing.Point(6, 56);
      this.m_vMoveElementsLeftButton.Name = "m_vMoveElementsLeftButton";
      this.m_vMoveElementsLeftButton.Size = new System.Drawing.Size(27, 23);
      this.m_vMoveElementsLeftButton.TabIndex = 3;
      this.m_vMoveElementsLeftButton.Text = "<";
      this.m_vMoveElementsLeftButton.UseVisualStyleBackColor = true;
      this.m_vMoveElementsLeftButton.Click += new System.EventHandler(this.ProcessMoveElementsLeft);
      // 
      // m_vMoveAllElementsRightButton
      // 
      this.m_vMoveAllElementsRightButton.Location = new System.Drawing.Point(6, 94);
      this.m_vMoveAllElementsRightButton.Name = "m_vMoveAllElementsRightButton";
      this.m_vMoveAllElementsRightButton.Size = new System.Drawing.Size(27, 23);
      this.m_vMoveAllElementsRightButton.TabIndex = 4;
      this.m_vMoveAllElementsRightButton.Text = ">>";
      this.m_vMoveAllElementsRightButton.UseVisualStyleBackColor = true;
      this.m_vMoveAllElementsRightButton.Click += new System.EventHandler(this.ProcessMoveAllElementsRight);
      // 
      // panel1
      // 
      this.panel1.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.panel1.Controls.Add(this.m_vMoveAllElementsRightButton);
      this.panel1.Controls.Add(this.m_vMoveElementsRightButton);
      this.panel1.Controls.Add(this.m_vMoveElementsLeftButton);
      this.panel1.Location = new System.Drawing.Point(163, 58);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(39, 134);
      this.panel1.TabIndex = 10;
      // 
      // OracleSetPickerDialog
      // 
      this.AcceptButton = this.m_vOkButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_vCancelButton;
      this.ClientSize = new System.Drawing.Size(364, 274);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.m_vCancelButton);
      this.Controls.Add(this.m_vOkButton);
      this.Controls.Add(this.m_vSelectedElementsLabel);
      this.Controls.Add(this.m_vAvailableElementsLabel);
      this.Controls.Add(this.m_vSelectedElementsListBox);
      this.Controls.Add(this.m_vAvailableElementsListBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "OracleSetPickerDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Oracle Set Picker Dialog";
      this.Load += new System.EventHandler(this.ProcessLoad);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.Label m_vSelectedElementsLabel;
    private System.Windows.Forms.ListBox m_vSelectedElementsListBox;
    internal System.Windows.Forms.Label m_vAvailableElementsLabel;
    private System.Windows.Forms.ListBox m_vAvailableElementsListBox;
    private System.Windows.Forms.Button m_vOkButton;
    private System.Windows.Forms.Button m_vCancelButton;
    private System.Windows.Forms.Button m_vMoveElementsRightButton;
    private System.Windows.Forms.Button m_vMoveElementsLeftButton;
    private System.Windows.Forms.Button m_vMoveAllElementsRightButton;
    private System.Windows.Forms.Panel panel1;
    #endregion
  }
}
