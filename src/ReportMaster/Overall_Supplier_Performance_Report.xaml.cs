/*
 * Code-behind for a WPF window whose layout lives in the matching XAML; the constructor's sole
 * step is InitializeComponent, which loads that markup.
 */
#region Using
using POS.Controls;
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Overall_Supplier_Performance_Report.xaml
    /// </summary>
    public partial class Overall_Supplier_Performance_Report : Window
    {
        public Overall_Supplier_Performance_Report()
        {
            InitializeComponent();
        }
        
    }

}
