/*
 * Code-behind for a WPF window that rewrites its DataContext's report title whenever the
 * CounterWise choice changes.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace POS.ReportMaster
{
    /// <summary>
    /// Interaction logic for SalesPosition.xaml
    /// </summary>
    public partial class SalesPosition : Window
    {
        public SalesPosition()
        {
            InitializeComponent();
        }

        private void CounterWise_checked(object sender, RoutedEventArgs e)
        {
            object oDataContext = this.DataContext;
            if (oDataContext != null)
            {
                // Found by name through reflection, so any DataContext with a public REPORTTITLE
                // property works; without one the handler changes nothing.
                PropertyInfo _pi = oDataContext.GetType().GetProperty("REPORTTITLE");
                if (_pi != null)
                {
                    // IsChecked is nullable; comparing with true sends both false and null to the
                    // UserWise title.
                    if (CounterWise.IsChecked == true)
                        _pi.SetValue(oDataContext, "Sales Position-CounterWise");
                    else
                        _pi.SetValue(oDataContext, "Sales Position-UserWise");
                }
            }
        }
    }
}
