using System.Windows;
using System.Windows.Controls;
using POS.Classes;
using POS.Resources;
using POS.dailogs;
using POS.Core.Authendication.bal;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Report_Hourly.xaml
    /// </summary>
    public partial class Sales_Report_Hourly : Window
    {
        public Sales_Report_Hourly()
        {
            InitializeComponent();
        }
    }
}
