/*
 * Code-behind for a WPF window that keeps its DataContext's report title in step with the UserWise
 * option.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for Sales_Collection_Report.xaml
    /// </summary>
    public partial class Sales_Collection_Report : Window
    {
        public Sales_Collection_Report()
        {
            InitializeComponent();
        }

        private void UserWise_Checked(object sender, RoutedEventArgs e)
        {

            object oDataContext = this.DataContext;
            if (oDataContext != null)
            {
                // Looked up by name each time the handler runs; a missing DataContext or
                // REPORTTITLE property simply skips the update.
                PropertyInfo _pi = oDataContext.GetType().GetProperty("REPORTTITLE");
                if (_pi != null)
                {
                    // IsChecked is nullable, so anything other than true, null included, yields
                    // the terminal-wise title.
                    if (UserWise.IsChecked == true)
                        _pi.SetValue(oDataContext, "Sales Collection-UserWise");
                    else
                        _pi.SetValue(oDataContext, "Sales Collection-TerminalWise");
                }
            }
        }
    }
}
