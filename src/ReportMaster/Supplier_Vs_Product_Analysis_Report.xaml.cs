/*
 * Code-behind for a report window whose constructor only builds the controls declared in its XAML
 * markup file.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Supplier_Vs_Product_Analysis_Report.xaml
    /// </summary>
    public partial class Supplier_Vs_Product_Analysis_Report : Window
    {
        public Supplier_Vs_Product_Analysis_Report()
        {
            InitializeComponent();
        }
    }
}
