/*
 * Modal information dialog: Show builds one with the given title, message and button caption and
 * blocks in ShowDialog until OK is pressed.
 */
using System.Windows;
using System.Windows.Controls;


namespace Oracle.GDPR.Controls
{
    /// <summary>
    /// Interaction logic for InfoPopup.xaml
    /// </summary>
    public partial class InfoPopup : Window
    {
        public static void Show(string title, string message, string ok)
        {
            var e = new InfoPopup(title, message, ok);
            e.ShowDialog();
        }


        public InfoPopup(string title, string message, string ok)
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
