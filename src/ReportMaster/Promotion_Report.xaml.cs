/*
 * Backs a XAML-defined WPF window; the constructor simply calls InitializeComponent to load its
 * content.
 */
using POS.Controls;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Promotion_Report.xaml
    /// </summary>
    public partial class Promotion_Report : Window
    {
        public Promotion_Report()
        {
            InitializeComponent();
        }      
        
    }
}
