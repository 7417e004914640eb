/*
 * Window code-behind that only loads its XAML-declared content; no data context or handlers are
 * set in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for ucMembershipPointStatusReport.xaml
    /// </summary>
    public partial class ucMembershipPointStatusReport : Window
    {
        public ucMembershipPointStatusReport()
        {
            InitializeComponent();
        }
    }
}
