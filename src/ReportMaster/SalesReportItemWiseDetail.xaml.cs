/*
 * Code-behind for a WPF window whose radio-button handler switches the DataContext's report title
 * between bill-wise and day-wise wording.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for SalesReportItemWiseDetail.xaml
    /// </summary>
    public partial class SalesReportItemWiseDetail : Window
    {
        public SalesReportItemWiseDetail()
        {
            InitializeComponent();
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            object oDataContext = this.DataContext;
            if (oDataContext != null)
            {
                // Reflection lets this window work with any DataContext exposing a public
                // REPORTTITLE property; when none is found, nothing is written.
                PropertyInfo _pi = oDataContext.GetType().GetProperty("REPORTTITLE");
                if (_pi != null)
                {
                    // Only a true IsChecked picks the bill-wise title; false or null falls through
                    // to the day-wise one.
                    if (BillWise.IsChecked == true)
                        _pi.SetValue(oDataContext, "SalesReport Itemwise-Detail -BillWise");
                    else
                        _pi.SetValue(oDataContext, "SalesReport Itemwise - Detail - DayWise");
                }
            }
        }
    }
}
