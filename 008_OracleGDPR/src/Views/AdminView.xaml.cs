using System.Windows.Controls;

namespace Oracle.GDPR.Views
{
    /// <summary>
    /// Interaction logic for AdminView.xaml
    /// </summary>
    public partial class AdminView : UserControl
    {
        /// <summary>
        /// The layout comes entirely from the XAML; this class adds no behaviour.
        /// </summary>
        public AdminView()
        {
            InitializeComponent();
        }
    }
}
