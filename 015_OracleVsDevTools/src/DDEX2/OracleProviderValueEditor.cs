/*
 * Hosts one child editor at a time, chosen from a text box, drop-down list, date-time picker or
 * set picker according to the runtime type of the edited value. Assigning Value stores the object
 * and, when its type changes, sets ValueType, which picks a display mode from the type's
 * TypeConverter and raises ValueTypeChanged. The control handles that event itself by swapping in
 * the matching child and, for lists, filling it from the converter's standard values; ValueChanged
 * then copies the value into that child. On Validating the child's content is converted back into
 * the value field, and conversion errors are shown in a message box and cancel validation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Globalization;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// User Control that will be used to represent an object in a:
  /// string
  /// date
  /// combo box
  /// </summary>
  internal class OracleProviderValueEditor : UserControl
  {
    /// <summary>
    /// Both events are raised with null EventArgs; the constructor subscribes the control's own
    /// handlers first, so they run before any handler a caller adds later.
    /// </summary>
    public event EventHandler ValueTypeChanged;
    public event EventHandler ValueChanged;

    #region DisplayType enum
    public enum DisplayType : int
    {
      Text,
      List,
      Date,
      TextArray
    };

    #endregion

    public const int c_vMaxListDisplayItems = 7; // Number of items in the list before it displays the scrollbar

    #region internal data

    /// <summary>
    /// Written by the Value setter and also directly by OnValidatingInput, which bypasses the
    /// setter, so edits made in a child raise no events.
    /// </summary>
    protected object  m_vValue;
    protected Type    m_vValueType;
    /// <summary>
    /// Obtained from TypeDescriptor for m_vValueType; it supplies the drop-down entries, turns
    /// values into display strings and parses edited text back.
    /// </summary>
    private TypeConverter
              m_vValueTypeConverter;

    /// <summary>
    /// Set only by the ValueType setter; every switch in the class uses it to pick which of the
    /// four children is active.
    /// </summary>
    protected DisplayType
              m_vActiveDisplayType;
    protected ComboBox m_vListDisplayControl = new ComboBox();

    protected TextBox m_vTextDisplayControl = new TextBox();
    protected DateTimePicker
              m_vDateDisplayControl  = new DateTimePicker();
    protected OracleProviderSetPicker
              m_vSetDisplayControl   = new OracleProviderSetPicker();

    #endregion

    #region APIs

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public object Value
    {
      get
      {
        return m_vValue;
      }
      set
      {
        // Object != compares references, so assigning a second boxed 5 over a boxed 5 still counts
        // as a change and raises ValueChanged.
        if (m_vValue != value)
        {
          if (value == null)
            throw new ArgumentNullException("value", "Passed Value is null");
          object    vOldValue = m_vValue;
          // The field is updated before ValueType changes so that OnValueTypeChanged, running
          // inside that setter, already sees the new value when it picks the list selection.
          m_vValue = value;
          if (vOldValue != null)
          {
            Type vNewValueType = value.GetType();
            if (value.GetType() != m_vValueType)
            {
              // Changing the type first rebuilds the active child, so the ValueChanged handler
              // below writes into a control that matches the new type.
              ValueType = vNewValueType;
            }
          }
          else
          {
            ValueType = value.GetType();
          }

          if (ValueChanged != null)
            ValueChanged(this, null);
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public Type ValueType
    {
      get
      {
        return m_vValueType;
      }
      set
      {
        // Assigning null while no type is set makes this check false, so nothing happens and no
        // exception is thrown; the null check only fires when replacing an existing type.
        if (m_vValueType != value)
        {
          if (value == null)
            throw new ArgumentNullException("value", "Passed ValueType is null");
          m_vValueType = value;
          m_vValueTypeConverter = TypeDescriptor.GetConverter(m_vValueType);

          // Order matters: DateTime is checked first, then any type whose converter offers
          // standard values (enums and bool, for example) becomes a list, then string[] uses the
          // set picker, and everything else is edited as text.
          if (m_vValueType  == typeof(System.DateTime))
          {
            m_vActiveDisplayType = DisplayType.Date;
          }
          else if (m_vValueTypeConverter.GetStandardValuesSupported() == true)
          {
            m_vActiveDisplayType = DisplayType.List;
          }
          else if (m_vValueType == typeof(string[]))
          {
            m_vActiveDisplayType = DisplayType.TextArray;
          }
          else
          {
            m_vActiveDisplayType = DisplayType.Text;
          }

          if (ValueTypeChanged != null)
            ValueTypeChanged(this, null);
         }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public TypeConverter ValueTypeConverter
    {
      get
      {
        return m_vValueTypeConverter;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public OracleProviderSetPicker SetPickerEditor
    {
      get
      { return m_vSetDisplayControl;  }
    }

        #endregion APIs

    /// <summary>
    /// default constructor
    /// </summary>
    public OracleProviderValueEditor()
      : this (string.Empty)
    {
    }

    /// <summary>
    /// The type is what's marshaled into this class.
    /// </summary>
    /// <param name="valueType"></param>
    public OracleProviderValueEditor(Type valueType) : base()
    {
      // set options
      BorderStyle = BorderStyle.None;

      // turn off auto validate
      AutoValidate = AutoValidate.Disable; 
      // Input from the active child is written back through the Validating handler attached on the
      // next line.
      CausesValidation = true;
      Validating += new CancelEventHandler(OnValidatingInput);

      SuspendLayout();

      m_vTextDisplayControl.AcceptsReturn = false;
      m_vTextDisplayControl.AcceptsTab = false;
      m_vTextDisplayControl.AutoSize = false;
      m_vTextDisplayControl.BorderStyle = BorderStyle.Fixed3D;
      m_vTextDisplayControl.CausesValidation = true;
      m_vTextDisplayControl.Location = new Point(0, 0);
      m_vTextDisplayControl.TabStop = true;
      m_vTextDisplayControl.Dock = DockStyle.Fill;

      m_vListDisplayControl.DropDownStyle = ComboBoxStyle.DropDownList;
      // This is only the starting width; OnValueTypeChanged recomputes it from the widest entry
      // when it fills the list.
      m_vListDisplayControl.DropDownWidth = 152;
      m_vListDisplayControl.FormattingEnabled = true;
      m_vListDisplayControl.Location = new Point(0, 0);
      m_vListDisplayControl.TabStop = true;
      m_vListDisplayControl.ItemHeight = 13;
      m_vListDisplayControl.Dock = DockStyle.Fill;

      m_vDateDisplayControl.TabStop = true;
      m_vDateDisplayControl.Location = new Point(0, 0);
      m_vDateDisplayControl.Format = DateTimePickerFormat.Custom;
      // A fixed pattern, so dates show as month/day/year with a 12-hour clock whatever the current
      // culture's format.
      m_vDateDisplayControl.CustomFormat = "MM'/'dd'/'yyyy hh':'mm':'ss tt";
      m_vDateDisplayControl.Dock = DockStyle.Fill;

      m_vSetDisplayControl.TabStop = true;
      m_vSetDisplayControl.Location = new Point(0, 0);
      m_vSetDisplayControl.Dock = DockStyle.Fill;

      // These must be attached before ValueType is assigned below, because that assignment raises
      // ValueTypeChanged, and handling it is what adds the first child.
      ValueTypeChanged += new EventHandler(OnValueTypeChanged);
      ValueChanged     += new EventHandler(OnValueChanged);

      ValueType        = valueType;

      ResumeLayout(false);
      PerformLayout();
    }

    /// <summary>
    /// The type is what's marshaled into this class.
    /// The value and value types are validated to be the same.
    /// </summary>
    /// <param name="value"></param>
    public OracleProviderValueEditor(object value) : this(value.GetType())
    {
      // The chained constructor has already set the type, so this only stores the value and raises
      // ValueChanged to show it. The parameterless constructor passes string.Empty, which binds to
      // this object overload, so a default editor starts in Text mode for string.
      Value = value;
    }

    /// <summary>
    /// Keep the value and value type synchronized with the given display type
    /// </summary>
    /// <param name="source"></param>
    /// <param name="args"></param>
    protected virtual void OnValueChanged(object source, EventArgs args)
    {
      try
      {
        // Failures here, such as a cast that does not match the active mode, are shown in a
        // message box instead of reaching the caller of Value.
        switch (m_vActiveDisplayType)
        {
          case DisplayType.Text:
            m_vTextDisplayControl.Text = m_vValue.ToString();
            break;
          case DisplayType.List:
            if (m_vValueTypeConverter.CanConvertTo(null, typeof(string)) == true)
            { 
              int    vIndex = -1;
              // Matching uses the converter's string form; if that string is not among the
              // entries, the previous selection stays.
              if ((vIndex = m_vListDisplayControl.Items.IndexOf(
                                m_vValueTypeConverter.ConvertToString(null, m_vValue))) >= 0)
              {
                m_vListDisplayControl.SelectedIndex = vIndex;
              }
            }
            break;
          case DisplayType.Date:
            m_vDateDisplayControl.Value = (DateTime)m_vValue;
            break;
          case DisplayType.TextArray:
            m_vSetDisplayControl.SelectedValues = (string[])m_vValue;
            break;
          default:
            break;
        }
      }
      catch (Exception vEx)
      {
        OracleProviderUtilities.VSGPkg.ShowMessageBox(
                                                OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName),
                                                                       vEx.Message, 0,
                                                          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                       OracleVSGMsgBoxIcon.NoIcon);
      }
    }

    /// <summary>
    /// Keep the display type correct for the value type that's being edited
    /// </summary>
    /// <param name="source"></param>
    /// <param name="args"></param>
    protected virtual void OnValueTypeChanged(object source, EventArgs args)
    {
      try
      {
        SuspendLayout();
        // The child is swapped before the switch, so Text, Date and TextArray need nothing more
        // here; only List must be filled.
        InitializeControls();

        switch (m_vActiveDisplayType)
        {
          case DisplayType.List:
            if (m_vValueTypeConverter.CanConvertTo(null, typeof(string)) == true)
            {
              m_vListDisplayControl.BeginUpdate();

              TypeConverter.StandardValuesCollection values = m_vValueTypeConverter.GetStandardValues(null);
              int    vCount = values.Count;
              string[] vListValues = new string[vCount];
              int    vDropDownWidth = 0;
              int    vMeasuredWidth = 0;
              Font   vFont = m_vListDisplayControl.Font;
              // Each standard value is converted to its display string once, and the widest one,
              // measured in the current font, sets the drop-down width.
              for (int vIndex = 0; vIndex < vCount; vIndex++)
              {
                vListValues[vIndex] = m_vValueTypeConverter.ConvertToString(null, values[vIndex]);
                vMeasuredWidth = TextRenderer.MeasureText(vListValues[vIndex], vFont).Width;
                
                if (vDropDownWidth < vMeasuredWidth)
                {
                  vDropDownWidth = vMeasuredWidth;
                }
              }

              // With ItemHeight 13, ten entries exceed the limit of 7, giving a height of 13*7+4 =
              // 95 pixels plus scroll-bar width; three entries give 13*3+4 = 43 pixels and no
              // scroll-bar allowance.
              if (vCount > c_vMaxListDisplayItems)
              {
                m_vListDisplayControl.DropDownWidth = vDropDownWidth + System.Windows.Forms.SystemInformation.VerticalScrollBarWidth + 4;
                m_vListDisplayControl.DropDownHeight = m_vListDisplayControl.ItemHeight * c_vMaxListDisplayItems + 4;

              }
              else
              {
                m_vListDisplayControl.DropDownWidth = vDropDownWidth + 4;
                m_vListDisplayControl.DropDownHeight = m_vListDisplayControl.ItemHeight * vCount + 4;
              }

              // The selection is cleared before the items, and the entry matching m_vValue is
              // reselected after the new items are added, so no index refers to the old list.
              m_vListDisplayControl.SelectedIndex = -1;
              m_vListDisplayControl.Items.Clear();
              m_vListDisplayControl.Items.AddRange(vListValues);
              int    vIndex1 = -1;
              if ((vIndex1 = m_vListDisplayControl.Items.IndexOf(
                                m_vValueTypeConverter.ConvertToString(null, m_vValue))) >= 0)
              {
                m_vListDisplayControl.SelectedIndex = vIndex1;
              }
              m_vListDisplayControl.EndUpdate();
              
            }
            else
            {
              throw new InvalidOperationException(
                                                  string.Format(
                                                        OracleSVCRes.GetString(
                                                          OracleRESStr.TypeConversionDoesntExist),
                                                          m_vValueType.ToString(),
                                                          typeof(string).ToString()));
            }

            break;
          case DisplayType.Text:
            break;
          case DisplayType.Date:
            break;
          default:
            break;
        }
      }
      catch (Exception vEx)
      {
        // Errors, including a converter that cannot produce strings, go to a message box; the
        // finally block still resumes the layout suspended above.
        OracleProviderUtilities.VSGPkg.ShowMessageBox(
                                                OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName),
                                                                       vEx.Message, 0,
                                                          OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                                       OracleVSGMsgBoxIcon.NoIcon);
      }
      finally
      {
        ResumeLayout();
      }
    }

    /// <summary>
    /// The controls collection is emptied and only the child for the active mode is added; removed
    /// children stay in their fields and are reused when the mode switches back.
    /// </summary>
    protected virtual void InitializeControls()
    {
      Control   vControl = null;

      switch (m_vActiveDisplayType)
      {
        case DisplayType.Text:
          vControl = m_vTextDisplayControl;
          break;
        case DisplayType.Date:
          vControl = m_vDateDisplayControl;
          break;
        case DisplayType.List:
          vControl = m_vListDisplayControl;
          break;
        case DisplayType.TextArray:
          vControl = m_vSetDisplayControl;
          break;
        default:
          vControl = m_vTextDisplayControl;
          break;
      }

      Controls.Clear();
      Controls.Add(vControl);
    }

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      base.SetBoundsCore(x, y, width, height, specified);
    }

    /// <summary>
    /// Converts the active child's content back into m_vValue; on success validation proceeds, and
    /// on any exception a message box is shown and e.Cancel is set so focus stays here.
    /// </summary>
    public void OnValidatingInput(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        switch (m_vActiveDisplayType)
        {
          case DisplayType.Text:
            {
              string   vStringValue = m_vTextDisplayControl.Text;
              object   vValue = null;
              if (m_vValueTypeConverter != null &&
                  m_vValueTypeConverter.CanConvertFrom(typeof(string)) == true)
              {
                  // Parsing uses the current culture: with an Int32 value type, "12" stores a
                  // boxed 12, while "abc" throws, which the catch turns into a message and a
                  // cancelled validation.
                  vValue = m_vValueTypeConverter.ConvertFromString(null, 
                                          System.Globalization.CultureInfo.CurrentCulture, vStringValue);
                  // A null result leaves both m_vValue and e.Cancel unchanged.
                  if (vValue != null)
                  {
                    m_vValue = vValue;
                    e.Cancel = false;
                  }
              }
              else
              {
                throw new InvalidOperationException(
                                              string.Format(
                                                    OracleSVCRes.GetString(
                                                      OracleRESStr.TypeConversionDoesntExist),
                                                      m_vValueType.ToString(), typeof(string).ToString()));
              }
            }
            break;
          case DisplayType.Date:
            m_vValue = m_vDateDisplayControl.Value;
            e.Cancel = false;
            break;
          case DisplayType.List:
            if (m_vValueTypeConverter.CanConvertFrom(typeof(string)) == true)
            {
                // The selected entry is the converter's string for a standard value, so converting
                // it back yields a value of the edited type.
                m_vValue = m_vValueTypeConverter.ConvertFrom(m_vListDisplayControl.SelectedItem);
                e.Cancel = false;
            }
            else
            {
              throw new InvalidCastException(
                                              string.Format(
                                                    OracleSVCRes.GetString(
                                                      OracleRESStr.TypeConversionDoesntExist),
                                                      m_vValueType.ToString(), typeof(string).ToString()));
            }
            break;
          case DisplayType.TextArray:
            m_vValue = m_vSetDisplayControl.SelectedValues;
            e.Cancel = false;
            break;
          default:
            break;
        }
      }
      catch(Exception vEx)
      {
        OracleProviderUtilities.VSGPkg.ShowMessageBox(
                                                OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName),
                                               vEx.Message,
                                               0,
                                               OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok,
                                               OracleVSGMsgBoxIcon.NoIcon);
        e.Cancel = true;
      }
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);

      // Focus given to this control is passed on to the active child, so keyboard input lands in
      // the editing control.
      switch (m_vActiveDisplayType)
      {
        case DisplayType.Text:
          m_vTextDisplayControl.Focus();
          break;
        case DisplayType.List:
          m_vListDisplayControl.Focus();
          break;
        case DisplayType.Date:
          m_vDateDisplayControl.Focus();
          break;
        case DisplayType.TextArray:
          m_vSetDisplayControl.Focus();
          break;
        default:
          break;
      }
    }

    public override bool Focused
    {
      get
      {
        // Reports the active child's focus, since this control hands its focus straight to that
        // child.
        switch (m_vActiveDisplayType)
        {
          case DisplayType.Text:
            return m_vTextDisplayControl.Focused;
          case DisplayType.List:
            return m_vListDisplayControl.Focused;
          case DisplayType.Date:
            return m_vDateDisplayControl.Focused;
          case DisplayType.TextArray:
            return m_vSetDisplayControl.Focused;
          default:
            return false;
        }
      }
    }

    public override Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        // Every child, shown or not, gets the new font so a later change of display mode keeps the
        // same look; BackColor and ForeColor below follow the same rule.
        base.Font = value;
        m_vTextDisplayControl.Font        = value;
        m_vListDisplayControl.Font        = value;
        m_vDateDisplayControl.Font        = value;
        m_vSetDisplayControl.Font         = value;
      }
    }

    public override Color BackColor
    {
      get
      {
        return base.BackColor;
      }
      set
      {
        base.BackColor = value;
        m_vTextDisplayControl.BackColor = value;
        m_vListDisplayControl.BackColor = value;
        m_vDateDisplayControl.BackColor = value;
        m_vSetDisplayControl.BackColor  = value;
      }
    }

    public override Color ForeColor
    {
      get
      {
        return base.ForeColor;
      }
      set
      {
        base.ForeColor = value;
        m_vTextDisplayControl.ForeColor = value;
        m_vListDisplayControl.ForeColor = value;
        m_vDateDisplayControl.ForeColor = value;
        m_vSetDisplayControl.ForeColor  = value;
      }
    }
  }
}
