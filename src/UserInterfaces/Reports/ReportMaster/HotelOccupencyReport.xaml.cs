/*
 * WPF window code-behind that only builds its XAML content when constructed and keeps no state of
 * its own.
 */
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using POS.Controls;
using System.Windows;
using System.Windows.Controls;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for HotelOccupencyReport.xaml
    /// </summary>
    public partial class HotelOccupencyReport : Window
    {
        public HotelOccupencyReport()
        {
            // Named elements declared in the XAML become usable only once this call has run.
            InitializeComponent();
        }
    }
}
