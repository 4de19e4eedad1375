/*
 * Shows a text box beside a button that opens a PopupList dialog for choosing a key from a
 * key-to-text dictionary. Each dependency property has a static changed callback that forwards to
 * an instance method, and those copy the dictionary, title and comment into private fields that
 * Btn_Click reads when it builds the dialog. A chosen key is written back to SelectedValue, whose
 * callback puts the matching dictionary text into the text box, while assigning Datasource enables
 * or disables the inner controls by whether it has entries. Companion types give default button
 * captions and a key and display-text pair.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Oracle.GDPR.Controls
{
    /// <summary>
    /// Interaction logic for PopupListTextBox.xaml
    /// </summary>
    public partial class PopupListTextBox : UserControl
    {
        public PopupListTextBox()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // Datasource defaults to null and its callback does not run at construction, so the
            // inner box and button start out following the control's own IsEnabled.
            Enable(IsEnabled);
        }

        /// <summary>
        /// Toggles only the inner text box and button; the UserControl's own IsEnabled is left as
        /// it is.
        /// </summary>
        private void Enable(bool enable)
        {
            TxtBx.IsEnabled = enable;
            Btn.IsEnabled = enable;
        }

        public bool IsReadOnly
        {
            get
            {
                return TxtBx.IsReadOnly;
            }
            set
            {
                TxtBx.IsReadOnly = value;
            }
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            // Nothing opens until a dictionary has been supplied and the control itself is
            // enabled.
            if (_datasource != null && IsEnabled)
            {
                var popup = new PopupList(_popupTitle, _popupComment, _datasource);
                // A null or empty key leaves the list without a preselected entry.
                if (SelectedValue != null && SelectedValue.Length > 0)
                    popup.SetListBoxSelection(SelectedValue);
                popup.ShowDialog();
                // Only an accepted dialog with a different key writes back; that write triggers
                // the change callback, which refreshes the displayed text.
                if (popup.DialogResult == true && popup.SelectedValue != SelectedValue)
                    SelectedValue = popup.SelectedValue;
            }
        }

        public string SelectedValue
        {
            get
            {
                return (string)GetValue(SelectedValueProperty);
            }
            set
            {
                SetValue(SelectedValueProperty, value);
            }
        }

        /// <summary>
        /// Maps the key to its display text: with a dictionary {"a":"Alpha"}, key "a" shows Alpha,
        /// null clears the box, and an unknown key such as "z" leaves whatever text was there
        /// before.
        /// </summary>
        private void SelectedValuePropertyChanged(string selectedValue)
        {
            if (selectedValue == null)
                TxtBx.Text = null;
            if (_datasource != null && selectedValue != null)
                if (_datasource.ContainsKey(SelectedValue))
                    TxtBx.Text = _datasource[SelectedValue];
        }

        /// <summary>
        /// Setting Datasource later does not redo the text lookup, so the key's text appears only
        /// when this value changes while a dictionary is present.
        /// </summary>
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register(
            "SelectedValue", typeof(string), typeof(PopupListTextBox), new PropertyMetadata(
            "", new PropertyChangedCallback(SelectedValuePropertyChanged)));

        private static void SelectedValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PopupListTextBox).SelectedValuePropertyChanged((string)e.NewValue);
        }

        public Dictionary<string, string> Datasource
        {
            get
            {
                return (Dictionary<string, string>)GetValue(DatasourceProperty);
            }
            set
            {
                SetValue(DatasourceProperty, value);
            }
        }

        /// <summary>
        /// Keeps the dictionary in a field for Btn_Click and the text lookup; null or an empty
        /// dictionary disables the inner controls.
        /// </summary>
        private void DatasourcePropertyChanged(Dictionary<string, string> dictionary)
        {
            _datasource = dictionary;
            Enable(_datasource != null && _datasource.Count > 0);
        }

        public static readonly DependencyProperty DatasourceProperty = DependencyProperty.Register(
            "Datasource", typeof(Dictionary<string, string>), typeof(PopupListTextBox), new PropertyMetadata(
            null, new PropertyChangedCallback(DatasourcePropertyChanged)));

        private static void DatasourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PopupListTextBox).DatasourcePropertyChanged((Dictionary<string, string>)e.NewValue);
        }

        public IPopupListTranslation Translation
        {
            get
            {
                return (IPopupListTranslation)GetValue(TranslationProperty);
            }
            set
            {
                SetValue(TranslationProperty, value);
            }
        }

        private void TranslationPropertyChanged(IPopupListTranslation translation)
        {
            _translation = translation;
        }

        public static readonly DependencyProperty TranslationProperty = DependencyProperty.Register(
            "Translation", typeof(IPopupListTranslation), typeof(PopupListTextBox), new PropertyMetadata(
            null, new PropertyChangedCallback(TranslationPropertyChanged)));

        private static void TranslationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PopupListTextBox).TranslationPropertyChanged((IPopupListTranslation)e.NewValue);
        }

        /// <summary>
        /// The text is emptied directly because assigning null when SelectedValue is already null
        /// raises no change callback.
        /// </summary>
        public void Clear()
        {
            TxtBx.Text = "";
            SelectedValue = null;
        }

        private Dictionary<string, string> _datasource = null;
        private IPopupListTranslation _translation = null;


        public string PopupTitle
        {
            get
            {
                return (string)GetValue(PopupTitleProperty);
            }
            set
            {
                SetValue(PopupTitleProperty, value);
            }
        }

        private void PopupTitlePropertyChanged(string popupTitle)
        {
            _popupTitle = popupTitle;
        }

        public static readonly DependencyProperty PopupTitleProperty = DependencyProperty.Register(
            "PopupTitle", typeof(string), typeof(PopupListTextBox), new PropertyMetadata(
            "", new PropertyChangedCallback(PopupTitlePropertyChanged)));

        private static void PopupTitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PopupListTextBox).PopupTitlePropertyChanged((string)e.NewValue);
        }


        public string PopupComment
        {
            get
            {
                return (string)GetValue(PopupCommentProperty);
            }
            set
            {
                SetValue(PopupCommentProperty, value);
            }
        }

        private void PopupCommentPropertyChanged(string popupComment)
        {
            _popupComment = popupComment;
        }

        /// <summary>
        /// The callback fires only on a change, so until PopupComment is set the dialog gets the
        /// field's empty string rather than this default.
        /// </summary>
        public static readonly DependencyProperty PopupCommentProperty = DependencyProperty.Register(
            "PopupComment", typeof(string), typeof(PopupListTextBox), new PropertyMetadata(
            "Select:", new PropertyChangedCallback(PopupCommentPropertyChanged)));

        private static void PopupCommentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as PopupListTextBox).PopupCommentPropertyChanged((string)e.NewValue);
        }

        /// <summary>
        /// Copies of PopupTitle and PopupComment kept by their callbacks for Btn_Click to pass to
        /// PopupList.
        /// </summary>
        private string _popupTitle = "";
        private string _popupComment = "";
    }

    /// <summary>
    /// Fixed English captions for the popup's buttons; the properties are virtual so a subclass can
    /// supply other text.
    /// </summary>
    public class PopupListTranslation : IPopupListTranslation
    {
        public virtual string CancelButtonName
        {
            get
            {
                return "Cancel";
            }
        }

        public virtual string OkButtonName
        {
            get
            {
                return "Ok";
            }
        }
    }

    /// <summary>
    /// Key and display-text pair, both starting as empty strings.
    /// </summary>
    public class PopupListItem
    {
        public string Key
        {
            get
            {
                return _Key;
            }
            set
            {
                _Key = value;
            }
        }

        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
            }
        }

        /// <summary>
        /// Returning Value lets list controls that call ToString show the display text rather than
        /// the key.
        /// </summary>
        public override string ToString()
        {
            return _Value;
        }

        private string _Key = "";
        private string _Value = "";
    }
}
