/*
 * Bare WPF window code-behind: the constructor builds the XAML-defined content and adds no further
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for BankReconstillationReport.xaml
    /// </summary>
    public partial class BankRecontillationReport : Window
    {


        public BankRecontillationReport()
        {
            InitializeComponent();
        }
    }
}
