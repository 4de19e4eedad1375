/*
 * A modal yes/no question: the static Show builds the dialog with caller-supplied texts, runs it
 * with ShowDialog and turns the nullable result into a bool. Here Title is used as a control with
 * a Content property, not as the window's string title.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Oracle.GDPR.Controls
{
    /// <summary>
    /// Interaction logic for YesNoPopup.xaml
    /// </summary>
    public partial class YesNoPopup : Window
    {
        
        public bool IsTitleNullOrEmpty
        {
            // Tests the displayed title text through Content.ToString().
            get { return String.IsNullOrEmpty(Title.Content.ToString()); }
        }

        public static bool Show(string title, string message, string yes, string no)
        {
            YesNoPopup popup = new YesNoPopup(title, message, yes, no);
            var result = popup.ShowDialog();
            // A null result, as when the window is closed without either button, counts as no.
            if (result == true)
                return true;
            return false;
        }

        public YesNoPopup(string title, string message, string yes, string no)
        {
            InitializeComponent();

            this.DataContext = this;
            // Set Content
            Title.Content = title;
            YesButton.Content = yes;
            NoButton.Content = no;
            Message.Text = message;

        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
