/*
 * Sets the report title on a checked radio button: it finds a REPORTTITLE property on the
 * DataContext by reflection and writes one of two fixed strings, chosen by whether ItemWise is
 * checked.
 */
#region  Using
using System.Windows;
using System.Windows.Controls;
#endregion

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Purchase_Report_Item_Wise.xaml
    /// </summary>

    public partial class Purchase_Report_Item_Wise : Window
    {

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Until a DataContext is assigned, checking a button has no effect.
            if (this.DataContext != null)
            {
                System.Reflection.PropertyInfo prop = this.DataContext.GetType().GetProperty("REPORTTITLE");

                // A DataContext type lacking a public REPORTTITLE property is silently skipped.
                if (prop != null)
                {
                    // IsChecked is a nullable bool, so both false and null select the group title.
                    if (ItemWise.IsChecked == true)
                    {
                        prop.SetValue(this.DataContext, "PurchaseReport Item Base Format");
                    }
                    else
                    {
                        prop.SetValue(this.DataContext, "PurchaseReport Item Group Base Report");
                    }
                }
            }
        }
    
    public Purchase_Report_Item_Wise()
        {
            InitializeComponent();
        }
    }
}
