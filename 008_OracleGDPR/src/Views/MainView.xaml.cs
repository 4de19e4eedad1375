using System.Windows;
using System.Windows.Controls;

namespace Oracle.GDPR.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView
    {
        /// <summary>
        /// Code-behind for the main view; the list controls declared in the XAML are created by
        /// InitializeComponent.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
        }
    }
}
