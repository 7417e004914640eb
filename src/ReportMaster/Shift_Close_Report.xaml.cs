using System.Windows;
using System.Windows.Controls;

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
