/*
 * Code-behind for a report window; its constructor only builds the controls declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Checking_Report.xaml
    /// </summary>
    public partial class Stock_Checking_Report : Window
    {
        public Stock_Checking_Report()
        {
            InitializeComponent();
        }
    }
}
