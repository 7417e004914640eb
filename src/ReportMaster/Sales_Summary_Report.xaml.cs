using System.Windows;
using System.Windows.Controls;
using POS.Classes;
using POS.Resources;
using POS.dailogs;
using POS.Core.Authendication.bal;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Summary_Report.xaml
    /// </summary>
    public partial class Sales_Summary_Report : Window
    {
        public Sales_Summary_Report()
        {
            InitializeComponent();
        }
    }
}
