/*
 * Code-behind for a WPF window whose radio-button handler sets the DataContext's report title from
 * the ItemWise choice.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Report_Item_Wise.xaml
    /// </summary>
    public partial class Sales_Report_Item_Wise : Window
    {
        public Sales_Report_Item_Wise()
        {
            InitializeComponent();
        }
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            object oDataContext = this.DataContext;
            if (oDataContext != null)
            {
                // Resolved by name at run time; a null DataContext or a type lacking REPORTTITLE
                // leaves everything as it was.
                PropertyInfo _pi = oDataContext.GetType().GetProperty("REPORTTITLE");
                if (_pi != null)
                {
                    // Any state but checked, including null, selects the item-group title, so the
                    // two titles stay mutually exclusive.
                    if (ItemWise.IsChecked == true)
                        _pi.SetValue(oDataContext, "SalesReport Item Base Format");
                    else
                        _pi.SetValue(oDataContext, "SalesReport Item Group Base Report");
                }
            }
        }
    }
}
