/*
 * Code-behind for a report window; its constructor only builds the controls declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Variance_Report.xaml
    /// </summary>
    public partial class Stock_Variance_Report : Window
    {
        public Stock_Variance_Report()
        {
            InitializeComponent();
        }
    }
}
