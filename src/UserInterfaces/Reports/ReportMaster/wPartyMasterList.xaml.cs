using System.Windows;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for wPartyMasterList.xaml
    /// </summary>
    public partial class wPartyMasterList : Window
    {
        /// <summary>
        /// Only loads the XAML; its DataContext comes from outside this class.
        /// </summary>
        public wPartyMasterList()
        {
            InitializeComponent();
        }
    }
}
