/*
 * A modal dialog edits one category filter in place: its disabled flag, whether its conditions
 * must all match or any may match, and its list of conditions. The conditions list sits in a
 * read-only grid bound through a BindingSource to the filter's FilterConditionsCollection. Three
 * editors above the grid (property combo, operator editor, value editor) are the only way to
 * change a condition, and the Add, Update and Remove buttons copy between them and the current
 * list item. The editors are reloaded from a condition when a row is entered, or reset to
 * type-based defaults when the user commits a new property. The checkbox and the match-mode radio
 * buttons write straight into the filter through data bindings as they change.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.ComponentModel;


namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Form for one filter; the layout comes from InitializeComponent and the texts from
  /// CustomInitializeComponent.
  /// </summary>
  public class OracleCategoryFiltersGridDialog : OracleUIVDialogBase
  {
    /// <summary>
    /// The filter being edited, changed in place rather than copied; only the one-argument
    /// constructor assigns it.
    /// </summary>
    private OracleCategoryFilter                m_vCategoryFilter;

    // Flagged as internal so that event handling code has access to these controls
    internal         OracleValueEditor          m_vValueEditor;
    /// <summary>
    /// Holds the chosen operator as a value of one of the operator enums; Add and Update cast it to
    /// int before storing it.
    /// </summary>
    internal         OracleValueEditor          m_vConditionEditor;
    /// <summary>
    /// Its items are the filter's PropertyDescriptor objects, displayed by DisplayName.
    /// </summary>
    internal         ComboBox                   m_vPropertyEditor;


    #region Constructors

    /// <summary>
    /// This constructor is provided ONLY for those formatters that cannot handle a complex constructor. No one
    /// should ever use this constructor.
    /// </summary>
    public OracleCategoryFiltersGridDialog() {
      InitializeComponent();
      // CustomInitializeComponent reads m_vCategoryFilter to size the drop-down, and this
      // constructor leaves that field unassigned.
      CustomInitializeComponent();
    }

    /// <summary>
    /// The filter must be assigned before CustomInitializeComponent runs, because that method
    /// measures the filter's property names.
    /// </summary>
    public OracleCategoryFiltersGridDialog(OracleCategoryFilter categoryFilter) {
      // Initialize members
      m_vCategoryFilter = categoryFilter;
      
      // Initialize the dialog
      InitializeComponent();
      
      // setup the localized resource strings if any
      CustomInitializeComponent();
      
      // Display the prefix of the dialog as the CategoryType for the filter
      this.Text = OracleCategoryFilterCondition.GetEnumValueAsDisplayString(m_vCategoryFilter.CategoryType) + ' ' + this.Text;

      // Hook up the conditions grid to the BindingSource object that contains the FilterConditionsCollection object
      m_vOracleCategoryFilterConditionBindingSource.DataSource = m_vCategoryFilter.FilterConditionsCollection;

      // Hook up the check box for filter disabling

      m_vDisableFilterCheckBox.DataBindings.Add("Checked", m_vCategoryFilter, "Disabled", false, DataSourceUpdateMode.OnPropertyChanged);

      // Default the filter match type option

      m_vAnyConditionRB.Checked = true;      
      // The filter's CombineConditionsMode is an enum while Checked is a bool, so the Format and
      // Parse handlers convert between them; only the "all" button is bound.
      Binding b = new Binding("Checked", m_vCategoryFilter, "CombineConditionsMode");

      // Both directions update on every property change, so toggling the button writes the mode at
      // once and not only on validation.
      b.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
      b.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
      b.Format += new ConvertEventHandler(ProcessFormatCombineConditionsMode);
      b.Parse += new ConvertEventHandler(ProcessParseCombineConditionsMode);
      m_vAllConditionsRB.DataBindings.Add(b);
      // Unchecking one radio button in code does not check its sibling, so "any" is set to the
      // complement of the bound "all" state. Example: mode Any makes Format yield false, "all" is
      // unchecked, and this line checks "any".
      m_vAnyConditionRB.Checked = !m_vAllConditionsRB.Checked;

      // Bind the property editor to the category filter properties

      m_vPropertyEditor.DataSource = m_vCategoryFilter.m_vCategoryFilterProperties.CategoryFilterProperties;
      // Preselects the descriptor named "Name" if the filter has one; otherwise the combo keeps
      // whatever selection binding gave it.
      m_vPropertyEditor.DisplayMember = "DisplayName";
      foreach(PropertyDescriptor pd in m_vCategoryFilter.m_vCategoryFilterProperties.CategoryFilterProperties) {
        if (pd.Name == "Name") {
          m_vPropertyEditor.SelectedItem = pd;
          break;
        }
      }

      // Initialize the condition and value editors

      if (m_vOracleCategoryFilterConditionBindingSource.Count == 0) {
        // With no conditions there is no current item to load, so the editors get defaults for the
        // preselected property; the combo is passed as sender because the handler reads its
        // selection from sender.
        ProcessSelectionChangeCommitted(m_vPropertyEditor, null);
        m_vUpdateCondition.Enabled = false;
        m_vRemoveCondition.Enabled = false;
      } else {
        // Loads the first condition, the BindingSource's current item after binding, into the
        // editors.
        UpdateConditionsEditors((OracleCategoryFilterCondition)m_vOracleCategoryFilterConditionBindingSource.Current);
      }
    }
    #endregion Constructors

    #region Methods

    /// <summary>
    /// Localizes every caption and tooltip, including the child controls inside both value editors
    /// so hovering anywhere shows the hint. It then widens the property drop-down to the widest
    /// DisplayName plus 4 px, adding the scrollbar width when the items overflow the list height.
    /// Example: widest 120 px, 10 items at 15 px is 150, and with a drop-down height of 106 this
    /// gives 120 + scrollbar + 4.
    /// </summary>
    private              void                       CustomInitializeComponent()
                         {
                           Icon = new Icon(typeof(OracleVSGPkg), "src.OracleVsObjects.ddex_provider.Resources.ApplyFilters.ico");
                           Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogCaption);
                           m_vDisableFilterCheckBox.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogDisableFilterLabel);
                           m_vAllConditionsRB.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAllLabel);
                           m_vAnyConditionRB.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAnyLabel);
                           m_vConditionsListGroup.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionsListLabel);
                           propertyGridDisplayStringDataGridViewTextBoxColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.ConditionsListPropertyHeaderName);
                           conditionGridDisplayStringDataGridViewTextBoxColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.ConditionsListConditionHeaderName);
                           valueGridDisplayStringDataGridViewTextBoxColumn.HeaderText = OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName);
                           m_vAddCondition.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogAddButtonText);
                           m_vUpdateCondition.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogUpdateButtonText);
                           m_vRemoveCondition.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogRemoveButtonText);
                           m_vOk.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionOk);
                           m_vCancel.Text = OracleSVCRes.GetString(OracleRESStr.ButtonCaptionCancel);
                           m_vConditionPropertyLabel.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogPropertyEditorLabel);
                           m_vConditionConditionLabel.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionEditorLabel);
                           m_vConditionValueLabel.Text = OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueEditorLabel);
                           m_vToolTip.SetToolTip(m_vDisableFilterCheckBox, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogDisableFilterTooltip));
                           m_vToolTip.SetToolTip(m_vAllConditionsRB, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAllTooltip));
                           m_vToolTip.SetToolTip(m_vAnyConditionRB, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogMatchAnyTooltip));
                           m_vToolTip.SetToolTip(m_vConditionsGridView, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionsListTooltip));
                           propertyGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListPropertyHeaderName);
                           conditionGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListConditionHeaderName);
                           valueGridDisplayStringDataGridViewTextBoxColumn.ToolTipText = OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName);
                           m_vToolTip.SetToolTip(m_vPropertyEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogPropertyTooltip));
                           m_vToolTip.SetToolTip(m_vConditionEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionTooltip));
                           foreach(Control ctrl in m_vConditionEditor.Controls) {
                             m_vToolTip.SetToolTip(ctrl, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogConditionTooltip));
                           }
                           m_vToolTip.SetToolTip(m_vValueEditor, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueTooltip));
                           foreach(Control ctrl in m_vValueEditor.Controls) {
                             m_vToolTip.SetToolTip(ctrl, OracleSVCRes.GetString(OracleRESStr.ConditionsDialogValueTooltip));
                           }
// Calculate the necessary drop down width to display the widest property in the list.
                           Int32    iWidth = 0;
                           Int32    iTempWidth = 0;
                           Int32    iItemCount = 0;
                           String   szPropDisplayName;
                           Font     fontPropertyEditor = m_vPropertyEditor.Font;
                                    
                           foreach(PropertyDescriptor pd in m_vCategoryFilter.m_vCategoryFilterProperties.CategoryFilterProperties) {
                             szPropDisplayName = pd.DisplayName;
                             iTempWidth = TextRenderer.MeasureText(szPropDisplayName, fontPropertyEditor).Width;
                             if(iWidth < iTempWidth) {
                               iWidth = iTempWidth;
                             }
                             iItemCount++;
                           }
                             
                           iItemCount = iItemCount * m_vPropertyEditor.ItemHeight;
                           if(iItemCount > m_vPropertyEditor.DropDownHeight) {
                             m_vPropertyEditor.DropDownWidth = iWidth + SystemInformation.VerticalScrollBarWidth + 4;
                           }
                           else {
                             m_vPropertyEditor.DropDownWidth = iWidth + 4;
                           }
                         }
    
    /// <summary>
    /// This method handles the Ok button click
    /// </summary>
    private              void                         ProcessOkClick(object sender, System.EventArgs e)
                         {
                           // Only closes; the button's DialogResult (set in InitializeComponent)
                           // gives the result the caller sees.
                           Close();
                         }

    /// <summary>
    /// This method handles the Cancel button click
    /// </summary>
    private              void                         ProcessCancelClick(object sender, System.EventArgs e)
                         {
                           // Only closes as well; nothing here reverts changes that bindings or
                           // Add, Update and Remove have already written into the filter.
                           Close();
                         }

    /// <summary>
    /// This method handles a F1 Help request
    /// </summary>
    private              void                         ProcessHelpRequested(object sender, HelpEventArgs hlpevent)
                         {
                           // Marking the event handled stops the help request from also reaching
                           // parent controls.
                           DisplayF1Help("Oracle.ODT.VSDevTools.DDEX.Category_Filters_Dialog");
                           hlpevent.Handled = true;
                         }

    /// <summary>
    /// Ignores the incoming e.Value and reads the mode from the filter directly; it converts only
    /// when a bool is requested, so All becomes true and Any becomes false.
    /// </summary>
    private              void                         ProcessFormatCombineConditionsMode(Object sender, ConvertEventArgs e)
                         {
                           if (e.DesiredType == typeof(bool)) {
                             e.Value = m_vCategoryFilter.CombineConditionsMode == OracleCategoryFilterConditionsMatchMode.All ? true : false;
                           }
                         }

    /// <summary>
    /// Reads Checked from the bound control instead of e.Value; checked maps to All and unchecked
    /// to Any.
    /// </summary>
    private              void                         ProcessParseCombineConditionsMode(Object sender, ConvertEventArgs e)
                         {
                           if (e.DesiredType == typeof(OracleCategoryFilterConditionsMatchMode)) {
                             e.Value = (((sender as Binding).Control) as RadioButton).Checked == true ? OracleCategoryFilterConditionsMatchMode.All : OracleCategoryFilterConditionsMatchMode.Any;
                           }
                         }

    /// <summary>
    /// AutoValidate is disabled on the form and on both editors, so editor validation runs only
    /// through this ValidateChildren call; nothing is added if any child fails.
    /// </summary>
    private              void                         ProcessAddCondition(object sender, EventArgs e)
                         {
                           if (ValidateChildren()) {
                             OracleCategoryFilterCondition      vCondition = new OracleCategoryFilterCondition();

                             // add the new condition
                             vCondition.Property = m_vPropertyEditor.SelectedItem as PropertyDescriptor;
                             // The operator enum value is stored as its int form;
                             // UpdateConditionsEditors converts it back.
                             vCondition.Condition = (int)m_vConditionEditor.Value;
                             vCondition.Value = m_vValueEditor.Value;
                             m_vOracleCategoryFilterConditionBindingSource.Add(vCondition);
                             if (m_vOracleCategoryFilterConditionBindingSource.Count == 1) {
                               // On the step from an empty list to one item, the bindings are
                               // reset with metadata so that bound controls re-read the list and
                               // its schema.
                               m_vOracleCategoryFilterConditionBindingSource.ResetBindings(true);
                             }
                             // Moves to the new last row so that Update and Remove act on the
                             // condition just added.
                             m_vOracleCategoryFilterConditionBindingSource.Position = m_vOracleCategoryFilterConditionBindingSource.Count - 1;

                             // update the ui
                             m_vRemoveCondition.Enabled = true;
                             m_vUpdateCondition.Enabled = true;
                           }
                         }

    /// <summary>
    /// Enabled only while the list is non-empty, so Current is a condition here.
    /// </summary>
    private              void                         ProcessUpdateCondition(object sender, EventArgs e)
                         {
                           if (ValidateChildren()) {
                             OracleCategoryFilterCondition    vCurrentCondition = (OracleCategoryFilterCondition)m_vOracleCategoryFilterConditionBindingSource.Current;

                             vCurrentCondition.Property = m_vPropertyEditor.SelectedItem as PropertyDescriptor;
                             vCurrentCondition.Condition = (int)m_vConditionEditor.Value;
                             vCurrentCondition.Value = m_vValueEditor.Value;
                             // The condition object is changed in place, so the grid is told to
                             // re-read that row's display strings.
                             m_vOracleCategoryFilterConditionBindingSource.ResetCurrentItem();
                           }
                         }

    private              void                         ProcessRemoveCondition(object sender, EventArgs e)
                         {
                           // RemoveCurrent leaves the BindingSource on a neighbouring item, or on
                           // position -1 once the list is empty.
                           m_vOracleCategoryFilterConditionBindingSource.RemoveCurrent();
                           if (m_vOracleCategoryFilterConditionBindingSource.Count == 0) {
                             m_vRemoveCondition.Enabled = false;
                             m_vUpdateCondition.Enabled = false;
                           } else {
                             // Shows the item that became current after the removal.
                             UpdateConditionsEditors((OracleCategoryFilterCondition)m_vOracleCategoryFilterConditionBindingSource.Current);
                           }
                           Int32      iCurrentRow = m_vOracleCategoryFilterConditionBindingSource.Position;
                           // The bounds check skips the empty case (Position -1) and any moment
                           // when the grid holds fewer rows than the list.
                           if (iCurrentRow >= 0 && iCurrentRow < m_vConditionsGridView.Rows.Count) {
                             m_vConditionsGridView.Rows[iCurrentRow].Selected = true;
                           }
                         }

    /// <summary>
    /// Wired to both RowEnter and CellEnter. The position check means moving between cells of the
    /// same row does not reload the editors and discard unsaved edits.
    /// </summary>
    private              void                         ProcessSelectCondition(object sender, DataGridViewCellEventArgs e)
                         {
                           if (m_vOracleCategoryFilterConditionBindingSource.Position != e.RowIndex) {
                             m_vOracleCategoryFilterConditionBindingSource.Position = e.RowIndex;
                             UpdateConditionsEditors((OracleCategoryFilterCondition)m_vOracleCategoryFilterConditionBindingSource.Current);
                           }
                         }

    /// <summary>
    /// Shows a stored condition: selects its property, chooses the operator enum from the property
    /// type, and converts the stored int back into that enum. The type mapping must match the one
    /// in ProcessSelectionChangeCommitted.
    /// </summary>
    internal             void                         UpdateConditionsEditors(OracleCategoryFilterCondition fc)
                         {
                           m_vPropertyEditor.SelectedItem = fc.Property;
                           // IndexOf gives -1 when the descriptor is not among the combo's items,
                           // which clears the selection.
                           m_vPropertyEditor.SelectedIndex = m_vPropertyEditor.Items.IndexOf(m_vPropertyEditor.SelectedItem);

                           Type       vConditionOperatorsType = null;

                           // Enums are tested first, then bool, DateTime and string; any other
                           // type falls through to the numeral operators.
                           Type       vType = fc.Property.PropertyType;
                           if (vType.IsEnum) {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionEnumOperators);
                           } else if (vType == typeof(bool)) {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionBooleanOperators);
                           } else if (vType == typeof(DateTime)) {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionDateOperators);
                           } else if (vType == typeof(string)) {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionStringOperators);
                           } else {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionNumeralOperators);
                           }

                           m_vValueEditor.Value = fc.Value;
                           TypeConverter      vTypeConverter = TypeDescriptor.GetConverter(vConditionOperatorsType);
                           // Uses the TypeConverter registered for the operators type to turn the
                           // stored int into an editor value.
                           m_vConditionEditor.Value = vTypeConverter.ConvertFrom(fc.Condition);
                         }

    /// <summary>
    /// SelectionChangeCommitted fires only on a user choice, not when SelectedItem is set in code,
    /// so the constructor calls this handler directly. It resets the value editor to a default for
    /// the property's type, then sets the operator editor to the operator type's default.
    /// </summary>
    private              void                         ProcessSelectionChangeCommitted(object sender, EventArgs e)
                         {
                           ComboBox                            vPropertyEditor = sender as ComboBox;
                           PropertyDescriptor                  pd = vPropertyEditor.SelectedItem as PropertyDescriptor;

                           // Initialize the condition editor state
                           Object                              value = null;
                           Type                                vConditionOperatorsType = null;

                           // Retrieve the generic Type
                           Type                                vType = pd.PropertyType;
                           if (vType.IsEnum) {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionEnumOperators);
                             // For an enum property the default value comes from a
                             // DefaultValueAttribute on the enum type, if it has one.
                             AttributeCollection              enumAttributes = TypeDescriptor.GetAttributes(vType);
                             DefaultValueAttribute            enumDva = null;
                             foreach(Attribute a in enumAttributes) {
                               if ((enumDva = a as DefaultValueAttribute) != null) break;
                             }
                             if (enumDva != null) {
                               value = enumDva.Value;
                             } else {
                               // Without that attribute, the converter of the operators type is
                               // asked to convert 0 to Int32; if it cannot, value stays null.
                               TypeConverter                    vTypeConverter = TypeDescriptor.GetConverter(vConditionOperatorsType);
                               if (vTypeConverter != null && vTypeConverter.CanConvertTo(typeof(Int32))) {
                                 value = vTypeConverter.ConvertTo(0, typeof(Int32));
                               }
                             }
                           } else if (vType == typeof(bool)) {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionBooleanOperators);
                             // Defaults by type: true for bool, the current time for DateTime, an
                             // empty string for text.
                             value = true;
                           } else if (vType == typeof(DateTime)) {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionDateOperators);
                             value = DateTime.Now;
                           } else if (vType == typeof(string)) {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionStringOperators);
                             value = String.Empty;
                           } else {
                             vConditionOperatorsType = typeof(OracleCategoryFilterConditionNumeralOperators);
                             // Every other type is treated as numeric and starts at decimal zero.
                             value = (decimal)0;
                           }

                           // Initialize the value state
                           m_vValueEditor.Value = value;

                           // A DefaultValueAttribute on the operator enum picks the initial
                           // operator.
                           AttributeCollection          attributes = TypeDescriptor.GetAttributes(vConditionOperatorsType);
                           DefaultValueAttribute        dva = null;
                           foreach(Attribute a in attributes) {
                             if ((dva = a as DefaultValueAttribute) != null) break;
                           }
                           if (dva != null) {
                             m_vConditionEditor.Value = dva.Value;
                           } else {
                             // Otherwise the first entry of Enum.GetValues is used, which is the
                             // member with the lowest value.
                             m_vConditionEditor.Value = Enum.GetValues(vConditionOperatorsType).GetValue(0);
                           }
                         }

      #endregion

      #region State

/// <summary>
/// Owns the BindingSource and the tooltip, so disposing it in Dispose releases both.
/// </summary>
private System.ComponentModel.IContainer      components = null;
private System.Windows.Forms.CheckBox         m_vDisableFilterCheckBox;
private System.Windows.Forms.RadioButton      m_vAnyConditionRB;
private System.Windows.Forms.RadioButton      m_vAllConditionsRB;
private System.Windows.Forms.Button           m_vOk;
private System.Windows.Forms.Button           m_vCancel;
private System.Windows.Forms.GroupBox         m_vConditionsListGroup;
private System.Windows.Forms.DataGridView     m_vConditionsGridView;
private System.Windows.Forms.Button           m_vAddCondition;
private System.Windows.Forms.Button           m_vRemoveCondition;
private System.Windows.Forms.Button           m_vUpdateCondition;
private System.Windows.Forms.Label            m_vConditionValueLabel;
private System.Windows.Forms.Label            m_vConditionConditionLabel;
private System.Windows.Forms.Label            m_vConditionPropertyLabel;
private System.Windows.Forms.ToolTip          m_vToolTip;
/// <summary>
/// Designed against the condition type for its column schema; the constructor replaces the
/// DataSource with the filter's live collection.
/// </summary>
private System.Windows.Forms.BindingSource    m_vOracleCategoryFilterConditionBindingSource;
private System.Windows.Forms.DataGridViewTextBoxColumn propertyGridDisplayStringDataGridViewTextBoxColumn;
private System.Windows.Forms.DataGridViewTextBoxColumn conditionGridDisplayStringDataGridViewTextBoxColumn;
private System.Windows.Forms.DataGridViewTextBoxColumn valueGridDisplayStringDataGridViewTextBoxColumn;
      #endregion

/// <summary>
/// Disposes the designer-owned components only when called from Dispose rather than from a
/// finalizer.
/// </summary>
protected override        void                       Dispose(bool disposing)
                          {
                            if (disposing && components != null) 
                              components.Dispose();
                            base.Dispose(disposing);
                          }
    
/// <summary>
/// The grid is read-only with programmatic edit mode and single full-row selection, so conditions
/// change only through the buttons. The grid's CausesValidation is off, so clicking a row does not
/// trigger editor validation.
/// </summary>
private        void                   InitializeComponent()
               {
                 this.components = new System.ComponentModel.Container();
                 System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
                 this.m_vDisableFilterCheckBox = new System.Windows.Forms.CheckBox();
                 this.m_vAnyConditionRB = new System.Windows.Forms.RadioButton();
                 this.m_vAllConditionsRB = new System.Windows.Forms.RadioButton();
                 this.m_vOk = new System.Windows.Forms.Button();
                 this.m_vCancel = new System.Windows.Forms.Button();
                 this.m_vConditionsListGroup = new System.Windows.Forms.GroupBox();
                 this.m_vConditionValueLabel = new System.Windows.Forms.Label();
                 this.m_vConditionConditionLabel = new System.Windows.Forms.Label();
                 this.m_vConditionPropertyLabel = new System.Windows.Forms.Label();
                 this.m_vRemoveCondition = new System.Windows.Forms.Button();
                 this.m_vUpdateCondition = new System.Windows.Forms.Button();
                 this.m_vAddCondition = new System.Windows.Forms.Button();
                 this.m_vConditionsGridView = new System.Windows.Forms.DataGridView();
                 this.propertyGridDisplayStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
                 this.conditionGridDisplayStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
                 this.valueGridDisplayStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
                 this.m_vOracleCategoryFilterConditionBindingSource = new System.Windows.Forms.BindingSource(this.components);
                 this.m_vValueEditor = new Oracle.VsDevTools.DDEX.OracleValueEditor();
                 this.m_vConditionEditor = new Oracle.VsDevTools.DDEX.OracleValueEditor();
                 this.m_vPropertyEditor = new System.Windows.Forms.ComboBox();
                 this.m_vToolTip = new System.Windows.Forms.ToolTip(this.components);
                 this.m_vConditionsListGroup.SuspendLayout();
                 ((System.ComponentModel.ISupportInitialize)(this.m_vConditionsGridView)).BeginInit();
                 ((System.ComponentModel.ISupportInitialize)(this.m_vOracleCategoryFilterConditionBindingSource)).BeginInit();
                 this.SuspendLayout();
                 // 
                 // m_vDisableFilterCheckBox
                 // 
                 this.m_vDisableFilterCheckBox.AutoSize = true;
                 this.m_vDisableFilterCheckBox.Location = new System.Drawing.Point(18, 12);
                 this.m_vDisableFilterCheckBox.Name = "m_vDisableFilterCheckBox";
                 this.m_vDisableFilterCheckBox.Size = new System.Drawing.Size(87, 17);
                 this.m_vDisableFilterCheckBox.TabIndex = 0;
                 this.m_vDisableFilterCheckBox.Text = "&Disable Filter";
                 this.m_vDisableFilterCheckBox.UseVisualStyleBackColor = true;
                 // 
                 // m_vAnyConditionRB
                 // 
                 this.m_vAnyConditionRB.AutoSize = true;
                 this.m_vAnyConditionRB.Location = new System.Drawing.Point(207, 36);
                 this.m_vAnyConditionRB.Name = "m_vAnyConditionRB";
                 this.m_vAnyConditionRB.Size = new System.Drawing.Size(75, 17);
                 this.m_vAnyConditionRB.TabIndex = 2;
                 this.m_vAnyConditionRB.TabStop = true;
                 this.m_vAnyConditionRB.Text = "Match a&ny";
                 this.m_vAnyConditionRB.UseVisualStyleBackColor = true;
                 // 
                 // m_vAllConditionsRB
                 // 
                 this.m_vAllConditionsRB.AutoSize = true;
                 this.m_vAllConditionsRB.Checked = true;
                 this.m_vAllConditionsRB.Location = new System.Drawing.Point(18, 35);
                 this.m_vAllConditionsRB.Name = "m_vAllConditionsRB";
                 this.m_vAllConditionsRB.Size = new System.Drawing.Size(67, 17);
                 this.m_vAllConditionsRB.TabIndex = 1;
                 this.m_vAllConditionsRB.TabStop = true;
                 this.m_vAllConditionsRB.Text = "Match a&ll";
                 this.m_vAllConditionsRB.UseVisualStyleBackColor = true;
                 // 
                 // m_vOk
                 // 
                 this.m_vOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                 this.m_vOk.DialogResult = System.Windows.Forms.DialogResult.OK;
                 this.m_vOk.Location = new System.Drawing.Point(346, 384);
                 this.m_vOk.Name = "m_vOk";
                 this.m_vOk.Size = new System.Drawing.Size(75, 23);
                 this.m_vOk.TabIndex = 4;
                 this.m_vOk.Text = "&Ok";
                 this.m_vOk.UseVisualStyleBackColor = true;
                 this.m_vOk.Click += new System.EventHandler(this.ProcessOkClick);
                 // 
                 // m_vCancel
                 // 
                 this.m_vCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                 this.m_vCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                 this.m_vCancel.Location = new System.Drawing.Point(443, 384);
                 this.m_vCancel.Name = "m_vCancel";
                 this.m_vCancel.Size = new System.Drawing.Size(75, 23);
                 this.m_vCancel.TabIndex = 5;
                 this.m_vCancel.Text = "&Cancel";
                 this.m_vCancel.UseVisualStyleBackColor = true;
                 this.m_vCancel.Click += new System.EventHandler(this.ProcessCancelClick);
                 // 
                 // m_vConditionsListGroup
                 // 
                 this.m_vConditionsListGroup.Controls.Add(this.m_vConditionValueLabel);
                 this.m_vConditionsListGroup.Controls.Add(this.m_vConditionConditionLabel);
                 this.m_vConditionsListGroup.Controls.Add(this.m_vConditionPropertyLabel);
                 this.m_vConditionsListGroup.Controls.Add(this.m_vRemoveCondition);
                 this.m_vConditionsListGroup.Controls.Add(this.m_vUpdateCondition);
                 this.m_vConditionsListGroup.Controls.Add(this.m_vAddCondition);
                 this.m_vConditionsListGroup.Controls.Add(this.m_vConditionsGridView);
                 this.m_vConditionsListGroup.Controls.Add(this.m_vValueEditor);
                 this.m_vConditionsListGroup.Controls.Add(this.m_vConditionEditor);
                 this.m_vConditionsListGroup.Controls.Add(this.m_vPropertyEditor);
                 this.m_vConditionsListGroup.Location = new System.Drawing.Point(8, 59);
                 this.m_vConditionsListGroup.Name = "m_vConditionsListGroup";
                 this.m_vConditionsListGroup.Size = new System.Drawing.Size(519, 308);
                 this.m_vConditionsListGroup.TabIndex = 3;
                 this.m_vConditionsListGroup.TabStop = false;
                 this.m_vConditionsListGroup.Text = "Select the filter criteria";
                 // 
                 // m_vConditionValueLabel
                 // 
                 this.m_vConditionValueLabel.AutoSize = true;
                 this.m_vConditionValueLabel.Location = new System.Drawing.Point(333, 25);
                 this.m_vConditionValueLabel.Name = "m_vConditionValueLabel";
                 this.m_vConditionValueLabel.Size = new System.Drawing.Size(37, 13);
                 this.m_vConditionValueLabel.TabIndex = 4;
                 this.m_vConditionValueLabel.Text = "&Value:";
                 // 
                 // m_vConditionConditionLabel
                 // 
                 this.m_vConditionConditionLabel.AutoSize = true;
                 this.m_vConditionConditionLabel.Location = new System.Drawing.Point(170, 25);
                 this.m_vConditionConditionLabel.Name = "m_vConditionConditionLabel";
                 this.m_vConditionConditionLabel.Size = new System.Drawing.Size(56, 13);
                 this.m_vConditionConditionLabel.TabIndex = 2;
                 this.m_vConditionConditionLabel.Text = "Cond&ition:";
                 // 
                 // m_vConditionPropertyLabel
                 // 
                 this.m_vConditionPropertyLabel.AutoSize = true;
                 this.m_vConditionPropertyLabel.Location = new System.Drawing.Point(4, 25);
                 this.m_vConditionPropertyLabel.Name = "m_vConditionPropertyLabel";
                 this.m_vConditionPropertyLabel.Size = new System.Drawing.Size(53, 13);
                 this.m_vConditionPropertyLabel.TabIndex = 0;
                 this.m_vConditionPropertyLabel.Text = "&Property:";
                 // 
                 // m_vRemoveCondition
                 // 
                 this.m_vRemoveCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                 this.m_vRemoveCondition.Location = new System.Drawing.Point(435, 279);
                 this.m_vRemoveCondition.Name = "m_vRemoveCondition";
                 this.m_vRemoveCondition.Size = new System.Drawing.Size(75, 23);
                 this.m_vRemoveCondition.TabIndex = 9;
                 this.m_vRemoveCondition.Text = "&Remove";
                 this.m_vRemoveCondition.UseVisualStyleBackColor = true;
                 this.m_vRemoveCondition.Click += new System.EventHandler(this.ProcessRemoveCondition);
                 // 
                 // m_vUpdateCondition
                 // 
                 this.m_vUpdateCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                 this.m_vUpdateCondition.Location = new System.Drawing.Point(338, 279);
                 this.m_vUpdateCondition.Name = "m_vUpdateCondition";
                 this.m_vUpdateCondition.Size = new System.Drawing.Size(75, 23);
                 this.m_vUpdateCondition.TabIndex = 8;
                 this.m_vUpdateCondition.Text = "&Update";
                 this.m_vUpdateCondition.UseVisualStyleBackColor = true;
                 this.m_vUpdateCondition.Click += new System.EventHandler(this.ProcessUpdateCondition);
                 // 
                 // m_vAddCondition
                 // 
                 this.m_vAddCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
                 this.m_vAddCondition.Location = new System.Drawing.Point(237, 279);
                 this.m_vAddCondition.Name = "m_vAddCondition";
                 this.m_vAddCondition.Size = new System.Drawing.Size(75, 23);
                 this.m_vAddCondition.TabIndex = 7;
                 this.m_vAddCondition.Text = "&Add";
                 this.m_vAddCondition.UseVisualStyleBackColor = true;
                 this.m_vAddCondition.Click += new System.EventHandler(this.ProcessAddCondition);
                 // 
                 // m_vConditionsGridView
                 // 
                 this.m_vConditionsGridView.AllowUserToAddRows = false;
                 this.m_vConditionsGridView.AllowUserToDeleteRows = false;
                 this.m_vConditionsGridView.AllowUserToResizeRows = false;
                 this.m_vConditionsGridView.AutoGenerateColumns = false;
                 this.m_vConditionsGridView.BackgroundColor = System.Drawing.SystemColors.Window;
                 this.m_vConditionsGridView.CausesValidation = false;
                 this.m_vConditionsGridView.ColumnHeadersHeight = 25;
                 this.m_vConditionsGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                 this.m_vConditionsGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.propertyGridDisplayStringDataGridViewTextBoxColumn,
            this.conditionGridDisplayStringDataGridViewTextBoxColumn,
            this.valueGridDisplayStringDataGridViewTextBoxColumn});
                 this.m_vConditionsGridView.DataSource = this.m_vOracleCategoryFilterConditionBindingSource;
                 this.m_vConditionsGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
                 this.m_vConditionsGridView.EnableHeadersVisualStyles = false;
                 this.m_vConditionsGridView.Location = new System.Drawing.Point(8, 71);
                 this.m_vConditionsGridView.MultiSelect = false;
                 this.m_vConditionsGridView.Name = "m_vConditionsGridView";
                 this.m_vConditionsGridView.ReadOnly = true;
                 dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
                 dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
                 dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F);
                 dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
                 dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
                 dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
                 dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
                 this.m_vConditionsGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
                 this.m_vConditionsGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
                 this.m_vConditionsGridView.RowTemplate.ReadOnly = true;
                 this.m_vConditionsGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
                 this.m_vConditionsGridView.Size = new System.Drawing.Size(502, 192);
                 this.m_vConditionsGridView.TabIndex = 6;
                 this.m_vToolTip.SetToolTip(this.m_vConditionsGridView, "Filter criteria list");
                 this.m_vConditionsGridView.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.ProcessSelectCondition);
                 this.m_vConditionsGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.ProcessSelectCondition);
                 // 
                 // propertyGridDisplayStringDataGridViewTextBoxColumn
                 // 
                 this.propertyGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "PropertyGridDisplayString";
                 this.propertyGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "PropertyGridDisplayString";
                 this.propertyGridDisplayStringDataGridViewTextBoxColumn.Name = "propertyGridDisplayStringDataGridViewTextBoxColumn";
                 this.propertyGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
                 this.propertyGridDisplayStringDataGridViewTextBoxColumn.Width = 180;
                 // 
                 // conditionGridDisplayStringDataGridViewTextBoxColumn
                 // 
                 this.conditionGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "ConditionGridDisplayString";
                 this.conditionGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "ConditionGridDisplayString";
                 this.conditionGridDisplayStringDataGridViewTextBoxColumn.Name = "conditionGridDisplayStringDataGridViewTextBoxColumn";
                 this.conditionGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
                 this.conditionGridDisplayStringDataGridViewTextBoxColumn.Width = 150;
                 // 
                 // valueGridDisplayStringDataGridViewTextBoxColumn
                 // 
                 this.valueGridDisplayStringDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
                 this.valueGridDisplayStringDataGridViewTextBoxColumn.DataPropertyName = "ValueGridDisplayString";
                 this.valueGridDisplayStringDataGridViewTextBoxColumn.HeaderText = "ValueGridDisplayString";
                 this.valueGridDisplayStringDataGridViewTextBoxColumn.Name = "valueGridDisplayStringDataGridViewTextBoxColumn";
                 this.valueGridDisplayStringDataGridViewTextBoxColumn.ReadOnly = true;
                 // 
                 // m_vOracleCategoryFilterConditionBindingSource
                 // 
                 this.m_vOracleCategoryFilterConditionBindingSource.DataSource = typeof(Oracle.VsDevTools.DDEX.OracleCategoryFilterCondition);
                 // 
                 // m_vValueEditor
                 // 
                 this.m_vValueEditor.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
                 this.m_vValueEditor.BackColor = System.Drawing.SystemColors.Window;
                 this.m_vValueEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                 this.m_vValueEditor.ForeColor = System.Drawing.SystemColors.ControlText;
                 this.m_vValueEditor.Location = new System.Drawing.Point(336, 44);
                 this.m_vValueEditor.Name = "m_vValueEditor";
                 this.m_vValueEditor.Size = new System.Drawing.Size(174, 21);
                 this.m_vValueEditor.TabIndex = 5;
                 // 
                 // m_vConditionEditor
                 // 
                 this.m_vConditionEditor.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
                 this.m_vConditionEditor.BackColor = System.Drawing.SystemColors.Window;
                 this.m_vConditionEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                 this.m_vConditionEditor.ForeColor = System.Drawing.SystemColors.ControlText;
                 this.m_vConditionEditor.Location = new System.Drawing.Point(173, 44);
                 this.m_vConditionEditor.Name = "m_vConditionEditor";
                 this.m_vConditionEditor.Size = new System.Drawing.Size(155, 21);
                 this.m_vConditionEditor.TabIndex = 3;
                 // 
                 // m_vPropertyEditor
                 // 
                 this.m_vPropertyEditor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                 this.m_vPropertyEditor.DropDownWidth = 152;
                 this.m_vPropertyEditor.FormattingEnabled = true;
                 this.m_vPropertyEditor.Location = new System.Drawing.Point(7, 44);
                 this.m_vPropertyEditor.Name = "m_vPropertyEditor";
                 this.m_vPropertyEditor.Size = new System.Drawing.Size(160, 21);
                 this.m_vPropertyEditor.TabIndex = 1;
                 this.m_vPropertyEditor.SelectionChangeCommitted += new System.EventHandler(this.ProcessSelectionChangeCommitted);
                 // 
                 // OracleCategoryFiltersGridDialog
                 // 
                 this.AcceptButton = this.m_vOk;
                 this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                 this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                 this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
                 this.CancelButton = this.m_vCancel;
                 this.ClientSize = new System.Drawing.Size(535, 419);
                 this.Controls.Add(this.m_vDisableFilterCheckBox);
                 this.Controls.Add(this.m_vAnyConditionRB);
                 this.Controls.Add(this.m_vAllConditionsRB);
                 this.Controls.Add(this.m_vOk);
                 this.Controls.Add(this.m_vCancel);
                 this.Controls.Add(this.m_vConditionsListGroup);
                 this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                 this.HelpButton = true;
                 this.Name = "OracleCategoryFiltersGridDialog";
                 this.ShowInTaskbar = false;
                 this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                 this.Text = "Collection Filters";
                 this.m_vConditionsListGroup.ResumeLayout(false);
                 this.m_vConditionsListGroup.PerformLayout();
                 ((System.ComponentModel.ISupportInitialize)(this.m_vConditionsGridView)).EndInit();
                 ((System.ComponentModel.ISupportInitialize)(this.m_vOracleCategoryFilterConditionBindingSource)).EndInit();
                 this.ResumeLayout(false);
                 this.PerformLayout();

               }
  }
}
