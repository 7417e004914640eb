using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Total_Sales_Report.xaml
    /// </summary>
    public partial class Total_Sales_Report : Window
    {
        /// <summary>
        /// Loads the XAML for this window; it must run before any named element is used.
        /// </summary>
        public Total_Sales_Report()
        {
            InitializeComponent();
        }
    }
}
