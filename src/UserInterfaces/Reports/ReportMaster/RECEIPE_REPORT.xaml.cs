using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for RECEIPE_REPORT.xaml
    /// </summary>
    public partial class RECEIPE_REPORT : Window
    {
        /// <summary>
        /// Only loads the XAML; its DataContext comes from outside this class.
        /// </summary>
        public RECEIPE_REPORT()
        {
            InitializeComponent();
        }

    }
}
