using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for RolBySelfLifeReport.xaml
    /// </summary>
    public partial class RolBySelfLifeReport : Window
    {
        /// <summary>
        /// Only loads the XAML; report data comes through bindings set outside this class.
        /// </summary>
        public RolBySelfLifeReport()
        {
            InitializeComponent();
        }
    }
}
