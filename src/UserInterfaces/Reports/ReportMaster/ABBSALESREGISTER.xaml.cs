using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for ABBSALESREGISTER.xaml
    /// </summary>
    public partial class ABBSALESREGISTER : Window
    {
        /// <summary>
        /// Only loads the XAML; its DataContext comes from outside this class.
        /// </summary>
        public ABBSALESREGISTER()
        {
            InitializeComponent();
        }
    }
}
