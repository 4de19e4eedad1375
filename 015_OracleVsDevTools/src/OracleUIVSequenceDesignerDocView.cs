/*
 * Provides the design view for a database sequence, with controls for schema, name, direction,
 * minimum, maximum, interval, initial value, cycle, order and cache settings. The internal
 * constructor builds the controls, replaces their captions with resource strings, binds each
 * control to a column of the doc data's row table, and then enables or locks controls depending on
 * whether the sequence is new. A doc-data refresh repeats the binding and enabling steps.
 * Validating handlers parse typed text, log and warn on failure, and roll the box back with Undo.
 * The minimum and maximum handlers can also copy their value into the initial-value box. Name and
 * schema changes are checked against already open designers by document id and reverted when one
 * is found.
 */
namespace Oracle.VsDevTools
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Text;
    using System.Windows.Forms;
    

    using Microsoft.VisualStudio.Shell.Interop;
    using OLEInterop = Microsoft.VisualStudio.OLE.Interop;

using Microsoft.VisualStudio.PlatformUI;


    using Oracle.Management.Omo;

    using Microsoft.Win32;
    using Microsoft.VisualStudio.Data.Services;

    /// <summary>
    /// Summary description for OracleUIVSequenceDesignerDocView.
    /// </summary>
    internal class OracleUIVSequenceDesignerDocView : OracleUIVDesDocViewBase
    {
        /// <summary>
        /// Controls created in InitializeComponent and parented to m_pContent or one of the two
        /// group boxes; Dispose sets every one of them to null.
        /// </summary>
        private System.Windows.Forms.Label m_schemaNameLabel;
        private System.Windows.Forms.ComboBox m_schemaNameComboBox;
        private System.Windows.Forms.TextBox m_sequenceNameTextBox;
        private System.Windows.Forms.Label m_sequenceNameLabel;
        private System.Windows.Forms.Label m_sequenceTypeLabel;
        private System.Windows.Forms.Label m_maximumValueLabel;
        private System.Windows.Forms.Label m_minimumValueLabel;
        private System.Windows.Forms.Label m_incrementValueLabel;
        private System.Windows.Forms.CheckBox m_allowCycleCheckBox;
        private System.Windows.Forms.CheckBox m_orderValuesCheckBox;
        private System.Windows.Forms.TextBox m_minimumValueTextBox;
        private System.Windows.Forms.TextBox m_maximumValueTextBox;
        private System.Windows.Forms.TextBox m_incrementValueTextBox;
        private System.Windows.Forms.Label m_startWithValueLabel;
        private System.Windows.Forms.TextBox m_startWithValueTextBox;

        /// <summary>
        /// Both radio buttons sit directly in m_pContent, so checking one unchecks the other. Each
        /// is bound to its own column, Ascending or Descending, and only the ascending button has a
        /// CheckedChanged handler, which therefore runs whichever button the user clicks.
        /// </summary>
        private System.Windows.Forms.RadioButton m_sequenceAscendingRadioButton;
        private System.Windows.Forms.RadioButton m_sequenceDescendingRadioButton;
        private System.Windows.Forms.GroupBox m_valuesGroupBox;
        private System.Windows.Forms.GroupBox m_optionsGroupBox;
        /// <summary>
        /// Checking this box enables m_cacheValueTextBox, and unchecking it disables the box again;
        /// the cache validation handler only parses the text while this box is checked.
        /// </summary>
        private System.Windows.Forms.CheckBox m_cacheValueCheckBox;
        private System.Windows.Forms.TextBox m_cacheValueTextBox;

        private System.Windows.Forms.Label m_sequenceValuesLabel;
        private System.Windows.Forms.Label m_defaultCacheSizeLabel;

        /// <summary>
        /// Source of every binding, name, schema, IsNew flag and connection context used in this
        /// view; it is assigned only by the internal constructor.
        /// </summary>
        private OracleUILSequenceDesignerDocData m_uilSeqDesDocData;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds the controls only: the doc data, resource captions, bindings and enabled states
        /// are set up solely by the internal constructor.
        /// </summary>
        public OracleUIVSequenceDesignerDocView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Fills the schema list and rebinds every editable control to the doc data's row table. It
        /// runs from the constructor and again on each doc-data refresh, so it must tolerate
        /// controls that are already bound.
        /// </summary>
        private void SetDefaultValues()
        {
            // The current owner schema and the connection's case-preservation setting are handed
            // to the helper that fills the schema list.
            string ownerSchema = m_uilSeqDesDocData.SequenceSchema;
            
            OracleUIVHelper.InitializeSchemaComboBox(m_schemaNameComboBox,
                                              m_uilSeqDesDocData.UserSchemaNames, true, ownerSchema, 
                                              OracleUILHelper.PreserveCase(m_uilSeqDesDocData.ConnCtx));

            // Reset the DataBinders
            m_sequenceNameTextBox.DataBindings.Clear();
            // WinForms throws if a second binding is added for a property that is already bound,
            // so every collection is cleared before the bindings below are added again.
            m_schemaNameComboBox.DataBindings.Clear();
            m_sequenceAscendingRadioButton.DataBindings.Clear();
            m_sequenceDescendingRadioButton.DataBindings.Clear();
            m_minimumValueTextBox.DataBindings.Clear();
            m_maximumValueTextBox.DataBindings.Clear();
            m_incrementValueTextBox.DataBindings.Clear();
            m_startWithValueTextBox.DataBindings.Clear();
            m_allowCycleCheckBox.DataBindings.Clear();
            m_orderValuesCheckBox.DataBindings.Clear();
            m_cacheValueCheckBox.DataBindings.Clear();
            m_cacheValueTextBox.DataBindings.Clear();

            // Connect the controls to the data.
            m_sequenceNameTextBox.DataBindings.Add(
                "Text", m_uilSeqDesDocData.DataRow.Table, "Name", false,
                DataSourceUpdateMode.OnValidation);
            // Unlike the name box above, which writes its column only when it validates, this and
            // every following binding use OnPropertyChanged, so the column receives each change as
            // it happens.
            m_schemaNameComboBox.DataBindings.Add(
                "SelectedItem", m_uilSeqDesDocData.DataRow.Table, "OwnerSchema", false,
                DataSourceUpdateMode.OnPropertyChanged);
            // The two radio buttons write separate Ascending and Descending columns, and each
            // binding pushes its own Checked value on every change.
            m_sequenceAscendingRadioButton.DataBindings.Add(
                "Checked", m_uilSeqDesDocData.DataRow.Table, "Ascending", false,
                DataSourceUpdateMode.OnPropertyChanged);
            m_sequenceDescendingRadioButton.DataBindings.Add(
                "Checked", m_uilSeqDesDocData.DataRow.Table, "Descending", false,
                DataSourceUpdateMode.OnPropertyChanged);
            m_minimumValueTextBox.DataBindings.Add(
                "Text", m_uilSeqDesDocData.DataRow.Table, "MinValue", false,
                DataSourceUpdateMode.OnPropertyChanged);
            m_maximumValueTextBox.DataBindings.Add(
                "Text", m_uilSeqDesDocData.DataRow.Table, "MaxValue", false,
                DataSourceUpdateMode.OnPropertyChanged);
            m_incrementValueTextBox.DataBindings.Add(
                "Text", m_uilSeqDesDocData.DataRow.Table, "Increment", false,
                DataSourceUpdateMode.OnPropertyChanged);
            m_startWithValueTextBox.DataBindings.Add(
                "Text", m_uilSeqDesDocData.DataRow.Table, "StartWith", false,
                DataSourceUpdateMode.OnPropertyChanged);
            m_allowCycleCheckBox.DataBindings.Add(
                "Checked", m_uilSeqDesDocData.DataRow.Table, "AllowCycle", false,
                DataSourceUpdateMode.OnPropertyChanged);
            m_orderValuesCheckBox.DataBindings.Add(
                "Checked", m_uilSeqDesDocData.DataRow.Table, "OrderValues", false,
                DataSourceUpdateMode.OnPropertyChanged);
            m_cacheValueCheckBox.DataBindings.Add(
                "Checked", m_uilSeqDesDocData.DataRow.Table, "Cache", false,
                DataSourceUpdateMode.OnPropertyChanged);
            // Cache size is bound as text, so whatever is typed reaches the CacheSize column
            // before OnCacheValueTextBox_Validating runs its parse check.
            m_cacheValueTextBox.DataBindings.Add(
                "Text", m_uilSeqDesDocData.DataRow.Table, "CacheSize", false,
                DataSourceUpdateMode.OnPropertyChanged);
        
            // Setting Enabled directly covers the case where binding leaves Checked unchanged,
            // since CheckedChanged, and with it OnCacheCheckBox_CheckedChanged, fires only on an
            // actual change.
            m_cacheValueTextBox.Enabled                     = m_cacheValueCheckBox.Checked;
        }

        /// <summary>
        /// The IsDisposed guard makes a second call return early, so the unhooking and nulling
        /// below run only once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.IsDisposed) //base.Dispose was already called
                return;

            if (disposing)
            {
                // Each removal mirrors a subscription made in InitializeComponent; any handler
                // added there needs a matching removal here. The null checks allow for controls
                // that were never created.
                if (m_schemaNameComboBox != null)
                    m_schemaNameComboBox.SelectedIndexChanged  -= this.OnSchemaNameComboBox_SelectedIndexChanged;
                
                if (m_sequenceNameTextBox != null)
                    m_sequenceNameTextBox.Validating           -= this.OnSequenceNameTextBox_Validating;
                
                if (m_minimumValueTextBox != null)
                    m_minimumValueTextBox.Validating           -= this.OnMinimumValueTextBox_Validating;
                
                if (m_maximumValueTextBox != null)
                    m_maximumValueTextBox.Validating           -= this.OnMaximumValueTextBox_Validating;
                
                if (m_incrementValueTextBox != null)
                    m_incrementValueTextBox.Validating         -= this.OnIntervalValueTextBox_Validating;
                
                if (m_startWithValueTextBox != null)
                    m_startWithValueTextBox.Validating         -= this.OnInitialValueTextBox_Validating;
                
                if (m_sequenceAscendingRadioButton != null)
                    m_sequenceAscendingRadioButton.CheckedChanged -= this.OnAscendingRadioButton_CheckedChanged;
                
                if (m_cacheValueTextBox != null)
                    m_cacheValueTextBox.Validating             -= this.OnCacheValueTextBox_Validating;

                if (m_cacheValueCheckBox != null)
                    m_cacheValueCheckBox.CheckedChanged        -= this.OnCacheCheckBox_CheckedChanged;

                // Disposed only on the explicit disposing path; on the finalizer path just the
                // references below are dropped.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            
            // Fields are cleared on both the disposing and the finalizer path, before base.Dispose
            // runs last.
            m_schemaNameLabel             = null;
            m_schemaNameComboBox          = null;
            m_sequenceNameTextBox         = null;
            m_sequenceNameLabel           = null;
            m_sequenceTypeLabel           = null;
            m_maximumValueLabel           = null;
            m_minimumValueLabel           = null;
            m_incrementValueLabel         = null;
            m_allowCycleCheckBox          = null;
            m_orderValuesCheckBox         = null;
            m_minimumValueTextBox         = null;
            m_maximumValueTextBox         = null;
            m_incrementValueTextBox       = null;
            m_startWithValueLabel         = null;
            m_startWithValueTextBox       = null;
            m_sequenceAscendingRadioButton  = null;
            m_sequenceDescendingRadioButton = null;
            m_valuesGroupBox              = null;
            m_optionsGroupBox             = null;
            m_cacheValueCheckBox          = null;
            m_cacheValueTextBox           = null;
            m_sequenceValuesLabel         = null;
            m_defaultCacheSizeLabel       = null;
            // After this point, EnableControls, SetDefaultValues and every event handler would
            // dereference a null doc data, so none of them may run on a disposed view.
            m_uilSeqDesDocData            = null;
        
            components = null;
        
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_schemaNameLabel = new System.Windows.Forms.Label();
            m_schemaNameComboBox = new System.Windows.Forms.ComboBox();
            m_sequenceNameTextBox = new System.Windows.Forms.TextBox();
            m_sequenceNameLabel = new System.Windows.Forms.Label();
            m_sequenceTypeLabel = new System.Windows.Forms.Label();
            m_maximumValueLabel = new System.Windows.Forms.Label();
            m_minimumValueLabel = new System.Windows.Forms.Label();
            m_incrementValueLabel = new System.Windows.Forms.Label();
            m_allowCycleCheckBox = new System.Windows.Forms.CheckBox();
            m_orderValuesCheckBox = new System.Windows.Forms.CheckBox();
            m_minimumValueTextBox = new System.Windows.Forms.TextBox();
            m_maximumValueTextBox = new System.Windows.Forms.TextBox();
            m_incrementValueTextBox = new System.Windows.Forms.TextBox();
            m_startWithValueLabel = new System.Windows.Forms.Label();
            m_startWithValueTextBox = new System.Windows.Forms.TextBox();
            m_sequenceAscendingRadioButton = new System.Windows.Forms.RadioButton();
            m_sequenceDescendingRadioButton = new System.Windows.Forms.RadioButton();
            m_valuesGroupBox = new System.Windows.Forms.GroupBox();
            m_optionsGroupBox = new System.Windows.Forms.GroupBox();
            m_cacheValueTextBox = new System.Windows.Forms.TextBox();
            m_cacheValueCheckBox = new System.Windows.Forms.CheckBox();
            m_defaultCacheSizeLabel = new System.Windows.Forms.Label();
            m_sequenceValuesLabel = new System.Windows.Forms.Label();
            m_pContent.SuspendLayout();
            m_valuesGroupBox.SuspendLayout();
            m_optionsGroupBox.SuspendLayout();
            // 
            // m_pContent
            // 
            m_pContent.Controls.Add(m_optionsGroupBox);
            m_pContent.Controls.Add(m_sequenceDescendingRadioButton);
            m_pContent.Controls.Add(m_sequenceAscendingRadioButton);
            m_pContent.Controls.Add(m_sequenceTypeLabel);
            m_pContent.Controls.Add(m_sequenceNameTextBox);
            m_pContent.Controls.Add(m_sequenceNameLabel);
            m_pContent.Controls.Add(m_schemaNameComboBox);
            m_pContent.Controls.Add(m_schemaNameLabel);
            m_pContent.Controls.Add(m_valuesGroupBox);
            m_pContent.Name = "m_pContent";
            m_pContent.Size = new System.Drawing.Size(1066, 675);
            // 
            // m_schemaNameLabel
            // 
            m_schemaNameLabel.AutoSize = true;
            m_schemaNameLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            m_schemaNameLabel.Location = new System.Drawing.Point(12, 12);
            m_schemaNameLabel.Name = "m_schemaNameLabel";
            m_schemaNameLabel.Size = new System.Drawing.Size(79, 17);
            m_schemaNameLabel.TabIndex = 1;
            m_schemaNameLabel.Text = "Sc&hema name:";
            m_schemaNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_schemaNameComboBox
            // 
            m_schemaNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_schemaNameComboBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            m_schemaNameComboBox.Location = new System.Drawing.Point(113, 12);
            m_schemaNameComboBox.Name = "m_schemaNameComboBox";
            m_schemaNameComboBox.Size = new System.Drawing.Size(212, 21);
            m_schemaNameComboBox.TabIndex = 2;
            m_schemaNameComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSchemaNameComboBox_SelectedIndexChanged);
            // 
            // m_sequenceNameTextBox
            // 
            m_sequenceNameTextBox.Location = new System.Drawing.Point(113, 36);
            m_sequenceNameTextBox.MaxLength = 30;
            m_sequenceNameTextBox.Name = "m_sequenceNameTextBox";
            m_sequenceNameTextBox.Size = new System.Drawing.Size(212, 21);
            m_sequenceNameTextBox.TabIndex = 4;
            m_sequenceNameTextBox.Text = "";
            m_sequenceNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnSequenceNameTextBox_Validating);
            // 
            // m_sequenceNameLabel
            // 
            m_sequenceNameLabel.AutoSize = true;
            m_sequenceNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_sequenceNameLabel.Location = new System.Drawing.Point(12, 36);
            m_sequenceNameLabel.Name = "m_sequenceNameLabel";
            m_sequenceNameLabel.Size = new System.Drawing.Size(88, 17);
            m_sequenceNameLabel.TabIndex = 3;
            m_sequenceNameLabel.Text = "Sequence &name:";
            m_sequenceNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_sequenceTypeLabel
            // 
            m_sequenceTypeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_sequenceTypeLabel.Location = new System.Drawing.Point(12, 60);
            m_sequenceTypeLabel.Name = "m_sequenceTypeLabel";
            m_sequenceTypeLabel.Size = new System.Drawing.Size(108, 23);
            m_sequenceTypeLabel.TabIndex = 5;
            m_sequenceTypeLabel.Text = "Type:";
            m_sequenceTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_maximumValueLabel
            // 
            m_maximumValueLabel.AutoSize = true;
            m_maximumValueLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_maximumValueLabel.Location = new System.Drawing.Point(12, 48);
            m_maximumValueLabel.Name = "m_maximumValueLabel";
            m_maximumValueLabel.Size = new System.Drawing.Size(56, 17);
            m_maximumValueLabel.TabIndex = 10;
            m_maximumValueLabel.Text = "Ma&ximum:";
            m_maximumValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_minimumValueLabel
            // 
            m_minimumValueLabel.AutoSize = true;
            m_minimumValueLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_minimumValueLabel.Location = new System.Drawing.Point(12, 24);
            m_minimumValueLabel.Name = "m_minimumValueLabel";
            m_minimumValueLabel.Size = new System.Drawing.Size(54, 17);
            m_minimumValueLabel.TabIndex = 8;
            m_minimumValueLabel.Text = "&Minimum:";
            m_minimumValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_incrementValueLabel
            // 
            m_incrementValueLabel.AutoSize = true;
            m_incrementValueLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_incrementValueLabel.Location = new System.Drawing.Point(12, 72);
            m_incrementValueLabel.Name = "m_incrementValueLabel";
            m_incrementValueLabel.Size = new System.Drawing.Size(47, 17);
            m_incrementValueLabel.TabIndex = 12;
            m_incrementValueLabel.Text = "Interv&al:";
            m_incrementValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_allowCycleCheckBox
            // 
            m_allowCycleCheckBox.Location = new System.Drawing.Point(12, 24);
            m_allowCycleCheckBox.Name = "m_allowCycleCheckBox";
            m_allowCycleCheckBox.Size = new System.Drawing.Size(251, 21);
            m_allowCycleCheckBox.TabIndex = 17;
            m_allowCycleCheckBox.Text = "Allow c&ycle";
            // 
            // m_orderValuesCheckBox
            // 
            m_orderValuesCheckBox.Location = new System.Drawing.Point(12, 48);
            m_orderValuesCheckBox.Name = "m_orderValuesCheckBox";
            m_orderValuesCheckBox.Size = new System.Drawing.Size(280, 21);
            m_orderValuesCheckBox.TabIndex = 18;
            m_orderValuesCheckBox.Text = "&Order values";
            // 
            // m_minimumValueTextBox
            // 
            m_minimumValueTextBox.Location = new System.Drawing.Point(100, 24);
            m_minimumValueTextBox.Name = "m_minimumValueTextBox";
            m_minimumValueTextBox.Size = new System.Drawing.Size(212, 21);
            m_minimumValueTextBox.TabIndex = 9;
            m_minimumValueTextBox.Text = "";
            m_minimumValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnMinimumValueTextBox_Validating);
            // 
            // m_maximumValueTextBox
            // 
            m_maximumValueTextBox.Location = new System.Drawing.Point(100, 48);
            m_maximumValueTextBox.Name = "m_maximumValueTextBox";
            m_maximumValueTextBox.Size = new System.Drawing.Size(212, 21);
            m_maximumValueTextBox.TabIndex = 11;
            m_maximumValueTextBox.Text = "";
            m_maximumValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnMaximumValueTextBox_Validating);
            // 
            // m_incrementValueTextBox
            // 
            m_incrementValueTextBox.Location = new System.Drawing.Point(100, 72);
            m_incrementValueTextBox.Name = "m_incrementValueTextBox";
            m_incrementValueTextBox.Size = new System.Drawing.Size(212, 21);
            m_incrementValueTextBox.TabIndex = 13;
            m_incrementValueTextBox.Text = "";
            m_incrementValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnIntervalValueTextBox_Validating);
            // 
            // m_startWithValueLabel
            // 
            m_startWithValueLabel.AutoSize = true;
            m_startWithValueLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            m_startWithValueLabel.Location = new System.Drawing.Point(12, 96);
            m_startWithValueLabel.Name = "m_startWithValueLabel";
            m_startWithValueLabel.Size = new System.Drawing.Size(66, 17);
            m_startWithValueLabel.TabIndex = 14;
            m_startWithValueLabel.Text = "&Initial value:";
            m_startWithValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_startWithValueTextBox
            // 
            m_startWithValueTextBox.Location = new System.Drawing.Point(100, 96);
            m_startWithValueTextBox.Name = "m_startWithValueTextBox";
            m_startWithValueTextBox.Size = new System.Drawing.Size(212, 21);
            m_startWithValueTextBox.TabIndex = 15;
            m_startWithValueTextBox.Text = "";
            m_startWithValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnInitialValueTextBox_Validating);
            // 
            // m_sequenceAscendingRadioButton
            // 
            m_sequenceAscendingRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            m_sequenceAscendingRadioButton.Location = new System.Drawing.Point(108, 60);
            m_sequenceAscendingRadioButton.Name = "m_sequenceAscendingRadioButton";
            m_sequenceAscendingRadioButton.Size = new System.Drawing.Size(104, 21);
            m_sequenceAscendingRadioButton.TabIndex = 6;
            m_sequenceAscendingRadioButton.Text = "&Ascending";
            m_sequenceAscendingRadioButton.CheckedChanged += new System.EventHandler(this.OnAscendingRadioButton_CheckedChanged);
            // 
            // m_sequenceDescendingRadioButton
            // 
            m_sequenceDescendingRadioButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            m_sequenceDescendingRadioButton.Location = new System.Drawing.Point(240, 60);
            m_sequenceDescendingRadioButton.Name = "m_sequenceDescendingRadioButton";
            m_sequenceDescendingRadioButton.Size = new System.Drawing.Size(104, 21);
            m_sequenceDescendingRadioButton.TabIndex = 7;
            m_sequenceDescendingRadioButton.Text = "&Descending";
            // 
            // m_valuesGroupBox
            // 
            m_valuesGroupBox.Controls.Add(m_minimumValueLabel);
            m_valuesGroupBox.Controls.Add(m_minimumValueTextBox);
            m_valuesGroupBox.Controls.Add(m_maximumValueLabel);
            m_valuesGroupBox.Controls.Add(m_maximumValueTextBox);
            m_valuesGroupBox.Controls.Add(m_incrementValueLabel);
            m_valuesGroupBox.Controls.Add(m_incrementValueTextBox);
            m_valuesGroupBox.Controls.Add(m_startWithValueLabel);
            m_valuesGroupBox.Controls.Add(m_startWithValueTextBox);
            m_valuesGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            m_valuesGroupBox.Location = new System.Drawing.Point(12, 84);
            m_valuesGroupBox.Name = "m_valuesGroupBox";
            m_valuesGroupBox.Size = new System.Drawing.Size(324, 144);
            m_valuesGroupBox.TabIndex = 16;
            m_valuesGroupBox.TabStop = false;
            m_valuesGroupBox.Text = "Values";
            // 
            // m_optionsGroupBox
            // 
            m_optionsGroupBox.Controls.Add(m_cacheValueTextBox);
            m_optionsGroupBox.Controls.Add(m_cacheValueCheckBox);
            m_optionsGroupBox.Controls.Add(m_allowCycleCheckBox);
            m_optionsGroupBox.Controls.Add(m_orderValuesCheckBox);
            m_optionsGroupBox.Controls.Add(m_defaultCacheSizeLabel);
            m_optionsGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            m_optionsGroupBox.Location = new System.Drawing.Point(12, 240);
            m_optionsGroupBox.Name = "m_optionsGroupBox";
            m_optionsGroupBox.Size = new System.Drawing.Size(324, 120);
            m_optionsGroupBox.TabIndex = 19;
            m_optionsGroupBox.TabStop = false;
            m_optionsGroupBox.Text = "Options";
            // 
            // m_cacheValueTextBox
            // 
            m_cacheValueTextBox.Enabled = false;
            m_cacheValueTextBox.Location = new System.Drawing.Point(96, 72);
            m_cacheValueTextBox.Name = "m_cacheValueTextBox";
            m_cacheValueTextBox.Size = new System.Drawing.Size(108, 21);
            m_cacheValueTextBox.TabIndex = 20;
            m_cacheValueTextBox.Text = "";
            m_cacheValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnCacheValueTextBox_Validating);
            // 
            // m_cacheValueCheckBox
            // 
            m_cacheValueCheckBox.Location = new System.Drawing.Point(12, 72);
            m_cacheValueCheckBox.Name = "m_cacheValueCheckBox";
            m_cacheValueCheckBox.Size = new System.Drawing.Size(96, 21);
            m_cacheValueCheckBox.TabIndex = 19;
            m_cacheValueCheckBox.Text = "&Cache:";
            m_cacheValueCheckBox.CheckedChanged += new System.EventHandler(this.OnCacheCheckBox_CheckedChanged);
            // 
            // m_defaultCacheSizeLabel
            // 
            m_defaultCacheSizeLabel.Enabled = false;
            m_defaultCacheSizeLabel.Location = new System.Drawing.Point(96, 96);
            m_defaultCacheSizeLabel.Name = "m_defaultCacheSizeLabel";
            m_defaultCacheSizeLabel.Size = new System.Drawing.Size(222, 21);
            m_defaultCacheSizeLabel.TabIndex = 18;
            m_defaultCacheSizeLabel.Text = "(Default cache size: 20)";
            m_defaultCacheSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_sequenceValuesLabel
            // 
            m_sequenceValuesLabel.Location = new System.Drawing.Point(0, 0);
            m_sequenceValuesLabel.Name = "m_sequenceValuesLabel";
            m_sequenceValuesLabel.TabIndex = 0;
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
        
        /// <summary>
        /// Overwrites the captions set by InitializeComponent with resource strings, so it must run
        /// after the controls exist. Most labels get a ":" appended here; the schema-name caption
        /// is used as it is.
        /// </summary>
        private void InitializeFromResourceFile()
        {
            m_schemaNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSchemaName2);
            m_sequenceNameLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSequenceName) + ":";
            m_sequenceTypeLabel.Text = OracleSVCRes.GetString(OracleRESStr.PropNameType) + ":";
            m_sequenceAscendingRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSequenceAscending);
            m_sequenceDescendingRadioButton.Text = OracleSVCRes.GetString(OracleRESStr.CaptionSequenceDescending);
            m_minimumValueLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionMinimumValue) + ":";
            m_maximumValueLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionMaximumValue) + ":";
            m_incrementValueLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionIntervalValue) + ":";
            m_startWithValueLabel.Text = OracleSVCRes.GetString(OracleRESStr.CaptionInitialValue) + ":";
            m_valuesGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionValues);
            m_optionsGroupBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOptions);
            m_allowCycleCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionAllowCycle);
            m_orderValuesCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionOrderValues);
            m_cacheValueCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.CaptionCache) + ":";
            m_defaultCacheSizeLabel.Text = OracleSVCRes.GetString(OracleRESStr.LblCaptionDefaultCacheSize);
        }

        /// <summary>
        /// The doc data is stored before InitializeComponent because SetDefaultValues and
        /// EnableControls read it. Captions come after control creation, and the bindings come
        /// before EnableControls.
        /// </summary>
        internal OracleUIVSequenceDesignerDocView(OracleUILSequenceDesignerDocData uilSeqDesDoc) : base(uilSeqDesDoc)
        {
            m_uilSeqDesDocData = uilSeqDesDoc;

            InitializeComponent();
            // Set after InitializeComponent, which itself assigns the class name to Name and would
            // otherwise overwrite this value.
            this.Name = "sequence";

            InitializeFromResourceFile();

            // Builds the bindings, so the controls show the row's values before EnableControls
            // decides which of them stay editable.
            SetDefaultValues();

            //Enable/Disable controls
            EnableControls();

            // View caption
            this.ViewCaption = "[Design]";

            // InitializeComponent resumes layout with false, which skips the layout pass; this
            // call runs that pass once all captions and bindings are in place.
            this.PerformLayout();

            // Runs over the finished control tree, after every caption has been replaced.
            OracleUIVHelper.RegisterControlsForTooTip(this.Controls, null);
        }
        
        /// <summary>
        /// Rebinds through SetDefaultValues, which rereads DataRow.Table on every call, then resets
        /// the enabled states, and only then lets the base class handle the refresh.
        /// </summary>
        protected override void OnDocDataRefreshed(object sender, OracleUILDocDataRefreshEventArgs args)
        {
            // Refresh the view
            SetDefaultValues();

            // Enable/Disable controls
            EnableControls();

            // Call the base class refresh
            base.OnDocDataRefreshed(sender, args);
        }

        /// <summary>
        /// Toggles only three controls; every other control keeps its current Enabled state. A
        /// disabled initial-value box also stops the minimum and maximum handlers from copying into
        /// it.
        /// </summary>
        public void EnableControls()
        {
            // New Sequence
            if (m_uilSeqDesDocData.IsNew)
            {
                // A new sequence may still choose its schema, name and initial value.
                m_schemaNameComboBox.Enabled	= true;
                m_sequenceNameTextBox.Enabled	= true;
                m_startWithValueTextBox.Enabled = true;
            }
            // Existing sequence
            else
            {
                // For an existing sequence, schema and initial value are locked, while the name
                // box stays enabled in both branches.
                m_schemaNameComboBox.Enabled	  = false;
                m_sequenceNameTextBox.Enabled	  = true;
                m_startWithValueTextBox.Enabled	  = false;
            }
        }
        
        /// <summary>
        /// Adds a case-sensitive F1 lookup keyword for the sequence designer to the given user
        /// context and returns that call's result code unchanged.
        /// </summary>
        public virtual int OnUpdateUserContext(Microsoft.VisualStudio.Shell.Interop.IVsUserContext vsUserContext)
        {
            int retVal = vsUserContext.AddAttribute(
                VSUSERCONTEXTATTRIBUTEUSAGE.VSUC_Usage_LookupF1_CaseSensitive, 
                "keyword", 
                "Oracle.ODT.VSDevTools.Sequence_Designer");

            // The assertion expects 0 (S_OK); a failure code is still returned to the caller.
            OracleSVCDbg.Assert(retVal == 0);

            return retVal;
        }

        /// <summary>
        /// Parses and formats the typed name, then builds a document id from it, the current
        /// schema, the object type and the connection id. If a designer with that id is already
        /// open, the handler reports it, keeps focus in the box and restores the doc data's name.
        /// Otherwise the formatted name is written to both the box and SequenceName. A parse
        /// failure is logged, optionally shown to the user, and the box is restored without
        /// cancelling the focus change.
        /// </summary>
        private void OnSequenceNameTextBox_Validating(object o, System.ComponentModel.CancelEventArgs e)
        {
            // This handler is attached only to m_sequenceNameTextBox, so the sender is that text
            // box.
            TextBox sequenceName = o as TextBox;
            
            try
            {
                // check name for invalid chars
                string identifier = null;
                string displayMember = null;
                // The parsed name, not the formatted text shown in the box, is what goes into the
                // document id below.
                OracleUIVHelper.ParseIdentifier(sequenceName.Text, out displayMember, true);

                identifier = OracleUIVHelper.FormatIdentifier(displayMember);

                string	msgText		= string.Empty;
                string	tmpStr		= null;

                string tableSchema = (string)m_uilSeqDesDocData.SequenceSchema;

                // The id pairs the new name with the schema currently held by the doc data.
                string designerId = OracleUILDocDataBase.GetDocId(displayMember, tableSchema, "Sequence", m_uilSeqDesDocData.ConnCtx.UILConn.Id);

                // msgText is filled by the check and shown to the user when a match is found.
                if (OracleUILHelper.IsDesignerOpen(designerId, out msgText, m_uilSeqDesDocData))
                {
                    ShowErrorDialog(msgText, new object[0]);

                    // Cancelling keeps focus in the name box until the name no longer collides
                    // with an open designer.
                    e.Cancel		= true;
                    tmpStr = (string) m_uilSeqDesDocData.SequenceName;

                    sequenceName.Text = OracleUIVHelper.FormatIdentifier(tmpStr);
                    // Clearing undo history means a later Undo cannot bring back the rejected
                    // name.
                    sequenceName.ClearUndo();

                    return;
                }

                
                // normalize name by removing quotes
                sequenceName.Text           = identifier;
                // The name is written to the doc data directly as well as through the box's
                // OnValidation binding to the Name column.
                m_uilSeqDesDocData.SequenceName   = identifier;
                sequenceName.ClearUndo();
            }
            catch (System.Exception ee)
            {
                OracleSVCDbg.WriteLine(ee);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    String.Format(
                        "OracleUIVSequenceDesignerDocData.OnSequenceNameTextBox_Validating for sequence designer: {0}", UILDocData.Caption),
                    String.Format("Exception when validating sequence name.Invalid value {0} specified", sequenceName.Text), 
                    0, ee);

                // The message box is shown only when the global UI context allows prompting; the
                // log entry above is written either way.
                if (OracleUILGlobal.UILContext.CanPrompt)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", sequenceName.Text),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning
                        );
                }
                
                // Reset control
                string tmpStr = (string)m_uilSeqDesDocData.SequenceName;
                 
                // The doc data's SequenceName holds the last accepted name, so the box falls back
                // to that value after a failed parse.
                sequenceName.Text = OracleUIVHelper.FormatIdentifier(tmpStr);
                sequenceName.ClearUndo();
            }
        }

        /// <summary>
        /// Runs on every Checked change of the ascending button, including the uncheck caused by
        /// clicking the descending button. It builds a temporary Sequence from the row's MinValue,
        /// MaxValue and StartWith values, which must be non-null decimals for the casts to succeed.
        /// It then sets the new direction and writes the object's resulting values into the three
        /// boxes, whose bindings push them back into the row.
        /// </summary>
        private void OnAscendingRadioButton_CheckedChanged(object o, System.EventArgs e)
        {
            RadioButton ascendingRadioButton	= (RadioButton) o;
            bool ascending						= ascendingRadioButton.Checked;
            // A fresh object is built on each change and is not kept after the handler returns.
            Sequence sqnDef						= new Sequence(m_uilSeqDesDocData.ConnCtx.OmoSchema);

            if (ascending)
            {
                // Doing it backwards will ensure that the minimum and maximum values are updated
                sqnDef.Ascending = false;
            }
            sqnDef.MinimumValue   = ((decimal) m_uilSeqDesDocData.DataRow["MinValue"]);
            sqnDef.MaximumValue   = ((decimal) m_uilSeqDesDocData.DataRow["MaxValue"]);
            sqnDef.StartWith      = ((decimal) m_uilSeqDesDocData.DataRow["StartWith"]);
            sqnDef.Ascending      = ascending;

            // These assignments raise property changes, so the OnPropertyChanged bindings write
            // the MinValue, MaxValue and StartWith columns straight away.
            m_minimumValueTextBox.Text	 = sqnDef.MinimumValue.ToString();
            m_maximumValueTextBox.Text	 = sqnDef.MaximumValue.ToString();
            m_startWithValueTextBox.Text = sqnDef.StartWith.ToString();

            // Repaints the values group so the three rewritten boxes show their new text at once.
            m_valuesGroupBox.Refresh();
        }

        /// <summary>
        /// Keeps the cache size box's Enabled state in step with the check box and moves focus into
        /// the size box when caching is turned on.
        /// </summary>
        private void OnCacheCheckBox_CheckedChanged(object o, System.EventArgs e)
        {
            CheckBox cacheCheckBox = (CheckBox) o;
            if (cacheCheckBox.Checked)
            {
                m_cacheValueTextBox.Enabled		= true;
                m_cacheValueTextBox.Focus();
            }
            else
            {
                m_cacheValueTextBox.Enabled		= false;
            }
        }

        /// <summary>
        /// Checks that the cache size parses as a decimal, but only while caching is on and the
        /// text was edited. Parsing uses the current culture, so "1,5" is accepted where the comma
        /// is the decimal separator. Empty or non-numeric text throws and is rolled back.
        /// </summary>
        private void OnCacheValueTextBox_Validating(object o, System.ComponentModel.CancelEventArgs e)
        {
            if (m_cacheValueCheckBox.Checked)
            {
                try
                {
                    if (((TextBox) o).Modified)
                    {
                        decimal cacheSize = Convert.ToDecimal(((TextBox) o).Text);
                        // Clearing undo history after a good value makes it the rollback point:
                        // after "20" is accepted and "x" is typed next, Undo restores "20".
                        m_cacheValueTextBox.ClearUndo();
                    }
                }
                catch (System.Exception ee)
                {
                    OracleSVCDbg.WriteLine(ee);
                    OracleUILGlobal.WriteToVsActivityLog(
                        OracleVSTraceMsgType.EXCEPTION,
                        String.Format("OracleUIVSequenceDesignerDocData.OnCacheValueTextBox_Validating for sequence designer: {0}", UILDocData.Caption),
                        String.Format("Exception when validating cache value.Invalid value {0} specified", ((TextBox) o).Text), 0, ee);

                    if (OracleUILGlobal.UILContext.CanPrompt)
                    {
                        OracleUILGlobal.VSGPkg.ShowMessageBox(
                            OracleUILGlobal.UILContext.MessageBoxTitle,
                            String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", ((TextBox) o).Text),
                            0,
                            OracleVSGMsgBoxBtns.Ok,
                            OracleVSGMsgBoxBtn.Ok,
                            OracleVSGMsgBoxIcon.Warning
                            );
                    }

                    // Reset control
                    m_cacheValueTextBox.Undo();
                    // Undo restores the text from before the last edit, and ClearUndo stops a
                    // second Undo from bringing the bad text back. e.Cancel is never set, so focus
                    // still leaves the box.
                    m_cacheValueTextBox.ClearUndo();
                }
            }
        }

        /// <summary>
        /// Parses the new minimum, then compares the row's StartWith value in its current and
        /// Original versions. While the two are equal, and the sequence is ascending with the
        /// initial-value box enabled, the minimum text is copied into the initial-value box. For
        /// example, typing 5 as the minimum of a new ascending sequence whose initial value is
        /// untouched also sets the initial value to 5.
        /// </summary>
        private void OnMinimumValueTextBox_Validating(object o, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (((TextBox) o).Modified)
                {
                    decimal minimumValue = Convert.ToDecimal(((TextBox) o).Text);
                    decimal oldValue     = (decimal) m_uilSeqDesDocData.DataRow["StartWith", DataRowVersion.Original];
                    decimal newValue     = (decimal) m_uilSeqDesDocData.DataRow["StartWith"];
                    bool    isChanged    = ((oldValue != newValue) ? true : false);
                    bool    isAscending  = (bool) m_uilSeqDesDocData.DataRow["Ascending"];

                    // Once the user has given StartWith a value that differs from its original,
                    // later minimum edits no longer overwrite it.
                    if (!isChanged)
                    {
                        if ((isAscending) && (m_startWithValueTextBox.Enabled))
                        {
                            // The typed text is copied as it stands rather than the parsed
                            // decimal, so "05" is copied as "05".
                            m_startWithValueTextBox.Text = ((TextBox) o).Text;
                        }
                    }
                    // Both boxes get a new rollback point, so a later failure undoes back to these
                    // values.
                    m_minimumValueTextBox.ClearUndo();
                    m_startWithValueTextBox.ClearUndo();
                }
            }
            catch (System.Exception ee)
            {
                OracleSVCDbg.WriteLine(ee);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUIVSequenceDesignerDocData.OnMinimumValueTextBox_Validating for sequence designer: {0}", UILDocData.Caption),
                    String.Format("Exception when validating minimum value for sequence.Invalid value {0} specified", ((TextBox) o).Text), 0, ee);

                if (OracleUILGlobal.UILContext.CanPrompt)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", ((TextBox) o).Text),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning
                        );
                }

                // Reset control
                m_minimumValueTextBox.Undo();
                // The rollback pairs the minimum box with the initial-value box, matching the two
                // ClearUndo calls on the success path.
                m_minimumValueTextBox.ClearUndo();
                m_startWithValueTextBox.Undo();
                m_startWithValueTextBox.ClearUndo();
            }
        }
        
        /// <summary>
        /// Mirrors the minimum handler for descending sequences: while StartWith still equals its
        /// original value and the initial-value box is enabled, the typed maximum is copied into
        /// that box. For example, a maximum of 100 on a new descending sequence sets the initial
        /// value to 100.
        /// </summary>
        private void OnMaximumValueTextBox_Validating(object o, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (((TextBox) o).Modified)
                {
                    decimal maximumValue = Convert.ToDecimal(((TextBox) o).Text);
                    decimal oldValue     = (decimal) m_uilSeqDesDocData.DataRow["StartWith", DataRowVersion.Original];
                    decimal newValue     = (decimal) m_uilSeqDesDocData.DataRow["StartWith"];
                    bool    isChanged    = ((oldValue != newValue) ? true : false);
                    bool    isAscending  = (bool) m_uilSeqDesDocData.DataRow["Ascending"];

                    if (!isChanged)
                    {
                        // Only descending sequences take their initial value from the maximum;
                        // ascending sequences take it from the minimum in the handler above.
                        if ((!isAscending) && 
                            (m_startWithValueTextBox.Enabled))
                        {
                            m_startWithValueTextBox.Text = ((TextBox) o).Text;
                        }
                    }
                    m_maximumValueTextBox.ClearUndo();
                    m_startWithValueTextBox.ClearUndo();
                }
            }
            catch (System.Exception ee)
            {
                OracleSVCDbg.WriteLine(ee);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUIVSequenceDesignerDocData.OnMaximumValueTextBox_Validating for sequence designer: {0}", UILDocData.Caption),
                    String.Format("Exception when validating maximum value for sequence.Invalid value {0} specified", ((TextBox) o).Text), 0, ee);

                if (OracleUILGlobal.UILContext.CanPrompt)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", ((TextBox) o).Text),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning
                        );
                }

                // Reset control
                m_maximumValueTextBox.Undo();
                // The rollback pairs the maximum box with the initial-value box, matching the
                // success path.
                m_maximumValueTextBox.ClearUndo();
                m_startWithValueTextBox.Undo();
                m_startWithValueTextBox.ClearUndo();
            }
        }
        /// <summary>
        /// The interval must parse as an unsigned 64-bit integer, so only whole, non-negative
        /// values pass. For example, "-1" throws OverflowException, while "2.5" and "" throw
        /// FormatException, and each is rolled back. The parsed value itself is not used.
        /// </summary>
        private void OnIntervalValueTextBox_Validating(object o, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (((TextBox) o).Modified)
                {
                    decimal intervalValue = (decimal) Convert.ToUInt64(((TextBox) o).Text);
                    m_incrementValueTextBox.ClearUndo();
                }
            }
            catch (System.Exception ee)
            {
                OracleSVCDbg.WriteLine(ee);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUIVSequenceDesignerDocData.OnIntervalValueTextBox_Validating for sequence designer: {0}", UILDocData.Caption),
                    String.Format("Exception when validating interval value for sequence.Invalid value {0} specified", ((TextBox) o).Text), 0, ee);

                if (OracleUILGlobal.UILContext.CanPrompt)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", ((TextBox) o).Text),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning
                        );
                }

                // Reset control
                m_incrementValueTextBox.Undo();
                m_incrementValueTextBox.ClearUndo();
            }
        }

        /// <summary>
        /// Unlike the other numeric handlers, this one parses on every validation, whether or not
        /// the text was edited. It accepts any decimal in the current culture, and empty text fails
        /// and is rolled back.
        /// </summary>
        private void OnInitialValueTextBox_Validating(object o, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                decimal initialValue = Convert.ToDecimal(((TextBox) o).Text);
            }
            catch (System.Exception ee)
            {
                OracleSVCDbg.WriteLine(ee);
                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUIVSequenceDesignerDocData.OnInitialValueTextBox_Validating for sequence designer: {0}", UILDocData.Caption),
                    String.Format("Exception when validating initial value for sequence.Invalid value {0} specified", ((TextBox) o).Text), 0, ee);

                if (OracleUILGlobal.UILContext.CanPrompt)
                {
                    OracleUILGlobal.VSGPkg.ShowMessageBox(
                        OracleUILGlobal.UILContext.MessageBoxTitle,
                        String.Format(OracleSVCRes.GetString(OracleRESStr.MsgInvalidValueSpecified) + "\n", ((TextBox) o).Text),
                        0,
                        OracleVSGMsgBoxBtns.Ok,
                        OracleVSGMsgBoxBtn.Ok,
                        OracleVSGMsgBoxIcon.Warning
                        );
                }
                // Reset control
                m_startWithValueTextBox.Undo();
                // Undo reverts only the most recent edit of the initial-value box.
                m_startWithValueTextBox.ClearUndo();
            }
        }

        /// <summary>
        /// Builds a document id from the doc data's sequence name and the newly selected schema. If
        /// a designer with that id is already open, it reports the conflict and reselects the doc
        /// data's schema.
        /// </summary>
        private void OnSchemaNameComboBox_SelectedIndexChanged(object o, System.EventArgs e)
        {
            ComboBox schemaNameComboBox = (ComboBox) o;
            string userSchema = (string) schemaNameComboBox.SelectedItem;

            // A negative index means nothing is selected, for example after the list is cleared or
            // IndexOf below finds no match, so there is nothing to check.
            if (schemaNameComboBox.SelectedIndex < 0)
                return;

            try
            {   
                // The parsed name replaces the display form in userSchema before it goes into the
                // document id.
                OracleUIVHelper.ParseIdentifier(userSchema, out userSchema);
            }
            catch (Exception ee)
            {
                OracleSVCDbg.WriteLine(ee);

                OracleUILGlobal.WriteToVsActivityLog(
                    OracleVSTraceMsgType.EXCEPTION,
                    String.Format("OracleUIVSequenceDesignerDocData.OnSchemaNameComboBox_SelectedIndexChanged for sequence designer: {0}", UILDocData.Caption),
                    "Exception when parsing the user selected owner schema name for the sequence object", 0, ee);

                // A parse failure is only logged: the user gets no prompt and the selection is
                // left as chosen.
                return;
            }

            string	msgText = string.Empty;

            string sequenceName = (string) m_uilSeqDesDocData.SequenceName;

            string docId = OracleUILDocDataBase.GetDocId(sequenceName, userSchema, "Sequence", m_uilSeqDesDocData.ConnCtx.UILConn.Id);

            if (OracleUILHelper.IsDesignerOpen(docId, out msgText, m_uilSeqDesDocData))
            {
                ShowErrorDialog(msgText, new object[0]);

                string tableSchema = (string) m_uilSeqDesDocData.SequenceSchema;

                // The stored schema is formatted to match the list entries; reselecting it raises
                // SelectedIndexChanged again and repeats this check for the restored schema. If no
                // entry matches, IndexOf returns -1 and the selection is cleared.
                schemaNameComboBox.SelectedIndex	= schemaNameComboBox.Items.IndexOf(OracleUIVHelper.FormatIdentifier(tableSchema));
            }
        }
    }
}
