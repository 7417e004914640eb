/*
 * Code-behind for a report window whose constructor only builds the controls declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_ABC_Analysis_Report.xaml
    /// </summary>
    public partial class Stock_ABC_Analysis_Report : Window
    {
        public Stock_ABC_Analysis_Report()
        {
            InitializeComponent();
        }
    }
}
