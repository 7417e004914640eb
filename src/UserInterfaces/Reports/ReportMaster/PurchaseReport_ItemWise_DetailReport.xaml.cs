/*
 * WPF window that, besides loading its XAML, keeps a report title on its data context in step with
 * a bill-wise versus day-wise radio choice.
 */
using System.Windows;
using System.Windows.Controls;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;

namespace POS.UserInterfaces.Reports.ReportMaster
{
    /// <summary>
    /// Interaction logic for PurchaseReport_ItemWise_DetailReport.xaml
    /// </summary>
    public partial class PurchaseReport_ItemWise_DetailReport : Window
    {



        public PurchaseReport_ItemWise_DetailReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets REPORTTITLE by reflection, so any data context with a public property of that exact
        /// name works; when the context is null or lacks the property, the handler changes nothing.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            var dataContext = this.DataContext;
            if (dataContext != null)
            {
                var pr = dataContext.GetType().GetProperty("REPORTTITLE");
                if (pr != null)
                {
                    // IsChecked is a nullable bool, so an unchecked or indeterminate BillWise both
                    // fall through to the day-wise title.
                    if (BillWise.IsChecked == true)
                    {
                        pr.SetValue(dataContext, "PurchaseReport Itemwise-Detail -BillWise");
                    }
                    else
                    {
                        pr.SetValue(dataContext, "PurchaseReport Itemwise-Detail - DayWise");
                    }
                }
            }

        }
    }
}
