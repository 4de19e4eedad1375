namespace Oracle.VsDevTools
{
  using System;
  using System.Data;
  using System.Text;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;
  using System.Runtime.InteropServices;
  using Microsoft.VisualStudio.Shell.Interop;

  using Oracle.VsDevTools.Res;
  using Oracle.VsDevTools.Shell;
  using Oracle.VsDevTools.Helper;
  using Oracle.VsDevTools.VSObject;
  using Oracle.VsDevTools.VSObject.Source;
  using Oracle.VsDevTools.HierarchyObject;

  using Oracle.Management.Omo;
  using Oracle.Management.Omo.Db;

  internal class OracleUIVSequenceDesignerDocView : OracleUIVDesDocViewBase
  {
    #region Private Data Members
    // Provides a label for the schema name combo box.
    private System.Windows.Forms.Label m_schemaNameLabel;
    // Lists the schema in which the sequence should be created.
    private System.Windows.Forms.ComboBox m_schemaNameComboBox;
    // Provides a textbox for manually entering the desired name of the new sequence.
    private System.Windows.Forms.TextBox m_sequenceNameTextBox;
    // Provides a label for the sequence name textbox.
    private System.Windows.Forms.Label m_sequenceNameLabel;
    // Provides a label for the sequence type radio buttons.
    private System.Windows.Forms.Label m_sequenceTypeLabel;
    // Used the populate the maximum value field.  Defines the upper limit for the sequence.
    private System.Windows.Forms.Label m_maximumValueLabel;
    // Used to populate the minimum value field.  Defines the lower limit for the sequence.
    private System.Windows.Forms.Label m_minimumValueLabel;
    // Used to populate the increment value field.  Indicates how much to increment
    // the sequence each time the NEXTVAL function is called.
    private System.Windows.Forms.Label m_incrementValueLabel;
    // Used to designate whether to restart the sequence at right end of the range if
    // the sequence gets its maximum value.
    private System.Windows.Forms.CheckBox m_allowCycleCheckBox;
    // Used to designate whether to guarantee the values are returned in the order of the
    // request.
    private System.Windows.Forms.CheckBox m_orderValuesCheckBox;
    // Holds the minimum value of the sequence.
    private System.Windows.Forms.TextBox m_minimumValueTextBox;
    // Holds the maximum value of the sequence.
    private System.Windows.Forms.TextBox m_maximumValueTextBox;
    // Holds the interval value of the sequence.
    private System.Windows.Forms.TextBox m_incrementValueTextBox;
    // Used to populate the initial value field.  Indicates the beginning of the next array
    // (vector) of sequence values to be cached.
    private System.Windows.Forms.Label m_startWithValueLabel;
    // Holds the initial value of the sequence.
    private System.Windows.Forms.TextBox m_startWithValueTextBox;
    // Use to designate the sequence order as ascending.
    private System.Windows.Forms.RadioButton m_sequenceAscendingRadioButton;
    // Use to designate the sequence order as descending.
    private System.Windows.Forms.RadioButton m_sequenceDescendingRadioButton;
    // Use to organize the values within a group box to ease the end user’s ability to view and/or
    // configure the values for the sequence.
    private System.Windows.Forms.GroupBox m_valuesGroupBox;
    // Use to organize the options within a group box to ease the end user’s ability to view and/or
    // configure the options for the sequence.
    private System.Windows.Forms.GroupBox m_optionsGroupBox;
    // Used to designate whether the database pregenerate and store the values of a sequence
    // in memory.  Setting this value to an appropriate value can specify the number of values
    // to store in a memory cache.

    private System.Windows.Forms.CheckBox m_cacheValueCheckBox;
    // Use to populate the size of the cache value.  This property is also used to invalidate
    // any change to the value contained in the cache value textbox.
    private System.Windows.Forms.TextBox m_cacheValueTextBox;

    // Label for the sequence values.
    private System.Windows.Forms.Label m_sequenceValuesLabel;
    // Shows the default cache size below the cache value textbox.
    private System.Windows.Forms.Label m_defaultCacheSizeLabel;

    // Indicates the initial start value has been specified by the user and
    // should no longer be updated if the minimum value is changed.
    private bool m_isUserSpecifiedStartWithValue;
    // Indicates the cache value has been specified by the user and
    // should no longer be updated if it matches the default cache size.
    private bool m_isUserSpecifiedCacheValue;
    // Suppresses updates to the document data while the view is being initialized.
    private bool m_bInInitialize;
    #endregion

    // Cast to the appropriate type to store a reference to the Omo object to which this
    // Sequence Designer is bound.  Also store a reference to the Omo object to which this
    // document view is bound.
    private OracleUILSequenceDesignerDocData m_uilSeqDesDocData;
    #region Windows components

    // Container for this document view's components.
    private System.ComponentModel.Container components;

    #endregion

    #region Construction

    /// <summary>
    ///   Constructor to be used by VSFDED editor factory for table data.
    /// </summary>
    public OracleUIVSequenceDesignerDocView()
    {
      // Initialization flag to enhance performance.
      m_bInInitialize = true;
      // Call necessary method for windows form designer support.
      InitializeComponent();

      // Initialization is complete.
      m_bInInitialize = false;
    }

    // Dispose of the resources consumed by instances of this control when this control is no longer
    // in use.
    protected override void Dispose(bool disposing)
    {
      // Dispose can be called more than once. This check makes later calls return before they
      // touch fields that are already null.
      if (IsDisposed)
      {
        return;
      }

      if (disposing)
      {
        // Unsubscribe to events to permit normal killing of the schema combobox.
        if (m_schemaNameComboBox != null)
        {
          // Removing with a new delegate works because delegates compare equal by target and
          // method. Each removal here pairs with an attachment in InitializeComponent.
          m_schemaNameComboBox.SelectedIndexChanged -=
            new System.EventHandler(OnSchemaNameComboBox_SelectedIndexChanged);
        }
        if (m_sequenceNameTextBox != null)
        {
          m_sequenceNameTextBox.Validating -=
            new System.ComponentModel.CancelEventHandler(
                                    OnSequenceNameTextBox_Validating);
        }
        if (m_allowCycleCheckBox != null)
        {
          m_allowCycleCheckBox.CheckedChanged -=
            new System.EventHandler(OnAllowCycleCheckBox_CheckedChanged);
        }
        if (m_orderValuesCheckBox != null)
        {
          m_orderValuesCheckBox.CheckedChanged -=
            new System.EventHandler(OnOrderValuesCheckBox_CheckedChanged);
        }
        if (m_minimumValueTextBox != null)
        {
          m_minimumValueTextBox.Validating -=
            new System.ComponentModel.CancelEventHandler(
                                    OnMinimumValueTextBox_Validating);
        }
        if (m_maximumValueTextBox != null)
        {
          m_maximumValueTextBox.Validating -=
            new System.ComponentModel.CancelEventHandler(
                                    OnMaximumValueTextBox_Validating);
        }
        if (m_incrementValueTextBox != null)
        {
          m_incrementValueTextBox.Validating -=
            new System.ComponentModel.CancelEventHandler(
                                    OnIntervalValueTextBox_Validating);
        }
        if (m_startWithValueTextBox != null)
        {
          m_startWithValueTextBox.Validating -=
            new System.ComponentModel.CancelEventHandler(
                                    OnInitialValueTextBox_Validating);
        }
        if (m_sequenceAscendingRadioButton != null)
        {
          m_sequenceAscendingRadioButton.CheckedChanged -=
            new System.EventHandler(OnAscendingRadioButton_CheckedChanged);
        }
        if (m_sequenceDescendingRadioButton != null)
        {
          m_sequenceDescendingRadioButton.CheckedChanged -=
            new System.EventHandler(OnDescendingRadioButton_CheckedChanged);
        }

        if (m_cacheValueTextBox != null)
        {
          m_cacheValueTextBox.Validating -=
            new System.ComponentModel.CancelEventHandler(
                                    OnCacheValueTextBox_Validating);
        }
        if (m_cacheValueCheckBox != null)
        {
          m_cacheValueCheckBox.CheckedChanged -=
            new System.EventHandler(OnCacheCheckBox_CheckedChanged);
        }
        // Disposing the container releases the components it holds.
        if (components != null)
        {
          components.Dispose();
        }
      }
      // Release any resources consumed by the child controls and local references.
      m_schemaNameLabel = null;
      // The references are cleared whether or not disposing is true, and before the base class
      // runs its own dispose.
      m_schemaNameComboBox = null;
      m_sequenceNameTextBox = null;
      m_sequenceNameLabel = null;
      m_sequenceTypeLabel = null;
      m_maximumValueLabel = null;
      m_minimumValueLabel = null;
      m_incrementValueLabel = null;
      m_allowCycleCheckBox = null;
      m_orderValuesCheckBox = null;
      m_minimumValueTextBox = null;
      m_maximumValueTextBox = null;
      m_incrementValueTextBox = null;
      m_startWithValueLabel = null;
      m_startWithValueTextBox = null;
      m_sequenceAscendingRadioButton = null;
      m_sequenceDescendingRadioButton = null;
      m_valuesGroupBox = null;
      m_optionsGroupBox = null;
      m_cacheValueCheckBox = null;
      m_cacheValueTextBox = null;
      m_sequenceValuesLabel = null;
      m_defaultCacheSizeLabel = null;

      m_uilSeqDesDocData = null;
      components = null;

      base.Dispose( disposing );
    }

    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_schemaNameLabel = new System.Windows.Forms.Label();
      this.m_schemaNameComboBox = new System.Windows.Forms.ComboBox();
      this.m_sequenceNameTextBox = new System.Windows.Forms.TextBox();
      this.m_sequenceNameLabel = new System.Windows.Forms.Label();
      this.m_sequenceTypeLabel = new System.Windows.Forms.Label();
      this.m_maximumValueLabel = new System.Windows.Forms.Label();
      this.m_minimumValueLabel = new System.Windows.Forms.Label();
      this.m_incrementValueLabel = new System.Windows.Forms.Label();
      this.m_allowCycleCheckBox = new System.Windows.Forms.CheckBox();
      this.m_orderValuesCheckBox = new System.Windows.Forms.CheckBox();
      this.m_minimumValueTextBox = new System.Windows.Forms.TextBox();
      this.m_maximumValueTextBox = new System.Windows.Forms.TextBox();
      this.m_incrementValueTextBox = new System.Windows.Forms.TextBox();
      this.m_startWithValueLabel = new System.Windows.Forms.Label();
      this.m_startWithValueTextBox = new System.Windows.Forms.TextBox();
      this.m_sequenceAscendingRadioButton = new System.Windows.Forms.RadioButton();
      this.m_sequenceDescendingRadioButton = new System.Windows.Forms.RadioButton();
      this.m_valuesGroupBox = new System.Windows.Forms.GroupBox();
      this.m_optionsGroupBox = new System.Windows.Forms.GroupBox();
      this.m_cacheValueTextBox = new System.Windows.Forms.TextBox();
      this.m_cacheValueCheckBox = new System.Windows.Forms.CheckBox();
      this.m_defaultCacheSizeLabel = new System.Windows.Forms.Label();
      this.m_sequenceValuesLabel = new System.Windows.Forms.Label();
      // 
      // OracleUIVSequenceDesignerDocView
      // 
      this.m_pContent.SuspendLayout();
      this.m_valuesGroupBox.SuspendLayout();
      this.m_optionsGroupBox.SuspendLayout();
			m_pContent.Controls.Add(this.m_optionsGroupBox);
			m_pContent.Controls.Add(this.m_sequenceDescendingRadioButton);
			m_pContent.Controls.Add(this.m_sequenceAscendingRadioButton);
			m_pContent.Controls.Add(this.m_sequenceTypeLabel);
			m_pContent.Controls.Add(this.m_sequenceNameTextBox);
			m_pContent.Controls.Add(this.m_sequenceNameLabel);
			m_pContent.Controls.Add(this.m_schemaNameComboBox);
			m_pContent.Controls.Add(this.m_schemaNameLabel);
			m_pContent.Controls.Add(this.m_valuesGroupBox);
			m_pContent.Name = "m_pContent";
			m_pContent.Size = new System.Drawing.Size(1066, 675);
			// 
      // m_schemaNameLabel
      // 
      this.m_schemaNameLabel.AutoSize = true;
      this.m_schemaNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_schemaNameLabel.Location = new System.Drawing.Point(12, 12);
      this.m_schemaNameLabel.Name = "m_schemaNameLabel";
      this.m_schemaNameLabel.Size = new System.Drawing.Size(79, 17);
      this.m_schemaNameLabel.TabIndex = 1;
      this.m_schemaNameLabel.Text = "Sc&hema name:";
      this.m_schemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_schemaNameComboBox
      // 
      this.m_schemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_schemaNameComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_schemaNameComboBox.Location = new System.Drawing.Point(113, 12);
      this.m_schemaNameComboBox.Name = "m_schemaNameComboBox";
      this.m_schemaNameComboBox.Size = new System.Drawing.Size(212, 21);
      this.m_schemaNameComboBox.TabIndex = 2;
      this.m_schemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSchemaNameComboBox_SelectedIndexChanged);
      // 
      // m_sequenceNameTextBox
      // 
      this.m_sequenceNameTextBox.Location = new System.Drawing.Point(113, 36);
      this.m_sequenceNameTextBox.MaxLength = 30;
      this.m_sequenceNameTextBox.Name = "m_sequenceNameTextBox";
      this.m_sequenceNameTextBox.Size = new System.Drawing.Size(212, 21);
      this.m_sequenceNameTextBox.TabIndex = 4;
      this.m_sequenceNameTextBox.Text = "";
      this.m_sequenceNameTextBox.Validating += new CancelEventHandler(this.OnSequenceNameTextBox_Validating);
      // 
      // m_sequenceNameLabel
      // 
      this.m_sequenceNameLabel.AutoSize = true;
      this.m_sequenceNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_sequenceNameLabel.Location = new System.Drawing.Point(12, 36);
      this.m_sequenceNameLabel.Name = "m_sequenceNameLabel";
      this.m_sequenceNameLabel.Size = new System.Drawing.Size(88, 17);
      this.m_sequenceNameLabel.TabIndex = 3;
      this.m_sequenceNameLabel.Text = "Sequence &name:";
      this.m_sequenceNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_sequenceTypeLabel
      // 
      this.m_sequenceTypeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_sequenceTypeLabel.Location = new System.Drawing.Point(12, 60);
      this.m_sequenceTypeLabel.Name = "m_sequenceTypeLabel";
      this.m_sequenceTypeLabel.Size = new System.Drawing.Size(108, 23);
      this.m_sequenceTypeLabel.TabIndex = 5;
      this.m_sequenceTypeLabel.Text = "Type:";
      this.m_sequenceTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_maximumValueLabel
      // 
      this.m_maximumValueLabel.AutoSize = true;
      this.m_maximumValueLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_maximumValueLabel.Location = new System.Drawing.Point(12, 48);
      this.m_maximumValueLabel.Name = "m_maximumValueLabel";
      this.m_maximumValueLabel.Size = new System.Drawing.Size(56, 17);
      this.m_maximumValueLabel.TabIndex = 10;
      this.m_maximumValueLabel.Text = "Ma&ximum:";
      this.m_maximumValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_minimumValueLabel
      // 
      this.m_minimumValueLabel.AutoSize = true;
      this.m_minimumValueLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_minimumValueLabel.Location = new System.Drawing.Point(12, 24);
      this.m_minimumValueLabel.Name = "m_minimumValueLabel";
      this.m_minimumValueLabel.Size = new System.Drawing.Size(54, 17);
      this.m_minimumValueLabel.TabIndex = 8;
      this.m_minimumValueLabel.Text = "&Minimum:";
      this.m_minimumValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_incrementValueLabel
      // 
      this.m_incrementValueLabel.AutoSize = true;
      this.m_incrementValueLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_incrementValueLabel.Location = new System.Drawing.Point(12, 72);
      this.m_incrementValueLabel.Name = "m_incrementValueLabel";
      this.m_incrementValueLabel.Size = new System.Drawing.Size(47, 17);
      this.m_incrementValueLabel.TabIndex = 12;
      this.m_incrementValueLabel.Text = "Interv&al:";
      this.m_incrementValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_allowCycleCheckBox
      // 
      this.m_allowCycleCheckBox.Location = new System.Drawing.Point(12, 24);
      this.m_allowCycleCheckBox.Name = "m_allowCycleCheckBox";
      this.m_allowCycleCheckBox.Size = new System.Drawing.Size(251, 21);
      this.m_allowCycleCheckBox.TabIndex = 17;
      this.m_allowCycleCheckBox.Text = "Allow c&ycle";
      this.m_allowCycleCheckBox.CheckedChanged += new System.EventHandler(this.OnAllowCycleCheckBox_CheckedChanged);
      // 
      // m_orderValuesCheckBox
      // 
      this.m_orderValuesCheckBox.Location = new System.Drawing.Point(12, 48);
      this.m_orderValuesCheckBox.Name = "m_orderValuesCheckBox";
      this.m_orderValuesCheckBox.Size = new System.Drawing.Size(280, 21);
      this.m_orderValuesCheckBox.TabIndex = 18;
      this.m_orderValuesCheckBox.Text = "&Order values";
      this.m_orderValuesCheckBox.CheckedChanged += new System.EventHandler(this.OnOrderValuesCheckBox_CheckedChanged);
      // 
      // m_minimumValueTextBox
      // 
      this.m_minimumValueTextBox.Location = new System.Drawing.Point(100, 24);
      this.m_minimumValueTextBox.Name = "m_minimumValueTextBox";
      this.m_minimumValueTextBox.Size = new System.Drawing.Size(212, 21);
      this.m_minimumValueTextBox.TabIndex = 9;
      this.m_minimumValueTextBox.Text = "";
      this.m_minimumValueTextBox.Validating += new CancelEventHandler(this.OnMinimumValueTextBox_Validating);
      // 
      // m_maximumValueTextBox
      // 
      this.m_maximumValueTextBox.Location = new System.Drawing.Point(100, 48);
      this.m_maximumValueTextBox.Name = "m_maximumValueTextBox";
      this.m_maximumValueTextBox.Size = new System.Drawing.Size(212, 21);
      this.m_maximumValueTextBox.TabIndex = 11;
      this.m_maximumValueTextBox.Text = "";
      this.m_maximumValueTextBox.Validating += new CancelEventHandler(this.OnMaximumValueTextBox_Validating);
      // 
      // m_incrementValueTextBox
      // 
      this.m_incrementValueTextBox.Location = new System.Drawing.Point(100, 72);
      this.m_incrementValueTextBox.Name = "m_incrementValueTextBox";
      this.m_incrementValueTextBox.Size = new System.Drawing.Size(212, 21);
      this.m_incrementValueTextBox.TabIndex = 13;
      this.m_incrementValueTextBox.Text = "";
      this.m_incrementValueTextBox.Validating += new CancelEventHandler(this.OnIntervalValueTextBox_Validating);
      // 
      // m_startWithValueLabel
      // 
      this.m_startWithValueLabel.AutoSize = true;
      this.m_startWithValueLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.m_startWithValueLabel.Location = new System.Drawing.Point(12, 96);
      this.m_startWithValueLabel.Name = "m_startWithValueLabel";
      this.m_startWithValueLabel.Size = new System.Drawing.Size(66, 17);
      this.m_startWithValueLabel.TabIndex = 14;
      this.m_startWithValueLabel.Text = "&Initial value:";
      this.m_startWithValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_startWithValueTextBox
      // 
      this.m_startWithValueTextBox.Location = new System.Drawing.Point(100, 96);
      this.m_startWithValueTextBox.Name = "m_startWithValueTextBox";
      this.m_startWithValueTextBox.Size = new System.Drawing.Size(212, 21);
      this.m_startWithValueTextBox.TabIndex = 15;
      this.m_startWithValueTextBox.Text = "";
      this.m_startWithValueTextBox.Validating += new CancelEventHandler(this.OnInitialValueTextBox_Validating);
      // 
      // m_sequenceAscendingRadioButton
      // 
      this.m_sequenceAscendingRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_sequenceAscendingRadioButton.Location = new System.Drawing.Point(108, 60);
      this.m_sequenceAscendingRadioButton.Name = "m_sequenceAscendingRadioButton";
      this.m_sequenceAscendingRadioButton.Size = new System.Drawing.Size(104, 21);
      this.m_sequenceAscendingRadioButton.TabIndex = 6;
      this.m_sequenceAscendingRadioButton.Text = "&Ascending";
      this.m_sequenceAscendingRadioButton.CheckedChanged += new System.EventHandler(this.OnAscendingRadioButton_CheckedChanged);
      // 
      // m_sequenceDescendingRadioButton
      // 
      this.m_sequenceDescendingRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_sequenceDescendingRadioButton.Location = new System.Drawing.Point(240, 60);
      this.m_sequenceDescendingRadioButton.Name = "m_sequenceDescendingRadioButton";
      this.m_sequenceDescendingRadioButton.Size = new System.Drawing.Size(104, 21);
      this.m_sequenceDescendingRadioButton.TabIndex = 7;
      this.m_sequenceDescendingRadioButton.Text = "&Descending";
      this.m_sequenceDescendingRadioButton.CheckedChanged += new System.EventHandler(this.OnDescendingRadioButton_CheckedChanged);
      // 
      // m_valuesGroupBox
      // 
      this.m_valuesGroupBox.Controls.Add(this.m_minimumValueLabel);
      this.m_valuesGroupBox.Controls.Add(this.m_minimumValueTextBox);
      this.m_valuesGroupBox.Controls.Add(this.m_maximumValueLabel);
      this.m_valuesGroupBox.Controls.Add(this.m_maximumValueTextBox);
      this.m_valuesGroupBox.Controls.Add(this.m_incrementValueLabel);
      this.m_valuesGroupBox.Controls.Add(this.m_incrementValueTextBox);
      this.m_valuesGroupBox.Controls.Add(this.m_startWithValueLabel);
      this.m_valuesGroupBox.Controls.Add(this.m_startWithValueTextBox);
      this.m_valuesGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_valuesGroupBox.Location = new System.Drawing.Point(12, 84);
      this.m_valuesGroupBox.Name = "m_valuesGroupBox";
      this.m_valuesGroupBox.Size = new System.Drawing.Size(324, 144);
      this.m_valuesGroupBox.TabIndex = 16;
      this.m_valuesGroupBox.TabStop = false;
      this.m_valuesGroupBox.Text = "Values";
      // 
      // m_optionsGroupBox
      // 
      this.m_optionsGroupBox.Controls.Add(this.m_cacheValueTextBox);
      this.m_optionsGroupBox.Controls.Add(this.m_cacheValueCheckBox);
      this.m_optionsGroupBox.Controls.Add(this.m_allowCycleCheckBox);
      this.m_optionsGroupBox.Controls.Add(this.m_orderValuesCheckBox);
      this.m_optionsGroupBox.Controls.Add(this.m_defaultCacheSizeLabel);
      this.m_optionsGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.m_optionsGroupBox.Location = new System.Drawing.Point(12, 240);
      this.m_optionsGroupBox.Name = "m_optionsGroupBox";
      this.m_optionsGroupBox.Size = new System.Drawing.Size(324, 120);
      this.m_optionsGroupBox.TabIndex = 19;
      this.m_optionsGroupBox.TabStop = false;
      this.m_optionsGroupBox.Text = "Options";
      // 
      // m_cacheValueTextBox
      // 
      this.m_cacheValueTextBox.Enabled = false;
      this.m_cacheValueTextBox.Location = new System.Drawing.Point(96, 72);
      this.m_cacheValueTextBox.Name = "m_cacheValueTextBox";
      this.m_cacheValueTextBox.Size = new System.Drawing.Size(108, 21);
      this.m_cacheValueTextBox.TabIndex = 20;
      this.m_cacheValueTextBox.Text = "";
      this.m_cacheValueTextBox.Validating += new CancelEventHandler(this.OnCacheValueTextBox_Validating);
      // 
      // m_cacheValueCheckBox
      // 
      this.m_cacheValueCheckBox.Location = new System.Drawing.Point(12, 72);
      this.m_cacheValueCheckBox.Name = "m_cacheValueCheckBox";
      this.m_cacheValueCheckBox.Size = new System.Drawing.Size(96, 21);
      this.m_cacheValueCheckBox.TabIndex = 19;
      this.m_cacheValueCheckBox.Text = "&Cache:";
      this.m_cacheValueCheckBox.CheckedChanged += new System.EventHandler(this.OnCacheCheckBox_CheckedChanged);
      // 
      // m_defaultCacheSizeLabel
      // 
      this.m_defaultCacheSizeLabel.Enabled = false;
      this.m_defaultCacheSizeLabel.Location = new System.Drawing.Point(96, 96);
      this.m_defaultCacheSizeLabel.Name = "m_defaultCacheSizeLabel";
      this.m_defaultCacheSizeLabel.Size = new System.Drawing.Size(222, 21);
      this.m_defaultCacheSizeLabel.TabIndex = 18;
      this.m_defaultCacheSizeLabel.Text = "(Default cache size: 20)";
      this.m_defaultCacheSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_sequenceValuesLabel
      // 
      this.m_sequenceValuesLabel.Location = new System.Drawing.Point(0, 0);
      this.m_sequenceValuesLabel.Name = "m_sequenceValuesLabel";
      this.m_sequenceValuesLabel.TabIndex = 0;
			// 
			// OracleUIVSequenceDesignerDocView
			// 
			this.Name = "OracleUIVSequenceDesignerDocView";
			this.Size = new System.Drawing.Size(1070, 725);
			this.m_pContent.ResumeLayout(false);
			this.m_valuesGroupBox.ResumeLayout(false);
			this.m_optionsGroupBox.ResumeLayout(false);

    }
    #endregion

    #region User Interface Strings resource initialization
    // Initializes user interface strings from resource file RES_OUI_DT_SeqDesDlg.
    private void InitializeFromResourceFile()
    {
      // Captions come from the resource file and replace the designer ones. Most get a colon
      // appended here, but the schema, group box, cycle, order and default-size captions do not.
      m_schemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName2);
      m_sequenceNameLabel.Text = OracleSVCRes.GetString(
        OracleRESStr.CaptionSequenceName) + ":";
      m_sequenceTypeLabel.Text = OracleSVCRes.GetString(
        OracleRESStr.PropNameType) + ":";
      m_sequenceAscendingRadioButton.Text = OracleSVCRes.GetString(
        OracleRESStr.CaptionSequenceAscending);
      m_sequenceDescendingRadioButton.Text = OracleSVCRes.GetString(
        OracleRESStr.CaptionSequenceDescending);
      m_minimumValueLabel.Text = OracleSVCRes.GetString(
        OracleRESStr.CaptionMinimumValue) + ":";
      m_maximumValueLabel.Text = OracleSVCRes.GetString(
        OracleRESStr.CaptionMaximumValue) + ":";
      m_incrementValueLabel.Text = OracleSVCRes.GetString(
        OracleRESStr.CaptionIntervalValue) + ":";
      m_startWithValueLabel.Text = OracleSVCRes.GetString(
        OracleRESStr.CaptionInitialValue) + ":";
      m_valuesGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionValues);
      m_optionsGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOptions);
      m_allowCycleCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAllowCycle);
      m_orderValuesCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOrderValues);
      m_cacheValueCheckBox.Text = OracleSVCRes.GetString(
        OracleRESStr.CaptionCache) + ":";
      m_defaultCacheSizeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDefaultCacheSize);
    }

    #endregion

    /// <summary>
    ///   Constructor that will be used when instantiating views within the Data Cutter process.
    /// </summary>
    internal OracleUIVSequenceDesignerDocView(
      OracleUILSequenceDesignerDocData uilSeqDesDoc)
      : base( uilSeqDesDoc )
    {
      // Initialization flag to suppress updates to the owning doc and to
      // enhance performance.
      m_bInInitialize = true;

      // Required for Win Form Designer support
      m_uilSeqDesDocData = uilSeqDesDoc;
      // InitializeComponent must run before the resource captions and default values, since both
      // write to the controls it creates. The resource strings then replace its designer captions.
      InitializeComponent();
			// This replaces the Name set in InitializeComponent.
			this.Name = "sequence";

      InitializeFromResourceFile();

      // Populate the controls.
      SetDefaultValues();
      // EnableControls runs after the values are loaded and decides from IsNew which fields can be
      // edited.
      EnableControls();

      ViewCaption = "[Design]";

      // Initialization is complete.
      m_bInInitialize = false;

      // Taking care of the layout.
      PerformLayout();

      // Register Controls for Tool Tip Help
      OracleUIVHelper.RegisterControlsForTooTip(Controls, null);
    }

    /// <summary>
    ///   Called when the underlying VSContextDocData signifies that the view needs to reload.
    ///   This is supported by ReloadContent
    /// </summary>
    protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
    {
      // Initialization flag to suppress updates to the owning doc and to
      // enhance performance.
      m_bInInitialize = true;

      // Initialize the view.
      SetDefaultValues();
  
      // Initialization is complete.
      m_bInInitialize = false;

      // Enable controls.
      EnableControls();
      
      // Call base
      base.OnDocDataRefreshed (sender, args);
    }

    public void EnableControls()
    {
      // A new sequence has every identity field editable.
      if (m_uilSeqDesDocData.IsNew)
      {
        m_schemaNameComboBox.Enabled = true;
        m_sequenceNameTextBox.Enabled = true;
        m_startWithValueTextBox.Enabled = true;
      }
      else
      {
        // An existing sequence keeps its schema and initial value.
        m_schemaNameComboBox.Enabled = false;
        // The name stays editable for an existing sequence even though its schema is fixed.
        m_sequenceNameTextBox.Enabled = true;
        // A disabled start textbox also stops the minimum and maximum handlers from copying into
        // StartWith.
        m_startWithValueTextBox.Enabled = false;
      }
    }

 	/// <summary>
        ///   Called to allow the view to add keywords
        /// </summary>
        /// <param name="vsUserContext">Context to add attributes to.</param>
        /// <returns>HRESULT</returns>
    public virtual int OnUpdateUserContext(IVsUserContext vsUserContext)
    {
      // This adds the F1 lookup keyword for this designer, matched case-sensitively. An hr of 0 is
      // S_OK. Any other value trips the assert and is still returned to the caller.
      int hr = vsUserContext.AddAttribute(
        VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1_CaseSensitive,
        "keyword",
        "Oracle.ODT.VSDevTools.Sequence_Designer");
      OracleSVCDbg.Assert(hr==0);
      return hr;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnSequenceNameTextBox_Validating(
      object o, CancelEventArgs e)
    {
      // Cast the sender to its closest base type. 
      TextBox tbTextBox = o as TextBox;

      // Only validate the value typed by the user or input from the backing
      // store.  Set the focus be set by actions other than the user.  In those
      // instances, exit as quickly as possible.
      if (m_bInInitialize)
      {
        // Validating can be raised while the view fills its own controls. This flag keeps those
        // events from writing back to the document.
        return;
      }
      
      try
      {
        String sSeqNameForSpace;
        String sSeqName;
        OracleUIVHelper.ParseIdentifier(tbTextBox.Text, out sSeqNameForSpace, true);
        sSeqName = OracleUIVHelper.FormatIdentifier(sSeqNameForSpace);

        String objName = string.Empty;
        // Check for problems with the database object this designer is 
        // pointing to opening another designer.  
        string seqId = OracleUILDocDataBase.GetDocId(sSeqNameForSpace, 
          m_uilSeqDesDocData.OmoSeqObj.OwnerSchemaName, "Sequence", m_uilSeqDesDocData.ConnCtx.UILConn.Id);
        // A designer already open for the same name, schema, type and connection takes precedence
        // over this edit. The displayed name goes back to the current SequenceName.
        if (OracleUILHelper.IsDesignerOpen(seqId, out objName, m_uilSeqDesDocData))
        {
          ShowErrorDialog(objName);

          // Only this handler cancels Validating, which keeps focus in the textbox. The numeric
          // handlers roll back their value but let focus move on.
          e.Cancel = true;

          //Restore text field to show active Sequence name.
          tbTextBox.Text = 
          OracleUIVHelper.FormatIdentifier(
            m_uilSeqDesDocData.SequenceName);

          //Clear undo buffer.
          tbTextBox.ClearUndo();


          //Lock view state to Stand By.
          m_uilSeqDesDocData.IsValidationError = true;


          return;
        }

        // The name reaches the document only after the open-designer check. The textbox then shows
        // the formatted form.
        m_uilSeqDesDocData.SequenceName = sSeqName;
        tbTextBox.Text = sSeqName;
        tbTextBox.ClearUndo();
      }
      catch (Exception exc)
      {
        OracleSVCDbg.WriteLine( exc );
        OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.EXCEPTION, 
            String.Format("OracleUIVSequenceDesignerDocData.OnSequenceNameTextBox_Validating for sequence designer: {0}",
              UILDocData.Caption),
            String.Format("Exception when validating sequence name." +
            "Invalid value {0} specified",
            tbTextBox.Text), 0, exc);

        // The message box is shown only when prompting is allowed. The activity log entry above is
        // written either way.
        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle,
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n",
            tbTextBox.Text), 0,
            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        }

       
        // Restore text field to show active sequence name.
        tbTextBox.Text =
          OracleUIVHelper.FormatIdentifier(
          m_uilSeqDesDocData.SequenceName);

        // Clear undo buffer.
        tbTextBox.ClearUndo();

        // Lock view state to Stand By.
        m_uilSeqDesDocData.IsValidationError = true;
        
      }
      return;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnAscendingRadioButton_CheckedChanged(
      System.Object o, EventArgs e)
    {
      // Programmatic Checked changes during initialization come through here too. They must not
      // write back into the object.
      if (m_bInInitialize)
      {
        return;
      }

      // CheckedChanged fires on both buttons when the choice moves, once for the button being
      // cleared and once for the button being set. Only the newly checked one acts, so Ascending
      // is written once.
      if (((System.Windows.Forms.RadioButton) (o)).Checked)
      {
        m_uilSeqDesDocData.OmoSeqObj.Ascending = true;

        // The value textboxes are reloaded from the object after Ascending is set, so they show
        // whatever the object holds for the new direction.
        m_minimumValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.MinimumValue.ToString();
        m_maximumValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.MaximumValue.ToString();
        m_startWithValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.StartWith.ToString();
        m_incrementValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.Interval.ToString();

        m_valuesGroupBox.Refresh();
      }
      return;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnDescendingRadioButton_CheckedChanged(
      System.Object o, EventArgs e)
    {
      if (m_bInInitialize)
      {
        return;
      }

      // As in the ascending handler, only the button that became checked updates the object and
      // reloads the values.
      if (((System.Windows.Forms.RadioButton) (o)).Checked)
      {
        m_uilSeqDesDocData.OmoSeqObj.Ascending = false;

        m_minimumValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.MinimumValue.ToString();
        m_maximumValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.MaximumValue.ToString();
        m_startWithValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.StartWith.ToString();
        m_incrementValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.Interval.ToString();

        m_valuesGroupBox.Refresh();
      }
      return;
    }

    /// <summary>
    /// Sets the sequence to recycle or recycles to true
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnAllowCycleCheckBox_CheckedChanged(
      System.Object o, EventArgs e)
    {
      // The object's Recycle follows the checkbox exactly. The initialization guard keeps the
      // loading of values from counting as a change.
      if (m_bInInitialize)
      {
        return;
      }

      if (((System.Windows.Forms.CheckBox) (o)).Checked)
      {
        m_uilSeqDesDocData.OmoSeqObj.Recycle = true;
      }
      else
      {
        m_uilSeqDesDocData.OmoSeqObj.Recycle = false;
      }
      return;
    }

    /// <summary>
    /// Sets the sequence to order or orders to true;
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnOrderValuesCheckBox_CheckedChanged(
      System.Object o, EventArgs e)
    {
      if (m_bInInitialize)
      {
        return;
      }

      if (((System.Windows.Forms.CheckBox) (o)).Checked)
      {
        m_uilSeqDesDocData.OmoSeqObj.Order = true;
      }
      else
      {
        m_uilSeqDesDocData.OmoSeqObj.Order = false;
      }
      return;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnCacheCheckBox_CheckedChanged(
      System.Object o, EventArgs e)
    {
      if (m_bInInitialize)
      {
        return;
      }

      // If the checkbox is checked.
      if (((System.Windows.Forms.CheckBox) (o)).Checked)
      {
        // If the user has not changed the default value.
        if (!m_isUserSpecifiedCacheValue)
        {
          // Set the cache size to the default value.
          // If no value exists in the Omo object, 
          if (m_uilSeqDesDocData.OmoSeqObj.CacheSize <= 0)
          {
            // Set it to the default value.
            m_uilSeqDesDocData.OmoSeqObj.CacheSize = 20;

            // Set its caption to the default value.
            m_cacheValueTextBox.Text = "20";
          }
            // Use the existing value to populate the Cache Value widget.
          else
          {
            // An existing positive size in the object is shown instead of the default 20, the same
            // number the default-size label carries in InitializeComponent.
            m_cacheValueTextBox.Text =
              m_uilSeqDesDocData.OmoSeqObj.CacheSize.ToString();
          }
        }

        // Enable access to the cache value textbox.
        m_cacheValueTextBox.Enabled = true;
        // Focus moves into the textbox so the size can be typed right after the box is checked.
        m_cacheValueTextBox.Focus();

      }
      // Prevent access to the cache value textbox for editing purposes.
      else
      {
        // Unchecking writes 0, the value this class treats as no cache, since SetDefaultValues
        // checks the box only for a size above 0. The textbox keeps its text, so re-checking after
        // a typed size leaves that text as it is.
        m_cacheValueTextBox.Enabled = false;
        // Override the user.
        m_uilSeqDesDocData.OmoSeqObj.CacheSize = 0;
      }

      return;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnCacheValueTextBox_Validating(
      System.Object o, CancelEventArgs e)
    {
      if (m_bInInitialize)
      {
        return;
      }


      // If the checkbox is checked, cache is on, change the cache count
        // as appropriate.
      if (m_cacheValueCheckBox.Checked)
      {
        // The flag is set on any validation while the box is checked, even when the text is
        // unchanged or fails to convert. After that, re-checking no longer applies the default.
        m_isUserSpecifiedCacheValue = true;
        try
        {
          // Validate if the textbox has changed.
          if (((System.Windows.Forms.TextBox) (o)).Modified)
          {
            // There is no range check here. Any convertible value, including 0 or a negative, goes
            // to the object.
            Decimal nCacheValue = Convert.ToDecimal(
              ((System.Windows.Forms.TextBox) (o)).Text);

            m_uilSeqDesDocData.OmoSeqObj.CacheSize = nCacheValue;
            // Clear undo buffer.
            m_cacheValueTextBox.ClearUndo();
          }
        }
        catch (Exception exc)
        {
          OracleSVCDbg.WriteLine( exc );
          OracleUILGlobal.WriteToVsActivityLog(
            OracleVSTraceMsgType.EXCEPTION, 
            String.Format("OracleUIVSequenceDesignerDocData.OnCacheValueTextBox_Validating for sequence designer: {0}",
            UILDocData.Caption),
            String.Format("Exception when validating cache value." +
            "Invalid value {0} specified",
            ((System.Windows.Forms.TextBox) (o)).Text), 0, exc);

          if (OracleUILGlobal.UILContext.CanPrompt)
          {
            OracleUILGlobal.VSGPkg.ShowMessageBox(
              OracleUILGlobal.UILContext.MessageBoxTitle,
              String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n",
              ((System.Windows.Forms.TextBox) (o)).Text), 0,
              OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);


          }
          // Restore the previous cache count.
          m_cacheValueTextBox.Undo();
          // Undo returns the text from before the failed edit, and clearing keeps a second Undo
          // from bringing the bad entry back.
          m_cacheValueTextBox.ClearUndo();


          // Lock Backing store data object.
          m_uilSeqDesDocData.IsValidationError = true;


          return;
        }
      }
      // Cache is off, correct the cache value to 0.
      else
      {
        // With the box unchecked, the object is forced to 0 whatever the textbox holds.
        m_uilSeqDesDocData.OmoSeqObj.CacheSize = 0;
      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnMinimumValueTextBox_Validating(
      System.Object o, CancelEventArgs e)
    {
      if (m_bInInitialize)
      {
        return;
      }

      // The previous minimum is captured before the try so the catch can put it back if the setter
      // stored the new value and a later step, such as setting StartWith, then threw.
      decimal minimumValuePrevious =
        m_uilSeqDesDocData.OmoSeqObj.MinimumValue;

      try
      {

        // No reason to attempt to set the value if the text box has not regained
        // focus since the last render cycle.
        if (((System.Windows.Forms.TextBox) (o)).Modified)
        {
          // Convert.ToDecimal uses the current culture and throws on empty, non-numeric or
          // out-of-range text. Such a failure reaches the catch before the object is touched.
          m_uilSeqDesDocData.OmoSeqObj.MinimumValue =
            Convert.ToDecimal(((System.Windows.Forms.TextBox) (o)).Text);
          if (!m_isUserSpecifiedStartWithValue)
          {
            // The initial value follows the minimum only when three things hold: the sequence is
            // ascending, the user has not typed a start, and the start textbox is enabled, which
            // EnableControls allows only for a new sequence. Example: a new ascending sequence
            // whose minimum is changed to 5 gets StartWith 5, and the start textbox shows the same
            // text.
            if (m_uilSeqDesDocData.OmoSeqObj.Ascending &&
              m_startWithValueTextBox.Enabled)
            {
              m_uilSeqDesDocData.OmoSeqObj.StartWith =
                m_uilSeqDesDocData.OmoSeqObj.MinimumValue;
              m_startWithValueTextBox.Text =
                ((System.Windows.Forms.TextBox) (o)).Text;
              m_startWithValueTextBox.Refresh();
            }
          }

          // Clear the undo buffer.
          m_minimumValueTextBox.ClearUndo();
          // Clearing both undo buffers makes the accepted values the point a later failed edit
          // returns to.
          m_startWithValueTextBox.ClearUndo();
        }
      }
      // Resond to errors that could arise setting the minimum value.
      catch (Exception exc)
      {
        OracleSVCDbg.WriteLine( exc );
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION, 
          String.Format("OracleUIVSequenceDesignerDocData.OnMinimumValueTextBox_Validating for sequence designer: {0}",
            UILDocData.Caption),
          String.Format("Exception when validating minimum value for sequence." +
          "Invalid value {0} specified",
          ((System.Windows.Forms.TextBox) (o)).Text), 0, exc);

        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle,
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n",
            ((System.Windows.Forms.TextBox) (o)).Text), 0,
            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        }
        // Restore Omo hydration from backing store.
        m_minimumValueTextBox.Undo();
        // TextBox.Undo swaps between the current text and the text before the last edit. Clearing
        // right after stops a second Undo from swapping back to the rejected entry.
        m_minimumValueTextBox.ClearUndo();
        // The start textbox is undone as well because the success path may already have rewritten
        // it from the minimum.
        m_startWithValueTextBox.Undo();
        m_startWithValueTextBox.ClearUndo();
        if (minimumValuePrevious !=
          m_uilSeqDesDocData.OmoSeqObj.MinimumValue)
        {
            m_uilSeqDesDocData.OmoSeqObj.MinimumValue =
              minimumValuePrevious;
        }
        
        // Lock backing store data object.
        m_uilSeqDesDocData.IsValidationError = true;

      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnMaximumValueTextBox_Validating(
      System.Object o, CancelEventArgs e)
    {
      if (m_bInInitialize)
      {
        return;
      }

      // The value is kept for the catch, in case the setter stored the new maximum before
      // something later threw.
      decimal maximumValuePrevious = m_uilSeqDesDocData.OmoSeqObj.MaximumValue;

      try
      {
        // No reason to update the values if the text box has not changed.
        if (((System.Windows.Forms.TextBox) (o)).Modified)
        {
          m_uilSeqDesDocData.OmoSeqObj.MaximumValue =
            Convert.ToDecimal(((System.Windows.Forms.TextBox) (o)).Text);
          if (!m_isUserSpecifiedStartWithValue)
          {
            // This mirrors the minimum rule for a descending sequence. Under the same conditions
            // the initial value follows the maximum, so a new descending sequence starts at its
            // top value.
            if (!m_uilSeqDesDocData.OmoSeqObj.Ascending &&
              m_startWithValueTextBox.Enabled)
            {
              m_uilSeqDesDocData.OmoSeqObj.StartWith =
                m_uilSeqDesDocData.OmoSeqObj.MaximumValue;
              m_startWithValueTextBox.Text =
                ((System.Windows.Forms.TextBox) (o)).Text;
              m_startWithValueTextBox.Refresh();
            }
          }

          // Clear the undo buffer.
          m_maximumValueTextBox.ClearUndo();
          m_startWithValueTextBox.ClearUndo();
        }
      }
      // Resond to a problem in the maximum value.
      catch (Exception exc)
      {
        OracleSVCDbg.WriteLine( exc );
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION, 
          String.Format("OracleUIVSequenceDesignerDocData.OnMaximumValueTextBox_Validating for sequence designer: {0}",
            UILDocData.Caption),
          String.Format("Exception when validating maximum value for " +
          "sequence.Invalid value {0} specified",
          ((System.Windows.Forms.TextBox) (o)).Text), 0, exc);

        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle,
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n",
            ((System.Windows.Forms.TextBox) (o)).Text), 0,
            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        }

        // Restore the display to the last value committed to the backing store.
        m_maximumValueTextBox.Undo();
        m_maximumValueTextBox.ClearUndo();
        // The start textbox is undone too, because the success path may have copied the maximum
        // into it.
        m_startWithValueTextBox.Undo();
        m_startWithValueTextBox.ClearUndo();
        if (maximumValuePrevious !=
          m_uilSeqDesDocData.OmoSeqObj.MaximumValue)
        {
            m_uilSeqDesDocData.OmoSeqObj.MaximumValue =
              maximumValuePrevious;
        }

        // Lock backing store data object.
        m_uilSeqDesDocData.IsValidationError = true;

      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnIntervalValueTextBox_Validating(
      System.Object o, CancelEventArgs e)
    {
      if (m_bInInitialize)
      {
        return;
      }

      try
      {
        // No reason to update the values if the text box has not changed.
        if (((System.Windows.Forms.TextBox) (o)).Modified)
        {
          decimal intervalValue = Convert.ToDecimal(((System.Windows.Forms.TextBox) (o)).Text);
          // The object is changed only after the conversion succeeds, so a bad interval leaves it
          // untouched and only the display is rolled back.
          m_uilSeqDesDocData.OmoSeqObj.Interval = intervalValue;
          // Clear the undo buffer.
          m_incrementValueTextBox.ClearUndo();
        }
      }
      // Respond to problem in the increment value.
      catch (Exception exc)
      {
        OracleSVCDbg.WriteLine( exc );
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION, 
          String.Format("OracleUIVSequenceDesignerDocData.OnIntervalValueTextBox_Validating for sequence designer: {0}",
            UILDocData.Caption),
          String.Format("Exception when validating interval value for sequence." +
          "Invalid value {0} specified",
          ((System.Windows.Forms.TextBox) (o)).Text), 0, exc);

        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle,
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n",
            ((System.Windows.Forms.TextBox) (o)).Text), 0,
            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        }
        // Restore the display to the last value committed to the backing store.
        m_incrementValueTextBox.Undo();
        // Undo restores the text from before the failed edit, and ClearUndo fixes it as the new
        // base.
        m_incrementValueTextBox.ClearUndo();

        // Lock backing store data object.
        m_uilSeqDesDocData.IsValidationError = true;

      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnInitialValueTextBox_Validating(
      System.Object o, CancelEventArgs e)
    {
      if (m_bInInitialize)
      {
        return;
      }

      try
      {
        // The text is converted before the Modified check, so unconvertible text reaches the catch
        // even when it was not changed during this visit.
        decimal startWithValue =
          Convert.ToDecimal(((System.Windows.Forms.TextBox) (o)).Text);

        // Validate if the value in the cell has changed.
        if (((System.Windows.Forms.TextBox) (o)).Modified)
        {
          m_uilSeqDesDocData.OmoSeqObj.StartWith = startWithValue;
          // From here on, minimum and maximum edits stop overwriting the initial value until
          // SetDefaultValues clears this flag.
          m_isUserSpecifiedStartWithValue = true;
          m_startWithValueTextBox.ClearUndo();
        }
      }
      // Handle any error that appeared when validating the initial value.
      catch (Exception exc)
      {
        OracleSVCDbg.WriteLine( exc );
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION, 
          String.Format("OracleUIVSequenceDesignerDocData.OnInitialValueTextBox_Validating for sequence designer: {0}",
            UILDocData.Caption),
          String.Format("Exception when validating initial value for sequence." +
          "Invalid value {0} specified",
          ((System.Windows.Forms.TextBox) (o)).Text), 0, exc);

        if (OracleUILGlobal.UILContext.CanPrompt)
        {
          OracleUILGlobal.VSGPkg.ShowMessageBox(
            OracleUILGlobal.UILContext.MessageBoxTitle,
            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n",
            ((System.Windows.Forms.TextBox) (o)).Text), 0,
            OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.Warning);
        }

        // Restore the display to the last value committed to the backing store.
        m_startWithValueTextBox.Undo();
        m_startWithValueTextBox.ClearUndo();

        // Lock backing store data object.
        m_uilSeqDesDocData.IsValidationError = true;

      }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private void OnSchemaNameComboBox_SelectedIndexChanged(
      System.Object o, EventArgs e)
    {
      if (m_bInInitialize)
      {
        return;
      }

      string sSchemaName =
        (String)((System.Windows.Forms.ComboBox) (o)).SelectedItem;
      // Make sure to make the scheme with the user's casing
      try
      {
        // The parsed name replaces the item text in the same variable, so the casing it returns is
        // what the id and owner use.
        OracleUIVHelper.ParseIdentifier(sSchemaName, out sSchemaName);
      }
      catch (Exception exc)
      {
        OracleSVCDbg.WriteLine( exc );
        OracleUILGlobal.WriteToVsActivityLog(
          OracleVSTraceMsgType.EXCEPTION, 
          String.Format("OracleUIVSequenceDesignerDocData.OnSchemaNameComboBox_SelectedIndexChanged for sequence designer: {0}",
            UILDocData.Caption),
          "Exception when parsing the user selected owner schema name for " +
          "the sequence object", 0, exc);

        // A schema name that fails to parse is only logged. The owner is left unchanged and no
        // message is shown.
        return;
      }

      String objName = string.Empty;
      // The id pairs the current sequence name with the newly chosen schema.
      string seqId = OracleUILDocDataBase.GetDocId(m_uilSeqDesDocData.SequenceName,
        sSchemaName, "Sequence", m_uilSeqDesDocData.ConnCtx.UILConn.Id);

      // Check for problems with the database object this designer is 
      // pointing to opening another designer.  
      if (OracleUILHelper.IsDesignerOpen(seqId, out objName, m_uilSeqDesDocData))
      {
        // Setting SelectedIndex below raises this handler again with the restored item. IndexOf
        // returns -1 when the formatted owner is not listed, which clears the selection.
        ShowErrorDialog(objName);

        //Restore text field to show active Sequence name.
        m_schemaNameComboBox.SelectedIndex =
          m_schemaNameComboBox.Items.IndexOf(
          OracleUIVHelper.FormatIdentifier(
          m_uilSeqDesDocData.OmoSeqObj.OwnerSchemaName));

        return;
      }

      // The owner is stored as a double-quoted identifier so the database keeps its casing as
      // parsed.
      m_uilSeqDesDocData.OmoSeqObj.OwnerSchemaName = "\"" + sSchemaName + "\"";
    }

    /// <summary>
    /// 
    /// </summary>
    private void SetDefaultValues()
    {
      // Both user flags are cleared at the start and again at the end. The initial value and cache
      // size then go back to following their automatic rules after a reload.
      m_isUserSpecifiedStartWithValue = false;
      m_isUserSpecifiedCacheValue = false;

      m_sequenceNameTextBox.Text = OracleUIVHelper.FormatIdentifier(m_uilSeqDesDocData.SequenceName);
      m_minimumValueTextBox.Text =
        m_uilSeqDesDocData.OmoSeqObj.MinimumValue.ToString();
      m_maximumValueTextBox.Text =
        m_uilSeqDesDocData.OmoSeqObj.MaximumValue.ToString();
      m_incrementValueTextBox.Text =
        m_uilSeqDesDocData.OmoSeqObj.Interval.ToString();
      m_startWithValueTextBox.Text =
        m_uilSeqDesDocData.OmoSeqObj.StartWith.ToString();
      m_allowCycleCheckBox.Checked =
        m_uilSeqDesDocData.OmoSeqObj.Recycle;
      m_orderValuesCheckBox.Checked =
        m_uilSeqDesDocData.OmoSeqObj.Order;
      // The two radio buttons share m_pContent, so checking one clears the other. The explicit
      // assignments keep both in step with Ascending.
      m_sequenceAscendingRadioButton.Checked =
        m_uilSeqDesDocData.OmoSeqObj.Ascending;
      if (!m_uilSeqDesDocData.OmoSeqObj.Ascending)
      {
        m_sequenceDescendingRadioButton.Checked = true;
      }
      else
      {
        m_sequenceDescendingRadioButton.Checked = false;
      }

      // The cache controls change only when the object has a positive size. At 0 or less the
      // checkbox and textbox keep their current state.
      if (m_uilSeqDesDocData.OmoSeqObj.CacheSize > 0)
        m_cacheValueCheckBox.Checked = true;

      // If a cache size exists, set it appropriately.
      if (m_uilSeqDesDocData.OmoSeqObj.CacheSize > 0)
      {
        m_cacheValueCheckBox.Checked = true;
        m_cacheValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.CacheSize.ToString();
        m_cacheValueTextBox.Enabled = true;
      }
      // By default, the cache value textbox is disabled.

      m_isUserSpecifiedStartWithValue = false;
      m_isUserSpecifiedCacheValue = false;

      // Schema name list may have been re-hydrated.
      OracleUIVHelper.InitializeSchemaComboBox(m_schemaNameComboBox, m_uilSeqDesDocData.UserSchemaNames,
        true, m_uilSeqDesDocData.OmoSeqObj.OwnerSchemaName, OracleUILHelper.PreserveCase(m_uilSeqDesDocData.ConnCtx));

      // For an object still Detached, the owner is taken from the combo's selected item, so a new
      // sequence gets the schema shown to the user.
      if ((m_schemaNameComboBox.Items.Count > 0) &&
        (m_uilSeqDesDocData.OmoSeqObj.State == ObjectState.Detached))
      {
        m_uilSeqDesDocData.OmoSeqObj.OwnerSchemaName =
          (String) (m_schemaNameComboBox.SelectedItem);
      }

      

      // Direction, start, interval, cycle and cache are applied again after the schema combo is
      // filled, so the controls match the object once loading ends.
      if (m_uilSeqDesDocData.OmoSeqObj.Ascending == true)
      {
        m_sequenceAscendingRadioButton.Checked = true;
      }
      else
      {
        m_sequenceDescendingRadioButton.Checked = true;
      }

      m_startWithValueTextBox.Text =
        m_uilSeqDesDocData.OmoSeqObj.StartWith.ToString();
      m_incrementValueTextBox.Text =
        m_uilSeqDesDocData.OmoSeqObj.Interval.ToString();
      if (m_uilSeqDesDocData.OmoSeqObj.Recycle == true)
      {
        m_allowCycleCheckBox.Checked = true;
      }

      // If the cache size is valid, set it appropriately.
      if (m_uilSeqDesDocData.OmoSeqObj.CacheSize > 0)
      {
        m_cacheValueCheckBox.Checked = true;
        m_cacheValueTextBox.Text =
          m_uilSeqDesDocData.OmoSeqObj.CacheSize.ToString();
      }
      m_isUserSpecifiedStartWithValue = false;
      m_isUserSpecifiedCacheValue = false;

      return;
    }
  }
}
