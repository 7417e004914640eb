/*
 * Code-behind for a WPF window that only runs InitializeComponent to build the layout from its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Settlement_Report_Summary.xaml
    /// </summary>
    public partial class Settlement_Report_Summary : Window
    {
        public Settlement_Report_Summary()
        {
            InitializeComponent();
        }
    }
}
