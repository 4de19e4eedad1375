/*
 * A modal number entry window. The digit and back buttons edit Text as a string of digits, Value
 * parses that string, and Ok or Cancel close the window with a dialog result. Message, Text and
 * Translation raise PropertyChanged when set, so a listener sees every change the buttons make.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Oracle.GDPR.Controls
{
    /// <summary>
    /// Interaction logic for NumberKeyboard.xaml: a whole number typed on on-screen digit keys.
    /// </summary>
    public partial class NumberKeyboard : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private IDatePickerTranslation _translation;
        /// <summary>
        /// Supplies the Ok and Cancel captions, as for the date picker.
        /// </summary>
        public IDatePickerTranslation Translation
        {
            // The default is created on the first read, so after a null is set the next read
            // creates a new default again.
            get
            {
                if (_translation == null)
                {
                    _translation = new DatePickerTranslation();
                }
                return _translation;
            }
            set
            {
                _translation = value;
                RaisePropertyChanged("Translation");
            }
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                RaisePropertyChanged("Message");
            }
        }

        private string _text;
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged("Text");
            }
        }

        /// <summary>
        /// The number typed; text too long for an int gives 0.
        /// </summary>
        public int Value
        {
            get
            {
                int value;
                // Example: "99999999999" is above 2147483647, so TryParse fails and Value is 0.
                return int.TryParse(Text, out value) ? value : 0;
            }
        }

        public NumberKeyboard(string title, string message, int value)
        {
            InitializeComponent();
            this.Title = title;
            this.Message = message;
            // Text starts as the decimal form of value, so 42 gives "42". Title belongs to Window
            // itself and raises no PropertyChanged from this class.
            this.Text = value.ToString();
        }

        /// <summary>
        /// A leading zero is replaced by the first digit typed.
        /// </summary>
        private void DigitButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's Content is appended as text, with no length limit. For example, "12"
            // and 3 give "123", and 0 pressed on "0" gives "0" again.
            this.Text = (this.Text == "0" ? "" : this.Text) + ((Button)sender).Content;
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            // Text never becomes empty here: "123" gives "12" and "5" gives "0". From a start of
            // "-5", one press leaves "-", which Value reads as 0.
            this.Text = this.Text.Length > 1 ? this.Text.Substring(0, this.Text.Length - 1) : "0";
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is valid only on a window opened with ShowDialog, which then
            // returns this value.
            this.DialogResult = true;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                // Each setter calls this after storing its field, so a handler reading the
                // property gets the new value.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
