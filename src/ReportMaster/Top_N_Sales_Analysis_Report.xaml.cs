/*
 * Code-behind for a report window whose constructor only builds the controls declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Top_N_Sales_Analysis_Report.xaml
    /// </summary>
    public partial class Top_N_Sales_Analysis_Report : Window
    {
        public Top_N_Sales_Analysis_Report()
        {
            InitializeComponent();
        }
    }
}
