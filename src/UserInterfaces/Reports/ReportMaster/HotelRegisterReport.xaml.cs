/*
 * WPF window code-behind: construction loads the XAML-defined content and nothing else happens
 * here.
 */
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for HotelRegisterReport.xaml
    /// </summary>
    public partial class HotelRegisterReport : Window
    {
        public HotelRegisterReport()
        {
            InitializeComponent();
        }
    }
}
