using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports
{
    /// <summary>
    /// Interaction logic for FindDialog.xaml
    /// </summary>
    public partial class FindDialog : Window
    {
        /// <summary>
        /// Only loads the XAML; any search behaviour lives in the markup or its bindings.
        /// </summary>
        public FindDialog()
        {
            InitializeComponent();
        }
    }
}
