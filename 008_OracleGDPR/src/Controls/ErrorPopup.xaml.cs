/*
 * Modal error dialog: Show builds one with the given title, message and button caption and blocks
 * in ShowDialog until OK is pressed.
 */
using System.Windows;
using System.Windows.Controls;


namespace Oracle.GDPR.Controls
{
    /// <summary>
    /// Interaction logic for ErrorPopup.xaml
    /// </summary>
    public partial class ErrorPopup : Window
    {
        public static void Show(string title, string message, string ok)
        {
            var e = new ErrorPopup(title, message, ok);
            e.ShowDialog();
        }


        public ErrorPopup(string title, string message, string ok)
        {
            InitializeComponent();
            Title.Content = title;
            OkButton.Content = ok;
            Message.Text = message;
        }


        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult makes ShowDialog return true to whoever opened the dialog.
            this.DialogResult = true;
            this.Close();
        }

    }
}
