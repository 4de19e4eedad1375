/*
 * A WinForms user control that edits one value by hosting one of four child editors, a text box, a
 * drop-down list, a date picker or a set picker, picked from the value's runtime type. Assigning
 * Value stores the object, updates ValueType when the type differs, then raises ValueChanged.
 * ValueType picks a TypeConverter and a display mode, then raises ValueTypeChanged. The control
 * handles its own events: one swaps in the matching child and fills the list, the other pushes the
 * value into that child. On Validating, the child's contents are converted back into the stored
 * value, and failures show a message box and cancel validation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace Oracle.VsDevTools.DDEX
{
    /// <summary>
    /// Keeps m_vValue and the visible child in sync both ways: its own events push the value out,
    /// and the Validating handler pulls it back without going through the Value setter.
    /// </summary>
    internal class OracleValueEditor : UserControl
    {
        /// <summary>
        /// All four children are created up front and reused. InitializeControls keeps only the
        /// active one in Controls, while Font and colour setters style all four.
        /// </summary>
        protected ComboBox m_vListDisplayControl = new ComboBox();
        protected TextBox m_vTextDisplayControl = new TextBox();
        protected DateTimePicker m_vDateDisplayControl = new DateTimePicker();
        protected OracleSetPicker m_vSetDisplayControl = new OracleSetPicker();

        /// <summary>
        /// Row count above which the drop-down stops growing and leaves room for a scrollbar. For
        /// example, with 10 standard values and ItemHeight 13, the drop-down is 13*7+4 = 95 pixels
        /// high.
        /// </summary>
        public const int c_vMaxListDisplayItems = 7;

        /// <summary>
        /// Chosen by the ValueType setter, testing in this order: DateTime gives Date, a converter
        /// with standard values gives List, string[] gives TextArray, and anything else gives Text.
        /// </summary>
        public enum DisplayType
        {
            Text,
            List,
            Date,
            TextArray
        }

        /// <summary>
        /// Both events are raised with null EventArgs, and the constructor subscribes this
        /// control's own handlers to them.
        /// </summary>
        public event EventHandler ValueTypeChanged;
        public event EventHandler ValueChanged;


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get
            {
                return m_vValue;
            }
            set
            {
                // This is reference comparison on object, so a freshly boxed value equal in
                // content to the stored one still counts as a change and raises ValueChanged.
                if (this.m_vValue != value)
                {
                    // The null check runs only after the comparison, so assigning null while the
                    // stored value is already null is a silent no-op rather than an exception.
                    if (value == null)
                    {
                        throw new ArgumentNullException("Value");
                    }

                    // The new value is stored before ValueType changes, so OnValueTypeChanged can
                    // already select it in the freshly filled list.
                    object _vOldValue = this.m_vValue;
                    this.m_vValue = value;
                    // The first assignment always sets ValueType. Later ones set it only when the
                    // runtime type differs, and the ValueType setter itself ignores an unchanged
                    // type.
                    if (_vOldValue != null)
                    {
                        Type _vTypeofValue = value.GetType();
                        if (value.GetType() != this.m_vValueType)
                        {
                            this.ValueType = _vTypeofValue;
                        }
                    }
                    else
                    {
                        this.ValueType = value.GetType();
                    }

                    // Raised after any type change, so the matching child is already installed
                    // when the value is written into it.
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, null);
                    }
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type ValueType
        {
            get
            {
                return m_vValueType;
            }
            set
            {
                // Same-type assignments return early, so the converter is not re-fetched and the
                // list is not rebuilt. Null is rejected only when it differs from the current
                // type.
                if (m_vValueType != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("ValueType");
                    }

                    this.m_vValueType = value;
                    this.m_vValueTypeConverter = TypeDescriptor.GetConverter(this.m_vValueType);
                    // DateTime is tested before standard-value support, so it always gets the date
                    // picker. An enum or other type whose converter lists standard values gets the
                    // drop-down list.
                    if (this.m_vValueType == typeof(System.DateTime))
                    {
                        this.m_vActiveDisplayType = DisplayType.Date;
                    }
                    else if (this.m_vValueTypeConverter.GetStandardValuesSupported() == true)
                    {
                        this.m_vActiveDisplayType = OracleValueEditor.DisplayType.List;
                    }
                    else if (this.m_vValueType == typeof(System.String[]))
                    {
                        this.m_vActiveDisplayType = DisplayType.TextArray;
                    }
                    else
                    {
                        this.m_vActiveDisplayType = DisplayType.Text;
                    }

                    if (ValueTypeChanged != null)
                    {
                        ValueTypeChanged(this, null);
                    }
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TypeConverter ValueTypeConverter
        {
            get
            {
                return m_vValueTypeConverter;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public OracleSetPicker SetPickerEditor
        {
            get
            {
                return this.m_vSetDisplayControl;
            }
        }

        /// <summary>
        /// Reports focus of the hosted child, not of the user control itself, because focus is
        /// forwarded to the child in OnGotFocus.
        /// </summary>
        public override bool Focused
        {
            get
            {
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

        /// <summary>
        /// Forwarded to every child, including hidden ones, so a later switch of display type keeps
        /// the same font.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                m_vTextDisplayControl.Font = value;
                m_vListDisplayControl.Font = value;
                m_vDateDisplayControl.Font = value;
                m_vSetDisplayControl.Font = value;
            }
        }
        /// <summary>
        /// Propagated to all four children, like Font.
        /// </summary>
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
                m_vSetDisplayControl.BackColor = value;
            }
        }
        /// <summary>
        /// Propagated to all four children, like Font.
        /// </summary>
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
                m_vSetDisplayControl.ForeColor = value;
            }
        }

        /// <summary>
        /// Written by the Value setter and, without raising events, by OnValidatingInput.
        /// </summary>
        protected object m_vValue;
        protected Type m_vValueType;
        private TypeConverter m_vValueTypeConverter;
        protected DisplayType m_vActiveDisplayType;

        /// <summary>
        /// Starts as a string editor. Assuming the string converter lists no standard values, this
        /// gives Text mode showing an empty text box.
        /// </summary>
        public OracleValueEditor() : this((object)string.Empty)
        {
        }

        /// <summary>
        /// Leaves m_vValue null. Callers using this overload are expected to assign Value
        /// afterwards before the list selection or text is meaningful.
        /// </summary>
        public OracleValueEditor(Type valueType)
        {
            this.BorderStyle = BorderStyle.None;
            this.AutoValidate = AutoValidate.Disable;

            this.CausesValidation = true;
            this.Validating += new CancelEventHandler(this.OnValidatingInput);

            // Layout is suspended while the children are configured and the first child is
            // installed, then resumed and performed once at the end.
            this.SuspendLayout();

            this.m_vTextDisplayControl.AcceptsReturn = false;
            this.m_vTextDisplayControl.AcceptsTab = false;
            this.m_vTextDisplayControl.AutoSize = false;
            this.m_vTextDisplayControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_vTextDisplayControl.CausesValidation = true;
            this.m_vTextDisplayControl.Location = new System.Drawing.Point(0, 0);
            this.m_vTextDisplayControl.TabStop = true;
            this.m_vTextDisplayControl.Dock = DockStyle.Fill;

            this.m_vListDisplayControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_vListDisplayControl.DropDownWidth = 152;
            this.m_vListDisplayControl.FormattingEnabled = true;
            this.m_vListDisplayControl.Location = new System.Drawing.Point(0, 0);
            this.m_vListDisplayControl.TabStop = true;
            this.m_vListDisplayControl.ItemHeight = 13;
            this.m_vListDisplayControl.Dock = DockStyle.Fill;

            this.m_vDateDisplayControl.TabStop = true;
            this.m_vDateDisplayControl.Location = new System.Drawing.Point(0, 0);
            this.m_vDateDisplayControl.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            // The quoted separators are literal, so the picker shows slash and colon whatever the
            // culture. The time is 12-hour with an AM/PM designator.
            this.m_vDateDisplayControl.CustomFormat = "MM'/'dd'/'yyyy hh':'mm':'ss tt";
           this.m_vDateDisplayControl.Dock = DockStyle.Fill;

            this.m_vSetDisplayControl.TabStop = true;
            this.m_vSetDisplayControl.Location = new System.Drawing.Point(0, 0);
            this.m_vSetDisplayControl.Dock = DockStyle.Fill;

            // Subscribed before ValueType is assigned below, so that first assignment already
            // installs the right child and fills the list.
            this.ValueTypeChanged += new EventHandler(this.OnValueTypeChanged);
            this.ValueChanged += new EventHandler(this.OnValueChanged);

            this.ValueType = valueType;

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Calls value.GetType() before the body runs, so a null value fails there. Assigning Value
        /// then finds the type unchanged and only raises ValueChanged.
        /// </summary>
        public OracleValueEditor(object value) : this(value.GetType())
        {
            this.Value = value;
        }

        /// <summary>
        /// Pushes m_vValue into whichever child is active. Any exception, such as a failed cast
        /// when ValueType and the stored value disagree, is reported by message box instead of
        /// propagating.
        /// </summary>
        protected virtual void OnValueChanged(Object source, EventArgs args)
        {
            try
            {
                switch (m_vActiveDisplayType)
                {
                    case DisplayType.Text:
                        // Plain ToString is used here, while validation parses back with the
                        // converter and the current culture, so the round trip depends on the two
                        // agreeing.
                        m_vTextDisplayControl.Text = m_vValue.ToString();
                        break;
                    case DisplayType.List:
                        // The list holds converter strings, so the value is matched by its string
                        // form. If no item matches, the previous selection is left as it is.
                        if (m_vValueTypeConverter.CanConvertTo(null, typeof(string)))
                        {
                            int _viIndex = -1;
                            if ((_viIndex = m_vListDisplayControl.Items.IndexOf(m_vValueTypeConverter.ConvertToString(null, m_vValue))) >= 0)
                            {
                                m_vListDisplayControl.SelectedIndex = _viIndex;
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
            catch (Exception _vException)
            {
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName),
                    _vException.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            return;
        }

        /// <summary>
        /// Rebuilds the control for a new display type: swaps the hosted child, then, for List mode
        /// only, refills the items and sizes the drop-down. Errors are shown in a message box.
        /// </summary>
        protected virtual void OnValueTypeChanged(object source, EventArgs args)
        {
            try
            {
                this.SuspendLayout();

                // Runs before the switch, so the new child is in place even if filling the list
                // fails.
                InitializeControls();

                switch (m_vActiveDisplayType)
                {
                    case DisplayType.List:
                        if (m_vValueTypeConverter.CanConvertTo(null, typeof(string)))
                        {
                            m_vListDisplayControl.BeginUpdate();
                            TypeConverter.StandardValuesCollection _vStandardValues =
                                m_vValueTypeConverter.GetStandardValues(null);

                            int _viDropDownWidth = 0;
                            int _viTextWidth = 0;
                            Font _vDropDownFont = m_vListDisplayControl.Font;

                            int _viLength = _vStandardValues.Count;

                            string[] _vStringValues = new string[_viLength];

                            // Converts each standard value to its display string and keeps the
                            // widest measured pixel width for sizing the drop-down.
                            for (int i = 0; i < _viLength; i++)
                            {
                                _vStringValues[i] = m_vValueTypeConverter.ConvertToString(null,
                                    _vStandardValues[i]);
                                _viTextWidth = TextRenderer.MeasureText(_vStringValues[i], _vDropDownFont).Width;

                                if (_viDropDownWidth < _viTextWidth)
                                {
                                    _viDropDownWidth = _viTextWidth;
                                }
                            }

                            // Example with ItemHeight 13: for 10 values with the widest at 120 px,
                            // the width is 120 + scrollbar width + 4 and the height is 95. For 3
                            // values, the width is 124 and the height is 13*3+4 = 43.
                            if (OracleValueEditor.c_vMaxListDisplayItems < _viLength)
                            {
                                m_vListDisplayControl.DropDownWidth = _viDropDownWidth + SystemInformation.VerticalScrollBarWidth + 4;
                                m_vListDisplayControl.DropDownHeight = m_vListDisplayControl.ItemHeight * OracleValueEditor.c_vMaxListDisplayItems + 4;
                            }
                            else
                            {
                                m_vListDisplayControl.DropDownWidth = _viDropDownWidth + 4;
                                m_vListDisplayControl.DropDownHeight = m_vListDisplayControl.ItemHeight * _viLength + 4;
                            }

                            // Items are replaced with strings, not the original objects, which is
                            // why validation converts SelectedItem back through the converter.
                            m_vListDisplayControl.Items.Clear();
                            m_vListDisplayControl.Items.AddRange(_vStringValues);

                            int _viIndex = -1;
                            if ((_viIndex = m_vListDisplayControl.Items.IndexOf(m_vValueTypeConverter.ConvertToString(null, m_vValue))) >= 0)
                            {
                                m_vListDisplayControl.SelectedIndex = _viIndex;
                            }
                            m_vListDisplayControl.EndUpdate();
                        }
                        else
                        {
                            // Caught below and shown as a message box, so the caller sees no
                            // exception.
                            throw new Exception(
                                string.Format(
                                    OracleSVCRes.GetString(OracleRESStr.TypeConversionDoesntExist),
                                    m_vValueType.ToString(), typeof(string).ToString()));
                        }
                        break;
                    case DisplayType.Text:
                    case DisplayType.Date:
                    default:
                        break;
                }
            }
            catch (Exception _vException)
            {
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName),
                    _vException.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
            }
            finally
            {
                // Pairs with the SuspendLayout at the top and runs even when filling the list
                // fails.
                this.ResumeLayout();
            }
            return;
        }

        /// <summary>
        /// Controls.Clear detaches the previous child without disposing it, so the same instances
        /// can be re-added when the type changes back.
        /// </summary>
        protected virtual void InitializeControls()
        {
            Control _vControlToAdd = null;
            switch (m_vActiveDisplayType)
            {
                case DisplayType.Text:
                    _vControlToAdd = m_vTextDisplayControl;
                    break;
                case DisplayType.Date:
                    _vControlToAdd = m_vDateDisplayControl;
                    break;
                case DisplayType.List:
                    _vControlToAdd = m_vListDisplayControl;
                    break;
                case DisplayType.TextArray:
                    _vControlToAdd = m_vSetDisplayControl;
                    break;
                default:
                    _vControlToAdd = m_vTextDisplayControl;
                    break;
            }

            this.Controls.Clear();
            this.Controls.Add(_vControlToAdd);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>
        /// Reads the active child back into m_vValue directly, so no ValueChanged or
        /// ValueTypeChanged event is raised. Setting e.Cancel to true keeps focus in the editor.
        /// </summary>
        public void OnValidatingInput(Object sender, CancelEventArgs e)
        {
            try
            {
                switch (m_vActiveDisplayType)
                {
                    case DisplayType.Text:
                        string _vStringValue = m_vTextDisplayControl.Text;
                        object _vConvertedValue = null;
                        // Text is parsed with the current culture. If the converter returns null,
                        // the stored value stays unchanged and validation is not cancelled.
                        if ( ( null != m_vValueTypeConverter ) && ( m_vValueTypeConverter.CanConvertFrom( typeof (string) ) ) )
                        {
                            _vConvertedValue = m_vValueTypeConverter.ConvertFromString(null, CultureInfo.CurrentCulture,
                                _vStringValue);
                            if (null != _vConvertedValue)
                            {
                                m_vValue = _vConvertedValue;
                                e.Cancel = false;
                                break;
                            }
                        }
                        else
                        {
                            // Reached when there is no converter or it cannot read strings. The
                            // handler below turns this into a message box and a cancelled
                            // validation.
                            throw new Exception(
                            string.Format(
                                OracleSVCRes.GetString(OracleRESStr.TypeConversionDoesntExist),
                                m_vValueType.ToString(), typeof(string).ToString()));
                        }
                        break;
                    case DisplayType.Date:
                        m_vValue = m_vDateDisplayControl.Value;
                        e.Cancel = false;
                        break;
                    case DisplayType.List:
                        if (m_vValueTypeConverter.CanConvertFrom(typeof(string)))
                        {
                            // The selected string is converted back to the value type, without
                            // passing a culture.
                            m_vValue = m_vValueTypeConverter.ConvertFrom(m_vListDisplayControl.SelectedItem);
                            e.Cancel = false;
                        }
                        else
                        {
                            throw new Exception(
                            string.Format(
                                OracleSVCRes.GetString(OracleRESStr.TypeConversionDoesntExist),
                                m_vValueType.ToString(), typeof(string).ToString()));
                        }
                        break;
                    case DisplayType.TextArray:
                        // The picker's selected strings become the stored value as the string
                        // array it returns.
                        m_vValue = m_vSetDisplayControl.SelectedValues;
                        e.Cancel = false;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception _vException)
            {
                OracleProviderUtilities.VSGPkg.ShowMessageBox(OracleSVCRes.GetString(OracleRESStr.ConditionsListValueHeaderName),
                    _vException.Message, 0, OracleVSGMsgBoxBtns.Ok, OracleVSGMsgBoxBtn.Ok, OracleVSGMsgBoxIcon.NoIcon);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Focus given to the user control is forwarded to the active child, so keyboard input goes
        /// to the visible editor.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            switch (m_vActiveDisplayType)
            {
                case DisplayType.Text:
                    m_vTextDisplayControl.Focus();
                    return;
                case DisplayType.List:
                    m_vListDisplayControl.Focus();
                    return;
                case DisplayType.Date:
                    m_vDateDisplayControl.Focus();
                    return;
                case DisplayType.TextArray:
                    m_vSetDisplayControl.Focus();
                    return;
                default:
                    return;
            }
        }
    }
}
