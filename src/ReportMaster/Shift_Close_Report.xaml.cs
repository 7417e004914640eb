using System.Windows;
using System.Windows.Controls;
using POS.Classes;
using POS.Resources;
using POS.dailogs;
using POS.Core.Authendication.bal;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Shift_Close_Report.xaml
    /// </summary>
    public partial class Shift_Close_Report : Window
    {
        public Shift_Close_Report()
        {
            InitializeComponent();
        }
    }
}
