using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for wRawDataReports.xaml
    /// </summary>
    public partial class wRawDataReports : Window
    {
        /// <summary>
        /// Only loads the XAML; its DataContext comes from outside this class.
        /// </summary>
        public wRawDataReports()
        {
            InitializeComponent();
        }

    }
}
