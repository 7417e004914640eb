using System.Windows;
using System.Windows.Controls;
using POS.Classes;
using POS.Resources;
using POS.dailogs;
using POS.Core.Authendication.bal;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Settlement_Report_Summary.xaml
    /// </summary>
    public partial class Settlement_Report_Summary : Window
    {
        public Settlement_Report_Summary()
        {
            InitializeComponent();
        }
    }
}
