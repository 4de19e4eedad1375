using Oracle.GDPR.VM;
using System.Windows;

namespace Oracle.GDPR
{
    /// <summary>
    /// Interaction logic for GdprUI.xaml
    /// </summary>
    public partial class GdprUI : Window
    {
        public GdprUI(MainViewVM vm)
        {
            InitializeComponent();
            // The window has no markup of its own; everything it shows comes from bindings on this
            // view model.
            this.DataContext = vm;
        }
    }
}
