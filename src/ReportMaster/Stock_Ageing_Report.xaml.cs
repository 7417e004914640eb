using System.Windows;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Ageing_Report.xaml
    /// </summary>
    public partial class Stock_Ageing_Report : Window
    {
        /// <summary>
        /// Loads the XAML for this window; it must run before the window is shown.
        /// </summary>
        public Stock_Ageing_Report()
        {
            InitializeComponent();
        }
    }
}
