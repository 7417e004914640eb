using System.Windows;

namespace POS.UserInterfaces.Reports
{
    /// <summary>
    /// Interaction logic for BillScheduleReport.xaml
    /// </summary>
    public partial class BillScheduleReport : Window
    {
        /// <summary>
        /// Only loads the XAML; data comes from bindings set up outside this class.
        /// </summary>
        public BillScheduleReport()
        {
            InitializeComponent();
        }
    }
}
