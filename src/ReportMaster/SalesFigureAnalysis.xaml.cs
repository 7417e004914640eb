/*
 * Code-behind for a WPF window that adds nothing beyond loading the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for SalesFigureAnalysis.xaml
    /// </summary>
    public partial class SalesFigureAnalysis : Window
    {
        public SalesFigureAnalysis()
        {
            InitializeComponent();
        }
    }
}
