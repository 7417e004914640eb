/*
 * Backs a XAML-defined WPF window; its constructor just calls InitializeComponent so the declared
 * content is created.
 */
using POS.Controls;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Periodic_Purchase_Report.xaml
    /// </summary>
    public partial class Periodic_Purchase_Report : Window
    {
        public Periodic_Purchase_Report()
        {
            InitializeComponent();

        }
    }
}
