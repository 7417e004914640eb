using System.Windows;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Purchase_Order_Report.xaml
    /// </summary>
    public partial class Purchase_Order_Report : Window 
    {
        /// <summary>
        /// Builds the purchase order window from its XAML markup.
        /// </summary>
        public Purchase_Order_Report()
        {
            InitializeComponent();
        }
    }
}
