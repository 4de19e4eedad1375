namespace Oracle.VsDevTools.DDEX2
{
  partial class OracleProviderSetPickerDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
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
      this.m_vOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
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
      this.m_vCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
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
      // OracleProviderSetPickerDialog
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
      this.Text = "Oracle Provider Set Picker Dialog";
      this.Load += new System.EventHandler(this.ProcessLoad);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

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
  }
}
