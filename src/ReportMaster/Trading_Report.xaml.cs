using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Trading_Report.xaml
    /// </summary>
    public partial class Trading_Report : Window
    {
        /// <summary>
        /// Loads the XAML for this window; it must run before the window is shown.
        /// </summary>
        public Trading_Report()
        {
            InitializeComponent();
        }
    }
}
