/*
 * Window code-behind that just builds the XAML-declared layout at construction and adds no logic
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;
using POS.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for SchemeTrackingSummaryreport.xaml
    /// </summary>
    public partial class SchemeTrackingSummaryreport : Window
    {
        public SchemeTrackingSummaryreport()
        {
            InitializeComponent();
        }
    }
}
