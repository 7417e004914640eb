/*
 * Code-behind for a report window whose constructor only builds the controls declared in its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Stock_Valuation_Report_Detail.xaml
    /// </summary>
    public partial class Stock_Valuation_Report_Detail : Window
    {
        public Stock_Valuation_Report_Detail()
        {
            InitializeComponent();
        }
    }
}
